/*
 * Adds CashFlag, GiftTicketFlag and IntegralFlag varchar(1) columns to RechargeSchemeManage by
 * appending one ALTER statement per missing column to sql and sending the combined text in a
 * single call. It then calls the base class's UpgradePos.
 */
using System;
using System.Linq;
using MiraRen;
using System.Data;

namespace BelleLin.Base
{
    /// <summary>
    /// 增加【入网赠礼品券】【入网赠现金】【入网赠积分】参数
    /// </summary>
    internal class Upgrade_V10_2018121201 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            string sql = "pragma table_info('RechargeSchemeManage');";
            DataSet Field = SQLiteHelper.ExecuteDataSet_Base(sql);
            if (Field.Tables[0].Rows.Count > 0)
            {
                var checkCash = Field.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "CashFlag".ToLower()) > 0;
                if (!checkCash)
                {
                    sql = "alter table RechargeSchemeManage add column CashFlag varchar(1);";
                }

                var checkGiftTicket = Field.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "GiftTicketFlag".ToLower()) > 0;
                if (!checkGiftTicket)
                {
                    sql += "alter table RechargeSchemeManage add column GiftTicketFlag varchar(1);";
                }

                var checkIntegral = Field.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "IntegralFlag".ToLower()) > 0;
                if (!checkIntegral)
                {
                    sql += "alter table RechargeSchemeManage add column IntegralFlag varchar(1);";
                }


                SQLiteHelper.ExecuteNonQuery_Base(sql);
            }
            base.UpgradePos(version);
        }
    }
}
