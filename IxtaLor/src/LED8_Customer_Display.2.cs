/*
 * Drives an LED customer display through the native API_COM.DLL functions instead of a SerialPort
 * object. Open turns the trailing digits of a port name into a port number and calls com_init at
 * 2400 baud, and Close and Init reset through com_rest. DisplayData resets and reopens on every
 * call, sends a clear code, an indicator code looked up in DisplayCommand and the framed data,
 * then resets again. Its exceptions are logged and rethrown, and the settings object is static and
 * shared by all instances.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;

namespace IxtaLor
{
    public class LED8_Customer_Display : IIxtaLor
    {
        /// <summary>
        /// Passed to com_init by Open and copied into the default settings.
        /// </summary>
        public const int BOUND_RATE = 2400;
        public const StopBits STOPBITS = StopBits.One;
        public const int DATABITS = 8;
        //客显信息 只加载一次
        private static CustomerDisplayInfo customerDisplayInfo = null;

        /// <summary>
        /// Native functions. com_rest serves as Close and as the reset step before Init reopens the
        /// port.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("API_COM.DLL")]
        private static extern bool com_init(int com, int baud);
        [System.Runtime.InteropServices.DllImport("API_COM.DLL")]
        private static extern bool com_send(string data, int length);
        [System.Runtime.InteropServices.DllImport("API_COM.DLL")]
        private static extern bool com_rest();


        /// <summary>
        /// Built fresh on every read. It has no WELCOME key, so DisplayData throws for that type.
        /// </summary>
        public static Dictionary<string, string> DisplayCommand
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
            // A null portName throws at the Length read, before anything is stored.
            int temp = 1;
            // The trailing digits are parsed, so "COM3" gives 3 and "COM12" gives 12. No digit
            // makes TryParse set 0. The property creates the settings object if needed.
            int start = portName.Length;
            while (start > 0 && char.IsDigit(portName[start - 1])) start--;
            Int32.TryParse(portName.Substring(start), out temp);
            this.CustomerDisplayInfo.PortName = portName;
            // The full name is stored, but com_init gets only the parsed number and 2400 baud, and
            // its result is returned.
            return com_init(temp, BOUND_RATE);
        }

        public bool DisplayData(string data, string commandType)//显示文字和数据
        {
            Close();
            // Reads the static field directly, so the settings object must already exist through
            // Open, Init or the property, or this throws outside the try.
            Open(customerDisplayInfo.PortName);
            Share.WriteLog("PortName:", customerDisplayInfo.PortName, null);
            Share.WriteLog("DisplayData:", "Data:" + data + "|commandType:" + commandType, null);
            try
            {
                // Upper-casing lets "price" match. A type missing from the map throws
                // KeyNotFoundException at the lookup below, which the catch logs and rethrows.
                commandType = commandType.ToUpper();
                string lastData = string.Empty;
                int defaultDisplayCnt = this.CustomerDisplayInfo.DefaultDisplayCnt == 8 ? this.CustomerDisplayInfo.DefaultDisplayCnt : 12;
                
                // Three sends in order: code 12, then 27,115 followed by the map's digit (PRICE
                // adds the text "1"), then the data frame.
                lastData = Share.GetCharByNumber(12);
                com_send(lastData, lastData.Length);
                Share.WriteLog("com_send0:", "lastData:" + 12.ToString(), null);
                //发送灯控命令
                lastData = Share.GetCharByNumber(27) + Share.GetCharByNumber(115) + this.CustomerDisplayInfo.DisplayCommand[commandType].ToString();

                com_send(lastData, lastData.Length);
                Share.WriteLog("com_send1:", "lastData:" + lastData, null);
                // Only the emptiness test trims: "  " becomes "0.00", while " 12.50 " is sent with
                // its spaces. Null data throws here.
                data = data.Trim().Length == 0 ? "0.00" : data;
                lastData = Share.GetCharByNumber(27) + Share.GetCharByNumber(81) +
                                        Share.GetCharByNumber(65) + data + Share.GetCharByNumber(13);


                com_send(lastData, lastData.Length);
                Share.WriteLog("com_send2:", "lastData:" + lastData, null);


                // Resets the native port after sending, so a call that succeeds ends with the port
                // released.
                Close();

                return true;

            }
            catch (System.Exception ex)
            {
                Share.WriteLog("LED8_Customer_Display", "IsDisplayData(string data, string commandType)", ex);
                throw ex;
            }
        }

        public bool Init()
        {
            // If com_rest fails, the && stops before Open and Init returns false.
            return (com_rest() && Open(this.CustomerDisplayInfo.PortName));
        }

        public bool OpenCurrencyBox()
        {
            // Always false, matching IsCanOpenCurrencyBox in the defaults.
            return false;
        }

        public bool Close()
        {
            return com_rest();
        }

        public CustomerDisplayInfo CustomerDisplayInfo
        {
            get
            {

                // Created once and shared. The baud rate is the 2400 used by Open, and PortName is
                // left for Open to set.
                if (customerDisplayInfo == null)
                {
                    customerDisplayInfo = new CustomerDisplayInfo();
                    customerDisplayInfo.CustomerDisplayType = "LED8_Customer_Display";
                    customerDisplayInfo.CustomerDisplayName = "LED8_Customer_Display 数码客显";
                    customerDisplayInfo.StopBits = StopBits.One;
                    customerDisplayInfo.BaudRate = BOUND_RATE;
                    customerDisplayInfo.DataBits = 8;
                    customerDisplayInfo.IsCanUseSpeak = false;//部分客显支持语音，语音芯片不同，播报方式可能不同
                    customerDisplayInfo.IsCanDynamicPrice = false;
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
