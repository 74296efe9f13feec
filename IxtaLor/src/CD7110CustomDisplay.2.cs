/*
 * Drives a serial customer display through one static SerialPort, writing text commands assembled
 * from character codes with SerialPort.WriteLine. Open stores the port name and opens the port,
 * and Init, Clear, OpenCurrencyBox and DisplayData each reopen it first if it is closed.
 * DisplayData clears the screen, sends a status command looked up in statusDic through
 * GetStatusCommand, then sends the data wrapped in fixed codes. Its finally block closes the port
 * afterwards. The port is built from the class constants rather than from CustomerDisplayInfo;
 * only PortName is taken from the info object.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
namespace IxtaLor
{
    /// <summary>
    /// CD-7110 partner拍档 CustomDisplay
    /// ver:1.0.1
    /// </summary>
    public class CD7110CustomDisplay : IIxtaLor
    {

        #region CustomDisplay 7110 partner拍档

        /// <summary>
        /// Used both when opening the port and as BaudRate in the info object, so the two agree.
        /// </summary>
        public const int BOUND_RATE = 9600;

        public const StopBits STOPBITS = StopBits.One;

        public const int DATABITS = 8;


        /// <summary>
        /// Instance field, filled on first use by GetStatusCommand. It holds code sequences keyed
        /// by a command word followed by OPEN or CLOSE.
        /// </summary>
        private Dictionary<string, int[]> statusDic = new Dictionary<string, int[]>();

        /// <summary>
        /// 用于驱动客显的CommandType和Command为键值对
        /// </summary>
        public Dictionary<string, string> DisplayCommand
        {
            get
            {
                // Rebuilt on every read, so edits to a returned dictionary do not persist.
                var dic = new Dictionary<string, string>();
                dic.Add("CLEAR", "0");
                dic.Add("WELCOME", "1");
                dic.Add("PRICE", "2");
                dic.Add("TOTAL", "3");
                dic.Add("RECEIVE", "4");
                dic.Add("CHANGE", "5");
                return dic;

            }
        }

        /// <summary>
        /// Static, so every instance shares one port. Close and a failed open set it back to null.
        /// </summary>
        private static SerialPort serialPort;

        /// <summary>
        /// 客显信息
        /// </summary>
        private static CustomerDisplayInfo customerDisplayInfo;

        /// <summary>
        /// 得到当前的串口
        /// </summary>
        public static SerialPort CurrentSerialPort
        {
            get
            {
                // The first read, and each read after the field was cleared, builds and opens a
                // new port.
                if (serialPort == null)
                {
                    serialPort = GetCurrentSerialPort();
                }
                return serialPort;
            }
        }

        /// <summary>
        /// 得到当前的串口
        /// </summary>
        /// <returns>SerialPort</returns>
        private static SerialPort GetCurrentSerialPort()
        {
            if (serialPort == null)
            {
                serialPort = new SerialPort();
                try
                {
                    // Falls back to "COM2" when there is no PortName. Because the other settings
                    // come from constants, a missing info object still yields a port on COM2.
                    serialPort.PortName = string.IsNullOrEmpty(customerDisplayInfo == null ? "" : customerDisplayInfo.PortName) ? "COM2" : customerDisplayInfo.PortName;
                    serialPort.BaudRate = CD7110CustomDisplay.BOUND_RATE;
                    serialPort.StopBits = StopBits.One;
                    serialPort.DataBits = 8;
                    serialPort.Parity = Parity.None;
                    serialPort.Open();
                }
                catch (Exception)
                {
                    // A failed open clears serialPort, so the next access builds and opens the
                    // port again.
                    serialPort.Close();
                    serialPort.Dispose();
                    serialPort = null;
                }
            }

            return serialPort;
        }

        #endregion CustomDisplay 7110 partner拍档


        #region IIxtaLor 成员

        /// <summary>
        /// 打开连接
        /// </summary>
        /// <param name="portName">COM口</param>
        /// <returns>是否成功</returns>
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
                // A cached port with the right name may have been closed by DisplayData's finally
                // block, so it is reopened here.
                if (!CurrentSerialPort.IsOpen)
                {
                    CurrentSerialPort.Open();

                }
                return CurrentSerialPort.IsOpen;
            }
            catch (Exception e)
            {
                Share.WriteLog("CD7110CustomerDisplay", string.Format("Open({0})",portName),e);
                return false;
            }
        }


        /// <summary>
        /// 客显初始化
        /// </summary>
        /// <returns>是否成功</returns>
        public bool Init()
        {
            try
            {
                if (!CurrentSerialPort.IsOpen)
                {
                    CurrentSerialPort.Open();
                }
                // WriteLine appends the port's NewLine string, a line feed unless changed, to each
                // command sent this way.
                CurrentSerialPort.WriteLine(Share.GetCharByNumber(27) + Share.GetCharByNumber(64));
                return true;
            }
            catch (Exception e)
            {
                Share.WriteLog("CD7110CustomerDisplay", "Init()",e);
                return false;
            }
        }

        /// <summary>
        /// 显示清屏
        /// </summary>
        /// <returns>是否成功</returns>
        public bool Clear()
        {
            try
            {
                if (!CurrentSerialPort.IsOpen)
                {
                    CurrentSerialPort.Open();
                }
                // Reopens the port first because DisplayData's finally block may have closed it.
                CurrentSerialPort.WriteLine(Share.GetCharByNumber(12));
                return true;
            }
            catch (Exception e)
            {
                Share.WriteLog("CD7110CustomerDisplay", "Clear()", e);
                return false;
            }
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
                // Returns true once the codes are written; a port error is logged and gives false.
                CurrentSerialPort.WriteLine(Share.GetCharByNumber(2) + Share.GetCharByNumber(77));
                return true;
            }
            catch (Exception e)
            {
                Share.WriteLog("CD7110CustomerDisplay", "OpenCurrencyBox()", e);
                return false;
            }
        }

        /// <summary>
        /// 客显关闭
        /// </summary>
        /// <returns>是否成功</returns>
        public bool Close()
        {
            try
            {
                // When no port exists yet, reading CurrentSerialPort here builds and opens one
                // just so it can be closed. If that build fails, the null result throws and Close
                // returns false.
                if (CurrentSerialPort.IsOpen)
                {
                    CurrentSerialPort.Close();
                }
                // The disposed port is cleared from the static field, so later calls build a
                // new one.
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
        /// 得到灯光转换命令
        /// </summary>
        /// <param name="commandType"></param>
        /// <returns></returns>
        private string GetSetLightCommand(string commandType)
        {
            string cmd = string.Empty;
            // Any word other than the five listed falls back to PRICE, so GetStatusCommand's own
            // default is never used from here.
            switch (commandType.ToUpper())
            {
                case "PRICE":
                    cmd = GetStatusCommand("PRICE");
                    break;
                case "TOTAL":
                    cmd = GetStatusCommand("TOTAL");
                    break;
                case "RECEIVE":
                    cmd = GetStatusCommand("RECEIVE");
                    break;
                case "CHANGE":
                    cmd = GetStatusCommand("CHANGE");
                    break;
                case "WELCOME":
                    cmd = GetStatusCommand("WELCOME");
                    break;
                default:
                    cmd = GetStatusCommand("PRICE");
                    break;
            }
            return cmd;
        }

        /// <summary>
        /// 得到语音切换命令
        /// </summary>
        /// <param name="commandType"></param>
        /// <returns></returns>
        private string GetSetSpeakCommand(string commandType)
        {
            string voiceCommand = string.Empty;
            // Nothing is built unless both flags are true. IsCanUseSpeak is set to false when the
            // info object is created, so an empty string comes back unless a caller sets both
            // flags.
            if (customerDisplayInfo.IsCanUseSpeak && customerDisplayInfo.IsUseSpeak)
            {
                // Each type yields four codes, with 49 in its own position and 48 in the rest. For
                // example, PRICE is 49,48,48,48 and CHANGE is 48,48,48,49; unknown types use the
                // PRICE pattern.
                switch (commandType.ToUpper())
                {
                    case "PRICE":
                        voiceCommand = Share.GetCharByNumber(49) + Share.GetCharByNumber(48) + Share.GetCharByNumber(48) + Share.GetCharByNumber(48);
                        break;
                    case "TOTAL":
                        voiceCommand = Share.GetCharByNumber(48) + Share.GetCharByNumber(49) + Share.GetCharByNumber(48) + Share.GetCharByNumber(48);
                        break;
                    case "RECEIVE":
                        voiceCommand = Share.GetCharByNumber(48) + Share.GetCharByNumber(48) + Share.GetCharByNumber(49) + Share.GetCharByNumber(48);
                        break;
                    case "CHANGE":
                        voiceCommand = Share.GetCharByNumber(48) + Share.GetCharByNumber(48) + Share.GetCharByNumber(48) + Share.GetCharByNumber(49);
                        break;
                    default:
                        voiceCommand = Share.GetCharByNumber(49) + Share.GetCharByNumber(48) + Share.GetCharByNumber(48) + Share.GetCharByNumber(48);
                        break;
                }
                // The two prefixes are added in this order, so the final sequence is 31, 35, 49,
                // 49 followed by the four codes.
                voiceCommand = Share.GetCharByNumber(49) + Share.GetCharByNumber(49) + voiceCommand;
                voiceCommand = Share.GetCharByNumber(31) + Share.GetCharByNumber(35) + voiceCommand;
            }
            return voiceCommand;
        }

        /// <summary>
        /// 显示数据内容
        /// </summary>
        /// <param name="data">数据</param>
        /// <param name="displayCommand">显示状态PRICE，TOTAL，RECEIVE，CHANGE，WELCOME</param>
        public bool DisplayData(string data, string displayCommand)
        {
            try
            {
                // The previous call's finally block may have closed the port, so it is reopened
                // first.
                if (!CurrentSerialPort.IsOpen)
                {
                    CurrentSerialPort.Open();
                }
                //显示清屏
                if (displayCommand.ToUpper() == "CLEAR")
                {
                    // CLEAR only clears; the finally block still runs and closes the port.
                    return Clear();
                }
                // Clear's result is ignored; Clear logs its own errors.
                Clear();

                //先显示状态
                serialPort.WriteLine(GetSetLightCommand(displayCommand));

                //显示文字
                if (!string.IsNullOrEmpty(data))
                {
                    // Skipped for null or empty data, which leaves only the status shown.
                    // Otherwise the data is preceded by codes 27, 81, 65 and followed by 13, and
                    // WriteLine adds the newline.
                    CurrentSerialPort.WriteLine(Share.GetCharByNumber(27) + Share.GetCharByNumber(81) + Share.GetCharByNumber(65) + data + Share.GetCharByNumber(13));
                }
                return true;
            }
            catch (Exception e)
            {
                Share.WriteLog("CD7110CustomDisplay", string.Format("DisplayData({0},{1})",data,displayCommand), e);
                return false;
            }
            finally
            {
                // Runs on success and on failure and closes the port if it is open. It checks the
                // field directly, so it never builds a new port just to close it.
                if (serialPort != null && serialPort.IsOpen)
                {
                    CurrentSerialPort.Close();
                }
            }

        }

        /// <summary>
        /// 类型描述
        /// </summary>
        public CustomerDisplayInfo CustomerDisplayInfo
        {
            get
            {
                // Created once and shared by all instances. The type is the upper-cased class
                // name, "CD7110CUSTOMDISPLAY", which CustomerDisplayFactory.GetInstance needs in
                // order to match this class.
                if (customerDisplayInfo == null)
                {
                    customerDisplayInfo = new CustomerDisplayInfo();
                    customerDisplayInfo.CustomerDisplayType = "CD7110CustomDisplay".ToUpper();
                    customerDisplayInfo.CustomerDisplayName = "CD-7110 partner拍档";
                    customerDisplayInfo.StopBits = StopBits.One;
                    customerDisplayInfo.BaudRate = CD7110CustomDisplay.BOUND_RATE;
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
        #endregion

        #region
        /// <summary>
        /// 得到串
        /// </summary>
        /// <param name="intArray"></param>
        /// <returns></returns>
        public string GetStringFormArray(int[] intArray)
        {
            // Concatenates one Share.GetCharByNumber result per element, in array order; an empty
            // array gives an empty string.
            string returnStr = string.Empty;
            for (int i = 0; i < intArray.Length; i++)
            {
                returnStr += Share.GetCharByNumber(intArray[i]);
            }
            return returnStr;
        }

        /// <summary>
        /// 填充状态查找的字典
        /// </summary>
        public void FillStatusDic()
        {
            // Calling this a second time on the same instance throws ArgumentException on the
            // first duplicate key. That is why GetStatusCommand checks for PRICEOPEN before
            // calling it.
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
        /// 得到状态转换命令
        /// </summary>
        /// <param name="commandType">PRICE,TOTAL,RECEIVE,CHANGE</param>
        /// <returns></returns>
        private string GetStatusCommand(string commandType)
        {
            string command = string.Empty;
            // All ten entries are added in one call, so the presence of PRICEOPEN means the table
            // is filled. The first call on an instance fills it, and later calls skip this step.
            if (!statusDic.ContainsKey("PRICEOPEN"))
            {
                FillStatusDic();
            }
            // Only the OPEN sequences are returned. For example, TOTAL returns the characters for
            // 27, 115, 51, 49, and any unknown word gets the PRICEOPEN sequence.
            switch (commandType.ToUpper())
            {
                case "PRICE":
                    command = GetStringFormArray(statusDic["PRICEOPEN"]);
                    break;
                case "TOTAL":
                    command = GetStringFormArray(statusDic["TOTALOPEN"]);
                    break;
                case "RECEIVE":
                    command = GetStringFormArray(statusDic["RECEIVEOPEN"]);
                    break;
                case "CHANGE":
                    command = GetStringFormArray(statusDic["CHANGEOPEN"]);
                    break;
                case "WELCOME":
                    command = GetStringFormArray(statusDic["WELCOMEOPEN"]);
                    break;
                default:
                    command = GetStringFormArray(statusDic["PRICEOPEN"]);
                    break;
            }
            return command;
        }
        #endregion
    }
}
