/*
 * Drives a PC scale through functions exported by a native library. Most operations call one
 * function and log a failure when it returns anything other than 240. GetScaleReturnParams reads a
 * fixed record into a 32-byte buffer and decodes a status bit byte plus fixed-width text fields
 * for the net and tare weights. Printing either sends one text block (ScalePrintInfo) or walks an
 * XML layout and sends each row separately (Print). In both cases BeginPrint(0) ends the job. The
 * class keeps no connection state, and every method except Print catches and logs exceptions.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using System.Xml;

namespace CalculateWeightScale
{
    public class DiGiRM5800 : CalulateWeight
    {
        /// <summary>
        /// Native entry points use stdcall and ANSI marshaling. The byte-array parameters are
        /// buffers that the library reads or fills.
        /// </summary>
        [DllImport("RM5800PC.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int read_standard(Byte[] str);

        [DllImport("RM5800PC.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int OpenPrinter();

        [DllImport("RM5800PC.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int PrintText(Byte[] str, int FontSize);

        [DllImport("RM5800PC.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int ClosePrinterEx();

        [DllImport("RM5800PC.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int BeginPrint(int PrintType);

        [DllImport("RM5800PC.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int PrintBitmap(string bmpFilePath, int LabelAngle);

        [DllImport("RM5800PC.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int send_zero();

        /// <summary>
        /// Used by both SendTare and CleanTare.
        /// </summary>
        [DllImport("RM5800PC.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int send_tare(string rbuf);

        [DllImport("RM5800PC.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int OpenCashDrawerEx();

        [DllImport("RM5800PC.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int CutPaper();

        /// <summary>
        /// The display name and the class name, joined with '*'.
        /// </summary>
        public static string ScaleNameType = "寺岗RM-5800-PC秤" + "*" + "DiGiRM5800";
             public new static string ScaleTip = "1、对设置项无要求，选秤即可";

        public DiGiRM5800()
        {
            // Sets the inherited IsPCPrint flag for this scale type.
            IsPCPrint = true;
        }
        /// <summary>
        /// Uses the same keys as the other PC scale, but with a 100 ms Interval.
        /// </summary>
        public override void UIControl(Dictionary<string, string> ControlParams)
        {
            ControlParams.Add("PanelWeightState", "true");
            ControlParams.Add("PanelWeightData", "true");
            ControlParams.Add("PanelWeightButton", "true");

            ControlParams.Add("lblWeightState", "true");
            //标签
            ControlParams.Add("plStable", "true");
            ControlParams.Add("lblStable", "true");

            ControlParams.Add("plZero", "true");
            ControlParams.Add("lblZero", "true");

            ControlParams.Add("plSuttle", "true");
            ControlParams.Add("lblSuttle", "true");

            ControlParams.Add("lblScaleWeight", "true");    //毛重
            ControlParams.Add("lblNumScaleWeight", "true"); //毛重值

            ControlParams.Add("lblTareWeight", "true");    //皮重
            ControlParams.Add("lblNumTareWeight", "true"); //皮重值

            ControlParams.Add("btnRefWeight", "false");     //刷新
            ControlParams.Add("SendZero", "true");          //置零
            ControlParams.Add("SendTare", "true");          //去皮
            ControlParams.Add("CleanTare", "true");         //清皮

            ControlParams.Add("Interval", "100");         //连续获取数据间隔(毫秒)
        }

        /// <summary>
        /// The flags are locals here, so each call starts from false and zero. A failed read
        /// reports all flags false and both weights 0.
        /// </summary>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams )
        {
            decimal tareWeight = 0.000M; //皮重
            decimal weight = 0.000M;   //净重
            bool IsStable = false;
            bool IsZero = false;
            bool IsSuttle = false;
            bool IsOverLoad = false;
            bool IsBelowLoad = false;
            string Message = string.Empty;
            dictParams = new Dictionary<string, string>();

            int ret = 0;
            // Record layout: byte 0 holds status bits, bytes 1-7 the net weight text, byte 8 a
            // separator, and bytes 9-15 the tare text.
            byte[] res = new byte[32];
            string msg = string.Empty;
            try
            {
                ret = read_standard(res); 
                if (res.Length >= 18)
                {
                    
                    if (ret == 240) //取值成功
                    {
                        msg += @"成功--";
                        #region 测量结果数据转换并返回

                        msg += "\n State：";
                        // Bit 0x01 means stable, 0x02 zero and 0x04 tare present. For example,
                        // 0x05 gives stable, not zero, with tare.
                        byte state_num = res[0] ;

                        if ((state_num & 0x01) == 0x01)
                        {
                            IsStable = true;
                            msg += @"稳定";
                        }
                        else
                        {
                            IsStable = false;
                            msg += @"动态";
                        }
                        if ((state_num & 0x02) == 0x02)
                        {
                            IsZero = true;
                            msg += @"零位";
                        }
                        else
                        {
                            IsZero = false;
                            msg += @"非零位";
                        }
                        if ((state_num & 0x04) == 0x04)
                        {
                            IsSuttle = true;
                            msg += @"有皮重";
                        }
                        else
                        {
                            IsSuttle = false;
                            msg += @"无皮重";
                        }
                        
                        msg += "\n Net_weight：" + Encoding.Default.GetString(res, 1, 7);
                        msg += "\n FixSeparator：" + Encoding.Default.GetString(res, 8, 1);
                        msg += "\n Tare_weight：" + Encoding.Default.GetString(res, 9, 7);
                        // Parsed with the current culture, which allows surrounding spaces. For
                        // example, " 01.250" becomes 1.250. A non-numeric field throws, and the
                        // flags set above are still reported.
                        weight = Convert.ToDecimal(Encoding.Default.GetString(res, 1, 7));
                        tareWeight = Convert.ToDecimal(Encoding.Default.GetString(res, 9, 7));
                        #endregion
                    }
                    else
                        msg += "失败";
                }
            }
            catch (Exception oError)
            {
                // The log adds the raw buffer text, leaving out its last byte.
                msg = "异常:" + oError.Message.ToString();
                string showMsg = "GetWeightFromScale 返回取重完整数据：" + msg + Encoding.Default.GetString(res, 0, res.Length - 1);
                Log.WriteLog("DiGiRM5800", showMsg, null);
            }
            
            // The inherited WeightOut gets the net weight, which is 0 after a failed read.
            WeightOut = weight;
            dictParams.Add("IsStable", IsStable.ToString());
            dictParams.Add("IsZero", IsZero.ToString());
            dictParams.Add("IsSuttle", IsSuttle.ToString());
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());
            dictParams.Add("Weight", weight.ToString());
            dictParams.Add("TareWeight", tareWeight.ToString());
            // The msg text built above reaches the log only through the catch; the returned
            // ErrorMessage is the inherited MessageOut.
            dictParams.Add("ErrorMessage", MessageOut);
        }

        public override void SendZero()
        {
            try
            {
                int ret = send_zero(); //置零
                if (ret != 240)
                    Log.WriteLog("DiGiRM5800", "SendZero 返回清零状态：" + "失败", null);
            }
            catch (Exception ee)
            {
                Log.WriteLog("DiGiRM5800", "SendZero ：" + ee.ToString(), null);
            }
        }
        public override void SendTare(string rbuf)
        {
            try
            {
                // rbuf is passed to the library as given, with no unit conversion.
                int ret = send_tare(rbuf); //去皮
                if (ret != 240)
                    Log.WriteLog("DiGiRM5800", "SendTare 返回去皮状态：" + "失败", null);
            }
            catch (Exception ee)
            {
                Log.WriteLog("DiGiRM5800", "SendTare ：" + ee.ToString(), null);
            }
        }
        public override void CleanTare(string rbuf)
        {
            try
            {
                // Clearing the tare uses the same send_tare call, with whatever string the caller
                // passes.
                int ret = send_tare(rbuf); //清皮
                if (ret != 240)
                    Log.WriteLog("DiGiRM5800", "CleanTare 返回清皮状态：" + "失败", null);
            }
            catch (Exception ee)
            {
                Log.WriteLog("DiGiRM5800", "CleanTare ：" + ee.ToString(), null);
            }
        }

        /// <summary>
        /// Opens the library's printer. A return value other than 240 is logged and not thrown.
        /// </summary>
        public override void OpenPrinterInit()
        {
            try
            {
                int ret = OpenPrinter();
                if (ret != 240)
                    Log.WriteLog("DiGiRM5800", "OpenPrinterInit 返回打印状态：" + "失败", null);
            }
            catch (Exception ee)
            {
                Log.WriteLog("DiGiRM5800", "OpenPrinterInit ：" + ee.ToString(), null);
            }
        }

       /// <summary>
       /// Closes the library's printer, with the same logging on a result other than 240.
       /// </summary>
       public override  void ClosePrinter()
        {
            try
            {
                int ret = ClosePrinterEx();
                if (ret != 240)
                    Log.WriteLog("DiGiRM5800", "ClosePrinter 返回打印状态：" + "失败", null);
            }
            catch (Exception ee)
            {
                Log.WriteLog("DiGiRM5800", "ClosePrinter ：" + ee.ToString(), null);
            }
        }

        /// <summary>
        /// Turns printInfo into Encoding.Default bytes, prints it with PrintText, and ends the job
        /// with BeginPrint(0). A failure is logged when either call returns something other than
        /// 240.
        /// </summary>
        public override void ScalePrintInfo(string[] comParams, string[] scaleParams, string printInfo, string[] printParams, out string messageOut)
        {
            messageOut = string.Empty;
            int ret = 0; int begin_ret = 0;
            string printType = string.Empty;
            int fontSize = 24;
            
            Byte[] pPrint = new Byte[1024 * 40];

            // 获得打印参数
            if (printParams != null && printParams.Length > 0)
            {
                 fontSize = Convert.ToInt32(printParams[0]);
                int CutTailLines = Convert.ToInt32(printParams[1]);
                printType = printParams[2];
            }
            // The size is forced to 9 whatever printParams[0] held.
            fontSize = 9;
            // With no print type, including when printParams is null or empty, six lines of spaces
            // are appended after the text.
            if (string.IsNullOrEmpty(printType))
            {
                printInfo += "       \r\n" +
                    "       \r\n" +
                    "       \r\n" +
                    "       \r\n" +
                    "       \r\n" +
                    "       ";
            }
            // 打印
            pPrint = System.Text.Encoding.Default.GetBytes(printInfo);
            try
            {
                ret = PrintText(pPrint, fontSize);    //打印文本
                begin_ret = BeginPrint(0);                //结束,确认打印
                if (ret != 240 || begin_ret != 240)
                {
                    Log.WriteLog("DiGiRM5800", "寺岗PC电子秤打印失败", null);
                }
            }
            catch (Exception oError)
            {
                // Both codes start at 0, so a 0 in the log means that call had not returned before
                // the exception.
                string execMsg = string.Format("打印文本执行情况:" +
                    "打印文本设置执行:{0}," +
                    "打印文本打印执行:{1}", 
                    ret,
                    begin_ret).ToString();
                Log.WriteLog("DiGiRM5800", "ScalePrintInfo " + execMsg + oError.ToString(), null);
            }
        }

        /// <summary>
        /// Opens the cash drawer through the library. A result other than 240 is logged.
        /// </summary>
        public override void OpenCashDrawer()
{
            try
            {
                int ret = OpenCashDrawerEx(); //打开钱箱
                if (ret != 240)
                    Log.WriteLog("DiGiRM5800", "OpenCashDrawer 返回钱箱状态：" + "失败", null);
            }
            catch (Exception ee)
            {
                Log.WriteLog("DiGiRM5800", "OpenCashDrawer ：" + ee.ToString(), null);
            }
        }

        /// <summary>
        /// Has no try block, so exceptions from loading the XML or from the library reach the
        /// caller. No return code is checked. Each non-empty row becomes its own PrintText call at
        /// size 24, and four lines of spaces follow before BeginPrint(0) ends the job.
        /// </summary>
        public override void Print(Dictionary<string, string> printParams)
        {
            int charWidth = int.Parse(printParams["charWidth"].ToString());    //最大值40
            int panelWidth = int.Parse(printParams["panelWidth"].ToString());    //最大值576
            string PrintXmlName = printParams["PrintXmlName"].ToString();    //打印文件路径

            
            byte[] pPrint = new Byte[1024 * 40];
            byte[] pHeadPrint = new Byte[1024 * 40];
            int ret = 0;
            int begin_ret = 0;
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(PrintXmlName);
            XmlNodeList xmlElementList = xmlDoc.DocumentElement.GetElementsByTagName("ele");

            foreach (XmlNode xmlNode in xmlElementList)
            {
                string row = ((XmlElement)xmlNode).GetAttribute("row").ToString();

                string str = "";
                switch (row)
                {
                    case "br":
                        // For "br", pHeadPrint is still the freshly allocated buffer from above,
                        // because it only receives the space line after the loop.
                        ret = PrintText(pHeadPrint, 24);
                        break;
                    case "QRCode":
                      break;
                    default:
                        str = str + ((XmlElement)xmlNode).InnerText;
                        break;
                }
                if (str != "")
                {
                    pPrint = System.Text.Encoding.Default.GetBytes(str);
                    ret = PrintText(pPrint, 24);
                }
            }
            //打印下面的标准行
            string spaceValue = new string(' ', charWidth);
            // charWidth spaces. For example, a charWidth of 32 gives a 32-space line, which is
            // printed four times below.
            pHeadPrint = System.Text.Encoding.Default.GetBytes(spaceValue);

            PrintText(pHeadPrint, 24);
            PrintText(pHeadPrint, 24);
            PrintText(pHeadPrint, 24);
            PrintText(pHeadPrint, 24);

            // Ends the job. Its return value is stored but not checked.
            begin_ret = BeginPrint(0);                //结束,确认打印
        }
    }
}
