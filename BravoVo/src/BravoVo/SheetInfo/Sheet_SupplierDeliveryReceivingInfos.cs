/*
 * Drives the purchase receiving sheet. The operator first picks either a source voucher (the
 * button labelled F3) or a supplier (F4); both fill the header text boxes. A voucher also has its
 * remaining quantities fetched into dt and loaded onto the item list through SheetAgent.
 * Validation rechecks connectivity, approval state, remaining voucher quantities and earlier use
 * of the voucher. Save, Approve and SaveAndApprove then run a per-item purchase price raise check,
 * build a ReceivingNote with the sheet details and send it to the shop service. Save puts the new
 * sheet id in SelectSheetId, which Approve requires, and GetHistoryList reloads a stored sheet
 * into the same fields. When a scale type is configured, a timer shows the scale's weight and
 * lights.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Linq;
using Quanerel.Core;
using MireLio.Contract.IShopService;
using ElleRio.Sheet;
using JalnoVo;
using BravoVo.App_Code;
using Newtonsoft.Json;
using PelroTor;

namespace BravoVo.SheetInfo
{
    public partial class Sheet_SupplierDeliveryReceivingInfos : SheetItemBasePage
    {
        /// <summary>
        /// 称重插件的值
        /// </summary>
        public Dictionary<string, string> DictSacleParams;
        /// <summary>
        /// 验收入库单需不需要核单
        /// </summary>
        public string Purchase_ReceivingNote_CheckOrder = string.Empty;
        /// <summary>
        /// 验收入库单单价、数量高于源单，是否允许保存
        /// </summary>
        public string Purchase_ReceivingNote_CheckOrderQty = string.Empty;
        /// <summary>
        /// 应付款天数
        /// </summary>
        public string Purchase_ReceivingNote_PayDays = string.Empty;

        /// <summary>
        /// Adds extra extended window style bits to the form's window parameters, one of them only
        /// when the system setting IsXpOr2003 is "true".
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // Bitwise OR keeps every extended style set by the base class and adds this bit on
                // top.
                cp.ExStyle |= 0x02000000;
                // The comparison is with the exact lowercase string "true", so "True" or "1"
                // leaves the second bit unset.
                if (_SysSetting.IsXpOr2003 == "true")
                    cp.ExStyle |= 0x00080000;

                return cp;
            }
        }


        /// <summary>
        /// 称重仪用到的timer
        /// </summary>
        public System.Windows.Forms.Timer WeightTimer = null;
        /// <summary>
        /// The scale type field that WeightTimer_Tick passes to GetScaleReturnParams. Info_Load
        /// reads the setting into a local variable of the same name, so this field keeps its
        /// initial empty string unless other code assigns it.
        /// </summary>
        private string Retail_WeighScale_Type = "";
        /// <summary>
        /// Filled by UIControl in Info_Load. Its "Interval" entry becomes the scale timer interval.
        /// </summary>
        public Dictionary<string, string> controlParams = new Dictionary<string, string>();
        /// <summary>
        /// Voucher detail rows from GetVoucherTable. It stays null after ShowSelectOne resets it if
        /// the service is offline or no voucher id is set.
        /// </summary>
        public DataTable dt = null;
        /// <summary>
        /// Draft file name built from the POS branch id and the operator id, so each branch and
        /// operator pair gets its own file. It is handed to LoadVoucherTable when a voucher is
        /// chosen.
        /// </summary>
        public String DraftfileName2 = "\\supplierDeliveryReceivingInfo2_" + User.posBranchId + "_" + User.oper.Id + ".xml";
        public Sheet_SupplierDeliveryReceivingInfos()
        {
            // Builds the controls first, because the price flag below writes to leftItemList1.
            InitializeComponent();
            //是否可以输入单价
            if (User.oper.PurchasePriceFlag == "1")
            {
                // Only an operator whose PurchasePriceFlag is exactly "1" may type unit prices on
                // item lines.
                leftItemList1.ItemPriceCanInput = true;
            } 
        }

        public bool UseWeightScale = false;

        /// <summary>
        /// Click handler of the button labelled F3 (enterCon1). It refuses to open the voucher
        /// picker while MainMenuForm.isInternetOld is false.
        /// </summary>
        private void btn_VoucherId_eleClick(object sender, EventArgs e)
        {
            if (!MenuSetting.MainMenuForm.isInternetOld)
            {
                MessageHelper.ShowInfo("断网，无法选择");
                return;
            }
            // Calls the same override that the base page can also reach, so both routes share the
            // item-count guard.
            ShowSelectOne();
        }

        //选择供应商
        private void btn_SupplierId_eleClick(object sender, EventArgs e)
        {
            // Click handler of btn_SupplierId. It uses the same isInternetOld offline guard as the
            // voucher button before opening the supplier picker.
            if (!MenuSetting.MainMenuForm.isInternetOld)
            {
                MessageHelper.ShowInfo("断网，无法选择");
                return;
            }
            ShowSelectTwo();
        }

        /// <summary>
        /// Lets the operator pick a source voucher and loads its lines. It is blocked once any item
        /// is on the sheet, so lines from two sources never mix.
        /// </summary>
        protected override void ShowSelectOne()
        {
            if (SheetAgent.ItemListAll.Count > 0)
            {
                MessageHelper.ShowInfo("已经有商品，不能修改单号");
                return;
            }
            SheetInfoForm.SelectVoucher selectVoucher = new SheetInfoForm.SelectVoucher(SheetAgent.sheetType);
            if (selectVoucher.ShowDialog() == DialogResult.OK)
            {            
                // Clears the current sheet before loading so that earlier lines do not remain with
                // the new voucher.
                SheetAgent.ClearControls();
                txt_VoucherId.Text = selectVoucher.VoucherId;
                // The supplier box takes the picker's DCBranch value, which satisfies
                // OnAddItemValidation without a separate supplier choice.
                txt_SupplierId.Text = selectVoucher.DCBranch;
                // Resetting dt first means a failed or skipped fetch in GetVoucherTable hands
                // null, not the previous voucher's table, to LoadVoucherTable.
                dt = null;
                GetVoucherTable();
                // Loads the fetched rows as "CG" sheet lines into panel2, using the per-operator
                // draft file.
                SheetAgent.LoadVoucherTable(dt, DraftfileName2, panel2, "CG");
                this.Focus();
            }
        }

        /// <summary>
        /// Lets the operator pick a supplier for a receipt without a voucher. Like ShowSelectOne,
        /// it is blocked once items exist.
        /// </summary>
        protected override void ShowSelectTwo()
        {
            if (SheetAgent.ItemListAll.Count > 0)
            {
                MessageHelper.ShowInfo("已经有商品，不能修改供应商");
                return;
            }
            SheetInfoForm.SelectSupplier selectSupplier = new SheetInfoForm.SelectSupplier();
            if (selectSupplier.ShowDialog() == DialogResult.OK)
            {
                // Only a sheet that was built from a voucher is cleared; a supplier change on an
                // empty supplier-only sheet needs no clearing.
                if (txt_VoucherId.Text.Length > 0) //如果单号不为空则清除所有行
                {
                    SheetAgent.ClearControls();
                }
                // Choosing a supplier drops any voucher id, so later saves run with an empty
                // VoucherId and skip the order status check.
                txt_VoucherId.Text = "";
                txt_SupplierId.Text = selectSupplier._SupplierIdAndName;
                // SheetAgent gets the key part that DecodeKeyAsStr takes from the displayed
                // supplier text. The text box keeps the full picker value.
                SheetAgent.SupplierId = txt_SupplierId.Text.DecodeKeyAsStr();
                // Marks the draft as changed so the new supplier is kept with it.
                SheetAgent.isUpdateDraft = true;
            }
        }


        /// <summary>
        /// Fetches the open lines of the voucher in txt_VoucherId into dt through the shop service.
        /// Validation calls it again to compare entered quantities with the current server figures.
        /// </summary>
        public void GetVoucherTable()
        {
            // Uses isInternet, unlike the buttons, which check isInternetOld. When offline, dt is
            // left as it was.
            if (!MenuSetting.MainMenuForm.isInternet)
            {
                MessageHelper.ShowInfo("断网无法获取单据明细");
                return;
            }
            if (txt_VoucherId.Text.Length > 0)
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                // Qty is the open quantity in the line's unit: ActualQty 24 with UnitFactor 12
                // gives 2. ItemName falls back to the item name when no barcode unit row exists,
                // and to item name plus unit name in brackets when the barcode name is blank.
                // RetailPrice prefers the branch barcode price, then the barcode price, then the
                // item price.
                param.Add("Columns", @" a.Sequence as Sequence,a.ItemId as ItemId,a.ActualQty/a.UnitFactor as Qty,a.SheetId,a.ActualPrice, a.UnitFactor as  UnitFactor,a.Barcode ,b.ValuationFlag,
                                              case when rtrim(e.BarcodeName) is null then b.Name
					                                                else case when rtrim(e.BarcodeName) = ''
							                                                then b.Name + '('+f.Name+')'
							                                                else e.BarcodeName
						                                                end
				                                                end ItemName ,   
                                              case when e.itemId  is null    then  b.RetailPrice  else IsNULL(h.RetailPrice,e.RetailPrice)  end  RetailPrice,a.CsItemJSON ");
                // Joins supplier delivery lines and purchase order lines into one source, each
                // reduced by what was already received. Example: ActualQty 10 with ReceivedQty 4
                // leaves 6, and a null ReceivedQty counts as 0.
                param.Add("Table", @"(select UnitFactor,Barcode, BranchId, Sequence,ItemId,ActualQty -isnull(ReceivedQty,0) as ActualQty,SheetId,ActualPrice,CsItemJSON from  SupplierDeliveryEntry 
                                                 union all
                                            select  UnitFactor,Barcode,PurchaseOrder.BranchId, Sequence,ItemId,ActualQty -isnull(ReceivedQty,0) as ActualQty,SheetId,ActualPrice,CsItemJSON from  PurchaseOrderEntry
                                                  left join    PurchaseOrder on  PurchaseOrderEntry.SheetId =  PurchaseOrder.Id
                                                ) a left join ItemBarcodeUnit e on  a.ItemId = e.ItemId and a.Barcode = e.Barcode
                                                    left join Unit f on f.Id = e.UnitId 
                                                    left join ItemBarcodeUnitBranch h on h.itemId =e.ItemId  and a.BranchId = h.BranchId and h.Barcode = a.Barcode");
                // The voucher id is passed separately as "Param". The Where clause keeps only rows
                // whose branch equals the POS storage id.
                param.Add("Param", txt_VoucherId.Text);
                param.Add("Where", string.Format(" and a.BranchId='{0}'", User.posStorageId));

                // A new service channel is built for each call here. The same pattern is used in
                // every method of this class.
                IShopWCFService wcfClient = BravoVo.WCF.Common.ChannelService.BuilderService<IShopWCFService>(true);
                dt = wcfClient.GetVoucherTable(param);
            }
        }
       

        /// <summary>
        /// Sets the sheet type "CG" and function id, caches three receiving settings, loads the
        /// item search box and, when a scale type is configured, starts the weight timer.
        /// </summary>
        protected override void Info_Load()
        {
            title = "采购收货";

            Share.Log("进入采购收货Info_Load", true);
            SheetAgent.sheetType = "CG";
            SheetAgent.FuncId = "0835";
            // These settings are read once here. Later changes to them only take effect after the
            // page loads again.
            Purchase_ReceivingNote_CheckOrder = BufferList.GetSysSettingById("Purchase_ReceivingNote_CheckOrder").Value;
            Purchase_ReceivingNote_CheckOrderQty = BufferList.GetSysSettingById("Purchase_ReceivingNote_CheckOrderQty").Value;
            Purchase_ReceivingNote_PayDays = BufferList.GetSysSettingById("Purchase_ReceivingNote_PayDays").Value;     
            //商品查询加载数据
            itemBox1.LoadItemBox(true,false,false,"");

            //称重仪启动
            string Retail_WeighScale_Type = BufferList.GetSysSettingById("Retail_WeighScale_Type").Value;
            // Scale type "0" or an empty value disables the balance in SheetAgent and hides the
            // light and weight panels.
            if (Retail_WeighScale_Type == "0" || string.IsNullOrEmpty(Retail_WeighScale_Type))
            {
                SheetAgent.isUseBalance = false;
                tableLayoutPanelLightType.Visible = false;
                panel_WeightNum.Visible = false;
            }
            else
            {
                SheetAgent.isUseBalance = true;
                try
                {
                    // UIControl fills controlParams for this scale type. A missing "Interval"
                    // entry or a failed conversion throws, gets logged, and leaves WeightTimer
                    // null, so OnClosed skips it.
                    CalculateWeightScale.weightCalculateFactory.UIControl(Retail_WeighScale_Type, controlParams);
                    WeightTimer = new Timer();
                    WeightTimer.Interval = controlParams["Interval"].VarToInt();
                    WeightTimer.Enabled = true;
                    // The handler is attached after Enabled is set. This is fine because no tick
                    // can run until the load method returns to the message loop.
                    WeightTimer.Tick += new EventHandler(WeightTimer_Tick);
                }
                catch (Exception ex)
                {
                    PriroVex.LogRecorder.AddExceptionRec("Sheet_SupplierDeliveryReceivingInfo", "Info_Load", "", ex.Message, ex);
                }
            }
            // When receipts must be checked against orders ("1"), the supplier button is hidden,
            // leaving the voucher button as the visible way to fill the header.
            if (Purchase_ReceivingNote_CheckOrder == "1")
            {
                btn_SupplierId.Visible = false;
            }
        }

        #region 保存审核方法相关
        /// <summary>
        /// 保存或审核前验证
        /// </summary>
        /// <returns></returns>
        protected override bool Validation()
        {
            // Checks, in order, that the service is reachable, that the sheet is not approved,
            // that a header exists, the base SheetAgent rules, the server approval state, voucher
            // quantities and earlier use of the voucher. Any failure shows a message and returns
            // false.
            Share.Log("进入采购收货Validation", true);
            if (!MenuSetting.MainMenuForm.isInternet)
            {
                MessageHelper.ShowInfo("断网不可以保存或审核");
                return false;
            }
            if (ApproveFlag)
            {
                MessageHelper.ShowInfo("单据是已审核状态,不能保存或审核。");
                return false;
            }
            // Both boxes must be empty to fail. A voucher choice fills the supplier box, so either
            // picker passes.
            if (string.IsNullOrEmpty(txt_VoucherId.Text) && string.IsNullOrEmpty(txt_SupplierId.Text))
            {
                MessageHelper.ShowInfo("请选择供应商");
                return false;
            }

            if (!SheetAgent.Validation(false))
                return false;
            IShopWCFService wcfClient = BravoVo.WCF.Common.ChannelService.BuilderService<IShopWCFService>(true);
            //是否是审核状态
            if (!string.IsNullOrEmpty(SelectSheetId))
            {
                // For a saved sheet, this asks the server whether it was approved since it was
                // loaded. Any returned row blocks the save.
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("SqlColumns", "1");
                param.Add("SqlFromTables", @" ReceivingNote a ");
                // Single quotes in the sheet id are doubled so the id stays inside the SQL string
                // literal.
                param.Add("SqlWhere", "and a.Id='" + SelectSheetId.Replace("'", "''") + "' and a.ApproveFlag ='1'");

                DataTable dtReceving = wcfClient.GetTableBySql(param);
                if (dtReceving != null && dtReceving.Rows.Count > 0)
                {
                    MessageHelper.ShowInfo("单据已被审核,不能执行保存或审核操作。");
                    return false;
                }
            }
            ////再次验证收货单的数量不允许大于原单
            if (SheetAgent.ItemListAll.Count > 0)
            {
                

                // Refetches the voucher lines so the check uses the server's current open
                // quantities, not those seen when the voucher was chosen.
                GetVoucherTable();
                if (dt != null && !string.IsNullOrEmpty(txt_VoucherId.Text))
                {
                    StringBuilder message = new StringBuilder();
                    int errorCount = 0;

                    //1根据我输入则明细行在dt种找数据，看我输入的数量是否大于原dt数量
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // Each voucher row is matched to sheet lines by trimmed ItemId. Rows with
                        // no matching line are skipped.
                        if (SheetAgent.ItemListAll.Where(a => a.ItemId == dt.Rows[i]["ItemId"].ToString().Trim()).Count() > 0)
                        {
                            //款码，比较款型数量
                            if (!string.IsNullOrWhiteSpace(dt.Rows[i]["CsItemJSON"].ToString()))
                            {
                                // Style-code rows carry per-colour and size quantities in
                                // CsItemJSON. Each sheet line of the item is compared with the
                                // entry that has the same ItemId, ColorId and SizeId.
                                var model = SheetAgent.ItemListAll.Where(a => a.ItemId == dt.Rows[i]["ItemId"].ToString().Trim()).ToList();
                                string CsItemJSON = dt.Rows[i]["CsItemJSON"].ToString();
                                List<CSItemNum> csNum = JsonConvert.DeserializeObject<List<CSItemNum>>(CsItemJSON);
                                foreach (var item in model)
                                {                                  
                                    CSItemNum csQty = csNum.Where(x => x.ItemId == item.ItemId && x.Cid == item.ColorId && x.Sid == item.SizeId).FirstOrDefault();
                                    // The check is active only when
                                    // Purchase_ReceivingNote_CheckOrderQty is "1". Example: 6
                                    // received against 5 open for that colour and size adds an
                                    // error.
                                    if (Purchase_ReceivingNote_CheckOrderQty == "1" && item.ItemQuantity > csQty.Qty)
                                    {
                                        errorCount++;
                                        // Errors after the first are separated by ";" so they can
                                        // all show in one message.
                                        if (errorCount > 1)
                                            message.Append(";");
                                        message.Append("序号为" + item.SeqNum+"的"+item.ItemName + "的收货数量不允许大于原单数量"+csQty.Qty);
                                    }
                                }                              
                            }
                            else
                            {
                                // For plain items, only the first sheet line with this ItemId is
                                // compared with the row's Qty, which is already divided by
                                // UnitFactor.
                                SheetDetailItem item = SheetAgent.ItemListAll.Where(a => a.ItemId == dt.Rows[i]["ItemId"].ToString().Trim()).First();
                                if (Purchase_ReceivingNote_CheckOrderQty == "1" && item.ItemQuantity > Convert.ToDouble(dt.Rows[i]["Qty"]))
                                {
                                    errorCount++;
                                    if (errorCount > 1)
                                        message.Append(";");
                                    message.Append("序号为" + item.SeqNum + "的" + item.ItemName + "的收货数量不允许大于原单数量" + Convert.ToDouble(dt.Rows[i]["Qty"]));
                                }
                            }
                        }
                    }
                    // Any collected error is logged, shown and blocks the save.
                    if (message.ToString().Length > 0)
                    {
                        Share.Log("采购收货Validation：" + message.ToString(), true);
                        MessageHelper.ShowInfo(message.ToString());
                        return false;
                    }
                }
            }
            // Voucher ids containing "PZ" skip the check for an earlier receipt.
            if (!txt_VoucherId.Text.Trim().Contains("PZ"))
            {
                //历史单据时有值，订单没有值
                string isHasQuote = string.Empty;
                //验证在输入单号的同时已经保存了单据入库
                if (!string.IsNullOrEmpty(txt_VoucherId.Text.Trim()) && wcfClient.IsPosVoucherHasQuote(SheetAgent.sheetType, txt_VoucherId.Text.Trim(), ref isHasQuote))
                {
                    // If the service reports the voucher as already received, the sheet and header
                    // are cleared. The service's reason, returned through isHasQuote, is then
                    // shown.
                    SheetAgent.ClearControls();
                    txt_VoucherId.Text = string.Empty;
                    txt_SupplierId.Text = string.Empty;
                    MessageHelper.ShowInfo(isHasQuote);
                    return false;
                }
            }
            Share.Log("采购收货Validation_成功", true);
            return true;
        }
        /// <summary>
        /// Blocks adding items until the supplier box has text. Choosing a voucher also fills it,
        /// so either picker unlocks item entry.
        /// </summary>
        protected override bool OnAddItemValidation(Item currentItem)
        {
            if (string.IsNullOrEmpty(txt_SupplierId.Text))
            {
                MessageHelper.ShowInfo("请选择供应商或单号后再选择商品");
                return false;
            }
            return true;
        }
        /// <summary>
        /// 保存
        /// </summary>
        /// <returns></returns>
        protected override bool Save()
        {
            try
            {
                Share.Log("进入采购收货Save", true);
                string sheetId = string.Empty;
                string errorMsg = string.Empty;
                // Status "0" saves without approving. sheetId comes back as the reused or newly
                // issued sheet number.
                bool isSaveSuccess = SaveOrApprove("0", ref sheetId, ref errorMsg);
                Share.Log((isSaveSuccess ? "保存成功" : "保存失败") + ",采购收货Save" + sheetId, true);
                MessageHelper.ShowInfo((isSaveSuccess ? "保存成功" : "保存失败" + (string.IsNullOrEmpty(errorMsg) ? "" : ":" + errorMsg)));
                if (isSaveSuccess)
                {
                    // Keeping the id lets a later Save update the same sheet, lets Approve run at
                    // all, and lets Validation check its server approval state.
                    SelectSheetId = sheetId;
                }
                return isSaveSuccess;
            }
            catch (Exception ex)
            {
                PriroVex.LogRecorder.AddExceptionRec("采购收货保存异常", "SaveAndApprove", "", ex.Message, ex);
                MessageHelper.ShowInfo(ex.Message);
                return false;
            }
        }
        /// <summary>
        /// 审核
        /// </summary>
        /// <returns></returns>
        protected override bool Approve()
        {
            try
            {
                // Approval needs a sheet saved first, because SaveOrApprove reuses SelectSheetId
                // as the sheet number.
                if (string.IsNullOrEmpty(SelectSheetId))
                {
                    MessageHelper.ShowInfo("单据没有保存,不能审核。");
                    return false;
                }
                Share.Log("进入采购收货Approve", true);
                string sheetId = string.Empty;
                string errorMsg = string.Empty;
                bool isApproveSuccess = SaveOrApprove("1", ref sheetId, ref errorMsg);
                Share.Log((isApproveSuccess ? "审核成功" : "审核失败") + ",采购收货Approve" + sheetId, true);
                MessageHelper.ShowInfo((isApproveSuccess ? "审核成功" : "审核失败" + (string.IsNullOrEmpty(errorMsg) ? "" : ":" + errorMsg)));
                if (isApproveSuccess)
                {
                    // Prints only when the SheetAutoPrint setting trims to "1".
                    string sheetAutoPrintStatus = BufferList.GetSysSettingById("SheetAutoPrint").Value;
                    if (sheetAutoPrintStatus != null && sheetAutoPrintStatus.Trim() == "1")
                    {
                        // ApproveFlag is set true just for the printout and reset to false below,
                        // after SelectSheetId is cleared.
                        ApproveFlag = true;
                        Print(); //审核成功后自动调用打印机
                    }
                    SelectSheetId = string.Empty;
                    // A fresh item list replaces the approved one, so the next sheet starts with
                    // no lines from it.
                    leftItemList1.ReInitItemList(); //添加完商品后new一个新的leftItemList1，防止出现串单
                    ApproveFlag = false;
                    txt_VoucherId.Text = "";
                    txt_SupplierId.Text = "";
                    lbl_SheetMemo.Text = "";
                }
                return isApproveSuccess;
            }
            catch (Exception ex)
            {
                PriroVex.LogRecorder.AddExceptionRec("采购收货单审核异常", "Approve", "", ex.Message, ex);
                MessageHelper.ShowInfo(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 保存或审核
        /// </summary>
        /// <param name="status">保存状态 审核状态:1 否则是保存</param>
        /// <param name="Id">生成的主键Id</param>
        /// <param name="errorMsg">错误信息</param>
        /// <returns></returns>
        private bool SaveOrApprove(string status, ref string Id, ref string errorMsg)
        {
            // 当新增单据供应商添加进销货商品进价时，需要对进价进行验证，判断录入的进货是否在调价权限中。 
            foreach (SheetDetailItem item in SheetAgent.ItemListAll)
            {
                // Each line's entered price is compared with the supplier's purchase price from
                // the service. The check runs only when the operator's raise flag is "1", the
                // entered price is higher and the reference price is above 0. A rate of 0 rejects
                // any raise. Otherwise the limit is (rate/100 + 1) times the price, so rate 20 on
                // 10.00 allows up to 12.00 and rejects 12.50.
                IShopWCFService wcfClient = BravoVo.WCF.Common.ChannelService.BuilderService<IShopWCFService>(true);
                double purchasePrice = wcfClient.GetItemPurchasePrice("CG", txt_SupplierId.Text.DecodeKeyAsStr(), User.posBranchId, item.ItemId, item.ItemBarcode);//该供应商对应的进价
                double inputPrice = item.PurchasePrice;
                double PurchasePriceRaiseRate = User.oper.PurchasePriceRaiseRate;
                if (User.oper.PurchasePriceRaiseRateFlag == "1" && inputPrice > purchasePrice && purchasePrice > 0)
                {
                    if (PurchasePriceRaiseRate == 0)
                    {
                        errorMsg = "您没有调高进价的权限，序号为" + item.SeqNum.ToString() + "的" + item.ItemName + "原进价是" + purchasePrice.ToString() + "，录入进价是" + inputPrice.ToString() + "。";
                        return false;
                    }
                    else
                    {
                        if (inputPrice > ((PurchasePriceRaiseRate / 100) + 1) * purchasePrice)
                        {
                            errorMsg = "您已经超出调价权限范围，序号为" + item.SeqNum.ToString() + "的" + item.ItemName + "原进价是" + purchasePrice.ToString() + "，录入进价是" + inputPrice.ToString() + "。";
                            return false;
                        }
                    }
                }
            }
            Share.Log("进入采购收货SaveAndApprove", true);
            IShopWCFService _WCFService = BravoVo.WCF.Common.ChannelService.BuilderService<IShopWCFService>(true);
            // Without a voucher, the order status check is skipped by treating the status as "1".
            string status2 = "1";
            if (!string.IsNullOrEmpty(txt_VoucherId.Text))
                status2 = _WCFService.GetPurchaseOrderStatus(txt_VoucherId.Text);
            //订单验证通过才可以保存
            if (status2 == "1")
            {
                // A saved sheet keeps its number. A new one gets a "PI" number for the POS branch.
                Id = string.IsNullOrEmpty(SelectSheetId) ? _WCFService.GetSheetNo("PI", User.posBranchId) : SelectSheetId;
                string supplierId = txt_SupplierId.Text.DecodeKeyAsStr();
                string salerMan = _WCFService.GetSupplierSalesman(supplierId);

                ReceivingNote model = new ReceivingNote()
                {
                    Id = Id,
                    Type = "PI",
                    BranchId = User.posBranchId,
                    VoucherId = txt_VoucherId.Text,
                    SupplierId = supplierId,
                    Amount = SheetAgent.leftItemList.SumAmt(),
                    SaleWay = "A",
                    TaxAmt = 0
                };

                // The pay date is today plus the configured number of days after VarToInt
                // conversion. Example: "30" on the 1st gives the 31st of a 31-day month.
                model.PayDate = DateTime.Now.AddDays(Purchase_ReceivingNote_PayDays.VarToInt()).ToString("yyyy-MM-dd");
                model.SalesMan = salerMan;
                model.OperId = User.oper.Id;
                model.OperBranchId = User.oper.BranchId;
                model.OperDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
                // Approval fields are filled only for status "1". A plain save sends "0" and empty
                // approver and date.
                model.ApproveFlag = status == "1" ? "1" : "0";
                model.ApproveOper = status == "1" ? User.oper.Id : string.Empty;
                model.ApproveDate = status == "1" ? DateTime.Now.ToString("yyyy-MM-dd HH:mm") : string.Empty;
                model.ReconciliationFlag = "0";
                model.StageId = "";
                model.Memo = GetSheetMemo("验收入库单");
                model.PrintCount = 0;

                List<SheetDetail> details = SheetAgent.GetDetail();
                //处理保存审核事件
                bool success = _WCFService.SaveAndApproveSupplierDeliveryReceiving(model, details, User.oper.PurchasePriceFlag);
                // Auto printing here happens only after a plain save. After an approval, Approve
                // decides printing from the SheetAutoPrint setting.
                if (success && status == "0")
                {
                    //保存自动打印验收单               
                    SheetAgent.AutoPrint("采购收货单", model.Id, details,
                        new Dictionary<string, string> { { "供 应 商:",txt_SupplierId.Text.DecodeValueAsStr() }, { "备    注:", GetSheetMemo()}});
                }

                return success;
            }
            else
            {
                Share.Log("订单未生效或已终止" + txt_VoucherId.Text, true);
                errorMsg = "订单未生效或已终止,保存审核失败";
                return false;
            }
        }
        #endregion
        #region 历史单查询处理
        /// <summary>
        /// Opens a "CG" history picker and loads the chosen ReceivingNote with its lines. Editing
        /// is enabled only when the sheet is not approved.
        /// </summary>
        protected override void GetHistoryList()
        {
            SheetInfoForm.SelectHistorySheet historyFm = new SheetInfoForm.SelectHistorySheet("CG");
            if (historyFm.ShowDialog() == DialogResult.OK)
            {
                IShopWCFService wcfClient = BravoVo.WCF.Common.ChannelService.BuilderService<IShopWCFService>(true);
                string sheetId = historyFm.SheetId;
                if (string.IsNullOrEmpty(sheetId))
                {
                    return;
                }
                Dictionary<string, string> param = new Dictionary<string, string>();
                // RetailPrice takes the first one found among the branch barcode unit, the barcode
                // unit, the item branch and the item itself. ItemBarcodeUnitFlag is 1 when a
                // barcode unit row exists.
                param.Add("SqlColumns", @"a.Id,a.Type,a.VoucherId,a.BranchId,Branch.Name DCBranchName,a.SalesMan,a.Amount,a.OperId,a.OperBranchId,a.ApproveOper,a.ApproveFlag,a.StageId,a.Memo as Memo,
                                                b.Sequence SeqNum, b.ItemId,b.Barcode ItemBarcode,c.Name ItemName,b.ReceiveQty as ItemQuantity,
                                                case when ISNULL(ibub.ItemId,'')='' then case when  ISNULL(ibu.ItemId,'') ='' then  case when ISNULL(ib.ItemId,'') ='' then c.RetailPrice else ib.RetailPrice end else ibu.RetailPrice end else ibub.RetailPrice end as RetailPrice,
                                                b.UnitFactor as  DeliveryUnitFactor,c.ValuationFlag,
                                                b.CsItemJSON,a.SupplierId,s.Name as SupplierName,case when  ISNULL(ibu.ItemId,'') ='' then 0  else 1 end as ItemBarcodeUnitFlag,c.ThirdPartyId,u.Name as UnitName");
                param.Add("SqlFromTables", @" ReceivingNote a 
                                                    inner join Branch on a.BranchId =Branch.Id 
                                                    inner join ReceivingNoteEntry b on a.Id = b.SheetId 
                                                    left join Unit u on b.UnitId=u.Id
                                                    left join Item c on b.ItemId = c.Id 
                                                    left join Supplier s on a.SupplierId=s.Id 
                                                    left join ItemBranch ib on c.Id=ib.ItemId and ib.BranchId=a.BranchId   
                                                    left join ItemBarcodeUnit ibu on b.ItemId=ibu.ItemId and b.Barcode=ibu.Barcode 
                                                    left join itemBarcodeUnitBranch ibub on b.ItemId=ibub.ItemId and b.Barcode=ibub.Barcode and a.BranchId=ibub.BranchId");
                param.Add("SqlWhere", "and a.Id='" + sheetId.Replace("'", "''") + "'");
                param.Add("SqlOrder", " order by b.Sequence");
                DataTable dt = wcfClient.GetTableBySql(param);

                // An empty result means the sheet no longer matches the query, so nothing on the
                // page is changed.
                if (dt == null || dt.Rows.Count < 1)
                {
                    MessageHelper.ShowInfo("单据已变更，不能操作。");
                    return;
                }
                this.SelectSheetId = sheetId;
                // The approval state comes from the first row, since every row repeats the header
                // columns.
                ApproveFlag = dt.Rows[0]["ApproveFlag"].VarToStr() == "1" ;
                leftItemList1.ReSetItemList(!ApproveFlag);
                txt_VoucherId.Text = dt.Rows[0]["VoucherId"].VarToStr("");
                // Rebuilds the supplier text as "[id]name" from separate columns.
                txt_SupplierId.Text = "[" + dt.Rows[0]["SupplierId"].VarToStr() + "]" + dt.Rows[0]["SupplierName"].VarToStr();
                lbl_SheetMemo.Text = dt.Rows[0]["Memo"].VarToStr("").Trim();
                // An approved sheet hides item input and disables the item box. An open sheet
                // shows them again.
                if (ApproveFlag)
                {
                    InputItemTxt.Visible = false;
                    lb_f5.Visible = false;
                    itemBox1.Enabled = false;
                    this.Focus();
                }
                else
                {
                    InputItemTxt.Visible = true;
                    lb_f5.Visible = true;
                    itemBox1.Enabled = true;
                    this.Focus();
                }
                // SheetAgent fills the item list from the same table after the header is set.
                SheetAgent.ShowHistorySheet(dt);
            }
        }
        #endregion
        /// <summary>
        /// Saves and approves in one step. It repeats the per-item price raise check, then always
        /// requests a new "PI" number for the operator's branch, ignoring SelectSheetId. The
        /// approval fields are set directly.
        /// </summary>
        protected override bool SaveAndApprove()
        {
            try
            {
                foreach (SheetDetailItem item in SheetAgent.ItemListAll)
                {
                    IShopWCFService wcfClient = BravoVo.WCF.Common.ChannelService.BuilderService<IShopWCFService>(true);
                    double purchasePrice = wcfClient.GetItemPurchasePrice("CG", txt_SupplierId.Text.DecodeKeyAsStr(), User.posBranchId, item.ItemId, item.ItemBarcode);//该供应商对应的进价
                    double inputPrice = item.PurchasePrice;
                    double PurchasePriceRaiseRate = User.oper.PurchasePriceRaiseRate;

                    if (User.oper.PurchasePriceRaiseRateFlag == "1" && inputPrice > purchasePrice && purchasePrice > 0)
                    {
                        if (PurchasePriceRaiseRate == 0)
                        {
                            MessageHelper.ShowInfo("您没有调高进价的权限，序号为" + item.SeqNum.ToString() + "的" + item.ItemName + "原进价是" + purchasePrice.ToString() + "，录入进价是" + inputPrice.ToString() + "。");
                            return false;
                        }
                        else
                        {
                            if (inputPrice > ((PurchasePriceRaiseRate / 100) + 1) * purchasePrice)
                            {
                                MessageHelper.ShowInfo("您已经超出调价权限范围，序号为" + item.SeqNum.ToString() + "的" + item.ItemName + "原进价是" + purchasePrice.ToString() + "，录入进价是" + inputPrice.ToString() + "。");
                                return false;
                            }
                        }
                    }
                }
                Share.Log("进入采购收货SaveAndApprove", true);
                IShopWCFService _WCFService = BravoVo.WCF.Common.ChannelService.BuilderService<IShopWCFService>(true);
                string status = "1";
                if (!string.IsNullOrEmpty(txt_VoucherId.Text))
                   status = _WCFService.GetPurchaseOrderStatus(txt_VoucherId.Text);
                //订单验证通过才可以保存
                if (status == "1")
                {
                    string Id = _WCFService.GetSheetNo("PI", User.oper.BranchId);
                    string supplierId = txt_SupplierId.Text.DecodeKeyAsStr();
                    string salerMan = _WCFService.GetSupplierSalesman(supplierId);

                    ReceivingNote model = new ReceivingNote()
                    {
                        Id = Id,
                        Type = "PI",
                        BranchId = User.posBranchId,
                        VoucherId = txt_VoucherId.Text,
                        SupplierId = supplierId,
                        Amount = SheetAgent.leftItemList.SumAmt(),
                        SaleWay = "A",
                        TaxAmt = 0
                    };

                    model.PayDate = DateTime.Now.AddDays(Purchase_ReceivingNote_PayDays.VarToInt()).ToString("yyyy-MM-dd");
                    model.SalesMan = salerMan;
                    model.OperId = User.oper.Id;
                    model.OperBranchId = User.oper.BranchId;
                    model.OperDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
                    model.ApproveFlag = "1";
                    model.ApproveOper = User.oper.Id;
                    model.ApproveDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
                    model.ReconciliationFlag = "0";
                    model.StageId = "";
                    model.Memo = GetSheetMemo("验收入库单");
                    model.PrintCount = 0;
                    
                    List<SheetDetail> details = SheetAgent.GetDetail();


                    bool success = _WCFService.SaveAndApproveSupplierDeliveryReceiving(model, details, User.oper.PurchasePriceFlag);

                    // On success it prints and clears the header text boxes. Failure is reported
                    // here rather than returned as a message.
                    if (success)
                    {
                        Share.Log("保存审核成功,采购收货SaveAndApprove_" + Id, true);
                        MessageHelper.ShowInfo("保存审核成功");
                        SheetAgent.AutoPrint("采购收货单", model.Id, details,
                            new Dictionary<string, string> { { "供 应 商:", txt_SupplierId.Text.DecodeValueAsStr() }, { "备    注:", GetSheetMemo() } });
                        // Only the voucher and supplier boxes are cleared. The item list is left
                        // to the caller.
                        ClearHeader();
                    }
                    else
                    {
                        Share.Log("保存审核失败,采购收货SaveAndApprove_" + Id, true);
                        MessageHelper.ShowInfo("保存审核失败");
                    }
                    return success;
                }
                else
                {
                    Share.Log("订单未生效或已终止" + txt_VoucherId.Text, true);
                    MessageHelper.ShowInfo("订单未生效或已终止,保存审核失败");
                    return false;
                }
            }
            catch (Exception ex)
            {
                PriroVex.LogRecorder.AddExceptionRec("采购收货保存审核异常", "SaveAndApprove", "", ex.Message, ex);
                MessageHelper.ShowInfo(ex.Message);
                return false;
            }
        }

        //初始化head头部
        public void ClearHeader()
        {
            txt_VoucherId.Text = "";
            txt_SupplierId.Text = "";
        }
        #region 称重仪计时器
        /// <summary>
        /// Reads the scale once per tick. The timer is stopped on entry so a slow read cannot
        /// overlap the next tick, and it is started again at the end even after an exception.
        /// </summary>
        private void WeightTimer_Tick(object sender, EventArgs e)
        {
            WeightTimer.Stop();
            string weight = "0.000";
            string TareWeight = "0.000";
            bool isHasOverLoad = false;
            bool isBelowLoad = false;
            try
            {
                // The reader fills DictSacleParams. A missing key in the lookups below throws,
                // which the catch logs.
                CalculateWeightScale.weightCalculateFactory.GetScaleReturnParams(Retail_WeighScale_Type, out DictSacleParams);

                bool isStable = DictSacleParams["IsStable"].VarToBool();
                bool isZero = DictSacleParams["IsZero"].VarToBool();
                bool isSuttle = DictSacleParams["IsSuttle"].VarToBool();
                isHasOverLoad = DictSacleParams["IsOverLoad"].VarToBool();
                isBelowLoad = DictSacleParams["IsBelowLoad"].VarToBool();
                weight = DictSacleParams["Weight"].Trim().VarToStr();
                // A bare "0" is shown as "0.000" to match the format of other readings.
                weight = weight == "0" ? "0.000" : weight;
                TareWeight = DictSacleParams["TareWeight"].Trim().VarToStr();
                TareWeight = TareWeight == "0" ? "0.000" : TareWeight;

                // SheetAgent gets the raw weight string and the stability flag, so weighed lines
                // use the latest reading.
                SheetAgent._IsStable = isStable;
                SheetAgent._weight = weight;
                // Removes " kg" and formats to three decimals: "1.5 kg" becomes 1.500.
                lblNumScaleWeight.Text = (weight.Replace(" kg", "").VarToFloat()).ToString("f3");
                // Each indicator turns green when its flag is set and red otherwise.
                plStable.BackColor = isStable ? Color.LawnGreen : Color.Red;
                plZero.BackColor = isZero ? Color.LawnGreen : Color.Red;
                plSuttle.BackColor = isSuttle ? Color.LawnGreen : Color.Red;
            }
            catch (Exception ex)
            {
                PriroVex.LogRecorder.AddExceptionRec("称重异常", "WeightTimer_Tick", "", ex.Message, ex);
                WeightTimer.Stop();
                weight = "0.000";
                TareWeight = "0.000";
            }
            WeightTimer.Start();
        }
        #endregion
        /// <summary>
        /// Stops and disposes the scale timer before the base close logic. Errors during cleanup
        /// are ignored so base.OnClosed still runs.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            try
            {
                if (WeightTimer != null)
                {
                    WeightTimer.Stop();
                    WeightTimer.Dispose();
                }
            }
            catch { }
            base.OnClosed(e);
        }
    }
}
