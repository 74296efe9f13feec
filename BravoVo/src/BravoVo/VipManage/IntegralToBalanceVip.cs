/*
 * Member lookup and points-to-stored-value conversion screen for the membership module. A member
 * is found by typing an ID or phone number, by reading an IC card (directly or through the hidden
 * txtTemp box), or by face recognition. QueryList then fills the grid, and
 * txtUseIntegral_TextChanged previews the money value from the points-per-amount rule. ToBalance
 * validates the input and sends the conversion. There are two server paths: when
 * User.Retail_OpenYs is set, one member is converted with rules fetched at load; otherwise every
 * listed member is converted in one batch. A receipt is printed afterwards. The hosting menu
 * drives the screen through the interface methods: HoldButton sets up its shared buttons, and
 * RegisterHotKey handles shortcut keys.
 */
using VelleVel;
using JalnoVo;
using BravoVo.App_Code;
using BravoVo.UserControls;
using BravoVo.UserControls.Btn;
using BravoVo.UserControls.VipManage;
using BravoVo.VipForm;
using Quanerel.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BravoVo.MenuSetting;
using CybeLix;
using PriroVex;
using PelroTor;

namespace BravoVo.VipManage
{
    public partial class IntegralToBalanceVip : UserControl, IVipManageRegisterHotKey, IVipManageChildControlFirstToDo, IVipManageChildControlChooseToDo, IVipManageChildControlConfirmToDo, IVipManageChildControlLeaveToDo, IVipManageChildControlAutoToDo
    {

