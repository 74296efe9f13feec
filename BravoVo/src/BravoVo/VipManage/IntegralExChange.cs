/*
 * Runs the member points-for-gifts exchange screen. A member is found by a typed card number, an
 * IC card read, the hidden reader box or a face lookup, and Validate checks the card and loads the
 * gifts that can be exchanged into the grid. VipId follows whichever input box is in use, while
 * oldVipId keeps the last non-empty value; Validate, ShowSelectItem and IntegralExchangeGift all
 * look members up by oldVipId. Every quantity change ends in SumItemListAmt, which rewrites each
 * row subtotal and the total and remaining-points labels. With User.Retail_OpenYs set, a check-box
 * column is added, only checked rows count and are sent, gift picking and stock checks are
 * skipped, and the barcode search panel is shown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Linq;
using Quanerel.Core;
using PriroVex;
using CybeLix;
using DorraVik;
using VelleVel;
using JalnoVo;
using BravoVo.App_Code;
using BravoVo.MenuSetting;
using VELTELIX.print;
using PelroTor;

namespace BravoVo.VipManage
{
    public partial class IntegralExChange : UserControl, IVipManageRegisterHotKey, IVipManageChildControlFirstToDo, IVipManageChildControlChooseToDo, IVipManageChildControlConfirmToDo, IVipManageChildControlLeaveToDo
        , IVipManageChildControlAutoToDo
    {
        #region 声明变量
        /// <summary>
        /// Set true only by ReadCard. Validate uses it to let a card with CardFlag "2" through when
        /// the must-swipe setting is on, and every typed, keypad or reader-box path resets it to
        /// false first.
        /// </summary>
        bool IsICCard = false;//是否读卡
        private bool IsTouch { get; set; }
        /// <summary>
        /// Member loaded by the last Validate, or null after a lookup that found nothing. ClearData
        /// leaves it in place, so its Id and Integral outlive the cleared labels until the next
        /// lookup.
        /// </summary>
        Vip vip = new Vip();
        VipBLL vipBll = new VipBLL();
        VipCls vipCls = new VipCls();
        private string vipClsId = "";
        /// <summary>
        /// Class of the validated member. Validate sets it, and it is passed to the gift query and
        /// to the QueryItem dialog.
        /// </summary>
        public string VipClsId
        {
            get
            {
                return this.vipClsId;
            }
            set
            {
                this.vipClsId = value;
            }
        }
        /// <summary>
        /// Gift lines of the request being built. IntegralExchangeGift replaces it with a new list
        /// on each call, after its first checks pass.
        /// </summary>
        List<IntegralExchangeEntryEntity> listIntegralExchangeEntry;
        private double integral = 0;
        /// <summary>
        /// Available points of the validated member. IntegralExchangeGift rejects an exchange whose
        /// label total is above this value.
        /// </summary>
        public double Integral
        {
            get
            {
                return this.integral;
            }
            set
            {
                this.integral = value;
            }
        }
        /// <summary>
        /// 会员卡号
        /// </summary>
        public string VipId = "";
        /// <summary>
        /// Last non-empty member number from either input box. The TextChanged handlers never empty
        /// it, so it survives the reader box being cleared, and Validate overwrites it with vip.Id
        /// in reader mode.
        /// </summary>
        public string oldVipId = "";
        /// <summary>
        /// Negative-stock setting of the item being checked, fetched again per item in
        /// IntegralExchangeGift. "0" skips the per-item stock check, "2" puts shortages on the
        /// blocking list, and other values put them on the list the user may confirm past.
        /// </summary>
        protected string System_Stock_NegativeAlert = "";
        /// <summary>
        /// Read once when the control is built. "1" selects reader mode, where the card box is
        /// read-only and input arrives through txtTemp; "0" selects typed entry.
        /// </summary>
        private string Retail_Vip_ReaderCardFlag = BufferList.GetSysSettingById("Vip_IntegralExchangeReadCard").Value;
        /// <summary>
        /// In reader mode it pulls focus back to txtTemp every 200 ms. It is stopped once a member
        /// loads or a card is read, and started again after a successful exchange.
        /// </summary>
        private System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        /// <summary>
        /// Copy of the gift rows built by ReturnTab, with the same columns as the bound table.
        /// </summary>
        DataTable dvgGiftData;

        #endregion
        public IntegralExChange()
        {
            InitializeComponent();
            //积分兑换KEY框设置输入框边框样式
            BravoVo.UserControls.VipManage.TextBoxBorderStyle textBox = new BravoVo.UserControls.VipManage.TextBoxBorderStyle() { Color = Color.FromArgb(197, 197, 197), Style = ButtonBorderStyle.Solid, Width = 1 };
            this.txtVipCard.FlowerBorderStyle = textBox;
            // Hidden by default. The OpenYs branch below shows it again, because only that mode
            // uses the barcode search.
            this.panel1.Visible = false;
            // The face button appears only when the POS has face recognition enabled; Load hides
            // it again in OpenYs mode.
            this.btnFace.Visible = BufferList.PosEnableFaceRecognition;
            this.Load += new EventHandler(IntegralExChange_Load);
            this.txtVipCard.KeyDown += new KeyEventHandler(txtVipCard_KeyDown);
            this.txtVipCard.Leave += new EventHandler(txtVipCard_Leave);
            this.txtVipCard.TextChanged += new EventHandler(txtVipCard_TextChanged);
            this.btn_ReadCard.eleClick += new EventHandler(btn_ReadCard_eleClick);
            // The on-screen keypad starts hidden, and Load shows it in touch mode.
            this.fullBoardNum1.Visible = false;
            this.fullBoardNum1.eleClearClick += new EventHandler(fullBoardNum1_eleClearClick);
            this.fullBoardNum1.elecloseClick += new EventHandler(fullBoardNum1_elecloseClick);
            this.fullBoardNum1.eleenterClick += new EventHandler(fullBoardNum1_eleenterClick);
            // OpenYs mode inserts a selection column at index 0, ahead of the designer columns, so
            // column lookups elsewhere go by name. ItemQty and AddNum stay next to each other,
            // which the AddNum click depends on.
            if (User.Retail_OpenYs)
            {
                DataGridViewCheckBoxColumn dcc = new DataGridViewCheckBoxColumn();
                DatagridViewCheckBoxHeaderCell cch = new DatagridViewCheckBoxHeaderCell();
                dcc.HeaderCell = cch;
                dcc.Name = "Check_Select";
                dcc.HeaderText = "";
                dvgGiftByIntegralExchange.Columns.Insert(0, dcc);

                // Read-only so the grid does not toggle the box by itself.
                // dvgGiftByIntegralExchange_CellClick flips the value and recalculates instead.
                dcc.ReadOnly = true;
                cch.OnCheckBoxClicked += new CheckBoxClickedHandler(cbHeader_OnCheckBoxClicked);
                this.panel1.Visible = true;

            }
            // Hooked last, after all columns exist. SumItemListAmt unhooks and rehooks this same
            // handler around EndEdit.
            dvgGiftByIntegralExchange.CellValueChanged += new DataGridViewCellEventHandler(dvgGiftByIntegralExchange_CellValueChanged);
        }

        private void IntegralExChange_Load(object sender, EventArgs e)
        {
            // Reader mode blocks typed entry and attaches both txtTemp handlers here, so those
            // handlers exist only in this mode.
            if (Retail_Vip_ReaderCardFlag == "1")
            {
                this.txtVipCard.ReadOnly = true;
                this.txtTemp.TextChanged += new EventHandler(txtTemp_TextChanged);
                this.txtTemp.KeyDown += new KeyEventHandler(txtTemp_KeyDown);
                timer.Interval = 200;
                // Keeps pulling focus back to txtTemp, so keyboard input lands there even after
                // the user clicks elsewhere.
                timer.Tick += (o2, args2) =>
                {
                    txtTemp.Focus();
                };
                timer.Start();
            }
            else
            {
                this.txtVipCard.ReadOnly = false;
                // Typed mode makes txtTemp read-only, so it cannot set the member number.
                this.txtTemp.ReadOnly = true;


                this.txtVipCard.textBox.Focus();
            }

            // Columns come from the designer with DataPropertyName bindings, so extra table
            // columns such as SheetId, UnitId and UnitFactor stay hidden.
            dvgGiftByIntegralExchange.AutoGenerateColumns = false;
            //是否开启触屏模式
            IsTouch = BufferList.GetSysSettingById("Pos_ISEnabledTouch").Value == "0";
            if (IsTouch && Retail_Vip_ReaderCardFlag != "1")
            {
                this.fullBoardNum1.Visible = true;
                this.txtVipCard.Enter += (s, ee) =>
                {
                    this.fullBoardNum1.Visible = true;
                };
            }

            // In OpenYs mode rows cannot be deleted or have their barcode edited, the unit column
            // is relabelled, and face lookup is turned off.
            if (User.Retail_OpenYs)
            {
                this.dvgGiftByIntegralExchange.Columns["DeleteButton"].Visible = false;
                this.dvgGiftByIntegralExchange.Columns["Barcode"].ReadOnly = true;
                this.dvgGiftByIntegralExchange.Columns["UnitId"].HeaderText = "类型";
                this.btnFace.Visible = false;
            }

        }
        #region 事件方法
        private void txtTemp_TextChanged(object sender, EventArgs e)
        {

            // Each change in reader mode starts its own one-shot 900 ms timer that empties
            // txtTemp. The first timer fires 900 ms after the first character, so a scan and its
            // Enter must arrive inside that window. The emptying raises this handler once more,
            // which sets VipId to empty while oldVipId keeps the scanned number.
            if (Retail_Vip_ReaderCardFlag == "1")
            {
                System.Windows.Forms.Timer timer = new Timer();
                timer.Interval = 900;
                timer.Tick += (o2, args2) =>
                {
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
        /// Typed-mode twin of txtTemp_TextChanged. When Validate writes vip.Id into the box, this
        /// handler also runs and replaces both VipId and oldVipId with that id.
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
        /// 删除Grid当前的数据行
        /// </summary>
        public void DeleteItem()
        {
            // The index of the first selected grid row is used as the position in the bound
            // DataTable, so grid and table row order must match. With nothing selected, nothing
            // happens.
            if (this.dvgGiftByIntegralExchange.SelectedRows.Count > 0)
            {
                int selectRow = this.dvgGiftByIntegralExchange.SelectedRows[0].Index;
                DataTable dt = new DataTable();
                dt = (DataTable)this.dvgGiftByIntegralExchange.DataSource;
                dt.Rows.RemoveAt(selectRow);
                // Rebinding the same table and then recalculating refreshes the totals after the
                // removal.
                dvgGiftByIntegralExchange.DataSource = dt;
                SumItemListAmt();
            }
        }
        /// <summary>
        /// 汇总所有商品的积分小计加入赠品列表
        /// </summary>
        private void SumItemListAmt()
        {
            // Any exception in here is swallowed and leaves the labels showing their previous
            // values.
            try
            {
                double all_sumIntegral = 0;
                // EndEdit commits a pending quantity edit, which would raise CellValueChanged and
                // run Exchange, and Exchange calls this method. Unhooking first keeps the commit
                // from re-entering.
                this.dvgGiftByIntegralExchange.CellValueChanged -= new DataGridViewCellEventHandler(dvgGiftByIntegralExchange_CellValueChanged);
                this.dvgGiftByIntegralExchange.EndEdit();
                this.dvgGiftByIntegralExchange.CellValueChanged += new DataGridViewCellEventHandler(dvgGiftByIntegralExchange_CellValueChanged);
                List<DataGridViewRow> selectRow = new List<DataGridViewRow>();
                // In OpenYs mode only checked rows count toward the totals; otherwise every row
                // counts.
                if (User.Retail_OpenYs)
                {
                    selectRow = dvgGiftByIntegralExchange.Rows.OfType<DataGridViewRow>().ToList().FindAll(t => BaseUtil.VarToBool(t.Cells["Check_Select"].Value));
                }
                else
                {
                    selectRow = dvgGiftByIntegralExchange.Rows.Cast<DataGridViewRow>().ToList();
                }
                foreach (var row in selectRow)
                {
                    // Skips rows with index -1, which the grid uses for shared rows.
                    if (row.Index != -1)
                    {
                        var itemQty = row.Cells["ItemQty"].Value == null ? 0 : row.Cells["ItemQty"].Value.VarToFloat();
                        var IntegralSum = row.Cells["TotalIntegral"].Value == null ? 0 : row.Cells["TotalIntegral"].Value.VarToFloat();
                        // The row subtotal is quantity times per-unit points, rounded to two
                        // places through an "f2" string. For example, 3 × 12.5 gives 37.50.
                        var all_sumIntegral2 = (itemQty * IntegralSum).ToString("f2").VarToFloat();
                        // Written only when it changes: Mono's grid raises CellValueChanged for every new value
                        // object, .NET's only for a changed value, and that handler comes back here.
                        if (!Equals(row.Cells["sumIntegral"].Value, all_sumIntegral2)) row.Cells["sumIntegral"].Value = all_sumIntegral2;
                        all_sumIntegral = all_sumIntegral + all_sumIntegral2;
                    }
                }

                // Remaining points come from the loaded member, not from Integral. With 100 points
                // and a 37.50 total, the labels read 62.50 remaining and 37.50 used.
                lblRemainIntegral.Text = (vip.Integral - all_sumIntegral).ToString("f2");
                lblIntegralSum.Text = all_sumIntegral.ToString("f2");
            }
            catch (Exception)
            {
            }

        }

        private void txtVipCard_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter with text treats the number as a manual entry and validates it. On failure the
            // text is reselected and the screen cleared; on success the cursor moves to the first
            // quantity.
            if (e.KeyCode == Keys.Return)
            {
                if (!this.txtVipCard.Text.Trim().Equals(""))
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
            // This runs on every key, so any key pressed in an empty box also clears the member
            // details and the grid.
            if (string.IsNullOrWhiteSpace(this.txtVipCard.Text))
            {
                ClearData();
            }
        }

        private void txtTemp_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // VipId is the current reader-box text, so an Enter that arrives after the 900 ms
                // clear finds it empty and does nothing.
                if (!string.IsNullOrEmpty(VipId))
                {
                    IsICCard = false;
                    if (!Validate(false))
                    {
                        ClearData();
                        return;
                    }
                    // Focus-stealing stops once a member is loaded, so the user can edit
                    // quantities in the grid.
                    timer.Stop();
                    OnFocus();


                }
            }

            // Only in typed mode, where txtTemp is read-only, does an empty card box clear the
            // screen from here.
            if (string.IsNullOrWhiteSpace(txtVipCard.Text) && Retail_Vip_ReaderCardFlag == "0")
            {
                ClearData();
            }
        }

        private void txtVipCard_Leave(object sender, EventArgs e)
        {

            if (!string.IsNullOrWhiteSpace(txtVipCard.Text))
            {
                // Skips the lookup when the loaded member already matches the box, so tabbing away
                // after Enter does not query again or rebind the grid.
                if (vip == null || vip.Id != txtVipCard.Text)
                {
                    IsICCard = false;
                    if (!Validate())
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
            // Leaving the box hides the touch keypad whether or not a lookup ran.
            fullBoardNum1.Visible = false;
        }
        /// <summary>
        /// 验证手机卡是否可使用积分兑换
        /// </summary>
        /// <param name="byVipId"></param>
        /// <returns></returns>
        private bool Validate(bool byVipId = false)
        {
            // Works only online. Offline it shows a message and fails without touching the screen.
            if (MainMenuForm.isInternet)
            {
                #region 会员信息校验

                // Looks up oldVipId rather than the box text, so the last non-empty number is used
                // even after the reader box has been emptied.
                if (string.IsNullOrEmpty(oldVipId))
                {
                    MessageHelper.ShowInfo("请输入会员卡或读卡。");
                    if (Retail_Vip_ReaderCardFlag == "0")
                    {
                        txtVipCard.FocusAndSelectAll();
                    }
                    return false;
                }
                bool isOk = true;
                try
                {
                    // byVipId restricts the lookup to member ids, as ReadCard asks; otherwise
                    // VipQueryEnum.All is used. InputCode keeps the raw text that was typed or
                    // read.
                    this.vip = VipForm.VipHelper.GetVipByMobileOrId(oldVipId, "", byVipId ? VipQueryEnum.ByVipId : VipQueryEnum.All);
                    if (this.vip != null)
                    {
                        this.vip.InputCode = VipId;
                    }
                }
                catch (ExceptionInfo einfo)
                {
                    // Only ExceptionInfo is caught, and its text is shown only when flagged and
                    // non-empty. Any other exception from the lookup passes to the caller.
                    if (einfo.IsShow&&!string.IsNullOrEmpty(einfo.Info))
                    {
                        MessageHelper.ShowInfo(einfo.Info);
                    }
                    return false;
                }

                if (!isOk)
                {
                    return false;
                }

                if (vip == null || string.IsNullOrEmpty(vip.Id))
                {
                    MessageHelper.ShowInfo("此会员卡不存在。");
                    return false;
                }


                // Outside OpenYs mode the card must be granted to this branch for its class, pass
                // the IC-card rule, have status "2" and not be past its end date. OpenYs mode
                // checks status alone.
                if (!User.Retail_OpenYs)
                {
                    if (!new DorraVik.VipClsBranchGrantBLL().IsExistsVipClsBranchGrant(vip.VipClsId, User.posBranchId))
                    {
                        MessageHelper.ShowInfo("此会员卡不能在本机构使用。");
                        return false;
                    }
                    // A card with CardFlag "2" must arrive through ReadCard (IsICCard true),
                    // unless VipUseICCardMustSwingCard is "0".
                    if (!IsICCard && vip.CardFlag == "2" && BufferList.GetSysSettingById("VipUseICCardMustSwingCard").Value != "0")
                    {
                        MessageHelper.ShowInfo("此卡类型为IC卡，不能手工输入卡号，请读卡。");
                        return false;
                    }
                    // Status "2" is the only one that passes. "0" and "1", "3", "4", "5" and any
                    // other value each fail with a message of their own.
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
                    // Expiry is checked only when Vip_VipCard_ValidDate is not "0" and the end
                    // date text is neither empty nor "1990-1-1 0:00:00". The code treats those two
                    // values as no end date.
                    bool isCheck = BufferList.GetSysSettingById("Vip_VipCard_ValidDate").Value == "0" ? false : true;//是否校检会员卡有效期
                    if ((vip.EndDate.VarToStr() != "1990-1-1 0:00:00" && vip.EndDate.VarToStr()!="")&& isCheck)
                    {
                        // Both sides are cut to whole days, so a card stays valid through its end
                        // date and fails from the next day.
                        if (DateTime.Parse(DateTime.Parse(vip.EndDate).ToShortDateString()) < DateTime.Parse(DateTime.Now.ToShortDateString()))
                        {
                            MessageHelper.ShowInfo("此会员卡已过期，不能兑换礼品。");
                            return false;
                        }
                    }
                }
                else
                {
                    if (vip.Status != "2")
                    {
                        MessageHelper.ShowInfo(string.Format("此会员卡{0}，不能兑换礼品。", vip.StatusName));
                        return false;
                    }
                }
                #endregion
                // Typed mode writes the member's id into the box, which through TextChanged also
                // updates VipId and oldVipId. Reader mode sets oldVipId directly, because its
                // timer empties txtTemp.
                if (Retail_Vip_ReaderCardFlag == "0")
                {
                    txtVipCard.Text = vip.Id;
                }
                else
                {
                    oldVipId = vip.Id;
                }
                VipClsId = vip.VipClsId;
                Integral = vip.Integral;


                lblCardId.Text = vip.Id;
                lblCardName.Text = vip.VipName;
                lblVipClsId.Text = vip.VipClsName;
                lblIntegral.Text = vip.Integral.ToString("f2");
                if (!string.IsNullOrEmpty(vip.Birthday))
                {
                    lblBirth.Text = BaseUtil.VarToDate(vip.Birthday).ToString("yyyy-MM-dd");
                }
                // When Retail_Vip_BrowseVip_CurrentBranch is "0", the full number is shown.
                // Otherwise a number of at least 11 characters shows seven asterisks followed by
                // characters 8 to 11, and a shorter one leaves the label unchanged.
                if (BufferList.GetSysSettingById("Retail_Vip_BrowseVip_CurrentBranch").Value == "0")
                {
                    lblMobile.Text = vip.Mobile.Trim();
                }
                else if (vip.Mobile.Length >= 11)
                {
                    lblMobile.Text = ("*******" + vip.Mobile.Substring(7, 4));
                }
                DataTable dt = new DataTable();
                VipClient client = new VipClient();
                try
                {
                    // A failing call is swallowed and leaves the empty table, which ends in the
                    // no-gifts message below.
                    dt = client.GetVipIntegralChange(oldVipId, User.posBranchId, VipClsId, Integral, User.loginKey);
                }
                catch (Exception ex)
                {
                }

                List<Item> reserveItems = new List<Item>();
                reserveItems.AddRange(BufferList.reserveItem.ToArray());
                // When only reserve items may be sold and a reserve list exists, rows whose ItemId
                // is not on that list are removed. The loop walks backwards so each removal does
                // not shift rows not yet visited.
                if (dt != null && dt.Rows.Count > 0 && BufferList.OnlySaleReserveItem && reserveItems.Any())
                {
                    for (int i = dt.Rows.Count - 1; i >= 0; i--)
                    {
                        string itemId = BaseUtil.VarToStr(dt.Rows[i]["ItemId"]);
                        if (reserveItems.All(r => r.Id.VarToStr() != itemId))
                        {
                            dt.Rows.RemoveAt(i);
                        }
                    }
                    dt.AcceptChanges();
                }

                if (dt == null || dt.Rows.Count == 0)
                {
                    MessageHelper.ShowInfo("该会员卡没有可兑换的礼品。");
                    return false;
                }

                // The member counts as loaded only once the grid is bound; SumItemListAmt then
                // fills the totals from the quantities just bound.
                this.dvgGiftByIntegralExchange.DataSource = ReturnTab(dt);
                SumItemListAmt();
                this.dvgGiftByIntegralExchange.Focus();
                return true;
            }
            else
            {
                MessageHelper.ShowInfo("断网状态不可以使用积分兑换");
                return false;
            }

        }

        private DataTable ReturnTab(DataTable dt)
        {

            // Adds the text columns for the three button columns, which the designer binds by
            // DataPropertyName. The input table must not already contain them, or Add throws.
            dt.Columns.Add("DeleteButton");
            dt.Columns.Add("AddNum");
            dt.Columns.Add("ReduceNum");
            foreach (DataRow dw in dt.Rows)
            {
                // Outside OpenYs mode every gift starts at quantity 0; in OpenYs mode the server
                // quantities are kept.
                if (!User.Retail_OpenYs)
                {
                    dw["ItemQty"] = 0;
                }
                dw["DeleteButton"] = "删除";
                dw["AddNum"] = "+";
                dw["ReduceNum"] = "-";
            }
            dvgGiftData = new DataTable();
            // Clone copies only the columns, including the three just added, and the loop then
            // copies each row's values. The input must therefore also have SheetId, ItemId,
            // Barcode, ItemName, ItemQty, UnitId, UnitName, Integral and UnitFactor.
            dvgGiftData = dt.Clone();
            foreach (DataRow dw in dt.Rows)
            {
                DataRow dr1 = dvgGiftData.NewRow();
                dr1["DeleteButton"] = "删除";
                dr1["AddNum"] = "+";
                dr1["ReduceNum"] = "-";
                dr1["SheetId"] = dw["SheetId"];
                dr1["ItemId"] = dw["ItemId"];
                dr1["Barcode"] = dw["Barcode"];
                dr1["ItemName"] = dw["ItemName"];
                dr1["ItemQty"] = BaseUtil.VarToFloat(dw["ItemQty"]);
                dr1["UnitId"] = dw["UnitId"];
                dr1["UnitName"] = dw["UnitName"];
                dr1["Integral"] = dw["Integral"];
                dr1["UnitFactor"] = dw["UnitFactor"];
                dvgGiftData.Rows.Add(dr1);
            }


            // The grid is bound to the original table, not to dvgGiftData.
            return dt;
        }

        private void QueryList()
        {
            if (MainMenuForm.isInternet)
            {
                DataTable dt = new VipClient().GetGiftByIntegralExchange(oldVipId,
                User.posBranchId, BaseUtil.VarToStr(vip.VipClsId),
                BaseUtil.VarToFloat(vip.Integral), "", "", "");
                this.dvgGiftByIntegralExchange.DataSource = dt;

            }
        }
        /// <summary>
        /// 查询礼品
        /// </summary>
        public void ShowSelectItem()
        {
            // Gift picking runs only outside OpenYs mode.
            if (!User.Retail_OpenYs)
            {


                // Loads the member first if none is loaded. A failure empties the box and stops
                // before the dialog opens.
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
                var frm = new QueryItem("EXCHANGE", oldVipId, VipClsId, Integral);
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    foreach (string id in frm.ItemIdList)
                    {
                        // Each returned entry is an item id, optionally followed by '#' and a
                        // barcode. "X#Y" adds item X with barcode Y, and "X" adds item X with an
                        // empty barcode.
                        string[] temp = id.Split(new char[] { '#' });
                        string barcode = temp.Length > 1 ? temp[1] : "";
                        addItem(temp[0], barcode, frm.DtGift);
                    }
                }
            }
        }
        /// <summary>
        /// 用户选择列表中的礼品
        /// </summary>
        /// <param name="itemId"></param>
        /// <param name="barcode"></param>
        /// <param name="dtGift"></param>
        private void addItem(string itemId, string barcode, DataTable dtGift)
        {

            if (dtGift == null || string.IsNullOrEmpty(itemId))
            {
                return;
            }
            // Moves the current cell to the first quantity before the table changes.
            OnFocus();
            DataTable dt = (DataTable)this.dvgGiftByIntegralExchange.DataSource;
            // With no bound table, a new one is built with the columns the grid binds; it has no
            // SheetId column.
            if (dt == null)
            {
                dt = new DataTable();
                dt.Columns.Add("ItemId");
                dt.Columns.Add("Barcode");
                dt.Columns.Add("ItemName");
                dt.Columns.Add("ItemQty");
                dt.Columns.Add("UnitId");
                dt.Columns.Add("UnitName");
                dt.Columns.Add("Integral");
                dt.Columns.Add("DeleteButton");
                dt.Columns.Add("AddNum");
                dt.Columns.Add("ReduceNum");
                dt.Columns.Add("UnitFactor");
            }
            // Rows are matched on both ItemId and Barcode, skipping deleted ones, so the same item
            // with another barcode becomes its own line.
            DataRow row = dt.Rows.Cast<DataRow>().Where(x => x.RowState != DataRowState.Deleted).FirstOrDefault(x => BaseUtil.VarToStr(x["ItemId"]) == itemId && BaseUtil.VarToStr(x["Barcode"]) == barcode);
            //判断列表是否存在记录,如果已经存在,则只是数量+1
            if (row != null)
            {
                row["ItemQty"] = BaseUtil.VarToFloat(row["ItemQty"]) + 1;
                // OnFocus left this quantity cell in edit mode with the old value; Mono's EndEdit below
                // writes an unchanged editor back too, so the editor is refreshed with the new quantity.
                this.dvgGiftByIntegralExchange.RefreshEdit();
            }
            else
            {
                // The picker's table names the id column "Id" and the points column
                // "ActualIntegral", and they are mapped to ItemId and Integral here. An entry not
                // found in that table is ignored.
                DataRow r = dtGift.Rows.Cast<DataRow>().FirstOrDefault(x => BaseUtil.VarToStr(x["Id"]) == itemId && BaseUtil.VarToStr(x["Barcode"]) == barcode);
                if (r == null) return;
                DataRow dr = dt.NewRow();
                dr["DeleteButton"] = "删除";
                dr["AddNum"] = "+";
                dr["ReduceNum"] = "-";
                dr["ItemId"] = r["Id"];
                dr["ItemName"] = r["ItemName"];
                dr["Barcode"] = r["Barcode"];
                dr["ItemQty"] = BaseUtil.VarToFloat(r["ItemQty"].ToString(), 0);
                dr["UnitId"] = r["UnitId"];
                dr["UnitName"] = r["UnitName"];
                dr["Integral"] = r["ActualIntegral"];
                dr["UnitFactor"] = r["UnitFactor"];
                dt.Rows.Add(dr);
            }
            // Drops every row whose quantity text is exactly "0". This includes a new row whose
            // picker quantity was 0, so such a pick adds nothing.
            for (int i = dt.Rows.Count - 1; i >= 0; i--)
            {
                if (dt.Rows[i]["ItemQty"].ToString() == "0")
                {
                    dt.Rows.RemoveAt(i);
                }
            }
            this.dvgGiftByIntegralExchange.DataSource = dt;


            SumItemListAmt();
        }



        /// <summary>
        /// 读IC卡
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_ReadCard_eleClick(object sender, EventArgs e)
        {
            ReadCard();

            // After the read, the cursor goes to the first quantity if the grid has rows.
            OnFocus();
        }

        public void ReadCard()
        {
            // Marking the lookup as an IC read lets cards with CardFlag "2" pass Validate.
            IsICCard = true;
            if (Retail_Vip_ReaderCardFlag == "0")
            {
                txtVipCard.Focus();
            }


            ReturnICCard iCCard = new ReturnICCard();
            // The screen is cleared before reading, so a failed read leaves it empty.
            ClearData();
            try
            {

                iCCard = ICCardService.ReaderCard(true);
                if (iCCard != null)
                {
                    if (!string.IsNullOrEmpty(iCCard.Id))
                    {
                        // The card id goes into whichever box the mode uses. Through TextChanged,
                        // that sets VipId and oldVipId before Validate reads them.
                        if (Retail_Vip_ReaderCardFlag == "0")
                        {
                            txtVipCard.Text = iCCard.Id;
                        }
                        else
                        {
                            txtTemp.Text = iCCard.Id;
                        }

                        Share.Log("积分兑换读IC卡--卡号：" + iCCard.Id + "，卡内余额:" + iCCard.Balance, true);
                        // The result of Validate is not checked: the totals are recalculated and
                        // the focus timer stopped whether or not the member loaded.
                        Validate(true);
                        SumItemListAmt();
                        timer.Stop();

                    }
                }
            }
            catch (Exception ex)
            {
                // With ICCardService.IsAuto set, a failed read returns with no log or message;
                // otherwise it is logged in two places and shown to the user.
                if (ICCardService.IsAuto)
                {
                    return;
                }
                Share.Log("会员信息--读取IC卡信息失败。" + ex.Message);
                LogRecorder.AddExceptionRec("IntegralExChange", "ReadCard", "", "读取IC卡信息失败", ex);
                txtVipCard.Focus();
                MessageHelper.ShowInfo("读取IC卡信息失败：" + ex.Message + "。。");
            }
        }

        /// <summary>
        /// 清空数据
        /// </summary>
        private void ClearData()
        {
            // Empties the member and total labels and unbinds the grid. vip, VipId and oldVipId
            // are left as they are.
            this.lblCardId.Text = "";
            this.lblCardName.Text = "";
            this.lblVipClsId.Text = "";
            this.lblIntegral.Text = "";
            this.lblIntegralSum.Text = "";
            this.lblRemainIntegral.Text = "";
            this.lblBirth.Text = "";
            this.lblMobile.Text = "";

            this.dvgGiftByIntegralExchange.DataSource = null;


        }
        /// <summary>
        /// 积分兑换
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnExchange_eleClick(object sender, EventArgs e)
        {
            IntegralExchangeGift();
        }
        public void IntegralExchangeGift()
        {
            try
            {
                #region 检验
                // Moving the current cell first ends any quantity edit in progress, so the edited
                // value is in the table before the checks.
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

                // If the shown card is not the last entered number, the member is looked up again,
                // which rebinds the grid with fresh gifts.
                if (this.lblCardId.Text != oldVipId.Trim())
                {
                    if (!Validate())
                    {
                        if (Retail_Vip_ReaderCardFlag == "0")
                        {
                            txtVipCard.SelectAll();
                        }
                        ClearData();
                        return;
                    }
                }
                // Compares the shown total, as last set by SumItemListAmt, with the member's
                // available points.
                if (lblIntegralSum.Text.VarToFloat() > Integral)
                {
                    MessageHelper.ShowInfo("当前会员积分不足，不能参与积分兑换活动。");
                    return;
                }
                if (this.dvgGiftByIntegralExchange.Rows.Count == 0)
                {
                    MessageHelper.ShowInfo("请选择兑换的礼品。");
                    return;
                }
                Branch branch = new BranchBLL().Load(User.posBranchId);
                this.listIntegralExchangeEntry = new List<IntegralExchangeEntryEntity>();
                DataTable dt = (DataTable)dvgGiftByIntegralExchange.DataSource;
                // At least one row must have a non-zero quantity.
                var dtRows = dt.Rows.Cast<DataRow>().Where(x => x["ItemQty"].VarToFloat() != 0).FirstOrDefault();
                if (dtRows == null)
                {
                    MessageHelper.ShowInfo("兑换数量不能为0。");
                    return;
                }
                var selectRow = new List<DataGridViewRow>();
                if (User.Retail_OpenYs)
                {

                    selectRow = dvgGiftByIntegralExchange.Rows.OfType<DataGridViewRow>().ToList().FindAll(t => BaseUtil.VarToBool(t.Cells["Check_Select"].Value));
                    if (selectRow == null || selectRow.Count == 0)
                    {
                        MessageHelper.ShowInfo("请选择兑换的商品。");
                        return;
                    }
                    // Every checked row must have a quantity above 0.
                    if(selectRow.FindAll(t => BaseUtil.VarToBool(t.Cells["Check_Select"].Value)&&t.Cells["ItemQty"].Value.VarToFloat()<=0).Count > 0)
                    {
                        MessageHelper.ShowInfo("兑换的商品数量不能为0。");
                        return;
                    }
                }

                #endregion
                // Outside OpenYs mode the stock checks below run before the request is sent. They
                // collect names into a list the user may confirm past and a list that blocks the
                // exchange.
                if (!User.Retail_OpenYs)
                {
                    bool isRefer = false;
                    List<ItemCombineEntry> combineEntryList = new List<ItemCombineEntry>();
                    //批发总仓
                    System.Collections.Generic.List<JalnoVo.BulkItemEntry> bulkList = new List<BulkItemEntry>();
                    List<string> bulkStrorageList = new List<string>();
                    List<string> bulkStrorageList2 = new List<string>();
                    foreach (DataRow dataRow in dt.Rows)
                    {
                        // Builds the quoted, comma-separated id list, for example 'A','B', that
                        // the bulk, combine and fresh-quantity queries take.
                        bulkStrorageList2.Add("'"+BaseUtil.VarToStr(dataRow["ItemId"])+ "'");
                    }
                    var itemIds = string.Join(",", bulkStrorageList2);

                    // Bulk-warehouse mappings are loaded only for branches with property "7" or
                    // "8". Elsewhere the list stays empty and each item is checked against its own
                    // stock.
                    if (branch.Property == "7" || branch.Property == "8")
                    {
                        bulkList = new ItemBLL().GetBulkItemEntryList(itemIds);

                    }


                    #region 组合商品拆分
                    List<StockEntity> itemStockEntityList = new List<StockEntity>();
                    List<string> stockNegativeItemNames = new List<string>();
                    List<string> stockNegativeItemNames2 = new List<string>();
                    var kcClient = new ItemClient();
                    //验证下是否库存负数
                    SheetClient sheetClient = new SheetClient();
                    if (MainMenuForm.isInternet)
                    {
                        //取得组合数据
                        combineEntryList = new SysClient().GetCombineEntryList(itemIds);
                    }
                    foreach (DataRow dataRow in dt.Rows)
                    {
                        string itemNo = BaseUtil.VarToStr(dataRow["ItemId"]);
                        var itemBarCode = BaseUtil.VarToStr(dataRow["barcode"]);
                        var itemName = BaseUtil.VarToStr(dataRow["ItemName"]);
                        var itemQty = BaseUtil.VarToFloat(dataRow["ItemQty"]);
                        var unitId = BaseUtil.VarToStr(dataRow["UnitId"]);
                        var integral = BaseUtil.VarToFloat(dataRow["Integral"]);
                        var unitFactor = BaseUtil.VarToFloat(dataRow["UnitFactor"]);
                        // Zero-quantity rows are skipped entirely: no stock check and no line in
                        // the request.
                        if (itemQty == 0) continue;
                        if (!isRefer)
                        {
                            // Any negative quantity marks the exchange as a return, which is
                            // confirmed at the end.
                            if (itemQty < 0)
                            {
                                isRefer = true;
                            }
                        }
                        if (MainMenuForm.isInternet)
                        {
                            // The negative-stock setting is fetched per item into the shared
                            // field, so each check below uses the current item's value.
                            System_Stock_NegativeAlert = sheetClient.GetStockNegative(itemNo, User.posBranchId, "1");
                        }
                        //检查组合商品是否够拆分库存
                        if (System_Stock_NegativeAlert != "0" && MainMenuForm.isInternet && itemQty > 0)
                        {
                            string bulkStrorageItemNo = itemNo;
                            // Stock is needed in base units: 2 of a unit with factor 6 needs 12.
                            double bulkItemQty = itemQty * unitFactor;
                            #region  优先判断该商品中的成分商品是否在批发仓
                            var entry = bulkList.Find(o => o.ItemId == itemNo);

                            // The first row mapped to a bulk item sums the base-unit quantities of
                            // every row mapped to it and names them all. A later row mapped to the
                            // same bulk item is checked with its own quantity and name.
                            if (entry != null)
                            {
                                bulkStrorageItemNo = entry.BulkItemId;
                                if (!bulkStrorageList.Contains(bulkStrorageItemNo))
                                {
                                    bulkStrorageList.Add(bulkStrorageItemNo);

                                    itemName = "";

                                    bulkItemQty = 0;
                                    int bulkItemCount = 0;


                                    // For example, two rows mapped to the same bulk item with 2 ×
                                    // 6 and 1 × 12 need 24 in total.
                                    foreach (DataRow row in dt.Rows)
                                    {


                                        if (bulkList.Find(x => x.BulkItemId == entry.BulkItemId && x.ItemId == BaseUtil.VarToStr(row["ItemId"])) != null)
                                        {
                                            bulkItemQty += BaseUtil.VarToFloat(row["ItemQty"]) * BaseUtil.VarToFloat(row["UnitFactor"]);
                                            bulkItemCount++;

                                            if (bulkItemCount > 1) itemName += "、";
                                            itemName += "[成分]" + BaseUtil.VarToStr(row["ItemName"]);
                                        }
                                    }
                                }
                            }
                            #endregion

                            string isCombineSplit1 = BufferList.GetSysSettingById("System_Auto_CombineSplit").Value;
                            string isParent = "1";
                            if (isCombineSplit1 == "1")
                            {
                                isParent = "0";
                            }
                            double allBranchStockQty = kcClient.GetBranchStockNum(bulkStrorageItemNo, User.posStorageId, isParent);
                            // A shortage under any setting but "2", or zero stock when the setting
                            // is "1", goes to the list the user may confirm past.
                            if ((allBranchStockQty.VarToFloat() < bulkItemQty.VarToFloat() && System_Stock_NegativeAlert != "2") || (allBranchStockQty.VarToInt() == 0 && System_Stock_NegativeAlert == "1"))
                            {
                                if (!stockNegativeItemNames.Contains(itemName))
                                {
                                    stockNegativeItemNames.Add(itemName);
                                }
                            }
                            else if (allBranchStockQty.VarToFloat() < bulkItemQty.VarToFloat() || (allBranchStockQty.VarToInt() == 0 && System_Stock_NegativeAlert == "2"))
                            {
                                // Reached only with the setting "2", where a shortage or zero
                                // stock blocks the exchange.
                                if (!stockNegativeItemNames2.Contains(itemName))
                                {
                                    stockNegativeItemNames2.Add(itemName);
                                }
                            }

                            // The item's child stock needs are merged by ItemId, adding
                            // quantities. Each child keeps the negative-stock setting of the first
                            // item that produced it.
                            var items = kcClient.GetChildItemStockNum("1", "", bulkStrorageItemNo, bulkItemQty);
                            foreach (var itemStockEntity in items)
                            {
                                var oldItem = itemStockEntityList.Find(f => f.ItemId == itemStockEntity.ItemId);
                                if (oldItem != null)
                                {
                                    oldItem.StockQty = oldItem.StockQty + itemStockEntity.StockQty;
                                }
                                else
                                {
                                    itemStockEntity.StockNegative = System_Stock_NegativeAlert;
                                    itemStockEntityList.Add(itemStockEntity);
                                }

                            }
                        }
                        // Every non-zero row becomes a request line whether or not it passed the
                        // stock check; the two lists decide later whether the exchange goes ahead.
                        IntegralExchangeEntryEntity integralExchangeEntry = new IntegralExchangeEntryEntity();
                        integralExchangeEntry.ItemId = itemNo;
                        integralExchangeEntry.BarCode = itemBarCode;
                        integralExchangeEntry.ItemQty = itemQty;
                        integralExchangeEntry.UnitId = unitId;
                        integralExchangeEntry.ItemTotalIntegral = integral;
                        this.listIntegralExchangeEntry.Add(integralExchangeEntry);
                    }
                    foreach (var item in itemStockEntityList)
                    {
                        // Each merged child need is compared with this branch's stock for that
                        // child. Setting "1" adds a shortage to the confirm list, "2" adds it to
                        // the blocking list, and other values add nothing.
                        var itemStockNum = kcClient.GetChildItemStockNum("0", branch.Id, item.ItemId, 0).Where(w => w.ItemId == item.ItemId).Select(s => s.StockQty).FirstOrDefault();
                        if (item.StockQty > itemStockNum)
                        {
                            if (item.StockNegative == "1")
                            {
                                if (!stockNegativeItemNames.Contains(item.ItemName))
                                {
                                    stockNegativeItemNames.Add(item.ItemName);
                                }
                            }
                            else if (item.StockNegative == "2")
                            {
                                if (!stockNegativeItemNames2.Contains(item.ItemName))
                                {
                                    stockNegativeItemNames2.Add(item.ItemName);
                                }
                            }
                        }
                    }
                    #endregion
                    List<SheetItemDetailEntity> detailList = new List<SheetItemDetailEntity>();

                    // All rows, including zero-quantity ones, go to the fresh-quantity check.
                    foreach (DataRow dataRow in dt.Rows)
                    {
                        string itemNo = BaseUtil.VarToStr(dataRow["ItemId"]);
                        var itemBarCode = BaseUtil.VarToStr(dataRow["barcode"]);
                        var itemName = BaseUtil.VarToStr(dataRow["ItemName"]);
                        var itemQty = BaseUtil.VarToFloat(dataRow["ItemQty"]);
                        var unitId = BaseUtil.VarToStr(dataRow["UnitId"]);
                        var integral = BaseUtil.VarToFloat(dataRow["Integral"]);

                        detailList.Add(new SheetItemDetailEntity()
                        {
                            ItemId = BaseUtil.VarToStr(itemNo),
                            ItemName = BaseUtil.VarToStr(itemName),
                            ActualQty = itemQty
                        });
                    }

                    var checkFreshQtyRequest = new CheckFreshQtyRequest
                    {
                        DetailList = detailList,
                        Ids = itemIds,
                        BranchId = branch.Id,
                        loginKey = User.loginKey
                    };

                    var list = sheetClient.CheckFreshQty(checkFreshQtyRequest);
                    // Each item the server returns is filed by its own negative-stock setting: "1"
                    // goes to the confirm list and "2" to the blocking list.
                    foreach (var detailItem in list)
                    {
                        System_Stock_NegativeAlert = sheetClient.GetStockNegative(detailItem.ItemId, User.posBranchId, "1");
                        if (!stockNegativeItemNames.Contains(detailItem.ItemName) && System_Stock_NegativeAlert == "1")
                        {
                            stockNegativeItemNames.Add(detailItem.ItemName);
                        }
                        else if (!stockNegativeItemNames2.Contains(detailItem.ItemName) && System_Stock_NegativeAlert == "2")
                        {
                            stockNegativeItemNames2.Add(detailItem.ItemName);
                        }
                    }
                    //	检查是否库存不足
                    if (stockNegativeItemNames.Any() || stockNegativeItemNames2.Any())
                    {

                        var confirmNames = string.Join("、", stockNegativeItemNames);
                        var blockedNames = string.Join("、", stockNegativeItemNames2);
                        var tip = "";
                        // Any blocked item stops the exchange with the item names listed, before
                        // the confirm prompt is offered.
                        if (blockedNames.Length > 0)
                        {
                            tip = blockedNames;
                            MessageHelper.ShowInfo("兑换后为负库存，不允许兑换。\n" + tip);
                            txtVipCard.Focus();
                            return;
                        }
                        if (confirmNames.Length > 0)
                        {
                            tip = confirmNames;
                            // Otherwise the user may accept negative stock; answering No cancels
                            // the exchange.
                            if (MessageHelper.ShowOKReturn("兑换后为负库存，确定兑换吗？\n" + tip) == DialogResult.No)
                            {
                                return;
                            }
                        }
                    }
                    // Negative quantities need a separate Yes before the exchange goes ahead as a
                    // gift return.
                    if (isRefer)
                    {
                        if (MessageHelper.ShowYesNo("兑换礼品列表存在兑换数量小于0的礼品,是否确认退礼品？") != DialogResult.Yes)
                        {
                            return;
                        }
                    }
                }
                else
                {
                    // OpenYs mode skips the stock checks. It sends the table rows whose ItemId
                    // matches the Id cell of a checked grid row, including their SheetId.
                    var index = this.dvgGiftByIntegralExchange.Columns["Id"].Index;
                    var listKV = dt.Rows.Cast<DataRow>().Where(a => selectRow.Count(s => s.Cells[index].Value == a["ItemId"]) > 0).ToList();
                    foreach (DataRow dataRow in listKV)
                    {
                        string sheetId = BaseUtil.VarToStr(dataRow["SheetId"]);
                        string itemNo = BaseUtil.VarToStr(dataRow["ItemId"]);
                        var itemBarCode = BaseUtil.VarToStr(dataRow["barcode"]);
                        var itemName = BaseUtil.VarToStr(dataRow["ItemName"]);
                        var itemQty = BaseUtil.VarToFloat(dataRow["ItemQty"]);
                        var unitId = BaseUtil.VarToStr(dataRow["UnitId"]);
                        var integral = BaseUtil.VarToFloat(dataRow["Integral"]);
                        var unitFactor = BaseUtil.VarToFloat(dataRow["UnitFactor"]);
                        IntegralExchangeEntryEntity integralExchangeEntry = new IntegralExchangeEntryEntity();
                        integralExchangeEntry.SheetId = sheetId;
                        integralExchangeEntry.ItemId = itemNo;
                        integralExchangeEntry.BarCode = itemBarCode;
                        integralExchangeEntry.ItemQty = itemQty;
                        integralExchangeEntry.UnitId = unitId;
                        integralExchangeEntry.ItemTotalIntegral = integral;
                        this.listIntegralExchangeEntry.Add(integralExchangeEntry);
                    }
                }
                // Recalculates so the request carries the current label total as the points used.
                SumItemListAmt();
                double using_integral = lblIntegralSum.Text.VarToFloat();
                IntegralExchangeRequest integralExchangeRequest = new IntegralExchangeRequest();
                integralExchangeRequest.BranchId = User.posBranchId;
                integralExchangeRequest.GiftList = listIntegralExchangeEntry;
                integralExchangeRequest.Integral = using_integral;
                integralExchangeRequest.OperId = User.userId;
                integralExchangeRequest.VipId = oldVipId;
                // IsYs is sent as false in both modes.
                integralExchangeRequest.IsYs = false;
                integralExchangeRequest.loginKey = User.loginKey;

                VipClient client = new VipClient();
                try
                {
                    if (client.IntegralExchange(integralExchangeRequest))
                    {
                        Share.Log("总积分" + vip.Integral + ",兑换积分" + using_integral, true);
                        // The print list is captured before the grid is unbound: in OpenYs mode
                        // the checked rows are copied into a new table, otherwise the bound table
                        // itself is used.
                        var index = this.dvgGiftByIntegralExchange.Columns["Id"].Index;
                        var listKV = new DataTable();
                        if (User.Retail_OpenYs)
                        {
                            listKV = dt.Rows.Cast<DataRow>().Where(a => selectRow.Count(s => s.Cells[index].Value == a["ItemId"]) > 0).CopyToDataTable();
                        }
                        else
                        {
                            listKV = (DataTable)this.dvgGiftByIntegralExchange.DataSource;
                        }
                        Share.Log("会员卡号：" + oldVipId + "兑换" + using_integral.ToString("f2") + "积分成功。", true);
                        MessageHelper.ShowInfo("兑换成功。");
                        // Restarts the focus timer, which has a Tick handler only in reader mode.
                        this.timer.Start();
                        this.dvgGiftByIntegralExchange.DataSource = null;
                        ClearData();
                        txtVipCard.Text = "";
                        txtVipCard.Focus();
                        // For CardFlag "1" the receipt shows the card's CardId instead of the
                        // entered code. The member points passed to the receipt are those loaded
                        // before the exchange.
                        if(vip.CardFlag == "1")
                        {
                            vip.InputCode = vip.CardId;
                        }
                        new PosPrint().WriteVipIntegral(listKV, using_integral, vip.Integral, vip.Id,vip.Mobile,vip.InputCode);
                        FactoryPrint.GetPrintObj("").ExecPrint(true, false);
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
                    // In OpenYs mode the exception's message is shown; otherwise a fixed refusal
                    // is shown.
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
                // Any failure outside the server call, including lookups during the stock checks,
                // is only logged, with no message to the user.
                LogRecorder.AddExceptionRec("IntegralExChange", "IntegralExchangeGift", "", "积分兑换过程异常", ex);
                Share.Log("积分兑换--积分兑换过程异常：" + ex.Message);
            }


        }
        private void Exchange()
        {

            // Normalizes every quantity cell after an edit. Blank becomes "0"; a negative value,
            // or text that VarToFloat cannot read, is refused with a message and reset to "0", and
            // the method returns.
            int tempQty = 0;
            foreach (DataGridViewRow dgv in this.dvgGiftByIntegralExchange.Rows)
            {
                if (dgv.Cells["ItemQty"].Value != null)
                {
                    if (dgv.Cells["ItemQty"].Value.ToString().Trim() == "")
                    {
                         // Writing "0" raises CellValueChanged, which runs this method again. That
                         // second pass sees "0", carries on and recalculates the totals.
                         dgv.Cells["ItemQty"].Value = "0";
                    }

                    try
                    {
                        if (dgv.Cells["ItemQty"].Value.ToString().VarToFloat() < 0)
                        {
                            MessageHelper.ShowInfo("积分兑换不能输入负数数量，如果需要退货去后台操作。");
                             dgv.Cells["ItemQty"].Value = "0";
                            return;
                        }
                    }
                    catch (Exception)
                    {
                        MessageHelper.ShowInfo("兑换数量必须输入数字。");
                         dgv.Cells["ItemQty"].Value = "0";
                        return;
                    }
                }

                if (dgv.Cells["ItemQty"].Value.VarToFloat() > 0)
                {
                    tempQty++;
                }
            }
            SumItemListAmt();
        }
        /// <summary>
        /// 更改数量
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dvgGiftByIntegralExchange_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Runs on every value change in any grid column, including check-box toggles and
            // values written by code.
            Exchange();
        }
        /// <summary>
        /// 点击【选择礼品】弹出框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SelectGift_eleClick(object sender, EventArgs e)
        {
            ShowSelectItem();
        }
        private void dvgGiftByIntegralExchange_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0)
            {
                // The check column is read-only, so the click is applied here: the value is
                // flipped, the editor refreshed to show it, and the totals recalculated.
                if (this.dvgGiftByIntegralExchange.Columns[e.ColumnIndex].Name == "Check_Select")
                {
                    int rowIndex = e.RowIndex;
                    int columnIndex = e.ColumnIndex;
                    bool result = false;
                    result = Convert.ToBoolean(this.dvgGiftByIntegralExchange.Rows[rowIndex].Cells[columnIndex].Value);
                    this.dvgGiftByIntegralExchange.Rows[rowIndex].Cells[columnIndex].Value = !result;
                    dvgGiftByIntegralExchange.RefreshEdit();
                    SumItemListAmt();
                }
            }
        }
        private void dvgGiftByIntegralExchange_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Clicks on the header row (index -1) are ignored.
            if(e.RowIndex >= 0 && e.ColumnIndex >= 0)
            {
                var name = this.dvgGiftByIntegralExchange.Columns[e.ColumnIndex].Name;
                if (name == "Check_Select")
                {
                    return;
                }
                if (name == "DeleteButton")
                {
                    DeleteItem();
                }
                if (name == "AddNum")
                {
                    // Reads the cell just left of AddNum, which is ItemQty in the designer order,
                    // and writes the incremented value back to ItemQty. A quantity of 2 becomes 3,
                    // and the totals are then recalculated.
                    this.dvgGiftByIntegralExchange.Rows[e.RowIndex].Cells["ItemQty"].Value = BaseUtil.VarToFloat(this.dvgGiftByIntegralExchange.Rows[e.RowIndex].Cells[e.ColumnIndex - 1].Value) + 1;
                    SumItemListAmt();
                }
                if (name == "ReduceNum")
                {
                    // No recalculation here, because the write raises CellValueChanged. Exchange
                    // refuses a result below 0, so pressing minus at 0 shows the message and
                    // resets the cell to 0.
                    this.dvgGiftByIntegralExchange.Rows[e.RowIndex].Cells["ItemQty"].Value = BaseUtil.VarToFloat(this.dvgGiftByIntegralExchange.Rows[e.RowIndex].Cells["ItemQty"].Value) + -1;
                }
            }
        }
        public bool RegisterHotKey(object sender, KeyEventArgs e)
        {
            // Returns true for the keys it handles so the host can stop processing them. F3 reads
            // a card, F2 opens gift selection, F1 exchanges, and Ctrl+W starts face lookup only
            // while the face button is visible.
            switch (e.KeyCode)
            {
                //读IC卡
                case Keys.F3:
                    ReadCard();
                    return true;
                //选择礼品
                case Keys.F2:
                    ShowSelectItem();
                    return true;
                //兑换
                case Keys.F1:
                    IntegralExchangeGift();
                    return true;
                case Keys.W:
                    if (e.Modifiers == Keys.Control)
                    {
                        if (btnFace.Visible)
                        {
                            btnFace_eleClick(null, null);
                            return true;
                        }
                        else
                        {
                            return false;
                        }

                    }
                    else
                    {
                        return false;
                    }
                default:
                    return false;
            }
        }

        public void FirstToDo()
        {
            this.txtVipCard.Focus();
        }
        public void AutoToDo()
        {
            // Reads a card only when the card box is empty, so an entered number is not replaced.
            if (txtVipCard.Text != "")
            {
                return;
            }
            ReadCard();
        }
        /// <summary>
        /// 设置按钮显示效果
        /// </summary>
        /// <param name="btnChoose">选择礼品</param>
        /// <param name="btnConfirm">确认兑换</param>
        /// <param name="btnCancel">取消</param>
        public void HoldButton(BravoVo.UserControls.Btn.BtnTwo btnChoose,
            BravoVo.UserControls.Btn.BtnTwo btnConfirm, BravoVo.UserControls.Btn.BtnTwo btnCancel)
        {
            // Sets up the host's three buttons for this screen. The choose button is hidden in
            // OpenYs mode, where ShowSelectItem does nothing.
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
            btnChoose.BackColor = Color.FromArgb(65, 200, 12);
        }

        public void ChooseToDo()
        {
            ShowSelectItem();
        }
        public void ConfirmToDo()
        {
            IntegralExchangeGift();
        }

        public void LeaveToDo()
        {
            // Unhooks the leave handler, so focus leaving the card box after this no longer starts
            // a lookup.
            txtVipCard.Leave -= txtVipCard_Leave;
        }


        #endregion

        private void dvgGiftByIntegralExchange_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Runs the same normalization when an edit ends, alongside the value-change path.
            Exchange();
        }
        /// <summary>
        /// 焦点选中
        /// </summary>
        private void OnFocus()
        {
            try
            {
                // Clearing first makes the next assignment a real move even when that cell is
                // already current, and with EditOnEnter the quantity cell then enters edit mode.
                // An empty grid makes Rows[0] throw, and that exception is swallowed.
                this.dvgGiftByIntegralExchange.CurrentCell = null;
                this.dvgGiftByIntegralExchange.CurrentCell = this.dvgGiftByIntegralExchange.Rows[0].Cells["ItemQty"];

            }
            catch
            {


            }

        }

        private void fullBoardNum1_eleClearClick(object sender, EventArgs e)
        {
            // Clearing the box raises TextChanged, which empties VipId but keeps oldVipId.
            this.txtVipCard.Text = "";
        }

        private void fullBoardNum1_elecloseClick(object sender, EventArgs e)
        {
            this.fullBoardNum1.Visible = false;
        }

        private void fullBoardNum1_eleenterClick(object sender, EventArgs e)
        {
            // Enter on the keypad validates the typed number in the same way as Enter in the box.
            if (string.IsNullOrEmpty(this.txtVipCard.Text))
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

        private void btnFace_eleClick(object sender, EventArgs e)
        {
            // Looks the member up by the recognised person id, puts the member id into the focused
            // card box and sends Enter, so txtVipCard_KeyDown does the usual validation. With no
            // match, the screen is left as it is.
            string faceCustomer_id = FaceFactory.GetPersonId();
            if (!string.IsNullOrEmpty(faceCustomer_id))
            {
                var vip = BravoVo.VipForm.VipHelper.GetVipByMobileOrId(faceCustomer_id, "", VelleVel.VipQueryEnum.ByFaceCustomer);
                if (vip != null)
                {
                    txtVipCard.FocusAndSelectAll();
                    txtVipCard.Text = vip.Id;
                    SendKeys.Send("{ENTER}");
                }
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (msg.Msg == 0x100 || msg.Msg == 0x104)
            {//WM_KEYDOWN || WM_SYSKEYDOWN
                // Every F2 key-down that reaches this control runs the barcode search before
                // normal key handling, and the key is still passed on.
                if (keyData == Keys.F2)
                {
                    btn_search_Click(null, null);
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void btn_search_Click(object sender, EventArgs e)
        {
            this.dvgGiftByIntegralExchange.ClearSelection();
            string barcode = this.txtFilter.Text.Trim();
            // Picks the first row whose barcode ends with the filter text. An empty filter matches
            // the first row, and with no match nothing stays selected, because the selection was
            // cleared above.
            var rowIndex = this.dvgGiftByIntegralExchange.Rows.Cast<DataGridViewRow>().Where(
                r => r.Cells["Barcode"].Value.VarToStr().EndsWith(barcode)
            ).Select(r => r.Index).DefaultIfEmpty(-1).FirstOrDefault();
            if (rowIndex >= 0)
            {
                this.dvgGiftByIntegralExchange.Rows[rowIndex].Selected = true;//选择行
                // Moving the current cell to that row's quantity lets the user type the amount
                // straight away.
                this.dvgGiftByIntegralExchange.CurrentCell = this.dvgGiftByIntegralExchange.Rows[rowIndex].Cells["ItemQty"];//选择单元格
                this.dvgGiftByIntegralExchange.CurrentRow.Selected = true;//当前单元格被选中
            }
        }
        private void cbHeader_OnCheckBoxClicked(bool state)
        {
            // Commits any pending edit first, then sets every row's check to the header state,
            // moves to the first quantity and recalculates.
            dvgGiftByIntegralExchange.EndEdit();
            dvgGiftByIntegralExchange.Rows.OfType<DataGridViewRow>().ToList().ForEach(t => t.Cells["Check_Select"].Value = state);
            OnFocus();
            SumItemListAmt();
        }
        /// <summary>
        /// Receives the header check box's new checked state.
        /// </summary>
        public delegate void CheckBoxClickedHandler(bool state);
        public class DataGridViewCheckBoxHeaderCellEventArgs : EventArgs
        {
            private bool _bChecked;
            /// <summary>
            /// 构造器
            /// </summary>
            /// <param name="bChecked">CheckBox当前状态</param>
            public DataGridViewCheckBoxHeaderCellEventArgs(bool bChecked)
            {
                _bChecked = bChecked;
            }
            #region Properties
            /// <summary>
            /// 是否选中状态
            /// </summary>
            public bool Checked
            {
                get { return _bChecked; }
            }
            #endregion
        }

        /// <summary>
        /// Column header that draws a check box centred in the cell. A click inside the hit area
        /// flips its own state, which is then reported through OnCheckBoxClicked.
        /// </summary>
        class DatagridViewCheckBoxHeaderCell : DataGridViewColumnHeaderCell
        {
            #region Variables
            private Point checkBoxLocation;
            private Size checkBoxSize;
            /// <summary>
            /// Header state, kept apart from the row values; cbHeader_OnCheckBoxClicked copies it
            /// to every row.
            /// </summary>
            private bool _checked;
            /// <summary>
            /// Top-left of the cell from the last paint. It turns the click position, which is
            /// relative to the cell, into grid coordinates.
            /// </summary>
            private Point _cellLocation = new Point();
            #endregion
            #region Delegates and Events
            //事件处理
            public event CheckBoxClickedHandler OnCheckBoxClicked = null;
            #endregion
            private CheckBoxState _cbState =
                CheckBoxState.UncheckedNormal;
            #region Constructor
            public DatagridViewCheckBoxHeaderCell() : base()
            {
            }
            #endregion
            //Paint
            protected override void Paint(Graphics graphics,
                Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
                DataGridViewElementStates dataGridViewElementState, object value,
                object formattedValue, string errorText,
                DataGridViewCellStyle cellStyle,
                DataGridViewAdvancedBorderStyle advancedBorderStyle,
                DataGridViewPaintParts paintParts)
            {
                base.Paint(graphics, clipBounds, cellBounds, rowIndex,
                    dataGridViewElementState, value, formattedValue, errorText,
                    cellStyle, advancedBorderStyle, paintParts);
                Point p = new Point();
                // Centres the glyph. For a cell at X 0 that is 100 wide, with a 13-pixel glyph, X
                // is 0 + 50 - 6 = 44.
                Size s = CheckBoxRenderer.GetGlyphSize(graphics,
                    CheckBoxState.UncheckedNormal);
                //处理checkbox的起始位置，置中
                p.X = (cellBounds.Location.X + cellBounds.Width / 2 - s.Width / 2);
                p.Y = (cellBounds.Location.Y + (cellBounds.Height / 2 - s.Height / 2));
                _cellLocation = cellBounds.Location;
                checkBoxLocation = p;
                // The hit area is widened to 80 by 40 from the glyph's top-left, larger than the
                // glyph that is drawn.
                s.Width = 80;
                s.Height = 40;
                checkBoxSize = s;
                if (_checked)
                    _cbState = CheckBoxState.CheckedNormal;
                else
                    _cbState = CheckBoxState.UncheckedNormal;
                //作出指定状态的Checkbox
                CheckBoxRenderer.DrawCheckBox
                    (graphics, checkBoxLocation, _cbState);
            }
            //处理OnMouseClick事件 捕获列头点击
            protected override void OnMouseClick(DataGridViewCellMouseEventArgs e)
            {
                //点击处为box时
                //计算相对位置
                Point p = new Point(e.X + _cellLocation.X, e.Y + _cellLocation.Y);
                // Continuing the example, clicks with X from 44 to 124 toggle the state. The area
                // is known only after the header has been painted once.
                if (p.X >= checkBoxLocation.X && p.X <= checkBoxLocation.X + checkBoxSize.Width
                    && p.Y >= checkBoxLocation.Y && p.Y <= checkBoxLocation.Y + checkBoxSize.Height)
                {
                    _checked = !_checked;//状态反转
                                         //引发DataGridView事件
                    if (OnCheckBoxClicked != null)
                    {
                        // The state flips even with no handler attached, but the cell is repainted
                        // only when a handler exists.
                        OnCheckBoxClicked(_checked);
                        this.DataGridView.InvalidateCell(this);
                    }
                }
                base.OnMouseClick(e);
            }
        }
    }
}
