// Stand-in for the vendor control library TalleNia_Controls (not in the tree, no package): its Win32 helpers
// (on-screen keyboard key sending, top-most forms).
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace TalleNia_Controls.Win32
{
    /// <summary>
    /// 屏幕键盘的按键发送：把按键送到当前焦点控件（keybd_event；user32 不可用时用 SendKeys）。
    /// </summary>
    public static class Win32Tool
    {
        [DllImport("user32.dll")]
        private static extern void keybd_event(byte bVk, byte bScan, uint dwFlags, UIntPtr dwExtraInfo);

        [DllImport("user32.dll")]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        private const int GWL_EXSTYLE = -20;
        private const int WS_EX_NOACTIVATE = 0x08000000;

        public static void KeybdEvent(Keys key)
        {
            try
            {
                keybd_event((byte)key, 0, 0, UIntPtr.Zero);
                keybd_event((byte)key, 0, 2, UIntPtr.Zero);
            }
            catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException)
            {
                SendKeys.Send(ToSendKeys(key));
            }
        }

        /// <summary>keyId 为按键名（如 "D1"、"NumPad0"、"Decimal"、"Back"），或直接要输入的字符。</summary>
        public static void PostKeybdMessage(string keyId)
        {
            if (string.IsNullOrEmpty(keyId))
            {
                KeybdEvent(Keys.Back);
                return;
            }
            Keys key;
            if (Enum.TryParse(keyId, true, out key))
            {
                KeybdEvent(key);
            }
            else
            {
                SendKeys.Send(keyId);
            }
        }

        /// <summary>让窗口不抢焦点（副屏、推荐窗口）。</summary>
        public static void WindowFromNoActivate(IntPtr handle)
        {
            try
            {
                SetWindowLong(handle, GWL_EXSTYLE, GetWindowLong(handle, GWL_EXSTYLE) | WS_EX_NOACTIVATE);
            }
            catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException)
            {
            }
        }

        private static string ToSendKeys(Keys key)
        {
            if (key >= Keys.D0 && key <= Keys.D9) return ((char)('0' + (key - Keys.D0))).ToString();
            if (key >= Keys.NumPad0 && key <= Keys.NumPad9) return ((char)('0' + (key - Keys.NumPad0))).ToString();
            switch (key)
            {
                case Keys.Back: return "{BACKSPACE}";
                case Keys.Enter: return "{ENTER}";
                case Keys.Decimal: case Keys.OemPeriod: return ".";
                case Keys.Escape: return "{ESC}";
                case Keys.Tab: return "{TAB}";
                default: return key.ToString().Length == 1 ? key.ToString() : "{" + key.ToString().ToUpper() + "}";
            }
        }
    }

    /// <summary>收银时把程序打开的窗口都置顶，结束时取消置顶。</summary>
    public class FormTopMostTool
    {
        public void FormTopMost()
        {
            foreach (Form f in Application.OpenForms) f.TopMost = true;
        }

        public void StopFormTopMost()
        {
            foreach (Form f in Application.OpenForms) f.TopMost = false;
        }
    }
}
