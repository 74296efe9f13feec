/*
 * A two-step setup form that points the client at a back-office server and registers this machine
 * as a POS there. Step one validates the typed address, writes the derived service endpoints to
 * config and fetches branch data into BranchDt. Step two binds that data to the branch and storage
 * lists, sends the chosen branch and POS number to the server, stores them locally and restarts
 * the application. The steps are switched by swapping the heights of the first two tabPan rows
 * between 120 and 0 and toggling the buttons, so btnNext_Click must succeed before the second-step
 * handlers have data to work on.
 */
using Quanerel.Core;
using CybeLix;
using DorraVik;
using JalnoVo;
using BravoVo.App_Code;
using BravoVo.FuctionForm;
using BravoVo.MenuSetting.SystemSetting;
using BravoVo.Properties;
using BravoVo.Setting;
using System;
using System.Data;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Windows;

using System.Windows.Forms;

namespace BravoVo.MenuSetting
{
    public partial class FrmWcfSettings : Pageborder
    {
        /// <summary>
        /// 程序设置地址
        /// </summary>
        string ServerUrl
        {
            get
            {
                // Recomputed from the textbox on every read, so it always reflects the current
                // text rather than a saved value.
                return ConfigUtil.GetWcfUrl(this.txtServiceName.Text);
            }
        }

        /// <summary>
        /// 店铺中的店铺数据
        /// </summary>
        public DataTable BranchDt = null;

        /// <summary>
        /// 获取要加载的机构数据
        /// </summary>
        public DataTable LoadBranchDt
        {
            get
            {
                DataTable _db = new DataTable();
                // Returns a column-less empty table when no branch data has been fetched yet, so
                // binding it yields an empty list.
                if (BranchDt != null)
                {
                    //读取机构
                    EnumerableRowCollection<DataRow> drs = (from a in BranchDt.AsEnumerable()
                                                            where a["Property"].ToString().Trim() != "9"
                                                       select a);
                    // CopyToDataTable throws on an empty sequence, so the copy happens only when
                    // at least one non-storage row (Property other than "9") exists.
                    if (drs.Count() > 0)
                    {
                        _db = drs.CopyToDataTable();
                    }

                }
                return _db;
            }
        }

        /// <summary>
        /// POS机号
        /// </summary>
        private string PosId
        {
            get
            {
                string _PosId = string.Empty;
                string _Value = txtPosId.Text.ToLower();
                // Checks each lowercased character by its ASCII code: 49–57 is '1'–'9' and 97–122
                // is 'a'–'z'. For example "a7" passes, while "0a" or "a-" sets the error text; any
                // non-ASCII character encodes as '?' and is also rejected.
                for (int i = 0; i < _Value.Length; i++)
                {
                    byte[] _Bs = Encoding.ASCII.GetBytes(_Value.Substring(i, 1));
                    int _Asc = _Bs[0];
                    //0-9
                    if (_Asc >= 49 && _Asc <= 57)
                    {

                    }
                    else
                    {
                        //a-z
                        if (_Asc >= 97 && _Asc <= 122)
                        {

                        }
                        else
                        {
                            // The loop keeps running after a bad character; only whether the
                            // message was set matters afterwards.
                            _PosId = "Pos机号只能为1-9数字或字母。";
                        }
                    }

                }

                if (!string.IsNullOrEmpty(_PosId))
                {
                    throw new ExceptionInfo(_PosId);
                }

                // The lowercased text is returned, so the server receives lowercase even though
                // btnEnter_Click stores the uppercased text locally.
                return _Value;
            }
        }

