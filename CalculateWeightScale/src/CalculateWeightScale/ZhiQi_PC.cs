/*
 * Reads a scale through a native library over a named port and baud rate. Open connects and sets
 * IsOpened, which gates the commands sent by Close, SendZero and SendTare. GetScaleReturnParams
 * polls a weight text and a status word, decodes the overload and stability bits, and filters the
 * text down to digits, minus signs and dots before parsing. When parsing fails, the previous
 * WeightOut is reported again. Several dictionary entries are fixed strings rather than readings
 * from the scale.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Runtime.InteropServices;

namespace CalculateWeightScale
{
    public class ZhiQi_PC : CalulateWeight
    {
        #region 智崎(pc)
        /// <summary>
        /// All imports use stdcall, and string arguments are marshalled as ANSI, the default for
        /// DllImport.
        /// </summary>
        [DllImport("ZQEBSDK.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 EB_Connect(System.String strPort, Int32 nBaudrate);
        [DllImport("ZQEBSDK.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 EB_Disconnect();
        [DllImport("ZQEBSDK.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 EB_SetNetWeight();
        [DllImport("ZQEBSDK.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 EB_SetZero();
        [DllImport("ZQEBSDK.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 EB_ClearTare();
        [DllImport("ZQEBSDK.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 EB_SetTare(Double dTare);
        [DllImport("ZQEBSDK.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 EB_SetAnimal(Int32 bOn);
        [DllImport("ZQEBSDK.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 EB_SetStable(Int32 bOn);
        [DllImport("ZQEBSDK.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 EB_GetWeight(byte[] pstrWeight, byte[] pstrTare);
        [DllImport("ZQEBSDK.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 EB_GetWeight2(byte[] pstrWeight, byte[] pstrTare);
        [DllImport("ZQEBSDK.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 SendData(byte[] psz, Int32 nLen);
        [DllImport("ZQEBSDK.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 ReadData(byte[] psz, Int32 nLen, Int32 nTimeout);
        #endregion

        public static string ScaleNameType = "智崎-PC秤*ZhiQi_PC";

        public static string ScaleTip = "1、端口默认为COM2，可根据情况自行选择\r\n" +
            "                                            2、波特率：9600\r\n" +
            "                                            3、数据位：8位\r\n" +
            "                                            4、停止位：1个\r\n" +
            "                                            5、奇偶校验：无\r\n" +
            "                                            6、打印选择驱动打印。";
        public static bool IsFreshPick = true;

        public ZhiQi_PC()
        {
        }

        /// <summary>
        /// Builds a fresh dictionary with COM2, 9600 baud, 8 data bits, 1 stop bit and parity code
        /// "0".
        /// </summary>
        public static Dictionary<string, string> defaultArguments()
        {
            Dictionary<string, string> arguments = new Dictionary<string, string>();

            arguments.Add("WeighPort", "COM2");
            arguments.Add("BaudRate", "9600");
            arguments.Add("DataLength", "8");
            arguments.Add("StopLength", "1");
            arguments.Add("OddEven", "0");
            return arguments;
        }

        //接口发送出去的命令
        public override void SendDataToScale(byte[] buffer)
        {
            try
            {
                if (IsOpened)
                {
                }
            }
            catch
            {
                Log.WriteLog("智崎发送命令状态：", "命令发送失败" + buffer);
            }
        }

        /// <summary>
        /// 打开串口
        /// </summary>
        public override void Open()
        {
            try
            {
                // The connect call returns 1 on success. IsOpened is set to true only here in this
                // class, so the gated commands stay skipped until a connect succeeds.
                int result = EB_Connect(PortName, BaudRate);
                if (result == 1)
                {
                    Log.WriteLog("智崎-PC 端口打开成功", "");
                    IsOpened = true;
                }
                else
                {
                    Log.WriteLog("智崎-PC 端口打开异常", "");
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("端口打开异常：" + ex.Message.ToString(), "");
            }
        }

        /// <summary>
        /// 关闭串口
        /// </summary>
        public override void Close()
        {
            try
            {
                if (IsOpened)
                {
                    EB_Disconnect();
                }
            }
            catch
            {
                Log.WriteLog("智崎关闭端口", null);
            }
        }

        /// <summary>
        /// 归零
        /// </summary>
        public override void SendZero()
        {
            try
            {
                if (IsOpened)
                {
                    EB_SetZero();
                }

                // This log entry is written whether or not the zero command was actually sent.
                Log.WriteLog("智崎-PC：", "清零");
            }
            catch
            {
                Log.WriteLog("智崎-PC：", "命令发送失败EB_SetZero");
            }
        }

        /// <summary>
        /// 去皮处理
        /// </summary>
        /// <param name="rbuf"></param>
        public override void SendTare(string rbuf)
        {
            try
            {
                if (IsOpened)
                {
                    // The tare is taken from the current load; rbuf is ignored.
                    EB_SetNetWeight();
                }
                // As with SendZero, this log line does not depend on IsOpened.
                Log.WriteLog("智崎-PC：", "去皮");
            }
            catch
            {
                Log.WriteLog("智崎-PC去皮错误：", null);
            }
        }

        /// <summary>
        /// Keeps only '-' (45), '.' (46) and the digits 48 to 57, which also drops the zero bytes
        /// left over from the fixed buffer. For example, " -1.25kg" followed by zero bytes becomes
        /// "-1.25" and returns -1.25. Text with no digits produces an empty string, which makes the
        /// parse throw. That path sleeps 100 ms, logs, and returns the previous WeightOut.
        /// </summary>
        private decimal GetWeight(String resultByte)
        {
            decimal weight = 0;
            try
            {
                StringBuilder sb = new StringBuilder();
                foreach (char c in resultByte)
                {
                    if (Convert.ToInt32(c) == 45 || Convert.ToInt32(c) == 46)
                    {
                        sb.Append(c);
                    }
                    if (Convert.ToInt32(c) >= 48 && Convert.ToInt32(c) <= 57)
                    {
                        sb.Append(c);
                    }
                }

                weight = Convert.ToDecimal(sb.ToString().Trim());
                return weight;
            }
            catch (Exception ex)
            {
                Thread.Sleep(100);
                Log.WriteLog("获取值：" + weight.ToString() + "错误：" + ex.Message.ToString(), "");
            }
            return WeightOut;
        }
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            byte[] pstrWeight = new byte[10];
            byte[] pstrTare = new byte[10];
            // Fills two 10-byte buffers. A negative status skips the whole update, so the previous
            // WeightOut and flags are reported again. For example, status 0x08 gives stable and
            // not overloaded, while 0x88 gives both.
            int status = EB_GetWeight2(pstrWeight, pstrTare);
            if (status >= 0)
            {
                // The weight buffer is decoded as UTF-8 including its trailing zero bytes;
                // GetWeight filters those out.
                WeightOut = GetWeight(Encoding.UTF8.GetString(pstrWeight));
                //如果最高位置一，超重
                if ((status & 0x80) == 0x80)
                {
                    IsOverLoad = true;
                }
                else
                {
                    IsOverLoad = false;
                }
                //零位
                if ((status & 0x40) == 0x40)
                {
                    IsZero = false;
                }
                //稳定位
                if ((status & 0x08) == 0x08)
                {
                    IsStable = true;
                }
                else
                {
                    IsStable = false;
                }
            }

            // Only stability, overload and weight come from the scale. IsZero, IsSuttle,
            // IsBelowLoad, TareWeight and IsNoData are always sent as fixed values.
            dictParams = new Dictionary<string, string>();

            dictParams.Add("IsStable", IsStable.ToString());
            dictParams.Add("IsZero", "false");
            dictParams.Add("IsSuttle", "false");
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", "false");
            dictParams.Add("Weight", WeightOut.ToString());
            dictParams.Add("TareWeight", "0");
            dictParams.Add("ErrorMessage", MessageOut);
            dictParams.Add("IsNoData", (false).ToString());
        }
    }
}
