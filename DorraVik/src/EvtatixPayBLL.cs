/*
 * Wraps a native payment library and a native encryption helper behind static methods, logging
 * requests and return codes through InterfaceLog. Most payment calls build a request model,
 * serialize it with Newtonsoft.Json, encrypt it with GetEncString3, and pass it to LibEvtatixAPI.
 * Unmanaged result strings are copied with Marshal.PtrToStringAnsi, released with FreeString, then
 * decrypted with GetDecString2 and deserialized. The only shared mutable state is the static
 * openid, which GetLastPayResult_s writes. The class enforces no call order itself. Two error
 * tables and two HTTP lookups (CheckSignValid, GetEvtatixDownLoadAddress) support the native
 * calls.
 */
namespace DorraVik
{
    using CybeLix;
    using MiraRen;
    using VelleVel;
    using JalnoVo;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Net.Sockets;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Windows.Forms;

    /// <summary>
    /// Stateless static facade except for openid. Every public method either forwards to a native
    /// entry point or turns a native or HTTP result into managed values.
    /// </summary>
    public class EvtatixPayBLL
    {
        /// <summary>
        /// Holds the payer value from the last successful GetLastPayResult_s. It starts empty and
        /// is shared by every caller in the process, so a later payment lookup overwrites it.
        /// </summary>
        public static string openid = "";

        /// <summary>
        /// One code-to-message pair. ErrorInfos and YsErrorInfos use it so callers can find a
        /// message by matching Id against a native return code.
        /// </summary>
        public class ErrorInfo
        {
            public int Id { get; set; }

            public string Info { get; set; }
        }

        /// <summary>
        /// Message table for return codes of the main native calls. Id 0 means success. Negative,
        /// small, 2xx, 5xx, 1xxx, 2xxx and 10000-range codes sit in one flat list, so a lookup must
        /// match Id exactly and not rely on order.
        /// </summary>
        public static List<EvtatixPayBLL.ErrorInfo> ErrorInfos
        {
            get
            {
                // A new list is built on every read of the property. Changes a caller makes to the
                // returned list are therefore lost, and frequent lookups allocate each time.
                return new List<EvtatixPayBLL.ErrorInfo>
                {
                    new EvtatixPayBLL.ErrorInfo
                    {
                        Id = 1,
                        Info = "支付取消"
                    },
                    new EvtatixPayBLL.ErrorInfo
                    {
                        Id = 2,
                        Info = "商户号不正确"
                    },
                    new EvtatixPayBLL.ErrorInfo
                    {
                        Id = 3,
                        Info = "签名失败"
                    },
                    new EvtatixPayBLL.ErrorInfo
                    {
                        Id = 4,
                        Info = "签名参数无效"
                    },
                    new EvtatixPayBLL.ErrorInfo
                    {
                        Id = 0,
                        Info = "成功"
                    },
                    new EvtatixPayBLL.ErrorInfo
                    {
                        Id = -1,
                        Info = "其它平台错误"
                    },
                    new EvtatixPayBLL.ErrorInfo
                    {
                        Id = 501,
                        Info = "控件未登录"
                    },
                    new EvtatixPayBLL.ErrorInfo
                    {
                        Id = 10000,
                        Info = "未知错误"
                    },
                    new EvtatixPayBLL.ErrorInfo
                    {
                        Id = 10001,
                        Info = "模块未找到或未支持"
                    },
                    new EvtatixPayBLL.ErrorInfo
                    {
                        Id = 10002,
                        Info = "配置参数错误"
                    },
                    new EvtatixPayBLL.ErrorInfo
                    {
                        Id = 10003,
                        Info = "不支持此功能"
                    },
                    new EvtatixPayBLL.ErrorInfo
                    {
                        Id = 10004,
                        Info = "参数错误或为空"
                    },
                    new EvtatixPayBLL.ErrorInfo
                    {
                        Id = 10005,
                        Info = "数据不能找到"
                    },
                    new EvtatixPayBLL.ErrorInfo
                    {
                        Id = 10006,
                        Info = "商户编码不能为空"
                    },
                    new EvtatixPayBLL.ErrorInfo
                    {
                        Id = 10007,
                        Info = "初始化微信刷脸失败"
                    },
                    new EvtatixPayBLL.ErrorInfo
                    {
                        Id = 200,
                        Info = "订单不能找到"
                    },
                    new EvtatixPayBLL.ErrorInfo
                    {
                        Id = 1001,
                        Info = "支付余额不足"
                    },
                    new EvtatixPayBLL.ErrorInfo
                    {
                        Id = 1002,
                        Info = "支付密码错误"
                    },
                    new EvtatixPayBLL.ErrorInfo
                    {
                        Id = 1003,
                        Info = "未开通此支付权限"
                    },
                    new EvtatixPayBLL.ErrorInfo
                    {
                        Id = 1004,
                        Info = "获取支付通道错误"
                    },
                    new EvtatixPayBLL.ErrorInfo
                    {
                        Id = 1005,
                        Info = "缓存与入库失败"
                    },
                    new EvtatixPayBLL.ErrorInfo
                    {
                        Id = 1006,
                        Info = "金额错误"
                    },
                    new EvtatixPayBLL.ErrorInfo
                    {
                        Id = 1007,
                        Info = "没有找到相应支付订单"
                    },
                    new EvtatixPayBLL.ErrorInfo
                    {
                        Id = 1008,
                        Info = "退款密码错误"
                    },
                    new EvtatixPayBLL.ErrorInfo
                    {
                        Id = 1009,
                        Info = "没有找到退款单号"
                    },
                    new EvtatixPayBLL.ErrorInfo
                    {
                        Id = 1010,
                        Info = "多次退款不能超过总金额"
                    },
                    new EvtatixPayBLL.ErrorInfo
                    {
                        Id = 1011,
                        Info = "订单已取消"
                    },
                    new EvtatixPayBLL.ErrorInfo
                    {
                        Id = 1012,
                        Info = "订单已超时"
                    },
                    new EvtatixPayBLL.ErrorInfo
                    {
                        Id = 1013,
                        Info = "订单未支付"
                    },
                    new EvtatixPayBLL.ErrorInfo
                    {
                        Id = 1014,
                        Info = "订单已退款"
                    },
                    new EvtatixPayBLL.ErrorInfo
                    {
                        Id = 1015,
                        Info = "没有找到相应付款单"
                    },
                    new EvtatixPayBLL.ErrorInfo
                    {
                        Id = 1016,
                        Info = "付款单已存在"
                    },
                    new EvtatixPayBLL.ErrorInfo
                    {
                        Id = 1017,
                        Info = "订单不支持退款"
                    },
                    new EvtatixPayBLL.ErrorInfo
                    {
                        Id = 1018,
                        Info = "订单不支持部分退款"
                    },
                    new EvtatixPayBLL.ErrorInfo
                    {
                        Id = 1019,
                        Info = "订单已关闭"
                    },
                    new EvtatixPayBLL.ErrorInfo
                    {
                        Id = 1020,
                        Info = "订单已撤销"
                    },
                    new EvtatixPayBLL.ErrorInfo
                    {
                        Id = 1021,
                        Info = "订单支付失败"
                    },
                    new EvtatixPayBLL.ErrorInfo
                    {
                        Id = 1022,
                        Info = "等待用户付款"
                    },
                    new EvtatixPayBLL.ErrorInfo
                    {
                        Id = 1023,
                        Info = "订单退款失败"
                    },
                    new EvtatixPayBLL.ErrorInfo
                    {
                        Id = 1024,
                        Info = "订单已部分退款"
                    },
                    new EvtatixPayBLL.ErrorInfo
                    {
                        Id = 1025,
                        Info = "订单已冲正"
                    },
                    new EvtatixPayBLL.ErrorInfo
                    {
                        Id = 1026,
                        Info = "订单未退款"
                    },
                    new EvtatixPayBLL.ErrorInfo
                    {
                        Id = 2001,
                        Info = "外卖订单已被其它用户处理"
                    },
                    new EvtatixPayBLL.ErrorInfo
                    {
                        Id = 2002,
                        Info = "外卖订单已取消"
                    },
                    new EvtatixPayBLL.ErrorInfo
                    {
                        Id = 2003,
                        Info = "订单线上平台已处理"
                    },
                    new EvtatixPayBLL.ErrorInfo
                    {
                        Id = 2004,
                        Info = "订单线上平台已取消或退款"
                    },
                    new EvtatixPayBLL.ErrorInfo
                    {
                        Id = 2005,
                        Info = "订单超时取消"
                    }
                };
            }
        }

