/*
 * Drives a scale through the native SensorDll.dll entry points, with the port name and baud rate
 * from ScaleInit passed to __Open. GetScaleReturnParams calls __GetWeight for a text reading and
 * parses it with GetWeight. Only a reply of exactly five comma fields updates the stability flag
 * and the weight. An empty reply sets IsNoData, so callers can tell a silent scale from a zero
 * reading. SendZero forces zero through __uCleart. SendFirstCommandToScale and SendDataToScale
 * write to the inherited SerialPortCurrentInstance instead of going through the native library.
 */
using System;
using System.IO.Ports;
using System.Text;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace CalculateWeightScale
{
    public class QingSongBai_ACS_15B : CalulateWeight
    {

        public static string ScaleNameType = "青松柏-ASC-15B*QingSongBai_ACS_15B";
        public static string ScaleTip = "1、端口默认为COM1，可根据情况自行选择\r\n2、波特率：9600\r\n3、数据位：8位\r\n4、停止位：1个\r\n5、奇偶校验：无";
        /// <summary>
        /// 是否鲜拣
        /// </summary>
        public static bool IsFreshPick = true;
        /// <summary>
        /// 是否POS电子秤
        /// </summary>
        public static bool IsPosPc = false;

        //称重设备驱动动态库导入
        #region 导入QingSongBai DLL
        private const string dllname = "SensorDll.dll";

        /// <summary>
        /// 设置USB设备串口名称
        /// </summary>
        /// <param name="sDev"></param>
        /// <returns></returns>
        [DllImport(dllname, SetLastError = false)]
        public static extern bool __SetUsbDeviceStr(string sDev);
        /// <summary>
        /// 串口通信模式，协议预留
        /// </summary>
        /// <param name="iMode"></param>
        /// <returns></returns>
        [DllImport(dllname, SetLastError = false)]
        public static extern bool __SetCommMode(ushort iMode);
        /// <summary>
        /// 发送命令到电子秤，打开串口
        /// </summary>
        /// <param name="CommName">串口名称</param>
        /// <param name="BaudRate">波特率9600</param>
        /// <returns></returns>
        [DllImport(dllname, SetLastError = false, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern bool __Open(string CommName, int BaudRate);

        /// <summary>
        /// 发送命令到电子秤，关闭串口
        /// </summary>
        /// <returns></returns>
        [DllImport(dllname, SetLastError = false)]
        public static extern bool __Close();
        /// <summary>
        /// 发送命令到电子秤，取重量，返回字符串
        /// </summary>
        /// <returns></returns>
        [DllImport(dllname, SetLastError = false)]
        public static extern string __GetWeight();

        /// <summary>
        /// 发送命令到电子秤，取重量，返回扩展数据
        /// </summary>
        /// <param name="ret">扩展重量取值占位</param>
        /// <returns></returns>
        [DllImport(dllname, SetLastError = false)]
        public static extern bool __GetWeightEx(ref StringBuilder ret);

        /// <summary>
        /// 发送命令到电子秤，称重少于1kg，称重扩展
        /// </summary>
        /// <param name="Id">1：表示前面 X.XXXKG，2：表示后面 000K.X，3：表示两端 000X.X</param>
        /// <returns></returns>
        [DllImport(dllname, SetLastError = false)]
        public static extern bool __Weight(string Id);

        /// <summary>
        /// 发送命令到电子秤，称重多于1KG，做差
        /// </summary>
        /// <returns></returns>
        [DllImport(dllname, SetLastError = false)]
        public static extern string __udeWeight();

        /// <summary>
        /// 设置USB 设备
        /// </summary>
        /// <param name="value">短秤：0否 1是</param>
        /// <param name="Id"></param>
        /// <returns></returns>
        [DllImport(dllname, SetLastError = false)]
        public static extern bool __SetUnitValue(ushort value, string Id);

        /// <summary>
        /// 强制置零：置零前一定要稳定
        /// </summary>
        /// <returns></returns>
        [DllImport(dllname, SetLastError = false)]
        public static extern int __uCleart();

        /// <summary>
        /// 去零：由秤支持
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        [DllImport(dllname, SetLastError = false)]
        public static extern bool __Zero(string Id);

        /// <summary>
        /// 去皮：由秤支持
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        [DllImport(dllname, SetLastError = false)]
        public static extern bool __Tare(string Id);

        /// <summary>
        /// 保留函数：基于回调函数处理电子秤主动上传数据
        /// </summary>
        /// <param name="funcId"></param>
        /// <param name="funcInfo"></param>
        /// <returns></returns>
        [DllImport(dllname, SetLastError = false)]
        public static extern void __SetCallBackFunc(string funcId, Delegate funcInfo);

        /// <summary>
        /// 秤的串口协议转换处理
        /// </summary>
        /// <param name="value">采用通用协议 0：表示电子秤 1：表示计价秤</param>
        /// <returns></returns>
        [DllImport(dllname, SetLastError = false)]
        public static extern bool __ChangeProtocol(ushort value);

        /// <summary>
        /// 初始化并取得Usb设备 预留
        /// </summary>
        /// <param name="devs"></param>
        /// <returns></returns>
        [DllImport(dllname, SetLastError = false)]
        public static extern bool __EnumUsbDeviceStr(ref StringBuilder devs);
#endregion

        /// <summary>
        /// GetWeight updates IsStable. IsZero, IsSuttle, tareWeight, IsOverLoad and IsBelowLoad are
        /// public fields that this class does not assign, so they report whatever value they
        /// currently hold.
        /// </summary>
        public bool IsStable;      //是否稳定
        public decimal tareWeight; //皮重
        public bool IsZero;        //是否零位
        public bool IsSuttle;      //是否净重
        public bool IsOverLoad = false;  //是否超载
        public bool IsBelowLoad = false; //是否欠载
        /// <summary>
        /// This flag is set on every poll: true when __GetWeight returned null or empty text, false
        /// otherwise.
        /// </summary>
        public bool IsNoData = false;//是否已经获取不到重量数据
        public string SaveData = "";

        public QingSongBai_ACS_15B()
        {
        }

        /// <summary>
        /// "OddEven" 0 and "StopLength" 1 decode in ScaleInit to Parity.None and StopBits.One.
        /// </summary>
        public static Dictionary<string, string> defaultArguments()
        {
            return new Dictionary<string, string>
                   {
                       {"WeighPort", "COM1"},
                       {"BaudRate", "9600"},
                       {"DataLength", "8"},
                       {"StopLength", "1"},
                       {"OddEven", "0"},
                   };
        }

        /// <summary>
        /// Dictionary.Add throws on an existing key, so the dictionary passed in must not contain
        /// any of these keys.
        /// </summary>
        public override void UIControl(Dictionary<string, string> ControlParams)
        {
            #region 默认值设置
            ControlParams.Add("PanelWeightState", "true");
            ControlParams.Add("PanelWeightData", "true");
            ControlParams.Add("PanelWeightButton", "true");
            ControlParams.Add("lblWeightState", "true");
            ControlParams.Add("plStable", "true");
            ControlParams.Add("lblStable", "true");

            ControlParams.Add("plZero", "false");
            ControlParams.Add("lblZero", "false");

            ControlParams.Add("plSuttle", "false");
            ControlParams.Add("lblSuttle", "false");

            ControlParams.Add("lblScaleWeight", "true");
            ControlParams.Add("lblNumScaleWeight", "true");
            ControlParams.Add("lblTareWeight", "false");
            ControlParams.Add("lblNumTareWeight", "false");
            ControlParams.Add("btnRefWeight", "false");

            ControlParams.Add("SendZero", "true");
            ControlParams.Add("SendTare", "true");
            ControlParams.Add("CleanTare", "false");

            ControlParams.Add("Interval", "200");
            #endregion
        }

        public override void ScaleInit(string[] comParams)
        {
            #region 读取COM参数
            // A null array is only logged; the indexing below then throws, and the catch logs it
            // without changing any setting.
            if (comParams == null)
            {
                Log.WriteLog("青松柏-ASC-15B的ScaleInit：", "初始参数为空");
            }
            try
            {
                // The order is baud rate, data bits, port name, stop-bit code and parity code.
                // Only PortName and BaudRate reach the native __Open; the parity, data bits and
                // stop bits appear in this class only in Open's log line.
                BaudRate = Convert.ToInt32(comParams[0].ToString());
                DataBits = Convert.ToInt32(comParams[1].ToString());

                PortName = Convert.ToString(comParams[2].ToString());

                //0：无检验 1：奇校验 2：偶校验

                string stopBi = Convert.ToString(comParams[3].ToString());

                string checkBit = Convert.ToString(comParams[4].ToString());

                // Codes outside "0" to "3" fall back to StopBits.None.
                switch (stopBi)
                {
                    case "0":
                        StopBits = System.IO.Ports.StopBits.None;
                        break;
                    case "1":
                        StopBits = System.IO.Ports.StopBits.One;
                        break;
                    case "2":
                        StopBits = System.IO.Ports.StopBits.Two;
                        break;
                    case "3":
                        StopBits = System.IO.Ports.StopBits.OnePointFive;
                        break;
                    default:
                        StopBits = System.IO.Ports.StopBits.None;
                        break;
                }
                // Parity codes "0" to "4" map to None, Odd, Even, Mark and Space; anything else
                // gives None.
                switch (checkBit)
                {
                    case "0":
                        MyParity = System.IO.Ports.Parity.None;
                        break;
                    case "1":
                        MyParity = System.IO.Ports.Parity.Odd;
                        break;
                    case "2":
                        MyParity = System.IO.Ports.Parity.Even;
                        break;
                    case "3":
                        MyParity = System.IO.Ports.Parity.Mark;
                        break;
                    case "4":
                        MyParity = System.IO.Ports.Parity.Space;
                        break;
                    default:
                        MyParity = System.IO.Ports.Parity.None;
                        break;
                }
            }
            catch (Exception e)
            {
                Log.WriteLog("青松柏-ASC-15B", "ScaleInit: " + e.ToString());
            }
            #endregion
        }

        /// <summary>
        /// This single-byte command is written only when IsOpened is true and goes through
        /// SerialPortCurrentInstance, which this class does not create.
        /// </summary>
        public override void SendFirstCommandToScale()
        {
            #region 发送第一次命令打开主画面
            byte[] inputBytes = new byte[] { 0x50 };
            SendDataToScale(inputBytes);
            #endregion
        }

        public override void SendDataToScale(byte[] buffer)
        {
            #region 发送外设，根据协议发送商品信息
            try
            {
                // A closed port drops the buffer silently, and write errors are only logged.
                if (IsOpened)
                {
                    SerialPortCurrentInstance.Write(buffer, 0, buffer.Length);
                }
            }
            catch
            {
                Log.WriteLog("青松柏-ASC-15B的发送命令状态：", "命令发送失败" + buffer);
            }
            #endregion
        }

        public override void Open()
        {
            #region 基类要求的重写 Open方法
            try
            {
                if (!IsOpened)
                {
                    // IsOpened is set only on a true result, so after a failed open the next call
                    // tries again.
                    if (__Open(PortName, BaudRate))
                    {
                        IsOpened = true;
                    }
                    else
                    {
                        Log.WriteLog("青松柏-ASC-15B", "Open打开失败");
                    }
                }
                // The log line runs whether the port was newly opened, already open or failed to
                // open.
                Log.WriteLog("青松柏-ASC-15B", "请求打开端口状态：" + IsOpened + " " + PortName + " " + BaudRate + " " + MyParity + " " + DataBits + " " + StopBits);
            }
            catch (Exception ex)
            {
                Log.WriteLog("青松柏-ASC-15B", "Open打开异常：" + ex.Message);
            }
            #endregion
        }

        public override void Close()
        {
            #region 基类要求的重写 Close方法
            try
            {
                // IsOpened is reset here, so after Close a later Open will call __Open again.
                if (IsOpened)
                {
                    // The native close result is ignored, and the flag is cleared regardless.
                    __Close();
                    IsOpened = false;
                }
            }
            catch
            {
                Log.WriteLog("青松柏-ASC-15B的关闭串口：", IsOpened.ToString());
            }
            #endregion
        }

        private decimal GetWeight(string resultByte)
        {
            #region 解析重量
            decimal rtnWeight = 0;
            try
            {
                // Exactly five comma fields are required. Any other count returns 0 and leaves
                // IsStable unchanged.
                string[] temps = resultByte.Split(',');

                if (temps.Length != 5) return decimal.Zero;
                // Stability depends only on field 0 being exactly "S" with no surrounding spaces.
                IsStable = temps[0] == "S";
                // The number is the trimmed second and third fields joined together, so " -" and
                // "0.350 " give "-0.350", which is -0.350. Text that cannot be converted throws,
                // is logged, and the method returns 0.
                rtnWeight = Convert.ToDecimal(temps[1].Trim() + temps[2].Trim());
            }
            catch (Exception ex)
            {
                Log.WriteLog("青松柏-ASC-15B", "1111: " + ex.ToString());
            }

            return rtnWeight;

            #endregion
        }

        public override void SendZero()
        {
            #region 置零
            // A result of 0 is logged as failure, other results are not checked, and IsOpened is
            // not tested first.
            if (__uCleart() == 0)
            {
                Log.WriteLog("SendZero", "置零：失败");
            }
            #endregion
        }


        public override void GetScaleReturnParams(out System.Collections.Generic.Dictionary<string, string> dictParams)
        {
            #region 实时取电子秤返回值
            // This local starts at 0 on every call, so an empty reply or an unparsable reading
            // reports Weight 0, while IsStable keeps its last value.
            decimal rtnWeight = 0;
            var resultFirstByte = string.Empty;
            dictParams = new Dictionary<string, string>();
            try
            {
                // The native function returns the reading as a marshalled string. Null or empty
                // text counts as no data.
                string str = __GetWeight();

                if (!string.IsNullOrEmpty(str))
                {
                    this.IsNoData = false;
                    rtnWeight = GetWeight(str);
                }
                else
                {
                    this.IsNoData = true;
                }
            }
            catch (Exception e)
            {
                Log.WriteLog("青松柏-ASC-15B", "GetScaleReturnParams: " + e.ToString());

            }
            // The dictionary is filled after the try, so these keys are present even when the
            // native call throws.
            dictParams.Add("IsStable", IsStable.ToString());
            dictParams.Add("IsZero", IsZero.ToString());
            dictParams.Add("IsSuttle", IsSuttle.ToString());
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());

            dictParams.Add("Weight", rtnWeight.ToString());
            dictParams.Add("TareWeight", tareWeight.ToString());

            dictParams.Add("ErrorMessage", MessageOut);

            dictParams.Add("IsNoData", IsNoData.ToString());
            #endregion
        }
    }
}
