/*
 * Implements a delivery return request sheet. The user fills the header through three dialogs
 * (source voucher, distribution center branch, return reason), and SheetAgent holds the item
 * lines. Picking a voucher pulls its receiving lines from the shop service and loads them into
 * panel2. The header and items can be kept in a per-branch, per-operator XML draft. Validation and
 * SaveAndApprove build a DeliveryReturnRequest and submit it in one service call. When a weigh
 * scale type is configured, a timer polls the scale and drives the weight label and three
 * indicator panels. The IsActive values 1 and 2 on the buttons decide whether a selection is
 * allowed.
 */
using System;
using CalculateWeightScale;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Quanerel.Core;
using ZenveVia;
using PriroVex;
using DorraVik;
using JalnoVo;
using BravoVo.App_Code;
using BravoVo.MenuSetting;
using BravoVo.SheetInfo.SheetInfoForm;
using BravoVo.WCF.Common;
using ElleRio.Sheet;
using MireLio.Contract.IShopService;
using System.Drawing.Drawing2D;
using PelroTor;
namespace BravoVo.SheetInfo
{
    /// <summary>
    /// 配退申请单
    /// </summary>
    public partial class Sheet_DeliveryReturnRequest : SheetItemBasePage
    {
        /// <summary>
        /// Adds extra extended window style bits to the base params. The second bit is added only
        /// when the IsXpOr2003 setting equals the exact string "true".
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= 0x02000000;
                if (_SysSetting.IsXpOr2003 == "true")
                    cp.ExStyle |= 0x00080000;
                return cp;
            }
        }

        #region 变量
        /// <summary>
        /// 是否使用电子称
        /// </summary>
        public bool UseWeightScale = false;

        /// <summary>
        /// 称重计时器
        /// </summary>
        public Timer WeightTimer = null;

        /// <summary>
        /// 电子称类型
        /// </summary>
        private string Retail_WeighScale_Type = "";

        /// <summary>
        /// 称重组件参数
        /// </summary>
        public Dictionary<string, string> controlParams = new Dictionary<string, string>();

        /// <summary>
        /// 称重组件返回参数
        /// </summary>
        public Dictionary<string, string> DictSacleParams;
        #endregion

        /// <summary>
        /// 草稿
        /// </summary>
         public DataTable dt = null;
         /// <summary>
         /// Field initializers run before the constructor, so User.posBranchId and User.oper must
         /// already be set when this form is created. For example, branch "B01" and operator "1001"
         /// give "\deliveryReturnRequest_B01_1001.xml". LoadDraft, DelDraft, SaveDraft and
         /// SaveAndApprove use this file.
         /// </summary>
         public string DraftfileName = "\\deliveryReturnRequest_" + User.posBranchId + "_" + User.oper.Id + ".xml";
       /// <summary>
       /// A second file name, used only in the shown code when ShowSelectOne passes it to
       /// SheetAgent.LoadVoucherTable along with a voucher's lines.
       /// </summary>
       public string DraftfileName2 = "\\deliveryReturnRequest2_" + User.posBranchId + "_" + User.oper.Id + ".xml";

        public Sheet_DeliveryReturnRequest()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 上选择按钮委托
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_VoucherId_eleClick(object sender, EventArgs e)
        {
            // All three selection handlers check MainMenuForm.isInternet first, because each
            // dialog path depends on the service being reachable.
            if (!MainMenuForm.isInternet)
                MessageHelper.ShowInfo("断网，无法选择");
            else
                ShowSelectOne();
        }
        /// <summary>
        /// 中选择按钮委托
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_DestBranchId_eleClick(object sender, EventArgs e)
        {
            if (!MainMenuForm.isInternet)
                MessageHelper.ShowInfo("断网，无法选择");
            else
                ShowSelectTwo();
        }

        /// <summary>
        /// 原因选择按钮委托
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_SelectReason_eleClick(object sender, EventArgs e)
        {
            if (!MainMenuForm.isInternet)
                MessageHelper.ShowInfo("断网，无法选择");
            else
                ShowSelectThree();
        }

        /// <summary>
        /// 单据
        /// </summary>
        protected override void ShowSelectOne()
        {
            // Runs only when the button's IsActive is 1. Info_Load, ClearHeader and DelDraft set
            // that state.
            if (btn_VoucherId.IsActive == 1)
            {
                SelectVoucher _frm = new SelectVoucher(SheetAgent.sheetType);
                DialogResult _dig = _frm.ShowDialog();
                if (_dig == DialogResult.OK)
                {
                    // Setting the branch button to 2 makes the IsActive check in ShowSelectTwo
                    // fail. The distribution center then stays the one that came with the voucher
                    // until ClearHeader or DelDraft set it back to 1.
                    btn_DestBranchId.IsActive = 2;
                    // Existing item controls are cleared before the new voucher's header and lines
                    // arrive, so lines from two vouchers never mix.
                    SheetAgent.ClearControls();
                    txt_VoucherId.Text = _frm.VoucherId;
                    txt_DestBranchId.Text = _frm.DCBranch;
                    // When offline or with no voucher id, dt stays null, and
                    // LoadVoucherTable receives that value.
                    dt = null;
                    // GetVoucherTable reads txt_VoucherId, so it must run after the text box is
                    // filled above.
                    GetVoucherTable();
                    SheetAgent.LoadVoucherTable(dt, DraftfileName2, panel2, "DeliveryReturning");
                    this.Focus();//添加上控件需要把焦点放到控件上
                }
            }
        }
        /// <summary>
        /// 原因
        /// </summary>
        protected override void ShowSelectThree()
        {
            // Unlike the other two selections, this one has no IsActive check. The reason can be
            // changed at any time the service is reachable.
            SelectReason _frm = new SelectReason();
            DialogResult _dig = _frm.ShowDialog();
            if (_dig == DialogResult.OK)
            {
                // The combined id-and-name text is stored as shown. SaveAndApprove later extracts
                // the key from it with BaseUtil.DecodeKeyAsStr.
                txt_ReturnReason.Text = _frm._ReasonIdAndName;
                this.Focus();
            }
        }
        /// <summary>
        ///获取单据详情
        /// </summary>
        public void GetVoucherTable()
        {
            // When offline, only the message is shown and dt is left untouched.
            if (!MainMenuForm.isInternet)
            {
                MessageHelper.ShowInfo("断网无法获取单据明细");
            }
            else
            { 
                 // An empty voucher id skips the service call, so dt keeps whatever value it had
                 // before.
                 if (txt_VoucherId.Text.Length>0)
                 {  
                   IShopWCFService _ChannelService = ChannelService.BuilderService<IShopWCFService>(true);
                     Dictionary<string , string>  _dicWhere = new Dictionary<string, string>();
                     // The service receives the column list, source table and voucher id as
                     // dictionary entries. ReceiveQty is returned under the name Qty, and the
                     // retail price is scaled to the unit. For example, RetailPrice 2.5 with
                     // UnitFactor 12 comes back as 30.
                     _dicWhere.Add("Columns", "a.Sequence as Sequence,a.ItemId as ItemId,a.ReceiveQty as Qty,a.UnitFactor as UnitFactor,a.SheetId,a.ActualPrice,a.RetailPrice*a.UnitFactor as RetailPrice,a.CsItemJSON ");
                     _dicWhere.Add("Table", "DeliveryReceivingEntry a");
                     _dicWhere.Add("Param", txt_VoucherId.Text);
                     dt = _ChannelService.GetVoucherTable(_dicWhere);
                 }
            }
        }

        /// <summary>
        /// 目标分公司
        /// </summary>
        protected override void ShowSelectTwo()
        {
            if (btn_DestBranchId.IsActive == 1)
            {
                SelectDCBranch _frm = new SelectDCBranch(SheetAgent.sheetType);
                DialogResult _dig = _frm.ShowDialog();
                if (_dig == DialogResult.OK)
                {
                    // Item lines are cleared only when they came from a voucher, so those lines do
                    // not stay under a different branch. The voucher id is then blanked, and
                    // isUpdateDraft marks the draft as changed.
                    if (txt_VoucherId.Text.Length > 0)
                    {
                        SheetAgent.ClearControls();
                    }
                    txt_VoucherId.Text = "";
                    txt_DestBranchId.Text = _frm._BranchIdAndName;
                    SheetAgent.isUpdateDraft = true;
                }
            }
        }

        /// <summary>
        /// Info_Load enables both selection buttons, sets the sheet type to "DQ" and enlarges the
        /// header row and panel to 100 pixels before the scale setup.
        /// </summary>
        protected override void Info_Load()
        {
            btn_VoucherId.IsActive = 1;
            btn_DestBranchId.IsActive = 1;
            SheetAgent.isUseBalance = false;
            title = "配退申请";
            Share.Log("进入配退申请单Info_Load", true);
            SheetAgent.sheetType = "DQ";
            SheetAgent.isShowGrade = false;
            itemBox1.LoadItemBox(true, false, false, "");
            tableLayoutPanel1.RowStyles[1].Height = 100;
            tableLayoutPanelHeader.RowStyles[0].Height = 100;
            panel3.Height = 100;

            // Places the on-screen keypad relative to tableLayoutPanel2. For example, a height of
            // 500 gives 500 - 200 + 90 = 390, which puts the keypad at y = 434.
            int _height = BaseUtil.VarToInt(tableLayoutPanel2.Height - 200) + 90;
            uFullBoardNum1.Location = new Point(5, _height + 44);
            Retail_WeighScale_Type = BufferList.GetSysSettingById("Retail_WeighScale_Type").Value;

            // A scale type of "0", or no value at all, turns the balance off and hides both the
            // indicator lights and the weight readout.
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
                    //弹出框
                    weightCalculateFactory.UIControl(Retail_WeighScale_Type, controlParams);
                    WeightTimer = new Timer();
                    WeightTimer.Interval = BaseUtil.VarToInt(controlParams["Interval"]);
                    WeightTimer.Enabled = true;
                    WeightTimer.Tick += new EventHandler(WeightTimer_Tick);
                }
                catch (Exception ex)
                {
                    LogRecorder.AddExceptionRec("Sheet_DeliveryReturnRequest", "Info_Load", "", ex.Message, ex);
                }
            }
        }

        /// <summary>
        /// 草稿
        /// </summary>
        protected override void LoadDraft()
        {
            // After the draft is restored into panel2, a non-empty voucher id locks the branch
            // button at 2, the same as a live voucher selection in ShowSelectOne.
            SheetAgent.LoadDraft(panel2, DraftfileName);
            if (!string.IsNullOrEmpty(txt_VoucherId.Text))
            {
                btn_DestBranchId.IsActive = 2;
            }            
        }
        /// <summary>
        /// 删除草稿
        /// </summary>
        protected override void DelDraft()
        {
            //判断有没有草稿  如果没有不执行相关操作
            if (!SheetAgent.CheckExistsDraft(DraftfileName))
            {
                MessageHelper.ShowInfo("没有草稿！");
                return;
            }
            // Clears the draft file, the header fields and the item controls, then re-enables both
            // selection buttons.
            SheetAgent.ClearFile(DraftfileName);
            ClearHeader();
            SheetAgent.ClearControls();
            btn_DestBranchId.IsActive = 1;
            btn_VoucherId.IsActive = 1;
        }

        /// <summary>
        /// 保存草稿
        /// </summary>
        protected override void SaveDraft()
        {
            // Nothing is saved when all three header fields are empty and there are no items. The
            // message appears only when the user is not leaving the sheet.
            if (string.IsNullOrEmpty(txt_VoucherId.Text) && string.IsNullOrEmpty(txt_DestBranchId.Text) && string.IsNullOrEmpty(txt_ReturnReason.Text) && SheetAgent.ItemListAll.Count == 0)
            {
                //没有信息过来执行后续操作--
                if (!SheetAgent.isLeave)
                {
                    MessageHelper.ShowInfo("没有信息,无法保存");
                    return;
                }
                return;
            }
            // Header values are stored under the names of their controls, with the sheet memo
            // label included alongside the three text boxes.
            List<SheetMasterTable> sheetMasterTable = new List<SheetMasterTable>();
            sheetMasterTable.Add(new SheetMasterTable("txt_VoucherId", txt_VoucherId.Text));
            sheetMasterTable.Add(new SheetMasterTable("txt_DestBranchId", txt_DestBranchId.Text));
            sheetMasterTable.Add(new SheetMasterTable("txt_ReturnReason", txt_ReturnReason.Text));
            sheetMasterTable.Add(new SheetMasterTable("lbl_SheetMemo", lbl_SheetMemo.Text));
            SheetAgent.SaveDraft(sheetMasterTable, DraftfileName);
        }
        /// <summary>
        /// 校验
        /// </summary>
        /// <returns></returns>
        protected override bool Validation()
        {
            Share.Log("进入配退申请单Validation", true);
            // Either a voucher or a distribution center must be chosen, but a reason is always
            // required. The item-level checks in SheetAgent.Validation run only after both header
            // checks pass.
            if (string.IsNullOrEmpty(txt_VoucherId.Text) && string.IsNullOrEmpty(txt_DestBranchId.Text))
            {
                MessageHelper.ShowInfo("请选择单据或配送中心");
                return false;
            }
            if (string.IsNullOrEmpty(txt_ReturnReason.Text))
            {
                MessageHelper.ShowInfo("请选择退货原因");
                return false;
            }
            if (!SheetAgent.Validation(false))
                return false;
            Share.Log("配退申请单Validation_成功", true);
            return true;
        }
        /// <summary>
        /// 提交
        /// </summary>
        protected override bool SaveAndApprove()
        {
            try
            {
                Share.Log("进入配退申请单SaveAndApprove", true);
                // The validity period comes from a system setting. For example, "7" makes
                // ValidityDate the date seven days from now, formatted yyyy-MM-dd.
                string _ValidDays = BufferList.GetSysSettingById("Delivery_ReturnRequest_ValidDays").Value;
                IShopWCFService _ChannelService = ChannelService.BuilderService<IShopWCFService>(true);

                DeliveryReturnRequest _deliveryRequest = new DeliveryReturnRequest();
                // The sheet number is requested from the service for type "DQ" under the
                // operator's branch. It is also written to the success and failure logs.
                string _sheetId = _ChannelService.GetSheetNo("DQ", User.oper.BranchId);
                _deliveryRequest.Id = _sheetId;

                _deliveryRequest.Type = "DQ";
                _deliveryRequest.BranchId = User.posBranchId;
                // Only the key part of the combined id-and-name text is sent for the branch and
                // the reason.
                _deliveryRequest.DCBranchId = BaseUtil.DecodeKeyAsStr(txt_DestBranchId.Text);
                _deliveryRequest.ReasonId = BaseUtil.DecodeKeyAsStr(txt_ReturnReason.Text);
                _deliveryRequest.ValidityDate = DateTime.Now.AddDays(BaseUtil.VarToInt(_ValidDays)).ToString("yyyy-MM-dd");
                _deliveryRequest.VoucherId = txt_VoucherId.Text;
                // The amount is totalled from SheetAgent.leftItemList, while the detail lines come
                // from SheetAgent.GetDetail.
                _deliveryRequest.Amount = SheetAgent.leftItemList.SumAmt();
                _deliveryRequest.OperId = User.oper.Id;
                _deliveryRequest.OperBranchId = User.oper.BranchId;
                _deliveryRequest.ApproveOper = User.oper.Id;
                // The operator is also recorded as the approver, and both flags are "1", so one
                // call saves and approves the sheet.
                _deliveryRequest.ApproveFlag = "1";
                _deliveryRequest.StageId = "";
                _deliveryRequest.EffectFlag = "1";
                _deliveryRequest.Memo = GetSheetMemo("配退申请单");

                List<SheetDetail> _sheetDetailList = SheetAgent.GetDetail();
                bool _isSaveAndApprove = _ChannelService.SaveAndApproveDeliveryReturnRequest(_deliveryRequest, _sheetDetailList);
                // On success, the header and the draft file are cleared. On failure, both are kept
                // so the user can retry. The boolean is returned to the caller either way.
                if (_isSaveAndApprove)
                {
                    Share.Log("保存审核成功,配退申请单SaveAndApprove_" + _sheetId, true);
                    MessageHelper.ShowInfo("保存审核成功");
                    ClearHeader();
                    SheetAgent.ClearFile(DraftfileName);
                }
                else
                {
                    Share.Log("保存审核失败,配退申请单SaveAndApprove_" + _sheetId, true);
                    MessageHelper.ShowInfo("保存审核失败");
                }
                return _isSaveAndApprove;
            }
            catch (Exception ex)
            {
                // Any exception, including one from the service calls above, is logged and shown,
                // and the method returns false.
                LogRecorder.AddExceptionRec("配退申请单保存审核异常", "SaveAndApprove", "", ex.Message, ex);
                MessageHelper.ShowInfo(ex.Message);
                return false;
            }
        }
        /// <summary>
        /// 校验联盟商
        /// </summary>
        /// <returns></returns>
        private string CheckLeagueCreditLine()
        {
            // Returns an empty string when the check passes, or a message ending in a newline when
            // it fails. The check runs only when this setting equals "1".
            string _Is_League_CL  = BufferList.GetSysSettingById("ssLeague_Branch_CreditLine_Manage").Value;   
            if (_Is_League_CL == "1")
            {
                IShopWCFService _ChannelService = ChannelService.BuilderService<IShopWCFService>(true);
                Branch _Branch = new BranchBLL().Load(BaseUtil.DecodeKeyAsStr(txt_DestBranchId.Text));
                string _BranchId = string.Empty;
                if (_Branch.Property == "6" || _Branch.Property == "8")
                {
                    Branch _topBranch = new BranchBLL().Load(_Branch.ParentId);
                    // The && operators bind before ||. The branch's own id is used when its
                    // Property is "6", or when it is "8" and its parent's is not "6". A branch
                    // with Property "8" whose parent's Property is "6" uses the parent's id
                    // instead.
                    if (_Branch.Property == "8" && _topBranch.Property != "6" || _Branch.Property == "6") { _BranchId = _Branch.Id; }
                    else if (_Branch.Property == "8" && _topBranch.Property == "6") { _BranchId = _topBranch.Id; }
                    //是否存在未收货的调拨出库单
                    if (!string.IsNullOrEmpty(_BranchId) && _ChannelService.WcfIsExistsNoUseSheet(_BranchId))
                    {
                        return "加盟商存在未收货的调拨出库单。\n";
                    }
                    // When the branch has no positive credit line and it is an "8" under a "6"
                    // parent, the check passes if that parent is the POS branch or the POS
                    // branch's parent. Otherwise the parent's credit line is checked instead.
                    if (_Branch.LeagueCreditLine <= 0)
                    {
                        if (_Branch.Property == "8")
                        {
                            if (_topBranch.Property == "6")
                            {
                                if (_topBranch.Id == User.posBranchId || _topBranch.Id == new BranchBLL().Load(User.posBranchId).ParentId) return ""; else _Branch = _topBranch;
                            }
                        }
                    }
                    // No credit check is made when the target is the POS branch's own parent.
                    if (_Branch.Id == new BranchBLL().Load(User.posBranchId).ParentId) return "";
                    double AlliedShopLimitAmt = _Branch.LeagueCreditLine;
                    double needPayAmt = 0;
                    needPayAmt = _ChannelService.GetAlliedShopSheetNeedPayAmt(_Branch.Id, User.userId);

                    List<SheetDetail> _sdList = new List<SheetDetail>();
                    foreach (SheetDetailItem _item in SheetAgent.ItemListAll)
                    {
                        SheetDetail _sd = new SheetDetail();
                        _sd.ItemId = _item.ItemId;
                        _sd.ItemQty = BaseUtil.VarToFloat(_item.InputNum);
                        _sdList.Add(_sd);
                    }
                    // The cost is priced from every item's InputNum through the service with sheet
                    // type "TB".
                    double CostAmt = _ChannelService.GetDeliveryAmtByList(User.posBranchId, _Branch.Id, _sdList, "TB");
                    // Available credit is the limit minus the amount still to be paid. For
                    // example, a limit of 10000, 7000 to pay and a cost of 3500 leave 3000, which
                    // is less than 3500, so the check fails.
                    if (AlliedShopLimitAmt - needPayAmt < CostAmt)
                    {
                        return "加盟商可用信用额度不足。\n"; 
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// 清理头
        /// </summary>
        public void ClearHeader()
        {
            // Resets only the three header text boxes and both buttons. Item controls and the memo
            // label are left as they are.
            txt_VoucherId.Text = "";
            txt_DestBranchId.Text = "";
            txt_ReturnReason.Text = "";
            btn_DestBranchId.IsActive = 1;
            btn_VoucherId.IsActive = 1;
        }

        private void WeightTimer_Tick(object sender, EventArgs e)
        {
            // The timer is stopped for the whole read and restarted at the end. Ticks cannot pile
            // up during a slow scale read, and each interval counts from the end of the previous
            // read.
            WeightTimer.Stop();
            string Weight = "0.000";
            string TareWeight = "0.000";
            bool isoverload = false;//超重
            bool isbelowload = false;//低于最小量程
            try
            {
                // Every key read below must be present. A missing key throws and is handled by the
                // catch block.
                weightCalculateFactory.GetScaleReturnParams(Retail_WeighScale_Type, out DictSacleParams); //取称重值

                bool isstable = BaseUtil.VarToBool(DictSacleParams["IsStable"]);
                bool isClccZero = BaseUtil.VarToBool(DictSacleParams["IsZero"]);
                bool isClccTare = BaseUtil.VarToBool(DictSacleParams["IsSuttle"]);
                isoverload = BaseUtil.VarToBool(DictSacleParams["IsOverLoad"]);
                isbelowload = BaseUtil.VarToBool(DictSacleParams["IsBelowLoad"]);
                Weight = BaseUtil.VarToStr(DictSacleParams["Weight"].Trim());//返回的总重量 带kg
                // A bare "0" from the scale is shown in the same three-decimal form as other
                // readings.
                Weight = Weight == "0" ? "0.000" : Weight;
                TareWeight = BaseUtil.VarToStr(DictSacleParams["TareWeight"].Trim());//返回的皮重
                TareWeight = TareWeight == "0" ? "0.000" : TareWeight;

                SheetAgent._IsStable = isstable;
                SheetAgent._weight = Weight;
                // SheetAgent receives the raw weight string, while the label strips " kg" and
                // shows three decimals. For example, "1.25 kg" is displayed as "1.250".
                lblNumScaleWeight.Text = BaseUtil.VarToFloat(Weight.Replace(" kg", "")).ToString("f3");
                // Each indicator is green when its flag is set and red when it is not.
                plStable.BackColor = isstable ? Color.LawnGreen : Color.Red;
                plZero.BackColor = isClccZero ? Color.LawnGreen : Color.Red;
                plSuttle.BackColor = isClccTare ? Color.LawnGreen : Color.Red;
            }
            catch (Exception ex)
            {
                // On error, the label and the indicators keep their last values. The timer is
                // started again below, so polling continues.
                LogRecorder.AddExceptionRec("称重异常", "WeightTimer_Tick", "", ex.Message, ex);
                WeightTimer.Stop();
                Weight = "0.000";
                TareWeight = "0.000";
            }
            WeightTimer.Start();
        }

        protected override void OnClosed(EventArgs e)
        {
            try
            {
                // Exceptions while stopping or disposing the timer are swallowed, so base.OnClosed
                // still runs.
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
