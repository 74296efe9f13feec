/*
 * Drives a price-computing scale over a serial port by polling. ScaleInit turns a positional
 * string array into port settings, Open builds and opens the SerialPort from them, and the Send
 * methods write fixed command frames or a six-digit price frame, but only while IsOpened is true.
 * GetScaleReturnParams reads whatever is buffered and passes it to GetWeight. GetWeight joins
 * those bytes with the ones carried over in SaveData, takes the newest 26-byte frame running from
 * 0x02 to 0x03, and updates the instance flags and the weight. When a read holds no complete
 * frame, Weight is reported as 0 while the flags keep their values from the last parsed frame.
 */
using System;
using System.Collections.Generic;
using Quanerel.Core;
using System.IO.Ports;

namespace ZenveVia
{
    public class VivaScale : CalulateWeight
    {
        /// <summary>
        /// Holds the bytes left over from earlier reads; GetWeight puts them in front of the next
        /// read. It starts as one zero byte, which comes before the first read's data and matches
        /// neither frame marker.
        /// </summary>
        public byte[] SaveData = new byte[1];
        /// <summary>
        /// Reported as TareWeight by GetScaleReturnParams. No method in this class changes it from
        /// 0.
        /// </summary>
        public decimal tareWeight = 0;
        public bool IsStable = false;   //电子秤返回数据稳定性
        public bool IsZero = false; //电子秤返回数据是否是0
        public bool IsSuttle = false;   //电子秤返回数据是否是净重
        /// <summary>
        /// IsOverLoad and IsBelowLoad are recomputed for each parsed frame from marker patterns in
        /// its weight characters.
        /// </summary>
        public bool IsOverLoad = false; //电子秤返回数据是否超量程
        public bool IsBelowLoad = false;    //电子秤返回数据是否低于量程

        /// <summary>
        /// The text after '*' is this class's name. ScaleTip is the settings text that goes with
        /// it.
        /// </summary>
        public static string ScaleNameType = "托利多-VIVA标准版-计价秤*VivaScale";
        public static string ScaleTip = "1、端口默认为COM1，可根据情况自行选择\r\n2、波特率：9600\r\n3、数据位：7位\r\n4、停止位：1个\r\n5、奇偶校验：偶\r\n注意：打印使用指令打印，可根据情况自行选择";

        public VivaScale() { }

        /// <summary>
        /// The keys are configuration names. The "OddEven" value uses the parity codes that
        /// ScaleInit maps, so "2" becomes Parity.Even.
        /// </summary>
        public static Dictionary<string, string> defaultArguments()
        {
            // The values are added in key order, not in the order ScaleInit reads them by position
            // (baud, data bits, port, stop code, parity code), so a caller building comParams from
            // this dictionary must reorder them. "StopLength" "1" maps to StopBits.One.
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("WeighPort", "COM1");
            dic.Add("BaudRate", "9600");
            dic.Add("DataLength", "7");
            dic.Add("StopLength", "1");
            dic.Add("OddEven", "2");
            return dic;

        }

        public override void UIControl(Dictionary<string, string> ControlParams)
        {

            // Dictionary.Add throws ArgumentException for a key that is already present, so
            // ControlParams must not yet contain any of these keys. Every value, Interval
            // included, is passed as a string.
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
            ControlParams.Add("Interval", "290");
        }

        /// <summary>
        /// A new SerialPort is built from the fields set by ScaleInit and opened only while
        /// IsOpened is false. Exceptions are logged, not thrown, so callers must check
        /// IsOpened.
        /// </summary>
        public override void Open()
        {
            try
            {
                // Only a closed instance builds a new port, so a second Open keeps the first
                // SerialPort and its settings.
                if (!IsOpened)
                {
                    SerialPortCurrentInstance=new SerialPort(PortName, BaudRate, MyParity, DataBits, StopBits);
                    SerialPortCurrentInstance.Open();
                    IsOpened = SerialPortCurrentInstance.IsOpen;
                }
                // This entry is written on every call, even when the port was already open, and it
                // records the settings rather than whether opening succeeded.
                Log.WriteLog("VivaScale", "请求打开端口状态：" + PortName + " " + BaudRate.ToString() + " " + MyParity.ToString() + " " + DataBits.ToString() + " " + StopBits.ToString(),null);
            }
            catch (Exception e)
            {
              // Exceptions from the constructor or from Open, such as a port name that does not
              // exist or is already in use, end here. IsOpened then stays false, and
              // SerialPortCurrentInstance may hold the port object that did not open.
              Log.WriteLog("VivaScale的打开串口：", IsOpened.ToString()+" 错误:"+e.ToString(),null);
            }
        }

