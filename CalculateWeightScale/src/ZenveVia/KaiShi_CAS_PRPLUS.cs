/*
 * Reads a scale that sends its weight without being polled: Open attaches a DataReceived handler
 * that fires once 25 bytes are waiting, and the handler decodes a reading and stores it in
 * WeightOut. GetScaleReturnParams only reports the stored values. Stability is judged by comparing
 * each reading with the previous one, kept in oldWeight.
 */
using System;
using System.Collections.Generic;
using CalculateWeightScale;
using System.IO.Ports;
using BarcodeLib;

namespace ZenveVia
{
    public class KaiShi_CAS_PRPLUS : CalculateWeightScale.CalulateWeight
    {
        public static string ScaleNameType = "上海凯士-PR PLUS-计价秤*KaiShi_CAS_PRPLUS";
        public static string ScaleTip = "1、端口默认为COM1，可根据情况自行选择\r\n2、波特率：9600\r\n3、数据位：8位\r\n4、停止位：1个\r\n5、奇偶校验：无";
        public decimal oldWeight = 0;
        public KaiShi_CAS_PRPLUS()
        {

        }

        public override void Open()
        {
            try
            {
                // The port and handler are created only once, so repeated Open calls do not attach
                // the handler twice, and a closed port is simply reopened.
                if (this.SerialPortCurrentInstance == null)
                {
                    //初始化串口基本信息
                    this.SerialPortCurrentInstance = new SerialPort(this.PortName, this.BaudRate, this.MyParity, this.DataBits, this.StopBits);
                    this.SerialPortCurrentInstance.ReceivedBytesThreshold = 25;//升级后必须为25字节
                    this.SerialPortCurrentInstance.DataReceived += new SerialDataReceivedEventHandler(SerialPortCurrentInstance_DataReceived);
                }
                if (!this.SerialPortCurrentInstance.IsOpen)
                {
                    this.SerialPortCurrentInstance.Open();
                }
                Log.WriteLog("打开端口,端口状态：" + this.SerialPortCurrentInstance.IsOpen, "");
            }
            catch (Exception e1)
            {
                Log.WriteLog("端口打开异常：" + e1.Message.ToString(), "");
            }
        }

        /// <summary>
        /// Runs on the serial port's event thread. The six characters starting 23 from the end are
        /// the weight, e.g. characters 2–7 of a 25-character read. A reading counts as stable when
        /// it equals the last one or differs from it by exactly 0.002, and a read too short or not
        /// numeric is dropped by the empty catch, leaving the earlier values in place.
        /// </summary>
        private void SerialPortCurrentInstance_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            decimal weight = 0;
            string readString = this.SerialPortCurrentInstance.ReadExisting();
            try
            {
                readString = readString.Substring(readString.Length - 23, 6);
                weight = Convert.ToDecimal(readString);
                double lastWeightValue = Convert.ToDouble((weight - oldWeight));
                if ((weight == oldWeight) || (lastWeightValue == 0.002) || (lastWeightValue == -0.002))
                {
                    IsStable = true;
                }
                else
                {
                    IsStable = false;
                }
                oldWeight = weight;
                WeightOut = weight;
            }
            catch
            {

            }
        }

        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            dictParams = new Dictionary<string, string>();
            dictParams.Add("IsStable", IsStable.ToString());
            dictParams.Add("IsZero", "false");
            dictParams.Add("IsSuttle", "false");
            dictParams.Add("IsOverLoad", "false");
            dictParams.Add("IsBelowLoad", "false");
            dictParams.Add("Weight", WeightOut.ToString());
            dictParams.Add("TareWeight", "0");
            dictParams.Add("ErrorMessage", MessageOut);
        }
    }
}
