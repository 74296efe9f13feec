/*
 * A gift-voucher redemption dialog for a retail sale. The cashier types a voucher number and
 * confirms it with Enter or the on-screen keypad. The dialog then resolves the item to add and
 * leaves the result in item, ItemGiftId and IsOnline, and setting DialogResult to OK closes it.
 * The constructor first collects the voucher numbers already on the sale's item list, so reused
 * vouchers and a second online voucher can be refused. On confirm, enterIn picks a path from
 * chkOnline. When unchecked, it looks the voucher up through GiftTicketClient. When checked, it
 * goes to YsCardUsed or WxCardUsed depending on User.Retail_OpenYs.
 */
using TalleNia_Controls;
using TalleNia_Controls.CustomControls;
using JalnoVo;
using BravoVo.UserControls.RetailPos;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PelroTor;

using BravoVo.UserControls.UserControlPay;

namespace BravoVo.FuctionForm
{
    public partial class ItemGiftUseForm : Pageborder 
    {
        /// <summary>
        /// The item the caller should add after an OK result. Each successful path sets it before
        /// setting DialogResult.
        /// </summary>
        public Item item;
        /// <summary>
        /// On the local and WX paths this is the trimmed text the cashier typed. On the Ys path it
        /// is model.couponCode as returned by the service.
        /// </summary>
        public string ItemGiftId;
        /// <summary>
        /// The constructor sets this to false. Only the Ys path and a confirmed showLetterBoard set
        /// it to true, so a voucher redeemed on the local path stays false.
        /// </summary>
        public bool IsOnline = false;
        /// <summary>
        /// GiftNo of every line already on the sale that carries one. The local path compares the
        /// looked-up GiftTicketId against it, while the online paths compare the typed text.
        /// </summary>
        public List<string> ItemGiftedList = new List<string>();
        /// <summary>
        /// True when any existing line is marked IsOnlineGiftItem "1". Both online paths then
        /// refuse another voucher, so at most one online voucher goes on a sale.
        /// </summary>
        public bool IsHastOnlineGift = false;
        /// <summary>
        /// Stays IntPtr.Zero unless the Retail_OpenYs system setting is "1".
        /// </summary>
        public IntPtr RetailPageHwnd=IntPtr.Zero;
        /// <summary>
        /// The WX path passes its GetItemList() result to RestrictedCheckTicket.
        /// </summary>
        leftList _leftList;

        public ItemGiftUseForm(leftList leftlist,IntPtr retailPageHwnd)
        {
            InitializeComponent();
            _leftList = leftlist;
            // The keypad's enter is wired here to enterIn, so it follows the checkbox just like
            // the Enter key does.
            uFullBoardNum1.eleenterClick += (o, args) => enterIn();
            // With this setting at "1", the checkbox is relabelled and pre-checked, so the first
            // confirm takes an online path. The setting is separate from User.Retail_OpenYs, which
            // enterIn reads to choose between the Ys and WX paths.
            if (App_Code.BufferList.GetSysSettingById("Retail_OpenYs").Value=="1")
            {
                chkOnline.Text = "有数商品券 F12";
                chkOnline.Checked = true;
                this.RetailPageHwnd = retailPageHwnd;
            }
            IsHastOnlineGift = false;
            // Cast requires every control in ItemListPanel to be an ItemSellDetailEntry, and it
            // throws InvalidCastException as soon as one is not.
            List<ItemSellDetailEntry> itemds = leftlist.ItemListPanel.Controls.Cast<ItemSellDetailEntry>().Where(a => !string.IsNullOrEmpty(a.GiftNo)).ToList();
            if (itemds != null && itemds.Count() > 0)
            {
                foreach (ItemSellDetailEntry entryitem in itemds)
                {
                    ItemGiftedList.Add(entryitem.GiftNo);
                    // Once one online line is found, the flag stays true and the string test is
                    // skipped for the remaining lines.
                    if (!IsHastOnlineGift && "1".Equals(entryitem.IsOnlineGiftItem))
                    {
                        IsHastOnlineGift = true;
                    }
                }
            }
            IsOnline = false;
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // 256 and 260 are the Win32 WM_KEYDOWN and WM_SYSKEYDOWN message codes, so key repeats
            // are handled the same as the first press.
            int WM_KEYDOWN = 256; int WM_SYSKEYDOWN = 260;
            if (msg.Msg == WM_KEYDOWN || msg.Msg == WM_SYSKEYDOWN)
            {
                switch (keyData)
                {
                    case Keys.Escape:
                        this.uFullBoardNum1_elecloseClick(null, null);
                        break;
                    case Keys.Enter:
                        this.enterIn();
                        break;
                    case Keys.F12:
                        // F12 flips the checkbox, which switches the path the next confirm will
                        // take.
                        if(chkOnline.Checked)
                        {
                            chkOnline.Checked = false;
                        }
                        else 
                        { chkOnline.Checked = true; }
                        break;
                }
            }
            // The override never returns true itself, so base processing still runs for every key,
            // including ones handled above.
            return base.ProcessCmdKey(ref msg, keyData);
        }

