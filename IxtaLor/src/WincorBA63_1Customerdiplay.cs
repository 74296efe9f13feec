/*
 * Drives a customer display over a serial port that all instances share through the static
 * CurrentSerialPort, which builds and opens the port at 9600 baud with odd parity on first use.
 * Each public method opens the port if it is closed before writing. DisplayData clears the screen,
 * uses GetCommand to build a two-line text frame from the escape sequences held in statusDic,
 * writes the frame, and closes the port in its finally block. Open can move the shared port to
 * another name. CustomerDisplayInfo lazily builds the static settings whose PortName the port
 * builder reads.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;

namespace IxtaLor
{
    /// <summary>
    ///  客显定义   2015-05-20 
    ///  8D
    ///  Ba63-1  WINCOR德利托富
    /// </summary>
    public class WincorBA63_1Customerdiplay : IIxtaLor
    {
        /// <summary>
        /// Static, so every instance writes through the same SerialPort object; only
        /// GetCurrentSerialPort creates it.
        /// </summary>
        private static SerialPort serialPort = null;

        /// <summary>
        /// Static settings built by the CustomerDisplayInfo property; until that property is read
        /// this stays null, and the port builder then falls back to COM2.
        /// </summary>
        static CustomerDisplayInfo customerDisplayInfo = null;
        #region zoBa63-1

        //------------------------客显参数---------------------

        /// <summary>
        /// 波特率
        /// </summary>
        public const int BOUND_RATE = 9600;
        /// <summary>
        /// 停止位
        /// </summary>
        public const StopBits STOPBITS = StopBits.One;
        /// <summary>
        /// 数据位
        /// </summary>
        public const int DATABITS = 8;

        //-------------------------------------DLL 定义---------Ba63-1 未提供dll----------------






        #endregion

        /// <summary>
        ///  显示/打印命令类型
        /// </summary>
        public Dictionary<string, string> DisplayCommand
        {
            get
            {
                // A new dictionary is built on every read, so changing a returned copy does not
                // affect later reads; the keys are the command names that DisplayData and
                // GetCommand accept.
                return new Dictionary<string, string>() { { "CLEAR", "0" }, { "WELCOME", "1" }, { "PRICE", "2" }, { "TOTAL", "3" }, { "RECEIVE", "4" }, { "CHANGE", "5" } };
            }
        }

        /// <summary>
        ///  当前发送端口连接
        /// </summary>
        public static SerialPort CurrentSerialPort
        {
            get
            {
                // Builds the port only while the field is null; later reads return the same
                // object, whether it is open or closed.
                return serialPort ?? (serialPort = GetCurrentSerialPort());
            }
        }
        /// <summary>
        /// 当前发送端口连接
        /// </summary>
        private static SerialPort GetCurrentSerialPort()
        {
            if (serialPort == null)
            {
                serialPort = new SerialPort();

                // Exceptions from the settings or from Open do not leave this method; the catch
                // closes and disposes the port object instead.
                try
                {
                    // A null settings object and an empty PortName both give COM2. Example: if
                    // CustomerDisplayInfo was never read, the port is COM2; if PortName is "COM4",
                    // the port is COM4.
                    serialPort.PortName = string.IsNullOrEmpty(customerDisplayInfo == null ? "" : customerDisplayInfo.PortName) ? "COM2" : customerDisplayInfo.PortName;

                    serialPort.BaudRate = BOUND_RATE;
                    serialPort.StopBits = StopBits.One;
                    serialPort.DataBits = DATABITS;
                    // Parity is set only here, so together with the constants the port runs at
                    // 9600 baud, 8 data bits, one stop bit and odd parity.
                    serialPort.Parity = Parity.Odd;

                    serialPort.Open();

                }
                catch (Exception)
                {
                    serialPort.Close(); serialPort.Dispose();
                }
            }

            return serialPort;
        }

        /// <summary>
        ///  打开显示设备端口 通信;
        /// </summary>
        /// <param name="portName">端口号 格式如：COM2</param>
        public bool Open(string portName)
        {
            try
            {
                // The port is renamed only for a non-empty name that differs when case is ignored,
                // so current "com2" with given "COM2" keeps the port as it is. SerialPort does not
                // allow PortName to change while the port is open, so the port is closed first.
                if (!string.IsNullOrEmpty(portName) && !string.Equals(CurrentSerialPort.PortName, portName, StringComparison.OrdinalIgnoreCase))
                {
                    if (CurrentSerialPort.IsOpen)
                    {
                        CurrentSerialPort.Close();
                    }
                    CurrentSerialPort.PortName = portName;
                }

                // This runs on every call, so Open with a null or empty name just reopens the
                // current port.
                if (!CurrentSerialPort.IsOpen)
                {
                    CurrentSerialPort.Open();
                }

                // The result is the port's state after the attempt; any exception is logged and
                // becomes false.
                return CurrentSerialPort.IsOpen;
            }
            catch (Exception ex)
            {
                Share.WriteLog("WincorBA63_1Customerdiplay", "Open(" + portName + ")", ex);
                return false;
            }
        }


        /// <summary>
        ///  初始化
        /// </summary>
        public bool Init()
        {
            try
            {
                if (!CurrentSerialPort.IsOpen)
                {
                    CurrentSerialPort.Open();
                }
                // WriteLine appends the port's NewLine string after the two codes.
                CurrentSerialPort.WriteLine(Share.GetCharByNumber(27) + Share.GetCharByNumber(64));
                return true;
            }
            catch (Exception ex)
            {
                Share.WriteLog("WincorBA63_1Customerdiplay", "Init()", ex);
            }
            return false;
        }

        /// <summary>
        ///  清屏
        /// </summary>
        public bool Clear()
        {
            try
            {
                //清屏指令 》ESC [ 2 J
                byte[] byteArray = new byte[4];
                byteArray[0] = 0x1b;
                byteArray[1] = 0x5b;
                byteArray[2] = 0x32;
                byteArray[3] = 0x4a;
                // The bytes are built before the port is touched; Write with a byte array sends
                // exactly these four bytes with no newline, unlike the string WriteLine that Init
                // uses.
                if (!CurrentSerialPort.IsOpen)
                {
                    CurrentSerialPort.Open();
                }
                CurrentSerialPort.Write(byteArray, 0, byteArray.Length);

                return true;
            }
            catch (Exception ex)
            {
                Share.WriteLog("WincorBA63_1Customerdiplay", "Clear()", ex);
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
                // Sent with WriteLine, so the port's NewLine string follows the two codes.
                CurrentSerialPort.WriteLine(Share.GetCharByNumber(2) + Share.GetCharByNumber(77));
                return true;
            }
            catch (Exception ex)
            {
                Share.WriteLog("WincorBA63_1Customerdiplay", "OpenCurrencyBox()", ex);
            }

            return false;
        }
        /// <summary>
        ///  关闭串口连接;
        /// </summary>
        public bool Close()
        {
            try
            {
                // Dispose runs even when the port was already closed; any exception gives false
                // instead of propagating.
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
        /// 客显数据
        /// </summary>
        public bool DisplayData(string data, string displayCommand)
        {
            try
            {
                // The port is opened here, so Clear, called below, finds it open and skips its own
                // open step.
                if (!CurrentSerialPort.IsOpen)
                {
                    CurrentSerialPort.Open();
                }

                // The check ignores case, so "clear" and "Clear" also only clear the screen. A
                // null displayCommand throws here and is logged like any other error.
                if (displayCommand.ToUpper() == "CLEAR")
                {
                    //CLEAR只是清屏命令;不用显示数据。
                    return Clear();
                }

                //显示之前先要清屏
                Clear();


                //如果data为空则不用显示数据
                if (!string.IsNullOrEmpty(data))
                {
                    // GetCommand itself starts with the clear sequence, so the screen is cleared
                    // once by Clear and again by the frame before any text is drawn.
                    string command = GetCommand(displayCommand, data);// PRICE/TOTAL/RECEIVE/CHANGE/WELCOME 5种情况
                    // Uses Write, not WriteLine, so no newline follows the frame; with empty data
                    // only the clear is sent.
                    CurrentSerialPort.Write(command);
                }

                return true;
            }
            catch (Exception ex)
            {
                Share.WriteLog("CD7110CustomDisplay", "DisplayData(" + data + "," + displayCommand + ")", ex);
                return false;
            }
            finally
            {
                // This runs on every return path, including the CLEAR branch, so the port is
                // closed after each display call and the next call reopens it.
                if (CurrentSerialPort.IsOpen)
                {
                    CurrentSerialPort.Close();
                }
            }
        }

        /// <summary>
        ///  客显信息信息
        /// </summary>
        public CustomerDisplayInfo CustomerDisplayInfo
        {
            get
            {
                if (customerDisplayInfo == null)
                {
                    customerDisplayInfo = new CustomerDisplayInfo();
                    // Stored upper-cased, so the type string reads WINCORBA63_1CUSTOMERDIPLAY.
                    customerDisplayInfo.CustomerDisplayType = "WincorBA63_1Customerdiplay".ToUpper();
                    customerDisplayInfo.CustomerDisplayName = "BA63-1 WINCOR德利托富";
                    customerDisplayInfo.StopBits = STOPBITS;
                    customerDisplayInfo.BaudRate = BOUND_RATE;
                    customerDisplayInfo.DataBits = DATABITS;
                    // Every capability flag is false for this model, and the default display count
                    // is 8.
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
        /// Belongs to each instance, not to the class; it is filled on the first GetCommand call
        /// through FillStatusDic.
        /// </summary>
        private Dictionary<string, int[]> statusDic = new Dictionary<string, int[]>();

        /// <summary>
        /// Concatenates, in order, what Share.GetCharByNumber returns for each number. An empty
        /// array gives an empty string, and a null array throws.
        /// </summary>
        public string GetStringFormArray(int[] intArray)
        {
            string result = string.Empty;
            for (int i = 0; i < intArray.Length; i++)
            {
                result += Share.GetCharByNumber(intArray[i]);
            }

            return result;
        }


        /// <summary>
        /// Uses Add, so calling this on an already-filled dictionary throws on the duplicate key;
        /// GetCommand avoids that by checking for LF first.
        /// </summary>
        public void FillStatusDic()
        {
            statusDic.Add("LF", new int[] { 10 });
            statusDic.Add("CR", new int[] { 13 });

            // Holds the same four values as the bytes Clear writes.
            statusDic.Add("CLEAR", new int[] { 27, 91, 50, 74 });

            statusDic.Add("DELETE_TO_END", new int[] { 27, 91, 48, 75 });

            statusDic.Add("FIRSTLINE_FIRSTCOLUMN", new int[] { 27, 91, 49, 59, 49, 72 });
            statusDic.Add("SECONDLINE_FIRSTCOLUMN", new int[] { 27, 91, 50, 59, 49, 72 });
            statusDic.Add("SECONDLINE_NINECOLUMN", new int[] { 27, 91, 50, 59, 57, 72 });

            statusDic.Add("SP", new int[] { 32 });
        }

        /// <summary>
        /// Returns countSpace spaces; a count of zero or less gives an empty string because the
        /// loop does not run.
        /// </summary>
        private string GetSpString(int countSpace = 1)
        {
            string sp = string.Empty;
            for (int i = 0; i < countSpace; i++)
            {
                sp += Share.GetCharByNumber(32);
            }

            return sp;
        }


        private string GetCommand(string commandType, string data)
        {
            string v = string.Empty;

            // Lazy fill: the presence of the LF key shows the dictionary is already filled.
            if (statusDic.ContainsKey("LF") == false)
            {
                FillStatusDic();
            }

            switch (commandType.ToUpper())
            {
                case "PRICE":
                    v = GetStringFormArray(statusDic["CLEAR"]) + GetStringFormArray(statusDic["FIRSTLINE_FIRSTCOLUMN"]) +
                        GetStringFormArray(statusDic["DELETE_TO_END"]) +
                        "  PRICE" +
                        GetStringFormArray(statusDic["SECONDLINE_NINECOLUMN"]) +
                        GetStringFormArray(statusDic["DELETE_TO_END"]) +
                        GetSpString(10 - data.Length) +
                        data; break;
                case "TOTAL":
                    v = GetStringFormArray(statusDic["CLEAR"]) + GetStringFormArray(statusDic["FIRSTLINE_FIRSTCOLUMN"]) +
                        GetStringFormArray(statusDic["DELETE_TO_END"]) +
                        "  TOTAL" +
                        GetStringFormArray(statusDic["SECONDLINE_NINECOLUMN"]) +
                        GetStringFormArray(statusDic["DELETE_TO_END"]) +
                        GetSpString(10 - data.Length) +
                        data; break;
                case "RECEIVE":
                    v = GetStringFormArray(statusDic["CLEAR"]) + GetStringFormArray(statusDic["FIRSTLINE_FIRSTCOLUMN"]) +
                        GetStringFormArray(statusDic["DELETE_TO_END"]) +
                        "  RECEIVE" +
                        GetStringFormArray(statusDic["SECONDLINE_NINECOLUMN"]) +
                        GetStringFormArray(statusDic["DELETE_TO_END"]) +
                        GetSpString(10 - data.Length) +
                        data; break;
                case "CHANGE":
                    v = GetStringFormArray(statusDic["CLEAR"]) + GetStringFormArray(statusDic["FIRSTLINE_FIRSTCOLUMN"]) +
                        GetStringFormArray(statusDic["DELETE_TO_END"]) +
                        "  CHANGE" +
                        GetStringFormArray(statusDic["SECONDLINE_NINECOLUMN"]) +
                        GetStringFormArray(statusDic["DELETE_TO_END"]) +
                        GetSpString(10 - data.Length) +
                        data; break;
                case "WELCOME":
                    v = GetStringFormArray(statusDic["CLEAR"]) + GetStringFormArray(statusDic["FIRSTLINE_FIRSTCOLUMN"]) +
                        "  WELCOME";
                    break;
                // Any unrecognised command type is drawn with the PRICE layout.
                default:
                    v = GetStringFormArray(statusDic["CLEAR"]) + GetStringFormArray(statusDic["FIRSTLINE_FIRSTCOLUMN"]) +
                        GetStringFormArray(statusDic["DELETE_TO_END"]) +
                        "  PRICE" +
                        GetStringFormArray(statusDic["SECONDLINE_NINECOLUMN"]) +
                        GetStringFormArray(statusDic["DELETE_TO_END"]) +
                        GetSpString(10 - data.Length) +
                        data; break;
            }

            return v;
        }


    }
}
