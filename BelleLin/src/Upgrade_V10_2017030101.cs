/*
 * Adds a ReturnCardFlag char(1) column to the base database's VipCls table when the table exists
 * and lacks that column, then runs the base class's upgrade step.
 */
using MiraRen;
using System;
using System.Linq;
using System.Data.SQLite;
using System.Data;
namespace BelleLin
{
    public class Upgrade_V10_2017030101 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            DataSet sqlDS = SQLiteHelper.ExecuteDataSet_Base("pragma table_info('VipCls');");
            if (sqlDS.Tables[0].Rows.Count > 0)
            {

                if (sqlDS.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "ReturnCardFlag".ToLower()) <= 0)
                {

                    // Because of the default, existing VipCls rows read '0' for the new column.
                    string sqlupdate = @"  alter table VipCls add ReturnCardFlag char(1) default('0') ;  ";
                    SQLiteHelper.ExecuteNonQuery_Base(sqlupdate);
                }
            }
            base.UpgradePos(version);
        }
    }
}
