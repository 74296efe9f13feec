using JalnoVo;

namespace BravoVo.MenuSetting.SystemSetting
{
    /// <summary>
    /// Plain settings holder with only auto-properties: no validation, defaults or change
    /// notification, so any range or format rule must be enforced by whoever reads or writes these
    /// values.
    /// </summary>
    public class SysOutterSettingView
    {
        #region---======================副屏====================
        /// <summary>
        /// 启用双屏幕
        /// </summary>
        public bool ISEnableDoubleScreen
        {
            get;
            set;
        }
        /// <summary>
        /// 启用WMP
        /// </summary>
        public bool IsEnableWMP { get; set; }

        /// <summary>
        /// Has no summary of its own; kept in the second-screen region alongside the double-screen
        /// and WMP switches.
        /// </summary>
        public bool ISDoubleShowItemDeatil { get; set; }
        #endregion
        
        /// <summary>
        /// Stored as given, with no check that the path exists or ends with a separator.
        /// </summary>
        public string SysLogPath
        {
            get;
            set;
        }
        #region --===== pos=============
        /// <summary>
        /// pos文件夹路径
        /// </summary>
        public string POSFileDir
        {
            get;
            set;
        }

        /// <summary>
        /// 副屏背景宽度
        /// </summary>
        public decimal CreenWidth
        {
            get;
            set;
        }

        /// <summary>
        /// 副屏背景高度
        /// </summary>
        public decimal CreenHeight
        {
            get;
            set;
        }
        /// <summary>
        /// 副屏视频宽度
        /// </summary>
        public decimal CreenPreWidth
        {
            get;
            set;
        }
        /// <summary>
        /// 副屏视频高度
        /// </summary>
        public decimal CreenPreHeight
        {
            get;
            set;
        }
        /// <summary>
        /// pos时钟刷新间隔
        /// </summary>
        public decimal POSTimer
        {
            get;
            set;
        }
        /// <summary>
        /// 打印方式
        /// </summary>
        public string PrintType
        {
            get;
            set;
        }
        /// <summary>
        /// 厨房打印方式
        /// </summary>
        public string CookPrintType
        {
            get;
            set;
        }

        /// <summary>
        /// 是否启动Cmd打印
        /// </summary>
        public bool ISUsingCmdPrint { get; set; }

        /// <summary>
        /// 是否启动Cmd打印2
        /// </summary>
        public bool ISUsingCmdPrint2 { get; set; }

        /// <summary>
        /// 打印端口
        /// </summary>
        public string PrintPort
        {
            get;
            set;
        }

        /// <summary>
        /// 打印端口2
        /// </summary>
        public string PrintPort2 { get; set; }
        
        /// <summary>
        /// 打印机型号
        /// </summary>
        public string PrintCmdType { get; set; }

        /// <summary>
        /// 打印机型号2
        /// </summary>
        public string PrintCmdType2 { get; set; }


        /// <summary>
        /// 钱箱端口
        /// </summary>
        public string MoneyBoxPort
        {
            get;
            set;
        }

        /// <summary>
        /// 波特率
        /// </summary>
        public string QxBaudRate
        {
            get;
            set;
        }

        /// <summary>
        /// 钱箱指令
        /// </summary>
        public string MoneyBoxDictate
        {
            get;
            set;
        }
        /// <summary>
        /// 钱箱打印开启程序
        /// </summary>
        public string MoneyBoxProgram
        {
            get;
            set;
        }
        /// <summary>
        /// 启用客显
        /// </summary>
        public bool IsActiveCustomerDisplay
        {
            get;
            set;
        }

        /// <summary>
        /// 动态显示单价
        /// </summary>
        public bool IsDisplayDynamicPrice { get; set; }
        
        /// <summary>
        /// 启用语音播报
        /// </summary>
        public bool IsUseSpeak
        {
            get;
            set;
        }
        /// <summary>
        /// 是否打印时打开钱箱
        /// </summary>
        public bool IsOpenCurrencyBox
        {
            get;
            set;
        }

        /// <summary>
        /// 客显类型
        /// </summary>
        public string CustomerDisplayType
        {
            get;
            set;
        }

        /// <summary>
        /// 客显端口
        /// </summary>
        public string DisplayPortName { get; set; }

        /// <summary>
        /// 客显显示信息
        /// </summary>
        public string CustomerDisplayShowInfo { get; set; }

        /// <summary>
        /// 读卡机类型
        /// </summary>
        public string PosCardWriterType
        {
            get;
            set;
        }

        /// <summary>
        /// 读卡机端口
        /// </summary>
        public string PosCardPort
        {
            get;
            set;
        }

        /// <summary>
        /// 称重秤类型
        /// </summary>
        public string WeighScaleType
        {
            get;
            set;
        }

        /// <summary>
        /// 称重端口
        /// </summary>
        public string WeighScalePort
        {
            get;
            set;
        }

        /// <summary>
        /// 波特率
        /// </summary>
        public string BaudRate
        {
            get;
            set;
        }


        /// <summary>
        /// 数据位
        /// </summary>
        public string ScaleDataLength
        {
            get;
            set;
        }

        /// <summary>
        /// 停止位
        /// </summary>
        public string ScaleStopLength
        {
            get;
            set;
        }


        /// <summary>
        /// 奇偶校验
        /// </summary>
        public string ScaleOddEven
        {
            get;
            set;
        }

        /// <summary>
        /// 连续称重（连续获取）
        /// </summary>
        public bool ScaleSuccessionWeight { get; set; }

        /// <summary>
        /// 称重千克转克
        /// </summary>
        public bool Pos_Scale_KGtoG { get; set; }
        
        
        /// <summary>
        /// 银联商务类型
        /// </summary>
        public string UnionPayType
        {
            get;
            set;
        }


        /// <summary>
        /// 银行端口
        /// </summary>
        public string UnionPayPort
        {
            get;
            set;
        }


        /// <summary>
        /// 视频叠加器类型
        /// </summary>
        public string VideoSuperposerType
        {
            get;
            set;
        }
        /// <summary>
        /// 视频叠加器IP
        /// </summary>
        public string VideoSuperposerIP
        {
            get;
            set;
        }
        /// <summary>
        /// 视频叠加器端口
        /// </summary>
        public string VideoSuperposerPort
        {
            get;
            set;
        }
        /// <summary>
        /// 人脸类型
        /// </summary>
        public string PosFaceType { get; set; }
        # endregion
    }
}
