/*
 * Edits the 享钱 payment settings that BufferList stores. On load the form fills its fields from
 * BufferList; when User.Retail_OpenYs is set, it first overwrites the brand code, key and store
 * code settings with retail values and locks those boxes. Saving runs in order: the brand code is
 * validated and, if a key is given, checked through MidKeyCheck under the newly entered proxy. It
 * then validates the port and store code, logs old against new, writes nine settings locally and
 * uploads them outside YS mode. Finally it raises CloseFather and shows a login dialog that either
 * refreshes or exits the main menu. Esc, Enter and F1 are handled in ProcessCmdKey.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BravoVo.UserControls.TextBox;
using DorraVik;
using BravoVo.App_Code;
using BravoVo.MainMenu;
using ElleRio;
using ElleRio.BaseInfo;
using CybeLix.Client;
using Quanerel.Core;
using PelroTor;
namespace BravoVo.MenuSetting.SystemSetting
{
    public partial class NewEvtatixSetInfo : Form
    {
        SysSettingBLL sysSettingBLL = new SysSettingBLL();

        public NewEvtatixSetInfo()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Raised by btnExit_Click; the form never calls Close itself, so the subscriber must close
        /// or hide it.
        /// </summary>
        public event SettingMenuNew.ChildClose CloseFather;

        /// <summary>
        /// With no subscriber attached, Esc, the exit button and the end of a successful save do
        /// nothing visible here.
        /// </summary>
        private void btnExit_Click(object sender, EventArgs e)
        {
            if (CloseFather != null)
            {
                this.CloseFather();
            }
        }

        #region 初始化界面 :void AlipaySetting_Load(object sender, EventArgs e)

        /// <summary>
        /// Order matters: in YS mode the settings are overwritten before they are read back below,
        /// so the text boxes show the retail values rather than the older 享钱 ones.
        /// </summary>
        private void AlipaySetting_Load(object sender, EventArgs e)
        {
            btnSave.Enabled = true;

            // Keys "0", "1" and "2" are the stored EvtatixDefaultType values, and load selects by
            // them. If a stored value is empty, the first entry stays selected.
            List<KeyValuePair<string,string>> cbxList=new List<KeyValuePair<string, string>>();
            cbxList.Add(new KeyValuePair<string, string>("0", "显示全部"));
            cbxList.Add(new KeyValuePair<string, string>("1", "显示条码"));
            cbxList.Add(new KeyValuePair<string, string>("2", "显示二维码"));
            // ValueMember is "Key", so SelectedValue yields the strings "0", "1" or "2", which is
            // the form btnSave_Click persists and this load later matches against.
            cbxEvtatixDefaultType.ValueMember = "Key";
            cbxEvtatixDefaultType.DisplayMember = "Value";
            cbxEvtatixDefaultType.DataSource = cbxList;

            // The three boxes are disabled because their values are forced from retail settings
            // and User.posBranchId on every load; the return password box stays editable in this
            // mode.
            if (User.Retail_OpenYs)
            {
                txtEvtatixCustID.Enabled = false;
                txtEvtatixCustKey.Enabled = false;
                txtEvtatixBranchId.Enabled = false;
                lblCustNoDesc.Text = "【后台零售设置】有数品牌编码";
                lblCustKeyDesc.Text = "【后台零售设置】有数商户秘钥";
                lblReturnPasswordDesc.Text = "有数享钱平台退款密码";
                lblBranchNoDesc.Text = "有数享钱平台绑定的第三方门店编码";
                string br1 = BufferList.GetSysSettingById("Retail_YS_BrandNo").Value;
                string br2 = BufferList.GetSysSettingById("Retail_YS_CustKey").Value;
                BufferList.UpdateSessting("EvtatixCustID", br1, true, "", "", "", false);
                BufferList.UpdateSessting("EvtatixCustKey", br2, true, "", "", "", false);
                BufferList.UpdateSessting("EvtatixBranchId", User.posBranchId, true, "", "", "", false);
            }
            
            txtEvtatixCustID.Text = BufferList.GetSysSettingById("EvtatixCustID").Value;
            txtEvtatixCustKey.Text = BufferList.GetSysSettingById("EvtatixCustKey").Value;
            txtEvtatixReturnKey.Text = BufferList.GetSysSettingById("EvtatixKey").Value;
            txtEvtatixBranchId.Text = BufferList.GetSysSettingById("EvtatixBranchId").Value;
            txtEvtatixProxyIP.Text = BufferList.GetSysSettingById("EvtatixProxyIP").Value;
            txtEvtatixProxyPort.Text = BufferList.GetSysSettingById("EvtatixProxyPort").Value;
            string evtatixDefaultType = BufferList.GetSysSettingById("EvtatixDefaultType").Value;
            if (!string.IsNullOrWhiteSpace(evtatixDefaultType))
            {
                cbxEvtatixDefaultType.SelectedValue = evtatixDefaultType;
            }
            string evtatixShowUnCheap = BufferList.GetSysSettingById("EvtatixShowUnCheap").Value;
            // An empty stored value keeps the designer default 否; any non-empty value other than
            // "1", such as "0" or "Y", also selects 否.
            if (!string.IsNullOrWhiteSpace(evtatixShowUnCheap))
            {
                if (evtatixShowUnCheap=="1")
                {
                    rdoShowUnCheapY.Checked = true;
                }
                else
                {
                    rdoShowUnCheapN.Checked = true;
                }
            }
            string evtatixTakeOut = BufferList.GetSysSettingById("EvtatixTakeOut").Value;
            // Same rule as the show-unCheap flag: only "1" selects 是, empty keeps the designer
            // default 否.
            if (!string.IsNullOrWhiteSpace(evtatixTakeOut))
            {
                if (evtatixTakeOut == "1")
                {
                    this.chEVTATIXTakeOutY.Checked = true;
                }
                else
                {
                    this.chEVTATIXTakeOutN.Checked = true;
                }
            }
        }
        #endregion

        #region  点击保存按钮 ：void btnSave_Click(object sender, EventArgs e)

        /// <summary>
        /// Also reached from the Enter key in ProcessCmdKey, from textBox2_KeyDown and from the
        /// hidden enterCon1 button, so sender and e may be null.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            int portCheckint = 0;
            string tempCustId = txtEvtatixCustID.Text.Trim();
            string tempCustKey = txtEvtatixCustKey.Text.Trim();
            string tempProxyPort = txtEvtatixProxyPort.Text.Trim();
            string tempBranchId = txtEvtatixBranchId.Text.Trim();
            string tempProxyIP = txtEvtatixProxyIP.Text.Trim();
            string tempReturnKey = txtEvtatixReturnKey.Text.Trim();
            string EvtatixDefaultType = BaseUtil.VarToStr(cbxEvtatixDefaultType.SelectedValue);
            string EvtatixShowUnCheap = rdoShowUnCheapY.Checked ? "1" : "0";
            string evtatixTakeOut = this.chEVTATIXTakeOutY.Checked ? "1" : "0";

            // An empty brand code skips both the numeric check and key verification entirely; the
            // key is then saved unverified.
            if (!string.IsNullOrEmpty(tempCustId))
            {
                // Uses int.TryParse rules on the trimmed text: "123" and "-5" pass, while "12a" or
                // anything above 2147483647 is rejected.
                if (!int.TryParse(tempCustId, out portCheckint))
                {
                    MessageHelper.ShowInfo("品牌编码只能为数字");
                    return;
                }

                if (!string.IsNullOrEmpty(tempCustKey))
                {
                    try
                    {
                        string oldProxyIp = BufferList.GetSysSettingById("EvtatixProxyIP").Value;
                        string oldProxyPort = BufferList.GetSysSettingById("EvtatixProxyPort").Value;
                        // The new proxy is applied before verification so MidKeyCheck talks
                        // through it; it is only set when IP or port differ from the stored
                        // values.
                        if (!tempProxyIP.Equals(oldProxyIp) || !tempProxyPort.Equals(oldProxyPort))
                        {
                            if (!User.Retail_OpenYs)
                            {
                                EvtatixPayBLL.setProxy(tempProxyIP, tempProxyPort.VarToInt());
                            }else
                            {
                                EvtatixPayBLL_YS.setProxy(tempProxyIP, tempProxyPort.VarToInt());
                            }
                           
                        }
                        // A result of 0 means verification passed; any other value, positive or
                        // negative, is treated as failure.
                        int passingRate = 1;
                        if (User.Retail_OpenYs)
                        {
                            // The YS check additionally sends _SysSetting.EvtatixProductType and a
                            // fixed version string.
                            passingRate = DorraVik.EvtatixPayBLL_YS.MidKeyCheck(tempCustId, tempCustKey, _SysSetting.EvtatixProductType, "V21.39.9.20230228");
                        }
                        else
                        {
                            passingRate = DorraVik.EvtatixPayBLL.MidKeyCheck(tempCustId, tempCustKey);
                        }
                        if (passingRate != 0)    //验证失败
                        {
                            // On failure the previous stored proxy is reapplied, so a rejected
                            // save leaves the connection as it was; only the non-YS path also
                            // clears the key box.
                            if (!User.Retail_OpenYs)
                            {
                                EvtatixPayBLL.setProxy(oldProxyIp, oldProxyPort.VarToInt());
                                txtEvtatixCustKey.Text = string.Empty;
                            }else
                            {
                                EvtatixPayBLL_YS.setProxy(oldProxyIp, oldProxyPort.VarToInt());
                            }
                           
                            MessageHelper.ShowInfo("享钱密钥验证失败");
                            return;
                        }
                    }
                    catch (Exception ex)
                    {
                        // An exception here is only logged: the save continues with the unverified
                        // key, and the proxy set above is not restored on this path.
                        Share.Log("享钱密钥验证失败错误" + ex.Message, true);
                    }
                    
                }
            }

            // A blank port is read as "0" and passes; any non-empty value must parse as an int,
            // and the range is not checked, so "70000" is accepted.
            if (!int.TryParse(tempProxyPort == "" ? "0" : tempProxyPort, out portCheckint))
            {
                MessageHelper.ShowInfo("代理端口只能为数字");
            }
            else if (string.IsNullOrEmpty(tempBranchId))
            {
                // The store code is required in every mode, including YS mode where load fills it
                // from User.posBranchId.
                MessageHelper.ShowInfo("请输入门店编码");
            }
            else
            {
                try
                {
                    // The old values are read before the local overwrite below, so the log records
                    // previous against new brand code and store code.
                    string oldcustId = BaseUtil.VarToStr(BufferList.GetSysSettingById("EvtatixCustID").Value).Trim();
                    string oldBranchId = BaseUtil.VarToStr(BufferList.GetSysSettingById("EvtatixBranchId").Value).Trim();
                    //记录日志
                    UserLogBll log_bll = new UserLogBll();
                    // Logging failures are swallowed on purpose of continuing; the settings are
                    // still saved.
                    log_bll.InsertUpdateEvtatixLog(RetailFun.UpdateEvtatix.ToString(), User.oper.Id, _SysSetting.DutyTime, oldcustId, tempCustId, oldBranchId, tempBranchId);
                }
                catch (Exception)
                { }

                //保存到本地
                BufferList.UpdateSessting("EvtatixCustID", tempCustId, true, "", "", "", false);
                // Local settings are written before the server upload, so a failed upload still
                // leaves the new values saved locally.
                BufferList.UpdateSessting("EvtatixCustKey", tempCustKey, true, "", "", "", false);
                BufferList.UpdateSessting("EvtatixKey", tempReturnKey, true, "", "", "", false);
                BufferList.UpdateSessting("EvtatixBranchId", tempBranchId, true, "", "", "", false);
                BufferList.UpdateSessting("EvtatixProxyIP", tempProxyIP, true, "", "", "", false);
                BufferList.UpdateSessting("EvtatixProxyPort", tempProxyPort, true, "", "", "", false);
                BufferList.UpdateSessting("EvtatixDefaultType", EvtatixDefaultType, true, "", "", "", false);
                BufferList.UpdateSessting("EvtatixShowUnCheap", EvtatixShowUnCheap, true, "", "", "", false);
                BufferList.UpdateSessting("EvtatixTakeOut", evtatixTakeOut, true, "", "", "", false);

                //保存到服务端
                if (!User.Retail_OpenYs)//正常模式
                {
                    // YS mode skips the upload; the settings are then kept only locally.
                    try
                    {
                        ClientApi api = new ClientApi();

                        EvtatixBranchSetEntity model = new EvtatixBranchSetEntity();
                        // BranchId is the POS branch, while EvtatixBranchId is the store code typed on
                        // this screen.
                        model.BranchId = User.posBranchId;
                        model.EvtatixCustID = tempCustId;
                        model.EvtatixCustKey = tempCustKey;
                        model.EvtatixReturnKey = tempReturnKey;
                        model.EvtatixBranchId = tempBranchId;
                        model.EvtatixProxyIP = tempProxyIP;
                        model.EvtatixProxyPort = tempProxyPort;
                        model.EvtatixDefaultType = EvtatixDefaultType;
                        model.EvtatixShowUnCheap = EvtatixShowUnCheap;
                        model.POSId = User.posId;
                        model.EvtatixTakeOut = evtatixTakeOut;
                        if (!string.IsNullOrEmpty(model.EvtatixBranchId))
                            api.UpLoadEvtatixBranchSet(model);
                    }
                    catch (Exception ex)
                    {
                        // The error record lists the saved fields except the key and the return
                        // password.
                        DorraVik.InterfaceLog.AddEventRec("上传享钱设置出错", "BranchId:" + User.posBranchId
                            + " EvtatixCustID:" + tempCustId + ",EvtatixBranchId:" + tempBranchId
                            + " EvtatixProxyIP:" + tempProxyIP + ",EvtatixProxyPort:" + tempProxyPort + ",EvtatixDefaultType:" + EvtatixDefaultType
                            + " EvtatixShowUnCheap:" + EvtatixShowUnCheap + " ,msg:" + ex.Message, true, "享钱设置");
                    }
                }

                // This static flag takes effect at once, unlike the other settings, which the
                // message says need a restart.
                MainMenuForm.EvtatixTakeOut = chEVTATIXTakeOutY.Checked;
                MessageHelper.ShowInfo("享钱支付设置成功，注意：重启前台系统后生效");
                Share.Log("享钱支付设置成功", true);
                // CloseFather is raised before the login dialog opens, so the parent can dismiss
                // this form first.
                btnExit_Click(null, null);
                try
                {
                    Share.Log("注销成功", true);
                    // The login dialog is modal and receives this form; its result decides whether
                    // the main menu refreshes or exits.
                    Logins login = new Logins(this);
                    DialogResult dr = login.ShowDialog();
                    // The main menu is located after the dialog closes, by the form name
                    // "MainMenuForm"; the as-cast leaves mainMenu null if that form is another
                    // type.
                    List<Form> mainMenuForms = Application.OpenForms.Cast<Form>().Where(x => x.Name.Equals("MainMenuForm")).ToList();
                    if (dr == System.Windows.Forms.DialogResult.OK)
                    {
                        if (mainMenuForms != null && mainMenuForms.Count() > 0)
                        {
                            var mainMenu = mainMenuForms[0] as MenuSetting.MainMenuForm;
                            if (mainMenu != null)
                            {
                                mainMenu.RefreshForm();
                            }
                        }
                    }
                    else
                    {
                        if (mainMenuForms != null && mainMenuForms.Count() > 0)
                        {
                            var mainMenu = mainMenuForms[0] as MenuSetting.MainMenuForm;
                            if (mainMenu != null)
                            {
                                mainMenu.Exit();
                            }
                        }
                    }

                    // Only reached when nothing above threw; the catch below shows the message
                    // instead.
                    login.Dispose();
                }
                catch (Exception ex_logout)
                {
                    // Any failure during re-login asks the user to restart manually, appending the
                    // exception text.
                    MessageHelper.ShowInfo("请手动重启系统" + ex_logout.Message);
                }
            }
        }
        #endregion

        #region 文本框回车键事件:private void textBox1_KeyDown(object sender, KeyEventArgs e) {
        /// <summary>
        /// Wired to the brand code and key boxes: Enter moves focus to the return password box and
        /// selects its text.
        /// </summary>
        private void textBox1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                txtEvtatixReturnKey.FocusAndSelectAll();
            }
        }
        #endregion

        #region 文本框回车键事件:private void textBox2_KeyDown(object sender, KeyEventArgs e)
        /// <summary>
        /// Wired to the return password box: Enter there starts a save.
        /// </summary>
        private void textBox2_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                btnSave_Click(null, null);
            }
        }
        #endregion

        /// <summary>
        /// Only key-down and system-key-down messages are inspected; after handling, the key still
        /// goes to the base class and its result is returned, except when F1 is refused, which
        /// returns true.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            const int WM_KEYDOWN = 0x100;
            const int WM_SYSKEYDOWN = 0x104;

            if ((msg.Msg == WM_KEYDOWN) || (msg.Msg == WM_SYSKEYDOWN))
            {
                switch (keyData)
                {
                    case Keys.Escape: //ESC
                        btnExit_Click(null, null);
                        break;
                    case Keys.F1: //支付宝激活设置
                        //判断用户是否有修改权限
                        {
                            // CashierGrant is read fresh for the current user on every F1 press.
                            string cash_grant = new OperatorBLL().Load(User.userId).CashierGrant;
                            string strGrant;

                            // A grant string shorter than 56 characters is treated as eight zeros,
                            // which always refuses. Otherwise characters 48 to 55 form the block,
                            // and its fifth character (index 52 overall) must not be "0"; for
                            // example, a 60-character string with '1' at index 52 is allowed.
                            if (cash_grant.Length < 56)
                                strGrant = "00000000";
                            else
                                strGrant = cash_grant.Substring(48, 8);

                            if (strGrant.Substring(4, 1) == "0")
                            {
                                MessageHelper.ShowInfo("您没有修改支付宝激活的权限。"); return true;
                            }
                        }
                        // Opened modally; this form waits until the Alipay settings dialog closes.
                        NewAlipaySetting frm = new NewAlipaySetting();
                        frm.ShowDialog();
                        break;
                    case Keys.Return: //确认保存
                        btnSave_Click(null, null);
                        break;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
