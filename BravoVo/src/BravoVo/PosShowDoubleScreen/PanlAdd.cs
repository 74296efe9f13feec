/*
 * Shows a small borderless, topmost popup with the amount received and the change due for a
 * Retail, then closes itself on a timer. The Retail constructor first builds the controls, then
 * walks the pay list to total both values and writes them as two-decimal text into the red labels.
 * The timer is enabled during layout and its tick calls Close.
 */
namespace BravoVo.PosShowDoubleScreen
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using JalnoVo;

    /// <summary>
    /// Small topmost popup showing the amount received and the change. The timer closes it after
    /// 3000 ms.
    /// </summary>
    public class PanlAdd : Form
    {
        /// <summary>
        /// Owns the timer, so Dispose releases it along with the form.
        /// </summary>
        private IContainer components;
        public Label Change;
        public Label label2;
        public Label label3;
        public Panel panel1;
        public Label Payamount;
        private Timer timer1;

        /// <summary>
        /// Leaves both labels at their layout text "0.00", because no pay list is read.
        /// </summary>
        public PanlAdd()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Only payments with SellWay "A" are summed into the amount received, converted by their
        /// exchange rate and excluding 自动抹零. For the change, the last "D" line other than 存入电子
        /// wins; it is not summed, and no exchange rate is applied.
        /// </summary>
        public PanlAdd(Retail posRetail = null)
        {
            this.InitializeComponent();
            double payAmount = 0.0;
            double change = 0.0;
            if ((posRetail != null) && (posRetail.RetailPayList != null))
            {
                if (posRetail.RetailPayList.Count > 0)
                {
                    // Example: A lines of 100 at rate 1 and 20 at rate 6.5 give payAmount 100 +
                    // 130 = 230, and D lines of 5 then 3 leave change at 3.
                    for (int i = 0; i < posRetail.RetailPayList.Count; i++)
                    {
                        if ((posRetail.RetailPayList[i].PayWayName != "自动抹零") && (posRetail.RetailPayList[i].SellWay == "A"))
                        {
                            payAmount += posRetail.RetailPayList[i].PayAmt * posRetail.RetailPayList[i].ExchangeRate;
                        }
                        if ((posRetail.RetailPayList[i].PayWayName != "存入电子") && (posRetail.RetailPayList[i].SellWay == "D"))
                        {
                            change = posRetail.RetailPayList[i].PayAmt;
                        }
                    }
                }
                // Without a retail or pay list, both labels keep "0.00".
                this.panel1.Location = new Point(0, 0);
                // "f2" rounds to two decimals, so 229.996 shows as 230.00.
                this.Payamount.Text = payAmount.ToString("f2");
                this.Change.Text = change.ToString("f2");
            }
        }

        private void PanlAdd_Load(object sender, EventArgs e) { }

        protected override void Dispose(bool disposing)
        {
            // The container exists only after InitializeComponent has run, hence the null check.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.panel1 = new Panel();
            this.label3 = new Label();
            this.Change = new Label();
            this.label2 = new Label();
            this.Payamount = new Label();
            this.timer1 = new Timer(this.components);
            this.panel1.SuspendLayout();
            base.SuspendLayout();
            this.panel1.BackColor = SystemColors.Window;
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.Change);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.Payamount);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(280, 240);
            this.panel1.TabIndex = 7;
            this.label3.AutoSize = true;
            this.label3.Font = new Font("Microsoft Sans Serif", 14f);
            this.label3.Location = new Point(0x1f, 0x8d);
            this.label3.Name = "label3";
            this.label3.Size = new Size(0x43, 0x18);
            this.label3.TabIndex = 0;
            this.label3.Text = "找零：";
            this.Change.AutoSize = true;
            this.Change.Font = new Font("Microsoft Sans Serif", 28f);
            this.Change.ForeColor = Color.Red;
            this.Change.Location = new Point(0x5c, 130);
            this.Change.Name = "Change";
            this.Change.Size = new Size(0x5e, 0x2c);
            this.Change.TabIndex = 0;
            this.Change.Text = "0.00";
            this.label2.AutoSize = true;
            this.label2.Font = new Font("Microsoft Sans Serif", 14f);
            this.label2.Location = new Point(0x1f, 0x3b);
            this.label2.Name = "label2";
            this.label2.Size = new Size(0x43, 0x18);
            this.label2.TabIndex = 0;
            this.label2.Text = "实收：";
            this.Payamount.AutoSize = true;
            this.Payamount.Font = new Font("Microsoft Sans Serif", 28f);
            this.Payamount.ForeColor = Color.Red;
            this.Payamount.Location = new Point(0x5c, 0x31);
            this.Payamount.Name = "Payamount";
            this.Payamount.Size = new Size(0x5e, 0x2c);
            this.Payamount.TabIndex = 0;
            this.Payamount.Text = "0.00";
            this.timer1.Enabled = true;
            this.timer1.Interval = 0xbb8;
            this.timer1.Tick += new EventHandler(this.timer1_Tick);
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(280, 240);
            base.Controls.Add(this.panel1);
            base.FormBorderStyle = FormBorderStyle.None;
            base.Name = "PanlAdd";
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.Manual;
            this.Text = "PanlAdd";
            base.TopMost = true;
            base.Load += new EventHandler(this.PanlAdd_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            base.ResumeLayout(false);
        }

        /// <summary>
        /// The timer is enabled from construction, so the three seconds count from when the form is
        /// created, not from when it is shown.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            base.Close();
        }
    }
}
