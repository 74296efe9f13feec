using System;
using System.Collections.Generic;
using System.Linq;
using System.IO.Ports;
using System.Threading;

namespace CalculateWeightScale
{
  public class TCS_15 : CalulateWeight
    {

      public static string ScaleNameType = "建宇-TCS-15-PC秤*TCS_15";
      public static string ScaleTip = "1、端口默认为COM2，可根据情况自行选择\r\n2、波特率：19200” \r\n3、数据位：8位\r\n4、停止位：1个\r\n5、奇偶校验：无\r\n注意：打印机使用驱动打印";
        private List<string> Arry = new List<string>();

        public TCS_15()
        { }
      

      public static Dictionary<string, string> defaultArguments()
      {
          Dictionary<string, string> dic = new Dictionary<string, string>();
          dic.Add("WeighPort", "COM2");

          ///波特率为19200
          dic.Add("BaudRate", "19200");
          //数据位
          dic.Add("DataLength", "8");
          // 停止位 一个
          dic.Add("StopLength", "1");
          //奇偶校验位
          dic.Add("OddEven", "0");  //奇偶位为无 ，

          return dic;

      }

      public override void Open()
        {
            try
            {
                if (SerialPortCurrentInstance == null)
                {
                    SerialPortCurrentInstance = new SerialPort(PortName, BaudRate, MyParity, DataBits, StopBits);
                    SerialPortCurrentInstance.ReceivedBytesThreshold = 16;
                    SerialPortCurrentInstance.DataReceived += new SerialDataReceivedEventHandler(SerialPortCurrentInstance_DataReceived);
                }
                if (this.IsOpened == false){
                    SerialPortCurrentInstance.Open();
                    IsOpened = SerialPortCurrentInstance.IsOpen;
                    Log.WriteLog("TCS_15", "请求打开端口状态：" + this.PortName + " " + this.BaudRate.ToString() + " " + this.MyParity.ToString());
				}
            }
            catch (Exception ex)
            {
              Log.WriteLog("TCS_15的打开串口：" + IsOpened.ToString(), ex.Message.ToString());
            }
        }

        private void SerialPortCurrentInstance_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                j = 0;
                string Strarry = string.Empty;
                string weightWF = SerialPortCurrentInstance.ReadExisting();//将字符添加到新的字符串中
                if (weightWF != null)
                {
                    IsOverLoad = weightWF.Contains("FO") || weightWF.Contains("FU");
                    if (weightWF.Contains("="))
                    {
                        string[] weightB = weightWF.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
                        if (weightB != null)
                        {
                            Strarry = (weightB[weightB.Length - 1] + weightB[0]);
                            char[] charArray = Strarry.ToCharArray();
                            Array.Reverse(charArray);
                            string WFString = new string(charArray);
                            if (WFString.Length >= 8)
                            {
                                WeightOut = Convert.ToDecimal(WFString.Substring(0, 8));

                            }
                        }
                    }

                    else if (weightWF.Contains("N"))
                    {
                        weightWF = weightWF.Substring(weightWF.IndexOf("N"));
                        char[] weightWFChar = weightWF.ToCharArray();
                        if (weightWFChar.Length > 7)
                        {
                            Strarry = weightWF.Replace("N", "");
                            if (Strarry.Contains("-"))
                            {
                                Strarry = Strarry.Replace(" ", "");
                                WeightOut = Convert.ToDecimal(Strarry.Substring(0, 6));
                            }
                            else
                            {
                                WeightOut = Convert.ToDecimal(Strarry.Substring(0, 7));
                            }
                        }
                        else
                        {
                            Thread.Sleep(100);
                        }
                    }
                    if (Arry.Count > 1024)
                    {
                        Arry.Clear();
                    }
                    if (Arry.Count >= 4)
                    {
                        IsStable = Arry[Arry.Count - 4] == Arry[Arry.Count - 1] ? true : false;
                    }
                    Arry.Add(this.WeightOut.ToString());

                    IsZero = WeightOut == 0m ? true : false;
                }
            }
            catch (Exception ex)
            {
                Thread.Sleep(100);
                Log.WriteLog("TCS：","取重异常"+ ex.ToString());
            }
        }

       
        public override void SendZero()
        {
            try
            {
                if (this.IsOpened == true)
                {
					this.SerialPortCurrentInstance.Write("Z");
                }
            }
            catch (Exception ex)
            {
				Log.WriteLog("TCS_15的发送命令状态：清零失败" + this.IsOpened.ToString(), ex.Message.ToString());
            }
        }

 
        public override void SendTare(string rbuf)
        {
            try
            {
                if (this.IsOpened == true)
                {
					this.SerialPortCurrentInstance.Write("T");
                }
            }
            catch (Exception ex)
            {
				Log.WriteLog("TCS_15的发送命令状态：去皮失败" + this.IsOpened.ToString(), ex.Message.ToString());
            }
        }

       
        public override void Close()
        {
            try
            {
                if (this.IsOpened == true)
                {
					this.SerialPortCurrentInstance.Close();
                    this.IsOpened = SerialPortCurrentInstance.IsOpen;
                }
            }
            catch (Exception ex)
            {
				Log.WriteLog("TCS_15的关闭串口：", this.IsOpened.ToString() + "错误" + ex.Message.ToString());
            }
        }
    }
}