        #region  软键盘事件
        private void uFullBoardNum1_eleClearClick(object sender, EventArgs e)
        {
            this.textGift.Text = string.Empty;
        }

        /// <summary>
        /// Escape also ends here. Closing a modal form without setting DialogResult leaves the
        /// caller with Cancel.
        /// </summary>
        private void uFullBoardNum1_elecloseClick(object sender, EventArgs e)
        {
            this.Close();
        }
        #endregion

        /// <summary>
        /// Both the Enter key and the keypad's enter land here. The checkbox is read at confirm
        /// time, not when it changes.
        /// </summary>
        private void enterIn()
        {
            if(chkOnline.Checked)
            {
                //有数
                if (User.Retail_OpenYs)
                {
                    YsCardUsed();
                }
                else
                { WxCardUsed(); }

            }
            else
            { uFullBoardNum1_eleenterClick(null, null); }
        }


        /// <summary>
        /// Local voucher path. Offline use and special characters are refused first. Blank or
        /// whitespace-only input does nothing and leaves the dialog open.
        /// </summary>
        private void uFullBoardNum1_eleenterClick(object sender, EventArgs e)
        {
            try
            {
                if (!MenuSetting.MainMenuForm.isInternet)
                {
                    MessageHelper.ShowInfo("断网不能使用商品券");
                    return;
                }
                if (App_Code.PosBaseUnit.IsSpecialChar(textGift.Text))
                {
                    MessageHelper.ShowInfo("输入值不能包含特殊字符！"); return;
                }
                if (!string.IsNullOrEmpty(this.textGift.Text.Trim()))
                {
                    CybeLix.GiftTicketClient gift = new CybeLix.GiftTicketClient();
                    System.Data.DataTable dt = null;
                    // Any failure of the lookup call is turned into ExceptionInfo, so the outer
                    // catch logs it, clears the box and shows the message.
                    try
                    {
                        dt = gift.GetGiftCertificateEntity(this.textGift.Text.Trim());
                    }
                    catch (Exception exGC)
                    {
                        Console.WriteLine(exGC.Message);
                        throw new App_Code.ExceptionInfo("此商品券兑换商品不存在");
                    }
                    // The returned table is wrapped in ItemGift, and searchGift("") yields the
                    // GiftModel whose PresentBarcode and PresentItem select the item below.
                    GiftModel gm = new RetailPos.ItemGift(null, dt).searchGift("");
                    DorraVik.ItemBLL itemBLL = new DorraVik.ItemBLL();
                    IList<Item> item = itemBLL.SelectItemBarcodeUnit(User.posBranchId, gm.PresentBarcode, gm.PresentItem, true, "");
                    if (item == null || item.Count() == 0) { throw new App_Code.ExceptionInfo("此商品券兑换商品不存在"); }
                    // The duplicate test uses the GiftTicketId from the lookup, so the same
                    // voucher is caught even if it was typed differently.
                    if (ItemGiftedList.Contains(gm.GiftTicketId)) { throw new App_Code.ExceptionInfo("商品券不能重复使用"); }

                    this.item = item.First();
                    // Quantity equals the voucher's ParValue, so a ParValue of 3 adds the item
                    // with ItemQty 3.
                    this.item.ItemQty = gm.ParValue;//实发数量为商品券面值            
                    ItemGiftId = this.textGift.Text.Trim();
                    // Setting DialogResult on a modal form closes it, and the caller then reads
                    // item and ItemGiftId.
                    DialogResult = DialogResult.OK;
                }
            }
            catch (App_Code.ExceptionInfo ex)
            {
                // Only ExceptionInfo is caught here. Any other exception from the lookups
                // propagates to the caller of enterIn.
                Share.Log("兑换礼券失败：" + ex.Message);
                this.textGift.Text = string.Empty;
                MessageHelper.ShowInfo(ex.Info);
            }
        }


