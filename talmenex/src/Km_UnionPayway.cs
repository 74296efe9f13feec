/*
 * Shows a payment-method picker. Its buttons are relabelled, hidden and resized from the CardType
 * and RetType of a Km_UnionPayParm, and the form then records the caption of whichever button the
 * operator chooses. The parameter constructor stores the parameter and runs InitOpen once. After
 * that, a click, a visible button's F-key, or Enter on a focused button copies that button's
 * caption into Returns and goes through FunOk, which refuses an empty choice before deferring to
 * the base form. Escape goes through FunCan, which clears Returns. Because Returns carries the
 * caption text, each relabel in InitOpen changes the value handed back.
 */
using System;
using System.Windows.Forms;
namespace talmenex
{
    /// <summary>
    /// 付款方式选择
    /// </summary>
    public partial class Km_UnionPayway : Km_UnionBaseForm
    {
        /// <summary>
        /// Caption of the chosen button, such as 微信(F1) for a JH layout, or an empty string after a
        /// cancel. It stays unset until a click, a key or FunCan assigns it.
        /// </summary>
        public string Returns { get; set; }
        /// <summary>
        /// Set only by the parameter constructor. InitOpen reads CardType and RetType from it
        /// straight away, so it must be non-null whenever InitOpen runs.
        /// </summary>
        private Km_UnionPayParm _auo_param;
        /// <summary>
        /// Keeps the designer layout unchanged: all seven buttons are visible with their default
        /// captions, because InitOpen is not called and _auo_param stays null.
        /// </summary>
        public Km_UnionPayway()
        {
            InitializeComponent();
        }
        public Km_UnionPayway(Km_UnionPayParm auo_param)
        {
            InitializeComponent();
            // Reading Handle creates the window handle if it does not exist yet, so SetForeform
            // gets a real handle even though the form has not been shown.
            SetForeform(this.Handle);
            this.Activate();
            _auo_param = auo_param;
            // Runs only after the parameter is stored, because InitOpen reads it immediately.
            InitOpen();
        }

