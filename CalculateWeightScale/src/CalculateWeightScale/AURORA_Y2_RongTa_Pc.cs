/*
 * Talks to a scale through a native library rather than a SerialPort object. Open passes the port
 * number to the library, and GetScaleReturnParams polls it for net weight, tare and status on each
 * call. The library writes its results into the y2_ fields by reference. The method turns these
 * integer weights, given in thousandths, into decimal text and then into the inherited WeightOut
 * and tareWeight. Commands are sent only while IsOpened is true, and every failure is logged
 * rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Runtime.InteropServices;
using Quanerel.Core;

namespace CalculateWeightScale
{
    public class AURORA_Y2_RongTa_Pc : CalulateWeight
    {
        public static string ScaleNameType = "厦门容大-Aurora_Y2_触屏智能秤*AURORA_Y2_RongTa_Pc";
        public static string ScaleTip = "1、端口默认为COM4，可根据情况自行选择\r\n                                            2、波特率：19200\r\n                                            3、数据位：8位\r\n                                            4、停止位：1个\r\n                                            5、奇偶校验：无";

        /// <summary>
        /// The library writes into these fields on each poll, and they keep their values when a
        /// poll fails, so the flags derived from them persist between calls.
        /// </summary>
        private int y2_NetWeight = 0;
        private int y2_TareWeight = 0;
        private int y2_IsStable = 0;
        private int y2_AtZero = 0;
        private int y2_AtTare = 0;
        /// <summary>
        /// Starts at 1, so overload is reported until the library first returns 1.
        /// </summary>
        private int y2_WeiOver = 1;

        public AURORA_Y2_RongTa_Pc()
        { }

        public static Dictionary<string, string> defaultArguments()
        {
            return new Dictionary<string, string>
            {
                {"WeighPort","COM4"},{"BaudRate","19200"},{"DataLength","8"},{"StopLength","1"},{"OddEven","0"}
            };  
        }

        public override void Open()
        {
            try
            {
                if (!this.IsOpened)
                {
                    // The port number is PortName without its COM prefix, so "com4" gives 4; a
                    // name that is not COM plus digits makes Convert.ToInt32 throw, and the catch
                    // logs it. A library return of 1 means the port opened.
                    this.IsOpened = (AURORA_Y2_RongTa_Pc_pcbox.pcbox_InitAndOpenComm(Convert.ToInt32(PortName.ToUpper().Replace("COM", ""))) == 1) ? true : false;
                }
                Log.WriteLog("AURORA_Y2_RongTa_Pc：", "请求打开端口状态：" + this.IsOpened.ToString() + ",端口：" + this.PortName + ",波特率：" + this.BaudRate.ToString());
            }
            catch (Exception ex)
            {
                Log.WriteLog("AURORA_Y2_RongTa_Pc：", "请求打开端口状态问题：失败。" + ex.Message);
            }
        }

        public override void Close()
        {
            try
            {
                if (this.IsOpened)
                {
                    // A return of 1 from the library means closed, so IsOpened becomes false; any
                    // other value leaves it true.
                    this.IsOpened = (AURORA_Y2_RongTa_Pc_pcbox.pcbox_CloseComm().Equals(1)) ? false : true;
                }
                Log.WriteLog("AURORA_Y2_RongTa_Pc：", "请求端口端口状态：" + ((this.IsOpened) ? "失败。" : "成功。"));
            }
            catch (Exception ex)
            {
                Log.WriteLog("AURORA_Y2_RongTa_Pc：", "请求关闭端口状态问题：失败。" + this.IsOpened.ToString() + ex.Message);
            }
        }

        public override void SendZero()
        {
            try
            {
                if(this.IsOpened)
                {
                    // Zeroing calls pcbox_reset and then pcbox_zero, in that order; both return
                    // nothing, so only the fact that the command was sent is logged.
                    AURORA_Y2_RongTa_Pc_pcbox.pcbox_reset();
                    AURORA_Y2_RongTa_Pc_pcbox.pcbox_zero();
                    Log.WriteLog("AURORA_Y2_RongTa_Pc：", "请求清零发送命令");
                }
                else
                {
                    Log.WriteLog("AURORA_Y2_RongTa_Pc：", "请求清零发送命令,端口未打开");
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("AURORA_Y2_RongTa_Pc:", "请求清理发送命令状态：命令发送失败" + ex.Message);
            }
        }

        public override void SendTare(string rbuf)
        {
            try
            {
                if (this.IsOpened)
                {
                    AURORA_Y2_RongTa_Pc_pcbox.pcbox_tare();
                    Log.WriteLog("AURORA_Y2_RongTa_Pc：", "请求去皮发送命令");
                }
                else
                {
                    Log.WriteLog("AURORA_Y2_RongTa_Pc：", "请求去皮发送命令,端口未打开");
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("AURORA_Y2_RongTa_Pc：", "请求去皮发送命令状态：命令发送失败" + ex.Message);
            }
        }

        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            dictParams = new Dictionary<string, string>();
            try
            {
                if (this.IsOpened)
                {
                    // A return of 1 clears the overload state and 3 sets it; any other positive
                    // value keeps the previous state, and zero or a negative value skips every
                    // update, leaving the previous flags and weight.
                    int iback = AURORA_Y2_RongTa_Pc_pcbox.pcbox_GetWeight(ref y2_NetWeight, ref y2_TareWeight, ref y2_IsStable,ref y2_AtZero, ref y2_AtTare);
                    if (iback == 1)
                    {
                        y2_WeiOver = 0;
                    }
                    else if (iback == 3)
                    {
                        y2_WeiOver = 1;
                    }
                    if (iback > 0)
                    {
                        string NetWeight = string.Empty;
                        // Weights come in thousandths. For example -1234 gives wholePart 1 and the
                        // digits 2, 3, 4, so the text is "-1.234"; the sign is added back only
                        // when the whole value is negative.
                        int wholePart = y2_NetWeight / 1000;
                        if (wholePart < 0)
                            wholePart = 0 - wholePart;
                        int fraction = y2_NetWeight % 1000;
                        if (fraction < 0)
                            fraction = 0 - fraction;
                        int tenthsDigit = fraction / 100;
                        int hundredthsDigit = fraction % 100;
                        hundredthsDigit = hundredthsDigit / 10;
                        int thousandthsDigit = fraction % 10;

                        // While overloaded, the net text stays empty and is passed to
                        // BaseUtil.VarToDecimal unchanged.
                        if (y2_WeiOver == 1)
                        {
                            IsOverLoad = true;
                        }
                        else
                        {
                            IsOverLoad = false;
                            NetWeight = y2_NetWeight.ToString();
                            if (y2_NetWeight < 0)
                            {
                                NetWeight = "-" + wholePart.ToString() + "." + tenthsDigit.ToString() + hundredthsDigit.ToString() + thousandthsDigit.ToString();
                            }
                            else
                            {
                                NetWeight = wholePart.ToString() + "." + tenthsDigit.ToString() + hundredthsDigit.ToString() + thousandthsDigit.ToString();
                            }
                        }

                        // The tare is built the same way but without a sign; for example, 50 gives
                        // fraction 50, digits 0, 5 and 0, and the text 0.050.
                        wholePart = y2_TareWeight / 1000;
                        fraction = y2_TareWeight % 1000;
                        if (fraction < 0)
                            fraction = 0 - fraction;
                        tenthsDigit = fraction / 100;
                        hundredthsDigit = fraction % 100;
                        hundredthsDigit = hundredthsDigit / 10;
                        thousandthsDigit = fraction % 10;
                        string tareText = wholePart.ToString() + "." + tenthsDigit.ToString() + hundredthsDigit.ToString() + thousandthsDigit.ToString();

                        // Any positive flag from the library counts as true; IsSuttle comes from
                        // the parsed tare being non-zero, not from y2_AtTare.
                        IsStable = (y2_IsStable > 0);
                        IsZero = (y2_AtZero > 0);
                        this.WeightOut = BaseUtil.VarToDecimal(NetWeight);
                        tareWeight = BaseUtil.VarToDecimal(tareText);
                        IsSuttle = (tareWeight == 0 ? false : true);
                    }
                }
                else
                {
                    Log.WriteLog("AURORA_Y2_RongTa_Pc：", "请先打开串口");
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("AURORA_Y2_RongTa_Pc：", "获取重量数据异常：" + ex.Message);
            }
            // The dictionary is filled from the inherited properties after the try block, so a
            // closed port or a failed poll still returns every key with the last stored values.
            dictParams.Add("IsStable", IsStable.ToString());
            dictParams.Add("IsZero", IsZero.ToString());
            dictParams.Add("IsSuttle", IsSuttle.ToString());
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());
            dictParams.Add("Weight", WeightOut.ToString());
            dictParams.Add("TareWeight", tareWeight.ToString());
            dictParams.Add("ErrorMessage", MessageOut);
        }

    }

    /// <summary>
    /// pcbox_GetWeight fills its five integers by reference, and its return value is read as
    /// described in GetScaleReturnParams.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    class AURORA_Y2_RongTa_Pc_pcbox
    {
        [DllImport("pcboxdllv1.dll")]
        public static extern int pcbox_InitAndOpenComm(int comn);
        [DllImport("pcboxdllv1.dll")]
        public static extern int pcbox_CloseComm();
        [DllImport("pcboxdllv1.dll")]
        public static extern void pcbox_tare();
        [DllImport("pcboxdllv1.dll")]
        public static extern void pcbox_zero();
        [DllImport("pcboxdllv1.dll")]
        public static extern void pcbox_reset();
        [DllImport("pcboxdllv1.dll")]
        public static extern int pcbox_GetWeight(ref int NetWeight, ref int TareWeight, ref int IsStable, ref int AtZero, ref int AtTare);
    }
}
