using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace BravoVo.Setting
{
    internal class HotKey
    {
        // 在窗体中注册热键 
        /*[summary]-------------------- 
        将热键的标识注册到指定的窗口。调用DLL文件中的RegisterHotKey
        * [param name="hwnd">要定义热键的窗口的句柄</param> 
        * [param name="hotkey_id">热键标识</param> 
        * [param name="fsModifiers">辅助键</param> 
        * [param name="vk">目标键的标识。</param> 
        *
        * 如果函数成功，则返回值为非零。
        * 如果函数失败，则返回值为零。  
        * -------------------*/
        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool RegisterHotKey(
            IntPtr hWnd,                 // 要定义热键的窗口的句柄 
            int id,                  // 热键标识符 
            KeyModifiers fsModifiers,    // 标定是否在按热键时同时按下了Alt、Ctrl、Shift或Windows键 
            //										0		:	没有 
            //										0X0001	:	Alt
            //										0X0002	:	Ctrl 
            //										0X0004	:	Shift 
            //										0X0008	:	Windows 
            //										0X4000	:	防止当热键重复时又发生
            Keys vk                  // 定义热键的内容，如果为：WM_CHAR，则为：char 类型
            );

        //在窗体中注销热键 
        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool UnregisterHotKey(
            IntPtr hWnd,     //要取消热键的窗口的句柄 
            int id           // 要取消热键的ID 
            );
        /// <summary>
        /// Values match the Win32 modifier bits, so combinations such as Ctrl | Shift can be passed
        /// straight to RegisterHotKey.
        /// </summary>
        [Flags()]
        public enum KeyModifiers
        {
            None = 0,
            Alt = 1,
            Ctrl = 2,
            Shift = 4,
            WindowsKey = 8
        }
    }
}