        /// <summary>
        /// 平台客户编号
        /// </summary>
        private string CityPlatFormCustId
        {
            get
            {
                string _custId = "";
                string _Value = txtServiceName.Text.ToLower();
                // A match at position 0 does not count; the marker must appear after some other
                // text.
                if (_Value.IndexOf("mobilenum") > 0)
                {
                    int _index = txtServiceName.Text.IndexOf('=');
                    // Everything after the first '=' has its quotes stripped and is decrypted to
                    // obtain the customer number.
                    _custId = StreamUtil.Decrypt(_Value.Substring(_index + 1, _Value.Length - (_index + 1)).Replace("\"", ""), "YOUR_KEY");
                }

                if (string.IsNullOrEmpty(_custId))
                {
                    // Falls back to asking the user when the address carries no usable number; a
                    // cancelled dialog leaves the result empty.
                    InputRegMobileNum _frm = new InputRegMobileNum();
                    if (_frm.ShowDialog() == DialogResult.OK)
                    {
                        _custId = _frm.custId;
                    }
                }

                return _custId;
            }
        }


        public FrmWcfSettings()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 上一步
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnStep_Click(object sender, EventArgs e)
        {
            this.tabPan.RowStyles[0].Height = 120;
            this.tabPan.RowStyles[1].Height = 0;
            btnStep.Visible = !btnStep.Visible;
            btnNext.Visible = !btnNext.Visible;
            btnEnter.Visible = false;
        }

        /// <summary>
        /// 下一步
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnNext_Click(object sender, EventArgs e)
        {
            try
            {
                // An address that fails validation stops the step here, leaving config and layout
                // unchanged.
                if (!ConfigUtil.ValidateWebUrl(txtServiceName.Text.Trim()))
                {
                    return;
                }

                //转换为WCF服务器授权地址
                string _BaseUrl = ServerUrl;

                //写配置节点
                ConfigUtil.SetClickNodeAttr("IShopWCFService", _BaseUrl);

                //WebAPIWCF授权服务地址
                string _WebApiUrl = _BaseUrl.ToLower().Replace("Shop/ShopWCFService.svc".ToLower(), "") + "WebPosUpgrade/WebPosUpgradeWCFService.svc";
                ConfigUtil.SetClickNodeAttr("IWebPosUpgradeWCFService", _WebApiUrl);
                ConfigUtil
                    .SaveUpgradeConfig((!string.IsNullOrEmpty(_BaseUrl) ?                      _BaseUrl.Substring(0, _BaseUrl.ToLower().IndexOf("/shop/")) : "") + "/WebPosUpgrade/WebPosUpgradeWCFService.svc");// //7.0.1用作全局变量保存地址

                //授权服务的信道链接方式
                ClientGlobal.BaseAddress = ConfigUtil.GetApiBaseAddress();

                //从服务器获取门店信息
                CybeLix.BranchClient bll = new CybeLix.BranchClient();

                //从WCF服务器获取门店数据
                this.BranchDt = bll.GetRetailBranch();

                //====== 绑定门店下拉 
                this.cbBranchId.DataSource = null;
                // DataSource is cleared first because Items cannot be modified while a data source
                // is bound.
                this.cbBranchId.Items.Clear();
                this.cbBranchId.DisplayMember = "Name";
                this.cbBranchId.ValueMember = "Id";
                // Binding can raise SelectedIndexChanged, which reads BranchDt, so BranchDt has to
                // be assigned before this line.
                this.cbBranchId.DataSource = this.LoadBranchDt;

                // Hides the address row and shows the branch row, the reverse of btnStep_Click;
                // the visibility toggles assume the buttons are still in their step-one state.
                this.tabPan.RowStyles[0].Height = 0;
                this.tabPan.RowStyles[1].Height = 120;
                btnStep.Visible = !btnStep.Visible;
                btnNext.Visible = !btnNext.Visible;
                btnEnter.Visible = true;
            }
            catch (Exception ex)
            {
                // Any failure in the step, including a server that cannot be reached, is shown as
                // a message and the form stays on step one.
                MessageHelper.ShowInfo("无法访问：" + ex.Message.ToString());
            }
        }

