/*
 * Drives a PC scale over one serial port and a cash drawer over another. ScaleInit stores the port
 * settings and Open builds the SerialPort from them. Each GetScaleReturnParams call reads the
 * buffered bytes, lets GetWeight decode a 16-byte frame into the shared weight and status fields,
 * and returns those fields as strings. SendZero and SendTare write two-byte commands to the scale
 * port. The cash-drawer settings live in the static DictParams: SetCashDrawer updates it, and
 * OpenCashDrawer reads it on a background task that opens its own port, writes the configured
 * bytes and closes the port.
 */
using System;
using System.IO.Ports;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Linq.Expressions;
using Quanerel.Core;
using System.Security.Cryptography;
using System.Drawing.Printing;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using System.Reflection.Emit;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Data;



namespace CalculateWeightScale
{
    public class Elanda_PC100 : CalulateWeight
    {
        //返回给界面的数据参数
        public static string ScaleNameType = "易联达_PC100-PC秤*Elanda_PC100";
        public static string ScaleTip = "1、端口默认为COM1，可根据情况自行选择\r\n2、波特率：9600\r\n3、数据位：8位\r\n4、停止位：1个\r\n5、奇偶校验：无"+"\r\n6、打印请使用指令打印，端口默认值为LPT1";
        /// <summary>
        /// Static, so every instance shares one set of cash-drawer settings; the constructor
        /// refills it and SetCashDrawer overwrites single keys.
        /// </summary>
        public static Dictionary<string, string> DictParams = new Dictionary<string, string>();//这些参数只是为了给现有的钱箱设置而用的
        /// <summary>
        /// Declared new, so it hides the base defaultArguments; these defaults come back only when
        /// the call is made through this type.
        /// </summary>
        public static new Dictionary<string, string> defaultArguments()
        {
            return new Dictionary<string, string>()
            {
                {"WeighPort","COM1"},
                {"BaudRate","9600"},
                {"DataLength","8"},
                {"StopLength","1"},
                {"OddEven","0"}
            };
        }
        public Elanda_PC100() : base()
        {

            // Because DictParams is static, each new instance replaces it with these three
            // defaults and drops any values an earlier SetCashDrawer call stored.
            DictParams = new Dictionary<string, string>();
            DictParams.Add("Retail_MoneyBox_Port", "COM2");
            DictParams.Add("Retail_MoneyBox_BaudRate", "115200");
            // Comma-separated decimal byte values, which OpenCashDrawer splits and converts into
            // the bytes it writes.
            DictParams.Add("Retail_MoneyBox_Dictate", "27,112,0,60,255");
        }

