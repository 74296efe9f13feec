/*
 * Drives a receipt printer through a CmdPrinter that writes raw bytes to the port named in
 * PrinterInfo. The one-argument constructor creates that CmdPrinter and hands it the same
 * PrinterInfo object, so Open, every formatting command and ClosePrinter go through it. Most
 * formatting methods send a short command byte sequence and return the result of their last write.
 * Call Open first, then send text, bytes, pictures and format commands, then ClosePrinter, because
 * CmdPrinter throws whenever its handle is not open. Characters per line come from
 * PrinterTemplateFontWordcountMap, keyed by class name, total paper width and font size.
 */
using System.Drawing;

namespace RentaRex
{
    /// <summary>
    /// 58mm通用小票打印机类:直连,并口USB,串口
    /// </summary>
    public class CommonPosPrinter : IPrintLayout, IKmCommandPrinter
    {
        #region Properties

        /// <summary>
        /// 指令打印机对象
        /// </summary>
        private CmdPrinter _cmdPrinter;
        /// <summary>
        /// The parameterless constructor leaves this null, so an instance built that way can answer
        /// CmdPrinterType and CmdPrinterName but cannot print.
        /// </summary>
        internal CmdPrinter CmdPrinter
        {
            get { return _cmdPrinter; }
            set { _cmdPrinter = value; }
        }

        /// <summary>
        /// 打印机基础信息
        /// </summary>
        private PrinterInfo _printerInfo;
        public PrinterInfo PrinterInfo
        {
            get { return _printerInfo; }
            set { _printerInfo = value; }
        }
        #endregion

        #region Constractor

        /// <summary>
        /// PrintStr passes these layout values to SetPrintLayout, which overwrites them only when
        /// IsUsingAlign returns true. This class never returns true there, but a subclass may.
        /// </summary>
        private string _printStr = string.Empty;
        private int _canPrintWidth = 48;
        private int _canPrintCharNum = 20;
        private string _align = "left";
        private int _fontSize = 10;

        public CommonPosPrinter()
        {
        }
        /// <summary>
        /// The new CmdPrinter gets the same PrinterInfo object, not a copy, so a later change to
        /// its PrintPort is used by the next Open.
        /// </summary>
        public CommonPosPrinter(PrinterInfo printerInfo)
        {
            CmdPrinter = new CmdPrinter();
            PrinterInfo = printerInfo;
            CmdPrinter.PrinterInfo = PrinterInfo;
        }
        #endregion

        #region ICmdPrinter 接口成员
        /// <summary>
        /// 打印机类型类型
        /// </summary>
        public string CmdPrinterType
        {
            get { return "CommonPosPrinter"; }
        }

        /// <summary>
        /// 打印机名称
        /// </summary>
        public string CmdPrinterName
        {
            get { return "默认pos58打印机"; }
        }

        /// <summary>
        /// 关闭打印机
        /// </summary>
        /// <returns></returns>
        public bool ClosePrinter()
        {
            // The line feed and the ESC @ reset must go out before Close, because
            // CmdPrinter.SendData throws once the handle is back to -1. The return value reflects
            // only the close.
            AppendLines(1);
            Reset();
            return CmdPrinter.Close();
        }

        /// <summary>
        /// 打印字符串
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public bool PrintStr(string str)
        {
            string resStr = string.Empty;

            // With alignment on, the call only stores the current layout values. The text itself
            // is sent unchanged, encoded with Encoding.Default by CmdPrinter.
            if (IsUsingAlign())
            {
                SetPrintLayout(str, _canPrintWidth, _canPrintCharNum, _align, _fontSize);
            }
            else
            {
                resStr = str;
            }
            return CmdPrinter.SendData(str);
        }

        /// <summary>
        /// 打印字节
        /// </summary>
        /// <param name="printBytes"></param>
        /// <returns></returns>
        public bool PrintBytes(byte[] printBytes)
        {
            // Bytes are written exactly as given, so a caller can send any command that has no
            // wrapper here. A null array throws when its Length is read.
            return CmdPrinter.SendData(printBytes);
        }

