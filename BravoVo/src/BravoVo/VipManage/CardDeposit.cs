/*
 * Lets a cashier find a member card by typed id or phone, an IC card read or a face match, attach
 * a recharge scheme, and post a forward deposit or a reversal for it. A lookup runs SearchVipInfo,
 * which calls CreateVip to validate the card and fill vip and vipCls, and then LoadVipInfo to show
 * it. SelectRechargeScheme and AutoFillFee hand the chosen row to LoadRechargeScheme, which sets
 * the scheme id fields, the amounts and PresentType. Deposit reads all of that state, takes
 * payment, builds the sheet with GetVipRechargeModel, updates the card and the platform, saves,
 * prints and then resets everything. Deposit goes ahead only when vip.Id equals the id box text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using MiraRen;
using JalnoVo;
using VelleVel;
using VelleVel.Vip;
using DorraVik;
using Quanerel.Core;
using CybeLix;
using BravoVo.App_Code;
using BravoVo.UserControls.VipManage;
using PelroTor;

namespace BravoVo.VipManage
{
    /// <summary>
    /// 卡充值
    /// </summary>
    public partial class CardDeposit : UserControl, IVipManageRegisterHotKey, IVipManageChildControlFirstToDo, IVipManageChildControlConfirmToDo, IVipManageChildControlLeaveToDo, IVipManageChildControlAutoToDo
    {
        #region 全局变量定义
        /// <summary>
        /// 会员基本资料
        /// </summary>
        private Vip vip;

        /// <summary>
        /// 会员类型
        /// </summary>
        private VipCls vipCls = new VipCls();
        /// <summary>
        /// 充值方案信息
        /// </summary>
        List<RechargeSchemeManage> rechargeSchemelist = new List<RechargeSchemeManage>();
        /// <summary>
        /// Kept as the raw setting text and compared with "1". Together with
        /// isDepositRechargeScheme it decides whether the amount boxes are locked, so that amounts
        /// can only come from a scheme. The value is read once, when the control is constructed.
        /// </summary>
        private readonly string isAllowByRechargeScheme = BufferList.GetSysSettingById("Vip_Deposit_AllowByRechargeScheme").Value;
        /// <summary>
        /// Read once at construction and turned into a bool. When it is true, ClearData, Load and
        /// CreateVip lock both amount boxes, and a successful Enter lookup opens the scheme dialog
        /// straight away.
        /// </summary>
        private readonly bool isDepositRechargeScheme = BufferList.GetSysSettingById("Vip_Deposit_RechargeScheme_Flag").Value=="1";
        /// <summary>
        /// Dao对象
        /// </summary>
        private VipRecharge vipRecharge = new VipRecharge();

        /// <summary>
        /// 是否是IC卡
        /// </summary>
        private Boolean IsICCard;

        /// <summary>
        /// 是否开启扎车防撤单
        /// </summary>
        private readonly string Vip_OpenCarStride = BufferList.GetSysSettingById("Vip_OpenCarStride").Value;

        /// <summary>
        /// 充值时如果会员卡无密码设置密码
        /// </summary>
        private readonly bool VipDepositSetPassWordWhenEmpty = BufferList.GetSysSettingById("VipDepositSetPassWordWhenEmpty").Value == "1";

        /// <summary>
        /// 卡充值-允许微信充值
        /// </summary>
        private readonly bool Vip_OnlineDepositEnable = BufferList.GetSysSettingById("Vip_OnlineDepositEnable").Value == "1";

        /// <summary>
        /// 充值方案ID
        /// </summary>
        private string RechargeSchemeId
        {
            // Id of the normal (not online) scheme picked by LoadRechargeScheme. An empty value
            // means no scheme, and then Deposit skips the scheme-based reversal checks, the coupon
            // gift and the IC item writing. It is cleared by CreateVip, by cancelling payment and
            // after a successful deposit.
            get;
            set;
        }
        /// <summary>
        /// 微信在线充值方案ID
        /// </summary>
        private string _onLineRechargeSchemeId = string.Empty;
        /// <summary>
        /// 是否是微信充值
        /// </summary>
        private bool _isSelectOnline;

        #region 大分销系统使用
        /// <summary>
        /// 会员手机号显示方式
        /// </summary>
        private string Retail_Vip_BrowseVip_CurrentBranch = "";

        /// <summary>
        /// 赠送类型：0金额 1礼券 2积分
        /// </summary>
        public string PresentType = "0";

        /// <summary>
        /// Card id handed in by the caller. Load copies it into the id box and, when it is not
        /// blank, searches by card id rather than by phone.
        /// </summary>
        public string RetailVipId = "";
        #endregion

        /// <summary>
        /// 充值委托
        /// </summary>
        /// <param name="msgType">类型</param>
        /// <param name="data">参数</param>
        public delegate void DepositDelegate(string msgType, object data);
        /// <summary>
        /// 充值事件
        /// </summary>
        public event DepositDelegate DepositEvent;

        #endregion

        #region 初始页面加载

        /// <summary>
        /// Only builds the control here. Event handlers are wired, but data is loaded later in
        /// CardDeposit_Load, so whatever the constructor sets up must not depend on a member being
        /// present.
        /// </summary>
        public CardDeposit(string retailVipId)
        {
            InitializeComponent();
            // One border style object is shared by all five input boxes, so all of them get the
            // same 1-pixel solid grey frame.
            var tbs = new TextBoxBorderStyle() { Color = Color.FromArgb(197, 197, 197), Style = ButtonBorderStyle.Solid, Width = 1 };

            // The face button shows only when the POS has face recognition enabled. The Ctrl+W
            // hotkey checks this same visibility before it calls btnFace_eleClick.
            btnFace.Visible = BufferList.PosEnableFaceRecognition;
            txtVipIdOrPhoneNum.FlowerBorderStyle = tbs;
            txtDepositWay.FlowerBorderStyle = tbs;
            txtActualAmt.FlowerBorderStyle = tbs;
            txtPresentAmt.FlowerBorderStyle = tbs;
            txtSalesMan.FlowerBorderStyle = tbs;

            txtVipIdOrPhoneNum.KeyDown += txtVipIdOrPhoneNum_KeyDown;
            txtVipIdOrPhoneNum.Leave += txtVipIdOrPhoneNum_Leave;
            btnReadCard.eleClick += btnReadCard_eleClick;
            btnSelect.eleClick += btnSelect_eleClick;
            btnSelectSalesMan.eleClick += btnSelectSalesMan_eleClick;
            Load += CardDeposit_Load;
            KeyDown += CardDeposit_KeyDown;

            //回车跳转到赠送金额
            txtActualAmt.KeyDown += (sender, e) => { if (e.KeyCode == Keys.Return) { this.txtPresentAmt.Focus(); } };
            // Leaving the paid-amount box runs AutoFillFee. Typing an amount that equals exactly
            // one scheme's RechargeAmt therefore binds that scheme without opening the dialog.
            txtActualAmt.Leave += AutoSelectRechargeScheme;
            // Enter in the present box goes straight to Deposit. LoadRechargeScheme moves focus to
            // this box, so a cashier can pick a scheme and then confirm with a single Enter.
            txtPresentAmt.KeyDown += (sender, e) => { if (e.KeyCode == Keys.Return) { this.Deposit(); } };

            fullBoardNum1.eleClearClick += fullBoardNum1_eleClearClick;
            fullBoardNum1.eleenterClick += fullBoardNum1_eleenterClick;
            fullBoardNum1.eleEnClick += fullBoardNum1_eleEnClick;
            fullBoardNum1.eleNumClick += fullBoardNum1_eleNumClick;

            // The NextStep delegates are what the on-screen keypad's Enter runs through
            // KeyBoardEnter. Here, Enter in the id box runs a phone-or-id search.
            txtVipIdOrPhoneNum.NextStep = () => { SearchVipInfo(); };

            txtActualAmt.NextStep = () => { this.txtPresentAmt.Focus(); };

            RetailVipId = retailVipId;
        }

        /// <summary>
        /// Sends keypad Enter to the NextStep of whichever custom box owns the focused inner
        /// TextBox. Focus on any other control makes this do nothing. The test compares against
        /// .textBox because GetFocusedControl returns the inner control, not the wrapper.
        /// </summary>
        void KeyBoardEnter()
        {
            if (this.GetFocusedControl() is TextBox)
            {
                TextBox textBox = (TextBox)this.GetFocusedControl();
                if (textBox == txtVipIdOrPhoneNum.textBox)
                {
                    txtVipIdOrPhoneNum.NextStep();
                }
                if (textBox == txtActualAmt.textBox)
                {
                    txtActualAmt.NextStep();
                }
            }
        }

        /// <summary>
        /// Resets the display before filling RetailVipId, so the form never shows leftovers from an
        /// earlier use of the control. A search then runs only when an id was passed in.
        /// </summary>
        private void CardDeposit_Load(object sender, EventArgs e)
        {
            ClearData();
            txtVipIdOrPhoneNum.Text = RetailVipId;
            txtVipIdOrPhoneNum.Focus();

            lb_PresentType.Visible = false;
            txtPresentIntegral.Visible = false;

            // panel8 stays hidden unless Retail_OpenYs mode turns it on below.
            this.panel8.Visible = false;

            //禁用充值方案则必录入金额，需要根据金额计算赠送
            if (isAllowByRechargeScheme == "1" || isDepositRechargeScheme)
            {
                // In scheme-driven modes both amount boxes are locked from the start, so amounts
                // can only arrive through LoadRechargeScheme.
                txtActualAmt.ReadOnly = true;
                txtPresentAmt.ReadOnly = true;
            }

            Retail_Vip_BrowseVip_CurrentBranch = BufferList.GetSysSettingById("Retail_Vip_BrowseVip_CurrentBranch").Value;

            if (txtVipIdOrPhoneNum.Text.Trim() != "")
            {
                // Passing true makes CreateVip query with VipQueryEnum.ByVipId, so the id that was
                // passed in is not taken as a phone number.
                SearchVipInfo(true);
            }

            // In Retail_OpenYs mode the reversal box is relabelled, the salesman row is hidden,
            // and the amount row moves to row 3 with panel8 in row 4 to fill the gap.
            if (User.Retail_OpenYs)
            {
                ck_ReturnDeposit.Text = "负充(Ctrl+F)";
                this.label8.Visible = false;
                txtSalesMan.Visible = false;
                this.btnSelectSalesMan.Visible = false;
                this.panel8.Visible = true;
                this.tableLayoutPanel4.SetRow(this.label7, 3);
                this.tableLayoutPanel4.SetRow(this.txtActualAmt, 3);
                this.tableLayoutPanel4.SetRow(this.panel7, 3);
                this.tableLayoutPanel4.SetRow(this.panel8, 4);
            }
        }
        #endregion
        #region 界面初始化
        /// <summary>
        /// 数据初始化
        /// </summary>
        private void ClearData()
        {
            // Resets labels, amounts and the online scheme state. RechargeSchemeId and vip are
            // left as they are; CreateVip and the success path of Deposit reset those.
            txtVipIdOrPhoneNum.FocusAndSelectAll();
            lblCardId.Text = "";
            lblCardName.Text = "";
            lblPhoneNumber.Text = "";
            lblBranch.Text = "";
            lblBalanceAmt.Text = "";
            lblDepositAmt.Text = "";
            lblBalanceAfter.Text = "";
            txtDepositWay.Text = "";
            txtActualAmt.Text = "";
            txtPresentAmt.Text = "";
            labVipCls.Text = "";
            PresentBalance.Text = "";
            _isSelectOnline = false;
            _onLineRechargeSchemeId = string.Empty;
            // In scheme-driven modes both boxes are locked. Otherwise the paid box is unlocked,
            // and the present box is unlocked only outside Retail_OpenYs, where this method leaves
            // it untouched.
            if (isAllowByRechargeScheme == "1" || isDepositRechargeScheme)
            {
                txtPresentAmt.ReadOnly = true;
                txtActualAmt.ReadOnly = true;
            }
            else
            {
                if (!User.Retail_OpenYs)
                {
                    txtPresentAmt.ReadOnly = false;
                }
                txtActualAmt.ReadOnly = false;
            }
        }


        /// <summary>
        /// 会员充值基本资料结构
        /// </summary>
        public void LoadVipInfo()
        {
            // Each newly loaded member starts as a forward deposit, whatever the previous member
            // was set to.
            ck_ReturnDeposit.Checked = false;
            // Needs vip to be non-null. The id box is overwritten with the canonical card id, so a
            // typed phone number is replaced by the card id. Deposit's check that vip.Id equals
            // the box text relies on this.
            txtVipIdOrPhoneNum.Text = vip.Id.Trim();
            lblCardId.Text = vip.Id.Trim();
            lblCardName.Text = vip.VipName.Trim();
            // The setting value "0" shows the full mobile number; any other value masks it.
            if (Retail_Vip_BrowseVip_CurrentBranch == "0")
            {
                lblPhoneNumber.Text = vip.Mobile.Trim();
            }
            else
            {
                if (vip.Mobile.Length >= 11)
                {
                    // Masks all but digits 8 to 11; numbers shorter than 11 characters leave the
                    // label empty.
                    lblPhoneNumber.Text = "*******" + vip.Mobile.Substring(7, 4);
                }
            }

            labVipCls.Text = "[" + vip.VipClsId.Trim() + "]" + vip.VipClsName.Trim();
            // In Retail_OpenYs mode the branch name comes with the member record. Otherwise the
            // branch is loaded by id through BranchBLL.
            if (!string.IsNullOrEmpty(vip.BranchId))
            {
                if (User.Retail_OpenYs)
                {
                    lblBranch.Text = "[" + vip.BranchId + "]" + vip.BranchName;
                }
                else
                {
                    Branch branch = new BranchBLL().Load(vip.BranchId.Trim());
                    lblBranch.Text = "[" + vip.BranchId.Trim() + "]" + BaseUtil.VarToStr(branch.Name);
                }
            }
            else
            {
                lblBranch.Text = "";
            }
            // A negative balance is shown as 0.00.
            lblBalanceAmt.Text = vip.Balance < 0 ? "0.00" : vip.Balance.ToString("f2");
            // Deposit and after-balance labels read 0.00 until a deposit succeeds. Deposit fills
            // them just before it resets the form.
            lblDepositAmt.Text = "0.00";
            lblBalanceAfter.Text = "0.00";
            PresentBalance.Text = "其中赠送金额：" + vip.PresentBalance.ToString("f2");

            // Focus moves to the amount box only when amounts are not locked by
            // isAllowByRechargeScheme. That flag alone decides this, even when
            // isDepositRechargeScheme locks the boxes.
            if(isAllowByRechargeScheme != "1")
            txtActualAmt.Focus();
        }
        #endregion

        #region 读IC卡
        /// <summary>
        /// 读IC卡
        /// </summary>
        private void btnReadCard_eleClick(object sender, EventArgs e)
        {
            ReadICCard();
        }

        /// <summary>
        /// 读IC卡
        /// </summary>
        public void ReadICCard()
        {
            try
            {
                // Marks the lookup as coming from a card read. CreateVip receives this as
                // IsBtnSearch, so the must-swipe check passes, and the Leave handler skips its own
                // search while the flag is set.
                IsICCard = true;
                //读取磁卡
                ReturnICCard returnICCard = ICCardService.ReaderCard(true);
                // A null result or an empty card id leaves the form and vip exactly as they were.
                if (returnICCard != null && !string.IsNullOrEmpty(returnICCard.Id))
                {
                    txtVipIdOrPhoneNum.Text = returnICCard.Id;
                    Share.Log("充值读IC卡--卡号：" + returnICCard.Id + "，卡内余额:" + returnICCard.Balance, true);
                    // Searches by card id, because the id came from the card and not from typing.
                    CreateVip(IsICCard,true);
                    // The balance, item and counter read from the card override those from the
                    // lookup, since the card is what gets checked again before writing.
                    vip.Balance = returnICCard.Balance;
                    vip.ItemId = returnICCard.ItemId;
                    vip.RemainCounter = returnICCard.RemainCounter;
                    // Shows the member only after the card values have been applied, so the
                    // balance label reflects what is on the card.
                    LoadVipInfo();
                }
            }
            catch (Exception ex)
            {
                // Any read or lookup failure drops the member. As a result AutoToDo will try
                // reading again the next time the module asks.
                vip = null;
                // In automatic read mode a failed read is silent, so a missing card does not pop a
                // message each time.
                if (ICCardService.IsAuto == true)
                {
                    return;
                }
                Share.Log("会员信息--读取IC卡信息失败" + ex.Message,false);
                PriroVex.LogRecorder.AddExceptionRec(this.GetType().Name, MethodBase.GetCurrentMethod().Name, "", "读取IC卡失败", ex, "");
                MessageHelper.ShowInfo("读取IC卡信息失败:" + ex.Message);
                txtActualAmt.SelectAll();
            }
        }

        #endregion

        #region 充值规则选择
        /// <summary>
        /// 选择充值方案
        /// </summary>
        private void btnSelect_eleClick(object sender, EventArgs e)
        {
            SelectRechargeScheme();
        }

        /// <summary>
        /// 选择充值方案并加载该充值方案信息
        /// </summary>
        public void SelectRechargeScheme()
        {
            try
            {
                // A scheme needs a member. If none is loaded but text was typed, a search runs
                // first. A failed search has already shown its own message, so this returns
                // silently.
                if (vip == null || string.IsNullOrEmpty(vip.Id))
                {
                    if (string.IsNullOrWhiteSpace(txtVipIdOrPhoneNum.Text))
                    {
                        txtVipIdOrPhoneNum.SelectAll();
                        txtVipIdOrPhoneNum.Focus();
                        // Thrown to the outer catch, which only shows the message.
                        throw new Exception("请录入会员信息。");
                    }
                    else
                    {
                        if (SearchVipInfo() == false)
                        {
                            return;
                        }
                    }
                }

                //查询充值规则

                DataTable dt = new DataTable();
                try
                {
                    // Builds a one-row table in the same column order the other mode uses, because
                    // LoadRechargeScheme reads columns by position: 0 Id, 1 Name, 3 RechargeAmt, 4
                    // PresentTypeId, 6 PresentAmt, 7 PresentIntegral.
                    if (User.Retail_OpenYs)
                    {
                        dt.Columns.Add("Id");
                        dt.Columns.Add("Name");
                        dt.Columns.Add("VipCls");
                        dt.Columns.Add("RechargeAmt");
                        dt.Columns.Add("PresentTypeId");
                        dt.Columns.Add("PresentTypeName");
                        dt.Columns.Add("PresentAmt");
                        dt.Columns.Add("PresentIntegral");
                        dt.Columns.Add("VipClsCardFlag");
                        dt.Columns.Add("IsOnline");
                        var rechargeRuleList =  new VipClient().QueryRechargeRuleList(User.loginKey);

                        if (rechargeRuleList != null)
                        {
                            //展示门店手动选择充值规则
                            YsRechargeRuleEntity selectedRule = null;
                            // The platform's rules are shown in their own dialog. The row name is
                            // "套餐" followed by the chosen index, and that name later becomes the
                            // non-empty txtDepositWay value.
                            var frm = new FrmYsSchemeSelect(rechargeRuleList);
                            if (frm.ShowDialog() == DialogResult.OK)
                            {
                                selectedRule = frm.Current;
                                DataRow dr = dt.NewRow();
                                dr["Id"] = selectedRule.ruleId;
                                dr["Name"] = "套餐" + frm.CurrentIndex;
                                dr["VipCls"] = vipCls.Id;
                                dr["VipClsCardFlag"] = vipCls.VipClsCardFlag;
                                // The row is marked online, and LoadRechargeScheme is called with
                                // true, so the rule id goes to _onLineRechargeSchemeId and not to
                                // RechargeSchemeId.
                                dr["IsOnline"] = "1";
                                dr["RechargeAmt"] = selectedRule.money;
                                // Present type "0" makes giveMoney appear as a money amount in the
                                // present box.
                                dr["PresentTypeId"] = "0";
                                dr["PresentTypeName"] = "";
                                dr["PresentAmt"] = selectedRule.giveMoney;
                                dr["PresentIntegral"] = selectedRule.giveIntegral;
                                LoadRechargeScheme(dr, true);

                                //直接确定充值
                                this.Deposit();
                            }
                            else
                            {
                                txtActualAmt.Focus();
                            }
                        }
                    }
                    else
                    {
                        // Outside Retail_OpenYs the schemes come filtered by member class, card
                        // flag, branch, the online-deposit setting and the current connection
                        // state.
                        dt = new RechargeSchemeManageBLL().GetList(vipCls.Id, vipCls.VipClsCardFlag, User.posBranchId, this.Vip_OnlineDepositEnable, MenuSetting.MainMenuForm.isInternet);
                    }
                }
                catch (Exception)
                {
                    // Any failure while querying is replaced by a fixed "configure recharge rules"
                    // message, and the original error text is not shown.
                    throw new Exception("请配置充值规则");
                }

                if (!User.Retail_OpenYs)
                {
                    // The dialog returns a model, and its id is matched back to a row of dt so
                    // that LoadRechargeScheme can read the columns by position.
                    VipForm.SelectRechargeScheme frmSelectRechargeScheme = new VipForm.SelectRechargeScheme(dt);
                    if (frmSelectRechargeScheme.ShowDialog() == DialogResult.OK)
                    {

                        string selectRechargeSchemeId = frmSelectRechargeScheme.SelectRechargeSchemeModel == null ? "" : frmSelectRechargeScheme.SelectRechargeSchemeModel.RechargeSchemeId;
                        // The model's IsOnline flag decides whether the id is stored as the online
                        // or the normal scheme id.
                        this._isSelectOnline = frmSelectRechargeScheme.SelectRechargeSchemeModel != null && frmSelectRechargeScheme.SelectRechargeSchemeModel.IsOnline;
                        // The scheme id is placed into the filter text unquoted-escaped, so an id
                        // containing a quote breaks the select.
                        DataRow[] dr = dt.Select(" Id='" + selectRechargeSchemeId + "'");
                        // Normally one row matches. No match leaves the scheme state unchanged. If
                        // several rows share the id, each one is loaded in turn and the last one
                        // wins.
                        foreach (DataRow r in dr)
                        {
                            //加载规则
                            LoadRechargeScheme(r, this._isSelectOnline);
                        }
                    }
                    else
                    {
                        txtActualAmt.Focus();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageHelper.ShowInfo(ex.Message);
            }
        }

        /// <summary>
        /// 充值金额输入完成后自动匹配充值方案
        /// </summary>
        private void AutoSelectRechargeScheme(object sender, EventArgs e)
        {
            AutoFillFee();
        }

        /// <summary>
        /// 根据充值金额手动匹配
        /// </summary>
        public void AutoFillFee()
        {
            // Automatic matching never runs in Retail_OpenYs mode, and otherwise only when the
            // auto-select setting is "1".
            if (User.Retail_OpenYs)
            {
                return;
            }
            try
            {
                if (BufferList.GetSysSettingById("Vip_Deposit_AutoSelect_RechargeScheme").Value != "1")
                {
                    return;
                }
                // Matching happens only for a positive amount while no scheme name is shown. Once
                // a scheme is loaded, txtDepositWay is non-empty and later calls do nothing until
                // it is cleared.
                double fee = BaseUtil.VarToFloat(txtActualAmt.Text.Trim());

                if (fee > 0 && txtDepositWay.Text == "")
                {
                    if (vip == null || string.IsNullOrEmpty(vip.Id))
                    {
                        if (string.IsNullOrWhiteSpace(txtVipIdOrPhoneNum.Text))
                        {
                            txtVipIdOrPhoneNum.SelectAll();
                            txtVipIdOrPhoneNum.Focus();
                            throw new Exception("请录入会员信息。");
                        }
                        else
                        {
                            if (!SearchVipInfo())
                            {
                                return;
                            }
                        }
                    }

                    DataTable dt = new DataTable();

                    // Uses the same filtered scheme list as the manual dialog, so auto-matching
                    // can never pick a scheme the dialog would hide.
                    dt = new RechargeSchemeManageBLL().GetList(vipCls.Id, vipCls.VipClsCardFlag, User.posBranchId, this.Vip_OnlineDepositEnable, MenuSetting.MainMenuForm.isInternet);
                    // Matches the typed amount exactly against the scheme amount; none leaves the
                    // free amount, one binds it, several ask the cashier.
                    DataRow[] drs = dt.Select(" RechargeAmt=" + fee.ToString() + "");
                    // With exactly one match the row's own IsOnline column, compared with "1",
                    // picks the id field.
                    if (drs.Count() == 1)
                    {
                        LoadRechargeScheme(drs[0], BaseUtil.VarToStr(drs[0]["IsOnline"]) == "1");
                    }
                    else if (drs.Count() > 1)
                    {
                        // With several matches the dialog lists only those rows, but the chosen id
                        // is looked up again in the full table.
                        VipForm.SelectRechargeScheme frmSelectRechargeScheme = new VipForm.SelectRechargeScheme(drs.CopyToDataTable());
                        if (frmSelectRechargeScheme.ShowDialog() == DialogResult.OK)
                        {
                            string selectRechargeSchemeId = frmSelectRechargeScheme.SelectRechargeSchemeModel == null ? "" : frmSelectRechargeScheme.SelectRechargeSchemeModel.RechargeSchemeId;
                            this._isSelectOnline = frmSelectRechargeScheme.SelectRechargeSchemeModel != null && frmSelectRechargeScheme.SelectRechargeSchemeModel.IsOnline;

                            DataRow[] dr = dt.Select(" Id='" + selectRechargeSchemeId + "'");
                            foreach (DataRow r in dr)
                            {
                                //加载规则
                                LoadRechargeScheme(r, _isSelectOnline);
                            }
                        }
                        else
                        {
                            txtActualAmt.Focus();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions with an empty message are swallowed without any prompt.
                if (!string.IsNullOrEmpty(ex.Message.ToString()))
                {
                    MessageHelper.ShowInfo(ex.Message.ToString());
                }
            }
        }

        /// <summary>
        /// Reads the row by column position, not by name, so every table passed here must keep Id
        /// at 0, Name at 1, RechargeAmt at 3, PresentTypeId at 4 and PresentAmt at 6, plus
        /// PresentIntegral at 7 in Retail_OpenYs mode.
        /// </summary>
        private void LoadRechargeScheme(DataRow r, bool isSelectOnline = false)
        {
            if (isSelectOnline)
            {
                // Online and normal scheme ids are kept apart; an online pick leaves
                // RechargeSchemeId from any earlier pick untouched.
                _onLineRechargeSchemeId = BaseUtil.VarToStr(r[0]);
            }
            else
            {
                RechargeSchemeId = BaseUtil.VarToStr(r[0]);
            }
            // The scheme name shown here is what AutoFillFee checks for. In Retail_OpenYs mode,
            // Deposit also turns it into rechargeType 0.
            txtDepositWay.Text = BaseUtil.VarToStr(r[1]);
            double RechargeAmt = BaseUtil.VarToFloat(r[3], 2);
            // PresentType drives both the display below and Deposit's rules. "0" is money, "1" is
            // a coupon and "2" is points; the offline and reversal checks refuse "1" and "2"
            // without a connection.
            PresentType = BaseUtil.VarToStr(r[4]);
            string PresentAmt = BaseUtil.VarToStr(r[6]);
            txtActualAmt.Text = RechargeAmt.ToString();
            txtPresentAmt.Text = PresentAmt.ToString();
            if (User.Retail_OpenYs)
            {
                var scoreValue = BaseUtil.VarToStr(r[7]);
                this.textBoxIntegral.Text = scoreValue.ToString();
            }
            lb_PresentType.Visible = false;
            txtPresentAmt.Visible = true;
            txtPresentIntegral.Visible = false;
            // Money gifts keep the present box visible, with PresentAmt from the scheme.
            if (PresentType == "0")
            {
                label5.Text = "赠送金额：";
            }
            else if (PresentType == "1")
            {
                label5.Text = "赠送券：";
                // Coupon names over 10 characters are cut to 10 plus "..".
                lb_PresentType.Text = PresentAmt.ToString().Length > 10 ? PresentAmt.ToString().Substring(0, 10) + ".." : PresentAmt.ToString();
                // For coupons, column 6 holds the coupon text, not an amount. The present box is
                // set to 0.00 so that Deposit's numeric pattern still matches and no money is
                // added.
                txtPresentAmt.Text = "0.00";
                lb_PresentType.Visible = true;
                txtPresentAmt.Visible = false;
                txtPresentIntegral.Visible = false;
            }
            else if (PresentType == "2")
            {
                label5.Text = "赠送积分：";
                // For points the integral box carries the value and present money is 0.00. A
                // reversal compares txtPresentIntegral against the member's current points.
                txtPresentIntegral.Text = PresentAmt.ToString();
                txtPresentAmt.Text = "0.00";
                txtPresentIntegral.Visible = true;
                lb_PresentType.Visible = false;
                txtPresentAmt.Visible = false;
            }
            else
            {
                // Unknown present types are displayed like money gifts.
                label5.Text = "赠送金额：";

            }

            // Once a scheme is loaded the amounts are locked so they cannot drift from the scheme.
            txtActualAmt.ReadOnly = true;
            txtPresentAmt.ReadOnly = true;
            // Focus ends on the present box, where Enter runs Deposit.
            txtPresentAmt.Focus();
        }
        #endregion

        #region 开始充值


        /// <summary>
        /// 确认充值
        /// </summary>
        private void btnVipSave_eleClick(object sender, EventArgs e)
        {
            Deposit();
        }

        /// <summary>
        /// 确认充值
        /// </summary>
        public void Deposit()
        {
            // Every refusal returns early with a message and leaves the form filled so the cashier
            // can correct it. Only a completed deposit and a cancelled payment clear the entered
            // amounts. The inner try covers everything after payment, and its catch logs the
            // member and amounts.
            try
            {
                //增加自动选择套餐功能，提交保存前判断套餐是否处理
                AutoFillFee();

                // Checked after auto-matching, so an empty id box stops here even when a scheme
                // was picked.
                if (txtVipIdOrPhoneNum.Text.Trim() == "")
                {
                    txtVipIdOrPhoneNum.Focus();
                    throw new Exception("请录入会员卡号。");
                }

                // The null test is grouped with the first clause, so when vip is null the right
                // side vip.Id != text is still evaluated; a stale or mismatched vip triggers a
                // fresh search and aborts this attempt, so the cashier must confirm again after
                // the card is reloaded.
                if ((txtVipIdOrPhoneNum.Text != null) && (vip == null || string.IsNullOrEmpty(vip.Id)) || vip.Id != txtVipIdOrPhoneNum.Text)
                {
                    SearchVipInfo();
                    return;
                }

                // Points gifts need a connection even for a forward deposit.
                if (PresentType == "2" && !MenuSetting.MainMenuForm.isInternet)
                {
                    MessageHelper.ShowInfo("当前为断网状态，积分赠送充值方案联网才可充值。");
                    return;
                }


                // Accepts up to 7 integer digits for the paid amount and 5 for the present, each
                // with at most two decimals; a leading minus fails, so negatives only arise from
                // the reversal flag.
                Regex regNumber = new Regex(@"^\d{0,7}(\.\d{1,2})?$");
                // Assigned in both the IC and the non-IC branch below before it is logged or
                // displayed.
                double balanceAfter;
                Regex regNumberPresent = new Regex(@"^\d{0,5}(\.\d{1,2})?$");

                // Both boxes must not be blank. One blank box is allowed, because the patterns
                // below accept an empty string, and that blank value counts as zero; an empty paid
                // box with "20" present becomes a gift-only deposit.
                if (string.IsNullOrEmpty(txtActualAmt.Text.Trim()) && string.IsNullOrEmpty(txtPresentAmt.Text.Trim()))
                {
                    txtActualAmt.FocusAndSelectAll();
                    throw new Exception("请输入金额。");
                }
                // Examples: "1234567.89" passes, "12345678" fails, "100." fails and "-5" fails.
                // The present box allows at most 5 integer digits, so "100000" fails there.
                if (!regNumber.IsMatch(txtActualAmt.Text.Trim()) || !regNumberPresent.IsMatch(txtPresentAmt.Text.Trim()))
                {
                    txtActualAmt.FocusAndSelectAll();
                    throw new Exception("请输入有效的金额。");
                }

                double totalMoney = BaseUtil.VarToFloat(txtActualAmt.Text.Trim());
                double presentMoney = BaseUtil.VarToFloat(txtPresentAmt.Text.Trim());
                double PresentIntegral = BaseUtil.VarToFloat(txtPresentIntegral.Text.Trim());

                if (totalMoney < 0 || presentMoney < 0)
                {
                    MessageHelper.ShowInfo("充值金额或赠送金额不能为负数。");
                    return;

                }
                // For example "0" paid with an empty present box is refused here, because nothing
                // would change.
                if (totalMoney == 0 && presentMoney == 0)
                {
                    MessageHelper.ShowInfo("充值金额或赠送金额不能都为0。");
                    return;
                }

                // Normalises the present text, because GetVipRechargeModel later reads the text
                // boxes again, not these locals.
                if (presentMoney == 0)
                {
                    txtPresentAmt.Text = "0.00";
                }

                eSellway sellWay;
                // Forward by default. The flag below switches it to reversal, and it is passed to
                // PayMentForm.
                sellWay = eSellway.VipDeposit;//正充
                List<RetailPay> payList;
                if (ck_ReturnDeposit.Checked)
                {
                    // operStr is only used in messages; each mode uses its own word for a
                    // reversal.
                    string operStr = string.Empty;
                    if (User.Retail_OpenYs)
                    {
                        operStr = "负充";
                    }
                    else
                    {
                        operStr = "反充";
                    }
                    sellWay = eSellway.VipReverseDeposit;//反充
                    // Coupon or points reversals need a connection.
                    if (PresentType == "1" || PresentType == "2")
                    {
                        if (!MenuSetting.MainMenuForm.isInternet)
                        {
                            MessageHelper.ShowInfo("当前为断网状态，积分、礼券赠送充值方案联网才可" + operStr);
                            return;
                        }
                    }
                    // Outside Retail_OpenYs, a deposit made with an online scheme cannot be
                    // reversed.
                    if (!string.IsNullOrEmpty(this._onLineRechargeSchemeId) && !User.Retail_OpenYs)
                    {
                        throw new Exception("套餐不允许" + operStr);
                    }
                    // From here on every amount is negative for a reversal, and the balance checks
                    // below compare against the absolute value; for example a reversal of 50.00
                    // with 20.00 present gives totalMoney -50 and presentMoney -20.
                    totalMoney = Math.Abs(totalMoney) * -1;
                    presentMoney = Math.Abs(presentMoney) * -1;
                    PresentIntegral = Math.Abs(PresentIntegral) * -1;
                    if (User.Retail_OpenYs) {
                        // In Retail_OpenYs mode the limit is the whole balance including present
                        // money. For example, with a balance of 80.00, a reversal of 100.00 is
                        // refused.
                        if (vip.Balance < Math.Abs(totalMoney))
                        {
                            MessageHelper.ShowInfo(operStr + "金额不能大于卡内余额(包含赠送余额)。");
                            txtActualAmt.FocusAndSelectAll();
                            return;
                        }
                    }
                    else
                    {
                        // Only the paid part of the balance may be reversed here: with Balance
                        // 120.00 and PresentBalance 30.00 the limit is 90.00, rounded to two
                        // places to avoid floating residue.
                        double balance = Math.Round(vip.Balance - vip.PresentBalance, 2);
                        // These three limits only apply to cards whose class is NoCard
                        // (stored-value); counted or term cards are checked by item counters
                        // further down.
                        if (vipCls.VipClsCardFlags == VipClsCardFlag.NoCard && balance < Math.Abs(totalMoney))
                        {
                            MessageHelper.ShowInfo(operStr + "金额不能大于卡内余额(不包含赠送余额)。");
                            txtActualAmt.FocusAndSelectAll();
                            return;
                        }
                        if (vipCls.VipClsCardFlags == VipClsCardFlag.NoCard && vip.PresentBalance < Math.Abs(presentMoney))
                        {
                            MessageHelper.ShowInfo(operStr + "赠送金额不能大于赠送余额。");
                            txtActualAmt.FocusAndSelectAll();
                            return;
                        }
                        if (vipCls.VipClsCardFlags == VipClsCardFlag.NoCard && vip.Integral < Math.Abs(PresentIntegral))
                        {
                            MessageHelper.ShowInfo(operStr + "赠送积分不能大于当前积分。");
                            txtActualAmt.FocusAndSelectAll();
                            return;
                        }
                    }

                    // The scheme and use-count checks below apply only outside Retail_OpenYs mode.
                    if (!User.Retail_OpenYs)
                    {
                        // A reversal against a scheme is refused unless that scheme matches the
                        // member's last deposit flow, so a reversal cannot undo a different plan's
                        // gift.
                        if (!string.IsNullOrEmpty(RechargeSchemeId) && !new VipCashFlowBLL().IsCanUnDeposit(vip.Id, RechargeSchemeId))
                        {
                            MessageHelper.ShowInfo("当前方案与会员最后一次充值流水不匹配，不能" + operStr);
                            return;
                        }


                        // Non-IC cards need the server to confirm the remaining use counts; IC
                        // cards are checked against the counter read from the card itself.
                        if (vip.VipCardFlag != VipCardFlags.IC)
                        {
                            if (MenuSetting.MainMenuForm.isInternet)
                            {
                                // Online, the server confirms that the member's remaining use
                                // counts cover what reversing this scheme would remove.
                                if (!new RetailClient().ValidateUnDepositItem(RechargeSchemeId, User.posBranchId, vip.Id))
                                {
                                    MessageHelper.ShowInfo("当前会员的剩余消费次数不足以扣减，不能" + operStr);
                                    return;
                                }
                            }
                            else
                            {
                                MessageHelper.ShowInfo("当前为断网状态，非IC卡不允许" + operStr);
                                return;
                            }
                        }
                        else
                        {
                            // For IC cards the scheme's item lines are checked locally against the
                            // single item and counter held in vip, which came from the card read.
                            List<RechargeSchemeManage> list = new RechargeSchemeManageBLL().ValidateUnDepositItem(RechargeSchemeId);
                            foreach (var item in list)
                            {
                                item.ItemId = item.ItemId == null ? "" : item.ItemId.Trim();
                                // Item ids from the scheme are trimmed before comparing because
                                // the card's ItemId is compared as-is; a blank id is normalised to
                                // an empty string so Equals never runs on null.
                                if (item.ItemId.Equals(vip.ItemId) && vip.RemainCounter < item.UseCounter)
                                {
                                    MessageHelper.ShowInfo("当前会员的剩余消费次数不足以扣减，不能" + operStr);
                                    return;
                                }
                            }
                        }
                    }
                }

                //充值
                if (!MenuSetting.MainMenuForm.isInternet)
                {
                    // A deposit or reversal of any kind needs a connection. Offline, the flow
                    // stops here even after the reversal checks above have passed.
                    MessageHelper.ShowInfo("当前为断网状态，会员卡不能充值。");
                    return;
                }

                if (!User.Retail_OpenYs)
                {
                    // When the setting is on and the member has no password, one must be set
                    // before depositing. Closing that dialog without OK cancels the deposit.
                    if (this.VipDepositSetPassWordWhenEmpty && string.IsNullOrEmpty(vip.Password))
                    {
                        if (MenuSetting.MainMenuForm.isInternet)
                        {
                            string OutKey = vip.Id;
                            bool SetPassWord = false;
                            // The third VipResetPW argument is true only when CardType is present
                            // and not "1".
                            if (vip != null &&vip.CardType!=null && !vip.CardType.Equals("1"))
                            {
                                SetPassWord = true;
                            }

                            FuctionForm.VipResetPW frm = new FuctionForm.VipResetPW(OutKey, true, SetPassWord);
                            frm.pageTitle = "设置会员密码";

                            if (frm.ShowDialog() != DialogResult.OK)
                            {
                                return;
                            }
                        }
                    }
                }
                PayMentForm Payfrm;
                payList = new List<RetailPay>();
                // Each attempt gets a fresh sheet id. The amounts are read from the text boxes
                // now, after the present text was normalised, and their sign follows the reversal
                // checkbox.
                vipRecharge = GetVipRechargeModel();

                // A gift-only deposit skips the payment form and records a single zero cash line
                // so the sheet still has one payment entry.
                if (totalMoney == 0)
                {
                    //只有赠送金额时不需要付款
                    RetailPay retailPay = new RetailPay();
                    // A single line with sequence 1, sell and pay way "A", currency RMB at rate 1
                    // and a zero amount.
                    retailPay.Sequence = 1;
                    retailPay.SellWay = "A";
                    retailPay.PayWay = "A";
                    retailPay.CardId = "";
                    retailPay.CoinId = "RMB";
                    retailPay.ExchangeRate = 1;
                    retailPay.PayAmt = 0;
                    payList.Add(retailPay);
                }
                else
                {
                    // An IC card that the deposit below refuses is refused before the payment is
                    // taken: a card changed since it was looked up, or a counted or term card with a
                    // scheme of more than one item.
                    if (!User.Retail_OpenYs && vip.VipCardFlag == VipCardFlags.IC)
                    {
                        if (BufferList.GetSysSettingById("Vip_ICBalance_Flag").Value != "1" || BufferList.GetSysSettingById("VipUseICCardMustSwingCard").Value != "0")
                        {
                            // Reads the card now and compares it with the loaded member, so a
                            // swapped or spent card is caught before payment is taken.
                            ReturnICCard cardNow = ICCardService.ReaderCard(true);
                            if (vip.Id != cardNow.Id || vip.Balance != cardNow.Balance)
                            {
                                MessageHelper.ShowInfo("会员卡余额改变，请重新刷卡。");
                                return;
                            }
                        }
                        // The same one-item rule is checked again after payment against
                        // rechargeSchemelist. Checking here first avoids taking money for a
                        // deposit the card cannot hold.
                        if (vipCls.VipClsCardFlags != VipClsCardFlag.NoCard && !string.IsNullOrEmpty(RechargeSchemeId)
                            && new RechargeSchemeManageDao().GetRechargeSchemeEntryList(RechargeSchemeId, User.posBranchId).Count > 1)
                        {
                            MessageHelper.ShowInfo("由于IC卡存储空间有限，只能充值一个项目。");
                            return;
                        }
                    }
                    // The amount goes as text rounded to two places, negative for a reversal. For
                    // example -50 is passed as "-50".
                    Payfrm = new PayMentForm()
                    {
                        theVip = vip,
                        theSellway = sellWay,
                        theMainId = vipRecharge.Id,
                        TotalMoney = Math.Round(totalMoney, 2).ToString(),
                        theNoVipRechargeId = ""
                    };
                    if (Payfrm.ShowDialog() == DialogResult.OK)
                    {
                        // The payment lines returned by the form replace the empty list. Its
                        // voucher id goes onto the sheet.
                        payList = Payfrm.RetailPayList;
                        vipRecharge.VoucherId = Payfrm.theNoVipRechargeId;
                    }
                    else
                    {
                        // Cancelling payment clears the plan and amounts, so the next attempt
                        // starts without a bound scheme name in txtDepositWay.
                        txtActualAmt.Text = "";
                        txtPresentAmt.Text = "";
                        txtPresentIntegral.Text = "";
                        textBoxIntegral.Text = "";
                        txtDepositWay.Text = "";
                        RechargeSchemeId = "";
                        Share.Log("手动取消付款", true);
                        return;
                    }
                }

                try
                {
                    //云食特殊处理
                    if (User.Retail_OpenYs)
                    {
                        // The partner branch clears the inputs before calling the platform, so a
                        // failure below leaves an empty form and the plan name is kept only in
                        // theVipOper.
                        this.txtActualAmt.Text = "";
                        this.txtPresentAmt.Text = "";
                        this.txtPresentIntegral.Text = "";
                        this.textBoxIntegral.Text = "";
                        string theVipOper = this.txtDepositWay.Text;
                        this.txtDepositWay.Text = "";
                        try
                        {
                            //传递给云食的支付类型
                            string payType = "A";
                            // The platform gets the pay way of the first payment line only, or "A"
                            // when there are no lines.
                            if (payList.Count > 0)
                            {
                                payType = payList[0].PayWay;
                            }
                            // CardType other than "1" goes through ShoppingCardRecharge for both
                            // directions. CardType "1" uses MemberRechargeDIY for reversals and
                            // MemberRecharge for forward deposits.
                            if (vip != null && vip.CardType !=null && !vip.CardType.Equals("1"))
                            {
                                //充值
                                int payAmount = BaseUtil.VarToInt(Math.Abs(vipRecharge.PayAmt) * 100);//计算充值金额，单位为分
                                // For a reversal the money field carries paid plus present in
                                // cents. For example, 50.00 paid and 20.00 present gives 5000 +
                                // 2000 = 7000, and type is false.
                                if (ck_ReturnDeposit.Checked)
                                {
                                    payAmount = BaseUtil.VarToInt(Math.Abs(vipRecharge.PayAmt) * 100) + BaseUtil.VarToInt(Math.Abs(vipRecharge.PresentAmt) * 100);//负充总金额
                                }

                                // type is true for a forward deposit. rechargeType is 1 when no
                                // scheme name was shown and 0 when one was.
                                var resultchongzhi = new VipClient().ShoppingCardRecharge(new YsMemberRechargeReq
                                {
                                    money = payAmount,
                                    giveMoney = BaseUtil.VarToInt(Math.Abs(vipRecharge.PresentAmt) * 100),
                                    payMethod = GetYSPayType(payType),//支付方式  1微信 2支付宝 3银行卡 4挂账 5 现金 7 充值点 
                                    rechargeType = (string.IsNullOrEmpty(theVipOper)) ? 1 : 0, //0充值  1消费
                                    type = !this.ck_ReturnDeposit.Checked,
                                    userId = BaseUtil.VarToStr(vip.Id),
                                    operId = User.userId,
                                    branchId = User.posBranchId,
                                    posId = User.posId,
                                    source = "0",
                                    loginKey = User.loginKey
                                });
                                // A null reply stops the deposit. The inputs were already cleared
                                // above, and nothing has been saved locally yet.
                                if (resultchongzhi == null)
                                {
                                    MessageHelper.ShowInfo("充值失败");
                                    Share.Log("充值失败", true);
                                    return;
                                }
                            }
                            else
                            {
                                if (ck_ReturnDeposit.Checked)
                                {
                                    //余额调整(属于会员自定义充值)
                                    YsMemberRecharge memberRecharge = new VipClient().MemberRechargeDIY(new YsMemberRechargeDIYReq
                                    {
                                        actualAmount = BaseUtil.VarToInt(Math.Abs(vipRecharge.PayAmt) * 100),
                                        giveAmount = BaseUtil.VarToInt(Math.Abs(vipRecharge.PresentAmt) * 100),
                                        type = this.ck_ReturnDeposit.Checked ? "-" : "+",
                                        userId = BaseUtil.VarToStr(vip.userId),
                                        operId = User.userId,
                                        branchId = User.posBranchId,
                                        posId = User.posId,
                                        source = "0",
                                        loginKey = User.loginKey
                                    });
                                    if (memberRecharge == null)
                                    {
                                        MessageHelper.ShowInfo("充值失败");
                                        Share.Log("充值失败", true);
                                        return;
                                    }
                                    // Any first-deposit bonus the platform grants comes back in
                                    // cents and is folded into both PresentAmt and Amount, e.g.
                                    // 500 adds 5.00 to each, so the local record and receipt match
                                    // the platform.
                                    double freeAmount = memberRecharge.currentFirstGiveRechargeBalance ?? 0;
                                    vipRecharge.PresentAmt += Math.Round(freeAmount / 100, 2);
                                    vipRecharge.Amount += Math.Round(freeAmount / 100, 2);
                                    presentMoney = vipRecharge.PresentAmt;
                                }
                                else
                                {
                                    #region 最新的会员充值接口。直接扣除。使用这个接口的的时候，不再需要调用正常储值的接口。
                                    //充值
                                    var resultchongzhi = new VipClient().MemberRecharge(new YsMemberRechargeReq
                                    {
                                        money = BaseUtil.VarToInt(vipRecharge.PayAmt * 100),
                                        giveMoney = BaseUtil.VarToInt(vipRecharge.PresentAmt * 100),
                                        payMethod = GetYSPayType(payType),//支付方式  1微信 2支付宝 3银行卡 4挂账 5 现金 7 充值点 
                                        rechargeType = (string.IsNullOrEmpty(theVipOper)) ? 1 : 0, //0充值  1消费
                                        thirOrderId = Guid.NewGuid().ToString("N"),
                                        userId = BaseUtil.VarToStr(vip.userId),
                                        operId = User.userId,
                                        branchId = User.posBranchId,
                                        posId = User.posId,
                                        source = "0",
                                        loginKey = User.loginKey
                                    });

                                    // Forward amounts are positive here, so no Math.Abs is needed.
                                    // thirOrderId is a new GUID on each call, which gives every
                                    // attempt its own platform order id.
                                    if (resultchongzhi == null)
                                    {
                                        MessageHelper.ShowInfo("充值失败");
                                        Share.Log("充值失败", true);
                                        return;
                                    }

                                    // Same folding of a first-deposit bonus as in the reversal
                                    // branch. For example, a reply of 1000 adds 10.00 to both
                                    // fields.
                                    double freeAmount = resultchongzhi.currentFirstGiveRechargeBalance ?? 0;

                                    vipRecharge.PresentAmt += Math.Round(freeAmount / 100, 2);
                                    vipRecharge.Amount += Math.Round(freeAmount / 100, 2);
                                    presentMoney = vipRecharge.PresentAmt;
                                    #endregion
                                }
                            }
                        }
                        catch (Exception exx)
                        {
                            // A platform exception also stops before anything is saved locally.
                            MessageHelper.ShowInfo("充值失败"+exx.Message);
                            Share.Log("充值失败:"+exx.Message, true);
                            return;
                        }
                    }
                    // Recharge entries are rebuilt from the payment lines, one entry per line, in
                    // the same order.
                    vipRecharge.VipRechargeEntryList = new List<VipRechargeEntry>();
                    VipDepositInfo vipDepositInfo = new VipDepositInfo();
                    vipDepositInfo.VipId = vip.Id;
                    // In Retail_OpenYs mode CreateVip never loads vipCls, so the class comes from
                    // the member record.
                    vipDepositInfo.VipClsId = User.Retail_OpenYs ? vip.VipClsId : vipCls.Id;
                    // ActualAmt counts paid plus present; SubAmt is the new total balance, e.g.
                    // Balance 100 + 50 paid + 20 present = 170.
                    vipDepositInfo.ActualAmt = totalMoney + presentMoney;
                    // PresentAmt is the new present balance, not this deposit's gift. For example,
                    // 30 existing plus 20 gives 50.
                    vipDepositInfo.PresentAmt = vip.PresentBalance + presentMoney;
                    vipDepositInfo.SubAmt = vip.Balance + totalMoney + presentMoney;
                    // PayAmt is only the money paid; for a reversal it is negative.
                    vipDepositInfo.PayAmt = totalMoney;
                    vipDepositInfo.OperId = User.userId;
                    vipDepositInfo.PosBranchId = User.posBranchId;
                    // Both scheme ids go into the deposit info, and at most one of them was set by
                    // the last pick unless both modes were used on the same member.
                    vipDepositInfo.RechargeSchemeId = RechargeSchemeId;
                    vipDepositInfo.OnlineRechargeSchemeId = this._onLineRechargeSchemeId;
                    vipDepositInfo.TransFlag = "0";
                    // Takes four characters starting at index 12 of the sheet id; the id from
                    // GetNewVipRechargeSheetID must be at least 16 characters long or Substring
                    // throws.
                    vipDepositInfo.Sysstr = vipRecharge.Id.Substring(12, 4);
                    vipDepositInfo.SalesMan = BaseUtil.DecodeKeyAsStr(this.txtSalesMan.Text);
                    vipDepositInfo.DutyTime = BaseUtil.VarToDate(_SysSetting.DutyTime);

                    //转换付款方式
                    foreach (RetailPay retailPayEntry in payList)
                    {
                        VipRechargeEntry vipRechargeEntry = new VipRechargeEntry();
                        vipRechargeEntry.SheetId = vipRecharge.Id;
                        // The sequence is converted through a string into an int.
                        vipRechargeEntry.Sequence = BaseUtil.VarToInt(retailPayEntry.Sequence.ToString());
                        // Payment sell-way G is stored as A on the recharge entry.
                        vipRechargeEntry.SellWay = retailPayEntry.SellWay.Replace("G", "A");
                        vipRechargeEntry.PayWay = retailPayEntry.PayWay;
                        vipRechargeEntry.CardId = retailPayEntry.CardId;
                        vipRechargeEntry.CoinId = retailPayEntry.CoinId;
                        vipRechargeEntry.ExchangeRate = retailPayEntry.ExchangeRate;
                        vipRechargeEntry.PayAmt = retailPayEntry.PayAmt;
                        vipRechargeEntry.Memo = "门店pos充值付款产生";
                        vipRecharge.VipRechargeEntryList.Add(vipRechargeEntry);
                    }

                    List<PrintGiftInfo> printGiftList = new List<PrintGiftInfo>();


                    #region 赠送

                    // Gift handling runs only outside Retail_OpenYs and only with a normal scheme.
                    // The rechargeSchemelist loaded here is also used for the IC item write, the
                    // save call and the receipt.
                    if (!User.Retail_OpenYs)
                    {
                        if (RechargeSchemeId != null && RechargeSchemeId.Length > 0)
                        {
                            RechargeSchemeManageDao rsmd = new RechargeSchemeManageDao();
                            rechargeSchemelist = rsmd.GetRechargeSchemeEntryList(RechargeSchemeId, User.posBranchId);
                            // Gift coupons are only issued on a forward deposit; a reversal with
                            // coupon type issues none.
                            if (PresentType == "1" && !ck_ReturnDeposit.Checked)
                            {
                                var promotionCertificateList = new List<PromotionCertificate>();
                                var promotionCertificate = new PromotionCertificate();
                                // One coupon sheet is issued, keyed by the scheme id, with a count
                                // of 1. The returned gift list is what the receipt prints.
                                promotionCertificate.GiftCertificateSheetId = RechargeSchemeId;
                                promotionCertificate.GiftCertificateCount = 1;
                                promotionCertificateList.Add(promotionCertificate);
                                printGiftList = new GiftInfo().CreateGiftTicketActivityEntry(promotionCertificateList, vip.Id, vipRecharge.Id);
                            }
                        }
                    }
                    // An empty list when no coupon applied, so the receipt never gets null.
                    vipRecharge.PrintGift = printGiftList;
                    #endregion

                    //充值卡

                    vipRecharge.PosId = User.posId;

                    // The IC branch below needs to end with the card updated before the sheet is
                    // saved.
                    vipDepositInfo.PosId = User.posId;
                    if (!User.Retail_OpenYs && vip.VipCardFlag == VipCardFlags.IC)
                    {
                        ReturnICCard returnICCard = new ReturnICCard();
                        string vipICBalanceFlag = BravoVo.App_Code.BufferList.GetSysSettingById("Vip_ICBalance_Flag").Value;
                        string vipICSwingCard = BravoVo.App_Code.BufferList.GetSysSettingById("VipUseICCardMustSwingCard").Value;

                        // When the database balance is authoritative and swiping is not required,
                        // the card is neither read nor written and a card record is built from the
                        // vip instead.
                        if (vipICBalanceFlag == "1" && vipICSwingCard == "0")
                        {
                            Share.Log("IC卡充值：IC卡会员余额以数据库余额为准且不需要刷卡不写卡", true);
                            returnICCard.Id = vip.Id;
                            returnICCard.Deposit = Convert.ToDouble(vip.Deposit);
                            returnICCard.RemainCounter = vip.RemainCounter;
                            returnICCard.VipClsCardFlag = vip.VipClsCardFlag;
                            returnICCard.Balance = vip.Balance;
                        }
                        else
                        {
                            returnICCard = ICCardService.ReaderCard(true);
                        }

                        // Guards against the card being swapped or spent between lookup and
                        // deposit: the id and balance read now must equal what was loaded,
                        // otherwise the cashier must swipe again.
                        if (vip.Id != returnICCard.Id || vip.Balance != returnICCard.Balance)
                        {
                            MessageHelper.ShowInfo("会员卡余额改变，请重新刷卡。");
                            return;
                        }
                        // Counted and term cards store an item and a counter, not money, so their
                        // balance is left untouched.
                        if (vipCls.VipClsCardFlags != VipClsCardFlag.NoCard)
                        {
                            // A counted or term IC card holds only one item, so a scheme with more
                            // than one item line is refused before anything is written.
                            if (rechargeSchemelist.Count > 1)
                            {
                                MessageHelper.ShowInfo("由于IC卡存储空间有限，只能充值一个项目。");
                                return;
                            }
                            foreach (var item in rechargeSchemelist)
                            {
                                // A card that already holds an item can only be topped up on that
                                // item. An empty card takes the scheme's item.
                                if (!string.IsNullOrEmpty(returnICCard.ItemId))
                                {
                                    if (item.ItemId.Trim() == returnICCard.ItemId)
                                    {
                                        if (ck_ReturnDeposit.Checked)
                                        {
                                            // For a reversal the scheme's use count is negated in
                                            // place, so the counter on the card drops by that
                                            // amount; the same list object is passed on to the
                                            // save call.
                                            item.UseCounter = -item.UseCounter;
                                        }
                                        // For example, 3 remaining plus a scheme count of 10 gives
                                        // 13. A reversal of 10 from 12 leaves 2.
                                        returnICCard.RemainCounter = returnICCard.RemainCounter + item.UseCounter;
                                        returnICCard.VipClsCardFlag = vipCls.VipClsCardFlag;
                                    }
                                    else
                                    {
                                        Share.Log("计次、期限IC卡充值失败--卡号：" + returnICCard.Id, true);
                                        MessageHelper.ShowInfo("充值失败,IC卡只能对卡内已有项目充值。");
                                        return;
                                    }
                                }
                                else
                                {
                                    // An empty card gets the scheme's item and its count as the
                                    // starting counter.
                                    returnICCard.ItemId = item.ItemId;
                                    returnICCard.RemainCounter = item.UseCounter;
                                    returnICCard.VipClsCardFlag = vipCls.VipClsCardFlag;
                                }

                            }
                            // Counted and term cards are written whatever the balance-source
                            // settings are, once, after the loop.
                            ICCardService.WriteCard(returnICCard);

                        }
                        else
                        {
                            // The new card balance is rounded to two places through a string; e.g.
                            // 80.005 + 20 becomes 100.01 before writing.
                            returnICCard.Balance = BaseUtil.VarToFloat((returnICCard.Balance + totalMoney + presentMoney).ToString("f2"));
                            // Skips writing only in the same database-authoritative, no-swipe mode
                            // used when building the card record above.
                            if (vipICBalanceFlag != "1" || vipICSwingCard != "0")
                            {
                                ICCardService.WriteCard(returnICCard);
                            }
                        }

                        // The after-balance comes from the card record. For counted or term cards
                        // it is the unchanged balance.
                        balanceAfter = returnICCard.Balance;
                    }
                    else
                    {
                        // Non-IC cards compute the balance locally: 100 + 50 paid + 20 present
                        // gives 170.00.
                        balanceAfter = BaseUtil.VarToFloat((vip.Balance + totalMoney + presentMoney).ToString("f2"));
                    }

                    //保存充值信息

                    if (new VipRechargeBLL().VipCardDepositAndCreateData(vipRecharge, vipDepositInfo, rechargeSchemelist, User.Retail_OpenYs))
                        SheetIdInfo.KeepVipSheetId = vipRecharge.Id;

                    //充值成功--卡号
                    {
                        // Holds the change prefix for the success message; it stays empty when no
                        // change was given.
                        string strMinOrYuan = "";//少于1元按找零0元面值处理
                        double dZero = 0;
                        string hasReceiveAmt = string.Empty;//已收金额
                        foreach (var item in payList)
                        {
                            // Sell-way D lines are change given back; their sum is shown as change
                            // in the success message.
                            if (item.SellWay.Equals("D"))
                            {
                                dZero += item.PayAmt;
                            }
                            hasReceiveAmt += item.PayWayName + "：" + item.PayAmt.ToString("f2") + " " + item.CoinId + "；";
                        }
                        if (dZero > 0)
                        {
                            strMinOrYuan = "找零" + dZero.ToString("F2") + "，";
                        }

                        Share.Log("充值成功--卡号：" + vip.Id + ",充值金额:" + totalMoney + ",赠送金额:" + presentMoney + ",充值后余额：" + balanceAfter, true);

                        // The cash drawer opens only when money was paid or refunded. A gift-only
                        // deposit leaves it shut.
                        bool hasOpenCash = false;
                        if (totalMoney != 0)
                        {
                            hasOpenCash = true;
                        }

                        bool isSuccess = true;
                        List<VipConsumeItemEntity> vipConsumeItemList = new List<VipConsumeItemEntity>();
                        //同步大分销
                        if (MenuSetting.MainMenuForm.isInternet)
                        {
                            if (!User.Retail_OpenYs)
                            {
                                if (MenuSetting.MainMenuForm.isInternet)
                                {
                                    // Counted and term class flags "1" and "2" fetch the member's
                                    // consume items so the receipt can list them.
                                    if (vip.VipClsCardFlag == "1" || vip.VipClsCardFlag == "2")
                                    {
                                        vipConsumeItemList = new VipClient().GetVipConsumeItem(vip.Id);
                                    }
                                }

                                // The static VipSynchro fields must be set before VipDeposit runs.
                                // IC cards pass the computed after-balance, other cards pass 0.
                                if (vip.VipCardFlag == VipCardFlags.IC)
                                {
                                    VipForm.VipSynchro.IsICCard = true;
                                    VipForm.VipSynchro.CardBalanceAfter = balanceAfter;
                                }
                                else
                                {
                                    VipForm.VipSynchro.IsICCard = false;
                                    VipForm.VipSynchro.CardBalanceAfter = 0;
                                }
                            }
                            // Head-office sync runs only online; offline isSuccess stays true so
                            // the message reports success without syncing.
                            isSuccess = new VipForm.VipSynchro().VipDeposit(User.Retail_OpenYs, "new");
                        }
                        // A failed sync shows a failure and returns before the reset, so the form
                        // keeps the member and amounts.
                        MessageHelper.ShowInfo(isSuccess ? strMinOrYuan + "充值成功。" : "充值失败。");
                        if (!isSuccess)
                        {
                            return;
                        }

                        // The coupon push to the linked online account runs on a background thread
                        // only for online schemes with coupon gifts and a stored account id in
                        // Other3, so its failure never blocks the cashier.
                        if (!User.Retail_OpenYs && this._isSelectOnline && !string.IsNullOrEmpty(this._onLineRechargeSchemeId) && "1".Equals(this.PresentType) && !string.IsNullOrEmpty(vip.Other3))
                        {
                            // DepositAmt is read from the box before the reset below clears it.
                            WxOnLineDepositSendData wx = new WxOnLineDepositSendData()
                            {
                                DepositAmt = BaseUtil.VarToFloat(this.txtActualAmt.Text),
                                OpenId = vip.Other3,
                                VipClsId = vip.VipClsId,
                                OnLineRechargeSchemeId = this._onLineRechargeSchemeId,
                                SheetId = vipRecharge.Id,
                                BranchId = User.posBranchId
                            };
                            Thread t = new Thread(new ParameterizedThreadStart(ThreadWxOnLineWithParameters));
                            t.Start(wx);
                        }


                        //回调充值成功协议
                        if (this.DepositEvent != null)
                        {
                            // Listeners get the member before vip is cleared below.
                            this.DepositEvent("VipDepositOK", vip);
                        }

                        //大分销系统充值之后打印
                        if (BufferList.GetSysSettingById("Vip_DepositPrint_Flag").Value != "0")
                        {
                            // Any setting value other than "0" prints. The reversal flag is passed
                            // so the receipt can show the direction.
                            VipCardDepositPrint(vip, vipRecharge, payList, vipConsumeItemList, ck_ReturnDeposit.Checked, hasOpenCash, printGiftList);
                        }
                        // These labels keep the result on screen after the input reset below. For
                        // example, 50 paid and 20 present show 70.00.
                        lblBalanceAfter.Text = balanceAfter.ToString("f2");
                        lblDepositAmt.Text = (totalMoney + presentMoney).ToString("f2");

                        // Everything is reset after success so the next Deposit call cannot reuse
                        // this member or scheme.
                        vip = null;
                        ck_ReturnDeposit.Checked = false;
                        txtVipIdOrPhoneNum.Text = "";
                        txtActualAmt.Text = "";
                        txtPresentAmt.Text = "";
                        txtPresentIntegral.Text = "";
                        textBoxIntegral.Text = "";
                        txtDepositWay.Text = "";
                        txtVipIdOrPhoneNum.Focus();
                        RechargeSchemeId = "";
                        this._isSelectOnline = false;
                        this._onLineRechargeSchemeId = string.Empty;

                        // The present box is unlocked even in scheme-driven modes. CreateVip
                        // applies the lock again for the next member.
                        txtPresentAmt.ReadOnly = false;
                    }
                }
                catch (Exception ex)
                {
                    // Failures after payment land here. The message is shown, and the log records
                    // the member's loaded balance with this attempt's amounts.
                    MessageHelper.ShowInfo(ex.Message);
                    string operStr = ck_ReturnDeposit.Checked ? "会员充值反充" : "会员充值正充";
                    Share.Log(operStr + "卡号" + vip.Id + "充值写卡失败，卡内金额:" + vip.Balance + "，本次充值金额：" + totalMoney + "，本次赠送金额：" + presentMoney, false);
                }
            }
            catch (Exception ex)
            {
                MessageHelper.ShowInfo(ex.Message.ToString());
            }
        }
        /// <summary>
        /// 云食支付方式数值
        /// </summary>
        /// <param name="payId"></param>
        /// <returns></returns>
        public int GetYSPayType(string payId)
        {

            // Turns the first payment line's pay way into the number the platform expects. For
            // example, "A" becomes 5 and "V" becomes 7.
            switch (payId)
            {
                // Maps local pay-way codes to the partner platform's numbers; any unknown code is
                // sent as 16.
                case ("X2"):
                    return 1;
                case ("X1"):
                    return 2;
                case ("E"):
                    return 3;
                case ("L"):
                    return 4;
                case ("A"):
                    return 5;
                case ("V"):
                    return 7;
                case ("YL"):
                    return 6;
                default:
                    return 16;
            }
        }
        /// <summary>
        /// 返回充值单
        /// </summary>
        public VipRecharge GetVipRechargeModel()
        {
            // Each call takes a new sheet id, so one Deposit attempt must use a single model
            // throughout. Deposit keeps the one from its call for entries, the card and saving.
            VipRecharge model = new VipRecharge()
            {
                Id = SheetIdInfo.GetNewVipRechargeSheetID(),
                Type = "VR",
                BranchId = User.posBranchId
            };

            // Paid plus present from the boxes. For example, 50 + 20 gives 70.
            double Amount = BaseUtil.VarToFloat(txtActualAmt.Text) + BaseUtil.VarToFloat(txtPresentAmt.Text);
            // Reversals force the sign negative whatever was typed, and the total is rounded to
            // two places first, e.g. 50 + 20.005 gives 70.01 or -70.01.
            model.Amount = ck_ReturnDeposit.Checked ? -Math.Abs(BaseUtil.VarToFloat(Amount.ToString("f2"))) : BaseUtil.VarToFloat(Amount.ToString("f2"));
            // The present amount is signed separately. A reversal with "20" gives -20, whatever
            // sign was typed.
            model.PresentAmt = ck_ReturnDeposit.Checked ? -Math.Abs(BaseUtil.VarToFloat(txtPresentAmt.Text)) : BaseUtil.VarToFloat(txtPresentAmt.Text);
            model.VipId = txtVipIdOrPhoneNum.Text.Trim();
            model.RechargeSchemeId = RechargeSchemeId;
            model.OnlineRechargeSchemeId = this._onLineRechargeSchemeId;
            model.SalesMan = BaseUtil.DecodeKeyAsStr(this.txtSalesMan.Text);
            // The paid part is signed the same way. For example, a reversal of "50" gives -50.
            model.PayAmt = ck_ReturnDeposit.Checked ? -Math.Abs(BaseUtil.VarToFloat(txtActualAmt.Text)) : BaseUtil.VarToFloat(txtActualAmt.Text);
            // ReturnDeposit holds "0" for a reversal and "1" for a forward deposit.
            model.ReturnDeposit = ck_ReturnDeposit.Checked ? "0" : "1";
            model.BusinessDate = DateTime.Now.Date;
            // OperDate is text in 24-hour year-month-day form, while BusinessDate keeps only the
            // date.
            model.OperDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            // The operating branch comes from the POS storage id, not from posBranchId.
            model.OperBranchId = User.posStorageId;
            model.OperId = User.userId;
            model.Memo = "门店pos会员充值产生";
            model.TransFlag = "0";
            model.DutyTime = _SysSetting.DutyTime;
            return model;

        }
        /// <summary>
        /// 充值后打印
        /// </summary>
        private void VipCardDepositPrint(Vip vip, VipRecharge vipRecharge, List<RetailPay> payList, List<VipConsumeItemEntity> vipConsumeItemList, bool isReturnDeposit, bool hasOpenCash, List<PrintGiftInfo> PrintGift)
        {
            // Printing and opening the cash drawer run off the UI thread; the thread clears
            // rechargeSchemelist after building the receipt, so that list is not valid for later
            // use.
            Thread printThread = new Thread(new ParameterizedThreadStart(delegate(object entry)
            {
                // The drawer is opened through a RetailPageServer built with null arguments, and
                // only when money moved.
                if (hasOpenCash)
                {
                    BravoVo.RetailPos.RetailPosForm.RetailPageServer rps = new RetailPos.RetailPosForm.RetailPageServer(null, null, null, null, null, null, null);
                    rps.OpenMoneyBox();
                }

                // The receipt reads the shared rechargeSchemelist field, not a copy, before it is
                // cleared.
                new VELTELIX.print.PosPrint().VipCardDepositEntryToXml(vip, vipRecharge, payList, rechargeSchemelist, vipConsumeItemList, isReturnDeposit, PrintGift);
                rechargeSchemelist.Clear();
                // A page count below 1 or unparsable still prints one copy.
                int printPageNum = BaseUtil.VarToInt(BufferList.GetSysSettingById("Pos_VipPrintPageNum").Value);
                if (printPageNum < 1)
                {
                    printPageNum = 1;
                }
                // Each loop prints one copy through the print object returned for an empty key.
                for (int i = 0; i < printPageNum; i++)
                {
                    VELTELIX.print.FactoryPrint.GetPrintObj("").ExecPrint(true, false);
                }
            }));
            printThread.Start();
        }
        #endregion

        #region 注册F1~F4按键处理
        /// <summary>
        /// 注册F1~F4按键处理
        /// </summary>
        /// <param name="sender">页面上的Control</param>
        /// <param name="e">keyDown的KeyEvent</param>
        public bool RegisterHotKey(object sender, KeyEventArgs e)
        {
            // Returns true when the key was handled here, so the caller can stop processing it. F3
            // reads a card, F2 picks a scheme and F1 deposits.
            if (e.KeyCode == Keys.F3) //读IC卡
            {
                ReadICCard();
                return true;
            }
            else if (e.KeyCode == Keys.F2) //选择
            {
                SelectRechargeScheme();
                return true;
            }
            else if (e.KeyCode == Keys.F1) //保存
            {
                Deposit();
                return true;
            }
            else if (e.Modifiers == Keys.Control && e.KeyCode == Keys.F)
            {
                // Ctrl+F flips the reversal checkbox, and its CheckedChanged handler moves focus
                // to the amount box.
                this.ck_ReturnDeposit.Checked = !this.ck_ReturnDeposit.Checked;
                return true;
            }
            else if(e.Modifiers == Keys.Control && e.KeyCode == Keys.W)
            {
                // Ctrl+W counts as handled only when the face button is visible.
                if (this.btnFace.Visible)
                {
                    btnFace_eleClick(null, null);
                    return true;
                }
                return false;
            }
            else if (e.Modifiers == Keys.Control && e.KeyCode == Keys.Q)
            {
                // Ctrl+Q is reported as handled even in Retail_OpenYs mode, where the salesman
                // picker is hidden and nothing happens.
                if (!User.Retail_OpenYs)
                {
                    SelectSalesMan();
                }
                return true;
            }
            return false;
        }
        #endregion

        #region IVipManageChildControlFirstToDo 成员

        /// <summary>
        /// 第一次加载此模块时执行
        /// </summary>
        public void FirstToDo()
        {
            // Focus starts on the id box whenever the module is first shown.
            txtVipIdOrPhoneNum.Focus();
        }

        #endregion
        #region IVipManageChildControlAutoToDo 成员

        /// <summary>
        /// 获取Vip对象时，如是null则自动读卡
        /// </summary>
        public void AutoToDo()
        {
            // A card read is tried only while no member is loaded, so an existing member is never
            // replaced by it.
            if (this.vip != null)
                return;
            this.ReadICCard();
        }

        #endregion
        #region IVipManageChildControlConfirmToDo 成员

        /// <summary>
        /// 第二次转入此组件时，隐藏选择按钮，显示充值按钮
        /// </summary>
        /// <param name="btnChoose">选择按钮</param>
        /// <param name="btnConfirm">充值按钮</param>
        /// <param name="btnCancel">返回按钮</param>
        public void HoldButton(UserControls.Btn.BtnTwo btnChoose, UserControls.Btn.BtnTwo btnConfirm, UserControls.Btn.BtnTwo btnCancel)
        {
            // Hides the choose button and turns the confirm button into a green "充值(F1)" button
            // with no background image.
            btnChoose.Visible = false;
            btnConfirm.BtnText = "充值(F1)";
            btnConfirm.Visible = true;
            btnCancel.Visible = true;
            btnConfirm.BackgroundImage = null;
            btnConfirm.BackColor = Color.FromArgb(65, 200, 12);
        }
        /// <summary>
        /// 本模块确认充值动作
        /// </summary>
        public void ConfirmToDo()
        {
            Deposit();
        }
        #endregion
        #region IVipManageChildControlLeaveToDo 成员
        /// <summary>
        /// 本模块离开事件
        /// </summary>
        public void LeaveToDo()
        {
            // Detaches the leave handler so leaving the module does not trigger another member
            // search.
            txtVipIdOrPhoneNum.Leave -= txtVipIdOrPhoneNum_Leave;
        }
        #endregion

        private void txtVipIdOrPhoneNum_KeyDown(object sender, KeyEventArgs e)
        {
            // Typing marks the lookup as typed, not from a card. The must-swipe rule applies again
            // and the Leave search resumes.
            IsICCard = false;
            // Enter searches only when the box is not empty. Blank text falls through to the reset
            // below.
            if (e.KeyCode == Keys.Return && !txtVipIdOrPhoneNum.Text.Equals(""))
            {
                if (SearchVipInfo())
                {
                    //增加键盘数字支持，回车打开充值界面
                    if (this.isAllowByRechargeScheme == "1" || this.isDepositRechargeScheme)
                    {
                        // In scheme-driven modes a successful lookup opens the scheme dialog at
                        // once, so the cashier can go from Enter straight to picking a plan.
                        SelectRechargeScheme();
                    }
                }
            }

            // Any key that leaves the box blank wipes the display.
            if (string.IsNullOrWhiteSpace(txtVipIdOrPhoneNum.Text))
            {
                ClearData();
            }
        }

        /// <summary>
        /// 根据会员卡号（手机号）获取会员信息（包括本地跟连网读IC卡）
        /// </summary>
        /// <param name="byVipId">是否按卡号查询</param>
        private Boolean SearchVipInfo(bool byVipId = false)
        {
            // Returns true only when CreateVip and LoadVipInfo both succeed. Callers such as
            // SelectRechargeScheme and AutoFillFee return quietly on false, because a message has
            // already been shown.
            try
            {
                //检查网络是否异常
                if (!MenuSetting.MainMenuForm.isInternet)
                {
                    // Offline, the card is first checked against the local copy so that cards
                    // which cannot be topped up offline are refused before CreateVip looks them up
                    // again.
                    vip = VipForm.VipHelper.GetLocalCardInfo(txtVipIdOrPhoneNum.Text.Trim(), byVipId);
                    // Offline, non-IC cards are always refused, and IC cards are refused when the
                    // database balance is set as authoritative.
                    if (vip.VipCardFlag == VipCardFlags.IC)
                    {
                        if (BufferList.GetSysSettingById("Vip_ICBalance_Flag").Value == "1")
                        {
                            throw new Exception("当前为断网状态，IC卡不能充值");
                        }
                    }
                    else
                    {
                        throw new Exception("当前为断网状态，非IC卡不能充值");
                    }
                }

                //创建会员信息
                CreateVip(IsICCard, byVipId);
                //加载会员信息
                LoadVipInfo();
                return true;
            }
            catch (ExceptionInfo ex)
            {
                // ExceptionInfo errors leave the form and vip in place and show text only when
                // asked to.
                if (ex.IsShow == true && !string.IsNullOrEmpty(ex.Info))
                {
                    MessageHelper.ShowInfo(ex.Info);
                }
                return false;
            }
            catch (Exception ex)
            {
                // Other errors clear the form and the member, unless their message is empty.
                if (!string.IsNullOrEmpty(ex.Message.ToString()))
                {
                    ClearData();
                    vip = null;
                    MessageHelper.ShowInfo(ex.Message.ToString());
                }
                return false;
            }
        }

        /// <summary>
        /// Runs on its own thread. The argument must be a WxOnLineDepositSendData, and any failure
        /// is only logged.
        /// </summary>
        private void ThreadWxOnLineWithParameters(object data)
        {
            try
            {
                WxOnLineDepositSendData wx = (WxOnLineDepositSendData)data;
                if (wx != null)
                {
                    WXPayBLL.SetWxOnlineDepositGiftInfo(wx.OnLineRechargeSchemeId, wx.SheetId, wx.BranchId, wx.OpenId, wx.VipClsId, wx.DepositAmt);
                }
            }
            catch (Exception ex)
            {
                Share.Log("微信充值送劵错误：" + ex.Message, false);
            }
        }

        /// <summary>
        /// 获取Vip对象
        /// </summary>
        public Vip CreateVip(bool IsBtnSearch = true, bool byVipId = false)
        {
            // Replaces vip before validation, so any exception below leaves a partly filled or
            // null vip; callers clear it on failure.
            vip = new Vip();

            // The trimmed box text is both the lookup key and what error messages quote.
            string mobile_id = txtVipIdOrPhoneNum.Text.Trim();
            if (String.IsNullOrEmpty(mobile_id))
            {
                txtVipIdOrPhoneNum.FocusAndSelectAll();
                throw new Exception("请输入卡号。");
            }

            // Return is never changed from 1, so the check on zero below never throws.
            int Return = 1;

            // Online, one query accepts either a phone number or a card id unless byVipId forces
            // an id search.
            if (MenuSetting.MainMenuForm.isInternet)
            {
                //调用查询会员接口  手机or卡号识别
                vip = VipForm.VipHelper.GetVipByMobileOrId(mobile_id, "", byVipId ? VipQueryEnum.ByVipId : VipQueryEnum.Default);
                if (vip != null)
                {
                    // InputCode keeps what was typed, which may be a phone number, while vip.Id
                    // holds the card id.
                    vip.InputCode = mobile_id;
                }
            }
            else
            {
                // Offline, only the local card copy is searched.
                vip = VipForm.VipHelper.GetLocalCardInfo(mobile_id, byVipId);
                if (vip == null || string.IsNullOrEmpty(vip.Id))
                {
                    throw new Exception("当前为断网状态，本地数据库没有查询到该卡信息。");
                }
            }

            if (Return == 0)
            {
                throw new Exception("获取卡信息异常。");
            }
            if (vip == null || string.IsNullOrEmpty(vip.Id))
            {
                txtVipIdOrPhoneNum.FocusAndSelectAll();
                throw new Exception("当前卡【" + mobile_id + "】不存在，请重新输入。");
            }

            #region 检查发会的卡状态是否允许本机构操作
            // Retail_OpenYs mode only checks that the card status is Common, so none of the class,
            // IC or branch rules below apply there.
            if (User.Retail_OpenYs)
            {
                if (vip.VipCardStatus != VipCardStatus.Common)
                {
                    this.txtVipIdOrPhoneNum.Clear();
                    this.txtVipIdOrPhoneNum.Focus();
                    throw new Exception(string.Format("当前卡{0}{1}，不能使用。", mobile_id, vip.StatusName));
                }
            }
            else
            {
                //获取会员类型,继续检查
                if (new VipClsBLL().Load(vip.VipClsId, false).VipTypeFlag == "2")
                {
                    // A member class with VipTypeFlag "2" is a gift card and cannot be topped up.
                    throw new Exception("礼品卡无法充值。");
                }

                //获取会员状态
                switch (vip.VipCardStatus)
                {
                    // Every status except Common throws, so only normal cards reach the class
                    // checks.
                    case VipCardStatus.NotCarved:
                        throw new Exception("当前卡未制卡，不能使用。");
                    case VipCardStatus.NotIssued:
                        throw new Exception("当前卡未发卡，不能使用。");
                    case VipCardStatus.Invalid:
                        throw new Exception("当前卡无效，不能使用。");
                    case VipCardStatus.ReportLoss:
                        throw new Exception("当前卡已挂失，不能使用。");
                    case VipCardStatus.Recycled:
                        throw new Exception("当前卡已回收，不能使用。");
                    default:
                        txtVipIdOrPhoneNum.FocusAndSelectAll();
                        throw new Exception("当前卡无效，不能使用。");
                    // Placing Common after default does not change matching; only Common continues
                    // to load the class and run the checks.
                    case VipCardStatus.Common:
                        // vipCls is replaced only on this path. Deposit and the scheme queries
                        // read the class loaded here.
                        vipCls = new VipClsBLL().Load(vip.VipClsId, false);

                        //判断卡是否允许充值
                        if (vipCls.VipClsCardFlags == VipClsCardFlag.NoCard
                            && vipCls.VipClsCardSavingFlag != VipClsCardSavingFlag.SavingCard)
                        {
                            // A plain stored-value class must also be a saving card. Counted or
                            // term classes pass this check.
                            throw new Exception("当前卡[" + mobile_id + "]不具备储值功能。");
                        }

                        //检查是否是IC卡
                        if (vip.VipCardFlag == VipCardFlags.IC && !IsBtnSearch && BufferList.GetSysSettingById("VipUseICCardMustSwingCard").Value != "0")
                        {
                            // An IC card found by typed id is refused unless it was read from the
                            // card, or the swipe setting is "0".
                            throw new Exception("您输入的卡号是IC卡,请刷卡操作。");

                        }
                        //检查卡是否可跨机构使用
                        if (vipCls.VipClsCardFlags != VipClsCardFlag.NoCard && !vip.BranchId.Trim().Equals(User.posBranchId) && this.Vip_OpenCarStride == "0")
                        {
                            // Counted or term cards issued by another branch are refused when the
                            // cross-store setting is "0".
                            throw new Exception("当前卡不允许跨店使用。");
                        }
                        //检查是否是超级会员，不允许跨架构使用
                        if (vipCls.SuperBranchGrantFlag == "1" && !new VipClsBranchGrantBLL().IsExistsVipClsBranchGrant(vip.VipClsId, User.posBranchId))
                        {
                            // Classes with SuperBranchGrantFlag "1" need a grant row for this
                            // branch.
                            throw new Exception("卡[" + mobile_id + "]不能在当前机构使用。");
                        }
                    break;
                }
            }
            #endregion

            // A new member always starts with no scheme and empty amounts, so a plan picked for
            // the previous member cannot carry over.
            txtPresentAmt.Clear();
            txtActualAmt.Clear();
            this.textBoxIntegral.Clear();
            txtDepositWay.Clear();
            RechargeSchemeId = "";
            _onLineRechargeSchemeId = "";
            _isSelectOnline = false;
            // Here only isDepositRechargeScheme locks the boxes. ClearData and Load also lock them
            // for isAllowByRechargeScheme.
            if (isDepositRechargeScheme)
            {
                txtPresentAmt.ReadOnly = true;
                txtActualAmt.ReadOnly = true;
            }
            else
            {
                if (!User.Retail_OpenYs)
                {
                    txtPresentAmt.ReadOnly = false;
                }
                txtActualAmt.ReadOnly = false;
            }
           
            return vip;
        }

        /// <summary>
        /// Ctrl+F on the control itself flips the reversal checkbox, as the hotkey handler does.
        /// </summary>
        private void CardDeposit_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Modifiers == Keys.Control && e.KeyCode == Keys.F)
            {
                this.ck_ReturnDeposit.Checked = !this.ck_ReturnDeposit.Checked;
            }
        }

        /// <summary>
        /// 退回奖励金额到介绍会员的会员账户
        /// </summary>
        private void DepostRewardAmtToIntroducerVipCard(double IntroducerRewardAmt, double IntroduceVipRechargeAmt)
        {
            // Credits the introducer's card: the new balance is the introducer's current balance
            // plus the reward. For example, 200 + 10 gives 210. The reward is recorded as both
            // actual and present amount, with nothing paid.
            VipClient v = new VipClient();
            VipAssetsEntity va = v.GetVipAssetsById(vip.IntroduceCard, User.loginKey);
            VipCashFlowEntity vipCashFlow = new VipCashFlowEntity();
            vipCashFlow.VipId = vip.IntroduceCard;
            vipCashFlow.AcqtualAmt = IntroducerRewardAmt;
            vipCashFlow.PayAmt = 0;
            vipCashFlow.BalanceAmt = va.Balance + IntroducerRewardAmt;
            vipCashFlow.Type = "0";
            vipCashFlow.OperId = User.userId;
            vipCashFlow.BranchId = User.posBranchId;
            vipCashFlow.Memo = "介绍会员[" + vip.Id + "]" + vip.VipName + "开卡达到" + IntroduceVipRechargeAmt + "奖励的金额";
            vipCashFlow.PresentAmt = IntroducerRewardAmt;
            vipCashFlow.SheetId = "";
            v.InsertVipCashFlowAndUpdateBalance(vipCashFlow);
        }
        /// <summary>
        /// 业务员选择
        /// </summary>
        private void btnSelectSalesMan_eleClick(object sender, EventArgs e)
        {
            SelectSalesMan();
        }

        private void SelectSalesMan()
        {
            // A "none" entry with an empty id is always offered first so the salesman can be
            // cleared.
            List<Assistant> assistant = new List<Assistant>() { new Assistant() { Id = "", Name = "无", Status = "1" } };

            // Assistants of the POS branch follow the "none" entry. A branch with none throws
            // ExceptionInfo.
            List<Assistant> assistants = new AssistantBLL().LoadAll(User.posBranchId);
            assistant.AddRange(assistants);
            if (assistants.Count == 0)
            {
                throw new ExceptionInfo("本机构没有可用的营业员信息。");
            }
            BravoVo.FuctionForm.SelectSalesMan frmSelectSalesMan = new FuctionForm.SelectSalesMan(assistant);
            if (frmSelectSalesMan.ShowDialog() == DialogResult.OK)
            {
                // The assistant name returned by the form is written into txtSalesMan.
                txtSalesMan.Text = frmSelectSalesMan.AssistantName;
            }
        }

        private void txtVipIdOrPhoneNum_Leave(object sender, EventArgs e)
        {
            // Leaving the box searches only when the text differs from the loaded card id and the
            // member did not come from a card read. This avoids a second lookup after LoadVipInfo
            // has rewritten the box.
            if (!string.IsNullOrWhiteSpace(txtVipIdOrPhoneNum.Text) && txtVipIdOrPhoneNum.Text != this.lblCardId.Text && IsICCard == false)
            {
                SearchVipInfo();
            }

            if (string.IsNullOrWhiteSpace(txtVipIdOrPhoneNum.Text))
            {
                ClearData();
            }
        }

        private void fullBoardNum1_eleClearClick(object sender, EventArgs e)
        {
            if(this.GetFocusedControl() is TextBox)
            {
                // With any of the three boxes editable, Clear empties whatever TextBox has focus.
                // Otherwise only the id box can be cleared.
                if (txtActualAmt.ReadOnly == false || txtPresentAmt.ReadOnly == false || txtDepositWay.ReadOnly == false)
                {
                    this.GetFocusedControl().Text = "";
                }
                else
                {
                    if (txtVipIdOrPhoneNum.ReadOnly == false && this.ActiveControl.Name == "txtVipIdOrPhoneNum")
                    {
                        txtVipIdOrPhoneNum.Text = "";
                    }
                }
            }
        }

        private void fullBoardNum1_eleEnClick(object sender, EventArgs e)
        {
            // The English keypad is moved to another position than the numeric one.
            fullBoardNum1.Location = new Point(260, 200);
        }

        private void fullBoardNum1_eleenterClick(object sender, EventArgs e)
        {
            KeyBoardEnter();
        }

        private void fullBoardNum1_eleNumClick(object sender, EventArgs e)
        {
            fullBoardNum1.Location = new Point(400, 200);
        }

        private void ck_ReturnDeposit_CheckedChanged(object sender, EventArgs e)
        {
            // Toggling direction moves focus to the amount box and selects its text, ready to
            // type.
            txtActualAmt.FocusAndSelectAll();
        }

        private void btnFace_eleClick(object sender, EventArgs e)
        {
            // An empty person id means nobody was recognised, and nothing changes.
            string personId =FaceFactory.GetPersonId(null);
            if (!string.IsNullOrEmpty(personId))
            {
                // The face id is looked up as a FaceGuid query, and vip is set directly from the
                // result.
                vip = VipForm.VipHelper.GetVipByMobileOrId(personId, "", VipQueryEnum.FaceGuid);
                if (vip != null)
                {
                    this.txtVipIdOrPhoneNum.FocusAndSelectAll();
                    this.txtVipIdOrPhoneNum.Text = vip.Id;
                    // Sends Enter so the key handler runs the normal search and any scheme
                    // selection for the recognised member.
                    SendKeys.Send("{ENTER}");
                }
            }
        }
    }
}
