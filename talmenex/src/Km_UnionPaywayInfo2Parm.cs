/*
 * Collects a six-character original voucher number in txt_parm2 and an order number in txt_info.
 * Enter in txt_parm2 moves on to txt_info only when it holds six characters, and Enter in txt_info
 * runs FunOk. FunOk stores both values in Returns and OrgNo and closes through the base form only
 * when both are valid. FunCan clears Returns. Type chooses the order-number prompt, and a
 * non-empty parm replaces the voucher label.
 */
using System;
using System.Windows.Forms;

namespace talmenex
{
    /// <summary>
    /// 扫码账号信息
    /// </summary>
    public partial class Km_UnionPaywayInfo2Parm : Km_UnionBaseForm
    {
        /// <summary>
        /// 扫码账号信息
        /// </summary>
        public Km_UnionPaywayInfo2Parm()
        {
            InitializeComponent();

        }

        /// <summary>
        /// 扫码账号信息
        /// </summary>
        /// <param name="Type">L:龙扫码;W:微信/支付宝;S:银商账号;Y:银行账号;E:信e付账号;N:云闪付账号/二维码</param>
        public Km_UnionPaywayInfo2Parm(string Type, string parm)
        {
            InitializeComponent();
            // Reading Handle creates the window handle before it is passed to SetForeform.
            this.SetForeform(this.Handle);
            this.Activate();

            InitOpen(Type, parm);
        }

        private void InitOpen(string Type, string parm)
        {
            // The Type checks are independent; unmatched Types keep the designer label, and only
            // W1 also moves focus to the voucher box.
            if (Type == "L")
            {
                lb_info.Text = "请扫描或输入龙支付账号";
            }
            if (Type == "L1")
            {
                lb_info.Text = "请扫描或输入龙支付订单号";
            }

            if (Type == "W")
            {
                lb_info.Text = "请扫描或输入微信支付宝账号";
            }
            if (Type == "W1")
            {
                lb_info.Text = "微信/支付宝订单号";
                txt_parm2.Focus();
            }

            if (Type == "N")
            {
                lb_info.Text = "请扫描或输入二维码账号";
            }
            if (Type == "N1")
            {
                lb_info.Text = "银联二维码订单号";
            }

            if (Type == "Y")
            {
                lb_info.Text = "请扫描或输入银行卡订单号";
            }

            if (Type == "S")
            {
                lb_info.Text = "请扫描或输入银商订单号";
            }

            if (Type == "E")
            {
                lb_info.Text = "请扫描或输入信e付订单号";
            }

            if (Type == "P")
            {
                lb_info.Text = "请扫描或输入原交易平台流水号";
            }

            if (Type == "A")
            {
                lb_info.Text = "请扫描或输入平台订单号";
            }

            if (Type == "H")
            {
                lb_info.Text = "请扫描或输入原支付商户交易编号";
            }
            if (Type == "M")
            {
                lb_info.Text = "请扫描或输入系统订单号";
            }
            if (Type == "D")
            {
                lb_info.Text = "请扫描或输入原始订单号";
            }
            if (parm != "")
            {
                lb_parm.Text = parm;
            }
        }

        /// <summary>
        /// 输入账号
        /// </summary>
        public string Returns { get; set; }


        /// <summary>
        /// 原商户号
        /// </summary>
        public string OrgNo { get; set; }

        #region 方法
        /// <summary>
        /// Both properties are set before validation, so a rejected attempt still leaves them
        /// updated. The voucher length is checked first, e.g. "12345" refocuses txt_parm2 and the
        /// form stays open.
        /// </summary>
        public override void FunOk()
        {
            Returns = txt_info.Text;
            OrgNo = txt_parm2.Text;
            if (txt_parm2.Text.Length != 6)
            {
                txt_parm2.Focus();
                return;
            }
            if (Returns == "")
            {
                txt_info.Focus();
                return;
            }
            base.FunOk();
        }

        public override void FunCan()
        {
            this.Returns = "";
            base.FunCan();
        }
        #endregion

        private void txt_info_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                FunOk();
            }

        }

        private void Km_UnionPaywayInfo_Shown(object sender, EventArgs e)
        {
            // Same screen point as the other scan form: 10 px right of and 20 px below the
            // top-left corner.
            SetMouseClick(this.Location.X + 10, this.Location.Y + 20);
        }

        private void txt_parm2_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // Enter with a voucher of any length other than six does nothing, so focus stays
                // here.
                if (txt_parm2.Text.Length != 6)
                {
                    return;
                }
                else
                {
                    txt_info.Focus();
                }
            }
        }
    }
}
