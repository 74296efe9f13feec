/*
 * Adapts a combined scale and receipt printer that is driven through a native library, where most
 * calls report success by returning 240. GetScaleReturnParams reads a fixed-layout byte record and
 * decodes its status bits and two seven-character weights. SendZero, SendTare and CleanTare
 * forward operator actions, while OpenPrinterInit, ScalePrintInfo and ClosePrinter run the
 * printer. The returnValues field carries the last read status from one call to the next and can
 * stop further reads. Failures are logged rather than thrown, except for malformed printParams in
 * ScalePrintInfo.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO.Ports;
using CalculateWeightScale;


namespace ZenveVia
{
    public class WintecAnyPos : CalulateWeight
    {
        /// <summary>
        /// The factory lists this scale under the text before the asterisk and matches the text
        /// after it against the class name.
        /// </summary>
        public static string ScaleNameType = "中科英泰-PC秤*WintecAnyPos";

      
        public static string ScaleTip = "1、对设置项无要求，选秤即可" + "\r\n" + "注意：打印使用指令打印，选择COM4";

        #region =====注：返回值为240，表示执行成功

        /// <summary>
        /// 英泰中科-秤读取-电脑秤使用
        /// </summary>
        /// <returns></returns>
         [System.Runtime.InteropServices.DllImport("WintecAnyPos.dll", EntryPoint = "read_standard", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public static extern Int32 read_standard(byte[] str);
        /// <summary>
        /// 打开打印，必须打开判断是否能使用打印找，才能打印
        /// </summary>
        /// <returns></returns>
        [System.Runtime.InteropServices.DllImport("WintecAnyPos.dll", EntryPoint = "OpenPrinter", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public static extern Int32 OpenPrinter();
        //PrintText  打印文本
          [System.Runtime.InteropServices.DllImport("WintecAnyPos.dll", EntryPoint = "PrintText", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public static extern Int32 PrintText(byte[] str, Int32 FontSize);
        /// <summary>
        /// 关闭打印
        /// </summary>
        /// <returns></returns>
          [System.Runtime.InteropServices.DllImport("WintecAnyPos.dll", EntryPoint = "ClosePrinterEx", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public static extern Int32 ClosePrinterEx();

        //开始打印  与  PrintText 、PrintBitmap    有一定关系 (PrintType是打印类型,0-一般打印,1-标签打印，水平走纸，纸定位孔检测，2-标签打印，水平走纸，纸黑标检测，3-标签打印，垂直走纸，无定位检测，4-标签打印，垂直走纸，纸定位孔检测，5-标签打印，垂直走纸，纸黑标检测，6-标签前走纸，7-打印黑标)
          [System.Runtime.InteropServices.DllImport("WintecAnyPos.dll", EntryPoint = "BeginPrint", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public static extern Int32 BeginPrint(Int32 PrintType);

        /// <summary>
        /// 打印位图   (bmpFilePath: 位图文件名（绝对路径，支持的bmp格式为：24色、16色、8色、四级灰度）
        /// LabelAngle: 标签翻转方向，0-打印不旋转180度，1-打印旋转180度
        /// )
        /// </summary>
        /// <param name="bmpFilePath"></param>
        /// <param name="LabelAngle"></param>
        /// <returns></returns>
          [System.Runtime.InteropServices.DllImport("WintecAnyPos.dll", EntryPoint = "PrintBitmap", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public static extern Int32 PrintBitmap(string bmpFilePath, Int32 LabelAngle);

      
          /// <summary>
          /// 置零按钮
          /// </summary>
          /// <returns></returns>
          [System.Runtime.InteropServices.DllImport("WintecAnyPos.dll", EntryPoint = "send_zero", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
          public static extern Int32 send_zero();


          /// <summary>
          /// 去皮按钮
          /// </summary>
          /// <returns></returns>
          [System.Runtime.InteropServices.DllImport("WintecAnyPos.dll", EntryPoint = "send_tare", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
          public static extern Int32 send_tare(string rbuf);

          /// <summary>
          /// 钱箱
          /// </summary>
          /// <returns></returns>
          [System.Runtime.InteropServices.DllImport("WintecAnyPos.dll", EntryPoint = "OpenCashDrawerEx", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
          public static extern Int32 OpenCashDrawerEx();


        /// <summary>
        /// ScalePrintInfo calls this last, after BeginPrint, and does not check its return code.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("WintecAnyPos.dll", EntryPoint = "CutPaper", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
          public static extern Int32 CutPaper();

          #endregion


          #region =====recv_Invalid: 表示数据无效；ACK: 表示指令执行成功；其它：表示指令没有成功执行

               /// <summary>
               /// Holds the code from the latest read_standard call. Once it is 255,
               /// GetScaleReturnParams stops calling the library and reports zero weights with all
               /// flags false, because nothing in this class resets it.
               /// </summary>
               public Int32 returnValues = 0;//返回值标志  为0无效；240 ack;其它无效
#endregion

        public WintecAnyPos()
        {

        }


        //============================================
        public override void UIControl(Dictionary<String, String> ControlParams)
        {
			 
            // Enables every status panel, label and control button except btnRefWeight, and sets a
            // polling Interval of 100. Dictionary.Add throws on a key that is already present, so
            // the caller must pass a dictionary that weightCalculateFactory.DefaultUIControl has
            // not already filled, since it adds the same keys.
            ControlParams.Add("PanelWeightState", "true");    //是否显示称显示重状态栏
            ControlParams.Add("PanelWeightData", "true");     //是否显示称显示重量信息栏
            ControlParams.Add("PanelWeightButton", "true");   //是否显示称控制区
            ControlParams.Add("lblWeightState", "true");
            ControlParams.Add("plStable", "true");              //是否稳重状态
            ControlParams.Add("lblStable", "true");
            ControlParams.Add("plZero", "true");                //置零状态
            ControlParams.Add("lblZero", "true");
            ControlParams.Add("plSuttle", "true");              //过皮状态
            ControlParams.Add("lblSuttle", "true");
            ControlParams.Add("lblScaleWeight", "true");       //称显示重
            ControlParams.Add("lblNumScaleWeight", "true");
            ControlParams.Add("lblTareWeight", "true");        // 标签皮重
            ControlParams.Add("lblNumTareWeight", "true");
            ControlParams.Add("btnRefWeight", "false");      //固定按钮
            ControlParams.Add("SendZero", "true");          //归零按钮
            ControlParams.Add("SendTare", "true");          //去皮按钮
            ControlParams.Add("CleanTare", "true");        //清皮按钮
            ControlParams.Add("Interval", "100");            //方法循环取重时间
        }



        /// <summary>
        /// Starts from zero weights and false flags on each call, so a failed, rejected or skipped
        /// read reports zeros rather than stale values. isOverLoad and isBelowLoad are never set
        /// and always report false.
        /// </summary>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            decimal _TareWeight = 0;
            decimal _weightOut = 0;
            bool isStable = false;
            bool isZero = false;
            bool isSuttle = false;
            bool isOverLoad = false;
            bool isBelowLoad = false;
            string errorMessage = null;
            dictParams = new Dictionary<string, string>();
            // 32-byte buffer that read_standard fills. The layout decoded below is: byte 0 status
            // bits, bytes 1 to 7 net weight text, byte 8 a separator, bytes 9 to 15 tare weight
            // text.
            byte[] str = new byte[32];
             string sString = string.Empty;
            try
            {
                if (returnValues != 255)
                {
                    returnValues = read_standard(str);
                    if (str.Length >= 18)
                    {
                        switch (returnValues)
                        {
                            case 240:
                                sString = "成功--";
                                sString += "\n State：";
                                // Status bits are 0x01 stable, 0x02 at zero and 0x04 tare present;
                                // for example, a status byte of 0x05 gives stable, not at zero,
                                // tare present.
                                byte state = str[0];
                                if ((state & 0x01) == 0x01)
                                {
                                    isStable = true;
                                    sString += "稳定";
                                }
                                else
                                {
                                    isStable = false;
                                    sString += "动态";
                                }
                                if ((state & 0x02) == 0x02)
                                {
                                    isZero = true;
                                    sString += "零位";
                                }
                                else
                                {
                                    isZero = false;
                                    sString += "非零位";
                                }
                                if ((state & 0x04) == 0x04)
                                {
                                    isSuttle = true;
                                    sString += "有皮重";
                                }
                                else
                                {
                                    isSuttle = false;
                                    sString += "无皮重";
                                }
                                // sString collects a readable trace of the decode, which is
                                // written to the log only when an exception occurs.
                                sString += "\n Net_weight：" + System.Text.Encoding.Default.GetString(str, 1, 7);
                                sString += "\n FixSeparator：" + System.Text.Encoding.Default.GetString(str, 8, 1);
                                sString += "\n Tare_weight：" + System.Text.Encoding.Default.GetString(str, 9, 7);
                                string tem1 = System.Text.Encoding.Default.GetString(str, 1, 7);
                                // Convert.ToDecimal parses the seven characters using the current
                                // culture, so text such as "001.250" gives 1.250. A non-numeric
                                // field throws, and the catch then zeroes everything.
                                _weightOut = Convert.ToDecimal(tem1);
                                string tem2 = System.Text.Encoding.Default.GetString(str, 9, 7);
                                _TareWeight = Convert.ToDecimal(tem2);
                                break;
                            default:
                                // Any code other than 240 leaves the weights at zero and the flags
                                // false without setting an error message.
                                sString = "失败";
                                break;

                        }
                    }
                }
                 

            }
            catch (Exception ex )
            {
                 
            
                // The exception text becomes ErrorMessage, and the log line adds the raw buffer
                // decoded from its first 31 bytes.
                sString = "异常:" + ex.Message.ToString();
                errorMessage = sString;
                _weightOut = 0;
                _TareWeight = 0;
                isStable = false;
                isZero = false;
                isSuttle = false;
                string logText = "GetWeightFromScale 返回取重完整数据：" + sString + System.Text.Encoding.Default.GetString(str, 0, str.Length - 1);
                Log.WriteLog("WintecAnyPos", logText);
 
            }
            WeightOut = _weightOut;
         
            dictParams.Add("IsStable", isStable.ToString());
            dictParams.Add("IsZero", isZero.ToString());
            dictParams.Add("IsSuttle", isSuttle.ToString());
            dictParams.Add("IsOverLoad", isOverLoad.ToString());
            dictParams.Add("IsBelowLoad", isBelowLoad.ToString());
            dictParams.Add("Weight", _weightOut.ToString("f3"));
            dictParams.Add("TareWeight", _TareWeight.ToString("f3"));
            // The local error message takes priority; without one, MessageOut is passed through.
            dictParams.Add("ErrorMessage", errorMessage ?? MessageOut);
        }

        //置零
        public override void SendZero()
        {
            int zero = 0;
            try
            {
                // A non-240 result is logged instead of thrown, so callers get no signal that the
                // zero failed.
                zero = send_zero();
                if (zero != 240)
                {
                    Log.WriteLog("WintecAnyPos", "SendZero 返回清零状态：失败");
                }
          
                
            }
          
            catch (Exception ex)
            {
               Log.WriteLog("WintecAnyPos", "SendZero ：" + ex.ToString());
            }
        }
       


        public override void SendTare(string rbuf)
        {
            int zero = 0;
            try
            {
                 // Passes the tare text unchanged to send_tare; weightCalculateFactory.SendTare
                 // halves it first when its doubling flag is on.
                 zero = send_tare(rbuf);
                if (zero != 240)
                {
                 
                    Log.WriteLog("WintecAnyPos", "SendTare 返回去皮状态：失败");
                }
                    
                
            }
            catch (Exception ex)
            {
                Log.WriteLog("WintecAnyPos", "SendTare ：" + ex.ToString());
            }
        }  

        /// <summary>
        /// Issues the same native send_tare call as SendTare with the same rbuf; only the log text
        /// differs.
        /// </summary>
        public override void CleanTare(string rbuf)
        {
            int zero = 0;
            try
            {
               zero =  send_tare(rbuf);
               if (zero != 240)
               {
                    Log.WriteLog("WintecAnyPos", "CleanTare 返回清皮状态：失败");
               }
             
            }
            catch (Exception ex)
            {
                Log.WriteLog("WintecAnyPos", "CleanTare ：" + ex.ToString());
            }
        }





        /// <summary>
        /// 初始化
        /// </summary>
        public override void OpenPrinterInit()
        {
            int zero = 0;
            try
            {
                // weightCalculateFactory.GetInstance calls this right after Open, and a non-240
                // result is only logged.
                zero = OpenPrinter();
                if (zero != 240)
                {
                    Log.WriteLog("WintecAnyPos", "OpenPrinterInit 返回打印状态：失败");
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("WintecAnyPos", "OpenPrinterInit ：" + ex.ToString());
            }
        }
        /// <summary>
        /// 关闭打印
        /// </summary>
        public override void ClosePrinter()
        {
            int zero = 0;
            try
            {
                 zero = ClosePrinterEx();
                if (zero != 240)
                {
                    Log.WriteLog("WintecAnyPos", "ClosePrinter 返回打印状态：失败");
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("WintecAnyPos", "ClosePrinter ：" + ex.ToString());
            }
            
        }
        /// <summary>
        /// Prints printInfo as ordinary text: PrintText queues the bytes, BeginPrint(0) runs a
        /// normal print job and CutPaper then cuts the paper. messageOut is always returned empty,
        /// so failures show up only in the log.
        /// </summary>
        public override void ScalePrintInfo(string[] comParams, string[] scaleParams, string printInfo, string[] printParams, out string messageOut)
        {
            Log.WriteLog("WintecAnyPos", printInfo);
            messageOut = string.Empty;
            int zero = 0;
            int rzero = 0;
            string sbuf = string.Empty;
            int FontSize = 24;
            int intLeghth = 54;
            byte[] PrintContent = new byte[1024 * 40]; //小票打印 40K数据
            // When printParams is present and not empty, it must hold at least three entries and
            // its first two must be numeric. These reads sit outside the try, so an index or
            // format error propagates to the caller.
            if (printParams != null && printParams.Length != 0)
            {
                FontSize = Convert.ToInt32(printParams[0]);
                intLeghth = Convert.ToInt32(printParams[1]);
                if (!string.IsNullOrEmpty(printParams[2]))
                {
                    sbuf = printParams[2];
                }
        
            }

            // The font size is fixed at 9 here whatever printParams[0] held.
            FontSize = 9;
            // With no third print parameter, space padding joined by five line breaks is appended
            // to the text before it is printed and cut.
            if (string.IsNullOrEmpty(sbuf))
            {
                printInfo = printInfo + "       \r\n"
                         + "       \r\n"
                         + "       \r\n"
                         + "       \r\n"
                         + "       \r\n"
                         + "       ";
            }
            // Encoding.Default converts the text to bytes in the system's default code page before
            // PrintText receives them.
            PrintContent = System.Text.Encoding.Default.GetBytes(printInfo);
            try
            {
                zero = PrintText(PrintContent, FontSize);

                 rzero = BeginPrint(0);
                CutPaper();
               
                // CutPaper's result is not part of this check.
                if (zero != 240  || rzero != 240)
                    Log.WriteLog("WintecAnyPos", "PC电子秤打印失败");
            }
            catch(Exception ex)
            {
                // zero and rzero still hold 0 for any call that had not returned before the
                // exception.
                string str = string.Format("打印文本执行情况:打印文本设置执行:{0},打印文本打印执行:{1}",zero,rzero).ToString();
                Log.WriteLog("WintecAnyPos", "ScalePrintInfo " + str + ex.ToString());
            }
        }



    }
}
