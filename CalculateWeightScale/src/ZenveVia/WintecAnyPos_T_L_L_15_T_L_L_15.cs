/*
 * Drives a scale that is read, zeroed and tared through exported functions of
 * WintecAnyPos_T_L_L_15.dll, and prints by writing text straight to serial port COM4.
 * GetScaleReturnParams turns the string from ReadWeight into a weight plus stable, zero, tare and
 * overload flags, stores the weight in WeightOut and hands every value back as strings in a
 * dictionary. SendZero, SendTare, CleanTare and OpenCashDrawer each make one DLL call and log a
 * bad return code or exception instead of throwing. OpenPrinterInit must run before Print and
 * ClosePrinter, because both use the SerialPortCurrentInstance it creates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.IO.Ports;
using CalculateWeightScale;
using System.Runtime.InteropServices;
using System.Data.Sql;
using System.Data.SqlClient;
using System.Data;
namespace ZenveVia
{
    public class WintecAnyPos_T_L_L_15_T_L_L_15 : CalulateWeight
    {
        /// <summary>
        /// Declared with new, so it hides the base class static of the same name; code that reads
        /// CalulateWeight.ScaleNameType gets the base value, not this one.
        /// </summary>
        public new static string ScaleNameType = "台衡_T_L_L-15/L-10B-PC秤*WintecAnyPos_T_L_L_15_T_L_L_15";
        public new static string ScaleTip = "1、对设置项无要求，选秤即可,默认的取重为：COM4"
            + "\r\n注意：打印使用指令打印，选择COM4";

        public WintecAnyPos_T_L_L_15_T_L_L_15()
        {
            IsPCPrint = true;  //使用PC打印
        }

        #region 去皮称Dll 库------台衡T_L_L_15/L_10B
        [DllImport("WintecAnyPos_T_L_L_15.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern string ReadWeight();

        [DllImport("WintecAnyPos_T_L_L_15.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int OpenPrinter();

        [DllImport("WintecAnyPos_T_L_L_15.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int PrintText(string str, int FontSize);

        [DllImport("WintecAnyPos_T_L_L_15.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int ClosePrinterEx();

        [DllImport("WintecAnyPos_T_L_L_15.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int BeginPrint();

        [DllImport("WintecAnyPos_T_L_L_15.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int PrintBitmap(string bmpFilePath, int LabelAngle);

        /// <summary>
        /// EntryPoint keeps the native export name SendZero while the C# method is called
        /// Send_Zero, because a parameterless static SendZero would clash with the SendZero
        /// override below; Send_Tare is renamed for the same reason.
        /// </summary>
        [DllImport("WintecAnyPos_T_L_L_15.dll", EntryPoint = "SendZero", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int Send_Zero();

        [DllImport("WintecAnyPos_T_L_L_15.dll", EntryPoint = "SendTare", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int Send_Tare();

        /// <summary>
        /// OpenCashDrawer treats a return of 1 as success, while Send_Zero and Send_Tare are
        /// checked against 0xF0.
        /// </summary>
        [DllImport("WintecAnyPos_T_L_L_15.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int OpenCashBox();
        #endregion

        public int returnValues = 0;

        /// <summary>
        /// 控件参数，需要只读获取
        /// </summary>
        /// <param name="ControlParams"></param>
        public override void UIControl(Dictionary<string, string> ControlParams)
        {
            //这些控制项的显示和隐藏 为true就是显示
            ControlParams.Add("PanelWeightState", "true");
            // Dictionary.Add throws ArgumentException if the caller's dictionary already holds any
            // of these keys, so it must arrive without them; every value, Interval included, is
            // stored as a string.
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

            // Only btnRefWeight is set to "false", so it is the one control in this list that is
            // hidden.
            ControlParams.Add("btnRefWeight", "false");

            ControlParams.Add("SendZero", "true");
            ControlParams.Add("SendTare", "true");
            ControlParams.Add("CleanTare", "true");

            ControlParams.Add("Interval", "100");
        }

        /// <summary>
        /// 返回事项是称返回的各种状态
        /// </summary>
        /// <param name="dictParams"></param>
        /// <returns></returns>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            // Every flag starts false and both weights start at 0, so the dictionary below is
            // still filled when the reply is short, lacks "WGT:" or parsing throws. WeightValue2
            // and mIsBelowLoad are never changed, so TareWeight is always reported as 0.000 and
            // IsBelowLoad as False.
            decimal WeightValue = 0M;
            decimal WeightValue2 = 0M;
            bool mIsStable = false;
            bool mIsZero = false;
            bool mIsSuttle = false;
            bool mIsOverLoad = false;
            bool mIsBelowLoad = false;

            string StrBelowLoad = string.Empty;

            dictParams = new Dictionary<string, string>();
            // These 32 bytes only matter if ReadWeight itself throws, since the catch block logs
            // them; otherwise they are replaced by the bytes of the reply.
            byte[] rbuf = new byte[32];
            string msg = string.Empty;
            string strRbuf = string.Empty;

            try
            {
                strRbuf = ReadWeight();
                // The reply is turned into Encoding.Default bytes so that the length test below
                // counts bytes, not characters.
                rbuf = System.Text.Encoding.Default.GetBytes(strRbuf);

                //称超出量程
                if (strRbuf.Contains("OL")) 
                    mIsOverLoad = true;
                else
                    mIsOverLoad = false;

                // Overload is decided from "OL" anywhere in the reply before any length or prefix
                // check, so a short reply can still report overload with a weight of 0. A reply
                // under 18 bytes, or one without "WGT:", leaves every other flag false and the
                // weight at 0.
                if (rbuf.Length >= 18) 
                {
                    if (strRbuf.Contains("WGT:"))
                    {
                        strRbuf = strRbuf.Replace("WGT:", "");

                        // After "WGT:" is removed the text is split at each 'P' and only strs[0]
                        // is used: its first character is a state digit and the rest is the
                        // weight. Example: "WGT:51.250P0000000" is 18 bytes, strs[0] is "51.250",
                        // state '5' gives stable, not zero, tare present, and "1.250" becomes
                        // 1.250.
                        var strs = strRbuf.Split('P');

                        Log.WriteLog("WintecAnyPos_T_L_L_15_T_L_L_15", "SendZero 5555：" + strRbuf, null);

                        msg = "成功--";

                        // An empty strs[0], as when the text after "WGT:" starts with 'P', makes
                        // Substring(0, 1) throw, and the catch then leaves the weight at 0.
                        if (strs.Length > 0)
                        {
                            msg += "\n State：";
                            // State digits 1, 3 and 5 count as stable, 3 also counts as zero, and
                            // 4 or 5 count as tare, so 4 is tare while moving. Any other first
                            // character clears all three flags.
                            if (strs[0].Substring(0, 1) == "1" || strs[0].Substring(0, 1) == "3" || strs[0].Substring(0, 1) == "5")
                            {
                                mIsStable = true;
                                msg += "稳定";
                            }
                            else
                            {
                                mIsStable = false;
                                msg += "动态";
                            }

                            if (strs[0].Substring(0, 1) == "3")
                            {
                                mIsZero = true;
                                msg += "零位";
                            }
                            else
                            {
                                mIsZero = false;
                                msg += "非零位";
                            }

                            //5 带皮重
                            if (strs[0].Substring(0, 1) == "5" || strs[0].Substring(0, 1) == "4")
                            {
                                mIsSuttle = true;
                                msg += "有皮重";
                            }
                            else
                            {
                                mIsSuttle = false;
                                msg += "无皮重";
                            }

                            // Convert.ToDecimal uses the current culture, so the reply's decimal
                            // separator must match it. Text that does not parse throws; the weight
                            // then stays 0 while flags already set above stay set.
                            string StrWeight = strs[0].Substring(1);
                            WeightValue = Convert.ToDecimal(StrWeight);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The log line appends the reply bytes minus the last one to the error text.
                msg = "异常:" + ex.Message.ToString();

                string strException = "GetWeightFromScale 返回取重完整数据：" + msg + System.Text.Encoding.Default.GetString(rbuf, 0, rbuf.Length - 1);
                Log.WriteLog("WintecAnyPos_T_L_L_15", strException, null);
            }
            // WeightOut is assigned on every call, and is 0 when nothing was parsed, so an earlier
            // reading is never carried over.
            WeightOut = WeightValue;
            dictParams.Add("IsStable", mIsStable.ToString());
            dictParams.Add("IsZero", mIsZero.ToString());
            dictParams.Add("IsSuttle", mIsSuttle.ToString());

            dictParams.Add("IsOverLoad", mIsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", mIsBelowLoad.ToString());

            // Weights are sent with three decimals ("f3"), so 1.25 becomes "1.250"; the flags are
            // sent as "True" or "False".
            dictParams.Add("Weight", WeightValue.ToString("f3"));
            dictParams.Add("TareWeight", WeightValue2.ToString("f3"));
            // ErrorMessage comes from MessageOut; the msg text built above only reaches the log,
            // and only from the catch block.
            dictParams.Add("ErrorMessage", MessageOut);
        }

        /// <summary>
        /// 称发送清零命令
        /// </summary>
        public override void SendZero()
        {
            int iResult = 0;
            try
            {
                iResult = Send_Zero();
                // Only 0xF0 counts as success. Any other return is logged, and the method still
                // returns normally, so callers get no sign of failure.
                if (iResult != 0xF0)
                {
                    Log.WriteLog("WintecAnyPos_T_L_L_15_T_L_L_15", "SendZero 返回清零状态：失败", null);
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("WintecAnyPos_T_L_L_15_T_L_L_15", "SendZero ：" + ex.ToString(), null);
            }
        }

        /// <summary>
        /// 称发送去皮命令
        /// </summary>
        public override void SendTare(string rbuf)
        {
            int iResult = 0;
            try
            {
                iResult = Send_Tare();
                if (iResult != 0xF0)
                {
                    Log.WriteLog("WintecAnyPos_T_L_L_15_T_L_L_15", "SendTare 返回去皮状态：失败", null);
                }

            }
            catch (Exception ex)
            {
                Log.WriteLog("WintecAnyPos_T_L_L_15_T_L_L_15", "SendTare ：" + ex.ToString(), null);
            }
        }

        /// <summary>
        /// 清除皮重
        /// </summary>
        /// <param name="rbuf"></param>
        public override void CleanTare(string rbuf)
        {
            int iResult = 0;
            try
            {
                // Clearing the tare calls the same Send_Tare export as SendTare, so the DLL
                // receives the same call for both.
                iResult = Send_Tare();
                if (iResult != 0xF0)
                {
                    Log.WriteLog("WintecAnyPos_T_L_L_15_T_L_L_15", "CleanTare 返回清皮状态：失败", null);
                }

            }
            catch (Exception ex)
            {
                Log.WriteLog("WintecAnyPos_T_L_L_15_T_L_L_15", "CleanTare ：" + ex.ToString(), null);
            }
        }

        /// <summary>
        /// 打开打印驱动
        /// </summary>
        public override void OpenPrinterInit()
        {
            try
            {
                // The printer port is opened with fixed settings (COM4, 115200 baud, 8 data bits,
                // no parity, one stop bit) whatever port the scale is set to. Each call replaces
                // SerialPortCurrentInstance with a new port object.
                SerialPortCurrentInstance = new SerialPort("COM4", 115200, Parity.None, 8, StopBits.One);
                if (!SerialPortCurrentInstance.IsOpen)
                {
                    // Open throws if the port is missing or in use. That exception is caught and
                    // logged, and the unopened instance stays in place, so Print's later writes
                    // throw.
                    SerialPortCurrentInstance.Open();
                }

                if (!SerialPortCurrentInstance.IsOpen)
                {
                    Log.WriteLog("WintecAnyPos_T_L_L_15_T_L_L_15", "OpenPrinterInit 返回打印状态：失败", null);
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("WintecAnyPos_T_L_L_15_T_L_L_15", "OpenPrinterInit ：" + ex.ToString(), null);
            }
        }

        /// <summary>
        /// 关闭打印驱动
        /// </summary>
        public override void ClosePrinter()
        {
            try
            {
                // If no port was ever created, this access throws, and the exception is caught and
                // logged.
                if (SerialPortCurrentInstance.IsOpen)
                    SerialPortCurrentInstance.Close();
            }
            catch (Exception ex)
            {
                Log.WriteLog("WintecAnyPos_T_L_L_15_T_L_L_15", "ClosePrinter ：" + ex.ToString(), null);
            }
        }

        /// <summary>
        /// 打印
        /// </summary>
        public override void Print(Dictionary<string, string> printParams)
        {
            byte[] printContent;
            // The indexer or int.Parse throws on a missing or non-numeric charWidth or panelWidth.
            // Nothing in Print catches it, so the caller gets the exception before any row is
            // printed.
            int charwidth = int.Parse(printParams["charWidth"].ToString());
            int panelWidth = int.Parse(printParams["panelWidth"].ToString());
            string filePath = printParams["PrintXmlName"].ToString();

            //根据xml实现多行标签打印内容
            XmlDocument xmlDoc = new XmlDocument();     //根据xml实现多行标签打印内容
            // With XmlResolver set to null, Load does not fetch external DTDs or entities that the
            // label file refers to.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(filePath);
            XmlElement oRootElement = xmlDoc.DocumentElement;
            // GetElementsByTagName returns every ele element at any depth in document order, so
            // rows print in the order they appear in the file.
            XmlNodeList oNodeList = oRootElement.GetElementsByTagName("ele");
            foreach (XmlNode oNode in oNodeList)
            {
                // GetAttribute returns an empty string when row is absent, so such an element is
                // printed as an ordinary text line.
                string rowNumber = ((XmlElement)oNode).GetAttribute("row");
                string lineText = ((XmlElement)oNode).InnerText;

                if (rowNumber == "QRCodeFile")
                {
                    string strQRCodePicFile = ((XmlElement)oNode).InnerText;      //二维码图片
                    if (!string.IsNullOrWhiteSpace(strQRCodePicFile)) 
                    {
                        // The image goes through the DLL's PrintBitmap at angle 0, not through the
                        // serial port; a blank path prints nothing.
                        PrintBitmap(strQRCodePicFile, 0);
                    }
                    continue;
                }
                else if (rowNumber == "br")
                {
                    // A br element writes only a line break, and its text is ignored.
                    SerialPortCurrentInstance.Write("\r\n");
                    continue;
                }

                // Each text row goes out as its Encoding.Default bytes followed by CRLF, so one
                // ele element becomes one printed line.
                printContent = System.Text.Encoding.Default.GetBytes(lineText);
                SerialPortCurrentInstance.Write(printContent, 0, printContent.Length);
                SerialPortCurrentInstance.Write("\r\n");
            }

            // When Print_Cut is "1", this byte sequence is sent once, after the last row.
            if (Print_Cut == "1")
            {
                byte[] data = new byte[]{0x1D, 0x56, 0x01};
                SerialPortCurrentInstance.Write(data, 0, data.Length);
            }
        }

        //金额钱箱
        public override void OpenCashDrawer()
        {
            int iResult = 0;
            try
            {
                iResult = OpenCashBox();
                if (iResult != 1)
                {
                    Log.WriteLog("WintecAnyPos_T_L_L_15_T_L_L_15", "OpenCashDrawer 返回钱箱状态：失败", null);
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("WintecAnyPos_T_L_L_15_T_L_L_15", "OpenCashDrawer ：" + ex.ToString(), null);
            }
        }
    }
}
