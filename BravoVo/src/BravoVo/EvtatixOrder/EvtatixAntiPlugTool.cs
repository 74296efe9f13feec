using DorraVik;
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace BravoVo.EvtatixOrder
{
    /// <summary>
    /// Startup check that km_enc.dll matches a fixed MD5 and that EVTATIXPayControl.dll reports a
    /// version of at least evtatixMinVersion.
    /// </summary>
    public class EvtatixAntiPlugTool
    {
        /// <summary>
        /// GetFileMD5 yields uppercase hex, but the comparison ignores case, so this lowercase form
        /// still matches.
        /// </summary>
        private static readonly string km_endMd5 = "e1407c6ae215fefab80759a82ece77a9";

        /// <summary>
        /// Must stay in dotted numeric form because it goes through Version.Parse; it also appears
        /// in the error messages.
        /// </summary>
        private static readonly string evtatixMinVersion = "2.6.5.7";

        [DllImport("km_enc.dll", EntryPoint = "EncString")]
        public static extern long EncString(string szIn, out IntPtr pOutBuf, out uint pnOutSize);

        [DllImport("km_enc.dll", EntryPoint = "DecString")]
        public static extern long DecString(string szIn, out IntPtr pOutBuf, out uint pnOutSize);

        //释放内存
        [DllImport("km_enc.dll", EntryPoint = "FreeMemory")]
        public static extern long FreeMemory(IntPtr pData);

        [DllImport("EVTATIXPayControl.dll", EntryPoint = "GetEvtatixCtrlVersionEx", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int GetEvtatixCtrlVersionEx([In] string strIn, [In] int nSize, [Out] IntPtr szOut);

        [DllImport("EVTATIXPayControl.dll", EntryPoint = "GetEvtatixCtrlVersion_e", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int GetEvtatixCtrlVersion_e([In] string strIn, [In] int nSize, [Out] IntPtr szOut);

        /// <summary>
        /// Runs the checks in order and stops at the first failure, setting errmsg and returning
        /// false; errmsg is left untouched on success. The file hash is checked before any
        /// encryption call.
        /// </summary>
        public static bool AntiPlug(ref string errmsg)
        {
            //1)比较km_enc文件的MD5是否被修改
            string md5 = EvtatixAntiPlugTool.GetFileMD5(EvtatixAntiPlugTool.GetDocmentDirectory() + "km_enc.dll");
            if (!md5.Equals(km_endMd5, StringComparison.CurrentCultureIgnoreCase))
            {
                errmsg = "km_enc.dll被修改，系统无法运行！！！";
                return false;
            }
            //2)加密该版本号
            string encgstring = EvtatixPayBLL.GetEncString3(evtatixMinVersion);
            if (string.IsNullOrEmpty(encgstring))
            {
                errmsg = "km_enc.dll加密错误，导致系统无法运行1！！！";
                return false;
            }
            //3)得到享钱版本号的加密字符串
            string encvString = EvtatixAntiPlugTool.GetEvtatixCtrlVersion(encgstring);
            if (string.IsNullOrEmpty(encvString))
            {
                errmsg = string.Format("享钱文件XddPayControl版本过低，请更新到【{0}】以上的版本！", evtatixMinVersion);
                return false;
            }
            //4)解密享钱版本的加密字符串
            string strvString = EvtatixPayBLL.GetDecString2(encvString);
            if (string.IsNullOrEmpty(strvString))
            {
                errmsg = "km_enc.dll无法解密XDDPayControl的版本号，导致系统无法运行！";
                return false;
            }
            // Version.Parse throws on text that is not 2 to 4 dotted numbers, so a malformed
            // decrypted value surfaces as an exception rather than a false return.
            Version v1 = Version.Parse(strvString);
            Version v2 = Version.Parse(evtatixMinVersion);
            if (v1 < v2)
            {
                errmsg = string.Format("享钱文件XddPayControl版本【{0}】过低，请更新到【{1}】以上的版本！", strvString, evtatixMinVersion);
                return false;
            }
            return true;
        }

        public static string GetDocmentDirectory()
        {
            string uri = System.Reflection.Assembly.GetExecutingAssembly().CodeBase;
            uri = uri.Substring(8, uri.Length - 8);
            // The trailing backslash lets callers append a file name directly.
            return Path.GetDirectoryName(uri) + "\\";
        }

        /// <summary>
        /// Any exception yields an empty string, which callers treat as failure; the native buffer
        /// is freed only after it is copied into a managed string.
        /// </summary>
        private static string GetEncString()
        {
            try
            {
                IntPtr szOut;
                uint sizeout = 0;
                EvtatixAntiPlugTool.EncString(evtatixMinVersion, out szOut, out sizeout);
                string aa = Marshal.PtrToStringAnsi(szOut);
                EvtatixAntiPlugTool.FreeMemory(szOut);
                return aa;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        private static string GetDecString(string enstr)
        {
            try
            {
                IntPtr szOut;
                uint sizeout = 0;
                EvtatixAntiPlugTool.DecString(enstr, out szOut, out sizeout);
                string aa = Marshal.PtrToStringAnsi(szOut);
                EvtatixAntiPlugTool.FreeMemory(szOut);
                return aa;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        private static string GetEvtatixCtrlVersion(string encstring)
        {
            try
            {
                // The same 128 is passed as nSize, so the native side is told the buffer limit.
                IntPtr szOut = Marshal.AllocHGlobal(128);
                int r = EvtatixAntiPlugTool.GetEvtatixCtrlVersion_e(encstring, 128, szOut);
                // Only a zero return counts as success; any other code or an exception gives an
                // empty string, which AntiPlug reports as a control version that is too old.
                if (r == 0)
                {
                    string evtatixCVersion = Marshal.PtrToStringAnsi(szOut);
                    return evtatixCVersion;
                }
            }
            catch (Exception)
            {
                return string.Empty;
            }
            return string.Empty;
        }
        private static string GetFileMD5(string filepath)
        {
            FileStream fs = null;
            string result = string.Empty;
            try
            {
                fs = new FileStream(filepath, FileMode.Open, FileAccess.Read, FileShare.Read);    //打开指定的文件
                // Hashes in 1 MB blocks instead of loading the whole file. A 2.5 MB file gives two
                // 1 MB TransformBlock calls and one 0.5 MB TransformFinalBlock.
                int blockLength = 1024 * 1024;               //定义块大小为1M
                byte[] buffer = new byte[blockLength];
                MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
                md5.Initialize();     //初始化MD5对象
                long length = 0;
                // For an empty file the loop never runs and result stays empty, so the hash
                // comparison fails.
                while (length < fs.Length)
                {
                    long size = (long)blockLength;
                    if ((length + (long)blockLength) > fs.Length)       //判断块大小是否超过文件长度
                    {
                        size = fs.Length - length;
                    }
                    fs.Read(buffer, 0, System.Convert.ToInt32(size));      //以块为单位开读取文件数据
                    // The last block must go through TransformFinalBlock, or md5.Hash is not
                    // available.
                    if ((length + size) < fs.Length)                  //判断是否为最后一块读取
                    {
                        md5.TransformBlock(buffer, 0, System.Convert.ToInt32(size), buffer, 0);    //计算指定块的数据
                    }
                    else
                    {
                        md5.TransformFinalBlock(buffer, 0, System.Convert.ToInt32(size));   //计算最后一快数据
                    }
                    length += blockLength;      //修改当前位置标记
                }
                if (length >= fs.Length)        //判断是否读取结束
                {
                    byte[] hashBytes = md5.Hash;        //获得MD5值的字节数组
                    md5.Clear(); //释放资源
                    StringBuilder sb = new StringBuilder(32);     //定义32位的字符串
                    for (int i = 0; i < hashBytes.Length; i++)
                    {
                        // "X2" gives two uppercase hex digits per byte, so 16 bytes make 32
                        // characters.
                        sb.Append(hashBytes[i].ToString("X2"));
                    }
                    result = sb.ToString();      //将字节数组转换为32位的MD5值
                }
            }
            catch (System.Exception e)       //捕获异常
            {
                throw e;
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();      //释放资源
                    fs.Dispose();
                }
            }
            return result;
        }
    }
}
