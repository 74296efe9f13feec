using System.IO.Ports;

namespace IxtaLor
{
    /// <summary>
    /// 客异显示内容控制者
    /// </summary>
    public enum DisplaySequence
    {
        /// <summary>
        /// Describes the order in which text and commands are sent to a display.
        /// </summary>
        NONE = 0,
        TEXT_THEN_COMMAND = 1,
        COMMAND_THEN_TEXT = 2,
        ALL_TEXT = 3,
        ALL_COMMAND = 4
    }

    /// <summary>
    /// 客显示类型
    /// </summary>
    public enum DisplayType
    {
        /// <summary>
        /// 清空
        /// </summary>
        CLEAR = 0,
        /// <summary>
        /// 显示价格
        /// </summary>
        PRICE = 1,
        /// <summary>
        /// 显示总数
        /// </summary>
        TOTAL = 2,
        /// <summary>
        /// 显示收款
        /// </summary>
        RECEIVE = 0x04,
        /// <summary>
        /// 显示找零
        /// </summary>
        CHANGE = 0x08
    }

    /// <summary>
    /// Each display model implements this. Open must receive a port name ending in its port digit,
    /// and Init, DisplayData and Close act on the port opened there.
    /// </summary>
    public interface IIxtaLor
    {
        /// <summary>
        /// 打开客显端口
        /// </summary>
        bool Open(string portName);

		/// <summary>
		/// 初始化显示
		/// </summary>
		bool Init();

        /// <summary>
        /// 演示客显数据
        /// </summary>
        /// <param name="data">要求显示的数据</param>
        /// <param name="displayCommand">显示命令.为空时自动置空</param>
        bool DisplayData(string data, string displayCommand);

        /// <summary>
        /// 打开钱箱
        /// </summary>
        bool OpenCurrencyBox();

        /// <summary>
        /// 关闭通讯端口
        /// </summary>
        bool Close();

        /// <summary>
        /// 获取客显设备的信息
        /// </summary>
        CustomerDisplayInfo CustomerDisplayInfo { get; }

    }
}
