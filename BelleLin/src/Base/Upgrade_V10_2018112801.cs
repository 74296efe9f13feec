using System;
using MiraRen;
using System.Data;
using System.Linq;

namespace BelleLin.Base
{
    /// <summary>
    /// 零售基地库升级到10_2018112801
    /// </summary>
    public class Upgrade_V10_2018112801 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            //促销表加星期字段
            var sql = "Select count(1) From sqlite_master where name='ProSheetIdIndex' and type ='index'";
            var ExistsBase = int.Parse(SQLiteHelper.ExecuteScalar_Base(sql).ToString()) > 0;
            if (!ExistsBase)
            {
                SQLiteHelper.ExecuteNonQuery_Base("CREATE INDEX ProSheetIdIndex ON PromotionEntry (SheetId); ");
            }

            //是否存在PromotionDayFlag,没有则添加
            sql = "pragma table_info('Promotion');";
            DataSet Field = SQLiteHelper.ExecuteDataSet_Base(sql);
            if (Field.Tables[0].Rows.Count > 0)
            {
                var check4 = Field.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "PromotionDayFlag".ToLower()) > 0;
                if (!check4)
                {
                    sql = "alter table Promotion add column PromotionDayFlag varchar(1);";
                    SQLiteHelper.ExecuteNonQuery_Base(sql);
                }
            }
            // Without a type filter, any sqlite_master entry tied to PromotionDay counts. Exists
            // is true when none is found, and that is when the table is created.
            sql = "Select count(1) From sqlite_master where tbl_name='PromotionDay'";
            var Exists = int.Parse(SQLiteHelper.ExecuteScalar_Base(sql).ToString()) == 0;
            if (Exists)
            {
                // Neither column has a key, so one SheetId can hold several Day rows, and
                // duplicates are not rejected.
                sql = @"
                  CREATE TABLE PromotionDay (
                            [SheetId] [varchar](20) NOT NULL,
                            [Day] [varchar](2) NOT NULL
                      );  ";
                SQLiteHelper.ExecuteNonQuery_Base(sql);

            }
            base.UpgradePos(version);
        }
    }

}
