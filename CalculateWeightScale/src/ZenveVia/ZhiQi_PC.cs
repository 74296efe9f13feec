/*
 * Reads a scale over a serial port that Open builds from the inherited PortName, BaudRate,
 * MyParity, DataBits and StopBits, with defaultArguments supplying COM2 at 9600 baud, 8 data bits
 * and 1 stop bit. GetScaleReturnParams sends a request byte, waits, takes whatever text has
 * arrived and hands it to GetWeight. GetWeight checks the frame, turns seven of its bytes into
 * WeightOut and sets IsStable, IsOverLoad and IsZero. SendZero writes a text command and SendTare
 * a byte sequence, both only while IsOpened is true. Open must run first, because
 * GetScaleReturnParams reads SerialPortCurrentInstance without checking IsOpened.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO.Ports;
using System.Threading;
using System.Data;
using System.Data.Sql;
using System.Data.SqlClient;

namespace ZenveVia
{
    /// <summary>
    /// 智崎-PC 2023-01-09
    /// </summary>
    public class ZhiQi_PC : CalulateWeight
    {
        public new static string ScaleNameType = "智崎-PC秤*ZhiQi_PC";
        public new static string ScaleTip = "1、端口默认为COM2，可根据情况自行选择"
            + "\r\n                                            2、波特率：9600"
            + "\r\n                                            3、数据位：8位"
            + "\r\n                                            4、停止位：1个"
            + "\r\n                                            5、奇偶校验：无"
            + "\r\n                                            6、打印选选择驱动打印。";

        public ZhiQi_PC() { }

        /// <summary>
        /// 电子秤的默认：端口等基础配置，
        /// 电子秤接口中标识为基础配置，规范称类型，规范初始化加载界面显示等基础配置默认值
        /// </summary>
        public static Dictionary<string, string> defaultArguments()
        {
            // A new dictionary is built on each call, so callers can change it freely; all values
            // are strings, with OddEven "0" for the no-parity setting given in ScaleTip.
            Dictionary<string, string> parameters = new Dictionary<string, string>();

            parameters.Add("WeighPort", "COM2");        //端口
            parameters.Add("BaudRate", "9600");        //波特率	
            parameters.Add("DataLength", "8");        //数据位
            parameters.Add("StopLength", "1");        //停止位
            parameters.Add("OddEven", "0");            //校验位

            return parameters;
        }

        /// <summary>
        /// 发送命令
        /// </summary>
        /// <param name="buffer"></param>
        public override void SendDataToScale(byte[] buffer)
        {
            try
            {
                // While IsOpened is false the buffer is dropped with no log entry; a failed write
                // is logged, not thrown.
                if (IsOpened)
                {
                    SerialPortCurrentInstance.Write(buffer, 0, buffer.Length);
                }
            }
            catch
            {
                Log.WriteLog("智崎发送命令状态：", "命令发送失败" + buffer?.ToString(), null);
            }
        }

        /// <summary>
        /// Com 开启
        /// </summary>
        public override void Open()
        {
            try
            {
                // A new SerialPort is created only while IsOpened is false, so a second call keeps
                // the open instance.
                if (!IsOpened)
                {
                    SerialPortCurrentInstance = new System.IO.Ports.SerialPort(PortName, BaudRate, MyParity, DataBits, StopBits);
                    SerialPortCurrentInstance.Open();

                    // IsOpened follows the port's real state. If Open throws, this line is skipped
                    // and IsOpened stays false, so the next call builds a fresh port.
                    IsOpened = SerialPortCurrentInstance.IsOpen;
                }

                Log.WriteLog("打开端口,端口状态：" + SerialPortCurrentInstance.IsOpen.ToString(), "", null);
            }
            catch (Exception ex)
            {
                Log.WriteLog("端口打开异常：" + ex.Message.ToString(), "", null);
            }
        }

        /// <summary>
        /// 发送清零命令
        /// </summary>
        public override void SendZero()                      //清零
        {
            try
            {
                if (IsOpened)
                {
                    // ZK\r\n is written as text through the port's encoding; the log line below is
                    // written even when the port is closed and nothing was sent.
                    SerialPortCurrentInstance.Write("ZK\r\n");
                }
                Log.WriteLog("AURORA_S1_RongTa_Pc：", "清零", null);
            }
            catch
            {
                Log.WriteLog("AURORA_S1_RongTa_Pc的发送命令状态：", "命令发送失败ZK", null);
            }
        }

        /// <summary>
        /// 发送去皮命令
        /// </summary>
        /// <param name="rbuf"></param>
        public override void SendTare(string rbuf)
        {
            // Unlike SendZero, the tare command is sent as raw bytes in one write; on failure they
            // are logged in readable form through CharTranslateUtil.BytesToString.
            byte[] data = new byte[5] { 0x3C, 0x3E, 0x54, 0x4B, 0x09 };
            try
            {
                if (IsOpened)
                {
                    SerialPortCurrentInstance.Write(data, 0, data.Length);
                }
                Log.WriteLog("AURORA_S1_RongTa_Pc：", "去皮", null);
            }
            catch
            {
                string strEmustate = CharTranslateUtil.BytesToString(data);

                Log.WriteLog("AURORA_S1_RongTa_Pc的发送命令状态：", "命令发送失败" + strEmustate, null);
            }
        }

        /// <summary>
        /// 二进制解析
        /// </summary>
        /// <param name="resultByte"></param>
        /// <returns></returns>
        private decimal GetWeight(string resultByte)
        {
            Log.WriteLog("获取值：" + resultByte.ToString(), "", null);

            // The rest of the method reads the result of CharTranslateUtil.StringToHex as pairs of
            // hexadecimal digits.
            string strresultByte = CharTranslateUtil.StringToHex(resultByte);

            Log.WriteLog("获取值16进制：" + strresultByte.ToString(), "", null);

            try
            {
                if (!string.IsNullOrWhiteSpace(strresultByte))
                {
                    // Only hex text starting with '1' and ending with '4' is taken as a frame.
                    // Anything else waits 80 ms and leaves WeightOut and the flags from the
                    // previous reading.
                    if (strresultByte.Substring(0, 1) == "1" && strresultByte.Substring(strresultByte.Length - 1, 1) == "4")
                    {
                        //分析数据
                        string scaleNum = strresultByte.Substring(4, 14);
                        // Hex characters 4 to 17 (14 digits) become 7 bytes. Hex text shorter than
                        // 18 characters makes the Substring above throw, which the catch handles.
                        byte[] scaleByte = new byte[scaleNum.Length / 2];

                        Log.WriteLog("重量2：" + scaleNum.ToString(), "", null);

                        for (int i = 0; i < scaleNum.Length / 2; i++)
                        {
                            byte tmp = Convert.ToByte(scaleNum.Substring(i * 2, 2), 16);
                            scaleByte[i] = tmp;
                        }

                        // The 7 bytes are read as ASCII and spaces are removed before parsing, so
                        // bytes that read " 12.500" give "12.500" and a weight of 12.500.
                        string buffStr = System.Text.Encoding.ASCII.GetString(scaleByte); //16进制转成字符串后返回字符串;

                        buffStr = buffStr.Replace(" ", "");

                        Log.WriteLog("重量3：" + buffStr.ToString(), "", null);

                        WeightOut = Convert.ToDecimal(buffStr);

                        // Stability and overload are tested on the raw reply, not on the hex text:
                        // any 'S' sets IsStable and any 'F' sets IsOverLoad.
                        IsStable = resultByte.Contains("S") ? true : false;
                        IsOverLoad = resultByte.Contains("F") ? true : false;

                        // IsZero is set here, but GetScaleReturnParams always reports IsZero as
                        // "false".
                        IsZero = WeightOut == 0 ? true : false;
                    }
                    else
                    {
                        Thread.Sleep(80);
                    }
                }
            }
            catch (Exception ex)
            {
                // On a parse error the method sleeps 100 ms and returns the previous WeightOut,
                // because WeightOut is assigned only after a successful parse.
                Thread.Sleep(100);
                Log.WriteLog("获取值：" + strresultByte + "错误：" + ex.Message.ToString(), "", null);
            }

            return WeightOut;
        }

        /// <summary>
        /// 该方法返回称返回的各种状态
        /// </summary>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            // 0x11 is sent as the weight request. The reply is read 100 ms after it, once the
            // scale has answered.
            byte[] bytesWeight = new byte[] { 0x11 };
            SendDataToScale(bytesWeight);
            Thread.Sleep(100);

            // ReadExisting returns whatever is buffered without waiting, so a reply that has only
            // partly arrived still reaches GetWeight and must pass its frame check.
            string resultByte = SerialPortCurrentInstance.ReadExisting();
            if (!string.IsNullOrWhiteSpace(resultByte))
            {
                WeightOut = GetWeight(resultByte);
            }
            else
            {
                // With no reply, the previous WeightOut and flags are reported again.
                Thread.Sleep(50);
            }

            dictParams = new Dictionary<string, string>();
            dictParams.Add("IsStable", IsStable.ToString());
            dictParams.Add("IsZero", "false");
            dictParams.Add("IsSuttle", "false");
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", "false");
            // Weight uses WeightOut.ToString() with no fixed format, so its decimal places follow
            // the parsed text; IsZero, IsSuttle and IsBelowLoad are fixed at "false" and
            // TareWeight at "0".
            dictParams.Add("Weight", WeightOut.ToString());
            dictParams.Add("TareWeight", "0");
            dictParams.Add("ErrorMessage", MessageOut);
        }
    }
}
