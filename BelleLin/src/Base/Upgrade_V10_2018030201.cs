/*
 * Moves the Payment row with that Name from Id XS to OP in the base database, and rewrites PayWay
 * XS to OP in the sale database's retailpay table. Two counts pick the case: when only the XS row
 * exists it is renamed, and when both exist the XS row is deleted. In both cases retailpay is
 * updated afterwards, and the base class's UpgradePos runs last.
 */
using System;
using System.Linq;
using MiraRen;

namespace BelleLin.Base
{
    internal class Upgrade_V10_2018030201 : UpgradeHelperSale
    {
        public override void UpgradePos(string version)
        {
            //base库修改数据和销售库修改数据
             string sql1 = "select count(1) from Payment where Id='OP' and Name='线上支付'";
            var count1 = int.Parse(SQLiteHelper.ExecuteScalar_Base(sql1).ToString());

            string sql2 = "select count(1) from Payment where Id='XS' and Name='线上支付'";
            var count2 = int.Parse(SQLiteHelper.ExecuteScalar_Base(sql2).ToString());

            //未包含OP
            if (!String.IsNullOrEmpty(count1.ToString()) && count1 == 0 && !String.IsNullOrEmpty(count2.ToString()) && count2 == 1)
            {
                //base库Payment,将XS更改为OP

                string sql3 = "update Payment set Id='OP' where Id='XS' and Name='线上支付'";
                SQLiteHelper.ExecuteNonQuery_Base(sql3);

                //销售库修改retailpay
                string sql4 = "update retailpay set PayWay='OP' where PayWay='XS'";
                SQLiteHelper.ExecuteNonQuery_Sale(sql4);
            }
            
            //包含OP
            if (!String.IsNullOrEmpty(count1.ToString()) && count1 ==1 && !String.IsNullOrEmpty(count2.ToString()) && count2 == 1)
            {
                string sql3 = "delete from Payment where Id='XS' and Name='线上支付'";
                SQLiteHelper.ExecuteNonQuery_Base(sql3);

                //销售库修改retailpay
                string sql4 = "update retailpay set PayWay='OP' where PayWay='XS'";
                SQLiteHelper.ExecuteNonQuery_Sale(sql4);
            }

            base.UpgradePos(version);
        }
    }
}
