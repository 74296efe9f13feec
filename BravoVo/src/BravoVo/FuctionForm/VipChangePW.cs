/*
 * Lets an operator change a member's password in a modal dialog built around the Vip object passed
 * in. Load caches the member's stored password and focuses the old-password box. Enter in each box
 * runs that box's check and moves focus on, and Enter in the confirm box or the confirm button
 * runs ChangeVipPwd, which reruns all three checks in order before contacting the server. The
 * Retail_OpenYs flag chooses between two request shapes, and between checking the old password
 * locally or leaving that check to the server.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CybeLix;
using DorraVik;
using JalnoVo;
using BravoVo.App_Code;
using BravoVo.MenuSetting;
using BravoVo.UserControls.function;
using System.Windows.Forms.VisualStyles;
using PelroTor;

namespace BravoVo.FuctionForm
{
    public partial class VipChangePW : Form
    {
        /// <summary>
        /// The member being edited. Its Password is read on load and overwritten with the new plain
        /// text after a successful change, so the caller sees the update through the same object.
        /// </summary>
        public Vip mainVip;
        public VipChangePW(Vip mainVip)
        {
            this.mainVip = mainVip;
            InitializeComponent();
            this.StartPosition = FormStartPosition.CenterScreen;
        }

        private void btn_close_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Command keys reach the form here before any control's own KeyDown, so Escape closes with
        /// Cancel from whichever box has focus. The key is still passed to the base handler.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            const int WM_SYSKEYDOWN = 0x104;
            const int WM_KEYDOWN = 0x0100;
            if ((msg.Msg == WM_KEYDOWN) || (msg.Msg == WM_SYSKEYDOWN))
            {
                if (keyData == Keys.Escape)
                {
                    this.DialogResult = DialogResult.Cancel;
                    this.Close();
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        #region 修改会员密码
        /// <summary>
        /// Snapshot of the stored password taken in Load and never null, which ValidateVipOldPw
        /// compares the typed entry against. The local of the same name inside ChangeVipPwd hides
        /// this field there.
        /// </summary>
        string password = "";

        private void VipChangePW_Load(object sender, EventArgs e)
        {
            // A one-shot 200 ms timer moves focus to the old-password box once the form is up. The
            // handler stops the timer before focusing, so it fires only once.
            Timer time = new Timer();
            time.Interval = 200;
            time.Tick += (o2, args2) =>
            {
                time.Stop();

                txtVipOldPw.Focus();
            };

            time.Start();

            // Null becomes empty so later comparisons need no null check. An empty stored password
            // lets an empty old-password entry pass.
            this.password = mainVip.Password == null ? "" : mainVip.Password;
        }

        private void PwdVipCar_Click(object sender, EventArgs e)
        {
            ChangeVipPwd();
        }

        /// <summary>
        /// 修改会员密码
        /// </summary>
        private void ChangeVipPwd()
        {
            // The offline check comes first, so nothing is validated or sent without a connection.
            if (!MainMenuForm.isInternet)
            {
                MessageHelper.ShowInfo("断网状态不允许修改会员密码，请检查网络。");
                this.txtVipOldPw.SelectAll();
                return;
            }
            // The checks are rerun here because the button can be pressed without Enter in each
            // box. Each check shows its own message and sets focus, so this method only stops.
            if (!ValidateVipOldPw())
            {
                return;
            }
            if (!ValidateNewVipPw())
            {
                return;
            }
            if (!ValidateAffirmVipPw())
            {
                return;
            }

            string newPassword = txtAffirmVipPw.Text.Trim();
           
            // When the weak-password setting is "1", the new password must be exactly 6
            // characters. ValidateNewVipPw already rejects more than 6, so this catches shorter
            // values such as "1234". With any other setting, 1 to 6 characters pass.
            try
            {
             //校验弱密码
             if (App_Code.BufferList.GetSysSettingById("System_Oper_WeakPwdCheck").Value == "1" && newPassword.Length != 6)
             {
                 MessageHelper.ShowInfo("新密码长度必须为6位。");
                 return;
             }

             // This encrypted value goes into the non-Retail_OpenYs request and into local storage
             // after success. Retail_OpenYs mode sends the plain text instead.
             string password = StreamUtil.Encrypt(newPassword, "YOUR_KEY"); ;

             VipClient client = new VipClient();
             ChangeVipPwdRequest request = new ChangeVipPwdRequest();
             request.VipId = mainVip.Id;

                // In Retail_OpenYs mode the server gets the typed old password and the plain new
                // one. Any non-null CardType other than "1" sends Id and sets IsShoppingCard;
                // otherwise userId is sent.
                if (User.Retail_OpenYs)
                {
                    bool IsShoppingCard =false;
                    //用户对象不为null并且用户的当前卡类型存在 并且不等于1 则是购物卡
                    if (mainVip !=null && mainVip.CardType !=null && !mainVip.CardType.Equals("1"))
                    {
                        IsShoppingCard = true;
                        //如果是购物卡获取mainVip.id 如果传mainiVip.useId 则为null
                        request.VipId = mainVip.Id;
                    }
                    else
                    {
                        request.VipId = mainVip.userId;
                    }
                    
                    request.OldPW = txtVipOldPw.Text.Trim();
                    request.NewPW = newPassword;
                    request.IsShoppingCard = IsShoppingCard;
                }
                else
                {
                    // Here the old password sent is the stored value, which ValidateVipOldPw has
                    // already matched against the typed one.
                    request.OldPW = mainVip.Password;
                    request.NewPW = password;
                }

                request.loginKey = User.loginKey;
                if (client.ChangeVipPwd(request))
                {
                    // Local storage is updated only after the server reports success. It stores
                    // the encrypted value, while mainVip keeps the plain text.
                    new VipBLL().ChangeVipPwd(mainVip.Id, password);

                    MessageHelper.ShowInfo("更改密码成功。");
                    mainVip.Password = newPassword;

                    // Success also closes with Cancel, so DialogResult alone does not tell the
                    // caller whether the password changed.
                    this.DialogResult = DialogResult.Cancel;
                    this.Close();
                }
                else
                {
                    MessageHelper.ShowInfo("更改密码失败。");
                }
            }
            catch (System.Exception ex)
            {
                // Failures in the setting lookup, encryption, server call or local update all land
                // here, and the dialog stays open for another try.
                if (User.Retail_OpenYs)
                {
                    MessageHelper.ShowInfo(ex.Message);
                }
                else
                {
                    MessageHelper.ShowInfo("更改密码失败:" + ex.Message + "。");
                }
            }
        }

        /// <summary>
        /// Enter here only validates and advances focus; it does not submit.
        /// </summary>
        private void txtVipOldPw_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                ValidateVipOldPw();
            }
        }

        /// <summary>
        /// Returns false after showing a message and refocusing; on success it moves focus to the
        /// new-password box. An old password is required only when one is stored. Outside
        /// Retail_OpenYs the trimmed entry must equal it exactly: stored "123456" accepts "
        /// 123456", while "12345" fails and clears the box.
        /// </summary>
        private bool ValidateVipOldPw()
        {
            if (!string.IsNullOrEmpty(password) && string.IsNullOrEmpty(txtVipOldPw.Text.Trim()))
            {
                MessageHelper.ShowInfo("请输入原密码。");
                this.txtVipOldPw.Focus();
                return false;
            }
            //云上外购次卡 传次卡id验证不通过
            if (!User.Retail_OpenYs && txtVipOldPw.Text.Trim() != password)
            {
                MessageHelper.ShowInfo("原密码错误,请确认。");
                this.txtVipOldPw.Text = "";
                this.txtVipOldPw.Focus();
                return false;
            }

            this.txtNewVipPw.Focus();
            return true;
        }


        private void txtNewVipPw_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter in an empty new-password box is ignored, unlike in the old-password box.
            if (e.KeyCode == Keys.Enter && !this.txtNewVipPw.Text.Equals(""))
            {
                ValidateNewVipPw();
            }
        }

        /// <summary>
        /// Accepts 1 to 6 characters after trimming and selects longer input for retyping. The
        /// exact-6 rule, when enabled, is applied later in ChangeVipPwd.
        /// </summary>
        private bool ValidateNewVipPw()
        {
            if (string.IsNullOrEmpty(this.txtNewVipPw.Text.Trim()))
            {
                MessageHelper.ShowInfo("请输入新密码。");
                this.txtNewVipPw.Text = "";
                this.txtNewVipPw.Focus();
                return false;
            }

            if (this.txtNewVipPw.Text.Trim().Length > 6)
            {
                MessageHelper.ShowInfo("新密码长度不能超过6个字符。");
                this.txtNewVipPw.SelectAll();
                return false;
            }

            this.txtAffirmVipPw.Focus();
            return true;
        }

        private void txtAffirmVipPw_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter in a non-empty confirm box submits the whole form once the two entries match.
            if (e.KeyCode == Keys.Enter && !txtAffirmVipPw.Text.Equals(""))
            {
                if (!ValidateAffirmVipPw()) { return; };
                ChangeVipPwd();
            }
        }

        /// <summary>
        /// Compares trimmed values, so surrounding spaces in either box do not cause a mismatch.
        /// </summary>
        private bool ValidateAffirmVipPw()
        {
            if (txtNewVipPw.Text.Trim() != txtAffirmVipPw.Text.Trim())
            {
                MessageHelper.ShowInfo("确认密码和新设密码不一致。");
                txtAffirmVipPw.SelectAll();
                return false;
            }

            return true;
        }

        #endregion

    }


    partial class VipChangePW
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on explicit disposal, not when called from a
            // finalizer.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VipChangePW));
            this.label1 = new System.Windows.Forms.Label();
            this.txtVipOldPw = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtNewVipPw = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtAffirmVipPw = new System.Windows.Forms.TextBox();
            this.pageBorder1 = new BravoVo.UserControls.function.pageBorder();
            this.imageButton1 = new BravoVo.UserControls.enterCon();
            this.dsg = new BravoVo.UserControls.ImageButton();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new System.Drawing.Point(39, 51);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(63, 14);
            this.label1.TabIndex = 0;
            this.label1.Text = "原密码：";
            // 
            // txtVipOldPw
            // 
            this.txtVipOldPw.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtVipOldPw.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtVipOldPw.Location = new System.Drawing.Point(101, 46);
            this.txtVipOldPw.Name = "txtVipOldPw";
            this.txtVipOldPw.Size = new System.Drawing.Size(169, 23);
            this.txtVipOldPw.TabIndex = 0;
            this.txtVipOldPw.UseSystemPasswordChar = true;
            this.txtVipOldPw.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtVipOldPw_KeyDown);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.Location = new System.Drawing.Point(39, 82);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(63, 14);
            this.label2.TabIndex = 0;
            this.label2.Text = "新密码：";
            // 
            // txtNewVipPw
            // 
            this.txtNewVipPw.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtNewVipPw.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtNewVipPw.ForeColor = System.Drawing.SystemColors.ControlText;
            this.txtNewVipPw.Location = new System.Drawing.Point(101, 78);
            this.txtNewVipPw.Name = "txtNewVipPw";
            this.txtNewVipPw.Size = new System.Drawing.Size(169, 23);
            this.txtNewVipPw.TabIndex = 1;
            this.txtNewVipPw.UseSystemPasswordChar = true;
            this.txtNewVipPw.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtNewVipPw_KeyDown);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label3.Location = new System.Drawing.Point(26, 113);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(77, 14);
            this.label3.TabIndex = 0;
            this.label3.Text = "确认密码：";
            // 
            // txtAffirmVipPw
            // 
            this.txtAffirmVipPw.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtAffirmVipPw.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtAffirmVipPw.Location = new System.Drawing.Point(101, 108);
            this.txtAffirmVipPw.Name = "txtAffirmVipPw";
            this.txtAffirmVipPw.Size = new System.Drawing.Size(169, 23);
            this.txtAffirmVipPw.TabIndex = 2;
            this.txtAffirmVipPw.UseSystemPasswordChar = true;
            this.txtAffirmVipPw.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtAffirmVipPw_KeyDown);
            // 
            // pageBorder1
            // 
            this.pageBorder1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
            this.pageBorder1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pageBorder1.labStrText = "修改会员密码";
            this.pageBorder1.Location = new System.Drawing.Point(0, 0);
            this.pageBorder1.Margin = new System.Windows.Forms.Padding(0);
            this.pageBorder1.Name = "pageBorder1";
            this.pageBorder1.ShowClose = false;
            this.pageBorder1.Size = new System.Drawing.Size(305, 191);
            this.pageBorder1.TabIndex = 125;
            this.pageBorder1.TitleBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(97)))), ((int)(((byte)(116)))), ((int)(((byte)(140)))));
            // 
            // imageButton1
            // 
            this.imageButton1.BackgroundImage = global::BravoVo.Properties.Resources.btn_white;
            this.imageButton1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.imageButton1.defaultBackImage = global::BravoVo.Properties.Resources.btn_white;
            this.imageButton1.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.imageButton1.IsActive = 0;
            this.imageButton1.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.imageButton1.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.imageButton1.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.imageButton1.labStrText = "退出(Esc)";
            this.imageButton1.Location = new System.Drawing.Point(166, 145);
            this.imageButton1.Margin = new System.Windows.Forms.Padding(0);
            this.imageButton1.Name = "imageButton1";
            this.imageButton1.Size = new System.Drawing.Size(90, 34);
            this.imageButton1.TabIndex = 4;
            this.imageButton1.Click += new System.EventHandler(this.btn_close_Click);
            // 
            // dsg
            // 
            this.dsg.BackColor = System.Drawing.Color.Transparent;
            this.dsg.Content = "确定(Enter)";
            this.dsg.DefaultBgImage = global::BravoVo.Properties.Resources.btn_blue;
            this.dsg.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.dsg.ForeColor = System.Drawing.Color.White;
            this.dsg.Location = new System.Drawing.Point(58, 145);
            this.dsg.Margin = new System.Windows.Forms.Padding(0);
            this.dsg.MoueseHoverBgImage = ((System.Drawing.Image)(resources.GetObject("dsg.MoueseHoverBgImage")));
            this.dsg.MouseClickImage = ((System.Drawing.Image)(resources.GetObject("dsg.MouseClickImage")));
            this.dsg.Name = "dsg";
            this.dsg.Size = new System.Drawing.Size(91, 34);
            this.dsg.TabIndex = 3;
            this.dsg.Click += new System.EventHandler(this.PwdVipCar_Click);
            // 
            // VipChangePW
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
            this.ClientSize = new System.Drawing.Size(305, 191);
            this.Controls.Add(this.imageButton1);
            this.Controls.Add(this.dsg);
            this.Controls.Add(this.txtAffirmVipPw);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtNewVipPw);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtVipOldPw);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pageBorder1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "VipChangePW";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "会员密码修改";
            this.Load += new System.EventHandler(this.VipChangePW_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtVipOldPw;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtNewVipPw;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtAffirmVipPw;
        private UserControls.function.pageBorder pageBorder1;
        /// <summary>
        /// Exit button, whose Click runs btn_close_Click.
        /// </summary>
        private UserControls.enterCon imageButton1;
        /// <summary>
        /// Confirm button, whose Click runs PwdVipCar_Click, the same path as Enter in the confirm
        /// box.
        /// </summary>
        private UserControls.ImageButton dsg;
    }
}
