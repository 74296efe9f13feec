/*
 * Drives a serial PC scale. Open sets up the port and sends two start commands, and SendZero,
 * SendTare and CleanTare each send one command code. GetScaleReturnParams reads whatever bytes are
 * waiting, passes them to GetWeight and returns the decoded flags and weights as strings. Every
 * command goes out through SendCommandToADM as an ASCII frame that starts with 0x01 and ends with
 * 0x04, and replies use the same framing; they are gathered in m_queBuf across reads because a
 * frame can arrive split. Tare is tracked locally in tareWeight, which SendTare and CleanTare set
 * and GetWeight reads to derive IsSuttle, while Print writes an XML-defined ticket to its own
 * port, COM2.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CalculateWeightScale;
using System.IO.Ports;
using System.Collections;
using BarcodeLib;
using System.Linq;
using System.Xml;

namespace ZenveVia
{
    public class Hisense_CL5000B : CalculateWeightScale.CalulateWeight
    {
        /// <summary>
        /// Two parts joined by an asterisk; the part after it is this class's name.
        /// </summary>
        public static string ScaleNameType = "海信-CL5000B-PC秤*Hisense_CL5000B";
        /// <summary>
        /// The tip names COM1 as the default port and warns that COM2 is the print port, which
        /// Print opens itself on every call.
        /// </summary>
        public static string ScaleTip = "1、端口默认为COM1\r\n注意：打印端口为COM2，请勿占用。";

        /// <summary>
        /// Holds received bytes between GetWeight calls, so a frame split over two serial reads is
        /// joined before parsing; it is cleared each time a frame that starts with 0x01 completes.
        /// </summary>
        private Queue<byte> m_queBuf = new Queue<byte>();

        /// <summary>
        /// Open below passes 57600 to the port directly, so the BaudRate setting does not change
        /// the speed.
        /// </summary>
        public static Dictionary<string, string> defaultArguments()
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            result.Add("WeighPort", "COM1");
            result.Add("BaudRate", "57600");
            result.Add("DataLength", "8");
            result.Add("StopLength", "1");
            result.Add("OddEven", "0");
            return result;
        }
        #region 代码通用
        public Hisense_CL5000B()
            : base()
        {
            IsPCPrint = true;
        }
        /// <summary>
        /// Writes raw bytes only while IsOpened is true; a write failure is logged and swallowed,
        /// so the caller sees no error.
        /// </summary>
        public override void SendDataToScale(byte[] buffer)
        {
            try
            {
                if (IsOpened)
                {
                    this.SerialPortCurrentInstance.Write(buffer, 0, buffer.Length);
                }

            }
            catch
            {
                Log.WriteLog("海信-CL9000-PC秤发送命令状态：", "命令发送失败" + (buffer == null ? null : buffer.ToString()));
            }
        }

        public override void Open()
        {
            try
            {
                //初始化串口基本信息
                if (this.SerialPortCurrentInstance == null || !this.SerialPortCurrentInstance.IsOpen)
                {
                    // A fresh port is built whenever the current one is null or closed, with the
                    // baud rate fixed at 57600 instead of this.BaudRate.
                    this.SerialPortCurrentInstance = new SerialPort(this.PortName, 57600, this.MyParity, this.DataBits, this.StopBits);
                }

                if (!IsOpened || !SerialPortCurrentInstance.IsOpen)
                {
                    this.SerialPortCurrentInstance.Open();
                    IsOpened = this.SerialPortCurrentInstance.IsOpen;

                    // Codes 10 and 96 go out right after a successful open, framed by
                    // SendCommandToADM as 0x01, "0A", 0x04 and 0x01, "60", 0x04; if either write
                    // throws, the catch logs it and IsOpened stays true.
                    SendCommandToADM(10, 0, false);
                    SendCommandToADM(96, 0, false);
                }


                Log.WriteLog("打开端口,端口状态：" + IsOpened.ToString(), "");
            }
            catch (Exception e1)
            {
                Log.WriteLog("端口打开异常：" + e1.Message.ToString(), "");
            }
        }
        public override void Close()
        {
            try
            {
                if (IsOpened)
                {
                    this.SerialPortCurrentInstance.Close();
                    // IsOpened is copied from the port after Close rather than set to false
                    // directly.
                    IsOpened = this.SerialPortCurrentInstance.IsOpen;
                }
                Log.WriteLog("关闭端口,端口状态：" + IsOpened.ToString(), "");
            }
            catch (Exception e1)
            {
                Log.WriteLog("海信-CL9000-PC秤的关闭串口：", IsOpened.ToString() + "错误" + e1.Message.ToString());
            }
        }
        #endregion

        #region 发送命令

        public override void SendZero()
        {
            Log.WriteLog("海信-CL9000-PC秤：", "清零" + string.Format("\x01" + "{0:X2}" + "\x0004", (byte)101));
            try
            {
                if (IsOpened)
                {
                    // 101 is 0x65, so the frame sent is 0x01, "65", 0x04, the same text the log
                    // line above formats.
                    SendCommandToADM(101, 0, false);
                }
            }
            catch
            {
                Log.WriteLog("海信-CL9000-PC秤的发送清零命令状态：", "命令发送失败" + string.Format("\x01" + "{0:X2}" + "\x0004", (byte)101));
            }
        }

        public override void SendTare(string rbuf)
        {
            Log.WriteLog("海信-CL9000-PC秤：", "去皮" + string.Format("\x01" + "{0:X2}" + "\x0004", (byte)102));
            try
            {
                if (IsOpened)
                {
                    // The tare is taken from the last decoded weight before the command goes out;
                    // GetWeight then reports IsSuttle as true while tareWeight is above zero.
                    tareWeight = WeightOut;
                    SendCommandToADM(102, 0, false);
                }
            }
            catch
            {
                Log.WriteLog("海信-CL9000-PC秤的发送去皮命令状态：", "命令发送失败");
            }

        }

        public override void CleanTare(string rbuf)
        {
            Log.WriteLog("海信-CL9000-PC秤：", "清皮" + string.Format("\x01" + "{0:X2}" + "\x0004", (byte)103));
            try
            {
                if (IsOpened)
                {
                    // Resetting tareWeight to 0 makes the next decoded frame report IsSuttle as
                    // false.
                    tareWeight =0;
                    SendCommandToADM(103, 0, false);
                }
            }
            catch
            {
                Log.WriteLog("海信-CL9000-PC秤的发送清皮命令状态：", "命令发送失败");
            }

        }

        public override void Print(Dictionary<string, string> printParams)
        {
            // Each call opens COM2 itself and closes it at the end, also when the XML load or a
            // write throws; the exception escapes to the caller.
            SerialPort sp = new SerialPort();
            sp.PortName = "COM2";
            sp.BaudRate = 9600;
            sp.Parity = System.IO.Ports.Parity.None;
            sp.DataBits = 8;
            sp.StopBits = System.IO.Ports.StopBits.One;
            sp.Open();
            try
            {
            sp.Encoding = System.Text.Encoding.GetEncoding("GB2312");

            // charWidth sets the length of each run of spaces written for "br" elements and after
            // the last element.
            int charWidth = int.Parse(printParams["charWidth"].ToString());
            int panelWidth = int.Parse(printParams["panelWidth"].ToString());

            string PrintXmlName = printParams["PrintXmlName"].ToString();

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(PrintXmlName);
            XmlElement element = xmlDoc.DocumentElement;

            // Elements named ele are handled in document order at any depth; a missing row
            // attribute reads as empty and falls to the plain-text branch.
            XmlNodeList lists = element.GetElementsByTagName("ele");
            foreach (XmlNode item in lists)
            { 
                XmlElement xe=(XmlElement)item;
                string PrintType = xe.GetAttribute("row");
                string PrintContext=xe.InnerText;

                if (PrintType == "QRCodeFile")
                {
                    string qrCodeFile = xe.InnerText;
                    // QR text is written as it stands with no line break after it, and blank or
                    // whitespace-only content is skipped.
                    if (!string.IsNullOrWhiteSpace(qrCodeFile))
                    {
                        sp.Write(qrCodeFile);
                    }
                }
                else if (PrintType == "br")
                {
                    // "br" writes two runs of charWidth spaces instead of a CRLF, e.g. 64 spaces
                    // when charWidth is 32.
                    sp.Write(new string(' ', charWidth));
                    sp.Write(new string(' ', charWidth));
                }
                else
                {
                    sp.Write(PrintContext);
                    sp.Write("\r\n");
                }
            }

            sp.Write(new string(' ', charWidth));
            sp.Write(new string(' ', charWidth));
            }
            finally
            {
                sp.Close();
            }
        }

        #endregion
        #region 获取反馈
        /// <summary>
        /// Parses reply frames. Each byte is queued, and once the newest byte is 0x04 the queue is
        /// examined: a head byte other than 0x01 is dropped one at a time until 0x01 leads or the
        /// queue empties, and with 0x01 at the head the whole queue becomes one frame. Frames
        /// shorter than 13 bytes, or whose bytes 3–4 are ASCII "32" or "0A", leave all state
        /// unchanged.
        /// </summary>
        private void GetWeight(byte[] arrTemp)
        {
            // Any parse exception is swallowed and ends the foreach, so the input bytes after the
            // failing frame in this read are not queued.
            try
            {
                foreach (var item in arrTemp)
                {
                    m_queBuf.Enqueue(item);
                    // The queue cannot be empty at this check because a byte was just enqueued;
                    // the loop repeats only while dropping leading bytes still leaves 0x04 last.
                    while (m_queBuf.ElementAt<byte>(m_queBuf.Count - 1) == 4)   //如果数据已经包含结束标志0x04
                    {
                        switch (m_queBuf.ElementAt<byte>(0))
                        {
                            case 0x01:  
                                byte[] arrNew = m_queBuf.ToArray();
                                m_queBuf.Clear();

                                if (arrNew.Length < 13) break;
                                if (arrNew[3] == 0x33 && arrNew[4] == 0x32)
                                {
                                    break;
                                }
                                if (arrNew[3] == 0x30 && arrNew[4] == 0x41)
                                {
                                    break;
                                }

                                // Byte 2 is one ASCII hex digit holding the status bits, e.g. '9'
                                // gives 0x09: stable (0x01) and zero (0x08).
                                byte btOne = Convert.ToByte(Encoding.ASCII.GetString(arrNew, 2, 1), 16);
                                string sSign = Encoding.ASCII.GetString(arrNew, 5, 1);

                                // Bytes 5–12 are the signed reading in thousandths, sign included,
                                // e.g. "+0001250" gives 1250 / 1000 = 1.25.
                                WeightOut = Convert.ToDecimal(Encoding.ASCII.GetString(arrNew, 5, 8)) / 1000;
                                // Bit 0x04 is split by the sign: with "+" it sets IsOverLoad, with
                                // "-" it sets IsBelowLoad.
                                IsOverLoad = ((btOne & 0x04) > 0) && (sSign == "+");
                                IsBelowLoad = ((btOne & 0x04) > 0) && (sSign == "-");
                                IsStable = ((btOne & 0x01) > 0);
                                IsZero = ((btOne & 0x08) > 0);
                                IsSuttle = (tareWeight > 0);
                               
                                break;
                            default:
                                this.m_queBuf.Dequeue();
                                break;
                        }

                        // After a frame the queue is empty, which ends the while loop and resumes
                        // with the next input byte.
                        if (this.m_queBuf.Count == 0)
                        {
                            break;
                        }
                    }
                }

            }
            catch (Exception)
            {
            }
        }
        //重置为串口获取值
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            if (!SerialPortCurrentInstance.IsOpen)
            {
                SerialPortCurrentInstance.Open();
                Log.WriteLog("SerialPortCurrentInstance.Open", "false");
            }
            // Only bytes already buffered are read, so one call may bring no frame, a partial
            // frame or several; the flags returned are those of the last complete frame seen so
            // far.
            byte[] arr = new byte[SerialPortCurrentInstance.BytesToRead];
            SerialPortCurrentInstance.Read(arr, 0, arr.Length);
            GetWeight(arr);
            dictParams = new Dictionary<string, string>();
            dictParams.Add("IsStable", IsStable.ToString());
            dictParams.Add("IsZero", IsZero.ToString());
            dictParams.Add("IsSuttle", IsSuttle.ToString());
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());
            // Weight comes from weightOut and, like the tare, is formatted with three decimals,
            // e.g. 1.25 becomes "1.250".
            dictParams.Add("Weight", weightOut.ToString("f3"));
            dictParams.Add("TareWeight", tareWeight.ToString("f3"));
            dictParams.Add("ErrorMessage", MessageOut);
        }

        #endregion
        #region ADM控制
        /// <summary>
        /// Builds an ASCII frame of 0x01, the command as two uppercase hex digits, optionally the
        /// data as six zero-padded decimal digits, then 0x04; e.g. 101 with data 500 gives 0x01,
        /// "65000500", 0x04. Write exceptions are not caught here, so they reach the caller.
        /// </summary>
        private void SendCommandToADM(byte nADCmd, int nSetData, bool nUseData)
        {
            String Command = "";
            if (nUseData)
                Command = string.Format("\x01" + "{0:X2}" + "{1:D6}" + "\x0004", nADCmd, nSetData);
            else
                Command = string.Format("\x01" + "{0:X2}" + "\x0004", nADCmd);

            SerialPortCurrentInstance.Write(Command);
        }
        #endregion
    }
}
