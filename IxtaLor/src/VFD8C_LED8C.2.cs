/*
 * Drives a customer display by writing control codes to a SerialPort kept in static fields, so all
 * instances share one port and one CustomerDisplayInfo. CurrentSerialPort builds and opens the
 * port on first read, taking the port name from CustomerDisplayInfo. Open, Init, Clear,
 * OpenCurrencyBox and DisplayData reopen the port when it is closed. DisplayData clears the
 * screen, sends a light command picked by command name, then the framed data text, and closes the
 * port in its finally block. Failures are logged and returned as false instead of thrown.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.IO.Ports;

namespace IxtaLor
{
    /// <summary>
    /// VFD8C,LED8C 易捷通公司 客显
    /// </summary>
    public class VFD8C_LED8C : IIxtaLor
    {
        #region 私有属性
        /// <summary>
        /// 波特率
        /// </summary>
        public const int BOUND_RATE = 2400;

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

        #region 接口
        /// <summary>
        /// 端口
        /// </summary>
        [DllImport("VFD8C_LED8C.dll", EntryPoint = "VFD8C_LED8C_OpenCom")]
        static extern bool DllOpenCom(int intPort);

        /// <summary>
        /// Native entry points in VFD8C_LED8C.dll. P/Invoke binds each one by name on its first
        /// call, so a missing DLL or entry point only shows up when that method is invoked.
        /// </summary>
        [DllImport("VFD8C_LED8C.dll", EntryPoint = "VFD8C_LED8C_CloseCom")]
        static extern bool DllCloseCom();

        /// <summary>
        /// 清除显示
        /// </summary>
        /// <returns></returns>
        [DllImport("VFD8C_LED8C.dll", EntryPoint = "VFD8C_LED8C_Clear")]
        static extern bool DllClear();

        /// <summary>
        /// 指清除显示(不清除已输入金额信息及灰度)
        /// </summary>
        /// <returns></returns>
        [DllImport("VFD8C_LED8C.dll", EntryPoint = "VFD8C_LED8C_CAN")]
        static extern bool DllClearCursor();


        /// <summary>
        /// 重置(显示器硬件初始化,亮度为满度,背景光为满足)
        /// </summary>
        /// <returns></returns>
        [DllImport("VFD8C_LED8C.dll", EntryPoint = "VFD8C_LED8C_Reset")]
        static extern bool DllReset();


        /// <summary>
        /// 显示数字
        /// </summary>
        /// <param name="n"></param>
        /// <returns></returns>
        [DllImport("VFD8C_LED8C.dll", EntryPoint = "VFD8C_LED8C_DisplayNum")]
        static extern bool DllDisplayNum(string n);


        /// <summary>
        /// 显示英文交易文语
        /// </summary>
        /// <param name="transType"></param>
        /// <returns></returns>
        [DllImport("VFD8C_LED8C.dll", EntryPoint = "VFD8C_LED8C_DisplayChar")]
        static extern bool DllDisplayChar(int transType);

        /// <summary>
        /// 显示感谢信息
        /// </summary>
        /// <param name="thanksType"></param>
        /// <param name="line"></param>
        /// <returns></returns>
        [DllImport("VFD8C_LED8C.dll", EntryPoint = "VFD8C_LED8C_DisplayThanksLine")]
        static extern bool DllDisplayThanksLine(int thanksType, int line);

        /// <summary>
        /// 显示货币符
        /// </summary>
        /// <param name="currency"></param>
        /// <returns></returns>
        [DllImport("VFD8C_LED8C.dll", EntryPoint = "VFD8C_LED8C_DisplayCurrency")]
        static extern bool DllDisplayCurrency(int currency);

        /// <summary>
        /// 移动光标至指定位
        /// </summary>
        /// <param name="iPOS"> 
        /// 1-8 vfd 上排第1列至第8列
        /// 21-28 VFD 下排第1列至第8列
        /// 1-8 led 上排的第1位至第8位
        /// 9-16 led 下排的第1位至第8位 </param>
        /// <returns></returns>
        [DllImport("VFD8C_LED8C.dll", EntryPoint = "VFD8C_LED8C_DisplayPOS")]
        static extern bool DllDisplayPOS(int iPOS);

        /// <summary>
        /// 单独发其他语音
        /// </summary>
        /// <param name="iOther"> 0 清除语音暂存区 1 发SalesVolume "你们发送的单笔消费上限是(笔数)笔"2 发CardFeeVolume"你们发送的单笔费用上限是(金额)元"</param>
        /// <returns></returns>
        [DllImport("VFD8C_LED8C.dll", EntryPoint = "VFD8C_LED8C_SpeakOther")]
        static extern bool DllSpeakOther(int iOther);

        /// <summary>
        /// 单独发发语音设置信息
        /// </summary>
        /// <param name="n"> 设备编号 n为1</param>
        /// <param name="m"> m为0 </param>
        /// <param name="k1"> 发送单笔交易限额 k-k1 k2 k3 k4 k1k2为200,k3为0,k4为0 为“你们发送的单笔消费上限是二百元”</param>
        /// <param name="k2"></param>
        /// <param name="k3"></param>
        /// <param name="k4"></param>
        /// <returns></returns>
        [DllImport("VFD8C_LED8C.dll", EntryPoint = "VFD8C_LED8C_SpeakSetup")]
        static extern bool DllSpeakSetup(int n, int m, int k1, int k2, int k3, int k4);

        /// <summary>
        /// 弹初收款箱
        /// </summary>
        /// <returns></returns>
        [DllImport("VFD8C_LED8C.dll", EntryPoint = "VFD8C_LED8C_OpenBox")]
        static extern bool DllOpeCurrencyBox();

        /// <summary>
        /// 交替显示汉字和数字
        /// </summary>
        /// <param name="v"> v为8个汉字</param>
        /// <param name="transType">transType为0-3的数字</param>
        /// <returns></returns>

        [DllImport("VFD8C_LED8C.dll", EntryPoint = "VFD8C_LED8C_DisplayNumChar")]
        static extern bool DllDisplayNumChar(string v, int transType);

        /// <summary>
        /// 交替显示数字和汉字
        /// </summary>
        /// <param name="transType">transType为0-3的数字</param>
        /// <param name="v"> v为16字符</param>
        /// <returns></returns>
        [DllImport("VFD8C_LED8C.dll", EntryPoint = "VFD8C_LED8C_DisplayCharNum")]
        static extern bool DllDisplayCharNum(int transType, string v);

        /// <summary>
        /// 设置背光灯
        /// </summary>
        /// <returns></returns>
        [DllImport("VFD8C_LED8C.dll", EntryPoint = "VFD8C_LED8C_Sendc")]
        static extern bool DllSetLight(string v); 


        #endregion

        #region 命令
        /// <summary>
        /// 命令
        /// </summary>
        public Dictionary<string, string> DisplayCommand
        {
            get
            {
                // A new dictionary is built on every read, so a caller that edits the returned map
                // changes neither later reads nor the copy stored in CustomerDisplayInfo.
                var tempDic = new Dictionary<string, string>();
                // DisplayData and GetSetLightCommand match on these key names after ToUpper, not
                // on the numeric string values.
                tempDic.Add("CLEAR", "0");
                tempDic.Add("PRICE", "1");
                tempDic.Add("TOTAL", "2");
                tempDic.Add("RECEIVE", "3");
                tempDic.Add("CHANGE", "4");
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
            // When the static field is null this calls GetCurrentSerialPort, which both assigns
            // the field and opens the port, so the first read also opens the connection. If that
            // call returns null, the expression yields null.
            get { return serialPort ?? (serialPort = GetCurrentSerialPort()); }
        }

        /// <summary>
        /// 生成串口
        /// </summary>
        /// <returns></returns>
        static SerialPort GetCurrentSerialPort()
        {
            // When a port already exists, the existing instance is returned unchanged.
            if (serialPort == null)
            {
                serialPort = new SerialPort();
                try
                {
                    // Falls back to COM2 when no port name is stored. This reads the static field
                    // directly, so CustomerDisplayInfo must have been read at least once, for
                    // example through Open, before the first port is built.
                    serialPort.PortName = string.IsNullOrEmpty(customerDisplayInfo.PortName) ? "COM2" : customerDisplayInfo.PortName;
                    // Line settings are fixed here: 2400 baud from BOUND_RATE, one stop bit and 8
                    // data bits. The matching values in CustomerDisplayInfo are not read.
                    serialPort.BaudRate = BOUND_RATE;
                    serialPort.StopBits = System.IO.Ports.StopBits.One;
                    serialPort.DataBits = 8;
                    // A freshly built port is therefore already open when CurrentSerialPort
                    // returns it, so the IsOpen checks in the callers only reopen ports that were
                    // closed later, such as by DisplayData.
                    serialPort.Open();
                }
                catch (System.Exception error)
                {
                    // If configuring or opening the port throws, the port is closed and disposed
                    // here and the static field is cleared, so the next access creates it again.
                    Share.WriteLog("VFD8C_LED8C", "GetCurrentSerialPort()", error);
                    serialPort.Close();
                    serialPort.Dispose();
                    serialPort = null;
                }
            }
            // Returns null when setup failed, because the catch cleared the field.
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
                    // Writing through the property creates the default CustomerDisplayInfo if
                    // needed. GetCurrentSerialPort later reads the port name from it.
                    CustomerDisplayInfo.PortName = portName;
                    // Names compare case-insensitively, so com3 and COM3 keep the existing port.
                    if (serialPort != null && !string.Equals(serialPort.PortName, portName, StringComparison.OrdinalIgnoreCase))
                    {
                        serialPort.Dispose();
                        serialPort = null;
                    }
                }
                //串口未打开
                if (!CurrentSerialPort.IsOpen)
                    CurrentSerialPort.Open();
                // Reports the actual state after the attempt. An exception from building or
                // opening the port goes to the catch and yields false.
                return CurrentSerialPort.IsOpen;

            }
            catch (Exception error)
            {
                Share.WriteLog("VFD8C_LED8C", string.Format("Open({0})", portName), error);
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
                // Sends codes 27 and 64, and WriteLine appends the port's NewLine after them. True
                // means only that the write returned; no reply is read from the device.
                CurrentSerialPort.WriteLine(Share.GetCharByNumber(27) + Share.GetCharByNumber(64));

                return true;
            }
            catch (Exception error)
            {
                Share.WriteLog("VFD8C_LED8C", "Init()", error);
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
                if (!CurrentSerialPort.IsOpen)
                {
                    CurrentSerialPort.Open();
                }
                // Sends code 12 followed by the port's NewLine.
                CurrentSerialPort.WriteLine(Share.GetCharByNumber(12));

                return true;
            }
            catch (Exception error)
            {
                Share.WriteLog("VFD8C_LED8C", "Clear()", error);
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
                // Sends codes 2 and 77 plus NewLine. The IsCanOpenCurrencyBox flag is not checked
                // here.
                CurrentSerialPort.WriteLine(Share.GetCharByNumber(2) + Share.GetCharByNumber(77));

                return true;
            }
            catch (Exception error)
            {
                Share.WriteLog("VFD8C_LED8C", "OpenCurrencyBox()", error);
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
                // Dispose runs even when the port was already closed. Afterwards the static field
                // is cleared so the next access creates a new port.
                if (CurrentSerialPort.IsOpen)
                    CurrentSerialPort.Close();
                // If the field was null, the property reads above first built and opened a port,
                // which is then closed and disposed here.
                CurrentSerialPort.Dispose();
                serialPort = null;

                return true;
            }
            catch
            {
                // Any exception, including one from building the port, is dropped without logging
                // and reported as false.
                return false;
            }
        }

        /// <summary>
        /// 得到发出设置背光灯的指令
        /// </summary>
        /// <param name="commandType"></param>
        /// <returns></returns>
        string GetSetLightCommand(string commandType)
        {
            // Builds codes 2 and 76 followed by four slot codes, exactly one of which is 49 while
            // the rest are 48. PRICE marks slot one, TOTAL slot two, RECEIVE slot three and CHANGE
            // slot four. Example: "change" upper-cases to CHANGE and yields 2, 76, 48, 48, 48, 49.
            string Tstream = string.Empty;
            // ToUpper makes matching case-insensitive. A null commandType throws here, and
            // DisplayData's catch turns that into false.
            switch (commandType.ToUpper())
            {
                case "PRICE":
                    Tstream = Share.GetCharByNumber(49) + Share.GetCharByNumber(48) + Share.GetCharByNumber(48) + Share.GetCharByNumber(48);
                    break;
                case "TOTAL":
                    Tstream = Share.GetCharByNumber(48) + Share.GetCharByNumber(49) + Share.GetCharByNumber(48) + Share.GetCharByNumber(48);
                    break;
                case "RECEIVE":
                    Tstream = Share.GetCharByNumber(48) + Share.GetCharByNumber(48) + Share.GetCharByNumber(49) + Share.GetCharByNumber(48);
                    break;
                case "CHANGE":
                    Tstream = Share.GetCharByNumber(48) + Share.GetCharByNumber(48) + Share.GetCharByNumber(48) + Share.GetCharByNumber(49);
                    break;

                // Any other name gets the PRICE pattern, with slot one marked.
                default:
                    Tstream = Share.GetCharByNumber(49) + Share.GetCharByNumber(48) + Share.GetCharByNumber(48) + Share.GetCharByNumber(48);
                    break;
            }

            return Share.GetCharByNumber(2) + Share.GetCharByNumber(76) + Tstream;
            
        }


        /// <summary>
        /// 得到发出发语音的命令
        /// </summary>
        /// <param name="commandType"></param>
        /// <returns></returns>
        string GetSetSpeakCommand(string commandType)
        {
            // Returns an empty string unless both IsCanUseSpeak and IsUseSpeak are true. Otherwise
            // it uses the same four slot codes as the light command, with 49, 49 and then 31, 35
            // put in front. Example: TOTAL with speech enabled gives 31, 35, 49, 49, 48, 49, 48,
            // 48.
            string Tstream = string.Empty;
            if (customerDisplayInfo.IsCanUseSpeak && customerDisplayInfo.IsUseSpeak)
            {
                switch (commandType.ToUpper())
                {
                    case "PRICE":
                        Tstream = Share.GetCharByNumber(49) + Share.GetCharByNumber(48) + Share.GetCharByNumber(48) + Share.GetCharByNumber(48);
                        break;
                    case "TOTAL":
                        Tstream = Share.GetCharByNumber(48) + Share.GetCharByNumber(49) + Share.GetCharByNumber(48) + Share.GetCharByNumber(48);
                        break;
                    case "RECEIVE":
                        Tstream = Share.GetCharByNumber(48) + Share.GetCharByNumber(48) + Share.GetCharByNumber(49) + Share.GetCharByNumber(48);
                        break;
                    case "CHANGE":
                        Tstream = Share.GetCharByNumber(48) + Share.GetCharByNumber(48) + Share.GetCharByNumber(48) + Share.GetCharByNumber(49);
                        break;

                    default:
                        Tstream = Share.GetCharByNumber(49) + Share.GetCharByNumber(48) + Share.GetCharByNumber(48) + Share.GetCharByNumber(48);
                        break;
                }
                // The prefixes are added inner first, so 31, 35 ends up at the very front.
                Tstream = Share.GetCharByNumber(49) + Share.GetCharByNumber(49) + Tstream;
                Tstream = Share.GetCharByNumber(31) + Share.GetCharByNumber(35) + Tstream;
            }
            return Tstream;
        }
      

        /// <summary>
        /// Shows one value. CLEAR only clears the screen. Any other name clears the screen, sends
        /// the GetSetLightCommand codes, and then, for non-empty data, sends codes 27, 81, 65, the
        /// data and code 13 as one line. The finally block closes the port whatever happens, so
        /// each call reopens it.
        /// </summary>
        public bool DisplayData(string data, string displayCommand)
        {
            try
            {
                if (!CurrentSerialPort.IsOpen)
                    CurrentSerialPort.Open();

                // A null displayCommand throws here. The catch logs it and returns false, and
                // finally still closes the port.
                if (displayCommand.ToUpper() == "CLEAR")
                    return Clear();

                // Clear's result is ignored. A failure inside Clear is logged there, and this
                // method carries on.
                Clear();//先清屏

                // Uses the field directly, which the IsOpen check above has already filled through
                // CurrentSerialPort.
                serialPort.WriteLine(GetSetLightCommand(displayCommand));//发出设置背光灯的命令

                // For null or empty data nothing follows the light command, so the screen stays
                // cleared.
                if (!string.IsNullOrEmpty(data))
                     CurrentSerialPort.WriteLine(Share.GetCharByNumber(27) + Share.GetCharByNumber(81) + Share.GetCharByNumber(65) + data + Share.GetCharByNumber(13));

                return true;
            }
            catch (Exception error)
            {
                Share.WriteLog("VFD8C_LED8C", string.Format("DisplayData({0},{1})", data, displayCommand), error);
                return false;
            }
            finally
            {
                // Checks the field rather than the property, so no port is built just to be
                // closed. Afterwards the port stays closed until the next call reopens it.
                if (serialPort != null && serialPort.IsOpen)
                    CurrentSerialPort.Close();
            }

        }

        #endregion

        public CustomerDisplayInfo CustomerDisplayInfo
        {
            get
            {
                // Creates the shared defaults on first read: 2400 baud, one stop bit and 8 data
                // bits. Speech, dynamic price and cash drawer are marked as supported, double-row
                // display is not, and the default display count is 8. Because the field is static,
                // a port name set through Open stays in effect for all instances.
                if (customerDisplayInfo == null)
                {
                    customerDisplayInfo = new CustomerDisplayInfo();
                    customerDisplayInfo.CustomerDisplayType = "VFD8C_LED8C";
                    customerDisplayInfo.CustomerDisplayName = "VFD8C_LED8C 易捷通";
                    customerDisplayInfo.StopBits = StopBits.One;
                    customerDisplayInfo.BaudRate = BOUND_RATE;
                    customerDisplayInfo.DataBits = DATABITS;
                    customerDisplayInfo.IsCanUseSpeak = true;
                    customerDisplayInfo.IsCanDynamicPrice = true;
                    customerDisplayInfo.IsCanOpenCurrencyBox = true;
                    customerDisplayInfo.IsCanDoubleRowDisplay = false;
                    customerDisplayInfo.DefaultDisplayCnt = 8;
                    // Stores one snapshot of the command map; later reads of DisplayCommand return
                    // separate dictionaries.
                    customerDisplayInfo.DisplayCommand = this.DisplayCommand;
                }
                return customerDisplayInfo;
            }
        }
    }
}
