using System;
using System.Drawing;
using System.Windows.Forms;
using BravoVo.App_Code;
using DorraVik;
using JalnoVo;
using PelroTor;
using Quanerel.Core;

namespace BravoVo.MenuSetting.SystemSetting
{
    /// <summary>
    /// 支付宝激活设置：输入总店支付宝商户编号和密钥，向支付网关激活本店（ZFBPayBLL.CustActive）；
    /// 激活成功后保存 ZFBCustID 和加密的 ZFBKey（支付宝付款读取的设置），失败时显示网关返回的信息。
    /// </summary>
    public class NewAlipaySetting : Form
    {
        private readonly System.Windows.Forms.TextBox txtCustId = new System.Windows.Forms.TextBox();
        private readonly System.Windows.Forms.TextBox txtCustKey = new System.Windows.Forms.TextBox();

        /// <summary>
        /// Raised by Cancel when the page sits inside a settings menu; opened as a dialog it has no
        /// listener and Cancel just closes the dialog.
        /// </summary>
        public event MainMenu.SettingMenuNew.ChildClose CloseFather;

        public NewAlipaySetting()
        {
            this.Text = "支付宝激活设置";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ShowInTaskbar = false;
            this.ClientSize = new Size(380, 170);
            this.Controls.Add(new Label { Text = "商户编号：", Location = new Point(30, 29), AutoSize = true });
            this.txtCustId.Location = new Point(120, 25);
            this.txtCustId.Size = new Size(230, 26);
            this.Controls.Add(new Label { Text = "商户密钥：", Location = new Point(30, 69), AutoSize = true });
            this.txtCustKey.Location = new Point(120, 65);
            this.txtCustKey.Size = new Size(230, 26);
            this.txtCustKey.PasswordChar = '*';
            Button btnOk = new Button { Text = "激活", Location = new Point(170, 115) };
            btnOk.Click += new EventHandler(this.btnOk_Click);
            Button btnCancel = new Button { Text = "取消", Location = new Point(270, 115), DialogResult = DialogResult.Cancel };
            this.AcceptButton = btnOk;
            this.CancelButton = btnCancel;
            btnCancel.Click += (s, e) => { if (CloseFather != null) CloseFather(); };
            this.Controls.AddRange(new Control[] { this.txtCustId, this.txtCustKey, btnOk, btnCancel });
            this.txtCustId.Text = BufferList.GetSysSettingById("ZFBCustID").Value;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            string custId = this.txtCustId.Text.Trim();
            string custKey = this.txtCustKey.Text.Trim();
            if (custId.Length == 0 || custKey.Length == 0)
            {
                MessageHelper.ShowInfo("请输入商户编号和商户密钥");
                return;
            }
            ZFBInterFaceReturnInfo.returnCustActive result = ZFBPayBLL.CustActive(custId, custKey, User.posBranchId, User.posBranchName, "", "", "");
            if (result.Code != "0000")
            {
                MessageHelper.ShowInfo(result.Message);
                return;
            }
            BufferList.UpdateSessting("ZFBCustID", custId);
            BufferList.UpdateSessting("ZFBKey", StreamUtil.Encrypt(custKey, "YOUR_KEY"));
            MessageHelper.ShowInfo("支付宝激活成功");
            this.DialogResult = DialogResult.OK;
        }
    }
}
