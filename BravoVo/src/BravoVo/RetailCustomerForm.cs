using System;
using System.Drawing;
using System.Windows.Forms;
using JalnoVo;

namespace BravoVo
{
    /// <summary>
    /// 送货/提货信息：mode "0" 只有送货行（填收货人），"1" 只有自提/外卖行（填提货人），"2" 两者都有。
    /// 有会员时默认带出会员姓名、手机；已填过的信息（rCustomer）带回。确定后 rCustomer 为填写结果，取消时保持原值。
    /// </summary>
    public class RetailCustomerForm : Form
    {
        public RetailCustomer rCustomer;

        private readonly string mode;
        private readonly System.Windows.Forms.TextBox txtConsignee = new System.Windows.Forms.TextBox();
        private readonly System.Windows.Forms.TextBox txtConMobile = new System.Windows.Forms.TextBox();
        private readonly System.Windows.Forms.TextBox txtConAddr = new System.Windows.Forms.TextBox();
        private readonly DateTimePicker dtSend = new DateTimePicker();
        private readonly System.Windows.Forms.TextBox txtConMemo = new System.Windows.Forms.TextBox();
        private readonly System.Windows.Forms.TextBox txtTaker = new System.Windows.Forms.TextBox();
        private readonly System.Windows.Forms.TextBox txtTakerMobile = new System.Windows.Forms.TextBox();
        private readonly DateTimePicker dtTake = new DateTimePicker();
        private readonly System.Windows.Forms.TextBox txtTakeMemo = new System.Windows.Forms.TextBox();

        public RetailCustomerForm(string mode, Vip vip, RetailCustomer customer)
        {
            this.mode = mode;
            this.rCustomer = customer;
            this.Text = mode == "0" ? "送货信息" : (mode == "1" ? "提货信息" : "送货/提货信息");
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ShowInTaskbar = false;
            int y = 15;
            if (mode == "0" || mode == "2")
            {
                y = this.AddRow("收货人：", this.txtConsignee, y);
                y = this.AddRow("联系电话：", this.txtConMobile, y);
                y = this.AddRow("送货地址：", this.txtConAddr, y);
                this.dtSend.Format = DateTimePickerFormat.Custom;
                this.dtSend.CustomFormat = "yyyy-MM-dd HH:mm";
                y = this.AddRow("送货时间：", this.dtSend, y);
                y = this.AddRow("送货备注：", this.txtConMemo, y);
            }
            if (mode == "1" || mode == "2")
            {
                y = this.AddRow("提货人：", this.txtTaker, y);
                y = this.AddRow("联系电话：", this.txtTakerMobile, y);
                this.dtTake.Format = DateTimePickerFormat.Custom;
                this.dtTake.CustomFormat = "yyyy-MM-dd HH:mm";
                y = this.AddRow("提货时间：", this.dtTake, y);
                y = this.AddRow("提货备注：", this.txtTakeMemo, y);
            }
            if (customer != null)
            {
                this.txtConsignee.Text = customer.Consignee;
                this.txtConMobile.Text = customer.ConMobile;
                this.txtConAddr.Text = customer.ConAddr;
                this.txtConMemo.Text = customer.ConMemo;
                this.txtTaker.Text = customer.Taker;
                this.txtTakerMobile.Text = customer.TakerMobile;
                this.txtTakeMemo.Text = customer.TakeMemo;
                DateTime d;
                if (DateTime.TryParse(customer.SendDate, out d)) this.dtSend.Value = d;
                if (DateTime.TryParse(customer.TakeDate, out d)) this.dtTake.Value = d;
            }
            else if (vip != null)
            {
                this.txtConsignee.Text = this.txtTaker.Text = vip.VipName;
                this.txtConMobile.Text = this.txtTakerMobile.Text = vip.Mobile;
            }
            Button btnOk = new Button();
            btnOk.Text = "确定";
            btnOk.Location = new Point(200, y + 10);
            btnOk.Click += new EventHandler(this.btnOk_Click);
            Button btnCancel = new Button();
            btnCancel.Text = "取消";
            btnCancel.Location = new Point(300, y + 10);
            btnCancel.DialogResult = DialogResult.Cancel;
            this.AcceptButton = btnOk;
            this.CancelButton = btnCancel;
            this.Controls.Add(btnOk);
            this.Controls.Add(btnCancel);
            this.ClientSize = new Size(400, y + 50);
        }

        private int AddRow(string title, Control input, int y)
        {
            Label lab = new Label();
            lab.Text = title;
            lab.Location = new Point(15, y + 4);
            lab.AutoSize = true;
            input.Location = new Point(100, y);
            input.Size = new Size(280, 26);
            this.Controls.Add(lab);
            this.Controls.Add(input);
            return y + 34;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if ((this.mode == "0" || this.mode == "2") && (this.txtConsignee.Text.Trim().Length == 0 || this.txtConMobile.Text.Trim().Length == 0 || this.txtConAddr.Text.Trim().Length == 0))
            {
                MessageHelper.ShowInfo("请填写收货人、联系电话和送货地址！");
                return;
            }
            if ((this.mode == "1" || this.mode == "2") && (this.txtTaker.Text.Trim().Length == 0 || this.txtTakerMobile.Text.Trim().Length == 0))
            {
                MessageHelper.ShowInfo("请填写提货人和联系电话！");
                return;
            }
            RetailCustomer c = this.rCustomer ?? new RetailCustomer();
            if (this.mode == "0" || this.mode == "2")
            {
                c.Consignee = this.txtConsignee.Text.Trim();
                c.ConMobile = this.txtConMobile.Text.Trim();
                c.ConAddr = this.txtConAddr.Text.Trim();
                c.SendDate = this.dtSend.Value.ToString("yyyy-MM-dd HH:mm:ss");
                c.ConMemo = this.txtConMemo.Text.Trim();
            }
            if (this.mode == "1" || this.mode == "2")
            {
                c.Taker = this.txtTaker.Text.Trim();
                c.TakerMobile = this.txtTakerMobile.Text.Trim();
                c.TakeDate = this.dtTake.Value.ToString("yyyy-MM-dd HH:mm:ss");
                c.TakeMemo = this.txtTakeMemo.Text.Trim();
            }
            this.rCustomer = c;
            this.DialogResult = DialogResult.OK;
        }
    }
}
