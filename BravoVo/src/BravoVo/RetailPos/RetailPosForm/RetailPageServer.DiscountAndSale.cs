/*
 * Handles cashier actions on the retail sale screen: a per-row discount, toggles for receipt
 * printing and continuous weighing, a set of guarded dialogs, and building the Retail record at
 * checkout. Most actions first read the rows in leftList1.ItemListPanel. They also check
 * TempRetail.Sellwaystr, practice mode or MainMenuForm.isInternet, and refuse with a message
 * before any dialog opens. Settings come from BufferList.GetSysSettingById and the logged-in
 * cashier from User. RetailSale settles promotions, delivery customer data, card and gift
 * payments, then fills the header fields, and can add a stored-value payment at the end.
 */
using Quanerel.Core;
using FenveLix;
using IxtaLor;
using DorraVik;
using VelleVel;
using JalnoVo;
using BravoVo.App_Code;
using BravoVo.CameraAI;
using BravoVo.FuctionForm;
using BravoVo.FuctionForm.Deposit;
using BravoVo.MenuSetting;
using BravoVo.MenuSetting.SystemSetting;
using BravoVo.MainMenu.SystemSetting.RetailSet;
using BravoVo.Trans;
using BravoVo.OnlineOrder;
using BravoVo.ServiceItem;
using BravoVo.UserControls.RetailPos;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using PelroTor;

namespace BravoVo.RetailPos.RetailPosForm
{
    public partial class RetailPageServer
    {
        #region 折扣

