/*
 * Drives a price scale that pushes 26-byte frames over a serial port, parsing them as they arrive
 * rather than on request. Open registers SerialPortCurrentInstance_DataReceived. When data
 * arrives, that handler waits briefly, reads the buffered text and, for a whole frame only,
 * updates WeightOut and the status flags on the instance. GetScaleReturnParams does no I/O and
 * only reports those stored values, so callers see the last frame the handler accepted. Commands,
 * including the price frame, go out through SendDataToScale and are dropped while the port is
 * closed.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using CalculateWeightScale;
using System.Threading;

namespace CalculateWeightScale
{
    /// <summary>
    /// 托利多 VIVA4211定制版 计价秤
    /// </summary>
    public class VivaScale4211 : CalulateWeight
    {
        /// <summary>
        /// 电子称类型
        /// </summary>
        public new static string ScaleNameType = "托利多-VIVA4211定制版-计价秤*VivaScale4211";
        /// <summary>
        /// 提示信息
        /// </summary>
        public new static string ScaleTip = "1、端口默认为COM1，可根据情况自行选择\r\n2、波特率：9600\r\n3、数据位：7位\r\n4、停止位：1个\r\n5、奇偶校验：奇\r\n注意：打印使用指令打印，可根据情况自行选择";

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
        /// VIVA4211定制版
        /// </summary>
        public VivaScale4211()
            : base()
        {
        }
        /// <summary>
        /// 获取托利多-VIVA4211定制版-计价秤默认参数
        /// </summary>
        public static Dictionary<string, string> defaultArguments()
        {
            // In ScaleInit, OddEven "1" gives Parity.Odd and StopLength "1" gives StopBits.One;
            // data bits are seven.
            Dictionary<string, string> dict = new Dictionary<string, string>();
            dict.Add("WeighPort", "COM1");
            dict.Add("BaudRate", "9600");
            dict.Add("DataLength", "7");
            dict.Add("StopLength", "1");
            dict.Add("OddEven", "1");
            return dict;
        }
        /// <summary>
        /// UI初始化控制
        /// </summary>
        public override void UIControl(Dictionary<string, string> ControlParams)
        {
            // These are the same keys VivaScale adds, with Interval "150". Dictionary.Add throws
            // if any key is already present.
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
            ControlParams.Add("Interval", "150");
        }

        /// <summary>
        /// 打开托利多-VIVA4211定制版-计价秤
        /// </summary>
        public override void Open()
        {
            try
            {
                // Returning early while open keeps the existing port and its handler. Otherwise a
                // new port replaces SerialPortCurrentInstance.
                if (IsOpened) return;
                SerialPortCurrentInstance = new SerialPort(this.PortName, this.BaudRate, this.MyParity, this.DataBits, this.StopBits);
                // With a threshold of 18, SerialPort raises DataReceived once at least 18 bytes
                // are buffered. The handler may therefore run before a whole 26-byte frame has
                // arrived.
                SerialPortCurrentInstance.ReceivedBytesThreshold = 18;
                // The handler is attached before Open so no early data event is missed. Each Open
                // call made while closed builds a new port and attaches the handler again.
                SerialPortCurrentInstance.DataReceived += new SerialDataReceivedEventHandler(SerialPortCurrentInstance_DataReceived);
                if (!IsOpened)
                {
                    SerialPortCurrentInstance.Open();
                    IsOpened = SerialPortCurrentInstance.IsOpen;
                }
                Log.WriteLog("VivaScale", "请求打开端口状态：" + this.PortName + " " + this.BaudRate.ToString() + " " + this.MyParity.ToString() + " " + this.DataBits.ToString() + " " + this.StopBits.ToString() + "状态：" + SerialPortCurrentInstance.IsOpen.ToString());
            }
            catch (Exception ex)
            {
                Log.WriteLog("VivaScale的打开串口：", IsOpened.ToString() + " 错误:" + ex.ToString());
            }
        }

        /// <summary>
        /// 关闭托利多-VIVA4211定制版-计价秤
        /// </summary>
        public override void Close()
        {
            try
            {
                // IsOpened follows IsOpen, so the next Open builds a new port and attaches the
                // handler to it.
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
        /// 托利多-VIVA4211定制版-计价秤初始化参数
        /// </summary>
        public override void ScaleInit(string[] comParams)
        {
            // Null input is only logged; the indexing below throws and the catch logs it. Entries
            // are read by position: [0] baud rate, [1] data bits, [2] port name, [3] stop-bit
            // code, [4] parity code.
            if (comParams == null)
                Log.WriteLog("VivaScale的ScaleInit：", "初始参数为空");
            try
            {
                BaudRate = Convert.ToInt32(comParams[0].ToString());
                DataBits = Convert.ToInt32(comParams[1].ToString());
                PortName = Convert.ToString(comParams[2].ToString());
                string sStopBits = Convert.ToString(comParams[3].ToString());
                string sMyParity = Convert.ToString(comParams[4].ToString());
                // As in VivaScale, "0" and unknown text give StopBits.None, while "1" to "3" give
                // One, Two and OnePointFive.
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
        /// 发送命令到托利多-VIVA4211定制版-计价秤
        /// </summary>
        public override void SendFirstCommandToScale()
        {
            // This sends the same five bytes as SendTareWeightCommandToScale below.
            byte[] par = new byte[] { 0x04, 0x02, 0x31, 0x33, 0x03 };
            SendDataToScale(par);
        }
        /// <summary>
        /// 发送皮重命令到托利多-VIVA4211定制版-计价秤
        /// </summary>
        public override void SendTareWeightCommandToScale()
        {
            byte[] par = new byte[] { 0x04, 0x02, 0x31, 0x33, 0x03 };
            SendDataToScale(par);
        }

        /// <summary>
        /// 将数据帧从串口发送给托利多-VIVA4211定制版-计价秤
        /// </summary>
        public override void SendDataToScale(byte[] buffer)
        {
            try
            {
                // Writes happen only while IsOpened is true; otherwise the buffer is dropped
                // without a log entry. A failed write is logged with the buffer rendered by
                // CharTranslateUtil.BytesToString.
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

        #region 接收数据
        /// <summary>
        /// 串口接收数据做出响应
        /// </summary>
        private void SerialPortCurrentInstance_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                // SerialPort raises DataReceived on a worker thread, so this handler runs
                // alongside callers of GetScaleReturnParams. The 50 ms sleep gives the rest of a
                // frame time to arrive after the 18-byte threshold fires.
                Thread.Sleep(50);
                string receiveWeight = SerialPortCurrentInstance.ReadExisting();
                Log.WriteLog("获取数据：" + receiveWeight, null);
                // CharTranslateUtil.StrToAsciiByte turns the text into bytes for the frame-bound
                // checks below.
                byte[] byteWeight = CharTranslateUtil.StrToAsciiByte(receiveWeight);
                string strWeight = CharTranslateUtil.BytesToString(byteWeight);

                // A read is used only if it is exactly 26 bytes, with 2 as the first byte value
                // and 3 as the last; byte.ToString gives the decimal value. Anything else, such as
                // two frames read together or a frame split across reads, is discarded, and the
                // stored values stay as they were.
                if (!(string.IsNullOrEmpty(receiveWeight)) && byteWeight[0].ToString() == "2" && byteWeight[byteWeight.Length - 1].ToString() == "3" && byteWeight.Length == 26)
                {
                    int j = 0;
                    // Both branches of the zero test end in break, so the body runs once with j at
                    // 0. Offsets 6 to 10 hold five weight characters, read as two integer and
                    // three fraction digits. For example, "00500" becomes "00.500", giving
                    // WeightOut 0.500.
                    while (j < byteWeight.Length)
                    {
                        byteWeight[j] = 0x02;//截取第一个位置
                        string weigthValue = CharTranslateUtil.AsciiByteToStr(new byte[] { byteWeight[j + 6], byteWeight[j + 7], byteWeight[j + 8], byteWeight[j + 9], byteWeight[j + 10] });
                        string weight1 = weigthValue.Substring(0, 2);
                        string weight2 = weigthValue.Substring(2, 3);
                        weigthValue = weight1 + '.' + weight2;
                        // The overload and underload markers set their flag and clear IsStable.
                        // The stability character read after the loop may set IsStable again.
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
                        // Marker frames skip the conversion, so WeightOut keeps its previous value
                        // and IsZero below is judged on that older weight.
                        if (!string.IsNullOrEmpty(weigthValue)&&!IsOverLoad&&!IsBelowLoad)
                        {
                            this.WeightOut = Convert.ToDecimal(weigthValue);
                        }
                        if (this.WeightOut == 0.0000M)
                        {
                            this.IsZero = true;
                            break;
                        }
                        else
                        {
                            this.IsZero = false;
                            break;
                        }
                    }                
                   //取稳定标志
                    if (receiveWeight.Substring(4, 1) == "0")
                    {
                        this.IsStable = true;
                    }
                    else if (receiveWeight.Substring(4, 1) == "1")
                    {
                        this.IsStable = false;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("VivaScale：", "取重异常" + ex.ToString());
            }
        }
        #endregion

        /// <summary>
        /// 发送价格命令到托利多-VIVA4211定制版-计价秤
        /// </summary>
        public override void SendPriceCommandToScale(string priceParams)
        {

            // Price encoding matches VivaScale: four integer digits padded on the left and cut to
            // four, then two fraction digits padded on the right and cut to two. For example,
            // "3.25" becomes "000325".
            if (priceParams == null || priceParams == "")
            {
                priceParams = "0.0";
            }
            string[] str = priceParams.Split('.');
           
            string bt = str[0].PadLeft(4, '0').Substring(0, 4);
            string backPoint= "00";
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

            if (strPrice.Length == 6)
            {
                prase1 = CharTranslateUtil.NumberAsciiValue(strPrice.Substring(0, 1));
                prase2 = CharTranslateUtil.NumberAsciiValue(strPrice.Substring(1, 1));
                prase3 = CharTranslateUtil.NumberAsciiValue(strPrice.Substring(2, 1));
                prase4 = CharTranslateUtil.NumberAsciiValue(strPrice.Substring(3, 1));
                prase5 = CharTranslateUtil.NumberAsciiValue(strPrice.Substring(4, 1));
                prase6 = CharTranslateUtil.NumberAsciiValue(strPrice.Substring(5, 1));
            }
            // The calling thread is blocked for 50 ms before the frame is written.
            Thread.Sleep(50);
            // This is the same 13-byte price frame as in VivaScale, with six digit values between
            // two 0x1b bytes.
            byte[] par = new byte[] { 0x04, 0x02, 0x30, 0x31, 0x1b, (byte)prase1, (byte)prase2, (byte)prase3, (byte)prase4, (byte)prase5, (byte)prase6, 0x1b, 0x03 };

            SendDataToScale(par);
            Log.WriteLog("VivaScale：", "发送单价" + priceParams.ToString());
        }

        /// <summary>
        /// 获取托利多-VIVA4211定制版-计价秤重量等数据
        /// </summary>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            // No port read happens here. The values are whatever the DataReceived handler last
            // stored, or their initial values before the first accepted frame. Flags appear as
            // "True" or "False".
            dictParams = new Dictionary<string,string>();
            dictParams.Add("IsStable", this.IsStable.ToString());
            dictParams.Add("IsZero", this.IsZero.ToString());
            dictParams.Add("IsSuttle", this.IsSuttle.ToString());
            dictParams.Add("IsOverLoad", this.IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", this.IsBelowLoad.ToString());
            dictParams.Add("Weight", this.WeightOut.ToString());
            dictParams.Add("TareWeight", this.tareWeight.ToString());
            dictParams.Add("ErrorMessage", this.MessageOut);
        }

        /// <summary>
        /// 发送置零命令到托利多-VIVA4211定制版-计价秤
        /// </summary>
        public override void SendZero()
        {
            // This frame differs from SendFirstCommandToScale only in its fourth byte. The log
            // entry is written after SendDataToScale returns, even if the port was closed and
            // nothing was sent.
            byte[] par = new byte[] { 0x04, 0x02, 0x31, 0x31, 0x03 };
            SendDataToScale(par);
            Log.WriteLog("VivaScale：", "置零");
        }
        /// <summary>
        /// 发送去皮命令到托利多-VIVA4211定制版-计价秤
        /// </summary>
        public override void SendTare(string rbuf)
        {
            byte[] par = new byte[] { 0x04, 0x02, 0x31, 0x32, 0x03 };
            SendDataToScale(par);
            Log.WriteLog("VivaScale：", "去皮");
        }
    }
}
