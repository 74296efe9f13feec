/*
 * Drives one serial PC scale through a native sensor library. Open and Close wrap the library's
 * port calls behind the IsOpened flag. GetScaleReturnParams turns the library's comma-separated
 * reading into stability, zero and tare flags plus a weight, and SendZero and SendTare forward to
 * the library's clear and tare calls. weightCalculateFactory finds this class by reflection,
 * reading ScaleNameType, ScaleTip and defaultArguments, and its GetInstance calls ScaleInit before
 * Open.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;

namespace ZenveVia
{
    public class Vtop_15t : CalulateWeight
    {
        /// <summary>
        /// The factory splits this value on the asterisk: the text after it is the type key matched
        /// against the class name, and the text before it is the display name.
        /// </summary>
        public static string ScaleNameType = "唯拓-Vtop-15t-PC秤*Vtop_15t";



  public static string ScaleTip = "1、端口默认为COM1，可根据情况自行选择" + "\r\n" + "2、波特率：9600" + "\r\n" + "3、其他设置无要求" + "\r\n" + "注意：打印使用指令打印，可根据情况自行选择";


        /// <summary>
        /// 打开串口
        /// </summary>
        /// <param name="CommName"></param>
        /// <param name="BaudRate"></param>
        /// <returns></returns>
        [System.Runtime.InteropServices.DllImport("SensorDll.dll", EntryPoint ="__Open")]
        public static extern Boolean __Open(string CommName, int BaudRate);
        /// <summary>
        /// 关闭串口
        /// </summary>
        /// <returns></returns>
        [System.Runtime.InteropServices.DllImport("SensorDll.dll", EntryPoint = "__Close")]
        public static extern Boolean __Close();


        /// <summary>
        /// 获取称重数据
        /// </summary>
        /// <returns></returns>
        [System.Runtime.InteropServices.DllImport("SensorDll.dll", EntryPoint = "__GetWeight", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public static extern string __GetWeight();



        /// <summary>
        /// 皮重
        /// </summary>
        /// <returns></returns>
        [System.Runtime.InteropServices.DllImport("SensorDll.dll", EntryPoint = "__udeTare",CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public static extern int __udeTare();


        /// <summary>
        ///  清皮
        /// </summary>
        /// <returns></returns>
        [System.Runtime.InteropServices.DllImport("SensorDll.dll", EntryPoint = "__uCleart", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public static extern Boolean __uCleart();

        /// <summary>
        /// Signature of the callback that __SetCallBackFunc registers with the native library.
        /// </summary>
        public delegate void SensorInfo(double NetWeight, double Tare, double Grossweight, int Mode, int DecimalDigit, int UnitChar, int OldAd, int FilterAd, int ZeroAd, int WeightAd,int flag);

        //定义回调函数
        [System.Runtime.InteropServices.DllImport("SensorDll.dll", EntryPoint = "__SetCallBackFunc")]
        public static extern void __SetCallBackFunc(string funcId, SensorInfo funcInfo);

        //重量单位
        private string[] WeithUnit = {"公克","公斤","公吨","分(香港)","钱(香港)","两(香港)","斤(香港)","担(香港)","分(台湾)","钱(台湾)","两(台湾)","斤(台湾)","担(台湾)","盎司","磅","千磅"};

        public Vtop_15t()
        {
           
        }

        /// <summary>
        /// weightCalculateFactory.GetScaleSetting finds this method by reflection under its exact
        /// name, so it must stay public and static; each call returns a new dictionary of setting
        /// names mapped to default text values.
        /// </summary>
        public static Dictionary<String, String> defaultArguments()
        {
            Dictionary<String, String> dict = new Dictionary<string, string>();
            dict.Add("WeighPort", "COM1");
            dict.Add("BaudRate", "9600");
            dict.Add("DataLength", "7");
            dict.Add("StopLength", "1");
            dict.Add("OddEven", "0");

            return dict;
        }



        /// <summary>
        /// Calls the native open only while IsOpened is false and stores its result, so a failed
        /// open leaves the flag false and the next Open tries again; exceptions from the native
        /// call are logged and swallowed.
        /// </summary>
        public override void Open()
        {

            try
            {
                //打开指定串口
                if (!IsOpened)
                {
                    IsOpened = __Open(PortName, BaudRate);
                    Log.WriteLog("维拓Vtop_15t", "请求打开端口状态：" + IsOpened.ToString() + PortName + BaudRate.ToString());

                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("维拓Vtop_15t", "请求打开端口状态问题：" + IsOpened.ToString()+ex.Message);
            }
            return;

        }
        public override void Close()
        {
            try
            {
                // Closes only an open port, and clears IsOpened after __Close whatever that call
                // returns.
                if (IsOpened )
                {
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
        /// <summary>
        /// Reads one text record from the library and splits it on commas. Field 0 equal to S marks
        /// a stable reading, fields 1 and 2 are joined and parsed as the weight, and field 4 equal
        /// to the text 30 marks tare present. For example, fields "+" and "1.250" join to "+1.250",
        /// which gives 1.250 and IsZero false.
        /// </summary>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            dictParams = new Dictionary<string, string>();
            
            String  str = "";
            try
            {
                str = __GetWeight();  //获取字符
                // An empty or null record skips parsing, so the flags and weight from the previous
                // call are reported again.
                if (!string.IsNullOrEmpty(str))
                {
                    string[] ss = str.Split(',');
                    //称是否稳定
                    if (ss[0].Replace(" ", "").ToString() == "S")
                    {
                        IsStable = true;
                    }
                    else
                    {
                        //动态
                        IsStable = false;
                    }
                    //获取重量
                    weightOut = Convert.ToDecimal(ss[1].Replace(" ", "").ToString() + ss[2].Replace(" ", "").ToString());
                    //清皮状态
                    if (weightOut == 0)
                    {
                        IsZero = true;
                    }
                    else
                    {
                        IsZero = false;
                    }
                    if (ss[4].Replace(" ", "").ToString() == "30") //有去皮
                    {
                        IsSuttle = true;
                       
                    }
                    else
                    {
                        IsSuttle = false;
                    }
                }



               


            }
            catch(Exception ex)
            {
                // A record with too few fields or a non-numeric weight ends up here; flags set
                // before the failure keep their new values and the rest keep their old ones.
                string s1 = "异常:" + ex.Message.ToString();
                string s2 = "GetWeightFromScale 返回取重完整数据：" + str + s1;
             
                Log.WriteLog("维拓Vtop_15t", s2);
                 
            }
            // The dictionary is filled outside the try, so it always gets all eight keys, with
            // both weights formatted to three decimals.
            WeightOut =  weightOut;
            Log.WriteLog("维拓Vtop_15t",str);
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
        /// The return value of __uCleart is discarded, so a failed zero is not reported.
        /// </summary>
        public override void SendZero()
        {
            __uCleart();
        }
        /// <summary>
        /// The rbuf value is not passed on, because __udeTare takes no argument, and its return
        /// value is discarded.
        /// </summary>
        public override void SendTare(string rbuf)
        {
            __udeTare();
        }
       
    }
}
