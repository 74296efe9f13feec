/*
 * Drives a serial price-computing scale by polling. ScaleInit turns a five-string array into port
 * settings, and Open builds and opens the SerialPort from them. Each GetScaleReturnParams call
 * writes "$", waits 100 ms and parses whatever text has arrived as the weight. SendDataToScale
 * writes only while IsOpened is true, so Open must succeed before a poll can get a reply. Status
 * flags and tare are held in public fields, and the poll reports them under a fixed set of
 * dictionary keys, with ErrorMessage taken from the inherited MessageOut.
 */
using System;
using System.Collections.Generic;

using System.IO.Ports;

using Quanerel.Core;
namespace ZenveVia
{
    public class ACS_G310 : CalulateWeight
    {
        public static string ScaleNameType = @"迪宝-ACS-G310-计价秤*ACS_G310";

        public static string ScaleTip = "1、端口默认为COM1，可根据情况自行选择\r\n2、波特率：9600\r\n3、数据位：8位\r\n4、停止位：1个\r\n5、奇偶校验：无\r\n注意：打印使用指令打印，可根据情况自行选择";

        public Byte[] SaveData = new Byte[1];
        public decimal tareWeight = 0;
        public bool IsStable = false;
        public bool IsZero = false;
        public bool IsSuttle = false;
        public bool IsOverLoad = false;
        public bool IsBelowLoad = false;
        /// <summary>
        /// Default settings for the configuration screen; OddEven "0" matches the "0" case of the
        /// parity switch in ScaleInit, which selects no parity.
        /// </summary>
        public static Dictionary<string, string> defaultArguments()
        {
            var arguments = new Dictionary<string, string>();
            arguments.Add("WeighPort", "COM1");
            arguments.Add("BaudRate", "9600");
            arguments.Add("DataLength", "8");
            arguments.Add("StopLength", "1");
            arguments.Add("OddEven", "0");
            return arguments;
        }

        /// <summary>
        /// Fills the caller's dictionary with visibility flags; Dictionary.Add throws on a key
        /// already present, so the caller must pass a dictionary without these keys. Zero, tare and
        /// clear-tare are switched off, in line with this class overriding neither SendZero nor
        /// SendTare.
        /// </summary>
        public override void UIControl(Dictionary<string, string> ControlParams)
        {


            ControlParams.Add("PanelWeightState", "true");
            ControlParams.Add("PanelWeightData", "true");
            ControlParams.Add("PanelWeightButton", "false");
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

            ControlParams.Add("SendZero", "false");
            ControlParams.Add("SendTare", "false");
            ControlParams.Add("CleanTare", "false");
            ControlParams.Add("Interval", "300");
        }

