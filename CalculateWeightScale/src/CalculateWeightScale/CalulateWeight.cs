/*
 * Defines the abstract base class that every scale model here derives from. It holds the serial
 * settings, the latest weight and tare, the status flags, and virtual commands that do nothing
 * unless a model overrides them. A caller parses settings with ScaleInit, opens the device with
 * Open, and then polls GetScaleReturnParams, which turns the shared flags and weight into a string
 * dictionary; Close or Dispose ends the session. Subclasses write into the same public fields, so
 * the base report shows whatever the last override stored. UIControl tells the front end which
 * panels and buttons a model shows and how often to poll.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
namespace CalculateWeightScale
{
    /// <summary>
    /// 条码秤的基类
    /// </summary>
    public abstract class CalulateWeight : IDisposable
    {
        /// <summary>
        /// 收银台PC秤列表默认列出各型号(型号自己声明 IsPosPc = false 的除外)
        /// </summary>
        public static bool IsPosPc = true;
        /// <summary>
        /// 生鲜秤列表默认不列出(型号自己声明 IsFreshPick = true 的才列出)
        /// </summary>
        public static bool IsFreshPick = false;
        /// <summary>
        /// Starts at -1 and changes only when a reading, a reset or a subclass writes it; the
        /// WeightOut property reads and writes this same field.
        /// </summary>
        public decimal weightOut = -1;
        /// <summary>
        /// Backs MessageOut, which GetScaleReturnParams reports under the ErrorMessage key.
        /// </summary>
        private string messageOut = string.Empty;
        /// <summary>
        /// 是否自检过
        /// 某些秤在第一次取重前，需要发送自检命令或取重命令，这里使用IsCheck控制
        /// </summary>
        public bool IsCheck = false;
        /// <summary>
        /// 打印结尾端口发送指令
        /// </summary>
        public string Print_Cut = "1";

        /// <summary>
        /// 是否是通过电脑连接打印
        /// </summary>
        public bool IsPCPrint = false;
        /// <summary>
        /// 打印端口
        /// </summary>
        public string Print_Port = string.Empty;
        /// <summary>
        /// 打印端口波特率
        /// </summary>
        public int Print_Communicate;
        /// <summary>
        /// 是否已经获取不到重量数据
        /// </summary>
        public bool IsNoData = false;
        /// <summary>
        /// 稳定
        /// </summary>
        public bool IsStable = false;
        /// <summary>
        /// 处于欠载(价值为负)
        /// </summary>
        public bool IsBelowLoad = false;
        /// <summary>
        /// 归零标致
        /// </summary>
        public bool IsZero = false;
        /// <summary>
        /// 净重
        /// </summary>
        public bool IsSuttle = false;
        /// <summary>
        /// 处于超载(价值为正)
        /// </summary>
        public bool IsOverLoad = false;
        /// <summary>
        /// 记录皮重
        /// </summary>
        public decimal tareWeight = 0;
        /// <summary>
        /// 串口
        /// </summary>
        public string PortName { get; set; }
        /// <summary>
        /// 波特率
        /// </summary>
        public Int32 BaudRate { get; set; }
        /// <summary>
        ///  奇偶校验检查协议
        /// </summary>
        public Parity MyParity { get; set; }
        /// <summary>
        ///  停止位
        /// </summary>
        public StopBits  StopBits  { get; set; }
        /// <summary>
        ///  数据位
        /// </summary>
        public int DataBits { get; set; }
        /// <summary>
        /// 串口对象
        /// </summary>
        public SerialPort SerialPortCurrentInstance
        {
            // Subclasses assign this when they open their own port; the base Close checks it for
            // null before closing.
            get;
            set;
        }

        /// <summary>
        /// 秤重数据
        /// </summary>
        public decimal WeightOut
        {
            get
            {
                return weightOut;
            }
            set
            {
                weightOut = value;
            }
        }

        /// <summary>
        /// 错误消息
        /// </summary>
        public string MessageOut
        {
            get
            {
                return messageOut;
            }
            set { messageOut = value; }
        }

        /// <summary>
        /// 端口是否已经打开
        /// </summary>
        public bool IsOpened
        {
            // Each model's Open sets this from the port or library result, and Close clears it;
            // the send methods check it before writing.
            get;
            set;
        }

        /// <summary>
        /// 秤返回信息
        /// </summary>
        public string ReceiveInfo { get; set; }

        /// <summary>
        /// 自检后取重的次数
        /// </summary>
        public int j { get; set; }


        /// <summary>
        /// 界面控件的显示控制
        /// </summary>
        public virtual void UIControl(Dictionary<string, string> ControlParams)
        {
            //重量显示区
            ControlParams.Add("PanelWeightState", "true");
            // Every entry uses Add, so the dictionary passed in must not already hold any of these
            // keys, or Add throws ArgumentException. Values are the strings "true" and "false",
            // not booleans.
            ControlParams.Add("PanelWeightData", "true");
            ControlParams.Add("PanelWeightButton", "true");
            //稳定区
            ControlParams.Add("lblWeightState", "true");
            ControlParams.Add("plStable", "true");
            ControlParams.Add("lblStable", "true");
            // By default the zero and net indicators are hidden, and so are the tare labels below;
            // a model overrides UIControl to show them.
            ControlParams.Add("plZero", "false");
            ControlParams.Add("lblZero", "false");
            ControlParams.Add("plSuttle", "false");
            ControlParams.Add("lblSuttle", "false");
            //重量区
            ControlParams.Add("lblScaleWeight", "true");
            ControlParams.Add("lblNumScaleWeight", "true");
            ControlParams.Add("lblTareWeight", "false");
            ControlParams.Add("lblNumTareWeight", "false");
            //按钮区
            ControlParams.Add("btnRefWeight", "false");
            // By default the zero and tare buttons are offered and clear-tare is not.
            ControlParams.Add("SendZero", "true");
            ControlParams.Add("SendTare", "true");
            // The Interval entry that follows gives the default poll period as text, 100;
            // BiCai_ECO_ASIA uses 200.
            ControlParams.Add("CleanTare", "false");
            //默认取重间隔
            ControlParams.Add("Interval", "100");
        }
        /// <summary>
        /// 开始取重
        /// </summary>
        public virtual void Open()
        {

        }
        /// <summary>
        /// 结束
        /// </summary>
        public virtual void Close()
        {
            // Closes only a port that exists and is open, then marks IsOpened false; any exception
            // inside the try is logged rather than rethrown, so Dispose gets no exception from
            // here.
            try
            {
                //判断端口应该是不为空且打开着
                if (SerialPortCurrentInstance != null && SerialPortCurrentInstance.IsOpen)
                {
                    SerialPortCurrentInstance.Close();
                    this.IsOpened = false;
                }
                Log.WriteLog("端口状态：" + SerialPortCurrentInstance.IsOpen, "");
            }
            catch (Exception ex)
            {
                Log.WriteLog("关闭串口：",ex.Message.ToString());
            }

        }
        /// <summary>
        /// 秤的初始化连接
        /// </summary>
        /// <param name="comParams"></param>
        public virtual void ScaleInit(string[] comParams)
        {
            if (comParams == null)
            {
                Log.WriteLog("ScaleInit：", "初始参数为空");
            }
            // comParams holds, in order, the baud rate, data bits, port name, stop-bit code and
            // parity code, all as text. For example, {"9600","8","COM1","1","0"} sets 9600, 8,
            // COM1, One and None.
            try
            {

                //com参数
                BaudRate = Convert.ToInt32 (comParams[0].ToString());
                // A non-numeric entry makes Convert throw. Fields already assigned keep their new
                // values and the rest keep their old ones, because the catch only logs.
                DataBits = Convert.ToInt32 (comParams[1].ToString());
                PortName = Convert.ToString (comParams[2].ToString());
                String stopBits = Convert.ToString (comParams[3].ToString());
                String parity = Convert.ToString (comParams[4].ToString());

                // Stop-bit codes 0 to 3 map to None, One, Two and OnePointFive; any other text
                // falls back to None.
                switch (stopBits)
                {
                    case "0": StopBits = System.IO.Ports.StopBits.None; break;
                    case "1": StopBits = System.IO.Ports.StopBits.One; break;
                    case "2": StopBits = System.IO.Ports.StopBits.Two; break;
                    case "3": StopBits = System.IO.Ports.StopBits.OnePointFive; break;
                    default: StopBits = System.IO.Ports.StopBits.None; break;
                }

                // Parity codes 0 to 4 map to None, Odd, Even, Mark and Space; any other text falls
                // back to None.
                switch (parity)
                {
                    case "0": MyParity = System.IO.Ports.Parity.None; break;
                    case "1": MyParity = System.IO.Ports.Parity.Odd; break;
                    case "2": MyParity = System.IO.Ports.Parity.Even; break;
                    case "3": MyParity = System.IO.Ports.Parity.Mark; break;
                    case "4": MyParity = System.IO.Ports.Parity.Space; break;
                    default: MyParity = System.IO.Ports.Parity.None; break;
                }
                // Echoes the parsed settings to the log, so a wrong port or baud rate can be
                // checked there.
                Log.WriteLog("***************************************", "");
                Log.WriteLog("已配置参数", "");
                Log.WriteLog("波特率:" + BaudRate.ToString(), "");
                Log.WriteLog("数字位:" + DataBits.ToString(), "");
                Log.WriteLog("端  口:" + PortName, "");
                Log.WriteLog("停止位:" + StopBits.ToString() , "");
                Log.WriteLog("校验位:" + MyParity.ToString() , "");

                Log.WriteLog("***************************************", "");
            }
            catch (Exception e)
            {
                Log.WriteLog("", "ScaleInit: " + e.ToString());
            }
        }
        /// <summary>
        /// 发送初始命令给秤体
        /// </summary>
        public virtual void SendFirstCommandToScale()
        {
        }

        /// <summary>
        /// 开机过程中打印机的初始化
        /// </summary>
        public virtual void OpenPrinterInit()
        {
        }

        /// <summary>
        /// 关闭打印机
        /// </summary>
        public virtual void ClosePrinter()
        {
        }
        /// <summary>
        /// 串口打印打开钱箱
        /// </summary>
        public virtual void OpenCashDrawer()
        {
        }

        /// <summary>
        /// 设置钱箱参数
        /// </summary>
        public virtual void SetCashDrawer(Dictionary<string, string> dictParams)
        {
        }

        /// <summary>
        /// 发送清零的码
        /// </summary>
        public virtual void SendZero()
        {
        }

        /// <summary>
        /// 发送去皮的码
        /// </summary>
        /// <param name="rbuf">皮重</param>
        public virtual void SendTare(string rbuf)
        {
        }

        /// <summary>
        /// 发送清皮的码
        /// </summary>
        /// <param name="rbuf">皮重</param>
        public virtual void CleanTare(string rbuf)
        {
        }

        /// <summary>
        /// 发送标签数据
        /// </summary>
        /// <param name="text">标签信息</param>
        public virtual void SendDataToScale(string text)
        {
        }

        /// <summary>
        /// 发送标签数据
        /// </summary>
        /// <param name="buffer">标签数据</param>
        public virtual void SendDataToScale(byte[] buffer)
        {
        }

        /// <summary>
        /// 发送皮重命令给秤体
        /// </summary>
        public virtual void SendTareWeightCommandToScale()
        {
        }

        /// <summary> 
        /// 发送单价格数据
        /// </summary>
        /// <param name="priceParams">价格参数 dec-dig-max-factor</param>
        public virtual void SendPriceCommandToScale(string priceParams)
        {
        }

        /// <summary>
        /// 取重
        /// </summary>
        /// <returns></returns>
        public virtual string GetDataFromScale()
        {
            return "";
        }

        /// <summary>
        /// 获取电子秤返回值
        /// </summary>
        /// <param name="comParams">相关标秤的属性,一维数组,逗号分隔</param>
        /// <param name="scaleParams">数据通道(串口)的相关参数,一维数组,逗号分隔</param>
        /// <param name="weightOut">称重值</param>
        /// <param name="tareWeight">皮重</param>
        /// <param name="messageOut">是否稳定</param>
        public virtual void GetWeightFromScale(string[] comParams, string[] scaleParams, out decimal weightOut, out decimal tareWeight, out string messageOut)
        {
            // Models that do not override this report zero weight, zero tare and a null message.
            weightOut = 0;
            tareWeight = 0;
            messageOut = null;
        }
        /// <summary>
        /// 打印
        /// </summary>
        /// <param name="comParams">相关标秤的属性,一维数组,逗号分隔</param>
        /// <param name="scaleParams">数据通道(串口)的相关参数,一维数组,逗号分隔</param>
        /// <param name="printInfo">打印数据,一维数组,逗号分隔</param>
        /// <param name="printParams">打印参数,一维数组,逗号分隔</param>
        /// <param name="messageOut">错误消息</param>
        public virtual void ScalePrintInfo(string[] comParams, string[] scaleParams, string printInfo, string[] printParams, out string messageOut)
        {
            messageOut = null;
        }

        /// <summary>
        /// 向秤发送立即皮重命令
        /// </summary>
        /// <param name="rbuf">皮重</param>
        public virtual void SendPreTare(string rbuf)
        {
            // The default only resets the stored weight and message; no command goes to the scale.
            weightOut = 0;
            messageOut = null;
        }

        /// <summary>
        /// 清除皮重
        /// </summary>
        /// <param name="comParams">相关标秤的属性,一维数组,逗号分隔</param>
        /// <param name="scaleParams">数据通道(串口)的相关参数,一维数组,逗号分隔</param>
        /// <param name="weightOut">称重值</param>
        /// <param name="messageOut">错误消息</param>
        public virtual void ClearTare(string[] comParams, string[] scaleParams, out decimal weightOut, out string messageOut)
        {
            weightOut = 0;
            messageOut = null;
        }

        /// <summary>
        /// 打印图片
        /// </summary>
        /// <param name="comParams">相关标秤的属性,一维数组,逗号分隔</param>
        /// <param name="scaleParams">数据通道(串口)的相关参数,一维数组,逗号分隔</param>
        /// <param name="bmpFilePath">打印图像文件文件路径</param>
        /// <param name="bmpParams">打印图像参数</param>
        /// <param name="messageOut">错误消息</param>
        public virtual void ScalePrintPic(string[] comParams, string[] scaleParams, string bmpFilePath, string[] bmpParams, out string messageOut)
        {
            messageOut = null;
        }

        /// <summary>
        /// 获取秤的带回的参数
        /// </summary>
        /// <param name="dictParams">带回的参数</param>
        public virtual void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            // When IsCheck is set, j grows by one on every call. Once j exceeds 5 (the seventh
            // call when starting from 0), every call forces the weight to 0 and the state to
            // unstable until j is reset.
            if (IsCheck)
            {
                if (j > 5)
                {
                    this.IsStable = false;
                    this.WeightOut = 0m;
                }
                j++;
            }

            // A new dictionary is built on each call. Booleans go out as "True" or "False", and
            // weight and tare use decimal.ToString with the current culture, so the decimal
            // separator follows the system locale.
            dictParams = new Dictionary<string, string>();
            dictParams.Add("IsStable", IsStable.ToString());
            dictParams.Add("IsZero", IsZero.ToString());
            dictParams.Add("IsSuttle", IsSuttle.ToString());
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());
            dictParams.Add("Weight", this.WeightOut.ToString());
            dictParams.Add("TareWeight", this.tareWeight.ToString());
            // MessageOut is passed as it stands, empty or whatever a subclass last set; this
            // method does not clear it.
            dictParams.Add("ErrorMessage", MessageOut);
        }
        /// <summary>
        /// 实现IDisposable接口的Dispose方法
        /// </summary>
        public void Dispose()
        {
            //关闭端口
            Close();
        }

        /// <summary>
        /// The default does nothing. BaoHuoLi_CL5000 and BiCai_XC800 override it and read
        /// charWidth, panelWidth and PrintXmlName from printParams.
        /// </summary>
        public virtual void Print(Dictionary<string,string> printParams)
        {

        }
    }
}
