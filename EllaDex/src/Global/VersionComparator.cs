/*
 * Orders version strings of two recognised shapes. GetFormatOrder classifies each string; strings
 * of different shapes are ordered by shape alone, and same-shape strings go to a shape-specific
 * numeric comparison. Unrecognised strings throw.
 */
using System;
using System.Text.RegularExpressions;

namespace EllaDex.Global
{
    /// <summary>
    /// 版本比较器
    /// </summary>
    public class VersionComparator
    {
        /// <summary>
        /// 比较两个版本号的大小，如果版本号一大于版本号二返回1，如果版本号一小于版本号二返回-1，相等返回0
        /// </summary>
        /// <param name="versionOne">版本号一</param>
        /// <param name="versionTwo">版本号二</param>
        /// <returns>比较的结果</returns>
        public static int Compare(string versionOne, string versionTwo)
        {
            if (String.IsNullOrEmpty(versionOne))
            {
                // Empty strings also raise ArgumentNullException, not only null.
                throw new ArgumentNullException("versionOne");
            }

            if (String.IsNullOrEmpty(versionTwo))
            {
                throw new ArgumentNullException("versionTwo");
            }

            int versionOneFormatOrder = GetFormatOrder(versionOne);
            int versionTwoFormatOrder = GetFormatOrder(versionTwo);

            if (versionOneFormatOrder != versionTwoFormatOrder)
            {
                // A second-format version therefore always ranks above any first-format one.
                return versionOneFormatOrder > versionTwoFormatOrder ? 1 : -1;
            }

            if (versionOneFormatOrder == 1)
            {
                return CompareForFormat1(versionOne, versionTwo);
            }

            if (versionOneFormatOrder == 2)
            {
                return CompareForFormat2(versionOne, versionTwo);
            }

            throw new Exception("意外的版本号格式");
        }

        /// <summary>
        /// 获取版本号的格式序号
        /// </summary>
        /// <param name="versionNo">版本号</param>
        static int GetFormatOrder(string versionNo)
        {
            // First format is V, two digits, a four-digit field not starting with 0, then three
            // two-digit fields. Both patterns are anchored only at the end and need an uppercase
            // V.
            bool isFirstFormat =
                Regex.IsMatch(
                    versionNo,
                    @"V[0-9]{2}\.[1-9][0-9]{3}\.[0-9]{2}\.[0-9]{2}\.[0-9]{2}$");
            if (isFirstFormat)
            {
                return 1;
            }

            // Second format is V, two digits, two numeric fields of any length, then eight digits
            // not starting with 0.
            bool isSecondFormat =
                Regex.IsMatch(
                    versionNo,
                    @"V[0-9]{2}\.[0-9]+\.[0-9]+\.[1-9][0-9]{7}$");
            if (isSecondFormat)
            {
                return 2;
            }

            throw new Exception("意外的版本号格式");
        }

        static int CompareForFormat1(string versionOne, string versionTwo)
        {
            // Every field has a fixed width, so comparing the concatenated twelve digits matches a
            // field-by-field comparison: V01.1234.05.06.07 becomes 11234050607, below the
            // 11234050608 of V01.1234.05.06.08.
            long one = long.Parse(versionOne.ToUpper().Replace("V", "").Replace(".", ""));
            long two = long.Parse(versionTwo.ToUpper().Replace("V", "").Replace(".", ""));

            if (one < two)
            {
                return -1;
            }
            else if (one == two)
            {
                return 0;
            }
            else
            {
                return 1;
            }
        }

        static int CompareForFormat2(string versionOne, string versionTwo)
        {
            versionOne = versionOne.ToUpper().Replace("V", "");
            versionTwo = versionTwo.ToUpper().Replace("V", "");

            var tempVersionOne = versionOne.Split('.');
            var tempVersionTwo = versionTwo.Split('.');

            // Only the first three fields are compared and the eight-digit last field is ignored,
            // so V01.2.10.10000000 beats V01.2.9.99999999, and differing last fields alone give 0.
            for (int i = 0; i < 3; i++)
            {
                var one = int.Parse(tempVersionOne[i]);
                var two = int.Parse(tempVersionTwo[i]);

                if (one < two)
                {
                    return -1;
                }
                else if (one > two)
                {
                    return 1;
                }
            }

            return 0;
        }
    }
}
