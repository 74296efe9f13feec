/*
 * Drives a scale over a managed SerialPort built from the settings that ScaleInit parses from a
 * string array. GetScaleReturnParams writes a fixed poll command, waits 100 ms, reads whatever has
 * arrived and passes it to GetWeight. GetWeight turns the reply into hex text, splits it into
 * fragments and decodes the newest complete fragment into weight, tare, stability and zero flags.
 * A trailing partial fragment is kept in SaveData and prefixed to the next reply, so successive
 * polls share that state. Zero and tare are single fixed command frames written through
 * SendDataToScale, which sends nothing unless the port is open.
 */
using System;
using System.IO.Ports;
using System.Collections.Generic;
using System.Threading;

namespace CalculateWeightScale
{
    class PuRuiXun_AW100 : CalulateWeight
    {

        public static string ScaleNameType = "普瑞逊-AW100-PC秤*PuRuiXun_AW100";
        public static string ScaleTip = "1、端口默认为COM1，可根据情况自行选择\r\n2、波特率：9600\r\n3、数据位：8位\r\n4、停止位：1个\r\n5、奇偶校验：无";

        /// <summary>
        /// GetWeight updates these public flags, and GetScaleReturnParams reports them. IsOverLoad
        /// and IsBelowLoad are not changed in this class.
        /// </summary>
        public bool IsStable;      //是否稳定
        public decimal tareWeight; //皮重
        public bool IsZero;        //是否零位
        public bool IsSuttle;      //是否净重
        public bool IsOverLoad = false;  //是否超载
        public bool IsBelowLoad = false; //是否欠载

        /// <summary>
        /// Holds the hex text of an incomplete fragment from the previous reply until the next
        /// GetWeight call prepends it.
        /// </summary>
        public string SaveData = "";

        public PuRuiXun_AW100()
        {
        }

        /// <summary>
        /// "OddEven" 0 maps to Parity.None and "StopLength" 1 maps to StopBits.One in ScaleInit's
        /// code tables.
        /// </summary>
        public static Dictionary<string, string> defaultArguments()
        {
            #region 普瑞逊-AW100-PC秤
            
            var dict_scale = new Dictionary<string, string>
            {
                {"WeighPort","COM1"},
                {"BaudRate","9600"},
                {"DataLength","8"},
                {"StopLength","1"},
                {"OddEven","0"},
            };

            return dict_scale;
            #endregion
        }

        /// <summary>
        /// Dictionary.Add throws if a key already exists, so the caller must pass a dictionary
        /// without these keys.
        /// </summary>
        public override void UIControl(Dictionary<string, string> ControlParams)
        {
            #region 默认值设置
            ControlParams.Add("PanelWeightState", "true");
            ControlParams.Add("PanelWeightData", "true");
            ControlParams.Add("PanelWeightButton", "true");
            ControlParams.Add("lblWeightState", "true");
            ControlParams.Add("plStable", "true");
            ControlParams.Add("lblStable", "true");

            ControlParams.Add("plZero", "false");
            ControlParams.Add("lblZero", "false");
            
            ControlParams.Add("plSuttle", "false");
            ControlParams.Add("lblSuttle", "false");

            ControlParams.Add("lblScaleWeight", "true");
            ControlParams.Add("lblNumScaleWeight", "true");
            ControlParams.Add("lblTareWeight", "false");
            ControlParams.Add("lblNumTareWeight", "false");
            ControlParams.Add("btnRefWeight", "false");
            
            ControlParams.Add("SendZero", "true");
            ControlParams.Add("SendTare", "true");
            ControlParams.Add("CleanTare", "false");

            ControlParams.Add("Interval", "150");
            #endregion
        }

