/*
 * Wraps a native payment library and local order storage for the point-of-sale layer.
 * EvtatixPayBLL_YS builds a JSON parameter string for each operation and passes it, with a command
 * name, to YsEvtatixAPI.Command or CommandGetResult. A non-zero code makes it read the library's
 * last error text through GetErrorMsg, and each CommandGetResult call is followed by FreeData on
 * the returned buffer before the outcome goes to InterfaceLog. EvtatixRetailBLL hands every call
 * to a fresh EvtatixRetailDao. EvtatixWmBLL_YST reads merchant settings, sends store-sync and
 * takeaway init/uninit commands and returns true whatever code comes back.
 */
using System;
using System.Collections.Generic;
using System.Text;
using JalnoVo;
using VelleVel;
using MiraRen;
using System.Data;
using CybeLix;
using Quanerel.Core;
using System.Runtime.InteropServices;
using Newtonsoft.Json;
/*****************
 * 业务处理层
 * ************/
namespace DorraVik
{
    /// <summary>
    /// 有数享钱对接
    /// </summary>
    public class EvtatixPayBLL_YS
    {

        /// <summary>
        /// 获取最后一次发生错误的错误描述。
        /// </summary>
        /// <returns>错误描述</returns>
        public static string GetErrorMsg()
        {
            // Stays empty unless the native call reports success, so every caller can append it to
            // a log line without a null check.
            string errorMsg = "";


            // The 512-byte buffer is the capacity the native side may fill, and paramLen passes
            // that same size by reference.
            byte[] b = new byte[512];
            // Must match the array length above, because the native side is told this many bytes
            // are writable at the address of b[0].
            int paramLen = 512;

            // A non-zero return leaves errorMsg empty, so callers log an empty error text rather than
            // failing.
            if (YsEvtatixAPI.GetLastErrorDesc(out b[0], ref paramLen) == 0)
            {
                // GetString decodes all 512 bytes with the system ANSI code page whatever length
                // was written, and TrimEnd strips the zero bytes left in the unused tail.
                errorMsg = Encoding.Default.GetString(b).TrimEnd('\0');
            }

            return errorMsg;
        }

        /// <summary>
        /// 日志中隐藏密钥
        /// </summary>
        private static string MaskSecret(string text, string secret)
        {
            // Returns the text unchanged when there is nothing to mask; the empty-secret check
            // matters because string.Replace throws on an empty or null search value.
            if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(secret))
            {
                return text;
            }
            // Replaces every occurrence, e.g. text {"key":"abc"} with secret abc becomes
            // {"key":"***"}.
            return text.Replace(secret, "***");
        }

        /// <summary>
        /// 初始化函数
        /// </summary>
        /// <returns></returns>
        public static bool Init()
        {

            // The native result code only reaches the log; the method returns true for every code.
            int result = YsEvtatixAPI.Init();
            InterfaceLog.AddEventRec("有数享钱初始化[Init]", result.ToString(), false,"有数享钱");
            return true;
        }

        /// <summary>
        /// 释放资源函数
        /// </summary>
        public static int UnInit()
        {

            // Unlike Init, the native code is handed back to the caller, with 0 meaning success by
            // the same convention the other methods use.
            int result = YsEvtatixAPI.UnInit();
            InterfaceLog.AddEventRec("有数享钱释放[Shop]", result.ToString(), false, "有数享钱");
            return result;
        }

