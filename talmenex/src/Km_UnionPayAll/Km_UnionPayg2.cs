/*
 * Drives a payment terminal through the native MisPosInterface entry point in KeeperClient.dll for
 * sale, return, void, reprint, settlement, sign-in and balance query. Each operation stores the
 * caller's Km_UnionPayParm in a shared field and may open modal dialogs to choose the card or
 * wallet path or to collect the original transaction's numbers. It then builds one fixed-width
 * request whose segments add up to 558 characters and passes it with an OutputStruct that the DLL
 * fills in place. Success is decided only by rspCode being "00", after which msg is set and, for
 * the printing operations, PrintFile points at xyprint.txt under AppDir. Methods return 1 on
 * success and -1 on cancel, refusal or an exception inside the call block, while exceptions thrown
 * while the request is prepared reach the caller.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Newtonsoft.Json;
using System.Security.Cryptography;
using System.IO;
using System.Drawing.Imaging;
using System.Security.Cryptography.X509Certificates;

namespace talmenex.Km_UnionPayAll
{
    public class Km_UnionPayg2 : Km_UnionPayClass
    {
        /// <summary>
        /// Rebound at the start of every public operation; the dialogs and the result fields msg,
        /// PrintFile and RetType all work on this one object, so callers read the outcome from the
        /// object they passed in.
        /// </summary>
        Km_UnionPayParm _auo_param;
        /// <summary>
        /// The path is built from Environment.CurrentDirectory when the instance is created, so it
        /// follows the process working directory rather than the executable's folder.
        /// </summary>
        Km_IniFile Ini = new Km_IniFile(Environment.CurrentDirectory + "\\kmjxc.ini");
        public Km_UnionPayg2()
        { }

        //金联POS输入参数结构体
        public struct InputStruct
        {
            /// <summary>
            /// Each ByValTStr field is an inline buffer of SizeConst characters including the
            /// terminating null, so it carries at most SizeConst minus one characters. The widths
            /// here add up to 558, the length of each request string built below. In a sale the
            /// segments line up field for field: cash trace number at offset 383, cash PC number at
            /// 414, cashier at 430, wallet code at 446 and order id at 527.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
            public string transType;//交易类型
            /// <summary>
            /// Thirteen wide, the same as the 12-digit cent amount plus one trailing space that
            /// each operation sends right after the command.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string transAmount;//交易金额
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
            public string InstallmentTimes;//分期付款期数
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
            public string oldAuthNo;//原授权码
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
            public string oldPostrace;//原POS流水号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string oldHostTrace;//原主机流水号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 5)]
            public string oldTransDate;//原交易日期，为mmdd例如1月12日，应传入0112
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string ProjectCode;//工程号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
            public string PersonNum;//人类，比如传入0代表老人、1代表儿童等，不超出int范围，也可不传
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
            public string OldTerminalNum;//终端号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
            public string OldBatchNum;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 38)]
            public string Track2;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 105)]
            public string Track3;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 26)]
            public string MerchantNum;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
            public string TerminalNum;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 61)]
            public string MerchantNameCH;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 61)]
            public string MerchantNameEN;
            /// <summary>
            /// Thirty-one wide, which matches the order numbers built below: a 12-character
            /// merchant id, a 14-digit timestamp, four random characters and a space.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
            public string CashTraceNum;
            /// <summary>
            /// Sixteen wide, the width to which the cash register and operator numbers are
            /// right-padded with spaces.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string CashPcNum;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string CashierNum;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 38)]
            public string LongQRPay;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 38)]
            public string CouponNum;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 5)]
            public string PlatID;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
            public string MerOrderID;

        };

        //金联POS输出参数结构体
        public struct OutputStruct
        {
            /// <summary>
            /// The DLL fills this through the ref parameter, and the marshaller copies each buffer
            /// back up to its first null. The operations here read only rspCode and RspMessage.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
            public string transType;//交易类型
            /// <summary>
            /// Three characters wide, so at most two characters come back. "00" is the only value
            /// treated as success.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
            public string rspCode;//响应码
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
            public string RspMessage;//响应信息
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 26)]
            public string merchantNum;//商户号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
            public string terminalNum;//终端号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 61)]
            public string MerchantNameCH;//商户中文名
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 61)]
            public string MerchantNameEN;//商户英文名
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)]
            public string AcquirerCode;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
            public string Issuer;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
            public string PosCenter;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
            public string CardNum;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string OperID;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
            public string OldTranType;//原交易类型
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 5)]
            public string expDate;//卡有效期 
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
            public string batchNum;//批次号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
            public string posTraceNum;//POS流水号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 15)]
            public string TransDateTime;//日期时间
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
            public string AuthorNum;//授权号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string HostTrace;//主机流水号
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string TransAmount;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string TipsAmount;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string SumAmount;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string TotalAmount;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string ForeignCardCPCode;//外卡公司代码
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string CardHoldAmount;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public string OfflineFlag;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string CashPcNum;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string CashierNum;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
            public string CashTraceNum;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
            public string TransName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string OriginalAmount;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
            public string DiscountAmount;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
            public string PublicQRCode;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
            public string OrderCode;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 101)]
            public string Sigfre;


            //二维码银联扩展
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1000)]
            public string ESignData;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1000)]
            public string Remark;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public string QrType;

        };

        /// <summary>
        /// No CharSet is given, so the request StringBuilder travels as an ANSI character buffer
        /// that the native side can read and write. The int result is kept only for logging.
        /// </summary>
        [DllImport("KeeperClient.dll", EntryPoint = "MisPosInterface")]
        public static extern int MisPosInterface(System.Text.StringBuilder request, ref OutputStruct response);



        /// <summary>
        /// 基本参数设置
        /// </summary>
        /// <returns></returns>
        public static string UnionType = "G2:北京捷文V1.10*Km_UnionPayg2";
        


        /// <summary>
        /// 消费
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            // Binding the shared field first means every message below, including cancel and error
            // text, lands on the caller's object.
            _auo_param = auo_param;
            string reType = "";
            string payType = "";

            // Int32.Parse runs outside the try block, so a MobilePay that is not an integer throws
            // to the caller. Below 2 no chooser appears and reType stays empty, which leads to a
            // card sale.
            if (Int32.Parse(_auo_param.MobilePay) >= 2)
            {


                // ShowDialog blocks until the chooser closes. Only the exact label 微信支付宝(F2)
                // selects the wallet path; any other result, including empty, falls through to the
                // card command.
                Km_UnionPayway pway = new Km_UnionPayway(_auo_param);
                pway.ShowDialog();
                reType = pway.Returns;
            }

            string command;

            if (reType == "微信支付宝(F2)")
            {
                // A second modal dialog, opened with "W", collects the wallet code. An empty
                // result counts as cancel and nothing is sent to the terminal.
                Km_UnionPaywayInfo payinfo = new Km_UnionPaywayInfo("W");
                payinfo.ShowDialog();
                payType = payinfo.Returns;
                if (payType == "")
                {
                    _auo_param.msg = "取消微信支付宝消费操作";
                    return -1;
                }

                // The wallet sale uses command 92 and the card sale 01. Each is two digits plus a
                // space, filling the three-character transaction type slot.
                command = "92 ";

            }
            else
            {
                command = "01 ";
            }

            // Only the last 12 characters of the configured merchant id are used, so the
            // fifteen-zero default becomes twelve zeros. A configured value shorter than 12 makes
            // Substring throw outside the try.
            string meri = Ini.ReadString("UNIONPAY", "merid", "000000000000000");
            string merid = meri.Substring(meri.Length - 12);

            DateTime ATime = System.DateTime.Now;
            long rtn;
            string shdd, shdd1, trance, SaleMoney, CashNo, OperNo;
            // The order number is merchant id, then the local time as yyyyMMddHHmmss, then
            // RandomStr(4) and a space: 12 + 14 + 4 + 1 = 31 characters. The same value is sent
            // twice, in the cash trace slot and the order id slot.
            shdd = merid + ATime.ToString("yyyyMMddHHmmss") + RandomStr(4) + " ";
            shdd1 = shdd;
            // The wallet code is padded with spaces to 38, so a card sale sends 38 spaces. A code
            // longer than 38 makes the pad count negative, and the string constructor throws.
            trance = payType + new string(' ', 38 - payType.Length);
            // The amount is converted to cents: 12.34 becomes 1234, then "000000001234" plus a
            // space, 13 characters. Convert.ToInt32 rounds any fractional cent and throws
            // OverflowException at 21474836.48 and above.
            int jg = Convert.ToInt32(_auo_param.SaleMoney * 100);
            SaleMoney = jg.ToString("000000000000") + " ";//消费金额
            // The cash register and operator numbers are right-padded to 16 characters. Longer
            // values throw before the terminal is called.
            CashNo = _auo_param.CashNo + new string(' ', 16 - _auo_param.CashNo.Length);//机号
            OperNo = _auo_param.OperNo + new string(' ', 16 - _auo_param.OperNo.Length);
            // Segments: 3 + 13 + 10 + 2 + 355 = 383 characters up to the first order number, then
            // 31 + 16 + 16 + 38 + 43 + 31, for 558 in all. Changing any width shifts every later
            // field the terminal reads.
            System.Text.StringBuilder request = new StringBuilder(command + SaleMoney + new string(' ', 10) + "  " + new string(' ', 355) + shdd1 + CashNo + OperNo + trance + new string(' ', 43) + shdd);
            OutputStruct response = new OutputStruct();
            try
            {

                Km_Log.WriteLog("G2.UnionPay_Sale 传入参数:" + request.ToString());

                // Blocks until the native call returns. Its result rtn only appears in the log
                // lines.
                rtn = MisPosInterface(request, ref response);

                Km_Log.WriteLog("G2.UnionPay_Sale 传出参数：[" + response.rspCode + "],描述" + response.RspMessage);

                // Any rspCode other than "00", including an empty one, is a failure, and
                // RspMessage is appended to msg for the caller.
                if (response.rspCode != "00")
                {
                    Km_Log.WriteLog("消费失败：[" + response.rspCode + "],描述" + response.RspMessage + "!---[" + rtn + "]");
                    _auo_param.msg = "消费失败" + response.RspMessage;
                    return -1;

                }
                else
                {
                    Km_Log.WriteLog("消费成功!---[" + rtn + "]");
                }

            }
            catch (Exception e)
            {
                // Exceptions from the native call or from the logging inside the try end as -1,
                // with the text prefixed by 提示: in msg.
                string rep = "UnionPay_Sale 返回消费数据异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", rep);
                _auo_param.msg = "提示:" + rep;
                return -1;
            }

            // The receipt path is assigned even when the file is absent; that case is only logged
            // and the sale still returns 1.
            string PrintFile = _auo_param.AppDir + "\\xyprint.txt";
            if (!System.IO.File.Exists(PrintFile))
            {
                Km_Log.WriteLog("打印文件" + PrintFile + "不存在!");
            }

            _auo_param.PrintFile = PrintFile;

            _auo_param.msg = "消费成功!";
            return 1;
        }

        /// <summary>
        /// 退货
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            long rtn;
            string reType = "";
            string payType = "";
            string OrgSerialNo = "";
            string OrgAuthId = "";
            // The merchant id is read before the branch but sliced to its last 12 characters
            // inside each branch, so a short value throws on either path.
            string meri = Ini.ReadString("UNIONPAY", "merid", "000000000000000");
            // Same chooser as in a sale; without it, or with any label other than the wallet one,
            // the card return path runs.
            if (Int32.Parse(_auo_param.MobilePay) >= 2)
            {

                Km_UnionPayway pway = new Km_UnionPayway(_auo_param);
                pway.ShowDialog();
                reType = pway.Returns;
            }

            string command, trance, shdd, queryid, authid, shdd1;
            if (reType == "微信支付宝(F2)")
            {
                // Opened with "W1". An empty code cancels before any request is built.
                Km_UnionPaywayInfo payinfo = new Km_UnionPaywayInfo("W1");
                payinfo.ShowDialog();
                payType = payinfo.Returns;
                if (payType == "")
                {
                    _auo_param.msg = "取消微信支付宝退货操作";
                    return -1;
                }
                // Command 94 is the wallet return. Its code goes into the final 31-character slot
                // in place of a generated order number.
                command = "94 ";
                // Padded to 31 characters, so a wallet code longer than 31 throws here.
                trance = payType + new string(' ', 31 - payType.Length);

                string merid = meri.Substring(meri.Length - 12);
                DateTime ATime = System.DateTime.Now;
                // A fresh order number fills the cash trace slot. OrgSerialNo and OrgAuthId stay
                // empty on this path, so their slots go out as spaces.
                shdd = merid + ATime.ToString("yyyyMMddHHmmss") + RandomStr(4) + " ";
                shdd1 = shdd;

            }
            else
            {
                // RetType is set before the form is created with the same parameter object.
                _auo_param.RetType = "退货";

                // The form is opened with a prompt for the original reference number and date.
                // Cancel is detected by an empty Returns, while the values sent come from
                // OrgSerialNo and OrgAuthId.
                Km_UnionRetMemoBankForm_new RetMemo = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易参考号_12/原交易日期_4/");
                RetMemo.ShowDialog();

                if (RetMemo.Returns == "")
                {
                    _auo_param.msg = "取消银行卡退货操作";
                    return -1;
                }
                OrgSerialNo = RetMemo.OrgSerialNo;
 
                OrgAuthId = RetMemo.OrgAuthId;

                // Card returns use command 03. The generated order number fills both the cash
                // trace slot and the final slot.
                command = "03 ";
                string merid = meri.Substring(meri.Length - 12);
                DateTime ATime = System.DateTime.Now;
                trance = merid + ATime.ToString("yyyyMMddHHmmss") + RandomStr(4) + " ";
                shdd = trance;
                shdd1 = shdd;

            }


            // Padded to 13 and 5 characters. Longer values throw here, outside the try.
            queryid = OrgSerialNo + new string(' ', 13 - OrgSerialNo.Length);
            authid = OrgAuthId + new string(' ', 5 - OrgAuthId.Length);
            int jg = Convert.ToInt32(_auo_param.SaleMoney * 100);
            string SaleMoney = jg.ToString("000000000000") + " ";
            string CashNo = _auo_param.CashNo + new string(' ', 16 - _auo_param.CashNo.Length);//机号
            string OperNo = _auo_param.OperNo + new string(' ', 16 - _auo_param.OperNo.Length);
            // Widths: 3 + 13 + 10 + 13 + 5 + 339 = 383 up to the order number, then 31 + 16 + 16 +
            // 81 + 31, again 558 characters.
            System.Text.StringBuilder request = new StringBuilder(command + SaleMoney + new string(' ', 10) + queryid + authid + new string(' ', 339) + shdd1 + CashNo + OperNo + new string(' ', 81) + trance);
            OutputStruct response = new OutputStruct();
            try
            {
                Km_Log.WriteLog("G2.UnionPay_Return 传入参数:" + request.ToString());

                rtn = MisPosInterface(request, ref response);

                Km_Log.WriteLog("G2.UnionPay_Return 传出参数：[" + response.rspCode + "],描述" + response.RspMessage);

                if (response.rspCode != "00")
                {
                    Km_Log.WriteLog("退货失败：[" + response.rspCode + "],描述" + response.RspMessage + "!---[" + rtn + "]");
                    _auo_param.msg = "退货失败" + response.RspMessage;
                    return -1;

                }
                else
                {
                    Km_Log.WriteLog("退货成功!---[" + rtn + "]");
                }

            }
            catch (Exception e)
            {
                string rep = "UnionPay_Return 返回退货数据异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", rep);
                _auo_param.msg = "提示:" + rep;
                return -1;
            }

            // As in a sale, a missing receipt file is only logged and the path is still handed
            // back.
            string PrintFile = _auo_param.AppDir + "\\xyprint.txt";
            if (!System.IO.File.Exists(PrintFile))
            {
                Km_Log.WriteLog("打印文件" + PrintFile + "不存在!");
            }

            _auo_param.PrintFile = PrintFile;

            _auo_param.msg = "退货成功!";
            return 1;
        }

        /// <summary>
        /// 撤消
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            long rtn;
            // Only the original serial is collected. An empty value cancels before the merchant id
            // is read.
            Km_UnionRetMemoBankForm_new RetMemo = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_6/");
            RetMemo.ShowDialog();
            if (RetMemo.OrgSerialNo == "")
            {
                _auo_param.msg = "取消银联卡消费操作";
                return -1;
            }
            string meri = Ini.ReadString("UNIONPAY", "merid", "000000000000000");
            // The original serial is padded on the left with zeros to 6 digits, so "123" is sent
            // as "000123". More than 6 characters throws.
            string trance3 = new string('0', 6 - RetMemo.OrgSerialNo.Length) + RetMemo.OrgSerialNo;

            // Same 12-character slicing as the other operations; a configured id shorter than 12
            // throws before the terminal is reached.
            string merid = meri.Substring(meri.Length - 12);
            DateTime ATime = System.DateTime.Now;
            string trance, SaleMoney, CashNo, OperNo;
            // A generated order number, sent once in the cash trace slot at offset 383.
            trance = merid + ATime.ToString("yyyyMMddHHmmss") + RandomStr(4) + " ";
            // The amount is formatted and sent as in a sale, even for a void.
            int jg = Convert.ToInt32(_auo_param.SaleMoney * 100);
            SaleMoney = jg.ToString("000000000000") + " ";
            CashNo = _auo_param.CashNo + new string(' ', 16 - _auo_param.CashNo.Length);//机号
            OperNo = _auo_param.OperNo + new string(' ', 16 - _auo_param.OperNo.Length);
            // Layout: command 02, the 13-character amount, 3 spaces, the 6-digit serial at offset
            // 19, and 358 spaces up to offset 383. The order number, cash and operator numbers and
            // 112 spaces follow, for 558 characters.
            System.Text.StringBuilder request = new StringBuilder("02 " + SaleMoney + new string(' ', 3) + trance3 + new string(' ', 358) + trance + CashNo + OperNo + new string(' ', 112));
            OutputStruct response = new OutputStruct();
            try
            {
                Km_Log.WriteLog("G2.UnionPay_Recall 传入参数:" + request.ToString());

                rtn = MisPosInterface(request, ref response);

                Km_Log.WriteLog("G2.UnionPay_Recall 传出参数：[" + response.rspCode + "],描述" + response.RspMessage);

                if (response.rspCode != "00")
                {
                    Km_Log.WriteLog("撤消失败：[" + response.rspCode + "],描述" + response.RspMessage + "!---[" + rtn + "]");
                    _auo_param.msg = "撤消失败" + response.RspMessage;
                    return -1;

                }
                else
                {
                    Km_Log.WriteLog("撤消成功!---[" + rtn + "]");
                }

            }
            catch (Exception e)
            {
                string rep = "UnionPay_Recall 返回撤消数据异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", rep);
                _auo_param.msg = "提示:" + rep;
                return -1;
            }

            // As with the other printing operations, the path is returned even if the file is
            // missing.
            string PrintFile = _auo_param.AppDir + "\\xyprint.txt";
            if (!System.IO.File.Exists(PrintFile))
            {
                Km_Log.WriteLog("打印文件" + PrintFile + "不存在!");
            }

            _auo_param.PrintFile = PrintFile;
            _auo_param.msg = "撤消成功!";
            return 1;
        }

        /// <summary>
        /// 重打印
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            // RetType marks the request as a reprint before the form opens with this parameter
            // object.
            _auo_param.RetType = "重打印";
            long rtn;
            // Same serial prompt as the void. An empty serial cancels.
            Km_UnionRetMemoBankForm_new RetMemo = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_6");
            RetMemo.ShowDialog();
            if (RetMemo.OrgSerialNo == "")
            {
                _auo_param.msg = "取消银联卡重打印操作";
                return -1;
            }
            string meri = Ini.ReadString("UNIONPAY", "merid", "000000000000000");
            // Zero-padded to 6 digits as in the void, so "45" is sent as "000045". More than 6
            // characters throws.
            string trance3 = new string('0', 6 - RetMemo.OrgSerialNo.Length) + RetMemo.OrgSerialNo;

            string merid = meri.Substring(meri.Length - 12);
            DateTime ATime = System.DateTime.Now;
            string trance, SaleMoney, CashNo, OperNo;
            trance = merid + ATime.ToString("yyyyMMddHHmmss") + RandomStr(4) + " ";
            int jg = Convert.ToInt32(_auo_param.SaleMoney * 100);
            SaleMoney = jg.ToString("000000000000") + " ";
            CashNo = _auo_param.CashNo + new string(' ', 16 - _auo_param.CashNo.Length);//机号
            OperNo = _auo_param.OperNo + new string(' ', 16 - _auo_param.OperNo.Length);
            // Same layout as the void apart from command 61, so the serial sits at offset 19 and
            // the order number at 383.
            System.Text.StringBuilder request = new StringBuilder("61 " + SaleMoney + new string(' ', 3) + trance3 + new string(' ', 358) + trance + CashNo + OperNo + new string(' ', 112));
            OutputStruct response = new OutputStruct();
            try
            {
                Km_Log.WriteLog("G2.UnionPay_Reprint 传入参数:" + request.ToString());

                rtn = MisPosInterface(request, ref response);

                Km_Log.WriteLog("G2.UnionPay_Reprint 传出参数：[" + response.rspCode + "],描述" + response.RspMessage);

                if (response.rspCode != "00")
                {
                    Km_Log.WriteLog("重打印失败：[" + response.rspCode + "],描述" + response.RspMessage + "!---[" + rtn + "]");
                    _auo_param.msg = "重打印失败" + response.RspMessage;
                    return -1;

                }
                else
                {
                    Km_Log.WriteLog("重打印成功!---[" + rtn + "]");
                }

            }
            catch (Exception e)
            {
                string rep = "UnionPay_Reprint 返回重打印数据异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", rep);
                _auo_param.msg = "提示:" + rep;
                return -1;
            }

            // The reprinted slip is expected in the same xyprint.txt. A missing file is logged but
            // does not change the result of 1.
            string PrintFile = _auo_param.AppDir + "\\xyprint.txt";
            if (!System.IO.File.Exists(PrintFile))
            {
                Km_Log.WriteLog("打印文件" + PrintFile + "不存在!");
            }

            _auo_param.PrintFile = PrintFile;
            _auo_param.msg = "重打印成功!";
            return 1;
        }

        /// <summary>
        /// 结算
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            long rtn;
            // No dialog, INI read or order number here. The amount is still converted to cents and
            // sent.
            int jg = Convert.ToInt32(_auo_param.SaleMoney * 100);
            string SaleMoney, CashNo, OperNo;
            SaleMoney = jg.ToString("000000000000") + " ";
            CashNo = _auo_param.CashNo + new string(' ', 16 - _auo_param.CashNo.Length);//机号
            OperNo = _auo_param.OperNo + new string(' ', 16 - _auo_param.OperNo.Length);
            // 3 + 13 + 398 = 414 puts the cash number at the same offset as in a sale, and 16 + 16
            // + 112 completes the 558 characters, leaving the order number slot blank.
            System.Text.StringBuilder request = new StringBuilder("52 " + SaleMoney + new string(' ', 398) + CashNo + OperNo + new string(' ', 112));
            OutputStruct response = new OutputStruct();
            try
            {
                Km_Log.WriteLog("G2.UnionPay_Settle 传入参数:" + request.ToString());

                rtn = MisPosInterface(request, ref response);

                Km_Log.WriteLog("G2.UnionPay_Settle 传出参数：[" + response.rspCode + "],描述" + response.RspMessage);

                if (response.rspCode != "00")
                {
                    Km_Log.WriteLog("结算失败：[" + response.rspCode + "],描述" + response.RspMessage + "!---[" + rtn + "]");
                    _auo_param.msg = "结算失败" + response.RspMessage;
                    return -1;
                }
                else
                {
                    Km_Log.WriteLog("结算成功!---[" + rtn + "]");
                }
            }
            catch (Exception e)
            {
                string rep = "UnionPay_Settle 返回结算数据异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", rep);
                _auo_param.msg = "提示:" + rep;
                return -1;
            }

            // Settlement also hands back the receipt path, whether or not the file exists.
            string PrintFile = _auo_param.AppDir + "\\xyprint.txt";
            if (!System.IO.File.Exists(PrintFile))
            {
                Km_Log.WriteLog("打印文件" + PrintFile + "不存在!");
            }

            _auo_param.PrintFile = PrintFile;
            _auo_param.msg = "结算成功!";
            return 1;
        }

        /// <summary>
        /// 签到
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            long rtn;
            int jg = Convert.ToInt32(_auo_param.SaleMoney * 100);
            string SaleMoney, CashNo, OperNo;
            // The trailing space is added in the request below instead of here, which gives the
            // same 13-character amount slot as the other operations.
            SaleMoney = jg.ToString("000000000000");
            CashNo = _auo_param.CashNo + new string(' ', 16 - _auo_param.CashNo.Length);//机号
            OperNo = _auo_param.OperNo + new string(' ', 16 - _auo_param.OperNo.Length);
            // Same layout as settlement, with command 51.
            System.Text.StringBuilder request = new StringBuilder("51 " + SaleMoney + " " + new string(' ', 398) + CashNo + OperNo + new string(' ', 112));
            OutputStruct response = new OutputStruct();
            try
            {
                Km_Log.WriteLog("G2.UnionPay_Signin 传入参数:" + request.ToString());

                rtn = MisPosInterface(request, ref response);

                Km_Log.WriteLog("G2.UnionPay_Signin 传出参数：[" + response.rspCode + "],描述" + response.RspMessage);

                if (response.rspCode != "00")
                {
                    Km_Log.WriteLog("签到失败：[" + response.rspCode + "],描述" + response.RspMessage + "!---[" + rtn + "]");
                    _auo_param.msg = "签到失败" + response.RspMessage;
                    return -1;
                }
                else
                {
                    Km_Log.WriteLog("签到成功!---[" + rtn + "]");
                }
            }
            catch (Exception e)
            {
                string rep = "UnionPay_Signin 返回签到数据异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", rep);
                _auo_param.msg = "提示:" + rep;
                return -1;
            }

            // Sign-in leaves PrintFile untouched and does not look for a receipt file.
            _auo_param.msg = "签到成功!";
            return 1;
        }

        /// <summary>
        /// 查询余额
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            // Sliced to its last 12 characters, as in the other operations that build an order
            // number.
            string meri = Ini.ReadString("UNIONPAY", "merid", "000000000000000");
            string merid = meri.Substring(meri.Length - 12);
            DateTime ATime = System.DateTime.Now;
            long rtn;
            string shdd,  SaleMoney, CashNo, OperNo;
            // The order number is sent once, in the cash trace slot at offset 383.
            shdd = merid + ATime.ToString("yyyyMMddHHmmss") + RandomStr(4) + " ";
         
            int jg = Convert.ToInt32(_auo_param.SaleMoney * 100);
            // As in a sale, a trailing space is appended to the 12 amount digits before the 10
            // blank characters.
            SaleMoney = jg.ToString("000000000000") + " ";
            CashNo = _auo_param.CashNo + new string(' ', 16 - _auo_param.CashNo.Length);//机号
            OperNo = _auo_param.OperNo + new string(' ', 16 - _auo_param.OperNo.Length);
            // 3 + 13 + 10 + 357 = 383 characters before the order number, then 31 + 16 + 16 + 112,
            // for 558 characters.
            System.Text.StringBuilder request = new StringBuilder("04 " + SaleMoney + new string(' ', 10) + new string(' ', 357) + shdd + CashNo + OperNo + new string(' ', 112));
            OutputStruct response = new OutputStruct();
            try
            {
                Km_Log.WriteLog("G2.UnionPay_Balance 传入参数:" + request.ToString());

                rtn = MisPosInterface(request, ref response);

                Km_Log.WriteLog("G2.UnionPay_Balance 传出参数：[" + response.rspCode + "],描述" + response.RspMessage);
                if (response.rspCode != "00")
                {
                    Km_Log.WriteLog("查余额失败：[" + response.rspCode + "],描述" + response.RspMessage + "!---[" + rtn + "]");
                    _auo_param.msg = "查余额失败" + response.RspMessage;
                    return -1;
                }
                else
                {
                    Km_Log.WriteLog("查余额成功!---[" + rtn + "]");

                }
            }
            catch (Exception e)
            {
                string rep = "UnionPay_Balance 返回查询余额数据异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", rep);
                _auo_param.msg = "提示:" + rep;
                return -1;
            }
            // Only the message is set on success; PrintFile keeps whatever the caller passed in.
            _auo_param.msg = "查询余额成功!";

            return 1;
        }



    }
}
