/*
 * Polls a price scale over a serial port with System.IO.Ports.SerialPort, using port settings and
 * state inherited from the CalulateWeight base. The class has no access modifier, so it is
 * internal to its assembly. ScaleInit turns a positional string array into those settings, and
 * Open and Close manage the SerialPort built from them. Each GetScaleReturnParams call writes a
 * one-byte request, waits, reads all buffered text and hands it to GetWeight, which sets IsStable
 * and parses the weight from chars 1 to 8. The weight from that single poll, not a stored one, is
 * what goes back in the result dictionary.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using CalculateWeightScale;

namespace ZenveVia
{
    /// <summary>
    /// 大华-ASC-15AB-计价秤-串口方式
    /// </summary>
    class DaHua_Acs15AB : CalulateWeight
    {
        public static string ScaleNameType = "大华-ASC-15AB-计价秤*" + typeof(DaHua_Acs15AB).Name;//秤类型名
        public static string ScaleTip = "1、端口默认为COM1，可根据情况自行选择" + Environment.NewLine + "2、波特率：9600" + Environment.NewLine + "3、数据位：8位" + Environment.NewLine + "4、停止位：1个" + Environment.NewLine + "5、奇偶校验：无" + Environment.NewLine + "6、清除+6，设置RS232--3应答模式,点累计确定";

        #region private fields

        #endregion

        public string SaveData = ""; //测试使用
        /// <summary>
        /// 当前重量是否稳定
        /// </summary>
        public bool IsStable = false;

        public decimal tareWeight = 0;
        /// <summary>
        /// 是否处于清零状态
        /// </summary>
        public bool IsZero = false;
        public bool IsSuttle = false;

        public bool IsOverLoad = false;  //是否超载
        public bool IsBelowLoad = false; //是否低于最低载量

        #region inherit methods
        /// <summary>
        /// 默认参数列表
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, string> defaultArguments()
        {
            // ScaleInit expects its array as baud rate, data bits, port name, stop bits, parity,
            // not in the order these keys are listed.
            Dictionary<string, string> dictArg = new Dictionary<string, string>();
            dictArg.Add("WeighPort", "COM1");
            dictArg.Add("BaudRate", "9600");
            dictArg.Add("DataLength", "8");
            dictArg.Add("StopLength", "1");
            dictArg.Add("OddEven", "0");
            return dictArg;
        }


        public override void UIControl(Dictionary<string, string> ControlParams)
        {
            // Dictionary.Add rejects a key that is already present, so ControlParams must not hold
            // these names beforehand.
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
        /// 初始化对称连接端口
        /// </summary>
        /// <param name="comParams"></param>
        public override void ScaleInit(string[] comParams)
        {
            // A null array is logged and then indexed anyway; the resulting NullReferenceException
            // is caught and logged, and no setting changes.
            if (comParams == null)
            {
                Log.WriteLog("大华-ASC-15AB的ScaleInit：","初始参数为空");
            }
            try
            {
                // Because each field is assigned in turn, an exception at one index leaves every
                // later setting at its old value.
                BaudRate = Convert.ToInt32(comParams[0].ToString());
                DataBits = Convert.ToInt32(comParams[1].ToString());
                PortName = Convert.ToString(comParams[2].ToString());
                
                string StopBit = Convert.ToString(comParams[3].ToString());
                string parity = Convert.ToString(comParams[4].ToString());

                // Only the exact strings "0" to "3" are recognised; other text falls to
                // StopBits.None.
                switch (StopBit)
                {
                    case "0":
                        StopBits = System.IO.Ports.StopBits.None;//没有停止位
                        break;
                    case "1":
                        StopBits = System.IO.Ports.StopBits.One;//一个停止位
                        break;
                    case "2":
                        StopBits = System.IO.Ports.StopBits.Two;//两个停止位
                        break;
                    case "3":
                        StopBits = System.IO.Ports.StopBits.OnePointFive;//1.5个停止位
                        break;
                    default:
                        StopBits = System.IO.Ports.StopBits.None;//没有停止位
                        break;
                }
                // Unknown parity codes, e.g. "7", fall back to Parity.None.
                switch (parity)///奇偶校验
                {
                    case "0":
                        MyParity = System.IO.Ports.Parity.None;//无校验
                        break;
                    case "1":
                        MyParity = System.IO.Ports.Parity.Odd;//奇校验
                        break;
                    case "2":
                        MyParity = System.IO.Ports.Parity.Even;// 偶校验
                        break;
                    case "3":
                        MyParity = System.IO.Ports.Parity.Mark;//标记校验
                        break;
                    case "4":
                        MyParity = System.IO.Ports.Parity.Space;// 空格检验
                        break;
                    default:
                        MyParity = System.IO.Ports.Parity.None;//无校验
                        break;
                }
            }
            catch (Exception er)
            {
                Log.WriteLog("大华-ASC-15AB","ScaleInit: "+er.ToString());            
            }
        }

        public override void SendFirstCommandToScale()
        {
            // The same request byte is written at the start of every GetScaleReturnParams call.
            byte[] bytesSend = new byte[] { 0x50 };
            SendDataToScale(bytesSend);
        }


        /// <summary>
        /// 发送控制命令
        /// </summary>
        /// <param name="buffer"></param>
        public override void SendDataToScale(byte[] buffer)
        {
            try
            {
                // While the port is not open, the write is skipped without any log entry.
                if (IsOpened == true)
                {
                    SerialPortCurrentInstance.Write(buffer,0,buffer.Length);
                }

            }
            catch
            {
                // Only the array's type name reaches the log, not its contents.
                Log.WriteLog("大华-ASC-15AB的发送命令状态：", "命令发送失败" + (buffer == null ? null : buffer.ToString()));
            }
        }

        public override void Open()
        {
            try
            {
                // An already open port is reused, and only the state line below is logged.
                if (IsOpened == false)
                {
                    SerialPortCurrentInstance = new SerialPort(PortName,BaudRate,MyParity,DataBits,StopBits);
                    SerialPortCurrentInstance.Open();
                    IsOpened = SerialPortCurrentInstance.IsOpen;
                }
                Log.WriteLog("大华-ASC-15AB", "请求打开端口状态：" + IsOpened.ToString() + " " + PortName + " " + BaudRate.ToString() + " " + MyParity.ToString() + " " + DataBits.ToString() + " " + StopBits.ToString());
            }
            catch (Exception er)
            {
                // On a failed Open, the message is logged and IsOpened stays false.
                Log.WriteLog("大华-ASC-15AB", "Open打开异常：" + er.Message);
            }
        }

        public override void Close()
        {
            try
            {
                if (IsOpened == true)//如果端口打开
                {
                    SerialPortCurrentInstance.Close();
                    // IsOpened is refreshed from the port after closing, so the next Open builds a
                    // new SerialPort.
                    IsOpened = SerialPortCurrentInstance.IsOpen;
                }
            }
            catch
            {
                Log.WriteLog("大华-ASC-15AB的关闭串口：", IsOpened.ToString());
            }
        }

        private decimal GetWeight(string resultByte)
        {
            decimal result = (decimal)0;

            try
            {
                // This sleep adds 100 ms to each poll on top of the 100 ms wait in
                // GetScaleReturnParams.
                System.Threading.Thread.Sleep(100);
                string data = CharTranslateUtil.StringToHex(resultByte);
                // A reply whose hex form equals this fixed pattern clears IsStable and yields
                // weight 0.
                if (data == "3F3F3F3F3F")
                {
                    IsStable = false;
                }
                // If a reply both matches the pattern and is longer than ten chars, this check
                // runs second and IsStable ends true; a shorter reply that does not match leaves
                // IsStable unchanged.
                if (!string.IsNullOrEmpty(resultByte) && resultByte.Length > 10)
                {
                    IsStable = true;
                    // The eight chars after the first are trimmed and parsed, e.g. a reply whose
                    // chars 1 to 8 are "  12.345" gives 12.345; a parse error leaves result at 0
                    // and is logged.
                    result = Convert.ToDecimal(resultByte.Substring(1, 8).Trim());
                }
            }
            catch (Exception er)
            {
                Log.WriteLog("大华-ASC-15AB", "1111: " + er.ToString());
            }
            return result;
        }

        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            // This starts at 0 and is reported as the weight, so a failed or short poll reports 0
            // rather than the last good reading.
            decimal validWeightInfo = 0;//记录获取到的有效重量。
            string carryWeight = string.Empty;
            dictParams = new Dictionary<string, string>();

            try
            {
                byte[] bytesSend = new byte[] { 0x50 };
                SendDataToScale(bytesSend);
                // The reply to this request is read 100 ms after it, once the scale has answered.
                System.Threading.Thread.Sleep(100);
                // ReadExisting returns everything buffered, including text left from earlier
                // polls, and GetWeight parses it as one reply.
                string resultByte = SerialPortCurrentInstance.ReadExisting();
                validWeightInfo = GetWeight(resultByte);
            }
            catch (Exception er)
            {
                Log.WriteLog("大华-ASC-15AB", "GetScaleReturnParams: " + er.ToString());
            }

            // The keys are added after the try block, so the caller gets them even if sending or
            // reading threw.
            dictParams.Add("IsStable", this.IsStable.ToString());

            dictParams.Add("IsZero", this.IsZero.ToString());
            dictParams.Add("IsSuttle", this.IsSuttle.ToString());
            dictParams.Add("IsOverLoad", this.IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", this.IsBelowLoad.ToString());
            // Unlike the stored WeightOut, this value comes only from this poll's reply.
            dictParams.Add("Weight", validWeightInfo.ToString());
            dictParams.Add("TareWeight", this.tareWeight.ToString());
            dictParams.Add("ErrorMessage", this.MessageOut);
        }
        #endregion
    }
}
