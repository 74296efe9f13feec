/*
 * Asks for a stored-value card password and closes with OK only when the trimmed input equals the
 * password passed to the constructor. Enter and Esc are routed to the OK and close buttons.
 */
using BravoVo.FuctionForm;
using System;
using System.Windows.Forms;

namespace BravoVo
{
    public partial class ValidateSnPwd : Pageborder
    {
        private string vipPassWord = string.Empty;
        public ValidateSnPwd(string Pwd)
            : base()
        {
            InitializeComponent();
            this.vipPassWord = Pwd;
        }


        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            const int WM_KEYDOWN = 0x100;
            const int WM_SYSKEYDOWN = 0x104;

            if ((msg.Msg == WM_KEYDOWN) || (msg.Msg == WM_SYSKEYDOWN))
            {
                switch (keyData)
                {
                    case Keys.Enter:
                        this.InvokeOnClick(this.btn_ok, new EventArgs());
                        break;
                    case Keys.Escape:
                        this.InvokeOnClick(this.btn_close, new EventArgs());
                        break;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void btn_ok_Click(object sender, EventArgs e)
        {
            // The empty check uses the raw text, so input of only spaces passes it and is then
            // compared as an empty string.
            if (txtsnPwd.Text.Equals(""))
            {
                MessageHelper.ShowInfo("请输入储值卡密码。");
                return;
            }
            // Input is trimmed before comparing, e.g. " 1234 " matches a password of "1234"; a
            // mismatch clears the box and keeps the dialog open.
            if (txtsnPwd.Text.Trim() != vipPassWord)
            {
                MessageHelper.ShowError("密码错误。");
                txtsnPwd.Text = "";
                return;
            }
            else
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void btn_close_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
