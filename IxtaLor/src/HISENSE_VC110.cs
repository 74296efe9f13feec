/*
 * Controls a serial customer display by writing byte sequences and text to a single static
 * SerialPort that all instances share. Static settings come from the CustomerDisplayInfo getter,
 * and the port is created from them the first time CurrentSerialPort is read. Open can replace the
 * port name before that happens. DisplayData clears the screen, lights an indicator chosen through
 * a per-instance status table, writes the framed text and closes the port in finally; Init, Clear
 * and OpenCurrencyBox reopen it when needed. Errors are logged under "Hisense_VC110" and returned
 * as false.
 */
namespace IxtaLor
{
    using System;
    using System.Collections.Generic;
    using System.IO.Ports;

    public class HISENSE_VC110 : IIxtaLor
    {
        /// <summary>
        /// Shared by all instances and assigned only in the CustomerDisplayInfo getter;
        /// GetCurrentSerialPort and GetSetSpeakCommand read the field directly, so the getter has
        /// to run before them.
        /// </summary>
        private static CustomerDisplayInfo customerDisplayInfo;
        /// <summary>
        /// One port object for the class; created lazily by CurrentSerialPort and replaced only
        /// when Open receives a different name.
        /// </summary>
        private static SerialPort serialPort;

        public static SerialPort CurrentSerialPort
        {
            get
            {
                // The port is built only while the field is null, and every later read returns
                // that same object.
                return (serialPort ?? (serialPort = GetCurrentSerialPort()));
            }
        }

        /// <summary>
        /// Builds the port, applies the stored settings and opens it; exceptions raised while
        /// configuring or opening are handled inside and not rethrown.
        /// </summary>
        private static SerialPort GetCurrentSerialPort()
        {
            if (serialPort == null)
            {
                serialPort = new SerialPort();
                try
                {
                    // With no stored name the port defaults to COM2; the settings object itself
                    // must exist, because the next lines read its BaudRate, StopBits and DataBits.
                    serialPort.PortName = string.IsNullOrEmpty((customerDisplayInfo == null) ? "" : customerDisplayInfo.PortName) ? "COM2" : customerDisplayInfo.PortName;
                    // The getter's defaults give 9600 baud (0x2580), one stop bit and 8 data bits;
                    // parity is fixed to None.
                    serialPort.BaudRate = customerDisplayInfo.BaudRate;
                    serialPort.StopBits = customerDisplayInfo.StopBits;
                    serialPort.DataBits = customerDisplayInfo.DataBits;
                    serialPort.Parity = Parity.None;
                    serialPort.Open();
                }
                catch (Exception)
                {
                    serialPort.Close();
                    serialPort.Dispose();
                }
            }
            return serialPort;
        }

        /// <summary>
        /// Unknown names light the PRICE indicator.
        /// </summary>
        private string GetSetLightCommand(string commandType)
        {
            string setLightCommand = string.Empty;
            // ToUpper makes the lookup case-insensitive ("change" and "CHANGE" behave alike);
            // passing null throws.
            switch (commandType.ToUpper())
            {
                case "PRICE":
                    setLightCommand = GetStatusCommand("PRICE");
                    break;

                case "TOTAL":
                    setLightCommand = GetStatusCommand("TOTAL");
                    break;

                case "RECEIVE":
                    setLightCommand = GetStatusCommand("RECEIVE");
                    break;

                case "CHANGE":
                    setLightCommand = GetStatusCommand("CHANGE");
                    break;

                case "WELCOME":
                    setLightCommand = GetStatusCommand("WELCOME");
                    break;

                default:
                    setLightCommand = GetStatusCommand("PRICE");
                    break;
            }
            return setLightCommand;
        }

