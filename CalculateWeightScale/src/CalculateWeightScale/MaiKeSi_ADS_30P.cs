/*
 * Drives a PC scale through an SdlSerialPort reader for weighing, and uses a separate
 * System.IO.Ports SerialPort for its receipt printer. Open creates a new SdlSP and opens it on
 * PortName at BaudRate. It then issues one Read2 followed by StartRead, and opens the printer port
 * unless Print_Port names a USB or TCP connection. GetScaleReturnParams copies the status flags
 * and weight from the reader's properties onto the instance and returns them as dictionary
 * strings. Zero, tare and cash-drawer commands go through the same reader. Print writes an XML
 * layout to the printer port one line at a time.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Xml; 
using SdlSerialPort;
namespace CalculateWeightScale
{
    /// <summary>
    /// 称的类实现
    /// </summary>
    public class MaiKeSi_ADS_30P : CalulateWeight
    {
        /// <summary>
        /// 电子称ComName设备描述
        /// </summary>
        public static string ScaleNameType = "耐克斯-ADS-30P-PC秤*MaiKeSi_ADS_30P";
        /// <summary>
        /// 电子称提示信息
        /// </summary>
        public static string ScaleTip = @"1、端口默认为COM2，可根据情况自行选择
2、波特率：4800
3、数据位：8位
4、停止位：1个
5、奇偶校验：无
注意：打印使用串口打印方式，默认端口为COM3";
        /// <summary>
        /// Printer port. It stays null when Print_Port contains USB or TCP, because Open returns
        /// before creating it.
        /// </summary>
        public SerialPort Prinslp;
        /// <summary>
        /// Scale reader. Each Open call assigns a fresh SdlSP here.
        /// </summary>
        public ISdlinterface sdlinft;
        public MaiKeSi_ADS_30P()
        {
            this.IsPCPrint = true;//PC秤
        }
        /// <summary>
        /// 初始化打开
        /// </summary>
        public override void Open()
        {
            try
            {
                sdlinft = new SdlSP();
                if (sdlinft.IsOpen)
                {
                    sdlinft.Close();
                }
                sdlinft.Open(this.PortName, this.BaudRate);
                if (sdlinft.IsOpen)
                {
                    // Right after the port opens, one Read2 call comes first and then StartRead.
                    // SendZero and SendTare also call StartRead again after their commands.
                    ushort data2 = 0x0000;
                    ushort retByte = sdlinft.Read2(ref data2);
                    sdlinft.StartRead();
                }

                if (Prinslp == null)
                {
                    // Contains is case-sensitive, so only upper-case USB or TCP ends Open here.
                    // Any other value is opened as a serial port at Print_Communicate baud with no
                    // parity, 8 data bits and one stop bit. The port is created once and reused on
                    // later Open calls.
                    if (Print_Port.Contains("USB") || Print_Port.Contains("TCP"))
                    {
                        return;
                    }
                    Prinslp = new SerialPort(Print_Port, Print_Communicate, Parity.None, 8, StopBits.One);
                }
                if (!Prinslp.IsOpen)
                {
                    Prinslp.Open();
                }

            }
            catch (Exception ex)
            {
                Log.WriteLog("\n请求打开端口过程出错。\n错误原因：" + ex.Message + @"sdlinft.isopen:" + sdlinft.IsOpen.ToString(), "");
            }

        }

        /// <summary>
        /// 关闭
        /// </summary>
        public override void Close()
        {
            try
            {
                // The reader is closed before the printer port. If closing the reader throws, the
                // printer port is not reached, and the error is only logged.
                if (sdlinft.IsOpen)
                {
                    sdlinft.Close();
                }
                if (Prinslp.IsOpen)
                {
                    Prinslp.Close();
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("\n请求关闭端口过程出错。\n错误原因：" + ex.Message, "");
            }
        }

        /// <summary>
        /// 参数设置
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, string> defaultArguments()
        {
            // These defaults match ScaleTip, with OddEven 0 standing for no parity.
            return new Dictionary<string, string> { { "WeighPort", "COM2" }, { "BaudRate", "4800" }, { "DataLength", "8" }, { "StopLength", "1" }, { "OddEven", "0" } };
        }

        /// <summary>
        /// 从电子称取数据，并返回可用数据（稳定，清零，去皮，过载，欠载）
        /// </summary>
        /// <returns>字典类型(稳定，清零，去皮，过载，欠载)</returns>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            dictParams = new Dictionary<string, string>();
            try
            {
                // Both checks write IsZeroWarning back into the reader in turn, so after this
                // method it holds the value set by the Isoverload check.
                if (sdlinft.Isload)
                {
                    this.IsOverLoad = true;
                    sdlinft.IsZeroWarning = true;
                }
                else
                {
                    this.IsOverLoad = false;
                    sdlinft.IsZeroWarning = false;
                }

                if (sdlinft.Isoverload)
                {
                    this.IsBelowLoad = true;
                    sdlinft.IsZeroWarning = true;
                }
                else
                {
                    this.IsBelowLoad = false;
                    sdlinft.IsZeroWarning = false;
                }
                this.IsZero = sdlinft.IsZero;
                this.IsStable = sdlinft.Isstable;
                // Weight comes straight from the reader. IsSuttle and tareWeight are not assigned
                // anywhere in this class.
                this.weightOut = sdlinft.Weight;
            }
            catch (Exception ex)
            {
                // If Open was never called, sdlinft is null and the first access throws. The catch
                // logs it, and the dictionary is still built from the values already held.
                Log.WriteLog("耐克斯", "取重错误。错误原因：\n错误原因："+ex.Message);
            }

            dictParams.Add("IsStable", this.IsStable.ToString());
            dictParams.Add("IsZero", this.IsZero.ToString());
            dictParams.Add("IsSuttle", this.IsSuttle.ToString());
            dictParams.Add("IsOverLoad", this.IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", this.IsBelowLoad.ToString());
            // Weight and tare use default decimal formatting, with no fixed number of decimals.
            dictParams.Add("Weight", weightOut.ToString());
            dictParams.Add("TareWeight", this.tareWeight.ToString());
            dictParams.Add("ErrorMessage", MessageOut);

        }

        public override void OpenCashDrawer()
        {
            try
            {
                // The drawer command goes over the scale reader, so it is sent only while that
                // port is open.
                if (sdlinft.IsOpen)
                {
                    sdlinft.SetOpenBox();
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("耐克斯","OpenCashDrawer ：" + ex.ToString());
            }
        }
        /// <summary>
        /// 电子秤清零
        /// </summary>
        public override void SendZero()
        {
            // Unlike OpenCashDrawer, this has no try/catch, so an exception from the reader
            // reaches the caller. That includes a null sdlinft when Open was never called.
            if (sdlinft.IsOpen)
            {
                sdlinft.SetZero();
                sdlinft.StartRead();
            }
            
 
        }

        /// <summary>
        /// 电子秤去皮
        /// </summary>
        public override void SendTare(string rbuf)
        {

            // Same pattern as SendZero, using SetTare.
            if (sdlinft.IsOpen)
            {
                sdlinft.SetTare();
                sdlinft.StartRead();
            }
        }

        public override  void Print(Dictionary<string, string> printParams)
        {
            try
            {

                // Nothing prints unless the printer port is open. A null Prinslp throws into the
                // catch, which logs it.
                if (Prinslp.IsOpen)
                {
                    int charWidth = Int32.Parse(printParams["charWidth"].ToString());
                    int panelWidth = Int32.Parse(printParams["panelWidth"].ToString());
                    byte[] bPrint;
                    string PrintXmlName = printParams["PrintXmlName"].ToString();
                    XmlDocument xml = new XmlDocument();
                    xml.XmlResolver = null;
                    xml.Load(PrintXmlName);
                    XmlElement root = xml.DocumentElement;
                    //打印内容
                    XmlNodeList itemNodeList = root.GetElementsByTagName("ele");
                    foreach (XmlNode itemNode in itemNodeList)
                    {
                        string row = ((XmlElement)itemNode).GetAttribute("row");
                        string eleValue = ((XmlElement)itemNode).InnerText;
                        // A QRCodeFile row prints nothing: blank ones are skipped and other ones
                        // only write a log entry.
                        if (row == "QRCodeFile")
                        {
                            if (string.IsNullOrWhiteSpace(((XmlElement)itemNode).InnerText))
                            {
                                continue;
                            }
                            Log.WriteLog("6", "");
                        }
                        else if (row == "br")
                        {
                            // A br row writes one CRLF, which gives an empty line.
                            Prinslp.Write("\r\n");
                        }
                        else
                        { //文本
                            // Text is encoded with Encoding.Default and written as raw bytes. This
                            // bypasses the port's own Encoding, which is ASCII unless changed and
                            // would turn non-ASCII characters into '?'.
                            bPrint = Encoding.Default.GetBytes(eleValue);
                            Prinslp.Write(bPrint, 0, bPrint.Length);
                            Prinslp.Write("\r\n");
                        }
                    }
                    Prinslp.Write("\r\n\r\n");//最少有三个换行符。电脑秤的位置才会是打印单判断的位置

                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("耐克斯","print 打印错误 ：" + ex.ToString());
            }
        }
    }
}
