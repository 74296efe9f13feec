/*
 * Shows a random four-digit code and asks the user to type it back, closing with DialogResult.OK
 * once the typed text matches. The code is made at Load and shown in codePic. CheckCode is reached
 * from Enter in CodeText or from the keypad's end key, and the keypad's clear key wipes the
 * focused text with synthesised keystrokes.
 */
using System;
using System.Windows.Forms;
using TalleNia_Controls.Win32;
using Quanerel.Core;
using BravoVo.App_Code;

namespace BravoVo.RetailPos
{
    /// <summary>
    /// 验证码输入窗体。
    /// </summary>
    public partial class InputCode : Form
    {
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= 0x02000000;
                // The second style bit is added only when the setting string is exactly "true".
                if (_SysSetting.IsXpOr2003 == "true")
                {
                    cp.ExStyle |= 0x00080000;
                }
                return cp;
            }
        }

        /// <summary>
        /// 当前验证码。
        /// </summary>
        string VerifyCode = "";


        /// <summary>
        /// 构造函数。
        /// </summary>
        public InputCode()
        {
            InitializeComponent();
            this.StartPosition = FormStartPosition.CenterScreen;

            numKeyBoard1.labClear.Click += labClear_Click;
            numKeyBoard1.labEnd.Click += labEnd_Click;
        }

        /// <summary>
        /// 窗体Load事件。
        /// </summary>
        private void InputCode_Load(object sender, EventArgs e)
        {
            SendCodeByAuthUser();

            // A one-shot timer moves focus 200 ms later, after the form has finished showing.
            Timer t = new Timer();
            t.Interval = 200;
            t.Tick += delegate { t.Stop(); CodeText.Focus(); };
            t.Start();
        }

        /// <summary>
        /// 清除所有内容。
        /// </summary>
        public void keyClearAction()
        {
            // Sends End, then Shift with Space|MButton (32|4 = 36, the Home key code), then
            // Delete. This selects from the end to the start of whichever control has focus and
            // deletes it.
            Win32Tool.KeybdEvent(Keys.End);
            Win32Tool.KeybdEvent(Keys.Shift | Keys.Space | Keys.MButton);
            Win32Tool.KeybdEvent(Keys.Delete);
        }

        /// <summary>
        /// 清除所有内容。
        /// </summary>
        private void labClear_Click(object sender, EventArgs e)
        {
            Win32Tool.KeybdEvent(Keys.End);
            Win32Tool.KeybdEvent(Keys.Shift | Keys.Space | Keys.MButton);
            Win32Tool.KeybdEvent(Keys.Delete);
        }

        private void labEnd_Click(object sender, EventArgs e)
        {
            CheckCode();
        }

        /// <summary>
        /// 密码框回车按键事件。
        /// </summary>
        private void CodeText_KeyDown(object sender, KeyEventArgs e)
        {
            // A blank entry on Enter is ignored silently, while the keypad end key still reaches
            // CheckCode and shows the prompt.
            if (e.KeyCode == Keys.Enter && !string.IsNullOrEmpty(CodeText.Text.Trim()))
            {
                CheckCode();
            }
        }

        #region 验证
        private void SendCodeByAuthUser()
        {
            System.Random r = new System.Random();
            // Random.Next excludes its upper bound, so the code runs from 1000 to 9998 and always
            // has four digits.
            this.VerifyCode = BaseUtil.VarToStr(r.Next(1000, 9999));
            codePic.Text = this.VerifyCode;
        }

        private void CheckCode()
        {
            string code = CodeText.Text.Trim();
            if (string.IsNullOrEmpty(code))
            {
                MessageHelper.ShowInfo("请输入验证码。");
                return;
            }
            // The trimmed input must match exactly; after a wrong entry the same code stays on
            // screen.
            if (code != this.VerifyCode)
            {
                MessageHelper.ShowInfo("验证码错误，请重新输入！");
                return;
            }

            DialogResult = DialogResult.OK;
            this.Close();
        }
        #endregion

        private void btnBack_Click(object sender, EventArgs e)
        {
            CheckCode();
        }
    }
}
