/*
 * Drives a customer display over a managed SerialPort by sending commands written as hex strings.
 * SendMessage turns each pair of hex digits into one byte and writes the bytes, opening the port
 * first if needed; Init and Clear send fixed sequences through it. DisplayData clears the screen
 * and sends a label line and a data line, both hex-encoded by Floatt, then closes the port in its
 * finally block. The port and the CustomerDisplayInfo object are static fields, so all instances
 * share one connection and one set of settings.
 */
namespace IxtaLor
{
    using System;
    using System.Collections.Generic;
    using System.IO.Ports;

    /// <summary>
    /// 中科英泰 模拟LPOS
    /// </summary>
    public class ANYPOS_500_CD320 : IIxtaLor
    {
        /// <summary>
        /// 状态
        /// </summary>
        private Dictionary<string, int[]> statusDic = new Dictionary<string, int[]>();

        /// <summary>
        /// 客显信息
        /// </summary>
        private static CustomerDisplayInfo customerDisplayInfo;

        /// <summary>
        /// 串口
        /// </summary>
        private static SerialPort serialPort;

        /// <summary>
        /// 获取当前串口名称
        /// </summary>
        /// <returns>当前串口名称</returns>
        public static SerialPort CurrentSerialPort
        {
            get
            {
                // Creates the port on the first read and returns the cached one after that. Open
                // disposes and clears the cached port when it is given a different name.
                return serialPort ?? (serialPort = GetCurrentSerialPort());
            }
        }

