using System;
using System.Collections.Generic;
using System.Text;
using System.Net.Sockets;
using System.Diagnostics;


namespace CalculateWeightScale
{
 public  class TaiHang_ASC_L_Pos : CalulateWeight
    {
     public static string ScaleNameType = "太航-ASC-L-Pos-PC秤*TaiHang_ASC_L_Pos";
     public static string ScaleTip = "1、对设置项无要求，选秤即可\r\n注意：打印使用驱动打印，选择打印类型即可";

       private System.Net.Sockets.Socket WorkingSocket;
       public bool SocketConneted = false;
       public bool IsStable = false;
       public bool IsOverLoad = false;
       public bool IsBelowLoad = false;
       public bool IsZero = false;
       public bool IsSuttle = false;
       public bool STOPTimer = false;
        public TaiHang_ASC_L_Pos()
            : base()
        { }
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
            ControlParams.Add("lblTareWeight", "true");
            ControlParams.Add("lblNumTareWeight", "true");
            ControlParams.Add("btnRefWeight", "false");
            ControlParams.Add("SendZero", "true");
            ControlParams.Add("SendTare", "true");
            ControlParams.Add("CleanTare", "true");
            ControlParams.Add("Interval", "200");
        }


       public  override void  ScaleInit(string[] comParams)
        {
            Process[] ps = Process.GetProcessesByName("WeightService");
            if (ps.Length != 1)
            {
                string path = "C:\\Users\\Administrator\\Desktop\\WeightService.exe";
                if (System.IO.File.Exists(path))
                {
                    Process p = Process.Start(path);
                }
            }
            Log.WriteLog("太航ASC-L-Pos", "是否启动重量服务程序   " + ps.Length.ToString());
        }


       public override void SendPriceCommandToScale(string priceParams)
       {
          

           string priceArray = Floatt(priceParams);
           string numarr1 = "023135" + priceArray + "030D0A";

           SendMessage(numarr1);
   
       }

       public String SendMessage(String Message)  
       {
           Byte[] buffer = new byte[Message.Length / 2];
           for (int i = 0; i < Message.Length / 2; i++)
           {
               Byte h = Convert.ToByte(Message.Substring(i * 2, 2), 16);
               buffer[i] = h;
           }
           Log.WriteLog("太航ASC-L-Pos", "SendMessage的SendMessageaaaa: " + Message + System.DateTime.Now.ToString());
           string returnString = string.Empty;
          if (WorkingSocket != null) WorkingSocket.Close();
          WorkingSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
          WorkingSocket.Connect("127.0.0.1", 1688);

           try
           {
               if (WorkingSocket != null && WorkingSocket.Connected)
               {

                   Log.WriteLog("太航ASC-L-Pos", ("SendMessage的SendMessagejjj: " + WorkingSocket.Connected.ToString()));
                   WorkingSocket.Send(buffer);

                   Log.WriteLog("太航ASC-L-Pos", ("SendMessage的SendMessagemmm: " + WorkingSocket.Available.ToString()));
                   WorkingSocket.Poll(500000, SelectMode.SelectRead);
                   if (WorkingSocket.Available != 0)
                   {
                       Byte[] bf = new byte[WorkingSocket.Available];
                       WorkingSocket.Receive(bf);
                       returnString = Encoding.ASCII.GetString(bf);
                       Log.WriteLog("太航ASC-L-Pos的cccc：", (WorkingSocket.Available.ToString()));
                   }
               }
               else
               {
                   Log.WriteLog("太航ASC-L-Pos的SendMessage连接Socket状态：", WorkingSocket.Connected.ToString());
               }
           }
           catch (Exception ex)
           {
               Log.WriteLog("太航ASC-L-Pos的SendMessage111命令：", Message);
               Log.WriteLog("太航ASC-L-Pos的SendMessage111返回值：", returnString);
               Log.WriteLog("太航ASC-L-Pos的SendMessag222错误情况：", (ex.ToString()));

           }
           return returnString;
       }