        /// <summary>
        /// Applies a percentage discount to the first highlighted row only, even when several rows
        /// are highlighted. Each refusal is thrown as ExceptionInfo and turned into a message by
        /// the catch block. A failed authorization or a cancelled dialog just returns, with no
        /// message. Exceptions of other types are not caught here.
        /// </summary>
        public void InputDiscount()
        {

            List<ItemSellDetailEntry> list = new List<ItemSellDetailEntry>();
            try
            {
                if (TempRetail.Sellwaystr == "赠送")
                {
                    throw new App_Code.ExceptionInfo("赠送模式下,折扣不能使用。");
                }
                // Only highlighted rows are kept; every later check and change works on
                // list.First().
                list = (from a in leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>() where a.IsHighLight select a).ToList();
                if (list.Count == 0) { throw new App_Code.ExceptionInfo("请先选择商品。"); }
                if (list.First().ItemPriceStatus == ItemElePriceStatus.I)
                {
                    throw new App_Code.ExceptionInfo("商品以秤价格为准，不允许折扣。");
                }
                if(TempRetail.Sellwaystr == "换货" && list.First().ItemQuantity < 0)
                {
                    throw new App_Code.ExceptionInfo("换货模式下,退货商品不能折扣。");
                }
                // Refused only when the item's POSDiscountFlag is "0" and the
                // Retail_ForbidDiscount_DiscountByOper setting is also "0"; either one being
                // anything else lets the discount go on.
                if (new ItemBLL().SelectItem(User.posBranchId, list.First().ItemId
                        , "", true, "", "", false, false).First().POSDiscountFlag == "0"
                    && BufferList.GetSysSettingById("Retail_ForbidDiscount_DiscountByOper").Value == "0")
                {
                    throw new App_Code.ExceptionInfo("此商品不允许折扣。");
                }
                if (list.First().PromotionFlag == "1" && BufferList.GetSysSettingById("Retail_DiscountItem_DiscountByOper").Value == "0")
                {
                    throw new App_Code.ExceptionInfo("特价商品不允许折扣。");
                }
                string commisionOper = string.Empty;
                // FuncGrant can return an authorizing operator through commisionOper; a false
                // result ends the action silently.
                if (!FuncGrant(OperGrant.Discount, ref commisionOper))
                {
                    return;
                }
                if (!string.IsNullOrEmpty(commisionOper))
                {
                    list.First().CommisionOper = commisionOper;
                }
                InputQuantity inputDisc = new InputQuantity("D");
                if (inputDisc.ShowDialog() == DialogResult.OK && inputDisc.InputValue != "")
                {
                    // The input is a percentage: entering 85 gives disc = 0.85.
                    double disc = BaseUtil.VarToFloat(inputDisc.InputValue) / 100;
                    if (BufferList.GetSysSettingById("Retail_handcraft_Discount").Value.Equals("1"))
                    {
                        // With this setting on, the discount compounds on the current price: sell
                        // price 9, retail price 10 and input 80 give 9 / 10 * 0.8 = 0.72.
                        disc = list.First().ItemSellprice / list.First().RetailPrice * disc;
                    }
                    // The check is skipped when the cashier's DiscountRate is 0. Otherwise a lower
                    // rate needs a second operator. Example: cashier limit 0.8 and disc 0.72 open
                    // the approval dialog, and an approver with DiscountRate 0.7 is accepted
                    // because 0.7 <= 0.72.
                    if (disc < User.oper.DiscountRate && User.oper.DiscountRate > 0)
                    {
                        string title = "折扣范围";
                        CommisionOper comm = new CommisionOper(title);
                        if (comm.ShowDialog() == DialogResult.OK)
                        {
                            if (comm.DiscountRate <= disc)
                            {
                                list.First().CommisionOper = commisionOper = comm.OperId;
                                Share.Log(string.Format("[{0}]授权[{1}]成功。", comm.OperId, title), true);
                            }
                            else
                            {
                                Share.Log(string.Format("[{0}]授权[{1}]失败。", comm.OperId, title), true);
                                MessageHelper.ShowInfo(string.Format("[{0}]授权[{1}]失败。", comm.OperId, title));
                                return;
                            }
                        }
                        else
                        {
                            return;
                        }
                    }

                    Item item = new ItemBLL().SelectItem(User.posBranchId, list.First().ItemId
                        , "", true, "", "", false, false).First();
                    // Both price floors are checked on the unrounded price RetailPrice * disc,
                    // before the rounding below.
                    if (list.First().RetailPrice * disc < item.MinRetailPrice)
                    {
                        throw new App_Code.ExceptionInfo("不允许低于最低售价销售。");
                    }

                    if (BufferList.GetSysSettingById("Retail_RetailItem_UnderPurchasePrice").Value.Equals("1")
                        && list.First().RetailPrice * disc < item.PurchasePrice)
                    {
                        throw new App_Code.ExceptionInfo("不允许低于进价销售。");
                    }

                    double disValue = list.First().RetailPrice * disc;
                    // Rounds to one decimal, midpoint away from zero, only when ValuationFlag is
                    // "0" and PriceJiaoRound is on: 9.99 * 0.85 = 8.4915 becomes 8.5.
                    if (list.First().ValuationFlag == "0" && BufferList.PriceJiaoRound)
                    {
                        disValue = Math.Round(disValue, 1, MidpointRounding.AwayFromZero);
                    }
                    // DiscountValue keeps the raw input rate (0.8 in the compounding example), not
                    // the 0.72 actually used for the price.
                    list.First().DiscountValue = BaseUtil.VarToFloat(inputDisc.InputValue) / 100;
                    list.First().ItemSellprice = disValue;
                    // The row total is recomputed from the new price; quantity 3 at 8.5 gives
                    // 25.5.
                    list.First().ItemPriceSum = list.First().ItemQuantity * list.First().ItemSellprice;
                    list.First().ItemPriceStatus = ItemElePriceStatus.C;
                    // PromotionFlag "2" differs from the "1" tested above, so discounting this row
                    // again does not hit the promotional-item refusal.
                    list.First().PromotionFlag = "2";
                    list.First().ChangeItem = true;
                    // This runs after the approval step above and assigns commisionOper again. When
                    // the discount-range approval was needed, commisionOper holds that approving
                    // operator; otherwise it is the one from FuncGrant, which can be empty.
                    list.First().CommisionOper = commisionOper;
                    //查找是否则存在促销 存在的情况下 将商品促销取消 
                    if (leftList1.GetItemCXcount(list.First().ItemId, list.First().ItemBarcode, list.First().ItemQuantity) != 0)
                    {
                        leftList1.UpdateItemPrice(list.First().ItemId, list.First().ItemBarcode, list.First().ItemQuantity
                            , retailPageBase.vipMain, list.First().IsItemBarodeUnit, false, true);
                    }
                    else
                    {
                        leftList1.SumItemListAmt();
                    }
                    string customerDisplay = BufferList.GetSysSettingById("Pos_CustomerDisplay_ShowInfo").Value;//获取在客显上面显示的价格类容
                    // An empty or unmatched setting value leaves the customer display untouched;
                    // TOTAL and PRICE send two-decimal numbers, SUMTOTAL sends the total label's
                    // text as it is.
                    if (!string.IsNullOrEmpty(customerDisplay))
                    {
                        switch (customerDisplay)
                        {
                            case "TOTAL"://小计（当前商品的总价）
                                MainMenuForm.customerDisplayInstance.CustomerDisplayShowData(list.First().ItemPriceSum.ToString("f2"), customerDisplay);
                                break;
                            case "SUMTOTAL": //合计（累计消费的金额）
                                MainMenuForm.customerDisplayInstance.CustomerDisplayShowData(leftList1.ucLabSumPromotionPrice.GetText(), customerDisplay);
                                break;
                            case "PRICE": //单价（当前选择的商品的单价）
                                MainMenuForm.customerDisplayInstance.CustomerDisplayShowData(disValue.ToString("f2"), customerDisplay);
                                break;
                        }
                    }
                    ShowItemCommendPicture2.Exec(leftList1);
                    // The total passed here is the sum of ItemPriceSum over all rows, not only the
                    // discounted one.
                    ShowItemCommendPicture2.ExecTotalMoney(leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>().Sum(a => a.ItemPriceSum));
                    Share.Log("更改当前商品：" + list.First().ItemId + "的折扣为" + disc.ToString("f4") + " (InputDiscount)", true);
                    //同步小Pos
                    MainMenuForm.vsc.Show(list.First().ItemName + "#" + list.First().ItemBarcode + "#" + disc.ToString("f4"), "UpdateDiscount");
                }
            }
            catch (App_Code.ExceptionInfo err)
            {
                // The failure is logged only when rows had been selected, so an early refusal such
                // as the 赠送 mode check is only shown, and only when IsShow is set.
                if (list.Count > 0)
                {
                    PriroVex.LogRecorder.AddExceptionRec("RetailPageServer", "InputDiscount", "", "更改当前商品：" + list.First().ItemId + "的折扣失败", err);
                }
                if (err.IsShow)
                {
                    MessageHelper.ShowInfo(err.Info);
                }
            }
        }

