/*
 * Mirrors the CryptoAPI name blob: a byte count and a pointer to those bytes.
 */
using System;

namespace talmenex.Km_UnionPayAll
{
    public struct CERT_NAME_BLOB
    {
        public int cbData;
        public IntPtr pbData;
    }
}
