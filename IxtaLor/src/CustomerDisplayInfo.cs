namespace IxtaLor
{
    using System.Collections.Generic;
    using System.IO.Ports;

    /// <summary>
    /// 客显信息
    /// </summary>
    public class CustomerDisplayInfo
    {
        /// <summary>
        /// 客显类型
        /// </summary>
        public string CustomerDisplayType { get; set; }

        /// <summary>
        /// 客显名称
        /// </summary>
        public string CustomerDisplayName { get; set; }

        /// <summary>
        /// 串口
        /// </summary>
        public string PortName { get; set; }
        
        /// <summary>
        /// 波特率
        /// </summary>
        public int BaudRate { get; set; }

        /// <summary>
        /// 停止位
        /// </summary>
        public StopBits StopBits { get; set; }

        /// <summary>
        /// 数据位
        /// </summary>
        public int DataBits { get; set; }

        /// <summary>
        /// 是否可以双置显示,即不同商品同时显示价格
        /// </summary>
        public bool IsCanDoubleRowDisplay { get; set; }

        /// <summary>
        /// 是否使用语音报价
        /// </summary>
        public bool IsUseSpeak { get; set; }

        /// <summary>
        /// 是否可以使用语音报价
        /// </summary>
        public bool IsCanUseSpeak { get; set; }

        /// <summary>
        /// 动态报价
        /// </summary>
        public bool IsDynamicPrice { get; set; }

        /// <summary>
        /// 是否可以动态报价
        /// </summary>
        public bool IsCanDynamicPrice { get; set; }

        /// <summary>
        /// 是否可以开钱箱
        /// </summary>
        public bool IsOpenCurrencyBox { get; set; }

        /// <summary>
        /// 是否可以开钱箱
        /// </summary>
        public bool IsCanOpenCurrencyBox { get; set; }

        /// <summary>
        /// 快捷默认显示位数
        /// </summary>
        public int DefaultDisplayCnt { get; set; }

        /// <summary>
        /// 快捷菜单显示类型
        /// </summary>
        public Dictionary<string, string> DisplayCommand { get; set; }
    }
}
