/*
 * Drives a scale over a serial port by polling. Each GetScaleReturnParams call sends the current
 * tare as an "eco" command, waits 100 ms, reads the reply and parses its comma-separated fields
 * into stability, net and weight. Zero and tare are kept only in this object and are never sent as
 * separate commands; the tare reaches the scale inside the next poll's command. UIControl and
 * ScaleInit follow the base versions, except that polling runs every 200 ms and ScaleInit logs
 * nothing on success.
 */
using System;
using System.Collections.Generic;

namespace ZenveVia
{
    /// <summary>
    /// 碧彩ECO ASIA计价秤的实现
    /// </summary>
    public class BiCai_ECO_ASIA : CalulateWeight
    {
        #region 标签系统名称
        /// <summary>
        /// 标签系统名称。
        /// 1. 多个字符串需用*隔开。前台界面显示ScaleTip的信息，而不是ScaleName的具体实际名称。
        /// </summary>
        public static string ScaleNameType = "碧彩ECO ASIA-计价秤*BiCai_ECO_ASIA";
        public static string ScaleTip = "1、端口默认为COM1，可根据情况自行选择\r\n2、波特率：9600\r\n3、数据位：8位\r\n4、停止位：1个\r\n5、奇偶校验：无\r\n6、开机后按'扣重'，输入PIN码，缺省值0000，\r\n   按'保留'和'背光'可以逐个选择菜单模块，\r\n   选择到F12，切换为bizerb模式，\r\n   按'归零'退出。";
        #endregion

        /// <summary>
        /// 获取默认参数
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, string> defaultArguments()
        {
            // 9600 baud, 8 data bits, stop code 1 and parity code 0 match the settings listed in
            // ScaleTip.
            Dictionary<string, string> arguments = new Dictionary<string, string>();
            arguments.Add("WeighPort", "COM1");
            arguments.Add("BaudRate", "9600");
            arguments.Add("DataLength", "8");
            arguments.Add("StopLength", "1");
            arguments.Add("OddEven", "0");
            return arguments;
        }

        public override void UIControl(Dictionary<string, string> ControlParams)
        {
            //重量显示区
            ControlParams.Add("PanelWeightState", "true");
            // Uses the same keys and values as the base UIControl except Interval, so the same
            // no-duplicate-key rule applies.
            ControlParams.Add("PanelWeightData", "true");
            ControlParams.Add("PanelWeightButton", "true");
            //稳定区
            ControlParams.Add("lblWeightState", "true");
            ControlParams.Add("plStable", "true");
            ControlParams.Add("lblStable", "true");
            ControlParams.Add("plZero", "false");
            ControlParams.Add("lblZero", "false");
            ControlParams.Add("plSuttle", "false");
            ControlParams.Add("lblSuttle", "false");
            //重量区
            ControlParams.Add("lblScaleWeight", "true");
            ControlParams.Add("lblNumScaleWeight", "true");
            ControlParams.Add("lblTareWeight", "false");
            ControlParams.Add("lblNumTareWeight", "false");
            //按钮区
            ControlParams.Add("btnRefWeight", "false");
            ControlParams.Add("SendZero", "true");
            ControlParams.Add("SendTare", "true");
            ControlParams.Add("CleanTare", "false");
            //默认取重间隔
            ControlParams.Add("Interval", "200");   
        }

        public override void ScaleInit(string[] comParams)
        {
            if (comParams == null)
            {
                Log.WriteLog("BiCai_ECO_ASIA的ScaleInit：", "初始参数为空");
            }

            // Parses and falls back exactly as the base ScaleInit does, but does not echo the
            // result to the log.
            try
            {
                //com参数
                BaudRate = Convert.ToInt32(comParams[0].ToString());
                DataBits = Convert.ToInt32(comParams[1].ToString());
                PortName = Convert.ToString(comParams[2].ToString());
                String stopBits = Convert.ToString(comParams[3].ToString());
                String parity = Convert.ToString(comParams[4].ToString());

                switch (stopBits)
                {
                    case "0": StopBits = System.IO.Ports.StopBits.None; break;
                    case "1": StopBits = System.IO.Ports.StopBits.One; break;
                    case "2": StopBits = System.IO.Ports.StopBits.Two; break;
                    case "3": StopBits = System.IO.Ports.StopBits.OnePointFive; break;
                    default: StopBits = System.IO.Ports.StopBits.None; break;
                }

                switch (parity)
                {
                    case "0": MyParity = System.IO.Ports.Parity.None; break;
                    case "1": MyParity = System.IO.Ports.Parity.Odd; break;
                    case "2": MyParity = System.IO.Ports.Parity.Even; break;
                    case "3": MyParity = System.IO.Ports.Parity.Mark; break;
                    case "4": MyParity = System.IO.Ports.Parity.Space; break;
                    default: MyParity = System.IO.Ports.Parity.None; break;
                }
            }
            catch (Exception e)
            {
                Log.WriteLog("BiCai_ECO_ASIA", "ScaleInit: " + e.ToString());
            }
        }

        /// <summary>
        /// 发送初始命令给秤体
        /// </summary>
        public override void SendFirstCommandToScale()
        {
            // Sends the single byte 0x50; SendDataToScale drops it while the port is not marked
            // open.
            byte[] command = new byte[] { 0x50 };
            SendDataToScale(command);
        }
        /// <summary>
        /// 碧彩ECO ASIA发送数据
        /// </summary>
        /// <param name="buffer">条码数据</param>
        public override void SendDataToScale(byte[] buffer)
        {
            try
            {
                if (IsOpened)
                {
                    SerialPortCurrentInstance.Write(buffer, 0, buffer.Length);
                }
            }
            catch
            {
                Log.WriteLog("BiCai_ECO_ASIA的发送命令状态：", "命令发送失败" + buffer);
            }
        }

