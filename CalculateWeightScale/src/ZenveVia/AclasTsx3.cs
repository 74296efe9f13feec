/*
 * Reads a scale through ScaleProvider, opened under the device name "unitScale" rather than
 * through serial settings. GetScaleReturnParams reads weight and tare and derives the stable, zero
 * and tared flags, with WeightOut carrying the previous reading between polls. Zero, tare and
 * clear-tare requests go to ScaleProvider. The static isGetWeight flag pauses polling while a tare
 * or clear-tare call runs.
 */
using System;
using System.Collections.Generic;
namespace ZenveVia
{
    /*类描述：电子计价秤AclasTsx3地磅（.dll库）pc秤*/
    public class AclasTsx3 : CalulateWeight
    {
        //必填项
        public static string ScaleNameType = "顶尖-AclasTsx3-PC秤*AclasTsx3";
        public static string ScaleTip = "1、设置无要求，选秤即可\r\n" +
                                        "注意：打印使用驱动打印，可根据情况自行选择";
 
        /// <summary>
        /// Static, so it is shared by every instance. It is false only while SendTare or CleanTare
        /// is running.
        /// </summary>
        public static bool isGetWeight = true; 

        /// <summary>
        /// Returns the same serial defaults as the other scales, but Open here never uses PortName
        /// or BaudRate.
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
            ControlParams.Add("Interval", "200");
        }
        public override void Open()
        {
            try
            {
                if (!IsOpened)
                {
                    // IsOpened is set only when this returns true, so a failed open leaves the
                    // flag false and the next Open retries.
                    bool suc = ScaleProvider.Open("unitScale");
                    if (suc)
                    {
                        IsOpened = true;
                        Log.WriteLog("AclasTsx3:", "请求打开：" + IsOpened.ToString());
                    }

                }
            }
            catch (Exception e)
            {
                Log.WriteLog("AclasTsx3", "从 HKLM\\SOFTWARE\\OLEforRetail\\ServiceOPOS\\Scale 注册表查找有效的设备名称 unitScale 失败,请安装驱动后再尝试。请求打开：" + IsOpened.ToString() + e.Message);
            }
        }
        public override void Close()
        {
            try
            {
                if (IsOpened)
                {
                    // Cleared before ScaleProvider.Close runs, so even if Close throws, the flag
                    // already reads closed and a later Open will try again.
                    IsOpened = false;
                    ScaleProvider.Close();
                    Log.WriteLog("AclasTsx3", "Close关闭成功");
                }
            }
            catch (Exception e)
            {
                Log.WriteLog("AclasTsx3", "请求关闭端口状态问题：" + IsOpened.ToString() + e.Message);
            }
        }

        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            decimal TareWeight = 0;
            decimal Weight = 0;
            String Error = string.Empty;
            dictParams = new Dictionary<string, string>();
            // While a tare or clear-tare is in progress, the caller gets an empty dictionary with
            // none of the usual keys.
            if (!isGetWeight)
            {
                return;
            }

            try
            {
                string PoundsWeight = string.Empty;
                string Unit = string.Empty;

                ScaleProvider.ReadWeight(out Weight, out TareWeight);
                IsZero = ScaleProvider.IsZero;
                // Stable means the reading equals the previous one kept in WeightOut: 1.250 then
                // 1.250 is stable, but 1.250 then 1.255 is not. This comparison must run before
                // WeightOut is updated below.
                IsStable = WeightOut == Weight;
                // Any nonzero tare read back sets IsSuttle.
                IsSuttle = TareWeight != 0;

                WeightOut = Weight;
            }
            catch (Exception e)
            {
                // If ReadWeight throws, the lines after it are skipped: IsZero, IsStable and
                // IsSuttle keep their last values and WeightOut is not updated.
                Log.WriteLog("AclasTsx3", "GetWeightFromScale 返回取重完整数据：" + e.Message.ToString());
            }

            dictParams.Add("IsStable", IsStable.ToString());
            dictParams.Add("IsZero", IsZero.ToString());
            dictParams.Add("IsSuttle", IsSuttle.ToString());
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());
            dictParams.Add("Weight", Weight.ToString("f3"));
            dictParams.Add("TareWeight", TareWeight.ToString("f3"));
            dictParams.Add("ErrorMessage", MessageOut);
        }
        public override void SendZero()
        {
            try
            {
                ScaleProvider.SendZero();
                Log.WriteLog("AclasTsx3","清零:SendZero");
            }
            catch (Exception e)
            {
                Log.WriteLog("AclasTsx3清零:SendZero：" + e.ToString(), "");
            }
        }
        public override void SendTare(String rbuf)
        {
            try
            {
                // Polling is paused before the command and resumed in finally, so reads restart
                // whether or not SendTare throws; CleanTare follows the same pattern.
                isGetWeight = false;
                ScaleProvider.SendTare();
                Log.WriteLog("AclasTsx3","去皮:SendTare");
            }
            catch (Exception e)
            {
                Log.WriteLog("AclasTsx3去皮:SendTare：" + e.ToString(), "");
            }
            finally
            {
                isGetWeight = true;
            }
        }
        public override void CleanTare(String rbuf)
        {
            try
            {
                isGetWeight = false;
                ScaleProvider.CleanTare();
                Log.WriteLog("AclasTsx3","清皮:CleanTare");
            }
            catch (Exception e)
            {
                Log.WriteLog("AclasTsx3清皮CleanTare：" + e.ToString(), "");
            }
            finally
            {
                isGetWeight = true;
            }
        }
    }
}
