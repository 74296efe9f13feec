using talmenex.Km_UnionPayAll;

namespace talmenex.Helper
{
    /// <summary>
    /// Java (Base64 PKCS#8 / X.509) RSA keys to .NET XML keys, and hex strings: the copies the
    /// providers already have (Km_UnionPaypol, Sign, Config).
    /// </summary>
    public static class PayUtils
    {
        public static string RSAPrivateKeyJava2DotNet(string privateKey)
        {
            return Km_UnionPaypol.RSAPrivateKeyJava2DotNet(privateKey);
        }

        public static string RSAPublicKeyJava2DotNet(string publicKey)
        {
            return Sign.RSAPublicKeyJava2DotNet(publicKey);
        }

        public static byte[] hexString2ByteArray(string hex)
        {
            return Config.HexToBytes(hex);
        }

        public static string byteArray2HexString(byte[] bytes)
        {
            return Km_UnionPaypol.byteToHexStr(bytes);
        }
    }
}
