/*
 * Shows a modal dialog for editing a unit price and a total amount. The constructor writes the two
 * starting values into the text boxes, and the Load handler puts focus in the price box. Both
 * boxes share one KeyPress filter that allows only digits, the decimal point and Backspace, and
 * one Enter handler and one Click handler. Confirming from the price box only moves focus to the
 * amount box. Confirming from the amount box parses each non-empty box, checks it against
 * 0–999999.99, stores it in the matching field and closes with OK. Escape and CloseForm close with
 * Cancel.
 */
#region using

using Quanerel.Core;
using System;
using System.Windows.Forms;

#endregion using

namespace BravoVo
{
    /// <summary>
    /// 改价
    /// </summary>
    public partial class ChangePrice : BravoVo.BaseInputForm
    {
        /// <summary>
        /// Parsed unit price, assigned only in OK, so it stays 0 until a confirm parses a non-empty
        /// price box.
        /// </summary>
        private double priceValue;

        public double PriceValue
        {
            get { return priceValue; }
            set { priceValue = value; }
        }
        /// <summary>
        /// Parsed amount, assigned only in OK, following the same rule as priceValue.
        /// </summary>
        private double sumPriceValue;

        public double SumPriceValue
        {
            get { return sumPriceValue; }
            set { sumPriceValue = value; }
        }
        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="priceValue"></param>
        /// <param name="sumPriceValue"></param>
        public ChangePrice(double priceValue, double sumPriceValue)
        {
            InitializeComponent();
            // The arguments only fill the text boxes; the backing fields are not set here.
            this.txtPrice.Text = priceValue.ToString();
            this.txtSumPrice.Text = sumPriceValue.ToString();
        }
        /// <summary>
        /// WinForm加载事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void InputQuantity_Load(object sender, EventArgs e)
        {
            // Focuses the price box with its text selected, so typing replaces the old value.
            txtPrice.FocusAndSelectAll();
        }
        /// <summary>
        /// 取消事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void labClose_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
        /// <summary>
        /// 清除(清除当前焦点文本框的值)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void labClear_Click(object sender, EventArgs e)
        {
            // The two checks are independent, and only the focused box is cleared; if neither box
            // has focus, nothing changes.
            if (txtPrice.Focused)
            {
                txtPrice.Text = "";
            }
            if (txtSumPrice.Focused)
            {
                txtSumPrice.Text = "";
            }
        }
        /// <summary>
        /// 确定
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void labEnd_Click(object sender, EventArgs e)
        {
            OK();
        }
        /// <summary>
        /// 确定
        /// </summary>
        private void OK()
        {
            // Confirming takes two steps: from the price box it only moves focus, and a second
            // confirm from the amount box validates and closes.
            if (txtPrice.Focused) { txtSumPrice.Focus(); return; }
            // An empty or whitespace-only price is not parsed, so priceValue keeps its earlier
            // value and the dialog can still close with OK.
            if (txtPrice.Text.Trim() != "")
            {
                try
                {
                    priceValue = BaseUtil.VarToFloat(txtPrice.Text);
                    // The bounds are inclusive: 0 and 999999.99 pass, while -0.01 or 1000000
                    // reselect the box and keep the dialog open.
                    if (priceValue < 0 || priceValue > 999999.99)
                    {
                        txtPrice.FocusAndSelectAll();
                        MessageHelper.ShowInfo("请输入有效的单价（0-999999.99）。");
                        return;
                    }

                }
                catch (Exception)
                {
                    txtPrice.FocusAndSelectAll();
                    MessageHelper.ShowInfo("单价输入有误,请重新输入。");
                    return;
                }
            }

            // The amount is checked only after the price has passed, so an invalid price stops the
            // method before this point.
            if (txtSumPrice.Text.Trim() != "")
            {
                try
                {
                    sumPriceValue = BaseUtil.VarToFloat(this.txtSumPrice.Text);
                    if (sumPriceValue < 0 || sumPriceValue > 999999.99)
                    {
                        txtSumPrice.FocusAndSelectAll();
                        MessageHelper.ShowInfo("请输入有效的金额（0-999999.99）。");
                        return;
                    }

                }
                catch (Exception e)//金额输入有误,请重新输入。
                {
                    Console.WriteLine(e.Message);
                    txtSumPrice.FocusAndSelectAll();
                    MessageHelper.ShowInfo("金额输入有误,请重新输入。");
                    return;
                }
            }

            // Reached only when every non-empty box parsed and fell within range.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
        /// <summary>
        /// 文本框输入验证
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtPrice_KeyPress(object sender, KeyPressEventArgs e)
        {
            // 禁用该输入
            e.Handled = true;
            //  0-9
            if (e.KeyChar >= 48 && e.KeyChar <= 57)
                e.Handled = false;
            // Backspace
            if (e.KeyChar == 8)
                e.Handled = false;
            //小数点
            if (e.KeyChar == 46)
                e.Handled = false;
        }
        /// <summary>
        /// 关闭窗口
        /// </summary>
        protected override void CloseForm()
        {
            // Sends base-class close requests through the cancel path, so the caller gets
            // DialogResult.Cancel.
            labClose_Click(null, null);
        }
        /// <summary>
        /// ESC退出
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="keyData"></param>
        /// <returns></returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            const int WM_KEYDOWN = 0x100;
            const int WM_SYSKEYDOWN = 0x104;
            if ((msg.Msg == WM_KEYDOWN) || (msg.Msg == WM_SYSKEYDOWN))
            {
                switch (keyData)
                {
                    case Keys.Escape:
                        // Escape closes with Cancel, and the key is still passed on to the base
                        // handler below.
                        this.DialogResult = DialogResult.Cancel;
                        this.Close();
                        break;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
        /// <summary>
        /// 回车直接确定
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtPrice_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // Enter confirms only when both boxes hold text. For example, price "12" with an
                // empty amount does nothing, while whitespace-only text counts as filled.
                if (!txtPrice.Text.Equals("") && !txtSumPrice.Text.Equals(""))
                {
                    OK();
                }
            }
        }
        /// <summary>
        /// Shared by both boxes; it casts the sender and selects all of its text on each click.
        /// </summary>
        private void txtSumPrice_Click(object sender, EventArgs e)
        {
            (sender as BravoVo.UserControls.TextBox.TextBoxFall).FocusAndSelectAll();
        }
    }
}
