using System;
using System.Runtime.InteropServices;

namespace BravoVo.IdentityReaderService.HSFunc
{
    /// <summary>
    /// Bindings for the ID-card reader library (termb.dll) that HSFuncService calls.
    /// </summary>
    public class HSFuncCommon
    {
        [DllImport("termb.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int CVR_InitComm(int Port);

        [DllImport("termb.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int CVR_Authenticate();

        [DllImport("termb.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int CVR_Read_FPContent();

        [DllImport("termb.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int CVR_CloseComm();

        [DllImport("termb.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int GetPeopleIDCode(ref byte strTmp, ref int strLen);
    }
}
