/*
 * Exposes the Windows kernel32 Beep function, which takes a frequency in hertz and a duration in
 * milliseconds.
 */
using System.Runtime.InteropServices;

using Quanerel.Core;
using BravoVo.App_Code;

namespace BravoVo.RetailPos
{
    /// <summary>
    /// 调用蜂鸣器
    /// </summary>
    public class SysBuzzer
    {
        [DllImport("kernel32.dll")]
        public static extern int Beep(int dw, int du);
    }
}