        /// <summary>
        /// Second, smaller message table. It shares Id 1013 with ErrorInfos but gives it a
        /// different message, so a caller must choose the table that matches the call that produced
        /// the code. Like ErrorInfos, it builds a fresh list on every read.
        /// </summary>
        public static List<EvtatixPayBLL.ErrorInfo> YsErrorInfos
        {
            get
            {
                return new List<EvtatixPayBLL.ErrorInfo>
                {
                    new EvtatixPayBLL.ErrorInfo
                    {
                        Id = -10038,
                        Info = "网络通信超时"
                    },
                    new EvtatixPayBLL.ErrorInfo
                    {
                        Id = -10041,
                        Info = "未开始支付的初始状态"
                    },
                    new EvtatixPayBLL.ErrorInfo
                    {
                        Id = 1013,
                        Info = "订单未支付，查询中"
                    },
                    new EvtatixPayBLL.ErrorInfo
                    {
                        Id = 1000,
                        Info = "未知错误"
                    }
                };
            }
        }

        /// <summary>
        /// Passes a caller-built JSON string straight to the native auto-sync call, without
        /// encryption, and returns the native code unchanged. ToString on a null szParamJson throws
        /// before the native call is made.
        /// </summary>
        public static long food_auto_sync(string szParamJson)
        {
            InterfaceLog.AddEventRec("开启自动退单功能", "设置参数：" + szParamJson.ToString(), true, "享钱支付");
            long returnCode = LibEvtatixAPI.food_auto_sync(szParamJson);
            InterfaceLog.AddEventRec("开启自动退单功能", returnCode.ToString(), false, "享钱支付");
            return returnCode;
        }

        /// <summary>
        /// Registers a window handle with the native library, passing 0 as the second argument. The
        /// native return code is only written to the log.
        /// </summary>
        public static bool Init(IntPtr wnd)
        {
            InterfaceLog.AddEventRec("初始化[Init]", "窗口句柄：" + wnd.ToString(), true, "享钱支付");
            // Second argument is fixed at 0. Callers cannot pass any other value through this
            // wrapper.
            int returnCode = LibEvtatixAPI.init(wnd, 0);
            InterfaceLog.AddEventRec("初始化[Init]", returnCode.ToString(), false, "享钱支付");
            return true;
        }

        /// <summary>
        /// Encrypted payment request. It builds an EvtatixPayModel from the arguments, encrypts its
        /// JSON, and calls PaymentByShop_e. On native code 0 it decrypts the reply into
        /// evtatixPayResult. Any exception, including a bad EvtatixDefaultType, is logged and
        /// returns 1. evtatixPayResult keeps its incoming value unless a nonempty decrypted reply
        /// is deserialized.
        /// </summary>
        public static int PaymentByShop_s(string shopId, string storeId, string storeName, string storeAddress, string storeUser, string storeTelephone, string userId, string userName, string userMobile, string posId, string dogId, double money, string orderNo, string shopKey, string EvtatixDefaultType, string scanCode, string posProductType, string posErpVersion, ref EvtatixLastPayResult evtatixPayResult)
        {
            int result;
            try
            {
                InterfaceLog.AddEventRec("付款[PaymentByShop_s]", string.Concat(new object[]
                {
                    shopId,
                    "|",
                    storeId,
                    "|",
                    storeName,
                    "|",
                    storeAddress,
                    "|",
                    storeUser,
                    "|",
                    storeTelephone,
                    "|",
                    userId,
                    "|",
                    userName,
                    "|",
                    userMobile,
                    "|",
                    posId,
                    "|",
                    dogId,
                    "|",
                    money,
                    "|",
                    EvtatixDefaultType
                }), true, "享钱支付");
                // Blank or whitespace types fall back to "0" so int.Parse below has a number. A
                // non-numeric value such as "a" still throws FormatException, which the catch
                // turns into return code 1.
                if (string.IsNullOrWhiteSpace(EvtatixDefaultType))
                {
                    EvtatixDefaultType = "0";
                }
                EvtatixPayModel evtatixPayModel = new EvtatixPayModel
                {
                    mid = shopId,
                    store_id = storeId,
                    store_name = storeName,
                    user_id = userId,
                    user_name = userName,
                    money = money,
                    shop_key = shopKey,
                    store_address = storeAddress,
                    store_user = storeUser,
                    store_telephone = storeTelephone,
                    user_mobile = userMobile,
                    pos_id = posId,
                    dog_id = dogId,
                    view_type = int.Parse(EvtatixDefaultType),
                    third_order_no = orderNo,
                    productType = posProductType,
                    erpVersion = posErpVersion
                };
                // A scan code switches the request to pay_type "1" and carries the code along.
                // With an empty or null scanCode, pay_type and scan_code keep the model's
                // defaults.
                if (!string.IsNullOrEmpty(scanCode))
                {
                    evtatixPayModel.pay_type = "1";
                    evtatixPayModel.scan_code = scanCode;
                }
                // View type "4" also sets screen_index to "2". The comparison is on the string, so
                // " 4" would parse to 4 for view_type but would not set screen_index.
                if (EvtatixDefaultType == "4")
                {
                    evtatixPayModel.screen_index = "2";
                }
                // The log line replaces every occurrence of shopKey in the JSON with asterisks.
                // The encrypted string sent to the native call still contains the real key.
                string payJson = JsonConvert.SerializeObject(evtatixPayModel);
                InterfaceLog.AddEventRec("付款[PaymentByShop_e]:Json:", EvtatixPayBLL.HideSecret(payJson, shopKey), false, "享钱支付");
                string encString = EvtatixPayBLL.GetEncString3(payJson);
                IntPtr outBuf = IntPtr.Zero;
                long outSize = 0L;
                int returnCode = LibEvtatixAPI.PaymentByShop_e(encString, ref outBuf, ref outSize);
                // The unmanaged reply must be copied into a managed string before FreeString
                // releases it. Reading outBuf after the free would read released memory. If outBuf
                // stays IntPtr.Zero, the copy is null.
                string encryptedResult = Marshal.PtrToStringAnsi(outBuf);
                LibEvtatixAPI.FreeString(outBuf);
                InterfaceLog.AddEventRec("付款[PaymentByShop_e]:Result:", returnCode.ToString() + "输出OutBuf加密字符串:" + encryptedResult + ",输出plSize:" + outSize.ToString(), false, "享钱支付");
                // Only code 0 is decrypted and parsed. Any other native code is returned as is and
                // leaves evtatixPayResult untouched, even if the native side wrote a buffer.
                if (returnCode == 0)
                {
                    string resultJson = EvtatixPayBLL.GetDecString2(encryptedResult);
                    InterfaceLog.AddEventRec("付款[PaymentByShop_e]:Result:", returnCode.ToString() + "解密加密字符串:" + resultJson, false, "享钱支付");
                    // GetDecString2 returns "" when decryption throws and null when the native
                    // helper gives no pointer. Both cases skip deserialization, so the method can
                    // return 0 with evtatixPayResult unchanged.
                    if (!string.IsNullOrEmpty(resultJson))
                    {
                        InterfaceLog.AddEventRec("付款[解析支付返回信息]:Result:", "开始反序列化", false, "享钱支付");
                        evtatixPayResult = JsonConvert.DeserializeObject<EvtatixLastPayResult>(resultJson);
                        InterfaceLog.AddEventRec("付款[解析支付返回信息]:Result:", "结束反序列化", false, "享钱支付");
                    }
                }
                result = returnCode;
            }
            catch (Exception ex)
            {
                InterfaceLog.AddEventRec("付款[PaymentByShop_s]错误", ex.Message, false, "享钱支付");
                // A managed exception is reported as 1, the same value ErrorInfos lists for a
                // cancelled payment. Callers cannot tell the two apart by the return code alone.
                result = 1;
            }
            return result;
        }