        /// <summary>
        /// Tests CardType blocks in sequence. Blocks ending in return fix the final layout. The
        /// others (X4, E5, HX/E8, HT, X5/H4, the non-消费 X6 cases, JH/PHY) fall through, so later
        /// tests still run and the closing ZFY if/else applies. For example, X4 hides buttons 4–7
        /// here and matches nothing else. It then reaches the final else, which also hides button3
        /// and sets 168×185, leaving only buttons 1 and 2. A width of 168 fits the first button
        /// column (x 12) and 315 fits two (x 12 and 160). A height of 185 fits two rows (y 11 and
        /// 86) and 260 fits three (y 161).
        /// </summary>
        private void InitOpen()
        {
            if (_auo_param.CardType == "X4")
            {
                button4.Visible = false;
                button5.Visible = false;
                button6.Visible = false;
                button7.Visible = false;
                this.Width = 168;
            }
            // Neither branch returns, so every E5 case ends in the final else: button3 is hidden
            // and the size becomes 168×185, whatever was set here.
            if (_auo_param.CardType == "E5")
            {
                if (_auo_param.RetType == "撤消交易")
                {
                    button3.Visible = false;
                    button4.Visible = false;
                    button5.Visible = false;
                    button6.Visible = false;
                    button7.Visible = false;
                    this.Width = 168;
                    this.Height = 185;
                }
                if (_auo_param.RetType == "退货")
                {
                    button4.Visible = false;
                    button5.Visible = false;
                    button6.Visible = false;
                    button7.Visible = false;
                    this.Width = 168;
                }
            }

            // HX, E8, HT and the X5/H4 block below all produce the same two-button, 168×185 layout
            // that the final else also produces, so falling through changes nothing for them.
            if (_auo_param.CardType == "HX" || _auo_param.CardType == "E8")
            {

                button3.Visible = false;
                button4.Visible = false;
                button5.Visible = false;
                button6.Visible = false;
                button7.Visible = false;
                this.Width = 168;
                this.Height = 185;
            }
            if (_auo_param.CardType == "HT")
            {

                button3.Visible = false;
                button4.Visible = false;
                button5.Visible = false;
                button6.Visible = false;
                button7.Visible = false;
                this.Width = 168;
                this.Height = 185;
            }

            // The button2 rename survives the later fall-through, because the final else only
            // hides buttons and resizes without touching captions.
            if (_auo_param.CardType == "X5" || _auo_param.CardType == "H4")
            {
                button3.Visible = false;
                button4.Visible = false;
                button5.Visible = false;
                button6.Visible = false;
                button7.Visible = false;
                this.Width = 168;
                this.Height = 185;
                button2.Text = "聚合支付(F2)";
            }
            // Comparisons here are exact and case-sensitive, so a lowercase zn1 does not match.
            // Only the O3/O4 test further down upper-cases CardType.
            if (_auo_param.CardType == "ZN1" || _auo_param.CardType == "ZM" || _auo_param.CardType == "SR" || _auo_param.CardType == "XDL4")
            {
                button2.Text = "微信(F2)";
                button3.Text = "支付宝(F3)";
                button4.Visible = false;
                button5.Visible = false;
                button6.Visible = false;
                button7.Visible = false;
                this.Width = 168;
                this.Height = 260;
                return;
            }
            // Lowercase v7 is matched exactly, and only with RetType 消费. Any other v7 case skips
            // this block and falls through to the final else with two buttons.
            if (_auo_param.CardType == "v7" && _auo_param.RetType == "消费")
            {
                button2.Text = "微信(F2)";
                button3.Text = "银联二维码(F3)";
                button4.Text = "支付宝(F4)";
                button5.Visible = false;
                button6.Visible = false;
                button7.Visible = false;
                this.Width = 315;
                this.Height = 260;
                return;
            }
            // Only the 消费 branch returns. The 退货 and 查询流水 branches fall through to the final else,
            // which repeats their hides and 168×185 size but keeps their captions. Any other
            // RetType also lands in the final else unchanged.
            if (_auo_param.CardType == "X6")
            {
                if (_auo_param.RetType == "消费")
                {
                    button2.Text = "微信(F2)";
                    button3.Text = "银联二维码(F3)";
                    button4.Text = "支付宝(F4)";
                    button5.Visible = false;
                    button6.Visible = false;
                    button7.Visible = false;
                    this.Width = 315;
                    this.Height = 260;
                    return;
                }
                else if (_auo_param.RetType == "退货")
                {
                    button3.Visible = false;
                    button4.Visible = false;
                    button5.Visible = false;
                    button6.Visible = false;
                    button7.Visible = false;
                    this.Width = 168;
                    this.Height = 185;
                }
                else if (_auo_param.RetType == "查询流水")
                {
                    button1.Text = "末笔扫码支付查询(F1)";
                    button2.Text = "末笔扫码退货查询(F2)";
                    button3.Visible = false;
                    button4.Visible = false;
                    button5.Visible = false;
                    button6.Visible = false;
                    button7.Visible = false;
                    this.Width = 168;
                    this.Height = 185;
                }
            }

            // YD leaves button4 to button6 visible. It hides only button7, and button3 as well on
            // "撤消交易". This block returns, so the final else does not override it.
            if (_auo_param.CardType == "YD")
            {
                if (_auo_param.RetType == "撤消交易")
                {
                    button3.Visible = false;
                    button7.Visible = false;
                    this.Width = 315;
                    this.Height = 260;
                }
                else
                {
                    button3.Text = "银联二维码(F3)";
                    button7.Visible = false;
                    this.Width = 315;
                    this.Height = 260;
                }
                return;
            }

            // Three relabelled buttons stacked in one column, so the height of 260 is needed to
            // show the third row.
            if (_auo_param.CardType == "NY")
            {
                button1.Text = "银联被扫支付(F1)";
                button2.Text = "微信刷卡支付(F2)";
                button3.Text = "支付宝刷卡支付(F3)";
                button4.Visible = false;
                button5.Visible = false;
                button6.Visible = false;
                button7.Visible = false;
                this.Width = 168;
                this.Height = 260;
                return;
            }


            // There is no return here, but the final else only repeats these hides and this size,
            // so both renamed buttons remain as set.
            if (_auo_param.CardType == "JH" || _auo_param.CardType == "PHY")
            {
                button1.Text = "微信(F1)";
                button2.Text = "支付宝(F2)";
                button3.Visible = false;
                button4.Visible = false;
                button5.Visible = false;
                button6.Visible = false;
                button7.Visible = false;
                this.Width = 168;
                this.Height = 185;
            }
            // Three relabelled options in one column. The return keeps the final else from hiding
            // button3.
            if (_auo_param.CardType == "ZY" || _auo_param.CardType == "NSH1" || _auo_param.CardType == "NXDS")
            {
                button1.Text = "微信(F1)";
                button2.Text = "支付宝(F2)";
                button3.Text = "银联二维码(F3)";
                button4.Visible = false;
                button5.Visible = false;
                button6.Visible = false;
                button7.Visible = false;
                this.Width = 168;
                this.Height = 260;
                return;
            }
            if (_auo_param.CardType == "O2")
            {
                button1.Text = "银行卡(F1)";
                button2.Text = "微信支付宝(F2)";
                button3.Text = "银联二维码(F3)";
                button4.Visible = false;
                button5.Visible = false;
                button6.Visible = false;
                button7.Visible = false;
                this.Width = 168;
                this.Height = 260;
                return;
            }
            // ToUpper makes the O3/O4 test case-insensitive and requires a non-null CardType.
            // Every earlier test uses == and tolerates null, so this is the first line that
            // dereferences CardType itself.
            if ((_auo_param.CardType.ToUpper() == "O3") || (_auo_param.CardType.ToUpper() == "O4"))
            {
                button1.Text = "银行卡(F1)";
                button2.Text = "微信支付宝(F2)";
                button3.Text = "银联二维码(F3)";
                // Both branches set the same visibility and size, so for O3/O4 the layout does not
                // depend on RetType.
                if (_auo_param.RetType == "消费")
                {
                    button3.Visible = true;
                    this.Width = 168;
                    this.Height = 260;

                }
                else
                {
                    button3.Visible = true;
                    this.Width = 168;
                    this.Height = 260;
                }
                button4.Visible = false;
                button5.Visible = false;
                button6.Visible = false;
                button7.Visible = false;
                return;
            }
            // Each block from G4 through X7 ends in return. RetType therefore picks a complete
            // layout inside the block, and nothing from here on reaches the final else.
            if (_auo_param.CardType == "G4")
            {
                if (_auo_param.RetType == "消费")
                {
                    button1.Text = "银行卡(F1)";
                    button2.Text = "微信支付宝(F2)";
                    button3.Text = "惠兜圈优惠立减广开聚合支付被扫(F3)";
                    button4.Visible = false;
                    button5.Visible = false;
                    button6.Visible = false;
                    button7.Visible = false;
                    this.Width = 168;
                    this.Height = 260;
                }
                else if (_auo_param.RetType == "查流水")
                {
                    button1.Text = "银行卡(F1)";
                    button2.Text = "广开聚合支付单笔异常查询(F2)";
                    button3.Text = "广开聚合支付扫码补打单(F3)";
                    button4.Visible = false;
                    button5.Visible = false;
                    button6.Visible = false;
                    button7.Visible = false;
                    this.Width = 168;
                    this.Height = 260;
                }
                else
                {
                    button3.Visible = false;
                    button4.Visible = false;
                    button5.Visible = false;
                    button6.Visible = false;
                    button7.Visible = false;
                    this.Width = 168;
                    this.Height = 185;
                }
                return;
            }
            // 查流水 and 退货 get their own captions. Every other RetType keeps the designer captions
            // for buttons 1 and 2 in a 168×185 form.
            if (_auo_param.CardType == "YD1")
            {
                if (_auo_param.RetType == "查流水")
                {
                    button1.Text = "IST + 银联二维码(F1)";
                    button2.Text = "微信 + 支付宝(F2)";
                    button3.Visible = false;
                    button4.Visible = false;
                    button5.Visible = false;
                    button6.Visible = false;
                    button7.Visible = false;
                    this.Width = 168;
                    this.Height = 185;
                }
                else if (_auo_param.RetType == "退货")
                {
                    button1.Text = "银行卡(F1)";
                    button2.Text = "微信支付宝(F2)";
                    button3.Text = "银联二维码(F3)";
                    button4.Visible = false;
                    button5.Visible = false;
                    button6.Visible = false;
                    button7.Visible = false;
                    this.Width = 168;
                    this.Height = 260;
                }
                else
                {
                    button3.Visible = false;
                    button4.Visible = false;
                    button5.Visible = false;
                    button6.Visible = false;
                    button7.Visible = false;
                    this.Width = 168;
                    this.Height = 185;
                }
                return;
            }

            // RetType 1 is the only value that keeps five buttons across two columns. Any other
            // value collapses to buttons 1 and 2.
            if (_auo_param.CardType == "YS1")
            {
                if (_auo_param.RetType == "1")
                {
                    button1.Text = "银行卡(F1)";
                    button2.Text = "微信支付宝(F2)";
                    button3.Text = "翼支付(F3)";
                    button4.Text = "营销联盟(F4)";
                    button5.Text = "银联钱包优惠券交易(F5)";
                    button6.Visible = false;
                    button7.Visible = false;
                    this.Width = 315;
                    this.Height = 260;
                }
                else
                {
                    button3.Visible = false;
                    button4.Visible = false;
                    button5.Visible = false;
                    button6.Visible = false;
                    button7.Visible = false;
                    this.Width = 168;
                    this.Height = 185;
                }
                return;
            }
            // SZS shows three buttons with renamed captions for the two listed RetType values, and
            // only the two designer buttons for every other value.
            if (_auo_param.CardType == "SZS")
            {
                if (_auo_param.RetType == "退货" || _auo_param.RetType == "撤销交易")
                {
                    button2.Text = "微信(F2)";
                    button3.Text = "支付宝(F3)";
                    button4.Visible = false;
                    button5.Visible = false;
                    button6.Visible = false;
                    button7.Visible = false;
                    this.Width = 168;
                    this.Height = 260;
                }
                else
                {
                    button3.Visible = false;
                    button4.Visible = false;
                    button5.Visible = false;
                    button6.Visible = false;
                    button7.Visible = false;
                    this.Width = 168;
                    this.Height = 185;
                }
                return;
            }
            if (_auo_param.CardType == "HZR")
            {
                button1.Text = "银行卡(F1)";
                button2.Text = "银联二维码(F2)";
                button3.Visible = false;
                button4.Visible = false;
                button5.Visible = false;
                button6.Visible = false;
                button7.Visible = false;
                this.Width = 168;
                this.Height = 185;
                return;
            }
            if (_auo_param.CardType == "PHY1")
            {
                button2.Text = "微信(F2)";
                button3.Text = "支付宝(F3)";
                button4.Visible = false;
                button5.Visible = false;
                button6.Visible = false;
                button7.Visible = false;
                this.Width = 168;
                this.Height = 260;
                return;
            }
            // GH and GH1 share one block. 退货 shows three options, 消费 shows two renamed ones, and
            // any other RetType keeps the two designer captions.
            if (_auo_param.CardType == "GH" || _auo_param.CardType == "GH1")
            {
                if (_auo_param.RetType == "退货")
                {
                    button1.Text = "刷卡支付(F1)";
                    button2.Text = "微信支付宝(F2)";
                    button3.Text = "银联二维码(F3)";
                    button4.Visible = false;
                    button5.Visible = false;
                    button6.Visible = false;
                    button7.Visible = false;
                    this.Width = 168;
                    this.Height = 260;
                }
                else if (_auo_param.RetType == "消费")
                {
                    button1.Text = "刷卡支付(F1)";
                    button2.Text = "扫码支付(F2)";
                    button3.Visible = false;
                    button4.Visible = false;
                    button5.Visible = false;
                    button6.Visible = false;
                    button7.Visible = false;
                    this.Width = 168;
                    this.Height = 185;
                }
                else
                {
                    button3.Visible = false;
                    button4.Visible = false;
                    button5.Visible = false;
                    button6.Visible = false;
                    button7.Visible = false;
                    this.Width = 168;
                    this.Height = 185;
                }
                return;
            }
            if (_auo_param.CardType == "TL5" || _auo_param.CardType == "TL7")
            {
                button1.Text = "银行卡交易(F1)";
                button2.Text = "收银宝交易(F2)";
                button3.Visible = false;
                button4.Visible = false;
                button5.Visible = false;
                button6.Visible = false;
                button7.Visible = false;
                this.Width = 168;
                this.Height = 260;
                return;
            }
            // Only 退货 widens to two columns for four refund channels. Every other RetType gets the
            // two-button default.
            if (_auo_param.CardType == "GLYH")
            {
                if (_auo_param.RetType == "退货")
                {
                    button1.Text = "银行卡退货(F1)";
                    button2.Text = "微信退货(F2)";
                    button3.Text = "支付宝退货(F3)";
                    button4.Text = "银联二维码退货(F4)";
                    button5.Visible = false;
                    button6.Visible = false;
                    button7.Visible = false;
                    this.Width = 315;
                    this.Height = 260;
                }
                else
                {
                    button3.Visible = false;
                    button4.Visible = false;
                    button5.Visible = false;
                    button6.Visible = false;
                    button7.Visible = false;
                    this.Width = 168;
                    this.Height = 185;
                }
                return;
            }
            if (_auo_param.CardType == "HRF")
            {
                button1.Text = "微信支付宝(F2)";
                button2.Text = "银联二维码(F3)";
                this.Width = 168;
                this.Height = 260;
                button3.Visible = false;
                button4.Visible = false;
                button5.Visible = false;
                button6.Visible = false;
                button7.Visible = false;
                return;
            }
            if (_auo_param.CardType == "LKL1")
            {
                button1.Text = "银行卡(F1)";
                button2.Text = "微信支付宝(F2)";
                button3.Text = "商户主扫(F3)";
                button4.Visible = false;
                button5.Visible = false;
                button6.Visible = false;
                button7.Visible = false;
                this.Width = 168;
                this.Height = 260;
                return;
            }
            // Button1 keeps its designer caption in every branch. The 消费 branch relabels buttons
            // 2–5 and widens the form to two columns.
            if (_auo_param.CardType == "X7")
            {
                if (_auo_param.RetType == "消费")
                {
                    button2.Text = "微信支付宝(F2)";
                    button3.Text = "优惠立减银行卡(F3)";
                    button4.Text = "优惠立减扫码付(F4)";
                    button5.Text = "优惠立减云闪付(F5)";
                    button6.Visible = false;
                    button7.Visible = false;
                    this.Width = 315;
                    this.Height = 260;
                }
                else if (_auo_param.RetType == "查流水")
                {
                    button2.Text = "聚合支付(订单查询)(F2)";
                    button3.Visible = false;
                    button4.Visible = false;
                    button5.Visible = false;
                    button6.Visible = false;
                    button7.Visible = false;
                    this.Width = 168;
                    this.Height = 260;
                }
                else
                {
                    button3.Visible = false;
                    button4.Visible = false;
                    button5.Visible = false;
                    button6.Visible = false;
                    button7.Visible = false;
                    this.Width = 168;
                    this.Height = 185;
                }
                return;
            }
            // This test is paired with the else below, so ZFY is the only CardType caught by the
            // if. Every type that was not returned from earlier, matched or not, takes the else.
            if (_auo_param.CardType == "ZFY")
            {
                button1.Text = "刷卡支付(F1)";
                button2.Text = "扫码支付(F2)";
                button3.Visible = false;
                button4.Visible = false;
                button5.Visible = false;
                button6.Visible = false;
                button7.Visible = false;
                this.Width = 168;
                this.Height = 260;
            }

            else
            {
                // Default layout: buttons 1 and 2 keep whatever captions earlier blocks gave them.
                // For example, HX keeps both designer captions, and X5 keeps 聚合支付(F2).
                button3.Visible = false;
                button4.Visible = false;
                button5.Visible = false;
                button6.Visible = false;
                button7.Visible = false;
                this.Width = 168;
                this.Height = 185;
            }
        }

