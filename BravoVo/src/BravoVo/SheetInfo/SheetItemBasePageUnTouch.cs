/*
 * A keyboard-driven base form for entering sheet lines. Each item id comes from a code typed into
 * InputItemTxt or a click in itemBox1 and is passed to SheetAgent.AddItemToList, and the lines
 * show in leftItemList1. Saving, approving, drafting and printing come from buttons or keys.
 * Subclasses supply the behaviour by overriding the virtual hooks: Load_Control runs from the
 * constructor, Info_Load and then LoadDraft or SetPageData run on load, and Save, SaveAndApprove,
 * SaveDraft, Print and the select dialogs run on demand. SheetInfoMain_Load must reset SheetAgent
 * and read rights into fp before the handlers and ProcessCmdKey use them. SheetAgent.isUpdateDraft
 * is set whenever lines change and cleared after a successful save.
 */
using BravoVo.App_Code;
using BravoVo.MenuSetting;
using BravoVo.UserControls.function;
using Quanerel.Core;
using CybeLix;
using TalleNia_Controls.CustomControls;
using VelleVel;
using JalnoVo;
using BravoVo.UserControls.Btn;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BravoVo.UserControls.SheetInfo;

namespace BravoVo.SheetInfo
{
    /// <summary>
    /// Kept in one class with the designer code, so every subclass inherits the same layout,
    /// shortcuts and save flow and only overrides the hooks.
    /// </summary>
    public class SheetItemBasePageUnTouch : Form
    {
        /// <summary>
        /// Rights read from SheetAgent.GetPower during load; ProcessCmdKey reads CanPrint,
        /// CanApprove and CanSave from it for F11, A and B.
        /// </summary>
        FuncPower fp;

        /// <summary>
        /// Load_Control runs after InitializeComponent, so its settings replace the designer values
        /// (CanDelete false, ItemInputFormatNum -1) rather than being overwritten by them.
        /// </summary>
        public SheetItemBasePageUnTouch()
        {
            InitializeComponent();
            Load_Control();
        }

        #region 属性
        /// <summary>
        /// Time the first character of the current code was typed. It starts at DateTime.MinValue,
        /// so text that reaches two or more characters without passing through one, such as a
        /// paste, finds a large elapsed time and searches at once.
        /// </summary>
        DateTime dt;
        /// <summary>
        /// 页面Title
        /// </summary>
        public string title
        {
            get { return lb_Title.Text; }
            set { lb_Title.Text = value; }
        }
        #endregion

        private void SheetInfoMain_Load(object sender, EventArgs e)
        {
            // The designer also raises Load, so this return keeps SheetAgent from being touched
            // while the form is being designed.
            if (this.DesignMode) return;

            // Shared sheet state is reset on every load so a previous sheet's lines, flags and
            // branch ids do not carry over.
            SheetAgent.ItemListAll = new List<SheetDetailItem>();

            // Places the number pad below the list area: with a panel height of 500 the pad sits
            // at y = 500 - 200 + 90 + 5 = 395.
            int a = BaseUtil.VarToInt(tableLayoutPanel2.Height - 200) + 90; //50:计算器高度 40:InputItemTxt搜索框89
            uFullBoardNum1.Location = new Point(5, a + 5);
            itemBox1.IsShowGrade = false;

            itemBox1.itemClick += rightItemBox1_ItemClick;
            // Set before Info_Load and LoadDraft or SetPageData run, so those hooks and later
            // AddItemToList calls see this form's list through SheetAgent.
            SheetAgent.leftItemList = leftItemList1;
            InputItemTxt.LostFocus += InputItemTxt_LostFocus;
            InputItemTxt.GotFocus += InputItemTxt_GotFocus;
            InputItemTxt.Focus();
            // Routes SheetAgent's per-item check to the overridable OnAddItemValidation, so a
            // subclass's rule applies to every item the agent adds.
            SheetAgent.ItemValidation = OnAddItemValidation;
            SheetAgent.isUpdateDraft = false;
            SheetAgent.isLeave = false;
            SheetAgent.ApproveFlag = false;
            SheetAgent.DestBranchId = "";
            SheetAgent.BranchId = "";
            // Runs after the resets above, so any BranchId or flag a subclass sets here is kept;
            // it runs before rights are read.
            Info_Load();
            // Rights must be read before the buttons are shown, and ProcessCmdKey uses fp, so
            // shortcuts pressed before load finishes would meet a null fp.
            fp = SheetAgent.GetPower();
            // The designer starts save and approve hidden, so without the right they stay hidden;
            // save-draft has no right check and stays visible.
            btnSaveAndApprove.Visible = fp.CanApprove;
            btnSave.Visible = fp.CanSave;
            btnPrint.Visible = fp.CanPrint;
            // A new sheet has nothing saved to print, so printing is hidden and a draft may be
            // restored; an existing sheet loads its data instead.
            if (SheetAgent.IsNewEntity)
            {
                btnPrint.Enabled = false;
                btnPrint.Visible = false;
                LoadDraft();
            }
            else
            {
                SetPageData();
            }
        }

        /// <summary>
        /// lb_f5 acts as a hint over the text box: it is hidden while the box has focus and shown
        /// again when focus leaves, whatever the box holds.
        /// </summary>
        private void InputItemTxt_GotFocus(object sender, EventArgs e)
        {
            lb_f5.Hide();
        }
        private void InputItemTxt_LostFocus(object sender, EventArgs e)
        {
            lb_f5.Show();
        }

