/*
 * Runs a member points-redemption screen. A card number arrives by typing, an IC card read, face
 * recognition or the hidden reader box. Validate checks it against the server, fills the member
 * labels and binds the gift grid through ReturnTab. Quantities change through the +/- buttons,
 * typing or the selection dialog, and each change flows through Exchange and SumItemListAmt to the
 * points totals. IntegralExchangeGift rechecks the card, tests the quantities against the points
 * tiers in allItem, runs stock checks outside Retail_OpenYs mode and submits one IntegralReset
 * request. Shared state is the loaded vip, oldVipId as the lookup key and the Retail_OpenYs flag,
 * which adds a checkbox column so only checked rows count.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DorraVik;
using JalnoVo;
using CybeLix;
using VelleVel;
using BravoVo.MenuSetting;
using System.Linq;
using BravoVo.App_Code;
using PelroTor;

namespace BravoVo.VipManage
{
    public partial class IntegralResetOrder : UserControl, IVipManageRegisterHotKey, IVipManageChildControlFirstToDo, IVipManageChildControlChooseToDo, IVipManageChildControlConfirmToDo, IVipManageChildControlLeaveToDo, IVipManageChildControlAutoToDo
    {
        /// <summary>
        /// Signature of the header cell's OnCheckBoxClicked event; it passes the header checkbox's
        /// new state, which cbHeader_OnCheckBoxClicked copies into every row.
        /// </summary>
        public delegate void CheckBoxClickedHandler(bool state);
        /// <summary>
        /// Holds the last stock-negative setting fetched from the sheet client;
        /// IntegralExchangeGift overwrites it per item when online, so it is reused across rows and
        /// calls. It is compared against "0", "1" and "2" in the stock checks.
        /// </summary>
        protected string System_Stock_NegativeAlert = "";
        /// <summary>
        /// Set true only in ReadCard and reset to false on every typed, keypad and reader-box path
        /// before Validate runs.
        /// </summary>
        private bool IsICCard = false;//是否刷卡，防止读IC卡卡号和手输的卡号一致问题导致不重新验证会员
        /// <summary>
        /// True when the Pos_ISEnabledTouch setting equals "0"; the Load handler computes it and
        /// uses it only to decide whether the on-screen keypad is shown.
        /// </summary>
        private bool IsTouch { get; set; }
        /// <summary>
        /// Member loaded by the last Validate; it starts as an empty object, so the checks below go
        /// by vip.Id rather than null. SumItemListAmt reads its Integral for the remaining-points
        /// label.
        /// </summary>
        private JalnoVo.Vip vip = new JalnoVo.Vip();
        private VipBLL vipBll = new VipBLL();
        private VipCls vipCls = new VipCls();
        /// <summary>
        /// Lines sent in the IntegralReset request; rebuilt from scratch on each
        /// IntegralExchangeGift call.
        /// </summary>
        private List<IntegralResetOrderEntryEntity> listIntegralResetOrderEntry;
        /// <summary>
        /// Every rule row from the last ReturnTab call, duplicates included, with its tier
        /// StartIntegral and the allowed ItemQty captured before the grid quantity is zeroed;
        /// IntegralExchangeGift groups it by tier to test the selection.
        /// </summary>
        private List<IntegralResetOrderEntryEntity> allItem;//全部商品

        /// <summary>
        /// Points of the loaded member, shared with the Integral property; passed to the rule query
        /// and the selection dialog and sent as CurrentIntegral in the request.
        /// </summary>
        private double integral = 0;

        /// <summary>
        /// Class id of the loaded member, set by Validate and sent with the rule query, the
        /// selection dialog and the reset request.
        /// </summary>
        private string vipClsId = "";
        public string VipClsId
        {
            get { return vipClsId; }
            set { vipClsId = value; }
        }
        public double Integral
        {
            get { return integral; }
            set { integral = value; }
        }
        /// <summary>
        /// Read once when the control is created. "1" selects reader mode, where the card box is
        /// read-only and input arrives through the hidden txtTemp; other values take the typed
        /// branch of the Load handler, though several checks below test explicitly for "0".
        /// </summary>
        string Retail_Vip_ReaderCardFlag = BufferList.GetSysSettingById("Vip_IntegralExchangeReadCard").Value;
        /// <summary>
        /// Trimmed text of whichever input box changed last, empty text included; Validate copies
        /// it into vip.InputCode and txtTemp_KeyDown checks it before validating.
        /// </summary>
        public string VipId = "";

        /// <summary>
        /// In reader mode it ticks every 200 ms to pull focus back to txtTemp so scanned input
        /// lands there. It is stopped after a successful reader validation or card read and started
        /// again after a successful exchange.
        /// </summary>
        Timer timer = new Timer();

        /// <summary>
        /// Takes the rule table's schema in ReturnTab and receives one row per distinct item and
        /// barcode, while the grid itself is bound to the rule table.
        /// </summary>
        DataTable dvgGiftData;//礼品表的数据
        //记录输入旧卡号
        public string oldVipId = "";
        /// <summary>
        /// Sets up the card box border, hides the barcode search panel and the keypad, shows the
        /// face button from the buffered setting and wires the handlers the designer does not.
        /// </summary>
        public IntegralResetOrder()
        {
            InitializeComponent();

            BravoVo.UserControls.VipManage.TextBoxBorderStyle txtStyle = new BravoVo.UserControls.VipManage.TextBoxBorderStyle();
            txtStyle.Color = System.Drawing.Color.FromArgb(197, 197, 197);
            txtStyle.Style = System.Windows.Forms.ButtonBorderStyle.Solid;
            txtStyle.Width = 1;
            this.txtVipCard.FlowerBorderStyle = txtStyle;

            // Hidden by default; only the Retail_OpenYs branch below makes the barcode search
            // panel visible.
            this.panel1.Visible = false;
            this.btnFace.Visible = BravoVo.App_Code.BufferList.PosEnableFaceRecognition;

            this.Load += new EventHandler(IntegralExChange_Load);
            this.txtVipCard.KeyDown += new KeyEventHandler(txtVipCard_KeyDown);
            this.txtVipCard.Leave += new EventHandler(txtVipCard_Leave);
            this.txtVipCard.TextChanged += new EventHandler(txtVipCard_TextChanged);
            this.btn_ReadCard.eleClick += new EventHandler(btn_ReadCard_eleClick);
            fullBoardNum1.Visible = false;
            fullBoardNum1.eleClearClick += new EventHandler(fullBoardNum1_eleClearClick);
            fullBoardNum1.elecloseClick += new EventHandler(fullBoardNum1_elecloseClick);
            fullBoardNum1.eleenterClick += new EventHandler(fullBoardNum1_eleenterClick);


            // The inserted checkbox column is read-only, so the grid never toggles it by itself;
            // dvgGiftByIntegralExchange_CellClick flips the value in code, and SumItemListAmt and
            // IntegralExchangeGift count only rows whose Check_Select is true. Inserting at index
            // 0 shifts every designer column by one, but AddNum still sits right after ItemQty.
            if (User.Retail_OpenYs)//养生项目
            {
                DataGridViewCheckBoxColumn cbcCheckStatus = new DataGridViewCheckBoxColumn();
                DatagridViewCheckBoxHeaderCell ch = new DatagridViewCheckBoxHeaderCell();
                cbcCheckStatus.HeaderCell = ch;
                cbcCheckStatus.Name = "Check_Select";
                cbcCheckStatus.HeaderText = "";
                this.dvgGiftByIntegralExchange.Columns.Insert(0, cbcCheckStatus);
                cbcCheckStatus.ReadOnly = true;
                ch.OnCheckBoxClicked += new CheckBoxClickedHandler(cbHeader_OnCheckBoxClicked);
                this.panel1.Visible = true;
            }
        }

        /// <summary>
        /// Chooses the input path from Retail_Vip_ReaderCardFlag. In reader mode the visible card
        /// box turns read-only and txtTemp takes keystrokes, kept focused by the 200 ms timer.
        /// Otherwise txtTemp is made read-only and the card box takes focus.
        /// </summary>
        private void IntegralExChange_Load(object sender, EventArgs e)
        {
            if (Retail_Vip_ReaderCardFlag == "1")
            {
                this.txtVipCard.ReadOnly = true;
                this.txtTemp.TextChanged += new EventHandler(txtTemp_TextChanged);
                this.txtTemp.KeyDown += new KeyEventHandler(txtTemp_KeyDown);
                timer.Interval = 200;
                timer.Tick += (o2, args2) =>
                {
                    txtTemp.Focus();
                };
                timer.Start();
            }
            else             //刷IC卡优先判断
            {

                this.txtVipCard.ReadOnly = false;
                txtTemp.ReadOnly = true;
                this.txtVipCard.Focus();
            }
            // Grid columns come only from the designer and are matched to table columns by
            // DataPropertyName, so extra table columns such as UnitFactor stay in the data without
            // being shown.
            dvgGiftByIntegralExchange.AutoGenerateColumns = false;
            IsTouch = BufferList.GetSysSettingById("Pos_ISEnabledTouch").Value == "0" ? true : false;
            // The keypad serves typed entry only and stays hidden in reader mode; once shown here,
            // entering the card box shows it again after the close button or the Leave handler hid
            // it.
            if (IsTouch && Retail_Vip_ReaderCardFlag != "1")
            {
                fullBoardNum1.Visible = true;
                this.txtVipCard.Enter += (s, ee) =>
                {
                    this.fullBoardNum1.Visible = true;
                };
            }

            // In Retail_OpenYs mode rows are dropped by unchecking rather than deleting, so the
            // delete column is hidden and barcodes become read-only; the UnitId column's header is
            // relabelled.
            if (User.Retail_OpenYs)
            {
                dvgGiftByIntegralExchange.Columns["DeleteButton"].Visible = false;
                dvgGiftByIntegralExchange.Columns["Barcode"].ReadOnly = true;
                dvgGiftByIntegralExchange.Columns["UnitId"].HeaderText = "类型";
                btnFace.Visible = false;
            }
        }
        /// <summary>
        /// In reader mode each text change starts a one-shot 900 ms timer that empties txtTemp, so
        /// a scanned number must be confirmed with Enter within that window. Emptying the box fires
        /// this handler again, which sets VipId to empty but keeps oldVipId, because only non-empty
        /// text is stored there.
        /// </summary>
        private void txtTemp_TextChanged(object sender, EventArgs e)
        {
            if (Retail_Vip_ReaderCardFlag == "1")
            {
                Timer timer = new Timer();
                timer.Interval = 900;
                timer.Tick += (o2, args2) =>
                {
                    // Stopping inside the tick makes this local timer fire once; it is separate
                    // from the focus timer field.
                    timer.Stop();
                    txtTemp.Text = "";
                };
                timer.Start();
            }
            VipId = txtTemp.Text.Trim();

            if (!string.IsNullOrEmpty(txtTemp.Text))
            {
                oldVipId = txtTemp.Text.Trim();
            }
        }

        /// <summary>
        /// Mirrors typing into VipId and, when non-empty, into oldVipId, the key Validate looks up.
        /// In typed mode Validate writes vip.Id back into this box, so after a successful lookup
        /// oldVipId holds the member id rather than the typed text.
        /// </summary>
        private void txtVipCard_TextChanged(object sender, EventArgs e)
        {
            VipId = txtVipCard.Text.Trim();
            if (!string.IsNullOrEmpty(txtVipCard.Text))
            {
                oldVipId = txtVipCard.Text.Trim();
            }
        }

        /// <summary>
        /// 删除兑换列表中的数据
        /// </summary>
        public void DeleteItem()
        {
            // Acts on the first selected row only and uses its grid index as the index into the
            // bound table, which matches while the grid shows the table's rows in their own order.
            // Nothing happens when no row is selected.
            if (dvgGiftByIntegralExchange.SelectedRows.Count > 0)
            {

                int rowIndex = dvgGiftByIntegralExchange.SelectedRows[0].Index;
                DataTable dt = new DataTable();
                dt = (DataTable)dvgGiftByIntegralExchange.DataSource;//这里是为了加入数据后再删除数据
                dt.Rows.RemoveAt(rowIndex);
                // Rebinding the same table refreshes the grid before SumItemListAmt recomputes the
                // totals from the remaining rows.
                dvgGiftByIntegralExchange.DataSource = dt;

                SumItemListAmt();
            }
        }
        /// <summary>
        /// Recomputes the redemption subtotal and the remaining points. Each counted row's quantity
        /// times its TotalIntegral cell, rounded to two decimals, is written to its sumIntegral
        /// cell and added up. Example: quantities 2 and 1 at 12.5 and 30 points give 25.00 + 30.00
        /// = 55.00, and a member with 100 points shows 45.00 remaining. Any exception leaves both
        /// labels as they were; the designer hides both labels.
        /// </summary>
        private void SumItemListAmt()
        {
            try
            {
                double sumIntegral = 0;
                // The handler is detached while EndEdit commits a pending cell edit, because a
                // committed value raises CellValueChanged, whose handler runs Exchange, which
                // calls back into this method.
                dvgGiftByIntegralExchange.CellValueChanged -= new DataGridViewCellEventHandler(dvgGiftByIntegralExchange_CellValueChanged);
                dvgGiftByIntegralExchange.EndEdit();
                dvgGiftByIntegralExchange.CellValueChanged += new DataGridViewCellEventHandler(dvgGiftByIntegralExchange_CellValueChanged);

                List<DataGridViewRow> rows = new List<DataGridViewRow>();
                // In Retail_OpenYs mode only checked rows count; otherwise every grid row does.
                if (User.Retail_OpenYs)
                {
                    rows = dvgGiftByIntegralExchange.Rows.OfType<DataGridViewRow>().ToList().FindAll(t => Quanerel.Core.BaseUtil.VarToBool(t.Cells["Check_Select"].Value));
                }
                else
                {
                    rows = dvgGiftByIntegralExchange.Rows.Cast<DataGridViewRow>().ToList();
                }

                foreach (var row in rows)
                {
                    if (row.Index != -1)
                    {
                        double qty = row.Cells["ItemQty"].Value == null ? 0 : Quanerel.Core.BaseUtil.VarToFloat(row.Cells["ItemQty"].Value);
                        double integral = row.Cells["TotalIntegral"].Value == null ? 0 : Quanerel.Core.BaseUtil.VarToFloat(row.Cells["TotalIntegral"].Value);
                        // Rounding goes through a two-decimal string, so each row total is rounded
                        // before it is summed: 3 × 33.333 = 99.999 becomes 100.00.
                        double total = Quanerel.Core.BaseUtil.VarToFloat((qty * integral).ToString("f2"));

                        row.Cells["sumIntegral"].Value = total;
                        sumIntegral += total;
                    }
                }
                lblRemainIntegral.Text = (vip.Integral - sumIntegral).ToString("f2");
                lblIntegralSum.Text = sumIntegral.ToString("f2");
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Enter in a non-blank box triggers a typed lookup that searches by card and id. A failure
        /// selects the text for retyping and clears the screen; success moves focus to the first
        /// quantity cell.
        /// </summary>
        private void txtVipCard_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                if (!txtVipCard.Text.Trim().Equals(""))
                {
                    IsICCard = false;
                    if (!Validate())
                    {
                        txtVipCard.FocusAndSelectAll();
                        ClearData();
                        return;
                    }
                    OnFocus();
                }
            }

            // Runs for every key, not just Enter: whenever the box is blank at key-down, the
            // member labels and the grid are cleared. KeyDown sees the text before the pressed key
            // is applied.
            if (string.IsNullOrWhiteSpace(txtVipCard.Text))
            {
                ClearData();
            }
        }
        /// <summary>
        /// Reader-mode counterpart of txtVipCard_KeyDown: Enter validates while VipId still holds
        /// the scanned text, and on success it stops the focus timer so the grid can keep focus.
        /// </summary>
        private void txtTemp_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                if (!string.IsNullOrEmpty(VipId))
                {
                    IsICCard = false;
                    if (!Validate(false))
                    {
                        ClearData();
                        return;
                    }
                    timer.Stop();
                    OnFocus();
                }
            }

            // Clears only when the card box is blank and the flag is "0", so in reader mode this
            // step never clears.
            if (string.IsNullOrWhiteSpace(txtVipCard.Text) && Retail_Vip_ReaderCardFlag == "0")
            {
                ClearData();
            }
        }
        /// <summary>
        /// Validates a typed number when focus leaves the box, unless the loaded member already has
        /// that id. Skipping matters because Validate rebinds the grid with every quantity reset to
        /// 0, so a lookup on each focus change would erase the entered quantities. A blank box
        /// clears the screen, and the keypad is hidden either way.
        /// </summary>
        private void txtVipCard_Leave(object sender, EventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(this.txtVipCard.Text))
            {
                //如果vip存在，并且和loseFocus时的卡号相同，则跳过
                if (vip == null || vip.Id != this.txtVipCard.Text)
                {
                    IsICCard = false;
                    if (!Validate(false))
                    {
                        txtVipCard.FocusAndSelectAll();
                        ClearData();
                    }
                    else
                    {
                        OnFocus();
                    }
                }
            }
            else
            {
                ClearData();
            }
            fullBoardNum1.Visible = false;
        }

        /// <summary>
        /// 会员卡编号验证
        /// </summary>
        /// <params name="byVipId">是否是会员编号查找，true时在全部会员范围查找</params>
        /// <returns></returns>
        private bool Validate(bool byVipId = false)
        {
            // The lookup runs only online; offline the redemption is refused with a message. The
            // key is oldVipId rather than the box text, so it also covers reader mode, where the
            // text sits in txtTemp.
            if (MainMenuForm.isInternet)
            {
                // oldVipId stays empty until some input box has received non-empty text.
                if (string.IsNullOrEmpty(oldVipId))
                {
                    MessageHelper.ShowInfo("请输入会员卡或读卡。");
                    if (Retail_Vip_ReaderCardFlag == "0")
                    {
                        txtVipCard.FocusAndSelectAll();
                    }
                    return false;
                }

                //判断会员信息。
                bool r = true;
                try
                {
                    // byVipId picks the query kind: true searches by Id only, false by card or id.
                    // ReadCard passes true, the typed paths pass false or nothing.
                    vip = VipForm.VipHelper.GetVipByMobileOrId(oldVipId, "", byVipId ? VelleVel.VipQueryEnum.Id : VelleVel.VipQueryEnum.CardAndId);//New 改为接口的方式

                    if (vip != null)
                    {
                        // InputCode keeps the raw text of the box that changed last, while
                        // oldVipId is later replaced by the resolved id.
                        vip.InputCode = VipId;
                    }
                }
                catch (ExceptionInfo ex)
                {
                    // An ExceptionInfo is shown only when it is flagged for display and carries
                    // text; otherwise the failure is silent. Other exception types are not caught
                    // here.
                    if (ex.IsShow && !string.IsNullOrEmpty(ex.Info))
                    {
                        MessageHelper.ShowInfo(ex.Info);
                    }
                    return false;
                }
                if (r == false) return false;

                if (vip == null || string.IsNullOrEmpty(vip.Id))
                {
                    MessageHelper.ShowInfo("此会员卡不存在。");
                    return false;
                }

                // The member's class must be granted to the POS branch; the check goes through a
                // new VipClient.
                if (new VipClient().CheckVipClsBranchGrant(vip.VipClsId, User.posBranchId) == false)
                {
                    MessageHelper.ShowInfo("此会员卡不能在本机构使用。");
                    return false;
                }

                // Typed numbers are refused for cards with CardFlag "2" unless
                // VipUseICCardMustSwingCard is "0"; ReadCard sets IsICCard, so the same card
                // passes when read.
                if (IsICCard == false && vip.CardFlag == "2" && BufferList.GetSysSettingById("VipUseICCardMustSwingCard").Value != "0")
                {
                    MessageHelper.ShowInfo("此卡类型为IC卡，不能手工输入卡号，请读卡。");
                    return false;
                }
                // Only status "2" may redeem. "0" and "1" share one message, "3", "4" and "5" each
                // have their own, and any other value gets the generic invalid-card message.
                if (vip.Status != "2")
                {
                    if (vip.Status == "1" || vip.Status == "0")
                    {
                        MessageHelper.ShowInfo("此会员卡未发卡，不能兑换礼品。");
                    }
                    else if (vip.Status == "3")
                    {
                        MessageHelper.ShowInfo("此会员卡无效，不能兑换礼品。");
                    }
                    else if (vip.Status == "4")
                    {
                        MessageHelper.ShowInfo("此会员卡已挂失，不能兑换礼品。");
                    }
                    else if (vip.Status == "5")
                    {
                        MessageHelper.ShowInfo("此会员卡已回收，不能兑换积分。");
                    }
                    else
                    {
                        MessageHelper.ShowInfo("此会员卡无效，不能兑换礼品。");
                    }
                    return false;
                }
                // Expiry is checked only when the Vip_VipCard_ValidDate setting is not "0" and
                // EndDate's text is neither empty nor the fixed text compared below.
                bool isCkeckUseTime = (BufferList.GetSysSettingById("Vip_VipCard_ValidDate").Value == "0") ? false : true;//是否检查有效期
                if ((Quanerel.Core.BaseUtil.VarToStr(vip.EndDate) != "1990-1-1 0:00:00")
                    && Quanerel.Core.BaseUtil.VarToStr(vip.EndDate) != ""
                    && (isCkeckUseTime == true))
                {
                    // Both sides are cut to their date part, so a card whose EndDate is today at
                    // any hour still passes; only an end date before today fails.
                    if (System.DateTime.Parse(System.DateTime.Parse(vip.EndDate).ToShortDateString()) < Convert.ToDateTime(Convert.ToDateTime(DateTime.Now).ToShortDateString()))
                    {
                        MessageHelper.ShowInfo("此会员卡已过期，不能兑换礼品。");
                        return false;
                    }
                }


                // Typed mode writes the resolved id into the box, which through
                // txtVipCard_TextChanged also sets oldVipId. Reader mode sets oldVipId directly,
                // because there the card box is read-only and the input lives in txtTemp.
                if (Retail_Vip_ReaderCardFlag == "0")
                {
                    txtVipCard.Text = vip.Id;
                }
                else
                {
                    oldVipId = vip.Id;
                }

                // Class id and points are kept for the selection dialog, the rule query and the
                // reset request.
                VipClsId = vip.VipClsId;
                Integral = vip.Integral;

                lblCardId.Text = vip.Id;
                lblCardName.Text = vip.VipName;
                lblVipClsId.Text = vip.VipClsName;
                lblIntegral.Text = vip.Integral.ToString("f2");
                if (!string.IsNullOrEmpty(vip.Birthday))
                {
                    lblBirth.Text = Quanerel.Core.BaseUtil.VarToDate(vip.Birthday).ToString("yyyy-MM-dd");
                }
                // When Retail_Vip_BrowseVip_CurrentBranch is "0" the full mobile is shown.
                // Otherwise a number of at least 11 characters shows seven asterisks and the
                // characters at positions 7 to 10, so 12345678901 becomes *******8901. Shorter
                // numbers leave the label as it was.
                if (BufferList.GetSysSettingById("Retail_Vip_BrowseVip_CurrentBranch").Value == "0")
                {
                    lblMobile.Text = vip.Mobile.Trim();
                }
                else if (vip.Mobile.Length >= 11)
                {
                    lblMobile.Text = "*******" + vip.Mobile.Substring(7, 4);
                }

                // A failed rule query is swallowed and leaves an empty table, which ends in the
                // no-gifts message below.
                DataTable itemDt = new DataTable();
                VipClient client = new VipClient();
                try
                {
                    itemDt = client.GetIntrgralResetRuleItem(oldVipId, User.posBranchId, VipClsId, Integral, "", "", "");
                }
                catch (Exception ex)
                {
                     
                }

                List<Item> listItem = new List<Item>();
                // Copy of the buffered reserve items, used only by the filter below.
                listItem.AddRange(BravoVo.App_Code.BufferList.reserveItem.ToArray());

                // When only reserve items may be sold and a reserve list exists, rules for items
                // outside it are removed. Going from the last row down keeps RemoveAt from
                // shifting rows not yet visited; AcceptChanges then commits the table state.
                if (itemDt != null && itemDt.Rows.Count > 0 && BufferList.OnlySaleReserveItem && listItem.Any())
                {
                    for (int i = itemDt.Rows.Count - 1; i >= 0; i--)
                    {
                        var itemId = Quanerel.Core.BaseUtil.VarToStr(itemDt.Rows[i]["ItemId"]);
                        if (listItem.All(x => Quanerel.Core.BaseUtil.VarToStr(x.Id) != itemId))
                        {
                            itemDt.Rows.RemoveAt(i);
                        }
                    }
                    itemDt.AcceptChanges();
                }

                // The member labels above are already filled when this refusal happens.
                if (itemDt == null || itemDt.Rows.Count == 0)
                {
                    MessageHelper.ShowInfo("该会员卡没有可兑换的礼品。");
                    return false;
                }
                // ReturnTab zeroes every quantity and drops repeated item-and-barcode rows before
                // binding, so the totals restart from zero.
                dvgGiftByIntegralExchange.DataSource = ReturnTab(itemDt);
                SumItemListAmt();
                dvgGiftByIntegralExchange.Focus(); //加了焦点，兼容键盘
                return true;
            }
            else
            {
                MessageHelper.ShowInfo("断网状态不可以使用积分兑换");
                return false;
            }
        }
        /// <summary>
        /// 返回显示的表格；，数据加载的表全部改动了
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private DataTable ReturnTab(DataTable dt)
        {
            // Prepares the rule table for the grid. It adds text columns for the delete, plus and
            // minus buttons, records every rule in allItem, sets quantities to 0 and drops
            // repeated Id#Barcode pairs. The columns are added to the table passed in, so that
            // table must not already have them; Validate always passes a newly fetched table.
            dt.Columns.Add("DeleteButton");
            dt.Columns.Add("AddNum");
            dt.Columns.Add("ReduceNum");
            dvgGiftData = new DataTable();

            dvgGiftData = dt.Clone();
            allItem = new List<IntegralResetOrderEntryEntity>();
            Dictionary<string, string> hash = new Dictionary<string, string>();
            List<DataRow> listdr = new List<DataRow>();
            // allItem is filled before the duplicate test and before ItemQty is zeroed, so it
            // keeps each tier's allowed quantity for every rule, including rows later removed from
            // the grid. Example: rows A#111 at 300 points and A#111 at 600 points both enter
            // allItem, but only the first stays in the table.
            foreach (DataRow row in dt.Rows)
            {
                allItem.Add(new IntegralResetOrderEntryEntity()
                {
                    StartIntegral = double.Parse(row["StartIntegral"].ToString()),
                    ItemId = row["Id"].ToString(),
                    ItemQty = double.Parse(row["ItemQty"].ToString()),
                    Barcode = Quanerel.Core.BaseUtil.VarToStr(row["Barcode"])
                });
                string itemNo = Quanerel.Core.BaseUtil.VarToStr(row["Id"]);
                string barcode = Quanerel.Core.BaseUtil.VarToStr(row["Barcode"]);
                // The key joins item id and barcode with '#', so the same item under another
                // barcode counts as a distinct row.
                if (hash.ContainsKey(itemNo + "#" + barcode))
                {
                    // Rows repeating an item Id and barcode already listed are dropped.
                    listdr.Add(row);  //兼容B2B数据，移除一样的话不然会报主键重复的错误
                }
                else
                {
                    row["DeleteButton"] = "删除";
                    row["AddNum"] = "+";
                    row["ReduceNum"] = "-";
                    row["ItemQty"] = 0;
                    DataRow dr1 = dvgGiftData.NewRow();
                    dr1["DeleteButton"] = "删除";
                    dr1["AddNum"] = "+";
                    dr1["ReduceNum"] = "-";
                    dr1["Id"] = itemNo;
                    dr1["Barcode"] = barcode;
                    dr1["ItemName"] = row["ItemName"];
                    dr1["ItemQty"] = 0;
                    dr1["UnitId"] = row["UnitId"];
                    dr1["UnitName"] = row["UnitName"];
                    dvgGiftData.Rows.Add(dr1);
                    hash.Add(itemNo + "#" + barcode, itemNo);
                }
            }
            // Duplicates are removed after the loop because removing rows from dt.Rows while
            // enumerating it would break the foreach.
            listdr.ForEach(r =>
            {
                dt.Rows.Remove(r);
            });
            return dt;
        }

        /// <summary>
        /// Online only: binds the gift list for the current member straight to the grid, without
        /// the button columns and zeroed quantities that ReturnTab adds.
        /// </summary>
        private void QueryList()
        {
            if (MainMenuForm.isInternet)
            {
                DataTable dtGift = new VipClient().GetGiftByIntegralExchange(oldVipId, User.posBranchId, Quanerel.Core.BaseUtil.VarToStr(this.vip.VipClsId), Quanerel.Core.BaseUtil.VarToFloat(this.vip.Integral), "", "", "");
                dvgGiftByIntegralExchange.DataSource = dtGift;
            }
        }
        /// <summary>
        /// Opens the gift selection dialog and does nothing in Retail_OpenYs mode. Without a loaded
        /// member it first runs a typed lookup and clears the box on failure. Each returned entry
        /// is either an id or id#barcode and is split that way before addItem.
        /// </summary>
        public void ShowSelectItem()
        {
            if (User.Retail_OpenYs)
            {
                return;
            }
            if (string.IsNullOrEmpty(oldVipId) || vip == null || string.IsNullOrEmpty(vip.Id))
            {
                if (!Validate())
                {
                    txtVipCard.FocusAndSelectAll();
                    ClearData();
                    txtVipCard.Text = "";
                    return;
                }
            }
            // The dialog is filtered by the member's id, class and points, all set by the last
            // successful Validate.
            QueryItem query = new QueryItem("INTEGRALRESET", oldVipId, this.VipClsId, this.Integral, null, "");
            if (query.ShowDialog() == DialogResult.OK)
            {
                foreach (var itemId in query.ItemIdList)
                {
                    var ss = itemId.Split('#');
                    if (ss.Length > 1)
                    {
                        this.addItem(ss[0], ss[1], query.DtGift);
                    }
                    else
                    {
                        this.addItem(ss[0], "", query.DtGift);
                    }
                }
            }
        }

        /// <summary>
        /// Adds one gift to the bound table with quantity 0 unless a live row with the same id and
        /// barcode exists; an existing row keeps its quantity. Deleted rows are skipped in the
        /// match. The gift's name and units come from the dialog's table, found by the same id and
        /// barcode pair.
        /// </summary>
        private void addItem(string itemId, string barcode, DataTable dtGift)
        {
            if (dtGift == null || string.IsNullOrEmpty(itemId))
            {
                return;
            }
            OnFocus();
            DataTable dt = (DataTable)dvgGiftByIntegralExchange.DataSource;

            // When the grid has no data source yet, a table holding only the displayed columns is
            // created.
            if (dt == null)
            {
                dt = new DataTable();
                dt.Columns.Add("Id");
                dt.Columns.Add("Barcode");
                dt.Columns.Add("ItemName");
                dt.Columns.Add("ItemQty");
                dt.Columns.Add("UnitId");
                dt.Columns.Add("UnitName");
                dt.Columns.Add("DeleteButton");
                dt.Columns.Add("AddNum");
                dt.Columns.Add("ReduceNum");
            }

            DataRow exist = dt.Rows.Cast<DataRow>().Where(x => x.RowState != DataRowState.Deleted).FirstOrDefault(x => Quanerel.Core.BaseUtil.VarToStr(x["Id"]) == itemId && Quanerel.Core.BaseUtil.VarToStr(x["Barcode"]) == barcode);

            DataRow itemIdRow = dtGift.Rows.Cast<DataRow>().FirstOrDefault(x => Quanerel.Core.BaseUtil.VarToStr(x["Id"]) == itemId && Quanerel.Core.BaseUtil.VarToStr(x["Barcode"]) == barcode);
            if (exist == null)
            {
                DataRow row = dt.NewRow();

                row["DeleteButton"] = "删除";
                row["AddNum"] = "+";
                row["ReduceNum"] = "-";

                row["Id"] = itemIdRow["Id"];
                row["ItemName"] = itemIdRow["ItemName"];
                row["Barcode"] = itemIdRow["Barcode"];
                row["ItemQty"] = 0;
                row["UnitId"] = itemIdRow["UnitId"];
                row["UnitName"] = itemIdRow["UnitName"];
                dt.Rows.Add(row);
            }

            dvgGiftByIntegralExchange.DataSource = dt;
            SumItemListAmt();
        }

        private void btn_ReadCard_eleClick(object sender, EventArgs e)
        {
            // Focus moves to the first quantity cell after the read, whether or not it succeeded.
            ReadCard();
            OnFocus();
        }

        /// <summary>
        /// Reads an IC card and puts its id into the active input box, whose TextChanged handler
        /// sets oldVipId, then validates by member id. The screen is cleared before reading, so a
        /// failed read leaves it empty. Once an id is read, the totals are recomputed and the focus
        /// timer stopped whatever Validate returns.
        /// </summary>
        public void ReadCard()
        {
            IsICCard = true;//只读刷卡的
            if (Retail_Vip_ReaderCardFlag == "0")
            {
                txtVipCard.Focus();
            }
            ReturnICCard icInfo = new ReturnICCard();

            ClearData();
            try
            {
                icInfo = ICCardService.ReaderCard(true);
                if (icInfo != null && !string.IsNullOrEmpty(icInfo.Id))
                {
                    if (Retail_Vip_ReaderCardFlag == "0")
                    {
                        txtVipCard.Text = icInfo.Id;
                    }
                    else
                    {
                        txtTemp.Text = icInfo.Id;
                    }

                    Share.Log("积分兑换读IC卡--卡号：" + icInfo.Id + "，卡内余额:" + icInfo.Balance.ToString(), true);

                    this.Validate(true);//读卡是根据卡内编号查找会员的，应该以id查找
                    SumItemListAmt();
                    timer.Stop();
                }
            }
            catch (Exception ex)
            {
                // In automatic reading mode a failed read is silent; AutoToDo calls this whenever
                // the card box is empty.
                if (ICCardService.IsAuto)
                {
                    return;
                }
                Share.Log("会员信息--读取IC卡信息失败。" + ex.Message, false);
                PriroVex.LogRecorder.AddExceptionRec("IntegralExChange", "ReadCard", "", "读取IC卡信息失败", ex, "");
                txtVipCard.Focus();
                MessageHelper.ShowInfo("读取IC卡信息失败：" + ex.Message + "。。");
            }
        }

        /// <summary>
        /// Empties the member labels and totals and unbinds the grid; vip, oldVipId and the box
        /// text are left as they are.
        /// </summary>
        private void ClearData()
        {
            this.lblCardId.Text = "";
            this.lblCardName.Text = "";
            this.lblVipClsId.Text = "";
            this.lblIntegral.Text = "";
            lblIntegralSum.Text = "";
            lblRemainIntegral.Text = "";
            this.lblBirth.Text = "";
            this.lblMobile.Text = "";
            this.dvgGiftByIntegralExchange.DataSource = null;
        }

        private void btnExchange_eleClick(object sender, EventArgs e)
        {
            IntegralExchangeGift();
        }

        /// <summary>
        /// 兑换礼品
        /// </summary>
        public void IntegralExchangeGift()
        {
            // Runs the whole redemption. It checks the member and quantities, then the points
            // tier; outside Retail_OpenYs mode it also checks stock and fresh quantities and asks
            // for confirmation; it finally submits one IntegralReset request. Any exception
            // outside the submission step is logged without a message to the user.
            try
            {
                OnFocus();

                if (string.IsNullOrEmpty(oldVipId))
                {
                    MessageHelper.ShowInfo("请输入会员卡号。");
                    if (Retail_Vip_ReaderCardFlag == "0")
                    {
                        txtVipCard.Focus();
                    }
                    return;
                }

                // Revalidates only when the card shown in the labels differs from oldVipId;
                // Validate rebinds the grid with zero quantities, which then stop at the
                // zero-quantity checks below.
                if (lblCardId.Text != oldVipId.Trim() && !Validate())
                {
                    if (Retail_Vip_ReaderCardFlag == "0")
                    {
                        txtVipCard.SelectAll();
                    }
                    ClearData();
                    return;
                }

                if (dvgGiftByIntegralExchange.Rows.Count == 0)
                {
                    MessageHelper.ShowInfo("请选择兑换的礼品。");
                    return;
                }

                var branch = new BranchBLL().Load(User.posBranchId);
                listIntegralResetOrderEntry = new List<IntegralResetOrderEntryEntity>();

                DataTable dt = (DataTable)dvgGiftByIntegralExchange.DataSource;
                // Passes when at least one row has a non-zero quantity, negative ones included.
                if (dt.Rows.Cast<DataRow>().Where(x => Quanerel.Core.BaseUtil.VarToFloat(x["ItemQty"]) != 0).FirstOrDefault() == null)
                {
                    MessageHelper.ShowInfo("兑换数量不能为0。");
                    return;
                }


                List<DataGridViewRow> rows = new List<DataGridViewRow>();
                // In Retail_OpenYs mode at least one row must be checked, and every checked row
                // needs a quantity above zero.
                if (User.Retail_OpenYs)
                {
                    rows = dvgGiftByIntegralExchange.Rows.OfType<DataGridViewRow>().ToList().FindAll(t => Quanerel.Core.BaseUtil.VarToBool(t.Cells["Check_Select"].Value));

                    if (rows == null || rows.Count == 0)
                    {
                        MessageHelper.ShowInfo("请选择兑换的商品。");
                        return;
                    }

                    if (rows.FindAll(t => Quanerel.Core.BaseUtil.VarToBool(t.Cells["Check_Select"].Value) && Quanerel.Core.BaseUtil.VarToFloat(t.Cells["ItemQty"].Value) <= 0).Count > 0)
                    {
                        MessageHelper.ShowInfo("兑换的商品数量不能为0。");
                        return;
                    }
                }


                // Selected rows are the checked rows' data rows in Retail_OpenYs mode and every
                // table row otherwise.
                List<DataRow> selectedRows = User.Retail_OpenYs ? rows.Select(t => ((DataRowView)t.DataBoundItem).Row).ToList() : dt.Rows.Cast<DataRow>().ToList();
                List<IntegralResetOrderEntryEntity> selectedItemList = new List<IntegralResetOrderEntryEntity>();
                foreach (DataRow r in selectedRows)
                {
                    selectedItemList.Add(new IntegralResetOrderEntryEntity()
                    {
                        StartIntegral = Quanerel.Core.BaseUtil.VarToFloat(r["StartIntegral"]),
                        ItemId = Quanerel.Core.BaseUtil.VarToStr(r["Id"]),
                        ItemQty = Quanerel.Core.BaseUtil.VarToFloat(r["ItemQty"]),
                        Barcode = Quanerel.Core.BaseUtil.VarToStr(r["Barcode"])
                    });
                }

                // Stricter than the test above: every selected row must have a non-zero quantity, so
                // unwanted rows have to be deleted or unchecked.
                if (selectedItemList.Any(s => s.ItemQty == 0))
                {
                    MessageHelper.ShowInfo("兑换数量必须为大于0的数。");
                    return;
                }

                VipClient client = new VipClient();
                // Current points are requested by the resolved member id; the message below shows
                // the cached integral.
                var currentIntegral = client.GetCurrentIntegral(oldVipId);
                // Passes when some points tier at or below the member's current points contains
                // every selected item and barcode with at least the selected quantity. With 500
                // points and tiers 300 {A×2, B×1} and 600 {A×5}, A×2 with B×1 passes through tier
                // 300, but A×3 fails: tier 600 is above 500 and tier 300 allows only 2. A
                // selection mixing items from two tiers fails too, since one tier must hold them
                // all.
                if (!allItem.Where(x => x.StartIntegral <= currentIntegral).GroupBy(s => s.StartIntegral).Any(a => selectedItemList.All(s => a.ToList().Exists(a1 => a1.ItemId == s.ItemId && a1.Barcode == s.Barcode && s.ItemQty <= a1.ItemQty))))
                {
                    MessageHelper.ShowInfo("当前会员积分[" + integral.ToString() + "]不足，不能兑换。");
                    return;
                }
                // The stock phase builds three things in one pass over the table: the warn and
                // block name lists, the merged component needs and the request lines.
                if (!User.Retail_OpenYs)
                {
                    bool is_s = false;

                    List<ItemCombineEntry> listItemCombine = new List<ItemCombineEntry>();
                    List<BulkItemEntry> listBulkItemEntry = new List<BulkItemEntry>();
                    List<String> haveListBulkItemEntry = new List<string>();
                    List<string> allNegativeAlertItemName = new List<string>();
                    List<string> noNegativeAlertItemName = new List<string>();
                    List<string> itemIdList = new List<string>();
                    // Ids are quoted and comma-joined, e.g. 'A','B', for the bulk-item and combine
                    // queries and for the fresh quantity check.
                    foreach (DataRow dr in dt.Rows)
                    {
                        itemIdList.Add("'" + Quanerel.Core.BaseUtil.VarToStr(dr["Id"]) + "'");
                    }
                    string ids = string.Join(",", itemIdList);

                    // Bulk component mappings are loaded only for branches whose Property is "7"
                    // or "8"; elsewhere the list stays empty and each item is checked under its
                    // own id.
                    if (branch.Property == "7" || branch.Property == "8")
                    {
                        listBulkItemEntry = new ItemBLL().GetBulkItemEntryList(ids);

                    }

                    if (MainMenuForm.isInternet)
                    {
                        listItemCombine = new SysClient().GetCombineEntryList(ids);
                    }
                    List<CybeLix.StockEntity> listNeedStock = new List<StockEntity>();
                    ItemClient itemClient = new ItemClient();
                    CybeLix.SheetClient sheetClient = new SheetClient();
                    foreach (DataRow dr in dt.Rows)
                    {

                        string itemNo = Quanerel.Core.BaseUtil.VarToStr(dr["Id"]);
                        string barcode = Quanerel.Core.BaseUtil.VarToStr(dr["Barcode"]);
                        string itemName = Quanerel.Core.BaseUtil.VarToStr(dr["ItemName"]);
                        double itemQty = Quanerel.Core.BaseUtil.VarToFloat(dr["ItemQty"]);
                        string nuitId = Quanerel.Core.BaseUtil.VarToStr(dr["UnitId"]);
                        double startIntegral = Quanerel.Core.BaseUtil.VarToFloat(dr["StartIntegral"]);
                        // An empty EndIntegral is sent as -1.
                        double endIntegral = string.IsNullOrEmpty(Quanerel.Core.BaseUtil.VarToStr(dr["EndIntegral"])) ? -1 : Quanerel.Core.BaseUtil.VarToFloat(dr["EndIntegral"]);
                        double unitFactor = Quanerel.Core.BaseUtil.VarToFloat(dr["UnitFactor"]);



                        if (itemQty != 0)
                        {
                            // Any negative quantity marks the order as containing returns, which
                            // needs a yes/no confirmation at the end.
                            if (!is_s && itemQty < 0)
                            {
                                is_s = true;
                            }
                            if (MainMenuForm.isInternet)
                            {
                                // The stock-negative setting is fetched per item when online;
                                // offline the stock checks below are skipped.
                                System_Stock_NegativeAlert = sheetClient.GetStockNegative(itemNo, User.posBranchId, "1");
                            }
                            //根据库存检查按钮检查
                            if (System_Stock_NegativeAlert != "0" && MainMenuForm.isInternet)
                            {
                                // Only positive quantities draw on stock.
                                if (itemQty > 0)
                                {
                                    string bulkItemId = itemNo;
                                    // Need is counted in base units: 2 of a unit with factor 12
                                    // needs 24.
                                    double needQty = itemQty * unitFactor;
                                    var vEntity = listBulkItemEntry.Find(o => (o.ItemId == itemNo));
                                    // The first row mapped to a bulk item sums quantity times
                                    // factor over every row mapped to that bulk item and lists
                                    // their names with a component prefix, so the bulk stock is
                                    // checked against the combined need. Later rows of the same
                                    // bulk item keep their own need and name.
                                    if (vEntity != null)
                                    {
                                        bulkItemId = vEntity.BulkItemId;
                                        if (!haveListBulkItemEntry.Contains(bulkItemId))
                                        {
                                            haveListBulkItemEntry.Add(bulkItemId);
                                            itemName = "";
                                            needQty = 0;
                                            int listCount = 0;
                                            foreach (DataRow dr2 in dt.Rows)
                                            {
                                                if (listBulkItemEntry.Find(x => (x.BulkItemId == vEntity.BulkItemId && x.ItemId == Quanerel.Core.BaseUtil.VarToStr(dr2["Id"]))) != null)
                                                {
                                                    needQty += Quanerel.Core.BaseUtil.VarToFloat(dr2["ItemQty"]) * Quanerel.Core.BaseUtil.VarToFloat(dr2["UnitFactor"]);
                                                    listCount++;
                                                    if (listCount > 1)
                                                    {
                                                        itemName = itemName + "、";
                                                    }
                                                    itemName = itemName + "[成分]" + Quanerel.Core.BaseUtil.VarToStr(dr2["ItemName"]);
                                                }
                                            }
                                        }
                                    }

                                    // A System_Auto_CombineSplit of "1" passes "0" to the stock
                                    // query; any other value passes "1".
                                    string system_Auto_CombineSplit = BufferList.GetSysSettingById("System_Auto_CombineSplit").Value;
                                    string settingValue = "1";
                                    if (system_Auto_CombineSplit == "1")
                                    {
                                        settingValue = "0";
                                    }
                                    double stockNum = itemClient.GetBranchStockNum(bulkItemId, User.posStorageId, settingValue);
                                    // A shortfall or zero stock goes to the warn list under
                                    // setting "1" and to the block list under setting "2".
                                    if ((Quanerel.Core.BaseUtil.VarToFloat(stockNum) < Quanerel.Core.BaseUtil.VarToFloat(needQty) || Quanerel.Core.BaseUtil.VarToInt(stockNum) == 0) && System_Stock_NegativeAlert == "1")
                                    {
                                        if (!allNegativeAlertItemName.Contains(itemName))
                                        {
                                            allNegativeAlertItemName.Add(itemName);
                                        }
                                    }
                                    else if ((Quanerel.Core.BaseUtil.VarToFloat(stockNum) < Quanerel.Core.BaseUtil.VarToFloat(needQty) || Quanerel.Core.BaseUtil.VarToInt(stockNum) == 0) && System_Stock_NegativeAlert == "2")
                                    {
                                        if (!noNegativeAlertItemName.Contains(itemName))
                                        {
                                            noNegativeAlertItemName.Add(itemName);
                                        }
                                    }
                                    // Component needs are merged by item id into listNeedStock.
                                    // The first entry for an item is tagged with the setting in
                                    // force for that row, and later entries only add quantity.
                                    List<StockEntity> listItemStock = itemClient.GetChildItemStockNum("1", "", bulkItemId, needQty);
                                    foreach (StockEntity itemStockEntity in listItemStock)
                                    {
                                        StockEntity entity = listNeedStock.Find(f => f.ItemId == itemStockEntity.ItemId);
                                        if (entity != null)
                                        {
                                            entity.StockQty += itemStockEntity.StockQty;
                                        }
                                        else
                                        {
                                            itemStockEntity.StockNegative = System_Stock_NegativeAlert;
                                            listNeedStock.Add(itemStockEntity);
                                        }
                                    }
                                }
                            }

                            // Every row is sent, including negative quantities, which count as
                            // returns; in Retail_OpenYs mode the checked rows are sent instead.
                            IntegralResetOrderEntryEntity entity1 = new IntegralResetOrderEntryEntity();
                            entity1.ItemId = itemNo;
                            entity1.Barcode = barcode;
                            entity1.ItemQty = itemQty;
                            entity1.Unit = nuitId;
                            entity1.StartIntegral = startIntegral;
                            entity1.EndIntegral = endIntegral;
                            entity1.UnitFactor = unitFactor;
                            listIntegralResetOrderEntry.Add(entity1);
                        }
                    }

                    // Each merged component need is compared with the branch's stock for that
                    // component and filed into the warn or block list by its tagged setting.
                    foreach (StockEntity item in listNeedStock)
                    {
                        // FirstOrDefault yields 0 when the stock query has no row for the item, so
                        // any positive need then counts as short.
                        double stockNum = itemClient.GetChildItemStockNum("0", branch.Id, item.ItemId, 0).Where(w => w.ItemId == item.ItemId).Select(s => s.StockQty).FirstOrDefault();
                        if (item.StockQty > stockNum)
                        {
                            if (item.StockNegative == "1")
                            {
                                if (!allNegativeAlertItemName.Contains(item.ItemName))
                                {
                                    allNegativeAlertItemName.Add(item.ItemName);
                                }
                            }
                            else if (item.StockNegative == "2")
                            {
                                if (!noNegativeAlertItemName.Contains(item.ItemName))
                                {
                                    noNegativeAlertItemName.Add(item.ItemName);
                                }
                            }

                        }
                    }

                    // Every row, zero quantities included, goes to the fresh quantity check with
                    // its quantity in base units.
                    List<SheetItemDetailEntity> checkListItemDetail = new List<SheetItemDetailEntity>();
                    foreach (DataRow dr in dt.Rows)
                    {

                        string itemNo = Quanerel.Core.BaseUtil.VarToStr(dr["Id"]);
                        string barcode = Quanerel.Core.BaseUtil.VarToStr(dr["Barcode"]);
                        string itemName = Quanerel.Core.BaseUtil.VarToStr(dr["ItemName"]);
                        double itemQty = Quanerel.Core.BaseUtil.VarToFloat(dr["ItemQty"]);
                        string unitId = Quanerel.Core.BaseUtil.VarToStr(dr["UnitId"]);
                        double unitFactor = Quanerel.Core.BaseUtil.VarToFloat(dr["UnitFactor"]);
                        checkListItemDetail.Add(new SheetItemDetailEntity()
                        {
                            ItemId = Quanerel.Core.BaseUtil.VarToStr(itemNo),
                            ItemName = Quanerel.Core.BaseUtil.VarToStr(itemName),
                            ActualQty = itemQty * unitFactor

                        });
                    }

                    //参数，ids,单据上的stockId,itemList返回值,itemName
                    List<SheetItemDetailEntity> listChooseSheetFreshItem = new SheetClient().CheckFreshQty(new CheckFreshQtyRequest()
                    {
                        DetailList = checkListItemDetail,
                        Ids = ids,
                        BranchId = branch.Id,
                        loginKey = User.loginKey
                    });
                    // Each item the server returns is filed into the warn or block list by its
                    // own, freshly fetched stock-negative setting.
                    foreach (SheetItemDetailEntity item in listChooseSheetFreshItem)
                    {
                        System_Stock_NegativeAlert = sheetClient.GetStockNegative(item.ItemId, User.posBranchId, "1");
                        if (!allNegativeAlertItemName.Contains(item.ItemName) && System_Stock_NegativeAlert == "1")
                        {
                            allNegativeAlertItemName.Add(item.ItemName);
                        }
                        else if (!noNegativeAlertItemName.Contains(item.ItemName) && System_Stock_NegativeAlert == "2")
                        {
                            noNegativeAlertItemName.Add(item.ItemName);
                        }
                    }

                    // A blocked item stops the exchange outright; warnings only ask for
                    // confirmation, and only when nothing is blocked.
                    if (allNegativeAlertItemName.Any() || noNegativeAlertItemName.Any())
                    {
                        string allin = String.Join("、", allNegativeAlertItemName);
                        string noin = String.Join("、", noNegativeAlertItemName);
                        string itemNameStr = "";
                        if (noin.Length > 0)
                        {
                            itemNameStr = noin;
                            MessageHelper.ShowInfo("兑换后为负库存，不允许兑换。\n" + itemNameStr);
                            this.txtVipCard.Focus();
                            return;
                        }
                        else if (allin.Length > 0)
                        {
                            itemNameStr = allin;
                            if (MessageHelper.ShowOKReturn("兑换后为负库存，确定兑换吗？\n" + itemNameStr) == DialogResult.No)
                            {
                                return;
                            }
                        }
                    }
                    // Asked last, after the stock confirmations have passed.
                    if (is_s)
                    {
                        if (MessageHelper.ShowYesNo("兑换礼品列表存在兑换数量小于0的礼品,是否确认退礼品？") != DialogResult.Yes)
                        {
                            return;
                        }
                    }
                }
                else
                {
                    // Retail_OpenYs rows skip all stock checks and are sent as selected.
                    foreach (DataRow dr in selectedRows)
                    {
                        IntegralResetOrderEntryEntity entity1 = new IntegralResetOrderEntryEntity();
                        entity1.ItemId = Quanerel.Core.BaseUtil.VarToStr(dr["Id"]);
                        entity1.Barcode = Quanerel.Core.BaseUtil.VarToStr(dr["Barcode"]);
                        entity1.ItemQty = Quanerel.Core.BaseUtil.VarToFloat(dr["ItemQty"]);
                        entity1.Unit = Quanerel.Core.BaseUtil.VarToStr(dr["UnitId"]);
                        entity1.StartIntegral = Quanerel.Core.BaseUtil.VarToFloat(dr["StartIntegral"]);
                        entity1.EndIntegral = string.IsNullOrEmpty(Quanerel.Core.BaseUtil.VarToStr(dr["EndIntegral"])) ? -1 : Quanerel.Core.BaseUtil.VarToFloat(dr["EndIntegral"]);
                        entity1.UnitFactor = Quanerel.Core.BaseUtil.VarToFloat(dr["UnitFactor"]);
                        listIntegralResetOrderEntry.Add(entity1);
                    }
                }
                // The request carries the member id from oldVipId, the class id, the cached points
                // from the last Validate and the collected lines.
                VipClient vipClient = new VipClient();
                var integralReq = new IntegralResetRequest();
                integralReq.BranchId = User.posBranchId;
                integralReq.OperId = User.userId;
                integralReq.VipId = oldVipId;
                integralReq.VipClsId = vipClsId;
                integralReq.loginKey = User.loginKey;
                integralReq.CurrentIntegral = integral;
                integralReq.Details = listIntegralResetOrderEntry;
                try
                {
                    // On success the grid, labels and box are reset and the focus timer restarted;
                    // a member with CardFlag "1" gets InputCode set to its CardId.
                    if (vipClient.IntegralReset(integralReq))
                    {
                        MessageHelper.ShowInfo("兑换成功。");
                        timer.Start();
                        dvgGiftByIntegralExchange.DataSource = null;
                        ClearData();
                        txtVipCard.Text = "";
                        txtVipCard.Focus();
                        if (vip.CardFlag == "1")
                        {
                            vip.InputCode = vip.CardId;
                        }
                    }
                    else
                    {
                        Share.Log("会员卡号：" + oldVipId + "兑换积分失败。", true);
                        MessageHelper.ShowInfo("兑换失败，不允许兑换。");
                        txtVipCard.Focus();
                    }
                }
                catch (Exception ex)
                {
                    Share.Log("会员卡号：" + oldVipId + "兑换积分失败。", true);
                    // Submission errors show the server's message only in Retail_OpenYs mode;
                    // otherwise a fixed failure message is shown.
                    if (User.Retail_OpenYs)
                    {
                        MessageHelper.ShowInfo(ex.Message);
                    }
                    else
                    {
                        MessageHelper.ShowInfo("兑换失败，不允许兑换。");
                    }
                    txtVipCard.Focus();
                }
            }
            catch (Exception ex)
            {
                // Errors outside the submission step reach only the logs; the user sees no
                // message.
                PriroVex.LogRecorder.AddExceptionRec("IntegralExChange", "IntegralExchangeGift", "", "积分兑换过程异常", ex, "");
                Share.Log("积分兑换--积分兑换过程异常：" + ex.Message, false);
            }

        }
        /// <summary>
        /// 检查兑换数量并重新计算积分
        /// </summary>
        private void Exchange()
        {
            // Normalises the quantity cells after an edit: blank becomes "0", and a negative value
            // or one VarToFloat cannot convert shows a message and is reset to "0". The first such
            // cell ends the scan before SumItemListAmt runs; otherwise the totals are recomputed.
            int i = 0;
            foreach (DataGridViewRow dr in dvgGiftByIntegralExchange.Rows)
            {
                if (dr.Cells["ItemQty"].Value != null)
                {
                    if (dr.Cells["ItemQty"].Value.ToString().Trim() == "")  //ToString()貌似非空才可以用
                    {
                        dr.Cells["ItemQty"].Value = "0";
                    }
                    else
                    {
                        try
                        {
                            if (Quanerel.Core.BaseUtil.VarToFloat(dr.Cells["ItemQty"].Value.ToString()) < 0)
                            {
                                MessageHelper.ShowInfo("积分兑换不能输入负数数量，如果需要退货去后台操作。");

                                dr.Cells["ItemQty"].Value = "0";  //ToString()貌似非空才可以用
                                return;
                            }

                        }
                        catch (Exception ex)
                        {
                            MessageHelper.ShowInfo("兑换数量必须输入数字。");
                            dr.Cells["ItemQty"].Value = "0";
                            return;
                        }

                    }
                }
                if (Quanerel.Core.BaseUtil.VarToFloat(dr.Cells["ItemQty"].Value) > 0)
                {
                    i++;
                }
            }
            SumItemListAmt();
        }

        /// <summary>
        /// 改变商品数量
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dvgGiftByIntegralExchange_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Runs Exchange on every cell value change; SumItemListAmt detaches this handler
            // around its own EndEdit.
            Exchange();
        }

        /// <summary>
        /// 选择兑换礼品
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SelectGift_eleClick(object sender, EventArgs e)
        {
            ShowSelectItem();
        }

        /// <summary>
        /// 在dvgGiftByIntegralExchange的勾选列中，有单击行为
        /// </summary>
        private void dvgGiftByIntegralExchange_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Handles only the Check_Select column. The read-only checkbox is flipped in code,
            // RefreshEdit redraws it, and the totals are recomputed so unchecked rows drop out. A
            // null value converts to false, so the first click checks the row.
            if (e.RowIndex >= 0 && dvgGiftByIntegralExchange.Columns[e.ColumnIndex].Name == "Check_Select")
            {
                int r = e.RowIndex;
                int c = e.ColumnIndex;

                bool isSelected = false;

                isSelected = Convert.ToBoolean(dvgGiftByIntegralExchange.Rows[r].Cells[c].Value);

                dvgGiftByIntegralExchange.Rows[r].Cells[c].Value = !isSelected;
                dvgGiftByIntegralExchange.RefreshEdit();
                SumItemListAmt();
            }
        }
        /// <summary>
        /// 单击删除和+-按钮，
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dvgGiftByIntegralExchange_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Dispatches on the clicked column's name: delete removes the selected row, plus adds
            // one and minus subtracts one. Check_Select returns early because CellClick already
            // toggles it.
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
            {
                string colName = dvgGiftByIntegralExchange.Columns[e.ColumnIndex].Name;
                if (colName == "Check_Select")
                {
                    return;
                }
                if (colName == "DeleteButton")
                {
                    DeleteItem();
                }
                if (colName == "AddNum")
                {
                    // The cell left of AddNum is ItemQty in the designer's column order, so this
                    // adds one to the current quantity: 2 becomes 3.
                    dvgGiftByIntegralExchange.Rows[e.RowIndex].Cells[("ItemQty")].Value = Quanerel.Core.BaseUtil.VarToFloat(dvgGiftByIntegralExchange.Rows[e.RowIndex].Cells[(e.ColumnIndex - 1)].Value) + 1;
                    SumItemListAmt();
                }
                if (colName == "ReduceNum")
                {
                    // No lower bound is applied here, and unlike AddNum this branch does not call
                    // SumItemListAmt itself.
                    dvgGiftByIntegralExchange.Rows[e.RowIndex].Cells[("ItemQty")].Value = Quanerel.Core.BaseUtil.VarToFloat(dvgGiftByIntegralExchange.Rows[e.RowIndex].Cells["ItemQty"].Value) + -1;
                }

            }
        }

        /// <summary>
        /// Maps F3 to reading a card, F2 to the gift dialog, F1 to redemption, and Ctrl+W to face
        /// recognition while its button is visible; returns true only when a key was used.
        /// </summary>
        public bool RegisterHotKey(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.F3:
                    this.ReadCard();
                    return true;
                case Keys.F2:
                    this.ShowSelectItem();
                    return true;
                case Keys.F1:
                    this.IntegralExchangeGift();
                    return true;
                case Keys.W:
                    if (e.Modifiers == Keys.Control)
                    {
                        if (this.btnFace.Visible)
                        {
                            btnFace_eleClick(null, null);
                            return true;
                        }
                        else
                            return false;
                    }
                    else
                        return false;
                default:
                    return false;
            }
        }

        public void FirstToDo()
        {
            this.txtVipCard.Focus();
        }

        /// <summary>
        /// Reads a card only while the card box is empty, so a typed number is not replaced.
        /// </summary>
        public void AutoToDo()
        {
            if (this.txtVipCard.Text != "")
            {
                return;
            }
            this.ReadCard();
        }

        /// <summary>
        /// Configures the host's shared buttons: choose is hidden in Retail_OpenYs mode, where
        /// ShowSelectItem does nothing, and confirm is labelled for redemption.
        /// </summary>
        public void HoldButton(BravoVo.UserControls.Btn.BtnTwo btnChoose,
                               BravoVo.UserControls.Btn.BtnTwo btnConfirm,
                               BravoVo.UserControls.Btn.BtnTwo btnCancel)
        {
            if (User.Retail_OpenYs)
            {
                btnChoose.Visible = false;
            }
            else
            {
                btnChoose.Visible = true;
            }
            btnChoose.BtnText = "选择礼品(F2)";
            btnConfirm.Visible = true;
            btnConfirm.BtnText = "兑换(F1)";
            btnCancel.Visible = true;
            btnConfirm.BackgroundImage = Properties.Resources.btn_blue;
            btnChoose.BackColor = System.Drawing.Color.FromArgb(65, 200, 12);
        }

        public void ChooseToDo()
        {
            this.ShowSelectItem();
        }

        public void ConfirmToDo()
        {
            this.IntegralExchangeGift();
        }

        /// <summary>
        /// Detaches the Leave handler so moving away from this screen does not trigger a card
        /// lookup.
        /// </summary>
        public void LeaveToDo()
        {
            this.txtVipCard.Leave -= new EventHandler(txtVipCard_Leave);
        }

        private void dvgGiftByIntegralExchange_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            Exchange();
        }
        /// <summary>
        /// Clearing CurrentCell first makes the next assignment enter the first row's quantity cell
        /// afresh even if it was already current; with EditOnEnter set in the designer, it opens
        /// for typing. An empty grid throws here and is ignored.
        /// </summary>
        private void OnFocus()
        {
            try
            {
                dvgGiftByIntegralExchange.CurrentCell = null;
                dvgGiftByIntegralExchange.CurrentCell = dvgGiftByIntegralExchange.Rows[0].Cells["ItemQty"];
            }
            catch
            {

            }
        }

        /// <summary>
        /// Keypad clear empties the card box, whose TextChanged handler clears VipId but keeps
        /// oldVipId.
        /// </summary>
        private void fullBoardNum1_eleClearClick(object sender, EventArgs e)
        {
            this.txtVipCard.Text = "";
        }

        private void fullBoardNum1_elecloseClick(object sender, EventArgs e)
        {
            this.fullBoardNum1.Visible = false;
        }

        /// <summary>
        /// Keypad Enter mirrors Enter in the card box, with an explicit message for an empty box.
        /// </summary>
        private void fullBoardNum1_eleenterClick(object sender, EventArgs e)
        {

            if (string.IsNullOrEmpty(txtVipCard.Text))
            {
                MessageHelper.ShowInfo("请输入会员卡或读卡");
                return;
            }
            if (!Validate())
            {
                txtVipCard.FocusAndSelectAll();
                ClearData();
                return;
            }
            OnFocus();
        }

        #region 人脸识别
        /// <summary>
        /// Gets a person id from face recognition and finds the member by it. It puts the member id
        /// into the card box and sends an Enter keystroke, so txtVipCard_KeyDown runs the usual
        /// lookup. Focus is set first because SendKeys delivers to the focused control. Nothing
        /// happens when no person or member is found.
        /// </summary>
        private void btnFace_eleClick(object sender, EventArgs e)
        {
            string personID = FaceFactory.GetPersonId(null);

            if (!String.IsNullOrEmpty(personID))
            {
                JalnoVo.Vip model_Vip = VipForm.VipHelper.GetVipByMobileOrId(personID,"", VelleVel.VipQueryEnum.PersonId);
                if (model_Vip != null)
                {
                    txtVipCard.FocusAndSelectAll();
                    txtVipCard.Text = model_Vip.Id;
                    System.Windows.Forms.SendKeys.Send("{ENTER}");
                }
            }
        }
        #endregion

        /// <summary>
        /// Selects the first row whose barcode ends with the filter text and moves the current cell
        /// to its quantity: filter 5678 matches 12345678. An empty filter matches every row and
        /// selects the first; no match leaves the selection cleared.
        /// </summary>
        private void btn_search_Click(object sender, EventArgs e)
        {
            dvgGiftByIntegralExchange.ClearSelection();
            string barcode = this.txtFilter.Text.Trim();
            int rowIndex = 0;

            rowIndex = this.dvgGiftByIntegralExchange.Rows.Cast<DataGridViewRow>().Where(r => Quanerel.Core.BaseUtil.VarToStr(r.Cells["Barcode"].Value).EndsWith(barcode)).Select(r => r.Index).DefaultIfEmpty(-1).First();

            if (rowIndex < 0)
            {
                return;
            }

            dvgGiftByIntegralExchange.Rows[rowIndex].Selected = true;
            dvgGiftByIntegralExchange.CurrentCell = dvgGiftByIntegralExchange.Rows[rowIndex].Cells["ItemQty"];
            dvgGiftByIntegralExchange.CurrentRow.Selected = true;
        }

        /// <summary>
        /// EndEdit commits any pending cell edit before every row's checkbox takes the header
        /// state; focus then moves to the first quantity and the totals are recomputed.
        /// </summary>
        private void cbHeader_OnCheckBoxClicked(bool state)
        {
            dvgGiftByIntegralExchange.EndEdit();
            dvgGiftByIntegralExchange.Rows.OfType<DataGridViewRow>().ToList().ForEach(t => { t.Cells["Check_Select"].Value = state; });
            OnFocus();
            SumItemListAmt();
        }

        /// <summary>
        ///F2查询
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="keyData"></param>
        /// <returns></returns>
        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData)
        {
            // Key-down and system key-down messages for F2 run the barcode search; the key still
            // goes to the base handling, whose result is returned unchanged.
            const int WM_KEYDOWN = 0x100;
            const int WM_SYSKEYDOWN = 0x104;
            if ((msg.Msg == WM_KEYDOWN) || (msg.Msg == WM_SYSKEYDOWN))
            {
                if (keyData == System.Windows.Forms.Keys.F2)
                {
                    btn_search_Click(null, null);

                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }




        /// <summary>
        /// Column header cell that draws a checkbox and raises OnCheckBoxClicked with its toggled
        /// state. Paint records where the glyph and the cell are, and OnMouseClick uses those
        /// positions to hit-test a click.
        /// </summary>
        private class DatagridViewCheckBoxHeaderCell : DataGridViewColumnHeaderCell
        {
            Point checkBoxLocation;
            Size checkBoxSize;
            bool _checked = false;
            Point _cellLocation = new Point();
            System.Windows.Forms.VisualStyles.CheckBoxState _cbState =
                        System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal;
            public DatagridViewCheckBoxHeaderCell() : base()
            {
            }


            protected override void Paint(System.Drawing.Graphics graphics,
                System.Drawing.Rectangle clipBounds,
                System.Drawing.Rectangle cellBounds,
                int rowIndex,
                DataGridViewElementStates dataGridViewElementState,
                object value,
                object formattedValue,
                string errorText,
                DataGridViewCellStyle cellStyle,
                DataGridViewAdvancedBorderStyle advancedBorderStyle,
                DataGridViewPaintParts paintParts)
            {
                base.Paint(graphics, clipBounds, cellBounds, rowIndex,
                    dataGridViewElementState, value,
                    formattedValue, errorText, cellStyle,
                    advancedBorderStyle, paintParts);
                Point p = new Point();
                // The glyph is centred in the cell: for a 50×30 cell at (100,0) and a 13×13 glyph
                // it lands at (119,9).
                Size s = CheckBoxRenderer.GetGlyphSize(graphics,
                    System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal);
                p.X = cellBounds.Location.X + (cellBounds.Width / 2) - (s.Width / 2);
                p.Y = cellBounds.Location.Y + (cellBounds.Height / 2) - (s.Height / 2);
                _cellLocation = cellBounds.Location;
                checkBoxLocation = p;
                // The hit area is a fixed 80×40 running right and down from the glyph's top-left
                // corner, larger than the drawn glyph.
                s.Width = 80;
                s.Height = 40;
                checkBoxSize = s;
                if (_checked)
                    _cbState = System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal;
                else
                    _cbState = System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal;
                //绘表头Checkbox勾选框点
                CheckBoxRenderer.DrawCheckBox
                (graphics, checkBoxLocation, _cbState);
            }
            protected override void OnMouseClick(DataGridViewCellMouseEventArgs e)
            {
                // Mouse coordinates arrive relative to the cell, so adding the cell location
                // stored by Paint puts them in the same grid coordinates as the checkbox position.
                Point p = new Point(e.X + _cellLocation.X, e.Y + _cellLocation.Y);
                if (p.X >= checkBoxLocation.X && p.X <= checkBoxLocation.X +
                    checkBoxSize.Width
                && p.Y >= checkBoxLocation.Y && p.Y <= checkBoxLocation.Y +
                    checkBoxSize.Height)
                {
                    // The state flips on every hit, but the event and the redraw happen only when
                    // a handler is attached.
                    _checked = !_checked;
                    if (OnCheckBoxClicked != null)
                    {
                        OnCheckBoxClicked(_checked);
                        this.DataGridView.InvalidateCell(this);
                    }
                }
                base.OnMouseClick(e);
            }
            public event CheckBoxClickedHandler OnCheckBoxClicked;
        }
        /// <summary>
        /// Event argument type carrying a checked flag, fixed at construction and readable through
        /// Checked.
        /// </summary>
        public class DataGridViewCheckBoxHeaderCellEventArgs : EventArgs
        {
            bool _bChecked;
            public DataGridViewCheckBoxHeaderCellEventArgs(bool bChecked)
            {
                _bChecked = bChecked;
            }
            public bool Checked
            {
                get
                {
                    return _bChecked;
                }
            }
        }
    }
}
