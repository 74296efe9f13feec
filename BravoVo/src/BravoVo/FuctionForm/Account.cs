/*
 * Runs a settlement for the logged-in POS user through one of two channels, card (YL) or scan
 * (SM), picked with radio buttons. The confirm button and the Enter key both call AccountInfo. It
 * builds the channel's request, serializes it with GetParaStr and sends it through the matching
 * UnionPay_HFST entry point. It logs both the request and the reply, checks RespCode, and prints
 * the slip only on success. Only a successful run sets DialogResult to OK, while Esc or the cancel
 * button close the form.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using BravoVo.UserControls;
using Factoty_PayUnionPay;
using BravoVo.UnionPay;

namespace BravoVo.FuctionForm
{
    /// <summary>
    /// 结算
    /// </summary>
    public class Account : Pageborder
    {
        /// <summary>
        /// Settlement dialog. The radio buttons allow exactly one channel per run, and card (YL) is
        /// selected by default.
        /// </summary>
        public Account()
        {
            InitializeComponent();
            // The cancel button goes through OnCloseKeyAction, which sets Cancel, and the confirm
            // button shares OnEnterKeyAction with the Enter key.
            this.EscBtn.Click += new EventHandler((o, args) =>
            {
                this.OnCloseKeyAction();
            });
            this.ConfrimBtn.Click += new EventHandler((o, args) =>
            {
                OnEnterKeyAction();
            });
            radYL.Checked = true;
        }

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Escape and Enter are caught here even when a child control has focus. The key is then
        /// still handed to the base, so other handling continues. Escape takes btn_close_Click,
        /// which closes without assigning DialogResult itself.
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
            // Setting Cancel before Close lets a ShowDialog caller tell cancellation apart from
            // success.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// 确认
        /// </summary>
        public void OnEnterKeyAction()
        {
            // A false result keeps the dialog open and leaves DialogResult unset.
            if (!this.AccountInfo())
            {
                return;
            }
            // For a modally shown dialog, assigning DialogResult closes it, so no Close call is
            // needed.
            this.DialogResult = DialogResult.OK;

        }
        #endregion

        /// <summary>
        /// 结算
        /// </summary>
        public bool AccountInfo()
        {
            // The unselected radio button means QR, so there is no third case.
            if (radYL.Checked)
            {
                // The card request carries the current user's pos id and operator id.
                InPara_YL log = new InPara_YL();
                log.Pos_Id = PelroTor.User.posId;
                log.OperNo = PelroTor.User.userId;
                // "06" is the settlement transaction type. No amount or original-transaction
                // fields are sent.
                log.TranType = "06";
                log.TranAmt = "";//交易金额
                log.OrgDate = "";
                log.OrgTraceNo = "";
                log.OrgReferNo = "";
                log.InputMode = "";
                log.LrcData = "";
                log.AppendData = "";
                string jsonstr = UnionPay_HFST.GetParaStr("YL", log);
                Share.Log("[银联支付-结算]输入：" + jsonstr, true);
                // The reply buffer is fixed at 1000 bytes and decoded whole with the default code
                // page.
                byte[] Rtbuff = new byte[1000];

                // Passing the first element by reference lets the call write its reply straight
                // into the array.
                UnionPay_HFST.AllPaySoftposMain(jsonstr, ref Rtbuff[0]);
                // Decoding all 1000 bytes keeps any unused tail as NUL characters in retStr, and
                // that string is what gets logged and parsed.
                string retStr = System.Text.Encoding.Default.GetString(Rtbuff);

                Share.Log("[银联支付-结算]输入：" + retStr, true);
                // Any non-"00" code shows a fixed failure text instead of RespName and returns
                // before anything is printed.
                if (UnionPay_HFST.GetParaInfo("YL", "RespCode", retStr) != "00")
                {
                    MessageHelper.ShowInfo("银联支付:结算失败");
                    return false;
                }
                MessageHelper.ShowInfo("银联支付:结算成功");
            }
            else
            {
                // The scan request mirrors the card one but adds a QRCodeInfo field, which is left
                // empty for settlement.
                InPara_SM log = new InPara_SM();
                log.Pos_Id = PelroTor.User.posId;
                log.OperNo = PelroTor.User.userId;
                log.TranType = "06";
                log.TranAmt = "";
                log.OrgDate = "";
                log.OrgTraceNo = "";
                log.OrgReferNo = "";
                log.InputMode = "";
                log.QRCodeInfo = "";
                log.LrcData = "";
                log.AppendData = "";
                string jsonstr = UnionPay_HFST.GetParaStr("SM", log);
                Share.Log("[扫码支付-结算]输入：" + jsonstr, true);
                byte[] Rtbuff = new byte[1000];


                // The QR settlement goes through ScanPayMain with the same buffer contract as the
                // card call.
                UnionPay_HFST.ScanPayMain(jsonstr, ref Rtbuff[0]);
                string retStr = System.Text.Encoding.Default.GetString(Rtbuff);
                Share.Log("[扫码支付-结算]输入：" + retStr, true);
                // This uses the same "00" success rule as the card branch, read with the "SM"
                // channel code.
                if (UnionPay_HFST.GetParaInfo("SM", "RespCode", retStr) != "00")
                {
                    MessageHelper.ShowInfo("扫码支付:结算失败");
                    return false;
                }
                MessageHelper.ShowInfo("扫码支付:结算成功");
            }
            // The radio state is read a second time here to choose the slip, so it must match the
            // branch taken above.
            if (radYL.Checked)
            {
                // Print receives the same channel code that was used to build and parse the
                // request.
                UnionPayPrint.Print("YL");
            }
            else
            {
                UnionPayPrint.Print("SM");
            }
            // True lets OnEnterKeyAction set DialogResult to OK, which closes the dialog.
            return true;
        }
        #region Windows 窗体设计器生成的代码

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // Owned components are released only on explicit disposal, and then the base form
            // cleans up its own controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.ConfrimBtn = new BravoVo.UserControls.enterCon();
            this.EscBtn = new BravoVo.UserControls.enterCon();
            this.radSM = new System.Windows.Forms.RadioButton();
            this.radYL = new System.Windows.Forms.RadioButton();
            this.panCon.SuspendLayout();
            this.SuspendLayout();
            // 
            // labtit
            // 
            this.labtit.Size = new System.Drawing.Size(37, 20);
            this.labtit.Text = "结算";
            // 
            // panCon
            // 
            this.panCon.Controls.Add(this.radSM);
            this.panCon.Controls.Add(this.radYL);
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
            // radSM
            // 
            this.radSM.AutoSize = true;
            this.radSM.Location = new System.Drawing.Point(162, 43);
            this.radSM.Name = "radSM";
            this.radSM.Size = new System.Drawing.Size(47, 16);
            this.radSM.TabIndex = 190;
            this.radSM.TabStop = true;
            this.radSM.Text = "扫码";
            this.radSM.UseVisualStyleBackColor = true;
            // 
            // radYL
            // 
            this.radYL.AutoSize = true;
            this.radYL.Location = new System.Drawing.Point(88, 43);
            this.radYL.Name = "radYL";
            this.radYL.Size = new System.Drawing.Size(47, 16);
            this.radYL.TabIndex = 189;
            this.radYL.TabStop = true;
            this.radYL.Text = "银联";
            this.radYL.UseVisualStyleBackColor = true;
            // 
            // Account
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(320, 250);
            this.Name = "Account";
            this.ShowIcon = false;
            this.Text = "银联结算";
            this.panCon.ResumeLayout(false);
            this.panCon.PerformLayout();
            this.ResumeLayout(false);

        }
        private UserControls.enterCon ConfrimBtn;
        private UserControls.enterCon EscBtn;
        /// <summary>
        /// Both radio buttons sit in panCon, and this shared parent is what makes them mutually
        /// exclusive.
        /// </summary>
        private RadioButton radSM;
        private RadioButton radYL;


        #endregion
       
    }
}
