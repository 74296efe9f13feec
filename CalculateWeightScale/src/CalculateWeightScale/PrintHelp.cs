/*
 * Pads a line of receipt text to a character width, counting each non-ASCII character as two
 * columns. FormatStr picks the width from panelWidth unless a positive _charWidth is given. It
 * aligns the text with spaces, using StrLen for the text's width, and appends CRLF when Isbr is
 * true.
 */
using System;
using System.Text; 

namespace CalculateWeightScale
{
    /// <summary>
    /// 格式化打印内容
    /// </summary>
    public class PrintHelp
    {

        public static string FormatStr(string str, string align,int panelWidth, int _charWidth = 0,bool Isbr=true)
        {
            // panelWidth 56 gives 30, 58 gives 32, 76 gives 40 and 80 gives 48; any other value
            // keeps 32.
            int charWidth = 32;
            switch (panelWidth)
            {
                case 56:
                    charWidth = 30;
                    break;
                case 58:
                    charWidth = 32;
                    break;
                case 76:
                    charWidth = 40;
                    break;
                case 80:
                    charWidth = 48;
                    break;
                default:
                    break;
            }
            
            int cW = _charWidth > 0 ? _charWidth : charWidth;
            int strL = StrLen(str);
            // Example: width 32 and text of width 9 centre as 11 spaces, the text, then 12 spaces,
            // so the odd space goes on the right. Text as wide as cW or wider, or an unknown align
            // value, gets no padding.
            if (align == "center" && cW > strL)
            {
                int mL = (cW - strL) / 2;
                str = new string(' ', mL) + str + new string(' ', cW - mL - strL);
            }
            if (align == "right" && cW > strL)
            {
                str = new string(' ', cW - strL) + str;
            }
            if (align == "left" && cW > strL)
            {
                str = str + new string(' ', cW - strL);
            }
            if (Isbr)
            {
                str = str + "\r\n";
            }
            return str;
        }

        public static int StrLen(string str)
        {
            // ASCIIEncoding turns each non-ASCII character into '?' (63), which is counted twice,
            // so "ab中" measures 4. A literal '?' also counts as 2, and a null str throws at
            // Equals.
            if (str.Equals(string.Empty))
                return 0;
            int strLen = 0;
            ASCIIEncoding strSource = new ASCIIEncoding();
            byte[] strByte = strSource.GetBytes(str);
            for (int i = 0; i <= strByte.Length - 1; i++)
            {
                if (strByte[i] == 63)
                    strLen++;
                strLen++;
            }
            return strLen;
        }

    }
}
