/*
 * Creates the InvoicePrintTemplate table if sqlite_master has no entry for it. It then registers
 * an InvoicePrintTemplateEntity row in ts_t_transtype_info when none exists. Both steps are
 * guarded by counts, so a rerun adds nothing.
 */
using System.Linq;
using MiraRen;
using System.Data.SQLite;

namespace BelleLin
{
    public class Upgrade_V10_2016062401 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            // Any sqlite_master entry whose tbl_name is InvoicePrintTemplate counts as the table
            // existing; IF NOT EXISTS guards the create a second time.
            if (int.Parse(SQLiteHelper.ExecuteScalar_Base(@"Select count(1) From sqlite_master where tbl_name='InvoicePrintTemplate'").ToString()) <= 0)
            {
                SQLiteHelper.ExecuteNonQuery_Base(@"
                     Create TABLE IF NOT EXISTS InvoicePrintTemplate(
                             [Id] varchar(20) PRIMARY KEY NOT NULL
                            ,[Name] varchar(255) NOT NULL
                            ,[Context] NTEXT
                            ,[DetailItemRowHeight] decimal(12,2)
                            ,[BranchGrantFlag] char(1)
                            ,[DefaultValue] char(1)
                    );");
            }
            int count = int.Parse(SQLiteHelper.ExecuteScalar_Base("select count(1) from ts_t_transtype_info where name='发票打印模板' and funname='InvoicePrintTemplateEntity'").ToString());
            if (!string.IsNullOrEmpty(count.ToString()) && count == 0)
            {
                // The new row starts with maxFlowId '-1' and with zero status and count.
                SQLiteHelper.ExecuteNonQuery_Base("insert into ts_t_transtype_info(name,funname,laststatus,lastcount,lastdate,lasttime,maxFlowId) values('发票打印模板','InvoicePrintTemplateEntity',0,0,'','','-1')");
            }

        }
    }
}