        /// <summary>
        /// Login to the native side. With no shop key it calls the plain shop entry point with
        /// positional strings. With a key it sends an encrypted EvtatixShopModel through Shop_e
        /// instead. posProductType and posErpVersion are only sent on the keyed path.
        /// </summary>
        public static int Shop(string shopId, string storeId, string storeName, string storeAddress, string storeUser, string storeTelephone, string userId, string userName, string shopkey, string userMobile, string posId, string dogId, string posProductType, string posErpVersion)
        {
            // The key is masked only when it has a value. An empty or null key is logged as is,
            // which leaves nothing secret in the log.
            InterfaceLog.AddEventRec("登录[Shop]", string.Concat(new string[]
            {
                "商户Id:",
                shopId,
                "|机构Id:",
                storeId,
                "|机构名称:",
                storeName,
                "|机构地址:",
                storeAddress,
                "|用户:",
                storeUser,
                "|用户电话:",
                storeTelephone,
                "|用户Id:",
                userId,
                "|用户名称:",
                userName,
                "|商户令牌:",
                (string.IsNullOrEmpty(shopkey) ? shopkey : "******"),
                "|用户手机:",
                userMobile,
                "|POS标识:",
                posId,
                "|加密狗标识:",
                dogId
            }), true, "享钱支付");
            int result;
            // The plain path has no exception handling here. A native failure raised as an
            // exception propagates to the caller, unlike in PaymentByShop_s.
            if (string.IsNullOrEmpty(shopkey))
            {
                int returnCode = LibEvtatixAPI.shop(shopId, storeId, storeName, storeAddress, storeUser, storeTelephone, userId, userName, userMobile, posId, dogId);
                InterfaceLog.AddEventRec("登录[Shop]Result:", returnCode.ToString(), false, "享钱支付");
                result = returnCode;
            }
            else
            {
                EvtatixShopModel evtatixShopModel = new EvtatixShopModel
                {
                    mid = shopId,
                    store_id = storeId,
                    store_name = storeName,
                    user_id = userId,
                    user_name = userName,
                    shop_key = shopkey,
                    store_address = storeAddress,
                    store_user = storeUser,
                    store_telephone = storeTelephone,
                    user_mobile = userMobile,
                    pos_id = posId,
                    dog_id = dogId,
                    productType = posProductType,
                    erpVersion = posErpVersion
                };
                string shopJson = JsonConvert.SerializeObject(evtatixShopModel);
                InterfaceLog.AddEventRec("登录[Shop_s]:Json:", EvtatixPayBLL.HideSecret(shopJson, shopkey), false, "享钱支付");
                // The JSON is encrypted just before the call, so the plain key never crosses the
                // native boundary in clear text on this path. If encryption fails, GetEncString3
                // yields "" and Shop_e receives an empty string.
                int returnCode = LibEvtatixAPI.Shop_e(EvtatixPayBLL.GetEncString3(shopJson));
                InterfaceLog.AddEventRec("登录[Shop_s]:Result:", returnCode.ToString(), false, "享钱支付");
                result = returnCode;
            }
            return result;
        }

        /// <summary>
        /// Reads the last payment result into a caller-sized byte buffer. On success it fills the
        /// order number, payment name and coupon amount, and stores the payer in openid. A missing
        /// order number or payment name, an unparsable reply, or any exception gives 1.
        /// </summary>
        public static int GetLastPayResult_s(long plSize, ref string evtatixId, ref string evtatixRealPayName, ref double yhAmount)
        {
            string resultJson = string.Empty;
            int result;
            try
            {
                // plSize must be at least 1. A value of 0 makes buffer[0] throw
                // IndexOutOfRangeException, which the catch turns into 1 without calling the
                // native function.
                byte[] buffer = new byte[plSize];
                // The first array element is passed by ref so the native side writes into the
                // managed buffer. plSize is passed by ref too, so the native call may change it.
                int returnCode = LibEvtatixAPI.GetLastPayResult_s(ref buffer[0], ref plSize);
                // The whole buffer is decoded with the system default code page. If the native
                // side writes fewer bytes than plSize, trailing zero bytes become '\0' characters
                // at the end of resultJson.
                resultJson = Encoding.Default.GetString(buffer);
                InterfaceLog.AddEventRec("获取上次支付金额[GetLastPayResult_s]:result:" + returnCode.ToString() + " 返回Json:", resultJson, false, "享钱支付");
                if (returnCode != 0)
                {
                    result = returnCode;
                }
                else
                {
                    EvtatixLastPayResult evtatixLastPayResult = new EvtatixLastPayResult();
                    evtatixLastPayResult = JsonConvert.DeserializeObject<EvtatixLastPayResult>(resultJson);
                    // A reply such as {"order_no":"","pay_name":"x"} deserializes but fails this
                    // check and returns 1. The ref outputs and openid then keep their previous
                    // values.
                    if (evtatixLastPayResult == null || string.IsNullOrEmpty(evtatixLastPayResult.order_no) || string.IsNullOrEmpty(evtatixLastPayResult.pay_name))
                    {
                        result = 1;
                    }
                    else
                    {
                        evtatixId = evtatixLastPayResult.order_no;
                        evtatixRealPayName = evtatixLastPayResult.pay_name;
                        // coupon_amount goes through VarToFloat rather than a direct parse, so its
                        // conversion rules (for example on empty text) are whatever that helper
                        // applies.
                        yhAmount = Quanerel.Core.BaseUtil.VarToFloat(evtatixLastPayResult.coupon_amount);
                        // openid is written only on this success path. A failed lookup leaves the
                        // previous payer in place.
                        EvtatixPayBLL.openid = evtatixLastPayResult.payer;
                        result = returnCode;
                    }
                }
            }
            catch (Exception ex)
            {
                InterfaceLog.AddEventRec("获取上次支付金额[GetLastPayResult_s]错误", ex.Message, false, "享钱支付");
                result = 1;
            }
            return result;
        }

