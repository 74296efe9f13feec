/*
 * Reads a serial scale through System.IO.Ports by polling. Open builds a SerialPort from the base
 * port settings and sets IsOpened, and SendDataToScale, SendZero and SendTare write to that same
 * instance. GetScaleReturnParams writes the poll byte 0x11, waits, reads whatever text has arrived
 * and passes it to GetWeight, which updates stability, overload and weight on base members. The
 * returned dictionary reports those members, so a poll with no reply repeats the previous values,
 * and without a prior Open nothing is sent and nothing is read.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Threading;
using Quanerel.Core;

using BarcodeLib;
using ZXing;

namespace CalculateWeightScale
{
    public class ZhiQi_SMART : CalulateWeight
    {

        #region 公共变量

        public static string ScaleNameType = "智崎-SMART*ZhiQi_SMART";

        public static string ScaleTip = "1、端口默认为COM2，可根据情况自行选择\r\n"
                                      + "                                            2、波特率：9600\r\n"
                                      + "                                            3、数据位：8位\r\n"
                                      + "                                            4、停止位：1个\r\n"
                                      + "                                            5、奇偶校验：无\r\n"
                                      + "                                            6、打印选择驱动打印。";


        #endregion

        public ZhiQi_SMART()
        {
        }
        /// <summary>
        /// 默认各个参数
        /// </summary>
        public static Dictionary<string, string> defaultArguments()
        {

            return new Dictionary<string, string>()
            {
                {"WeighPort","COM2"},
                {"BaudRate","9600"},
                {"DataLength","8"},
                {"StopLength","1"},
                {"OddEven","0"}

            };
        }

        /// <summary>
        /// 发送控制命令给称硬件设置命名控制与参数
        /// </summary>
        /// <param name="buffer"></param>
        public override void SendDataToScale(byte[] buffer)
        {
            try
            {
                // Writes are skipped silently while IsOpened is false; a null buffer throws inside
                // the try and is logged.
                if (this.IsOpened)
                {
                    SerialPortCurrentInstance.Write(buffer, 0, buffer.Length);
                }
            }
            catch 
            {     
               Log.WriteLog("智崎发送命令状态：", "命令发送失败" + (buffer == null ? null : buffer.ToString()), null);
            }
        }

        /// <summary>
        /// 打开结算端口函数
        /// </summary>
        public override void Open()
        {
            try
            {
                // A new SerialPort is created only when IsOpened is false, so a second Open keeps
                // the instance that holds the open port.
                if (!IsOpened)
                {
                    SerialPortCurrentInstance = new SerialPort(this.PortName, this.BaudRate, this.MyParity, this.DataBits, this.StopBits);
                    SerialPortCurrentInstance.Open();
                    // IsOpened mirrors the port's IsOpen after the call; if Open throws, for
                    // instance when another process holds the port, IsOpened stays false and the
                    // catch logs it.
                    IsOpened = SerialPortCurrentInstance.IsOpen;
                }

                Log.WriteLog("打开端口,端口状态：" + SerialPortCurrentInstance.IsOpen.ToString(), "", null);

            }
            catch (Exception ex)
            {
                Log.WriteLog("端口打开异常：" + ex.Message.ToString(), "", null);
            }
        }

        /// <summary>
        /// 清零
        /// </summary>
        public override void SendZero()
        {
            try
            {
                Log.WriteLog("ZhiQi_SMART：", "清零", null);
                // There is no IsOpened check, so on a closed or never-created port the write
                // throws and only the log records it; ZK is written as text in the port's
                // Encoding.
                SerialPortCurrentInstance.Write("ZK");
            }
            catch (Exception ex)
            {
                Log.WriteLog("ZhiQi_SMART SendZero：" + ex.Message.ToString(), "", null);
            }
        }

        /// <summary>
        /// 去皮
        /// </summary>
        public override void SendTare(string rbuf)
        {
            try
            {
                Log.WriteLog("ZhiQi_SMART：", "去皮", null);
                // TK is written the same way, and rbuf is ignored.
                SerialPortCurrentInstance.Write("TK");
            }
            catch (Exception ex)
            {
                Log.WriteLog("ZhiQi_SMART SendTare：" + ex.Message.ToString(), "", null);
            }
        }
        /// <summary>
        /// 解析称上串口传回的数据
        /// </summary>
        /// <param name="resultByte">称上串口传回的数据</param>
        private void GetWeight(string resultByte)
        {
            // Shorter text is treated as an incomplete frame and leaves every value as it was.
            if (resultByte.Length < 15)
            {
                // 丢弃
                return;
            }

            try
            {
                // Char 2 is the status, where U means unstable and any other character stable;
                // chars 3 to 9 hold the weight. Example: status S followed by two spaces and 0.500
                // gives IsStable true and weight 0.500, since decimal.TryParse accepts leading
                // spaces.
                IsStable = resultByte[2] == 'U' ? false : true;

                decimal dmWeight = 0;
                if (decimal.TryParse(resultByte.Substring(3, 7), out dmWeight))
                {
                    weightOut = dmWeight;
                    IsOverLoad = false;
                }
                else
                {
                    // A non-numeric weight field keeps the previous weight, clears stability and
                    // sets IsOverLoad only when the status char is F.
                    IsStable = false;
                    IsOverLoad = (resultByte[2] == 'F') ? true : false;
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("获取值：" + resultByte + "错误：" + ex.Message.ToString(), "", null);
            }
        }
        /// <summary>
        /// 不停主动去获取值
        /// </summary>
        /// <param name="dictParams"></param>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            // 返回称重命令
            byte[] cmdBuffer = new byte[1];
            cmdBuffer[0] = 0x11;
            this.SendDataToScale(cmdBuffer);
            // The reply to this poll is read 100 ms after it, once the scale has answered.
            Thread.Sleep(100);
            // ReadExisting returns everything buffered, which may hold part of a frame or several
            // frames; GetWeight reads fixed offsets from the start of this text.
            string strData = this.IsOpened ? SerialPortCurrentInstance.ReadExisting() : null;
            if (!string.IsNullOrWhiteSpace(strData))
            {
                this.GetWeight(strData);
            }
            else
            {
                // With no reply the call waits another 50 ms, so such a poll cycle lasts at least
                // 150 ms.
                Thread.Sleep(50);
            }
            // IsZero and IsSuttle are always false and TareWeight always 0; the other entries are
            // the current values of base members.
            dictParams = new Dictionary<string, string>
                {
                {"IsStable",this.IsStable.ToString() },
                {"IsZero","false" },
                {"IsSuttle","false" },
                {"IsOverLoad",this.IsOverLoad.ToString() },
                {"IsBelowLoad",this.IsBelowLoad.ToString() },
                {"Weight",this.WeightOut.ToString() },
                {"TareWeight", "0"},
                {"ErrorMessage", this.MessageOut},
                };
        }
    }
}