        /// <summary>
        /// Clears the choice before the base cancel runs, so a caller always reads an empty Returns
        /// after a cancel.
        /// </summary>
        public override void FunCan()
        {
            Returns = "";
            base.FunCan();
        }
        public override void FunOk()
        {
            // An empty Returns, the value FunCan leaves, shows a prompt and returns without
            // calling base.FunOk.
            if (Returns == "")
            {
                MessageBox.Show("请选择付款方式类型！", "提示");
                return;
            }
            base.FunOk();
        }

        /// <summary>
        /// The tests are separate ifs rather than else-if. Each KeyDown carries one key, and Enter
        /// matches only the single focused control, so at most one choice is made per event. An
        /// F-key is ignored while its button is hidden, so a hidden option cannot be picked from
        /// the keyboard.
        /// </summary>
        private void Km_UnionPayway_KeyDown(object sender, KeyEventArgs e)
        {
            if ((e.KeyCode == Keys.F1 && button1.Visible) || (e.KeyCode == Keys.Enter && FocusName() == "button1"))
            {
                // Stores the caption as currently labelled. For a JH layout, F1 therefore yields
                // 微信(F1), not the designer text 银行卡(F1).
                Returns = button1.Text;
                FunOk();
            }
            if ((e.KeyCode == Keys.F2 && button2.Visible) || (e.KeyCode == Keys.Enter && FocusName() == "button2"))
            {
                Returns = button2.Text;
                FunOk();
            }
            if ((e.KeyCode == Keys.F3 && button3.Visible) || (e.KeyCode == Keys.Enter && FocusName() == "button3"))
            {
                Returns = button3.Text;
                FunOk();
            }
            if ((e.KeyCode == Keys.F4 && button4.Visible) || (e.KeyCode == Keys.Enter && FocusName() == "button4"))
            {
                Returns = button4.Text;
                FunOk();
            }
            if ((e.KeyCode == Keys.F5 && button5.Visible) || (e.KeyCode == Keys.Enter && FocusName() == "button5"))
            {
                Returns = button5.Text;
                FunOk();
            }
            if ((e.KeyCode == Keys.F6 && button6.Visible) || (e.KeyCode == Keys.Enter && FocusName() == "button6"))
            {
                Returns = button6.Text;
                FunOk();
            }
            if ((e.KeyCode == Keys.F7 && button7.Visible) || (e.KeyCode == Keys.Enter && FocusName() == "button7"))
            {
                Returns = button7.Text;
                FunOk();
            }
            // The caption stored here is at once replaced by the empty string inside FunCan, so
            // Escape always leaves Returns empty.
            if (e.KeyCode == Keys.Escape)
            {
                Returns = button7.Text;
                FunCan();
            }


        }

