/*
 * Holds a printer class name with a template width and a font size, the same three parts that make
 * up PrinterTemplateFontWordcountMap keys.
 */
using System;

namespace RentaRex
{
    public class printerTemplateMap
    {
        /// <summary>
        /// This constructor does not set PrinterType, which stays null until assigned.
        /// </summary>
        public printerTemplateMap(string PrinterClassName, int tempWidth, int font)
        {
            this.Printer = PrinterClassName;
            this.TempWidth = tempWidth;
            this.Font = font;
        }

        /// <summary>
        /// 打印机类名，只填CommonPosPrinter 或者 WincorNd210Printer
        /// </summary>
        public string Printer { get; set; }
      

        /// <summary>
        /// 打印机模板宽度 
        /// </summary>
        public int TempWidth { get; set; }

        /// <summary>
        /// 打印模板字体大小
        /// </summary>
        public int Font { get; set; }

        /// <summary>
        /// 打印机类型
        /// </summary>
        public Type PrinterType { get; set; }

    }
}
