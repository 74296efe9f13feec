/*
 * Modal chooser for how cards are issued: each of three buttons, or F1/F2/F3, sets CardCategory
 * and closes with OK, while Esc or the exit button closes without setting it. The F1 and F2 paths
 * first open FrmOpenIC_TypeSelected1 with the same number as the category (3 or 2). They copy its
 * VipCls into CardType only when that dialog returns OK. The F3 path sets category "1" and leaves
 * CardType untouched. Callers read both properties after ShowDialog returns OK.
 */
using System;
using System.Windows.Forms;

namespace BravoVo.VipManage
{
    public partial class FrmOpenIC_TypeSelected : FuctionForm.Pageborder
    {
        /// <summary>
        /// Holds "1", "2" or "3" depending on the button used; it stays null if the form is closed
        /// without a choice.
        /// </summary>
        public string CardCategory { get; set; }

        /// <summary>
        /// Set from the child dialog's VipCls on the F1 and F2 paths only.
        /// </summary>
        public string CardType { get; set; }

        public FrmOpenIC_TypeSelected()
        {
            InitializeComponent();
        }

        private void enterCon1_Click(object sender, EventArgs e)
        {
            // If the child dialog is cancelled, this form stays open and neither property changes.
            FrmOpenIC_TypeSelected1 frm1 = new FrmOpenIC_TypeSelected1(3);
            if (frm1.ShowDialog() == DialogResult.OK)
            {
                this.CardCategory = "3";
                this.CardType = frm1.VipCls;
                this.Close();
                this.DialogResult = DialogResult.OK;
            }
        }

        private void enterCon2_Click(object sender, EventArgs e)
        {
            FrmOpenIC_TypeSelected1 frm1 = new FrmOpenIC_TypeSelected1(2);
            if (frm1.ShowDialog() == DialogResult.OK)
            {
                this.CardCategory = "2";
                this.CardType = frm1.VipCls;
                this.Close();
                this.DialogResult = DialogResult.OK;
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        //处理键盘按键
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            //定义键盘系统消息
            const int WM_KEYDOWN = 0x100;
            const int WM_SYSKEYDOWN = 0x104;
            // Only key-down messages trigger the shortcuts, so a key release does not fire a
            // button twice.
            if ((msg.Msg == WM_KEYDOWN) || (msg.Msg == WM_SYSKEYDOWN))
            {
                switch (keyData)
                {
                    case Keys.Escape:
                        btnClose_Click(btnClose, null);
                        break;

                    case Keys.F3:
                        enterCon3_Click(this.enterCon3, null);
                        break;

                    case Keys.F2:
                        enterCon2_Click(this.enterCon2, null);
                        break;

                    case Keys.F1:
                        this.enterCon1_Click(this.enterCon1, null);
                        break;
                }
            }
            // The key is still passed to the base handler after the matching action runs.
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void enterCon3_Click(object sender, EventArgs e)
        {
            // No card class is asked for here, so CardType keeps whatever value it already had.
            this.CardCategory = "1";
            this.Close();
            this.DialogResult = DialogResult.OK;
        }

    }
}
