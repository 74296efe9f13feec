/*
 * Sets a new member password without the old one, either through an ID-number-checked reset or,
 * when the ID row is hidden, through a plain change request. The Idcard and Pw properties validate
 * their boxes on every read and throw ExceptionInfo with a message, which SaveVipPw catches and
 * shows, so reading them is also the validation step. The constructor arranges the layout for the
 * two modes, and Enter moves focus from box to box until the confirm box submits. A successful
 * save closes with OK, while Escape or Exit closes with Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PelroTor;

namespace BravoVo.FuctionForm
{
    public partial class VipResetPW : Form
    {
        /// <summary>
        /// 当前所属
        /// </summary>
        private string VipId = string.Empty;

        /// <summary>
        /// Outside Retail_OpenYs mode, an empty box gets focus and an exception is thrown. In
        /// Retail_OpenYs mode it returns whatever the hidden box holds, possibly empty. Only the
        /// reset branch of SaveVipPw reads this property.
        /// </summary>
        public string Idcard
        {
            get
            {
                if (!User.Retail_OpenYs)
                {
                    if (Text_VipCarId.Text.Length == 0)
                    {
                        Text_VipCarId.Focus();
                        throw new App_Code.ExceptionInfo("请输入身份证。");
                    }
                }
                    return Text_VipCarId.Text;
            }
        }

        /// <summary>
        /// 是否验证身份证
        /// </summary>
        bool CardNotVisible = false;

        /// <summary>
        /// 权益
        /// </summary>
        private bool IsShoppingCard;

        /// <summary>
        /// 密码
        /// </summary>
        public string Pw
        {
            // Each read re-checks the new box, then the confirm box, then their equality, without
            // trimming, so "1234 " and "1234" differ. SaveVipPw reads this several times, and any
            // failure throws before a request is built.
            get
            {
                if (Text_NewPW.Text.Length == 0)
                {
                    Text_NewPW.Focus();
                    throw new App_Code.ExceptionInfo("请输入密码。");
                }

                if (Text_VipPw.Text.Length == 0)
                {
                    Text_VipPw.Focus();
                    throw new App_Code.ExceptionInfo("请输入确认密码。");
                }

                if (Text_NewPW.Text != Text_VipPw.Text)
                {
                    Text_VipPw.Focus();
                    throw new App_Code.ExceptionInfo("密码与确认密码不同。");
                }

                return Text_NewPW.Text;
            }
        }

        /// <summary>
        /// 标题
        /// </summary>
        public string pageTitle = string.Empty;

        /// <summary>
        /// cardNotCardVisible hides the ID row and raises the password rows by 20 pixels.
        /// Retail_OpenYs mode fills and locks both boxes with a fixed six-character default, shows
        /// it unmasked and applies the same shift. With both flags on, the shift happens twice, so
        /// Text_NewPW moves from y 86 to 66 to 46.
        /// </summary>
        public VipResetPW(string vipId,bool cardNotCardVisible = false, bool isShoppingCard = false)
        {
            InitializeComponent();
            this.VipId = vipId;
            this.CardNotVisible = cardNotCardVisible;
            this.IsShoppingCard = isShoppingCard;
            Text_VipCarId.Focus();
            // Wired here rather than in the designer; Enter in the ID box moves focus to the
            // new-password box.
            this.Text_VipCarId.KeyDown += new System.Windows.Forms.KeyEventHandler(Text_VipCarId_KeyDown);
            if (cardNotCardVisible)
            {
                this.Text_VipCarId.Visible = false;
                this.label1.Visible = false;
                this.Text_NewPW.Location = new Point(Text_NewPW.Location.X, Text_NewPW.Location.Y - 20);
                this.label7.Location = new Point(label7.Location.X, label7.Location.Y - 20);
                this.label5.Location = new Point(label5.Location.X, label5.Location.Y - 20);
                this.Text_VipPw.Location = new Point(Text_VipPw.Location.X, Text_VipPw.Location.Y - 20);
                Text_NewPW.Focus();

            }
            //云上外购次数卡
            if (User.Retail_OpenYs)
            {
                this.Text_VipCarId.Visible = false;
                //默认登入密码888888
                this.Text_NewPW.Text = "888888";
                this.Text_NewPW.Enabled = false;
                this.Text_NewPW.UseSystemPasswordChar = false;
                this.Text_VipPw.Text = "888888";
                this.Text_VipPw.Enabled = false;
                this.Text_VipPw.UseSystemPasswordChar = false;
                this.Text_VipCarId.Visible = false;
                this.label1.Visible = false;
                this.Text_NewPW.Location = new Point(Text_NewPW.Location.X, Text_NewPW.Location.Y - 20);
                this.label7.Location = new Point(label7.Location.X, label7.Location.Y - 20);
                this.label5.Location = new Point(label5.Location.X, label5.Location.Y - 20);
                this.Text_VipPw.Location = new Point(Text_VipPw.Location.X, Text_VipPw.Location.Y - 20);
                Text_NewPW.Focus();
            }
        }

        private void Ent_Click(object sender, EventArgs e)
        {
            SaveVipPw();
        }

        //确认保存密码
        private void SaveVipPw()
        {
            try
            {
                // Raised as ExceptionInfo so the shared catch below shows the message.
                if (!MenuSetting.MainMenuForm.isInternet)
                {
                    throw new App_Code.ExceptionInfo("断网状态不允许重置会员密码，请检查网络。");
                }

                //校验弱密码
                if (App_Code.BufferList.GetSysSettingById("System_Oper_WeakPwdCheck").Value == "1" && this.Pw.Length != 6)
                {
                    // Reached when the setting is "1" and the password is not exactly 6
                    // characters. Pw is read first, so an empty box or a mismatch is reported
                    // instead. The fixed default in Retail_OpenYs mode always passes.
                    MessageHelper.ShowInfo("新密码长度必须为6位。");
                    return;
                }

                CybeLix.VipClient client = new CybeLix.VipClient();

                string purpose = string.Empty;
                // The new password is encrypted outside Retail_OpenYs mode and sent as typed
                // inside it.
                if (User.Retail_OpenYs == false)
                {
                   purpose = StreamUtil.Encrypt(Pw, "YOUR_KEY");
                }
                else
                {
                   purpose = Pw;
                   
                }
                

                // With the ID row hidden outside Retail_OpenYs, a change request without an old
                // password is sent, and a false result keeps the dialog open. Every other case,
                // including Retail_OpenYs with the row hidden, goes through the reset.
                if (this.CardNotVisible && User.Retail_OpenYs == false)
                {
                    CybeLix.ChangeVipPwdRequest request = new CybeLix.ChangeVipPwdRequest();
                    request.VipId = VipId;
                    request.NewPW = purpose;
                    request.loginKey = User.loginKey;

                    if (client.ChangeVipPwd(request))
                    {
                        MessageHelper.ShowInfo("密码设置成功");
                        this.DialogResult = DialogResult.OK;
                        this.Close();
                    }
                    else
                    {
                        MessageHelper.ShowInfo("密码设置失败。");
                    }
                }
                else
                {
                    CybeLix.VipResetPWRequest resetpwInfo = new CybeLix.VipResetPWRequest();
                    resetpwInfo.CardId = this.Idcard;
                    resetpwInfo.NewPW = purpose;
                    resetpwInfo.VipId = VipId;
                    resetpwInfo.loginKey = User.loginKey;
                    resetpwInfo.IsShoppingCard = IsShoppingCard;
                    var ret = client.VipResetPW(resetpwInfo);

                    // A result of 2 is reported as a wrong ID number and refocuses that box. Any
                    // other value counts as success and closes with OK.
                    if (ret == 2)
                    {
                        Text_VipCarId.Focus();
                        throw new App_Code.ExceptionInfo("身份证错误。");
                    }
                    else
                    {
                        MessageHelper.ShowInfo("修改成功。");
                        this.DialogResult = DialogResult.OK;
                        this.Close();
                    }
                }
            }
            catch (App_Code.ExceptionInfo ex)
            {
                // Only ExceptionInfo is caught, and its message is shown only when IsShow is set.
                // Other exceptions leave this method.
                if (ex.IsShow)
                {
                    MessageHelper.ShowInfo(ex.Info);
                }
            }
        }

        private void Ext_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void Exit_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Escape closes with Cancel from any control before that control sees the key.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            const int WM_SYSKEYDOWN = 0x104;
            const int WM_KEYDOWN = 0x0100;
            if (((msg.Msg == WM_KEYDOWN) || (msg.Msg == WM_SYSKEYDOWN)))
            {
                if (keyData == Keys.Escape)
                {
                    this.DialogResult = DialogResult.Cancel;
                    this.Close();
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void Text_VipCarId_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                this.Text_NewPW.Focus();
            }
        }

        private void Text_NewPW_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                this.Text_VipPw.Focus();
            }
        }

        private void Text_VipPw_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                this.SaveVipPw();
            }
        }

        /// <summary>
        /// Enter on the focused confirm button submits, the same as clicking it.
        /// </summary>
        private void Ent_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                this.Ent_Click(null, null);
            }
        }

        /// <summary>
        /// pageTitle must be set before the form loads to replace the designer title; an empty
        /// value keeps the designer title.
        /// </summary>
        private void VipResetPW_Load(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(pageTitle))
            {
                this.pageBorder1.labStrText = pageTitle;
            }
        }
    }
}