        /// <summary>
        /// 设置代理
        /// </summary>
        /// <param name="IP">IP地址</param>
        /// <param name="Port">端口号</param>
        /// <returns></returns>
        public static int setProxy(string IP, int Port)
        {
            InterfaceLog.AddEventRec("有数享钱代理[setProxy]", "Ip:" + IP + "|Port:" + Port.ToString(), true,"有数享钱");
            string errorMsg = "";
            // Built by string concatenation: the IP goes in as a quoted string and the port as a
            // bare JSON number.
            string paramJson = "{\"ip\": \"" + IP + "\",\"port\": " + Port.ToString() + " }";                          
                       
            int result = YsEvtatixAPI.Command("COMMON_ShowTipWnd", paramJson);

            // A non-zero code is the failure signal used throughout this class, and only then is
            // the library's last error text fetched.
            if (result != 0)
            {
                errorMsg = GetErrorMsg();
            }
            InterfaceLog.AddEventRec("有数享钱代理[setProxy]", result.ToString() + ",错误：" + errorMsg, false,"有数享钱");
            return result;
        }

        /// <summary>
        /// 密钥检测
        /// </summary>
        /// <param name="shopId">客户号</param>
        /// <param name="shopkey">客户令牌</param>
        /// <returns></returns>
        public static int MidKeyCheck(string shopId, string shopkey,string productType,string erpVersion)
        {
            // The merchant token is written as *** in this request entry rather than its real
            // value.
            InterfaceLog.AddEventRec("有数享钱密钥检测[MidKeyCheck]", "商户Id:" + shopId + "商户令牌:***", true,"有数享钱");
            string errorMsg = "";

            // Serializing the model lets Json.NET produce the quoting for the four fields instead
            // of hand-built text.
            string paramJson = JsonConvert.SerializeObject(new YsEvtatixCheckModel
            {
                mid = shopId,
                key = shopkey,
                productType = productType,
                erpVersion = erpVersion
            });
            // The serialized JSON contains the key, so MaskSecret replaces it before the text is
            // logged.
            InterfaceLog.AddEventRec("有数享钱密钥检测[MidKeyCheck]:json:", MaskSecret(paramJson, shopkey), false,"有数享钱");
            // The raw native code is returned; callers compare it with 0.
            int result = YsEvtatixAPI.Command("COMMON_MidKeyCheck", paramJson);

            if (result != 0)
            {
                errorMsg = GetErrorMsg();
            }
            InterfaceLog.AddEventRec("有数享钱密钥检测[MidKeyCheck]:Result:", result.ToString() + ",错误：" + errorMsg, false, "有数享钱");
            return result;
        }

        /// <summary>
        /// 官方版登陆接口
        /// </summary>
        /// <param name="shopId">客户号</param>
        /// <param name="storeId">门店编号</param>
        /// <param name="storeName">门店名称</param>
        /// <param name="userId">用户Id</param>
        /// <param name="userName">用户名称</param>
        /// <param name="shopkey">密钥</param>
        /// <param name="userMobile">手机号</param>
        /// <param name="posId">pos号</param>
        /// <param name="dogId">加密狗号</param>
        /// <returns></returns>
        public static int Shop(string shopId,string storeId,string storeName, string storeAddress, string storeUser,string storeTelephone,
            string userId, string userName, string shopkey, string userMobile, string posId,
            string dogId, string posProductType,string posErpVersion)
        {
            // Logs every input except the merchant token, which appears as ***.
            InterfaceLog.AddEventRec("有数享钱登录[Shop]", "商户Id:" + shopId +
                "|机构Id:" + storeId + "|机构名称:" + storeName + "|机构地址:" + storeAddress +
                "|用户:" + storeUser + "|用户电话:" + storeTelephone + "|用户Id:" + userId + "|用户名称:" + userName +
                "|商户令牌:***" + "|用户手机:" + userMobile + "|POS标识:" + posId +
                "|加密狗标识:" + dogId, true, "有数享钱");
            string errorMsg = "";
                               
            // Parameters map onto differently named model fields: storeId to storeCode, userId to
            // clerkCode, userName to clerkName, userMobile to clerkMobile, posProductType to
            // productType and posErpVersion to erpVersion.
            string paramJson = JsonConvert.SerializeObject(new YsEvtatixShopModel
            {
                mid = shopId,
                storeCode = storeId,
                storeName = storeName,                
                clerkCode = userId,
                clerkName = userName,
                shopKey = shopkey,
                storeAddress = storeAddress,
                storeUser = storeUser,
                storeTelephone = storeTelephone,                
                clerkMobile = userMobile,
                posId = posId,
                dogId = dogId,
                productType = posProductType,
                erpVersion = posErpVersion
            });
            // The JSON carries shopKey, so it is masked with MaskSecret before logging.
            InterfaceLog.AddEventRec("有数享钱登录[Shop_s]:Json:", MaskSecret(paramJson, shopkey), false, "有数享钱");
            // EvtatixWmBLL_YST.StoreSync sends the same command name with a hand-built parameter
            // string.
            int result = YsEvtatixAPI.Command("COMMON_StoreSync", paramJson);

            if (result != 0)
            {
                errorMsg = GetErrorMsg();
            }
            InterfaceLog.AddEventRec("有数享钱登录[Shop_s]:Result:", result.ToString() + ",错误：" + errorMsg, false, "有数享钱");
            return result;
        }

