/*
 * Sets up bulletin support in the base database in three guarded steps: create the BulletinContent
 * table, register BulletinContentEntity in ts_t_transtype_info, and add a
 * BulletinContentNotReadCount row to SysSetting. Each step checks its own precondition, so a step
 * already done by an earlier run is not repeated.
 */
using MiraRen;
using System.Linq;

namespace BelleLin
{
    class Upgrade_V11_2019053003 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            // There is no type filter here, so an index or any other object on BulletinContent
            // also counts and skips the create.
            int count = int.Parse(SQLiteHelper.ExecuteScalar_Base($"Select count(1) From sqlite_master where tbl_name='BulletinContent'").ToString());	
	        if ( count == 0) 
	        {	
		        // FlowId is INTEGER PRIMARY KEY, so SQLite assigns it when an insert omits it;
		        // OperDate and ExpiryDate are stored as VARCHAR text.
		        string sql=@"
                  CREATE TABLE BulletinContent (
                            [FlowId] integer PRIMARY KEY NOT NULL,
                            [Ttitle] VARCHAR(50) NOT NULL, 
                            [Content] VARCHAR(4000),
                            [Oper] VARCHAR(20),
                            [OperDate] VARCHAR(30),
                            [ExpiryDate] VARCHAR(30),
                            [ReadFlag] CHAR(1)
                      );  ";
		       SQLiteHelper.ExecuteNonQuery_Base(sql);
	        }

	        // Both name and funname must match for the registry row to count as already present.
	        string sql2 = "select count(1) from ts_t_transtype_info where name='公告消息' and funname='BulletinContentEntity'";
	        int count2=int.Parse(SQLiteHelper.ExecuteScalar_Base(sql2).ToString());
            if (!string.IsNullOrEmpty(count2.ToString()) && count2 == 0)
            {
                sql2 = "insert into ts_t_transtype_info(name,funname,laststatus,lastcount,lastdate,lasttime,maxFlowId) values('公告消息','BulletinContentEntity',0,0,'','','-1')";
                SQLiteHelper.ExecuteNonQuery_Base(sql2);
	        }
            sql2 = "select count(1) from SysSetting where id='BulletinContentNotReadCount'";
            int count3=int.Parse(SQLiteHelper.ExecuteScalar_Base(sql2).ToString());
            if (!string.IsNullOrEmpty(count3.ToString()) && count3 == 0)
            {
    	        // The insert supplies five values by position with no column list, so SysSetting
    	        // must have exactly five columns in this order.
    	        sql2="insert into SysSetting values ('BulletinContentNotReadCount','未读公告','0','1','未读公告数量')";
    	    }
    	    SQLiteHelper.ExecuteNonQuery_Base(sql2);
        }
    }
}
