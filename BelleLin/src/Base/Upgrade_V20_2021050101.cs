/*
 * Adds three columns to the Promotion table when they are missing, reading the column list once
 * and comparing names case-insensitively, so running the upgrade again changes nothing, then hands
 * over to the base upgrade.
 */
using MiraRen;
using System;
using System.Linq;

namespace BelleLin.Base
{
    public class Upgrade_V20_2021050101 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            System.Data.DataSet dsPromotion=SQLiteHelper.ExecuteDataSet_Base("pragma table_info('Promotion');");

            if (dsPromotion.Tables[0].Rows.Count > 0)
            {
                if (dsPromotion.Tables[0].Rows.Cast<System.Data.DataRow>().Count(t => t["name"].ToString().ToLower() == "PresentChooseNum".ToLower()) <= 0)
                {
                    // SQLite accepts NOT NULL on an added column only with a non-null default, so
                    // existing promotions get 1 here.
                    SQLiteHelper.ExecuteNonQuery_Base("alter table Promotion add column PresentChooseNum int not null default(1);");
                }

                if (dsPromotion.Tables[0].Rows.Cast<System.Data.DataRow>().Count(t => t["name"].ToString().ToLower() == "PromotionDayType".ToLower()) <= 0)
                {
                    SQLiteHelper.ExecuteNonQuery_Base("alter table Promotion add column PromotionDayType varchar(2) not null default('0');");
                }

                if (dsPromotion.Tables[0].Rows.Cast<System.Data.DataRow>().Count(t => t["name"].ToString().ToLower() == "PromotionDayStr".ToLower()) <= 0)
                {
                    SQLiteHelper.ExecuteNonQuery_Base("alter table Promotion add column PromotionDayStr varchar(100) default('');");
                }
            }

            base.UpgradePos(version);
        }
    }
}
