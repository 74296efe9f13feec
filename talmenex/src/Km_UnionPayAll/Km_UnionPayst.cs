/*
 * Runs card-payment operations (sale, return, recall, reprint, balance query, sign-in, settlement)
 * through the native bankall entry point of posinf.dll, with one override per operation. Each
 * method stores the caller's parameter object, checks that the DLL file is present, and for some
 * operations collects original-transaction details or an amount through dialogs. It then builds a
 * fixed-width request string, calls bankall, and treats the first two characters of the reply as
 * the result code, where "00" means success. Every outcome is returned as 1 or -1, logged under
 * "UnionPay", and in most paths also reported as text in the parameter object's msg field.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;
using System.Reflection;

namespace talmenex.Km_UnionPayAll
{
    public class Km_UnionPayst : Km_UnionPayClass
    {
#pragma warning disable 0169
        /// <summary>
        /// Joins a display label, "*", and the declaring class name. In a static field initializer
        /// GetCurrentMethod returns the type's static constructor, so DeclaringType.Name yields
        /// "Km_UnionPayst".
        /// </summary>
        public static string UnionType = "ST:三台信用社(四川绵阳)" + "*" + MethodBase.GetCurrentMethod().DeclaringType.Name;
#pragma warning restore 0169

        /// <summary>
        /// Reassigned at the start of every operation; results go back to the caller by writing msg
        /// on this same object.
        /// </summary>
        private Km_UnionPayParm _auo_param = null;


        /// <summary>
        /// Sends the request as an ANSI string with the stdcall convention. The StringBuilder is
        /// the buffer the native call fills, and its capacity (246 in every caller) is the space
        /// the reply may use.
        /// </summary>
        [DllImport("posinf.dll", EntryPoint = "bankall", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int bankall(ref string inputData, StringBuilder outputData);


        /// <summary>
        /// Balance query with transaction code "03". On success msg is left unchanged, and only the
        /// log records the result.
        /// </summary>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            //判断动态库是否存在
            if (!File.Exists("posinf.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件posinf.dll!";
                return -1;
            }

            long rtn;
            // Layout is "01", then cash number and operator number each right-padded with spaces
            // to 8, then the code "03", then 91 spaces: 2+8+8+2+91 = 111 characters, the same
            // total as the other requests. Either id longer than 8 makes the space count negative,
            // and that exception is raised here, outside the try.
            string strParm = "01" + _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length) + "03" + new string(' ', 91);
            StringBuilder outPut = new StringBuilder(246);

            try
            {
                rtn = bankall(ref strParm, outPut);



                // The reply's first two characters are the result code. The text at offset 44,
                // length 85, is shown to the user and logged. A reply shorter than 129 characters
                // makes Substring throw, and the catch below handles it.
                if (outPut.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "查余额失败：[" + outPut.ToString().Substring(0, 2) + "],描述" + outPut.ToString().Substring(44, 85) + "!---[" + rtn.ToString() + "]传入参数: trans = 03" + ",posid = " + _auo_param.CashNo + ",operid = " + _auo_param.OperNo);
                    _auo_param.msg = "查余失败!\r" + outPut.ToString().Substring(44, 85);
                    return -1;
                }

                Km_Log.WriteLog("UnionPay", "查余成功!---[" + rtn.ToString() + "]");

                return 1;
            }
            catch (Exception ex)
            {
                string msg = "UnionPay_Balance 返回查询余额数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg);

                _auo_param.msg = "提示:" + msg;
                return -1;
            }
        }

        /// <summary>
        /// Recall (code "01") of an earlier transaction whose serial number the user enters in a
        /// dialog.
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            //判断动态库是否存在
            if (!File.Exists("posinf.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件posinf.dll!";
                return -1;
            }
            // RetType is set only while the dialog is open, so the form it is passed to can read
            // it. It is cleared right after ShowDialog, whether or not the user cancels.
            _auo_param.RetType = "撤消交易";

            long rtn;

            Km_UnionRetMemoBankForm_new uf = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_6/");
            uf.ShowDialog();
            _auo_param.RetType = "";
            // An empty Returns means the dialog was cancelled, so no request is sent.
            if (uf.Returns == "")
            {
                _auo_param.msg = "提示:取消银联撤消交易操作";
                return -1;
            }

            string param = uf.OrgSerialNo;


            // The serial number is left-padded with zeros to 6 after 32 spaces, for example "123"
            // becomes "000123". Total length: 2+8+8+2+32+6+53 = 111.
            string strParm = "01" + _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length) + "01" + new string(' ', 32) + new string('0', 6 - param.Length) + param + new string(' ', 53);
            StringBuilder outPut = new StringBuilder(246);

            try
            {
                rtn = bankall(ref strParm, outPut);



                if (outPut.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "撤销交易失败：[" + outPut.ToString().Substring(0, 2) + "],描述" + outPut.ToString().Substring(44, 85) + "!---[" + rtn.ToString() + "]传入参数: trans = 01,param =" + param + ",posid = " + _auo_param.CashNo + ",operid = " + _auo_param.OperNo);


                    _auo_param.msg = "撤销交易失败!\r\n" + outPut.ToString().Substring(44, 85);
                    return -1;
                }
                Km_Log.WriteLog("UnionPay", "撤销交易成功!---[" + rtn.ToString() + "]");

                string refNo = outPut.ToString().Substring(25, 46);//获取参考号;
                _auo_param.msg = "撤销交易完成!";
                return 1;
            }
            catch (Exception ex)
            {
                string msg = "UnionPay_Recall 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg);

                _auo_param.msg = "提示:" + msg;
                return -1;
            }
        }

        /// <summary>
        /// Reprint (code "04") with a fixed "000000" in the serial-number field that
        /// UnionPay_Reprint_Anyone fills from user input.
        /// </summary>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            //判断动态库是否存在
            if (!File.Exists("posinf.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件posinf.dll!";
                return -1;
            }

            long rtn;
            // Same 111-character layout as the recall request, with zeros in place of a serial
            // number.
            string strParm = "01" + _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length) + "04" + new string(' ', 32) + "000000" + new string(' ', 53);
            StringBuilder outPut = new StringBuilder(246);

            try
            {
                rtn = bankall(ref strParm, outPut);



                if (outPut.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "重打印失败：[" + outPut.ToString().Substring(0, 2) + "],描述" + outPut.ToString().Substring(44, 85) + "!---[" + rtn.ToString() + "]传入参数: trans = 04" + ",posid = " + _auo_param.CashNo + ",operid = " + _auo_param.OperNo);
                    _auo_param.msg = "重打印失败!\r\n" + outPut.ToString().Substring(44, 85);
                    return -1;
                }

                Km_Log.WriteLog("UnionPay", "重打印成功!---[" + rtn.ToString() + "]");

                _auo_param.msg = "重打印完成!";
                return 1;
            }
            catch (Exception ex)
            {
                string msg = "UnionPay_Reprint 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg);

                _auo_param.msg = "提示:" + msg;
                return -1;
            }
        }

        /// <summary>
        /// Reprint (code "04") of a transaction the user picks by serial number in a dialog.
        /// </summary>
        public override int UnionPay_Reprint_Anyone(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            //判断动态库是否存在
            if (!File.Exists("posinf.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件posinf.dll!";
                return -1;
            }
            _auo_param.RetType = "重打印";


            long rtn;

            Km_UnionRetMemoBankForm_new uf = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_6/");

            uf.ShowDialog();
            _auo_param.RetType = "";
            if (uf.Returns == "")
            {
                _auo_param.msg = "提示:取消银联重打印操作";
                return -1;
            }

            string param = uf.OrgSerialNo;


            // The entered serial is inserted without padding, so the request keeps its
            // 111-character layout only when the entry is exactly six characters.
            string strParm = "01" + _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length) + "04" + new string(' ', 32) + param + new string(' ', 53);
            StringBuilder outPut = new StringBuilder(246);

            try
            {
                rtn = bankall(ref strParm, outPut);



                if (outPut.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "重打印失败：[" + outPut.ToString().Substring(0, 2) + "],描述" + outPut.ToString().Substring(44, 85) + "!---[" + rtn.ToString() + "]传入参数: trans = 04" + ",posid = " + _auo_param.CashNo + ",operid = " + _auo_param.OperNo);
                    _auo_param.msg = "重打印失败!\r\n" + outPut.ToString().Substring(44, 85);
                    return -1;
                }

                Km_Log.WriteLog("UnionPay", "重打印成功!---[" + rtn.ToString() + "]"); ;

                _auo_param.msg = "重打印完成!";
                return 1;
            }
            catch (Exception ex)
            {
                string msg = "UnionPay_Reprint_Anyone 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg);

                _auo_param.msg = "提示:" + msg;
                return -1;
            }
        }

        /// <summary>
        /// Return (code "02"). It needs two original-transaction values from one dialog and an
        /// amount from a second dialog, and sending stops if either dialog is cancelled.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            //判断动态库是否存在
            if (!File.Exists("posinf.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件posinf.dll!";
                return -1;
            }
            _auo_param.RetType = "退货";

            long rtn;

            // The prompt spec asks for two entries, of lengths 12 and 8. They come back as
            // OrgSerialNo and OrgAuthId.
            Km_UnionRetMemoBankForm_new uf = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易参考号_12/原交易日期_8/");
            uf.ShowDialog();
            _auo_param.RetType = "";

            if (uf.Returns == "")
            {
                _auo_param.msg = "提示:取消银联退货操作";
                return -1;
            }

            string param1 = uf.OrgSerialNo;
            string param2 = uf.OrgAuthId;


            // The money form receives this instance, and is_money is read after the form closes.
            // An empty value means cancel.
            Km_UnionMoneyForm fm = new Km_UnionMoneyForm(this);
            fm.ShowDialog();
            string sMoney = is_money;

            if (sMoney == "")
            {
                _auo_param.msg = "取消银联卡退货操作!";
                return -1;
            }

            // The amount is converted to hundredths, rounded by Convert.ToInt32, and zero-padded
            // to 12 digits, for example "12.34" gives "000000001234". param2 is placed before
            // param1. With entries of 8 and 12 characters the total is 2+8+8+2+12+8+12+59 = 111.
            // This runs before the try, so a non-numeric amount throws a FormatException to the
            // caller.
            string strParm = "01" + _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length) + "02" + Convert.ToInt32(Convert.ToDouble(sMoney) * 100).ToString("000000000000") + param2 + param1 + new string(' ', 59);
            StringBuilder outPut = new StringBuilder(246);

            try
            {
                rtn = bankall(ref strParm, outPut);

                if (outPut.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "退货失败：[" + outPut.ToString().Substring(0, 2) + "],描述" + outPut.ToString().Substring(44, 85) + "!---[" + rtn.ToString() + "]传入参数: trans = 02" + ", amount =" + Convert.ToInt32(Convert.ToDouble(sMoney) * 100).ToString("000000000000") + ", parm1 =" + param1 + ", parm2 =" + param2 + ",posid = " + _auo_param.CashNo + ",operid = " + _auo_param.OperNo);

                    _auo_param.msg = "退货失败!\r\n" + outPut.ToString().Substring(44, 85);
                    return -1;
                }

                Km_Log.WriteLog("UnionPay", "退货成功!---[" + rtn.ToString() + "]");

                string refNo = outPut.ToString().Substring(6, 36);//获取参考号;
                _auo_param.msg = "退货完成!";
                return 1;
            }
            catch (Exception ex)
            {
                string msg = "UnionPay_Return 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg);

                _auo_param.msg = "提示:" + msg;
                return -1;
            }
        }

        /// <summary>
        /// Sale (code "00") for auo_param.SaleMoney. Unlike return, there is no dialog.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            //判断动态库是否存在
            if (!File.Exists("posinf.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件posinf.dll!";
                return -1;
            }


            long rtn;

            // Starts with "00" instead of "01". The amount goes in hundredths as 12 zero-padded
            // digits, for example 5.5 becomes "000000000550". Total length: 2+8+8+2+12+79 = 111.
            string strParm = "00" + _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length) + "00" + Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000") + new string(' ', 79);
            StringBuilder outPut = new StringBuilder(246);

            try
            {
                rtn = bankall(ref strParm, outPut);

                if (outPut.ToString().Substring(0, 2) != "00")
                {
                    // The failure log repeats the formatted amount so the request can be matched
                    // against the terminal reply.
                    Km_Log.WriteLog("UnionPay", "消费失败：[" + outPut.ToString().Substring(0, 2) + "],描述" + outPut.ToString().Substring(44, 85) + "!---[" + rtn.ToString() + "]传入参数: trans = 00" + ", amount =" + Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000") + ",posid = " + _auo_param.CashNo + ",operid = " + _auo_param.OperNo);

                    _auo_param.msg = "消费失败!\r\n" + outPut.ToString().Substring(44, 85);

                    return -1;
                }

                Km_Log.WriteLog("UnionPay", "消费成功!---[" + rtn.ToString() + "]");

                _auo_param.msg = "消费完成!";
                return 1;
            }
            catch (Exception ex)
            {
                string msg = "UnionPay_Sale 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg);

                _auo_param.msg = "提示:" + msg;
                return -1;
            }

        }

        /// <summary>
        /// Settlement (code "06"). Same shape as the balance query, but with the "00" prefix.
        /// </summary>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            //判断动态库是否存在
            if (!File.Exists("posinf.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件posinf.dll!";
                return -1;
            }

            long rtn;
            // Layout is 2+8+8+2+91 = 111 characters. There is no amount or reference field.
            string strParm = "00" + _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length) + "06" + new string(' ', 91);
            StringBuilder outPut = new StringBuilder(246);

            try
            {
                rtn = bankall(ref strParm, outPut);



                if (outPut.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "结算失败：[" + outPut.ToString().Substring(0, 2) + "],描述" + outPut.ToString().Substring(44, 85) + "!---[" + rtn.ToString() + "]传入参数: trans = 06" + ",posid = " + _auo_param.CashNo + ",operid = " + _auo_param.OperNo);
                    _auo_param.msg = "结算失败!\r\n" + outPut.ToString().Substring(44, 85);
                    return -1;
                }

                Km_Log.WriteLog("UnionPay", "结算成功!---[" + rtn.ToString() + "]");

                _auo_param.msg = "结算完成!";
                return 1;
            }
            catch (Exception ex)
            {
                string msg = "UnionPay_Settle 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg);

                _auo_param.msg = "提示:" + msg;
                return -1;
            }
        }

        /// <summary>
        /// Sign-in (code "05"), using the "00" prefix and 91 trailing spaces like settlement.
        /// </summary>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            //判断动态库是否存在
            if (!File.Exists("posinf.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件posinf.dll!";
                return -1;
            }


            long rtn;
            string strParm = "00" + _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length) + "05" + new string(' ', 91);
            StringBuilder outPut = new StringBuilder(246);

            try
            {
                rtn = bankall(ref strParm, outPut);


                // A non-"00" code puts the terminal's 85-character description into msg after a
                // line break.
                if (outPut.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "签到失败：[" + outPut.ToString().Substring(0, 2) + "],描述" + outPut.ToString().Substring(44, 85) + "!---[" + rtn.ToString() + "]传入参数: trans = 05" + ",posid = " + _auo_param.CashNo + ",operid = " + _auo_param.OperNo);


                    _auo_param.msg = "签到失败!\r\n" + outPut.ToString().Substring(44, 85);
                    return -1;
                }


                Km_Log.WriteLog("UnionPay", "签到成功!---[" + rtn.ToString() + "]");


                _auo_param.msg = "签到完成!";
                return 1;
            }
            catch (Exception ex)
            {
                string msg = "UnionPay_Signin 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg);

                _auo_param.msg = "提示:" + msg;
                return -1;
            }
        }
    }
}
