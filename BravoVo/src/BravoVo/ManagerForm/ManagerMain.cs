/*
 * Hosts a set of report tabs: a title bar of buttons picks a child control by its text, and
 * LoadFun swaps that child into panelContainer and records it in CurrentLoadFun. The form's query,
 * print and exit buttons and its key presses reach the child only through optional interfaces, so
 * each child handles just the actions it implements. A category combo box, shown on one tab only,
 * writes its choice into static members of PurchaseAndSale. On load the form logs entry, fills the
 * branch and date labels, binds the categories and opens the first tab.
 */
using Quanerel.Core;
using DorraVik;
using VelleVel;
using PelroTor;
using JalnoVo;
using BravoVo.App_Code;
using BravoVo.UserControls;
using BravoVo.UserControls.Btn;
using BravoVo.UserControls.function;
using BravoVo.UserControls.VipManage;
using BravoVo.VipManage;
using BravoVo.WCF.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BravoVo.ManagerForm
{
    public class ManagerMain : Form
    {
        #region 窗体事件

        /// <summary>
        /// The form has no border, so Size is also the client area and ends up 800 by 620 instead
        /// of the designer's 800 by 650. The Load handler depends on managerTitle1.eleClick being
        /// wired here, because it calls that handler directly.
        /// </summary>
        public ManagerMain()
        {
            this.InitializeComponent();
            this.Size = new Size(800, 620);
            this.managerTitle1.eleClick += managerMain1_eleClick;
            this.btnChoose.eleClick += this.btnChoose_eleClick;
            this.btnConfirm.eleClick += btnConfirm_eleClick;
            this.btnCancel.eleClick += btnCancel_eleClick;
            this.Load += ManagerMain_Load;
            this.Shown += ManagerMain_Shown;

        }

        /// <summary>
        /// ProcessCmdKey also calls this with null sender and args on Escape. That is harmless
        /// because neither argument is read.
        /// </summary>
        private void btnCancel_eleClick(object sender, EventArgs e)
        {
            if (this.panelContainer.Controls.Count > 0)
            {
                // The exit button tells the current child to leave before the form closes, just
                // like a tab switch does.
                var Icontrol = this.panelContainer.Controls[0] as IVipManageChildControlLeaveToDo;
                if (Icontrol != null)
                {
                    Icontrol.LeaveToDo();
                }
            }
            Share.Log("退出店长日志管理", true);
            ServiceOpertion.UploadPosOpertion(OpertionType.ManagerMain, "退出店长日志管理", OpertionPattern.进入);

            this.Close();
        }

        /// <summary>
        /// Before any tab is loaded, CurrentLoadFun is null, the cast gives null and the click does
        /// nothing.
        /// </summary>
        private void btnConfirm_eleClick(object sender, EventArgs e)
        {
            var Icontrol = this.CurrentLoadFun as IVipManageChildControlConfirmToDo;
            if (Icontrol != null)
            {
                Icontrol.ConfirmToDo();
            }
        }

        /// <summary>
        /// The button is labelled as print (F2). It reaches the child only if the child implements
        /// IVipManageChildControlChooseToDo.
        /// </summary>
        private void btnChoose_eleClick(object sender, EventArgs e)
        {
            var Icontrol = this.CurrentLoadFun as IVipManageChildControlChooseToDo;
            if (Icontrol != null)
            {
                Icontrol.ChooseToDo();
            }
        }

        /// <summary>
        /// BindItemCls runs before the first tab opens, so the category list already holds its rows
        /// when PurchaseAndSale is created.
        /// </summary>
        private void ManagerMain_Load(object sender, EventArgs e)
        {
            _SysSetting.CheckTime();

            Share.Log("进入店长日志管理", true);
            ServiceOpertion.UploadPosOpertion(OpertionType.ManagerMain, "进入店长日志管理", OpertionPattern.进入);

            label_branch.Text = User.posBranchName;
            label_date.Text = DateTime.Today.ToString("yyyy-MM-dd");

            BindItemCls();

            // If the title bar has no buttons, no child is loaded and the container panel stays
            // empty.
            var btnThree = this.managerTitle1.OperateTitles.FirstOrDefault();
            if (btnThree != null)
            {
                // Opening the first tab on load runs the same path as a click, so the category
                // filter visibility and the child panel are set up in one place. A null EventArgs
                // is fine because the handler reads only sender.
                managerMain1_eleClick(btnThree, null);
                btnThree.SelectStatus = BtnThreeSelectStatus.Selected;
            }

        }

        private void ManagerMain_Shown(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The filter's visibility is set before the switch, so a tab text that matches no case
        /// hides the filter but leaves the previous child in place.
        /// </summary>
        private void managerMain1_eleClick(object sender, EventArgs e)
        {
            var btn = sender as BtnThree;

            if (btn == null)
            {
                return;
            }
            // Sets the container's row span back to one, so it fills only the last layout row.
            this.tableLayoutPanel1.SetRowSpan(this.panelContainer, 1);

            // The category filter is shown only for the purchase-and-sales tab. The tab is picked
            // by its display text, so renaming a title string breaks this check and the switch
            // below.
            bool showitemCls = btn.BtnText.Equals("类别采购销售", StringComparison.CurrentCultureIgnoreCase);
            label_itemCls.Visible = showitemCls;
            cbItemCls.Visible = showitemCls;

            switch (btn.BtnText)
            {
                case "类别采购销售":
                    LoadFun(new PurchaseAndSale());
                    break;
                case "时段销售促销":
                    LoadFun(new PeriodSale());
                    break;
                case "收支情况":
                    LoadFun(new IncomeAndExpenditure());
                    break;
                case "收益往来":
                    LoadFun(new IncomeExchange());
                    break;
                case "销售排行":
                    LoadFun(new RankingList());
                    break;
                default:
                    break;
            }
        }


        /// <summary>
        /// Returns false when no child is loaded or the child does not implement
        /// IVipManageRegisterHotKey, so ProcessCmdKey reports the key as not handled.
        /// </summary>
        private bool RegisterCurrentChildControlHotKey(KeyEventArgs keyData)
        {
            var child = this.CurrentLoadFun as IVipManageRegisterHotKey;
            return child == null ? false : child.RegisterHotKey(this, keyData);
        }

        /// <summary>
        /// Each call receives a newly created child, so switching tabs and back builds a fresh
        /// control and its previous on-screen state is gone.
        /// </summary>
        private void LoadFun(Control vipOperatorFunction)
        {
            vipOperatorFunction.Location = new Point(0, 0);

            // The outgoing child gets LeaveToDo before it is removed from the panel, so it can
            // still reach its own controls while it cleans up.
            if (this.panelContainer.Controls.Count > 0)
            {
                var Icontrol = this.panelContainer.Controls[0] as IVipManageChildControlLeaveToDo;
                if (Icontrol != null)
                {
                    Icontrol.LeaveToDo();
                }
            }
            // Clear removes the old child without disposing it.
            this.panelContainer.Controls.Clear();
            this.panelContainer.Controls.Add(vipOperatorFunction);

            // CurrentLoadFun must be set before HoldButton, because the button handlers dispatch
            // through it. A child that lacks an interface simply ignores that button.
            CurrentLoadFun = vipOperatorFunction;
            // 父容器指挥给子容器进入时候的按钮固定功能
            var Ientry = CurrentLoadFun as IVipManageChildControlFirstToDo;
            if (Ientry != null)
            {
                Ientry.HoldButton(this.btnChoose, this.btnConfirm, this.btnCancel);
            }
        }

        /// <summary>
        /// Holds null until the first LoadFun. After that it is the same control as
        /// panelContainer.Controls[0].
        /// </summary>
        private Control CurrentLoadFun
        {
            get;
            set;
        }

        /// <summary>
        /// 子容器接受相应的快捷元素
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            const int WM_KEYDOWN = 0x100;//KEYDOWN
            const int WM_SYSKEYDOWN = 0x104;//SYSKEYDOWN
            // Only key-down messages are routed here, so a held or released key does not fire a
            // hotkey a second time through this path.
            if (msg.Msg == WM_KEYDOWN || msg.Msg == WM_SYSKEYDOWN)
            {
                //退出事件
                if (keyData == Keys.Escape)
                {
                    // Escape runs the same path as the exit button: the child is told to leave,
                    // the exit is logged and the form closes. It then falls through to the base
                    // handler rather than returning true.
                    this.btnCancel_eleClick(null, null);
                }
                else if (this.managerTitle1.TriggetHotKey(keyData))
                {
                    // Returning false once the title bar has consumed the key means the base
                    // handler does not see it either.
                    return false;
                }
                else //用于子容器按键操
                {
                    // keyData keeps its modifier bits, so Ctrl+F1 reaches the child as
                    // Keys.Control | Keys.F1 and not as plain F1.
                    var key = new KeyEventArgs(keyData);

                    // Whatever the current child reports is returned as-is, so keys the child does
                    // not claim never reach the base handler.
                    return this.RegisterCurrentChildControlHotKey(key);
                }
            }
            // Messages that are not key-down must still go to the base class, otherwise every
            // other key handling on the form stops working.
            return base.ProcessCmdKey(ref msg, keyData);        // 必须注意否则按键会失效
        }

        #endregion


        /// <summary>
        /// WinForms reads CreateParams when it creates the window handle, so IsXpOr2003 is checked
        /// at that point and not on every repaint.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams result = base.CreateParams;
                // WS_EX_COMPOSITED (0x02000000) double-buffers the form and all child controls,
                // which keeps the tab panels from flickering when one child is swapped for
                // another.
                result.ExStyle |= 0x02000000;
                if (_SysSetting.IsXpOr2003 == "true")
                {
                    // WS_EX_LAYERED (0x00080000) is added only when the setting holds the exact
                    // string "true"; any other value, including a different casing, leaves it off.
                    result.ExStyle |= 0x00080000;
                }

                return result;
            }
        }

        /// <summary>
        /// Both values go through BaseUtil.VarToStr, so the id is stored as a string taken from the
        /// bound key and the name as the shown text, for example "[01]Drinks".
        /// </summary>
        private void cbItemCls_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The choice goes into static members of PurchaseAndSale, so it is shared with every
            // instance of it and carries over to the next time that tab opens.
            PurchaseAndSale.ItemClsId = BaseUtil.VarToStr(this.cbItemCls.SelectedValue);
            PurchaseAndSale.ItemClsName = BaseUtil.VarToStr(this.cbItemCls.Text);
        }

        /// <summary>
        /// This is public and can be called again. Each call rebuilds the whole list from
        /// ItemClsBLL and replaces the DataSource. Example: a category with Id "01" and name
        /// "Drinks" has the value "01" and shows as "[01]Drinks".
        /// </summary>
        public void BindItemCls()
        {
            List<ItemCls> itemClsList = new DorraVik.ItemClsBLL().List();
            List<KeyValuePair<string, string>> dataSource = new List<KeyValuePair<string, string>>();
            // The first entry has an empty key and means all categories. Every other entry shows
            // as "[Id]Name".
            dataSource.Add(new KeyValuePair<string, string>("", "所有类别"));
            for (int i = 0; i < itemClsList.Count; i++)
            {
                dataSource.Add(new KeyValuePair<string, string>(BaseUtil.VarToStr(itemClsList[i].Id),
                    "[" + BaseUtil.VarToStr(itemClsList[i].Id) + "]" + BaseUtil.VarToStr(itemClsList[i].ItemClsName)));
            }
            // ValueMember and DisplayMember are set before DataSource so that binding picks up the
            // key/value columns at once. Binding can fire SelectedIndexChanged for the first row.
            cbItemCls.ValueMember = "Key";
            cbItemCls.DisplayMember = "Value";
            cbItemCls.DataSource = dataSource;
        }

        #region 窗体设计器生成的代码

        private IContainer components = null;

        /// <summary>
        /// base.Dispose also disposes the controls still on the form, including the child currently
        /// in panelContainer.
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
        /// The layout table has four rows of 43, 60, 1 and 430 pixels: the toolbar, the tab title
        /// bar, a one-pixel divider and the child panel. Its middle column is 800 wide. It starts
        /// at y 30, below the title strip drawn by pageBorder1.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.panelContainer = new Panel();
            this.panel2 = new Panel();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.managerTitle1 = new ManagerTitle();
            this.panel4 = new Panel();
            this.cbItemCls = new BorderComBoBox();
            this.btnCancel = new BtnTwo();
            this.btnChoose = new BtnTwo();
            this.label_itemCls = new Label();
            this.label_date = new Label();
            this.btnConfirm = new BtnTwo();
            this.label3 = new Label();
            this.label_branch = new Label();
            this.label1 = new Label();
            this.pageBorder1 = new pageBorder();
            this.tableLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.panel4.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 0F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 800F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100F));
            this.tableLayoutPanel1.Controls.Add(this.panelContainer, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.panel2, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.panel4, 1, 0);
            this.tableLayoutPanel1.Location = new Point(1, 30);
            this.tableLayoutPanel1.Margin = new Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 4;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 43F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 60F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 1F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 430F));
            this.tableLayoutPanel1.Size = new Size(798, 619);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // panelContainer
            // 
            this.panelContainer.Dock = DockStyle.Fill;
            this.panelContainer.Location = new Point(0, 104);
            this.panelContainer.Margin = new Padding(0);
            this.panelContainer.Name = "panelContainer";
            this.panelContainer.Size = new Size(800, 515);
            this.panelContainer.TabIndex = 3;
            // 
            // panel2
            // 
            this.panel2.BackColor = Color.Gainsboro;
            this.panel2.Dock = DockStyle.Fill;
            this.panel2.Location = new Point(0, 103);
            this.panel2.Margin = new Padding(0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(800, 1);
            this.panel2.TabIndex = 6;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.managerTitle1);
            this.flowLayoutPanel1.Dock = DockStyle.Fill;
            this.flowLayoutPanel1.Location = new Point(3, 46);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new Size(794, 54);
            this.flowLayoutPanel1.TabIndex = 8;
            // 
            // managerTitle1
            // 
            this.managerTitle1.Location = new Point(0, 0);
            this.managerTitle1.Margin = new Padding(0);
            this.managerTitle1.Name = "managerTitle1";
            this.managerTitle1.Size = new Size(794, 58);
            this.managerTitle1.TabIndex = 0;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.cbItemCls);
            this.panel4.Controls.Add(this.btnCancel);
            this.panel4.Controls.Add(this.btnChoose);
            this.panel4.Controls.Add(this.label_itemCls);
            this.panel4.Controls.Add(this.label_date);
            this.panel4.Controls.Add(this.btnConfirm);
            this.panel4.Controls.Add(this.label3);
            this.panel4.Controls.Add(this.label_branch);
            this.panel4.Controls.Add(this.label1);
            this.panel4.Dock = DockStyle.Fill;
            this.panel4.Location = new Point(0, 0);
            this.panel4.Margin = new Padding(0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new Size(800, 43);
            this.panel4.TabIndex = 9;
            // 
            // cbItemCls
            // 
            this.cbItemCls.DisplayMember = "Value";
            this.cbItemCls.FlatStyle = FlatStyle.Popup;
            this.cbItemCls.Font = new Font("微软雅黑", 13F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(134)));
            this.cbItemCls.ForeColor = Color.FromArgb(51, 51, 51);
            this.cbItemCls.FormattingEnabled = true;
            this.cbItemCls.Location = new Point(389, 8);
            this.cbItemCls.Name = "cbItemCls";
            this.cbItemCls.Size = new Size(153, 27);
            this.cbItemCls.TabIndex = 45;
            this.cbItemCls.ValueMember = "Key";
            this.cbItemCls.SelectedIndexChanged += this.cbItemCls_SelectedIndexChanged;
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = Color.FromArgb(243, 114, 95);
            this.btnCancel.BackgroundImage = Properties.Resources.btn_white;
            this.btnCancel.BackgroundImageLayout = ImageLayout.Stretch;
            this.btnCancel.BtnFont = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnCancel.BtnForeColor = Color.Black;
            this.btnCancel.BtnId = null;
            this.btnCancel.BtnText = "退出 ( Esc )";
            this.btnCancel.defaultBackColor = Color.FromArgb(243, 114, 95);
            this.btnCancel.ForeColor = Color.FromArgb(243, 114, 95);
            this.btnCancel.Location = new Point(720, 7);
            this.btnCancel.Margin = new Padding(0);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(74, 29);
            this.btnCancel.TabIndex = 5;
            // 
            // btnChoose
            // 
            this.btnChoose.BackColor = Color.Transparent;
            this.btnChoose.BackgroundImage = Properties.Resources.btnwhite;
            this.btnChoose.BackgroundImageLayout = ImageLayout.Stretch;
            this.btnChoose.BtnFont = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnChoose.BtnForeColor = Color.Black;
            this.btnChoose.BtnId = null;
            this.btnChoose.BtnText = "打印(F2)";
            this.btnChoose.defaultBackColor = Color.Transparent;
            this.btnChoose.ForeColor = Color.FromArgb(243, 114, 95);
            this.btnChoose.Location = new Point(637, 7);
            this.btnChoose.Margin = new Padding(0);
            this.btnChoose.Name = "btnChoose";
            this.btnChoose.Size = new Size(75, 29);
            this.btnChoose.TabIndex = 9;
            // 
            // label_itemCls
            // 
            this.label_itemCls.AutoSize = true;
            this.label_itemCls.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.label_itemCls.Location = new Point(343, 12);
            this.label_itemCls.Name = "label_itemCls";
            this.label_itemCls.Size = new Size(40, 20);
            this.label_itemCls.TabIndex = 4;
            this.label_itemCls.Text = "类别:";
            // 
            // label_date
            // 
            this.label_date.AutoSize = true;
            this.label_date.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.label_date.Location = new Point(252, 12);
            this.label_date.Name = "label_date";
            this.label_date.Size = new Size(85, 20);
            this.label_date.TabIndex = 3;
            this.label_date.Text = "2019-01-01";
            // 
            // btnConfirm
            // 
            this.btnConfirm.BackColor = Color.FromArgb(243, 114, 95);
            this.btnConfirm.BackgroundImage = Properties.Resources.btn_blue;
            this.btnConfirm.BackgroundImageLayout = ImageLayout.Stretch;
            this.btnConfirm.BtnFont = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.btnConfirm.BtnForeColor = Color.White;
            this.btnConfirm.BtnId = null;
            this.btnConfirm.BtnText = "查询( F1 )";
            this.btnConfirm.defaultBackColor = Color.FromArgb(243, 114, 95);
            this.btnConfirm.ForeColor = Color.FromArgb(243, 114, 95);
            this.btnConfirm.Location = new Point(554, 7);
            this.btnConfirm.Margin = new Padding(0);
            this.btnConfirm.Name = "btnConfirm";
            this.btnConfirm.Size = new Size(75, 29);
            this.btnConfirm.TabIndex = 4;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.label3.Location = new Point(206, 12);
            this.label3.Name = "label3";
            this.label3.Size = new Size(40, 20);
            this.label3.TabIndex = 2;
            this.label3.Text = "日期:";
            // 
            // label_branch
            // 
            this.label_branch.AutoSize = true;
            this.label_branch.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.label_branch.Location = new Point(56, 12);
            this.label_branch.Name = "label_branch";
            this.label_branch.Size = new Size(100, 20);
            this.label_branch.TabIndex = 1;
            this.label_branch.Text = "branch_name";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new Point(10, 12);
            this.label1.Name = "label1";
            this.label1.Size = new Size(40, 20);
            this.label1.TabIndex = 0;
            this.label1.Text = "门店:";
            // 
            // pageBorder1
            // 
            this.pageBorder1.BackColor = Color.White;
            this.pageBorder1.Dock = DockStyle.Fill;
            this.pageBorder1.labStrText = "店长日志报表";
            this.pageBorder1.Location = new Point(0, 0);
            this.pageBorder1.Margin = new Padding(0);
            this.pageBorder1.Name = "pageBorder1";
            this.pageBorder1.ShowClose = false;
            this.pageBorder1.Size = new Size(800, 650);
            this.pageBorder1.TabIndex = 0;
            this.pageBorder1.TitleBackColor = Color.FromArgb(97, 116, 140);
            // 
            // ManagerMain
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Window;
            this.ClientSize = new Size(800, 650);
            this.ControlBox = false;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.pageBorder1);
            this.FormBorderStyle = FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ManagerMain";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "店长日志报表";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.ResumeLayout(false);
        }

        private TableLayoutPanel tableLayoutPanel1;
        private Panel panelContainer;
        /// <summary>
        /// These three buttons are handed to each new child through HoldButton. Their click
        /// handlers stay wired to the form, which forwards each click to the current child.
        /// </summary>
        private BtnTwo btnChoose;
        private BtnTwo btnCancel;
        private BtnTwo btnConfirm;
        private pageBorder pageBorder1;
        private Panel panel2;
        private FlowLayoutPanel flowLayoutPanel1;
        private ManagerTitle managerTitle1;
        private Panel panel4;
        private Label label_date;
        private Label label3;
        private Label label_branch;
        private Label label1;
        private Label label_itemCls;
        /// <summary>
        /// Visible only while the purchase-and-sales tab is open. Its selection persists in
        /// PurchaseAndSale's static members.
        /// </summary>
        private BorderComBoBox cbItemCls;

        #endregion
    }
}
