/*
 * Creates the CashAppModel table in the main schema when sqlite_master has no table of that name,
 * then calls the base class's UpgradePos.
 */
using MiraRen;

namespace BelleLin.Base
{
    public class Upgrade_V10_2018042501 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            // The type filter restricts the match to the table itself, so an existing table is
            // never recreated.
            string sql = "Select count(1) From sqlite_master where tbl_name='CashAppModel' and type ='table'";
            var Exists = int.Parse(SQLiteHelper.ExecuteScalar_Base(sql).ToString()) > 0;
            if (!Exists)
            {
                // Every column is nullable except CreateTime, so any insert into this table must
                // supply CreateTime. There is no primary key or unique constraint, so duplicate Id
                // rows are allowed. SQLite does not enforce the varchar lengths; they only give
                // text affinity. Match, Search, TriggerTime, Probability, XQExecuteFlag and
                // FromInstanceName are declared int and get integer affinity.
                SQLiteHelper.ExecuteNonQuery_Base(@" Create  TABLE MAIN.[CashAppModel](
		                                                    [Id] varchar(200) NULL
                                                            ,[Value] varchar(200) NULL
                                                            ,[PlugName] varchar(200) NULL
                                                            ,[AutoUpdateName] varchar(200) NULL
                                                            ,[FileName1] varchar(8000) NULL
                                                            ,[FileName2] varchar(8000) NULL
                                                            ,[DeleteItem] varchar(8000) NULL
                                                            ,[Match] int NULL
                                                            ,[ConfigureName] varchar(8000) NULL
                                                            ,[CopyRight] varchar(100) NULL
                                                            ,[ProductName] varchar(200) NULL
                                                            ,[Reasons] varchar(8000) NULL
                                                            ,[WindowClassName] varchar(200) NULL
                                                            ,[WindowTitle] varchar(200) NULL
                                                            ,[Search] int NULL
                                                            ,[Strategy] varchar(200) NULL
                                                            ,[Other] varchar(8000) NULL
                                                            ,[TriggerTime] int NULL
                                                            ,[PeakPeriod] varchar(1000) NULL
                                                            ,[Probability] int NULL
                                                            ,[XQExecuteFlag] int NULL
                                                            ,[FromInstanceName] int NULL
                                                            ,[DelRegTitle] varchar(8000) NULL
                                                           ,[CreateTime]  varchar(200) NOT NULL
                                                            );");
            }

            // Called whether or not the table was created.
            base.UpgradePos(version);
        }
    }
}
