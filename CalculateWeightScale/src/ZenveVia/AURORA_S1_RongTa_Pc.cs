/*
 * Reads a serial scale that sends frames on its own. Open creates the SerialPort once, sets an
 * 11-byte receive threshold and attaches the DataReceived handler, which decodes each frame into
 * WeightOut and the stable, zero and overload flags. GetScaleReturnParams sends nothing and only
 * reports the cached values, so readings depend on the handler having run since Open. SendZero and
 * SendTare write fixed four-byte frames while IsOpened is true.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO.Ports;

using Quanerel.Core;
using System.Threading;


namespace ZenveVia
{
    /// <summary>
    /// 容大 的AURORA_S1_RongTa_PC秤的类
    /// </summary>
    public class AURORA_S1_RongTa_Pc : CalulateWeight
    {
        public static string ScaleNameType = @"容大-AURORA-S1-RongTa-PC秤*AURORA_S1_RongTa_Pc";//秤类型名称

        public static string ScaleTip = "1、端口默认为COM2，可根据情况自行选择\r\n                                            2、波特率：19200\r\n                                            3、数据位：8位\r\n                                            4、停止位：1个\r\n                                            5、奇偶校验：无";

        //初始化参数方法
        public static Dictionary<string, string> defaultArguments()
        {
            // Default settings for the configuration screen, with COM2 at 19200 baud and OddEven
            // "0".
            var arguments = new Dictionary<string, string>();
            arguments.Add("WeighPort", "COM2");
            arguments.Add("BaudRate", "19200");
            arguments.Add("DataLength", "8");
            arguments.Add("StopLength", "1");
            arguments.Add("OddEven", "0");
            return arguments;
        }

        //重写打开端口
        public override void Open()
        {
            try
            {
                // The port and handler are created only once, so reopening after a close reuses
                // the same instance and never attaches the handler twice.
                if (SerialPortCurrentInstance == null)
                {
                    SerialPortCurrentInstance = new SerialPort(PortName, BaudRate, MyParity, DataBits, StopBits);//生成一个串口 停止位默认为1
                    // DataReceived fires once at least 11 bytes are buffered.
                    SerialPortCurrentInstance.ReceivedBytesThreshold = 11;
                    SerialPortCurrentInstance.DataReceived += new SerialDataReceivedEventHandler(SerialPortCurrentInstance_DataReceived);
                }
                if (!SerialPortCurrentInstance.IsOpen)//串口未打开
                {
                    SerialPortCurrentInstance.Open();//串口打开
                    // IsOpened and IsCheck are set only when this call actually opens the port.
                    IsOpened = true;
                    IsCheck = true;
                }

                Log.WriteLog("打开端口,端口状态：" + SerialPortCurrentInstance.IsOpen.ToString(), "");

            }
            catch (Exception ex)
            {
                Log.WriteLog("端口打开异常：" + ex.Message.ToString(), "");

            }
        }
        private void SerialPortCurrentInstance_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            j = 0;
            // Runs on the port's event thread; ReadExisting takes all buffered characters, which
            // may be more or less than one frame.
            string data1 = SerialPortCurrentInstance.ReadExisting();//读取全部字符
            string content_16 = CharTranslateUtil.StringToHex(data1);
            Log.WriteLog("获取值16进制：" + content_16.ToString(), "");
            try
            {
                if (!string.IsNullOrWhiteSpace(content_16))
                {
                    // A frame is accepted only when its hex text starts with "2" and ends with
                    // "D"; anything else is dropped and the cached values stay as they were.
                    if (content_16.Substring(0, 1) == "2" && content_16.Substring(content_16.Length - 1, 1) == "D")//判断开头结尾是否是需要的值
                    {
                        // Twelve hex digits from offset 1 become six bytes decoded as ASCII, and
                        // the point goes after the third character, so decoded text "001234"
                        // becomes "001.234", which is 1.234.
                        string wei_16 = content_16.Substring(1, 12);//提取需要转换的部分
                        byte[] Bytes = new byte[wei_16.Length / 2];
                        for (int i = 0; i < wei_16.Length / 2; i++)
                        {
                            byte value = Convert.ToByte(wei_16.Substring(i * 2, 2), 16);
                            Bytes[i] = value;
                        }
                        string wei_16_ret = System.Text.Encoding.ASCII.GetString(Bytes);//解码ascall数据
                        wei_16_ret = wei_16_ret.Insert(3, ".");//添加小数点

                        WeightOut = Convert.ToDecimal(wei_16_ret);//重量

                        // The status is the two hex digits at offset 15: "13", "1B", "33" or "3B"
                        // mark stable, "43" marks overload, and "1B" or "3B" also mark zero.
                        IsStable = (content_16.Substring(15, 2) == "13" || content_16.Substring(15, 2) == "1B" || content_16.Substring(15, 2) == "33" || content_16.Substring(15, 2) == "3B") ? true : false;//判定动静变量
                        IsOverLoad = content_16.Substring(15, 2) == "43" ? true : false;//判定超载
                        IsZero = (content_16.Substring(15, 2) == "1B" || content_16.Substring(15, 2) == "3B") ? true : false;
                    }
                }
            }
            catch (Exception x)
            {
                // A frame too short for these substrings, or with non-hex or non-numeric content,
                // throws; the handler then sleeps 100 ms before logging.
                Thread.Sleep(100);
                Log.WriteLog("获取值：" + content_16 + "错误：" + x.Message.ToString(), "");
            }
        }

        public override void SendZero()
        {
            // The zero and tare command frames differ only in their second byte.
            byte[] buffer = new byte[] { 0x02, 0x5a, 0x03, 0x0d };
            try
            {
                if (IsOpened)
                {
                    SerialPortCurrentInstance.Write(buffer, 0, buffer.Length);
                }
                // Logged even when the port is closed and nothing was written.
                Log.WriteLog("AURORA_S1_RongTa_Pc：", "清零");
            }
            catch
            {
                string recievebuffer = CharTranslateUtil.BytesToString(buffer);
                Log.WriteLog("AURORA_S1_RongTa_Pc的发送命令状态：", "命令发送失败" + recievebuffer);
            }
        }

        public override void SendTare(string rbuf)
        {
            byte[] buffer = new byte[] { 0x02, 0x54, 0x03, 0x0d };
            try
            {
                if (IsOpened)
                {
                    SerialPortCurrentInstance.Write(buffer, 0, buffer.Length);
                }
                Log.WriteLog("AURORA_S1_RongTa_Pc：", "去皮");
            }
            catch
            {
                string recievebuffer = CharTranslateUtil.BytesToString(buffer);
                Log.WriteLog("AURORA_S1_RongTa_Pc的发送命令状态：", "命令发送失败" + recievebuffer);
            }
        }

        //重写取返回重量信息
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            // Reports the values cached by the DataReceived handler; zero, net, under-load and
            // tare are fixed strings here, so the handler's IsZero is not reported.
            dictParams = new Dictionary<string, string>();

            dictParams.Add("IsStable", IsStable.ToString());
            dictParams.Add("IsZero", "false");
            dictParams.Add("IsSuttle", "false");
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", "false");
            dictParams.Add("Weight", WeightOut.ToString());
            dictParams.Add("TareWeight", "0");
            dictParams.Add("ErrorMessage", MessageOut);
        }
    }
}
