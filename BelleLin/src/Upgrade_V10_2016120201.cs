/*
 * Sets up the enquiry template tables in the base database and registers them for transfer. It
 * creates EnquiryTemplate and EnquiryTemplateEntry if they are absent, then adds a
 * ts_t_transtype_info row for EnquiryTemplateEntity when none exists. Every step checks first, so
 * repeated runs change nothing.
 */
using MiraRen;
using System.Linq;

namespace BelleLin
{
    public class Upgrade_V10_2016120201 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            #region 要货模板

            #region EnquiryTemplate

            if (int.Parse(SQLiteHelper.ExecuteScalar_Base(@"Select count(1) From sqlite_master where tbl_name='EnquiryTemplate'").ToString()) <= 0)
            {
                // Id is a char(16) primary key, and every column except Memo is NOT NULL. Inserts
                // must therefore supply a name, an operator, a date and a branch.
                var strSql = @"
                    Create  TABLE MAIN.[EnquiryTemplate](
                    [Id] char(16) PRIMARY KEY NOT NULL
                    ,[Name] varchar(20) NOT NULL
                    ,[OperId] char(8) NOT NULL
                    ,[OperDate] varchar(23) NOT NULL
                    ,[OperBranchId] char(20) NOT NULL
                    ,[Memo] varchar(200)
                    );";
                SQLiteHelper.ExecuteNonQuery_Base(strSql);
            }

            #endregion

            #region EnquiryTemplateEntry

            if (int.Parse(SQLiteHelper.ExecuteScalar_Base(@"Select count(1) From sqlite_master where tbl_name='EnquiryTemplateEntry'").ToString()) <= 0)
            {
                // FlowId is AUTOINCREMENT, so SQLite never reuses the id of a deleted row.
                // TemplateId has no declared foreign key, so an entry is linked to a template only
                // by a matching value.
                var strSql = @"
                    Create  TABLE MAIN.[EnquiryTemplateEntry](
                    [FlowId] integer PRIMARY KEY AUTOINCREMENT NOT NULL
                    ,[Sequence] int NOT NULL
                    ,[TemplateId] varchar(20) NOT NULL
                    ,[ItemId] varchar(20) NOT NULL
                    ,[MinActualQty] numeric(14,3) NOT NULL
                    ,[MaxActualQty] numeric(14,3) NOT NULL
                    ,[Memo] varchar(200) 
                    );";
                SQLiteHelper.ExecuteNonQuery_Base(strSql);
            }

            #endregion

            #endregion

            #region 更新信息交换表

            //要货模板
            var cnt = int.Parse(SQLiteHelper.ExecuteScalar_Base("select count(1) from ts_t_transtype_info where name='要货模板' and funname='EnquiryTemplateEntity'").ToString());
            // The new transfer row starts with maxFlowId '-1' and zero status and count, like the
            // gift ticket transfer row registered in another upgrade.
            if (!string.IsNullOrEmpty(cnt.ToString()) && cnt == 0)
            {
                var sql = "insert into ts_t_transtype_info(name,funname,laststatus,lastcount,lastdate,lasttime,maxFlowId) values('要货模板','EnquiryTemplateEntity',0,0,'','','-1')";
                SQLiteHelper.ExecuteNonQuery_Base(sql);
            }

            #endregion

        }
    }
}