        /// <summary>
        /// Expects at least five strings: baud rate, data bits, port name, a code that picks
        /// StopBits and a code that picks Parity. Example: {"9600","8","COM1","0","0"} gives 9600
        /// baud, 8 data bits, COM1, StopBits.One and Parity.None. The values take effect only at
        /// the next Open that creates a port.
        /// </summary>
        public override void ScaleInit(string[] comParams)
        {
            // A null array is only logged here; the first index below then throws, the catch logs
            // that too, and every setting keeps its old value.
            if (comParams == null)
                Log.WriteLog("易联达_PC100-PC秤的ScaleInit：", "初始参数为空");

            try
            {
                // Fields are assigned in order, so if a later element is missing or not a number,
                // the earlier ones are already changed when the exception is logged.
                BaudRate = Convert.ToInt32(comParams[0].ToString());
                DataBits = Convert.ToInt32(comParams[1].ToString());
                PortName = Convert.ToString(comParams[2].ToString());
                string astrParity = Convert.ToString(comParams[3].ToString());
                string aStrStopBits = Convert.ToString(comParams[4].ToString());
                // Codes "0", "1" and any unknown value all give one stop bit; "2" gives two and
                // "3" one and a half.
                switch (astrParity)
                {
                    case "0":
                        StopBits = StopBits.One;
                        break;
                    case "1":
                        StopBits = StopBits.One;
                        break;
                    case "2":
                        StopBits = StopBits.Two;
                        break;
                    case "3":
                        StopBits = StopBits.OnePointFive;
                        break;
                    default:
                        StopBits = StopBits.One;
                        break;
                }
                // "0" and unknown codes give no parity; "1" to "4" select Odd, Even, Mark and
                // Space.
                switch (aStrStopBits)
                {
                    case "0":
                        MyParity = Parity.None;
                        break;
                    case "1":
                        MyParity = Parity.Odd;
                        break;
                    case "2":
                        MyParity = Parity.Even;
                        break;
                    case "3":
                        MyParity = Parity.Mark;
                        break;
                    case "4":
                        MyParity = Parity.Space;
                        break;
                    default:
                        MyParity = Parity.None;
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("易联达_PC100-PC秤", "ScaleInit: " + ex.ToString());
            }

        }

        /// <summary>
        /// A new SerialPort is created and opened only while IsOpened is false, so a second Open
        /// call without Close keeps the port that is already open.
        /// </summary>
        public override void Open()
        {
            try
            {
                if (!IsOpened)
                {
                    SerialPortCurrentInstance = new SerialPort(PortName, BaudRate, MyParity, DataBits, StopBits);
                    SerialPortCurrentInstance.Open();
                    // Taken from the port instead of being set to true, so later calls see the
                    // port's real state.
                    IsOpened = SerialPortCurrentInstance.IsOpen;
                }

                Log.WriteLog("易联达_PC100-PC秤",
                    "请求打开端口状态：" + IsOpened + " " +
                    PortName + " " + BaudRate + " " + MyParity + " " + DataBits + " " + StopBits);
            }
            catch (Exception ex)
            {
                // If building or opening the port throws, IsOpened stays false and the next Open
                // call tries again with a new SerialPort.
                Log.WriteLog("易联达_PC100-PC秤", "Open打开异常：" + ex.Message);
            }
        }

        public override void Close()
        {
            try
            {
                // Skipped while IsOpened is false, so a second Close does nothing.
                if (IsOpened)
                {
                    SerialPortCurrentInstance.Close();
                    // Re-read from the port, so a successful close clears IsOpened and lets Open
                    // build a fresh SerialPort.
                    IsOpened = SerialPortCurrentInstance.IsOpen;
                    Log.WriteLog("易联达_PC100-PC秤的关闭串口：", IsOpened.ToString());
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("易联达_PC100-PC秤：", "Close改变异常：" + ex.Message);
            }
        }

        /// <summary>
        /// Reads every byte buffered since the last call and decodes them only when at least 16
        /// arrived. Shorter reads are consumed and discarded, and the dictionary then repeats the
        /// last decoded state. Weight and TareWeight use "f3", so 1.5 is reported as "1.500".
        /// tareWeight and MessageOut are not changed in this class.
        /// </summary>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            if (SerialPortCurrentInstance.IsOpen)
            {
                // BytesToRead can be 0; that gives an empty array, a read of nothing and no
                // decode.
                byte[] arrTemp = new byte[SerialPortCurrentInstance.BytesToRead];
                SerialPortCurrentInstance.Read(arrTemp, 0, arrTemp.Length);
                if (arrTemp.Length >= 16)
                    GetWeight(arrTemp);
            }
            dictParams = new Dictionary<string, string>();
            dictParams.Add("IsStable", IsStable.ToString());
            dictParams.Add("IsZero", IsZero.ToString());
            dictParams.Add("IsSuttle", IsSuttle.ToString());
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());
            dictParams.Add("Weight", WeightOut.ToString("f3"));
            dictParams.Add("TareWeight", tareWeight.ToString("f3"));
            dictParams.Add("ErrorMessage", MessageOut);
        }

        /// <summary>
        /// 处理重量字符串
        /// </summary>
        /// <param name="arrTemp">[0]=0x01,[1]=0x02,[2]='S',[3..9]=重量,[15]=状态位</param>
        private void GetWeight(byte[] arrTemp)
        {
            try
            {
                // Only a buffer that starts with the header bytes is decoded, so a read that began
                // mid-frame updates nothing. Bytes after the first 16 are ignored, so of several
                // buffered frames only the first counts.
                if (arrTemp[0] == 0x01 && arrTemp[1] == 0x02)//判段是否是协议中重量返回的第一位和第二位
                {
                    byte flag = arrTemp.ElementAt(15);//第十六位为状态位
                    // Each flag is one bit of byte 15; for example 0x30 sets IsZero and IsSuttle
                    // and clears IsOverLoad.
                    IsZero = (flag & 0x10) == 0x10;
                    IsSuttle = (flag & 0x20) == 0x20;
                    IsOverLoad = (flag & 0x40) == 0x40;
                    IsStable = (arrTemp[2] == 83);//'S' 表示稳定
                    // Seven ASCII characters from index 3 are parsed with the current culture, so
                    // " 01.250" becomes 1.250. The flags above are already set, so a parse failure
                    // leaves the new flags next to the previous WeightOut.
                    WeightOut = Convert.ToDecimal(Encoding.ASCII.GetString(arrTemp, 3, 7));
                }
            }
            catch (Exception exc)
            {
                Log.WriteLog("易联达_PC100-PC秤", "GetScaleReturnParams: " + exc.ToString());
            }
        }
        
        /// <summary>
        /// 用串口发送按键指令
        /// </summary>
        public override void SendZero()
        {
            try
            {
                // Logs the zero flag as it was before the command. The command goes out through
                // SendDataToScale, which this class does not override.
                Log.WriteLog("易联达_PC100-PC秤清零", "IsZero =>" + IsZero.ToString());
                byte[] buffer = new byte[] {0xff,0x0a};
                SendDataToScale(buffer);//发送清零命令
            }
            catch (Exception ex)
            {
                Log.WriteLog("易联达_PC100-PC秤清零", "SendZero ：" + ex.ToString());
            }
        }