        /// <summary>
        /// 控制是否显示有数享钱的浮窗
        /// </summary>
        /// <param name="type">0不显示1显示</param>        
        /// <returns></returns>
        public static int ShowYsEvtatix(string type = "0")
        {

            string errorMsg = "";
                       
            // type is sent as a quoted string, e.g. the default "0" gives {"show": "0"}.
            string paramJson = "{\"show\": \"" + type + "\"}";

            int result = YsEvtatixAPI.Command("COMMON_ShowTipWnd", paramJson);
            if (result != 0)
            {
                errorMsg = GetErrorMsg();
            }
            // The log label reads hide for "0" and show for any other value, including values
            // other than "1".
            InterfaceLog.AddEventRec("控制享钱辅助小浮窗" + (type == "0" ? "隐藏" : "显示"), result.ToString() + ",错误：" + errorMsg, false,"有数享钱");
            return result;
                       
            
        }

        /// <summary>
        /// 获取付款列表
        /// </summary>
        /// <param name="json"></param>
        /// <param name="type">0是支付列表1是会员充值列表</param>
        /// <returns></returns>
        public static int getYsEvtatixPayList(string type,ref string json)
        {
            int resultLen = 0;
            IntPtr resultBuf = new IntPtr(0);
            int result = 1;
            // "0" selects the payment channel list; any other value, null included, selects the
            // card channel list.
            if (type == "0")
            {
                result = YsEvtatixAPI.CommandGetResult("PAY_GetPayChannel", "", out resultBuf, out resultLen);
            }
            else
            {
                result = YsEvtatixAPI.CommandGetResult("PAY_GetCardChannel", "", out resultBuf, out resultLen);
            }
            if (result == 0)
            {
                // PtrToStringAnsi copies the text up to the first zero byte into a managed string;
                // resultLen is not used to bound it.
                json = Marshal.PtrToStringAnsi(resultBuf);
            }
            else
            {
                // On failure json is cleared, so the caller never keeps a stale list from an
                // earlier call.
                json = "";
            }

            // The buffer is released on both paths, after the managed copy has been taken, so
            // nothing read later points into freed native memory.
            YsEvtatixAPI.FreeData(resultBuf);
            // No error text is fetched here; a failed call shows up in the log only as an empty
            // list.
            InterfaceLog.AddEventRec("有数享钱付款列表[getPayList]", json, false, "有数享钱");
            return result;
        }

