/*
 * Drives a customer display through native functions in LcdVfdDll.dll rather than a .NET
 * SerialPort. Open turns a name such as COM3 into a port number and passes it to OpenPort at 2400
 * baud. DisplayData sets the mode, clears the screen, sets the indicator status from the
 * DisplayCommand value, then sends the text through both ShowData and SendData. Init and Close
 * both call the native Reset. CustomerDisplayInfo lazily builds static settings that Open updates
 * with the port name.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;

namespace IxtaLor
{
    public class ZONERICH_TC2002A : IIxtaLor
    {
        /// <summary>
        /// 波特率
        /// </summary>
        public const int BOUND_RATE = 2400;
        /// <summary>
        /// 停止位
        /// </summary>
        public const System.IO.Ports.StopBits STOPBITS = System.IO.Ports.StopBits.One;
        /// <summary>
        /// 数据位
        /// </summary>
        public const int DATABITS = 8;

        /// <summary>
        /// Static settings shared by every instance; Open writes PortName into them through the
        /// lazy property.
        /// </summary>
        static CustomerDisplayInfo customerDisplayInfo = null;
        #region zoneRICH

        [DllImport("LcdVfdDll.dll", CallingConvention = CallingConvention.StdCall)]
        //int com 串口号， 比如携带调试器(COM1),USB调试器(COM2),ZR232调试器(COM3), int baud 波特率 2400,...9600这些
        static extern bool OpenPort(int com, int baud);

        [DllImport("LcdVfdDll.dll", CallingConvention = CallingConvention.StdCall)]
        //byte[] data 数据，一个显示器一次只能显示16个字节的长度, int length 拿data长度指定
        static extern int SendData(byte[] data, int length);

        [DllImport("LcdVfdDll.dll", CallingConvention = CallingConvention.StdCall)]
        static extern bool ClosePort();

        [DllImport("LcdVfdDll.dll", CallingConvention = CallingConvention.StdCall)]
        static extern bool Reset();

        [DllImport("LcdVfdDll.dll", CallingConvention = CallingConvention.StdCall)]
        static extern bool CLSALL();


        [DllImport("LcdVfdDll.dll", CallingConvention = CallingConvention.StdCall)]
        //在其余函数之前调用,用于设置左对齐接口方式,非常重要,nMode:0 or 1
        static extern bool SetMode(int nMode);

        [DllImport("LcdVfdDll.dll", CallingConvention = CallingConvention.StdCall)]
        //用于设置滚动方式,nRole:0 or 1
        static extern bool SetSRCOLL(int nRoll);

        [DllImport("LcdVfdDll.dll", CallingConvention = CallingConvention.StdCall)]
        //用于设置指示灯状态,nStatus:0-3
        static extern bool LED_SetStatus(int nStatus);

        [DllImport("LcdVfdDll.dll", CallingConvention = CallingConvention.StdCall)]
        static extern bool ShowData(int nMode, string psz);

        [DllImport("LcdVfdDll.dll", CallingConvention = CallingConvention.StdCall)]
        static extern bool LED_SendData(byte[] psz);

        #endregion

        /// <summary>
        ///  显示/打印命令类型
        /// </summary>
        public static Dictionary<string, string> DisplayCommand
        {
            get
            {
                // Static and rebuilt on every read; DisplayData parses the value into the
                // indicator status, so PRICE gives 1 and TOTAL gives 2.
                return new Dictionary<string, string>() { { "CLEAR", "0" }, { "PRICE", "1" }, { "TOTAL", "2" }, { "RECEIVE", "3" }, { "CHANGE", "4" } };
            }
        }

        /// <summary>
        ///  打开显示设备端口 通信;
        /// </summary>
        /// <param name="portName">端口号 格式如：COM2</param>
        public bool Open(string portName)
        {
            // TryParse always overwrites this starting value. A null portName throws here, because
            // Open has no try block.
            int com = 1;
            // The trailing digits are parsed, so COM12 becomes 12; if parsing fails, com becomes
            // 0, not 1.
            int.TryParse(portName.Substring(portName.TrimEnd("0123456789".ToCharArray()).Length), out com);
            // The name is stored before OpenPort runs, so it is kept even when opening fails.
            this.CustomerDisplayInfo.PortName = portName;
            // Returns the result of the native OpenPort call unchanged.
            return OpenPort(com, BOUND_RATE);
        }

        /// <summary>
        /// 客显数据
        /// </summary>
        public bool DisplayData(string data, string commandType)
        {
            try
            {
                // Upper-casing makes the command case-insensitive; a null commandType throws and
                // goes to the catch.
                commandType = commandType.ToUpper();

                // CLEAR only calls CLSALL and skips the indicator and data steps.
                if (commandType == "CLEAR")
                {
                    //CLEAR只是清屏命令;不用显示数据。
                    return CLSALL();
                }

                int tepLedStauts = 1;
                // The dictionary lookup throws for any command not in DisplayCommand, and the
                // catch logs it.
                int.TryParse(DisplayCommand[commandType], out tepLedStauts);
                // The order follows the native note that SetMode must come before the other
                // functions; the screen is then cleared before the indicator and text are set.
                SetMode(0);
                CLSALL();
                LED_SetStatus(tepLedStauts);
                // ShowData's result is only logged; the return value comes from SendData below.
                bool isDispalySuccss = ShowData(1, data);

                Share.WriteLog("DisplayData:" + commandType, "数据：" + data + "|结果：" + isDispalySuccss, null);
                // The byte count from Encoding.Default can differ from data.Length for non-ASCII
                // text, so the length passed to SendData is taken from the byte array.
                byte[] dataBytes = Encoding.Default.GetBytes(data);
                int sendResult = SendData(dataBytes, dataBytes.Length);
                // A result below 1 counts as failure, and -1 adds the port-not-open note to the
                // log entry.
                if (sendResult < 1)
                {
                    Share.WriteLog(string.Format("ZONERICH_TC2002A  客显数据传送错误{0}", (sendResult == -1 ? ":端口未打开" : "")), "IsDisplayData(string data, string commandType)", null);
                }
                return sendResult > 0;
            }
            catch (Exception ex)
            {
                Share.WriteLog("ZONERICH_TC2002A", "IsDisplayData(string data, string commandType)", ex);

            }
            // Reached only after an exception has been logged.
            return true;
        }


        /// <summary>
        ///  初始化'/重置
        /// </summary>
        public bool Init()
        {
            // Forwards the result of the native Reset.
            return Reset();
        }

        /// <summary>
        /// 打开钱箱
        /// </summary>
        public bool OpenCurrencyBox()
        {
            // Always false for this model, in line with IsCanOpenCurrencyBox.
            return false;
        }
        /// <summary>
        ///  关闭串口连接; 关闭ZONERICH调试器串口通信
        /// </summary>
        public bool Close()
        {
            bool isClosed = ClosePort();
            // Reset runs after ClosePort, and only ClosePort's result is returned.
            Reset();

            return isClosed;
        }
        /// <summary>
        ///  客显信息信息
        /// </summary>
        public CustomerDisplayInfo CustomerDisplayInfo
        {
            get
            {
                if (customerDisplayInfo == null)
                {
                    customerDisplayInfo = new CustomerDisplayInfo();
                    // Every capability flag is false, and the default display count is 8.
                    customerDisplayInfo.CustomerDisplayType = "ZONERICH_TC2002A";
                    customerDisplayInfo.CustomerDisplayName = "ZONERICH_TC2002A 中崎";
                    customerDisplayInfo.StopBits = STOPBITS;
                    customerDisplayInfo.BaudRate = BOUND_RATE;
                    customerDisplayInfo.DataBits = DATABITS;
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
