// Stand-in for the third-party ApkUtil.dll (an APK manifest reader): only the members that
// MireLioRealize's APPWCFService calls (GetApkInfo, VersionCode). It reads AndroidManifest.xml (Android binary XML) out of the APK.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace ApkUtil
{
    public class ApkInfo
    {
        public string VersionCode { get; set; }
    }

    public class Reader
    {
        private const int ResVersionCode = 0x0101021b;

        public ApkInfo GetApkInfo(string apkPath)
        {
            using (ZipArchive zip = ZipFile.OpenRead(apkPath))
            {
                ZipArchiveEntry entry = zip.GetEntry("AndroidManifest.xml");
                if (entry == null)
                    throw new InvalidDataException("AndroidManifest.xml not found in " + apkPath);
                using (Stream s = entry.Open())
                using (MemoryStream ms = new MemoryStream())
                {
                    s.CopyTo(ms);
                    return ParseManifest(ms.ToArray());
                }
            }
        }

        /// <summary>
        /// Reads the attributes of the first start tag named "manifest" of a binary XML document.
        /// </summary>
        private static ApkInfo ParseManifest(byte[] axml)
        {
            ApkInfo info = new ApkInfo();
            string[] strings = new string[0];
            int[] resIds = new int[0];
            int pos = 8; // file header: type, header size, file size
            while (pos + 8 <= axml.Length)
            {
                int type = BitConverter.ToUInt16(axml, pos);
                int headerSize = BitConverter.ToUInt16(axml, pos + 2);
                int size = BitConverter.ToInt32(axml, pos + 4);
                if (size <= 0) break;
                if (type == 0x0001)
                {
                    strings = ReadStringPool(axml, pos);
                }
                else if (type == 0x0180)
                {
                    resIds = new int[(size - headerSize) / 4];
                    for (int i = 0; i < resIds.Length; i++)
                        resIds[i] = BitConverter.ToInt32(axml, pos + headerSize + i * 4);
                }
                else if (type == 0x0102)
                {
                    int ext = pos + headerSize;
                    int nameIdx = BitConverter.ToInt32(axml, ext + 4);
                    if (nameIdx >= 0 && nameIdx < strings.Length && strings[nameIdx] == "manifest")
                    {
                        int attrStart = BitConverter.ToUInt16(axml, ext + 8);
                        int attrSize = BitConverter.ToUInt16(axml, ext + 10);
                        int attrCount = BitConverter.ToUInt16(axml, ext + 12);
                        for (int i = 0; i < attrCount; i++)
                        {
                            int a = ext + attrStart + i * attrSize;
                            int attrName = BitConverter.ToInt32(axml, a + 4);
                            int rawValue = BitConverter.ToInt32(axml, a + 8);
                            int dataType = axml[a + 15];
                            int data = BitConverter.ToInt32(axml, a + 16);
                            string value = rawValue >= 0 && rawValue < strings.Length ? strings[rawValue]
                                : dataType == 0x03 && data >= 0 && data < strings.Length ? strings[data]
                                : data.ToString();
                            string name = attrName >= 0 && attrName < strings.Length ? strings[attrName] : "";
                            int resId = attrName >= 0 && attrName < resIds.Length ? resIds[attrName] : 0;
                            if (name == "versionCode" || resId == ResVersionCode) info.VersionCode = value;
                        }
                        return info;
                    }
                }
                pos += size;
            }
            return info;
        }

        private static string[] ReadStringPool(byte[] b, int pos)
        {
            int count = BitConverter.ToInt32(b, pos + 8);
            int flags = BitConverter.ToInt32(b, pos + 16);
            int stringsStart = BitConverter.ToInt32(b, pos + 20);
            bool utf8 = (flags & 0x100) != 0;
            int headerSize = BitConverter.ToUInt16(b, pos + 2);
            string[] result = new string[count];
            for (int i = 0; i < count; i++)
            {
                int p = pos + stringsStart + BitConverter.ToInt32(b, pos + headerSize + i * 4);
                if (utf8)
                {
                    p += (b[p] & 0x80) != 0 ? 2 : 1; // length in characters
                    int len = b[p];
                    if ((len & 0x80) != 0) { len = ((len & 0x7f) << 8) | b[p + 1]; p += 2; } else p += 1;
                    result[i] = Encoding.UTF8.GetString(b, p, len);
                }
                else
                {
                    int len = BitConverter.ToUInt16(b, p);
                    if ((len & 0x8000) != 0) { len = ((len & 0x7fff) << 16) | BitConverter.ToUInt16(b, p + 2); p += 4; } else p += 2;
                    result[i] = Encoding.Unicode.GetString(b, p, len * 2);
                }
            }
            return result;
        }
    }
}
