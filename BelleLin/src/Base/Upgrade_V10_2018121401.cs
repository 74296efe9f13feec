using System;
using System.Linq;
using MiraRen;
using System.Data;
using System.Data.SQLite;

namespace BelleLin.Base
{
    public class Upgrade_V10_2018121401 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            string isHave = string.Empty;    
             DataSet ds = SQLiteHelper.ExecuteDataSet_Base("pragma table_info('Operator');"); 
             if (ds.Tables[0].Rows.Count > 0)
             {
                 if (ds.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "WeixinId".ToLower()) <= 0)
                 {
                     // Both new columns accept NULL and have no default, so existing operators
                     // read NULL in them.
                     SQLiteHelper.ExecuteNonQuery_Base(" alter table Operator add column WeixinId varchar(100) ; ");
                 }
                 if (ds.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "WeixinPhoto".ToLower()) <= 0)
                 {
                     SQLiteHelper.ExecuteNonQuery_Base(" alter table Operator add column WeixinPhoto varchar(500) ; ");
                 }
             } 
             base.UpgradePos(version);
        }

    }
}
