using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using DorraVik;
using JalnoVo;
using BravoVo.App_Code;
using PelroTor;

namespace BravoVo.UserControls.UserControlPay
{
    /// <summary>
    /// 刷脸支付等待窗：显示后在后台线程调用享钱支付（EvtatixPayBLL.PaymentByShop_s，不带付款码，
    /// 由顾客刷脸完成），完成后关闭。入参与结果都经静态字段传递。
    /// </summary>
    public class WxFacePayLoading : Form
    {
        public static string CustId;
        public static string EvtatixBranchId;
        public static string Money;
        public static string offLineTradeNo;
        public static string EvtatixCustKey;

        /// <summary>
        /// 支付接口返回值，0 为成功
        /// </summary>
        public static int evtatixResult;
        public static EvtatixLastPayResult evtatixPayResult = new EvtatixLastPayResult();
        public static string ErrorMsg = "";

        public WxFacePayLoading()
        {
            this.FormBorderStyle = FormBorderStyle.None;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ShowInTaskbar = false;
            this.ClientSize = new Size(320, 80);
            Label lbMsg = new Label();
            lbMsg.Dock = DockStyle.Fill;
            lbMsg.TextAlign = ContentAlignment.MiddleCenter;
            lbMsg.Font = new Font("微软雅黑", 12F);
            lbMsg.Text = "请顾客刷脸支付 ￥" + Money + " ...";
            this.Controls.Add(lbMsg);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            evtatixResult = -1;
            evtatixPayResult = new EvtatixLastPayResult();
            ErrorMsg = "";
            string productType = BufferList.GetSysSettingById("EvtatixDefaultType").Value;
            Thread payThread = new Thread(() =>
            {
                try
                {
                    EvtatixLastPayResult payResult = new EvtatixLastPayResult();
                    evtatixResult = EvtatixPayBLL.PaymentByShop_s(CustId, EvtatixBranchId, User.posBranchName, "", User.userName, "", User.userId, User.userName,
                        "", User.posId, "0", Convert.ToDouble(Money), offLineTradeNo, EvtatixCustKey, productType, "", _SysSetting.EvtatixProductType, "V20.29.15.20220930", ref payResult);
                    evtatixPayResult = payResult;
                    if (evtatixResult != 0)
                    {
                        byte[] msg = new byte[512];
                        LibEvtatixAPI.GetErrorMessage_s(msg, msg.Length);
                        ErrorMsg = System.Text.Encoding.Default.GetString(msg).TrimEnd('\0');
                    }
                }
                catch (Exception ex)
                {
                    evtatixResult = -1;
                    ErrorMsg = ex.Message;
                }
                this.BeginInvoke(new Action(() => this.Close()));
            });
            payThread.IsBackground = true;
            payThread.Start();
        }
    }
}