        /// <summary>
        /// 付款
        /// </summary>
        /// <param name="userName">用户名称</param>
        /// <param name="money">金额</param>
        /// <param name="orderNo">第三方支付单号</param>
        /// <param name="goodDetails">商品明细</param>
        /// <param name="errorMsg"></param>
        /// <returns></returns>
        public static int PaymentByShop_s(int hWnd, int orderType, int visibleType, string vipId, string userName,
            double money, string orderNo,
            string goodDetails, double noDiscountAmt, string custScanCode,
            ref string errorMsg)
        {
            // Any exception in building, serializing or calling is logged with its message and
            // turned into return code 1.
            try
            {
                // Cleared first so errorMsg is empty on success and on the exception path.
                errorMsg = "";
                YsEvtatixPayModel model = new YsEvtatixPayModel();
                model.servParam = new YsEvtatixPayServParamModel();
                model.localParam = new YsEvtatixPayLocalParamModel();
                model.servParam.clerkName = userName;
                model.servParam.goodDetail = goodDetails;
                model.servParam.goodsTag = "";
                // Amounts are scaled by 100 before conversion, e.g. 12.5 becomes 1250.0 and then
                // goes through BaseUtil.VarToInt.
                model.servParam.noDiscountAmount = BaseUtil.VarToInt(noDiscountAmt * 100);
                model.servParam.payAmount = BaseUtil.VarToInt(money * 100);
                model.servParam.orderType = orderType;
                model.servParam.thirdOrderNo = orderNo;
                model.servParam.shopMemberId = vipId;
                // hWnd travels in localParam, next to the visibility and callback message
                // settings.
                model.localParam.hWnd = hWnd;
                model.localParam.visibleType = visibleType;
                model.localParam.payCallbackMsgID = 2000;
                model.localParam.scanCode = custScanCode;

                string paramJson = JsonConvert.SerializeObject(model);
                InterfaceLog.AddEventRec("有数享钱付款[PaymentByShop_s]:Json:", paramJson, false,"有数享钱");

                int resultLen = 0;
                IntPtr resultBuf = new IntPtr(0);

                // The response buffer is only freed, never read; the caller gets the code and, on
                // failure, the error text.
                int result = YsEvtatixAPI.CommandGetResult("PAY_EVTATIXPayWnd", paramJson, out resultBuf, out resultLen);
                if (result != 0)
                {
                    errorMsg = GetErrorMsg();
                }
                YsEvtatixAPI.FreeData(resultBuf);
                InterfaceLog.AddEventRec("有数享钱付款[PaymentByShop_s]:Result:", result + ",输出:" + result + ",错误：" + errorMsg, false, "有数享钱");
                return result;
            }
            catch (Exception ex)
            {
                InterfaceLog.AddEventRec("有数享钱付款[PaymentByShop_s]错误", ex.Message, false,"有数享钱");
                return 1;
            }

            
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="thirdNo">线下发起单号</param>
        /// <param name="evtatixId">享钱线上单号</param>
        /// <param name="evtatixRealPayName">享钱付款方式</param>
        /// <returns></returns>
        public static int query(string thirdNo, string orderNo,ref string evtatixId, ref string evtatixRealPayName,ref double YhAmount)
        {
            string errorMsg = "";
            InterfaceLog.AddEventRec("有数享钱查询[query]", "线下发起单号:" + thirdNo + "|享钱线上单号:" + orderNo, true,"有数享钱");
            // A default instance; it is replaced only when the call succeeds and returns a
            // non-empty string.
            YsEvtatixQueryResultModel model= new YsEvtatixQueryResultModel();
            // Both numbers are placed into quoted JSON string values by concatenation.
            string paramJson = "{\"orderNo\": \"" + orderNo + "\",\"thirdNo\": \"" + thirdNo + "\" }";
                       
            int resultLen = 0;
            IntPtr resultBuf = new IntPtr(0);
        
            int result = YsEvtatixAPI.CommandGetResult("PAY_Query", paramJson, out resultBuf, out resultLen);
            // On failure or an empty response, the three ref outputs keep whatever values the
            // caller passed in.
            if (result == 0)
            {
                string buf = Marshal.PtrToStringAnsi(resultBuf);
                if (!string.IsNullOrEmpty(buf))
                {
                    model = JsonConvert.DeserializeObject<YsEvtatixQueryResultModel>(buf);
                    evtatixRealPayName = model.payMethodName;
                    // The discount is the sum of both coupon fields, e.g. shopCouponAmount 3 and
                    // couponAmount 2 give YhAmount 5, in whatever unit the response uses.
                    YhAmount = (model.shopCouponAmount + model.couponAmount);
                    evtatixId = model.orderNo;
                }
            }

            // Kept apart from the success branch so the error text is read only for non-zero
            // codes.
            if (result != 0)
            {
                errorMsg = GetErrorMsg();
            }

            YsEvtatixAPI.FreeData(resultBuf);
            // The log records the request JSON and the error text, not the response content.
            InterfaceLog.AddEventRec("有数享钱查询[query]", paramJson + ",错误：" + errorMsg, false, "有数享钱");
            return result;
        }

        /// <summary>
        /// 退款
        /// </summary>
        /// <param name="money">退款金额</param>
        /// <param name="orderNo">享钱线上单号</param>
        /// <param name="refundNo">第三方发起的退款单号</param>
        /// <param name="sheetNo">线下发起单号</param>
        /// <param name="password">退款密码</param>
        /// <param name="errorMsg">错误信息</param>
        /// <returns></returns>
        public static int refund2(string money, string orderNo,string refundNo, string sheetNo, string password, ref string errorMsg)
        {
            errorMsg = "";
            InterfaceLog.AddEventRec("有数享钱退款[refund2]", "退款金额:" + money, true,"有数享钱");
            // The amount arrives as text, e.g. "12.50" is parsed by BaseUtil.VarToFloat,
            // multiplied to 1250 and converted by BaseUtil.VarToInt.
            string paramJson = JsonConvert.SerializeObject(new YsEvtatixRefundModel
            {
                amount = BaseUtil.VarToInt(BaseUtil.VarToFloat(money)*100),
                orderNo = orderNo,
                refundPwd = password,
                thirdRefundNo = refundNo,       
                thirdOrderNO=sheetNo
            });
            int resultLen = 0;
            IntPtr resultBuf = new IntPtr(0);

            // As with payment, the response buffer is freed unread and only the code reaches the
            // caller.
            int result = YsEvtatixAPI.CommandGetResult("PAY_Refund", paramJson, out resultBuf, out resultLen);
            if (result != 0)
            {
                errorMsg = GetErrorMsg();
            }
            YsEvtatixAPI.FreeData(resultBuf);
            InterfaceLog.AddEventRec("有数享钱退款[refund2]", result + ",错误：" + errorMsg, false, "有数享钱");
            return result;
        }

        /// <summary>
        /// 退款查询
        /// </summary>
        /// <param name="refundNo">第三方的退款单号</param>
        /// <returns></returns>
        public static int refundQuery(string refundNo,string Xddno)
        {
            string errorMsg = "";
            InterfaceLog.AddEventRec("有数享钱退款查询[refundQuery]", "线下发起单号:" + refundNo+"|享钱线上单号:"+Xddno, true, "有数享钱");
            // Uses the YsEvtatixRefund model, which carries only the online order number and the
            // refund number, not the refund model used by refund2.
            string paramJson = JsonConvert.SerializeObject(new YsEvtatixRefund
            {
                orderNo=Xddno,
                thirdRefundNo = refundNo
            });
            int resultLen = 0;
            IntPtr resultBuf = new IntPtr(0);

            // The caller learns only the code; the query response is freed without being read.
            int result = YsEvtatixAPI.CommandGetResult("PAY_RefundQuery", paramJson, out resultBuf, out resultLen);
            if (result != 0)
            {
                errorMsg = GetErrorMsg();
            }

            YsEvtatixAPI.FreeData(resultBuf);
            InterfaceLog.AddEventRec("有数享钱退款查询[refundQuery]", result + ",错误：" + errorMsg, false, "有数享钱");
            return result;
        }

        /// <summary>
        /// 团购券支付
        /// </summary>
        /// <param name="hWnd">有数享钱支付窗口弹出时的父窗口句柄，建议使用主窗口的句柄。若为0，则表示无父窗口，有数享钱支付窗口此时将是独立窗口置于屏幕中间难以记录支付状态，并且可能被主窗口遮挡。所以强烈建议传入合适的句柄</param>
        /// <returns></returns>
        public static int Ticket_s(IntPtr hWnd, ref string ysResult,ref string errorMsg)
        {
            errorMsg = "";
            // IntPtr.ToString gives the handle as a decimal number, which is placed as a bare JSON
            // number.
            string paramJson = "{\"hWnd\": " + hWnd + " }";

            int resultLen = 0;
            IntPtr resultBuf = new IntPtr(0);

            int result = YsEvtatixAPI.CommandGetResult("PAY_EVTATIXCardWnd", paramJson, out resultBuf, out resultLen);
            if (result != 0)
            {
                // ysResult is cleared on failure so the caller never sees text from an earlier
                // call.
                ysResult = "";
                errorMsg = GetErrorMsg();
            }
            else
            {
                // Copied before FreeData below releases the native buffer.
                ysResult = Marshal.PtrToStringAnsi(resultBuf);
            }

            YsEvtatixAPI.FreeData(resultBuf);
            InterfaceLog.AddEventRec("有数享钱团购券支付[Ticket_s]", result + ",错误：" + errorMsg, false, "有数享钱");
            return result;
        }

        /// <summary>
        /// 批量上传门店
        /// </summary>
        /// <returns></returns>
        public static int TransBranchInfo(YsBranchSend model)
        {
            string errorMsg = "";

            // The whole YsBranchSend object is serialized as it stands; no field is filtered or
            // masked before sending.
            string paramJson = JsonConvert.SerializeObject(model);
            int resultLen = 0;
            IntPtr resultBuf = new IntPtr(0);

            int result = YsEvtatixAPI.CommandGetResult("COMMON_BatchStoreSync", paramJson, out resultBuf, out resultLen);
            if (result != 0)
            {
                errorMsg = GetErrorMsg();
            }

            YsEvtatixAPI.FreeData(resultBuf);
            // Only the code and error text are logged, not the branch payload.
            InterfaceLog.AddEventRec("有数享钱上传门店信息[TransBranchInfo]", result + ",错误：" + errorMsg, false, "有数享钱");
            return result;
        }
    }