        /// <summary>
        /// 用串口发送按键指令
        /// </summary>
        /// <param name="rbuf"></param>
        public override void SendTare(string rbuf)
        {
            try
            {
                Log.WriteLog("易联达_PC100-PC秤去皮", "IsSuttle =>" + IsSuttle.ToString());
                // The rbuf argument is not used; every call sends the same two-byte tare command.
                byte[] buffer =new byte[]{0xff,0x0b };
                SendDataToScale(buffer);//发送去皮命令
                
            }
            catch (Exception ex)
            {
                Log.WriteLog("易联达_PC100-PC秤去皮", "SendTare ：" + ex.ToString());
            }
        }
        //打开钱箱
        public override void OpenCashDrawer()
        {

            // Runs on a background task, so the caller returns at once; failures are only logged
            // and never reported back.
            Task.Factory.StartNew(() =>
            {
                string comPort = string.Empty;
                string comBaudRate = string.Empty;
                string retail_MoneyBox_Dictate = string.Empty;
                // A missing key leaves its value empty. An empty command list then fails to parse,
                // and an empty port name is not tried.
                if (DictParams.ContainsKey("Retail_MoneyBox_Port"))
                {
                    comPort = DictParams["Retail_MoneyBox_Port"];
                }
                if (DictParams.ContainsKey("Retail_MoneyBox_BaudRate"))
                {
                    comBaudRate = DictParams["Retail_MoneyBox_BaudRate"];
                }
                if (DictParams.ContainsKey("Retail_MoneyBox_Dictate"))
                {
                    retail_MoneyBox_Dictate = DictParams["Retail_MoneyBox_Dictate"];
                }

                SerialPort sPort = null;
                try
                {
                    // "27,112,0,60,255" becomes five bytes. The cast keeps only the low 8 bits of
                    // each number, so "300" becomes 44. A non-number throws, and the catch logs
                    // it.
                    string[] aStrDictates = retail_MoneyBox_Dictate.Split(',');
                    byte[] aByteDictates = new byte[aStrDictates.Length];
                    for (int i = 0; i < aStrDictates.Length; i++)
                    {
                        aByteDictates[i] = (byte)Convert.ToInt32(aStrDictates[i]);
                    }

                    bool isOk = false;
                    string aStrError = string.Empty;
                    // Only names starting with "COM" are tried; any other name leaves isOk false
                    // and the failure is logged. The port is set to 8 data bits, no parity and one
                    // stop bit, with the baud rate taken from the settings.
                    if (comPort.StartsWith("COM"))
                    {
                        using (sPort = new System.IO.Ports.SerialPort())
                        {
                            sPort.PortName = comPort;
                            sPort.BaudRate = Convert.ToInt32(comBaudRate);
                            sPort.DataBits = 8;
                            sPort.Parity = Parity.None;
                            sPort.StopBits = StopBits.One;
                            sPort.Open();
                            isOk = TestWritePort(sPort, aByteDictates, out aStrError);
                        }
                    }
                    if (!isOk)
                    {
                        Log.WriteLog("易联达_PC100-PC秤去皮", "打开钱箱失败");
                    }
                }
                catch (Exception e)
                {
                    Log.WriteLog("易联达_PC100-PC秤去皮", string.Format("打开钱箱出现异常:{0}", e));
                }
                finally
                {
                    if (sPort != null)
                    {
                        sPort.Close();
                    }
                }
            });

        }
        //尝试写入端口
        private bool TestWritePort(SerialPort comPort, byte[] bNumbers, out string error)
        {
            // Clears unread input, writes all the bytes and returns true as soon as Write returns,
            // without waiting for a reply. On success, error still holds a fixed text, and
            // OpenCashDrawer only checks the return value. On an exception it returns false with
            // the exception message.
            try
            {
                comPort.DiscardInBuffer();
                comPort.Write(bNumbers, 0, bNumbers.Length);
                error = "数据响应超时.";
                return true;
            }
            catch (Exception e)
            {
                error = e.Message;
                return false;
            }
        }
        /// <summary>
        /// 设置钱箱参数
        /// </summary>
        /// <param name="dictParams"></param>
        public override void SetCashDrawer(Dictionary<string, string> dictParams)//这些参数只是为了给现有的钱箱设置而用的
        {
            // Copies only the three cash-drawer keys that are present; other keys are ignored and
            // absent ones keep their current values. Values are not checked here, so a bad port or
            // command list shows up only when OpenCashDrawer runs.
            if (dictParams.ContainsKey("Retail_MoneyBox_Port"))
            {
                DictParams["Retail_MoneyBox_Port"] = dictParams["Retail_MoneyBox_Port"];
            }
            if (dictParams.ContainsKey("Retail_MoneyBox_BaudRate"))
            {
                DictParams["Retail_MoneyBox_BaudRate"] = dictParams["Retail_MoneyBox_BaudRate"];
            }
            if (dictParams.ContainsKey("Retail_MoneyBox_Dictate"))
            {
                DictParams["Retail_MoneyBox_Dictate"] = dictParams["Retail_MoneyBox_Dictate"];
            }
        }
    }
}