        /// <summary>
        /// Returns an empty string unless both IsCanUseSpeak and IsUseSpeak are true; the getter's
        /// defaults leave IsCanUseSpeak false.
        /// </summary>
        private string GetSetSpeakCommand(string commandType)
        {
            string setSpeakCommand = string.Empty;
            if (customerDisplayInfo.IsCanUseSpeak && customerDisplayInfo.IsUseSpeak)
            {
                // Each command sets 0x31 in one of four positions and 0x30 in the rest, in the
                // order PRICE, TOTAL, RECEIVE, CHANGE; an unrecognised name gets the PRICE
                // pattern.
                switch (commandType.ToUpper())
                {
                    case "PRICE":
                        setSpeakCommand = string.Concat(new object[] { Share.GetCharByNumber(0x31), Share.GetCharByNumber(0x30), Share.GetCharByNumber(0x30), Share.GetCharByNumber(0x30) });
                        break;

                    case "TOTAL":
                        setSpeakCommand = string.Concat(new object[] { Share.GetCharByNumber(0x30), Share.GetCharByNumber(0x31), Share.GetCharByNumber(0x30), Share.GetCharByNumber(0x30) });
                        break;

                    case "RECEIVE":
                        setSpeakCommand = string.Concat(new object[] { Share.GetCharByNumber(0x30), Share.GetCharByNumber(0x30), Share.GetCharByNumber(0x31), Share.GetCharByNumber(0x30) });
                        break;

                    case "CHANGE":
                        setSpeakCommand = string.Concat(new object[] { Share.GetCharByNumber(0x30), Share.GetCharByNumber(0x30), Share.GetCharByNumber(0x30), Share.GetCharByNumber(0x31) });
                        break;

                    default:
                        setSpeakCommand = string.Concat(new object[] { Share.GetCharByNumber(0x31), Share.GetCharByNumber(0x30), Share.GetCharByNumber(0x30), Share.GetCharByNumber(0x30) });
                        break;
                }
                // Prefixes are added inner first, so the final order is 0x1f, 0x23, 0x31, 0x31 and
                // then the four flags; RECEIVE gives 0x1f 0x23 0x31 0x31 0x30 0x30 0x31 0x30.
                setSpeakCommand = string.Concat(new object[] { Share.GetCharByNumber(0x31), Share.GetCharByNumber(0x31), setSpeakCommand });
                setSpeakCommand = string.Concat(new object[] { Share.GetCharByNumber(0x1f), Share.GetCharByNumber(0x23), setSpeakCommand });
            }
            return setSpeakCommand;
        }

        /// <summary>
        /// The result is the port's IsOpen state after the attempt; exceptions are logged with the
        /// requested name and give false.
        /// </summary>
        public bool Open(string portName)
        {
            try
            {
                // The given port becomes the stored one; a port built on another name is dropped,
                // so the next read of CurrentSerialPort builds and opens the given one.
                if (!string.IsNullOrEmpty(portName))
                {
                    // Going through the property makes sure the default settings exist before the
                    // name is stored, so the port built next sees the new name.
                    CustomerDisplayInfo.PortName = portName;
                    if (serialPort != null && !string.Equals(serialPort.PortName, portName, StringComparison.OrdinalIgnoreCase))
                    {
                        serialPort.Dispose();
                        serialPort = null;
                    }
                }
                if (!CurrentSerialPort.IsOpen)
                {
                    CurrentSerialPort.Open();
                }
                return CurrentSerialPort.IsOpen;
            }
            catch (Exception exc)
            {
                Share.WriteLog("Hisense_VC110", string.Format("Open({0})", portName), exc);
                return false;
            }
        }

