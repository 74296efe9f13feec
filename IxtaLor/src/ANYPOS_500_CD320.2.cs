/*
 * Drives a serial customer display by writing raw bytes through one static SerialPort shared by
 * all instances. Commands are written as hex text, and SendMessage turns each pair of hex digits
 * into one byte; Floatt converts display text into that hex form. DisplayData clears the screen,
 * sends a status line built from the command word, then sends a line with the data. Its finally
 * block closes the port, and each later send reopens it. The port is built lazily from the static
 * CustomerDisplayInfo, which must exist before the first build; Open ensures this by writing
 * PortName through the property.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO.Ports;
using System.Data;

namespace IxtaLor
{
    /// <summary>
    /// ANYPOS_500_CD320 中科英泰 客显
    /// ver:1.0.1
    /// </summary>
    public class ANYPOS_500_CD320 : IIxtaLor
    {
        #region CustomerDisplay 中科英泰
        /// <summary>
        /// 客显参数对象
        /// </summary>
        private static CustomerDisplayInfo customerDisplayInfo;

        /// <summary>
        /// 串口对象
        /// </summary>
        private static SerialPort serialPort;

        /// <summary>
        /// 得到当前SerialPort
        /// </summary>
        public static SerialPort CurrentSerialPort
        {
            get
            {
                // A null field triggers GetCurrentSerialPort, which also opens the port. If that
                // open fails the result is null again, so each later read retries, and a caller's
                // member access on the null result throws into the caller's own catch.
                return serialPort == null ? serialPort = GetCurrentSerialPort() : serialPort;
            }
        }

        /// <summary>
        /// 得到串口
        /// </summary>
        /// <returns></returns>
        private static SerialPort GetCurrentSerialPort()
        {
            if (serialPort == null)
            {
                serialPort = new SerialPort();
                try
                {
                    // Falls back to "COM2" when there is no info object or it holds no PortName.
                    serialPort.PortName = string.IsNullOrEmpty(customerDisplayInfo == null ? "" : customerDisplayInfo.PortName) ? "COM2" : customerDisplayInfo.PortName;
                    // These reads need customerDisplayInfo. If it was never created, the
                    // NullReferenceException is caught below and the port is discarded, so the
                    // CustomerDisplayInfo property must have been read at least once before the
                    // first port build.
                    serialPort.BaudRate = customerDisplayInfo.BaudRate;
                    serialPort.StopBits = customerDisplayInfo.StopBits;
                    serialPort.DataBits = customerDisplayInfo.DataBits;
                    serialPort.Parity = System.IO.Ports.Parity.None;
                    serialPort.Open();
                }
                catch (Exception)
                {
                    // Any failure, during setup or in Open, disposes the half-built port and
                    // leaves the field null.
                    serialPort.Close();
                    serialPort.Dispose();
                    serialPort = null;
                }
            }
            return serialPort;
        }

        #endregion CustomerDisplay 中科英泰

        #region IIxtaLor 成员

        /// <summary>
        /// 打开连接
        /// </summary>
        /// <param name="portName">COM口</param>
        /// <returns></returns>
        public bool Open(string portName)
        {
            try
            {
                // The given port becomes the stored one; a port built on another name is dropped,
                // so the next read of CurrentSerialPort builds and opens the given one.
                if (!string.IsNullOrEmpty(portName))
                {
                    CustomerDisplayInfo.PortName = portName;
                    if (serialPort != null && !string.Equals(serialPort.PortName, portName, StringComparison.OrdinalIgnoreCase))
                    {
                        serialPort.Dispose();
                        serialPort = null;
                    }
                }
                // A cached port with the right name may have been closed by DisplayData's finally
                // block, so it is reopened here.
                if (!CurrentSerialPort.IsOpen)
                {
                    CurrentSerialPort.Open();
                }
                return CurrentSerialPort.IsOpen;
            }
            catch (Exception e)
            {
                Share.WriteLog("ANYPOS_500_CD320", string.Format("Open({0})", portName), e);
                return false;
            }
        }

        /// <summary>
        /// 客显初始化
        /// </summary>
        /// <returns></returns>
        public bool Init()
        {
            try
            {
                // SendMessage turns "1B40" into two bytes. A port or write error is logged and
                // reported as false.
                SendMessage("1B40");
                return true;
            }
            catch (Exception e)
            {
                Share.WriteLog("ANYPOS_500_CD320", "Init()", e);
                return false;
            }
        }

        public bool Clear()
        {
            try
            {
                SendMessage("0C");
                return true;
            }
            catch (Exception e)
            {
                Share.WriteLog("ANYPOS_500_CD320", "Clear()", e);
                return false;
            }
        }

        /// <summary>
        /// 打开钱箱
        /// </summary>
        /// <returns></returns>
        public bool OpenCurrencyBox()
        {
            return false;
        }

        /// <summary>
        /// 客显关闭
        /// </summary>
        /// <returns></returns>
        public bool Close()
        {
            try
            {
                // When no port exists yet, reading CurrentSerialPort here builds and opens one
                // just so it can be closed. If that build fails, the null result throws and Close
                // returns false.
                if (CurrentSerialPort.IsOpen)
                {
                    CurrentSerialPort.Close();
                }
                // The shared port is disposed and cleared, so later calls build a new one.
                CurrentSerialPort.Dispose();
                serialPort = null;
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 指令转换
        /// </summary>
        /// <param name="commandType"></param>
        /// <returns></returns>
        private string GetSetLightCommand(string commandType)
        {
            string cmd = string.Empty;
            // Any word other than the five listed, including an empty one, falls back to PRICE. As
            // a result, GetStatusCommand's own WELCOME default is never reached from here.
            switch (commandType.ToUpper())
            {
                case "PRICE":
                    cmd = GetStatusCommand("PRICE");
                    break;
                case "TOTAL":
                    cmd = GetStatusCommand("TOTAL");
                    break;
                case "RECEIVE":
                    cmd = GetStatusCommand("RECEIVE");
                    break;
                case "CHANGE":
                    cmd = GetStatusCommand("CHANGE");
                    break;
                case "WELCOME":
                    cmd = GetStatusCommand("WELCOME");
                    break;
                default:
                    cmd = GetStatusCommand("PRICE");
                    break;
            }
            return cmd;
        }

        /// <summary>
        /// 语音控制
        /// </summary>
        /// <param name="commandType"></param>
        /// <returns></returns>
        private string GetSetSpeakCommand(string commandType)
        {
            // Returns an empty string for every input.
            string voiceCommand = string.Empty;
            return voiceCommand;
        }

        /// <summary>
        /// 显示
        /// </summary>
        /// <param name="data">数据</param>
        /// <param name="displayCommand">显示状态</param>
        /// <returns></returns>
        public bool DisplayData(string data, string displayCommand)
        {
            try
            {
                // The previous call's finally block may have closed the port, so it is reopened
                // first.
                if (!CurrentSerialPort.IsOpen)
                {
                    CurrentSerialPort.Open();
                }
                // CLEAR sends only the clear byte; the finally block still runs and closes the
                // port.
                if (displayCommand.ToUpper() == "CLEAR")
                {
                    return Clear();
                }
                // Clear's result is ignored; Clear logs its own errors.
                Clear();

                //先显示状态
                SendMessage("1B5131" + Floatt(GetSetLightCommand(displayCommand)) + "0d");

                // The data line uses the same frame as the status line but with a different third
                // byte. For example, data "1.5" is sent as "1B5132" + "312E35" + "0d".
                SendMessage("1B5132" + Floatt(data) + "0d");

                return true;
            }
            catch (Exception e)
            {
                Share.WriteLog("ANYPOS_500_CD320", string.Format("DisplayData({0},{1})", data, displayCommand), e);
                return false;
            }
            finally
            {
                // Runs on success and on failure. It checks the field directly rather than the
                // property, so it never builds a new port just to close it.
                if (serialPort != null && serialPort.IsOpen)
                {
                    serialPort.Close();
                }
            }

        }


        /// <summary>
        /// 类型描述
        /// </summary>
        public CustomerDisplayInfo CustomerDisplayInfo
        {

            get
            {
                // Created once and shared by all instances. The 9600 baud, stop bits and data bits
                // set here are what GetCurrentSerialPort uses to build the port.
                if (customerDisplayInfo == null)
                {
                    customerDisplayInfo = new CustomerDisplayInfo();
                    customerDisplayInfo.CustomerDisplayType = "ANYPOS_500_CD320";
                    customerDisplayInfo.CustomerDisplayName = "ANYPOS_500_CD320 中科英泰";
                    customerDisplayInfo.StopBits = StopBits.One;
                    customerDisplayInfo.BaudRate = 9600;
                    customerDisplayInfo.DataBits = 8;
                    customerDisplayInfo.IsCanUseSpeak = false;
                    customerDisplayInfo.IsCanDynamicPrice = false;
                    customerDisplayInfo.IsCanOpenCurrencyBox = false;
                    customerDisplayInfo.IsCanDoubleRowDisplay = false;
                    customerDisplayInfo.DefaultDisplayCnt = 8;
                    // Stores a fresh dictionary from the getter. DisplayData does not read this
                    // copy; it maps command words through GetSetLightCommand instead.
                    customerDisplayInfo.DisplayCommand = DisplayCommand;
                }
                return customerDisplayInfo;
            }
        }
        #endregion


        /// <summary>
        /// 用于驱动客显的CommandType和Command为键值对
        /// </summary>
        public Dictionary<string, string> DisplayCommand
        {
            get
            {
                // Rebuilt on every read, so edits to a returned dictionary do not persist.
                var dic = new Dictionary<string, string>();
                dic.Add("CLEAR", "0");
                dic.Add("WELCOME", "1");
                dic.Add("PRICE", "2");
                dic.Add("TOTAL", "3");
                dic.Add("RECEIVE", "4");
                dic.Add("CHANGE", "5");
                return dic;

            }
        }

        private string GetStatusCommand(string commandType)
        {
            string command = string.Empty;
            // Returns the word itself for the five known types and WELCOME for anything else.
            // DisplayData converts that word to hex and sends it.
            switch (commandType.ToUpper())
            {
                case "PRICE":
                    command = "PRICE";
                    break;
                case "TOTAL":
                    command = "TOTAL";
                    break;
                case "RECEIVE":
                    command = "RECEIVE";
                    break;
                case "CHANGE":
                    command = "CHANGE";
                    break;
                case "WELCOME":
                    command = "WELCOME";
                    break;
                default:
                    command = "WELCOME";
                    break;
            }
            return command;
        }
       
        private System.Collections.Generic.Dictionary<string, int[]> statusDic = new System.Collections.Generic.Dictionary<string, int[]>();

        public string Floatt(string floatv)
        {
            // Uses the platform's default encoding, so characters outside ASCII may produce
            // different bytes on different machines.
            System.Text.Encoding eco = System.Text.Encoding.Default;

            byte[] by = eco.GetBytes(floatv.ToCharArray());

            String chars = System.Text.Encoding.ASCII.GetString(by);

            string ascLis = "";

            // Each byte is written with the format X. For example, "1.5" gives bytes 0x31, 0x2E
            // and 0x35, and the string "312E35".
            foreach (byte b in by)
            {
                char c = (char)b;

                int i = System.Convert.ToInt32(c);

                ascLis += String.Format("{0:X}", i);
            }

            return ascLis;
        }

        public void SendMessage(string Message)
        {            
          
            // Each two characters are parsed as one hex byte, so "1B40" gives 0x1B and 0x40. An
            // odd final character is ignored, and a non-hex pair throws FormatException before
            // anything is sent.
            byte[] bytes = new byte[Message.Length / 2];

            for (int i = 0; i < Message.Length / 2; i++)
            {
                byte b =  System.Convert.ToByte(Message.Substring(i * 2, 2), 16);
                  bytes[i] = b;                  
            }

           
            // Reopens the port if needed, so sends still work after DisplayData's finally block
            // closed it. A null port from a failed build throws here.
            if (!CurrentSerialPort.IsOpen)
            {
                CurrentSerialPort.Open();
            }
            // The whole buffer is written in one call.
            CurrentSerialPort.Write(bytes, 0, bytes.Length);            
            
            
        }

    }
}
