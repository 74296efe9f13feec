/*
 * Drives a customer display through the native WinDisplay.dll functions instead of a managed
 * serial port. Open takes the trailing digits of the port name and passes them to OpenDComm as a
 * number. It also stores the name in the CustomerDisplayInfo object and, if the open succeeds,
 * runs InitDisplay and sets the dimming. DisplayData turns a command name into a numeric mode and
 * calls DisplayStr with it. The CustomerDisplayInfo object is kept in a static field, so every
 * instance of this class reads and writes the same settings.
 */
namespace IxtaLor
{
    using System;
    using System.Collections.Generic;
    using System.IO.Ports;
    using System.Runtime.InteropServices;

    /// <summary>
    /// 中科英泰 模拟LPOS
    /// </summary>
    public class ANYPOS_500_CD110 : IIxtaLor
    {
        /// <summary>
        /// 客显信息
        /// </summary>
        private static CustomerDisplayInfo customerDisplayInfo;
        /// <summary>
        /// These native functions take a port number, not a name, and return their success as a
        /// bool; all use the stdcall convention.
        /// </summary>
        [DllImport("WinDisplay.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern bool OpenDComm(int nPort, int nParity);

        [DllImport("WinDisplay.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern int SendDStr(string pStr, long nLen);

        [DllImport("WinDisplay.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern bool CloseDComm();

        [DllImport("WinDisplay.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern bool InitDisplay();

        [DllImport("WinDisplay.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern bool ClearDisplay();

        [DllImport("WinDisplay.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern bool DisplayStr(string pStr, int nLen, int dwFlags);

        [DllImport("WinDisplay.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern bool SetDisplayDimming(char nDimming);

        /// <summary>
        /// 显示类型
        /// </summary>
        public static Dictionary<string, string> DisplayCommand
        {
            get
            {
                // A new dictionary is built on each read, so a caller can change its copy without
                // affecting later reads. The values are the dwFlags modes passed to DisplayStr;
                // for example, TOTAL gives 32.
                return new Dictionary<string, string>
                {
                    { "CLEAR", "0" },
                    { "PRICE", "16" },
                    { "TOTAL", "32" },
                    { "RECEIVE", "48" },
                    { "CHANGE", "64" }
                };
            }
        }

        /// <summary>
        /// 打开串口
        /// </summary>
        /// <param name="portName">串口名称,如:COM1 </param>
        /// <returns>是否成功打开串口</returns>
        public bool Open(string portName)
        {
            bool result = false;
            int nPo = 1; // 上层传进的串口名称
            // The trailing digits of the name are used: "COM3" gives 3, and "COM12" gives 12. A
            // name ending in a non-digit throws FormatException here, outside the try below.
            nPo = Convert.ToInt32(portName.Substring(portName.TrimEnd("0123456789".ToCharArray()).Length));

            // Read through the property so the static field is created before use.
            this.CustomerDisplayInfo.PortName = portName;

            try
            {
                // The parity argument is always 0. A native failure shows up as false, and a
                // thrown exception is logged and also leaves result false.
                result = OpenDComm(nPo, 0);
            }
            catch (Exception ex)
            {
                Share.WriteLog("AnyPOS_500_CD110", "Open:" + nPo.ToString(), ex);
            }

            // Init and the dimming call run only after the port has opened. If they fail, the
            // failure is logged but the returned result does not change.
            if (result)
            {
                try
                {
                    Init();
                    SetDisplayDimming('7');
                }
                catch (Exception ex)
                {
                    Share.WriteLog("AnyPOS_500_CD110", "Init,SetDisplayDimming", ex);
                }
            }

            return result;
        }

        /// <summary>
        /// 显示数据
        /// </summary>
        /// <param name="data">要显示的数据串</param>
        /// <param name="commandType">发送命令的类型</param>
        /// <returns>是否显示成功</returns>
        public bool DisplayData(string data, string commandType)
        {
            try
            {
                bool result = false;
                // Command names are matched in upper case, so "price" and "PRICE" select the same
                // mode.
                commandType = commandType.ToUpper();
                long dwMode = 0;
                // A name that is not in the table makes the indexer throw KeyNotFoundException,
                // which is handled by the catch below. If the value is not numeric, TryParse
                // leaves 0. Example: "CHANGE" gives 64.
                long.TryParse(DisplayCommand[commandType], out dwMode);

                // Data of up to 10 characters is sent as given. Longer data, such as the
                // 12-character "123456789012", is replaced by "0.00" with length 4, using the same
                // mode.
                if (data.Length <= 10)
                {
                    result = DisplayStr(data, data.Length, (int)dwMode);
                }
                else
                {
                    result = DisplayStr("0.00", 4, (int)dwMode);
                }

                return result;
            }
            catch (Exception ex)
            {
                Share.WriteLog("AnyPOS_500_CD110", "DisplayData:" + data + "Length:" + data.Length.ToString() + "commandType:" + commandType, ex);
            }

            // This line is reached only after a logged exception, and the method then returns
            // true.
            return true;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <returns>初始化是否成功</returns>
        public bool Init()
        {
            // Forwards to the native InitDisplay. Open also calls this after a successful open.
            return InitDisplay();
        }

        /// <summary>
        /// 打开钱箱
        /// </summary>
        /// <returns>是否成功</returns>
        public bool OpenCurrencyBox()
        {
            return false;
        }

        /// <summary>
        /// 关闭客显
        /// </summary>
        /// <returns>是否成功</returns>
        public bool Close()
        {
            return CloseDComm();
        }

        /// <summary>
        /// 客显信息
        /// </summary>
        public CustomerDisplayInfo CustomerDisplayInfo
        {
            get
            {
                // Built on the first read and then shared through the static field. Open sets
                // PortName on this same object.
                if (customerDisplayInfo == null)
                {
                    customerDisplayInfo = new CustomerDisplayInfo();
                    customerDisplayInfo.CustomerDisplayType = "ANYPOS_500_CD110";
                    customerDisplayInfo.CustomerDisplayName = "ANYPOS_500_CD110 中科英泰";
                    customerDisplayInfo.StopBits = System.IO.Ports.StopBits.One;
                    customerDisplayInfo.BaudRate = 2400;
                    customerDisplayInfo.DataBits = 8;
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
    }
}
