using MiraRen;
using System;
using System.Linq;

namespace BelleLin.Base
{
    public class Upgrade_V20_2021113002 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            {
                System.Data.DataSet dsItem = SQLiteHelper.ExecuteDataSet_Base("pragma table_info('Item');");
                if (dsItem.Tables[0].Rows.Count > 0)
                {
                    // Lower-casing both sides makes the match case-insensitive. A count of 0 here
                    // and <= 0 below mean the same thing, since a count is never negative.
                    if (dsItem.Tables[0].Rows.Cast<System.Data.DataRow>().Count(t => t["name"].ToString().ToLower() == "enname".ToLower()) == 0)
                    {
                        SQLiteHelper.ExecuteNonQuery_Base("alter table Item add column EnName varchar(50);");
                    }

                    if (dsItem.Tables[0].Rows.Cast<System.Data.DataRow>().Count(t => t["name"].ToString().ToLower() == "SalesTaxRate".ToLower()) <= 0)
                    {
                        // SQLite gives numeric(5, 4) NUMERIC affinity without enforcing the
                        // precision, and existing items read NULL.
                        SQLiteHelper.ExecuteNonQuery_Base("alter table Item add column SalesTaxRate numeric(5, 4); ");
                    }
                }

                dsItem = SQLiteHelper.ExecuteDataSet_Base("pragma table_info('ItemBarcodeUnit');");
                if (dsItem.Tables[0].Rows.Count > 0)
                {
                    if (dsItem.Tables[0].Rows.Cast<System.Data.DataRow>().Count(t => t["name"].ToString().ToLower() == "enname".ToLower()) == 0)
                    {
                        SQLiteHelper.ExecuteNonQuery_Base("alter table ItemBarcodeUnit add column EnName varchar(50);");
                    }
                }

                dsItem = SQLiteHelper.ExecuteDataSet_Base("pragma table_info('Unit');");
                if (dsItem.Tables[0].Rows.Count > 0)
                {
                    if (dsItem.Tables[0].Rows.Cast<System.Data.DataRow>().Count(t => t["name"].ToString().ToLower() == "enname".ToLower()) == 0)
                    {
                        SQLiteHelper.ExecuteNonQuery_Base("alter table Unit add column EnName varchar(50);");
                    }
                }

                dsItem = SQLiteHelper.ExecuteDataSet_Base("pragma table_info('POSTemplate');");
                if (dsItem.Tables[0].Rows.Count > 0)
                {
                    if (dsItem.Tables[0].Rows.Cast<System.Data.DataRow>().Count(t => t["name"].ToString().ToLower() == "temptype".ToLower()) <= 0)
                    {
                        SQLiteHelper.ExecuteNonQuery_Base("alter table POSTemplate add column TempType int; ");
                    }
                }
            }
            
            // Runs once all four tables have been checked.
            base.UpgradePos(version);
        }
    }
}
