/*
 * Shows a member's loyalty-point promotions, which are fetched from the server, and lets the
 * cashier redeem one that qualifies. The constructor checks connectivity, loads the list and
 * builds one clickable label per promotion in SheetList. Clicking a label sets Index and calls
 * ShowDetails, which redraws the required items and gift rows below the designer's header rows.
 * Index is the shared state: both the gift selection limit and redemption read the current
 * promotion through it. btn_ok_Click validates the selection, checks stock and calls the server
 * exchange; for goods gifts it then saves and prints a local sheet under the same sheet id, and
 * closes with OK.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using ElleRio;
using Quanerel.Core;
using BravoVo.UserControls.mainMenu;
using BravoVo.RetailPos;
using PelroTor;

namespace BravoVo.FuctionForm
{
    /// <summary>
    /// Dialog listing a member's loyalty-point promotions. It checks stock for the chosen gifts and
    /// redeems them online, recording goods gifts as a zero-value local sale with a receipt.
    /// </summary>
    public class VipPoint : Pageborder
    {
        /// <summary>
        /// Backing field for Index: the position in VipPointList of the promotion now on screen. It
        /// starts at 0 and is only changed through the Index setter.
        /// </summary>
        private int _Index;
        /// <summary>
        /// 当前选中的促销方案
        /// </summary>
        private int Index
        {
            get { return _Index; }
            set
            {
                // Highlights the scheme label whose Tag equals the new index and clears the rest.
                // The tags are the list positions set in BindSheetList.
                var LabList = from Control c in SheetList.Controls select c as Label;
                // SheetList only ever receives the labels added by BindSheetList, so each item
                // here carries a position string in its Tag.
                foreach (var item in LabList)
                {
                    // The comparison is done on strings, so an index of 2 matches the label whose
                    // Tag is "2" and no other.
                    if (item.Tag.ToString() == value.ToString())
                    {
                        item.BackColor = System.Drawing.Color.FromArgb(9, 146, 253);
                    }
                    else
                    {
                        item.BackColor = System.Drawing.Color.Transparent;
                    }
                }
                // The new value is stored only after the loop, so the old index is still current
                // while the labels are recoloured.
                _Index = value;
            }
        }

        /// <summary>
        /// The member passed to the constructor. It is assigned only on the path where the dialog
        /// can show. Its Id goes into the exchange request and the local sheet, and the whole
        /// object is passed to receipt formatting.
        /// </summary>
        private JalnoVo.Vip VipM;
        public VipPoint(List<VipPointPromotionEntity> vipPointList, JalnoVo.Vip vip)
        {
            // When offline or when the server returns no records, the controls are never built and
            // CanShow stays false. The caller must check CanShow before showing the dialog.
            if (!MenuSetting.MainMenuForm.isInternet)
            {
                MessageHelper.ShowInfo("断网状态不能查看会员积点。");
                CanShow = false;
                return;
            }
            // A new API client is created here and another one in btn_ok_Click; no client is kept
            // between calls.
            CybeLix.Client.ClientApi api = new CybeLix.Client.ClientApi();
            // The list is always fetched from the server for this member and branch.
            VipPointList = api.GetVipPointList(vip.Id, User.posBranchId);
            if (VipPointList.Count == 0)
            {
                MessageHelper.ShowInfo("无会员积点记录。");
                CanShow = false;
                return;
            }
            // Runs only once the list is known to be non-empty. It must come before BindSheetList,
            // which adds labels to SheetList and reads its width.
            InitializeComponent();
            VipM = vip;
            BindSheetList();
            CanShow = true;
        }

        /// <summary>
        /// 点击方案名称
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void lab_Click(object sender, EventArgs e)
        {
            // Index is set before ShowDetails runs, so by the time the gift rows exist,
            // giftItem_OnSelClick and btn_ok_Click read the same promotion that was just drawn.
            Index = int.Parse((sender as Label).Tag.ToString());
            ShowDetails(Index);
        }

        /// <summary>
        /// 左边方案列表
        /// </summary>
        private List<VipPointPromotionEntity> VipPointList { get; set; }

        /// <summary>
        /// 绑定方案列表
        /// </summary>
        private void BindSheetList()
        {
            // The constructor calls this only after it has checked that the list has at least one
            // entry. The guard matters only for other callers.
            if (VipPointList != null && VipPointList.Count > 0)
            {
                for (int i = 0; i < VipPointList.Count; i++)
                {
                    Label lab = new Label();
                    lab.AutoSize = false;
                    // Each label takes the full panel width, so the flow panel puts every
                    // promotion on its own row.
                    lab.Width = SheetList.Width;
                    lab.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Bold);
                    lab.TextAlign = ContentAlignment.MiddleLeft;
                    lab.Height = 40;
                    // Falls back to the promotion Id when the name is empty.
                    lab.Text = !string.IsNullOrEmpty(VipPointList[i].Name) ? VipPointList[i].Name : VipPointList[i].Id;
                    lab.Margin = new Padding(0, 0, 0, 5);
                    // The tag is the position in VipPointList as a string; lab_Click and the Index
                    // setter parse it back.
                    lab.Tag = i.ToString();
                    lab.Click += lab_Click;
                    SheetList.Controls.Add(lab);
                }
                // The first promotion is shown and highlighted on open.
                ShowDetails(0);
                // Setting Index after ShowDetails only recolours the labels; _Index already holds
                // 0 from its default, so ShowDetails(0) and later reads agree.
                Index = 0;
            }
        }

        /// <summary>
        /// Set by the constructor. False means the dialog has nothing to show.
        /// </summary>
        public bool CanShow = false;

        /// <summary>
        /// Stays false unless a coupon exchange succeeds, so after a goods gift or a cancel it
        /// reads false. The caller can check it after the dialog returns OK.
        /// </summary>
        public bool VipGiftItemFlag = false;

        /// <summary>
        /// 显示详细信息
        /// </summary>
        /// <param name="index"></param>
        private void ShowDetails(int index)
        {
            #region 清理记录
            // Index 0 of BuyList and GiftList is the designer's header row (IsTitle true), so
            // clearing stops at one control and the header survives each redraw.
            while (BuyList.Controls.Count > 1)
            {
                BuyList.Controls.RemoveAt(1);
            }
            while (GiftList.Controls.Count > 1)
            {
                GiftList.Controls.RemoveAt(1);
            }
            #endregion
            VipPointPromotionEntity vp = VipPointList[index];
            if (vp.BuyItems != null && vp.BuyItems.Count > 0)
            {
                foreach (BuyItem item in vp.BuyItems)
                {
                    // Buy rows get no Qty and no ItemId, and no selection handler is attached to
                    // them, so clicking one never reaches giftItem_OnSelClick.
                    VipPointItem buyItem = new VipPointItem();
                    buyItem.Barcode = item.Barcode;
                    buyItem.ItemName = item.ItemName;
                    buyItem.IsTitle = false;
                    buyItem.IsGiftItem = false;
                    buyItem.Width = BuyList.Width;
                    BuyList.Controls.Add(buyItem);
                }
            }

            if (vp.GiftItems != null && vp.GiftItems.Count > 0)
            {
                // Counts the gift rows in list order; only this position decides which rows start
                // selected.
                int i = 0;
                foreach (GiftItem item in vp.GiftItems)
                {
                    VipPointItem giftItem = new VipPointItem();
                    giftItem.IsGiftItem = true;
                    giftItem.Barcode = item.Barcode;
                    giftItem.ItemName = item.ItemName;
                    giftItem.Qty = item.Qty;
                    giftItem.IsTitle = false;
                    giftItem.Width = GiftList.Width;
                    giftItem.ItemClsId = item.ItemClsId;
                    giftItem.ItemId = item.ItemId;
                    // The handler is attached to every gift row, including rows that are locked
                    // below.
                    giftItem.OnSelClick += new VipPointItem.OnSelectClick(giftItem_OnSelClick);
                    if (vp.PresentFlag == "1")
                    {
                        //全部赠送
                        giftItem.CanBeChoosed = false;
                    }
                    else
                    {
                        // An empty PresentChooseNum means 1. The first N gift rows start selected,
                        // so with "2" and four gifts the first two are preselected.
                        int PresentChooseNum = string.IsNullOrEmpty(vp.PresentChooseNum) ? 1 : vp.PresentChooseNum.VarToInt();
                        // Position 0 is the first gift, so with a limit of 1 only the first row
                        // starts selected.
                        if (i < PresentChooseNum)
                        {
                            giftItem.IsSelect = true;
                        }
                        else
                        {
                            giftItem.IsSelect = false;
                        }

                        // Gift rows can only be toggled once the promotion qualifies.
                        giftItem.CanBeChoosed = vp.IsConvertible;
                    }

                    // A coupon promotion overrides the rules above: every row is selected and
                    // locked, whatever PresentFlag says.
                    if (vp.GiftItemFlag == "1")
                    {
                        //赠送礼券
                        giftItem.CanBeChoosed = false;
                        giftItem.IsSelect = true;
                    }
                    i++;
                    GiftList.Controls.Add(giftItem);
                }
            }
            // DateTime.Parse throws if EndDate cannot be parsed, so nothing below this line runs
            // for that promotion.
            labEndDate.Text = "截止日期：" + DateTime.Parse(vp.EndDate).ToString( "yyyy-MM-dd");
            // IsConvertible also decides whether Enter can redeem, because ProcessCmdKey checks
            // btn_ok.Visible.
            if (vp.IsConvertible)
            {
                btn_ok.Visible = true;
                labMsg.Text = "已符合积点促销赠送要求";
                labMsg.ForeColor = Color.Red;
            }
            else
            {
                btn_ok.Visible = false;
                labMsg.ForeColor = Color.Black;
                // A positive amount threshold takes priority. ThresholdAmt 100 and SubAmt 63.456
                // give "消费36.54元"; otherwise ThresholdQty 5 and Qty 3.5 round up to "购买2次".
                if (vp.ThresholdAmt > 0)
                    labMsg.Text = string.Format("还需{0}达到赠送条件","消费" + Math.Round(vp.ThresholdAmt-vp.SubAmt,2).ToString()+"元");
                else
                    labMsg.Text =  string.Format("还需{0}达到赠送条件","购买" + Math.Ceiling(vp.ThresholdQty -vp.Qty).ToString()+"次");
            }

            // With PresentFlag "1" the header reads "all"; otherwise it shows PresentChooseNum,
            // defaulting to 1.
            labPresentFlag.Text = string.Format("赠送商品({0})", vp.PresentFlag == "1" ? "全部" : string.Format("其中{0}种", string.IsNullOrEmpty(vp.PresentChooseNum) ? "1" : vp.PresentChooseNum));
            if (vp.GiftItemFlag == "1")
            {
                labPresentFlag.Text = string.Format("赠送礼券" );
                // The designer header row in GiftList is relabelled for coupons. ShowDetails runs
                // on every switch of promotion, so the else branch restores the goods captions.
                vipPointItem3.Barcode="礼券编码";
                vipPointItem3.ItemName = "礼券名称";
            }
            else
            {
                vipPointItem3.Barcode="条码";
                vipPointItem3.ItemName = "商品名称";
            }
        }

        /// <summary>
        /// 赠送商品选择
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void giftItem_OnSelClick(object sender, EventArgs e)
        {
            VipPointItem vipItem = sender as VipPointItem;
            // Index must still match the promotion that ShowDetails last drew; lab_Click keeps the
            // two in step.
            VipPointPromotionEntity vp = VipPointList[Index];
            // This uses the same default as ShowDetails: an empty PresentChooseNum means one gift.
            int PresentChooseNum = string.IsNullOrEmpty(vp.PresentChooseNum) ? 1 : vp.PresentChooseNum.VarToInt();

            // The header row is in this query too; it only counts if it is selected.
            var LabList = from Control c in GiftList.Controls select c as VipPointItem;
            var SelList = LabList.Where(a => a.IsSelect == true).ToList();
            // Keeps the number of selected gifts at PresentChooseNum by clearing the earliest
            // other selected row. With a limit of 2, A and B selected, clicking C deselects A.
            if (SelList.Count > PresentChooseNum)
            {
                // Only one other row is cleared per click, so the selected count drops by exactly
                // one each time this branch runs.
                SelList.Where(a => a != vipItem).FirstOrDefault().IsSelect = false;
            }
        }

        /// <summary>
        /// 退出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_close_Click(object sender, EventArgs e)
        {
            // Unlike the Escape path in ProcessCmdKey, no DialogResult is assigned before closing.
            Close();
        }

        /// <summary>
        /// 积点赠送
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_ok_Click(object sender, EventArgs e)
        {
            // Connectivity is checked again because it can drop while the dialog is open.
            if (!MenuSetting.MainMenuForm.isInternet)
            {
                MessageHelper.ShowInfo("断网状态不能赠送。");
                return;
            }

            // Redeems the promotion last chosen in SheetList.
            VipPointPromotionEntity vp = VipPointList[Index];
            CybeLix.Client.ClientApi api = new CybeLix.Client.ClientApi();
            // Only "0" takes the goods path; any other GiftItemFlag value is handled as a coupon.
            if (vp.GiftItemFlag == "0")
            {
                var LabList = from Control c in GiftList.Controls select c as VipPointItem;
                // The header row is excluded so it can never be sent as a gift.
                var SelList = LabList.Where(a => a.IsTitle == false && (a.IsSelect == true || vp.PresentFlag == "1")).ToList();
                // PresentFlag "0" needs exactly one gift, "2" needs exactly PresentChooseNum, and
                // "1" sends every gift with no count check.
                if (vp.PresentFlag == "0")
                {
                    if (SelList.Count == 0)
                    {
                        MessageHelper.ShowInfo("请选择一种赠送的商品。");
                        return;
                    }
                    else if (SelList.Count > 1)
                    {
                        MessageHelper.ShowInfo("只能选择一种赠送的商品。");
                        return;
                    }
                }
                if (vp.PresentFlag == "2")
                {
                    int PresentChooseNum = string.IsNullOrEmpty(vp.PresentChooseNum) ? 1 : vp.PresentChooseNum.VarToInt();
                    if (SelList.Count != PresentChooseNum)
                    {
                        MessageHelper.ShowInfo("请选择" + PresentChooseNum.ToString() + "种赠送的商品。");
                        return;
                    }
                }

                #region 验证负库存状态
                // Every selected row is checked before any request is sent, so a single blocked
                // item stops the whole redemption.
                foreach (VipPointItem item in SelList)
                {
                    // The negative-stock setting is looked up for each item's class at this
                    // branch, so items in the same promotion can follow different rules.
                    string stockNegative = new DorraVik.SysSettingBLL().GetStockNegative(item.ItemClsId, User.posBranchId);
                    // Setting "0" skips the stock check. So do gifts with a zero quantity, where
                    // nothing leaves stock.
                    if (stockNegative != "0" && MenuSetting.MainMenuForm.isInternet && item.Qty.VarToFloat() > 0)
                    {
                        // Stock is read from the server for this item at the POS storage, not from
                        // local data.
                        double itemStockNum = api.GetBranchStockNum(item.ItemId, User.posStorageId);
                        // "1" warns when stock is below the gift quantity or equal to zero and
                        // lets the cashier continue. Answering No abandons the whole redemption
                        // before anything is sent.
                        if (stockNegative == "1")
                        {
                            if ( itemStockNum.VarToFloat() < item.Qty.VarToFloat() || BaseUtil.Dequal(itemStockNum.VarToFloat(), 0, 4))
                            {
                                string msg = item.ItemName + "当前库存数量为：" + itemStockNum + " 确定赠送吗？";
                                if (MessageHelper.ShowOKReturn(msg) == DialogResult.No) { return;   }
                            }
                        }
                        else if (stockNegative == "2")
                        {
                            if ( itemStockNum.VarToFloat() < item.Qty.VarToFloat() || BaseUtil.Dequal(itemStockNum.VarToFloat(), 0, 4))
                            {
                                MessageHelper.ShowInfo(item.ItemName + "[" + item.ItemId + "]负库存不允许赠送。");
                                return;
                            }
                        }
                    }
                }
                #endregion

                // The request carries the promotion's own GiftItems entries, matched by ItemId and
                // Barcode, not the on-screen rows.
                List<GiftItem> gift = new List<GiftItem>();
                if (vp.PresentFlag == "0")
                {
                    //FirstOrDefault Barcode相同
                    gift.Add(vp.GiftItems.Where(a => a.ItemId == SelList[0].ItemId && a.Barcode == SelList[0].Barcode).FirstOrDefault());
                }
                if (vp.PresentFlag == "1")
                {
                    // Here gift becomes the promotion's own GiftItems list, so for PresentFlag "1"
                    // every gift is sent, whatever is on screen.
                    gift = vp.GiftItems;
                }
                else if (vp.PresentFlag == "2")
                {
                    foreach (VipPointItem item in SelList)
                    {
                        gift.Add(vp.GiftItems.Where(a => a.ItemId == item.ItemId && a.Barcode == item.Barcode).FirstOrDefault());
                    }
                }

                string RTSheetId = string.Empty;
                // Setting "1" takes a random unique serial; any other value takes the next
                // sequential sheet id. The same id goes to the server and to the local sheet so
                // the two records match.
                string UniqueId = App_Code.BufferList.GetSysSettingById("Retail_Retail_IdRandom").Value;
                if (UniqueId == "1")
                    RTSheetId = RetailPos.RetailPosForm.RetailPageServer.GetUniqueSerial();
                else
                    RTSheetId = App_Code.SheetIdInfo.getNewSheetId();

                // VipM.Id, the branch and the operator identify the exchange; PromotionObj carries
                // the whole promotion entity as fetched.
                ElleRio.Api.VipPointExchangeRequest request = new ElleRio.Api.VipPointExchangeRequest();
                request.VipId = VipM.Id;
                request.BranchId = User.posBranchId;
                request.OperId = User.oper.Id;
                request.PromotionObj = vp;
                request.RTSheetId = RTSheetId;
                request.Gift = gift;

                // The local sheet is written and printed only after the server accepts the
                // exchange. On failure nothing is saved.
                if (api.VipPointExchange(request))
                {
                    #region 本地保存积点赠送单
                    JalnoVo.Retail retail = new JalnoVo.Retail();
                    // The local sheet reuses RTSheetId, so the saved sheet matches the id the
                    // server accepted.
                    retail.Id = RTSheetId;
                    retail.Type = "RT";
                    retail.PrintCertificateList = new List<JalnoVo.PromotionCertificate>();
                    retail.RetailEntryList = new List<JalnoVo.RetailEntry>();
                    // The duty time comes from the cached system setting, not from the clock.
                    retail.DutyTime = App_Code._SysSetting.DutyTime;
                    // The gift sale is saved at zero value: the sheet amount, line price and line
                    // SubAmt are all 0. Only the quantities are real.
                    retail.Amount = 0;
                    retail.BranchId = User.posBranchId;
                    retail.IntegralFlow = 0;
                    retail.Memo = "会员积点赠送产生";
                    // OperDate and BusinessDate are both taken from the local clock when the sheet
                    // is saved, not from the server.
                    retail.OperDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    retail.OperId = User.oper.Id;
                    retail.OperName = User.oper.Name;
                    retail.OperBranchId = User.posBranchId;
                    retail.SellWay = "A";
                    retail.VipId = VipM.Id;
                    retail.BusinessDate = DateTime.Now.ToString("yyyy-MM-dd");
                    // A fresh GUID is generated for every saved sheet.
                    retail.UniquenessStr = Guid.NewGuid().ToString();
                    // Local lines come from the selected rows, not from the gift list sent to the
                    // server.
                    foreach (VipPointItem item in SelList)
                    {
                        JalnoVo.RetailEntry re = new JalnoVo.RetailEntry();
                        re.ItemId = item.ItemId;
                        re.ItemName = item.ItemName;
                        re.BarCode = item.Barcode;
                        re.ActualPrice = 0;
                        // Qty is held as a string on the row and converted here, so "2" becomes 2
                        // for both the numeric and printed quantity.
                        re.ActualQty = item.Qty.VarToFloat();
                        re.PrintActualQty = item.Qty.VarToFloat().ToString();
                        re.SheetId = RTSheetId;
                        re.PromotionFlag = "1";//本品促销
                        re.InvoiceFlag = "0";
                        re.SubAmt = 0;
                        re.PickUpType = "0";
                        retail.RetailEntryList.Add(re);
                    }

                    // The sheet must be inserted before its trans flag is updated by RTSheetId.
                    new DorraVik.RetailBLL().InsertRetail(retail, null);
                    new DorraVik.RetailBLL().ResetUploadTransFlag(RTSheetId);

                    //小票格式化
                    VELTELIX.print.PosPrint posPrint = new VELTELIX.print.PosPrint();
                    // The receipt is formatted once before the loop, and each pass prints it
                    // again.
                    posPrint.RetailEntryToXml(retail, VipM, 0);
                    // The page count is read from the cached Pos_PrintPageNum setting each time a
                    // gift is saved.
                    int minPageNum = App_Code.BufferList.GetSysSettingById("Pos_PrintPageNum").Value.VarToInt();
                    // A page-count setting below 1 still prints one copy; a setting of 3 prints
                    // three.
                    if (minPageNum < 1)
                    {
                        minPageNum = 1;
                    }
                    for (int i = 0; i < minPageNum; i++)
                    {
                        VELTELIX.print.FactoryPrint.GetPrintObj("").ExecPrint(true, false);
                    }

                    #endregion
                    MessageHelper.ShowInfo("赠送成功。");
                    // The dialog closes with OK only after the server exchange, the local save and
                    // printing have all run.
                    this.DialogResult = DialogResult.OK;
                    Close();
                }
                else
                {
                    // On failure the dialog stays open with its current selection, so the cashier
                    // can try again.
                    MessageHelper.ShowInfo("赠送失败。");
                    return;
                }
            }
            else  //赠送礼券
            {
                // The coupon path sends the Retail_PosId setting in place of a sheet id and sends
                // no gift list. Nothing is saved locally or printed.
                string UniqueId = App_Code.BufferList.GetSysSettingById("Retail_PosId").Value;

                ElleRio.Api.VipPointExchangeRequest request = new ElleRio.Api.VipPointExchangeRequest();
                request.VipId = VipM.Id;
                request.BranchId = User.posBranchId;
                request.OperId = User.oper.Id;
                request.PromotionObj = vp;
                request.RTSheetId = UniqueId;
                // No gift list is sent for coupons; PromotionObj alone describes the exchange.
                request.Gift = null;
                if (api.VipPointExchange(request))
                {
                    MessageHelper.ShowInfo("赠券成功。");
                    // Tells the caller that a coupon was issued rather than goods.
                    VipGiftItemFlag = true;
                    this.DialogResult = DialogResult.OK;
                    Close();
                }
                else
                {
                    MessageHelper.ShowInfo("赠送失败。");
                    return;
                }
            }

        }

        /// <summary>
        /// 按键处理
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="keyData"></param>
        /// <returns></returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // These are the Win32 key-down and system-key-down message codes (0x100 and 0x104).
            int WM_KEYDOWN = 256;
            // keyData includes modifier bits, so Keys.Enter and Keys.Escape only match when no
            // modifier is held.
            int WM_SYSKEYDOWN = 260;
            if (msg.Msg == WM_KEYDOWN || msg.Msg == WM_SYSKEYDOWN)
            {
                switch (keyData)
                {
                    case Keys.Escape:
                        // Escape closes with Cancel whether or not a promotion was redeemed
                        // earlier in this dialog.
                        this.DialogResult = DialogResult.Cancel;
                        Close();
                        break;
                    case Keys.Enter:
                        // Enter only redeems while btn_ok is visible, which ShowDetails allows
                        // only for a qualifying promotion.
                        if (btn_ok.Visible)
                            btn_ok_Click(null, null);
                        break;
                }
            }
            // The base handler still runs, so the key is not reported as handled here.
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Designer container for components. It stays null here, so Dispose only disposes it if
        /// something has assigned it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the designer container when disposing is true, then lets the base form release
        /// its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a five-column table: the promotion list, a one-pixel divider, the buy list,
        /// another divider and the gift list. It has a 30-pixel caption row, a stretching middle
        /// row and a 30-pixel footer row for labMsg and labEndDate. vipPointItem2 and vipPointItem3
        /// are added first to BuyList and GiftList, so they sit at control index 0, where
        /// ShowDetails keeps them as header rows.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VipPoint));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.labPresentFlag = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.SheetList = new System.Windows.Forms.FlowLayoutPanel();
            this.BuyList = new System.Windows.Forms.FlowLayoutPanel();
            this.vipPointItem2 = new BravoVo.UserControls.mainMenu.VipPointItem();
            this.GiftList = new System.Windows.Forms.FlowLayoutPanel();
            this.vipPointItem3 = new BravoVo.UserControls.mainMenu.VipPointItem();
            this.label1 = new System.Windows.Forms.Label();
            this.labMsg = new System.Windows.Forms.Label();
            this.labEndDate = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btn_close = new BravoVo.UserControls.UButton();
            this.btn_ok = new BravoVo.UserControls.UButton();
            this.panCon.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.BuyList.SuspendLayout();
            this.GiftList.SuspendLayout();
            this.SuspendLayout();
            // 
            // lableTitle
            // 
            this.lableTitle.Size = new System.Drawing.Size(787, 54);
            this.lableTitle.Text = "积点促销";
            // 
            // panCon
            // 
            this.panCon.Controls.Add(this.tableLayoutPanel1);
            this.panCon.Controls.Add(this.btn_ok);
            this.panCon.Controls.Add(this.btn_close);
            this.panCon.Size = new System.Drawing.Size(798, 541);
            // 
            // panClose
            // 
            this.panClose.Location = new System.Drawing.Point(726, 0);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.White;
            this.tableLayoutPanel1.ColumnCount = 5;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 150F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 1F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 45F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 1F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 55F));
            this.tableLayoutPanel1.Controls.Add(this.labPresentFlag, 4, 0);
            this.tableLayoutPanel1.Controls.Add(this.label2, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.SheetList, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.BuyList, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.GiftList, 4, 1);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.labMsg, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.labEndDate, 4, 2);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.panel2, 3, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(798, 480);
            this.tableLayoutPanel1.TabIndex = 2;
            // 
            // labPresentFlag
            // 
            this.labPresentFlag.AutoSize = true;
            this.labPresentFlag.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labPresentFlag.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labPresentFlag.Location = new System.Drawing.Point(445, 0);
            this.labPresentFlag.Name = "labPresentFlag";
            this.labPresentFlag.Padding = new System.Windows.Forms.Padding(20, 0, 0, 0);
            this.labPresentFlag.Size = new System.Drawing.Size(350, 30);
            this.labPresentFlag.TabIndex = 4;
            this.labPresentFlag.Text = "赠送商品(其一)";
            this.labPresentFlag.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label2.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.Location = new System.Drawing.Point(154, 0);
            this.label2.Name = "label2";
            this.label2.Padding = new System.Windows.Forms.Padding(20, 0, 0, 0);
            this.label2.Size = new System.Drawing.Size(284, 30);
            this.label2.TabIndex = 3;
            this.label2.Text = "需购指定的商品";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SheetList
            // 
            this.SheetList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SheetList.Location = new System.Drawing.Point(3, 33);
            this.SheetList.Name = "SheetList";
            this.tableLayoutPanel1.SetRowSpan(this.SheetList, 2);
            this.SheetList.Size = new System.Drawing.Size(144, 444);
            this.SheetList.TabIndex = 0;
            // 
            // BuyList
            // 
            this.BuyList.Controls.Add(this.vipPointItem2);
            this.BuyList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.BuyList.Location = new System.Drawing.Point(154, 33);
            this.BuyList.Name = "BuyList";
            this.BuyList.Size = new System.Drawing.Size(284, 414);
            this.BuyList.TabIndex = 1;
            // 
            // vipPointItem2
            // 
            this.vipPointItem2.BackColor = System.Drawing.Color.Transparent;
            this.vipPointItem2.Barcode = "条码";
            this.vipPointItem2.CanBeChoosed = true;
            this.vipPointItem2.IsGiftItem = false;
            this.vipPointItem2.IsSelect = false;
            this.vipPointItem2.IsTitle = true;
            this.vipPointItem2.ItemClsId = null;
            this.vipPointItem2.ItemId = null;
            this.vipPointItem2.ItemName = "商品名称";
            this.vipPointItem2.Location = new System.Drawing.Point(3, 3);
            this.vipPointItem2.Name = "vipPointItem2";
            this.vipPointItem2.Qty = "数量";
            this.vipPointItem2.Size = new System.Drawing.Size(272, 35);
            this.vipPointItem2.TabIndex = 1;
            // 
            // GiftList
            // 
            this.GiftList.Controls.Add(this.vipPointItem3);
            this.GiftList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.GiftList.Location = new System.Drawing.Point(445, 33);
            this.GiftList.Name = "GiftList";
            this.GiftList.Size = new System.Drawing.Size(350, 414);
            this.GiftList.TabIndex = 1;
            // 
            // vipPointItem3
            // 
            this.vipPointItem3.BackColor = System.Drawing.Color.Transparent;
            this.vipPointItem3.Barcode = "条码";
            this.vipPointItem3.CanBeChoosed = true;
            this.vipPointItem3.IsGiftItem = true;
            this.vipPointItem3.IsSelect = false;
            this.vipPointItem3.IsTitle = true;
            this.vipPointItem3.ItemClsId = null;
            this.vipPointItem3.ItemId = null;
            this.vipPointItem3.ItemName = "商品名称";
            this.vipPointItem3.Location = new System.Drawing.Point(3, 3);
            this.vipPointItem3.Name = "vipPointItem3";
            this.vipPointItem3.Qty = "数量";
            this.vipPointItem3.Size = new System.Drawing.Size(336, 35);
            this.vipPointItem3.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label1.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new System.Drawing.Point(3, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(144, 30);
            this.label1.TabIndex = 2;
            this.label1.Text = "促销方案";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labMsg
            // 
            this.labMsg.AutoSize = true;
            this.labMsg.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labMsg.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labMsg.Location = new System.Drawing.Point(154, 450);
            this.labMsg.Name = "labMsg";
            this.labMsg.Size = new System.Drawing.Size(284, 30);
            this.labMsg.TabIndex = 5;
            this.labMsg.Text = "还需购买X次达到赠送条件";
            this.labMsg.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labEndDate
            // 
            this.labEndDate.AutoSize = true;
            this.labEndDate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labEndDate.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labEndDate.Location = new System.Drawing.Point(445, 450);
            this.labEndDate.Name = "labEndDate";
            this.labEndDate.Size = new System.Drawing.Size(350, 30);
            this.labEndDate.TabIndex = 6;
            this.labEndDate.Text = "截止日期:";
            this.labEndDate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(153, 33);
            this.panel1.Name = "panel1";
            this.tableLayoutPanel1.SetRowSpan(this.panel1, 2);
            this.panel1.Size = new System.Drawing.Size(1, 444);
            this.panel1.TabIndex = 7;
            // 
            // panel2
            // 
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(444, 33);
            this.panel2.Name = "panel2";
            this.tableLayoutPanel1.SetRowSpan(this.panel2, 2);
            this.panel2.Size = new System.Drawing.Size(1, 444);
            this.panel2.TabIndex = 8;
            // 
            // btn_close
            // 
            this.btn_close.BackColor = System.Drawing.Color.White;
            this.btn_close.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btn_close.BackgroundImage")));
            this.btn_close.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_close.defaultBackImage = ((System.Drawing.Image)(resources.GetObject("btn_close.defaultBackImage")));
            this.btn_close.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.btn_close.IsActive = 2;
            this.btn_close.labColor = System.Drawing.Color.Black;
            this.btn_close.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_close.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_close.labStrText = "退出(Esc)";
            this.btn_close.Location = new System.Drawing.Point(678, 489);
            this.btn_close.Margin = new System.Windows.Forms.Padding(0);
            this.btn_close.Name = "btn_close";
            this.btn_close.Size = new System.Drawing.Size(100, 37);
            this.btn_close.TabIndex = 167;
            this.btn_close.Click += new System.EventHandler(this.btn_close_Click);
            // 
            // btn_ok
            // 
            this.btn_ok.BackColor = System.Drawing.Color.White;
            this.btn_ok.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btn_ok.BackgroundImage")));
            this.btn_ok.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_ok.defaultBackImage = ((System.Drawing.Image)(resources.GetObject("btn_ok.defaultBackImage")));
            this.btn_ok.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.btn_ok.IsActive = 1;
            this.btn_ok.labColor = System.Drawing.Color.White;
            this.btn_ok.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_ok.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_ok.labStrText = "确定(Enter)";
            this.btn_ok.Location = new System.Drawing.Point(565, 489);
            this.btn_ok.Margin = new System.Windows.Forms.Padding(0);
            this.btn_ok.Name = "btn_ok";
            this.btn_ok.Size = new System.Drawing.Size(100, 37);
            this.btn_ok.TabIndex = 167;
            this.btn_ok.Click += new System.EventHandler(this.btn_ok_Click);
            // 
            // VipPoint
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Name = "VipPoint";
            this.Text = "VipPoint";
            this.TitleSize = new System.Drawing.Size(787, 54);
            this.panCon.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.BuyList.ResumeLayout(false);
            this.GiftList.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private BravoVo.UserControls.UButton btn_close;
        private System.Windows.Forms.Label labPresentFlag;
        private System.Windows.Forms.Label label2;
        /// <summary>
        /// Holds one label per promotion, added at run time by BindSheetList. It spans the middle
        /// and footer rows.
        /// </summary>
        private System.Windows.Forms.FlowLayoutPanel SheetList;
        private System.Windows.Forms.FlowLayoutPanel BuyList;
        private System.Windows.Forms.FlowLayoutPanel GiftList;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Header row of BuyList, marked IsTitle; ShowDetails never removes it.
        /// </summary>
        private BravoVo.UserControls.mainMenu.VipPointItem vipPointItem2;
        /// <summary>
        /// Header row of GiftList. ShowDetails rewrites its captions for coupon or goods
        /// promotions, and btn_ok_Click leaves it out through its IsTitle flag.
        /// </summary>
        private BravoVo.UserControls.mainMenu.VipPointItem vipPointItem3;
        private System.Windows.Forms.Label labMsg;
        private System.Windows.Forms.Label labEndDate;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private BravoVo.UserControls.UButton btn_ok;
    }
}
