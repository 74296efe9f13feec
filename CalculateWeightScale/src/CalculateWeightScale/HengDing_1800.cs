/*
 * Drives a serial PC scale that uses the same 16-byte frame as the Elanda driver. ScaleInit stores
 * the port settings and Open builds and opens the SerialPort. Each GetScaleReturnParams call reads
 * the buffered bytes, lets GetWeight update the shared weight and status fields, and returns them
 * as strings. SendZero and SendTare pass two-byte commands to SendDataToScale, which writes only
 * while the port is open. UIControl tells the caller which weighing controls to show and how often
 * to refresh.
 */
using System;
using System.IO.Ports;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections.Concurrent;

namespace CalculateWeightScale
{
    public class HengDing_1800 : CalulateWeight
    {
        public static string ScaleNameType = "衡顶_1800-PC秤*HengDing_1800";

        public static string ScaleTip = "1、端口默认为COM4，可根据情况自行选择\r\n2、波特率：9600\r\n3、数据位：8位\r\n4、停止位：1个\r\n5、奇偶校验：无" + "\r\n6、打印请使用指令打印，端口默认值为LPT1";

        /// <summary>
        /// Declared new, so these COM4 defaults come back only when the call is made through this
        /// type.
        /// </summary>
        public static new Dictionary<string, string> defaultArguments()
        {
            return new Dictionary<string, string>()
            {
                {"WeighPort","COM4"},
                {"BaudRate","9600"},
                {"DataLength","8"},
                {"StopLength","1"},
                {"OddEven","0"}
            };
        }

        public HengDing_1800()
            : base()
        {

        }

        /// <summary>
        /// Adds one entry per control, "true" to show it and "false" to hide it; zero and tare
        /// state, tare weight and the manual-tare and clear-tare buttons are hidden. Dictionary.Add
        /// throws when a key is already present, so the caller must pass a dictionary without these
        /// keys.
        /// </summary>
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
        /// Same five-element layout as the other drivers, but here code "0" and unknown codes map
        /// to StopBits.None, "1" to One, "2" to Two and "3" to OnePointFive. The fifth element
        /// selects None, Odd, Even, Mark or Space for "0" to "4". A null or short array is logged
        /// by the catch, and earlier fields may already be assigned.
        /// </summary>
        public override void ScaleInit(string[] comParams)
        {
            if (comParams == null)
                Log.WriteLog("衡顶PC秤_1800的ScaleInit：", "初始参数为空");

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
                Log.WriteLog("衡顶PC秤_1800", "ScaleInit: " + ex.ToString());
            }
        }
        /// <summary>
        /// Overridden with an empty body, so no command is sent to the scale before reading.
        /// </summary>
        public override void SendFirstCommandToScale()
        {           
        }
        
