/*
 * Drives a customer display through native functions of LcdVfdDll.dll and implements IIxtaLor.
 * Open takes the port number from the port name and opens it at 2400 baud. DisplayData clears the
 * screen, sets a status code from the command table, shows the text and then sends the same text
 * as raw bytes. Close closes the port and then resets. The port name and device capabilities live
 * in one static info object that every instance of the class shares.
 */
using System;
using System.IO.Ports;
using System.Runtime.InteropServices;
using System.Text;

namespace IxtaLor
{
    public class ZONERICH_TC2002A : IIxtaLor
    {
        public const int BOUND_RATE = 2400;
        public const System.IO.Ports.StopBits STOPBITS = StopBits.One;
        public const int DATABITS = 8;
        /// <summary>
        /// Static, so one info object serves every instance of this class; it stays null until the
        /// CustomerDisplayInfo getter first runs.
        /// </summary>
        static CustomerDisplayInfo customerDisplayInfo = null;

        /// <summary>
        /// Each extern below is bound by P/Invoke to the export of the same name in LcdVfdDll.dll,
        /// which is loaded on the first call.
        /// </summary>
        [DllImport("LcdVfdDll.dll")]
        extern static private bool OpenPort(int com, int baud);

        [DllImport("LcdVfdDll.dll")]
        extern static private int SendData(byte[] data, int length);

        [DllImport("LcdVfdDll.dll")]
        extern static private bool ClosePort();

        [DllImport("LcdVfdDll.dll")]
        extern static private bool Reset();

        [DllImport("LcdVfdDll.dll")]
        extern static private bool CLSALL();

        [DllImport("LcdVfdDll.dll")]
        extern static private bool SetMode(int nMode);

        [DllImport("LcdVfdDll.dll")]
        extern static private bool SetSRCOLL(int nRoll);

        [DllImport("LcdVfdDll.dll")]
        extern static private bool LED_SetStatus(int nStatus);

        [DllImport("LcdVfdDll.dll")]
        extern static private bool ShowData(int nMode, string psz);

        [DllImport("LcdVfdDll.dll")]
        extern static private bool LED_SendData(byte[] psz);

        /// <summary>
        /// A new dictionary is built on every read, so a caller's changes never reach later reads.
        /// DisplayData parses the value to an int, so "TOTAL" becomes 2.
        /// </summary>
        public static System.Collections.Generic.Dictionary<string, string> DisplayCommand
        {
            get
            {
                System.Collections.Generic.Dictionary<string, string> dic = new System.Collections.Generic.Dictionary<string, string>();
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
            int iPort = 1;
            // The port number is taken from the trailing digits, so "COM3" gives 3 and "COM12"
            // gives 12. If there are none, TryParse sets iPort to 0.
            int start = portName.Length;
            while (start > 0 && char.IsDigit(portName[start - 1])) start--;
            int.TryParse(portName.Substring(start), out iPort);
            this.CustomerDisplayInfo.PortName = portName;
            return OpenPort(iPort, BOUND_RATE);
        }


        public bool DisplayData(string data, string commandType)
        {
            try
            {
                commandType = commandType.ToUpper();
                // CLEAR returns before the table lookup, so only CLSALL runs and no text is sent.
                if (commandType == "CLEAR")
                { return CLSALL(); }

                int index = 1;
                // A key that is not in the table makes the indexer throw KeyNotFoundException, and
                // the catch below logs it. A null commandType already throws at ToUpper.
                int.TryParse(DisplayCommand[commandType], out index);
                // The results of SetMode, CLSALL and LED_SetStatus are not checked. ShowData's
                // result is only logged.
                bool bsetmode = SetMode(0);
                bool iclear = CLSALL();

                bool ss = LED_SetStatus(index);
                bool flag = ShowData(1, data);               

                Share.WriteLog("DisplayData:" + commandType, "数据："+data+"|结果："+ flag.ToString(),null);
                // The text is sent a second time as bytes in the system default encoding. The int
                // that SendData returns decides the result.
                byte[] w = System.Text.Encoding.Default.GetBytes(data);
                int flag2 = SendData(w, w.Length);
                // A return of -1 adds a port-not-open note to the log message. Any value below 1
                // makes the method return false.
                if (flag2 < 1)
                {
                    Share.WriteLog(string.Format("ZONERICH_TC2002A  客显数据传送错误{0}", flag2 == -1 ? ":端口未打开" : ""), "IsDisplayData(string data, string commandType)", null);
                }
                return flag2 > 0;
            }
            catch (Exception udoEx)
            {
                Share.WriteLog("ZONERICH_TC2002A", "IsDisplayData(string data, string commandType)", udoEx);
            }
            return true;
        }
        public bool Init()
        {
            return Reset();
        }

        /// <summary>
        /// Always false, in line with IsCanOpenCurrencyBox being set to false below.
        /// </summary>
        public bool OpenCurrencyBox()
        { return false; }
        /// <summary>
        /// Returns ClosePort's result. Reset runs afterwards and its result is dropped.
        /// </summary>
        public bool Close()
        {
            bool flag = ClosePort();
            Reset();

            return flag;
        }

        public IxtaLor.CustomerDisplayInfo CustomerDisplayInfo
        {
            get
            {
                // The object is filled only on the first read. Later Open calls only overwrite
                // PortName on this shared object.
                if (customerDisplayInfo == null)
                {
                    customerDisplayInfo = new CustomerDisplayInfo();
                    customerDisplayInfo.CustomerDisplayType = "ZONERICH_TC2002A";
                    customerDisplayInfo.CustomerDisplayName = "ZONERICH_TC2002A 中崎";
                    customerDisplayInfo.StopBits = ZONERICH_TC2002A.STOPBITS;
                    customerDisplayInfo.BaudRate = ZONERICH_TC2002A.BOUND_RATE;
                    customerDisplayInfo.DataBits = ZONERICH_TC2002A.DATABITS;

                    customerDisplayInfo.IsCanUseSpeak = false;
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
