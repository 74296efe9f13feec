/*
 * Checks a native encryption helper and a native payment control library before the system may
 * run. The helper file's MD5 must equal a fixed hash. The control's version, exchanged in
 * encrypted form, must be at least a fixed minimum. AntiPlug runs these checks in order, stops at
 * the first failure and fills errmsg. A separate helper returns the running assembly's directory.
 */
using MiraRen;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace DorraVik
{
    public class EvtatixAntiPlugToolBLL
    {
        private static readonly string km_endMd5 = "e1407c6ae215fefab80759a82ece77a9";
        private static readonly string evtatixMinVersion = "2.6.5.7";

        [DllImport("EVTATIXPayControl.dll", EntryPoint = "GetEvtatixCtrlVersion_e", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int GetEvtatixCtrlVersion_e(
            [In] string strIn, [In] int nSize, [Out] IntPtr szOut
        );

        /// <summary>
        /// errmsg is only written on failure; the minimum version is sent encrypted and the
        /// returned version is decrypted before comparison.
        /// </summary>
        public static bool AntiPlug(string km_encfile, ref string errmsg)
        {
            string FilePath = CommonUtilBll.GetMD5HashFromFile(km_encfile);
            // Case is ignored, so upper- and lower-case hex digests both match.
            if (!FilePath.Equals(km_endMd5, StringComparison.CurrentCultureIgnoreCase))
            {
                errmsg = "km_enc.dll被修改，系统无法运行！！！";
                return false;
            }

            string enc_minVerion = EvtatixPayBLL.GetEncString3(evtatixMinVersion);
            if (string.IsNullOrEmpty(enc_minVerion))
            {
                errmsg = "km_enc.dll加密错误，导致系统无法运行1！！！";
                return false;
            }

            //获取享钱控件DLL的版本号
            string enc_xddrtn = GetEvtatixCtrlVersion(enc_minVerion);

            // The wrapper also returns empty on a non-zero native result or an exception, and all
            // of these are reported as a too-old control.
            if (string.IsNullOrEmpty(enc_xddrtn))
            {
                errmsg = $"享钱文件XddPayControl版本过低，请更新到【{evtatixMinVersion}】以上的版本！";
                return false;
            }
            string xddcurVersion = EvtatixPayBLL.GetDecString2(enc_xddrtn);

            if (string.IsNullOrEmpty(xddcurVersion))
            {
                errmsg = $"km_enc.dll无法解密XDDPayControl的版本号，导致系统无法运行！";
                return false;
            }

            var cVersion = Version.Parse(xddcurVersion);
            var minVersion = Version.Parse(evtatixMinVersion);
            if (cVersion < minVersion)
            {
                errmsg = $"享钱文件XddPayControl版本【{xddcurVersion}】过低，请更新到【{evtatixMinVersion}】以上的版本！";
                return false;
            }
            return true;
        }

        private static string GetEvtatixCtrlVersion(string encstring)
        {
            try
            {
                // The buffer size is passed alongside the pointer; a return of 0 means success,
                // and the buffer is read as a null-terminated ANSI string.
                IntPtr thepointer = Marshal.AllocHGlobal(128);

                if (GetEvtatixCtrlVersion_e(encstring, 128, thepointer) == 0)
                {
                    return Marshal.PtrToStringAnsi(thepointer);
                }
            }
            catch (Exception)
            {
                return string.Empty;
            }
            return string.Empty;
        }

        public static string GetDocmentDirectory()
        {
            string path = System.Reflection.Assembly.GetExecutingAssembly().CodeBase;
            path = path.Substring(8, path.Length - 8);    //8是file:///这八个字符
            // The result always ends with a backslash, so callers can append a file name directly.
            return Path.GetDirectoryName(path) + "\\";
        }
    }
}
