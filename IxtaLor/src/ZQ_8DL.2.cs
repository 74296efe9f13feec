/*
 * Drives a second customer display model through the same LcdVfdDll.dll exports that
 * ZONERICH_TC2002A uses, and implements IIxtaLor. Open parses the port number from the port name
 * and opens the port at 2400 baud. DisplayData sets a status code from its own table and pushes
 * the text bytes with LED_SendData. Close closes the port and then resets. Port name and
 * capabilities are kept in one static info object for all instances.
 */
using System;
using System.IO.Ports;
using System.Runtime.InteropServices;
using System.Text;

namespace IxtaLor
{
    public class ZQ_8DL : IIxtaLor
    {
        public const int BOUND_RATE = 2400;
        public const System.IO.Ports.StopBits STOPBITS = StopBits.One;
        public const int DATABITS = 8;
        /// <summary>
        /// Static and created lazily by the CustomerDisplayInfo getter. Open writes the port name
        /// into it.
        /// </summary>
        static CustomerDisplayInfo customerDisplayInfo = null;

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
        /// The codes here run from 48 to 52 instead of 0 to 4. DisplayData parses them, so "CHANGE"
        /// reaches LED_SetStatus as 52. A fresh dictionary is built on each read.
        /// </summary>
        public static System.Collections.Generic.Dictionary<string, string> DisplayCommand
        {
            get
            {
                System.Collections.Generic.Dictionary<string, string> dic = new System.Collections.Generic.Dictionary<string, string>();
                dic.Add("CLEAR", "48");
                dic.Add("PRICE", "49");
                dic.Add("TOTAL", "50");
                dic.Add("RECEIVE", "51");
                dic.Add("CHANGE", "52");
               
                return dic;
            }
        }
        public bool Open(string portName)
        {
            int iPort = 1;
            // The trailing digits name the port, so "COM12" gives 12, and no digit gives 0.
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
                // There is no CLEAR shortcut here. CLEAR is looked up like any other key and sets
                // status 48, and CLSALL is never called.
                commandType = commandType.ToUpper();
                int index = 1;
                // Unknown keys throw KeyNotFoundException, and a null commandType throws at
                // ToUpper. The catch below logs both.
                int.TryParse(DisplayCommand[commandType], out index);
                bool bsetmode = SetMode(0);
               
                bool ss = LED_SetStatus(index);
                // Only LED_SendData's result is returned, and the results of SetMode and
                // LED_SetStatus are ignored. Only the byte array is passed, with no separate
                // length.
                byte[] w = System.Text.Encoding.Default.GetBytes(data);
                bool flag = LED_SendData(w);
                return flag;
            }
            catch (Exception udoEx)
            {
                Share.WriteLog("ZQ_8DL", "IsDisplayData(string data, string commandType)", udoEx);
            }
            return true;
        }
        public bool Init()
        {
            return Reset();
        }
        /// <summary>
        /// Always false, matching IsCanOpenCurrencyBox.
        /// </summary>
        public bool OpenCurrencyBox()
        { return false; }
        /// <summary>
        /// Reset runs after ClosePort, and its result is discarded.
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
                // Built on the first read only. DisplayCommand stores its own dictionary copy.
                if (customerDisplayInfo == null)
                {
                    customerDisplayInfo = new CustomerDisplayInfo();
                    customerDisplayInfo.CustomerDisplayType = "ZQ_8DL";
                    customerDisplayInfo.CustomerDisplayName = "ZQ_8DL_II 中崎";
                    customerDisplayInfo.StopBits = ZQ_8DL.STOPBITS;
                    customerDisplayInfo.BaudRate = ZQ_8DL.BOUND_RATE;
                    customerDisplayInfo.DataBits = ZQ_8DL.DATABITS;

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
