/*
 * Drives a price scale over a serial port whose readings arrive as comma-separated text lines.
 * ScaleInit turns five string settings into baud rate, data bits, port name, stop bits and parity,
 * and Open builds and opens the SerialPort from them. GetScaleReturnParams then reads whatever
 * text is buffered, parses the newest usable line with GetWeight and reports the status flags and
 * weight as strings. The flags live on the instance, so a read that yields no usable line leaves
 * earlier flag values in place apart from IsStable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO.Ports;
using CalculateWeightScale;

namespace CalculateWeightScale
{
    /// <summary>
    /// 台衡 计价秤
    /// </summary>
    public class TScale : CalulateWeight
    {
        /// <summary>
        /// 电子称类型
        /// </summary>
        public new static string ScaleNameType = "台衡-JSC-AHW-15-计价秤*TScale";
        /// <summary>
        /// 提示信息
        /// </summary>
        public new static string ScaleTip = "1、端口默认为COM1，可根据情况自行选择\r\n2、波特率：9600\r\n3、数据位：8位\r\n4、停止位：1个\r\n5、奇偶校验：无\r\n注意：打印使用指令打印，可根据情况自行选择";

        /// <summary>
        /// 皮重
        /// </summary>
        public decimal tareWeight;
        /// <summary>
        /// 是否稳定
        /// </summary>
        public bool IsStable;
        /// <summary>
        /// 是否为零
        /// </summary>
        public bool IsZero;
        /// <summary>
        /// 是否为净重
        /// </summary>
        public bool IsSuttle;
        /// <summary>
        /// 是否超载
        /// </summary>
        public bool IsOverLoad;
        /// <summary>
        /// 是否欠载
        /// </summary>
        public bool IsBelowLoad;
        /// <summary>
        /// 暂存
        /// </summary>
        public string SaveData = "";

        /// <summary>
        /// 台衡 计价秤子类
        /// </summary>
        public TScale()
            : base()
        {
        }

        /// <summary>
        /// 获取台衡-JSC-AHW-15-计价秤默认参数
        /// </summary>
        public static Dictionary<string, string> defaultArguments()
        {
            // The StopLength and OddEven codes are the ones ScaleInit decodes: "1" gives
            // StopBits.One and "0" gives Parity.None.
            Dictionary<string, string> dict = new Dictionary<string, string>();
            dict.Add("WeighPort", "COM1");
            dict.Add("BaudRate", "9600");
            dict.Add("DataLength", "8");
            dict.Add("StopLength", "1");
            dict.Add("OddEven", "0");
            return dict;
        }

        /// <summary>
        /// UI控制
        /// </summary>
        /// <param name="ControlParams"></param>
        public override void UIControl(Dictionary<string, string> ControlParams)
        {
            // Dictionary.Add throws ArgumentException on a key that is already present, so the
            // caller must pass a dictionary holding none of these keys.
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


        /// <summary>
        /// 台衡-JSC-AHW-15-计价秤初始化参数
        /// </summary>
        public override void ScaleInit(string[] comParams)
        {
            // A null array is only logged; execution goes on, the first index below throws
            // NullReferenceException, and the catch logs it, so no setting is changed.
            if (comParams == null)
                Log.WriteLog("TScale的ScaleInit：", "初始参数为空");
            try
            {
                // comParams is read by position: [0] baud rate, [1] data bits, [2] port name, [3]
                // stop-bit code, [4] parity code. A non-numeric entry makes Convert.ToInt32 throw,
                // and settings assigned before the failure keep their new values.
                BaudRate = Convert.ToInt32(comParams[0].ToString());
                DataBits = Convert.ToInt32(comParams[1].ToString());
                PortName = Convert.ToString(comParams[2].ToString());
                string sStopBits = Convert.ToString(comParams[3].ToString());
                string sMyParity = Convert.ToString(comParams[4].ToString());
                // Stop-bit codes run 0–3; "0" and any other text fall back to StopBits.One.
                switch (sStopBits)
                {
                    case "0":
                        StopBits = StopBits.One;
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
                        StopBits = StopBits.One;
                        break;
                }
                // Parity codes 0–4 map to None, Odd, Even, Mark and Space, and any other text
                // falls back to None. For example, "2" gives Parity.Even.
                switch (sMyParity)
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
            catch (Exception ex)
            {
                Log.WriteLog("TScale", "ScaleInit: " + ex.ToString());
            }
        }

        /// <summary>
        /// 打开台衡-JSC-AHW-15-计价秤
        /// </summary>
        public override void Open()
        {
            try
            {
                // A new SerialPort is built only while IsOpened is false, so settings changed by a
                // later ScaleInit take effect only after Close. If Open throws, the catch logs it,
                // IsOpened stays false, and SerialPortCurrentInstance already refers to the
                // unopened port.
                if (!IsOpened)
                {
                    SerialPortCurrentInstance = new SerialPort(PortName, BaudRate, MyParity, DataBits, StopBits);
                    SerialPortCurrentInstance.Open();
                    IsOpened = SerialPortCurrentInstance.IsOpen;
                }
                Log.WriteLog("TScale", "请求打开端口状态：" + this.PortName + " " + this.BaudRate.ToString() + " " + this.MyParity.ToString() + " " + this.DataBits.ToString() + " " + this.StopBits.ToString());
            }
            catch (Exception ex)
            {
                Log.WriteLog("TScale", "Open打开异常：" + ex.Message);
            }
        }

        /// <summary>
        /// 关闭台衡-JSC-AHW-15-计价秤
        /// </summary>
        public override void Close()
        {
            try
            {
                // IsOpened is refreshed from the port so that a later Open builds a new one. Any
                // exception is swallowed and only the current IsOpened value is logged.
                if (IsOpened)
                {
                    SerialPortCurrentInstance.Close();
                    IsOpened = SerialPortCurrentInstance.IsOpen;
                }
            }
            catch
            {
                Log.WriteLog("TScale的关闭串口：", IsOpened.ToString());
            }
        }

        /// <summary>
        /// 获取台衡-JSC-AHW-15-计价秤重量等数据
        /// </summary>
        /// <param name="dictParams"> key:IsStable,value:是否稳定
        /// key:IsZero,value:是否为零
        /// key:IsSuttle,value:是否为净重
        /// key:IsOverLoad,value:是否超载
        /// key:IsBelowLoad,value:是否欠载
        /// key:Weight,value:重量
        /// key:TareWeight,value:皮重
        /// key:ErrorMessage,value:错误信息
        /// </param>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            decimal weight = 0;
            string Error = string.Empty;
            dictParams = new Dictionary<string, string>();
            try
            {
                // ReadExisting returns all buffered text, which may hold several lines or a
                // partial one. If the port is missing or closed, the exception is logged, weight
                // stays 0, and the flags keep their last values.
                string resultValue = SerialPortCurrentInstance.ReadExisting();
                Log.WriteLog("TScale的GetWeight.resultValue", "电子秤返回数据" + resultValue);
                weight = this.WeightOut = GetWeight(resultValue);
            }
            catch (Exception ex)
            {
                Log.WriteLog("TScale", "GetScaleReturnParams: " + ex.ToString());
            }
            // bool.ToString gives "True" or "False", and the decimals are formatted in the current
            // culture.
            dictParams.Add("IsStable", this.IsStable.ToString());
            dictParams.Add("IsZero", this.IsZero.ToString());
            dictParams.Add("IsSuttle", this.IsSuttle.ToString());
            dictParams.Add("IsOverLoad", this.IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", this.IsBelowLoad.ToString());
            dictParams.Add("Weight", weight.ToString());
            dictParams.Add("TareWeight", this.tareWeight.ToString());
            dictParams.Add("ErrorMessage", this.MessageOut);
        }

        /// <summary>
        /// 台衡-JSC-AHW-15-计价秤把数据组装返回给调用主程序
        /// </summary>
        /// <param name="resultValue">传递过来的参数</param>
        /// <returns>返回完整的数据分析</returns>
        private decimal GetWeight(string resultValue)
        {
            // IsStable is cleared first, so it stays false unless a usable line is found. IsZero
            // and IsSuttle are rewritten only when one is found.
            this.IsStable = false;
            decimal result = 0.0000M;
            // A null input is only logged; the Split below then throws and the catch returns 0.
            if (string.IsNullOrEmpty(resultValue))
            {
                Log.WriteLog("TScale的GetWeight.resultValue", "电子秤返回数据有问题" + resultValue);
            }
            try
            {
                // Lines are scanned from the last back, so the newest complete reading wins. A
                // line counts only if it has a comma and at least 15 characters, which skips short
                // fragments.
                string[] ZData = resultValue.Split('\r');
                for (int i = ZData.Length - 1; i >= 0; i--)
                {
                    if (ZData[i].Contains(',') && ZData[i].Length >= 15)
                    {
                        // The line needs at least four comma-separated fields, or indexing throws
                        // and the catch returns 0. For example, "ST,NT,  0.500,X" gives IsStable
                        // true, IsSuttle true, IsZero false and a result of 0.500.
                        string[] param = ZData[i].ToString().Split(',');
                        string Stable = param[0].Trim();
                        string SuttleNet = param[1].Trim();
                        string nWeight = param[2].Trim();
                        string symbol = param[3].Trim();   //符号位
                        this.IsStable = Stable == "ST" ? true : false;
                        // Interior spaces are removed only for this zero test. An empty weight
                        // field makes Convert.ToDecimal throw here, so the catch returns 0.
                        this.IsZero = Convert.ToDecimal(nWeight.Replace(" ", "")) == 0.0M ? true : false;
                        this.IsSuttle = SuttleNet == "NT" ? true : false;
                        if (string.IsNullOrEmpty(nWeight))
                            break;

                        // Spaces between a minus sign and the digits are removed so that
                        // Convert.ToDecimal accepts the value; for example, "-  1.25" becomes
                        // "-1.25".
                        if (nWeight.Contains("-"))
                        {
                            nWeight = nWeight.Replace(" ", "");
                        }
                        result = Convert.ToDecimal(nWeight);
                        break;
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                Log.WriteLog("TScale", "GetWeight: " + ex.ToString());
                return 0.0000M;
            }
        }
    }
}
