/*
 * Drives a PC-connected scale with short '#'-delimited text commands sent over a TCP connection to
 * a helper program on the local machine. ScaleInit starts that helper if it exists, and Open
 * connects to it and sends the init command. Every later operation goes through SendMessage, which
 * sends one command and reads the reply that is already waiting. GetScaleReturnParams polls the
 * net and tare weights in grams and converts them to kilograms. The print methods set STOPTimer so
 * that polling sends nothing while a print job writes its text to a file and sends a command
 * naming that file.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing.Imaging;
using System.Net.Sockets;
using System.Threading;
using System.Xml;
using System.IO;
using System.Diagnostics;

namespace CalculateWeightScale
{
    public class DiBalCS1105 : CalulateWeight
    {
        /// <summary>
        /// The one connection that every command shares. Open creates it, and until then it is
        /// null, so SendMessage sends nothing before Open has run.
        /// </summary>
        private Socket WorkingSocket;     //迪宝PC精确秤

        /// <summary>
        /// Only Open sets this, after a successful connect. Close checks it before sending its
        /// close command.
        /// </summary>
        public bool SocketConneted = false;

        /// <summary>
        /// The display name and the class name, joined with '*'.
        /// </summary>
        public static string ScaleNameType = "迪宝-CS1105-PC秤" + "*" +  "DiBalCS1105";
        /// <summary>
        /// Declared with new, so it hides the base class's static ScaleTip and is reached through
        /// this type rather than through a base reference.
        /// </summary>
        public new static string ScaleTip = "1、对设置项无要求，选称即可" + "\r\n" +
                                        "注意：打印使用驱动打印，选择打印类型即可";

        #region 本地-称的参数
        /// <summary>
        /// The status flags are fields and persist between polls, so a poll that sends no request
        /// reports the values from the last one.
        /// </summary>
        public bool IsStable = false;
        public bool IsOverLoad = false;
        public bool IsBelowLoad = false;
        public bool IsZero = false;
        public bool IsSuttle = false;
        /// <summary>
        /// While true, GetScaleReturnParams sends no "#WD#" request, so polling does not share the
        /// socket with a print command.
        /// </summary>
        public bool STOPTimer = false;
        #endregion

        public DiBalCS1105()
        {
            // Sets the inherited IsPCPrint flag for this scale type.
            IsPCPrint = true;
        }

        /// <summary>
        /// Fills the caller's dictionary with the panels, labels and buttons to show.
        /// Dictionary.Add throws if any of these keys is already present.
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

            // The value is a string. Here it is 200 ms; the RM5800 class uses 100.
            ControlParams.Add("Interval", "200");         //连续获取数据间隔(毫秒)
        }

        /// <summary>
        /// Ignores comParams and starts the helper program only when the file exists. Process.Start
        /// returns without waiting for the program to be ready, so an Open that follows at once may
        /// find nothing listening yet.
        /// </summary>
        public override void ScaleInit(string[] comParams)
        {
            string exePath = "C:\\ScaleConnector\\ScaleConnector.exe";
            if (System.IO.File.Exists(exePath))
            {
                System.Diagnostics.Process.Start(exePath);
            }
        }

        public override void Open()
        {
            string str_return = string.Empty;
            try
            {
                // Each call replaces WorkingSocket with a fresh IPv4 TCP socket.
                WorkingSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                //连接远程主机 
                WorkingSocket.Connect("127.0.0.1", 9090);
                // Socket.Connect throws when the connection is refused. A failed connect therefore
                // usually lands in the catch rather than this else branch, and SocketConneted
                // keeps its earlier value.
                if (WorkingSocket.Connected)
                {
                    SocketConneted = true;
                    // "#I#" is the first command after connecting. Its reply is kept only so the
                    // catch can log it.
                    str_return = SendMessage("#I#");
                }
                else
                {
                    SocketConneted = false;
                    Log.WriteLog("DiBalCS1105的OpenSocket打开失败！", null, null);
                }
            }
            catch (Exception oError)
            {
                Log.WriteLog("DiBalCS1105的OpenSocket状态：", WorkingSocket.Connected.ToString(), null);
                Log.WriteLog("DiBalCS1105的OpenSocket错误情况：", oError.ToString(), null);
                Log.WriteLog("DiBalCS1105的OpenDevices状态：", str_return, null);
            }
        }

        /// <summary>
        /// Converts the price text to an integer scaled by 1000. For example, "12.5" becomes 12500
        /// and is sent as "#IP#12500#". ToString("0") rounds any remaining fraction. A non-numeric
        /// string makes Convert.ToDecimal throw, and nothing here catches it.
        /// </summary>
        public override void SendPriceCommandToScale(string priceParams)
        {
            string sendStr = "#IP#PRICE#";
            decimal price = Convert.ToDecimal(priceParams) * 1000;
            string u_price = price.ToString("0");
            string str = sendStr.Replace("PRICE", u_price);
            SendMessage(str);
        }

        /// <summary>
        /// Sends one command and returns whatever bytes are available after the first byte arrives.
        /// A reply split across packets comes back truncated, and if nothing arrives within three
        /// seconds or the connection drops, an empty string is returned.
        /// </summary>
        public string SendMessage(string Message)
        {
            // Every command is logged with the current time, including each poll.
            Log.WriteLog("DiBalCS1105", "SendMessage的SendMessage: " + Message + DateTime.Now.ToString(), null);
            string str_return = string.Empty;
            try
            {
                // Without a live connection nothing is sent and the empty string is returned.
                if (WorkingSocket != null && WorkingSocket.Connected)
                {
                    WorkingSocket.Send(Encoding.Default.GetBytes(Message));
                    // Waits up to three seconds for the reply; after a timeout or a dropped
                    // connection nothing is available and an empty string is returned.
                    WorkingSocket.Poll(3000000, SelectMode.SelectRead);
                    // The buffer size is read from Available at this moment, so only bytes that
                    // have already arrived are taken.
                    Byte[] pByteReceive = new Byte[WorkingSocket.Available];
                    WorkingSocket.Receive(pByteReceive);
                    // Decoded with the same Encoding.Default used for sending.
                    str_return = Encoding.Default.GetString(pByteReceive);
                }
                else
                {
                    Log.WriteLog("DiBalCS1105的SendMessage连接Socket状态：", WorkingSocket.Connected.ToString(), null);
                }
            }
            catch (Exception oError)
            {
                Log.WriteLog("DiBalCS1105的SendMessage命令：", Message, null);
                Log.WriteLog("DiBalCS1105的SendMessage返回值：", str_return, null);
                Log.WriteLog("DiBalCS1105的SendMessage错误情况：", oError.ToString(), null);
            }
            return str_return;
        }
         
        /// <summary>
        /// Sends "#WD#" and reads the reply fields: a status, the net weight in grams, a stable
        /// flag and the tare in grams. It then derives the stable, tare and zero flags and rebuilds
        /// the result dictionary. Weights start at 0 on every call, so any failure reports zero
        /// weights.
        /// </summary>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            decimal tareWeight = 0.000M; //皮重
            decimal weight = 0.000M;   //净重
            dictParams = new Dictionary<string, string>();

            // When STOPTimer is set, no request is sent. The weights stay 0 and the flags keep
            // their previous values.
            if (STOPTimer != true)
            {
                try
                {
                    string ret = SendMessage("#WD#");
                    // Splitting "#1#1250#1#100#" on '#' with empty entries removed gives
                    // ["1","1250","1","100"].
                    string[] retMulti = ret.Split(new char[] { '#' }, StringSplitOptions.RemoveEmptyEntries);
                    //#1#9999#1#9999# 
                    if (retMulti.Length > 1 && retMulti[0].Equals("1"))
                    {
                        int w = 0;
                        // If the text does not parse, w stays 0 and weight is not changed. For
                        // example, 1250 g becomes 1250/1000.0 = 1.25 kg.
                        bool b_w = Int32.TryParse(retMulti[1], out w);//PC秤单位为克，除1000获得公斤

                        if (b_w == true)
                            weight = Convert.ToDecimal(w / 1000.0);

                        // Stable only when the third field is exactly "1".
                        if (retMulti[2].Equals("1"))
                            IsStable = true;
                        else
                            IsStable = false;

                        int tw = 0;
                        bool b_tw = Int32.TryParse(retMulti[3], out tw);//PC秤单位为克，除1000获得公斤

                        if (b_tw == true)
                            tareWeight = Convert.ToDecimal(tw / 1000.0);

                    }

                    // Any positive tare sets IsSuttle.
                    if (tareWeight > 0)
                    {
                        IsSuttle = true;
                    }
                    else
                    {
                        IsSuttle = false;
                    }

                    // Zero when the net weight is 0, or when net plus tare is 0 (for example, net
                    // -0.5 with tare 0.5). A poll that yields no reading also reports IsZero,
                    // because weight stays 0.
                    if (weight == 0 || (tareWeight + weight) == 0)
                    {
                        IsZero = true;
                    }
                    else
                    {
                        IsZero = false;
                    }
                }
                catch (Exception oError)
                {
                    Log.WriteLog("DiBalCS1105的weight：", weight.ToString("0.000"), null);
                    Log.WriteLog("DiBalCS1105的tareWeight：", tareWeight.ToString("0.000"), null);
                    Log.WriteLog("DiBalCS1105的GetScaleReturnParams错误情况：", oError.ToString(), null);
                }
            }
            // Rebuilt on every call with the same eight keys. ErrorMessage comes from the
            // inherited MessageOut, which this class does not set.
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
        /// Pauses polling, writes printInfo to a fixed text file in GB2312, and sends "#LP#" with
        /// that file's path so the helper prints it. Then it resumes polling. messageOut is always
        /// returned empty.
        /// </summary>
        public override void ScalePrintInfo(string[] comParams, string[] scaleParams, string printInfo, string[] printParams, out string messageOut)
        {
            Log.WriteLog("DiBalCS1105", "ScalePrintInfo的PrintInfo: " + printInfo, null);

            // Setting the flag and then sleeping gives a poll already in progress time to finish
            // before the print command is sent on the shared socket.
            STOPTimer = true;
            Thread.Sleep(150);

            string str_return = string.Empty;
            messageOut = string.Empty;
            Byte[] pPrint = new Byte[1024 * 40];

            // 获得打印参数
            if (printParams != null && printParams.Length > 0)
            {
                int CharWidth = System.Convert.ToInt32(printParams[0]);
                int CutTailLines = System.Convert.ToInt32(printParams[1]);
                string PrintType = printParams[2];
            }

            // 打印

            try
            {
                #region  编码做底层调整(注意调整后相关资料中的“答疑P#LP#FILE#”5-3为：、P#xb#path#padleft#padright#pzx#.)

                string filePath = "";
                filePath = "C:/DiBalPrintInfo.txt";
                // The writer below opens in append mode, so deleting first keeps old print text
                // out of the new job.
                if (File.Exists(filePath))//如果该文件存在
                {
                    File.Delete(filePath);//删除该文件
                }
                StreamWriter myReader = new StreamWriter(filePath, true, Encoding.GetEncoding("gb2312"));

                myReader.WriteLine(printInfo);
                myReader.Flush();
                myReader.Close();

                // The path is substituted for the FILE placeholder, giving "#LP#" + path + "#".
                string str = "#LP#FILE#".Replace("FILE", filePath);
                SendMessage(str);

                #endregion
            }
            catch (Exception oError)
            {
                Log.WriteLog("DiBalCS1105", "ScalePrintInfo的PrintInfo: " + printInfo, null);
                Log.WriteLog("DiBalCS1105", "ScalePrintInfo错误情况：" + oError.ToString(), null);
            }
            // Also reached after the catch, so polling resumes even when writing or sending
            // failed.
            Thread.Sleep(150);
            STOPTimer = false;
        }

        /// <summary>
        /// Sends "#WZ#". Only an exact "#0#" reply is logged as a failure; an empty reply after a
        /// timeout is not logged.
        /// </summary>
        public override void SendZero()
        {
            string str_return = string.Empty;
            try
            {
                string str = @"#WZ#";
                str_return = SendMessage(str);
                if (str_return == "#0#")
                    Log.WriteLog("DiBalCS1105", "SendZero 返回清零状态：" + "失败", null);
            }
            catch (Exception ee)
            {
                Log.WriteLog("DiBalCS1105", "SendZero ：" + ee.ToString(), null);
            }
        }

        /// <summary>
        /// Takes the tare in kilograms as text and does nothing for "0.000" or empty input.
        /// Otherwise it converts to grams: "0.125" becomes 125 and is sent as "#TS#125#".
        /// Convert.ToInt32 rounds half to even, and other zero spellings such as "0" are still
        /// sent.
        /// </summary>
        public override void SendTare(string rbuf)
        {
            string str_return = string.Empty;
            try
            {
                if (rbuf == "0.000" || string.IsNullOrEmpty(rbuf))
                {
                    return;
                }
                string u_weight = Convert.ToInt32(Convert.ToDecimal(rbuf) * 1000).ToString();

                string str = @"#TS#A#".Replace("A", u_weight);

                str_return = SendMessage(str);
                if (str_return == "#0#")
                    Log.WriteLog("DiBalCS1105", "SendTare 返回去皮状态：" + "失败", null);
            }
            catch (Exception ee)
            {
                Log.WriteLog("DiBalCS1105", "SendTare ：" + ee.ToString(), null);
            }
        }

        /// <summary>
        /// Ignores rbuf and sends "#TR#". Only a "#0#" reply is logged as a failure.
        /// </summary>
        public override void CleanTare(string rbuf)
        {
            string str_return = string.Empty;
            try
            {
                string str = @"#TR#";
                str_return = SendMessage(str);
                if (str_return == "#0#")
                    Log.WriteLog("DiBalCS1105", "CleanTare 返回清皮状态：" + "失败", null);
            }
            catch (Exception ee)
            {
                Log.WriteLog("DiBalCS1105", "CleanTare ：" + ee.ToString(), null);
            }
        }

        /// <summary>
        /// Sends "#CO#". Only a "#0#" reply is logged as a failure.
        /// </summary>
        public override void OpenCashDrawer()
        {
            string str_return = string.Empty;
            try
            {
                string str = @"#CO#";
                str_return = SendMessage(str);
                if (str_return == "#0#")
                    Log.WriteLog("DiBalCS1105", "OpenCashDrawer 返回钱箱状态：" + "失败", null);
            }
            catch (Exception ee)
            {
                Log.WriteLog("DiBalCS1105", "OpenCashDrawer ：" + ee.ToString(), null);
            }
        }

        /// <summary>
        /// Sends "#C#" only when Open connected. SocketConneted is not reset here, so a second
        /// Close sends the command again.
        /// </summary>
        public override void Close()
        {
            try
            {
                if (SocketConneted == true)
                {
                    string sendStr = string.Format("#C#");
                    SendMessage(sendStr);
                }
            }
            catch (Exception oError)
            {
                Log.WriteLog("DiBalCS1105的CloseSocket状态：", WorkingSocket.Connected.ToString(), null);
                Log.WriteLog("DiBalCS1105的CloseSocket错误情况：", oError.ToString(), null);
            }
        }


        /// <summary>
        /// Reads "ele" elements from the XML layout and sends printBuilder through PrintAction.
        /// PrintHelp.FormatStr's results are appended to printBuilder.
        /// </summary>
        public override void Print(Dictionary<string, string> printParams)
        {
            // A missing key throws before the try block and before STOPTimer is set, so in that
            // case polling is never paused.
            int charWidth = int.Parse(printParams["charWidth"].ToString());    //最大值40
            int panelWidth = int.Parse(printParams["panelWidth"].ToString());    //最大值576
            string PrintXmlName = printParams["PrintXmlName"].ToString();    //打印文件路径

            // Same pause as in ScalePrintInfo, so the print command does not share the socket with
            // a poll.
            STOPTimer = true;
            Thread.Sleep(150);
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(PrintXmlName);
                // Finds "ele" elements at any depth, in document order.
                XmlNodeList xmlElementList = xmlDoc.DocumentElement.GetElementsByTagName("ele");
                StringBuilder printBuilder = new StringBuilder();
                #region
                foreach (XmlNode xmlNode in xmlElementList)
                {
                    // GetAttribute returns an empty string when the attribute is absent, so such
                    // an element falls to the default case and its text is printed.
                    string row = ((XmlElement)xmlNode).GetAttribute("row").ToString();

                    string str = "";
                    switch (row)
                    {
                        // A blank row, formatted with the same 56 width used for text rows.
                        case "br":
                            printBuilder.Append(PrintHelp.FormatStr(" ", "left", 56, 0, true));
                            break;
                        // QRCode elements add nothing to the printed text.
                        case "QRCode":
                            break;
                        default:
                            str = str + ((XmlElement)xmlNode).InnerText;
                            break;
                    }
                    // Elements whose inner text is empty add nothing.
                    if (str != "")
                    {
                        printBuilder.Append(PrintHelp.FormatStr(str, "left", 56, 0, true));
                    }
                }

                // The whole layout goes out as one print job.
                PrintAction(printBuilder.ToString());

                #endregion
            }
            catch (Exception oError)
            {
                Log.WriteLog("DiBalCS1105", "ScalePrintInfo的PrintXmlName: " + PrintXmlName, null);
                Log.WriteLog("DiBalCS1105", "ScalePrintInfo错误情况：" + oError.ToString(), null);
            }
            Thread.Sleep(150);
            STOPTimer = false;
        }

        /// <summary>
        /// Uses the same file-then-command steps as ScalePrintInfo but does not pause polling, and
        /// any exception reaches the caller. Print calls it after setting STOPTimer and catches its
        /// exceptions.
        /// </summary>
        public void PrintAction(string printInfo)
        {
            string filePath = "";
            filePath = "C:/DiBalPrintInfo.txt";
            if (File.Exists(filePath))//如果该文件存在
            {
                File.Delete(filePath);//删除该文件
            }
            StreamWriter myReader = new StreamWriter(filePath, true, Encoding.GetEncoding("gb2312"));
            myReader.WriteLine(printInfo);
            myReader.Flush();
            myReader.Close();
            string str = "#LP#FILE#".Replace("FILE", filePath);
            SendMessage(str);
        }

    }
}
