/*
 * Creates four tables in the sales database, each only if sqlite_master has no entry for it:
 * YSOrder with its line table YSOrderEntry, and YSReturnOrder with its line table
 * YSReturnOrderEntry. Each check reads count(1) as a string and parses it, and a plain CREATE
 * TABLE runs only when the count is zero. So a rerun skips tables that already exist, and a partly
 * finished earlier run only creates what is still missing. Later upgrades in this set add
 * itemAmount to YSOrderEntry and shippingType to YSOrder. The base UpgradePos runs after all four
 * checks.
 */
using MiraRen;







namespace BelleLin.Sales

{
    public class Upgrade_V20_2020050101 : UpgradeHelperSale

    {

        public override void UpgradePos(string version)

        {

            //判断是否要创建表

            string s = SQLiteHelper.ExecuteScalar_Sale("Select count(1) From sqlite_master where tbl_name='YSOrder'").ToString();

            // The match is on tbl_name, so indexes on YSOrder count as well; any existing table
            // gives at least 1. Sheet_status and TransFlag are varchar(1) with DEFAULT 0, and text
            // affinity stores that default as the string '0'.
            if (int.Parse(s)<=0) {

                //创建主表

                MiraRen.SQLiteHelper.ExecuteNonQuery_Sale(@"
                CREATE TABLE MAIN.[YSOrder] (
                    caution VARCHAR (500),
                    memberId VARCHAR (100),
                    orderBusinessStatus INT,
                    orderBusinessType INT,
                    orderFinishTime VARCHAR (100),
                    orderId VARCHAR (100),
                    orderRefundStatus INT,
                    orderSource INT,
                    orderStatus INT,
                    orderTime VARCHAR (100),
                    orderTotal NUMERIC (14, 4),
                    payType INT,
                    payWay INT,
                    platformType INT,
                    poundageFee NUMERIC (14, 4),
                    productCouponMoney NUMERIC (14, 4),
                    recipientAddress VARCHAR (1000),
                    recipientName VARCHAR (100),
                    recipientPhone VARCHAR (100),
                    shippingFee NUMERIC (14, 4),
                    specifiedDeliveryTime VARCHAR (100),
                    terminalType INT,
                    YSOrder VARCHAR (100),
                    thirdDaySeq VARCHAR (100),
                    thirdOrderId VARCHAR (100),
                    userId VARCHAR (100),
                    userPayMoney NUMERIC (14, 4),
                    Sheet_status  varchar (1) DEFAULT 0,
                    TransFlag  varchar(1) DEFAULT 0
                );");

            }

            //判断是否要创建表

            s = SQLiteHelper.ExecuteScalar_Sale("Select count(1) From sqlite_master where tbl_name='YSOrderEntry'").ToString();

            // YSOrderEntry has its own orderId column, the same name YSOrder uses. It has no key
            // and no constraint, so the same order line can be inserted twice.
            if (int.Parse(s) <= 0)

            {

                //创建明细表

                MiraRen.SQLiteHelper.ExecuteNonQuery_Sale(@"
                CREATE TABLE MAIN.[YSOrderEntry] (
	                orderId VARCHAR (100),
                    changeOrderTag INT,
                    createTime VARCHAR (100),
                    dataType INT,
                    orderItemId VARCHAR (100),
                    originalPrice NUMERIC (14, 4),
                    price NUMERIC (14, 4),
                    productCode VARCHAR (100),
                    productId VARCHAR (100),
                    productName VARCHAR (100),
                    quantity NUMERIC (14, 4),
                    sellPrice NUMERIC (14, 4),
                    sendQuantity NUMERIC (14, 4),
                    skuId VARCHAR (100),
                    skuName VARCHAR (100),
                    thirdProductCode VARCHAR (100),
                    unit VARCHAR (100),
                    upcCode VARCHAR (100)
                );");

            }

            //判断是否要创建表

            s = SQLiteHelper.ExecuteScalar_Sale("Select count(1) From sqlite_master where tbl_name='YSReturnOrder'").ToString();

            // This is checked and created separately from YSOrder, so an existing YSOrder does not
            // stop the return tables from being created.
            if (int.Parse(s) <= 0)

            {

                //创建退单主表

                MiraRen.SQLiteHelper.ExecuteNonQuery_Sale(@"
                CREATE TABLE MAIN.[YSReturnOrder] (
                    createTime VARCHAR (100),
                    money NUMERIC (14, 4),
                    orderId VARCHAR (100),
                    orderSource INT,
                    platformType INT,
                    reason VARCHAR (500),
                    refundNo VARCHAR (100),
                    refundShippingMoney NUMERIC (14, 4),
                    refundStatus INT,
                    type INT,
                    userId VARCHAR (100),
                    Sheet_status  varchar (1) DEFAULT 0,
                    TransFlag  varchar(1) DEFAULT 0
                );");

            }

            //判断是否要创建表

            s = SQLiteHelper.ExecuteScalar_Sale("Select count(1) From sqlite_master where tbl_name='YSReturnOrderEntry'").ToString();

            // YSReturnOrderEntry shares the refundNo column with YSReturnOrder and, like the other
            // three tables, has no primary key.
            if (int.Parse(s) <= 0)

            {
                //创建退单明细表

                MiraRen.SQLiteHelper.ExecuteNonQuery_Sale(@"
                CREATE TABLE MAIN.[YSReturnOrderEntry] (
                    price NUMERIC (14, 4),
                    productCode VARCHAR (100),
                    productId VARCHAR (100),
                    productName VARCHAR (100),
                    quantity NUMERIC (14, 4),
                    refundNo VARCHAR (100),
                    refundPrice NUMERIC (14, 4),
                    sellPrice NUMERIC (14, 4),
                    unit VARCHAR (100),
                    upcCode VARCHAR (100)
                );");

            }


            // The base call runs whether or not any table was created.
            base.UpgradePos(version);

        }

    }



}
