using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.IO.Ports;
using System.Timers;
using System.Net.Sockets;

namespace ZenveVia
{
    public class TaiHang_ASC_L_Pos : CalulateWeight
    {
        public static new string ScaleNameType = "太航-ASC-L-Pos-PC秤*TaiHang_ASC_L_Pos";
        public static new string ScaleTip = "1、对设置项无要求，选秤即可\r\n注意：打印使用驱动打印，选择打印类型即可";

        /// <summary>
        /// Holds only the connection from the latest SendMessage call, since each call replaces it.
        /// </summary>
        Socket WorkingSocket;
        public Boolean SocketConneted = false;
        /// <summary>
        /// These flags persist across polls. When a reply is empty or fails to parse,
        /// GetScaleReturnParams reports the values left by the last successful one.
        /// </summary>
        public Boolean IsStable = false;
        public Boolean IsOverLoad = false;
        public Boolean IsBelowLoad = false;
        public Boolean IsZero = false;
        public Boolean IsSuttle = false;
        /// <summary>
        /// While STOPTimer is true, GetScaleReturnParams sends nothing and reports the stored flags
        /// with a weight and tare of 0.
        /// </summary>
        public bool STOPTimer = false;
        public TaiHang_ASC_L_Pos()
        {
        }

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

            ControlParams.Add("Interval", "200");
        }
        public override void ScaleInit(string[] comParams)
        {
            Process[] WeightService = Process.GetProcessesByName("WeightService");
            // A start is tried whenever the process count is not exactly one, so both zero and two
            // or more running instances trigger it, provided the file exists. comParams is not
            // read.
            if (!(WeightService.Length == 1))
            {
                string testpppp = @"C:\Users\Administrator\Desktop\WeightService.exe";

                if (File.Exists(testpppp)) System.Diagnostics.Process.Start(testpppp);
            }
            Log.WriteLog("太航ASC-L-Pos", "是否启动重量服务程序   " + WeightService.Length.ToString());
        }
        public override void SendPriceCommandToScale(string priceParams)
        {
            // Trace: the price "12.5" becomes the bytes 31 32 2E 35, so Floatt gives "31322E35".
            // The command is the fixed prefix, those digits and the fixed suffix, and SendMessage
            // turns it back into bytes.
            string LedPricePlan = Floatt(priceParams);
            string testppp = "023135" + LedPricePlan + "030D0A";

            SendMessage(testppp);
        }
        public string SendMessage(string Message)
        {
            // Each pair of hex digits becomes one byte, so "0D0A" gives the bytes 0x0D and 0x0A.
            // An odd trailing digit is dropped, and a non-hex pair throws FormatException before
            // any connection is made.
            byte[] m_pSendBuffer = new byte[Message.Length / 2];
            for (int i = 0; i < Message.Length / 2; i++)
            {
                Byte pByte = System.Convert.ToByte(Message.Substring(i * 2, 2), 16);
                m_pSendBuffer[i] = pByte;
            }

         
            Log.WriteLog("太航ASC-L-Pos", "SendMessage的SendMessageaaaa: " + Message + DateTime.Now.ToString());

            string testppp = string.Empty;
            if (WorkingSocket != null) WorkingSocket.Close();
            WorkingSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            // Connect sits outside the try, so a refused connection throws to the caller. Each
            // call makes a new socket, and the previous one is closed first.
            WorkingSocket.Connect("127.0.0.1", 1688);

            try
            {
                // Send and receive errors in this block are caught and logged, and the method
                // returns the reply collected so far, usually empty.
                if (WorkingSocket != null && WorkingSocket.Connected)
                {
                    Log.WriteLog("太航ASC-L-Pos", "SendMessage的SendMessagejjj: " + WorkingSocket.Connected.ToString());
                    int sendLength = WorkingSocket.Send(m_pSendBuffer);
                    Log.WriteLog("太航ASC-L-Pos", "SendMessage的SendMessagemmm: " + WorkingSocket.Available.ToString());

                    // The reply is awaited for up to half a second after sending, and the bytes
                    // available then are taken. If none came this returns an empty string, which
                    // the caller treats as no new reading.
                    WorkingSocket.Poll(500000, SelectMode.SelectRead);
                    if (WorkingSocket.Available != 0)
                    {
                        // Available can cover only part of a reply whose rest arrives later; the
                        // returned text holds just the bytes present at this moment.
                        Byte[] receiveBuffer = new Byte[WorkingSocket.Available];
                        WorkingSocket.Receive(receiveBuffer);
                        testppp = System.Text.Encoding.ASCII.GetString(receiveBuffer);

                        Log.WriteLog("太航ASC-L-Pos的cccc：", WorkingSocket.Available.ToString());
                    }
                  
                }
                else
                {
                    Log.WriteLog("太航ASC-L-Pos的SendMessage连接Socket状态：", WorkingSocket.Connected.ToString());
                }
            }
            catch (Exception exx)
            {
                Log.WriteLog("太航ASC-L-Pos的SendMessage111命令：", Message);
                Log.WriteLog("太航ASC-L-Pos的SendMessage111返回值：", testppp);
                Log.WriteLog("太航ASC-L-Pos的SendMessag222错误情况：", exx.ToString());
            }

            return testppp;
        }
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            decimal tareWeight = 0;
            decimal weight = 0;
         