       public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            decimal tareWeight = 0;
            decimal weight = 0;
            dictParams = new Dictionary<string, string>();
            string returnValues = string.Empty;
            if (!STOPTimer)
            {
                try
                {
                    returnValues = SendMessage("023130030D0A");
                    if (returnValues != "")
                    {
                        string weightResults1 = returnValues.Substring(3, returnValues.Length - 6);
                        Log.WriteLog("测试的WeightResults返回：", "截断字符前：" + returnValues + "-后：" + weightResults1 + "时间：" + DateTime.Now.ToString());
                        string[] results = weightResults1.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                        if (results.Length > 1)
                        {
                            weight = Convert.ToDecimal(results[0]);
                            WeightOut = weight;
                            tareWeight = Convert.ToDecimal(results[4]);
                            if ("1".Equals(results[3]))
                            {
                                IsStable = true;
                            }
                            else
                            {
                                IsStable = false;
                            }
                            Log.WriteLog("太航ASC-L-Pos", "SendMessage的SendMessageaaaa: " + tareWeight.ToString());
                        }
                        if (tareWeight > 0)
                        {
                            IsSuttle = true;
                        }
                        else
                        {
                            IsSuttle = false;
                        }
                        if (weight == 0 || (weight + tareWeight == 0) || "1".Equals(results[2]))
                        {
                            IsZero = true;
                        }
                        else
                        {
                            IsZero = false;
                        }
                    }
                    else
                    {
                        weight = WeightOut;
                    }

                }
                catch (Exception ex)
                {
                    Log.WriteLog("太航ASC-L-Pos的weight：", weight.ToString("0.000"));
                    Log.WriteLog("太航ASC-L-Pos的tareWeight：", tareWeight.ToString("0.000"));
                    Log.WriteLog("太航ASC-L-Pos的GetScaleReturnParams错误情况：", ex.ToString());
                    Log.WriteLog("太航ASC-L-Pos的vvv错误情况：", returnValues);
                }
            }
            dictParams.Add("IsStable", IsStable.ToString());
            dictParams.Add("IsZero", IsZero.ToString());
            dictParams.Add("IsSuttle", IsSuttle.ToString());
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());
            dictParams.Add("Weight", weight.ToString());
            dictParams.Add("TareWeight", tareWeight.ToString());
            dictParams.Add("ErrorMessage", MessageOut);

        }



        public override void SendZero()
        {

            string returnValues = string.Empty;
            try
            {
                returnValues = SendMessage("023132030D0A");
                Log.WriteLog("太航ASC-L-Pos", "SendZero 返回清零状态：失败" + returnValues);
            }
            catch (Exception ex)
            {
               
                Log.WriteLog("太航ASC-L-Pos", "SendZero ：" + ex.ToString());
            }
        }

 
        public override void SendTare(string rbuf)
        {
            try
            {
                if (rbuf == "0.000" || string.IsNullOrEmpty(rbuf))
                {
                    return;
                }
                string numarr = "023131030D0A";
                SendMessage(numarr);
                Log.WriteLog("太航ASC-L-Pos", "SendTare 返回去皮状态：失败");
            }
            catch (Exception ex)
            {
                
                Log.WriteLog("太航ASC-L-Pos", "SendTare ：" + ex.ToString());
            }
        }

       
        public override void CleanTare(string rbuf)
        {
            string returnValues = string.Empty;
            try
            { 
                returnValues = SendMessage("023131030D0A");
                Log.WriteLog("太航ASC-L-Pos", "CleanTare 返回清皮状态：失败" + returnValues);
            }
            catch (Exception ex)
            {
               
                Log.WriteLog("太航ASC-L-Pos", "CleanTare ：" + ex.ToString());
            }
        }

 
        public override void Close()
        {
            try
            {
                if (SocketConneted)
                {
                    WorkingSocket.Close();
                }
            }
            catch (Exception ex)
            {
               
                Log.WriteLog("DiBalCS1105的CloseSocket状态：", WorkingSocket.Connected.ToString());
                Log.WriteLog("DiBalCS1105的CloseSocket错误情况：", (ex.ToString()));
            }
        }

        //转字符ASCII码
        public string Floatt(string floatv)
        {
            byte[] byteU16 = Encoding.Default.GetBytes(floatv.ToCharArray());
            string hexString = "";

            foreach (byte b in byteU16)
            {
                int num = Convert.ToInt32((char)b);
                hexString += string.Format("{0:X}", num);
            }
            return hexString;
        }

        //十六进制转字符
        public string HexTo(string hex)
        {
            byte[] array = BitConverter.GetBytes(Convert.ToInt32(hex, 16));
            Array.Reverse(array);
            return Encoding.ASCII.GetString(array);
        }
    }
}
