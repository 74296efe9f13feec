using System;
using System.Drawing;
using System.Windows.Forms;
using JalnoVo;
using BravoVo.App_Code;
using BravoVo.MenuSetting;
using Factoty_PayUnionPay;
using PelroTor;

namespace BravoVo.UserControls.UserControlPay
{
    /// <summary>
    /// 银联扫码支付：扫入顾客付款码后回车，由所选银联接口（MainMenuForm.ppc）收本单未付金额；
    /// 接口回 Status "2" 即支付成功（isPaySuccess），"0" 显示错误信息，可重扫。
    /// </summary>
    public class UnionPay_SM : Form
    {
        /// <summary>
        /// 是否支付成功
        /// </summary>
        public bool isPaySuccess = false;

        protected readonly PayMentForm paymentFormInfo;
        protected readonly string payTypeId;
        protected readonly System.Windows.Forms.TextBox txtPayCode = new System.Windows.Forms.TextBox();
        protected readonly Label lbMsg = new Label();
        protected readonly Label lbTitle = new Label();

        public UnionPay_SM(PayMentForm paymentForm, string payTypeId)
        {
            this.paymentFormInfo = paymentForm;
            this.payTypeId = payTypeId;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ShowInTaskbar = false;
            this.ClientSize = new Size(400, 180);
            this.Text = "银联支付";
            this.lbTitle.SetBounds(20, 15, 360, 30);
            this.lbTitle.Font = new Font("微软雅黑", 14F);
            this.lbTitle.Text = "应付：￥" + paymentForm.TheOweAmt + "元";
            this.txtPayCode.SetBounds(20, 60, 360, 30);
            this.txtPayCode.Font = new Font("微软雅黑", 14F);
            this.lbMsg.SetBounds(20, 105, 360, 60);
            this.lbMsg.ForeColor = Color.Red;
            this.lbMsg.Text = "请扫描顾客付款码，回车确认，Esc取消。";
            this.Controls.Add(this.lbTitle);
            this.Controls.Add(this.txtPayCode);
            this.Controls.Add(this.lbMsg);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            const int WM_KEYDOWN = 0x100;
            const int WM_SYSKEYDOWN = 0x104;
            if ((msg.Msg == WM_KEYDOWN) || (msg.Msg == WM_SYSKEYDOWN))
            {
                switch (keyData)
                {
                    case Keys.Enter:
                        this.Pay();
                        return true;
                    case Keys.Escape:
                        this.DialogResult = DialogResult.Cancel;
                        this.Close();
                        return true;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// 付款：参数为单号、付款码、扫码类型、POS 机号、操作员号。
        /// </summary>
        public void Pay()
        {
            string payCode = this.txtPayCode.Text.Trim();
            if (this.txtPayCode.Visible && string.IsNullOrEmpty(payCode))
            {
                this.lbMsg.Text = "请扫描顾客付款码。";
                return;
            }
            this.txtPayCode.Enabled = false;
            OtherPayResult rst;
            try
            {
                rst = MainMenuForm.ppc.Pay(paymentFormInfo.TheOweAmt, paymentFormInfo.theMainId, payCode, PayUnion_SM.payType, User.posId, User.userId);
            }
            catch (Exception ex)
            {
                Share.Log("银联支付异常：" + ex.Message, true);
                rst = new OtherPayResult() { Status = "0", Msg = "银联支付异常：" + ex.Message };
            }
            Share.Log("银联支付(" + payTypeId + ")结果：" + rst.Status + " " + rst.Msg, true);
            if (rst.Status == "2")
            {
                this.isPaySuccess = true;
                this.DialogResult = DialogResult.OK;
                this.Close();
                return;
            }
            this.lbMsg.Text = rst.Msg;
            this.txtPayCode.Enabled = true;
            this.txtPayCode.SelectAll();
            this.txtPayCode.Focus();
        }
    }

    /// <summary>
    /// 银联刷卡支付：不扫码，回车后由银联终端读卡收款（其余同 UnionPay_SM）。
    /// </summary>
    public class UnionPay_YL : UnionPay_SM
    {
        public UnionPay_YL(PayMentForm paymentForm, string payTypeId)
            : base(paymentForm, payTypeId)
        {
            this.Text = "银联刷卡";
            this.txtPayCode.Visible = false;
            this.lbMsg.Text = "回车后请在银联终端刷卡，Esc取消。";
        }
    }
}
