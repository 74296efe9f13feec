/*
 * Drives a printer over a serial port with System.IO.Ports.SerialPort, sending the same command
 * byte sequences as CommonPosPrinter but writing them straight to the port. The PrinterInfo
 * constructor fixes the line settings at 19200 baud, 8 data bits, no parity and one stop bit, and
 * takes the port name from PrintPort. Open must succeed before any write, since SerialPort.Write
 * throws on a closed port. Most methods return true after writing, so a failed write shows up only
 * as an exception. ClosePrinter feeds a line and resets before closing, and Dispose releases an
 * open port.
 */
using System;
using System.Text;
using System.IO.Ports;
using System.Drawing;

namespace RentaRex
{
    /// <summary>
    /// 威康的NT210型号打印机类（并口USB接后9针串口连接）
    /// </summary>
    public class WincorNd210Printer : IKmCommandPrinter, IDisposable
    {
        #region Prorpertys

        /// <summary>
        /// 指令打印机对象
        /// </summary>
        private SerialPort _cmdPrinter;
        /// <summary>
        /// The parameterless constructor leaves this null, and the factory's type list uses such an
        /// instance only to read CmdPrinterType. Any write method called on it throws.
        /// </summary>
        internal SerialPort CmdPrinter
        {
            get { return _cmdPrinter; }
            set { _cmdPrinter = value; }
        }

        /// <summary>
        /// 打印机基础信息
        /// </summary>
        private PrinterInfo _printerInfo = null;
        public PrinterInfo PrinterInfo
        {
            get { return _printerInfo; }
            set { _printerInfo = value; }
        }

        #endregion
        #region Constractor

        public WincorNd210Printer()
        {
        }
        /// <summary>
        /// printerInfo must not be null, because PrintPort is read from it here. The port is
        /// configured but not yet opened.
        /// </summary>
        public WincorNd210Printer(PrinterInfo printerInfo)
        {
            CmdPrinter = new SerialPort();
            CmdPrinter.BaudRate = 19200;
            CmdPrinter.DataBits = 8;
            CmdPrinter.Parity = Parity.None;
            CmdPrinter.StopBits = StopBits.One;
            PrinterInfo = printerInfo;
            CmdPrinter.PortName = printerInfo.PrintPort;
        }
        #endregion

        #region KmCommandPrinter 接口成员

        /// <summary>
        /// 换行
        /// </summary>
        /// <param name="lineCount"></param>
        public void AppendLines(int lineCount = 1)
        {
            byte[] bytes = new byte[] { 0x0a };
            for (int i = 0; i < lineCount; i++)
            {
                // Each LF is a separate blocking write. A lineCount of zero or less sends nothing.
                CmdPrinter.Write(bytes, 0, bytes.Length);
            }
        }

        /// <summary>
        /// 打开打印机
        /// </summary>
        /// <param name="portName"></param>
        /// <returns></returns>
        public bool Open(string portName)
        {
            // portName is not read; the port named by PrinterInfo.PrintPort is opened.
            // SerialPort.Open throws, rather than returning false, when the port is missing, in
            // use or already open.
            CmdPrinter.Open();
            return CmdPrinter.IsOpen;
        }

        /// <summary>
        /// 关闭打印机
        /// </summary>
        /// <returns></returns>
        public bool ClosePrinter()
        {
            // The feed and reset are written before Close, because writes on a closed SerialPort
            // throw. The result is true once the port reports itself closed.
            AppendLines(1);
            Reset();
            CmdPrinter.Close();

            return !CmdPrinter.IsOpen;
        }

        /// <summary>
        /// 打印走纸切纸
        /// </summary>
        /// <returns></returns>
        public bool CutPaper()
        {
            // ESC J 80 feeds the paper forward and ESC i then cuts it. The method returns true
            // because Write reports failure only by throwing.
            byte[] cutPaper = new byte[] { 27, 74, 80 }; // 走8个空行
            CmdPrinter.Write(cutPaper, 0, cutPaper.Length);

            byte[] CutPaper = new byte[] { 27, 105 };  //切纸命令
            CmdPrinter.Write(CutPaper, 0, CutPaper.Length);

            return true;
        }

