/*
 * Adapts a scale driven through the native ScalesSDK.dll to the CalulateWeight base class.
 * ScaleInit copies baud rate, data bits and port name from a string array into base members. Open
 * passes the port name to OPO_Open and records success in isOpen, which Close checks before
 * calling OPO_Close. GetScaleReturnParams asks the SDK for a comma-separated reading, maps its
 * fields to stability, zero, weight and tare, and returns them as strings, while SendZero and
 * SendTare forward straight to the SDK. UIControl and defaultArguments supply fixed settings for
 * which panels to show and which serial defaults to offer.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Quanerel.Core;
using System.Runtime.InteropServices;

namespace CalculateWeightScale.ValraTor
{
    /// <summary>
    /// Open state lives per instance in isOpen, but the SDK functions are static, so every instance
    /// talks to the same loaded ScalesSDK.dll.
    /// </summary>
    public class OnePlusOne_CP1 : CalulateWeight
    {
        #region 内部变量定义

        /// <summary>
        /// Every import below resolves against this file name, so the DLL must be loadable by the
        /// process; otherwise the first call throws DllNotFoundException, which the callers' catch
        /// blocks log.
        /// </summary>
        private const string dllname = "ScalesSDK.dll";
        #region 导入DLL函数
        [DllImport(dllname)]
        public extern static int OPO_SetModuleCallBack(OnCallBack OnOPOMoudle);

        [DllImport(dllname)]
        public extern static int OPO_SetAutoMode();

        [DllImport(dllname)]
        public extern static int OPO_Open(string sConnect);

        [DllImport(dllname)]
        public extern static int OPO_Close();


        /// <summary>
        /// The SDK writes the reading into the caller's StringBuilder; GetScaleReturnParams gives
        /// it a capacity of 100 characters and treats any nonzero return as data present.
        /// </summary>
        [DllImport(dllname)]
        public extern static int OPO_GetResult(System.Text.StringBuilder sWeight);

        [DllImport(dllname)]
        public extern static int OPO_AngleGetResult(System.Text.StringBuilder sWeight);


        [DllImport(dllname)]
        public extern static int OPO_SendFre(int Value);

        [DllImport(dllname)]
        public extern static int OPO_Zero();

        [DllImport(dllname)]
        public extern static int OPO_Tare();

        [DllImport(dllname)]
        public extern static int OPO_PreTare(int Value);


        [DllImport(dllname)]
        public extern static int OPO_SetUnit(int Value);

       
        /// <summary>
        /// Shape of a handler that can be handed to OPO_SetModuleCallBack: the result text and its
        /// length.
        /// </summary>
        public delegate void OnCallBack(string sResult, int sResultLength);
        public static OnCallBack OnOPOModule;

        #endregion

        #region 获取值形式
        /// <summary>
        /// Set by Open only when OPO_Open returns 1 and cleared by Close after OPO_Close; both
        /// methods test it first, so the SDK is not opened or closed twice in a row.
        /// </summary>
        public bool isOpen = false;
        #endregion

        #region 公共变量

        /// <summary>
        /// The text after the asterisk is this class's own name.
        /// </summary>
        public static string ScaleNameType = "壹佳一C-P1*OnePlusOne_CP1";

        public static string ScaleTip = "1、端口默认为COM2，可根据情况自行选择\r\n2、波特率：115200\r\n3、其他设置无要求";

        #endregion

        #endregion


        #region 方法

        public OnePlusOne_CP1()
        {

        }
        /// <summary>
        /// Serial defaults for this model, all held as strings; COM2 and 115200 agree with
        /// ScaleTip.
        /// </summary>
        public static Dictionary<string, string> defaultArguments()
        {

            return new Dictionary<string, string>()
            {
                {"WeighPort","COM2"},
                {"BaudRate","115200"},
                {"DataLength","7"},
                {"StopLength","0"},
                {"OddEven","0"}

            };
        }

        // 界面控件显示控制
        public override void UIControl(Dictionary<string, string> ControlParams)
        {

            // Dictionary.Add throws ArgumentException if any of these keys is already present, so
            // the caller must pass a dictionary without them.
            ControlParams.Add("PanelWeightState", "false");
            ControlParams.Add("PanelWeightData", "true");
            ControlParams.Add("PanelWeightButton", "true");
            ControlParams.Add("lblWeightState", "false");
            ControlParams.Add("plStable", "false");
            ControlParams.Add("lblStable", "false");
            ControlParams.Add("plZero", "false");
            ControlParams.Add("lblZero", "false");
            ControlParams.Add("plSuttle", "false");
            ControlParams.Add("lblSuttle", "false");
            ControlParams.Add("lblScaleWeight", "true");
            ControlParams.Add("lblNumScaleWeight", "true");
            ControlParams.Add("lblTareWeight", "false");
            ControlParams.Add("lblNumTareWeight", "false");
            ControlParams.Add("btnRefWeight", "false");
            ControlParams.Add("SendZero", "true");
            ControlParams.Add("SendTare", "true");
            ControlParams.Add("CleanTare", "false");
            ControlParams.Add("Interval", "300");


        }
       
        /// <summary>
        /// 初始化秤
        /// </summary>
        /// <param name="comParams">串口初始参数</param>
        public override void ScaleInit(string[] comParams)
        {
            // A null array is only logged here; the indexing below then throws
            // NullReferenceException, which the catch logs, leaving the port settings unchanged.
            if (comParams == null)
            {
                Log.WriteLog("OnePlusOne_CP1的ScaleInit：", "初始参数为空", null);
            }
            try
            {
                // Expected order: [0] baud rate, [1] data bits, [2] port name, [3] parity text,
                // [4] monitor interval. Assignments run in that order, so a non-numeric data-bits
                // value throws FormatException after BaudRate is already updated, and an array
                // shorter than five entries throws IndexOutOfRangeException after the earlier
                // fields are set.
                this.BaudRate = Convert.ToInt32(comParams[0].ToString());
                this.DataBits = Convert.ToInt32(comParams[1].ToString());
                this.PortName = Convert.ToString(comParams[2].ToString());
                string oaaEvenOdd = Convert.ToString(comParams[3].ToString());
                string monitorInterval = Convert.ToString(comParams[4].ToString());
              


                Log.WriteLog(BaudRate.ToString(), "", null);
                Log.WriteLog(DataBits.ToString(), "", null);
                Log.WriteLog(PortName.ToString(), "", null);

                Log.WriteLog(BaudRate.ToString(), "", null);
                Log.WriteLog(oaaEvenOdd.ToString(), "", null);
                Log.WriteLog(monitorInterval.ToString(), "", null);
                
           
            }
            catch (Exception ex)
            {
                Log.WriteLog("OnePlusOne_CP1", "ScaleInit: " + ex.ToString(), null);
            }
        }


        /// <summary>
        ///  打开结算端口函数
        /// </summary>
        public override void Open()
        {
            try
            {
                if (!isOpen)
                {
                    // OPO_Open receives the port name, e.g. COM2, and only a return of exactly 1
                    // counts as opened; any other code leaves isOpen false so the next Open tries
                    // again.
                    if(OPO_Open(this.PortName) == 1)
                    {
                        isOpen = true;
                    }
                    else
                    {
                        isOpen = false;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("OnePlusOne_CP1", "Open打开异常：" + ex.Message, null);
            }
        }

        /// <summary>
        /// 关闭端口
        /// </summary>
        public override void Close()
        {
            try
            {
                if (isOpen)
                {
                    // isOpen is cleared only after OPO_Close returns; if the call throws, the flag
                    // stays true.
                    OPO_Close();
                    isOpen = false;
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("OnePlusOne_CP1：", "\n请求关闭端口过程出错。\n错误原因：" + ex.Message, null);
            }
        }


        /// <summary>
        /// 获取称返回的参数和值
        /// </summary>
        /// <param name="dictParams">称返回的数据字典</param>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            decimal tare = 0;
            // Weight starts at -1, so a poll where OPO_GetResult returns 0, or where field 4 fails
            // to parse, reports -1 rather than a real zero.
            decimal weight = -1;
            bool isStable = false;
            bool isZero = false;
            bool isNodata = false;
            bool isLowerLoad = false;
            bool isOverLoad = false;
            String STR_Weight = string.Empty;
            String STR_Status = string.Empty;



            dictParams = new Dictionary<string, string>();
            try
            {
                System.Text.StringBuilder sWeight = new System.Text.StringBuilder(100);
                if (OPO_GetResult(sWeight) != 0)
                {
                    
                    // Fields are positional. Example: the reply N,S,->0<-,A,1.250,0.100 gives
                    // isNodata, isStable and isZero true, weight 1.250 and tare 0.100; field 3 is
                    // never read, and fewer than five fields leave weight at -1.
                    string[] BackData = sWeight.ToString().Split(',');


                    for(int i=0;i<BackData.Length;i++)
                    {
                        // 第0项为N
                        if(i==0&&BackData[i]=="N")
                        {
                            isNodata = true;
                        }

                        // 第1项为S表示稳定
                        if (i == 1 && BackData[i] =="S")
                        {
                           isStable = true;
                        }

                        // 第2项表示处于零位
                        if (i == 2 && BackData[i] =="->0<-")
                        {
                            isZero = true;
                        }
                        // 第4项为重量，第5项为皮重
                        if (i ==4)
                        {
                            // Convert.ToDecimal uses the current culture; a non-numeric field
                            // throws, the catch logs it, and flags already set from fields 0 to 2
                            // are still returned.
                            weight = Convert.ToDecimal(BackData[i].Trim());
                        }
                        if (i == 5)
                        {
                            tare = Convert.ToDecimal(BackData[i].Trim());
                        }


                    }
                   

                }

            }
            catch (Exception ex)
            {
                Log.WriteLog("OnePlusOne_CP1", "取重错误。错误原因：\n错误原因：" + ex.Message, null);
            }

            dictParams.Add("IsStable", isStable.ToString());
            dictParams.Add("IsZero", isZero.ToString());
            // The N flag from field 0 is reported under the IsSuttle key; over- and under-load are
            // never set here and always report False.
            dictParams.Add("IsSuttle", isNodata.ToString());
            dictParams.Add("IsOverLoad", isOverLoad.ToString());
            dictParams.Add("IsBelowLoad", isLowerLoad.ToString());
            dictParams.Add("Weight", weight.ToString());
            dictParams.Add("TareWeight", tare.ToString());
            // MessageOut is a base member that this method does not set.
            dictParams.Add("ErrorMessage", MessageOut);
        }

        /// <summary>
        /// 去皮
        /// </summary>
        public override void SendTare(String rbuf)
        {
            try
            {
                // The rbuf argument is not passed on and the SDK's return code is not inspected,
                // so only a thrown exception reaches the log.
                OPO_Tare();
            }
            catch (Exception ex)
            {
                Log.WriteLog("OnePlusOne_CP1", "SendTare 去皮：" + ex.ToString(), null);
            }
        }

        /// <summary>
        /// 清零
        /// </summary>
        public override void SendZero()
        {
            try
            {
                // As with taring, the SDK's result is discarded and only an exception is logged.
                OPO_Zero();
            }
            catch (Exception ex)
            {
                Log.WriteLog(" OnePlusOne_CP1", "SendZero 清零：" + ex.ToString(), null);
            }
        }


        #endregion
    }
}
