/*
 * Reads weight frames from a serial port as text, turns the leading digits into a decimal weight
 * and judges stability from a running history of weights. ScaleInit sets the port settings from a
 * string array, and Open builds and opens the SerialPort from them. GetScaleReturnParams then
 * reads whatever text is buffered and passes replies of at least 19 characters to GetWeight.
 * GetWeight appends each decoded weight to Arry and sets IsStable; GetScaleReturnParams stores the
 * result in WeightOut and reports it with the flags in a fresh dictionary. SendFirstCommandToScale
 * and SendDataToScale write only while IsOpened is true, which Open and Close keep in step with
 * the port.
 */
using System;
using System.Collections.Generic;
using CalculateWeightScale;
using System.IO.Ports;
using System.Threading;
using BarcodeLib;

namespace ZenveVia
{
    /// <summary>
    /// Driver that reads a text stream and judges stability from a history of weights.
    /// </summary>
    public class KaiShiAcsAB : CalculateWeightScale.CalulateWeight
    {
        /// <summary>
        /// The text after the "*" matches this class's name.
        /// </summary>
        public static string ScaleNameType = "上海凯士-ACS-AB系列*KaiShiAcsAB";
        /// <summary>
        /// Lists the same port, baud rate, data bits, stop bit and parity settings that
        /// defaultArguments returns.
        /// </summary>
        public static string ScaleTip = "1、端口默认为COM1，可根据情况自行选择\r\n2、波特率：9600\r\n3、数据位：8位\r\n4、停止位：1个\r\n5、奇偶校验：无";
        /// <summary>
        /// History of reported weights; compared over its last four entries and cleared once it
        /// passes 1024.
        /// </summary>
        List<decimal> Arry = new List<decimal>();

        public KaiShiAcsAB()
        {

        }
        public string SaveData = "";
        /// <summary>
        /// These fields hide the base class members of the same names, so the values in this class
        /// are the ones reported here.
        /// </summary>
        public bool IsStable = false;
        /// <summary>
        /// Nothing in this class assigns tareWeight or the four flags below, so
        /// GetScaleReturnParams reports them at their starting values of 0 and false unless other
        /// code sets them.
        /// </summary>
        public decimal tareWeight = 0;
        public bool IsZero = false;
        public bool IsSuttle = false;
        public bool IsOverLoad = false;
        public bool IsBelowLoad = false;

        /// <summary>
        /// Returns a new dictionary on each call, with every value as a string; read with
        /// ScaleInit's codes, a StopLength of "1" is StopBits.One and an OddEven of "0" is
        /// Parity.None.
        /// </summary>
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

        /// <summary>
        /// Uses Add, so a ControlParams that already holds any of these keys throws
        /// ArgumentException partway through, leaving the earlier keys in place.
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
        public override void ScaleInit(string[] comParams)
        {
            // A null array is only logged; the next line then throws and is caught, leaving the
            // port settings unchanged.
            if (comParams == null)
            {
                Log.WriteLog("KaiShiAcsAB的ScaleInit：", "初始参数为空");
            }

            try
            {
                // Expects five entries in the order baud rate, data bits, port name, stop-bit
                // code, parity code. A shorter array or a non-numeric baud rate or data-bit count
                // throws here or below, and any property set before the failing entry keeps its
                // new value.
                BaudRate = Convert.ToInt32(comParams[0].ToString());
                DataBits = Convert.ToInt32(comParams[1].ToString());
                PortName = Convert.ToString(comParams[2].ToString());
                String str_StopBits = Convert.ToString(comParams[3].ToString());
                String str_MyParity = Convert.ToString(comParams[4].ToString());
                #region 停止位
                // Values outside "0" to "3" fall back to StopBits.None, as does "0".
                switch (str_StopBits)
                {
                    case "0":
                        StopBits = System.IO.Ports.StopBits.None;
                        break;
                    case "1":
                        StopBits = System.IO.Ports.StopBits.One;
                        break;
                    case "2":
                        StopBits = System.IO.Ports.StopBits.Two;
                        break;
                    case "3":
                        StopBits = System.IO.Ports.StopBits.OnePointFive;
                        break;
                    default:
                        StopBits = System.IO.Ports.StopBits.None;
                        break;
                }
                #endregion
                #region 奇偶校验
                // Values outside "0" to "4" fall back to no parity.
                switch (str_MyParity)
                {
                    case "0":
                        MyParity = System.IO.Ports.Parity.None;
                        break;
                    case "1":
                        MyParity = System.IO.Ports.Parity.Odd;
                        break;
                    case "2":
                        MyParity = System.IO.Ports.Parity.Even;
                        break;
                    case "3":
                        MyParity = System.IO.Ports.Parity.Mark;
                        break;
                    case "4":
                        MyParity = System.IO.Ports.Parity.Space;
                        break;
                    default:
                        MyParity = System.IO.Ports.Parity.None;
                        break;
                }
                #endregion
            }
            catch (Exception e)
            {
                Log.WriteLog("KaiShiAcsAB", "ScaleInit: " + e.ToString());
            }
        }

        /// <summary>
        /// Goes through SendDataToScale, so the byte is dropped without error while the port is not
        /// open.
        /// </summary>
        public override void SendFirstCommandToScale()
        {
            byte[] arrMsg = new byte[] { 0x50 };

            this.SendDataToScale(arrMsg);
        }

        public override void SendDataToScale(byte[] buffer)
        {
            try
            {
                // Relies on IsOpened rather than the port's own IsOpen; a null buffer throws
                // inside the try and is only logged.
                if (IsOpened)
                {
                    this.SerialPortCurrentInstance.Write(buffer, 0, buffer.Length);
                }

            }
            catch
            {
                Log.WriteLog("KaiShiAcsAB的发送命令状态：", "命令发送失败" + (buffer == null ? null : buffer.ToString()));
            }
        }

