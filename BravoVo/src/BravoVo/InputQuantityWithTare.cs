/*
 * A touch-screen dialog that collects a gross weight and a tare weight, shows the net weight
 * (gross minus tare) as the user types, and hands the result back through its public properties.
 * The caller sets InputValue, InputTareValue, InputAmt and ItemPrice before showing it; Load
 * copies them into the text boxes. The on-screen keypad and the Return key both lead to OK, which
 * validates the input and writes the net weight to InputValue and the tare to InputTareValue
 * before closing with DialogResult.OK. In "Q" mode an amount box is also shown, and a changed
 * amount is divided by ItemPrice to derive the net weight and back-fill the tare.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BravoVo
{
    public class InputQuantityWithTare : FuctionForm.Pageborder
    {
        public string InputValue { get => quantity; set => quantity = value; }
        public string InputTareValue { get => tarequantity; set => tarequantity = value; }
        public string InputAmt { get => amt; set => amt = value; }
        public double ItemPrice { get => price; set => price = value; }

        private Label label9;
        private Label label8;
        private Panel panel5;
        private UserControls.TextBox.TextBoxFall QuantityTxt;
        private UserControls.UserControlPay.KeyBoard keyBoard1;
        private UserControls.TextBox.TextBoxFall txtSumAmt;
        private Label labelAmt;
        private Label labelQty;
        private Label label2;
        private Label label1;
        private UserControls.TextBox.TextBoxFall TareQualityTxt;
        private Label QualityNoTareTxt;
        /// <summary>
        /// Mode string from the constructor: "G" hides the amount box, and "Q" turns on the amount
        /// checks and the range check in OK.
        /// </summary>
        private string type = "";
        /// <summary>
        /// When non-empty, the gross box is disabled and Load writes this value into the tare box,
        /// so only the tare is edited.
        /// </summary>
        private string HaveChenQty = "";
        public string valuationFlag = "";

        private string quantity = "";
        private string tarequantity = "";
        private string amt = "";
        private double price = 0;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// vFlag is accepted but not stored; the valuationFlag field is left for callers to set.
        /// </summary>
        public InputQuantityWithTare(string inputType,string vFlag="", string chengQty = "")
        {
            // Must run first, because every line below touches controls that it creates.
            InitializeComponent();
            this.type = inputType;
            this.HaveChenQty = chengQty;
            // Replaces the "输入" title set inside InitializeComponent, so this line must stay after
            // it.
            lableTitle.Text = "重量";
            labelQty.Visible = true;
            if (type == "G")
            {
                labelAmt.Visible = false;
                txtSumAmt.Visible = false;
            }else
            {
                labelAmt.Visible = true;
                txtSumAmt.Visible = true;
            }
            if (chengQty != "")
            {
                QuantityTxt.Enabled = false;
                // Load moves focus and selection again after the property values are copied in.
                TareQualityTxt.Focus();
                TareQualityTxt.SelectAll();
            }
            else
            {
                QuantityTxt.Enabled = true;
                QuantityTxt.Focus();
                QuantityTxt.SelectAll();
            }

            // Hands the keypad's clear, close and enter buttons to the private handlers below.
            keyBoard1.setClearAction(this.labClear);
            keyBoard1.setCloseAction(this.labClose);
            keyBoard1.setEnterAction(this.labEnd);
        }

        private void labClose()
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void labClear()
        {
            this.QuantityTxt.Text = "";
            QualityNoTareTxt.Text = "";
            // Tare resets to "0" rather than empty, so the net subtraction still has a number to
            // work with.
            this.TareQualityTxt.Text = "0";
        }

        private void labEnd()
        {
            this.OK();
        }

        /// <summary>
        /// Runs after the caller has set the properties, so the boxes show the values passed in
        /// rather than empty text.
        /// </summary>
        private void InputQuantityWithTare_Load(object sender, EventArgs e)
        {
            QuantityTxt.Focus();
            QuantityTxt.Text = InputValue;
            TareQualityTxt.Text = InputTareValue;
            if (type == "Q")
            {
                txtSumAmt.Text = InputAmt;
            }
            if (HaveChenQty != "")
            {
                TareQualityTxt.Focus();
                TareQualityTxt.Text = HaveChenQty;
                // Net is computed after the tare box takes HaveChenQty, so the label matches the
                // locked-gross case.
                QualityNoTareTxt.Text = (Quanerel.Core.BaseUtil.VarToFloat(QuantityTxt.Text) - Quanerel.Core.BaseUtil.VarToFloat(TareQualityTxt.Text)).ToString();
                TareQualityTxt.SelectAll();
            }
            else
            {
                QualityNoTareTxt.Text = (Quanerel.Core.BaseUtil.VarToFloat(QuantityTxt.Text) - Quanerel.Core.BaseUtil.VarToFloat(TareQualityTxt.Text)).ToString();
                QuantityTxt.SelectAll();
            }
        }

        public void OnEnterKeyAction()
        {
            OK();
        }

        /// <summary>
        /// Parses gross and tare inside try blocks, shows a message and stops on a failure, and
        /// then requires gross minus tare to be above zero before anything is written back.
        /// </summary>
        private void OK()
        {
            double result = 0;

            if (QuantityTxt.Text.Trim() != "")
            {
                try
                {
                    result = Quanerel.Core.BaseUtil.VarToFloat(QuantityTxt.Text);
                }
                catch
                {
                    MessageHelper.ShowInfo("毛重，输入的格式不正确。");
                    this.QuantityTxt.SelectAll();
                    return;
                }
            }
            if (TareQualityTxt.Text.Trim() != "")
            {
                try
                {
                    result = Quanerel.Core.BaseUtil.VarToFloat(TareQualityTxt.Text);
                }
                catch
                {
                    MessageHelper.ShowInfo("皮重，输入的格式不正确。");
                    this.TareQualityTxt.SelectAll();
                    return;
                }
            }
            // For example, gross 5 and tare 1.2 give a net of 3.8; a tare of 5 gives 0, which is
            // rejected below.
            double result2 = Quanerel.Core.BaseUtil.VarToFloat(QuantityTxt.Text) - Quanerel.Core.BaseUtil.VarToFloat(TareQualityTxt.Text);
            if (result2 <= 0)
            {
                MessageHelper.ShowInfo("毛重减去皮重必须大于0。");
                this.TareQualityTxt.SelectAll();
                return;
            }
            result = result2;
            if (type == "Q")
            {
                if (Quanerel.Core.BaseUtil.Dequal(result2, 0, 4) && this.InputAmt.Trim() == "")
                {
                    MessageHelper.ShowInfo("毛重、皮重、金额不能都为空，至少填一个。");
                    this.TareQualityTxt.SelectAll();
                    return;
                }
                //需要计算重量
                double sumAmt = Quanerel.Core.BaseUtil.VarToFloat(txtSumAmt.Text);
                // The amount path runs only when the amount is positive and differs from the
                // InputAmt passed in, so an unchanged amount keeps the weight that was typed.
                if (sumAmt > 0 && !Quanerel.Core.BaseUtil.Dequal(sumAmt, Quanerel.Core.BaseUtil.VarToFloat(InputAmt), 4))//总金额>0 && 总金额变化了才计算重量
                {
                    try
                    {
                        // The weight is rounded to three decimals: price 20 and amount 50 give
                        // "2.500", which is 2.5.
                        result = Quanerel.Core.BaseUtil.VarToFloat((sumAmt / this.price).ToString("f3"));
                        InputValue = result.ToString();

                        // With a gross of 3 the tare becomes 0.500; with a gross of 2 the derived
                        // net of 2.5 exceeds it, and the amount is rejected.
                        if (Quanerel.Core.BaseUtil.VarToFloat(Quanerel.Core.BaseUtil.VarToFloat(QuantityTxt.Text).ToString("f3")) - result < 0)
                        {
                            MessageHelper.ShowInfo("金额需保证净重量必须小于等于毛重。");
                            this.txtSumAmt.SelectAll();
                            return;
                        }
                        TareQualityTxt.Text = (Quanerel.Core.BaseUtil.VarToFloat(QuantityTxt.Text) - result).ToString("f3");


                        InputTareValue = Quanerel.Core.BaseUtil.VarToFloat(TareQualityTxt.Text).ToString("f3");
                    }
                    catch
                    {
                        MessageHelper.ShowInfo("金额，输入的格式不正确。");
                        this.txtSumAmt.SelectAll();
                        return;
                    }
                }
                // The range check runs only in "Q" mode; the message names the amount when the
                // weight was derived from it.
                if (result < 0 || result > 9999)
                {
                    MessageHelper.ShowInfo(sumAmt > 0 && !Quanerel.Core.BaseUtil.Dequal(sumAmt, Quanerel.Core.BaseUtil.VarToFloat(InputAmt), 4) ? "请输入正确的金额，确保计算出正确的数量(0-9999)。" : "请输入有效的数量（0-9999）");
                    this.TareQualityTxt.SelectAll();
                    return;
                }
            }
            // In "G" mode result is still the gross-minus-tare difference from above, not the raw
            // gross.
            this.InputValue = result.ToString();
            this.InputTareValue = Quanerel.Core.BaseUtil.VarToFloat(TareQualityTxt.Text).ToString("f3");
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Text that is empty, "0", or a partly typed zero such as "0." or "0.00" skips the range
        /// check, so a decimal can be typed without a warning for each key.
        /// </summary>
        private void QuantityTxt_KeyDown(object sender, KeyEventArgs e)
        {
            if (!QuantityTxt.Text.Equals("") && !QuantityTxt.Text.Equals("0"))
            {
                if (QuantityTxt.Text.Trim() != "")
                {
                    try
                    {
                        if (!QuantityTxt.Text.Equals("0.") && !QuantityTxt.Text.Equals("0.0") && !QuantityTxt.Text.Equals("0.00") && !QuantityTxt.Text.Equals("0.000"))
                        {
                            double ss = Quanerel.Core.BaseUtil.VarToFloat(QuantityTxt.Text);
                            // Gross must lie between 0.001 and 9999; Return and Down are handled
                            // only when it passes or was skipped.
                            if (ss < 0.001 || ss > 9999)
                            {
                                MessageHelper.ShowInfo("请输入有效的毛重重量（0-9999）。");
                                this.QuantityTxt.SelectAll();
                                return;
                            }
                        }
                    }
                    catch
                    {
                        MessageHelper.ShowInfo("毛重，输入的格式不正确。");
                        this.QuantityTxt.SelectAll();
                        return;
                    }
                    if (e.KeyCode == Keys.Return)
                    {
                        this.OK();
                    }
                    if (e.KeyCode == Keys.Down)
                    {
                        // Down refreshes the net label before moving focus to the tare box.
                        double aa = Quanerel.Core.BaseUtil.VarToFloat(QuantityTxt.Text) - Quanerel.Core.BaseUtil.VarToFloat(TareQualityTxt.Text);
                        QualityNoTareTxt.Text = aa.ToString();
                        TareQualityTxt.Focus();
                    }
                }
            }
        }

        /// <summary>
        /// Runs on every key release, so the net label follows each digit typed into the tare box.
        /// </summary>
        private void TareQualityTxt_KeyUp(object sender, KeyEventArgs e)
        {
            double result = Quanerel.Core.BaseUtil.VarToFloat(TareQualityTxt.Text);
            if (result < 0 || result > 9999)
            {
                MessageHelper.ShowInfo("请输入有效的皮重重量（0-9999）。");
                this.TareQualityTxt.SelectAll();
                return;
            }
            else
            {
                double aa = Quanerel.Core.BaseUtil.VarToFloat(QuantityTxt.Text) - result;
                QualityNoTareTxt.Text = aa.ToString();
                if (e.KeyCode == Keys.Return)
                {
                    this.OK();
                }
                if (e.KeyCode == Keys.Up)
                {
                    // Up returns to the gross box only when it is not locked by HaveChenQty.
                    if (HaveChenQty == "")
                    {
                        QuantityTxt.Focus();
                    }
                }
            }
        }

        /// <summary>
        /// Drops every character except digits, backspace (8) and '.', by leaving Handled true for
        /// them.
        /// </summary>
        private void QuantityTxt_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
            if ((e.KeyChar >= '0' && e.KeyChar <= '9') == true)
            {
                e.Handled = false;
            }
            if(e.KeyChar==8)
            {
                e.Handled = false;
            }
            if(e.KeyChar=='.')
            {
                e.Handled = false;
            }
        }

        /// <summary>
        /// Same character filter as the gross box.
        /// </summary>
        private void TareQualityTxt_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
            if ((e.KeyChar >= '0' && e.KeyChar <= '9') == true)
            {
                e.Handled = false;
            }
            if (e.KeyChar == 8)
            {
                e.Handled = false;
            }
            if (e.KeyChar == '.')
            {
                e.Handled = false;
            }
        }

		/// <summary>
		/// Releases the designer component container and then the base form's resources.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region 组件设计器生成的代码

		/// <summary>
		/// Designer layout: builds the gross, tare and amount boxes, the net label and the keypad
		/// inside panCon, and wires the key handlers and the Load event.
		/// </summary>
		private void InitializeComponent()
		{
			this.label9 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.panel5 = new System.Windows.Forms.Panel();
			this.QuantityTxt = new BravoVo.UserControls.TextBox.TextBoxFall();
			this.keyBoard1 = new BravoVo.UserControls.UserControlPay.KeyBoard();
			this.txtSumAmt = new BravoVo.UserControls.TextBox.TextBoxFall();
			this.labelAmt = new System.Windows.Forms.Label();
			this.labelQty = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.TareQualityTxt = new BravoVo.UserControls.TextBox.TextBoxFall();
			this.label2 = new System.Windows.Forms.Label();
			this.QualityNoTareTxt = new System.Windows.Forms.Label();
			this.panCon.SuspendLayout();
			this.panel5.SuspendLayout();
			this.SuspendLayout();
			// 
			// lableTitle
			// 
			this.lableTitle.Size = new System.Drawing.Size(376, 54);
			this.lableTitle.Text = "输入";
			// 
			// panCon
			// 
			this.panCon.Controls.Add(this.QualityNoTareTxt);
			this.panCon.Controls.Add(this.label2);
			this.panCon.Controls.Add(this.label1);
			this.panCon.Controls.Add(this.TareQualityTxt);
			this.panCon.Controls.Add(this.labelQty);
			this.panCon.Controls.Add(this.txtSumAmt);
			this.panCon.Controls.Add(this.labelAmt);
			this.panCon.Controls.Add(this.keyBoard1);
			this.panCon.Controls.Add(this.QuantityTxt);
			this.panCon.Controls.Add(this.panel5);
			this.panCon.Size = new System.Drawing.Size(388, 514);
			// 
			// panClose
			// 
			this.panClose.Location = new System.Drawing.Point(327, 0);
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Font = new System.Drawing.Font("宋体", 14F, System.Drawing.FontStyle.Bold);
			this.label9.Location = new System.Drawing.Point(39, 29);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(115, 19);
			this.label9.TabIndex = 4;
			this.label9.Text = "（0-9999）";
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Font = new System.Drawing.Font("宋体", 14F, System.Drawing.FontStyle.Bold);
			this.label8.Location = new System.Drawing.Point(24, 6);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(129, 19);
			this.label8.TabIndex = 0;
			this.label8.Text = "请输入数量值";
			// 
			// panel5
			// 
			this.panel5.BackColor = System.Drawing.Color.Transparent;
			this.panel5.Controls.Add(this.label8);
			this.panel5.Controls.Add(this.label9);
			this.panel5.Location = new System.Drawing.Point(98, 10);
			this.panel5.Name = "panel5";
			this.panel5.Size = new System.Drawing.Size(200, 59);
			this.panel5.TabIndex = 44;
			// 
			// QuantityTxt
			// 
			this.QuantityTxt.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(197)))), ((int)(((byte)(197)))), ((int)(((byte)(197)))));
			this.QuantityTxt.Font = new System.Drawing.Font("微软雅黑", 15.5F, System.Drawing.FontStyle.Bold);
			this.QuantityTxt.Location = new System.Drawing.Point(86, 70);
			this.QuantityTxt.Margin = new System.Windows.Forms.Padding(0);
			this.QuantityTxt.MaxLength = 32767;
			this.QuantityTxt.Multiline = false;
			this.QuantityTxt.Name = "QuantityTxt";
			this.QuantityTxt.NewBackColor = System.Drawing.SystemColors.Window;
			this.QuantityTxt.PasswordChar = '\0';
			this.QuantityTxt.ReadOnly = false;
			this.QuantityTxt.Size = new System.Drawing.Size(225, 41);
			this.QuantityTxt.TabIndex = 0;
			this.QuantityTxt.TextAlignn = System.Windows.Forms.HorizontalAlignment.Right;
			this.QuantityTxt.TextIndex = 0;
			this.QuantityTxt.UseSystemPasswordChar = false;
			this.QuantityTxt.KeyDown += new System.Windows.Forms.KeyEventHandler(this.QuantityTxt_KeyDown);
			this.QuantityTxt.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.QuantityTxt_KeyPress);
			// 
			// keyBoard1
			// 
			this.keyBoard1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(239)))), ((int)(((byte)(243)))));
			this.keyBoard1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.keyBoard1.IsPosBack = false;
			this.keyBoard1.Location = new System.Drawing.Point(0, 254);
			this.keyBoard1.Name = "keyBoard1";
			this.keyBoard1.Padding = new System.Windows.Forms.Padding(3);
			this.keyBoard1.ShowClose = true;
			this.keyBoard1.Size = new System.Drawing.Size(388, 260);
			this.keyBoard1.TabIndex = 45;
			// 
			// txtSumAmt
			// 
			this.txtSumAmt.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(197)))), ((int)(((byte)(197)))), ((int)(((byte)(197)))));
			this.txtSumAmt.Font = new System.Drawing.Font("微软雅黑", 15F, System.Drawing.FontStyle.Bold);
			this.txtSumAmt.Location = new System.Drawing.Point(86, 214);
			this.txtSumAmt.Margin = new System.Windows.Forms.Padding(0);
			this.txtSumAmt.MaxLength = 32767;
			this.txtSumAmt.Multiline = false;
			this.txtSumAmt.Name = "txtSumAmt";
			this.txtSumAmt.NewBackColor = System.Drawing.SystemColors.Window;
			this.txtSumAmt.PasswordChar = '\0';
			this.txtSumAmt.ReadOnly = false;
			this.txtSumAmt.Size = new System.Drawing.Size(225, 40);
			this.txtSumAmt.TabIndex = 50;
			this.txtSumAmt.TextAlignn = System.Windows.Forms.HorizontalAlignment.Right;
			this.txtSumAmt.TextIndex = 0;
			this.txtSumAmt.UseSystemPasswordChar = false;
			// 
			// labelAmt
			// 
			this.labelAmt.AutoSize = true;
			this.labelAmt.BackColor = System.Drawing.Color.Transparent;
			this.labelAmt.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
			this.labelAmt.Location = new System.Drawing.Point(26, 224);
			this.labelAmt.Name = "labelAmt";
			this.labelAmt.Size = new System.Drawing.Size(54, 17);
			this.labelAmt.TabIndex = 49;
			this.labelAmt.Text = "金 额：";
			// 
			// labelQty
			// 
			this.labelQty.AutoSize = true;
			this.labelQty.BackColor = System.Drawing.Color.Transparent;
			this.labelQty.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
			this.labelQty.Location = new System.Drawing.Point(26, 80);
			this.labelQty.Name = "labelQty";
			this.labelQty.Size = new System.Drawing.Size(54, 17);
			this.labelQty.TabIndex = 51;
			this.labelQty.Text = "毛 重：";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.BackColor = System.Drawing.Color.Transparent;
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
			this.label1.Location = new System.Drawing.Point(26, 130);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(54, 17);
			this.label1.TabIndex = 53;
			this.label1.Text = "皮 重：";
			// 
			// TareQualityTxt
			// 
			this.TareQualityTxt.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(197)))), ((int)(((byte)(197)))), ((int)(((byte)(197)))));
			this.TareQualityTxt.Font = new System.Drawing.Font("微软雅黑", 15.5F, System.Drawing.FontStyle.Bold);
			this.TareQualityTxt.Location = new System.Drawing.Point(86, 120);
			this.TareQualityTxt.Margin = new System.Windows.Forms.Padding(0);
			this.TareQualityTxt.MaxLength = 32767;
			this.TareQualityTxt.Multiline = false;
			this.TareQualityTxt.Name = "TareQualityTxt";
			this.TareQualityTxt.NewBackColor = System.Drawing.SystemColors.Window;
			this.TareQualityTxt.PasswordChar = '\0';
			this.TareQualityTxt.ReadOnly = false;
			this.TareQualityTxt.Size = new System.Drawing.Size(225, 41);
			this.TareQualityTxt.TabIndex = 52;
			this.TareQualityTxt.TextAlignn = System.Windows.Forms.HorizontalAlignment.Right;
			this.TareQualityTxt.TextIndex = 0;
			this.TareQualityTxt.UseSystemPasswordChar = false;
			this.TareQualityTxt.KeyUp += new System.Windows.Forms.KeyEventHandler(this.TareQualityTxt_KeyUp);
			this.TareQualityTxt.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TareQualityTxt_KeyPress);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.BackColor = System.Drawing.Color.Transparent;
			this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
			this.label2.Location = new System.Drawing.Point(26, 179);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(54, 17);
			this.label2.TabIndex = 54;
			this.label2.Text = "重 量：";
			// 
			// QualityNoTareTxt
			// 
			this.QualityNoTareTxt.AutoSize = true;
			this.QualityNoTareTxt.BackColor = System.Drawing.Color.Transparent;
			this.QualityNoTareTxt.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
			this.QualityNoTareTxt.Location = new System.Drawing.Point(86, 179);
			this.QualityNoTareTxt.Name = "QualityNoTareTxt";
			this.QualityNoTareTxt.Size = new System.Drawing.Size(16, 17);
			this.QualityNoTareTxt.TabIndex = 55;
			this.QualityNoTareTxt.Text = "0";
			// 
			// InputQuantityWithTare
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(249)))), ((int)(((byte)(255)))));
			this.ClientSize = new System.Drawing.Size(392, 573);
			this.Name = "InputQuantityWithTare";
			this.Text = "输入数量";
			this.TitleSize = new System.Drawing.Size(388, 54);
			this.Load += new System.EventHandler(this.InputQuantityWithTare_Load);
			this.panCon.ResumeLayout(false);
			this.panCon.PerformLayout();
			this.panel5.ResumeLayout(false);
			this.panel5.PerformLayout();
			this.ResumeLayout(false);

		}

        #endregion

        
    }
}
