/*
 * Runs the purchase receiving page of the POS. The operator either picks an open source voucher,
 * whose outstanding lines are loaded, or picks a supplier directly, then edits the received lines
 * and saves a receiving note with or without approval. ShowSelectOne pulls the voucher's lines
 * through GetVoucherTable into the shared dt field. Validation calls GetVoucherTable again, so its
 * quantity check and the OrderQty of each saved line use fresh remaining quantities. The voucher
 * id text sets the mode: with the supplier delivery setting on, ids containing PZ lock prices and
 * save as type ZS; ids containing PF lock the item list; all others save as PI. Info_Load must run
 * first, because it loads the settings every other method compares against and starts the scale
 * timer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Quanerel.Core;
using PelroTor;

namespace BravoVo.SheetInfo
{
    public class Sheet_SupplierDeliveryReceivingInfo : SheetItemBasePage
    {
        #region 参数定义

        #region 头部
        public bool UseWeightScale = false;         //是否启用秤(true-启用,false-不启用)
        /// <summary>
        /// Created in Info_Load only when a scale type is configured and its setup does not throw.
        /// It may therefore stay null, which is why OnClosed checks it before stopping it.
        /// </summary>
        public Timer WeightTimer;                   //称重的定时器
        /// <summary>
        /// Refilled by the scale factory on every tick. WeightTimer_Tick reads its IsStable,
        /// IsZero, IsSuttle, IsOverLoad, IsBelowLoad, Weight and TareWeight keys.
        /// </summary>
        public Dictionary<string, string> DictSacleParams;  //秤参数值

        /// <summary>
        /// Loaded from system settings in Info_Load. When it is "1", a voucher is mandatory and the
        /// supplier picker is disabled.
        /// </summary>
        public string Purchase_ReceivingNote_CheckOrder;   //是否关联订单
        /// <summary>
        /// When "1", Validation rejects any line whose received quantity exceeds the remaining
        /// quantity on the voucher.
        /// </summary>
        public string Purchase_ReceivingNote_CheckOrderQty;   //订单收货数量限制
        /// <summary>
        /// Parsed with VarToInt and added as days to the current date to give PayDate in Save and
        /// SaveAndApprove.
        /// </summary>
        public string Purchase_ReceivingNote_PayDays;        //付款时间
        /// <summary>
        /// Filled by the scale factory's UIControl call in Info_Load. Its "Interval" entry becomes
        /// the weight timer period.
        /// </summary>
        public Dictionary<string, string> controlParams = new Dictionary<string, string>();

        /// <summary>
        /// True when the Supplier_Delivery_Flag setting is "1". It only takes effect together with
        /// a voucher id that isSupplierDelivery recognises.
        /// </summary>
        private bool SupplierDeliveryFlag;
        /// <summary>
        /// Re-evaluated from the text box on every read, so clearing the voucher id switches the
        /// mode off at once. The PZ match is case-insensitive and may occur anywhere in the id,
        /// while the PF match below is case-sensitive.
        /// </summary>
        private bool isSupplierDelivery { get { return txt_VoucherId.Text.ToUpper().Contains("PZ"); } }
        private bool isPurchaseDividend { get { return txt_VoucherId.Text.Contains("PF"); } }
        #endregion

        public List<BravoVo.UserControls.SheetInfo.ItemDetailEntity> itemEntryList = new List<BravoVo.UserControls.SheetInfo.ItemDetailEntity>();
        /// <summary>
        /// Built once, when the page is constructed, from the POS branch and the operator, so each
        /// operator on each branch has a separate draft. For example, branch 001 and operator 1001
        /// give "\supplierDeliveryReceivingInfo_001_1001.xml". LoadDraft trims the leading
        /// backslash before combining the name with the draft folder.
        /// </summary>
        public string DraftfileName = "\\supplierDeliveryReceivingInfo_" + User.posBranchId + "_" + User.oper.Id + ".xml";
        /// <summary>
        /// Second per-operator file name, passed to SheetAgent.LoadVoucherTable when a voucher's
        /// lines are loaded.
        /// </summary>
        public string DraftfileName2 = "\\supplierDeliveryReceivingInfo2_" + User.posBranchId + "_" + User.oper.Id + ".xml";
        /// <summary>
        /// Lines of the selected voucher, shared across methods. It is written by GetVoucherTable
        /// and read by ShowSelectOne, by Validation's quantity check, and by Save and
        /// SaveAndApprove to fill OrderQty. It is null after a failed or refused voucher fetch.
        /// </summary>
        public DataTable dt;
        /// <summary>
        /// Adds extended window style bits to the form's creation parameters. The second bit is
        /// added only when the IsXpOr2003 setting is the string "true".
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= 0x02000000;
                if (BravoVo.App_Code._SysSetting.IsXpOr2003 == "true")
                {
                    cp.ExStyle |= 0x00080000;
                }
                return cp;
            }
        }
        /// <summary>
        /// Scale type from settings. "0" or an empty value means no scale is used; any other value
        /// is handed to the scale factory.
        /// </summary>
        private string Retail_WeighScale_Type = "";
        /// <summary>
        /// Branch used for price lookups on purchase dividend vouchers. Info_Load sets it to the
        /// POS branch, and SetPageData replaces it with the branch of the loaded sheet.
        /// </summary>
        public string SelectBranchId = string.Empty;
        #endregion

        public Sheet_SupplierDeliveryReceivingInfo()
        {
            InitializeComponent();
            leftItemList1.ShowSum = true;
        }

        #region 选择
        /// <summary>
        /// Voucher selection needs the server, so it is refused while the main menu reports no
        /// connection.
        /// </summary>
        private void btn_VoucherId_eleClick(object sender, EventArgs e)
        {
            if (!BravoVo.MenuSetting.MainMenuForm.isInternet)
            {
                MessageHelper.ShowInfo("断网，无法选择");
                return;
            }
            ShowSelectOne();
        }
        /// <summary>
        /// Only works on a new sheet. It clears the current lines first, then fetches the chosen
        /// voucher with the used-voucher check enabled. Both header boxes are blanked again if the
        /// fetch leaves dt null.
        /// </summary>
        protected override void ShowSelectOne()
        {
            if (!SheetAgent.IsNewEntity) return;
            var frm = new BravoVo.SheetInfo.SheetInfoForm.SelectVoucher(SheetAgent.sheetType);
            if (frm.ShowDialog() == DialogResult.OK)
            {
                SheetAgent.ClearControls();
                txt_VoucherId.Text = frm.VoucherId;
                txt_SupplierId.Text = frm.DCBranch;
                // Reset before fetching, so a null dt afterwards shows this fetch failed instead
                // of leaving an earlier voucher's table in place.
                dt = null;
                GetVoucherTable(true);
                if (dt == null)
                {
                    txt_VoucherId.Text = "";
                    txt_SupplierId.Text = "";
                    return;
                }
                // In supplier delivery mode, the column is added only after the null check above,
                // so dt is non-null here. Each row's ActualPrice is moved into ZPPrice and
                // replaced by DeliveryPrice. For example, ActualPrice 5.00 and DeliveryPrice 4.50
                // become ZPPrice 5.00 and ActualPrice 4.50.
                if (SupplierDeliveryFlag && isSupplierDelivery)
                {
                    SetUpSupplierDelivery(true);
                    dt.Columns.Add("ZPPrice");
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            dt.Rows[i]["ZPPrice"] = dt.Rows[i]["ActualPrice"];  // 指导价
                            dt.Rows[i]["ActualPrice"] = dt.Rows[i]["DeliveryPrice"];
                        }
                    }
                }
                else
                {
                    // Prices stay editable only for operators whose HideCostPriceFlag is "0". A PF
                    // voucher disables the item list and manual item entry, so its lines cannot be
                    // changed.
                    leftItemList1.ItemPriceCanInput = User.oper.HideCostPriceFlag == "0";
                    leftItemList1.IsSupplierDeliverySheet = false;
                    bool leftItemEnable = !isPurchaseDividend;
                    leftItemList1.ReSetItemList(leftItemEnable);
                    InputItemTxt.Visible = leftItemEnable;
                    lb_f5.Visible = leftItemEnable;
                    itemBox1.Enabled = leftItemEnable;
                }
                // Runs for both modes after the price columns are rearranged, so the list shows
                // the adjusted prices.
                SheetAgent.LoadVoucherTable(dt, DraftfileName2, panel2, "GC");
                this.Focus();
            }
        }
        /// <summary>
        /// Direct supplier selection, unavailable when a voucher is mandatory or the sheet is
        /// already saved. Picking a supplier after a voucher clears the voucher's lines, re-enables
        /// manual entry and blanks the voucher id, so the sheet becomes a free receipt against that
        /// supplier.
        /// </summary>
        protected override void ShowSelectTwo()
        {
            if (Purchase_ReceivingNote_CheckOrder == "1")
            {
                return;
            }

            if (!SheetAgent.IsNewEntity) return;
            var frm = new BravoVo.SheetInfo.SheetInfoForm.SelectDCBranch(SheetAgent.sheetType);
            if (frm.ShowDialog() == DialogResult.OK)
            {
                if (this.txt_VoucherId.Text.Length > 0)
                {
                    SheetAgent.ClearControls();
                    leftItemList1.ReSetItemList(true);
                    InputItemTxt.Visible = true;
                    lb_f5.Visible = true;
                    itemBox1.Enabled = true;
                }
                txt_VoucherId.Text = "";
                txt_SupplierId.Text = frm._BranchIdAndName;
                // Marks the draft as changed, so the new supplier is written out with it.
                SheetAgent.isUpdateDraft = true;
                this.Focus();
            }
        }
        #endregion

        #region 获得单据明细
        /// <summary>
        /// 获得单据明细
        /// </summary>
        /// <param name="checkFlag">校验已选单据是否存在到货单（采购单）</param>
        public void GetVoucherTable(bool checkFlag = false)
        {
            if (!BravoVo.MenuSetting.MainMenuForm.isInternet)
            {
                MessageHelper.ShowInfo("断网无法获取单据明细");
                return;
            }

            if (this.txt_VoucherId.Text.Length > 0)
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("IsBranchId", "1");
                // Qty is the remaining quantity converted back to the line's unit: ActualQty
                // divided by UnitFactor. ItemName falls back to the item name, with the unit name
                // appended when the barcode name is blank.
                param.Add("Columns", @" a.Sequence as Sequence,a.ItemId as ItemId,a.ActualQty/a.UnitFactor as Qty,a.SheetId,a.ActualPrice, a.UnitFactor as  UnitFactor,a.Barcode ,b.ValuationFlag,
                                              case when rtrim(e.BarcodeName) is null then b.Name
					                                                else case when rtrim(e.BarcodeName) = ''
						                                                then b.Name + '('+f.Name+')'
						                                                else e.BarcodeName
						                                                end
				                                                end ItemName ,i.Size,
                                              case when e.itemId  is null    then  isnull(c.RetailPrice,b.RetailPrice)  else IsNULL(h.RetailPrice,e.RetailPrice)  end  RetailPrice,a.DeliveryPrice,
	                                           a.ActualPrice HidActualPrice,b.FreshFlag ");
                // Combines four sources in one union: supplier delivery entries for this branch,
                // purchase order entries and ForeverOrder entries, plus the PurchaseDividend row
                // as a single line with sequence 1 and zero prices. The first two keep only lines
                // with stock still to receive: ActualQty minus ReceivedQty times UnitFactor. For
                // example, ActualQty 24, ReceivedQty 1 and UnitFactor 6 leave 18, which is a Qty
                // of 3. Single quotes in the branch and voucher id are doubled before formatting.
                param.Add("Table", string.Format(@"
                (
                    select  UnitFactor,Barcode, BranchId, Sequence,ItemId,
                            ActualQty -isnull(ReceivedQty*UnitFactor,0) as ActualQty,SheetId,ActualPrice,DeliveryPrice,HidActualPrice
                    from  SupplierDeliveryEntry where BranchId ='{0}' and  ActualQty -isnull(ReceivedQty*UnitFactor,0) > 0 and SheetId='{1}'
                    union all
                    select  UnitFactor,Barcode,PurchaseOrder.BranchId, Sequence,ItemId,
                            ActualQty -isnull(ReceivedQty*UnitFactor,0) as ActualQty,SheetId,ActualPrice,ActualPrice DeliveryPrice,HidActualPrice
                    from  PurchaseOrderEntry
                    left join PurchaseOrder on PurchaseOrderEntry.SheetId = PurchaseOrder.Id
                    where ActualQty -isnull(ReceivedQty*UnitFactor,0) > 0 and PurchaseOrderEntry.SheetId='{1}'
                    union all
                    select  UnitFactor,Barcode,ForeverOrder.BranchId,Sequence,
                            ItemId,ActualQty,SheetId,ActualPrice,ActualPrice DeliveryPrice,HidActualPrice
                    from ForeverOrderEntry
                    left join ForeverOrder on ForeverOrderEntry.SheetId = ForeverOrder.Id
                    where ForeverOrderEntry.SheetId='{1}'
                    union all
                    select  UnitFactor,Barcode,BranchId,1 Sequence,ItemId,
                            DividendNum ActualQty,Id SheetId, 0 ActualPrice,0 DeliveryPrice,0  HidActualPrice
                    from dbo.PurchaseDividend
                    where Id='{1}'
                ) a left join ItemBarcodeUnit e on a.ItemId = e.ItemId and a.Barcode = e.Barcode
                    left join Unit f on f.Id = e.UnitId 
                    left join Item i on i.Id=a.ItemId
                    left join ItemBarcodeUnitBranch h on h.itemId =e.ItemId and a.BranchId = h.BranchId and h.Barcode = a.Barcode", (User.posBranchId ?? "").Replace("'", "''"), txt_VoucherId.Text.Replace("'", "''")));
                param.Add("Param", txt_VoucherId.Text);
                var client = new CybeLix.SheetClient();
                // Only ids beginning with PO are checked for prior use. A non-empty message from
                // the server aborts the fetch with dt null.
                if (checkFlag && txt_VoucherId.Text.ToUpper().StartsWith("PO"))
                {
                    string hasUsedMsg = client.VoucherHasUsed(txt_VoucherId.Text);
                    if (!string.IsNullOrEmpty(hasUsedMsg))
                    {
                        MessageHelper.ShowInfo(hasUsedMsg);
                        dt = null;
                        return;
                    }
                }
                dt = client.GetVoucherTable(param);
                // Supplier delivery rows keep the server's prices, so ShowSelectOne can split them
                // into guide and delivery prices.
                if (SupplierDeliveryFlag && isSupplierDelivery)
                {
                    //dt不清空
                    return;
                }
                //设置价格
                if (leftItemList1.ItemPriceCanInput && dt != null && dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        if (isPurchaseDividend)
                        {
                            dt.Rows[i]["ActualPrice"] = client.GetItemPurchasePrice(BaseUtil.DecodeKeyAsStr(txt_SupplierId.Text), SelectBranchId, BaseUtil.VarToStr(dt.Rows[i]["ItemId"]), BaseUtil.VarToStr(dt.Rows[i]["Barcode"]));
                            dt.Rows[i]["DeliveryPrice"] = dt.Rows[i]["ActualPrice"];
                            dt.Rows[i]["HidActualPrice"] = dt.Rows[i]["ActualPrice"];
                        }
                        dt.Rows[i]["RetailPrice"] = dt.Rows[i]["ActualPrice"];
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Sets up the page before any other step: sheet type CG, function id, and the settings
        /// that Validation, the select methods and both save paths compare against.
        /// </summary>
        protected override void Info_Load()
        {
            SelectBranchId = User.posBranchId;
            this.title = "采购收货";
            Share.Log("进入采购收货Info_Load", true);
            SheetAgent.sheetType = "CG";
            SheetAgent.FuncId = "01035";

            Purchase_ReceivingNote_CheckOrder = BravoVo.App_Code.BufferList.GetSysSettingById("Purchase_ReceivingNote_CheckOrder").Value;
            Purchase_ReceivingNote_CheckOrderQty = BravoVo.App_Code.BufferList.GetSysSettingById("Purchase_ReceivingNote_CheckOrderQty").Value;
            Purchase_ReceivingNote_PayDays = BravoVo.App_Code.BufferList.GetSysSettingById("Purchase_ReceivingNote_PayDays").Value;
            //供应商代配:1-启用（供应商sheetType为ZS），0-不启用,默认0
            SupplierDeliveryFlag = BravoVo.App_Code.BufferList.GetSysSettingById("Supplier_Delivery_Flag").Value == "1";
            this.itemBox1.LoadItemBox(true, false, false);
            if (Purchase_ReceivingNote_CheckOrder == "1")
            {
                btn_DCBranchId.Enabled = false;
            }
            Retail_WeighScale_Type = BravoVo.App_Code.BufferList.GetSysSettingById("Retail_WeighScale_Type").Value;
            // Without a configured scale, the weight display and status lights are hidden and the
            // agent is told not to use a balance.
            if (Retail_WeighScale_Type == "0" || String.IsNullOrEmpty(Retail_WeighScale_Type))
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
                    // Only the unit caption changes with this setting. The weight shown is still
                    // the value the scale factory returns.
                    if (BravoVo.App_Code.BufferList.GetSysSettingById("Pos_Scale_KGtoG").Value == "1")
                    {
                        label5.Text = "重量(斤)";
                    }
                    else
                    {
                        label5.Text = "重量(kg)";
                    }
                    // The factory fills controlParams, and the timer interval comes from its
                    // Interval entry. An exception anywhere in this block is logged and leaves the
                    // scale unused for this session.
                    CalculateWeightScale.weightCalculateFactory.UIControl(Retail_WeighScale_Type, controlParams);
                    this.WeightTimer = new System.Windows.Forms.Timer();
                    this.WeightTimer.Interval = BaseUtil.VarToInt(controlParams["Interval"]);
                    this.WeightTimer.Enabled = true;
                    this.WeightTimer.Tick += new System.EventHandler(this.WeightTimer_Tick);
                }
                catch (Exception ex)
                {
                    PriroVex.LogRecorder.AddExceptionRec("Sheet_SupplierDeliveryReceivingInfo", "Info_Load", "", ex.Message, ex, "");
                }
            }

        }
        /// <summary>
        /// Static, so all instances of this page share the latest stability flag and weight.
        /// WeightTimer_Tick writes them on every reading.
        /// </summary>
        public static bool _IsStable = false;
        public static string _weight = "";
        /// <summary>
        /// The two branches differ only in ItemPriceCanInput: operators with HideCostPriceFlag "0"
        /// may edit prices. All operators may edit quantities to three decimals and delete lines.
        /// </summary>
        protected override void Load_Control()
        {
            if (User.oper.HideCostPriceFlag == "0")
            {
                leftItemList1.ItemInputFormatNum = 3;
                leftItemList1.ItemNumCanInput = true;
                leftItemList1.ItemPriceCanInput = true;
                leftItemList1.CanDelete = true;
            }
            else
            {
                leftItemList1.ItemInputFormatNum = 3;
                leftItemList1.ItemNumCanInput = true;
                leftItemList1.ItemPriceCanInput = false;
                leftItemList1.CanDelete = true;
            }
        }

        /// <summary>
        /// Before the draft is restored, the saved file is scanned for a txt_VoucherId entry
        /// starting with PZ. If one is found, the list is switched to supplier delivery mode first,
        /// so the restored lines load with prices locked.
        /// </summary>
        protected override void LoadDraft()
        {
            if (SupplierDeliveryFlag)
            {
                var originalFileInfo = new System.IO.FileInfo(System.IO.Path.Combine(SheetAgent.xmlDirPath, DraftfileName.TrimStart('\\')));
                if (originalFileInfo.Exists)
                {
                    var u = new System.Xml.XmlDocument();
                    u.Load(originalFileInfo.FullName);
                    foreach (System.Xml.XmlNode node in u.DocumentElement.GetElementsByTagName("masterTable"))
                    {
                        if (node.Attributes["Name"].Value == "txt_VoucherId" && node.Attributes["Value"].Value.StartsWith("PZ"))
                        {
                            SetUpSupplierDelivery(true);
                            break;
                        }
                    }
                }
            }
            SheetAgent.LoadDraft(panel2, DraftfileName);
        }

        /// <summary>
        /// Puts the list in supplier delivery mode: quantities editable, prices locked, manual item
        /// entry hidden. leftItemEnable decides whether the list itself stays editable, for example
        /// false for an approved sheet.
        /// </summary>
        private void SetUpSupplierDelivery(bool leftItemEnable = true)
        {
            this.leftItemList1.ItemNumCanInput = true;
            this.leftItemList1.ItemPriceCanInput = false;
            this.leftItemList1.CanDelete = true;
            this.leftItemList1.IsSupplierDeliverySheet = true;
            InputItemTxt.Visible = false;
            lb_f5.Visible = false;
            itemBox1.Enabled = false;
            leftItemList1.ReSetItemList(leftItemEnable);
        }

        /// <summary>
        /// PF vouchers are never kept as drafts. A sheet with no voucher, no supplier and no lines
        /// removes any old draft when the page is being left, and otherwise only shows a message.
        /// </summary>
        protected override void SaveDraft()
        {
            if (isPurchaseDividend)
            {
                MessageHelper.ShowInfo("原单为采购分货单，不能保存草稿");
                return;
            }
            if (string.IsNullOrEmpty(txt_VoucherId.Text) && string.IsNullOrEmpty(txt_SupplierId.Text) && SheetAgent.ItemListAll.Count == 0)
            {
                if (!SheetAgent.isLeave)
                {
                    MessageHelper.ShowInfo("没有信息,无法保存");
                    return;
                }
                else
                {
                    SheetAgent.ClearFile(DraftfileName);
                    return;
                }
            }
            // These master entry names are the ones LoadDraft searches for, so they must match the
            // text box names used there.
            SheetAgent.SaveDraft(new List<SheetMasterTable>{
               new SheetMasterTable("txt_VoucherId",txt_VoucherId.Text),
                new SheetMasterTable("txt_SupplierId",txt_SupplierId.Text)
            }, DraftfileName);
        }

        /// <summary>
        /// Checks run in a fixed order and stop at the first failure. The order is: required header
        /// fields, the agent's own line checks, the supplier-item relation, quantities against the
        /// voucher, whether the voucher is already referenced, and finally retail price adjustment.
        /// </summary>
        protected override bool Validation()
        {
            Share.Log("进入采购收货Validation", true);
            if (Purchase_ReceivingNote_CheckOrder == "1" && string.IsNullOrEmpty(txt_VoucherId.Text))
            {
                MessageHelper.ShowInfo("请选择单据");
                return false;
            }
            if (string.IsNullOrEmpty(txt_SupplierId.Text))
            {
                MessageHelper.ShowInfo("请选择单据或供应商");
                return false;
            }
            // Falls back to the POS branch when no branch was set, for example on a new sheet.
            if (SheetAgent.BranchId == "")
            {
                SheetAgent.BranchId = "" + User.posBranchId;
            }
            if (SheetAgent.RemoveItemList()) return false;
            if (!SheetAgent.Validation()) return false;
            var client = new CybeLix.SheetClient();
            // Builds a quoted, comma-separated id list with inner quotes doubled. For example,
            // items A1 and B'2 give 'A1','B''2'.
            string itemIds = string.Join(",", SheetAgent.ItemListAll.Select(x => "'" + BaseUtil.VarToStr(x.ItemId).Replace("'", "''") + "'").ToList());
            //验证商品与供应商是否关联
            List<string> ItemNames = client.IsExistItemSupplier(new CybeLix.IsExistItemSupplierResponse()
            {
                supplierId = BaseUtil.DecodeKeyAsStr(txt_SupplierId.Text),
                branchId = User.posBranchId,
                itemIds = itemIds
            });
            // The server returns the names of items with no supply relation to the chosen
            // supplier. Any name blocks saving.
            if (ItemNames.Any())
            {
                MessageHelper.ShowInfo("以下商品与供应商不存在供应关系:" + string.Join(",", ItemNames));
                return false;
            }
            //validation data
            if (SheetAgent.ItemListAll.Count > 0)
            {
                // Refetches dt without the used-voucher check. The comparison below then uses
                // current remaining quantities, and Save and SaveAndApprove later read this
                // refreshed table for OrderQty.
                GetVoucherTable();
                if (dt != null && !string.IsNullOrEmpty(txt_VoucherId.Text))
                {
                    StringBuilder sbMsg = new StringBuilder();
                    int msgCount = 0;
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // A voucher row matches a line when the trimmed ItemId and the Sequence
                        // equal the line's ItemId and SeqNum. Voucher rows with no matching line
                        // are skipped.
                        if (SheetAgent.ItemListAll.Where(a => a.ItemId == dt.Rows[i]["ItemId"].ToString().Trim() && a.SeqNum == BaseUtil.VarToInt(dt.Rows[i]["Sequence"])).Count() > 0)
                        {
                            var item = SheetAgent.ItemListAll.Where(a =>
                                        a.ItemId == dt.Rows[i]["ItemId"].ToString().Trim() && a.SeqNum == BaseUtil.VarToInt(dt.Rows[i]["Sequence"])
                                    ).First();
                            // Only when the setting is "1". For example, a remaining Qty of 3 and
                            // a received quantity of 4 adds a message. Messages after the first
                            // are separated by semicolons.
                            if (Purchase_ReceivingNote_CheckOrderQty == "1" && item.ItemQuantity > Convert.ToDouble(dt.Rows[i]["Qty"]))
                            {
                                msgCount++;
                                if (msgCount > 1)
                                {
                                    sbMsg.Append(";");
                                }
                                sbMsg.Append("序号为" + item.SeqNum + "的" + item.ItemName + "的收货数量不允许大于原单数量" + Convert.ToDouble(dt.Rows[i]["Qty"]));
                            }
                        }
                    }
                    if (sbMsg.ToString().Length > 0)
                    {
                        Share.Log("采购收货Validation：" + sbMsg.ToString(), true);
                        MessageHelper.ShowInfo(sbMsg.ToString());
                        return false;
                    }
                }
            }
            //判断单据是否被引用
            if (!txt_VoucherId.Text.Trim().Contains("PZ"))
            {
                string tip = string.Empty;
                var resp = client.IsPosVoucherHasQuote(SheetAgent.sheetType, txt_VoucherId.Text.Trim());
                tip = resp.Msg;
                if (!string.IsNullOrEmpty(txt_VoucherId.Text.Trim()) && resp.Result)
                {
                    SheetAgent.ClearControls();
                    txt_VoucherId.Text = string.Empty;
                    txt_SupplierId.Text = string.Empty;
                    SheetAgent.ClearFile(DraftfileName);
                    MessageHelper.ShowInfo(tip);
                    return false;
                }
            }
            //零售价调价流程
            string priceStatus = SheetAgent.ValidatePriceAdjust(SupplierDeliveryFlag && isSupplierDelivery ? "ZS" : "PI");
            if (priceStatus.Length > 0)
            {
                MessageHelper.ShowInfo(priceStatus);
                return false;
            }
            Share.Log("采购收货Validation_成功", true);
            return true;
        }
        /// <summary>
        /// Called for each item added to the list. It sets the purchase price and HidActualPrice
        /// from the chosen supplier, passing the POS branch and the operator's branch joined by a
        /// semicolon, for example "001;000".
        /// </summary>
        protected override System.Action<JalnoVo.Item> GetItemHandler()
        {
            return (item) =>
            {
                var client = new CybeLix.SheetClient();
                var supplier = BaseUtil.DecodeKeyAsStr(txt_SupplierId.Text);
                var BranchId = User.posBranchId + ";" + User.oper.BranchId;
                var PurchasePrice = client.GetItemPurchasePrice(supplier, BranchId, item.Id, item.BarCode);
                item.PurchasePrice = Convert.ToDouble(PurchasePrice);
                item.HidActualPrice = item.PurchasePrice;
            };
        }

        /// <summary>
        /// Saves and approves in one request, with IsApprove true. It builds the same receiving
        /// note and lines as Save, so changes to either request belong in both methods.
        /// </summary>
        protected override bool SaveAndApprove()
        {
            try
            {
                Share.Log("进入采购收货SaveAndApprove", true);
                var client = new CybeLix.SheetClient();
                #region validation 是否能匹配上提交的订单
                //查询订单(到货单)
                DataTable dtTemp = null;
                if (!string.IsNullOrEmpty(txt_VoucherId.Text))
                {
                    Dictionary<string, string> param = new Dictionary<string, string>();
                    param.Add("SheetType", "CG");
                    param.Add("OperId", User.userId);
                    param.Add("OperBranchId", User.posBranchId);
                    param.Add("BranchId", User.posBranchId);
                    param.Add("VoucherId", txt_VoucherId.Text);
                    param.Add("OptionId", "");
                    // Asks the server whether the voucher is still listed for this branch and
                    // operator. An empty result on a new sheet means the voucher has ended or is
                    // not active, and saving is refused.
                    dtTemp = client.GetVoucherListByParam("CG", User.userId, User.posBranchId, User.posBranchId, txt_VoucherId.Text, "");
                }
                #endregion
                // Saving goes ahead with no voucher, when editing an existing sheet, or when the
                // voucher lookup returned rows.
                if (string.IsNullOrEmpty(txt_VoucherId.Text) || !SheetAgent.IsNewEntity || (dtTemp != null && dtTemp.Rows.Count > 0))
                {
                    var Id = SheetAgent.SheetId;
                    bool isNewSupplierDeliverySheet = SupplierDeliveryFlag && isSupplierDelivery;
                    var sheetType = isNewSupplierDeliverySheet ? "ZS" : "PI";
                    // A new sheet gets its number from the server for the chosen type. An existing
                    // sheet keeps its id.
                    if (BaseUtil.IsEmpty(Id)) Id = client.GetSheetNo(sheetType, User.oper.BranchId);
                    var supplierId = BaseUtil.DecodeKeyAsStr(txt_SupplierId.Text);
                    var Salesman = new CybeLix.OperatorClient().GetSupplierSalesman(supplierId);
                    // The supplier's salesman is used when one is defined, and a fixed fallback
                    // code otherwise.
                    if (Salesman == "")
                    {
                        Salesman = "9001";
                    }

                    var System_Cost_Calculation_Mode = BravoVo.App_Code.BufferList.GetSysSettingById("System_Cost_Calculation_Mode").Value;
                    string BatchNumber = "";
                    // When the cost calculation mode is "1", the sheet id doubles as the batch
                    // number of the note and of every line.
                    if (System_Cost_Calculation_Mode == "1")
                    {
                        BatchNumber = Id;
                    }
                    var receivingNote = new CybeLix.ReceivingNote()
                    {
                        Id = Id,
                        Type = sheetType,
                        BranchId = User.posBranchId,
                        VoucherId = txt_VoucherId.Text,
                        SupplierId = supplierId,
                        Amount = SheetAgent.leftItemList.SumAmt(),
                        //付款日期，当前日期加匹配天数
                        PayDate = DateTime.Now.AddDays(BaseUtil.VarToInt(Purchase_ReceivingNote_PayDays)).ToString("yyyy-MM-dd"),
                        SalesMan = Salesman,
                        OperId = User.oper.Id,
                        OperBranchId = User.oper.BranchId,
                        OperDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm"),
                        ApproveFlag = "1",
                        ApproveOper = User.oper.Id,
                        ApproveDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm"),
                        ReconciliationFlag = "0",
                        StageId = "",
                        SaleWay = "A",
                        Memo = "[" + User.posBranchName + "]门店POS生成验收入库单",
                        TaxAmt = 0,
                        PrintCount = 0,
                        BatchNumber = BatchNumber
                    };
                    // One detail per list line, in list order. Received quantity comes from the
                    // typed input.
                    var sheetDetails = new List<CybeLix.SheetDetail>();
                    foreach (var item in SheetAgent.ItemListAll)
                    {
                        var sheetDetail = new CybeLix.SheetDetail();
                        sheetDetail.FlowId = item.FlowId;
                        sheetDetail.ItemId = item.ItemId;
                        sheetDetail.Barcode = item.ItemBarcode;
                        sheetDetail.ItemQty = BaseUtil.VarToFloat(item.InputNum);
                        sheetDetail.OrderQty = 0;
                        //单据的关联处理
                        if (dt != null && !string.IsNullOrEmpty(txt_VoucherId.Text))
                        {
                            //所选订单数量
                            double dtQty = dt.Rows.Cast<DataRow>().Where(r => r.Field<string>("ItemId").Trim() == item.ItemId.Trim() && r.Field<long>("Sequence") == item.SeqNum).Select(r => r.Field<double>("Qty")).FirstOrDefault();
                            sheetDetail.OrderQty = dtQty;
                        }
                        sheetDetail.RetailPrice = item.RetailPrice;
                        sheetDetail.ActualPrice = item.PurchasePrice;
                        sheetDetail.Sequence = item.SeqNum.ToString();
                        sheetDetail.BatchNumber = BatchNumber;
                        // Guide price and amount are set only for new sheets. Supplier delivery
                        // sheets use the line's guide price; others reuse the purchase price. The
                        // amount is rounded to two decimals, for example 0.333 × 3 = 0.999, which
                        // becomes 1.00.
                        if (SheetAgent.IsNewEntity)
                        {
                            sheetDetail.ZPPrice = isNewSupplierDeliverySheet ? item.ZPPrice : sheetDetail.ActualPrice;
                            sheetDetail.ZPAmt = Math.Round(sheetDetail.ZPPrice * sheetDetail.ItemQty, 2);
                        }
                        sheetDetail.HidActualPrice = item.HidActualPrice;
                        sheetDetails.Add(sheetDetail);
                    }
                    var req = new CybeLix.SaveAndApproveSupplierDeliveryReceivingRequest();
                    req.ReceivingNote = receivingNote;
                    req.SheetDetailList = sheetDetails;
                    req.IsApprove = true;
                    var resp = client.SaveAndApproveSupplierDeliveryReceiving(req);
                    // On success the header, lines and draft are all cleared, ready for the next
                    // receipt. On failure everything stays so the operator can retry.
                    if (resp)
                    {
                        Share.Log("保存审核成功,采购收货SaveAndApprove_" + Id, true);
                        MessageHelper.ShowInfo("保存审核成功");
                        this.ClearHeader();
                        SheetAgent.ClearControls();
                        SheetAgent.ClearFile(DraftfileName);
                    }
                    else
                    {
                        Share.Log("保存审核失败,采购收货SaveAndApprove_" + Id, true);
                        MessageHelper.ShowInfo("保存审核失败");
                    }
                    return resp;
                }
                else
                {
                    //提示订单未生效或已终止
                    Share.Log("订单未生效或已终止" + txt_VoucherId.Text, true);
                    MessageHelper.ShowInfo("订单未生效或已终止,保存审核失败");
                    return false;
                }
            }
            catch (Exception ex)
            {
                PriroVex.LogRecorder.AddExceptionRec("采购收货保存审核异常", "SaveAndApprove", "", ex.Message, ex, "");
                MessageHelper.ShowInfo(ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Fills the page from a saved receiving note. New sheets return at once. The local dt
        /// declared below hides the voucher table field, which stays as it was.
        /// </summary>
        protected override void SetPageData()
        {
            if (SheetAgent.IsNewEntity)
                return;
            var condition = @"";

            var columns = "";
            // Operators who may see cost get the purchase price as retail price. The others get
            // CRetailSubAmt divided by ReceiveQty.
            if (User.oper.HideCostPriceFlag == "0")
            {
                columns = @"b.FlowId,a.Id,a.Type,a.BranchId,a.OperId,a.OperBranchId,a.ApproveOper,a.ApproveFlag,a.StageId,a.Memo as Memo,b.Sequence SeqNum, b.ItemId,b.Barcode ItemBarcode,isnull(e.BarcodeName, c.Name) ItemName,b.ReceiveQty ItemQuantity,
                    c.Size ItemSize,b.ActualPrice,b.ActualPrice as RetailPrice,c.DeliveryUnitFactor,c.ValuationFlag, a.VoucherId , a.SupplierId, Supplier.Name   SupplierName,
                    b.HidActualPrice,c.FreshFlag ";
            }
            else
            {
                columns = @"b.FlowId,a.Id,a.Type,a.BranchId,a.OperId,a.OperBranchId,a.ApproveOper,a.ApproveFlag,a.StageId,a.Memo as Memo,b.Sequence SeqNum, b.ItemId,b.Barcode ItemBarcode,isnull(e.BarcodeName, c.Name) ItemName,b.ReceiveQty ItemQuantity,
                    c.Size ItemSize,b.ActualPrice,CRetailSubAmt/ReceiveQty RetailPrice,c.DeliveryUnitFactor,c.ValuationFlag, a.VoucherId, a.SupplierId , Supplier.Name  SupplierName,
                    b.HidActualPrice,c.FreshFlag ";
            }
            string tables = @" ReceivingNote a left join Supplier on a.SupplierId = Supplier.Id inner join ReceivingNoteEntry b on a.Id = b.SheetId left join Item c on b.ItemId = c.Id  left join ItemBarcodeUnit e on e.ItemId=b.ItemId and e.Barcode=b.Barcode";
            CybeLix.SheetClient client = new CybeLix.SheetClient();
            condition = "and a.Id='" + (SheetAgent.SheetId ?? "").Replace("'", "''") + "'";

            DataTable dt = client.GetTableBySql(columns, tables, condition);
            // A sheet id that returns no rows is treated as deleted: the id is cleared and the
            // page closes.
            if (dt == null || dt.Rows.Count < 1)
            {
                MessageHelper.ShowInfo("单据已被删除");
                SheetAgent.SheetId = string.Empty;
                this.Close();
                return;
            }

            txt_VoucherId.Text = BaseUtil.VarToStr(dt.Rows[0]["VoucherId"]);
            // The supplier is shown as the bracketed id followed by the name. Save and Validation
            // later read the id from this text through DecodeKeyAsStr.
            txt_SupplierId.Text = "[" + BaseUtil.VarToStr(dt.Rows[0]["SupplierId"]) + "]" + BaseUtil.VarToStr(dt.Rows[0]["SupplierName"]);
            SelectBranchId = BaseUtil.VarToStr(dt.Rows[0]["BranchId"]);
            SheetAgent.BranchId = this.SelectBranchId;
            btn_VoucherId.Enabled = false;
            btn_DCBranchId.Enabled = false;
            // An approved sheet, with ApproveFlag "1", is opened read-only. The three branches
            // below lock or unlock the list for PF, supplier delivery and ordinary sheets.
            SheetAgent.ApproveFlag = BaseUtil.VarToStr(dt.Rows[0]["ApproveFlag"]) == "1";
            var leftItemEnable = !SheetAgent.ApproveFlag;
            if (isPurchaseDividend)
            {
                leftItemList1.ReSetItemList(false);
                this.IsSaveAndApprove(leftItemEnable);
                InputItemTxt.Visible = false;
                lb_f5.Visible = false;
                itemBox1.Enabled = false;
            }
            else if (SupplierDeliveryFlag && isSupplierDelivery)
            {
                SetUpSupplierDelivery(leftItemEnable);
                this.IsSaveAndApprove(leftItemEnable);
            }
            else
            {
                leftItemList1.ReSetItemList(leftItemEnable);
                this.IsSaveAndApprove(leftItemEnable);
                InputItemTxt.Visible = leftItemEnable;
                lb_f5.Visible = leftItemEnable;
                itemBox1.Enabled = leftItemEnable;
            }
            this.Focus();
            SheetAgent.ShowHistorySheet(dt);
        }

        /// <summary>
        /// Prints the lines the agent reports as printable, under the sheet id. Nothing is sent to
        /// the printer when there are none.
        /// </summary>
        protected override void Print()
        {
            var sheetDetialList = SheetAgent.GetPrintSheet();
            if (sheetDetialList.Count == 0)
            {
                MessageHelper.ShowInfo("没有可打印的数据");
                return;
            }
            var posPrint = new VELTELIX.print.PosPrint();
            posPrint.WriteCommonSheet("采购收货单",SheetAgent.SheetId, "", "", sheetDetialList);
            VELTELIX.print.FactoryPrint.GetPrintObj("").ExecPrint(true, false);
        }

        /// <summary>
        /// Saves without approving, with IsApprove false. Apart from that flag and the log and
        /// message texts, it builds the same request as SaveAndApprove.
        /// </summary>
        protected override bool Save()
        {
            try
            {
                Share.Log("进入采购收货Save", true);
                var client = new CybeLix.SheetClient();
                #region validation 是否能匹配上提交的订单
                //查询订单(到货单)
                DataTable dtTemp = null;
                if (!string.IsNullOrEmpty(txt_VoucherId.Text))
                {
                    Dictionary<string, string> param = new Dictionary<string, string>();
                    param.Add("SheetType", "CG");
                    param.Add("OperId", User.userId);
                    param.Add("OperBranchId", User.posBranchId);
                    param.Add("BranchId", User.posBranchId);
                    param.Add("VoucherId", txt_VoucherId.Text);
                    param.Add("OptionId", "");
                    dtTemp = client.GetVoucherListByParam("CG", User.userId, User.posBranchId, User.posBranchId, txt_VoucherId.Text, "");
                }
                #endregion
                if (string.IsNullOrEmpty(txt_VoucherId.Text) || !SheetAgent.IsNewEntity || (dtTemp != null && dtTemp.Rows.Count > 0))
                {
                    var client2 = new CybeLix.SheetClient();
                    var Id = SheetAgent.SheetId;
                    // The sheet type is decided from the current voucher id and setting at save
                    // time, not when the voucher was chosen.
                    bool isNewSupplierDeliverySheet = SupplierDeliveryFlag && isSupplierDelivery;
                    var sheetType = isNewSupplierDeliverySheet ? "ZS" : "PI";
                    if (BaseUtil.IsEmpty(Id)) Id = client2.GetSheetNo(sheetType, User.oper.BranchId);
                    var supplierId = BaseUtil.DecodeKeyAsStr(txt_SupplierId.Text);


                    var Salesman = new CybeLix.OperatorClient().GetSupplierSalesman(supplierId);
                    if (Salesman == "")
                    {
                        Salesman = "9001";
                    }

                    var System_Cost_Calculation_Mode = BravoVo.App_Code.BufferList.GetSysSettingById("System_Cost_Calculation_Mode").Value;
                    string BatchNumber = "";
                    if (System_Cost_Calculation_Mode == "1")
                    {
                        BatchNumber = Id;
                    }
                    var receivingNote = new CybeLix.ReceivingNote()
                    {
                        Id = Id,
                        Type = sheetType,
                        BranchId = User.posBranchId,
                        VoucherId = txt_VoucherId.Text,
                        SupplierId = supplierId,
                        Amount = SheetAgent.leftItemList.SumAmt(),
                        //付款日期，当前日期加匹配天数
                        PayDate = DateTime.Now.AddDays(BaseUtil.VarToInt(Purchase_ReceivingNote_PayDays)).ToString("yyyy-MM-dd"),
                        SalesMan = Salesman,
                        OperId = User.oper.Id,
                        OperBranchId = User.oper.BranchId,
                        OperDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm"),
                        ApproveFlag = "1",
                        ApproveOper = User.oper.Id,
                        ApproveDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm"),
                        ReconciliationFlag = "0",
                        StageId = "",
                        SaleWay = "A",
                        Memo = "[" + User.posBranchName + "]门店POS生成验收入库单",
                        TaxAmt = 0,
                        PrintCount = 0,
                        BatchNumber = BatchNumber
                    };
                    var sheetDetails = new List<CybeLix.SheetDetail>();
                    foreach (var item in SheetAgent.ItemListAll)
                    {
                        var sheetDetail = new CybeLix.SheetDetail();
                        sheetDetail.FlowId = item.FlowId;
                        sheetDetail.ItemId = item.ItemId;
                        sheetDetail.Barcode = item.ItemBarcode;
                        sheetDetail.ItemQty = BaseUtil.VarToFloat(item.InputNum);
                        sheetDetail.OrderQty = 0;
                        //单据的关联处理
                        if (dt != null && !string.IsNullOrEmpty(txt_VoucherId.Text))
                        {
                            // OrderQty matches voucher rows by trimmed ItemId and Sequence, and is
                            // 0 when none matches.
                            double dtQty = dt.Rows.Cast<DataRow>().Where(r => r.Field<string>("ItemId").Trim() == item.ItemId.Trim() && r.Field<long>("Sequence") == item.SeqNum).Select(r => r.Field<double>("Qty")).FirstOrDefault();
                            sheetDetail.OrderQty = dtQty;
                        }
                        sheetDetail.RetailPrice = item.RetailPrice;
                        sheetDetail.ActualPrice = item.PurchasePrice;
                        sheetDetail.Sequence = item.SeqNum.ToString();
                        sheetDetail.BatchNumber = BatchNumber;
                        if (SheetAgent.IsNewEntity)
                        {
                            sheetDetail.ZPPrice = isNewSupplierDeliverySheet ? item.ZPPrice : sheetDetail.ActualPrice;
                            sheetDetail.ZPAmt = Math.Round(sheetDetail.ZPPrice * sheetDetail.ItemQty, 2);
                        }
                        sheetDetail.HidActualPrice = item.HidActualPrice;
                        sheetDetails.Add(sheetDetail);
                    }
                    var req = new CybeLix.SaveAndApproveSupplierDeliveryReceivingRequest();
                    req.ReceivingNote = receivingNote;
                    req.SheetDetailList = sheetDetails;
                    req.IsApprove = false;
                    var resp = client2.SaveAndApproveSupplierDeliveryReceiving(req);
                    if (resp)
                    {
                        Share.Log("保存成功,采购收货Save_" + Id, true);
                        MessageHelper.ShowInfo("保存成功");
                        this.ClearHeader();
                        SheetAgent.ClearControls();
                        SheetAgent.ClearFile(DraftfileName);
                    }
                    else
                    {
                        Share.Log("保存失败,采购收货Save_" + Id, true);
                        MessageHelper.ShowInfo("保存审核失败");
                    }
                    return resp;
                }
                else
                {
                    //提示订单未生效或已终止
                    Share.Log("订单未生效或已终止" + txt_VoucherId.Text, true);
                    MessageHelper.ShowInfo("订单未生效或已终止,保存失败");
                    return false;
                }
            }
            catch (Exception ex)
            {
                PriroVex.LogRecorder.AddExceptionRec("采购收货保存异常", "Save", "", ex.Message, ex, "");
                MessageHelper.ShowInfo(ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Blanks the header after a successful save. On a new sheet it also re-enables manual item
        /// entry that voucher modes may have hidden.
        /// </summary>
        public void ClearHeader()
        {
            this.txt_VoucherId.Text = "";
            this.txt_SupplierId.Text = "";
            if (SheetAgent.IsNewEntity)
            {
                leftItemList1.ReSetItemList(true);
                InputItemTxt.Visible = true;
                lb_f5.Visible = true;
                itemBox1.Enabled = true;
            }
        }

        /// <summary>
        /// Opens the supplier picker through ShowSelectTwo. The picker needs the server, so it is
        /// refused offline.
        /// </summary>
        private void btn_DCBranchId_eleClick(object sender, EventArgs e)
        {
            if (!BravoVo.MenuSetting.MainMenuForm.isInternet)
            {
                MessageHelper.ShowInfo("断网，无法选择");
                return;
            }
            ShowSelectTwo();
        }

        /// <summary>
        /// Stops the timer while the scale is read, so a slow read cannot overlap the next tick,
        /// and restarts it at the end. The restart also follows an exception, so a failing scale is
        /// retried every interval.
        /// </summary>
        private void WeightTimer_Tick(object sender, EventArgs e)
        {
            WeightTimer.Stop();
            string result = "0.000";
            string tareWeight = "0.000";
            try
            {
                CalculateWeightScale.weightCalculateFactory.GetScaleReturnParams(Retail_WeighScale_Type, out DictSacleParams);
                bool ifStable = BaseUtil.VarToBool(DictSacleParams["IsStable"]);
                bool ifZero = BaseUtil.VarToBool(DictSacleParams["IsZero"]);
                bool ifSuttle = BaseUtil.VarToBool(DictSacleParams["IsSuttle"]);
                bool ifOverLoad = BaseUtil.VarToBool(DictSacleParams["IsOverLoad"]);
                bool ifBelowLoad = BaseUtil.VarToBool(DictSacleParams["IsBelowLoad"]);

                result = BaseUtil.VarToStr(DictSacleParams["Weight"].Trim());
                // A bare "0" reading is shown as "0.000", matching the three-decimal display.
                result = (result == "0" ? "0.000" : result);
                tareWeight = BaseUtil.VarToStr(DictSacleParams["TareWeight"].Trim());
                tareWeight = (tareWeight == "0" ? "0.000" : tareWeight);

                // Publishes the reading to the static fields and to the sheet agent, so the rest
                // of the page sees the latest weight and stability.
                _IsStable = ifStable;
                _weight = result;
                SheetAgent._IsStable = ifStable;
                SheetAgent._weight = result;
                // Drops a " kg" suffix before formatting to three decimals, for example "1.2 kg"
                // becomes "1.200".
                lblNumScaleWeight.Text = BaseUtil.VarToFloat(result.Replace(" kg", "")).ToString("f3");
                // Each status light is green when its flag is set and red otherwise.
                plStable.BackColor = ifStable ? System.Drawing.Color.LawnGreen : System.Drawing.Color.Red;
                plZero.BackColor = ifZero ? System.Drawing.Color.LawnGreen : System.Drawing.Color.Red;
                plSuttle.BackColor = ifSuttle ? System.Drawing.Color.LawnGreen : System.Drawing.Color.Red;
            }
            catch (Exception ex)
            {
                PriroVex.LogRecorder.AddExceptionRec("称重异常", "WeightTimer_Tick", "", ex.Message, ex, "");
                this.WeightTimer.Stop();
                result = "0.000";
                tareWeight = "0.000";
            }
            this.WeightTimer.Start();
        }
        /// <summary>
        /// Stops and disposes the weight timer before the base close logic runs, so no tick fires
        /// on a closing form. Errors during this cleanup are ignored.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            try
            {
                if (this.WeightTimer != null)
                {
                    this.WeightTimer.Stop();
                    this.WeightTimer.Dispose();
                }
            }
            catch { }
            base.OnClosed(e);
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the header inside the base page's panel2. The left column is a fixed 620 pixels
        /// holding the voucher and supplier pickers. The rest holds the scale panel, with the
        /// status lights in its second column and the weight reading in its third.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanelHeader = new System.Windows.Forms.TableLayoutPanel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.btn_VoucherId = new BravoVo.UserControls.enterCon();
            this.btn_DCBranchId = new BravoVo.UserControls.enterCon();
            this.lb_SupplierId = new System.Windows.Forms.Label();
            this.lb_VoucherId = new System.Windows.Forms.Label();
            this.txt_SupplierId = new System.Windows.Forms.TextBox();
            this.txt_VoucherId = new System.Windows.Forms.TextBox();
            this.panel11 = new System.Windows.Forms.Panel();
            this.tableLayoutPanelweight = new System.Windows.Forms.TableLayoutPanel();
            this.panel_WeightNum = new System.Windows.Forms.Panel();
            this.lblNumScaleWeight = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.tableLayoutPanelLightType = new System.Windows.Forms.TableLayoutPanel();
            this.label4 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.plZero = new System.Windows.Forms.Panel();
            this.plSuttle = new System.Windows.Forms.Panel();
            this.plStable = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.panel2.SuspendLayout();
            this.tableLayoutPanelHeader.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel11.SuspendLayout();
            this.tableLayoutPanelweight.SuspendLayout();
            this.panel_WeightNum.SuspendLayout();
            this.tableLayoutPanelLightType.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.tableLayoutPanelHeader);
            this.InputItemTxt.Size = new System.Drawing.Size(605, 23);
            // 
            // tableLayoutPanelHeader
            // 
            this.tableLayoutPanelHeader.ColumnCount = 2;
            this.tableLayoutPanelHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 620F));
            this.tableLayoutPanelHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelHeader.Controls.Add(this.panel3, 0, 0);
            this.tableLayoutPanelHeader.Controls.Add(this.panel11, 1, 0);
            this.tableLayoutPanelHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelHeader.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelHeader.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanelHeader.Name = "tableLayoutPanelHeader";
            this.tableLayoutPanelHeader.RowCount = 1;
            this.tableLayoutPanelHeader.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelHeader.Size = new System.Drawing.Size(800, 59);
            this.tableLayoutPanelHeader.TabIndex = 147;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.btn_VoucherId);
            this.panel3.Controls.Add(this.btn_DCBranchId);
            this.panel3.Controls.Add(this.lb_SupplierId);
            this.panel3.Controls.Add(this.lb_VoucherId);
            this.panel3.Controls.Add(this.txt_SupplierId);
            this.panel3.Controls.Add(this.txt_VoucherId);
            this.panel3.Location = new System.Drawing.Point(3, 3);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(614, 53);
            this.panel3.TabIndex = 171;
            // 
            // btn_VoucherId
            // 
            this.btn_VoucherId.BackgroundImage = global::BravoVo.Properties.Resources.btn_blue;
            this.btn_VoucherId.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_VoucherId.defaultBackImage = global::BravoVo.Properties.Resources.btn_blue;
            this.btn_VoucherId.labColor = System.Drawing.Color.White;
            this.btn_VoucherId.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_VoucherId.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_VoucherId.labStrText = "选择(F3)";
            this.btn_VoucherId.Location = new System.Drawing.Point(246, 13);
            this.btn_VoucherId.Name = "btn_VoucherId";
            this.btn_VoucherId.Size = new System.Drawing.Size(70, 35);
            this.btn_VoucherId.TabIndex = 169;
            this.btn_VoucherId.Click += new System.EventHandler(this.btn_VoucherId_eleClick);
            // 
            // btn_DCBranchId
            // 
            this.btn_DCBranchId.BackgroundImage = global::BravoVo.Properties.Resources.btn_blue;
            this.btn_DCBranchId.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_DCBranchId.defaultBackImage = global::BravoVo.Properties.Resources.btn_blue;
            this.btn_DCBranchId.labColor = System.Drawing.Color.White;
            this.btn_DCBranchId.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_DCBranchId.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_DCBranchId.labStrText = "选择(F4)";
            this.btn_DCBranchId.Location = new System.Drawing.Point(544, 13);
            this.btn_DCBranchId.Name = "btn_DCBranchId";
            this.btn_DCBranchId.Size = new System.Drawing.Size(70, 35);
            this.btn_DCBranchId.TabIndex = 177;
            this.btn_DCBranchId.Click += new System.EventHandler(this.btn_DCBranchId_eleClick);
            // 
            // lb_SupplierId
            // 
            this.lb_SupplierId.AutoSize = true;
            this.lb_SupplierId.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lb_SupplierId.Location = new System.Drawing.Point(319, 23);
            this.lb_SupplierId.Name = "lb_SupplierId";
            this.lb_SupplierId.Size = new System.Drawing.Size(63, 14);
            this.lb_SupplierId.TabIndex = 166;
            this.lb_SupplierId.Text = "供应商：";
            // 
            // lb_VoucherId
            // 
            this.lb_VoucherId.AutoSize = true;
            this.lb_VoucherId.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lb_VoucherId.Location = new System.Drawing.Point(4, 23);
            this.lb_VoucherId.Name = "lb_VoucherId";
            this.lb_VoucherId.Size = new System.Drawing.Size(49, 14);
            this.lb_VoucherId.TabIndex = 165;
            this.lb_VoucherId.Text = "单号：";
            // 
            // txt_SupplierId
            // 
            this.txt_SupplierId.BackColor = System.Drawing.Color.White;
            this.txt_SupplierId.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txt_SupplierId.Font = new System.Drawing.Font("宋体", 12F);
            this.txt_SupplierId.ForeColor = System.Drawing.SystemColors.ControlText;
            this.txt_SupplierId.Location = new System.Drawing.Point(382, 18);
            this.txt_SupplierId.Name = "txt_SupplierId";
            this.txt_SupplierId.ReadOnly = true;
            this.txt_SupplierId.Size = new System.Drawing.Size(150, 26);
            this.txt_SupplierId.TabIndex = 138;
            // 
            // txt_VoucherId
            // 
            this.txt_VoucherId.BackColor = System.Drawing.Color.White;
            this.txt_VoucherId.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txt_VoucherId.Font = new System.Drawing.Font("宋体", 12F);
            this.txt_VoucherId.ForeColor = System.Drawing.SystemColors.ControlText;
            this.txt_VoucherId.Location = new System.Drawing.Point(65, 18);
            this.txt_VoucherId.Name = "txt_VoucherId";
            this.txt_VoucherId.ReadOnly = true;
            this.txt_VoucherId.Size = new System.Drawing.Size(170, 26);
            this.txt_VoucherId.TabIndex = 146;
            // 
            // panel11
            // 
            this.panel11.AutoSize = true;
            this.panel11.Controls.Add(this.tableLayoutPanelweight);
            this.panel11.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel11.Location = new System.Drawing.Point(620, 0);
            this.panel11.Margin = new System.Windows.Forms.Padding(0);
            this.panel11.Name = "panel11";
            this.panel11.Size = new System.Drawing.Size(180, 59);
            this.panel11.TabIndex = 144;
            // 
            // tableLayoutPanelweight
            // 
            this.tableLayoutPanelweight.AutoScroll = true;
            this.tableLayoutPanelweight.ColumnCount = 4;
            this.tableLayoutPanelweight.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tableLayoutPanelweight.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
            this.tableLayoutPanelweight.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120F));
            this.tableLayoutPanelweight.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelweight.Controls.Add(this.panel_WeightNum, 2, 0);
            this.tableLayoutPanelweight.Controls.Add(this.tableLayoutPanelLightType, 1, 0);
            this.tableLayoutPanelweight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelweight.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelweight.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanelweight.Name = "tableLayoutPanelweight";
            this.tableLayoutPanelweight.RowCount = 1;
            this.tableLayoutPanelweight.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelweight.Size = new System.Drawing.Size(180, 59);
            this.tableLayoutPanelweight.TabIndex = 145;
            // 
            // panel_WeightNum
            // 
            this.panel_WeightNum.AutoSize = true;
            this.panel_WeightNum.Controls.Add(this.lblNumScaleWeight);
            this.panel_WeightNum.Controls.Add(this.label5);
            this.panel_WeightNum.Location = new System.Drawing.Point(70, 0);
            this.panel_WeightNum.Margin = new System.Windows.Forms.Padding(0);
            this.panel_WeightNum.Name = "panel_WeightNum";
            this.panel_WeightNum.Size = new System.Drawing.Size(110, 57);
            this.panel_WeightNum.TabIndex = 141;
            // 
            // lblNumScaleWeight
            // 
            this.lblNumScaleWeight.AutoSize = true;
            this.lblNumScaleWeight.Font = new System.Drawing.Font("宋体", 26.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblNumScaleWeight.ForeColor = System.Drawing.Color.FromArgb(0, 192, 0);
            this.lblNumScaleWeight.Location = new System.Drawing.Point(0, 22);
            this.lblNumScaleWeight.Margin = new System.Windows.Forms.Padding(0);
            this.lblNumScaleWeight.Name = "lblNumScaleWeight";
            this.lblNumScaleWeight.Size = new System.Drawing.Size(110, 35);
            this.lblNumScaleWeight.TabIndex = 1;
            this.lblNumScaleWeight.Text = "0.000";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label5.Location = new System.Drawing.Point(24, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(71, 21);
            this.label5.TabIndex = 0;
            this.label5.Text = "重量(kg)";
            // 
            // tableLayoutPanelLightType
            // 
            this.tableLayoutPanelLightType.AutoScroll = true;
            this.tableLayoutPanelLightType.ColumnCount = 2;
            this.tableLayoutPanelLightType.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanelLightType.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelLightType.Controls.Add(this.label4, 1, 1);
            this.tableLayoutPanelLightType.Controls.Add(this.label12, 1, 0);
            this.tableLayoutPanelLightType.Controls.Add(this.label3, 1, 2);
            this.tableLayoutPanelLightType.Controls.Add(this.plZero, 0, 2);
            this.tableLayoutPanelLightType.Controls.Add(this.plSuttle, 0, 1);
            this.tableLayoutPanelLightType.Controls.Add(this.plStable, 0, 0);
            this.tableLayoutPanelLightType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelLightType.Location = new System.Drawing.Point(10, 0);
            this.tableLayoutPanelLightType.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanelLightType.Name = "tableLayoutPanelLightType";
            this.tableLayoutPanelLightType.RowCount = 3;
            this.tableLayoutPanelLightType.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanelLightType.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanelLightType.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanelLightType.Size = new System.Drawing.Size(60, 59);
            this.tableLayoutPanelLightType.TabIndex = 142;
            // 
            // label4
            // 
            this.label4.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label4.ForeColor = System.Drawing.Color.Black;
            this.label4.Location = new System.Drawing.Point(20, 19);
            this.label4.Margin = new System.Windows.Forms.Padding(0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(40, 19);
            this.label4.TabIndex = 143;
            this.label4.Text = "净重";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label12
            // 
            this.label12.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label12.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label12.ForeColor = System.Drawing.Color.Black;
            this.label12.Location = new System.Drawing.Point(20, 0);
            this.label12.Margin = new System.Windows.Forms.Padding(0);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(40, 19);
            this.label12.TabIndex = 141;
            this.label12.Text = "稳定";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label3.ForeColor = System.Drawing.Color.Black;
            this.label3.Location = new System.Drawing.Point(20, 38);
            this.label3.Margin = new System.Windows.Forms.Padding(0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(40, 20);
            this.label3.TabIndex = 142;
            this.label3.Text = "零位";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // plZero
            // 
            this.plZero.BackColor = System.Drawing.Color.Red;
            this.plZero.Location = new System.Drawing.Point(3, 41);
            this.plZero.Name = "plZero";
            this.plZero.Size = new System.Drawing.Size(14, 14);
            this.plZero.TabIndex = 142;
            // 
            // plSuttle
            // 
            this.plSuttle.BackColor = System.Drawing.Color.Red;
            this.plSuttle.Location = new System.Drawing.Point(3, 22);
            this.plSuttle.Name = "plSuttle";
            this.plSuttle.Size = new System.Drawing.Size(14, 13);
            this.plSuttle.TabIndex = 142;
            // 
            // plStable
            // 
            this.plStable.BackColor = System.Drawing.Color.Red;
            this.plStable.Location = new System.Drawing.Point(3, 3);
            this.plStable.Name = "plStable";
            this.plStable.Size = new System.Drawing.Size(14, 13);
            this.plStable.TabIndex = 141;
            // 
            // panel4
            // 
            this.panel4.BackgroundImage = global::BravoVo.Properties.Resources.InputBorder2;
            this.panel4.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel4.Location = new System.Drawing.Point(375, 17);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(160, 27);
            this.panel4.TabIndex = 168;
            // 
            // panel5
            // 
            this.panel5.BackgroundImage = global::BravoVo.Properties.Resources.InputBorder2;
            this.panel5.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel5.Location = new System.Drawing.Point(48, 17);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(175, 27);
            this.panel5.TabIndex = 167;
            // 
            // Sheet_SupplierDeliveryReceivingInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(251)))), ((int)(((byte)(251)))), ((int)(((byte)(251)))));
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "Sheet_SupplierDeliveryReceivingInfo";
            this.Text = "DeliveryReceivingInfo";
            this.panel2.ResumeLayout(false);
            this.tableLayoutPanelHeader.ResumeLayout(false);
            this.tableLayoutPanelHeader.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel11.ResumeLayout(false);
            this.tableLayoutPanelweight.ResumeLayout(false);
            this.tableLayoutPanelweight.PerformLayout();
            this.panel_WeightNum.ResumeLayout(false);
            this.panel_WeightNum.PerformLayout();
            this.tableLayoutPanelLightType.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelHeader;
        private System.Windows.Forms.Panel panel11;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelweight;
        private System.Windows.Forms.Panel panel_WeightNum;
        /// <summary>
        /// Shows the latest scale weight to three decimals, written by WeightTimer_Tick.
        /// </summary>
        private System.Windows.Forms.Label lblNumScaleWeight;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelLightType;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label3;
        /// <summary>
        /// The three status lights for zero, net weight and stable. WeightTimer_Tick recolours them
        /// on every reading.
        /// </summary>
        private System.Windows.Forms.Panel plZero;
        private System.Windows.Forms.Panel plSuttle;
        private System.Windows.Forms.Panel plStable;
        private System.Windows.Forms.Panel panel3;
        private BravoVo.UserControls.enterCon btn_VoucherId;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.TextBox txt_SupplierId;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.TextBox txt_VoucherId;
        private System.Windows.Forms.Label lb_SupplierId;
        private System.Windows.Forms.Label lb_VoucherId;
        /// <summary>
        /// Opens the supplier picker. Info_Load disables it when a voucher is mandatory, and
        /// SetPageData disables it for saved sheets.
        /// </summary>
        private BravoVo.UserControls.enterCon btn_DCBranchId;
    }
}
