/*
 * Shows a product's barcode, name, old retail price and five old member prices, with editable
 * boxes for the new prices, all taken from the PriceAdjustItemInfo given to the constructor. The
 * constructor stores its inputs and wires the on-screen keypad. Load then copies the values into
 * the controls. The OK and Close buttons, the keypad and the Enter and Esc keys all route to the
 * same two click handlers, which set DialogResult. Confirming parses the six boxes and, only if
 * none is negative, writes them into NewItemInfo.
 */
using System;
using System.Windows.Forms;
using BravoVo.UserControls;
using DorraVik;
using Quanerel.Core;
using BravoVo.FuctionForm;
using JalnoVo;

namespace BravoVo.SheetInfo
{
    public partial class Sheet_PriceAdjustInfoInPut : Pageborder
    {
        public PriceAdjustItemInfo NewItemInfo
        {
            get;

            set;

        }

        public string _itemBarcode { get; set; }

        public string _itemName { get; set; }

        public Sheet_PriceAdjustInfoInPut(string ItemBarcode, string ItemName, PriceAdjustItemInfo item)
        {
            InitializeComponent();
            // Only the retail price box gets the character filter; the five member price boxes
            // accept any typed character.
            this.txtNewRetailPrice.textBox.KeyPress += new KeyPressEventHandler(textBox_KeyPress);
            // The clear key sends End, then Shift+Home, then Delete to the focused control, which
            // selects its whole line from the end back to the start and removes it.
            payBoard.setClearAction(() =>
            {
                SendKeys.SendWait("{END}");
                SendKeys.SendWait("+{HOME}");
                SendKeys.SendWait("{DEL}");
            });
            payBoard.setEnterAction(() =>
            {
                this.BtnOk_Click(this.BtnOk, null);
            });
            payBoard.setCloseAction(() =>
            {
                this.BtnClose_Click(this.BtnClose, null);
            });
              NewItemInfo = item;

            _itemBarcode = ItemBarcode;

            _itemName = ItemName;
        }

        /// <summary>
        /// Marks every key as handled, then re-allows digits 0-9 (codes 48 to 57), backspace (8)
        /// and '.'. Typing 'a' stays blocked, but a second '.' is not rejected here.
        /// </summary>
        private void textBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;

            if (e.KeyChar >= 48 && e.KeyChar <= 57)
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

        private void Sheet_PriceAdjustInfoInPut_Load(object sender, EventArgs e)
        {
            lblBarcode.Text = _itemBarcode;

            lblItemName.Text = _itemName;
            // "f3" always shows three decimals, so 12.5 is shown as "12.500".
            lblOldRetailPrice.Text = NewItemInfo.OldRetailPrice.ToString("f3");
            lblOldVipPrice.Text = NewItemInfo.OldVipPrice.ToString("f3");
            lblOldVipPrice2.Text = NewItemInfo.OldVipPrice2.ToString("f3");
            lblOldVipPrice3.Text = NewItemInfo.OldVipPrice3.ToString("f3");
            lblOldVipPrice4.Text = NewItemInfo.OldVipPrice4.ToString("f3");
            lblOldVipPrice5.Text = NewItemInfo.OldVipPrice5.ToString("f3");

            txtNewRetailPrice.Text =  NewItemInfo.NewRetailPrice.ToString("f3");
            txtNewVipPrice.Text = NewItemInfo.NewVipPrice.ToString("f3");
            txtNewVipPrice2.Text = NewItemInfo.NewVipPrice2.ToString("f3");
            txtNewVipPrice3.Text = NewItemInfo.NewVipPrice3.ToString("f3");
            txtNewVipPrice4.Text = NewItemInfo.NewVipPrice4.ToString("f3");
            txtNewVipPrice5.Text = NewItemInfo.NewVipPrice5.ToString("f3");
            // Focusing and then selecting all lets the first keystroke replace the whole
            // pre-filled retail price.
            txtNewRetailPrice.Focus();

            txtNewRetailPrice.SelectAll();
        }

        private void BtnClose_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        private void BtnOk_Click(object sender, EventArgs e)
        {
            bool ret = Ok();
            // When validation fails, the dialog stays open and DialogResult is left unchanged.
            if (ret == false) return;
            this.DialogResult = DialogResult.OK;
        }

        private bool Ok()
        {
            double txtNewRetailPriceNum = BaseUtil.VarToFloat(txtNewRetailPrice.Text, 3);

            double txtNewVipPriceNum = BaseUtil.VarToFloat(txtNewVipPrice.Text, 3);

            double txtNewVipPrice2Num = BaseUtil.VarToFloat(txtNewVipPrice2.Text, 3);

            double txtNewVipPrice3Num = BaseUtil.VarToFloat(txtNewVipPrice3.Text, 3);

            double txtNewVipPrice4Num = BaseUtil.VarToFloat(txtNewVipPrice4.Text, 3);
            double txtNewVipPrice5Num = BaseUtil.VarToFloat(txtNewVipPrice5.Text, 3);
            // All six values are checked before any is stored, so a rejected entry leaves every
            // price in NewItemInfo as it was.
            if (txtNewRetailPriceNum < 0 || txtNewVipPriceNum < 0 || txtNewVipPrice2Num < 0 || txtNewVipPrice3Num < 0 || txtNewVipPrice4Num < 0 || txtNewVipPrice5Num < 0)
            {
                MessageHelper.ShowInfo("价格不能小于0", null);
                return false;
            }
            NewItemInfo.NewRetailPrice = txtNewRetailPriceNum;
            NewItemInfo.NewVipPrice = txtNewVipPriceNum;

            NewItemInfo.NewVipPrice2 = txtNewVipPrice2Num;

            NewItemInfo.NewVipPrice3 = txtNewVipPrice3Num;

            NewItemInfo.NewVipPrice4 = txtNewVipPrice4Num;

            NewItemInfo.NewVipPrice5 = txtNewVipPrice5Num;
            return true;
        }

        /// <summary>
        /// ProcessCmdKey runs before the focused text box sees the key, so Enter and Esc confirm or
        /// close even while typing. Returning true keeps the key from reaching the control.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Escape)
            {
                BtnClose_Click(this.BtnClose, null);
                return true;
            }
            else if (keyData == Keys.Enter)
            {
                BtnOk_Click(BtnOk, null);
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
