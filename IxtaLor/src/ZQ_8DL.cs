/*
 * Drives a customer display through the same native LcdVfdDll.dll functions, but sends text with
 * LED_SendData instead of ShowData and SendData. Open parses the trailing digits of the port name
 * and calls OpenPort at 2400 baud. DisplayData sets the mode and the indicator status, then sends
 * the text bytes. Init and Close both call the native Reset.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;

/*
 洲泉 8DL 
 */

namespace IxtaLor
{
    /// <summary>
    ///  6F 客显定义   2015-11-06 
    ///  中崎-ZONERICH---洲泉 8DL
    /// </summary>
    public class ZQ_8DL : IIxtaLor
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
        /// Static settings shared by every instance; Open stores the port name in them.
        /// </summary>
        static CustomerDisplayInfo customerDisplayInfo = null;
        #region zoneRICH

        //int com 串口号， 比如携带调试器(COM1),USB调试器(COM2),ZR232调试器(COM3), int baud 波特率 2400,...9600这些
        [DllImport("LcdVfdDll.dll", CallingConvention = CallingConvention.StdCall)]
        static extern bool OpenPort(int com, int baud);


        //byte[] data 数据，一个显示器一次只能显示16个字节的长度, int length 拿data长度指定
        [DllImport("LcdVfdDll.dll", CallingConvention = CallingConvention.StdCall)]
        static extern int SendData(byte[] data, int length);

        [DllImport("LcdVfdDll.dll", CallingConvention = CallingConvention.StdCall)]
        static extern bool ClosePort();

        [DllImport("LcdVfdDll.dll", CallingConvention = CallingConvention.StdCall)]
        static extern bool Reset();

        [DllImport("LcdVfdDll.dll", CallingConvention = CallingConvention.StdCall)]
        static extern bool CLSALL();


        //在其余函数之前调用,用于设置左对齐接口方式,非常重要,nMode:0 or 1
        [DllImport("LcdVfdDll.dll", CallingConvention = CallingConvention.StdCall)]
        static extern bool SetMode(int nMode);

        //用于设置滚动方式,nRole:0 or 1
        [DllImport("LcdVfdDll.dll", CallingConvention = CallingConvention.StdCall)]
        static extern bool SetSRCOLL(int nRoll);

        //用于设置指示灯状态,nStatus:0-3
        [DllImport("LcdVfdDll.dll", CallingConvention = CallingConvention.StdCall)]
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
                // These values, 48 to 52, are passed as the indicator status, so PRICE sends
                // status 49.
                return new Dictionary<string, string>() { { "CLEAR", "48" }, { "PRICE", "49" }, { "TOTAL", "50" }, { "RECEIVE", "51" }, { "CHANGE", "52" } };
            }
        }

        /// <summary>
        ///  打开显示设备端口 通信;
        /// </summary>
        /// <param name="portName">端口号 格式如：COM2</param>
        public bool Open(string portName)
        {
            // TryParse always overwrites this starting value; a null portName throws, because Open
            // has no try block.
            int com = 1;
            // The trailing digits are used, so COM12 becomes port 12; a failed parse gives 0.
            int.TryParse(portName.Substring(portName.TrimEnd("0123456789".ToCharArray()).Length), out com);

            // The name is stored before OpenPort runs, so it is kept even when opening fails.
            this.CustomerDisplayInfo.PortName = portName;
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
                int tepLedStauts = 1;
                // Unlike ZONERICH_TC2002A, CLEAR has no separate branch here: it maps to 48 and
                // the data is still sent. An unknown command throws from the lookup and is logged.
                int.TryParse(DisplayCommand[commandType], out tepLedStauts);
                // SetMode comes first, as the native note asks; there is no CLSALL call, so the
                // screen is not cleared before sending.
                SetMode(0);
                LED_SetStatus(tepLedStauts);
                // Only the byte array is passed, with no length. Null data throws in GetBytes and
                // is caught below.
                return LED_SendData(Encoding.Default.GetBytes(data));
            }
            catch (Exception ex)
            {
                Share.WriteLog("ZQ_8DL", "IsDisplayData(string data, string commandType)", ex);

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
                    customerDisplayInfo.CustomerDisplayType = "ZQ_8DL";
                    customerDisplayInfo.CustomerDisplayName = "ZQ_8DL_II 中崎";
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
