/*
 * Declares a single export from the native MD5 library, string in, string out.
 */
using System;
using System.Runtime.InteropServices;

namespace DorraVik
{
    public static class MD5API
    {
        [DllImport("MD5")]
        public static extern String MD5_Encrypt(String source);
    }
}
