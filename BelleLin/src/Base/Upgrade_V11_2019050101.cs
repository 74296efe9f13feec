/*
 * Adds a nullable ManageFlag char(1) column to BranchManageScope when that table exists and does
 * not have the column.
 */
using System;
using System.Data;
using MiraRen;
using System.Data.SQLite;
using System.Linq;

namespace BelleLin.Base
{
    public class Upgrade_V11_2019050101 : UpgradeHelperBase
    { 
        /// <summary>
        ///  V11_2019050101
        /// </summary>
        /// <param name="version"></param>
        public override void UpgradePos(string version)
        { 
              
            DataSet ds = SQLiteHelper.ExecuteDataSet_Base("pragma table_info('BranchManageScope');");
            if (ds.Tables[0].Rows.Count > 0)
            {
                // Lowered names on both sides make the presence check case-insensitive, matching
                // how SQLite treats column names.
                if (ds.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "ManageFlag".ToLower()) <= 0)
                {
                    // Without a default, existing rows read NULL in ManageFlag.
                    SQLiteHelper.ExecuteNonQuery_Base("alter table BranchManageScope add column ManageFlag char(1);");
                } 
            } 
        }
          
    }
}
