/*
 * Runs a price-adjustment sheet screen in which the operator builds a list of items and their new
 * prices, then saves, approves, deletes or reloads the sheet through the client API. Items arrive
 * from typed codes in InputItemTxt or from tiles in itemBox1; each is decoded, priced for the POS
 * branch and appended to leftItemListPrice1.ItemListAll, which is the one list every sheet
 * operation reads. SelectSheetId and ApproveFlag are the shared state: an empty id means an
 * unsaved sheet that gets a new number on save, and a set ApproveFlag blocks save, approve and
 * delete. A sheet must be saved before it can be approved, and a successful approval resets the
 * screen to a new sheet. Buttons, keypad events and keyboard shortcuts all route to the same
 * handlers, so each path runs the same validation.
 */
using System;
using System.Windows.Forms;
using BravoVo.App_Code;
using ElleRio.Api;
using ElleRio.BaseInfo;
using ElleRio.Sheet;
using PriroVex;
using JalnoVo;
using CybeLix.Client;
using System.Collections.Generic;
using BravoVo.UserControls.SheetInfo;
using Quanerel.Core;
using System.Data;
using BravoVo.Trans.Service;
using System.Linq;
using BravoVo.DecodeItem;
using BravoVo.MenuSetting;
using BravoVo.SheetInfo.SheetInfoForm;
using PelroTor;

namespace BravoVo.SheetInfo
{
    /// <summary>
    /// 调价单
    /// </summary>
    public class Sheet_PriceAdjustInfoNew : BravoVo.FuctionForm.Pageborder
    {

        /// <summary>
        /// 还原WS_EX_COMPOSITED样式
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                // The extended bits are ORed onto the base class's parameters, so any styles the
                // base form already sets are kept and only new bits are added.
                CreateParams cp = base.CreateParams;

                // The summary names this added bit as WS_EX_COMPOSITED.
                cp.ExStyle |= 0x02000000;

