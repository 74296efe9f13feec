/*
 * Collects an order number and an amount for a transaction-flow query. The form has no buttons:
 * Enter in the order-number box moves focus to the amount box, and Enter there calls FunOk. FunOk
 * stores both trimmed texts in OrderNo and Amt and calls the base FunOk only when neither is
 * empty. FunCan empties Returns.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace talmenex
{
    /// <summary>
    /// 银联订单流水查询需要的参数
    /// </summary>
    public class Km_UnionSearchFlow : Km_UnionBaseForm
    {
        private IContainer components = null;
        private Label lb_no;
        private Label lb_amt;
        private TextBox txt_no;
        private TextBox txt_amt;
        private Label label1;

        public Km_UnionSearchFlow()
        {
            InitializeComponent();

            SetForeform(this.Handle);
            this.Activate();
            txt_no.Focus();
        }

        /// <summary>
        /// 返回
        /// </summary>
        public string Returns { get; set; }
        /// <summary>
        /// 原交易小票号或者商户网店订单号
        /// </summary>
        public string OrderNo { get; set; }
        /// <summary>
        /// 原交易订单金额
        /// </summary>
        public string Amt { get; set; }

        private void txt_no_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                this.txt_amt.Focus();
            }
        }

        public override void FunOk()
        {
            // Returns is set to "1" before validation, so it already reads "1" while the form
            // stays open after a failed check; only FunCan resets it.
            Returns = "1";
            OrderNo = this.txt_no.Text.Trim();
            Amt = this.txt_amt.Text.Trim();

            if (OrderNo == "")
            {
                MessageBox.Show("请输入原交易小票号或者平台订单号!", "提示");
                this.txt_no.Focus();
                return;
            }
            // Amt is only checked for being non-empty. It is not parsed as a number, so text such
            // as "abc" passes through unchanged.
            if (Amt == "")
            {
                MessageBox.Show("请输入原交易订单号订单金额!", "提示");
                this.txt_amt.Focus();
                return;
            }
            base.FunOk();
        }

        public override void FunCan()
        {
            Returns = "";
            base.FunCan();
        }

        private void txt_amt_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                FunOk();
            }
        }

        private void Km_UnionSearchFlow_Shown(object sender, EventArgs e)
        {
            SetMouseClick(this.Location.X + 10, this.Location.Y + 20);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lb_no = new Label();
            this.lb_amt = new Label();
            this.txt_no = new TextBox();
            this.txt_amt = new TextBox();
            this.label1 = new Label();
            this.SuspendLayout();
            // 
            // lb_no
            // 
            this.lb_no.AutoSize = true;
            this.lb_no.Font = new Font("宋体", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.lb_no.Location = new Point(22, 68);
            this.lb_no.Name = "lb_no";
            this.lb_no.Size = new Size(63, 14);
            this.lb_no.TabIndex = 2;
            this.lb_no.Text = "订单号：";
            // 
            // lb_amt
            // 
            this.lb_amt.AutoSize = true;
            this.lb_amt.Font = new Font("宋体", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.lb_amt.Location = new Point(11, 125);
            this.lb_amt.Name = "lb_amt";
            this.lb_amt.Size = new Size(77, 14);
            this.lb_amt.TabIndex = 3;
            this.lb_amt.Text = "订单金额：";
            this.lb_amt.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txt_no
            // 
            this.txt_no.Font = new Font("宋体", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.txt_no.Location = new Point(91, 65);
            this.txt_no.Name = "txt_no";
            this.txt_no.Size = new Size(307, 23);
            this.txt_no.TabIndex = 0;
            this.txt_no.KeyDown += new KeyEventHandler(this.txt_no_KeyDown);
            // 
            // txt_amt
            // 
            this.txt_amt.Font = new Font("宋体", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.txt_amt.Location = new Point(91, 120);
            this.txt_amt.Name = "txt_amt";
            this.txt_amt.Size = new Size(161, 23);
            this.txt_amt.TabIndex = 1;
            this.txt_amt.KeyDown += new KeyEventHandler(this.txt_amt_KeyDown);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ForeColor = Color.Red;
            this.label1.Location = new Point(259, 126);
            this.label1.Name = "label1";
            this.label1.Size = new Size(101, 12);
            this.label1.TabIndex = 4;
            this.label1.Text = "单位:元 (如3.14)";
            // 
            // Km_UnionSearchFlow
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.ClientSize = new Size(425, 213);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txt_amt);
            this.Controls.Add(this.txt_no);
            this.Controls.Add(this.lb_amt);
            this.Controls.Add(this.lb_no);
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.Name = "Km_UnionSearchFlow";
            this.Text = "订单信息";
            this.Shown += new EventHandler(this.Km_UnionSearchFlow_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