        #endregion

        #region 打印注释
        /// <summary>
        /// 打印注释
        /// </summary>
        #endregion
        public void IsOpenPosPrint()
        {
            // Flips the print flag and copies it into BufferList so both hold the same value.
            TempRetail.IsPosPrint = !TempRetail.IsPosPrint;
            BufferList.isPosPrint = TempRetail.IsPosPrint;
            MessageHelper.ShowInfo(TempRetail.IsPosPrint ? "打印已开启" : "打印已关闭");
        }

        #region 连称
        public void IsOpenPosWeights()
        {
            // For VersionType A or C nothing is toggled and no message appears.
            if (_SysSetting.VersionType == "A" || _SysSetting.VersionType == "C") { return; }
            BufferList.isPosWeights = !BufferList.isPosWeights;
            // When Km_AIScale_V20 is "1", turning continuous weighing on stops the ZHJScaleAI20
            // instance, and turning it off starts it again with the page handle.
            if (BufferList.GetSysSettingById("Km_AIScale_V20").Value == "1")
            {
                MessageHelper.ShowInfo(BufferList.isPosWeights ? "连称已开启,将不支持慧眼AI识别" : "连称已关闭");

                if (BufferList.isPosWeights)
                {
                    ZHJScaleAI20.Instance().Stop();
                }
                else
                {
                    ZHJScaleAI20.Instance().Start(retailPageBase.Handle);
                }
            }
            else
            {
                MessageHelper.ShowInfo(BufferList.isPosWeights ? "连称已开启" : "连称已关闭");
            }
        }

        #endregion

        #region 提货注释
        /// <summary>
        /// 提货注释
        /// </summary>
        #endregion
        public void RetailOnline()
        {
            if (_SysSetting.IsPracticeModel)
            {
                MessageHelper.ShowInfo("练习模式不能使用提货。");
                return;
            }
            // Pickup is refused while any row is on the list, as well as in practice mode or
            // offline.
            if (leftList1.ItemListPanel.Controls.Count > 0)
            {
                MessageHelper.ShowInfo("当前正在开单，不能进行提货。");
                return;
            }
            if (MainMenuForm.isInternet)
            {
                OrderMain om = new OrderMain(this);
                om.ShowDialog();
            }
            else
            {
                MessageHelper.ShowInfo("当前为断网状态，无法处理订单。");
            }
        }

