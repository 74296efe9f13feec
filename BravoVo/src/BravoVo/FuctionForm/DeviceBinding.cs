using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Factoty_PayUnionPay;
using JalnoVo;
using Newtonsoft.Json;
using PelroTor;

namespace BravoVo.FuctionForm
{
    /// <summary>
    /// 银联设备绑定：录入终端序列号（tsn），按与设备解绑、设备测试相同的方式（MD5 签名的 JSON 请求）
    /// 把本收银机（机构号+POS 号）绑定到该终端，显示返回的 rspText。
    /// </summary>
    public class DeviceBinding : Form
    {
        private readonly TextBox txtTsn = new TextBox();

        public DeviceBinding()
        {
            this.Text = "设备绑定";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ShowInTaskbar = false;
            this.ClientSize = new Size(400, 150);
            Label lab = new Label { Text = "终端序列号：", Location = new Point(15, 35), Size = new Size(90, 25), TextAlign = ContentAlignment.MiddleRight };
            this.txtTsn.Location = new Point(110, 35);
            this.txtTsn.Size = new Size(270, 25);
            Button btnOk = new Button { Text = "绑定", Location = new Point(200, 100) };
            btnOk.Click += new EventHandler(this.btnOk_Click);
            Button btnCancel = new Button { Text = "取消", Location = new Point(300, 100), DialogResult = DialogResult.Cancel };
            this.AcceptButton = btnOk;
            this.CancelButton = btnCancel;
            this.Controls.AddRange(new Control[] { lab, this.txtTsn, btnOk, btnCancel });
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            string tsn = this.txtTsn.Text.Trim();
            if (string.IsNullOrEmpty(tsn))
            {
                MessageHelper.ShowInfo("请输入终端序列号！");
                return;
            }
            try
            {
                IDictionary<string, string> requestDataObj = UnionPayCommon.GetALLParametersByRequestType(
                       new UnionPayModel()
                       {
                           signType = "MD5",//固定值
                           txnType = "B",//固定值
                           merNo = UnionPayCommon.GetConfigInfo("merNo"),
                           posNo = User.posBranchId + User.posId,
                           tsn = tsn
                       }, Requesttype.DeviceBinding, false
                   );
                string sign = UnionPayCommon.GetSignString(requestDataObj);
                string url = UnionPayCommon.GetUrl(Requesttype.DeviceBinding);
                string result = UnionPayCommon.PostJsonData(requestDataObj, sign, url);
                UnionPayModel unionPayModel = JsonConvert.DeserializeObject<UnionPayModel>(result);
                Share.Log("[银联设备绑定]" + result, true);
                MessageHelper.ShowInfo(unionPayModel.rspText);
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                MessageHelper.ShowInfo("设备绑定失败：" + ex.Message);
            }
        }
    }
}
