/*
 * Creates the BulletinContent table in the base database, registers a 公告消息 / BulletinContentEntity
 * row in ts_t_transtype_info, and adds the BulletinContentNotReadCount setting to SysSetting. Each
 * step first counts the matching rows and acts only when the count is zero, so running the upgrade
 * again adds nothing twice.
 */
using MiraRen;

namespace BelleLin
{
    class Upgrade_V10_2017052401 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {


            string strSql = "Select count(1) From sqlite_master where tbl_name='BulletinContent'";
            // sqlite_master holds one row per table or index, and tbl_name also matches indexes on
            // a table, so any count above zero skips the create.
            var blnResult = int.Parse(SQLiteHelper.ExecuteScalar_Base(strSql).ToString()) == 0;
            if (blnResult)
            {
                strSql = @"
                  CREATE TABLE BulletinContent (
                            [FlowId] integer PRIMARY KEY NOT NULL,
                            [Ttitle] VARCHAR(50) NOT NULL, 
                            [Content] VARCHAR(4000),
                            [Oper] VARCHAR(20),
                            [OperDate] VARCHAR(30),
                            [ExpiryDate] VARCHAR(30),
                            [ReadFlag] CHAR(1)
                      );  ";
                SQLiteHelper.ExecuteNonQuery_Base(strSql);
            }


            string strSql1 = "select count(1) from ts_t_transtype_info where name='公告消息' and funname='BulletinContentEntity'";
            int iRetun1 = int.Parse(SQLiteHelper.ExecuteScalar_Base(strSql1).ToString());
            // The text of an int is never empty, so only the zero count decides whether the row is
            // inserted.
            if (!string.IsNullOrEmpty(iRetun1.ToString()) && iRetun1 == 0)
            {
                strSql1 = "insert into ts_t_transtype_info(name,funname,laststatus,lastcount,lastdate,lasttime,maxFlowId) values('公告消息','BulletinContentEntity',0,0,'','','-1')";
                SQLiteHelper.ExecuteNonQuery_Base(strSql1);
            }

            //syssetting添加FrmMessage消息记录窗口


            string strSql2 = "select count(1) from SysSetting where id='BulletinContentNotReadCount'";
            var iRetun2 = int.Parse(SQLiteHelper.ExecuteScalar_Base(strSql2).ToString());
            if (!string.IsNullOrEmpty(iRetun2.ToString()) && iRetun2 == 0)
            {
                strSql2 = "insert into SysSetting values ('BulletinContentNotReadCount','未读公告','0','1','未读公告数量')";
            }

            // Runs whatever strSql2 holds after the branch: the insert when the setting was
            // missing, otherwise the count query a second time.
            SQLiteHelper.ExecuteNonQuery_Base(strSql2);
        }

    }
}