        #region 送货、自提、外卖注释
        /// <summary>
        /// 送货、自提、外卖注释
        /// </summary>
        #endregion
        public void PickUpSet()
        {
            #region 送货、自提、外卖
            Share.Log("提货方式设置", true);
            // All rows go to itemPickUpinfo, not just highlighted ones; only the first row's
            // quantity is checked for a return.
            List<ItemSellDetailEntry> list = leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>().ToList<ItemSellDetailEntry>();
            if (list.Count == 0) { MessageHelper.ShowInfo("请先选择商品。"); return; }
            if (list.First().ItemQuantity < 0) { MessageHelper.ShowInfo("退货商品不能选择提货方式。"); return; }
            itemPickUpinfo itmPic = new itemPickUpinfo(list);
            itmPic.ShowDialog();
            #endregion
        }

        #region  同步数据
        /// <summary>
        /// 同步数据
        /// </summary>
        #endregion 
        public void AsyncData()
        {
            if (!MainMenuForm.isInternet)
            {
                MessageHelper.ShowInfo("当前断网状态，无法同步。");
                return;
            }
            TransHome th = new TransHome();
            th.ShowDialog();
        }

        #region 商品券兑换注释
        /// <summary>
        /// 商品券兑换注释
        /// </summary>
        #endregion
        public void ItemGiftUse()
        {
            // Redemption needs non-practice mode, sell mode 销售 and a network connection, checked
            // in that order.
            if (_SysSetting.IsPracticeModel)
            {
                MessageHelper.ShowInfo("练习模式不能使用商品券兑换"); return;
            }
            if (TempRetail.Sellwaystr != "销售")
            {
                MessageHelper.ShowInfo("销售模式才能使用商品券兑换"); return;
            }
            if (!MainMenuForm.isInternet)
            {
                MessageHelper.ShowInfo("断网不能使用商品券"); return;
            }
            ItemGiftUseForm t = new ItemGiftUseForm(leftList1, retailPageBase.Handle);
            if (t.ShowDialog() == DialogResult.OK)
            {
                string item_barocde = t.item.Id;
                double item_qty = t.item.ItemQty;
                bool isLoadFactor = true;
                // Items with UnitFactor above 1 are added by BarCode with factor loading off,
                // others by Id with it on. The item object itself is passed to AddItemToList only
                // when User.Retail_OpenYs is set.
                if (t.item.UnitFactor > 1) { item_barocde = t.item.BarCode; isLoadFactor = false; }
                AddItemToList(item_barocde, isLoadFactor, t.ItemGiftId, false, "", false, item_qty, t.IsOnline, false, false, !User.Retail_OpenYs ? null : t.item);
            }
        }
        #region 定金兑换
        public void ItemDepositReceive()
        {
            DepositPage dp = new DepositPage();
            dp.ShowDialog();
        }
        #endregion
        #region 选择出货仓库
        /// <summary>
        /// 切换出货仓库（注：不能做退货）
        /// 选择仓库窗体 默认为登录仓库 直接点确定就是登录仓库
        /// </summary>
        #endregion
        public void ChangeStorage()
        {
            // Switching is refused while rows exist; RetailSale later writes User.posStorageId
            // into the sale's BranchId.
            if (leftList1.ItemListPanel.Controls.Count > 0)
            {
                MessageHelper.ShowInfo("当前正在开单，不能切换出货仓库。");
                return;
            }
            SelectStorage ss = new SelectStorage();
            if (ss.ShowDialog() == DialogResult.OK)
            {
                User.posStorageId = ss.selectedBranchId;
                User.posStorageName = ss.selectedBranchName;
                SysSettingBaseView editGroup = new SysSettingBaseView();
                editGroup.Storages = User.posStorageId;

                Share.Log("切换出货仓库为：[" + User.posStorageId + "]" + User.posStorageName, true);
            }
        }


        #region 上传日志业务
        /// <summary>
        /// 上传日志业务
        /// </summary>
        #endregion 
        public void UploadLocalFile()
        {
            if (!MainMenuForm.isInternet)
            {
                MessageHelper.ShowInfo("当前断网状态，无法上传日志。");
                return;
            }
            UploadLocalFile up = new UploadLocalFile();
            up.ShowDialog();
            // The log entry is written after the dialog closes, whatever its result.
            Share.Log("上传日志文件 (UploadLocalFile)", true);
        }

