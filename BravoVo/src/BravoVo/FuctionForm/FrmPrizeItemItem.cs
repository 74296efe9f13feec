/*
 * Runs a prize redemption at the till. The cashier scans a code into QuantityTxt, and search loads
 * the matching prize rows and their item, fills the labels, and sets ItemType from AddMoneyChange.
 * Edits to txtQty then recompute labSum and labPrice. btn_ok_Click checks the input and stock,
 * takes payment for the pay-extra kind, saves and uploads a Retail, then opens the drawer and
 * prints on another thread. ItemType, prizeItemId and the inherited ItemTable and PrizeItemTable
 * carry state from search to the other handlers, so OK refuses to run until search has found an
 * item.
 */
using DorraVik;
using VelleVel;
using JalnoVo;
using BravoVo.App_Code;
using BravoVo.MenuSetting;
using BravoVo.RetailPos.RetailPosForm;
using BravoVo.UserControls.TextBox;
using Quanerel.Core;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using VELTELIX.print;
using PelroTor;
namespace BravoVo.FuctionForm
{
    /// <summary>
    /// Reads and writes ItemTable and PrizeItemTable, which come from FrmPrizeItemBase. Calls
    /// RetailExchange from the same base to fill the sale.
    /// </summary>
    public class FrmPrizeItemItem : FrmPrizeItemBase
    {
        /// <summary>
        /// Is null until the first match. search sets it to "加钱兑换" or "兑换商品", and
        /// txtQty_TextChanged and btn_ok_Click branch on it.
        /// </summary>
        private string ItemType;
        /// <summary>
        /// Holds the trimmed Id of the chosen prize row. search empties it when no item is found,
        /// and btn_ok_Click refuses to run while it is empty.
        /// </summary>
        private string prizeItemId;
        /// <summary>
        /// Is set once in Load and decides whether the keyboard follows focus on the scan box.
        /// </summary>
        public bool isTouch;
        /// <summary>
        /// InitializeComponent never assigns this, so it stays null and Dispose skips it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private BravoVo.UserControls.ImageButton btn_ok;
        private BravoVo.UserControls.ImageButton btn_search;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panel7;
        private BravoVo.UserControls.enterCon btn_close;
        private System.Windows.Forms.Panel panel8;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label labPrice;
        private System.Windows.Forms.Label labItemUnit;
        private System.Windows.Forms.Label labPrizeItemUnit;
        private System.Windows.Forms.Label labSum;
        private System.Windows.Forms.Label labItemId;
        private System.Windows.Forms.Label labItemName;
        private System.Windows.Forms.Label labItemCls;
        private System.Windows.Forms.Label labItemPrice;
        private System.Windows.Forms.Label lPrice;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label labAddMoneyChange;
        private System.Windows.Forms.Label lAddMoneyChange;
        private BravoVo.UserControls.TextBox.TextBoxFall QuantityTxt;
        private System.Windows.Forms.Label labPrizeItem;
        private System.Windows.Forms.Label labItemBrand;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label labBarcode;
        private System.Windows.Forms.Label labSize;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label4;
        private BravoVo.UserControls.TextBox.TextBox_Watermark txtQty;
        private BravoVo.UserControls.FullBoardNum fullBoardNum1;
        /// <summary>
        /// Sets up the scan box and the key and keyboard handlers when the form loads. KeyPress is
        /// already wired in InitializeComponent, so KeyDown, KeyPress and KeyUp all check the
        /// placeholder once this has run.
        /// </summary>
        private void FrmPrizeItemItem_Load(object sender, EventArgs e)
        {
            // "请扫描兑换出库商品" is a placeholder that other handlers compare against. Changing the text
            // here means changing it in KeyUp, KeyDown, KeyPress and search too.
            this.QuantityTxt.Text = "请扫描兑换出库商品";
            // Gray marks the placeholder text. The designer sets the same colour.
            this.QuantityTxt.ForeColor = System.Drawing.Color.Gray;
            // Replaces the Right alignment set in InitializeComponent.
            this.QuantityTxt.TextAlignn = System.Windows.Forms.HorizontalAlignment.Left;
            this.QuantityTxt.FocusAndSelectAll();
            this.QuantityTxt.Select();
            this.QuantityTxt.KeyDown += new System.Windows.Forms.KeyEventHandler(this.QuantityTxt_KeyDown);
            this.QuantityTxt.KeyUp += new System.Windows.Forms.KeyEventHandler(this.QuantityTxt_KeyUp);
            this.txtQty.TextChanged += new EventHandler(this.txtQty_TextChanged);
            this.txtQty.SetColor();
            //更新键盘使用
            this.isTouch = App_Code.BufferList.GetSysSettingById("Pos_ISEnabledTouch").Value == "0";
            if (isTouch)
            {
                fullBoardNum1.Visible = true;
                // In touch mode the keyboard appears when the scan box gets focus and hides when
                // it loses focus.
                this.QuantityTxt.Enter += new EventHandler(this.QuantityTxt_Enter);
                this.QuantityTxt.Leave += new EventHandler(this.QuantityTxt_Leave);
            }
            // The keyboard button handlers are attached whatever isTouch is.
            this.fullBoardNum1.eleClearClick += new System.EventHandler(this.fullBoardNum1_eleClearClick);
            this.fullBoardNum1.elecloseClick += new System.EventHandler(this.fullBoardNum1_elecloseClick);
            this.fullBoardNum1.eleenterClick += new System.EventHandler(this.fullBoardNum1_eleenterClick);
            this.fullBoardNum1.eleEnClick += new EventHandler(this.fullBoardNum1_eleEnClick);
            this.fullBoardNum1.eleNumClick += new EventHandler(this.fullBoardNum1_eleNumClick);
        }
        private void QuantityTxt_Leave(object sender, EventArgs e)
        {
            fullBoardNum1.Visible = false;
        }
        private void QuantityTxt_Enter(object sender, EventArgs e)
        {
            fullBoardNum1.Visible = true;
        }
        /// <summary>
        /// Empties only the scan box, and only while it has focus. txtQty is never cleared from the
        /// keyboard.
        /// </summary>
        private void fullBoardNum1_eleClearClick(object sender, EventArgs e)
        {
            if (QuantityTxt.Focused)
            { QuantityTxt.Text = ""; };
        }
        private void fullBoardNum1_elecloseClick(object sender, EventArgs e)
        {
            fullBoardNum1.Visible = false;
        }
        /// <summary>
        /// Hides the keyboard when the scan box's inner textBox has focus. It does not run search.
        /// </summary>
        private void fullBoardNum1_eleenterClick(object sender, EventArgs e)
        {
            if (this.QuantityTxt.textBox.Focused)
            {
                fullBoardNum1.Visible = false;
            }
        }
        /// <summary>
        /// Example: a keyboard at x=320 moves to 260, and one at the designer's x=201 stays at 201.
        /// </summary>
        private void fullBoardNum1_eleEnClick(object sender, EventArgs e)
        {
            if (!this.QuantityTxt.textBox.Focused)
            {
                // When focus is not in the scan box, the keyboard is moved back to x=260 if it
                // sits past x=300, so it stays inside the form.
                this.fullBoardNum1.Location = new Point(this.fullBoardNum1.Location.X > 300 ? 260 : this.fullBoardNum1.Location.X, fullBoardNum1.Location.Y);
            }
        }
        /// <summary>
        /// Example: with the keyboard at x=201 and QuantityTxt at x=194, the keyboard moves to
        /// x=244. At x=320 it moves to 260.
        /// </summary>
        private void fullBoardNum1_eleNumClick(object sender, EventArgs e)
        {
            if (!this.QuantityTxt.textBox.Focused)
            {
                // Same limit as above, but below x=300 it is placed 50 pixels right of the scan
                // box.
                this.fullBoardNum1.Location = new Point(this.fullBoardNum1.Location.X > 300 ? 260 : this.QuantityTxt.Location.X + 50, fullBoardNum1.Location.Y);
            }
        }
        /// <summary>
        /// Both label groups start hidden and are shown only once search finds an item.
        /// </summary>
        public FrmPrizeItemItem()
        {
            // Must run first, because the label fields that the two hide calls touch are created
            // here.
            this.InitializeComponent();
            this.VisibleContrl(false);
            this.VisibleAllContrl(false);
        }
      
