/*
 * Drives a two-line serial customer display over a static SerialPort at 9600 baud with odd parity,
 * using settings shared by all instances. CurrentSerialPort builds the port lazily and defaults to
 * COM4; Open, Init, Clear, OpenCurrencyBox and DisplayData reopen it whenever it is closed.
 * DisplayData clears the screen and then, through SendDataToCustomerDisplay, writes a caption on
 * the first line and the value right-aligned in 18 columns on the second, using byte sequences
 * from statusDic. DisplayData closes the port in its finally block, so every call reopens it.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Text;

namespace IxtaLor
{
    public class PD9000ACustomerdisplay : IIxtaLor
    {
        public const int BOUND_RATE = 9600;//波特率
        public const StopBits STOPBITS = System.IO.Ports.StopBits.One;//停止位
        public const int DATABITS = 8;//数据位

        /// <summary>
        /// Shared by all instances. Open sets it to null when switching to another port name, so
        /// the next read rebuilds it.
        /// </summary>
        private static SerialPort serialPort = null;
        private static CustomerDisplayInfo customerDisplayInfo = null;


        /// <summary>
        /// Maps control names to raw bytes. It stays empty until SendDataToCustomerDisplay first
        /// calls FillStatusDic.
        /// </summary>
        private Dictionary<string, byte[]> statusDic = new Dictionary<string, byte[]>();

        #region IIxtaLor 成员


        /// <summary>
        /// Returns a new dictionary on each read. This class switches on the command names and
        /// never reads these digits.
        /// </summary>
        public Dictionary<string, string> DisplayCommand
        {
            get
            {
                Dictionary<string, string> DisplayCommand = new Dictionary<string, string>();
                DisplayCommand.Add("CLEAR", "0");
                DisplayCommand.Add("WELCOME", "1");
                DisplayCommand.Add("PRICE", "2");
                DisplayCommand.Add("TOTAL", "3");
                DisplayCommand.Add("RECEIVE", "4");
                DisplayCommand.Add("CHANGE", "5");
                return DisplayCommand;
            }
        }
        public static SerialPort CurrentSerialPort
        {
            get
            {
                return serialPort != null ? serialPort : (serialPort = GetCurrentSerialPort());
            }
        }
        /// <summary>
        /// Unlike LED8, this method does not create the settings. The name therefore falls back to
        /// COM4 until the CustomerDisplayInfo getter has run and a PortName has been set. Baud
        /// rate, stop bits and data bits come from constants, not from the settings object.
        /// </summary>
        private static SerialPort GetCurrentSerialPort()
        {
            if (serialPort == null)
            {
                serialPort = new SerialPort();
                try
                {
                    serialPort.PortName = string.IsNullOrEmpty((customerDisplayInfo == null ? string.Empty : customerDisplayInfo.PortName)) ? "COM4" : customerDisplayInfo.PortName;
                    serialPort.BaudRate = BOUND_RATE;
                    serialPort.StopBits = System.IO.Ports.StopBits.One;
                    serialPort.DataBits = 8;
                    // Odd parity here, where LED8 uses None.
                    serialPort.Parity = Parity.Odd;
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
        /// 打开显示器端口
        /// </summary>
        /// <param name="portName">端口号 com3</param>
        /// <returns></returns>
        public bool Open(string portName)
        {
            try
            {
                // The given port becomes the stored one; a port built on another name is dropped,
                // so the next read of CurrentSerialPort builds and opens the given one.
                if (!string.IsNullOrEmpty(portName))
                {
                    // Reading the property creates the shared settings if needed, so
                    // GetCurrentSerialPort picks up this name.
                    CustomerDisplayInfo.PortName = portName;
                    if (serialPort != null && !string.Equals(serialPort.PortName, portName, StringComparison.OrdinalIgnoreCase))
                    {
                        serialPort.Dispose();
                        serialPort = null;
                    }
                }
                if (!CurrentSerialPort.IsOpen)
                {
                    CurrentSerialPort.Open();
                }

                return CurrentSerialPort.IsOpen;
            }
            catch (Exception ex)
            {
                Share.WriteLog("PD9000ACustomerdisplay", string.Format("Open({0})", portName), ex);
                return false;
            }
        }

        /// <summary>
        /// 初始化显示器
        /// </summary>
        public bool Init()
        {
            try
            {
                if (!CurrentSerialPort.IsOpen)
                {
                    CurrentSerialPort.Open();
                }
                // Writes code 31 followed by the port's NewLine string. Clear sends the same code
                // as a single raw byte.
                CurrentSerialPort.WriteLine(Share.GetCharByNumber(31));
                return true;
            }
            catch (Exception ex)
            {
                Share.WriteLog("PD9000ACustomerdisplay", "Init()", ex);
                return false;
            }
        }

        /// <summary>
        /// 清除显示器
        /// </summary>
        public bool Clear()
        {
            try
            {
                // 0x1F is the same byte as the CLEAR entry in statusDic. Writing a byte array
                // appends no newline.
                byte[] bytes = new byte[1] { 31 };

                if (!CurrentSerialPort.IsOpen)
                {
                    CurrentSerialPort.Open();
                }
                CurrentSerialPort.Write(bytes, 0, bytes.Length);
                return true;
            }
            catch (Exception ex)
            {
                Share.WriteLog("PD9000ACustomerdisplay", "Clear()", ex);
                return false;
            }

        }

        /// <summary>
        /// 打开钱箱
        /// </summary>
        public bool OpenCurrencyBox()
        {
            try
            {
                if (!CurrentSerialPort.IsOpen)
                {
                    CurrentSerialPort.Open();
                }
                // Sends the same codes, 2 and 77, as LED8's drawer command.
                CurrentSerialPort.WriteLine(Share.GetCharByNumber(02) + Share.GetCharByNumber(77));
                return true;
            }
            catch (Exception ex)
            {
                Share.WriteLog("PD9000ACustomerdisplay", "OpenCurrencyBox()", ex);
                return false;
            }
        }

        /// <summary>
        /// 关闭显示器端口
        /// </summary>
        /// <returns></returns>
        public bool Close()
        {
            // Closes the port if it is open, then disposes it. Exceptions return false and are not
            // logged.
            try
            {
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
        /// display value
        /// </summary>
        /// <param name="data"></param>
        public bool DisplayData(string data, string displayCommand)
        {
            // "CLEAR" in any case only clears the display. Other commands clear and, if data is
            // not empty, draw the caption and the value. Unknown commands still display, using the
            // caption for the default case.
            try
            {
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
                    // SendDataToCustomerDisplay also writes the CLEAR byte, so when data is
                    // present the screen is cleared twice.
                    Clear();
                    if (!string.IsNullOrEmpty(data))
                    {
                        SendDataToCustomerDisplay(displayCommand, data);
                    }
                    return true;
                }


            }
            catch (Exception ex)
            {
                Share.WriteLog("PD9000ACustomerdisplay", string.Format("DisplayData({0},{1})", data, displayCommand), ex);
                return false;
            }
            finally
            {
                // Closes the port after every call, successful or not, so the next DisplayData
                // reopens it.
                if (CurrentSerialPort.IsOpen)
                {
                    CurrentSerialPort.Close();
                }

            }
        }

        /// <summary>
        /// Built once with the type name upper-cased to PD9000ACUSTOMERDISPLAY, 9600 baud, 8 data
        /// bits and every capability flag false.
        /// </summary>
        public CustomerDisplayInfo CustomerDisplayInfo
        {
            get
            {
                if (customerDisplayInfo == null)
                {
                    customerDisplayInfo = new CustomerDisplayInfo();
                    customerDisplayInfo.CustomerDisplayType = "PD9000ACustomerdisplay".ToUpper();
                    customerDisplayInfo.CustomerDisplayName = "PD9000A 桑达";
                    customerDisplayInfo.StopBits = System.IO.Ports.StopBits.One;
                    customerDisplayInfo.BaudRate = BOUND_RATE;
                    customerDisplayInfo.DataBits = 8;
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
        #endregion


        /// <summary>
        /// Appends each code as one char. An empty array gives an empty string.
        /// </summary>
        public string GetStringFormArray(int[] intArray)
        {
            string tempStr = string.Empty;
            for (int i = 0; i < intArray.Length; i++)
            {
                tempStr += Share.GetCharByNumber(intArray[i]);
            }
            return tempStr;
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so this runs only once per instance;
        /// SendDataToCustomerDisplay ensures that by checking for LF first. CURSOR_POSITION and
        /// FIRSTLINE_FIRSTCOLUMN hold the same two bytes, and SECONDLINE_FIRSTCOLUMN differs from
        /// them only in its second byte.
        /// </summary>
        public void FillStatusDic()
        {
            statusDic.Add("LF", new byte[] { 0x0A });
            statusDic.Add("CR", new byte[] { 0x0D });
            statusDic.Add("CLEAR", new byte[] { 0x1F });
            statusDic.Add("VERTICAL_SCROLL", new byte[] { 0x12 });
            statusDic.Add("HORIZONTAL_SCCROLL", new byte[] { 0x11 });
            statusDic.Add("CURSOR_POSITION", new byte[] { 0x10, 0x00 });
            statusDic.Add("FIRSTLINE_FIRSTCOLUMN", new byte[] { 0x10, 0x00 });//第一行第一列
            statusDic.Add("SECONDLINE_FIRSTCOLUMN", new byte[] { 0x10, 0x14 });//第二行第一列
            statusDic.Add("SP", new byte[] { 0x20 });//0x20-0x7e ASCII表
        }

        /// <summary>
        /// Returns countSpace spaces, so 18 - 4 gives 14 spaces for "9.99". A count of zero or less
        /// gives an empty string, which means data longer than 18 characters is sent without
        /// padding.
        /// </summary>
        private string GetSpString(int countSpace = 1)
        {
            string retStr = string.Empty;
            for (int i = 0; i < countSpace; i++)
            {
                retStr += Share.GetCharByNumber(0x20);
            }
            return retStr;
        }

        /// <summary>
        /// Every branch writes the CLEAR byte, moves to line one column one, writes the caption
        /// bytes, moves to line two column one, then pads the data on the left to 18 characters so
        /// it sits right-aligned. For example, "12.50" gets 13 spaces. Only the caption differs
        /// between branches.
        /// </summary>
        private void SendDataToCustomerDisplay(string commandType, string data)
        {
            if (!statusDic.ContainsKey("LF"))
            {
                FillStatusDic();
            }
            string commandStr = "  小计";
            // Encoding.Default depends on the runtime and the machine, so the caption bytes sent
            // can differ from one host to another.
            byte[] commanBytes = Encoding.Default.GetBytes(commandStr);
            switch (commandType.ToUpper())
            {
                case "PRICE":
                    commandStr = "  单价";
                    commanBytes = Encoding.Default.GetBytes(commandStr);
                    CurrentSerialPort.Write(statusDic["CLEAR"], 0, statusDic["CLEAR"].Length);
                    CurrentSerialPort.Write(statusDic["FIRSTLINE_FIRSTCOLUMN"], 0, statusDic["FIRSTLINE_FIRSTCOLUMN"].Length);
                    CurrentSerialPort.Write(commanBytes, 0, commanBytes.Length);//发送显示单价指令
                    CurrentSerialPort.Write(statusDic["SECONDLINE_FIRSTCOLUMN"], 0, statusDic["SECONDLINE_FIRSTCOLUMN"].Length);
                    // String writes use the port's Encoding, while the caption went out as raw
                    // bytes. The padding counts chars, not display columns.
                    CurrentSerialPort.Write(GetSpString(18 - data.Length));
                    CurrentSerialPort.Write(data);
                    break;
                case "TOTAL":
                    commandStr = "  总计";
                    commanBytes = Encoding.Default.GetBytes(commandStr);
                    CurrentSerialPort.Write(statusDic["CLEAR"], 0, statusDic["CLEAR"].Length);
                    CurrentSerialPort.Write(statusDic["FIRSTLINE_FIRSTCOLUMN"], 0, statusDic["FIRSTLINE_FIRSTCOLUMN"].Length);
                    CurrentSerialPort.Write(commanBytes, 0, commanBytes.Length);

                    CurrentSerialPort.Write(statusDic["SECONDLINE_FIRSTCOLUMN"], 0, statusDic["SECONDLINE_FIRSTCOLUMN"].Length);
                    CurrentSerialPort.Write(GetSpString(18 - data.Length));
                    CurrentSerialPort.Write(data);
                    break;
                case "RECEIVE":
                    commandStr = "  收款";
                    commanBytes = Encoding.Default.GetBytes(commandStr);
                    CurrentSerialPort.Write(statusDic["CLEAR"], 0, statusDic["CLEAR"].Length);
                    CurrentSerialPort.Write(statusDic["FIRSTLINE_FIRSTCOLUMN"], 0, statusDic["FIRSTLINE_FIRSTCOLUMN"].Length);
                    CurrentSerialPort.Write(commanBytes, 0, commanBytes.Length);

                    CurrentSerialPort.Write(statusDic["SECONDLINE_FIRSTCOLUMN"], 0, statusDic["SECONDLINE_FIRSTCOLUMN"].Length);
                    CurrentSerialPort.Write(GetSpString(18 - data.Length));
                    CurrentSerialPort.Write(data);
                    break;
                case "CHANGE":
                    commandStr = "  找零";
                    commanBytes = Encoding.Default.GetBytes(commandStr);
                    CurrentSerialPort.Write(statusDic["CLEAR"], 0, statusDic["CLEAR"].Length);
                    CurrentSerialPort.Write(statusDic["FIRSTLINE_FIRSTCOLUMN"], 0, statusDic["FIRSTLINE_FIRSTCOLUMN"].Length);
                    CurrentSerialPort.Write(commanBytes, 0, commanBytes.Length);

                    CurrentSerialPort.Write(statusDic["SECONDLINE_FIRSTCOLUMN"], 0, statusDic["SECONDLINE_FIRSTCOLUMN"].Length);
                    CurrentSerialPort.Write(GetSpString(18 - data.Length));
                    CurrentSerialPort.Write(data);
                    break;
                default:
                    commandStr = "  小计";
                    commanBytes = Encoding.Default.GetBytes(commandStr);
                    CurrentSerialPort.Write(statusDic["CLEAR"], 0, statusDic["CLEAR"].Length);
                    CurrentSerialPort.Write(statusDic["FIRSTLINE_FIRSTCOLUMN"], 0, statusDic["FIRSTLINE_FIRSTCOLUMN"].Length);
                    CurrentSerialPort.Write(commanBytes, 0, commanBytes.Length);

                    CurrentSerialPort.Write(statusDic["SECONDLINE_FIRSTCOLUMN"], 0, statusDic["SECONDLINE_FIRSTCOLUMN"].Length);
                    CurrentSerialPort.Write(GetSpString(18 - data.Length));
                    CurrentSerialPort.Write(data);
                    break;

            }

        }
    }
}
