/*
 * Orders two version strings that must each match one of two fixed patterns, returning 1, 0 or -1.
 * Compare classifies both strings with GetFormatOrder, which throws for a string that matches
 * neither pattern. Strings of different patterns are ordered by pattern alone, so any
 * second-pattern version counts as newer than any first-pattern one. Strings of the same pattern
 * are passed to CompareForFormat1 or CompareForFormat2.
 */
using System;
using System.Text.RegularExpressions;
using BravoVo;

namespace BravoVo.UpgradeService
{
    /// <summary>
    /// 版本比较工具，如Pos客户端，调用升级工具,约定两个开发中的版本号 格式为：V11.1001.03.12.12 ，或者 V11.10.2.1001830
    /// </summary>
    public class VersionComparator
    {
        /// <summary>
        /// 比较两个版本号的大小，V11.1001.03.12.12 和 V11.10.2.1001830
        /// </summary>
        /// <param name="versionOne">第一个版本号</param>
        /// <param name="versionTwo">第二个版本号</param>
        /// <returns>1表示versionOne比较新，0表示两个版本号相等 ，-1表示versionTwo比较新</returns>
        public static int Compare(string versionOne, string versionTwo)
        {
            // Null and empty strings are both rejected with ArgumentNullException before any
            // pattern check.
            if (string.IsNullOrEmpty(versionOne))
            {
                throw new ArgumentNullException("versionOne");
            }
            if (string.IsNullOrEmpty(versionTwo))
            {
                throw new ArgumentNullException("versionTwo");
            }

            int formatOrderOne = GetFormatOrder(versionOne);

            int formatOrderTwo = GetFormatOrder(versionTwo);

            // The higher pattern number wins without looking at the fields, e.g. a second-pattern
            // versionOne against a first-pattern versionTwo returns 1.
            if (formatOrderOne != formatOrderTwo)
            {
                if (formatOrderOne > formatOrderTwo)
                {
                    return 1;
                }
                return -1;
            }

            if (formatOrderOne == 1)
            {
                return CompareForFormat1(versionOne, versionTwo);
            }
            else if (formatOrderOne == 2)
            {
                return CompareForFormat2(versionOne, versionTwo);
            }
            throw new Exception("意外的版本号格式");
        }

        private static int GetFormatOrder(string versionNo)
        {
            // First pattern: V, two digits, then fixed-width fields of 4 digits (not starting with
            // 0), 2, 2 and 2 digits at the end of the string, e.g. V11.1001.03.12.12.
            if (Regex.IsMatch(versionNo, @"V[0-9]{2}\.[1-9][0-9]{3}\.[0-9]{2}\.[0-9]{2}\.[0-9]{2}$"))
            {
                return 1;
            }
            // Second pattern: V, two digits, two number fields of any length, and a final
            // eight-digit field not starting with 0, e.g. V11.10.2.10018300.
            if (Regex.IsMatch(versionNo, @"V[0-9]{2}\.[0-9]+\.[0-9]+\.[1-9][0-9]{7}$"))
            {
                return 2;
            }
            throw new Exception("意外的版本号格式");
        }

        private static int CompareForFormat1(string versionOne, string versionTwo)
        {
            // Every field of the first pattern has a fixed width, so dropping V and the dots gives
            // one number whose order matches field-by-field order: V11.1001.03.12.12 becomes
            // 111001031212.
            string integerVerOne = versionOne.ToUpper().Replace("V", "").Replace(".", "");

            string integerVerTwo = versionTwo.ToUpper().Replace("V", "").Replace(".", "");

            long longOne = long.Parse(integerVerOne);
            long longTwo = long.Parse(integerVerTwo);
            if (longOne < longTwo)
            {
                return -1;
            }
            if (longOne == longTwo)
            {
                return 0;
            }
            return 1;
        }

        private static int CompareForFormat2(string versionOne, string versionTwo)
        {
            versionOne = versionOne.ToUpper().Replace("V", "");
            versionTwo = versionTwo.ToUpper().Replace("V", "");

            string[] arrayVerOne = versionOne.Split('.');
            string[] arrayVerTwo = versionTwo.Split('.');
            // Only the first three dot-separated numbers are compared, numerically, so
            // V11.10.2.10018300 and V11.10.2.20000000 return 0, and V11.9.5.10000000 is older than
            // V11.10.0.10000000.
            for (int i = 0; i < 3; i++)
            {
                int intOne = int.Parse(arrayVerOne[i]);
                int intTwo = int.Parse(arrayVerTwo[i]);
                if (intOne < intTwo)
                {
                    return -1;
                }
                if (intOne > intTwo)
                {
                    return 1;
                }
            }
            return 0;
        }
    }
}
