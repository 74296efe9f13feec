/*
 * Polls a price scale over a serial port with a single 0x50 byte and decodes its text reply into a
 * weight. ScaleInit fills the port settings from a string array, and Open builds the port from
 * them. Each GetScaleReturnParams call clears the input, sends the poll, waits, reads what arrived
 * and passes it to GetWeight, which reads the reply's hex form at fixed character positions. Of
 * the public status fields declared below, only IsStable changes in this class, so the others and
 * tareWeight report their initial values unless set from outside.
 */
using System;
using System.Collections.Generic;
using CalculateWeightScale;
using System.IO.Ports;
using System.Threading;
using BarcodeLib;

namespace ZenveVia
{
    public class KaiShi_CAS_PLUS_U215CN : CalculateWeightScale.CalulateWeight
    {
        public static string ScaleNameType = "上海凯士-U215CN-计价秤*KaiShi_CAS_PLUS_U215CN";
        public static string ScaleTip = "1、端口默认为COM1，可根据情况自行选择\r\n2、波特率：9600\r\n3、数据位：8位\r\n4、停止位：1个\r\n5、奇偶校验：无";

        public KaiShi_CAS_PLUS_U215CN()
        {

        }
        public string SaveData = "";
        public bool IsStable = false;
        public decimal tareWeight = 0;
        public bool IsZero = false;
        public bool IsSuttle = false;
        public bool IsOverLoad = false;
        public bool IsBelowLoad = false;

        /// <summary>
        /// The defaults match the tip text: COM1, 9600 baud, 8 data bits, 1 stop bit and parity
        /// code 0.
        /// </summary>
        public static Dictionary<string, string> defaultArguments()
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            result.Add("WeighPort", "COM1");
            result.Add("BaudRate", "9600");
            result.Add("DataLength", "8");
            result.Add("StopLength", "1");
            result.Add("OddEven", "0");
            return result;
        }

