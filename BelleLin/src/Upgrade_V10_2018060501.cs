/*
 * Adds a RepeatFlag char(1) column to the Payment table of the base database when it is missing,
 * then runs the base class's UpgradePos.
 */
using MiraRen;
using System;
using System.Linq;
using System.Data;

namespace BelleLin
{
    public class Upgrade_V10_2018060501 : UpgradeHelperBase
    {
        /// <summary>
        /// 更新门店
        /// </summary>
        public override void UpgradePos(string version)
        {
            DataSet ds = SQLiteHelper.ExecuteDataSet_Base("pragma table_info('Payment');");
            if (ds.Tables[0].Rows.Count > 0)
            {
                // Lower-casing both sides makes the column-name match case-insensitive.
                int sqlrecordcount = (from DataRow dr in ds.Tables[0].Rows where dr["name"].ToString().ToLower() == "RepeatFlag".ToLower() select dr).Count();
                if (!(sqlrecordcount > 0))
                {
                    SQLiteHelper.ExecuteNonQuery_Base("  alter table Payment add RepeatFlag char(1) ;");
                }
            }
            // The base call runs after the column step whether or not the column was added, and it
            // receives the same version argument.
            base.UpgradePos(version);
        }
    }
}
