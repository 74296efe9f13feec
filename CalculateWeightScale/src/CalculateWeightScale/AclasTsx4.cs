/*
 * Adapts two kinds of scale to the shared CalulateWeight base. AclasTsx4 drives the scale through
 * functions imported from a native library: Open and Close track that connection in isOpen,
 * GetScaleReturnParams asks the library for a comma-separated reading and turns it into flags and
 * a weight, and SendZero and SendTare forward commands. ACS_G310 talks to the scale itself over
 * the inherited serial port: ScaleInit maps string settings onto the port fields, Open builds the
 * port from those fields, and each reading writes a request and parses the reply. Both classes
 * report readings as a dictionary of strings under the same keys.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace CalculateWeightScale
{
    /// <summary>
    /// 顶尖AclasTsx4 PC秤类
    /// </summary>
    public class AclasTsx4 : CalulateWeight
    {
        /// <summary>
        /// 电子秤类型名称代号
        /// </summary>
        public static string ScaleNameType = "顶尖-AclasTsx4-PC秤*AclasTsx4";
        /// <summary>
        /// 电子秤选类型中选择的提示信息
        /// </summary>
        public static string ScaleTip = "1、端口默认为COM1，可根据情况自行选择\r\n2、波特率：9600\r\n3、其他设置无要求\r\n" +
                  "注意：打印使用指令打印，可根据情况自行选择";
        /// <summary>
        /// 设置回调函数委托
        /// </summary>
        public delegate void SensorInfo(double NetWeight, double Tare, double Grossweight, int Mode, int DecimalDigit, int UnitChar, int OldAd, int FilterAd, int ZeroAd, int WeightAd, int flag);

        // 打开端口
        [DllImport("AclasTsx4.dll", EntryPoint = "__Open")]
        public static extern bool __Open(string CommName, int BaudRate);
        // 关闭端口
        [DllImport("AclasTsx4.dll", EntryPoint = "__Close")]
        public static extern bool __Close();
        // 获取完整数据，为string字符
        [DllImport("AclasTsx4.dll", EntryPoint = "__GetWeight", CallingConvention = CallingConvention.StdCall)]
        public static extern string __GetWeight();
        // 发送去皮命令
        [DllImport("AclasTsx4.dll", EntryPoint = "__udeTare", CallingConvention = CallingConvention.StdCall)]
        public static extern int __udeTare();
        // 发送清零命令
        [DllImport("AclasTsx4.dll", EntryPoint = "__uCleart", CallingConvention = CallingConvention.StdCall)]
        public static extern bool __uCleart();
        // 设置回调函数
        [DllImport("AclasTsx4.dll", EntryPoint = "__SetCallBackFunc")]
        public static extern void __SetCallBackFunc(string funcId, SensorInfo funcInfo);
        //获取重量数据
        [DllImport("AclasTsx4.dll", EntryPoint = "__udeWeight", CallingConvention = CallingConvention.StdCall)]
        public static extern string __udeWeight();
        //切换协议
        [DllImport("DJChangeProtocol.dll", EntryPoint = "__ChangeProtocol", CallingConvention = CallingConvention.StdCall)]
        public static extern bool __ChangeProtocol(ushort value);

        /// <summary>
        /// 默认参数
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, string> defaultArguments()
        {
            // Builds a new dictionary on each call, so a caller may change it freely. "OddEven"
            // "0" and "StopLength" "1" are the same codes that ACS_G310.ScaleInit maps to
            // Parity.None and StopBits.One.
            Dictionary<string, string> prams = new Dictionary<string, string>();
            prams.Add("WeighPort", "COM1");
            prams.Add("BaudRate", "9600");
            prams.Add("DataLength", "7");
            prams.Add("StopLength", "1");
            prams.Add("OddEven", "0");
            return prams;
        }
        //电子称的称重单位: 
        private string[] WeithUnit = {
                "公克",
                "公斤",
                "公吨",
                "分(香港)",
                "钱(香港)",
                "两(香港)",
                "斤(香港)",
                "担(香港)",
                "分(台湾)",
                "钱(台湾)",
                "两(台湾)",
                "斤(台湾)",
                "担(台湾)",
                "盎司",
                "磅",
                "千磅"
            };

        /// <summary>
        /// 端口是否已打开
        /// </summary>
        public bool isOpen = false;

        /// <summary>
        /// None of the shown methods write these public fields: GetScaleReturnParams declares
        /// locals with the same names, so its results reach callers only through the returned
        /// dictionary and WeightOut.
        /// </summary>
        public decimal tareWeight;

        #region 参数定义
        public bool IsStable = false;
        public bool IsZero = false;
        public bool IsSuttle = false;
        public bool IsOverLoad = false;
        public bool IsBelowLoad = false;
        public string SaveData = "";                    //保存当前值
        #endregion
     
        #region 控件状态
        public override void UIControl(Dictionary<string, string> ControlParams)
        {
            // Each key is added with Add, so the caller must pass a dictionary that does not
            // already hold these keys; a repeated key throws ArgumentException. The weight panels
            // and the zero and tare commands are enabled, while the tare display, refresh and tare
            // clearing are hidden.
            ControlParams.Add("PanelWeightState","true");
            ControlParams.Add("PanelWeightData","true");
            ControlParams.Add("PanelWeightButton","true");
            ControlParams.Add("lblWeightState","true");
            ControlParams.Add("plStable","true");
            ControlParams.Add("lblStable","true");
            ControlParams.Add("plZero","true");
            ControlParams.Add("lblZero","true");
            ControlParams.Add("plSuttle","true");
            ControlParams.Add("lblSuttle","true");
            ControlParams.Add("lblScaleWeight","true");
            ControlParams.Add("lblNumScaleWeight","true");
            ControlParams.Add("lblTareWeight","false");
            ControlParams.Add("lblNumTareWeight","false");
            ControlParams.Add("btnRefWeight","false");
            ControlParams.Add("SendZero","true");//发送清零命令
            ControlParams.Add("SendTare","true");//去皮
            ControlParams.Add("CleanTare","false");//清皮
            // Poll interval, passed as a string; ACS_G310 uses 300, which leaves room for its 100
            // ms wait on each read.
            ControlParams.Add("Interval","100");//获取重量的时间间隔
        }
        #endregion

        #region 重载函数
        public override void ScaleInit(string[] comParams)
        {
            // A null array is only logged here; the first indexing then throws inside the try, is
            // logged again, and BaudRate, DataBits and PortName keep their old values.
            if (comParams == null)
            {                
                Log.WriteLog("AclasTsx4的ScaleInit：", "初始参数为空", null);
            }
            try
            {
                // Expected order is baud rate, data bits, port name, stop bits, parity, which
                // differs from the key order of defaultArguments. Assignments happen one at a
                // time, so if data bits fail to parse, BaudRate is already updated but PortName
                // keeps its old value; an array with fewer than five entries throws after the
                // first three are applied.
                BaudRate = Convert.ToInt32(comParams[0].ToString());
                DataBits = Convert.ToInt32(comParams[1].ToString());
                PortName = Convert.ToString(comParams[2].ToString().ToString());
                string sStopBits = Convert.ToString(comParams[3].ToString());
                string sMyParity = Convert.ToString(comParams[4].ToString());
            }
            catch (Exception ex)
            {
                Log.WriteLog("AclasTsx4", "ScaleInit: " + ex.ToString(), null);
            }
        }
        /// <summary>
        /// 打开端口
        /// </summary>
        public override void Open()
        {
            try
            {
                // The native open is attempted only while isOpen is false, and isOpen takes its
                // return value, so a failed open leaves it false and the next Open retries. The
                // inherited IsOpened is not used by this class.
                if (isOpen == false)
                {
                    isOpen = __Open(PortName, BaudRate);
                    Log.WriteLog("AclasTsx4:", "请求打开端口状态：" + isOpen.ToString() + PortName + BaudRate.ToString(), null);
                } 
            }
            catch (Exception ex1)
            {
                // An exception from the native call, for example the library not being found,
                // leaves isOpen false.
                Log.WriteLog("AclasTsx4", "请求打开端口状态问题：" + isOpen.ToString() + ex1.Message, null);
            }
        }
        public override void Close()
        {
            try
            {
                // The library is asked to close only when isOpen is true, and isOpen is reset to
                // false whatever __Close returns.
                if (isOpen == true)
                {
                    __Close();
                    isOpen = false;
                    Log.WriteLog("AclasTsx4", "Close关闭成功", null);
                }
            }
            catch (Exception ex1)
            {
                Log.WriteLog("AclasTsx4", "请求关闭端口状态问题：" + isOpen.ToString() + ex1.Message, null);
            }
        }
        /// <summary>
        /// 读取重量
        /// </summary> 
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            // Locals start at zero or false on each reading, so an empty or failed reply reports
            // weight 0 with all flags false, and TareWeight is always reported as 0.000.
            // IsOverLoad and IsBelowLoad are never set in this method.
            decimal tareWeight = decimal.Zero;
            decimal weightOut = decimal.Zero;//值归零
            bool IsStable = false;
            bool IsZero = false;
            bool IsSuttle = false;
            bool IsOverLoad = false;
            bool IsBelowLoad = false;
            dictParams = new Dictionary<string, string>();
            string ab = "";
            try
            {
                // __GetWeight is tried first, and only an empty or whitespace reply falls back to
                // __udeWeight. If both return nothing, the parse block is skipped and nothing is
                // logged.
                ab = __GetWeight();
                if (string.IsNullOrWhiteSpace(ab))
                {
                    ab = __udeWeight();
                }
                // Expected reply is comma separated: field 0 is the stability flag, field 1 the
                // number, field 2 the unit, field 4 the tare mode. Example: "S,00001.250,kg,,
                // 30" gives weight 1.250, stable and tare set.
                if (!string.IsNullOrEmpty(ab))
                {
                    string[] abc_temp = ab.Split(',');
                    // Spaces are removed before each comparison, so " S " counts as stable; any
                    // other first field, lowercase "s" included, counts as unstable.
                    if (abc_temp[0].Replace(" ", "").ToString() == "S")
                    {
                        IsStable = true;
                    }
                    else
                    {
                        IsStable = false;
                    }
                    // Only field 1 is parsed; fewer than two fields or a non-numeric value throws
                    // and the reply is logged with weight left at zero.
                    weightOut = Convert.ToDecimal(abc_temp[1].Replace(" ", "").ToString());
                    // The check compares decimals, so "0.000" and "-0" both set IsZero.
                    if (weightOut == 0)
                    {
                        IsZero = true;
                    }
                    else
                    {
                        IsZero = false;
                    }
                    // Field 4 is read after the weight has been parsed. A reply such as
                    // "S,1.250,kg" with only three fields keeps weight 1.250 and its IsStable and
                    // IsZero results, then throws here and is logged with IsSuttle false.
                    if (abc_temp[4].Replace(" ", "").ToString() == "30")
                    {
                        IsSuttle = true;
                    }
                    else
                    {
                        IsSuttle = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // The raw reply is written into the log together with the exception message.
                string strLogTemp = "异常:" + ex.Message.ToString();
                string strlog = "GetWeightFromScale 返回取重完整数据：" + ab + strLogTemp;
                Log.WriteLog("AclasTsx4", strlog, null);
            }

            //结果重量数据
            WeightOut = weightOut;
            // WeightOut is assigned after the try, so a failure overwrites it with 0, unlike
            // ACS_G310, which keeps its last good value. Weight uses three decimals, e.g. 1.25
            // gives "1.250". ErrorMessage is passed through from MessageOut, which this method
            // does not set.
            dictParams.Add("IsStable", IsStable.ToString());
            dictParams.Add("IsZero", IsZero.ToString());
            dictParams.Add("IsSuttle", IsSuttle.ToString());
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());
            dictParams.Add("Weight", weightOut.ToString("f3"));
            dictParams.Add("TareWeight", tareWeight.ToString("f3"));
            dictParams.Add("ErrorMessage", MessageOut);
        }
        /// <summary>
        /// 清零
        /// </summary>
        public override void SendZero()
        {
            // isOpen is not checked first, so the command goes to the library whether or not Open
            // succeeded.
            __uCleart(); 
        }
        /// <summary>
        /// 去皮
        /// </summary>
        /// <param name="rbuf"></param>
        public override void SendTare(string rbuf)
        {
            // As with SendZero, isOpen is not checked and the library's return value is not
            // inspected.
            __udeTare();
        }

        #endregion
    }

    /// <summary>
    /// 迪宝-ACS-G310-计价秤,PC操作秤台
    /// </summary>
    public class ACS_G310 : CalulateWeight
    {
        /// <summary>
        /// 电子秤类型名称代号
        /// </summary>
        public static string ScaleNameType = "迪宝-ACS-G310-计价秤*ACS_G310";
        /// <summary>
        /// 电子秤类型的选择指导说明
        /// </summary>
        public static string ScaleTip = "1、端口默认为COM1，可根据情况自行选择\r\n2、波特率：9600\r\n3、数据位：8位\r\n" +
            "4、停止位：1个\r\n5、奇偶校验：无\r\n" +
            "注意：打印使用指令打印，可根据情况自行选择";

        #region 参数定义

        /// <summary>
        /// 皮重
        /// </summary>
        public decimal tareWeight;

        /// <summary>
        /// 是否稳定状态
        /// </summary>
        public bool IsStable = false;

        /// <summary>
        /// 是否零点
        /// </summary>
        public bool IsZero = false;

        /// <summary>
        /// 是否去皮状态
        /// </summary>
        public bool IsSuttle = false;

        /// <summary>
        /// 是否超载
        /// </summary>
        public bool IsOverLoad = false;

        /// <summary>
        /// 是否欠载
        /// </summary>
        public bool IsBelowLoad = false;

        /// <summary>
        /// 保存数据
        /// </summary>
        public byte[] SaveData = new byte[1];
        
        #endregion

        #region 串口函数
        /// <summary>
        /// 默认参数：波特率9600，8个数据位，1个停止位，无奇偶校验
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, string> defaultArguments()
        {
            // Uses the same keys as AclasTsx4.defaultArguments but with 8 data bits, which matches
            // ScaleTip.
            Dictionary<string, string> prams = new Dictionary<string, string>();
            prams.Add("WeighPort", "COM1");
            prams.Add("BaudRate", "9600");
            prams.Add("DataLength", "8");
            prams.Add("StopLength", "1");
            prams.Add("OddEven", "0");
            return prams;
        }
        #endregion
        #region
        public override void UIControl(Dictionary<string, string> ControlParams)
        {
           // The button panel and the zero and tare commands are turned off here, unlike
           // AclasTsx4, which overrides SendZero and SendTare.
           ControlParams.Add("PanelWeightState","true");
           ControlParams.Add("PanelWeightData","true");
           ControlParams.Add("PanelWeightButton","false");
           ControlParams.Add("lblWeightState","true");
           ControlParams.Add("plStable","true");
           ControlParams.Add("lblStable","true");
           ControlParams.Add("plZero","true");
           ControlParams.Add("lblZero","true");
           ControlParams.Add("plSuttle","true");
           ControlParams.Add("lblSuttle","true");
           ControlParams.Add("lblScaleWeight","true");
           ControlParams.Add("lblNumScaleWeight","true");
           ControlParams.Add("lblTareWeight","false");
           ControlParams.Add("lblNumTareWeight","false");
           ControlParams.Add("btnRefWeight","false");
           ControlParams.Add("SendZero","false");//发送清零命令
           ControlParams.Add("SendTare","false");//去皮
           ControlParams.Add("CleanTare","false");//清皮
           ControlParams.Add("Interval", "300");//获取重量的时间间隔
        }
        #endregion
        #region 重载函数.
        /// <summary>
        /// 初始化串口参数
        /// </summary>
        /// <param name="comParams"></param>
        public override void ScaleInit(string[] comParams)
        {
            // As in AclasTsx4, a null array is only logged; indexing it then throws and is logged
            // by the catch below.
            if (comParams == null)
            {
                Log.WriteLog("ACS_G310的ScaleInit：", "初始参数为空", null);
            }
            try
            {
                BaudRate = Convert.ToInt32(comParams[0].ToString());
                DataBits = Convert.ToInt32(comParams[1].ToString());
                PortName = Convert.ToString(comParams[2].ToString());
                string sStopBits = Convert.ToString(comParams[3].ToString());
                string sMyParity = Convert.ToString(comParams[4].ToString());
                // Stop-bits code: "0" None, "1" One, "2" Two, "3" OnePointFive. Anything else,
                // e.g. "9", falls through to None instead of throwing.
                switch (sStopBits)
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
                // Parity codes "0" to "4" map to None, Odd, Even, Mark and Space; the "0" from
                // defaultArguments gives None, and unknown codes also give None.
                switch (sMyParity)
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
            }
            catch (Exception ex)
            {
                Log.WriteLog("ACS_G310", "ScaleInit: " + ex.ToString(), null);
            }
        }
        /// <summary>
        /// 发送命令
        /// </summary>
        /// <param name="buffer"></param>
        public override void SendDataToScale(string buffer)
        {
            try
            {
                // Writes only while IsOpened is true, so with the port closed the buffer is
                // dropped without any log entry. A write failure is logged with the buffer text
                // and is not rethrown.
                if (IsOpened)
                {
                    SerialPortCurrentInstance.Write(buffer);
                }
            }
            catch
            {
                Log.WriteLog("ACS_G310的发送命令状态：", "命令发送失败" + buffer, null);
            }
        }
        #region 函数
        /// <summary>
        /// 打开串口
        /// </summary>
        public override void Open()
        {
            try
            {
                // A new SerialPort is built only when the port is not open, so settings changed by
                // ScaleInit take effect at the next Open after a Close. IsOpened is read back from
                // the port, and the log line is written in both cases.
                if (!IsOpened)
                {
                    SerialPortCurrentInstance = new System.IO.Ports.SerialPort(PortName, BaudRate, MyParity, DataBits, StopBits);
                    SerialPortCurrentInstance.Open();
                    IsOpened = SerialPortCurrentInstance.IsOpen;
                }
                Log.WriteLog("ACS_G310", "请求打开端口状态：" + IsOpened.ToString() + " " + PortName + " " + BaudRate.ToString() + " " + MyParity.ToString() + " " + DataBits.ToString() + " " + StopBits.ToString(), null);
            }

            catch (Exception e)
            {
                // A failure in the constructor or in Open, such as a busy port, is logged and
                // leaves IsOpened unchanged.
                Log.WriteLog("ACS_G310", "Open打开异常：" + e.Message, null);
            }
        }
        public override void Close()
        {
            try
            {
                if (IsOpened)
                {
                    // IsOpened is refreshed from the port after closing, so the next Open builds a
                    // new instance.
                    SerialPortCurrentInstance.Close();

                    IsOpened = SerialPortCurrentInstance.IsOpen;
                }
            }

            catch
            {
                Log.WriteLog("ACS_G310的关闭串口：", IsOpened.ToString(), null);
            }
        }
        /// <summary>
        /// 读取重量
        /// </summary>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            decimal weightOut = decimal.Zero;//值归零
            dictParams = new Dictionary<string, string>();
            try
            {
                // "$" requests one reading; the reply is read 100 ms after the write, once the
                // scale has answered.
                string str = "$";
                SendDataToScale(str);
                System.Threading.Thread.Sleep(100);
                // Everything received so far is parsed as a single number. Surrounding whitespace
                // is accepted, but any other extra character makes Convert.ToDecimal throw.
                string readalldata = SerialPortCurrentInstance.ReadExisting();
                if (!string.IsNullOrEmpty(readalldata))
                {
                    // WeightOut changes only when the parse succeeds. IsStable here is the field:
                    // it is set true and never reset by this method, so after one good reading it
                    // stays true even when later reads fail.
                    weightOut = WeightOut = Convert.ToDecimal(readalldata);
                    IsStable = true;
                }
            }
            catch (Exception er)
            {
                // On any failure, including a read from a port that is not open, Weight is
                // reported as 0 while WeightOut keeps its previous value.
                Log.WriteLog("ACS_G310", "GetScaleReturnParams: " + er.ToString(), null);
            }
            dictParams.Add("IsStable", IsStable.ToString());
            dictParams.Add("IsZero", IsZero.ToString());
            dictParams.Add("IsSuttle", IsSuttle.ToString());
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());
            // Default formatting keeps the digits the scale sent, e.g. "1.50" stays "1.50",
            // instead of the fixed three decimals used by AclasTsx4.
            dictParams.Add("Weight", weightOut.ToString());
            dictParams.Add("TareWeight", tareWeight.ToString());
            dictParams.Add("ErrorMessage", MessageOut);
        }
        #endregion

        #endregion
    }
}