    /// <summary>
    /// 小点点零售对接
    /// </summary>
    public class EvtatixRetailBLL
    {    
        /// <summary>
        /// 增加实体
        /// </summary>
        /// <param name="xddretail"></param>
        /// <returns></returns>
        public bool InsertEvtatixRetail(EVTATIXRetail xddretail)
        {
            // Each method makes its own EvtatixRetailDao, so this class keeps no state between
            // calls.
            EvtatixRetailDao dao = new EvtatixRetailDao();
            return dao.InsertEvtatixRetail(xddretail);
        }
        
        /// <summary>
        /// 修改单据状态
        /// </summary>
        /// <param name="Id"></param>
        /// <param name="Status"></param>
        /// <returns></returns>
        public int UpdateSheetStatus(string Id,string Status)
        {
            return new EvtatixRetailDao().UpdateSheetStatus(Id, Status);
        }
        /// <summary>
        /// 获取小点点零售单据
        /// </summary>
        /// <param name="Sheet_status"></param>
        /// <returns></returns>
        public List<EVTATIXRetail> GetEvtatixRetailList(string Sheet_status,string id="")
        {
            // id defaults to an empty string and is forwarded unchanged, leaving the filtering
            // rules to the DAO.
            return new EvtatixRetailDao().GetEvtatixRetailList(Sheet_status,id);
        }
       
