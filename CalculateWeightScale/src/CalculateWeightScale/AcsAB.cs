/*
 * Reads weight from a scale that sends integer readings over the serial port, reopening the port
 * for every reading. Both classes follow the same cycle: Close, Open with the current settings,
 * wait 500 ms, read whatever arrived, take the last carriage-return-separated segment, insert a
 * decimal point three digits from the right, then close again. AcsAB returns the result through
 * out parameters, with -1 meaning failure, and builds an error message. AcsAB_New fills the shared
 * dictionary keys and skips reading while an earlier call is still marked as working.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;

namespace CalculateWeightScale
{
    /// <summary>
    /// 大华-ACS-AB系列
    /// </summary>
    public class AcsAB : CalulateWeight
    {
        /// <summary>
        /// 电子秤类型名称代号
        /// </summary>
        public static string ScaleNameType = "大华-ACS-AB系列*AcsAB";

        /// <summary>
        /// Closes a port that is open, then always builds a new SerialPort from the current fields
        /// and opens it, so settings assigned just before the call take effect. No exception is
        /// caught here, so an open failure reaches the caller.
        /// </summary>
        public override void Open()
        {
            Log.WriteLog("AcsAB","OpenBegin",null);
            if (IsOpened)
            {
                SerialPortCurrentInstance.Close();
                IsOpened = SerialPortCurrentInstance.IsOpen;
            }
            SerialPortCurrentInstance = new System.IO.Ports.SerialPort(PortName, BaudRate, MyParity, DataBits, StopBits);
            if (!IsOpened)
            {
                SerialPortCurrentInstance.Open();
                IsOpened = SerialPortCurrentInstance.IsOpen;
            }
            Log.WriteLog("AcsAB", "OpenEnd", null);
        } 
         
        public override void Close()
        {
            // Closes the port but leaves IsOpened unchanged, so the next Open takes its close
            // branch first.
            Log.WriteLog("AcsAB", "CloseBegin", null);
            if (IsOpened)
            {
                SerialPortCurrentInstance.Close();
            }
            Log.WriteLog("AcsAB","CloseEnd",null);
        }
        /// <summary>
        /// 该函数实现取得重量
        /// </summary> 
        /// <param name="comParams">串口参数</param>
        /// <param name="weightOut">Out参数重量</param>
        /// <param name="tareWeight">Out参数皮重</param>
        /// <param name="messageOut">Out返回提示说明信息</param>
        public override void GetWeightFromScale(string[] comParams, string[] scaleParams,
            out decimal weightOut, out decimal tareWeight, out string messageOut)
        {
            // comParams must hold at least the baud rate, data bits and port name; stop bits and
            // parity are always forced to One and None. Nothing in this method catches exceptions,
            // so a bad parameter, an open failure or an unparsable reply propagates, and in the
            // last case the port is left open.
            tareWeight = (decimal)0;
            Log.WriteLog("AcsAB", "GetWeightFromScaleBegin", null);
            string strlog = string.Format("GetWeightFromScale参数：BaudRate:{0},DataBits:{1},PortName:{2}", comParams[0], comParams[1], comParams[2]);
            Log.WriteLog("AcsAB", strlog, null);
            weightOut = (decimal)-1.0;//值归零
            string outString = string.Empty;
            BaudRate = Convert.ToInt32(comParams[0].ToString());
            DataBits = Convert.ToInt32(comParams[1].ToString());
            PortName = Convert.ToString(comParams[2].ToString());
            StopBits = System.IO.Ports.StopBits.One;
            MyParity = System.IO.Ports.Parity.None;
            // Reopening creates a new port instance, so only bytes received during the 500 ms wait
            // after opening are read.
            Close();
            Open();
            Thread.Sleep(500);
            string ab = SerialPortCurrentInstance.ReadExisting();
            if (string.IsNullOrEmpty(ab))
            {
                weightOut = -1;
            }
            else
            {
                // Only the segment after the last carriage return is used; trailing carriage
                // returns are dropped first.
                string[] abc_temp = ab.TrimEnd('\r').Split('\r');
                // A one-digit reply such as "5" becomes "0005" and then 0.005; without the
                // padding, replies shorter than three characters would make Substring throw.
                string weigh = abc_temp[abc_temp.Length - 1].PadLeft(4, '0');
                Log.WriteLog("AcsAB", "返回重量：" + weigh, null);
                // The last three digits become decimals, e.g. "12345" gives "12.345"; short
                // values are zero-padded first.
                string weigh_part1 = weigh.Substring(0, weigh.Length - 3);
                string weigh_part2 = weigh.Substring(weigh_part1.Length, 3);
                weigh = weigh_part1 + "." + weigh_part2;//将整数形式的重量转为带三位小数的重量

                decimal weigh_result = Convert.ToDecimal(weigh);
                weightOut = WeightOut = weigh_result;
                Log.WriteLog("AcsAB", "取重：" + weigh, null);
                //如果取得重量为零则返回-1
                if (weightOut == 0)
                {
                    // A zero reading is treated as a failure: -1 is returned along with a message
                    // asking to check that goods are on the scale.
                    weightOut = -1;
                    MessageOut = "电子秤称重为0，请检查电子秤是否已放商品。";
                }
            }
            Close();
            // Both an empty read and a zero weight reach the else branch; in the zero case the
            // generic message comes first, joined to the specific one by " 或".
            if (weightOut != -1)
            {
                MessageOut = string.Empty;
            }
            else
            {
                outString = "\n请求获取称重商品重量过程出错，请检查串口连接是否正确或电子秤类型选择正确。";

                if (string.IsNullOrEmpty(MessageOut))
                {
                    MessageOut = outString;
                }
                else
                {
                    MessageOut = outString + " 或" + MessageOut;
                }
            }
            messageOut = MessageOut;
            // Cleared after being copied out, so a message never carries over into the next call.
            MessageOut = string.Empty;
            Log.WriteLog("AcsAB", "GetWeightFromScaleEnd", null);
        }
    }
    /// <summary>
    /// 大华-ACS-AB系列(新)
    /// </summary>
    public class AcsAB_New : CalulateWeight
    {
        /// <summary>
        /// Set while a read is in progress; a call made while it is true skips reading and reports
        /// the current field values. It is a plain bool with no locking.
        /// </summary>
        private bool isWork = false;

        public static string ScaleNameType = "大华-ACS-AB系列(新)*AcsAB_New";


        public AcsAB_New()
        {
        }

        public override void Open()
        {
            // The port object is created only once, so changes to PortName, BaudRate or the other
            // settings after the first Open are not applied to it.
            if (SerialPortCurrentInstance == null)
            {
                SerialPortCurrentInstance = new System.IO.Ports.SerialPort(PortName, BaudRate, MyParity, DataBits, StopBits);
            }
            if (IsOpened)//若串口打开，则关串口，再打开
            {
                SerialPortCurrentInstance.Close();
                IsOpened = SerialPortCurrentInstance.IsOpen;
            }
            if (!IsOpened)//若串口关闭，则打开串口
            {
                SerialPortCurrentInstance.Open();
                IsOpened = SerialPortCurrentInstance.IsOpen;
            }
        }
        public override void Close()
        {
            if (IsOpened)//若串口打开，则关串口
            {
                SerialPortCurrentInstance.Close();
            }
        }
        /// <summary>
        /// 该函数实现去取得重量
        /// </summary> 
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            dictParams = new Dictionary<string, string>();
            if (!isWork)
            {
                try
                {
                    isWork = true;
                    // IsStable is cleared before reading and set true only after a reply parses.
                    IsStable = false;
                    string outString = string.Empty;
                    Close();
                    Open();
                    Thread.Sleep(500);
                    string ab = SerialPortCurrentInstance.ReadExisting();
                    if (string.IsNullOrEmpty(ab))
                    {
                        IsStable = false;
                        // weightOut is not declared in this method. It becomes -1 when nothing
                        // arrived; when the parse throws, it keeps the value from the previous
                        // read.
                        weightOut = -1;
                    }
                    else
                    {
                        string[] abc_temp = ab.TrimEnd('\r').Split('\r');
                        // The same three-implied-decimals conversion as AcsAB, e.g. "500" gives
                        // "0.500"; trailing carriage returns are dropped and short values are
                        // zero-padded first.
                        string weigh = abc_temp[abc_temp.Length - 1].PadLeft(4, '0');
                        string weigh_part1 = weigh.Substring(0, weigh.Length - 3);
                        string weigh_part2 = weigh.Substring(weigh_part1.Length, 3);

                        weigh = weigh_part1 + "." + weigh_part2;//将整数形式的重量转为带三位小数的重量
                        decimal weigh_result = Convert.ToDecimal(weigh);
                        weightOut = WeightOut = weigh_result;
                        IsStable = true;
                    }
                    Close();
                    //串口关闭操作
                    if (weightOut != -1)
                    {
                        MessageOut = string.Empty;
                    }
                    else
                    {
                        outString = "\n请求获取称重商品重量过程出错，请检查串口连接是否正确或电子秤类型选择正确。";

                        if (string.IsNullOrEmpty(MessageOut))
                        {
                            MessageOut = outString;
                        }
                        else
                        {
                            MessageOut = outString + " 或" + MessageOut;
                        }
                    }
                    MessageOut = string.Empty;
                }
                    
                catch (Exception er)
                {
                    Log.WriteLog("ACS_AB_New", "GetScaleReturnParams: " + er.ToString(), null);
                }
                finally
                {
                    // Runs on success and on failure, so isWork is always released and the port is
                    // closed again.
                    isWork = false;
                    Close();
                }
            }
            dictParams.Add("IsStable", IsStable.ToString());
            dictParams.Add("IsZero", IsZero.ToString());
            dictParams.Add("IsSuttle", IsSuttle.ToString());
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());
            // Default formatting, e.g. "0.500", or -1 after an empty read.
            dictParams.Add("Weight", weightOut.ToString());
            dictParams.Add("TareWeight", tareWeight.ToString());
            dictParams.Add("ErrorMessage", MessageOut);
        }

       
    }


}
