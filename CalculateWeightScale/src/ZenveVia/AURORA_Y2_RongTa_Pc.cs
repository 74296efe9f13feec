/*
 * Drives a touch-screen scale through the native pcboxdllv1.dll rather than a SerialPort. Open
 * passes the COM number to pcbox_InitAndOpenComm, and the zero, tare and close calls go straight
 * to the library while IsOpened is true. GetScaleReturnParams polls pcbox_GetWeight, which fills
 * the private integer fields by reference, then turns those thousandths into decimal net and tare
 * weights and sets the stable, zero, net and overload flags. The fields persist between polls, so
 * a failed read leaves the previous values in the returned dictionary.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using Quanerel.Core;
namespace ZenveVia
{
    public class AURORA_Y2_RongTa_Pc : CalulateWeight
    {
        public static string ScaleNameType = @"容大-Aurora_Y2_触屏智能秤*AURORA_Y2_RongTa_Pc";//秤类型名称

        public static string ScaleTip = "1、端口默认为COM4，可根据情况自行选择\r\n                                            2、波特率：19200\r\n                                            3、数据位：8位\r\n                                            4、停止位：1个\r\n                                            5、奇偶校验：无";
        /// <summary>
        /// Raw values written by pcbox_GetWeight through ref; net and tare are read as thousandths,
        /// so 1234 is shown as 1.234.
        /// </summary>
        private int y2_NetWeight;
        private int y2_TareWeight;
        private int y2_IsStable;
        private int y2_AtZero;
        private int y2_AtTare;
        private int y2_WeiOver;

        public AURORA_Y2_RongTa_Pc()
        {
            y2_NetWeight = 0;
            y2_TareWeight = 0;
            y2_IsStable = 0;
            y2_AtZero = 0;
            y2_AtTare = 0;
            // Overflow starts set, so overload is reported until a read returns 1.
            y2_WeiOver = 1;
        }

        //初始化参数方法
        public static Dictionary<string, string> defaultArguments()
        {
            var arguments = new Dictionary<string, string>();
            arguments.Add("WeighPort", "COM4");
            arguments.Add("BaudRate", "19200");
            arguments.Add("DataLength", "8");
            arguments.Add("StopLength", "1");
            arguments.Add("OddEven", "0");
            return arguments;
        }

        //重写打开端口
        public override void Open()
        {
            try
            {
                if (!IsOpened)
                {
                    // The library takes the port number, not the name: "com3" becomes "COM3", then
                    // "3", then 3. A name with no digits makes ToInt32 throw, which is logged and
                    // leaves IsOpened false; only a return of 1 counts as opened.
                    IsOpened = (AURORA_Y2_RongTa_Pc_pcbox.pcbox_InitAndOpenComm(Convert.ToInt32(PortName.ToUpper().Replace("COM", ""))) == 1);
                }

                Log.WriteLog("AURORA_Y2_RongTa_Pc：", "请求打开端口状态：" + IsOpened + ",端口：" + PortName + ",波特率：" + BaudRate);

            }
            catch (Exception x)
            {
                Log.WriteLog("AURORA_Y2_RongTa_Pc：", "请求打开端口状态问题：失败。" + x.Message);
            }
        }
        //重写关闭端口
        public override void Close()
        {
            try
            {
                if (IsOpened)
                {
                    // IsOpened turns false only when pcbox_CloseComm returns 1; any other result
                    // keeps the instance marked open.
                    IsOpened = AURORA_Y2_RongTa_Pc_pcbox.pcbox_CloseComm().Equals(1) ? false : true;
                }

                Log.WriteLog("AURORA_Y2_RongTa_Pc：", "请求端口端口状态：" + (IsOpened ? "失败。" : "成功。"));
            }
            catch (Exception x)
            {
                Log.WriteLog("AURORA_Y2_RongTa_Pc：", "请求关闭端口状态问题：失败。" + IsOpened.ToString() + x.Message);
            }
        }

        //重写 清零
        public override void SendZero()
        {
            try
            {
                if (IsOpened)
                {
                    // Both library calls return nothing, so the log records only that the commands
                    // were sent, not that the scale accepted them.
                    AURORA_Y2_RongTa_Pc_pcbox.pcbox_reset();
                    AURORA_Y2_RongTa_Pc_pcbox.pcbox_zero();
                    Log.WriteLog("AURORA_Y2_RongTa_Pc：", "请求清零发送命令");
                }
                else
                    Log.WriteLog("AURORA_Y2_RongTa_Pc：", "请求清零发送命令,端口未打开");
            }
            catch (Exception x)
            {
                Log.WriteLog("AURORA_Y2_RongTa_Pc:", "请求清理发送命令状态：命令发送失败" + x.Message);
            }
        }

        //重写 去皮
        public override void SendTare(string rbuf)
        {
            try
            {
                if (IsOpened)
                {
                    AURORA_Y2_RongTa_Pc_pcbox.pcbox_tare();
                    Log.WriteLog("AURORA_Y2_RongTa_Pc：", "请求去皮发送命令");
                }
                else
                    Log.WriteLog("AURORA_Y2_RongTa_Pc：", "请求去皮发送命令,端口未打开");
            }
            catch (Exception x)
            {
                Log.WriteLog("AURORA_Y2_RongTa_Pc：", "请求去皮发送命令状态：命令发送失败" + x.Message);
            }
        }

        //重写取返回重量信息
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            dictParams = new Dictionary<string, string>();

            try
            {
                //如果已经打开com端口
                if (IsOpened)
                {
                    //取重
                    int rest = AURORA_Y2_RongTa_Pc_pcbox.pcbox_GetWeight(ref y2_NetWeight, ref y2_TareWeight, ref y2_IsStable, ref y2_AtZero, ref y2_AtTare);
                    // 	判断 WEI_OVER 的值：0：正常。1：上溢出。3：下溢出。
                    if (rest == 1)
                    {
                        // A return of 1 clears the overflow flag and 3 sets it; any other positive
                        // return, such as 2, still counts as a successful read but keeps the flag
                        // from the previous poll.
                        y2_WeiOver = 0;
                    }
                    else if (rest == 3)
                    {
                        y2_WeiOver = 1;
                    }

                    //取数据成功
                    if (rest > 0)
                    {
                        string netString = string.Empty;

                        // Net weight is split into a whole part and three decimal digits using
                        // absolute values, and the sign is added back: -1234 gives 1 and 234, then
                        // digits 2, 3, 4 and text "-1.234"; 5 gives "0.005".
                        int nw_intKey = (y2_NetWeight / 1000);
                        if (nw_intKey < 0) nw_intKey = 0 - nw_intKey;

                        int nw_decimalKey = (y2_NetWeight % 1000);
                        if (nw_decimalKey < 0) nw_decimalKey = 0 - nw_decimalKey;

                        int weight = nw_decimalKey / 100;
                        int weight2 = nw_decimalKey % 100;
                        weight2 = weight2 / 10;
                        int weight2_1 = nw_decimalKey % 10;


                        // On overflow no weight text is built and only IsOverLoad changes.
                        if (y2_WeiOver == 1)//超载
                        {
                            IsOverLoad = true;
                        }
                        else
                        {
                            IsOverLoad = false;
                            netString = y2_NetWeight.ToString();
                            if (y2_NetWeight < 0)
                            {
                                netString = "-" + nw_intKey.ToString() + "." + weight.ToString() + weight2.ToString() + weight2_1.ToString();

                            }
                            else
                            {
                                netString = nw_intKey.ToString() + "." + weight.ToString() + weight2.ToString() + weight2_1.ToString();
                            }
                        }
                        //皮重
                        nw_intKey = (y2_TareWeight / 1000);

                        nw_decimalKey = (y2_TareWeight % 1000);
                        if (nw_decimalKey < 0) nw_decimalKey = 0 - nw_decimalKey;

                        weight = nw_decimalKey / 100;
                        weight2 = nw_decimalKey % 100;
                        weight2 = weight2 / 10;
                        weight2_1 = nw_decimalKey % 10;

                        var TareWeight = nw_intKey.ToString() + "." + weight.ToString() + weight2.ToString() + weight2_1.ToString();

                        IsStable = y2_IsStable > 0;

                        IsZero = y2_AtZero > 0;

                        WeightOut = BaseUtil.VarToDecimal(netString);

                        tareWeight = BaseUtil.VarToDecimal(TareWeight);

                        // Net mode is taken from a non-zero tare, not from the AtTare value the
                        // library returns.
                        IsSuttle = tareWeight != 0;

                    }
                }
                else
                {
                    // When the port is closed nothing is read and the previous values are
                    // reported.
                    Quanerel.Core.Log.WriteLog("AURORA_Y2_RongTa_Pc：", "请先打开串口");
                }
            }
            catch (Exception x)
            {
                Quanerel.Core.Log.WriteLog("AURORA_Y2_RongTa_Pc：", "获取重量数据异常：" + x.Message);
            }
            // These keys are added after the try block, so callers get the full set even after an
            // exception.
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
    /// Groups the pcboxdllv1.dll entry points under the default platform calling convention; Open
    /// and Close above treat a return of 1 as success, and GetScaleReturnParams treats any positive
    /// GetWeight result as a read.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    class AURORA_Y2_RongTa_Pc_pcbox
    {
        /// <summary>
        /// 显示实力化 成功返回1，失败返回0，comn=计算机的串口号
        /// </summary>
        /// <param name="comn"></param>
        /// <returns></returns>
        [DllImport("pcboxdllv1.dll")]
        public static extern int pcbox_InitAndOpenComm(int comn);

        /// <summary>
        /// 显示实例关闭
        /// </summary>
        /// <returns></returns>
        [DllImport("pcboxdllv1.dll")]
        public static extern int pcbox_CloseComm();

        /// <summary>
        /// 显示实例去皮
        /// </summary>
        [DllImport("pcboxdllv1.dll")]
        public static extern void pcbox_tare();

        /// <summary>
        /// 显示实例清零
        /// </summary>
        [DllImport("pcboxdllv1.dll")]
        public static extern void pcbox_zero();

        /// <summary>
        /// 显示实例去皮清零
        /// </summary>
        [DllImport("pcboxdllv1.dll")]
        public static extern void pcbox_reset();

        /// <summary>
        /// 显示实例取重
        /// </summary>
        /// <param name="NetWeight"></param>
        /// <param name="TareWeight"></param>
        /// <param name="IsStable"></param>
        /// <param name="AtZero"></param>
        /// <param name="AtTare"></param>
        /// <returns></returns>
        [DllImport("pcboxdllv1.dll")]
        public static extern int pcbox_GetWeight(ref int NetWeight,
                                                    ref int TareWeight,
                                                    ref int IsStable,
                                                    ref int AtZero,
                                                    ref int AtTare);
    }
}