                // The extra style is added only when the setting is the exact text "true".
                if (_SysSetting.IsXpOr2003 == "true")
                    cp.ExStyle |= 0x00080000;
                return cp;
            }
        }


        /// <summary>
        /// 选中订单ID
        /// </summary>
        private string SelectSheetId = "";
        /// <summary>
        /// 当前调价单是否已审核(false:未审核;true:已审核)
        /// </summary>
        private bool ApproveFlag;

        /// <summary>
        /// This is the time the first character was typed into InputItemTxt.
        /// </summary>
        DateTime dt;

        /// <summary>
        /// 构造函数
        /// </summary>
        public Sheet_PriceAdjustInfoNew()
        {
            // InitializeComponent must run first, because the width assignments below write to
            // controls it creates.
            InitializeComponent();
            // A weight of 0 means no width is configured, and the default of 320 is used.
            tableLayoutPanel1.ColumnStyles[0].Width = _SysSetting.RetailStyle.RetailLeftWeight == 0 ? 320 : _SysSetting.RetailStyle.RetailLeftWeight;//调整商品列表的宽度;
            // The keypad gets the same width as the left column, so the keypad and the item list
            // line up.
            uFullBoardNum1.Width = _SysSetting.RetailStyle.RetailLeftWeight == 0 ? 320 : _SysSetting.RetailStyle.RetailLeftWeight;
        }

        /// <summary>
        /// 窗体加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void SheetInfoMain_Load(object sender, EventArgs e)
        {
            // A fresh empty list is set up before anything can add items to it.
            leftItemListPrice1.ItemListAll = new List<SheetDetailItem>();
            itemBox1.IsShowGrade = false;
            // Tile clicks in the item box go to rightItemBox1_ItemClick, which adds the clicked
            // item by its id.
            itemBox1.itemClick += new EventHandler(rightItemBox1_ItemClick);
            // The two focus handlers hide the F5 hint label while the input box has focus and show
            // it again when focus leaves. The label sits over the text box inside panel4, so it
            // would otherwise cover typed text.
            InputItemTxt.LostFocus += new EventHandler(InputItemTxt_LostFocus);
            InputItemTxt.GotFocus += new EventHandler(InputItemTxt_GotFocus);

            InputItemTxt.Focus();
            // The base form's close element is routed to the same handler as the Esc key.
            eleClickClose += Sheet_PriceAdjustInfoNew_eleClickClose; 

            Share.Log("进入批发销售单Info_Load", true);
            // The function id must be set before GetPower, which reads it to look up this
            // operator's rights.
            SheetAgent.FuncId = "0111";
            itemBox1.LoadItemBox(true, false, false, "");
            // The keypad sits just below the input row. For example, a list height of 294 and a
            // row height of 35 give y = 70 + 294 + 35 = 399.
            int y = 70 + leftItemListPrice1.Height + this.tableLayoutPanel3.Height;
            // The x position stays fixed at 2 pixels. Only y depends on the list and input
            // heights.
            uFullBoardNum1.Location = new System.Drawing.Point(2, y);
            // All three buttons are made visible here. The permission block below changes only
            // whether they are enabled.
            btnHistorySheets.Visible = true;
            btnSave.Visible = true;
            btnApprove.Visible = true;
            // Permissions are only read when online. Offline, the buttons keep their designer
            // state, and Validation blocks saving and approving anyway.
            if (!string.IsNullOrEmpty(SheetAgent.FuncId) && MainMenuForm.isInternet)
            {
                // Each flag starts false, so any right that GetPower leaves unchanged keeps its
                // button disabled.
                bool isSave = false, isApprove = false, isPrint = false, isDelete = false, isEdit = false;
                SheetAgent.GetPower(ref isSave, ref isApprove, ref isPrint, ref isDelete, ref isEdit);
                btnSave.Enabled = isSave;
                btnApprove.Enabled = isApprove;
                btnDelete.Enabled = isDelete;
            }

            // This is the width of the primary screen, not of the screen that holds this form.
            int li_Widht = Screen.PrimaryScreen.Bounds.Width;

            // Screens wider than 1024 pixels get a button strip 220 pixels wider, 693 instead of
            // 473.
            if (li_Widht > 1024)
            {
                tlpBtn.Width = 473 + 220;
            }
            else
            {
                tlpBtn.Width = 473;
            }

        }

        /// <summary>
        /// Closing through the base form's close element takes the same path as the Esc key and the
        /// close button.
        /// </summary>
        void Sheet_PriceAdjustInfoNew_eleClickClose(object sender, EventArgs e)
        {
            btnClose_Click(null,null);
        }

        /// <summary>
        /// The hint label is hidden while the input box has focus.
        /// </summary>
        void InputItemTxt_GotFocus(object sender, EventArgs e)
        {
            this.lb_f5.Hide();
        }

        /// <summary>
        /// The hint label shows again once the input box loses focus, which is also when the F5 key
        /// becomes active.
        /// </summary>
        void InputItemTxt_LostFocus(object sender, EventArgs e)
        {
            this.lb_f5.Show();
        }

        #region 单据操作

        /// <summary>
        /// 历史调价单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnHistorySheets_Click(object sender, EventArgs e)
        {

            // Loading a history sheet needs a server query, so it is refused offline before any
            // dialog opens.
            if (!MainMenuForm.isInternet)
            {
                MessageHelper.ShowInfo("断网不允许获取历史单据。");
                return;
            }

            if (!MainMenuForm.isInternet)
            {
                MessageHelper.ShowInfo("断网不允许获取历史单据。");
                return;
            }

           
            // One client instance serves the single server query below.
            CybeLix.Client.ClientApi apiClient = new CybeLix.Client.ClientApi();

            // The dialog gets the sheet type "PA", the same code that is passed to GetSheetNo,
            // DeletePosSheetInfo and HasMuApproveOneLever.
            SelectHistorySheet selectHistorySheets = new SelectHistorySheet("PA");//查询出仓库调价单
            // A result other than OK leaves the screen and the shared state unchanged.
            DialogResult result = selectHistorySheets.ShowDialog();
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                string selectSheetId = selectHistorySheets.SheetId;//选中的单据
                // An OK result with no selected id is treated like a cancel.
                if (string.IsNullOrEmpty(selectSheetId))
                {
                    return;
                }
                //查询单据信息
                #region 查询sql
                Dictionary<string, string> d_ActiveSqlParams = new Dictionary<string, string>();
                // ItemName uses the unit barcode's name when it is not blank and the item's own
                // name otherwise. UnitBarcodeFlag is 1 only when a matching ItemBarcodeUnit row
                // joined. Sequence is aliased to SeqNum, the name that ShowHistorySheet reads.
                d_ActiveSqlParams.Add("SqlColumns", @" a.Id,a.ApproveFlag,b.ItemId,b.Barcode,b.Sequence SeqNum,
                                                case when rtrim(e.BarcodeName) is null then c.Name else case when rtrim(e.BarcodeName) = '' then c.Name else e.BarcodeName end
                                                end ItemName,b.OldRetailPrice,b.NewRetailPrice,b.OldVipPrice,b.NewVipPrice,b.OldVipPrice2,b.NewVipPrice2,
                                                b.OldVipPrice3,b.NewVipPrice3,b.OldVipPrice4,b.NewVipPrice4,b.OldVipPrice5,b.NewVipPrice5,c.ValuationFlag,
                                                case when  ISNULL(e.ItemId,'') ='' then 0  else 1 end as UnitBarcodeFlag
                                                 ");
                // All joins are left joins, so a header row is returned even when its entry or
                // item columns are null.
                d_ActiveSqlParams.Add("SqlFromTables", @"  PriceAdjust a
                                                left join PriceAdjustEntry b on a.Id=b.SheetId
                                                left join Item c on b.ItemId = c.Id  
                                                left join ItemBarcodeUnit e on  b.ItemId = e.ItemId and b.Barcode = e.Barcode");
                //增加门店过滤
                d_ActiveSqlParams.Add("SqlWhere", @"  and isnull(a.IsPosCreate,'')='1' and a.Id='" + selectSheetId.Replace("'", "''") + "' and a.BranchId = '" + (User.posBranchId ?? "").Replace("'", "''") + ",' ");
                // Rows come back in saved sequence order, so the last row read becomes the last
                // item in the list and the one highlighted.
                d_ActiveSqlParams.Add("SqlOrder", " order by b.Sequence");
                #endregion 查询sql

                // The query text is built from the four named parts in the dictionary. Single
                // quotes in the id and branch are doubled so each value stays inside its quoted
                // literal.
                DataTable activesheetDT = apiClient.GetTableBySql(d_ActiveSqlParams);
                // An empty result means the sheet no longer matches the filter, so nothing on
                // screen is changed.
                if (activesheetDT == null || activesheetDT.Rows.Count < 1)
                {
                    // The history sheet and SelectSheetId are left exactly as they were before the
                    // dialog.
                    MessageHelper.ShowInfo("单据已变更，不能操作。");
                    return;
                }
                //赋值全局查询变量
                SelectSheetId = selectSheetId;
                // The header columns repeat on every joined row, so the first row gives the
                // approval state of the whole sheet.
                ApproveFlag = BaseUtil.VarToStr(activesheetDT.Rows[0]["ApproveFlag"]) == "1";
                //重新初始化列表
                leftItemListPrice1.ReSetItemList();
              
                // An approved sheet is read-only here: input is hidden and item picking is
                // disabled. The else branch turns them back on because an earlier loaded sheet may
                // have turned them off.
                if (ApproveFlag)
                {
                    //当前单据已审核
                    InputItemTxt.Visible = this.lb_f5.Visible = itemBox1.Enabled = false;
                }
                else
                {
                    // This branch restores input and tiles after an approved sheet turned them
                    // off. Setting lb_f5 visible here does not depend on focus.
                    InputItemTxt.Visible = this.lb_f5.Visible = itemBox1.Enabled = true;
                }
                //展示历史单据信息
                ShowHistorySheet(activesheetDT);
            }
        }

        /// <summary>
        /// 展现历史单据
        /// </summary>
        /// <param name="dt"></param>
        public void ShowHistorySheet(DataTable dt)
        {
            //根据查询出的单据商品,加载商品数据
            foreach (DataRow row in dt.Rows)
            {
                // Each joined row becomes one SheetDetailItem appended to ItemListAll. This method
                // does not clear the list first, so callers reset it beforehand.
                SheetDetailItem itemInfo = new SheetDetailItem();//订单详请
                itemInfo.SeqNum = BaseUtil.VarToInt(row["SeqNum"]);
                itemInfo.ItemId = BaseUtil.VarToStr(row["ItemId"]);
                itemInfo.ItemBarcode = BaseUtil.VarToStr(row["Barcode"]);
                itemInfo.ValuationFlag = BaseUtil.VarToStr(row["ValuationFlag"]);
                itemInfo.IsFresh = false;
                itemInfo.ItemName = BaseUtil.VarToStr(row["ItemName"]);
                // RetailPrice takes the new retail price, not the old one, so the list shows the
                // adjusted price.
                itemInfo.RetailPrice = BaseUtil.VarToFloat(row["NewRetailPrice"]);
                // The SQL yields 0 or 1, so only the text "1" sets the flag.
                itemInfo.ItemBarcodeUnitFlag = BaseUtil.VarToStr(row["UnitBarcodeFlag"]) == "1" ? true : false;
                itemInfo.PriceAdjustItem = new PriceAdjustItemInfo();//调价商品实体
                // All twelve prices are read the same way: old and new for retail, the base VIP
                // price and VIP levels 2 to 5.
                itemInfo.PriceAdjustItem.OldRetailPrice = BaseUtil.VarToFloat(row["OldRetailPrice"], 3);
                itemInfo.PriceAdjustItem.OldVipPrice = BaseUtil.VarToFloat(row["OldVipPrice"], 3);
                itemInfo.PriceAdjustItem.OldVipPrice2 = BaseUtil.VarToFloat(row["OldVipPrice2"], 3);
                itemInfo.PriceAdjustItem.OldVipPrice3 = BaseUtil.VarToFloat(row["OldVipPrice3"], 3);
                itemInfo.PriceAdjustItem.OldVipPrice4 = BaseUtil.VarToFloat(row["OldVipPrice4"], 3);
                itemInfo.PriceAdjustItem.OldVipPrice5 = BaseUtil.VarToFloat(row["OldVipPrice5"], 3);
                itemInfo.PriceAdjustItem.NewRetailPrice = BaseUtil.VarToFloat(row["NewRetailPrice"], 3);
                itemInfo.PriceAdjustItem.NewVipPrice = BaseUtil.VarToFloat(row["NewVipPrice"], 3);
                itemInfo.PriceAdjustItem.NewVipPrice2 = BaseUtil.VarToFloat(row["NewVipPrice2"], 3);
                itemInfo.PriceAdjustItem.NewVipPrice3 = BaseUtil.VarToFloat(row["NewVipPrice3"], 3);
                itemInfo.PriceAdjustItem.NewVipPrice4 = BaseUtil.VarToFloat(row["NewVipPrice4"], 3);
                itemInfo.PriceAdjustItem.NewVipPrice5 = BaseUtil.VarToFloat(row["NewVipPrice5"], 3);
                // Items from history join the same list that typed and clicked items use, so they
                // can be saved again unless the sheet was approved.
                leftItemListPrice1.ItemListAll.Add(itemInfo);
            }
            //让滚动条滚动至末尾商品行
            int indexNumber = BaseUtil.VarToInt(leftItemListPrice1.ItemListAll.Count - leftItemListPrice1.ShowItemNum);
            // Cast requires every child control of ItemListPanel to be an ItemDetailEntityPrice,
            // and slots are filled in the order of the Controls collection.
            var itemControlList = leftItemListPrice1.ItemListPanel.Controls.Cast<ItemDetailEntityPrice>().ToList();
            // When the items fill or overflow the slots, every slot gets an item. Otherwise only
            // the first Count slots are written.
            if (leftItemListPrice1.ItemListAll.Count >= leftItemListPrice1.ShowItemNum)
            {
                for (int i = 0; i < itemControlList.Count; i++)
                {

                    // indexNumber + i stays below Count as long as the number of slot controls
                    // equals ShowItemNum.
                    SheetDetailItem itemInfo = leftItemListPrice1.ItemListAll[indexNumber + i];//订单详请
                    itemControlList[i].SeqNum = itemInfo.SeqNum;
                    itemControlList[i].ItemId = itemInfo.ItemId;
                    itemControlList[i].ItemBarcode = itemInfo.ItemBarcode;
                    itemControlList[i].ValuationFlag = itemInfo.ValuationFlag;
                    itemControlList[i].IsFresh = itemInfo.IsFresh;
                    itemControlList[i].ItemName = itemInfo.ItemName;
                    itemControlList[i].OldRetailPrice = itemInfo.PriceAdjustItem.OldRetailPrice;
                    itemControlList[i].NewRetailPrice = itemInfo.PriceAdjustItem.NewRetailPrice;
                    // The slot shares the same PriceAdjustItem instance as the list entry, so
                    // price edits made through the slot show in ItemListAll.
                    itemControlList[i].PriceAdjustItem = itemInfo.PriceAdjustItem;
                    itemControlList[i].Visible = true;
                }
                //让最后一个商品高亮
                itemControlList.Last().IsHighLight = true;
            }
            else//历史单据商品少于列表格数
            {
                // A sheet with no items leaves every slot untouched and nothing highlighted.
                if (leftItemListPrice1.ItemListAll.Count > 0)
                {
                    // Slots from Count upward are not touched here.
                    for (int i = 0; i < leftItemListPrice1.ItemListAll.Count; i++)
                    {
                        SheetDetailItem itemInfo = leftItemListPrice1.ItemListAll[i];//订单详请
                        itemControlList[i].SeqNum = itemInfo.SeqNum;
                        itemControlList[i].ItemId = itemInfo.ItemId;
                        itemControlList[i].ItemBarcode = itemInfo.ItemBarcode;
                        itemControlList[i].ValuationFlag = itemInfo.ValuationFlag;
                        itemControlList[i].IsFresh = itemInfo.IsFresh;
                        itemControlList[i].ItemName = itemInfo.ItemName;
                        itemControlList[i].OldRetailPrice = itemInfo.PriceAdjustItem.OldRetailPrice;
                        itemControlList[i].NewRetailPrice = itemInfo.PriceAdjustItem.NewRetailPrice;
                        itemControlList[i].PriceAdjustItem = itemInfo.PriceAdjustItem;
                        itemControlList[i].Visible = true;
                    }
                    //让最后一个商品行高亮
                    itemControlList.Where(x => x.Visible).Last().IsHighLight = true;
                }
            }
        }

        /// <summary>
        /// 删除单据
        /// </summary>
        /// <returns></returns>
        protected bool DeleteValidation()
        {

            // When the agent's own checks fail, this method returns false without showing a
            // message of its own.
            if (!SheetAgent.DeleteValidation()) return false;


            // The local flag is checked before any server call, so an approved sheet is refused
            // even when offline.
            if (ApproveFlag)
            {
                MessageHelper.ShowInfo("单据是已审核状态,不能被删除。");
                return false;
            }

            //校验当前单据是否为审核
            if (!string.IsNullOrEmpty(SelectSheetId))
            {
                CybeLix.Client.ClientApi apiClient = new CybeLix.Client.ClientApi();
                #region 当前单据操作时校验
                if (!string.IsNullOrEmpty(SelectSheetId))
                {
                    Dictionary<string, string> d_ActiveSqlParams = new Dictionary<string, string>();
                    // Only the existence of a row matters, so the query selects a constant.
                    d_ActiveSqlParams.Add("SqlColumns", "1");
                    d_ActiveSqlParams.Add("SqlFromTables", " PriceAdjust a ");
                    // The local flag may be out of date if the sheet was approved elsewhere after
                    // it was loaded. The server is asked again before deleting.
                    d_ActiveSqlParams.Add("SqlWhere", "and a.Id='" + SelectSheetId.Replace("'", "''") + "' and a.ApproveFlag ='1'");
                    DataTable checkSheetBilling = apiClient.GetTableBySql(d_ActiveSqlParams);
                    // A null table counts as not approved, and the delete may go ahead.
                    if (checkSheetBilling != null && checkSheetBilling.Rows.Count > 0)//已审核
                    {
                        MessageHelper.ShowInfo("单据已被审核,不能执行删除操作。");
                        return false;
                    }
                }
                #endregion 当前单据操作时校验
            }
            else
            {
                // With no loaded or saved sheet there is nothing on the server to delete.
                MessageHelper.ShowInfo("当前页面无单据记录,不能删除。");
                return false;
            }
            return true;
        }

        /// <summary>
        /// 删除单据
        /// </summary>
        /// <returns></returns>
        protected bool DeleteSheet()
        {
            if (!DeleteValidation())
            {
                return false;
            }
            else if (!string.IsNullOrEmpty(SelectSheetId))
            {
                CybeLix.Client.ClientApi apiClient = new CybeLix.Client.ClientApi();
                // The sheet type and id identify what is removed. Success is reported once the
                // call returns without throwing.
                apiClient.DeletePosSheetInfo("PA", SelectSheetId);
                Share.Log("商品调价单删除_成功", true);
                //清空本地单据列表数据
                SelectSheetId = "";
                //清空显示列表上面的单据及商品
                leftItemListPrice1.ReInitItemList();
                // ApproveFlag needs no reset here, because DeleteValidation only passes when it is
                // already false.
                return true;
            }
            else return true;

        }

        /// <summary>
        /// 删除单据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            // Validation runs before the confirmation prompt so the user is not asked about a
            // delete that would be refused. DeleteSheet validates again, including the server
            // query, after confirmation.
            if (!DeleteValidation()) return;
            // Any answer other than Yes leaves the sheet and the list untouched.
            DialogResult result = MessageHelper.ShowYesNo("确认删除该单据吗?");
            if (result == System.Windows.Forms.DialogResult.Yes)
            {
                var retdel = DeleteSheet();
                if (retdel)
                {
                   
                    // The draft flag is cleared only when the delete ran.
                    SheetAgent.isUpdateDraft = false;
                }
               
                // Focus returns to the form whether or not the delete succeeded.
                Focus();
            }
        }

        /// <summary>
        /// 保存单据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSave_Click(object sender, EventArgs e)
        {
            // Validation shows its own message for each refusal, so the handler only has to stop.
            if (!Validation()) return;
            // Save shows the result message itself, so nothing more is needed on success.
            var isSave = Save();
            if (isSave)
            {
            }
        }

        /// <summary>
        /// 审核单据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnApprove_Click(object sender, EventArgs e)
        {
            // Validation runs before the prompt, so the user is never asked to confirm an approval
            // that would be refused.
            if (!Validation()) return;
            DialogResult result = MessageHelper.ShowYesNo("确认审核单据吗?");
            if (result == System.Windows.Forms.DialogResult.Yes)
            {
                // On failure the list is left intact so the operator can retry.
                if (Approve())
                {
                    Share.Log("清空列表控件_PA", true);
                    // Approve already reset the list controls on success. ItemListAll is also
                    // emptied here so a following save starts with no items.
                    leftItemListPrice1.ReInitItemList();
                    leftItemListPrice1.ItemListAll.Clear();
                }

                // Focus returns to the form whether or not approval succeeded.
                Focus();
            }
        }

        /// <summary>
        /// 数据验证
        /// </summary>
        /// <returns></returns>
        private bool Validation()
        {
            Share.Log("进入调价单Validation", true);

            // The checks run in this order: connection, local approval flag, empty list, then the
            // server approval state. The server is only queried when the earlier checks pass.
            if (!MainMenuForm.isInternet)
            {
                MessageHelper.ShowInfo("断网不可以保存或审核");
                return false;
            }
            //校验当前单据是否已审核（已审核过的单据不能操作）
            if (ApproveFlag)
            {
                MessageHelper.ShowInfo("单据是已审核状态,不能保存或审核。");
                return false;
            }

            // ItemListAll holds every item, including those scrolled out of the visible slots, so
            // the count covers the whole sheet.
            List<SheetDetailItem> l_ListItems = leftItemListPrice1.ItemListAll;
            int count = l_ListItems.Count;
            if (count < 1)
            {
                MessageHelper.ShowInfo("没有商品信息");
                return false;
            }
            //当前单据操作时校验
            var apiClient = new CybeLix.Client.ClientApi();
            // A new, unsaved sheet has no id, so there is nothing on the server to re-check.
            if (!string.IsNullOrEmpty(SelectSheetId))
            {
                Dictionary<string, string> d_ActiveSqlParams = new Dictionary<string, string>();
                d_ActiveSqlParams.Add("SqlColumns", "1");
                d_ActiveSqlParams.Add("SqlFromTables", " PriceAdjust a ");
                // This is the same server re-check used for delete. The local ApproveFlag only
                // reflects the state when the sheet was loaded.
                d_ActiveSqlParams.Add("SqlWhere", "and a.Id='" + SelectSheetId.Replace("'", "''") + "' and a.ApproveFlag ='1'");
                DataTable checkSheetBilling = apiClient.GetTableBySql(d_ActiveSqlParams);
                if (checkSheetBilling != null && checkSheetBilling.Rows.Count > 0)//已审核
                {
                    MessageHelper.ShowInfo("单据已被审核,不能执行保存或审核操作。");
                    return false;
                }
            }
            // Passing here means the sheet is not known to be approved and has at least one item.
            return true;
        }

        /// <summary>
        /// 保存单据
        /// </summary>
        /// <returns></returns>
        private bool Save()
        {
            // Any exception from building or sending the sheet is logged, shown and turned into
            // false.
            try
            {
                Share.Log("进入调价单Save", true);
                string newSheetNo = string.Empty, errorMsg = string.Empty;
                // Status "0" selects the save path of SaveOrApprove, which fills newSheetNo with
                // the id used.
                bool ret = SaveOrApprove("0", ref newSheetNo, ref errorMsg);
                Share.Log((ret ? "保存成功" : "保存失败") + ",调价单Save" + newSheetNo, true);
                // The conditional binds only to the failure text, so success shows a bare message
                // and failure appends the server's message after a colon when there is one.
                MessageHelper.ShowInfo(ret ? "保存成功" : "保存失败" + (string.IsNullOrEmpty(errorMsg) ? "" : ":" + errorMsg));
                if (ret)
                {
                    // Keeping the returned number makes later saves update this sheet. Approve
                    // refuses to run until this is set, so a sheet must be saved before it can be
                    // approved.
                    SelectSheetId = newSheetNo;
                }
                return ret;
            }
            catch (Exception ex)
            {
                LogRecorder.AddExceptionRec("调价单保存异常", "SaveAndApprove", "", ex.Message, ex);
                MessageHelper.ShowInfo(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 审核单据
        /// </summary>
        private bool Approve()
        {
            // Exceptions here, including those from the rights check and the cache reloads, are
            // logged, shown and returned as false.
            try
            {
                // An unsaved sheet has no id yet, so it cannot be approved.
                if (string.IsNullOrEmpty(SelectSheetId))
                {
                    MessageHelper.ShowInfo("单据没有保存,不能审核。");
                    return false;
                }
                Share.Log("进入调价单Approve", true);
                string newSheetNo = string.Empty, errorMsg = string.Empty;
                // Status "1" selects the approve path, which adds the approver, the approve date
                // and the rights check.
                bool ret = SaveOrApprove("1", ref newSheetNo, ref errorMsg);
                Share.Log((ret ? "审核成功" : "审核失败") + ",调价单Approve" + newSheetNo, true);
                // The message is built the same way as in Save: the error text is appended only on
                // failure and only when it is not empty.
                MessageHelper.ShowInfo(ret ? "审核成功" : "审核失败" + (string.IsNullOrEmpty(errorMsg) ? "" : ":" + errorMsg));
                if (ret)
                {
                    //审核成功后，刷下商品及门店商品缓存
                    SyncAssign.ReGetBranchItem();
                    // Both reloads run only after a successful approval and before the local state
                    // is reset.
                    SyncAssign.ReGetItem();

                    // After a successful approval the screen starts over as a new unsaved sheet.
                    // The id and flag are reset so the next save gets a fresh number.
                    SelectSheetId = string.Empty;
                    // ApproveFlag is already false to have passed Validation, so resetting it
                    // keeps the new blank sheet editable.
                    ApproveFlag = false;
                    leftItemListPrice1.ReInitItemList();
                }
                return ret;
            }
            catch (Exception ex)
            {
                LogRecorder.AddExceptionRec("调价单审核异常", "Approve", "", ex.Message, ex);
                MessageHelper.ShowInfo(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 保存或审核单据【保存是0，审核是1】
        /// </summary>
        /// <returns></returns>
        private bool SaveOrApprove(string status, ref string Id, ref string errorMsg)
        {
            // A new client is created for each call, and every server request below goes through
            // it.
            ClientApi clientApi = new ClientApi();
            PriceAdjust sheetInfo = new PriceAdjust();
            //保存单据ID
            Id = string.IsNullOrEmpty(SelectSheetId) ? clientApi.GetSheetNo("PA", User.posBranchId) : SelectSheetId;
            sheetInfo.Id = Id;
            sheetInfo.Type = "PA";//业务类型
            sheetInfo.PriceType = "11111"; //价格类型
            sheetInfo.PriceFlag = "2";//调价方式(重算)
            // The branch list is stored as the trimmed id plus a comma, for example "001" becomes
            // "001,". The history query in btnHistorySheets_Click matches this exact form, so the
            // two must change together.
            sheetInfo.BranchId = BaseUtil.VarToStr(User.posBranchId, "").Trim() + ",";//启用门店
            sheetInfo.EffectiveWay = "0";//生效方式
            sheetInfo.OperId = User.oper.Id;//操作员
            // Timestamps are local time, formatted as year-month-day with 24-hour hours, minutes
            // and seconds.
            sheetInfo.OperDate = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");//操作时间
            sheetInfo.OperBranchId = User.oper.BranchId;//操作机构
            // Any status other than "1" takes the save branch.
            if (status == "1")//审核
            {
                sheetInfo.ApproveOper = User.oper.Id;//审核员
                sheetInfo.ApproveDate = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");//审核日期
                sheetInfo.ApproveFlag = "1";//审核标识
            }
            else//保存
            {
                sheetInfo.ApproveOper = string.Empty;//审核员
                // A save still fills ApproveDate with the current time. Only ApproveOper is blank
                // and ApproveFlag is "0".
                sheetInfo.ApproveDate = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");//审核日期
                sheetInfo.ApproveFlag = "0";//审核标识
            }
            sheetInfo.EffectFlag = "0";//生效标识
            // This "1" is the value the history query filters on, so only sheets saved from this
            // screen can be reloaded in it.
            sheetInfo.IsPosCreate = "1";
            sheetInfo.Memo = "[" + User.posBranchName + "]门店POS生成商品调价单";//备注
            //生单明细
            List<ItemBranchEntity> l_ItemBranch = new List<ItemBranchEntity>();
            // One row is built for each item in ItemListAll, and only the new prices are sent. The
            // old prices held in PriceAdjustItem are not part of the rows.
            for (int i = 0; i < leftItemListPrice1.ItemListAll.Count; i++)//商品信息
            {
                #region 商品信息

                string itemName = BaseUtil.VarToStr(leftItemListPrice1.ItemListAll[i].ItemName).Trim();
                // Ids and barcodes are trimmed before they are sent.
                string ItemId = BaseUtil.VarToStr(leftItemListPrice1.ItemListAll[i].ItemId).Trim();
                string ItemBarcode = BaseUtil.VarToStr(leftItemListPrice1.ItemListAll[i].ItemBarcode).Trim();

                // The saved prices come from PriceAdjustItem, not from
                // SheetDetailItem.RetailPrice.
                double newRetailPrice = leftItemListPrice1.ItemListAll[i].PriceAdjustItem.NewRetailPrice;
                double newVipPrice = leftItemListPrice1.ItemListAll[i].PriceAdjustItem.NewVipPrice;
                double newVipPrice2 = leftItemListPrice1.ItemListAll[i].PriceAdjustItem.NewVipPrice2;
                double newVipPrice3 = leftItemListPrice1.ItemListAll[i].PriceAdjustItem.NewVipPrice3;
                double newVipPrice4 = leftItemListPrice1.ItemListAll[i].PriceAdjustItem.NewVipPrice4;
                double newVipPrice5 = leftItemListPrice1.ItemListAll[i].PriceAdjustItem.NewVipPrice5;
                // The boolean flag is sent as the text "1" or "0", matching the UnitBarcodeFlag
                // column the history query reads.
                bool IsItemBarcodeUnitFlag = leftItemListPrice1.ItemListAll[i].ItemBarcodeUnitFlag;
                #endregion 商品信息

                var branchItem = new ItemBranchEntity
                {
                    ItemId = ItemId,
                    BranchId = User.posBranchId,
                    Barcode = ItemBarcode,
                    RetailPrice = newRetailPrice,
                    VipPrice = newVipPrice,
                    VipPrice2 = newVipPrice2,
                    VipPrice3 = newVipPrice3,
                    VipPrice4 = newVipPrice4,
                    VipPrice5 = newVipPrice5,
                    UnitBarcodeFlag = IsItemBarcodeUnitFlag ? "1" : "0"
                };
                // Rows keep the list order, which matches the sequence order used when a sheet is
                // reloaded.
                l_ItemBranch.Add(branchItem);
            }


            if (status == "1")//审核
            {

                // The approval-rights check runs after the rows are built but before anything is
                // sent. If it fails, nothing is written and the server message is returned through
                // errorMsg for display.
                var hasApprovePower = clientApi.HasMuApproveOneLever(sheetInfo.BranchId, "PA", sheetInfo.ApproveOper);//调价单是PA
                // Result decides whether the send goes ahead, and Msg becomes the error text the
                // caller shows.
                var ret = hasApprovePower.Result;
                errorMsg = hasApprovePower.Msg;
                if (!ret) return false;
            }

            SaveAndApprovePriceAdjustRequest l_sr = new SaveAndApprovePriceAdjustRequest
            {
                PriceAdjust = sheetInfo,
                ItemBranchEntityList = l_ItemBranch
            };

            // The header and all rows go in one request, so a save or approve sends the whole list
            // as it stands now.
            bool retSaveOrApprove = clientApi.SaveAndApprovePriceAdjust(l_sr);
            // The server's boolean is passed back unchanged. errorMsg keeps whatever the rights
            // check set, or stays empty for a save.
            return retSaveOrApprove;
        }



        #endregion 单据操作

        /// <summary>
        /// 焦点切换到商品输入框
        /// </summary>

        private void lb_f5_Click(object sender, EventArgs e)
        {
            // Clicking the hint label, or pressing F5 while it shows, moves the caret into the
            // input box underneath it.
            this.InputItemTxt.Focus();
        }

        /// <summary>
        /// 点击清除按钮，清除数量输入框中的内容
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void uFullBoardNum1_eleClearClick(object sender, EventArgs e)
        {
            // The focused control is looked up within this form, so the keypad's clear button acts
            // on whichever input last had focus.
            Control con = ControlExt.GetFocusedControl(this);
            // Only text inputs are cleared. Any other focused control is left as it is.
            if (con is TextBox || con is UserControls.TextBox.TextBox_Float)
            {
                // Clearing the input box also raises TextChanged with empty text, which that
                // handler ignores.
                con.Text = "";
            }
        }

        private void uFullBoardNum1_eleenterClick(object sender, EventArgs e)
        {
            // The keypad's Enter behaves exactly like the Return key handled in ProcessCmdKey.
            EnterAtion();


        }

        private void uFullBoardNum1_eleNumClick(object sender, EventArgs e)
        {
            // ShowType "0" widens the keypad to a fixed 550 pixels.
            if (uFullBoardNum1.ShowType == "0")
            {
                // Other ShowType values fall back to the configured left-column width.
                uFullBoardNum1.Width = 550;
            }
            else
            {
                // The 3-pixel reduction applies only to a configured width. For example, weight
                // 400 gives 397, and weight 0 gives 320.
                uFullBoardNum1.Width = (_SysSetting.RetailStyle.RetailLeftWeight == 0 ? 320 : _SysSetting.RetailStyle.RetailLeftWeight - 3);
            }
        }

        private void InputItemTxt_TextChanged(object sender, EventArgs e)
        {
            // Text that is empty or only whitespace does nothing, so clearing the box never starts
            // a search.
            if (!string.IsNullOrEmpty(InputItemTxt.Text.Trim()))
            {
                // The quantity check is off when System_QuantityType is empty or "0". Otherwise
                // its value is the largest digit count treated as a quantity, and anything not
                // parsed as a number counts as 0.
                string value = BufferList.GetSysSettingById("System_QuantityType").Value;
                if (value != "" && value != "0")
                {
                    int len = 0;
                    int.TryParse(value, out len);
                    // Digits are counted with "0." and "." removed. For example "0.25" counts 2
                    // and "12345" counts 5. With a setting of 4, "1234" is taken as a quantity and
                    // not searched, while "12345" goes on to the item search.
                    int count = InputItemTxt.Text.Replace("0.", "").Replace(".", "").Length;
                    // Any text containing a dot is also treated as a quantity, whatever its
                    // length.
                    if (count <= len || InputItemTxt.Text.Contains("."))
                    {
                        //小于数量配置的位数则直接返回不操作。
                        return;
                    }
                }


                //必须都先判断；否则超过4位的数量输入(先输入)不进与列表查找
                if (InputItemTxt.Text.Trim().Length == 1)
                {
                    //第一个数字，进时间记录
                    dt = DateTime.Now;
                }
                else if (InputItemTxt.Text.Trim().Length == 2 && (DateTime.Now - dt).TotalMilliseconds > 100)
                {
                    // With two characters, a search runs only when more than 100 ms have passed
                    // since the first character. Faster input waits for more characters.
                    itemBox1.searchItemByCode(InputItemTxt.Text);
                }
                else if (InputItemTxt.Text.Trim().Length == 3 && (DateTime.Now - dt).TotalMilliseconds > 200)
                {
                    // Three characters need more than 200 ms since the first character before they
                    // search.
                    itemBox1.searchItemByCode(InputItemTxt.Text);
                }
                else if (InputItemTxt.Text.Trim().Length == 4 && (DateTime.Now - dt).TotalMilliseconds > 300)
                {
                    // Four characters need more than 300 ms, and longer text needs more than 900
                    // ms. dt is only set when the text is one character long, so text that becomes
                    // longer without passing through one character is timed from an earlier dt.
                    itemBox1.searchItemByCode(InputItemTxt.Text);
                }
                else if ((DateTime.Now - dt).TotalMilliseconds > 900)
                {
                    //按时间向列表查找
                    itemBox1.searchItemByCode(InputItemTxt.Text);
                }

            }
        }

        private void rightItemBox1_ItemClick(object sender, EventArgs e)
        {
            // A null sender is ignored, because the item id is read from the sender.
            if (null == sender) { }
            else
            {
                // The tile's Name holds the item id. A null sender is ignored.
                var itemId = (sender as UserControls.Btn.labItemSelect).Name;
                AddItemAction("click", itemId);
            }
        }

        private void EnterAtion()
        {
            // Enter in the input box adds an item. Anywhere else it moves the row selection down
            // and returns focus to the input box when the move succeeds.
            if (InputItemTxt.Focused)
            {
                // The raw text, not trimmed, is passed on as the input to decode.
                AddItemAction("input", InputItemTxt.Text);
            }
            else
            {
                // ItemMoveUpAndDown reports whether the selection moved. When it did not move,
                // focus stays where it is.
                bool moveDn = leftItemListPrice1.ItemMoveUpAndDown(Keys.Down);
                if (moveDn)
                {
                    InputItemTxt.Focus();
                }
            }
        }

        private void AddItemAction(string action, string itemId)
        {
            // An empty id or empty input returns without touching the input box.
            if (string.IsNullOrEmpty(itemId))
                return;

            // An action other than "click" or "input" does nothing.
            if (action == "click")
            {
                // A tile click passes the item id with exact search. Typed input uses the default
                // non-exact search. Both clear the box on success and select its text on failure
                // so it can be retyped.
                var isSuccess = AddItemToList(itemId, false, true);
                if (isSuccess)
                {
                    InputItemTxt.Text = "";
                }
                else
                {
                    InputItemTxt.Focus();
                    InputItemTxt.SelectAll();
                }
            }
            else if (action == "input")
            {
                // The default arguments leave balance barcodes off and use the non-exact search.
                var isSuccess = AddItemToList(itemId);
                if (isSuccess)
                {
                    InputItemTxt.Text = "";
                }
                else
                {
                    InputItemTxt.Focus();
                    InputItemTxt.SelectAll();
                }
            }
        }

        /// <summary>
        /// 添加商品到Grid
        /// </summary>
        /// <param name="inputStr">输入字符串</param>
        /// <param name="isUseBalance">是否允许使用电子称(称重商品条码)，默认true允许；false不允许，只到父类ParseItemStr函数，会把称重商品条码当做非称重商品解析</param>
        /// <param name="isIdsearch">是否精确查找（精确查找商品编码、商品条码、捷径码）</param>
        public bool AddItemToList(string inputStr, bool isUseBalance = false, bool isIdsearch = false, bool isShowServerItem = false,List<string> supplierItem=null)
        {

            try
            {
                // Steps run in order: decode the input, load this branch's prices, then add the
                // item. A missing item or failed price lookup stops the add before the list
                // changes.
                DecodeItems decoder = ItemFactory.CreateDecodeItem(inputStr, isUseBalance);
                // GetItemInfo is called with the exact-search flag from the caller and with Func
                // set to "PA".
                JalnoVo.Item itemInfo = decoder.GetItemInfo(isIdsearch, true, Func: "PA");
                if (itemInfo == null)
                {
                    // ExceptionInfo carries the text that the catch below logs and shows.
                    throw new ExceptionInfo("此商品不存在");
                }
                //赋值价格
                bool isGetPrice = new DorraVik.ItemBLL().SetItemPriceInfo(ref itemInfo, User.posBranchId);
                if (!isGetPrice)
                {
                    throw new ExceptionInfo("获取商品价格异常");
                }

                // The list control decides whether the item goes in, and its result is returned
                // unchanged.
                var isAddSuccess = leftItemListPrice1.AddItem(itemInfo);
                return isAddSuccess;
            }
            catch (ExceptionInfo E_Mess)
            {
                // A shown error is logged and displayed, and the method returns false.
                if (E_Mess.IsShow)
                {
                    Share.Log(E_Mess.Info, true);
                    MessageHelper.ShowInfo(E_Mess.Info);
                    return false;
                }
            }
            catch { }
            // An ExceptionInfo with IsShow false, or any other exception, falls through to here,
            // and the method returns true, so the caller clears the input box.
            return true;
        }

        /// <summary>
        /// 重写键盘事件
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="keyData"></param>
        /// <returns></returns>
        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, Keys keyData)
        {
            // Only key-down and system-key-down messages are handled, so each press acts once.
            if (msg.Msg == 0x100 || msg.Msg == 0x104)//表示有键按下
            {
                // e is built only to split keyData into KeyCode and Modifiers for the Ctrl+D test
                // below.
                KeyEventArgs e = new KeyEventArgs(keyData);
                switch (keyData)
                {
                    #region 单据操作
                    case Keys.Escape:
                        // Esc closes the form through the same handler as the close button.
                        this.btnClose_Click(null, null);
                        break;
                    case Keys.F2://焦点改变
                        // F2 does nothing while the input box is hidden for an approved sheet.
                        if (InputItemTxt.Visible)
                        {
                            InputItemTxt.Focus();
                        }
                        break;
                    case Keys.F5://焦点改变
                        // lb_f5 is visible only while the input box lacks focus, so F5 acts only
                        // then.
                        if (this.lb_f5.Visible)
                        {
                            this.lb_f5_Click(null, null);
                        }
                        break;
                        
                    case Keys.F8:
                        // F8 and F9 respect the Enabled state set from the operator's permissions
                        // on load.
                        if (this.btnSave.Enabled)
                        {
                            // Pressing F8 runs the same validation and save as the button.
                            this.btnSave_Click(null, null);
                        }
                        break;
                    case Keys.F9:
                        if (this.btnApprove.Enabled)
                        {
                            this.btnApprove_Click(null, null);

                        }
                        break;

                    case Keys.F10:
                        // F10 has no enabled check, because the history handler refuses offline
                        // use itself.
                        this.btnHistorySheets_Click(null, null);
                        break;

                 
                    #endregion 单据操作

                    case Keys.Up:
                        // Arrow keys move the row selection whichever control has focus, and the
                        // key still goes on to the base class afterwards.
                        leftItemListPrice1.ItemMoveUpAndDown(Keys.Up);
                        break;
                    case Keys.Down:
                        leftItemListPrice1.ItemMoveUpAndDown(Keys.Down);
                        break;
                    case Keys.Return:
                        // Return is handled here and by the keypad's Enter through the same
                        // method.
                        EnterAtion();
                        break;
                }
                // Ctrl+D is the only shortcut that stops the key here. Every other key, handled or
                // not, still goes on to the base class.
                if (e.Modifiers == Keys.Control && e.KeyCode == Keys.D)//单据删除
                {
                    // Ctrl+D runs the same validation, confirmation and delete as the delete
                    // button.
                    this.btnDelete_Click(null, null);
                    return true;
                }
            }
            // Every key except Ctrl+D, whether handled above or not, reaches the base form's
            // processing.
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// 关闭窗体事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClose_Click(object sender, EventArgs e)
        {
            // The form is closed first, then the exit is logged.
            Close();
            Share.Log("退出业务单据_PA", true);
        }

        #region Windows Form 设计器生成的代码

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            // components is only non-null when the designer added components, so the check
            // prevents disposing a null container.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The base form disposes its own controls after this form's container.
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Sheet_PriceAdjustInfoNew));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tlpBtn = new System.Windows.Forms.TableLayoutPanel();
            this.btnDelete = new BravoVo.UserControls.UButton();
            this.btnApprove = new BravoVo.UserControls.UButton();
            this.btnSave = new BravoVo.UserControls.UButton();
            this.btnHistorySheets = new BravoVo.UserControls.UButton();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.lb_f5 = new System.Windows.Forms.Label();
            this.InputItemTxt = new System.Windows.Forms.TextBox();
            this.leftItemListPrice1 = new BravoVo.UserControls.SheetInfo.LeftItemListPrice();
            this.panel6 = new System.Windows.Forms.Panel();
            this.panel7 = new System.Windows.Forms.Panel();
            this.itemBox1 = new ItemBox();
            this.panel3 = new System.Windows.Forms.Panel();
            this.uFullBoardNum1 = new BravoVo.UserControls.UFullBoardNumNew();
            this.panCon.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.tlpBtn.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.panel4.SuspendLayout();
            this.SuspendLayout();
            // 
            // lableTitle
            // 
            this.lableTitle.Size = new System.Drawing.Size(784, 54);
            this.lableTitle.Text = "调价单";
            // 
            // panCon
            // 
            this.panCon.Controls.Add(this.tableLayoutPanel1);
            this.panCon.Size = new System.Drawing.Size(796, 541);
            // 
            // panClose
            // 
            this.panClose.Location = new System.Drawing.Point(735, 0);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 320F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 1F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.tlpBtn, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.panel6, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.panel7, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.itemBox1, 2, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(3, 40, 3, 3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 1F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(796, 541);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // tlpBtn
            // 
            this.tlpBtn.ColumnCount = 4;
            this.tlpBtn.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tlpBtn.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tlpBtn.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tlpBtn.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tlpBtn.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpBtn.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpBtn.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpBtn.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpBtn.Controls.Add(this.btnDelete, 1, 0);
            this.tlpBtn.Controls.Add(this.btnApprove, 3, 0);
            this.tlpBtn.Controls.Add(this.btnSave, 2, 0);
            this.tlpBtn.Controls.Add(this.btnHistorySheets, 0, 0);
            this.tlpBtn.Dock = System.Windows.Forms.DockStyle.Right;
            this.tlpBtn.Location = new System.Drawing.Point(425, 494);
            this.tlpBtn.Name = "tlpBtn";
            this.tlpBtn.RowCount = 1;
            this.tlpBtn.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpBtn.Size = new System.Drawing.Size(368, 44);
            this.tlpBtn.TabIndex = 9;
            // 
            // btnDelete
            // 
            this.btnDelete.BackColor = System.Drawing.Color.White;
            this.btnDelete.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnDelete.BackgroundImage")));
            this.btnDelete.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnDelete.defaultBackImage = ((System.Drawing.Image)(resources.GetObject("btnDelete.defaultBackImage")));
            this.btnDelete.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnDelete.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.btnDelete.IsActive = 2;
            this.btnDelete.labColor = System.Drawing.Color.Black;
            this.btnDelete.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnDelete.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnDelete.labStrText = "删除 (Ctrl+D)";
            this.btnDelete.Location = new System.Drawing.Point(95, 1);
            this.btnDelete.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(86, 42);
            this.btnDelete.TabIndex = 143;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnApprove
            // 
            this.btnApprove.BackColor = System.Drawing.Color.White;
            this.btnApprove.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnApprove.BackgroundImage")));
            this.btnApprove.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnApprove.defaultBackImage = ((System.Drawing.Image)(resources.GetObject("btnApprove.defaultBackImage")));
            this.btnApprove.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnApprove.IsActive = 1;
            this.btnApprove.labColor = System.Drawing.Color.White;
            this.btnApprove.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnApprove.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnApprove.labStrText = "审核(F9)";
            this.btnApprove.Location = new System.Drawing.Point(279, 1);
            this.btnApprove.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.btnApprove.Name = "btnApprove";
            this.btnApprove.Size = new System.Drawing.Size(86, 42);
            this.btnApprove.TabIndex = 140;
            this.btnApprove.Click += new System.EventHandler(this.btnApprove_Click);
            // 
            // btnSave
            // 
            this.btnSave.BackColor = System.Drawing.Color.White;
            this.btnSave.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnSave.BackgroundImage")));
            this.btnSave.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnSave.defaultBackImage = ((System.Drawing.Image)(resources.GetObject("btnSave.defaultBackImage")));
            this.btnSave.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnSave.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.btnSave.IsActive = 2;
            this.btnSave.labColor = System.Drawing.Color.Black;
            this.btnSave.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnSave.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnSave.labStrText = "保存(F8)";
            this.btnSave.Location = new System.Drawing.Point(187, 1);
            this.btnSave.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(86, 42);
            this.btnSave.TabIndex = 138;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnHistorySheets
            // 
            this.btnHistorySheets.BackColor = System.Drawing.Color.White;
            this.btnHistorySheets.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnHistorySheets.BackgroundImage")));
            this.btnHistorySheets.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnHistorySheets.defaultBackImage = ((System.Drawing.Image)(resources.GetObject("btnHistorySheets.defaultBackImage")));
            this.btnHistorySheets.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnHistorySheets.IsActive = 1;
            this.btnHistorySheets.labColor = System.Drawing.Color.White;
            this.btnHistorySheets.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnHistorySheets.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnHistorySheets.labStrText = "历史单据(F10)";
            this.btnHistorySheets.Location = new System.Drawing.Point(1, 1);
            this.btnHistorySheets.Margin = new System.Windows.Forms.Padding(1);
            this.btnHistorySheets.Name = "btnHistorySheets";
            this.btnHistorySheets.Size = new System.Drawing.Size(90, 42);
            this.btnHistorySheets.TabIndex = 128;
            this.btnHistorySheets.Click += new System.EventHandler(this.btnHistorySheets_Click);
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 1;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Controls.Add(this.tableLayoutPanel3, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.leftItemListPrice1, 0, 0);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(3, 3);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 3;
            this.tableLayoutPanel1.SetRowSpan(this.tableLayoutPanel2, 3);
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 200F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(314, 535);
            this.tableLayoutPanel2.TabIndex = 2;
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.ColumnCount = 2;
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel3.Controls.Add(this.panel4, 0, 0);
            this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel3.Location = new System.Drawing.Point(0, 300);
            this.tableLayoutPanel3.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 1;
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tableLayoutPanel3.Size = new System.Drawing.Size(314, 35);
            this.tableLayoutPanel3.TabIndex = 8;
            // 
            // panel4
            // 
            this.panel4.BackgroundImage = global::BravoVo.Properties.Resources.InputBorder;
            this.panel4.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.tableLayoutPanel3.SetColumnSpan(this.panel4, 2);
            this.panel4.Controls.Add(this.lb_f5);
            this.panel4.Controls.Add(this.InputItemTxt);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel4.Location = new System.Drawing.Point(0, 0);
            this.panel4.Margin = new System.Windows.Forms.Padding(0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(314, 35);
            this.panel4.TabIndex = 3;
            // 
            // lb_f5
            // 
            this.lb_f5.AutoSize = true;
            this.lb_f5.BackColor = System.Drawing.SystemColors.Window;
            this.lb_f5.Font = new System.Drawing.Font("宋体", 12F);
            this.lb_f5.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.lb_f5.Location = new System.Drawing.Point(4, 9);
            this.lb_f5.Name = "lb_f5";
            this.lb_f5.Size = new System.Drawing.Size(216, 16);
            this.lb_f5.TabIndex = 2;
            this.lb_f5.Text = "(F5)输入商品编码或商品条码";
            this.lb_f5.Click += new System.EventHandler(this.lb_f5_Click);
            // 
            // InputItemTxt
            // 
            this.InputItemTxt.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.InputItemTxt.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.InputItemTxt.Font = new System.Drawing.Font("宋体", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.InputItemTxt.Location = new System.Drawing.Point(4, 6);
            this.InputItemTxt.Margin = new System.Windows.Forms.Padding(0);
            this.InputItemTxt.Name = "InputItemTxt";
            this.InputItemTxt.Size = new System.Drawing.Size(305, 23);
            this.InputItemTxt.TabIndex = 1;
            this.InputItemTxt.TextChanged += new System.EventHandler(this.InputItemTxt_TextChanged);
            // 
            // leftItemListPrice1
            // 
            this.leftItemListPrice1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.leftItemListPrice1.Location = new System.Drawing.Point(3, 3);
            this.leftItemListPrice1.Name = "leftItemListPrice1";
            this.leftItemListPrice1.Size = new System.Drawing.Size(308, 294);
            this.leftItemListPrice1.TabIndex = 9;
            // 
            // panel6
            // 
            this.panel6.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(199)))), ((int)(((byte)(201)))));
            this.panel6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel6.Location = new System.Drawing.Point(320, 0);
            this.panel6.Margin = new System.Windows.Forms.Padding(0);
            this.panel6.Name = "panel6";
            this.tableLayoutPanel1.SetRowSpan(this.panel6, 3);
            this.panel6.Size = new System.Drawing.Size(1, 541);
            this.panel6.TabIndex = 5;
            // 
            // panel7
            // 
            this.panel7.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(199)))), ((int)(((byte)(201)))));
            this.panel7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel7.Location = new System.Drawing.Point(321, 490);
            this.panel7.Margin = new System.Windows.Forms.Padding(0);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(475, 1);
            this.panel7.TabIndex = 6;
            // 
            // itemBox1
            // 
            this.itemBox1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(245)))), ((int)(((byte)(246)))));
            this.itemBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.itemBox1.Location = new System.Drawing.Point(321, 0);
            this.itemBox1.Margin = new System.Windows.Forms.Padding(0);
            this.itemBox1.Name = "itemBox1";
            this.itemBox1.Size = new System.Drawing.Size(475, 490);
            this.itemBox1.TabIndex = 7;
            // 
            // panel3
            // 
            this.panel3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.panel3.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.panel3.Location = new System.Drawing.Point(3, 407);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(252, 95);
            this.panel3.TabIndex = 1;
            // 
            // uFullBoardNum1
            // 
            this.uFullBoardNum1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(245)))), ((int)(((byte)(246)))));
            this.uFullBoardNum1.IsPosBack = false;
            this.uFullBoardNum1.Location = new System.Drawing.Point(5, 400);
            this.uFullBoardNum1.Margin = new System.Windows.Forms.Padding(0);
            this.uFullBoardNum1.Name = "uFullBoardNum1";
            this.uFullBoardNum1.ShowType = "3";
            this.uFullBoardNum1.Size = new System.Drawing.Size(306, 195);
            this.uFullBoardNum1.TabIndex = 9;
            this.uFullBoardNum1.eleClearClick += new System.EventHandler(this.uFullBoardNum1_eleClearClick);
            this.uFullBoardNum1.eleenterClick += new System.EventHandler(this.uFullBoardNum1_eleenterClick);
            this.uFullBoardNum1.eleNumClick += new System.EventHandler(this.uFullBoardNum1_eleNumClick);
            // 
            // Sheet_PriceAdjustInfoNew
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(251)))), ((int)(((byte)(251)))), ((int)(((byte)(251)))));
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Controls.Add(this.uFullBoardNum1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Sheet_PriceAdjustInfoNew";
            this.Text = "StocktakingInfo";
            this.TitleSize = new System.Drawing.Size(796, 54);
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.SheetInfoMain_Load);
            this.Controls.SetChildIndex(this.uFullBoardNum1, 0);
            this.panCon.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tlpBtn.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel3.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// tableLayoutPanel1 is public, and its first column width is set at runtime from the
        /// retail style setting.
        /// </summary>
        public System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        public System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.TableLayoutPanel tlpBtn;
        /// <summary>
        /// itemBox1 is public. It supplies both the tile clicks and the code search that
        /// InputItemTxt_TextChanged drives.
        /// </summary>
        public ItemBox itemBox1;
        /// <summary>
        /// InputItemTxt is hidden while an approved sheet is shown, and F2 and the Enter path both
        /// check its state.
        /// </summary>
        public System.Windows.Forms.TextBox InputItemTxt;
        /// <summary>
        /// The keypad's width changes at runtime, in the constructor and again on each number
        /// click.
        /// </summary>
        public BravoVo.UserControls.UFullBoardNumNew uFullBoardNum1;
        /// <summary>
        /// lb_f5's visibility follows input focus, and F5 uses it as the test for whether to act.
        /// </summary>
        protected System.Windows.Forms.Label lb_f5;
        private BravoVo.UserControls.UButton btnHistorySheets;
        /// <summary>
        /// btnSave.Enabled is set from the operator's rights on load and is also the test for F8.
        /// </summary>
        private BravoVo.UserControls.UButton btnSave;
        /// <summary>
        /// btnApprove.Enabled is set from the operator's rights on load and is also the test for
        /// F9.
        /// </summary>
        private BravoVo.UserControls.UButton btnApprove;
        private BravoVo.UserControls.UButton btnDelete;
        /// <summary>
        /// leftItemListPrice1 owns ItemListAll, the whole item list that save, approve, delete and
        /// history loading all read or reset.
        /// </summary>
        private BravoVo.UserControls.SheetInfo.LeftItemListPrice leftItemListPrice1;
        #endregion

    }
}
