/*
 * Edits a free-text sale memo in a modal dialog; the caller reads MemoStr after a DialogResult of
 * OK. Ctrl+Enter, via a hotkey held while the form is active, and the on-screen keyboard's enter
 * key both submit. Esc and the keyboard's close key cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BravoVo.Setting;

namespace BravoVo
{
    public partial class SetSaleMemoForm : Form
    {
        /// <summary>
        /// Set only by SubmitMemo. The constructor's memoStr argument fills the text box but not
        /// this field, so MemoStr stays null after a cancel.
        /// </summary>
        string memoStr;

        public string MemoStr
        {
            get { return memoStr; }
            set { memoStr = value; }
        }
        public SetSaleMemoForm(string memoStr, string title = "")
        {
            InitializeComponent();
            if (title != "")
            {
                this.pageBorder1.labStrText = title;
            }
            this.txtMemo.Text = memoStr;
            this.txtMemo.Focus();
            // Hotkey id 50000 is registered on every activation and removed on deactivation, so
            // Ctrl+Enter reaches this form only while it is in front; WndProc matches the same id.
            this.Activated += (o, args) =>
            {
                HotKey.RegisterHotKey(this.Handle, 50000, HotKey.KeyModifiers.Ctrl, Keys.Return);
            };
            this.Deactivate += (o, args) =>
            {
                HotKey.UnregisterHotKey(this.Handle, 50000);
            };


            this.fullKeyBoard1.eleClearClick += new System.EventHandler(this.fullBoardNum1_eleClearClick);
            this.fullKeyBoard1.elecloseClick += new System.EventHandler(this.fullBoardNum1_elecloseClick);
            this.fullKeyBoard1.eleenterClick += new System.EventHandler(this.fullBoardNum1_eleenterClick);
            this.fullKeyBoard1.eleEnClick += new System.EventHandler(this.fullKeyBoard1_eleEnClick);
            this.fullKeyBoard1.eleNumClick += new System.EventHandler(this.fullKeyBoard1_eleNumClick);
        }
        /// <summary>
        /// 根据是否显示字母键盘，返回文本框坐标位置
        /// </summary>
        /// <param name="isShowLetterBoard"></param>
        /// <returns></returns>
        private Point OnLetterBoardClick(bool isShowLetterBoard)
        {
            // Returns a fixed point: true gives (40, 80), false gives (430, 80).
            if (isShowLetterBoard)
            {
                return new Point(40, 80);
            }
            else
            {
                return new Point(430, 80);
            }
        }
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            const int WM_KEYDOWN = 0x100;
            const int WM_SYSKEYDOWN = 0x104;

            if ((msg.Msg == WM_KEYDOWN) || (msg.Msg == WM_SYSKEYDOWN))
            {
                switch (keyData)
                {
                    case Keys.Escape:
                        // Setting DialogResult ends ShowDialog with Cancel; the key is still
                        // passed on to the base handler afterwards.
                        this.DialogResult = DialogResult.Cancel;
                        this.Close();
                        break;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
        private void SubmitMemo()
        {
            memoStr = txtMemo.Text;
            // Assigning DialogResult closes a form shown with ShowDialog, so no Close call is
            // needed here.
            this.DialogResult = DialogResult.OK;
        }

        protected override void WndProc(ref System.Windows.Forms.Message message)
        {
            const int WM_HOTKEY = 0x0312;
            switch (message.Msg)
            {
                case WM_HOTKEY:
                    // WParam carries the id given to RegisterHotKey, so only id 50000 submits;
                    // every message is still passed on to the base WndProc.
                    switch (message.WParam.ToInt32())
                    {
                        case 50000:
                            //Ctrl + Enter
                            SubmitMemo();
                            break;
                    }
                    break;
            }

            base.WndProc(ref message);
        }

        private void txtMemo_KeyDown(object sender, KeyEventArgs e)
        {
        }
        #region 键盘和数字盘的方法
        private void fullBoardNum1_eleClearClick(object sender, EventArgs e)
        {
            // Clears only the text box; memoStr is unchanged until the next submit.
            this.txtMemo.Text = "";
        }
        private void fullBoardNum1_elecloseClick(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
        private void fullBoardNum1_eleenterClick(object sender, EventArgs e)
        {
            this.SubmitMemo();
        }
        private void fullKeyBoard1_eleNumClick(object sender, EventArgs e)
        {
        }
        private void fullKeyBoard1_eleEnClick(object sender, EventArgs e)
        {
        }
        #endregion
    }
}
