/*
 * Creates the UnionPay table in the sales database if it is missing. Each row has an autoincrement
 * FlowId key and text columns for one transaction record tied to a sheetId and outTradeNo. A later
 * upgrade adds an orgTxnTime column to this table.
 */
using MiraRen;







namespace BelleLin.Sales

{
    public class Upgrade_V11_2019061301 : UpgradeHelperSale

    {

        public override void UpgradePos(string version)

        {

            // Each column carries an inline SQL -- comment, and that comment ends only at the next
            // \r\n. If the line breaks are removed while editing, every column after the first
            // comment becomes comment text and the statement fails. The varchar lengths are tight,
            // for example txnType varchar(1) and txnAmt varchar(12), but SQLite does not enforce
            // varchar lengths, so longer values are still stored. if not exists makes reruns
            // harmless, but it also means new columns here never reach a table that already
            // exists.
            MiraRen.SQLiteHelper.ExecuteNonQuery_Sale(" CREATE TABLE if not exists UnionPay\r\n                                                    (\r\n                                                        FlowId\t\tinteger PRIMARY KEY AUTOINCREMENT NOT NULL,\r\n                                                        sheetId\t\t\tvarchar(60),\t\t--订单号\r\n                                                        outTradeNo\t\tvarchar(60),\t\t--需要查询的外部订单号\r\n\t\t                                                signType\t\tvarchar(8),\t\t\t--MD5/RSA2\r\n\t\t                                                txnType\t\t\tvarchar(1),\t\t\t--同请求参数\r\n\t\t                                                txnAmt\t\t\tvarchar(12),\t\t--消费金额， 查询成功时返回\r\n\t\t                                                merNo\t\t\tvarchar(40),\t\t--店铺号， 查询成功时返回\r\n\t\t                                                posNo\t\t\tvarchar(40),\t\t--收银机号， 查询成功时返回\r\n\t\t                                                payType\t\t\tvarchar(6),\t\t\t--支付方式， 查询成功时返回\r\n\t\t                                                orgTxnType\t\tvarchar(1),\t\t\t--查询成功时返回原交易 txnType\r\n\t\t                                                invNo\t\t\tvarchar(6),\t\t\t--响应信息包含票据号时返回\r\n\t\t                                                sysTrace\t\tvarchar(6),\t\t\t--交易成功时返回\r\n\t\t                                                txnTime\t\t\tvarchar(6),\t\t\t--交易成功时返回\r\n\t\t                                                authNo\t\t\tvarchar(6),\t\t\t--响应信息包含授权号时返回\r\n\t\t                                                rrn\t\t\t\tvarchar(12),\t\t--交易成功时返回\r\n\t\t                                                bankCode\t\tvarchar(4),\t\t\t--交易成功时返回\r\n\t\t                                                mid\t\t\t\tvarchar(15),\t\t--交易成功时返回\r\n\t\t                                                tid\t\t\t\tvarchar(8),\t\t\t--交易成功时返回\r\n\t\t                                                tradeNo\t\t\tvarchar(40),\t\t--O2O 交易成功时返回\r\n\t\t                                                rspStatus\t\tvarchar(1),\t\t\t--1-交易处理当中 0-交易处理完毕 -1-无此订单号\r\n\t\t                                                rc\t\t\t\tvarchar(2),\t\t\t--同请求参数\r\n\t\t                                                rspText\t\t\tvarchar(40),\t\t--同请求参数\r\n\t\t                                                pan\t\t\t\tvarchar(20),\t\t--交易成功，且包含卡号时返回\r\n\t\t                                                promotion_amount\tvarchar(12),\t--交易成功并且含有优惠时返回\r\n\t\t                                                real_amount\t\tvarchar(12),\t\t--交易成功并且含有优惠时返回\r\n\t\t                                                memo\t\t\tvarchar(100)\t\t--同请求参数\r\n                                                    )");



        }

    }



}
