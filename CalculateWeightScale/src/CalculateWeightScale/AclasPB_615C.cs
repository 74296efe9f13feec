/*
 * Reads a price-computing scale through the same native entry points as the PBX model and reports
 * each reading to the host as string values. Open uses the port name and baud rate set by
 * ScaleInit and connects only while isOpen is false; Close disconnects and clears that flag.
 * GetScaleReturnParams polls one reply, splits it on commas into a stability mark, a weight and a
 * net-weight mark, keeps the weight in WeightOut and returns eight keyed strings. Zero and tare
 * requests go to the library, and their results are not examined.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace CalculateWeightScale
{
    /// <summary>
    /// 顶尖 PB-615C 计价秤
    /// </summary>
    public class AclasPB_615C : CalulateWeight
    {

        /// <summary>
        /// Tracks whether the native open succeeded; it is taken from __Open's return value, so a
        /// false result lets the next Open try again.
        /// </summary>
        public bool isOpen = false;//是否串口打开
        public decimal tareWeight = 0.00M;
        public bool IsStable ;//是否稳定
        public bool IsZero;//是否清零
        public bool IsSuttle ;//是否净重
        public bool IsOverLoad ;//是否超载
        public bool IsBelowLoad;//是否0载
        /// <summary>
        /// Callback shape accepted by __SetCallBackFunc; a delegate passed to native code must stay
        /// referenced while the library may still call it, or the garbage collector can reclaim it.
        /// </summary>
        public delegate void SensorInfo(double NetWeight, double Tare, double Grossweight, int Mode, int DecimalDigit, int UnitChar, int OldAd, int FilterAd, int ZeroAd, int WeightAd, int flag);

        #region AclasWLD50B加载DLL动态库

        /// <summary>
        /// Bound on first call; a library that fails to load throws DllNotFoundException, which
        /// reaches the caller of SendZero and SendTare directly.
        /// </summary>
        [DllImport("SensorDll.dll")]
        public static extern Boolean __Open(String CommName, int BaudRate);
        [DllImport("SensorDll.dll")]
        public static extern Boolean __Close();
        [DllImport("SensorDll.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern String __GetWeight();
        [DllImport("SensorDll.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int __udeTare();
        [DllImport("SensorDll.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern Boolean __uCleart();
        [DllImport("SensorDll.dll")]
        public static extern void __SetCallBackFunc(String funcId, SensorInfo funcInfo);
        #endregion


        /// <summary>
        /// 重量单位名称
        /// </summary>
        private string[] WeithUnit = new string[] { 
            "公克","公斤","公吨",
            "分(香港)","钱(香港)","两(香港)","斤(香港)","担(香港)",
            "分(台湾)","钱(台湾)","两(台湾)","斤(台湾)","担(台湾)",
            "盎司","磅","千磅"
        };

		public string SaveData = "";

        public static string ScaleNameType = "顶尖-PB-615C-计价秤*AclasPB_615C";

		public static string ScaleTip = "1、端口默认为COM1，可根据情况自行选择\r\n2、波特率：9600\r\n3、其他设置无要求\r\n注意：打印使用指令打印，可根据情况自行选择";

        #region 秤重基类
        public AclasPB_615C()
        {
        }

        /// <summary>
        /// Each call returns a fresh dictionary, so a caller can edit it without affecting later
        /// calls.
        /// </summary>
        public static Dictionary<string, string> defaultArguments()
        {
            return new Dictionary<string, string>()
            { 
                { "WeighPort", "COM1" }, 
                { "BaudRate", "9600" }, 
                { "DataLength", "7" }, 
                { "StopLength", "1" }, 
                { "OddEven", "0" },
            };
        }

        /// <summary>
        /// The keys are added with Add, so a dictionary that already holds any of them throws
        /// ArgumentException; this model shows the state lights and the zero and tare buttons and
        /// asks for Interval "100".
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

        /// <summary>
        /// 设置秤的参数
        /// </summary>
        /// <param name="comParams"></param>
        public override void ScaleInit(string[] comParams)
        {
            // A null array is only logged, and the earlier port settings remain in force for Open.
            if(comParams==null)
            {
                Log.WriteLog("AclasPB_615C的ScaleInit：", "初始参数为空",null);
                return;
            }
            try
            {
                // The order is baud rate, data bits, port name, e.g. {"9600","7","COM1","1","0"};
                // a non-numeric entry, a null entry or a shorter array throws into the catch,
                // leaving the settings already assigned changed.
                this.BaudRate = Convert.ToInt32(comParams[0].ToString());
                this.DataBits = Convert.ToInt32(comParams[1].ToString());
                this.PortName = Convert.ToString(comParams[2].ToString());
                Convert.ToString(comParams[3].ToString());
                Convert.ToString(comParams[4].ToString());
            }
            catch (Exception ex)
            {
                Log.WriteLog("AclasPB_615C", "ScaleInit: " + ex.ToString(),null);
            }
        }

        /// <summary>
        /// 打开端口
        /// </summary>
        public override void Open()
        {
            try
            {
                if (isOpen == false)
                {
                    // The log appends the port and baud rate directly after the result, e.g.
                    // "FalseCOM19600" for a failed open.
                    isOpen = __Open(this.PortName, this.BaudRate);
                    Log.WriteLog("AclasPB_615C", "请求打开端口状态：" + isOpen.ToString() + this.PortName + this.BaudRate.ToString(),null);
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("AclasPB_615C", "请求打开端口状态问题：" + isOpen.ToString() + ex.Message,null);
            }
        }

        /// <summary>
        /// 关闭端口
        /// </summary>
        public override void Close()
        {
            try
            {
                // When the port is not open, nothing is called or logged; if __Close throws,
                // isOpen stays true, so a later Close retries.
                if (isOpen)
                {
                    __Close();
                    isOpen = false;
                    Log.WriteLog("AclasPB_615C", "Close关闭成功",null);
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("AclasPB_615C", "请求关闭端口状态问题：" + isOpen.ToString() + ex.Message,null);
            }
        }

        /// <summary>
        /// 获取电子秤称重数据
        /// </summary>
        /// <returns></returns>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            // Defaults make every key present even when the reply is empty or unparsable; these
            // locals hide the public fields of the same names, which stay untouched.
            decimal weightTare = 0;
            decimal weightOut = 0;
            bool IsStable = false;//是否稳定
            bool IsZero = false;//是否清零
            bool IsSuttle = false;//是否净重
            bool IsOverLoad = false ;//是否超载
            bool IsBelowLoad = false;//是否0载
            string rswbResult = string.Empty;
            dictParams = new Dictionary<string, string>();

            string weightData = "";
            try
            {
                // Reply is comma separated; field 0 is the stability mark, field 1 is the number
                // and field 2 its unit, field 4 is the net-weight mark.
                weightData = __GetWeight();

                if (!String.IsNullOrEmpty(weightData))
                {
                    // Example: " S ,0.000,kg,00,30" yields stable, weight 0, zero and net, because
                    // spaces are removed first. Flags already assigned survive a later failure:
                    // with only four fields, stability and zero are reported, and the missing
                    // fifth field throws before IsSuttle is set.
                    string[] fields = weightData.Split(',');
                    //是否稳定                    
                    if (fields[0].Replace(" ", "").ToString() == "S")
                        IsStable = true;
                    else
                        IsStable = false;

                    //获取重量
                    weightOut = Convert.ToDecimal(fields[1].Replace(" ", "").ToString());
                    //是否0点
                    if (weightOut == 0)
                        IsZero = true;
                    else
                        IsZero = false;

                    //是否净重
                    if (fields[4].Replace(" ", "").ToString() == "30")
                        IsSuttle = true;
                    else
                        IsSuttle = false;
                }
            }
            catch (Exception ex)
            {
                string errorText = "异常:" + ex.Message.ToString();
                string logText = "GetWeightFromScale 返回取重完整数据：" + weightData + errorText;
                Log.WriteLog("AclasPB_615C", logText,null);
            }

            //将电子秤返回结果传回给主程位进行后续处理
            this.WeightOut = weightOut;
            // Weights are written with three decimals, so 2.5 becomes "2.500"; overload,
            // below-load and tare are never assigned here and always report False and 0.000.
            dictParams.Add("IsStable", IsStable.ToString());
            dictParams.Add("IsZero", IsZero.ToString());
            dictParams.Add("IsSuttle", IsSuttle.ToString());
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());
            dictParams.Add("Weight", weightOut.ToString("f3"));
            dictParams.Add("TareWeight", weightTare.ToString("f3"));
            // Unlike the PBX model, no IsNoData key is added, so the dictionary holds eight
            // entries.
            dictParams.Add("ErrorMessage", this.MessageOut);
        }

        /// <summary>
        /// 清零
        /// </summary>
        public override void SendZero()
        {
            // The returned flag is ignored, and exceptions are not caught here.
            __uCleart();//秤清零命令方法
        }

        /// <summary>
        /// 去皮
        /// </summary>
        public override void SendTare(string rbuf)
        {
            // rbuf is unused because the native tare command takes no arguments.
            __udeTare();//秤去皮命令方法
        }
        #endregion

    }
}
