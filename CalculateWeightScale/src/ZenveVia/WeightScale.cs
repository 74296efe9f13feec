/*
 * Two weighing-scale drivers built on CalulateWeight, each turning raw scale output into the same
 * set of status and weight entries for a panel. ToledoISmartEvo calls native functions in
 * pos_ad_dll for reading weight, tare, zero, printing and the cash drawer, and treats a return
 * code of 240 as success. TScale reads text records from a serial port and parses the newest
 * complete comma-separated record. Both publish the weight through base.WeightOut and report
 * base.MessageOut as ErrorMessage. TScale needs ScaleInit, then Open, before GetScaleReturnParams
 * can read anything, and Close to release the port.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml;
using System.IO;
using System.IO.Ports;
using System.Runtime.InteropServices;

namespace ZenveVia
{
    #region 托利多i-Smart evo的取重接口实现方法
    /// <summary>
    /// 托利多i-Smart evo的取重接口实现方法
    /// </summary>
    public class ToledoISmartEvo : CalulateWeight
    {
        /// <summary>
        /// The name ends with "*" followed by the class name, so the display text and the type name
        /// travel in one string.
        /// </summary>
        public static string ScaleNameType = "托利多-ACS(iSmart)-PC秤*ToledoISmartEvo"; //设置获得地磅的名称
        /// <summary>
        /// Help text for the settings screen: no port settings are needed, and printing goes
        /// through the printer driver.
        /// </summary>
        public static string ScaleTip = "1、对设置项无要求，选秤即可\r\n注意：打印使用驱动打印，选择打印类型即可";

        /// <summary>
        /// 读成功下的称重标准输出返回数据
        /// State、Net_weight、FixSeparator、Tare_weight
        /// </summary>
        [DllImport("pos_ad_dll.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int read_baseinfo(byte[] buf);

        /// <summary>
        /// 读关联状态下的称重标准输出
        /// 在此输出数据后根据state的值决定更新方式（ 上一条数据，或者为新数据显示横震得形式）
        /// </summary>
        [DllImport("pos_ad_dll.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int read_standard_stdcall(byte[] str);

        /// <summary>
        /// 启动打印机
        /// </summary>
        [DllImport("pos_ad_dll.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int OpenPrinter();

        /// <summary>
        /// 停止打印机
        /// </summary>
        [DllImport("pos_ad_dll.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int ClosePrinterEx();

        /// <summary>
        /// 设置称的类型
        /// </summary>
        [DllImport("pos_ad_dll.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int SetScaleType(int scaleType);

        /// <summary>
        /// 开始打印小票标签值
        /// </summary>
        [DllImport("pos_ad_dll.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int BeginPrint(int PrintType);

        /// <summary>
        /// 设置打印头部行数，数据行数
        /// </summary>
        /// <param name="HeaderReserveRows">头部行数</param>
        /// <param name="DataRows">数据行数</param>
        /// <returns></returns>
        [DllImport("pos_ad_dll.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int SetInvoiceParameter(int HeaderReserveRows, int DataRows);

        /// <summary>
        /// Prints text at a given font size; Print uses PrintTextByPaperWidth instead.
        /// </summary>
        [DllImport("pos_ad_dll.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int PrintText(String str, int FontSize);

        /// <summary>
        /// 打印文本信息 宽度在三分之一的宽度  打印宽度35毫米的宽度 跟图纸尺寸对应的起来
        /// </summary>
        /// <returns></returns>
        [DllImport("pos_ad_dll.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int PrintTextByPaperWidth(String str, int FontSize, int PaperWidth);

        /// <summary>
        /// 设置打印浓度 范围0-5 参考值：3
        /// </summary>
        /// <returns></returns>
        [DllImport("pos_ad_dll.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int SetPrintContrast(int Contrast);

        /// <summary>
        /// Used by Print to send the QR code bitmap with angle 0.
        /// </summary>
        [DllImport("pos_ad_dll.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int PrintBitmapFile(String bmpFilePath, int LabelAngle);

        /// <summary>
        /// 清零
        /// </summary>
        /// <returns></returns>
        [DllImport("pos_ad_dll.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int send_zero();

        /// <summary>
        /// 预置皮重
        /// </summary>
        /// <returns></returns>
        [DllImport("pos_ad_dll.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int send_pre_tare(byte[] str);

        /// <summary>
        /// Called by SendTare with the ASCII bytes of its string argument.
        /// </summary>
        [DllImport("pos_ad_dll.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int set_tare_bykey(byte[] str);

        /// <summary>
        /// 清皮
        /// </summary>
        /// <returns></returns>
        [DllImport("pos_ad_dll.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int clear_tare(byte[] str);

        /// <summary>
        /// 打开钱箱
        /// </summary>
        /// <returns></returns>
        [DllImport("pos_ad_dll.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int OpenCashDrawerEx();

        /// <summary>
        /// Win32 Beep, frequency in hertz and duration in milliseconds; GetScaleReturnParams sounds
        /// 1000 Hz for 100 ms on overload or underload.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern int Beep(int dw, int du);


        /// <summary>
        /// Marks this scale as printing through the PC, which matches the driver printing named in
        /// ScaleTip.
        /// </summary>
        public ToledoISmartEvo()
        {
            this.IsPCPrint = true;
        }

        /// <summary>
        /// 计价秤的控制参数接口实现 iSmart控制显示接口
        /// </summary>
        /// <param name="ControlParams"></param>
        public override void UIControl(Dictionary<string, string> ControlParams)
        {
            // Dictionary.Add throws if a key is already present, so the caller must pass a
            // dictionary without any of these keys. All values are strings, and the zero and tare
            // buttons are enabled here because this driver implements them.
            ControlParams.Add("PanelWeightState", "true");
            ControlParams.Add("PanelWeightData", "true");
            ControlParams.Add("PanelWeightButton", "true");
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
            ControlParams.Add("btnRefWeight", "false");
            ControlParams.Add("SendZero", "true");
            ControlParams.Add("SendTare", "true");
            ControlParams.Add("CleanTare", "true");
            ControlParams.Add("Interval", "100");
        }

        /// <summary>
        /// Reads one status frame through read_standard_stdcall into a 32-byte buffer and maps the
        /// return code to flags. The code -2 sets overload and -1 sets underload, each with a beep.
        /// 240 means a frame was read and gets parsed; any other code leaves every flag false and
        /// the weight 0. Exceptions are caught, so the dictionary is always filled with the same
        /// eight keys, with default values for whatever was not parsed.
        /// </summary>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            decimal cz = 0;//皮重
            decimal weight = 0;//当前计价重量的重量
            bool IsStable = false;//称是否稳定
            bool IsZero = false;//是否称归零
            bool IsSuttle = false;//是否有净重
            bool IsOverLoad = false;//是否超重
            bool IsBelowLoad = false;//是否低载
            
            dictParams = new Dictionary<string, string>();
            string rtstr = string.Empty;
            int iResult = 0;
            // Layout used below: byte 0 holds state bits, bytes 1-7 net weight text, byte 8 a
            // separator, bytes 9-15 tare text.
            byte[] rNetBuf = new byte[32];//净重值
            try
            {
                Log.WriteLog("------------------------------", "");
                Log.WriteLog("ToledoISmartEvo开始取重。");
                // The native call fills rNetBuf in place; iResult carries the status code that the
                // switch below acts on.
                iResult = read_standard_stdcall(rNetBuf);
                Log.WriteLog("ToledoISmartEvo读取成功。");
                if ( rNetBuf.Length >= 18)
                {
                    switch (iResult)
                    {
                        case -2://超载
                            IsOverLoad = true;
                            Beep(1000, 100);
                            break;
                        case -1:
                            IsBelowLoad = true;
                            Beep(1000, 100);
                            break;
                        case 240:
                            rtstr = "成功--";
                            rtstr += "\n State：";
                            // Bit 0 is stable, bit 1 is at zero, bit 2 is tare present. For
                            // example, a state byte of 0x05 gives stable, not at zero, with tare.
                            byte state = rNetBuf[0];
                            if ((state & 0x01) == 0x01)
                            {
                                IsStable = true;
                                rtstr += "稳定";
                            }
                            else
                            {
                                IsStable = false;
                                rtstr += "动态";
                            }

                            if ((state & 0x02) == 0x02)
                            {
                                IsZero = true;
                                rtstr += "零位";
                            }
                            else
                            {
                                IsZero = false;
                                rtstr += "非零位";
                            }

                            if ((state & 0x04) == 0x04)
                            {
                                IsSuttle = true;
                                rtstr += "有皮重";
                            }
                            else
                            {
                                IsSuttle = false;
                                rtstr += "无皮重";
                            }
                            // rtstr only builds a readable description of the frame; it is written
                            // to the log only in the catch block.
                            rtstr += "\n Net_weight：" + System.Text.Encoding.Default.GetString(rNetBuf, 1, 7);
                            rtstr += "\n FixSeparator：" + System.Text.Encoding.Default.GetString(rNetBuf, 8, 1);
                            rtstr += "\n Tare_weight：" + System.Text.Encoding.Default.GetString(rNetBuf, 9, 7);
                            // Encoding.Default is the system ANSI code page. The 7 characters are
                            // parsed with Convert.ToDecimal under the current culture, which
                            // allows surrounding spaces. For text that is not a number it throws,
                            // and the catch leaves weight at 0.
                            string rwt = System.Text.Encoding.Default.GetString(rNetBuf, 1, 7);
                            weight = Convert.ToDecimal(rwt);//计算当前秤重量
                            // If this tare conversion fails, weight keeps the value already parsed
                            // above, and only cz stays 0.
                            string rcz = System.Text.Encoding.Default.GetString(rNetBuf, 9, 7);
                            cz = Convert.ToDecimal(rcz);//计算当前秤皮重

                            break;
                        default:
                            rtstr = "失败";
                            break;
                    }
                }

            }

            catch (Exception ex)
            {
                // Errors are logged together with the raw buffer text and are not rethrown; the
                // method still falls through to fill dictParams.
                rtstr = "异常:" + ex.Message.ToString();
                string szMsg = "GetWeightFromScale 返回取重完整数据：" + rtstr + System.Text.Encoding.Default.GetString(rNetBuf, 0, rNetBuf.Length - 1);
                Log.WriteLog("ToledoISmartEvo", szMsg);
            }
            Log.WriteLog("ToledoISmartEvo解析成功返回数据：" + weight.ToString());
            // WeightOut is set on every call, to 0 when nothing was parsed.
            base.WeightOut = weight;
            dictParams.Add("IsStable", IsStable.ToString());
            dictParams.Add("IsZero", IsZero.ToString());
            dictParams.Add("IsSuttle", IsSuttle.ToString());
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());
            dictParams.Add("Weight", weight.ToString());
            dictParams.Add("TareWeight", cz.ToString());
            // MessageOut is not set in this class; whatever the base class holds is passed on.
            dictParams.Add("ErrorMessage", this.MessageOut);
        }

        /// <summary>
        /// 打印机初始化 调用动态库OpenPrinter
        /// </summary>
        public override void OpenPrinterInit()
        {
            int iRes = 0;
            try
            {
                // A native failure that throws, such as a missing DLL or entry point, is caught
                // below and logged like a non-240 result.
                iRes = OpenPrinter();
                if (iRes != 240)
                {
                    Log.WriteLog("ToledoISmartEvo", "OpenPrinterInit 返回打印状态：" + "失败");
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("ToledoISmartEvo", "OpenPrinterInit ：" + ex.ToString());
            }
        }

        public override void ClosePrinter()
        {
            int iRes = 0;
            try
            {
                // Same pattern as OpenPrinterInit: a result other than 240 or an exception is only
                // logged, never raised to the caller.
                iRes = ClosePrinterEx();
                if (iRes != 240)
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
        /// Converts rbuf to ASCII bytes, where characters outside ASCII become '?', and passes them
        /// to send_pre_tare. The 32-byte array is replaced by the array GetBytes returns, so its
        /// length equals rbuf's length. A null rbuf throws inside the try and is logged.
        /// </summary>
        public override void SendPreTare(string rbuf)
        {
            int iRes = 0;
            try
            {
                byte[] Stare = new byte[32];//清净重值
                Stare = System.Text.Encoding.ASCII.GetBytes(rbuf);
                iRes = send_pre_tare(Stare);
                if (iRes != 240)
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
        /// Same flow as SendPreTare, but calls set_tare_bykey.
        /// </summary>
        public override void SendTare(string rbuf)
        {
            int iRes = 0;
            try
            {
                byte[] Stare = new byte[32];//清净重值
                Stare = System.Text.Encoding.ASCII.GetBytes(rbuf);
                iRes = set_tare_bykey(Stare);
                if (iRes != 240)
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
        /// Same flow as SendPreTare, but calls clear_tare.
        /// </summary>
        public override void CleanTare(string rbuf)
        {
            int iRes = 0;
            try
            {
                byte[] Stare = new byte[32];//清净重值
                Stare = System.Text.Encoding.ASCII.GetBytes(rbuf);
                iRes = clear_tare(Stare);
                if (iRes != 240)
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
        /// Asks the scale to zero; failure is only logged.
        /// </summary>
        public override void SendZero()
        {
            int iRes = 0;
            try
            {
                iRes = send_zero();
                if (iRes != 240)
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
            // Runs the drawer call on a new thread so the caller does not wait on the device. The
            // try/catch stays inside the thread because an unhandled exception on a worker thread
            // ends the process.
            new Thread(delegate()
            {
                int iResult = 0;
                try
                {
                    iResult = OpenCashDrawerEx();
                    if (iResult != 240)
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
        /// 打印小票或者标签  宽度在三分之一的宽度  打印宽度35毫米的宽度 跟图纸尺寸对应的起来
        /// 固定打印参数 fontsize = 23 和 PaperWidth 是52
        /// </summary>
        /// <returns></returns>
        public override void Print(Dictionary<string, string> printParams)
        {
            // printParams must contain both charWidth and PrintXmlName; a missing key or a
            // charWidth that is not an integer throws here, outside any try, to the caller.
            int charWidth = int.Parse(printParams["charWidth"].ToString());
            String PrintXmlName = printParams["PrintXmlName"].ToString();

            // Contrast 5 is the top of the 0-5 range given on SetPrintContrast.
            SetPrintContrast(5);//打印浓度
            XmlDocument doc = new XmlDocument();
            doc.Load(PrintXmlName);
            XmlElement rootdoc = doc.DocumentElement;
            // GetElementsByTagName returns every "ele" element at any depth, in document order, so
            // the receipt follows the XML order.
            XmlNodeList xnl = rootdoc.GetElementsByTagName("ele");
            foreach (XmlNode xn in xnl)
            {
                string value = ((XmlElement)xn).InnerText;
                // GetAttribute returns an empty string when "row" is missing, so such elements
                // fall to the default branch and print their text.
                string row = ((XmlElement)xn).GetAttribute("row").ToString();

                switch (row)
                {
                    case "br":
                        // A blank line is charWidth spaces; for example, charWidth 32 sends 32
                        // spaces, using the fixed font size 23 and paper width 52.
                        PrintTextByPaperWidth(new string(' ', charWidth), 23, 52);
                        break;
                    case "QRCode":
                        // The bitmap is read from QrCode.bmp in the application base directory;
                        // when that file is missing the QRCode element prints nothing.
                        string bmppath = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "QrCode.bmp";//条码图片路径
                        if (File.Exists(bmppath))
                            PrintBitmapFile(bmppath, 0);
                        break;
                    // Barcode rows are sent as plain text, the same as the default case.
                    case "barcode":
                        PrintTextByPaperWidth(value, 23, 52);
                        break;
                    default:
                        PrintTextByPaperWidth(value, 23, 52);
                        break;
                }
            }
            // Three blank lines follow the content and come before BeginPrint.
            PrintTextByPaperWidth(new string(' ', charWidth), 23, 52);//打印空行
            PrintTextByPaperWidth(new string(' ', charWidth), 23, 52);//打印空行
            PrintTextByPaperWidth(new string(' ', charWidth), 23, 52);//打印空行

            // BeginPrint(0) comes only after all text and bitmaps have been sent. BeginPrint(8)
            // follows only when the base setting Print_Cut is exactly "1".
            BeginPrint(0);
            if (Print_Cut == "1")
                BeginPrint(8);//自动裁纸
        }

    }
    #endregion




    #region 台衡-JSC-AHW-15-计价秤的取重接口实现方法
    /// <summary>
    /// 台衡-JSC-AHW-15-计价秤的取重接口实现方法
    /// </summary>
    public class TScale : CalulateWeight
    {
        /// <summary>
        /// Like ToledoISmartEvo, the text after "*" is the class name.
        /// </summary>
        public static string ScaleNameType = "台衡-JSC-AHW-15-计价秤*TScale";//设置获得地磅的名称
        public static string ScaleTip = "1、端口默认为COM1，可根据情况自行选择\r\n2、波特率：9600\r\n3、数据位：8位\r\n4、停止位：1个\r\n5、奇偶校验：无\r\n注意：打印使用指令打印，可根据情况自行选择";
        /// <summary>
        /// Not read or written by the methods shown here.
        /// </summary>
        public string SaveData = "";//用于接收称重时的数据

        //计价秤数据返回
        public decimal tareWeight = 0;
        /// <summary>
        /// These flags persist between reads. GetWeight resets only IsStable, so IsZero and
        /// IsSuttle keep their last parsed values when a read finds no usable record.
        /// </summary>
        public bool IsStable = false;
        public bool IsZero = false;
        public bool IsSuttle = false;
        public bool IsOverLoad = false;
        public bool IsBelowLoad = false;

        /// <summary>
        /// 默认称重类型的初始化数值参数
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, string> defaultArguments()
        {
            // OddEven "0" and StopLength "1" correspond to codes that ScaleInit maps to
            // Parity.None and StopBits.One.
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            dictionary.Add("WeighPort", "COM1");
            dictionary.Add("BaudRate", "9600");
            dictionary.Add("DataLength", "8");
            dictionary.Add("StopLength", "1");
            dictionary.Add("OddEven", "0");
            return dictionary;
        }

        /// <summary>
        /// 计价秤的控制参数接口
        /// </summary>
        /// <param name="ControlParams"></param>
        public override void UIControl(Dictionary<string,string> ControlParams)
        {
            ControlParams.Add("PanelWeightState", "true");
            ControlParams.Add("PanelWeightData", "true");
            // Unlike the Toledo driver, the button panel, tare display and the zero and tare
            // commands are turned off, since this class does not override SendZero, SendTare or
            // CleanTare.
            ControlParams.Add("PanelWeightButton", "false");
            ControlParams.Add("lblWeightState", "true");
            ControlParams.Add("plStable", "true");
            ControlParams.Add("lblStable", "true");
            ControlParams.Add("plZero", "true");
            ControlParams.Add("lblZero", "true");
            ControlParams.Add("plSuttle", "true");
            ControlParams.Add("lblSuttle", "true");
            ControlParams.Add("lblScaleWeight", "true");
            ControlParams.Add("lblNumScaleWeight", "true");
            ControlParams.Add("lblTareWeight", "false");
            ControlParams.Add("lblNumTareWeight", "false");
            ControlParams.Add("btnRefWeight", "false");
            ControlParams.Add("SendZero", "false");
            ControlParams.Add("SendTare", "false");
            ControlParams.Add("CleanTare", "false");
            ControlParams.Add("Interval", "300");
        }

        /// <summary>
        /// 计价秤从称重设备传回的有效数据返回给面板  在这里扩充7个参数的使用 超称和低载的功能
        /// </summary>
        /// <param name="dictParams"></param>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            // The flags reported below are fields updated by GetWeight, not locals, so they
            // reflect the last successful parse.
            decimal weight = 0;
            string strDisplayNet = string.Empty;//当前计价重量的重量
            dictParams = new Dictionary<string, string>();
            
            try
            {
                // ReadExisting returns whatever is already buffered without waiting. If Open has
                // not created the port, this throws, the catch logs it, and the weight reported is
                // 0.
                string cResult = SerialPortCurrentInstance.ReadExisting();
                Log.WriteLog("TScale的GetWeight.resultValue", "电子秤返回数据" + cResult);
                weight = GetWeight(cResult);
				// Set only when the read returns; after an exception WeightOut keeps its previous
				// value, though the dictionary reports 0.
				base.WeightOut = weight;
            }
            catch (Exception ex)
            {
                Log.WriteLog("TScale", "GetScaleReturnParams: " + ex.ToString());
            }
            dictParams.Add("IsStable", IsStable.ToString());
            dictParams.Add("IsZero", IsZero.ToString());
            dictParams.Add("IsSuttle", IsSuttle.ToString());
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());
            dictParams.Add("Weight", weight.ToString());
            // tareWeight is not changed by the parsing below, so this reports its current field
            // value.
            dictParams.Add("TareWeight", tareWeight.ToString());
            dictParams.Add("ErrorMessage", this.MessageOut);
        }

        /// <summary>
        /// 根据读到的有效数据 转为数字值类型或者抛出范围异常  在这里扩充7个参数的使用 超称和低载的功能
        /// </summary>
        /// <returns></returns>
        private decimal GetWeight(string resultValue)
        {
            // Reset before parsing, so a read with no usable record reports the scale as not
            // stable.
            IsStable = false;
            decimal weight = 0;
            // A null or empty input is only logged here. A null then throws at Split and the catch
            // returns 0; an empty string matches no record and returns 0.
            if (string.IsNullOrEmpty(resultValue)) Log.WriteLog("TScale的GetWeight.resultValue", "电子秤返回数据有问题" + resultValue);
            try
            {
                string[] arrValue = resultValue.Split('\r');
                // Scans from the last record backward and stops at the first one with a comma and
                // at least 15 characters. That picks the newest complete record and skips a short
                // trailing fragment cut off mid-read.
                for (int i = arrValue.Length - 1; i >= 0; i--)
                {
                    if (arrValue[i].Contains(',') && arrValue[i].Length >= 15)
                    {
                        string MyString = arrValue[i].ToString();
                        // At least four fields are needed; fewer throw IndexOutOfRangeException,
                        // and the catch returns 0. Example: "ST,NT,  1.250,  0.000" gives stable,
                        // net mode, weight 1.250, not at zero.
                        string[] Param = MyString.Split(',');
                        string tmpIsStable = Param[0].Trim();
                        string tmpIsSuttle = Param[1].Trim();
                        string tmpWeigh = Param[2].Trim();
                        string tmpTare = Param[3].Trim();
                        IsStable = (tmpIsStable == "ST" ? true : false);//称重是否稳定
                        // The weight is converted without its spaces, so a negative value written
                        // as "- 0.10" reads here too; an empty one throws before the check below.
                        IsZero = (Convert.ToDecimal(tmpWeigh.Replace(" ", "")) == 0.00M ? true : false);//称重是否归零
                        IsSuttle = (tmpIsSuttle == "NT" ? true : false);//称重是否有净重
                        if (!string.IsNullOrEmpty(tmpWeigh))
                        {
                            // Spaces are removed only for negative values, such as "- 0.10"
                            // becoming "-0.10". Positive values have already been trimmed, and
                            // Convert.ToDecimal accepts the remaining surrounding spaces.
                            if (tmpWeigh.Contains("-"))
                            {
                                tmpWeigh = tmpWeigh.Replace(" ", "");
                            }
                            weight = Convert.ToDecimal(tmpWeigh);
                        }
                        // Only the first matching record from the end is used, even if earlier
                        // records are also complete.
                        break;
                    }
                }
                return weight;
            }
            catch (Exception ex)
            {
                // Flags set before the exception keep their new values, while the weight returned
                // is 0.
                Log.WriteLog("TScale", "GetWeight: " + ex.ToString());
                return 0;
            }
        }

        /// <summary>
        /// 计价秤的实现方法 一定的先由调用者指向需要的实现
        /// </summary>
        /// <param name="comParams"></param>
        public override void ScaleInit(string[] comParams)
        {
            // A null array is only logged; the indexing below then throws and is caught, leaving
            // the base settings unchanged.
            if (comParams == null)
            {
                Log.WriteLog("TScale的ScaleInit：", "初始参数为空");
            }
            try
            {
                // The expected order is baud rate, data bits, port name, stop bits code (0-3),
                // then parity code (0-4). Unknown stop bits codes fall back to One, unknown parity codes to None.
                base.BaudRate = Convert.ToInt32(comParams[0].ToString());
                // If a later conversion fails, the settings already assigned above stay in place.
                // Example: {"9600","8","COM1","1","0"} sets 9600 baud, 8 data bits, COM1, one stop
                // bit and no parity.
                base.DataBits = Convert.ToInt32(comParams[1].ToString());
                base.PortName = Convert.ToString(comParams[2].ToString());
                string str = Convert.ToString(comParams[3].ToString());
                string str2 = Convert.ToString(comParams[4].ToString());
                switch (str)
                {
                    // Codes "0" and "1" both give one stop bit.
                    case "0":
                        base.StopBits = System.IO.Ports.StopBits.One;
                        break;

                    case "1":
                        base.StopBits = System.IO.Ports.StopBits.One;
                        break;

                    case "2":
                        base.StopBits = System.IO.Ports.StopBits.Two;
                        break;

                    case "3":
                        base.StopBits = System.IO.Ports.StopBits.OnePointFive;
                        break;

                    default:
                        base.StopBits = System.IO.Ports.StopBits.One;
                        break;
                }
                switch (str2)
                {
                    case "0":
                        base.MyParity = System.IO.Ports.Parity.None;
                        break;

                    case "1":
                        base.MyParity = System.IO.Ports.Parity.Odd;
                        break;

                    case "2":
                        base.MyParity = System.IO.Ports.Parity.Even;
                        break;

                    case "3":
                        base.MyParity = System.IO.Ports.Parity.Mark;
                        break;

                    case "4":
                        base.MyParity = System.IO.Ports.Parity.Space;
                        break;

                    default:
                        base.MyParity = System.IO.Ports.Parity.None;
                        break;
                }
                
            }
            catch (Exception ex)
            {
                Log.WriteLog("TScale", "ScaleInit: " + ex.ToString());
            }
        }

        /// <summary>
        /// 计价秤的打开串口的实现方法
        /// </summary>
        public override void Open()
        {
            try
            {
                // A new SerialPort is created only when the port is not open yet. When IsOpened is
                // already true, the open instance is kept.
                if (!IsOpened)
                {
                    // SerialPort.Open throws if the port does not exist or is in use. The catch
                    // logs it and IsOpened stays false, so the next Open call tries again with a
                    // new instance.
                    SerialPortCurrentInstance = new SerialPort(PortName, BaudRate, MyParity, DataBits, StopBits);
                    SerialPortCurrentInstance.Open();
                    IsOpened = SerialPortCurrentInstance.IsOpen;
                }
                // Reached only when no exception occurred; it logs the settings requested, whether
                // or not a new port was opened on this call.
                Log.WriteLog("TScale", "请求打开端口状态：" + PortName + " " + BaudRate.ToString() + " " + MyParity.ToString() + " " + DataBits.ToString() + " " + StopBits.ToString());
            }
            catch (Exception ex)
            {
                Log.WriteLog("TScale", "Open打开异常：" + ex.Message);
            }
        }

        /// <summary>
        /// 计价秤的关闭串口的实现方法
        /// </summary>
        public override void Close()
        {
            try
            {
                // After Close, IsOpen is false, so IsOpened becomes false and a later Open builds
                // a fresh SerialPort.
                if (IsOpened)
                {
                    SerialPortCurrentInstance.Close();
                    IsOpened = SerialPortCurrentInstance.IsOpen;
                }
            }
            catch 
            {
                // The exception itself is not logged, only the IsOpened value at the time of
                // failure.
                Log.WriteLog("TScale的关闭串口：", IsOpened.ToString());
            }
        }

    }
    #endregion
}
