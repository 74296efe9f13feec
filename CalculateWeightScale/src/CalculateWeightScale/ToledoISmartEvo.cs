/*
 * Talks to a scale and receipt printer through functions exported by pos_ad_dll.dll, behind the
 * CalulateWeight overrides. GetScaleReturnParams reads one frame per call, decodes a status byte
 * and two ASCII weight fields, sets WeightOut, and returns all results as strings in a new
 * dictionary. The tare, zero, printer and cash-drawer methods each make one native call and only
 * log a non-240 result or an exception. Print walks the ele elements of an XML template and sends
 * text as strings. Blank lines are charWidth spaces wide, and each bitmap is followed by
 * BeginPrint(7).
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using System.Xml;
using System.IO;
using System.Threading;
namespace CalculateWeightScale
{
    /// <summary>
    /// 易用托-PC秤
    /// </summary>
    public class ToledoISmartEvo : CalulateWeight
    {
        /// <summary>
        /// Display name and class name joined by '*'; the part after '*' is this class's own name.
        /// </summary>
        public static string ScaleNameType = "托利多-ACS(iSmart)-PC秤" + "*" + "ToledoISmartEvo";
        public static string ScaleTip = "1、对设置项无要求，选秤即可\r\n" +
                                        "注意：打印使用驱动打印，选择打印类型即可";
        /// <summary>
        /// 托-i-smart-Evo-PC秤
        /// </summary>
        [DllImport("pos_ad_dll.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi, EntryPoint = "read_baseinfo")]
        public static extern int read_baseinfo(byte[] buf);
        /// <summary>
        /// Fills the caller's buffer with one weight frame. GetScaleReturnParams checks the returns
        /// -2, -1 and 240 and decodes bytes 0 to 15.
        /// </summary>
        [DllImport("pos_ad_dll.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi, EntryPoint = "read_standard_stdcall")]
        public static extern int read_standard_stdcall(byte[] str);

        [DllImport("pos_ad_dll.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int OpenPrinter();

        [DllImport("pos_ad_dll.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int ClosePrinterEx();

        [DllImport("pos_ad_dll.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int SetScaleType(int scaleType);

        [DllImport("pos_ad_dll.dll", CallingConvention = CallingConvention.StdCall)] //根据不同秤的型号选择不同的int值
        public static extern int BeginPrint(int PrintType);

        [DllImport("pos_ad_dll.dll", CallingConvention = CallingConvention.StdCall)] //注意在发票模式下，HeaderReserveRows值可选1或2，DataRows可选1到3
        //置1时HeaderReserveRows取值范围1～35(24x17字符大小)，取值范围1～80(12x12字符大小)，DataRows取值范围1～3
        public static extern int SetInvoiceParameter(int HeaderReserveRows, int DataRows);

        [DllImport("pos_ad_dll.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int PrintText(string str, int FontSize);

        /// <summary>
        /// Declared with a string parameter and no CharSet, so the runtime marshals the text as an
        /// ANSI string in the system code page, with no explicit GB2312 conversion.
        /// </summary>
        [DllImport("pos_ad_dll.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int PrintTextByPaperWidth(string str, int FontSize, int PaperWidth);

        [DllImport("pos_ad_dll.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int SetPrintContrast(int Contrast);

        /// <summary>
        /// The bitmap path is likewise marshalled as an ANSI string.
        /// </summary>
        [DllImport("pos_ad_dll.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int PrintBitmapFile(string bmpFilePath, int LabelAngle);

        [DllImport("pos_ad_dll.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int send_zero(); /// 零点校准

        [DllImport("pos_ad_dll.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int send_pre_tare(byte[] str); /// 预置去皮

        [DllImport("pos_ad_dll.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int set_tare_bykey(byte[] str); /// 改变去皮值

        [DllImport("pos_ad_dll.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int clear_tare(byte[] str);  /// 清除去皮值为零

        [DllImport("pos_ad_dll.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int OpenCashDrawerEx();

        /// <summary>
        /// Kernel32 Beep takes the frequency in hertz and the duration in milliseconds; it is used
        /// on overload and underload.
        /// </summary>
        [DllImport("Kernel32.dll")]
        public static extern int Beep(int dw, int du);  /// 声音

        /// <summary>
        /// 初始化
        /// </summary>
        public ToledoISmartEvo()
        {
            IsPCPrint = true;
        }

        /// <summary>
        /// 设置秤控件UI
        /// </summary>
        /// <param name="ControlParams"></param>
        public override void UIControl(Dictionary<string, string> ControlParams)
        {
            // Dictionary.Add throws ArgumentException on a key already present, so the caller must
            // supply a dictionary without these keys.
            ControlParams.Add("PanelWeightState", "true");   /// 秤状态
            ControlParams.Add("PanelWeightData", "true");   /// 重量数据显示
            ControlParams.Add("PanelWeightButton", "true"); /// 按钮显示
            ControlParams.Add("lblWeightState", "true");
            ControlParams.Add("plStable", "true");
            ControlParams.Add("lblStable", "true");
            ControlParams.Add("plZero", "true");
            ControlParams.Add("lblZero", "true");
            ControlParams.Add("plSuttle", "true");
            ControlParams.Add("lblSuttle", "true");
            ControlParams.Add("lblScaleWeight", "true");
            ControlParams.Add("lblNumScaleWeight", "true");
            ControlParams.Add("lblTareWeight", "true");
            ControlParams.Add("lblNumTareWeight", "true");
            // The only key set to "false"; every other visibility entry is "true".
            ControlParams.Add("btnRefWeight", "false");
            ControlParams.Add("SendZero", "true");  /// 零点校准
            ControlParams.Add("SendTare", "true");  /// 预置皮重
            ControlParams.Add("CleanTare", "true"); /// 清除皮重
            ControlParams.Add("Interval", "100");   /// 刷新时间
        }

        /// <summary>
        /// 取重量
        /// </summary>
        /// <returns></returns>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            decimal TareWeight = 0;
            decimal outBuffer = 0;
            bool isStable = false;
            bool IsZero = false;
            bool IsSuttle = false;
            bool IsOverLoad = false;
            bool IsBelowLoad = false;
            string ErrorMessage = string.Empty;
            // Created before the try, so all eight keys are returned even when the native read
            // throws.
            dictParams = new Dictionary<string, string>();
            int iRetCode = 0;      //  返回标准数据
            // A 32-byte buffer for the native reader; only its first 16 bytes are decoded.
            byte[] RetCode = new byte[32];//原始数据
            string Message = string.Empty;
            try
            {
                Log.WriteLog("------------------------------", "");
                Log.WriteLog("ToledoISmartEvo开始取重。", "");
                // The return code alone selects the branch. Any value other than -2, -1 or 240
                // leaves every flag false and both weights 0.
                iRetCode = read_standard_stdcall(RetCode);
                Log.WriteLog("ToledoISmartEvo读取成功。", "");
                if (RetCode.Length >= 18)
                {
                    // Overload and underload set only their flag and beep at 1000 Hz for 100 ms,
                    // so Weight is reported as 0 alongside the flag.
                    if (iRetCode == -2)// 角余超载
                    {
                        IsOverLoad = true;
                        Beep(1000, 100);
                    }
                    else if (iRetCode == -1)// 角余欠载
                    {
                        IsBelowLoad = true;
                        Beep(1000, 100);
                    }
                    else if (iRetCode == 240)
                    {
                        Message = "成功--";
                        Message += "\n State：";
                        //状态位定义：C7=0；C6=0；C5=FixRangeMark；c4=Stable；
                        //                C3=FixZeroMark；C2=ZeroMark；C1=FixTareMark；C0=TareMark
                        byte a = RetCode[0];
                        // Only bits 0, 1 and 2 are tested, giving stable, zero and tared. Example:
                        // status 0x03 yields stable, at zero, no tare.
                        if ((a & 0x01) == 0x01) { isStable = true; Message += "稳定"; } else { isStable = false; Message += "动态"; }
                        if ((a & 0x02) == 0x02) { IsZero = true; Message += "零位"; } else { IsZero = false; Message += "非零位"; }
                        if ((a & 0x04) == 0x04) { IsSuttle = true; Message += "有皮重"; } else { IsSuttle = false; Message += "无皮重"; }
                        Message += "\n Net_weight：" + Encoding.Default.GetString(RetCode, 1, 7);
                        Message += "\n FixSeparator：" + Encoding.Default.GetString(RetCode, 8, 1);
                        Message += "\n Tare_weight：" + Encoding.Default.GetString(RetCode, 9, 7);
                        // Net weight text sits in bytes 1 to 7 and tare text in bytes 9 to 15; for
                        // example, "000.500" converts to 0.500. Non-numeric text throws
                        // FormatException into the catch.
                        outBuffer = Convert.ToDecimal(Encoding.Default.GetString(RetCode, 1, 7));
                        // If only this conversion throws, the flags and the net weight already
                        // parsed survive while the tare stays 0.
                        TareWeight = Convert.ToDecimal(Encoding.Default.GetString(RetCode, 9, 7));
                    }
                    else
                    {
                        Message = "失败";
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged with the raw buffer minus its last byte and is not
                // rethrown, so the dictionary is still filled.
                Message = "异常:" + ex.Message.ToString();
                string logText = "GetWeightFromScale 返回取重完整数据：" + Message
                         + Encoding.Default.GetString(RetCode, 0, RetCode.Length - 1);
                Log.WriteLog("ToledoISmartEvo", logText);
            }
            Log.WriteLog("ToledoISmartEvo解析成功返回数据：" + outBuffer.ToString(), "");
            // Assigned on every call, so a failed read sets it to 0.
            WeightOut = outBuffer;  ///为了更新重量时取到时间，在开边秤接方法调用前赋值重量
            dictParams.Add("IsStable", isStable.ToString());       /// 秤稳定状态
            dictParams.Add("IsZero", IsZero.ToString());           /// 秤零位
            dictParams.Add("IsSuttle", IsSuttle.ToString());       /// 秤去皮状态
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());   /// 是否超载
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString()); /// 是否欠载
            dictParams.Add("Weight", outBuffer.ToString());        /// 秤重量
            dictParams.Add("TareWeight", TareWeight.ToString());   /// 秤皮重
            dictParams.Add("ErrorMessage", MessageOut);            /// 异常信息
        }

        /// <summary>
        /// 初始化打印机
        /// </summary>
        public override void OpenPrinterInit()
        {
            try
            {
                // Only 240 counts as success. Anything else is logged, and the caller is not told.
                int ret = OpenPrinter();
                if (ret != 240)
                {
                    Log.WriteLog("ToledoISmartEvo", "OpenPrinterInit 返回打印状态：" + "失败");
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("ToledoISmartEvo", "OpenPrinterInit ：" + ex.ToString());
            }
        }
        /// <summary>
        /// 关闭打印机
        /// </summary>
        public override void ClosePrinter()
        {
            try
            {
                int ret = ClosePrinterEx();
                if (ret != 240)
                {
                    Log.WriteLog("ToledoISmartEvo", "ClosePrinter 返回打印状态：" + "失败");
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("ToledoISmartEvo", "ClosePrinter ：" + ex.ToString());
            }
        }

        /// <summary>
        /// 设置预皮值
        /// </summary>
        public override void SendPreTare(string rbuf)
        {
            try
            {
                byte[] parabuf = new byte[32];
                // rbuf is sent as ASCII bytes, so non-ASCII characters become '?'. A null rbuf
                // throws inside the try and is only logged.
                int ret = send_pre_tare(Encoding.ASCII.GetBytes(rbuf));
                if (ret != 240)
                {
                    Log.WriteLog("ToledoISmartEvo", "SendPreTare 返回去皮状态：" + "失败");
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("ToledoISmartEvo", "SendPreTare ：" + ex.ToString());
            }
        }
        /// <summary>
        /// 设置通过按键设置去皮值
        /// </summary>
        /// <param name="rbuf"></param>
        public override void SendTare(string rbuf)
        {
            try
            {
                byte[] parabuf = new byte[32];
                // Same pattern as SendPreTare, with the ASCII bytes of rbuf going to
                // set_tare_bykey.
                int ret = set_tare_bykey(Encoding.ASCII.GetBytes(rbuf));
                if (ret != 240)
                {
                    Log.WriteLog("ToledoISmartEvo", "SendTare 返回去皮状态：" + "失败");
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("ToledoISmartEvo", "SendTare ：" + ex.ToString());
            }
        }
        /// <summary>
        /// 清除去皮
        /// </summary>
        /// <param name="rbuf"></param>
        public override void CleanTare(string rbuf)
        {
            try
            {
                byte[] parabuf = new byte[32];
                // The ASCII bytes of rbuf go to clear_tare; failure is only logged.
                int ret = clear_tare(Encoding.ASCII.GetBytes(rbuf));
                if (ret != 240)
                {
                    Log.WriteLog("ToledoISmartEvo", "CleanTare 返回清皮状态：" + "失败");
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("ToledoISmartEvo", "CleanTare ：" + ex.ToString());
            }
        }
        /// <summary>
        /// 写指定的数据到读数指示器（带校验）
        /// </summary>
        public override void SendZero()
        {
            try
            {
                // Takes no input and logs when send_zero returns anything but 240.
                int ret = send_zero();
                if (ret != 240)
                {
                    Log.WriteLog("ToledoISmartEvo", "SendZero 返回清零状态：" + "失败");
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("ToledoISmartEvo", "SendZero ：" + ex.ToString());
            }
        }

        /// <summary>
        /// 打开钱箱
        /// </summary>
        public override void OpenCashDrawer()
        {
            // A new thread lets the caller return immediately. The catch is inside the thread
            // because an exception escaping a thread's delegate would end the process.
            new Thread(() =>
            {
                try
                {
                    int ret = OpenCashDrawerEx();
                    if (ret != 240)
                    {
                        Log.WriteLog("ToledoISmartEvo", "OpenCashDrawer 返回钱箱状态：" + "失败");
                    }
                }
                catch (Exception ex)
                {
                    Log.WriteLog("ToledoISmartEvo", "OpenCashDrawer ：" + ex.ToString());
                }
            }).Start();
        }

        /// <summary>
        /// 称重单
        /// </summary>
        public override void Print(Dictionary<string, string> printParams)
        {
            // charWidth sets how many spaces make each blank line below; for example, 32 gives a
            // 32-space line. A missing key or non-numeric text throws uncaught, and a negative
            // value makes new String throw ArgumentOutOfRangeException.
            int charWidth = int.Parse(printParams["charWidth"].ToString());
            string bmpPath = printParams["PrintXmlName"].ToString();
            //设置打印浓度 范围 1-5
            SetPrintContrast(5);
            XmlDocument xml = new XmlDocument();
            xml.Load(bmpPath);
            // Every ele element at any depth below the root is returned in document order, and
            // that order is the print order.
            XmlNodeList xnList = xml.DocumentElement.GetElementsByTagName("ele");  //根节点名称，可以直接调用
            ScaleTool st = new ScaleTool();

            // TopPicWidth and TopPicHeight must exist whenever TopFileData is non-empty, or the
            // indexer throws. An empty path from ScaleTool skips the picture.
            if (printParams.ContainsKey("TopFileData") && !string.IsNullOrEmpty(printParams["TopFileData"]))//打印广告图片顶部
            {
                string filePath = st.CreateImageFromBytes("PosTemplatePicTop", printParams["TopFileData"],
                    printParams["TopPicWidth"], printParams["TopPicHeight"], 2);
                if (filePath != "")
                {
                    PrintBitmapFile(filePath, 0);
                    BeginPrint(7);  //运行本方法没有卷纸
                }
            }
            foreach (XmlNode node1 in xnList)
            {
                string text = ((XmlElement)node1).InnerText;
                // A missing row attribute yields an empty string, which falls to the default text
                // case.
                string row = ((XmlElement)node1).GetAttribute("row").ToString();
                switch (row)
                {
                    case "br":
                        // A blank line here is charWidth spaces with no line break.
                        string rows = new String(' ', charWidth);
                        PrintTextByPaperWidth(rows, 23, 52);
                        break;
                    case "QRCode":
                        string qrPath = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "QrCode.bmp";
                        if (!System.IO.File.Exists(qrPath))
                        {
                            // continue moves to the next element, so a missing QrCode.bmp silently
                            // drops the QR code.
                            continue;
                        }
                        PrintBitmapFile(qrPath, 0);
                        BeginPrint(7);  //运行本方法没有卷纸
                        break;
                    case "barcode":
                        if (string.IsNullOrWhiteSpace(text))
                        {
                            continue;
                        }
                        // A blank line and BeginPrint(0) push out the text sent before the
                        // barcode, so it prints above the image.
                        PrintTextByPaperWidth(new String(' ', charWidth), 23, 52);
                        BeginPrint(0);
                        // The barcode image is requested at 432 by 150 for the element text;
                        // whitespace-only text was already skipped.
                        string p_filePathnew = st.CreateImageByBarcode(text, 432, 150, true);
                        if (p_filePathnew != "")
                        {
                            PrintBitmapFile(p_filePathnew, 0);
                            BeginPrint(7);  //运行本方法没有卷纸
                        }
                        break;
                    default:
                        PrintTextByPaperWidth(text, 23, 52);
                        break;
                }
            }

            if (printParams.ContainsKey("BottomFileData") && !string.IsNullOrEmpty(printParams["BottomFileData"]))//打印广告图片底部
            {
                string filePath = st.CreateImageFromBytes("PosTemplatePicBottom", printParams["BottomFileData"],
                    printParams["BottomPicWidth"], printParams["BottomPicHeight"], 2);
                if (filePath != "")
                {
                    // BeginPrint(0) feeds out the template text first, so the bottom picture
                    // follows it.
                    BeginPrint(0);
                    PrintBitmapFile(filePath, 0);
                    BeginPrint(7);  //运行本方法没有卷纸
                    // Two blank lines after the bottom picture.
                    PrintTextByPaperWidth(new String(' ', charWidth), 23, 52);
                    PrintTextByPaperWidth(new String(' ', charWidth), 23, 52);
                }
            }
            // Four blank lines of trailing paper before the final feed.
            PrintTextByPaperWidth(new String(' ', charWidth), 23, 52);
            PrintTextByPaperWidth(new String(' ', charWidth), 23, 52);
            PrintTextByPaperWidth(new String(' ', charWidth), 23, 52);
            PrintTextByPaperWidth(new String(' ', charWidth), 23, 52);
            //设置打印指令的代码
            BeginPrint(0);  //主要是解决打印中文会出现省略字母的问题。
            // The cut command is sent only when Print_Cut is exactly the string "1".
            if (Print_Cut == "1")
            {
                BeginPrint(8);  //在打印结束后切纸
            }
        }
    }
}
