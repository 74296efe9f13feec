/*
 * Drives a PD1800 display through native calls in Pcom.dll: OpenCom opens a port chosen by number,
 * SendByte writes a command string with its length, and CloseCom closes it. Open parses the number
 * from the port name and stores the name in the static settings. On success it sends the
 * initialisation sequence and a first "0.00" text. DisplayData sends the text framed by fixed
 * numbers and then a lamp selection whose code is looked up by name in DisplayCommand.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Runtime.InteropServices;

namespace IxtaLor
{
    /// <summary>
    /// 深圳市桑达龙科技
    /// PD1800 顾客屏
    /// </summary>
    public class PD1800 : IIxtaLor
    {

        public Dictionary<string, string> DisplayCommand
        {
            get {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("CLEAR", "0");
                dic.Add("PRICE", "1");
                dic.Add("TOTAL", "2");
                dic.Add("RECEIVE", "3");
                dic.Add("CHANGE", "4");
                return dic;
            }
        }

        public bool Open(string portName)
        {
            // Returns OpenCom's result; when the open fails, Init and the first display are
            // skipped.
            bool bOut = false;
            try {
                int comIndex = 1;
                // The COM index is taken from the trailing digits: "COM3" gives 3 and "COM12"
                // gives 12. If parsing fails, TryParse leaves 0, not the default 1.
                int.TryParse(portName.Substring(portName.TrimEnd("0123456789".ToCharArray()).Length), out comIndex);
                // Read through the property so the static field is set before use.
                this.CustomerDisplayInfo.PortName = portName;
                // Only the index reaches the native open; the baud rate and the other serial
                // settings are recorded in CustomerDisplayInfo but not passed here.
                bOut = OpenCom(comIndex);
            } catch (Exception ex) {
                Share.WriteLog("PD1800", "Open(" + portName + ")", ex);
                return false;
            }
            if (bOut) {
                try {
                    // The results of Init and DisplayData are not checked; only an exception
                    // escaping them turns the return value to false.
                    Init();
                    DisplayData("0.00", "1");
                } catch (Exception ex) {
                    Share.WriteLog("PD1800", "Init,SetDisplayDimming,DisplayData", ex);
                    return false;
                }
            }
            return bOut;
        }

        public bool Init()
        {
            string strOut = string.Empty;
            strOut = Share.GetCharByNumber(0x1B) + Share.GetCharByNumber(0x40); //ESC @
            // Init reports whatever SendByte returns.
            return SendByte(strOut, strOut.Length);
        }

        /// <summary>
        /// These defaults are copied into CustomerDisplayInfo; the native open receives none of
        /// them.
        /// </summary>
        public const int BOUND_RATE = 9600;
        public const StopBits STOPBITS = StopBits.One;
        public const int DATABITS = 8;
        [DllImport("Pcom.dll", EntryPoint = "OpenCom", CallingConvention = CallingConvention.StdCall)]
        static extern bool OpenCom(int com);

        [DllImport("Pcom.dll", EntryPoint = "CloseCom", CallingConvention = CallingConvention.StdCall)]
        static extern bool CloseCom();

        /// <summary>
        /// Declared without a calling convention, so the default, Winapi, applies, unlike the two
        /// StdCall imports above.
        /// </summary>
        [DllImport("Pcom.dll", EntryPoint = "SendByte")]
        static extern bool SendByte(string data, int length);

        private bool SetDisplayDimming(int level)
        {
            string strOut = string.Empty;
            // Sends a fixed two-number sequence and returns SendByte's result.
            strOut = Share.GetCharByNumber(0x14) + Share.GetCharByNumber(0x07);
            return SendByte(strOut, strOut.Length);
        }

        private static CustomerDisplayInfo customerDisplayInfo;

        public bool DisplayData(string data, string displayCommand)
        {
            // Sends two commands in order and returns true if neither throws; the results of
            // SendByte are ignored.
            string strOut = string.Empty;
            try {
                strOut = string.Empty;
                //ESC Q A + 内容 ＋ n   n为分隔 一般为分界线类型的转义字符  13是回车  
                strOut = Share.GetCharByNumber(0x1B) + Share.GetCharByNumber(0x51) + Share.GetCharByNumber(0x41) +
                                        data + Share.GetCharByNumber(0x0D);
                SendByte(strOut, strOut.Length);
                strOut = string.Empty;
                // The code comes from DisplayCommand by exact, case-sensitive name; for example,
                // TOTAL gives "2" after the two fixed numbers. A key that is not in the dictionary
                // throws here after the text has already been sent, and the method then logs the
                // error and returns false.
                strOut = Share.GetCharByNumber(0x1B) + Share.GetCharByNumber(0x73) + this.CustomerDisplayInfo.DisplayCommand[displayCommand].ToString();
                SendByte(strOut, strOut.Length);
            } catch (Exception ex) {
                Share.WriteLog("PD1800", "DisplayData", ex);
                return false;
            }
            return true;

        }

        public bool OpenCurrencyBox()
        {
            return false;
        }

        public bool Close()
        {
            try {
                string strOut = string.Empty;
                // Sends the single number 0x0C, the same one LED8 sends in Clear, before CloseCom,
                // and returns CloseCom's result.
                strOut = Share.GetCharByNumber(0x0C);
                SendByte(strOut, strOut.Length);
                return CloseCom();
            } catch (Exception ex) {
                Share.WriteLog("PD1800", "Close", ex);
                return false;
            }
        }

        /// <summary>
        /// 顾客屏此类型的默认参数，也或者可以配置的参数默认值
        /// </summary>
        public CustomerDisplayInfo CustomerDisplayInfo
        {
            get {
                // The first read creates the static settings with PD1800 defaults;
                // IsCanDynamicPrice is true here, unlike in LED8 and Pd500DeviceDisplay.
                if (customerDisplayInfo == null) {
                    customerDisplayInfo = new CustomerDisplayInfo();
                    customerDisplayInfo.CustomerDisplayType = "PD1800";
                    customerDisplayInfo.CustomerDisplayName = "PD1800 桑达龙";
                    customerDisplayInfo.StopBits = StopBits.One;
                    customerDisplayInfo.BaudRate = BOUND_RATE;
                    customerDisplayInfo.DataBits = DATABITS;
                    customerDisplayInfo.IsCanUseSpeak = false; // 提示音
                    customerDisplayInfo.IsCanDynamicPrice = true;
                    customerDisplayInfo.IsCanOpenCurrencyBox = false;
                    customerDisplayInfo.IsCanDoubleRowDisplay = false;
                    customerDisplayInfo.DefaultDisplayCnt = 8;
                    customerDisplayInfo.DisplayCommand = DisplayCommand;
                }
                return customerDisplayInfo;
            }
        }

    }
}
