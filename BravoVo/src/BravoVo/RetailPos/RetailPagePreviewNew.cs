/*
 * Builds the cash-register screen from the designer layout, then rearranges it at construction
 * from _SysSetting.RetailStyle: it moves header pieces and the input box into other containers,
 * collapses unused rows and applies colours. Loading fills the header, member, payment and item
 * controls, and Escape, by key or through retailLogo1, closes the form with an OK result.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BravoVo.App_Code;
using BravoVo.UserControls;
using BravoVo.UserControls.RetailPos;
using Quanerel.Core;
using BravoVo.RetailPos.RetailPosForm.RetailPageBaseForm;

namespace BravoVo.RetailPos {
    /// <summary>
    /// 收银台新布局(测试)
    /// </summary>
    public partial class RetailPagePreviewNew : RetailPageBase {
        protected override CreateParams CreateParams {
            get {
                CreateParams cp = base.CreateParams;
                // The second style bit is added only when IsXpOr2003 is exactly the string "true".
                cp.ExStyle |= 0x02000000;
                if (_SysSetting.IsXpOr2003 == "true") cp.ExStyle |= 0x00080000;
                return cp;
            }
        }

        public RetailPagePreviewNew() {
            InitializeComponent();
            retailLeftPan.Width = _SysSetting.RetailStyle.RetailLeftWeight;
            // Overrides the previous line, so the effective width is RetailLeftWeight plus 6.
            retailLeftPan.Width = _SysSetting.RetailStyle.RetailLeftWeight + 6;
            var leftSize = _SysSetting.RetailStyle.LeftItemSize;
            //重置商品编辑区高度
            _SysSetting.RetailStyle.ItemeleHeight = 60;//其他经典收银台小图标的情况
            // The checks run in order, so a larger size overwrites a smaller one: leftSize 10
            // gives 60, 14 gives 65, 16 or more gives 70.
            if (leftSize >= 12) {
                _SysSetting.RetailStyle.ItemeleHeight = 65;//其他经典收银台小图标的情况
            }
            if (leftSize >= 16) {
                _SysSetting.RetailStyle.ItemeleHeight = 70;//其他经典收银台小图标的情况
            }
            ////右侧总计金额长度
            header1.tlpMain.ColumnStyles[2].Width = 0;
            header1.Dock = DockStyle.Fill;
            // Adding header1 reparents it into the 65-pixel top row of the left panel; likewise
            // tlpSum leaves header1 for leftList1.panReceive.
            retailLeftPan.Controls.Add(header1, 0, 0);
            header1.tlpSum.Dock = DockStyle.Fill;
            leftList1.panReceive.Controls.Add(header1.tlpSum);

            //混合支付
            tlpCenter.RowStyles[2].Height = 0;

            tabKeyCon.Dock = DockStyle.Fill;
            // Left margin is the gap between the left panel width and the logo's first column, for
            // example 326 and 200 give 126.
            retailLogo1.panMain.Margin = new Padding(BaseUtil.VarToInt(Math.Abs(retailLeftPan.Width - retailLogo1.tableLayoutPanel1.ColumnStyles[0].Width)), 10, 0, 10);
            // Moving tabKeyCon out leaves its row in tabRightCon empty, which is why that row is
            // then set to zero height.
            retailLogo1.panMain.Controls.Add(tabKeyCon);
            tabRightCon.RowStyles[1].Height = 0;//隐藏缩放隐藏区域

            //背景框颜色
            tlpCenter.BackColor = ColorTranslator.FromHtml(_SysSetting.RetailStyle.PosBackColor);
            headerVipInfo1.BackColor = ColorTranslator.FromHtml(_SysSetting.RetailStyle.PosFuncMoreLineColor);
            retailPaySelect1.BackColor = ColorTranslator.FromHtml(_SysSetting.RetailStyle.PosBackColor);
            retailLogo1.BackColor = ColorTranslator.FromHtml(_SysSetting.RetailStyle.PosButtonBackColor);
            leftList1.BackColor = ColorTranslator.FromHtml(_SysSetting.RetailStyle.PosButtonBackColor);
            retailFunSelect1.BackColor = ColorTranslator.FromHtml(_SysSetting.RetailStyle.PosFuncMoreLineColor);
            this.InputItemTxt.BackColor = ColorTranslator.FromHtml(_SysSetting.RetailStyle.PosInputTxtColor);
            // Only the string "1" gives white input text; any other value gives black.
            if(_SysSetting.PosBack== "1")
            {
                this.InputItemTxt.ForeColor = Color.White;
            }
            else
            {
                this.InputItemTxt.ForeColor = Color.Black;
            }
        }

        void RetailPagePreviewNew_Load(object sender, EventArgs e) {

            header1.Clear(null);
            headerVipInfo1.Clear();
            retailPaySelect1.LoadPay();
            itemBox1.LoadItemBox(false, true, true, "");
            retailLogo1.EscClick += new EventHandler(retailLogo1_EscClick);
            // The width is compared as text, so every width except exactly 800 hides textBox1 and
            // shortens FloatPan by 30.
            if (Screen.PrimaryScreen.Bounds.Width.ToString() != "800")
            {
                this.textBox1.Visible = false;
                this.FloatPan.Height -= 30;
            }

        }

        private void retailLogo1_EscClick(object sender, EventArgs e) {
            // On a form shown modally, setting DialogResult closes it.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData) {
            const int WM_KEYDOWN = 0x100;
            const int WM_SYSKEYDOWN = 0x104;
            //如果键盘按的是Esc键
            if ((msg.Msg == WM_KEYDOWN) || (msg.Msg == WM_SYSKEYDOWN)) {
                switch (keyData) {
                    case Keys.Escape:
                        retailLogo1_EscClick(null, null);
                        break;
                }
            }
            // Escape is still passed to the base handler after closing.
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