        /// <summary>
        /// Writes one screen update. The finally block closes the port on every path, so the port
        /// is closed after each call. Exceptions, including those from a null displayCommand, are
        /// logged and return false.
        /// </summary>
        public bool DisplayData(string data, string displayCommand)
        {
            try
            {
                if (!CurrentSerialPort.IsOpen)
                {
                    CurrentSerialPort.Open();
                }
                // CLEAR returns Clear's result without sending an indicator or text; the port is
                // still closed afterwards by finally.
                if (displayCommand.ToUpper() == "CLEAR")
                {
                    return Clear();
                }
                // Clears before the indicator and text so they land on a blank screen; the
                // returned bool is ignored.
                Clear();
                // GetSetLightCommand maps the command to its status bytes, for "receive" the
                // string from 0x1b, 0x73, 0x33; WriteLine appends NewLine.
                serialPort.WriteLine(GetSetLightCommand(displayCommand));
                // With null or empty data only the clear and indicator go out, and the method
                // still returns true.
                if (!string.IsNullOrEmpty(data))
                {
                    // The frame is 0x1b, 0x51, 0x41, then the data, then 13; "8.00" is sent as
                    // those three values, "8.00", 13 and NewLine.
                    string s = Share.GetCharByNumber(0x1b) + Share.GetCharByNumber(0x51) + Share.GetCharByNumber(0x41) + data + Share.GetCharByNumber(13);
                    CurrentSerialPort.WriteLine(s);
                }
                return true;
            }
            catch (Exception exc)
            {
                Share.WriteLog("Hisense_VC110", string.Format("DisplayData({0},{1})", data, displayCommand), exc);
                return false;
            }
            finally
            {
                // Executes on success, on the early CLEAR return and after the catch.
                if (CurrentSerialPort.IsOpen)
                {
                    CurrentSerialPort.Close();
                }
            }
        }

        /// <summary>
        /// Opens the port first when it is closed, such as after DisplayData has closed it.
        /// </summary>
        public bool Init()
        {
            try
            {
                if (!CurrentSerialPort.IsOpen)
                {
                    CurrentSerialPort.Open();
                }
                // Writes 0x1b and 0x40, then NewLine.
                CurrentSerialPort.WriteLine(Share.GetCharByNumber(0x1b) + Share.GetCharByNumber(0x40));
                return true;
            }
            catch (Exception exc)
            {
                Share.WriteLog("Hisense_VC110", "Init()", exc);
            }
            return false;
        }

        public bool Clear()
        {
            try
            {
                if (!CurrentSerialPort.IsOpen)
                {
                    CurrentSerialPort.Open();
                }
                // Writes the single value 12 and NewLine; DisplayData calls this first on each
                // update.
                CurrentSerialPort.WriteLine(Share.GetCharByNumber(12));
                return true;
            }
            catch (Exception exc)
            {
                Share.WriteLog("Hisense_VC110", "Clear()", exc);
            }
            return false;
        }

        public bool OpenCurrencyBox()
        {
            try
            {
                if (!CurrentSerialPort.IsOpen)
                {
                    CurrentSerialPort.Open();
                }
                // Writes 2 and 0x4d, then NewLine; failures are logged and give false.
                CurrentSerialPort.WriteLine(Share.GetCharByNumber(2) + Share.GetCharByNumber(0x4d));
                return true;
            }
            catch (Exception exc)
            {
                Share.WriteLog("Hisense_VC110", "OpenCurrencyBox()", exc);
            }
            return false;
        }