        /// <summary>
        /// 有数卡券使用规则
        /// </summary>
        private void YsCardUsed()
        {
            // The checks run in order: offline, special characters, blank input, a code already on
            // the sale, an online voucher already on the sale, and then the service query. Each
            // refusal shows a message and keeps the typed text.
            try
            {
                if (!BravoVo.MenuSetting.MainMenuForm.isInternet)
                {
                    MessageHelper.ShowInfo("断网不能使用商品券");
                    return;
                }
                if (App_Code.PosBaseUnit.IsSpecialChar(textGift.Text))
                {
                    MessageHelper.ShowInfo("输入值不能包含特殊字符！"); return;
                }
                if (!string.IsNullOrEmpty(this.textGift.Text.Trim()))
                {
                    if (ItemGiftedList.Contains(this.textGift.Text.Trim()))
                    {
                        MessageHelper.ShowInfo("有数商品券不能重复使用");
                        return;
                    }

                    if (IsHastOnlineGift)
                    {
                        MessageHelper.ShowInfo("不允许同时核销多张有数商品券");
                        return;
                    }

                    CybeLix.GiftTicketClient gift = new CybeLix.GiftTicketClient();
                    CybeLix.YsConsume model = null;
                    try
                    {
                        // A query failure shows the exception text and returns without clearing
                        // the box, so the cashier can retry.
                        model = gift.YsQueryConsumeTicket(this.textGift.Text.Trim(), User.loginKey);
                    }
                    catch (Exception ex)
                    {
                        MessageHelper.ShowInfo(ex.Message);
                        return;
                    }
                    if (model != null)
                    {
                        // A couponState of 1 is treated as already redeemed.
                        if (model.couponState == 1)
                        {
                            MessageHelper.ShowInfo("此券已被核销！");
                            return;
                        }

                        // Each bound is checked only when present. For example, a start of 10:00
                        // refuses at 09:59, and an expiry of 18:00 refuses at 18:01.
                        DateTime now = DateTime.Now;
                        if (model.usableStartTime !=null )
                        {
                            if (now < model.usableStartTime.GetValueOrDefault())
                            {
                                MessageHelper.ShowInfo("此券还未到使用时间！");
                                return;
                            }
                        }
                        
                        if (model.expireDate!= null)
                        {
                            if (now > model.expireDate.GetValueOrDefault())
                            {
                                MessageHelper.ShowInfo("此券已过期！");
                                return;
                            }
                        }

                        var items = new DorraVik.ItemBLL().SelectItem(User.posBranchId, model.goodsCode, model.goodsUpc, true,"","",false,true);
                        if (items == null || items.Count<=0)
                        {
                            MessageHelper.ShowInfo("礼品券关联的商品不存在，不能兑换使用...");
                            // Unchecking sends the next confirm to the local path.
                            chkOnline.Checked = false;
                            return;
                        }

                        // This flag and the base item are set before the barcode-unit lookup, so
                        // they hold even when no unit is found.
                        IsOnline = true;
                        item = items[0];
                        var itemBarcodeUnit = new DorraVik.ItemBLL().SelectItemBarcodeUnit(model.goodsUpc, User.posBranchId);
                        // When a barcode unit exists, its barcode, unit, prices and factor replace
                        // the item's, and the sell price follows the unit's retail price. The name
                        // becomes the unit's BarCodeName if it is non-blank, otherwise
                        // "name(unit)", for example Cola and Box give "Cola(Box)".
                        if (itemBarcodeUnit != null)
                        {
                            item.BarCode = itemBarcodeUnit.BarCode;
                            item.UnitId = itemBarcodeUnit.UnitId;
                            item.UnitName = itemBarcodeUnit.UnitName;
                            item.RetailPrice = itemBarcodeUnit.RetailPrice;
                            item.ViplPrice = itemBarcodeUnit.VipPrice;
                            item.MinRetailPrice = itemBarcodeUnit.MinRetailPrice;
                            item.UnitFactor = itemBarcodeUnit.UnitFactor;
                            item.BranchPrice = itemBarcodeUnit.BranchPrice;
                            item.ItemSellprice = item.RetailPrice;
                            item.IsItemBarcodeUnit = true;
                            if (itemBarcodeUnit.BarCodeName != null && itemBarcodeUnit.BarCodeName.Trim() != "")
                            {
                                item.ItemName = itemBarcodeUnit.BarCodeName;
                            }
                            else
                            {
                                item.ItemName = (item.ItemName + "(" + item.UnitName + ")");
                            }
                        }
                        // A missing couponNum counts as one unit.
                        item.ItemQty = model.couponNum == null ? 1 : model.couponNum.Value;
                        ItemGiftId = model.couponCode;
                        DialogResult = DialogResult.OK;                         
                    }
                }
            }
            catch (App_Code.ExceptionInfo ex)
            {
                // This catch shows a generic failure text rather than ex.Info, and it clears the
                // box.
                Share.Log("兑换礼券失败：" + ex.Message);
                this.textGift.Text = string.Empty;
                MessageHelper.ShowInfo("兑换礼券失败");
            }
        }

