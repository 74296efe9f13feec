/*
 * Drives a scale through native functions in ShiTiaoPS.dll and prints receipts on a separate
 * serial port. Open and Close call the library's openport and closeport and track the result in
 * IsOpened. GetScaleReturnParams calls read_standard_C and maps its status code to flags, and
 * SendZero, SendTare and CleanTare forward to the native zero and tare calls. Printing is
 * independent: OpenPrinterInit opens COM4 into SerialPortCurrentInstance, Print writes an XML
 * layout to that port element by element, and ClosePrinter closes it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO.Ports;
using System.Xml;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace ZenveVia
{
    public class SHITiao_i_PS : CalulateWeight
    {
        public static new string ScaleNameType = "石田-i-PS-PC秤*SHITiao_i_PS";
        public static new string ScaleTip = "1、对设置项无要求，选秤即可,默认的取重为：COM2\r\n注意：打印使用指令打印，选择COM4";

        /// <summary>
        /// Each import uses stdcall with ANSI strings. read_standard_C fills the raw weight and
        /// tare through its ref arguments and returns a status code, which GetScaleReturnParams
        /// interprets.
        /// </summary>
        [DllImport("ShiTiaoPS.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int read_standard_C(ref int Pweight, ref int Ptare);

        [DllImport("ShiTiaoPS.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int openport();

        [DllImport("ShiTiaoPS.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern void closeport();


        [DllImport("ShiTiaoPS.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int setzero();
        [DllImport("ShiTiaoPS.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int settare();
        [DllImport("ShiTiaoPS.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int start_adcheck();

        public int returnValues = 0;
        public SHITiao_i_PS()
        {

        }

        /// <summary>
        /// Dictionary.Add throws if a key is already present, so the dictionary passed in must not
        /// already hold any of these keys.
        /// </summary>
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
                // A return of 1 from openport is the only success. Any other value leaves IsOpened
                // false, so the next Open call tries again.
                if (!IsOpened)
                {
                    IsOpened = openport() == 1 ? true : false;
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
                if (IsOpened)
                {
                    closeport();
                    IsOpened = false;
                }

            }
            catch (Exception e)
            {
                Log.WriteLog("\n请求关闭端口过程出错。\n错误原因：" + e.Message, "");
            }

        }
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            // These locals share names with members, so the flags computed below stay local and
            // only WeightOut is written back to the object.
            decimal tareWeight = 0;
            decimal weight = 0;
            bool IsStable = false;
            bool IsZero = false;
            bool IsSuttle = false;
            bool IsError = false;
            bool IsOverLoad = false;
            bool IsBelowLoad = false;
            string MessageOut = string.Empty;
            int weight_out = 0;
            int tare_out = 0;
            int error_out = 0;

            dictParams = new Dictionary<string, string>();
            byte[] buffer = new byte[32];
            string msg = string.Empty;
            string ll = string.Empty;
            try
            {
                error_out = read_standard_C(ref weight_out, ref tare_out);
                // The raw integer is in thousandths: 1250 becomes 1.25, and the "f3" format below
                // reports it as "1.250".
                weight = Convert.ToDecimal(weight_out * 0.001);

                // These six status codes flip the sign, so a raw 1250 with code 116 gives -1.25.
                if (error_out == 116 || error_out == 117 || error_out == 100 || error_out == 101 || error_out == 102 || error_out == 103)
                {
                    weight = Convert.ToDecimal(weight_out * -0.001);
                }

                // Codes 117 and 101 are in both this list and the sign list, so a negative weight
                // can still be reported stable.
                if (error_out == 65 || error_out == 81 || error_out == 97 || error_out == 117 || error_out == 101)
                {
                    IsStable = true;
                }
                else IsStable = false;

                // Zero needs both a code of 81 or 97 and a raw weight of exactly 0. A zero weight
                // under any other code stays not zero.
                if ((error_out == 81 || error_out == 97) && weight_out == 0)
                {
                    IsZero = true;
                }
                else IsZero = false;

                IsSuttle = false;
                IsBelowLoad = (error_out == 70 || error_out == 71) ? true : false;
                IsOverLoad = (error_out == 312) ? true : false;
            }
            catch (Exception ex)
            {
                // On failure the flags keep their false defaults and the weight keeps whatever was
                // set before the throw. msg is not added to the output.
                msg = "异常:" + ex.Message.ToString();
                Log.WriteLog("SHITiao_i_PS", weight_out.ToString() + "zhong:" + weight.ToString() + "isOpen:" + IsOpened.ToString());
            }


            WeightOut = Convert.ToDecimal(weight);
            dictParams.Add("IsStable", IsStable.ToString());
            dictParams.Add("IsZero", IsZero.ToString());
            dictParams.Add("IsSuttle", IsSuttle.ToString());

            dictParams.Add("IsOverLoad", IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());

            dictParams.Add("Weight", weight.ToString("f3"));

            // The tareWeight local stays 0, so TareWeight always reads "0.000"; tare_out is not
            // used. ErrorMessage below reads the member MessageOut, not the empty local of that
            // name.
            dictParams.Add("TareWeight", tareWeight.ToString("f3"));
            dictParams.Add("ErrorMessage", this.MessageOut);
        }

        public override void SendZero()
        {
            int ret = 0;
            try
            {

                ret = setzero();
                // A nonzero return is logged as failure; zero counts as success and nothing is
                // logged.
                if (ret != 0)
                {
                    Log.WriteLog("SHITiao_i_PS", "SendZero 返回清零状态：失败");
                }
            }
            catch (Exception e)
            {
                Log.WriteLog("SHITiao_i_PS", "SendZero ：" + e.ToString());
            }
        }

        public override void SendTare(string rbuf)
        {
            int ret = 0;
            try
            {

                // rbuf is not used; only the native settare call is made.
                ret = settare();
                if (ret != 0)
                {
                    Log.WriteLog("SHITiao_i_PS", "SendTare 返回去皮状态：失败");
                }
            }
            catch (Exception e)
            {
                Log.WriteLog("SHITiao_i_PS", "SendTare ：" + e.ToString());
            }
        }

        public override void CleanTare(string rbuf)
        {
            int ret = 0;
            try
            {

                // Issues the same settare call as SendTare, with rbuf likewise unused.
                ret = settare();
                if (ret != 0)
                {
                    Log.WriteLog("SHITiao_i_PS", "CleanTare 返回清皮状态：失败");
                }
            }
            catch (Exception e)
            {
                Log.WriteLog("SHITiao_i_PS", "CleanTare ：" + e.ToString());
            }
        }
        public override void OpenPrinterInit()
        {
            try
            {

                // Each call builds a new port object for COM4 at 115200 baud, 8 data bits, no
                // parity and one stop bit, and stores it in SerialPortCurrentInstance.
                SerialPortCurrentInstance = new System.IO.Ports.SerialPort("COM4", 115200, System.IO.Ports.Parity.None, 8, System.IO.Ports.StopBits.One);

                if (!SerialPortCurrentInstance.IsOpen)
                {
                    SerialPortCurrentInstance.Open();
                }
                // The second IsOpen check logs a port that still failed to open. If Open itself
                // throws, for example because the port is in use, the catch logs it instead.
                if (!SerialPortCurrentInstance.IsOpen)
                {
                    Log.WriteLog("SHITiao_i_PS", "OpenPrinterInit 返回打印状态：失败");
                }
            }
            catch (Exception e)
            {
                Log.WriteLog("SHITiao_i_PS", "OpenPrinterInit ：" + e.ToString());
            }
        }

        public override void ClosePrinter()
        {
            try
            {
                if (SerialPortCurrentInstance.IsOpen)
                {
                    SerialPortCurrentInstance.Close();
                }
            }
            catch (Exception e)
            {
                Log.WriteLog("SHITiao_i_PS", "ClosePrinter ：" + e.ToString());
            }
        }

        public override void Print(Dictionary<string, string> printParams)
        {
            byte[] hzkbuf;
            // Nothing in Print catches exceptions, so a missing key, a non-numeric width, an
            // unreadable XML file or a closed port propagates to the caller.
            int charWidth = int.Parse(printParams["charWidth"].ToString());
            int panelWidth = int.Parse(printParams["panelWidth"].ToString());
            string printXmlName = printParams["PrintXmlName"].ToString();
            XmlDocument doc = new XmlDocument();
            // A null XmlResolver stops Load from fetching external resources that the file refers
            // to.
            doc.XmlResolver = null;
            doc.Load(printXmlName);
            XmlElement root = doc.DocumentElement;

            // Each ele element is written in document order according to its row attribute.
            // QRCodeFile writes nothing, br writes a bare line break, and any other value writes
            // the element's text followed by a line break.
            XmlNodeList domains = root.GetElementsByTagName("ele");
            foreach (XmlNode x in domains)
            {
                string rtype = ((XmlElement)x).GetAttribute("row");

                string content = ((XmlElement)x).InnerText;
                if (rtype == "QRCodeFile")
                {
                    string strCodeFile = ((XmlElement)x).InnerText;

                    if (!string.IsNullOrWhiteSpace(strCodeFile))
                    {
                    }
                }
                else if (rtype == "br")
                {
                    SerialPortCurrentInstance.Write("\r\n");
                }
                else
                {
                    // The text is encoded with Encoding.Default, the platform's default encoding,
                    // and written as raw bytes.
                    hzkbuf = System.Text.Encoding.Default.GetBytes(content);
                    SerialPortCurrentInstance.Write(hzkbuf, 0, hzkbuf.Length);
                    SerialPortCurrentInstance.Write("\r\n");
                }
            }

            // The three-byte sequence is sent once after all elements, and only when Print_Cut is
            // the string "1".
            if (Print_Cut == "1")
            {
                byte[] r = new byte[] { 0x1D, 0x56, 0x01 };
                SerialPortCurrentInstance.Write(r, 0, r.Length);
            }
        }
    }
}
