/*
 * Reads a scale over a serial port that sends weight frames unprompted. Open creates and opens the
 * SerialPort, and the DataReceived handler turns each received chunk into hex text, then parses
 * weight and status into the inherited WeightOut, IsStable, IsOverLoad and IsZero.
 * GetScaleReturnParams only reports those stored values, so it returns the last frame parsed and
 * never reads the port itself. SendZero and SendTare write fixed four-byte commands while the port
 * is open.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO.Ports;
using System.Threading;

namespace CalculateWeightScale
{
    public class AURORA_S1_RongTa_Pc : CalulateWeight
    {
        public static string ScaleNameType = "厦门容大-AURORA-S1-RongTa-PC秤*AURORA_S1_RongTa_Pc";
        public static string ScaleTip = "1、端口默认为COM2，可根据情况自行选择\r\n                                            2、波特率：19200\r\n                                            3、数据位：8位\r\n                                            4、停止位：1个\r\n                                            5、奇偶校验：无";


        public AURORA_S1_RongTa_Pc()
        { }

        /// <summary>
        /// These are the defaults offered to the user: COM2, 19200 baud, 8 data bits, 1 stop bit,
        /// and OddEven 0 for no parity.
        /// </summary>
        public static Dictionary<string, string> defaultArguments()
        {
            return new Dictionary<string, string>
            {
                {"WeighPort","COM2"},{"BaudRate","19200"},{"DataLength","8"},{"StopLength","1"},{"OddEven","0"}
            };
        }

        public override void Open()
        {
            try
            {
                // The SerialPort and its handler are created only on the first Open, so later
                // changes to PortName or the baud rate are not applied to an existing instance.
                if (this.SerialPortCurrentInstance == null)
                {
                    this.SerialPortCurrentInstance = new SerialPort(PortName, BaudRate, MyParity, DataBits, StopBits);
                    // DataReceived fires only once at least 11 bytes are waiting in the receive
                    // buffer.
                    this.SerialPortCurrentInstance.ReceivedBytesThreshold = 11;
                    this.SerialPortCurrentInstance.DataReceived += new SerialDataReceivedEventHandler(SerialPortCurrentInstance_DataReceived);
                }
                if (!SerialPortCurrentInstance.IsOpen)
                {
                    SerialPortCurrentInstance.Open();
                    // IsOpened and IsCheck are set only when this call actually opens the port; a
                    // failure is logged and leaves both flags as they were.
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



        /// <summary>
        /// SerialPort raises this event on a worker thread, so the inherited fields it writes are
        /// shared with whichever thread calls GetScaleReturnParams.
        /// </summary>
        private void SerialPortCurrentInstance_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            j = 0;
            // ReadExisting takes everything buffered, so one chunk may hold part of a frame or
            // several frames; the check below accepts only chunks whose hex text starts with 2 and
            // ends with D.
            string tembuf16 = CharTranslateUtil.StringToHex(SerialPortCurrentInstance.ReadExisting());
            Log.WriteLog("获取值16进制：" + tembuf16.ToString(), "");
            try
            {
                if (!string.IsNullOrWhiteSpace(tembuf16) && tembuf16.Substring(0, 1) == "2" && tembuf16.Substring(tembuf16.Length - 1, 1) == "D")
                {
                    // Takes the 12 hex characters after the first one, turns each pair into a byte
                    // and reads the bytes as ASCII, then inserts a point after the third
                    // character; for example, the text 001234 becomes 001.234 and WeightOut
                    // becomes 1.234.
                    string backWeight = tembuf16.Substring(1, 12);
                    byte[] bt = new byte[backWeight.Length / 2];
                    for (int i = 0; i < backWeight.Length / 2; i++)
                    {
                        byte t = Convert.ToByte(backWeight.Substring(i * 2, 2), 16);
                        bt[i] = t;
                    }
                    string weight = Encoding.ASCII.GetString(bt);
                    weight = weight.Insert(3, ".");
                    this.WeightOut = Convert.ToDecimal(weight);  //算法:位数
                    // The status is the two hex characters at index 15: 13, 1B, 33 or 3B mean
                    // stable, 43 means overload, and 1B or 3B mean zero.
                    this.IsStable = (tembuf16.Substring(15, 2) == "13" || tembuf16.Substring(15, 2) == "1B" || tembuf16.Substring(15, 2) == "33" || tembuf16.Substring(15, 2) == "3B") ? true : false;  //算法:位数

                    this.IsOverLoad = (tembuf16.Substring(15, 2) == "43") ? true : false;  //算法:位数
                    this.IsZero = (tembuf16.Substring(15, 2) == "1B" || tembuf16.Substring(15, 2) == "3B") ? true : false;  //算法:位数
                }
            }
            catch (Exception ex)
            {
                // A short or malformed chunk makes Substring or a conversion throw; the handler
                // then waits 100 ms, logs the chunk and keeps the previous values.
                System.Threading.Thread.Sleep(100);
                Log.WriteLog("获取值：" + tembuf16 + "错误：" + ex.Message.ToString(), "");
            }

        }

        /// <summary>
        /// The command is written only when IsOpened is true, but the log line is written either
        /// way; if the write throws, the command bytes are logged as hex.
        /// </summary>
        public override void SendZero()
        {
            byte[] send = new byte[] { 0x02, 0x5A, 0x03, 0x0D };
            try
            {
                if (IsOpened)
                {
                    this.SerialPortCurrentInstance.Write(send, 0, send.Length);
                }
                Log.WriteLog("AURORA_S1_RongTa_Pc：", "清零");
            }
            catch
            {
                string hex = CharTranslateUtil.BytesToString(send);
                Log.WriteLog("AURORA_S1_RongTa_Pc的发送命令状态：", "命令发送失败" + hex);
            }
        }

        public override void SendTare(string rbuf)
        {
            byte[] send = new byte[] { 0x02, 0x54, 0x03, 0x0D };
            try
            {
                if (IsOpened)
                {
                    this.SerialPortCurrentInstance.Write(send, 0, send.Length);
                }
                Log.WriteLog("AURORA_S1_RongTa_Pc：", "去皮");
            }
            catch
            {
                string hex = CharTranslateUtil.BytesToString(send);
                Log.WriteLog("AURORA_S1_RongTa_Pc的发送命令状态：", "命令发送失败" + hex);
            }
        }

        /// <summary>
        /// The zero, tare and below-load entries are fixed literals and TareWeight is always 0;
        /// only stability, overload and weight come from the receive handler.
        /// </summary>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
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