            dictParams = new Dictionary<string, string>();

            string WeightResults = string.Empty;
           if (!STOPTimer)
           {
            try
            {
                // A connection failure in SendMessage throws into the catch below. That leaves
                // weight and tare at 0 in the output while the stored flags stay unchanged.
                WeightResults = SendMessage("023130030D0A");
                if (WeightResults != "")
                {
                        // The reply loses three characters at each end, so a 20-character reply
                        // keeps characters 3 through 16. A reply under six characters throws here
                        // and is caught.
                        string testppp = WeightResults.Substring(3, WeightResults.Length - 6);
                        Log.WriteLog("测试的WeightResults返回：", "截断字符前：" + WeightResults.ToString() + "-后：" + testppp + "时间：" + DateTime.Now.ToString());

                        string[] stringSeparators = testppp.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                        // With two or more fields, field 0 is the weight, field 4 the tare, and a
                        // field 3 of "1" means stable. With fewer than five fields, reading the
                        // tare throws after WeightOut and the weight local are already set.
                        if (stringSeparators.Length > 1)
                        {
                            weight = Convert.ToDecimal(stringSeparators[0]);
                            WeightOut = weight;

                            tareWeight = Convert.ToDecimal(stringSeparators[4]);

                            if ("1".Equals(stringSeparators[3]))
                            {
                                IsStable = true;
                            }
                            else
                            {
                                IsStable = false;
                            }
                            Log.WriteLog("太航ASC-L-Pos", "SendMessage的SendMessageaaaa: " + tareWeight.ToString());
                        }




                        // Trace: "1.250,0,0,1,0.100" gives a weight of 1.250 and a tare of 0.100,
                        // with stable and net both true. It is not zero, because field 2 is "0"
                        // and the sum is nonzero.
                        if (tareWeight > 0)
                        {
                            IsSuttle = true;
                        }
                        else
                        {
                            IsSuttle = false;
                        }
                        // With a single field the weight is still 0 here, so the short-circuit
                        // sets IsZero without reading field 2.
                        if ((weight == 0 || (tareWeight + weight) == 0) || "1".Equals(stringSeparators[2]))
                        {
                            IsZero = true;
                        }
                        else
                        {
                            IsZero = false;
                        }
                    }
                    else
                    {
                        // An empty reply falls back to the previous WeightOut, while tare stays 0.
                        weight = WeightOut;
                    }
                }
                catch (Exception ex)
                {
                    Log.WriteLog("太航ASC-L-Pos的weight：", weight.ToString("0.000"));

                    Log.WriteLog("太航ASC-L-Pos的tareWeight：", tareWeight.ToString("0.000"));
                    Log.WriteLog("太航ASC-L-Pos的GetScaleReturnParams错误情况：", ex.ToString());
                    Log.WriteLog("太航ASC-L-Pos的vvv错误情况：", WeightResults);
                }
            }
            dictParams.Add("IsStable", IsStable.ToString());
            dictParams.Add("IsZero", IsZero.ToString());
            dictParams.Add("IsSuttle", IsSuttle.ToString());

