using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Runtime.InteropServices;

namespace IxtaLor
{
    /// <summary>
    ///  客显定义   2015-05-20 
    ///  8D
    ///  唯拓 VF_VFD8CV
    /// </summary>
    public class VF_VFD8CV : IIxtaLor
    {
        /// <summary>
        /// Port is created once and shared by every VF_VFD8CV instance; Open rebuilds it when it is
        /// given another port name.
        /// </summary>
        private static System.IO.Ports.SerialPort serialPort = null;

        /// <summary>
        /// Filled lazily by the CustomerDisplayInfo property; GetCurrentSerialPort reads PortName
        /// from it, so that property must be read before the port is first used.
        /// </summary>
        static CustomerDisplayInfo customerDisplayInfo = null;
        #region DLL引用

        //------------------------客显参数---------------------

        /// <summary>
        /// 波特率
        /// </summary>
        public const int BOUND_RATE = 2400;
        /// <summary>
        /// 停止位
        /// </summary>
        public const StopBits STOPBITS = StopBits.One;
        /// <summary>
        /// 数据位
        /// </summary>
        public const int DATABITS = 8;


        //-------------------------------------DLL 定义----------------------------

        /// <summary>
        /// 打开串口（端口）连接
        /// </summary>
        /// <param name="intPort">端口号 1,2,3</param>
        [DllImport("VFD8C_LED8C.dll", EntryPoint = "VFD8C_LED8C_OpenCom")]
        static extern bool DllOpenCom(int intPort);
        /// <summary>
        /// 关闭串口(端口)连接
        /// </summary>
        [DllImport("VFD8C_LED8C.dll", EntryPoint = "VFD8C_LED8C_CloseCom")]
        static extern bool DllCloseCom();

        /// <summary>
        /// 清屏
        /// </summary>
        [DllImport("VFD8C_LED8C.dll", EntryPoint = "VFD8C_LED8C_Clear")]
        static extern bool DllClear();

        /// <summary>
        /// 清除当前光标所在行的当前光标(CAN)
        /// </summary>
        [DllImport("VFD8C_LED8C.dll", EntryPoint = "VFD8C_LED8C_CAN")]
        static extern bool DllClearCursor();

        /// <summary>
        /// 初始化(重置)
        /// </summary>
        [DllImport("VFD8C_LED8C.dll", EntryPoint = "VFD8C_LED8C_Reset")]
        static extern bool DllReset();

        /// <summary>
        /// 显示数据(最多8个数据)
        /// </summary>
        /// <param name="n"> 8个字符12个数字以内</param>
        [DllImport("VFD8C_LED8C.dll", EntryPoint = "VFD8C_LED8C_DisplayNum")]
        static extern bool DllDisplayNum(string n);

        /// <summary>
        /// 显示灯光     1-灯全亮   0-灯全灭
        /// </summary>
        /// <param name="transType">交易类型 1-PRICE  2-TOTAL  3-RECEIVE 4-CHANGE</param>
        [DllImport("VFD8C_LED8C.dll", EntryPoint = "VFD8C_LED8C_DisplayChar")]
        static extern bool DllDisplayChar(int transType);

        /// <summary>
        /// 显示欢迎你和三行感谢
        /// </summary>
        /// <param name="thanksType">1-左 2-中 3-右</param>
        /// <param name="line">第一行：1 欢迎，2 感谢光顾 ；第二行：1 欢迎，2 再次光临；第三行：1 欢迎，2 下次再来</param>
        [DllImport("VFD8C_LED8C.dll", EntryPoint = "VFD8C_LED8C_DisplayThanksLine")]
        static extern bool DllDisplayThanksLine(int thanksType, int line);

        /// <summary>
        /// 显示货币符号
        /// </summary>
        /// <param name="currency">1：¥  2：R</param>
        [DllImport("VFD8C_LED8C.dll", EntryPoint = "VFD8C_LED8C_DisplayCurrency")]
        static extern bool DllDisplayCurrency(int currency);

        /// <summary>
        /// 显示POS有电/无电状态
        /// </summary>
        /// <param name="iPOS">1：有电  0：无电</param>
        [DllImport("VFD8C_LED8C.dll", EntryPoint = "VFD8C_LED8C_DisplayPOS")]
        static extern bool DllDisplayPOS(int iPOS);

