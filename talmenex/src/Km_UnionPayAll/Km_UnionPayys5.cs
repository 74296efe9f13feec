/*
 * Drives a payment terminal through a single native call, bankall in c:\gmc\posinf.dll, by
 * exchanging fixed-width text records for balance, sign-in, reprint, refund, sale, settlement and
 * void. Each operation first checks that the directory and DLL exist. It may then ask the cashier
 * through dialogs for a payment channel, a scanned code or original transaction references, and
 * pads them into a request that begins with a 2-character sub-state, the cashier and operator
 * numbers (8 characters each) and a 2-digit transaction code. The reply's first two characters
 * decide success. Results go back on the caller's parameter object.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;
using System.Windows.Forms;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Each public override returns 1 on success and -1 on a handled failure, with a message in
    /// msg. Parsing, padding and amount conversion run before each try block, so a failure there
    /// escapes to the caller as an exception instead of returning -1.
    /// </summary>
    public class Km_UnionPayys5 :Km_UnionPayClass
    {
        /// <summary>
        /// Holds a short code before the colon, a label, and after the asterisk the name of this
        /// class.
        /// </summary>
        public static string UnionType = "YS5:银联商务v3.3.0(定长接口)*Km_UnionPayys5";

        /// <summary>
        /// Set to the caller's parameter object at the start of every operation. The methods report
        /// back by writing msg, PrintFile, CardNo and RetType onto it, so the caller reads the
        /// outcome from the same object it passed in. The field is not cleared between calls.
        /// </summary>
        Km_UnionPayParm _auo_param = null;


        //以下定义二个参数接收方法
        /// <summary>
        ///银联商务-YS5动态库
        /// </summary>
        /// <param name="inputData">数据输入字符串</param>
        /// <param name="outputData">数据输出字符串</param>
        [DllImport("C:\\gmc\\posinf.dll", EntryPoint = "bankall", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int bankall(StringBuilder inputData, StringBuilder outputData);//定长接口

        #region - UnionPay_Balance -
        /// <summary>
        /// Balance query, transaction code 03. It shows no channel prompt, so the sub-state is
        /// fixed at 00 and the body is all blanks. It logs only the outcome, not the raw request
        /// and reply, and sets no print file.
        /// </summary>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param) //查余额
        {

            int result;
            string basepath = @"c:\gmc";
            _auo_param = auo_param;
            // Both presence checks run before any record is built, so a missing install is
            // reported through msg without calling into the DLL.
            if (!Directory.Exists(basepath))
            {
                _auo_param.msg = "请先在" + basepath + "目录下安装银联商务系统!";
                return -1;
            }
            if (!File.Exists(basepath + @"\posinf.dll"))
            {
                _auo_param.msg = basepath + @"目录下未找到动态库文件posinf.dll!";
                return -1;
            }

            // Layout: sub-state 00, cashier number padded to 8, operator number padded to 8, code
            // 03, then 223 + 300 blanks, 543 characters in all. A cashier or operator number
            // longer than 8 makes the padding count negative, and new string throws
            // ArgumentOutOfRangeException here, outside the try block.
            StringBuilder inputData = new StringBuilder("00" + _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length) +
            _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length) + "03" + new string(' ', 223) + new string(' ', 300));


            // Reply buffer of 10240 characters; the native call writes into it, and every field is
            // read back by fixed offset.
            StringBuilder outputData = new StringBuilder(10240);

            try
            {
                // The integer return value is only logged; success is judged solely from the
                // reply's response code.
                result = bankall(inputData, outputData);

                // A reply shorter than two characters, or a failing reply shorter than 84, makes
                // Substring throw; the catch below turns that into -1 with the exception text in
                // msg. Characters 44 to 83 carry the failure description.
                if (outputData.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "查余额失败：[" + outputData.ToString().Substring(0, 2) + "],描述" + outputData.ToString().Substring(44, 40) + "!---[" + result.ToString() + "]传入参数: trans = 03,posid = " + _auo_param.CashNo + ",operid = " + _auo_param.OperNo);
                    _auo_param.msg = "查余失败!" + outputData.ToString().Substring(44, 40);
                    return -1;
                }

                Km_Log.WriteLog("UnionPay", "查余成功!---[" + result.ToString() + "]");
                _auo_param.msg = "查余成功!";
                return 1;

            }
            catch (Exception ex)
            {
                String RetStr = "UnionPay_Balance 异常：" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", RetStr);
                _auo_param.msg = "提示:" + RetStr;
                return -1;

            }

        }
        #endregion



        #region  - UnionPay_Signin -
        /// <summary>
        /// Sign-in, transaction code 05. The channel chosen in the dialog only sets the sub-state,
        /// and the body stays all blanks, so the record has the same 543-character shape as the
        /// balance query.
        /// </summary>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param) //签到
        {
            int result;

            string MobilePayChannel = "";
            string basepath = @"c:\gmc";
            _auo_param = auo_param;

            if (!Directory.Exists(basepath))
            {
                _auo_param.msg = "请先在" + basepath + "目录下安装银联商务系统!";
                return -1;
            }
            if (!File.Exists(basepath + @"\posinf.dll"))
            {
                _auo_param.msg = basepath + @"目录下未找到动态库文件posinf.dll!";
                return -1;
            }

            // The channel dialog appears only when MobilePay parses to 2 or more. int.Parse runs
            // outside the try block, so a MobilePay that is null or not an integer throws instead
            // of returning -1.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway1 f2 = new Km_UnionPayway1(_auo_param);
                f2.ShowDialog();
                MobilePayChannel = f2.Returns;
            }

            // Sub-state mapping: 02 for the no-hardware channel, 01 for the hardware channel, and
            // 00 when no dialog was shown or it returned any other text.
            string SUBSTATE = "00";
            if (MobilePayChannel == "无硬件POS通(F2)")
            {
                SUBSTATE = "02";
            }
            if (MobilePayChannel == "有硬件POS通(F3)")
            {
                SUBSTATE = "01";
            }

            StringBuilder inputData = new StringBuilder(SUBSTATE + auo_param.CashNo + new string(' ', 8 - auo_param.CashNo.Length) +
            auo_param.OperNo + new string(' ', 8 - auo_param.OperNo.Length) + "05" + new string(' ', 223) + new string(' ', 300));


            StringBuilder outputData = new StringBuilder(10240);

            try
            {
                Km_Log.WriteLog("UnionPay", "UnionPay_Signin 传入参数：" + inputData.ToString());

                result = bankall(inputData, outputData);

                Km_Log.WriteLog("UnionPay", "UnionPay_Signin 传出参数：" + outputData.ToString());

                if (outputData.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "签到失败：[" + outputData.ToString().Substring(0, 2) + "],描述" + outputData.ToString().Substring(44, 40) + "!---[" + result.ToString() + "]传入参数: trans = 05,posid = " + _auo_param.CashNo + ",operid = " + _auo_param.OperNo);
                    _auo_param.msg = "签到失败!" + outputData.ToString().Substring(44, 40);
                    return -1;
                }
                Km_Log.WriteLog("UnionPay", "签到成功!---[" + result.ToString() + "]");
                _auo_param.msg = "签到成功!";

                return 1;

            }
            catch (Exception ex)
            {
                String RetStr = "UnionPay_Signin 异常：" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", RetStr);
                _auo_param.msg = "提示:" + RetStr;
                return -1;
            }
        }
        #endregion




        #region  - UnionPay_Reprint -
        /// <summary>
        /// Reprint, transaction code 04. The no-hardware channel asks for a code and sends trace
        /// 000000. Every other path asks for the original trace number and sends a blank code
        /// field. On success the receipt file path is handed back.
        /// </summary>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param) // 重打印交易
        {

            int result;
            string MobilePayChannel = "";
            string paycode = "";
            string oldvoucher = "";

            string basepath = @"c:\gmc";
            _auo_param = auo_param;
            if (!Directory.Exists(basepath))
            {
                _auo_param.msg = "请先在" + basepath + "目录下安装银联商务系统!";
                return -1;
            }
            if (!File.Exists(basepath + @"\posinf.dll"))
            {
                _auo_param.msg = basepath + @"目录下未找到动态库文件posinf.dll!";
                return -1;
            }


            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway1 f2 = new Km_UnionPayway1(_auo_param);
                f2.ShowDialog();
                MobilePayChannel = f2.Returns;
            }
            string SUBSTATE = "00";
            if (MobilePayChannel == "无硬件POS通(F2)")
            {
                // Km_UnionPaywayInfo is opened with "S" here and in the refund and void paths,
                // while the sale opens it with "W". An empty result counts as a cancel.
                Km_UnionPaywayInfo sm3 = new Km_UnionPaywayInfo("S");
                sm3.ShowDialog();
                paycode = sm3.Returns;
                if (paycode == "")
                {
                    _auo_param.msg = "取消微信支付宝重打印操作";
                    return -1;
                }

                SUBSTATE = "02";

            }
            else
            {
                if (MobilePayChannel == "有硬件POS通(F3)")
                {
                    SUBSTATE = "01";
                }

                // RetType is set only while the input form is open; the form receives the same
                // parameter object. It is reset right after, so a later operation does not see it.
                _auo_param.RetType = "重打印";
                Km_UnionRetMemoBankForm_new ret = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_6/");
                ret.ShowDialog();
                _auo_param.RetType = "";
                oldvoucher = ret.OrgSerialNo;

                if (ret.Returns == "")
                {
                    _auo_param.msg = "取消银联重打印交易操作";
                    return -1;
                }
            }

            // Layout: 20-character header with code 04, 32 blanks, the 6-digit trace, 3 + 50
            // blanks, the code padded to 50, then 82 + 300 blanks, 543 characters in all. The
            // trace is left-padded with zeros and cut to its last 6 characters: "123" becomes
            // "000000123" and then "000123", "1234567" becomes "234567", and an empty value gives
            // "000000". A code longer than 50 characters throws here, outside the try.
            StringBuilder inputData = new StringBuilder(SUBSTATE + auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length) + auo_param.OperNo + new string(' ', 8 - auo_param.OperNo.Length) +
                "04" + new string(' ', 32) + ("000000" + oldvoucher.Trim()).Substring((("000000" + oldvoucher.Trim()).Length) - 6) + new string(' ', 3) + new string(' ', 50) + paycode + new string(' ', 50 - paycode.Length) + new string(' ', 82) + new string(' ', 300));

            StringBuilder outputData = new StringBuilder(10240);

            try
            {
                Km_Log.WriteLog("UnionPay", "UnionPay_Reprint 传入参数：" + inputData.ToString());
                result = bankall(inputData, outputData);
                Km_Log.WriteLog("UnionPay", "UnionPay_Reprint 传出参数：" + outputData.ToString());

                if (outputData.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "重打印失败：[" + outputData.ToString().Substring(0, 2) + "],描述" + outputData.ToString().Substring(44, 40) + "!---[" + result.ToString() + "]传入参数: trans = 04,old_trace = 000000,posid = " + _auo_param.CashNo + ",operid = " + _auo_param.OperNo);
                    _auo_param.msg = "重打印失败!" + outputData.ToString().Substring(44, 40);
                    return -1;
                }

                // The receipt path is reported even when the file is missing. That case is only
                // logged, and the result still counts as success.
                string filepath = basepath + @"\receipt.txt";
                if (!File.Exists(filepath))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + filepath + "不存在!");
                }
                _auo_param.PrintFile = filepath;
                Km_Log.WriteLog("UnionPay", "重打结算单成功!---[" + result.ToString() + "]");

                _auo_param.msg = "重打结算单完成!";

                return 1;

            }
            catch (Exception ex)
            {
                String RetStr = "UnionPay_Reprint 异常：" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", RetStr);
                _auo_param.msg = "提示:" + RetStr;
                return -1;
            }
        }
        #endregion


        #region - UnionPay_Return -
        /// <summary>
        /// Refund, transaction code 02. The card path asks for the original reference number and an
        /// 8-character value from OrgAuthId. The no-hardware path asks for a code instead and also
        /// sends the goods list. On success the card number is read from the reply.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param) // 退货交易
        {
            int result;
            string oldvoucher = "";
            string oldrefno = "";
            string basepath = @"c:\gmc";
            string MobilePayChannel = "";
            string paycode = "";
            string postradeno = "";
            _auo_param = auo_param;

            // The type dialog runs before the install checks. Cancelling it returns -1. Choosing
            // the void option hands the whole call to UnionPay_Recall, which repeats the checks
            // and its own prompts.
            Km_UnionRetTypeSelect rt = new Km_UnionRetTypeSelect();
            rt.ShowDialog();


            Km_Log.WriteLog("UnionPay", "交易选择：" + rt.Returns);

            if (rt.Returns == "")
            {
                _auo_param.msg = "取消交易选择";
                return -1;
            }
            if (rt.Returns == "撤消交易")
            {
                return UnionPay_Recall(auo_param);
            }

            if (!Directory.Exists(basepath))
            {
                _auo_param.msg = "请先在" + basepath + "目录下安装银联商务系统!";
                return -1;
            }
            if (!File.Exists(basepath + @"\posinf.dll"))
            {
                _auo_param.msg = basepath + @"目录下未找到动态库文件posinf.dll!";
                return -1;
            }


            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway1 f2 = new Km_UnionPayway1(_auo_param);
                f2.ShowDialog();
                MobilePayChannel = f2.Returns;
            }
            string SUBSTATE = "00";
            if (MobilePayChannel == "无硬件POS通(F2)")
            {
                Km_UnionPaywayInfo sm2 = new Km_UnionPaywayInfo("S");
                sm2.ShowDialog();
                paycode = sm2.Returns;
                if (paycode == "")
                {
                    _auo_param.msg = "取消微信支付宝退货操作";
                    return -1;
                }

                SUBSTATE = "02";

            }
            else
            {
                if (MobilePayChannel == "有硬件POS通(F3)")
                {
                    SUBSTATE = "01";
                }
                _auo_param.RetType = "退货";
                Km_UnionRetMemoBankForm_new ret = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易参考号_12/原交易日期_8/");
                ret.ShowDialog();
                _auo_param.RetType = "";
                if (ret.Returns == "")
                {
                    _auo_param.msg = "取消银联退货交易操作";
                    return -1;
                }
                oldrefno = ret.OrgSerialNo;
                oldvoucher = ret.OrgAuthId;
            }

            string[] ArrItemNo, ArrItemName, ArrSaleQty, ArrSalePrice;

            YS5GoodsList[] ys5goodslist;
            // Goods lines are built only when ItemNo is non-empty. The four comma lists are
            // matched by position: ItemNo "A,B" with SaleQty "1,2" gives A with quantity 1 and B
            // with quantity 2. Each list needs at least as many entries as ItemNo, or the loop
            // throws IndexOutOfRangeException outside the try.
            if (_auo_param.ItemNo != "")
            {
                ArrItemNo = _auo_param.ItemNo.Split(',');
                ArrItemName = _auo_param.ItemName.Split(',');
                ArrSaleQty = _auo_param.SaleQty.Split(',');
                ArrSalePrice = _auo_param.SalePrice.Split(',');


                ys5goodslist = new YS5GoodsList[ArrItemNo.Length];
                for (int i = 0; i < ArrItemNo.Length; i++)
                {
                    ys5goodslist[i] = new YS5GoodsList();
                    ys5goodslist[i].goodsId = ArrItemNo[i];
                    ys5goodslist[i].goodsName = ArrItemName[i];
                    ys5goodslist[i].quantity = ArrSaleQty[i];
                    ys5goodslist[i].price = ArrSalePrice[i];
                }

                // The goods text is the quoted literal goods: followed by the serialized array
                // inside brackets. It is added to the record only on the no-hardware channel.
                postradeno = "\"goods:\"[" + Json.ToJson(ys5goodslist).ToString() + "]";
            }

            // Pads the reference to 12 characters and the other value to 8, so later fields keep
            // their offsets. On the no-hardware path both are empty and become all blanks. A
            // longer value throws here, outside the try.
            oldrefno = oldrefno + new string(' ', 12 - oldrefno.Length);
            oldvoucher = oldvoucher + new string(' ', 8 - oldvoucher.Length);

            // Layout: 20-character header with code 02, 12-digit amount in cents, the 8-character
            // value, the 12-character reference, 6 + 3 + 50 blanks, the code padded to 50, then 82
            // + 300 blanks, 543 characters in all. The amount is encoded as in the sale record,
            // also outside the try.
            string ss = SUBSTATE + _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length) + "02" + Convert.ToInt32(_auo_param.SaleMoney * 100d).ToString("000000000000") + oldvoucher + oldrefno + new string(' ', 6) + new string(' ', 3) + new string(' ', 50) + paycode + new string(' ', 50 - paycode.Length) + new string(' ', 82) + new string(' ', 300);

            if (MobilePayChannel == "无硬件POS通(F2)")
            {
                // The goods text is padded to exactly 10000 characters, so the record grows to
                // 10543. With no goods this is 10000 blanks, and goods text longer than 10000
                // characters throws.
                ss = ss + postradeno + new string(' ', 10000 - postradeno.Length);
            }

            StringBuilder inputData = new StringBuilder(ss);


            StringBuilder outputData = new StringBuilder(10240);

            try
            {
                Km_Log.WriteLog("UnionPay", "UnionPay_Return 传入参数：" + inputData.ToString());

                result = bankall(inputData, outputData);

                Km_Log.WriteLog("UnionPay", "UnionPay_Return 传出参数：" + outputData.ToString());

                if (outputData.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "退货交易失败：[" + outputData.ToString().Substring(0, 2) + "],描述" + outputData.ToString().Substring(44, 40) + "!---[" + result.ToString() + "]传入参数: trans = 02,amount = " + Convert.ToInt32(auo_param.SaleMoney * 100d).ToString("000000000000") + ",posid = " + _auo_param.CashNo + ",operid = " + _auo_param.OperNo + ",old_date = " + oldvoucher + ",old_reference = " + oldrefno);
                    _auo_param.msg = "退货失败!" + outputData.ToString().Substring(44, 40);
                    return -1;
                }

                string filepath = basepath + @"\receipt.txt";
                if (!File.Exists(filepath))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + filepath + "不存在!");
                }
                _auo_param.PrintFile = filepath;

                Km_Log.WriteLog("UnionPay", "退货成功!---[" + result.ToString() + "]");
                // Characters 6 to 25 of the reply are taken as the card number. A reply shorter
                // than 26 characters throws, and the catch reports it as a failure.
                _auo_param.CardNo = outputData.ToString().Substring(6, 20);
                _auo_param.msg = "退货交易完成!";
                return 1;

            }
            catch (Exception ex)
            {
                String RetStr = "UnionPay_Return 异常：" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", RetStr);
                _auo_param.msg = "提示:" + RetStr;
                return -1;
            }
        }
        #endregion


        #region - UnionPay_Sale -
        /// <summary>
        /// Sale, transaction code 00. Both mobile channels ask for a code with "W" and treat an
        /// empty result as a cancel. The plain card path sends a blank code field. As in the
        /// refund, goods are appended only on the no-hardware channel.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param) //消费方法
        {
            int result;

            string basepath = @"c:\gmc";
            string MobilePayChannel = "";
            string SUBSTATE = "";

            string paycode = "";

            string postradeno = "";

            _auo_param = auo_param;
            if (!Directory.Exists(basepath))
            {
                _auo_param.msg = "请先在" + basepath + "目录下安装银联商务系统!";
                return -1;
            }
            if (!File.Exists(basepath + @"\posinf.dll"))
            {
                _auo_param.msg = basepath + @"目录下未找到动态库文件posinf.dll!";
                return -1;
            }


            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway1 f2 = new Km_UnionPayway1(_auo_param);
                f2.ShowDialog();
                MobilePayChannel = f2.Returns;
            }

            SUBSTATE = "00";
            if (MobilePayChannel == "无硬件POS通(F2)")
            {
                Km_UnionPaywayInfo sm = new Km_UnionPaywayInfo("W");
                sm.ShowDialog();
                paycode = sm.Returns;
                if (paycode == "")
                {
                    _auo_param.msg = "取消微信支付宝消费操作";
                    return -1;
                }

                SUBSTATE = "02";

            }
            // This is a separate if rather than else-if, but the two channel strings differ, so at
            // most one branch runs. The sub-state stays 00 when neither matches.
            if (MobilePayChannel == "有硬件POS通(F3)")
            {
                Km_UnionPaywayInfo sm1 = new Km_UnionPaywayInfo("W");
                sm1.ShowDialog();
                paycode = sm1.Returns;
                if (paycode == "")
                {
                    _auo_param.msg = "取消微信支付宝消费操作";
                    return -1;
                }

                SUBSTATE = "01";

            }

            string[] ArrItemNo, ArrItemName, ArrSaleQty, ArrSalePrice;

            YS5GoodsList[] ys5goodslist;
            if (_auo_param.ItemNo != "")
            {
                ArrItemNo = _auo_param.ItemNo.Split(',');
                ArrItemName = _auo_param.ItemName.Split(',');
                ArrSaleQty = _auo_param.SaleQty.Split(',');
                ArrSalePrice = _auo_param.SalePrice.Split(',');


                ys5goodslist = new YS5GoodsList[ArrItemNo.Length];
                for (int i = 0; i < ArrItemNo.Length; i++)
                {
                    ys5goodslist[i] = new YS5GoodsList();
                    ys5goodslist[i].goodsId = ArrItemNo[i];
                    ys5goodslist[i].goodsName = ArrItemName[i];
                    ys5goodslist[i].quantity = ArrSaleQty[i];
                    ys5goodslist[i].price = ArrSalePrice[i];
                    // Unlike the refund, every sale line also carries a fixed category, a zero
                    // discount and a fixed description.
                    ys5goodslist[i].goodsCategory = "01";
                    ys5goodslist[i].discount = "0";
                    ys5goodslist[i].body = "商品扫码支付";
                }

                postradeno = "\"goods:\"[" + Json.ToJson(ys5goodslist).ToString() + "]";
            }



            // The amount is in cents, zero-padded to 12 digits: 12.34 becomes 1234, then
            // "000000001234". Convert.ToInt32 rounds the product to the nearest integer. An amount
            // beyond the int range throws OverflowException before the try block. The record
            // totals 20 + 12 + 29 + 50 + 50 + 82 + 300 = 543 characters.
            String ss = SUBSTATE + auo_param.CashNo + new string(' ', 8 - auo_param.CashNo.Length) +
                auo_param.OperNo + new string(' ', 8 - auo_param.OperNo.Length) + "00" + Convert.ToInt32(_auo_param.SaleMoney * 100d).ToString("000000000000") + new string(' ', 29) + new string(' ', 50) + paycode + new string(' ', 50 - paycode.Length) + new string(' ', 82) + new string(' ', 300);

            // Only the no-hardware channel extends the record to 10543 characters. The other
            // channels send the bare 543-character record, and the goods text is discarded.
            if (MobilePayChannel == "无硬件POS通(F2)")
            {
                ss = ss + postradeno + new string(' ', 10000 - postradeno.Length);
            }

            StringBuilder inputData = new StringBuilder(ss);


            StringBuilder outputData = new StringBuilder(10240);

            try
            {
                Km_Log.WriteLog("UnionPay", "UnionPay_Sale 传入参数：" + inputData.ToString());

                result = bankall(inputData, outputData);

                Km_Log.WriteLog("UnionPay", "UnionPay_Sale 传出参数：" + outputData.ToString());

                if (outputData.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "消费交易失败：[" + outputData.ToString().Substring(0, 2) + "],描述" + outputData.ToString().Substring(44, 40) + "!---[" + result.ToString() + "]传入参数: trans = 00,amount = " + Convert.ToInt32(_auo_param.SaleMoney * 100d).ToString("000000000000") + ",posid = " + _auo_param.CashNo + ",operid = " + _auo_param.OperNo);
                    _auo_param.msg = "消费失败!" + outputData.ToString().Substring(44, 40);
                    return -1;
                }

                Km_Log.WriteLog("UnionPay", "消费成功!---[" + result.ToString() + "]");



                string filepath = basepath + @"\receipt.txt";
                if (!File.Exists(filepath))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + filepath + "不存在!");
                }
                _auo_param.PrintFile = filepath;
                _auo_param.msg = "消费交易完成!";

                return 1;

            }
            catch (Exception ex)
            {
                String RetStr = "UnionPay_Sale 异常：" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", RetStr);
                _auo_param.msg = "提示:" + RetStr;
                return -1;

            }


        }
        #endregion


        #region  - UnionPay_Settle -
        /// <summary>
        /// Settlement, transaction code 06, with the same channel prompt and blank-body record as
        /// sign-in. On success the receipt path is returned for printing.
        /// </summary>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param) //日结
        {
            int result;
            string basepath = @"c:\gmc";
            string MobilePayChannel = "";
            string SUBSTATE = "";
            _auo_param = auo_param;
            if (!Directory.Exists(basepath))
            {
                _auo_param.msg = "请先在" + basepath + "目录下安装银联商务系统!";
                return -1;
            }
            if (!File.Exists(basepath + @"\posinf.dll"))
            {
                _auo_param.msg = basepath + @"目录下未找到动态库文件posinf.dll!";
                return -1;
            }


            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway1 f2 = new Km_UnionPayway1(_auo_param);
                f2.ShowDialog();
                MobilePayChannel = f2.Returns;
            }
            SUBSTATE = "00";
            if (MobilePayChannel == "无硬件POS通(F2)")
            {
                SUBSTATE = "02";
            }
            if (MobilePayChannel == "有硬件POS通(F3)")
            {
                SUBSTATE = "01";
            }


            // Layout: sub-state, cashier and operator numbers padded to 8 each, code 06, then 223
            // + 300 blanks, 543 characters in all. The padding throws outside the try when either
            // number exceeds 8 characters.
            StringBuilder inputData = new StringBuilder(SUBSTATE + _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length) + "06" + new string(' ', 223) + new string(' ', 300));


            StringBuilder outputData = new StringBuilder(10240);

            try
            {
                Km_Log.WriteLog("UnionPay", "UnionPay_Settle 传入参数：" + inputData.ToString());

                result = bankall(inputData, outputData);

                Km_Log.WriteLog("UnionPay", "UnionPay_Settle 传出参数：" + outputData.ToString());

                if (outputData.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "结算交易失败：[" + outputData.ToString().Substring(0, 2) + "],描述" + outputData.ToString().Substring(44, 40) + "!---[" + result.ToString() + "]传入参数: trans = 06,posid = " + _auo_param.CashNo + ",operid = " + _auo_param.OperNo);
                    _auo_param.msg = "结算失败!" + outputData.ToString().Substring(44, 40);
                    return -1;
                }

                string filepath = basepath + @"\receipt.txt";
                if (!File.Exists(filepath))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + filepath + "不存在!");
                }
                _auo_param.PrintFile = filepath;
                Km_Log.WriteLog("UnionPay", "结算成功!---[" + result.ToString() + "]");
                _auo_param.msg = "结算完成!";

                return 1;

            }
            catch (Exception ex)
            {
                String RetStr = "UnionPay_Settle 异常：" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", RetStr);
                _auo_param.msg = "提示:" + RetStr;
                return -1;
            }
        }
        #endregion




        #region - UnionPay_Recall -
        /// <summary>
        /// Void, transaction code 01, also reached through the refund type dialog. The no-hardware
        /// path takes a code and leaves the trace at 000000. The other paths ask for the original
        /// trace number. The SaleMoney amount is sent too, and on success the card number is read
        /// from the reply.
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param) //撤消方法
        {
            int result;

            string oldvoucher = "";
            string MobilePayChannel = "";
            string SUBSTATE = "";
            string paycode = "";



            string basepath = @"c:\gmc";
            _auo_param = auo_param;
            if (!Directory.Exists(basepath))
            {
                _auo_param.msg = "请先在" + basepath + "目录下安装银联商务系统!";
                return -1;
            }
            if (!File.Exists(basepath + @"\posinf.dll"))
            {
                _auo_param.msg = basepath + @"目录下未找到动态库文件posinf.dll!";
                return -1;
            }


            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway1 f2 = new Km_UnionPayway1(_auo_param);
                f2.ShowDialog();
                MobilePayChannel = f2.Returns;
            }
            SUBSTATE = "00";
            if (MobilePayChannel == "无硬件POS通(F2)")
            {
                // Unlike the reprint and refund, this path has no empty-result test. The returned
                // code goes into the 50-character code field, and its length must stay within 50.
                Km_UnionPaywayInfo sm1 = new Km_UnionPaywayInfo("S");
                sm1.ShowDialog();
                paycode = sm1.Returns;
                SUBSTATE = "02";

            }
            else
            {
                if (MobilePayChannel == "有硬件POS通(F3)")
                {
                    SUBSTATE = "01";
                }
                //银联撤销输入
                _auo_param.RetType = "撤消交易";
                Km_UnionRetMemoBankForm_new ret = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_6/");
                ret.ShowDialog();
                _auo_param.RetType = "";
                oldvoucher = ret.OrgSerialNo;
                if (ret.Returns == "")
                {
                    _auo_param.msg = "取消银联撤消交易操作";
                    return -1;
                }


            }


            // Layout: 20-character header with code 01, 12-digit amount in cents, 20 blanks, the
            // zero-padded 6-digit trace, 3 + 50 blanks, the code padded to 50, then 82 + 300
            // blanks, 543 characters in all. With SaleMoney 12.5 and trace "88", the amount field
            // is "000000001250" and the trace "000088".
            StringBuilder inputData = new StringBuilder(SUBSTATE + _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length) + "01" + Convert.ToInt32(_auo_param.SaleMoney * 100d).ToString("000000000000") + new string(' ', 20) + ("000000" + oldvoucher.Trim()).Substring((("000000" + oldvoucher.Trim()).Length) - 6) + new string(' ', 3) + new string(' ', 50) + paycode + new string(' ', 50 - paycode.Length) + new string(' ', 82) + new string(' ', 300));

            StringBuilder outputData = new StringBuilder(10240);

            try
            {
                Km_Log.WriteLog("UnionPay", "UnionPay_Recall 传入参数：" + inputData.ToString());

                result = bankall(inputData, outputData);

                Km_Log.WriteLog("UnionPay", "UnionPay_Recall 传出参数：" + outputData.ToString());

                if (outputData.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "撤销交易失败：[" + outputData.ToString().Substring(0, 2) + "],描述" + outputData.ToString().Substring(44, 40) + "!---[" + result.ToString() + "]传入参数: trans = 01,amount = " + Convert.ToInt32(_auo_param.SaleMoney * 100d).ToString("000000000000") + ",old_trace =" + ("000000" + oldvoucher.Trim()).Substring((("000000" + oldvoucher.Trim()).Length) - 6) + ",posid = " + _auo_param.CashNo + ",operid = " + _auo_param.OperNo);
                    _auo_param.msg = "撤销交易失败!" + outputData.ToString().Substring(44, 40);
                    return -1;
                }

                string filepath = basepath + @"\receipt.txt";
                if (!File.Exists(filepath))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + filepath + "不存在!");
                }
                _auo_param.PrintFile = filepath;

                Km_Log.WriteLog("UnionPay", "撤销交易成功!---[" + result.ToString() + "]");
                // Same fixed offsets as the refund: characters 6 to 25 of the reply. A shorter
                // reply throws into the catch.
                _auo_param.CardNo = outputData.ToString().Substring(6, 20);
                _auo_param.msg = "撤销交易完成!";
                return 1;

            }
            catch (Exception ex)
            {
                String RetStr = "UnionPay_Recall 异常：" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", RetStr);
                _auo_param.msg = "提示:" + RetStr;
                return -1;
            }
        }
        #endregion

        /// <summary>
        /// One goods line, serialized for the mobile refund and sale records. Every value is a
        /// string copied as is from the comma lists. The last three properties are set only by the
        /// sale.
        /// </summary>
        private class YS5GoodsList
        {
            public string goodsId
            {
                get;
                set;
            }

            public string goodsName
            {
                get;
                set;
            }

            public string quantity
            {
                get;
                set;
            }

            public string price
            {
                get;
                set;
            }

            public string goodsCategory
            {
                get;
                set;
            }

            public string body
            {
                get;
                set;
            }

            public string discount
            {
                get;
                set;
            }

        }
    }
}
