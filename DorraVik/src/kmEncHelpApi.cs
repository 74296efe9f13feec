/*
 * Declares km_enc.dll exports for signing and decrypting strings. Each transform returns an Int64
 * status and fills an unmanaged output pointer and its size through out parameters. FreeMemory is
 * declared alongside for releasing native data.
 */
using System;
using System.Runtime.InteropServices;

namespace DorraVik
{
    /// <summary>
    /// 签名加解密API调用
    /// </summary>
    public static class kmEncHelpApi
    {
        /// <summary>
        /// 加签名
        /// </summary>
        [DllImport("km_enc.dll")]
        public static extern Int64 EncString(String szIn, out IntPtr pOutBuf, out UInt32 pnOutSize);

        /// <summary>
        /// Shares EncString's signature exactly, so callers marshal both the same way.
        /// </summary>
        [DllImport("km_enc.dll")]
        public static extern Int64 EncString3(String szIn, out IntPtr pOutBuf, out UInt32 pnOutSize);

        /// <summary>
        /// 解密运算
        /// </summary>
        [DllImport("km_enc.dll")]
        public static extern Int64 DecString(String szIn, out IntPtr pOutBuf, out UInt32 pnOutSize);

        /// <summary>
        /// Shares DecString's signature, so outputs are handled identically.
        /// </summary>
        [DllImport("km_enc.dll")]
        public static extern Int64 DecString2(String szIn, out IntPtr pOutBuf, out UInt32 pnOutSize);

        /// <summary>
        /// 释放数据
        /// </summary>
        [DllImport("km_enc.dll")]
        public static extern Int64 FreeMemory(IntPtr pData);
    }
}