        public override void Open()
        {
            try
            {
                // A port is built from the current settings only while IsOpened is false, so
                // settings changed by ScaleInit take effect at the next Open after a Close. If
                // SerialPort.Open throws, IsOpened stays false and the exception is logged.
                if (!IsOpened)
                {
                    //初始化串口基本信息
                    this.SerialPortCurrentInstance = new SerialPort(this.PortName, this.BaudRate, this.MyParity, this.DataBits, this.StopBits);
                    this.SerialPortCurrentInstance.Open();
                    IsOpened = this.SerialPortCurrentInstance.IsOpen;
                }

                // Logged on every call, including when the port was already open.
                Log.WriteLog("KaiShiAcsAB", "请求打开端口状态：" + IsOpened.ToString() + " " + this.PortName + " " + this.BaudRate + " " + this.MyParity + " " + this.DataBits + " " + this.StopBits);
            }
            catch (Exception e1)
            {
                Log.WriteLog("KaiShiAcsAB", "Open打开异常：" + e1.Message);
            }
        }

        public override void Close()
        {
            try
            {
                if (IsOpened)
                {
                    this.SerialPortCurrentInstance.Close();
                    // IsOpened is read back from the port rather than set to false, so it tracks
                    // what SerialPort reports.
                    IsOpened = this.SerialPortCurrentInstance.IsOpen;
                }
            }
            catch
            {
                Log.WriteLog("KaiShiAcsAB的关闭串口：", IsOpened.ToString());
            }
        }

        /// <summary>
        /// Returns 0 when the field can't be read, but only a thrown exception keeps that 0 out of
        /// Arry; a field of the wrong length is stored as 0 and takes part in the stability check.
        /// </summary>
        private decimal GetWeight(string resultByte)
        {
            Log.WriteLog("KaiShiAcsAB", "获取数据: " + resultByte);
            decimal weight = 0;
            string integer = string.Empty;
            string decimals = string.Empty;
            string weightWithDot = string.Empty;
            string realWeight = string.Empty;
            try
            {
                // The first 7 characters hold the weight digits padded with spaces; the digit
                // count decides where the point goes.
                realWeight = resultByte.Substring(0, 7).Trim();
                // Four digits mean one integer digit: "1250" gives 1.250.
                if (realWeight.Length == 4)
                {
                    integer = realWeight.Substring(0, 1);
                    decimals = realWeight.Substring(1, 3);
                    weightWithDot = integer + "." + decimals;
                    weight = Convert.ToDecimal(weightWithDot);
                }
                // Five digits mean two integer digits: "12345" gives 12.345; any other length
                // returns 0.
                if (realWeight.Length == 5)
                {
                    integer = realWeight.Substring(0, 2);
                    decimals = realWeight.Substring(2, 3);
                    weightWithDot = integer + "." + decimals;
                    weight = Convert.ToDecimal(weightWithDot);
                }

                // The history is cleared once it holds 1025 entries; after that, IsStable keeps
                // its last value until four new weights have been added.
                if (Arry.Count > 1024) { Arry.Clear(); }
                Arry.Add(weight);

                if (Arry.Count >= 4)
                {
                    // Stable when the oldest and newest of the last four entries, the newest being
                    // the weight just decoded, differ by at most 0.002.
                    decimal A = Math.Abs(Arry[Arry.Count - 4] - Arry[Arry.Count - 1]);
                    // For example, a history ending 1.250, 1.253, 1.249, 1.252 gives |1.250 -
                    // 1.252| = 0.002, so the reading is stable even though the middle values were
                    // never compared.
                    IsStable = A <= 0.002m ? true : false;
                }
                Log.WriteLog("KaiShiAcsAB", "重量: " + weight.ToString());

            }
            catch (Exception e)
            {
                Log.WriteLog("KaiShiAcsAB", "1111: " + e.ToString());
            }
            // After a logged exception the method returns the weight decoded so far, which is 0
            // when Convert.ToDecimal was the step that failed.
            return weight;
        }

        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            string resultByte = string.Empty;
            dictParams = new Dictionary<string, string>();
            try
            {
                // Takes all text currently buffered, which may hold more than one frame; only its
                // first 7 characters are decoded. A port that is null or not open makes this
                // throw; the exception is logged and the earlier values are reported.
                resultByte = SerialPortCurrentInstance.ReadExisting();
                // Replies under 19 characters are skipped after a 100 ms wait, and the last values
                // are reported again.
                if (!string.IsNullOrEmpty(resultByte) && resultByte.Length >= 19)
                {
                    // WeightOut is overwritten on every long enough reply, so a frame that decodes
                    // to 0 replaces the last good weight.
                    WeightOut = GetWeight(resultByte);
                }
                else
                {
                    System.Threading.Thread.Sleep(100);
                }
            }
            catch (Exception e)
            {
                Log.WriteLog("KaiShiAcsAB", "GetScaleReturnParams: " + e.ToString());
            }
            // The dictionary is new on each call, so these Add calls cannot collide; the flags
            // read here are this class's hiding fields.
            dictParams.Add("IsStable", IsStable.ToString());
            dictParams.Add("IsZero", IsZero.ToString());
            dictParams.Add("IsSuttle", IsSuttle.ToString());
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());
            dictParams.Add("Weight", WeightOut.ToString());
            dictParams.Add("TareWeight", tareWeight.ToString());
            // MessageOut is not set anywhere in this class and is passed on as it stands.
            dictParams.Add("ErrorMessage", MessageOut);
        }
    }
}