        /// <summary>
        /// labSum is quantity × the change factor, e.g. 3 × 2 = 6. For "加钱兑换", labPrice is quantity
        /// × AddMoneyChange from the first PrizeItemTable row. An empty or non-positive quantity
        /// clears labPrice but leaves labSum as it was.
        /// </summary>
        private void txtQty_TextChanged(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(this.txtQty.Text) && BaseUtil.VarToDecimal(txtQty.Text) > 0)
            {
                // labPrizeItemUnit holds the ChangeFactor text of the chosen prize row.
                this.labSum.Text = (BaseUtil.VarToDecimal(txtQty.Text) * BaseUtil.VarToDecimal(this.labPrizeItemUnit.Text)).ToString();
                if(ItemType== "加钱兑换")
                {
                    // Reads AddMoneyChange from PrizeItemTable rather than from labAddMoneyChange.
                    // PrizeItemTable is only refreshed when search finds an item.
                    this.labPrice.Text =(BaseUtil.VarToDecimal(txtQty.Text)* BaseUtil.VarToDecimal(BaseUtil.VarToDecimal(PrizeItemTable.Rows[0]["AddMoneyChange"]))).ToString();
                }
            }
            else
            {
                this.labPrice.Text = "";
            }
        }
        private void QuantityTxt_KeyUp(object sender, KeyEventArgs e)
        {
            // An emptied scan box gets the placeholder back, so an empty box never stays blank
            // after a key is released.
            if (QuantityTxt.Text == "")
            {
                this.QuantityTxt.Text = "请扫描兑换出库商品";
            }
        }
        /// <summary>
        /// The placeholder is cleared before the key lands, so a scanned code is not appended to
        /// it.
        /// </summary>
        private void QuantityTxt_KeyDown(object sender, KeyEventArgs e)
        {
            if (this.QuantityTxt.Text == "请扫描兑换出库商品")
            {
                this.QuantityTxt.Text = "";
            }
        }
        /// <summary>
        /// Returns false only when online, stock is below the requested quantity, and the
        /// negative-stock rule is "2". Rule "1" only warns, and offline the check is skipped and
        /// true is returned.
        /// </summary>
        public bool NoStockFlag()
        {
            // Loads the branch for User.posBranchId.
            BranchBLL branchBll = new BranchBLL();
            branchBll.Load(User.posBranchId);
            if (MainMenuForm.isInternet)
            {
                System.Text.StringBuilder message = new System.Text.StringBuilder();
                CybeLix.ItemClient itemClient = new CybeLix.ItemClient();
                string _ItemId = this.labItemId.Text;
                // The quantity is read as a double here, while txtQty_TextChanged reads it as a
                // decimal.
                double _ChangeQty = BaseUtil.VarToFloat(txtQty.Text);
                //不允许负库存业务单据。    1 系统只提示，允许负库存     2.不允许负库存
                string stockNegative = (new CybeLix.SheetClient()).GetStockNegative(_ItemId, User.posBranchId, "1");
                string SplitValue =App_Code.BufferList.GetSysSettingById("System_Auto_CombineSplit").Value;
                string depotType = "1";
                // With System_Auto_CombineSplit set to "1", stock is read with depot type "0"
                // (split and whole mixed). Otherwise "1" is used.
                if (SplitValue == "1")
                { depotType = "0"; }//拆零混合
                // Stock is read for User.posStorageId, not the branch. Equal stock passes: with
                // stock 3 and quantity 3 this branch is skipped, and with stock 2 and quantity 3
                // it is entered.
                if (itemClient.GetBranchStockNum(_ItemId, User.posStorageId, depotType) < _ChangeQty)
                {
                    // A value other than "1" or "2" gives no message and the method returns true.
                    if (stockNegative == "1")
                    {
                        message.Append("出库后库存量为负数。");
                        MessageHelper.ShowInfo(message.ToString());
                    }
                    else if (stockNegative == "2")
                    {
                        message.Append("出库后库存量为负数,不允许出库。");
                        MessageHelper.ShowInfo(message.ToString());
                        return false;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Order matters here: input checks, then stock, then the payment dialog, then the local
        /// save, then the upload, and only after that the drawer and the receipt. A cancelled
        /// payment returns before anything is saved.
        /// </summary>
        private void btn_ok_Click(object sender, EventArgs e)
        {
            try
            {
                // An item must be chosen and the quantity must be above zero. A "." in the
                // quantity is rejected next, so only whole numbers of redemptions get through.
                if (string.IsNullOrEmpty(prizeItemId) ||
                    string.IsNullOrEmpty(labItemId.Text) ||
                    string.IsNullOrEmpty(txtQty.Text) ||
                    BaseUtil.VarToFloat(txtQty.Text) <= 0)
                {
                    MessageHelper.ShowInfo("请选择兑奖商品信息。");
                    return;
                }
                // Any dot fails, so "2.0" is rejected as well as "2.5".
                if(txtQty.Text.Contains("."))
                {
                    MessageHelper.ShowInfo("兑换次数请输入整数。");
                    return;
                }
                //判断库存
                if (!NoStockFlag()) { return; }
                // The amount owed comes from the labPrice text. It is blank or zero for a plain
                // redemption and quantity × AddMoneyChange for the pay-extra kind, e.g. 3 × 10 =
                // 30.
                double VipBalance = BaseUtil.VarToFloat(labPrice.Text);
                // Stays empty unless the payment dialog returns OK.
                List<RetailPay> RetailPayList = new List<RetailPay>();
                //生成POS零售数据
                Retail PosRetail = new Retail();
                PosRetail.Amount = VipBalance;
                // Receives the item price and the labSum total as doubles, together with ItemType.
                RetailExchange(PosRetail, ItemType,BaseUtil.VarToFloat(labItemPrice.Text), BaseUtil.VarToFloat(labSum.Text));
                // Only "加钱兑换" opens PayMentForm. A plain redemption saves with an empty
                // RetailPayList.
                if (ItemType == "加钱兑换")
                {
                    PayMentForm f_pay = new PayMentForm();
                    // Marks the payment as a 离店兑换 sale.
                    f_pay.theSellway = eSellway.离店兑换;
                    // The amount handed to the payment form is rounded to two decimals, e.g.
                    // 30.456 becomes "30.46".
                    f_pay.TotalMoney =Math.Round( VipBalance,2).ToString();
                    // The payment form gets the same Retail object that is saved below.
                    f_pay.SaveRetail = PosRetail;
                    if (DialogResult.OK == f_pay.ShowDialog())
                    {
                        RetailPayList = f_pay.RetailPayList;
                        // A VIP picked during payment is copied onto the sale only if the sale has
                        // no VipId yet.
                        if (f_pay.theVip != null && string.IsNullOrEmpty(PosRetail.VipId))
                        {
                            PosRetail.VipId = f_pay.theVip.Id;
                        }

                    }
                    else
                    {
                        return;
                    }
                }
                
                PosRetail.RetailPayList = RetailPayList;
                // On failure the sale is logged and the method stops, so nothing is uploaded and
                // nothing is printed.
                if (!new RetailBLL().InsertRetail(PosRetail, null))
                {
                    Share.Log("× 兑换商品失败！", true);
                    MessageHelper.ShowInfo("操作异常。");
                    return;
                }

                // KeepSheetId is set only after a successful insert with a non-empty Id, and never
                // in practice mode.
                if (PosRetail != null && !string.IsNullOrEmpty(PosRetail.Id)&& !App_Code._SysSetting.IsPracticeModel)
                {
                    // Is skipped in practice mode even after a successful insert.
                    SheetIdInfo.KeepSheetId = PosRetail.Id;
                }
                // A failed upload logs the sheet Id and stops. The sale is already saved locally,
                // but the drawer and the receipt are skipped.
                RetailUploadInfo result = UploadSheet.RetailExec(PosRetail, null);

                if (result.retailUploadStatu != ResultStatus.Success)
                {
                    Share.Log("兑换商品上传失败，单号：" + PosRetail.Id + "。原因：" + result.message, true);
                    MessageHelper.ShowInfo("兑换商品失败。");
                    return;
                }
                // The drawer and the receipt run on a separate thread, so the form closes and
                // shows success without waiting for the printer.
                Thread thread = new Thread((entry) =>
                {
                    try
                    {
                        RetailPageServer retailPageServer = new RetailPageServer(null, null, null, null, null, null, null);
                        retailPageServer.OpenMoneyBox();
                        PosPrint posPrint = new PosPrint();
                        posPrint.RetailEntryToXml(PosRetail, null, 0);
                        FactoryPrint.GetPrintObj("").ExecPrint(true, false);
                    }
                    catch (Exception exPrint)
                    {
                        // A print or drawer error is only logged. The cashier has already been
                        // told the redemption succeeded, and the sale is saved and uploaded.
                        PriroVex.LogRecorder.AddExceptionRec("兑换商品打印异常", "btn_ok_Click", "", exPrint.Message, exPrint, "");
                    }
                });
                thread.Start();
                //关闭                
                this.Close();
                MessageHelper.ShowInfo("兑换商品成功。");
            }
            catch (Exception ex)
            {
                // Catches errors only up to thread.Start(). An exception inside the print thread
                // is handled by that thread's own catch.
                PriroVex.LogRecorder.AddExceptionRec("兑换商品异常", "btn_ok_Click", "", ex.Message, ex, "");
                MessageHelper.ShowInfo(ex.Message);
                return;
            }
        }
        private void btn_close_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// Shortcut keys are handled on key-down and system-key-down, then still passed to the
        /// base. Enter always runs search, whichever box has focus.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // 0x100 and 0x104 are the standard Win32 WM_KEYDOWN and WM_SYSKEYDOWN codes. Key-up
            // messages skip the switch.
            const int WM_KEYDOWN = 0x100;
            const int WM_SYSKEYDOWN = 0x104;
            if (msg.Msg == WM_KEYDOWN || msg.Msg == WM_SYSKEYDOWN)
            {
                switch (keyData)
                {
                    // Behaves like a click on the OK button, with null sender and args.
                    case Keys.F3:
                        this.btn_ok_Click(null, null);
                        break;
                    case Keys.F1:
                        // Selects the whole scan box so the next scan replaces it.
                        this.QuantityTxt.FocusAndSelectAll();
                        this.QuantityTxt.Select();
                        break;
                    case Keys.F2:
                        // Moves focus to txtQty and selects its text.
                        this.txtQty.Focus();
                        this.txtQty.ControlSelectAll();
                        break;
                    case Keys.Escape:
                        // Closes the form, the same as the close button.
                        this.btn_close_Click(null, null);
                        break;
                    // Enter still runs search while txtQty has focus. If the scan code matches
                    // again, search resets txtQty to "1", so a quantity the cashier typed is lost.
                    case Keys.Return://enter键,添加商品
                        search();
                        break;
                }
            }
            // The base result is returned, so a shortcut handled above is not reported as
            // consumed.
            return base.ProcessCmdKey(ref msg, keyData);
        }
        private void btn_search_Click(object sender, EventArgs e)
        {
            search();
        }
        /// <summary>
        /// Looks up the scanned code. With several matches the cashier picks one, and if that
        /// dialog is cancelled the full list is kept and its first row is used. All fields below
        /// always read row 0.
        /// </summary>
        private void search()
        {
            // The grey placeholder text counts as empty input.
            if (string.IsNullOrEmpty(QuantityTxt.Text) || QuantityTxt.Text == "请扫描兑换出库商品")
            { MessageHelper.ShowInfo("请扫描兑换出库商品！"); return; }
            // Input that IsSpecialChar flags is refused before any lookup.
            if (PosBaseUnit.IsSpecialChar(this.QuantityTxt.Text))
            {
                MessageHelper.ShowInfo("输入值不能包含特殊字符！");
                return;
            }
            // The scanned text, the branch and the reserve-item flag are passed to the lookup.
            DataTable Dt = new PrizeItemBLL().GetPrizeItemList(QuantityTxt.Text, User.posBranchId, BravoVo.App_Code.BufferList.OnlySaleReserveItem);
            if (Dt != null && Dt.Rows.Count > 0)
            {
                if (Dt.Rows.Count > 1)
                {
                    // The selection dialog gets every matching row. Its dtSelect replaces Dt only
                    // on OK.
                    FrmPrizeItemItemSelect frm = new FrmPrizeItemItemSelect(Dt);
                    frm.ShowDialog();
                    if (frm.DialogResult == DialogResult.OK)
                    {
                        Dt = frm.dtSelect;
                    }
                }
                // Guards against a selection that returns no rows. In that case none of the fields
                // below change.
                if (Dt.Rows.Count > 0)
                {
                    // A positive AddMoneyChange makes this a pay-extra redemption and shows the
                    // amount labels. Empty or zero makes it a plain one.
                    if (!string.IsNullOrEmpty(Dt.Rows[0]["AddMoneyChange"].ToString()) && BaseUtil.VarToDecimal(Dt.Rows[0]["AddMoneyChange"])>0)
                    {
                        this.ItemType = "加钱兑换";
                        this.VisibleContrl(true);
                    }
                    else
                    {
                        this.ItemType = "兑换商品";
                        this.VisibleContrl(false);
                    }
                    // Is set before the item lookup, and is cleared again if that lookup finds
                    // nothing.
                    this.prizeItemId = BaseUtil.VarToStr(Dt.Rows[0]["Id"]).Trim();
                    this.labPrizeItem.Text = BaseUtil.VarToStr(Dt.Rows[0]["ItemName"]).Trim();
                    this.labPrizeItemUnit.Text = BaseUtil.VarToStr(Dt.Rows[0]["ChangeFactor"]).Trim();
                    ItemTable = null;
                    // Looks up the item by the ItemId of the prize row, within User.posBranchId.
                    List<Item> ListP = new DorraVik.ItemBLL().SelectItem(User.posBranchId, BaseUtil.VarToStr(Dt.Rows[0]["ItemId"]).Trim(), "", true, "", "", false, false);
                    if (ListP != null && ListP.Count > 0)
                    {
                        ItemTable = ListP[0];
                        // If MinRetailPrice is positive and above RetailPrice, it replaces the
                        // retail price shown and later passed on as labItemPrice.
                        if (ItemTable.MinRetailPrice > ItemTable.RetailPrice && ItemTable.MinRetailPrice > 0)
                        {
                            ItemTable.RetailPrice = ItemTable.MinRetailPrice;
                        }
                        // PrizeItemTable is replaced only when an item is found. After a failed
                        // lookup it still holds the previous match's rows, and txtQty_TextChanged
                        // keeps reading them.
                        PrizeItemTable = Dt;
                    }
                    // ItemTable is cleared before the lookup, so it is null when SelectItem
                    // returns nothing.
                    if (ItemTable == null)
                    {
                        this.prizeItemId = "";
                        this.labItemId.Text = "";
                        // Hides the data labels, but ItemType and labPrizeItem.Text keep this
                        // row's values. OK stays blocked because prizeItemId and labItemId are now
                        // empty.
                        this.VisibleAllContrl(false);
                    }
                    if (ItemTable != null)
                    {
                        this.VisibleAllContrl(true);
                        this.labItemId.Text = BaseUtil.VarToStr(ItemTable.Id).Trim();
                        this.labBarcode.Text = BaseUtil.VarToStr(ItemTable.BarCode).Trim();
                        this.labItemName.Text = BaseUtil.VarToStr(ItemTable.ItemName).Trim();
                        this.labSize.Text = BaseUtil.VarToStr(ItemTable.ItemSize).Trim();
                        this.labItemPrice.Text = BaseUtil.VarToStr(ItemTable.RetailPrice).Trim();
                        this.labItemUnit.Text = BaseUtil.VarToStr(ItemTable.UnitName).Trim();
                        // Example: class Id 100101 with name 饮品 gives "[100101]饮品". labItemBrand
                        // uses the same format.
                        this.labItemCls.Text = "[" + BaseUtil.VarToStr(ItemTable.ItemClsId).Trim() + "]" + BaseUtil.VarToStr(ItemTable.ItemClsName).Trim();
                        this.labItemBrand.Text = "[" + BaseUtil.VarToStr(ItemTable.ItemBrandId).Trim() + "]" + BaseUtil.VarToStr(ItemTable.ItemBrandName).Trim();
                        this.labAddMoneyChange.Text = BaseUtil.VarToStr(Dt.Rows[0]["AddMoneyChange"]).Trim();
                        // A new match resets the quantity to 1 and recomputes the amount owed,
                        // e.g. 1 × 10 = 10, then puts focus on the quantity for editing.
                        this.txtQty.Text = "1";
                        // labAddMoneyChange was filled from row 0 just above, so this matches what
                        // txtQty_TextChanged computes from PrizeItemTable.
                        this.labPrice.Text = (BaseUtil.VarToDecimal(txtQty.Text) * BaseUtil.VarToDecimal(this.labAddMoneyChange.Text)).ToString();
                        // Example: ChangeFactor 2 with quantity 1 gives labSum 2.
                        this.labSum.Text = (BaseUtil.VarToDecimal(txtQty.Text) * BaseUtil.VarToDecimal(this.labPrizeItemUnit.Text)).ToString();
                        this.txtQty.Focus();
                        this.txtQty.ControlSelectAll();
                    }
                }

            }
            else
            {
                // The message depends on OnlySaleReserveItem, which also restricts the lookup to
                // preset items.
                MessageHelper.ShowInfo((App_Code.BufferList.OnlySaleReserveItem) ? "商品信息不存在或者不是预设商品！" : "商品信息不存在！");
            }
        }
        /// <summary>
        /// Shows or hides only the pay-extra labels (AddMoneyChange and the amount owed).
        /// </summary>
        private void VisibleContrl(bool isVisible)
        {
            this.lAddMoneyChange.Visible = isVisible;
            this.labAddMoneyChange.Visible = isVisible;
            this.lPrice.Visible = isVisible;
            this.labPrice.Visible = isVisible;
        }
        /// <summary>
        /// Shows or hides the eleven item-data labels, labPrizeItem included. The static captions
        /// and the pay-extra labels are not touched.
        /// </summary>
        private void VisibleAllContrl(bool isVisible)
        {
            this.labPrizeItem.Visible = isVisible;
            this.labItemId.Visible = isVisible;
            this.labBarcode.Visible = isVisible;
            this.labSize.Visible = isVisible;
            this.labItemName.Visible = isVisible;
            this.labItemUnit.Visible = isVisible;
            this.labItemCls.Visible = isVisible;
            this.labPrizeItemUnit.Visible = isVisible;
            this.labItemPrice.Visible = isVisible;
            this.labSum.Visible = isVisible;
            this.labItemBrand.Visible = isVisible;
        }
        /// <summary>
        /// Does the same placeholder check as KeyDown. It is wired in InitializeComponent, so it
        /// works even before Load runs.
        /// </summary>
        private void QuantityTxt_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (this.QuantityTxt.Text == "请扫描兑换出库商品")
            {
                this.QuantityTxt.Text = "";
            }
        }
        /// <summary>
        /// Only the base class disposes anything here, because components is never created.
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
        /// Adds most controls to the inherited panCon, sizing panCon and the inherited labtit.
        /// fullBoardNum1 is added to the form itself and moved to child index 0, so it draws above
        /// panCon. The sample texts set here are hidden by the constructor and replaced by search.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmPrizeItemItem));
            this.btn_ok = new BravoVo.UserControls.ImageButton();
            this.btn_search = new BravoVo.UserControls.ImageButton();
            this.panel6 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.panel7 = new System.Windows.Forms.Panel();
            this.btn_close = new BravoVo.UserControls.enterCon();
            this.panel8 = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.labItemPrice = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.labSum = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.labItemCls = new System.Windows.Forms.Label();
            this.labPrizeItemUnit = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.labItemName = new System.Windows.Forms.Label();
            this.labItemUnit = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.lPrice = new System.Windows.Forms.Label();
            this.labItemId = new System.Windows.Forms.Label();
            this.labPrice = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.lAddMoneyChange = new System.Windows.Forms.Label();
            this.labAddMoneyChange = new System.Windows.Forms.Label();
            this.QuantityTxt = new BravoVo.UserControls.TextBox.TextBoxFall();
            this.labPrizeItem = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.labItemBrand = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.labSize = new System.Windows.Forms.Label();
            this.labBarcode = new System.Windows.Forms.Label();
            this.txtQty = new BravoVo.UserControls.TextBox.TextBox_Watermark();
            this.fullBoardNum1 = new BravoVo.UserControls.FullBoardNum();
            this.panCon.SuspendLayout();
            this.SuspendLayout();
            // 
            // labtit
            // 
            this.labtit.Size = new System.Drawing.Size(37, 20);
            this.labtit.Text = "兑奖";
            // 
            // panCon
            // 
            this.panCon.Controls.Add(this.txtQty);
            this.panCon.Controls.Add(this.labPrizeItem);
            this.panCon.Controls.Add(this.QuantityTxt);
            this.panCon.Controls.Add(this.btn_close);
            this.panCon.Controls.Add(this.label2);
            this.panCon.Controls.Add(this.labBarcode);
            this.panCon.Controls.Add(this.labAddMoneyChange);
            this.panCon.Controls.Add(this.labSize);
            this.panCon.Controls.Add(this.labPrice);
            this.panCon.Controls.Add(this.labItemUnit);
            this.panCon.Controls.Add(this.labItemBrand);
            this.panCon.Controls.Add(this.labPrizeItemUnit);
            this.panCon.Controls.Add(this.labSum);
            this.panCon.Controls.Add(this.labItemId);
            this.panCon.Controls.Add(this.labItemName);
            this.panCon.Controls.Add(this.labItemCls);
            this.panCon.Controls.Add(this.labItemPrice);
            this.panCon.Controls.Add(this.label6);
            this.panCon.Controls.Add(this.label4);
            this.panCon.Controls.Add(this.lAddMoneyChange);
            this.panCon.Controls.Add(this.lPrice);
            this.panCon.Controls.Add(this.label12);
            this.panCon.Controls.Add(this.label9);
            this.panCon.Controls.Add(this.label8);
            this.panCon.Controls.Add(this.label5);
            this.panCon.Controls.Add(this.label19);
            this.panCon.Controls.Add(this.label15);
            this.panCon.Controls.Add(this.label11);
            this.panCon.Controls.Add(this.label7);
            this.panCon.Controls.Add(this.label3);
            this.panCon.Controls.Add(this.label1);
            this.panCon.Controls.Add(this.panel7);
            this.panCon.Controls.Add(this.panel8);
            this.panCon.Controls.Add(this.panel6);
            this.panCon.Controls.Add(this.btn_ok);
            this.panCon.Controls.Add(this.btn_search);
            this.panCon.Size = new System.Drawing.Size(698, 469);
            // 
            // btn_ok
            // 
            this.btn_ok.BackColor = System.Drawing.Color.Transparent;
            this.btn_ok.Content = "确认兑换(F3)";
            this.btn_ok.DefaultBgImage = ((System.Drawing.Image)(resources.GetObject("btn_ok.DefaultBgImage")));
            this.btn_ok.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_ok.ForeColor = System.Drawing.Color.White;
            this.btn_ok.Location = new System.Drawing.Point(579, 420);
            this.btn_ok.Margin = new System.Windows.Forms.Padding(0);
            this.btn_ok.MoueseHoverBgImage = ((System.Drawing.Image)(resources.GetObject("btn_ok.MoueseHoverBgImage")));
            this.btn_ok.MouseClickImage = ((System.Drawing.Image)(resources.GetObject("btn_ok.MouseClickImage")));
            this.btn_ok.Name = "btn_ok";
            this.btn_ok.Size = new System.Drawing.Size(100, 35);
            this.btn_ok.TabIndex = 160;
            this.btn_ok.Click += new System.EventHandler(this.btn_ok_Click);
            // 
            // btn_search
            // 
            this.btn_search.BackColor = System.Drawing.Color.Transparent;
            this.btn_search.Content = "查询(Enter)";
            this.btn_search.DefaultBgImage = BravoVo.Properties.Resources.bg_search;
            this.btn_search.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_search.ForeColor = System.Drawing.Color.White;
            this.btn_search.Location = new System.Drawing.Point(501, 14);
            this.btn_search.Margin = new System.Windows.Forms.Padding(0);
            this.btn_search.MoueseHoverBgImage = BravoVo.Properties.Resources.bg_search;
            this.btn_search.MouseClickImage = BravoVo.Properties.Resources.bg_search;
            this.btn_search.Name = "btn_search";
            this.btn_search.Size = new System.Drawing.Size(134, 40);
            this.btn_search.TabIndex = 159;
            this.btn_search.Click += new System.EventHandler(this.btn_search_Click);
            // 
            // panel6
            // 
            this.panel6.BackColor = System.Drawing.Color.Gainsboro;
            this.panel6.Location = new System.Drawing.Point(25, 346);
            this.panel6.Margin = new System.Windows.Forms.Padding(0);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(650, 1);
            this.panel6.TabIndex = 164;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(21, 371);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(101, 12);
            this.label1.TabIndex = 165;
            this.label1.Text = "兑换次数（F2）：";
            // 
            // panel7
            // 
            this.panel7.BackColor = System.Drawing.Color.Gainsboro;
            this.panel7.Location = new System.Drawing.Point(25, 109);
            this.panel7.Margin = new System.Windows.Forms.Padding(0);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(650, 1);
            this.panel7.TabIndex = 164;
            // 
            // btn_close
            // 
            this.btn_close.BackgroundImage = BravoVo.Properties.Resources.btnwhite;
            this.btn_close.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_close.defaultBackImage = BravoVo.Properties.Resources.btnwhite;
            this.btn_close.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.btn_close.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.btn_close.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_close.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_close.labStrText = "退出(Esc)";
            this.btn_close.Location = new System.Drawing.Point(458, 420);
            this.btn_close.Margin = new System.Windows.Forms.Padding(0);
            this.btn_close.Name = "btn_close";
            this.btn_close.Size = new System.Drawing.Size(90, 35);
            this.btn_close.TabIndex = 166;
            this.btn_close.Click += new System.EventHandler(this.btn_close_Click);
            // 
            // panel8
            // 
            this.panel8.BackColor = System.Drawing.Color.Gainsboro;
            this.panel8.Location = new System.Drawing.Point(25, 411);
            this.panel8.Margin = new System.Windows.Forms.Padding(0);
            this.panel8.Name = "panel8";
            this.panel8.Size = new System.Drawing.Size(650, 1);
            this.panel8.TabIndex = 164;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("宋体", 15F);
            this.label2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.label2.Location = new System.Drawing.Point(24, 24);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(169, 20);
            this.label2.TabIndex = 165;
            this.label2.Text = "兑换商品（F1）：";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("宋体", 12F);
            this.label3.ForeColor = System.Drawing.Color.Black;
            this.label3.Location = new System.Drawing.Point(26, 315);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(56, 16);
            this.label3.TabIndex = 165;
            this.label3.Text = "售价：";
            // 
            // labItemPrice
            // 
            this.labItemPrice.AutoSize = true;
            this.labItemPrice.Font = new System.Drawing.Font("宋体", 12F);
            this.labItemPrice.Location = new System.Drawing.Point(90, 315);
            this.labItemPrice.Name = "labItemPrice";
            this.labItemPrice.Size = new System.Drawing.Size(16, 16);
            this.labItemPrice.TabIndex = 165;
            this.labItemPrice.Text = "0";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("宋体", 12F);
            this.label5.Location = new System.Drawing.Point(282, 315);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(88, 16);
            this.label5.TabIndex = 165;
            this.label5.Text = "兑换总数：";
            // 
            // labSum
            // 
            this.labSum.AutoSize = true;
            this.labSum.Font = new System.Drawing.Font("宋体", 12F);
            this.labSum.Location = new System.Drawing.Point(389, 315);
            this.labSum.Name = "labSum";
            this.labSum.Size = new System.Drawing.Size(16, 16);
            this.labSum.TabIndex = 165;
            this.labSum.Text = "1";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(84, 259);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(41, 12);
            this.label7.TabIndex = 165;
            this.label7.Text = "类别：";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label8.Location = new System.Drawing.Point(465, 259);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(65, 12);
            this.label8.TabIndex = 165;
            this.label8.Text = "兑换因子：";
            // 
            // labItemCls
            // 
            this.labItemCls.AutoSize = true;
            this.labItemCls.Location = new System.Drawing.Point(130, 259);
            this.labItemCls.Name = "labItemCls";
            this.labItemCls.Size = new System.Drawing.Size(77, 12);
            this.labItemCls.TabIndex = 165;
            this.labItemCls.Text = "[100101]饮品";
            // 
            // labPrizeItemUnit
            // 
            this.labPrizeItemUnit.AutoSize = true;
            this.labPrizeItemUnit.Location = new System.Drawing.Point(532, 259);
            this.labPrizeItemUnit.Name = "labPrizeItemUnit";
            this.labPrizeItemUnit.Size = new System.Drawing.Size(11, 12);
            this.labPrizeItemUnit.TabIndex = 165;
            this.labPrizeItemUnit.Text = "1";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(62, 217);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(65, 12);
            this.label11.TabIndex = 165;
            this.label11.Text = "商品名称：";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(489, 217);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(41, 12);
            this.label12.TabIndex = 165;
            this.label12.Text = "单位：";
            // 
            // labItemName
            // 
            this.labItemName.AutoSize = true;
            this.labItemName.Location = new System.Drawing.Point(130, 217);
            this.labItemName.Name = "labItemName";
            this.labItemName.Size = new System.Drawing.Size(65, 12);
            this.labItemName.TabIndex = 165;
            this.labItemName.Text = "阿萨姆奶茶";
            // 
            // labItemUnit
            // 
            this.labItemUnit.AutoSize = true;
            this.labItemUnit.Location = new System.Drawing.Point(532, 217);
            this.labItemUnit.Name = "labItemUnit";
            this.labItemUnit.Size = new System.Drawing.Size(17, 12);
            this.labItemUnit.TabIndex = 165;
            this.labItemUnit.Text = "瓶";
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(63, 175);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(65, 12);
            this.label15.TabIndex = 165;
            this.label15.Text = "商品编码：";
            // 
            // lPrice
            // 
            this.lPrice.AutoSize = true;
            this.lPrice.Location = new System.Drawing.Point(500, 374);
            this.lPrice.Name = "lPrice";
            this.lPrice.Size = new System.Drawing.Size(65, 12);
            this.lPrice.TabIndex = 165;
            this.lPrice.Text = "应收金额：";
            // 
            // labItemId
            // 
            this.labItemId.AutoSize = true;
            this.labItemId.Location = new System.Drawing.Point(130, 175);
            this.labItemId.Name = "labItemId";
            this.labItemId.Size = new System.Drawing.Size(41, 12);
            this.labItemId.TabIndex = 165;
            this.labItemId.Text = "000005";
            // 
            // labPrice
            // 
            this.labPrice.AutoSize = true;
            this.labPrice.Font = new System.Drawing.Font("宋体", 12F);
            this.labPrice.Location = new System.Drawing.Point(565, 372);
            this.labPrice.Name = "labPrice";
            this.labPrice.Size = new System.Drawing.Size(24, 16);
            this.labPrice.TabIndex = 165;
            this.labPrice.Text = "10";
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Font = new System.Drawing.Font("宋体", 12F);
            this.label19.ForeColor = System.Drawing.SystemColors.InfoText;
            this.label19.Location = new System.Drawing.Point(26, 135);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(104, 16);
            this.label19.TabIndex = 165;
            this.label19.Text = "兑换商品信息";
            // 
            // lAddMoneyChange
            // 
            this.lAddMoneyChange.AutoSize = true;
            this.lAddMoneyChange.Location = new System.Drawing.Point(298, 374);
            this.lAddMoneyChange.Name = "lAddMoneyChange";
            this.lAddMoneyChange.Size = new System.Drawing.Size(65, 12);
            this.lAddMoneyChange.TabIndex = 165;
            this.lAddMoneyChange.Text = "加钱兑换：";
            // 
            // labAddMoneyChange
            // 
            this.labAddMoneyChange.AutoSize = true;
            this.labAddMoneyChange.Font = new System.Drawing.Font("宋体", 12F);
            this.labAddMoneyChange.Location = new System.Drawing.Point(368, 371);
            this.labAddMoneyChange.Name = "labAddMoneyChange";
            this.labAddMoneyChange.Size = new System.Drawing.Size(24, 16);
            this.labAddMoneyChange.TabIndex = 165;
            this.labAddMoneyChange.Text = "10";
            // 
            // QuantityTxt
            // 
            this.QuantityTxt.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(197)))), ((int)(((byte)(197)))), ((int)(((byte)(197)))));
            this.QuantityTxt.Font = new System.Drawing.Font("微软雅黑", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.QuantityTxt.ForeColor = System.Drawing.Color.Gray;
            this.QuantityTxt.Location = new System.Drawing.Point(194, 14);
            this.QuantityTxt.Margin = new System.Windows.Forms.Padding(0);
            this.QuantityTxt.MaxLength = 32767;
            this.QuantityTxt.Multiline = false;
            this.QuantityTxt.Name = "QuantityTxt";
            this.QuantityTxt.PasswordChar = '\0';
            this.QuantityTxt.ReadOnly = false;
            this.QuantityTxt.Size = new System.Drawing.Size(234, 40);
            this.QuantityTxt.TabIndex = 168;
            this.QuantityTxt.TextAlignn = System.Windows.Forms.HorizontalAlignment.Right;
            this.QuantityTxt.TextIndex = 0;
            this.QuantityTxt.UseSystemPasswordChar = false;
            this.QuantityTxt.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.QuantityTxt_KeyPress);
            // 
            // labPrizeItem
            // 
            this.labPrizeItem.AutoSize = true;
            this.labPrizeItem.Font = new System.Drawing.Font("宋体", 15F);
            this.labPrizeItem.ForeColor = System.Drawing.Color.Blue;
            this.labPrizeItem.Location = new System.Drawing.Point(262, 75);
            this.labPrizeItem.Name = "labPrizeItem";
            this.labPrizeItem.Size = new System.Drawing.Size(129, 20);
            this.labPrizeItem.TabIndex = 169;
            this.labPrizeItem.Text = "labPrizeItem";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(84, 289);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(41, 12);
            this.label9.TabIndex = 165;
            this.label9.Text = "品牌：";
            // 
            // labItemBrand
            // 
            this.labItemBrand.AutoSize = true;
            this.labItemBrand.Location = new System.Drawing.Point(130, 289);
            this.labItemBrand.Name = "labItemBrand";
            this.labItemBrand.Size = new System.Drawing.Size(11, 12);
            this.labItemBrand.TabIndex = 165;
            this.labItemBrand.Text = "1";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(491, 175);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(41, 12);
            this.label4.TabIndex = 165;
            this.label4.Text = "规格：";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(283, 175);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(65, 12);
            this.label6.TabIndex = 165;
            this.label6.Text = "国际条码：";
            // 
            // labSize
            // 
            this.labSize.AutoSize = true;
            this.labSize.Font = new System.Drawing.Font("宋体", 9F);
            this.labSize.Location = new System.Drawing.Point(532, 175);
            this.labSize.Name = "labSize";
            this.labSize.Size = new System.Drawing.Size(23, 12);
            this.labSize.TabIndex = 165;
            this.labSize.Text = "1盒";
            // 
            // labBarcode
            // 
            this.labBarcode.AutoSize = true;
            this.labBarcode.Font = new System.Drawing.Font("宋体", 9F);
            this.labBarcode.Location = new System.Drawing.Point(353, 175);
            this.labBarcode.Name = "labBarcode";
            this.labBarcode.Size = new System.Drawing.Size(47, 12);
            this.labBarcode.TabIndex = 165;
            this.labBarcode.Text = "0000051";
            // 
            // txtQty
            // 
            this.txtQty.BackColor = System.Drawing.Color.Transparent;
            this.txtQty.DefaultText = "";
            this.txtQty.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtQty.FormatNum = 0;
            this.txtQty.Location = new System.Drawing.Point(116, 350);
            this.txtQty.Name = "txtQty";
            this.txtQty.Size = new System.Drawing.Size(142, 50);
            this.txtQty.TabIndex = 170;
            // 
            // fullBoardNum1
            // 
            this.fullBoardNum1.Location = new System.Drawing.Point(201, 85);
            this.fullBoardNum1.Name = "fullBoardNum1";
            this.fullBoardNum1.ShowType = "1";
            this.fullBoardNum1.Size = new System.Drawing.Size(250, 200);
            this.fullBoardNum1.TabIndex = 152;
            // 
            // FrmPrizeItemItem
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(700, 500);
            this.Controls.Add(this.fullBoardNum1);
            this.Name = "FrmPrizeItemItem";
            this.ShowIcon = false;
            this.Text = "门店收支";
            this.Load += new System.EventHandler(this.FrmPrizeItemItem_Load);
            this.Controls.SetChildIndex(this.fullBoardNum1, 0);
            this.panCon.ResumeLayout(false);
            this.panCon.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
