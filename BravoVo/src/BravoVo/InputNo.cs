/*
 * Collects a voucher or card number, typed or entered on the on-screen keypad, and checks it
 * before the dialog closes. Enter can come from the keypad, the text box, the form's key handler,
 * or a global hot key that is held only while the form is active, and all of these lead to
 * ValidateInfo. Online, with IsShowNo set to "1", ValidateInfo looks up the ticket on the server,
 * builds a MoneyGift or ItemGiftPay from the returned row, and stores the found gift and its
 * amount. On any other path it only limits the length.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using JalnoVo;
using BravoVo.App_Code;
using BravoVo.RetailPos;

namespace BravoVo
{
    /// <summary>
    /// Modal dialog for entering a voucher or card number. It returns OK only after ValidateInfo
    /// passes, and callers read giftModel and Money from it.
    /// </summary>
    public class InputNo : Form
    {
        /// <summary>
        /// Handed to the gift classes that ValidateInfo builds, so the lookup can work against the
        /// payment in progress.
        /// </summary>
        private PayMentForm payMentForm;
        /// <summary>
        /// Only "1" enables the server lookup in ValidateInfo. Any other value leaves only the
        /// 20-character check.
        /// </summary>
        private string IsShowNo = "0";
        private string GiftType = "";
        public InputNo(PayMentForm payMentForm, string IsShowNo, string gtype = "")
        {
            // Must run before the handlers are attached below, because fullBoard1 is only created
            // inside InitializeComponent.
            InitializeComponent();
            this.payMentForm = payMentForm;
            this.IsShowNo = IsShowNo;
            this.GiftType = gtype;
            // Enter is registered as a global hot key only while this form is active, so it does
            // not steal Enter from other windows. The id 50001 must match the check in WndProc.
            this.Activated += (o, args) => { Setting.HotKey.RegisterHotKey(this.Handle, 50001, Setting.HotKey.KeyModifiers.None, Keys.Enter); };
            // Unregistering here frees Enter for other windows whenever this dialog loses focus.
            this.Deactivate += (o, args) => { Setting.HotKey.UnregisterHotKey(this.Handle, 50001); };
            this.fullBoard1.eleClearClick += new System.EventHandler(this.fullBoardNum1_eleClearClick);
            this.fullBoard1.elecloseClick += new System.EventHandler(this.fullBoardNum1_elecloseClick);
            this.fullBoard1.eleenterClick += new System.EventHandler(this.fullBoardNum1_eleenterClick);
        }

        //窗体处理　
        #region 窗口事件处理
        public GiftModel giftModel;
        /// <summary>
        /// Set only by the server lookup path, and giftModel likewise. After a length-only check,
        /// Money keeps its default of 0 and giftModel stays null.
        /// </summary>
        public double Money
        {
            get;
            set;
        }

        #region  click事件　
        #region 数字面板事件 

        private void fullBoardNum1_eleClearClick(object sender, EventArgs e)
        {
            txtId.Text = "";
        }
        private void fullBoardNum1_elecloseClick(object sender, EventArgs e)
        {
            // DialogResult is set before Close, so ShowDialog returns Cancel to the caller.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
        private void fullBoardNum1_eleenterClick(object sender, EventArgs e)
        {
            // On failure, ValidateInfo has already shown its message and the form stays open for
            // another try.
            if (ValidateInfo())
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        /// <summary>
        /// Public counterparts of the keypad's clear and close actions, for callers that drive the
        /// dialog directly.
        /// </summary>
        public void OnClearKeyAction()
        {
            txtId.Text = "";
        }
        public void OnCloseKeyAction()
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
        #endregion

        #region  验证
        public bool ValidateInfo()
        {
            try
            {
                // A server lookup happens only when the number is meant to be shown and the till
                // is online. Otherwise only the 20-character limit on the trimmed input is
                // checked.
                if (IsShowNo == "1" && MenuSetting.MainMenuForm.isInternet == true)
                {
                    CybeLix.GiftTicketClient api = new CybeLix.GiftTicketClient();
                    // The trimmed text is the lookup key. A null result and an empty table both
                    // end in the not-found message.
                    DataTable dt = api.GetGiftCertificateEntity(txtId.Text.Trim());
                    if (dt == null || dt.Rows.Count == 0)
                    {
                        throw new ExceptionInfo("未找到礼券。");
                    }
                    GiftBase gb = null;
                    // Only ticket types "0" and "1" are handled. Any other type is reported as unsupported.
                    if (Quanerel.Core.BaseUtil.VarToStr(dt.Rows[0]["GiftTicketType"]) == "0")
                    {
                        gb = new MoneyGift(payMentForm, dt);
                    }
                    else if (Quanerel.Core.BaseUtil.VarToStr(dt.Rows[0]["GiftTicketType"]) == "1")
                    {
                        gb = new ItemGiftPay(payMentForm, dt);
                    } 
                    else
                    {
                        throw new ExceptionInfo("不支持的礼券类型。");
                    }
                    // The same trimmed number is searched again. Money is read from the gift
                    // object only after that search.
                    giftModel = gb.searchGift(txtId.Text.Trim());
                    Money = Quanerel.Core.BaseUtil.VarToFloat(gb.Money);
                }
                else
                {
                    // For example, a 21-character number is rejected, while an empty entry passes
                    // and returns OK.
                    if (txtId.Text.Trim().Length > 20)
                    {
                        throw new ExceptionInfo("卡号不允许超过20位。");
                    } 
                }
            }
            catch (ExceptionInfo ex)
            {
                // Only ExceptionInfo is caught here. Any other exception from the lookup leaves
                // ValidateInfo and reaches the caller.
                MessageHelper.ShowInfo(ex.Info);
                return false;
            }
            return true;
        }
        #endregion

        public void OnEnterKeyAction()
        {
            if (ValidateInfo())
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }
        #endregion

        private void txtVipId_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                OnEnterKeyAction();
            }
        }
        #endregion

        protected override void WndProc(ref Message message)
        {
            // 0x0312 is WM_HOTKEY, the message raised by the registered Enter hot key.
            if (message.Msg == 0x0312)
            {
                // WParam carries the id given at registration, so other hot keys on this handle
                // are ignored.
                if (message.WParam.ToInt32() == 50001)
                {
                    OnEnterKeyAction();
                }
            }
            // Every message, including a handled hot key, still goes to the base handler.
            base.WndProc(ref message);
        }
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            int WM_KEYDOWN = 0x100;
            int WM_SYSKEYDOWN = 0x104;
            // Enter can reach OnEnterKeyAction from the key handler here, the text box KeyDown and
            // the hot key. Each successful path closes the form.
            if ((msg.Msg == WM_KEYDOWN) || (msg.Msg == WM_SYSKEYDOWN))
            {
                switch (keyData)
                {
                    case Keys.Enter:
                        OnEnterKeyAction();
                        break;
                    case Keys.Escape:
                        this.DialogResult = DialogResult.Cancel;
                        this.Close();
                        break;
                 }
            } 
            // The base handler also runs after Enter or Escape has been handled here.
            return base.ProcessCmdKey(ref msg, keyData);
        }
        private void InputNo_Paint(object sender, PaintEventArgs e)
        {
            // With FormBorderStyle set to None, this one-pixel solid outline is the only frame the
            // dialog has.
            System.Windows.Forms.ControlPaint.DrawBorder(e.Graphics, this.ClientRectangle,
               Color.FromArgb(0x8c, 0xba, 0xdd),
                System.Windows.Forms.ButtonBorderStyle.Solid);
        }

        #region  表单设计器

        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so this branch is skipped, and the
            // child controls are disposed by base.Dispose.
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
            this.panel7 = new System.Windows.Forms.Panel();
            this.txtId = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.pageBorder1 = new BravoVo.UserControls.function.pageBorder();
            this.fullBoard1 = new BravoVo.UserControls.FullBoardNum();
            this.panel7.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel7
            // 
            this.panel7.BackColor = System.Drawing.Color.FromArgb(246, 246, 246);
            this.panel7.Controls.Add(this.txtId);
            this.panel7.Controls.Add(this.label2);
            this.panel7.Location = new System.Drawing.Point(3, 31);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(678, 80);
            this.panel7.TabIndex = 38;
            // 
            // txtId
            // 
            this.txtId.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtId.Font = new System.Drawing.Font("微软雅黑", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtId.Location = new System.Drawing.Point(86, 20);
            this.txtId.Name = "txtId";
            this.txtId.Size = new System.Drawing.Size(384, 36);
            this.txtId.TabIndex = 31;
            this.txtId.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtVipId_KeyDown);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.Location = new System.Drawing.Point(21, 30);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(59, 16);
            this.label2.TabIndex = 38;
            this.label2.Text = "券号：";
            // 
            // pageBorder1
            // 
            this.pageBorder1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pageBorder1.labStrText = "号码";
            this.pageBorder1.Location = new System.Drawing.Point(0, 0);
            this.pageBorder1.Margin = new System.Windows.Forms.Padding(0);
            this.pageBorder1.Name = "pageBorder1";
            this.pageBorder1.Size = new System.Drawing.Size(681, 326);
            this.pageBorder1.TabIndex = 40;
            // 
            // fullBoard1
            // 
            this.fullBoard1.BackColor = System.Drawing.Color.FromArgb(246, 246, 246);
            this.fullBoard1.Location = new System.Drawing.Point(16, 114);
            this.fullBoard1.Name = "fullBoard1";
            this.fullBoard1.ShowType = null;
            this.fullBoard1.Size = new System.Drawing.Size(652, 204);
            this.fullBoard1.TabIndex = 77;
            // 
            // InputNo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(246, 246, 246);
            this.ClientSize = new System.Drawing.Size(681, 326);
            this.Controls.Add(this.fullBoard1);
            this.Controls.Add(this.panel7);
            this.Controls.Add(this.pageBorder1);
            this.ForeColor = System.Drawing.Color.Black;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InputNo";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "输入号码";
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.InputNo_Paint);
            this.panel7.ResumeLayout(false);
            this.panel7.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.Label label2;
        /// <summary>
        /// Public, so code outside the form can read or prefill the entered number.
        /// </summary>
        public System.Windows.Forms.TextBox txtId;
        private BravoVo.UserControls.function.pageBorder pageBorder1;
        /// <summary>
        /// Its clear, close and enter events are attached in the constructor, not by the designer.
        /// </summary>
        private BravoVo.UserControls.FullBoardNum fullBoard1; 
        #endregion
    }
}
