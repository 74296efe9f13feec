using System;
using System.Drawing;
using System.Windows.Forms;
using talmenex.EndOrderByCasher;

namespace talmenex
{
    /// <summary>
    /// 人工确认交易结果: the cashier checks the customer's payment and either confirms it (then enters
    /// the merchant order number in FrmInputOrderNo) or marks it failed.
    /// </summary>
    public class FrmEndOrderByCasher : Km_UnionBaseForm
    {
        private Label lbl_msg;
        private Label lbl_order;
        private Button btn_ok;
        private Button btn_cancel;

        /// <summary>
        /// true = 收银员确认交易成功
        /// </summary>
        public bool Union_Result { get; set; }
        /// <summary>
        /// 收银员录入的商户订单号
        /// </summary>
        public string Union_OrderNo { get; set; }
        /// <summary>
        /// 接口返回的订单号 (shown to the cashier)
        /// </summary>
        public string Union_RetOrderNo { get; set; }

        public FrmEndOrderByCasher(string msg)
        {
            InitializeComponent();
            lbl_msg.Text = msg;
            Union_Result = false;
            Union_OrderNo = "";
            Union_RetOrderNo = "";
            this.Shown += FrmEndOrderByCasher_Shown;
        }

        public FrmEndOrderByCasher(PayParameter payparm)
            : this("超时未查询到交易结果，请手工确认交易结果！")
        {
            Union_RetOrderNo = payparm == null ? "" : (payparm.OrderNo ?? "");
        }

        private void FrmEndOrderByCasher_Shown(object sender, EventArgs e)
        {
            lbl_order.Text = string.IsNullOrEmpty(Union_RetOrderNo) ? "" : "订单号: " + Union_RetOrderNo;
            SetForeform(this.Handle);
        }

        public override void FunOk()
        {
            FrmInputOrderNo input = new FrmInputOrderNo();
            input.ShowDialog(this);
            if (string.IsNullOrEmpty(input.strOrderNo))
            {
                return;
            }
            Union_OrderNo = input.strOrderNo;
            Union_Result = true;
            base.FunOk();
        }

        public override void FunCan()
        {
            Union_Result = false;
            Union_OrderNo = "";
            base.FunCan();
        }

        private void InitializeComponent()
        {
            this.lbl_msg = new Label();
            this.lbl_order = new Label();
            this.btn_ok = new Button();
            this.btn_cancel = new Button();
            this.SuspendLayout();
            this.lbl_msg.Location = new Point(20, 20);
            this.lbl_msg.Size = new Size(400, 60);
            this.lbl_msg.Font = new Font("宋体", 12F);
            this.lbl_msg.ForeColor = Color.Red;
            this.lbl_order.Location = new Point(20, 85);
            this.lbl_order.Size = new Size(400, 25);
            this.lbl_order.Font = new Font("宋体", 10.5F);
            this.btn_ok.Location = new Point(60, 125);
            this.btn_ok.Size = new Size(130, 40);
            this.btn_ok.Text = "交易成功";
            this.btn_ok.Click += (s, e) => FunOk();
            this.btn_cancel.Location = new Point(250, 125);
            this.btn_cancel.Size = new Size(130, 40);
            this.btn_cancel.Text = "交易失败";
            this.btn_cancel.Click += (s, e) => FunCan();
            this.ClientSize = new Size(440, 185);
            this.BackColor = Color.White;
            this.Controls.Add(this.lbl_msg);
            this.Controls.Add(this.lbl_order);
            this.Controls.Add(this.btn_ok);
            this.Controls.Add(this.btn_cancel);
            this.Text = "人工确认交易结果";
            this.ResumeLayout(false);
        }
    }
}