        /// <summary>
        /// Member found by the last Retail_OpenYs query; ToBalance reads its userId, Id, balance
        /// and points, so a query must succeed before converting in that mode.
        /// </summary>
        JalnoVo.Vip vip;
        /// <summary>
        /// Set only from the server rule in Retail_OpenYs mode; ToBalance refuses to convert in
        /// that mode while it is false.
        /// </summary>
        bool IsOpenIntegralRecharge = false;
        public IntegralToBalanceVip()
        {
            InitializeComponent();
            // Field initializers below run before this body, so the card-reader flag and the rule
            // settings are already read from BufferList at this point.
            this.btnFace.Visible = BufferList.PosEnableFaceRecognition;

            TextBoxBorderStyle style = new TextBoxBorderStyle()
            {
                Color = Color.FromArgb(197, 197, 197),
                Style = ButtonBorderStyle.Solid,
                Width = 1
            };
            this.txtVipIdOrPhoneNum.FlowerBorderStyle = style;
            this.textMemo.FlowerBorderStyle = style;
            this.txtUseIntegral.FlowerBorderStyle = style;

            this.Load += new EventHandler(IntegralToBalance_Load);
            this.btn_ReadCard.eleClick += new EventHandler(btn_ReadCard_eleClick);
            this.txtUseIntegral.TextChanged += new EventHandler(txtUseIntegral_TextChanged);
            this.txtVipIdOrPhoneNum.KeyDown += new KeyEventHandler(txtVipIdOrPhoneNum_KeyDown);
            this.txtVipIdOrPhoneNum.Leave += new EventHandler(txtVipIdOrPhoneNum_Leave);
            this.fullBoardNum1.Visible = false;
            this.fullBoardNum1.eleClearClick += new EventHandler(fullBoardNum1_eleClearClick);
            this.fullBoardNum1.elecloseClick += new EventHandler(fullBoardNum1_elecloseClick);
            this.fullBoardNum1.eleenterClick += new EventHandler(fullBoardNum1_eleenterClick);

            // The main table is rebuilt for each mode. Retail_OpenYs mode shows the memo row
            // (panel4) and drops the insufficient-points choice (panel1). The other mode does the
            // reverse, with a taller 70-pixel second row for the radio buttons.
            if (User.Retail_OpenYs)
            {
                this.tableLayoutPanel1.Controls.Clear();
                this.tableLayoutPanel1.RowStyles.Clear();
                this.tableLayoutPanel1.Controls.Add(this.panel2, 0, 0);
                this.tableLayoutPanel1.Controls.Add(this.panel4, 0, 1);
                this.tableLayoutPanel1.Controls.Add(this.panel3, 0, 2);
                this.tableLayoutPanel1.Controls.Add(this.dvgVipList, 0, 3);
                this.tableLayoutPanel1.Controls.Add(this.panel5, 0, 5);
                this.tableLayoutPanel1.RowCount = 5;
                this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 50));
                this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 50));
                this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 50));
                this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
                this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20));

                // Only in this mode does Enter in the memo or points box move focus between them,
                // through EnterAction.
                this.textMemo.KeyDown += new KeyEventHandler(AllText_KeyDown);
                this.txtUseIntegral.KeyDown += new KeyEventHandler(AllText_KeyDown);
            }
            else
            {
                this.tableLayoutPanel1.Controls.Clear();
                this.tableLayoutPanel1.RowStyles.Clear();
                this.tableLayoutPanel1.Controls.Add(this.panel2, 0, 0);
                this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 1);
                this.tableLayoutPanel1.Controls.Add(this.panel3, 0, 2);
                this.tableLayoutPanel1.Controls.Add(this.dvgVipList, 0, 3);
                this.tableLayoutPanel1.Controls.Add(this.panel5, 0, 5);
                this.tableLayoutPanel1.RowCount = 5;
                this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 50));
                this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 70));
                this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 50));
                this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
                this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20));
            }
            this.txtUseIntegral.Text = "";
            this.TransferAmt.Text = "0.00";
        }

        private void IntegralToBalance_Load(object sender, EventArgs e)
        {
            // With the reader flag on, the ID box becomes read-only. A 200 ms timer keeps pulling
            // focus to the hidden txtTemp, so keystroke-style card-reader input always lands there
            // and is copied across by txtTemp_TextChanged.
            if (retailVipReaderCardFlag == "1")
            {
                this.txtVipIdOrPhoneNum.ReadOnly = true;
                this.txtTemp.TextChanged += new EventHandler(txtTemp_TextChanged);
                txtTemp.KeyDown += new KeyEventHandler(txtTemp_KeyDown);
                timer.Interval = 200;
                this.timer.Tick += new EventHandler((object o2, EventArgs args2) =>
                {
                    txtTemp.Focus();
                });
                timer.Start();
            }
            else
            {
                this.txtVipIdOrPhoneNum.ReadOnly = false;
                // Without the card-reader flag, txtTemp is made read-only so stray focus on it
                // cannot take input.
                this.txtTemp.ReadOnly = true;
                this.txtVipIdOrPhoneNum.Focus();
            }
            this.dvgVipList.AutoGenerateColumns = false;

            // IsTouch is true when the setting value is "0". The on-screen keypad is only used
            // when the card-reader flag is off.
            IsTouch = BufferList.GetSysSettingById("Pos_ISEnabledTouch").Value == "0";
            if (IsTouch && retailVipReaderCardFlag != "1")
            {
                this.fullBoardNum1.Visible = true;
                // Each input box moves the shared keypad next to itself when it gains focus.
                this.txtVipIdOrPhoneNum.Enter += new EventHandler((s, ee) =>
                {
                    this.fullBoardNum1.Location = new Point(102, 42);
                    this.fullBoardNum1.Visible = true;
                });
                this.textMemo.Enter += new EventHandler((s, ee) =>
                {
                    this.fullBoardNum1.Location = new Point(102, 92);
                    this.fullBoardNum1.Visible = true;
                });
                this.txtUseIntegral.Enter += new EventHandler((s, ee) =>
                {
                    this.fullBoardNum1.Location = new Point(290, 165);
                    this.fullBoardNum1.Visible = true;
                });
            }

            if (User.Retail_OpenYs)
            {
                // In this mode the server rule replaces the locally configured rule. toGiveMoney
                // is divided by 100 before display and calculation, e.g. 250 becomes "2.5".
                // ToBalance multiplies back by 100 when sending.
                var ysRule = new VipClient().GetYsIntegralRuleVoResult(User.loginKey);
                IsOpenIntegralRecharge = ysRule.isOpenIntegralRecharge == 1;
                vipUseIntegral = BaseUtil.VarToStr(ysRule.fromIntegral);
                vipToBalance = BaseUtil.VarToStr(BaseUtil.VarToFloat(ysRule.toGiveMoney) / 100);
            }
        }

        #region 自定义事件

        private void txtTemp_TextChanged(object sender, EventArgs e)
        {
            // Each change starts a new one-shot 900 ms timer that empties txtTemp, so the next
            // card swipe starts from an empty box.
            if (retailVipReaderCardFlag == "1")
            {
                Timer timer2 = new Timer();
                timer2.Interval = 900;
                timer2.Tick += new EventHandler((o2, args2) =>
                {
                    timer2.Stop();
                    txtTemp.Text = "";
                });
                timer2.Start();
            }
            // Card-reader text reaches the visible ID box only through this copy.
            this.txtVipIdOrPhoneNum.Text = txtTemp.Text.Trim();
        }
        private void txtTemp_KeyDown(object sender, KeyEventArgs e)
        {
        }

        private void txtUseIntegral_TextChanged(object sender, EventArgs e)
        {
            // Preview formula: points / rule points * rule amount, rounded to 2 places. Example:
            // rule 100 points to 1.00, input 250, gives 250 / 100 * 1 = 2.50. For zero or
            // non-positive input, focus returns to the box and TransferAmt keeps its previous
            // text.
            if (BaseUtil.VarToFloat(this.txtUseIntegral.Text) > 0)
            {
                //换算储值
                double amt = Math.Round(BaseUtil.VarToFloat(this.txtUseIntegral.Text) / BaseUtil.VarToFloat(vipUseIntegral) * BaseUtil.VarToFloat(vipToBalance), 2);
                this.TransferAmt.Text = amt.ToString("F2");
            }
            else
            {
                this.txtUseIntegral.Focus();
            }
        }

        private void txtVipIdOrPhoneNum_KeyDown(object sender, KeyEventArgs e)
        {
            // Any key typed here marks the entry as manual, which re-enables the query on leaving
            // the box.
            IsICCard = false;
            if (e.KeyCode == Keys.Return && !this.txtVipIdOrPhoneNum.Text.Equals(""))
            {
                QueryList();
            }
        }

        private void txtVipIdOrPhoneNum_Leave(object sender, EventArgs e)
        {
            // Leaving the box queries only for manually typed text. After ReadCard sets IsICCard,
            // leaving does not query; the user presses Enter, which clears the flag and queries.
            if (!string.IsNullOrWhiteSpace(txtVipIdOrPhoneNum.Text) && !IsICCard)
            {
                QueryList();
            }
        }

        private void AllText_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                EnterAction();
            }
        }

        private void fullBoardNum1_eleClearClick(object sender, EventArgs e)
        {
            // The keypad's clear always empties the ID box, whichever input box the keypad is
            // currently placed beside.
            this.txtVipIdOrPhoneNum.Text = "";
        }

        private void fullBoardNum1_elecloseClick(object sender, EventArgs e)
        {
            this.fullBoardNum1.Visible = false;
        }

        private void fullBoardNum1_eleenterClick(object sender, EventArgs e)
        {
            // The keypad's enter key always queries by the ID box, and needs it to be non-empty.
            if (string.IsNullOrEmpty(this.txtVipIdOrPhoneNum.Text))
            {
                MessageHelper.ShowInfo("请输入会员卡或读卡");
                return;
            }
            QueryList();
        }

        private void btn_ReadCard_eleClick(object sender, EventArgs e)
        {
            ReadCard();
        }

        private void btnFace_eleClick(object sender, EventArgs e)
        {
            // A recognised face ID is turned into a member ID. The box is then focused and given a
            // synthetic Enter keystroke, so txtVipIdOrPhoneNum_KeyDown runs the normal QueryList
            // path.
            string id = FaceFactory.GetPersonId();
            if (!string.IsNullOrEmpty(id))
            {
                var vip = VipHelper.GetVipByMobileOrId($"{id}", "", VipQueryEnum.Other);
                if (vip != null)
                {
                    this.txtVipIdOrPhoneNum.FocusAndSelectAll();
                    this.txtVipIdOrPhoneNum.Text = vip.Id;
                    SendKeys.Send("{ENTER}");
                }
            }

        }
        private void btn_Search_eleClick(object sender, EventArgs e)
        {
        }


        #endregion


        #region 接口实现

        /// <summary>
        /// Returns true for keys this screen consumed. Ctrl+E moves focus to the points box but
        /// still returns false. Ctrl+W returns true only when the face button is visible.
        /// </summary>
        public bool RegisterHotKey(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.F1:
                    ToBalance();
                    return true;
                case Keys.F2:
                    // F2 flips between the two insufficient-points options; panel1 holding them is
                    // only laid out outside Retail_OpenYs mode.
                    bool type2Checked = radioIntegralType2.Checked;
                    radioIntegralType1.Checked = type2Checked;
                    radioIntegralType2.Checked = !type2Checked;
                    return true;
                case Keys.E:
                    if (e.Modifiers == Keys.Control)
                    {
                        this.txtUseIntegral.Focus();
                        this.txtUseIntegral.SelectAll();
                    }
                    return false;
                case Keys.F3:
                    ReadCard();
                    return true;
                case Keys.W:
                    if (e.Modifiers == Keys.Control)
                    {
                        if (btnFace.Visible)
                        {
                            btnFace_eleClick(null, null);
                            return true;
                        }
                        return false;
                    }
                    return false;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Enter moves focus between the memo and points boxes. If neither is focused, nothing
        /// happens.
        /// </summary>
        public void EnterAction()
        {
            if (textMemo.textBox.Focused)
            {
                this.txtUseIntegral.Focus();
            }
            else if (txtUseIntegral.textBox.Focused)
            {
                this.textMemo.Focus();
            }
        }

        public void FirstToDo()
        {

        }

        public void AutoToDo()
        {
            if (txtVipIdOrPhoneNum.Text != "") ////防止其他地方输入会员码，此时切换页面且会员码区域有焦点，会重新展示
            {
                return;
            }
            // With the ID box empty, the screen starts by trying to read a card.
            ReadCard();
        }

        public void ChooseToDo()
        {
        }

        public void ConfirmToDo()
        {
            ToBalance();
        }

        public void LeaveToDo()
        {
            // Removing a newly built delegate for the same method and target takes off the handler
            // added in the constructor. Afterwards leaving the ID box no longer queries, and
            // nothing shown here re-adds it.
            this.txtVipIdOrPhoneNum.Leave -= new EventHandler(txtVipIdOrPhoneNum_Leave);
        }
        /// <summary>
        /// Configures the host's shared buttons: choose is hidden, confirm becomes the green
        /// "转储(F1)" button and cancel is shown. The rule label is filled in, e.g. with points 100
        /// and amount 1, it reads "每[100]积分转为[1]元储值".
        /// </summary>
        public void HoldButton(BtnTwo btnChoose, BtnTwo btnConfirm, BtnTwo btnCancel)
        {
            btnChoose.Visible = false;
            btnConfirm.BtnText = "转储(F1)";
            btnConfirm.Visible = true;
            btnCancel.Visible = true;
            btnConfirm.BackgroundImage = null;
            btnConfirm.BackColor = Color.FromArgb(65, 200, 12);

            // A missing rule leaves focus where it was and blanks the label. ToBalance repeats
            // this check and refuses to convert.
            if (BaseUtil.IsEmpty(vipUseIntegral) || BaseUtil.IsEmpty(vipToBalance))
            {
                MessageHelper.ShowInfo("请先在后台管理中设置积分转储值规则，并在前台同步。");
                this.labelMsg.Text = "";
                return;
            }
            else
            {
                this.labelMsg.Text = string.Format("每[{0}]积分转为[{1}]元储值", vipUseIntegral, vipToBalance);
            }

            this.txtVipIdOrPhoneNum.Focus();
        }
        #endregion

        #region 自定义方法

        /// <summary>
        /// Timer that refocuses txtTemp in card-reader mode. It is stopped after a successful card
        /// read and restarted after a conversion so the next card can be read.
        /// </summary>
        Timer timer = new Timer();
        /// <summary>
        /// Table last bound to the grid. It is replaced by each query and by the batch conversion
        /// result.
        /// </summary>
        DataTable dvgData = new DataTable();

        /// <summary>
        /// "1" enables reading through an external card reader via txtTemp; "0" reads into the ID
        /// box directly. Both are compared as exact strings.
        /// </summary>
        string retailVipReaderCardFlag = BufferList.GetSysSettingById("Vip_IntegralExchangeReadCard").Value;//会员积分兑换时需要第三方刷卡器进行读卡 (0,1---》关闭，开启)

        /// <summary>
        /// The rule pair: points (this) convert into money (vipToBalance). Both stay strings and
        /// are parsed on each use. In Retail_OpenYs mode both are overwritten at load.
        /// </summary>
        string vipUseIntegral = BufferList.GetSysSettingById("Vip_IntegralToBanlance_Integral").Value;//积分转换储值，积分
        string vipToBalance = BufferList.GetSysSettingById("Vip_IntegralToBanlance_Money").Value;//积分转换储值，金额

        /// <summary>
        /// True after a card read; blocks the query-on-leave until a key is typed in the ID box.
        /// </summary>
        private bool IsICCard { get; set; }
        private bool IsTouch { get; set; }
        /// <summary>
        /// 读卡并查询
        /// </summary>
        public void ReadCard()
        {
            // The card number goes into the ID box when the flag is "0", otherwise into txtTemp,
            // which copies it on. No query is run here.
            IsICCard = true;
            if (retailVipReaderCardFlag == "0")
            {
                this.txtVipIdOrPhoneNum.Focus();
            }
            var cardinfo = new ReturnICCard();
            try
            {

                cardinfo = ICCardService.ReaderCard(true);
                if (cardinfo != null && !string.IsNullOrEmpty(cardinfo.Id))
                {
                    if (retailVipReaderCardFlag == "0")
                    {
                        this.txtVipIdOrPhoneNum.Text = cardinfo.Id;
                    }
                    else
                    {
                        txtTemp.Text = cardinfo.Id;
                    }

                    Share.Log("积分转储值时读IC卡卡号：" + cardinfo.Id + "，卡内余额:" + cardinfo.Balance.ToString());
                    // Stopping the focus timer after a good read lets the user move to other boxes
                    // without focus jumping back to txtTemp.
                    timer.Stop();
                }

            }
            catch (Exception er)
            {
                // Any reader failure is logged and shown, and focus returns to the ID box for
                // manual entry.
                LogRecorder.AddExceptionRec("IntegralToBalance", "ReadCard", string.Empty, "读取IC卡信息失败", er, "");
                this.txtVipIdOrPhoneNum.Focus();
                MessageHelper.ShowInfo("读取IC卡信息失败：" + er.Message + "。");
            }
        }

        /// <summary>
        /// 查询会员可积分转储值的列表
        /// </summary>
        private void QueryList()
        {
            // Queries need the network. Offline, the grid keeps its previous contents.
            if (!BravoVo.MenuSetting.MainMenuForm.isInternet)
            {
                MessageHelper.ShowInfo("断网状态不可以使用积分转储值。");
                return;
            }
            this.fullBoardNum1.Visible = false;
            string vipCode = PosBaseUnit.ReplaceChar(this.txtVipIdOrPhoneNum.Text.Trim());
            try
            {
                // Retail_OpenYs mode builds a one-row table by hand. Its column names match the
                // grid's DataPropertyNames, so this table and the server table bind the same way.
                if (User.Retail_OpenYs)
                {
                    vip = VipHelper.GetVipByMobileOrId(vipCode, "", VipQueryEnum.All);
                    if (vip == null)
                    {
                        // An unknown member leaves the grid and vip unchanged.
                        MessageHelper.ShowInfo("会员卡号不存在。");
                        return;
                    }
                    dvgData = new DataTable();
                    dvgData.Columns.Add("Num");
                    dvgData.Columns.Add("Id");
                    dvgData.Columns.Add("Name");
                    dvgData.Columns.Add("Integral");
                    dvgData.Columns.Add("Balance");
                    DataRow dr = dvgData.NewRow();
                    dr["Num"] = 1;
                    dr["Id"] = vip.Id;
                    dr["Name"] = vip.VipName;
                    dr["Integral"] = vip.Integral;
                    dr["Balance"] = vip.Balance;
                    dvgData.Rows.Add(dr);
                    this.dvgVipList.DataSource = dvgData;
                    this.txtUseIntegral.Focus();
                    this.txtUseIntegral.SelectAll();
                }
                else
                {
                    // The other mode takes the server's table as-is; it may hold several members,
                    // and all of them are converted together by ToBalance.
                    dvgData = new VipClient().GetIntegralToBanlanceVipList(vipCode, 0, "");
                    this.dvgVipList.DataSource = dvgData;
                    this.txtUseIntegral.Focus();
                    this.txtUseIntegral.SelectAll();
                }
            }
            catch (Exception ex)
            {
                LogRecorder.AddExceptionRec("IntegralToBalance", "QueryList()", "", "积分转储值过程异常", ex);
                MessageHelper.ShowInfo("查询数据失败。");
            }
        }

        /// <summary>
        /// 积分转储值
        /// </summary>
        public void ToBalance()
        {
            // Checks run in order: network, local rule, server switch (Retail_OpenYs only), points
            // value, whole number, preview amount, row limit. The first failure shows a message
            // and stops.
            this.fullBoardNum1.Visible = false;
            if (!BravoVo.MenuSetting.MainMenuForm.isInternet)
            {
                MessageHelper.ShowInfo("断网状态不可以使用积分转储值。");
                return;
            }
            if (BaseUtil.IsEmpty(vipUseIntegral) || BaseUtil.IsEmpty(vipToBalance))
            {
                MessageHelper.ShowInfo("请先在后台管理中设置积分转储值规则，并在前台同步。");
                this.labelMsg.Text = "";
                return;
            }
            if (User.Retail_OpenYs && !IsOpenIntegralRecharge)
            {
                MessageHelper.ShowInfo("请在有数开启积分转储值设置。");
                return;
            }
            try
            {
                double integralNum;
                // Points must parse as a number greater than 0, and any '.' is rejected, so "12.5"
                // and "12.0" both fail; "250" passes.
                if (BaseUtil.IsEmpty(txtUseIntegral.Text) || !double.TryParse(txtUseIntegral.Text.Trim(), out integralNum) || integralNum <= 0)
                {
                    MessageHelper.ShowInfo("使用积分必须为大于0的数值，请重新设置。");
                    this.txtUseIntegral.Text = "";
                    this.txtUseIntegral.Focus();
                    return;
                }
                if (this.txtUseIntegral.Text.Contains("."))
                {
                    MessageHelper.ShowInfo("使用积分请输入整数。");
                    this.txtUseIntegral.Focus();
                    return;
                }
                double amt = 0;
                // The amount comes from the preview label filled by txtUseIntegral_TextChanged,
                // not from a fresh calculation.
                if (BaseUtil.IsEmpty(TransferAmt.Text) || !double.TryParse(TransferAmt.Text.Trim(), out amt) || amt <= 0)
                {
                    MessageHelper.ShowInfo("转换储值金额必须为大于0的数值，请重新设置。");
                    this.TransferAmt.Text = "";
                    return;
                }
                if (this.dvgVipList.Rows.Count > 1000)
                {
                    MessageHelper.ShowInfo("每次批量操作不允许超过1000条记录。");
                    return;
                }
                if (User.Retail_OpenYs)
                {
                    // ToMoney is sent scaled by 100, the inverse of the /100 in the load step: a
                    // previewed 2.50 is sent as 250.
                    new VipClient().TransferYsIntegralRule(new IntegralToBanlanceRequest()
                    {
                        PosId = User.posId,
                        OperBranchId = User.posBranchId,
                        UseIntegral = integralNum,
                        ToMoney = amt * 100,
                        OperId = User.oper.Id,
                        UserID = vip.userId,
                        VipId = vip.Id,
                        Remark = textMemo.Text,
                        loginKey = User.loginKey
                    });
                    MessageHelper.ShowInfo("积分转储值成功。");
                    textMemo.Text = "";
                    txtUseIntegral.Text = "";
                    // The pre-conversion balance and points are captured before QueryList replaces
                    // vip with the refreshed member; the receipt is printed with these earlier
                    // values.
                    var balance2 = vip.Balance;
                    var integral2 = vip.Integral;
                    QueryList();
                    timer.Start();
                    this.txtUseIntegral.Focus();
                    this.txtUseIntegral.SelectAll();
                    var posPrint = new VELTELIX.print.PosPrint();
                    posPrint.WriteVipTransfer(amt, integralNum, balance2, integral2, vip.Id, vip.Mobile);
                    VELTELIX.print.FactoryPrint.GetPrintObj("").ExecPrint(true, false);
                }
                else
                {
                    // The table shown before the request is kept so GetPrintData can compare it
                    // with the post-conversion table.
                    DataTable oldDt = this.dvgVipList.DataSource as DataTable;
                    List<string> vipIdList = new List<string>();
                    foreach (DataGridViewRow row in dvgVipList.Rows)
                    {
                        // Every row in the grid is converted, not only the selected one; IDs are
                        // trimmed and joined with ';'.
                        vipIdList.Add(row.Cells["Vip_Id"].Value.ToString().Trim());
                    }
                    if (vipIdList.Count == 0)
                    {
                        MessageHelper.ShowInfo("请先选择会员。");
                        return;
                    }
                    var vipIdStr = string.Join(";", vipIdList);
                    // IntegralType 1 means convert all remaining points when a member has fewer
                    // than requested; 0 means skip that member.
                    dvgData = new VipClient().BatchIntegralToBanlance(new IntegralToBanlanceRequest()
                    {
                        PosId = User.posId,
                        OperBranchId = User.posBranchId,
                        UseIntegral = integralNum,
                        UserID = User.oper.Id,
                        VipId = vipIdStr,
                        IntegralType = radioIntegralType2.Checked ? 1 : 0,
                    });
                    // An empty result table counts as failure. Either way the result table is
                    // bound to the grid at the end, so a failure clears the list.
                    if (dvgData.Rows.Count > 0)
                    {
                        string tip = radioIntegralType2.Checked ? "积分不足时，全部转为储值" : "积分不足时，不参与本次转储";
                        Share.Log($"批量积分转储值，使用积分-{integralNum}；{tip}。会员号：{vipIdStr}");
                        MessageHelper.ShowInfo("积分转储值成功。");
                        timer.Start();
                        this.txtUseIntegral.Focus();
                        this.txtUseIntegral.SelectAll();

                        List<IntegralPrint> printList = GetPrintData(oldDt, dvgData);
                        if (printList.Any())
                        {
                            List<Tuple<string, string, double, double, double, double>> list = new List<Tuple<string, string, double, double, double, double>>();
                            foreach (var print in printList)
                            {
                                list.Add(new Tuple<string, string, double, double, double, double>(print.VipId, print.VipName, print.IntegralOut, print.IntegralLeft, print.AmtIn, print.VipAmt));
                            }
                            var posPrint = new VELTELIX.print.PosPrint();
                            posPrint.IntegralToBalancePrint(list);
                            VELTELIX.print.FactoryPrint.GetPrintObj("").ExecPrint(true, false);
                        }

                    }
                    else
                    {
                        Share.Log($"会员卡号：积分转储值失败。");
                        MessageHelper.ShowInfo("积分转储值失败。");
                        this.txtVipIdOrPhoneNum.Focus();
                    }
                    this.dvgVipList.DataSource = dvgData;
                }
            }
            catch (Exception ex)
            {
                LogRecorder.AddExceptionRec("IntegralToBalance", "ToBalance()", "", "积分转储值过程异常", ex);
                MessageHelper.ShowInfo("积分转储值失败。" + ex.Message);
            }
        }
        /// <summary>
        /// Builds one receipt line per member present in both tables, matched by Id. Members
        /// missing from the new table are skipped, and null or empty tables give an empty list.
        /// Example: points 500 to 300 and balance 10 to 12 give IntegralOut 200, IntegralLeft 300,
        /// AmtIn 2, VipAmt 12.
        /// </summary>
        private List<IntegralPrint> GetPrintData(DataTable oldDt, DataTable newDt)
        {
            List<IntegralPrint> printList = new List<IntegralPrint>();
            if (oldDt != null && oldDt.Rows.Count > 0 && newDt != null && newDt.Rows.Count > 0)
            {
                for (int i = 0; i < oldDt.Rows.Count; i++)
                {
                    var id = oldDt.Rows[i]["Id"].ToString();
                    // If several new rows share the Id, only the first is used.
                    var list = newDt.AsEnumerable().ToList().Where(s => s["Id"].ToString() == id).ToList();
                    if (list.Any())
                    {
                        string name = oldDt.Rows[i]["Name"].ToString();
                        double oldInte = 0;
                        double newInte = 0;
                        double integralIn = 0;

                        // Values that do not parse stay 0, so the differences are computed against
                        // 0.
                        double.TryParse(oldDt.Rows[i]["Integral"].ToString(), out oldInte);
                        double.TryParse(list[0]["Integral"].ToString(), out newInte);
                        // The absolute value keeps the printed amounts positive whichever way the
                        // value moved.
                        integralIn = Math.Abs(newInte - oldInte);

                        double oldBala = 0;
                        double newBala = 0;
                        double amtIn = 0;

                        double.TryParse(oldDt.Rows[i]["Balance"].ToString(), out oldBala);
                        double.TryParse(list[0]["Balance"].ToString(), out newBala);
                        amtIn = Math.Abs(newBala - oldBala);

                        printList.Add(new IntegralPrint { VipId = id, VipName = name, IntegralOut = integralIn, IntegralLeft = newInte, AmtIn = amtIn, VipAmt = newBala });
                    }
                }
            }
            return printList;
        }

        #endregion
    }
}
