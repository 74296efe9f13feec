/*
 * Creates the VipCreditPay table in the sales database if it is missing, then calls the base
 * UpgradePos. Rows have an autoincrement FlowId, a required PayWay, amounts as numeric(14,2), an
 * exchange rate as numeric(6,4), and an UniquenessStr with a Sequence.
 */
using MiraRen;






namespace BelleLin.Sales

{
    public class Upgrade_V20_2020122501 : UpgradeHelperSale

    {

        public override void UpgradePos(string version)

        {

            //判断是否要创建表

            

            MiraRen.SQLiteHelper.ExecuteNonQuery_Sale(" CREATE TABLE if not exists VipCreditPay\r\n                                                (\r\n                                                    [FlowId] integer PRIMARY KEY AUTOINCREMENT NOT NULL,\r\n\t\t                                            [UniquenessStr] VARCHAR(40) ,\r\n\t\t                                            [Sequence] int ,\r\n\t\t                                            [PayWay] varchar(2) NOT NULL,\r\n\t\t                                            [VipId] varchar(20) NULL,\r\n\t\t                                            [CoinId] varchar(3) NULL,\r\n\t\t                                            [ExchangeRate] numeric(6, 4) NULL,\r\n\t\t                                            [PayAmt] numeric(14, 2) NULL,\r\n\t\t                                            [SellWay] varchar(2) NULL,\r\n\t\t                                            [Memo] varchar(100) NULL\r\n                                                    )");



            // This runs even when the table already existed, because if not exists never raises an
            // error.
            base.UpgradePos(version);

        }

    }



}
