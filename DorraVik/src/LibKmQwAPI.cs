/*
 * Declares P/Invoke entry points into the native KmqwComm library: opening, testing and closing a
 * port, sending data with or without waiting for a reply, registering window-message
 * notifications, and copying or freeing native buffers. No CharSet is set, so string arguments use
 * the default ANSI marshaling.
 */
using System;

namespace DorraVik
{
    /// <summary>
    /// KmqwComm串口通讯LIB库
    /// </summary>
    public static class LibKmQwAPI
    {
        [System.Runtime.InteropServices.DllImport("KmqwComm",EntryPoint = "QW_OpenCom")]
        public static extern int QW_OpenCom(string port);

        [System.Runtime.InteropServices.DllImport("KmqwComm", EntryPoint = "QW_CloseCom")]
        public static extern int QW_CloseCom();

        [System.Runtime.InteropServices.DllImport("KmqwComm", EntryPoint = "QW_AsynWriteData")]
        public static extern int QW_AsynWriteData(string szIn);

        /// <summary>
        /// The native side hands back pszOut and lLength by reference; that IntPtr addresses
        /// unmanaged memory the garbage collector never reclaims.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("KmqwComm", EntryPoint = "QW_WriteDataAndWaitRes")]
        public static extern int QW_WriteDataAndWaitRes(string szIn, ref IntPtr pszOut, ref int lLength, int nTimeout);

        [System.Runtime.InteropServices.DllImport("KmqwComm", EntryPoint = "RegisterNotify")]
        public static extern int RegisterNotify(string szCmd, IntPtr HWND, int uMsg);

        [System.Runtime.InteropServices.DllImport("KmqwComm", EntryPoint = "UnRegisterNotify")]
        public static extern int UnRegisterNotify(string szCmd);

        /// <summary>
        /// Because szDest is ref byte, callers pass the first element of a byte array, with
        /// lDestSize by reference.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("KmqwComm", EntryPoint = "QW_StringCopy")]
        public static extern int QW_StringCopy(ref byte szDest, ref int lDestSize, IntPtr szSource, int lSourceSize);

        [System.Runtime.InteropServices.DllImport("KmqwComm", EntryPoint = "QW_FreeData")]
        public static extern int QW_FreeData(IntPtr pData);

        /// <summary>
        /// Unlike QW_WriteDataAndWaitRes, the output here is declared as ref long, not ref IntPtr.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("KmqwComm", EntryPoint = "QW_TestCom")]
        public static extern int QW_TestCom(string port, string szIn, ref long pszOut, ref int lLength);
   }
}