        /// <summary>
        /// 控制报数
        /// </summary>
        /// <param name="iOther">iOther=1 报金额，iOther=2 报余额
        /// iOther=3 报“谢谢乘坐，再次光临”，iOther=4 报“欢迎乘坐，祝你旅途平安”
        /// iOther=5 报“谢谢”，iOther=6 报“欢迎光临，谢谢惠顾”  iOther=7 报“欢迎光临，祝你购物愉快”</param>
        [DllImport("VFD8C_LED8C.dll", EntryPoint = "VFD8C_LED8C_SpeakOther")]
        static extern bool DllSpeakOther(int iOther);

        /// <summary>
        /// 声音开关
        /// </summary>
        /// <param name="n">N=0=开 n=1=关</param>
        /// <param name="m">M=0=开 M=1=关</param>
        /// <param name="k1">欢迎词开关 0=开，1=关</param>
        /// <param name="k2">单据开关 0=开，1=关</param>
        /// <param name="k3">报金额开关 0=开，1=关</param>
        /// <param name="k4">报余额开关 0=开，1=关</param>
        [DllImport("VFD8C_LED8C.dll", EntryPoint = "VFD8C_LED8C_SpeakSetup")]
        static extern bool DllSpeakSetup(int n, int m, int k1, int k2, int k3, int k4);

        /// <summary>
        /// 打开钱箱
        /// </summary>
        [DllImport("VFD8C_LED8C.dll", EntryPoint = "VFD8C_LED8C_OpenBox")]
        static extern bool DllOpeCurrencyBox();

        /// <summary>
        /// 先写数据，再写灯光
        /// </summary>
        [DllImport("VFD8C_LED8C.dll", EntryPoint = "VFD8C_LED8C_DisplayNumChar")]
        static extern bool DllDisplayNumChar(string v, int transType);

        /// <summary>
        /// 先写灯光，再写数据
        /// </summary>
        [DllImport("VFD8C_LED8C.dll", EntryPoint = "VFD8C_LED8C_DisplayCharNum")]
        static extern bool DllDisplayCharNum(int transType, string v);


        /// <summary>
        /// Takes the raw string built by GetSetLightCommand or GetSetSpeakCommand; the wrappers
        /// below send the same bytes over SerialPort instead.
        /// </summary>
        [DllImport("VFD8C_LED8C.dll", EntryPoint = "VFD8C_LED8C_Sendc")]
        static extern bool DllSetLight(string v);

        #endregion

        /// <summary>
        ///  显示/打印命令类型
        /// </summary>
        public Dictionary<string, string> DisplayCommand
        {
            // A new dictionary is built on every read, so changes made by a caller are not kept.
            get
            {
                return new Dictionary<string, string>() { { "CLEAR", "0" }, { "PRICE", "1" }, { "TOTAL", "2" }, { "RECEIVE", "3" }, { "CHANGE", "4" } };
            }
        }

