/*
 * Reads a PC scale over a System.IO.Ports SerialPort by polling rather than through events.
 * ScaleInit fills the port settings from a five-string array, and Open builds and opens
 * SerialPortCurrentInstance from them. GetScaleReturnParams reads whatever text is buffered, turns
 * it into bytes and hands it to GetWeight. GetWeight joins those bytes to the leftover kept in
 * SaveData, parses the newest complete frame into the stable, zero and tare flags, and keeps any
 * trailing bytes. SaveData is therefore state carried from each call to the next. Zero and tare
 * are fixed eight-byte commands sent through SendDataToScale.
 */
using System;
using System.Collections.Generic;

namespace CalculateWeightScale
{
    class PinShuaShuaPC : CalulateWeight
    {
        /// <summary>
        /// These fields reuse names that CalulateWeight members also use. Code in this class, and
        /// callers holding a PinShuaShuaPC reference, reach these copies, while a CalulateWeight
        /// reference reaches the inherited members.
        /// </summary>
        public decimal tareWeight = 0;
        public bool IsStable = false;
        public bool IsZero = false;
        public bool IsSuttle = false;

        public bool IsOverLoad = false;
        public bool IsBelowLoad = false;

        /// <summary>
        /// Carry-over between reads. It starts as one zero byte, which is prepended to the first
        /// data read.
        /// </summary>
        public byte[] SaveData = new byte[1];

        public static Dictionary<string, string> defaultArguments()
        {
            return new Dictionary<string, string> { { "WeighPort", "COM1" }, { "BaudRate", "9600" }, { "DataLength", "8" }, { "StopLength", "1" }, { "OddEven", "0" } };
        }

        /// <summary>
        /// Shows the weight state and data panels and hides the buttons and tare labels. Add throws
        /// if any of these keys is already in the caller's dictionary.
        /// </summary>
        public override void UIControl(Dictionary<string, string> ControlParams)
        {
            ControlParams.Add("PanelWeightState", "true");
            ControlParams.Add("PanelWeightData", "true");
            ControlParams.Add("PanelWeightButton", "false");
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
            ControlParams.Add("SendZero", "false");
            ControlParams.Add("SendTare", "false");
            ControlParams.Add("CleanTare", "false");

            ControlParams.Add("Interval", "300");
        }
        public PinShuaShuaPC()
        {
        }

        /// <summary>
        /// 品刷刷PC秤ComName设备描述
        /// </summary>
        public static string ScaleNameType = "品刷刷-PC秤*PinShuaShuaPC";
        /// <summary>
        /// 品刷刷PC秤提示信息
        /// </summary>
        public static string ScaleTip = @"1、端口默认为COM1，可根据情况自行选择
2、波特率：9600
3、数据位：8位
4、停止位：1个
5、奇偶校验：无
注意：打印使用指令打印，可根据情况自行选择";

        /// <summary>
        /// 称参数初始化
        /// </summary>
        /// <param name="comParams"></param>
        public override void ScaleInit(string[] comParams)
        {
            // A null array is logged, then comParams[0] throws and the catch logs again, so every
            // setting stays unchanged.
            if (comParams == null)
            {
                Log.WriteLog("PinShuaShuaPC的ScaleInit：", "初始参数为空");
            }
            try
            {
                // Order is baud, data bits, port name, stop-bit code, parity code. Example:
                // {"9600","8","COM1","1","0"} gives COM1 at 9600 baud, 8 data bits, one stop bit
                // and no parity. A value that fails to convert stops here, and the settings
                // assigned before it keep their new values.
                BaudRate = Convert.ToInt32(comParams[0].ToString());
                DataBits = Convert.ToInt32(comParams[1].ToString());
                PortName = Convert.ToString(comParams[2].ToString());
                string mStopBit = Convert.ToString(comParams[3].ToString());
                string mParity = Convert.ToString(comParams[4].ToString());
                // Code 3 means OnePointFive, not three stop bits. Unknown codes give None.
                switch (mStopBit)
                {
                    case "0":
                        StopBits = System.IO.Ports.StopBits.None;
                        break;
                    case "1":
                        StopBits = System.IO.Ports.StopBits.One;
                        break;
                    case "2":
                        StopBits = System.IO.Ports.StopBits.Two;
                        break;
                    case "3":
                        StopBits = System.IO.Ports.StopBits.OnePointFive;
                        break;
                    default:
                        StopBits = System.IO.Ports.StopBits.None;
                        break;
                }
                // Codes 0 to 4 follow the Parity enum's own numeric order: None, Odd, Even, Mark,
                // Space. Unknown codes give None.
                switch (mParity)
                {
                    case "0":
                        MyParity = System.IO.Ports.Parity.None;
                        break;
                    case "1":
                        MyParity = System.IO.Ports.Parity.Odd;
                        break;
                    case "2":
                        MyParity = System.IO.Ports.Parity.Even;
                        break;
                    case "3":
                        MyParity = System.IO.Ports.Parity.Mark;
                        break;
                    case "4":
                        MyParity = System.IO.Ports.Parity.Space;
                        break;
                    default:
                        MyParity = System.IO.Ports.Parity.None;
                        break;
                }

            }
            catch (Exception ee)
            {
                Log.WriteLog("PinShuaShuaPC", "ScaleInit: " + ee.ToString());
            }
        }

