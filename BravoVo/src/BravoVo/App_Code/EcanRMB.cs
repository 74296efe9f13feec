using System;
using System.Text;

namespace BravoVo.App_Code
{
    /// <summary>金额转人民币大写（小票页脚的大写金额），如 "1203.50" → "壹仟贰佰零叁元伍角整"。</summary>
    public static class EcanRMB
    {
        private const string Digits = "零壹贰叁肆伍陆柒捌玖";
        private static readonly string[] Units = { "", "拾", "佰", "仟" };
        private static readonly string[] Sections = { "", "万", "亿", "万亿" };

        public static string CmycurD(string num)
        {
            decimal value;
            if (!decimal.TryParse(num, out value))
            {
                return string.Empty;
            }
            string sign = value < 0 ? "负" : "";
            value = Math.Round(Math.Abs(value), 2, MidpointRounding.AwayFromZero);
            long yuan = (long)Math.Floor(value);
            int cents = (int)((value - yuan) * 100);
            StringBuilder sb = new StringBuilder();
            if (yuan > 0)
            {
                string digits = yuan.ToString();
                bool zeroPending = false;
                bool sectionHasDigit = false;
                for (int i = 0; i < digits.Length; i++)
                {
                    int d = digits[i] - '0';
                    int pos = digits.Length - 1 - i;
                    if (d == 0)
                    {
                        zeroPending = true;
                    }
                    else
                    {
                        if (zeroPending) sb.Append("零");
                        zeroPending = false;
                        sectionHasDigit = true;
                        sb.Append(Digits[d]).Append(Units[pos % 4]);
                    }
                    if (pos % 4 == 0)
                    {
                        if (sectionHasDigit && pos > 0) sb.Append(Sections[pos / 4]);
                        sectionHasDigit = false;
                    }
                }
                sb.Append("元");
            }
            int jiao = cents / 10;
            int fen = cents % 10;
            if (jiao == 0 && fen == 0)
            {
                if (sb.Length == 0) sb.Append("零元");
                sb.Append("整");
            }
            else
            {
                if (jiao > 0) sb.Append(Digits[jiao]).Append("角");
                else if (sb.Length > 0) sb.Append("零");
                if (fen > 0) sb.Append(Digits[fen]).Append("分");
                else sb.Append("整");
            }
            return sign + sb.ToString();
        }
    }
}
