/*
 * Declares two native km_enc entry points that encrypt and decrypt a string, each returning an int
 * and filling an output pointer and size by reference.
 */
using System;
using System.Runtime.InteropServices;

namespace DorraVik
{
    public static class LibKmEncApi
    {
        //加密
        [DllImport("km_enc")]
        public static extern int EncString(String ls_v, ref IntPtr pOutBuf, ref UInt64 pnOutSize);
        //解密
        [DllImport("km_enc")]
        public static extern int DecString(String ls_xddstr, ref IntPtr pOutBuf1, ref UInt64 pnOutSize1);
    }
}