        /// <summary>
        /// Checks a merchant id and key pair. Unlike Shop and PaymentByShop_s, the JSON is sent to
        /// the native call unencrypted. The key is masked in both log lines.
        /// </summary>
        public static int MidKeyCheck(string shopId, string shopkey)
        {
            InterfaceLog.AddEventRec("享钱密钥检测[MidKeyCheck]", "商户Id:" + shopId + "商户令牌:" + (string.IsNullOrEmpty(shopkey) ? shopkey : "******"), true, "享钱支付");
            string checkJson = JsonConvert.SerializeObject(new EvtatixCheckModel
            {
                mid = shopId,
                shop_key = shopkey
            });
            InterfaceLog.AddEventRec("享钱密钥检测[MidKeyCheck]:json:", EvtatixPayBLL.HideSecret(checkJson, shopkey), false, "享钱支付");
            int returnCode = LibEvtatixAPI.MidKeyCheck(checkJson);
            InterfaceLog.AddEventRec("享钱密钥检测[MidKeyCheck]:Result:", returnCode.ToString(), false, "享钱支付");
            return returnCode;
        }

        /// <summary>
        /// Releases the native library and returns its code. The log label reads as the login step,
        /// but the call is UnInit.
        /// </summary>
        public static int UnInit()
        {
            int returnCode = LibEvtatixAPI.UnInit();
            InterfaceLog.AddEventRec("释放[Shop]", returnCode.ToString(), false, "享钱支付");
            return returnCode;
        }

        /// <summary>
        /// Any nonzero native status counts as online. For example, both 1 and -1 return true.
        /// </summary>
        public static bool is_Internet()
        {
            return LibEvtatixAPI.net_status() != 0;
        }

        /// <summary>
        /// Sets a proxy host and port. The native call takes two further arguments, which are
        /// always passed as empty strings, so no proxy credentials can be set through this wrapper.
        /// </summary>
        public static int setProxy(string IP, int Port)
        {
            InterfaceLog.AddEventRec("代理[setProxy]", "Ip:" + IP + "|Port:" + Port.ToString(), true, "享钱支付");
            int returnCode = LibEvtatixAPI.setProxy(IP, Port, "", "");
            InterfaceLog.AddEventRec("代理[setProxy]", returnCode.ToString(), false, "享钱支付");
            return returnCode;
        }

        /// <summary>
        /// Refund by amount, order number, refund number and password. Only the amount is logged,
        /// which keeps the refund password out of the log.
        /// </summary>
        public static int refund2(string money, string orderNo, string refundNo, string password)
        {
            InterfaceLog.AddEventRec("退款[refund2]", "退款金额:" + money, true, "享钱支付");
            // money is parsed with float.Parse under the current culture, and no exception is
            // caught here. "12.50" works where the decimal point is ".", while bad text throws to
            // the caller. The value is also narrowed to float.
            int returnCode = LibEvtatixAPI.refund2(float.Parse(money), orderNo, refundNo, password);
            InterfaceLog.AddEventRec("退款[refund2]", returnCode.ToString(), false, "享钱支付");
            return returnCode;
        }

        /// <summary>
        /// Queries a refund by its refund number and returns the native code. No result payload is
        /// read back.
        /// </summary>
        public static int refund_query(string refundNo)
        {
            InterfaceLog.AddEventRec("退款查询[refund_query]", "退款单号:" + refundNo, true, "享钱支付");
            int returnCode = LibEvtatixAPI.refund_query(refundNo);
            InterfaceLog.AddEventRec("退款查询[refund_query]", returnCode.ToString(), false, "享钱支付");
            return returnCode;
        }

        /// <summary>
        /// Fetches the payment-method list. The native call gets an empty request string. On code 0
        /// the encrypted reply is copied, freed, and decrypted into json. On any other code json is
        /// left unchanged.
        /// </summary>
        public static int getPayList(ref string json)
        {
            IntPtr outBuf = IntPtr.Zero;
            long outSize = 0L;
            int returnCode = LibEvtatixAPI.GetPayList_e("", ref outBuf, ref outSize);
            int result;
            if (returnCode == 0)
            {
                string encryptedJson = Marshal.PtrToStringAnsi(outBuf);
                LibEvtatixAPI.FreeString(outBuf);
                json = EvtatixPayBLL.GetDecString2(encryptedJson);
                // json can be null when the native pointer is zero. ToString on it would then
                // throw NullReferenceException, which nothing in this method catches.
                InterfaceLog.AddEventRec("同步[GetPayList_e]", json.ToString(), false, "享钱支付");
                result = returnCode;
            }
            else
            {
                result = returnCode;
            }
            return result;
        }

        /// <summary>
        /// Older unencrypted payment call. The native side writes the online order number and
        /// payment name into two 1024-character StringBuilders, which are then copied to the ref
        /// outputs. A non-numeric EvtatixDefaultType throws FormatException to the caller.
        /// </summary>
        public static int Pay2(double money, string order_no, ref string order, ref string payName, string EvtatixDefaultType)
        {
            // 1024 is the buffer capacity the native call can see. Longer output than that cannot
            // be returned through these builders.
            StringBuilder orderBuilder = new StringBuilder(1024);
            StringBuilder payNameBuilder = new StringBuilder(1024);
            if (string.IsNullOrWhiteSpace(EvtatixDefaultType))
            {
                EvtatixDefaultType = "0";
            }
            // The builders are logged before the native call, so these two fields are always empty
            // in this entry.
            InterfaceLog.AddEventRec("付款[Pay2]", string.Concat(new string[]
            {
                "付款金额:",
                money.ToString(),
                "|POS发起单号:",
                order_no,
                "|",
                orderBuilder.ToString(),
                "|",
                payNameBuilder.ToString(),
                "|支付类型:",
                EvtatixDefaultType
            }), true, "享钱支付");
            // money is narrowed from double to float. Amounts with many significant digits can
            // lose precision on the way to the native side.
            int returnCode = LibEvtatixAPI.paymentEx((float)money, order_no, orderBuilder, payNameBuilder, int.Parse(EvtatixDefaultType));
            order = orderBuilder.ToString();
            payName = payNameBuilder.ToString();
            InterfaceLog.AddEventRec("付款[Pay2]", string.Concat(new string[]
            {
                returnCode.ToString(),
                "线上返回单号:",
                order,
                "返回支付方式:",
                payName
            }), false, "享钱支付");
            return returnCode;
        }

