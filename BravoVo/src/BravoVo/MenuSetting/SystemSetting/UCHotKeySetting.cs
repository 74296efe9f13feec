/*
 * Shows every hotkey configuration as a grid of buttons, lets the user move a highlighted
 * selection with the arrow keys, and writes the changed ones back. The Load event fills the panel,
 * and each button's TabIndex (1-based, in list order) doubles as its grid position and as the
 * value kept in CurrentIndex. The arrow handlers, UpdateKey and the Delete handling all locate the
 * selected button by matching that TabIndex. Confirm rejects duplicate key names before
 * batch-saving, ReSet rebuilds the grid from the shop service, and Clear empties every button.
 */
using Quanerel.Core;
using PriroVex;
using DorraVik;
using JalnoVo;
using BravoVo.App_Code;
using BravoVo.WCF.Common;
using ElleRio.BaseInfo;
using MireLio.Contract.IShopService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using PelroTor;

namespace BravoVo.MenuSetting.SystemSetting
{
  /// <summary>
  /// Panel children are all FuncBtn instances, since every method casts panelContent.Controls to
  /// FuncBtn without a type check.
  /// </summary>
  public  class UCHotKeySetting:UserControl,ISysSetting,ISysSettingClear,ISysSettingReset,ISysSettingHotkey
    {  
        /// <summary>
        /// Holds one FuncBtn per hotkey config; each control's TabIndex equals its 1-based position
        /// in this collection.
        /// </summary>
        private FlowLayoutPanel panelContent;
        /// <summary>
        /// 当前快捷键序号，用于定位当前快捷键值
        /// </summary>
        private int CurrentIndex = 0;
        /// <summary>
        /// The designer method also subscribes the Load handler that fills the grid.
        /// </summary>
        public UCHotKeySetting()
        {
            InitializeComponent();
        }
        private void UCHotKeySetting_Load(object sender, EventArgs e)
        {
            SysHotKeyConfigBll hotKeyConfigBll = new SysHotKeyConfigBll();
            List<SysHotKeyConfig> sysHotKeyConfigs = hotKeyConfigBll.LoadAll(_SysSetting.VersionType);
            // Entries with FuncId 10025 are dropped before the buttons are built.
            sysHotKeyConfigs = sysHotKeyConfigs.Where(a => a.FuncId != 10025).ToList();

            InitHotKeyPaid(sysHotKeyConfigs);
        }
        /// <summary>
        /// IsRset is stored in each button's BeChanged, and Confirm only saves buttons that have it
        /// set.
        /// </summary>
        private void InitHotKeyPaid(List<SysHotKeyConfig> hotKeyConfigs, bool IsRset = false)
        {
            int index = 1;
            foreach (SysHotKeyConfig config in hotKeyConfigs)
            {
                FuncBtn button = new FuncBtn(config, null);
                button.OnFuncBtnEnter = OnFuncBtn_Enter;
                // TabIndex starts at 1 and rises by one per button, which gives the navigation
                // methods their range of 1 to Controls.Count.
                button.TabIndex = index;
                button.Width = 90;
                button.Height = 65;
                button.BeChanged = IsRset;
                panelContent.Controls.Add(button);
                index++;
            }

            // At least one config must be present, because the first control is reached by index
            // to receive focus.
            panelContent.Controls[0].Focus();
        }

        /// <summary>
        /// Runs as each button's OnFuncBtnEnter callback: every border is reset to the default
        /// colour, then the sender gets the highlight colour.
        /// </summary>
        private void OnFuncBtn_Enter(object sender, EventArgs e)
        {
            List<FuncBtn> buttons = panelContent.Controls.Cast<FuncBtn>().ToList();
            if (buttons != null)
            {
                foreach (FuncBtn btn in buttons)
                {
                    btn.BorderColor = Color.FromArgb(228, 228, 228);
                }
            }
            FuncBtn currentBtn = (FuncBtn)sender;
            currentBtn.BorderColor = Color.FromArgb(23, 187, 127);
            // From here on, the arrow keys, UpdateKey and Delete act on this button.
            CurrentIndex = currentBtn.TabIndex;
        }