        /// <summary>
        /// Closes an open port and disposes it; exceptions give false and are not logged.
        /// </summary>
        public bool Close()
        {
            try
            {
                if (CurrentSerialPort.IsOpen)
                {
                    CurrentSerialPort.Close();
                }
                CurrentSerialPort.Dispose();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// The first read builds the shared settings with 9600 baud, one stop bit, 8 data bits and
        /// 8 as DefaultDisplayCnt. The getter sets no PortName, so GetCurrentSerialPort uses COM2
        /// until Open stores a name.
        /// </summary>
        public CustomerDisplayInfo CustomerDisplayInfo
        {
            get
            {
                if (customerDisplayInfo == null)
                {
                    customerDisplayInfo = new CustomerDisplayInfo();
                    customerDisplayInfo.CustomerDisplayType = "HISENSE_VC110";
                    customerDisplayInfo.CustomerDisplayName = "HISENSE_VC110";
                    customerDisplayInfo.StopBits = StopBits.One;
                    customerDisplayInfo.BaudRate = 0x2580;
                    customerDisplayInfo.DataBits = 8;
                    customerDisplayInfo.IsCanUseSpeak = false;
                    customerDisplayInfo.IsCanDynamicPrice = false;
                    customerDisplayInfo.IsCanOpenCurrencyBox = false;
                    customerDisplayInfo.IsCanDoubleRowDisplay = false;
                    customerDisplayInfo.DefaultDisplayCnt = 8;
                    // DisplayCommand returns a fresh dictionary each time, and this one is kept in
                    // the settings; DisplayData here chooses indicators through statusDic, not
                    // through these codes.
                    customerDisplayInfo.DisplayCommand = DisplayCommand;
                }
                return customerDisplayInfo;
            }
        }

        public Dictionary<string, string> DisplayCommand
        {
            get
            {
                return new Dictionary<string, string> { { "CLEAR", "0" }, { "WELCOME", "1" }, { "PRICE", "2" }, { "TOTAL", "3" }, { "RECEIVE", "4" }, { "CHANGE", "5" } };
            }
        }

        /// <summary>
        /// Belongs to each instance, while port and settings are static; the first GetStatusCommand
        /// call on an instance fills it.
        /// </summary>
        private Dictionary<string, int[]> statusDic = new Dictionary<string, int[]>();

        /// <summary>
        /// Appends Share.GetCharByNumber of each value in turn; an empty array yields an empty
        /// string and a null array throws.
        /// </summary>
        public string GetStringFormArray(int[] intArray)
        {
            string str = string.Empty;
            for (int i = 0; i < intArray.Length; i++)
            {
                str = str + Share.GetCharByNumber(intArray[i]);
            }
            return str;
        }

        /// <summary>
        /// A second call on the same instance throws, because Add rejects existing keys;
        /// GetStatusCommand calls this only while PRICEOPEN is absent.
        /// </summary>
        public void FillStatusDic()
        {
            statusDic.Add("PRICEOPEN", new int[] { 0x1b, 0x73, 0x31});
            statusDic.Add("PRICECLOSE", new int[] { 0x1b, 0x73, 0x31});
            statusDic.Add("TOTALCLOSE", new int[] { 0x1b, 0x73, 50 });
            statusDic.Add("TOTALOPEN", new int[] { 0x1b, 0x73, 50 });
            statusDic.Add("RECEIVEOPEN", new int[] { 0x1b, 0x73, 0x33 });
            statusDic.Add("RECEIVECLOSE", new int[] { 0x1b, 0x73, 0x33 });
            statusDic.Add("CHANGEOPEN", new int[] { 0x1b, 0x73, 0x34 });
            statusDic.Add("CHANGECLOSE", new int[] { 0x1b, 0x73, 0x34 });
            statusDic.Add("WELCOMEOPEN", new int[] { 0x1b, 0x73, 0x30 });
            statusDic.Add("WELCOMECLOSE", new int[] { 0x1b, 0x73, 0x30 });
        }

        /// <summary>
        /// Fills the table if needed, then returns the OPEN entry for the upper-cased name, with
        /// unknown names falling to PRICEOPEN; "price" gives the string from 0x1b, 0x73, 0x31.
        /// CLOSE entries are not used.
        /// </summary>
        private string GetStatusCommand(string commandType)
        {
            string str = string.Empty;
            if (!statusDic.ContainsKey("PRICEOPEN"))
            {
                FillStatusDic();
            }
            switch (commandType.ToUpper())
            {
                case "PRICE":
                    str = GetStringFormArray(statusDic["PRICEOPEN"]);
                    break;

                case "TOTAL":
                    str = GetStringFormArray(statusDic["TOTALOPEN"]);
                    break;

                case "RECEIVE":
                    str = GetStringFormArray(statusDic["RECEIVEOPEN"]);
                    break;

                case "CHANGE":
                    str = GetStringFormArray(statusDic["CHANGEOPEN"]);
                    break;

                case "WELCOME":
                    str = GetStringFormArray(statusDic["WELCOMEOPEN"]);
                    break;

                default:
                    str = GetStringFormArray(statusDic["PRICEOPEN"]);
                    break;
            }
            return str;
        }
    }
}
