/*
 * Drives a customer display through a native library instead of SerialPort: OpenCom selects a port
 * number, SendByte writes a string, and CloseCom releases the port. Open takes the port number
 * from the trailing digits of the name, stores the name in the shared settings and, on success,
 * sends the init sequence and a clearing DisplayData call. DisplayData writes the value and then a
 * status-light sequence whose last character comes from the settings' DisplayCommand table.
 * Exceptions are logged through Share.WriteLog and returned as false.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Runtime.InteropServices;

namespace IxtaLor
{
    /// <summary>
    /// The settings are static and shared by all instances. The port state lives in the native
    /// library, not in this class.
    /// </summary>
    public class PD1800 : IIxtaLor
    {
        /// <summary>
        /// Copied into the settings as the default baud rate.
        /// </summary>
        public const int BOUND_RATE = 9600;//波特率
        public const StopBits STOPBITS = System.IO.Ports.StopBits.One;//停止位
        public const int DATABITS = 8;//数据位
        private static CustomerDisplayInfo customerDisplayInfo = null;

        /// <summary>
        /// 打开串口号
        /// </summary>
        /// <param name="com"></param>
        /// <returns></returns>
        [DllImport("Pcom.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "OpenCom")]
        private static extern bool OpenCom(int com);

        /// <summary>
        /// 关闭串口
        /// </summary>
        /// <returns></returns>
        [DllImport("Pcom.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "CloseCom")]
        private static extern bool CloseCom();

        /// <summary>
        /// 发送数据到显示器
        /// </summary>
        /// <param name="data"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        [DllImport("Pcom.dll", EntryPoint = "SendByte")]
        private static extern bool SendByte(string data, int length);

        #region
        /// <summary>
        /// Returns a new dictionary on each read. A command's digit becomes the last character of
        /// DisplayData's light sequence; for example, TOTAL sends codes 27 and 115, then "2". There
        /// is no WELCOME key.
        /// </summary>
        public Dictionary<string, string> DisplayCommand
        {
            get
            {
                Dictionary<string, string> DisplayCommand = new Dictionary<string, string>();
                DisplayCommand.Add("CLEAR", "0");
                DisplayCommand.Add("PRICE", "1");
                DisplayCommand.Add("TOTAL", "2");
                DisplayCommand.Add("RECEIVE", "3");
                DisplayCommand.Add("CHANGE", "4");
                return DisplayCommand;
            }
        }
        #endregion


        public bool Open(string portName)
        {
            bool Result = false;
            try
            {
                int com = 1;
                // The trailing digits of the name are used, so "COM3" gives 3 and "COM12" gives
                // 12. If the name does not end in a digit, TryParse sets com to 0, not the initial 1.
                int.TryParse(System.Text.RegularExpressions.Regex.Match(portName, @"\d+$").Value, out com);
                // The lazy getter creates the settings object if it has never been read.
                this.CustomerDisplayInfo.PortName = portName;
                // Result is whatever the native library reports. An exception thrown by the call
                // is logged, and Open returns false.
                Result = OpenCom(com);

            }
            catch (Exception ex)
            {
                Share.WriteLog("PD1800", string.Format("Open({0})", portName), ex);
                return false;
            }
            if (Result)
            {
                try
                {
                    // The results of Init and DisplayData are ignored. Once the port has opened,
                    // Open returns true unless Init throws, and DisplayData catches its own
                    // exceptions.
                    Init();
                    // CLEAR maps to "0", so this call writes "0.00" framed by codes 27, 81, 65 and
                    // 13, then codes 27 and 115 followed by "0".
                    DisplayData("0.00", "CLEAR");


                }
                catch (Exception ex)
                {
                    Share.WriteLog("PD1800", "Init,SetDisplayDimming,DisplayData", ex);
                    return false;
                }
            }
            return Result;
        }


        /// <summary>
        /// Sends codes 27 and 64 and returns the native result. Exceptions are not caught here and
        /// reach the caller.
        /// </summary>
        public bool Init()
        {
            bool Result = false;
            string senddata = string.Empty;

            senddata = Share.GetCharByNumber(27) + Share.GetCharByNumber(64);
            Result = SendByte(senddata, senddata.Length);
            return Result;
        }

        /// <summary>
        /// 设置显示器亮度
        /// </summary>
        /// <param name="level"></param>
        /// <returns></returns>
        private bool SetDisplayDimming(int level)
        {
            bool Result = false;
            string senddata = string.Empty;

            senddata = Share.GetCharByNumber(20) + Share.GetCharByNumber(7);
            Result = SendByte(senddata, senddata.Length);
            return Result;
        }


        /// <summary>
        /// Unlike LED8, nothing is cleared first and the data is sent even when empty. The SendByte
        /// results are ignored, so true only means that nothing threw.
        /// </summary>
        public bool DisplayData(string data, string displayCommand)
        {
            string senddata = string.Empty;
            try
            {
                //发送数据
                senddata = string.Empty;
                senddata = Share.GetCharByNumber(27) + Share.GetCharByNumber(81) + Share.GetCharByNumber(65) + data + Share.GetCharByNumber(13);
                SendByte(senddata, senddata.Length);
                //启动指定的数据显示灯
                senddata = string.Empty;
                // The dictionary lookup is case-sensitive. An unknown name such as "price" throws
                // KeyNotFoundException, which is caught below after the data line has already been
                // sent.
                senddata = Share.GetCharByNumber(27) + Share.GetCharByNumber(115) + this.CustomerDisplayInfo.DisplayCommand[displayCommand].ToString();
                SendByte(senddata, senddata.Length);

            }
            catch (Exception ex)
            {
                Share.WriteLog("PD1800", "DisplayData", ex);
                return false;
            }
            return true;
        }


        /// <summary>
        /// 打开钱箱
        /// </summary>
        /// <returns></returns>
        public bool OpenCurrencyBox()
        {
            // Returns false without sending anything, consistent with IsCanOpenCurrencyBox being
            // false in these settings.
            return false;
        }

        /// <summary>
        /// 关闭操作
        /// </summary>
        /// <returns></returns>
        public bool Close()
        {

            try
            {
                bool Result = CloseCom();
                return Result;
            }
            catch (Exception ex)
            {
                Share.WriteLog("PD1800", "Close", ex);
                return false;
            }
        }

        /// <summary>
        /// Built once with 9600 baud, 8 data bits and IsCanDynamicPrice true. Open writes PortName
        /// into this shared object.
        /// </summary>
        public CustomerDisplayInfo CustomerDisplayInfo
        {
            get
            {
                if (customerDisplayInfo == null)
                {
                    customerDisplayInfo = new CustomerDisplayInfo();
                    customerDisplayInfo.CustomerDisplayType = "PD1800";
                    customerDisplayInfo.CustomerDisplayName = "PD1800";
                    customerDisplayInfo.StopBits = System.IO.Ports.StopBits.One;
                    customerDisplayInfo.BaudRate = BOUND_RATE;
                    customerDisplayInfo.DataBits = 8;
                    customerDisplayInfo.IsCanUseSpeak = false;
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
