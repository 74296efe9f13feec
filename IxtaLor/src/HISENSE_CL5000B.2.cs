/*
 * Drives a serial customer display through one SerialPort that every instance of the class shares
 * through a static field, with its settings held in a static settings object created by the
 * CustomerDisplayInfo property. CurrentSerialPort builds and opens the port on first read, using
 * the stored port name or COM4. Each command opens the port if it is closed and writes its codes
 * with WriteLine. On an exception it logs and returns false. DisplayData clears the screen, sends
 * an indicator code from the per-instance status table and then the framed data, and its finally
 * block closes the port again. The settings object has to exist before the port is first built,
 * because the baud, stop and data bits are read from it.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;

namespace IxtaLor
{
    public class HISENSE_CL5000B : IIxtaLor
    {
        //客显信息 只加载一次
        private static CustomerDisplayInfo customerDisplayInfo = null;

        /// <summary>
        /// Shared by all instances. Open drops it when given a different port name.
        /// </summary>
        private static SerialPort serialPort = null;
        /// <summary>
        /// Per instance, unlike the port. It stays empty until GetStatusCommand first needs it.
        /// </summary>
        private Dictionary<string, int[]> statusDic = new Dictionary<string, int[]>();
        //获取获取当前串口
        public static SerialPort CurrentSerialPort
        {
            get
            {
                // The port is built only while the field is null. Later reads return the stored
                // object until Open drops it.
                if (IxtaLor.HISENSE_CL5000B.serialPort == null)
                {
                    // GetCurrentSerialPort already stores the new port in the field, so this
                    // assignment stores the same object again.
                    IxtaLor.HISENSE_CL5000B.serialPort = GetCurrentSerialPort();
                }
                return IxtaLor.HISENSE_CL5000B.serialPort;
            }
        }

        //获取该客显的串口对象
        private static SerialPort GetCurrentSerialPort()
        {
            if (IxtaLor.HISENSE_CL5000B.serialPort == null)
            {
                IxtaLor.HISENSE_CL5000B.serialPort = new SerialPort();
                // The port name falls back to COM4 when the settings object or its PortName is
                // null or empty. Baud, stop and data bits come from the settings, so a null
                // settings object throws at the BaudRate read and lands in the catch.
                try
                {
                    //设定串口号
                    IxtaLor.HISENSE_CL5000B.serialPort.PortName = string.IsNullOrEmpty(customerDisplayInfo == null ? "" : customerDisplayInfo.PortName) ? "COM4" : customerDisplayInfo.PortName;
                    //设定波特率
                    IxtaLor.HISENSE_CL5000B.serialPort.BaudRate = customerDisplayInfo.BaudRate;
                    //设定止位
                    IxtaLor.HISENSE_CL5000B.serialPort.StopBits = customerDisplayInfo.StopBits;
                    //设定数据位
                    IxtaLor.HISENSE_CL5000B.serialPort.DataBits = customerDisplayInfo.DataBits;
                    //设定奇偶校验位
                    IxtaLor.HISENSE_CL5000B.serialPort.Parity = Parity.None;
                    //打开串口
                    IxtaLor.HISENSE_CL5000B.serialPort.Open();
                }
                catch (System.Exception)
                {
                    // An exception from any setting or from Open ends here, with no log entry and
                    // no rethrow. The same object is returned below.
                    IxtaLor.HISENSE_CL5000B.serialPort.Close();
                    IxtaLor.HISENSE_CL5000B.serialPort.Dispose();
                }
            }
            return IxtaLor.HISENSE_CL5000B.serialPort;
        }

        /// <summary>
        /// Returns whether the port ended up open, or false after a logged exception.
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
                        // Disposing before clearing the field releases the old handle. The name
                        // test ignores case, so "com4" against a stored "COM4" keeps the existing
                        // port.
                        serialPort.Dispose();
                        serialPort = null;
                    }
                }
                // An empty or null name keeps the stored port and settings. In either case the
                // port is opened only when it is not already open.
                if (!IxtaLor.HISENSE_CL5000B.CurrentSerialPort.IsOpen)
                {
                    IxtaLor.HISENSE_CL5000B.CurrentSerialPort.Open();
                }
                return IxtaLor.HISENSE_CL5000B.CurrentSerialPort.IsOpen;
            }
            catch (System.Exception ex)
            {
                Share.WriteLog("HISENSE_CL5000B", string.Format("Open({0})", portName), ex);
                return false;
            }
        }

        /// <summary>
        /// Opens the port first when it is closed, such as after DisplayData has closed it. A
        /// failed write is logged and reported as false.
        /// </summary>
        public bool Init()
        {
            try
            {
                if (!CurrentSerialPort.IsOpen)
                {
                    CurrentSerialPort.Open();
                }
                // WriteLine sends the two codes 27 and 64 followed by the port's NewLine. Clear
                // and OpenCurrencyBox send their codes the same way.
                IxtaLor.HISENSE_CL5000B.CurrentSerialPort.WriteLine(Share.GetCharByNumber(27) + Share.GetCharByNumber(64));
                return true;
            }
            catch (System.Exception ex)
            {
                Share.WriteLog("HISENSE_CL5000B", string.Format("Init()"), ex);
                return false;
            }
        }

        /// <summary>
        /// Sends code 12, using the same open-if-closed, log-on-failure pattern as Init.
        /// </summary>
        public bool Clear()
        {
            try
            {
                if (!CurrentSerialPort.IsOpen)
                {
                    CurrentSerialPort.Open();
                }
                IxtaLor.HISENSE_CL5000B.CurrentSerialPort.WriteLine(Share.GetCharByNumber(12));
                return true;
            }
            catch (System.Exception ex)
            {
                Share.WriteLog("HISENSE_CL5000B", string.Format("Clear()"), ex);
                return false;
            }
        }

        /// <summary>
        /// Sends codes 2 and 77 whatever the settings say in IsCanOpenCurrencyBox, which defaults
        /// to false for this display.
        /// </summary>
        public bool OpenCurrencyBox()
        {
            try
            {
                if (!CurrentSerialPort.IsOpen)
                {
                    CurrentSerialPort.Open();
                }
                IxtaLor.HISENSE_CL5000B.CurrentSerialPort.WriteLine(Share.GetCharByNumber(2) + Share.GetCharByNumber(77));
                return true;
            }
            catch (System.Exception ex)
            {
                Share.WriteLog("HISENSE_CL5000B", string.Format("OpenCurrencyBox()"), ex);
                return false;
            }
        }

        /// <summary>
        /// Closes the port if it is open, then disposes the shared port. Unlike the other commands,
        /// an exception returns false without a log entry.
        /// </summary>
        public bool Close()
        {
            try
            {
                //关闭
                if (IxtaLor.HISENSE_CL5000B.CurrentSerialPort.IsOpen)
                {
                    IxtaLor.HISENSE_CL5000B.CurrentSerialPort.Close();
                }

                IxtaLor.HISENSE_CL5000B.CurrentSerialPort.Dispose();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Matching ignores case. Any other type lights the price indicator. A null type throws
        /// NullReferenceException.
        /// </summary>
        private string GetSetLightCommand(string commandType)
        {
            string rt = string.Empty;
            // Each listed type passes its own name on to GetStatusCommand, so the result is 27,
            // 115 and that type's code. For example, TOTAL gives 27,115,50 and WELCOME gives
            // 27,115,48.
            switch (commandType.ToUpper())
            {
                case "PRICE":
                    rt = GetStatusCommand("PRICE");
                    break;
                case "TOTAL":
                    rt = GetStatusCommand("TOTAL");
                    break;
                case "RECEIVE":
                    rt = GetStatusCommand("RECEIVE");
                    break;
                case "CHANGE":
                    rt = GetStatusCommand("CHANGE");
                    break;
                case "WELCOME":
                    rt = GetStatusCommand("WELCOME");
                    break;
                default:
                    rt = GetStatusCommand("PRICE");
                    break;
            }
            return rt;
        }

        /// <summary>
        /// Returns an empty string unless both IsCanUseSpeak and IsUseSpeak are true, and the
        /// defaults set IsCanUseSpeak to false. It reads the static field directly, so the settings
        /// object must already exist.
        /// </summary>
        private string GetSetSpeakCommand(string commandType)
        {
            string rt = string.Empty;
            if (customerDisplayInfo.IsCanUseSpeak && customerDisplayInfo.IsUseSpeak)
            {
                // Builds four flag codes, with 49 in the slot for the type and 48 in the others.
                // Any unlisted type takes the PRICE slot.
                switch (commandType.ToUpper())
                {
                    case "PRICE":
                        rt = Share.GetCharByNumber(49)//打开价格语音播报
                             + Share.GetCharByNumber(48)
                             + Share.GetCharByNumber(48)
                             + Share.GetCharByNumber(48);

                        break;
                    case "TOTAL":
                        rt = Share.GetCharByNumber(48)//打开金额语音播报
                          + Share.GetCharByNumber(49)
                          + Share.GetCharByNumber(48)
                          + Share.GetCharByNumber(48);
                        break;
                    case "RECEIVE":
                        rt = Share.GetCharByNumber(48)//打开价收到金额音播报
                            + Share.GetCharByNumber(48)
                             + Share.GetCharByNumber(49)
                              + Share.GetCharByNumber(48);
                        break;
                    case "CHANGE":
                        rt = Share.GetCharByNumber(48)//打开找零语音播报
                            + Share.GetCharByNumber(48)
                             + Share.GetCharByNumber(48)
                              + Share.GetCharByNumber(49);
                        break;
                    default:
                        rt = Share.GetCharByNumber(49)//打开价格语音播报
                             + Share.GetCharByNumber(48)
                             + Share.GetCharByNumber(48)
                             + Share.GetCharByNumber(48);
                        break;
                }
                // The prefixes go on in this order, so the result is 31,35,49,49 followed by the
                // four flags. For example, TOTAL gives 31,35,49,49,48,49,48,48.
                rt = Share.GetCharByNumber(49) + Share.GetCharByNumber(49) + rt;
                rt = Share.GetCharByNumber(31) + Share.GetCharByNumber(35) + rt;
            }
            return rt;
        }

        /// <summary>
        /// Opens the port if needed, then either only clears (CLEAR) or clears, lights an indicator
        /// and writes the data. The finally block closes the port on every path, including the
        /// CLEAR return and exceptions, so each call leaves the port closed.
        /// </summary>
        public bool DisplayData(string data, string displayCommand)//s显示文字和数据//displayCommand:CLEAR\WELCOME\PRICE\TOTAL\RECEIVE\CHANGE
        {
            try
            {
                if (!CurrentSerialPort.IsOpen)
                {
                    CurrentSerialPort.Open();
                }

                // A null command throws here. The catch logs it and returns false, and the finally
                // block still runs.
                if (displayCommand.ToUpper() == "CLEAR")
                {
                    return this.Clear();
                }
                // The result of Clear is ignored: a failed clear is logged inside Clear and the
                // call goes on. The indicator write that follows uses the field directly, which
                // the CurrentSerialPort read above has filled.
                this.Clear();
                //发送灯控命令
                serialPort.WriteLine(GetSetLightCommand(displayCommand));

                // Null or empty data sends nothing more, so only the cleared screen and the
                // indicator remain. Otherwise the data goes between 27,81,65 and 13; for example,
                // "12.50" is sent as 27,81,65,"12.50",13.
                if (!string.IsNullOrEmpty(data))
                {
                    //发送数据
                    CurrentSerialPort.WriteLine(Share.GetCharByNumber(27) + Share.GetCharByNumber(81) +
                                       Share.GetCharByNumber(65) + data + Share.GetCharByNumber(13));
                }
                return true;
            }
            catch (System.Exception ex)
            {
                Share.WriteLog("HISENSE_CL5000B", string.Format("DisplayData({0},{1})", data, displayCommand), ex);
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

        /// <summary>
        /// Created once and kept in the static field, so later reads return the same object and
        /// changes such as the PortName set by Open persist. PortName is not set here, so the port
        /// uses COM4 until Open supplies a name.
        /// </summary>
        public CustomerDisplayInfo CustomerDisplayInfo
        {
            get
            {
                if (customerDisplayInfo == null)
                {
                    customerDisplayInfo = new CustomerDisplayInfo();
                    customerDisplayInfo.CustomerDisplayType = "HISENSE_CL5000B";
                    customerDisplayInfo.CustomerDisplayName = "HISENSE_CL5000B";
                    customerDisplayInfo.StopBits = StopBits.One;
                    customerDisplayInfo.BaudRate = 9600;
                    customerDisplayInfo.DataBits = 8;
                    customerDisplayInfo.IsCanUseSpeak = false;//部分客显支持语音，语音芯片不同，播报方式可能不同
                    customerDisplayInfo.IsCanDynamicPrice = false;
                    customerDisplayInfo.IsCanOpenCurrencyBox = false;
                    customerDisplayInfo.IsCanDoubleRowDisplay = false;
                    customerDisplayInfo.DefaultDisplayCnt = 8;
                    // Stores the dictionary that the DisplayCommand getter builds at the moment of
                    // creation.
                    customerDisplayInfo.DisplayCommand = DisplayCommand;
                }
                return customerDisplayInfo;
            }
        }

        public Dictionary<string, string> DisplayCommand
        {
            get
            {
                // A new dictionary is built on every read, so changes made to one returned map do
                // not appear in the next.
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("CLEAR", "0");
                dic.Add("WELCOME", "1");
                dic.Add("PRICE", "2");
                dic.Add("TOTAL", "3");
                dic.Add("RECEIVE", "4");
                dic.Add("CHANGE", "5");
                //客显命令字原值 |27|81|65|string|13
                return dic;
            }
        }

        /// <summary>
        /// Appends one character per number from Share.GetCharByNumber, in array order. An empty
        /// array gives an empty string, and a null array throws.
        /// </summary>
        public string GetStringFormArray(int[] intArray)
        {
            string rt = string.Empty;
            for (int i = 0; i < intArray.Length; i++)
            {
                rt += Share.GetCharByNumber(intArray[i]);
            }
            return rt;
        }

        /// <summary>
        /// Uses Add, so calling it again on a filled table throws ArgumentException at the first
        /// duplicate key. Each OPEN and CLOSE pair holds the same codes; only the last code differs
        /// per type: WELCOME 48, PRICE 49, TOTAL 50, RECEIVE 51, CHANGE 52.
        /// </summary>
        public void FillStatusDic()
        {

            statusDic.Add("PRICEOPEN", new int[] { 27, 115, 49 });
            statusDic.Add("PRICECLOSE", new int[] { 27, 115, 49 });
            statusDic.Add("TOTALCLOSE", new int[] { 27, 115, 50 });
            statusDic.Add("TOTALOPEN", new int[] { 27, 115, 50 });
            statusDic.Add("RECEIVEOPEN", new int[] { 27, 115, 51 });
            statusDic.Add("RECEIVECLOSE", new int[] { 27, 115, 51 });
            statusDic.Add("CHANGEOPEN", new int[] { 27, 115, 52 });
            statusDic.Add("CHANGECLOSE", new int[] { 27, 115, 52 });
            statusDic.Add("WELCOMEOPEN", new int[] { 27, 115, 48 });
            statusDic.Add("WELCOMECLOSE", new int[] { 27, 115, 48 });
        }

        private string GetStatusCommand(string commandType)
        {
            //维护状态对应关闭打开的状态
            string rt = string.Empty;
            // PRICEOPEN is the first key FillStatusDic adds, so its presence means the fill has
            // already run and must not run again.
            if (!statusDic.ContainsKey("PRICEOPEN"))
            {
                FillStatusDic();
            }
            // Only the OPEN entries are read. ToUpper makes the match ignore case, and any other
            // type falls back to PRICEOPEN.
            switch (commandType.ToUpper())
            {
                case "PRICE":
                    rt = GetStringFormArray(statusDic["PRICEOPEN"]);
                    break;
                case "TOTAL":
                    rt = GetStringFormArray(statusDic["TOTALOPEN"]);
                    break;
                case "RECEIVE":
                    rt = GetStringFormArray(statusDic["RECEIVEOPEN"]);
                    break;
                case "CHANGE":
                    rt = GetStringFormArray(statusDic["CHANGEOPEN"]);
                    break;
                case "WELCOME":
                    rt = GetStringFormArray(statusDic["WELCOMEOPEN"]);
                    break;
                default:
                    rt = GetStringFormArray(statusDic["PRICEOPEN"]);
                    break;
            }
            return rt;
        }
    }

}
