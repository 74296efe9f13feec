/*
 * Drives a serial customer display by writing control sequences and text through one static
 * SerialPort that every instance of the class shares. The port is built lazily from the static
 * CustomerDisplayInfo settings, whose getter fills in defaults, and Open can change the port name
 * before the port is used. DisplayData clears the screen, sends an indicator sequence from the
 * per-instance status table, and then sends the framed text. Its finally block closes the port, so
 * the other commands reopen it when they find it closed. Failures are logged through
 * Share.WriteLog and reported as false rather than thrown.
 */
namespace IxtaLor
{
    using System;
    using System.Collections.Generic;
    using System.IO.Ports;

    public class HISENSE_CL5000B : IIxtaLor
    {
        /// <summary>
        /// Static, so all instances share these settings. Only the CustomerDisplayInfo getter
        /// assigns it, yet GetCurrentSerialPort and GetSetSpeakCommand read the field directly, so
        /// that getter must have run before either of them.
        /// </summary>
        private static CustomerDisplayInfo customerDisplayInfo;
        /// <summary>
        /// Static port shared by every instance. It is built on the first read of CurrentSerialPort
        /// and kept until Open drops it for a different name.
        /// </summary>
        private static SerialPort serialPort;

        public static SerialPort CurrentSerialPort
        {
            get
            {
                // Builds the port only while the field is null; later reads return the same
                // object, whether it is open or closed.
                return (serialPort ?? (serialPort = GetCurrentSerialPort()));
            }
        }