        #region 重写方法
        /// <summary>
        /// Called from the constructor before Load, so overrides run before any SheetAgent state is
        /// set up.
        /// </summary>
        protected virtual void Load_Control()
        {
            // Subclasses that override without calling base keep the designer values instead,
            // including CanDelete false.
            leftItemList1.ItemInputFormatNum = 3;
            leftItemList1.ItemNumCanInput = true;
            leftItemList1.ItemPriceCanInput = false;
            leftItemList1.CanDelete = true;
        }

        /// <summary>
        /// Hook run once per load, after SheetAgent is reset and before rights and data are loaded.
        /// </summary>
        protected virtual void Info_Load()
        {
        }

        /// <summary>
        /// Called only when SheetAgent.IsNewEntity is true.
        /// </summary>
        protected virtual void LoadDraft()
        { }

        /// <summary>
        /// Reached from the S key and the draft button for new sheets only, and from closing a new
        /// sheet while btnSaveAndApprove is disabled.
        /// </summary>
        protected virtual void SaveDraft() { }

        /// <summary>
        /// Returning false stops save and approve before the confirmation dialog is shown.
        /// </summary>
        protected virtual bool Validation()
        { return true; }

        /// <summary>
        /// A true result clears the controls and the dirty flag; the base false leaves the lines in
        /// place.
        /// </summary>
        protected virtual bool SaveAndApprove()
        {
            return false;
        }

        protected virtual bool Save()
        {
            return false;
        }

        /// <summary>
        /// Assigned to SheetAgent.ItemValidation in load; the base accepts every item.
        /// </summary>
        protected virtual bool OnAddItemValidation(Item currentItem)
        {
            return true;
        }

        /// <summary>
        /// "click" adds from the item box without touching the text box; "input" clears the box on
        /// success and reselects the text on failure so the user can retype.
        /// </summary>
        protected virtual void AddItemAction(string action, string itemId)
        {
            // Null and empty ids are ignored, so Enter on an empty box does nothing.
            if (string.IsNullOrEmpty(itemId))return;

            if (action == "click")
            {
                // The draft is marked dirty without checking the add result.
                SheetAgent.AddItemToList(itemId, SheetAgent.isUseBalance, true, false, GetItemHandler(), 1);
                SheetAgent.isUpdateDraft = true;
                return;
            }
            // Any action other than "click" or "input" does nothing.
            if (action == "input")
            {
                bool result = SheetAgent.AddItemToList(itemId, SheetAgent.isUseBalance, false, false, GetItemHandler(), 1);
                if (result)
                {
                    InputItemTxt.Text = "";
                    SheetAgent.isUpdateDraft = true;
                    return;
                }
                InputItemTxt.Focus();
                InputItemTxt.SelectAll();
                return;
            }
        }

        /// <summary>
        /// Passed to every AddItemToList call; the base returns null.
        /// </summary>
        protected virtual Action<Item> GetItemHandler() { return null; }

        /// <summary>
        /// Receives the clicked line cast with as, so it may be null.
        /// </summary>
        protected virtual void LeftItemClick(ItemDetailEntity itemEntry)
        { }

        /// <summary>
        /// Called after a line is deleted and before the sheet is marked dirty.
        /// </summary>
        protected virtual void LeftItemDelete(ItemDetailEntity itemEntry)
        { }

        /// <summary>
        /// Opened by F3, and only when MainMenuForm.isInternet is true.
        /// </summary>
        protected virtual void ShowSelectOne()
        {

        }

        /// <summary>
        /// Opened by F4, under the same network check as F3.
        /// </summary>
        protected virtual void ShowSelectTwo()
        {

        }

        /// <summary>
        /// Opened by F8 with no network check.
        /// </summary>
        protected virtual void ShowSelectThree()
        { }

        /// <summary>
        /// 查看库存
        /// </summary>
        protected virtual void ShowQueryStock()
        {

        }

        /// <summary>
        /// Reached only through btnPrint_Click, which skips new sheets.
        /// </summary>
        protected virtual void Print()
        { }

        /// <summary>
        /// Called for existing sheets after rights have set the buttons.
        /// </summary>
        protected virtual void SetPageData()
        { }
        #endregion


        /// <summary>
        /// Draft saving is disabled whatever the state passed in.
        /// </summary>
        protected void IsSaveAndApprove(bool state)
        {
            btnSave.Enabled = state;
            btnSaveAndApprove.Enabled = state;
            btnSaveDraft.Enabled = false;
        }

