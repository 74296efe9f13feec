/*
 * Handles callbacks from the YS member and order platform and turns them into local POS actions.
 * YsMessage gets a message code and two native pointers, reads ANSI JSON from them and dispatches
 * by code. Card reads and card issuing go to the IC card service, and print data goes to the POS
 * printer. Point exchanges go through IntegralExChangeStockInfo, and gift tickets get a stock
 * check. Selected order codes in the 6001–6009 range go to AddYsOrder, AddYsReturnOrder or
 * PrintYsOrder. The order paths convert a platform order or refund into a Retail sheet with
 * YSToRetail or YSToRetailReurn, and SaveAndUploadRetail stores it, writes its print XML, uploads
 * it when online and advances the stored record's status. SetYsVipInfo and GetYsVipInfo map a
 * platform member record into the local Vip entity, converting cent amounts to currency units.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quanerel.Core;
using DorraVik;
using MiraRen;
using VelleVel;
using JalnoVo;
using BravoVo.App_Code;
using BravoVo.MenuSetting;
using BravoVo.Verification;
using BravoVo.RetailPos.RetailPosForm;
using BravoVo.Common;
using Newtonsoft.Json;
using System.Runtime.InteropServices;
using PelroTor;

namespace BravoVo.Common
{
    // The platform's order and refund messages are the CybeLix order entities; the aliases sit
    // inside the namespace so they win over the BravoVo.YSOrder namespace of the coupon screens.
    using YSOrder = CybeLix.YSOrderEntity;
    using YSReturnOrder = CybeLix.YSReturnOrderEntity;

    /// <summary>
    /// Static entry points with no fields of their own, so every call reads the logged-in user, POS
    /// and branch ids from User and the settings from BufferList and _SysSetting at the moment it
    /// runs.
    /// </summary>
    public static class YSCommon
    {
        /// <summary>
        /// 有数到零售的消息处理核心
        /// </summary>
        /// <param name="msg">返回标识 6001-6009,5000-销卡 5001-发卡 5002打印 5003积分兑换 5004礼品券</param>
        /// <param name="wParam">6001-6009，此处回传门店号，5000、5001、5003回传会员卡号，5002回传打印数据</param>
        /// <param name="lParam">6001-6009，此处回传12位订单号，5001传：卡类型YsVipMake，5002传 打印信息PrintInfo 5003传 YsIntegralExChangeResult</param>
        /// <returns></returns>
        public static IntPtr YsMessage(int msg, IntPtr wParam, IntPtr lParam)
        {
            // The reply defaults to 0. On failure the member card, print and exchange cases set it
            // to 1 and the gift ticket case sets it to -1. The value is passed back as a
            // pointer-sized integer, not as an address.
            int currentVendorValue = 0;
            IntPtr VendorValue = new IntPtr(currentVendorValue);

            switch (msg)
            {
                // Reads the inserted IC card and forwards its id, a 0/1 read status and the
                // reader's error text to the platform. The boolean answer from VipBll_Ys is not
                // used, so this case leaves the reply at 0.
                case (int)YSVipInterface.YSVipMsgEnum.VipManagerReadVipInfo://5000 有数会员消息数据提交
                    string vipId = "";
                    var cardMsg = ICCardService.ReaderCard(true);
                    vipId = cardMsg.Id;
                    var readStatus = cardMsg.ReadStatus ? 0 : 1;//0-正常，1-异常
                    var readErrMsg = cardMsg.ReadStatus ? "" : cardMsg.ErrorMsg;
                    var isSuccess = VipBll_Ys.VipManagerReadVipInfo(wParam, lParam, readStatus, readErrMsg, vipId);
                    break;
                case (int)YSVipInterface.YSVipMsgEnum.VipMake://5001 有数会员消息数据提交
                    var make = Marshal.PtrToStringAnsi(wParam);
                    var vipMake = JsonConvert.DeserializeObject<YsVipMake>(make);
                    var card = new ReturnICCard();
                    var readErrorMemo = "";
                    var writeErrorMemo = "";
                    // Only card type 2 touches the reader. For any other type, card stays the
                    // freshly constructed ReturnICCard, and the two status checks below run on its
                    // initial flags.
                    if (vipMake.cardType == 2)
                    {
                        card = ICCardService.ReaderCard(true);
                        if (card.ReadStatus)
                        {
                            // A card that already carries an id is refused without calling
                            // WriteCard. Only the memo is set, so whether it is shown depends on
                            // card.WriteStatus below.
                            if (!string.IsNullOrEmpty(card.Id))
                            {
                                writeErrorMemo = "写卡失败,此卡不是空卡";
                            }
                            else
                            {
                                // A blank card is given the platform's entity card number with
                                // zero deposit and balance before writing. The outcome is read
                                // back from card.WriteStatus and card.ErrorMsg, not from a return
                                // value.
                                card.Id = vipMake.entityCardNumber;
                                card.Deposit = 0;
                                card.Balance = 0;
                                card.VipClsCardFlag = "0";
                                card.IsFirst = true;
                                ICCardService.WriteCard(card);
                                if (!card.WriteStatus)
                                {
                                    writeErrorMemo = "写卡失败" + (string.IsNullOrEmpty(card.ErrorMsg) ? "" : "，" + card.ErrorMsg);
                                }
                            }
                        }
                        else
                        {
                            readErrorMemo = "读卡失败" + (string.IsNullOrEmpty(card.ErrorMsg) ? "" : "，" + card.ErrorMsg);
                        }
                    }
                    // Read failure is tested before write failure, so at most one message is
                    // shown, and either failure makes the reply 1.
                    if (!card.ReadStatus)
                    {
                        MessageHelper.ShowInfo(readErrorMemo);
                        currentVendorValue = 1;
                        VendorValue = new IntPtr(currentVendorValue);
                    }
                    else if (!card.WriteStatus)
                    {
                        MessageHelper.ShowInfo(writeErrorMemo);
                        currentVendorValue = 1;
                        VendorValue = new IntPtr(currentVendorValue);
                    }
                    break;
                case (int)YSVipInterface.YSVipMsgEnum.VipPrintData://5002 有数会员打印数据回传
                    // wParam carries a PrintInfo JSON. A null result or an empty printData list
                    // prints nothing and replies 1.
                    var json = Marshal.PtrToStringAnsi(wParam);
                    var info = JsonConvert.DeserializeObject<PrintInfo>(json);
                    if (info != null && info.printData != null && info.printData.Count > 0)
                    {
                        new VELTELIX.print.PosPrint().YsPrint(info.printData, "");
                    }
                    else
                    {
                        currentVendorValue = 1;
                        VendorValue = new IntPtr(currentVendorValue);
                    }
                    break;
                case (int)YSVipInterface.YSVipMsgEnum.VipScoreExchng://5003 积分兑换礼品消息数据回传
                    var exchangeInfo = Marshal.PtrToStringAnsi(wParam); //订单信息
                    var errorMsg = "";
                    // exchangeItems.HWND is where the outcome is reported through
                    // YsIntegralExChangeStockInfo, with 0 for success or 1 plus a message.
                    var exchangeItems = JsonConvert.DeserializeObject<YsIntegralExChangeResult>(exchangeInfo);
                    if (exchangeItems != null && exchangeItems.goodsItems != null && exchangeItems.goodsItems.Count > 0)
                    {
                        var errorMemo = "";
                        // Checks local stock and asks the server to deduct the member's points. A
                        // false result is reported to the platform but leaves this method's reply
                        // at 0; only an empty or absent item list replies 1.
                        var isEx = IntegralExChangeStockInfo(exchangeItems.cardNumber, exchangeItems.goodsItems, ref errorMemo);
                        if (isEx)
                        {
                            VipBll_Ys.YsIntegralExChangeStockInfo(exchangeItems.HWND, 0, "");
                        }
                        else
                        {
                            // IntegralExChangeStockInfo fills errorMemo only for local lookup and
                            // stock failures. A server-side refusal therefore arrives empty and
                            // gets this generic text.
                            errorMemo = string.IsNullOrEmpty(errorMemo) ? "积分兑换实物失败" : errorMemo;
                            VipBll_Ys.YsIntegralExChangeStockInfo(exchangeItems.HWND, 1, errorMemo);
                        }
                    }
                    else
                    {
                        errorMsg = "未获取到积分兑换的信息";
                        // HWND exists only when the JSON parsed, so a null result skips the
                        // platform reply and just returns 1.
                        if (exchangeItems != null)
                            VipBll_Ys.YsIntegralExChangeStockInfo(exchangeItems.HWND, 1, errorMsg);
                        currentVendorValue = 1;
                        VendorValue = new IntPtr(currentVendorValue);
                    }
                    break;
                // Gift ticket check, which uses -1 rather than 1 for every failure. The ticket's
                // goodsUpc must resolve to a local item with stock for one unit. The break
                // statements inside the nested if blocks leave the whole switch, skipping the
                // success assignment.
                case (int)YSVipInterface.YSVipMsgEnum.EvtatixTicket://5004-小蛋娃礼品券查询的接口与外卖主订单的接口返回值会不一致
                    var ticketInfo = Marshal.PtrToStringAnsi(wParam);
                    if(!string.IsNullOrEmpty(ticketInfo))
                    {
                        var orifinalTicketInfo = JsonConvert.DeserializeObject<YsEvtatixTicketReault>(ticketInfo);
                        if (orifinalTicketInfo == null || string.IsNullOrEmpty(orifinalTicketInfo.goodsUpc))
                        {
                            MessageHelper.ShowInfo("礼品券关联的商品不存在，不能兑换使用...");
                            currentVendorValue = -1;
                            VendorValue = new IntPtr(currentVendorValue);//ok.error的代码没有想到好的,只有用这个
                            break;
                        }
                        Item originalItem = null;
                        var itemCode=orifinalTicketInfo.productCode;
                        var itemUpcCode=orifinalTicketInfo.goodsUpc;
                        // Looks the item up by UPC alone in the POS branch. Only the first match
                        // is stock-checked, and productCode is used only in the message text.
                        List<Item> itemlist= new ItemBLL().SelectItem(User.posBranchId, "", orifinalTicketInfo.goodsUpc, true, "", "", false, true);
                        if(itemlist.Count>0)
                        {
                            originalItem = itemlist[0];
                            var goodsvalid = SellVerification.YsCheckStock(originalItem, Convert.ToDouble(1));//判断关联的商品库存-20220319
                            if(!goodsvalid)
                            {
                                MessageHelper.ShowInfo("关联的商品" + itemCode + "[" + originalItem.ItemName + "]" + "库存不足，不能兑换使用...");
                                currentVendorValue = -1;
                                VendorValue = new IntPtr(currentVendorValue);//ok.error的代码没有想到好的,只有用这个
                                break;
                            }
                            currentVendorValue = 0;
                            VendorValue = new IntPtr(currentVendorValue);//success，有效的小蛋娃商品
                        }else
                        {
                            MessageHelper.ShowInfo("关联的商品不存在，不能兑换使用...");
                            currentVendorValue = -1;
                            VendorValue = new IntPtr(currentVendorValue);//ok.error的代码没有想到好的,只有用这个
                            break;
                        }
                    }else
                    {
                        // A null or empty payload string ends here with -1.
                        MessageHelper.ShowInfo("未解析返回的兑换信息");
                        currentVendorValue = -1;
                        VendorValue = new IntPtr(currentVendorValue);//ok.error的代码没有想到好的,只有用这个
                    }
                    break;
                default:
                    // Any code not handled above and outside 6001–6009 is ignored and replies 0.
                    if (msg < 6001 || msg > 6009)
                        break;
                    var s1 = Marshal.PtrToStringAnsi(wParam);
                    // For order messages, lParam carries the order JSON (s2); wParam is only
                    // written to the log.
                    var s2 = Marshal.PtrToStringAnsi(lParam);
                    Share.Log("有数外卖消息：" + msg + "【s1:" + s1 + "】【s2:" + s2 + "】");

                    // A null s2 skips all handling. Codes 6005 and 6008 are logged only. The
                    // handlers catch and log their own exceptions, so these paths leave the reply
                    // at 0.
                    if (s2 != null)
                    {
                        // Codes 6001 and 6006 only print, and only when setting Retail_YS_Print is
                        // "1", with isRepeatPrint false; 6007 prints with true. Only 6009 stores a
                        // new order as a sale sheet.
                        if (msg == 6001 || msg == 6006)
                        {
                            //订单成功
                            if (BufferList.GetSysSettingById("Retail_YS_Print").Value == "1")
                                PrintYsOrder(s2, msg, false);
                        }
                        else if (msg == 6002 || msg == 6003 || msg == 6004)
                        {
                            //退款单成功
                            AddYsReturnOrder(s2, msg);
                        }
                        else if (msg == 6007)
                        {
                            //退款单仅打印
                            PrintYsOrder(s2, msg, true);
                        }
                        else if (msg == 6009)
                        {
                            //微信预约-新订单
                            AddYsOrder(s2, msg);
                        }
                    }
                    break;
            }

            return VendorValue;
        }

        //将礼品券信息装换成零售出库模式也需要库存判断
        //价格等使用不用处理，本系统中原有判断小蛋娃的商品取消价格处理
        public static bool IntegralExChangeStockInfo(string vipid, List<YsIntegralExChangeDetails> detail, ref string errorMsg)
        {
            var branch = new BranchBLL().Load(User.posBranchId);//--每次取仓库，免得仓库有更新，缓存没刷新
            var entryList = new List<ElleRio.Sheet.IntegralExchangeEntryEntity>();
            double integral = 0;
            // The point total is the sum over all rows and is sent once for the whole request. For
            // example, goodsintegral values "100" and "50" give 150. Each row also keeps its own
            // value as ItemTotalIntegral.
            integral = detail.Sum(x => BaseUtil.VarToFloat(x.goodsintegral));
            foreach (var items in detail)
            {
                var itemid = BaseUtil.VarToStr(items.productCode).Trim();
                var barcode = BaseUtil.VarToStr(items.goodsbarcode).Trim();
                var itemintegral = BaseUtil.VarToFloat(items.goodsintegral);
                var itemunitId = "";
                Item item = null;
                // Matches by product code and barcode in the POS branch and takes the first hit.
                // The first row that has no match or lacks stock returns false with errorMsg set,
                // before any server call, so no points are deducted unless every row passes.
                var items1 = new ItemBLL().SelectItem(User.posBranchId, itemid, barcode, false, "", "", true, false);
                if (items1.Count > 0)
                {
                    item = items1[0];
                }
                else
                {
                    errorMsg = "关联的商品" + itemid + "[" + barcode + "]在当前门店不存在，不能兑换使用...";
                    return false;
                }
                // Each row is checked on its own for one unit, matching the fixed ItemQty of 1 set
                // below.
                var goodsvalid = SellVerification.YsCheckStock(item, Convert.ToDouble(1));//判断关联的商品库存-20220319
                if (!goodsvalid)
                {
                    errorMsg = "关联的商品" + itemid + "[" + item.ItemName + "]" + "库存不足，不能兑换使用...";
                    return false;
                }
                var entry = new ElleRio.Sheet.IntegralExchangeEntryEntity();
                entry.ItemId = itemid;
                entry.Barcode = barcode;
                entry.ItemQty = 1;//必须等于1
                entry.UnitId = itemunitId;
                entry.ItemTotalIntegral = itemintegral;
                entry.LimitQty = 0;
                entryList.Add(entry);
            }
            // Only response.Result is returned. errorMsg is not touched on this path, so a server
            // refusal reaches the caller with the text it held before the call.
            var clientApi = new CybeLix.Client.ClientApi();
            var giftList = new List<string>();
            var request = new ElleRio.Api.IntegralExchangeRequest();
            request.BranchId = User.posBranchId;
            request.VipId = vipid;
            request.Integral = integral;
            request.GiftList = entryList;
            request.IsYs = true;
            var response = clientApi.IntegralExchange(request);//积分兑换(此处从服务器中获取的赠品列表没有意义，主要是校验并扣除会员积分)
            var isIntegralEx = response.Result;
            giftList = response.GiftList;//接收返回商品信息列表

            return isIntegralEx;
        }


        /// <summary>
        /// 有数会员信息赋值
        /// </summary>
        /// <param name="hwnd"></param>
        /// <returns></returns>
        public static Vip SetYsVipInfo(IntPtr hwnd)
        {
            var errSuccess = "";
            var vip = new Vip();
            var vipModel = new YsVipInfo();
            // VipBll_Ys.ShowVipInput fills vipModel and errSuccess through ref on the given window
            // handle. A false result shows errSuccess when it is non-empty and returns null.
            var completed = VipBll_Ys.ShowVipInput(hwnd, ref vipModel, ref errSuccess);
            if (completed)
            {
                // A completed call without a card number counts as no member: a message is shown
                // and null is returned.
                if (vipModel != null && !string.IsNullOrEmpty(vipModel.cardNo))
                {
                    vip.Id = vipModel.cardNo;
                    vip.VipName = vipModel.name;
                    vip.BeginDate = "";
                    vip.BranchId = User.oper.BranchId;//测试电子卡的门店ID
                    vip.CardFlag = "0";
                    vip.Sex = "";
                    vip.EndDate = vipModel.expireTime;
                    vip.Integral = vipModel.currentIntegral;
                    vip.Mobile = vipModel.tel;
                    // Every YS member gets the fixed status "2", which Enum.Parse turns into the
                    // VipCardStatus with that numeric value. CardFlag and VipClsCardFlag are fixed
                    // to "0".
                    vip.Status = "2";
                    vip.VipCardStatus = (VelleVel.Vip.VipCardStatus)Enum.Parse(typeof(VelleVel.Vip.VipCardStatus), vip.Status);
                    // Platform amounts are in cents, so consumBalance 12345 becomes 123.45. The
                    // same division by 100 applies to rechargeBalance and
                    // giveElectronRechargeBalance below.
                    vip.TotalConsAmt = vipModel.consumBalance / 100d;//累计消费总额
                    vip.TotalIntegral = vipModel.currentIntegral;//总积分
                    var yId = vipModel.erpCode;//一码付会员类别ID
                    vip.VipClsId = yId;
                    // The platform's erpCode is used directly as the local member class id, and
                    // the class name is loaded from VipClsDao by that id.
                    vip.VipClsName = new VipClsDao().Load(yId).Name;//一码付会员类别名称
                    vip.Sn = "";
                    vip.Deposit = ""; //押金
                    vip.IntroduceCard = ""; //介绍人卡号
                    vip.Birthday = ""; //生日
                    vip.TradeId = ""; //职业代码1
                    vip.TradeId2 = "";  //职业代码2
                    vip.TradeId3 = ""; //职业代码3
                    vip.VipClsCardFlag = "0"; //会员类型    0零售 1批发
                    vip.Password = "";
                    vip.HasYsPassword = vipModel.isPwd == "1";
                    vip.Balance = vipModel.rechargeBalance / 100d;//储值金额  
                    vip.EncryptBalance = vip.Balance;
                    vip.PaidTotalConsAmt = 0;

                    vip.userId = vipModel.userId;
                    vip.isPwd = vipModel.isPwd == "1";
                    vip.SmallChange = BaseUtil.VarToFloat(vipModel.giveElectronRechargeBalance / 100d);//电子零钱
                    vip.YsVipModel = vipModel;
                }
                else
                {
                    MessageHelper.ShowInfo("未获取到有数会员信息");
                    vip = null;
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(errSuccess))
                {
                    MessageHelper.ShowInfo(errSuccess);
                }
                vip = null;
            }
            return vip;
        }

        /// <summary>
        /// 有数会员信息赋值
        /// </summary>
        /// <param name="vipId"></param>
        /// <param name="returnVip"></param>
        /// <param name="errorMsg"></param>
        /// <returns></returns>
        public static bool GetYsVipInfo(string vipId, ref Vip returnVip, ref string errorMsg)
        {
            var vipModel = new YsVipInfo();
            returnVip = new Vip();
            errorMsg = "";
            // Same field mapping as SetYsVipInfo but without any dialog: the member is fetched by
            // vipId. A change to the mapping has to be made in both methods to keep them
            // consistent.
            var isCompleted = VipBll_Ys.GetVipInfo(vipId, ref vipModel, ref errorMsg);//有数接口取会员信息
            if (isCompleted)
            {
                // A failed call, a null record or an empty card number returns false with
                // returnVip null and no message shown. errorMsg holds only what GetVipInfo wrote,
                // which may be empty.
                if (vipModel != null && !string.IsNullOrEmpty(vipModel.cardNo))
                {
                    returnVip.Id = vipModel.cardNo;
                    returnVip.VipName = vipModel.name;
                    returnVip.BeginDate = "";
                    returnVip.BranchId = User.oper.BranchId;//测试电子卡的门店ID
                    returnVip.CardFlag = "0";
                    returnVip.Sex = "";
                    returnVip.EndDate = vipModel.expireTime;
                    returnVip.Integral = vipModel.currentIntegral;
                    returnVip.Mobile = vipModel.tel;
                    returnVip.Status = "2";
                    returnVip.VipCardStatus = (VelleVel.Vip.VipCardStatus)Enum.Parse(typeof(VelleVel.Vip.VipCardStatus), returnVip.Status);
                    returnVip.TotalConsAmt = vipModel.consumBalance / 100d;//累计消费总额
                    returnVip.TotalIntegral = vipModel.currentIntegral;//总积分
                    var yId = vipModel.erpCode;//一码付会员类别ID
                    returnVip.VipClsId = yId;
                    returnVip.VipClsName = new VipClsDao().Load(yId).Name;//一码付会员类别名称
                    returnVip.Sn = "";
                    returnVip.Deposit = ""; //押金
                    returnVip.IntroduceCard = ""; //介绍人卡号
                    returnVip.Birthday = ""; //生日
                    returnVip.TradeId = ""; //职业代码1
                    returnVip.TradeId2 = "";  //职业代码2
                    returnVip.TradeId3 = ""; //职业代码3
                    returnVip.VipClsCardFlag = "0"; //会员类型    0零售 1批发
                    returnVip.Password = "";
                    returnVip.HasYsPassword = vipModel.isPwd == "1";
                    returnVip.Balance = vipModel.rechargeBalance / 100d;//储值金额  
                    returnVip.EncryptBalance = returnVip.Balance;
                    returnVip.PaidTotalConsAmt = 0;
                    returnVip.userId = vipModel.userId;
                    returnVip.isPwd = vipModel.isPwd == "1";
                    returnVip.SmallChange = BaseUtil.VarToFloat(vipModel.giveElectronRechargeBalance / 100d);
                    returnVip.YsVipModel = vipModel;
                }
                else
                {
                    returnVip = null;
                    return false;
                }
            }
            else
            {
                returnVip = null;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Stores a new platform order once and books it as a local sale. The order id is the
        /// duplicate key: an id already in the local YS order table is skipped without any log
        /// entry.
        /// </summary>
        public static void AddYsOrder(string s2, int msg)
        {
            try
            {
                var ysorder = JsonConvert.DeserializeObject<YSOrder>(s2);
                if (!string.IsNullOrEmpty(ysorder.orderId))
                {
                    var ysorderlist = EvtatixRetailBLL_YS.GetYSOrderList("", ysorder.orderId);
                    if (ysorderlist == null || ysorderlist.Count == 0)
                    {
                        // The raw order is saved before conversion. An order whose items cannot be
                        // matched therefore still exists locally, and a later message with the
                        // same id is skipped by the duplicate check above.
                        if (EvtatixRetailBLL_YS.InsertYSOrder(ysorder))
                        {
                            try
                            {
                                // YSToRetail throws when a line has no local or mapped item. The
                                // inner catch logs it, and the status steps below are skipped.
                                SaveAndUploadRetail(YSToRetail(ysorder));
                                //订单成功
                                var deliveryType = "";
                                var sucessTime = "";
                                // Only when WMOrderStatus returns true is the status set to "3"
                                // and a sync for InsertYSOrderEntity started. By then
                                // SaveAndUploadRetail has already set "1" or "2".
                                if (EvtatixRetailBLL_YS.WMOrderStatus(ysorder.orderId, ref deliveryType, ref sucessTime))
                                {
                                    EvtatixRetailBLL_YS.UpdateYSOrderStatus(ysorder.orderId, "3");//标志已上传
                                    var sync = new PriroVex.Service.SyncEngine(null, false, false, 4, "InsertYSOrderEntity");
                                    sync.StartSync();//同步订单状态  
                                }
                            }
                            catch (Exception e)
                            {
                                // The empty-sequence message that LINQ throws, in either language,
                                // is rewritten to say the YS item does not exist.
                                InterfaceLog.AddEventRec("新增订单失败:", e.Message.Replace("序列不包含任何元素", "有数商品不存在。").Replace("Sequence contains no elements", "有数商品不存在。"), false, "有数外卖");
                            }
                        }
                        else
                        {
                            InterfaceLog.AddEventRec("新增订单数据保存失败:", "【s2:" + s2 + "】", false, "有数外卖");
                        }
                    }
                }
                else
                {
                    InterfaceLog.AddEventRec("新增订单数据转换失败:", "【s2:" + s2 + "】", false, "有数外卖");
                }
            }
            catch (Exception e)
            {
                InterfaceLog.AddEventRec("新增订单处理失败:", e.Message, false, "有数外卖");
            }
        }

        /// <summary>
        /// Books each refund carried in an order message as a return sheet. Refunds are only
        /// accepted for orders already stored locally; otherwise the message is logged and dropped.
        /// </summary>
        public static void AddYsReturnOrder(string s2, int msg)
        {
            try
            {
                var ysorder = JsonConvert.DeserializeObject<YSOrder>(s2);
                if (!string.IsNullOrEmpty(ysorder.orderId) && ysorder.orderRefundVo != null)
                {

                    var ysorderlist = EvtatixRetailBLL_YS.GetYSOrderList("", ysorder.orderId);
                    if (ysorderlist != null && ysorderlist.Count > 0)//只取当前服务，要取原始订单的来源
                    {
                        // The stored order is overwritten with the incoming copy before any refund
                        // is inserted.
                        EvtatixRetailBLL_YS.UpdateYSOrder(ysorder);//退款后中台会同步修改订单的值，要修改本地
                        // Every refund in orderRefundVo is processed, each deduplicated by
                        // refundNo. A message listing refunds R1 and R2, where R1 is already
                        // stored, inserts only R2.
                        for (var i = 0; i < ysorder.orderRefundVo.Count; i++)
                        {

                            var ysreturnorder = ysorder.orderRefundVo[i];
                            var ysreturnlist = EvtatixRetailBLL_YS.GetYSReturnOrderList("", ysreturnorder.refundNo, "");
                            if (ysreturnlist == null || ysreturnlist.Count == 0)
                            {
                                if (EvtatixRetailBLL_YS.InsertYSReturnOrder(ysreturnorder))
                                {
                                    try
                                    {
                                        // A conversion or save failure for one refund is caught
                                        // here and the loop moves on to the next refund. An
                                        // exception from the lookup or insert calls above instead
                                        // ends the loop in the outer catch.
                                        SaveAndUploadRetail(YSToRetailReurn(ysreturnorder));
                                        //退货订单成功
                                        var deliveryType = "";
                                        var sucessTime = "";
                                        // As for orders, status "3" and the sync are applied only
                                        // when WMReturnOrderStatus returns true.
                                        if (EvtatixRetailBLL_YS.WMReturnOrderStatus(ysreturnorder.refundNo, ref deliveryType, ref sucessTime))
                                        {
                                            EvtatixRetailBLL_YS.UpdateYSReturnOrderStatus(ysreturnorder.refundNo, "3");//标志已上传
                                            var sync = new PriroVex.Service.SyncEngine(null, false, false, 4, "InsertYSReturnOrderEntity");
                                            sync.StartSync();//同步订单状态  
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                        InterfaceLog.AddEventRec("新增退货订单失败:", e.Message.Replace("序列不包含任何元素", "有数商品不存在。").Replace("Sequence contains no elements", "有数商品不存在。"), false, "有数外卖");
                                    }
                                }
                                else
                                {
                                    InterfaceLog.AddEventRec("退货订单数据保存失败:", "【s2:" + s2 + "】", false, "有数外卖");
                                }
                            }
                        }
                    }
                    else
                    {
                        InterfaceLog.AddEventRec("退货订单数据不保存:", "找不到原始单号【" + ysorder.orderId + "】", false, "有数外卖");
                    }
                }
                else
                {
                    InterfaceLog.AddEventRec("退货订单数据转换失败:", "【s2:" + s2 + "】", false, "有数外卖");
                }
            }
            catch (Exception e)
            {
                InterfaceLog.AddEventRec("退货订单处理失败:", e.Message, false, "有数外卖");
            }
        }

        /// <summary>
        /// Prints a receipt from a platform message without storing anything. The Retail is rebuilt
        /// from the JSON on every call, so its id is a new serial from
        /// RetailPageServer.GetUniqueSerial and not the id of a stored sheet.
        /// </summary>
        public static void PrintYsOrder(string s2, int msg, bool isRepeatPrint = true)
        {
            try
            {
                var ysorder = JsonConvert.DeserializeObject<YSOrder>(s2);
                if (!string.IsNullOrEmpty(ysorder.orderId))
                {
                    var noPrintVipGift = BufferList.GetSysSettingById("Retail_VipNotPrintGiftTicket").Value == "1" ? true : false;
                    var retail = new Retail();
                    // When the message carries refunds, only the first one is printed, as a return
                    // sheet; otherwise the order itself is printed.
                    if (ysorder.orderRefundVo != null && ysorder.orderRefundVo.Count > 0)
                        retail = YSToRetailReurn(ysorder.orderRefundVo[0]);
                    else
                        retail = YSToRetail(ysorder);

                    // RetailXmlToEntry prepares the print data that ExecPrint sends.
                    // BufferList.isPosPrint is forced to true for that call and then set back to
                    // its saved value.
                    new VELTELIX.print.PosPrint().RetailXmlToEntry(retail, retail.vip, false, isRepeatPrint, noPrintVipGift);

                    var isPosPrint = BufferList.isPosPrint;
                    BufferList.isPosPrint = true;
                    var printObj = VELTELIX.print.FactoryPrint.GetPrintObj("");
                    printObj.ExecPrint(true, false);
                    BufferList.isPosPrint = isPosPrint;
                    Share.Log("打印有数小票号：" + retail.Id + " (RetailPrint)");
                }
            }
            catch (Exception e)
            {
                // Errors are logged and shown to the operator; YsMessage still gets its default
                // reply.
                Share.Log("打印获取信息失败：" + e.Message);
                MessageHelper.ShowInfo("打印获取信息失败：" + e.Message);
            }
        }

        /// <summary>
        /// Converts a platform order into an unsaved sale sheet (SellWay A, type RT, source "3")
        /// for the current POS, operator and storage branch. UniquenessStr carries the platform
        /// order id, which SaveAndUploadRetail uses as the key for status updates.
        /// </summary>
        public static Retail YSToRetail(YSOrder ysorder)
        {
            var retail = new Retail();
            // The N2 round trip rounds orderTotal cents to two decimals, so 1999 gives 19.99. This
            // value is overwritten by the line total at the end.
            retail.Amount = System.Convert.ToDouble((ysorder.orderTotal / 100d).ToString("N2"));//实付金额，必须保留两位小数

            // Discount, platform fee and shipping are only copied onto the sheet; none of them is
            // added into Amount.
            retail.actShopFee = ysorder.productCouponMoney / 100d;//优惠金额
            retail.platformServiceFee = ysorder.poundageFee / 100d;//平台服务 = 用户实际支付的佣金
            retail.shippingFee = ysorder.shippingFee / 100d;//配送费
            retail.AssistantId = null;
            retail.BranchId = User.posStorageId;
            retail.BusinessDate = System.DateTime.Now.ToString("yyyy-MM-dd");
            retail.CrmReceiptNo = null;
            retail.DutyTime = _SysSetting.DutyTime;
            retail.EarnedReward = 0;
            retail.Id = RetailPageServer.GetUniqueSerial();
            retail.IntegralFlow = 0;
            retail.Memo = (ysorder.caution ?? "").Replace("\n", "");
            retail.OperBranchId = User.oper.BranchId;
            retail.OperDate = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            retail.OperId = User.userId;
            retail.OperName = null;
            retail.PosId = User.posId;
            retail.PrintCertificateList = null;
            retail.PrintGiftCertificateInfo = null;
            retail.printIntegral = 0;
            retail.SellWay = "A";
            retail.SellWayName = null;
            retail.SheetIntegralAmt = 0;
            retail.ShiftId = null;
            retail.TicketChangedFlag = null;
            retail.Type = "RT";
            retail.UniquenessStr = ysorder.orderId.ToString();
            retail.vip = null;
            retail.VipId = "";
            retail.VoucherId = null;
            retail.wmCode = "YS";
            retail.wmName = "有数订单";
            retail.thirdDaySeq = ysorder.thirdDaySeq;//订单当天序号
            retail.thirdOrderId = ysorder.thirdOrderId;//第三方订单号
            retail.SheetSource = "3";

            // Shipping types other than 1, 2 and 3 leave YSshippingType unset.
            if (ysorder.shippingType == 1)
                retail.YSshippingType = "商家配送";
            else if (ysorder.shippingType == 2)
                retail.YSshippingType = "用户自提";
            else if (ysorder.shippingType == 3)
                retail.YSshippingType = "平台配送";

            // A single payment row carries the whole amount; its PayAmt is replaced with the line
            // total after the loop.
            var retailpayli = new List<RetailPay>();
            var retailpay = new RetailPay();
            retailpay.AfterBalanceAmt = 0;
            retailpay.BeforeBalanceAmt = 0;
            retailpay.CardBalance = 0;
            retailpay.CardId = "";
            retailpay.CoinId = "RMB";
            retailpay.CoinName = null;
            retailpay.ExchangeRate = 1;
            retailpay.FlowId = 0;
            retailpay.Memo = null;
            retailpay.PayAmt = retail.Amount;
            // Pay code: payWay 2 always gives YA. Otherwise payType 1 gives YW, 2 gives YZ and 4
            // gives YH, while 3 or any other value gives YX. The name comes from the cached
            // payment with that code.
            var paycode = "";

            //payWay == 2 有数中台支付；payWay == 1 第三方平台支付
            if (ysorder.payWay == 2)
            {
                paycode = "YA";
            }
            else
            {
                if (ysorder.payType == 1)
                {
                    paycode = "YW";
                }
                else if (ysorder.payType == 2)
                {
                    paycode = "YZ";
                }
                else if (ysorder.payType == 3)
                {
                    paycode = "YX";
                }
                else if (ysorder.payType == 4)
                {
                    paycode = "YH";
                }
                else
                {
                    paycode = "YX";
                }
            }
            retailpay.PayWay = paycode;
            retailpay.PayWayName = BufferList.GetCachedPaymentById(retailpay.PayWay).Name;
            retailpay.SellWay = "A";
            retailpay.Sequence = 1;
            retailpay.SheetId = null;

            retailpay.PayDate = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

            retailpayli.Add(retailpay);
            retail.RetailPayList = retailpayli;

            var retailrarnli = new List<RetailEntry>();
            var sequence = 1;
            double amtcount = 0;

            // One RetailEntry per platform line, with Sequence numbered from 1 in message order.
            for (var j = 0; j < ysorder.orderItemVoList.Count; j++)
            {
                var ysorderentry = ysorder.orderItemVoList[j];
                var retailentry = new RetailEntry();
                var itembll = new ItemBLL();

                var lsActivationKey = "";

                var itemCode = ysorderentry.productCode;
                var itembarcode = ysorderentry.upcCode;
                // A line without a product code gets one new GUID as both code and barcode before
                // the lookup.
                if (string.IsNullOrEmpty(itemCode))//精选商品时，是空的
                {
                    itemCode = itembarcode = Guid.NewGuid().ToString();
                }
                // First lookup is by code, barcode and product name in the POS branch. On no hit
                // the mapping table is tried with the line's original productCode. A line still
                // unmatched throws, which aborts the whole conversion.
                var items = itembll.SelectItem(User.posBranchId, itemCode, itembarcode, true, ysorderentry.productName);
                if (items == null || items.Count == 0)
                {
                    //找不到商品时，走商品映射里找
                    var map = new EvtatixRetailBLL().GetEvtatixItemMap(ysorderentry.productCode);
                    if (map != null && map.Count > 0)
                    {
                        items = itembll.SelectItem(User.posBranchId, map[0].ItemId, "", true, "");
                        lsActivationKey = "关联映射商品:有数商品:[" + ysorderentry.productCode + "] " + ysorderentry.productName + ",门店商品:[" + map[0].ItemId + "] " + map[0].ItemName;
                        InterfaceLog.AddEventRec("查找关联映射", lsActivationKey, true, "有数订单");
                    }

                    if (items == null || items.Count == 0)
                    {
                        throw new Exception("没有找到商品[" + ysorderentry.productCode + "]" + ysorderentry.productName + ",请关联映射商品");
                    }
                }
                // Only the first matching item is used for barcode, id, name, retail price and
                // unit factor.
                var item = items.First();
                // Price arrives in cents and VarToFloat converts it before dividing, so "350"
                // gives 3.5. The quantity is sendQuantity.
                retailentry.ActualPrice = (BaseUtil.VarToFloat(ysorderentry.price)) / 100;
                retailentry.ActualQty = ysorderentry.sendQuantity;
                retailentry.AssistantId = "";
                retailentry.AssistantName = "";
                retailentry.BarCode = item.BarCode;
                retailentry.CommisionOper = null;
                retailentry.CommissionAmt = 0;
                retailentry.DeliveryBranchId = User.posBranchId;
                retailentry.FlowId = 0;
                retailentry.GiftNo = null;
                retailentry.InvoiceFlag = "0";
                retailentry.IsFresh = false;
                retailentry.IsItemBarcodeUnit = item.IsItemBarcodeUnit;
                retailentry.ItemId = item.Id;
                retailentry.ItemName = item.ItemName;
                retailentry.ItemPriceStatus = null;
                retailentry.ItemSize = null;
                // The mapping note is cut to its first 50 characters for the line memo.
                retailentry.Memo = lsActivationKey.Length > 50 ? lsActivationKey.Substring(0, 50) : lsActivationKey;
                retailentry.OriginalPrice = item.RetailPrice;//销售单原价改为：零售价
                retailentry.ParentId = null;
                retailentry.PickUpType = "0";
                retailentry.PosPrintFlag = item.PosPrintFlag;
                retailentry.PresentFlag = null;
                retailentry.PrintActualQty = ysorderentry.sendQuantity.ToString();
                retailentry.PromotionFlag = "0";
                retailentry.PromotionSheet = null;
                retailentry.AllPromotionSheet = null;
                retailentry.Sequence = sequence;
                retailentry.SheetId = retail.Id;
                // SubAmt is the platform's line amount divided by 100, not price times quantity.
                retailentry.SubAmt = BaseUtil.VarToFloat(ysorderentry.itemAmount / 100d);
                retailentry.SubName = null;
                retailentry.TaxRate = 0;
                retailentry.UnitFactor = item.UnitFactor;
                retailentry.UnitId = null;
                retailentry.UnitName = null;

                retailentry.spec = ysorderentry.skuName;

                retailrarnli.Add(retailentry);
                amtcount += retailentry.SubAmt;
                sequence += 1;
            }
            // Amount and the payment become the sum of SubAmt, replacing the orderTotal-based
            // value. For example, lines of 1000 and 550 cents give 15.5.
            retail.Amount = amtcount;
            retail.RetailPayList[0].PayAmt = amtcount;
            retail.RetailEntryList = retailrarnli;

            var retailcustomer = new RetailCustomer();
            retailcustomer.Consignee = ysorder.recipientName;//收货人姓名
            retailcustomer.ConMobile = ysorder.recipientPhone;//收货人手机
            retailcustomer.ConAddr = ysorder.recipientAddress;//收货人地址
            retailcustomer.SendDate = ysorder.specifiedDeliveryTime;//指定配送时间
            retailcustomer.ConMemo = ysorder.caution;//配送备注 - 客户留言

            retail.RetailCustomer = retailcustomer;

            return retail;
        }

        /// <summary>
        /// Builds the return sheet (SellWay B) for one platform refund. UniquenessStr is the refund
        /// number, and VoucherId points to the local sale found by the refund's order id, when one
        /// exists.
        /// </summary>
        public static Retail YSToRetailReurn(YSReturnOrder ysreturnorder)
        {
            var orifinalretail = new RetailBLL().GetRetailByxddid(ysreturnorder.orderId);
            var retail = new Retail();
            // Amounts are forced negative with -Abs, so the sign the platform sends does not
            // matter: money 500 gives -5.0. This value is replaced by the line total below.
            retail.Amount = -System.Math.Abs(System.Convert.ToDouble((ysreturnorder.money / 100d).ToString("N2")));//实退金额
            // Refunded shipping is stored negative but is not added into Amount.
            retail.shippingFee = -System.Math.Abs(ysreturnorder.refundShippingMoney / 100d);//退款配送费
            retail.AssistantId = null;
            retail.BranchId = User.posStorageId;
            retail.BusinessDate = System.DateTime.Now.ToString("yyyy-MM-dd");
            retail.CrmReceiptNo = null;
            retail.DutyTime = _SysSetting.DutyTime;
            retail.EarnedReward = 0;
            retail.Id = RetailPageServer.GetUniqueSerial();
            retail.IntegralFlow = 0;
            retail.Memo = (ysreturnorder.reason ?? "").Replace("\n", "");
            retail.OperBranchId = User.oper.BranchId;
            retail.OperDate = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            retail.OperId = User.userId;
            retail.OperName = null;
            retail.PosId = User.posId;
            retail.PrintCertificateList = null;
            retail.PrintGiftCertificateInfo = null;
            retail.printIntegral = 0;
            retail.SellWay = "B";//退货应该都是B退货
            retail.SellWayName = null;
            retail.SheetIntegralAmt = 0;
            retail.ShiftId = null;
            retail.TicketChangedFlag = null;
            retail.Type = "RT";
            retail.UniquenessStr = ysreturnorder.refundNo.ToString();
            retail.vip = null;
            retail.VipId = "";
            if (orifinalretail != null && orifinalretail.Id != null)
            {
                retail.VoucherId = orifinalretail.Id;
            }
            retail.wmCode = "YS";
            retail.wmName = "有数退款订单";
            retail.thirdDaySeq = null;
            retail.thirdOrderId = null;
            retail.SheetSource = "3";


            //需要有添加支付信息
            //付款方式-退款时，如果原订单是余额支付，默认就是余额支付，否则通通按照有数中台币支付
            var paycode = "";
            // The pay code follows the stored original order with the same rules as YSToRetail. If
            // that order is not stored locally, it falls back to YX.
            var payli = EvtatixRetailBLL_YS.GetYSOrderList("", ysreturnorder.orderId);
            if (payli == null || payli.Count == 0)
            {
                paycode = "YX";
            }
            else
            {
                if (payli[0].payWay == 2)
                {
                    paycode = "YA";
                }
                else if (payli[0].payType == 1)
                {
                    paycode = "YW";
                }
                else if (payli[0].payType == 2)
                {
                    paycode = "YZ";
                }
                else if (payli[0].payType == 3)
                {
                    paycode = "YX";
                }
                else if (payli[0].payType == 4)
                {
                    paycode = "YH";
                }
                else
                {
                    paycode = "YX";
                }
            }

            var retailpayli = new List<RetailPay>();
            var retailpay = new RetailPay();
            retailpay.AfterBalanceAmt = 0;
            retailpay.BeforeBalanceAmt = 0;
            retailpay.CardBalance = 0;
            retailpay.CardId = "";
            retailpay.CoinId = "RMB";
            retailpay.CoinName = null;
            retailpay.ExchangeRate = 1;
            retailpay.FlowId = 0;
            retailpay.Memo = null;
            retailpay.PayAmt = retail.Amount;
            retailpay.PayWay = paycode;
            retailpay.PayWayName = BufferList.GetCachedPaymentById(retailpay.PayWay).Name;
            retailpay.SellWay = "B";//退货应该都是B退货
            retailpay.Sequence = 1;
            retailpay.SheetId = null;

            retailpay.PayDate = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

            retailpayli.Add(retailpay);
            retail.RetailPayList = retailpayli;

            var retailrarnli = new List<RetailEntry>();
            var sequence = 1;
            double amtcount = 0;
            // Item matching works as in YSToRetail: code, barcode and name first, then the mapping
            // table, otherwise throw.
            for (var j = 0; j < ysreturnorder.orderRefundItemVoList.Count; j++)
            {
                var ysreturnorderentry = ysreturnorder.orderRefundItemVoList[j];
                var retailentry = new RetailEntry();
                var itembll = new ItemBLL();
                var lsActivationKey = "";
                var itemCode = ysreturnorderentry.productCode;
                var itembarcode = ysreturnorderentry.upcCode;
                if (string.IsNullOrEmpty(itemCode))
                {
                    itemCode = itembarcode = Guid.NewGuid().ToString();
                }
                var items = itembll.SelectItem(User.posBranchId, itemCode, itembarcode, true, ysreturnorderentry.productName);
                if (items == null || items.Count == 0)
                {
                    //找不到商品时，走商品映射里找
                    var map = new EvtatixRetailBLL().GetEvtatixItemMap(ysreturnorderentry.productCode);
                    if (map != null && map.Count > 0)
                    {
                        items = itembll.SelectItem(User.posBranchId, map[0].ItemId, "", true, "");
                        lsActivationKey = "关联映射商品:有数商品:[" + ysreturnorderentry.productCode + "] " + ysreturnorderentry.productName + ",门店商品:[" + map[0].ItemId + "] " + map[0].ItemName;
                        InterfaceLog.AddEventRec("查找关联映射", lsActivationKey, true, "有数订单");
                    }

                    if (items == null || items.Count == 0)
                    {
                        throw new Exception("没有找到商品[" + ysreturnorderentry.productCode + "]" + ysreturnorderentry.productName + ",请关联映射商品");
                    }
                }
                var item = items.First();
                retailentry.ActualPrice = (BaseUtil.VarToFloat(ysreturnorderentry.refundPrice)) / 100;
                // Quantities are stored negative whatever sign the platform sent, both here and in
                // PrintActualQty.
                retailentry.ActualQty = -System.Math.Abs(ysreturnorderentry.quantity);
                retailentry.AssistantId = "";
                retailentry.AssistantName = "";
                retailentry.BarCode = item.BarCode;
                retailentry.CommisionOper = null;
                retailentry.CommissionAmt = 0;
                retailentry.DeliveryBranchId = User.posBranchId;
                retailentry.FlowId = 0;
                retailentry.GiftNo = null;
                retailentry.InvoiceFlag = "0";
                retailentry.IsFresh = false;
                retailentry.IsItemBarcodeUnit = item.IsItemBarcodeUnit;
                retailentry.ItemId = item.Id;
                retailentry.ItemName = item.ItemName;
                retailentry.ItemPriceStatus = null;
                retailentry.ItemSize = null;
                retailentry.Memo = lsActivationKey.Length > 50 ? lsActivationKey.Substring(0, 50) : lsActivationKey;
                retailentry.OriginalPrice = item.RetailPrice;//销售单原价改为：零售价
                retailentry.ParentId = null;
                retailentry.PickUpType = "0";
                retailentry.PosPrintFlag = item.PosPrintFlag;
                retailentry.PresentFlag = null;
                retailentry.PrintActualQty = (-System.Math.Abs(ysreturnorderentry.quantity)).ToString();
                retailentry.PromotionFlag = "0";
                retailentry.PromotionSheet = null;
                retailentry.AllPromotionSheet = null;
                retailentry.Sequence = sequence;
                retailentry.SheetId = retail.Id;
                // Unlike a sale, the line amount is computed here. A refundPrice of 250 cents with
                // quantity 2 gives 2.5 times -2, which is -5.0.
                retailentry.SubAmt = BaseUtil.VarToFloat((ysreturnorderentry.refundPrice / 100d) * -System.Math.Abs(ysreturnorderentry.quantity));
                retailentry.SubName = null;
                retailentry.TaxRate = 0;
                retailentry.UnitFactor = item.UnitFactor;
                retailentry.UnitId = null;
                retailentry.UnitName = null;

                retailentry.spec = null;

                retailrarnli.Add(retailentry);
                amtcount += retailentry.SubAmt;
                sequence += 1;
            }
            // The sheet and its single payment carry the negative sum of the lines, so lines of
            // -5.0 and -3.0 give -8.0.
            retail.Amount = amtcount;
            retail.RetailPayList[0].PayAmt = amtcount;
            retail.RetailEntryList = retailrarnli;

            return retail;
        }

        /// <summary>
        /// Stores a converted sheet, writes its print XML and uploads it when possible. The
        /// matching YS record's status moves to "1" after the local insert and to "2" after a
        /// successful upload. SellWay B selects the return table keyed by refund number; any other
        /// value selects the order table keyed by order id.
        /// </summary>
        public static void SaveAndUploadRetail(Retail retail)
        {
            Share.Log("有数订单转成零售单成功2【", "retailId:" + retail.Id.ToString() + ",orderId:" + retail.UniquenessStr.ToString(), true);

            var issucess = new RetailBLL().InsertRetail(retail, null);
            // A failed insert is only logged: the status stays unchanged and nothing is written or
            // uploaded.
            if (!issucess)
            {
                Share.Log("有数转单失败！orderId:" + retail.UniquenessStr.ToString());
                InterfaceLog.AddEventRec("有数转单失败", "orderId:" + retail.UniquenessStr.ToString(), true, "有数订单");
            }
            else
            {
                //订单成功
                if (retail.SellWay == "B")
                    EvtatixRetailBLL_YS.UpdateYSReturnOrderStatus(retail.UniquenessStr.ToString(), "1");//标志零售单已写入
                else
                    EvtatixRetailBLL_YS.UpdateYSOrderStatus(retail.UniquenessStr.ToString(), "1");//标志零售单已写入
                // An XML write failure is logged and does not stop the upload step.
                try
                {
                    new VELTELIX.print.PosPrint().RetailEntryToXml(retail, retail.vip);
                    Share.Log("有数订单写入XML成功3【retailId:" + retail.Id.ToString() + ",orderId:" + retail.UniquenessStr.ToString());
                }
                catch (Exception e)
                {
                    InterfaceLog.AddEventRec("有数订单写入Xml失败", "retailId:" + retail.Id + ",orderId:" + retail.UniquenessStr.ToString() + ",msg:" + e.Message, true, "有数订单");
                }

                // Upload runs only when MainMenuForm.isInternet is true and practice mode is off;
                // otherwise the record stays at "1".
                if (MainMenuForm.isInternet && !_SysSetting.IsPracticeModel)/*1是有网，0 是无网正常模式*/
                {
                    var uoloadData = BravoVo.App_Code.UploadSheet.RetailExec(retail, null);
                    // Any other upload result leaves the status at "1".
                    if (uoloadData.retailUploadStatu == ResultStatus.Success)
                    {
                        if (retail.SellWay == "B")
                            EvtatixRetailBLL_YS.UpdateYSReturnOrderStatus(retail.UniquenessStr.ToString(), "2");//标志零售单已上传
                        else
                            EvtatixRetailBLL_YS.UpdateYSOrderStatus(retail.UniquenessStr.ToString(), "2");//标志零售单已上传
                    }
                }
            }
        }

    }
}