        /// <summary>
        /// 根据 打印机  打印宽度 字体 ，获取一行可以得到字符串长度（不包括行头的1个空格）
        /// 注意： 
        /// 发票的可用宽度要在总宽度的基础上减去2
        /// 斑马等小票的可用宽度要重新设定
        /// </summary>
        /// <returns></returns>
        public int GetWordCountByFontSize(int font)
        {
            // A new map is built on every call. With TotalPrintWidth 58, font 40 gives 16
            // characters and font 10 gives 32. Other pairs, such as 80 and 10, fall back to 32,
            // since only entries for width 58 exist for this class.
            PrinterTemplateFontWordcountMap mp = new PrinterTemplateFontWordcountMap();                                              //字符串             如key = "CommonPosPrinter_58_10";
             int resWordCount = 32;//默认值    
            bool isInt = mp.FontWordcountMap.TryGetValue(typeof(WincorNd210Printer).Name + "_" + this.PrinterInfo.TotalPrintWidth + "_" + font, out resWordCount);
            // On a miss, TryGetValue sets 0, so 32 is restored here.
            if (!isInt)
            {
                resWordCount = 32;
            }
            return resWordCount;
        }

        /// <summary>
        /// 打印图片
        /// </summary>
        /// <param name="bmp"></param>
        /// <returns></returns>
        public bool PrintPic(Bitmap bmp)
        {
            return true;
        }

        /// <summary>
        /// 打印字符
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public bool PrintStr(string str)
        {
            // Encoding.Default is the system ANSI code page on .NET Framework and UTF-8 on .NET
            // Core, so the bytes sent depend on the runtime.
            byte[] strpirnt = System.Text.Encoding.Default.GetBytes(str);
            CmdPrinter.Write(strpirnt, 0, strpirnt.Length);
            return true;
        }

        /// <summary>
        /// 打印字节
        /// </summary>
        /// <param name="printBytes"></param>
        /// <returns></returns>
        public bool PrintBytes(byte[] printBytes)
        {
            // Bytes go out unchanged, so raw commands that have no wrapper here can be sent. A
            // null array throws.
            CmdPrinter.Write(printBytes, 0, printBytes.Length);
            return true;
        }

        /// <summary>
        /// 重置打印格式
        /// </summary>
        /// <returns></returns>
        public bool Reset()
        {
            // ESC @ initializes the printer and clears the modes set by the methods below.
            byte[] resetbyte = new byte[] { 27, 64 };  //测试发送data部分，这是十六进制转换成字符而已
            CmdPrinter.Write(resetbyte, 0, resetbyte.Length);
            return true;
        }

        /// <summary>
        /// 设置打印倍高
        /// </summary>
        /// <returns></returns>
        public bool SetDoubleHight()
        {
            // ESC ! 16 sets double height for single-byte characters, and FS ! 8 does the same for
            // double-byte ones.
            byte[] doublehighbyte = new byte[] { 27, 33, 16 };  //测试发送data部分，这是十六进制转换成字符而已
            CmdPrinter.Write(doublehighbyte, 0, doublehighbyte.Length);

            byte[] doublehighbyte2 = new byte[] { 28, 33, 8 };  //测试发送data部分，这是十六进制转换成字符而已
            CmdPrinter.Write(doublehighbyte2, 0, doublehighbyte2.Length);

            return true;
        }

        /// <summary>
        /// 设置打印倍宽倍高
        /// </summary>
        /// <returns></returns>
        public bool SetDoubleHighWidth()
        {
            // The first command sets double height and double width and the second sets 28 87 1.
            byte[] bytes = new byte[] { 27, 33, 48 };  //测试发送data部分，这是十六进制转换成字符而已
            CmdPrinter.Write(bytes, 0, bytes.Length);
            byte[] cProgram = new byte[] { 28, 87, 1 };
            CmdPrinter.Write(cProgram, 0, cProgram.Length);
            return true;
        }

