/*
 * Maps a printer class name, total paper width and font size to the number of characters one line
 * holds. For example, the key CommonPosPrinter_76_10 maps to 40.
 */
using System.Collections.Generic;

namespace RentaRex
{
    /// <summary>
    /// 模板的打印机------字体大小对应得到的行字符数对应关系
    /// </summary>
    public class PrinterTemplateFontWordcountMap
    {
        public PrinterTemplateFontWordcountMap()
        {
            // The property is pointed at the field's dictionary before the entries are added, so
            // those entries are visible through FontWordcountMap. Assigning the property later
            // detaches it from the field.
            FontWordcountMap = fontWordcountMap;

            fontWordcountMap.Add(typeof(CommonPosPrinter).Name + "_" + 58 + "_" + 10, 32);
            fontWordcountMap.Add(typeof(CommonPosPrinter).Name + "_" + 76 + "_" + 10, 40);
            fontWordcountMap.Add(typeof(CommonPosPrinter).Name + "_" + 80 + "_" + 10, 45);

            fontWordcountMap.Add(typeof(CommonPosPrinter).Name + "_" + 58 + "_" + 7, 27);
            fontWordcountMap.Add(typeof(CommonPosPrinter).Name + "_" + 76 + "_" + 9, 35);
            fontWordcountMap.Add(typeof(CommonPosPrinter).Name + "_" + 80 + "_" + 9, 43);

            fontWordcountMap.Add(typeof(WincorNd210Printer).Name + "_" + 58 + "_" + 10, 32);
            fontWordcountMap.Add(typeof(WincorNd210Printer).Name + "_" + 58 + "_" + 40, 16);

        }

        private Dictionary<string, int> fontWordcountMap = new Dictionary<string, int>();
       
        public Dictionary<string, int> FontWordcountMap{ get; set; }

    }
}