        /// <summary>
        /// 微信卡券使用规则
        /// </summary>
        private void WxCardUsed()
        {
            // Unlike the Ys path, a reused code or an existing online voucher throws ExceptionInfo
            // here. The catch below therefore also clears the typed text.
            try
            {
                if (!BravoVo.MenuSetting.MainMenuForm.isInternet)
                {
                    MessageHelper.ShowInfo("断网不能使用商品券");
                    return;
                }
                if (App_Code.PosBaseUnit.IsSpecialChar(textGift.Text))
                {
                    MessageHelper.ShowInfo("输入值不能包含特殊字符！"); return;
                }
                if (!string.IsNullOrEmpty(this.textGift.Text.Trim()))
                {
                    if (ItemGiftedList.Contains(this.textGift.Text.Trim()))
                    {
                        throw new App_Code.ExceptionInfo("微信商品券不能重复使用");
                    }

                    if (IsHastOnlineGift)
                    {
                        throw new App_Code.ExceptionInfo("不允许同时核销多张微商城商品券");
                    }

                    WXOnLineReturnInfo info = new WXOnLineReturnInfo();
                    // The untrimmed text is sent together with the items already on the sale.
                    info = DorraVik.WXPayBLL.RestrictedCheckTicket(this.textGift.Text, User.posBranchId, _leftList.GetItemList());
                    // A result needs both Success and ErrorCode "0000". Any other code is mapped
                    // to a message by GetWxReturnMsg, falling back to the default text.
                    if (info.Success)
                    {
                        if (info.ErrorCode != "0000")
                        {
                            string message= "该券不能使用...";
                            if(info!=null&&!string.IsNullOrEmpty(info.ErrorCode))
                            {
                                message = WxCommon.GetWxReturnMsg(info.ErrorCode, message);
                            }
                            MessageHelper.ShowInfo(message);

                            this.textGift.Focus();
                            return;
                        }
                        // Only tickets of class "GIFT" can be exchanged for an item here.
                        if (info.ticketInfo.TicketClsType != "GIFT")
                        {
                            MessageHelper.ShowInfo("非礼品券，不能兑换使用...");

                            this.textGift.Focus();
                            return;
                        }
                        Item item = null;
                        // Without an IntlBarCode no item is looked up, and showLetterBoard
                        // receives null. The gift item then comes only from what WXCardInfo
                        // returns.
                        if (!string.IsNullOrEmpty(info.ticketInfo.IntlBarCode))
                        {
                            var items = new DorraVik.ItemBLL().SelectItem(User.posBranchId, info.ticketInfo.GoodsBarCode, info.ticketInfo.IntlBarCode, true,"","",false,false);
                            if (items == null || items.Count <= 0)
                            {
                                MessageHelper.ShowInfo("礼品券关联的商品不存在，不能兑换使用...");
                                textGift.Focus();
                                return;
                            }
                            item = items[0];
                            ItemBarcodeUnit itemBarcodeUnit = new DorraVik.ItemBLL().SelectItemBarcodeUnit(info.ticketInfo.IntlBarCode, User.posBranchId);
                            if (itemBarcodeUnit != null)
                            {
                                // This is the same unit override as the Ys path: the unit's
                                // barcode, prices and factor replace the item's, and the name
                                // falls back to "name(unit)".
                                item.BarCode = itemBarcodeUnit.BarCode;
                                item.UnitId = itemBarcodeUnit.UnitId;
                                item.UnitName = itemBarcodeUnit.UnitName;
                                item.RetailPrice = itemBarcodeUnit.RetailPrice;
                                item.ViplPrice = itemBarcodeUnit.VipPrice;
                                item.MinRetailPrice = itemBarcodeUnit.MinRetailPrice;
                                item.UnitFactor = itemBarcodeUnit.UnitFactor;
                                item.BranchPrice= itemBarcodeUnit.BranchPrice;
                                item.ItemSellprice = item.RetailPrice;
                                item.IsItemBarcodeUnit = true;
                                if(itemBarcodeUnit.BarCodeName!=null&& itemBarcodeUnit.BarCodeName.Trim() != "")
                                {
                                    item.ItemName = itemBarcodeUnit.BarCodeName;
                                }
                                else
                                {
                                    item.ItemName = item.ItemName + "(" + item.UnitName + ")";
                                }
                            }
                        }
                        showLetterBoard(info, item);
                    }
                    else
                    {
                        string message = "该券不能使用...";
                        if (info != null && !string.IsNullOrEmpty(info.ErrorCode))
                        {
                            message = WxCommon.GetWxReturnMsg(info.ErrorCode.Trim(), message);
                        }
                        MessageHelper.ShowInfo(message);
                        textGift.Focus();
                    }
                }
            }
            catch (App_Code.ExceptionInfo ex)
            {
                Share.Log("兑换礼券失败：" + ex.Message);
                this.textGift.Text = string.Empty;
                MessageHelper.ShowInfo(ex.Info);
            }
        }

