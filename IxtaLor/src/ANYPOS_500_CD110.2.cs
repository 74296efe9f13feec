/*
 * Drives a customer display through the native WinDisplay.dll rather than a .NET SerialPort. Open
 * passes the port name's last character to OpenDComm and, only if that succeeds, runs InitDisplay
 * and sets the dimming. DisplayData maps a command word to a numeric flag and passes the text and
 * flag to DisplayStr, and Close calls CloseDComm. The settings object sits in a static field, so
 * every instance of this class shares one CustomerDisplayInfo, including the PortName that Open
 * writes into it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.IO.Ports;

namespace IxtaLor
{
    /// <summary>
    /// CD-110 帕玛
    /// ver:1.0.1
    /// </summary>
    public class ANYPOS_500_CD110 : IIxtaLor
    {
        #region CustomDisplay 帕玛

        /// <summary>
        /// Static and created lazily by the CustomerDisplayInfo property, so it outlives any single
        /// instance and all instances see the same values.
        /// </summary>
        private static CustomerDisplayInfo customerDisplayInfo;

        [DllImport("WinDisplay.dll")]
        private static extern bool OpenDComm(char nPort, char nParity);

        [DllImport("WinDisplay.dll")]
        private static extern int SendDStr(string pStr, long nLen);

        [DllImport("WinDisplay.dll")]
        private static extern bool CloseDComm();

        [DllImport("WinDisplay.dll")]
        private static extern bool InitDisplay();

        [DllImport("WinDisplay.dll")]
        private static extern bool ClearDisplay();

        [DllImport("WinDisplay.dll")]
        private static extern bool DisplayStr(string pStr, int nLen, int dwFlags);

        [DllImport("WinDisplay.dll")]
        private static extern bool SetDisplayDimming(char nDimming);



        /// <summary>
        /// 用于驱动客显的CommandType和Command为键值对
        /// </summary>
        public static Dictionary<string, string> DisplayCommand
        {
            // A new dictionary is built on every read, so changes a caller makes to a returned
            // copy are lost on the next read. The values are the flags DisplayData passes to
            // DisplayStr.
            get
            {
                var dic = new Dictionary<string, string>();
                dic.Add("CLEAR", "0");
                dic.Add("PRICE", "16");
                dic.Add("TOTAL", "32");
                dic.Add("RECEIVE", "48");
                dic.Add("CHANGE", "64");
                return dic;

            }
        }

        #endregion CustomDisplay 帕玛



        #region IIxtaLor 成员

        /// <summary>
        /// 打开连接
        /// </summary>
        /// <returns>是否成功</returns>
        public bool Open(string portName)
        {
            bool isSuccess = false;
            char cPortName = '1';
            // Only the final character is passed on, so "COM3" gives '3' and "COM12" gives '2'. An
            // empty or null portName throws here, before the try block, so that exception reaches
            // the caller.
            cPortName = Convert.ToChar(portName.Substring(portName.Length - 1));
            // Read through the property so the shared static object is created before use.
            this.CustomerDisplayInfo.PortName = portName;

            try
            {
                // A failure inside the native call, for example the DLL not loading, is logged and
                // leaves isSuccess false.
                isSuccess = OpenDComm(cPortName, '0');
            }
            catch (Exception e)
            {
                Share.WriteLog("AnyPOS_500_CD110", "Open:" + cPortName, e);
            }
            if (isSuccess)
            {
                // Init and dimming run only after a successful open. If either throws, the error
                // is logged but Open still returns true.
                try
                {
                    Init();
                    SetDisplayDimming('7');
                }
                catch (Exception e)
                {
                    Share.WriteLog("AnyPOS_500_CD110", "Init,SetDisplayDimming", e);
                }
            }
            return isSuccess;

        }


        /// <summary>
        /// 显示数据
        /// </summary>
        /// <param name="data"></param>
        /// <param name="commandType"></param>
        /// <returns></returns>
        public bool DisplayData(string data, string commandType)
        {
            try
            {
                bool success = false;
                commandType = commandType.ToUpper();
                long lCmd = 0;
                // Command words are matched after upper-casing, so "total" finds "TOTAL" and flag
                // 32. A word not in the dictionary throws KeyNotFoundException, which the catch
                // below logs.
                long.TryParse(DisplayCommand[commandType], out lCmd);

                // Text longer than ten characters is not sent; "0.00" is shown instead, with the
                // same flag. For example, an 11-character string such as "12345678901" takes this
                // branch.
                if (data.Length > 10)
                {
                    success = DisplayStr("0.00", 4, (int)lCmd);
                }
                else
                {
                    success = DisplayStr(data, data.Length, (int)lCmd);
                }
                return success;
            }
            catch (Exception e)
            {

                Share.WriteLog("AnyPOS_500_CD110", "DisplayData:" + data + "Length:" + data.Length.ToString() + "commandType:" + commandType, e);
                return true;
            }
        }


        /// <summary>
        /// 客显初始化
        /// </summary>
        /// <returns>是否成功</returns>
        public bool Init()
        {
            // The native call is not wrapped here, so its exceptions go to the caller. Open wraps
            // its own call to Init in a handler.
            return InitDisplay();
        }



        /// <summary>
        /// 打开钱箱
        /// </summary>
        /// <returns>未实现</returns>
        public bool OpenCurrencyBox()
        {
            return false;
        }


        /// <summary>
        /// 客显关闭
        /// </summary>
        /// <returns>是否成功</returns>
        public bool Close()
        {

            // Not wrapped in a try, so an exception from the native call reaches the caller.
            bool success = CloseDComm();
            return success;
        }


        /// <summary>
        /// 获取客显可以使用的功能及默认信息
        /// </summary>
        public CustomerDisplayInfo CustomerDisplayInfo
        {
            get
            {
                // Filled once on first read; later reads return the same object, so values set
                // afterwards, such as PortName from Open, persist. The baud rate, stop bits and
                // data bits recorded here are not passed to OpenDComm, which receives only a port
                // character and a parity character.
                if (customerDisplayInfo == null)
                {
                    customerDisplayInfo = new CustomerDisplayInfo();
                    customerDisplayInfo.CustomerDisplayType = "ANYPOS_500_CD110";
                    customerDisplayInfo.CustomerDisplayName = "ANYPOS_500_CD110 中科英泰";
                    customerDisplayInfo.StopBits = StopBits.One;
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

        #endregion
    }
}
