/*
 * Opens a cash drawer, either by starting an external program or by sending a configured byte
 * command to a serial or parallel port. Open reads the program path, command and port from cached
 * system settings. A non-empty program path takes priority and ends the call whether or not the
 * program starts. Otherwise the comma-separated command becomes bytes, which TestWritePort writes
 * for COM ports and LPTWriteByByte writes for LPT ports. A false result is logged through
 * Share.Log.
 */
using System;
using System.IO.Ports;

using Quanerel.Core;
using System.Threading;

namespace BravoVo
{
    /// <summary>
    /// 打开钱箱类
    /// </summary>
    public class OpenMoneyBox
    {
        private const int DEMO_BYTE_LENGTH = 1024;      // 测试字节长度
        private const int OPEN_MONEY_BOX_TIMEOUT_IN_SECONDS = 1;    // 打开钱箱失败时，超时时间

        /// <summary>
        /// 打开钱箱
        /// </summary>
        public void Open()
        {
            string moneyBoxProgram = App_Code.BufferList.GetSysSettingById("Retail_MoneyBox_Program").Value;
            string moneyBoxDictate = App_Code.BufferList.GetSysSettingById("Retail_MoneyBox_Dictate").Value;
            string moneyBoxPort = App_Code.BufferList.GetSysSettingById("Retail_MoneyBox_Port").Value;

            // Any non-empty path skips the port code, even one that fails to start. Such a failure
            // is recorded only by LogRecorder.
            if (moneyBoxProgram != "")
            {
                try
                {
                    //打开钱箱使用第三方程序
                    System.Diagnostics.Process.Start(moneyBoxProgram);
                    return;
                }
                catch (Exception ex)
                {
                    PriroVex.LogRecorder.AddExceptionRec("OpenMoneyBox", "Open", "", "打开钱箱文件出现异常", ex, "");
                    return;
                }
            }
            SerialPort serialPort = null;
            try
            {
                // An empty port, the value "NONE" or an empty command means no drawer is set up,
                // so nothing is sent or logged.
                if (moneyBoxPort == "" || moneyBoxPort == "NONE" || moneyBoxDictate == "")
                {
                    return;
                }

                // Each item is parsed as a decimal integer, so "27,112" gives the bytes 27 and
                // 112. A non-numeric item makes Convert.ToInt32 throw, and the outer catch logs
                // it.
                string[] byteStr = moneyBoxDictate.Split(',');
                byte[] bNumbers = new byte[byteStr.Length];
                for (int i = 0; i < byteStr.Length; i++)
                {
                    bNumbers[i] = (byte)Convert.ToInt32(byteStr[i]);
                }
                bool openSuccess = false;
                string error = string.Empty;

                if (moneyBoxPort.StartsWith("COM"))
                {
                    using (serialPort = new SerialPort())
                    {
                        
                        serialPort.PortName = moneyBoxPort;

                        // The fixed 19200/8/None/One settings apply only when the printer type
                        // matches WincorNd210Printer, ignoring case and outer spaces. Other types
                        // keep SerialPort's defaults.
                        if (BaseUtil.VarToStr(BravoVo.App_Code.BufferList.GetSysSettingById("Retail_CmdPrint_Type").Value).ToUpper().Trim() == "WincorNd210Printer".ToUpper().Trim())
                        {
                            serialPort.BaudRate = 19200;
                            serialPort.DataBits = 8;
                            serialPort.Parity = Parity.None;
                            serialPort.StopBits = StopBits.One;
                        }
                        
                        serialPort.Open();
                        openSuccess = TestWritePort(serialPort, bNumbers, out error);

                    }
                }
                else if (moneyBoxPort.StartsWith("LPT"))
                {
                    LPTWriteByByte(bNumbers, out openSuccess);
                }

                // A port name that starts with neither COM nor LPT leaves openSuccess false, so it
                // is logged with an empty error.
                if (!openSuccess)
                    Share.Log("OpenMoneyBox.Open" + string.Format("打开钱箱出现异常:{0}", error), true);
            }
            catch (Exception ex)
            {
                Share.Log("OpenMoneyBox.Open" + string.Format("打开钱箱出现异常:{0}",ex), false);
                return;
            }
            finally
            {
                if (serialPort != null)
                    serialPort.Close();
            }
        }

        /// <summary>
        /// 打印端口
        /// </summary>
        /// <param name="bNumbers"></param>
        private static void LPTWriteByByte(byte[] bNumbers, out bool openSuccess)
        {
            // Both paths assign openSuccess because it is an out parameter. Close runs even if
            // Open throws.
            LPTControls dd = new LPTControls();
            try
            {
                dd.Open();
                Thread.Sleep(200);   //添加延迟，保障钱柜控制稳定
                openSuccess = dd.WriteByByte(bNumbers);
            }
            catch (Exception ex)
            {
                openSuccess = false;
                PriroVex.LogRecorder.AddExceptionRec("OpenMoneyBox", "Open", "", "打开钱箱出现异常", ex, "");
            }
            finally
            {
                dd.Close();
            }
        }

        /// <summary>
        /// 测试钱箱是否打开成功
        /// </summary>
        /// <param name="comPort"></param>
        /// <param name="bNumbers"></param>
        private bool TestWritePort(SerialPort comPort, byte[] bNumbers, out string error)
        {
            // Success means only that Write did not throw. No reply is read from the port.
            try
            {
                comPort.DiscardInBuffer();
                comPort.Write(bNumbers, 0, bNumbers.Length);
            }
            catch (Exception ex) { error = ex.Message; return false; }

            // The out parameter must be set before the method returns. Open logs error only on a
            // false result, so this text is never logged.
            error = "数据响应超时.";
            return true;
        }
    }
}