        /// <summary>
        ///  当前发送端口连接
        /// </summary>
        public static SerialPort CurrentSerialPort
        {
            get
            {
                // The port is built on first access and then reused; after Close disposes it the
                // field is cleared, so the next call builds a new one.
                return serialPort ?? (serialPort = GetCurrentSerialPort());
            }
        }
        /// <summary>
        /// 当前发送端口连接
        /// </summary>
        private static SerialPort GetCurrentSerialPort()
        {
            // Also reached only when the field is null, so a second port is never created here.
            if (serialPort == null)
            {
                serialPort = new SerialPort();

                // Any failure while setting or opening the port is swallowed; the object is
                // closed and disposed and null is returned, so the next call tries again.
                try
                {
                    // Throws if CustomerDisplayInfo has not been read yet (customerDisplayInfo is
                    // null); the catch then hands back null. An empty PortName falls
                    // back to COM2.
                    serialPort.PortName = string.IsNullOrEmpty(customerDisplayInfo.PortName) ? "COM2" : customerDisplayInfo.PortName;

                    serialPort.BaudRate = BOUND_RATE;
                    serialPort.StopBits = StopBits.One;
                    serialPort.DataBits = DATABITS;
                    // Parity is left at the SerialPort default (None), unlike the Wincor driver.
                    serialPort.Open();

                }
                catch (Exception)
                {
                    serialPort.Close(); serialPort.Dispose();
                    serialPort = null;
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
                // Open may be reached with a port that DisplayData already closed, so it reopens
                // here.
                if (!CurrentSerialPort.IsOpen)
                {
                    CurrentSerialPort.Open();
                }

                // False only when Open did not throw but the port still reports closed.
                return CurrentSerialPort.IsOpen;
            }
            catch (Exception ex)
            {
                Share.WriteLog("VF_VFD8CV", "Open(" + portName + ")", ex);
                return false;
            }
        }


        /// <summary>
        ///  初始化 VFD8C,LED8C系统参数
        /// </summary>
        public bool Init()
        {
            try
            {
                if (!CurrentSerialPort.IsOpen)
                {
                    CurrentSerialPort.Open();
                }
                // Bytes 27 and 64 are sent as one line; WriteLine adds the port's NewLine after
                // them.
                CurrentSerialPort.WriteLine(Share.GetCharByNumber(27) + Share.GetCharByNumber(64));
                return true;
            }
            catch (Exception ex)
            {
                Share.WriteLog("VF_VFD8CV", "Init()", ex);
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
                if (!CurrentSerialPort.IsOpen)
                {
                    CurrentSerialPort.Open();
                }
                // Byte 12 followed by the NewLine; DisplayData relies on this to blank the screen
                // before each value.
                CurrentSerialPort.WriteLine(Share.GetCharByNumber(12));
                return true;
            }
            catch (Exception ex)
            {
                Share.WriteLog("VF_VFD8CV", "Clear()", ex);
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
                // Bytes 2 and 77 plus NewLine; the same two-byte prefix style as
                // GetSetLightCommand, which uses 2 and 76.
                CurrentSerialPort.WriteLine(Share.GetCharByNumber(2) + Share.GetCharByNumber(77));
                return true;
            }
            catch (Exception ex)
            {
                Share.WriteLog("VF_VFD8CV", "OpenCurrencyBox()", ex);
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
                // Dispose runs even if the port was already closed; the static field is then
                // cleared, so a later Open builds a new port.
                if (CurrentSerialPort.IsOpen)
                {
                    CurrentSerialPort.Close();
                }
                CurrentSerialPort.Dispose();
                serialPort = null;
                return true;
            }
            catch
            {
                return false;
            }
        }


        /* 设置灯光方案---打开为1关闭为0  第一位 PRICE,第二位 TOTAL,第三位 RECEIVE,第四位 CHANGE */
        private string GetSetLightCommand(string commandType)
        {
            // Builds bytes 2, 76 followed by four flag characters, 49 for on and 48 for off, one
            // per lamp in the order PRICE, TOTAL, RECEIVE, CHANGE. Example: TOTAL gives 2, 76, 48,
            // 49, 48, 48.
            string v = string.Empty;

            // Any unknown command, including WELCOME, lights PRICE; a null commandType throws
            // here.
            switch (commandType.ToUpper())
            {
                case "PRICE": v = Share.GetCharByNumber(49) + Share.GetCharByNumber(48) + Share.GetCharByNumber(48) + Share.GetCharByNumber(48); break;
                case "TOTAL": v = Share.GetCharByNumber(48) + Share.GetCharByNumber(49) + Share.GetCharByNumber(48) + Share.GetCharByNumber(48); break;
                case "RECEIVE": v = Share.GetCharByNumber(48) + Share.GetCharByNumber(48) + Share.GetCharByNumber(49) + Share.GetCharByNumber(48); break;
                case "CHANGE": v = Share.GetCharByNumber(48) + Share.GetCharByNumber(48) + Share.GetCharByNumber(48) + Share.GetCharByNumber(49); break;
                default: v = Share.GetCharByNumber(49) + Share.GetCharByNumber(48) + Share.GetCharByNumber(48) + Share.GetCharByNumber(48); break;
            }

            return Share.GetCharByNumber(02) + Share.GetCharByNumber(76) + v;
        }

        private string GetSetSpeakCommand(string commandType)
        {
            // Returns an empty string unless the model can speak and speech is switched on.
            string v = string.Empty;
            if (customerDisplayInfo.IsCanUseSpeak && customerDisplayInfo.IsUseSpeak)
            {
                switch (commandType.ToUpper())
                {
                    case "PRICE": v = Share.GetCharByNumber(49) + Share.GetCharByNumber(48) + Share.GetCharByNumber(48) + Share.GetCharByNumber(48); break;
                    case "TOTAL": v = Share.GetCharByNumber(48) + Share.GetCharByNumber(49) + Share.GetCharByNumber(48) + Share.GetCharByNumber(48); break;
                    case "RECEIVE": v = Share.GetCharByNumber(48) + Share.GetCharByNumber(48) + Share.GetCharByNumber(49) + Share.GetCharByNumber(48); break;
                    case "CHANGE": v = Share.GetCharByNumber(48) + Share.GetCharByNumber(48) + Share.GetCharByNumber(48) + Share.GetCharByNumber(49); break;
                    default: v = Share.GetCharByNumber(49) + Share.GetCharByNumber(48) + Share.GetCharByNumber(48) + Share.GetCharByNumber(48); break;
                }
                // Prefixes 49, 49 and then 31, 35, so the full sequence for PRICE is 31, 35, 49,
                // 49, 49, 48, 48, 48.
                v = Share.GetCharByNumber(49) + Share.GetCharByNumber(49) + v;
                v = Share.GetCharByNumber(31) + Share.GetCharByNumber(35) + v;
            }

            return v;

        }


        /// <summary>
        /// 客显数据
        /// </summary>
        public bool DisplayData(string data, string displayCommand)
        {
            try
            {
                // Every display call opens the port and the finally block closes it again, so the
                // port stays closed between calls.
                if (!CurrentSerialPort.IsOpen)
                {
                    CurrentSerialPort.Open();
                }

                // CLEAR only blanks the screen; no lamp is set and data is ignored.
                if (displayCommand.ToUpper() == "CLEAR")
                {
                    //CLEAR只是清屏命令;不用显示数据。
                    return Clear();
                }

                //显示之前先要清屏
                Clear();

                // Uses the field directly instead of CurrentSerialPort; it is non-null here
                // because CurrentSerialPort was already read above. Lamps are set after Clear so
                // the clear does not wipe them.
                serialPort.WriteLine(GetSetLightCommand(displayCommand));

                //如果data为空则不用显示数据
                if (!string.IsNullOrEmpty(data))
                {
                    // Sends 27, 81, 65, then the amount, then 13. Example: "12.50" gives ESC Q A
                    // 12.50 CR, and WriteLine adds its NewLine after that.
                    CurrentSerialPort.WriteLine(Share.GetCharByNumber(27) + Share.GetCharByNumber(81) + Share.GetCharByNumber(65) + data + Share.GetCharByNumber(13));

                }

                return true;
            }
            catch (Exception ex)
            {
                Share.WriteLog("VF_VFD8CV", "DisplayData(" + data + "," + displayCommand + ")", ex);
                return false;
            }
            finally
            {
                // Runs after the return value is chosen, so a true result still means the port
                // ends up closed.
                if (serialPort != null && serialPort.IsOpen)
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
                // Built once per process and shared by all instances; the capability flags here
                // are fixed per model.
                if (customerDisplayInfo == null)
                {
                    customerDisplayInfo = new CustomerDisplayInfo();
                    customerDisplayInfo.CustomerDisplayType = "VF_VFD8CV";
                    customerDisplayInfo.CustomerDisplayName = "VF_VFD8CV 唯拓";
                    customerDisplayInfo.StopBits = STOPBITS;
                    customerDisplayInfo.BaudRate = BOUND_RATE;
                    customerDisplayInfo.DataBits = DATABITS;
                    customerDisplayInfo.IsCanUseSpeak = true;
                    customerDisplayInfo.IsCanDynamicPrice = true;
                    customerDisplayInfo.IsCanOpenCurrencyBox = true;
                    customerDisplayInfo.IsCanDoubleRowDisplay = false;
                    customerDisplayInfo.DefaultDisplayCnt = 8;
                    customerDisplayInfo.DisplayCommand = DisplayCommand;
                }
                return customerDisplayInfo;
            }
        }
    }
}