        #region 服务业务
        /// <summary>
        /// 服务业务
        /// </summary>
        #endregion 
        public void ShowService()
        {
            // CashierGrant is read as a string of positional flags; under 50 characters means
            // positions 48 and 49 do not exist, so access is refused.
            string casGrant = new OperatorBLL().Load(User.userId).CashierGrant;
            if (casGrant.Length < 50)
            {
                MessageHelper.ShowInfo("您没有当前操作的权限。");
            }
            else
            {
                // These are the 49th and 50th characters; the menu opens when either one is not
                // "0".
                string yuyue_flag = casGrant.Substring(48, 1);
                string baoxiu_flag = casGrant.Substring(49, 1);
                if (yuyue_flag == "0" && baoxiu_flag == "0")
                {
                    MessageHelper.ShowInfo("您没有当前操作的权限。");
                }
                else
                {
                    FrmServiceMenu service = new FrmServiceMenu();
                    service.ShowDialog();
                }
            }
        }

        #region 奖品业务
        /// <summary>
        /// 奖品业务
        /// </summary>
        #endregion 
        public void ShowPrize()
        {
            FrmPrizeItem fpi = new FrmPrizeItem();
            fpi.ShowDialog();
        }



        #region 银联二维码
        public void ShowUnionPayMenu()
        {
            var fp = new UnionPayMenu();
            fp.ShowDialog();
        }
        #endregion 银联二维码

        #region 结账