        public override void Close()
        {
            try
            {
                // IsOpen is read back after closing so that IsOpened follows the port. If Close
                // throws, IsOpened stays true and the catch only logs the flag.
                if (IsOpened)
                {
                    SerialPortCurrentInstance.Close();
                    IsOpened = SerialPortCurrentInstance.IsOpen;
                }
            }
            catch
            {
              Log.WriteLog("VivaScale的关闭串口：", IsOpened.ToString(),null);
            }
        }

        public override void ScaleInit(string[] comParams)
        {
            // A null array is only logged. The first index below then throws and the catch logs
            // that too, so the port fields keep their previous values.
            if (comParams == null)
            {
                Log.WriteLog("VivaScale的ScaleInit：", "初始参数为空", null);
            }
            try
            {
                //设置各个参数，根据我电子秤的设置来做对应
                BaudRate = Convert.ToInt32(comParams[0].ToString());
                // Positions are [0] baud rate, [1] data bits, [2] port name, [3] stop-bit code and
                // [4] parity code. Fields are assigned in that order, so a non-numeric [1] leaves
                // the new BaudRate in place and all later fields unchanged.
                DataBits = Convert.ToInt32(comParams[1].ToString());
                PortName = Convert.ToString(comParams[2].ToString());
                string StopBit = Convert.ToString(comParams[3].ToString());
                string Parityu = Convert.ToString(comParams[4].ToString());
                // The codes "0" to "3" give None, One, Two and OnePointFive. Any other string also
                // gives None.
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
                // The codes "0" to "4" follow the Parity enum order None, Odd, Even, Mark and
                // Space, and unknown codes fall back to None. For example, "1" gives Parity.Odd.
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
                // The error is not rethrown, so a caller cannot tell from ScaleInit whether the
                // settings were applied.
                Log.WriteLog("VivaScale", "ScaleInit: "+e.ToString(),null);
            }
        }

        public override void SendFirstCommandToScale()
        {
            // A five-byte frame with the same shape as the zero and tare frames: 0x04, 0x02, two
            // command bytes, then 0x03.
            byte[] businessByte = { 0x04, 0x02, 0x31, 0x30, 0x03 };
            SendDataToScale(businessByte);
        }

        public override void SendPriceCommandToScale(string priceParams)
        {
            // A null or empty price becomes "0.0", which is formatted below as "000000".
            if (priceParams == null || priceParams == "") priceParams = "0.0";
            string[] price = priceParams.Split('.');
            // The integer part is left-padded to four characters and cut to its first four. For
            // example, "12.5" gives prefix "0012" and suffix "50", so priceStr is "001250";
            // "12345" keeps only "1234".
            string prefix = price[0].PadLeft(4, '0').Substring(0, 4);
            string suffix="00";
            // Only a two-part split supplies a fraction, so a price with two dots keeps "00". A
            // longer fraction is cut to two digits, so "3.456" gives "000345".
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
            // The prefix is always four characters and the suffix always two, so this check holds
            // and each p gets its value from one character.
            if (priceStr.Length == 6)
            {
                p1 = CharTranslateUtil.NumberAsciiValue(priceStr.Substring(0, 1));
                p2 = CharTranslateUtil.NumberAsciiValue(priceStr.Substring(1, 1));
                p3 = CharTranslateUtil.NumberAsciiValue(priceStr.Substring(2, 1));
                p4 = CharTranslateUtil.NumberAsciiValue(priceStr.Substring(3, 1));
                p5 = CharTranslateUtil.NumberAsciiValue(priceStr.Substring(4, 1));
                p6 = CharTranslateUtil.NumberAsciiValue(priceStr.Substring(5, 1));
            }
           
            // The six digit values sit between two 0x1B bytes inside the same 0x04 0x02 … 0x03
            // envelope. Convert.ToByte throws for a value outside 0 to 255, and nothing in this
            // method catches it.
            byte[] businessByte = { 0x04, 0x02, 0x30, 0x31, 0x1B, Convert.ToByte(p1), Convert.ToByte(p2), Convert.ToByte(p3), Convert.ToByte(p4), Convert.ToByte(p5), Convert.ToByte(p6), 0x1B, 0x03 };
            SendDataToScale(businessByte);
        }

