/*
 * Drives a price scale that sends fixed-length binary frames over a serial port and receives
 * command frames. ScaleInit and Open configure and open the SerialPort. The Send methods build
 * fixed byte frames, or a price frame, and pass them to SendDataToScale, which writes only while
 * the port is open. GetScaleReturnParams reads the buffered text, turns it into bytes and hands
 * them to GetWeight. GetWeight joins those bytes with the leftover bytes kept in SaveData, finds
 * the newest complete frame and sets the status flags. SaveData and the flags persist between
 * calls, so a frame split across two reads is completed on the next call.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using CalculateWeightScale;

namespace CalculateWeightScale
{
    /// <summary>
    /// 托利多 VIVA标准版 计价秤
    /// </summary>
    public class VivaScale : CalulateWeight
    {
        /// <summary>
        /// 电子称类型
        /// </summary>
        public new static string ScaleNameType = "托利多-VIVA标准版-计价秤*VivaScale";
        /// <summary>
        /// 提示信息
        /// </summary>
        public new static string ScaleTip = "1、端口默认为COM1，可根据情况自行选择\r\n2、波特率：9600\r\n3、数据位：7位\r\n4、停止位：1个\r\n5、奇偶校验：偶\r\n注意：打印使用指令打印，可根据情况自行选择";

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
        public byte[] SaveData = { 0x00 };

        /// <summary>
        /// VIVA标准版子类
        /// </summary>
        public VivaScale()
            : base()
        {
        }
        /// <summary>
        /// 获取托利多-VIVA标准版-计价秤默认参数
        /// </summary>
        public static Dictionary<string, string> defaultArguments()
        {
            // These codes follow ScaleInit's switches: StopLength "1" gives StopBits.One and
            // OddEven "2" gives Parity.Even, with seven data bits.
            Dictionary<string, string> dict = new Dictionary<string, string>();
            dict.Add("WeighPort", "COM1");
            dict.Add("BaudRate", "9600");
            dict.Add("DataLength", "7");
            dict.Add("StopLength", "1");
            dict.Add("OddEven", "2");
            return dict;
        }

        /// <summary>
        /// UI控制
        /// </summary>
        /// <param name="ControlParams">参数</param>
        public override void UIControl(Dictionary<string, string> ControlParams)
        {
            // These are the same keys TScale adds, but here PanelWeightButton and SendZero are
            // "true". Dictionary.Add throws on an existing key, so the dictionary must not already
            // hold any of them.
            ControlParams.Add("PanelWeightState", "true");
            ControlParams.Add("PanelWeightData", "true");
            ControlParams.Add("PanelWeightButton", "true");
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
            ControlParams.Add("SendZero", "true");
            ControlParams.Add("SendTare", "false");
            ControlParams.Add("CleanTare", "false");
            ControlParams.Add("Interval", "290");
        }

        /// <summary>
        /// 打开托利多-VIVA标准版-计价秤
        /// </summary>
        public override void Open()
        {
            try
            {
                // The port is built only while IsOpened is false, so settings from a later
                // ScaleInit apply only after Close and a new Open. If Open throws, the catch logs
                // IsOpened, which stays false.
                if (!IsOpened)
                {
                    SerialPortCurrentInstance = new SerialPort(this.PortName, this.BaudRate, this.MyParity, this.DataBits, this.StopBits);
                    SerialPortCurrentInstance.Open();
                    IsOpened = SerialPortCurrentInstance.IsOpen;
                }
                Log.WriteLog("VivaScale", "请求打开端口状态：" + this.PortName + " " + this.BaudRate.ToString() + " " + this.MyParity.ToString() + " " + this.DataBits.ToString() + " " + this.StopBits.ToString());
            }
            catch (Exception ex)
            {
                Log.WriteLog("VivaScale的打开串口：", IsOpened.ToString() + " 错误:" + ex.ToString());
            }
        }

        /// <summary>
        /// 关闭托利多-VIVA标准版-计价秤
        /// </summary>
        public override void Close()
        {
            try
            {
                // IsOpened follows IsOpen after closing, so SendDataToScale stops writing and the
                // next Open builds a new port.
                if (IsOpened)
                {
                    SerialPortCurrentInstance.Close();
                    IsOpened = SerialPortCurrentInstance.IsOpen;
                }
            }
            catch
            {
                Log.WriteLog("VivaScale的关闭串口：", IsOpened.ToString());
            }
        }

        /// <summary>
        /// 托利多-VIVA标准版-计价秤初始化参数
        /// </summary>
        public override void ScaleInit(string[] comParams)
        {
            // Null input is only logged; the indexing below then throws and the catch logs it
            // without changing any setting. Entries are read by position: [0] baud rate, [1] data
            // bits, [2] port name, [3] stop-bit code, [4] parity code.
            if (comParams == null)
                Log.WriteLog("VivaScale的ScaleInit：", "初始参数为空");
            try
            {
                BaudRate = Convert.ToInt32(comParams[0].ToString());
                DataBits = Convert.ToInt32(comParams[1].ToString());
                PortName = Convert.ToString(comParams[2].ToString());
                string sStopBits = Convert.ToString(comParams[3].ToString());
                string sMyParity = Convert.ToString(comParams[4].ToString());
                // Unlike TScale, code "0" and unknown text map to StopBits.None here, while "1" to
                // "3" give One, Two and OnePointFive.
                switch (sStopBits)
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
                // Parity codes 0–4 map to None, Odd, Even, Mark and Space; any other text gives
                // None.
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
                Log.WriteLog("VivaScale", "ScaleInit: " + ex.ToString());
            }
        }

        /// <summary>
        /// 发送命令到托利多-VIVA标准版-计价秤
        /// </summary>
        public override void SendFirstCommandToScale()
        {
            // This is a fixed five-byte command. Like every command in this class, it goes through
            // SendDataToScale and is dropped if the port is not open.
            byte[] par = new byte[] { 0x04, 0x02, 0x31, 0x30, 0x03 };
            SendDataToScale(par);
        }
        /// <summary>
        /// 发送价格命令到托利多-VIVA标准版-计价秤
        /// </summary>
        /// <param name="priceParams">单价</param>
        public override void SendPriceCommandToScale(string priceParams)
        {
            // A null or empty price becomes "0.0", which encodes as "000000".
            if (priceParams == null || priceParams == "")
            {
                priceParams = "0.0";
            }
            // The integer part is left-padded to four digits and cut to its first four. The
            // fractional part is right-padded to two and cut to two, giving six digits in all. For
            // example, "12.5" gives "0012" + "50", and "12345.678" gives "1234" + "67". A string
            // with more than one dot keeps "00" as its fraction.
            string[] str = priceParams.Split('.');

            string bt = str[0].PadLeft(4, '0').Substring(0, 4);
            string backPoint = "00";
            if (str.Length == 1)
            {
                backPoint = "00";
            }
            else if (str.Length == 2)
            {
                backPoint = str[1].ToString().PadRight(2, '0').Substring(0, 2);
            }
            priceParams = bt + backPoint;

            string strPrice = priceParams;
            int prase1 = 0;
            int prase2 = 0;
            int prase3 = 0;
            int prase4 = 0;
            int prase5 = 0;
            int prase6 = 0;

            // bt and backPoint always have four and two characters, so this test holds.
            // CharTranslateUtil.NumberAsciiValue turns each character into one byte of the frame.
            if (strPrice.Length == 6)
            {
                prase1 = CharTranslateUtil.NumberAsciiValue(strPrice.Substring(0, 1));
                prase2 = CharTranslateUtil.NumberAsciiValue(strPrice.Substring(1, 1));
                prase3 = CharTranslateUtil.NumberAsciiValue(strPrice.Substring(2, 1));
                prase4 = CharTranslateUtil.NumberAsciiValue(strPrice.Substring(3, 1));
                prase5 = CharTranslateUtil.NumberAsciiValue(strPrice.Substring(4, 1));
                prase6 = CharTranslateUtil.NumberAsciiValue(strPrice.Substring(5, 1));
            }
            // The frame has thirteen bytes: a fixed four-byte start, the six digit values between
            // two 0x1b bytes, and a closing 0x03. The cast to byte keeps only the low eight bits
            // of each value.
            byte[] par = new byte[] { 0x04, 0x02, 0x30, 0x31, 0x1b, (byte)prase1, (byte)prase2, (byte)prase3, (byte)prase4, (byte)prase5, (byte)prase6, 0x1b, 0x03 };
            SendDataToScale(par);
        }
        /// <summary>
        /// 发送皮重命令到托利多-VIVA标准版-计价秤
        /// </summary>
        public override void SendTareWeightCommandToScale()
        {
            // This fixed five-byte command has the same bytes as VivaScale4211's
            // SendTareWeightCommandToScale.
            byte[] par = new byte[] { 0x04, 0x02, 0x31, 0x33, 0x03 };
            SendDataToScale(par);
        }

        /// <summary>
        /// 将数据帧从串口发送给托利多-VIVA标准版-计价秤
        /// </summary>
        /// <param name="buffer">需要发送的缓冲区</param>
        public override void SendDataToScale(byte[] buffer)
        {
            try
            {
                // While the port is closed the buffer is dropped without any log entry. A write
                // that throws is logged with the buffer rendered by
                // CharTranslateUtil.BytesToString and is not retried.
                if (IsOpened)
                {
                    SerialPortCurrentInstance.Write(buffer, 0, buffer.Length);
                }
            }
            catch
            {
                string sSendCommand = CharTranslateUtil.BytesToString(buffer);
                Log.WriteLog("VivaScale的发送命令状态：", "命令发送失败" + sSendCommand);
            }
        }

        /// <summary>
        /// 托利多-VIVA标准版-计价秤把数据组装返回给调用主程序
        /// </summary>
        /// <param name="resultByte">传递过来的参数</param>
        /// <returns>返回完整的数据分析</returns>
        private decimal GetWeight(byte[] resultByte)
        {
            decimal result = 0.0000M;
            byte[] TempByte;
            string recevieString = CharTranslateUtil.BytesToString(resultByte);
            // On empty input the three flags are cleared, but parsing still continues over any
            // bytes held in SaveData.
            if (string.IsNullOrEmpty(recevieString))
            {
                Log.WriteLog("VivaScale的GetWeight.resultByte.ToString", "电子秤返回数据有问题" + recevieString);
                this.IsStable = false;
                this.IsZero = false;
                this.IsSuttle = false;
            }
            try
            {
                // SaveData starts as a single 0x00 byte and holds the unparsed tail of earlier
                // reads. It is placed in front of the new bytes so that a frame split across reads
                // is joined again. For example, 10 saved bytes and 20 new ones give a 30-byte
                // TempByte with the new bytes from index 10.
                if (SaveData.Length != 0)
                {
                    TempByte = new byte[SaveData.Length + resultByte.Length];
                    for (int i = 0; i < TempByte.Length; i++)
                    {
                        if (i < SaveData.Length)
                        {
                            TempByte[i] = SaveData[i];
                        }
                        else
                        {

                            TempByte[i] = resultByte[i - SaveData.Length];
                        }
                    }
                }
                else
                {
                    TempByte = resultByte;
                }
                // The scan runs from the end, so the newest frame wins. A frame is 26 bytes ending
                // in 0x03 with 0x02 exactly 25 bytes earlier; a 0x03 without that start byte is
                // skipped by continue.
                for (int i = TempByte.Length - 1; i >= 0; i--)
                {
                    if (TempByte[i] == 0x03 && i - 25 >= 0)
                    {
                        if (TempByte[i - 25] != 0x02)
                            continue;
                        byte[] statBit = new byte[1];
                        // At frame offset 4, 0x30 sets IsStable and 0x31 clears it; any other
                        // value leaves it unchanged.
                        statBit[0] = TempByte[i - 21];

                        if (statBit[0] == 0x30)
                        {
                            this.IsStable = true;
                        }
                        else if (statBit[0] == 0x31)
                        {
                            this.IsStable = false;
                        }
                        // Offsets 6 to 10 hold five weight characters, read as two integer digits
                        // and three fraction digits. For example, "01250" becomes "01.250", giving
                        // a result of 1.250.
                        string weigthValue = CharTranslateUtil.AsciiByteToStr(new byte[] { TempByte[i - 19], TempByte[i - 18], TempByte[i - 17], TempByte[i - 16], TempByte[i - 15] });
                        string weight1 = weigthValue.Substring(0, 2);
                        string weight2 = weigthValue.Substring(2, 3);
                        weigthValue = weight1 + '.' + weight2;

                        // The overload and underload markers set their flag and clear IsStable.
                        // Convert.ToDecimal then throws on the marker text, so for these frames
                        // the catch returns 0 before the leftover bytes are split off.
                        if (weigthValue.Trim() == "^^.^^^")
                        {
                            this.IsOverLoad = true;
                            this.IsStable = false;
                        }
                        else
                        {
                            this.IsOverLoad = false;
                        }
                        if (weigthValue.Trim() == "uu.uuu")
                        {
                            this.IsBelowLoad = true;
                            this.IsStable = false;
                        }
                        else
                        {
                            this.IsBelowLoad = false;
                        }
                        if (!string.IsNullOrEmpty(weigthValue))
                        {
                            result = Convert.ToDecimal(weigthValue);
                        }
                        // IsZero follows the parsed value, and IsSuttle is set to true for every
                        // parsed frame.
                        if (result == 0.0000M)
                        {
                            this.IsZero = true;
                        }
                        else { this.IsZero = false; }
                        this.IsSuttle = true;
                        // Bytes after the frame end are copied into SaveData for the next call.
                        // For example, a 40-byte TempByte with the frame ending at index 30 leaves
                        // 9 bytes, at indexes 31 to 39.
                        if (TempByte.Length - i > 1)
                        {
                            SaveData = new byte[TempByte.Length - i - 1];
                            int j = 0;
                            for (int k = i + 1; k < TempByte.Length; k++)
                            {
                                SaveData[j] = TempByte[k];
                                j++;
                            }
                        }
                        break;
                    }
                    else
                    {
                        // This branch runs for each byte that is not a frame end, or a frame end
                        // too close to the start. If no frame is found, the whole buffer,
                        // including the earlier SaveData, is carried to the next call.
                        SaveData = TempByte;
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                Log.WriteLog("VivaScale的GetWeight:", "电子秤返回数据有问题" + ex.ToString());
                return 0.0000M;
            }
        }

        /// <summary>
        /// 获取托利多-VIVA标准版-计价秤重量等数据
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
            string ErrorMessage = string.Empty;
            dictParams = new Dictionary<string, string>();
            try
            {
                // CharTranslateUtil.StrToAsciiByte turns the buffered text into bytes before
                // framing. If the port is missing or closed, the exception is logged, weight stays
                // 0, and the flags keep their last values.
                byte[] resultValue = CharTranslateUtil.StrToAsciiByte(SerialPortCurrentInstance.ReadExisting());
                weight = this.WeightOut = GetWeight(resultValue);
            }
            catch (Exception ex)
            {
                Log.WriteLog("VivaScale", "GetScaleReturnParams的GetWeight方法，电子秤称重：" + weight.ToString() + ex.Message);
            }
            // The flags are reported with bool.ToString as "True" or "False", and ErrorMessage is
            // copied from MessageOut.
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
        /// 发送置零命令到托利多-VIVA标准版-计价秤
        /// </summary>
        public override void SendZero()
        {
            // This has the same five-byte form as SendFirstCommandToScale, with a different fourth
            // byte.
            byte[] par = new byte[] { 0x04, 0x02, 0x31, 0x31, 0x03 };
            SendDataToScale(par);
        }
        /// <summary>
        /// 发送去皮命令到托利多-VIVA标准版-计价秤
        /// </summary>
        public override void SendTare(string rbuf)
        {
            byte[] par = new byte[] { 0x04, 0x02, 0x31, 0x32, 0x03 };
            SendDataToScale(par);
        }
    }
}
