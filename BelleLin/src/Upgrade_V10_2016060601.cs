/*
 * Adds the UserLog table to the sale database when an upgrade finds it absent, going through the
 * _Sale helpers that UpgradeHelperSale supplies.
 */
using MiraRen;

namespace BelleLin
{
    public class Upgrade_V10_2016060601: UpgradeHelperSale
    {
       
        public override void UpgradePos(string version)
        {
            // sqlite_master lists every schema object, so any entry whose tbl_name is UserLog
            // counts here; only a count of 0 leads to the create.
            int count = int.Parse(SQLiteHelper.ExecuteScalar_Sale("Select count(1) From sqlite_master where tbl_name='UserLog'").ToString());
            if (!(count > 0))
            {
                    // Because FlowId is declared INTEGER PRIMARY KEY, it aliases the rowid and
                    // SQLite fills it in when an insert leaves it out.
                    SQLiteHelper.ExecuteNonQuery_Sale(@"
                     Create  TABLE MAIN.[UserLog](
                             [FlowId] integer PRIMARY KEY NOT NULL
                            ,[FunId] varchar(15)
                            ,[operId] varchar(20)
                            ,[operDate] datetime
                            ,[LogInfo] varchar(200)
                            ,[Sum] decimal
                            ,[flag] varchar(1)
                            ,[Sole] varchar(50)
                    );");
            }
           
        }
    }
}
