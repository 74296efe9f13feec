/*
 * Drives a PC scale through functions imported from ElectronBalance.dll. Open turns the configured
 * PortName into a zero-based port index and opens the device at BaudRate. It runs InitImplement
 * only if that open succeeded, and records the outcome in IsOpened. GetScaleReturnParams polls
 * ReadWeight, stores the reading in WeightOut and judges stability by comparing it with the
 * previous reading kept in oldWeight. The stable flag is therefore only meaningful when the method
 * is called repeatedly. SendZero and SendTare pass straight through to the DLL.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace CalculateWeightScale
{
    /// <summary>
    /// 称的类实现
    /// </summary>
    public class MStar_1300 : CalulateWeight
    {
        /// <summary>
        /// 电子称ComName设备描述
        /// </summary>
        public static string ScaleNameType = "安仕达-MS-1300-PC秤*MStar_1300";
        /// <summary>
        /// 电子称提示信息
        /// </summary>
        public static string ScaleTip = @"1、端口默认为COM1，可根据情况自行选择
2、波特率：9600
3、其他设置无要求
注意：打印使用指令打印，可根据情况自行选择";
        [DllImport(@"ElectronBalance.dll")]
        public static extern bool OpenDeviceEx(int param0, int param1, int param2);

        [DllImport(@"ElectronBalance.dll")]
        public static extern bool CloseDevice();

        [DllImport(@"ElectronBalance.dll")]
        public static extern int InitImplement();

        [DllImport(@"ElectronBalance.dll")]
        public static extern int ReadWeight(ref double param0, ref int param1);

        [DllImport(@"ElectronBalance.dll")]
        public static extern int PutZero();

        [DllImport(@"ElectronBalance.dll")]
        public static extern int PeelOff(ref double param0);
        
        /// <summary>
        /// 初始化打开
        /// </summary>
        public override void Open()
        {
            try
            {

                if (!this.IsOpened)
                {
                    int portindex=0;
                    // The DLL takes a zero-based port index, so COM1 is 0 and COMn is n-1. Any
                    // other name falls back to 0, which is COM1.
                    switch (PortName.ToUpper())
                    {
                        case "COM1":
                            portindex = 0;
                            break;
                        case "COM2":
                            portindex = 1;
                            break;
                        case "COM3":
                            portindex = 2;
                            break;
                        case "COM4":
                            portindex = 3;
                            break;
                        default:
                            int portNumber;
                            // Example: "com12" upper-cases to COM12, and its Substring(3) "12"
                            // gives index 11. "COM0" fails the positive test and "USB" fails the
                            // prefix test, so both keep 0. A null PortName throws at ToUpper and
                            // the catch logs it.
                            if (PortName.ToUpper().StartsWith("COM") && int.TryParse(PortName.Substring(3), out portNumber) && portNumber > 0)
                            {
                                portindex = portNumber - 1;
                            }
                            break;
                    }
                    // IsOpened takes the DLL's result, so a failed open leaves it false and Close
                    // will then skip CloseDevice.
                    bool OpenBool = OpenDeviceEx(2, portindex, BaudRate);//Open
                    if (OpenBool)
                    {
                        InitImplement();
                    }
                    this.IsOpened = OpenBool;
                }

            }
            catch (Exception ex)
            {
                Log.WriteLog("\n请求打开端口过程出错。\n错误原因：" + ex.Message, "");
            }

        }

        /// <summary>
        /// 关闭
        /// </summary>
        public override void Close()
        {
            try
            {
                if (this.IsOpened)
                {
                    CloseDevice();//Close
                    this.IsOpened = false;
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("\n请求关闭端口过程出错。\n错误原因：" + ex.Message, "");
            }
        }

        /// <summary>
        /// The previous reading, compared with the next one to decide stability. It starts at 0, so
        /// a successful first reading of 0 already counts as stable.
        /// </summary>
        public decimal oldWeight = 0;
        /// <summary>
        /// 从电子称取数据，并返回可用数据（稳定，清零，去皮，过载，欠载）
        /// </summary>
        /// <returns>字典类型(稳定，清零，去皮，过载，欠载)</returns>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            // weightPee, su, ov and be are never changed below, so the dictionary always reports
            // them as 0 and False.
            decimal weightPee = 0;
            decimal weight = 0;
            bool st = false;
            bool zo = false;
            bool su = false;
            bool ov = false;
            bool be = false;
            string s = string.Empty;

            dictParams = new Dictionary<string, string>();
            try
            {
                double weighgtrot = 0;
                int Resp = 0;
                // If the read does not return 240, WeightOut keeps the previous reading, so the
                // comparison below does not count it as stable.
                bool readOk = ReadWeight(ref weighgtrot, ref Resp) == 240;
                if (readOk)
                {
                    this.WeightOut = Convert.ToDecimal(weighgtrot);
                }

                // Example: reads of 1.25 and then 1.25 give stable on the second call. Reads of
                // 1.25 and then 1.30 give unstable, and a further 1.30 is stable.
                if (readOk && this.oldWeight == this.WeightOut)
                {
                    st = true;
                }
                else
                {
                    st = false;
                }
                this.oldWeight = this.WeightOut;
                weight = this.WeightOut;
                // Zero is judged on WeightOut, so after a failed read it reflects the previous
                // value.
                zo = (this.WeightOut == 0 ? true : false);
            }
            catch (Exception ex)
            {
                Log.WriteLog("MStar", "取重错误。错误原因：\n错误原因：" + ex.Message);
            }

            // If an exception is thrown, the locals keep whatever was assigned before the throw.
            // Weight uses plain ToString() with no fixed decimals, and this class never sets
            // MessageOut.
            dictParams.Add("IsStable", st.ToString());
            dictParams.Add("IsZero", zo.ToString());
            dictParams.Add("IsSuttle", su.ToString());
            dictParams.Add("IsOverLoad", ov.ToString());
            dictParams.Add("IsBelowLoad", be.ToString());
            dictParams.Add("Weight", weight.ToString());
            dictParams.Add("TareWeight", weightPee.ToString());
            dictParams.Add("ErrorMessage", MessageOut);
        }

        /// <summary>
        /// 电子秤清零
        /// </summary>
        public override void SendZero()
        {
            // No try/catch wraps the call, so an exception from the DLL, such as a missing
            // library, reaches the caller.
            PutZero();
        }

        /// <summary>
        /// 电子秤去皮
        /// </summary>
        public override void SendTare(string rbuf)
        {
            // The tare handed to PeelOff is the latest WeightOut, converted to double.
            Double li = Convert.ToDouble(this.WeightOut);
            PeelOff(ref li);
        }

    }
}
