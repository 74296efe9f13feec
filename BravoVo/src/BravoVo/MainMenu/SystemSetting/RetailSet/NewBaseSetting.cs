/*
 * Shows and saves the POS base settings. The constructor reads the branch table once. Load then
 * fills the controls from that table, from BufferList settings and from User, and keeps the loaded
 * values in SysSettingBaseView. btnSave_Click compares the current selections with those values to
 * decide whether to call the server, reset transfer data or restart the app. The branch change
 * handler is attached only at the end of Load, so filling the combo boxes does not trigger it.
 * ProcessCmdKey routes shortcut keys to the button handlers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Forms;
using CybeLix.Client;
using DorraVik;
using MiraRen;
using JalnoVo;
using BravoVo.Setting;
using Quanerel.Core;
using VelleVel;
using BravoVo.FuctionForm;
using BravoVo.App_Code;
using BravoVo.MenuSetting;

using ElleRio.Api;
using System.Net.NetworkInformation;
using PelroTor;

namespace BravoVo.MainMenu.SystemSetting.RetailSet
{
    /// <summary>
    /// 系统基础设置
    /// </summary>

    public partial class NewBaseSetting : Form
    {
        /// <summary>
        /// Holds the branch last picked in the SelectLocalBranch dialog; while it is empty the
        /// dialog opens on User.posBranchId instead.
        /// </summary>
        public string branchId;//记录选择机构值

        /// <summary>
        /// Raised by btnExit_Click; nothing happens on exit when no handler is attached.
        /// </summary>
        public event SettingMenuNew.ChildClose CloseFather;

        /// <summary>
        /// Snapshot of the values as loaded (Branch, Storages, PosId and flags); btnSave_Click
        /// compares against Branch, Storages and PosId to detect changes.
        /// </summary>
        private SysSettingBaseView SysSettingBaseView = new SysSettingBaseView();
        /// <summary>
        /// In-memory branch rows that both Load and cbBranchId_SelectedValueChanged query; rows
        /// with Property "9" are listed as storages under the branch named in their ParentId.
        /// </summary>
        System.Data.DataTable dtBranch = new System.Data.DataTable();
        public NewBaseSetting()
        {
            InitializeComponent();
            // Only rows with POSFlag not '0' and UseFlag '1' are loaded, ordered by Id, so the
            // combo lists follow Id order.
            dtBranch = new DorraVik.BranchBLL().GetList(" and POSFlag<>'0'  and UseFlag='1'  order  by Id   ");
        }
        private void BaseSetting_Load(object sender, EventArgs e)
        {
            // The version test ignores case, so a value such as "yun..." also switches the label
            // text.
            if (BravoVo.App_Code.BufferList.GetSysSettingById("System_MultiVersion_Ident").Value.StartsWith("YUN", StringComparison.CurrentCultureIgnoreCase))
            {
                label14.Text = "云蛙地址";
            }

            // A failure reading the address only shows a message; the rest of the form still
            // loads.
            try
            {
                txtDomainName.Text = BravoVo.App_Code._SysSetting.WcfAddress;
            }
            catch (Exception)
            {
                MessageHelper.ShowInfo("获取WCF端点服务地址出错。");
            }

            DataTable dtTemp = new System.Data.DataTable();
            // Property "9" rows are storages and are kept out of the branch list.
            var query = from a in dtBranch.AsEnumerable()
                        where a["Property"].ToString() != "9"//不查询核算单位类型
                        select a;
            // CopyToDataTable throws on an empty sequence, hence the guard; with no matches dtTemp
            // stays an empty table and the branch list is empty.
            if (query.Count() > 0)
            {
                dtTemp = query.CopyToDataTable();
            }


            var list = new List<System.Collections.Generic.KeyValuePair<string, string>>();
            for (int i = 0; i < dtTemp.Rows.Count; i++)
            {
                string Id = dtTemp.Rows[i]["Id"].ToString();
                // The key is the bare Id and the text is "[Id]Name", so Id 001 named Store shows
                // as "[001]Store".
                string Name = "[" + Id + "]" + dtTemp.Rows[i]["Name"].ToString();
                list.Add(new KeyValuePair<string, string>(Id, Name));
            }
            cbBranchId.DataSource = list;
            SysSettingBaseView.Branch = User.posBranchId;
            // The selection is reset first and only set to the current branch when
            // User.posBranchId is non-empty.
            cbBranchId.SelectedValue = -1;
            if (!string.IsNullOrEmpty(User.posBranchId))
            {
                cbBranchId.SelectedValue = User.posBranchId;
            }
            // If storageQuery finds nothing, dtTemp keeps its columns with no rows, so only the store
            // itself is listed.
            dtTemp.Clear();
            // Selects the storages whose ParentId is the current branch.
            var storageQuery = from a in dtBranch.AsEnumerable()
                         where a["Property"].ToString() == "9" & a["ParentId"].ToString() == User.posBranchId
                         select a;
            if (storageQuery.Count() > 0)
            {
                dtTemp = storageQuery.CopyToDataTable();
            }
            var storageList = new List<System.Collections.Generic.KeyValuePair<string, string>>();
            //默认加自己
            Branch branch = new BranchBLL().Load(User.posBranchId);
            // The branch itself is always the first entry, so the storage list is never empty even
            // when the branch has no storage rows.
            storageList.Add(new KeyValuePair<string, string>(branch.Id, "[" + branch.Id + "]" + branch.Name));
            for (int i = 0; i < dtTemp.Rows.Count; i++)
            {
                string Id = dtTemp.Rows[i]["Id"].ToString();
                string Name = "[" + Id + "]" + dtTemp.Rows[i]["Name"].ToString();
                storageList.Add(new KeyValuePair<string, string>(Id, Name));
            }

            cbPosStorage.DataSource = storageList;
            // The loaded storage id is recorded before the selection is set; a later mismatch in
            // btnSave_Click forces a restart.
            SysSettingBaseView.Storages = User.posStorageId;
            cbPosStorage.SelectedValue = -1;
            if (!string.IsNullOrEmpty(User.posStorageId))
            {
                cbPosStorage.SelectedValue = User.posStorageId;
            }

            // Touch mode, cancel hot key and auto start read "0" as on, while the other flags read
            // "1" as on; btnSave_Click writes each back with the same encoding.
            SysSettingBaseView.ISEnabledTouch = BravoVo.App_Code.BufferList.GetSysSettingById("Pos_ISEnabledTouch").Value == "0" ? true : false;
            chBIsEnabledTouch.Checked = SysSettingBaseView.ISEnabledTouch;

            SysSettingBaseView.ISCancelHotKey = BravoVo.App_Code.BufferList.GetSysSettingById("HotKeyFlag").Value == "0" ? true : false;
            chCancelHotKey.Checked = SysSettingBaseView.ISCancelHotKey;

            SysSettingBaseView.OffTheNetSale = BravoVo.App_Code.BufferList.GetSysSettingById("OffTheNetSale").Value == "1" ? true : false;
            chOffTheNetSale.Checked = SysSettingBaseView.OffTheNetSale;

            SysSettingBaseView.ISEnabledSignal = BravoVo.App_Code.BufferList.GetSysSettingById("Pos_ISEnabledSignal").Value == "1" ? true : false;
            chBIsEnabledSignal.Checked = SysSettingBaseView.ISEnabledSignal;

            chkShutDown.Checked = BravoVo.App_Code.BufferList.GetSysSettingById("Pos_shutdown").Value == "1" ? true : false;
            chkPosAutoStart.Checked = BravoVo.App_Code.BufferList.GetSysSettingById("System_PosAutoStart").Value == "0" ? true : false;

            string IsFullNumShow = BravoVo.App_Code.BufferList.GetSysSettingById("IsShowFullBoardNum").Value;
            // The box is checked when the setting is empty or "1"; only a non-empty other value,
            // such as "0", unchecks it.
            SysSettingBaseView.IsFullNumShow =
                (!string.IsNullOrEmpty(IsFullNumShow) && IsFullNumShow != "1")
                ? false : true;

            cbFullNumShow.Checked = SysSettingBaseView.IsFullNumShow;

            // One assignment fills both the text box and the snapshot that btnSave_Click later
            // compares against.
            txtPosId.Text = SysSettingBaseView.PosId = User.posId;


            // Keys are minutes, with "0" meaning none, for example "180" shows as 3 hours; the key
            // later becomes MainMenuForm.ExitTime.
            List<KeyValuePair<string, string>> listExitTime = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>>();
            listExitTime.Add(new KeyValuePair<string, string>("0", "无"));
            listExitTime.Add(new KeyValuePair<string, string>("15", "15分钟"));
            listExitTime.Add(new KeyValuePair<string, string>("30", "30分钟"));
            listExitTime.Add(new KeyValuePair<string, string>("60", "1个小时"));
            listExitTime.Add(new KeyValuePair<string, string>("180", "3个小时"));
            cbExitTime.ValueMember = "Key";
            cbExitTime.DisplayMember = "Value";
            cbExitTime.DataSource = listExitTime;
            // Defaults to "0" and is overridden only by a non-empty stored ExitTime.
            cbExitTime.SelectedValue = "0";
            string sessionValue2 = BravoVo.App_Code.BufferList.GetSysSettingById("ExitTime").Value;
            if (!string.IsNullOrEmpty(sessionValue2))
            {
                cbExitTime.SelectedValue = sessionValue2;
            }

            SysSettingBaseView.UseSpeech = BravoVo.App_Code.BufferList.GetSysSettingById("Is_Open_Voice_Flag").Value == "1" ? true : false;
            chUseSpeech.Checked = SysSettingBaseView.UseSpeech;
            // Attached last so that setting cbBranchId during Load does not clear txtPosId or
            // query the server.
            cbBranchId.SelectedValueChanged += cbBranchId_SelectedValueChanged;
        }

        /// <summary>
        /// POS机切换仓库 更新POSId 
        /// </summary>
        private void cbBranchId_SelectedValueChanged(object sender, EventArgs e)
        {
            // Rebuilds the storage list for the newly selected branch, the same way Load does for
            // the current branch.
            DataTable dtTemp = new System.Data.DataTable();
            var storageQuery = from a in dtBranch.AsEnumerable()
                         where a["Property"].ToString() == "9" & a["ParentId"].ToString() == BaseUtil.VarToStr(cbBranchId.SelectedValue)
                         select a;
            if (storageQuery.Count() > 0)
            {
                dtTemp = storageQuery.CopyToDataTable();
            }
            var storageList = new List<System.Collections.Generic.KeyValuePair<string, string>>();
            //默认加自己
            Branch branch = new BranchBLL().Load(BaseUtil.VarToStr(cbBranchId.SelectedValue));
            storageList.Add(new KeyValuePair<string, string>(branch.Id, "[" + branch.Id + "]" + branch.Name));

            for (int i = 0; i < dtTemp.Rows.Count; i++)
            {
                storageList.Add(new KeyValuePair<string, string>(dtTemp.Rows[i]["Id"].ToString(), "[" + dtTemp.Rows[i].Field<string>("Id") + "]" + dtTemp.Rows[i].Field<string>("Name")));
            }

            // Replacing the data source drops the previous storage choice.
            cbPosStorage.DataSource = storageList;

            //POS机切换仓库 更新POSId 
            string localBranchIdStr = BaseUtil.VarToStr(cbBranchId.SelectedValue);

            string macAddressStr = _SysSetting.GetMacAddressStr;

            // Cleared first, so the POS id stays empty when offline or when the server call fails.
            txtPosId.Text = string.Empty;
            if (MainMenuForm.isInternet)
            {
                try
                {
                    CybeLix.Client.ClientApi service = new CybeLix.Client.ClientApi();
                    string posid = service.SearchPos(localBranchIdStr, macAddressStr);
                    // An id longer than two characters is dropped, matching txtPosId's MaxLength
                    // of 2; "12" is kept, "123" becomes empty.
                    txtPosId.Text = (posid != null && posid.Length > 2) ? "" : posid;
                }
                catch (Exception)
                {
                    MessageHelper.ShowInfo("从服务器获取POS机号异常");
                }
            }
        }

        /// <summary>
        /// 点击【保存】按键
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            // Saving needs MainMenuForm.isInternetOld, while the branch change handler tests
            // MainMenuForm.isInternet.
            if (!BravoVo.MenuSetting.MainMenuForm.isInternetOld)
            {
                //当前断网状态不能保存信息
                MessageHelper.ShowInfo("断网状态不能保存配置信息");
                return;
            }
            // Validation runs before anything is written, so a failed check leaves every setting
            // untouched.
            if (!ValidateOnSaveBefore())
            {
                return;
            }

            //当前存在挂单不能切换仓库
            if (BaseUtil.VarToStr(cbPosStorage.SelectedValue) != SysSettingBaseView.Storages)
            {
                // A storage change is refused while HoldList has entries; keeping the same storage
                // skips this check.
                if (App_Code.SheetIdInfo.HoldList.Count > 0)
                {
                    MessageHelper.ShowInfo("当前有挂单，不能切换仓库。");
                    return;
                }
            }


            // These flags are written before the server call below, so they stay saved even when
            // that call reports an error and the method returns.
            BufferList.UpdateSessting("Pos_ISEnabledTouch", chBIsEnabledTouch.Checked ? "0" : "1", true, "", "", "", true);
            BufferList.UpdateSessting("HotKeyFlag", chCancelHotKey.Checked ? "0" : "1", true, "", "", "", true);
            BufferList.UpdateSessting("Pos_ISEnabledSignal", chBIsEnabledSignal.Checked ? "1" : "0", true, "", "", "", true);
            BufferList.UpdateSessting("OffTheNetSale", chOffTheNetSale.Checked ? "1" : "0", true, "", "", "", true);
            BufferList.UpdateSessting("Is_Open_Voice_Flag", chUseSpeech.Checked ? "1" : "0", true, "", "", "", true);
            BufferList.UpdateSessting("Pos_shutdown", chkShutDown.Checked ? "1" : "0", true, "", "", "", true);
            BufferList.UpdateSessting("System_PosAutoStart", chkPosAutoStart.Checked ? "0" : "1", true, "", "", "", true);
            // Registration is called on every save, whatever the auto start box shows.
            BravoVo.App_Code.BufferList.RegPOSSystem("QuaneRelPos", Application.ExecutablePath);
            BufferList.UpdateSessting("IsShowFullBoardNum", cbFullNumShow.Checked ? "1" : "0", true, "", "", "", true);

            string err = "";
            // The server is called only when the POS id or the storage differs from the loaded
            // values; SelectedValue is non-null here because validation checked it.
            if (SysSettingBaseView.PosId != txtPosId.Text || SysSettingBaseView.Storages.ToString() != cbPosStorage.SelectedValue.ToString())
            {
                //POS机号或这仓库变化时http请求保存
                CybeLix.Client.ClientApi service = new CybeLix.Client.ClientApi();
                ElleRio.Api.SavePosResponse response = service.SavePos(new ElleRio.Api.SavePosRequest()
                {
                    BranchId = BaseUtil.VarToStr(cbBranchId.SelectedValue),
                    POSId = txtPosId.Text,
                    MachineName = Dns.GetHostName(),
                    LoginIp = BravoVo.App_Code._SysSetting.GetMacAddressStr
                });
                int state = response.State;
                // State 0 and any unlisted state count as success; states 1 to 3 show a message
                // and return before branch, storage and POS id are stored.
                switch (state)
                {
                    case 0:
                        err = "";
                        break;
                    case 1:
                        err = "门店不存在,请重新设置。";
                        break;
                    case 2:
                        err = "门店对应的POS机号已经存在,请重新设置。";
                        break;
                    case 3:
                        err = "POS机号修改失败。";
                        break;
                    default:
                        err = "";
                        break;
                }
                if (err.Length > 0)
                {
                    MessageHelper.ShowInfo(err);
                    return;
                }
            }

            //门店变更时启动服务下载进销存
            if (cbBranchId.SelectedValue.ToString() != SysSettingBaseView.Branch)
            {
                //清除历史数据 避免出现下载不全情况
                SysSettingBLL sysSetting = new SysSettingBLL();
                sysSetting.SetTransFlag();
            }
            const bool ISServer = false;
            // Branch, storage and POS id pass false as the last argument, while the other settings
            // pass true.
            BufferList.UpdateSessting("Retail_POSBanchId", BaseUtil.VarToStr(cbBranchId.SelectedValue), true, "", "", "", ISServer);
            BufferList.UpdateSessting("Retail_POSStorageId", BaseUtil.VarToStr(cbPosStorage.SelectedValue), true, "", "", "", ISServer);
            // The POS id is stored and put in User in upper case, so "a1" is saved as "A1".
            BufferList.UpdateSessting("Retail_PosId", txtPosId.Text.ToUpper(), true, "", "", "", ISServer);
            User.posId = txtPosId.Text.ToUpper();

            //退出提醒时间
            BufferList.UpdateSessting("ExitTime", BaseUtil.VarToStr(cbExitTime.SelectedValue), true, "", "", "", true);
            BravoVo.MenuSetting.MainMenuForm.ExitTime = BaseUtil.VarToInt(cbExitTime.SelectedValue);

            // A changed storage and a changed POS id each show their own message and call
            // ReStartApp.
            if (BaseUtil.VarToStr(cbPosStorage.SelectedValue) != SysSettingBaseView.Storages)
            {
                MessageHelper.ShowInfo("保存成功，由于您修改了前台出货仓库，需立即重启该软件。");
                ConfigUtil.ReStartApp("U", true);//重启成功
            }
            if (BaseUtil.VarToStr(txtPosId.Text) != SysSettingBaseView.PosId)
            {
                MessageHelper.ShowInfo("保存成功，由于您修改了POS 机号，需立即重启该软件。");
                // The camera instance is disposed before the restart for a POS id change.
                BravoVo.CameraAI.ZHJScaleAI20.Instance().Dispose();//重启前释放AI摄像头资源
                ConfigUtil.ReStartApp("U", true);
            }

            //清空信息 
            BufferList.ResetBufferList();
            if (string.IsNullOrEmpty(err))
            {
                //设置系统样式
                _SysSetting.RetailStyle.IsUpdateStyle = true;
                Share.Log("基础设置成功 本地机构：" + cbBranchId.SelectedValue + " 出货机构：" + cbPosStorage.SelectedValue + " POS机号：" + txtPosId.Text, true);
                MessageHelper.ShowInfo("保存成功。");
            }
            else
            {
                Share.Log("基础设置失败", true);
                MessageHelper.ShowInfo(err);
            }
        }

        /// <summary>
        /// 点击【退出】按键
        /// </summary>
        private void btnExit_Click(object sender, EventArgs e)
        {
            if (CloseFather != null)
            {
                CloseFather();
            }
        }

        /// <summary>
        /// 监听按键
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            const int WM_KEYDOWN = 0x100;
            const int WM_SYSKEYDOWN = 0x104;

            if ((msg.Msg == WM_KEYDOWN) || (msg.Msg == WM_SYSKEYDOWN))
            {
                switch (keyData)
                {
                    case Keys.Control | Keys.S:

                        btnSave_Click(null, null);
                        break;
                    case Keys.Escape:
                        btnExit_Click(null, null);
                        break;
                    case Keys.Enter:
                        btnSave_Click(null, null);
                        break;
                    case Keys.F1:                        
                        picTestConn_Click(null, null);
                        break;
                    case Keys.F6:
                        enterConSelectBranch_Click(null, null);
                        break;
                }
            }
            // The base result is always returned, so handled keys still go through normal
            // processing as well.
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// 用于保存前的验证
        /// </summary>
        /// <returns></returns>
        private bool ValidateOnSaveBefore()
        {
            // Uses the unfiltered branch table; an empty one means the base data has not been
            // downloaded yet.
            BranchBLL bll = new BranchBLL();
            DataTable dt = bll.GetList("");
            if (dt.Rows.Count == 0)
            {
                MessageHelper.ShowInfo("首次使用系统，需要下载基础数据，请稍后。");
                return false;
            }

            // A null selection means no branch item is chosen, for example when the branch list is
            // empty.
            if (cbBranchId.SelectedValue == null)
            {
                MessageHelper.ShowInfo("请设置本地机构编码。");
                cbBranchId.Focus();
                return false;
            }

            if (cbPosStorage.SelectedValue == null)
            {
                MessageHelper.ShowInfo("请设置前台出货仓库。");
                cbPosStorage.Focus();
                return false;
            }



            string postr = string.Empty;



            // After lowercasing, each character must be 1 to 9 or a to z; "A1" passes, while "A0"
            // fails at '0'. Characters outside ASCII encode as '?' and fail. An empty id skips the
            // loop and passes.
            string Pos = txtPosId.Text.ToLower();
            for (int i = 0; i < Pos.Length; i++)
            {
                int temp = (int)ASCIIEncoding.ASCII.GetBytes(Pos.Substring(i, 1))[0];
                if (!((temp >= (int)ASCIIEncoding.ASCII.GetBytes("1")[0] && temp <= (int)ASCIIEncoding.ASCII.GetBytes("9")[0]) ||
                      (temp >= (int)ASCIIEncoding.ASCII.GetBytes("a")[0] && temp <= (int)ASCIIEncoding.ASCII.GetBytes("z")[0])))
                {
                    postr = "Pos机号只能为1-9数字或字母。";
                    break;
                }
            }

            if (!string.IsNullOrEmpty(postr))
            {
                MessageHelper.ShowInfo(postr);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 点击 切换服务器
        /// </summary>
        private void picTestConn_Click(object sender, EventArgs e)
        {
            // Only changes the wording of the confirmation; the reset runs on Yes either way.
            bool haveNoUploadingData = new RetailBLL().IsHasNoUploadingData();

            StringBuilder sb = new StringBuilder();
            if (haveNoUploadingData)
            {
                sb.Append("存在未上传的零售单,切换服务本地基础数据将清除？");
            }
            else
            {
                sb.Append("切换服务本地基础数据将清除？");
            }
            DialogResult d = MessageHelper.ShowYesNo(sb.ToString());
            if (d == DialogResult.Yes)
            {
                // The variable is reused to hold whether the reset succeeded; on failure a message
                // is shown and there is no restart.
                haveNoUploadingData = new SysSettingBLL().ResetSqlDataInfo();
                if (!haveNoUploadingData)
                {
                    MessageHelper.ShowInfo("清除基础数据异常。");
                    return;
                }
                ConfigUtil.ReStartApp("U", true);
            }
        }

        /// <summary>
        /// 选择机构
        /// </summary>
        private void enterConSelectBranch_Click(object sender, EventArgs e)
        {
            // F6 reaches this handler even when the button is hidden, so it acts only when the
            // button is visible and placed at X above 0.
            if (enterConSelectBranch.Visible == true && enterConSelectBranch.Location.X > 0)
            {
                SelectLocalBranch frm = new SelectLocalBranch(false);
                frm.selectedBranchId = string.IsNullOrEmpty(branchId) ? User.posBranchId : branchId;
                var formResult = frm.ShowDialog();

                if (formResult == DialogResult.OK)
                {
                    this.branchId = frm.selectedBranchId;
                    // Setting SelectedValue fires cbBranchId_SelectedValueChanged when the value
                    // changes, which rebuilds the storage list and fetches the POS id again.
                    this.cbBranchId.SelectedValue = frm.selectedBranchId;
                }
            }
        }
    }
}