        /// <summary>
        /// 获取小点点零售单据明细
        /// </summary>
        /// <param name="id">单据</param>
        /// <returns></returns>
        public List<EVTATIXRetailEntry> GetEvtatixRetailEntryList(string id)
        {
            return new EvtatixRetailDao().GetEvtatixRetailEntryList(id);
        }


        public EVTATIXRetail GetEVTATIXRetail(string retailId)
        {
            return new EvtatixRetailDao().GetEVTATIXRetail(retailId);
        }

        /// <summary>
        /// 小点点菜品映射
        /// </summary>
        public bool InsertEvtatixItemMap(EvtatixItemMap entity) {
            return new EvtatixRetailDao().InsertEvtatixItemMap(entity);
        }


        /// <summary>
        /// 获取小点点菜品映射
        /// </summary>
        public List<EvtatixItemMap> GetEvtatixItemMap(string evtatixItemId)
        {
            return new EvtatixRetailDao().GetEvtatixItemMap(evtatixItemId);

        }

        #region 加载小点点支付方式
        public Dictionary<string, string> loadEvtatixPayMent()
        {
            // The mapping comes straight from the DAO on each call; nothing is cached here.
            return new EvtatixRetailDao().loadEvtatixPayMent();
        }

        #endregion 加载小点点支付方式

    }