        /// <summary>
        /// Each click handler mirrors its F-key branch: store the caption, then confirm. A hidden
        /// button cannot be clicked, so only layouts set by InitOpen can be chosen.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            Returns = button2.Text;
            FunOk();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            Returns = button1.Text;
            FunOk();
        }

        private void button3_Click(object sender, EventArgs e)
        {
            Returns = button3.Text;
            FunOk();
        }

        private void button4_Click(object sender, EventArgs e)
        {
            Returns = button4.Text;
            FunOk();
        }

        private void button5_Click(object sender, EventArgs e)
        {
            Returns = button5.Text;
            FunOk();
        }

        private void button6_Click(object sender, EventArgs e)
        {
            Returns = button6.Text;
            FunOk();
        }

        private void button7_Click(object sender, EventArgs e)
        {
            Returns = button7.Text;
            FunOk();
        }
        /// <summary>
        /// 获取焦点按钮
        /// </summary>
        /// <returns></returns>
        public string FocusName()
        {
            //遍历窗体上的所有控件
            foreach (Control b in this.Controls)
            {
                // Only direct children of the form are checked. All seven buttons are added
                // straight to Controls, so they are all found here.
                if (b.Focused == true)
                {
                    return b.Name;
                }
            }
            // No focused child gives the empty string. It matches none of the button names tested
            // in KeyDown, so Enter then makes no choice.
            return "";
        }

        /// <summary>
        /// The form's Location is in screen coordinates for a top-level window, so the point passed
        /// is 10 pixels right of and 20 pixels below the form's top-left corner.
        /// </summary>
        private void Km_UnionPayway_Shown(object sender, EventArgs e)
        {
            SetMouseClick(this.Location.X + 10, this.Location.Y + 20);
        }
    }
}
