/*
 * Drives a weighing scale through the native SensorDll.dll. ScaleInit copies baud rate, data bits
 * and port name from a positional array. Open and Close wrap the native port calls and keep isOpen
 * in step with them. GetScaleReturnParams polls __GetWeight and turns its comma-separated reply
 * into a string dictionary with fixed keys. SendZero and SendTare forward straight to native
 * commands. The expected order is ScaleInit, Open, repeated polling, then Close.
 */
using ZenveVia;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ZenveVia
{
    /*类描述：电子秤AclasPBX地磅（.cs类库）*/
    public class AclasPBX : CalulateWeight
    {
        //必填项
        public static string ScaleNameType = "顶尖-PBX-计价秤*AclasPBX";

        public static string ScaleTip = "1、端口默认为COM1，可根据情况自行选择\r\n" +
                                        "2、波特率：9600\r\n" +
                                        "3、其他设置无要求\r\n" +
                                        "注意：打印使用指令打印，可根据情况自行选择";

        /// <summary>
        /// Builds a new dictionary on each call, so a caller may change it freely. ScaleInit takes
        /// the same kind of settings by position, in a different order: baud, data bits, port, stop
        /// bits, parity.
        /// </summary>
        public static Dictionary<string, string> defaultArguments()
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("WeighPort", "COM1");
            dic.Add("BaudRate", "9600");
            dic.Add("DataLength", "7");
            dic.Add("StopLength", "1");
            dic.Add("OddEven", "0");
            return dic;
        }

        #region 常量定义
        /// <summary>
        /// 度量单位
        /// </summary>
        private string[] WeithUnit = new string[] { "公克", "公斤", "公吨", "分(香港)", "钱(香港)", "两(香港)", "斤(香港)", "担(香港)", "分(台湾)", "钱(台湾)", "两(台湾)", "斤(台湾)", "担(台湾)", "盎司", "磅", "千磅" };

        #endregion
        #region 定义返回重量信息委托
        /// <summary>
        /// Sensor动态库通过Raise返回重量信息
        /// </summary>
        /// <param name="NetWeight">返回的重量</param>
        /// <param name="Tare">返回的皮重</param>
        /// <param name="Grossweight">总重量</param>
        /// <param name="Mode">0代表静态、1代表动态</param>
        /// <param name="DecimalDigit">数字小数点的长度</param>
        /// <param name="UnitChar">单位-{0 公克 1 公斤 2 公吨 3 分(香港) 4 钱(香港) 5 两(香港) 6 斤(香港) 7 担(香港) 8 分(台湾) 9 钱(台湾) 10 两(台湾) 11 斤(台湾) 12 担(台湾) 13 盎司 14 磅 15 千磅}</param>
        /// <param name="OldAd">AD的值</param>
        /// <param name="FilterAd">AD滤波之后的值</param>
        /// <param name="ZeroAd">称重第xx点的平衡校准AD值</param>
        /// <param name="WeightAd">实际应称重量第xx点的显示校准AD值</param>
        /// <param name="flag">(flag=="S")?稳定:不稳</param>
        public delegate void SensorInfo(double NetWeight, double Tare, double Grossweight, int Mode, int DecimalDigit, int UnitChar, int OldAd, int FilterAd, int ZeroAd, int WeightAd, int flag);
        #endregion

        #region 定义串口操作变量
        /// <summary>
        /// Holds the result of the last __Open and is reset by Close. Open and Close test it first,
        /// so a second Open does not reopen the port and a second Close does nothing.
        /// </summary>
        public bool isOpen = false;
        /// <summary>
        /// GetScaleReturnParams declares locals with these same names, which hide these fields, so
        /// polling does not write SaveData or the status flags here.
        /// </summary>
        public string SaveData = "";
        public decimal tareWeight = 0;
        public bool IsStable = false;
        public bool IsZero = false;
        public bool IsSuttle = false;
        public bool IsOverLoad = false;
        public bool IsBelowLoad = false;
        #endregion

        [DllImport("SensorDll.dll")]
        public static extern Boolean __Open(String CommName, int BaudRate);

        [DllImport("SensorDll.dll")]
        public static extern Boolean __Close();
        /// <summary>
        /// 获取称重
        /// </summary>
        /// <returns>返回的重量信息</returns>
        [DllImport("SensorDll.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern String __GetWeight();
        /// <summary>
        /// 去皮
        /// </summary>
        [DllImport("SensorDll.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 __udeTare();
        /// <summary>
        /// 清皮
        /// </summary>
        [DllImport("SensorDll.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern Boolean __uCleart();

        /// <summary>
        /// 设置Sensor动态库调用的回调函数
        /// </summary>
        /// <param name="funcId">跟Sensor动态库对应的函数</param>
        /// <param name="funcInfo">回调函数，获取重量信息</param>
        [DllImport("SensorDll.dll")]
        public static extern void __SetCallBackFunc(String funcId, SensorInfo funcInfo);

        /// <summary>
        /// Adds fixed entries to the caller's dictionary: "true" or "false" for each key, and "100"
        /// for Interval. Dictionary.Add throws on a key that is already present, so the dictionary
        /// passed in must not hold any of these keys yet.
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
        /// Positions are [0] baud rate, [1] data bits, [2] port name, [3] stop bits, [4] parity. A
        /// null array is only logged and the try still runs; there the first index throws, and the
        /// catch logs that as well.
        /// </summary>
        public override void ScaleInit(string[] comParams)
        {
            if (comParams == null)
            {
                Log.WriteLog("AclasPBX的ScaleInit：", "初始参数为空");
            }
            // Assignments happen in order, so a bad entry stops the rest: if [1] is "x", BaudRate
            // is already updated while DataBits and PortName keep their earlier values.
            try
            {
                //波特率
                BaudRate = Convert.ToInt32(comParams[0].ToString());
                //数据位
                DataBits = Convert.ToInt32(comParams[1].ToString());
                //串口名
                PortName = Convert.ToString(comParams[2].ToString());
                //停止位
                string StopBits = Convert.ToString(comParams[3].ToString());
                //奇偶校验
                string Parity = Convert.ToString(comParams[4].ToString());
            }
            catch (Exception e)
            {
                Log.WriteLog("AclasPBX", "ScaleInit: " + e.ToString());
            }
        }
        /// <summary>
        /// A false result from __Open leaves isOpen false, so the next Open tries again. An
        /// exception is logged, not rethrown.
        /// </summary>
        public override void Open()
        {
            try
            {
                if (!isOpen)
                {
                    isOpen = __Open(PortName, BaudRate);
                    Log.WriteLog("AclasPBX", "请求打开端口状态：" + isOpen.ToString() + PortName + BaudRate.ToString());
                }
            }
            catch (Exception e)
            {
                Log.WriteLog("AclasPBX", "请求打开端口状态问题：" + isOpen.ToString() + e.Message);
            }
        }
        /// <summary>
        /// isOpen is reset only after __Close returns without throwing. If it throws, isOpen stays
        /// true and the error is only logged.
        /// </summary>
        public override void Close()
        {
            try
            {
                if (isOpen)
                {
                    __Close();
                    isOpen = false;
                    Log.WriteLog("AclasPBX", "Close关闭成功");
                }
            }
            catch (Exception e)
            {
                Log.WriteLog("AclasPBX", "请求关闭端口状态问题：" + isOpen.ToString() + e.Message);
            }
        }

        /// <summary>
        /// Every flag starts false and both weights start at 0. An empty reply or a failed parse
        /// therefore still gives the caller every key, holding those defaults or whatever was
        /// parsed before the failure.
        /// </summary>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            decimal TareWeight = 0;
            decimal Weight = 0;
            bool IsStable = false;
            bool IsZero = false;
            bool IsSuttle = false;
            bool IsOverLoad = false;
            bool IsBelowLoad = false;
            String Error = string.Empty;
            dictParams = new Dictionary<string, string>();
            String SaveData = "";
            try
            {
                SaveData = __GetWeight();
                if (!string.IsNullOrEmpty(SaveData))
                {
                    //S,   0.3      ,kg,30,00
                    string[] arr = SaveData.Split(new char[] { ',' });
                    // Field 0 with spaces removed must be exactly "S"; in the sample reply it is,
                    // so IsStable becomes true.
                    if (arr[0].Replace(" ", "").ToString() == "S")
                    {
                        IsStable = true;
                    }
                    else
                    {
                        IsStable = false;
                    }
                    // Field 1 holds the number and field 2 the unit; with the sample reply that is
                    // "0.3" and "kg", and only the number is parsed.
                    Weight = Convert.ToDecimal(arr[1].Replace(" ", "").ToString());
                    // Compared as a decimal, so "0.000" counts as zero too; the sample 0.3 leaves
                    // IsZero false.
                    if (Weight == 0)
                    {
                        IsZero = true;
                    }
                    else
                    {
                        IsZero = false;
                    }
                    // Only a fifth field (index 4) equal to "30" sets IsSuttle; in the sample that
                    // field is "00", so IsSuttle stays false. A reply with fewer than five fields
                    // throws here, after IsStable, Weight and IsZero are already set.
                    if (arr[4].Replace(" ", "").ToString() == "30")
                    {
                        IsSuttle = true;
                    }
                    else
                    {
                        IsSuttle = false;
                    }

                }
            }
            catch (Exception e)
            {
                String aa = "异常:" + e.Message.ToString();
                String bb = SaveData;
                Log.WriteLog("AclasPBX", "GetWeightFromScale 返回取重完整数据：" + bb + aa);
            }
            // Assigned after the catch, so WeightOut still gets a value when the read fails: 0 if
            // the failure came before Weight was parsed.
            WeightOut = Weight;
            dictParams.Add("IsStable", IsStable.ToString());
            dictParams.Add("IsZero", IsZero.ToString());
            dictParams.Add("IsSuttle", IsSuttle.ToString());
            // IsOverLoad and IsBelowLoad are not changed in this method and are always reported as
            // False.
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());
            // "f3" gives three decimals, so the sample 0.3 becomes "0.300" and TareWeight, never
            // changed here, becomes "0.000".
            dictParams.Add("Weight", Weight.ToString("f3"));
            dictParams.Add("TareWeight", TareWeight.ToString("f3"));
            dictParams.Add("ErrorMessage", MessageOut);
        }

        public override void SendZero()
        {
           // Neither this nor SendTare checks isOpen, so each sends its native command whatever
           // the port state.
           __uCleart();
        }
        public override void SendTare(String rbuf)
        {
            //去皮
            __udeTare();
        }
    }
}
