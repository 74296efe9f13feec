/*
 * Drives a scale and its receipt printer through the native WintecScale.dll, where 0xf0 is the
 * success code checked after reads and commands. GetScaleReturnParams calls read_standard into a
 * 32-byte buffer, decodes a status byte and two seven-character weight fields, stores the net
 * weight in WeightOut and returns every value as a string. SendZero, SendTare and CleanTare
 * forward to the DLL and log any code other than 0xf0. Print reads an XML layout and sends each
 * element as a line of text, then starts printing, optionally cuts paper and closes the printer;
 * OpenPrinter has to come before the PrintText calls and ClosePrinterEx last.
 */
using System;
using System.Collections.Generic;

using System.Xml;
using System.Runtime.InteropServices;
using Quanerel.Core;


namespace CalculateWeightScale
{
    public class WintecScale : CalulateWeight
    {
        /// <summary>
        /// The calling convention differs per export and must match how each function is exported
        /// by WintecScale.dll; a mismatch corrupts the stack on return.
        /// </summary>
        [DllImport("WintecScale.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int read_standard(Byte[] str);
        [DllImport("WintecScale.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int OpenPrinter();
        [DllImport("WintecScale.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int PrintText(string str, int FontSize);
        [DllImport("WintecScale.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int ClosePrinterEx();
        [DllImport("WintecScale.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int BeginPrint(int PrintType);
        [DllImport("WintecScale.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int PrintBitmap(string bmpFilePath, int LabelAngle);
        [DllImport("WintecScale.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int PrintBitmapFile(string bmpFilePath, int LabelAngle);
        [DllImport("WintecScale.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int send_zero();
        [DllImport("WintecScale.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int send_tare(string rbuf);
        [DllImport("WintecScale.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int OpenCashDrawerEx();
        [DllImport("WintecScale.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int CutPaper(int i);
        #region 公共变量 

        /// <summary>
        /// Keeps the last read_standard result across calls. Once a read returns 255, every later
        /// GetScaleReturnParams call skips reading, since nothing in this class resets the field,
        /// and reports zero weight.
        /// </summary>
        public int returnValues = 0;
        /// <summary>
        /// The text after the asterisk is this class's own name.
        /// </summary>
        public static string ScaleNameType = "中科英泰-WINTEC*WintecScale";
        
        // 是否拣货称
        public static bool IsPickScale = true;
        public static string ScaleTip = "1、对设置项无要求，选秤即可\r\n注意：打印选秤即可";
        #endregion

        public WintecScale()
        {

            this.IsPCPrint = true;

        }

        public override void UIControl(Dictionary<string, string> ControlParams)
        {

           
            // Every state panel and tare label is shown, because this reading carries stability,
            // zero and tare bits; Add throws if any key is already present.
            ControlParams.Add("PanelWeightState","true");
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
        /// 获取称返回的参数和值
        /// </summary>
        /// <param name="dictParams">称返回的数据字典</param>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            decimal tare = 0;
            decimal weight = 0;
            bool isOpen = false;
            bool isSteady = false;
            bool isNodata = false;
            bool isLowerLoad = false;
            bool isOverLoad = false;
            string STR_Weight = string.Empty;

            // 返回的参数字典
            dictParams = new Dictionary<string, string>();

            // read_standard fills this buffer; the layout decoded below spans bytes 0 to 15: one
            // status byte, seven net-weight characters, one separator, seven tare characters.
            byte[] buf = new byte[32];
            string strPackageInfo = string.Empty;
            try
            {
                if (returnValues != 255)
                {
                    returnValues = read_standard(buf);

                    // 解析包内容
                    if ((null != buf) && (buf.Length >= 18))
                    {
                        // Any return other than 0xf0 leaves weight and tare at 0 and all flags
                        // false.
                        if (returnValues == 0xf0)
                        {
                            strPackageInfo = "成功--";

                            // 显示标识位代码内容
                            strPackageInfo += "\n State：";
                            // 稳定与否
                            Byte state = buf[0];
                            // Bits of byte 0: 0x01 stable, 0x02 at zero, 0x04 tare present.
                            // Example: 0x05 gives stable, not at zero, tare present; 0x02 gives
                            // moving and at zero.
                            if ((state & 0x01) == 0x01)
                            {
                                isSteady = true;
                                strPackageInfo += "稳定";
                            }
                            else
                            {
                                isSteady = false;
                                strPackageInfo += "动态";
                            }
                            // 是否零位
                            if ((state & 0x02) == 0x02)
                            {
                                // The zero bit is kept in isNodata and returned under IsZero; the
                                // tare bit below is kept in isOpen and returned under IsSuttle.
                                isNodata = true;
                                strPackageInfo += "零位";
                            }
                            else
                            {
                                isNodata = false;
                                strPackageInfo += "非零位";
                            }
                            // 有无皮重
                            if ((state & 0x04) == 0x04)
                            {
                                isOpen = true;
                                strPackageInfo += "有皮重";
                            }
                            else
                            {
                                isOpen = false;
                                strPackageInfo += "无皮重";
                            }

                            strPackageInfo += "\n Net_weight：";
                            // strPackageInfo collects a readable dump of the packet, which is
                            // written to the log only from the catch block.
                            strPackageInfo += System.Text.Encoding.Default.GetString(buf, 1, 7);
                            strPackageInfo += "\n FixSeparator：";
                            strPackageInfo += System.Text.Encoding.Default.GetString(buf, 8, 1);
                            strPackageInfo += "\n Tare_weight：";
                            strPackageInfo += System.Text.Encoding.Default.GetString(buf, 9, 7);

                            // The same seven-character slices are parsed with the current culture;
                            // a slice that is not a number throws FormatException and control
                            // passes to the catch, with weight and tare possibly still 0.
                            weight = Convert.ToDecimal(System.Text.Encoding.Default.GetString(buf, 1, 7));
                            tare = Convert.ToDecimal(System.Text.Encoding.Default.GetString(buf, 9, 7));
                        }
                        else
                        {
                            strPackageInfo = "失败";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                strPackageInfo = "异常:" + ex.Message.ToString();
                // The log appends the buffer decoded as text, covering its first 31 of 32 bytes.
                string logInfo = "GetWeightFromScale 返回取重完整数据：" + strPackageInfo
                                   + System.Text.Encoding.Default.GetString(buf, 0, buf.Length - 1);
                Log.WriteLog("WintecScale", logInfo, null);
            }

            // WeightOut is assigned even after a failed or skipped read, so such a call sets it to
            // 0.
            WeightOut = weight;
            dictParams.Add("IsStable", isSteady.ToString());
            dictParams.Add("IsZero", isNodata.ToString());
            dictParams.Add("IsSuttle", isOpen.ToString());
            dictParams.Add("IsOverLoad", isOverLoad.ToString());
            dictParams.Add("IsBelowLoad", isLowerLoad.ToString());
            // f3 fixes three decimals, e.g. 1.2 becomes 1.200.
            dictParams.Add("Weight", weight.ToString("f3"));
            dictParams.Add("TareWeight", tare.ToString("f3"));
            dictParams.Add("ErrorMessage", MessageOut);
            // IsNoData is always reported as False.
            dictParams.Add("IsNoData", false.ToString());
        }  

        /// <summary>
        /// 清零
        /// </summary>
        public override void SendZero()
        {
            try
            {
                // Only 0xf0 means success; any other code is logged and the method returns
                // normally.
                if (send_zero() != 0xf0)
                {
                    Log.WriteLog("WintecScale", "SendZero 返回清零状态：失败", null);
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("WintecScale", "SendZero ：" + ex.ToString(), null);
            }
        }

        /// <summary>
        /// 去皮
        /// </summary>
        public override void SendTare(string rbuf)
        {
            try
            {
                // rbuf is handed to the DLL unchanged.
                if (send_tare(rbuf) != 0xf0)
                {
                    Log.WriteLog("WintecScale", "SendTare 返回去皮状态：失败", null);
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("WintecScale", "SendTare ：" + ex.ToString(), null);
            }
        }

        /// <summary>
        /// 清皮重
        /// </summary>
        public override void CleanTare(string rbuf)
        {
            try
            {
                // Calls the same send_tare export as SendTare, so only the rbuf value supplied by
                // the caller can make the scale behave differently.
                if (send_tare(rbuf) != 0xf0)
                {
                    Log.WriteLog("WintecScale", "CleanTare 返回清皮状态：失败", null);
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("WintecScale", "CleanTare ：" + ex.ToString(), null);
            }
        }

        


        /// <summary>
        /// 打印实现
        /// </summary>
        /// <param name="printParams"></param>
        public override void Print( Dictionary<string, string> printParams)
        {
            // Both keys must exist and hold integers; otherwise the indexer or int.Parse throws,
            // and since Print has no catch, the exception reaches the caller before the printer is
            // opened.
            int charWidth = int.Parse(printParams["charWidth"].ToString());
            int panelWidth = int.Parse(printParams["panelWidth"].ToString());

           



            // A failed OpenPrinter is only logged; the PrintText calls still run.
            if (OpenPrinter() != 0xf0)
            {
                Log.WriteLog("OpenPrinter失败", "", null);
            }
          
          
            #region 简单打印的方法
            string _printXmlName = printParams["PrintXmlName"].ToString();
            XmlDocument doc = new XmlDocument();
            // Load throws if the file named by PrintXmlName is missing or malformed; the printer
            // has already been opened and ClosePrinterEx is then not reached.
            doc.Load(_printXmlName);

            // Each ele element becomes one printed line. Example: an element with row title, font
            // 12 and text Total sends PrintText with Total at size 12, then a line break at size
            // 12. A QRCodeFile row prints only the trailing break, and a br row prints two breaks.
            foreach (XmlNode xn in doc.DocumentElement.GetElementsByTagName("ele"))
            {
                string row = ((XmlElement)xn).GetAttribute("row");
                int font = BaseUtil.VarToInt(((XmlElement)xn).GetAttribute("font"), 8);
                string pr = ((XmlElement)xn).InnerText;
                if (row == "QRCodeFile")
                {
                }
                else if (row == "br")
                {
                    PrintText("\n\r", font);
                }
                else
                {
                    PrintText(pr, font);
                }
                PrintText("\n\r", font);

            }
            // BeginPrint(0) runs twice, with a blank text and a line break in between; only the
            // second call's return code is checked.
            BeginPrint(0);
            PrintText("  ", 20);
            PrintText("\n\r", 30);

            if (BeginPrint(0) !=  0xf0)
            {
                Log.WriteLog("BeginPrint失败", "", null);
            }
            // Print_Cut is a base member; only the exact string 1 triggers a cut.
            if (Print_Cut == "1") CutPaper(1);
            ClosePrinterEx();
            #endregion
        }
     
    }
}