        /// <summary>
        /// 更换当前快捷键{上}
        /// </summary>
        private void Upkey()
        {
            // CurrentIndex starts at 0, which matches no button, so nothing moves until a button
            // has been entered.
            List<FuncBtn> currentButton = panelContent.Controls.Cast<FuncBtn>().Where(a => a.TabIndex == CurrentIndex).ToList();

            if (currentButton.Count() == 1)
            {
                // A step of 6 moves by one row of a six-button grid; for example, index 8 goes to
                // 2, while index 3 would give -3 and fail the check below.
                int newIndex = currentButton.First().TabIndex - 6;
                if (newIndex >= 1)
                {
                    currentButton.First().BorderColor = Color.FromArgb(228, 228, 228);
                    List<FuncBtn> newButton = panelContent.Controls.Cast<FuncBtn>().Where(a => a.TabIndex == newIndex).ToList();
                    if (newButton.Count() > 0)
                    {
                        newButton.First().BorderColor = Color.FromArgb(23, 187, 127);
                        CurrentIndex = newIndex;
                    }
                }
            }
        }
        /// <summary>
        /// 更换当前快捷键{下}
        /// </summary>
        private void Downkey()
        {
            List<FuncBtn> currentButton = panelContent.Controls.Cast<FuncBtn>().Where(a => a.TabIndex == CurrentIndex).ToList();

            if (currentButton.Count() == 1)
            {
                // Index 9 in a 12-button grid gives 15, which exceeds Controls.Count, so the
                // selection stays in place.
                int newIndex = currentButton.First().TabIndex + 6;
                if (newIndex <= panelContent.Controls.Count)
                {
                    currentButton.First().BorderColor = Color.FromArgb(228, 228, 228);
                    List<FuncBtn> newButton = panelContent.Controls.Cast<FuncBtn>().Where(a => a.TabIndex == newIndex).ToList();
                    if (newButton.Count() > 0)
                    {
                        newButton.First().BorderColor = Color.FromArgb(23, 187, 127);
                        CurrentIndex = newIndex;
                    }
                }
            }
        }
        /// <summary>
        /// 更换当前快捷键{左}
        /// </summary>
        private void Leftkey()
        {
            List<FuncBtn> currentButton = panelContent.Controls.Cast<FuncBtn>().Where(a => a.TabIndex == CurrentIndex).ToList();

            if (currentButton.Count() == 1)
            {
                // Left and right step through TabIndex in a straight line, so moving left from the
                // first button of a row lands on the last button of the row above.
                int newIndex = currentButton.First().TabIndex - 1;
                if (newIndex >= 1)
                {
                    currentButton.First().BorderColor = Color.FromArgb(228, 228, 228);
                    List<FuncBtn> newButton = panelContent.Controls.Cast<FuncBtn>().Where(a => a.TabIndex == newIndex).ToList();
                    if (newButton.Count() > 0)
                    {
                        newButton.First().BorderColor = Color.FromArgb(23, 187, 127);
                        CurrentIndex = newIndex;
                    }
                }
            }
        }
        /// <summary>
        /// 更换当前快捷键{右}
        /// </summary>
        private void Rightkey()
        {
            List<FuncBtn> currentButton = panelContent.Controls.Cast<FuncBtn>().Where(a => a.TabIndex == CurrentIndex).ToList();

            if (currentButton.Count() == 1)
            {
                int newIndex = currentButton.First().TabIndex + 1;
                if (newIndex <= panelContent.Controls.Count)
                {
                    currentButton.First().BorderColor = Color.FromArgb(228, 228, 228);
                    List<FuncBtn> newButton = panelContent.Controls.Cast<FuncBtn>().Where(a => a.TabIndex == newIndex).ToList();
                    if (newButton.Count() > 0)
                    {
                        newButton.First().BorderColor = Color.FromArgb(23, 187, 127);
                        CurrentIndex = newIndex;
                    }
                }
            }
        }


