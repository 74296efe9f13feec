/*
 * Drives a price-computing scale over a serial port through the DataReceived event instead of
 * polling. ScaleInit sets the port fields from a positional array. Open builds the SerialPort,
 * sets a 26-byte receive threshold and subscribes the handler before opening the port. The handler
 * runs on the thread SerialPort uses for its events; it parses a read of exactly one frame into
 * WeightOut and the status flags. GetScaleReturnParams only copies those fields into a new
 * dictionary, and the Send methods write command or price frames while IsOpened is true.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Quanerel.Core;
using System.IO.Ports;
using CalculateWeightScale;

namespace ZenveVia
{
    public class VivaScale3111 : CalulateWeight
    {
        public byte[] SaveData = new byte[1];
        /// <summary>
        /// No method in this class changes tareWeight; GetScaleReturnParams reports it as
        /// TareWeight.
        /// </summary>
        public decimal tareWeight = 0;
        public bool IsStable = false;   //电子秤返回数据稳定性
        public bool IsZero = false; //电子秤返回数据是否是0
        public bool IsSuttle = false;   //电子秤返回数据是否是净重
        public bool IsOverLoad = false; //电子秤返回数据是否超量程
        public bool IsBelowLoad = false;    //电子秤返回数据是否低于量程

        /// <summary>
        /// The text after '*' is this class's name.
        /// </summary>
        public static string ScaleNameType = "托利多-VIVA3111-计价秤*VivaScale3111";
        public static string ScaleTip = "1、端口默认为COM1，可根据情况自行选择\r\n2、波特率：9600\r\n3、数据位：7位\r\n4、停止位：1个\r\n5、奇偶校验：奇\r\n注意：打印使用指令打印，可根据情况自行选择";
        public VivaScale3111() { }

        public static Dictionary<string, string> defaultArguments()
        {
            // The values are in key order, not in the positional order ScaleInit expects. Parity
            // code "1" maps to Parity.Odd.
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("WeighPort", "COM1");
            dic.Add("BaudRate", "9600");
            dic.Add("DataLength", "7");
            dic.Add("StopLength", "1");
            dic.Add("OddEven", "1");
            return dic;

        }

        public override void UIControl(Dictionary<string, string> ControlParams)
        {

            // Add throws for a key that already exists, so ControlParams must arrive without these
            // keys. Interval is given as the string "150".
            ControlParams.Add("PanelWeightState", "true");
            ControlParams.Add("PanelWeightData", "true");
            ControlParams.Add("PanelWeightButton", "true");
            ControlParams.Add("lblWeightState", "true");
            ControlParams.Add("plStable", "true");
            ControlParams.Add("lblStable", "true");
            ControlParams.Add("plZero", "true");
            ControlParams.Add("lblZero", "true");
            ControlParams.Add("plSuttle", "true");
            ControlParams.Add("lblSuttle", "true");
            ControlParams.Add("lblScaleWeight", "true");
            ControlParams.Add("lblNumScaleWeight", "true");
            ControlParams.Add("lblTareWeight", "false");
            ControlParams.Add("lblNumTareWeight", "false");
            ControlParams.Add("btnRefWeight", "false");
            ControlParams.Add("SendZero", "true");
            ControlParams.Add("SendTare", "false");
            ControlParams.Add("CleanTare", "false");
            ControlParams.Add("Interval", "150");
        }

        public override void Open()
        {
            try
            {
                // An open instance keeps its port and its single handler. Each Open on a closed
                // instance creates a new SerialPort with its own subscription, and Close never
                // removes the earlier one.
                if (IsOpened)
                {
                    return;
                }
                SerialPortCurrentInstance = new SerialPort(PortName, BaudRate, MyParity, DataBits, StopBits);
                // One frame is 26 bytes long, so with this threshold the event is raised once a
                // whole frame can be waiting.
                SerialPortCurrentInstance.ReceivedBytesThreshold = 26;//缓冲区中的字节数，否则会触发 DataReceived 事件；25或者26个字节触发一次
                SerialPortCurrentInstance.DataReceived += new SerialDataReceivedEventHandler(SerialPortCurrentInstance_DataReceived);

                if (!IsOpened)
                {
                    SerialPortCurrentInstance.Open();
                    IsOpened = SerialPortCurrentInstance.IsOpen;
                }
                // Logs the settings and the real IsOpen state whenever the method gets past the
                // early return.
                Log.WriteLog("VIVA3111", "请求打开端口状态：" + PortName + " " + BaudRate.ToString() + " " + MyParity.ToString() + " " + DataBits.ToString() + " " + StopBits.ToString() + "状态：" + SerialPortCurrentInstance.IsOpen.ToString(), null);
            }
            catch (Exception e)
            {
                // When the constructor or Open throws, IsOpened stays false and the handler stays
                // attached to the port object that did not open.
                Log.WriteLog("VivaScale的打开串口：", IsOpened.ToString() + " 错误:" + e.ToString(), null);
            }
        }

        public override void Close()
        {
            try
            {
                // If Close throws, IsOpened stays true; the catch logs only the flag.
                if (IsOpened)
                {
                    SerialPortCurrentInstance.Close();
                    IsOpened = SerialPortCurrentInstance.IsOpen;
                }
            }
            catch
            {
                Log.WriteLog("VIVA3111的关闭串口：", IsOpened.ToString(), null);
            }
        }

        public override void ScaleInit(string[] comParams)
        {
            // A null array is only logged. The first index then throws into the catch, and the
            // port fields stay unchanged.
            if (comParams == null)
            {
                Log.WriteLog("VIVA3111的ScaleInit：", "初始参数为空", null);
            }
            try
            {
                //设置各个参数，根据我电子秤的设置来做对应
                BaudRate = Convert.ToInt32(comParams[0].ToString());
                // Positions are [0] baud, [1] data bits, [2] port name, [3] stop code and [4]
                // parity code. A conversion failure leaves the fields assigned before it in place.
                DataBits = Convert.ToInt32(comParams[1].ToString());
                PortName = Convert.ToString(comParams[2].ToString());
                string StopBit = Convert.ToString(comParams[3].ToString());
                string Parityu = Convert.ToString(comParams[4].ToString());
                // Codes other than "0" to "3" fall back to StopBits.None.
                switch (StopBit)
                {
                    case "0":
                        StopBits = StopBits.None;
                        break;
                    case "1":
                        StopBits = StopBits.One;
                        break;
                    case "2":
                        StopBits = StopBits.Two;
                        break;
                    case "3":
                        StopBits = StopBits.OnePointFive;
                        break;
                    default:
                        StopBits = StopBits.None;
                        break;
                }
                // The codes "0" to "4" give None, Odd, Even, Mark and Space; anything else gives
                // None.
                switch (Parityu)
                {
                    case "0":
                        MyParity = Parity.None;
                        break;
                    case "1":
                        MyParity = Parity.Odd;
                        break;
                    case "2":
                        MyParity = Parity.Even;
                        break;
                    case "3":
                        MyParity = Parity.Mark;
                        break;
                    case "4":
                        MyParity = Parity.Space;
                        break;
                    default:
                        MyParity = Parity.None;
                        break;
                }
            }
            catch (Exception e)
            {
                Log.WriteLog("VIVA3111", "ScaleInit: " + e.ToString(), null); ;
            }
        }

        //把电子秤全部以秤自己指令控制，先取重在发送数据（随意发送，反正不能读者等电子秤处理完才进行自己的逻辑处理
        public override void SendFirstCommandToScale()
        {
            // This frame is byte for byte the same as the one from SendTareWeightCommandToScale.
            byte[] businessByte = { 0x04, 0x02, 0x31, 0x33, 0x03 };
            SendDataToScale(businessByte);
        }

        public override void SendTareWeightCommandToScale()
        {
            byte[] businessByte = { 0x04, 0x02, 0x31, 0x33, 0x03 };
            SendDataToScale(businessByte);
        }

        public override void SendDataToScale(byte[] buffer)
        {
            try
            {

                // With the port closed, the buffer is dropped without logging. Only exceptions
                // from Write are logged, together with the buffer text.
                if (IsOpened)
                {
                    SerialPortCurrentInstance.Write(buffer, 0, buffer.Length);
                }
            }
            catch
            {
                string temp = CharTranslateUtil.BytesToString(buffer);
                Log.WriteLog("VIVA3111的发送命令状态：", "命令发送失败" + temp, null);
            }
        }
        /// <summary>
        /// 采用事件获取数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SerialPortCurrentInstance_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                
                // The wait lets the rest of the data reach the buffer so that one ReadExisting
                // call returns it. It blocks the event thread, not the thread that calls
                // GetScaleReturnParams.
                Thread.Sleep(50);
                string cls = SerialPortCurrentInstance.ReadExisting();
                Log.WriteLog("获取数据：" + cls, null, null);
                byte[] clWeightByte = CharTranslateUtil.StrToAsciiByte(cls);
                string clWeightByteStr = CharTranslateUtil.BytesToString(clWeightByte);
                // Empty reads leave every field unchanged.
                if (!string.IsNullOrEmpty(cls))
                {
                    //处理数据，去除重量
                    if (clWeightByte[0].ToString() == "2" && clWeightByte[clWeightByte.Length - 1].ToString() == "3")
                    {
                        // A read is parsed only when it is exactly 26 bytes and its first and last
                        // bytes are 2 and 3, compared as decimal strings. If a frame is split
                        // across two events, both parts fail these checks and are dropped.
                        if (clWeightByte.Length == 26)
                        {
                            // The body runs only once: at i = 0 the bound check passes and the
                            // break ends the loop. The weight therefore always comes from offsets
                            // 6 to 10.
                            for (int i = 0; i < clWeightByte.Length; i++)
                            {
                                if ((i + 6) < clWeightByte.Length)
                                {
                                    // The check above already required byte 0 to be 0x02, so this
                                    // assignment leaves the byte unchanged.
                                    clWeightByte[i] = 0x02;//为什么这里取值为什么不从i开始，因为在截取打印指令时，会认为打印指令结束为03
                                    // For example, the characters "00500" at offsets 6 to 10
                                    // become "00.500", which gives a WeightOut of 0.5.
                                    byte[] reByts = new byte[5] { clWeightByte[i + 6], clWeightByte[i + 7], clWeightByte[i + 8], clWeightByte[i + 9], clWeightByte[i + 10] };
                                    string rebytsStr = CharTranslateUtil.AsciiByteToStr(reByts);
                                    string integer = rebytsStr.Substring(0, 2);
                                    string decimals = rebytsStr.Substring(2, 3);
                                    rebytsStr = integer + "." + decimals;
                                    // The markers clear IsStable here, but the stability check
                                    // after the loop runs later and sets it again whenever offset
                                    // 4 is '0' or '1'.
                                    if (rebytsStr.Trim() == "^^.^^^")
                                    {
                                        IsOverLoad = true;
                                        IsStable = false;
                                    }
                                    else
                                    {
                                        IsOverLoad = false;
                                    }
                                    if (rebytsStr.Trim() == "uu.uuu")
                                    {
                                        IsBelowLoad = true;
                                        IsStable = false;
                                    }
                                    else
                                    {
                                        IsBelowLoad = false;
                                    }
                                    // For overload or underload the conversion is skipped, so
                                    // WeightOut keeps the previous weight and IsZero is taken from
                                    // that earlier value.
                                    if (!string.IsNullOrEmpty(rebytsStr) && !IsOverLoad && !IsBelowLoad)
                                    {
                                        WeightOut = Convert.ToDecimal(rebytsStr);
                                    }
                                    if (WeightOut == 0)
                                    {
                                        IsZero = true;
                                    }
                                    else
                                    {
                                        IsZero = false;
                                    }
                                    break;
                                }

                            }
                            //获取稳定性
                            if (cls.Substring(4, 1) == "0")
                                IsStable = true;
                            else if (cls.Substring(4, 1) == "1")
                                IsStable = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {

                // Any exception is logged here, for example a weight that Convert.ToDecimal
                // rejects. Fields assigned before it keep their new values.
                Log.WriteLog("VIVA3111：", "取重异常" + ex.ToString(), null);
            }
        }

        /// <summary>
        /// Reads nothing from the port. It copies fields that the DataReceived handler writes on
        /// another thread, so the values are those of the last parsed frame.
        /// </summary>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            //第一步，是否发送了命令，根据是否收到了数据。取电子秤读的重量
            dictParams = new Dictionary<string, string>();

            //IsSuttle,IsStable,IsZero用于判断显示界面错误信息
            dictParams.Add("IsStable", IsStable.ToString());
            dictParams.Add("IsZero", IsZero.ToString());
            dictParams.Add("IsSuttle", IsSuttle.ToString());
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());
            //用于界面显示载重
            dictParams.Add("Weight", WeightOut.ToString());
            // ErrorMessage comes from the base MessageOut, which no method in this class sets.
            dictParams.Add("TareWeight", tareWeight.ToString());
            dictParams.Add("ErrorMessage", MessageOut);
        }

        public override void SendZero()
        {
            byte[] businessByte = { 0x04, 0x02, 0x31, 0x31, 0x03 };
            SendDataToScale(businessByte);//置零命令0x04:开头；0x31:置零；0x03：结束；当有波特数时，多发送一个前置码波特率
            // The log entry is written even when the port is closed and nothing was sent.
            Log.WriteLog("VIVA3111：", "置零",null);
        }

        public override void SendTare(string rbuf)
        {
            byte[] businessByte = { 0x04, 0x02, 0x31, 0x32, 0x03 };
            SendDataToScale(businessByte);//去皮命令0x04:开头；0x32:去皮；0x03：结束；当有波特数时，多发送一个前置码波特率
            Log.WriteLog("VIVA3111：", "去皮", null);
        }

        public override void SendPriceCommandToScale(string priceParams)
        {
            // A null or empty price gives "000000"; for example, "8" gives "000800".
            if (priceParams == null || priceParams == "") priceParams = "0.0";
            string[] price = priceParams.Split('.');
            // The integer part is padded or cut to four characters, and the fraction to two, so
            // "12345.678" becomes "123467".
            string prefix = price[0].PadLeft(4, '0').Substring(0, 4);
            string suffix = "00";
            if (price.Length == 1)
            {
                suffix = "00";
            }
            else if (price.Length == 2)
            {
                suffix = price[1].ToString().PadRight(2, '0').Substring(0, 2);
            }
            priceParams = prefix + suffix;
            string priceStr = priceParams;
            //对单价进行ASCII码转换，前四位是整数部分，最后两位是小数部分
            int p1 = 0, p2 = 0, p3 = 0, p4 = 0, p5 = 0, p6 = 0;
            // The prefix is always four characters and the suffix always two, so this branch
            // always runs.
            if (priceStr.Length == 6)
            {
                p1 = CharTranslateUtil.NumberAsciiValue(priceStr.Substring(0, 1));
                p2 = CharTranslateUtil.NumberAsciiValue(priceStr.Substring(1, 1));
                p3 = CharTranslateUtil.NumberAsciiValue(priceStr.Substring(2, 1));
                p4 = CharTranslateUtil.NumberAsciiValue(priceStr.Substring(3, 1));
                p5 = CharTranslateUtil.NumberAsciiValue(priceStr.Substring(4, 1));
                p6 = CharTranslateUtil.NumberAsciiValue(priceStr.Substring(5, 1));
            }
            // This pause happens on the caller's thread, before the write.
            Thread.Sleep(50);
            // The six digit values sit between two 0x1B bytes inside the 0x04 0x02 … 0x03
            // envelope. Convert.ToByte throws for a value outside 0 to 255, and nothing in this
            // method catches it.
            byte[] businessByte = { 0x04, 0x02, 0x30, 0x31, 0x1B, Convert.ToByte(p1), Convert.ToByte(p2), Convert.ToByte(p3), Convert.ToByte(p4), Convert.ToByte(p5), Convert.ToByte(p6), 0x1B, 0x03 };
            SendDataToScale(businessByte);
            // Logs the six formatted digits, for example "001250", even when the port is closed.
            Log.WriteLog("VIVA3111：", "发送单价" + priceParams.ToString(), null);
        }
    }
}
