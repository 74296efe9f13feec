/*
 * Creates the CashAppModel table in the database reached through the _Base helpers when it is not
 * yet there, then runs the base class upgrade. The existence check reads SQLite's sqlite_master
 * catalog. Running the upgrade again on a database that already has the table skips the create and
 * changes nothing.
 */
namespace BelleLin.Base
{
    using System;
    using System.Data.OleDb;
    using MiraRen;

    /// <summary>
    /// 3月版本数据库升级 3
    /// </summary>
    public class Upgrade_V10_2018042601 : UpgradeHelperBase
    {
        /// <summary>
        /// Pos前台数据库升级操作
        /// </summary>
        public override void UpgradePos(string version)
        {
            // Filtering on type 'table' keeps an index on CashAppModel, which shares the same
            // tbl_name, from counting as the table, so the result is 0 or 1.
            string selExistsCashAppModelSql = "Select count(1) From sqlite_master where tbl_name='CashAppModel' and type ='table'";
            // count(1) always returns exactly one row, so a scalar is present, and Parse turns its
            // text form into the int tested below.
            int countCashAppModel = Int32.Parse(SQLiteHelper.ExecuteScalar_Base(selExistsCashAppModelSql).ToString());

            // A count of zero or less means the table is absent.
            if (countCashAppModel <= 0)
            {
                // Every column except CreateTime accepts NULL, so later inserts must supply
                // CreateTime. The MAIN prefix targets the connection's primary database rather
                // than an attached one.
                string addCashAppThings = @" Create  TABLE MAIN.[CashAppModel](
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
                                                            );";

                // The create runs only on the absent branch, so an existing table and its rows are
                // left as they are.
                SQLiteHelper.ExecuteNonQuery_Base(addCashAppThings);
            }
            // The base upgrade runs whether or not the table was created.
            base.UpgradePos(version);
        }
    }
}
