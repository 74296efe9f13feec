/*
 * Creates the ShoubeiPay table in the sales database if it is not already there. Each row gets an
 * autoincrement FlowId key, and every other column is varchar(100), so amounts, times and trade
 * numbers are all kept as text.
 */
using MiraRen;







namespace BelleLin.Sales

{
    public class Upgrade_V10_2019032501 : UpgradeHelperSale

    {

        public override void UpgradePos(string version)

        {

            // With if not exists, this call does nothing when ShoubeiPay already exists. So a
            // column added to this statement later would never reach those databases, and it would
            // need an alter table step like the ones the other upgrades use. attach, sign, user_id
            // and type are in brackets so SQLite reads them as identifiers. The \r\n and \t
            // sequences only lay out the text. Because the columns have text affinity, numbers
            // written here come back as strings and sort as strings.
            MiraRen.SQLiteHelper.ExecuteNonQuery_Sale(" CREATE TABLE if not exists ShoubeiPay\r\n                                                    (\r\n                                                        FlowId\t\tinteger PRIMARY KEY AUTOINCREMENT NOT NULL,\r\n\t\t                                                SheetId\t\tvarchar(100),\t \r\n\t\t                                                pay_type\tvarchar(100),\t \r\n\t\t                                                mch_name\t\t\tvarchar(100),\t \r\n\t\t                                                shop_name\t\tvarchar(100),\t \r\n\t\t                                                shop_no\t\tvarchar(100),\t\r\n\t\t                                                mch_no\t\tvarchar(100),\t\r\n\t\t                                                pay_trace_no\t\tvarchar(100),\t\r\n\t\t                                                pay_time\t\tvarchar(100),\t\r\n\t\t                                                total_amount\t\tvarchar(100),\t\r\n\t\t                                                end_time\t\tvarchar(100),\t\r\n\t\t                                                td_trade_no\t\tvarchar(100),\t\r\n\t\t                                                trade_no\t\tvarchar(100),\t\r\n\t\t                                                qd_trade_no\t\tvarchar(100),\t\r\n\t\t                                                [attach]\t\tvarchar(100),\t\r\n\t\t                                                receipt_amount\t\tvarchar(100),\t\r\n\t\t                                                [sign]\t\tvarchar(100),\t\r\n\t\t                                                [user_id]\t\tvarchar(100),\t\r\n\t\t                                                trade_state\t\tvarchar(100),\r\n                                                        refund_trace_no\t\tvarchar(100),\r\n\t\t                                                refund_no\t\tvarchar(100),\r\n\t\t                                                qd_refund_no\t\tvarchar(100),\r\n\t\t                                                [type]\t\t\tvarchar(100)\r\n                                                    )");



        }

    }



}
