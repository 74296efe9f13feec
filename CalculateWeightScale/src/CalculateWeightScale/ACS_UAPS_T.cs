/*
 * Drives a scale and receipt printer by calling functions exported from a native library in an
 * ACS_UAPS_T subfolder, with no serial port opened by this class. GetScaleReturnParams reads one
 * fixed-layout record per call. It parses the state bits and the two seven-character weight
 * fields, stores the net weight in WeightOut and returns all values as string pairs. The zero,
 * tare and clear-tare commands forward to the library and only log an exception or a result other
 * than 0xf0, so their callers never see a failure. Print walks the elements of a layout XML file
 * and buffers each line in the library, then issues the commands that print and, if set, cut.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using System.Xml;
using System.IO;
using System.IO.Ports;

namespace CalculateWeightScale
{
    public class ACS_UAPS_T : CalulateWeight
    {
        /// <summary>
        /// ScaleNameType joins a display text and, after the '*', the exact class name; the other
        /// scale classes in this namespace use the same pattern.
        /// </summary>
        public static string ScaleNameType = "有安ACS-UAPS-T PC秤*ACS_UAPS_T";
        public static string ScaleTip = "1、对设置项无要求，选秤即可\r\n" +
                                 "注意：打印使用驱动打印，选择打印类型即可";

        #region ACS-UAPS-T-DLL 动态链接方法
        /// <summary>
        /// Each import names the library by a relative path; if the file cannot be loaded, the
        /// first call throws, and the try blocks below catch and log that exception.
        /// </summary>
        [DllImport("ACS_UAPS_T\\pos_ad_dll.dll")]
        public static extern int read_baseinfo(byte[] buf);

        [DllImport("ACS_UAPS_T\\pos_ad_dll.dll")]
        public static extern int send_zero();

        [DllImport("ACS_UAPS_T\\pos_ad_dll.dll")]
        public static extern int send_tare(byte[] buf);

        [DllImport("ACS_UAPS_T\\pos_ad_dll.dll")]
        public static extern int send_pre_tare(byte[] buf);


        [DllImport("ACS_UAPS_T\\pos_ad_dll.dll")]
        public static extern int set_tare_bykey(byte[] buf);

        [DllImport("ACS_UAPS_T\\pos_ad_dll.dll")]
        public static extern int clear_tare(byte[] buf);
        [DllImport("ACS_UAPS_T\\pos_ad_dll.dll")]
        public static extern int read_standard(byte[] buf);


        /// <summary>
        /// Of these entry points, Print uses only PrintTextByPaperWidth, PrintBitmapFile and
        /// BeginPrint, and OpenCashDrawer uses only OpenCashDrawerEx.
        /// </summary>
        [DllImport("ACS_UAPS_T\\pos_ad_dll.dll")]
        public static extern int OpenCashDrawerEx();
        [DllImport("ACS_UAPS_T\\pos_ad_dll.dll")]
        public static extern int OpenCashDrawerEx_Aux();
        [DllImport("ACS_UAPS_T\\pos_ad_dll.dll")]
        public static extern int PrintText(byte[] str, int FontSize);
        [DllImport("ACS_UAPS_T\\pos_ad_dll.dll")]
        public static extern int BeginPrint(int PrintType);
        [DllImport("ACS_UAPS_T\\pos_ad_dll.dll")]
        public static extern int PrintTextByPaperWidth(string str, int FontSize, int PaperWidth);
        [DllImport("ACS_UAPS_T\\pos_ad_dll.dll")]
        public static extern int PrintBitmapFile(string BmpFileName, int LabelAngle);

        #endregion

        /// <summary>
        /// Sets the inherited IsPCPrint flag, which matches ScaleTip saying that printing goes
        /// through the driver.
        /// </summary>
        public ACS_UAPS_T()
        {
            this.IsPCPrint = true;
        }

        /// <summary>
        /// Every panel and label flag is set to "true" except btnRefWeight, and Interval is "100";
        /// Dictionary.Add throws if a key is already present, so the caller must pass a dictionary
        /// without these keys.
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
        /// Opening needs no port settings: it calls read_baseinfo once with a 32-byte buffer, and
        /// neither the return value nor the buffer content is checked.
        /// </summary>
        public override void Open()
        {
            byte[] rbuf = new byte[32];
            ACS_UAPS_T.read_baseinfo(rbuf);
            string res = System.Text.Encoding.Default.GetString(rbuf);
        }

        /// <summary>
        /// All locals start as zero or false, so when the read or the parsing throws, the
        /// dictionary still gets every key, holding whatever values were reached before the
        /// exception.
        /// </summary>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            decimal outDecimalTare = 0;
            decimal outDecimalWeight = 0;
            bool isstable = false, iszero = false, issuttle = false, isoverloat = false, isbelowLoad = false;
            string Message = "";
            dictParams = new Dictionary<string, string>();
            byte[] rbuf = new byte[32];
            string strReturn = string.Empty;
            try
            {
                // The library fills the 32-byte buffer as follows: byte 0 holds status bits, bytes
                // 1-7 the net weight as text, byte 8 a separator and bytes 9-15 the tare as text.
                ACS_UAPS_T.read_standard(rbuf);
                string res = System.Text.Encoding.Default.GetString(rbuf);
                if (rbuf.Length >= 18)
                {
                    strReturn = "成功--";
                    strReturn += "\n State：";
                    // Status bits: 0x01 means stable, 0x02 at zero and 0x04 tare present, and
                    // other bits are ignored; for example 0x05 gives stable, not at zero, with
                    // tare.
                    byte state = rbuf[0];
                    if ((state & 0x01) == 0x01)
                    {
                        isstable = true;
                        strReturn += "稳定";
                    }
                    else
                    {
                        isstable = false;
                        strReturn += "动态";
                    }
                    if ((state & 0x02) == 0x02)
                    {
                        iszero = true;
                        strReturn += "零位";
                    }
                    else
                    {
                        iszero = false;
                        strReturn += "非零位";
                    }
                    if ((state & 0x04) == 0x04)
                    {
                        issuttle = true;
                        strReturn += "有皮重";
                    }
                    else
                    {
                        issuttle = false;
                        strReturn += "无皮重";
                    }

                    // strReturn is a readable trace of the record and reaches the log only in the
                    // catch block below.
                    strReturn += "\n Net_weight：" + System.Text.Encoding.Default.GetString(rbuf, 1, 7);
                    strReturn += "\n FixSeparator：" + System.Text.Encoding.Default.GetString(rbuf, 8, 1);
                    strReturn += "\n Tare_weight：" + System.Text.Encoding.Default.GetString(rbuf, 9, 7);

                    // Convert.ToDecimal parses with the current culture and throws on text that is
                    // not a number; because the net weight is parsed first, a bad tare field
                    // leaves the net weight set and the tare at 0.
                    outDecimalWeight = Convert.ToDecimal(System.Text.Encoding.Default.GetString(rbuf, 1, 7));
                    outDecimalTare = Convert.ToDecimal(System.Text.Encoding.Default.GetString(rbuf, 9, 7));
                }
            }
            catch (Exception e1)
            {
                strReturn = "异常:" + e1.Message.ToString();
                // The log gets the exception message plus the buffer decoded as text, up to but
                // not including its last byte.
                string logText = "GetWeightFromScale 返回取重完整数据："+strReturn+System.Text.Encoding.Default.GetString(rbuf, 0, rbuf.Length - 1);
                Log.WriteLog("有安ACS-UAPS-T", logText);
            }

            // WeightOut is updated even after a failed read, so it then holds 0 or the net weight
            // parsed before the failure.
            WeightOut = outDecimalWeight;
            
            dictParams.Add("IsStable", isstable.ToString());
            dictParams.Add("IsZero", iszero.ToString());
            dictParams.Add("IsSuttle", issuttle.ToString());
            // Nothing in this class sets the overload or below-load values, so both are always
            // reported as False.
            dictParams.Add("IsOverLoad", isoverloat.ToString());
            dictParams.Add("IsBelowLoad", isbelowLoad.ToString());
            dictParams.Add("Weight", outDecimalWeight.ToString());
            dictParams.Add("TareWeight", outDecimalTare.ToString());
            // The error entry comes from the inherited MessageOut, not from this method's
            // exception text.
            dictParams.Add("ErrorMessage", MessageOut);

        }

        /// <summary>
        /// The argument is encoded as ASCII bytes for the library, and a null argument makes
        /// GetBytes throw, which the catch logs; a return other than 0xf0 is logged as a failure
        /// and nothing is reported to the caller.
        /// </summary>
        public override void SendPreTare(string rbuf)
        {
            try
            {
                byte[] rbuf2 = new byte[32];
                int result = ACS_UAPS_T.send_pre_tare(Encoding.ASCII.GetBytes(rbuf));
                if (result != 0xf0)
                {
                    Log.WriteLog("有安ACS-UAPS-T", "SendPreTare 返回去皮状态：失败");
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("有安ACS-UAPS-T", "SendPreTare ：" + ex.ToString());
            }
        }

        /// <summary>
        /// Taring goes through set_tare_bykey and follows the same ASCII encoding, 0xf0 check and
        /// logging as SendPreTare.
        /// </summary>
        public override void SendTare(string rbuf)
        {
            try
            {
                byte[] rbuf2 = new byte[32];
                int result = ACS_UAPS_T.set_tare_bykey(Encoding.ASCII.GetBytes(rbuf));
                if (result != 0xf0)
                {
                    Log.WriteLog("有安ACS-UAPS-T", "SendTare 返回去皮状态：失败");
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("有安ACS-UAPS-T", "SendTare ：" + ex.ToString());
            }
        }

        /// <summary>
        /// Clearing the tare goes through clear_tare, with the same encoding, result check and
        /// logging.
        /// </summary>
        public override void CleanTare(string rbuf)
        {
            try
            {
                byte[] rbuf2 = new byte[32];
                int result = ACS_UAPS_T.clear_tare(Encoding.ASCII.GetBytes(rbuf));
                if (result != 0xf0)
                {
                    Log.WriteLog("有安ACS-UAPS-T", "CleanTare 返回清皮状态：失败");
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("有安ACS-UAPS-T", "CleanTare ：" + ex.ToString());
            }
        }

        /// <summary>
        /// Zeroing takes no argument; like the tare commands, it logs any result other than 0xf0
        /// and any exception.
        /// </summary>
        public override void SendZero()
        {
            try
            {
                int result = ACS_UAPS_T.send_zero();
                if (result != 0xf0)
                {
                    Log.WriteLog("有安ACS-UAPS-T", "SendZero 返回清零状态：失败");
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("有安ACS-UAPS-T", "SendZero ：" + ex.ToString());
            }
        }

        /// <summary>
        /// The drawer call runs on a new thread so the caller returns at once. That thread is a
        /// foreground thread by default, so it keeps the process alive until the native call
        /// returns, and any failure is only logged from that thread.
        /// </summary>
        public override void OpenCashDrawer()
        {
            System.Threading.Thread OpenCashDrawerThread = new System.Threading.Thread(new System.Threading.ThreadStart(() => {
                try
                {
                    int result = ACS_UAPS_T.OpenCashDrawerEx();
                    if (result != 0xf0)
                    {
                        Log.WriteLog("有安ACS-UAPS-T", "OpenCashDrawer 返回钱箱状态：失败");
                    }
                }
                catch (Exception ex)
                {
                    Log.WriteLog("有安ACS-UAPS-T", "OpenCashDrawer ：" + ex.ToString());
                }
            }));
            OpenCashDrawerThread.Start();
        }

        /// <summary>
        /// Print has no try block: a missing charWidth or PrintXmlName key, a charWidth that is not
        /// a number, or an XML file that cannot be loaded throws to the caller before anything is
        /// buffered.
        /// </summary>
        public override void Print(Dictionary<string, string> printParams)
        {
            int charWidth = int.Parse(printParams["charWidth"].ToString());
            string PrintXmlName = printParams["PrintXmlName"].ToString();

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(PrintXmlName);



            // GetElementsByTagName returns every ele element under the root at any depth, in
            // document order, and each one is printed according to its row attribute; an element
            // without row gets an empty string and falls to the default text case.
            foreach (XmlElement xe in xmlDoc.DocumentElement.GetElementsByTagName("ele"))
            {
                string value = xe.InnerText;
                string attr = xe.GetAttribute("row").ToString();
                switch (attr)
                {
                    case "br":
                        // A br row prints charWidth spaces, giving a blank line as wide as the
                        // caller's character width; every text call passes 23 as the font size and
                        // 52 as the paper width.
                        ACS_UAPS_T.PrintTextByPaperWidth(new string(' ', charWidth), 23, 52);
                        break;
                    case "QRCode":
                        // The QR image is read from QrCode.bmp in the application base directory
                        // and must already exist there; if the file is absent, the row is skipped
                        // without a log entry.
                        string path = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "QrCode.bmp";
                        if (!File.Exists(path))
                        {
                            break;
                        }
                        ACS_UAPS_T.PrintBitmapFile(path, 0);
                        break;
                    case "barcode":
                        // Barcode rows are printed as plain text, exactly like the default case.
                        ACS_UAPS_T.PrintTextByPaperWidth(value, 23, 52);
                        break;
                    default:
                        ACS_UAPS_T.PrintTextByPaperWidth(value, 23, 52);
                        break;
                }
            }
            // Three blank lines follow the last element before the buffered output is printed.
            ACS_UAPS_T.PrintTextByPaperWidth(new string(' ', charWidth), 23, 52);
            ACS_UAPS_T.PrintTextByPaperWidth(new string(' ', charWidth), 23, 52);
            ACS_UAPS_T.PrintTextByPaperWidth(new string(' ', charWidth), 23, 52);
            //打印完成后对缓冲区中的指令进行真实打印 
            ACS_UAPS_T.BeginPrint(0);
            //切纸<在不切纸模式下有效> 
            ACS_UAPS_T.BeginPrint(7);
            // Print_Cut is an inherited setting, and only the exact string "1" adds the
            // BeginPrint(8) call.
            if (Print_Cut == "1")
            {
                ACS_UAPS_T.BeginPrint(8);
            }
        }
    }
}