        /// <summary>
        /// 设置打印倍宽
        /// </summary>
        /// <returns></returns>
        public bool SetDoubleWidth()
        {
            // ESC ! 32 and FS ! 4 set double width for single-byte and double-byte characters
            // respectively.
            byte[] doublewidthbyte = new byte[] { 27, 33, 32 };  //测试发送data部分，这是十六进制转换成字符而已
            CmdPrinter.Write(doublewidthbyte, 0, doublewidthbyte.Length);

            byte[] doublewidthbyte2 = new byte[] { 28, 33, 4 };  //测试发送data部分，这是十六进制转换成字符而已
            CmdPrinter.Write(doublewidthbyte2, 0, doublewidthbyte2.Length);

            return true;
        }

        /// <summary>
        /// 设置字体大小MN
        /// </summary>
        /// <param name="n"></param>
        /// <returns></returns>
        public bool SetFontSize(int n)
        {
            // There is no range check, so the cast keeps only the low byte. For example, 300 is
            // sent as 44.
            byte[] systembyte = new byte[] { 28, 33, (byte)n };  //测试发送data部分，这是十六进制转换成字符而已
            CmdPrinter.Write(systembyte, 0, systembyte.Length);
            return true;
        }

        /// <summary>
        /// 设置字体大小
        /// </summary>
        /// <param name="n"></param>
        /// <returns></returns>
        public bool SetFontBig(int n)
        {
            // Only 0, 16, 32 and 48 reach ESC !. Any other value, for example 64, prints at normal
            // size.
            if (n != 0 && n != 16 && n != 32 && n != 48)
            {
                n = 0;
            }

            byte[] fontbigbyte = new byte[] { 27, 33, (byte)n };  //测试发送data部分，这是十六进制转换成字符而已
            CmdPrinter.Write(fontbigbyte, 0, fontbigbyte.Length);

            return true;
        }

        /// <summary>
        /// 设置字体大小--默认大小
        /// </summary>
        /// <returns></returns>
        public bool SetFontDefaultSize()
        {
            byte[] systemFontbigbyte = new byte[] { 27, 33, 0 };  //测试发送data部分，这是十六进制转换成字符而已
            CmdPrinter.Write(systemFontbigbyte, 0, systemFontbigbyte.Length);
            return true;
        }

        /// <summary>
        /// 设置行距倍数----2倍太大----用1.5倍
        /// </summary>
        /// <returns></returns>
        public bool SetLineSpace(int times)
        {
            // Spacing is 30 per step, so times 2 sends 60. A result above 255 or below 0, for
            // example times 9 giving 270, falls back to 30.
            int X = 30 * times; //今天通过测试发现斑马的行距是40


            if (X < 0 || X > 255)
            {
                X = 30;
            }
            byte[] bytes = new byte[] { 27, 51, (byte)X };  //测试发送data部分，这是十六进制转换成字符而已
            CmdPrinter.Write(bytes, 0, bytes.Length);
            return true;
        }

        /// <summary>
        /// 设置行距--默认行距
        /// </summary>
        /// <returns></returns>
        public bool SetLineSpaceDefault()
        {
            // This sends the same bytes as SetLineSpace(1).
            byte[] lineSpaceByte = new byte[] { 27, 51, 30 };  //测试发送data部分，这是十六进制转换成字符而已
            CmdPrinter.Write(lineSpaceByte, 0, lineSpaceByte.Length);
            return true;
        }

        /// <summary>
        /// 打印机类型类型
        /// </summary>
        public string CmdPrinterType
        {
            // GetInstance caches this printer only when this string equals the requested type
            // ignoring case, so it has to match the class name.
            get { return "WincorNd210Printer"; }
        }

        /// <summary>
        /// 打印机名称
        /// </summary>
        public string CmdPrinterName
        {
            get { return "Wincor Nd210 打印机"; }
        }

        #endregion


        #region Idisposable 成员
        public void Dispose()
        {
            // Only an open port is disposed; a closed one is left as it is.
            if (CmdPrinter.IsOpen)
            {
                CmdPrinter.Dispose();
            }
        }
        #endregion
    }
}
