/*
 * Drives a CL5000 scale over one serial port and prints receipts through a second, fixed port.
 * Open creates and opens the weighing port at 57600 baud, then turns off the scale's automatic
 * weight and status uploads. Each GetScaleReturnParams call reads whatever bytes are waiting and
 * passes them to GetWeight. GetWeight assembles frames that run from 0x01 to 0x04 in a byte queue
 * kept across calls and updates the weight and flags. Zero, tare and clear-tare are sent as framed
 * commands built by SendCommandToADM, and the tare value is also tracked locally.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenveVia
{
    /// <summary>
    /// 宝获利CL秤的实现
    /// </summary>
    public class BaoHuoLi_CL5000 : CalulateWeight
    {
        #region 标签系统名称
        /// <summary>
        /// 标签系统名称。
        /// 1. 多个字符串需用*隔开。前台界面显示ScaleTip的信息，而不是ScaleName的具体实际名称。
        /// </summary>
        public static string ScaleNameType = "宝获利-CL5000-PC秤*BaoHuoLi_CL5000";
        public static string ScaleTip = "1、端口默认为COM1\r\n注意：打印端口为COM2，请勿占用。";
        #endregion

        /// <summary>
        /// Sets IsPCPrint; Print opens COM2 itself rather than using the weighing port.
        /// </summary>
        public BaoHuoLi_CL5000()
        {
            this.IsPCPrint = true;
        }

        /// <summary>
        /// 获取默认参数
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, string> defaultArguments()
        {
            // The baud rate here matches Open, which always uses 57600 whatever BaudRate holds;
            // stop length 1 and parity 0 use the codes that ScaleInit maps.
            Dictionary<string, string> arguments = new Dictionary<string, string>();
            arguments.Add("WeighPort", "COM1");
            arguments.Add("BaudRate", "57600");
            arguments.Add("DataLength", "8");
            arguments.Add("StopLength", "1");
            arguments.Add("OddEven", "0");
            return arguments;

        }

        /// <summary>
        /// Holds bytes between calls, so a frame split across two reads is completed on the next
        /// one; only GetWeight uses it.
        /// </summary>
        private Queue<byte> m_queBuf = new Queue<byte>();
        public override void SendDataToScale(byte[] buffer)
        {
            try
            {
                // Nothing is written while IsOpened is false. A write failure is logged with the
                // array's type name rather than its bytes.
                if (IsOpened)
                {
                    SerialPortCurrentInstance.Write(buffer, 0, buffer.Length);
                }
            }
            catch
            {

                Log.WriteLog("宝获利发送命令状态：", "命令发送失败" + buffer);
            }
        }
        public override void Open()
        {
            try
            {
                // A port object is created only when none exists or the current one is closed. The
                // baud rate is fixed at 57600; the other settings come from ScaleInit.
                if (SerialPortCurrentInstance == null || !SerialPortCurrentInstance.IsOpen)
                    SerialPortCurrentInstance = new System.IO.Ports.SerialPort(PortName, 57600, this.MyParity, this.DataBits, this.StopBits);
                // The port is opened when either the flag or the port reports closed, so a stale
                // IsOpened cannot skip the open.
                if (IsOpened==false || SerialPortCurrentInstance.IsOpen==false)
                {
                    SerialPortCurrentInstance.Open();
                    this.IsOpened = SerialPortCurrentInstance.IsOpen;
                    // Both commands go out right after the port opens, before any polling.
                    SendCommandToADM(0x0A, 0, false);//禁止自动上传重量数据
                    SendCommandToADM(0x60, 0, false);//禁止自动上传状态
                }
                Log.WriteLog("打开端口,端口状态：" + this.IsOpened, "");
            }
            catch (Exception X)
            {

                Log.WriteLog("端口打开异常：" + X.Message.ToString(), "");
            }

        }
        public override void Close()
        {
            try
            {
                // Acts only when IsOpened is set, and then refreshes the flag from the port
                // instead of forcing it false.
                if (this.IsOpened)
                {
                    SerialPortCurrentInstance.Close();
                    this.IsOpened = SerialPortCurrentInstance.IsOpen;
                }
                Log.WriteLog("关闭端口,端口状态：" + this.IsOpened, "");
            }
            catch (Exception ex)
            {
                Log.WriteLog("宝获利的关闭串口：", IsOpened + "错误"+ex.Message.ToString());

            }

        }

        public override void SendZero()
        {

            // Logs the same frame text that SendCommandToADM builds for command 0x65, control
            // bytes included.
            Log.WriteLog("宝获利：", "清零" + (string.Format("\x01{0:X2}\x04", 0x65)));
            try
            {
                if (IsOpened)
                {
                    SendCommandToADM(0x65, 0, false);
                }
            }
            catch
            {

                Log.WriteLog("宝获利的发送清零命令状态：", "命令发送失败" + (string.Format("\x01{0:X2}\x04", 0x65)));
            }
        }
        //去皮
        public override void SendTare(string rbuf)
        {
            Log.WriteLog("宝获利：", "去皮" + (string.Format("\x01{0:X2}\x04", 0x66)));
            try
            {
                // The current reading is stored as the tare before the command goes out; GetWeight
                // later sets IsSuttle whenever this value is above 0.
                if (IsOpened)
                {
                    //记录去皮的秤重
                    this.tareWeight = this.WeightOut;
                    SendCommandToADM(0x66, 0, false);
                }
            }
            catch
            {

                Log.WriteLog("宝获利的发送去皮命令状态：", "命令发送失败");
            }
        }
        //清皮
        public override void CleanTare(string rbuf)
        {
            Log.WriteLog("宝获利：", "清皮" + (string.Format("\x01{0:X2}\x04", 0x67)));
            try
            {
                if (IsOpened)
                {
                    // Clearing the local tare makes IsSuttle false on the next parsed frame.
                    this.tareWeight = 0.000M;

                    SendCommandToADM(0x67, 0, false);
                }
            }
            catch
            {

                Log.WriteLog("宝获利的发送清皮命令状态：", "命令发送失败");
            }
        }
        public override void Print(Dictionary<string, string> printParams)
        {
            //第二个串口用于打印
            System.IO.Ports.SerialPort serialPort = new System.IO.Ports.SerialPort();
            // The print port is COM2 at 9600 baud, 8 data bits, no parity and one stop bit,
            // separate from the weighing port. Open sits outside the try, so a failure to open
            // reaches the caller and the finally block does not run.
            serialPort.PortName = "COM2";
            serialPort.BaudRate = 9600;
            serialPort.Parity = System.IO.Ports.Parity.None;
            serialPort.DataBits = 8;
            serialPort.StopBits = System.IO.Ports.StopBits.One;
            serialPort.Open();
            try
            {
            // GB2312 is set so that Chinese text in the template is written in that code page.
            serialPort.Encoding = System.Text.Encoding.GetEncoding("GB2312");
            // printParams must contain charWidth, panelWidth and PrintXmlName, or the dictionary
            // indexer throws.
            int charWidth = int.Parse(printParams["charWidth"].ToString());
            int panelWidth = int.Parse(printParams["panelWidth"].ToString());
            string xmlName = printParams["PrintXmlName"].ToString();
            System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
            // External resolution is switched off while the template file named by PrintXmlName is
            // loaded.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(xmlName);
            System.Xml.XmlElement root = xmlDoc.DocumentElement;
            System.Xml.XmlNodeList employeeNodes = root.GetElementsByTagName("ele");
            foreach (System.Xml.XmlNode node in employeeNodes)
            {
                // Each ele element is handled by its row attribute. QRCodeFile writes its text as
                // it stands, br writes two runs of charWidth spaces, and any other value writes
                // the text followed by CRLF.
                string flag = ((System.Xml.XmlElement)node).GetAttribute("row");
                string row = ((System.Xml.XmlElement)node).InnerText;
                if (flag == "QRCodeFile")
                {
                    string QRCodeFile = ((System.Xml.XmlElement)node).InnerText;
                    if (!string.IsNullOrWhiteSpace(QRCodeFile))
                    {
                        serialPort.Write(QRCodeFile);
                    }
                }
                else if (flag == "br")
                {
                    serialPort.Write(new string(' ', charWidth));
                    serialPort.Write(new string(' ', charWidth));
                }
                else
                {
                    serialPort.Write(row);
                    serialPort.Write("\r\n");
                }
            }

            // Two more runs of charWidth spaces follow the last element, and then the finally
            // block closes the port.
            serialPort.Write(new string(' ', charWidth));
            serialPort.Write(new string(' ', charWidth));
            }
            finally
            {
                serialPort.Close();
            }
        }



        /// <summary>
        /// 解析秤返回的数据，得到重量和状态
        /// </summary>
        /// <param name="arrTemp"></param>
        private void GetWeight(byte[] arrTemp)
        {
            // Any parse or conversion error is swallowed, which leaves the previous weight and
            // flags in place.
            try
            {

                foreach (var Tem in arrTemp)
                {
                    m_queBuf.Enqueue(Tem);
                    // Whenever the queue ends in 0x04, the loop looks at the front. If the front
                    // is 0x01, the whole queue is taken as one frame and cleared. Otherwise the
                    // front byte is dropped and the check repeats until a frame is taken or the
                    // queue is empty.
                    while (m_queBuf.ElementAt(m_queBuf.Count - 1) == 0x04)
                    {
                        if (m_queBuf.ElementAt(0) == 0x01)
                        {
                            byte[] arrHasBuf = m_queBuf.ToArray();
                            m_queBuf.Clear();
                            // Frames shorter than 13 bytes are discarded without changing any
                            // state.
                            if (arrHasBuf.Length >= 13)
                            {
                                bool isSensitivityData = arrHasBuf[3] == 0x33 && arrHasBuf[4] == 0x32;//判断是否感量发送的数据
                                bool isAutoUploadStatus = arrHasBuf[3] == 0x30 && arrHasBuf[4] == 0x41;//判断是否自动上传状态
                                // Only frames of neither flagged kind update the reading; bytes 3
                                // and 4 identify the two kinds that are skipped.
                                if (!isSensitivityData && !isAutoUploadStatus)
                                {
                                    // Byte 2 is one ASCII hex digit of status bits: 0x01 means
                                    // stable, 0x04 means out of range (the sign picks over or
                                    // under), and 0x08 means zero.
                                    var zStatus = Convert.ToByte(System.Text.Encoding.ASCII.GetString(arrHasBuf, 2, 1), 16);//显示器字节表
                                    // Byte 5 holds the sign. The eight characters from byte 5,
                                    // sign included, are parsed as a decimal and divided by 1000,
                                    // so "+0001250" gives 1.25.
                                    var zPlusAndMinus = System.Text.Encoding.ASCII.GetString(arrHasBuf, 5, 1);
                                    //重量
                                    this.WeightOut = Convert.ToDecimal(System.Text.Encoding.ASCII.GetString(arrHasBuf, 5, 8)) / 1000;
                                    this.IsOverLoad = (zStatus & 0x04) > 0 && zPlusAndMinus == "+";
                                    this.IsBelowLoad = (zStatus & 0x04) > 0 && zPlusAndMinus == "-";
                                    this.IsStable = ((zStatus & 0x01) > 0);
                                    this.IsZero = ((zStatus & 0x08) > 0);
                                    // Net is inferred from the locally stored tare, not from the
                                    // frame.
                                    this.IsSuttle = this.tareWeight > 0;
                                }
                            }
                        }
                        else
                        {
                            m_queBuf.Dequeue();
                        }

                        // Leaving once the queue is empty keeps ElementAt from being called with
                        // index -1.
                        if (m_queBuf.Count == 0)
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
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            // Reopens the port if it was closed, without updating IsOpened.
            if (!SerialPortCurrentInstance.IsOpen)
            {
                SerialPortCurrentInstance.Open();
                Log.WriteLog("SerialPortCurrentInstance.Open","false");
            }
            // Reads only the bytes already waiting, so the call does not block. When none are
            // waiting, an empty array reaches GetWeight and the last values are reported again.
            byte[] arrTemp = new byte[SerialPortCurrentInstance.BytesToRead];
            SerialPortCurrentInstance.Read(arrTemp, 0, arrTemp.Length);
           

            GetWeight(arrTemp);
            // This method builds the dictionary itself, so IsCheck and j play no part here. Weight
            // and tare are formatted with three decimals, so 1.25 appears as "1.250".
            dictParams = new Dictionary<string, string>();
            dictParams.Add("IsStable", IsStable.ToString());
            dictParams.Add("IsZero", IsZero.ToString());
            dictParams.Add("IsSuttle", IsSuttle.ToString());
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());
            dictParams.Add("Weight", this.weightOut.ToString("f3"));
            dictParams.Add("TareWeight", this.tareWeight.ToString("f3"));
            dictParams.Add("ErrorMessage", MessageOut);

        }
        /// <summary>
        /// 发送宝获利命令
        /// </summary>
        /// <param name="nADCmd">命令代码</param>
        /// <param name="nSetData">命令数据</param>
        /// <param name="nUseData">是否使用命令数据</param>
        private void SendCommandToADM(byte nADCmd, int nSetData, bool nUseData)
        {
            // A frame is 0x01, then the command as two uppercase hex digits, then optionally the
            // data as six decimal digits, then 0x04. Command 0x65 gives "\x0165\x04", and 0x0A
            // with data 42 would give "\x010A000042\x04".
            string str = "";
            if (nUseData == true)
                str = string.Format("\x01{0:X2}{1:D6}\x04", nADCmd, nSetData);
            else
                str = string.Format("\x01{0:X2}\x04", nADCmd);
            // Writes through the port's text encoding without checking IsOpened; callers in this
            // class either check it first or have just opened the port.
            SerialPortCurrentInstance.Write(str);
        }
    }
}
