/*
 * Prompts for a stored-value card password in a masked text box and hands it to the caller through
 * PassWord once the dialog closes with OK.
 */
using Quanerel.Core;
using System;
using System.Windows.Forms;
using DorraVik;
using TalleNia_Controls;

namespace BravoVo
{
    public partial class YSPassword : BravoVo.FuctionForm.Pageborder
    {
        /// <summary>
        /// Returns the entered text with surrounding whitespace trimmed.
        /// </summary>
        public string PassWord
        {
            get { return this.txtsnPwd.Text.Trim(); }
        }

        public YSPassword()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Enter and Esc raise the Click events of the OK and exit buttons, so keyboard and mouse
        /// go through the same handlers. The key is then still passed to the base method.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            const int WM_KEYDOWN = 0x100;//定义键盘按下代码
            const int WM_SYSKEYDOWN = 0x104;//定义系统键盘按下代码

            if ((msg.Msg == WM_KEYDOWN) || (msg.Msg == WM_SYSKEYDOWN))
            {
                switch (keyData)
                {
                    case Keys.Enter:
                        this.InvokeOnClick(btn_ok, null);
                        break;
                    case Keys.Escape:
                        this.InvokeOnClick(btn_close, null);
                        break;
                    default:
                        break;
                }
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// The check uses the untrimmed text, so only a completely empty box shows the prompt and
        /// keeps the dialog open.
        /// </summary>
        private void btn_ok_Click(object sender, EventArgs e)
        {
            if (this.txtsnPwd.Text.Equals(""))
            {
                MessageHelper.ShowInfo("请输入储值卡密码。");
                return;
            }
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btn_close_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
