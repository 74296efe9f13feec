/*
 * A modal price-entry dialog built on BaseInputForm that accepts a value from 0 to 9999 through
 * the text box and an on-screen keypad. Confirming runs OK, which checks that the text is not
 * empty or the watermark, converts it and checks the range. On success OK leaves the text in
 * InputValue and closes with DialogResult.OK. The close label, Escape and CloseForm all end with
 * DialogResult.Cancel. Enter reaches OK through ProcessCmdKey or the text box's KeyDown handler.
 */
using System;

using System.Windows.Forms;
using System.Drawing;
using DorraVik;
using Quanerel.Core;

namespace BravoVo
{
    /// <summary>
    /// 输入价格的对话框
    /// </summary>
    public class InputRetailPrice : BaseInputForm
    {
        private System.ComponentModel.IContainer components = null;
        private BravoVo.UserControls.TextBox.TextBox_Watermark QuantityTxt;
        private BravoVo.UserControls.NewKeyNum newKeyNum1;

        #region 输入价格
        /// <summary>
        /// 传出价格的值
        /// </summary>
        private string quantity = "";
        /// <summary>
        /// Holds raw text, not a parsed number. Callers should read it only after DialogResult.OK,
        /// because OK assigns it before validating.
        /// </summary>
        public string InputValue
        {
            set { this.quantity = value; }
            get { return this.quantity; }
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="InputRetailPrice"/> class.
        /// </summary>
        public InputRetailPrice()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Puts the caret in the price box as soon as the dialog loads, so typing or keypad input
        /// lands there.
        /// </summary>
        private void InputQuantity_Load(object sender, EventArgs e)
        {
            this.QuantityTxt.ControlFocus();
        }

        #endregion

        #region 关闭按钮
        /// <summary>
        /// 关闭按钮
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void labClose_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
        #endregion

        #region 清除按钮
        /// <summary>
        /// 清除按钮
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void labClear_Click(object sender, EventArgs e)
        {
            this.QuantityTxt.Text = "";

        }
        #endregion

        #region 确定按钮
        /// <summary>
        /// 确定按钮
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void labEnd_Click(object sender, EventArgs e)
        {
            OK();
        }

        /// <summary>
        /// OK
        /// </summary>
        private void OK()
        {

            // The watermark prompt counts as empty input, so leaving the placeholder showing is
            // rejected just like a blank box.
            if (string.IsNullOrEmpty(this.QuantityTxt.Text) || QuantityTxt.Text == QuantityTxt.defaultText)
            {
                MessageHelper.ShowInfo("请输入有效的价格（0-9999）");
                this.QuantityTxt.ControlFocus();
                return;
            }
            //验证输入是否数字
            this.InputValue = this.QuantityTxt.Text;
            // Both bounds are inclusive. For example 0 and 9999 are accepted, 12.5 is accepted,
            // and 10000 or -1 is rejected by the range check.
            if (this.InputValue.Trim() != "")
            {
                double qu = 0;
                try
                {
                    // Whatever VarToFloat throws for text it cannot convert, such as "1.2.3", is
                    // caught below and reported as a bad format.
                    qu = BaseUtil.VarToFloat(this.InputValue);
                    if (qu < 0 || qu > 9999)
                    {
                        MessageHelper.ShowInfo("请输入有效的价格（0-9999）。");
                        this.QuantityTxt.ControlSelectAll();
                        return;
                    }
                }
                catch
                {
                    MessageHelper.ShowInfo("输入的格式不正确。");
                    this.QuantityTxt.ControlSelectAll();
                    return;
                }
            }
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
        #endregion


        private void QuantityTxt_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Every key starts out rejected and is let through only if it is a digit, backspace
            // (code 8) or a dot. Several dots can still be typed, and the conversion in OK rejects
            // them.
            e.Handled = true;
            //判断是否数字
            if (e.KeyChar >= '0' && e.KeyChar <= '9')
            {
                e.Handled = false;
            }
            //退格
            if (e.KeyChar == 8)
            {
                e.Handled = false;
            }
            //小数点
            if (e.KeyChar == '.')
            {
                e.Handled = false;
            }
        }

        #region 全局按键按下的事件重载

        /// <summary>
        /// 全局键盘事件。
        /// </summary>
        /// <returns></returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Only WM_KEYDOWN (0x100) and WM_SYSKEYDOWN (0x104) are examined, so key-up and
            // character messages pass through untouched.
            int wmKeydown = 0x100;
            int wmSyskeydown = 0x104;
            if (msg.Msg == wmKeydown || msg.Msg == wmSyskeydown)
            {
                Keys currentKey = keyData;
                switch (currentKey)
                {
                    case Keys.Enter:
                        // Enter in an empty box does nothing here, while text that is present,
                        // even the watermark, goes through OK's checks.
                        if (!QuantityTxt.Text.Equals(""))
                        {
                            OK();
                        }
                        break;
                    case Keys.Escape:
                        this.DialogResult = DialogResult.Cancel;
                        this.Close();
                        break;
                }
            }
            // The base result is returned, so Enter and Escape are not marked handled here and
            // continue to normal processing.
            return base.ProcessCmdKey(ref  msg, keyData);
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        protected override void CloseForm()
        {
            // Passing nulls works because labClose_Click does not use its arguments.
            labClose_Click(null, null);
        }
        #endregion

        private void QuantityTxt_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                if (!QuantityTxt.Text.Equals(""))
                {
                    OK();
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// lblOk, the panels and lblTitle are not declared in this class, so they come from
        /// BaseInputForm. Here they are only resized or retitled, while the text box and keypad are
        /// created and added to them.
        /// </summary>
        private void InitializeComponent()
        {
            this.QuantityTxt = new BravoVo.UserControls.TextBox.TextBox_Watermark();
            this.newKeyNum1 = new BravoVo.UserControls.NewKeyNum();
            this.panel7.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblOk
            // 
            this.lblOk.Size = new System.Drawing.Size(349, 68);
            this.lblOk.Click += new System.EventHandler(this.labEnd_Click);
            // 
            // panel4
            // 
            this.panel4.Size = new System.Drawing.Size(349, 506);
            // 
            // panel7
            // 
            this.panel7.Controls.Add(this.QuantityTxt);
            this.panel7.Size = new System.Drawing.Size(347, 110);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.newKeyNum1);
            this.panel1.Size = new System.Drawing.Size(347, 278);
            // 
            // lblTitle
            // 
            this.lblTitle.ForeColor = System.Drawing.Color.White;
            this.lblTitle.Size = new System.Drawing.Size(229, 50);
            this.lblTitle.Text = "前台定价";
            // 
            // QuantityTxt
            // 
            this.QuantityTxt.BackColor = System.Drawing.Color.Transparent;
            this.QuantityTxt.DefaultText = "请输入价格0~9999";
            this.QuantityTxt.ForeColor = System.Drawing.SystemColors.WindowText;
            this.QuantityTxt.FormatNum = 3;
            this.QuantityTxt.Location = new System.Drawing.Point(23, 24);
            this.QuantityTxt.Name = "QuantityTxt";
            this.QuantityTxt.Size = new System.Drawing.Size(301, 60);
            this.QuantityTxt.TabIndex = 0;
            // 
            // newKeyNum1
            // 
            this.newKeyNum1.BtnBackColor = System.Drawing.Color.Transparent;
            this.newKeyNum1.BtnBackStyle = System.Windows.Forms.BorderStyle.None;
            this.newKeyNum1.BtnForeColor = System.Drawing.Color.FromArgb(81, 51, 51);
            this.newKeyNum1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.newKeyNum1.Location = new System.Drawing.Point(0, 0);
            this.newKeyNum1.Margin = new System.Windows.Forms.Padding(0);
            this.newKeyNum1.Name = "newKeyNum1";
            this.newKeyNum1.PanBackStyle = System.Windows.Forms.BorderStyle.None;
            this.newKeyNum1.Size = new System.Drawing.Size(347, 278);
            this.newKeyNum1.TabIndex = 3;
            // 
            // InputRetailPrice
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(242, 249, 255);
            this.ClientSize = new System.Drawing.Size(349, 506);
            this.Name = "InputRetailPrice";
            this.ShowInTaskbar = false;
            this.Text = "输入数量";
            this.Load += new System.EventHandler(this.InputQuantity_Load);
            this.panel7.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
