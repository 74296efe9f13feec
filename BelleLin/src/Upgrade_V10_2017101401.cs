/*
 * Sets up storage in the sale database for orders and their line items. EvtatixRetail holds one
 * row per order, with amounts, fees, recipient and delivery data and a Sheet_status flag.
 * EvtatixRetailEntry holds the items. Neither table declares a primary key or a link to the other,
 * so only SQLite's implicit rowid identifies a row.
 */
using MiraRen;

namespace BelleLin
{
   /// <summary>
   /// Creates the EvtatixRetail and EvtatixRetailEntry tables in the sale database. Each table is checked
   /// and created separately.
   /// </summary>
   public class Upgrade_V10_2017101401:UpgradeHelperSale
    {
       public override void UpgradePos(string version)
       {
           //服务端新建标
           string strSql = "Select count(1) From sqlite_master where tbl_name='EvtatixRetail'";
           // tbl_name also matches indexes on the table, so any existing object tied to
           // EvtatixRetail skips the create.
           var blnResult = int.Parse(SQLiteHelper.ExecuteScalar_Sale(strSql).ToString()) > 0;
           if (!blnResult)
           {
               // SQLite accepts BIGINT, DATETIME and NUMERIC (14, 4) as type names that only set
               // column affinity, and it does not enforce the sizes.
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

            //服务端新建详请表
           string strSql1 = "Select count(1) From sqlite_master where tbl_name='EvtatixRetailEntry'";
           // The item table is checked on its own, so it is created even when EvtatixRetail
           // already existed.
           var blnResult1 = int.Parse(SQLiteHelper.ExecuteScalar_Sale(strSql1).ToString()) > 0;
           if (!blnResult1)
           {
               // The VARCHAR and NUMERIC sizes are not enforced here either, so longer names or
               // prices with more decimals are stored as given.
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
        }
    }
}
