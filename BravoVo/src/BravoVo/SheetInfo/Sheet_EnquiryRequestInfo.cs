/*
 * Drives the store-side request sheet page of type "YH". The operator picks a distribution center
 * and fills the item list by hand, from a request template or from an auto-replenishment list,
 * then saves, saves and approves, drafts or prints the sheet. The center is kept as "[id]name"
 * text in txt_DCBranchId. The chosen template's id sits in the hidden lb_TemId, and its rows are
 * cached in dt. OnAddItemValidation, Validation, Save and SaveAndApprove all read this shared
 * state. Save and SaveAndApprove follow one path: credit-line check, header and positive-quantity
 * detail lines, template range recheck, optional payment, then a single
 * SaveAndApproveEnquiryRequest call that differs only in IsApprove.
 */
using System;
using System.Collections.Generic;
using JalnoVo;
using CybeLix;
using BravoVo.SheetInfo.SheetInfoForm;
using BravoVo.UserControls.SheetInfo;
using System.Windows.Forms;
using System.Data;
using Quanerel.Core;
using BravoVo.App_Code;
using BravoVo.Common;
using BravoVo.MenuSetting;
using DorraVik;
using VelleVel;
using System.Drawing;
using System.Linq;
using System.Text;
using VELTELIX.print;
using PriroVex;
using PelroTor;


namespace BravoVo.SheetInfo
{
    public class Sheet_EnquiryRequestInfo : SheetItemBasePage
    {
        /// <summary>
        /// Set only by ShowSelectOne from the bracketed id of the picked center and passed to
        /// SelectEnquiryTemplate. When the field was filled by LoadDraft, ClearHeader or
        /// SetPageData instead, this keeps its earlier value.
        /// </summary>
        string _deliveryBranchId;// 智能补货机构
        /// <summary>
        /// Adds extended window style bits each time the handle is created. The double-buffer bit
        /// is set unconditionally.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= 0x02000000; //用双缓冲

