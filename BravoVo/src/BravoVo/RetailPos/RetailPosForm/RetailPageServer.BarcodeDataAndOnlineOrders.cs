/*
 * Turns POS sale lines into price or weight label codes and appends them as tab-separated rows to
 * a GB2312 text file for a label-printing tool, counts scanned entries to spot rapid input, and
 * handles online mall orders. For label printing, SaveSheetBracodePrintData first stores a code in
 * each item's ResultCode13 and then asks GetSheetYbBarcodePrintStr for the rows, so the code must
 * be set before the rows are built. For online orders, AutomaticToOrder accepts and prints pending
 * orders and plays a fixed sound, while AutoOnLineOrderDo only fetches order counts and lets
 * PlaySync play one sound per sheet type that has orders. Sounds play on thread-pool threads, and
 * label changes are marshalled back to the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PriroVex;
using System.Windows.Forms;
using System.Threading;
using System.Drawing.Printing;
using System.IO;
using CybeLix;
using Quanerel.Core;

using JalnoVo;
using DorraVik;
using BravoVo.UserControls;
using VelleVel;
using BravoVo.UserControls.RetailPos;
using PelroTor;
using Factoty_PayUnionPay;
using System.Windows.Forms.VisualStyles;
using BravoVo.App_Code;
namespace BravoVo.RetailPos.RetailPosForm
{
    public partial class RetailPageServer
    {
        public static string UnionPayPrintFilename = "";
        /// <summary>
        /// The methods below take a parameter with the same name, which hides this static field
        /// inside them.
        /// </summary>
        public static BravoVo.UserControls.Btn.HotKeyButton onLineObj = null;
        private static System.Random rand = new System.Random();

        /// <summary>
        /// 配送单新增打印标签数据
        /// </summary>
        /// <param name="listPrint">需要保存的实体集合</param>
        /// <returns></returns>
        public bool SaveSheetBracodePrintData(List<ItemSellDetailEntry> listPrint)
        {
            FileStream fileStream = null;
            StreamWriter sWriter = null;
            try
            {
                #region 保存Txt
                //读取存放路径
                string  sPath = "";
                // The file goes in the tool's registry directory with the "km_barcode_print" part
                // cut out of the path, so it ends up in the folder above the tool when the path
                // ends in that folder name.
                sPath = ReadRegPriceTagToolDir().Replace(@"km_barcode_print", "") + "barcode.txt";

                // Append mode keeps rows from earlier calls, so the file grows until something
                // else clears it.
                if (!File.Exists(sPath))
                {
                    fileStream = new FileStream(sPath, FileMode.Create, FileAccess.Write);
                }
                else
                {
                    fileStream = new FileStream(sPath, FileMode.Append, FileAccess.Write);
                }
                // The label tool reads Chinese item names, so the rows are written in GB2312, not
                // UTF-8.
                sWriter = new System.IO.StreamWriter(fileStream, Encoding.GetEncoding("GB2312"));



                // The settings give the number of price decimals (default 2), the leading tag
                // (default "22") and the label kind ("0", the default, means a price label; any
                // other value means a weight label).
                int iPriceDecimal = BaseUtil.VarToInt(BufferList.GetSysSettingById("Fresh_Money_Decimal").Value, 2);
                string sTag = BaseUtil.VarToStr(BufferList.GetSysSettingById("Fresh_BarCode_Mark").Value, "22");
                string isWeigthed = BaseUtil.VarToStr(BufferList.GetSysSettingById("Fresh_13ScalesCode_Flag").Value, "0");
               
                foreach (ItemSellDetailEntry item in listPrint)
                {
                    string PriceTag = string.Empty;

                    var barcode = BaseUtil.VarToStr(item.ItemBarcode).Trim();

                    var _qty = BaseUtil.VarToFloat(item.ItemQuantity, 3);

                    // Amount is price times quantity, both rounded first: price 12.50 and quantity
                    // 2 give 25.00.
                    double _Amount = BaseUtil.VarToFloat(BaseUtil.VarToFloat(item.ItemSellprice, 2) * _qty, 2);

                    PriceTag += sTag + barcode;//写入22+条码

                    //称重标识为0的格式是：价格标签
                    if (isWeigthed.Equals("0"))
                    {
                        //写入金额

                        int vAmount = Convert.ToInt32(_Amount * System.Math.Pow(10,iPriceDecimal));

                        string qty = vAmount.ToString().PadLeft(5, '0');
                        PriceTag += qty.Substring(0, 5) + "0";

                    }
                    else//否则为重量标签
                    {
                        // Weight label: the quantity goes to grams, so 1.25 becomes 1250, padded
                        // to "01250", and a "0" is added.
                        string _iQty = (_qty * 1000).ToString().PadLeft(5, '0').Substring(0, 5);
                        PriceTag += _iQty + "0";
                    }
               
                    // GetSheetYbBarcodePrintStr reads this field, so the loop must finish before
                    // the rows are built.
                    item.ResultCode13 = PriceTag;
                }

                string str = string.Empty;
                // The rows are built from the same list, so each row carries the ResultCode13 set
                // just above.
                str = GetSheetYbBarcodePrintStr(listPrint);
                sWriter.Write(str);
                sWriter.Flush();
                sWriter.Close();
                fileStream.Close();

                Share.Log("成功保存需要打印标签的商品数据！", true);
                #endregion
            }
            catch (Exception ex)
            {
                // Only the stream is closed here. The counter is kept across calls and is not
                // reset in this method.
                if (fileStream != null)
                {
                    fileStream.Close();
                }
                iCount++;
                LogRecorder.AddExceptionRec("第" + iCount.ToString() + "次保存需要打印标签的商品数据失败",
                    "SaveBarcodePrintData", "", ex.Message,
                    ex, "");
                // Retries once after one second, only when the counter has just reached 1. Later
                // failures are logged but not retried, and the recursive call's result is ignored.
                if (iCount == 1) //失败后重试一次
                {
                    System.Threading.Thread.Sleep(1000);
                    SaveSheetBracodePrintData(listPrint);
                }
            }

            return true;

        }

        /// <summary>
        /// 生成配送单需要打印标签的数据
        /// </summary>
        /// <param name="list">保存的集合</param>
        public string GetSheetYbBarcodePrintStr(List<ItemSellDetailEntry> list)
        {
            StringBuilder strbBarCodes = new StringBuilder();

            // The total count goes into the numbering column as "count-position". For three items
            // the lines are numbered "3-1", "3-2" and "3-3".
            int totalQty = list.Count;
            int siglemaxqty = 1;

            if (list != null && list.Count > 0)
            {
                foreach (ItemSellDetailEntry item in list)
                {
                    // The first column is always "1", one label copy per line, whatever the item
                    // quantity. The real quantity is written near the end.
                    string qty = "1\t";//数量
                    double price = BaseUtil.VarToFloat(item.ItemSellprice, 2);
                    
                    string pilianqty = BaseUtil.VarToStr(BaseUtil.VarToFloat(item.ItemQuantity, 3));
                    string total = BaseUtil.VarToStr(BaseUtil.VarToFloat(price * item.ItemQuantity,2));
                    // Items with valuation flag "1" are priced by weight, so their unit is printed
                    // as kg. The six price columns all repeat the rounded sell price. The expiry
                    // date is today plus the shelf-life days, or empty when the shelf life is zero
                    // or less.
                    strbBarCodes.AppendLine(qty +
                        BaseUtil.VarToStr(item.ItemId) + "\t" +//ID
                        BaseUtil.VarToStr(item.ResultCode13) + "\t" +//条码
                        BaseUtil.VarToStr(item.ItemName) + "\t" +//品名
                        BaseUtil.VarToStr("1".Equals(item.ValuationFlag) ? "kg" : item.UnitName) + "\t" +//单位
                        BaseUtil.VarToStr(BaseUtil.VarToFloat(item.ItemSellprice, 2)) + "\t" +//价格
                        BaseUtil.VarToStr(BaseUtil.VarToFloat(item.ItemSellprice, 2)) + "\t" +//金额
                        BaseUtil.VarToStr(BaseUtil.VarToFloat(item.ItemSellprice, 2)) + "\t" +//价格1
                        BaseUtil.VarToStr(BaseUtil.VarToFloat(item.ItemSellprice, 2)) + "\t" +//价格2
                        BaseUtil.VarToStr(BaseUtil.VarToFloat(item.ItemSellprice, 2)) + "\t" +//在牌价格
                        BaseUtil.VarToStr(BaseUtil.VarToFloat(item.ItemSellprice, 2)) + "\t" +//原始价格
                        BaseUtil.VarToStr(item.ItemClsId) + "\t" +//小类编号
                        BaseUtil.VarToStr(item.Size) + "\t" +//规格尺寸
                        BaseUtil.VarToStr("") + "\t" + //特殊标记
                        BaseUtil.VarToStr(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")) + "\t" + //更新时间
                        BaseUtil.VarToStr("") + "\t" + //更新人
                        BaseUtil.VarToStr("") + "\t" + //操作员
                        (BaseUtil.VarToInt(item.ShelfLife) <= 0 ? "" : DateTime.Now.AddDays(BaseUtil.VarToInt(item.ShelfLife)).ToString("yyyy-MM-dd")) + "\t" + //到期时间
                        BaseUtil.VarToStr("") + "\t" + //计划价
                        BaseUtil.VarToStr(item.SubName) + "\t" + //小类拼音
                        BaseUtil.VarToStr("") + "\t" + //大类拼音
                        BaseUtil.VarToStr("") + "\t" + //电子秤编码
                        BaseUtil.VarToStr("") + "\t" + //毛利率
                        BaseUtil.VarToStr("") + "\t" + //零售价
                        BaseUtil.VarToStr("") + "\t" + //扩展一
                        BaseUtil.VarToStr("") + "\t" + //扩展SKUID
                        BaseUtil.VarToStr("") + "\t" +
                        BaseUtil.VarToStr("") + "\t" +
                        BaseUtil.VarToStr(item.ShelfLife) + "\t" + //保质期
                        BaseUtil.VarToStr(item.ItemBrandId) + "\t" + //品牌编号
                        BaseUtil.VarToStr("") + "\t" + //上次售价
                        BaseUtil.VarToStr("") + "\t" + //产地
                        BaseUtil.VarToStr(item.ItemBrandName) + "\t" + //品牌
                        BaseUtil.VarToStr("") + "\t" + //负责人
                        BaseUtil.VarToStr(item.ItemClsName) + "\t" + //商品类别
                        BaseUtil.VarToStr("") + "\t" +//一品多码
                        BaseUtil.VarToStr("") + "\t" + //扩展SKU大类名称
                        BaseUtil.VarToStr("") + "\t" + //扩展SKU中类名称
                        BaseUtil.VarToStr("") + "\t" + //扩展SKU小类名称
                        BaseUtil.VarToStr("") + "\t" + //扩展SKU品牌名称
                        BaseUtil.VarToStr(totalQty + "-" + siglemaxqty) + "\t" + //编号
                        BaseUtil.VarToStr("") + "\t" + //外部编码
                        BaseUtil.VarToStr("") + "\t" + //售价原价
                        BaseUtil.VarToStr("") + "\t" + //扩展SKU商品规格
                        BaseUtil.VarToStr("") + "\t" + //PC成本
                        BaseUtil.VarToStr("") + "\t" + //PC供应商
                        pilianqty  + "\t" + //批连数量
                       total  //总额金额
                        );
                    // Moves to the next 1-based position used in the numbering column.
                    ++siglemaxqty;
                }
            }

            return strbBarCodes.ToString();
        }

        /// <summary>
        /// 统计商品销售条数
        /// </summary>
        public void GetSheetItemCount(string inputTxt)
        {
            //计算总条数
            BufferList.SheetItemCount++;
            //计算快速输入条数
            if ((DateTime.Now - BufferList.lastTime).TotalMilliseconds <= 1000 && BufferList.LastInputTxt != inputTxt)
            {
                    BufferList.SheetErrorCount++;
            }
                // The time and text are updated on every call, so each input is compared only with
                // the one just before it.
                BufferList.lastTime = DateTime.Now;
                BufferList.LastInputTxt = inputTxt;
        }

        /// <summary>
        /// Shows the bulletin window modally, so the caller waits until it is closed.
        /// </summary>
        public void openMessage()
        {
            Bulletin.BulletinMain messageDLG = new BravoVo.Bulletin.BulletinMain();
            messageDLG.ShowDialog();
        }
        /// <summary>
        /// Promotion settings as plain properties. This file does not read or fill them.
        /// </summary>
        public class PromotionModel
        {
            public string Id { get; set; }
            public double ShresholdAmt { get; set; }
            public string MultiplicateFlag { get; set; }
            public string PromotionFun { get; set; }
            public string PromotionWayStr { get; set; }
            public string PromotionAmtFlag { get; set; }
            public int ProfitAmt { get; set; }
            public string GiftTicketClsId { get; set; }
            public string GiftValidPeriodFlag { get; set; }
            public string GiftBeginDate { get; set; }
            public string GiftEndDate { get; set; }
            public double GiftValidDays { get; set; }
            public int GiftBeginValidDays { get; set; }
            public DateTime ApproveDate { get; set; }
        }
        /// <summary>
        /// Day and month limits per promotion for member customers, also only declared here.
        /// </summary>
        public class PromotionVipLimitEntity
        {
            public string PromotionId { get; set; }
            public int DayLimit { get; set; }
            public int MonthLimit { get; set; }
        }

        #region 商城接单
        //商城自动接单
        public static void AutomaticToOrder(BravoVo.UserControls.Btn.HotKeyButton onLineObj)
        {
            try
            {
                //查询订单
                CybeLix.OnlineClient client = new CybeLix.OnlineClient();
                DeliveryNList = client.GetOnlineOrderList(User.posBranchId);
                if (DeliveryNList != null && DeliveryNList.Count > 0)
                {
                    int errorCount = 0;
                    foreach (CybeLix.OnLineOrder item in DeliveryNList)
                    {
                        WXInterfaceReturnInfo info = new WXInterfaceReturnInfo();
                        // The external order status is set first. If this fails, the local status
                        // update and printing are skipped for this order.
                        info = DorraVik.WXPayBLL.UpdateOrderStatus(item.Id, "1", "");
                        if (info.resultBool)
                        {
                            CybeLix.UpdateOnlineStatusRequest request = new CybeLix.UpdateOnlineStatusRequest();
                            request.Ids = item.Id;
                            request.Flag = "1";
                            // The local status record carries the current duty time, POS, storage
                            // and operator, so the accepted order is tied to this till and shift.
                            request.DutyTime = App_Code._SysSetting.DutyTime;
                            request.PosId = User.posId;
                            request.BranchMo = User.posStorageId;
                            request.OperId = User.userId;
                            if (client.UpdateOnlineStatus(request))
                            {
                                VELTELIX.print.PosPrint posprint = new VELTELIX.print.PosPrint();
                                // The order is turned into print data first, and the next line
                                // prints whatever the print object holds.
                                posprint.RetailOnLineOrderEntryToXml(item, false, "");
                                VELTELIX.print.FactoryPrint.GetPrintObj("").ExecPrint(true, false);//接单完打印
                                Share.Log("自动接单微商城订单成功", true);
                                AutoPlaySync(onLineObj);
                            }
                        }
                        else
                        {
                            // Only the first failed order in a batch shows a message box and
                            // writes a log, so one bad batch does not open a dialog for every
                            // order.
                            if (errorCount == 0)
                            {
                                MessageHelper.ShowInfo(info.Message, null);
                                Share.Log("自动接单微商城订单失败-" + info.Message, true);
                            }
                            errorCount++;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageHelper.ShowError(ex.Message);
                Share.Log("自动接单微商城订单异常-" + ex.Message, true);
            }
        }

        /// <summary>
        /// 自动订单查询
        /// </summary>
        public static void AutoOnLineOrderDo(BravoVo.UserControls.Btn.HotKeyButton onLineObj)
        {

            string beginDate = "2000-01-01 00:00:00";
            JalnoVo.SysSetting ss_model = BufferList.GetSysSettingById("onLineOperdate");
            if (ss_model != null && !string.IsNullOrEmpty(ss_model.Id))
            {
                beginDate = BaseUtil.VarToDate(ss_model.Value).ToString("yyyy-MM-dd HH:mm:ss");

            }
            List<CybeLix.OnLineSheetType> list = new CybeLix.OnlineClient().GetOnlineOrder(User.posBranchId, beginDate);
            PlaySync(onLineObj, list);
        }

        //声音提醒
        private static void PlaySync(BravoVo.UserControls.Btn.HotKeyButton onLineObj, List<CybeLix.OnLineSheetType> data)
        {

            var lst = data.GroupBy(m => m.SheetType);
            foreach (var item in lst)
            {
                if (item.Count(m => m.Total > 0) != 0)
                {
                    // The lambda captures this iteration's group. In C# 5 and later each foreach
                    // iteration gets its own variable, so each job sees its own key.
                    ThreadPool.QueueUserWorkItem((o) =>
                    {
                        System.Media.SoundPlayer player = new System.Media.SoundPlayer();
                        try
                        {
                            player.SoundLocation = Application.StartupPath + "//" + WebMallType.GetName(item.Key) + ".wav";
                            if (onLineObj != null)
                            {
                                // On a pool thread, InvokeRequired is normally true, so the label
                                // is hidden through Invoke on the UI thread and the sound plays to
                                // the end on this thread before finally stops it.
                                if (onLineObj.InvokeRequired)
                                {
                                    onLineObj.labInfo.Invoke(new Action(() =>
                                    {

                                        onLineObj.labInfo.Visible = false;
                                    }));
                                    player.LoadAsync();
                                    player.PlaySync();
                                }
                                else
                                {
                                    onLineObj.labInfo.Visible = false;
                                    player.Load();
                                    player.Play();
                                }
                            }
                            else
                            {
                                player.Load();
                                player.Play();
                            }
                        }
                        catch (Exception ex)
                        {
                            // Errors are logged and shown but are not passed on, because nothing
                            // on the pool thread would catch them.
                            Share.Log("订单声音提醒出现异常。" + ex.Message, false);
                            MessageHelper.ShowInfo("订单声音提醒出现异常:" + ex.Message.ToString(), null);
                        }
                        finally
                        {
                            player.Stop();
                            player.Dispose();
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Plays the fixed "new order auto-accepted" sound on a pool thread and hides the button's
        /// info label. It follows the same threading steps as PlaySync but without grouping.
        /// </summary>
        private static void AutoPlaySync(BravoVo.UserControls.Btn.HotKeyButton onLineObj)
        {
            ThreadPool.QueueUserWorkItem((o) =>
            {
                System.Media.SoundPlayer player = new System.Media.SoundPlayer();
                try
                {
                    player.SoundLocation = Application.StartupPath + "//您有新订单已自动接单.wav";
                    if (onLineObj != null)
                    {
                        if (onLineObj.InvokeRequired)
                        {
                            onLineObj.labInfo.Invoke(new Action(() =>
                            {
                                onLineObj.labInfo.Visible = false;
                            }));
                            player.LoadAsync();
                            player.PlaySync();
                        }
                        else
                        {
                            onLineObj.labInfo.Visible = false;
                            player.Load();
                            player.Play();
                        }
                    }
                    else
                    {
                        player.Load();
                        player.Play();
                    }
                }
                catch (Exception ex)
                {
                    Share.Log("订单声音提醒出现异常。" + ex.Message, false);
                    MessageHelper.ShowInfo("订单声音提醒出现异常:" + ex.Message.ToString(), null);
                }
                finally
                {
                    player.Stop();
                    player.Dispose();
                }
            });
        }
        #endregion
    }
}
