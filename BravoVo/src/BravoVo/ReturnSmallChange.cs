/*
 * A form for refunding part of a member's stored small change. The constructor receives the member
 * id and the maximum amount, fills the box with that amount to two decimals, and hooks the
 * keypad's clear, confirm and close labels. Ok rejects empty, unparsable, non-positive, too large
 * and over-two-decimal amounts. It then sends a ReturnSmallChangeByVipIdRequest through
 * CybeLix.VipClient. Success logs the refund and closes with OK. A thrown exception shows the
 * error, logs it twice and leaves the form open for another try.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DorraVik;
using JalnoVo;
using Quanerel.Core;
using BravoVo.UserControls;
using BravoVo.App_Code;
using PelroTor;

namespace BravoVo
{
    /// <summary>
    /// 会员退零钱画面
    /// </summary>
    public class ReturnSmallChange : Form
    {
        //退零钱
        private double smallChange;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private BravoVo.UserControls.function.pageBorder pageBorder1;
        private BravoVo.UserControls.KeyNum keyNum1;
        private BravoVo.UserControls.TextBox.TextBoxFall txtSmallChange;
        /// <summary>
        /// Used both as the request's member id and in every log line.
        /// </summary>
        private string vipId = "";

        /// <summary>
        /// smallChange is the upper bound that Ok enforces. The form cannot refund more than the
        /// caller passes in.
        /// </summary>
        public ReturnSmallChange(string vipId, double smallChange)
        {
            InitializeComponent();
            this.smallChange = smallChange;
            this.vipId = vipId;
            // Prefills the full refundable amount, for example 12.5 shows as "12.50", so
            // confirming at once refunds everything.
            txtSmallChange.Text = smallChange.ToString("f2");
            keyNum1.labClear.Click += new EventHandler(labClear_Click);
            keyNum1.labEnd.Click += new EventHandler(labEnd_Click);
            keyNum1.labClose.Click += new EventHandler(labClose_Click);
            // Focus set in the constructor may not hold before the form is shown, so the Load
            // handler repeats it after a short delay.
            txtSmallChange.Focus();
            txtSmallChange.SelectAll();
        }
        #region 全局按键按下的事件重载
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            int wmKeydown = 0x100;
            int wmSyskeydown = 0x104;
            if (msg.Msg == wmKeydown || msg.Msg == wmSyskeydown)
            {
                Keys currentKey = keyData;
                switch (currentKey)
                {
                    case Keys.Escape:
                        // Escape closes without setting DialogResult, unlike the close label,
                        // which sets Cancel explicitly.
                        this.Close();
                        break;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
        #endregion

        #region 控件事件
        //点击关闭按钮
        private void labClose_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        //清除
        private void labClear_Click(object sender, EventArgs e)
        {
            txtSmallChange.Text = "";
        }
        //确定
        private void labEnd_Click(object sender, EventArgs e)
        {
            this.Ok();
        }

        //确定
        private void Ok()
        {
            if (txtSmallChange.Text.Equals(""))
            {
                MessageHelper.ShowInfo("请输入要退的零钱。");
                txtSmallChange.SelectAll();
                return;
            }
            double returnSmallChange = 0;
            try
            {
                returnSmallChange = BaseUtil.VarToFloat(txtSmallChange.Text);
            }
            catch
            {
                MessageHelper.ShowInfo("输入的格式不正确。");
                txtSmallChange.SelectAll();
                return;
            }
            // Zero and negative amounts are refused with the same prompt as an empty box.
            if (returnSmallChange <= 0)
            {
                MessageHelper.ShowInfo("请输入要退的零钱。");
                txtSmallChange.SelectAll();
                return;
            }
            // For example, with smallChange 12.50 an input of 13 is rejected and 12.5 is accepted.
            if (returnSmallChange > smallChange)
            {
                MessageHelper.ShowInfo("当前会员最多只能退" + smallChange.ToString("f2") + "零钱。");
                txtSmallChange.SelectAll();
                return;
            }
            // Counts digits after the first "." in the double's string form. For example 1.234 is
            // rejected and 1.2 is accepted. This relies on the current culture writing "." as the
            // decimal separator. Otherwise IndexOf returns -1 and the check is skipped.
            if (returnSmallChange.ToString().IndexOf(".") >= 0 && returnSmallChange.ToString().Substring(returnSmallChange.ToString().IndexOf(".") + 1).Length > 2)
            {
                MessageHelper.ShowInfo("不能超过两位小数");
                return;
            }
            try
            {
                // The call's return value is not examined, so only a thrown exception is treated
                // as a failed refund.
                CybeLix.VipClient client = new CybeLix.VipClient();
                var request = new CybeLix.ReturnSmallChangeByVipIdRequest();
                request.BranchId = User.posBranchId;
                request.OperId = User.userId;
                request.SmallChange = returnSmallChange;
                request.VipId = vipId;
                request.DutyTime = BravoVo.App_Code._SysSetting.DutyTime;
                request.PosId = User.posId;
                client.ReturnSmallChangeByVipId(request);
            }
            catch (Exception ex)
            {
                MessageHelper.ShowInfo("退零钱失败！" + ex.Message + "。");
                Share.Log("会员退零钱--卡号" + vipId + "退卡失败，退零钱:" + returnSmallChange.ToString("f2") + "。", true);
                PriroVex.LogRecorder.AddExceptionRec("ReturnSmallChange", "OK", "", "会员退零钱 卡号" + vipId + "退零钱失败，退零钱:" + returnSmallChange.ToString("f2"), ex ,"");
                return;
            }
            MessageHelper.ShowInfo("退零钱成功。");
            Share.Log("会员退零钱 卡号" + vipId + "退零钱成功，退零钱:" + returnSmallChange.ToString("f2"), true);
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        //回车
        private void txtsnPwd_KeyDown(object sender, KeyEventArgs e)
        {
            // Key value 13 is Enter, so this runs the same confirm path as the keypad.
            if (e.KeyValue == 13)
            {
                Ok();
            }
        }

        /// <summary>
        /// These public actions let outside code drive the same clear, close and confirm behaviour
        /// as the keypad labels.
        /// </summary>
        public void OnClearKeyAction()
        {
            txtSmallChange.Text = "";
        }

        public void OnCloseKeyAction()
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        public void OnEnterKeyAction()
        {
            this.Ok();
        }

        #endregion

        private void ReturnSmallChange_Load(object sender, EventArgs e)
        {
            // A 200 ms one-shot timer, stopped on its first tick, moves focus after the form is
            // visible, when Focus and SelectAll take effect.
            System.Windows.Forms.Timer itemTimer = new System.Windows.Forms.Timer();
            itemTimer.Interval = 200;
            itemTimer.Tick += (object o2, EventArgs args2) =>
            {
                itemTimer.Stop();
                txtSmallChange.Focus();
                txtSmallChange.SelectAll();
            };
            itemTimer.Start();
        }

        private void txtSmallChange_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // An empty box is ignored on Enter here, whereas the keypad confirm shows a prompt
                // through Ok.
                if (!txtSmallChange.Text.Equals(""))
                {
                    Ok();
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Controls are added with the full-size pageBorder1 last, which places it lowest in the
        /// z-order so the text box, keypad and label draw on top of it.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.pageBorder1 = new BravoVo.UserControls.function.pageBorder();
            this.keyNum1 = new BravoVo.UserControls.KeyNum();
            this.txtSmallChange = new BravoVo.UserControls.TextBox.TextBoxFall();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.FromArgb(246, 246, 246);
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F);
            this.label1.Location = new System.Drawing.Point(63, 47);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(172, 25);
            this.label1.TabIndex = 25;
            this.label1.Text = "请输入要退的零钱";
            // 
            // pageBorder1
            // 
            this.pageBorder1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pageBorder1.labStrText = "退零钱";
            this.pageBorder1.Location = new System.Drawing.Point(0, 0);
            this.pageBorder1.Margin = new System.Windows.Forms.Padding(0);
            this.pageBorder1.Name = "pageBorder1";
            this.pageBorder1.Size = new System.Drawing.Size(300, 381);
            this.pageBorder1.TabIndex = 87;
            // 
            // keyNum1
            // 
            this.keyNum1.BackColor = System.Drawing.Color.FromArgb(246, 246, 246);
            this.keyNum1.BtnBackColor = System.Drawing.Color.FromArgb(207, 214, 226);
            this.keyNum1.BtnForeColor = System.Drawing.Color.Black;
            this.keyNum1.Location = new System.Drawing.Point(12, 141);
            this.keyNum1.Margin = new System.Windows.Forms.Padding(0);
            this.keyNum1.Name = "keyNum1";
            this.keyNum1.Size = new System.Drawing.Size(273, 226);
            this.keyNum1.TabIndex = 91;
            // 
            // txtSmallChange
            // 
            this.txtSmallChange.BorderColor = System.Drawing.Color.FromArgb(197, 197, 197);
            this.txtSmallChange.Font = new System.Drawing.Font("微软雅黑", 15.5F, System.Drawing.FontStyle.Bold);
            this.txtSmallChange.Location = new System.Drawing.Point(28, 84);
            this.txtSmallChange.Margin = new System.Windows.Forms.Padding(0);
            this.txtSmallChange.MaxLength = 32767;
            this.txtSmallChange.Multiline = false;
            this.txtSmallChange.Name = "txtSmallChange";
            this.txtSmallChange.PasswordChar = '\0';
            this.txtSmallChange.ReadOnly = false;
            this.txtSmallChange.Size = new System.Drawing.Size(244, 41);
            this.txtSmallChange.TabIndex = 0;
            this.txtSmallChange.TextAlignn = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtSmallChange.TextIndex = 0;
            this.txtSmallChange.UseSystemPasswordChar = false;
            this.txtSmallChange.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtSmallChange_KeyDown);
            // 
            // ReturnSmallChange
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(242, 249, 255);
            this.ClientSize = new System.Drawing.Size(300, 381);
            this.Controls.Add(this.txtSmallChange);
            this.Controls.Add(this.keyNum1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pageBorder1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ReturnSmallChange";
            this.RightToLeftLayout = true;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "退零钱";
            this.Load += new System.EventHandler(this.ReturnSmallChange_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
