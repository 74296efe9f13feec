/*
 * Drives a serial customer display at 2400 baud through one static SerialPort that every instance
 * shares; the port is built lazily and opened on demand by each public method. DisplayData,
 * serialized per instance by a lock, clears the screen, sends an indicator string chosen by the
 * command type, then sends the value in a framed string, and closes the port when done. The static
 * CustomerDisplayInfo supplies the port name used when the port is built and the speech flags read
 * by GetSetSpeakCommand, and Open can replace the port name.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.IO.Ports;

namespace IxtaLor
{
    /// <summary>
    /// VFD8C_LED8C 易捷通
    /// </summary>
    public class VFD8C_LED8C : IIxtaLor
    {
        #region DLL使用的方法
        [DllImport(@"VFD8C_LED8C.dll", EntryPoint = "VFD8C_LED8C_OpenCom")]
        static extern bool DllOpenCom(int intPort);

        [DllImport(@"VFD8C_LED8C.dll", EntryPoint = "VFD8C_LED8C_CloseCom")]
        static extern bool DllCloseCom();

        [DllImport(@"VFD8C_LED8C.dll", EntryPoint = "VFD8C_LED8C_Clear")]
        static extern bool DllClear();

        [DllImport(@"VFD8C_LED8C.dll", EntryPoint = "VFD8C_LED8C_CAN")]
        static extern bool DllClearCursor();

        [DllImport(@"VFD8C_LED8C.dll", EntryPoint = "VFD8C_LED8C_Reset")]
        static extern bool DllReset();

        [DllImport(@"VFD8C_LED8C.dll", EntryPoint = "VFD8C_LED8C_DisplayNum")]
        static extern bool DllDisplayNum(string n);

        [DllImport(@"VFD8C_LED8C.dll", EntryPoint = "VFD8C_LED8C_DisplayChar")]
        static extern bool DllDisplayChar(int transType);

        [DllImport(@"VFD8C_LED8C.dll", EntryPoint = "VFD8C_LED8C_DisplayThanksLine")]
        static extern bool DllDisplayThanksLine(int thanksType, int line);

        [DllImport(@"VFD8C_LED8C.dll", EntryPoint = "VFD8C_LED8C_DisplayCurrency")]
        static extern bool DllDisplayCurrency(int currency);

        [DllImport(@"VFD8C_LED8C.dll", EntryPoint = "VFD8C_LED8C_DisplayPOS")]
        static extern bool DllDisplayPOS(int iPOS);

        [DllImport(@"VFD8C_LED8C.dll", EntryPoint = "VFD8C_LED8C_SpeakOther")]
        static extern bool DllSpeakOther(int iOther);

        [DllImport(@"VFD8C_LED8C.dll", EntryPoint = "VFD8C_LED8C_SpeakSetup")]
        static extern bool DllSpeakSetup(int n,int m,int k1,int k2,int k3,int k4);

        [DllImport(@"VFD8C_LED8C.dll", EntryPoint = "VFD8C_LED8C_OpenBox")]
        static extern bool DllOpeCurrencyBox();

        [DllImport(@"VFD8C_LED8C.dll", EntryPoint = "VFD8C_LED8C_DisplayNumChar")]
        static extern bool DllDisplayNumChar(string v, int transType);
        
        [DllImport(@"VFD8C_LED8C.dll", EntryPoint = "VFD8C_LED8C_DisplayCharNum")]
        static extern bool DllDisplayCharNum(int transType, string v);

        [DllImport(@"VFD8C_LED8C.dll", EntryPoint = "VFD8C_LED8C_Sendc")]
        static extern bool DllSetLight(string v);
        #endregion
        #region 常量定义
        /// <summary>
        /// BOUND_RATE and DATABITS set both the port and the values reported through
        /// CustomerDisplayInfo.
        /// </summary>
        public const int BOUND_RATE = 2400;
        public const StopBits STOPBITS = StopBits.One;
        public const Int32 DATABITS = 8;

        #endregion
        #region 当前串口设备
        /// <summary>
        /// Static and shared by every instance. It is built only in GetCurrentSerialPort and
        /// dropped only by Open when a different port name is given.
        /// </summary>
        private static System.IO.Ports.SerialPort serialPort = null;
        
        /// <summary>
        /// Every public method reaches the port through this property, which builds it on the first
        /// read and afterwards returns the stored object.
        /// </summary>
        public static SerialPort CurrentSerialPort
        {
            get
            {
                serialPort = serialPort ?? GetCurrentSerialPort();
                return serialPort;
            }
        }
        static SerialPort GetCurrentSerialPort()
        {
            if (serialPort == null)
            {
                serialPort = new SerialPort();
                try
                {
                    // Uses the stored PortName when the static info exists and has a non-empty
                    // one, otherwise COM2. Parity is not set, so the SerialPort default,
                    // Parity.None, applies.
                    serialPort.PortName = string.IsNullOrEmpty(customerDisplayInfo == null ? "" : customerDisplayInfo.PortName) ? "COM2" : customerDisplayInfo.PortName;
                    serialPort.BaudRate = BOUND_RATE;
                    serialPort.StopBits = StopBits.One;
                    serialPort.DataBits = DATABITS;

                    serialPort.Open();
                }
                catch (Exception ex)
                {
                    serialPort.Close();
                    serialPort.Dispose();
                }
            }
            return serialPort;
        }
        #endregion
        #region IIxtaLor 实现

        /// <summary>
        /// 打开设备
        /// </summary>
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
                // Returns the port's real open state; exceptions are logged with the requested
                // name and become false.
                if (!CurrentSerialPort.IsOpen)
                {
                    CurrentSerialPort.Open();
                }
                return CurrentSerialPort.IsOpen;
            }
            catch (System.Exception ex)
            {
                Share.WriteLog("VFD8C_LED8C", string.Format("Open({0})", portName), ex);
                return false;
            }
        }

        /// <summary>
        /// As an instance field, this serializes DisplayData calls on one instance only. The other
        /// methods do not take it, even though the port they write to is static.
        /// </summary>
        private readonly object _lock = new object();
        /// <summary>
        /// 初始化设备
        /// </summary>
        public bool Init()
        {
            try
            {
                if (!CurrentSerialPort.IsOpen)
                {
                    CurrentSerialPort.Open();
                }
                // Writes two fixed characters followed by the port's NewLine string, which
                // WriteLine always appends.
                CurrentSerialPort.WriteLine(Share.GetCharByNumber(27) + Share.GetCharByNumber(64));
                return true;
            }
            catch (System.Exception ex)
            {
                Share.WriteLog("VFD8C_LED8C", "Init()", ex);
            }

            return false;
        }

        /// <summary>
        /// 清除
        /// </summary>
        public bool Clear()
        {
            try
            {
                if (!CurrentSerialPort.IsOpen)
                {
                    CurrentSerialPort.Open();
                }
                // Clears with character 0x0C plus NewLine, whereas the PD9000A class clears with a
                // raw 0x1F.
                CurrentSerialPort.WriteLine(Share.GetCharByNumber(0x0C));
                return true;
            }
            catch (System.Exception ex)
            {
                Share.WriteLog("VFD8C_LED8C", "Clear()", ex);
            }
            return false;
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
                // Two fixed characters plus NewLine; CustomerDisplayInfo reports
                // IsCanOpenCurrencyBox as true for this model.
                CurrentSerialPort.WriteLine(Share.GetCharByNumber(2) + Share.GetCharByNumber(77));
                return true;
            }
            catch (System.Exception ex)
            {
                Share.WriteLog("VFD8C_LED8C", "OpenCurrencyBox()", ex);
            }
            return false;
        }

        /// <summary>
        /// 关闭连接
        /// </summary>
        public bool Close()
        {
            try
            {
                if (CurrentSerialPort.IsOpen)
                {
                    CurrentSerialPort.Close();
                }
                // Disposes the static port, which every instance shares.
                CurrentSerialPort.Dispose();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Builds character 0x02, character 76, then four flag characters made of '0' (48) and '1'
        /// (49), with a single '1' marking the command: PRICE first, TOTAL or SUMTOTAL second,
        /// RECEIVE third, CHANGE fourth. Any other command gets the PRICE pattern. For example,
        /// "change" is upper-cased and gives the flags "0001".
        /// </summary>
        private string GetSetLightCommand(string commandType)
        {
            string res = string.Empty;
            switch (commandType.ToUpper())
            {
                case "PRICE":
                    res = Share.GetCharByNumber(49) + Share.GetCharByNumber(48) + Share.GetCharByNumber(48) + Share.GetCharByNumber(48);
                    break;
                case "TOTAL":
                case "SUMTOTAL":
                    res = Share.GetCharByNumber(48) + Share.GetCharByNumber(49) + Share.GetCharByNumber(48) + Share.GetCharByNumber(48);
                    break;
                case "RECEIVE":
                    res = Share.GetCharByNumber(48) + Share.GetCharByNumber(48) + Share.GetCharByNumber(49) + Share.GetCharByNumber(48);
                    break;
                case "CHANGE":
                    res = Share.GetCharByNumber(48) + Share.GetCharByNumber(48) + Share.GetCharByNumber(48) + Share.GetCharByNumber(49);
                    break;
                default:
                    res = Share.GetCharByNumber(49) + Share.GetCharByNumber(48) + Share.GetCharByNumber(48) + Share.GetCharByNumber(48);
                    break;
            }
            return Share.GetCharByNumber(0x02) + Share.GetCharByNumber(76) + res;
        }

        /// <summary>
        /// Returns an empty string unless the stored info has both IsCanUseSpeak and IsUseSpeak
        /// set. Otherwise it builds the same single-'1' flag pattern as GetSetLightCommand, without
        /// SUMTOTAL, and prepends two pairs of characters so the result begins 0x1F, 0x23, 0x31,
        /// 0x31 followed by the flags.
        /// </summary>
        private string GetSetSpeakCommand(string commandType)
        {
            string rtnCommand = string.Empty;
            if (customerDisplayInfo.IsCanUseSpeak && customerDisplayInfo.IsUseSpeak)
            {
                switch (commandType.ToUpper())
                {
                    case "PRICE":
                        rtnCommand = Share.GetCharByNumber(49) + Share.GetCharByNumber(48) + Share.GetCharByNumber(48) + Share.GetCharByNumber(48);
                        break;
                    case "TOTAL":
                        rtnCommand = Share.GetCharByNumber(48) + Share.GetCharByNumber(49) + Share.GetCharByNumber(48) + Share.GetCharByNumber(48);
                        break;
                    case "RECEIVE":
                        rtnCommand = Share.GetCharByNumber(48) + Share.GetCharByNumber(48) + Share.GetCharByNumber(49) + Share.GetCharByNumber(48);
                        break;
                    case "CHANGE":
                        rtnCommand = Share.GetCharByNumber(48) + Share.GetCharByNumber(48) + Share.GetCharByNumber(48) + Share.GetCharByNumber(49);
                        break;
                    default:
                        rtnCommand = Share.GetCharByNumber(49) + Share.GetCharByNumber(48) + Share.GetCharByNumber(48) + Share.GetCharByNumber(48);
                        break;
                }
                rtnCommand = Share.GetCharByNumber(0x31) + Share.GetCharByNumber(0x31) + rtnCommand;
                rtnCommand = Share.GetCharByNumber(0x1F) + Share.GetCharByNumber(0x23) + rtnCommand;

            }
            return rtnCommand;
        }
        public bool DisplayData(string data, string displayCommand)
        {
            // Held for the whole call, including the finally that closes the port, so two
            // DisplayData calls on this instance cannot interleave their writes.
            lock (_lock)
            {
                try
                {
                    // Opened here and closed in finally, so every call, the early CLEAR return
                    // included, leaves the port closed.
                    if (!CurrentSerialPort.IsOpen)
                    {
                        CurrentSerialPort.Open();
                    }
                    // The match ignores case through ToUpper, and CLEAR only clears. Any other
                    // command clears, then sets the indicator from GetSetLightCommand, and sends
                    // the value only when data is non-empty.
                    if (displayCommand.ToUpper() == "CLEAR")
                    {
                        return Clear();
                    }
                    else
                    {
                        //发送一次清除命令
                        Clear();
                        // Written even when data is empty, so the indicator changes though no
                        // value follows. serialPort is the same object that CurrentSerialPort
                        // returned above.
                        serialPort.WriteLine(GetSetLightCommand(displayCommand));
                        //发送数据
                        if (!string.IsNullOrEmpty(data))
                        {
                            // The value gets characters 0x1B, 81 and 65 before it and character 13
                            // after it, then WriteLine appends NewLine. For example, data "9.90"
                            // becomes eight characters plus NewLine.
                            CurrentSerialPort.WriteLine(Share.GetCharByNumber(0x1B) + Share.GetCharByNumber(81) + Share.GetCharByNumber(65) + data + Share.GetCharByNumber(13));
                        }
                    }
                    return true;
                }
                catch (System.Exception ex)
                {
                    // Any exception from the writes is logged with data and command and returns
                    // false; the finally still closes the port.
                    Share.WriteLog("VFD8C_LED8C", string.Format("DisplayData({0},{1})", data, displayCommand), ex);
                    return false;
                }
                finally
                {
                    if (CurrentSerialPort.IsOpen)
                    {
                        CurrentSerialPort.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Static and shared by all instances; GetCurrentSerialPort reads the port name from it and
        /// GetSetSpeakCommand reads the speech flags. It stays null until the CustomerDisplayInfo
        /// property is first read.
        /// </summary>
        private static CustomerDisplayInfo customerDisplayInfo=null;
        /// <summary>
        /// 当前客显支持的显示指令
        /// </summary>
        public Dictionary<string, string> DisplayCommand
        {
            // Builds a new map on each read. The codes here run from CLEAR 0 to CHANGE 4, with no
            // WELCOME entry.
            get 
            {
                //Clear与数据一起传过来了
                return new Dictionary<string, string> { { "CLEAR", "0" }, { "PRICE", "1" }, { "TOTAL", "2" }, { "RECEIVE", "3" }, { "CHANGE", "4" } };
            }
        }
        #region 预留给无设备时使用 预留给主机硬件选择时修改的内容
        /// <summary>
        /// Built once with this model's fixed settings and kept in the static field; Open writes
        /// the chosen port name into it.
        /// </summary>
        public CustomerDisplayInfo CustomerDisplayInfo
        {
            get
            {
                if (customerDisplayInfo == null)
                {
                    customerDisplayInfo = new CustomerDisplayInfo();
                    // The type name is stored as is, not upper-cased.
                    customerDisplayInfo.CustomerDisplayType = typeof(VFD8C_LED8C).Name;
                    customerDisplayInfo.CustomerDisplayName = "VFD8C_LED8C 易捷通";
                    customerDisplayInfo.StopBits = StopBits.One;
                    customerDisplayInfo.BaudRate = BOUND_RATE;
                    customerDisplayInfo.DataBits = DATABITS;
                    // Only IsCanUseSpeak is set here; GetSetSpeakCommand also needs IsUseSpeak,
                    // which this getter leaves at whatever value a new CustomerDisplayInfo holds.
                    customerDisplayInfo.IsCanUseSpeak = true ;           
                    customerDisplayInfo.IsCanDynamicPrice = true;
                    customerDisplayInfo.IsCanOpenCurrencyBox = true;
                    customerDisplayInfo.IsCanDoubleRowDisplay = false;
                    
                    customerDisplayInfo.DefaultDisplayCnt = 8;
                    customerDisplayInfo.DisplayCommand = DisplayCommand;
                }
                return customerDisplayInfo;
            }
        }
        #endregion
        #endregion
    }
}