        /// <summary>
        /// 打印图片
        /// </summary>
        /// <param name="bmp"></param>
        /// <returns></returns>
        public bool PrintPic(Bitmap bmp)
        {
            // CmdPrinter sends the bitmap in bands 24 dots high and treats a pixel as black only
            // when its red channel is 0.
            return CmdPrinter.SendData(bmp);
        }

        /// <summary>
        /// 打开打印机
        /// </summary>
        /// <param name="portName"></param>
        /// <returns></returns>
        public bool Open(string portName)
        {
            // The port comes from PrinterInfo.PrintPort set at construction, and portName is not
            // read. The result is false when CreateFile returns -1.
            return CmdPrinter.Open();
        }

        /// <summary>
        /// 重置打印格式
        /// </summary>
        /// <returns></returns>
        public virtual bool Reset()
        {
            // ESC @ (27 64) initializes the printer and clears print modes such as double size and
            // line spacing.
            byte[] resetbyte = new byte[] { 27, 64 };  //测试发送data部分，这是十六进制转换成字符而已
            return CmdPrinter.SendData(resetbyte);
        }

        /// <summary>
        /// 换行
        /// </summary>
        /// <param name="lineCount"></param>
        public void AppendLines(int lineCount = 1)
        {
            // Each LF is its own write, and the write results are ignored. A count of zero or less
            // sends nothing.
            byte[] bytes = new byte[] { 0x0a };
            for (int i = 0; i < lineCount; i++)
            {
                CmdPrinter.SendData(bytes);
            }
        }

        /// <summary>
        /// 设置行距倍数----2倍太大----用1.5倍
        /// </summary>
        /// <returns></returns>
        public bool SetLineSpace(int times)
        {
            // ESC 3 n takes n as a single byte, so the value must fit 0 to 255. For example, times
            // 1 gives 30 and times 2 gives 60, while times 9 gives 270 and falls back to 30, as
            // does any negative times.
            int X = 30 * times; //今天通过测试发现斑马的行距是40
            if (X < 0 || X > 255)
            {
                X = 30;
            }
            byte[] bytes = new byte[] { 27, 51, (byte)X };  //测试发送data部分，这是十六进制转换成字符而已
            return CmdPrinter.SendData(bytes);
        }

        /// <summary>
        /// 设置行距--默认行距
        /// </summary>
        /// <returns></returns>
        public bool SetLineSpaceDefault()
        {
            // This is the same ESC 3 command that SetLineSpace(1) sends.
            byte[] lineSpaceByte = new byte[] { 27, 51, 30 };  //测试发送data部分，这是十六进制转换成字符而已
            return CmdPrinter.SendData(lineSpaceByte);
        }

        /// <summary>
        /// 设置字体大小
        /// </summary>
        /// <param name="n">整数值：[0-255]</param>
        /// <returns></returns>
        public bool SetFontBig(int n)
        {
            // ESC ! takes a bit mask, and only 0, 16 (double height), 32 (double width) and 48
            // (both) are passed through. Any other value, for example 20, becomes 0, which is
            // normal size.
            if (n != 0 && n != 16 && n != 32 && n != 48)
            {
                n = 0;
            }

            byte[] fontbigbyte = new byte[] { 27, 33, (byte)n };  //测试发送data部分，这是十六进制转换成字符而已
            return CmdPrinter.SendData(fontbigbyte);
        }

        /// <summary>
        /// 设置字体大小--默认大小
        /// </summary>
        /// <returns></returns>
        public bool SetFontDefaultSize()
        {
            byte[] systemFontbigbyte = new byte[] { 27, 33, 0 };  //测试发送data部分，这是十六进制转换成字符而已
            return CmdPrinter.SendData(systemFontbigbyte);
        }

        /// <summary>
        /// 设置两倍高
        /// </summary>
        /// <returns></returns>
        public bool SetDoubleHight()
        {
            // ESC ! 16 sets double height for single-byte characters, and FS ! 8 (28 33 8) does
            // the same for double-byte characters. Only the second write's result is returned.
            bool bo = CmdPrinter.SendData(new byte[] { 27, 33, 16 });
            bo = CmdPrinter.SendData(new byte[] { 28, 33, 8 });
            return bo;
        }

