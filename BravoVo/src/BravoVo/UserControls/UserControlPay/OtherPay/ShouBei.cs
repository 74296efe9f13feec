/*
 * Sends barcode payment, order query, cancel and refund requests to an HTTP payment gateway and
 * turns the replies into OtherPayResult values for the payment form. Every operation takes the
 * same path. It builds a model or dictionary of request fields and copies it into an ordinally
 * sorted dictionary through one of the GetALLParametersWithoutSign methods. It signs that with the
 * configured secret through Util.GetSignString and posts it with Util.PostJsonData to a path under
 * the configured base url. It then deserializes the JSON reply and tests return_code and, except
 * in Pay, the exact return_msg. The endpoint settings are read when the instance is created and
 * shared by all calls. ReturnAmt, GetOtherPayStatus and Cancelorder set the form field. Refund and
 * the refund parameter builder read it, so ReturnAmt must run before them.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Windows.Forms;
using VelleVel;
using JalnoVo;
using BravoVo.App_Code;
using BravoVo.Common;
using DorraVik;
using Newtonsoft.Json;
using BravoVo.UserControls;
using System.Collections;
using System.Web;
using Newtonsoft.Json.Linq;
using System.Linq;

namespace BravoVo.UserControls.UserControlPay.OtherPay
{
    public class ShouBei : OtherPayBase
    {
        /// <summary>
        /// The gateway identifiers, signing secret, base url and shop number are each read once per
        /// instance at construction, and the fields keep those values for the instance's lifetime.
        /// </summary>
        private string inst_no = BufferList.GetSysSettingById("shoubei_inst_no").Value;
        private string mch_no = BufferList.GetSysSettingById("shoubei_mch_no").Value;
        private string appsecreate = BufferList.GetSysSettingById("shoubei_appsecreateKey").Value;
        private string url = BufferList.GetSysSettingById("shoubei_url").Value;
        private string shop_no = BufferList.GetSysSettingById("shoubei_shop_no").Value;
        /// <summary>
        /// Holds the request built by the most recent Pay call; each Pay overwrites it.
        /// </summary>
        private Shoubei modelPayInParam = new Shoubei();
        /// <summary>
        /// Form of the current refund, query or cancel; Refund and GetALLParametersWithoutSign read
        /// its SaveRetail.Id, so it must be assigned before either runs.
        /// </summary>
        private PayMentForm thePaymentForm;


        public override Dictionary<int, string> GetOtherPayType()
        {
            Dictionary<int, string> dic_payType = new Dictionary<int, string>();
            // Parsing the member's own name back gives the same member, so the key is simply the
            // enum member's underlying integer.
            dic_payType.Add(Convert.ToInt32(Enum.Parse(typeof(ScanCodePayTypeEnum), ScanCodePayTypeEnum.ShouBei.ToString())), "扫码支付");
            return dic_payType;
        }
        /// <summary>
        /// 收呗支付
        /// </summary>
        /// <param name="args">支付form, 授权码</param>
        /// <returns></returns>
        public override OtherPayResult Pay(params object[] args)
        {
            Share.Log("收呗支付-扫码支付", true);
            // args[0] must be the PayMentForm and args[1] the scanned authorization code; a wrong
            // type throws InvalidCastException before the try block, so it is not turned into a
            // result.
            PayMentForm frm = (PayMentForm)args[0];
            string authcode = (string)args[1];

            OtherPayResult oper = new OtherPayResult();
            // Status starts at 0. It becomes 1 on a SUCCESS reply, 2 for missing settings, an
            // empty code or a failure reply, and 0 again when an exception is caught.
            oper.Status = "0";
            oper.Msg = "";
            Shoubei modelin = new Shoubei();
            try
            {
                // shop_no and the secret are not checked, so an empty shop_no is still sent.
                if (string.IsNullOrEmpty(inst_no) || string.IsNullOrEmpty(mch_no) || string.IsNullOrEmpty(url))
                {
                    oper.Status = "2";
                    oper.Msg = "缺少必要参数";
                    return oper;
                }
                //授权码
                if (string.IsNullOrEmpty(authcode))
                {
                    oper.Status = "2";
                    oper.Msg = "授权码不能为空";
                    return oper;
                }
                modelin.inst_no = inst_no;
                modelin.mch_no = mch_no;
                modelin.shop_no = shop_no;
                modelin.pay_type = "000";
                // Trace number is the sale id plus local time, e.g. id R01 at 14:30:25 gives
                // R01_143025; two payments for one sale within the same second share it.
                modelin.pay_trace_no = frm.SaveRetail.Id + "_" + DateTime.Now.ToString("HHmmss");
                modelin.pay_time = DateTime.Now.ToString("yyyyMMddHHmmss");
                modelin.auth_code = authcode;
                // Owed amount in yuan becomes integer fen: 12.34 gives 1234; Convert.ToInt32
                // rounds half to even, so 0.125 gives 12.
                modelin.total_amount = Convert.ToInt32(Convert.ToDecimal(frm.TheOweAmt) * 100).ToString();
                modelin.order_body = "";
                modelin.attach = "";
                modelin.notify_url = "";

                this.modelPayInParam = modelin;

                // Also stored in a static member of OtherScanCodePay, shared by all instances and
                // replaced by the next payment.
                OtherScanCodePay.confirmationModel = modelin;

                Share.Log("收呗支付输入参数：", true);

                IDictionary<string, string> paraPay = GetALLParametersWithoutSign_Pay(modelin);
                // Signature is computed over the sorted parameters with the configured secret and
                // posted alongside them.
                string sign = Util.GetSignString(paraPay, appsecreate);
                string urlPay = url + "/openpay/v3/pay";
                string jsonPay = Util.PostJsonData(paraPay, sign, urlPay);

                Share.Log("收呗支付返回：" + jsonPay, true);

                ShoubeiPayInfo ShouBeiModel = JsonConvert.DeserializeObject<ShoubeiPayInfo>(jsonPay);
                // An empty reply deserializes to null and a missing return_code is null, so either
                // throws here and the catch reports status 0.
                if (ShouBeiModel.return_code.ToUpper() == "SUCCESS")
                {
                    oper.Status = "1";

                    // On success the reply object is returned with the credentials and url copied
                    // onto it, so they travel with the result.
                    ShouBeiModel.inst_no = inst_no;
                    ShouBeiModel.appsecreate = appsecreate;
                    ShouBeiModel.mch_no = mch_no;
                    ShouBeiModel.url = url;
                    oper.Data = ShouBeiModel;
                }
                else
                {
                    oper.Status = "2";
                    oper.Msg = ShouBeiModel.return_msg;

                    // On a failure reply, and in the catch below, Data is the request model
                    // instead, carrying the url and secret.
                    modelin.url = url;
                    modelin.appsecreate = appsecreate;
                    oper.Data = modelin;
                }
            }
            catch (Exception)
            {
                oper.Status = "0";
                modelin.url = url;
                modelin.appsecreate = appsecreate;
                oper.Data = modelin;
            }
            return oper;
        }

        /// <summary>
        /// 收呗退款
        /// </summary>
        /// <param name="args">退款页面, 退款金额</param>
        /// <returns></returns>
        public override bool ReturnAmt(params object[] args)
        {
            bool boo = false;
            // args[0] is the payment form, kept in the field for Refund; args[1] is the refund
            // amount in yuan, a number or string.
            thePaymentForm = (PayMentForm)args[0];
            string retutnAmtStr = args[1].ToString();
            // Only the first gateway payment recorded for the original voucher supplies the refund
            // limit and the trade_no.
            List<ShoubeiPay> shoubeiList = new RetailBLL().GetShoubeiEntry(thePaymentForm.SaveRetail.VoucherId).ToList();
            double maxShouBeiPayAmt = 0;
            if (shoubeiList.Count > 0)
            {
                // Stored total_amount is in fen. Example: stored 1000 and a request of 10.01 gives
                // 1001 > 1000, so the message shows 10 yuan; a request of 10.00 passes and 1000 is
                // sent.
                double MaxPayAmt = Convert.ToDouble(shoubeiList.First().total_amount);
                // Requested amount in fen via Convert.ToInt32, which rounds half to even, e.g.
                // 0.125 yuan gives 12.5 and then 12.
                maxShouBeiPayAmt = Convert.ToInt32(Convert.ToDouble(retutnAmtStr) * 100);
                if (Convert.ToDecimal(retutnAmtStr) * 100 > Convert.ToDecimal(MaxPayAmt))
                {
                    thePaymentForm.ShowMessage("付呗退款金额最多为" + (MaxPayAmt / 100).ToString() + "元...");
                    return false;
                }
                else if (maxShouBeiPayAmt > MaxPayAmt)
                {
                    thePaymentForm.ShowMessage("退款金额最多为" + MaxPayAmt.ToString() + "...");
                    return false;
                }
            }
            else
            {
                thePaymentForm.ShowMessage("原单中没有收呗付款,不能退款...");
                return false;
            }
            // Overwrites the first entry's total_amount with the refund in fen, which the
            // parameter builder sends as refund_fee.
            shoubeiList[0].total_amount = maxShouBeiPayAmt.ToString();
            // After a successful refund the form's pay key action runs; on failure Refund has
            // already shown the reason.
            if (Refund(shoubeiList))
            {
                thePaymentForm.OnEnterPayKeyAction();
            }
            return boo;
        }
        /// <summary>
        /// 获取当前单据付呗支付状态
        /// </summary>
        public override OtherPayResult GetOtherPayStatus(params object[] args)
        {
            OtherPayResult oper = new OtherPayResult();
            try
            {
                oper.Status = "0";
                thePaymentForm = (PayMentForm)args[0];

                // args[1] must be a ShoubeiQuery already holding inst_no, mch_no and
                // query_trace_no; it is sent as given, and a wrong type ends in status 2.
                ShoubeiQuery model = (ShoubeiQuery)args[1];
                Share.Log("收呗支付查询输入参数", true);

                IDictionary<string, string> paraPay = GetALLParametersWithoutSign_Query(model);
                string sign = Util.GetSignString(paraPay, appsecreate);
                string urlQuery = url + "/openpay/v3/queryorder";
                string json = Util.PostJsonData(paraPay, sign, urlQuery);


                Share.Log("收呗支付查询返回：" + json, true);

                ShoubeiQueryInfo ShouBeiModel = JsonConvert.DeserializeObject<ShoubeiQueryInfo>(json);
                oper.Msg = ShouBeiModel.return_msg;
                // Paid only when return_code is SUCCESS and return_msg matches the paid text
                // exactly; any other reply gives status 0 with the gateway text in Msg.
                if (ShouBeiModel.return_code.ToUpper() == "SUCCESS" && ShouBeiModel.return_msg == "支付成功")
                {
                    ShouBeiModel.SheetId = ShouBeiModel.pay_trace_no.Substring(0, ShouBeiModel.pay_trace_no.Length - 7);
                    ShouBeiModel.SheetId = thePaymentForm.SaveRetail.Id;
                    // Tagged A, while Refund tags the records it saves B; Data is a one-item list.
                    ShouBeiModel.type = "A";
                    List<ShoubeiQueryInfo> list = new List<ShoubeiQueryInfo>();
                    list.Add(ShouBeiModel);
                    oper.Data = list;
                    oper.Status = "1";
                }
                else
                {
                    oper.Status = "0";
                }
                return oper;
            }
            catch (Exception)
            {
                oper.Status = "2";
                return oper;
            }
        }

        /// <summary>
        /// 收呗撤销
        /// </summary>
        /// <param name="args">支付form, 查询返回DATA</param>
        /// <returns></returns>
        public override OtherPayResult Cancelorder(params object[] args)
        {
            OtherPayResult oper = new OtherPayResult();
            thePaymentForm = (PayMentForm)args[0];

            ShoubeiQuery model = (ShoubeiQuery)args[1];
            try
            {
                // A null order is treated as nothing to cancel and reports status 1 without
                // calling the gateway.
                if (model == null)
                {
                    oper.Status = "1";
                    return oper;
                }
                if (string.IsNullOrEmpty(url))
                {
                    oper.Status = "2";
                    Share.Log("收呗支付撤销未配置参数取消支付", true);
                    oper.Msg = "收呗支付撤销未配置参数取消支付";
                    return oper;
                }
                Share.Log("收呗支付撤销输入参数", true);
                ShoubeiCancel cancelModel = new ShoubeiCancel();
                cancelModel.inst_no = inst_no;
                cancelModel.mch_no = mch_no;
                // Cancel trace number is the sale id, _C_ and local time, e.g. R01_C_143025, so it
                // never equals the pay trace number of the same sale.
                cancelModel.cancel_trace_no = thePaymentForm.SaveRetail.Id + "_C_" + DateTime.Now.ToString("HHmmss");
                cancelModel.cancel_time = DateTime.Now.ToString("yyyyMMddHHmmss");
                cancelModel.pay_trace_no = model.pay_trace_no;
                cancelModel.pay_time = model.pay_time;
                cancelModel.trade_no = model.trade_no;

                IDictionary<string, string> paraPay = GetALLParametersWithoutSign_Cancel(cancelModel);
                string sign = Util.GetSignString(paraPay, appsecreate);
                string cancelurl = url + "/openpay/v3/cancelorder";
                string json = Util.PostJsonData(paraPay, sign, cancelurl);

                Share.Log("收呗支付撤销返回：" + json, true);
                ShoubeiCancelReturnInfo ShouBeiModel = JsonConvert.DeserializeObject<ShoubeiCancelReturnInfo>(json);
                // Status is 1 only for SUCCESS with the exact cancel-success text and 0 for any
                // other reply. It is 2 if building, posting or parsing throws. Msg carries the
                // gateway text whenever a reply is parsed.
                if (ShouBeiModel.return_code.ToUpper() == "SUCCESS" && ShouBeiModel.return_msg == "撤销成功")
                {
                    oper.Status = "1";
                }
                else
                {
                    oper.Status = "0";
                }
                oper.Msg = ShouBeiModel.return_msg;

            }
            catch (Exception)
            {

                oper.Status = "2";
            }
            return oper;
        }

        /// <summary>
        /// 收呗退款
        /// </summary>
        /// <param name="returnRetailPayList">原支付方式信息</param>
        /// <returns></returns>
        private bool Refund(List<ShoubeiPay> returnRetailPayList)
        {
            try
            {
                // Settings are checked here because ReturnAmt checks only amounts; failures show a
                // message box and return false.
                if (string.IsNullOrEmpty(inst_no) || string.IsNullOrEmpty(mch_no) || string.IsNullOrEmpty(url))
                {
                    MessageHelper.ShowInfo("缺少必要参数");
                    return false;
                }

                Share.Log("收呗支付退款请求参数：", true);

                IDictionary<string, string> paraPay = GetALLParametersWithoutSign(returnRetailPayList);
                string sign = Util.GetSignString(paraPay, appsecreate);
                string urlReturn = url + "/openpay/v3/refundorder";
                string json = Util.PostJsonData(paraPay, sign, urlReturn);

                Share.Log("收呗支付退款返回：" + json, true);

                // The refund reply is read with the query reply type. Only SUCCESS plus the exact
                // accepted text saves the record, under the current sale id with type B.
                ShoubeiQueryInfo ShouBeiModel = JsonConvert.DeserializeObject<ShoubeiQueryInfo>(json);
                if (ShouBeiModel.return_code.ToUpper() == "SUCCESS" && ShouBeiModel.return_msg == "退款申请成功")
                {
                    ShouBeiModel.SheetId = thePaymentForm.SaveRetail.Id;
                    ShouBeiModel.type = "B";

                    RetailBLL bll = new RetailBLL();
                    List<ShoubeiQueryInfo> list = new List<ShoubeiQueryInfo>();
                    list.Add(ShouBeiModel);
                    bll.InsertShoubeiPayStr(list);
                    return true;
                }
                else
                {
                    MessageHelper.ShowInfo(ShouBeiModel.return_msg);
                    return false;
                }

            }
            catch (Exception ex)
            {
                // Any exception, including a failed post, is logged and shown, and the refund
                // counts as not done.
                Share.Log("收呗支付退款返回异常：" + ex.Message, false);
                MessageHelper.ShowInfo("收呗支付退款返回异常");
                return false;
            }

        }
        /// <summary>
        /// 收呗退款
        /// </summary>
        /// <param name="returnRetailPayList">原支付方式信息</param>
        /// <returns></returns>
        public IDictionary<string, string> GetALLParametersWithoutSign(List<ShoubeiPay> returnRetailPayList)
        {
            Dictionary<string, string> param = new Dictionary<string, string>();
            // Refund trace number uses the same sale-id-plus-HHmmss format as the pay trace
            // number, and pay_time is the current local time.
            string retail_trace_no = thePaymentForm.SaveRetail.Id + "_" + DateTime.Now.ToString("HHmmss");
            param.Add("inst_no", inst_no);
            param.Add("mch_no", mch_no);
            param.Add("refund_trace_no", retail_trace_no);//订单交易号
            param.Add("pay_time", DateTime.Now.ToString("yyyyMMddHHmmss"));
            // Only the first entry is read, and its total_amount is the refund in fen set by
            // ReturnAmt.
            param.Add("refund_fee", returnRetailPayList[0].total_amount);//金额
            param.Add("trade_no", returnRetailPayList[0].trade_no);//付呗流水号
            Share.Log("inst_no： " + param["inst_no"] + ",mch_no： " + param["mch_no"] + ",refund_trace_no： "
              + param["refund_trace_no"] + ",pay_time： "
               + param["pay_time"] + ",refund_fee： "
                + param["refund_fee"] + ",trade_no： "
                 + param["trade_no"], true);

            // A SortedDictionary with ordinal comparison yields keys in a fixed code-unit order
            // whatever order they were added; the other builders do the same.
            return new SortedDictionary<string, string>(param, StringComparer.Ordinal);
        }

        /// <summary>
        /// 收呗支付接口参数
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public IDictionary<string, string> GetALLParametersWithoutSign_Pay(Shoubei model)
        {
            Dictionary<string, string> param = new Dictionary<string, string>();
            //必要参数
            param.Add("inst_no", model.inst_no);
            param.Add("mch_no", model.mch_no);
            param.Add("shop_no", model.shop_no);
            param.Add("pay_type", model.pay_type);
            param.Add("pay_trace_no", model.pay_trace_no);
            param.Add("pay_time", DateTime.Now.ToString("yyyyMMddHHmmss"));
            param.Add("auth_code", model.auth_code);
            param.Add("total_amount", model.total_amount);
            // Empty strings set by Pay are still added as keys, so they are part of the dictionary
            // handed to the signer.
            param.Add("order_body", model.order_body);
            param.Add("attach", model.attach);
            param.Add("notify_url", model.notify_url);

            Share.Log("inst_no： " + param["inst_no"] + ",mch_no： " + param["mch_no"] + ",shop_no： "
                 + param["shop_no"] + ",pay_type： "
                 + param["pay_type"] + ",pay_trace_no： "
                 + param["pay_trace_no"] + ",pay_trace_no： "
                 + param["pay_trace_no"] + ",pay_time： "
                 + param["pay_time"] + ",auth_code： "
                 + param["auth_code"] + ",total_amount： "
                 + param["total_amount"] + ",order_body： "
                 + param["order_body"] + ",attach： "
                 + param["attach"] + ",notify_url： "
                 + param["notify_url"], true);

            return new SortedDictionary<string, string>(param, StringComparer.Ordinal);
        }

        /// <summary>
        /// 收呗查询接口参数
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public IDictionary<string, string> GetALLParametersWithoutSign_Query(ShoubeiQuery model)
        {
            Dictionary<string, string> param = new Dictionary<string, string>();
            //必要参数
            param.Add("inst_no", model.inst_no);
            param.Add("mch_no", model.mch_no);
            param.Add("query_trace_no", model.query_trace_no);
            // When trade_no is present it replaces pay_trace_no and pay_time; otherwise those two
            // identify the order.
            if (string.IsNullOrEmpty(model.trade_no))
            {
                param.Add("pay_trace_no", model.pay_trace_no);
                param.Add("pay_time", model.pay_time);
            }
            else
            {
                param.Add("trade_no", model.trade_no);//如付呗流水单号重复，传此可以确保查到记录
            }

            Share.Log("inst_no： " + param["inst_no"] + ",mch_no： " + param["mch_no"] + ",query_trace_no： "
                 + model.query_trace_no + ",trade_no： "
                 + model.trade_no + ",pay_time： "
                 + model.pay_time + ",pay_trace_no： "
                 + model.pay_trace_no, true);
            return new SortedDictionary<string, string>(param, StringComparer.Ordinal);
        }
        /// <summary>
        /// 收呗撤销接口参数
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public IDictionary<string, string> GetALLParametersWithoutSign_Cancel(ShoubeiCancel model)
        {
            Dictionary<string, string> param = new Dictionary<string, string>();
            //必要参数
            param.Add("inst_no", model.inst_no);
            param.Add("mch_no", model.mch_no);
            param.Add("cancel_trace_no", model.cancel_trace_no);
            param.Add("cancel_time", model.cancel_time);
            // Same choice between trade_no and the pay trace number plus time as in the query
            // builder.
            if (string.IsNullOrEmpty(model.trade_no))
            {
                param.Add("pay_trace_no", model.pay_trace_no);
                param.Add("pay_time", model.pay_time);
            }
            else
            {
                param.Add("trade_no", model.trade_no);//如付呗流水单号重复，传此可以确保查到记录
            }
            Share.Log("inst_no： " + param["inst_no"] + ",mch_no： " + param["mch_no"] + ",cancel_trace_no： "
               + param["cancel_trace_no"] + ",cancel_time： "
               + param["cancel_time"] + ",pay_trace_no： "
               + model.pay_trace_no + ",pay_time： "
               + model.pay_time + ",trade_no： "
               + model.trade_no, true);
            return new SortedDictionary<string, string>(param, StringComparer.Ordinal);
        }
    }
}
