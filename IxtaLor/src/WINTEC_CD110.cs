/*
 * Drives a serial customer display through static fields, so every instance shares one settings
 * object and one SerialPort. The string DisplayData looks up a command name in DisplayCommand,
 * parses its numeric code and hands it to the int overload. That overload opens the port if needed
 * and writes a clear, a mode and a text sequence.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;

namespace IxtaLor
{
    public class WINTEC_CD110 : IIxtaLor
    {
        /// <summary>
        /// Built on the first read of CustomerDisplayInfo and then reused, so a PortName set by
        /// Open persists for all instances.
        /// </summary>
        static CustomerDisplayInfo customerDisplayInfo = null;
        public CustomerDisplayInfo CustomerDisplayInfo
        {
            get
            {
                if (customerDisplayInfo == null)
                {
                    customerDisplayInfo = new CustomerDisplayInfo();
                    customerDisplayInfo.CustomerDisplayType = "WINTEC_CD110";
                    customerDisplayInfo.CustomerDisplayName = "WINTEC_CD110 中科英泰";
                    // Used unless Open is given a non-empty port name.
                    customerDisplayInfo.PortName = "COM4";
                    customerDisplayInfo.BaudRate = 9600;
                    customerDisplayInfo.StopBits = StopBits.One;
                    customerDisplayInfo.DataBits = 8;
                    customerDisplayInfo.IsCanUseSpeak = false;
                    customerDisplayInfo.IsCanDynamicPrice = false;
                    customerDisplayInfo.IsCanOpenCurrencyBox = false;
                    customerDisplayInfo.IsCanDoubleRowDisplay = false;
                    customerDisplayInfo.DefaultDisplayCnt = 8;
                    // The DisplayCommand getter builds a new dictionary on each read, so this
                    // stores its own instance.
                    customerDisplayInfo.DisplayCommand = DisplayCommand;
                }
                return customerDisplayInfo;
            }
        }
        /// <summary>
        /// Built from the stored settings on first use; Open disposes and clears it when asked for
        /// a different port name.
        /// </summary>
        static SerialPort _serialPort;
        static SerialPort CurrentSerialPort
        {
            get
            {
                // Reads the static field, not the property, so CustomerDisplayInfo must have been
                // read before the first build, or this throws NullReferenceException.
                if (_serialPort == null)
                {
                    _serialPort = new SerialPort();
                    _serialPort.PortName = customerDisplayInfo.PortName;
                    _serialPort.BaudRate = customerDisplayInfo.BaudRate;
                    _serialPort.StopBits = customerDisplayInfo.StopBits;
                    _serialPort.DataBits = customerDisplayInfo.DataBits;
                }
                return _serialPort;
            }
        }

        /// <summary>
        /// Keys are upper case and looked up with the default case-sensitive comparer, so callers
        /// upper-case first; e.g. "total" becomes "TOTAL", which gives "2".
        /// </summary>
        public static Dictionary<string, string> DisplayCommand
        {
            get
            {
                return new Dictionary<string, string> {
                   {"CLEAR","0"},
                   {"PRICE","1"},
                   {"TOTAL","2"},
                   {"RECEIVE","3"},
                   {"CHANGE","4"}
               };
            }
        }

        public void DisplayData(string data,int dispiayType)
        {
            // Opens on demand, so displaying works without a prior Open; exceptions here propagate
            // to the caller.
            if (!CurrentSerialPort.IsOpen)
            {
                CurrentSerialPort.Open();
            }
            //清屏
            CurrentSerialPort.WriteLine(((char)0X0C).ToString());
            //设置显示光标位置，长度 1
            string command = ((char)0X1B).ToString() + ((char)0X73).ToString() + ((char)dispiayType).ToString();
            // The code goes out as the char of its value, e.g. TOTAL's 2 becomes 0x02, not the
            // digit '2'.
            CurrentSerialPort.WriteLine(command);
            //写入内容
            if (!string.IsNullOrEmpty(data))
            {
                // Skipped for null or empty data, leaving a cleared screen with only the code set.
                CurrentSerialPort.WriteLine(((char)0X1B).ToString() + ((char)0X51).ToString() + ((char)0X41).ToString()+ data+((char)0X0D).ToString());
            }
        }
        public bool Open(string portName)
        {
            try
            {
                // The given port becomes the stored one; a port built on another name is dropped,
                // so the next read of CurrentSerialPort builds and opens the given one.
                if (!string.IsNullOrEmpty(portName))
                {
                    CustomerDisplayInfo.PortName = portName;
                    // The comparison ignores case, so "com4" keeps an existing COM4 port.
                    if (_serialPort != null && !string.Equals(_serialPort.PortName, portName, StringComparison.OrdinalIgnoreCase))
                    {
                        // The old port is disposed before the reference is dropped, so its handle
                        // is released first.
                        _serialPort.Dispose();
                        _serialPort = null;
                    }
                }
                if (!CurrentSerialPort.IsOpen)
                {
                    CurrentSerialPort.Open();
                }
                // Reports the actual port state.
                return CurrentSerialPort.IsOpen;
            }
            catch (Exception ex)
            {
                Share.WriteLog(this.CustomerDisplayInfo.CustomerDisplayType, string.Format("Open({0})", portName), ex);
            }
            // Reached only after an exception has been logged.
            return false;
        }
        public bool Init()
        {
            return true;
        }
        /// <summary>
        /// A null name throws at ToUpper, and an unknown name throws at the lookup; both are
        /// logged, and the method still returns true.
        /// </summary>
        public bool DisplayData(string data, string commandType)
        {
            try
            {
                commandType = commandType.ToUpper();
                int intCommandCode = 0;
                // A parse failure leaves 0; every value in DisplayCommand is a digit string.
                int.TryParse(DisplayCommand[commandType], out intCommandCode);//下标命令
                //显示
                DisplayData(data, intCommandCode);
            }
            catch (Exception ex)
            {
                Share.WriteLog(this.CustomerDisplayInfo.CustomerDisplayType, "DisplayData:" + data + ";commandType:" + commandType, ex);

            }
            return true;
        }
        /// <summary>
        /// Matches IsCanOpenCurrencyBox being false for this model.
        /// </summary>
        public bool OpenCurrencyBox()
        {
            return false;
        }

        /// <summary>
        /// Closes and disposes the one shared port, affecting every instance, and returns true even
        /// when an exception was logged.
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
            }
            catch (Exception ex)
            {
                Share.WriteLog(this.CustomerDisplayInfo.CustomerDisplayType, "Close", ex);
            }
            return true;
        }

    }
}
