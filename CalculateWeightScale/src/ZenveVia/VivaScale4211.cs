/*
 * Drives a price-computing scale over a serial port through the DataReceived event. ScaleInit sets
 * the port fields from a positional array, and Open builds the SerialPort with an 18-byte receive
 * threshold and subscribes the handler. After a short wait, the handler reads what is buffered and
 * parses any read of at least 26 bytes that begins with byte 2 and ends with byte 3. It takes the
 * weight and stability from the start of that read and stores them in WeightOut and the flags.
 * GetScaleReturnParams copies those fields into a new dictionary, and the Send methods write
 * command or price frames while IsOpened is true.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Quanerel.Core;
using System.IO.Ports;

namespace ZenveVia
{
    public class VivaScale4211 : CalulateWeight
    {
        public byte[] SaveData = new byte[1];
        /// <summary>
        /// No method in this class changes tareWeight; it is reported as TareWeight.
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
        public static string ScaleNameType = "托利多-VIVA4211定制版-计价秤*VivaScale4211";
        public static string ScaleTip = "1、端口默认为COM1，可根据情况自行选择\r\n2、波特率：9600\r\n3、数据位：7位\r\n4、停止位：1个\r\n5、奇偶校验：奇\r\n注意：打印使用指令打印，可根据情况自行选择";
        public VivaScale4211() { }

        /// <summary>
        /// "OddEven" "1" maps to Parity.Odd, as the tip says.
        /// </summary>
        public static Dictionary<string, string> defaultArguments()
        {
            // The values are in key order, while ScaleInit reads baud, data bits, port, stop code
            // and parity code by position.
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

            // Add throws for a key that is already present, so ControlParams must not yet contain
            // these keys. Interval is passed as the string "150".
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
                // An open instance keeps its port and handler. Close never removes the handler
                // from the closed port.
                if (IsOpened) return;
                SerialPortCurrentInstance = new SerialPort(PortName, BaudRate, MyParity, DataBits, StopBits);
                // Eighteen bytes is fewer than the 26 the handler needs, so it is the 50 ms wait
                // in the handler that normally lets a whole frame be read in one call.
                SerialPortCurrentInstance.ReceivedBytesThreshold = 18;//缓冲区中的字节数，否则会触发 DataReceived 事件；18个字节触发一次
                // A new subscription is attached to the new port on every Open made while closed.
                SerialPortCurrentInstance.DataReceived += new SerialDataReceivedEventHandler(SerialPortCurrentInstance_DataReceived);

                if (!IsOpened)
                {
                    SerialPortCurrentInstance.Open();
                    IsOpened = SerialPortCurrentInstance.IsOpen;
                }
                // Logs the settings and the real IsOpen state on each call that gets past the
                // early return.
                Log.WriteLog("VivaScale", "请求打开端口状态：" + PortName + " " + BaudRate.ToString() + " " + MyParity.ToString() + " " + DataBits.ToString() + " " + StopBits.ToString() + "状态：" + SerialPortCurrentInstance.IsOpen.ToString(), null);
            }
            catch (Exception e)
            {
                // When the constructor or Open throws, IsOpened stays false and the handler
                // remains attached to the port object that did not open.
                Log.WriteLog("VivaScale的打开串口：", IsOpened.ToString() + " 错误:" + e.ToString(), null);
            }
        }

        public override void Close()
        {
            try
            {
                // If Close throws, IsOpened stays true and only the flag is logged.
                if (IsOpened)
                {
                    SerialPortCurrentInstance.Close();
                    IsOpened = SerialPortCurrentInstance.IsOpen;
                }
            }
            catch
            {
                Log.WriteLog("VivaScale的关闭串口：", IsOpened.ToString(), null);
            }
        }

        public override void ScaleInit(string[] comParams)
        {
            // A null array is only logged. The first index then throws into the catch, and the
            // port fields keep their old values.
            if (comParams == null)
            {
                Log.WriteLog("VivaScale的ScaleInit：", "初始参数为空", null);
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
                Log.WriteLog("VivaScale", "ScaleInit: " + e.ToString(), null); ;
            }
        }

        //把电子秤全部以秤自己指令控制，先取重在发送数据（随意发送，反正不能读者等电子秤处理完才进行自己的逻辑处理
        public override void SendFirstCommandToScale()
        {
            // The same frame as SendTareWeightCommandToScale sends.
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
                Log.WriteLog("VivaScale的发送命令状态：", "命令发送失败" + temp, null);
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
               
                // The event can fire after only 18 bytes, so this wait on the event thread gives
                // the rest of the frame time to arrive before ReadExisting.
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
                        // A read longer than one frame is accepted as long as it starts with 2 and
                        // ends with 3. For example, a 52-byte read holding two frames reports the
                        // first frame's weight and stability, because offsets 6 to 10 and 4 are
                        // counted from the start. Reads shorter than 26 bytes are dropped.
                        if (clWeightByte.Length >= 26)
                        {
                            // The body runs only once, at i = 0, and the break ends the loop, so
                            // the weight always comes from offsets 6 to 10.
                            for (int i = 0; i < clWeightByte.Length; i++)
                            {
                                if ((i + 6) < clWeightByte.Length)
                                {
                                    // Byte 0 was already checked to be 0x02, so this assignment
                                    // leaves it unchanged.
                                    clWeightByte[i] = 0x02;//为什么这里取值为什么不从i开始，因为在截取打印指令时，会认为打印指令结束为03
                                    // For example, the characters "01500" become "01.500", which
                                    // gives a WeightOut of 1.5.
                                    byte[] reByts = new byte[5] { clWeightByte[i + 6], clWeightByte[i + 7], clWeightByte[i + 8], clWeightByte[i + 9], clWeightByte[i + 10] };
                                    string rebytsStr = CharTranslateUtil.AsciiByteToStr(reByts);
                                    string integer = rebytsStr.Substring(0, 2);
                                    string decimals = rebytsStr.Substring(2, 3);
                                    rebytsStr = integer + "." + decimals;
                                    // The markers clear IsStable, but the stability check after
                                    // the loop runs later and sets it again from offset 4 when
                                    // that character is '0' or '1'.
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
                                    // For overload or underload, WeightOut keeps the previous
                                    // weight, and IsZero below is computed from that earlier
                                    // value.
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

                // Any exception is logged here, for example a weight Convert.ToDecimal rejects.
                // Fields assigned before it keep their new values.
                Log.WriteLog("VivaScale：", "取重异常" + ex.ToString(), null);
            }
        }

        /// <summary>
        /// Reads nothing from the port. It copies fields that the handler writes on the event
        /// thread, so the results describe the last parsed read.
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
            // The log entry is written whether or not the port was open.
            Log.WriteLog("VivaScale：", "置零",null);
        }

        public override void SendTare(string rbuf)
        {
            byte[] businessByte = { 0x04, 0x02, 0x31, 0x32, 0x03 };
            SendDataToScale(businessByte);//去皮命令0x04:开头；0x32:去皮；0x03：结束；当有波特数时，多发送一个前置码波特率
            // Also logged when the closed port dropped the frame; rbuf is not read.
            Log.WriteLog("VivaScale：", "去皮", null);
        }
        public override void SendPriceCommandToScale(string priceParams)
        {
            // A null or empty price gives "000000"; for example, "12.5" gives "001250".
            if (priceParams == null || priceParams == "") priceParams = "0.0";
            string[] price = priceParams.Split('.');
            // Only the first four characters of the padded integer part are kept, so "12345"
            // becomes "1234".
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
            // The prefix and suffix are always four and two characters, so this branch always
            // runs.
            if (priceStr.Length == 6)
            {
                p1 = CharTranslateUtil.NumberAsciiValue(priceStr.Substring(0, 1));
                p2 = CharTranslateUtil.NumberAsciiValue(priceStr.Substring(1, 1));
                p3 = CharTranslateUtil.NumberAsciiValue(priceStr.Substring(2, 1));
                p4 = CharTranslateUtil.NumberAsciiValue(priceStr.Substring(3, 1));
                p5 = CharTranslateUtil.NumberAsciiValue(priceStr.Substring(4, 1));
                p6 = CharTranslateUtil.NumberAsciiValue(priceStr.Substring(5, 1));
            }
            // This pause happens on the caller's thread before the write.
            Thread.Sleep(50);
            // The six digit values sit between two 0x1B bytes inside the 0x04 0x02 … 0x03
            // envelope. Convert.ToByte throws for a value outside 0 to 255, and nothing in this
            // method catches it.
            byte[] businessByte = { 0x04, 0x02, 0x30, 0x31, 0x1B, Convert.ToByte(p1), Convert.ToByte(p2), Convert.ToByte(p3), Convert.ToByte(p4), Convert.ToByte(p5), Convert.ToByte(p6), 0x1B, 0x03 };
            SendDataToScale(businessByte);
            // Logs the six formatted digits even when the port is closed and nothing was sent.
            Log.WriteLog("VivaScale：", "发送单价" + priceParams.ToString(), null);
        }
    }
}
