/*
 * Adds a nullable EInvoiceUrl varchar(200) column to Branch when Branch exists without it.
 */
using System;
using System.Data;
using MiraRen;
using System.Data.SQLite;
using System.Linq;


namespace BelleLin.Base
{
    public class Upgrade_V11_2019050901 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            DataSet ds = SQLiteHelper.ExecuteDataSet_Base("pragma table_info('Branch');"); 
                                    
            if (ds.Tables[0].Rows.Count > 0)
            {
                if (ds.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "EInvoiceUrl".ToLower()) <= 0)
                {
                    // Existing branches read NULL in EInvoiceUrl, because no default is declared.
                    SQLiteHelper.ExecuteNonQuery_Base("alter table Branch add column EInvoiceUrl varchar(200);");
                } 
            }
        }
    }
}
