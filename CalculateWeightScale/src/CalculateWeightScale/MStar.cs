/*
 * Reads a scale through the native ElectronBalance.dll entry points instead of a managed serial
 * port. Open turns the configured COM name into the library's zero-based port index, opens the
 * device with the configured baud rate and initialises it only when the open succeeds.
 * GetScaleReturnParams polls ReadWeight, clears the inherited WeightOut, IsStable and IsZero, and
 * refills them only on a zero return code; the base class then builds the result dictionary from
 * those fields. SendTare reuses the WeightOut left by the last poll, so it depends on
 * GetScaleReturnParams having run first.
 */
using System;
namespace CalculateWeightScale
{
    public class MStar : CalulateWeight
    {
        #region 电子秤SDK引用
        
        /// <summary>
        /// The native functions use the StdCall convention. ReadWeight and PutZero return an int
        /// status code, and OpenDeviceEx and CloseDevice return a bool.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("ElectronBalance.dll", EntryPoint = "OpenDeviceEx",
         CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public static extern bool OpenDeviceEx(int param0, int param1, int param2);

        [System.Runtime.InteropServices.DllImport("ElectronBalance.dll", EntryPoint = "CloseDevice",
         CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public static extern bool CloseDevice();

        [System.Runtime.InteropServices.DllImport("ElectronBalance.dll", EntryPoint = "InitImplement",
         CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public static extern int InitImplement();

        [System.Runtime.InteropServices.DllImport("ElectronBalance.dll", EntryPoint = "ReadWeight",
         CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public static extern int ReadWeight(ref double param0,ref int param1);

        [System.Runtime.InteropServices.DllImport("ElectronBalance.dll", EntryPoint = "PutZero",
         CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public static extern int PutZero();

        [System.Runtime.InteropServices.DllImport("ElectronBalance.dll", EntryPoint = "PeelOff",
         CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public static extern int PeelOff(ref double param0);
        #endregion


        /// <summary>
        /// The text after the asterisk is the class name, and the text before it is the display
        /// name.
        /// </summary>
        public static string ScaleNameType = "安仕达-MS-1500(S600)-PC秤*MStar";
        public static string ScaleTip = "1、端口默认为COM1，可根据情况自行选择\r\n2、波特率：9600\r\n3、其他设置无要求\r\n注意：打印使用指令打印，可根据情况自行选择";


        public override void Open()
        {
            //基类要求的重写 Open方法
            try
            {
                if (!IsOpened)
                {
                    int Port = 0;
                    // A COMn name is mapped to the library's zero-based port index n-1; any
                    // other name falls through with Port left at 0 and opens COM1.
                    switch (PortName.ToUpper())
                    {
                        case "COM1":
                            Port = 0;
                            break;
                        case "COM2":
                            Port = 1;
                            break;
                        case "COM3":
                            Port = 2;
                            break;
                        case "COM4":
                            Port = 3;
                            break;
                        default:
                            int portNumber;
                            // The prefix is tested on the upper-cased name and the digits are
                            // taken from the original name, so "com12" gives Port 11; "COM0" or
                            // "COMX" keeps Port 0.
                            if (PortName.ToUpper().StartsWith("COM") && int.TryParse(PortName.Substring(3), out portNumber) && portNumber > 0)
                            {
                                Port = portNumber - 1;
                            }
                            break;
                    }

                    // The first argument is passed as 1 on every open. InitImplement runs only
                    // after a successful open, and its result is ignored.
                    bool rbool = OpenDeviceEx(1, Port, BaudRate);
                    if (rbool)
                    {
                        InitImplement();
                    }
                    // A failed open leaves IsOpened false, so the next Open call tries again.
                    IsOpened = rbool;
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("MStar", "请求打开端口过程出错。错误原因：" + ex.Message);
            }
        }

        public override void Close()
        {
            //基类要求的重写 Close方法
            try
            {
                if (IsOpened)
                {
                    CloseDevice();
                    IsOpened = false;
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("MStar", "取重错误。错误原因：\n错误原因：" + ex.Message);
            }
        }

        public override void GetScaleReturnParams(out System.Collections.Generic.Dictionary<string, string> dictParams)
        {
            //实时取电子秤返回值

            try
            {
                double WeightOut = 0;
                int State = 0;
                

                
                // The native call writes the weight and a state code into the two locals and
                // returns a status code, where 0 means success.
                int rNum = ReadWeight(ref WeightOut,ref State);
                
                // The fields are cleared before the status is checked, so a failed read reports 0,
                // unstable and not zero rather than the previous values.
                this.WeightOut = 0;
                this.IsStable = false;
                this.IsZero = false;

                if (rNum == 0)
                {
                    this.WeightOut = Convert.ToDecimal(WeightOut);
                    // The scale counts as stable when the state's decimal text occurs inside
                    // "1256": state 2 is stable and state 3 is not.
                    this.IsStable = "1256".Contains(State.ToString());
                    IsZero = this.WeightOut == 0;
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("MStar", "取重错误。错误原因：\n错误原因：" + ex.Message);
            }

            // The out dictionary is produced by the base implementation, which runs after the
            // fields above have been updated, even when the read threw.
            base.GetScaleReturnParams(out dictParams);
        }

        public override void SendZero()
        {
            // The return code is ignored and IsOpened is not checked.
            PutZero();
        }

        public override void SendTare( string rbuf)
        {
            // Taring passes the last polled weight converted to double; anything the native call
            // writes back into wg is discarded.
            double wg = Convert.ToDouble(WeightOut);
            PeelOff(ref wg);
        }


    }
}
