/*
 * Creates the UnionPayRetailEntry table in the sales database if it is missing. Each row has an
 * autoincrement Flowid, the sheet id, the external trade number, the amount as text, a business id
 * and a one- or two-character ThirdPartyId code.
 */
using MiraRen;







namespace BelleLin.Sales

{
    public class Upgrade_V11_2019061701 : UpgradeHelperSale

    {

        public override void UpgradePos(string version)

        {

            // The inline -- comments end at each \r\n, so those line breaks have to stay.
            // ThirdPartyId holds the numeric code listed in its comment, stored as text.
            MiraRen.SQLiteHelper.ExecuteNonQuery_Sale(" CREATE TABLE if not exists UnionPayRetailEntry\r\n                                                    (\r\n                                                        Flowid\t\t\tinteger PRIMARY KEY AUTOINCREMENT NOT NULL,\r\n\t                                                    SheetId\t\t\tvarchar(20),\t--单据编号\r\n\t                                                    OutTradeNo\t\tvarchar(32),\t--外部交易单号\t \r\n\t                                                    PayAmt\t\t\tvarchar(32),\t--支付金额\t  \r\n\t                                                    BusinessId\t\tvarchar(19),\t--商户Id  \t \r\n\t                                                    ThirdPartyId\tvarchar(2)\t\t--第三方支付类型(0:系统自动识别，1：微信,2：支付宝,3:银联,9:其他)\r\n                                                    )");



        }

    }



}
