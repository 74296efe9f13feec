/*
 * Adds the VipSettle table to the sales database when it is missing and leaves an existing one
 * unchanged, so repeated runs do nothing.
 */
using System;

namespace BelleLin
{
    /// <summary>
    /// BelleLin.Upgrade_V10_2016122601
    /// 会员积分抵扣核单升级
    /// </summary>
    class Upgrade_V10_2016122601 : UpgradeHelperSale
    {

        /// <summary>
        /// BelleLin.Upgrade_V10_2016122601.UpgradePos(String version)
        /// 在销售程序中添加：VipSettle 表
        /// </summary>
        /// <param name="version">程序版本号</param>
        public override void UpgradePos(string version)
        {
            // The tbl_name match is exact and case-sensitive; a count of 0 means no table, index
            // or trigger is recorded under that name.
            if (int.Parse(MiraRen.SQLiteHelper.ExecuteScalar_Sale(@"Select count(1) From sqlite_master where tbl_name='VipSettle'").ToString()) == 0)
            {
                // All seven columns are NOT NULL without DEFAULT, so each insert must supply every
                // value, and UniquenessStr as primary key rejects a second row with the same
                // string.
                MiraRen.SQLiteHelper.ExecuteNonQuery_Sale(@"
                  CREATE TABLE VipSettle (
                            [UniquenessStr] VARCHAR(40)  PRIMARY KEY  NOT NULL, 
                            [vipId] VARCHAR(20) NOT NULL, 
                            [SettleAmt] numeric(14,2) NOT NULL, 
                            [OperId] VARCHAR(20) NOT NULL, 
                            [OperDate] VARCHAR(30) NOT NULL, 
                            [PayWay] VARCHAR(5) NOT NULL, 
                            [BranchId] VARCHAR(30) NOT NULL
                      );  ");
            }
        }
    }
}
