/*
 * Shows a dialog of function buttons. The caller reads back the id and label of the button that
 * was clicked. The constructor hides buttons, either by a caller-supplied id list or by the retail
 * FunList setting, and also hides the three union-pay buttons unless union pay is open and
 * scanning is on. Load then removes buttons by version, weighing and retail settings, copies
 * configured hotkey names onto the remaining buttons, and sets the final visibility of
 * hotKeyButton34 and hotKeyButton24. A function click stores labId and labStr in strId and strName
 * and closes with OK. Escape or the close button closes without a result.
 */
using JalnoVo;
using BravoVo.App_Code;
using BravoVo.Common;
using BravoVo.MenuSetting;
using BravoVo.UserControls.Btn;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PelroTor;

namespace BravoVo.FuctionForm
{
    public partial class FunsSelect : Pageborder
    {
        /// <summary>
        /// WinForms reads this when the window handle is created, so _SysSetting must already be
        /// populated by then.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // 0x02000000 is WS_EX_COMPOSITED, which double-buffers all child painting so the
                // many buttons redraw without flicker.
                cp.ExStyle |= 0x02000000;
                if (_SysSetting.IsXpOr2003 == "true")
                {
                    // 0x00080000 is WS_EX_LAYERED, added only when the XP/2003 setting is the
                    // string "true".
                    cp.ExStyle |= 0x00080000;
                }
                return cp;
            }
        }

        /// <summary>
        /// Set by the constructor and read only in Load, where true removes every button whose Name
        /// contains "Weight".
        /// </summary>
        private bool IsNoWeight = false;

        // isNoWeight leaves the weighing functions out; isSetting (the hot-function setting screen)
        // lists every function, as that screen refuses a function it already holds.
        public FunsSelect(List<string> listStr = null, bool isNoWeight = false, bool isSetting = false)
        {
            InitializeComponent();
            IsNoWeight = isNoWeight;

            string payType = MainMenuForm.System_UnionPayType;

            // Scanning counts as on only when UnionPayFlag is exactly the string "0". Null or any
            // other value turns hotKeyButton32, 37 and 38 off.
            bool openScan = MainMenuForm.UnionPayFlag == "0";

            // These run before Load. A button hidden here or by the id lists can still be shown
            // again by Load, as hotKeyButton34 is.
            this.hotKeyButton32.Visible = UnionPayAgent.UnionPayIsOpen == "1" && openScan;
            this.hotKeyButton37.Visible = UnionPayAgent.UnionPayIsOpen == "1" && openScan;
            this.hotKeyButton38.Visible = UnionPayAgent.UnionPayIsOpen == "1" && openScan;
            // A caller-supplied id list replaces the RetailStyle.FunList rule entirely. Ids that
            // match no button are ignored.
            if (listStr != null)
            {
                // No two buttons in the panel share a labId, so each id hides at most one button.
                // A repeated id just hides the same button again.
                foreach (var ele in listStr)
                {
                    // Cast<HotKeyButton> throws if PanConInfo ever holds any other control type,
                    // so the panel must contain only HotKeyButtons.
                    IEnumerable<HotKeyButton> btns = PanConInfo.Controls.Cast<HotKeyButton>()
                        .Where(a => a.labId == ele);
                    if (btns != null && btns.Count() > 0)
                    {
                        btns.First().Visible = false;
                    }
                }
            }
            else
            {
            // When FunList is null, or isSetting is true, nothing is hidden at this stage.
            if (!isSetting && _SysSetting.RetailStyle.FunList != null)
            {
                    // seek button contain equal Id == elem[0]  and set visible is false
                    foreach (var ele in  _SysSetting.RetailStyle.FunList)//隐藏不需要显示的快捷键按钮
                    {
                        // Each FunList entry is comma-separated and only its first field is
                        // matched as the button id. An entry with no comma is matched whole.
                        string[] elem = ele.Split(',');
                        // For example, an entry "10014,x" gives elem[0] = "10014" and hides the
                        // button labelled with that id. An entry with no comma is matched whole.
                        IEnumerable<HotKeyButton> btns = PanConInfo.Controls.Cast<HotKeyButton>()
                            .Where(a => a.labId == elem[0]);
                        if (btns != null && btns.Count() > 0)
                        {
                            btns.First().Visible = false;
                        }
                    }
            }
            }
        }

        private void enterCon1_Click(object sender, EventArgs e)
        {
            // Close makes ShowDialog return whatever DialogResult was set before this call.
            this.Close();
        }

        /// <summary>
        /// Every function button is wired to this handler except hotKeyButton39, so strId and
        /// strName always come from the button actually pressed.
        /// </summary>
        private void hotKeyButton10_Click(object sender, EventArgs e)
        {
            // The caller reads strId and strName after the dialog returns OK. Every generic button
            // reports its own labId and labStr this way.
            strId = (sender as HotKeyButton).labId;
            strName = (sender as HotKeyButton).labStr;

            // DialogResult is set before closing so the sales screen sees OK rather than the
            // Cancel a bare close would give.
            this.DialogResult = DialogResult.OK;

            // Reuses the close handler, so any extra close logic added there also runs on
            // selection.
            this.enterCon1_Click(null, null);
        }

        /// <summary>
        /// hotKeyButton39 alone is wired here. It performs the login directly instead of returning
        /// an id to the caller.
        /// </summary>
        private void hotKeyButton39_Click(object sender, EventArgs e)
        {
            // Only a return value of 1 counts as success. The dialog stays open either way and no
            // function id is returned.
            int loginres = BravoVo.Common.EvtatixCommon.LoginEvtatix(true);
            if (loginres == 1)
            {
                MessageHelper.ShowInfo("享钱登录成功");
                return;
            }
            MessageHelper.ShowInfo("享钱登录失败");
        }

        /// <summary>
        /// Buttons are removed first, so the later hotkey pass and visibility changes only touch
        /// buttons still in the panel. Visibility set here overrides anything the constructor set
        /// for the same buttons.
        /// </summary>
        private void FunsSelect_Load(object sender, EventArgs e)
        {
           
            // The deposit/receive button survives only when VersionType is exactly "C".
            if (_SysSetting.VersionType != "C")
            {
                // Buttons are removed rather than hidden so the FlowLayoutPanel reflows, and the
                // hotkey pass below skips them.
                this.hotKeyButton29DepositReceive.Parent.Controls.Remove(this.hotKeyButton29DepositReceive);
            }

            // Matching is by control Name, case-sensitive. Today that catches
            // hotKeyButton23Weight, 24Weight, 25Weight and 28Weight, and renaming any of them
            // changes whether it is removed.
            if (_SysSetting.VersionType == "A" || _SysSetting.VersionType == "C" || IsNoWeight)
            {
                //不是标准版  把称重的按钮移除
                var hotKeyButtonWeights = PanConInfo.Controls.Cast<HotKeyButton>().Where(a => a.Name.Contains("Weight")).ToList();

                // The ToList snapshot lets controls be removed without modifying the collection
                // being enumerated.
                while (hotKeyButtonWeights.Count() > 0)
                {
                    // Removing from Parent.Controls (PanConInfo) takes the button out of the
                    // layout entirely. Hiding would leave it in the Cast passes.
                    hotKeyButtonWeights[0].Parent.Controls.Remove(hotKeyButtonWeights[0]);
                    hotKeyButtonWeights.RemoveAt(0);
                }
            }

            // With Retail_OpenYs set, hotKeyButton8 and hotKeyButton26 are removed whatever the
            // version.
            if (User.Retail_OpenYs)
            {
                this.hotKeyButton8.Parent.Controls.Remove(this.hotKeyButton8);
                this.hotKeyButton26.Parent.Controls.Remove(this.hotKeyButton26);
            }

            // This button is removed in every configuration.
            this.hotKeyButton35.Parent.Controls.Remove(this.hotKeyButton35);

            //读取快捷键
            foreach (HotKeyButton ele in PanConInfo.Controls.Cast<HotKeyButton>().ToList())
            {
                // FuncId is compared as a string to labId. Only the first matching config is used,
                // and its key is shown upper-cased. Buttons with no config keep their designer
                // hotkey.
                List<SysHotKeyConfig> configs = BufferList.getSysHotKeyConfigs()
                    .Where(a => a.FuncId.ToString() == ele.labId).ToList();
                // The config list is fetched again for each button. For example, a config with
                // FuncId 113 and KeyName "f2" sets hotKeyButton10's label to "F2".
                if (configs.Count() > 0)
                {
                    // A config whose KeyName is null throws here.
                    ele.labHotKey = configs.First().KeyName.ToUpper();
                }
            }
            // Union pay counts as open only when this value is exactly "1".
            string openUnionPayFlag = BufferList.GetSysSettingById("OpenUnionPayFlag").Value;
            // The type is lower-cased, so the comparisons below must use lower-case names. A
            // missing setting makes Value throw.
            string UnionPayCl = BufferList.GetSysSettingById("Pay_UnionPay_Type").Value.ToLower();
            // This decides hotKeyButton34's visibility last, overriding any hiding done in the
            // constructor.
            if (openUnionPayFlag == "1" && (UnionPayCl == "unionpay_bjjlxy" || UnionPayCl == "unionpay_hfst" || UnionPayCl == "ysds"))
            {
                this.hotKeyButton34.Visible = true;
            }
            else
            {
                this.hotKeyButton34.Visible = false;
            }

            // Runs last, so practice mode hides hotKeyButton24 even after the id lists and hotkey
            // pass have run.
            if (_SysSetting.IsPracticeModel)
            {
                this.hotKeyButton24.Visible = false;
            }
        }

        /// <summary>
        /// Called before the focused control sees the key, which lets Escape work whichever button
        /// has focus.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // 256 and 260 are WM_KEYDOWN and WM_SYSKEYDOWN. Only key-down messages are inspected.
            int WM_KEYDOWN = 256;
            int WM_SYSKEYDOWN = 260;
            if (msg.Msg == WM_KEYDOWN || msg.Msg == WM_SYSKEYDOWN)
            {
                // keyData includes modifiers, so only a bare left Windows key matches. A
                // combination falls through to base processing.
                if (keyData == Keys.LWin)
                {
                    // Returning false for the left Windows key skips base processing of it.
                    return false;
                }
                

                if (keyData == Keys.Escape)
                {
                    // Escape closes without setting DialogResult, so the caller sees Cancel. The
                    // message still falls through to base processing.
                    this.enterCon1_Click(null, null);
                }
                
                
                
            }

            // Every other key, and Escape after the close, goes through base handling so normal
            // dialog keys still work.
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// This behaves the same as the generic button handler.
        /// </summary>
        private void HotKeyButton39_Click(object sender, EventArgs e)
        {
            this.strId = (sender as HotKeyButton).labId;
            this.strName = (sender as HotKeyButton).labStr;

            this.DialogResult = DialogResult.OK;

            this.enterCon1_Click(null, null);
        }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is only created when the designer adds non-control components, so it can
            // be null here.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.PanConInfo = new System.Windows.Forms.FlowLayoutPanel();
            this.hotKeyButton21 = new BravoVo.UserControls.Btn.HotKeyButton();
            this.hotKeyButton18 = new BravoVo.UserControls.Btn.HotKeyButton();
            this.hotKeyButton5 = new BravoVo.UserControls.Btn.HotKeyButton();
            this.hotKeyButton8 = new BravoVo.UserControls.Btn.HotKeyButton();
            this.hotKeyButton26 = new BravoVo.UserControls.Btn.HotKeyButton();
            this.hotKeyButton3 = new BravoVo.UserControls.Btn.HotKeyButton();
            this.hotKeyButton11 = new BravoVo.UserControls.Btn.HotKeyButton();
            this.hotKeyButton6 = new BravoVo.UserControls.Btn.HotKeyButton();
            this.hotKeyButton23Weight = new BravoVo.UserControls.Btn.HotKeyButton();
            this.hotKeyButton24Weight = new BravoVo.UserControls.Btn.HotKeyButton();
            this.hotKeyButton25Weight = new BravoVo.UserControls.Btn.HotKeyButton();
            this.hotKeyButton4 = new BravoVo.UserControls.Btn.HotKeyButton();
            this.hotKeyButton10 = new BravoVo.UserControls.Btn.HotKeyButton();
            this.hotKeyButton13 = new BravoVo.UserControls.Btn.HotKeyButton();
            this.hotKeyButton2 = new BravoVo.UserControls.Btn.HotKeyButton();
            this.hotKeyButton1 = new BravoVo.UserControls.Btn.HotKeyButton();
            this.hotKeyButton12 = new BravoVo.UserControls.Btn.HotKeyButton();
            this.hotKeyButton9 = new BravoVo.UserControls.Btn.HotKeyButton();
            this.hotKeyButton14 = new BravoVo.UserControls.Btn.HotKeyButton();
            this.hotKeyButton15 = new BravoVo.UserControls.Btn.HotKeyButton();
            this.hotKeyButton16 = new BravoVo.UserControls.Btn.HotKeyButton();
            this.hotKeyButton17 = new BravoVo.UserControls.Btn.HotKeyButton();
            this.hotKeyButton19 = new BravoVo.UserControls.Btn.HotKeyButton();
            this.hotKeyButton20 = new BravoVo.UserControls.Btn.HotKeyButton();
            this.hotKeyButton27 = new BravoVo.UserControls.Btn.HotKeyButton();
            this.hotKeyButton28Weight = new BravoVo.UserControls.Btn.HotKeyButton();
            this.hotKeyButton29DepositReceive = new BravoVo.UserControls.Btn.HotKeyButton();
            this.hotKeyButton22 = new BravoVo.UserControls.Btn.HotKeyButton();
            this.hotKeyButton23 = new BravoVo.UserControls.Btn.HotKeyButton();
            this.hotKeyButton24 = new BravoVo.UserControls.Btn.HotKeyButton();
            this.hotKeyButton25 = new BravoVo.UserControls.Btn.HotKeyButton();
            this.hotKeyButton28 = new BravoVo.UserControls.Btn.HotKeyButton();
            this.hotKeyButton29 = new BravoVo.UserControls.Btn.HotKeyButton();
            this.hotKeyButton30 = new BravoVo.UserControls.Btn.HotKeyButton();
            this.hotKeyButton7 = new BravoVo.UserControls.Btn.HotKeyButton();
            this.hotKeyButton31 = new BravoVo.UserControls.Btn.HotKeyButton();
            this.hotKeyButton32 = new BravoVo.UserControls.Btn.HotKeyButton();
            this.hotKeyButton33 = new BravoVo.UserControls.Btn.HotKeyButton();
            this.hotKeyButton34 = new BravoVo.UserControls.Btn.HotKeyButton();
            this.hotKeyButton35 = new BravoVo.UserControls.Btn.HotKeyButton();
            this.hotKeyButton36 = new BravoVo.UserControls.Btn.HotKeyButton();
            this.hotKeyButton37 = new BravoVo.UserControls.Btn.HotKeyButton();
            this.hotKeyButton38 = new BravoVo.UserControls.Btn.HotKeyButton();
            this.hotKeyButton39 = new BravoVo.UserControls.Btn.HotKeyButton();
            this.hotKeyButton40 = new BravoVo.UserControls.Btn.HotKeyButton();
            this.btn_close = new BravoVo.UserControls.enterCon();
            this.panel6 = new System.Windows.Forms.Panel();
            this.panCon.SuspendLayout();
            this.PanConInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // labtit
            // 
            this.labtit.Size = new System.Drawing.Size(51, 20);
            this.labtit.Text = "功能项";
            // 
            // panCon
            // 
            this.panCon.Controls.Add(this.panel6);
            this.panCon.Controls.Add(this.btn_close);
            this.panCon.Controls.Add(this.PanConInfo);
            this.panCon.Size = new System.Drawing.Size(635, 455);
            // 
            // PanConInfo
            // 
            this.PanConInfo.Controls.Add(this.hotKeyButton21);
            this.PanConInfo.Controls.Add(this.hotKeyButton18);
            this.PanConInfo.Controls.Add(this.hotKeyButton5);
            this.PanConInfo.Controls.Add(this.hotKeyButton8);
            this.PanConInfo.Controls.Add(this.hotKeyButton26);
            this.PanConInfo.Controls.Add(this.hotKeyButton3);
            this.PanConInfo.Controls.Add(this.hotKeyButton11);
            this.PanConInfo.Controls.Add(this.hotKeyButton6);
            this.PanConInfo.Controls.Add(this.hotKeyButton23Weight);
            this.PanConInfo.Controls.Add(this.hotKeyButton24Weight);
            this.PanConInfo.Controls.Add(this.hotKeyButton25Weight);
            this.PanConInfo.Controls.Add(this.hotKeyButton4);
            this.PanConInfo.Controls.Add(this.hotKeyButton10);
            this.PanConInfo.Controls.Add(this.hotKeyButton13);
            this.PanConInfo.Controls.Add(this.hotKeyButton2);
            this.PanConInfo.Controls.Add(this.hotKeyButton1);
            this.PanConInfo.Controls.Add(this.hotKeyButton12);
            this.PanConInfo.Controls.Add(this.hotKeyButton9);
            this.PanConInfo.Controls.Add(this.hotKeyButton14);
            this.PanConInfo.Controls.Add(this.hotKeyButton15);
            this.PanConInfo.Controls.Add(this.hotKeyButton16);
            this.PanConInfo.Controls.Add(this.hotKeyButton17);
            this.PanConInfo.Controls.Add(this.hotKeyButton19);
            this.PanConInfo.Controls.Add(this.hotKeyButton20);
            this.PanConInfo.Controls.Add(this.hotKeyButton27);
            this.PanConInfo.Controls.Add(this.hotKeyButton28Weight);
            this.PanConInfo.Controls.Add(this.hotKeyButton29DepositReceive);
            this.PanConInfo.Controls.Add(this.hotKeyButton22);
            this.PanConInfo.Controls.Add(this.hotKeyButton23);
            this.PanConInfo.Controls.Add(this.hotKeyButton24);
            this.PanConInfo.Controls.Add(this.hotKeyButton25);
            this.PanConInfo.Controls.Add(this.hotKeyButton28);
            this.PanConInfo.Controls.Add(this.hotKeyButton29);
            this.PanConInfo.Controls.Add(this.hotKeyButton30);
            this.PanConInfo.Controls.Add(this.hotKeyButton7);
            this.PanConInfo.Controls.Add(this.hotKeyButton31);
            this.PanConInfo.Controls.Add(this.hotKeyButton32);
            this.PanConInfo.Controls.Add(this.hotKeyButton33);
            this.PanConInfo.Controls.Add(this.hotKeyButton34);
            this.PanConInfo.Controls.Add(this.hotKeyButton35);
            this.PanConInfo.Controls.Add(this.hotKeyButton36);
            this.PanConInfo.Controls.Add(this.hotKeyButton37);
            this.PanConInfo.Controls.Add(this.hotKeyButton38);
            this.PanConInfo.Controls.Add(this.hotKeyButton39);
            this.PanConInfo.Controls.Add(this.hotKeyButton40);
            this.PanConInfo.Location = new System.Drawing.Point(7, 7);
            this.PanConInfo.Name = "PanConInfo";
            this.PanConInfo.Size = new System.Drawing.Size(625, 383);
            this.PanConInfo.TabIndex = 0;
            // 
            // hotKeyButton21
            // 
            this.hotKeyButton21.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(199)))), ((int)(((byte)(199)))));
            this.hotKeyButton21.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.hotKeyButton21.BorderColor = System.Drawing.Color.Empty;
            this.hotKeyButton21.IsPaintBorder = false;
            this.hotKeyButton21.labHotKey = "";
            this.hotKeyButton21.labId = "10014";
            this.hotKeyButton21.labStr = "重打印";
            this.hotKeyButton21.labStrColor = System.Drawing.SystemColors.ControlText;
            this.hotKeyButton21.labStrFont = new System.Drawing.Font("微软雅黑", 9.75F);
            this.hotKeyButton21.Location = new System.Drawing.Point(2, 2);
            this.hotKeyButton21.Margin = new System.Windows.Forms.Padding(2);
            this.hotKeyButton21.Name = "hotKeyButton21";
            this.hotKeyButton21.Size = new System.Drawing.Size(85, 50);
            this.hotKeyButton21.TabIndex = 64;
            this.hotKeyButton21.Click += new System.EventHandler(this.hotKeyButton10_Click);
            // 
            // hotKeyButton18
            // 
            this.hotKeyButton18.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(199)))), ((int)(((byte)(199)))));
            this.hotKeyButton18.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.hotKeyButton18.BorderColor = System.Drawing.Color.Empty;
            this.hotKeyButton18.IsPaintBorder = false;
            this.hotKeyButton18.labHotKey = "";
            this.hotKeyButton18.labId = "10008";
            this.hotKeyButton18.labStr = "退货";
            this.hotKeyButton18.labStrColor = System.Drawing.SystemColors.ControlText;
            this.hotKeyButton18.labStrFont = new System.Drawing.Font("微软雅黑", 9.75F);
            this.hotKeyButton18.Location = new System.Drawing.Point(91, 2);
            this.hotKeyButton18.Margin = new System.Windows.Forms.Padding(2);
            this.hotKeyButton18.Name = "hotKeyButton18";
            this.hotKeyButton18.Size = new System.Drawing.Size(85, 50);
            this.hotKeyButton18.TabIndex = 61;
            this.hotKeyButton18.Click += new System.EventHandler(this.hotKeyButton10_Click);
            // 
            // hotKeyButton5
            // 
            this.hotKeyButton5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(199)))), ((int)(((byte)(199)))));
            this.hotKeyButton5.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.hotKeyButton5.BorderColor = System.Drawing.Color.Empty;
            this.hotKeyButton5.IsPaintBorder = false;
            this.hotKeyButton5.labHotKey = "";
            this.hotKeyButton5.labId = "10022";
            this.hotKeyButton5.labStr = "换货";
            this.hotKeyButton5.labStrColor = System.Drawing.SystemColors.ControlText;
            this.hotKeyButton5.labStrFont = new System.Drawing.Font("微软雅黑", 9.75F);
            this.hotKeyButton5.Location = new System.Drawing.Point(180, 2);
            this.hotKeyButton5.Margin = new System.Windows.Forms.Padding(2);
            this.hotKeyButton5.Name = "hotKeyButton5";
            this.hotKeyButton5.Size = new System.Drawing.Size(85, 50);
            this.hotKeyButton5.TabIndex = 48;
            this.hotKeyButton5.Click += new System.EventHandler(this.hotKeyButton10_Click);
            // 
            // hotKeyButton8
            // 
            this.hotKeyButton8.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(199)))), ((int)(((byte)(199)))));
            this.hotKeyButton8.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.hotKeyButton8.BorderColor = System.Drawing.Color.Empty;
            this.hotKeyButton8.IsPaintBorder = false;
            this.hotKeyButton8.labHotKey = "";
            this.hotKeyButton8.labId = "10026";
            this.hotKeyButton8.labStr = "退零钱";
            this.hotKeyButton8.labStrColor = System.Drawing.SystemColors.ControlText;
            this.hotKeyButton8.labStrFont = new System.Drawing.Font("微软雅黑", 9.75F);
            this.hotKeyButton8.Location = new System.Drawing.Point(269, 2);
            this.hotKeyButton8.Margin = new System.Windows.Forms.Padding(2);
            this.hotKeyButton8.Name = "hotKeyButton8";
            this.hotKeyButton8.Size = new System.Drawing.Size(85, 50);
            this.hotKeyButton8.TabIndex = 51;
            this.hotKeyButton8.Click += new System.EventHandler(this.hotKeyButton10_Click);
            // 
            // hotKeyButton26
            // 
            this.hotKeyButton26.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(199)))), ((int)(((byte)(199)))));
            this.hotKeyButton26.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.hotKeyButton26.BorderColor = System.Drawing.Color.Empty;
            this.hotKeyButton26.IsPaintBorder = false;
            this.hotKeyButton26.labHotKey = "";
            this.hotKeyButton26.labId = "20001";
            this.hotKeyButton26.labStr = "订单管理";
            this.hotKeyButton26.labStrColor = System.Drawing.SystemColors.ControlText;
            this.hotKeyButton26.labStrFont = new System.Drawing.Font("微软雅黑", 9.75F);
            this.hotKeyButton26.Location = new System.Drawing.Point(358, 2);
            this.hotKeyButton26.Margin = new System.Windows.Forms.Padding(2);
            this.hotKeyButton26.Name = "hotKeyButton26";
            this.hotKeyButton26.Size = new System.Drawing.Size(85, 50);
            this.hotKeyButton26.TabIndex = 69;
            this.hotKeyButton26.Click += new System.EventHandler(this.hotKeyButton10_Click);
            // 
            // hotKeyButton3
            // 
            this.hotKeyButton3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(199)))), ((int)(((byte)(199)))));
            this.hotKeyButton3.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.hotKeyButton3.BorderColor = System.Drawing.Color.Empty;
            this.hotKeyButton3.IsPaintBorder = false;
            this.hotKeyButton3.labHotKey = "";
            this.hotKeyButton3.labId = "10018";
            this.hotKeyButton3.labStr = "整单折扣";
            this.hotKeyButton3.labStrColor = System.Drawing.SystemColors.ControlText;
            this.hotKeyButton3.labStrFont = new System.Drawing.Font("微软雅黑", 9.75F);
            this.hotKeyButton3.Location = new System.Drawing.Point(447, 2);
            this.hotKeyButton3.Margin = new System.Windows.Forms.Padding(2);
            this.hotKeyButton3.Name = "hotKeyButton3";
            this.hotKeyButton3.Size = new System.Drawing.Size(85, 50);
            this.hotKeyButton3.TabIndex = 46;
            this.hotKeyButton3.Click += new System.EventHandler(this.hotKeyButton10_Click);
            // 
            // hotKeyButton11
            // 
            this.hotKeyButton11.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(199)))), ((int)(((byte)(199)))));
            this.hotKeyButton11.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.hotKeyButton11.BorderColor = System.Drawing.Color.Empty;
            this.hotKeyButton11.IsPaintBorder = false;
            this.hotKeyButton11.labHotKey = "I";
            this.hotKeyButton11.labId = "10013";
            this.hotKeyButton11.labStr = "商品查询";
            this.hotKeyButton11.labStrColor = System.Drawing.SystemColors.ControlText;
            this.hotKeyButton11.labStrFont = new System.Drawing.Font("微软雅黑", 9.75F);
            this.hotKeyButton11.Location = new System.Drawing.Point(536, 2);
            this.hotKeyButton11.Margin = new System.Windows.Forms.Padding(2);
            this.hotKeyButton11.Name = "hotKeyButton11";
            this.hotKeyButton11.Size = new System.Drawing.Size(85, 50);
            this.hotKeyButton11.TabIndex = 72;
            this.hotKeyButton11.Click += new System.EventHandler(this.hotKeyButton10_Click);
            // 
            // hotKeyButton6
            // 
            this.hotKeyButton6.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(199)))), ((int)(((byte)(199)))));
            this.hotKeyButton6.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.hotKeyButton6.BorderColor = System.Drawing.Color.Empty;
            this.hotKeyButton6.IsPaintBorder = false;
            this.hotKeyButton6.labHotKey = "";
            this.hotKeyButton6.labId = "10023";
            this.hotKeyButton6.labStr = "预设商品";
            this.hotKeyButton6.labStrColor = System.Drawing.SystemColors.ControlText;
            this.hotKeyButton6.labStrFont = new System.Drawing.Font("微软雅黑", 9.75F);
            this.hotKeyButton6.Location = new System.Drawing.Point(2, 56);
            this.hotKeyButton6.Margin = new System.Windows.Forms.Padding(2);
            this.hotKeyButton6.Name = "hotKeyButton6";
            this.hotKeyButton6.Size = new System.Drawing.Size(85, 50);
            this.hotKeyButton6.TabIndex = 49;
            this.hotKeyButton6.Click += new System.EventHandler(this.hotKeyButton10_Click);
            // 
            // hotKeyButton23Weight
            // 
            this.hotKeyButton23Weight.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(199)))), ((int)(((byte)(199)))));
            this.hotKeyButton23Weight.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.hotKeyButton23Weight.BorderColor = System.Drawing.Color.Empty;
            this.hotKeyButton23Weight.IsPaintBorder = false;
            this.hotKeyButton23Weight.labHotKey = "";
            this.hotKeyButton23Weight.labId = "10025";
            this.hotKeyButton23Weight.labStr = "去皮";
            this.hotKeyButton23Weight.labStrColor = System.Drawing.SystemColors.ControlText;
            this.hotKeyButton23Weight.labStrFont = new System.Drawing.Font("微软雅黑", 9.75F);
            this.hotKeyButton23Weight.Location = new System.Drawing.Point(91, 56);
            this.hotKeyButton23Weight.Margin = new System.Windows.Forms.Padding(2);
            this.hotKeyButton23Weight.Name = "hotKeyButton23Weight";
            this.hotKeyButton23Weight.Size = new System.Drawing.Size(85, 50);
            this.hotKeyButton23Weight.TabIndex = 66;
            this.hotKeyButton23Weight.Click += new System.EventHandler(this.hotKeyButton10_Click);
            // 
            // hotKeyButton24Weight
            // 
            this.hotKeyButton24Weight.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(199)))), ((int)(((byte)(199)))));
            this.hotKeyButton24Weight.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.hotKeyButton24Weight.BorderColor = System.Drawing.Color.Empty;
            this.hotKeyButton24Weight.IsPaintBorder = false;
            this.hotKeyButton24Weight.labHotKey = "";
            this.hotKeyButton24Weight.labId = "90001";
            this.hotKeyButton24Weight.labStr = "清皮";
            this.hotKeyButton24Weight.labStrColor = System.Drawing.SystemColors.ControlText;
            this.hotKeyButton24Weight.labStrFont = new System.Drawing.Font("微软雅黑", 9.75F);
            this.hotKeyButton24Weight.Location = new System.Drawing.Point(180, 56);
            this.hotKeyButton24Weight.Margin = new System.Windows.Forms.Padding(2);
            this.hotKeyButton24Weight.Name = "hotKeyButton24Weight";
            this.hotKeyButton24Weight.Size = new System.Drawing.Size(85, 50);
            this.hotKeyButton24Weight.TabIndex = 67;
            this.hotKeyButton24Weight.Click += new System.EventHandler(this.hotKeyButton10_Click);
            // 
            // hotKeyButton25Weight
            // 
            this.hotKeyButton25Weight.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(199)))), ((int)(((byte)(199)))));
            this.hotKeyButton25Weight.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.hotKeyButton25Weight.BorderColor = System.Drawing.Color.Empty;
            this.hotKeyButton25Weight.IsPaintBorder = false;
            this.hotKeyButton25Weight.labHotKey = "";
            this.hotKeyButton25Weight.labId = "10028";
            this.hotKeyButton25Weight.labStr = "置零";
            this.hotKeyButton25Weight.labStrColor = System.Drawing.SystemColors.ControlText;
            this.hotKeyButton25Weight.labStrFont = new System.Drawing.Font("微软雅黑", 9.75F);
            this.hotKeyButton25Weight.Location = new System.Drawing.Point(269, 56);
            this.hotKeyButton25Weight.Margin = new System.Windows.Forms.Padding(2);
            this.hotKeyButton25Weight.Name = "hotKeyButton25Weight";
            this.hotKeyButton25Weight.Size = new System.Drawing.Size(85, 50);
            this.hotKeyButton25Weight.TabIndex = 68;
            this.hotKeyButton25Weight.Click += new System.EventHandler(this.hotKeyButton10_Click);
            // 
            // hotKeyButton4
            // 
            this.hotKeyButton4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(199)))), ((int)(((byte)(199)))));
            this.hotKeyButton4.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.hotKeyButton4.BorderColor = System.Drawing.Color.Empty;
            this.hotKeyButton4.IsPaintBorder = false;
            this.hotKeyButton4.labHotKey = "";
            this.hotKeyButton4.labId = "10029";
            this.hotKeyButton4.labStr = "凑整";
            this.hotKeyButton4.labStrColor = System.Drawing.SystemColors.ControlText;
            this.hotKeyButton4.labStrFont = new System.Drawing.Font("微软雅黑", 9.75F);
            this.hotKeyButton4.Location = new System.Drawing.Point(358, 56);
            this.hotKeyButton4.Margin = new System.Windows.Forms.Padding(2);
            this.hotKeyButton4.Name = "hotKeyButton4";
            this.hotKeyButton4.Size = new System.Drawing.Size(85, 50);
            this.hotKeyButton4.TabIndex = 88;
            this.hotKeyButton4.Click += new System.EventHandler(this.hotKeyButton10_Click);
            // 
            // hotKeyButton10
            // 
            this.hotKeyButton10.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(199)))), ((int)(((byte)(199)))));
            this.hotKeyButton10.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.hotKeyButton10.BorderColor = System.Drawing.Color.Empty;
            this.hotKeyButton10.IsPaintBorder = false;
            this.hotKeyButton10.labHotKey = "F2";
            this.hotKeyButton10.labId = "113";
            this.hotKeyButton10.labStr = "打印开关";
            this.hotKeyButton10.labStrColor = System.Drawing.SystemColors.ControlText;
            this.hotKeyButton10.labStrFont = new System.Drawing.Font("微软雅黑", 9.75F);
            this.hotKeyButton10.Location = new System.Drawing.Point(447, 56);
            this.hotKeyButton10.Margin = new System.Windows.Forms.Padding(2);
            this.hotKeyButton10.Name = "hotKeyButton10";
            this.hotKeyButton10.Size = new System.Drawing.Size(85, 50);
            this.hotKeyButton10.TabIndex = 53;
            this.hotKeyButton10.Click += new System.EventHandler(this.hotKeyButton10_Click);
            // 
            // hotKeyButton13
            // 
            this.hotKeyButton13.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(199)))), ((int)(((byte)(199)))));
            this.hotKeyButton13.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.hotKeyButton13.BorderColor = System.Drawing.Color.Empty;
            this.hotKeyButton13.IsPaintBorder = false;
            this.hotKeyButton13.labHotKey = "F6";
            this.hotKeyButton13.labId = "117";
            this.hotKeyButton13.labStr = "提货方式";
            this.hotKeyButton13.labStrColor = System.Drawing.SystemColors.ControlText;
            this.hotKeyButton13.labStrFont = new System.Drawing.Font("微软雅黑", 9.75F);
            this.hotKeyButton13.Location = new System.Drawing.Point(536, 56);
            this.hotKeyButton13.Margin = new System.Windows.Forms.Padding(2);
            this.hotKeyButton13.Name = "hotKeyButton13";
            this.hotKeyButton13.Size = new System.Drawing.Size(85, 50);
            this.hotKeyButton13.TabIndex = 56;
            this.hotKeyButton13.Visible = false;
            this.hotKeyButton13.Click += new System.EventHandler(this.hotKeyButton10_Click);
            // 
            // hotKeyButton2
            // 
            this.hotKeyButton2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(199)))), ((int)(((byte)(199)))));
            this.hotKeyButton2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.hotKeyButton2.BorderColor = System.Drawing.Color.Empty;
            this.hotKeyButton2.IsPaintBorder = false;
            this.hotKeyButton2.labHotKey = "";
            this.hotKeyButton2.labId = "10017";
            this.hotKeyButton2.labStr = "班中离机";
            this.hotKeyButton2.labStrColor = System.Drawing.SystemColors.ControlText;
            this.hotKeyButton2.labStrFont = new System.Drawing.Font("微软雅黑", 9.75F);
            this.hotKeyButton2.Location = new System.Drawing.Point(2, 110);
            this.hotKeyButton2.Margin = new System.Windows.Forms.Padding(2);
            this.hotKeyButton2.Name = "hotKeyButton2";
            this.hotKeyButton2.Size = new System.Drawing.Size(85, 50);
            this.hotKeyButton2.TabIndex = 45;
            this.hotKeyButton2.Click += new System.EventHandler(this.hotKeyButton10_Click);
            // 
            // hotKeyButton1
            // 
            this.hotKeyButton1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(199)))), ((int)(((byte)(199)))));
            this.hotKeyButton1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.hotKeyButton1.BorderColor = System.Drawing.Color.Empty;
            this.hotKeyButton1.IsPaintBorder = false;
            this.hotKeyButton1.labHotKey = "";
            this.hotKeyButton1.labId = "10015";
            this.hotKeyButton1.labStr = "库存查询";
            this.hotKeyButton1.labStrColor = System.Drawing.SystemColors.ControlText;
            this.hotKeyButton1.labStrFont = new System.Drawing.Font("微软雅黑", 9.75F);
            this.hotKeyButton1.Location = new System.Drawing.Point(91, 110);
            this.hotKeyButton1.Margin = new System.Windows.Forms.Padding(2);
            this.hotKeyButton1.Name = "hotKeyButton1";
            this.hotKeyButton1.Size = new System.Drawing.Size(85, 50);
            this.hotKeyButton1.TabIndex = 44;
            this.hotKeyButton1.Click += new System.EventHandler(this.hotKeyButton10_Click);
            // 
            // hotKeyButton12
            // 
            this.hotKeyButton12.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(199)))), ((int)(((byte)(199)))));
            this.hotKeyButton12.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.hotKeyButton12.BorderColor = System.Drawing.Color.Empty;
            this.hotKeyButton12.IsPaintBorder = false;
            this.hotKeyButton12.labHotKey = "F5";
            this.hotKeyButton12.labId = "116";
            this.hotKeyButton12.labStr = "同步数据";
            this.hotKeyButton12.labStrColor = System.Drawing.SystemColors.ControlText;
            this.hotKeyButton12.labStrFont = new System.Drawing.Font("微软雅黑", 9.75F);
            this.hotKeyButton12.Location = new System.Drawing.Point(180, 110);
            this.hotKeyButton12.Margin = new System.Windows.Forms.Padding(2);
            this.hotKeyButton12.Name = "hotKeyButton12";
            this.hotKeyButton12.Size = new System.Drawing.Size(85, 50);
            this.hotKeyButton12.TabIndex = 71;
            this.hotKeyButton12.Click += new System.EventHandler(this.hotKeyButton10_Click);
            // 
            // hotKeyButton9
            // 
            this.hotKeyButton9.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(199)))), ((int)(((byte)(199)))));
            this.hotKeyButton9.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.hotKeyButton9.BorderColor = System.Drawing.Color.Empty;
            this.hotKeyButton9.IsPaintBorder = false;
            this.hotKeyButton9.labHotKey = "";
            this.hotKeyButton9.labId = "10006";
            this.hotKeyButton9.labStr = "会员";
            this.hotKeyButton9.labStrColor = System.Drawing.SystemColors.ControlText;
            this.hotKeyButton9.labStrFont = new System.Drawing.Font("微软雅黑", 9.75F);
            this.hotKeyButton9.Location = new System.Drawing.Point(269, 110);
            this.hotKeyButton9.Margin = new System.Windows.Forms.Padding(2);
            this.hotKeyButton9.Name = "hotKeyButton9";
            this.hotKeyButton9.Size = new System.Drawing.Size(85, 50);
            this.hotKeyButton9.TabIndex = 73;
            this.hotKeyButton9.Click += new System.EventHandler(this.hotKeyButton10_Click);
            // 
            // hotKeyButton14
            // 
            this.hotKeyButton14.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(199)))), ((int)(((byte)(199)))));
            this.hotKeyButton14.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.hotKeyButton14.BorderColor = System.Drawing.Color.Empty;
            this.hotKeyButton14.IsPaintBorder = false;
            this.hotKeyButton14.labHotKey = "";
            this.hotKeyButton14.labId = "10004";
            this.hotKeyButton14.labStr = "挂单";
            this.hotKeyButton14.labStrColor = System.Drawing.SystemColors.ControlText;
            this.hotKeyButton14.labStrFont = new System.Drawing.Font("微软雅黑", 9.75F);
            this.hotKeyButton14.Location = new System.Drawing.Point(358, 110);
            this.hotKeyButton14.Margin = new System.Windows.Forms.Padding(2);
            this.hotKeyButton14.Name = "hotKeyButton14";
            this.hotKeyButton14.Size = new System.Drawing.Size(85, 50);
            this.hotKeyButton14.TabIndex = 74;
            this.hotKeyButton14.Click += new System.EventHandler(this.hotKeyButton10_Click);
            // 
            // hotKeyButton15
            // 
            this.hotKeyButton15.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(199)))), ((int)(((byte)(199)))));
            this.hotKeyButton15.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.hotKeyButton15.BorderColor = System.Drawing.Color.Empty;
            this.hotKeyButton15.IsPaintBorder = false;
            this.hotKeyButton15.labHotKey = "";
            this.hotKeyButton15.labId = "10007";
            this.hotKeyButton15.labStr = "营业员";
            this.hotKeyButton15.labStrColor = System.Drawing.SystemColors.ControlText;
            this.hotKeyButton15.labStrFont = new System.Drawing.Font("微软雅黑", 9.75F);
            this.hotKeyButton15.Location = new System.Drawing.Point(447, 110);
            this.hotKeyButton15.Margin = new System.Windows.Forms.Padding(2);
            this.hotKeyButton15.Name = "hotKeyButton15";
            this.hotKeyButton15.Size = new System.Drawing.Size(85, 50);
            this.hotKeyButton15.TabIndex = 75;
            this.hotKeyButton15.Click += new System.EventHandler(this.hotKeyButton10_Click);
            // 
            // hotKeyButton16
            // 
            this.hotKeyButton16.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(199)))), ((int)(((byte)(199)))));
            this.hotKeyButton16.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.hotKeyButton16.BorderColor = System.Drawing.Color.Empty;
            this.hotKeyButton16.IsPaintBorder = false;
            this.hotKeyButton16.labHotKey = "";
            this.hotKeyButton16.labId = "10019";
            this.hotKeyButton16.labStr = "整单取消";
            this.hotKeyButton16.labStrColor = System.Drawing.SystemColors.ControlText;
            this.hotKeyButton16.labStrFont = new System.Drawing.Font("微软雅黑", 9.75F);
            this.hotKeyButton16.Location = new System.Drawing.Point(536, 110);
            this.hotKeyButton16.Margin = new System.Windows.Forms.Padding(2);
            this.hotKeyButton16.Name = "hotKeyButton16";
            this.hotKeyButton16.Size = new System.Drawing.Size(85, 50);
            this.hotKeyButton16.TabIndex = 76;
            this.hotKeyButton16.Click += new System.EventHandler(this.hotKeyButton10_Click);
            // 
            // hotKeyButton17
            // 
            this.hotKeyButton17.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(199)))), ((int)(((byte)(199)))));
            this.hotKeyButton17.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.hotKeyButton17.BorderColor = System.Drawing.Color.Empty;
            this.hotKeyButton17.IsPaintBorder = false;
            this.hotKeyButton17.labHotKey = "";
            this.hotKeyButton17.labId = "10011";
            this.hotKeyButton17.labStr = "钱箱";
            this.hotKeyButton17.labStrColor = System.Drawing.SystemColors.ControlText;
            this.hotKeyButton17.labStrFont = new System.Drawing.Font("微软雅黑", 9.75F);
            this.hotKeyButton17.Location = new System.Drawing.Point(2, 164);
            this.hotKeyButton17.Margin = new System.Windows.Forms.Padding(2);
            this.hotKeyButton17.Name = "hotKeyButton17";
            this.hotKeyButton17.Size = new System.Drawing.Size(85, 50);
            this.hotKeyButton17.TabIndex = 77;
            this.hotKeyButton17.Click += new System.EventHandler(this.hotKeyButton10_Click);
            // 
            // hotKeyButton19
            // 
            this.hotKeyButton19.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(199)))), ((int)(((byte)(199)))));
            this.hotKeyButton19.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.hotKeyButton19.BorderColor = System.Drawing.Color.Empty;
            this.hotKeyButton19.IsPaintBorder = false;
            this.hotKeyButton19.labHotKey = "";
            this.hotKeyButton19.labId = "10009";
            this.hotKeyButton19.labStr = "赠送";
            this.hotKeyButton19.labStrColor = System.Drawing.SystemColors.ControlText;
            this.hotKeyButton19.labStrFont = new System.Drawing.Font("微软雅黑", 9.75F);
            this.hotKeyButton19.Location = new System.Drawing.Point(91, 164);
            this.hotKeyButton19.Margin = new System.Windows.Forms.Padding(2);
            this.hotKeyButton19.Name = "hotKeyButton19";
            this.hotKeyButton19.Size = new System.Drawing.Size(85, 50);
            this.hotKeyButton19.TabIndex = 78;
            this.hotKeyButton19.Click += new System.EventHandler(this.hotKeyButton10_Click);
            // 
            // hotKeyButton20
            // 
            this.hotKeyButton20.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(199)))), ((int)(((byte)(199)))));
            this.hotKeyButton20.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.hotKeyButton20.BorderColor = System.Drawing.Color.Empty;
            this.hotKeyButton20.IsPaintBorder = false;
            this.hotKeyButton20.labHotKey = "F4";
            this.hotKeyButton20.labId = "115";
            this.hotKeyButton20.labStr = "会员管理";
            this.hotKeyButton20.labStrColor = System.Drawing.SystemColors.ControlText;
            this.hotKeyButton20.labStrFont = new System.Drawing.Font("微软雅黑", 9.75F);
            this.hotKeyButton20.Location = new System.Drawing.Point(180, 164);
            this.hotKeyButton20.Margin = new System.Windows.Forms.Padding(2);
            this.hotKeyButton20.Name = "hotKeyButton20";
            this.hotKeyButton20.Size = new System.Drawing.Size(85, 50);
            this.hotKeyButton20.TabIndex = 79;
            this.hotKeyButton20.Click += new System.EventHandler(this.hotKeyButton10_Click);
            // 
            // hotKeyButton27
            // 
            this.hotKeyButton27.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(199)))), ((int)(((byte)(199)))));
            this.hotKeyButton27.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.hotKeyButton27.BorderColor = System.Drawing.Color.Empty;
            this.hotKeyButton27.IsPaintBorder = false;
            this.hotKeyButton27.labHotKey = "F7";
            this.hotKeyButton27.labId = "118";
            this.hotKeyButton27.labStr = "商品券兑换";
            this.hotKeyButton27.labStrColor = System.Drawing.SystemColors.ControlText;
            this.hotKeyButton27.labStrFont = new System.Drawing.Font("微软雅黑", 9.75F);
            this.hotKeyButton27.Location = new System.Drawing.Point(269, 164);
            this.hotKeyButton27.Margin = new System.Windows.Forms.Padding(2);
            this.hotKeyButton27.Name = "hotKeyButton27";
            this.hotKeyButton27.Size = new System.Drawing.Size(85, 50);
            this.hotKeyButton27.TabIndex = 80;
            this.hotKeyButton27.Click += new System.EventHandler(this.hotKeyButton10_Click);
            // 
            // hotKeyButton28Weight
            // 
            this.hotKeyButton28Weight.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(199)))), ((int)(((byte)(199)))));
            this.hotKeyButton28Weight.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.hotKeyButton28Weight.BorderColor = System.Drawing.Color.Empty;
            this.hotKeyButton28Weight.IsPaintBorder = false;
            this.hotKeyButton28Weight.labHotKey = "";
            this.hotKeyButton28Weight.labId = "10045";
            this.hotKeyButton28Weight.labStr = "连称开关";
            this.hotKeyButton28Weight.labStrColor = System.Drawing.SystemColors.ControlText;
            this.hotKeyButton28Weight.labStrFont = new System.Drawing.Font("微软雅黑", 9.75F);
            this.hotKeyButton28Weight.Location = new System.Drawing.Point(358, 164);
            this.hotKeyButton28Weight.Margin = new System.Windows.Forms.Padding(2);
            this.hotKeyButton28Weight.Name = "hotKeyButton28Weight";
            this.hotKeyButton28Weight.Size = new System.Drawing.Size(85, 50);
            this.hotKeyButton28Weight.TabIndex = 74;
            this.hotKeyButton28Weight.Click += new System.EventHandler(this.hotKeyButton10_Click);
            // 
            // hotKeyButton29DepositReceive
            // 
            this.hotKeyButton29DepositReceive.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(199)))), ((int)(((byte)(199)))));
            this.hotKeyButton29DepositReceive.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.hotKeyButton29DepositReceive.BorderColor = System.Drawing.Color.Empty;
            this.hotKeyButton29DepositReceive.IsPaintBorder = false;
            this.hotKeyButton29DepositReceive.labHotKey = "";
            this.hotKeyButton29DepositReceive.labId = "10027";
            this.hotKeyButton29DepositReceive.labStr = "寄存/领取";
            this.hotKeyButton29DepositReceive.labStrColor = System.Drawing.SystemColors.ControlText;
            this.hotKeyButton29DepositReceive.labStrFont = new System.Drawing.Font("微软雅黑", 9.75F);
            this.hotKeyButton29DepositReceive.Location = new System.Drawing.Point(447, 164);
            this.hotKeyButton29DepositReceive.Margin = new System.Windows.Forms.Padding(2);
            this.hotKeyButton29DepositReceive.Name = "hotKeyButton29DepositReceive";
            this.hotKeyButton29DepositReceive.Size = new System.Drawing.Size(85, 50);
            this.hotKeyButton29DepositReceive.TabIndex = 81;
            this.hotKeyButton29DepositReceive.Click += new System.EventHandler(this.hotKeyButton10_Click);
            // 
            // hotKeyButton22
            // 
            this.hotKeyButton22.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(199)))), ((int)(((byte)(199)))));
            this.hotKeyButton22.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.hotKeyButton22.BorderColor = System.Drawing.Color.Empty;
            this.hotKeyButton22.IsPaintBorder = false;
            this.hotKeyButton22.labHotKey = "";
            this.hotKeyButton22.labId = "10031";
            this.hotKeyButton22.labStr = "切换出货仓";
            this.hotKeyButton22.labStrColor = System.Drawing.SystemColors.ControlText;
            this.hotKeyButton22.labStrFont = new System.Drawing.Font("微软雅黑", 9.75F);
            this.hotKeyButton22.Location = new System.Drawing.Point(536, 164);
            this.hotKeyButton22.Margin = new System.Windows.Forms.Padding(2);
            this.hotKeyButton22.Name = "hotKeyButton22";
            this.hotKeyButton22.Size = new System.Drawing.Size(85, 50);
            this.hotKeyButton22.TabIndex = 82;
            this.hotKeyButton22.Click += new System.EventHandler(this.hotKeyButton10_Click);
            // 
            // hotKeyButton23
            // 
            this.hotKeyButton23.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(199)))), ((int)(((byte)(199)))));//199,199,199
            this.hotKeyButton23.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.hotKeyButton23.BorderColor = System.Drawing.Color.Empty;
            this.hotKeyButton23.IsPaintBorder = false;
            this.hotKeyButton23.labHotKey = "";
            this.hotKeyButton23.labId = "10032";
            this.hotKeyButton23.labStr = "上传日志";
            this.hotKeyButton23.labStrColor = System.Drawing.SystemColors.ControlText;
            this.hotKeyButton23.labStrFont = new System.Drawing.Font("微软雅黑", 9.75F);
            this.hotKeyButton23.Location = new System.Drawing.Point(2, 218);
            this.hotKeyButton23.Margin = new System.Windows.Forms.Padding(2);
            this.hotKeyButton23.Name = "hotKeyButton23";
            this.hotKeyButton23.Size = new System.Drawing.Size(85, 50);
            this.hotKeyButton23.TabIndex = 83;
            this.hotKeyButton23.Click += new System.EventHandler(this.hotKeyButton10_Click);
            // 
            // hotKeyButton24
            // 
            this.hotKeyButton24.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(199)))), ((int)(((byte)(199)))));
            this.hotKeyButton24.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.hotKeyButton24.BorderColor = System.Drawing.Color.Empty;
            this.hotKeyButton24.IsPaintBorder = false;
            this.hotKeyButton24.labHotKey = "";
            this.hotKeyButton24.labId = "10033";
            this.hotKeyButton24.labStr = "门店收支";
            this.hotKeyButton24.labStrColor = System.Drawing.SystemColors.ControlText;
            this.hotKeyButton24.labStrFont = new System.Drawing.Font("微软雅黑", 9.75F);
            this.hotKeyButton24.Location = new System.Drawing.Point(91, 218);
            this.hotKeyButton24.Margin = new System.Windows.Forms.Padding(2);
            this.hotKeyButton24.Name = "hotKeyButton24";
            this.hotKeyButton24.Size = new System.Drawing.Size(85, 50);
            this.hotKeyButton24.TabIndex = 83;
            this.hotKeyButton24.Click += new System.EventHandler(this.hotKeyButton10_Click);
            // 
            // hotKeyButton25
            // 
            this.hotKeyButton25.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(199)))), ((int)(((byte)(199)))));
            this.hotKeyButton25.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.hotKeyButton25.BorderColor = System.Drawing.Color.Empty;
            this.hotKeyButton25.IsPaintBorder = false;
            this.hotKeyButton25.labHotKey = "";
            this.hotKeyButton25.labId = "10001";
            this.hotKeyButton25.labStr = "数量";
            this.hotKeyButton25.labStrColor = System.Drawing.SystemColors.ControlText;
            this.hotKeyButton25.labStrFont = new System.Drawing.Font("微软雅黑", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.hotKeyButton25.Location = new System.Drawing.Point(180, 218);
            this.hotKeyButton25.Margin = new System.Windows.Forms.Padding(2);
            this.hotKeyButton25.Name = "hotKeyButton25";
            this.hotKeyButton25.Size = new System.Drawing.Size(85, 50);
            this.hotKeyButton25.TabIndex = 84;
            this.hotKeyButton25.Click += new System.EventHandler(this.hotKeyButton10_Click);
            // 
            // hotKeyButton28
            // 
            this.hotKeyButton28.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(199)))), ((int)(((byte)(199)))));
            this.hotKeyButton28.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.hotKeyButton28.BorderColor = System.Drawing.Color.Empty;
            this.hotKeyButton28.IsPaintBorder = false;
            this.hotKeyButton28.labHotKey = "";
            this.hotKeyButton28.labId = "10002";
            this.hotKeyButton28.labStr = "折扣";
            this.hotKeyButton28.labStrColor = System.Drawing.SystemColors.ControlText;
            this.hotKeyButton28.labStrFont = new System.Drawing.Font("微软雅黑", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.hotKeyButton28.Location = new System.Drawing.Point(269, 218);
            this.hotKeyButton28.Margin = new System.Windows.Forms.Padding(2);
            this.hotKeyButton28.Name = "hotKeyButton28";
            this.hotKeyButton28.Size = new System.Drawing.Size(85, 50);
            this.hotKeyButton28.TabIndex = 85;
            this.hotKeyButton28.Click += new System.EventHandler(this.hotKeyButton10_Click);
            // 
            // hotKeyButton29
            // 
            this.hotKeyButton29.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(199)))), ((int)(((byte)(199)))));
            this.hotKeyButton29.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.hotKeyButton29.BorderColor = System.Drawing.Color.Empty;
            this.hotKeyButton29.IsPaintBorder = false;
            this.hotKeyButton29.labHotKey = "";
            this.hotKeyButton29.labId = "10003";
            this.hotKeyButton29.labStr = "改价";
            this.hotKeyButton29.labStrColor = System.Drawing.SystemColors.ControlText;
            this.hotKeyButton29.labStrFont = new System.Drawing.Font("微软雅黑", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.hotKeyButton29.Location = new System.Drawing.Point(358, 218);
            this.hotKeyButton29.Margin = new System.Windows.Forms.Padding(2);
            this.hotKeyButton29.Name = "hotKeyButton29";
            this.hotKeyButton29.Size = new System.Drawing.Size(85, 50);
            this.hotKeyButton29.TabIndex = 86;
            this.hotKeyButton29.Click += new System.EventHandler(this.hotKeyButton10_Click);
            // 
            // hotKeyButton30
            // 
            this.hotKeyButton30.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(199)))), ((int)(((byte)(199)))));
            this.hotKeyButton30.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.hotKeyButton30.BorderColor = System.Drawing.Color.Empty;
            this.hotKeyButton30.IsPaintBorder = false;
            this.hotKeyButton30.labHotKey = "";
            this.hotKeyButton30.labId = "10005";
            this.hotKeyButton30.labStr = "删除";
            this.hotKeyButton30.labStrColor = System.Drawing.SystemColors.ControlText;
            this.hotKeyButton30.labStrFont = new System.Drawing.Font("微软雅黑", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.hotKeyButton30.Location = new System.Drawing.Point(447, 218);
            this.hotKeyButton30.Margin = new System.Windows.Forms.Padding(2);
            this.hotKeyButton30.Name = "hotKeyButton30";
            this.hotKeyButton30.Size = new System.Drawing.Size(85, 50);
            this.hotKeyButton30.TabIndex = 87;
            this.hotKeyButton30.Click += new System.EventHandler(this.hotKeyButton10_Click);
            // 
            // hotKeyButton7
            // 
            this.hotKeyButton7.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(199)))), ((int)(((byte)(199)))));
            this.hotKeyButton7.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.hotKeyButton7.BorderColor = System.Drawing.Color.Empty;
            this.hotKeyButton7.IsPaintBorder = false;
            this.hotKeyButton7.labHotKey = "";
            this.hotKeyButton7.labId = "10034";
            this.hotKeyButton7.labStr = "兑奖";
            this.hotKeyButton7.labStrColor = System.Drawing.SystemColors.ControlText;
            this.hotKeyButton7.labStrFont = new System.Drawing.Font("微软雅黑", 9.75F);
            this.hotKeyButton7.Location = new System.Drawing.Point(536, 218);
            this.hotKeyButton7.Margin = new System.Windows.Forms.Padding(2);
            this.hotKeyButton7.Name = "hotKeyButton7";
            this.hotKeyButton7.Size = new System.Drawing.Size(85, 50);
            this.hotKeyButton7.TabIndex = 83;
            this.hotKeyButton7.Click += new System.EventHandler(this.hotKeyButton10_Click);
            // 
            // hotKeyButton31
            // 
            this.hotKeyButton31.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(199)))), ((int)(((byte)(199)))));
            this.hotKeyButton31.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.hotKeyButton31.BorderColor = System.Drawing.Color.Empty;
            this.hotKeyButton31.IsPaintBorder = false;
            this.hotKeyButton31.labHotKey = "";
            this.hotKeyButton31.labId = "10020";
            this.hotKeyButton31.labStr = "开单备注";
            this.hotKeyButton31.labStrColor = System.Drawing.SystemColors.ControlText;
            this.hotKeyButton31.labStrFont = new System.Drawing.Font("微软雅黑", 9.75F);
            this.hotKeyButton31.Location = new System.Drawing.Point(2, 272);
            this.hotKeyButton31.Margin = new System.Windows.Forms.Padding(2);
            this.hotKeyButton31.Name = "hotKeyButton31";
            this.hotKeyButton31.Size = new System.Drawing.Size(85, 50);
            this.hotKeyButton31.TabIndex = 89;
            this.hotKeyButton31.Click += new System.EventHandler(this.hotKeyButton10_Click);
            // 
            // hotKeyButton32
            // 
            this.hotKeyButton32.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(199)))), ((int)(((byte)(199)))));
            this.hotKeyButton32.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.hotKeyButton32.BorderColor = System.Drawing.Color.Empty;
            this.hotKeyButton32.IsPaintBorder = false;
            this.hotKeyButton32.labHotKey = "";
            this.hotKeyButton32.labId = "10040";
            this.hotKeyButton32.labStr = "银联功能";
            this.hotKeyButton32.labStrColor = System.Drawing.SystemColors.ControlText;
            this.hotKeyButton32.labStrFont = new System.Drawing.Font("微软雅黑", 9.75F);
            this.hotKeyButton32.Location = new System.Drawing.Point(91, 272);
            this.hotKeyButton32.Margin = new System.Windows.Forms.Padding(2);
            this.hotKeyButton32.Name = "hotKeyButton32";
            this.hotKeyButton32.Size = new System.Drawing.Size(85, 50);
            this.hotKeyButton32.TabIndex = 90;
            this.hotKeyButton32.Click += new System.EventHandler(this.hotKeyButton10_Click);
            // 
            // hotKeyButton33
            // 
            this.hotKeyButton33.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(199)))), ((int)(((byte)(199)))));
            this.hotKeyButton33.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.hotKeyButton33.BorderColor = System.Drawing.Color.Empty;
            this.hotKeyButton33.IsPaintBorder = false;
            this.hotKeyButton33.labHotKey = "";
            this.hotKeyButton33.labId = "10035";
            this.hotKeyButton33.labStr = "商品预包装";
            this.hotKeyButton33.labStrColor = System.Drawing.SystemColors.ControlText;
            this.hotKeyButton33.labStrFont = new System.Drawing.Font("微软雅黑", 9.75F);
            this.hotKeyButton33.Location = new System.Drawing.Point(180, 272);
            this.hotKeyButton33.Margin = new System.Windows.Forms.Padding(2);
            this.hotKeyButton33.Name = "hotKeyButton33";
            this.hotKeyButton33.Size = new System.Drawing.Size(85, 50);
            this.hotKeyButton33.TabIndex = 90;
            this.hotKeyButton33.Click += new System.EventHandler(this.hotKeyButton10_Click);
            // 
            // hotKeyButton34
            // 
            this.hotKeyButton34.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(199)))), ((int)(((byte)(199)))));
            this.hotKeyButton34.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.hotKeyButton34.BorderColor = System.Drawing.Color.Empty;
            this.hotKeyButton34.IsPaintBorder = false;
            this.hotKeyButton34.labHotKey = "";
            this.hotKeyButton34.labId = "10036";
            this.hotKeyButton34.labStr = "银联支付";
            this.hotKeyButton34.labStrColor = System.Drawing.SystemColors.ControlText;
            this.hotKeyButton34.labStrFont = new System.Drawing.Font("微软雅黑", 9.75F);
            this.hotKeyButton34.Location = new System.Drawing.Point(269, 272);
            this.hotKeyButton34.Margin = new System.Windows.Forms.Padding(2);
            this.hotKeyButton34.Name = "hotKeyButton34";
            this.hotKeyButton34.Size = new System.Drawing.Size(85, 50);
            this.hotKeyButton34.TabIndex = 90;
            this.hotKeyButton34.Click += new System.EventHandler(this.hotKeyButton10_Click);
            // 
            // hotKeyButton35
            // 
            this.hotKeyButton35.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(199)))), ((int)(((byte)(199)))));
            this.hotKeyButton35.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.hotKeyButton35.BorderColor = System.Drawing.Color.Empty;
            this.hotKeyButton35.IsPaintBorder = false;
            this.hotKeyButton35.labHotKey = "";
            this.hotKeyButton35.labId = "10043";
            this.hotKeyButton35.labStr = "积分换商品";
            this.hotKeyButton35.labStrColor = System.Drawing.SystemColors.ControlText;
            this.hotKeyButton35.labStrFont = new System.Drawing.Font("微软雅黑", 9.75F);
            this.hotKeyButton35.Location = new System.Drawing.Point(358, 272);
            this.hotKeyButton35.Margin = new System.Windows.Forms.Padding(2);
            this.hotKeyButton35.Name = "hotKeyButton35";
            this.hotKeyButton35.Size = new System.Drawing.Size(85, 50);
            this.hotKeyButton35.TabIndex = 93;
            this.hotKeyButton35.Click += new System.EventHandler(this.hotKeyButton10_Click);
            // 
            // hotKeyButton36
            // 
            this.hotKeyButton36.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(199)))), ((int)(((byte)(199)))));
            this.hotKeyButton36.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.hotKeyButton36.BorderColor = System.Drawing.Color.Empty;
            this.hotKeyButton36.IsPaintBorder = false;
            this.hotKeyButton36.labHotKey = "";
            this.hotKeyButton36.labId = "10044";
            this.hotKeyButton36.labStr = "商品排序";
            this.hotKeyButton36.labStrColor = System.Drawing.SystemColors.ControlText;
            this.hotKeyButton36.labStrFont = new System.Drawing.Font("微软雅黑", 9.75F);
            this.hotKeyButton36.Location = new System.Drawing.Point(447, 272);
            this.hotKeyButton36.Margin = new System.Windows.Forms.Padding(2);
            this.hotKeyButton36.Name = "hotKeyButton36";
            this.hotKeyButton36.Size = new System.Drawing.Size(85, 50);
            this.hotKeyButton36.TabIndex = 94;
            this.hotKeyButton36.Click += new System.EventHandler(this.hotKeyButton10_Click);
            // 
            // hotKeyButton37
            // 
            this.hotKeyButton37.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(199)))), ((int)(((byte)(199)))));
            this.hotKeyButton37.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.hotKeyButton37.BorderColor = System.Drawing.Color.Empty;
            this.hotKeyButton37.IsPaintBorder = false;
            this.hotKeyButton37.labHotKey = "";
            this.hotKeyButton37.labId = "10046";
            this.hotKeyButton37.labStr = "银联重打印";
            this.hotKeyButton37.labStrColor = System.Drawing.SystemColors.ControlText;
            this.hotKeyButton37.labStrFont = new System.Drawing.Font("微软雅黑", 9.75F);
            this.hotKeyButton37.Location = new System.Drawing.Point(536, 272);
            this.hotKeyButton37.Margin = new System.Windows.Forms.Padding(2);
            this.hotKeyButton37.Name = "hotKeyButton37";
            this.hotKeyButton37.Size = new System.Drawing.Size(85, 50);
            this.hotKeyButton37.TabIndex = 95;
            this.hotKeyButton37.Click += new System.EventHandler(this.hotKeyButton10_Click);
            // 
            // hotKeyButton38
            // 
            this.hotKeyButton38.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(199)))), ((int)(((byte)(199)))));
            this.hotKeyButton38.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.hotKeyButton38.BorderColor = System.Drawing.Color.Empty;
            this.hotKeyButton38.IsPaintBorder = false;
            this.hotKeyButton38.labHotKey = "";
            this.hotKeyButton38.labId = "10047";
            this.hotKeyButton38.labStr = "银联结算";
            this.hotKeyButton38.labStrColor = System.Drawing.SystemColors.ControlText;
            this.hotKeyButton38.labStrFont = new System.Drawing.Font("微软雅黑", 9.75F);
            this.hotKeyButton38.Location = new System.Drawing.Point(2, 326);
            this.hotKeyButton38.Margin = new System.Windows.Forms.Padding(2);
            this.hotKeyButton38.Name = "hotKeyButton38";
            this.hotKeyButton38.Size = new System.Drawing.Size(85, 50);
            this.hotKeyButton38.TabIndex = 96;
            this.hotKeyButton38.Click += new System.EventHandler(this.hotKeyButton10_Click);
            // 
            // hotKeyButton39
            // 
            this.hotKeyButton39.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(199)))), ((int)(((byte)(199)))));
            this.hotKeyButton39.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.hotKeyButton39.BorderColor = System.Drawing.Color.Empty;
            this.hotKeyButton39.IsPaintBorder = false;
            this.hotKeyButton39.labHotKey = "";
            this.hotKeyButton39.labId = "10048";
            this.hotKeyButton39.labStr = "享钱登录";
            this.hotKeyButton39.labStrColor = System.Drawing.SystemColors.ControlText;
            this.hotKeyButton39.labStrFont = new System.Drawing.Font("微软雅黑", 9.75F);
            this.hotKeyButton39.Location = new System.Drawing.Point(91, 326);
            this.hotKeyButton39.Margin = new System.Windows.Forms.Padding(2);
            this.hotKeyButton39.Name = "hotKeyButton39";
            this.hotKeyButton39.Size = new System.Drawing.Size(85, 50);
            this.hotKeyButton39.TabIndex = 97;
            this.hotKeyButton39.Click += new System.EventHandler(this.hotKeyButton39_Click);
            // 
            // hotKeyButton40
            // 
            this.hotKeyButton40.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(199)))), ((int)(((byte)(199)))));
            this.hotKeyButton40.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.hotKeyButton40.BorderColor = System.Drawing.Color.Empty;
            this.hotKeyButton40.IsPaintBorder = false;
            this.hotKeyButton40.labHotKey = "";
            this.hotKeyButton40.labId = "22206";
            this.hotKeyButton40.labStr = "礼券作废";
            this.hotKeyButton40.labStrColor = System.Drawing.SystemColors.ControlText;
            this.hotKeyButton40.labStrFont = new System.Drawing.Font("微软雅黑", 9.75F);
            this.hotKeyButton40.Location = new System.Drawing.Point(180, 326);
            this.hotKeyButton40.Margin = new System.Windows.Forms.Padding(2);
            this.hotKeyButton40.Name = "hotKeyButton40";
            this.hotKeyButton40.Size = new System.Drawing.Size(85, 50);
            this.hotKeyButton40.TabIndex = 98;
            this.hotKeyButton40.Click += new System.EventHandler(this.hotKeyButton10_Click);
            // 
            // btn_close
            // 
            this.btn_close.BackgroundImage = global::BravoVo.Properties.Resources.btn_white;
            this.btn_close.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_close.defaultBackImage = global::BravoVo.Properties.Resources.btn_white;
            this.btn_close.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.btn_close.IsActive = 0;
            this.btn_close.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.btn_close.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_close.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_close.labStrText = "退出(Esc)";
            this.btn_close.Location = new System.Drawing.Point(509, 407);
            this.btn_close.Margin = new System.Windows.Forms.Padding(0);
            this.btn_close.Name = "btn_close";
            this.btn_close.Size = new System.Drawing.Size(90, 35);
            this.btn_close.TabIndex = 79;
            this.btn_close.Click += new System.EventHandler(this.enterCon1_Click);
            // 
            // panel6
            // 
            this.panel6.BackColor = System.Drawing.Color.Gainsboro;
            this.panel6.Location = new System.Drawing.Point(3, 396);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(637, 1);
            this.panel6.TabIndex = 81;
            // 
            // FunsSelect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(637, 486);
            this.Name = "FunsSelect";
            this.Text = "FunsSelect";
            this.Load += new System.EventHandler(this.FunsSelect_Load);
            this.panCon.ResumeLayout(false);
            this.PanConInfo.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// These are set only when a function button is clicked and are null otherwise.
        /// </summary>
        public string strId;
        /// <summary>
        /// Holds the labStr of the clicked button. It is meaningful only when the dialog returned
        /// OK.
        /// </summary>
        public string strName;
        /// <summary>
        /// Every button pass in the constructor and Load enumerates this panel's Controls, so
        /// anything added to it must be a HotKeyButton.
        /// </summary>
        private FlowLayoutPanel PanConInfo;
        private UserControls.Btn.HotKeyButton hotKeyButton1;
        private UserControls.Btn.HotKeyButton hotKeyButton2;
        private UserControls.Btn.HotKeyButton hotKeyButton3;
        private UserControls.Btn.HotKeyButton hotKeyButton5;
        private UserControls.Btn.HotKeyButton hotKeyButton6;
        private UserControls.Btn.HotKeyButton hotKeyButton8;
        private UserControls.Btn.HotKeyButton hotKeyButton10;
        private UserControls.Btn.HotKeyButton hotKeyButton13;
        private UserControls.Btn.HotKeyButton hotKeyButton18;
        private UserControls.Btn.HotKeyButton hotKeyButton21;
        #region 自定义
        private UserControls.Btn.HotKeyButton hotKeyButton23Weight;
        private UserControls.Btn.HotKeyButton hotKeyButton24Weight;
        private UserControls.Btn.HotKeyButton hotKeyButton25Weight;
        #endregion 自定义
        private UserControls.Btn.HotKeyButton hotKeyButton26;
        private UserControls.Btn.HotKeyButton hotKeyButton12;
        private UserControls.Btn.HotKeyButton hotKeyButton11;
        private UserControls.Btn.HotKeyButton hotKeyButton9;
        private UserControls.Btn.HotKeyButton hotKeyButton14;
        private UserControls.Btn.HotKeyButton hotKeyButton15;
        private UserControls.Btn.HotKeyButton hotKeyButton16;
        private UserControls.Btn.HotKeyButton hotKeyButton17;
        private UserControls.Btn.HotKeyButton hotKeyButton19;
        private UserControls.Btn.HotKeyButton hotKeyButton20;
        private UserControls.Btn.HotKeyButton hotKeyButton27;
        private UserControls.Btn.HotKeyButton hotKeyButton28Weight;
        private UserControls.Btn.HotKeyButton hotKeyButton29DepositReceive;
        private UserControls.enterCon btn_close;
        private UserControls.Btn.HotKeyButton hotKeyButton22;
        private UserControls.Btn.HotKeyButton hotKeyButton23;
        private UserControls.Btn.HotKeyButton hotKeyButton24;
        private UserControls.Btn.HotKeyButton hotKeyButton25;
        private UserControls.Btn.HotKeyButton hotKeyButton28;
        private UserControls.Btn.HotKeyButton hotKeyButton29;
        private UserControls.Btn.HotKeyButton hotKeyButton30;
        private Panel panel6;
        private HotKeyButton hotKeyButton4;
        private HotKeyButton hotKeyButton7;
        private HotKeyButton hotKeyButton31;
        private HotKeyButton hotKeyButton32;
        private HotKeyButton hotKeyButton33;
        /// <summary>
        /// The constructor never hides this button. Its visibility is decided solely by the
        /// union-pay settings read in Load.
        /// </summary>
        private HotKeyButton hotKeyButton34;
        private HotKeyButton hotKeyButton35;
        private HotKeyButton hotKeyButton36;
        private HotKeyButton hotKeyButton37;
        private HotKeyButton hotKeyButton38;
        private HotKeyButton hotKeyButton39;
        private HotKeyButton hotKeyButton40;
    }
}
