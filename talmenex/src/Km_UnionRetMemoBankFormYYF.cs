/*
 * Gathers the original order details for refunding a wallet or UnionPay payment and returns them,
 * with a payment-method code, through public properties after base.FunOk. For CardType "FY" or
 * "FY2" the constructor relabels the form: the second box then holds a date, and a fourth payment
 * method can be selected. FunOk reads the radio buttons and enforces input rules only when RetType
 * is "退货交易".
 */
using System;
using System.Windows.Forms;

namespace talmenex
{
    /// <summary>
    /// 银联POS交易,输入参数
    /// </summary>
    public partial class Km_UnionRetMemoBankFormYYF : talmenex.Km_UnionBaseForm
    {
        /// <summary>
        /// Replaced by the constructor's argument; its RetType and CardType steer the title, labels
        /// and validation.
        /// </summary>
        Km_UnionPayParm _auo_param = new Km_UnionPayParm();//输入参数
        public string Returns { get; set; }//1,同意,0,不同意
        public string OrgSerialNo { get; set; }//原交易订单号
        /// <summary>
        /// Holds what was typed into txt_param2: a refund number normally, or a YYYYMMDD date for
        /// FY and FY2.
        /// </summary>
        public string OrgAuthId { get; set; }//原交易退款号或日期
        public string OrgReferNo { get; set; }//原交易付款方式

        public Km_UnionRetMemoBankFormYYF()
        {
            InitializeComponent();
        }
        /// <summary>
        /// 初始化窗体
        /// </summary>
        public Km_UnionRetMemoBankFormYYF(Km_UnionPayParm auo_param)
        {
            InitializeComponent();
            this.SetForeform(this.Handle);
            this.Activate();

            _auo_param = auo_param;
            InitOpen(_auo_param);
        }
        //启动界面
        private void InitOpen(Km_UnionPayParm auo_param)
        {
            // RetType doubles as the title text, except "重打印", which is shown with its own
            // wording.
            if (auo_param.RetType == "重打印")
            {
                lb_title.Text = "重打印交易";
            }
            else
            {
                lb_title.Text = auo_param.RetType;
            }
            //度小满退货只需填写平台交易订单号
            if (auo_param.CardType == "FY" || auo_param.CardType == "FY2")
            {
                lb_param1.Text = "原交易订单号(F2):";
                lb_param2.Text = "  原交易日期(F3):";
                lb_info.Text = "注意：1.退款仅需输入原交易订单号\n2.大于30天内的退款才需要填写原交易日期\n3.交易时间格式:YYYYMMDD，如20210705";
                // Made visible only here, so F7 and the code "3" in FunOk can be reached only for
                // these card types.
                rbtnYpay.Visible = true;
            }
        }

        private void Km_RetMemoBankForm_Load(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// 搞定
        /// </summary>
        private void button_ok_Click(object sender, EventArgs e)
        {
            FunOk();
        }
        /// <summary>
        /// 取消
        /// </summary>
        private void button_cancle_Click(object sender, EventArgs e)
        {
            Returns = "";
            FunCan();
        }


        /// <summary>
        /// 是否是数字
        /// </summary>
        /// <param name="oText"></param>
        /// <returns></returns>
        private bool isNumberic(string oText)
        {
            // Convert.ToInt32 returns 0 for null, so null counts as numeric and surrounding
            // whitespace is accepted. Text outside the Int32 range, such as "12345678901", throws
            // and gives false.
            try
            {
                var result = Convert.ToInt32(oText);
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// 取消
        /// </summary>
        public override void FunCan()
        {
            Returns = "";
            base.FunCan();
        }
        /// <summary>
        /// 确定
        /// </summary>
        public override void FunOk()
        {
            Returns = "1";
            OrgSerialNo = txt_param1.Text.Trim();
            OrgAuthId = txt_param2.Text.Trim();
            OrgReferNo = "";//2微信交易,1支付宝交易,3翼支付交易,9银联交易
            // The buttons are checked in order. With none of the WeChat, Alipay or third-method
            // buttons selected, the code falls through to "9", which covers the UnionPay button.
            if (rbwx.Checked)
            {
                OrgReferNo = "2";
            }
            else if (rbzfb.Checked)
            {
                OrgReferNo = "1";
            }
            else if (rbtnYpay.Checked)
            {
                OrgReferNo = "3";
            }
            else
            {
                OrgReferNo = "9";
            }

            // Other RetTypes pass with no checks. For FY and FY2 only the order number is
            // required. For other card types either box may be filled, e.g. an empty order number
            // with refund number "R1" is accepted.
            if (_auo_param.RetType == "退货交易")
            {
                //度小满退货只需填写平台交易订单号
                if (_auo_param.CardType == "FY" ||_auo_param.CardType=="FY2")
                {
                    if (string.IsNullOrEmpty(this.OrgSerialNo))
                    {
                        MessageBox.Show("请输入原交易订单号!", "提示");
                        txt_param1.Focus();
                        return;
                    }
                }
                else if (string.IsNullOrEmpty(this.OrgSerialNo) && string.IsNullOrEmpty(this.OrgAuthId))
                {
                    MessageBox.Show("请输入原交易平台订单号或原交易官方退款号进行退款!", "提示");
                    txt_param1.Focus();
                    return;
                }
            }
            base.FunOk();
        }

        private void Km_RetMemoBankForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F2)
            {
                txt_param1.Focus();
            }
            if (e.KeyCode == Keys.F3)
            {
                txt_param2.Focus();
            }
            if (e.KeyCode == Keys.F4)
            {
                rbwx.Checked = true;
                
            }
            if (e.KeyCode == Keys.F5)
            {
                rbzfb.Checked = true;
                
            }
            if (e.KeyCode == Keys.F6)
            {
                rbun.Checked = true;
            }
            // The visibility guard keeps the hidden button from being selected outside FY and FY2.
            if (e.KeyCode == Keys.F7 && rbtnYpay.Visible)
            {
                rbtnYpay.Checked = true;
            }
        }

        private void Km_UnionRetMemoBankForm_Shown(object sender, EventArgs e)
        {
            SetMouseClick(this.Location.X + 10, this.Location.Y + 20);
        }
    }


}