        /// <summary>
        /// Creates the port, copies the stored line settings onto it and opens it; any exception
        /// from setup or Open is caught here and not passed to the caller.
        /// </summary>
        private static SerialPort GetCurrentSerialPort()
        {
            if (serialPort == null)
            {
                serialPort = new SerialPort();
                try
                {
                    // An empty or missing stored name falls back to COM4. A null settings object
                    // only affects the name, because the lines after it still read the field, so
                    // the getter must have created it first.
                    serialPort.PortName = string.IsNullOrEmpty((customerDisplayInfo == null) ? "" : customerDisplayInfo.PortName) ? "COM4" : customerDisplayInfo.PortName;
                    // With the getter's defaults this gives 9600 baud (0x2580), one stop bit, 8
                    // data bits and no parity.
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
        /// Maps a display command to its indicator bytes. Any unknown name falls to the PRICE
        /// indicator.
        /// </summary>
        private string GetSetLightCommand(string commandType)
        {
            string setLightCommand = string.Empty;
            // Upper-casing makes the match case-insensitive, so "total" and "TOTAL" pick the same
            // entry; a null commandType throws here.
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
        /// Builds a sound sequence only when IsCanUseSpeak and IsUseSpeak are both true and
        /// otherwise returns an empty string; the getter's defaults set IsCanUseSpeak to false.
        /// </summary>
        private string GetSetSpeakCommand(string commandType)
        {
            string setSpeakCommand = string.Empty;
            if (customerDisplayInfo.IsCanUseSpeak && customerDisplayInfo.IsUseSpeak)
            {
                // The four-value tail has 0x31 in the slot of the chosen command and 0x30 in the
                // others: PRICE sets the first slot, TOTAL the second, RECEIVE the third and
                // CHANGE the fourth, and unknown names match PRICE.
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
                // Two prefixes are added in turn, so the result reads 0x1f, 0x23, 0x31, 0x31 and
                // then the four flag values; for TOTAL that is 0x1f 0x23 0x31 0x31 0x30 0x31 0x30
                // 0x30.
                setSpeakCommand = string.Concat(new object[] { Share.GetCharByNumber(0x31), Share.GetCharByNumber(0x31), setSpeakCommand });
                setSpeakCommand = string.Concat(new object[] { Share.GetCharByNumber(0x1f), Share.GetCharByNumber(0x23), setSpeakCommand });
            }
            return setSpeakCommand;
        }

        /// <summary>
        /// Returns whether the port ends up open. Any exception from building or opening it is
        /// logged with the requested name and turned into false.
        /// </summary>
        public bool Open(string portName)
        {
            try
            {
                // The given port becomes the stored one; a port built on another name is dropped,
                // so the next read of CurrentSerialPort builds and opens the given one.
                if (!string.IsNullOrEmpty(portName))
                {
                    // Writing through the property creates the default settings if they are
                    // missing, so GetCurrentSerialPort later finds a non-null object carrying this
                    // name.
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
                Share.WriteLog("HISENSE_CL5000B", string.Format("Open({0})", portName), exc);
                return false;
            }
        }

        /// <summary>
        /// Sends one screen update. Whatever happens, the finally block closes the port, so every
        /// call leaves it closed. A null displayCommand or a write failure is logged and returns
        /// false.
        /// </summary>
        public bool DisplayData(string data, string displayCommand)
        {
            try
            {
                if (!CurrentSerialPort.IsOpen)
                {
                    CurrentSerialPort.Open();
                }
                // CLEAR only clears the screen and returns Clear's result; the finally block still
                // closes the port afterwards.
                if (displayCommand.ToUpper() == "CLEAR")
                {
                    return Clear();
                }
                // Clearing first puts the indicator and text onto an empty screen; Clear's result
                // is not checked here.
                Clear();
                // For "total", GetSetLightCommand returns the string built from 0x1b, 0x73, 50
                // (the TOTALOPEN entry); WriteLine then appends the port's NewLine.
                serialPort.WriteLine(GetSetLightCommand(displayCommand));
                // Null or empty data sends only the clear and the indicator, and the method still
                // returns true.
                if (!string.IsNullOrEmpty(data))
                {
                    // The text is framed by 0x1b, 0x51, 0x41 before it and 13 after it; for
                    // "12.50" the port gets those three values, then "12.50", then 13, then
                    // NewLine.
                    string s = Share.GetCharByNumber(0x1b) + Share.GetCharByNumber(0x51) + Share.GetCharByNumber(0x41) + data + Share.GetCharByNumber(13);
                    CurrentSerialPort.WriteLine(s);
                }
                return true;
            }
            catch (Exception exc)
            {
                Share.WriteLog("HISENSE_CL5000B", string.Format("DisplayData({0},{1})", data, displayCommand), exc);
                return false;
            }
            finally
            {
                // Runs on every path, including the CLEAR return and the catch.
                if (CurrentSerialPort.IsOpen)
                {
                    CurrentSerialPort.Close();
                }
            }
        }

        /// <summary>
        /// Init, Clear and OpenCurrencyBox open the port first when it is closed, such as after
        /// DisplayData has closed it.
        /// </summary>
        public bool Init()
        {
            try
            {
                if (!CurrentSerialPort.IsOpen)
                {
                    CurrentSerialPort.Open();
                }
                // Sends 0x1b then 0x40, followed by the port's NewLine.
                CurrentSerialPort.WriteLine(Share.GetCharByNumber(0x1b) + Share.GetCharByNumber(0x40));
                return true;
            }
            catch (Exception exc)
            {
                Share.WriteLog("HISENSE_CL5000B", "Init()", exc);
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
                // Sends the single value 12 plus NewLine; DisplayData calls this before each
                // update.
                CurrentSerialPort.WriteLine(Share.GetCharByNumber(12));
                return true;
            }
            catch (Exception exc)
            {
                Share.WriteLog("HISENSE_CL5000B", "Clear()", exc);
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
                // Sends 2 then 0x4d plus NewLine; a failure is logged and returns false.
                CurrentSerialPort.WriteLine(Share.GetCharByNumber(2) + Share.GetCharByNumber(0x4d));
                return true;
            }
            catch (Exception exc)
            {
                Share.WriteLog("HISENSE_CL5000B", "OpenCurrencyBox()", exc);
            }
            return false;
        }

        /// <summary>
        /// Closes the port if it is open, then disposes it; any exception returns false without
        /// being logged.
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
        /// Creates the shared settings on the first read with this model's defaults: 9600 baud, one
        /// stop bit, 8 data bits and a DefaultDisplayCnt of 8. No PortName is set here, so the port
        /// uses COM4 until Open supplies a name.
        /// </summary>
        public CustomerDisplayInfo CustomerDisplayInfo
        {
            get
            {
                if (customerDisplayInfo == null)
                {
                    customerDisplayInfo = new CustomerDisplayInfo();
                    customerDisplayInfo.CustomerDisplayType = "HISENSE_CL5000B";
                    customerDisplayInfo.CustomerDisplayName = "HISENSE_CL5000B";
                    customerDisplayInfo.StopBits = StopBits.One;
                    customerDisplayInfo.BaudRate = 0x2580;
                    customerDisplayInfo.DataBits = 8;
                    customerDisplayInfo.IsCanUseSpeak = false;
                    customerDisplayInfo.IsCanDynamicPrice = false;
                    customerDisplayInfo.IsCanOpenCurrencyBox = false;
                    customerDisplayInfo.IsCanDoubleRowDisplay = false;
                    customerDisplayInfo.DefaultDisplayCnt = 8;
                    // DisplayCommand builds a new dictionary on each read, and the settings keep
                    // the one made here; DisplayData in this class takes its indicators from
                    // statusDic, not from these values.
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
        /// Per-instance table, unlike the static port and settings; it is filled on the first
        /// GetStatusCommand call of each instance.
        /// </summary>
        private Dictionary<string, int[]> statusDic = new Dictionary<string, int[]>();

        /// <summary>
        /// Concatenates the Share.GetCharByNumber result for each value in order; an empty array
        /// gives an empty string and a null array throws.
        /// </summary>
        public string GetStringFormArray(int[] intArray)
        {
            string returnString = string.Empty;
            for (int i = 0; i < intArray.Length; i++)
            {
                returnString = returnString + Share.GetCharByNumber(intArray[i]);
            }
            return returnString;
        }

        /// <summary>
        /// Dictionary.Add throws on a key that already exists, so calling this a second time on the
        /// same instance fails; GetStatusCommand avoids that by checking for PRICEOPEN first.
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
        /// Fills the table on first use, then maps the upper-cased name to its OPEN entry, and
        /// unknown names use PRICEOPEN; for example "welcome" yields the string built from 0x1b,
        /// 0x73, 0x30. The CLOSE keys are never read here.
        /// </summary>
        private string GetStatusCommand(string commandType)
        {
            string returnCommand = string.Empty;
            if (!statusDic.ContainsKey("PRICEOPEN"))
            {
                FillStatusDic();
            }
            switch (commandType.ToUpper())
            {
                case "PRICE":
                    returnCommand = GetStringFormArray(statusDic["PRICEOPEN"]);
                    break;

                case "TOTAL":
                    returnCommand = GetStringFormArray(statusDic["TOTALOPEN"]);
                    break;

                case "RECEIVE":
                    returnCommand = GetStringFormArray(statusDic["RECEIVEOPEN"]);
                    break;

                case "CHANGE":
                    returnCommand = GetStringFormArray(statusDic["CHANGEOPEN"]);
                    break;
                case "WELCOME":
                    returnCommand = GetStringFormArray(statusDic["WELCOMEOPEN"]);
                    break;
                default:
                    returnCommand = GetStringFormArray(statusDic["PRICEOPEN"]);
                    break;
            }
            return returnCommand;
        }
    }
}
