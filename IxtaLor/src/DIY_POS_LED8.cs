/*
 * Drives an LED customer display through the native API_COM.DLL functions, sending command strings
 * built from character codes. Open passes the trailing port number and a fixed 2400 baud to
 * com_init. DisplayData formats the data for either an 8-digit or a 12-digit layout and sends it
 * with com_send, pausing between sends. This class keeps its CustomerDisplayInfo in an instance
 * field, while the other display classes keep it in a static field. Errors inside DisplayData are
 * logged and rethrown instead of being returned as false.
 */
namespace IxtaLor
{
    using System;
    using System.Collections.Generic;
    using System.IO.Ports;
    using System.Runtime.InteropServices;

    /// <summary>
    /// 美观装饰客显
    /// </summary>
    public class DIY_POS_LED8 : IIxtaLor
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
        /// 客显信息
        /// </summary>
        private CustomerDisplayInfo customerDisplayInfo;

        /// <summary>
        /// 快捷菜单显示类型
        /// </summary>
        public static Dictionary<string, string> DisplayCommand
        {
            get
            {
                // A new dictionary is built on each read. DisplayData sends these values after
                // characters 27 and 115; for example, TOTAL sends "2".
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

        /// <summary>
        /// 打开com接口
        /// </summary>
        /// <param name="com">com接口</param>
        /// <param name="baud">波特率</param>
        /// <returns>返回打开结果</returns>
        [DllImport("API_COM.DLL", EntryPoint = "com_init")]
        private static extern bool com_init(int com, int baud);

        /// <summary>
        /// 数据发送
        /// </summary>
        /// <param name="data">数据</param>
        /// <param name="length">长度</param>
        /// <returns>返回发送结果</returns>
        [DllImport("API_COM.DLL", EntryPoint = "com_send")]
        private static extern bool com_send(string data, int length);

        /// <summary>
        /// 重置com口接收缓存
        /// </summary>
        /// <returns>返回操作结果</returns>
        [DllImport("API_COM.DLL", EntryPoint = "com_rest")]
        private static extern bool com_rest();

        /// <summary>
        /// 打开串口
        /// </summary>
        /// <param name="portName">串口名称,如:COM1 </param>
        /// <returns>是否成功打开串口</returns>
        public bool Open(string portName)
        {
            Share.WriteLog("DIY_POS_LED8", "Open Begin", null);
            int comValue = 1;
            // Only the trailing digits are used. If there are none, TryParse sets comValue to 0,
            // not 1.
            int.TryParse(portName.Substring(portName.TrimEnd("0123456789".ToCharArray()).Length), out comValue);

            Share.WriteLog("DIY_POS_LED8", "Open End", null);
            // com_init receives the number parsed above, so "COM3" opens port 3 at 2400 baud. The
            // port name itself is not stored.
            return com_init(comValue, BOUND_RATE);
        }

        /// <summary>
        /// 显示数据
        /// </summary>
        /// <param name="data">要显示的数据串</param>
        /// <param name="commandType">发送命令的类型</param>
        /// <returns>是否显示成功</returns>
        public bool DisplayData(string data, string commandType)
        {
            try
            {
                Share.WriteLog("DIY_POS_LED8", "DisplayData Begin", null);
                commandType = commandType.ToUpper();
                string tsLog = string.Format("data:{0};commandType:{1}", data, commandType);
                Share.WriteLog("DIY_POS_LED8", tsLog, null);
               
                string lastData = string.Empty;

                // A DefaultDisplayCnt of 8 keeps 8, and any other value selects the 12-character
                // layout. The property sets 8, so the 12-digit path runs only if a caller changes
                // that value.
                int dataLength = this.CustomerDisplayInfo.DefaultDisplayCnt == 8 ? this.CustomerDisplayInfo.DefaultDisplayCnt : 12;

                //// clear
                if (this.CustomerDisplayInfo.DefaultDisplayCnt == 8)
                {
                    // The length argument is 1, so only the first character of this string is
                    // sent.
                    com_send("~h0C", 1);
                    Share.Delay(50);

                    // 状态
                    lastData = Share.GetCharByNumber(27) + Share.GetCharByNumber(115) + this.CustomerDisplayInfo.DisplayCommand[commandType].ToString();
                    string tsLog0 = string.Format("com_send lastData:{0}", lastData);
                    Share.WriteLog("DIY_POS_LED8", tsLog0, null);
                    // For TOTAL the status string is characters 27 and 115 followed by "2", three
                    // characters in all. A command missing from DisplayCommand throws
                    // KeyNotFoundException, which is logged and rethrown.
                    com_send(lastData, lastData.Length);
                    Share.Delay(50);

                    // 数据
                    data = data.Trim().Length == 0 ? "0.00" : data;

                    // Blank data has already been replaced by "0.00". The data is preceded by
                    // characters 27, 81, 65 and followed by 13, so "12.50" is sent as nine
                    // characters.
                    lastData = Share.GetCharByNumber(27) + Share.GetCharByNumber(81) + Share.GetCharByNumber(65) + data + Share.GetCharByNumber(13);
                    string tsLog1 = string.Format("com_send lastData:{0}", lastData);
                    Share.WriteLog("DIY_POS_LED8", tsLog1, null);
                    com_send(lastData, lastData.Length);
                    Share.Delay(50);
                }
                else
                {
                    // 12 位
                    lastData = data.Trim();

                    if (lastData.Length == 0)
                    {
                        // Blank data on the 12-digit path is sent as a run of ':' characters,
                        // followed by the same end bytes as other data.
                        lastData = Share.GetFill(':'.ToString(), dataLength);
                        // TOTAL ends with characters 255 then 1; every other type ends with 1 then
                        // 255.
                        lastData = lastData + (commandType == "TOTAL" ? Share.GetCharByNumber(255) + Share.GetCharByNumber(1) : Share.GetCharByNumber(1) + Share.GetCharByNumber(255));
                        string tsLog0 = string.Format("com_send GetFill:{0}", lastData);
                        Share.WriteLog("DIY_POS_LED8", tsLog0, null);
                        // On this path a false from com_send becomes an exception, which the catch
                        // logs and rethrows. The 8-digit path does not check what com_send
                        // returns.
                        if (!com_send(lastData, lastData.Length))
                        {
                            throw new Exception("客显数据传送错误，建议重新启动。");
                        }
                    }
                    else
                    {
                        // IndexOf finds the first dot, so only that dot is merged into the digit
                        // before it.
                        int dotIndex = lastData.IndexOf(".");
                        if (dotIndex > 0)
                        {
                            // A leading dot (dotIndex 0) takes the else branch. Here the code of
                            // the digit before the dot is raised by dataLength-1: for "12.50", '2'
                            // (50) becomes char 61, replacing that digit and the dot.
                            lastData = lastData.Substring(0, dotIndex - 1) + Share.GetCharByNumber(Convert.ToInt32(Share.GetASCII(lastData.Substring(dotIndex - 1, 1))) + (dataLength - 1)) + lastData.Substring(dotIndex + 1);
                        }

                        // The data is left-padded with ':' and only the last dataLength
                        // characters are kept, so it is right-aligned.
                        lastData = (Share.GetFill(Share.GetCharByNumber(58), dataLength) + lastData).Substring(lastData.Length);

                        if (commandType == "TOTAL")
                        {
                            lastData = lastData + Share.GetCharByNumber(255) + Share.GetCharByNumber(1);
                        }
                        else
                        {
                            lastData = lastData + Share.GetCharByNumber(1) + Share.GetCharByNumber(255);
                        }

                        string tsLog0 = string.Format("commandType:{0} lastData:{1}", commandType, lastData);
                        Share.WriteLog("DIY_POS_LED8", tsLog0, null);
                        Share.Delay(50);
                        // The send length is the real length of the string.
                        if (!com_send(lastData, lastData.Length))
                        {
                            Share.WriteLog("DIY_POS_LED8  客显数据传送错误", "IsDisplayData(string data, string commandType)", null);
                            throw new Exception("客显数据传送错误，建议重新启动。");
                        }
                    }
                }
                Share.WriteLog("DIY_POS_LED8", "DisplayData End", null);
                return true;
            }
            catch (Exception ex)
            {
                Share.WriteLog("DIY_POS_LED8", "IsDisplayData(string data, string commandType)", ex);
                // The exception is rethrown, so callers see a failure as an exception and never as
                // a false return.
                throw ex;
            }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <returns>初始化是否成功</returns>
        public bool Init()
        {
            // com_rest runs first, and Open runs only if com_rest returns true. Open uses
            // CustomerDisplayInfo.PortName, which this class does not set itself.
            return com_rest() && this.Open(this.CustomerDisplayInfo.PortName) ? true : false;
        }

        /// <summary>
        /// 打开钱箱
        /// </summary>
        /// <returns>是否成功</returns>
        public bool OpenCurrencyBox()
        {
            return false;
        }

        /// <summary>
        /// 关闭客显
        /// </summary>
        /// <returns>是否成功</returns>
        public bool Close()
        {
            Share.WriteLog("DIY_POS_LED8", "Close Begin", null);
            // Only calls com_rest, the same reset that Init starts with.
            return com_rest();
        }

        /// <summary>
        /// 客显信息
        /// </summary>
        public CustomerDisplayInfo CustomerDisplayInfo
        {
            get
            {
                // This is an instance field, so each instance created by CustomerDisplayFactory
                // gets its own settings object.
                if (customerDisplayInfo == null)
                {
                    customerDisplayInfo = new CustomerDisplayInfo();
                    customerDisplayInfo.CustomerDisplayType = "DIY_POS_LED8";
                    customerDisplayInfo.CustomerDisplayName = "DIY_POS_LED8";
                    customerDisplayInfo.StopBits = System.IO.Ports.StopBits.One;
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
