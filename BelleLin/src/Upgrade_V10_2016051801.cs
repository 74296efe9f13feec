/*
 * Adds VipClsIdStr varchar(400) to RechargeSchemeManage and SheetDiscountAmtRate numeric(12,4) to
 * Operator, each only where the table exists and lacks the column. The two checks are independent,
 * so skipping one does not affect the other.
 */
using System;
using System.Linq;
using MiraRen;
using System.Data.SQLite;
using System.Data;

namespace BelleLin
{
    public class Upgrade_V10_2016051801 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            DataSet ds1 = ExecuteDataSet_Base("pragma table_info('RechargeSchemeManage');");
            if (ds1.Tables[0].Rows.Count > 0)
            {
                var t1 = ds1.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "VipClsIdStr".ToLower());
                if (t1 <= 0)
                {
                    ExecuteNonQuery_Base(@"  alter table RechargeSchemeManage add VipClsIdStr varchar(400) ;  ");
                }
            }

            DataSet ds_c = ExecuteDataSet_Base("pragma table_info('Operator');");
            if (ds_c.Tables[0].Rows.Count > 0)
            {
                var t1 = ds_c.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "SheetDiscountAmtRate".ToLower());
                if (t1 <= 0)
                {
                    ExecuteNonQuery_Base(@"  alter table Operator add SheetDiscountAmtRate numeric(12, 4) ;  ");
                }
            }
        }
    }
}
