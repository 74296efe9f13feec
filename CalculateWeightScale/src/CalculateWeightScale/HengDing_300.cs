/*
 * Drives a serial PC scale that sends its weight as text lines. GetScaleReturnParams reads all
 * buffered characters. GetWeight scans the lines from newest to oldest for one that has a decimal
 * point and at least seven characters, taking its last character as the stability mark and the
 * rest as the weight. An incomplete trailing line is kept in SaveData and put in front of the next
 * read, so a line split across two reads is joined. Zero and tare go out as ASCII command strings
 * through SendDataToScale, which writes only while the port is open.
 */
using System;
using System.IO.Ports;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Concurrent;

namespace CalculateWeightScale
{
    public class HengDing_300 : CalulateWeight
    {
        public static string ScaleNameType = "衡顶_300PC秤*HengDing_300";
        public static string ScaleTip = "1、端口默认为COM2，可根据情况自行选择\r\n2、波特率：9600\r\n3、数据位：8位\r\n4、停止位：1个\r\n5、奇偶校验：无"
            +"\r\n6、打印请使用指令打印，端口默认值为LPT1";
        /// <summary>
        /// These status fields are declared in this class; GetWeight sets them and
        /// GetScaleReturnParams reports them. tareWeight is not assigned anywhere in this class.
        /// </summary>
        public decimal tareWeight;
        public bool IsStable;
        public bool IsZero;
        public bool IsSuttle;
        public bool IsOverLoad;
        public bool IsBelowLoad;
        public static bool IsFreshPick = true;

        /// <summary>
        /// Holds the unfinished end of the previous read between calls. GetWeight puts it in front
        /// of the next read and clears it once it decodes the newest line.
        /// </summary>
        public string SaveData = "";

        public static new Dictionary<string, string> defaultArguments()
        {
            return new Dictionary<string, string>()
            {
                {"WeighPort","COM2"},
                {"BaudRate","9600"},
                {"DataLength","8"},
                {"StopLength","1"},
                {"OddEven","0"}
            };
        }

        public HengDing_300()
            : base()
        {

        }

        public override void UIControl(Dictionary<string, string> ControlParams)
        {
            //界面控件设置
            ControlParams.Add("PanelWeightState", "true");//重量状态
            ControlParams.Add("PanelWeightData", "true");//重量数据
            ControlParams.Add("PanelWeightButton", "true");//重量控制按钮
            ControlParams.Add("lblWeightState", "true");//重量状态（标签名称）
            ControlParams.Add("plStable", "true");//是否稳定
            ControlParams.Add("lblStable", "true");//是否稳定（标签名称）
            ControlParams.Add("plZero", "false");//是否清零
            ControlParams.Add("lblZero", "false");//是否清零（标签名称）
            ControlParams.Add("plSuttle", "false");//去皮状态
            ControlParams.Add("lblSuttle", "false");//去皮状态（标签名称）
            ControlParams.Add("lblScaleWeight", "true");//秤重
            ControlParams.Add("lblNumScaleWeight", "true");//秤重数据（标签名称）
            ControlParams.Add("lblTareWeight", "false");//去皮重量
            ControlParams.Add("lblNumTareWeight", "false");//去皮重量（标签名称）
            ControlParams.Add("btnRefWeight", "false");//手动去皮按钮
            ControlParams.Add("SendZero", "true");//清零按钮
            ControlParams.Add("SendTare", "true");//去皮按钮
            ControlParams.Add("CleanTare", "false");//去皮清除按钮
            ControlParams.Add("Interval", "200");//刷新时间间隔
        }

        /// <summary>
        /// The fourth element picks StopBits ("0" and unknown codes give None) and the fifth picks
        /// Parity. A null or short array is logged, and earlier fields may already be set.
        /// </summary>
        public override void ScaleInit(string[] comParams)
        {
            if (comParams == null)
                Log.WriteLog("衡顶PC秤_300的ScaleInit：", "初始参数为空");

            try
            {
                BaudRate = Convert.ToInt32(comParams[0].ToString());
                DataBits = Convert.ToInt32(comParams[1].ToString());
                PortName = Convert.ToString(comParams[2].ToString());
                string astrParity = Convert.ToString(comParams[3].ToString());
                string aStrStopBits = Convert.ToString(comParams[4].ToString());
                switch (astrParity)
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
                switch (aStrStopBits)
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
                Log.WriteLog("衡顶PC秤_300", "ScaleInit: " + ex.ToString());
            }
        }
        public override void SendFirstCommandToScale()
        {           
        }
        