        /// <summary>
        /// 发送数据到电子秤
        /// </summary>
        /// <param name="buffer"></param>
        public override void SendDataToScale(byte[] buffer)
        {
            try
            {
                // Writes only while IsOpened. A failed write is logged with the buffer as text and
                // is not rethrown.
                if (IsOpened)
                {
                    SerialPortCurrentInstance.Write(buffer, 0, buffer.Length);
                }
            }
            catch
            {
                string res = CharTranslateUtil.BytesToString(buffer);
                Log.WriteLog("PinShuaShuaPC的发送命令状态：", "命令发送失败" + res);
            }
        }

        /// <summary>
        /// 打开电子秤
        /// </summary>
        public override void Open()
        {
            try
            {
                // A new SerialPort is created only when the port is not open yet.
                if (!IsOpened)
                {
                    SerialPortCurrentInstance = new System.IO.Ports.SerialPort(this.PortName, this.BaudRate, this.MyParity
                        , this.DataBits, this.StopBits); //打开服务器端口
                    SerialPortCurrentInstance.Open();
                    // IsOpened mirrors the port's own IsOpen instead of being set to true
                    // directly.
                    IsOpened = SerialPortCurrentInstance.IsOpen;
                }

                // Logged whether or not the open succeeded, together with every setting used.
                Log.WriteLog("PinShuaShuaPC", "请求打开端口状态：" + IsOpened.ToString() + " " + PortName + " " + BaudRate.ToString() + " " + MyParity.ToString() + " " + DataBits.ToString() + " " + StopBits.ToString());
             }
            catch (Exception ex)
            {
                Log.WriteLog("PinShuaShuaPC", "Open打开异常：" + ex.Message);
            }
        }

        /// <summary>
        /// 关闭当前称的端口
        /// </summary>
        public override void Close()
        {
            try
            {
                if (IsOpened)
                {
                    SerialPortCurrentInstance.Close();
                    // After Close the port reports IsOpen false, and IsOpened follows it.
                    IsOpened = SerialPortCurrentInstance.IsOpen;
                }
            }
            catch
            {
                Log.WriteLog("PinShuaShuaPC的关闭串口：", IsOpened.ToString());
            }
        }

        /// <summary>
        /// 获取电子秤的数值。
        /// </summary>
        /// <param name="resultByte"></param>
        /// <returns></returns>
        private decimal GetWeight(byte[] resultByte)
        {
            decimal _weight = 0;
            byte[] tempByteArray;
            // The text form is used only for this emptiness check. An empty result clears the
            // three flags and logs, but parsing still goes ahead on the bytes.
            string tStr = CharTranslateUtil.BytesToString(resultByte);

            if (string.IsNullOrEmpty(tStr))
            {
                Log.WriteLog("PinShuaShuaPC的GetWeight.resultByte.ToString", "电子秤返回数据有问题" + tStr);
                IsStable = false;
                IsZero = false;
                IsSuttle = false;
            }
            try
            {
                // Joining old and new bytes lets a frame split across two reads be parsed once its
                // tail arrives. Example: with 5 saved bytes and 12 new ones, tempByteArray holds
                // 17 bytes, with the saved bytes first.
                if (SaveData.Length != 0)  //如果SaveData数组长度不为0，对数据进行合并操作。
                {
                    tempByteArray = new byte[SaveData.Length + resultByte.Length];
                    for (int i = 0; i < tempByteArray.Length; i++)
                    {
                        if (i < SaveData.Length)
                            tempByteArray[i] = SaveData[i];
                        else
                            tempByteArray[i] = resultByte[i - SaveData.Length];
                    }
                }
                else
                {
                    tempByteArray = resultByte;
                }

                // Scanning from the end finds the newest complete frame: 15 bytes from 0x01 at
                // i-14 to 0x04 at i. Any bytes before that frame are dropped.
                for (int i = tempByteArray.Length - 1; i >= 0; i--) //循环
                {
                    if (tempByteArray[i] == '\x04' && i - 14 >= 0) //循环中的条件满足则执行
                    {
                        if (tempByteArray[i - 14] != '\x01') continue;


                        // The six bytes from i-10 to i-5, which are offsets 4 to 9 from the frame
                        // start, hold the weight text. Example: "01.250" becomes 1.250.
                        string weightData = CharTranslateUtil.AsciiByteToStr(new byte[] { tempByteArray[i - 10], tempByteArray[i - 9], tempByteArray[i - 8], tempByteArray[i - 7], tempByteArray[i - 6], tempByteArray[i - 5] });//取出重量值字符串

                        if (!string.IsNullOrEmpty(weightData))
                        {
                            _weight = Convert.ToDecimal(weightData); //转成重量值
                            decimal ff = 1;

                            // Byte i-12 equal to 0x46, or a '-' at i-11, marks the reading
                            // unstable. Only the '-' negates the weight; any other frame counts as
                            // stable.
                            if (tempByteArray[i - 12] == 0x46 || tempByteArray[i - 11] == '-')//判断正负
                            {
                                ff = (tempByteArray[i - 11] == '-' ? -1 : 1);
                                _weight *= ff;
                                IsStable = false; //不稳定
                            }
                            else
                            {
                                IsStable = true; //稳定
                            }
                        }

                        // An empty weight field leaves _weight at 0, so that frame counts as zero.
                        if (_weight == 0)
                        {
                            IsZero = true; //零位
                        }
                        else
                        {
                            IsZero = false; //非零位
                        }
                        IsSuttle = true; //去皮

                        // Bytes after the frame are kept for the next read. If the frame ends
                        // exactly at the buffer end, SaveData is emptied.
                        if (tempByteArray.Length - i > 1)
                        {
                            SaveData = new byte[tempByteArray.Length - i - 1]; //将除去已经读出的重量数值的数据保留到saveData数组中
                            int j = 0;
                            for (int x = i + 1; x < tempByteArray.Length; x++)
                            {
                                SaveData[j] = tempByteArray[x];
                                j++;
                            }
                        }
                        else
                        {
                            SaveData = new byte[0];
                        }
                        break;
                    }
                    else
                    {
                        // Each index that is not a frame end copies the whole merged buffer here.
                        // When no complete frame exists, that buffer waits for the next call; once
                        // a frame is found, the code above replaces SaveData before the break.
                        SaveData = tempByteArray; //cache unfinished data
                    }
                }

                // Without a complete frame this returns 0, and the flags keep the values they had.
                return _weight;
            }
            catch (Exception ex)
            {
                // A parse failure returns 0 and leaves SaveData as the scan last set it.
                Log.WriteLog("PinShuaShuaPC的GetWeight:", "电子秤返回数据有问题" + ex.ToString());
                return 0;
            }
        }

