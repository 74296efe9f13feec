/*
 * Drives a CD-7110 customer display over a static, shared SerialPort using raw character commands.
 * The port is built lazily with fixed 9600/8/None/One settings, or built directly by Open for a
 * named port. Each command method opens the port if needed and writes its characters with
 * WriteLine. DisplayData clears the screen, writes a status sequence from a per-instance table
 * that GetStatusCommand fills on first use, writes the data, and closes the port in its finally
 * block. Close disposes the port and clears the field, so the next access builds a new one.
 */
namespace IxtaLor
{
    using System;
    using System.Collections.Generic;
    using System.IO.Ports;

    /// <summary>
    /// CD-7110 客显对象类（分体IC双显，（8/12位数码管）指针可显示PRICE、TOTAL、RECEIVE、CHANGE四种状态）
    /// </summary>
    public class CD7110CustomDisplay : IIxtaLor
    {
        /// <summary>
        /// 波特率
        /// </summary>
        public const int BOUND_RATE = 9600;

        /// <summary>
        /// 停止位
        /// </summary>
        public const System.IO.Ports.StopBits STOPBITS = System.IO.Ports.StopBits.One;

        /// <summary>
        /// 数据位
        /// </summary>
        public const int DATABITS = 8;

        /// <summary>
        /// 状态
        /// </summary>
        private Dictionary<string, int[]> statusDic = new Dictionary<string, int[]>();

        /// <summary>
        /// 串口
        /// </summary>
        private static System.IO.Ports.SerialPort serialPort;

        /// <summary>
        /// 客显信息
        /// </summary>
        private static CustomerDisplayInfo customerDisplayInfo;

        /// <summary>
        /// 快捷菜单显示类型
        /// </summary>
        public Dictionary<string, string> DisplayCommand
        {
            get
            {
                // A new dictionary is built on each read. These codes are published through
                // CustomerDisplayInfo, while DisplayData picks the status by key name.
                return new Dictionary<string, string> 
                { 
                    { "CLEAR", "0" }, 
                    { "WELCOME", "1" }, 
                    { "PRICE", "2" }, 
                    { "TOTAL", "3" }, 
                    { "RECEIVE", "4" }, 
                    { "CHANGE", "5" } 
                };
            }
        }

        /// <summary>
        /// 获取当前串口名称
        /// </summary>
        /// <returns>当前串口名称</returns>
        public static System.IO.Ports.SerialPort CurrentSerialPort
        {
            get
            {
                // Creates and caches the port on first read. The field is null again after Close
                // or after a failed open, so the next read tries again.
                return serialPort ?? (serialPort = GetCurrentSerialPort());
            }
        }

        /// <summary>
        /// 获取当前的串口
        /// </summary>
        /// <returns> 串口 </returns>
        private static System.IO.Ports.SerialPort GetCurrentSerialPort()
        {
            // The port name comes from the static customerDisplayInfo when one is set, otherwise
            // COM2 is used. The other settings are the class constants.
            if (serialPort == null)
            {
                serialPort = new System.IO.Ports.SerialPort();

                try
                {
                    serialPort.PortName = (string.IsNullOrEmpty(customerDisplayInfo == null ? "" : customerDisplayInfo.PortName)) ? "COM2" : customerDisplayInfo.PortName;
                    serialPort.BaudRate = BOUND_RATE;
                    serialPort.StopBits = StopBits.One;
                    serialPort.DataBits = DATABITS;
                    serialPort.Parity = System.IO.Ports.Parity.None;
                    serialPort.Open();
                }
                catch (Exception)
                {
                    // A port that failed to open is disposed and not cached.
                    serialPort.Close();
                    serialPort.Dispose();
                    serialPort = null;
                }
            }

            return serialPort;
        }

