/*
 * Reads a scale through a native library called by platform invoke. The static members give the
 * scale's display text, its setup tip and its default serial settings. ScaleInit stores the baud
 * rate, data bits and port name, and Open joins port and baud rate into one connect string. Each
 * GetScaleReturnParams poll asks the library for a result string and parses stability and weight
 * from it. The flag fields live on the instance, so a poll that does not reparse them reports
 * whatever they held before, and only IsStable is ever assigned here.
 */
using System;
using System.Collections.Generic;
using System.Text;
using SdlSerialPort;
using System.Runtime.InteropServices;

namespace CalculateWeightScale
{
    public class YiJiaYiC_P8 : CalulateWeight
    {
        #region 壹佳一C_P8
        /// <summary>
        /// Every DllImport below resolves against this single library name.
        /// </summary>
        private const string dllname = "ScalesSDK.dll";

        [DllImport(dllname)]

        public static extern int OPO_SetModuleCallBack(OnCallBack OnOPOMoudle);
        /// <summary>
        /// Callback shape used by OPO_SetModuleCallBack: a result string and its length. A static
        /// field such as OnOPOModule keeps a delegate reachable, which matters because the garbage
        /// collector does not see references held by native code.
        /// </summary>
        public delegate void OnCallBack(string sResult, int sResultLength);
        [DllImport(dllname)]
        public static extern int OPO_SetAutoMode();
        [DllImport(dllname)]
        public static extern int OPO_Open(string sConnect);
        [DllImport(dllname)]
        public static extern int OPO_Close();
        [DllImport(dllname)]
        public static extern int OPO_GetResult(StringBuilder sWeight);
        [DllImport(dllname)]
        public static extern int OPO_AngleGetResult(StringBuilder sWeight);
        [DllImport(dllname)]
        public static extern int OPO_SendFre(int Value);
        [DllImport(dllname)]
        public static extern int OPO_Zero();
        [DllImport(dllname)]
        public static extern int OPO_Tare();
        [DllImport(dllname)]
        public static extern int OPO_PreTare(int Value);
        [DllImport(dllname)]
        public static extern int OPO_SetUnit(int Value);
        [DllImport(dllname)]
        public static extern int OPO_PowOnZero();
        public static OnCallBack OnOPOModule;
        /// <summary>
        /// Status fields copied into every GetScaleReturnParams dictionary; being instance fields,
        /// they keep their values from one poll to the next.
        /// </summary>
        public bool IsStable;
        public decimal tareWeight;
        public bool IsZero;
        public bool IsSuttle;
        public bool IsOverLoad;
        public bool IsBelowLoad;
        public string SaveData = "";
        /// <summary>
        /// Display text and class name separated by '*'.
        /// </summary>
        public static string ScaleNameType = "壹佳一C-P8*YiJiaYiC_P8";
        public static string ScaleTip = "1、端口默认为COM2，可根据情况自行选择\r\n" +
            "2、波特率：115200\r\n3、数据位：8位\r\n4、停止位：1个\r\n5、奇偶校验：无";
        #endregion

        /// <summary>
        /// Builds a fresh dictionary on each call with COM2, 115200 baud, 8 data bits, 1 stop bit
        /// and parity code "0", so a caller can edit it without affecting later calls.
        /// </summary>
        public static Dictionary<string, string> defaultArguments()
        {
            Dictionary<string, string> arguments = new Dictionary<string, string>();

            arguments.Add("WeighPort", "COM2");
            arguments.Add("BaudRate", "115200");
            arguments.Add("DataLength", "8");
            arguments.Add("StopLength", "1");
            arguments.Add("OddEven", "0");
            return arguments;
        }

        /// <summary>
        /// Adds visibility flags and the poll interval "200" to the caller's dictionary;
        /// Dictionary.Add throws ArgumentException on a key that is already present, so the
        /// dictionary must arrive without these keys.
        /// </summary>
        public override void UIControl(Dictionary<string, string> ControlParams)
        {
            ControlParams.Add("PanelWeightState", "true");
            ControlParams.Add("PanelWeightData", "true");
            ControlParams.Add("PanelWeightButton", "true");
            ControlParams.Add("lblWeightState", "true");
            ControlParams.Add("plStable", "true");
            ControlParams.Add("lblStable", "true");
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
            ControlParams.Add("Interval", "200");
        }