        /// <summary>
        /// 打开通道
        /// </summary>
        public override void Open()
        {
            try
            {
                // A new SerialPort is built from the ScaleInit settings whenever IsOpened is
                // false, so ScaleInit must run first. The attempt and the settings are logged
                // either way.
                if (IsOpened == false)
                {
                    SerialPortCurrentInstance = new System.IO.Ports.SerialPort(PortName, BaudRate, MyParity, DataBits, StopBits);
                    SerialPortCurrentInstance.Open();
                    this.IsOpened = SerialPortCurrentInstance.IsOpen;
                }
                Log.WriteLog("BiCai_ECO_ASIA", "请求打开端口状态：" + IsOpened + " " + PortName + " " + BaudRate + " " + MyParity + " " + DataBits + " " + StopBits);
            }
            catch (Exception X)
            {
                Log.WriteLog("BiCai_ECO_ASIA", "Open打开异常：" + X.Message);
            }
        }
        public override void Close()
        {
            try
            {

                // Only a port marked open is closed, and IsOpened then follows the port's state.
                if (this.IsOpened)
                {
                    SerialPortCurrentInstance.Close();
                    this.IsOpened = SerialPortCurrentInstance.IsOpen;
                }
            }
            catch
            {
                Log.WriteLog("BiCai_ECO_ASIA的关闭串口：", IsOpened.ToString());
            }
        }
        /// <summary>
        /// Holds the last raw reply. SendCmdToScale replaces it only when a write and read complete
        /// without error; otherwise the old text is parsed again.
        /// </summary>
        private string resultValue = "";
        public override void GetScaleReturnParams(out Dictionary<string,string> dictParams)
        {
            dictParams = new Dictionary<string,string>();
            try
            {
                // Polling happens only while the port is open; otherwise the dictionary repeats
                // the last stored values.
                if (SerialPortCurrentInstance.IsOpen)
                {
                    // SendCmdToScale reads the reply 100 ms after its write, once the scale has
                    // answered.
                    SendCmdToScale();
                    
                    // A reply such as "ST,NT,  1.250kg" gives stable, net and 1.250. A reply with
                    // fewer than three fields leaves the state unchanged, and a weight that fails
                    // to parse is logged by the catch.
                    string[] vs = resultValue.Split(new char[] { ',' });
                    if (vs.Length > 2)
                    {
                        this.IsSuttle = vs[1] == "NT";
                        this.IsStable = vs[0] == "ST";
                        this.IsZero = this.WeightOut == 0;
                        this.WeightOut = Convert.ToDecimal(vs[2].ToLower().Replace(" ", "").Replace("kg", ""));
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("BiCai_ECO_ASIA命令GetScaleReturnParams", "返回电子秤解析后的数据失败: " + ex.ToString());
            }

            dictParams.Add("IsStable", IsStable.ToString());
            dictParams.Add("IsZero", IsZero.ToString());
            dictParams.Add("IsSuttle", IsSuttle.ToString());
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());
            dictParams.Add("Weight", this.WeightOut.ToString());
            dictParams.Add("TareWeight", this.tareWeight.ToString());
            dictParams.Add("ErrorMessage", MessageOut);
        }

        public override void SendZero()
        {
            // Only local state is reset and nothing goes to the scale; the next poll sends a zero
            // tare.
            this.WeightOut = 0;
            this.tareWeight = 0;
        }
        public override void SendTare(string rbuf)
        {
            // The new tare is the existing tare plus the current reading, so a tare of 2 and a
            // reading of 3 give 5. A total above 10 is refused and logged, and the old tare is
            // kept.
            decimal km = this.tareWeight + this.WeightOut;

            if (km > 10)
            {
                Log.WriteLog("BiCai_ECO_ASIA命令SendTare", "去皮: 皮重不能大于10KG，当前皮重" + km.ToString("f2"));
            }
            else
            {
                this.tareWeight = km;
            }
        }
        public override void CleanTare(string rbuf)
        {
            // The next poll then sends eco00000.
            this.tareWeight = 0;
            Log.WriteLog("BiCai_ECO_ASIA命令CleanTare：", "清皮");
        }

        /// <summary>
        /// 发送指令到秤体
        /// </summary>
        public void SendCmdToScale()
        {
            // The tare goes out as "eco" and five digits in grams; a tare of 1.250 or 1.25 gives
            // "eco01250".
            string cmd = "eco" + Convert.ToInt32(this.tareWeight * 1000).ToString("D5");
            // Convert.ToInt32 rounds halves to even, so 1.2505 becomes 1250. The cap of 10 in
            // SendTare keeps the value within five digits.
            try
            {
                // Nothing is sent while IsOpened is false. The fixed 100 ms sleep blocks the
                // calling thread, and ReadExisting then returns whatever has arrived, which may be
                // a partial or empty reply.
                if (IsOpened)
                {
                    SerialPortCurrentInstance.Write(cmd);
                    System.Threading.Thread.Sleep(100);
                    resultValue = SerialPortCurrentInstance.ReadExisting();
                }
            }
            catch
            {

                Log.WriteLog("BiCai_ECO_ASIA命令SendCmdToScale：", "命令发送失败-eco " + cmd);
            }
        }
    }




}
