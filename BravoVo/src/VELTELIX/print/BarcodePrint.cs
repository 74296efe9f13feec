/*
 * Starts an external price tag printing tool unless a process with its name is already running.
 * The tool's executable path is read from a value under HKEY_LOCAL_MACHINE. Failures at either
 * step are logged and reported as false or as an empty path rather than thrown.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using Quanerel.Core;
using System.Windows.Forms;
using BravoVo;

namespace VELTELIX.print
{
    /// <summary>
    /// 价签打印工具
    /// </summary>
    public class BarcodePrint
    {

        /// <summary>
        /// 打开价签打印工具
        /// </summary>
        public static bool OpenBarcodePrintTool()
        {
            Boolean blnIsOk = false;
            try
            {
                // Matching by process name keeps a second copy from being started while one is
                // already running.
                Process[] processes = Process.GetProcessesByName("km_barcode_print");
                if (processes.Length < 1)//获取注册表中的价签打印工具路径并启动
                {
                    string path = ReadRegPriceTagToolDir();
                    System.Diagnostics.ProcessStartInfo startInfo = new ProcessStartInfo();
                    startInfo.FileName = path;
                    // A fixed argument string is passed every time the tool is started.
                    startInfo.Arguments = "WXCD/CHUDA";
                    startInfo.UseShellExecute = false;
                    System.Diagnostics.Process.Start(startInfo);
                }
                // Success is also reported when the tool was already running and nothing was
                // started.
                blnIsOk = true;
                Share.Log("成功打开价签打印工具！", true);
            }
            catch (Exception esp)
            {
                blnIsOk = false;
                Share.Log("打开价签打印工具失败！" + esp.Message, true);
            }
            return blnIsOk;
        }

        /// <summary>
        /// 读取注册表中的价签路径
        /// </summary>
        public static string ReadRegPriceTagToolDir()
        {
            String dirValue = String.Empty;
            try
            {
                Microsoft.Win32.RegistryKey localMachine = Microsoft.Win32.Registry.LocalMachine;
                // The key is opened read-only. A refused open
                // goes to the catch and yields an empty string.
                Microsoft.Win32.RegistryKey regPriceTagToolDir = localMachine.OpenSubKey("SOFTWARE\\VALLANOR\\PriceTagTool", false);
                if (regPriceTagToolDir != null)
                {
                    // If the value is missing, GetValue returns null and ToString throws. The
                    // catch block then logs the error and returns an empty string.
                    dirValue = regPriceTagToolDir.GetValue("PriceTagToolDir").ToString();
                    regPriceTagToolDir.Close();
                }
                localMachine.Close();
                return dirValue;
            }
            catch (Exception ex)
            {
                Share.Log("读取注册表价签工具路径信息失败！" + ex.Message, true);
                return string.Empty;
            }
        }
    }
}
