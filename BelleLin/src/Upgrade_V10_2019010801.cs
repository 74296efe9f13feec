/*
 * Registers DoubleScreenFileEntity in ts_t_transtype_info and creates the DoubleScreenFile table
 * in the base database, then runs the base class's UpgradePos. The registry row is written first
 * and does not depend on whether the table exists.
 */
using MiraRen;
using System.Linq;

namespace BelleLin
{
    public class Upgrade_V10_2019010801 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            // WHERE NOT EXISTS turns the insert into a no-op whenever a row with this funname
            // exists, so reruns add nothing; lastdate and lasttime are stored as NULL.
            SQLiteHelper.ExecuteNonQuery_Base(@"INSERT INTO ts_t_transtype_info(name, funname, laststatus, lastcount, lastdate, lasttime, maxFlowId) 
				            select '门店双屏文件', 'DoubleScreenFileEntity', 0, 0, NULL, NULL, -1
                            where not exists(select * from ts_t_transtype_info where funname='DoubleScreenFileEntity');");
            // The type='table' filter keeps indexes and triggers from counting, so only an
            // existing table skips the create.
            int sqlrecordcount = int.Parse(SQLiteHelper.ExecuteScalar_Base("Select count(1) From sqlite_master where tbl_name='DoubleScreenFile' and type ='table'").ToString());
            if (!(sqlrecordcount > 0))
            {
                // The table declares no primary key or unique constraint, so duplicate Id values
                // are accepted.
                SQLiteHelper.ExecuteNonQuery_Base(@"create table DoubleScreenFile
	                                                (
		                                                Id numeric(16,0) not null,
		                                                FileName varchar(100) not null
	                                                );
                                                    ");
            }
            base.UpgradePos(version);
        }
    }
}