        /// <summary>
        /// 打开串口
        /// </summary>
        /// <param name="portName">串口名称,如:COM1 </param>
        /// <returns>是否成功打开串口</returns>
        public bool Open(string portName)
        {
            try
            {
                // A new port object is built only when the name is non-empty and differs from the
                // current port's name, ignoring case. Otherwise the existing port, or a lazily
                // built one, is reused.
                if (!string.IsNullOrEmpty(portName) && (serialPort == null || !string.Equals(serialPort.PortName, portName, StringComparison.OrdinalIgnoreCase)))
                {
                    if (serialPort != null)
                    {
                        serialPort.Dispose();
                    }

                    // The port is built with the class constants but not opened here; the lines
                    // below open it.
                    serialPort = new System.IO.Ports.SerialPort(portName, BOUND_RATE, System.IO.Ports.Parity.None, DATABITS, STOPBITS);
                }

                if (!CurrentSerialPort.IsOpen)
                {
                    CurrentSerialPort.Open();
                }

                return CurrentSerialPort.IsOpen;
            }
            catch (Exception ex)
            {
                Share.WriteLog("CD7110CustomerDisplay", string.Format("Open({0})", portName), ex);
                return false;
            }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <returns>初始化是否成功</returns>
        public bool Init()
        {
            try
            {
                // Each command method opens the port when needed, so it can be called without Open
                // and then uses the lazily built port.
                if (!CurrentSerialPort.IsOpen)
                {
                    CurrentSerialPort.Open();
                }
                // Writes characters 27 and 64, followed by the port's NewLine, which is "\n"
                // unless it has been changed.
                CurrentSerialPort.WriteLine(Share.GetCharByNumber(27) + Share.GetCharByNumber(64));
                return true;
            }
            catch (Exception ex)
            {
                Share.WriteLog("CD7110CustomerDisplay", "Init()", ex);
            }

            return false;
        }

        /// <summary>
        /// 清除内容
        /// </summary>
        /// <returns>操作是否成功</returns>
        public bool Clear()
        {
            try
            {
                if (!CurrentSerialPort.IsOpen)
                {
                    CurrentSerialPort.Open();
                }
                // Writes character 12 and a NewLine. DisplayData calls this before each status
                // write.
                CurrentSerialPort.WriteLine(Share.GetCharByNumber(12));
                return true;
            }
            catch (Exception ex)
            {
                Share.WriteLog("CD7110CustomerDisplay", "Clear()", ex);
            }

            return false;
        }

        /// <summary>
        /// 打开钱箱
        /// </summary>
        /// <returns>是否成功</returns>
        public bool OpenCurrencyBox()
        {
            try
            {
                if (!CurrentSerialPort.IsOpen)
                {
                    CurrentSerialPort.Open();
                }
                // Writes characters 2 and 77 with a NewLine and returns true once the write
                // succeeds, even though CustomerDisplayInfo reports IsCanOpenCurrencyBox as false.
                CurrentSerialPort.WriteLine(Share.GetCharByNumber(2) + Share.GetCharByNumber(77));
                return true;
            }
            catch (Exception ex)
            {
                Share.WriteLog("CD7110CustomerDisplay", "OpenCurrencyBox()", ex);
            }

            return false;
        }

        /// <summary>
        /// 关闭客显
        /// </summary>
        /// <returns>是否成功</returns>
        public bool Close()
        {
            try
            {
                if (CurrentSerialPort.IsOpen)
                {
                    CurrentSerialPort.Close();
                }

                // Disposing the port and then clearing the field makes CurrentSerialPort build a
                // fresh port on its next read, so the display can be opened again after Close.
                CurrentSerialPort.Dispose();
                serialPort = null;
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 根据单据状态获取设置客显状态命令
        /// </summary>
        /// <param name="commandType">客显显示类型</param>
        /// <returns>返回设置客显状态命令</returns>
        private string GetSetLightCommand(string commandType)
        {
            string resultChars = string.Empty;

            // Any type not listed falls back to PRICE, so every value other than CLEAR lights some
            // status.
            switch (commandType.ToUpper())
            {
                case "PRICE":
                    resultChars = GetStatusCommand("PRICE");
                    break;
                case "TOTAL":
                    resultChars = GetStatusCommand("TOTAL");
                    break;
                case "RECEIVE":
                    resultChars = GetStatusCommand("RECEIVE");
                    break;
                case "CHANGE":
                    resultChars = GetStatusCommand("CHANGE");
                    break;
                case "WELCOME":
                    resultChars = GetStatusCommand("WELCOME");
                    break;
                default:
                    resultChars = GetStatusCommand("PRICE");
                    break;
            }

            return resultChars;
        }

        /// <summary>
        /// 根据单据状态获取设置客显状态命令
        /// </summary>
        /// <param name="commandType">客显显示类型</param>
        /// <returns>返回设置客显状态命令</returns>
        private string GetSetSpeakCommand(string commandType)
        {
            string resultChars = string.Empty;

            // Nothing is built unless both flags are true, and the property below sets
            // IsCanUseSpeak to false, so by default the result is empty. This reads the static
            // field directly, so the CustomerDisplayInfo property must have been read before.
            if (customerDisplayInfo.IsCanUseSpeak && customerDisplayInfo.IsUseSpeak)
            {
                // The four-character tail has 49 in the slot for the type and 48 in the others.
                // Unknown types use the PRICE pattern.
                switch (commandType.ToUpper())
                {
                    case "PRICE":
                        resultChars = Share.GetCharByNumber(49) + Share.GetCharByNumber(48) + Share.GetCharByNumber(48) + Share.GetCharByNumber(48);
                        break;
                    case "TOTAL":
                        resultChars = Share.GetCharByNumber(48) + Share.GetCharByNumber(49) + Share.GetCharByNumber(48) + Share.GetCharByNumber(48);
                        break;
                    case "RECEIVE":
                        resultChars = Share.GetCharByNumber(48) + Share.GetCharByNumber(48) + Share.GetCharByNumber(49) + Share.GetCharByNumber(48);
                        break;
                    case "CHANGE":
                        resultChars = Share.GetCharByNumber(48) + Share.GetCharByNumber(48) + Share.GetCharByNumber(48) + Share.GetCharByNumber(49);
                        break;
                    default:
                        resultChars = Share.GetCharByNumber(49) + Share.GetCharByNumber(48) + Share.GetCharByNumber(48) + Share.GetCharByNumber(48);
                        break;
                }

                resultChars = Share.GetCharByNumber(49) + Share.GetCharByNumber(49) + resultChars;
                // The prefix is added in two steps, giving 31, 35, 49, 49 and then the tail. For
                // TOTAL the full sequence is 31, 35, 49, 49, 48, 49, 48, 48.
                resultChars = Share.GetCharByNumber(31) + Share.GetCharByNumber(35) + resultChars;
            }

            return resultChars;
        }

        /// <summary>
        /// 显示数据
        /// </summary>
        /// <param name="data">要显示的数据串</param>
        /// <param name="displayCommand">发送命令的类型</param>
        /// <returns>是否显示成功</returns>
        public bool DisplayData(string data, string displayCommand)
        {
            try
            {
                // The port is opened here and closed in finally, so each call leaves it closed.
                if (!CurrentSerialPort.IsOpen)
                {
                    CurrentSerialPort.Open();
                }

                if (displayCommand.ToUpper() == "CLEAR")
                {
                    return Clear();
                }
                else
                {
                    this.Clear();
                    // This uses the field directly; it is not null here because CurrentSerialPort
                    // was read above. Example: TOTAL writes characters 27, 115, 51, 49 and then a
                    // NewLine.
                    serialPort.WriteLine(GetSetLightCommand(displayCommand));

                    // Empty or null data is not written, so only the status sequence follows the
                    // clear.
                    if (!string.IsNullOrEmpty(data))
                    {
                        CurrentSerialPort.WriteLine(data);
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                Share.WriteLog("CD7110CustomDisplay", string.Format("DisplayData({0},{1})", data, displayCommand), ex);
                return false;
            }
            finally
            {
                // The null check covers a failed open that left the field null. A successful call
                // ends with the port closed.
                if (serialPort != null && serialPort.IsOpen)
                {
                    CurrentSerialPort.Close();
                }
            }
        }

        /// <summary>
        /// 客显信息
        /// </summary>
        public CustomerDisplayInfo CustomerDisplayInfo
        {
            get
            {
                // Created once in the static field shared by all instances. The type string is
                // upper-cased so that it equals the upper-cased class name that
                // CustomerDisplayFactory.GetInstance compares against.
                if (customerDisplayInfo == null)
                {
                    customerDisplayInfo = new CustomerDisplayInfo();
                    customerDisplayInfo.CustomerDisplayType = "CD7110CustomDisplay".ToUpper();
                    customerDisplayInfo.CustomerDisplayName = "CD-7110 partner拍档";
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

        /// <summary>
        /// 将int数组转换为string
        /// </summary>
        /// <param name="intArray">int单个字符组成的数组</param>
        /// <returns>字符串</returns>
        public string GetStringFormArray(int[] intArray)
        {
            string resultString = string.Empty;
            for (int i = 0; i < intArray.Length; i++)
            {
                // Each number becomes one character, so {27, 115, 50, 49} gives a four-character
                // string.
                resultString += Share.GetCharByNumber(intArray[i]);
            }

            return resultString;
        }

        /// <summary>
        /// 设置客显五种状态的指令数组 
        /// </summary>
        public void FillStatusDic()
        {
            // Entries are added with Add, so a second call on the same instance throws
            // ArgumentException for the duplicate key. The table belongs to the instance, not to
            // the class.
            statusDic.Add("PRICEOPEN", new int[] { 27, 115, 50, 49 });
            statusDic.Add("PRICECLOSE", new int[] { 27, 115, 50, 48 });
            statusDic.Add("TOTALCLOSE", new int[] { 27, 115, 51, 48 });
            statusDic.Add("TOTALOPEN", new int[] { 27, 115, 51, 49 });
            statusDic.Add("RECEIVEOPEN", new int[] { 27, 115, 52, 49 });
            statusDic.Add("RECEIVECLOSE", new int[] { 27, 115, 52, 48 });
            statusDic.Add("CHANGEOPEN", new int[] { 27, 115, 53, 49 });
            statusDic.Add("CHANGECLOSE", new int[] { 27, 115, 53, 48 });
            statusDic.Add("WELCOMEOPEN", new int[] { 27, 115, 49, 49 });
            statusDic.Add("WELCOMECLOSE", new int[] { 27, 115, 49, 48 });
        }

        /// <summary>
        /// 获取状态命令数组
        /// </summary>
        /// <param name="commandType">屏幕显示的状态</param>
        /// <returns>获取状态命令数组</returns>
        private string GetStatusCommand(string commandType)
        {
            string statusVlaue = string.Empty;
            // Fills the table on this instance's first lookup, which keeps FillStatusDic to one
            // call.
            if (!statusDic.ContainsKey("PRICEOPEN"))
            {
                FillStatusDic();
            }

            // Only the OPEN entries are read here, and unknown names get PRICEOPEN.
            switch (commandType.ToUpper())
            {
                case "PRICE":
                    statusVlaue = GetStringFormArray(statusDic["PRICEOPEN"]);
                    break;
                case "TOTAL":
                    statusVlaue = GetStringFormArray(statusDic["TOTALOPEN"]);
                    break;
                case "RECEIVE":
                    statusVlaue = GetStringFormArray(statusDic["RECEIVEOPEN"]);
                    break;
                case "CHANGE":
                    statusVlaue = GetStringFormArray(statusDic["CHANGEOPEN"]);
                    break;
                case "WELCOME":
                    statusVlaue = GetStringFormArray(statusDic["WELCOMEOPEN"]);
                    break;
                default:
                    statusVlaue = GetStringFormArray(statusDic["PRICEOPEN"]);
                    break;
            }

            return statusVlaue;
        }
    }
}
