/*
 * Drives one scale model through native calls into SensorDll.dll and maps its replies onto the
 * status flags and weight fields of the CalulateWeight base. The factory finds this class by
 * reflection. It lists the class through ScaleNameType, shows ScaleTip as setup help and reads
 * port defaults from defaultArguments. Open calls the native open once per instance, guarded by
 * IsOpened. GetScaleReturnParams then polls __GetWeight, parses its comma-separated text and
 * returns the flags as strings, while SendZero and SendTare forward straight to the native zero
 * and tare calls.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Quanerel.Core;

namespace CalculateWeightScale
{
    public class Vtop_15t: CalulateWeight
    {

        /// <summary>
        /// The factory splits this on '*'. The part before it is the display name for the type
        /// list, and the part after it must equal the class name so that GetInstance can find the
        /// class.
        /// </summary>
        public static string ScaleNameType = "唯拓-Vtop-15t-PC秤*Vtop_15t";
        /// <summary>
        /// Returned unchanged by the factory's GetTipContents as setup help for this scale.
        /// </summary>
        public static string ScaleTip = "1、端口默认为COM1，可根据情况自行选择\r\n2、波特率：9600\r\n3、其他设置无要求\r\n注意：打印使用指令打印，可根据情况自行选择";

        private string[] WeithUnit ={ "公克", "公斤", "公吨", "分(香港)", "钱(香港)", "两(香港)", "斤(香港)", "担(香港)", 
            "分(台湾)", "钱(台湾)", "两(台湾)", "斤(台湾)", "担(台湾)", "盎司", "磅", "千磅" };
        /// <summary>
        /// Found by name through reflection in the factory's GetScaleSetting, so it must stay
        /// public, static and parameterless.
        /// </summary>
        public static Dictionary<string, string> defaultArguments()
        {
            return new Dictionary<string, string>()
            {
                {"WeighPort", "COM1"},
                {"BaudRate", "9600"},
                {"DataLength", "7"},
                {"StopLength", "1"},
                {"OddEven", "0"},
            };
        }

        public Vtop_15t()
        {

        }

        [DllImport("SensorDll.dll")]
        public static extern Boolean __Open(String CommName, int BaudRate);
        [DllImport("SensorDll.dll")]
        public static extern Boolean __Close();
        [DllImport("SensorDll.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern String __GetWeight();
        [DllImport("SensorDll.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 __udeTare();
        [DllImport("SensorDll.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern Boolean __uCleart();
        [DllImport("SensorDll.dll")]
        public static extern void __SetCallBackFunc(String funcId,SensorInfo funcInfo);
        /// <summary>
        /// Signature of the callback that the native library receives through __SetCallBackFunc.
        /// </summary>
        public delegate void SensorInfo(
          double NetWeight,
          double Tare,
          double Grossweight,
          int Mode,//模式：1-净重，2-皮重，3-毛重
          int DecimalDigit,//小数点位置
          int UnitChar,//重量单位标志
          int OldAd,
          int FilterAd,
          int ZeroAd,
          int WeightAd,//AD码
          int flag//称台状态： 0-未稳定，1-稳定，2-中心零点，3-非中心零点
         );

        public override void Open()
        {
            try {
                // IsOpened keeps the native open from running twice. If __Open throws, IsOpened
                // keeps its old value and the error is only logged.
                if (!IsOpened)
                {
                    //只需要执行一次，无法判定唯拓是否端口已经打开
                    IsOpened = __Open(this.PortName, this.BaudRate);
                    Log.WriteLog("维拓Vtop_15t", "请求打开端口状态：" + IsOpened.ToString() + this.PortName + this.BaudRate.ToString());
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("维拓Vtop_15t", "请求打开端口状态问题：" + IsOpened.ToString() + ex.Message);
            }
        }

        public override void Close()
        {
            try {
                if (IsOpened)
                {
                    // IsOpened is cleared only after __Close returns. If __Close throws, the flag
                    // stays true and the next Close tries again.
                    __Close();
                    IsOpened = false;
                    Log.WriteLog("维拓Vtop_15t", "Close关闭成功");
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("维拓Vtop_15t", "请求关闭端口状态问题：" + IsOpened.ToString() + ex.Message);
            }
        }


        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            dictParams = new Dictionary<string, string>() ;

            String sNewWeight = "";
            try
            {
                // A null or empty reply leaves every flag and weightOut unchanged, so the last
                // reading is reported again.
                sNewWeight = Vtop_15t.__GetWeight();
                if (!String.IsNullOrEmpty(sNewWeight))
                {
                    String[] arrW = sNewWeight.Split(',');
                    // Field 0 is the stability mark. Spaces are stripped before comparing, so " S"
                    // still counts as stable.
                    if (arrW[0].Replace(" ", "").ToString() == "S")
                    {
                        IsStable = true;
                    }
                    else
                    {
                        IsStable = false;
                    }
                    // Fields 1 and 2 are joined before parsing, so "-" and " 1.250" give "-1.250"
                    // and a weight of -1.250. A reply with fewer than five fields throws here or
                    // at field 4. The catch then logs the raw reply, and any flags already set in
                    // this call keep their values.
                    weightOut = System.Convert.ToDecimal(arrW[1].Replace(" ", "").ToString() + arrW[2].Replace(" ", "").ToString());
                    if (weightOut == 0)
                    {
                        IsZero = true;
                    }
                    else
                    {
                        IsZero = false;
                    }
                    // A field 4 equal to "30" after stripping spaces marks a net reading.
                    if (arrW[4].Replace(" ", "").ToString() == "30")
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
                string ExceptionInfo = "异常:" + ex.Message.ToString();
                string sLog = "GetWeightFromScale 返回取重完整数据：" + sNewWeight +
                    ExceptionInfo;
                Log.WriteLog("维拓Vtop_15t", sLog);
            }
            // This assignment also runs after a failed parse, so WeightOut then carries the last
            // good weight.
            WeightOut = weightOut;

            dictParams.Add("IsStable", IsStable.ToString());
            dictParams.Add("IsZero", IsZero.ToString());
            dictParams.Add("IsSuttle", IsSuttle.ToString());
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());
            // Weights are formatted with three decimals, so 1.25 becomes "1.250".
            dictParams.Add("Weight", weightOut.ToString("f3"));
            dictParams.Add("TareWeight", tareWeight.ToString("f3"));
            dictParams.Add("ErrorMessage", this.MessageOut);
        }

        public override void SendZero()
        {
            Vtop_15t.__uCleart();
        }

        public override void SendTare(string rbuf)
        {
            // The rbuf value is not passed on, because the native tare call takes no arguments.
            Vtop_15t.__udeTare();
        }
    }
}