        /// <summary>
        /// 返回参数
        /// </summary>
        /// <param name="dictParams"></param>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            decimal _weight = 0;
            string returnStr = string.Empty;
            dictParams = new Dictionary<string, string>();      //KEY：WEIGHT VALUE：称重重量
            try
            { //取出缓存区中读出字节数组数据
                // ReadExisting decodes the buffered bytes with the port's Encoding, ASCII unless
                // changed, so bytes of 0x80 and above arrive as '?'.
                byte[] WeightData = CharTranslateUtil.StrToAsciiByte(SerialPortCurrentInstance.ReadExisting());
                // WeightOut is overwritten even when GetWeight returns 0 because no frame was
                // complete. If the port is null, the throw leaves WeightOut unchanged and reports
                // a weight of 0.
                _weight = WeightOut = GetWeight(WeightData); //处理得到重量数值并返回
            }
            catch (Exception ee)
            {
                Log.WriteLog("PinShuaShuaPC", "GetScaleReturnParams的GetWeight方法，电子秤称重：" + _weight.ToString() + ee.Message);
            }

            dictParams.Add("IsStable", IsStable.ToString());
            dictParams.Add("IsZero", IsZero.ToString());
            dictParams.Add("IsSuttle", IsSuttle.ToString());
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());
            dictParams.Add("Weight", _weight.ToString());
            // tareWeight is this class's own field, and nothing here changes it from 0.
            dictParams.Add("TareWeight", this.tareWeight.ToString());
            dictParams.Add("ErrorMessage", MessageOut);
        }
        /// <summary>
        /// 电子秤清零
        /// </summary>
        public override void SendZero()
        {
            // The command is sent through SendDataToScale, so it goes out only while IsOpened.
            byte[] cmd = { (byte)0x02, (byte)0x02, (byte)0x00, (byte)0x00, (byte)0x00, (byte)0x00, (byte)0x04, (byte)0x03 };
            SendDataToScale(cmd);
        }

        /// <summary>
        /// 电子秤去皮
        /// </summary>
        public override void SendTare(string rbuf)
        {

            byte[] cmd = { (byte)0x02, (byte)0x03, (byte)0x00, (byte)0x00, (byte)0x00, (byte)0x00, (byte)0x05, (byte)0x03 };
            SendDataToScale(cmd);
        }

        /// <summary>
        /// 去除皮重
        /// </summary>
        public override void CleanTare(string rbuf)
        {
            // Sends the same eight bytes as SendTare.
            byte[] cmd = { (byte)0x02, (byte)0x03, (byte)0x00, (byte)0x00, (byte)0x00, (byte)0x00, (byte)0x05, (byte)0x03 };
            SendDataToScale(cmd);
        }
    }
}