        /// <summary>
        /// Passes a key/value parameter to the native payment side unchanged. It does not log
        /// anything and does not catch exceptions.
        /// </summary>
        public static int payment_param(string Key, string Value)
        {
            return LibEvtatixAPI.payment_param(Key, Value);
        }

        /// <summary>
        /// Queries an order by the locally issued order number. Xddno only appears in the log and
        /// is not part of the request. The reply is decrypted and parsed into evtatixPayResult
        /// whether or not the native code is 0.
        /// </summary>
        public static int query(string orderNo, string Xddno, ref EvtatixQuerryResultReturnInfo evtatixPayResult)
        {
            InterfaceLog.AddEventRec("查询[QueryThird_e]", "线下发起单号:" + orderNo + "|享钱线上单号:" + Xddno, true, "享钱支付");
            IntPtr outBuf = IntPtr.Zero;
            long outSize = 0L;
            // The request JSON is built by concatenation. An orderNo containing a quote or
            // backslash is not escaped and yields invalid JSON before encryption.
            int returnCode = LibEvtatixAPI.QueryThird_e(EvtatixPayBLL.GetEncString3("{\"third_no\":\"" + orderNo + "\"}"), ref outBuf, ref outSize);
            string encryptedJson = Marshal.PtrToStringAnsi(outBuf);
            LibEvtatixAPI.FreeString(outBuf);
            string resultJson = EvtatixPayBLL.GetDecString2(encryptedJson);
            // An empty or failed decryption leaves evtatixPayResult as the caller passed it. The
            // method still returns the native code.
            if (!string.IsNullOrEmpty(resultJson))
            {
                evtatixPayResult = JsonConvert.DeserializeObject<EvtatixQuerryResultReturnInfo>(resultJson);
            }
            InterfaceLog.AddEventRec("查询[QueryThird_e]", "返回参数" + resultJson + "，返回值：" + returnCode.ToString(), false, "享钱支付");
            return returnCode;
        }

        /// <summary>
        /// Attaches the native floating assistant window to the given handle and returns the native
        /// code. Both the handle and the code are logged.
        /// </summary>
        public static int assistant(IntPtr wnd)
        {
            InterfaceLog.AddEventRec("初始化[assistant]", "窗口句柄：" + wnd.ToString(), true, "享钱支付");
            int returnCode = LibEvtatixAPI.assistant(wnd);
            InterfaceLog.AddEventRec("初始化[assistant]", returnCode.ToString(), false, "享钱支付");
            return returnCode;
        }

        /// <summary>
        /// Counterpart of assistant: removes the floating window. It takes no arguments and returns
        /// the native code.
        /// </summary>
        public static int unassistant()
        {
            InterfaceLog.AddEventRec("初始化[unassistant]", "卸载浮窗", true, "享钱支付");
            int returnCode = LibEvtatixAPI.unassistant();
            InterfaceLog.AddEventRec("初始化[unassistant]", returnCode.ToString(), false, "享钱支付");
            return returnCode;
        }

        /// <summary>
        /// Confirms a food order by id. returnCode starts at 1, so if the native call throws, the
        /// exception is swallowed without a log entry and 1 is returned.
        /// </summary>
        public static int food_comfirm(int orderId)
        {
            InterfaceLog.AddEventRec("初始化[food_comfirm]", "orderId:" + orderId.ToString(), true, "享钱支付");
            int returnCode = 1;
            try
            {
                returnCode = LibEvtatixAPI.food_confirm(orderId);
            }
            catch (Exception)
            {

            }
            InterfaceLog.AddEventRec("初始化[food_comfirm]", returnCode.ToString(), false, "享钱支付");
            return returnCode;
        }

        /// <summary>
        /// Uploads food data with a timeout and returns the native output pointer to the caller
        /// through szJsOut. This method only reads the pointer for logging and does not free it, so
        /// the caller must release it, for example with FreeString below.
        /// </summary>
        public static int SynFoodUpload(string szJsIn, int lQueryTimeOut, out IntPtr szJsOut)
        {
            InterfaceLog.AddEventRec("初始化[SynFoodUpload]", string.Concat(new string[]
            {
                "szJsIn:",
                szJsIn,
                "|lQueryTimeOut:",
                lQueryTimeOut.ToString()
            }), true, "享钱支付");
            int returnCode = LibEvtatixAPI.SynFoodUpload(szJsIn, lQueryTimeOut, out szJsOut);
            // Copies the output only to log it. If szJsOut is IntPtr.Zero, returnJson is null and
            // the log shows an empty value.
            string returnJson = Marshal.PtrToStringAnsi(szJsOut);
            InterfaceLog.AddEventRec("初始化[SynFoodUpload]", string.Concat(new string[]
            {
                "szJsOut:",
                szJsOut.ToString(),
                "|returnJson:",
                returnJson
            }), false, "享钱支付");
            return returnCode;
        }

        /// <summary>
        /// Logged wrapper over the native release call, for pointers handed out by methods such as
        /// SynFoodUpload. Passing a pointer that was already freed elsewhere in this class, for
        /// example in PaymentByShop_s, would release it twice.
        /// </summary>
        public static int FreeString(IntPtr sz)
        {
            InterfaceLog.AddEventRec("初始化[FreeString]", "sz:" + sz.ToString(), true, "享钱支付");
            int returnCode = LibEvtatixAPI.FreeString(sz);
            InterfaceLog.AddEventRec("初始化[FreeString]", returnCode.ToString(), false, "享钱支付");
            return returnCode;
        }

        /// <summary>
        /// First half of a two-step read: the native side reports in plSize the size the result
        /// will need. Callers then pass a size to GetLastTicketSupportListResult.
        /// </summary>
        public static int GetTicketSupportList_s(ref int plSize)
        {
            return LibEvtatixAPI.GetTicketSupportList_s(ref plSize);
        }

        public static int GetLastTicketSupportListResult(ref string json, int lMaxSize)
        {
            // The buffer is sized by lMaxSize. A value of 0 gives an empty array, and a negative
            // value throws OverflowException before the native call.
            byte[] buffer = new byte[lMaxSize];
            int lastTicketSupportListResult = LibEvtatixAPI.GetLastTicketSupportListResult(buffer, lMaxSize);
            // Decodes the whole buffer with the default code page. Bytes the native side did not
            // fill stay zero and appear as trailing '\0' characters in json.
            json = Encoding.Default.GetString(buffer);
            InterfaceLog.AddEventRec("团购券付款方式列表[tgqPayList]", json, false, "享钱支付");
            return lastTicketSupportListResult;
        }

        /// <summary>
        /// First step of the ticket-result read: plSize receives the size to pass to
        /// GetLastTicketResult.
        /// </summary>
        public static int Ticket_s(ref int plSize)
        {
            return LibEvtatixAPI.Ticket_s(ref plSize);
        }

