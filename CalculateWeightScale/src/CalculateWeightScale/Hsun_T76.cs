/*
 * Drives a price scale whose readings arrive through the SerialPort DataReceived event instead of
 * by polling. Open creates the port once, attaches the handler and opens the port. The handler
 * parses each burst into WeightOut, sets IsZero and judges stability from the readings kept in
 * Arry. GetScaleReturnParams does no I/O and only reports the fields the handler last set.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Threading;


namespace CalculateWeightScale
{
   public class Hsun_T76: CalulateWeight
    {
        public static string ScaleNameType = "浩顺-T76-计价秤*Hsun_T76";
        public static string ScaleTip = "1、端口默认为COM1，可根据情况自行选择\r\n2、波特率：9600\r\n3、数据位：8位\r\n4、停止位：1个\r\n5、奇偶校验：无";
         /// <summary>
         /// Keeps recent readings for the stability check. It is cleared once it holds more than
         /// 1024 entries, after which IsStable changes again only when four new readings exist.
         /// </summary>
         private List<decimal> Arry = new List<decimal>();
        public static new Dictionary<string, string> defaultArguments()
        {
            return new Dictionary<string, string>()
            {
                {"WeighPort","COM4"},
                {"BaudRate","9600"},
                {"DataLength","8"},
                {"StopLength","1"},
                {"OddEven","0"}
            };
        }

        public Hsun_T76() : base()
        {
        }       
        public override void Open()
        {
            try
            {
                // The port and its handler are created only once, so reopening after a close
                // reuses the same instance and does not attach the handler twice.
                if (SerialPortCurrentInstance==null)
                {
                    SerialPortCurrentInstance = new SerialPort(PortName, BaudRate, MyParity, DataBits, StopBits);
                    // DataReceived is raised once at least 20 bytes are buffered.
                    SerialPortCurrentInstance.ReceivedBytesThreshold = 20;
                    SerialPortCurrentInstance.DataReceived += new SerialDataReceivedEventHandler(SerialPortCurrentInstance_DataReceived);

                }
                if (!SerialPortCurrentInstance.IsOpen)
                {
                    SerialPortCurrentInstance.Open();
                    IsOpened = true;
                    IsCheck = true;
                }
                Log.WriteLog("打开端口,端口状态：" + SerialPortCurrentInstance.IsOpen.ToString(), "");
            }
            catch (Exception ex)
            {
                Log.WriteLog("端口打开异常：" + ex.Message.ToString(), "");
            }         
        }

        /// <summary>
        /// SerialPort raises this on a secondary thread, so the fields it sets can change between
        /// GetScaleReturnParams calls.
        /// </summary>
        private void SerialPortCurrentInstance_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            j = 0;
            string readstring = "test";
            try
            {                
                Log.WriteLog("开始： 获取值开始  重量："+WeightOut.ToString()+"  稳定位："+IsStable.ToString()+ " 是否归零" + IsZero.ToString(),"");
                readstring = SerialPortCurrentInstance.ReadExisting();
                Log.WriteLog("端口返回值：" + readstring , "");
                    readstring = readstring.Trim();

                // Keeps at most the first 20 characters of the trimmed text.
                if (readstring.Length > 20)
                {
                    readstring= readstring.Substring(0, 20);
                }

                         if (readstring == "")
                         {
                         IsZero = false;
                         IsStable = false;

                         Log.WriteLog("获取值异常-----------  readString：" + WeightOut.ToString() + "  稳定位：" + IsStable.ToString() + " 是否归零" + IsZero.ToString(), "");
                         }
                else
                {
                    // The first five characters are parsed and divided by 1000, so "01250" gives
                    // 1.25. Fewer than five characters or non-numeric text throws into the catch
                    // and leaves WeightOut unchanged.
                    WeightOut = Convert.ToDecimal(readstring.Substring(0, 5))/1000;

                    IsZero = WeightOut == 0;

                    if (Arry.Count > 1024) { Arry.Clear(); }
                    Arry.Add(WeightOut);
                    // With readings 1.250, 1.251, 1.252 and 1.252 the difference is 0.002, so
                    // IsStable becomes true; until four readings exist, IsStable keeps its
                    // previous value.
                    if (Arry.Count >= 4)
                    {
                        // Compares the current reading with the one three samples before it; a
                        // drift of 2 g or less counts as stable.
                        decimal d = Math.Abs(Arry[Arry.Count - 4] - Arry[Arry.Count - 1]);
                        IsStable = (d <= 0.002m);
                    }
                }
            }
            catch (Exception ae)
            {
                // Waits 100 ms on the event thread before logging the failed text.
                System.Threading.Thread.Sleep(100);
                Log.WriteLog("获取值：" + readstring + "错误：" + ae.Message.ToString(), "");
            }
        }

        /// <summary>
        /// Reports only what the handler last stored; Weight uses the default decimal format.
        /// </summary>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            dictParams = new Dictionary<string, string>();
            dictParams.Add("IsStable", IsStable.ToString());
            dictParams.Add("IsZero", IsZero.ToString());
            dictParams.Add("IsSuttle", IsSuttle.ToString());
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());
            dictParams.Add("Weight", this.WeightOut.ToString());
            dictParams.Add("TareWeight", this.tareWeight.ToString());
            dictParams.Add("ErrorMessage", this.MessageOut);
        }

    }
}
