/*
 * Reads weight from a serial-port scale. Open creates the port once and attaches the DataReceived
 * handler. That handler parses each burst of text into WeightOut and updates IsStable and IsZero
 * from a three-reading history. GetScaleReturnParams then reports those shared values as strings,
 * so it shows only what the last handled receive event stored. Open has to run before any reading
 * can arrive.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Timers;
using System.Threading;

namespace ZenveVia
{
    public class Hsun_T76 : CalulateWeight
    {
        /// <summary>
        /// Hides the base static with new; the text after the asterisk matches this class name.
        /// </summary>
        public static new string ScaleNameType ="浩顺-T76-计价秤*Hsun_T76";
        public static new string ScaleTip = "1、端口默认为COM1，可根据情况自行选择\r\n2、波特率：9600\r\n3、数据位：8位\r\n4、停止位：1个\r\n5、奇偶校验：无";
        /// <summary>
        /// Holds the last three parsed weights, oldest at index 0 and newest at index 2. It starts
        /// as zeros, so the first two readings after creation can never count as stable.
        /// </summary>
        public decimal[] weight = new decimal[3];  
        public Hsun_T76()
        {
        }

        public static Dictionary<string, string> defaultArguments()
        {
            Dictionary<string, string> dictParams = new Dictionary<string, string>();

            dictParams.Add("WeighPort", "COM4");
            dictParams.Add("BaudRate", "9600");
            dictParams.Add("DataLength", "8");
            dictParams.Add("StopLength", "1");
            dictParams.Add("OddEven", "0");
            return dictParams;
        }
        public override void Open()
        {
            try
            {
                // The port and its handler are created only once per instance and later calls
                // reuse them, so the handler is never attached twice.
                if (SerialPortCurrentInstance == null)
                {
                    SerialPortCurrentInstance = new SerialPort(PortName, BaudRate, MyParity, DataBits, StopBits);

                    // DataReceived fires only after at least 20 bytes are buffered; the handler
                    // later keeps at most 20 characters of the text.
                    SerialPortCurrentInstance.ReceivedBytesThreshold = 20;
                    SerialPortCurrentInstance.DataReceived += new SerialDataReceivedEventHandler(SerialPortCurrentInstance_DataReceived);

                }

                if (!SerialPortCurrentInstance.IsOpen)
                {
                    // IsOpened and IsCheck are set only when this call actually opens the port. An
                    // exception, such as a busy port, is logged and leaves them unchanged.
                    SerialPortCurrentInstance.Open();
                    IsOpened = true;
                    IsCheck = true;
                }
                Log.WriteLog("打开端口,端口状态：" + SerialPortCurrentInstance.IsOpen.ToString(), "");
            }
            catch (Exception e)
            {
                Log.WriteLog("端口打开异常：" + e.Message.ToString(), "");
            }
        }



        private void SerialPortCurrentInstance_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            j = 0; string readString = "test";
            try
            {
                Log.WriteLog("开始： 获取值开始  重量：" + WeightOut.ToString() + "  稳定位：" + IsStable.ToString() + " 是否归零" + IsZero.ToString(), "");
                readString = SerialPortCurrentInstance.ReadExisting();
                Log.WriteLog("端口返回值：" + readString, "");
                readString = readString.Trim();
                if (readString.Length > 20)
                {
                    readString = readString.Substring(0, 20);
                }
                // An empty read clears both flags but keeps the previous WeightOut.
                if (readString == "")
                {
                    IsZero = false;
                    IsStable = false;
                    Log.WriteLog("获取值异常-----------  readString：" + WeightOut.ToString() + "  稳定位：" + IsStable.ToString() + " 是否归零" + IsZero.ToString(), "");
                }
                else
                {
                    // The first five characters are read as a number in thousandths, so "01250"
                    // gives 1250 and then 1.25. Fewer than five characters or a non-numeric prefix
                    // throws before the history shifts, and the catch leaves all state as it was.
                    decimal dwetght = Convert.ToDecimal(readString.Substring(0, 5));
                    dwetght = dwetght / 1000;
                    weight[0] = weight[1];
                    weight[1] = weight[2];
                    weight[2] = dwetght;
                    bool wstable = true;
                    // Stable needs a nonzero oldest reading and all three readings equal to the
                    // newest. A history of 1.25, 1.25, 1.25 is stable; 1.20, 1.25, 1.25 is not. A
                    // zero oldest reading rules out stability, so repeated zero loads never report
                    // stable.
                    if (weight[0] == 0)
                    {
                        IsStable = false;
                        wstable = false;
                    }
                    else
                    {
                        for (int i = 0; i < weight.Length; i++)
                        {

                            if (dwetght != weight[i])
                            {
                                IsStable = false;
                                wstable = false;
                                break;
                            }
                        }
                    }
                    if (wstable)
                    {
                        IsStable = true;
                    }

                    WeightOut = dwetght;
                    IsZero = WeightOut == 0 ? true : false;

                    Log.WriteLog("结束：获取值结束  重量：" + WeightOut.ToString() + "  稳定位：" + IsStable.ToString() + " 是否归零" + IsZero.ToString(), "");
                    Log.WriteLog("历史重量：" + weight[0].ToString() + "  ," + weight[1].ToString() + " ," + weight[2].ToString(), "");
                }
            }
            catch (Exception ee)
            {
                System.Threading.Thread.Sleep(100);
                Log.WriteLog("获取值：" + readString + "错误：" + ee.Message.ToString(), "");
            }
        }
        /// <summary>
        /// Declared new rather than override, so a call through a CalulateWeight reference runs the
        /// base version. IsSuttle, IsOverLoad, IsBelowLoad and tareWeight are never assigned in
        /// this class and are reported as they stand.
        /// </summary>
        public new virtual void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            dictParams = new Dictionary<string, string>();
            dictParams.Add("IsStable", IsStable.ToString());
            dictParams.Add("IsZero", IsZero.ToString());
            dictParams.Add("IsSuttle", IsSuttle.ToString());

            dictParams.Add("IsOverLoad", IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());

            dictParams.Add("Weight", WeightOut.ToString());
            dictParams.Add("TareWeight", tareWeight.ToString());
            dictParams.Add("ErrorMessage", MessageOut);

        }
    }
}
