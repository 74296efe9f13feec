/*
 * Drives a serial customer display through one static SerialPort that every instance shares. The
 * port is built lazily at 9600 baud, 8 data bits, one stop bit and odd parity, and each public
 * method opens it on demand before writing control bytes. DisplayData is the main path: it clears
 * the screen, then SendDataToCustomerDisplay writes a Chinese label on the first line and the
 * value right-aligned on the second, and the port is closed again when the call ends. The static
 * object built by the CustomerDisplayInfo property supplies the port name that
 * GetCurrentSerialPort uses, and Open can replace that name.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO.Ports;

namespace IxtaLor
{
    /// <summary>
    /// PD9000A桑达客显
    /// </summary>
    public class PD9000ACustomerdisplay : IIxtaLor
    {
        #region 常量定义
        /// <summary>
        /// BOUND_RATE and DATABITS set both the port itself and the values reported through
        /// CustomerDisplayInfo, so changing one here changes both.
        /// </summary>
        public const int BOUND_RATE = 9600;
        public const StopBits STOPBITS = StopBits.One;
        public const Int32 DATABITS = 8;
        #endregion

        /// <summary>
        /// Named control sequences used by SendDataToCustomerDisplay. It starts empty and is filled
        /// by FillStatusDic on first use; as an instance field, each instance fills its own copy.
        /// </summary>
        private Dictionary<string, byte[]> statusDic = new Dictionary<string, byte[]>();

        #region 当前串口设备
        /// <summary>
        /// Static, so every instance of this class writes through the same port object. It is built
        /// only by GetCurrentSerialPort and dropped only by Open when a different port name is
        /// given.
        /// </summary>
        private static System.IO.Ports.SerialPort serialPort = null;
        /// <summary>
        /// Every public method reaches the port through this property, which builds it on the first
        /// read and afterwards returns the stored object, whether open or not.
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

                //点阵客显端口和速率写死
                try
                {
                    // The name comes from the static customerDisplayInfo only when that object
                    // exists and has a non-empty PortName; otherwise COM4 is used. For example,
                    // after Open("COM3") the port is built on COM3, but if the info was never
                    // built it is built on COM4.
                    serialPort.PortName = string.IsNullOrEmpty(customerDisplayInfo==null?"":customerDisplayInfo.PortName) ? "COM4" : customerDisplayInfo.PortName;
                    serialPort.BaudRate = BOUND_RATE;
                    serialPort.StopBits = StopBits.One;
                    serialPort.DataBits = DATABITS;
                    // Parity is set only here; the CustomerDisplayInfo filled below carries no
                    // parity value.
                    serialPort.Parity = Parity.Odd;

                    // The port is opened as soon as it is built, so the first read of
                    // CurrentSerialPort already returns an open port when the device answers.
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

        private static CustomerDisplayInfo customerDisplayInfo = null;

        /// <summary>
        /// 当前客显支持的显示指令
        /// </summary>
        public Dictionary<string, string> DisplayCommand
        {
            // Each read returns a new dictionary, so a caller changing its copy does not affect
            // later reads. The keys are the command names that DisplayData and
            // SendDataToCustomerDisplay compare in upper case.
            get
            {
                //Clear与数据一起传过来了
                return new Dictionary<string, string> { { "CLEAR", "0" }, { "WELCOME", "1" }, { "PRICE", "2" }, { "TOTAL", "3" }, { "RECEIVE", "4" }, { "CHANGE", "5" } };
            }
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
                // The method returns the port's real open state afterwards; any exception is
                // logged together with the requested name and becomes false.
                if (!CurrentSerialPort.IsOpen)
                {
                    CurrentSerialPort.Open();
                }
                return CurrentSerialPort.IsOpen;
            }
            catch (System.Exception ex)
            {
                Share.WriteLog("PD9000ACustomerdisplay", string.Format("Open({0})", portName), ex);
                return false;
            }
        }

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
                // Writes character 31, the same 0x1F value that statusDic calls CLEAR, followed by
                // the port's NewLine string, which WriteLine appends.
                CurrentSerialPort.WriteLine(Share.GetCharByNumber(31));
                return true;
            }
            catch (System.Exception ex)
            {
                Share.WriteLog("PD9000ACustomerdisplay", "Init()", ex);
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
                // Unlike Init, this writes the byte raw with no newline after it, and it does not
                // depend on statusDic being filled.
                byte[] normalCmd = new byte[] { 0x1F };

                if (!CurrentSerialPort.IsOpen)
                {
                    CurrentSerialPort.Open();
                }
                CurrentSerialPort.Write(normalCmd, 0, normalCmd.Length);
                return true;
            }
            catch (System.Exception ex)
            {
                Share.WriteLog("PD9000ACustomerdisplay", "Clear()", ex);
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
                // Sends two fixed characters plus NewLine. Nothing here checks the
                // IsCanOpenCurrencyBox flag, so they are sent whenever the port opens.
                CurrentSerialPort.WriteLine(Share.GetCharByNumber(2) + Share.GetCharByNumber(77));
                return true;
            }
            catch (System.Exception ex)
            {
                Share.WriteLog("PD9000ACustomerdisplay", "OpenCurrencyBox()", ex);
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
                // Disposes the static port, so this affects every instance of the class.
                CurrentSerialPort.Dispose();
                return true;
            }
            catch
            {
                return false;
            }
        }

        //点阵客显的主方法
        public bool DisplayData(string data, string displayCommand)
        {
            try
            {
                // The port is opened here and closed in the finally block, so every DisplayData
                // call leaves it closed, the early CLEAR return included; the next call reopens
                // it.
                if (!CurrentSerialPort.IsOpen)
                {
                    CurrentSerialPort.Open();
                }
                // The match ignores case through ToUpper. A null displayCommand throws here, is
                // logged and returns false. Any other command clears first; when data is null or
                // empty the screen is only cleared.
                if (displayCommand.ToUpper() == "CLEAR")
                {
                    return Clear();
                }
                else
                {
                    //发送一次清除命令
                    Clear();
                    //发送数据
                    if (!string.IsNullOrEmpty(data))
                    {
                        // The result of the Clear call above is not checked, and
                        // SendDataToCustomerDisplay writes the CLEAR byte again itself before the
                        // label.
                        SendDataToCustomerDisplay(displayCommand, data);
                    }
                }
                return true;
            }
            catch (System.Exception ex)
            {
                Share.WriteLog("CD7110CustomDisplay", string.Format("DisplayData({0},{1})", data, displayCommand), ex);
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

        #region 预留给无设备时使用
        /// <summary>
        /// Built once with this model's fixed capabilities and kept in the static field, so every
        /// instance and GetCurrentSerialPort see the same object; Open writes the chosen port name
        /// into it.
        /// </summary>
        public CustomerDisplayInfo CustomerDisplayInfo
        {
            get
            {
                if (customerDisplayInfo == null)
                {
                    //点阵客显写死的固定值
                    customerDisplayInfo = new CustomerDisplayInfo();
                    // Stored upper-cased, giving "PD9000ACUSTOMERDISPLAY".
                    customerDisplayInfo.CustomerDisplayType = typeof(PD9000ACustomerdisplay).Name.ToUpper();
                    customerDisplayInfo.CustomerDisplayName = "PD9000A 桑达";
                    customerDisplayInfo.StopBits = StopBits.One;
                    customerDisplayInfo.BaudRate = BOUND_RATE;
                    customerDisplayInfo.DataBits = DATABITS;
                    customerDisplayInfo.IsCanUseSpeak = false;
                    customerDisplayInfo.IsCanDynamicPrice = false;
                    customerDisplayInfo.IsCanOpenCurrencyBox = false;
                    customerDisplayInfo.IsCanDoubleRowDisplay = false;
                    customerDisplayInfo.DefaultDisplayCnt = 8;
                    // Stores the dictionary from one read of DisplayCommand; since each read
                    // builds a new one, later reads do not touch what this object holds.
                    customerDisplayInfo.DisplayCommand = DisplayCommand;
                }
                return customerDisplayInfo;
            }
        }
        #endregion
        #endregion
        #region PD9000A 点阵客显 扩展方法
        /// <summary>
        /// Turns each int into the char with that code via Share.GetCharByNumber and joins them.
        /// For example {0x10, 0x00} gives a two-character string, and an empty array gives an empty
        /// string.
        /// </summary>
        public string GetStringFormArray(int[] intArray)
        {
            string s = string.Empty;
            for (int i = 0; i < intArray.Length; i++)
            {
                s += Share.GetCharByNumber(intArray[i]);
            }
            return s;
        }

        /// <summary>
        /// Uses Dictionary.Add, so a second call on the same instance throws ArgumentException at
        /// the first duplicate key; SendDataToCustomerDisplay calls it only while the LF key is
        /// missing. CURSOR_POSITION and FIRSTLINE_FIRSTCOLUMN hold the same bytes.
        /// </summary>
        public void FillStatusDic()
        {
            this.statusDic.Add("LF", new byte[] { 0x0A });
            this.statusDic.Add("CR", new byte[] { 0x0D });
            this.statusDic.Add("CLEAR", new byte[] { 0x1F });
            this.statusDic.Add("VERTICAL_SCROLL", new byte[] { 0x12 });
            this.statusDic.Add("HORIZONTAL_SCCROLL", new byte[] { 0x11 });
            this.statusDic.Add("CURSOR_POSITION", new byte[] { 0x10, 0x00 });
            this.statusDic.Add("FIRSTLINE_FIRSTCOLUMN", new byte[] { 0x10, 0x00 });
            this.statusDic.Add("SECONDLINE_FIRSTCOLUMN", new byte[] { 0x10, 0x14 });
            this.statusDic.Add("SP", new byte[] { 0x20 }); //空格 数据前面的不够的位数用空格补齐
        }

        /// <summary>
        /// Builds countSpace copies of character 32. Zero or a negative count gives an empty
        /// string, which is what a value of 18 or more characters yields in
        /// SendDataToCustomerDisplay.
        /// </summary>
        private string GetSpString(int countSpace = 1)
        {
            string s = string.Empty;
            for (int i = 0; i < countSpace; i++)
            {
                s += Share.GetCharByNumber(32);
            }
            return s;
        }

        private void SendDataToCustomerDisplay(string commandType, string data)
        {
            // LF serves as the marker that the dictionary has been filled; checking it keeps
            // FillStatusDic from running twice and throwing on duplicate keys.
            if (!this.statusDic.ContainsKey("LF"))
            {
                FillStatusDic();
            }

            string commandContent = "  小计";
            byte[] dispatchCommand = System.Text.Encoding.Default.GetBytes(commandContent);
            // The branches differ only in their label. PRICE, TOTAL, RECEIVE and CHANGE each pick
            // their own, and any other command, WELCOME included, gets the default label. Each
            // branch writes CLEAR, moves to the first line, writes the label, moves to the second
            // line, then pads and writes the value.
            switch (commandType.ToUpper())
            {
                case "PRICE":
                    {
                        commandContent = "  单价";
                        // The label goes out as bytes from Encoding.Default, the system's default
                        // code page. The padding and the value go through Write(string), which
                        // encodes with the port's Encoding property.
                        dispatchCommand = System.Text.Encoding.Default.GetBytes(commandContent);
                        CurrentSerialPort.Write(statusDic["CLEAR"], 0, statusDic["CLEAR"].Length);
                        CurrentSerialPort.Write(statusDic["FIRSTLINE_FIRSTCOLUMN"], 0, statusDic["FIRSTLINE_FIRSTCOLUMN"].Length);
                        CurrentSerialPort.Write(dispatchCommand, 0, dispatchCommand.Length);
                        CurrentSerialPort.Write(statusDic["SECONDLINE_FIRSTCOLUMN"], 0, statusDic["SECONDLINE_FIRSTCOLUMN"].Length);
                        // Right-aligns the value to 18 characters. For example "12.50" has 5
                        // characters, so 13 spaces come first; a value of 18 or more characters
                        // gets no padding.
                        CurrentSerialPort.Write(GetSpString(18 - data.Length));
                        CurrentSerialPort.Write(data);
                    }
                    break;
                case "TOTAL":
                    {
                        commandContent = "  总计";
                        dispatchCommand = System.Text.Encoding.Default.GetBytes(commandContent);
                        CurrentSerialPort.Write(statusDic["CLEAR"], 0, statusDic["CLEAR"].Length);
                        CurrentSerialPort.Write(statusDic["FIRSTLINE_FIRSTCOLUMN"], 0, statusDic["FIRSTLINE_FIRSTCOLUMN"].Length);
                        CurrentSerialPort.Write(dispatchCommand, 0, dispatchCommand.Length);
                        CurrentSerialPort.Write(statusDic["SECONDLINE_FIRSTCOLUMN"], 0, statusDic["SECONDLINE_FIRSTCOLUMN"].Length);
                        CurrentSerialPort.Write(GetSpString(18 - data.Length));
                        CurrentSerialPort.Write(data);
                    }
                    break;
                case "RECEIVE":
                    {
                        commandContent = "  收款";
                        dispatchCommand = System.Text.Encoding.Default.GetBytes(commandContent);
                        CurrentSerialPort.Write(statusDic["CLEAR"], 0, statusDic["CLEAR"].Length);
                        CurrentSerialPort.Write(statusDic["FIRSTLINE_FIRSTCOLUMN"], 0, statusDic["FIRSTLINE_FIRSTCOLUMN"].Length);
                        CurrentSerialPort.Write(dispatchCommand, 0, dispatchCommand.Length);
                        CurrentSerialPort.Write(statusDic["SECONDLINE_FIRSTCOLUMN"], 0, statusDic["SECONDLINE_FIRSTCOLUMN"].Length);
                        CurrentSerialPort.Write(GetSpString(18 - data.Length));
                        CurrentSerialPort.Write(data);
                    }
                    break;
                case "CHANGE":
                    {
                        commandContent = "  找零";
                        dispatchCommand = System.Text.Encoding.Default.GetBytes(commandContent);
                        CurrentSerialPort.Write(statusDic["CLEAR"], 0, statusDic["CLEAR"].Length);
                        CurrentSerialPort.Write(statusDic["FIRSTLINE_FIRSTCOLUMN"], 0, statusDic["FIRSTLINE_FIRSTCOLUMN"].Length);
                        CurrentSerialPort.Write(dispatchCommand, 0, dispatchCommand.Length);
                        CurrentSerialPort.Write(statusDic["SECONDLINE_FIRSTCOLUMN"], 0, statusDic["SECONDLINE_FIRSTCOLUMN"].Length);
                        CurrentSerialPort.Write(GetSpString(18 - data.Length));
                        CurrentSerialPort.Write(data);
                    }
                    break;
                default:
                    {
                        commandContent = "  小计";
                        dispatchCommand = System.Text.Encoding.Default.GetBytes(commandContent);
                        CurrentSerialPort.Write(statusDic["CLEAR"], 0, statusDic["CLEAR"].Length);
                        CurrentSerialPort.Write(statusDic["FIRSTLINE_FIRSTCOLUMN"], 0, statusDic["FIRSTLINE_FIRSTCOLUMN"].Length);
                        CurrentSerialPort.Write(dispatchCommand, 0, dispatchCommand.Length);
                        CurrentSerialPort.Write(statusDic["SECONDLINE_FIRSTCOLUMN"], 0, statusDic["SECONDLINE_FIRSTCOLUMN"].Length);
                        CurrentSerialPort.Write(GetSpString(18 - data.Length));
                        CurrentSerialPort.Write(data);
                    }
                    break;
            }
        }

        #endregion
    }
}