        /// <summary>
        /// Shows the stable state, weight and the zero and tare buttons, and hides the zero and net
        /// indicators, tare weight, refresh and clear-tare. Dictionary.Add throws if a key is
        /// already present, so the caller must pass a dictionary without these keys.
        /// </summary>
        public override void UIControl(Dictionary<string, string> ControlParams)
        {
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
        /// comParams is read by position: [0] baud rate, [1] data bits, [2] port name, [3] stop-bit
        /// code, [4] parity code.
        /// </summary>
        public override void ScaleInit(string[] comParams)
        {
            // A null array is only logged; indexing it below then throws, and the catch logs that
            // with all settings unchanged.
            if (comParams == null)
            {
                Log.WriteLog("KaiShi_CAS_PLUS_U215CN：", "初始参数为空");
            }
            try
            {
                // Settings are assigned one by one, so a bad value, e.g. non-numeric data bits,
                // stops the method with BaudRate already updated and the rest unchanged.
                BaudRate = Convert.ToInt32(comParams[0].ToString());
                DataBits = Convert.ToInt32(comParams[1].ToString());
                PortName = Convert.ToString(comParams[2].ToString());
                String str_StopBits = Convert.ToString(comParams[3].ToString());
                String str_MyParity = Convert.ToString(comParams[4].ToString());
                #region 停止位
                // Codes 0–3 map to None, One, Two and OnePointFive; any other string falls back to
                // None.
                switch (str_StopBits)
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
                #endregion
                #region 奇偶校验
                // Codes 0–4 map to None, Odd, Even, Mark and Space; anything else falls back to
                // None.
                switch (str_MyParity)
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
                #endregion
            }
            catch (Exception e)
            {
                Log.WriteLog("KaiShi_CAS_PLUS_U215CN", "ScaleInit: " + e.ToString());
            }
        }

        /// <summary>
        /// Sends the same one-byte 0x50 request that GetScaleReturnParams sends on each poll.
        /// </summary>
        public override void SendFirstCommandToScale()
        {
            byte[] arrMsg = new byte[] { 0x50 };
            this.SendDataToScale(arrMsg);
        }

        /// <summary>
        /// Writes only while IsOpened is true; failures are logged and not rethrown.
        /// </summary>
        public override void SendDataToScale(byte[] buffer)
        {
            try
            {
                if (IsOpened)
                {
                    this.SerialPortCurrentInstance.Write(buffer, 0, buffer.Length);
                }

            }
            catch
            {
                Log.WriteLog("KaiShi_CAS_PLUS_U215CN的发送命令状态：", "命令发送失败" + (buffer == null ? null : buffer.ToString()));
            }
        }

        public override void Open()
        {
            try
            {
                // A new SerialPort is built and opened only when IsOpened is false.
                if (!IsOpened)
                {
                    //初始化串口基本信息
                    this.SerialPortCurrentInstance = new SerialPort(this.PortName, this.BaudRate, this.MyParity, this.DataBits, this.StopBits);
                    this.SerialPortCurrentInstance.Open();
                    IsOpened = this.SerialPortCurrentInstance.IsOpen;
                }

                Log.WriteLog("KaiShi_CAS_PLUS_U215CN", "请求打开端口状态：" + IsOpened.ToString() + " " + this.PortName + " " + this.BaudRate + " " + this.MyParity + " " + this.DataBits + " " + this.StopBits);
            }
            catch (Exception e1)
            {
                // If opening fails, IsOpened stays false, so the next Open call builds another
                // port.
                Log.WriteLog("KaiShi_CAS_PLUS_U215CN", "Open打开异常：" + e1.Message);
            }
        }
        public override void Close()
        {
            try
            {
                if (IsOpened)
                {
                    this.SerialPortCurrentInstance.Close();
                    // IsOpened follows the port's own state after Close.
                    IsOpened = this.SerialPortCurrentInstance.IsOpen;
                }
            }
            catch
            {
                Log.WriteLog("KaiShi_CAS_PLUS_U215CN的关闭串口：", IsOpened.ToString());
            }
        }

        /// <summary>
        /// Returns the weight decoded from the reply's hex form and sets MessageOut, plus WeightOut
        /// in the zero case, as side effects; the value returned is only ever produced by the
        /// positional decoding below, or 0 for an empty reply.
        /// </summary>
        private decimal GetWeight(string resultByte)
        {
            decimal weight = 0;

            try
            {
                string hexStr = CharTranslateUtil.StringToHex(resultByte);
                string dataMsg = string.Format("返回电子秤称重数据：{0}，十六进制数据：{1}", resultByte, hexStr);
                // This pattern only sets the unstable message, and the decoding below still runs;
                // MessageOut is not reset elsewhere in this class.
                if (hexStr == "3F3F3F3F3F")
                {
                    MessageOut = "\n电子秤不稳定，获得称重商品的重量无效。";
                }

                // For these zero patterns or an empty reply, WeightOut becomes -1, while the value
                // returned still comes from the decoding below.
                if (hexStr == "22020302E303030204B47" || hexStr == "22020302E303030" || string.IsNullOrEmpty(hexStr))
                {
                    WeightOut = -1;
                    MessageOut = "\n电子秤称重为0，请检查电子秤是否已放商品。";
                }

                if (!string.IsNullOrEmpty(hexStr))
                {
                    // A reply shorter than 15 hex characters makes Substring throw, which is
                    // logged and rethrown. Trace for "22020302E303030": realWeight is
                    // "302E303030", aheadNumber "30" contains 3 so it becomes "0", character 3 is
                    // "2" so nothing is prepended, and realWeight characters 5, 7 and 9 give
                    // "000", so the result is 0.000.
                    string realWeight = hexStr.Substring(5, 10);
                    if (!string.IsNullOrEmpty(realWeight))
                    {
                        string aheadNumber = realWeight.Substring(0, 2);
                        // When either of the two characters is 3, only the second is kept;
                        // otherwise both stay.
                        if (aheadNumber.Contains("3")) { aheadNumber = aheadNumber.Substring(1, 1); }
                        // A digit in the byte before it supplies the tens.
                        if (hexStr.Substring(3, 1) == "3") { aheadNumber = hexStr.Substring(4, 1) + aheadNumber; }
                        string weightLastTwoStr = realWeight.Substring(2, 2);
                        // The three decimals come from every other character of realWeight, at
                        // positions 5, 7 and 9.
                        string weightlastOneStr = realWeight.Substring(5, 1);
                        string weightlastDoubleStr = realWeight.Substring(7, 1);
                        string weightlastLastStr = realWeight.Substring(9, 1);
                        string currentResult = aheadNumber + "." + weightlastOneStr + weightlastDoubleStr + weightlastLastStr;
                        weight = Convert.ToDecimal(currentResult);
                    }
                }
            }
            catch (Exception e)
            {
                Log.WriteLog("KaiShi_CAS_PLUS_U215CN", "异常: " + e.ToString());
                // Rethrown so that GetScaleReturnParams' own catch leaves weightTemp at 0.
                throw;
            }
            return weight;
        }

        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            decimal weightTemp = 0;
            string resultByte = string.Empty;
            dictParams = new Dictionary<string, string>();
            try
            {
                // Each poll clears old input, sends 0x50 and waits 100 ms for the reply.
                IsStable = false;
                SerialPortCurrentInstance.DiscardInBuffer();
                byte[] arrMsg = new byte[] { 0x50 };
                this.SendDataToScale(arrMsg);
                System.Threading.Thread.Sleep(100);
                resultByte = SerialPortCurrentInstance.ReadExisting();
                weightTemp = GetWeight(resultByte);
                if (!string.IsNullOrEmpty(resultByte))
                {
                    // A non-empty reply that decodes marks the reading stable.
                    IsStable = true;
                }
                else
                {
                    System.Threading.Thread.Sleep(1);
                }
            }
            catch (Exception e)
            {
                // Any failure, including a decode exception, leaves weightTemp at 0 and IsStable
                // false, and the dictionary below is still filled.
                Log.WriteLog("KaiShi_CAS_PLUS_U215CN", "GetScaleReturnParams: " + e.ToString());
            }
            Log.WriteLog("KaiShi_CAS_PLUS_U215CN", "重量: " + weightTemp.ToString());
            dictParams.Add("IsStable", IsStable.ToString());
            dictParams.Add("IsZero", IsZero.ToString());
            dictParams.Add("IsSuttle", IsSuttle.ToString());
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());
            // Weight uses the decimal's default formatting rather than a fixed three decimals.
            dictParams.Add("Weight", weightTemp.ToString());
            dictParams.Add("TareWeight", tareWeight.ToString());
            dictParams.Add("ErrorMessage", MessageOut);
        }
    }
}