        /// <summary>
        /// Writes only while IsOpened is true; otherwise the command is dropped without a log
        /// entry. A write exception is logged and not rethrown, so SendZero and SendTare never see
        /// it.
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
                Log.WriteLog("衡顶PC秤_1800的发送命令状态：", "命令发送失败" + buffer);
            }
        }

        public override void Open()
        {
            try
            {
                if (!IsOpened)
                {
                    // Built only while IsOpened is false, so a second Open keeps the open port. If
                    // building or opening throws, IsOpened stays false and the next call tries
                    // again.
                    SerialPortCurrentInstance = new SerialPort(PortName, BaudRate, MyParity, DataBits, StopBits);
                    SerialPortCurrentInstance.Open();
                    IsOpened = SerialPortCurrentInstance.IsOpen;
                }

                Log.WriteLog("衡顶PC秤_1800",
                    "请求打开端口状态：" + IsOpened + " " +
                    PortName + " " + BaudRate + " " + MyParity + " " + DataBits + " " + StopBits);
            }
            catch (Exception ex)
            {
                Log.WriteLog("衡顶PC秤_1800", "Open打开异常：" + ex.Message);
            }
        }

        public override void Close()
        {
            try
            {
                if (IsOpened)
                {
                    SerialPortCurrentInstance.Close();
                    // Taken from the port, so a successful close clears IsOpened and lets Open
                    // build a new port.
                    IsOpened = SerialPortCurrentInstance.IsOpen;
                    Log.WriteLog("衡顶PC秤_1800的关闭串口：", IsOpened.ToString());
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("衡顶PC秤_1800：", "Close改变异常：" + ex.Message);
            }
        }

        /// <summary>
        /// Consumes all buffered bytes on each call and decodes them only when at least 16 arrived;
        /// otherwise the previous state is returned. Weight and TareWeight are formatted with "f3",
        /// so 2 becomes "2.000".
        /// </summary>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            if (SerialPortCurrentInstance.IsOpen)
            {
                byte[] arrTemp = new byte[SerialPortCurrentInstance.BytesToRead];
                SerialPortCurrentInstance.Read(arrTemp, 0, arrTemp.Length);
                if (arrTemp.Length >= 16)
                    GetWeight(arrTemp);
            }
            dictParams = new Dictionary<string, string>();
            dictParams.Add("IsStable", IsStable.ToString());
            dictParams.Add("IsZero", IsZero.ToString());
            dictParams.Add("IsSuttle", IsSuttle.ToString());
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());
            dictParams.Add("Weight", WeightOut.ToString("f3"));
            dictParams.Add("TareWeight", tareWeight.ToString("f3"));
            dictParams.Add("ErrorMessage", MessageOut);
        }

        /// <summary>
        /// 处理重量字符串
        /// </summary>
        /// <param name="arrTemp">[0]=0x01,[1]=0x02,[2]='S',[3..9]=重量,[15]=状态位</param>
        private void GetWeight(byte[] arrTemp)
        {
            try
            {
                // Only a buffer that starts with the header bytes is decoded, so a read that
                // begins mid-frame changes nothing; bytes past index 15 are ignored.
                if (arrTemp[0] == 0x01 && arrTemp[1] == 0x02)//判段是否是协议中重量返回的第一位和第二位
                {
                    byte flag = arrTemp.ElementAt(15);//第十六位为状态位
                    // Bits 0x10, 0x20 and 0x40 of byte 15 give zero, tare and overload; for
                    // example 0x50 sets IsZero and IsOverLoad.
                    IsZero = (flag & 0x10) == 0x10;
                    IsSuttle = (flag & 0x20) == 0x20;
                    IsOverLoad = (flag & 0x40) == 0x40;
                    IsStable = (arrTemp[2] == 83);//'S' 表示稳定
                    // Bytes 3 to 9 are parsed as decimal text. A failure is logged after the flags
                    // above were already updated, leaving WeightOut at its last value.
                    WeightOut = Convert.ToDecimal(Encoding.ASCII.GetString(arrTemp, 3, 7));
                }
            }
            catch (Exception exc)
            {
                Log.WriteLog("衡顶PC秤_1800", "GetScaleReturnParams: " + exc.ToString());
            }
        }
        /// <summary>
        /// 用串口发送按键指令
        /// </summary>
        public override void SendZero()
        {
            try
            {
                // Logs the zero flag as it stood before the command is sent.
                Log.WriteLog("衡顶PC秤_1800清零", "IsZero =>" + IsZero.ToString());
                byte[] buffer = new byte[] { 0xff, 0x0a };
                SendDataToScale(buffer);//发送清零命令                                                                    
            }
            catch (Exception ex)
            {
                Log.WriteLog("衡顶PC秤_1800清零", "SendZero ：" + ex.ToString());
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
                Log.WriteLog("衡顶PC秤_1800去皮", "IsSuttle =>" + IsSuttle.ToString());
                // The rbuf argument is not used; every call sends the same two bytes.
                byte[] buffer = new byte[] { 0xff, 0x0b };
                SendDataToScale(buffer);//发送去皮命令             
            }
            catch (Exception ex)
            {
                Log.WriteLog("衡顶PC秤_1800去皮", "SendTare ：" + ex.ToString());
            }
        }
    }
}
