using MiraRen;
using System;
using System.Linq;

namespace BelleLin.Base
{
    public class Upgrade_V20_2021122201 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            System.Data.DataSet dsItem = SQLiteHelper.ExecuteDataSet_Base("pragma table_info('Item');");
            if (dsItem.Tables[0].Rows.Count > 0)
            {
                // Names are compared lower-cased, so EnName, enname and ENNAME all count as
                // present.
                if (dsItem.Tables[0].Rows.Cast<System.Data.DataRow>().Count(t => t["name"].ToString().ToLower() == "enname".ToLower()) == 0)
                {
                    SQLiteHelper.ExecuteNonQuery_Base("alter table Item add column EnName varchar(50);");
                }

                if (dsItem.Tables[0].Rows.Cast<System.Data.DataRow>().Count(t => t["name"].ToString().ToLower() == "SalesTaxRate".ToLower()) <= 0)
                {
                    SQLiteHelper.ExecuteNonQuery_Base("alter table Item add column SalesTaxRate numeric(5, 4); ");
                }
            }

            dsItem = SQLiteHelper.ExecuteDataSet_Base("pragma table_info('ItemBarcodeUnit');");
            // No rows means ItemBarcodeUnit does not exist, and its step is skipped.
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
                    // TempType is a nullable int, so existing templates read NULL.
                    SQLiteHelper.ExecuteNonQuery_Base("alter table POSTemplate add column TempType int; ");
                }
            }

            // The base implementation runs after all four tables are handled.
            base.UpgradePos(version);
        }
    }
}
