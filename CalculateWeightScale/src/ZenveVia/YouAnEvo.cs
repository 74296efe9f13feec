/*
 * Connects a scale with a built-in receipt printer through the native pos_ad_UAN library in the
 * YouAn folder, and uses the Windows Beep function for alerts. YouAnEvo plugs into the
 * CalulateWeight base. UIControl tells the host which weighing panels and buttons to show and sets
 * a 100 ms refresh interval. GetScaleReturnParams reads one weight frame and reports it as a
 * string dictionary. The tare, zero and cash-drawer methods forward to the library and log any
 * return code other than 240. For printing, OpenPrinterInit writes a default config file if none
 * exists and then opens the printer, and Print lays out an XML template line by line before
 * calling BeginPrint.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using System.Xml;
using System.IO;
using System.Drawing.Imaging;

namespace ZenveVia
{
    /// <summary>
    /// 枚举类型
    /// </summary>
    public enum DataEncodeMode
    {
        Dec,
        Hex
    }

    public class YouAnEvo : CalulateWeight
    {
        //秤产品名称（string）
        public static string ScaleNameType = "有安T-5158-PC秤*YouAnEvo";

        //厂家支持类别（string）
        public static string ScaleTip = "1、对设置项无要求，选秤即可\r\n注意：打印使用驱动打印，选择打印类型即可";

        #region 有安双屏一体秤类属性

        //秤基本信息
        [DllImport("YouAn\\pos_ad_UAN.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int read_baseinfo(Byte[] buf);

        //秤取重
        [DllImport("YouAn\\pos_ad_UAN.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int read_standard_stdcall(Byte[] str);

        //打印机驱动打开
        [DllImport("YouAn\\pos_ad_UAN.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int OpenPrinter();
        //打印机驱动关闭
        [DllImport("YouAn\\pos_ad_UAN.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int ClosePrinterEx();

        //设置秤型号类型
        [DllImport("YouAn\\pos_ad_UAN.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int SetScaleType(int scaleType);

        //开始打印
        [DllImport("YouAn\\pos_ad_UAN.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int BeginPrint(int PrintType);

        //发票纸规格设置，设置后打印内容垂直居中
        [DllImport("YouAn\\pos_ad_UAN.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int SetInvoiceParameter(int HeaderReserveRows, int DataRows);

        //打印值
        [DllImport("YouAn\\pos_ad_UAN.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int PrintText(string str, int FontSize);

        //打印值
        [DllImport("YouAn\\pos_ad_UAN.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int PrintTextByPaperWidth(string str, int FontSize, int PaperWidth);

        //设置打印对比度
        [DllImport("YouAn\\pos_ad_UAN.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int SetPrintContrast(int Contrast);

        //设置照片打出
        [DllImport("YouAn\\pos_ad_UAN.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int PrintBitmapFile(string bmpFilePath, int LabelAngle);

        //秤功能
        [DllImport("YouAn\\pos_ad_UAN.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int send_zero();

        //秤功能
        [DllImport("YouAn\\pos_ad_UAN.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int send_pre_tare(Byte[] str);

        //秤功能
        [DllImport("YouAn\\pos_ad_UAN.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int set_tare_bykey(Byte[] str);

        //秤功能
        [DllImport("YouAn\\pos_ad_UAN.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int clear_tare(Byte[] str);

        //出钱箱
        [DllImport("YouAn\\pos_ad_UAN.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int OpenCashDrawerEx();

        //Beep声
        [DllImport("kernel32.dll")]
        public static extern int Beep(int dw, int du);

        #endregion

        /// <summary>
        /// 连接秤初始化
        /// </summary>
        public YouAnEvo()
        {
            // Set at construction, so IsPCPrint is already true before any other member of the
            // instance is called.
            IsPCPrint = true;//驱动打印
        }

        /// <summary>
        /// 界面控制
        /// </summary>
        /// <param name="ControlParams">对象字典（）</param>
        public override void UIControl(Dictionary<string, string> ControlParams)
        {
            // Dictionary.Add throws ArgumentException on a duplicate key, so the dictionary passed
            // in must not already hold any of these keys, and calling UIControl twice on the same
            // dictionary fails at the first repeated key.
            ControlParams.Add("PanelWeightState", "true");//是否显示称状态
            ControlParams.Add("PanelWeightData", "true");//是否显示称重量 
            ControlParams.Add("PanelWeightButton", "true");//是否显示称按钮 

            ControlParams.Add("lblWeightState", "true");//是否显示状态文本 
            ControlParams.Add("plStable", "true");//是否显示稳定状态 
            ControlParams.Add("lblStable", "true");//是否显示稳定状态文字 
            ControlParams.Add("plZero", "true");//是否显示零位状态 
            ControlParams.Add("lblZero", "true");//是否显示零位状态文字 
            ControlParams.Add("plSuttle", "true");//是否显示去皮状态
            ControlParams.Add("lblSuttle", "true");//是否显示去皮状态文字 
            ControlParams.Add("lblScaleWeight", "true");//是否显示称重文字 
            ControlParams.Add("lblNumScaleWeight", "true");//是否显示称重量文字 
            ControlParams.Add("lblTareWeight", "true");//是否显示皮重文字 
            ControlParams.Add("lblNumTareWeight", "true");//是否显示皮重量文字 
            // The manual fetch button is hidden, while the zero, tare and clear buttons below are
            // shown.
            ControlParams.Add("btnRefWeight", "false");//是否显示取数按钮

            ControlParams.Add("SendZero", "true");//是否显示调零按钮
            ControlParams.Add("SendTare", "true");//是否显示置皮按钮
            ControlParams.Add("CleanTare", "true");//是否显示清除按钮

            //秤接口刷新频率
            ControlParams.Add("Interval", "100");//100ms 刷新
        }

        /// <summary>
        /// 取秤数
        /// </summary>
        /// <param name="dictParams">content里的状态对象字典 : dictParams.Add("IsStable", s); dictParams.Add("IsZero", s); dictParams.Add("IsSuttle", s); dictParams.Add("Weight", s); dictParams.Add("ErrorMessage", s);</param>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            // These defaults are what get reported whenever the read does not return 240 or
            // throws: every flag is false and both weights are 0.
            decimal tareWeight = 0;//皮重
            decimal weight = 0;//秤重
            bool isStable = false;//稳定
            bool isZero = false;//零位
            bool isSuttle = false;//有去皮
            bool isOverLoad = false;//超载
            bool isBelowLoad = false;//小于满量程的20%
            string error = string.Empty;

            dictParams = new Dictionary<string, string>();
            int result = 0;
            // The library fills this buffer. In the 240 case it is read as byte 0 for the state
            // flags, bytes 1–7 for the net weight as text, byte 8 for a separator, and bytes 9–15
            // for the tare weight as text.
            Byte[] scaleWeight = new Byte[32];//类型1取值长度，返回不足16的值或类型2返回长度不足32，则说明此信息不可用
            string mesage = string.Empty;

            try
            {
                // The return code, not the buffer contents, decides which branch of the switch
                // runs below.
                result = read_standard_stdcall(scaleWeight);

                /* 
                 * State
bit 0 stable，bit1 zero，bit2 deducted tare
Net_weight
Tare_weight 
 */

                if (scaleWeight.Length >= 18)
                {

                    switch (result)
                    {
                        // -2 sets the overload flag and beeps, leaving both weights at 0.
                        case -2:
                            {
                                isOverLoad = true;
                                // Beep(1000, 100) asks for a 1000 Hz tone for 100 ms. The kernel32
                                // call blocks until the tone ends, so each read that lands here
                                // takes at least that long.
                                Beep(1000, 100);
                                break;
                            }
                        // -1 sets isBelowLoad (under 20% of full scale, per its declaration) and
                        // beeps the same way.
                        case -1:
                            {
                                isBelowLoad = true;
                                Beep(1000, 100);
                                break;
                            }
                        // 240 is the success code here and in every other call to the library in
                        // this class.
                        case 240:
                            {
                                mesage = "成功--";
                                mesage += "\n State：";
                                // Each flag is tested by masking one bit of byte 0. For example,
                                // state 0x05 gives 0x05 & 0x01 = 1 (stable), 0x05 & 0x02 = 0 (not
                                // zero) and 0x05 & 0x04 = 4 (tare present).
                                Byte state = scaleWeight[0];
                                if ((state & 0x01) == 1)
                                {
                                    isStable = true;
                                    mesage += "稳定";
                                }
                                else
                                {
                                    isStable = false;
                                    mesage += "动态";
                                }

                                if ((state & 0x02) == 2)
                                {
                                    isZero = true;
                                    mesage += "零位";
                                }
                                else
                                {
                                    isZero = false;
                                    mesage += "非零位";
                                }

                                if ((state & 0x04) == 4)
                                {
                                    isSuttle = true;
                                    mesage += "有皮重";
                                }
                                else
                                {
                                    isSuttle = false;
                                    mesage += "无皮重";
                                }
                                // These lines only build the diagnostic text that the catch block
                                // writes to the log. Encoding.Default is the system ANSI code
                                // page.
                                mesage += "\n Net_weight：" + Encoding.Default.GetString(scaleWeight, 1, 7);
                                mesage += "\n FixSeparator：" + Encoding.Default.GetString(scaleWeight, 8, 1);
                                mesage += "\n Tare_weight：" + Encoding.Default.GetString(scaleWeight, 9, 7);

                                string scaleWeightValue = Encoding.Default.GetString(scaleWeight, 1, 7);
                                // Convert.ToDecimal parses with the current culture and accepts
                                // leading or trailing spaces and a sign, so "  1.250" gives 1.250.
                                // Non-numeric text throws FormatException, which is caught below.
                                // In that case the flags already set stay true while weight and
                                // tare stay 0.
                                weight = Convert.ToDecimal(scaleWeightValue);
                                string scaleTareWeightValue = Encoding.Default.GetString(scaleWeight, 9, 7);
                                // If only the tare text fails to parse, the net weight already
                                // assigned is kept and tare stays 0.
                                tareWeight = Convert.ToDecimal(scaleTareWeightValue);
                                break;
                            }
                        default:
                            {
                                // Any other return code leaves all the defaults in place.
                                mesage = "失败";
                                break;
                            }
                    }
                }



            }
            catch (Exception ex)
            {
                mesage = "异常:" + ex.Message.ToString();
                // The log includes bytes 0 to 30 of the buffer (Length - 1 bytes), so raw frames
                // can be compared with the parsed result.
                string errorMessage = "GetWeightFromScale 返回取重完整数据：" + mesage + Encoding.Default.GetString(scaleWeight, 0, (scaleWeight.Length - 1));
                Log.WriteLog("YouAnEvo", errorMessage);
            }

            //写入称属性
            WeightOut = weight;

            // bool.ToString gives "True" or "False", and decimal.ToString uses the current
            // culture. Any failed read reports "False" and "0".
            dictParams.Add("IsStable", isStable.ToString());
            dictParams.Add("IsZero", isZero.ToString());
            dictParams.Add("IsSuttle", isSuttle.ToString());
            dictParams.Add("IsOverLoad", isOverLoad.ToString());
            dictParams.Add("IsBelowLoad", isBelowLoad.ToString());
            dictParams.Add("Weight", weight.ToString());
            dictParams.Add("TareWeight", tareWeight.ToString());
            // This entry takes the MessageOut member, not the local message text built above.
            dictParams.Add("ErrorMessage", MessageOut);
        }

        /// <summary>
        /// 初始化打印机状态
        ///  接口方式 PC驱动此方法不可用
        /// </summary>
        public override void OpenPrinterInit()
        {
            int result = 0;
            try
            {
                // Runs before OpenPrinter, so on a first run config_uan.txt already exists when
                // the printer is opened. An existing file is left unchanged.
                CreateYouAnConfig();
                result = OpenPrinter();
                // A failure is only logged. The method returns normally either way, so callers
                // cannot tell success from failure.
                if (result != 240)
                {
                    Log.WriteLog("YouAnEvo", "OpenPrinterInit 返回打印状态：失败");
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("YouAnEvo", "OpenPrinterInit ：" + ex.ToString());
            }
        }

        /// <summary>
        /// 关闭打印机
        ///  接口方式 PC驱动此方法不可用
        /// </summary>
        public override void ClosePrinter()
        {
            int result = 0;
            try
            {
                // Logged and swallowed the same way as in OpenPrinterInit.
                result = ClosePrinterEx();
                if (result != 240)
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
        /// 调皮(去皮)
        /// </summary>
        public override void SendPreTare(string rbuf)
        {
            int result = 0;
            try
            {
                Byte[] weight = new Byte[32];
                // The 32-byte array is replaced by the result of GetBytes, so the buffer passed on
                // is exactly as long as rbuf, with no trailing zero added. Non-ASCII characters
                // become '?'. A null rbuf throws ArgumentNullException, which the catch logs.
                weight = System.Text.Encoding.ASCII.GetBytes(rbuf);
                // The tare value is passed as ASCII text, in the same text form that weights are
                // read back in GetScaleReturnParams.
                result = send_pre_tare(weight);
                if (result != 240)
                {
                    Log.WriteLog("YouAnEvo", "SendPreTare 返回去皮状态：失败");
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("YouAnEvo", "SendPreTare ：" + ex.ToString());
            }
        }

        /// <summary>
        /// 置皮(去皮)
        /// </summary>
        public override void SendTare(string rbuf)
        {
            int result = 0;
            try
            {
                Byte[] weight = new Byte[32];
                // Same conversion as SendPreTare, but the bytes go to set_tare_bykey instead of
                // send_pre_tare.
                weight = System.Text.Encoding.ASCII.GetBytes(rbuf);
                result = set_tare_bykey(weight);
                if (result != 240)
                {
                    Log.WriteLog("YouAnEvo", "SendTare 返回去皮状态：失败");
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("YouAnEvo", "SendTare ：" + ex.ToString());
            }
        }

        /// <summary>
        /// 清皮重
        /// </summary>
        public override void CleanTare(string rbuf)
        {
            int result = 0;
            try
            {
                Byte[] weight = new Byte[32];
                // clear_tare also takes the caller's text as ASCII bytes, converted the same way
                // as the other tare calls.
                weight = System.Text.Encoding.ASCII.GetBytes(rbuf);
                result = clear_tare(weight);
                if (result != 240)
                {
                    Log.WriteLog("YouAnEvo", "CleanTare 返回清皮状态：失败");
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("YouAnEvo", "CleanTare ：" + ex.ToString());
            }
        }

        /// <summary>
        /// 调零
        /// </summary>
        public override void SendZero()
        {
            int result = 0;
            try
            {
                // Takes no input. A non-240 return is only logged.
                result = send_zero();
                if (result != 240)
                {
                    Log.WriteLog("YouAnEvo", "SendZero 返回清零状态：失败");
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("YouAnEvo", "SendZero ：" + ex.ToString());
            }
        }

        /// <summary>
        /// 打印机启动钱箱 接口方式 PC 驱动此方法不可用
        /// </summary>
        public override void OpenCashDrawer()
        {
            // Runs on a new thread so the caller does not wait on the drawer. The thread is a
            // foreground thread by default, so it keeps the process alive until the native call
            // returns. Errors are logged from that thread.
            new System.Threading.Thread(delegate()
            {
                int result = 0;
                try
                {
                    result = OpenCashDrawerEx();
                    if (result != 240)
                    {
                        Log.WriteLog("YouAnEvo", "OpenCashDrawer 返回钱箱状态：失败");
                    }
                }
                catch (Exception ex)
                {
                    Log.WriteLog("YouAnEvo", "OpenCashDrawer ：" + ex.ToString());
                }
            }).Start();
        }

        /// <summary>
        /// 模版打印称重单
        /// </summary>
        /// <param name="printParams">打印对象字典</param>
        public override void Print(Dictionary<string, string> printParams)
        {
            // Print has no try/catch. A missing key (KeyNotFoundException), a non-numeric
            // charWidth (FormatException) or an unreadable XML file goes straight up to the
            // caller.
            int charWidth = int.Parse(printParams["charWidth"].ToString());//票据宽度
            string printSetXmlName = printParams["PrintXmlName"].ToString();//票据设置文件

            // Contrast is set to 5 on every Print call, before any content is sent.
            SetPrintContrast(5);//设置打印字体黑白程度

            XmlDocument myXmlDocumnet = new XmlDocument();
            myXmlDocumnet.Load(printSetXmlName);
            XmlElement myXmlElement = myXmlDocumnet.DocumentElement;
            // GetElementsByTagName returns every descendant named "ele" in document order, which
            // sets the printed line order.
            XmlNodeList eleList = myXmlElement.GetElementsByTagName("ele");
            ScaleTool scaleTool = new ScaleTool();

            // The top image is printed only when the key exists and its value is non-empty.
            // ScaleTool turns the data into a file, and the returned path is what gets printed.
            if (printParams.ContainsKey("TopFileData") && !string.IsNullOrEmpty(printParams["TopFileData"]))
            {
                string topFilePath = scaleTool.CreateImageFromBytes("YouAn\\PosTemplatePicTop", printParams["TopFileData"]);
                PrintBitmapFile(topFilePath, 0);
            }

            foreach (XmlElement node in eleList)
            {
                string innerText = node.InnerText;
                // GetAttribute returns an empty string when "row" is absent, so such elements fall
                // to the default case and print their text.
                string rowAttribute = node.GetAttribute("row").ToString();
                switch (rowAttribute)
                {
                    case "br":
                        // A "br" row prints charWidth spaces. For example, charWidth 32 sends 32
                        // spaces. All text here uses font 23 and paper width 52, whatever
                        // charWidth is.
                        PrintTextByPaperWidth(new string(' ', charWidth), 23, 52);
                        break;
                    case "QRCode":
                        // The QR image is read from QrCode.bmp in the application base folder. If
                        // the file is missing, the row is skipped without any output or log.
                        string codePath = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "QrCode.bmp";
                        if (File.Exists(codePath))
                        {
                            PrintBitmapFile(codePath, 0);
                        }
                        break;
                    // Barcode rows are sent as plain text, exactly like the default case.
                    case "barcode":
                        PrintTextByPaperWidth(innerText, 23, 52);
                        break;
                    default:
                        PrintTextByPaperWidth(innerText, 23, 52);
                        break;
                }
            }

            // The bottom image follows the same rule as the top one: it is printed only when
            // present and non-empty.
            if (printParams.ContainsKey("BottomFileData") && !string.IsNullOrEmpty(printParams["BottomFileData"]))
            {
                string bottomFilePath = scaleTool.CreateImageFromBytes("YouAn\\PosTemplatePicBottom", printParams["BottomFileData"]);
                PrintBitmapFile(bottomFilePath, 0);
            }

            // Three blank lines of charWidth spaces end the content before the job is started.
            PrintTextByPaperWidth(new string(' ', charWidth), 23, 52);
            PrintTextByPaperWidth(new string(' ', charWidth), 23, 52);
            PrintTextByPaperWidth(new string(' ', charWidth), 23, 52);

            // Nothing above starts printing. BeginPrint(0) is issued after all content has been
            // queued. A second BeginPrint, with type 8, follows only when Print_Cut is exactly
            // "1".
            BeginPrint(0);
            if (Print_Cut == "1")
            {
                BeginPrint(8);
            }
        }

        /// <summary>
        /// 根据PC驱动打印选择的打印类型设置config文件
        /// </summary>
        private void CreateYouAnConfig()
        {
            try
            {
                // The file is written only if it does not exist, so manual edits to an existing
                // config survive.
                string configPath = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "\\YouAn\\config_uan.txt";
                if (!File.Exists(configPath))
                {
                    // Each entry is one key=value line. The empty strings become blank lines in
                    // the file.
                    string[] configString = { "AD_ex_port=COM3", "AD_com_port=COM3", "AD_con_port=COM3", "AD_filter=7", "",
                    "Ticket_prt_driver=POS58", "Ticket_X_offset=0", "Ticket_font_ratio=100", "",
                    "Label_prt_driver=POS58", "Label_feed_offset=4", "Label_contrast=4", "Ticket_End_line=0",
                    "AD_com_porttype=","TXT_font_type=Windows","AUTOCUTOPTION=0"};

                    // WriteAllLines throws if the YouAn folder is missing. The empty catch
                    // swallows that and any other error, so OpenPrinterInit carries on to
                    // OpenPrinter.
                    File.WriteAllLines(configPath, configString, System.Text.Encoding.Default);
                }
            }
            catch
            {
            }
        }
    }
}