        //重写打开端口
        public override void ScaleInit(string[] comParams)
        {
            // A null array is only logged here; the indexing below then throws, the catch logs it,
            // and the port settings keep their previous values.
            if (comParams == null)
            {
                Quanerel.Core.Log.WriteLog("ACS_G310的ScaleInit：", "初始参数为空");
            }
            try
            {
                // Expected order is baud rate, data bits, port name, stop bits, parity; a
                // non-numeric or missing entry throws and skips every assignment after it, so a
                // bad data-bits string leaves PortName unchanged.
                BaudRate = Convert.ToInt32(comParams[0].ToString());
                DataBits = Convert.ToInt32(comParams[1].ToString());
                PortName = Convert.ToString(comParams[2].ToString());
                string StopBit = Convert.ToString(comParams[3].ToString());
                string CheckBit = Convert.ToString(comParams[4].ToString());
                // Unrecognised codes fall back to StopBits.None, so "5" gives None just as "0"
                // does.
                switch (StopBit)
                {
                    case "0": StopBits = StopBits.None; break;
                    case "1": StopBits = StopBits.One; break;
                    case "2": StopBits = StopBits.Two; break;
                    case "3": StopBits = StopBits.OnePointFive; break;
                    default: StopBits = StopBits.None; break;
                }
                // Codes "0" to "4" pick None, Odd, Even, Mark and Space; anything else gives None.
                switch (CheckBit)
                {
                    case "0": MyParity = Parity.None; break;
                    case "1": MyParity = Parity.Odd; break;
                    case "2": MyParity = Parity.Even; break;
                    case "3": MyParity = Parity.Mark; break;
                    case "4": MyParity = Parity.Space; break;
                    default: MyParity = Parity.None; break;
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("ACS_G310", "ScaleInit: " + ex.ToString());
            }

        }

        public override void SendDataToScale(string buffer)
        {
            try
            {
                // When the port is not open the command is dropped without notice, and write
                // failures are only logged.
                if (IsOpened)
                {
                    SerialPortCurrentInstance.Write(buffer);
                }
            }
            catch
            {
                Quanerel.Core.Log.WriteLog("ACS_G310的发送命令状态：", "命令发送失败" + buffer);
            }
        }

        public override void Open()
        {
            try
            {

                // A second Open while IsOpened is true keeps the existing port; IsOpened is copied
                // from the port's IsOpen rather than assumed.
                if (!IsOpened)
                {
                    SerialPortCurrentInstance = new SerialPort(PortName, BaudRate, MyParity, DataBits, StopBits);
                    SerialPortCurrentInstance.Open();
                    IsOpened = SerialPortCurrentInstance.IsOpen;
                }

                // Logged on every call, including when the port was already open.
                Quanerel.Core.Log.WriteLog("ACS_G310", "请求打开端口状态：" + IsOpened.ToString() + " " + PortName + " " + BaudRate.ToString() + " " + MyParity.ToString() + " " + DataBits.ToString() + " " +
                    StopBits.ToString());

            }
            catch (Exception ex)
            {

                Log.WriteLog("ACS_G310", "Open打开异常：" + ex.Message);
            }
        }
        //重写关闭端口
        public override void Close()
        {
            try
            {
                // IsOpened is refreshed from the port after closing so that it reflects the real
                // state.
                if (IsOpened)
                {
                    SerialPortCurrentInstance.Close();
                    IsOpened = SerialPortCurrentInstance.IsOpen;
                }
            }
            catch
            {
                Quanerel.Core.Log.WriteLog("ACS_G310的关闭串口：", IsOpened.ToString());
            }
        }

        //重写取返回重量信息
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {

            // Stays 0 unless a reply parses, so a silent scale reports Weight "0" while WeightOut
            // keeps its last value.
            decimal weight = 0;
            string error = string.Empty;
            dictParams = new Dictionary<string, string>();
            try
            {

                // Request and reply happen in one pass: the reply is read 100 ms after the write,
                // once the scale has answered.
                string cmd = "$";
                SendDataToScale(cmd);
                // The sleep blocks the calling thread for 100 ms on every poll.
                System.Threading.Thread.Sleep(100);
                string mscontent = SerialPortCurrentInstance.ReadExisting();

                if (!string.IsNullOrEmpty(mscontent))
                {
                    // The whole reply must convert as a decimal, e.g. "1.250" gives 1.25; any
                    // extra characters make ToDecimal throw, which is logged and leaves weight at
                    // 0.
                    weight = WeightOut = Convert.ToDecimal(mscontent);
                    IsStable = true;
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("ACS_G310", "GetScaleReturnParams: " + ex.ToString());
            }
            // These keys are added even after an exception, so callers always get the full set.
            dictParams.Add("IsStable", IsStable.ToString());
            dictParams.Add("IsZero", IsZero.ToString());
            dictParams.Add("IsSuttle", IsSuttle.ToString());
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());
            dictParams.Add("Weight", weight.ToString());
            dictParams.Add("TareWeight", tareWeight.ToString());
            dictParams.Add("ErrorMessage", MessageOut);
        }
    }
}
