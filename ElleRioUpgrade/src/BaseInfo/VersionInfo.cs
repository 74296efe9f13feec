/*
 * Holds a version string with an enable flag and a file path, and decides whether one version is
 * newer than another. The object overload compares two instances. The string overload wraps both
 * strings in instances, catches any failure, and returns the newer string in a CompareResult.
 */
using System;
using System.Runtime.Serialization;

namespace ElleRio.Upgrade.BaseInfo
{
    [DataContract]
    public class VersionInfo
    {
        public VersionInfo() { }
        public VersionInfo(
            string version)
        {
            Version = version;
        }

        [DataMember]
        public string Version { get; set; }

        [DataMember]
        public bool Enable { get; set; }

        [DataMember]
        public string FilePath { get; set; }

        /// <summary>
        /// 比较版本号（纯数字、以点分开的字符串比较，比如"1.0.0.1"是否比"1.0.0"要新）info2是否比info1要新。
        /// </summary>
        /// <returns>true现有的版本已经需要更新，false不需要</returns>
        public static bool Compare(
            VersionInfo info1,
            VersionInfo info2)
        {
            // Uses numeric ordering of the dot-separated parts when both strings parse as versions,
            // so "1.10" sorts after "1.9"; otherwise falls back to string ordering. Equal versions
            // give false. A null info2.Version throws.
            System.Version parsed1;
            System.Version parsed2;
            if (System.Version.TryParse(info2.Version, out parsed2)
                && System.Version.TryParse(info1.Version, out parsed1))
                return parsed2.CompareTo(parsed1) > 0;
            // A null info1.Version makes TryParse fail, and this comparison is then positive, so
            // the result is true.
            if (info2.Version.CompareTo(info1.Version) > 0)
                // 如果info2为最新。
                return true;
            else
                // 如果info1为最新。
                return false;
        }

        /// <summary>
        /// 比较版本号（纯数字、以点分开的字符串比较，比如"1.0.0.1"是否比"1.0.0"要新）
        /// </summary>
        /// <param name="version1">需要更新的版本号</param>
        /// <param name="version2">最新的版本号</param>
        /// <returns>ture为需要更新，false为最新</returns>
        public static CompareResult Compare(string version1, string version2)
        {
            CompareResult compareResult = new CompareResult();
            // Any exception, such as a null version2 throwing in the string comparison, goes to
            // the catch and is reported as no update.
            try
            {
                VersionInfo _version1 = new VersionInfo(version1);
                VersionInfo _version2 = new VersionInfo(version2);
                compareResult.Result = Compare(_version1, _version2);
                // Keeps the newer string. Compare("1.0", "1.1") gives Result true and Version
                // "1.1", while equal inputs give false and version1.
                compareResult.Version = compareResult.Result ? version2 : version1;
                _version1 = null;
                _version2 = null;
                GC.Collect();
            }
            catch
            {
                compareResult.Result = false;
                compareResult.Version = "2012.01.01";
            }

            return compareResult;
        }
    }
}
