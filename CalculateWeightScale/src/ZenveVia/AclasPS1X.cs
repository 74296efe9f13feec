/*
 * Reads a weighing scale through the native PS1DLL.dll. Open creates the library's communication
 * object with CreateComm before openport. Close undoes this in reverse order, with closeport and
 * then destoryComm, and both are guarded by isOpen. GetScaleReturnParams calls GetWeight, strips
 * separators and unit text down to a number, and reports -1 when nothing could be parsed. SendTare
 * and SendZero forward to Peelskin and ClearZero.
 */
using ZenveVia;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ZenveVia
{
    /*类描述：电子秤AclasPS1X地磅（.cs类库）*/
    public class AclasPS1X : CalulateWeight
    {
        public static string ScaleNameType = "顶尖-PS1X-计价秤*AclasPS1X";

        public static string ScaleTip = "1、端口默认为COM1，可根据情况自行选择\r\n" +
                                        "2、波特率：9600\r\n" +
                                        "3、其他设置无要求\r\n" +
                                        "注意：打印使用指令打印，可根据情况自行选择";
        #region PS1X-电子秤驱动
        [DllImport("PS1DLL.dll")]
        public static extern void CreateComm();

        [DllImport("PS1DLL.dll")]
        public static extern void destoryComm();

        [DllImport("PS1DLL.dll")]
        public static extern void closeport();

        [DllImport("PS1DLL.dll")]
        public static extern bool openport(string iCom, int iBaud);

        [DllImport("PS1DLL.dll")]
        public static extern string GetWeight();

        [DllImport("PS1DLL.dll")]
        public static extern string GetAllValue();

        [DllImport("PS1DLL.dll")]
        public static extern Boolean Peelskin();

        [DllImport("PS1DLL.dll")]
        public static extern Boolean ClearZero();

        [DllImport("PS1DLL.dll")]
        public static extern Boolean SendPrice(double price);

        [DllImport("PS1DLL.dll")]
        public static extern string GetKeyAndWeight();

        [DllImport("PS1DLL.dll")]
        public static extern string GetTotalValue();

        [DllImport("PS1DLL.dll")]
        public static extern Boolean DownLoadPlu(string fileName);

        [DllImport("PS1DLL.dll")]
        public static extern Boolean UpLoadPlu(string fileName);
        #endregion

        /// <summary>
        /// Fresh dictionary per call; StopLength is "0" here, where the other scales in this
        /// document use "1".
        /// </summary>
        public static Dictionary<string, string> defaultArguments()
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("WeighPort", "COM1");
            dic.Add("BaudRate", "9600");
            dic.Add("DataLength", "7");
            dic.Add("StopLength", "0");
            dic.Add("OddEven", "0");
            return dic;
        }

        #region 变量定义
        /// <summary>
        /// True only after openport succeeds. Close clears it, and both Open and Close check it
        /// first.
        /// </summary>
        public bool isOpen = false;
        #endregion

        #region 方法实现
        /// <summary>
        /// The status panel, its labels and the zero and tare buttons are set to "false", and
        /// Interval is "500". GetScaleReturnParams never sets IsZero or IsSuttle, and it sets
        /// IsStable on every parsed reading.
        /// </summary>
        public override void UIControl(Dictionary<string, string> ControlParams)
        {
            ControlParams.Add("PanelWeightState", "false");
            ControlParams.Add("PanelWeightData", "true");
            ControlParams.Add("PanelWeightButton", "true");
            ControlParams.Add("lblWeightState", "false");
            ControlParams.Add("plStable", "false");
            ControlParams.Add("lblStable", "false");
            ControlParams.Add("plZero", "false");
            ControlParams.Add("lblZero", "false");
            ControlParams.Add("plSuttle", "false");
            ControlParams.Add("lblSuttle", "false");
            ControlParams.Add("lblScaleWeight", "true");
            ControlParams.Add("lblNumScaleWeight", "true");
            ControlParams.Add("lblTareWeight", "false");
            ControlParams.Add("lblNumTareWeight", "false");
            ControlParams.Add("btnRefWeight", "false");
            ControlParams.Add("SendZero", "false");
            ControlParams.Add("SendTare", "false");
            ControlParams.Add("CleanTare", "false");
            ControlParams.Add("Interval", "500");
        }
        /// <summary>
        /// Same positional layout as the other scales: [0] baud, [1] data bits, [2] port name, [3]
        /// stop bits, [4] parity. A null array is logged, then indexing it throws and the catch
        /// logs that too.
        /// </summary>
        public override void ScaleInit(string[] comParams)
        {
            if (comParams == null)
            {
                Log.WriteLog("AclasPS1X的ScaleInit：", "初始参数为空");
            }
            try
            {
                BaudRate = Convert.ToInt32(comParams[0].ToString());
                //数据位
                DataBits = Convert.ToInt32(comParams[1].ToString());
                //串口名
                PortName = Convert.ToString(comParams[2].ToString());

                string StopBits = Convert.ToString(comParams[3].ToString());
                //校验位
                string Parity = Convert.ToString(comParams[4].ToString());
            }
            catch (Exception e)
            {
                Log.WriteLog("AclasPS1X", "ScaleInit: " + e.ToString());
            }
        }
        public override void Open()
        {
            try
            {
                if (!isOpen)
                {
                    // CreateComm must run before openport. It runs on every Open while isOpen is
                    // false, including retries after a failed openport.
                    CreateComm();
                    isOpen = openport(PortName, BaudRate);
                    Log.WriteLog("AclasPS1X", "请求打开端口状态：" + PortName + BaudRate.ToString());
                }
            }
            catch (Exception e)
            {
                Log.WriteLog("AclasPS1X", "请求打开端口状态：" + isOpen.ToString() + e.Message);
            }
        }
        /// <summary>
        /// An exception here is appended to MessageOut instead of the log. The next
        /// GetScaleReturnParams passes it on only if that read fails, because a good read empties
        /// MessageOut.
        /// </summary>
        public override void Close()
        {
            Log.WriteLog("AclasPS1X", "CloseBegin");
            try
            {
                if (isOpen)
                {
                    closeport();
                    destoryComm();
                    isOpen = false;
                    Log.WriteLog("AclasPS1X", "Close关闭成功");
                }
            }
            catch (Exception e)
            {
                MessageOut = MessageOut + "\n请求关闭端口过程出错。\n错误原因：" + e.Message;
            }
            Log.WriteLog("AclasPS1X", "CloseEnd");
        }

        /// <summary>
        /// Weight is written with plain ToString, so the parsed scale is kept: "1,250KG" is
        /// reported as "1.250" and "350G" as "0.35". Flags other than IsStable and TareWeight
        /// always stay false and 0.
        /// </summary>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            decimal TareWeight = 0;
            // -1 means nothing was parsed. It stays -1 when GetWeight returns null or empty text,
            // or when the conversion throws, and the MessageOut check after the read relies on it.
            decimal Weight = -1;
            bool IsStable = false;
            bool IsZero = false;
            bool IsSuttle = false;
            bool IsOverLoad = false;
            bool IsBelowLoad = false;
            string Matches = string.Empty;
            string Error = string.Empty;
            dictParams = new Dictionary<string, string>();

            // 明细称重
            try
            {
                Matches = GetWeight();
                if (Matches != null && Matches != "")
                {
                    if (Matches.Contains(","))
                    {
                        // A comma decimal separator becomes a dot, so "1,250KG" turns into
                        // "1.250KG" before the unit is stripped.
                        Matches = Matches.Replace(",", ".");
                    }
                    // "KG" and "kg" are removed before the single "G" test; otherwise the "G" in
                    // "KG" would mark a kilogram reading as grams.
                    if (Matches.Contains("KG"))
                    {
                        Matches = Matches.Replace("KG", "");
                    }
                    if (Matches.Contains("kg"))
                    {
                        Matches = Matches.Replace("kg", "");
                    }
                    // Removing "G" after "KG" strips any gram marker, and the value is then
                    // converted from grams to kilograms.
                    bool isGram = false;
                    if (Matches.Contains("G"))
                    {
                        Matches = Matches.Replace("G", "");
                        isGram = true;
                    }
                    // Trim removes the spaces left around the number, so "1,250KG" ends as 1.250,
                    // and "350G" as 350, which the division below turns into 0.35.
                    Weight = Convert.ToDecimal(Matches.Trim());
                    if (isGram)
                    {
                        Weight = Weight / 1000;
                    }
                    // Any reply that converts counts as stable; no stability field is read from
                    // the reply.
                    IsStable = true;
                }
            }
            catch (Exception e)
            {
                Log.WriteLog("AclasPS1X", "GetWeightFromScale的GetWeight方法，电子秤称重：" + Matches + e.Message);
            }

            // A successful read clears earlier errors; a failure appends the read error only if
            // it is not already present, until the next good read.
            if (Weight != -1)
            {
                MessageOut = string.Empty;
            }
            else
            {
                Error = "\n请求获取称重商品重量过程出错，请检查串口连接是否正确或电子秤类型选择正确。";
                if (MessageOut == null || !MessageOut.Contains(Error))
                {
                    MessageOut += Error;
                }
            }

            dictParams.Add("IsStable", IsStable.ToString());
            dictParams.Add("IsZero", IsZero.ToString());
            dictParams.Add("IsSuttle", IsSuttle.ToString());
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());
            dictParams.Add("Weight", Weight.ToString());
            dictParams.Add("TareWeight", TareWeight.ToString());
            dictParams.Add("ErrorMessage", MessageOut);
        }

        /// <summary>
        /// Tare and zero go straight to Peelskin and ClearZero without checking isOpen.
        /// </summary>
        public override void SendTare(String rbuf)
        {
            Peelskin();
        }
        public override void SendZero()
        {
            ClearZero();
        }

        #endregion

        
    }
}
