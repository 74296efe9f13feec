/*
 * Connects the point-of-sale payment flow to two back ends. One is a local MisPos.dll called
 * through BankTrans with short JSON commands. The other is an HTTP JSON service whose requests are
 * signed with a certificate key. The UnionPay_* overrides check that the DLL exists, build a
 * command, run the native call with C:\MisPos as the working directory, and read respCode and
 * respChin from the reply. They report through the shared Km_UnionPayParm: msg, PrintFile, and a
 * return of 1 or -1. SalePay and RefoundPay read their settings from kmjxc.ini, sign the parameter
 * dictionary in CreateSign, post it with DoPost, and poll SearchPayState every two seconds while
 * the answer code is 1 to 14.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Implements the operations of Km_UnionPayClass for this terminal. Each override stores its
    /// argument in _auo_param, reports the outcome as 1 for success or -1 for failure or cancel,
    /// and leaves the reason text in msg for the caller to show.
    /// </summary>
    public class Km_UnionPayglyh : Km_UnionPayClass
    {
        /// <summary>
        /// Parameter object of the latest call. Every public entry point, and also SearchPayState,
        /// overwrites it on entry, so it is shared state on the instance. Callers read results back
        /// from the same object they passed in.
        /// </summary>
        private Km_UnionPayParm _auo_param;
        /// <summary>
        /// MisPos.dll
        /// 入口为 BankTrans
        /// </summary>
        /// <param name="inputData">{
        /// "transName" : "消费",
        /// "amount" : "000000000123"
        /// }\0
        ///交易名称\0
        ///交易参数\0
        ///String ^inputData</param>
        /// <param name="outputData">char* outputData</param>
        /// <returns>
        /// 表示POS返回是否正常 值为0代表正常 其他错误 
        ///0、请求处理异常
        ///1、解析JSON请求报文、︰异常
        ///2、交易未知类型
        ///3、交易执行异常
        /// </returns>
        [System.Runtime.InteropServices.DllImport("C:\\MisPos\\MisPos.dll", EntryPoint = "BankTrans", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public static extern int BankTrans(
            System.Text.StringBuilder inputData,
            System.Text.StringBuilder outputData);
        /// <summary>
        /// Full path of the configuration file, fixed from the working directory at construction
        /// time. SalePay and RefoundPay pass it to the settings dialog.
        /// </summary>
        public string IniFileStr = Environment.CurrentDirectory + "\\kmjxc.ini"; //配置文件
        /// <summary>
        /// Reader over the same ini file. Its UNIONPAY section supplies Url, merId, merName,
        /// privateKeyPath and pfxPassword. The path is bound when the instance is built, so later
        /// changes to the working directory around BankTrans do not move it.
        /// </summary>
        Km_IniFile Ini = new Km_IniFile(Environment.CurrentDirectory + "\\kmjxc.ini");
        //添加银联证书
        string privateKeyPath = "C:\\hnnxopenbank.pfx";
        /// <summary>
        /// Starting value only. CreateSign overwrites this field and privateKeyPath with the ini
        /// values before every signature.
        /// </summary>
        string pfxPassword = "PFX_PASSWORD_PLACEHOLDER";
        /// <summary>
        /// Static descriptor string of this payment type. The text after the '*' matches this
        /// class's name.
        /// </summary>
        public static string UnionType = "GLYH:桂林银行MisPos支付*Km_UnionPayglyh";
        /// <summary>
        /// Working directory set just before each BankTrans call. The DLL itself is bound through
        /// the absolute path in the DllImport attribute.
        /// </summary>
        string path = "C:\\MisPos";
        /// <summary>
        /// Set by CreateSign to the certificate id of the loaded signing key. That id is added to
        /// every signed request as certId.
        /// </summary>
        string certid = "";
        /// <summary>
        /// Fills the inherited parallel arrays, five entries each. The label at each index
        /// describes the ini key at the same index, so both arrays must keep the same length and
        /// order. SalePay and RefoundPay pass them to the settings dialog when configuration is
        /// missing.
        /// </summary>
        public Km_UnionPayglyh()
        {
            // 电子收款配置
            str_name = new string[] { "请求域名", "商户号", "商户名称", "私钥证书路径", "私钥证书密码" };
            str_ini = new string[] { "Url", "merId", "merName", "privateKeyPath", "pfxPassword" };
        }
        /// <summary>
        /// 查余
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            // The DLL is checked before any work. Without it the method fails at once with -1 and
            // a message, and nothing is sent to the terminal.
            _auo_param = auo_param;
            if (!System.IO.File.Exists("C:\\MisPos\\MisPos.dll"))
            {
                _auo_param.msg = "C:\\MisPos目录下未找到动态库文件MisPos.dll!";
                return -1;
            }
            //设定交易参数
            //交易流水
            string cNo = _auo_param.CashNo + new string(' ', 20 - _auo_param.CashNo.Length);
            string oPerNo = _auo_param.OperNo + new string(' ', 20 - _auo_param.OperNo.Length);
            // Amount in fen. For 12.34 yuan, 12.34 * 100 = 1234, and the twelve-digit format gives
            // 000000001234. Convert.ToInt32 rounds to the nearest whole number, with halves going
            // to the even neighbour.
            int iVal = Convert.ToInt32(_auo_param.SaleMoney * 100);
            string mONEY = iVal.ToString("000000000000");

            //jsonType,示例如下：
            //"{"transName":"余额查询"}"
            //"{"transName":"消费","amount":"000000001234"}"  
            //"{"transName":"结算"}" 
            //"{"transName":"消费撤销","oldDate":"0915","oldTrace":"123456"}"  
            //"{"transName":"查询余额"}" 


            //入参
            System.Text.StringBuilder inputData = new System.Text.StringBuilder("{\"transName\":\"余额查询\"}");
            //出参
            System.Text.StringBuilder outData = new System.Text.StringBuilder(1024);
            // The DLL's own return value is stored here but overwritten below. Success is decided
            // only by respCode in the reply text.
            int MisPos_res = -1;
            try
            {
                Km_Log.WriteLog("UnionPay", "glyh.UnionPay_Balance 传入参数:" + inputData, null);
                // Environment.CurrentDirectory is process-wide. It is switched to C:\MisPos for
                // the native call and set back to AppDir right after. If BankTrans throws, the
                // restore line is skipped and the process stays in C:\MisPos.
                Environment.CurrentDirectory = path;
                MisPos_res = BankTrans(inputData, outData);
                Environment.CurrentDirectory = _auo_param.AppDir;
                Km_Log.WriteLog("UnionPay", "glyh.UnionPay_Balance 传出参数:" + outData, null);
                // The output buffer must hold a JSON object. A non-JSON reply, a JSON array, or a
                // missing respCode or respChin throws and ends in the catch block with -1.
                Newtonsoft.Json.Linq.JObject jo = (Newtonsoft.Json.Linq.JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(outData.ToString());
                string respCode = jo["respCode"].ToString();
                string respChin = jo["respChin"].ToString();
                // Only "00" is success. Any other code returns -1 at once, with the terminal's
                // respChin text appended to the message.
                if (respCode != "00")
                {
                    _auo_param.msg = "查余失败:" + respChin;
                    MisPos_res = -1;
                    return MisPos_res;
                }
                Km_Log.WriteLog("UnionPay", "查余成功!", null);

                _auo_param.msg = "查余成功";
                //交易成功返回大于0数值，失败返回-1

                MisPos_res = 1;
            }
            catch (Exception er)
            {
                // Every exception from the native call or the parsing ends here. It is logged,
                // copied into msg with a prefix, and turned into -1.
                string out1 = "glyh.UnionPay_Balance 返回数据：异常:" + er.Message.ToString();
                Km_Log.WriteLog("UnionPay", out1, null);
                _auo_param.msg = "提示:" + out1;
                MisPos_res = -1;
            }
            return MisPos_res;
        }
        /// <summary>
        /// 撤消
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            // Same precondition as the other DLL paths. The void-sale dialog is not shown when the
            // library file is absent.
            if (!System.IO.File.Exists("C:\\MisPos\\MisPos.dll"))
            {
                _auo_param.msg = "C:\\MisPos目录下未找到动态库文件MisPos.dll!";
                return -1;
            }
            // RetType carries the operation name only while the form is open and is cleared as
            // soon as it closes, whatever the operator chose.
            _auo_param.RetType = "撤消交易";
            string oldDate;
            // The second argument is the field list handed to the form, in the same "name_number/"
            // shape the refund paths use with several fields.
            Km_UnionRetMemoBankForm_new fm = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_6/");
            fm.ShowDialog();
            _auo_param.RetType = "";
            // An empty Returns means the operator cancelled. The method stops with -1 and nothing
            // is sent.
            if (fm.Returns == "")
            {
                _auo_param.msg = "提示:取消银联撤消交易操作";
                return -1;
            }
            //设定交易参数
            //交易流水
            string cNo = auo_param.CashNo + new string(' ', 20 - _auo_param.CashNo.Length);
            string oPerNo = auo_param.OperNo + new string(' ', 20 - _auo_param.OperNo.Length);
            int iVal = Convert.ToInt32(_auo_param.SaleMoney * 100);
            string mONEY = iVal.ToString("000000000000");
            //取6位原交易参考号
            oldDate = ("000000" + fm.OrgSerialNo.Trim()).Substring(("000000" + fm.OrgSerialNo.Trim()).Length - 6, 6);
            //jsonType,示例如下：
            //"{"transName":"余额查询"}"
            //"{"transName":"消费","amount":"000000001234"}"  
            //"{"transName":"结算"}" 
            //"{"transName" :"消费撤销","oldTrace":"123456"}" 
            //"{"transName":"查询余额"}" 


            //入参
            System.Text.StringBuilder inputData = new System.Text.StringBuilder("{\"transName\" :\"消费撤销\",\"oldTrace\":\"" + oldDate + "\",\"needManagerPwd\":\"false\"}");
            //出参
            System.Text.StringBuilder outData = new System.Text.StringBuilder(1024);
            int MisPos_res = -1;
            try
            {
                Km_Log.WriteLog("UnionPay", "glyh.UnionPay_Recall 传入参数:" + inputData, null);
                Environment.CurrentDirectory = path;
                // Same call pattern as the balance query. The reply must again be a JSON object
                // carrying respCode and respChin.
                MisPos_res = BankTrans(inputData, outData);
                Environment.CurrentDirectory = _auo_param.AppDir;
                Km_Log.WriteLog("UnionPay", "glyh.UnionPay_Recall 传出参数:" + outData, null);
                Newtonsoft.Json.Linq.JObject jo = (Newtonsoft.Json.Linq.JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(outData.ToString());
                string respCode = jo["respCode"].ToString();
                string respChin = jo["respChin"].ToString();
                if (respCode != "00")
                {
                    _auo_param.msg = "撤销交易失败:" + respChin;
                    MisPos_res = -1;
                    return MisPos_res;
                }
                // A receipt file in AppDir is attached only when it exists. Otherwise PrintFile
                // keeps whatever value the caller's object already held.
                string printFile9 = _auo_param.AppDir + "\\P_TackSingle.txt";
                if (System.IO.File.Exists(printFile9))
                {
                    _auo_param.PrintFile = printFile9; //否则打印小票
                }
                _auo_param.msg = "撤销交易完成!";
                //交易成功返回大于0数值，失败返回-1
                MisPos_res = 1;
            }
            catch (Exception er)
            {
                string out1 = "glyh.UnionPay_Recall 返回数据：异常:" + er.Message.ToString();
                Km_Log.WriteLog("UnionPay", out1, null);
                _auo_param.msg = "提示:" + out1;
                MisPos_res = -1;
            }
            return MisPos_res;
        }
        /// <summary>
        /// 重打印
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            // Same flow as the balance query, using the fixed command "打印". No amount or original
            // reference is part of the request.
            _auo_param = auo_param;
            if (!System.IO.File.Exists("C:\\MisPos\\MisPos.dll"))
            {
                _auo_param.msg = "C:\\MisPos目录下未找到动态库文件MisPos.dll!";
                return -1;
            }
            //设定交易参数
            //交易流水
            string cNo = _auo_param.CashNo + new string(' ', 20 - _auo_param.CashNo.Length);
            string oPerNo = _auo_param.OperNo + new string(' ', 20 - _auo_param.OperNo.Length);
            int iVal = Convert.ToInt32(_auo_param.SaleMoney * 100);
            string mONEY = iVal.ToString("000000000000");
            //jsonType,示例如下：
            //"{"transName":"余额查询"}"
            //"{"transName":"消费","amount":"000000001234"}"  
            //"{"transName":"结算"}" 
            //"{"transName":"消费撤销","oldDate":"0915","oldTrace":"123456"}"  
            //"{"transName" :"打印"}"


            //入参
            System.Text.StringBuilder inputData = new System.Text.StringBuilder("{\"transName\" :\"打印\"}");
            //出参
            System.Text.StringBuilder outData = new System.Text.StringBuilder(1024);
            int MisPos_res = -1;
            try
            {
                Km_Log.WriteLog("UnionPay", "glyh.UnionPay_Reprint 传入参数:" + inputData, null);
                Environment.CurrentDirectory = path;
                MisPos_res = BankTrans(inputData, outData);
                // The working directory is restored before the receipt path below is checked. That
                // path is built from AppDir, not from the current directory.
                Environment.CurrentDirectory = _auo_param.AppDir;
                Km_Log.WriteLog("UnionPay", "glyh.UnionPay_Reprint 传出参数:" + outData, null);
                Newtonsoft.Json.Linq.JObject jo = (Newtonsoft.Json.Linq.JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(outData.ToString());
                string respCode = jo["respCode"].ToString();
                string respChin = jo["respChin"].ToString();
                if (respCode != "00")
                {
                    _auo_param.msg = "重打印失败:" + respChin;
                    MisPos_res = -1;
                    return MisPos_res;
                }
                // After a successful reprint, the AppDir receipt file is offered for printing when
                // present.
                string printFile9 = _auo_param.AppDir + "\\P_TackSingle.txt";
                if (System.IO.File.Exists(printFile9))
                {
                    _auo_param.PrintFile = printFile9; //否则打印小票

                }
                _auo_param.msg = "重打印完成!";
                //交易成功返回大于0数值，失败返回-1
                MisPos_res = 1;
            }
            catch (Exception er)
            {
                string out1 = "glyh.UnionPay_Reprint 返回数据：异常:" + er.Message.ToString();
                Km_Log.WriteLog("UnionPay", out1, null);
                _auo_param.msg = "提示:" + out1;
                MisPos_res = -1;
            }
            return MisPos_res;
        }
        /// <summary>
        /// 退货
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            // Refund through the DLL. A first dialog either cancels or redirects to the void path.
            // A second, optional dialog picks card or one of three scan refunds. A third collects
            // the original references, and the choice decides which JSON command is sent.
            _auo_param = auo_param;
            if (!System.IO.File.Exists("C:\\MisPos\\MisPos.dll"))
            {
                _auo_param.msg = "C:\\MisPos目录下未找到动态库文件MisPos.dll!";
                return -1;
            }
            string orgSerialNo;//原交易流水 
            string orgAuthId;//原交易授权码
            string amount;//消费金额，12位元， 消费金额以分为单位，向右对齐，左补0  

            string Returns = "";
            string Payway = "";
            string returnstr = "";
            //交易确认框
            Km_UnionRetTypeSelect f_rettype = new Km_UnionRetTypeSelect();
            // An empty answer cancels. "撤消交易" hands the whole operation to UnionPay_Recall, which
            // asks for its own reference and whose result is returned unchanged.
            f_rettype.ShowDialog();
            if (f_rettype.Returns == "")
            {
                _auo_param.msg = "取消交易选择";
                return -1;
            }
            else if (f_rettype.Returns == "撤消交易")
            {
                //撤消操作             
                return UnionPay_Recall(_auo_param);
            }
            // MobilePay is parsed outside any try block, so a non-numeric or null value throws to
            // the caller. Below 2 the method dialog is skipped, Returns stays empty and the card
            // branch is used.
            if (Int32.Parse(_auo_param.MobilePay) >= 2)
            {
                _auo_param.RetType = "退货";
                Km_UnionPayway fm = new Km_UnionPayway(_auo_param);
                fm.ShowDialog();
                Returns = fm.Returns;
                _auo_param.RetType = "";
            }
            // The chosen button text sets Payway: 01, 02 or 03 for the three scan refunds. Any
            // other text, including an empty one, means a card refund, which asks for an original
            // date instead of an original serial.
            if (Returns == "微信退货(F2)")
            {
                Payway = "01";
                returnstr = "原交易参考号_12/原交易流水号_6/";
            }
            else if (Returns == "支付宝退货(F3)")
            {
                Payway = "02";
                returnstr = "原交易参考号_12/原交易流水号_6/";
            }
            else if (Returns == "银联二维码退货(F4)")
            {
                Payway = "03";
                returnstr = "原交易参考号_12/原交易流水号_6/";
            }
            else
            {
                Payway = "";
                returnstr = "原交易参考号_12/原交易日期_4/";
            }
            // RetType is set only for the lifetime of the reference form, as in the void path.
            _auo_param.RetType = "退货";
            Km_UnionRetMemoBankForm_new fm_info = new Km_UnionRetMemoBankForm_new(_auo_param, returnstr);
            fm_info.ShowDialog();
            _auo_param.RetType = "";
            if (fm_info.Returns == "")
            {
                _auo_param.msg = "提示:取消银联退货交易操作";
                return -1;
            }
            //通过UNIONPAY_RetMemoBankForm_new返回原交易参考号，原交易日期

            orgSerialNo = fm_info.OrgSerialNo;//原交易参考号
            // OrgAuthId fills oldTrace for scan refunds and oldDate for card refunds. OrgSerialNo,
            // read above, always goes out as oldReferenceNo.
            orgAuthId = fm_info.OrgAuthId;//原交易授权码（银联二维码）原交易日期            

            //设定交易参数
            //交易流水
            string cNo = _auo_param.CashNo + new string(' ', 20 - _auo_param.CashNo.Length);
            string oPerNo = _auo_param.OperNo + new string(' ', 20 - _auo_param.OperNo.Length);
            int iVal = Convert.ToInt32(_auo_param.SaleMoney * 100);
            // Same fen conversion as the other DLL paths. For example, 5.00 becomes 500 and then
            // 000000000500.
            amount = iVal.ToString("000000000000");

            //jsonType,示例如下：
            //"{"transName":"余额查询"}"
            //"{"transName":"消费","amount":"000000001234"}"  
            //"{"transName":"结算"}" 
            //"{"transName" :"银联退货","amount":"000000001234","oldDate":"0730","oldReferenceNo":"009528599032","payCode":"1","transType":"01"}"  
            //"{"transName" :"银联二维码退货","amount":"000000001234","oldDate":"0717","oldTrace":"123456","oldReferenceNo":"009528599032","payCode":"1","transType":"01"}"  
            //"{"transName":"查询余额"}" 

            //入参
            string jsonType;
            // A non-empty Payway selects the "扫码退货" command with oldTrace and oldPayType.
            // Otherwise the "退货" command carries oldDate. Both variants send needManagerPwd as
            // "false".
            if (Payway != "")
            {
                jsonType = "{\"transName\":\"扫码退货\",\"amount\":\"" + amount + "\",\"oldTrace\":\"" + orgAuthId + "\",\"oldReferenceNo\":\"" + orgSerialNo + "\",\"oldPayType\":\"" + Payway + "\",\"needManagerPwd\":\"false\"}";
            }
            else
            {
                jsonType = "{\"transName\":\"退货\",\"amount\":\"" + amount + "\",\"oldDate\":\"" + orgAuthId + "\",\"oldReferenceNo\":\"" + orgSerialNo + "\",\"needManagerPwd\":\"false\"}";
            }
            System.Text.StringBuilder inputData1 = new System.Text.StringBuilder(jsonType);
            //出参
            System.Text.StringBuilder outData1 = new System.Text.StringBuilder(1024);
            int nRet = -1;
            int MisPos_res = -1;
            try
            {
                Km_Log.WriteLog("UnionPay", "glyh.UnionPay_Return 传入参数:" + inputData1, null);
                Environment.CurrentDirectory = path;
                // nRet only appears in the success log line. As elsewhere, respCode alone decides
                // the outcome.
                nRet = BankTrans(inputData1, outData1);
                Environment.CurrentDirectory = _auo_param.AppDir;
                Km_Log.WriteLog("UnionPay", "glyh.UnionPay_Return 传出参数:" + outData1, null);
                Newtonsoft.Json.Linq.JObject jo = (Newtonsoft.Json.Linq.JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(outData1.ToString());
                string respCode = jo["respCode"].ToString();
                string respChin = jo["respChin"].ToString();
                if (respCode != "00")
                {
                    _auo_param.msg = "退货失败:" + respChin;
                    MisPos_res = -1;
                    return MisPos_res;
                }
                Km_Log.WriteLog("UnionPay", "退货成功!---[" + nRet.ToString() + "]", null);
                _auo_param.CardNo = outData1.ToString().Substring(2, 20);
                string printFile9 = _auo_param.AppDir + "\\P_TackSingle.txt";
                if (System.IO.File.Exists(printFile9))
                {
                    _auo_param.PrintFile = printFile9; //否则打印小票
                }
                _auo_param.msg = "退货完成!";
                //交易成功返回大于0数值，失败返回-1
                MisPos_res = 1;
            }
            catch (Exception er)
            {
                string out1 = "glyh.UnionPay_Return 返回数据：异常:" + er.Message.ToString();
                Km_Log.WriteLog("UnionPay", out1, null);
                _auo_param.msg = "提示:" + out1;
                MisPos_res = -1;
            }
            return MisPos_res;
        }
        /// <summary>
        /// 消费
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            // Sale through the DLL. The plain card command carries only the amount. The scan
            // command also carries the code entered in a dialog.
            _auo_param = auo_param;
            string paymethod = "";
            string QRCode = "";
            string jsonType;
            if (!System.IO.File.Exists("C:\\MisPos\\MisPos.dll"))
            {
                _auo_param.msg = "C:\\MisPos目录下未找到动态库文件MisPos.dll!";
                return -1;
            }
            //设定交易参数
            //交易流水
            string cNo = _auo_param.CashNo + new string(' ', 20 - _auo_param.CashNo.Length);
            string oPerNo = _auo_param.OperNo + new string(' ', 20 - _auo_param.OperNo.Length);
            int iVal = Convert.ToInt32(_auo_param.SaleMoney * 100);
            string aMOUNT = iVal.ToString("000000000000");
            string pAYCODE = QRCode + new string(' ', 30 - QRCode.Length);////支付方式，0：mis网关；1：银联支付码（付款码支付）；2：微信、支付宝支付码（付款码支付）；3：NFC、qPBOC小额闪付；4：弹板密码支付；
            // Order number from trimmed CashNo and OperNo, the time to the second, and the last
            // six characters of the zero-prefixed FlowNo, padded to 30. Example: "01" + "1001" +
            // 14 time digits + "000042" is 26 characters plus 4 spaces. Over 30 throws before the
            // try block.
            string oRDERNO = _auo_param.CashNo.Trim() + _auo_param.OperNo.Trim() + System.DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);//商户订单号，0-9 a-z A-Z -_
            oRDERNO = oRDERNO + new string(' ', 30 - oRDERNO.Length);

            // With MobilePay at 2 or higher the operator picks a method. Otherwise paymethod stays
            // empty and a plain card sale is sent.
            if (Int32.Parse(_auo_param.MobilePay) >= 2)
            {
                Km_UnionPayway fm = new Km_UnionPayway(_auo_param);
                fm.ShowDialog();
                paymethod = fm.Returns;
                _auo_param.RetType = "";
            }
            // Only the "微信支付宝(F2)" choice leads to a scanned code. Every other result, including
            // an empty one, falls through to the card sale.
            if (paymethod == "微信支付宝(F2)")
            {
                Km_UnionPaywayInfo fm = new Km_UnionPaywayInfo("W");
                fm.ShowDialog();
                QRCode = fm.Returns;
                // An empty code means the code entry was cancelled, so no command is sent.
                if (QRCode == "")
                {
                    _auo_param.msg = "取消微信支付宝消费操作!";
                    return -1;
                }
                //扫码消费
                jsonType = "{\"transName\":\"扫码消费\",\"amount\":\"" + aMOUNT + "\",\"payCode\":\"" + QRCode + "\"}";
            }
            else
            {
                //普通消费
                jsonType = "{\"transName\":\"消费\",\"amount\":\"" + aMOUNT + "\"}";
            }
            //入参
            System.Text.StringBuilder inputData1 = new System.Text.StringBuilder(jsonType);
            //出参
            System.Text.StringBuilder outData1 = new System.Text.StringBuilder(1024);
            int nRet = -1;
            int MisPos_res = -1;
            try
            {
                Km_Log.WriteLog("UnionPay", "glyh.UnionPay_Sale 传入参数:" + inputData1, null);
                // The working directory switches around the native call exactly as in the other
                // DLL paths.
                Environment.CurrentDirectory = path;
                nRet = BankTrans(inputData1, outData1);
                Environment.CurrentDirectory = _auo_param.AppDir;
                Km_Log.WriteLog("UnionPay", "glyh.UnionPay_Sale 传出参数:" + outData1, null);
                Newtonsoft.Json.Linq.JObject jo = (Newtonsoft.Json.Linq.JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(outData1.ToString());
                string respCode = jo["respCode"].ToString();
                string respChin = jo["respChin"].ToString();
                if (respCode != "00")
                {
                    _auo_param.msg = "消费失败:" + respChin;
                    MisPos_res = -1;
                    return MisPos_res;
                }
                Km_Log.WriteLog("UnionPay", "消费成功!---[" + nRet.ToString() + "]", null);

                string printFile9 = _auo_param.AppDir + "\\P_TackSingle.txt";
                if (System.IO.File.Exists(printFile9))
                {
                    _auo_param.PrintFile = printFile9; //否则打印小票
                }
                _auo_param.msg = "消费完成!";
                //交易成功返回大于0数值，失败返回-1
                MisPos_res = 1;
            }
            catch (Exception er)
            {
                string out1 = "glyh.UnionPay_Sale 返回数据：异常:" + er.Message.ToString();
                Km_Log.WriteLog("UnionPay", out1, null);
                _auo_param.msg = "提示:" + out1;
                MisPos_res = -1;
            }
            return MisPos_res;
        }
        /// <summary>
        /// 结算
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            // Same precondition and call pattern. The command is the fixed "结算" with no amount.
            _auo_param = auo_param;
            if (!System.IO.File.Exists("C:\\MisPos\\MisPos.dll"))
            {
                _auo_param.msg = "C:\\MisPos目录下未找到动态库文件MisPos.dll!";
                return -1;
            }
            //设定交易参数
            //交易流水
            string cNo = _auo_param.CashNo + new string(' ', 20 - _auo_param.CashNo.Length);
            string oPerNo = _auo_param.OperNo + new string(' ', 20 - _auo_param.OperNo.Length);
            //jsonType,示例如下：
            //"{"transName":"余额查询"}"
            //"{"transName":"消费","amount":"000000001234"}"  
            //"{"transName":"结算"}" 
            //"{"transName" :"退货","amount":"000000001234","oldDate":"0730","oldTrace":"042042","oldReferenceNo":"009528599032","payCode":"1","transType":"01"}"  
            //"{"transName":"查询余额"}" 


            //入参
            System.Text.StringBuilder inputData = new System.Text.StringBuilder("{\"transName\":\"结算\"}");
            //出参
            System.Text.StringBuilder outData = new System.Text.StringBuilder(1024);
            int nRet = -1;

            try
            {
                Km_Log.WriteLog("UnionPay", "glyh.UnionPay_Settle 传入参数:" + inputData, null);
                Environment.CurrentDirectory = path;
                nRet = BankTrans(inputData, outData);
                Environment.CurrentDirectory = _auo_param.AppDir;
                Km_Log.WriteLog("UnionPay", "glyh.UnionPay_Settle 传出参数:" + outData, null);
                Newtonsoft.Json.Linq.JObject jo = (Newtonsoft.Json.Linq.JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(outData.ToString());
                string respCode = jo["respCode"].ToString();
                string respChin = jo["respChin"].ToString();
                if (respCode != "00")
                {
                    _auo_param.msg = "结算交易失败:" + respChin;
                    // Failures return directly instead of going through a shared result variable.
                    // The outcome values are the same 1 and -1.
                    return -1;
                }
                Km_Log.WriteLog("UnionPay", "结算交易成功!---[" + nRet.ToString() + "]", null);

                // Unlike the other paths, PrintFile is set even when the file is missing. The
                // absence is only written to the log.
                string printFile9 = _auo_param.AppDir + "\\P_TackSingle.txt";
                if (!System.IO.File.Exists(printFile9))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + printFile9 + "不存在!", null);
                }
                _auo_param.PrintFile = printFile9;
                _auo_param.msg = "结算交易完成!";
                //交易成功返回大于0数值，失败返回-1; 
                return 1;
            }
            catch (Exception er)
            {
                string out1 = "UnionPay_Settle 返回数据：异常:" + er.Message.ToString();
                Km_Log.WriteLog("UnionPay", out1, null);
                _auo_param.msg = "提示:" + out1;
                return -1;

            }
        }
        /// <summary>
        /// 签到
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            // Sign-in uses the same pattern with the fixed command "签到". It has no receipt
            // handling.
            _auo_param = auo_param;
            if (!System.IO.File.Exists("C:\\MisPos\\MisPos.dll"))
            {
                _auo_param.msg = "C:\\MisPos目录下未找到动态库文件MisPos.dll!";
                return -1;
            }
            //设定交易参数
            //交易流水
            string cNo = _auo_param.CashNo + new string(' ', 20 - _auo_param.CashNo.Length);
            string oPerNo = _auo_param.OperNo + new string(' ', 20 - _auo_param.OperNo.Length);
            //jsonType,示例如下：
            //"{"transName":"余额查询"}"
            //"{"transName":"消费","amount":"000000001234"}"  
            //"{"transName":"结算"}" 
            //"{"transName" :"退货","amount":"000000001234","oldDate":"0730","oldTrace":"042042","oldReferenceNo":"009528599032","payCode":"1","transType":"01"}"  
            //"{"transName":"查询余额"}" 


            //入参
            System.Text.StringBuilder inputData = new System.Text.StringBuilder("{\"transName\":\"签到\"}");
            //出参
            System.Text.StringBuilder outData = new System.Text.StringBuilder(1024);
            int nRet = -1;
            try
            {
                Km_Log.WriteLog("UnionPay", "glyh.UnionPay_Signin 传入参数:" + inputData, null);
                Environment.CurrentDirectory = path;
                nRet = BankTrans(inputData, outData);
                Environment.CurrentDirectory = _auo_param.AppDir;
                Km_Log.WriteLog("UnionPay", "glyh.UnionPay_Signin 传出参数:" + outData, null);
                Newtonsoft.Json.Linq.JObject jo = (Newtonsoft.Json.Linq.JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(outData.ToString());
                string respCode = jo["respCode"].ToString();
                string respChin = jo["respChin"].ToString();
                if (respCode != "00")
                {
                    _auo_param.msg = "签到失败:" + respChin;
                    return -1;
                }
                Km_Log.WriteLog("UnionPay", "签到交易成功!---[" + nRet.ToString() + "]", null);
                _auo_param.msg = "签到成功！";
                //交易成功返回大于0数值，失败返回-1
                return 1;
            }
            catch (Exception er)
            {
                string out1 = "glyh.UnionPay_Signin 返回数据：异常:" + er.Message.ToString();
                Km_Log.WriteLog("UnionPay", out1, null);
                _auo_param.msg = "提示:" + out1;
                return -1;
            }
        }
        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Search_Sale(Km_UnionPayParm auo_param)
        {
            // Transaction query uses the same pattern with the fixed command "交易查询". Only success
            // or failure is reported, and the reply's other fields are logged but not copied
            // anywhere.
            _auo_param = auo_param;
            if (!System.IO.File.Exists("C:\\MisPos\\MisPos.dll"))
            {
                _auo_param.msg = "C:\\MisPos目录下未找到动态库文件MisPos.dll!";
                return -1;
            }
            //设定交易参数
            //交易流水
            string cNo = _auo_param.CashNo + new string(' ', 20 - _auo_param.CashNo.Length);
            string oPerNo = _auo_param.OperNo + new string(' ', 20 - _auo_param.OperNo.Length);
            //jsonType,示例如下：
            //"{"transName":"余额查询"}"
            //"{"transName":"消费","amount":"000000001234"}"  
            //"{"transName":"结算"}" 
            //"{"transName" :"退货","amount":"000000001234","oldDate":"0730","oldTrace":"042042","oldReferenceNo":"009528599032","payCode":"1","transType":"01"}"  
            //"{"transName":"查询余额"}" 


            //入参
            System.Text.StringBuilder inputData = new System.Text.StringBuilder("{\"transName\":\"交易查询\"}");

            //出参
            System.Text.StringBuilder outData = new System.Text.StringBuilder(1024);
            int nRet = -1;
            try
            {
                Km_Log.WriteLog("UnionPay", "glyh.UnionPay_Search_Sale 传入参数:" + inputData, null);
                Environment.CurrentDirectory = path;
                nRet = BankTrans(inputData, outData);
                Environment.CurrentDirectory = _auo_param.AppDir;
                Km_Log.WriteLog("UnionPay", "glyh.UnionPay_Search_Sale 传出参数:" + outData, null);
                Newtonsoft.Json.Linq.JObject jo = (Newtonsoft.Json.Linq.JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(outData.ToString());
                string respCode = jo["respCode"].ToString();
                string respChin = jo["respChin"].ToString();
                if (respCode != "00")
                {
                    _auo_param.msg = "查询流水失败:" + respChin;
                    return -1;
                }
                Km_Log.WriteLog("UnionPay", "查询流水成功!---[" + nRet.ToString() + "]", null);

                _auo_param.msg = "查询流水成功！";
                //交易成功返回大于0数值，失败返回-1
                return 1;
            }
            catch (Exception er)
            {
                string out1 = "glyh.UnionPay_Search_Sale 返回数据：异常:" + er.Message.ToString();
                Km_Log.WriteLog("UnionPay", out1, null);
                _auo_param.msg = "提示:" + out1;
                return -1;
            }
        }


        /// <summary>
        /// Scan payment over the HTTP service instead of the DLL. It neither checks for MisPos.dll
        /// nor changes the working directory. The parameter name hides the _auo_param field, so
        /// results go to the argument, while SearchPayState below also stores it in the field.
        /// </summary>
        public int SalePay(Km_UnionPayParm _auo_param)
        {
            string Url = Ini.ReadString("UNIONPAY", "Url", "");

            // Fixed endpoint path appended to the configured base Url. An empty setting is caught
            // by the check below, after this concatenation.
            Url = Url + "/SOA/210.oneCodePassive";

            Km_Log.WriteLog("地址 ==> " + Url, "");

            string merId = Ini.ReadString("UNIONPAY", "merId", "");

            // Order number from untrimmed CashNo and OperNo, the time to the second, and the last
            // six characters of the zero-prefixed FlowNo; for example FlowNo "42" gives "000042".
            // Unlike UnionPay_Sale it is neither trimmed nor padded.
            string txnOrderId = _auo_param.CashNo + _auo_param.OperNo + DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);

            string merName = Ini.ReadString("UNIONPAY", "merName", "");

            // If any of the three settings is empty, the settings dialog opens. A non-empty ReTurn
            // aborts with that text as the message, and an empty one lets the method go on.
            if (Url == "" || merId == "" || merName == "")
            {
                Km_UnionPayMsgInfo fm = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, str_name, str_ini, "");
                fm.ShowDialog();
                if (fm.ReTurn != "")
                {
                    _auo_param.msg = fm.ReTurn;
                    return -1;
                }
            }

            Km_UnionPaywayInfo fmm = new Km_UnionPaywayInfo("W");
            fmm.ShowDialog();
            string PayWay = fmm.Returns;
            // An empty code cancels. A code shorter than two characters makes the Substring calls
            // below throw outside the try block.
            if (PayWay == "")
            {
                _auo_param.msg = "取消微信支付宝消费操作!";
                return -1;
            }
            string txnType;
            string txnSubType;
            // The first two characters pick the transaction type. 25 to 30 give 1007/100701, 10 to
            // 19 give 1006/100601, and anything else gives 1031/102303. For example, a code
            // starting "13" is sent as 1006/100601.
            if (PayWay.Substring(0, 2) == "25" || PayWay.Substring(0, 2) == "26" || PayWay.Substring(0, 2) == "27" || PayWay.Substring(0, 2) == "28" || PayWay.Substring(0, 2) == "29" || PayWay.Substring(0, 2) == "30")
            {
                txnType = "1007";
                txnSubType = "100701";
            }
            else if (PayWay.Substring(0, 2) == "10" || PayWay.Substring(0, 2) == "11" || PayWay.Substring(0, 2) == "12" || PayWay.Substring(0, 2) == "13" || PayWay.Substring(0, 2) == "14" || PayWay.Substring(0, 2) == "15" || PayWay.Substring(0, 2) == "16" || PayWay.Substring(0, 2) == "17" || PayWay.Substring(0, 2) == "18" || PayWay.Substring(0, 2) == "19")
            {
                txnType = "1006";
                txnSubType = "100601";
            }
            else
            {
                txnType = "1031";
                txnSubType = "102303";
            }
           
            // Every value added is a string. CreateSign casts each value to string, so a value of
            // another type would throw there.
            Dictionary<string, object> dicts = new Dictionary<string, object>();
            dicts.Add("encoding", "UTF-8");         // PM_Encoding  字符集编码 
            dicts.Add("signMethod", "01");          // PM_Sign_Method 
            dicts.Add("sdkAppId", "1000");          // Sdk 他
            dicts.Add("merId", merId);        // 商户号 ，签约时取得 
            dicts.Add("merName", merName);        // 商户名称
            dicts.Add("aesWay", "01");    // AES组织密码方式化 00:应用端组织密码  01：密钥中心组织密码


            dicts.Add("txnType", txnType);       //交易类型-扫码消费
            dicts.Add("txnSubType", txnSubType);    //交易子类型-扫码消费

            dicts.Add("txnOrderId", txnOrderId);   //订单号

            dicts.Add("txnOrderTime", DateTime.Now.ToString("yyyyMMddHHmmss"));  //订单时间
            dicts.Add("txnOrderBody", "扫码支付");   //商品描述
            // The amount is the product SaleMoney * 100 turned straight to text. It is not rounded
            // to an integer or zero-padded as in the DLL requests.
            dicts.Add("txnAmt", (_auo_param.SaleMoney * 100).ToString());  //交易金额
            dicts.Add("txnCcyType", "156"); //币种
            dicts.Add("txnProductId", "test123456");    //商品ID
            dicts.Add("txnAuthCode", PayWay.ToString());    //支付二维码
            // Signing comes after every business field and before signAture. CreateSign adds
            // certId to this same dictionary and signs its sorted keys, so a field added
            // afterwards would travel unsigned.
            string signature = CreateSign(dicts);
            Km_Log.WriteLog("消费 加签：" + signature, "");
            //加签完成----------------------------------------  -------
            dicts.Add("signAture", signature);              //signature：签名

            // The JSON body therefore contains the business fields, certId and signAture.
            string poststr = Json.ToJson(dicts);//RESTFul+JSON 格式
            Km_Log.WriteLog("消费 传入参数：" + poststr, "");
            try
            {
                string res = this.DoPost(Url, poststr, "application/json", "application/json");


                Km_Log.WriteLog("消费 银行返回=====>：" + res.ToString(), "");

                Newtonsoft.Json.Linq.JObject jo = (Newtonsoft.Json.Linq.JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(res);

                // Codes of seven or more characters are cut to the four characters starting at
                // index 3; for example, "1230005" becomes "0005". Shorter codes are kept whole. A
                // missing respCode, respMsg, respTxnSsn or respTxnTime throws into the catch
                // block.
                string respCode = jo["respCode"].ToString().Trim().Length >= 7 ? jo["respCode"].ToString().Trim().Substring(3, 4) : jo["respCode"].ToString().Trim();
                string respmsg = jo["respMsg"].ToString();
                string resptxssn = jo["respTxnSsn"].ToString();
                string resptime = jo["respTxnTime"].ToString();

                Km_Log.WriteLog("消费 响应码：" + respCode + ";响应码描述：" + respmsg, "");
                if (respCode.Trim() == "0000")
                {
                    _auo_param.msg = " 消费成功！";

                    // The receipt path is resolved against the process's working directory at this
                    // moment, not against AppDir.
                    string _printFile = Environment.CurrentDirectory + "\\kmprintfile.txt";
                    string flowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                    if (System.IO.File.Exists(_printFile))
                    {
                        _auo_param.PrintFile = _printFile; //否则打印小票
                    }

                    Km_Log.WriteLog("POS通消费成功!", "");
                    return 1;
                }
                else if (int.Parse(respCode) > 0 && int.Parse(respCode) <= 14)
                {
                    // Up to 60 queries, each after a blocking two-second pause on the calling
                    // thread, so about two minutes plus request time. A 1 or -1 from
                    // SearchPayState ends the loop at once, and 0 keeps waiting. If all 60 return
                    // 0, -1 is returned without a new msg.
                    for (int i = 1; i < 61; i++)
                    {
                        System.Threading.Thread.Sleep(2000);
                        int ret = SearchPayState(i.ToString(), _auo_param, resptxssn, resptime);
                        //3微信消费成功
                        if (ret == 1)
                        {
                            return 1;
                        }
                        //4微信消费失败
                        else if (ret == -1)
                        {
                            return -1;
                        }

                    }
                    return -1;
                }
                else
                {
                    _auo_param.msg = "消费失败！" + respCode.Trim() + ";描述：" + respmsg;
                    Km_Log.WriteLog("消费失败！" + respCode.Trim() + ";描述：" + respmsg, "");
                    return -1;
                }

            }
            catch (Exception er)
            {
                string out1 = "SalePay 返回数据：异常:" + er.Message.ToString();
                Km_Log.WriteLog(out1, "");
                _auo_param.msg = "提示:" + out1;
                return -1;
            }
        }


        /// <summary>
        /// Looks up an earlier transaction by the serial and time from its response. It returns 1
        /// for success, 0 for codes 1 to 14 and -1 for any other code or exception. The i argument
        /// only feeds log and message text.
        /// </summary>
        private int SearchPayState(string i, Km_UnionPayParm auo_param, string respTxnSsn, string respTxnTime)
        {
            // Stores the argument in the shared field, so after polling the field refers to the
            // caller's parameter object.
            _auo_param = auo_param;
            string Url = Ini.ReadString("UNIONPAY", "Url", "");
            Url = Url + "/SOA/210.qrcpayzhu";

            Km_Log.WriteLog("地址 ==> " + Url, "");

            string merId = Ini.ReadString("UNIONPAY", "merId", "");
            // A fresh order number and time are built for every query. The original transaction is
            // identified only by origRespTxnSsn and origRespTxnTime.
            string txnOrderId = _auo_param.CashNo + _auo_param.OperNo + DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
            string merName = Ini.ReadString("UNIONPAY", "merName", "");

            Dictionary<string, object> dicts = new Dictionary<string, object>();

            dicts.Add("encoding", "UTF-8");         // PM_Encoding  字符集编码 
            dicts.Add("signMethod", "01");          // PM_Sign_Method 
            dicts.Add("sdkAppId", "1000");          // Sdk 他
            dicts.Add("merId", merId);        // 商户号 ，签约时取得 
            dicts.Add("merName", merName);        // 商户名称

            dicts.Add("aesWay", "01");    // AES组织密码方式化 00:应用端组织密码  01：密钥中心组织密码

            dicts.Add("txnOrderId", txnOrderId);   //订单号
            dicts.Add("txnOrderTime", DateTime.Now.ToString("yyyyMMddHHmmss"));  //订单时间
            dicts.Add("origRespTxnSsn", respTxnSsn);  //原交易应答交易流水
            dicts.Add("origRespTxnTime", respTxnTime);  //原交易应答交易时间

            // Same signing order as SalePay: certId is added inside CreateSign, and signAture is
            // added only after the signature has been computed.
            string signature = CreateSign(dicts);
            Km_Log.WriteLog("第" + i + "次查询 加签：" + signature, "");
            dicts.Add("signAture", signature);              //signature：签名

            string poststr = Json.ToJson(dicts);//RESTFul+JSON 格式
            Km_Log.WriteLog("第" + i + "次查询 传入参数：" + poststr, "");
            try
            {
                string res = this.DoPost(Url, poststr, "application/json", "application/json");
                Km_Log.WriteLog("第" + i + "次查询 银行返回=====>：" + res.ToString(), "");
                Newtonsoft.Json.Linq.JObject jo = (Newtonsoft.Json.Linq.JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(res);
                // Same code normalisation as SalePay, so both methods classify the same response
                // codes alike.
                string respCode = jo["respCode"].ToString().Trim().Length >= 7 ? jo["respCode"].ToString().Trim().Substring(3, 4) : jo["respCode"].ToString().Trim();
                string respmsg = jo["respMsg"].ToString();
                Km_Log.WriteLog("第" + i + "次查询 响应码：" + respCode + ";响应码描述：" + respmsg, "");
                if (respCode.Trim() == "0000")
                {
                    _auo_param.msg = " 消费成功！";
                    string _printFile = Environment.CurrentDirectory + "\\kmprintfile.txt";
                    string flowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                    if (System.IO.File.Exists(_printFile))
                    {
                        _auo_param.PrintFile = _printFile; //否则打印小票

                    }
                    Km_Log.WriteLog("消费成功!", "");
                    return 1;
                }
                else if (int.Parse(respCode) > 0 && int.Parse(respCode) <= 14)
                {
                    // Returns 0 without touching msg, so the caller's loop keeps polling and the
                    // previous message stays.
                    return 0;
                }
                else
                {
                    _auo_param.msg = "第" + i + "次查询 失败！" + respCode.Trim() + ";描述：" + respmsg;
                    Km_Log.WriteLog("第" + i + "次查询 失败！" + respCode.Trim() + ";描述：" + respmsg, "");
                    return -1;
                }
            }
            catch (Exception er)
            {
                // A network or parse failure on any single query stops the polling loop, since the
                // caller treats -1 as final.
                string out1 = "第" + i + "次查询 返回数据：异常:" + er.Message.ToString();
                Km_Log.WriteLog(out1, "");
                _auo_param.msg = "提示:" + out1;
                return -1;
            }
        }


        /// <summary>
        /// Refund over the HTTP service. The operator enters the platform serial and acceptance
        /// time of the original payment, the amount comes from SaleMoney, and a pending answer
        /// leads to the same polling loop as SalePay.
        /// </summary>
        public int RefoundPay(Km_UnionPayParm _auo_param)
        {
            string Url = Ini.ReadString("UNIONPAY", "Url", "");

            Url = Url + "/SOA/210.refoundPay";

            Km_Log.WriteLog("地址 ==> " + Url, "");

            string merId = Ini.ReadString("UNIONPAY", "merId", "");

            string txnOrderId = _auo_param.CashNo + _auo_param.OperNo + DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);

            string merName = Ini.ReadString("UNIONPAY", "merName", "");
            // Same configuration check and settings dialog as SalePay. An empty ReTurn continues
            // with the values read above.
            if (Url == "" || merId == "" || merName == "")
            {
                Km_UnionPayMsgInfo fm = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, str_name, str_ini, "");
                fm.ShowDialog();
                if (fm.ReTurn != "")
                {
                    _auo_param.msg = fm.ReTurn;
                    return -1;
                }
            }
            // RetType names the operation only while the refund form is open.
            _auo_param.RetType = "退货";
            //退货界面
            Km_UnionRetMemoBankFormhp fm_info = new Km_UnionRetMemoBankFormhp(_auo_param, "平台交易流水号_26/平台受理时间_14/");
            fm_info.ShowDialog();
            _auo_param.RetType = "";
            if (fm_info.Returns == "")
            {
                _auo_param.msg = "取消微信支付宝退货操作";
                return -1;
            }
            //通过Km_UnionRetMemoBankFormhp返回平台交易流水号，平台受理时间
            string orgSerialNo = fm_info.OrgSerialNo;
            // OrgSerialNo and OrgAuthId go out as origRespTxnSsn and origRespTxnTime, the
            // references of the payment being refunded.
            string orgAuthId = fm_info.OrgAuthId;


            Dictionary<string, object> dicts = new Dictionary<string, object>();

            dicts.Add("encoding", "UTF-8");         // PM_Encoding  字符集编码 
            dicts.Add("signMethod", "01");          // PM_Sign_Method 
            dicts.Add("sdkAppId", "1000");          // Sdk 他
            dicts.Add("merId", merId);        // 商户号 ，签约时取得 
            dicts.Add("merName", merName);        // 商户名称

            dicts.Add("aesWay", "01");    // AES组织密码方式化 00:应用端组织密码  01：密钥中心组织密码
            dicts.Add("txnOrderId", txnOrderId);   //订单号
            dicts.Add("txnOrderTime", DateTime.Now.ToString("yyyyMMddHHmmss"));  //订单时间
            dicts.Add("origRespTxnSsn", orgSerialNo);  //原交易应答交易流水
            dicts.Add("origRespTxnTime", orgAuthId);  //原交易应答交易时间
            // Same unrounded, unpadded amount text as in SalePay.
            dicts.Add("txnAmt", (_auo_param.SaleMoney * 100).ToString());  //交易金额
            dicts.Add("txnCcyType", "156");

            // Signed after all fields are in place. certId is added to this dictionary by
            // CreateSign.
            string signature = CreateSign(dicts);
            Km_Log.WriteLog("退货 加签：" + signature, "");
            //加签完成----------------------------------------  -------
            dicts.Add("signAture", signature);              //signature：签名

            string poststr = Json.ToJson(dicts);//RESTFul+JSON 格式
            Km_Log.WriteLog("退货 传入参数：" + poststr, "");

            try
            {

                string res = this.DoPost(Url, poststr, "application/json", "application/json");

                Km_Log.WriteLog("退货 银行返回=====>：" + res.ToString(), "");

                Newtonsoft.Json.Linq.JObject jo = (Newtonsoft.Json.Linq.JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(res);

                // Same normalisation: seven or more characters keep the four starting at index 3.
                string respCode = jo["respCode"].ToString().Trim().Length >= 7 ? jo["respCode"].ToString().Trim().Substring(3, 4) : jo["respCode"].ToString().Trim();
                string respmsg = jo["respMsg"].ToString();

                Km_Log.WriteLog("退货 响应码：" + respCode + ";响应码描述：" + respmsg, "");
                if (respCode.Trim() == "0000")
                {
                    _auo_param.msg = "退货成功！";

                    string _printFile = Environment.CurrentDirectory + "\\kmprintfile.txt";
                    string flowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                    if (System.IO.File.Exists(_printFile))
                    {
                        _auo_param.PrintFile = _printFile; //否则打印小票
                    }
                    Km_Log.WriteLog("退货成功!", "");
                    return 1;
                }
                else if (int.Parse(respCode) > 0 && int.Parse(respCode) <= 14)
                {
                    // The serial and time used for polling are read only on this branch. A pending
                    // reply without them throws into the catch block.
                    string resptxssn = jo["respTxnSsn"].ToString();
                    string resptime = jo["respTxnTime"].ToString();
                    // Same 60-try, two-second loop as SalePay. Its three outcomes map directly to
                    // the method's result.
                    for (int i = 1; i < 61; i++)
                    {
                        System.Threading.Thread.Sleep(2000);
                        // The polling looks up the refund itself, identified by the serial and
                        // time from the refund response.
                        int ret = SearchPayState(i.ToString(), _auo_param, resptxssn, resptime);
                        //3微信消费成功
                        if (ret == 1)
                        {
                            return 1;
                        }
                        //4微信消费失败
                        else if (ret == -1)
                        {
                            return -1;
                        }

                    }
                    return -1;
                }
                else
                {
                    _auo_param.msg = "退货失败！" + respCode.Trim() + ";描述：" + respmsg;
                    Km_Log.WriteLog("退货失败！" + respCode.Trim() + ";描述：" + respmsg, "");
                    return -1;
                }

            }
            catch (Exception er)
            {
                string out1 = "RefoundPay 返回数据：异常:" + er.Message.ToString();
                Km_Log.WriteLog(out1, "");
                _auo_param.msg = "提示:" + out1;
                return -1;

            }
        }


        /// <summary>
        /// Builds the string to sign from the parameters and signs it with the PFX key named in the
        /// ini file. For example, merId=M1, encoding=UTF-8 and certId=C give
        /// "certId=C&amp;encoding=UTF-8&amp;merId=M1" before signing. The key file and password are
        /// read again on every call.
        /// </summary>
        private string CreateSign(IDictionary parameter)
        {
            //添加银联签名证书
            privateKeyPath = Ini.ReadString("UNIONPAY", "privateKeyPath", "");
            pfxPassword = Ini.ReadString("UNIONPAY", "pfxPassword", "");
            Km_UnionPaynsh2.Cert signCert = Km_UnionPaynsh2.CertHelper.getCertInfo(privateKeyPath, pfxPassword);
            // The certificate id is kept in the field as well as sent in the request.
            certid = signCert.certId;

            // certId is added to the caller's dictionary, so it is both signed and sent. Add
            // throws ArgumentException if the same dictionary is signed twice.
            parameter.Add("certId", certid);
            StringBuilder str = new StringBuilder();
            ArrayList akeys = new ArrayList(parameter.Keys);
            // Keys are ordered with ArrayList.Sort's default comparer, and that order fixes the
            // order of pairs in the signed text.
            akeys.Sort();
            foreach (string k in akeys)
            {
                string v = (string)parameter[k];
                // Null and empty values are left out, as are the keys "sign" and "key". signAture
                // is absent at this point because callers add it after signing.
                if (null != v && "".CompareTo(v) != 0
                    && "sign".CompareTo(k) != 0 && "key".CompareTo(k) != 0)
                {
                    str.Append(k + "=" + v + "&");
                }
            }

            // Removes the trailing '&'. With no included pairs the signed text is empty.
            string characterSet = str.ToString().TrimEnd('&');
            Km_Log.WriteLog("签名前字符串：" + characterSet, "");

            return Km_UnionPaynsh2.SecureHelper.Sign(signCert, characterSet);



        }



        /// <summary>
        /// Loads a PFX with its password into the machine key store as exportable and persisted.
        /// Returns the private key cast to RSACryptoServiceProvider; a key of another type throws
        /// InvalidCastException.
        /// </summary>
        private static RSACryptoServiceProvider GetPrivateKey(string priKeyFile, string keyPwd)
        {
            X509Certificate2 _priKeyProvide = new X509Certificate2(priKeyFile, keyPwd, X509KeyStorageFlags.MachineKeySet | X509KeyStorageFlags.Exportable | X509KeyStorageFlags.PersistKeySet);
            return (RSACryptoServiceProvider)_priKeyProvide.PrivateKey;
        }
        /// <summary>
        /// Loads a certificate file and returns its public key with the same cast requirement.
        /// </summary>
        private static RSACryptoServiceProvider GetPublicKey(string pubKeyFile)
        {
            X509Certificate2 _priKeyProvide = new X509Certificate2(pubKeyFile);
            return (RSACryptoServiceProvider)_priKeyProvide.PublicKey.Key;
        }




        /// <summary>
        /// Posts postData as UTF-8 with the given content and accept types, and returns the whole
        /// response body decoded as UTF-8. The ServicePointManager revocation setting at the start
        /// is process-wide, so it also applies to every later HTTPS request in the process.
        /// </summary>
        private string DoPost(string url, string postData, string contentType, string acceptType)
        {

            ////验证证书
            ServicePointManager.CheckCertificateRevocationList = true;
            try
            {
                HttpWebRequest httpWRequest = (HttpWebRequest)WebRequest.Create(url);

                httpWRequest.ContentType = contentType;
                httpWRequest.Accept = acceptType;
                httpWRequest.Method = "POST";
                // KeepAlive off closes the connection after each request, so each polling query
                // opens a new one.
                httpWRequest.KeepAlive = false;
                httpWRequest.GetRequestStream();
                byte[] buffer = System.Text.Encoding.UTF8.GetBytes(postData);
                using (Stream reqStream = httpWRequest.GetRequestStream())
                {
                    reqStream.Write(buffer, 0, buffer.Length);
                    reqStream.Close();
                }

                // A non-success HTTP status makes GetResponse throw WebException. It is rethrown
                // below, and the caller's catch turns it into -1.
                HttpWebResponse httpWResponse = (HttpWebResponse)httpWRequest.GetResponse();

                Stream respStream = httpWResponse.GetResponseStream();

                return new StreamReader(respStream, System.Text.Encoding.UTF8).ReadToEnd();


            }
            catch (System.Exception ex)
            {
                // Any failure in building, sending or reading the request propagates to the caller
                // unchanged in type.
                throw ex;
            }
        }
    }
}
