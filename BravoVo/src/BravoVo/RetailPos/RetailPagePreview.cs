/*
 * Sets up a preview of the retail checkout screen and lets Escape close it. The constructor builds
 * the layout and then sizes the left column from settings. Load clears the header, shows the
 * preview label, loads the payment options and the shopping area, and only then hooks the header's
 * Escape event. Both that event and the Escape key call the same handler, which disposes and
 * closes the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BravoVo.App_Code;
using BravoVo.RetailPos.RetailPosForm.RetailPageBaseForm;

namespace BravoVo.RetailPos
{
    /// <summary>
    /// 实现超市前台
    /// </summary>
    public class RetailPagePreview : RetailPageBase
    {
        private System.ComponentModel.IContainer components;

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;

                // 0x02000000 is WS_EX_COMPOSITED, which paints this window and its children
                // double-buffered so the nested layout panels don't flicker while they resize.
                cp.ExStyle |= 0x02000000; //带上双缓冲
                if (_SysSetting.IsXpOr2003 == "true")
                {
                    // 0x00080000 is WS_EX_LAYERED. It is added only when the setting string is
                    // exactly "true", so any other value, including different casing, leaves it
                    // off.
                    cp.ExStyle |= 0x00080000;//如果是XP系统那么就加上分层窗口样式
                }
                return cp;
            }
        }

        public RetailPagePreview()
        {
            InitializeComponent();
            // The left column is AutoSize in tableLayoutPanel2, so this configured width decides
            // where the splitter and the right area begin.
            retailLeftPan.Width = _SysSetting.RetailStyle.RetailLeftWeight;
        }

        private void RetailPagePreview_Load(object sender, EventArgs e)
        {
            // The header is cleared before the preview label is written, and the label is set only
            // when ele exists.
            retailLogo1.headerBalance1.Clear(null);
            if (retailLogo1.headerBalance1.ele != null)
            {
                retailLogo1.headerBalance1.ele.Text = "预 览 模 式";
            }

            retailPaySelect1.LoadPay();

            //加载购物区
            itemBox1.LoadItemBox(false, true, true, "PosSalesFlag");

            // This is wired in Load rather than the constructor, so Escape from the header works
            // only once the form has loaded.
            this.retailLogo1.EscClick += retailLogo1_EscClick;
        }

        private void retailLogo1_EscClick(object sender, EventArgs e)
        {
            // Dispose runs before Close, so Close acts on a form that is already disposed.
            Dispose();
            Close();
        }

        /// <summary>
        /// This runs before the focused control sees the key, so Escape closes the preview even
        /// while InputItemTxt has focus.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {

            //判断是WM_KEYDOWN(按键按下)还是WM_SYSKEYDOWN(系统按键按下)消息
            const int WM_KEYDOWN = 0x100;
            const int WM_SYSKEYDOWN = 0x104;

            if ((msg.Msg == WM_KEYDOWN) || (msg.Msg == WM_SYSKEYDOWN))
            {
                if (keyData == Keys.Escape)
                {
                    // Escape still goes on to base.ProcessCmdKey below, so other handlers also see
                    // the key.
                    retailLogo1_EscClick(null, null);
                }
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }
        /// <summary>
        /// components is released only when disposing is true, which means a call through Dispose()
        /// rather than the finalizer. The Escape handler takes this path before Close.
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
        /// tableLayoutPanel2 has three columns: retailLeftPan (auto-size), the 1-pixel divider
        /// panel6, and tabRightCon, which fills the rest. tabRightCon gives itemBox1 the spare
        /// height and 52 pixels each to the input bar and the payment strip. In tabKeyCon, two 50%
        /// rows centre a 33-pixel text row between the 1-pixel lines panel8 and panel9. panel7 and
        /// panKey each span those three rows to draw the left and right border images.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RetailPagePreview));
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.panel6 = new System.Windows.Forms.Panel();
            this.retailLeftPan = new System.Windows.Forms.TableLayoutPanel();
            this.retailFunSelect1 = new BravoVo.RetailFunSelect();
            this.leftList1 = new BravoVo.UserControls.RetailPos.leftList();
            this.tabRightCon = new System.Windows.Forms.TableLayoutPanel();
            this.tabKeyCon = new System.Windows.Forms.TableLayoutPanel();
            this.panel7 = new System.Windows.Forms.Panel();
            this.panKey = new System.Windows.Forms.Panel();
            this.panel8 = new System.Windows.Forms.Panel();
            this.panel9 = new System.Windows.Forms.Panel();
            this.InputItemTxt = new System.Windows.Forms.TextBox();
            this.retailPaySelect1 = new BravoVo.RetailPaySelect();
            this.itemBox1 = new BravoVo.ItemBox();
            this.panel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.retailLeftPan.SuspendLayout();
            this.tabRightCon.SuspendLayout();
            this.tabKeyCon.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.tableLayoutPanel2);
            this.panel1.Padding = new System.Windows.Forms.Padding(0);
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 3;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 1F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Controls.Add(this.panel6, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.retailLeftPan, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.tabRightCon, 2, 0);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(798, 544);
            this.tableLayoutPanel2.TabIndex = 0;
            // 
            // panel6
            // 
            this.panel6.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(199)))), ((int)(((byte)(201)))));
            this.panel6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel6.Location = new System.Drawing.Point(320, 0);
            this.panel6.Margin = new System.Windows.Forms.Padding(0);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(1, 544);
            this.panel6.TabIndex = 0;
            // 
            // retailLeftPan
            // 
            this.retailLeftPan.ColumnCount = 1;
            this.retailLeftPan.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.retailLeftPan.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.retailLeftPan.Controls.Add(this.retailFunSelect1, 0, 1);
            this.retailLeftPan.Controls.Add(this.leftList1, 0, 0);
            this.retailLeftPan.Dock = System.Windows.Forms.DockStyle.Fill;
            this.retailLeftPan.Location = new System.Drawing.Point(0, 0);
            this.retailLeftPan.Margin = new System.Windows.Forms.Padding(0);
            this.retailLeftPan.Name = "retailLeftPan";
            this.retailLeftPan.RowCount = 2;
            this.retailLeftPan.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.retailLeftPan.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 104F));
            this.retailLeftPan.Size = new System.Drawing.Size(320, 544);
            this.retailLeftPan.TabIndex = 1;
            // 
            // retailFunSelect1
            // 
            this.retailFunSelect1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.retailFunSelect1.Location = new System.Drawing.Point(0, 440);
            this.retailFunSelect1.Margin = new System.Windows.Forms.Padding(0);
            this.retailFunSelect1.Name = "retailFunSelect1";
            this.retailFunSelect1.Size = new System.Drawing.Size(320, 104);
            this.retailFunSelect1.TabIndex = 0;
            // 
            // leftList1
            // 
            this.leftList1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.leftList1.Location = new System.Drawing.Point(0, 0);
            this.leftList1.Margin = new System.Windows.Forms.Padding(0);
            this.leftList1.Name = "leftList1";
            this.leftList1.Size = new System.Drawing.Size(320, 440);
            this.leftList1.TabIndex = 1;
            // 
            // tabRightCon
            // 
            this.tabRightCon.ColumnCount = 1;
            this.tabRightCon.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tabRightCon.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tabRightCon.Controls.Add(this.tabKeyCon, 0, 1);
            this.tabRightCon.Controls.Add(this.retailPaySelect1, 0, 2);
            this.tabRightCon.Controls.Add(this.itemBox1, 0, 0);
            this.tabRightCon.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabRightCon.Location = new System.Drawing.Point(324, 3);
            this.tabRightCon.Name = "tabRightCon";
            this.tabRightCon.RowCount = 3;
            this.tabRightCon.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tabRightCon.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 52F));
            this.tabRightCon.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 52F));
            this.tabRightCon.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tabRightCon.Size = new System.Drawing.Size(471, 538);
            this.tabRightCon.TabIndex = 2;
            // 
            // tabKeyCon
            // 
            this.tabKeyCon.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(228)))), ((int)(((byte)(239)))));
            this.tabKeyCon.ColumnCount = 5;
            this.tabKeyCon.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tabKeyCon.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 3F));
            this.tabKeyCon.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tabKeyCon.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 36F));
            this.tabKeyCon.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tabKeyCon.Controls.Add(this.panel7, 1, 1);
            this.tabKeyCon.Controls.Add(this.panKey, 3, 1);
            this.tabKeyCon.Controls.Add(this.panel8, 2, 1);
            this.tabKeyCon.Controls.Add(this.panel9, 2, 3);
            this.tabKeyCon.Controls.Add(this.InputItemTxt, 2, 2);
            this.tabKeyCon.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabKeyCon.Location = new System.Drawing.Point(0, 434);
            this.tabKeyCon.Margin = new System.Windows.Forms.Padding(0);
            this.tabKeyCon.Name = "tabKeyCon";
            this.tabKeyCon.RowCount = 5;
            this.tabKeyCon.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tabKeyCon.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 1F));
            this.tabKeyCon.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 33F));
            this.tabKeyCon.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 1F));
            this.tabKeyCon.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tabKeyCon.Size = new System.Drawing.Size(471, 52);
            this.tabKeyCon.TabIndex = 3;
            // 
            // panel7
            // 
            this.panel7.BackgroundImage = global::BravoVo.Properties.Resources.inputTxtBorderLeft;
            this.panel7.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel7.Location = new System.Drawing.Point(10, 8);
            this.panel7.Margin = new System.Windows.Forms.Padding(0);
            this.panel7.Name = "panel7";
            this.tabKeyCon.SetRowSpan(this.panel7, 3);
            this.panel7.Size = new System.Drawing.Size(3, 35);
            this.panel7.TabIndex = 0;
            // 
            // panKey
            // 
            this.panKey.BackgroundImage = global::BravoVo.Properties.Resources.inputTxtBorderRight;
            this.panKey.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panKey.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panKey.Location = new System.Drawing.Point(425, 8);
            this.panKey.Margin = new System.Windows.Forms.Padding(0);
            this.panKey.Name = "panKey";
            this.tabKeyCon.SetRowSpan(this.panKey, 3);
            this.panKey.Size = new System.Drawing.Size(36, 35);
            this.panKey.TabIndex = 1;
            // 
            // panel8
            // 
            this.panel8.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(199)))), ((int)(((byte)(199)))));
            this.panel8.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel8.Location = new System.Drawing.Point(13, 8);
            this.panel8.Margin = new System.Windows.Forms.Padding(0);
            this.panel8.Name = "panel8";
            this.panel8.Size = new System.Drawing.Size(412, 1);
            this.panel8.TabIndex = 2;
            // 
            // panel9
            // 
            this.panel9.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(199)))), ((int)(((byte)(199)))));
            this.panel9.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel9.Location = new System.Drawing.Point(13, 42);
            this.panel9.Margin = new System.Windows.Forms.Padding(0);
            this.panel9.Name = "panel9";
            this.panel9.Size = new System.Drawing.Size(412, 1);
            this.panel9.TabIndex = 3;
            // 
            // InputItemTxt
            // 
            this.InputItemTxt.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.InputItemTxt.Dock = System.Windows.Forms.DockStyle.Fill;
            this.InputItemTxt.Font = new System.Drawing.Font("微软雅黑", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.InputItemTxt.Location = new System.Drawing.Point(13, 9);
            this.InputItemTxt.Margin = new System.Windows.Forms.Padding(0);
            this.InputItemTxt.MaxLength = 50;
            this.InputItemTxt.Name = "InputItemTxt";
            this.InputItemTxt.Size = new System.Drawing.Size(412, 32);
            this.InputItemTxt.TabIndex = 4;
            // 
            // retailPaySelect1
            // 
            this.retailPaySelect1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.retailPaySelect1.Location = new System.Drawing.Point(0, 486);
            this.retailPaySelect1.Margin = new System.Windows.Forms.Padding(0);
            this.retailPaySelect1.Name = "retailPaySelect1";
            this.retailPaySelect1.Size = new System.Drawing.Size(471, 52);
            this.retailPaySelect1.TabIndex = 4;
            // 
            // itemBox1
            // 
            this.itemBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.itemBox1.Location = new System.Drawing.Point(0, 0);
            this.itemBox1.Margin = new System.Windows.Forms.Padding(0);
            this.itemBox1.Name = "itemBox1";
            this.itemBox1.Size = new System.Drawing.Size(471, 434);
            this.itemBox1.TabIndex = 5;
            // 
            // RetailPagePreview
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "RetailPagePreview";
            this.Text = "RetailPagePreview";
            this.Load += new System.EventHandler(this.RetailPagePreview_Load);
            this.panel1.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.retailLeftPan.ResumeLayout(false);
            this.tabRightCon.ResumeLayout(false);
            this.tabKeyCon.ResumeLayout(false);
            this.tabKeyCon.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// These fields are assigned only in InitializeComponent, so they stay null until the
        /// constructor calls it.
        /// </summary>
        private TableLayoutPanel tableLayoutPanel2;
        private Panel panel6;
        private TableLayoutPanel retailLeftPan;
        private RetailFunSelect retailFunSelect1;
        private BravoVo.UserControls.RetailPos.leftList leftList1;
        private TableLayoutPanel tabRightCon;
        private TableLayoutPanel tabKeyCon;
        private Panel panel7;
        private Panel panKey;
        private Panel panel8;
        private Panel panel9;
        private TextBox InputItemTxt;
        private RetailPaySelect retailPaySelect1;
        private BravoVo.ItemBox itemBox1;
    }
}
