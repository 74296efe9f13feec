/*
 * Runs sale, refund and transaction-query calls through the native callTrans function in
 * bankPayDLL.dll. Each public method first checks that the DLL file exists. It then gathers input
 * from dialogs: the payment method and scanned code for a sale, or an original number for a refund
 * or query. It builds a JSON request, passes it with a 2048-capacity response buffer, and parses
 * the JSON reply. Results go back into the caller's Km_UnionPayParm through the shared _auo_param
 * field: msg always, plus CardNo and SaleMoney on a sale or refund. Each method returns 1 on
 * success and -1 on a failure, cancel or exception.
 */
using System;
using System.Text;
using talmenex.Km_UnionPayAll;//加载接口公共参数
using System.Windows.Forms;
using Newtonsoft.Json;
using System.IO;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Web.Script.Serialization;
using System.Runtime.InteropServices;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// 基于bankPayDLL.dll的PC商户支付接口
    /// </summary>
    public class Km_UnionPaysr : Km_UnionPayClass
    {
        /// <summary>
        /// Holds a label and, after the asterisk, this class's name.
        /// </summary>
        public static string UnionType = "SR:PC商户支付接口(上饶)*Km_UnionPaysr";      

        /// <summary>
        /// Set on entry by each public method, so every msg, CardNo and SaleMoney write lands in
        /// the caller's object.
        /// </summary>
        private Km_UnionPayParm _auo_param;

        /// <summary>
        /// Both StringBuilders are marshalled as ANSI in/out buffers, so the reply must fit in the
        /// response builder's capacity.
        /// </summary>
        [DllImport("bankPayDLL.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern long callTrans(StringBuilder requestPara, StringBuilder responsePara);

        /// <summary>
        /// 写日志前隐藏请求报文中的open_key
        /// </summary>
        private static string MaskKey(string as_req)
        {
            // A null request passes through unchanged, so the log concatenation still works.
            if (as_req == null)
            {
                return as_req;
            }
            // Only the open_key value is replaced. For example, "open_key":"abc" becomes
            // "open_key":"******" and the other fields stay as they are.
            return Regex.Replace(as_req, "\"open_key\":\"[^\"]*\"", "\"open_key\":\"******\"");
        }

        /// <summary>
        /// 标准支付接口，auo_param用于传入各项支付参数
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            string mobilePaytype = "";
            string payType = "";
            string payCode = "";
            // Stored before any check, so even the missing-DLL message reaches the caller.
            _auo_param = auo_param;

            // The path is taken from the current working directory. A missing file fails here,
            // before any dialog opens.
            if (!File.Exists(Environment.CurrentDirectory + "\\bankPayDLL.dll"))
            {
                _auo_param.msg = Environment.CurrentDirectory + "目录下未找到动态库文件bankPayDLL.dll!";
                return -1;
            }
            string ls_money, ls_serial;

            // Rounding to whole cents absorbs floating error: 12.34 * 100 may come out as
            // 1233.999…, and rounding yields "1234".
            ls_money = Math.Round(_auo_param.SaleMoney * 100, 0).ToString();//上送的金额是以分为单位
            // For example, CashNo "01" and FlowNo "7" give "01", the eight-digit date, then
            // "0007". A non-numeric FlowNo throws here, outside the try, so the exception reaches
            // the caller.
            ls_serial = _auo_param.CashNo + DateTime.Now.ToString("yyyyMMdd") + Convert.ToInt32(_auo_param.FlowNo).ToString("0000");//为了实现每个交易唯一的订单号（由款机号+8位日期+4位流水号自动生成，无需手工录入）
            // A non-numeric MobilePay also throws outside the try. Below 2 no dialog opens,
            // mobilePaytype stays empty and a plain request is sent.
            if (int.Parse(_auo_param.MobilePay) >= 2)//该逻辑中MobilePay大于等于2，代表可支持微信，大于等于3代表支持支付宝
            {
                Km_UnionPayway pform = new Km_UnionPayway(_auo_param);
                pform.ShowDialog();
                mobilePaytype = pform.Returns;
            }
            //扫码条码获取
            if (mobilePaytype == "微信(F2)" || mobilePaytype == "支付宝(F3)")
            {
                Km_UnionPaywayInfo pform = new Km_UnionPaywayInfo("W");
                pform.ShowDialog();
                payCode = pform.Returns;
                // An empty code means the scan dialog was closed without a code, so the sale is
                // abandoned.
                if (payCode == "")
                {
                    _auo_param.msg = "取消微信支付宝消费操作！";
                    return -1;
                }
            }
            string strRq = "";//请求参数字符串
            // The two wallet requests differ only in pmt_tag, and both carry the scanned code as
            // auth_code.
            if (mobilePaytype == "微信(F2)")
            {
                strRq = "{\"v\":\"3\",\"tradetype\":\"1\",\"data\":{\"open_id\":\"YOUR_OPEN_ID\",\"open_key\":\"YOUR_OPEN_KEY\",\"trade_no\":\""
                    + ls_serial + "\",\"amount\":\"" + ls_money +"\",\"pmt_tag\":\"WeixinYSR2\",\"auth_code\":\"" + payCode + "\"}}";
            }
            else if (mobilePaytype == "支付宝(F3)")
            {
                strRq = "{\"v\":\"3\",\"tradetype\":\"1\",\"data\":{\"open_id\":\"YOUR_OPEN_ID\",\"open_key\":\"YOUR_OPEN_KEY\",\"trade_no\":\"" 
                    + ls_serial + "\",\"amount\":\"" + ls_money+ "\",\"pmt_tag\":\"AlipaySRYH\",\"auth_code\":\"" + payCode + "\"}}";
            }
            else
            {
                // The plain request has no pmt_tag or auth_code.
                strRq = "{\"v\":\"3\",\"tradetype\":\"1\",\"data\":{\"open_id\":\"YOUR_OPEN_ID\",\"open_key\":\"YOUR_OPEN_KEY\",\"trade_no\":\""
                    + ls_serial + "\",\"amount\":\"" + ls_money  + "\"}}";
            }
            StringBuilder strRq1 = new StringBuilder(strRq);
            StringBuilder strRs1 = new StringBuilder(2048); 

            try
            {
                // The key is masked before logging the request. The response is logged as
                // returned.
                Km_Log.WriteLog("UnionPay", "消费传入:" + MaskKey(strRq1.ToString()));
                callTrans(strRq1, strRs1);
                Km_Log.WriteLog("UnionPay", "消费传出:" + strRs1.ToString());

                // Deserialize<object> yields dictionaries indexed by key. An absent key throws,
                // and the catch below turns that into a -1 result.
                JavaScriptSerializer jsRead = new JavaScriptSerializer();
                //反序列化
                dynamic jsonObject = jsRead.Deserialize<object>(strRs1.ToString());
                //处理内容
                if (jsonObject["errcode"].ToString() != "0")
                {
                    Km_Log.WriteLog("UnionPay", "消费失败:" + jsonObject["msg"].ToString());
                    _auo_param.msg = "消费失败:" + jsonObject["msg"].ToString();
                    return -1;
                }else
                {
                    Km_Log.WriteLog("UnionPay", "消费完成状态：" + jsonObject["status"].ToString());
                    // Status "0" means the trade was not paid: the sale fails. Otherwise the order
                    // number and the charged amount are copied back.
                    if (jsonObject["status"].ToString() != "0")
                    {
                        _auo_param.CardNo = jsonObject["ord_no"].ToString();
                        // trade_amount comes back in cents and replaces the requested amount. For
                        // example, "1234" becomes 12.34.
                        _auo_param.SaleMoney = Convert.ToDouble(jsonObject["trade_amount"].ToString()) / 100;
                    }
                    else
                    {
                        _auo_param.msg = "消费失败:交易未完成!";
                        return -1;
                    }
                    
                    // Reached only when errcode is "0" and status is not "0".
                    _auo_param.msg = "消费交易完成!";
                    return 1;
                }
            }
            catch (Exception ez)
            {
                string ls_msg = "UnionPay_Sale 异常：" + ez.Message.ToString();
                Km_Log.WriteLog("UnionPay", ls_msg);

                _auo_param.msg = "提示:" + ls_msg;
                return -1;
            }
        }
        /// <summary>
        /// 标准退货接口，auo_param用于传入各项支付参数
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            string ls_OldSerial;
            _auo_param = auo_param;

            if (!File.Exists(Environment.CurrentDirectory + "\\bankPayDLL.dll"))
            {
                _auo_param.msg = Environment.CurrentDirectory + "目录下未找到动态库文件bankPayDLL.dll!";
                return -1;
            }
            string ls_money, ls_serial;

            ls_money = Math.Round(_auo_param.SaleMoney * 100, 0).ToString();//上送的金额是以分为单位
            // A new serial for the refund request itself. The original sale is identified by
            // refund_ord_no.
            ls_serial = _auo_param.CashNo + DateTime.Now.ToString("yyyyMMdd") + Convert.ToInt32(_auo_param.FlowNo).ToString("0000");//为了实现每个交易唯一的订单号（由款机号+8位日期+4位流水号自动生成，无需手工录入）

            // RetType is "退货" only while the dialog is shown and is cleared right after it closes.
            _auo_param.RetType = "退货";
            Km_UnionRetMemoBankForm_new pform = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易参考号_12");   //上送退货的原流水号
            pform.ShowDialog();
            _auo_param.RetType = "";
            // An empty Returns means the dialog was cancelled. OrgSerialNo is read only after this
            // check.
            if (pform.Returns == "")
            {
                _auo_param.msg = "提示:取消银联退货操作";
                return -1;
            }
            ls_OldSerial = pform.OrgSerialNo;

            // The refund uses the same tradetype "1" as a sale. The refund_ord_no field carrying
            // the entered original number is what sets it apart.
            StringBuilder strRq1 = new StringBuilder("{\"v\":\"3\",\"tradetype\":\"1\",\"data\":{\"open_id\":\"YOUR_OPEN_ID\",\"open_key\":\"YOUR_OPEN_KEY\",\"trade_no\":\"" + ls_serial + "\",\"amount\":\"" + ls_money + "\",\"refund_ord_no\":\"" + ls_OldSerial + "\"}}"); 
            StringBuilder strRs1 = new StringBuilder(2048);

            try
            {
                Km_Log.WriteLog("UnionPay", "退货传入:" + MaskKey(strRq1.ToString()));
                callTrans(strRq1, strRs1);
                Km_Log.WriteLog("UnionPay", "退货传出:" + strRs1.ToString());

                JavaScriptSerializer jsRead = new JavaScriptSerializer();
                //反序列化
                dynamic jsonObject = jsRead.Deserialize<object>(strRs1.ToString());
                //处理内容
                if (jsonObject["errcode"].ToString() != "0")
                {
                    Km_Log.WriteLog("UnionPay", "退货失败:" + jsonObject["msg"].ToString());
                    _auo_param.msg = "退货失败:" + jsonObject["msg"].ToString();
                    return -1;
                }else
                {
                    // Unlike a sale, no status check is made here: an errcode of "0" alone counts
                    // as a completed refund.
                    _auo_param.CardNo = jsonObject["ord_no"].ToString();
                    _auo_param.SaleMoney = Convert.ToDouble(jsonObject["trade_amount"].ToString()) / 100;

                    _auo_param.msg = "退货交易完成!";
                    return 1;
                }
            }
            catch (Exception ez)
            {
                string ls_msg = "UnionPay_Return 异常：" + ez.Message.ToString();
                Km_Log.WriteLog("UnionPay", ls_msg);

                _auo_param.msg = "提示:" + ls_msg;
                return -1;
            }
        }
        /// <summary>
        /// 基于bankPayDLL.dll的接口实现查流水功能！
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Search_Sale(Km_UnionPayParm auo_param)
        {
            string ls_QueSerial;
            _auo_param = auo_param;

            if (!File.Exists(Environment.CurrentDirectory + "\\bankPayDLL.dll"))
            {
                _auo_param.msg = Environment.CurrentDirectory + "目录下未找到动态库文件bankPayDLL.dll!";
                return -1;
            }
            string ls_money, ls_serial;

            ls_money = Math.Round(_auo_param.SaleMoney * 100, 0).ToString();//上送的金额是以分为单位
            ls_serial = _auo_param.CashNo + DateTime.Now.ToString("yyyyMMdd") + Convert.ToInt32(_auo_param.FlowNo).ToString("0000");

            // Same dialog as the refund, with RetType set to "查流水" only while it is open.
            _auo_param.RetType = "查流水";
            Km_UnionRetMemoBankForm_new pform = new Km_UnionRetMemoBankForm_new(_auo_param,"原交易订单号_12");   //上送查询的原订单号
            pform.ShowDialog();
            _auo_param.RetType = "";
            if (pform.Returns == "")
            {
                _auo_param.msg = "提示:取消银联查流水操作";
                return -1;
            }
            ls_QueSerial = pform.OrgSerialNo;

            // tradetype "3", with trade_no set to the number the user entered instead of a new
            // serial. No amount is sent.
            StringBuilder strRq1 = new StringBuilder("{\"v\":\"3\",\"tradetype\":\"3\",\"data\":{\"open_id\":\"YOUR_OPEN_ID\",\"open_key\":\"YOUR_OPEN_KEY\",\"trade_no\":\"" + ls_QueSerial + "\"}}");
            StringBuilder strRs1 = new StringBuilder(2048);

            try
            {
                Km_Log.WriteLog("UnionPay", "查询传入:" + MaskKey(strRq1.ToString()));
                callTrans(strRq1, strRs1);
                Km_Log.WriteLog("UnionPay", "查询传出:" + strRs1.ToString());

                JavaScriptSerializer jsRead = new JavaScriptSerializer();
                //反序列化
                dynamic jsonObject = jsRead.Deserialize<object>(strRs1.ToString());
                //处理内容
                if (jsonObject["errcode"].ToString() != "0")
                {
                    Km_Log.WriteLog("UnionPay", "查询失败:" + jsonObject["msg"].ToString());
                    _auo_param.msg = "查询失败:" + jsonObject["msg"].ToString();
                    return -1;
                }
                
                // No field of the reply is copied back. Only msg changes on success.
                _auo_param.msg = "查询交易完成!";
                return 1;
            }
            catch (Exception ez)
            {
                // Exceptions are reported the same way as in the sale and refund, tagged with this
                // method's name.
                string ls_msg = "UnionPay_Search_Sale 异常：" + ez.Message.ToString();
                Km_Log.WriteLog("UnionPay", ls_msg);

                _auo_param.msg = "提示:" + ls_msg;
                return -1;
            }
        }
    }
}
