/*
 * Drives a scale through a separate helper program, which ScaleInit starts and Open then reaches
 * over TCP on the local machine. All commands after that go through SendMessage, which sends
 * '#'-delimited text and returns whatever reply has arrived within three seconds.
 * GetScaleReturnParams polls with a weight request and turns the reply into weight, tare and
 * status flags. Printing writes the text to a fixed file and sends the helper a command naming
 * that file. Both print paths set STOPTimer while they run, so polling stops sending requests over
 * the same socket.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Net.Sockets;
using System.Text;
using System.Xml;
using System.Diagnostics;
using System.Threading;

namespace ZenveVia
{
	 public class DiBalCS1105:CalulateWeight
    {
         #region 可初始化
        /// <summary>
        /// Display text and class name joined by an asterisk; the part after the asterisk is this
        /// class's own name.
        /// </summary>
        public static string ScaleNameType = "迪宝-CS1105-PC秤*DiBalCS1105";
        public static string ScaleTip = "1、对设置项无要求，选称即可\r\n注意：打印使用驱动打印，选择打印类型即可";
		
        #endregion

        #region 可变量
        /// <summary>
        /// The one connection that every command shares, which is why printing pauses polling with
        /// STOPTimer.
        /// </summary>
        private Socket WorkingSocket;
        /// <summary>
        /// Set only by Open; Close sends its command only while this is true.
        /// </summary>
        public bool SocketConneted = false;
        public bool IsStable = false;
        public bool IsOverLoad = false;
        public bool IsBelowLoad = false;
        public bool IsZero = false;
        public bool IsSuttle = false;
        /// <summary>
        /// While true, GetScaleReturnParams sends no request; ScalePrintInfo and Print set it for
        /// as long as they use the socket.
        /// </summary>
        public bool STOPTimer = false;

        public DiBalCS1105()
        {
            IsPCPrint = true;
        }

        public override void UIControl(Dictionary<string, string> ControlParams)
        {
            // Keys must not already be present, because Add throws on duplicates. The zero, net
            // and tare indicators and the clear-tare button are shown because GetScaleReturnParams
            // fills IsZero, IsSuttle and the tare.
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

        public override void ScaleInit(string[] comParams)
        {
            // comParams is not read. The helper is started only if its executable exists, and
            // Process.Start returns without waiting for the helper to accept connections.
            string mSocketDllFile = "C:\\ScaleConnector\\ScaleConnector.exe";
            if (File.Exists(mSocketDllFile))
                Process.Start(mSocketDllFile);
        }

        public override void Open()
        {
            string strResponse = string.Empty;
            try
            {
                // Creates a new socket on every call and replaces the reference to any earlier
                // one. Connect throws if nothing accepts on the port, and the catch logs the
                // error.
                WorkingSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                WorkingSocket.Connect("127.0.0.1", 9090);
                if (WorkingSocket.Connected)
                {
                    this.SocketConneted = true;
                    // The first command sent after connecting; its reply is used only in the
                    // catch's log message.
                    strResponse = SendMessage("#I#");
                }
                else
                {
                    this.SocketConneted = false;
                    Log.WriteLog("DiBalCS1105的OpenSocket打开失败！", null);
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("DiBalCS1105的OpenSocket状态：", WorkingSocket.Connected.ToString());
                Log.WriteLog("DiBalCS1105的OpenSocket错误情况：", ex.ToString());
                Log.WriteLog("DiBalCS1105的OpenDevices状态：", strResponse);
            }
        }

        public override void SendPriceCommandToScale(string priceParams)
        {
            string strMessage = "#IP#PRICE#";
            string strResponse;
            // The price is multiplied by 1000 and rounded to a whole number. For example, "12.5"
            // becomes 12500, and the command sent is "#IP#12500#". The reply is not checked.
            string strSend = (Convert.ToDecimal(priceParams) * 1000).ToString("0");
            strMessage = strMessage.Replace("PRICE", strSend);
            strResponse = SendMessage(strMessage);
        }

        /// <summary>
        /// 通过Socket向秤的连接程序发送命令，并等待返回结果
        /// </summary>
        /// <param name="Message">发送的命令</param>
        /// <returns>返回的结果</returns>
        public string SendMessage(string Message)
        {
            Log.WriteLog("DiBalCS1105", "SendMessage的SendMessage: " + Message + DateTime.Now.ToString());
            string strResponse = String.Empty;
            try
            {
                if (WorkingSocket != null && WorkingSocket.Connected)
                {
                    // Commands and replies are both converted with Encoding.Default, the system's
                    // current code page.
                    WorkingSocket.Send(Encoding.Default.GetBytes(Message));
                    // Waits up to three seconds; after a timeout or a dropped connection nothing is
                    // available and an empty string is returned.
                    WorkingSocket.Poll(3000000, SelectMode.SelectRead);
                    // The buffer is sized to exactly the bytes waiting after the poll, so a single
                    // Receive takes all of them.
                    byte[] buffer = new byte[WorkingSocket.Available];
                    WorkingSocket.Receive(buffer);
                    strResponse = Encoding.Default.GetString(buffer);
                }
                else
                {
                    Log.WriteLog("DiBalCS1105的SendMessage连接Socket状态：", WorkingSocket.Connected.ToString());
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("DiBalCS1105的SendMessage命令：", Message);
                Log.WriteLog("DiBalCS1105的SendMessage返回值：", strResponse);
                Log.WriteLog("DiBalCS1105的SendMessage错误情况：", ex.ToString());
            }
            return strResponse;
        }

        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            decimal tareWeight = 0;
            decimal weight = 0;
            dictParams = new Dictionary<string, string>();
            // While printing holds STOPTimer, no request is sent. Weight and TareWeight are then
            // reported as 0, and the flags keep their values from the last poll.
            if (STOPTimer == false)
            {
                try
                {
                    string strResponse = SendMessage("#WD#");

                    // Empty entries are dropped, so a reply such as "#1#1234#1#500#" becomes
                    // ["1","1234","1","500"]. The first field must be "1"; otherwise, as with an
                    // empty reply, weight and tare stay 0.
                    string[] varList = strResponse.Split(new char[] { '#' }, StringSplitOptions.RemoveEmptyEntries);
                    if (varList.Length > 1 && "1".Equals(varList[0]))
                    {
                        int tmpWeight = 0;
                        if (int.TryParse(varList[1], out tmpWeight))
                        {
                            // Integer thousandths become units: 1234 gives 1.234. A field that is
                            // not an integer leaves weight at 0.
                            weight = Convert.ToDecimal(tmpWeight * 1.0 / 1000);
                        }
                        if ("1".Equals(varList[2]))
                        {
                            this.IsStable = true;
                        }
                        else
                        {
                            this.IsStable = false;
                        }
                        int tareTmpWeight = 0;
                        if (int.TryParse(varList[3], out tareTmpWeight))
                        {
                            // The tare uses the same scaling: 500 gives 0.5.
                            tareWeight = Convert.ToDecimal(tareTmpWeight * 1.0 / 1000);
                        }
                    }
                    // Net mode is inferred from any positive tare, not read from the reply.
                    if (tareWeight > 0)
                    {
                        this.IsSuttle = true;
                    }
                    else
                    {
                        this.IsSuttle = false;
                    }
                    // Counts as zero when the weight is 0 or when weight and tare cancel out; a
                    // weight of -0.5 with a tare of 0.5 counts as zero. Because failed or empty
                    // replies leave weight at 0, they also report zero.
                    if (weight == 0 || (tareWeight + weight) == 0)
                    {
                        this.IsZero = true;
                    }
                    else
                    {
                        this.IsZero = false;
                    }
                }
                catch (Exception ex)
                {
                    Log.WriteLog("DiBalCS1105的weight：", weight.ToString("0.000"));
                    Log.WriteLog("DiBalCS1105的tareWeight：", tareWeight.ToString("0.000"));
                    Log.WriteLog("DiBalCS1105的GetScaleReturnParams错误情况：", ex.ToString());
                }
            }
            //除了称重重量的其它参数即表示的意义相同即可
            dictParams.Add("IsStable", IsStable.ToString());
            dictParams.Add("IsZero", IsZero.ToString());
            dictParams.Add("IsSuttle", IsSuttle.ToString());
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());
            dictParams.Add("Weight", weight.ToString());
            dictParams.Add("TareWeight", tareWeight.ToString());
            dictParams.Add("ErrorMessage", MessageOut);
        }

        /// <summary>
        /// Passes printInfo to the helper with the same file-and-command steps as PrintAction, but
        /// catches and logs any failure instead of throwing it.
        /// </summary>
        public override void ScalePrintInfo(string[] comParams, string[] scaleParams, string printInfo, string[] printParams, out string messageOut)
        {
            Log.WriteLog("DiBalCS1105", "ScalePrintInfo的PrintInfo: " + printInfo);
            //停止获取数据的定时器
            this.STOPTimer = true;
            // Pauses before using the socket, so a poll that began before STOPTimer was set can
            // finish its request and reply first.
            Thread.Sleep(150);
            string strResponse = string.Empty;
            messageOut = string.Empty;
            int charWidth = 24;
            int panelWidth = 54;
            byte[] buffer = new byte[40 * 1024];

            if (printParams != null && printParams.Length > 0)
            {
                charWidth = Convert.ToInt32(printParams[0]);
                panelWidth = Convert.ToInt32(printParams[1]);

                if (!string.IsNullOrEmpty(printParams[2]))
                {
                    strResponse = printParams[2];
                }
            }
            try
            {
                string strPath = "";
                strPath = "C:/DiBalPrintInfo.txt";
                // The file is deleted first because the writer below opens it in append mode;
                // without this, earlier text would be printed again.
                if (File.Exists(strPath))
                {
                    File.Delete(strPath);
                }
                // Written as GB2312 text to the fixed path that the command below names.
                StreamWriter sw = new StreamWriter(strPath, true, Encoding.GetEncoding("gb2312"));
                sw.WriteLine(printInfo);
                sw.Flush();
                sw.Close();
                string strMessage = "#LP#FILE#";
                // The FILE placeholder becomes the file path, giving a command of the form
                // #LP#path#; the reply is not checked.
                strMessage = strMessage.Replace("FILE", strPath);
                SendMessage(strMessage);
            }
            catch (Exception ex)
            {
                Log.WriteLog("DiBalCS1105", "ScalePrintInfo的PrintInfo: " + printInfo);
                Log.WriteLog("DiBalCS1105", "ScalePrintInfo错误情况：" + ex.ToString());
            }

            Thread.Sleep(150);
            // Cleared after the catch, so polling resumes even when writing the file or sending
            // the command failed.
            this.STOPTimer = false;
        }

        public override void SendZero()
        {
            string strResponse = string.Empty;
            try
            {
                strResponse = SendMessage("#WZ#");
                // Only the exact reply "#0#" is logged as a failure; an empty reply after a
                // timeout is not.
                if (strResponse == "#0#")
                {
                    Log.WriteLog("DiBalCS1105", "SendZero 返回清零状态：失败");
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("DiBalCS1105", "SendZero ：" + ex.ToString());
            }
        }

        public override void SendTare(string rbuf)
        {
            string strResponse = string.Empty;
            try
            {
                // Nothing is sent for an empty value or for the exact text "0.000"; "0" or "0.00"
                // are still sent.
                if (rbuf == "0.000" || string.IsNullOrEmpty(rbuf)) return;

                // Multiplied by 1000 and converted to an integer. Convert.ToInt32 rounds halves to
                // even, so "1.2345" gives 1234 and "1.2355" gives 1236. The command then becomes
                // "#TS#1234#" or "#TS#1236#".
                string strSend = (Convert.ToInt32(Convert.ToDecimal(rbuf) * 1000).ToString());
                string strMessage = "#TS#A#";
                // Replace changes every 'A', and the template holds exactly one, in the value
                // slot.
                strMessage = strMessage.Replace("A", strSend);
                strResponse = SendMessage(strMessage);
                if (strResponse == "#0#")
                {
                    Log.WriteLog("DiBalCS1105", "SendTare 返回去皮状态：失败");
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("DiBalCS1105", "SendTare ：" + ex.ToString());
            }
        }

        public override void CleanTare(string rbuf)
        {
            string strResponse = string.Empty;
            try
            {
                // The clear-tare command carries no value, unlike the command in SendTare.
                strResponse = SendMessage("#TR#");
                if (strResponse == "#0#")
                {
                    Log.WriteLog("DiBalCS1105", "CleanTare 返回清皮状态：失败");
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("DiBalCS1105", "CleanTare ：" + ex.ToString());
            }
        }

        public override void OpenCashDrawer()
        {
            string strResponse = string.Empty;
            try
            {
                strResponse = SendMessage("#CO#");
                if (strResponse == "#0#")
                {
                    Log.WriteLog("DiBalCS1105", "OpenCashDrawer 返回钱箱状态：失败");
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("DiBalCS1105", "OpenCashDrawer ：" + ex.ToString());
            }
        }

        public override void Close()
        {
            try
            {
                // The closing command is sent only if Open had connected.
                if (this.SocketConneted == true)
                {
                    SendMessage("#C#");
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("DiBalCS1105的CloseSocket状态：", WorkingSocket.Connected.ToString());
                Log.WriteLog("DiBalCS1105的CloseSocket错误情况：", ex.ToString());
            }
        }

        /// <summary>
        /// Each "ele" node in the XML is passed to PrintHelp.FormatStr, and the result is
        /// appended to the StringBuilder xmlInfo, which is then passed to PrintAction.
        /// </summary>
        public override void Print(Dictionary<string, string> printParams)
        {
            // Parsed before STOPTimer is set and outside the try, so a missing or non-numeric
            // entry throws to the caller while polling is unaffected.
            int charWidth = int.Parse(printParams["charWidth"].ToString());
            int panelWidth = int.Parse(printParams["panelWidth"].ToString());
            string strXmlPath = printParams["PrintXmlName"].ToString();
            this.STOPTimer = true;
            Thread.Sleep(150);
            try
            {
                XmlDocument xmldoc = new XmlDocument();
                xmldoc.Load(strXmlPath);
                XmlElement root = xmldoc.DocumentElement;
                XmlNodeList nodeList = root.GetElementsByTagName("ele");
                StringBuilder xmlInfo = new System.Text.StringBuilder();
                foreach (XmlNode node in nodeList)
                {
                    string row = ((XmlElement)node).GetAttribute("row").ToString();
                    String str = "";
                    // Rows marked br add a blank line and QRCode rows add nothing. Any other row,
                    // including one with no row attribute (GetAttribute then returns an empty
                    // string), adds its inner text.
                    switch (row)
                    {
                        case "br":
                            xmlInfo.Append(PrintHelp.FormatStr(" ", "left", 56, 0, true));
                            break;
                        case "QRCode":
                            break;
                        default:
                            str += ((XmlElement)node).InnerText;
                            break;
                    }
                    // An element with empty inner text adds nothing.
                    if (str != "")
                    {
                        xmlInfo.Append(PrintHelp.FormatStr(str, "left", 56, 0, true));
                    }
                }
                PrintAction(xmlInfo.ToString());
            }
            catch (Exception ex)
            {
                Log.WriteLog("DiBalCS1105", "ScalePrintInfo的PrintXmlName: " + strXmlPath);
                Log.WriteLog("DiBalCS1105", "ScalePrintInfo错误情况：" + ex.ToString());
            }
            Thread.Sleep(150);
            // Cleared after the catch, so polling resumes even if loading the XML or printing
            // failed.
            this.STOPTimer = false;
        }

        /// <summary>
        /// Nothing here is caught, so a file or socket error reaches the caller; when called from
        /// Print, that method's catch logs it.
        /// </summary>
        public void PrintAction(String printInfo)
        {
            string strPath = "";
            strPath = "C:/DiBalPrintInfo.txt";
            // Deleted first because the writer appends. The same fixed file is used by
            // ScalePrintInfo, so two print jobs must not run at the same time.
            if (File.Exists(strPath))
            {
                File.Delete(strPath);
            }
            StreamWriter sw = new StreamWriter(strPath, true, Encoding.GetEncoding("gb2312"));
            sw.WriteLine(printInfo);
            sw.Flush();
            sw.Close();
            string strMessage = "#LP#FILE#";
            strMessage = strMessage.Replace("FILE", strPath);
            SendMessage(strMessage);
        }
        #endregion
    }
}
