/*
 * Shows a full-screen menu of extra retail functions over a RetailPageBase and sends each button
 * to a modal dialog after checking the operator's permission flags. Most checks read single
 * characters of the operator's CashierGrant string. Many handlers load it fresh through
 * OperatorBLL; the sheet grid reads SheetGrantall, which the Shown handler fills from index 33 on,
 * so sheet buttons depend on Shown having run first. Key presses are matched against each button's
 * hotKey text in ProcessCmdKey and replayed as clicks. Returning to cashier or starting practice
 * mode sets DialogResult to OK and calls ReLoadPracticeModel on the page.
 */
using DorraVik;
using MiraRen;
using JalnoVo;
using VelleVel;
using BravoVo.Common;
using BravoVo.RetailPos;
using BravoVo.SheetInfo;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using BravoVo.App_Code;
using BravoVo.UserControls;
using PelroTor;
using BravoVo.RetailPos.RetailPosForm.RetailPageBaseForm;

namespace BravoVo.MenuSetting
{
    public partial class FuctionMore : Form
    {
        /// <summary>
        /// Adds WS_EX_COMPOSITED so the window and its children paint bottom-to-top in one
        /// double-buffered pass. The WS_EX_LAYERED bit 0x00080000 is added only when
        /// _SysSetting.IsXpOr2003 equals the exact lower-case string "true".
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= 0x02000000;                               // Turn on WS_EX_COMPOSITED  
                if (_SysSetting.IsXpOr2003 == "true")
                    cp.ExStyle |= 0x00080000;
                return cp;
            }
        }

        /// <summary>
        /// Cashier grant string stored by the Shown handler. Most click handlers load their own
        /// local copy instead of reading this field.
        /// </summary>
        private string operatorGrant = "";
        /// <summary>
        /// Tail of operatorGrant from index 33, so SheetGrantall index i is grant character 33 + i.
        /// It stays empty until Shown runs, and the Substring calls in EnterEvent throw
        /// ArgumentOutOfRangeException on a string too short for their index.
        /// </summary>
        private string SheetGrantall = "";

        /// <summary>
        /// The page that opened the menu. btnReceiveCash_Click and btnPractice_Click call its
        /// ReLoadPracticeModel after setting _SysSetting.IsPracticeModel.
        /// </summary>
        public RetailPageBase retailPageBase;

        public FuctionMore(RetailPageBase retailPageBase)
        {
            InitializeComponent();

            //当分辨率过大时 调整panel高度
            this.retailPageBase = retailPageBase;
            // Passing false leaves the button text colours as designed. Only the form, section
            // headers, title, back label, version label, arrow image and separator lines are
            // styled here.
            SetBackColor(false);

            // On screens wider than 1280 pixels, one third of the surplus goes to each 30-pixel
            // side column, and the percent-sized centre column keeps the rest. Example: 1920 wide
            // gives (1920 - 1280) / 3 = 213 pixels per side with integer division.
            if (Screen.PrimaryScreen.Bounds.Width > 1280)
            {
                int GapX = (Screen.PrimaryScreen.Bounds.Width - 1280) / 3;
                this.tlpMain.ColumnStyles[0].Width = GapX;
                this.tlpMain.ColumnStyles[2].Width = GapX;
            }
            // On screens at least 900 pixels tall, half the extra height is added to the version
            // row. Example: 1080 tall gives (1080 - 900) / 2 + 50 = 140 pixels; exactly 900 gives
            // 50.
            if (Screen.PrimaryScreen.Bounds.Height >= 900)
            {
                int GapY = (Screen.PrimaryScreen.Bounds.Height - 900) / 2;
                this.tlpMain.RowStyles[7].Height = GapY + 50;
            }
        }



        private void FuctionMore_Shown(object sender, EventArgs e)
        {
            // Substring(33) throws if the grant has fewer than 33 characters. A grant of exactly
            // 33 characters gives an empty SheetGrantall.
            operatorGrant = new OperatorBLL().Load(User.userId).CashierGrant;
            SheetGrantall = operatorGrant.Substring(33);
        }

        /// <summary>
        /// Converts the HTML colour strings of _SysSetting.RetailStyle into colours for the form
        /// and its decorations. With isRefreshMenu true, it also recolours the label and hot-key
        /// text of every button in both grids. btnSysSetting_Click uses that mode after the
        /// background setting changes.
        /// </summary>
        private void SetBackColor(bool isRefreshMenu)
        {
            this.BackColor = ColorTranslator.FromHtml(_SysSetting.RetailStyle.PosButtonBackColor);
            this.panSheetInfo.BackColor = ColorTranslator.FromHtml(_SysSetting.RetailStyle.PosSkinColor);
            this.panSysInfo.BackColor = ColorTranslator.FromHtml(_SysSetting.RetailStyle.PosSkinColor);
            this.lblSheetInfo.ForeColor = ColorTranslator.FromHtml(_SysSetting.RetailStyle.PosButtonLabColor);
            this.lblSysInfo.ForeColor = ColorTranslator.FromHtml(_SysSetting.RetailStyle.PosButtonLabColor);
            this.lblTitle.ForeColor = ColorTranslator.FromHtml(_SysSetting.RetailStyle.PosButtonLabColor);
            this.lblBack.ForeColor = ColorTranslator.FromHtml(_SysSetting.RetailStyle.PosButtonLabColor);
            // The version text is written here, so it replaces the designer text each time colours
            // are applied.
            this.lblVersionNumber.Text = "版本号 V21.39.9.20230228";
            this.lblVersionNumber.ForeColor = ColorTranslator.FromHtml(_SysSetting.RetailStyle.PosButtonLabColor);


            // PosBack "1" selects the black arrow image. Any other value, including empty, selects
            // the white one.
            if (_SysSetting.PosBack == "1")
            {
                this.picBack.Image = Properties.Resources.newPicLeftBlackBig;
            }
            else
            {
                this.picBack.Image = Properties.Resources.newPicLeftWhiteBig;
            }

            // The clear-out stocktaking button stays visible only when VersionType is "E". The
            // same "E" check moves several grant indexes elsewhere in this class.
            if (_SysSetting.VersionType != "E")
            {
                btnClearOutStocktaking.Visible = false;
            }


            if (isRefreshMenu)
            {
                // Every child of tlpSheet and tlpSys must be a MainMenuMinBtn; any other child
                // makes Cast throw InvalidCastException.
                this.tlpSheet.Controls.Cast<MainMenuMinBtn>().ToList().ForEach(x =>
                {
                    x.labStrForeColor = ColorTranslator.FromHtml(_SysSetting.RetailStyle.PosButtonLabColor);
                    x.hotKeyForeColor = ColorTranslator.FromHtml(_SysSetting.RetailStyle.PosButtonLabColor);
                });
                this.tlpSys.Controls.Cast<MainMenuMinBtn>().ToList().ForEach(x =>
                {
                    x.labStrForeColor = ColorTranslator.FromHtml(_SysSetting.RetailStyle.PosButtonLabColor);
                    x.hotKeyForeColor = ColorTranslator.FromHtml(_SysSetting.RetailStyle.PosButtonLabColor);
                });

            }
            // The separator lines use PosBackColor, not the form's PosButtonBackColor.
            panLineTop.BackColor = ColorTranslator.FromHtml(_SysSetting.RetailStyle.PosBackColor);
            panLineCenter.BackColor = ColorTranslator.FromHtml(_SysSetting.RetailStyle.PosBackColor);
        }


        /// <summary>
        /// This is the return-to-cashier path. It turns practice mode off, clears the buffered
        /// payment list and sets DialogResult to OK, which closes the menu when it was shown with
        /// ShowDialog. It then has the page reload its mode.
        /// </summary>
        private void btnReceiveCash_Click(object sender, EventArgs e)
        {
            _SysSetting.IsPracticeModel = false;
            BufferList.clearPaymentList();
            DialogResult = DialogResult.OK;
            retailPageBase.ReLoadPracticeModel();
        }

        /// <summary>
        /// Logs the entry, then blocks in the scale transfer dialog until that dialog closes.
        /// </summary>
        private void btnReSoldItem_Click(object sender, EventArgs e)
        {
            Share.Log("进入传秤工具", true);
            new SendScaleForm().ShowDialog();
        }

        private void btnRetailStati_Click(object sender, EventArgs e)
        {
            // Substring(28, 5) needs a grant of at least 33 characters; a shorter grant throws
            // before the dialog opens.
            string operatorGrant = new OperatorBLL().Load(User.userId).CashierGrant;
            string VIPRechargeFlag = operatorGrant.Substring(23, 1);
            string StatisticsCommitFlag = operatorGrant.Substring(28, 5);
            Share.Log("进入收银统计", true);
            new RetailStatistic().ShowDialog();
        }


        /// <summary>
        /// Builds two permission masks. The first is seven consecutive grant characters from index
        /// 16. The second is nine characters gathered from positions 25, 24, 41, 46, 61, 63 and 64,
        /// plus two positions that depend on the version. Access is refused only when both masks
        /// are all zeros.
        /// </summary>
        private void btnVipMain_Click(object sender, EventArgs e)
        {
            string operatorGrant = new OperatorBLL().Load(User.userId).CashierGrant;

            string VipAllGrant = "0";//会员所有权限
            VipAllGrant = operatorGrant.Substring(16, 7);

            string VipFlag = "";//会员权限
            VipFlag += operatorGrant.Substring(25, 1);
            VipFlag += operatorGrant.Substring(24, 1);
            VipFlag += operatorGrant.Substring(41, 1);
            VipFlag += operatorGrant.Substring(46, 1);
            VipFlag += operatorGrant.Substring(61, 1);
            VipFlag += operatorGrant.Substring(63, 1);
            VipFlag += operatorGrant.Substring(64, 1);


            // Under VersionType "E", the last two member-management flags are read one position
            // later, at 70 and 71 instead of 69 and 70.
            int add = 0;
            if (_SysSetting.VersionType == "E")
            {
                add = 1;
            }
            //会员管理 权限位在69 和70
            VipFlag += operatorGrant.Length > 69 + add ? operatorGrant.Substring(69 + add, 1) : "0";//69
            // A grant too short for either position contributes "0" instead of throwing. The seven
            // fixed positions before this have no such guard, so the grant must reach index 64.
            VipFlag += operatorGrant.Length > 70 + add ? operatorGrant.Substring(70 + add, 1) : "0";//70


            // The seven single appends plus these two always give nine characters, so "000000000"
            // is the exact all-zero form of VipFlag.
            if (VipAllGrant == "0000000" && VipFlag == "000000000")
            {
                MessageHelper.ShowInfo("您没有当前操作的权限。");
                return;
            }

            Share.Log("进入会员管理", true);

            #region 有数会员 有数会员配置文件存在并且硬件状态验证通过
            // When User.Retail_OpenYs is false, the built-in VipManageMain dialog opens. Otherwise
            // VipBll_Ys.VipManager gets this window's handle, and on failure its ref message is
            // shown in brackets when it is not empty.
            if (!User.Retail_OpenYs)
            {
                VipManage.VipManageMain vipfrm = new VipManage.VipManageMain();
                vipfrm.ShowDialog();
            }
            else
            {
                string Message = "";
                bool status = VipBll_Ys.VipManager(this.Handle, ref Message);
                if (!status)
                {
                    MessageHelper.ShowInfo("打开有数会员管理失败" + (string.IsNullOrEmpty(Message) ? "" : "[" + Message + "]"));
                }
            }
            #endregion
        }



        private void btnSysSetting_Click(object sender, EventArgs e)
        {
            string operatorGrant = new OperatorBLL().Load(User.userId).CashierGrant;
            string flags;
            // Settings permission comes from eight grant characters at positions 48 to 55. Grants
            // shorter than 56 characters count as all zeros.
            if (operatorGrant.Length < 56)
            {
                flags = "00000000";
            }
            else
            {
                flags = operatorGrant.Substring(48, 8);
            }

            // Only the masks "00000000" and "00001000" are refused. Any other set character opens
            // the settings dialog.
            if (flags == "00000000" || flags == "00001000")
            {
                MessageHelper.ShowInfo("当前操作员无设置权限。");
                return;
            }

            Share.Log("进入设置界面", true);
            // PosBack is read before and after the modal settings dialog, with empty counted as
            // "0". If it changed, the menu recolours every button while IsEnableBackGround is
            // briefly true, then sets the flag back to false.
            var PosBackOld = string.IsNullOrEmpty(_SysSetting.PosBack) ? "0" : _SysSetting.PosBack;
            new MainMenu.SettingMenuNew().ShowDialog();
            var PosBackNew = string.IsNullOrEmpty(_SysSetting.PosBack) ? "0" : _SysSetting.PosBack;
            if (PosBackOld != PosBackNew)
            {
                _SysSetting.IsEnableBackGround = true;
                SetBackColor(true);
                _SysSetting.IsEnableBackGround = false;
            }
        }

        private void btnLeaveSeat_Click(object sender, EventArgs e)
        {
            Share.Log("进入班中离机", true);
            (new LeaveSeatOnWork()).ShowDialog();
        }

        private void btnSyncData_Click(object sender, EventArgs e)
        {
            Share.Log("功能菜单", "同步数据", true);
            // The two InternetStatic values "-1" and "0" each block sync with their own message.
            // Any other value opens TransHome.
            if (MainMenuForm.InternetStatic == "-1")
            {
                MessageHelper.ShowInfo("当前网络异常，无法同步。");
                return;
            }
            if (MainMenuForm.InternetStatic == "0")
            {
                MessageHelper.ShowInfo("当前数据库服务异常，无法同步。");
                return;
            }
            new Trans.TransHome().ShowDialog();

        }

        private void btnPractice_Click(object sender, EventArgs e)
        {

            // Practice mode reads grant character 27 from the logged-in User.oper, not from a
            // fresh OperatorBLL load. A grant of 27 characters or fewer is refused.
            if (User.oper.CashierGrant.Length <= 27 || User.oper.CashierGrant.Substring(27, 1) == "0")
            {
                MessageHelper.ShowInfo("您没有当前操作的权限。");
                return;
            }
            // Any entry in SheetIdInfo.HoldList blocks practice mode, exit, logout and changing
            // the stock location.
            if (SheetIdInfo.HoldList.Count > 0)
            {
                MessageHelper.ShowInfo("当前有挂单，不能进行练习模式。");
                return;
            }
            // DialogResult is set before the practice flag and the page reload;
            // btnReceiveCash_Click clears the flag first. Both handlers end with
            // ReLoadPracticeModel.
            DialogResult = DialogResult.OK;
            _SysSetting.IsPracticeModel = true;
            retailPageBase.ReLoadPracticeModel();
        }

        private void btnExit_Click(object sender, EventArgs e)
        {
            if (SheetIdInfo.HoldList.Count > 0)
            {
                MessageHelper.ShowInfo("当前有挂单，不能退出。");
                return;
            }
            DialogResult result = MessageHelper.ShowYesNo("确认退出系统?");

            if (result == DialogResult.Yes)
            {
                // Looks for the first open form whose Name is "MainMenuForm" and calls its Exit.
                // If none is open, confirming does nothing.
                List<Form> mainMenuforms = Application.OpenForms.Cast<Form>().Where(x => x.Name.Equals("MainMenuForm")).ToList();
                if (mainMenuforms != null && mainMenuforms.Count() > 0)
                {
                    MainMenuForm main = mainMenuforms[0] as MainMenuForm;
                    if (main != null)
                    {
                        main.Exit();
                    }
                }
            }
        }


        private void btnCancela_Click(object sender, EventArgs e)
        {
            if (SheetIdInfo.HoldList.Count > 0)
            {
                MessageHelper.ShowInfo("当前有挂单，不能切换。");
                return;
            }
            DialogResult result = MessageHelper.ShowYesNo("确认注销吗?");

            if (result == DialogResult.Yes)
            {
                Share.Log("注销成功", true);
                // Logins gets this menu as a constructor argument. A result of OK keeps the
                // application running; any other result exits through MainMenuForm the same way
                // btnExit_Click does.
                Logins log = new Logins(this);
                var r = log.ShowDialog();
                if (r == DialogResult.OK)
                {
                }
                else
                {
                    List<Form> mainMenuforms = Application.OpenForms.Cast<Form>().Where(x => x.Name.Equals("MainMenuForm")).ToList();
                    if (mainMenuforms != null && mainMenuforms.Count() > 0)
                    {
                        MainMenuForm main = mainMenuforms[0] as MainMenuForm;
                        if (main != null)
                        {
                            main.Exit();
                        }
                    }
                }
                // The login dialog is disposed after either outcome.
                log.Dispose();
            }
        }

        private void btnUpdatePw_Click(object sender, EventArgs e)
        {
            // A password change requires MainMenuForm.isInternet to be true.
            if (!MainMenuForm.isInternet)
            {
                MessageHelper.ShowInfo("断网状态下不能修改密码。");
                return;
            }
            new BravoVo.FuctionForm.OperChangePW().ShowDialog();
        }

        private void btnHandInMoney_Click(object sender, EventArgs e)
        {
            string operatorGrant = new OperatorBLL().Load(User.userId).CashierGrant;
            // Copies grant characters from index 16 to the end, so flags[46] is grant character
            // 62. The check applies only when the grant is longer than 62 characters. A grant
            // shorter than 16 characters makes ToCharArray throw.
            char[] flags = operatorGrant.ToCharArray(16, operatorGrant.Length - 16);
            if (flags.Length > 46 && flags[46] != '1')
            {
                MessageHelper.ShowInfo("当前操作员无交款权限");
                return;
            }
            new HandInMoney().ShowDialog();
        }

        private void btnServerLogin_Click(object sender, EventArgs e)
        {
            // Builds "L,<userId>,<password>", encodes it with PosBaseUnit.Encode and appends it as
            // the query of _SysSetting.ServerUrl. explorer.exe then opens the URL.
            StringBuilder sb = new StringBuilder();
            sb.Append("L,");
            sb.Append(User.userId + ",");
            sb.Append(User.passWord);
            var serverUrl = _SysSetting.ServerUrl + "?" + PosBaseUnit.Encode(sb.ToString());
            Process.Start("explorer.exe", serverUrl);
        }

        private void btnDaySettlement_Click(object sender, EventArgs e)
        {
            string operatorGrant = new OperatorBLL().Load(User.userId).CashierGrant;
            // Day settlement needs grant character 31 to be "1". The form receives whether PosBack
            // is "1", the same test that picks the arrow image.
            string daySettlementFlag = operatorGrant.Substring(31, 1);
            if (daySettlementFlag == "1")
            {
                Share.Log("日结", true);
                new MainMenu.DaySettlementForm(_SysSetting.PosBack == "1").ShowDialog();
            }
            else
            {
                MessageHelper.ShowInfo("您没有当前操作的权限。");
            }
        }

        private void btnShiftsSettlement_Click(object sender, EventArgs e)
        {
            string operatorGrant = new OperatorBLL().Load(User.userId).CashierGrant;
            // Shift settlement reads grant character 30, next to the day-settlement flag at 31.
            string shiftsSettlementGrant = operatorGrant.Substring(30, 1);
            if (shiftsSettlementGrant == "1")
            {
                Share.Log("班结", true);
                new MainMenu.ShiftsSettlementForm(_SysSetting.PosBack == "1").ShowDialog();
            }
            else
            {
                MessageHelper.ShowInfo("您没有当前操作的权限。");
            }
        }

        /// <summary>
        /// Handles every key-down, including Alt combinations sent as WM_SYSKEYDOWN. It collects
        /// the controls under tlpMain and keeps buttons of three exact types whose hotKey equals
        /// keyData.ToString(). "Esc" is mapped to "Escape" because Keys.Escape prints that way.
        /// Modifiers are part of keyData, so Shift+F6 prints "F6, Shift" and does not match
        /// btnHandInMoney's "F6".
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            const int WM_KEYDOWN = 0x100;
            const int WM_SYSKEYDOWN = 0x104;

            if ((msg.Msg == WM_KEYDOWN) || (msg.Msg == WM_SYSKEYDOWN))
            {
                List<Control> controlList = new List<Control>();
                PosBaseUnit.getPanControls(this.tlpMain, controlList);

                // GetType() is compared exactly, so subclasses of the three button types are never
                // matched.
                var btns = controlList.Where(b =>
               (b.GetType() == typeof(MainMenuMaxbtn) &&
               ((((b as MainMenuMaxbtn).hotKey == "Esc" ? "Escape" : (b as MainMenuMaxbtn).hotKey))) == keyData.ToString()) ||
               (b.GetType() == typeof(MainMenuMinBtn) &&
               (((b as MainMenuMinBtn).hotKey == "Esc" ? "Escape" : (b as MainMenuMinBtn).hotKey)) == keyData.ToString()) ||
                (b.GetType() == typeof(UserControls.mainMenu.MainMenuSinglebtn) &&
               (((b as UserControls.mainMenu.MainMenuSinglebtn).hotKey == "Esc" ? "Escape" : (b as UserControls.mainMenu.MainMenuSinglebtn).hotKey)) == keyData.ToString()));

                // When several buttons share a hot key, only the first one collected is clicked.
                // The key is still passed to the base handler afterwards.
                if (btns != null && btns.Count() > 0)
                {
                    InvokeOnClick(btns.First(), null);
                }

            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// A log-off event goes through the same held-order check and confirmation as the logout
        /// button.
        /// </summary>
        private void userInfoCtrl_EventLogOff(object sender, EventArgs e)
        {
            btnCancela_Click(this, e);
        }

        #region 有数会员 相关处理
        /// <summary>
        /// Window messages 5000 to 5004 go to YSCommon.YsMessage with their raw parameters, and its
        /// return value becomes the message result. These messages never reach the default
        /// procedure; every other message goes to base.DefWndProc.
        /// </summary>
        protected override void DefWndProc(ref System.Windows.Forms.Message m)
        {
            IntPtr IntWParam = m.WParam;
            IntPtr IntLParam = m.LParam;
            IntPtr IntResult;

            //NOTE:只处理自定义消息
            switch (m.Msg)
            {
                case 5000:
                case 5001:
                case 5002:
                case 5003:
                case 5004:
                    {
                        IntResult = YSCommon.YsMessage(m.Msg, IntWParam, IntLParam);

                        m.Result = IntResult;
                    }
                    break;
                default:
                    {
                        base.DefWndProc(ref m);
                    }
                    break;
            }
        }

        #endregion


        /// <summary>
        /// These four forwarders pass null arguments; the target handlers never read their
        /// arguments.
        /// </summary>
        private void labelCancela_Click(object sender, EventArgs e)
        {
            btnCancela_Click(null, null);
        }

        private void labelExit_Click(object sender, EventArgs e)
        {
            btnExit_Click(null, null);
        }

        private void PCancela_Click(object sender, EventArgs e)
        {
            btnCancela_Click(null, null);
        }

        private void PExit_Click(object sender, EventArgs e)
        {
            btnExit_Click(null, null);
        }

        /// <summary>
        /// The back arrow, its label and the header row all use the hidden btnReceiveCash's handler
        /// to return to cashier.
        /// </summary>
        private void picBack_Click(object sender, EventArgs e)
        {
            btnReceiveCash_Click(btnReceiveCash, null);
        }

        private void btnChangeStock_Click(object sender, EventArgs e)
        {
            if (SheetIdInfo.HoldList.Count > 0)
            {
                MessageHelper.ShowInfo("当前有挂单，不能切换出货仓库。");
                return;
            }
            // When SelectStorage returns OK, the chosen branch id and name become the session's
            // storage. The id is also assigned to Storages on a new SysSettingBaseView before the
            // change is logged.
            var frm= new FuctionForm.SelectStorage();
            var r = frm.ShowDialog();
            if (r==DialogResult.OK)
            {
                User.posStorageId = frm.selectedBranchId;
                User.posStorageName = frm.selectedBranchName;
                var x = new MainMenu.SystemSetting.RetailSet.SysSettingBaseView();
                x.Storages = User.posStorageId;
                Share.Log("切换出货仓库为：[" + User.posStorageId + "]" + User.posStorageName,true);
            }
        }

        private void btnTransferLog_Click(object sender, EventArgs e)
        {
            // Uploading requires MainMenuForm.isInternet. The log line is written after the upload
            // dialog closes, whatever its result.
            if (!MainMenuForm.isInternet)
            {
                MessageHelper.ShowInfo("当前断网状态，无法上传日志。");
                return;
            }
            var frm= new FuctionForm.UploadLocalFile();
            frm.ShowDialog();
            Share.Log("上传日志文件 (UploadLocalFile)", true);
        }
        private void BtnSheetClick(object sender, EventArgs e)
        {
            if (sender != null)
            {
                // IsEnableBackGround is false while a sheet dialog is open and true afterwards,
                // whatever its value was before. An exception from the dialog would skip the
                // reset.
                _SysSetting.IsEnableBackGround = false;
                EnterEvent(sender);
                _SysSetting.IsEnableBackGround = true;
            }
        }

        /// <summary>
        /// Dispatches on the button's Name; a name with no case does nothing. Each case reads one
        /// SheetGrantall character, where "0" refuses. Example: btnPriceAdjust reads SheetGrantall
        /// index 3, which is grant position 36.
        /// </summary>
        private void EnterEvent(object sender=null)
        {
            MainMenuMinBtn EnterBtn = sender as MainMenuMinBtn;
            if (EnterBtn == null)
            {
                return;
            }
            switch (EnterBtn.Name)
            {
                case "btnEnquiryRequest"://要货申请单
                    if (SheetGrantall.Substring(0, 1) == "0")
                    {
                        MessageHelper.ShowInfo("您没有做要货申请单的权限。");
                    }
                    else
                    {
                        new Sheet_EnquiryRequestInfo().ShowDialog();
                        // This runs only if EvtatixCommon.IsUseHQEvtatix is still set once the
                        // enquiry dialog has closed.
                        if (EvtatixCommon.IsUseHQEvtatix)
                        {
                            try
                            {
                                // The flag is cleared before UnInit, so it stays false even if
                                // UnInit or LoginEvtatix throws. Failures are only logged.
                                EvtatixCommon.IsUseHQEvtatix = false;

                                // Uninitialise whichever of the two BLLs matches Retail_OpenYs,
                                // then log in again with LoginEvtatix(true).
                                if (User.Retail_OpenYs)//享钱有数功能
                                {
                                    var i = DorraVik.EvtatixPayBLL_YS.UnInit();
                                }
                                else
                                {
                                    var i = DorraVik.EvtatixPayBLL.UnInit();
                                }
                                EvtatixCommon.LoginEvtatix(true);

                                Share.Log("退出单据切换总部享钱信息到门店享钱信息", true);

                            }
                            catch (Exception ex)
                            {
                                Share.Log("退出单据切换总部享钱信息到门店享钱信息:" + ex.Message, true);
                            }
                        }
                    }
                    break;
                case "btnDeliveryReceiving"://配送收货单
                    if (SheetGrantall.Substring(1, 1) == "0")
                    {
                        MessageHelper.ShowInfo("您没有做配送收货单的权限。");
                    }
                    else
                    {
                        var frm = new Sheet_DeliveryReceivingInfo();
                        // Most sheet forms get leftItemList1.SupportItemBarcodeUnit set to true
                        // before showing. The price adjust, stock adjust, BOM, clear-out, bulk
                        // stocktaking and new item forms are shown without it.
                        frm.leftItemList1.SupportItemBarcodeUnit = true;
                        frm.ShowDialog();
                    }
                    break;
                case "btnDeliveryReturning"://配退
                    if (SheetGrantall.Substring(2, 1) == "0")
                    {
                        MessageHelper.ShowInfo("您没有做配退单的权限。");
                    }
                    else
                    {
                        Sheet_DeliveryReturningInfo frm = new Sheet_DeliveryReturningInfo();
                        frm.leftItemList1.SupportItemBarcodeUnit = true;
                        frm.ShowDialog();
                    }
                    break;
                case "btnPriceAdjust"://调价
                    if (SheetGrantall.Substring(3, 1) == "0")
                    {
                        MessageHelper.ShowInfo("您没有做调价单的权限。");
                    }
                    else
                    {
                        new Sheet_PriceAdjustInfoNew().ShowDialog();
                    }
                    break;
                case "btnTransferOut"://调拨出库
                    if (SheetGrantall.Substring(4, 1) == "0")
                    {
                        MessageHelper.ShowInfo("您没有做调拨出库单的权限。");
                    }
                    else
                    {
                        var frm = new Sheet_TransferOutInfo();
                        frm.leftItemList1.SupportItemBarcodeUnit = true;
                        frm.ShowDialog();
                    }
                    break;
                case "btnTransferIn":
                    if (SheetGrantall.Substring(5, 1) == "0")
                    {
                        MessageHelper.ShowInfo("您没有做调拨入库单的权限。");
                    }
                    else
                    {
                        var frm = new Sheet_TransferInInfo();                        frm.leftItemList1.SupportItemBarcodeUnit = true;
                        frm.ShowDialog();
                    }
                    break;
                case "btnStockAdjust"://报损
                    if (SheetGrantall.Substring(6, 1) == "0")
                    {
                        MessageHelper.ShowInfo("您没有做报损/领用单的权限。");
                    }
                    else
                    {
                        new Sheet_StockAdjustInfo().ShowDialog();
                    }
                    break;
                case "btnStockTaking":
                    if (SheetGrantall.Substring(7, 1) == "0")
                    {
                        MessageHelper.ShowInfo("您没有做盘点录入单的权限。");
                    }
                    else
                    {
                        var frm = new Sheet_SockTakingInfo();
                        frm.leftItemList1.SupportItemBarcodeUnit = true;
                        frm.ShowDialog();
                    }
                    break;
                case "btnBriefStocktaking":
                    // Index 8 is not read by any case. Brief stocktaking uses index 9, and
                    // supplier receiving, supplier returning and BOM use 10, 11 and 12.
                    if (SheetGrantall.Substring(9, 1) == "0")
                    {
                        MessageHelper.ShowInfo("您没有做快速盘点单的权限。");
                    }
                    else
                    {
                        var frm = new Sheet_BriefStocktakingInfo();
                        frm.leftItemList1.SupportItemBarcodeUnit = true;
                        frm.ShowDialog();
                    }
                    break;
                case "btnSupplierDeliveryReceiving":
                    if (SheetGrantall.Substring(10, 1) == "0")
                    {
                        MessageHelper.ShowInfo("您没有做采购收货的权限。");
                    }
                    else
                    {
                        var frm = new Sheet_SupplierDeliveryReceivingInfo();
                        frm.leftItemList1.SupportItemBarcodeUnit = true;
                        frm.ShowDialog();
                    }
                    break;
                case "btnSupplierDeliveryReturning":
                    if (SheetGrantall.Substring(11, 1) == "0")
                    {
                        MessageHelper.ShowInfo("您没有做采购退货的权限。");
                    }
                    else
                    {
                        var frm = new Sheet_SupplierDeliveryReturningInfo();
                        frm.leftItemList1.SupportItemBarcodeUnit = true;
                        frm.ShowDialog();
                    }
                    break;
                case "btnDeliveryReturnRequest":
                    // Return and transfer requests read indexes 25 and 26 with no length check, so
                    // SheetGrantall must have at least 27 characters for these buttons.
                    if (SheetGrantall.Substring(25, 1) == "0")
                    {
                        MessageHelper.ShowInfo("您没有做配退申请的权限。");
                    }
                    else
                    {
                        var frm = new Sheet_DeliveryReturnRequest();
                        frm.leftItemList1.SupportItemBarcodeUnit = true;
                        frm.ShowDialog();
                    }
                    break;
                case "btnTransferRequest":
                    if (SheetGrantall.Substring(26, 1) == "0")
                    {
                        MessageHelper.ShowInfo("您没有做调拨申请的权限。");
                    }
                    else
                    {
                        var frm = new Sheet_TransferRequest();
                        frm.leftItemList1.SupportItemBarcodeUnit = true;
                        frm.ShowDialog();
                    }
                    break;
                case "btnBOM":
                    if (SheetGrantall.Substring(12, 1) == "0")
                    {
                        MessageHelper.ShowInfo("您没有做加工的权限。");
                    }
                    else
                    {
                        new SheetNoItemBOM().ShowDialog();
                    }
                    break;
                case "btnClearOutStocktaking":
                    bool clearOutStocktakingFlag = false;
                    // A SheetGrantall of 32 characters or fewer leaves the flag false, so the form
                    // opens. Only an explicit "0" at index 32 refuses.
                    if (SheetGrantall.Length <= 32)
                    {
                        clearOutStocktakingFlag = false;
                    }
                    else
                    {
                        clearOutStocktakingFlag = SheetGrantall.Substring(32, 1) == "0";
                    }
                    if (clearOutStocktakingFlag)
                    {
                        MessageHelper.ShowInfo("您没有做出清盘点的权限。");
                    }
                    else
                    {
                        new Sheet_ClearOutStocktakingInfo().ShowDialog();
                    }
                    break;
                case "btnSalesTicket":


                    // The index is 36 under VersionType "E" and 35 otherwise. A SheetGrantall too
                    // short to hold it skips the check; for example, length 35 outside "E" passes.
                    // HideSalesPriceFlag "1" still blocks afterwards.
                    var _SheetGrantall = SheetGrantall.Length;
                    var _SalesTicketIndex = 36;
                    if (_SysSetting.VersionType != "E")
                        _SalesTicketIndex--;
                    if (_SheetGrantall > _SalesTicketIndex && SheetGrantall.Substring(_SalesTicketIndex, 1) == "0")
                    {
                        MessageHelper.ShowInfo("您没有做批发销售单的权限。");
                    }
                    else
                    {
                        if (User.oper.HideSalesPriceFlag == "1")
                        {
                            MessageHelper.ShowInfo("当前操作员没有批发价权限。");
                            return;
                        }
                        var frm = new Sheet_SalesTicketInfo();
                        frm.leftItemList1.SupportItemBarcodeUnit = true;
                        frm.ShowDialog();
                    }
                    break;
                case "btnSZ":
                    {
                        // The index is 39 and moves up to 40 under "E", the opposite direction
                        // from the sales-ticket adjustment. A grant too short for the index skips
                        // the check.
                        var _SheetGrantall39 = SheetGrantall.Length;
                        var _SalesTicketIndex39 = 39;
                        if (_SysSetting.VersionType == "E")
                            _SalesTicketIndex39++;
                        if (_SheetGrantall39 > _SalesTicketIndex39 && SheetGrantall.Substring(_SalesTicketIndex39, 1) == "0")
                        {
                            MessageHelper.ShowInfo("您没有做散装商品盘点的权限。");
                        }
                        else
                        {
                            // The branch property comes from BranchBLL for User.posBranchId.
                            // "78".Contains accepts "7", "8" and "78"; other values are refused.
                            var branchProperty = new BranchBLL().Load(User.posBranchId).Property;
                            if (!"78".Contains(branchProperty))
                            {
                                MessageHelper.ShowInfo("只有加盟店或直营店才允许做散装商品盘点。");
                                return;
                            }
                            new Sheet_BulkItemStocktaking().ShowDialog();
                        }
                    }
                    break;
                case "btnNewItemApply":
                    var _SheetGrantall11 = SheetGrantall.Length;
                    // The index is 43, or 44 under "E". After that, User.posBranchProperty must be
                    // "6", "7" or "8", a wider set than the bulk stocktaking check, and it is read
                    // from User directly.
                    var _SalesTicketIndex11 = 43;
                    if (_SysSetting.VersionType == "E")
                        _SalesTicketIndex11++;
                    if (_SheetGrantall11 > _SalesTicketIndex11 && SheetGrantall.Substring(_SalesTicketIndex11, 1) == "0")
                    {
                        MessageHelper.ShowInfo("您没有做新品申请的权限。");
                    }
                    else
                    {
                        if (!Equals(User.posBranchProperty, "6") && !Equals(User.posBranchProperty, "8") && !Equals(User.posBranchProperty, "7"))
                        {
                            MessageHelper.ShowInfo("当前机构不属于直营店、加盟店、加盟商，无法做新品申请功能。");
                        }
                        else {
                            var frm = new Sheet_NewItemApply();
                            frm.ShowDialog();
                        }
                    }
                    break;
            }
        }

    }

}
