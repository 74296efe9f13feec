/*
 * Creates a LogoPic table in the base database and registers it in ts_t_transtype_info under the
 * name posLogo, both only when sqlite_master has no entry for LogoPic.
 */
using MiraRen;

namespace BelleLin
{
    public class Upgrade_V10_2018060801 : UpgradeHelperBase
    {

        public override void UpgradePos(string version)
        {
            // Any schema entry with tbl_name LogoPic, whether a table or an index, counts as
            // present and skips the whole batch.
            int count = int.Parse(SQLiteHelper.ExecuteScalar_Base("Select count(1) From sqlite_master where tbl_name='LogoPic'").ToString());
            if (!(count > 0))
            {
                    // IF NOT EXISTS makes the create harmless on its own, but the insert in the
                    // same batch still relies on the count check so that a second registry row is
                    // not written.
                    SQLiteHelper.ExecuteNonQuery_Base(@"
                     Create TABLE IF NOT EXISTS LogoPic(
                       FlowId numeric(16, 0)  NOT NULL,
	                   LogoPicture image NULL,
	                   Memo varchar(100) NULL  );
                       insert into ts_t_transtype_info(name,funname,laststatus,lastcount,
                       lastdate,lasttime,maxFlowId) values('posLogo','LogoPic',0,0,'','','-1');
                   ");
            }
        }
    }
}
