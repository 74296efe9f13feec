/*
 * Drives a display device on a COM port through LibKmQwAPI. OpenForeFaceCom opens the port, the
 * display methods push JSON messages with QW_AsynWriteData, and CloseForeFaceCom closes it, so
 * writes assume the port is already open. Each pushed message carries a tag naming its kind and a
 * random field built from the current time as hhmmssfff; for example, 2:05:07.123 PM gives
 * "020507123". Most methods swallow exceptions and return 1 whatever happens. ForeFaceItem returns
 * 0 on failure, OpenComFaceTest and SendText rethrow, and OpenVipFaceSwiping has no handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using Quanerel.Core;
using JalnoVo;
using Newtonsoft.Json;

namespace DorraVik
{
    /// <summary>
    /// 青蛙通信
    /// </summary>
    public class KmQwCommBLL
    {
        /// <summary>
        /// 打开通信
        /// </summary>
        /// <param name="ComStr">通信口</param>
        /// <returns></returns>
        public static bool OpenForeFaceCom(string ComStr,out string msg)
        {
            // Tries to open the port up to five times with no pause between attempts, and only a
            // return of 0 from QW_OpenCom counts as success. A nonzero return and an exception
            // each use up one attempt. After five failures msg names the port.
            int attemptsLeft = 5;
            while (attemptsLeft > 0)
            {
                try
                {
                    if (LibKmQwAPI.QW_OpenCom(ComStr) == 0)
                    {
                        msg = string.Empty;
                        return true;
                    }
                    attemptsLeft--;
                }
                catch (Exception)
                {
                    attemptsLeft--;
                    msg = ComStr + "青蛙串口通信开启失败。";
                }
            }
            msg = ComStr + "青蛙串口通信开启失败。";
            return false;
        }
        /// <summary>
        /// 关闭通信
        /// </summary>
        /// <returns></returns>
        public static int CloseForeFaceCom()
        {
            // Starts at 1 so that an exception from the close call is reported as 1; otherwise the
            // library's return value passes through.
            int result = 1;
            try
            {
                result = LibKmQwAPI.QW_CloseCom();
            }
            catch (Exception)
            {

            }
            return result;
        }

        /// <summary>
        /// 启动登记后台端口
        /// </summary>
        /// <param name="HWND"></param>
        /// <returns></returns>
        public static int ForeFaceRegisterNotify(IntPtr HWND)
        {
            int result = 1;
            try
            {
                // Both names are registered against the same window handle with the value 4888.
                // The result stays 1 even if registration throws, so callers cannot detect
                // failure.
                LibKmQwAPI.RegisterNotify("hyjg", HWND, 4888);
                LibKmQwAPI.RegisterNotify("qwxz", HWND, 4888);
                return result;
            }
            catch (Exception)
            {

            }
            return result;
        }

        /// <summary>
        /// 注销登记后台端口
        /// </summary>
        /// <returns></returns>
        public static int ForeFaceUnRegisterNotify()
        {
            int result = 1;
            try
            {
                // Unregisters the same two names that ForeFaceRegisterNotify registers; failures
                // are ignored and 1 is returned.
                LibKmQwAPI.UnRegisterNotify("hyjg");
                LibKmQwAPI.UnRegisterNotify("qwxz");
                return result;
            }
            catch (Exception)
            {

            }
            return result;
        }

        /// <summary>
        /// 商品销售信息
        /// </summary>
        /// <param name="vip">会员</param>
        /// <param name="itemList">商品数据集</param>
        /// <param name="DiscountAmt">折扣金额</param>
        /// <param name="RetailSumAmt">零售额</param>
        public static int ForeFaceItem(FroeVip vip, List<FroeItem> itemList, string DiscountAmt, string RetailSumAmt)
        {
            int result = 1;
            try
            {

                // vip is dereferenced here, so a null vip throws, nothing is sent, and the method
                // returns 0. DiscountAmt and RetailSumAmt go into the message as the given
                // strings.
                FroeResultItem itemResult = new FroeResultItem() { 
                    status = "0",
                    tag = "spxx",
                    random = DateTime.Now.ToString("hhmmssfff"),
                    message = "商品销售信息成功",
                    result = new FroeResultVip()
                     {
                         preamt = DiscountAmt,
                         payamt = RetailSumAmt,
                         vipno = vip.vipcardno,
                         viptel = vip.mobile,
                         itemList = itemList
                     }
                };
                LibKmQwAPI.QW_AsynWriteData(JsonConvert.SerializeObject(itemResult));
                return result;
            }
            catch (Exception)
            {
                result = 0;
            }
            return result;

        }

        /// <summary>
        /// 商品销售信息
        /// </summary>
        /// <param name="vip">会员</param>
        /// <param name="list">商品数据集</param>
        /// <param name="PayAmt">実売額</param>
        public static int ForeFaceItemPayment(Vip vip, List<RetailEntry> list,double PayAmt)
        {
            int result = 1;
            try
            {
                FroeResultItem itemResult = new FroeResultItem();
                itemResult.status = "0";
                itemResult.tag = "zfzt";
                itemResult.random = DateTime.Now.ToString("hhmmssfff");
                itemResult.message = "商品销售信息成功";
                // The discount is summed per line as (OriginalPrice - ActualPrice) * ActualQty: a
                // line listed at 10, sold for 8 with quantity 3, adds 6. A line sold above its
                // original price lowers the total.
                double preamt = list.Sum(x => (x.OriginalPrice - x.ActualPrice) * x.ActualQty);
                itemResult.result = new FroeResultVip()
                {
                    preamt = preamt.ToString(),
                    payamt = PayAmt.ToString(),
                    vipno = vip.Id,
                    viptel = vip.Mobile
                };
                List<FroeItem> itemList = new List<FroeItem>();
                foreach (var item in list)
                {
                    FroeItem itemContent = new FroeItem();
                    itemContent.itemname = item.ItemName;
                    itemContent.qnty = item.ActualQty;
                    itemContent.unit = string.IsNullOrEmpty(item.UnitName) ? "" : item.UnitName;
                    itemContent.salemoney = BaseUtil.VarToStr(item.SubAmt);
                    // A line is flagged 惠 only when it is sold below its original price; otherwise
                    // it is flagged 无.
                    itemContent.benefit = item.ActualPrice < item.OriginalPrice ? "惠" : "无";
                    itemList.Add(itemContent);
                }
                // The item list is attached after the loop. A null vip or list throws before
                // sending, and unlike ForeFaceItem this method still returns 1.
                itemResult.result.itemList = itemList;
                LibKmQwAPI.QW_AsynWriteData(JsonConvert.SerializeObject(itemResult));
                return result;
            }
            catch (Exception)
            {
            }
            return result;
        }


        /// <summary>
        /// 青蛙机付款返回信息
        /// </summary>
        /// <param name="State"></param>
        /// <param name="PayList"></param>
        /// <returns></returns>
        public static int ForeFacePayment(bool State, List<RetailPay> PayList)
        {
            int result = 1;
            try
            {
                // State picks the message: true sends zfcg with one entry per payment, and false
                // sends zfsb carrying only tag and random.
                if (State)
                {
                  
                    List<FroePayment> list = new List<FroePayment>();
                    // A null or empty PayList still sends zfcg, with an empty list. paycode is
                    // never set, so it serializes as null under Newtonsoft's default settings.
                    if (PayList != null && PayList.Count > 0)
                    {
                        foreach(var item in PayList) 
                        {
                            FroePayment FroePay = new FroePayment();
                            FroePay.payname = item.PayWayName;
                            FroePay.payamount = item.PayAmt.ToString();
                            list.Add(FroePay);
                        }
                    }
                    ForeReturnPayment lfc = new ForeReturnPayment();
                    lfc.tag = "zfcg";
                    lfc.random = DateTime.Now.ToString("hhmmssfff");
                    lfc.list = list;
                    LibKmQwAPI.QW_AsynWriteData(JsonConvert.SerializeObject(lfc));
                }
                else
                {
                    LibKmQwAPI.QW_AsynWriteData("{\"tag\":\"zfsb\",\"random\":\"" + DateTime.Now.ToString("hhmmssfff") + "\"}");
                }
                return result;
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// 青蛙机重置
        /// </summary>
        /// <returns></returns>
        public static int ForeFaceReset()
        {
            int result = 1;
            try
            {
                // Sends the reset message; write failures are ignored.
                LibKmQwAPI.QW_AsynWriteData("{\"tag\":\"reset\",\"random\":\"" + DateTime.Now.ToString("hhmmssfff") + "\"}");
                return result;
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// 清除显示界面
        /// </summary>
        /// <returns></returns>
        public static int ClearFaceItem(FroeVip vip)
        {
            int result = 1;
            try
            {
                List<FroeItem> t = new List<FroeItem>();
                // Clears the display by sending an item message with no lines and both amounts
                // "0". ForeFaceItem's return value is ignored, so a null vip still yields 1 here.
                ForeFaceItem(vip, t, "0", "0");
                return result;
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// 机器连接测试
        /// </summary>
        /// <param name="ComName"></param>
        /// <returns></returns>
        public static bool OpenComFaceTest(string ComName)
        {
            bool success = false;
            long strLen = 0;
            int lnRes = 0;
            // Sends a fixed probe whose random value is the constant "2". On a 0 result the port
            // is closed at once and true is returned; any other result returns false without
            // closing.
            string jsonstr = "{\"tag\":\"shyk\",\"random\":\"2\"}";
            try
            {
                if (LibKmQwAPI.QW_TestCom(ComName, jsonstr, ref strLen, ref lnRes) == 0)
                {
                    LibKmQwAPI.QW_CloseCom();
                    success = true;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return success;
        }

        /// <summary>
        /// 线程打开会员扫描
        /// </summary>
        public static void OpenVipFaceSwiping()
        {
            // Unlike its neighbours this call has no try block, so a failure in the library call
            // reaches the caller.
            LibKmQwAPI.QW_AsynWriteData("{\"tag\":\"shyk\",\"random\":\"" + DateTime.Now.ToString("hhmmssfff") + "\"}");
        }

        /// <summary>
        /// 询问收银员是否需要会员支付
        /// </summary>
        /// <returns></returns>
        public static int UseVipPaymentTip()
        {
            int result = 1;
            try
            {
                LibKmQwAPI.QW_AsynWriteData("{\"tag\":\"hyts\",\"random\":\"" + DateTime.Now.ToString("hhmmssfff") + "\"}");
                return result;
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// 关闭是否需要会员使用提示
        /// </summary>
        /// <returns></returns>
        public static int CloseVipPaymentTip(string IsUse)
        {
            int result = 1;
            try
            {
                // IsUse is passed through unchanged in the psxz message.
                LibKmQwAPI.QW_AsynWriteData(JsonConvert.SerializeObject(new VipPayResult()
                {
                    tag = "psxz",
                    random = DateTime.Now.ToString("hhmmssfff"),
                    isUse = IsUse
                }));
                return result;
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// 文本信息发送
        /// </summary>
        /// <returns></returns>
        public static string SendText(string Text)
        {
            string T_JsonStr = "{\"tag\":\"shyk\",\"random\":\"" + DateTime.Now.ToString("hhmmssfff") + "\"}";
            IntPtr ip = IntPtr.Zero;
            int lnLen = 0;
            // The port name is fixed as COM5 rather than taken from a parameter.
            LibKmQwAPI.QW_OpenCom("COM5");
            try
            {
                // Writes the message and waits, passing 2 to the library call, which fills ip with
                // a pointer to the reply and lnLen with its length.
                LibKmQwAPI.QW_WriteDataAndWaitRes(T_JsonStr, ref ip, ref lnLen, 2);
                // The copy buffer is sized from the ANSI string length at ip. QW_StringCopy then
                // fills it, and the unmanaged reply buffer is released with QW_FreeData.
                int len = Marshal.PtrToStringAnsi(ip).Length;
                byte[] retCode = new byte[len];
                LibKmQwAPI.QW_StringCopy(ref retCode[0], ref len, ip, lnLen);
                string retMsg = System.Text.Encoding.Default.GetString(retCode);
                LibKmQwAPI.QW_FreeData(ip);
                LibKmQwAPI.QW_CloseCom();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            LibKmQwAPI.QW_CloseCom();

            // Returns JsonConvert.ToString(""), which is the JSON literal of an empty string, a
            // pair of quote marks.
            return JsonConvert.ToString("");
        }
    }
}
