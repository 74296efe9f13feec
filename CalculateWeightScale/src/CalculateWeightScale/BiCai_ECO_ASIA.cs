/*
 * Drives a price scale by polling it over a serial port. Each poll in GetScaleReturnParams writes
 * "eco" followed by the current tare in grams, waits 100 ms, reads whatever text has arrived, and
 * parses the comma-separated reply into the stability and net flags and the weight. Zero and tare
 * are kept in memory and reach the scale only through the next poll's tare value. ScaleInit turns
 * text settings into port parameters, and Open uses them to create the port. UIControl tells the
 * weighing screen which elements to show.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;


namespace CalculateWeightScale
{
    public class BiCai_ECO_ASIA : CalulateWeight
    {
        /// <summary>
        /// Holds the last raw text read by SendCmdToScale, which GetScaleReturnParams parses right
        /// after each poll. It keeps the old text when a poll's write or read fails.
        /// </summary>
        private string resultValue = "";

        public static string ScaleNameType = "碧彩ECO ASIA-计价秤*BiCai_ECO_ASIA";
        public static string ScaleTip = @"1、端口默认为COM1，可根据情况自行选择
2、波特率：9600
3、数据位：8位
4、停止位：1个
5、奇偶校验：无
6、开机后按'扣重'，输入PIN码，缺省值0000，
   按'保留'和'背光'可以逐个选择菜单模块，
   选择到F12，切换为bizerb模式，
   按'归零'退出。";
        
        public BiCai_ECO_ASIA()
        {
        }


        /// <summary>
        /// In ScaleInit, OddEven "0" maps to Parity.None and StopLength "1" maps to StopBits.One.
        /// </summary>
        public static Dictionary<string, string> defaultArguments()
        {
            return new Dictionary<string, string>
            {
                { "WeighPort", "COM1" },
                {"BaudRate", "9600"  },
                {"DataLength", "8" },
                {"StopLength", "1" },
                {"OddEven", "0" },
            };
        }

        /// <summary>
        /// 0.显示称重界面的按钮显示设置
        /// </summary>
        public override void UIControl(Dictionary<string,string> ControlParams)
        {
            // Each key names a screen element, and "true" or "false" says whether that element is
            // shown. Add throws on a key already present, so the caller must pass a dictionary
            // without these keys.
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
            ControlParams.Add("Interval", "200");
        }
        /// <summary>
        /// Expects comParams in this order: baud rate, data bits, port name, stop-bit code, parity
        /// code. The values take effect only when Open next builds a port, which happens only while
        /// IsOpened is false.
        /// </summary>
        public override void ScaleInit(string[] comParams)
        {
            // A null array is only logged at this point. The indexing below then throws, and the
            // catch logs it with no setting changed.
            if (comParams == null)
            {
                Log.WriteLog("BiCai_ECO_ASIA的ScaleInit：", "初始参数为空", null);
            }
            try
            {
                // Settings are assigned in order, so a failure on a later element leaves the
                // earlier settings already changed.
                base.BaudRate = Convert.ToInt32(comParams[0].ToString());
                base.DataBits = Convert.ToInt32(comParams[1].ToString());
                base.PortName = Convert.ToString(comParams[2].ToString());

                string strStopBits = Convert.ToString(comParams[3].ToString());
                string strParity = Convert.ToString(comParams[4].ToString());
                // Stop-bit codes are 0 None, 1 One, 2 Two and 3 OnePointFive; any other code falls
                // back to None.
                switch (strStopBits)
                {
                    case "0":
                        base.StopBits = StopBits.None;
                        break;
                    case "1":
                        base.StopBits = StopBits.One;
                        break;
                    case "2":
                        base.StopBits = StopBits.Two;
                        break;
                    case "3":
                        base.StopBits = StopBits.OnePointFive;
                        break;
                    default:
                        base.StopBits = StopBits.None; ;
                        break;
                }
                // Parity codes 0 to 4 map to None, Odd, Even, Mark and Space; an unknown code
                // gives None.
                switch (strParity)
                {
                    case "0":
                        base.MyParity = Parity.None;
                        break;
                    case "1":
                        base.MyParity = Parity.Odd;
                        break;
                    case "2":
                        base.MyParity = Parity.Even;
                        break;
                    case "3":
                        base.MyParity =Parity.Mark;
                        break;
                    case "4":
                        base.MyParity = Parity.Space;
                        break;
                    default:
                        base.MyParity = Parity.None;
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("BiCai_ECO_ASIA", "ScaleInit: " + ex.ToString(), null);
            }
        }
        /// <summary>
        /// Sends the single byte 0x50 through SendDataToScale, so it is dropped while the port is
        /// not open.
        /// </summary>
        public override void SendFirstCommandToScale()
        {
            byte[] sendBytes = new byte[]{0x50};
            SendDataToScale(sendBytes);
        }
        /// <summary>
        /// 1、发送数据到电子秤
        /// </summary>
        /// <param name="buffer"></param>
        public override void SendDataToScale(byte[] buffer)
        {
            try
            {
                // Nothing is written while closed, and a write exception is logged rather than
                // thrown.
                if (IsOpened == true)
                {
                    SerialPortCurrentInstance.Write(buffer, 0, buffer.Length);
                }
            }
            catch
            {
                Log.WriteLog("BiCai_ECO_ASIA的发送命令状态：", "命令发送失败" + buffer, null);
            }
        }
        public override void Open()
        {
            try
            {
                // A new port is built from the ScaleInit settings only while IsOpened is false.
                // The log line below records the settings on every call.
                if (IsOpened == false)
                {
                    SerialPortCurrentInstance = new SerialPort(PortName, BaudRate, MyParity, DataBits, StopBits);
                    SerialPortCurrentInstance.Open();
                    IsOpened = SerialPortCurrentInstance.IsOpen;
                }
                Log.WriteLog("BiCai_ECO_ASIA", "请求打开端口状态：" + IsOpened + " " +
              PortName + " " + BaudRate + " " + MyParity + " " + DataBits + " " + StopBits, null);
            }
            catch (Exception ex)
            {
                // An open failure leaves IsOpened false, so the next Open tries again with a new
                // port object.
                Log.WriteLog("BiCai_ECO_ASIA", "Open打开异常：" + ex.Message, null);
            }
        }
        public override void Close()
        {
            try
            {
                // IsOpened is copied from the port after closing. An exception is logged and
                // leaves IsOpened true.
                if (IsOpened == true)
                {
                    SerialPortCurrentInstance.Close();
                    IsOpened = SerialPortCurrentInstance.IsOpen;
                }
            }
            catch
            {
                Log.WriteLog("BiCai_ECO_ASIA的关闭串口：", IsOpened.ToString(), null);
            }
        }
        /// <summary>
        /// 3 读电子秤数据
        /// </summary>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            // The dictionary is filled after the try block, so it is returned even after an
            // exception, holding the last known values.
            dictParams = new Dictionary<string, string>();
            try
            {
                if (SerialPortCurrentInstance.IsOpen)
                {
                    // SendCmdToScale blocks about 100 ms, so each poll takes at least that long.
                    SendCmdToScale();
                    // For a reply such as "ST,NT, 1.234 kg", field 0 sets stable and field 1 sets
                    // net. Field 2 is lowercased and stripped of spaces and "kg" to give 1.234. A
                    // reply with fewer than three fields changes nothing.
                    string[] array = resultValue.Split(',');
                    if (array.Length > 2)
                    {
                        IsSuttle = array[1] == "NT" ? true : false;
                        IsStable = array[0] == "ST" ? true : false;
                        IsZero = WeightOut == 0 ? true : false;
                        // SendCmdToScale read the reply to this poll, 100 ms after its write.
                        WeightOut = Convert.ToDecimal(array[2].ToLower().Replace(" ", "").Replace("kg", ""));
                    }
                }

            }
            catch (Exception ex)
            {
                Log.WriteLog("BiCai_ECO_ASIA命令GetScaleReturnParams", "返回电子秤解析后的数据失败: " + ex.ToString(), null);
            }
            dictParams.Add("IsStable", IsStable.ToString());
            dictParams.Add("IsZero", IsZero.ToString());
            dictParams.Add("IsSuttle", IsSuttle.ToString());
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());

            dictParams.Add("Weight", WeightOut.ToString());
            dictParams.Add("TareWeight", tareWeight.ToString());
            dictParams.Add("ErrorMessage", MessageOut);
           
        }
        /// <summary>
        /// ADM清零
        /// </summary>
        public override void SendZero()
        {
            // Zero is handled in memory only and nothing is written here. Because the tare is also
            // cleared, the next poll sends "eco00000".
            WeightOut = (decimal)0.00;//WeightOut不加去皮数
            tareWeight = 0;
        }

        /// <summary>
        /// 去毛重功能
        /// </summary>
        /// <param name="rbuf">当前称返回的价钱数据</param>
        public override void SendTare(string rbuf)
        {
            // The current reading is added to any tare already held, so a tare of 2 and a reading
            // of 3 give 5. A sum above 10, such as 4 + 7 = 11, is logged and the tare stays as it
            // was.
            decimal tmpWeight = tareWeight + WeightOut;
            if (tmpWeight > 10)
            {
                Log.WriteLog("BiCai_ECO_ASIA命令SendTare", "去皮: 皮重不能大于10KG，当前皮重" + tmpWeight.ToString("f2"), null);
                return;
            }
            // The new tare reaches the scale with the next poll.
            tareWeight = tmpWeight;
            
        }

        
        /// <summary>
        /// 清除
        /// </summary>
        /// <param name="rbuf">当前称返回的价钱数据</param>
        public override void CleanTare(string rbuf)
        {
            // Takes effect on the next poll, which sends "eco00000".
            tareWeight = 0;
            Log.WriteLog("BiCai_ECO_ASIA命令CleanTare：", "清皮", null);
        }
        /// <summary>
        /// 发送数据到电子秤处理部分
        /// </summary>
        public void SendCmdToScale()
        {
            // The tare is sent in grams (three decimal places of kg), padded to 5 places, for
            // example 1.5 and 1.500 both become "01500".
            string value = "eco" + Convert.ToInt32(tareWeight * 1000).ToString("D5");
            try
            {
                // Nothing is written or read while IsOpened is false, and resultValue then keeps
                // the previous reply.
                if (IsOpened == true)
                {
                    SerialPortCurrentInstance.Write(value);
                    // The fixed pause gives the scale time to answer. ReadExisting then returns
                    // only the text that has arrived, without waiting, so a reply still arriving
                    // is read partly on this poll and partly on the next.
                    System.Threading.Thread.Sleep(100);
                    resultValue = SerialPortCurrentInstance.ReadExisting(); //这个值，也是在界面刷新的时候去拿的，
                }
            }
            catch
            {
                // After a failure, resultValue is unchanged and the previous reply is parsed
                // again.
                Log.WriteLog("BiCai_ECO_ASIA命令SendCmdToScale：", "命令发送失败-eco " + value, null);
            }
        }
    }
}