            dictParams.Add("IsOverLoad", IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());

            // Default decimal formatting keeps the scale of the parsed text, so "1.250" is
            // reported as "1.250" rather than in a fixed format.
            dictParams.Add("Weight", weight.ToString());
            dictParams.Add("TareWeight", tareWeight.ToString());
            dictParams.Add("ErrorMessage", MessageOut);
        }


        public override void SendZero()
        {
            string testppp = string.Empty;
            try
            {
                // The reply is logged whatever it contains; nothing here checks it.
                testppp = SendMessage("023132030D0A");
                Log.WriteLog("太航ASC-L-Pos", "SendZero 返回清零状态：失败" + testppp);
            }
            catch (Exception e)
            {
                Log.WriteLog("太航ASC-L-Pos", "SendZero ：" + e.ToString());
            }
        }

        public override void SendTare(string rbuf)
        {
            string testppp = string.Empty;
            try
            {
                // Returns without sending when rbuf is null, empty or exactly "0.000". Any other
                // value sends the fixed command, and rbuf's value is not part of it.
                if (rbuf == "0.000" || string.IsNullOrEmpty(rbuf)) return;
                string temp = "023131030D0A";
                testppp = SendMessage(temp);

                Log.WriteLog("太航ASC-L-Pos", "SendTare 返回去皮状态：失败");
            }
            catch (Exception e)
            {
                Log.WriteLog("太航ASC-L-Pos", "SendTare ：" + e.ToString());
            }
        }

        public override void CleanTare(string rbuf)
        {
            string testppp = string.Empty;
            try
            {
                // Sends the same command string as SendTare and does not check rbuf.
                testppp = SendMessage("023131030D0A");
                Log.WriteLog("太航ASC-L-Pos", "CleanTare 返回清皮状态：失败" + testppp);
            }
            catch (Exception e)
            {
                Log.WriteLog("太航ASC-L-Pos", "CleanTare ：" + e.ToString());
            }
        }

        public override void Close()
        {
            try
            {
                if (SocketConneted)
                {
                    WorkingSocket.Close();
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("DiBalCS1105的CloseSocket状态：", WorkingSocket.Connected.ToString());
                Log.WriteLog("DiBalCS1105的CloseSocket错误情况：", ex.ToString());
            }
        }
        ////太航秤价格转16进制位数

        public string Floatt(string floatv)
        {
            //将字符串转换成对应的字节数组
            byte[] temp = System.Text.Encoding.Default.GetBytes(floatv.ToCharArray());
            //返回被解码字节数组中所有字符的字符串
            string strtemp = System.Text.Encoding.ASCII.GetString(temp);
            string result = "";
            // Each byte of the price text, encoded with Encoding.Default, is appended as uppercase
            // hex with no padding, so a byte of 0x35 adds "35".
            foreach (byte c in temp)
            {
                char a = (char)c;
                int ix = Convert.ToInt32(a);
                result += string.Format("{0:X}", ix);
            }
            return result;
        }
        /// <summary>
        /// Parses the hex text as an int, takes its four bytes, reverses them and decodes them as
        /// ASCII. On a little-endian machine, "41" gives the bytes 41 00 00 00, reversed to 00 00
        /// 00 41, so the result is three NUL characters followed by "A".
        /// </summary>
        public string HexTo(string hex)
        {
            //轉成10進位
            int intdec = Convert.ToInt32(hex, 16);

            //10進位再轉回位元組陣列
            byte[] btrValue = BitConverter.GetBytes(intdec);
            Array.Reverse(btrValue); //反過來會正確

            //再轉為 ASCII
            string strAscii = System.Text.Encoding.ASCII.GetString(btrValue);
            return strAscii;
        }
    }
}
