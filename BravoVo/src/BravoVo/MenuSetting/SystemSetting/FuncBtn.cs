using System;
using System.Drawing;
using System.Windows.Forms;
using BravoVo.UserControls.Btn;
using JalnoVo;

namespace BravoVo.MenuSetting.SystemSetting
{
    /// <summary>
    /// 快捷键设置中的功能块：显示功能名称和所设按键，持有该功能的快捷键配置（SysHotKeyConfig）。
    /// 设置按键或清空时改写配置并标记已改动（BeChanged）；获得焦点（点击或 Focus）时调用 OnFuncBtnEnter。
    /// </summary>
    public class FuncBtn : HotKeyButton
    {
        /// <summary>
        /// 功能块获得焦点时调用，sender 为该功能块
        /// </summary>
        public EventHandler OnFuncBtnEnter;

        /// <summary>
        /// 按键或清空后为 true，只保存改动的页面据此取配置
        /// </summary>
        public bool BeChanged { get; set; }

        public SysHotKeyConfig SysHotKeyConfig { get; private set; }

        public FuncBtn(SysHotKeyConfig config, EventHandler onEnter)
        {
            this.SysHotKeyConfig = config;
            this.OnFuncBtnEnter = onEnter;
            this.BackColor = Color.FromArgb(207, 213, 225);
            this.BorderColor = Color.FromArgb(228, 228, 228);
            this.IsPaintBorder = true;
            this.labId = config.FuncId.ToString();
            this.labStr = config.FuncName;
            this.labHotKey = config.KeyName;
        }

        /// <summary>
        /// 当前按键（含 Ctrl/Shift/Alt）；设置时写入 KeyCode（按键数值）和 KeyName（显示名）
        /// </summary>
        public Keys Key
        {
            get { return this.SysHotKeyConfig.KeyCode == null ? Keys.None : (Keys)this.SysHotKeyConfig.KeyCode.Value; }
            set
            {
                this.SysHotKeyConfig.KeyCode = (int)value;
                this.SysHotKeyConfig.KeyName = KeyText(value);
                this.labHotKey = this.SysHotKeyConfig.KeyName;
                this.BeChanged = true;
            }
        }

        /// <summary>
        /// 清空该功能的快捷键
        /// </summary>
        public void SetEmpty()
        {
            this.SysHotKeyConfig.KeyCode = null;
            this.SysHotKeyConfig.KeyName = "";
            this.labHotKey = "";
            this.BeChanged = true;
        }

        private static string KeyText(Keys keyData)
        {
            Keys key = keyData & Keys.KeyCode;
            string name;
            switch (key)
            {
                case Keys.Multiply: name = "*"; break;
                case Keys.Add: name = "+"; break;
                case Keys.Subtract: name = "-"; break;
                case Keys.Divide: name = "/"; break;
                case Keys.OemOpenBrackets: name = "["; break;
                case Keys.OemCloseBrackets: name = "]"; break;
                default: name = key.ToString(); break;
            }
            if ((keyData & Keys.Alt) == Keys.Alt) name = "Alt+" + name;
            if ((keyData & Keys.Shift) == Keys.Shift) name = "Shift+" + name;
            if ((keyData & Keys.Control) == Keys.Control) name = "Ctrl+" + name;
            return name;
        }

        protected override void OnClick(EventArgs e)
        {
            this.Select();
            base.OnClick(e);
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            if (this.OnFuncBtnEnter != null)
            {
                this.OnFuncBtnEnter(this, e);
            }
        }
    }
}