        public override void SendTareWeightCommandToScale()
        {
            // Same frame shape as SendFirstCommandToScale; only the last command byte differs.
            byte[] businessByte = { 0x04, 0x02, 0x31, 0x33, 0x03 };
            SendDataToScale(businessByte);
        }

        public override void SendDataToScale(byte[] buffer)
        {
            try
            {
               
                // With the port closed, the buffer is dropped without a log entry. Only exceptions
                // from Write are logged, together with the buffer text from
                // CharTranslateUtil.BytesToString.
                if (IsOpened)
                {
                    SerialPortCurrentInstance.Write(buffer, 0, buffer.Length);
                }
            }
            catch
            {
               string temp= CharTranslateUtil.BytesToString(buffer);
               Log.WriteLog("VivaScale的发送命令状态：", "命令发送失败"+ temp, null);
            }
        }

        /// <summary>
        /// Finds the newest complete frame in the carried-over bytes plus resultByte and returns
        /// its weight. It returns 0 when no frame is found or when parsing throws.
        /// </summary>
        private decimal GetWeight(byte[] resultByte)
        {
            decimal scaleWeight = 0;
            byte[] CompareWeightByte;
            string clWeightByteStr = CharTranslateUtil.BytesToString(resultByte);
            // Empty text only logs and resets three flags; parsing still goes on with the same
            // bytes.
            if (string.IsNullOrEmpty(clWeightByteStr))
            {
                Log.WriteLog("VivaScale的GetWeight.resultByte.ToString", "电子秤返回数据有问题" + clWeightByteStr, null);
                IsStable = false;
                IsZero = false;
                IsSuttle = false;
            }
            try
            {
                if (SaveData.Length != 0)//保存的不为空，就把返回的串口数据与保存的数据进行合并，否则直接使用返回的数据
                {
                    // The bytes are copied in arrival order. For example, if the last read ended
                    // with 10 bytes of a frame and this read brings the other 16, the joined
                    // buffer ends with the whole 26-byte frame.
                    CompareWeightByte = new byte[SaveData.Length + resultByte.Length];
                    for (int i = 0; i < CompareWeightByte.Length; i++)
                    {
                        if (i < SaveData.Length)
                        {
                            CompareWeightByte[i] = SaveData[i];
                        }
                        else
                        {
                            CompareWeightByte[i] = resultByte[i - SaveData.Length];
                        }
                    }
                }
                else
                {
                    CompareWeightByte = resultByte;
                }
                //处理数据，去除重量
                for (int i = CompareWeightByte.Length - 1; i >= 0; i--)
                {
                    // Scanning from the end finds the newest frame first: a 0x03 at i with a 0x02
                    // exactly 25 bytes earlier marks a 26-byte frame. For example, in a 30-byte
                    // buffer with the frame at 2..27, i = 27 matches and bytes 28..29 become
                    // SaveData.
                    if (CompareWeightByte[i] == 0x03 && (i - 25) >= 0)
                    {
                        if (CompareWeightByte[i - 25] == 0x02)
                        {
                            // Frame offset 4 (i − 21) is the stability character. '0' sets
                            // IsStable, '1' clears it, and any other value leaves it unchanged.
                            byte[] stableByte = new byte[1] { CompareWeightByte[i - 21] };
                            if (stableByte[0] == 0x30)
                                IsStable = true;
                            else if (stableByte[0] == 0x31)
                                IsStable = false;

                            // Frame offsets 6 to 10 (i − 19 to i − 15) are five weight characters,
                            // split as two integer digits and three decimals. For example, "01234"
                            // becomes "01.234", which converts to 1.234.
                            byte[] reByts = new byte[5] { CompareWeightByte[i - 19], CompareWeightByte[i - 18], CompareWeightByte[i - 17], CompareWeightByte[i - 16], CompareWeightByte[i - 15] };
                            string rebytsStr = CharTranslateUtil.AsciiByteToStr(reByts);
                            string integer = rebytsStr.Substring(0, 2);
                            string decimals = rebytsStr.Substring(2, 3);
                            rebytsStr = integer + "." + decimals;
                            // The all-'^' and all-'u' patterns set the overload or underload flag
                            // and clear IsStable. They are not numbers, so Convert.ToDecimal below
                            // throws for them and the catch returns 0 with that flag still set.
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
                            if (!string.IsNullOrEmpty(rebytsStr))
                            {
                                scaleWeight = Convert.ToDecimal(rebytsStr);
                            }
                            // The converted value is compared, so "00.000" counts as zero.
                            if (scaleWeight == 0)
                            {
                                IsZero = true;
                            }
                            else
                            {
                                IsZero = false;
                            }

                            // Every parsed frame sets IsSuttle to true; only the empty-text branch
                            // above sets it false.
                            IsSuttle = true;
                            //保存数据
                            if (CompareWeightByte.Length - i > 1)
                            {
                                // Bytes after the frame's 0x03 are kept for the next read. When
                                // the 0x03 is the last byte, SaveData is not reassigned here.
                                SaveData = new byte[CompareWeightByte.Length - i - 1];
                                int g=0;
                                for (int h= i + 1; h < CompareWeightByte.Length; h++)
                                {
                                    SaveData[g] = CompareWeightByte[h];
                                    g++;
                                }
                            }

                            // Stopping at the newest frame discards any older frames earlier in
                            // the buffer.
                            break;
                        }
                    }
                    else
                    {
                        // Index 0 always reaches this branch, so when no frame is found the whole
                        // joined buffer is carried forward and the next read is appended to it.
                        SaveData = CompareWeightByte;
                    }
                }
                // scaleWeight starts at 0, so a buffer with no frame returns 0.
                return scaleWeight;
            }
            catch (Exception ex)
            {
                Log.WriteLog("VivaScale的GetWeight:", "电子秤返回数据有问题" + ex.ToString(), null);
                return 0;
            }
        }

        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            decimal scaleWeight = 0;
            string PrintStatus = string.Empty;
            //第一步，是否发送了命令，根据是否收到了数据。取电子秤读的重量
            dictParams = new Dictionary<string, string>();
            try
            {
                // ReadExisting returns only what is already buffered and does not wait. A call
                // made before the scale answers therefore gives little or no data, and any partial
                // frame goes to SaveData.
                string cls = SerialPortCurrentInstance.ReadExisting();
                byte[] receiveData = CharTranslateUtil.StrToAsciiByte(cls);
                // The base WeightOut receives the same value that is reported as Weight.
                scaleWeight=WeightOut = GetWeight(receiveData);
            }
            catch (Exception ex)
            {
                // After a failed read, the flags below keep their last values and Weight is
                // reported as 0.
                Log.WriteLog("VivaScale","GetScaleReturnParams的GetWeight方法，电子秤称重："+scaleWeight.ToString() + ex.Message,null);
            }

