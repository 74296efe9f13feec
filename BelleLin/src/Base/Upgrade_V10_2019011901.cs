using System;
using System.Linq;
using MiraRen;
using System.Data;
using System.Data.SQLite;

namespace BelleLin.Base
{
    public class Upgrade_V10_2019011901 : UpgradeHelperBase
    {
        /// <summary>
        /// 店铺摘单类型和石头秤重差值
        /// </summary>
        /// <param name="version"></param>
        public override void UpgradePos(string version)
        {
            string isHave = string.Empty;    
             DataSet ds = SQLiteHelper.ExecuteDataSet_Base("pragma table_info('Branch');"); 
             if (ds.Tables[0].Rows.Count > 0)
             {
                 // Names are compared in lower case, so a column stored as PICKTYPE also counts as
                 // present.
                 if (ds.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "PickType".ToLower()) <= 0)
                 {
                     // No default is given, so existing branches read NULL in the new column.
                     SQLiteHelper.ExecuteNonQuery_Base(" alter table Branch add column PickType char(1) null; ");
                 }
                 if (ds.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "StoneWeightDiff".ToLower()) <= 0)
                 {
                     SQLiteHelper.ExecuteNonQuery_Base(" alter table Branch add column StoneWeightDiff numeric(12,3) null;");
                 }
             } 
             base.UpgradePos(version);
        }
    }
}
