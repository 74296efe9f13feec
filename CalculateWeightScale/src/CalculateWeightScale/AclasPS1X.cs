/*
 * Reads a price-computing scale through a second native library that needs a communication object
 * to exist before its port is opened. Open creates that object and opens the port from the
 * settings ScaleInit stored; Close closes the port and then destroys the object, with isOpen
 * tracking the pair. GetScaleReturnParams asks for a weight string, strips unit text, converts
 * grams to kilograms and reports the result, using -1 as the marker of a failed read. MessageOut
 * carries error text across calls: close errors and failed reads add to it, and a good read
 * empties it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace CalculateWeightScale
{
    /// <summary>
    /// 顶尖 PS1X 计价秤
    /// </summary>
    public class AclasPS1X : CalulateWeight
    {

        /// <summary>
        /// True only after openport reports success; it gates both the open sequence and the
        /// close-and-destroy sequence.
        /// </summary>
        public bool isOpen = false;//是否串口打开

        #region Aclas PS1X加载DLL动态库
        /// <summary>
        /// Entry points of the native scale library, bound by name on first call; the open sequence
        /// needs CreateComm before openport, and the close sequence needs closeport before
        /// destoryComm.
        /// </summary>
        [DllImport("PS1DLL.dll")]
        public static extern void CreateComm();
        [DllImport("PS1DLL.dll")]
        public static extern void destoryComm();
        [DllImport("PS1DLL.dll")]
        public static extern void closeport();
        [DllImport("PS1DLL.dll")]
        public static extern bool openport(String iCom, int iBaud);
        [DllImport("PS1DLL.dll")]
        public static extern String GetWeight();
        [DllImport("PS1DLL.dll")]
        public static extern String GetAllValue();
        [DllImport("PS1DLL.dll")]
        public static extern bool Peelskin();
        [DllImport("PS1DLL.dll")]
        public static extern bool ClearZero();
        [DllImport("PS1DLL.dll")]
        public static extern bool SendPrice(double price);
        [DllImport("PS1DLL.dll")]
        public static extern String GetKeyAndWeight();
        [DllImport("PS1DLL.dll")]
        public static extern String GetTotalValue();
        [DllImport("PS1DLL.dll")]
        public static extern bool DownLoadPlu(string fileName);
        [DllImport("PS1DLL.dll")]
        public static extern bool UpLoadPlu(string fileName);
        #endregion

		public static string ScaleNameType = "顶尖-PS1X-计价秤*AclasPS1X";

		public static string ScaleTip = "1、端口默认为COM1，可根据情况自行选择\r\n2、波特率：9600\r\n3、其他设置无要求\r\n注意：打印使用指令打印，可根据情况自行选择";

        #region 秤重基类
        public AclasPS1X()
        {
        }

        /// <summary>
        /// Returns a new dictionary on every call; this model's default StopLength is "0".
        /// </summary>
        public static Dictionary<string, string> defaultArguments()
        {
            return new Dictionary<string, string>()
            { 
                { "WeighPort", "COM1" }, 
                { "BaudRate", "9600" }, 
                { "DataLength", "7" }, 
                { "StopLength", "0" }, 
                { "OddEven", "0" },
            };
        }

        /// <summary>
        /// Only the weight value and its labels are shown; the status lights and the zero and tare
        /// buttons are hidden, and the host is asked for Interval "500". The keys are added with
        /// Add, so they must not already be present.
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
        /// 设置秤的参数
        /// </summary>
        /// <param name="comParams"></param>
        public override void ScaleInit(string[] comParams)
        {
            if(comParams==null)
            {
                Log.WriteLog("AclasPS1X的ScaleInit：", "初始参数为空",null);
                return;
            }

            try
            {
                // The order is baud rate, data bits, port name; a missing, null or non-numeric
                // entry throws, is logged, and leaves any setting already assigned changed.
                this.BaudRate = Convert.ToInt32(comParams[0].ToString());
                this.DataBits = Convert.ToInt32(comParams[1].ToString());
                this.PortName = Convert.ToString(comParams[2].ToString());
                Convert.ToString(comParams[3].ToString());
                Convert.ToString(comParams[4].ToString());
            }
            catch (Exception ex)
            {
                Log.WriteLog("AclasPS1X", "ScaleInit: " + ex.ToString(),null);
            }
        }

        /// <summary>
        /// 打开端口
				/// </summary>
        public override void Open()
        {
            try
            {
                if (isOpen == false)
                {
                    // The communication object is created on every attempt while isOpen is false,
                    // so a failed openport leads to CreateComm being called again on the next
                    // Open.
                    CreateComm();
                    isOpen = openport(this.PortName, this.BaudRate);

                    // This log line records the port and baud rate but not whether the open
                    // succeeded.
                    Log.WriteLog("AclasPS1X", "请求打开端口状态：" + this.PortName + this.BaudRate.ToString(),null);
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("AclasPS1X", "请求打开端口状态：" + isOpen.ToString() + ex.Message,null);
            }
        }

        /// <summary>
        /// [AclasPS1X]关闭端口
        /// </summary>
        public override void Close()
        {
            Log.WriteLog("AclasPS1X", "CloseBegin",null);
            try
            {
                if (isOpen)
                {
                    // The port is closed before its communication object is destroyed, and isOpen
                    // is cleared only if both calls return.
                    closeport();
                    destoryComm();
                    isOpen = false;
                    Log.WriteLog("AclasPS1X", "Close关闭成功",null);
                }
            }
            catch (Exception ex)
            {
                // Close errors go into MessageOut instead of the log, so they appear in the next
                // ErrorMessage unless that poll reads a weight, which empties MessageOut.
                MessageOut = MessageOut + "\n请求关闭端口过程出错。\n错误原因：" + ex.Message;
            }
            Log.WriteLog("AclasPS1X", "CloseEnd",null);
        }

        /// <summary>
        /// 获取电子秤称重数据
        /// </summary>
        /// <returns></returns>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            decimal weightTare = 0;
            // Stays -1 when the reply is null or empty or parsing throws; the check after the try
            // uses -1 to decide whether to clear or extend MessageOut.
            decimal weightOut = -1;
            bool IsStable = false;//是否稳定
            bool IsZero = false;//是否清零
            bool IsSuttle = false;//是否净重
            bool IsOverLoad = false;//是否超载
            bool IsBelowLoad = false;//是否0载
            string weightData = String.Empty;
            string addMessageOut = string.Empty;
            dictParams = new Dictionary<string, string>();

            try
            {
                weightData = GetWeight();

                // Units are removed and a decimal comma becomes a point, for example "1,250 KG"
                // becomes "1.250"; "KG" goes before "G" so no stray "K" is left, and a value in
                // grams ("G") is converted to kilograms.
                if (weightData != "" && weightData!=null)
                {
                    if (weightData.Contains(","))
                        weightData = weightData.Replace(",", ".");

                    if (weightData.Contains("KG"))
                        weightData = weightData.Replace("KG", "");

                    if (weightData.Contains("kg"))
                        weightData = weightData.Replace("kg", "");

                    // Tested after KG and kg are removed, so only a bare uppercase G marks grams;
                    // a lowercase g stays in the text and makes the decimal parse throw.
                    bool isGram = weightData.Contains("G");
                    if (isGram)
                        weightData = weightData.Replace("G", "");

                    //获取重量
                    weightOut = Convert.ToDecimal(weightData.Trim());
                    // Example: "1250G" parses as 1250 and becomes 1.25.
                    if (isGram)
                        weightOut = weightOut / 1000;
                    // The reply has no stability mark, so any reply that parses counts as stable;
                    // the zero, net, overload and below-load flags stay false.
                    IsStable = true;
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("AclasPS1X", "GetWeightFromScale的GetWeight方法，电子秤称重：" + weightData + ex.Message,null);
            }

            // A good reading clears all earlier errors; a failed one appends its line only if it
            // is not already there.
            if (weightOut != -1)
                MessageOut = string.Empty;
            else
            {
                addMessageOut = "\n请求获取称重商品重量过程出错，请检查串口连接是否正确或电子秤类型选择正确。";
                // Appending to a null MessageOut yields just the new text; the Contains test keeps
                // repeated failures from stacking the same line.
                if (MessageOut == null || !MessageOut.Contains(addMessageOut))
                    MessageOut += addMessageOut;
            }

            dictParams.Add("IsStable", IsStable.ToString());
            dictParams.Add("IsZero", IsZero.ToString());
            dictParams.Add("IsSuttle", IsSuttle.ToString());
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());
            // Default decimal formatting is used, so 1.25 stays "1.25" and a failed read reports
            // "-1"; TareWeight is always "0".
            dictParams.Add("Weight", weightOut.ToString());
            dictParams.Add("TareWeight", weightTare.ToString());
            dictParams.Add("ErrorMessage", MessageOut);
        }

        /// <summary>
        /// 去皮
        /// </summary>
        public override void SendTare(string rbuf)
        {
            // Peelskin's result is discarded and rbuf is unused; exceptions reach the caller.
            Peelskin();
        }

        /// <summary>
        /// 清零
        /// </summary>
        public override void SendZero()
        {
            ClearZero();
        }
        #endregion
    }
}