            //IsSuttle,IsStable,IsZero用于判断显示界面错误信息
            dictParams.Add("IsStable", IsStable.ToString());
            // A new dictionary is built on each call, so the caller owns it and may change it.
            dictParams.Add("IsZero", IsZero.ToString());
            dictParams.Add("IsSuttle", IsSuttle.ToString());
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());
            //用于界面显示载重
            dictParams.Add("Weight", scaleWeight.ToString());

            // ErrorMessage comes from the base MessageOut, which no method in this class sets.
            dictParams.Add("TareWeight", tareWeight.ToString());
            dictParams.Add("ErrorMessage", MessageOut);
        }

        public override void SendZero()
        {
            byte[] businessByte = { 0x04, 0x02, 0x31, 0x31, 0x03 };
            SendDataToScale(businessByte);//置零命令0x04:开头；0x31:置零；0x03：结束；当有波特数时，多发送一个前置码波特率
        }

        public  override void SendTare(string rbuf) 
       {
            // The tare frame differs from the zero frame only in its command byte.
            byte[] businessByte = { 0x04, 0x02, 0x31, 0x32, 0x03 };
            SendDataToScale(businessByte);//去皮命令0x04:开头；0x32:去皮；0x03：结束；当有波特数时，多发送一个前置码波特率
      }
    }
}
