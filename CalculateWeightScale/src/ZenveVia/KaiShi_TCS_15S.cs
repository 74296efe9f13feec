/*
 * Reads a scale's text output from a serial port without sending it any command, decoding the
 * first five characters as thousandths. Open creates and opens the SerialPort while IsOpened is
 * false. GetScaleReturnParams reads the buffered text, strips "\n\r" pairs and hands reads of at
 * least 20 characters to GetWeight. GetWeight sets WeightOut, IsZero and IsStable and keeps the
 * last weight in oldWeight for the next stability check. GetScaleReturnParams uses
 * SerialPortCurrentInstance outside any try block, so Open must have created the port first.
 */
using System;
using System.Collections.Generic;
using CalculateWeightScale;
using System.IO.Ports;
using BarcodeLib;

namespace ZenveVia
{
    /// <summary>
    /// Driver that reads a text stream, with no commands sent to the scale.
    /// </summary>
    public class KaiShi_TCS_15S : CalculateWeightScale.CalulateWeight
    {
        public static string ScaleNameType = "上海凯士TCS-15S-计价秤*KaiShi_TCS_15S";
        public static string ScaleTip = "1、端口默认为COM1，可根据情况自行选择\r\n2、波特率：9600\r\n3、数据位：8位\r\n4、停止位：1个\r\n5、奇偶校验：无";
        /// <summary>
        /// Starts at 0, so a first read of zero weight already counts as stable.
        /// </summary>
        public decimal oldWeight = 0;

        public KaiShi_TCS_15S()
        {

        }

        public static Dictionary<string, string> defaultArguments()
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            result.Add("WeighPort", "COM1");
            result.Add("BaudRate", "9600");
            result.Add("DataLength", "8");
            result.Add("StopLength", "1");
            result.Add("OddEven", "0");
            return result;
        }

        public override void Open()
        {
            try
            {
                // A failed SerialPort.Open is logged below and leaves IsOpened false, so the next
                // Open builds a new port.
                if (!IsOpened)
                {
                    //初始化串口基本信息
                    this.SerialPortCurrentInstance = new SerialPort(this.PortName, this.BaudRate, this.MyParity, this.DataBits, this.StopBits);
                    this.SerialPortCurrentInstance.Open();
                    IsOpened = this.SerialPortCurrentInstance.IsOpen;
                }

                Log.WriteLog("KaiShi_TCS_15S", "请求打开端口状态：" + IsOpened.ToString() + " " + this.PortName + " " + this.BaudRate + " " + this.MyParity + " " + this.DataBits + " " + this.StopBits);
            }
            catch (Exception e1)
            {
                Log.WriteLog("KaiShi_TCS_15S", "Open打开异常：" + e1.Message);
            }
        }

        /// <summary>
        /// 关闭与电子秤连接的串口
        /// </summary>
        public override void Close()
        {
            try
            {
                if (IsOpened)
                {
                    this.SerialPortCurrentInstance.Close();
                    IsOpened = this.SerialPortCurrentInstance.IsOpen;

                    Log.WriteLog("衡顶PC秤_1800的关闭串口：", IsOpened.ToString());
                }
            }
            catch (Exception e1)
            {
                Log.WriteLog("衡顶PC秤_1800：", "Close改变异常：" + e1.Message);
            }
        }

        //重置为串口获取值
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            dictParams = new Dictionary<string, string>();
            // A closed port skips the read and reports the values from the last successful decode.
            if (this.SerialPortCurrentInstance.IsOpen)
            {
                string readString = this.SerialPortCurrentInstance.ReadExisting();

                // Removes "\n\r" pairs so frames join up and the first 5 characters are the weight
                // digits.
                readString = readString.Replace("\n\r", "");
                // Reads shorter than 20 characters are skipped and the previous values are
                // reported again.
                if (readString.Length >= 20)
                {
                    GetWeight(readString);
                }
            }
            dictParams.Add("IsStable", IsStable.ToString());
            dictParams.Add("IsZero", IsZero.ToString());
            dictParams.Add("IsSuttle", IsSuttle.ToString());
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());
            // Formatted with three decimals, so a WeightOut of 1.25 is sent as "1.250".
            dictParams.Add("Weight", WeightOut.ToString("f3"));
            dictParams.Add("TareWeight", tareWeight.ToString("f3"));
            dictParams.Add("ErrorMessage", MessageOut);
        }

        private void GetWeight(string readString)
        {
            try
            {
                string tempNumStr = readString.Substring(0, 5);
                // "FFFFF" in the weight field is reported as zero weight.
                if (tempNumStr.ToUpper() == "FFFFF")
                {
                   WeightOut = 0;
                }
                else
                {
                    // The five digits are thousandths; "01250" gives 1.25.
                    WeightOut = Convert.ToDecimal(tempNumStr) / 1000;
                }

                // Also true for "FFFFF", since that case sets WeightOut to 0.
                IsZero = WeightOut == 0;

                // Stable only when two reads in a row decode the same weight.
                IsStable = oldWeight == WeightOut;
                oldWeight = WeightOut;
            }
            catch (Exception e)
            {
                // Convert.ToDecimal fails before any field is assigned, so a non-numeric field
                // leaves WeightOut, IsZero, IsStable and oldWeight unchanged.
                Log.WriteLog("KaiShi_TCS_15S", "GetScaleReturnParams: " + e.ToString());
            }
        }
    }
}