        /// <summary>
        /// Expects at least five entries, ordered baud rate, data bits, port name, then two more
        /// that are converted and dropped. For example {"115200","8","COM2","1","0"} gives BaudRate
        /// 115200, DataBits 8 and PortName "COM2". A short array, a null array or non-numeric text
        /// throws inside the try and is only logged, and any assignments made before the throw stay
        /// in place.
        /// </summary>
        public override void ScaleInit(string[] comParams)
        {
            if (comParams == null)
            {
                Log.WriteLog("壹佳一C-P8的ScaleInit：", "初始参数为空", null);
            }
            try
            {
                this.BaudRate = Convert.ToInt32(comParams[0].ToString());
                this.DataBits = Convert.ToInt32(comParams[1].ToString());
                this.PortName = Convert.ToString(comParams[2].ToString());
                Convert.ToString(comParams[3].ToString());
                Convert.ToString(comParams[4].ToString());
            }
            catch (Exception ex)
            {
                Log.WriteLog("壹佳一C-P8", "ScaleInit: " + ex.ToString());
            }
        }

        public override void SendZero()
        {
            // The library reports failure as 0, so any nonzero return counts as success and is not
            // logged.
            if (OPO_Zero() == 0)
            {
                Log.WriteLog("SendZero", "置零：失败");
            }
        }

        public override void Open()
        {
            try
            {
                // Port and baud rate are joined by a colon; PortName "COM2" with BaudRate 115200
                // gives "COM2:115200". A nonzero result is logged as opened.
                int result = OPO_Open(PortName + ":" + BaudRate.ToString());
                if (result != 0)
                {
                    Log.WriteLog("壹佳一C-P8", "请求打开端口成功" + PortName + " " + BaudRate.ToString());
                }
                else
                {
                    Log.WriteLog("壹佳一C-P8", "Open打开失败");
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("壹佳一C-P8", "Open打开异常：" + ex.Message);
            }
        }

        public override void Close()
        {
            try
            {
                // An exception from the native close is swallowed after an empty log entry.
                OPO_Close();
            }
            catch
            {
                Log.WriteLog("壹佳一C-P8的关闭串口：", "");
            }
        }

        /// <summary>
        /// Splits a comma-separated record that must have exactly seven fields: field 1 equal to
        /// "S" marks stable, and field 4 is parsed with the current culture as the weight.
        /// "a,S,b,c,1.235,d,e" sets IsStable true and returns 1.235. A six-field record returns 0
        /// and leaves IsStable alone. A non-numeric field 4 is logged and returns 0, after IsStable
        /// has already been set.
        /// </summary>
        private decimal GetWeight(string resultByte)
        {
            decimal retWeight = 0;
            try
            {
                string[] ret = resultByte.Split(',');
                if (ret.Length != 7)
                {
                    return 0;
                }
                IsStable = (ret[1] == "S");
                retWeight = Convert.ToDecimal(ret[4]);
            }
            catch (Exception ex)
            {
                Log.WriteLog("壹佳一C-P8", "1111: " + ex.ToString());
            }
            return retWeight;
        }

        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            decimal weight = 0;
            string stringWeight = string.Empty;
            dictParams = new Dictionary<string, string>();

            try
            {
                StringBuilder sWeight = new StringBuilder(100);
                // A nonzero return means a result was written into sWeight. On zero, IsNoData is
                // set and weight stays 0.
                if (OPO_GetResult(sWeight) != 0)
                {
                    IsNoData = false;
                    weight = GetWeight(sWeight.ToString());
                }
                else
                {
                    IsNoData = true;
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("壹佳一C-P8", "GetScaleReturnParams: " + ex.ToString());
            }
            // The dictionary is filled after the try, so the same nine keys come back even when
            // the read or the parse fails. In that case Weight is 0 and the flags keep their last
            // values.
            dictParams.Add("IsStable", IsStable.ToString());
            dictParams.Add("IsZero", IsZero.ToString());
            dictParams.Add("IsSuttle", IsSuttle.ToString());
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());
            dictParams.Add("Weight", weight.ToString());
            dictParams.Add("TareWeight", tareWeight.ToString());
            dictParams.Add("ErrorMessage", MessageOut);
            dictParams.Add("IsNoData", IsNoData.ToString());
        }
    }
}
