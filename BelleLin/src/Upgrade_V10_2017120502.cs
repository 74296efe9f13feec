/*
 * Creates EvtatixRetail and EvtatixRetailEntry in the sales database, each only when no
 * sqlite_master entry carries its name; an existing table is left as is. Neither table declares a
 * primary key, NOT NULL or DEFAULT, so every column accepts NULL and duplicate ids are stored.
 */
using System;
using MiraRen;

namespace BelleLin
{
    /// <summary>
    /// BelleLin.Upgrade_V10_2017120502
    /// date:2017-12-25
    /// desc:外卖表升级
    /// </summary>
    public class Upgrade_V10_2017120502 : UpgradeHelperSale
    {
        /// <summary>
        /// BelleLin.Upgrade_V10_2017120502.UpgradePos(String version)
        /// </summary>
        /// <param name="version">程序版本号</param>
        public override void UpgradePos(string version)
        {
            #region 外卖表单
            // EvtatixRetail is created here without TransFlag. Upgrade_V10_2017122601 adds that
            // column, and Upgrade_V10_2018032301 rebuilds the table with it.
            if (!(int.Parse(SQLiteHelper.ExecuteScalar_Sale(@"Select count(1) From sqlite_master where tbl_name='EvtatixRetail'").ToString()) > 0))
            {
                SQLiteHelper.ExecuteNonQuery_Sale(@"
                CREATE TABLE MAIN.[EvtatixRetail] (
    actPlatformFee        NUMERIC (14, 4),
    actShopFee            NUMERIC (14, 4),
    caution               VARCHAR (100),
    createDate            DATETIME,
    distance              VARCHAR (20),
    id                    BIGINT,
    isThirdShipping       INT,
    originalPrice         NUMERIC (14, 4),
    packingFee            NUMERIC (14, 4),
    packingNum            INT,
    payType               INT,
    platformServiceFee    NUMERIC (14, 4),
    recipientAddress      VARCHAR (100),
    recipientName         VARCHAR (40),
    recipientPhone        VARCHAR (20),
    serialNumber          INT,
    shippingFee           NUMERIC (14, 4),
    shopReceiptAmount     NUMERIC (14, 4),
    specifiedDeliveryTime DATETIME,
    status                INT,
    taxerId               VARCHAR (100),
    thirdDaySeq           INT,
    thirdOrderId          BIGINT,
    Total                 NUMERIC (14, 4),
    wmCode                VARCHAR (20),
    Sheet_status          CHAR (1) 
);");
            }
            #endregion

            #region 商品详情
            if (!(int.Parse(SQLiteHelper.ExecuteScalar_Sale(@"Select count(1) From sqlite_master where tbl_name='EvtatixRetailEntry'").ToString()) > 0))
            {
                // Id here is BIGINT, not INTEGER PRIMARY KEY, so it is an ordinary column that
                // SQLite neither assigns nor keeps unique.
                SQLiteHelper.ExecuteNonQuery_Sale(@"
                CREATE TABLE MAIN.[EvtatixRetailEntry] (
    Id           BIGINT,
    appFoodCode  VARCHAR (50),
    boxNum       INT,
    boxPrice     NUMERIC (14, 4),
    cartId       INT,
    foodName     VARCHAR (40),
    foodProperty VARCHAR (50),
    price        NUMERIC (14, 4),
    quantity     INT,
    spec         VARCHAR (20),
    unit         VARCHAR (20) 
);
");
            }
            #endregion
        }
    }
}
