using System.Text;

namespace BravoVo.App_Code
{
    /// <summary>
    /// 汉字转拼音首字母（助记码）：一级汉字按 GB2312 区位码所在的拼音区段取首字母，
    /// 英文字母转大写、数字照留，其余字符（标点、空格、查不到的字）略去。
    /// </summary>
    public static class ChineseConvertor
    {
        private static readonly int[] areaStart = new int[] { 45217, 45253, 45761, 46318, 46826, 47010, 47297, 47614, 48119, 49062, 49324, 49896, 50371, 50614, 50622, 50906, 51387, 51446, 52218, 52698, 52980, 53689, 54481, 55290 };
        private const string areaLetter = "ABCDEFGHJKLMNOPQRSTWXYZ";

        /// <summary>
        /// 取字符串的拼音首字母
        /// </summary>
        public static string GetChineseSpell(string strText)
        {
            StringBuilder spell = new StringBuilder();
            if (string.IsNullOrEmpty(strText))
            {
                return spell.ToString();
            }
            Encoding gb2312 = Encoding.GetEncoding("gb2312");
            foreach (char c in strText)
            {
                if (c < 128)
                {
                    if (char.IsLetterOrDigit(c))
                    {
                        spell.Append(char.ToUpperInvariant(c));
                    }
                    continue;
                }
                byte[] bytes = gb2312.GetBytes(c.ToString());
                if (bytes.Length != 2)
                {
                    continue;
                }
                int code = bytes[0] * 256 + bytes[1];
                for (int i = 0; i < areaLetter.Length; i++)
                {
                    if (code >= areaStart[i] && code < areaStart[i + 1])
                    {
                        spell.Append(areaLetter[i]);
                        break;
                    }
                }
            }
            return spell.ToString();
        }
    }
}