        /// <summary>
        /// 获取到微信券的询问窗口
        /// </summary>
        /// <param name="info"></param>
        /// <param name="iteminfo"></param>
        public void showLetterBoard(JalnoVo.WXOnLineReturnInfo info, Item iteminfo = null)
        {
            // Shows the card details modally. Only an OK there goes on to take the gift item from
            // uc._giftItem; any other result returns focus to the voucher box.
            WXCardInfo uc = new WXCardInfo(info, null, iteminfo);
            if (uc.ShowDialog() == DialogResult.OK)
            {
                ItemGiftId = this.textGift.Text.Trim();
                IsOnline = true;
                // A confirmed card with no gift item clears the box and sets Cancel, which closes
                // this dialog without a result item even though IsOnline was already set.
                if (uc != null && uc._giftItem != null)
                {
                    item = uc._giftItem;
                    ItemGiftId = this.textGift.Text.Trim();
                    DialogResult = DialogResult.OK;
                }
                else
                {
                    this.textGift.Text = string.Empty;
                    MessageHelper.ShowInfo("微商城券没有关联到商品,请检查");
                    DialogResult = DialogResult.Cancel;
                }
            }
            else
            { textGift.Focus(); }
        }


        /// <summary>
        /// enterIn reads chkOnline.Checked at confirm time, so a change by click, F12 or code only
        /// affects which path the next confirm takes.
        /// </summary>
        private void chkOnline_CheckedChanged(object sender, EventArgs e)
        {
        }
    }
}
