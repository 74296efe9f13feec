/*
 * Drives an eight-digit serial customer display through one static SerialPort and one static
 * settings object that every LED8 instance shares. CurrentSerialPort builds the port lazily from
 * the cached settings. Open, Init, Clear, OpenCurrencyBox and DisplayData each reopen the port if
 * it is closed, then write character sequences assembled by Share.GetCharByNumber. DisplayData
 * clears the display, writes a status-light sequence looked up in statusDic, then writes the
 * value, and closes the port in its finally block so the next call reopens it. Public operations
 * catch exceptions and return false; all of them except Close also log through Share.WriteLog.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;


namespace IxtaLor
{
    /// <summary>
    /// Implements IIxtaLor. The port and settings are static, so all instances act on the same
    /// device, while statusDic belongs to each instance and is filled on first use.
    /// </summary>
    public class LED8 : IIxtaLor
    {
  
        /// <summary>
        /// Settings cache shared by all instances. The CustomerDisplayInfo getter fills it with
        /// defaults on first read, and Open later writes the chosen port name into it.
        /// </summary>
        private static CustomerDisplayInfo customerDisplayInfo = null;
        /// <summary>
        /// Shared port. It stays null until CurrentSerialPort first builds it, and goes back to
        /// null when opening fails or when Open switches to another port name.
        /// </summary>
        private static SerialPort serialPort = null;
        public static SerialPort CurrentSerialPort
        {
            get
            {
                // When opening fails, GetCurrentSerialPort returns null and so does this property.
                // Callers then throw a NullReferenceException on IsOpen, and their catch blocks
                // turn it into false.
                return serialPort != null ? serialPort : (serialPort = GetCurrentSerialPort());
            }
        }
        /// <summary>
        /// Builds and opens the shared port from the cached settings, falling back to COM2 when no
        /// port name is set. If opening fails the error is logged and the port is closed, disposed
        /// and dropped, so the next call builds it again.
        /// </summary>
        private static SerialPort GetCurrentSerialPort()
        {
            if (serialPort == null)
            {
                if (customerDisplayInfo == null)
                {
                    // Creating a temporary instance runs the property getter, which fills the
                    // static cache with defaults: 2400 baud, 8 data bits, one stop bit and no port
                    // name.
                    customerDisplayInfo = new LED8().CustomerDisplayInfo;
                }
                serialPort = new SerialPort();
                try
                {
                    // With the default settings no name is stored, so the port becomes COM2.
                    serialPort.PortName = string.IsNullOrEmpty((customerDisplayInfo == null ? string.Empty : customerDisplayInfo.PortName)) ? "COM2" : customerDisplayInfo.PortName;
                    // The settings object is created above when missing, so these reads are safe.
                    serialPort.BaudRate = customerDisplayInfo.BaudRate;
                    serialPort.StopBits = customerDisplayInfo.StopBits;
                    serialPort.DataBits = customerDisplayInfo.DataBits;
                    // Parity is fixed to None here and is not taken from the settings.
                    serialPort.Parity = Parity.None;
                    serialPort.Open();
                }
                catch (Exception ex)
                {
                    Share.WriteLog("LED8", "GetCurrentSerialPort()", ex);
                    serialPort.Close();
                    serialPort.Dispose();
                    serialPort = null;
                }
            }
            return serialPort;
        }

        /// <summary>
        /// Maps keys such as PRICEOPEN to the character codes of a status-light sequence. It stays
        /// empty until GetStatusCommand first calls FillStatusDic.
        /// </summary>
        private Dictionary<string, int[]> statusDic = new Dictionary<string, int[]>();

        #region IIxtaLor 成员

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
                    CustomerDisplayInfo.PortName = portName;
                    if (serialPort != null && !string.Equals(serialPort.PortName, portName, StringComparison.OrdinalIgnoreCase))
                    {
                        serialPort.Dispose();
                        serialPort = null;
                    }
                }
                // Opens the shared port only if it is closed.
                if (!CurrentSerialPort.IsOpen)
                {
                    CurrentSerialPort.Open();
                }
                // Returns the port's actual state instead of assuming that Open succeeded.
                return CurrentSerialPort.IsOpen;
            }
            catch (Exception ex)
            {
                Share.WriteLog("LED8", string.Format("Open({0})", portName), ex);
                return false;
            }
        }

        /// <summary>
        /// 初始化显示器
        /// </summary>
        public bool Init()
        {
            // Writes codes 27 and 64 followed by the port's NewLine string, and leaves the port
            // open afterwards.
            try
            {
                if (!CurrentSerialPort.IsOpen)
                {
                    CurrentSerialPort.Open();
                }
                CurrentSerialPort.WriteLine(Share.GetCharByNumber(27) + Share.GetCharByNumber(64));
                return true;
            }
            catch (Exception ex)
            {
                Share.WriteLog("LED8", "Init()", ex);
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
                if (!CurrentSerialPort.IsOpen)
                {
                    CurrentSerialPort.Open();
                }
                // Sends code 12 plus NewLine. Unlike DisplayData, this method does not close the
                // port after writing.
                CurrentSerialPort.WriteLine(Share.GetCharByNumber(12));
                return true;
            }
            catch (Exception ex)
            {
                Share.WriteLog("LED8", "Clear()", ex);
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
                // Writes codes 2 and 77 whatever the settings' IsCanOpenCurrencyBox flag says.
                CurrentSerialPort.WriteLine(Share.GetCharByNumber(02) + Share.GetCharByNumber(77));
                return true;
            }
            catch (Exception ex)
            {
                Share.WriteLog("LED8", "OpenCurrencyBox()", ex);
                return false;
            }
        }

        /// <summary>
        /// 关闭显示器端口
        /// </summary>
        /// <returns></returns>
        public bool Close()
        {
            // Closes the port if it is open, then disposes it. Any exception returns false, and
            // unlike the other methods nothing is logged.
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
        /// Maps a display command to the status-light sequence; unknown commands fall back to the
        /// PRICE light.
        /// </summary>
        private string GetSetLightCommand(string commandType)
        {
            string cmdStr = string.Empty;
            // ToUpper makes the match case-insensitive, so "total" selects TOTAL. A null
            // commandType throws here.
            switch (commandType.ToUpper())
            {
                case "PRICE":
                    cmdStr = GetStatusCommand("PRICE");
                    break;
                case "TOTAL":
                    cmdStr = GetStatusCommand("TOTAL");
                    break;
                case "RECEIVE":
                    cmdStr = GetStatusCommand("RECEIVE");
                    break;
                case "CHANGE":
                    cmdStr = GetStatusCommand("CHANGE");
                    break;
                case "WELCOME":
                    cmdStr = GetStatusCommand("WELCOME");
                    break;
                default:
                    cmdStr = GetStatusCommand("PRICE");
                    break;

            }




            return cmdStr;
        }


        /// <summary>
        /// Builds a four-character selector of codes 48 with a single 49 in position one to four
        /// for PRICE, TOTAL, RECEIVE or CHANGE; unknown commands use the PRICE pattern. Returns an
        /// empty string unless both IsCanUseSpeak and IsUseSpeak are true, and the default settings
        /// set IsCanUseSpeak to false.
        /// </summary>
        private string GetSetSpeakCommand(string commandType)
        {
            string cmdStr = string.Empty;
            if (customerDisplayInfo.IsCanUseSpeak && customerDisplayInfo.IsUseSpeak)
            {
                switch (commandType.ToUpper())
                {
                    case "PRICE":
                        cmdStr = Share.GetCharByNumber(49) + Share.GetCharByNumber(48) + Share.GetCharByNumber(48) + Share.GetCharByNumber(48);
                        break;
                    case "TOTAL":
                        cmdStr = Share.GetCharByNumber(48) + Share.GetCharByNumber(49) + Share.GetCharByNumber(48) + Share.GetCharByNumber(48);
                        break;
                    case "RECEIVE":
                        cmdStr = Share.GetCharByNumber(48) + Share.GetCharByNumber(48) + Share.GetCharByNumber(49) + Share.GetCharByNumber(48);
                        break;
                    case "CHANGE":
                        cmdStr = Share.GetCharByNumber(48) + Share.GetCharByNumber(48) + Share.GetCharByNumber(48) + Share.GetCharByNumber(49);
                        break;
                    default:
                        cmdStr = Share.GetCharByNumber(49) + Share.GetCharByNumber(48) + Share.GetCharByNumber(48) + Share.GetCharByNumber(48);
                        break;

                }
                // The two prefixes are added innermost first, so the final order is 31, 35, 49,
                // 49, then the selector. For TOTAL the codes are 31, 35, 49, 49, 48, 49, 48, 48.
                cmdStr = Share.GetCharByNumber(49) + Share.GetCharByNumber(49) + cmdStr;
                cmdStr = Share.GetCharByNumber(31) + Share.GetCharByNumber(35) + cmdStr;
            }

            return cmdStr;
        }

        /// <summary>
        /// display value
        /// </summary>
        /// <param name="data"></param>
        public bool DisplayData(string data, string displayCommand)
        {
            // "CLEAR" in any case only clears the display. Any other command clears, lights that
            // command's lamp, and, if data is not empty, writes codes 27, 81, 65, then the data,
            // then code 13. displayCommand must not be null because ToUpper is called on it.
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
                    Clear();
                    // Writes through the field rather than the property. The field is set by this
                    // point, since the CurrentSerialPort read at the top would have thrown if it
                    // were null.
                    serialPort.WriteLine(GetSetLightCommand(displayCommand));

                    if (!string.IsNullOrEmpty(data))
                    {
                        CurrentSerialPort.WriteLine(Share.GetCharByNumber(27) + Share.GetCharByNumber(81) + Share.GetCharByNumber(65) + data + Share.GetCharByNumber(13));

                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                Share.WriteLog("LED8", string.Format("DisplayData({0},{1})", data, displayCommand), ex);
                return false;
            }
            finally
            {
                // Closes the port after every call, whether it succeeded or failed, so each
                // DisplayData reopens it. The null check stops the finally block from building a
                // new port when none exists.
                if (serialPort != null && serialPort.IsOpen)
                {
                    CurrentSerialPort.Close();
                }

            }
        }

        /// <summary>
        /// Builds the shared settings only on first read, so later changes such as Open's PortName
        /// last for all instances. Defaults are 2400 baud, 8 data bits, one stop bit and 8 display
        /// digits, with every capability flag false.
        /// </summary>
        public CustomerDisplayInfo CustomerDisplayInfo
        {
            get
            {
                if (customerDisplayInfo == null)
                {
                    customerDisplayInfo = new CustomerDisplayInfo();
                    customerDisplayInfo.CustomerDisplayType = "LED8";
                    customerDisplayInfo.CustomerDisplayName = "LED8 标准";
                    customerDisplayInfo.StopBits = System.IO.Ports.StopBits.One;
                    customerDisplayInfo.BaudRate = 2400;
                    customerDisplayInfo.DataBits = 8;
                    customerDisplayInfo.IsCanUseSpeak = false;
                    customerDisplayInfo.IsCanDynamicPrice = false;
                    customerDisplayInfo.IsCanOpenCurrencyBox = false;
                    customerDisplayInfo.IsCanDoubleRowDisplay = false;

                    customerDisplayInfo.DefaultDisplayCnt = 8;

                    // Stores the new dictionary that DisplayCommand builds at this moment.
                    customerDisplayInfo.DisplayCommand = DisplayCommand;
                }
                return customerDisplayInfo;
            }
        }

        /// <summary>
        /// Returns a new dictionary on each read, mapping the six command names to the digits "0"
        /// to "5". LED8 itself switches on the names and never reads these digits.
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
        #endregion


        /// <summary>
        /// Appends each code as one char, so { 0x1B, 0x73, 0x31 } gives a three-character string.
        /// An empty array gives an empty string.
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
        /// GetStatusCommand ensures that by checking for PRICEOPEN. For each light, the OPEN and
        /// CLOSE keys hold the same sequence.
        /// </summary>
        public void FillStatusDic()
        {
            statusDic.Add("PRICEOPEN", new int[] { 0x1B, 0x73, 0x31 });
            statusDic.Add("PRICECLOSE", new int[] { 0x1B, 0x73, 0x31 });

            statusDic.Add("TOTALCLOSE", new int[] { 0x1B, 0x73, 0x32 });
            statusDic.Add("TOTALOPEN", new int[] { 0x1B, 0x73, 0x32 });

            statusDic.Add("RECEIVEOPEN", new int[] { 0x1B, 0x73, 0x33 });
            statusDic.Add("RECEIVECLOSE", new int[] { 0x1B, 0x73, 0x33 });

            statusDic.Add("CHANGEOPEN", new int[] { 0x1B, 0x73, 0x34 });
            statusDic.Add("CHANGECLOSE", new int[] { 0x1B, 0x73, 0x34 });

            statusDic.Add("WELCOMEOPEN", new int[] { 0x1B, 0x73, 0x30 });
            statusDic.Add("WELCOMECLOSE", new int[] { 0x1B, 0x73, 0x30 });
        }

        /// <summary>
        /// Fills statusDic on first use, then returns the OPEN sequence for the command. Unknown
        /// commands fall back to PRICE, so every input reaches an existing key.
        /// </summary>
        private string GetStatusCommand(string commandType)
        {
            string retStr = string.Empty;
            if (!statusDic.ContainsKey("PRICEOPEN"))
            {
                FillStatusDic();
            }
            switch (commandType.ToUpper())
            {
                case "PRICE":
                    retStr = GetStringFormArray(statusDic["PRICEOPEN"]);
                    break;
                case "TOTAL":
                    retStr = GetStringFormArray(statusDic["TOTALOPEN"]);
                    break;
                case "RECEIVE":
                    retStr = GetStringFormArray(statusDic["RECEIVEOPEN"]);
                    break;
                case "CHANGE":
                    retStr = GetStringFormArray(statusDic["CHANGEOPEN"]);
                    break;
                case "WELCOME":
                    retStr = GetStringFormArray(statusDic["WELCOMEOPEN"]);
                    break;
                default:
                    retStr = GetStringFormArray(statusDic["PRICEOPEN"]);
                    break;

            }
            return retStr;
        }
    }
}
