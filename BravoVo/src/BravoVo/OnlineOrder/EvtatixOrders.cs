/*
 * Pulls takeout orders for a time window and replays them into the POS as sales and returns. One
 * shared instance comes from GetInstance. GetEvtatixOrders blocks overlapping runs and calls
 * GetEvtatixOrdersList. That method picks the window from its arguments or from a saved setting
 * and fetches the orders page by page through QueryHisOrders. It then passes each order to
 * runEvtatixRetail and then to runEvtatixReturnRetail. Pages arrive as files in the folder at
 * OrderQueryPath, and the window end is saved afterward so the next run without arguments
 * continues from it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;
using Newtonsoft.Json;

namespace BravoVo.OnlineOrder
{
    public class EvtatixOrders
    {
        /// <summary>
        /// Private so that instances come only from GetInstance.
        /// </summary>
        private EvtatixOrders()
        {

        }

        /// <summary>
        /// Lock taken only while the single instance is first created.
        /// </summary>
        private static volatile object obj = new object();

        private static EvtatixOrders _evtatixOrders = null;

        /// <summary>
        /// Double-checked creation: the outer check skips the lock once the instance exists, and
        /// the inner check stops a thread that waited on the lock from creating a second instance.
        /// </summary>
        public static EvtatixOrders GetInstance()
        {
            if (_evtatixOrders == null)
            {
                lock (obj)
                {
                    if (_evtatixOrders == null)
                    {
                        _evtatixOrders = new EvtatixOrders();
                    }
                }
            }
            return _evtatixOrders;
        }
        /// <summary>
        /// True while a sync is running on this instance; only GetEvtatixOrders reads and sets it.
        /// </summary>
        private bool isRun = false;
        /// <summary>
        /// 获取享点点外卖订单，并同步到POS
        /// </summary>
        /// <param name="dateBegin">开始时间</param>
        /// <param name="dateEnd">结束时间</param>
        /// <returns></returns>
        public int GetEvtatixOrders(string dateBegin = "", string dateEnd = "")
        {
            // A call that arrives while a sync is under way returns 0 at once instead of starting
            // a second pass over the same window.
            if (isRun)
            {
                return 0;
            }
            isRun = true;
            try
            {
                return GetEvtatixOrdersList(dateBegin, dateEnd);
            }
            finally
            {
                // Cleared in finally so that an exception from the sync does not leave the flag
                // set and turn every later call into a 0.
                isRun = false;
            }
        }
        private int GetEvtatixOrdersList(string dateBegin = "", string dateEnd = "")
        {
            // When offline or takeout is disabled, the method returns 0 before any window is
            // computed, so the saved end is not moved.
            if (!BravoVo.MenuSetting.MainMenuForm.isInternet)
            {
                DorraVik.InterfaceLog.AddEventRec("断网无法同步外卖订单", "断网无法同步外卖订单", true, "外卖订单");
                return 0;
            }
            if (!BravoVo.MenuSetting.MainMenuForm.EvtatixTakeOut)
            {
                DorraVik.InterfaceLog.AddEventRec("未启用外卖平台", "未启用外卖平台", true, "外卖订单");
                return 0;
            }
            DateTime dtBegin = new DateTime();
            if (Quanerel.Core.BaseUtil.IsEmpty(dateBegin))
            {
                var syshisdate = BravoVo.App_Code.BufferList.GetSysSettingById("AutoEvtatixOnlineOrder_QueryHisOrders_Date").Value;
                // The saved end is reused as the begin when it is from today or yesterday, so the
                // first run of a day also fetches the orders between it and midnight. When nothing
                // is saved, or it is older, the query starts at 00:00:00 today.
                if (Quanerel.Core.BaseUtil.IsEmpty(syshisdate) || Quanerel.Core.BaseUtil.VarToDate(syshisdate).Date < DateTime.Now.Date.AddDays(-1))
                {
                    dtBegin = Quanerel.Core.BaseUtil.VarToDate(DateTime.Now.ToString("yyyy-MM-dd") + " 00:00:00");
                }
                else
                {
                    dtBegin = Quanerel.Core.BaseUtil.VarToDate(syshisdate);
                }
            }
            else
            {
                // An explicit begin is used as given, and the saved setting is then left unchanged
                // below.
                dtBegin = Quanerel.Core.BaseUtil.VarToDate(dateBegin);
            }
            // The default end is ten minutes and one second before now, cut to whole seconds by
            // the format; for example, at 14:30:45.7 the end becomes 14:20:44.
            DateTime dtEnd = Quanerel.Core.BaseUtil.IsEmpty(dateEnd) ?
                            Quanerel.Core.BaseUtil.VarToDate(DateTime.Now.AddMinutes(-10).AddSeconds(-1).ToString("yyyy-MM-dd HH:mm:ss")) :
                            Quanerel.Core.BaseUtil.VarToDate(dateEnd);
            bool queryFailed;
            List<JalnoVo.EVTATIXRetail> xddrs = QueryHisOrders(dtBegin, dtEnd, out queryFailed);
            int orderCount = 0;
            if (xddrs != null)
            {
                for (int j = 0; j < xddrs.Count; j++)
                {
                    bool settleok = false;
                    JalnoVo.EVTATIXRetail item = xddrs[j];
                    // Each order is offered first as a sale and then as a return. The count rises
                    // once per order when either handler reports work, so an order handled both
                    // ways counts once.
                    settleok = runEvtatixRetail(item);
                    bool breturnok;
                    breturnok = runEvtatixReturnRetail(item);
                    if (settleok || breturnok)
                    {
                        orderCount++;
                    }
                }
            }
            // Only runs with no explicit begin move the saved window, and only when the query did
            // not fail: a failed window is queried again on the next run.
            if (Quanerel.Core.BaseUtil.IsEmpty(dateBegin) && !queryFailed)
            {
                // Stored as text to the second; the branch above reads it back as the next begin.
                BravoVo.App_Code.BufferList.UpdateSessting(
                    "AutoEvtatixOnlineOrder_QueryHisOrders_Date", dtEnd.ToString("yyyy-MM-dd HH:mm:ss")
                    , true, "", "", "", false);
            }
            return orderCount;
        }
        private bool runEvtatixRetail(JalnoVo.EVTATIXRetail xddretail)
        {
            bool update_v = false;
            // An order with id 0 is skipped and reports false.
            if (xddretail != null && xddretail.id != 0)
            {
                string orderID = xddretail.id.ToString();
                //检测是否存在
                List<JalnoVo.EVTATIXRetail> listEvtatixRetail = new DorraVik.EvtatixRetailBLL().GetEvtatixRetailList("", orderID);
                // The local lookup by order id comes first; the server is asked only when nothing
                // is found locally.
                if (listEvtatixRetail == null || listEvtatixRetail.Count == 0)
                {
                    bool blEsit = false;
                    if (BravoVo.MenuSetting.MainMenuForm.isInternet)
                    {
                        CybeLix.Client.ClientApi clientApi = new CybeLix.Client.ClientApi();
                        // When offline, blEsit stays false and the order is saved on the strength
                        // of the local check alone.
                        blEsit = clientApi.IsExistEvtatixRetail(orderID);
                    }
                    
                    if (!blEsit)
                    {
                        // Set before the save, so the order counts as handled even when the
                        // conversion below throws and only a message is shown.
                        update_v = true;
                        xddretail.OfflineMemo = "手动同步外卖订单"; //离线备注
                        // The raw platform order is stored before it is converted into a retail
                        // record and uploaded.
                        BravoVo.RetailPos.RetailPages.SaveXDDretail(xddretail);
                        try
                        {
                            BravoVo.RetailPos.RetailPages.SaveAndUploadRetail(
                              BravoVo.RetailPos.RetailPages.EVTATIXToRetail(xddretail));
                        }
                        catch (Exception ex)
                        {
                            // Both the localized and the English text of the empty-sequence
                            // exception message are replaced with one product-not-found text
                            // before it is shown.
                            string msg = ex.Message.Replace("序列不包含任何元素", "商品不存在。").Replace("Sequence contains no elements", "商品不存在。");
                            MessageHelper.ShowInfo(msg, null);
                        }
                    }
                }
            }
            return update_v;
        }
        private bool runEvtatixReturnRetail(JalnoVo.EVTATIXRetail xddretail)
        {
            bool update_v = false;
            // Only orders with status 9 or 11, or with a refund that has an id, are handled as
            // returns; any other order returns false without any call.
            if (xddretail != null && xddretail.id != null && (xddretail.status == 9 || xddretail.status == 11 || (xddretail.orderRefundVo != null && xddretail.orderRefundVo.id != null)))
            {
                string sellid = "";
                JalnoVo.Retail retail = new JalnoVo.Retail();
                if (xddretail.orderRefundVo != null && xddretail.orderRefundVo.id != null)
                {
                    // A refund id already recorded locally, or on the server when online, stops
                    // the method here, so one refund is not applied twice.
                    if (new DorraVik.EvtatixReturnRetailBLL().ExistEvtatixReturnRetail(xddretail.orderRefundVo.id))
                    {
                        return update_v;
                    }
                    if (BravoVo.MenuSetting.MainMenuForm.isInternet)
                    {
                        CybeLix.Client.ClientApi clientApi = new CybeLix.Client.ClientApi();
                        if (clientApi.IsExistEvtatixReturnRetail(xddretail.orderRefundVo.id))
                        {
                            return update_v;
                        }
                    }
                }
                if (BravoVo.MenuSetting.MainMenuForm.isInternet)
                {
                    CybeLix.Client.ClientApi clientApi = new CybeLix.Client.ClientApi();
                    string returnStatus = clientApi.GetEvtatixReturnFlag(xddretail.id.ToString());
                    // A server return flag of "2", the same value written below for a non-partial
                    // return, ends the method with false.
                    if (returnStatus == "2")
                    {
                        return update_v;
                    }
                }
                // Type "1" with food details builds a partial return from the refund, while status
                // 9 or 11 or refund type "2" builds a return of the whole order by id. If neither
                // matches, retail stays the empty Retail created above.
                if (xddretail.orderRefundVo != null && xddretail.orderRefundVo.foodDetail != null && xddretail.orderRefundVo.type == "1")
                {
                    retail = BravoVo.RetailPos.RetailPages.GetReturnRetail_Part1(xddretail, out sellid);
                }
                else if (xddretail.status == 9 || xddretail.status == 11 || (xddretail.orderRefundVo != null && xddretail.orderRefundVo.type == "2"))
                {
                    retail = BravoVo.RetailPos.RetailPages.GetReturnRetailEntity(xddretail.id.ToString(), out sellid);
                }
                try
                {
                    // Flag "1" with the absolute refund money is sent for a partial return,
                    // otherwise "2" with 0. For example, a refund money of -12.5 is sent as 12.5,
                    // and a null money sends 0.
                    string returnFlag = "2";
                    double evtatixReturnMoney = 0;
                    if (xddretail.orderRefundVo != null && xddretail.orderRefundVo.foodDetail != null && xddretail.orderRefundVo.type == "1")
                    {
                        returnFlag = "1";
                        if (xddretail != null && xddretail.id != null && xddretail.orderRefundVo != null && xddretail.orderRefundVo.id != null)
                        {
                            if (xddretail.orderRefundVo.money == null)
                            {
                                evtatixReturnMoney = 0;
                            }
                            else
                            {
                                evtatixReturnMoney = Math.Abs((double)xddretail.orderRefundVo.money.Value);
                            }
                        }
                    }
                    CybeLix.Client.ClientApi clientApi = new CybeLix.Client.ClientApi();
                    // The flag is updated before any return record is saved; if this throws, the
                    // failure is logged and nothing further is saved.
                    clientApi.UpdateEvtatixReturnFlag(xddretail.id.ToString(), returnFlag, evtatixReturnMoney);
                }
                catch (Exception ex)
                {
                    DorraVik.InterfaceLog.AddEventRec("修改外卖订单退货状态失败", "外卖单号:" + xddretail.id + ex.Message, true, "享钱取消订单");
                    return update_v;
                }
                // Orders with a refund id also save and upload the refund record. A throw, result
                // 0 or result 2 is logged and ends the method with false.
                if (xddretail != null && xddretail.id != null && xddretail.orderRefundVo != null && xddretail.orderRefundVo.id != null)
                {
                    int iResult = 0;
                    try
                    {
                        iResult = BravoVo.RetailPos.RetailPages.SaveAndUploadEVTATIXReturnRetail(xddretail);
                    }
                    catch (Exception ex)
                    {
                        DorraVik.InterfaceLog.AddEventRec("保存上传数据失败", "外卖单号:" + xddretail.id + "，id:" + xddretail.id + "," + ex.Message, true, "享钱取消订单");
                        return update_v;
                    }
                    if (iResult == 0)
                    {
                        DorraVik.InterfaceLog.AddEventRec("上传退货数据失败", "外卖单号:" + xddretail.id + "，id:" + xddretail.id, true, "享钱取消订单");
                        return update_v;
                    }
                    if (iResult == 2)
                    {
                        DorraVik.InterfaceLog.AddEventRec("部分退货数据已存在", "外卖单号:" + xddretail.id + "，id:" + xddretail.id, true, "享钱取消订单");
                        return update_v;
                    }
                }
                // A sellid of "4" set by the builders above ends the method without saving the
                // return retail.
                if (sellid == "4")
                {
                    return update_v;
                }
                // Only a retail with an Id is saved. update_v is set first, so a throw from the
                // save is logged and the method still reports true.
                if (retail != null && retail.Id != null)
                {
                    try
                    {
                        update_v = true;
                        BravoVo.RetailPos.RetailPages.SaveAndUploadRetail(retail);
                    }
                    catch (Exception ex)
                    {
                        DorraVik.InterfaceLog.AddEventRec("外卖订单退订失败", ex.Message, true, "享钱取消订单");
                    }
                }
            }
            return update_v;
        }

        /// <summary>
        /// 得到历史订单信息
        /// </summary>
        /// <param name="dtBegin"></param>
        /// <param name="dtEnd"></param>
        /// <returns></returns>
        private static List<JalnoVo.EVTATIXRetail> QueryHisOrders(DateTime dtBegin, DateTime dtEnd, out bool queryFailed)
        {
            // Pages of 10 are fetched until the call fails, no file is produced, the file is
            // empty, or a page has no results. The result is null when the first page yields
            // nothing, and the caller checks for that. queryFailed tells a failed call or a
            // throw from the end of the orders.
            queryFailed = false;
            var pageSize = 10;
            var pageIndex = 1;
            // The folder is created when absent so that the query has somewhere to write its page
            // files.
            var sw = new DirectoryInfo(OrderQueryPath);
            if (!sw.Exists)
            {
                Directory.CreateDirectory(OrderQueryPath);
            }
            List<JalnoVo.EVTATIXRetail> xddrs = null;
            DorraVik.InterfaceLog.AddEventRec("查询外卖订单"
                , string.Format("得到历史订单信息[QueryHisOrders]，开始时间：{0}，结束时间：{1}", dtBegin, dtEnd), true, "外卖订单");
            while (true)
            {
                // pageIndex++ puts the current index in the request and leaves the incremented
                // value for the file name below.
                var request = new
                {
                    pageIndex = pageIndex++,
                    loadCount = pageSize,
                    beginDate = dtBegin.ToString("yyyy-MM-dd HH:mm:ss"),
                    endDate = dtEnd.ToString("yyyy-MM-dd HH:mm:ss"),
                };
                try
                {
                    // On the first pass the request asks for page 1 while the file is named with
                    // 2, for example Hisdata_20240101_20240101_2.txt for a one-day window.
                    var fileName = Path.Combine(OrderQueryPath, string.Format("Hisdata_{0}_{1}_{2}.txt", dtBegin.ToString("yyyyMMdd"), dtEnd.ToString("yyyyMMdd"), pageIndex));
                    // The query writes one page to fileName and returns a code, and any code other
                    // than 0 is logged as a failure.
                    var queryResult = DorraVik.LibEvtatixAPI.food_his_query_file(JsonConvert.SerializeObject(request), fileName);
                    if (queryResult != 0)
                    {
                        DorraVik.InterfaceLog.AddEventRec("查询外卖订单"
                            , string.Format("查询外卖订单异常【{0}】，请求参数：{1}", queryResult, JsonConvert.SerializeObject(request)), true, "外卖订单");
                        queryFailed = true;
                        break;
                    }
                    if (!File.Exists(fileName))
                    {
                        break;
                    }
                    var result = string.Empty;
                    using (var sr = new FileStream(fileName, FileMode.Open))
                    {
                        // The page file is decoded as GB2312.
                        using (StreamReader msr = new StreamReader(sr, Encoding.GetEncoding("gb2312")))//不希望任何乱码发生
                        {
                            result = msr.ReadToEnd();
                        }
                    }
                    if (string.IsNullOrEmpty(result))
                    {
                        break;
                    }
                    DorraVik.InterfaceLog.AddEventRec("查询外卖订单"
                        , string.Format("订单文件:{0},内容：{1}", fileName, result)
                        , true, "外卖订单");
                    JalnoVo.QuerOrderData model = BravoVo.RetailPos.RetailPages.JsonToObject<JalnoVo.QuerOrderData>(result);
                    if (model == null || model.data == null || model.data.results == null || model.data.results.Count == 0)
                    {
                        // The file of an empty page is deleted before the loop ends.
                        File.Delete(fileName);
                        break;
                    }
                    // The list is created only when a page has results, which is why the method
                    // returns null when the first page yields nothing.
                    if (xddrs == null) xddrs = new List<JalnoVo.EVTATIXRetail>();
                    xddrs.AddRange(model.data.results);
                    File.Delete(fileName);
                }
                catch (Exception ex)
                {
                    DorraVik.InterfaceLog.AddEventRec("查询外卖订单", ex.Message, true, "外卖订单");
                    queryFailed = true;
                    break;
                }
            }
            DorraVik.InterfaceLog.AddEventRec("查询外卖订单", string.Format("得到历史订单信息[QueryHisOrders]结束"), true, "外卖订单");
            return xddrs;
        }

        /// <summary>
        /// Folder under the application's start directory where QueryHisOrders exchanges page
        /// files; it is static and shared by every run.
        /// </summary>
        public static string OrderQueryPath = Path.Combine(Application.StartupPath, "xddorderHis");

    }
}
