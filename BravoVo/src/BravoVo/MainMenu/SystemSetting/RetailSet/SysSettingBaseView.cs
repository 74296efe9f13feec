using BravoVo.App_Code;
using Quanerel.Core;
using System.Windows.Forms;
using ElleRio;

namespace BravoVo.MainMenu.SystemSetting.RetailSet
{
    /// <summary>
    /// 系统-基本设置
    /// </summary>
    public class SysSettingBaseView
    {
        /// <summary>
        /// 门店
        /// </summary>
        public string Branch { get; set; }

        /// <summary>
        /// 仓库
        /// </summary>
        public string Storages { get; set; }

        /// <summary>
        /// POSID
        /// </summary>
        public string PosId { get; set; }

        /// <summary>
        /// 是否启用软触摸屏
        /// </summary>
        public bool ISEnabledTouch { get; set; }

        /// <summary>
        /// Like the other flags in this view, this starts false until set; the view itself holds no
        /// rule linking the flags.
        /// </summary>
        public bool ISCancelHotKey { get; set; }
        /// <summary>
        /// 是否启用打击
        /// </summary>

        public bool ISEnabledSignal { get; set; }
        /// <summary>
        /// 是否离线销售
        /// </summary>

        public bool OffTheNetSale { get; set; }
        /// <summary>
        /// 是否全面板支持
        /// </summary>
        public bool IsFullNumShow { get; set; }

        /// <summary>
        /// Speech option of the till settings; a plain flag that defaults to false.
        /// </summary>
        public bool UseSpeech { get; set; }



    }
}