        /// <summary>
        /// Second step of the ticket-result read. It fills a buffer of lMaxSize bytes and decodes
        /// all of it, so unused trailing bytes come back as '\0' characters, as in
        /// GetLastTicketSupportListResult.
        /// </summary>
        public static int GetLastTicketResult(ref string json, int lMaxSize)
        {
            byte[] buffer = new byte[lMaxSize];
            int lastTicketResult = LibEvtatixAPI.GetLastTicketResult(buffer, lMaxSize);
            json = Encoding.Default.GetString(buffer);
            InterfaceLog.AddEventRec("团购券付款信息[GetLastTicketResult]", json, false, "享钱支付");
            return lastTicketResult;
        }

        /// <summary>
        /// Verifies a file by asking a remote endpoint about its MD5 hash. A missing file returns
        /// false. An empty reply or any exception returns true. Otherwise it returns true when Code
        /// is not "0000" or Data is "1". errorMsg is never written.
        /// </summary>
        public static bool CheckSignValid(string file, ref string errorMsg)
        {
            bool result;
            try
            {
                if (!File.Exists(file))
                {
                    result = false;
                }
                else
                {
                    EvtatixInterfaceReturnInfo evtatixInterfaceReturnInfo = new EvtatixInterfaceReturnInfo();
                    // The file hash is sent in the URL together with a second MD5, taken over that
                    // hash followed by a fixed salt string, so the endpoint can check both values
                    // match.
                    string md5HashFromFile = CommonUtilBll.GetMD5HashFromFile(file);
                    string text = "YOUR_SIGN_SALT";
                    string encryKey = CommonUtilBll.MD5(md5HashFromFile + text);
                    string text2 = string.Format("https://{0}/api/Sundry/Process/CheckSignValid/{1}/{2}", "plugin.cloud.example", md5HashFromFile, encryKey);
                    InterfaceLog.AddEventRec("验证享钱控件合法性[CheckSignValid]", text2, false, "享钱支付");
                    // Synchronous HTTP GET with UTF-8 decoding. The calling thread blocks until
                    // the helper returns.
                    string urlForJson = CommonUtilBll.GetUrlForJson(text2, "utf-8");
                    InterfaceLog.AddEventRec("验证享钱控件合法性[CheckSignValid]结果", urlForJson, false, "享钱支付");
                    if (!string.IsNullOrEmpty(urlForJson))
                    {
                        evtatixInterfaceReturnInfo = JsonConvert.DeserializeObject<EvtatixInterfaceReturnInfo>(urlForJson);
                        // Worked cases: Code "0000" with Data "1" gives true, Code "0000" with
                        // Data "0" gives false, and Code "9999" gives true whatever Data holds. A
                        // reply of "null" deserializes to null, and reading Code then throws into
                        // the catch, which returns true.
                        result = (!"0000".Equals(evtatixInterfaceReturnInfo.Code) || "1".Equals(evtatixInterfaceReturnInfo.Data));
                    }
                    else
                    {
                        // An empty response is treated the same as a valid one.
                        result = true;
                    }
                }
            }
            catch (Exception ex)
            {
                InterfaceLog.AddEventRec("验证享钱控件合法性[CheckSignValid]错误", ex.Message, false, "享钱支付");
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Asks the native side whether it is in use. Only a native value of 1 gives true.
        /// </summary>
        public static bool IsUsing()
        {
            bool result;
            try
            {
                result = (LibEvtatixAPI.IsUsing() == 1);
            }
            catch (Exception ex)
            {
                InterfaceLog.AddEventRec("IsUsing错误", ex.Message, false, "享钱支付");
                // When the native call throws, for example because the library cannot be loaded,
                // the method reports true rather than false.
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Fetches a download address from a remote endpoint. It returns Data only when the reply
        /// parses, Code is "0000" and Data is nonempty. Every other outcome, including exceptions,
        /// returns "".
        /// </summary>
        public static string GetEvtatixDownLoadAddress()
        {
            string result;
            try
            {
                EvtatixDownLoadResult evtatixDownLoadResult = new EvtatixDownLoadResult();
                string url = string.Format("https://{0}/api/Sundry/Process/GetDownLoadUrl/{1}/{2}", "plugin.cloud.example", "2.6.0.12", "YOUR_APP_KEY");
                InterfaceLog.AddEventRec("获取享钱动态库下载地址[GetEvtatixDoenLoadAddress]开始", "", false, "享钱支付");
                string urlForJson = CommonUtilBll.GetUrlForJson(url, "utf-8");
                InterfaceLog.AddEventRec("获取享钱动态库下载地址[GetEvtatixDoenLoadAddress]结果", urlForJson, false, "享钱支付");
                // An empty or null HTTP reply deserializes to null, which the check below turns
                // into "".
                evtatixDownLoadResult = JsonConvert.DeserializeObject<EvtatixDownLoadResult>(urlForJson);
                if (evtatixDownLoadResult != null && "0000".Equals(evtatixDownLoadResult.Code) && !string.IsNullOrEmpty(evtatixDownLoadResult.Data))
                {
                    result = evtatixDownLoadResult.Data;
                }
                else
                {
                    result = "";
                }
            }
            catch (Exception)
            {
                result = "";
            }
            return result;
        }

        /// <summary>
        /// Initializes the separate HTTP helper library and returns its native code. It is paired
        /// with EvtatixHttpUnInit.
        /// </summary>
        public static long EvtatixHttpInit()
        {
            long returnCode = LibEvtatixHttpHelpApi.Init();
            InterfaceLog.AddEventRec("EvtatixHttpInit", returnCode.ToString(), false, "享钱支付");
            return returnCode;
        }

        /// <summary>
        /// Releases the HTTP helper library that EvtatixHttpInit initialized and returns its native
        /// code.
        /// </summary>
        public static long EvtatixHttpUnInit()
        {
            long returnCode = LibEvtatixHttpHelpApi.UnInit();
            InterfaceLog.AddEventRec("EvtatixHttpUnInit", returnCode.ToString(), false, "享钱支付");
            return returnCode;
        }

        /// <summary>
        /// Forwards a window handle and a capture type to the HTTP helper. dwType is passed through
        /// without checks.
        /// </summary>
        public static long EvtatixHttpSetWindowCap(IntPtr hWnd, int dwType)
        {
            long returnCode = LibEvtatixHttpHelpApi.SetWindowCap(hWnd, dwType);
            InterfaceLog.AddEventRec("SetWindowCap", returnCode.ToString(), false, "享钱支付");
            return returnCode;
        }

        /// <summary>
        /// Requests an order status with plain JSON from erpInfo. The returned string is not
        /// decrypted, unlike most replies in this class. It returns "" when the native side reports
        /// size 0 or an exception occurs. The native return code is only logged.
        /// </summary>
        public static string GetOrderStatus(EvtatixGetPaymentInfo erpInfo)
        {
            string result;
            try
            {
                IntPtr outBuf = IntPtr.Zero;
                ulong outSize = 0uL;
                int orderStatus = LibEvtatixAPI.GetOrderStatus(JsonConvert.SerializeObject(erpInfo), ref outBuf, ref outSize);
                InterfaceLog.AddEventRec("GetOrderStatus", orderStatus.ToString(), false, "享钱支付");
                string statusJson = string.Empty;
                // The pointer is read and freed only when a nonzero size comes back. A zero size
                // with a non-null pointer is neither read nor freed here.
                if (outSize != 0uL)
                {
                    statusJson = Marshal.PtrToStringAnsi(outBuf);
                    LibEvtatixAPI.FreeString(outBuf);
                }
                result = statusJson;
            }
            catch (Exception ex)
            {
                InterfaceLog.AddEventRec("GetOrderStatus错误", ex.Message, false, "享钱支付");
                result = string.Empty;
            }
            return result;
        }

        /// <summary>
        /// Sends ERP connection info to the native side. It copies erpInfo into the extended model,
        /// overrides the client fields, encrypts the JSON and returns true only on native code 0.
        /// Exceptions give false.
        /// </summary>
        public static bool InitErpInfoEx_e(EvtatixGetErpInfo erpInfo)
        {
            bool result;
            try
            {
                int returnCode = 0;
                // Serializing and then deserializing copies every matching property into the
                // extended type. Properties with no JSON counterpart keep their defaults.
                EvtatixGetErpInfoEX evtatixGetErpInfoEX = (EvtatixGetErpInfoEX)JsonConvert.DeserializeObject(JsonConvert.SerializeObject(erpInfo), typeof(EvtatixGetErpInfoEX));
                evtatixGetErpInfoEX.dbAddr = EvtatixPayBLL.GetLocalIp();
                evtatixGetErpInfoEX.erpClientType = "1";
                // These connection fields are always sent empty, whatever erpInfo held.
                evtatixGetErpInfoEX.dbPort = "";
                evtatixGetErpInfoEX.dbUserId = "";
                evtatixGetErpInfoEX.dbPassword = "";
                evtatixGetErpInfoEX.dbInitialCatalog = "";
                evtatixGetErpInfoEX.dbInstanceName = "";
                returnCode = LibEvtatixAPI.InitErpInfo_e(EvtatixPayBLL.GetEncString3(JsonConvert.SerializeObject(evtatixGetErpInfoEX)));
                InterfaceLog.AddEventRec("InitErpInfoEx_e", returnCode.ToString(), false, "享钱支付");
                result = (returnCode == 0);
            }
            catch (Exception ex)
            {
                InterfaceLog.AddEventRec("InitErpInfoEx_e", ex.Message, false, "享钱支付");
                result = false;
            }
            return result;
        }

        private static string GetLocalIp()
        {
            string result = "127.0.0.1";
            try
            {
                foreach (IPAddress iPAddress in Dns.GetHostAddresses(Dns.GetHostName()))
                {
                    // The order of Dns.GetHostAddresses decides which address wins on a machine
                    // with several IPv4 adapters. Only the first one is kept.
                    if (iPAddress.AddressFamily == AddressFamily.InterNetwork)
                    {
                        result = iPAddress.ToString();
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                InterfaceLog.AddEventRec("GetLocalIp错误", ex.Message, false, "享钱支付");
            }
            return result;
        }

        /// <summary>
        /// Forwards a secondary-screen command to the native side. The output pointer and size go
        /// back to the caller unread and unfreed here, so the caller owns releasing the buffer.
        /// </summary>
        public static int SubMonitorControl(int lCtrlType, string szParam, ref IntPtr pOutBuf, ref ulong pnOutSize)
        {
            InterfaceLog.AddEventRec("操作享钱副屏[SubMonitorControl]", string.Concat(new object[]
            {
                "lCtrlType:",
                lCtrlType.ToString(),
                "   szParam:",
                szParam
            }), false, "享钱支付");
            int returnCode = LibEvtatixAPI.SubMonitorControl(lCtrlType, szParam, ref pOutBuf, ref pnOutSize);
            InterfaceLog.AddEventRec("操作享钱副屏[SubMonitorControl]", returnCode.ToString(), false, "享钱支付");
            return returnCode;
        }

        /// <summary>
        /// Requests face-payment user info. As with SubMonitorControl, the caller receives the raw
        /// output pointer and size and must read and release them.
        /// </summary>
        public static int GetWxFaceUserInfo(string szInParams, ref IntPtr pOutBuf, ref ulong pnOutSize)
        {
            InterfaceLog.AddEventRec("操作享钱副屏[GetWxFaceUserInfo]", " szInParams:" + szInParams, false, "享钱支付");
            int returnCode = LibEvtatixAPI.GetWxFaceUserInfo(szInParams, ref pOutBuf, ref pnOutSize);
            InterfaceLog.AddEventRec("操作享钱副屏[GetWxFaceUserInfo]", returnCode.ToString(), false, "享钱支付");
            return returnCode;
        }

        /// <summary>
        /// Filters the caller's payment methods by the native ERP payment-way reply. Without a
        /// usable reply, or when payModelLimit is not 1, all of paymentList is returned. With the
        /// limit on, only allowed methods plus the fixed codes V, W, X and YY are kept, then
        /// duplicates are removed.
        /// </summary>
        public static List<Payment> GetERPPayWay(List<Payment> paymentList, ref ERPSwitchDtoData erpSwitchdto)
        {
            ERPPayWayData eRPPayWayData = new ERPPayWayData();
            List<Payment> erpUserPayment = new List<Payment>();
            try
            {
                IntPtr outBuf = IntPtr.Zero;
                ulong outSize = 0uL;
                // The native return code is only logged. The decision below depends on whether any
                // output was returned, not on this value.
                long erpPayWayEx = LibEvtatixAPI.GetERPPayWayEx(ref outBuf, ref outSize);
                InterfaceLog.AddEventRec("GetERPPayWay", erpPayWayEx.ToString(), false, "享钱支付");
                string encryptedJson = string.Empty;
                // A zero size means no reply, so the full list is passed through and erpSwitchdto
                // is left as the caller passed it.
                if (outSize != 0uL)
                {
                    encryptedJson = Marshal.PtrToStringAnsi(outBuf);
                    LibEvtatixAPI.FreeString(outBuf);
                    InterfaceLog.AddEventRec("GetERPPayWay", "返回信息：" + encryptedJson, false, "享钱支付");
                    string decString = EvtatixPayBLL.GetDecString2(encryptedJson);
                    // Ids that are always appended when the limit is on. Entries are compared
                    // against the trimmed Payment Id.
                    List<string> paylist = new List<string>
                    {
                        "V",
                        "W",
                        "X",
                        "YY"
                    };
                    ERPPayWayResult eRPPayWayResult = JsonConvert.DeserializeObject<ERPPayWayResult>(decString);
                    // erpSwitchdto is written only when the decrypted reply parses with code 0.
                    // That includes the case where the reply's erpSwitchDTO is null and overwrites
                    // the caller's value.
                    if (eRPPayWayResult != null && eRPPayWayResult.code == 0)
                    {
                        eRPPayWayData = eRPPayWayResult.data;
                        erpSwitchdto = eRPPayWayData.erpSwitchDTO;
                        // Only entries marked illegalVisual == 1 add payments. A null
                        // paymentModeControlsDTOList, or a null Name or Id in paymentList, throws
                        // into the catch.
                        if (erpSwitchdto != null && erpSwitchdto.payModelLimit == 1)
                        {
                            (from x in eRPPayWayData.paymentModeControlsDTOList
                             where x.illegalVisual == 1
                             select x).ToList<PaymentModeControlsDTOList>().ForEach(delegate (PaymentModeControlsDTOList t)
                             {
                                 // Code "1" selects by name rather than Id: every payment whose
                                 // Name contains the given text is added.
                                 if (t.erpPaymentCode == "1")
                                 {
                                     erpUserPayment.AddRange(from x in paymentList
                                                             where x.Name.Contains("享钱")
                                                             select x);
                                 }
                                 else if (t.erpPaymentCode == "E")
                                 {
                                     // The test is "E".Contains(id), so an Id of "E" matches, and
                                     // so does an Id that trims to "", since any string contains
                                     // the empty string.
                                     erpUserPayment.AddRange(from x in paymentList
                                                             where "E".Contains(x.Id.Trim())
                                                             select x);
                                 }
                                 else
                                 {
                                     // All other codes match the trimmed Id exactly. For example,
                                     // a code " 3 " selects a payment with Id "3 ".
                                     erpUserPayment.AddRange(from x in paymentList
                                                             where x.Id.Trim() == t.erpPaymentCode.Trim()
                                                             select x);
                                 }
                             }
                            );
                            erpUserPayment.AddRange(from x in paymentList
                                                    where paylist.Contains(x.Id.Trim())
                                                    select x);
                        }
                        else
                        {
                            // With no limit, every payment is kept. Duplicates inside paymentList
                            // are still collapsed by the Distinct step below.
                            erpUserPayment.AddRange(paymentList);
                        }
                    }
                    else
                    {
                        erpUserPayment.AddRange(paymentList);
                    }
                }
                else
                {
                    erpUserPayment.AddRange(paymentList);
                }
            }
            catch (Exception ex)
            {
                // On an exception the partly built list is dropped and the caller's own list
                // object is used. Distinct below then makes a new list from it, or the method
                // returns null if paymentList was null.
                erpUserPayment.Clear();
                erpUserPayment = paymentList;
                InterfaceLog.AddEventRec("GetERPPayWay", ex.Message, false, "享钱支付");
            }
            if (erpUserPayment != null)
            {
                // Distinct uses Payment's equality. The same method added by two rules, for
                // example a named payment that also has Id "V", appears only once.
                erpUserPayment = erpUserPayment.Distinct<Payment>().ToList<Payment>();
            }
            return erpUserPayment;
        }

        /// <summary>
        /// Generic encrypted command call: both the command and the input are encrypted, sent with
        /// a timeout argument of 10000, and the reply is decrypted into returnJson. Exceptions give
        /// "" and 1.
        /// </summary>
        public static int RegApiTrans(string szCmd, string szIn, out string returnJson)
        {
            int result;
            try
            {
                IntPtr outBuf = IntPtr.Zero;
                InterfaceLog.AddEventRec("RegApiTrans", "设置参数：", true, "享钱支付");
                string encString = EvtatixPayBLL.GetEncString3(szCmd);
                string encString2 = EvtatixPayBLL.GetEncString3(szIn);
                // The native call does not report a size this code uses. The reply length comes
                // from the terminating zero found by PtrToStringAnsi.
                int returnCode = LibEvtatixAPI.RegApiTrans_e(encString, encString2, 10000, out outBuf, out int outSize);
                // Copy before free: the managed string must exist before FreeString releases
                // outBuf on the next line.
                string encryptedJson = Marshal.PtrToStringAnsi(outBuf);
                LibEvtatixAPI.FreeString(outBuf);
                returnJson = EvtatixPayBLL.GetDecString2(encryptedJson);
                InterfaceLog.AddEventRec("RegApiTrans_e", "returnJson:" + returnJson, false, "享钱支付");
                InterfaceLog.AddEventRec("RegApiTrans_e", returnCode.ToString(), false, "享钱支付");
                result = returnCode;
            }
            catch (Exception ex)
            {
                InterfaceLog.AddEventRec("获取[RegApiTrans]数据错误", ex.Message, false, "享钱支付");
                returnJson = "";
                result = 1;
            }
            return result;
        }

        /// <summary>
        /// Encrypts a string with the native helper and returns its ANSI result. It returns "" if
        /// the helper throws, and null if the helper yields a zero pointer.
        /// </summary>
        public static string GetEncString3(string encString)
        {
            string result = "";
            try
            {
                IntPtr zero = IntPtr.Zero;
                uint num = 0u;
                // The helper allocates the output, so it must be released with its own FreeMemory
                // after copying, not with FreeString.
                kmEncHelpApi.EncString3(encString, out zero, out num);
                result = Marshal.PtrToStringAnsi(zero);
                InterfaceLog.AddEventRec("GetEncString3", "加密返回信息：" + result, false, "享钱支付");
                kmEncHelpApi.FreeMemory(zero);
            }
            catch (Exception)
            {
                // The failure log records only the input length, not its content, because the
                // input can hold a shop key in plain text.
                InterfaceLog.AddEventRec("GetDecString2", "请求参数长度：" + (encString == null ? 0 : encString.Length).ToString() + "返回信息：" + result, false, "享钱支付");
            }
            return result;
        }

        /// <summary>
        /// Decrypts a string with the native helper. A null input returns "" without calling it,
        /// and an exception also yields "", so callers treat an empty result as "nothing to parse".
        /// </summary>
        public static string GetDecString2(string decString)
        {
            string result = "";
            if (decString == null)
            {
                InterfaceLog.AddEventRec("GetDecString2", "请求参数decString：为null", false, "");
            }
            else
            {
                try
                {
                    IntPtr zero = IntPtr.Zero;
                    uint num = 0u;
                    kmEncHelpApi.DecString2(decString, out zero, out num);
                    // The decrypted text is copied before FreeMemory releases the helper's buffer.
                    // A zero pointer yields null here, which callers' IsNullOrEmpty checks also
                    // reject.
                    result = Marshal.PtrToStringAnsi(zero);
                    InterfaceLog.AddEventRec("DecString2", "加密返回信息：" + result, false, "享钱支付");
                    kmEncHelpApi.FreeMemory(zero);
                }
                catch (Exception)
                {
                    InterfaceLog.AddEventRec("GetDecString2", "请求参数：" + decString + "返回信息：" + result, false, "享钱支付");
                }
            }
            return result;
        }

        /// <summary>
        /// Masks a secret inside text that is about to be logged. If either value is null or empty,
        /// text is returned unchanged, so an empty key masks nothing.
        /// </summary>
        private static string HideSecret(string text, string secret)
        {
            if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(secret))
            {
                return text;
            }
            // Every occurrence is replaced. For example, with secret "k1", the text
            // {"shop_key":"k1"} becomes {"shop_key":"******"}.
            return text.Replace(secret, "******");
        }
    }
}
