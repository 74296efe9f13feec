using System;
using BravoVo.App_Code;

namespace BravoVo.UserControls
{
    /// <summary>
    /// 带开关的全键盘：按键行为同 FullBoardNum；IsShowFullBoardNum 读设置“IsShowFullBoardNum”
    /// （空或“1”为显示虚拟键盘，与基础设置页的解释相同）。
    /// </summary>
    public class UFullBoardNumNew : FullBoardNum
    {
        /// <summary>
        /// 是否显示虚拟键盘
        /// </summary>
        public bool IsShowFullBoardNum
        {
            get
            {
                string value = BufferList.GetSysSettingById("IsShowFullBoardNum").Value;
                return string.IsNullOrEmpty(value) || value == "1";
            }
        }

        /// <summary>
        /// 是否用收银界面的背景色
        /// </summary>
        public bool IsPosBack { get; set; }
    }
}