        /// <summary>
        /// 监控所有键盘输入
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="keyData"></param>
        /// <returns></returns>
        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData)
        {
            // Win32 message ids for key-down and system-key-down (Alt combinations).
            int WM_KEYDOWN = 0x100;
            int WM_SYSKEYDOWN = 0x104;
            // Only key-down messages are handled, so each shortcut fires once per press rather
            // than also on key-up.
            if (msg.Msg == WM_KEYDOWN || msg.Msg == WM_SYSKEYDOWN)
            {
                // The switch acts on keyData, which includes modifier bits, so Shift+F2 and
                // similar combinations do not match; the KeyCode checks below ignore modifiers.
                KeyEventArgs e = new KeyEventArgs((Keys)((int)keyData));
                // No case returns, so after any of them the key still passes the letter checks,
                // the hotkey lookup and base.ProcessCmdKey.
                switch (keyData)
                {
                    case System.Windows.Forms.Keys.Escape:
                        btnClose_Click(null, null);
                        break;
                    case System.Windows.Forms.Keys.F2:
                        InputItemTxt.Focus();
                        break;
                    case System.Windows.Forms.Keys.F3:
                        // Offline, the dialog is not opened and an info message is shown.
                        if (!MainMenuForm.isInternet)
                            MessageHelper.ShowInfo("断网，无法选择");
                        else
                            ShowSelectOne();
                        break;
                    case System.Windows.Forms.Keys.F4:
                        if (!MainMenuForm.isInternet)
                            MessageHelper.ShowInfo("断网，无法选择");
                        else
                            ShowSelectTwo();
                        break;
                    case System.Windows.Forms.Keys.F5:
                        // F5 does the same as clicking the hint label and moves focus to the code
                        // box.
                        lb_f5_Click(null, null);
                        break;
                    case System.Windows.Forms.Keys.F6:
                        ShowQueryStock();
                        break;
                    case System.Windows.Forms.Keys.F8:
                        ShowSelectThree();
                        break;
                    case System.Windows.Forms.Keys.Up:
                        leftItemList1.ItemMoveUpAndDown(Keys.Up);
                        break;
                    case System.Windows.Forms.Keys.Down:
                        leftItemList1.ItemMoveUpAndDown(Keys.Down);
                        break;
                    case Keys.Home:
                        leftItemList1.PrePage(true);
                        break;
                    case Keys.End:
                        leftItemList1.NextPage(true);
                        break;
                    case Keys.PageUp:
                        leftItemList1.PrePage(false);
                        break;
                    case Keys.PageDown:
                        leftItemList1.NextPage(false);
                        break;
                    case Keys.Enter:
                        EnterAtion();
                        break;
                    case Keys.F11:
                        // F11 checks only the print right; btnPrint_Click still skips new sheets.
                        if (fp.CanPrint)
                        {
                            btnPrint_Click(null, null);
                        }
                        break;
                }

                // S, A and B are consumed (return true) even when the user lacks the right, so the
                // letter never reaches other controls; once a code is being typed into the code
                // box they are typed into it as text.
                bool typingCode = InputItemTxt.Focused && InputItemTxt.Text.Length > 0;
                if (e.KeyCode == Keys.S && !typingCode)//保存草稿
                {
                    btnSaveDraft_Click(null, null);
                    return true;
                }
                if (e.KeyCode == Keys.A && !typingCode)//保存并审核
                {
                    if (fp.CanApprove)
                    {
                        btnSaveAndApprove_Click(null, null);
                    }
                    return true;
                }
                if (e.KeyCode == Keys.B && !typingCode)//保存
                {
                    if (fp.CanSave)
                    {
                        btnSave_Click(null, null);
                    }
                    return true;
                }

                // Keys with no fixed shortcut above are looked up in the configured hotkey list; a
                // configured entry whose first key-name character code equals the enum code
                // overrides the default function name.
                int EnumNum = HotKeyEnum.GetEnumCode(((int)keyData).ToString());
                // If the code is not a defined RetailFun member, ToString gives the number as
                // text, which never equals DeleteItem's name.
                string EnumValue = ((RetailFun)EnumNum).ToString();
                // An empty KeyName maps to -1, so an entry with no key name never matches a real
                // key code.
                var items = BufferList.getSysHotKeyConfigs().Where(a => (string.IsNullOrEmpty(a.KeyName) ? -1 : a.KeyName.ToUpper().ToCharArray().First()) == EnumNum).ToList();
                // When several configured entries match, the first one wins.
                if (items.Count() > 0)
                {
                    EnumValue = ((RetailFun)items.First().FuncId).ToString();
                }

                //删除列表中行
                if (EnumValue == RetailFun.DeleteItem.ToString())
                {
                    // Only the first highlighted line is deleted; if no line is highlighted the
                    // key falls through to the base handler.
                    var sItemList = leftItemList1.ItemListPanel.Controls.Cast<ItemDetailEntity>().ToList().Where(s => s.IsHighLight).ToList();
                    if (sItemList.Any())
                    {
                        leftItemList1.DeleteItem(sItemList[0], null, null);
                        return true;
                    }
                }
            }
            // Key-up messages, and keys that were not consumed above, get the default handling.
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// 保存并审核
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSaveAndApprove_Click(object sender, EventArgs e)
        {

            // ApproveFlag blocks a second save or approval once set.
            if (SheetAgent.ApproveFlag) return;
            // Validation runs before the dialog, so the user is not asked to confirm an invalid
            // sheet.
            if (!Validation()) return;
            if (MessageHelper.ShowYesNo("确定保存并审核吗") == System.Windows.Forms.DialogResult.Yes)
            {
                if (SaveAndApprove())
                {
                    // Controls are cleared only after a successful save, so a failed save keeps
                    // the user's lines.
                    SheetAgent.ClearControls();
                    SheetAgent.isUpdateDraft = false;
                }
                // Focus returns to the form after a Yes, whether or not the save worked.
                this.Focus();
            }
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSave_Click(object sender, EventArgs e)
        {
            // The flow mirrors save-and-approve but calls Save and asks a different question.
            if (SheetAgent.ApproveFlag) return;

            if (!Validation())
                return;
            if (MessageHelper.ShowYesNo("确定保存吗") == System.Windows.Forms.DialogResult.Yes)
            {
                if (Save())
                {
                    SheetAgent.ClearControls();
                    SheetAgent.isUpdateDraft = false;
                }
                this.Focus();
            }
        }
        /// <summary>
        /// 打印
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnPrint_Click(object sender, EventArgs e)
        {
            // Guards the F11 path as well as the button, since the shortcut checks only the print
            // right.
            if (SheetAgent.IsNewEntity) return;

            Print();
        }
        /// <summary>
        /// 保存草稿
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void btnSaveDraft_Click(object sender, EventArgs e)
        {
            //重写保存草稿方法
            if (!SheetAgent.IsNewEntity)
                return;
            SaveDraft();
        }
        /// <summary>
        /// 关闭窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void btnClose_Click(object sender, EventArgs e)
        {
            // isLeave is set before SaveDraft runs, so a draft saved during close sees it as true.
            SheetAgent.isLeave = true;
            //自动保存草稿
            if (!this.btnSaveAndApprove.Enabled && SheetAgent.IsNewEntity)
                SaveDraft();
            // SheetId is cleared before closing so the next sheet opened does not reuse it.
            SheetAgent.SheetId = string.Empty;
            Share.Log("退出业务单据_" + SheetAgent.sheetType, true);
            // Close is followed by an explicit Dispose, so the form cannot be shown again after
            // Esc.
            this.Close();
            this.Dispose();
        }

        /// <summary>
        /// 右侧商品列表点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void rightItemBox1_ItemClick(object sender, EventArgs e)
        {
            // The sender is cast with as, so a sender that is not labItemSelect gives a null
            // reference here.
            if (sender == null) return;

            // The item id is the clicked label's Name.
            string itemId = (sender as labItemSelect).Name;
            AddItemAction("click", itemId);
        }

        /// <summary>
        /// 回车操作
        /// 如果输入框在获取焦点，则输入商品
        /// </summary>
        void EnterAtion()
        {
            // The untrimmed text goes in as the item id; AddItemAction only ignores null or empty.
            if (InputItemTxt.Focused)
            {
                AddItemAction("input", InputItemTxt.Text);
            }
            else
            {
                // Outside the text box, Enter moves the selection down and returns focus to the
                // input box when the move succeeds.
                if (leftItemList1.ItemMoveUpAndDown(Keys.Down))
                {
                    InputItemTxt.Focus();
                }
            }
        }

        /// <summary>
        /// 输入框按键Tan点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void leftItemList1_InputNumChanged(object sender, EventArgs e)
        {
            // An edited quantity marks the sheet as changed, so closing or saving treats it as
            // unsaved.
            SheetAgent.isUpdateDraft = true;
        }

        /// <summary>
        /// 列表中删除单行后
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void leftItemList1_DeleteItemAfter(object sender, EventArgs e)
        {
            ItemDetailEntity sItemEntry = sender as ItemDetailEntity;
            // The hook sees the deleted line before the sheet is marked changed.
            LeftItemDelete(sItemEntry);
            SheetAgent.isUpdateDraft = true;
        }
        /// <summary>
        /// 点击输入商品
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lb_f5_Click(object sender, EventArgs e)
        {
            InputItemTxt.Focus();
        }

        /// <summary>
        /// 左侧列表选中行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void leftItemList1_eleItemClick(object sender, EventArgs e)
        {
            ItemDetailEntity sItemEntry = sender as ItemDetailEntity;
            LeftItemClick(sItemEntry);
        }

        /// <summary>
        /// 输入框清空时间
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void uFullBoardNum1_eleClearClick(object sender, EventArgs e)
        {
            // Clears only text boxes, so the pad's clear button does nothing when another control
            // has focus.
            Control c = this.GetFocusedControl();
            // TextBox_Float is a separate control type, so it is tested apart from TextBox.
            if (c is TextBox || c is UserControls.TextBox.TextBox_Float)
            {
                c.Text = "";
            }
        }

        /// <summary>
        /// 回车输入框事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void uFullBoardNum1_eleenterClick(object sender, EventArgs e)
        {
            // The pad's Enter follows the same path as the keyboard Enter.
            EnterAtion();
        }

        /// <summary>
        /// 不允许修改数量时隐藏数量/重量输入键盘
        /// </summary>
        protected void HideWeightButton()
        {
            // Hiding the pad also removes its clear and enter buttons, leaving the keyboard as the
            // only input.
            this.uFullBoardNum1.Visible = false;
        }

        void uFullBoardNum1_eleNumClick(object sender, EventArgs e)
        {
            // ShowType "0" widens the pad to 498 pixels, any other value gives 308.
            if (uFullBoardNum1.ShowType == "0")
            {
                uFullBoardNum1.Width = 498;
            }
            else
            {
                uFullBoardNum1.Width = 308;
            }
        }

        /// <summary>
        /// Timing is measured from the first character; a short code is searched only if typed
        /// slowly, which keeps fast scanner input from triggering a search per character. Example:
        /// two characters 150 ms apart search, 50 ms apart do not.
        /// </summary>
        private void InputItemTxt_TextChanged(object sender, EventArgs e)
        {
            // Whitespace-only text is skipped and leaves dt unchanged.
            if (!string.IsNullOrEmpty(InputItemTxt.Text.Trim()))
            {
                if (InputItemTxt.Text.Trim().Length == 1)
                {
                    // The timer restarts whenever the trimmed text drops back to one character.
                    dt = DateTime.Now;
                    return;
                }
                if (InputItemTxt.Text.Trim().Length == 2)
                {
                    // The limit grows by 100 ms for each character after the first. A third
                    // character arriving 250 ms after the first searches at the length-3 check; at
                    // 150 ms it falls to the 900 ms check and does not search.
                    if ((DateTime.Now - dt).TotalMilliseconds > 100)
                    {
                        // The search gets the untrimmed text, while the length checks use the
                        // trimmed text.
                        itemBox1.searchItemByCode(InputItemTxt.Text);
                        return;
                    }
                }
                if (InputItemTxt.Text.Trim().Length == 3)
                {
                    if ((DateTime.Now - dt).TotalMilliseconds > 200)
                    {
                        itemBox1.searchItemByCode(InputItemTxt.Text);
                        return;
                    }
                }
                if (InputItemTxt.Text.Trim().Length == 4)
                {
                    if ((DateTime.Now - dt).TotalMilliseconds > 300)
                    {
                        itemBox1.searchItemByCode(InputItemTxt.Text);
                        return;
                    }
                }

                // Five or more characters, or shorter ones typed too fast, search only once 900 ms
                // have passed since the first character.
                if ((DateTime.Now - dt).TotalMilliseconds > 900)
                {
                    itemBox1.searchItemByCode(InputItemTxt.Text);
                }

            }
        }

        #region 窗体设计器生成的代码
        private System.ComponentModel.IContainer components = null;
        private pageBorder pageBorder1;
        /// <summary>
        /// Protected, so subclasses can change the outer grid; its rows are 30 for the title, 80
        /// for the header, the rest for the body, 1, and 50.
        /// </summary>
        protected TableLayoutPanel tableLayoutPanel1;
        /// <summary>
        /// Its height is read in load to place the number pad.
        /// </summary>
        protected TableLayoutPanel tableLayoutPanel2;
        private Panel panel3;
        private Panel panel4;
        private TableLayoutPanel tableLayoutPanel3;
        private Panel panel1;
        private Label lb_Title;
        private Panel panel5;
        private TableLayoutPanel tableLayoutPanel4;
        private Panel panel6;
        private Panel panel7;
        private TableLayoutPanel tableLayoutPanel5;
        private Panel panel8;
        private Label label1;
        /// <summary>
        /// ParentPanel and panel2 fill the 79-pixel header row and hold no controls here.
        /// </summary>
        public Panel ParentPanel;
        public Panel panel2;
        public ItemBox itemBox1;
        public LeftItemList leftItemList1;
        public TextBox InputItemTxt;
        protected Label lb_f5;
        protected UFullBoardNum uFullBoardNum1;
        private KMFlowLayoutPanel btnPanel;
        protected KMButton btnSaveAndApprove;
        private KMButton btnSave;
        private KMButton btnSaveDraft;
        private KMButton btnPrint;
        private TableLayoutPanel tableLayoutPanel6;

        /// <summary>
        /// components is disposed only when it has been created; base.Dispose then disposes the
        /// child controls.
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
        /// In the outer grid, columns 1 and 2 are 1 and 0 pixels wide, so tableLayoutPanel6,
        /// holding itemBox1 and the number pad, starts 1 pixel wide. btnPanel flows right to left,
        /// so approve sits rightmost, then save, draft and print. label1 ("退出(Esc)") is wired to
        /// btnClose_Click, and Load to SheetInfoMain_Load. pageBorder1 and tableLayoutPanel1 both
        /// fill the form.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.tableLayoutPanel6 = new TableLayoutPanel();
            this.uFullBoardNum1 = new UFullBoardNum();
            this.itemBox1 = new ItemBox();
            this.tableLayoutPanel4 = new TableLayoutPanel();
            this.panel5 = new Panel();
            this.ParentPanel = new Panel();
            this.panel2 = new Panel();
            this.tableLayoutPanel2 = new TableLayoutPanel();
            this.tableLayoutPanel3 = new TableLayoutPanel();
            this.panel4 = new Panel();
            this.lb_f5 = new Label();
            this.InputItemTxt = new TextBox();
            this.btnPanel = new KMFlowLayoutPanel();
            this.btnSaveAndApprove = new KMButton();
            this.btnSave = new KMButton();
            this.btnSaveDraft = new KMButton();
            this.btnPrint = new KMButton();
            this.leftItemList1 = new LeftItemList();
            this.panel1 = new Panel();
            this.tableLayoutPanel5 = new TableLayoutPanel();
            this.lb_Title = new Label();
            this.panel8 = new Panel();
            this.label1 = new Label();
            this.panel6 = new Panel();
            this.panel7 = new Panel();
            this.panel3 = new Panel();
            this.pageBorder1 = new pageBorder();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel6.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            this.ParentPanel.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.panel4.SuspendLayout();
            this.btnPanel.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tableLayoutPanel5.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 1F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 0F));
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel6, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel4, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.panel6, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.panel7, 2, 3);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new Point(0, 0);
            this.tableLayoutPanel1.Margin = new Padding(3, 40, 3, 3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 5;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 80F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 1F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 50F));
            this.tableLayoutPanel1.Size = new Size(800, 600);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // tableLayoutPanel6
            // 
            this.tableLayoutPanel6.ColumnCount = 1;
            this.tableLayoutPanel6.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel6.Controls.Add(this.uFullBoardNum1, 0, 1);
            this.tableLayoutPanel6.Controls.Add(this.itemBox1, 0, 0);
            this.tableLayoutPanel6.Location = new Point(803, 113);
            this.tableLayoutPanel6.Name = "tableLayoutPanel6";
            this.tableLayoutPanel6.RowCount = 3;
            this.tableLayoutPanel6.RowStyles.Add(new RowStyle(SizeType.Percent, 69.33701F));
            this.tableLayoutPanel6.RowStyles.Add(new RowStyle(SizeType.Percent, 30.66298F));
            this.tableLayoutPanel6.RowStyles.Add(new RowStyle(SizeType.Absolute, 17F));
            this.tableLayoutPanel6.Size = new Size(1, 172);
            this.tableLayoutPanel6.TabIndex = 2;
            // 
            // uFullBoardNum1
            // 
            this.uFullBoardNum1.Dock = DockStyle.Fill;
            this.uFullBoardNum1.Location = new Point(0, 107);
            this.uFullBoardNum1.Margin = new Padding(0);
            this.uFullBoardNum1.Name = "uFullBoardNum1";
            this.uFullBoardNum1.ShowType = "1";
            this.uFullBoardNum1.Size = new Size(1, 47);
            this.uFullBoardNum1.TabIndex = 9;
            this.uFullBoardNum1.eleClearClick += new EventHandler(this.uFullBoardNum1_eleClearClick);
            this.uFullBoardNum1.eleenterClick += new EventHandler(this.uFullBoardNum1_eleenterClick);
            this.uFullBoardNum1.eleNumClick += new EventHandler(this.uFullBoardNum1_eleNumClick);
            // 
            // itemBox1
            // 
            this.itemBox1.Dock = DockStyle.Fill;
            this.itemBox1.Location = new Point(0, 0);
            this.itemBox1.Margin = new Padding(0);
            this.itemBox1.Name = "itemBox1";
            this.itemBox1.Size = new Size(1, 107);
            this.itemBox1.TabIndex = 7;
            // 
            // tableLayoutPanel4
            // 
            this.tableLayoutPanel4.ColumnCount = 1;
            this.tableLayoutPanel1.SetColumnSpan(this.tableLayoutPanel4, 3);
            this.tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel4.Controls.Add(this.panel5, 0, 1);
            this.tableLayoutPanel4.Controls.Add(this.ParentPanel, 0, 0);
            this.tableLayoutPanel4.Dock = DockStyle.Fill;
            this.tableLayoutPanel4.Location = new Point(0, 30);
            this.tableLayoutPanel4.Margin = new Padding(0);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            this.tableLayoutPanel4.RowCount = 2;
            this.tableLayoutPanel4.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel4.RowStyles.Add(new RowStyle(SizeType.Absolute, 1F));
            this.tableLayoutPanel4.Size = new Size(800, 80);
            this.tableLayoutPanel4.TabIndex = 3;
            // 
            // panel5
            // 
            this.panel5.BackColor = Color.FromArgb(199, 199, 199);
            this.panel5.Dock = DockStyle.Fill;
            this.panel5.Location = new Point(0, 79);
            this.panel5.Margin = new Padding(0);
            this.panel5.Name = "panel5";
            this.panel5.Padding = new Padding(0, 0, 0, 1);
            this.panel5.Size = new Size(800, 1);
            this.panel5.TabIndex = 1;
            // 
            // ParentPanel
            // 
            this.ParentPanel.BackColor = Color.FromArgb(251, 251, 251);
            this.ParentPanel.Controls.Add(this.panel2);
            this.ParentPanel.Dock = DockStyle.Fill;
            this.ParentPanel.Location = new Point(0, 0);
            this.ParentPanel.Margin = new Padding(0);
            this.ParentPanel.Name = "ParentPanel";
            this.ParentPanel.Size = new Size(800, 79);
            this.ParentPanel.TabIndex = 2;
            // 
            // panel2
            // 
            this.panel2.BackColor = Color.FromArgb(251, 251, 251);
            this.panel2.Dock = DockStyle.Fill;
            this.panel2.Location = new Point(0, 0);
            this.panel2.Margin = new Padding(0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(800, 79);
            this.panel2.TabIndex = 3;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 1;
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel2.Controls.Add(this.tableLayoutPanel3, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.btnPanel, 0, 3);
            this.tableLayoutPanel2.Controls.Add(this.leftItemList1, 0, 2);
            this.tableLayoutPanel2.Dock = DockStyle.Fill;
            this.tableLayoutPanel2.Location = new Point(3, 113);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 4;
            this.tableLayoutPanel1.SetRowSpan(this.tableLayoutPanel2, 3);
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 2F));
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 48F));
            this.tableLayoutPanel2.Size = new Size(793, 484);
            this.tableLayoutPanel2.TabIndex = 2;
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.ColumnCount = 2;
            this.tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel3.Controls.Add(this.panel4, 0, 0);
            this.tableLayoutPanel3.Dock = DockStyle.Fill;
            this.tableLayoutPanel3.Location = new Point(0, 2);
            this.tableLayoutPanel3.Margin = new Padding(0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 1;
            this.tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Absolute, 65F));
            this.tableLayoutPanel3.Size = new Size(793, 40);
            this.tableLayoutPanel3.TabIndex = 8;
            // 
            // panel4
            // 
            this.panel4.BackgroundImage = global::BravoVo.Properties.Resources.InputBorder;
            this.panel4.BackgroundImageLayout = ImageLayout.Stretch;
            this.tableLayoutPanel3.SetColumnSpan(this.panel4, 2);
            this.panel4.Controls.Add(this.lb_f5);
            this.panel4.Controls.Add(this.InputItemTxt);
            this.panel4.Dock = DockStyle.Fill;
            this.panel4.Location = new Point(0, 0);
            this.panel4.Margin = new Padding(0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new Size(793, 65);
            this.panel4.TabIndex = 3;
            // 
            // lb_f5
            // 
            this.lb_f5.AutoSize = true;
            this.lb_f5.BackColor = SystemColors.Window;
            this.lb_f5.Font = new Font("宋体", 12F);
            this.lb_f5.ForeColor = SystemColors.ControlDark;
            this.lb_f5.Location = new Point(4, 9);
            this.lb_f5.Name = "lb_f5";
            this.lb_f5.Size = new Size(216, 16);
            this.lb_f5.TabIndex = 2;
            this.lb_f5.Text = "(F5)输入商品编码或商品条码";
            this.lb_f5.Click += new EventHandler(this.lb_f5_Click);
            // 
            // InputItemTxt
            // 
            this.InputItemTxt.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.InputItemTxt.BorderStyle = BorderStyle.None;
            this.InputItemTxt.Font = new Font("宋体", 15F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.InputItemTxt.Location = new Point(4, 6);
            this.InputItemTxt.Margin = new Padding(0);
            this.InputItemTxt.Name = "InputItemTxt";
            this.InputItemTxt.Size = new Size(784, 23);
            this.InputItemTxt.TabIndex = 1;
            this.InputItemTxt.TextChanged += new EventHandler(this.InputItemTxt_TextChanged);
            // 
            // btnPanel
            // 
            this.btnPanel.Controls.Add(this.btnSaveAndApprove);
            this.btnPanel.Controls.Add(this.btnSave);
            this.btnPanel.Controls.Add(this.btnSaveDraft);
            this.btnPanel.Controls.Add(this.btnPrint);
            this.btnPanel.Dock = DockStyle.Fill;
            this.btnPanel.FlowDirection = FlowDirection.RightToLeft;
            this.btnPanel.Location = new Point(3, 439);
            this.btnPanel.Name = "btnPanel";
            this.btnPanel.Size = new Size(787, 42);
            this.btnPanel.TabIndex = 8;
            // 
            // btnSaveAndApprove
            // 
            this.btnSaveAndApprove.BackColor = Color.White;
            this.btnSaveAndApprove.BackgroundImage = global::BravoVo.Properties.Resources.btn_blue;
            this.btnSaveAndApprove.BackgroundImageLayout = ImageLayout.Stretch;
            this.btnSaveAndApprove.CornerRadius = 1;
            this.btnSaveAndApprove.FlatStyle = FlatStyle.Flat;
            this.btnSaveAndApprove.Font = new Font("微软雅黑", 10F);
            this.btnSaveAndApprove.ForeColor = Color.White;
            this.btnSaveAndApprove.Image = null;
            this.btnSaveAndApprove.ImageSize = new Size(100, 100);
            this.btnSaveAndApprove.Location = new Point(671, 3);
            this.btnSaveAndApprove.Name = "btnSaveAndApprove";
            this.btnSaveAndApprove.Size = new Size(113, 38);
            this.btnSaveAndApprove.TabIndex = 0;
            this.btnSaveAndApprove.Text = "保存并审核(A)";
            this.btnSaveAndApprove.TextImageRelation = TextImageRelation.TextBeforeImage;
            this.btnSaveAndApprove.UseVisualStyleBackColor = false;
            this.btnSaveAndApprove.Visible = false;
            this.btnSaveAndApprove.Click += new EventHandler(this.btnSaveAndApprove_Click);
            // 
            // btnSave
            // 
            this.btnSave.BackColor = Color.White;
            this.btnSave.BackgroundImage = global::BravoVo.Properties.Resources.btn_blue;
            this.btnSave.BackgroundImageLayout = ImageLayout.Stretch;
            this.btnSave.CornerRadius = 1;
            this.btnSave.FlatStyle = FlatStyle.Flat;
            this.btnSave.Font = new Font("微软雅黑", 10F);
            this.btnSave.ForeColor = Color.White;
            this.btnSave.Image = null;
            this.btnSave.Location = new Point(583, 3);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new Size(82, 38);
            this.btnSave.TabIndex = 1;
            this.btnSave.Text = "保存(B)";
            this.btnSave.TextImageRelation = TextImageRelation.TextBeforeImage;
            this.btnSave.UseVisualStyleBackColor = false;
            this.btnSave.Visible = false;
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            // 
            // btnSaveDraft
            // 
            this.btnSaveDraft.BackColor = Color.White;
            this.btnSaveDraft.BackgroundImage = global::BravoVo.Properties.Resources.btn_white;
            this.btnSaveDraft.BackgroundImageLayout = ImageLayout.Stretch;
            this.btnSaveDraft.CornerRadius = 1;
            this.btnSaveDraft.FlatStyle = FlatStyle.Flat;
            this.btnSaveDraft.Font = new Font("微软雅黑", 10F);
            this.btnSaveDraft.ForeColor = SystemColors.ControlDarkDark;
            this.btnSaveDraft.Image = null;
            this.btnSaveDraft.Location = new Point(473, 3);
            this.btnSaveDraft.Name = "btnSaveDraft";
            this.btnSaveDraft.Size = new Size(104, 38);
            this.btnSaveDraft.TabIndex = 2;
            this.btnSaveDraft.Text = "存为草稿(S)";
            this.btnSaveDraft.TextImageRelation = TextImageRelation.TextBeforeImage;
            this.btnSaveDraft.UseVisualStyleBackColor = false;
            this.btnSaveDraft.Click += new EventHandler(this.btnSaveDraft_Click);
            // 
            // btnPrint
            // 
            this.btnPrint.BackColor = Color.White;
            this.btnPrint.BackgroundImage = global::BravoVo.Properties.Resources.btn_white;
            this.btnPrint.BackgroundImageLayout = ImageLayout.Stretch;
            this.btnPrint.CornerRadius = 1;
            this.btnPrint.FlatStyle = FlatStyle.Flat;
            this.btnPrint.Font = new Font("微软雅黑", 10F);
            this.btnPrint.ForeColor = SystemColors.ControlDarkDark;
            this.btnPrint.Image = null;
            this.btnPrint.Location = new Point(393, 3);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new Size(74, 38);
            this.btnPrint.TabIndex = 3;
            this.btnPrint.Text = "打印(F11)";
            this.btnPrint.TextImageRelation = TextImageRelation.TextBeforeImage;
            this.btnPrint.UseVisualStyleBackColor = false;
            this.btnPrint.Click += new EventHandler(this.btnPrint_Click);
            // 
            // leftItemList1
            // 
            this.leftItemList1.CanDelete = false;
            this.leftItemList1.Dock = DockStyle.Fill;
            this.leftItemList1.ItemInputFormatNum = -1;
            this.leftItemList1.Location = new Point(0, 42);
            this.leftItemList1.Margin = new Padding(0);
            this.leftItemList1.Name = "leftItemList1";
            this.leftItemList1.Size = new Size(793, 394);
            this.leftItemList1.TabIndex = 0;
            this.leftItemList1.InputNumChanged += new EventHandler(this.leftItemList1_InputNumChanged);
            this.leftItemList1.DeleteItemAfter += new EventHandler(this.leftItemList1_DeleteItemAfter);
            this.leftItemList1.eleItemClick += new EventHandler(this.leftItemList1_eleItemClick);
            // 
            // panel1
            // 
            this.panel1.BackColor = Color.FromArgb(97, 116, 140);
            this.tableLayoutPanel1.SetColumnSpan(this.panel1, 3);
            this.panel1.Controls.Add(this.tableLayoutPanel5);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(0, 0);
            this.panel1.Margin = new Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(800, 30);
            this.panel1.TabIndex = 4;
            // 
            // tableLayoutPanel5
            // 
            this.tableLayoutPanel5.ColumnCount = 4;
            this.tableLayoutPanel5.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 200F));
            this.tableLayoutPanel5.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel5.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 30F));
            this.tableLayoutPanel5.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 70F));
            this.tableLayoutPanel5.Controls.Add(this.lb_Title, 0, 0);
            this.tableLayoutPanel5.Controls.Add(this.panel8, 2, 0);
            this.tableLayoutPanel5.Controls.Add(this.label1, 3, 0);
            this.tableLayoutPanel5.Dock = DockStyle.Fill;
            this.tableLayoutPanel5.Location = new Point(0, 0);
            this.tableLayoutPanel5.Name = "tableLayoutPanel5";
            this.tableLayoutPanel5.RowCount = 1;
            this.tableLayoutPanel5.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel5.Size = new Size(800, 30);
            this.tableLayoutPanel5.TabIndex = 1;
            // 
            // lb_Title
            // 
            this.lb_Title.AutoSize = true;
            this.lb_Title.Dock = DockStyle.Fill;
            this.lb_Title.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.lb_Title.ForeColor = Color.White;
            this.lb_Title.Location = new Point(3, 0);
            this.lb_Title.Name = "lb_Title";
            this.lb_Title.Size = new Size(194, 30);
            this.lb_Title.TabIndex = 0;
            this.lb_Title.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // panel8
            // 
            this.panel8.BackgroundImage = global::BravoVo.Properties.Resources.LoginExit;
            this.panel8.BackgroundImageLayout = ImageLayout.Stretch;
            this.panel8.Dock = DockStyle.Fill;
            this.panel8.Location = new Point(700, 0);
            this.panel8.Margin = new Padding(0);
            this.panel8.Name = "panel8";
            this.panel8.Size = new Size(30, 30);
            this.panel8.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Dock = DockStyle.Fill;
            this.label1.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.label1.ForeColor = Color.White;
            this.label1.Location = new Point(730, 0);
            this.label1.Margin = new Padding(0);
            this.label1.Name = "label1";
            this.label1.Size = new Size(70, 30);
            this.label1.TabIndex = 3;
            this.label1.Text = "退出(Esc)";
            this.label1.TextAlign = ContentAlignment.MiddleCenter;
            this.label1.Click += new EventHandler(this.btnClose_Click);
            // 
            // panel6
            // 
            this.panel6.BackColor = Color.FromArgb(199, 199, 201);
            this.panel6.Dock = DockStyle.Fill;
            this.panel6.Location = new Point(799, 110);
            this.panel6.Margin = new Padding(0);
            this.panel6.Name = "panel6";
            this.tableLayoutPanel1.SetRowSpan(this.panel6, 3);
            this.panel6.Size = new Size(1, 490);
            this.panel6.TabIndex = 5;
            // 
            // panel7
            // 
            this.panel7.BackColor = Color.FromArgb(199, 199, 201);
            this.panel7.Dock = DockStyle.Fill;
            this.panel7.Location = new Point(800, 549);
            this.panel7.Margin = new Padding(0);
            this.panel7.Name = "panel7";
            this.panel7.Size = new Size(1, 1);
            this.panel7.TabIndex = 6;
            // 
            // panel3
            // 
            this.panel3.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.panel3.BackgroundImageLayout = ImageLayout.None;
            this.panel3.Location = new Point(3, 407);
            this.panel3.Name = "panel3";
            this.panel3.Size = new Size(252, 95);
            this.panel3.TabIndex = 1;
            // 
            // pageBorder1
            // 
            this.pageBorder1.BackColor = Color.White;
            this.pageBorder1.Dock = DockStyle.Fill;
            this.pageBorder1.labStrText = "盘点录入单";
            this.pageBorder1.Location = new Point(0, 0);
            this.pageBorder1.Margin = new Padding(0);
            this.pageBorder1.Name = "pageBorder1";
            this.pageBorder1.ShowClose = false;
            this.pageBorder1.Size = new Size(800, 600);
            this.pageBorder1.TabIndex = 0;
            this.pageBorder1.TitleBackColor = Color.FromArgb(97, 116, 140);
            // 
            // SheetItemBasePageUnTouch
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(251, 251, 251);
            this.ClientSize = new Size(800, 600);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.pageBorder1);
            this.FormBorderStyle = FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SheetItemBasePageUnTouch";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "StocktakingInfo";
            this.WindowState = FormWindowState.Maximized;
            this.Load += new EventHandler(this.SheetInfoMain_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel6.ResumeLayout(false);
            this.tableLayoutPanel4.ResumeLayout(false);
            this.ParentPanel.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel3.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.btnPanel.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.tableLayoutPanel5.ResumeLayout(false);
            this.tableLayoutPanel5.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }

}
