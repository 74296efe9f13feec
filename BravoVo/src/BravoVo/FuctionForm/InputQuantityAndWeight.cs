/*
 * A quantity-and-weight entry dialog: Load copies the caller's InputQtyValue and InputWeightValue
 * into the two text boxes, and the keypress filters limit typing to digits, '.' and backspace.
 * OK() trims and range-checks both values and closes with DialogResult.OK only when both pass. The
 * on-screen keyboard's enter key calls OK(). Enter in a non-empty box also calls OK(), and close
 * or Escape end with DialogResult.Cancel. After an OK result, the two properties hold the trimmed
 * text the user confirmed.
 */
using BravoVo.UserControls.RetailPos;
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Quanerel.Core;



namespace BravoVo.FuctionForm
{
    public partial class InputQuantityAndWeight : Pageborder
    {
        /// <summary>
        /// Backed by a private field so a caller can set the starting text before showing the form
        /// and read the accepted text afterwards.
        /// </summary>
        public string InputQtyValue { get { return quantity; } set { quantity = value; } }
        public string InputWeightValue { get { return weight; } set { weight = value; } }
        /// <summary>
        /// When this is "0" and the Retail_Item_DecimalSale setting is not "1", OK() rejects a
        /// quantity containing '.'.
        /// </summary>
        public string valuationFlag="";
        private string quantity = "";
        private string weight = "";

        public InputQuantityAndWeight()
        {
            InitializeComponent();
            txtQty.Focus();
            // Routes the keyboard's clear, close and enter keys to this form's handlers.
            keyBoard1.setClearAction(labClear);
            keyBoard1.setCloseAction(labClose);
            keyBoard1.setEnterAction(labEnd);
        }
        private void InputQuantityAndWeight_Load(object sender, EventArgs e)
        {
            txtQty.Focus();
            // The boxes are filled here rather than in the constructor, so values the caller set
            // after construction are shown.
            txtWeight.Text = InputWeightValue;
            txtQty.Text = InputQtyValue;

            txtQty.Select();
            txtQty.SelectAll();
        }
        private void labClose()
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
        private void labClear()
        {
            // Only the box that has focus is emptied; if neither has focus, nothing changes.
            if(txtQty.Focused)
            {
                this.txtQty.Text = "";
            }
            if(txtWeight.Focused)
            {
                txtWeight.Text = "";
            }
        }
        private void labEnd()
        {
            OK();
        }
        private void txtQty_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter && !txtQty.Text.Equals(""))
            {
                OK();
            }
        }
        private void OK()
        {
            InputQtyValue = txtQty.Text.Trim();
            InputWeightValue = txtWeight.Text.Trim();
            // Quantity must parse and lie in 0–9999 inclusive; an empty quantity stops here before
            // weight is checked.
            if (InputQtyValue != "")
            {
                double tempQty = 0;
                try
                {
                    tempQty = BaseUtil.VarToFloat(InputQtyValue);
                }
                catch
                {
                    MessageHelper.ShowInfo("件数输入的格式不正确。");
                    txtQty.SelectAll();
                    return;
                }
                // Example: "1.5" with valuationFlag "0" and the setting "0" is rejected, while
                // "1.5" with the setting "1" passes on to the range check.
                if (InputQtyValue.IndexOf('.') >= 0 && valuationFlag == "0" && App_Code.BufferList.GetSysSettingById("Retail_Item_DecimalSale").Value != "1")
                {
                    MessageHelper.ShowInfo("普通或计件商品，只能输入整数。");
                    txtQty.SelectAll();
                    return;
                }
                if (tempQty < 0.0 || tempQty > 9999.0)
                {
                    MessageHelper.ShowInfo("请输入有效的数量（0-9999）。");
                    txtQty.SelectAll();
                    return;
                }       
            }
            else
            {
                MessageHelper.ShowInfo("件数不能为空。");
                return;
            }
            if (InputWeightValue !="")
            {
                double tempWeight = 0;
                try
                {
                    tempWeight = BaseUtil.VarToFloat(InputWeightValue);
                }
                catch
                {
                    MessageHelper.ShowInfo("重量输入的格式不正确。");
                    txtWeight.SelectAll();
                    return;
                }
                // Weight has a lower bound of 0.001, so "0" is rejected even though 0 passes for
                // quantity.
                if (tempWeight < 0.001 || tempWeight > 9999.0)
                {
                    MessageHelper.ShowInfo("请输入有效的重量（0-9999）。");
                    txtWeight.SelectAll();
                    return;
                }
            }
            else
            {
                MessageHelper.ShowInfo("重量不能为空。");
                return;
            }
            // Both checks passed; the properties already hold the trimmed values for the caller.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
        private void txtQty_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Suppress every key by default, then allow only digits, backspace (char 8) and '.';
            // text with several dots can still be typed and is left to OK()'s format check.
            e.Handled = true;
            if (e.KeyChar >= '0' && e.KeyChar <= '9')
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

        private void txtWeight_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter && !txtWeight.Text.Equals(""))
            {
                OK();
            }
        }

        private void txtWeight_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
            if (e.KeyChar >= '0' && e.KeyChar <= '9')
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
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {

            int WM_KEYDOWN = 256;
            int WM_SYSKEYDOWN = 260;
            bool result;
            if (msg.Msg == WM_KEYDOWN || msg.Msg == WM_SYSKEYDOWN)
            {
                Keys keys = keyData;
                // Escape closes with Cancel; base processing still runs afterwards.
                if (keys == Keys.Escape)
                {
                    this.DialogResult = DialogResult.Cancel;
                    this.Close();
                }
            }
            result = base.ProcessCmdKey(ref msg, keyData);
            return result;
        }
    }
}
