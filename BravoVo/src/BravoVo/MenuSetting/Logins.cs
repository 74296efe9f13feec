using System;
using System.Drawing;
using System.Windows.Forms;
using BravoVo.App_Code;
using CybeLix;
using DorraVik;
using JalnoVo;
using PelroTor;

namespace BravoVo.MenuSetting
{
    /// <summary>
    /// 收银员登录：输入收银员编号和密码，与本地操作员资料核对（密码一致、已启用）。成功后设置登录信息
    /// （User.oper、userId、userName、passWord、Retail_OpenYs、本店属性与系统号、当班日期、登录机号），联网时向总部登记登录，
    /// 记一条登录操作记录，返回 OK。退出时记一条退出操作记录（移除总部的登录登记），返回 Cancel。
    /// </summary>
    public class Logins : Form
    {
        private readonly Form owner;
        private readonly System.Windows.Forms.TextBox txtOperId = new System.Windows.Forms.TextBox();
        private readonly System.Windows.Forms.TextBox txtPwd = new System.Windows.Forms.TextBox();
        private readonly Label labMsg = new Label();

        public Logins(Form owner)
        {
            this.owner = owner;
            this.Text = "收银员登录";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ClientSize = new Size(360, 200);
            this.Controls.Add(new Label { Text = "收银员：", Location = new Point(30, 29), AutoSize = true });
            this.txtOperId.Location = new Point(110, 25);
            this.txtOperId.Size = new Size(220, 26);
            this.Controls.Add(new Label { Text = "密  码：", Location = new Point(30, 69), AutoSize = true });
            this.txtPwd.Location = new Point(110, 65);
            this.txtPwd.Size = new Size(220, 26);
            this.txtPwd.PasswordChar = '*';
            this.labMsg.Location = new Point(30, 105);
            this.labMsg.Size = new Size(300, 22);
            this.labMsg.ForeColor = Color.Red;
            Button btnOk = new Button { Text = "登录", Location = new Point(150, 145) };
            btnOk.Click += new EventHandler(this.btnOk_Click);
            Button btnCancel = new Button { Text = "退出", Location = new Point(250, 145), DialogResult = DialogResult.Cancel };
            btnCancel.Click += (s, e) => WCF.Common.ServiceOpertion.UploadPosOpertion(OpertionType.LoginView, "退出");
            this.AcceptButton = btnOk;
            this.CancelButton = btnCancel;
            this.Controls.AddRange(new Control[] { this.txtOperId, this.txtPwd, this.labMsg, btnOk, btnCancel });
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            string error = Login(this.txtOperId.Text.Trim(), this.txtPwd.Text.Trim());
            if (error != null)
            {
                this.labMsg.Text = error;
                this.txtPwd.Text = "";
                this.txtPwd.Focus();
                return;
            }
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>核对并登录；成功返回 null，否则返回提示。</summary>
        public static string Login(string operId, string password)
        {
            if (operId.Length == 0)
            {
                return "请输入收银员编号！";
            }
            Operator oper = new OperatorBLL().Load(operId);
            if (oper == null || string.IsNullOrEmpty(oper.Id))
            {
                return "用户不存在！";
            }
            if (oper.Password == null || !oper.Password.Equals(password))
            {
                return "密码不对！";
            }
            if (oper.Status != "1")
            {
                return "该用户已停用！";
            }
            // 启用登录时 MAC 地址验证的操作员：本机须在总部审核通过的机器（SysMacAddr）中；否则联网时提交授权申请
            if (!string.IsNullOrEmpty(oper.RequireValidateMacAddr) && oper.RequireValidateMacAddr != "0"
                && !new SysMacAddrBLL().MacAddrExists(_SysSetting.GetMacAddressStr))
            {
                string message = "本机未经授权，请等待管理员审核通过后再次登录。";
                if (MainMenuForm.isInternet)
                {
                    try
                    {
                        string ret = new UtilClient().AddMacAddReq(new AddMacAddReqRequest { MacAddress = _SysSetting.GetMacAddressStr, OperId = oper.Id, BranchId = User.posBranchId, BranchName = User.posBranchName });
                        if (!string.IsNullOrEmpty(ret))
                        {
                            message = ret;
                        }
                    }
                    catch (Exception ex)
                    {
                        Share.Log("提交MAC授权申请失败：" + ex.Message, false);
                    }
                }
                return message;
            }
            User.oper = oper;
            User.userId = oper.Id;
            User.userName = oper.Name;
            User.passWord = password;
            User.Retail_OpenYs = BufferList.GetSysSettingById("Retail_OpenYs").Value == "1";
            Branch branch = new BranchBLL().Load(User.posBranchId);
            if (branch != null)
            {
                User.posBranchProperty = branch.Property;
                User.SystemId = branch.SystemId;
                _SysSetting.DutyTimeFlag = branch.DutyTimeFlag;
                _SysSetting.ShiftDutyTime = branch.DutyTime;
            }
            // 当班日期：本店启用班表（DutyTimeFlag 为 "1"）时按交班时间推算并记一条系统日志，否则为当天
            _SysSetting.DutyTime = _SysSetting.DutyTimeFlag == "1"
                ? SysLogUtil.InsertDutyTimeSysLog("登录", "收银员登录", "收银员" + oper.Id + "登录").DutyTime
                : DateTime.Now.ToString("yyyy-MM-dd");
            User.beforePosId = User.posId;
            if (MainMenuForm.isInternet)
            {
                try
                {
                    new SysClient().GetOperLoginInfo(User.posBranchId, User.posBranchName, oper.Id, oper.Name, User.posId);
                }
                catch (Exception ex)
                {
                    Share.Log("登记登录信息失败：" + ex.Message, false);
                }
            }
            Share.Log("收银员" + oper.Id + "登录", true);
            WCF.Common.ServiceOpertion.UploadPosOpertion(OpertionType.LoginView, "登录");
            return null;
        }
    }
}
