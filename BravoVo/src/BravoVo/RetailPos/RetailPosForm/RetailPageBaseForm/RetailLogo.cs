using System;
using System.Drawing;
using System.Windows.Forms;
using BravoVo.UserControls.RetailPos.headers;

namespace BravoVo.RetailPos.RetailPosForm.RetailPageBaseForm
{
    /// <summary>
    /// 销售界面顶部：左侧 logo 区（点击退出触发 EscClick），右侧金额/称重表头 headerBalance1，
    /// 下方客显提示 lblCustomerDisMessage。
    /// </summary>
    public class RetailLogo : UserControl
    {
        public TableLayoutPanel tableLayoutPanel1;
        public Panel panMain;
        public HeaderBalance headerBalance1;
        public Label lblCustomerDisMessage;
        private Label labEsc;

        public event EventHandler EscClick;

        public RetailLogo()
        {
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.panMain = new Panel();
            this.headerBalance1 = new HeaderBalance();
            this.lblCustomerDisMessage = new Label();
            this.labEsc = new Label();
            this.SuspendLayout();
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 300F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.labEsc.Dock = DockStyle.Left;
            this.labEsc.Width = 80;
            this.labEsc.Text = "退出(Esc)";
            this.labEsc.TextAlign = ContentAlignment.MiddleCenter;
            this.labEsc.Click += (s, e) => { if (this.EscClick != null) this.EscClick(this, e); };
            this.lblCustomerDisMessage.Dock = DockStyle.Bottom;
            this.lblCustomerDisMessage.Height = 20;
            this.lblCustomerDisMessage.ForeColor = Color.Red;
            this.lblCustomerDisMessage.Visible = false;
            this.panMain.Dock = DockStyle.Fill;
            this.panMain.Controls.Add(this.lblCustomerDisMessage);
            this.panMain.Controls.Add(this.labEsc);
            this.headerBalance1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Controls.Add(this.panMain, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.headerBalance1, 1, 0);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Dock = DockStyle.Top;
            this.Height = 90;
            this.ResumeLayout(false);
        }
    }
}
