/*
 * Collects the original-transaction details needed to refund or revoke a bank-card or scan-code
 * payment, and changes which inputs are shown by the chosen payment method and the RetType of the
 * parameter passed in. The constructor sets the first layout, and the radio buttons raise
 * rbsk_CheckedChanged to show or hide fields. FunOk checks the inputs against the same mode and
 * copies them into the public properties that a caller reads after base.FunOk. Cancelling leaves
 * Returns empty.
 */
using System;
using System.Windows.Forms;

namespace talmenex
{
    /// <summary>
    /// 银联POS交易,输入参数
    /// </summary>
    public partial class Km_UnionRetMemoBankFormFS : talmenex.Km_UnionBaseForm
    {
        /// <summary>
        /// Replaced by the constructor's argument; its RetType selects the layout and validation
        /// rules throughout the form.
        /// </summary>
        Km_UnionPayParm _auo_param = new Km_UnionPayParm();//输入参数
        /// <summary>
        /// Set to "1" on confirm and "" on cancel; a failed check in FunOk returns before
        /// base.FunOk, after this has already become "1".
        /// </summary>
        public string Returns {  get;set; }//1,同意,0,不同意
        public string OrgTraceNo { get; set; }//原交易终端流水号    
        public string OrgRefNo { get; set; }//原交易参考号    
        public string OrgDate { get; set; }//原交易日期
        /// <summary>
        /// "1" for scan-code and "2" for card, decided in FunOk from the radio buttons.
        /// </summary>
        public string OrgType { get; set; }//退货付款方式
        public Km_UnionRetMemoBankFormFS()
        {
            InitializeComponent();
        }
        /// <summary>
        /// 初始化窗体
        /// </summary>
        public Km_UnionRetMemoBankFormFS(Km_UnionPayParm auo_param)
        {
            InitializeComponent();
            this.SetForeform(this.Handle);
            this.Activate();

            _auo_param = auo_param;
            InitOpen(_auo_param);
        }
        //启用界面
        private void InitOpen(Km_UnionPayParm auo_param)
        {
            lb_title.Text = auo_param.RetType;
            // Pre-fills today's date as MMdd, e.g. "0307" on 7 March, which fits the 4-character
            // limit of txt_param3 and the length check in FunOk.
            txt_param3.Text = DateTime.Now.ToString("MMdd");
            rbsm.Checked = true;
            // Both branches hide the date row, so it appears only when rbsk_CheckedChanged shows
            // it for a card payment outside revoke mode.
            if (auo_param.RetType == "撤消交易")
            {
                label2.Visible = false;
                txt_param3.Visible = false;
            }
            else
            {
                label2.Visible = false;
                txt_param3.Visible = false;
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
            OrgTraceNo = txt_param1.Text.Trim();
            OrgRefNo = txt_param2.Text.Trim();
            OrgDate = txt_param3.Text.Trim();

            // For a refund, the trace number must be exactly 6 characters while its box is visible
            // (it is hidden for card payments). The reference number is always required, and a
            // card payment also needs a 4-character date; only lengths are checked.
            if (_auo_param.RetType == "退货交易")
            {
                if (txt_param1.Visible) { 
                if (string.IsNullOrEmpty(this.OrgTraceNo) || this.OrgTraceNo.Length != 6)
                {
                    MessageBox.Show("请输入6位数的原交易终端流水号!", "提示");
                    txt_param1.Focus();
                    return;
                }
                }
                if (string.IsNullOrEmpty(this.OrgRefNo))
                {
                    MessageBox.Show("请输入原交易渠道流水号!", "提示");
                    txt_param2.Focus();
                    return;
                }
                
                if (rbsk.Checked)
                {
                    if (string.IsNullOrEmpty(this.OrgDate) || this.OrgDate.Length != 4)
                    {
                        MessageBox.Show("请输入4位数的原交易日期!", "提示");
                        txt_param3.Focus();
                        return;
                    }
                }
            }
            //1.扫码支付;2.刷卡支付
            if (rbsm.Checked)
            {
                // Scan-code refunds carry no date, so any pre-filled or typed date is dropped
                // here.
                OrgType = "1";
                OrgDate = "";
            }
            else
            {
                OrgType = "2";
            }

            // In revoke mode the trace number is always required, but the reference number only
            // for scan-code, because rbsk_CheckedChanged hides that box for card payments.
            if (_auo_param.RetType == "撤消交易")
            {
            if (string.IsNullOrEmpty(this.OrgTraceNo) || this.OrgTraceNo.Length != 6)
            {
                MessageBox.Show("请输入6位数的原交易终端流水号!", "提示");
                txt_param1.Focus();
                return;
            }
            if (OrgType == "1" && string.IsNullOrEmpty(OrgRefNo))
            {
                MessageBox.Show("请输入原交易渠道流水号!", "提示");
                txt_param2.Focus();
                return;
            }
            }

            base.FunOk();
        }

        /// <summary>
        /// F2, F3 and F6 move focus only to boxes that are visible. F4 and F5 select a payment
        /// method, which raises rbsk_CheckedChanged to rebuild the layout.
        /// </summary>
        private void Km_RetMemoBankForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (txt_param1.Visible && e.KeyCode == Keys.F2)
            {
                txt_param1.Focus();
            }
            if (e.KeyCode == Keys.F3 && txt_param2.Visible)
            {
                txt_param2.Focus();
            }
            if (e.KeyCode == Keys.F4)
            {
                rbsm.Checked = true;
            }
            if (e.KeyCode == Keys.F5)
            {
                rbsk.Checked = true;
            }
            if (e.KeyCode == Keys.F6 && txt_param3.Visible)
            {
                txt_param3.Focus();
            }
        }

        private void Km_UnionRetMemoBankForm_Shown(object sender, EventArgs e)
        {
            // Passes a point 10 pixels right of and 20 below the form's top-left corner to the
            // base form's SetMouseClick.
            SetMouseClick(this.Location.X + 10, this.Location.Y + 20);
        }

        /// <summary>
        /// Raised both when rbsk becomes checked and when selecting rbsm unchecks it, so each
        /// branch restores the opposite layout.
        /// </summary>
        private void rbsk_CheckedChanged(object sender, EventArgs e)
        {
            if (_auo_param.RetType == "撤消交易")
            {
                if (rbsk.Checked)
                {
                    lb_param2.Visible = false;
                    txt_param2.Visible = false;
                }
                else
                {
                    lb_param2.Visible = true;
                    txt_param2.Visible = true;
                }
            }
            else
            {
            // Outside revoke mode, a card refund swaps the trace-number row and its hint for the
            // date row and rewrites the notice. Unchecking reverses every change, including the
            // scan-code notice text.
            if (rbsk.Checked) { 
            label2.Visible = true;
            txt_param3.Visible = true;
            txt_param1.Visible = false;
            lb_param1.Visible = false;
            label3.Visible = false;
                lb_info1.Text = "注意：1.银行卡交易退货需填写原交易参考号。原交易小票打印银行卡号中，以[-]号分隔，前面为6位数的凭证号，后面为12位的参考号，或银联签单中的参考号；\r\n2.原交易日期的填写，请按MMdd的格式填写，如0101代表1月1日";
            }else
            {
            label2.Visible = false;
            txt_param3.Visible = false;
                txt_param1.Visible = true;
                lb_param1.Visible = true;
                label3.Visible = true;
                lb_info1.Text = "注意：1.扫码交易退货需要填写凭证号及参考号。原交易小票打印银行卡号，以[-]号分隔，前面为6位数的凭证号，后面为参考号，或单独打印银联签单中有单独的凭证号和参考号；";
            }
            }
        }
    }


}
