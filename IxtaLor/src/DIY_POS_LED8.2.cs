/*
 * Drives an LED customer display through the native API_COM.DLL, sending strings with com_send
 * instead of using SerialPort. Open turns the port name into a number for com_init at 2400 baud;
 * Close calls com_rest, and Init calls com_rest and then reopens. DisplayData has two formats,
 * chosen by CustomerDisplayInfo.DefaultDisplayCnt. At 8 it sends a clear, a status code taken from
 * DisplayCommand, and the framed data, with Share.Delay(50) between sends. Otherwise it sends a
 * fixed-width field built with Share.GetFill and appends a two-code pair that differs for TOTAL.
 * Unlike the other drivers, the settings object is an instance field, so each instance has its
 * own.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.IO.Ports;
using System.Text.RegularExpressions;

namespace IxtaLor
{
    /// <summary>
    /// DIY_POS_LED8 若友POS
    /// ver:1.0.1
    /// </summary>
    public class DIY_POS_LED8 : IIxtaLor
    {
        /// <summary>
        /// Used both by com_init in Open and as BaudRate in the info object.
        /// </summary>
        public const int BOUND_RATE = 2400;

        public const StopBits STOPBITS = StopBits.One;

        public const int DATABITS = 8;

        /// <summary>
        /// 客显信息
        /// </summary>
        private CustomerDisplayInfo customerDisplayInfo;


        /// <summary>
        /// 用于驱动客显的CommandType和Command为键值对
        /// </summary>
        public static Dictionary<string, string> DisplayCommand
        {
            // Rebuilt on every read. The copy stored in CustomerDisplayInfo is the one DisplayData
            // looks up; for example, "TOTAL" gives "2".
            get
            {
                var dic = new Dictionary<string, string>();
                dic.Add("CLEAR", "0");
                dic.Add("PRICE", "1");
                dic.Add("TOTAL", "2");
                dic.Add("RECEIVE", "3");
                dic.Add("CHANGE", "4");
                return dic;

            }
        }
        // API_COM.DLL 第三方提供
        [DllImport("API_COM.DLL")]
        private static extern bool com_init(int com, int baud);

        [DllImport("API_COM.DLL")]
        private static extern bool com_send(string data, int length);

        [DllImport("API_COM.DLL")]
        private static extern bool com_rest();

        #region IIxtaLor 成员

        /// <summary>
        /// 打开连接
        /// </summary>
        /// <param name="portName">COM口</param>
        /// <returns>是否成功</returns>
        public bool Open(string portName)
        {
            Share.WriteLog("DIY_POS_LED8", "Open Begin", null);
            int com = 1;
            // The trailing digits of the name are used, so "COM12" gives 12; if there are none
            // TryParse sets com to 0, not 1.
            int.TryParse(Regex.Match(portName, @"\d+$").Value, out com);
            Share.WriteLog("DIY_POS_LED8", "Open End", null);
            // The result of com_init is returned as is. Open does not store the port name, so Init
            // relies on CustomerDisplayInfo.PortName having been set by the caller.
            return DIY_POS_LED8.com_init(com, BOUND_RATE);
        }


        /// <summary>
        /// 显示内容
        /// </summary>
        /// <param name="data">数据</param>
        /// <param name="commandType">显示状态PRICE，TOTAL，RECEIVE，CHANGE，WELCOME</param>
        /// <returns></returns>
        public bool DisplayData(string data, string commandType)
        {
            try
            {
                Share.WriteLog("DIY_POS_LED8", "DisplayData Begin", null);
                commandType = commandType.ToUpper();
                String showMsg = String.Format("data:{0};commandType:{1}", data, commandType);
                Share.WriteLog("DIY_POS_LED8", showMsg, null);
                string lastData = string.Empty;
                // 12 whenever DefaultDisplayCnt is anything other than 8. The getter sets 8, so
                // the wide format applies only after a caller changes the value on this instance.
                int recCount = this.CustomerDisplayInfo.DefaultDisplayCnt == 8 ?
                    this.CustomerDisplayInfo.DefaultDisplayCnt : 12;

                //切换状态
                if (this.CustomerDisplayInfo.DefaultDisplayCnt == 8)
                {
                    //先清屏
                    DIY_POS_LED8.com_send("~h0C", 1);
                    // Every send in this branch is followed by Share.Delay(50) before the next
                    // one.
                    Share.Delay(50);
                    // The status sequence is two codes followed by the DisplayCommand value as
                    // text; for example, PRICE appends "1". A word not in the dictionary, such as
                    // WELCOME, throws KeyNotFoundException, which is logged and rethrown.
                    lastData = Share.GetCharByNumber(27) // +cmd nl ch+
                            + Share.GetCharByNumber(115) + this.CustomerDisplayInfo.DisplayCommand[commandType].ToString();
                    string msg = string.Format("com_send lastData:{0}", lastData);
                    Share.WriteLog("DIY_POS_LED8", msg, null);
                    DIY_POS_LED8.com_send(lastData, lastData.Length);
                    Share.Delay(50);
                    // Blank or all-space data is shown as "0.00"; any other data is sent
                    // untrimmed.
                    data = data.Trim().Length == 0 ? "0.00" : data;
                    // The data is sent preceded by codes 27, 81, 65 and followed by 13.
                    lastData = Share.GetCharByNumber(27) // +cmd nl ch+
                              + Share.GetCharByNumber(81) // +qt nl ch+
                              + Share.GetCharByNumber(65) // +A   + 
                              + data
                              + Share.GetCharByNumber(13);
                    string msg1 = string.Format("com_send lastData:{0}", lastData);
                    Share.WriteLog("DIY_POS_LED8", msg1, null);
                    DIY_POS_LED8.com_send(lastData, lastData.Length);
                    Share.Delay(50);
                }
                else
                {
                    // Only this branch trims the data before formatting it.
                    lastData = data.Trim();
                    if (lastData.Length == 0)
                    {
                        //全为空格
                        lastData = Share.GetFill(':'.ToString(), recCount);
                        // Blank data becomes a field of recCount fill characters followed by
                        // 0xFF,1 for TOTAL or 1,0xFF for every other type. A failed send throws.
                        lastData = lastData + (commandType == "TOTAL" ? Share.GetCharByNumber(0XFF) + Share.GetCharByNumber(1) : Share.GetCharByNumber(1) + Share.GetCharByNumber(0XFF));
                        string msg1 = string.Format("com_send GetFill:{0}", lastData);
                        Share.WriteLog("DIY_POS_LED8", msg1, null);
                        if (!DIY_POS_LED8.com_send(lastData, lastData.Length))
                        {
                            throw new Exception("客显数据传送错误，建议重新启动。");
                        }
                    }
                    else
                    {
                        //对数据进行处理，小数点应该显示在当前字符串最后一位的左边一位，及整数应该往右偏移
                        int index = lastData.IndexOf(".");
                        //若存在
                        if (index > 0)
                        {
                            // The digit before the dot is replaced by its code raised by recCount-1,
                            // which shows it with the dot, and the dot itself is dropped.
                            lastData = lastData.Substring(0, index - 1)
                                + Share.GetCharByNumber(Convert.ToInt32(Share.GetASCII(lastData.Substring(index - 1, 1))) + (recCount - 1))
                                + lastData.Substring(index + 1);
                        }
                        // Adding the fill in front and then dropping lastData.Length characters
                        // from the start keeps the last fill-length characters, so the text is
                        // right-aligned. For example, "12.5" is three characters after the dot
                        // step, so with a 12-character fill, 9 fill characters precede it. Text
                        // longer than the fill loses its leading characters, and a leading dot
                        // (index 0) is not folded in.
                        lastData = (Share.GetFill(Share.GetCharByNumber(0x3a), recCount) + lastData).Substring(lastData.Length);
                        // TOTAL ends with 0xFF,1; every other type ends with 1,0xFF.
                        if (commandType == "TOTAL")
                        {
                            lastData = lastData + Share.GetCharByNumber(0XFF) + Share.GetCharByNumber(1);
                        }
                        else
                        {
                            lastData = lastData + Share.GetCharByNumber(1) + Share.GetCharByNumber(0XFF);
                        }
                        string msg1 = string.Format("commandType:{0} lastData:{1}", commandType, lastData);
                        Share.WriteLog("DIY_POS_LED8", msg1, null);
                        Share.Delay(50);
                        // Sends the string's real length; a failed send throws so the caller sees
                        // it.
                        if (!DIY_POS_LED8.com_send(lastData, lastData.Length))
                        {
                            Share.WriteLog("DIY_POS_LED8  客显数据传送错误", "IsDisplayData(string data, string commandType)", null);
                            throw new Exception("客显数据传送错误，建议重新启动。");
                        }
                    }
                }
                Share.WriteLog("DIY_POS_LED8", "DisplayData End", null);
                return true;
            }
            catch (Exception e)
            {
                Share.WriteLog("DIY_POS_LED8", "IsDisplayData(string data, string commandType)", e);
                // Every failure, including the send errors thrown above, is logged and rethrown.
                // DisplayData therefore either returns true or throws; it never returns false.
                throw e;
            }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <returns>是否成功</returns>
        public bool Init()
        {
            // com_rest runs first, and if it returns false, Open is not called. Otherwise the port
            // is reopened using CustomerDisplayInfo.PortName.
            return com_rest() && Open(this.CustomerDisplayInfo.PortName);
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
        /// 关闭
        /// </summary>
        /// <returns>是否成功</returns>
        public bool Close()
        {
            Share.WriteLog("DIY_POS_LED8", "Close Begin", null);
            // Only resets through com_rest; no port name or other state is cleared.
            return com_rest();
        }


        /// <summary>
        /// 类型描述
        /// </summary>
        public CustomerDisplayInfo CustomerDisplayInfo
        {
            get
            {
                // Created per instance, so each instance keeps its own settings.
                if (customerDisplayInfo == null)
                {
                    customerDisplayInfo = new CustomerDisplayInfo();
                    customerDisplayInfo.CustomerDisplayType = "DIY_POS_LED8";
                    customerDisplayInfo.CustomerDisplayName = "DIY_POS_LED8";
                    customerDisplayInfo.StopBits = StopBits.One;
                    customerDisplayInfo.BaudRate = DIY_POS_LED8.BOUND_RATE;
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
