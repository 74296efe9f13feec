/*
 * Pays with a scanned payment code through a native DLL and later asks the same DLL for the
 * order's status, using fixed-layout structs for both calls. Pay fills a RequestPaymentCode from
 * the form and the config, calls the native pay entry point, and returns the request struct itself
 * as the result data. GetOtherPayStatus takes that struct back as its second argument. It reuses
 * the struct's nonce, trade number and timestamp to build the status query. Only a SUCCESS return
 * code from the query produces a retail entry for the sale. The merchant id and key come from
 * UnionPayCommon config when the instance is created.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using VelleVel;
using JalnoVo;
using Factoty_PayUnionPay;
using BravoVo.App_Code;
using BravoVo.Common;
using BravoVo.UserControls;
using BravoVo.UserControls.UserControlPay;
using BravoVo.UserControls.UserControlPay.OtherPay;
using PelroTor;


namespace BravoVo.UserControls.UserControlPay.OtherPay
{
    //建通扫码
    public class WXGC_SaoMa : OtherPayBase
    {
        /// <summary>
        /// Set by GetOtherPayStatus and read there for the sale id.
        /// </summary>
        PayMentForm thePaymentForm;

        //建通-接口商家编号
        private string sBusinessId = UnionPayCommon.GetConfigInfo("BusinessId");
        //建通-接口商家key
        private string sKey = UnionPayCommon.GetConfigInfo("Key");

        /// <summary>
        /// StdCall entry points take the key and a request struct by value and fill the response
        /// through out. Struct field order and sizes must match the native side exactly, because C#
        /// structs lay out sequentially by default.
        /// </summary>
        [DllImport("JuliPay.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern int weChatPaymentcodePay(string sKey, RequestPaymentCode stRequest, out RespondPay pstRespond);

        [DllImport("JuliPay.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern int GetweChatPayStatus(string sKey, RequestPayStatus stGetPayStatus, out RespondPay pstRespond);


        /// <summary>
        /// 扫码支付
        /// </summary> 
        public struct RequestPaymentCode
        {
            /// <summary>
            /// Each string is an inline buffer of SizeConst characters that includes the
            /// terminator, so a longer value is cut short, e.g. the trade number keeps at most 32
            /// characters.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
            public string sAuthCode;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string sBody;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string sBusinessId;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
            public string sDeviceNumber;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
            public string sNonceStr;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
            public string sOutTradeNo;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
            public string sTimeStamp;
            public int lTotalFee;
        };


        /// <summary>
        /// Response filled by the native call; only sReturnCode and sReturnMsg are read here.
        /// </summary>
        public struct RespondPay
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 10)]
            public string sReturnCode;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
            public string sReturnMsg;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 200)]
            public string sResultData;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
            public string sNonceStr;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
            public string sOrderPayListId;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 24)]
            public string sOrderPayTime;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
            public string sOutTradeNo;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public string sThirdPartyId;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
            public string sTimeStamp;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
            public string sTransactionId;
        };


        /// <summary>
        /// 获取订单状态 
        /// </summary> 
        private struct RequestPayStatus
        {
            /// <summary>
            /// Query request; its nonce, trade number and timestamp are taken from the original pay
            /// request.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string sBusinessId;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
            public string sNonceStr;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
            public string sOutTradeNo;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
            public string sTimeStamp;
        };


        /// <summary>
        /// 类型
        /// </summary>
        public override Dictionary<int, string> GetOtherPayType()
        {
            Dictionary<int, string> dic_payType = new Dictionary<int, string>();
            dic_payType.Add(Convert.ToInt32(Enum.Parse(typeof(ScanCodePayTypeEnum), ScanCodePayTypeEnum.WeiXin.ToString())), "微信支付");

            return dic_payType;
        }

        /// <summary>
        /// 支付方法
        /// </summary>
        /// <param name="args">支付form, 授权码</param>
        /// <returns></returns>
        public override OtherPayResult Pay(params object[] args)
        {
            Share.Log("北京无限感测-扫码支付", true);
            OtherPayResult oper = new OtherPayResult();
            oper.Status = "0";
            oper.Msg = "";

            PayMentForm frm = (PayMentForm)args[0];
            string authCode = (string)args[1];

            // Nonce is the local time as yyyyMMddHHmmss, 14 characters, well within the
            // 33-character buffer.
            string sNonceStr = DateTime.Now.ToString("yyyyMMddHHmmss");  //时间
            // Trade number is the sale id plus HHmmss, so it repeats if the same sale pays twice
            // within one second.
            string sOutTradeNo = frm.SaveRetail.Id + "_" + DateTime.Now.ToString("HHmmss");

            string sTimeStamp = GetTimeStamp();

            // Amount in fen: owed 25.50 becomes 2550; Convert.ToInt32 rounds half to even.
            int lTotalFee = Convert.ToInt32(Convert.ToDecimal(frm.TheOweAmt) * 100);

            RequestPaymentCode in_request;
            in_request.sAuthCode = authCode;
            in_request.sBody = "pos收银";
            in_request.sBusinessId = sBusinessId;   //商户ID
            // Device number comes from User.posId and is cut to 30 characters by its buffer.
            in_request.sDeviceNumber = User.posId;  //设备号
            in_request.sNonceStr = sNonceStr;
            in_request.sOutTradeNo = sOutTradeNo;   //交易号
            in_request.sTimeStamp = sTimeStamp;
            in_request.lTotalFee = lTotalFee;      //金额


            string sKey2 = sKey;  //加密因子
            Share.Log("支付输入参数：sAuthCode：" + in_request.sAuthCode
                + ",sBody:" + in_request.sBody
                + ",sBusinessId:" + in_request.sBusinessId
                + ",sDeviceNumber:" + in_request.sDeviceNumber
                + ",sNonceStr:" + in_request.sNonceStr
                + ",sOutTradeNo:" + in_request.sOutTradeNo
                + ",sTimeStamp:" + in_request.sTimeStamp
                + ",lTotalFee:" + in_request.lTotalFee.ToString() + "", true);


            RespondPay out_result;
            // The status query, not this call, decides whether the payment went through. This
            // method reports 1 once the call returns and hands the request struct back as Data.
            weChatPaymentcodePay(sKey2, in_request, out out_result); //调用buss动态库的方法

            Share.Log("支付返回：" + out_result.sReturnMsg, true);
            oper.Msg = out_result.sReturnMsg;
            oper.Status = "1";
            oper.Data = in_request;

            return oper;
        }

        /// <summary>
        /// 获取订单状态-扫码取消支付是取消当前支付
        /// </summary> 
        public override OtherPayResult GetOtherPayStatus(params object[] args)
        {
            OtherPayResult oper = new OtherPayResult();
            try
            {
                oper.Status = "0";
                thePaymentForm = (PayMentForm)args[0];
                // args[1] must be the boxed RequestPaymentCode from Pay's Data; any other type
                // throws while unboxing, and the catch reports status 2.
                RequestPaymentCode inParam = (RequestPaymentCode)args[1];

                RequestPayStatus status1;

                // Only the merchant id comes from config; the nonce, trade number and timestamp
                // are copied from the pay request.
                status1.sBusinessId = sBusinessId;  //商户ID
                status1.sNonceStr = inParam.sNonceStr;   //时间
                status1.sOutTradeNo = inParam.sOutTradeNo;  //交易号
                status1.sTimeStamp = inParam.sTimeStamp;

                string sKey2 = sKey;  //加密因子

                Share.Log("查询输入参数：sBusinessId：" + status1.sBusinessId
              + ",sNonceStr:" + status1.sNonceStr
                      + ",sNonceStr:" + status1.sNonceStr
                       + ",sTimeStamp:" + status1.sTimeStamp, true);

                RespondPay out_result;
                GetweChatPayStatus(sKey2, status1, out out_result); //第一个参数key， 第二个参数查询信息结构体 ， 第三个参数输出参数；接口实现的地方

                oper.Msg = out_result.sReturnMsg;
                Share.Log("查询返回：sReturnMsg：" + out_result.sReturnMsg, true);
                // Trim and upper-casing make the comparison ignore surrounding whitespace and
                // case; any other code leaves status 0 with the native message in Msg.
                if (out_result.sReturnCode.Trim().ToUpper() == "SUCCESS")//该订单已支付成功
                {
                    oper.Status = "1";
                    UnionPayRetailEntry model = new UnionPayRetailEntry();
                    model.SheetId = thePaymentForm.SaveRetail.Id;
                    model.OutTradeNo = inParam.sOutTradeNo;
                    model.PayAmt = inParam.lTotalFee.ToString();
                    model.BusinessId = sBusinessId;
                    // ThirdPartyId comes from the static PayOtherScanCode.payType, not from the
                    // native response, and PayAmt is the fen amount as a string.
                    model.ThirdPartyId = PayOtherScanCode.payType.ToString();
                    oper.Data = model;
                }
            }
            catch (Exception)
            {
                oper.Status = "2";
            }
            return oper;
        }


        /// <summary>
        /// Seconds since the Unix epoch in UTC as a string, e.g. 1700000000; Convert.ToInt64 rounds
        /// the fractional seconds to the nearest whole second instead of truncating.
        /// </summary>
        public static string GetTimeStamp()
        {
            return Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds).ToString();
        }
    }

}
