/*
 * Drives a display through three native functions from API_COM.DLL instead of SerialPort,
 * addressing the port by number. Open turns a port name such as "COM3" into a number and calls
 * com_init at 2400 baud. DisplayData resets and reopens the link, then sends a clear, a mode
 * sequence from DisplayCommand and the framed text, and resets the link again at the end. Settings
 * sit in one static CustomerDisplayInfo built by its getter, and the port name Open stores there
 * is what DisplayData and Init reopen with.
 */
namespace IxtaLor
{
    using System;
    using System.Collections.Generic;
    using System.IO.Ports;
    using System.Runtime.InteropServices;

    public class LED8_Customer_Display : IIxtaLor
    {
        /// <summary>
        /// 0x960 is 2400, passed to com_init and stored as BaudRate.
        /// </summary>
        public const int BOUND_RATE = 0x960;
        public const StopBits STOPBITS = StopBits.One;
        public const int DATABITS = 8;

        private static CustomerDisplayInfo customerDisplayInfo;
        /// <summary>
        /// Native entry points; their bool results are what Open, Init and Close return.
        /// </summary>
        [DllImport("API_COM.DLL", EntryPoint = "com_init")]
        private static extern bool com_init(int com, int baud);
        [DllImport("API_COM.DLL", EntryPoint = "com_send")]
        private static extern bool com_send(string data, int length);
        [DllImport("API_COM.DLL", EntryPoint = "com_rest")]
        private static extern bool com_rest();

        public bool Open(string portName)
        {
            // The trailing digits of portName are parsed: "COM3" gives 3 and "COM12" gives 12. A
            // failed parse sets port to 0, replacing the 1.
            int port = 1;
            // A null portName throws here; an empty one parses as 0.
            int.TryParse(portName.Substring(portName.TrimEnd("0123456789".ToCharArray()).Length), out port);
            // Read through the property so the static field is set before use.
            this.CustomerDisplayInfo.PortName = portName;
            return com_init(port, BOUND_RATE);
        }

        public bool DisplayData(string data, string commandType)
        {
            // Reads the static field directly, so Open must have stored a port name before the
            // first call; the link is reset and reopened on every update.
            Close(); Open(customerDisplayInfo.PortName);
            Share.WriteLog("PortName:", customerDisplayInfo.PortName);
            Share.WriteLog("DisplayData:", "Data:" + data + "|commandType:" + commandType);
            try
            {
                commandType = commandType.ToUpper();
                string lastData = string.Empty;
                lastData = Share.GetCharByNumber(12);
                // Sends the single value 12 first, ahead of the mode and text.
                com_send(lastData, lastData.Length);
                Share.WriteLog("com_send0:", "lastData:" + ((12).ToString()));
                // The mode is 0x1b, 0x73 and the DisplayCommand value for the upper-cased name, so
                // "total" appends "2"; a name missing from the map, such as WELCOME, throws
                // KeyNotFoundException, which is logged and rethrown.
                lastData = Share.GetCharByNumber(0x1b) + Share.GetCharByNumber(0x73) + this.CustomerDisplayInfo.DisplayCommand[commandType].ToString();
                com_send(lastData, lastData.Length); 
                Share.WriteLog("com_send1:", "lastData:" + (lastData));

                // Blank or whitespace data is shown as "0.00"; null data throws here.
                if (data.Trim().Length == 0)
                {
                    data = "0.00";
                }
                // Frames the text with 0x1b, 0x51, 0x41 before it and 13 after it.
                lastData = Share.GetCharByNumber(0x1b) + Share.GetCharByNumber(0x51) + Share.GetCharByNumber(0x41) + data + Share.GetCharByNumber(13);
                com_send(lastData, lastData.Length);
                Share.WriteLog("com_send2:", "lastData:" + (lastData));
                Close();
                return true;
            }
            catch (Exception ex)
            {
                Share.WriteLog("LED8_Customer_Display", "IsDisplayData(string data, string commandType)", ex);
                throw ex;
            }
        }

        public bool Init()
        {
            // com_rest runs first; if it returns false, Open is skipped and false is returned.
            return com_rest() && Open(this.CustomerDisplayInfo.PortName);
        }

        public bool OpenCurrencyBox()
        {
            // Sends nothing and always reports false.
            return false;
        }

        public bool Close()
        {
            return com_rest();
        }

        /// <summary>
        /// Builds the shared settings once with 2400 baud, one stop bit, 8 data bits and 8 as
        /// DefaultDisplayCnt; PortName is filled in later by Open.
        /// </summary>
        public CustomerDisplayInfo CustomerDisplayInfo
        {
            get
            {
                if (customerDisplayInfo == null)
                {
                    customerDisplayInfo = new CustomerDisplayInfo();
                    customerDisplayInfo.CustomerDisplayType="LED8_CUSTOMER_DISPLAY";
                    customerDisplayInfo.CustomerDisplayName="LED8_Customer_Display 数码客显";
                    customerDisplayInfo.StopBits = StopBits.One;
                    customerDisplayInfo.BaudRate = BOUND_RATE;
                    customerDisplayInfo.DataBits=DATABITS;
                    customerDisplayInfo.IsCanUseSpeak=false;
                    customerDisplayInfo.IsCanDynamicPrice=false;
                    customerDisplayInfo.IsCanOpenCurrencyBox=false;
                    customerDisplayInfo.IsCanDoubleRowDisplay=false;
                    customerDisplayInfo.DefaultDisplayCnt=0x8;
                    customerDisplayInfo.DisplayCommand=DisplayCommand;
                }
                return customerDisplayInfo;
            }
        }


        /// <summary>
        /// Static and rebuilt on each read. It has no WELCOME entry, and CLEAR maps to "0", which
        /// DisplayData sends as a mode like any other value.
        /// </summary>
        public static Dictionary<string, string> DisplayCommand
        {
            get
            {
                return new Dictionary<string, string> 
                { 
                    { "CLEAR", "0" },
                    { "PRICE", "1" },
                    { "TOTAL", "2" },
                    { "RECEIVE", "3" },
                    { "CHANGE", "4" } 
                };
            }
        }

    }
}
