/*
 * Drives a card terminal through the native CARD_COMM export for four operations: recall, return,
 * sale and settle. Each public method stores the caller's parameter object, makes sure C:\sysnet
 * exists and holds ECR.DAT and PCComm.dll, and builds a fixed 330-character request whose function
 * code picks the operation. It then calls the library and logs the return code, request and reply.
 * A library result of 0 with "00" at reply offset 41 yields 1 and copies a 40-character reply
 * field into CardNo; any other outcome sets msg and yields -1. Return and Sale may first show
 * dialogs that supply the amount or switch to the code and async flag used for the wallet path.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Web.UI;


namespace talmenex.Km_UnionPayAll
{
    public class Km_UnionPaygs1 : Km_UnionPayClass
    {
        /// <summary>
        /// The text after the '*' matches this class's name.
        /// </summary>
        public static string UnionType = "GS1:工商银行接口*Km_UnionPaygs1";
        /// <summary>
        /// Assigned at the start of every operation; results reach the caller only through msg and
        /// CardNo written on this same object.
        /// </summary>
        private Km_UnionPayParm _auo_param;


        /// <summary>
        /// The library path is absolute and matches the file check each operation makes before
        /// calling. With CharSet.Ansi the StringBuilder arguments are passed as narrow character
        /// buffers, and the reply is written into pDownData, so that buffer's capacity bounds the
        /// reply length.
        /// </summary>
        [DllImport("C:\\sysnet\\PCComm.dll", EntryPoint = "CARD_COMM", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int CARD_COMM(StringBuilder pFilePath, StringBuilder pUpdata, StringBuilder pDownData);


        /// <summary>
        /// Sends function code 02 with the amount taken from SaleMoney; no dialog is shown.
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {

            this._auo_param = auo_param;
            long lvMainResult;
            string lsMpID = @"C:\sysnet";
            if (!Directory.Exists(lsMpID))
            {
                Directory.CreateDirectory(lsMpID);
            }
            // Either missing file ends the call with -1 before the library is touched, so the
            // DllImport never tries to load a DLL that is absent.
            if (!File.Exists(@"C:\sysnet\ECR.DAT") || !File.Exists(@"C:\sysnet\PCComm.dll"))
            {
                _auo_param.msg = "请检查C:\\sysnet目录下是否存在ECR.DAT和PCComm.dll文件！";
                return -1;
            }


            // Converts the amount to cents: "12.34" gives 1234.0, then 1234, which formats as
            // "000000001234". Convert.ToInt32 rounds to the nearest integer. A value beyond Int32
            // range throws here, outside the try, so the exception reaches the caller.
            int salemoney = Convert.ToInt32(Convert.ToDouble(_auo_param.SaleMoney) * 100);
            string paymoney = salemoney.ToString("000000000000");
            string csfunc_code = "02";
            string async_flag = "0";
            // The fields concatenate to 330 characters: code at 0, async flag at 2, amount at 9 to
            // 20, then blank fields with the 2-character one at 41, the 40-character one at 78 and
            // the 18-character one at 156, ending at 329. The reply offsets read below line up
            // with these positions.
            string csReq = csfunc_code + async_flag + new string(' ', 6) + paymoney + new string(' ', 8) + new string(' ', 6) + new string(' ', 6) + new string(' ', 2) + new string(' ', 8) + new string(' ', 15) + new string(' ', 12) + new string(' ', 40) + new string(' ', 32) + new string(' ', 6) + new string(' ', 18) + new string(' ', 156);

            StringBuilder pFilePath = new StringBuilder(lsMpID);     //动态库的路径
            StringBuilder pUpdata = new StringBuilder(csReq);    //发送给动态库的数据
            // The capacity must hold the whole reply. The offsets read below go up to index 117.
            StringBuilder pDownData = new StringBuilder(330);   //从动态库返回的数据

            try
            {
                // Blocks until the library returns; a load or marshalling failure surfaces as an
                // exception, which the catch below handles.
                lvMainResult = CARD_COMM(pFilePath, pUpdata, pDownData);
                // Logged before any check, so failed replies are recorded as well.
                Km_Log.WriteLog("UnionPay", lvMainResult.ToString() + "**" + pUpdata + "**" + pDownData, null);
                if (lvMainResult == 0)
                {
                    // Substring throws if the reply is shorter than 43 characters; the catch turns
                    // that into -1 with the exception text in msg.
                    if (pDownData.ToString().Substring(41, 2) == "00")
                    {
                        // The 40-character field at offset 78 is stored as CardNo. Its trailing
                        // padding is not trimmed.
                        _auo_param.CardNo = pDownData.ToString().Substring(78, 40);
                        return 1;
                    }
                    // Appends the two status characters so the operator sees the terminal's own
                    // code.
                    _auo_param.msg = "撤销交易失败:" + pDownData.ToString().Substring(41, 2);
                    return -1;
                }

                // For a nonzero library result the reply is not inspected at all.
                _auo_param.msg = "撤销失败!返回值：" + lvMainResult.ToString();
                return -1;
            }
            catch (Exception ex)
            {
                string tips = "UnionPay_Recall 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", tips, null);
                _auo_param.msg = "提示:" + tips;
                return -1;
            }
        }

        /// <summary>
        /// Uses function code 03, or A1 with async flag 1 on the wallet path. The amount comes from
        /// a dialog rather than from SaleMoney.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {

            string paymoney;
            string csfunc_code = "", async_flag = "0";
            long lvMainResult;
            string lsMpID = "";

            csfunc_code = "03";
            async_flag = "0";

            this._auo_param = auo_param;
            lsMpID = @"C:\sysnet";
            if (!Directory.Exists(lsMpID))
            {
                Directory.CreateDirectory(lsMpID);
            }
            if (!File.Exists(@"C:\sysnet\ECR.DAT") || !File.Exists(@"C:\sysnet\PCComm.dll"))
            {
                _auo_param.msg = "请检查C:\\sysnet目录下是否存在ECR.DAT和PCComm.dll文件！";
                return -1;
            }

            // The form receives this instance. After it closes, the amount is read from is_money,
            // and an empty value counts as a cancel.
            Km_UnionMoneyForm unionmoney = new Km_UnionMoneyForm(this);
            unionmoney.ShowDialog();
            string moneyre = is_money;

            if (moneyre == "")
            {
                _auo_param.msg = "取消银联卡退货操作!";
                return -1;
            }
            // MobilePay must parse as an integer, because Int32.Parse throws otherwise and this
            // runs outside the try. A value of 2 or more offers the choice of payment way; below 2
            // the card path is kept.
            if (Int32.Parse(_auo_param.MobilePay) >= 2)
            {//选择银联 微信 支付宝  
                Km_UnionPayway payway = new Km_UnionPayway(_auo_param);
                payway.ShowDialog();
                string way = payway.Returns;
                // Only this exact Returns text switches the path; any other value keeps code 03.
                if (way == "微信支付宝(F2)")
                {   //微信支付宝
                    Km_UnionPaywayInfo unionpaywayinfo = new Km_UnionPaywayInfo("W");
                    unionpaywayinfo.ShowDialog();
                    // Only whether the entry is empty is checked; the request built below carries
                    // no order number.
                    if (unionpaywayinfo.Returns == "")
                    {
                        _auo_param.msg = "取消微信支付宝消费操作";
                        return -1;
                    }
                    csfunc_code = "A1";
                    async_flag = "1";
                }
            }

            // For example, an entry of "5" gives 500 cents, formatted as "000000000500".
            int salemoney = Convert.ToInt32(Convert.ToDouble(moneyre) * 100);
            paymoney = salemoney.ToString("000000000000");
            string csReq = csfunc_code + async_flag + new string(' ', 6) + paymoney + new string(' ', 8) + new string(' ', 6) + new string(' ', 6) + new string(' ', 2) + new string(' ', 8) + new string(' ', 15) + new string(' ', 12) + new string(' ', 40) + new string(' ', 32) + new string(' ', 6) + new string(' ', 18) + new string(' ', 156);

            StringBuilder pFilePath = new StringBuilder(lsMpID);     //动态库的路径
            StringBuilder pUpdata = new StringBuilder(csReq);    //发送给动态库的数据
            StringBuilder pDownData = new StringBuilder(330);   //从动态库返回的数据

            try
            {
                lvMainResult = CARD_COMM(pFilePath, pUpdata, pDownData);
                Km_Log.WriteLog("UnionPay", lvMainResult.ToString() + "**" + pUpdata + "**" + pDownData, null);
                if (lvMainResult == 0)
                {
                    // Same status offset as in the recall.
                    if (pDownData.ToString().Substring(41, 2) == "00")
                    {
                        // Same 40-character field at offset 78 as in the recall.
                        _auo_param.CardNo = pDownData.ToString().Substring(78, 40);
                        return 1;
                    }

                    _auo_param.msg = "退货交易失败:" + pDownData.ToString().Substring(41, 2);
                    return -1;
                }

                // The library's nonzero result is shown as it is.
                _auo_param.msg = "退货失败!返回值：" + lvMainResult.ToString();
                return -1;
            }
            catch (Exception ex)
            {
                string tips = "UnionPay_Return 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", tips, null);
                _auo_param.msg = "提示:" + tips;
                return -1;
            }
        }

        /// <summary>
        /// Uses function code 01, or A0 with async flag 1 when the wallet path is chosen and an
        /// order number is entered.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            string paymoney;
            long lvMainResult;

            string way = "";

            string lsFunc_Way = "01";
            string lsAsync_flag = "0";
            this._auo_param = auo_param;
            string lsMpID = @"C:\sysnet";
            string wxorderno = "";
            if (!Directory.Exists(lsMpID))
            {
                Directory.CreateDirectory(lsMpID);
            }
            if (!File.Exists(@"C:\sysnet\ECR.DAT") || !File.Exists(@"C:\sysnet\PCComm.dll"))
            {
                _auo_param.msg = "请检查C:\\sysnet目录下是否存在ECR.DAT和PCComm.dll文件！";
                return -1;
            }
            // Same MobilePay rule as in the return: it must parse, and a value of 2 or more shows
            // the way dialog.
            if (Int32.Parse(_auo_param.MobilePay) >= 2)
            {//选择银联 微信 支付宝  
                Km_UnionPayway payway = new Km_UnionPayway(_auo_param);
                payway.ShowDialog();
                way = payway.Returns;
                if (way == "微信支付宝(F2)")
                {   //微信支付宝
                    Km_UnionPaywayInfo unionpaywayinfo = new Km_UnionPaywayInfo("W");
                    unionpaywayinfo.ShowDialog();
                    // This entry is kept for the request, where it fills the 18-character field at
                    // offset 156.
                    wxorderno = unionpaywayinfo.Returns;
                    if (wxorderno == "")
                    {
                        _auo_param.msg = "取消微信支付宝消费操作";
                        return -1;
                    }
                    // Only reached with a non-empty order number, so the wallet codes are never
                    // sent with a blank order field.
                    lsFunc_Way = "A0";
                    lsAsync_flag = "1";
                }
            }

            // The amount comes from SaleMoney and is converted to cents as in the recall.
            int salemoney = Convert.ToInt32(Convert.ToDouble(_auo_param.SaleMoney) * 100);
            paymoney = salemoney.ToString("000000000000");
            // The order number takes the place of the 18-space field and is padded with spaces to
            // 18 characters. For a card sale the order number is empty, so the field is all spaces.
            string csReq = lsFunc_Way + lsAsync_flag + new string(' ', 6) + paymoney + new string(' ', 8) + new string(' ', 6) + new string(' ', 6) + new string(' ', 2) + new string(' ', 8) + new string(' ', 15) + new string(' ', 12) + new string(' ', 40) + new string(' ', 32) + new string(' ', 6) + wxorderno.PadRight(18) + new string(' ', 156);

            StringBuilder pFilePath = new StringBuilder(lsMpID);     //动态库的路径
            StringBuilder pUpdata = new StringBuilder(csReq);    //发送给动态库的数据
            StringBuilder pDownData = new StringBuilder(330);   //从动态库返回的数据

            try
            {
                // The library receives either the card request or the wallet request with the
                // order number; the reply is parsed the same way for both.
                lvMainResult = CARD_COMM(pFilePath, pUpdata, pDownData);
                Km_Log.WriteLog("UnionPay", lvMainResult.ToString() + "**" + pUpdata + "**" + pDownData, null);
                if (lvMainResult == 0)
                {
                    if (pDownData.ToString().Substring(41, 2) == "00")
                    {
                        _auo_param.CardNo = pDownData.ToString().Substring(78, 40);
                        return 1;
                    }

                    // A failure status leaves CardNo unchanged on the parameter object.
                    _auo_param.msg = "消费交易失败:" + pDownData.ToString().Substring(41, 2);
                    return -1;
                }

                _auo_param.msg = "消费失败!返回值：" + lvMainResult.ToString();
                return -1;
            }
            catch (Exception ex)
            {
                string tips = "UnionPay_Sale 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", tips, null);
                _auo_param.msg = "提示:" + tips;
                return -1;
            }
        }

        /// <summary>
        /// Uses function code 50 with the SaleMoney amount and shows no dialog.
        /// </summary>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            string paymoney;
            string csfunc_code = "50", async_flag = "0";

            this._auo_param = auo_param;

            long lvMainResult;
            string lsMpID = @"C:\sysnet";
            if (!Directory.Exists(lsMpID))
            {
                Directory.CreateDirectory(lsMpID);
            }
            if (!File.Exists(@"C:\sysnet\ECR.DAT") || !File.Exists(@"C:\sysnet\PCComm.dll"))
            {
                _auo_param.msg = "请检查C:\\sysnet目录下是否存在ECR.DAT和PCComm.dll文件！";
                return -1;
            }

            // The amount is formatted into the request like the other operations, so SaleMoney
            // must hold a number even for a settle.
            int salemoney = Convert.ToInt32(Convert.ToDouble(_auo_param.SaleMoney) * 100);
            paymoney = salemoney.ToString("000000000000");
            string csReq = csfunc_code + async_flag + new string(' ', 6) + paymoney + new string(' ', 8) + new string(' ', 6) + new string(' ', 6) + new string(' ', 2) + new string(' ', 8) + new string(' ', 15) + new string(' ', 12) + new string(' ', 40) + new string(' ', 32) + new string(' ', 6) + new string(' ', 18) + new string(' ', 156);

            StringBuilder pFilePath = new StringBuilder(lsMpID);     //动态库的路径
            StringBuilder pUpdata = new StringBuilder(csReq);    //发送给动态库的数据
            StringBuilder pDownData = new StringBuilder(330);   //从动态库返回的数据

            try
            {
                // The call and the checks that follow mirror the other three operations; only the
                // messages and the CardNo offset differ.
                lvMainResult = CARD_COMM(pFilePath, pUpdata, pDownData);
                Km_Log.WriteLog("UnionPay", lvMainResult.ToString() + "**" + pUpdata + "**" + pDownData, null);
                if (lvMainResult == 0)
                {
                    if (pDownData.ToString().Substring(41, 2) == "00")
                    {
                        _auo_param.CardNo = pDownData.ToString().Substring(77, 40);
                        return 1;
                    }

                    // The settle failure message carries the same two status characters read at
                    // offset 41.
                    _auo_param.msg = "结算交易失败:" + pDownData.ToString().Substring(41, 2);
                    return -1;
                }

                _auo_param.msg = "结算失败!返回值：" + lvMainResult.ToString();
                return -1;
            }
            catch (Exception ex)
            {
                // The method name in the text identifies which operation threw when the log is
                // read.
                string tips = "UnionPay_Settle 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", tips, null);
                _auo_param.msg = "提示:" + tips;
                return -1;
            }
        }
    }

}
