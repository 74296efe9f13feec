/*
 * Holds a printer's port and widths. The factory puts PrintPort and both widths into its cache
 * key, and the printers use PrintPort to open the port and TotalPrintWidth to look up characters
 * per line.
 */
namespace RentaRex
{
    public class PrinterInfo
    {
        /// <summary>
        /// 打印机名称
        /// </summary>
        private string _printName;
        public string PrintName
        {
            get { return _printName; }
            set { _printName = value; }
        }

        /// <summary>
        /// com打印端口(com1 com2)
        ///  lpt打印端口(lpt1 lpt2)
        ///  USB打印端口()
        /// </summary>
        private string _printPort;
        public string PrintPort
        {
            get { return _printPort; }
            set { _printPort = value; }
        }

        /// <summary>
        /// 总逻辑打印宽度
        /// </summary>
        private int _totalPrintWidth = 58;
        /// <summary>
        /// The default of 58, together with font size 10, maps to 32 characters per line in
        /// PrinterTemplateFontWordcountMap.
        /// </summary>
        public int TotalPrintWidth
        {
            get { return _totalPrintWidth; }
            set { _totalPrintWidth = value; }
        }

        /// <summary>
        /// 可用逻辑打印宽度 厂商可能留左右空边
        /// </summary>
        private int _avaliablePrintWidth = 48;
        public int AvaliablePrintWidth
        {
            get { return _avaliablePrintWidth; }
            set { _avaliablePrintWidth = value; }
        }
    }
}
