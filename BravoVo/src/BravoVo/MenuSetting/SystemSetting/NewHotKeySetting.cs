/*
 * Shows each hotkey configuration as a FuncBtn tile in panelContent, lets the user pick a tile and
 * assign it a key, and writes all tiles back through SysHotKeyConfigBll. The tile whose BackColor
 * is SystemColors.GradientActiveCaption counts as selected; arrow keys, Delete and key assignment
 * all find it by that color, and most of them act only when exactly one tile has it. ProcessCmdKey
 * takes the navigation and F1–F3/Esc shortcuts, while the key itself is assigned from the KeyUp
 * handler. Arrow movement depends on InitHotKeyPaid numbering tiles by TabIndex from 1 upward.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using JalnoVo;
using DorraVik;
using System.Drawing;
using BravoVo.App_Code;
using CybeLix.Client;
using ElleRio.Api;
using Quanerel.Core;
using PelroTor;

namespace BravoVo.MenuSetting.SystemSetting
{
    public partial class NewHotKeySetting : Form
    {
        /// <summary>
        /// Raised only by btnExit_Click, so closing the hosting view is left to the subscriber.
        /// </summary>
        public event MainMenu.SettingMenuNew.ChildClose CloseFather;

        public NewHotKeySetting()
        {
            InitializeComponent();

            // KeyPreview is set to true in InitializeComponent, so this form-level handler sees
            // key releases even while a tile has focus.
            this.KeyUp += new KeyEventHandler(HotKeySetting_KeyUp);
        }

        #region  事件
        private void HotKeySetting_KeyUp(object sender, KeyEventArgs e)
        {
            //组合键
            if (e.Modifiers != Keys.None)
            {
                // KeyValue holds the key code without modifiers; 65 to 90 are Keys.A to Keys.Z, so
                // only a letter combined with modifiers is accepted.
                if (e.KeyValue >= 65 && e.KeyValue <= 90)//如果是字母
                {
                    string str = e.KeyData.ToString();
                    //如果一个组合键是三个键组成（转换为字符串后会变成这种形式：A, Control, Shift），就不处理直接返回
                    string[] str1 = str.Split(',');
                    // For example, "A, Control" splits into 2 parts and is assigned, while "A,
                    // Control, Shift" gives 3 parts and is ignored, so at most one modifier is
                    // allowed.
                    if (str1.Length > 2) return;
                    UpdateKey(e.KeyData);
                }
            }
            else if (e.KeyData >= Keys.A && e.KeyData <= Keys.Z || new List<int>() { 106, 107, 109, 111, 219, 221 }.Contains((int)e.KeyData))//字母和运算符
            {
                // Without modifiers, only letters and the six listed key codes are assigned; every
                // other key release is ignored.
                UpdateKey(e.KeyData);
            }
        }


        private void HotKeySetting_Load(object sender, EventArgs e)
        {
            SysHotKeyConfigBll bll = new SysHotKeyConfigBll();
            List<SysHotKeyConfig> list = bll.LoadAll();
            // For VersionType "A" or "C", the entry with FuncId 10025 is dropped, so no tile is
            // built for it.
            if (_SysSetting.VersionType == "A" || _SysSetting.VersionType == "C")
            {
                list = list.Where(a => a.FuncId != 10025).ToList();
            }
            InitHotKeyPaid(list);
            TopMost = true;

        }
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Only the two tested message codes reach the switch; every call still ends by
            // returning true.
            if (msg.Msg == 256 || msg.Msg == 260)
            {
                if (keyData.ToString() == (Keys.ControlKey.ToString() + "," + Keys.Control.ToString())) return true;  // 当键自身为Control键并且是Control组合键的自身时不处理
                if (keyData.ToString() == (Keys.ShiftKey.ToString() + "," + Keys.Shift.ToString())) return true;  // 当键自身为Shift键并且是Shift组合键的自身时不处理
                if (keyData.ToString() == (Keys.Menu.ToString() + "," + Keys.Alt.ToString())) return true;  // 当键自身为Alt键并且是Alt组合键的自身时不处理
                switch (keyData)
                {
                    case Keys.Delete:
                        // Delete clears a tile only when exactly one is selected, so after a
                        // failed save that highlighted several duplicates, it does nothing.
                        List<FuncBtn> funcBtns = panelContent.Controls.Cast<FuncBtn>().Where(a => a.BackColor == SystemColors.GradientActiveCaption).ToList();
                        if (funcBtns.Count == 1)
                        {
                            funcBtns.First().SetEmpty();
                        }
                        break;
                    case Keys.Escape:
                        btnExit_Click(null, null);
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
                    case Keys.F1:
                        btnSave_Click(null, null);
                        return true;
                    case Keys.F2:
                        btnRetrieveServerHotKeys_Click(null, null);
                        return true;
                    case Keys.F3:
                        btnClearAll_Click(null, null);
                        return true;
                    default:
                        break;
                }
            }
            // Returning true marks the key as handled, so it does not go on to the focused tile.
            return true;
        }

        private void Upkey()
        {
            List<FuncBtn> funcBtns = panelContent.Controls.Cast<FuncBtn>().Where(a => a.BackColor == SystemColors.GradientActiveCaption).ToList();
            if (funcBtns.Count == 1)
            {
                // Moves up by 8 TabIndex positions: from TabIndex 12 the target is 4, while from 5
                // the target is -3, which is below 1, so the selection stays.
                int index = funcBtns.First().TabIndex - 8;
                if (index < 1)
                {
                    return;
                }
                // The old tile goes back to the normal color before the target is found, so if no
                // tile has the target TabIndex, nothing is left selected.
                funcBtns.First().BackColor = Color.FromArgb(207, 213, 225);
                List<FuncBtn> funcBtns1 = panelContent.Controls.Cast<FuncBtn>().Where(a => a.TabIndex == index).ToList();
                if (funcBtns1.Count > 0)
                {
                    funcBtns1.First().BackColor = SystemColors.GradientActiveCaption;
                }
            }
        }

        private void Downkey()
        {
            List<FuncBtn> funcBtns = panelContent.Controls.Cast<FuncBtn>().Where(a => a.BackColor == SystemColors.GradientActiveCaption).ToList();
            if (funcBtns.Count == 1)
            {
                int index = funcBtns.First().TabIndex + 8;
                // TabIndex runs from 1 to the tile count, so with 20 tiles, moving down from 13
                // gives 21, which is above 20, and the selection stays; moving down from 12
                // reaches 20.
                if (index > panelContent.Controls.Count)
                {
                    return;
                }
                funcBtns.First().BackColor = Color.FromArgb(207, 213, 225);
                List<FuncBtn> funcBtns1 = panelContent.Controls.Cast<FuncBtn>().Where(a => a.TabIndex == index).ToList();
                if (funcBtns1.Count > 0)
                {
                    funcBtns1.First().BackColor = SystemColors.GradientActiveCaption;
                }
            }
        }

        private void Leftkey()
        {
            List<FuncBtn> funcBtns = panelContent.Controls.Cast<FuncBtn>().Where(a => a.BackColor == SystemColors.GradientActiveCaption).ToList();
            if (funcBtns.Count == 1)
            {
                // Moves one tile back; TabIndex 1 has no left neighbour, since 0 is below 1.
                int index = funcBtns.First().TabIndex - 1;
                if (index < 1)
                {
                    return;
                }
                funcBtns.First().BackColor = Color.FromArgb(207, 213, 225);
                List<FuncBtn> funcBtns1 = panelContent.Controls.Cast<FuncBtn>().Where(a => a.TabIndex == index).ToList();
                if (funcBtns1.Count > 0)
                {
                    funcBtns1.First().BackColor = SystemColors.GradientActiveCaption;
                }
            }
        }

        private void Rightkey()
        {
            List<FuncBtn> funcBtns = panelContent.Controls.Cast<FuncBtn>().Where(a => a.BackColor == SystemColors.GradientActiveCaption).ToList();
            if (funcBtns.Count == 1)
            {
                // Moves one tile forward; the last tile, whose TabIndex equals the control count,
                // has no right neighbour.
                int index = funcBtns.First().TabIndex + 1;
                if (index > panelContent.Controls.Count)
                {
                    return;
                }
                funcBtns.First().BackColor = Color.FromArgb(207, 213, 225);
                List<FuncBtn> funcBtns1 = panelContent.Controls.Cast<FuncBtn>().Where(a => a.TabIndex == index).ToList();
                if (funcBtns1.Count > 0)
                {
                    funcBtns1.First().BackColor = SystemColors.GradientActiveCaption;
                }
            }
        }

        private void UpdateKey(Keys keyData)
        {
            List<FuncBtn> funcBtns = panelContent.Controls.Cast<FuncBtn>().Where(a => a.BackColor == SystemColors.GradientActiveCaption).ToList();
            // Unlike the arrow handlers, this acts when any tile is selected and writes the key to
            // the first one in control order.
            if (funcBtns.Count > 0)
            {
                funcBtns.First().Key = keyData;
            }
        }

        private void InitHotKeyPaid(List<SysHotKeyConfig> hotKeyConfigs)
        {
            // TabIndex starts at 1 and follows list order, which the arrow handlers rely on when
            // they compute neighbours from it.
            int i = 1;
            foreach (SysHotKeyConfig s in hotKeyConfigs)
            {
                FuncBtn btn = new FuncBtn(s, null);
                btn.OnFuncBtnEnter = new EventHandler(OnFuncBtn_Enter);
                btn.TabIndex = i;
                btn.Width = 93;
                btn.Height = 76;
                panelContent.Controls.Add(btn);
                i++;
            }
            // Throws ArgumentOutOfRangeException when the list is empty, because the panel then
            // has no child at index 0.
            panelContent.Controls[0].Focus();
        }

        private void btnRetrieveServerHotKeys_Click(object sender, EventArgs e)
        {
            try
            {
                string godId = CipherHelper.ServiceEncrypt("-1", "SERVICE_KEY_PLACEHOLDER");
                var client = new ClientApi();
                // Returns the server's list for the branch in User.posBranchId; the returned
                // entities are copied field by field into local SysHotKeyConfig objects below.
                SyncListResponse<ElleRio.BaseInfo.SysHotKeyConfigEntity> response = client.GetSysHotKeyConfigEntityList(-1, godId, User.posBranchId);
                var list = response.List;

                List<SysHotKeyConfig> listHkconfig = new List<SysHotKeyConfig>();
                foreach (var o in list)
                {
                    listHkconfig.Add(new SysHotKeyConfig()
                    {
                        FuncId = o.FuncId,
                        FuncDesc = o.FuncDesc,
                        FuncName = o.FuncName,
                        KeyCode = o.KeyCode,
                        KeyName = o.KeyName
                    });
                }
                // The panel is cleared only after the whole list has been converted, so if the
                // request or the copy throws, the old tiles remain.
                panelContent.Controls.Clear();
                InitHotKeyPaid(listHkconfig);
            }
            catch (Exception ex)
            {
                MessageHelper.ShowInfo("获取服务器端快捷键配置出现异常。", null);
                PriroVex.LogRecorder.AddExceptionRec(this.GetType().Name, "RetrieveHotKeyConfigFromServer", "", "获取服务器端快捷键配置出现异常", ex);
            }

        }

        private void btnClearAll_Click(object sender, EventArgs e)
        {
            // Each control is cast to FuncBtn, which holds as long as InitHotKeyPaid is the only
            // thing that adds controls to the panel.
            foreach (var o in panelContent.Controls)
            {
                FuncBtn btn = (FuncBtn)o;
                btn.SetEmpty();
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            //判断是否存在重复的快捷键，存在则不允许修改保存
            List<FuncBtn> funcBtns = panelContent.Controls.Cast<FuncBtn>().ToList();
            IDictionary<string, int> dict = new Dictionary<string, int>();
            string relap = "";
            foreach (var x in funcBtns)
            {
                // Tiles with no KeyName are skipped, so any number of empty tiles never counts as
                // a duplicate.
                if (string.IsNullOrEmpty(x.SysHotKeyConfig.KeyName)) continue;
                if (dict.Keys.Contains(x.SysHotKeyConfig.KeyName))
                {
                    dict[x.SysHotKeyConfig.KeyName] += 1;
                    relap += x.SysHotKeyConfig.KeyName;
                }
                else
                {
                    dict[x.SysHotKeyConfig.KeyName] = 1;
                }
            }
            // For example, KeyNames "F", "F" and "G" give {F:2, G:1}; F has a count above 1, so
            // both F tiles are highlighted and the save stops.
            List<KeyValuePair<string, int>> relpas = dict.Where(a => a.Value > 1).ToList();
            if (relpas.Count > 0)
            {
                List<FuncBtn> relapBtn = panelContent.Controls.Cast<FuncBtn>().Where(a => relpas.Any(r => r.Key == a.SysHotKeyConfig.KeyName)).ToList();
                foreach (FuncBtn btn in relapBtn)
                {
                    btn.BackColor = SystemColors.GradientActiveCaption;
                }
                MessageHelper.ShowInfo("快捷键不允许重复定义。", null);
                return;
            }
            try
            {
                List<SysHotKeyConfig> sysHotKeyConfigs = new List<SysHotKeyConfig>();
                List<FuncBtn> funcBtns1 = panelContent.Controls.Cast<FuncBtn>().ToList();
                foreach (FuncBtn f in funcBtns1)
                {
                    sysHotKeyConfigs.Add(f.SysHotKeyConfig);
                }
                SysHotKeyConfigBll bll = new SysHotKeyConfigBll();
                // Every tile's configuration is sent, including ones cleared with SetEmpty, not
                // just changed tiles.
                bll.BatchUpdate(sysHotKeyConfigs);
                // These shared flags change only after BatchUpdate returns; if it throws, the
                // catch below leaves them as they were.
                BufferList.sysHotKeyConfigs = null;
                _SysSetting.RetailStyle.IsUpdateStyle = true;
                MessageHelper.ShowInfo("保存成功。", null);
                Share.Log("快捷键设置成功", true);
            }
            catch (Exception ex)
            {
                PriroVex.LogRecorder.AddExceptionRec("HotKeySetting", "btnSave_Click", "", "保存快捷键信息失败", ex);
                MessageHelper.ShowWarning(string.Format("保存快捷键信息失败:{0}", ex.Message));
            }
        }

        private void OnFuncBtn_Enter(object sender, EventArgs e)
        {
            // Clears every highlighted tile first, so after a save highlights several duplicates,
            // entering one tile brings back a single selection.
            List<FuncBtn> funcBtns = panelContent.Controls.Cast<FuncBtn>().Where(a => a.BackColor == SystemColors.GradientActiveCaption).ToList();
            foreach (FuncBtn btn in funcBtns)
            {
                btn.BackColor = Color.FromArgb(207, 213, 225);
            }
            FuncBtn btn1 = (FuncBtn)sender;
            btn1.BackColor = SystemColors.GradientActiveCaption;
        }

        #endregion

        private void btnExit_Click(object sender, EventArgs e)
        {
            // Only the event is raised; the form itself is not closed or disposed here.
            if (CloseFather != null)
            {
                CloseFather();
            }
        }
    }
}
