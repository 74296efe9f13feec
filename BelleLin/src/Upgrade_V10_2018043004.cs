/*
 * Creates the evtatix_t_pay_ticket_list table in the sales database only when no sqlite_master
 * entry has that tbl_name; otherwise nothing happens.
 */
using System;
using MiraRen;

namespace BelleLin
{   /// <summary>
    /// BelleLin.Upgrade_V10_2018043004
    /// 优惠券信息
    /// </summary>
    class Upgrade_V10_2018043004 : UpgradeHelperSale
    {
        /// <summary>
        /// BelleLin.Upgrade_V10_2018043004.UpgradePos(String version)
        /// </summary>
        /// <param name="version">程序版本号</param>
        public override void UpgradePos(string version)
        {
            if (int.Parse(SQLiteHelper.ExecuteScalar_Sale(@"Select count(1) From sqlite_master where tbl_name='evtatix_t_pay_ticket_list'").ToString()) == 0)
            {
                // FlowId is an autoincrementing rowid. cBill_C, couponCode and dbusiness are NOT
                // NULL without DEFAULT, so every insert must supply them, while the other coupon
                // fields may be NULL. couponCode has no UNIQUE constraint, so the same code can
                // appear in several rows.
                SQLiteHelper.ExecuteNonQuery_Sale(@"CREATE TABLE evtatix_t_pay_ticket_list (
                FlowId integer PRIMARY KEY AUTOINCREMENT NOT NULL,
				cBill_C varchar(30)  NOT NULL,    --线下单号
				couponCode varchar(30) NOT NULL , --券编号
				dbusiness datetime  NOT NULL ,    --营业日期
				couponDesc  varchar(255) NULL ,    --券描述
				couponPrice  numeric(14,4) NULL ,  --券付款金额
				couponDiscountPrice  numeric(14,4) NULL ,--购券金额
				disamount  numeric(14,4) NULL ,    --优惠金额
				couponState  char(1)  NULL,        --券状态
				couponName  varchar (50)  NULL,    --券名称
				expireDate  datetime NULL ,        --过期日期
				buyingDate  datetime NULL ,        --购买日期
				usingDate  datetime NULL ,         --使用日期
				couponType  varchar (2)  NULL,     --券类型
				operid  varchar (10)  NULL,        --操作员
				other2  varchar (50)  NULL,        --备注2
				couponNum  int NULL ,              --核销券数量
				couponAllCode  varchar(500) NULL   --券号（多张券号用,号隔开）
			    )", null);
            }
    
        }
    }
}
