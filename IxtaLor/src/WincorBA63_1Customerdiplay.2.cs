/*
 * Drives a Wincor BA63-1 customer display over a serial port at 9600 baud with odd parity, using
 * Esc sequences built from integer code tables. CurrentSerialPort lazily builds and opens a
 * SerialPort held in a static field, and the static CustomerDisplayInfo supplies its name. Each
 * public method reopens the port when it is closed. DisplayData clears the screen, writes a layout
 * string from GetCommand with a label on line one and a right-aligned value on line two, then
 * closes the port. GetCommand fills the per-instance statusDic on first use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO.Ports;

namespace IxtaLor
{
    /// <summary>
    /// BA63-1 WINCOR 客显
    /// </summary>
    public class WincorBA63_1Customerdiplay : IIxtaLor
    {
        #region 私有属性
        /// <summary>
        /// 波特率
        /// </summary>
        public const int BOUND_RATE = 9600;

        /// <summary>
        ////// 停止位
        /// </summary>
        public const StopBits STOPBITS = StopBits.One;

        /// <summary>
        /// 数据位
        /// </summary>
        public const int DATABITS = 8;

        /// <summary>
        /// 当前串口
        /// </summary>
        static SerialPort serialPort;

        /// <summary>
        /// 显示器信息
        /// </summary>
        static CustomerDisplayInfo customerDisplayInfo;
        #endregion

        #region 命令
        /// <summary>
        /// 命令
        /// </summary>
        public Dictionary<string, string> DisplayCommand
        {
            get
            {
                // A fresh map on each read, with WELCOME added. GetCommand matches on these key
                // names after ToUpper, not on the values.
                var tempDic = new Dictionary<string, string>();
                tempDic.Add("CLEAR", "0");
                tempDic.Add("WELCOME", "1");
                tempDic.Add("PRICE", "2");
                tempDic.Add("TOTAL", "3");
                tempDic.Add("RECEIVE", "4");
                tempDic.Add("CHANGE", "5");

                return tempDic; 
            }
          

        }
        #endregion 

        #region 属性
        /// <summary>
        /// 当前串口
        /// </summary>
        public static SerialPort CurrentSerialPort
        {
            // The first read builds and opens the port through GetCurrentSerialPort, which also
            // sets the field.
            get { return serialPort ?? (serialPort = GetCurrentSerialPort()); }
        }

        /// <summary>
        /// 生成串口
        /// </summary>
        /// <returns></returns>
        static SerialPort GetCurrentSerialPort()
        {
            if (serialPort == null)
            {
                serialPort = new SerialPort();
                try
                {
                    // A null CustomerDisplayInfo counts as an empty name, so COM2 is used before
                    // any info exists or when no name is stored.
                    serialPort.PortName = string.IsNullOrEmpty(customerDisplayInfo == null ? "" : customerDisplayInfo.PortName) ? "COM2" : customerDisplayInfo.PortName;
                    serialPort.BaudRate = BOUND_RATE;
                    serialPort.StopBits = System.IO.Ports.StopBits.One;
                    serialPort.DataBits = 8;
                    // Odd parity is set only here; CustomerDisplayInfo records baud, stop bits and
                    // data bits but no parity.
                    serialPort.Parity = Parity.Odd;
                    serialPort.Open();
                }
                catch (System.Exception)
                {
                    // The failure is neither logged nor rethrown, and the same disposed instance
                    // stays in the field and is returned.
                    serialPort.Close();
                    serialPort.Dispose();
                }
            }
            return serialPort;
        }
        #endregion

        #region 接口实现

        /// <summary>
        /// 打开串口
        /// </summary>
        /// <param name="portName"> 串口名称</param>
        /// <returns></returns>
        public bool Open(string portName)
        {
            try
            {
                // The given port becomes the stored one; a port built on another name is dropped,
                // so the next read of CurrentSerialPort builds and opens the given one.
                if (!string.IsNullOrEmpty(portName))
                {
                    // Going through the property creates the default info object, so
                    // GetCurrentSerialPort can read the name from it.
                    CustomerDisplayInfo.PortName = portName;
                    // Case-insensitive comparison keeps the current port when only letter case
                    // differs.
                    if (serialPort != null && !string.Equals(serialPort.PortName, portName, StringComparison.OrdinalIgnoreCase))
                    {
                        serialPort.Dispose();
                        serialPort = null;
                    }
                }
                //串口未打开
                if (!CurrentSerialPort.IsOpen)
                    CurrentSerialPort.Open();
                // Returns the real open state; any exception ends in the catch as false.
                return CurrentSerialPort.IsOpen;

            }
            catch (Exception error)
            {
                Share.WriteLog("WincorBA63_1Customerdiplay", string.Format("Open({0})", portName), error);
                return false;
            }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <returns></returns>
        public bool Init()
        {
            try
            {
                if (!CurrentSerialPort.IsOpen)
                {
                    CurrentSerialPort.Open();
                }
                // Sends Esc and code 64 followed by the port's NewLine.
                CurrentSerialPort.WriteLine(Share.GetCharByNumber(27) + Share.GetCharByNumber(64));
                return true;
            }
            catch (Exception error)
            {
                Share.WriteLog("WincorBA63_1Customerdiplay", "Init()", error);
                return false;
            }
        }

        /// <summary>
        /// 清屏
        /// </summary>
        /// <returns></returns>
        public bool Clear()
        {
            try
            {
                // Sent as raw bytes with Write, so no NewLine follows, unlike the WriteLine
                // commands in Init and OpenCurrencyBox.
                byte[] sendCommand = { 27, //Esc
                                       (byte)'[',(byte)'2', (byte)'J', //Clear Display,清屏
                                   };
                if (!CurrentSerialPort.IsOpen)
                {
                    CurrentSerialPort.Open();
                }
                CurrentSerialPort.Write(sendCommand, 0, sendCommand.Length);
                return true;
            }
            catch (Exception error)
            {
                Share.WriteLog("WincorBA63_1Customerdiplay", "Clear()", error);
                return false;
            }

        }

        /// <summary>
        /// 打开客显钱箱
        /// </summary>
        /// <returns></returns>
        public bool OpenCurrencyBox()
        {
            try
            {
                if (!CurrentSerialPort.IsOpen)
                {
                    CurrentSerialPort.Open();
                }
                // Codes 2 and 77 plus NewLine. The IsCanOpenCurrencyBox flag, which is false for
                // this device, is not checked here.
                CurrentSerialPort.WriteLine(Share.GetCharByNumber(2) + Share.GetCharByNumber(77));

                return true;
            }
            catch (Exception error)
            {
                Share.WriteLog("WincorBA63_1Customerdiplay", "OpenCurrencyBox()", error);
                return false;
            }
        }

        /// <summary>
        /// 关闭串口
        /// </summary>
        /// <returns></returns>
        public bool Close()
        {
            try
            {
                // When the field is null, these property reads first build and open a port before
                // it is closed and disposed.
                if (CurrentSerialPort.IsOpen)
                    CurrentSerialPort.Close();
                CurrentSerialPort.Dispose();

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// CLEAR returns Clear's result alone. Other names clear the screen and, for non-empty
        /// data, write the GetCommand layout string. The port is closed in finally on every path.
        /// </summary>
        public bool DisplayData(string data, string displayCommand)
        {
            try
            {
                if (!CurrentSerialPort.IsOpen)
                    CurrentSerialPort.Open();

                if (displayCommand.ToUpper() == "CLEAR")
                    return Clear();

                // Clear's return value is ignored. The layout string from GetCommand begins with
                // the same clear sequence again.
                Clear();//先清屏


                // Null or empty data sends nothing more, WELCOME included, even though the WELCOME
                // layout does not use the data.
                if (!string.IsNullOrEmpty(data))
                {

                    string sendCommand = GetCommand(displayCommand, data);

                    // Write with a string sends no NewLine and encodes the text with the port's
                    // Encoding.
                    CurrentSerialPort.Write(sendCommand);


                }

                return true;
            }
            catch (Exception error)
            {
                Share.WriteLog("CD7110CustomDisplay", string.Format("DisplayData({0},{1})", data, displayCommand), error);
                return false;
            }
            finally
            {
                // Leaves the port closed after each display; the next call reopens it through the
                // IsOpen check.
                if (CurrentSerialPort.IsOpen)
                    CurrentSerialPort.Close();
            }

        }


        #endregion

        public CustomerDisplayInfo CustomerDisplayInfo
        {
            get
            {
                // Shared static defaults: the type is the upper-cased class name, 9600 baud, one
                // stop bit and 8 data bits, all capability flags false, and a default display
                // count of 8.
                if (customerDisplayInfo == null)
                {
                    customerDisplayInfo = new CustomerDisplayInfo();
                    customerDisplayInfo.CustomerDisplayType = "WincorBA63_1Customerdiplay".ToUpper();
                    customerDisplayInfo.CustomerDisplayName = "BA63-1 WINCOR德利托富";
                    customerDisplayInfo.StopBits = StopBits.One;
                    customerDisplayInfo.BaudRate = BOUND_RATE;
                    customerDisplayInfo.DataBits = DATABITS;
                    customerDisplayInfo.IsCanUseSpeak = false;
                    customerDisplayInfo.IsCanDynamicPrice = false;
                    customerDisplayInfo.IsCanOpenCurrencyBox = false;
                    customerDisplayInfo.IsCanDoubleRowDisplay = false;
                    customerDisplayInfo.DefaultDisplayCnt = 8;
                    customerDisplayInfo.DisplayCommand = this.DisplayCommand;
                }
                return customerDisplayInfo;
            }
        }

        #region 自定义
        /// <summary>
        /// 从数组得到字符串（转为 ASCII发出命令）
        /// </summary>
        /// <param name="intArray"></param>
        /// <returns></returns>
        public string GetStringFormArray(int[] intArray)
        {
            // Concatenates GetCharByNumber of each value in order; an empty array yields an empty
            // string. Example: the CLEAR entry 27, 91, 50, 74 gives Esc [ 2 J.
            var v = string.Empty;
            for (int i = 0; i < intArray.Length; i++)
            {
                v += Share.GetCharByNumber(intArray[i]);
            }
            return v;
        }

        /// <summary>
        /// Per instance, not static, so each object fills its own table on first use by GetCommand.
        /// </summary>
        Dictionary<string, int[]> statusDic = new Dictionary<string, int[]>();
        ////此函数先于接口函数调用,以做初始化用
        public void FillStatusDic()
        {
            // Add rejects duplicate keys, so a second call on the same instance throws
            // ArgumentException; GetCommand avoids this by checking for the LF key first.
            statusDic.Add("LF", new int[] { 10 });
            statusDic.Add("CR", new int[] { 13 });
            statusDic.Add("CLEAR", new int[] { 27, 91, 50, 74 });//Esc [ 2 J - clear display
            statusDic.Add("DELETE_TO_END", new int[] { 27, 91, 48, 75 }); //Esc [ 0 K - clear to end of line (from current cursor position)
            statusDic.Add("FIRSTLINE_FIRSTCOLUMN", new int[] { 27, 91, 49, 59, 49, 72 });//Esc [ 1 ; 1 H - cursor to line 1, column 1
            statusDic.Add("SECONDLINE_FIRSTCOLUMN", new int[] { 27, 91, 50, 59, 49, 72 });//Esc [ 2 ; 1 H - cursor to line 2, column 1
            statusDic.Add("SECONDLINE_NINECOLUMN", new int[] { 27, 91, 50, 59, 57, 72 });//Esc [ 2 ; 9 H - cursor to line 2, column 9
            statusDic.Add("SP", new int[] { 32 });
        }

        /// <summary>
        /// 空格
        /// </summary>
        /// <param name="countSpace"></param>
        /// <returns></returns>
        string GetSpString(int countSpace = 1)
        {
            // Zero or a negative count skips the loop and returns an empty string.
            string spString = string.Empty;
            for (int i = 0; i < countSpace; i++)
            {
                spString += Share.GetCharByNumber(32);
            }
            return spString;
        }

        /// <summary>
        /// 得到发送指令
        /// </summary>
        /// <param name="commandType"></param>
        /// <returns></returns>
        string GetCommand(string commandType, string data)
        {
            // Builds the full screen text for one value; data must be non-null, which DisplayData
            // ensures by calling this only for non-empty data.
            string Tstream = string.Empty;
            // LF is the first key FillStatusDic adds, so its presence shows the table is filled.
            if (!statusDic.ContainsKey("LF"))
                FillStatusDic();//先填充命令集
            switch (commandType.ToUpper())
            {
                case "PRICE":


                    Tstream = GetStringFormArray(statusDic["CLEAR"]) +
                        GetStringFormArray(statusDic["FIRSTLINE_FIRSTCOLUMN"]) +
                        GetStringFormArray(statusDic["DELETE_TO_END"]) +
                        "  PRICE" +
                        GetStringFormArray(statusDic["SECONDLINE_NINECOLUMN"]) +
                        GetStringFormArray(statusDic["DELETE_TO_END"]) +
                        GetSpString(10 - data.Length) + data;
                    break;
                case "TOTAL":

                    Tstream = GetStringFormArray(statusDic["CLEAR"]) +
                        GetStringFormArray(statusDic["FIRSTLINE_FIRSTCOLUMN"]) +
                        GetStringFormArray(statusDic["DELETE_TO_END"]) +
                        "  TOTAL" +
                        GetStringFormArray(statusDic["SECONDLINE_NINECOLUMN"]) +
                        GetStringFormArray(statusDic["DELETE_TO_END"]) +
                        GetSpString(10 - data.Length) + data;

                    break;
                case "RECEIVE":

                    Tstream = GetStringFormArray(statusDic["CLEAR"]) +
                        GetStringFormArray(statusDic["FIRSTLINE_FIRSTCOLUMN"]) +
                        GetStringFormArray(statusDic["DELETE_TO_END"]) +
                        "  RECEIVE" +
                        GetStringFormArray(statusDic["SECONDLINE_NINECOLUMN"]) +
                        GetStringFormArray(statusDic["DELETE_TO_END"]) +
                        GetSpString(10 - data.Length) + data;
                    break;
                case "CHANGE":
                    Tstream = GetStringFormArray(statusDic["CLEAR"]) +
                        GetStringFormArray(statusDic["FIRSTLINE_FIRSTCOLUMN"]) +
                        GetStringFormArray(statusDic["DELETE_TO_END"]) +
                        "  CHANGE" +
                        GetStringFormArray(statusDic["SECONDLINE_NINECOLUMN"]) +
                        GetStringFormArray(statusDic["DELETE_TO_END"]) +
                        GetSpString(10 - data.Length) + data;
                    break;

                // Only clears and writes the label on line one; data and line two are not used.
                case "WELCOME":
                    Tstream = GetStringFormArray(statusDic["CLEAR"]) +
                   GetStringFormArray(statusDic["FIRSTLINE_FIRSTCOLUMN"]) +
                   "  WELCOME";
                    break;
                default:

                    // Any other name, such as one not in DisplayCommand, shows the PRICE layout.
                    Tstream = GetStringFormArray(statusDic["CLEAR"]) +
                        GetStringFormArray(statusDic["FIRSTLINE_FIRSTCOLUMN"]) +
                        GetStringFormArray(statusDic["DELETE_TO_END"]) +
                        "  PRICE" +
                        GetStringFormArray(statusDic["SECONDLINE_NINECOLUMN"]) +
                        GetStringFormArray(statusDic["DELETE_TO_END"]) +
                        GetSpString(10 - data.Length) + data;
                    break;
            }

            return Tstream;
        }
        #endregion
    }
}