        #region 生成零售单
        /// <summary>
        /// 生成零售单
        /// </summary>
        /// <param name="PosRetail">零售单</param>
        #endregion 
        public void RetailSale(Retail PosRetail)
        {
            Share.DebugLog("构建销售单", true);
            // When TempRetail already holds payments, the promotion pass and delivery form are
            // skipped and the saved customer is restored from TempRetail instead.
            if (TempRetail.XmlToRetailPay().Count > 0)
            {
                int count = TempRetail.XmlToRetailEntry(true).Count;
                PosRetail.RetailCustomer = TempRetail.XmlToRetailCustomer();
            }
            else
            {
                // Promotions are applied and totals summed before the checks below read the rows.
                CheckOutPromotion();
                leftList1.SumItemListAmt();
                // Rows with PickUpType "3" are grouped by DeliveryBranchId; two different branches
                // give two groups and the sale is refused.
                if (leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>()
                    .Where(a => a.PickUpType == "3").GroupBy(t => new { t.DeliveryBranchId, t.PickUpType }).Count() > 1)
                {
                    throw new App_Code.ExceptionInfo("不允许多门店配送商品");
                }
                // The delivery form is skipped only when IsPayEvtatixBarcode is set and
                // PayEvtatixBarcode is non-empty.
                if (!BufferList.IsPayEvtatixBarcode || String.IsNullOrEmpty(BufferList.PayEvtatixBarcode))
                {
                    #region 新增「送货｜自提｜外卖」配送信息
                    int sendCount = leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>().Where(a => a.PickUpType == "1").Count();
                    int sendTiCount = leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>().Where(a => a.PickUpType == "2").Count();
                    int waiMaiCount = leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>().Where(a => a.PickUpType == "3").Count();


                    RetailCustomerForm custForm = null;
                    // Form mode is "0" when only PickUpType 1 rows exist, "2" when type 1 is mixed
                    // with type 2 or 3, and "1" when only types 2 or 3 exist. With none of these,
                    // no form is shown and the customer is left as it was.
                    if (sendCount > 0)
                    {
                        if (sendTiCount > 0 || waiMaiCount > 0) { custForm = new RetailCustomerForm("2", retailPageBase.vipMain, retailPageBase.rCustomer); }
                        else { custForm = new RetailCustomerForm("0", retailPageBase.vipMain, retailPageBase.rCustomer); }
                    }
                    else
                    {
                        if (sendTiCount > 0 || waiMaiCount > 0) { custForm = new RetailCustomerForm("1", retailPageBase.vipMain, retailPageBase.rCustomer); }
                    }
                    if (custForm != null)
                    {
                        custForm.ShowDialog();
                        // The form result is stored on the sale, on the page and in TempRetail,
                        // which is where the restore branch above reads it back from.
                        PosRetail.RetailCustomer = retailPageBase.rCustomer = custForm.rCustomer;
                        TempRetail.RetailCustomerToXml(PosRetail.RetailCustomer);
                    }
                    #endregion
                }
            }
            // IC card payment is tried only in 销售 mode, with Retail_OpenYs off, for a member whose
            // class card flag is not "0".
            if (!User.Retail_OpenYs && TempRetail.Sellwaystr.Equals("销售"))
            {
                if (retailPageBase.vipMain != null && retailPageBase.vipMain.VipClsMode.VipClsCardFlag != "0")
                {
                    PayMentByICCard(PosRetail);
                }
            }
            ItemGiftTopay(PosRetail);
            // One timestamp feeds both BusinessDate and OperDate, so the two cannot fall on
            // different days.
            DateTime nowTime = DateTime.Now;
            PosRetail.Id = SheetIdInfo.getNewSheetId();
            PosRetail.Type = "RT";
            PosRetail.BranchId = User.posStorageId;
            PosRetail.SellWay = "A";
            // Amount is read from the header total here and may be replaced by its absolute value
            // in the stored-value step below.
            PosRetail.Amount = retailPageBase.retailLogo1.headerBalance1.SumPromotionPrice;
            PosRetail.BusinessDate = nowTime.ToString("yyyy-MM-dd");
            if (retailPageBase.vipMain != null) { PosRetail.VipId = retailPageBase.vipMain.Id; }
            PosRetail.OperId = User.userId;
            PosRetail.OperBranchId = User.oper.BranchId;
            PosRetail.OperDate = nowTime.ToString("yyyy-MM-dd HH:mm:ss");
            PosRetail.Memo = retailPageBase.memoStr;
            // A GUID with dashes removed and lowercased gives 32 hex characters.
            PosRetail.UniquenessStr = Guid.NewGuid().ToString().Replace("-", "").ToLower();
            // GetRetailEntry receives the sale after Id and the other header fields above are set.
            PosRetail.RetailEntryList = GetRetailEntry(PosRetail, "0");


            #region  使用大会员储值卡余额付款
            if (retailPageBase.vipMain != null)//只有会员档时才显示显示下面的提醒信息
            {
                // The stored-value offer needs a FroeVip whose vipcardno equals the member Id, an
                // empty PayEvtatixBarcode, and a balance strictly greater than the total; a
                // balance exactly equal to the total gets no offer.
                if (MainMenuForm.FroeVip != null && 
                    BufferList.PayEvtatixBarcode == "" && 
                    MainMenuForm.FroeVip.vipcardno == retailPageBase.vipMain.Id 
                    && retailPageBase.vipMain.Balance > retailPageBase.retailLogo1.headerBalance1.SumPromotionPrice)
                {
                    KmQwCommBLL.UseVipPaymentTip();
                    if (MessageHelper.ShowOKReturn("储值卡" + retailPageBase.vipMain.Id + " 可用金额" + retailPageBase.vipMain.Balance.ToString() + "是否用于进行本次付款？") == DialogResult.Yes)
                    {

                        if (PosRetail.RetailPayList == null) PosRetail.RetailPayList = new List<RetailPay>();
                        // The tip is closed with "1" on acceptance and with "0" on refusal.
                        KmQwCommBLL.CloseVipPaymentTip("1");
                        RetailPay too = new RetailPay();
                        too.SheetId = PosRetail.Id;
                        // Sequence continues after the payments already in the list: with two
                        // present, this one gets 3.
                        too.Sequence = PosRetail.RetailPayList.Count + 1;

                        too.PayWay = PayWayType.E.ToString();                                   //支付编号
                        too.PayWayName = "储值卡";                                          //支付名称
                        too.CardId = retailPageBase.vipMain.Id;                               //支付卡号
                        too.CoinId = "RMB";                                                 //货币编号
                        too.SellWay = "A";                                                  //销售方式
                        // The whole total is paid as an absolute value, so a total of -20 records
                        // a payment of 20.
                        too.PayAmt = Math.Abs(retailPageBase.retailLogo1.headerBalance1.SumPromotionPrice);           //支付金额
                        too.ExchangeRate = 1;                                               //兑换汇率
                        PosRetail.RetailPayList.Add(too);

                        // The header is refreshed with the total minus the amount paid; a total of
                        // 50 paid in full leaves 0.
                        retailPageBase.retailLogo1.headerBalance1.showInfo(null, retailPageBase.retailLogo1.headerBalance1.SumPromotionPrice - too.PayAmt);//充值支付
                        PosRetail.Amount = Math.Abs(retailPageBase.retailLogo1.headerBalance1.SumPromotionPrice);
                    }
                    else
                    {
                        KmQwCommBLL.CloseVipPaymentTip("0");
                    }
                }
            }
            #endregion

            Share.Log("RetailSale()结束", true);
        }

        #endregion
    }

    
}