        /// <summary>
        /// 完成
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnEnter_Click(object sender, EventArgs e)
        {
            try
            {

                //设置连接到客户端
                SysSettingBLL bll = new SysSettingBLL();
                // Local connection data is reset before the server call, so it happens even if
                // registration fails afterwards.
                bll.ResetSqlDataInfo();

                //==先绑定,再服务器写入数据

                string _WriteMark = string.Empty;

                BranchClient client = new BranchClient();
                SavePosRequest _req = new SavePosRequest();
                _req.BranchId = BaseUtil.VarToStr(cbBranchId.SelectedValue);
                _req.LoginIp = _SysSetting.GetMacAddressStr;
                _req.MachineName = Dns.GetHostName();
                // Reading PosId validates the number and throws ExceptionInfo on bad characters,
                // which the catch below shows.
                _req.POSId = PosId;

                SavePosResponse _res = client.SavePos(_req);

                int _State = _res.State;
                string _newPosId = _res.POSId2;

                // States 1–3 are rejections; any other state is treated as success.
                switch (_State)
                {
                    case 1:
                        _WriteMark = "门店不存在,请重新设置。";
                        break;
                    case 2:
                        _WriteMark = "门店对应的POS机号已经存在,请重新设置。";
                        break;
                    case 3:
                        _WriteMark = "POS机号修改失败。";
                        break;
                    default:
                        break;
                }

                //判断是否回写了异常
                if (_WriteMark.Length > 0)
                {
                    // Rejections skip the local writes and the restart, leaving the user on the
                    // form to correct the input.
                    throw new ExceptionInfo(_WriteMark);
                }

                //---  在有POS机号后写入本地ID
                BufferList.UpdateSessting("Retail_POSBanchId", BaseUtil.VarToStr(this.cbBranchId.SelectedValue), false);
                //---  在有POS机号后写入本地ID
                BufferList.UpdateSessting("Retail_POSStorageId", BaseUtil.VarToStr(this.cbPosStorage.SelectedValue), false);

                //---  在有POS机号后写入本地ID
                BufferList.UpdateSessting("Retail_PosId", txtPosId.Text.ToUpper(), false);

                MessageHelper.ShowInfo("保存成功。");

                // The saved settings take effect only through this restart.
                ConfigUtil.ReStartApp();

            }
            catch (ExceptionInfo ex)
            {
                // Only ExceptionInfo is handled here; other exceptions from the server call are
                // not caught by this handler.
                if (!string.IsNullOrEmpty(ex.Info))
                {
                    MessageHelper.ShowInfo(ex.Info);
                }
            }


        }

        /// <summary>
        /// 退出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnExit_Click(object sender, EventArgs e)
        {
            // No marks the form as closed without completing setup.
            this.DialogResult = DialogResult.No;
            this.Close();
        }

        private void cbBranchId_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox cb = (sender as ComboBox);
            // Returns early while the data source is being rebound and no value is selected yet.
            if (cb == null || cb.SelectedValue == null)
            {
                return;
            }

            //门店ID
            string _branchid = cb.SelectedValue.ToString().Trim();

            DataTable dt = new DataTable();
            // The storage list holds rows with Property "9" whose ParentId is the chosen branch,
            // plus the branch row itself, so it has at least that one entry whenever the branch
            // exists in BranchDt.
            EnumerableRowCollection<DataRow> drs = (from a in BranchDt.AsEnumerable()
                                                   where ((a["Property"].ToString().Trim() == "9" && a["ParentId"].ToString().Trim() == _branchid)
                                                   || a["Id"].ToString().Trim()== _branchid)
                                               select a);
            if (drs.Count() > 0)
            {
                dt = drs.CopyToDataTable();
            }

            this.cbPosStorage.DataSource = dt;

            try
            {
                //网卡唯一号
                string _macAddress = _SysSetting.GetMacAddressStr;

                //门店List
                string _TargetBranchId = BaseUtil.VarToStr(this.cbBranchId.SelectedValue);
                BranchClient client = new BranchClient();
                // Pre-fills the POS number the server already holds for this branch and network
                // card.
                this.txtPosId.Text = client.SearchPos(_TargetBranchId, _macAddress);
            }
            catch (Exception ex)
            {
                MessageHelper.ShowInfo("从服务器获取POS机号异常");
            }

        }

        private void FrmWcfSettings_Load(object sender, EventArgs e)
        {
            // Pre-fills the address from the current system settings so the user can keep or edit
            // it.
            this.txtServiceName.Text = _SysSetting.WcfAddress;
        }


    }
}
