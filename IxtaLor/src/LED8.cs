/*
 * Drives a serial customer display through one SerialPort shared by all instances, with settings
 * taken from a static CustomerDisplayInfo that is filled with defaults on first read.
 * CurrentSerialPort builds and opens the port on first use. Each public operation opens the port
 * if needed, writes a command with WriteLine and reports success as a bool, logging most failures
 * through Share.WriteLog. DisplayData clears the screen, selects a lamp through GetSetLightCommand
 * and GetStatusCommand, sends the text framed by fixed numbers, and then closes the port. The port
 * settings are read from CustomerDisplayInfo, so that object must exist before the port is first
 * built.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;

namespace IxtaLor
{
    /// <summary>
    /// 威固LED8D 顾客屏
    /// IO.Ports.SerialPort操作顾客屏
    /// </summary>
    public class LED8 : IIxtaLor
    {
        /// <summary>
        /// Static, so one settings object is shared by every LED8 instance; it stays null until the
        /// CustomerDisplayInfo property is first read.
        /// </summary>
        private static CustomerDisplayInfo customerDisplayInfo;

        /// <summary>
        /// The single port used by all instances; it is null before first use and again after
        /// Close, so the next read of CurrentSerialPort builds a fresh one.
        /// </summary>
        private static SerialPort serialPort;

        public static SerialPort CurrentSerialPort {
            // Created on first access and then reused; after Close disposes it, the field is reset
            // to null so the next access builds a new port.
            get { return serialPort ?? (serialPort = GetCurrentSerialPort()); }
        }

        /// <summary>
        /// Builds, configures and opens a port only when the field is null; otherwise the existing
        /// object is returned as it is.
        /// </summary>
        private static SerialPort GetCurrentSerialPort()
        {
            if (serialPort == null) {
                serialPort = new SerialPort();
                try {
                    // Falls back to COM2 when no settings exist yet or their PortName is empty;
                    // the next three lines dereference customerDisplayInfo, so without settings
                    // they throw and land in the catch below.
                    serialPort.PortName = string.IsNullOrEmpty(customerDisplayInfo == null ? "" : customerDisplayInfo.PortName) ? "COM2" : customerDisplayInfo.PortName;
                    serialPort.BaudRate = customerDisplayInfo.BaudRate;
                    serialPort.StopBits = customerDisplayInfo.StopBits;
                    serialPort.DataBits = customerDisplayInfo.DataBits;
                    // Parity is fixed to None rather than taken from the settings.
                    serialPort.Parity = Parity.None;
                    serialPort.Open();
                } catch (Exception) {
                    // Any failure in setup or Open is swallowed here: the port is closed and
                    // disposed, the field still holds it, and this method throws nothing.
                    serialPort.Close();
                    serialPort.Dispose();
                }
            }
            return serialPort;
        }

        /// <summary>
        /// Returns whether the port ends up open; any exception is logged with the port name and
        /// reported as false.
        /// </summary>
        public bool Open(string portName)
        {
            try {
                // The given port becomes the stored one; a port built on another name is dropped,
                // so the next read of CurrentSerialPort builds and opens the given one.
                if (!string.IsNullOrEmpty(portName)) {
                    // Writing through the property creates the default settings first if they do
                    // not exist, so the name is stored even on first use.
                    CustomerDisplayInfo.PortName = portName;
                    if (serialPort != null && !string.Equals(serialPort.PortName, portName, StringComparison.OrdinalIgnoreCase)) {
                        serialPort.Dispose();
                        serialPort = null;
                    }
                }
                // The port may exist but be closed, for example after DisplayData's finally block,
                // so it is reopened here.
                if (!CurrentSerialPort.IsOpen) {
                    CurrentSerialPort.Open();
                }
                return CurrentSerialPort.IsOpen;
            } catch (Exception ex) {
                Share.WriteLog("LED8", string.Format("Open({0})", portName), ex);
                return false;
            }
        }

        public bool Init()
        {
            try {
                if (!CurrentSerialPort.IsOpen) {
                    CurrentSerialPort.Open();
                }
                // Sends the two-number initialisation sequence; WriteLine appends the port's
                // NewLine string after it, as every write in this class does.
                CurrentSerialPort.WriteLine(Share.GetCharByNumber(0x1B) + Share.GetCharByNumber(0x40));
                return true;
            } catch (Exception ex) {
                Share.WriteLog("LED8", "Init()", ex);
            }
            return false;
        }

        /// <summary>
        /// 清屏
        /// </summary>
        /// <returns></returns>
        public bool Clear()
        {
            // Same pattern as Init: open on demand, send one number, and return true unless the
            // open or the write throws; nothing is read back from the device.
            try {
                if (!CurrentSerialPort.IsOpen) {
                    CurrentSerialPort.Open();
                }
                CurrentSerialPort.WriteLine(Share.GetCharByNumber(0x0C)); //12
                return true;
            } catch (Exception ex) {
                Share.WriteLog("LED8", "Clear()", ex);
            }
            return false;
        }

        public bool OpenCurrencyBox()
        {
            try {
                if (!CurrentSerialPort.IsOpen) {
                    CurrentSerialPort.Open();
                }
                // Sends a fixed two-number sequence; success means only that the write did not
                // throw.
                CurrentSerialPort.WriteLine(Share.GetCharByNumber(0x02) + Share.GetCharByNumber(0x4D));
                return true;
            } catch (Exception ex) {
                Share.WriteLog("LED8", "OpenCurrencyBox()", ex);
            }
            return false;
        }

        public bool Close()
        {
            try {
                // If the field is null here, this read builds and opens a new port, which is then
                // closed and disposed straight away.
                if (CurrentSerialPort.IsOpen) {
                    CurrentSerialPort.Close();
                }
                // Dispose runs even when the port was already closed, so the shared field is
                // cleared and a new port is built on next use.
                CurrentSerialPort.Dispose();
                serialPort = null;
                return true;
            } catch {
                return false;
            }
        }

        /// <summary>
        /// 返回【动态价格】【TOTAL】【RECEIVE】【FIND】灯时的命令
        /// </summary>
        private string GetSetLightCommand(string commandType)
        {
            string strOut = string.Empty;
            // Matches the command name without regard to case; any other value, including the
            // numeric codes in DisplayCommand such as "2", falls back to PRICE.
            switch (commandType.ToUpper()) {
                case "PRICE": strOut = GetStatusCommand("PRICE");break;
                case "TOTAL": strOut = GetStatusCommand("TOTAL");break;
                case "RECEIVE": strOut = GetStatusCommand("RECEIVE"); break;
                case "CHANGE": strOut = GetStatusCommand("CHANGE"); break;
                case "WELCOME": strOut = GetStatusCommand("WELCOME"); break;
                default: strOut =   GetStatusCommand("PRICE");break;
            }
            return strOut;
        }

        /// <summary>
        /// 返回【动态价格】【TOTAL】【RECEIVE】【FIND】播音时的命令
        /// </summary>
        private string GetSetSpeakCommand(string commandType)
        {
            string strOnce = string.Empty;
            string commandOut = string.Empty;
            // Returns an empty string unless both IsCanUseSpeak and IsUseSpeak are set; the
            // defaults below set IsCanUseSpeak to false.
            if (customerDisplayInfo.IsCanUseSpeak && customerDisplayInfo.IsUseSpeak) {
                // Four flag numbers select the sound, exactly one of them 0x31 and the rest 0x30:
                // the first position is PRICE, then TOTAL, RECEIVE and CHANGE; WELCOME and unknown
                // names get the PRICE pattern.
                switch (commandType.ToUpper()) {
                    case "PRICE": commandOut = Share.GetCharByNumber(0x31) + Share.GetCharByNumber(0x30) + Share.GetCharByNumber(0x30) + Share.GetCharByNumber(0x30);break;
                    case "TOTAL": commandOut = Share.GetCharByNumber(0x30) + Share.GetCharByNumber(0x31) + Share.GetCharByNumber(0x30) + Share.GetCharByNumber(0x30); break;
                    case "RECEIVE":  commandOut = Share.GetCharByNumber(0x30) + Share.GetCharByNumber(0x30) + Share.GetCharByNumber(0x31) + Share.GetCharByNumber(0x30); break;
                    case "CHANGE": commandOut = Share.GetCharByNumber(0x30) + Share.GetCharByNumber(0x30) + Share.GetCharByNumber(0x30) + Share.GetCharByNumber(0x31); break;
                    default: commandOut = Share.GetCharByNumber(0x31) + Share.GetCharByNumber(0x30) + Share.GetCharByNumber(0x30) + Share.GetCharByNumber(0x30); break;
                }

                // The flags are prefixed first with two 0x31 numbers and then with 0x1F 0x23,
                // giving eight numbers in all.
                strOnce = Share.GetCharByNumber(0x31) + Share.GetCharByNumber(0x31) + commandOut;
                commandOut = Share.GetCharByNumber(0x1F) + Share.GetCharByNumber(0x23) + strOnce;
            }
            return commandOut;
        }

        public bool DisplayData(string data, string displayCommand)
        {
            // Returns true once everything is written, and false on any exception, which is logged
            // with both arguments.
            try {
                if (!CurrentSerialPort.IsOpen) {
                    CurrentSerialPort.Open();
                }
                // CLEAR only clears the screen; the finally block still closes the port
                // afterwards.
                if (displayCommand.ToUpper() == "CLEAR") {
                    return Clear();
                }
                // Clearing first removes the previous text, then the lamp for the command is
                // selected before the new text is sent; Clear's result is not checked.
                Clear();
                // Uses the field directly; CurrentSerialPort was read just above, so the field is
                // set at this point.
                serialPort.WriteLine(GetSetLightCommand(displayCommand));

                // With null or empty data, only the clear and the lamp change are sent.
                if (!string.IsNullOrEmpty(data)) {
                    // 发送数据,以ESC Q开头
                    CurrentSerialPort.WriteLine(Share.GetCharByNumber(0x1B) + Share.GetCharByNumber(0x51) + Share.GetCharByNumber(0x41) +
                                                                                      data + Share.GetCharByNumber(0x0D));
                }
                return true;
            } catch (Exception e) {
                Share.WriteLog("LED8", string.Format("DisplayData({0},{1})", data, displayCommand), e);
                return false;
            } finally {
                // The port is closed after every call, whether it succeeded or not, so each
                // display reopens it at the start.
                if (CurrentSerialPort.IsOpen) {
                    CurrentSerialPort.Close();
                }
            }
        }

        /// <summary>
        /// 顾客屏此类型的默认参数，也或者可以配置的参数默认值
        /// </summary>
        public CustomerDisplayInfo CustomerDisplayInfo
        {
            get {

                // The first read creates the static settings with LED8 defaults: no port name,
                // 2400 baud, 8 data bits and one stop bit. Later reads return the same object, so
                // changes made through it, such as Open's PortName, last for all instances.
                if (customerDisplayInfo == null) {
                    customerDisplayInfo = new CustomerDisplayInfo();
                    customerDisplayInfo.CustomerDisplayType = "LED8";
                    customerDisplayInfo.CustomerDisplayName = "LED8 标准";
                    customerDisplayInfo.StopBits = StopBits.One;
                    customerDisplayInfo.BaudRate = 2400;
                    customerDisplayInfo.DataBits = 8;
                    customerDisplayInfo.IsCanUseSpeak = false; // 提示音
                    customerDisplayInfo.IsCanDynamicPrice = false;
                    customerDisplayInfo.IsCanOpenCurrencyBox = false;
                    customerDisplayInfo.IsCanDoubleRowDisplay = false;
                    customerDisplayInfo.DefaultDisplayCnt = 8;
                    customerDisplayInfo.DisplayCommand = DisplayCommand;
                }
                return customerDisplayInfo;
            }
        }

        public Dictionary<string, string> DisplayCommand
        {
            get {
                // A new dictionary is built on every read, so edits to a returned one are not
                // kept; the settings object holds the one built when it was created.
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("CLEAR", "0");
                dic.Add("WELCOME", "1");
                dic.Add("PRICE", "2");
                dic.Add("TOTAL", "3");
                dic.Add("RECEIVE", "4");
                dic.Add("CHANGE", "5");
                return dic;
            }
        }

        #region 获取或设置状态

        /// <summary>将整数数组转换为字符串</summary>
        /// <param name="intArray"></param>
        /// <returns></returns>
        public string GetStringFormArray(int[] intArray)
        {
            string strOut = string.Empty;
            // Joins the results of Share.GetCharByNumber for each number in order; an empty array
            // gives an empty string, and a null array throws.
            for (int i = 0; i < intArray.Length; i++) {
                strOut += Share.GetCharByNumber(intArray[i]);
            }
            return strOut;
        }

        /// <summary> FillStatusDic </summary>
        public void FillStatusDic()
        {
            // Uses Add, so a second call on the same instance throws on the duplicate keys;
            // GetStatusCommand calls it only while PRICEOPEN is missing. Each OPEN and CLOSE pair
            // holds the same three numbers, and only the last number differs between lamps, from
            // 0x30 for WELCOME up to 0x34 for CHANGE.
            statusDic.Add("PRICEOPEN", new[] { 0x1B, 0x73, 0x31 });
            statusDic.Add("PRICECLOSE", new[] { 0x1B, 0x73, 0x31 });
            statusDic.Add("TOTALCLOSE", new[] { 0x1B, 0x73, 0x32 });
            statusDic.Add("TOTALOPEN", new[] { 0x1B, 0x73, 0x32 });
            statusDic.Add("RECEIVEOPEN", new[] { 0x1B, 0x73, 0x33 });
            statusDic.Add("RECEIVECLOSE", new[] { 0x1B, 0x73, 0x33 });
            statusDic.Add("CHANGEOPEN", new[] { 0x1B, 0x73, 0x34 });
            statusDic.Add("CHANGECLOSE", new[] { 0x1B, 0x73, 0x34 });
            statusDic.Add("WELCOMEOPEN", new[] { 0x1B, 0x73, 0x30 });
            statusDic.Add("WELCOMECLOSE", new[] { 0x1B, 0x73, 0x30 });
        }

        /// <summary> 返回【动态价格】【TOTAL】【RECEIVE】【FIND】灯时的命令 </summary>
        private string GetStatusCommand(string commandType)
        {
            string strCmd = string.Empty;
            // statusDic starts empty, so the table is filled on first use by each instance.
            if (!statusDic.ContainsKey("PRICEOPEN")) {
                FillStatusDic();
            }
            // Only the OPEN entries are read, and an unknown name gets the PRICE sequence; for
            // example, "total" upper-cases to TOTAL and yields 0x1B 0x73 0x32.
            switch (commandType.ToUpper()) {
                case "PRICE": strCmd = GetStringFormArray(statusDic["PRICEOPEN"]); break;
                case "TOTAL": strCmd = GetStringFormArray(statusDic["TOTALOPEN"]); break;
                case "RECEIVE": strCmd = GetStringFormArray(statusDic["RECEIVEOPEN"]); break;
                case "CHANGE": strCmd = GetStringFormArray(statusDic["CHANGEOPEN"]); break;
                case "WELCOME": strCmd = GetStringFormArray(statusDic["WELCOMEOPEN"]); break;
                default: strCmd = GetStringFormArray(statusDic["PRICEOPEN"]); break;
            }
            return strCmd;
        }
        #endregion
        /// <summary>
        /// A table of lamp sequences kept per instance, unlike the static port and settings; it is
        /// empty until GetStatusCommand fills it.
        /// </summary>
        private Dictionary<string, int[]> statusDic = new Dictionary<string, int[]>();
    }
}