        /// <summary>
        /// Writes only while IsOpened is true, so commands given before Open are dropped silently;
        /// a write exception is logged and not rethrown.
        /// </summary>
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
                Log.WriteLog("衡顶PC秤_300的发送命令状态：", "命令发送失败" + buffer);
            }
        }

        public override void Open()
        {
            try
            {
                if (!IsOpened)
                {
                    // Built only while IsOpened is false, so a repeated Open keeps the open port;
                    // a failure leaves IsOpened false so the next call retries.
                    SerialPortCurrentInstance = new SerialPort(PortName, BaudRate, MyParity, DataBits, StopBits);
                    SerialPortCurrentInstance.Open();
                    IsOpened = SerialPortCurrentInstance.IsOpen;
                }

                Log.WriteLog("衡顶PC秤_300",
                    "请求打开端口状态：" + IsOpened + " " +
                    PortName + " " + BaudRate + " " + MyParity + " " + DataBits + " " + StopBits);
            }
            catch (Exception ex)
            {
                Log.WriteLog("衡顶PC秤_300", "Open打开异常：" + ex.Message);
            }
        }

        public override void Close()
        {
            try
            {
                if (IsOpened)
                {
                    SerialPortCurrentInstance.Close();
                    IsOpened = SerialPortCurrentInstance.IsOpen;
                    Log.WriteLog("衡顶PC秤_300的关闭串口：", IsOpened.ToString());
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("衡顶PC秤_300：", "Close改变异常：" + ex.Message);
            }
        }

        /// <summary>
        /// aOut starts at 0 and changes only when reading and decoding succeed, so an exception
        /// reports Weight "0" with the status flags from before. Weight and TareWeight use the
        /// default decimal format, not "f3".
        /// </summary>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            decimal aOut = 0;
            string resultValue = String.Empty; 
            dictParams = new Dictionary<string, string>();

            try
            {
                resultValue = SerialPortCurrentInstance.ReadExisting();
                // WeightOut takes whatever GetWeight returns, including 0 when GetWeight catches
                // an exception.
                aOut = WeightOut = GetWeight(resultValue);
            }
            catch (Exception exc)
            {
                Log.WriteLog("衡顶PC秤_300", "GetScaleReturnParams: " + exc.ToString());
            }

            dictParams.Add("IsStable", IsStable.ToString());
            dictParams.Add("IsZero", IsZero.ToString());
            dictParams.Add("IsSuttle", IsSuttle.ToString());
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());
            dictParams.Add("Weight", aOut.ToString());
            dictParams.Add("TareWeight", tareWeight.ToString());
            dictParams.Add("ErrorMessage", this.MessageOut);
        }

        /// <summary>
        /// 去PC秤返回的重量字符串
        /// </summary>
        /// <param name="resultValue"></param>
        /// <returns></returns>
        private decimal GetWeight(string resultValue)
        {
            // Cleared first, so a call that finds no usable line, including an empty read, reports
            // the weight as not stable.
            IsStable = false;

            decimal weight = weightOut;
            // When nothing was read, weightOut is returned as it is and SaveData is left
            // untouched.
            if (string.IsNullOrEmpty(resultValue))
                return weightOut;

            try
            {
                // Joins the kept fragment with the new text, so a line split across reads is
                // parsed whole.
                if (SaveData.Length > 0) resultValue = (SaveData + resultValue);

                string[] lines = resultValue.Split('\n');
                // Stops at the first line that passes the check. Example: " 12.345S\r\n 12.3"
                // splits into " 12.345S\r" and " 12.3". The second is too short and becomes
                // SaveData; the first gives weight 12.345 and IsStable true.
                for (int i = lines.Length - 1; i >= 0; i--)
                {
                    if (lines[i].Contains('.') && lines[i].Trim().Length >= 7)
                    {
                        string temp = lines[i].ToString().Trim();
                        // The last trimmed character is the stability mark, and everything before
                        // it is the weight text.
                        string weightStr = temp.Substring(0, temp.Length - 1).Trim();
                        string aStrIsStable = temp.Substring(temp.Length - 1, 1).Trim();

                        IsStable = (aStrIsStable == "S");
                        // IsZero is decided from the text before the spaces are removed below.
                        IsZero = (Convert.ToDecimal(weightStr) == 0);
                        // Set for every accepted line, whatever it contains.
                        IsSuttle = true;
                        if (!string.IsNullOrEmpty(weightStr))
                        {
                            // Spaces are removed only when a minus sign is present; for example "-
                            // 0.350" becomes "-0.350" before the parse.
                            if (weightStr.Contains("-"))
                                weightStr = weightStr.Replace(" ", "");
                            weight = Convert.ToDecimal(weightStr);
                        }
                        // Cleared only when the accepted line is the newest one. When an older
                        // line is used, the fragment saved from the newest line stays for the next
                        // call.
                        if (lines.Length - 1 == i)
                        {
                            SaveData = "";//到数组最后一个认为是刚刚返回的内容，否则是盒子中缓存的内容
                        }
                        break;
                    }
                    else
                    {
                        // Only the newest line, the trailing fragment, is kept in SaveData.
                        if (lines.Length - 1 == i)
                            SaveData = lines[i].ToString();
                    }
                }
                return weight;
            }
            catch (Exception ex)
            {
                Log.WriteLog("衡顶PC秤_300", " GetWeight: " + ex.ToString());
                // On any parse error the method returns 0, which GetScaleReturnParams stores as
                // WeightOut; flags set before the error keep their new values.
                return 0;
            }
        }

        /// <summary>
        /// 用串口发送按键指令
        /// </summary>
        public override void SendZero()
        {
            try
            {

                // The zero command is the text "<ZK>HT", passed to SendDataToScale as the byte
                // array that CharTranslateUtil.StrToAsciiByte returns.
                byte[] buf = CharTranslateUtil.StrToAsciiByte("<ZK>HT");//ASCii码转换
                SendDataToScale(buf);//发送清零命令                                                                    
            }
            catch (Exception ex)
            {
                Log.WriteLog("衡顶PC秤_300清零", "SendZero ：" + ex.ToString());
            }
        }


        /// <summary>
        /// 用串口发送按键指令
        /// </summary>
        /// <param name="rbuf"></param>
        public override void SendTare(string rbuf)
        {
            try
            {
                // rbuf is not used; every call sends the text "<TK>HT".
                byte[] buf = CharTranslateUtil.StrToAsciiByte("<TK>HT");//ASCii码转换
                SendDataToScale(buf);//发送去皮命令             
            }
            catch (Exception ex)
            {
                Log.WriteLog("衡顶PC秤_300去皮", "SendTare ：" + ex.ToString());
            }
        }
    }
}