        private void UpdateKey(Keys keyData)
        {
            // Only the button's Key is set; nothing is saved until Confirm runs.
            List<FuncBtn> currentButton = panelContent.Controls.Cast<FuncBtn>().Where(a => a.TabIndex == CurrentIndex).ToList();
            if (currentButton.Count() > 0)
            {
                currentButton.First().Key = keyData;
            }
        }
        /// <summary>
        /// Returns false, leaving the grid as it is, when a key name is used more than once or when
        /// saving throws; returns true after a successful save.
        /// </summary>
        public bool Confirm()
        {
            List<FuncBtn> buttons = panelContent.Controls.Cast<FuncBtn>().ToList();
            IDictionary<string, int> dicSth = new Dictionary<string, int>();
            string sths = "";
            foreach (FuncBtn btn in buttons)
            {
                // Buttons with an empty key name are not counted, so several unassigned hotkeys do
                // not count as duplicates.
                if (!string.IsNullOrEmpty(btn.SysHotKeyConfig.KeyName))
                {
                    if (dicSth.Keys.Contains(btn.SysHotKeyConfig.KeyName))
                    {
                        dicSth[btn.SysHotKeyConfig.KeyName] = dicSth[btn.SysHotKeyConfig.KeyName] + 1;
                        sths += btn.SysHotKeyConfig.KeyName;
                    }
                    else
                    {
                        dicSth[btn.SysHotKeyConfig.KeyName] = 1;
                    }
                }
            }
           
            // With two buttons named "F", the count for "F" reaches 2, so both buttons are
            // highlighted and nothing is saved.
            List<KeyValuePair<string, int>> values = dicSth.Where(a => a.Value > 1).ToList();
            if (values.Count() > 0)
            {
                List<FuncBtn> rBtns = panelContent.Controls.Cast<FuncBtn>().Where(a => values.Any(v => v.Key == a.SysHotKeyConfig.KeyName)).ToList();
                MessageHelper.ShowInfo("快捷键不允许重复定义。");
                foreach (FuncBtn btn in rBtns)
                {
                    btn.BorderColor = Color.FromArgb(23, 187, 127);
                }
                return false;
            }
            else
            {
                try
                {
                    List<JalnoVo.SysHotKeyConfig> _hotKeyConfigs = new List<JalnoVo.SysHotKeyConfig>();
                    List<FuncBtn> modifiedConfigs = panelContent.Controls.Cast<FuncBtn>().ToList();
                    foreach (FuncBtn b in modifiedConfigs)
                    {
                        // Only buttons marked BeChanged go into the batch; after a ReSet that is
                        // every button.
                        if (b.BeChanged)
                            _hotKeyConfigs.Add(b.SysHotKeyConfig);

                    }
                    SysHotKeyConfigBll bll = new SysHotKeyConfigBll();
                    bll.BatchUpdate(_hotKeyConfigs);
                    // Drops the configuration list cached in BufferList once the batch update has
                    // finished.
                    BufferList.sysHotKeyConfigs = null;
                    Share.Log("快捷键设置成功", true);

                    return true;
                }
                catch (Exception ex)
                {
                    LogRecorder.AddExceptionRec("HotKeySetting", "btnSave_Click", "", "保存快捷键信息失败", ex);
                    MessageHelper.ShowWarning(string.Format("保存快捷键信息失败:{0}", ex.Message));
                    return false;
                }
            }
        }

        /// <summary>
        /// Calls SetEmpty on each button; nothing is saved until Confirm runs.
        /// </summary>
        public void Clear()
        {
            foreach (Control c in panelContent.Controls)
            {
                FuncBtn btn = (FuncBtn)c;
                btn.SetEmpty();
            }
        }

