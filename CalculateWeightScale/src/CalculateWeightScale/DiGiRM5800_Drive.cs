/*
 * Drives an RM-5800 scale through the native RM5800PC.dll. The host reads UIControl's panel flags
 * and polling interval, then calls GetScaleReturnParams on each poll; that method fills a fresh
 * 32-byte buffer, decodes the flag byte and ASCII weights, updates WeightOut and returns
 * everything as string pairs. SendZero, SendTare, CleanTare and OpenCashDrawer each wrap one
 * library call, treat 240 as success, and log other codes or exceptions rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;

namespace CalculateWeightScale
{
    /// <summary>
    /// Same RM5800PC.dll weighing, tare and cash-drawer calls as DiGiRM5800, but without printer
    /// overrides; IsPCPrint keeps its base default.
    /// </summary>
    public class DiGiRM5800_Drive : CalulateWeight
    {
        /// <summary>
        /// GetScaleReturnParams passes its 32-byte array here and reads offsets 0 to 15 only after
        /// this call returns.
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
        /// With CharSet.Ansi the managed string is converted to a narrow ANSI string before the
        /// library sees it.
        /// </summary>
        [DllImport("RM5800PC.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int send_tare(string rbuf);

        [DllImport("RM5800PC.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int OpenCashDrawerEx();

        [DllImport("RM5800PC.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int CutPaper();

        /// <summary>
        /// Display text and class name are joined by '*', so the part after the asterisk equals
        /// this class's name.
        /// </summary>
        public static string ScaleNameType = "寺岗RM-5800-驱动打印" + "*" + "DiGiRM5800_Drive";
             /// <summary>
             /// The new modifier hides the base ScaleTip, so the value seen depends on which type
             /// name the static field is read through.
             /// </summary>
             public new static string ScaleTip = "1、对设置项无要求，选秤即可" + "\r\n" +
                                        "注意：打印使用驱动打印，选择打印类型即可";

        public DiGiRM5800_Drive()
        {
        }
        /// <summary>
        /// Entries go in through Add, so if ControlParams already holds any of these keys an
        /// ArgumentException is thrown; pass a dictionary without them.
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

            // The manual refresh button is hidden because readings arrive through polling at the
            // Interval below.
            ControlParams.Add("btnRefWeight", "false");     //刷新
            ControlParams.Add("SendZero", "true");          //置零
            ControlParams.Add("SendTare", "true");          //去皮
            ControlParams.Add("CleanTare", "true");         //清皮

            // The interval is stored as the string "100", so the reader must parse it as
            // milliseconds.
            ControlParams.Add("Interval", "100");         //连续获取数据间隔(毫秒)
        }

        /// <summary>
        /// Buffer layout: byte 0 holds flag bits (0x01 stable, 0x02 zero, 0x04 tare present), bytes
        /// 1-7 the net weight as text, and bytes 9-15 the tare as text. A return value other than
        /// 240 leaves everything at zero or false.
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
            // The dictionary is created before the try block, so the out parameter is assigned
            // even if the library call throws.
            dictParams = new Dictionary<string, string>();

            int ret = 0;
            // A fresh buffer on every call means bytes from an earlier read can never leak into
            // this one.
            byte[] res = new byte[32];
            string msg = string.Empty;
            try
            {
                ret = read_standard(res); 
                // This is always true for the 32-byte buffer; success depends only on ret.
                if (res.Length >= 18)
                {
                    
                    if (ret == 240) //取值成功
                    {
                        msg += @"成功--";
                        #region 测量结果数据转换并返回

                        msg += "\n State：";
                        // Example: a flag byte of 0x05 sets bits 0x01 and 0x04, giving stable, not
                        // at zero, tare present.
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

                        // Encoding.Default is the system ANSI code page on .NET Framework, so
                        // these slices are decoded the same way the library wrote them.
                        msg += "\n Net_weight：" + Encoding.Default.GetString(res, 1, 7);
                        msg += "\n FixSeparator：" + Encoding.Default.GetString(res, 8, 1);
                        msg += "\n Tare_weight：" + Encoding.Default.GetString(res, 9, 7);
                        // Parsing uses the current culture; if the text fails to parse, the
                        // weights stay 0 and only a log line records it.
                        weight = Convert.ToDecimal(Encoding.Default.GetString(res, 1, 7));
                        // Convert.ToDecimal accepts leading and trailing spaces, so a field such
                        // as "  1.250" parses to 1.250.
                        tareWeight = Convert.ToDecimal(Encoding.Default.GetString(res, 9, 7));
                        #endregion
                    }
                    else
                        msg += "失败";
                }
            }
            catch (Exception oError)
            {
                // The state text built so far is replaced, so the log shows only the exception
                // message and the raw bytes.
                msg = "异常:" + oError.Message.ToString();
                // With a 32-byte buffer this logs 31 raw bytes, flag byte included, after the
                // message.
                string showMsg = "GetWeightFromScale 返回取重完整数据：" + msg + Encoding.Default.GetString(res, 0, res.Length - 1);
                Log.WriteLog("DiGiRM5800", showMsg, null);
            }

            // WeightOut follows the latest read, so it becomes 0 whenever a read fails.
            WeightOut = weight;
            // bool.ToString yields "True" or "False", so consumers must compare those exact
            // strings.
            dictParams.Add("IsStable", IsStable.ToString());
            dictParams.Add("IsZero", IsZero.ToString());
            dictParams.Add("IsSuttle", IsSuttle.ToString());
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());
            // decimal.ToString keeps the parsed scale, so 1.250 is reported as "1.250", not
            // "1.25".
            dictParams.Add("Weight", weight.ToString());
            dictParams.Add("TareWeight", tareWeight.ToString());
            dictParams.Add("ErrorMessage", MessageOut);
        }

        public override void SendZero()
        {
            try
            {
                int ret = send_zero(); //置零
                // A failed zero is only logged; the caller receives no return value or exception
                // to react to.
                if (ret != 240)
                    Log.WriteLog("DiGiRM5800", "SendZero 返回清零状态：" + "失败", null);
            }
            catch (Exception ee)
            {
                // Besides errors inside the library, this also catches DllNotFoundException or
                // EntryPointNotFoundException when RM5800PC.dll cannot be loaded.
                Log.WriteLog("DiGiRM5800", "SendZero ：" + ee.ToString(), null);
            }
        }
        public override void SendTare(string rbuf)
        {
            try
            {
                int ret = send_tare(rbuf); //去皮
                // Whatever rbuf the caller supplies is passed through unchanged; no validation
                // happens here.
                if (ret != 240)
                    Log.WriteLog("DiGiRM5800", "SendTare 返回去皮状态：" + "失败", null);
            }
            catch (Exception ee)
            {
                Log.WriteLog("DiGiRM5800", "SendTare ：" + ee.ToString(), null);
            }
        }
        /// <summary>
        /// Calls send_tare with the given value; no separate clear-tare call is used.
        /// </summary>
        public override void CleanTare(string rbuf)
        {
            try
            {
                int ret = send_tare(rbuf); //清皮
                // The return code is checked the same way as in SendTare, so only the log tag
                // tells the two operations apart.
                if (ret != 240)
                    Log.WriteLog("DiGiRM5800", "CleanTare 返回清皮状态：" + "失败", null);
            }
            catch (Exception ee)
            {
                Log.WriteLog("DiGiRM5800", "CleanTare ：" + ee.ToString(), null);
            }
        }

        public override void OpenCashDrawer()
{
            try
            {
                // A nonzero result other than 240 is logged and otherwise ignored; the drawer
                // state is not read back.
                int ret = OpenCashDrawerEx(); //打开钱箱
                if (ret != 240)
                    Log.WriteLog("DiGiRM5800", "OpenCashDrawer 返回钱箱状态：" + "失败", null);
            }
            catch (Exception ee)
            {
                Log.WriteLog("DiGiRM5800", "OpenCashDrawer ：" + ee.ToString(), null);
            }
        }

    }
}
