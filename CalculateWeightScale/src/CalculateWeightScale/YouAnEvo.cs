/*
 * Wraps one native library that serves a scale, a receipt printer and a cash drawer.
 * GetScaleReturnParams reads a 32-byte weighing record and decodes its status bits, net weight and
 * tare into the dictionary it returns. The weighing flags are locals there, so every poll starts
 * from false. The tare, zero, printer and drawer methods each forward one library call and only
 * log when the return differs from 240 (0xF0), the value this class treats as success. Print turns
 * an XML layout into text lines and bitmaps, then starts the print and optionally a cut.
 */
using System;
using System.Collections.Generic;
using System.Text;
using SdlSerialPort;
using System.Threading;
using System.Xml;
using System.Runtime.InteropServices;

namespace CalculateWeightScale
{
    public class YouAnEvo : CalulateWeight
    {

        #region 有安Evo系列
        /// <summary>
        /// Every entry in this region except Beep loads the same library from a relative subfolder
        /// path with stdcall, and string arguments are marshalled as ANSI bytes.
        /// </summary>
        [DllImport(@"YouAn\pos_ad_UAN.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int read_baseinfo(byte[] buf);
        /// <summary>
        /// 按照API接口规定的主称重协议读取称重数据
        /// </summary>
        /// <param name="str"></param>
        [DllImport(@"YouAn\pos_ad_UAN.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int read_standard_stdcall(byte[] str);
        /// <summary>
        /// 打开打印机
        /// </summary>
        [DllImport(@"YouAn\pos_ad_UAN.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int OpenPrinter();
        /// <summary>
        /// 关闭打印机
        /// </summary>
        [DllImport(@"YouAn\pos_ad_UAN.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int ClosePrinterEx();
        /// <summary>
        /// 设置秤的类型
        /// </summary>
        [DllImport(@"YouAn\pos_ad_UAN.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int SetScaleType(int scaleType);
        /// <summary>
        /// Print calls this with 0 to print the queued lines, and again with 8 when Print_Cut is
        /// "1".
        /// </summary>
        [DllImport(@"YouAn\pos_ad_UAN.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int BeginPrint(int PrintType);
        [DllImport(@"YouAn\pos_ad_UAN.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int SetInvoiceParameter(int HeaderReserveRows, int DataRows);
        /// <summary>
        /// 打印文本
        /// </summary>
        [DllImport(@"YouAn\pos_ad_UAN.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int PrintText(string str, int FontSize);
        /// <summary>
        /// 打印文本(指定宽度，以点为单位)
        /// </summary>
        [DllImport(@"YouAn\pos_ad_UAN.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int PrintTextByPaperWidth(string str, int FontSize, int PaperWidth);
        /// <summary>
        /// 设置打印浓度
        /// </summary>
        [DllImport(@"YouAn\pos_ad_UAN.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int SetPrintContrast(int Contrast);
        /// <summary>
        /// 打印点阵文件
        /// </summary>
        [DllImport(@"YouAn\pos_ad_UAN.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int PrintBitmapFile(string bmpFilePath, int LabelAngle);
        /// <summary>
        /// 发送置零
        /// </summary>
        [DllImport(@"YouAn\pos_ad_UAN.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int send_zero();
        /// <summary>
        /// 发称置皮
        /// </summary>
        [DllImport(@"YouAn\pos_ad_UAN.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int send_pre_tare(byte[] str);
        /// <summary>
        /// 发送去皮
        /// </summary>
        [DllImport(@"YouAn\pos_ad_UAN.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int set_tare_bykey(byte[] str);
        /// <summary>
        /// 清皮
        /// </summary>
        [DllImport(@"YouAn\pos_ad_UAN.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int clear_tare(byte[] str);
        /// <summary>
        /// 打开钱箱
        /// </summary>
        [DllImport(@"YouAn\pos_ad_UAN.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int OpenCashDrawerEx();
        /// <summary>
        /// Windows Beep takes a frequency in hertz and a duration in milliseconds.
        /// GetScaleReturnParams sounds 1000 Hz for 100 ms on overload or underload.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "Beep")]
        public static extern int Beep(int dw, int du);
        #endregion

        /// <summary>
        /// Display text and class name separated by '*'.
        /// </summary>
        public static string ScaleNameType = "有安T-5158-PC秤*YouAnEvo";

        public static string ScaleTip = "1、对设置项无要求，选秤即可\r\n" + "注意：打印使用驱动打印，选择打印类型即可";

        /// <summary>
        /// Sets the inherited IsPCPrint flag for every instance.
        /// </summary>
        public YouAnEvo()
        {
            IsPCPrint = true;
        }

        /// <summary>
        /// Shows the zero, tare and tare-weight controls and requests a 100 poll interval. Add
        /// throws on keys that are already present.
        /// </summary>
        public override void UIControl(Dictionary<string, string> ControlParams)
        {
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
        /// Branches on the library's return code. -2 means overload and -1 means underload, and
        /// each beeps. 0xF0 means success and is the only case that decodes the record; any other
        /// code only sets a failure text. Weight and tare therefore stay 0 except on success.
        /// </summary>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            decimal weight = 0;
            decimal reWeight = 0;
            bool IsStable = false;
            bool IsZero = false;
            bool IsSuttle = false;
            bool IsOverLoad = false;
            bool IsBelowLoad = false;
            string stringWeight = string.Empty;
            dictParams = new Dictionary<string, string>();
            int ret = 0;
            byte[] abyte = new byte[32];
            string resultStr = string.Empty;
            try
            {
                Log.WriteLog("------------------------------", "");
                Log.WriteLog("YouAnEvo开始取重。", "");
                ret = read_standard_stdcall(abyte);
                Log.WriteLog("YouAnEvo读取成功。", "");
                // Layout read below: byte 0 holds the status bits, bytes 1 to 7 the net weight
                // text, byte 8 a separator, and bytes 9 to 15 the tare text.
                if (abyte.Length >= 18)
                {
                    if (ret == -2)
                    {
                        IsOverLoad = true;
                        Beep(1000, 100);
                    }
                    else if (ret == -1)
                    {
                        IsBelowLoad = true;
                        Beep(1000, 100);
                    }
                    else if (ret == 0xF0)
                    {
                        resultStr = "成功--";

                        resultStr += "\n State：";
                        // Bit 0 means stable, bit 1 means at zero, and bit 2 means a tare is held.
                        // For example, t = 0x05 gives stable, not at zero, tare held.
                        byte t = abyte[0];
                        /* 状态解析*/


                        if ((t & 1) == 1)
                        {
                            IsStable = true;
                            resultStr += "稳定";
                        }
                        else
                        {
                            IsStable = false;
                            resultStr += "动态";
                        }
                        if ((t & 2) == 2)
                        {
                            IsZero = true;
                            resultStr += "零位";
                        }
                        else
                        {
                            IsZero = false;
                            resultStr += "非零位";
                        }
                        if ((t & 4) == 4)
                        {
                            IsSuttle = true;
                            resultStr += "有皮重";
                        }
                        else
                        {
                            IsSuttle = false;
                            resultStr += "无皮重";
                        }

                        // resultStr collects a readable trace of the record; it is written to the
                        // log only from the catch block.
                        resultStr += "\n Net_weight：" + Encoding.Default.GetString(abyte, 1, 7);
                        resultStr += "\n FixSeparator：" + Encoding.Default.GetString(abyte, 8, 1);
                        resultStr += "\n Tare_weight：" + Encoding.Default.GetString(abyte, 9, 7);
                        // Both fields are decoded with the system ANSI code page and parsed with
                        // the current culture, which allows surrounding blanks. For example, "
                        // 1.250" becomes 1.250 and keeps three decimals when turned back into a
                        // string. If the tare text fails to parse, weight keeps the value already
                        // parsed.
                        weight = Convert.ToDecimal(Encoding.Default.GetString(abyte, 1, 7));
                        reWeight = Convert.ToDecimal(Encoding.Default.GetString(abyte, 9, 7));

                    }
                    else
                    {
                        resultStr = "失败";
                    }
                }
            }
            catch (Exception ex)
            {
                resultStr = "异常:" + ex.Message.ToString();
                // Logs the trace together with the first 31 of the buffer's 32 bytes as text.
                string logres = "GetWeightFromScale 返回取重完整数据：" + resultStr + Encoding.Default.GetString(abyte, 0, abyte.Length - 1);
                Log.WriteLog("YouAnEvo", logres);
            }
            Log.WriteLog("YouAnEvo解析成功返回数据：" + weight.ToString(), "");
            // WeightOut is overwritten on every poll, so it becomes 0 after any read that is not a
            // success.
            WeightOut = weight;
            // Eight keys are returned; unlike the other scale classes, there is no IsNoData entry.
            dictParams.Add("IsStable", IsStable.ToString());
            dictParams.Add("IsZero", IsZero.ToString());
            dictParams.Add("IsSuttle", IsSuttle.ToString());
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());
            dictParams.Add("Weight", weight.ToString());
            dictParams.Add("TareWeight", reWeight.ToString());
            dictParams.Add("ErrorMessage", MessageOut);
        }

        public override void OpenPrinterInit()
        {
            try
            {
                // A result other than 240 is only logged. Nothing is thrown, so the caller cannot
                // tell that the printer failed to open.
                int result = OpenPrinter();
                if (240 != result)
                {
                    Log.WriteLog("YouAnEvo", "OpenPrinterInit 返回打印状态：失败");
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("YouAnEvo", "OpenPrinterInit ：" + ex.ToString());
            }
        }
        public override void ClosePrinter()
        {
            try
            {
                if (ClosePrinterEx() != 240)
                {
                    Log.WriteLog("YouAnEvo", "ClosePrinter 返回打印状态：失败");
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("YouAnEvo", "ClosePrinter ：" + ex.ToString());
            }

        }

        /// <summary>
        /// rbuf is sent as ASCII bytes, so any character outside ASCII becomes '?'. No trailing
        /// zero byte is appended to the array.
        /// </summary>
        public override void SendPreTare(string rbuf)
        {
            try
            {
                byte[] buf = new byte[32];
                if (send_pre_tare(Encoding.ASCII.GetBytes(rbuf)) != 240)
                {
                    Log.WriteLog("YouAnEvo", "SendPreTare 返回去皮状态：失败");
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("YouAnEvo", "SendPreTare ：" + ex.ToString());
            }
        }

        public override void SendTare(string rbuf)
        {
            try
            {
                byte[] buf = new byte[32];
                // The same ASCII conversion applies here. Only a return of 240 counts as success.
                if (set_tare_bykey(Encoding.ASCII.GetBytes(rbuf)) != 240)
                {
                    Log.WriteLog("YouAnEvo", "SendTare 返回去皮状态：失败");
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("YouAnEvo", "SendTare ：" + ex.ToString());
            }
        }
        public override void CleanTare(string rbuf)
        {
            try
            {
                byte[] buf = new byte[32];
                // Same convention as SendTare: an ASCII byte array goes in, and 240 means success.
                if (clear_tare(Encoding.ASCII.GetBytes(rbuf)) != 240)
                {
                    Log.WriteLog("YouAnEvo", "CleanTare 返回清皮状态：失败");
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("YouAnEvo", "CleanTare ：" + ex.ToString());
            }
        }
        public override void SendZero()
        {
            try
            {
                // A return other than 240 is logged and not surfaced to the caller.
                if (send_zero() != 240)
                {
                    Log.WriteLog("YouAnEvo", "SendZero 返回清零状态：失败");
                }

            }
            catch (Exception ex)
            {
                Log.WriteLog("YouAnEvo", "SendZero ：" + ex.ToString());
            }
        }

        public override void OpenCashDrawer()
        {
            // The native call runs on a new foreground thread, so the caller returns at once. The
            // try sits inside the thread because an unhandled exception there would end the
            // process.
            Thread thread = new Thread(new ThreadStart(() =>

            {
                try
                {
                    if (OpenCashDrawerEx() != 240)
                    {
                        Log.WriteLog("YouAnEvo", "OpenCashDrawer 返回钱箱状态：失败");
                    }
                }
                catch (Exception ex)
                {
                    Log.WriteLog("YouAnEvo", "OpenCashDrawer ：" + ex.ToString());
                }
            }));
            thread.Start();
        }


        /// <summary>
        /// 释放打印
        /// </summary>
        /// <param name="printParams"></param>
        public override void Print(Dictionary<string, string> printParams)
        {
            // printParams must hold charWidth, an integer giving how many spaces a blank line
            // contains, and PrintXmlName, the layout file path. A missing key, bad number or
            // unreadable file throws to the caller because nothing in Print is caught.
            int charWidth = int.Parse(printParams["charWidth"].ToString());
            string PrintXmlName = printParams["PrintXmlName"].ToString();
            //打印浓度
            SetPrintContrast(5);

            //读取XML文件  
            XmlDocument doc = new XmlDocument();
            // With no resolver, the loader does not fetch external DTDs or entities that the
            // layout file references.
            doc.XmlResolver = null;
            doc.Load(PrintXmlName);
            // Collects every descendant element named ele in document order, so nesting depth does
            // not matter.
            XmlNodeList a_nl = doc.DocumentElement.GetElementsByTagName("ele");
            foreach (XmlNode app in a_nl)
            {
                string content = ((XmlElement)app).InnerText;
                string row = ((XmlElement)app).GetAttribute("row").ToString();
                // GetAttribute returns an empty string when row is absent, so such elements fall
                // to the default case and print their text. "br" prints charWidth spaces. "QRCode"
                // prints QrCode.bmp from the application folder and is skipped silently if that
                // file is missing.
                switch (row)
                {
                    case "br":
                        PrintTextByPaperWidth(new string(' ', charWidth), 23, 52);
                        break;
                    case "QRCode":

                        string path = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "QrCode.bmp";
                        if (System.IO.File.Exists(path))
                        {
                            PrintBitmapFile(path, 0);
                        }
                        break;
                    case "barcode":
                        PrintTextByPaperWidth(content, 23, 52);
                        break;
                    default:
                        PrintTextByPaperWidth(content, 23, 52);

                        break;
                }
            }
            // Three blank lines of charWidth spaces are appended after the layout, before the
            // print is started.
            PrintTextByPaperWidth(new string(' ', charWidth), 23, 52);
            PrintTextByPaperWidth(new string(' ', charWidth), 23, 52);
            PrintTextByPaperWidth(new string(' ', charWidth), 23, 52);
            // The queued lines are printed first; a cut is issued afterwards only when the
            // inherited Print_Cut is "1".
            BeginPrint(0);
            if (Print_Cut == "1")
            {
                BeginPrint(8);
            }
        }
    }
}