                // The second style bit is added only when the setting is the exact lowercase
                // string "true"; any other text leaves it off.
                if (_SysSetting.IsXpOr2003 == "true")
                {
                    cp.ExStyle |= 0x00080000;
                }
                return cp;
            }
        }

        /// <summary>
        /// Built once per page instance from the POS branch and operator, so branch "001" with
        /// operator "1001" gives "\enquiryRequestInfo_001_1001.xml". LoadDraft, SaveDraft and the
        /// cleanup after a successful save all use this name.
        /// </summary>
        public string DraftfileName = "\\enquiryRequestInfo_" + User.posBranchId + "_" + User.oper.Id + ".xml";//草稿文件名称
        public string DraftfileName2 = "\\enquiryRequestInfo2_" + User.posBranchId + "_" + User.oper.Id + ".xml";//草稿文件名称
        /// <summary>
        /// These three settings are read once when the page object is created, so later changes
        /// apply only to a new page. For this one, any stored value other than "0" turns
        /// mandatory-template mode on. That mode blocks auto-replenishment, requires a template
        /// before items are added and enforces each template line's min/max quantities.
        /// </summary>
        public bool Delivery_EnquiryRequest_MustTemp =
            BufferList.GetSysSettingById("Delivery_EnquiryRequest_MustTemp").Value == "0" ? false : true;//开启必选要货模版要货
        /// <summary>
        /// Only the exact value "1" enables the check in Validation that each entered quantity is a
        /// whole multiple of the item's delivery factor.
        /// </summary>
        public bool UnitRequiredFlag = BufferList.GetSysSettingById("Delivery_EnquiryRequest_UnitRequired").Value == "1";//门店要货批量要求
        /// <summary>
        /// With multiple centers on, the center field is kept empty. The "please choose a center"
        /// checks in ShowSelectTwo, Validation, OnAddItemValidation and the template button are all
        /// skipped, as is the center stock display in ShowStock.
        /// </summary>
        public bool Delivery_MoreDCBranchId = BufferList.GetSysSettingById("Delivery_MoreDCBranchId").Value == "1";//启用多配送中心

        private System.ComponentModel.IContainer components;
        private BravoVo.UserControls.enterCon btn_DCBranchId;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.TextBox txt_DCBranchId;
        private System.Windows.Forms.Label lb_DCBranchId;
        private System.Windows.Forms.Label lb_ItemStock_Show;
        private System.Windows.Forms.Label lb_ItemStockNum_Show;
        private System.Windows.Forms.Label lb_ItemName_Show;
        private BravoVo.UserControls.enterCon btn_Memo;
        private BravoVo.UserControls.enterCon btn_AutoReplement;
        private BravoVo.UserControls.enterCon btn_EnquiryTemplate;
        private System.Windows.Forms.Label lb_TemId;
        private System.Windows.Forms.Label lbl_DCBranchId;
        private System.Windows.Forms.Label lbl_DCBranchId_StockQty;

        /// <summary>
        /// InitializeComponent must run first because the following lines touch designer controls.
        /// In multi-center mode the center picker is disabled from the start, so its click handler
        /// cannot fire.
        /// </summary>
        public Sheet_EnquiryRequestInfo()
        {
            InitializeComponent();
            lb_TemId.Visible = false;
            leftItemList1.ShowSum = true;
            if (Delivery_MoreDCBranchId)
            {
                txt_DCBranchId.Text = "";
                btn_DCBranchId.Enabled = false;
            }
        }

        /// <summary>
        /// Picking a center needs the server, so the dialog is refused while offline. The remaining
        /// rules (new sheet only, AlterCores setting) are in ShowSelectOne.
        /// </summary>
        private void btn_DCBranch_eleClick(object sender, EventArgs e)
        {

            if (!MainMenuForm.isInternet)
            {
                MessageHelper.ShowInfo("断网，无法选择");
                return;
            }
            ShowSelectOne();
        }

        /// <summary>
        /// Cached rows of the current request template; the ItemId, Sequence, MinActualQty and
        /// MaxActualQty columns are read. It is filled when a template is chosen, or lazily by
        /// OnAddItemValidation or Validation when lb_TemId holds an id and this is still null. Save
        /// and SaveAndApprove only read it.
        /// </summary>
        public System.Data.DataTable dt;

        /// <summary>
        /// Does nothing for a saved sheet, or when EnquiryRequest_AlterCores is "0"; Info_Load
        /// greys the button in that case. On OK the dialog's "[id]name" text goes into the field
        /// and the id part into _deliveryBranchId.
        /// </summary>
        protected override void ShowSelectOne() //配送中心
        {
            if (!SheetAgent.IsNewEntity)
            {
                return;
            }
            if (BufferList.GetSysSettingById("EnquiryRequest_AlterCores").Value == "0")
                return;

            SelectDCBranch selectDCBranch = new SelectDCBranch(SheetAgent.sheetType);

            if (selectDCBranch.ShowDialog() == DialogResult.OK)
            {
                txt_DCBranchId.Text = selectDCBranch._BranchIdAndName;
                // Takes the text between the first "[" and the first "]". For "[001]North",
                // beginIndex is 1, endIndex is 4 and the id is "001".
                int beginIndex = selectDCBranch._BranchIdAndName.IndexOf("[") + 1;
                int endIndex = selectDCBranch._BranchIdAndName.IndexOf("]");
                this._deliveryBranchId = selectDCBranch._BranchIdAndName.Substring(beginIndex, endIndex - beginIndex);
                SheetAgent.isUpdateDraft = true;
            }
        }

        /// <summary>
        /// Replaces the item list with the server's auto-replenishment suggestion for the POS
        /// branch, using the way and date range picked in the dialog. Like ShowSelectOne it does
        /// nothing for a saved sheet, and it needs a center unless multi-center mode is on.
        /// </summary>
        protected override void ShowSelectTwo() //智能补货
        {
            if (!SheetAgent.IsNewEntity)
            {
                return;
            }
            if (string.IsNullOrEmpty(this.txt_DCBranchId.Text) && !Delivery_MoreDCBranchId)
            {
                MessageHelper.ShowInfo("请选择配送中心");
                return;
            }
         

            SelectAutoReplementWay selectReplementWay = new SelectAutoReplementWay();
            if (selectReplementWay.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // The request uses only the POS branch and the dialog values; the selected
                    // center is not sent. The DataTable is disposed once its rows have been copied
                    // into Item objects.
                    using (DataTable dtResult = new SheetClient().GetAutoReplementList(User.posBranchId, selectReplementWay.AutoReplementWay, selectReplementWay.BeginDate, selectReplementWay.EndDate))
                    {
                        if (dtResult != null && dtResult.Rows.Count > 0)
                        {
                            // The current list is cleared only when rows came back, so an empty
                            // result keeps whatever the operator had already entered.
                            SheetAgent.ClearControls();
                            foreach (DataRow dr in dtResult.Rows)
                            {
                                // ItemSize takes DeliveryUnitFactor, and ActualQty fills both the
                                // numeric ItemQty and the InputValue text. A row with ActualQty 12
                                // therefore carries 12 in both.
                                Item item = new Item()
                                {
                                    Id = BaseUtil.VarToStr(dr["ItemId"]).Trim(),
                                    ItemName = BaseUtil.VarToStr(dr["ItemName"]).Trim(),
                                    RetailPrice = BaseUtil.VarToFloat(dr["ActualPrice"]),
                                    ItemSize = BaseUtil.VarToStr(dr["DeliveryUnitFactor"]).Trim(),
                                    DeliveryFactor = BaseUtil.VarToStr(dr["DeliveryFactor"]).Trim(),
                                    ValuationFlag = BaseUtil.VarToStr(dr["ValuationFlag"]).Trim(),
                                    ItemQty = BaseUtil.VarToFloat(dr["ActualQty"]),
                                    InputValue = BaseUtil.VarToStr(dr["ActualQty"]),
                                    BarCode = BaseUtil.VarToStr(dr["BarCode"]).Trim(),
                                };
                                leftItemList1.AddItem(item, false); //添加商品
                            }

                        }
                        else
                            MessageHelper.ShowInfo("无满足智能要货条件的商品");
                    }
                }
                catch (Exception ex)
                {
                    // A failure in the call or in reading a column is logged and reported. Rows
                    // added before the exception stay in the list, because the list was cleared
                    // before the loop began.
                    LogRecorder.AddExceptionRec("Sheet_EnquiryRequestInfo", "ShowSelectTwo", "", "智能要货异常", ex);
                    MessageHelper.ShowInfo("智能要货失败");
                }

            }
        }

        /// <summary>
        /// Offline mode and mandatory-template mode both refuse before ShowSelectTwo runs.
        /// </summary>
        private void btn_AutoReplement_Click(object sender, EventArgs e)
        {
            if (!MainMenuForm.isInternet)
            {
                MessageHelper.ShowInfo("断网，无法智能要货");
                return;
            }
            if (Delivery_EnquiryRequest_MustTemp)
            {
                MessageHelper.ShowInfo("开启必选要货模版要货，不能使用智能要货");
                return;
            }
            ShowSelectTwo();
        }

        /// <summary>
        /// Marks the sheet as type "YH" with function id "04023", loads the item box, and turns off
        /// grade display and balance use. The center button is shown grey when AlterCores is "0",
        /// matching ShowSelectOne's refusal.
        /// </summary>
        protected override void Info_Load()
        {
            if (BufferList.GetSysSettingById("EnquiryRequest_AlterCores").Value == "0")
            {
                btn_DCBranchId.defaultBackImage = BravoVo.Properties.Resources.btn_gray;
                btn_DCBranchId.BackgroundImage = BravoVo.Properties.Resources.btn_gray;
            }

            // Every stock label starts hidden, and the center field and its caption go back to the
            // designer positions. ShowStock and ClearHeader restore the same coordinates.
            lb_ItemName_Show.Visible = lb_ItemStock_Show.Visible = lb_ItemStockNum_Show.Visible = false;
            lbl_DCBranchId_StockQty.Visible = lbl_DCBranchId.Visible = false;

            panel3.Location = new System.Drawing.Point(75, 16);
            lb_DCBranchId.Location = new System.Drawing.Point(5, 23);

            title = "要货申请";

            Share.Log("进入要货申请单Info_Load", true);
            SheetAgent.sheetType = "YH";
            SheetAgent.FuncId = "04023";
            SheetAgent.isShowGrade = false;
            itemBox1.LoadItemBox(true, false, false, "");
            SheetAgent.isUseBalance = false; //允许购物余额
            // Being offline only shows a warning and the page still opens. The center picker,
            // auto-replenishment, template picker and stock lookup each check the connection
            // again.
            if (!MainMenuForm.isInternet)
            {
                MessageHelper.ShowInfo("网络异常，请检查网络。");
            }
        }

        protected override void LoadDraft()
        {
            // Restores panel2's controls from the draft file first, so the center text read next
            // may come from the draft.
            SheetAgent.LoadDraft(this.panel2, DraftfileName);

            // 默认加载本机构配送中心信息
            Branch branch = new DorraVik.BranchBLL().Load(BaseUtil.DecodeKeyAsStr(this.txt_DCBranchId.Text));
            // If the restored text names no known branch (no draft, or empty text), the user's own
            // delivery branch is tried instead.
            if (string.IsNullOrEmpty(branch.Id))
            {
                branch = new DorraVik.BranchBLL().Load(User.deliveryBranchId);
            }
            // A center is shown only if the branch exists, has DeliveryFlag "1" and multi-center
            // mode is off. Otherwise the field is emptied, even if the draft held a value.
            if (!string.IsNullOrEmpty(branch.Id) && branch.DeliveryFlag == "1" && !Delivery_MoreDCBranchId)
            {
                this.txt_DCBranchId.Text = "[" + branch.Id + "]" + branch.Name;
            }
            else
            {
                this.txt_DCBranchId.Text = "";
            }
        }

        /// <summary>
        /// Stores the center text and template id as header fields alongside the item list. With
        /// neither a center nor any items there is nothing to save. Without SheetAgent.isLeave the
        /// operator is told so; with it set, the existing draft file is deleted instead.
        /// </summary>
        protected override void SaveDraft()  //保存草稿
        {
            if (string.IsNullOrEmpty(this.txt_DCBranchId.Text) && SheetAgent.ItemListAll.Count == 0)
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
                // dt itself is not stored. OnAddItemValidation and Validation refetch it from the
                // restored lb_TemId when it is null.
                SheetAgent.SaveDraft(new List<SheetMasterTable>() { new SheetMasterTable("txt_DCBranchId", txt_DCBranchId.Text), new SheetMasterTable("lb_TemId", lb_TemId.Text) }, DraftfileName);

        }

        /// <summary>
        /// Runs the checks in order and stops at the first failure: center chosen (unless
        /// multi-center), not all quantities zero, branch defaulted, RemoveItemList and the shared
        /// SheetAgent checks. Template ranges and delivery-factor multiples come last; their
        /// messages are gathered and shown together.
        /// </summary>
        protected override bool Validation()  //保存验证
        {
            Share.Log("进入要货申请单Validation", true);
            //判断必须输入项
            if (string.IsNullOrEmpty(this.txt_DCBranchId.Text) && !Delivery_MoreDCBranchId)
            {
                MessageHelper.ShowInfo("请选择配送中心");
                return false;
            }

            // An empty list passes here; only a non-empty list whose quantities are all zero is
            // refused. Quantities 0, 0 and 3 pass.
            if (SheetAgent.ItemListAll.Count > 0 && SheetAgent.ItemListAll.Exists(o => o.ItemQuantity > 0) == false)
            {
                MessageHelper.ShowInfo("要货商品数量全为0，不允许保存");
                return false;
            }

            // A new sheet has no branch yet, so it takes the POS branch before
            // SheetAgent.Validation runs.
            if (SheetAgent.BranchId == "")
            {
                SheetAgent.BranchId = User.posBranchId;
            }

            // A true result from RemoveItemList ends validation as failed without any message from
            // this page.
            if (SheetAgent.RemoveItemList())
            {
                return false;
            }

            if (!SheetAgent.Validation())
                return false;

            if (SheetAgent.ItemListAll.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                // 开启必选要货模版，验证模版内商品的要货数量范围
                if (Delivery_EnquiryRequest_MustTemp)
                {
                    // dt can still be null when the template id came from a draft, so it is
                    // fetched using lb_TemId, the POS branch and the manage scope.
                    if (dt == null)
                    {
                        dt = new EnquiryTemplateBLL().GetList(User.posBranchId, lb_TemId.Text, _SysSetting.Managescope);
                    }
                    int errorCount = 0;
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // Template rows are matched to list lines by both ItemId and sequence
                        // number. A line whose SeqNum differs from the template's Sequence is not
                        // range-checked here. Save and SaveAndApprove match by ItemId alone.
                        if (SheetAgent.ItemListAll.Where(a => a.ItemId == dt.Rows[i]["ItemId"].ToString().Trim() && a.SeqNum == BaseUtil.VarToInt(dt.Rows[i]["Sequence"])).Count() > 0)
                        {
                            SheetDetailItem sd = SheetAgent.ItemListAll.Where(a => a.ItemId == dt.Rows[i]["ItemId"].ToString().Trim() && a.SeqNum == BaseUtil.VarToInt(dt.Rows[i]["Sequence"])).First();
                            // Both bounds are inclusive. With MinActualQty 5 and MaxActualQty 20,
                            // quantities 5 and 20 pass, while 4 and 21 each add an error.
                            if (sd.ItemQuantity < Convert.ToDouble(dt.Rows[i]["MinActualQty"]) || sd.ItemQuantity > Convert.ToDouble(dt.Rows[i]["MaxActualQty"]))
                            {
                                errorCount++;
                                // Adds ";" only before the second and later errors, so the first
                                // message has no leading separator.
                                if (errorCount > 1)
                                {
                                    sb.Append(";");
                                }
                                sb.Append("序号为" + sd.SeqNum + "的" + sd.ItemName + "的要货数量必须大于等于最小要货数量" + Convert.ToDouble(dt.Rows[i]["MinActualQty"]) + "小于等于最大要货数量; " + Convert.ToDouble(dt.Rows[i]["MaxActualQty"]));
                            }
                        }
                    }
                }
                if (UnitRequiredFlag)
                {
                    List<SheetDetailItem> detailList = new List<SheetDetailItem>();
                    try
                    {
                        // Both values are scaled by 1000 before taking the remainder, so factors
                        // with up to three decimals compare as whole numbers. InputNum 2.5 with
                        // factor 0.5 gives 2500 % 500 = 0 and passes. Input 3 with factor 2 gives
                        // 3000 % 2000 = 1000 and is listed.
                        detailList = SheetAgent.ItemListAll.Where(x =>
                          ((Convert.ToDouble(x.InputNum) * 1000) % (Convert.ToDouble(x.DeliveryFactor) * 1000) != 0)
                      ).ToList();
                    }
                    catch(Exception ex)
                    {
                        // When any value fails to convert, the exception is only logged.
                        // detailList stays the empty list created above, so no multiple-of-factor
                        // error is reported for any line.
                        Share.Log("要货单Validation：" + ex.Message.ToString(), true);
                    }

                    if (detailList.Count > 0)
                    {
                        foreach (var item in detailList)
                        {
                            sb.Append("序号为" + item.SeqNum + "的[" + item.ItemName + "]" + "的要货数量必须是配送因子" + item.DeliveryFactor + "的整数倍; ");
                        }
                    }
                }
                // Template-range and factor errors are logged and shown as one message, so every
                // bad line appears at once.
                if (sb.ToString().Length > 0)
                {
                    Share.Log("要货单Validation：" + sb.ToString(), true);
                    MessageHelper.ShowInfo(sb.ToString());
                    return false;
                }

            }
            Share.Log("要货申请单Validation_成功", true);
            return true;
        }

        /// <summary>
        /// Compares only times of day; the date part of the parsed strings is ignored. Both ends
        /// are inclusive: with "08:00" and "18:00", a check at 18:00:00 passes and one at 18:00:01
        /// fails.
        /// </summary>
        protected bool IsSheetOperaTime(string timeBegin, string timeEnd)
        {
            TimeSpan ts1 = DateTime.Parse(timeBegin).TimeOfDay;
            TimeSpan ts2 = DateTime.Parse(timeEnd).TimeOfDay;
            TimeSpan ts3 = DateTime.Now.TimeOfDay;

            if (ts3 >= ts1 && ts3 <= ts2)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 保存审核
        /// </summary>
        protected override bool SaveAndApprove()
        {
            // Builds the sheet in the same steps as Save, but also enforces the branch's request
            // time window and sends IsApprove true. Every refusal shows a message and returns
            // false. An unexpected exception is logged, shown, and also returns false.
            try
            {
                //检测加盟商信用额度
                string jmMsg = CheckLeagueCreditLine();
                // A non-empty message means the franchise credit cannot cover this sheet's
                // delivery amount, so nothing is sent.
                if (jmMsg.Length > 0)
                {
                    MessageHelper.ShowInfo(jmMsg + "保存失败。");
                    return false;
                }

                //一、检查要货时间是否在允许操作时间段内
                Branch branch = new BranchBLL().Load(User.posBranchId);
                // The window applies only when both times are set. They are stored without a
                // colon, so "0830" becomes "08:30" before parsing.
                if (!BaseUtil.IsEmpty(branch.RequestBeginTime) && !BaseUtil.IsEmpty(branch.RequestEndTime))
                {
                    string timeBegin = branch.RequestBeginTime.Insert(2, ":");
                    string timeEnd = branch.RequestEndTime.Insert(2, ":");
                    if (!IsSheetOperaTime(timeBegin, timeEnd))
                    {
                        MessageHelper.ShowInfo("当前要货机构只能在" + timeBegin + "到" + timeEnd + "时段内审核要货单");
                        return false;
                    }
                }

                Share.Log("进入要货申请单SaveAndApprove", true);
                //二、调API
                string validDays = BufferList.GetSysSettingById("Delivery_EnquiryRequest_ValidDays").Value;
                EnquiryRequest enquiryRequest = new EnquiryRequest();
                SheetClient sheetClient = new SheetClient();
                string sheetId = SheetAgent.SheetId;
                // A sheet loaded back keeps its number. A new one gets the next "YH" number from
                // the server for the operator's branch before anything is saved.
                if (BaseUtil.IsEmpty(sheetId))
                {
                    sheetId = sheetClient.GetSheetNo("YH", User.oper.BranchId);
                }
                enquiryRequest.Id = sheetId;
                enquiryRequest.Type = "YH";
                enquiryRequest.BranchId = User.posBranchId;
                enquiryRequest.DCBranchId = BaseUtil.DecodeKeyAsStr(this.txt_DCBranchId.Text);
                // The validity date is today plus Delivery_EnquiryRequest_ValidDays, formatted
                // yyyy-MM-dd. A setting of "7" gives the date seven days ahead.
                enquiryRequest.ValidityDate = DateTime.Now.AddDays(BaseUtil.VarToInt(validDays)).ToString("yyyy-MM-dd");
                enquiryRequest.SalesMan = "";
                // The on-screen list total; it also gates the payment step below, which runs only
                // when this is above zero.
                enquiryRequest.Amount = SheetAgent.leftItemList.SumAmt();
                enquiryRequest.ReceiveStatus = "0";
                enquiryRequest.OperId = User.oper.Id;
                enquiryRequest.OperBranchId = User.oper.BranchId;
                enquiryRequest.ApproveOper = User.oper.Id;
                enquiryRequest.ApproveFlag = "1";
                enquiryRequest.EffectFlag = "1";
                enquiryRequest.StageId = "";
                enquiryRequest.TemplateId = lb_TemId.Text;
                enquiryRequest.Memo = "[" + User.posBranchName + "]门店POS生成要货单";
                string msg = string.Empty;
                List<SheetDetail> itemAndItemQty = new List<SheetDetail>();
                // Only lines with a quantity above zero become details. The quantity sent is
                // InputNum converted to a number, not ItemQuantity. Unlike Save, ItemName is not
                // filled in.
                foreach (SheetDetailItem item in SheetAgent.ItemListAll.Where(o => o.ItemQuantity > 0))
                {
                    SheetDetail sheetDetail = new SheetDetail();
                    sheetDetail.FlowId = item.FlowId;
                    sheetDetail.ItemId = item.ItemId;
                    sheetDetail.ItemQty = BaseUtil.VarToFloat(item.InputNum);
                    sheetDetail.RetailPrice = item.RetailPrice;
                    sheetDetail.Barcode = item.ItemBarcode;
                    sheetDetail.Memo = BaseUtil.VarToStr(item.Memo);
                    // In mandatory-template mode each line is checked again against the first
                    // template row with the same ItemId. Lines with no matching row pass
                    // unchecked. Failing lines are skipped and their ranges collected.
                    if (Delivery_EnquiryRequest_MustTemp && dt != null && dt.Rows.Count > 0)
                    {
                        DataRow drow = dt.AsEnumerable().Where(dr => BaseUtil.VarToStr(dr["ItemId"]) == item.ItemId).FirstOrDefault();
                        double minNum = drow == null ? 0 : BaseUtil.VarToFloat(drow["MinActualQty"]);
                        double maxNum = drow == null ? 0 : BaseUtil.VarToFloat(drow["MaxActualQty"]);
                        if (drow != null && (item.ItemQuantity < minNum || item.ItemQuantity > maxNum))
                        {
                            msg += string.Format("{0}的要货数量范围为{1}-{2}；", item.ItemName, minNum, maxNum);
                            continue;
                        }
                    }
                    itemAndItemQty.Add(sheetDetail);
                }
                // If any line was out of range, the whole save is refused and every such item is
                // listed with its allowed range.
                if (!string.IsNullOrWhiteSpace(msg))
                {
                    MessageHelper.ShowInfo(msg);
                    return false;
                }
                //加盟商请货需要多级配送金额计算

                List<RetailPay> payList = new List<RetailPay>();
                List<RetailPayEntity> entityList = new List<RetailPayEntity>();
                ZFBRetailEntryEntity evtatixInfo = new ZFBRetailEntryEntity();

                // The payment step runs only when this setting is "1", the server's delivery
                // amount is above zero, the POS branch property is "6" or "8", and the sheet
                // amount is above zero. If any condition fails, OrderAmount is left unset.
                if ("1".Equals(BufferList.GetSysSettingById("Delivery_JMEnquiryRequest_MustPay").Value))  //加盟门店向上级加盟商或总部发生货行为支付
                {
                    try
                    {
                        double jmshopSheetPayAmt = 0;
                        // The server prices the filtered details against the chosen center; the
                        // on-screen Amount is not used for this figure.
                        jmshopSheetPayAmt = sheetClient.GetDeliveryAmtByList(new SheetEnquiryRequest()
                        {
                            BranchId = enquiryRequest.BranchId,
                            DestBranchId = enquiryRequest.DCBranchId,
                            SheetDetailList = itemAndItemQty,
                            SheetType = "YH"
                        });//向加盟商，总部发生货行为，需要先计算向加盟商或总部支付金额

                        string branchProperty = new BranchBLL().Load(User.posBranchId).Property;//机构属性 '5'门店、'6'加盟商、'7'直营区、'8'销售中心
                        if (jmshopSheetPayAmt > 0)
                        {
                            if (branchProperty.Equals("6") || branchProperty.Equals("8"))  //加盟商和总部才走支付流程
                            {
                                if (enquiryRequest.Amount > 0)
                                {
                                    EvtatixCommon.IsUseHQEvtatix = true;
                                    // The headquarters account flag is set before logging in, and
                                    // any login result other than 1 refuses the save.
                                    if (EvtatixCommon.LoginEvtatix(false) != 1)  //享钱登录
                                    {
                                        MessageHelper.ShowInfo("总部享钱帐号登录失败，不允许保存审核");
                                        return false;
                                    }

                                    PayMentForm payMentForm = new PayMentForm();
                                    payMentForm.theSellway = eSellway.请货;
                                    payMentForm.theMainId = enquiryRequest.Id;
                                    // The dialog receives the server amount rounded to two
                                    // decimals, so 123.456 becomes "123.46".
                                    payMentForm.TotalMoney = Math.Round(jmshopSheetPayAmt, 2).ToString();
                                    if (payMentForm.ShowDialog() == DialogResult.OK)
                                    {
                                        payList = payMentForm.RetailPayList;
                                        evtatixInfo = payMentForm.EvtatixHqPayInfo;
                                        // Confirming the dialog with no pay lines still counts as
                                        // a failed payment. Each RetailPay is copied into a
                                        // RetailPayEntity, with its numeric fields turned into
                                        // strings for the request.
                                        if (payList.Count > 0)
                                        {
                                            payList = payMentForm.RetailPayList;
                                            foreach (RetailPay item in payList)
                                            {
                                                entityList.Add(new RetailPayEntity
                                                {
                                                    SheetId = item.SheetId,
                                                    Sequence = BaseUtil.VarToStr(item.Sequence),
                                                    SellWay = item.SellWay,
                                                    PayWayName = item.PayWayName,
                                                    PayWay = item.PayWay,
                                                    PayAmt = BaseUtil.VarToStr(item.PayAmt),
                                                    Memo = item.Memo,
                                                    ExchangeRate = BaseUtil.VarToStr(item.ExchangeRate),
                                                    CoinId = item.CoinId,
                                                    CardId = item.CardId,
                                                    CardBalance = BaseUtil.VarToStr(item.CardBalance)
                                                });

                                            }
                                            // Set only after a successful payment, to the same
                                            // rounded figure the dialog was given.
                                            enquiryRequest.OrderAmount = Math.Round(jmshopSheetPayAmt, 2);  //全部向加盟商或总部支付的金额
                                        }
                                        else
                                        {
                                            MessageHelper.ShowInfo("门店要货时支付失败，不允许保存审核");
                                            return false;
                                        }
                                    }
                                    else
                                    {
                                        MessageHelper.ShowInfo("门店要货时支付失败，不允许保存审核");
                                        return false;
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception in the payment step, including the server amount call,
                        // refuses the save and appends the exception text to the message.
                        MessageHelper.ShowInfo("门店要货时支付失败，不允许保存审核" + ex.Message);
                        return false;
                    }
                }


                // One call sends header, details, pay lines and pay info together.
                SaveAndApproveEnquiryRequestRequest req = new SaveAndApproveEnquiryRequestRequest();
                req.EnquiryRequest = enquiryRequest;
                req.IsApprove = true;     //是否审核
                req.ItemAndItemQty = itemAndItemQty;

                req.ListPay = entityList;
                // When no payment was taken, evtatixInfo and the pay list are left empty.
                req.EvtatixInfo = evtatixInfo;  //门店要货支付金额

                //保存试单
                bool result = sheetClient.SaveAndApproveEnquiryRequest(req);

                // On success the header, item list and draft file are cleared for the next sheet.
                // On failure the page keeps all its data.
                if (result)
                {
                    Share.Log("保存审核成功,要货申请单SaveAndApprove_" + sheetId, true);
                    // 提示加盟商审批失败信息
                    MessageHelper.ShowInfo(jmMsg + "保存审核成功");
                    ClearHeader();
                    SheetAgent.ClearControls();
                    SheetAgent.ClearFile(DraftfileName);
                }
                else
                {
                    Share.Log("保存审核失败,要货申请单SaveAndApprove_" + sheetId, true);
                    // 提示加盟商审批失败信息
                    MessageHelper.ShowInfo(jmMsg + "保存审核失败");
                }
                return result;
            }
            catch (Exception bllEx)
            {
                LogRecorder.AddExceptionRec("要货申请单保存审核异常", "SaveAndApprove", "", bllEx.Message, bllEx);
                MessageHelper.ShowInfo(bllEx.Message);
                return false;
            }
        }

        /// <summary>
        /// Follows the same steps as SaveAndApprove without the request time window check, and
        /// sends IsApprove false. Details here also carry ItemName. Messages say save rather than
        /// save and approve.
        /// </summary>
        protected override bool Save()  //保存
        {
            try
            {
                //检测加盟商信用额度
                string jmMsg = CheckLeagueCreditLine();
                if (jmMsg.Length > 0)
                {
                    MessageHelper.ShowInfo(jmMsg + "保存失败。");
                    return false;
                }

                Share.Log("进入要货申请单Save", true);
                //一、取得ID号：检查试单回传的的主键，如果为空，说明新增，则取得新的ID号；如果不为空，说明是更新，则不需要取得新的ID号
                string validDays = BufferList.GetSysSettingById("Delivery_EnquiryRequest_ValidDays").Value;
                EnquiryRequest enquiryRequest = new EnquiryRequest();
                SheetClient sheetClient = new SheetClient();
                string sheetId = SheetAgent.SheetId;
                if (BaseUtil.IsEmpty(sheetId))
                {
                    sheetId = sheetClient.GetSheetNo("YH", User.oper.BranchId);
                }
                enquiryRequest.Id = sheetId;
                enquiryRequest.Type = "YH";
                enquiryRequest.BranchId = User.posBranchId;
                enquiryRequest.DCBranchId = BaseUtil.DecodeKeyAsStr(this.txt_DCBranchId.Text);
                enquiryRequest.ValidityDate = DateTime.Now.AddDays(BaseUtil.VarToInt(validDays)).ToString("yyyy-MM-dd");
                enquiryRequest.SalesMan = "";
                enquiryRequest.Amount = SheetAgent.leftItemList.SumAmt();
                enquiryRequest.ReceiveStatus = "0";
                enquiryRequest.OperId = User.oper.Id;
                enquiryRequest.OperBranchId = User.oper.BranchId;
                enquiryRequest.ApproveOper = User.oper.Id;
                enquiryRequest.ApproveFlag = "1";
                enquiryRequest.EffectFlag = "1";
                enquiryRequest.StageId = "";
                enquiryRequest.TemplateId = lb_TemId.Text;
                enquiryRequest.Memo = "[" + User.posBranchName + "]门店POS生成要货单";
                string msg = string.Empty;
                List<SheetDetail> itemAndItemQty = new List<SheetDetail>();
                foreach (var item in SheetAgent.ItemListAll.Where(o => o.ItemQuantity > 0))
                {
                    SheetDetail sheetDetail = new SheetDetail();
                    sheetDetail.FlowId = item.FlowId;
                    sheetDetail.ItemId = item.ItemId;
                    sheetDetail.ItemQty = BaseUtil.VarToFloat(item.InputNum);
                    sheetDetail.ItemName = item.ItemName;
                    sheetDetail.RetailPrice = item.RetailPrice;
                    sheetDetail.Barcode = item.ItemBarcode;
                    sheetDetail.Memo = BaseUtil.VarToStr(item.Memo);
                    // 开启必选要货模版，验证模版内商品的要货数量范围
                    if (Delivery_EnquiryRequest_MustTemp && dt != null && dt.Rows.Count > 0)
                    {
                        DataRow drow = dt.AsEnumerable().Where(dr => BaseUtil.VarToStr(dr["ItemId"]) == item.ItemId).FirstOrDefault();
                        double minNum = drow == null ? 0 : BaseUtil.VarToFloat(drow["MinActualQty"]);
                        double maxNum = drow == null ? 0 : BaseUtil.VarToFloat(drow["MaxActualQty"]);
                        if (drow != null && (item.ItemQuantity < minNum || item.ItemQuantity > maxNum))
                        {
                            msg += string.Format("{0}的要货数量范围为{1}-{2}；", item.ItemName, minNum, maxNum);
                            continue;
                        }
                    }
                    itemAndItemQty.Add(sheetDetail);
                }
                if (!string.IsNullOrWhiteSpace(msg))
                {
                    MessageHelper.ShowInfo(msg);
                    return false;
                }

                //加盟商请货需要多级配送金额计算
                List<RetailPay> payList = new List<RetailPay>();
                List<RetailPayEntity> entityList = new List<RetailPayEntity>();
                ZFBRetailEntryEntity evtatixInfo = new ZFBRetailEntryEntity();
                
                // Same payment conditions as SaveAndApprove: setting "1", server amount above
                // zero, branch property "6" or "8", and sheet amount above zero.
                if ("1".Equals(BufferList.GetSysSettingById("Delivery_JMEnquiryRequest_MustPay").Value))  //加盟门店向上级加盟商或总部发生货行为支付
                {
                    try
                    {
                        double jmshopSheetPayAmt = 0;
                        jmshopSheetPayAmt = sheetClient.GetDeliveryAmtByList(new SheetEnquiryRequest()
                        {
                            BranchId = enquiryRequest.BranchId,
                            DestBranchId = enquiryRequest.DCBranchId,
                            SheetDetailList = itemAndItemQty,
                            SheetType = "YH"
                        });//向加盟商，总部发生货行为，需要先计算向加盟商或总部支付金额

                        string branchProperty = new BranchBLL().Load(User.posBranchId).Property;//机构属性 '5'门店、'6'加盟商、'7'直营区、'8'销售中心
                        if (jmshopSheetPayAmt > 0)
                        {
                            if (branchProperty.Equals("6") || branchProperty.Equals("8"))  //加盟商和总部才走支付流程
                            {
                                if (enquiryRequest.Amount > 0)
                                {
                                    EvtatixCommon.IsUseHQEvtatix = true;
                                    if (EvtatixCommon.LoginEvtatix(false) != 1)  //享钱登录
                                    {
                                        MessageHelper.ShowInfo("总部享钱帐号登录失败，不允许保存");
                                        return false;
                                    }

                                    PayMentForm payMentForm = new PayMentForm();
                                    payMentForm.theSellway = eSellway.请货;
                                    payMentForm.theMainId = enquiryRequest.Id;
                                    payMentForm.TotalMoney = Math.Round(jmshopSheetPayAmt, 2).ToString();
                                    if (payMentForm.ShowDialog() == DialogResult.OK)
                                    {
                                        payList = payMentForm.RetailPayList;
                                        evtatixInfo = payMentForm.EvtatixHqPayInfo;
                                        if (payList.Count > 0)
                                        {
                                            payList = payMentForm.RetailPayList;
                                            foreach (RetailPay item in payList)
                                            {
                                                entityList.Add(new RetailPayEntity
                                                {
                                                    SheetId = item.SheetId,
                                                    Sequence = BaseUtil.VarToStr(item.Sequence),
                                                    SellWay = item.SellWay,
                                                    PayWayName = item.PayWayName,
                                                    PayWay = item.PayWay,
                                                    PayAmt = BaseUtil.VarToStr(item.PayAmt),
                                                    Memo = item.Memo,
                                                    ExchangeRate = BaseUtil.VarToStr(item.ExchangeRate),
                                                    CoinId = item.CoinId,
                                                    CardId = item.CardId,
                                                    CardBalance = BaseUtil.VarToStr(item.CardBalance)
                                                });

                                            }
                                            enquiryRequest.OrderAmount = Math.Round(jmshopSheetPayAmt, 2);  //全部向加盟商或总部支付的金额
                                        }
                                        else
                                        {
                                            MessageHelper.ShowInfo("门店要货时支付失败，不允许保存");
                                            return false;
                                        }
                                    }
                                    else
                                    {
                                        MessageHelper.ShowInfo("门店要货时支付失败，不允许保存");
                                        return false;
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageHelper.ShowInfo("门店要货时支付失败，不允许保存" + ex.Message);
                        return false;
                    }
                }

                SaveAndApproveEnquiryRequestRequest req = new SaveAndApproveEnquiryRequestRequest();
                req.EnquiryRequest = enquiryRequest;
                // Only IsApprove differs from SaveAndApprove's request; the header built above
                // still carries ApproveFlag "1".
                req.IsApprove = false;     //是否审核
                req.ItemAndItemQty = itemAndItemQty;

                req.ListPay = entityList;
                req.EvtatixInfo = evtatixInfo;  //门店要货支付金额

                //保存试单
                bool result = sheetClient.SaveAndApproveEnquiryRequest(req);

                if (result)
                {
                    Share.Log("保存成功,要货申请单Save_" + sheetId, true);
                    // 提示加盟商审批失败信息
                    MessageHelper.ShowInfo(jmMsg + "保存成功");
                    ClearHeader();
                    SheetAgent.ClearControls();
                    SheetAgent.ClearFile(DraftfileName);
                }
                else
                {
                    Share.Log("保存失败,要货申请单Save_" + sheetId, true);
                    // 提示加盟商审批失败信息
                    MessageHelper.ShowInfo(jmMsg + "保存失败");
                }
                return result;

            }
            catch (Exception bllEx)
            {
                LogRecorder.AddExceptionRec("要货申请单保存异常", "SaveAndApprove", "", bllEx.Message, bllEx);
                MessageHelper.ShowInfo(bllEx.Message);
                return false;
            }
        }

        /// <summary>
        /// Returns an empty string when the credit check passes or does not apply. Otherwise it
        /// returns a message ending in a newline, which the callers prefix to their failure text.
        /// The check applies only when ssLeague_Branch_CreditLine_Manage is "1" and the POS branch
        /// property is "6" or "8".
        /// </summary>
        private string CheckLeagueCreditLine()
        {
            if (BufferList.GetSysSettingById("ssLeague_Branch_CreditLine_Manage").Value == "1")
            {
                Branch branch = new DorraVik.BranchBLL().Load(User.posBranchId);
                if (branch.Property == "6" || branch.Property == "8")
                {
                    // A property "8" branch with no credit line of its own is checked against its
                    // parent when that parent is a "6" branch. If the chosen center is that same
                    // parent, no check is made at all.
                    if (branch.LeagueCreditLine <= 0 && branch.Property == "8")
                    {
                        Branch jmBrench = new DorraVik.BranchBLL().Load(branch.ParentId);
                        if (jmBrench.Property == "6")
                        {
                            if (jmBrench.Id == BaseUtil.DecodeKeyAsStr(this.txt_DCBranchId.Text))
                            {
                                return "";
                            }
                            // From here on, the parent's credit line and id are used for the
                            // amount already owed and for pricing.
                            branch = jmBrench;
                        }
                    }

                    // Available credit is the credit line minus the amount already owed. The owed
                    // amount is read from the server for the checked branch and the current user.
                    double LeagueCreditLine = branch.LeagueCreditLine;
                    double leagueUsedAmt = 0;
                    //读取该加盟商已使用信用额度
                    SheetClient sc = new SheetClient();
                    leagueUsedAmt = sc.GetAlliedShopSheetNeedPayAmt(branch.Id, User.userId);
                    //读取本次提交商品（小票）累计外加连锁店配送金额
                    List<SheetDetail> itemAndItemQty = new List<SheetDetail>();
                    // Unlike Save, every line is priced here, including zero-quantity ones. Only
                    // FlowId, ItemId and the converted InputNum are sent.
                    foreach (var item in SheetAgent.ItemListAll)
                    {
                        SheetDetail sheetDetail = new SheetDetail();
                        sheetDetail.FlowId = item.FlowId;
                        sheetDetail.ItemId = item.ItemId;
                        sheetDetail.ItemQty = BaseUtil.VarToFloat(item.InputNum);
                        itemAndItemQty.Add(sheetDetail);
                    }

                    double deliveryAmt = sc.GetDeliveryAmtByList(new SheetEnquiryRequest()
                    {
                        BranchId = branch.Id,
                        DestBranchId = BaseUtil.DecodeKeyAsStr(this.txt_DCBranchId.Text),
                        SheetDetailList = itemAndItemQty,
                        SheetType = "YH"
                    });

                    // Refuses when available credit is below the delivery amount. A line of 10000
                    // with 8000 used leaves 2000, so a 2500 delivery fails and a 2000 delivery
                    // passes.
                    if (LeagueCreditLine - leagueUsedAmt < deliveryAmt)
                    {
                        return "该加盟商可用信用额度不足。\n";
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// Resets the header after a successful save. The center returns to the user's delivery
        /// branch unless multi-center mode is on, without LoadDraft's DeliveryFlag test. Stock
        /// labels and layout go back to defaults. lb_TemId and dt keep their values.
        /// </summary>
        public void ClearHeader()
        {
            Branch branch = new BranchBLL().Load(User.deliveryBranchId);
            if (!string.IsNullOrEmpty(branch.Id) && !Delivery_MoreDCBranchId)
            {
                this.txt_DCBranchId.Text = "[" + branch.Id + "]" + branch.Name;
            }
            else
            {
                this.txt_DCBranchId.Text = "";
            }
            lb_ItemName_Show.Visible = lb_ItemStock_Show.Visible = lb_ItemStockNum_Show.Visible = false;
            lbl_DCBranchId_StockQty.Visible = lbl_DCBranchId.Visible = false;

            panel3.Location = new System.Drawing.Point(75, 16);
            lb_DCBranchId.Location = new System.Drawing.Point(5, 23);
        }

        /// <summary>
        /// Runs before an item is added. It needs a center (unless multi-center) and rejects items
        /// the server reports as self-purchase for this branch. In mandatory-template mode it
        /// requires a chosen template and an item listed in it. Finally it returns ShowStock's
        /// result.
        /// </summary>
        protected override bool OnAddItemValidation(Item currentItem)
        {
            // 验证工作单位
            if (string.IsNullOrEmpty(this.txt_DCBranchId.Text) && !Delivery_MoreDCBranchId)
            {
                MessageHelper.ShowInfo("请选择配送中心");
                return false;
            }

            ItemClient ic = new ItemClient();
            if (ic.GetSelfPurchase(currentItem.Id, User.posBranchId))
            {
                MessageHelper.ShowInfo("添加的商品[" + currentItem.Id + "]为自采商品，请重新添加。");
                return false;
            }
            if (Delivery_EnquiryRequest_MustTemp)
            {
                if (lb_TemId.Text == "")
                {
                    MessageHelper.ShowInfo("开启必须按要货模版要货，必须先选择要货模版");
                    return false;
                }
                else
                {
                    // dt was filled when the template was chosen. A template id left from a draft
                    // reload, with dt still null, has its rows fetched here.
                    if (dt == null)
                    {
                        dt = new EnquiryTemplateBLL().GetList(User.posBranchId, lb_TemId.Text, _SysSetting.Managescope);
                    }
                    // Membership compares the trimmed ItemId text exactly with the item's Id.
                    if (dt.Rows.Cast<DataRow>().Where(x => x["ItemId"].ToString().Trim() == currentItem.Id).Count() < 1)
                    {
                        MessageHelper.ShowInfo("开启必须按要货模版要货，不可以添加模版外的商品");
                        return false;
                    }
                }
            }

            // An item is therefore also refused when offline, or when the center stock display
            // cannot find the chosen center.
            return ShowStock(currentItem.Id, currentItem.BarCode, currentItem.ItemName, currentItem.UnitName);
        }

        /// <summary>
        /// Deleting a line hides only the item name and own-stock labels; the center stock labels
        /// stay as they were.
        /// </summary>
        protected override void LeftItemDelete(ItemDetailEntity itemEntry)
        {
            lb_ItemName_Show.Visible = lb_ItemStock_Show.Visible = lb_ItemStockNum_Show.Visible = false;
        }

        protected override void LeftItemClick(ItemDetailEntity itemEntry)
        {
            // Looks up the item for this branch only to get a unit name; with no match, stock is
            // shown without a unit. ShowStock's result is ignored here.
            List<Item> items = new ItemBLL().SelectItem(User.posBranchId, itemEntry.ItemId, "", true, "", "", false, false);
            string unitName = items.Count > 0 ? items[0].UnitName : "";
            ShowStock(itemEntry.ItemId, itemEntry.ItemBarcode, itemEntry.ItemName, unitName);
        }

        /// <summary>
        /// Shows own-branch stock for the item and, if enabled, the chosen center's stock, both
        /// converted to the barcode's unit. It returns false only for the two refusals thrown
        /// below. Any other exception is shown but leaves the result true.
        /// </summary>
        private bool ShowStock(string ItemId, string Barcode, string ItemName, string UnitName)
        {
            bool returnBool = true;
            try
            {
                if (!MainMenuForm.isInternet)
                {
                    // Setting the flag before throwing lets the shared catch block report the
                    // message and still return false.
                    returnBool = false;
                    throw new Exception("断网不能做要货申请单");
                }

                ItemClient ic = new ItemClient();
                double iStockQty = ic.GetBranchStockNum(ItemId, User.posBranchId, "1");
                double unitfactor = 1;
                // A missing barcode unit, or a factor of zero or less, keeps the divisor at 1.
                // With 120 in stock and factor 12 the label reads "10" plus the unit name; results
                // are rounded to three decimals.
                ItemBarcodeUnit branchUnit = new ItemBLL().SelectItemBarcodeUnit(Barcode, User.posBranchId);
                if (branchUnit != null && branchUnit.UnitFactor > 0)
                {
                    unitfactor = branchUnit.UnitFactor;
                }
                lb_ItemName_Show.Text = ItemName;
                lb_ItemStockNum_Show.Text = Convert.ToString(Math.Round(iStockQty / unitfactor, 3)) + UnitName;
                lb_ItemName_Show.Visible = lb_ItemStock_Show.Visible = lb_ItemStockNum_Show.Visible = true;

                // Center stock is shown only when SetDelivery_IsShowStockQtys is "1" and
                // multi-center mode is off. The center is looked up from the field text on every
                // call.
                if (BufferList.GetSysSettingById("SetDelivery_IsShowStockQtys").Value == "1" && !Delivery_MoreDCBranchId)
                {
                    Branch db = new DorraVik.BranchBLL().Load(BaseUtil.DecodeKeyAsStr(this.txt_DCBranchId.Text));
                    if (string.IsNullOrEmpty(db.Id))
                    {
                        returnBool = false;
                        throw new Exception("选择的配送中心错误，请重新选择");
                    }
                    double dcStockQty = ic.GetBranchStockNum(ItemId, db.Id, "0");
                    lbl_DCBranchId_StockQty.Text = BaseUtil.VarToStr(Math.Round(dcStockQty / unitfactor, 3)) + UnitName;
                    lbl_DCBranchId_StockQty.Visible = lbl_DCBranchId.Visible = true;
                }
                else
                {
                    panel3.Location = new System.Drawing.Point(75, 16);
                    lb_DCBranchId.Location = new System.Drawing.Point(5, 23);
                }
            }
            catch (Exception ex)
            {
                // On error every stock label is hidden and the layout reset, so no stale figures
                // from a previous item remain.
                LogRecorder.AddExceptionRec("读取库存信息异常", "ShowStock", "", ex.Message, ex);
                MessageHelper.ShowInfo(ex.Message);
                lb_ItemName_Show.Visible = lb_ItemStock_Show.Visible = lb_ItemStockNum_Show.Visible = false;
                lbl_DCBranchId_StockQty.Visible = lbl_DCBranchId.Visible = false;

                panel3.Location = new System.Drawing.Point(75, 16);
                lb_DCBranchId.Location = new System.Drawing.Point(5, 23);
            }

            return returnBool;
        }

        /// <summary>
        /// On key-down or system key-down, F6 opens the memo for the highlighted line and F7 opens
        /// the template picker. The base handler is still called for every key, so these keys also
        /// reach it.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            const int WM_KEYDOWN = 0x100;
            const int WM_SYSKEYDOWN = 0x104;
            if ((msg.Msg == WM_KEYDOWN)
                || (msg.Msg == WM_SYSKEYDOWN))
            {
                switch (keyData)
                {
                    case Keys.F6:
                        btn_Memo_Click(null, null);
                        break;
                    case Keys.F7:
                        btn_EnquiryTemplate_Click(null, null);
                        break;
                }
            }
            // Call the base class
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Edits the memo of the highlighted line on an unsaved sheet. The line is found through
        /// the panel's highlighted entry, then in ItemListAll by SeqNum. If no list item has that
        /// number, the dialog still opens but the entered text is dropped.
        /// </summary>
        private void btn_Memo_Click(object sender, EventArgs e)
        {
            if (!SheetAgent.IsNewEntity)
            {
                return;
            }
            string memo = "";
            // Cast requires every control in the panel to be an ItemDetailEntity; any other
            // control type makes it throw.
            ItemDetailEntity itemEntry = leftItemList1.ItemListPanel.Controls.Cast<ItemDetailEntity>().Where(a => a.IsHighLight).FirstOrDefault();
            if (itemEntry == null)
            {
                MessageHelper.ShowInfo("请选择一个商品");
                return;
            }
            SheetDetailItem item = SheetAgent.ItemListAll.Find(o => o.SeqNum == itemEntry.SeqNum);
            if (item != null)
            {
                memo = item.Memo;
            }
            SetSaleMemoForm setSaleMemoForm = new SetSaleMemoForm(memo);
            if (setSaleMemoForm.ShowDialog() == DialogResult.OK)
            {
                // Memos longer than 50 characters are cut to the first 50 after a notice, so a
                // 60-character memo keeps characters 1 to 50.
                if (setSaleMemoForm.MemoStr.Length > 50)
                {
                    MessageHelper.ShowInfo("备注只能输入五十个字,已自动截取");
                    setSaleMemoForm.MemoStr = setSaleMemoForm.MemoStr.Substring(0, 50);
                }

                if (item != null)
                {
                    item.Memo = setSaleMemoForm.MemoStr;
                }
            }
        }

        /// <summary>
        /// Loads a saved sheet's header and lines in one query and locks the header actions. The
        /// sheet id is embedded with its single quotes doubled, so an id O'1 appears as O''1 inside
        /// the literal.
        /// </summary>
        protected override void SetPageData() //加载历史单据
        {
            if (SheetAgent.IsNewEntity)//如果是新增单据,则不用载入历史数据
                return;

            // 查询表头及对应明细数据
            string field = "b.FlowId,a.Id,a.Type,a.BranchId,a.DCBranchId,Branch.Name DCBranchName,a.ValidityDate,a.SalesMan,a.Amount,a.ReceiveStatus,a.OperId,a.OperBranchId,a.ApproveOper,a.ApproveFlag,a.EffectFlag,a.StageId,a.Memo as Memo,b.Sequence SeqNum, b.ItemId,isnull(b.Barcode, c.Barcode) ItemBarcode,isnull(e.BarcodeName, c.Name) ItemName,b.ActualQty ItemQuantity,\r\n                        c.Size ItemSize,b.RetailPrice,c.DeliveryUnitFactor,c.ValuationFlag ";
            string table = " EnquiryRequest a left join Branch on a.DcBranchId =Branch.Id inner join EnquiryRequestEntry b on a.Id = b.SheetId left join Item c on b.ItemId = c.Id left join ItemBarcodeUnit e on e.ItemId=b.ItemId and e.Barcode=b.Barcode";
            string where = "and a.Id='" + (SheetAgent.SheetId ?? "").Replace("'", "''") + "'";

            SheetClient sc = new SheetClient();
            DataTable result = sc.GetTableBySql(field, table, where);
            // No rows means the sheet no longer exists, so the id is cleared and the page closes.
            if (result == null || result.Rows.Count < 1)
            {
                MessageHelper.ShowInfo("单据已被删除");
                SheetAgent.SheetId = string.Empty;
                this.Close();
                return;
            }
            else
            {
                // In multi-center mode the field stays empty even for a saved sheet. Otherwise it
                // is rebuilt as "[id]name" from the joined Branch row.
                if (Delivery_MoreDCBranchId)
                {
                    this.txt_DCBranchId.Text = "";
                }
                else
                {
                    this.txt_DCBranchId.Text = "[" + BaseUtil.VarToStr(result.Rows[0]["DCBranchId"]) + "]" + BaseUtil.VarToStr(result.Rows[0]["DCBranchName"]);
                }

                // Center, memo, template and auto-replenishment buttons are disabled for every
                // loaded sheet, approved or not.
                this.btn_DCBranchId.Enabled = false;
                this.btn_Memo.Enabled = false;
                this.btn_EnquiryTemplate.Enabled = false;
                this.btn_AutoReplement.Enabled = false;

                SheetAgent.BranchId = BaseUtil.VarToStr(result.Rows[0]["BranchId"]);

                // Sheets with ApproveFlag "1" become read-only: the list, item input, lb_f5 and
                // item box are disabled, and IsSaveAndApprove gets false. Unapproved sheets stay
                // editable.
                SheetAgent.ApproveFlag = BaseUtil.VarToStr(result.Rows[0]["ApproveFlag"]) == "1" ? true : false;
                bool isEdit = !SheetAgent.ApproveFlag;
                leftItemList1.ReSetItemList(isEdit);
                IsSaveAndApprove(isEdit);
                InputItemTxt.Visible = isEdit;
                lb_f5.Visible = isEdit;
                itemBox1.Enabled = isEdit;
                this.Focus();
                // The rows are handed over last, after the edit state has been set.
                SheetAgent.ShowHistorySheet(result);
            }
        }

        /// <summary>
        /// Prints only when SheetAgent supplies lines. The center is printed as the value
        /// DecodeValueAsStr takes from the field text.
        /// </summary>
        protected override void Print()//打印
        {
            List<SheetDetail> sdList = SheetAgent.GetPrintSheet();
            if (sdList.Count == 0)
            {
                MessageHelper.ShowInfo("没有可打印的数据");
                return;
            }
            PosPrint printObj = new PosPrint();
            printObj.WriteCommonSheet("要货申请单", SheetAgent.SheetId, "配送中心:", BaseUtil.DecodeValueAsStr(this.txt_DCBranchId.Text), sdList);
            FactoryPrint.GetPrintObj("").ExecPrint(true, false);
        }

        void InitSheetData(string Id)
        {
        
        }


        /// <summary>
        /// Works only on a new sheet, with a center chosen unless multi-center mode is on, and only
        /// online. On OK the template id goes into the hidden label, its rows are cached in dt, and
        /// the list is rebuilt from them.
        /// </summary>
        private void btn_EnquiryTemplate_Click(object sender, EventArgs e)
        {
            if (!SheetAgent.IsNewEntity)
            {
                return;
            }
            if (this.txt_DCBranchId.Text == "" && !Delivery_MoreDCBranchId)
            {
                MessageHelper.ShowInfo("请选择配送中心");
                return;
            }

            if (!MainMenuForm.isInternet)
            {
                MessageHelper.ShowInfo("断网，无法使用要货模板");
                return;
            }
            // The dialog receives _deliveryBranchId, which holds a value only after a center has
            // been picked through ShowSelectOne.
            SelectEnquiryTemplate selectEnquiryTemplate = new SelectEnquiryTemplate(_deliveryBranchId);
            if (selectEnquiryTemplate.ShowDialog() == DialogResult.OK)
            {
                lb_TemId.Text = selectEnquiryTemplate._Id;
              
                // dt is replaced even when an earlier template was loaded, so later range checks
                // follow the newest choice.
                dt = new EnquiryTemplateBLL().GetList(User.posBranchId, selectEnquiryTemplate._Id, _SysSetting.Managescope);
                // Existing lines are cleared first, so choosing a template replaces everything
                // entered so far.
                SheetAgent.ClearControls();
                var isMixNumber = BufferList.GetSysSettingById("EnquiryTemplate_MixNumber_Flag").Value == "1";

                foreach (System.Data.DataRow dr in dt.Rows)
                {
                    // With EnquiryTemplate_MixNumber_Flag "1", each line starts at the template
                    // minimum, so MinActualQty 6 gives 6. Otherwise it starts at 0, and a list
                    // left all at zero fails Validation.
                    var quantity = isMixNumber ? BaseUtil.VarToFloat(dr["MinActualQty"]) : 0;
                    SheetAgent.AddItemToList(dr["ItemId"].ToString().Trim(), false, false, false, null, quantity);

                }

                // Marks the draft as changed, as ShowSelectOne does after a center is picked.
                SheetAgent.isUpdateDraft = true;
            }
        }

        /// <summary>
        /// Disposes the designer container when there is one, then lets the base page release the
        /// rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout for the header controls, which are added into the inherited panel2.
        /// panel3 wraps the read-only center field. Its position (75,16) and the caption's (5,23)
        /// are the defaults that Info_Load, ClearHeader and ShowStock restore.
        /// </summary>
        private void InitializeComponent()
        {
            this.btn_DCBranchId = new BravoVo.UserControls.enterCon();
            this.panel3 = new System.Windows.Forms.Panel();
            this.txt_DCBranchId = new System.Windows.Forms.TextBox();
            this.lb_DCBranchId = new System.Windows.Forms.Label();
            this.lb_ItemName_Show = new System.Windows.Forms.Label();
            this.lb_ItemStockNum_Show = new System.Windows.Forms.Label();
            this.lb_ItemStock_Show = new System.Windows.Forms.Label();
            this.btn_Memo = new BravoVo.UserControls.enterCon();
            this.btn_AutoReplement = new BravoVo.UserControls.enterCon();
            this.btn_EnquiryTemplate = new BravoVo.UserControls.enterCon();
            this.lb_TemId = new System.Windows.Forms.Label();
            this.lbl_DCBranchId = new System.Windows.Forms.Label();
            this.lbl_DCBranchId_StockQty = new System.Windows.Forms.Label();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.lbl_DCBranchId);
            this.panel2.Controls.Add(this.lbl_DCBranchId_StockQty);
            this.panel2.Controls.Add(this.lb_TemId);
            this.panel2.Controls.Add(this.btn_EnquiryTemplate);
            this.panel2.Controls.Add(this.btn_AutoReplement);
            this.panel2.Controls.Add(this.btn_Memo);
            this.panel2.Controls.Add(this.lb_ItemStock_Show);
            this.panel2.Controls.Add(this.lb_ItemStockNum_Show);
            this.panel2.Controls.Add(this.lb_ItemName_Show);
            this.panel2.Controls.Add(this.btn_DCBranchId);
            this.panel2.Controls.Add(this.panel3);
            this.panel2.Controls.Add(this.lb_DCBranchId);
            // 
            // btn_DCBranchId
            // 
            this.btn_DCBranchId.BackgroundImage = global::BravoVo.Properties.Resources.btn_blue;
            this.btn_DCBranchId.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_DCBranchId.defaultBackImage = global::BravoVo.Properties.Resources.btn_blue;
            this.btn_DCBranchId.labColor = System.Drawing.Color.White;
            this.btn_DCBranchId.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_DCBranchId.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_DCBranchId.labStrText = "选择(F3)";
            this.btn_DCBranchId.Location = new System.Drawing.Point(217, 11);
            this.btn_DCBranchId.Name = "btn_DCBranchId";
            this.btn_DCBranchId.Size = new System.Drawing.Size(70, 35);
            this.btn_DCBranchId.TabIndex = 170;
            this.btn_DCBranchId.Click += new System.EventHandler(this.btn_DCBranch_eleClick);
            // 
            // panel3
            // 
            this.panel3.BackgroundImage = global::BravoVo.Properties.Resources.InputBorder2;
            this.panel3.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel3.Controls.Add(this.txt_DCBranchId);
            this.panel3.Location = new System.Drawing.Point(75, 16);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(130, 27);
            this.panel3.TabIndex = 169;
            // 
            // txt_DCBranchId
            // 
            this.txt_DCBranchId.BackColor = System.Drawing.Color.White;
            this.txt_DCBranchId.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txt_DCBranchId.Font = new System.Drawing.Font("宋体", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txt_DCBranchId.ForeColor = System.Drawing.SystemColors.ControlText;
            this.txt_DCBranchId.Location = new System.Drawing.Point(5, 3);
            this.txt_DCBranchId.Name = "txt_DCBranchId";
            this.txt_DCBranchId.ReadOnly = true;
            this.txt_DCBranchId.Size = new System.Drawing.Size(120, 22);
            this.txt_DCBranchId.TabIndex = 138;
            // 
            // lb_DCBranchId
            // 
            this.lb_DCBranchId.AutoSize = true;
            this.lb_DCBranchId.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lb_DCBranchId.Location = new System.Drawing.Point(5, 23);
            this.lb_DCBranchId.Name = "lb_DCBranchId";
            this.lb_DCBranchId.Size = new System.Drawing.Size(77, 14);
            this.lb_DCBranchId.TabIndex = 168;
            this.lb_DCBranchId.Text = "配送中心：";
            // 
            // lb_ItemName_Show
            // 
            this.lb_ItemName_Show.AutoSize = true;
            this.lb_ItemName_Show.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lb_ItemName_Show.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lb_ItemName_Show.Location = new System.Drawing.Point(623, 8);
            this.lb_ItemName_Show.Name = "lb_ItemName_Show";
            this.lb_ItemName_Show.Size = new System.Drawing.Size(0, 16);
            this.lb_ItemName_Show.TabIndex = 171;
            // 
            // lb_ItemStockNum_Show
            // 
            this.lb_ItemStockNum_Show.AutoSize = true;
            this.lb_ItemStockNum_Show.Font = new System.Drawing.Font("宋体", 21.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lb_ItemStockNum_Show.Location = new System.Drawing.Point(694, 25);
            this.lb_ItemStockNum_Show.Name = "lb_ItemStockNum_Show";
            this.lb_ItemStockNum_Show.Size = new System.Drawing.Size(0, 29);
            this.lb_ItemStockNum_Show.TabIndex = 172;
            // 
            // lb_ItemStock_Show
            // 
            this.lb_ItemStock_Show.AutoSize = true;
            this.lb_ItemStock_Show.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lb_ItemStock_Show.Location = new System.Drawing.Point(623, 34);
            this.lb_ItemStock_Show.Name = "lb_ItemStock_Show";
            this.lb_ItemStock_Show.Size = new System.Drawing.Size(77, 14);
            this.lb_ItemStock_Show.TabIndex = 173;
            this.lb_ItemStock_Show.Text = "本店库存：";
            // 
            // btn_Memo
            // 
            this.btn_Memo.BackgroundImage = global::BravoVo.Properties.Resources.btn_blue;
            this.btn_Memo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_Memo.defaultBackImage = global::BravoVo.Properties.Resources.btn_blue;
            this.btn_Memo.labColor = System.Drawing.Color.White;
            this.btn_Memo.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_Memo.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_Memo.labStrText = "备注(F6)";
            this.btn_Memo.Location = new System.Drawing.Point(310, 11);
            this.btn_Memo.Name = "btn_Memo";
            this.btn_Memo.Size = new System.Drawing.Size(70, 35);
            this.btn_Memo.TabIndex = 174;
            this.btn_Memo.Click += new System.EventHandler(this.btn_Memo_Click);
            // 
            // btn_AutoReplement
            // 
            this.btn_AutoReplement.BackgroundImage = global::BravoVo.Properties.Resources.btn_blue;
            this.btn_AutoReplement.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_AutoReplement.defaultBackImage = global::BravoVo.Properties.Resources.btn_blue;
            this.btn_AutoReplement.labColor = System.Drawing.Color.White;
            this.btn_AutoReplement.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_AutoReplement.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_AutoReplement.labStrText = "智能要货(F4)";
            this.btn_AutoReplement.Location = new System.Drawing.Point(403, 11);
            this.btn_AutoReplement.Name = "btn_AutoReplement";
            this.btn_AutoReplement.Size = new System.Drawing.Size(90, 35);
            this.btn_AutoReplement.TabIndex = 175;
            this.btn_AutoReplement.Click += new System.EventHandler(this.btn_AutoReplement_Click);
            // 
            // btn_EnquiryTemplate
            // 
            this.btn_EnquiryTemplate.BackgroundImage = global::BravoVo.Properties.Resources.btn_blue;
            this.btn_EnquiryTemplate.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_EnquiryTemplate.defaultBackImage = global::BravoVo.Properties.Resources.btn_blue;
            this.btn_EnquiryTemplate.labColor = System.Drawing.Color.White;
            this.btn_EnquiryTemplate.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_EnquiryTemplate.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_EnquiryTemplate.labStrText = "要货模板(F7)";
            this.btn_EnquiryTemplate.Location = new System.Drawing.Point(516, 11);
            this.btn_EnquiryTemplate.Name = "btn_EnquiryTemplate";
            this.btn_EnquiryTemplate.Size = new System.Drawing.Size(90, 35);
            this.btn_EnquiryTemplate.TabIndex = 176;
            this.btn_EnquiryTemplate.Click += new System.EventHandler(this.btn_EnquiryTemplate_Click);
            // 
            // lb_TemId
            // 
            this.lb_TemId.AutoSize = true;
            this.lb_TemId.Location = new System.Drawing.Point(535, 42);
            this.lb_TemId.Name = "lb_TemId";
            this.lb_TemId.Size = new System.Drawing.Size(0, 12);
            this.lb_TemId.TabIndex = 177;
            // 
            // lbl_DCBranchId
            // 
            this.lbl_DCBranchId.AutoSize = true;
            this.lbl_DCBranchId.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbl_DCBranchId.Location = new System.Drawing.Point(33, 50);
            this.lbl_DCBranchId.Name = "lbl_DCBranchId";
            this.lbl_DCBranchId.Size = new System.Drawing.Size(49, 14);
            this.lbl_DCBranchId.TabIndex = 179;
            this.lbl_DCBranchId.Text = "库存：";
            // 
            // lbl_DCBranchId_StockQty
            // 
            this.lbl_DCBranchId_StockQty.AutoSize = true;
            this.lbl_DCBranchId_StockQty.Font = new System.Drawing.Font("宋体", 21.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbl_DCBranchId_StockQty.Location = new System.Drawing.Point(77, 46);
            this.lbl_DCBranchId_StockQty.Name = "lbl_DCBranchId_StockQty";
            this.lbl_DCBranchId_StockQty.Size = new System.Drawing.Size(0, 29);
            this.lbl_DCBranchId_StockQty.TabIndex = 178;
            // 
            // Sheet_EnquiryRequestInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "Sheet_EnquiryRequestInfo";
            this.Text = "EnquiryRequestInfo";
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
