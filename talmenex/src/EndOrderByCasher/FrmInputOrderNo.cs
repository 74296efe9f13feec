/*
 * Shows a borderless dialog where a cashier types a merchant order number, by keyboard or an
 * on-screen keypad, and hands it back through strOrderNo. Keypad labels feed txt_info by sending
 * keystrokes. Return or the confirm label runs FunOk, and Escape or the return label runs FunCan;
 * each of these closes the form when it finishes. On showing, the form brings itself forward and
 * clicks its own title strip before focusing the text box. The title strip and body drag the form,
 * using the offset that mouse-down stores in mPoint.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace talmenex.EndOrderByCasher
{
    public partial class FrmInputOrderNo : Form
    {
        /// <summary>
        /// Offset of the press inside the control under the mouse, in its client coordinates.
        /// MouseDown sets it before MouseMove reads it, so the form does not jump.
        /// </summary>
        private Point mPoint = new Point();

        /// <summary>
        /// The opener reads this after the form closes: "" unless FunOk accepted the text.
        /// </summary>
        public string strOrderNo { set; get; }

        protected const int MOUSEEVENTF_MOVE = 0x0001;      //移动鼠标         
        protected const int MOUSEEVENTF_LEFTDOWN = 0x0002;  //模拟鼠标左键按下         
        protected const int MOUSEEVENTF_LEFTUP = 0x0004;    //模拟鼠标左键抬起         
        protected const int MOUSEEVENTF_RIGHTDOWN = 0x0008; //模拟鼠标右键按下         
        protected const int MOUSEEVENTF_RIGHTUP = 0x0010;   //模拟鼠标右键抬起         
        protected const int MOUSEEVENTF_MIDDLEDOWN = 0x0020;//模拟鼠标中键按下         
        protected const int MOUSEEVENTF_MIDDLEUP = 0x0040;  //模拟鼠标中键抬起         
        protected const int MOUSEEVENTF_ABSOLUTE = 0x8000;  //标示是否采用绝对坐标         

        public FrmInputOrderNo()
        {
            InitializeComponent();

            // Reading Handle creates the window handle here, before the form is shown, so both
            // calls have a window to act on.
            SetForeform(this.Handle);
            this.Activate();
            strOrderNo = "";
            this.Shown += FrmInputOrderNo_Shown;
            this.KeyDown += FrmInputOrderNo_KeyDown;
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FrmInputOrderNo_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FrmInputOrderNo_MouseMove);
            // Keys go to the focused text box rather than the form, so Escape and Return need this
            // handler as well as the form's one.
            this.txt_info.KeyDown += Txt_info_KeyDown;
        }

        public void SetForeform(IntPtr hWnd)
        {
            SetForegroundWindow(hWnd);
            SetFocus(hWnd);
        }

        private void Txt_info_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                FunCan();
            }
            if (e.KeyCode == Keys.Return)
            {
                FunOk();
            }
        }

        private void FrmInputOrderNo_Shown(object sender, EventArgs e)
        {
            // For this top-level form Location is in screen coordinates, so with no border the
            // click lands inside the title panel. Its MouseDown then sets mPoint to (10, 20).
            SetMouseClick(this.Location.X + 10, this.Location.Y + 20);
            this.txt_info.Focus();
        }


        private void lab_Click(object sender, EventArgs e)
        {
            // Each digit key's Tag is its digit and keyback's is "backspace"; a label with no Tag
            // sends nothing.
            String strVal = (sender as Label).Tag?.ToString();
            if (!String.IsNullOrEmpty(strVal))
            {
                if (!this.txt_info.Focused)
                {
                    this.txt_info.Focus();
                }
                // SendKeys targets the focused control, hence the focus step. Braces make the tag
                // one key: "{7}" types 7, and "{backspace}" presses Backspace.
                SendKeys.SendWait("{" + strVal + "}");
            }
        }

        /// <summary>
        /// 按键处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FrmInputOrderNo_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                FunCan();
            }
            if (e.KeyCode == Keys.Return)
            {
                FunOk();
            }
        }

        [DllImport("user32.dll", EntryPoint = "EnableWindow", CharSet = CharSet.Auto)]
        public static extern int EnableWindow(IntPtr hwnd, bool bEnable);

        [DllImport("user32.dll", EntryPoint = "FindWindowA")]
        public static extern IntPtr FindWindowA(string lp1, string lp2);

        [DllImport("user32.dll", EntryPoint = "ShowWindow")]
        public static extern IntPtr ShowWindow(IntPtr hWnd, int _value);

        [DllImport("user32.dll", EntryPoint = "FindWindowEx")]
        public static extern IntPtr FindWindowEx(IntPtr hWnd1, IntPtr hWnd2, string
           lpsz1, string lpsz2);

        [DllImport("user32", EntryPoint = "SetForegroundWindow", CharSet = CharSet.Auto)]
        //强制窗体到前台
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32", CharSet = CharSet.Auto)]
        //激活指定窗口
        public static extern bool SetActiveWindow(IntPtr hWnd);

        [DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        private static extern IntPtr GetForegroundWindow();

        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SetFocus")]
        private static extern IntPtr SetFocus(IntPtr hWnd);

        //移动或者点一次鼠标         
        [DllImport("user32.dll")]
        protected static extern int mouse_event(int dwFlags, int dx, int dy, int cButtons, int dwExtraInfo);
        //移动鼠标到x，y所在位置         
        [System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "SetCursorPos")]
        protected static extern bool SetCursorPos(int x, int y);

        private void FunCan()
        {
            // A cancelled dialog reports an empty order number even after text was typed.
            strOrderNo = "";
            this.Close();
        }
        private void FunOk()
        {
            String strOpt = this.txt_info.Text;
            if (String.IsNullOrEmpty(strOpt.Trim()))
            {
                txtTip.Text = "请输入商户订单号...";
                return;
            }

            // Length is measured on the untrimmed text, which is also what gets stored. For
            // example, "123456789" (9 characters) shows the tip and keeps the form open, while
            // "1234567890" is accepted.
            if (strOpt.Length < 10)
            {
                txtTip.Text = "商户订单号长度至少为10位...";
                return;
            }

            strOrderNo = strOpt;
            this.Close();
        }

        private void labclear_Click(object sender, EventArgs e)
        {
            this.txt_info.Clear();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            FunOk();
        }

        private void btnEsc_Click(object sender, EventArgs e)
        {
            FunCan();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // With no system border, a 1 px grey frame is drawn along the four edges; Width - 1
            // and Height - 1 are the last pixel column and row.
            Pen pen = new Pen(ColorTranslator.FromHtml("#C0C0C0"), 1);
            e.Graphics.DrawLine(pen, new Point(0, 0), new Point(this.Width - 1, 0));

            e.Graphics.DrawLine(pen, new Point(0, 0), new Point(0, this.Height - 1));

            e.Graphics.DrawLine(pen, new Point(this.Width - 1, 0), new Point(this.Width - 1, this.Height - 1));

            e.Graphics.DrawLine(pen, new Point(0, this.Height - 1), new Point(this.Width - 1, this.Height - 1));
            base.OnPaint(e);
        }
        /// <summary>
        /// 鼠标移动移动窗体
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FrmInputOrderNo_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Subtracting the press offset keeps the grabbed point under the cursor. A press
                // at (100, 30) with the cursor now at screen (600, 400) puts the form at (500,
                // 370).
                Point currentScreenPos = Control.MousePosition;
                currentScreenPos.Offset(-mPoint.X, -mPoint.Y);
                this.Location = currentScreenPos;
            }
        }

        private void FrmInputOrderNo_MouseDown(object sender, MouseEventArgs e)
        {
            mPoint.X = e.X;
            mPoint.Y = e.Y;
        }

        private void btnhelp_Click(object sender, EventArgs e)
        {
            // Opens the help document from the startup folder; when the file is absent the click
            // does nothing.
            string baseDic = Application.StartupPath + "\\如何获取商户单号_Un.mht";
            if (System.IO.File.Exists(baseDic))
            {
                System.Diagnostics.Process.Start(baseDic);
            }
        }

        /// <summary>
        /// Moves the cursor to screen point (x, y), calls Km_PayLoading.SleepEx(200), then sends a
        /// left press and release. No move flag is set, so the click happens where the cursor sits.
        /// </summary>
        public void SetMouseClick(int x, int y)
        {
            //移动鼠标至 x, y         
            SetCursorPos(x, y);
            Km_PayLoading.SleepEx(200);
            //模拟鼠标左键点击 完成一次鼠标事件，包括键下与松开             
            mouse_event(MOUSEEVENTF_LEFTDOWN, 1, 0, 0, 0);
            mouse_event(MOUSEEVENTF_LEFTUP, 1, 0, 0, 0);
        }
    }
}
