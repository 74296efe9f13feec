/*
 * Drives a card terminal through PosProxyDoTradeSingleSTD in Proxydll.dll. Each call passes the
 * path AppDir\config.ini, a request string and a 500-character reply buffer. Every method first
 * checks that Proxydll.dll exists relative to the current directory. It then builds a request from
 * a two-character code, a twelve-digit amount in cents and a six-character tail. A call succeeds
 * only when the native result is 0 and reply characters 12–13 are "00". Sale, Recall and Return
 * copy the confirmed amount and card number back into _auo_param, and UnionPay_Return may hand
 * over to UnionPay_Recall after a type-selection dialog.
 */
using System;
using System.Text;
using System.Runtime.InteropServices; //调用dll
using System.IO.Ports;   
using System.IO;

using Microsoft.Win32;
using System.Windows.Forms;


namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Overrides five operations with request codes 51 (balance), 11 (recall), 21 (return), 01
    /// (sale) and 91 (settle). Each returns 1 or -1, and msg is written only on failure.
    /// </summary>
    public class Km_UnionPaysf : Km_UnionPayClass
    {
        /// <summary>
        /// Same format as the other card classes: a code before ':', a display label, and the class
        /// name after '*'.
        /// </summary>
        public static string UnionType = "SF:深圳百富(MIS - POS)*Km_UnionPaysf";

        /// <summary>
        /// Holds the parameter object of the current call. Amount and card number from the reply
        /// are written back here.
        /// </summary>
        private Km_UnionPayParm _auo_param;

        /// <summary>
        /// Bound by bare file name, so the DLL is located at load time rather than at the path
        /// checked below. Both strings are passed by reference as ANSI, and the reply text is
        /// written into ptradersp.
        /// </summary>
        [DllImport("Proxydll.dll", EntryPoint = "PosProxyDoTradeSingleSTD", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        extern static int PosProxyDoTradeSingleSTD(ref string configfile, ref string ptradereq, StringBuilder ptradersp);

        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            //dll文件不存在
            if ((File.Exists("Proxydll.dll") == false))
            {
                _auo_param.msg = "目录下未找到动态库文件Proxydll.dll!";
                return -1;
            }

            string tranamt;
            string tranreq;
            //银联商务配置文件
            string SuperBankFile;
            int result;
            StringBuilder tranrsp = new StringBuilder(500);

            // Path to the terminal configuration file, passed on every call.
            SuperBankFile = _auo_param.AppDir + "\\config.ini";

            //查余
            tranamt = new string('0', 12);
            // Balance request: code "51", a zero amount and six blank characters, 20 characters in
            // all.
            tranreq = "51" + tranamt + new string(' ', 6);

            try
            {
                result = PosProxyDoTradeSingleSTD(ref SuperBankFile, ref tranreq, tranrsp);
                // A nonzero result means the call itself failed. The reply's response code is
                // checked only when the result is 0.
                if (result == 0)
                {
                    // Reply characters 12–13 hold the response code, and "00" means approved. A
                    // reply shorter than 14 characters throws here and is handled by the catch.
                    if (tranrsp.ToString().Substring(12, 2) == "00")
                    {
                        Km_Log.WriteLog("UnionPay", "查余额操作完成!"+tranrsp);

                    }
                    else
                    {
                        Km_Log.WriteLog("UnionPay", "查余额操作失败!" + tranrsp);
                        _auo_param.msg = "银行卡查余额失败！返回数据失败！";
                        return -1;
                    }
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "查余额操作失败!" + tranrsp +"------"+result);
                    _auo_param.msg = "银行卡查余额失败！";
                    return -1;
                }

                return 1;
            }
            catch (System.Exception e)
            {
                string sMsg = "UnionPay_Balance 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", sMsg);

                _auo_param.msg = "提示:" + sMsg;
                return -1;

            }

        }
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)  //撤消
        {

            _auo_param = auo_param;

            //dll文件不存在
            if ((File.Exists("Proxydll.dll") == false))
            {
                _auo_param.msg = "目录下未找到动态库文件Proxydll.dll!";
                return -1;
            }

            string tranreq;
            //银联商务配置文件
            string SuperBankFile;
            int result;
            StringBuilder tranrsp = new StringBuilder(500);

            SuperBankFile = _auo_param.AppDir + "\\config.ini";

            //撤销所输入的金额
            string tranamt;   //交易金额 

            _auo_param.RetType = "撤消交易";
            //输入原交易流水号
            string OrgSerialNo;
            // The spec asks for one six-character value, which becomes the request tail.
            Km_UnionRetMemoBankForm_new aa = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_6/");
            aa.ShowDialog();

            _auo_param.RetType = "";

            if (aa.Returns == "")
            {
                _auo_param.msg = "提示:取消银联撤消交易操作";
                return -1;
            }

            OrgSerialNo = aa.OrgSerialNo;

            // New screen, input money.
            Km_UnionMoneyForm bb = new Km_UnionMoneyForm(this);
            bb.ShowDialog();
            string xx = is_money;

            if (xx == "")
            {
                _auo_param.msg = "取消银联卡退货操作!";
                return -1;
            }

            // Yuan to cents with rounding. For example, "8.5" gives 850, sent as "000000000850".
            int strTran = Convert.ToInt32((Convert.ToDouble(xx) * 100));
            tranamt = strTran.ToString("000000000000");

            // The serial is appended unpadded. With a six-digit serial the request is 20
            // characters, like the other requests.
            tranreq = "11" + tranamt + OrgSerialNo;

            try
            {
                result = PosProxyDoTradeSingleSTD(ref SuperBankFile, ref tranreq, tranrsp);
                if (result == 0)
                {
                    if (tranrsp.ToString().Substring(12, 2) == "00")
                    {
                        // The approved amount sits in twelve characters at offset 83, in cents.
                        // For example, "000000001234" becomes 12.34. The card number is the 20
                        // characters at offset 47.
                        _auo_param.SaleMoney = Convert.ToDouble(tranrsp.ToString().Substring(83, 12)) / 100;
                        _auo_param.CardNo = tranrsp.ToString().Substring(47, 20);

                        Km_Log.WriteLog("UnionPay", "撤销操作完成!" + tranrsp);
                    }
                    else
                    {
                        Km_Log.WriteLog("UnionPay", "撤销操作失败!" + tranrsp);
                        _auo_param.msg = "银行卡撤销失败！返回数据失败！";
                        return -1;
                    }
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "撤销操作失败!" + tranrsp + "------" + result);
                    _auo_param.msg = "银行卡撤销失败！";
                    return -1;
                }

                return 1;
            }
            catch (System.Exception e)
            {
                string sMsg = "UnionPay_Recall 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", sMsg);

                _auo_param.msg = "提示:" + sMsg;
                return -1;

            }
        }

        public override int UnionPay_Return(Km_UnionPayParm auo_param)  //退货
        {


            _auo_param = auo_param;

            //dll文件不存在
            if ((File.Exists("Proxydll.dll") == false))
            {
                _auo_param.msg = "目录下未找到动态库文件Proxydll.dll!";
                return -1;
            }

            string tranamt;   //交易金额 
            string tranreq;
            //银联商务配置文件
            string SuperBankFile;
            int result;
            StringBuilder tranrsp = new StringBuilder(500);

            SuperBankFile = _auo_param.AppDir + "\\config.ini";

            //选择退货或撤销交易
            Km_UnionRetTypeSelect cc = new Km_UnionRetTypeSelect();
            cc.ShowDialog();
            if (cc.Returns == "撤消交易")
            {
                return UnionPay_Recall(_auo_param);
            }

            //New screen, input money.
            Km_UnionMoneyForm bb = new Km_UnionMoneyForm(this);
            bb.ShowDialog();
            string xx = is_money;

            if (xx == "")
            {
                _auo_param.msg = "取消银联卡退货操作!";
                return -1;
            }

            int strTran = Convert.ToInt32((Convert.ToDouble(xx) * 100));
            tranamt = strTran.ToString("000000000000");

            // A refund sends no original serial, so the six-character tail is blank.
            tranreq = "21" + tranamt + new string(' ', 6);

            try
            {
                result = PosProxyDoTradeSingleSTD(ref SuperBankFile, ref tranreq, tranrsp);
                if (result == 0)
                {
                    if (tranrsp.ToString().Substring(12, 2) == "00")
                    {
                        // Same reply offsets as in UnionPay_Recall. The confirmed amount replaces
                        // the typed one in SaleMoney.
                        _auo_param.SaleMoney = Convert.ToDouble(tranrsp.ToString().Substring(83, 12)) / 100;
                        _auo_param.CardNo = tranrsp.ToString().Substring(47, 20);

                        Km_Log.WriteLog("UnionPay", "退货操作完成!" + tranrsp);
                    }
                    else
                    {
                        Km_Log.WriteLog("UnionPay", "退货操作失败!" + tranrsp);
                        _auo_param.msg = "银行卡退货失败！返回数据失败！";
                        return -1;
                    }
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "退货操作失败!" + tranrsp + "------" + result);
                    _auo_param.msg = "银行卡退货失败！";
                    return -1;
                }

                return 1;
            }
            catch (System.Exception e)
            {
                string sMsg = "UnionPay_Return 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", sMsg);

                _auo_param.msg = "提示:" + sMsg;
                return -1;

            }
        }
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)   //消费
        {

            _auo_param = auo_param;

            //dll文件不存在
            if ((File.Exists("Proxydll.dll") == false))
            {
                _auo_param.msg = "目录下未找到动态库文件Proxydll.dll!";
                return -1;
            }

            string tranamt;
            string tranreq;
            //银联商务配置文件
            string SuperBankFile;
            int result;
            StringBuilder tranrsp = new StringBuilder(500);

            SuperBankFile = _auo_param.AppDir + "\\config.ini";

            //消费
            int strTran = Convert.ToInt32(_auo_param.SaleMoney * 100);
            tranamt = strTran.ToString("000000000000");

            tranreq = "01" + tranamt + new string(' ', 6);

            try
            {
                result = PosProxyDoTradeSingleSTD(ref SuperBankFile, ref tranreq, tranrsp);
                if (result == 0)
                {
                    if (tranrsp.ToString().Substring(12, 2) == "00")
                    {
                        // SaleMoney is overwritten with the amount the terminal approved, read
                        // from the reply in cents.
                        _auo_param.SaleMoney = Convert.ToDouble(tranrsp.ToString().Substring(83, 12)) / 100;
                        _auo_param.CardNo = tranrsp.ToString().Substring(47, 20);

                        Km_Log.WriteLog("UnionPay", "消费操作完成!" + tranrsp);
                    }
                    else
                    {
                        Km_Log.WriteLog("UnionPay", "消费操作失败!" + tranrsp);
                        _auo_param.msg = "银行卡消费失败！返回数据失败！";
                        return -1;
                    }
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "消费操作失败!" + tranrsp + "------" + result);
                    _auo_param.msg = "银行卡消费失败！";
                    return -1;
                }

                return 1;
            }
            catch (System.Exception e)
            {
                string sMsg = "UnionPay_Sale 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", sMsg);

                _auo_param.msg = "提示:" + sMsg;
                return -1;

            }
        }
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)  //结算
        {

            _auo_param = auo_param;

            //dll文件不存在
            if ((File.Exists("Proxydll.dll") == false))
            {
                _auo_param.msg = "目录下未找到动态库文件Proxydll.dll!";
                return -1;
            }

            string tranamt;
            string tranreq;
            //银联商务配置文件
            string SuperBankFile;
            int result;
            StringBuilder tranrsp = new StringBuilder(500);

            SuperBankFile = _auo_param.AppDir + "\\config.ini";

            // Settlement also carries SaleMoney as its amount field, using the same conversion as
            // UnionPay_Sale.
            int strTran = Convert.ToInt32(_auo_param.SaleMoney * 100);
            tranamt = strTran.ToString("000000000000");

            tranreq = "91" + tranamt + new string(' ', 6);

            try
            {
                result = PosProxyDoTradeSingleSTD(ref SuperBankFile, ref tranreq, tranrsp);
                if (result == 0)
                {
                    // On success only a log line is written, and msg is left unchanged.
                    if (tranrsp.ToString().Substring(12, 2) == "00")
                    {
                        Km_Log.WriteLog("UnionPay", "结算操作完成!" + tranrsp);

                    }
                    else
                    {
                        Km_Log.WriteLog("UnionPay", "结算操作失败!" + tranrsp);
                        _auo_param.msg = "银行卡结算失败！返回数据失败！";
                        return -1;
                    }
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "结算操作失败!" + tranrsp + "------" + result);
                    _auo_param.msg = "银行卡结算失败！";
                    return -1;
                }

                return 1;
            }
            catch (System.Exception e)
            {
                string sMsg = "UnionPay_Settle 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", sMsg);

                _auo_param.msg = "提示:" + sMsg;
                return -1;

            }
        }
    }
}
