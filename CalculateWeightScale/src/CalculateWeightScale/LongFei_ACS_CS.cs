/*
 * Drives a PC scale, with its printer and cash drawer, through native functions imported from
 * lf_pos_dll.dll, and treats a return of 240 as success. Open and Close only toggle IsOpened, so
 * every weighing, zero, tare and drawer call goes straight to the DLL. GetScaleReturnParams calls
 * read_standard and decodes the 32-byte reply into the instance's stable, zero and tare flags and
 * its net and tare weights. It then returns all of them as strings under a fixed set of dictionary
 * keys. Print reads an XML layout file and passes each row to PrintText, then starts and closes
 * the print job.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using System.Xml;
using BarcodeLib; 
namespace CalculateWeightScale
{
    /// <summary>
    /// 称的类实现
    /// </summary>
    public class LongFei_ACS_CS : CalulateWeight
    {
        /// <summary>
        /// 电子称ComName设备描述
        /// </summary>
        public static string ScaleNameType = "龙飞-ACS-CS-PC秤*LongFei_ACS_CS";
        /// <summary>
        /// 电子称提示信息
        /// </summary>
        public static string ScaleTip = @"1、对设置项无要求，选秤即可";

        /// <summary>
        /// Native entry points. Each wrapper below that checks a result compares it with 240, the
        /// only value this class accepts as success.
        /// </summary>
        [DllImport("lf_pos_dll.dll")]
        public static extern int lf_init(int port, long baud);
        [DllImport("lf_pos_dll.dll")]
        public static extern int lf_exit(int icdev);
        [DllImport("lf_pos_dll.dll")]
        public static extern int send_zero();
        [DllImport("lf_pos_dll.dll")]
        public static extern int send_tare(string rbuf);
        [DllImport("lf_pos_dll.dll")]
        public static extern int clear_tare(string rbuf);
        [DllImport("lf_pos_dll.dll")]
        public static extern int read_standard(byte[] str);
        [DllImport("lf_pos_dll.dll")]
        public static extern int OpenCashDrawerEx();

        #region ACS打印
        /// <summary>
        /// Print calls BeginPrint only after every row has gone through PrintText, and calls
        /// ClosePrinterEx right after it.
        /// </summary>
        [DllImport("lf_pos_dll.dll")]
        public static extern int BeginPrint();
        /// <summary>
        /// 打印文本
        /// </summary>
        /// <param name="str"></param>
        /// <param name="FontSize">8*8</param>
        [DllImport("lf_pos_dll.dll", CharSet = CharSet.Ansi)]
        public static extern int PrintText(String str, int FontSize);
        [DllImport("lf_pos_dll.dll")]
        public static extern int ClosePrinterEx();
        #endregion
        /// <summary>
        /// Holds the code from the latest read_standard call. Only 240 makes GetScaleReturnParams
        /// parse the reply buffer.
        /// </summary>
        public int returnValues;

        /// <summary>
        /// Every instance starts with IsPCPrint set to true before any other member runs.
        /// </summary>
        public LongFei_ACS_CS()
        {
            this.IsPCPrint = true;

        }

        /// <summary>
        /// 初始化打开
        /// </summary>
        public override void Open()
        {
            // Opening only sets IsOpened and makes no DLL call, so a failure is not possible here
            // in practice.
            try
            {                
                if (!this.IsOpened)
                {
                    this.IsOpened = true;
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("LongFei_ACS_CS打开Open：" + ex.Message, "");
            }
        }

        /// <summary>
        /// 关闭
        /// </summary>
        public override void Close()
        {
            // Closing only clears IsOpened and does not touch the device.
            try
            {
                if (this.IsOpened)
                {
                    this.IsOpened = false;
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("LongFei_ACS_CS关闭Close：" + ex.Message, "");
            }
        }

        /// <summary>
        /// 从电子称取数据，并返回可用数据（稳定，清零，去皮，过载，欠载）
        /// </summary>
        /// <returns>字典类型(稳定，清零，去皮，过载，欠载)</returns>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            // Reply layout as parsed below: byte 0 holds status bits, bytes 1 to 7 the net weight
            // as text, byte 8 a separator, and bytes 9 to 15 the tare weight as text.
            dictParams = new Dictionary<string, string>();
            byte[] s = new byte[32];
            string returnStr = string.Empty;
            try
            {
                // read_standard fills the 32-byte buffer; the reply is used only when the call
                // returns 240 (0xF0). Any other code leaves the previous weight and tare in place,
                // clears the stable flag and sets the error message.
                returnValues = read_standard(s);
                if (s.Length >= 18)
                {
                    //状态 总是0xF0
                    if (returnValues == 240)
                    {
                        MessageOut = string.Empty;
                        returnStr = "成功--";
                        returnStr += "\n State：";
                        //稳定字节1 bit0
                        bool bIsStable = (s[0] & 1) == 1;
                        // Example: a status byte of 0x05 has bits 0 and 2 set, which gives stable,
                        // not at zero and tare present.
                        if (bIsStable)
                        {
                            this.IsStable = true;
                            returnStr += "稳定";
                        }
                        else
                        {
                            this.IsStable = false;
                            returnStr += "动态";
                        }
                        //零位 字节1 bit1
                        bool bIsZero = (s[0] & 2) == 2;
                        if (bIsZero)
                        {
                            this.IsZero = true;
                            returnStr += "零位";
                        }
                        else
                        {
                            this.IsZero = false;
                            returnStr += "非零位";
                        }
                        //皮重 字节1 bit2
                        bool bIsSuttle = (s[0] & 4) == 4;
                        if (bIsSuttle)
                        {
                            this.IsSuttle = true;
                            returnStr += "有皮重";
                        }
                        else
                        {
                            this.IsSuttle = false;
                            returnStr += "无皮重";
                        }
                        returnStr += "\n Net_weight：" + Encoding.Default.GetString(s, 1, 7);
                        returnStr += "\n FixSeparator：" + Encoding.Default.GetString(s, 8, 1);
                        returnStr += "\n Tare_weight：" + Encoding.Default.GetString(s, 9, 7);
                        //净重 字节2~8
                        string soutWeight = Encoding.Default.GetString(s, 1, 7);
                        // Convert.ToDecimal uses the current culture and accepts the spaces a
                        // padded field carries, so " 01.250" gives 1.250. A non-numeric field
                        // throws into the catch. If the net field fails, weightOut and tareWeight
                        // keep their previous values; if only the tare field fails, weightOut is
                        // already updated.
                        decimal weight = System.Convert.ToDecimal(soutWeight);
                        this.weightOut = weight;
                        //皮重 字节10~16
                        string tareWeight = Encoding.Default.GetString(s, 9, 7);
                        decimal tareweight = Convert.ToDecimal(tareWeight);
                        this.tareWeight = tareweight;
                    }
                    else
                    {
                        returnStr = "失败";
                        this.IsStable = false;
                        MessageOut = returnStr;
                    }
                }
            }
            catch (Exception ex)
            {
                // On an exception, IsStable is cleared and the message goes to MessageOut. The log
                // then adds the reply as text, bytes 0 to 30, which is every byte but the last.
                returnStr = "异常:" + ex.Message.ToString();
                this.IsStable = false;
                MessageOut = returnStr;
                //回传实际取重读值
                string str = "GetWeightFromScale 返回取重完整数据：" + returnStr + Encoding.Default.GetString(s, 0, s.Length - 1);
                Log.WriteLog("LongFei", str);
            }
            // This runs on every path, so after a failed read WeightOut repeats the previous
            // weightOut.
            WeightOut = weightOut;

            // The dictionary always gets these eight keys. This class never assigns IsOverLoad or
            // IsBelowLoad, so they report whatever the instance already holds. Weight and tare use
            // f3, so 1.5 is written as "1.500".
            dictParams.Add("IsStable", this.IsStable.ToString());
            dictParams.Add("IsZero", this.IsZero.ToString());
            dictParams.Add("IsSuttle", this.IsSuttle.ToString());
            dictParams.Add("IsOverLoad", this.IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", this.IsBelowLoad.ToString());
            dictParams.Add("Weight", weightOut.ToString("f3"));
            dictParams.Add("TareWeight", this.tareWeight.ToString("f3"));
            dictParams.Add("ErrorMessage", MessageOut);
        }

        /// <summary>
        /// 电子秤清零
        /// </summary>
        public override void SendZero()
        {
            // A non-240 result and an exception are both only logged; neither reaches the caller.
            try
            {
                if (send_zero() != 240)
                {
                    Log.WriteLog("LongFei_ACS_CS清零SendZero：返回清零状态：失败", "");
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("LongFei_ACS_CS清零SendZero：" + ex.ToString(), "");
            }
        }

        /// <summary>
        /// 电子秤去皮
        /// </summary>
        public override void SendTare(string rbuf)
        {
            // rbuf goes to send_tare unchanged. As with SendZero, a failure is only logged.
            try
            {
                if (send_tare(rbuf) != 240)
                {
                    Log.WriteLog("LongFei_ACS_CS去皮SendTare：返回去皮状态：失败", "");
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("LongFei_ACS_CS去皮SendTare：" + ex.ToString(), "");
            }
        }

        /// <summary>
        /// 电子秤清理皮重
        /// </summary>
        public override void CleanTare(string rbuf)
        {
            // Same pattern as SendTare, using clear_tare.
            try
            {
                if (clear_tare(rbuf) != 240)
                {
                    Log.WriteLog("LongFei_ACS_CS清皮CleanTare：返回清皮状态：失败", "");
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("LongFei_ACS_CS清皮CleanTare：" + ex.ToString(), "");
            }
        }

        /// <summary>
        /// printParams must hold charWidth, panelWidth and PrintXmlName. A missing key, a
        /// non-numeric width or an unreadable file throws, and nothing in this method catches it.
        /// </summary>
        public override void Print(Dictionary<string, string> printParams)
        {
            int charWidth = Int32.Parse(printParams["charWidth"].ToString());
            int panelWidth = Int32.Parse(printParams["panelWidth"].ToString());
            string PrintXmlName = printParams["PrintXmlName"].ToString();
            XmlDocument xml = new XmlDocument();
            // With XmlResolver set to null, loading does not fetch external DTDs or entities
            // referenced by the layout file.
            xml.XmlResolver = null;
            xml.Load(PrintXmlName);
            XmlElement root = xml.DocumentElement;
            //打印内容
            XmlNodeList itemNodeList = root.GetElementsByTagName("ele");
            // Each ele element is one output row, and its row attribute picks the action.
            foreach (XmlNode itemNode in itemNodeList)
            {
                string action = ((XmlElement)itemNode).GetAttribute("row");
                string eleValue = ((XmlElement)itemNode).InnerText;
                // A QRCodeFile row prints nothing here: a blank one is skipped, and a non-blank
                // one passes through the chain without output.
                if (action == "QRCodeFile")
                {
                    if (string.IsNullOrWhiteSpace(((XmlElement)itemNode).InnerText))
                    {
                        continue;
                    }
                }
                else if (action == "br")
                {
                    // A br row prints two lines of charWidth spaces at size 8. With charWidth 32,
                    // that is two runs of 32 spaces.
                    PrintText(new string(' ', charWidth), 8);
                    PrintText(new string(' ', charWidth), 8);
                }
                else
                {           //文本
                    // Any other row prints its text at size 24, followed by a CRLF at size 8.
                    PrintText(eleValue, 24);
                    PrintText("\r\n", 8);
                }
            }
            BeginPrint();
            ClosePrinterEx();
        }

        /// <summary>
        /// 打开电子钱箱
        /// </summary>
        public override void OpenCashDrawer()
        {
            try
            {
                // The drawer follows the same 240 rule, and a failure is only logged.
                if (OpenCashDrawerEx() != 240)
                {
                    Log.WriteLog("LongFei_ACS_CS打开钱箱OpenCashDrawer:返回钱箱状态：失败", "");
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("LongFei_ACS_CS打开钱箱OpenCashDrawer:" + ex.ToString(), "");
            }
        }
    }
}