        public override void ScaleInit(string[] comParams)
        {
            #region 读取COM参数
            // A null array is only logged; indexing it below throws, and the catch logs the error
            // with all settings left unchanged.
            if (comParams == null)
            {
                Log.WriteLog("普瑞逊-AW100-PC秤的ScaleInit：", "初始参数为空");
            }
            try
            {
                // The expected order is baud rate, data bits, port name, stop-bit code and parity
                // code. An array shorter than five elements throws partway through, so the
                // settings assigned before that index remain changed.
                BaudRate = Convert.ToInt32(comParams[0].ToString());
                DataBits = Convert.ToInt32(comParams[1].ToString());
                PortName = Convert.ToString(comParams[2].ToString());

                //0：无检验 1：奇校验 2：偶校验

                string stopBi = Convert.ToString(comParams[3].ToString());

                string checkBit = Convert.ToString(comParams[4].ToString());

                // Codes outside "0" to "3" fall back to StopBits.None, the same as code "0".
                switch (stopBi)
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
                // Parity codes "0" to "4" map to None, Odd, Even, Mark and Space; any other code
                // gives None.
                switch (checkBit)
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
            catch (Exception e)
            {
                Log.WriteLog("普瑞逊-AW100-PC秤", "ScaleInit: " + e.ToString());
            }
            #endregion
        }

        public override void SendDataToScale(byte[] buffer)
        {
            //发送外设，根据协议发送商品信息

            try
            {
                if (IsOpened)
                {
                    // When the port is not open the buffer is dropped without any error.
                    SerialPortCurrentInstance.Write(buffer, 0, buffer.Length);
                }
            }
            catch
            {
                Log.WriteLog("普瑞逊-AW100-PC秤的发送命令状态：", "命令发送失败" + buffer);
            }
        }

        public override void Open()
        {
            //基类要求的重写 Open方法
            try
            {
                // A new SerialPort is created only when the port is not already open, so the
                // reference to an open instance is kept.
                if (!IsOpened)
                {
                // The constructor takes the fields set by ScaleInit, so ScaleInit must run before
                // Open.
                SerialPortCurrentInstance = new SerialPort(PortName, BaudRate, MyParity, DataBits, StopBits);
                SerialPortCurrentInstance.Open();
                // If Open throws (for example, the port is in use), the catch logs the error,
                // IsOpened stays false and a later call builds a new SerialPort.
                IsOpened = SerialPortCurrentInstance.IsOpen;
                }
                // This line also runs when the port was already open, so it logs the current state
                // every time.
                Log.WriteLog("普瑞逊-AW100-PC秤", "请求打开端口状态：" + IsOpened + " " + PortName + " " + BaudRate + " " + MyParity + " " + DataBits + " " + StopBits);
            }
            catch (Exception ex)
            {
                Log.WriteLog("普瑞逊-AW100-PC秤", "Open打开异常：" + ex.Message);
            }

        }

        public override void Close()
        {
            //基类要求的重写 Close方法
            try
            {
                if (IsOpened)
                {
                    SerialPortCurrentInstance.Close();
                    // IsOpened is read back from the port instead of being set to false directly.
                    IsOpened = SerialPortCurrentInstance.IsOpen;
                }
            }
            catch
            {
                Log.WriteLog("普瑞逊-AW100-PC秤的关闭串口：", IsOpened.ToString());
            }
        }

        private decimal GetWeight(string resultByte)
        {
            //解析16位的重量
            decimal rtnWeight = 0;
            string[] resultArr = null;
            try
            {
                // From here on the text is handled as hex digit pairs, and the split below cuts it
                // at every letter 'A', dropping empty pieces.
                resultByte = CharTranslateUtil.StringToHex(resultByte);
                Log.WriteLog("普瑞逊-AW100-PC秤" , "16进制后: " + resultByte);
                if (SaveData.Length > 0)
                {
                    //重新拼接此次接收的字符串
                    resultByte = SaveData + resultByte;
                    SaveData = "";
                }
                Log.WriteLog("普瑞逊-AW100-PC秤", "拼接后完整数据resultByte: " + resultByte);
                // SaveData is cleared before the split, so a fragment saved earlier is consumed
                // exactly once.
                string[] tt = resultByte.Split(new char[] { 'A' }, StringSplitOptions.RemoveEmptyEntries);

                // A single piece shorter than 44 characters is an unfinished frame: it is saved,
                // the previous WeightOut is returned and the reading is marked unstable. An empty
                // split array makes tt[0] throw, and the method then returns 0.
                if (tt.Length <= 1 && tt[0].Length < 44)
                {
                    rtnWeight = WeightOut;
                    SaveData = tt[0];
                    IsStable = false;
                }
                else
                {
                    rtnWeight = WeightOut;
                    // The loop walks from the last piece back to the first, so the newest fragment
                    // of 45 or more characters is decoded and both branches below stop the loop.
                    // For pieces [long, short1, short2], short2 and then short1 are saved before
                    // long is decoded, which leaves short1 in SaveData.
                    for (int i = tt.Length - 1; i >= 0; i--)
                    {
                        if (tt[i].Length >= 45)
                        {
                            // The first 42 hex characters of the matched fragment are taken,
                            // starting on a byte boundary so hex digits pair correctly.
                            resultByte = tt[i].Substring(0, 42);
                            Log.WriteLog("普瑞逊-AW100-PC秤", "取1-42位: " + resultByte);

                            // 42 hex characters make 21 bytes, each parsed from a two-digit
                            // base-16 pair.
                            byte[] buff = new byte[resultByte.Length / 2];

                            for (int j = 0; j < resultByte.Length / 2; j++)
                            {
                                byte zhu = Convert.ToByte(resultByte.Substring(j * 2, 2), 16);
                                buff[j] = zhu;
                            }

                            // The bytes are read as ASCII and split on commas. Index 0 feeds the
                            // zero flag, 1 the stability flag, 3 the tare and 4 the weight. Fewer
                            // than five fields throws into the catch, and the method then returns
                            // the previous WeightOut.
                            resultArr = System.Text.ASCIIEncoding.ASCII.GetString(buff).Split(',');
                            rtnWeight = Convert.ToDecimal(resultArr[4]);
                            tareWeight = System.Convert.ToDecimal(resultArr[3]);


                            

                            if ("1".Equals(resultArr[1]))
                            {
                                IsStable = true;
                            }
                            else
                            {
                                IsStable = false;
                            }

                            // Any positive tare marks the reading as net weight.
                            if (tareWeight > 0)
                            {
                                IsSuttle = true;
                            }
                            else
                            {
                                IsSuttle = false;
                            }

                            // The reading counts as zero when the weight is 0, when weight and
                            // tare cancel (for example -0.5 with tare 0.5) or when field 0 is "1".
                            if (rtnWeight == 0 || tareWeight + rtnWeight == 0 || "1".Equals(resultArr[0]))
                            {
                                IsZero = true;
                                break;
                            }
                            else
                            {
                                IsZero = false;
                                break;
                            }
                        }
                        else
                        {
                            SaveData = tt[i];
                            
                        }
                    }
                }

                Log.WriteLog("普瑞逊-AW100-PC秤", "重量: " + rtnWeight.ToString() + " 皮重：" + tareWeight + "稳定位：" + resultArr[1].ToString() + "零位：" + resultArr[0].ToString());
            }
            catch (Exception ex)
            {
                Log.WriteLog("普瑞逊-AW100-PC秤", "1111: " + ex.ToString());
            }

            // On the incomplete-frame path the previous WeightOut comes back unchanged, so the
            // displayed weight holds steady until a full frame arrives.
            return rtnWeight;

            
        }

        public override void GetScaleReturnParams(out System.Collections.Generic.Dictionary<string, string> dictParams)
        {
            //实时取电子秤返回值
            var resultFirstByte = string.Empty;
            // The dictionary is created before the try, so it is assigned and filled even when the
            // poll throws.
            dictParams = new Dictionary<string, string>();
            try
            {
                byte[] buff = new byte[] { 0x0a, 0x57, 0x0d, 0x35, 0x3a, 0x0d, 0x03 };
                SendDataToScale(buff);
                // The wait gives the scale time to reply, because ReadExisting returns only what
                // is already buffered and does not block. A reply that is only partly received by
                // then is completed through SaveData on the next poll.
                Thread.Sleep(100);
                // If the port was never opened this call throws, and the catch logs it; the flags
                // reported below keep their last values.
                string ReceiverBuff = SerialPortCurrentInstance.ReadExisting();

                Log.WriteLog("普瑞逊-AW100-PC秤", "获取数据:" + ReceiverBuff);
                if (!string.IsNullOrEmpty(ReceiverBuff))
                {
                    // WeightOut is replaced only when some text arrived; an empty read leaves the
                    // last weight in place.
                    WeightOut = GetWeight(ReceiverBuff);
                }
                else
                {
                    Thread.Sleep(100);
                }

            }
            catch (Exception e)
            {
                Log.WriteLog("普瑞逊-AW100-PC秤", "GetScaleReturnParams: " + e.ToString());
            }
            // All values come from the fields, so a failed poll reports the last successful
            // reading.
            dictParams.Add("IsStable", IsStable.ToString());
            dictParams.Add("IsZero", IsZero.ToString());
            dictParams.Add("IsSuttle", IsSuttle.ToString());
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());

            dictParams.Add("Weight", WeightOut.ToString());
            dictParams.Add("TareWeight", tareWeight.ToString());

            dictParams.Add("ErrorMessage", MessageOut);
        }

        public override void SendZero()
        {
            // The fixed zero frame goes through SendDataToScale and is dropped when the port is
            // closed.
            byte[] buff = new byte[] { 0x0a, 0x44, 0x5a, 0x31, 0x3e, 0x0d, 0x03 };

            try
            {
                SendDataToScale(buff);
            }
            catch (Exception ex)
            {
                Log.WriteLog("太航ASC-L-Pos", "SendZero 清零：" + ex.ToString());
            }
        }

        public override void SendTare(string rbuf)
        {
            // The fixed tare frame is sent to the scale, and the rbuf argument is not used.
            byte[] buff = new byte[] { 0x0a, 0x44, 0x54, 0x31, 0x30, 0x0d, 0x03 };

            try
            {
                SendDataToScale(buff);
            }
            catch (Exception ex)
            {
                Log.WriteLog("太航ASC-L-Pos", "SendTare 去皮：" + ex.ToString());
            }
        }
    }
}
