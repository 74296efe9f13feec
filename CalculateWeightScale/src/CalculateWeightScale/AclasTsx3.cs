/*
 * Reads a PC scale through ScaleProvider calls, opening it by the fixed device name "unitScale"
 * instead of port settings. Open and Close switch the inherited IsOpened flag around
 * ScaleProvider.Open and ScaleProvider.Close. Each GetScaleReturnParams call reads the weight and
 * tare, derives stability by comparing against the previous WeightOut, and stores the flags and
 * weight in inherited members before copying them into a new dictionary. The static isGetWeight
 * flag makes polling return an empty dictionary while a tare or clear-tare command is in progress.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;

namespace CalculateWeightScale
{
    public class AclasTsx3 : CalulateWeight
    {
        /// <summary>
        /// Static, so it is shared by every instance; SendTare and CleanTare set it false for the
        /// length of their call and restore it in finally, even when the command throws.
        /// </summary>
        public static bool isGetWeight = true;

		public static string ScaleNameType = "顶尖-AclasTsx3-PC秤*AclasTsx3";

		public static string ScaleTip = "1、设置无要求，选秤即可\r\n注意：打印使用驱动打印，可根据情况自行选择";

        public AclasTsx3()
        {
        }

        /// <summary>
        /// This class does not override ScaleInit, and Open uses a fixed device name, so these port
        /// values are not read by the code shown here.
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
            // Interval is "200" for this model; the keys are added with Add and must not already
            // be present.
            ControlParams.Add("Interval", "200");
        }

        /// <summary>
        /// 打开端口
        /// </summary>
        public override void Open()
        {
           
            try
            {
                if(!this.IsOpened)
                {
                    // IsOpened becomes true only when ScaleProvider.Open reports success; on false
                    // or an exception it stays false, and the next Open tries again.
                    if (ScaleProvider.Open("unitScale"))
                    {
                        this.IsOpened = true;
                        Log.WriteLog("AclasTsx3:", "请求打开：" + this.IsOpened.ToString(),null);
                    }
                }
                
            }
            catch(Exception ex)
            {
                Log.WriteLog("AclasTsx3", "从 HKLM\\SOFTWARE\\OLEforRetail\\ServiceOPOS\\Scale 注册表查找有效的设备名称 unitScale 失败,请安装驱动后再尝试。请求打开：" + this.IsOpened.ToString() + ex.Message,null);
            }
        }

        /// <summary>
        /// 关闭端口
        /// </summary>
        public override void Close()
        {
            try
            {
                if (this.IsOpened)
                {
                    // The flag is cleared before ScaleProvider.Close, so if closing throws, later
                    // Close calls skip it and Open will try a fresh open.
                    this.IsOpened = false;
                    ScaleProvider.Close();
                    Log.WriteLog("AclasTsx3", "Close关闭成功",null);
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("AclasTsx3", "请求关闭端口状态问题：" + this.IsOpened.ToString() + ex.Message,null);
            }
        }

        /// <summary>
        /// 获取电子秤称重数据
        /// </summary>
        /// <returns></returns>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            // Start at zero so that a skipped or failed read reports 0.000.
            decimal weight = 0;
            decimal tareWeight = 0;

            dictParams = new Dictionary<string, string>();

            try
            {
                // The dictionary was already created, so while a tare command runs, the caller
                // receives it with no keys at all.
                if (!AclasTsx3.isGetWeight) return;

                string scaleInfo = string.Empty;

                string str_plu = string.Empty;

                ScaleProvider.ReadWeight(out weight, out tareWeight);
                 
                IsZero = ScaleProvider.IsZero;
                // A reading counts as stable when it equals the previous poll's WeightOut, e.g.
                // 1.200 then 1.250 gives false, and a second 1.250 gives true; if ReadWeight
                // throws, these inherited flags and WeightOut keep their earlier values.
                IsStable = (this.WeightOut == weight) ? true : false;
                // A nonzero tare from the scale marks the weight as net.
                IsSuttle = (tareWeight != 0) ? true : false;
                WeightOut = weight;
            }
            catch (Exception ex)
            {
                Log.WriteLog("AclasTsx3", "GetWeightFromScale 返回取重完整数据：" + ex.Message.ToString(),null);
            }

            //将电子秤返回结果传回给主程位进行后续处理
            dictParams.Add("IsStable", IsStable.ToString());
            // Weight and tare use three decimals, e.g. 0.5 becomes "0.500"; IsOverLoad and
            // IsBelowLoad are inherited and are not set in this class.
            dictParams.Add("IsZero", IsZero.ToString());
            dictParams.Add("IsSuttle", IsSuttle.ToString());
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());
            dictParams.Add("Weight", weight.ToString("f3"));
            dictParams.Add("TareWeight", tareWeight.ToString("f3"));
            dictParams.Add("ErrorMessage", this.MessageOut);
        }

        /// <summary>
        /// 清零
        /// </summary>
        public override void SendZero()
        {
            try
            {
                ScaleProvider.SendZero();

                Log.WriteLog("AclasTsx3", "清零:SendZero",null);
            }
            catch (Exception ex)
            {
                Log.WriteLog("AclasTsx3清零:SendZero：" + ex.ToString(), "",null);
            }
        }

        /// <summary>
        /// 去皮
        /// </summary>
        public override void SendTare(string rbuf)
        {
            try
            {
                AclasTsx3.isGetWeight = false;
                // Polling is paused before the tare command so that no reading is taken while the
                // command is sent.
                ScaleProvider.SendTare();

                Log.WriteLog("AclasTsx3", "去皮:SendTare",null);
            }
            catch (Exception ex)
            {
                Log.WriteLog("AclasTsx3去皮:SendTare：" + ex.ToString(), "",null);
            }
            finally
            {
                AclasTsx3.isGetWeight = true;
            }
        }

        /// <summary>
        /// 清除去皮
        /// </summary>
        public override void CleanTare(string rbuf)
        {
            try
            {
                AclasTsx3.isGetWeight = false;
                ScaleProvider.CleanTare();

                Log.WriteLog("AclasTsx3", "清皮:CleanTare",null);
            }
            catch (Exception ex)
            {
                Log.WriteLog("AclasTsx3清皮CleanTare：" + ex.ToString(), "",null);
            }
            finally
            {
                AclasTsx3.isGetWeight = true;
            }
        }
    }
}