        /// <summary>
        /// Replaces the whole grid with the server's hotkey list and marks every rebuilt button as
        /// changed. If the call fails, the user sees a message, the exception is logged, and the
        /// existing buttons stay in place.
        /// </summary>
        public void ReSet()
        {
            try
            {
                // Builds the encrypted token that the shop service call below needs, using the
                // same -1 that is passed as the first argument.
                string DesEncrypttoken = CipherHelper.ServiceEncrypt("-1", "<DESKEY>");
                int totalCount = 0;
                IShopWCFService shopservice = ChannelService.BuilderService<IShopWCFService>(true);
                List<SysHotKeyConfigEntity> hotKeyList = shopservice.GetSysHotKeyConfigEntityList(-1, out totalCount, DesEncrypttoken, User.posBranchId);
                List<SysHotKeyConfig> hotKeyBuildList = new List<SysHotKeyConfig>();
                foreach (SysHotKeyConfigEntity entity in hotKeyList)
                {
                    hotKeyBuildList.Add(new SysHotKeyConfig()
                    {
                        FuncId = entity.FuncId,
                        FuncDesc = entity.FuncDesc,
                        FuncName = entity.FuncName,
                        KeyCode = entity.KeyCode,
                        KeyName = entity.KeyName
                    });
                }

                // The old buttons are removed first, so the new TabIndex values start again at 1
                // and do not collide with the old ones.
                panelContent.Controls.Clear();
                InitHotKeyPaid(hotKeyBuildList, true);
            }
            catch (Exception ex)
            {
                MessageHelper.ShowInfo("获取服务器端快捷键配置出现异常。");
                LogRecorder.AddExceptionRec(this.GetType().Name, "RetrieveHotKeyConfigFromServer", "", "获取服务器端快捷键配置出现异常", ex);
            }
        }

        /// <summary>
        /// Handles only key-down and system-key-down messages. It returns true for Escape and the
        /// four arrow keys, and false for everything else, including Delete and assigned letters.
        /// </summary>
        public bool RegisterHotKey(ref Message msg, Keys keyData)
        {
            const int WM_KEYDOWN = 0x0100;
            const int WM_SYSKEYDOWN = 0x0104;

            if ((msg.Msg == WM_KEYDOWN) || (msg.Msg == WM_SYSKEYDOWN))
            {
                switch (keyData)
                {
                    // Delete clears only the selected button, and only when exactly one button
                    // matches CurrentIndex.
                    case Keys.Delete:
                        List<FuncBtn> currentButton = panelContent.Controls.Cast<FuncBtn>().Where(a => a.TabIndex == CurrentIndex).ToList();

                        if (currentButton.Count() == 1)
                        {
                            currentButton.First().SetEmpty();
                        }
                        break;
                    case Keys.Escape:
                        return true;
                    case Keys.Up:
                        Upkey();
                        return true;
                    case Keys.Down:
                        Downkey();
                        return true;
                    case Keys.Left:
                        Leftkey();
                        return true;
                    case Keys.Right:
                        Rightkey();
                        return true;
                    default:
                        // Only unmodified A to Z and the two bracket keys can be assigned. Keys.A
                        // is 65 and Keys.Z is 90, so Shift+A, which adds the 0x10000 modifier flag
                        // and gives 65601, falls outside the range and is ignored.
                        if ((keyData >= Keys.A && keyData <= Keys.Z) || (keyData == Keys.OemOpenBrackets) || (keyData == Keys.OemCloseBrackets))
                        {
                            UpdateKey(keyData);
                        }
                        break;
                }
            }
            return false;
        }
        #region  UI系
        /// <summary>
        /// Disposes the designer container when one was created, then lets the base class dispose
        /// the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Stays null because the designer code below creates no components.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Sizes the panel so that six 90-wide buttons fit in each row, and subscribes the Load
        /// handler that fills the grid.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelContent = new System.Windows.Forms.FlowLayoutPanel();
            this.SuspendLayout();
            // 
            // panelContent
            // 
            this.panelContent.BackColor = System.Drawing.Color.FromArgb(252, 252, 252);
            this.panelContent.Location = new System.Drawing.Point(15, 0);
            this.panelContent.Margin = new System.Windows.Forms.Padding(0);
            this.panelContent.Name = "panelContent";
            this.panelContent.Size = new System.Drawing.Size(624, 514);
            this.panelContent.TabIndex = 1003;
            // 
            // UCHotKeySetting
            // 
       
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
      
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelContent);
            this.Name = "UCHotKeySetting";
            this.Size = new System.Drawing.Size(639, 517);
            this.Load += new System.EventHandler(this.UCHotKeySetting_Load);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
