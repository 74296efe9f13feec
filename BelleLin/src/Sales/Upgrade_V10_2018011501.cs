/*
 * Creates the evtatix_t_pay_ticket_list table in the sale database once, and skips creation when
 * sqlite_master already lists any object under that table name.
 */
using MiraRen;

namespace BelleLin.Sales
{
    // 增加享钱优惠券记录表
    public class Upgrade_V10_2018011501 : UpgradeHelperSale
    {
        public override void UpgradePos(string version)
        {
            string strSql;
            // 增加享钱支付优惠券流水表
            strSql = "Select count(1) From sqlite_master where tbl_name='evtatix_t_pay_ticket_list'";
            // IsFindTable is true when the count is zero, meaning nothing is listed. There is no
            // type filter, so an index or trigger recorded under that table name also counts and
            // blocks creation.
            var IsFindTable = int.Parse(SQLiteHelper.ExecuteScalar_Sale(strSql, null).ToString()) == 0;
            if (IsFindTable)
            {
                // AUTOINCREMENT keeps FlowId values from being reused after rows are deleted.
                // Apart from the key, cBill_C, couponCode and dbusiness are the only columns that
                // reject NULL.
                strSql = @"CREATE TABLE evtatix_t_pay_ticket_list (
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
			    )";
                SQLiteHelper.ExecuteNonQuery_Sale(strSql, null);
            }
        }
    }
}
