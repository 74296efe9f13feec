/*
 * Reads a scale over a System.IO.Ports SerialPort that pushes reply text, and sends single-letter
 * commands back to it. Open creates the shared SerialPortCurrentInstance once, sets a 22-byte
 * receive threshold and hooks DataReceived, then opens the port and sets IsOpened and IsCheck.
 * Each DataReceived event parses the buffered text into WeightOut and the overload, underload,
 * zero and stable flags. Those members therefore change on the port's event thread rather than in
 * response to a caller. SendZero and SendTare write Z or T followed by CRLF while the port is
 * open.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Threading;


namespace CalculateWeightScale
{
    /// <summary>
    /// 称类实现
    /// </summary>
    public class OHAUS_R2000 : CalulateWeight
    {
        /// <summary>
        /// 电子称ComName设备描述
        /// </summary>
        public static string ScaleNameType = "奥豪斯-R2000-计价秤*OHAUS_R2000";
        /// <summary>
        /// 电子称提示信息
        /// </summary>
        public static string ScaleTip = @"1、端口默认为COM1，可根据情况自行选择
2、波特率：9600
3、数据位：8位
4、停止位：1个
5、奇偶校验：无";
        /// <summary>
        /// 称初始参数
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, string> defaultArguments()
        {
            return new Dictionary<string, string> { { "WeighPort", "COM1" }, { "BaudRate", "9600" }, { "DataLength", "8" }, { "StopLength", "1" }, { "OddEven", "0" } };
        }

        public override void Open()
        {
            try
            {
                if (SerialPortCurrentInstance == null)
                {
                    SerialPortCurrentInstance = new SerialPort(this.PortName, this.BaudRate, this.MyParity, this.DataBits, this.StopBits);
                    // DataReceived waits until 22 bytes are buffered, and the parser reads fixed
                    // columns up to index 18.
                    SerialPortCurrentInstance.ReceivedBytesThreshold = 22;
                    SerialPortCurrentInstance.DataReceived += new SerialDataReceivedEventHandler(SerialPortCurrentInstance_DataReceived);
                }
                // Reopening a closed port reuses the existing instance, so the handler stays
                // attached exactly once.
                if (!SerialPortCurrentInstance.IsOpen)
                {
                    SerialPortCurrentInstance.Open();
                    this.IsOpened = true;
                    this.IsCheck = true;
                }
                Log.WriteLog("打开端口,端口状态：" + SerialPortCurrentInstance.IsOpen.ToString(), "");
            }
            catch (Exception ex)
            {
                Log.WriteLog("端口打开异常：" + ex.Message.ToString(), "");
            }
        }

        private void SerialPortCurrentInstance_DataReceived(Object sender, SerialDataReceivedEventArgs e)
        {
            j = 0;
            string str = SerialPortCurrentInstance.ReadExisting();
            try
            {
                // Error text is checked first. Err 8.3 sets IsOverLoad and Err 8.4 sets
                // IsBelowLoad, and either one clears IsZero and IsStable and leaves WeightOut
                // unchanged.
                IsOverLoad = str.Contains("Err 8.3");
                IsBelowLoad = str.Contains("Err 8.4");
                if (IsOverLoad || IsBelowLoad)
                {
                    IsZero = false;
                    IsStable = false;
                    return;
                }
                // Fixed columns: 0 to 10 hold the weight, 12 to 16 the unit and 18 the stability
                // marker, where a space means stable. Example: a weight field of 1250.0 with unit
                // g is stored as 1.25, while kg readings stay as read. A reply shorter than 19
                // characters throws here and is logged.
                WeightOut = Convert.ToDecimal(str.Substring(0, 11));//重量
                IsStable = str.Substring(18, 1)==" ";//稳定状态  
                IsZero = WeightOut == 0;
                string uom = str.Substring(12, 5).Trim();//单位
                if (uom == "g")
                {
                    WeightOut = WeightOut / 1000;
                }
                
            }
            catch (Exception ex)
            {
                // The 100 ms pause runs on the event thread, before the bad text is logged.
                Thread.Sleep(100);
                Log.WriteLog("获取值：" + str + "错误：" + ex.Message.ToString(), "");
            }
        }  
        
        /// <summary>
        /// 电子秤清零
        /// </summary>
        public override void SendZero()
        {
            string cmd = "Z\r\n";
            try
            {
                // The command is written only when the port is open. If Open never created the
                // port, this access throws and is logged.
                if (SerialPortCurrentInstance.IsOpen == true)
                {
                    SerialPortCurrentInstance.Write(cmd);
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(" OHAUS_R2000", "SendZero 清零：" + ex.ToString());
            }
        }

        /// <summary>
        /// 电子秤去皮
        /// </summary>
        public override void SendTare(string buffer)
        {
            // Same path as SendZero, but with the T command.
            string DuleMsg = "T\r\n";//去皮指令，称皮重指令 
            try
            {
                if (SerialPortCurrentInstance.IsOpen == true)
                {
                    SerialPortCurrentInstance.Write(DuleMsg);
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("OHAUS_R2000", "SendTare 去皮：" + ex.ToString());
            }
        }
    }
}
