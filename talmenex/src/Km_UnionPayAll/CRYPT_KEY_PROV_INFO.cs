/*
 * Mirrors the CryptoAPI record naming a key container and provider, with both names marshalled as
 * null-terminated UTF-16 strings.
 */
using System;
using System.Runtime.InteropServices;

namespace talmenex.Km_UnionPayAll
{
    public struct CRYPT_KEY_PROV_INFO
    {
        [MarshalAs(UnmanagedType.LPWStr)]
        public string pwszContainerName;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string pwszProvName;
        public uint dwProvType;
        public uint dwFlags;
        public uint cProvParam;
        public IntPtr rgProvParam;
        public uint dwKeySpec;
    }
}