        /// <summary>
        /// 获取当前的串口
        /// </summary>
        /// <returns> 串口 </returns>
        private static SerialPort GetCurrentSerialPort()
        {
            // Settings come from the static customerDisplayInfo, which the CustomerDisplayInfo
            // property fills on its first read. If no port name is stored, COM2 is used.
            if (serialPort == null)
            {
                serialPort = new SerialPort();

                try
                {
                    serialPort.PortName = (string.IsNullOrEmpty(customerDisplayInfo == null ? "" : customerDisplayInfo.PortName)) ? "COM2" : customerDisplayInfo.PortName;
                    serialPort.BaudRate = customerDisplayInfo.BaudRate;
                    serialPort.StopBits = customerDisplayInfo.StopBits;
                    serialPort.DataBits = customerDisplayInfo.DataBits;
                    serialPort.Parity = System.IO.Ports.Parity.None;
                    // If no exception occurs, the port returned by the first read of
                    // CurrentSerialPort is already open.
                    serialPort.Open();
                }
                catch (Exception)
                {
                    serialPort.Close();
                    serialPort.Dispose();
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
                // The given port becomes the stored one; a port built on another name is dropped,
                // so the next read of CurrentSerialPort builds and opens the given one.
                if (!string.IsNullOrEmpty(portName))
                {
                    CustomerDisplayInfo.PortName = portName;
                    if (serialPort != null && !string.Equals(serialPort.PortName, portName, StringComparison.OrdinalIgnoreCase))
                    {
                        serialPort.Dispose();
                        serialPort = null;
                    }
                }
                // When the port is already open, this only reports its state.
                if (!CurrentSerialPort.IsOpen)
                {
                    CurrentSerialPort.Open();
                }

                return CurrentSerialPort.IsOpen;
            }
            catch (Exception ex)
            {
                Share.WriteLog("ANYPOS_500_CD320", string.Format("Open({0})", portName), ex);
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
                // The hex string "1B40" becomes the two bytes 0x1B and 0x40. Any exception from
                // opening the port or writing is logged, and the method returns false.
                this.SendMessage("1B40");
                return true;
            }
            catch (Exception ex)
            {
                Share.WriteLog("ANYPOS_500_CD320", "Init()", ex);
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
                // Sends the single byte 0x0C. DisplayData calls this before writing its two lines.
                this.SendMessage("0C");
                return true;
            }
            catch (Exception ex)
            {
                Share.WriteLog("ANYPOS_500_CD320", "Clear()", ex);
            }

            return false;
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
            try
            {
                // Closes the port if it is open and then disposes it. Any exception makes the
                // method return false.
                if (CurrentSerialPort.IsOpen)
                {
                    CurrentSerialPort.Close();
                }

                CurrentSerialPort.Dispose();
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
            // The result is a plain word such as "TOTAL", not a byte sequence; DisplayData
            // hex-encodes it with Floatt before sending. A null commandType throws at ToUpper.
            string resultChars = string.Empty;

            // Any type other than the five listed falls back to PRICE.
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
            // Returns an empty string for every type.
            return string.Empty;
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
                // The port is opened here and closed again in finally, so each call leaves it
                // closed and the next call or SendMessage reopens it.
                if (!CurrentSerialPort.IsOpen)
                {
                    CurrentSerialPort.Open();
                }

                // CLEAR only clears the screen. Any other value clears first and then writes two
                // lines.
                if (displayCommand.ToUpper() == "CLEAR")
                {
                    return Clear();
                }
                else
                {
                    this.Clear();

                    // The first line is the prefix bytes 1B 51 31, then the hex of the label word,
                    // then 0x0D. Example: "total" maps to "TOTAL", giving 1B5131 544F54414C 0d.
                    this.SendMessage(@"1B5131" + this.Floatt(GetSetLightCommand(displayCommand)) + "0d");
                    // The second line uses the prefix 1B 51 32 with the caller's text; data
                    // "12.50" becomes 1B5132 31322E3530 0d. Null data throws inside Floatt, and
                    // the exception is logged.
                    this.SendMessage(@"1B5132" + this.Floatt(data) + "0d");
                }

                return true;
            }
            catch (Exception ex)
            {
                Share.WriteLog("ANYPOS_500_CD320", string.Format("DisplayData({0},{1})", data, displayCommand), ex);
                return false;
            }
            finally
            {
                // This runs after the return value has been chosen, including on the CLEAR path
                // after Clear returns.
                if (CurrentSerialPort.IsOpen)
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
                // Created once and kept in the static field, so all instances share it. A PortName
                // set by Open is used the next time a port is created.
                if (customerDisplayInfo == null)
                {
                    customerDisplayInfo = new CustomerDisplayInfo();
                    customerDisplayInfo.CustomerDisplayType = "ANYPOS_500_CD320";
                    customerDisplayInfo.CustomerDisplayName = "ANYPOS_500_CD320 中科英泰";
                    customerDisplayInfo.StopBits = System.IO.Ports.StopBits.One;
                    customerDisplayInfo.BaudRate = 9600;
                    customerDisplayInfo.DataBits = 8;
                    customerDisplayInfo.IsCanUseSpeak = false;
                    customerDisplayInfo.IsCanDynamicPrice = false;
                    customerDisplayInfo.IsCanOpenCurrencyBox = false;
                    customerDisplayInfo.IsCanDoubleRowDisplay = false;
                    customerDisplayInfo.DefaultDisplayCnt = 8;
                    // Each read of DisplayCommand builds a new dictionary; this stores one copy.
                    customerDisplayInfo.DisplayCommand = this.DisplayCommand;
                }

                return customerDisplayInfo;
            }
        }

        /// <summary>
        /// 显示类型
        /// </summary>
        public Dictionary<string, string> DisplayCommand
        {
            get
            {
                // These codes are the values exposed to callers. DisplayData itself works with the
                // key names, not these numbers.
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
        /// 获取状态命令
        /// </summary>
        /// <param name="commandType">屏幕显示的状态</param>
        /// <returns>获取状态命令</returns>
        private string GetStatusCommand(string commandType)
        {
            string resultValue = string.Empty;
            // Each known name maps to the same upper-case word, and any other name yields WELCOME.
            // GetSetLightCommand only ever passes the five known names.
            switch (commandType.ToUpper())
            {
                case "PRICE":
                    resultValue = "PRICE";
                    break;
                case "TOTAL":
                    resultValue = "TOTAL";
                    break;
                case "RECEIVE":
                    resultValue = "RECEIVE";
                    break;
                case "CHANGE":
                    resultValue = "CHANGE";
                    break;
                case "WELCOME":
                    resultValue = "WELCOME";
                    break;
                default:
                    resultValue = "WELCOME";
                    break;
            }

            return resultValue;
        }

        /// <summary>
        /// 将传入的值对应的ASCII转换为16进制
        /// </summary>
        /// <param name="floatv">传入的值，格式为"￥12.32"</param>
        /// <returns>返回16进制值</returns>
        public string Floatt(string floatv)
        {
            // The text is encoded with the system default encoding, so a non-ASCII character such
            // as the currency sign may become more than one byte.
            byte[] array = System.Text.Encoding.Default.GetBytes(floatv.ToCharArray());
            string asciiText = System.Text.Encoding.ASCII.GetString(array);
            string hexString = "";
            foreach (byte bt in array)
            {
                int y = Convert.ToInt32((char)bt);

                // Each byte is written as uppercase hex with no padding: 0x31 becomes "31", while
                // a byte below 0x10 gives a single digit.
                hexString += string.Format("{0:X}", y);
            }

            return hexString;
        }

        /// <summary>
        /// 对16进制命令解码，并向客显发送
        /// </summary>
        /// <param name="Message">16进制命令</param>
        public void SendMessage(string Message)
        {
            // Reads the string two characters at a time as hex. A trailing odd character is
            // ignored, and a pair that is not hex makes Convert.ToByte throw FormatException.
            byte[] data = new byte[Message.Length / 2];
            for (int i = 0; i < Message.Length / 2; ++i)
            {
                byte bv = Convert.ToByte(Message.Substring(i * 2, 2), 16);
                data[i] = bv;
            }

            // The port is opened on demand, so Init and Clear also work before Open has been
            // called.
            if (!CurrentSerialPort.IsOpen)
            {
                CurrentSerialPort.Open();
            }
            CurrentSerialPort.Write(data, 0, data.Length);
        }
    }
}
