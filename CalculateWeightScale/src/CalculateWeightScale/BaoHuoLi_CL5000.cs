/*
 * Drives a scale that uses a text protocol over a serial port, and prints receipts on a second
 * port. Commands go out through SendCommandToADM as frames made of 0x01, a two-digit hex command
 * code, optional six-digit data and 0x04. Open sends the capacity query and the start-weight
 * command right after the port opens. GetScaleReturnParams reads whatever bytes are waiting and
 * feeds them into GetWeight, which keeps partial frames in m_queBuf between polls and updates the
 * weight and status flags. Tare is tracked locally in tareWeight next to the tare and clear-tare
 * commands, and Print writes an XML layout to COM2 on a port it opens and closes itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO.Ports;
using System.Xml;

namespace CalculateWeightScale
{
    public class BaoHuoLi_CL5000 : CalulateWeight
    {
        /// <summary>
        /// Holds received bytes between calls, so a frame split across two reads is completed on
        /// the next one. Bytes leave the queue only when a frame is taken whole or when leading
        /// bytes before a 0x01 are dropped.
        /// </summary>
        private Queue<byte> m_queBuf = new Queue<byte>();
        /// <summary>
        /// CL5000查询命令
        /// </summary>
        private class CADCommand
        {
            /// <summary>
            /// Codes are sent as two uppercase hex digits by SendCommandToADM. Only
            /// DF_ADM_GET_CAPACITY, DF_ADM_START_WT, DF_ADM_SET_ZERO, DF_ADM_SET_TARE and
            /// DF_ADM_SET_PRESET_TARE are actually sent by this class.
            /// </summary>
            public const byte DF_ADM_SET_WEIGHT = 0x50;
            public const byte DF_ADM_SET_NORMAL_AD = 0x51;
            public const byte DF_ADM_SET_GRAV_AD = 0x52;
            public const byte DF_ADM_SET_LINEAR_AD = 0x53;
            public const byte DF_ADM_SET_FILTER_AD = 0x54;
            public const byte DF_ADM_SET_RAW_AD = 0x55;

            // GET Commands
            public const byte DF_ADM_GET_CAL_ZERO = 0x00;
            public const byte DF_ADM_GET_CAL_SPAN = 0x01;
            public const byte DF_ADM_GET_PARAMETER = 0x02;
            public const byte DF_ADM_GET_CAL_RATIO = 0x03;
            public const byte DF_ADM_GET_CURVE_ZERO = 0x04;
            public const byte DF_ADM_GET_CURVE_MID = 0x05;
            public const byte DF_ADM_GET_CURVE_SPAN = 0x06;
            public const byte DF_ADM_GET_CURVE_RATIO = 0x07;
            public const byte DF_ADM_GET_CURVE_CALC = 0x08;
            public const byte DF_ADM_GET_DUAL = 0x09;
            public const byte DF_ADM_GET_CAPACITY = 0x0A;
            public const byte DF_ADM_GET_INT_RESOL = 0x0B;
            public const byte DF_ADM_GET_OVERLD_R = 0x0C;
            public const byte DF_ADM_GET_INIT_ZR_R = 0x0D;
            public const byte DF_ADM_GET_REZERO_R = 0x0E;
            public const byte DF_ADM_GET_TARESET_R = 0x0F;
            public const byte DF_ADM_GET_NULL_OUT_WT = 0x10;
            public const byte DF_ADM_GET_NULL_OUT_AD1 = 0x11;
            public const byte DF_ADM_GET_NULL_OUT_AD2 = 0x12;
            public const byte DF_ADM_GET_NULL_OUT_AD3 = 0x13;
            public const byte DF_ADM_GET_NULL_OUT_AD4 = 0x14;
            public const byte DF_ADM_GET_NULL_OUT_AD5 = 0x15;
            public const byte DF_ADM_GET_INI_ZR_FLAG = 0x16;
            public const byte DF_ADM_GET_GRVTY_CAL = 0x17;
            public const byte DF_ADM_GET_GRVTY_USE = 0x18;
            public const byte DF_ADM_GET_W_UNIT_CAL = 0x19;
            public const byte DF_ADM_GET_W_UNIT_USE = 0x1A;
            public const byte DF_ADM_GET_W_UNIT_CUR = 0x1B;
            public const byte DF_ADM_GET_MOTION_BAND = 0x1C;
            public const byte DF_ADM_GET_FILER_ON_BAND = 0x1D;
            public const byte DF_ADM_GET_FILER_OFF_BAND = 0x1E;
            public const byte DF_ADM_GET_FILER_BUFFER_SIZE = 0x1F;
            public const byte DF_ADM_GET_NULL_START_WT = 0x20;
            public const byte DF_ADM_GET_NULL_RESTART = 0x21;
            public const byte DF_ADM_GET_UPDATETIME1 = 0x22;
            public const byte DF_ADM_GET_UPDATETIME2 = 0x23;
            public const byte DF_ADM_GET_UPDATETIME3 = 0x24;
            public const byte DF_ADM_GET_ZERO = 0x25;
            public const byte DF_ADM_GET_TARE_INT = 0x26;
            public const byte DF_ADM_GET_TARE_EXT = 0x27;
            public const byte DF_ADM_GET_NULL_STOP_WT = 0x28;
            public const byte DF_ADM_GET_TARESET_LB_R = 0x29;
            public const byte DF_ADM_GET_HYST_MID_UP = 0x2A;
            public const byte DF_ADM_GET_HYST_MID_DN = 0x2B;
            public const byte DF_ADM_GET_CALZEROMIN = 0x2C;
            public const byte DF_ADM_GET_CALSPANMIN = 0x2D;
            public const byte DF_ADM_GET_CALZEROMAX = 0x2E;
            public const byte DF_ADM_GET_CALSPANMAX = 0x2F;
            public const byte DF_ADM_GET_ETC = 0x30;
            public const byte DF_ADM_GET_HYST_ZERO = 0x31;
            public const byte DF_ADM_GET_TIME_PERIOD = 0x32;
            public const byte DF_ADM_GET_CHARGE = 0x33;
            public const byte DF_ADM_GET_RECHARGE = 0x34;
            public const byte DF_ADM_GET_BAUDRATE = 0x35;
            public const byte DF_ADM_GET_VERSION = 0x36;
            public const byte DF_ADM_GET_HYST_SPAN = 0x37;
            public const byte DF_ADM_GET_EEP_DATA = 0x38;
            public const byte DF_ADM_GET_NULL_DBG_POINT = 0x39;
            public const byte DF_ADM_GET_NULL_EEP_ERASE = 0x3A;
            public const byte DF_ADM_GET_HYST_ENABLE = 0x3B;
            public const byte DF_ADM_GET_EEP_ADDR = 0x3C;
            public const byte DF_ADM_GET_CHECK_EEP = 0x3D;
            public const byte DF_ADM_GET_INIT_STAT = 0x3E;
            public const byte DF_ADM_GET_NULL_SAVE_SETS = 0x3F;
            public const byte DF_ADM_GET_FILTER_INCREASE_BAND = 0x58;
            /// <summary>
            /// Several names share a code, so a code can map back to more than one name. For
            /// example, DF_ADM_GET_CAPA and DF_ADM_GET_CAPACITY are both 0x0A,
            /// DF_ADM_GET_FILTER_INCREASE_BAND and DF_ADM_SET_GRVTY_USE are both 0x58, and
            /// DF_ADM_SET_WEIGHT through DF_ADM_SET_RAW_AD repeat 0x50 to 0x55.
            /// </summary>
            public const byte DF_ADM_GET_CAPA = 0x0A;

            // SET Commands
            public const byte DF_ADM_SET_CAL_ZERO = 0x40;
            public const byte DF_ADM_SET_CAL_SPAN = 0x41;
            public const byte DF_ADM_SET_PARAMETER = 0x42;
            public const byte DF_ADM_SET_CAL_RATIO = 0x43;
            public const byte DF_ADM_SET_CURVE_ZERO = 0x44;
            public const byte DF_ADM_SET_CURVE_MID = 0x45;
            public const byte DF_ADM_SET_CURVE_SPAN = 0x46;
            public const byte DF_ADM_SET_CURVE_RATIO = 0x47;
            public const byte DF_ADM_SET_CURVE_CALC = 0x48;
            public const byte DF_ADM_SET_DUAL = 0x49;
            public const byte DF_ADM_SET_CAPACITY = 0x4A;
            public const byte DF_ADM_SET_INT_RESOL = 0x4B;
            public const byte DF_ADM_SET_OVERLD_R = 0x4C;
            public const byte DF_ADM_SET_INIT_ZR_R = 0x4D;
            public const byte DF_ADM_SET_REZERO_R = 0x4E;
            public const byte DF_ADM_SET_TARESET_R = 0x4F;
            public const byte DF_ADM_SET_OUT_WT = 0x50;
            public const byte DF_ADM_SET_OUT_AD1 = 0x51;
            public const byte DF_ADM_SET_OUT_AD2 = 0x52;
            public const byte DF_ADM_SET_OUT_AD3 = 0x53;
            public const byte DF_ADM_SET_OUT_AD4 = 0x54;
            public const byte DF_ADM_SET_OUT_AD5 = 0x55;
            public const byte DF_ADM_SET_INI_ZR_FLAG = 0x56;
            public const byte DF_ADM_SET_GRVTY_CAL = 0x57;
            public const byte DF_ADM_SET_GRVTY_USE = 0x58;
            public const byte DF_ADM_SET_W_UNIT_CAL = 0x59;
            public const byte DF_ADM_SET_W_UNIT_USE = 0x5A;
            public const byte DF_ADM_SET_W_UNIT_CUR = 0x5B;
            public const byte DF_ADM_SET_MOTION_BAND = 0x5C;
            public const byte DF_ADM_SET_FILTON_BAND = 0x5D;
            public const byte DF_ADM_SET_FILTOFF_BAND = 0x5E;
            public const byte DF_ADM_SET_FILTER_SIZE = 0x5F;
            public const byte DF_ADM_START_WT = 0x60;
            public const byte DF_ADM_RESTART = 0x61;
            public const byte DF_ADM_SET_UPDATETIME1 = 0x62;
            public const byte DF_ADM_SET_UPDATETIME2 = 0x63;
            public const byte DF_ADM_SET_UPDATETIME3 = 0x64;
            public const byte DF_ADM_SET_ZERO = 0x65;
            public const byte DF_ADM_SET_TARE = 0x66;
            public const byte DF_ADM_SET_PRESET_TARE = 0x67;
            public const byte DF_ADM_STOP_WT = 0x68;
            public const byte DF_ADM_SET_TARESET_LB_R = 0x69;
            public const byte DF_ADM_SET_HYST_MID_UP = 0x6A;
            public const byte DF_ADM_SET_HYST_MID_DN = 0x6B;
            public const byte DF_ADM_SET_CALZEROMIN = 0x6C;
            public const byte DF_ADM_SET_CALSPANMIN = 0x6D;
            public const byte DF_ADM_SET_CALZEROMAX = 0x6E;
            public const byte DF_ADM_SET_CALSPANMAX = 0x6F;
            public const byte DF_ADM_SET_ETC = 0x70;
            public const byte DF_ADM_SET_HYST_ZERO = 0x71;
            public const byte DF_ADM_SET_TIME_PERIOD = 0x72;
            public const byte DF_ADM_SET_CHARGE = 0x73;
            public const byte DF_ADM_SET_RECHARGE = 0x74;
            public const byte DF_ADM_SET_BAUDRATE = 0x75;
            public const byte DF_ADM_SET_NULL_VERSION = 0x76;
            public const byte DF_ADM_SET_HYST_SPAN = 0x77;
            public const byte DF_ADM_SET_EEP_DATA = 0x78;
            public const byte DF_ADM_SET_NULL_DBG_POINT = 0x79;
            public const byte DF_ADM_SET_EEP_ERASE = 0x7A;
            public const byte DF_ADM_SET_HYST_ENABLE = 0x7B;
            public const byte DF_ADM_SET_EEP_ADDR = 0x7C;
            public const byte DF_ADM_SET_NULL_CHECK_EEP = 0x7D;
            public const byte DF_ADM_SET_INIT_EEPROM = 0x7E;
            public const byte DF_ADM_CMD_INIT = 0x7E;
            public const byte DF_ADM_SAVE_SETS = 0x7F;

            //钱箱
            public const byte DF_ADM_SET_CASHDRAWER_OPEN = 0x72;//打开钱箱
            /// <summary>
            /// 0x32 here is the same value as DF_ADM_GET_TIME_PERIOD, and 0x72 above equals
            /// DF_ADM_SET_TIME_PERIOD. GetWeight does not parse reply frames whose bytes 3 and 4
            /// are the ASCII text "32".
            /// </summary>
            public const byte DF_ADM_SET_CASHDRAWER_STATUS = 0x32;//钱箱状态
        }



        /// <summary>
        /// A display name and the class name, joined by '*'.
        /// </summary>
        public static string ScaleNameType = "宝获利-CL5000-PC秤*BaoHuoLi_CL5000";
        /// <summary>
        /// Print always opens COM2, so the scale itself must be set to a different port.
        /// </summary>
        public static string ScaleTip = @"1、端口默认为COM1
注意：打印端口为COM2，请勿占用。";


        public BaoHuoLi_CL5000()
        {

            IsPCPrint = true;
        }

        public static Dictionary<string, string> defaultArguments()
        {
            // Open always builds the scale port at 57600 baud, whatever BaudRate holds, which
            // matches the default given here.
            return new Dictionary<string, string> { { "WeighPort", "COM1" }, { "BaudRate", "57600" }, { "DataLength", "8" }, { "StopLength", "1" }, { "OddEven", "0" } };
        }
        /// <summary>
        /// Writes raw bytes only while IsOpened is true; otherwise the call does nothing. A write
        /// exception is logged rather than thrown.
        /// </summary>
        public override void SendDataToScale(byte[] buffer)
        {
            try
            {
                if (IsOpened == true)
                {
                    SerialPortCurrentInstance.Write(buffer, 0, buffer.Length);
                }
            }
            catch
            {
                Log.WriteLog("宝获利发送命令状态：", "命令发送失败" + buffer, null);
            }
        }
        public override void Open()
        {
            try
            {
                // A new SerialPort object is created only when no port is already open. The
                // IsOpened check below then decides whether the object is opened.
                if (SerialPortCurrentInstance == null || SerialPortCurrentInstance.IsOpen == false)
                    SerialPortCurrentInstance = new SerialPort(PortName, 57600, MyParity, DataBits, StopBits);
                // Opening runs when either the flag or the port reports closed. IsOpened is then
                // copied from the port, so the two agree afterwards.
                if (IsOpened == false ||
                   SerialPortCurrentInstance.IsOpen == false)
                {
                    SerialPortCurrentInstance.Open();
                    IsOpened = SerialPortCurrentInstance.IsOpen;
                    // The capacity query goes out first and the start command second, and neither
                    // frame carries data. GetWeight does not parse reply frames whose bytes 3 and
                    // 4 read "0A" as weight.
                    SendCommandToADM(CADCommand.DF_ADM_GET_CAPACITY, 0, false);
                    SendCommandToADM(CADCommand.DF_ADM_START_WT, 0, false);

                }
                // Logged on every call, including when the port was already open.
                Log.WriteLog("打开端口,端口状态：" + IsOpened, "", null);
            }
            catch (Exception ex)
            {
                // If the port cannot be opened, the exception skips the IsOpened update and both
                // commands. IsOpened keeps its previous value.
                Log.WriteLog("端口打开异常：" + ex.Message, "", null);
            }
        }

        public override void Close()
        {
            try
            {
                if (IsOpened == true)
                {
                    // Nothing happens when IsOpened is already false. After closing, IsOpened is
                    // copied from the port rather than set directly.
                    SerialPortCurrentInstance.Close();
                    IsOpened = SerialPortCurrentInstance.IsOpen;
                }
                Log.WriteLog("关闭端口,端口状态：" + IsOpened, "", null);
            }
            catch (Exception ex)
            {
                Log.WriteLog("宝获利的关闭串口：", IsOpened + "错误" + ex.Message, null);
            }
        }
        /// <summary>
        /// ADM清零
        /// </summary>
        public override void SendZero()
        {
            // The logged text has the same frame format that SendCommandToADM builds for a command
            // without data, here code 0x65 as "65".
            Log.WriteLog("宝获利：", "清零" + string.Format("\x01{0:X2}\x04", CADCommand.DF_ADM_SET_ZERO), null);
            try
            {
                // No frame is sent while IsOpened is false; a write failure only produces the log
                // line in the catch.
                if (IsOpened == true)
                {
                    SendCommandToADM(CADCommand.DF_ADM_SET_ZERO, 0, false);
                }
            }
            catch
            {
                Log.WriteLog("宝获利的发送清零命令状态：", "命令发送失败" + string.Format("\x01{0:X2}\x04", CADCommand.DF_ADM_SET_ZERO), null);
            }
        }

        /// <summary>
        /// ADM去皮
        /// </summary>
        public override void SendTare(string rbuf)
        {
            Log.WriteLog("宝获利：", "去皮" + string.Format("\x01{0:X2}\x04", CADCommand.DF_ADM_SET_TARE), null);
            try
            {
                if (IsOpened == true)
                {
                   
                    // The current reading becomes the local tare before the command goes out.
                    // IsSuttle therefore becomes true on the next parsed frame if that reading was
                    // above zero.
                    tareWeight = WeightOut;  //去皮传入当前值
                    SendCommandToADM(CADCommand.DF_ADM_SET_TARE, 0, false);
                }
            }
            catch
            {
                Log.WriteLog("宝获利的发送去皮命令状态：", "命令发送失败", null);
            }
        }

        /// <summary>
        /// ADM清皮
        /// </summary>
        public override void CleanTare(string rbuf)
        {
            Log.WriteLog("宝获利：", "清皮" + string.Format("\x01{0:X2}\x04", CADCommand.DF_ADM_SET_PRESET_TARE), null);
            try
            {
                if (IsOpened == true)
                {
                    // Clearing the local tare makes IsSuttle false on the next parsed frame. The
                    // preset-tare command is sent with no data.
                    tareWeight = 0;
                    SendCommandToADM(CADCommand.DF_ADM_SET_PRESET_TARE, 0, false);
                }
            }
            catch
            {
                Log.WriteLog("宝获利的发送清皮命令状态：", "命令发送失败", null);

            }
        }

        /// <summary>
        /// Opens COM2 fixed at 9600 8N1 just for this print job and closes it at the end. The port
        /// is closed even if the XML fails to load or a Write throws.
        /// </summary>
        public override void Print(Dictionary<string, string> printParams)
        {
            // The port opens before the try block. If Open fails, for example because COM2 is in
            // use, the exception leaves Print with nothing to close.
            SerialPort SerialPortPrint = new SerialPort();
            SerialPortPrint.PortName = "COM2";
            SerialPortPrint.BaudRate = 9600;
            SerialPortPrint.Parity = Parity.None;
            SerialPortPrint.DataBits = 8;
            SerialPortPrint.StopBits = StopBits.One;
            SerialPortPrint.Open();
            try
            {
            // The string writes below are encoded as GB2312.
            SerialPortPrint.Encoding = Encoding.GetEncoding("GB2312");
            // A missing key throws KeyNotFoundException, and text that is not a number throws
            // FormatException.
            int charWidth = int.Parse(printParams["charWidth"].ToString());
            int panelWidth = int.Parse(printParams["panelWidth"].ToString());
            string printXmlName = printParams["PrintXmlName"].ToString();

            XmlDocument xdoc = new XmlDocument();
            xdoc.Load(printXmlName);
            // Matches every element named ele at any depth, in document order. Its row attribute
            // decides how it is printed; an element without that attribute reads as empty and
            // falls to the plain-text branch.
            XmlNodeList eleList = xdoc.DocumentElement.GetElementsByTagName("ele");
            foreach (XmlNode node in eleList)
            {
                string row = ((XmlElement)node).GetAttribute("row");
                string labelValue = ((System.Xml.XmlElement)node).InnerText;

                if (row == "QRCodeFile")
                {
                    string picName = ((System.Xml.XmlElement)node).InnerText;
                    if (!string.IsNullOrWhiteSpace(picName))
                    {
                        // The element text, a file name, is written to the port as characters. No
                        // image data is read from it.
                        SerialPortPrint.Write(picName);
                    }
                }
                else if (row == "br")
                {
                    // A br row writes two runs of charWidth spaces and no CR/LF. For example,
                    // charWidth 32 gives 64 spaces.
                    SerialPortPrint.Write(new string(' ', charWidth));
                    SerialPortPrint.Write(new string(' ', charWidth));
                }
                else
                {
                    // Every other row is written as its text followed by CR/LF.
                    SerialPortPrint.Write(labelValue);
                    SerialPortPrint.Write("\r\n");
                }

            }
            // Two more runs of spaces follow the last element before the port is closed.
            SerialPortPrint.Write(new string(' ', charWidth));
            SerialPortPrint.Write(new string(' ', charWidth));
            }
            finally
            {
                SerialPortPrint.Close();
            }
        }
        /// <summary>
        /// A frame runs from a 0x01 byte to a 0x04 byte. Each incoming byte is queued. When the
        /// newest byte is 0x04, the loop drops bytes from the front until the queue starts with
        /// 0x01, then takes the whole queue as one frame and empties it.
        /// </summary>
        private void GetWeight(byte[] arrTemp)
        {
            // A malformed frame, such as a non-hex status digit or a non-numeric weight, throws
            // inside this try block. That frame has already been removed, and the bytes of arrTemp
            // after it are not queued.
            try
            {
                foreach (byte b in arrTemp)
                {
                    m_queBuf.Enqueue(b);
                    int flag = 4;

                    while (m_queBuf.ElementAt<byte>(m_queBuf.Count - 1) == (byte)flag)
                    {
                        if (m_queBuf.ElementAt(0) == (byte)1)
                        {

                            byte[] x = m_queBuf.ToArray();
                            m_queBuf.Clear();
                            // Frames must hold at least 13 bytes, up to the end of the weight
                            // field. Frames whose bytes 3 and 4 are the ASCII text "32" or "0A"
                            // are skipped without changing any value.
                            if (x.Length >= 13 && (x[3] != (byte)0x33 || x[4] != (byte)0x32) && (x[3] != 0x30 || x[4] != 0x41))
                            {

                                // Byte 2 is a single ASCII hex digit holding status bits. For
                                // example, '9' gives 0x09, which is stable (0x01) plus zero
                                // (0x08), and '5' gives stable plus the 0x04 bit.
                                byte flagb = Convert.ToByte(Encoding.ASCII.GetString(x, 2, 1), 16);
                                string strZF = Encoding.ASCII.GetString(x, 5, 1);
                                // Bytes 5 to 12 are an eight-character signed number in
                                // thousandths. For example, "+0001500" gives 1500 / 1000 = 1.5,
                                // and byte 5 also supplies the sign read on the line above.
                                WeightOut = Convert.ToDecimal(Encoding.ASCII.GetString(x, 5, 8)) / (decimal)1000;
                                // When bit 0x04 is set, a '+' sign marks overload and a '-' sign
                                // marks underload. When the bit is clear, both flags are false.
                                IsOverLoad = ((flagb & 0x04) > 0) && "+" == strZF;
                                IsBelowLoad = ((flagb & 0x04) > 0) && "-" == strZF;
                                IsStable = ((flagb & 0x01) > 0);
                                IsZero = ((flagb & 0x08) > 0);
                                // The net flag comes from the locally held tare, not from the
                                // frame.
                                IsSuttle = (tareWeight > 0);
                            }
                        }
                        else
                        {
                            // Bytes in front of a 0x01 are discarded one at a time. The loop
                            // continues while the 0x04 is still at the back of the queue.
                            m_queBuf.Dequeue();
                        }
                        // Ends the loop once the queue is empty, both after a frame is taken and
                        // after all leading bytes are dropped. ElementAt on an empty queue would
                        // throw.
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
        /// <summary>
        /// Reads every byte already waiting without blocking, parses it, and reports the current
        /// values. When no complete frame has arrived, the previous values are returned.
        /// </summary>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            // Reopens the port if it was closed, but does not set IsOpened.
            if (SerialPortCurrentInstance.IsOpen == false)
            {
                SerialPortCurrentInstance.Open();
                Log.WriteLog("SerialPortCurrentInstance.Open", "false", null);
            }
            // BytesToRead can be 0; the empty array then leaves every value unchanged.
            byte[] buffer = new byte[SerialPortCurrentInstance.BytesToRead];

            SerialPortCurrentInstance.Read(buffer, 0, buffer.Length);
            GetWeight(buffer);
            dictParams = new Dictionary<string, string>();
            dictParams.Add("IsStable", IsStable.ToString());
            dictParams.Add("IsZero", IsZero.ToString());
            dictParams.Add("IsSuttle", IsSuttle.ToString());
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());
            // Formatted with three decimals, so 1.5 becomes "1.500".
            dictParams.Add("Weight", weightOut.ToString("f3"));
            dictParams.Add("TareWeight", tareWeight.ToString("f3"));
            dictParams.Add("ErrorMessage", MessageOut);

        }

        /// <summary>
        /// 字符转十六进制
        /// </summary>
        private void SendCommandToADM(byte nADCmd, int nSetData, bool nUseData)
        {
            // Builds one frame. For example, DF_ADM_SET_ZERO (0x65) becomes 0x01, "65", 0x04, and
            // code 0x67 with data 250 becomes 0x01, "67000250", 0x04.
            string strSend = "";
            if (nUseData == true)
            {
                strSend = string.Format("\x01{0:X2}{1:D6}\x04", nADCmd, nSetData);
            }
            else
            {
                strSend = string.Format("\x01{0:X2}\x04", nADCmd);
            }
            // Written without an IsOpened check, so callers must check first. A closed port makes
            // Write throw InvalidOperationException.
            SerialPortCurrentInstance.Write(strSend);
        }
    }
}
