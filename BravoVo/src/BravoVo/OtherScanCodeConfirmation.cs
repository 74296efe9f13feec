/*
 * Collects an order number that the operator types in to confirm a scan-code payment by hand, and
 * reports it through the static confirmationOrderId once the dialog closes with OK. Enter or the
 * confirm button runs ValidateInfo, and the dialog closes only if the trimmed value has at least
 * ten characters. Escape or the cancel button closes with Cancel and leaves confirmationOrderId
 * unchanged.
 */
using DorraVik;
using System;
using System.Windows.Forms;
using JalnoVo;
using VelleVel;
using BravoVo.App_Code;

namespace BravoVo
{
    /// <summary>
    /// 第三方扫码支付主动确认控件
    /// </summary>
    public partial class OtherScanCodeConfirmation : Form
    {
        /// <summary>
        /// 确认订单编号
        /// </summary>
        public static string confirmationOrderId = "";
        /// <summary>
        /// Both buttons and the Escape and Enter keys lead to the same two actions, so clicks and
        /// key presses behave alike.
        /// </summary>
        public OtherScanCodeConfirmation()
        {
            InitializeComponent();
            this.EscBtn.Click += (o, args) =>
            {
                OnCloseKeyAction();
            };
            this.ConfrimBtn.Click += (o, args) =>
            {
                OnEnterKeyAction();
            };
            this.txtPayCode.Focus();
        }
        #region 捕获按键
        /// <summary>
        /// 监听键盘事件
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="keyData"></param>
        /// <returns></returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            //当键盘按下时发生
            const int WM_KEYDOWN = 0x100;
            //当系统键按下时发生
            const int WM_SYSKEYDOWN = 0x104;

            if ((msg.Msg == WM_KEYDOWN) || (msg.Msg == WM_SYSKEYDOWN))
            {
                switch (keyData)
                {
                    case Keys.Escape:
                        this.OnCloseKeyAction();//取消
                        break;
                    case Keys.Enter:
                        this.OnEnterKeyAction();//确定
                        break;
                    default:
                        break;
                }

            }
            // The key is still handed to base processing after the action runs, so the return
            // value is whatever the base class reports.
            return base.ProcessCmdKey(ref msg, keyData);//调用系统按键处理
        }
        #endregion

        #region 取消确认方法
        /// <summary>
        /// 确认方法
        /// </summary>
        public void OnEnterKeyAction()
        {
            if (ValidateInfo())
            {
                // OK is set only after validation has stored the order number, so a caller that
                // sees OK can read confirmationOrderId.
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }
        /// <summary>
        /// 取消关闭方法
        /// </summary>
        public void OnCloseKeyAction()
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
        #endregion

        #region 效验控件值
        /// <summary>
        /// 效验控件值
        /// </summary>
        /// <returns></returns>
        public bool ValidateInfo()
        {
            /**
            * 人工确认失败,须操作员明确知道消费者是否已经支付成功，
            * 若不确定，不建议操作此流程，可通过查询、手机收款记录等方式确认订单支付结果，
            * 存在将已支付订单重复发起支付情况
           */

            string orderId = this.txtPayCode.Text.Trim();
            // The length is taken after Trim. For example, "  123456789  " counts as 9 characters
            // and is rejected, and a blank entry counts as 0.
            if (orderId.Length >= 10)
            {
                // This field is static and shared by every instance, and it is written only on
                // success. An earlier value therefore stays until the next valid entry.
                confirmationOrderId = orderId;
                return true;
            }
            else
            {
                MessageHelper.ShowInfo("输入订单号格式有误,不能小于10位");
                return false;
            }
        }
        #endregion
    }
}
