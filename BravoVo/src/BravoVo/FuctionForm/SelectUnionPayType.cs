/*
 * A modal dialog where the user picks one of four UnionPay payment types, by clicking the radio
 * buttons or pressing F1–F4. Enter confirms the choice: the chosen type goes into UnionPayType,
 * and for the POS option the trimmed code text goes into allPeoplePayCode. Then DialogResult
 * becomes OK and the form closes. Esc closes the form without setting OK, so callers should read
 * the public fields only after an OK result.
 */
using PriroVex;
using BravoVo.Properties;
using System;
using System.Windows.Forms;
using Factoty_PayUnionPay;

namespace BravoVo.FuctionForm
{
    public partial class SelectUnionPayType : Form
    {
        /// <summary>
        /// Set once in the constructor; only in sale mode does choosing POS show the code entry
        /// box.
        /// </summary>
        private bool IsSale = false;
        public Factoty_PayUnionPay.UnionPayTypeEnum UnionPayType;
        /// <summary>
        /// Stays empty unless the POS option is confirmed.
        /// </summary>
        public string allPeoplePayCode = "";
        public SelectUnionPayType(bool isSale=false)
        {
            InitializeComponent();
            // Checking bank card here means the dialog always opens with one option already
            // selected.
            this.bankCard.Checked = true;
            this.postCode.Visible = false;
            this.PosCodeDesc.Visible = false;
            this.IsSale = isSale;
        }

        private void SelectUnionPayType_Load(object sender, EventArgs e)
        {

        }

        private void btnConfirm_eleClick(object sender, EventArgs e)
        {
            // The radio buttons share panel1, so only one can be checked; when none of the first
            // three is, Pos must be, which maps to AllPeoplePay.
            var type = this.bankCard.Checked ? UnionPayTypeEnum.BankCard : (this.UnionPayBurse.Checked ? UnionPayTypeEnum.SqbPay : (this.MarketingUnion.Checked ? UnionPayTypeEnum.MarketingUnionPay : UnionPayTypeEnum.AllPeoplePay));
            this.UnionPayType = type;
            if(type==UnionPayTypeEnum.AllPeoplePay)
            {
                this.allPeoplePayCode = this.postCode.Text.Trim();
            }
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btnCancel_eleClick(object sender, EventArgs e)
        {
            LogRecorder.AddEventRec("取消选择银联付款方式");
            this.Close();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // These are the Win32 key-down messages; the system variant carries Alt combinations.
            int WM_KEYDOWN = 0x100;
            int WM_SYSKEYDOWN = 0x104;

            if ((msg.Msg == WM_KEYDOWN) || (msg.Msg == WM_SYSKEYDOWN))
            {
                if (keyData == Keys.LWin)
                {
                    return false;
                }

                switch (keyData)
                {
                    case Keys.F1:
                        if (this.bankCard.Checked == false)
                        {
                            this.bankCard.Checked = true;
                        }

                        break;
                    case Keys.F2:
                        if (this.UnionPayBurse.Checked == false)
                        {
                            this.UnionPayBurse.Checked = true;
                        }

                        break;
                    case Keys.F3:
                        if (this.MarketingUnion.Checked == false)
                        {
                            this.MarketingUnion.Checked = true;
                        }

                        break;
                    case Keys.F4:
                        if (this.Pos.Checked == false)
                        {
                            this.Pos.Checked = true;
                        }
                        break;
                    case Keys.Enter:
                        // Both handlers ignore sender and args, so passing nulls is enough.
                        this.btnConfirm_eleClick(null, null);
                        break;
                    case Keys.Escape:
                        this.btnCancel_eleClick(null, null);
                        break;
                }
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void Pos_CheckedChanged(object sender, EventArgs e)
        {
            // The code box is focused right away so the code can be typed without a click.
            this.postCode.Visible = this.Pos.Checked&&IsSale;
            this.PosCodeDesc.Visible = this.Pos.Checked && IsSale;
            if (this.Pos.Checked && IsSale)
            {
                this.postCode.Focus();
            }
        }
    }
}
