/*
 * Drives a price scale over a serial port with System.IO.Ports.SerialPort, filling in port
 * settings and state inherited from the CalulateWeight base. ScaleInit turns a positional string
 * array into those settings, Open builds and opens the SerialPort from them, and SendDataToScale
 * writes raw bytes only while IsOpened is true. Each GetScaleReturnParams call sends a one-byte
 * request, waits, and reads whatever text has arrived. When that reply has at least seven chars,
 * it parses a weight from the first seven and marks the weight stable. It then returns flags,
 * weight and tare to the caller as a string dictionary, and Close releases the port.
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
    public class DaHua_15AB_CeShi : CalulateWeight
    {
        /// <summary>
        /// The display name and this class's type name are joined with an asterisk into one string.
        /// </summary>
        public static string ScaleNameType = "大华-ASC-15AB-试用版-计价秤*" + typeof(DaHua_15AB_CeShi).Name;//秤类型名
        public static string ScaleTip = "1、端口默认为COM1，可根据情况自行选择" + Environment.NewLine + "2、波特率：9600" + Environment.NewLine + "3、数据位：8位" + Environment.NewLine + "4、停止位：1个" + Environment.NewLine + "5、奇偶校验：无";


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
            // These keys and defaults serve the settings list, but ScaleInit reads its array by
            // position as baud rate, data bits, port name, stop bits, parity, which is not the
            // order the keys are added in, so the caller must map them.
            Dictionary<string, string> dictArg = new Dictionary<string, string>();
            dictArg.Add("WeighPort", "COM1");
            dictArg.Add("BaudRate", "9600");
            dictArg.Add("DataLength", "8");
            dictArg.Add("StopLength", "1");
            // OddEven "0" meets case "0" in ScaleInit's parity switch and so gives Parity.None.
            dictArg.Add("OddEven", "0");
            return dictArg;
        }


        public override void UIControl(Dictionary<string, string> ControlParams)
        {
            // Dictionary.Add throws ArgumentException on an existing key, so ControlParams must
            // not already hold any of these names; Interval is the only value here that is not
            // "true" or "false".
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
            // A null array is only logged; indexing it on the next lines then throws
            // NullReferenceException, which the catch logs too, and no setting is changed.
            if (comParams == null)
            {
                Log.WriteLog("大华-ASC-15AB-试用版的ScaleInit：", "初始参数为空");
            }
            try
            {
                // Assignments run in order, so if the baud rate fails to parse, data bits, port
                // name, stop bits and parity all keep their earlier values.
                BaudRate = Convert.ToInt32(comParams[0].ToString());
                DataBits = Convert.ToInt32(comParams[1].ToString());
                PortName = Convert.ToString(comParams[2].ToString());

                string StopBit = Convert.ToString(comParams[3].ToString());
                string parity = Convert.ToString(comParams[4].ToString());

                // Only the exact texts "0" to "3" are matched; anything else, such as "1.5", falls
                // to StopBits.None rather than OnePointFive.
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
                // An unknown parity code such as "5" or "" falls back to None, the same as "0".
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
                Log.WriteLog("大华-ASC-15AB-试用版","ScaleInit: "+er.ToString());            
            }
        }

        public override void SendFirstCommandToScale()
        {
            // This is the same single request byte that GetScaleReturnParams sends before each
            // read.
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
                
                // While the port is closed, nothing is written and nothing is logged, so the call
                // returns without any sign that nothing was sent.
                if (IsOpened == true)
                {
                    SerialPortCurrentInstance.Write(buffer,0,buffer.Length);
                }

            }
            catch
            {
                // For a non-null array, ToString yields only its type name, so this log line does
                // not show the bytes that failed to go out.
                Log.WriteLog("大华-ASC-15AB-试用版的发送命令状态：", "命令发送失败" + (buffer == null ? null : buffer.ToString()));
            }
        }
 
        public override void Open()
        {
            try
            {
                // A new SerialPort is built only when the port is not already open; otherwise the
                // existing instance is kept.
                if (IsOpened == false)
                {
                    SerialPortCurrentInstance = new SerialPort(PortName,BaudRate,MyParity,DataBits,StopBits);
                    // If Open throws because the port is missing or in use, the catch logs only
                    // the message, IsOpened stays false and SerialPortCurrentInstance keeps the
                    // unopened port.
                    SerialPortCurrentInstance.Open();
                    IsOpened = SerialPortCurrentInstance.IsOpen;
                }
                // This is logged on every call, including calls where the port was already open
                // and no new instance was built.
                Log.WriteLog("大华-ASC-15AB-试用版", "请求打开端口状态：" + IsOpened.ToString()+" "+PortName+" "+BaudRate.ToString()+" "+MyParity.ToString()+" "+DataBits.ToString()+" "+StopBits.ToString());
            }
            catch (Exception er)
            {
                Log.WriteLog("大华-ASC-15AB-试用版", "Open打开异常：" + er.Message);
            }
        }

        public override void Close()
        {
            try
            {
                if (IsOpened == true)//如果端口打开
                {
                    SerialPortCurrentInstance.Close();
                    // IsOpened is read back from the port after Close, so it holds whatever
                    // SerialPort reports rather than a forced false.
                    IsOpened = SerialPortCurrentInstance.IsOpen;
                }
            }
            catch
            {
                Log.WriteLog("大华-ASC-15AB-试用版的关闭串口：", IsOpened.ToString());
            }
        }
  
        private decimal GetWeight(string resultByte)
        {
            decimal result = (decimal)0;

            Log.WriteLog("DaHua_30AB", "获取数据:" + resultByte);
            string integerPart = string.Empty;
            string fractionPart = string.Empty;
            string weightText = string.Empty;
            string digits = string.Empty;
            try
            {
                // Only the first seven chars are used, trimmed of spaces; Substring throws on
                // anything shorter, which the caller's check of at least seven chars prevents.
                digits = resultByte.Substring(0, 7).Trim();
                // With four digits, the first is the integer part and the rest are three decimals:
                // "1234" becomes "1.234", which is 1.234.
                if (digits.Length == 4)
                {
                    integerPart = digits.Substring(0, 1);
                    fractionPart = digits.Substring(1, 3);
                    weightText = integerPart + "." + fractionPart;
                    result = Convert.ToDecimal(weightText);
                }
                // With five digits, two are integer digits and three are decimals: "12345" gives
                // 12.345; any other trimmed length leaves result at 0.
                if (digits.Length == 5)
                {
                    integerPart = digits.Substring(0, 2);
                    fractionPart = digits.Substring(2, 3);
                    weightText = integerPart + "." + fractionPart;
                    result = Convert.ToDecimal(weightText);
                }
                Log.WriteLog("DaHua_30AB", "重量: " + result.ToString());
            }
            catch (Exception er)
            {
                // A parse failure is logged and 0 is returned, the same value as for a field of
                // unrecognised length.
                Log.WriteLog("大华-ASC-15AB-试用版", "1111: " + er.ToString());
            }
            return result;
        }

        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            string resultByte = string.Empty;
            dictParams = new Dictionary<string, string>();
            try
            {
                byte[] bytesSend = new byte[] { 0x50 };
                SendDataToScale(bytesSend);
                // The reply to this request is read 100 ms after it, once the scale has answered.
                System.Threading.Thread.Sleep(100);
                // ReadExisting drains everything buffered so far, including text left over from
                // earlier polls, and only the first seven chars of the whole string are parsed.
                resultByte = SerialPortCurrentInstance.ReadExisting();
                // Any reply of 7 or more chars marks the weight stable; IsStable is never set back
                // to false here.
                if (!string.IsNullOrEmpty(resultByte) && resultByte.Length >= 7)
                {
                    WeightOut = GetWeight(resultByte);
                    IsStable = true;
                }
                else
                {
                    // On an empty or short reply WeightOut is not touched, so the dictionary
                    // repeats the last parsed weight; the extra 50 ms just lengthens this poll.
                    System.Threading.Thread.Sleep(50);
                }
            }
            catch (Exception er)
            {
                // A read on a port that was never opened fails here, and the dictionary is still
                // filled below.
                Log.WriteLog("大华-ASC-15AB-试用版", "GetScaleReturnParams: " + er.ToString());
            }


            // The keys are added after the try block, so they come back even when polling threw;
            // bools appear as "True" or "False".
            dictParams.Add("IsStable", this.IsStable.ToString());
            dictParams.Add("IsZero", this.IsZero.ToString());
            dictParams.Add("IsSuttle", this.IsSuttle.ToString());
            dictParams.Add("IsOverLoad", this.IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", this.IsBelowLoad.ToString());
            dictParams.Add("Weight", this.WeightOut.ToString());
            dictParams.Add("TareWeight", this.tareWeight.ToString());
            dictParams.Add("ErrorMessage", this.MessageOut);
        }
        #endregion
    }
}
