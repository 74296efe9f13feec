/*
 * Signs the register in to the UnionPay card channel, the scan-code channel, or both, as chosen by
 * two check boxes that start out checked. Confirming by button or Enter sends the card request
 * first and then the scan-code request. Each request is built with the current POS and operator
 * ids, sent through UnionPay_HFST, logged, and answered with a message. The form reports OK once
 * the selected steps have run, whatever their response codes. An exception from either call is
 * logged and rethrown, which stops the sequence before DialogResult is set.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using BravoVo.UserControls;
using Factoty_PayUnionPay;

namespace BravoVo.FuctionForm
{
    /// <summary>
    /// 签到
    /// </summary>
    public class SignIn : Pageborder
    {
        public SignIn()
        {
            InitializeComponent();
            this.EscBtn.Click += new EventHandler((o, args) =>
            {
                this.OnCloseKeyAction();
            });
            this.ConfrimBtn.Click += new EventHandler((o, args) =>
            {
                OnEnterKeyAction();
            });
            // Both channels start selected, so pressing Enter right away signs in to both.
            this.chkYL.Checked = true;
            this.chkSM.Checked = true;
        }

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Escape closes through btn_close_Click without setting DialogResult, and Enter runs the
        /// sign-in. Every key is then passed on to the base handler.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            const int WM_KEYDOWN = 0x100;
            const int WM_SYSKEYDOWN = 0x104;

            if ((msg.Msg == WM_KEYDOWN) || (msg.Msg == WM_SYSKEYDOWN))
            {
                switch (keyData)
                {
                    case Keys.Escape:
                        btn_close_Click(null, null);
                        break;
                    case Keys.Enter:
                        OnEnterKeyAction();
                        break;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        #region 各种事件

        //关闭按钮
        private void btn_close_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 关闭
        /// </summary>
        public void OnCloseKeyAction()
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// 确认
        /// </summary>
        public void OnEnterKeyAction()
        {
            // retStr is shared by both branches, and the scan-code branch overwrites the card
            // reply. If neither box is checked, no request is sent and the form still returns OK.
            string retStr = "";
            if (this.chkYL.Checked)
            {
                InPara_YL log = new InPara_YL();
                log.Pos_Id = PelroTor.User.posId;
                log.OperNo = PelroTor.User.userId;
                log.TranType = "05";
                log.TranAmt = "";//交易金额
                log.OrgDate = "";
                log.OrgTraceNo = "";
                log.OrgReferNo = "";
                log.InputMode = "";
                log.LrcData = "";
                log.AppendData = "";
                string jsonstr = UnionPay_HFST.GetParaStr("YL", log);
                Share.Log("[银联支付-签到]输入：" + jsonstr, true);
                // The card call fills this 1000-byte buffer from the element passed by ref, and
                // the whole buffer is decoded with the default code page.
                byte[] Rtbuff = new byte[1000];
                Share.Log("[银联支付-签到]调用开始", true);
                try
                {
                    UnionPay_HFST.AllPaySoftposMain(jsonstr, ref Rtbuff[0]);
                    retStr = System.Text.Encoding.Default.GetString(Rtbuff);
                    // The card reply is checked only when the decoded text is non-empty. "00"
                    // counts as success, and any other code shows the channel's RespName text.
                    if (!string.IsNullOrEmpty(retStr))
                    {
                        if (UnionPay_HFST.GetParaInfo("YL", "RespCode", retStr) != "00")
                        {
                            MessageHelper.ShowInfo("银联支付:" + UnionPay_HFST.GetParaInfo("YL", "RespName", retStr).Trim());
                        }
                        else
                        {
                            MessageHelper.ShowInfo("银联支付签到成功");
                        }
                    }
                    Share.Log("[银联支付-签到]调用结束" + retStr, true);
                }
                catch (Exception ex)
                {
                    // Logs the message and rethrows, so the scan-code step and the DialogResult
                    // assignment are skipped.
                    Share.Log("[银联支付-签到]调用结束" + ex.Message, true);
                    throw ex;
                }
            }

            if (this.chkSM.Checked)
            {
                InPara_SM log = new InPara_SM();
                log.Pos_Id = PelroTor.User.posId;
                log.OperNo = PelroTor.User.userId;
                log.TranType = "05";
                log.TranAmt = "";
                log.OrgDate = "";
                log.OrgTraceNo = "";
                log.OrgReferNo = "";
                log.InputMode = "";
                log.QRCodeInfo = "";
                log.LrcData = "";
                log.AppendData = "";
                string jsonstr = UnionPay_HFST.GetParaStr("SM", log);
                Share.Log("[扫码支付-签到]输入：" + jsonstr, true);
                byte[] Rtbuff = new byte[1000];

                try
                {
                    UnionPay_HFST.ScanPayMain(jsonstr, ref Rtbuff[0]);
                    retStr = System.Text.Encoding.Default.GetString(Rtbuff);
                    // Unlike the card branch, the scan-code reply is checked without an empty
                    // test, and it is logged only after the result message has been shown.
                    if (UnionPay_HFST.GetParaInfo("SM", "RespCode", retStr) != "00")
                    {
                        MessageHelper.ShowInfo("扫码支付:" + UnionPay_HFST.GetParaInfo("SM", "RespName", retStr).Trim());
                    }
                    else
                    {
                        MessageHelper.ShowInfo("扫码支付签到成功");
                    }
                    Share.Log("[扫码支付-签到]返回：" + retStr, true);
                }
                catch (Exception ex)
                {
                    Share.Log("[扫码支付-签到]调用结束" + ex.Message, true);
                    throw ex;
                }
            }
            // Set even when a channel returned a failure code; failures are reported only through
            // the messages.
            this.DialogResult = DialogResult.OK;

        }
        #endregion
    
        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only when it exists and disposal was explicit.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.ConfrimBtn = new BravoVo.UserControls.enterCon();
            this.EscBtn = new BravoVo.UserControls.enterCon();
            this.chkYL = new System.Windows.Forms.CheckBox();
            this.chkSM = new System.Windows.Forms.CheckBox();
            this.panCon.SuspendLayout();
            this.SuspendLayout();
            // 
            // labtit
            // 
            this.labtit.Size = new System.Drawing.Size(37, 20);
            this.labtit.Text = "签到";
            // 
            // panCon
            // 
            this.panCon.Controls.Add(this.chkSM);
            this.panCon.Controls.Add(this.chkYL);
            this.panCon.Controls.Add(this.ConfrimBtn);
            this.panCon.Controls.Add(this.EscBtn);
            this.panCon.Size = new System.Drawing.Size(318, 219);
            // 
            // ConfrimBtn
            // 
            this.ConfrimBtn.BackgroundImage = global::BravoVo.Properties.Resources.btn_blue;
            this.ConfrimBtn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ConfrimBtn.defaultBackImage = global::BravoVo.Properties.Resources.btn_blue;
            this.ConfrimBtn.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ConfrimBtn.IsActive = 0;
            this.ConfrimBtn.labColor = System.Drawing.Color.White;
            this.ConfrimBtn.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ConfrimBtn.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ConfrimBtn.labStrText = "确定 Enter";
            this.ConfrimBtn.Location = new System.Drawing.Point(42, 129);
            this.ConfrimBtn.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ConfrimBtn.Name = "ConfrimBtn";
            this.ConfrimBtn.Size = new System.Drawing.Size(100, 32);
            this.ConfrimBtn.TabIndex = 188;
            // 
            // EscBtn
            // 
            this.EscBtn.BackgroundImage = global::BravoVo.Properties.Resources.btn_white;
            this.EscBtn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.EscBtn.defaultBackImage = global::BravoVo.Properties.Resources.btn_white;
            this.EscBtn.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.EscBtn.ForeColor = System.Drawing.SystemColors.Desktop;
            this.EscBtn.IsActive = 0;
            this.EscBtn.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.EscBtn.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.EscBtn.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.EscBtn.labStrText = "取消 Esc";
            this.EscBtn.Location = new System.Drawing.Point(173, 129);
            this.EscBtn.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.EscBtn.Name = "EscBtn";
            this.EscBtn.Size = new System.Drawing.Size(100, 32);
            this.EscBtn.TabIndex = 186;
            // 
            // chkYL
            // 
            this.chkYL.AutoSize = true;
            this.chkYL.Location = new System.Drawing.Point(85, 49);
            this.chkYL.Name = "chkYL";
            this.chkYL.Size = new System.Drawing.Size(48, 16);
            this.chkYL.TabIndex = 189;
            this.chkYL.Text = "银联";
            this.chkYL.UseVisualStyleBackColor = true;
            // 
            // chkSM
            // 
            this.chkSM.AutoSize = true;
            this.chkSM.Location = new System.Drawing.Point(173, 49);
            this.chkSM.Name = "chkSM";
            this.chkSM.Size = new System.Drawing.Size(48, 16);
            this.chkSM.TabIndex = 190;
            this.chkSM.Text = "扫码";
            this.chkSM.UseVisualStyleBackColor = true;
            // 
            // SignIn
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(320, 250);
            this.Name = "SignIn";
            this.ShowIcon = false;
            this.Text = "便民服务";
            this.panCon.ResumeLayout(false);
            this.panCon.PerformLayout();
            this.ResumeLayout(false);

        }
        private UserControls.enterCon ConfrimBtn;
        private UserControls.enterCon EscBtn;
        private CheckBox chkSM;
        private CheckBox chkYL;


        #endregion
    }
}