    /// <summary>
    /// 小点点外卖对接
    /// </summary>
    public class EvtatixWmBLL_YST
    {

        /// <summary>
        /// 主店登录并同步
        /// </summary>
        /// <param name="storeCode"></param>
        /// <param name="storeName"></param>
        /// <param name="clerkCode"></param>
        /// <param name="clerkName"></param>
        /// <returns></returns>
        public static Boolean StoreSync(string storeCode, string storeName, string clerkCode, string clerkName)
        {
            // Both settings are read again on every call, each through its own SysSettingBLL
            // instance.
            string mid = new SysSettingBLL().Load("Ys_Mid").Value;
            string key = new SysSettingBLL().Load("Ys_Key").Value;
            // productType is fixed to "1" here, whereas EvtatixPayBLL_YS.Shop takes it from its
            // caller.
            string paramJson = "{\"mid\":\"" + mid + "\",\"storeCode\":\"" + storeCode + "\",\"storeName\":\"" + storeName +
                "\",\"clerkCode\":\""+ clerkCode + "\",\"clerkName\":\"" + clerkName + "\",\"shopKey\":\"" + key + "\",\"productType\":\"1\"}";
            int result = YsEvtatixAPI.Command("COMMON_StoreSync", paramJson);
            // The result code is only logged; the method returns true for every code.
            InterfaceLog.AddEventRec("有数通主店登录并同步[COMMON_StoreSync]", result.ToString(), false, "有数通");
            return true;
        }

        /// <summary>
        /// 外卖初始化
        /// </summary>
        /// <param name="handle">外卖MSG句柄</param>
        /// <returns></returns>
        public static Boolean WM_Init(IntPtr handle)
        {
            // The handle and the fixed message settings are all sent as quoted JSON strings inside
            // a nested MSGNotify object.
            string paramJson = "{\"MSGNotify\":{\"hWnd\":\"" + handle.ToString() + "\",\"MSGId_OrderNew\":\"5001\",\"EVTATIX_PrintCapacityEnable\":\"1\"}}";
            int result = YsEvtatixAPI.Command("WM_Init", paramJson);
            InterfaceLog.AddEventRec("有数通外卖初始化[WM_Init]", result.ToString(), false, "有数通");
            return true;
        }

        /// <summary>
        /// 外卖卸载
        /// </summary>
        /// <returns></returns>
        public static Boolean WM_Uninit()
        {
             
            // Takes no parameters, so an empty string is sent; like WM_Init, the code only reaches
            // the log.
            int result = YsEvtatixAPI.Command("WM_Uninit", "");
            InterfaceLog.AddEventRec("有数通外卖卸载[WM_Uninit]", result.ToString(), false, "有数通");
            return true;
        }


    }
 

}
