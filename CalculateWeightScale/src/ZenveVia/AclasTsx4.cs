/*
 * Talks to a scale through the native AclasTsx4.dll, whose open, close, weight, tare, clear and
 * callback functions are declared here as static externs. Open and Close keep their own isOpen
 * flag from the library's boolean result. GetScaleReturnParams asks __GetWeight for a
 * comma-separated status line, falls back to __udeWeight when that is blank, and splits the line
 * into stable, weight and net fields. SendZero and SendTare call the library directly without
 * checking isOpen.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Runtime.InteropServices;
using Quanerel.Core;

namespace ZenveVia
{
    /// <summary>
    /// The native functions are public and static, so they can be called without an instance of the
    /// class.
    /// </summary>
    public class AclasTsx4 : CalulateWeight
    {
        /// <summary>
        /// 回调函数
        /// </summary>
        /// <param name="NetWeight">进行去皮操作,去除皮重以后的净重量</param>
        /// <param name="Tare">手动去皮时操作此值表示去皮重量，自动去皮工作模式下，此值为固定皮重，其他情况：表示皮重</param>
        /// <param name="Grossweight">毛重</param>
        /// <param name="Mode">称的工作模式</param>
        /// <param name="DecimalDigit">小数点位数</param>
        /// <param name="UnitChar">称上的单位</param>
        /// <param name="OldAd">未经任何处理的AD</param>
        /// <param name="FilterAd">经过跟踪和滤波处理后的AD</param>
        /// <param name="ZeroAd">零点校准或清零操作以后的零点基准AD</param>
        /// <param name="WeightAd">对应当前实际重量AD</param>
        /// <param name="flag">量程状态:正常0/负量程1/超载2</param>
        public delegate void SensorInfo(double NetWeight, double Tare, double Grossweight, int Mode, int DecimalDigit, int UnitChar, int OldAd, int FilterAd, int ZeroAd, int WeightAd, int flag);

        /// <summary>
        /// 打开串口 CommName串口名: "COM1"或"COM2" ; BaudRate串口波特率：9600等等...
        /// </summary>
        /// <param name="CommName"></param>
        /// <param name="BaudRate"></param>
        /// <returns></returns>
        [DllImport("AclasTsx4.dll")]
        public static extern bool __Open(string CommName, int BaudRate);
        /// <summary>
        /// 关闭串口
        /// </summary>
        /// <returns></returns>
        [DllImport("AclasTsx4.dll")]
        public static extern bool __Close();
        /// <summary>
        /// 取即时重量值"S,00000.000,kg,,             30,   14519   14496   25555   14496  5100763C"
        /// </summary>
        /// <returns></returns>
        [DllImport("AclasTsx4.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern string __GetWeight();
        /// <summary>
        /// 手动去皮: State表示称操作此函数后的状态,操作成功返回0,操作失败则返回-1，工作量程范围已经0位范围超限返回-2， 若返回-2则表示0点跟踪未使能或者0位范围被设置成零
        /// </summary>
        /// <returns></returns>
        [DllImport("AclasTsx4.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int __udeTare();
        /// <summary>
        /// 清零，state表示称操作此函数后的状态,操作成功返回0所有功能图标应有显示,操作失败则返回-1不操作称的任何功能图标,操作此函数时称不能处于断口范围或者记忆了皮重数据 记忆了皮重数据时操作此函数无效， 去皮后需要在清除皮重后 才能清除
        /// </summary>
        /// <returns></returns>
        [DllImport("AclasTsx4.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern bool __uCleart();
        /// <summary>
        /// 设置回调函数； 注意：只能在Open操作后调用
        /// </summary>
        /// <param name="funcId">函数名"SensorInfo"</param>
        /// <param name="funcInfo">函数委托指针指向new SensorInfo(Display)</param>
        [DllImport("AclasTsx4.dll")]
        public static extern void __SetCallBackFunc(string funcId, SensorInfo funcInfo);
        /// <summary>
        /// 提取值 与__GetWeight函数有差别
        /// </summary>
        /// <returns></returns>
        [DllImport("AclasTsx4.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern string __udeWeight();

        /// <summary>
        /// 串口协议切换函数
        /// </summary>
        /// <param name="value">0强制配置协议1连续数据协议 2定容</param>
        /// <returns></returns>
        [DllImport("DJChangeProtocol.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern bool __ChangeProtocol(ushort value);

        /// <summary>
        /// Sixteen unit names in a fixed order.
        /// </summary>
        private string[] WeithUnit = new string[] { "公克", "公斤", "公吨", "分(香港)", "钱(香港)", "两(香港)", "斤(香港)", "担(香港)", "分(台湾)", "钱(台湾)", "两(台湾)", "斤(台湾)", "担(台湾)", "盎司", "磅", "千磅" };
        public static string ScaleNameType = @"顶尖-AclasTsx4-PC秤*AclasTsx4";

        public static string ScaleTip = "1、端口默认为COM1，可根据情况自行选择\r\n2、波特率：9600\r\n3、其他设置无要求\r\n注意：打印使用指令打印，可根据情况自行选择";

        /// <summary>
        /// Tracks the library connection separately from the inherited IsOpened; only Open and
        /// Close in this class change it.
        /// </summary>
        public bool isOpen = false;
        public string SaveData = "";
        public decimal tareWeight = 0;
        public bool IsStable = false;
        public bool IsZero = false;
        public bool IsSuttle = false;
        public bool IsOverLoad = false;
        public bool IsBelowLoad = false;
        /// <summary>
        /// DataLength defaults to "7"; ScaleInit still stores it in DataBits, but Open passes only
        /// PortName and BaudRate to the library.
        /// </summary>
        public static Dictionary<string, string> defaultArguments()
        {
            var arguments = new Dictionary<string, string>();
            arguments.Add("WeighPort", "COM1");
            arguments.Add("BaudRate", "9600");
            arguments.Add("DataLength", "7");
            arguments.Add("StopLength", "1");
            arguments.Add("OddEven", "0");
            return arguments;
        }

        /// <summary>
        /// Zero and tare controls are enabled because this class overrides SendZero and SendTare;
        /// Dictionary.Add throws if any of these keys is already in the caller's dictionary.
        /// </summary>
        public override void UIControl(Dictionary<string, string> ControlParams)
        {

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
            ControlParams.Add("SendTare", "true");
            ControlParams.Add("CleanTare", "false");
            ControlParams.Add("Interval", "100");
        }

        //重写打开端口
        public override void ScaleInit(string[] comParams)
        {
            // A null array is only logged here; the indexing below then throws, the catch logs it,
            // and the settings keep their previous values.
            if (comParams == null)
            {
                Quanerel.Core.Log.WriteLog("AclasTsx4的ScaleInit：", "初始参数为空");
            }
            try
            {
                // Only baud rate, data bits and port name are stored; the stop-bit and parity
                // strings go into locals and no further, since __Open takes just a port name and
                // baud rate.
                BaudRate = Convert.ToInt32(comParams[0].ToString());
                DataBits = Convert.ToInt32(comParams[1].ToString());
                PortName = Convert.ToString(comParams[2].ToString());
                string StopBit = Convert.ToString(comParams[3].ToString());
                string CheckBit = Convert.ToString(comParams[4].ToString());

            }
            catch (Exception ex)
            {
                Log.WriteLog("AclasTsx4", "ScaleInit: " + ex.ToString());
            }

        }
        public override void Open()
        {
            try
            {
                // Calls are skipped while isOpen is true; a false result from __Open leaves it
                // false, so the next call tries again.
                if (!isOpen)
                {
                    isOpen = __Open(PortName, BaudRate);
                    Quanerel.Core.Log.WriteLog("AclasTsx4:", "请求打开端口状态：" + isOpen + PortName + BaudRate);
                }
            }
            catch (Exception x)
            {
                Quanerel.Core.Log.WriteLog("AclasTsx4", "请求打开端口状态问题：" + isOpen.ToString() + x.Message);
            }
        }
        //重写关闭端口
        public override void Close()
        {
            try
            {
                if (isOpen)
                {
                    // The result of __Close is not checked, and isOpen is cleared either way.
                    __Close();
                    isOpen = false;
                    Quanerel.Core.Log.WriteLog("AclasTsx4", "Close关闭成功");
                }
            }
            catch (Exception x)
            {
                Quanerel.Core.Log.WriteLog("AclasTsx4", "请求关闭端口状态问题：" + isOpen.ToString() + x.Message);
            }
        }
        //重写取返回重量信息
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            // Locals start at their "nothing read" values and only the parse below changes them;
            // tare, overload and under-load stay 0 and false, and the public fields with similar
            // names are not updated here.
            decimal tareweight = 0;
            decimal weight = 0;
            bool stable = false;
            bool zero = false;
            bool suttle = false;
            bool overweight = false;
            bool belowweight = false;
            string error = string.Empty;
            dictParams = new Dictionary<string, string>();
            string CurrentBatch = "";
            try
            {

                // __udeWeight is tried only when __GetWeight returns null, empty or whitespace.
                CurrentBatch = __GetWeight();
                if (string.IsNullOrWhiteSpace(CurrentBatch))
                {
                    CurrentBatch = __udeWeight();
                }

                if (!string.IsNullOrEmpty(CurrentBatch))
                {
                    // With the sample line "S,00000.000,kg,,             30,...", field 0 is "S"
                    // so the reading is stable, field 1 parses to 0 so zero is set, and field 4
                    // without spaces is "30" so net is set.
                    string[] data = CurrentBatch.Split(',');

                    //这里表示稳定信号

                    if (data[0].Replace(" ", "").ToString() == "S")
                    {
                        
                        stable = true;
                    }
                    else
                    {
                        stable = false;
                    }

                    //重量
                    weight = Convert.ToDecimal(data[1].Replace(" ", "").ToString());
                    // Zero is taken from the parsed weight being exactly 0, as with "00000.000".
                    if (weight == 0)
                    {
                        zero = true;
                    }
                    else
                    {
                        zero = false;
                    }

                    //这里表示净重
                    if (data[4].Replace(" ", "").ToString() == "30")
                    {
                        suttle = true;
                    }
                    else
                    {
                        suttle = false;
                    }

                }

        

            }
            catch (Exception ex)
            {
                // The raw line is written to the log so that a bad frame can be inspected.
                string message = "异常:" + ex.Message.ToString();
                string strReturnMsg = "GetWeightFromScale 返回取重完整数据：" + CurrentBatch + message;
                Quanerel.Core.Log.WriteLog("AclasTsx4", strReturnMsg);
            }
            // WeightOut is set after the catch, so it gets the last parsed weight or 0.
            WeightOut = weight;
            dictParams.Add("IsStable", stable.ToString());
            dictParams.Add("IsZero", zero.ToString());
            dictParams.Add("IsSuttle", suttle.ToString());
            dictParams.Add("IsOverLoad", overweight.ToString());
            dictParams.Add("IsBelowLoad", belowweight.ToString());
            // "f3" always prints three decimals, so 1.5 becomes "1.500".
            dictParams.Add("Weight", weight.ToString("f3"));
            dictParams.Add("TareWeight", tareweight.ToString("f3"));
            dictParams.Add("ErrorMessage", MessageOut);
        }

        //重写发送 清零指令
        public override void SendZero()
        {
            // The library's bool result is discarded, and the call is made whether or not isOpen
            // is true.
            __uCleart();
        }

        //重写发送 去皮指令
        public override void SendTare(string rbuf)
        {
            // The library's int status is discarded, and the call is made whether or not isOpen is
            // true.
            __udeTare();
        }

    }
}
