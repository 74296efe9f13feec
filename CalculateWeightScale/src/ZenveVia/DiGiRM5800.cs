/*
 * Drives a scale and its receipt printer through functions imported from a native library,
 * treating a return value of 240 as success. GetScaleReturnParams calls read_standard into a
 * 32-byte buffer and decodes a status byte and two seven-character weight fields; each poll starts
 * from default values, and only WeightOut is stored on the instance. The zero, tare, cash drawer
 * and printer methods each wrap one native call and log any other return code. ScalePrintInfo
 * passes ready-made text to PrintText and then calls BeginPrint, while Print builds the text line
 * by line from an XML layout and finishes by cutting the paper.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Text;
using System.Xml;
using System.Runtime.InteropServices;

namespace ZenveVia
{
	 public class DiGiRM5800:CalulateWeight
    {
        #region 可初始化
        /// <summary>
        /// Display text and class name joined by an asterisk; the part after the asterisk is this
        /// class's own name.
        /// </summary>
        public static string ScaleNameType = "寺岗RM-5800-PC秤*DiGiRM5800";
        public static string ScaleTip = "1、对设置项无要求，选秤即可\r\n注意：打印使用驱动打印，选择打印类型即可";
        #endregion

        #region 可变量

        /// <summary>
        /// Every import uses stdcall with ANSI strings. read_standard fills the caller's byte array
        /// in place, and GetScaleReturnParams passes it 32 bytes.
        /// </summary>
        [DllImport("RM5800PC.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 read_standard(byte[] str);


        [DllImport("RM5800PC.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 OpenPrinter();

        [DllImport("RM5800PC.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 PrintText(byte[] str, int FontSize);

        [DllImport("RM5800PC.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int ClosePrinterEx();

        [DllImport("RM5800PC.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int BeginPrint(int PrintType);

        [DllImport("RM5800PC.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int PrintBitmap(string bmpFilePath, int LabelAngle);

        [DllImport("RM5800PC.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 send_zero();

        [DllImport("RM5800PC.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 send_tare(string rbuf);

        [DllImport("RM5800PC.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int OpenCashDrawerEx();

        [DllImport("RM5800PC.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int CutPaper();

        public DiGiRM5800()
        {
            IsPCPrint = true;
        }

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
            // Polled at an interval of 100, half the value the other scale classes use.
            ControlParams.Add("Interval", "100");
        }

        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            decimal tareWeight = 0;
            decimal weight = 0;
            bool stable = false;
            bool zero = false;
            bool suttle = false;
            bool overLoad = false;
            bool belowLoad = false;
            string info = string.Empty;

            dictParams = new Dictionary<string, string>();
            Int32 nReturn = 0;
            byte[] lpReadStandard = new byte[32];
            string strInfo = string.Empty;
            try
            {
                // Only a return of 240 is decoded. Any other code leaves every value at its
                // default, so the poll reports a weight of 0 and all flags false.
                nReturn = read_standard(lpReadStandard);
                if (lpReadStandard.Length >= 18)
                {
                    switch (nReturn)
                    {
                        case 240:
                            strInfo = "成功--";
                            strInfo += "\n State：";
                            // Bit 0 is stability, bit 1 is zero and bit 2 is tare present; for
                            // example, a status byte of 0x05 means stable, not at zero, tare set.
                            Byte read_state = lpReadStandard[0]; //称重信号状态
                            if ((read_state & 0x0001) == 1)
                            {//稳定符号
                                stable = true;
                                strInfo += "稳定";
                            }
                            else
                            {
                                stable = false;
                                strInfo += "动态";
                            }
                            if ((read_state & 0x0002) == 2)
                            {//零位符号
                                zero = true;
                                strInfo += "零位";
                            }
                            else
                            {
                                zero = false;
                                strInfo += "非零位";
                            }
                            if ((read_state & 0x0004) == 4)
                            {//皮重符号
                                suttle = true;
                                strInfo += "有皮重";
                            }
                            else
                            {
                                suttle = false;
                                strInfo += "无皮重";
                            }
                            // Byte layout read here: [1..7] net weight text, [8] separator,
                            // [9..15] tare text. strInfo reaches the log only in the catch below.
                            strInfo = strInfo + "\n Net_weight：" + System.Text.Encoding.Default.GetString(lpReadStandard, 1, 7);
                            strInfo = strInfo + "\n FixSeparator：" + System.Text.Encoding.Default.GetString(lpReadStandard, 8, 1);
                            strInfo = strInfo + "\n Tare_weight：" + System.Text.Encoding.Default.GetString(lpReadStandard, 9, 7);
                            string weightInfo = System.Text.Encoding.Default.GetString(lpReadStandard, 1, 7);//称重重量
                            // Convert.ToDecimal uses the current culture and accepts surrounding
                            // spaces, but text that is not a number throws. Because the tare is
                            // parsed after this, a bad tare field keeps the parsed weight and
                            // flags while the tare stays 0.
                            weight = Convert.ToDecimal(weightInfo);
                            string tareInfo = System.Text.Encoding.Default.GetString(lpReadStandard, 9, 7);//去皮重量
                            tareWeight = Convert.ToDecimal(tareInfo);
                            break;
                        default:
                            strInfo = "失败";
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                strInfo = "异常:" + ex.Message.ToString();
                // Logs the error together with all but the last byte of the raw buffer.
                string strLog = "GetWeightFromScale 返回取重完整数据：" + strInfo + System.Text.Encoding.Default.GetString(lpReadStandard, 0, lpReadStandard.Length - 1);
                Log.WriteLog("DiGiRM5800", strLog);
            }
            // Overwritten on every poll, with 0 after a failed read.
            this.WeightOut = weight;
            //除了称重重量的其它参数即表示的意义相同即可
            dictParams.Add("IsStable", stable.ToString());
            dictParams.Add("IsZero", zero.ToString());
            dictParams.Add("IsSuttle", suttle.ToString());
            // overLoad and belowLoad are never set in this method, so they are always reported
            // false.
            dictParams.Add("IsOverLoad", overLoad.ToString());
            dictParams.Add("IsBelowLoad", belowLoad.ToString());
            dictParams.Add("Weight", weight.ToString());
            dictParams.Add("TareWeight", tareWeight.ToString());
            dictParams.Add("ErrorMessage", MessageOut);
        }

        public override void SendZero()
        {
            int nReturn = 0;
            try
            {
                nReturn = send_zero();
                // 240 means success; any other code is only logged and is not passed back to the
                // caller.
                switch (nReturn)
                {
                    case 240:

                        break;
                    default:
                        Log.WriteLog("DiGiRM5800", "SendZero 返回清零状态：失败");
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("DiGiRM5800", "SendZero ：" + ex.ToString());
            }
        }

        public override void SendTare(string rbuf)
        {
            int nReturn = 0;
            try
            {
                // rbuf is passed unchanged to the native call as ANSI text.
                nReturn = send_tare(rbuf);
                switch (nReturn)
                {
                    case 240:

                        break;
                    default:
                        Log.WriteLog("DiGiRM5800", "SendTare 返回去皮状态：失败");
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("DiGiRM5800", "SendTare ：" + ex.ToString());
            }
        }

        public override void CleanTare(string rbuf)
        {
            int nReturn = 0;
            try
            {
                // Uses the same native send_tare call as SendTare, with whatever rbuf the caller
                // gives.
                nReturn = send_tare(rbuf);
                switch (nReturn)
                {
                    case 240:

                        break;
                    default:
                        Log.WriteLog("DiGiRM5800", "CleanTare 返回清皮状态：失败");
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("DiGiRM5800", "CleanTare ：" + ex.ToString());
            }
        }

        public override void OpenPrinterInit()
        {
            int nReturn = 0;
            try
            {
                nReturn = OpenPrinter();
                switch (nReturn)
                {
                    case 240:

                        break;
                    default:
                        Log.WriteLog("DiGiRM5800", "OpenPrinterInit 返回打印状态：失败");
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("DiGiRM5800", "OpenPrinterInit ：" + ex.ToString());
            }
        }

        public override void ClosePrinter()
        {
            int nReturn = 0;
            try
            {
                nReturn = ClosePrinterEx();
                switch (nReturn)
                {
                    case 240:

                        break;
                    default:
                        Log.WriteLog("DiGiRM5800", "ClosePrinter 返回打印状态：失败");
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("DiGiRM5800", "ClosePrinter ：" + ex.ToString());
            }
        }

        public override void ScalePrintInfo(string[] comParams, string[] scaleParams, string printInfo, string[] printParams, out string messageOut)
        {
            messageOut = string.Empty;
            int nReturn1 = 0;
            int nReturn2 = 0;
            string strResponse = string.Empty;
            int charWidth = 24;
            int panelWidth = 54;
            byte[] buffer = new byte[40 * 1024];
            if (printParams != null && printParams.Length > 0)
            {
                // Once printParams is non-empty it needs at least three entries: [0] and [1] must
                // be integers, and [2] may be empty.
                charWidth = Convert.ToInt32(printParams[0]);
                panelWidth = Convert.ToInt32(printParams[1]);

                if (!string.IsNullOrEmpty(printParams[2]))
                {
                    strResponse = printParams[2];
                }
            }

            // The font size passed to PrintText is fixed at 9, replacing the value read from
            // printParams[0].
            charWidth = 9;

            // Without a value in printParams[2], five line breaks separating runs of spaces are
            // added to the end of the text; a non-empty value suppresses them.
            if (string.IsNullOrEmpty(strResponse))
            {
                printInfo = printInfo + "       \r\n       \r\n       \r\n       \r\n       \r\n       ";
            }
            // Encoded with the system's default code page, matching the ANSI text that the import
            // declares.
            buffer = Encoding.Default.GetBytes(printInfo);

            try
            {
                // The text is handed over first and BeginPrint(0) runs after it; both must return
                // 240, or one failure line is logged.
                nReturn1 = PrintText(buffer, charWidth);
                nReturn2 = BeginPrint(0);
                if (nReturn1 != 240 || nReturn2 != 240)
                {
                    Log.WriteLog("DiGiRM5800", "寺岗PC电子秤打印失败");
                }
            }
            catch (Exception ex)
            {
                string strLog = string.Format("打印文本执行情况:打印文本设置执行:{0},打印文本打印执行:{1}", nReturn1, nReturn2).ToString();
                Log.WriteLog("DiGiRM5800", "ScalePrintInfo " + strLog + ex.ToString());
            }
        }

        public override void OpenCashDrawer()
        {
            int nReturn = 0;
            try
            {
                nReturn = OpenCashDrawerEx();
                switch (nReturn)
                {
                    case 240:

                        break;
                    default:
                        Log.WriteLog("DiGiRM5800", "OpenCashDrawer 返回钱箱状态：失败");
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("DiGiRM5800", "OpenCashDrawer ：" + ex.ToString());
            }
        }

        public override void Print(Dictionary<string, string> printParams)
        {
            // Nothing in this method is caught, so a missing key, a non-numeric width or an
            // unreadable XML file throws to the caller before anything is printed.
            int charWidth = int.Parse(printParams["charWidth"].ToString());
            int panelWidth = int.Parse(printParams["panelWidth"].ToString());
            string strXmlPath = printParams["PrintXmlName"].ToString();
            byte[] buffer = new byte[40 * 1024];
            byte[] bufferBr = new byte[40 * 1024];

            XmlDocument xmldoc = new XmlDocument();
            xmldoc.Load(strXmlPath);
            XmlElement root = xmldoc.DocumentElement;
            XmlNodeList nodeList = root.GetElementsByTagName("ele");
            // The font size passed with every PrintText call in this method.
            int irtn = 8;

            foreach (XmlNode node in nodeList)
            {
                string row = ((XmlElement)node).GetAttribute("row").ToString();
                String str = "";
                // Rows marked br pass bufferBr as it stands and QRCode rows print nothing. Any
                // other row sends its inner text in one PrintText call, and an element with empty
                // text sends nothing.
                switch (row)
                {
                    case "br":
                        PrintText(bufferBr, irtn);
                        break;
                    case "QRCode":
                        break;
                    default:
                        str += ((XmlElement)node).InnerText;
                        break;
                }
                if (str != "")
                {
                    buffer = Encoding.Default.GetBytes(str);
                    PrintText(buffer, irtn);
                }
            }
            // After the layout, eight lines of spaces follow, each charWidth characters long;
            // charWidth is used only here.
            string strSpace = new string(' ', charWidth); ;
            bufferBr = Encoding.Default.GetBytes(strSpace);
            PrintText(bufferBr, irtn);
            PrintText(bufferBr, irtn);
            PrintText(bufferBr, irtn);
            PrintText(bufferBr, irtn);
            PrintText(bufferBr, irtn);
            PrintText(bufferBr, irtn);
            PrintText(bufferBr, irtn);
            PrintText(bufferBr, irtn);
            // BeginPrint(0) follows all the PrintText calls, in the same order as ScalePrintInfo;
            // neither its result nor any PrintText result is checked.
            BeginPrint(0);

            // The cut result is only logged and is not compared with 240.
            int nReturn2 = CutPaper();
            Log.WriteLog("DiGiRM5800", "  CutPaper ：" + nReturn2.ToString());

        }

       
        #endregion
    }
}