        /// <summary>
        /// 设置两倍宽
        /// </summary>
        /// <returns></returns>
        public bool SetDoubleWidth()
        {
            // ESC ! 32 and FS ! 4 set double width for single-byte and double-byte characters
            // respectively.
            bool bo = CmdPrinter.SendData(new byte[] { 27, 33, 32 });
            bo = CmdPrinter.SendData(new byte[] { 28, 33, 4 });
            return bo;
        }

        /// <summary>
        /// 设置倍高倍宽
        /// </summary>
        /// <returns></returns>
        public bool SetDoubleHighWidth()
        {
            // FS W 1 (28 87 1) turns on quadruple size for double-byte characters, alongside ESC !
            // 48 for single-byte ones.
            bool bo = CmdPrinter.SendData(new byte[] { 27, 33, 48 });
            bo = CmdPrinter.SendData(new byte[] { 28, 87, 1 });
            return bo;
        }

        /// <summary>
        /// 设置精密字体模式：12列点阵
        /// </summary>
        /// <returns></returns>
        public bool SetFont1212()
        {
            // ESC M (27 77) selects the character font.
            byte[] bytes = new byte[] { 27, 77, 16 };
            return CmdPrinter.SendData(bytes);
        }

        /// <summary>
        /// 打印走纸切纸
        /// </summary>
        /// <returns></returns>
        public bool CutPaper()
        {
            // ESC J 80 feeds the paper forward before ESC i cuts it. Only the cut write's result
            // is returned.
            CmdPrinter.SendData(new byte[] { 27, 74, 80 }); // 走8个空行
            return CmdPrinter.SendData(new byte[] { 27, 105 });  //切纸命令
        }

        /// <summary>
        /// 设置字体大小。采用哪个字体，待定
        /// </summary>
        /// <param name="n"></param>
        /// <returns></returns>
        public bool SetFontSize(int n)
        {
            // There is no range check, so the cast keeps only the low byte of n. For example, 300
            // is sent as 44.
            byte[] systembyte = new byte[] { 28, 33, (byte)n };  //测试发送data部分，这是十六进制转换成字符而已
            return CmdPrinter.SendData(systembyte);
        }
        #endregion

        #region IPrintLayout 接口成员
        public virtual bool IsUsingAlign()
        {
            // Overriding this to return true makes PrintStr store its layout values through
            // SetPrintLayout.
            return false;
        }
        /// <summary>
        /// Both paths return printStr unchanged. The aligned path also records align, widths and
        /// font size in the fields that PrintStr passes back on its next call.
        /// </summary>
        public virtual string SetPrintLayout(string printStr, int canPrintWidth, int canPrintCharNum, string align = "left", int fontSize = 10)
        {
            string resStr = string.Empty;
            if (IsUsingAlign())
            {
                _align = align;
                _canPrintWidth = canPrintWidth;
                _canPrintCharNum = canPrintCharNum;
                _fontSize = fontSize;
                resStr = printStr;
                return resStr;
            }
            else
            {
                return resStr = printStr;
            }
        }

        /// <summary>
        /// 根据字体大小，获取一行可以得到字符串长度（不包括行头的1个空格）
        /// </summary>
        /// <returns></returns>
        public int GetWordCountByFontSize(int fontSize)
        {
            // A new map is built on every call. For example, TotalPrintWidth 80 and fontSize 9
            // give the key CommonPosPrinter_80_9, which maps to 43, while an unlisted pair such as
            // 58 and 12 falls back to 32. PrinterInfo must be set.
            PrinterTemplateFontWordcountMap mp = new PrinterTemplateFontWordcountMap();                                              //字符串             如key = "CommonPosPrinter_58_10";
             int resWordCount = 32; //默认值    
            bool isInt =  mp.FontWordcountMap.TryGetValue(typeof(CommonPosPrinter).Name + "_" + this.PrinterInfo.TotalPrintWidth + "_" + fontSize, out resWordCount);
            // On a miss, TryGetValue leaves 0 in resWordCount, so the default is put back here.
            if (!isInt)
            {
                resWordCount = 32;
            }
            return resWordCount;
        }
        #endregion

    }
}
