/*
 * Drives a price-computing scale over a serial port. ScaleInit turns a string array into the
 * inherited port settings, Open builds and opens a SerialPort from those settings, and
 * GetScaleReturnParams reads whatever text the port has buffered and parses a weight from it.
 * ScaleInit must run before Open, because Open uses only the stored settings. Open must succeed
 * before SendDataToScale or a read can reach the device. The parsed weight and the stability flag
 * are held in instance state, so a poll that finds too little data reports the values kept from
 * the last good reading, while the other status flags and the tare stay at their initial values in
 * this class.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using CalculateWeightScale;
using System.Net.Sockets;
using System.Threading;

namespace ZenveVia
{
	public class DaHua_Asc60AB:CalulateWeight
    {
        #region 可初始化
        /// <summary>
        /// Display text and class name joined by an asterisk; the part after the asterisk is this
        /// class's own name.
        /// </summary>
        public static string ScaleNameType = "大华-ASC-60AB-计价秤*DaHua_Asc60AB";
        /// <summary>
        /// User-facing hint whose port, baud rate, data bits, stop bits and parity agree with the
        /// values returned by defaultArguments.
        /// </summary>
        public static string ScaleTip = "1、端口默认为COM1，可根据情况自行选择\r\n2、波特率：9600\r\n3、数据位：8位\r\n4、停止位：1个\r\n5、奇偶校验：无";
		
		/// <summary>
		/// Builds a new dictionary on every call, so a caller can edit the result without affecting
		/// later calls. The stop-bit and parity entries use the same string codes that ScaleInit
		/// switches on: "1" becomes StopBits.One and "0" becomes Parity.None.
		/// </summary>
		public static Dictionary<string, string> defaultArguments()
        {
            Dictionary<string, string> ComParams = new Dictionary<string, string>();
            ComParams.Add("WeighPort", "COM1");
            ComParams.Add("BaudRate", "9600");
            ComParams.Add("DataLength", "8");
            ComParams.Add("StopLength", "1");
            ComParams.Add("OddEven", "0");
            return ComParams;
        }
        #endregion

        #region 可变量
        public string SaveData = "";
        public Boolean IsStable = false;
        public decimal tareWeight = 0;
        public Boolean IsZero = false;
        public Boolean IsSuttle = false;
        public Boolean IsOverLoad = false;
        public Boolean IsBelowLoad = false;

        public DaHua_Asc60AB()
        {
        }

        /// <summary>
        /// 初始显示内容的控制
        /// </summary>
        /// <param name="ControlParams">Name="PanelWeightState":承载称重状态的面板;Name="PanelWeightData":承载称重数据的面板;
        /// Name="PanelWeightButton":承载称重数据的面板;Name="lblWeightState":称重状态内容的标签;Name="plStable":稳定状态标志的面板;
        /// Name="lblStable":稳定状态的标签;Name="plZero":零点状态标志的面板;Name="lblZero":零点状态的标签;Name="plSuttle":网重状态标志的面板;
        /// Name="lblSuttle":网重状态的标签;Name="lblScaleWeight":称重数据内容的标签;Name="lblNumScaleWeight":称重数据数值的标签;
        /// Name="lblTareWeight":去皮重量内容的标签;Name="lblNumTareWeight":去皮重量数值的标签;
        ///Name="btnRefWeight":读取称重数据的按钮;Name="SendZero":公斤置零按钮;Name="SendTare":去皮按钮;
        ///Name="CleanTare":清皮按钮;Name="Interval":取数据间隔</param>
        public override void UIControl( Dictionary<string, string> ControlParams)
        {
            // Dictionary.Add throws on a key that is already present, so the caller must pass a
            // dictionary holding none of these keys. The zero, net and tare indicators are hidden
            // because this class never updates IsZero, IsSuttle or tareWeight.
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
        /// 使用新的秤时，初始化新的秤的参数设置
        /// </summary>
        /// <param name="comParams">使用传入的参数，进行Com口相关的初始设置</param>
        public override void ScaleInit(string[] comParams)
        {
            // A null array is only logged here; the indexing below then throws, and the catch logs
            // that as well, leaving every setting unchanged.
            if (comParams == null)
            {
                Log.WriteLog("大华-ASC-60AB的ScaleInit：", "初始参数为空");
            }

            try
            {
                // Positions are fixed: [0] baud rate, [1] data bits, [2] port name, [3] stop-bit
                // code, [4] parity code. Fields are assigned one at a time, so a bad entry keeps
                // the assignments made before it. For example, a non-numeric [1] leaves the new
                // BaudRate in place and throws before PortName is set, and fewer than five entries
                // throw when a missing index is reached.
                this.BaudRate = Convert.ToInt32(comParams[0].ToString());
                this.DataBits = Convert.ToInt32(comParams[1].ToString());
                this.PortName = Convert.ToString(comParams[2].ToString());
                string stopBits = Convert.ToString(comParams[3].ToString());
                string oddEven = Convert.ToString(comParams[4].ToString());

                // Codes "0" to "3" map to None, One, Two and OnePointFive; any other text falls
                // back to None.
                switch (stopBits)
                {
                    case "0":
                        this.StopBits = StopBits.None;
                        break;

                    case "1":
                        this.StopBits = StopBits.One;
                        break;
                    case "2":
                        this.StopBits = StopBits.Two;
                        break;

                    case "3":
                        this.StopBits = StopBits.OnePointFive;
                        break;

                    default:
                        this.StopBits = StopBits.None;
                        break;
                }

                // Codes "0" to "4" map to None, Odd, Even, Mark and Space; any other text falls
                // back to None.
                switch (oddEven)
                {
                    case "0":
                        this.MyParity = System.IO.Ports.Parity.None;
                        break;

                    case "1":
                        this.MyParity = System.IO.Ports.Parity.Odd;
                        break;

                    case "2":
                        this.MyParity = System.IO.Ports.Parity.Even;
                        break;

                    case "3":
                        this.MyParity = System.IO.Ports.Parity.Mark;
                        break;

                    case "4":
                        this.MyParity = System.IO.Ports.Parity.Space;
                        break;

                    default:
                        this.MyParity = System.IO.Ports.Parity.None;
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("大华-ASC-60AB", "ScaleInit: " + ex.ToString());
            }
        }

        /// <summary>
        /// 用于打开串口后，发送第一条命令，可用于相关初次交互和初始状态的判断。
        /// </summary>
        public override void SendFirstCommandToScale()
        {
            // Sent through SendDataToScale, so the byte is dropped without any error if the port
            // is not open yet; call this after Open.
            byte[] buffer = { 0x50 };
            SendDataToScale(buffer);
        }

        /// <summary>
        /// 发送数据到电子秤中，根据电子秤的协议而定
        /// </summary>
        /// <param name="buffer">传入的字符串</param>
        public override void SendDataToScale(byte[] buffer)
        {
            try
            {
                // Writes only after Open has marked the port open; otherwise the bytes are
                // discarded and nothing is logged.
                if (this.IsOpened)
                {
                    this.SerialPortCurrentInstance.Write(buffer, 0, buffer.Length);
                }
            }
            catch
            {
                Log.WriteLog("大华-ASC-60AB的发送命令状态：", "命令发送失败" + buffer);
            }
        }

        /// <summary>
        /// 打开电子秤
        /// </summary>
        public override void Open()
        {
            try
            {
                // A new SerialPort is created only when the port is not already open, so an open
                // instance is kept for later reads and writes.
                if (!this.IsOpened)
                {
                    // Built from the settings stored by ScaleInit. If opening fails, the exception
                    // is caught below and IsOpened stays false, so the next call to Open tries
                    // again.
                    this.SerialPortCurrentInstance = new System.IO.Ports.SerialPort(this.PortName, this.BaudRate, this.MyParity, this.DataBits, this.StopBits);
                    this.SerialPortCurrentInstance.Open();
                    // Taken from the port's own state, which is what SendDataToScale and Close
                    // check before using the port.
                    this.IsOpened = this.SerialPortCurrentInstance.IsOpen;
                }
                // Logged on every call, including calls where the port was already open and
                // nothing changed.
                Log.WriteLog("大华-ASC-60AB", "请求打开端口状态：" + this.IsOpened.ToString() + " " + this.PortName + " " + this.BaudRate.ToString() + " " + this.MyParity.ToString() + " " + this.DataBits.ToString() + " " + this.StopBits.ToString());
            }
            catch (Exception ex)
            {
                Log.WriteLog("大华-ASC-60AB", "Open打开异常：" + ex.Message);
            }
        }
        /// <summary>
        /// 关闭电子秤
        /// </summary>
        public override void Close()
        {
            try
            {
                if (this.IsOpened)
                {
                    this.SerialPortCurrentInstance.Close();
                    // Read back from the port instead of being set to false, so IsOpened shows
                    // whether the port really closed.
                    this.IsOpened = this.SerialPortCurrentInstance.IsOpen;
                }
            }
            catch
            {
                Log.WriteLog("大华-ASC-60AB的关闭串口：", this.IsOpened.ToString());
            }
        }

        /// <summary>
        /// Takes the first seven characters of the reply, trims the spaces and inserts a decimal
        /// point before the last two digits. For example, "   1234" trims to "1234" and becomes
        /// 12.34, and "    567" becomes 5.67. Any other trimmed length leaves the result at 0.
        /// Non-numeric text, or a decimal separator that does not match the current culture used by
        /// Convert.ToDecimal, is caught and logged and also returns 0.
        /// </summary>
        private decimal GetWeight(string resultByte)
        {
            decimal weight = 0;
            string strInt = string.Empty;
            string strDecimal = string.Empty;
            string strResult = string.Empty;
            string StrFormat = string.Empty;

            try
            {
                StrFormat = resultByte.Substring(0, 7).Trim();
                if (StrFormat.Length == 3)
                {
                    strInt = StrFormat.Substring(0, 1);
                    strDecimal = StrFormat.Substring(1, 2);
                    strResult = strInt + "." + strDecimal;
                    weight = Convert.ToDecimal(strResult);
                }
                if (StrFormat.Length == 4)
                {
                    strInt = StrFormat.Substring(0, 2);
                    strDecimal = StrFormat.Substring(2, 2);
                    strResult = strInt + "." + strDecimal;
                    weight = Convert.ToDecimal(strResult);
                }

                Log.WriteLog("大华-ASC-60AB", "重量: " + weight.ToString());
            }
            catch (Exception ex)
            {
                Log.WriteLog("大华-ASC-60AB", "1111: " + ex.ToString());
            }
            return weight;
        }

        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            string strError = string.Empty;
            dictParams = new Dictionary<string, string>();
            try
            {
                // ReadExisting returns whatever text has arrived since the last read, without
                // waiting for more.
                string strResult = this.SerialPortCurrentInstance.ReadExisting();
                Log.WriteLog("大华-ASC-60AB", "获取数据:" + strResult);
                // At least ten characters are needed before parsing. Shorter or empty reads sleep
                // for 100 ms and keep the previous WeightOut and IsStable, which are then reported
                // again below.
                if (!string.IsNullOrEmpty(strResult) && strResult.Length >= 10)
                {
                    WeightOut = GetWeight(strResult);
                    // Nothing in this class sets this back to false, so after the first long
                    // enough read every later poll reports stable.
                    IsStable = true;
                }
                else
                {
                    Thread.Sleep(100);
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("大华-ASC-60AB", "GetScaleReturnParams: " + ex.ToString());
            }

            //除了称重重量的其它参数即表示的意义相同即可
            dictParams.Add("IsStable", IsStable.ToString());
            // These entries are added even after an exception, so the caller always receives all
            // eight keys; in this class only Weight and IsStable ever change between polls.
            dictParams.Add("IsZero", IsZero.ToString());
            dictParams.Add("IsSuttle", IsSuttle.ToString());
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());
            dictParams.Add("Weight", WeightOut.ToString());
            dictParams.Add("TareWeight", tareWeight.ToString());
            dictParams.Add("ErrorMessage", MessageOut);
        }
        #endregion
    }
}
