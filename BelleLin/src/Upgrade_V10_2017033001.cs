/*
 * Adds a SerialNumberFlag column, defaulting to '0', to the Item table in the base database when
 * table_info shows the column is not there yet.
 */
using MiraRen;
using System;
using System.Linq;
using System.Data;


namespace BelleLin
{
    public class Upgrade_V10_2017033001: UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            
            DataSet ds = SQLiteHelper.ExecuteDataSet_Base("pragma table_info('Item');");
            if (ds.Tables[0].Rows.Count > 0)
            {
                // Column names are lower-cased and compared with an all-lower-case literal, so the
                // match ignores case.
                int sqlrecordcount = (from DataRow dr in ds.Tables[0].Rows where dr["name"].ToString().ToLower() == "serialnumberflag" select dr).Count();
                if (!(sqlrecordcount > 0))
                {
                    // Because of the default, rows already in Item read '0' for the new column.
                    SQLiteHelper.ExecuteNonQuery_Base("  alter table Item add SerialNumberFlag char(1) default('0') ;  ");
                }
            }
        }
    }
}
