/*
 * Rebuilds EvtatixRetail whenever it exists and keeps its rows. The new definition differs from
 * the one in Upgrade_V10_2017120502 in two places. recipientAddress is declared VARCHAR(1000)
 * instead of VARCHAR(100), and TransFlag is now part of the CREATE with DEFAULT 0. Nothing checks
 * whether the table already has this definition, so each run renames, recreates and copies again.
 * The old table's indexes and triggers move with it to EvtatixRetail_temp and are dropped along
 * with it. The new table carries only what this CREATE declares.
 */
using System;
using MiraRen;

namespace BelleLin
{
    /// <summary>
    /// BelleLin.Upgrade_V10_2018032301
    /// date:2018-03-23
    /// desc:外卖表升级
    /// </summary>
    public class Upgrade_V10_2018032301 : UpgradeHelperSale
    {
        /// <summary>
        /// BelleLin.Upgrade_V10_2018032301.UpgradePos(String version)
        /// </summary>
        /// <param name="version">程序版本号</param>
        public override void UpgradePos(string version)
        {
            #region 外卖表单
            // Any sqlite_master entry under tbl_name EvtatixRetail means the table exists; when it
            // is absent nothing is created. The copy lists all 27 columns by name on both sides.
            // The new table has no NOT NULL, PRIMARY KEY or UNIQUE constraint, so no value held in
            // a row, whether NULL or a duplicate id, can make it fail. TransFlag values are copied
            // as they are, so DEFAULT 0 fills only rows inserted later, not old rows whose
            // TransFlag is NULL.
            if (int.Parse(SQLiteHelper.ExecuteScalar_Sale(@"Select count(1) From sqlite_master where tbl_name='EvtatixRetail'").ToString()) > 0)
            {
                // The old table is renamed first and the new one is created under the original
                // name. The copy reads TransFlag from the old table, so it requires the earlier
                // step that added that column; without it the INSERT fails and EvtatixRetail_temp is
                // left behind. If that happens, a rerun fails too, because the rename target
                // already exists.
                SQLiteHelper.ExecuteNonQuery_Sale(@"
               
                    alter table EvtatixRetail RENAME TO EvtatixRetail_temp;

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
                            recipientAddress      VARCHAR (1000),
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
                            Sheet_status          CHAR (1),
                            TransFlag             varchar(1) DEFAULT 0 
                        );
                        INSERT INTO EvtatixRetail(
                            actPlatformFee,
                            actShopFee,
                            caution,
                            createDate,
                            distance,
                            id,
                            isThirdShipping,
                            originalPrice,
                            packingFee,
                            packingNum,
                            payType,
                            platformServiceFee,
                            recipientAddress,
                            recipientName,
                            recipientPhone,
                            serialNumber,
                            shippingFee,
                            shopReceiptAmount,
                            specifiedDeliveryTime,
                            status,
                            taxerId,
                            thirdDaySeq,
                            thirdOrderId ,
                            Total,
                            wmCode,
                            Sheet_status,
                            TransFlag) 
                        select 
                            actPlatformFee,
                            actShopFee,
                            caution,
                            createDate,
                            distance,
                            id,
                            isThirdShipping,
                            originalPrice,
                            packingFee,
                            packingNum,
                            payType,
                            platformServiceFee,
                            recipientAddress,
                            recipientName,
                            recipientPhone,
                            serialNumber,
                            shippingFee,
                            shopReceiptAmount,
                            specifiedDeliveryTime,
                            status,
                            taxerId,
                            thirdDaySeq,
                            thirdOrderId ,
                            Total,
                            wmCode,
                            Sheet_status,
                            TransFlag 
                        FROM EvtatixRetail_temp;

                        drop table EvtatixRetail_temp;
                       
                    ");
            }
            #endregion
        }
    }
}
