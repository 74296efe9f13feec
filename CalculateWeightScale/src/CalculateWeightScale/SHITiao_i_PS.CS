using CalculateWeightScale;

using SdlSerialPort;

using System;
using System.Collections.Generic;

using System.Xml;
using System.Text;
using System.IO.Ports;
using System.Runtime.InteropServices;

namespace CalculateWeightScale
{
   public class SHITiao_i_PS : CalulateWeight
    {
       [DllImport("ShiTiaoPS.dll", EntryPoint = "read_standard_C", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int read_standard_C(ref int Pweight, ref int Ptare);

       [DllImport("ShiTiaoPS.dll", EntryPoint = "openport", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int openport();

       [DllImport("ShiTiaoPS.dll", EntryPoint = "closeport", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern void closeport();

       [DllImport("ShiTiaoPS.dll", EntryPoint = "setzero", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int setzero();

       [DllImport("ShiTiaoPS.dll", EntryPoint = "settare", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int settare();

       [DllImport("ShiTiaoPS.dll", EntryPoint = "start_adcheck", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int start_adcheck();
     

        public int returnValues;

        public static string ScaleNameType = "石田-i-PS-PC秤*SHITiao_i_PS";

        public static string ScaleTip = "1、对设置项无要求，选秤即可,默认的取重为：COM2\r\n注意：打印使用指令打印，选择COM4";
   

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
            ControlParams.Add("Interval", "100");
        }
 
        public override void Open()
        {
            try
            {
                if (this.IsOpened == false)
                {
                    bool b = openport() == 1 ? true : false;
                    IsOpened = b;
                }
            }
            catch (Exception e)
            {
                Log.WriteLog("\n请求打开端口过程出错。\n错误原因：" + e.Message, "");
            }
        }

    
        public override void Close()
        {
            try
            {
                if (this.IsOpened == true)
                {
                    closeport();
                    IsOpened = false;
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("\n请求关闭端口过程出错。\n错误原因：" + ex.Message, "");
            }
        }

        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            decimal tareWeight = 0;
            decimal weight = 0;
            bool isStable = false;
            bool isZero = false;
            bool isSuttle = false;
            bool IsOverLoad = false;
            bool IsBelowLoad = false;
            int weightout1 = 0;
            int tarewtout1 = 0;
            int returnValues1 = 0;

            dictParams = new Dictionary<string, string>();

           try
           {
               returnValues1 = read_standard_C(ref weightout1, ref tarewtout1);
               weight = Convert.ToDecimal((weightout1 * 0.001));

               if (returnValues1 == 116 || returnValues1 == 117 || returnValues1 == 100 || returnValues1 == 101 || returnValues1 == 102 || returnValues1 == 103)
               {
                   weight = Convert.ToDecimal((weightout1 * -0.001));
               }
               switch (returnValues1)
               {
                   case 65:
                       isStable = true;
                       break;
                   case 81:
                       isStable = true;
                       break;
                   case 97:
                       isStable = true;
                       break;
                   case 117:
                       isStable = true;
                       break;
                   case 101:
                       isStable = true;
                       break;
                   default:
                       isStable = false;
                       break;
               }
               if (returnValues1 == 81 || returnValues1 == 97)
               {
                   if (weightout1 == 0)
                   {
                       isZero = true;
                   }
                   else
                   {
                       isZero = false;
                   }
               }
               else
               {
                   isZero = false;
                  
               }
               if (returnValues1 == 70||returnValues1==71)
                   IsBelowLoad = true;
               else
                   IsBelowLoad = false;
                if(returnValues1==312)
                    IsOverLoad=true;
                else
                    IsOverLoad=false;
           }
           catch (Exception ex)
           {
                Log.WriteLog("SHITiao_i_PS", weightout1.ToString() + "zhong:" + weight.ToString() + "isOpen:" + IsOpened.ToString());
           }
            WeightOut = Convert.ToDecimal(weight);

            dictParams.Add("IsStable", isStable.ToString());
            dictParams.Add("IsZero", isZero.ToString());
            dictParams.Add("IsSuttle", isSuttle.ToString());
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());
            dictParams.Add("Weight", weight.ToString("f3"));
            dictParams.Add("TareWeight", tareWeight.ToString("f3"));
            dictParams.Add("ErrorMessage", MessageOut);
        }

     
        public override void SendZero()
        {
            try
            {
                int returnValues = setzero();
                if (returnValues != 0)
                {
                    Log.WriteLog("SHITiao_i_PS", "SendZero 返回清零状态：失败");
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("SHITiao_i_PS", "SendZero ：" + ex.ToString());
            }
        }

 
        public override void SendTare(string rbuf)
        {
            try
            {
                int returnValues = settare();
                if (returnValues != 0)
                {
                    Log.WriteLog("SHITiao_i_PS", "SendTare 返回去皮状态：失败");
                }
            }
            catch (Exception ex)
            {
 
                Log.WriteLog("SHITiao_i_PS", "SendTare ：" + ex.ToString());
            }
        }

        public override void CleanTare(string rbuf)
        {
            try
            {
                int returnValues = settare();
                if (returnValues != 0)
                {
                    Log.WriteLog("SHITiao_i_PS", "CleanTare 返回清皮状态：失败");
                }
            }
            catch (Exception ex)
            {
               
                Log.WriteLog("SHITiao_i_PS", "CleanTare ：" + ex.ToString());
            }
        }
        #region  打印
        public override void OpenPrinterInit()
        {
            try
            { 
                this.SerialPortCurrentInstance = new SerialPort("COM4", 115200, System.IO.Ports.Parity.None, 8, System.IO.Ports.StopBits.One);
                if (!this.SerialPortCurrentInstance.IsOpen)
                {
                    this.SerialPortCurrentInstance.Open();
                }
                if (!this.SerialPortCurrentInstance.IsOpen)
                {
                    Log.WriteLog("SHITiao_i_PS", "OpenPrinterInit 返回打印状态：失败");
                }
            }
            catch (Exception ex)
            {
             
                Log.WriteLog("SHITiao_i_PS", "OpenPrinterInit ：" + ex.ToString());
            }
        }
        public override void ClosePrinter()
        {
            try
            {
                if (this.SerialPortCurrentInstance.IsOpen)
                {
                    this.SerialPortCurrentInstance.Close();
                }
            }
            catch (Exception ex)
            {
             
                Log.WriteLog("SHITiao_i_PS", "ClosePrinter ：" + ex.ToString());
            }
        }
        public override void Print(Dictionary<string, string> printParams)
        {
            int charWidth = Int32.Parse(printParams["charWidth"].ToString());
            int panelWidth = Int32.Parse(printParams["panelWidth"].ToString());

            byte[] data;
            string xmlName = printParams["PrintXmlName"].ToString();
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(xmlName);


            XmlNodeList eleList = doc.DocumentElement.GetElementsByTagName("ele");
            foreach (XmlNode xn in eleList)
            {
                XmlElement xe = (XmlElement)xn;

                string row = xe.GetAttribute("row");
                string text = xe.InnerText;
                switch (row)
                {
                    case "QRCodeFile":
                       
                        if (string.IsNullOrWhiteSpace(xe.InnerText))
                            continue;
                        continue;
                    case "br":
                        this.SerialPortCurrentInstance.Write("\r\n");
                        continue;
                    default:
                        data = System.Text.Encoding.Default.GetBytes(text);
                        this.SerialPortCurrentInstance.Write(data, 0, data.Length);
                        this.SerialPortCurrentInstance.Write("\r\n");
                        continue;
                }
            }

            if (Print_Cut == "1")
            {
                byte[] cutCommand = { 0x1d, 0x56, 0x01 };
                this.SerialPortCurrentInstance.Write(cutCommand, 0, cutCommand.Length);
            }
        }

        #endregion
    }
}
