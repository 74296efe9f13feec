using System;
using System.Drawing;
using System.Windows.Forms;
using DorraVik;
using JalnoVo;

namespace BravoVo
{
    /// <summary>
    /// 退订金：输入订单号（"DA" 送货单、"RA" 预订单），查出收订金的零售单。确定后 ReturnAmtId 为订单号，
    /// VoucherId 为收订金的零售单号，ReturnOrderAmt 为订金，ReturnReceivalAmt 为待收金额（输入，可为 0）。
    /// </summary>
    public class ReturnAmtForm : Form
    {
        public static string ReturnAmtId = "";
        public static string VoucherId = "";
        public static string ReturnOrderAmt = "0";
        public static string ReturnReceivalAmt = "0";

        private readonly System.Windows.Forms.TextBox txtOrderId = new System.Windows.Forms.TextBox();
        private readonly System.Windows.Forms.TextBox txtReceivalAmt = new System.Windows.Forms.TextBox();
        private readonly Label labInfo = new Label();

        public ReturnAmtForm()
        {
            this.Text = "退订金";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ShowInTaskbar = false;
            this.ClientSize = new Size(400, 190);
            Label lab1 = new Label { Text = "订单号：", Location = new Point(20, 24), AutoSize = true };
            this.txtOrderId.Location = new Point(110, 20);
            this.txtOrderId.Size = new Size(260, 26);
            Label lab2 = new Label { Text = "待收金额：", Location = new Point(20, 64), AutoSize = true };
            this.txtReceivalAmt.Location = new Point(110, 60);
            this.txtReceivalAmt.Size = new Size(260, 26);
            this.txtReceivalAmt.Text = "0";
            this.labInfo.Location = new Point(20, 100);
            this.labInfo.Size = new Size(360, 24);
            Button btnOk = new Button { Text = "确定", Location = new Point(200, 140) };
            btnOk.Click += new EventHandler(this.btnOk_Click);
            Button btnCancel = new Button { Text = "取消", Location = new Point(300, 140), DialogResult = DialogResult.Cancel };
            this.AcceptButton = btnOk;
            this.CancelButton = btnCancel;
            this.Controls.AddRange(new Control[] { lab1, this.txtOrderId, lab2, this.txtReceivalAmt, this.labInfo, btnOk, btnCancel });
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            string orderId = this.txtOrderId.Text.Trim().ToUpper();
            if (!orderId.StartsWith("DA") && !orderId.StartsWith("RA"))
            {
                MessageHelper.ShowInfo("请输入送货单号(DA)或预订单号(RA)！", this.txtOrderId);
                return;
            }
            double receival;
            if (!double.TryParse(this.txtReceivalAmt.Text.Trim(), out receival) || receival < 0)
            {
                MessageHelper.ShowInfo("待收金额须为不小于0的数字！", this.txtReceivalAmt);
                return;
            }
            Retail retail = new RetailBLL().GetRetailByxddid(orderId);
            if (retail == null || string.IsNullOrEmpty(retail.Id))
            {
                MessageHelper.ShowInfo("没有找到该订单的订金记录！", this.txtOrderId);
                return;
            }
            ReturnAmtId = orderId;
            VoucherId = retail.Id;
            ReturnOrderAmt = Math.Abs(retail.Amount).ToString("f2");
            ReturnReceivalAmt = receival.ToString("f2");
            this.DialogResult = DialogResult.OK;
        }
    }
}
