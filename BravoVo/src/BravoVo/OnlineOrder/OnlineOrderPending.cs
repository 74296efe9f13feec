/*
 * Drives a user control that lists pending online orders, shows the selected order's details and
 * lines, and moves that order through delivery or pickup steps. The load handler fetches orders
 * into a master list, and the category labels, the filter box and Enter narrow it into copies that
 * are bound to the list box. Selecting an order fills the detail labels and the grid and sets
 * button states through buttonEnable, and every action handler reads that same selected order back
 * from the list box. Start, cancel, complete and return may call an external order-status update
 * first, then send the change to the server API, and change the cached order's status text or
 * remove it once the server answers success. keyOnOrder maps function and letter keys onto the
 * same handlers, which recheck their buttons' visibility and enabled state themselves.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using JalnoVo;
using DorraVik;
using  BravoVo.App_Code;
using ElleRio.Sheet;
using ElleRio.Api;
using System.Linq;
using Quanerel.Core;
using VELTELIX.print;
using System.Data.SqlClient;
using MiraRen;
using BravoVo.Verification;
using VelleVel;
using Newtonsoft.Json;
using BravoVo.UserControls;
using PelroTor;

namespace BravoVo.OnlineOrder
{
    public  partial class OnlineOrderPending : UserControl,keyToOrder
    {
        //会员管理 控制储值卡线上储值账户权限
        public bool Vip_OnlineDepositEnable;
        /// <summary>
        /// Master list of orders, loaded once in the load handler. Filtering binds copies of it,
        /// and completing or returning an order removes that order from here before rebinding, so
        /// this is the list every later filter starts from.
        /// </summary>
        List<ElleRio.Sheet.OnLineDeliveryNote> DeliveryNList = new List<OnLineDeliveryNote>();
        /// <summary>
        /// Host that owns this control. btnEsc_Click closes it, and btnReturnOrder_Click does
        /// nothing at all while it is null, not even showing the confirm prompt.
        /// </summary>
        public OrderMain CurrentParent = null;
        /// <summary>
        /// Assistants of the POS branch, bound to the delivery-person combo box. Start, and
        /// complete in delivery mode, are refused while nothing is selected there.
        /// </summary>
        private List<Assistant> AssistantList = new List<Assistant>();        
        private bool IsAllOut = true;

        /// <summary>
        /// Reads the online-deposit setting once, which the background worker checks later, and
        /// wires events the designer does not set. The Enter and Leave handlers that show the
        /// on-screen keyboard are attached only when it is enabled, while the hint-label handlers
        /// go on the inner textBox of txtFilter.
        /// </summary>
        public OnlineOrderPending()
        {
            InitializeComponent();
            // Any value other than the exact string "1" leaves the flag false.
            Vip_OnlineDepositEnable = BufferList.GetSysSettingById("Vip_OnlineDepositEnable").Value == "1" ? true : false; 

            // When the board is disabled it is hidden here and no Enter handlers are added, so
            // focusing either text box never shows it.
            if (fullBoardNum1.IsShowFullBoardNum)
            {
                fullBoardNum1.Visible = true;
                txtFilter.Enter += txtFilter_Enter;
                txtFilter.Leave += txtFilter_Leave;
                txtExpressSheetId.Enter += txtExpressSheetId_Enter;
                txtExpressSheetId.Leave += txtExpressSheetId_Leave;
            }
            else
            {
                fullBoardNum1.Visible = false;
            }
            txtFilter.textBox.GotFocus += txtFilter_GotFocus;
            txtFilter.textBox.LostFocus += txtFilter_LostFocus;
            // The three labels in panSelect act as exclusive category tabs. btnAll_Click styles
            // whichever label raised the click and then re-filters.
            this.btnAll.Click += new EventHandler(btnAll_Click);
            this.btnDeliveryNote.Click += new EventHandler(btnAll_Click);
            this.btnIndent.Click += new EventHandler(btnAll_Click);
            // Keyboard buttons: clear empties whichever box has focus, close and enter hide the
            // board, and the letter and number buttons move it under the focused box.
            fullBoardNum1.eleClearClick += fullBoardNum1_eleClearClick;
            fullBoardNum1.elecloseClick += fullBoardNum1_elecloseClick;
            fullBoardNum1.eleenterClick += fullBoardNum1_eleenterClick;
            fullBoardNum1.eleEnClick += fullBoardNum1_eleEnClick;
            fullBoardNum1.eleNumClick += fullBoardNum1_eleNumClick;
        }


        /// <summary>
        /// Clears the designer's placeholder texts, binds the assistants and loads the order list.
        /// btnAll is highlighted last because GetData finds the active category by looking for the
        /// one label whose ForeColor is White. With that highlight, the first search applies no
        /// mode filter.
        /// </summary>
        private void DeliveryNoteOrder_Load(object sender, EventArgs e)
        {
            lblSendDate.Text = "";
            lblReceivalAmt.Text = "";
            lblInmoney.Text = "";
            lblContactTel.Text = "";
            lblOper.Text = "";
            lblPayStatus.Text = "";
            btnReturnOrder.Visible = true;

            // The combo box is bound only when assistants exist and stays empty otherwise. An
            // empty combo box in turn blocks start, and blocks complete for delivery orders.
            AssistantList = new AssistantBLL().LoadAll(User.posBranchId);
            if (AssistantList != null && AssistantList.Count > 0)
            {
                cbxDeliveryOper.DisplayMember = "Name";
                cbxDeliveryOper.DataSource = AssistantList;
            }
            CybeLix.Client.ClientApi clientApi = new CybeLix.Client.ClientApi();
            // Fetched through the client API for the POS branch. When the storage id differs from
            // the branch id, that storage's orders are appended, so the list can hold orders of
            // both.
            DeliveryNList = clientApi.GetOnLineDeliveryLst(User.posBranchId, "",true);
            if (User.posStorageId != User.posBranchId)
            {
                DeliveryNList.AddRange(clientApi.GetOnLineDeliveryLst(User.posStorageId, "", true));
            }
            // On load the master list itself is bound. Every later filter binds a FindAll copy
            // instead.
            OrderListBox.DataSource = DeliveryNList;
            txtFilter.Focus();
            btnAll.ForeColor = Color.White;
            btnAll.BackColor = ColorTranslator.FromHtml(_SysSetting.RetailStyle.PosSkinColor);
        }

        /// <summary>
        /// Fills the detail area from the selected order. DeliveryMode "1" switches labels and
        /// buttons to the delivery layout. Any other value gets the pickup layout, which hides the
        /// address, the express number, the delivery person and the status picture and sets the
        /// memo box to 95 pixels high instead of 69.
        /// </summary>
        private void OrderListBox_SelectedIndexChanged(object sender, EventArgs e)
        {            
            OnLineDeliveryNote onEle = (OnLineDeliveryNote)OrderListBox.SelectedItem;
            // SelectedItem is null when the list is empty or nothing is selected, and then the
            // previous details stay on screen.
            if (onEle != null)
            {
                if (onEle.DeliveryMode == "1")
                {
                    lblSendDateDesc.Text = "预计送货时间：";
                    lblContactTelDesc.Text = "收货电话：";
                    lblOperDesc.Text = "收 货 人：";
                    btnCompleteDeliver.labStrText = "完成送货 E";
                    btnStartDeliver.Visible = true;
                    btnCancelDeliver.Visible = true;
                    txtAddr.Visible = true;
                    lblAddress.Visible = true;
                    lblExpressSheetId.Visible = true;
                    txtExpressSheetId.Visible = true;
                    lblDeliveryOper.Visible = true;
                    cbxDeliveryOper.Visible = true;
                    StatusPic.Visible = true;
                    txtMemo.Height = 69;
                    btnPrintAgain.Text = "重打印 P";
                }
                else
                {
                    lblSendDateDesc.Text = "预约提货时间：";
                    lblContactTelDesc.Text = "提货电话：";
                    lblOperDesc.Text = "提 货 人：";
                    btnCompleteDeliver.labStrText = "确认提货 E";
                    btnStartDeliver.Visible = false;
                    btnCancelDeliver.Visible = false;
                    txtAddr.Visible = false;
                    lblAddress.Visible = false;
                    lblExpressSheetId.Visible = false;
                    txtExpressSheetId.Visible = false;
                    lblDeliveryOper.Visible = false;
                    cbxDeliveryOper.Visible = false;
                    StatusPic.Visible = false;
                    txtMemo.Height = 95;
                    btnPrintAgain.Text = "打印 P";
                }
                lblSendDate.Text = onEle.SendDate;
                // These sit beside the designer captions for amount still to collect and amount
                // received. The second label shows OrderAmt.
                lblReceivalAmt.Text = onEle.ReceivalAmt.ToString();
                lblInmoney.Text = onEle.OrderAmt.ToString();
                lblContactTel.Text = onEle.ConMobile;
                lblOper.Text = onEle.Consignee;

                // Any positive ReceivalAmt reads as unpaid, and zero or negative reads as paid.
                // For example, 12.50 shows unpaid and 0 shows paid.
                if (onEle.ReceivalAmt > 0)
                {
                    lblPayStatus.Text = "未付款";
                }
                else
                {
                    lblPayStatus.Text = "已付款";
                }
                
               
                // Only delivery orders get a status picture. Status "1" and "2" each pick their
                // own image, and any other code gets the default one. Pickup orders leave the
                // picture hidden and unchanged.
                if(onEle.DeliveryMode == "1")
                {
                    if (onEle.Status == "1")
                    {
                        StatusPic.Image = Properties.Resources.deliverying;
                    }
                    else if (onEle.Status == "2")
                    {
                        StatusPic.Image = Properties.Resources.deliveryCancel;
                    }
                    else
                    {
                        StatusPic.Image = Properties.Resources.delivery;
                    }
                }
                
                txtAddr.Text = onEle.ConAddr;
                txtMemo.Text = onEle.Memo;
                txtExpressSheetId.Text = onEle.ExpressSheetId;
                dgvInfo.AutoGenerateColumns = false;

                // Rows with a UnitFactor above 1 take their display name and unit from the barcode
                // unit record, with one lookup per such row on every selection. The details are
                // changed in place on the cached order, so the EndsWith check keeps a reselected
                // order from gaining the suffix twice: ItemName "Milk" with unit "Box" becomes
                // "Milk(Box)" once and stays so. A non-empty BarCodeName replaces the name
                // outright.
                foreach (var Detail in onEle.OnLDeliveryNoteList)
                {
                    if (Detail.UnitFactor > 1)
                    {
                        ItemBLL ibll = new ItemBLL();
                        ItemBarcodeUnit ibu = ibll.SelectItemBarcodeUnit(Detail.Barcode, User.posBranchId);
                        if (ibu != null)
                        {
                            if (string.IsNullOrEmpty(ibu.BarCodeName))
                            {
                                if (!(Detail.ItemName ?? "").EndsWith(string.Format("({0})", ibu.UnitName)))
                                    Detail.ItemName = string.Format("{0}({1})", Detail.ItemName, ibu.UnitName);
                            }
                            else
                            {
                                Detail.ItemName = ibu.BarCodeName;
                            }
                            Detail.UnitId = ibu.UnitId;
                            Detail.UnitName = ibu.UnitName;
                        }
                    }
                }

                // AutoGenerateColumns was turned off above, so only the designer's seven columns
                // appear, each bound by its DataPropertyName.
                dgvInfo.DataSource = onEle.OnLDeliveryNoteList;
                // buttonEnable sets btnReturnOrder visibility from the status name, and the check
                // below then overrides it from the status code. On selection the code therefore
                // decides, while after an action handler buttonEnable's setting stands.
                buttonEnable(onEle.StatusName, onEle.DeliveryMode);

                // Return is offered for status codes "0", "2" and "13" and hidden for every other
                // code.
                if ((onEle.Status == "0" || onEle.Status == "2") || onEle.Status == "13")
                {

                    btnReturnOrder.Visible = true;
                }
                else
                {
                    btnReturnOrder.Visible = false;
                }
            }

        }
        /// <summary>
        /// 类型选中
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void btnAll_Click(object sender, EventArgs e)
        {
            // Every child of panSelect must be a Label, or Cast throws. All three are reset to the
            // idle colors first, so exactly one label ends up White; GetData relies on this
            // because it uses SingleOrDefault.
            List<Label> btnList = panSelect.Controls.Cast<Label>().ToList();
            if (btnList != null && btnList.Count>0)
            {
                btnList.ForEach(x => { x.ForeColor = Color.Black; x.BackColor = Color.FromArgb(208, 214, 226); });
            }
            // The sender must be a Label. keyOnOrder passes the matching label for this reason,
            // and a null sender would throw on the next line.
            var label = sender as Label;
            label.ForeColor = Color.White;
            label.BackColor = ColorTranslator.FromHtml(_SysSetting.RetailStyle.PosSkinColor);
            // Re-filters at once, using the current filter text under the newly chosen category.
            GetData();
        }

        /// <summary>
        /// keyOnOrder also calls this for Enter, so pressing Enter reruns the filter.
        /// </summary>
        private void btnSearch_Click(object sender, EventArgs e)
        {
            GetData();
        }

        /// <summary>
        /// Rebuilds the bound list from the master list. An empty filter keeps every order.
        /// Otherwise an order matches when its contact phone, VIP phone or VIP id equals the
        /// trimmed text, or when its order number or voucher id contains it. For example, filter
        /// "1234" finds order "A12345" but not phone "13812345678".
        /// </summary>
        private void GetData()
        {
            List<OnLineDeliveryNote> DeliveryNList2 = null;
            // FindAll returns a new list, so later removals from the master list do not change
            // this bound copy.
            if (string.IsNullOrEmpty(this.txtFilter.Text))
                DeliveryNList2 = DeliveryNList.FindAll(p => true);
            else
                DeliveryNList2 = DeliveryNList.FindAll(p => BaseUtil.VarToStr(p.ConMobile).Trim() == BaseUtil.VarToStr(this.txtFilter.Text.Trim()) || BaseUtil.VarToStr(p.VipMobile).Trim() == BaseUtil.VarToStr(this.txtFilter.Text.Trim()) || BaseUtil.VarToStr(p.VipId).Trim() == BaseUtil.VarToStr(this.txtFilter.Text.Trim()) || BaseUtil.VarToStr(p.O2oOrderno).Trim().Contains(BaseUtil.VarToStr(this.txtFilter.Text.Trim())) || BaseUtil.VarToStr(p.VoucherId).Trim().Contains(BaseUtil.VarToStr(this.txtFilter.Text.Trim())));
            // The active category is the label with white text. When no label is white, no mode
            // filter is applied.
            var SelectLabel = panSelect.Controls.Cast<Label>().ToList().Where(x => x.ForeColor == Color.White).SingleOrDefault();
            if (SelectLabel != null)
            {
                switch (SelectLabel.Name)
                {
                    case "btnDeliveryNote":
                        // The delivery tab keeps DeliveryMode "1" and the pickup tab keeps "0".
                        // Orders with any other mode appear only under All.
                        DeliveryNList2 = DeliveryNList2.Where(x => x.DeliveryMode == "1").ToList();
                        break;
                    case "btnIndent":
                        DeliveryNList2 = DeliveryNList2.Where(x => x.DeliveryMode == "0").ToList();
                        break;
                }
            }
            // When the new list is empty nothing is selected. Because the selection handler
            // ignores null, the old details then stay on screen.
            OrderListBox.DataSource = DeliveryNList2;

        }

        /// <summary>
        /// Marks the selected delivery order as being delivered. The checks run in order: button
        /// state, order selected, delivery person selected, express number format and length, then
        /// network. Each failure shows a message and stops before any remote call.
        /// </summary>
        private void btnStartDeliver_Click(object sender, EventArgs e)
        {
            Share.Log("点击了开始送货按钮", true);
            // Hotkeys call this with null arguments, so the button's own state is rechecked here.
            // Q therefore does nothing while the button is hidden for pickup orders or disabled by
            // buttonEnable.
            if (!btnStartDeliver.Visible || !btnStartDeliver.Enabled) return;
            OnLineDeliveryNote onEle = (OnLineDeliveryNote)OrderListBox.SelectedItem;
            Assistant DeliveryOper = (Assistant)cbxDeliveryOper.SelectedItem;
            if (onEle == null)
            {
                MessageHelper.ShowInfo("请选择送货单。");
                return;
            }
            if (DeliveryOper == null)
            {
                MessageHelper.ShowInfo("请选择送货人。");
                return;
            }
            // An empty express number is allowed and skips both checks.
            if (!string.IsNullOrEmpty(txtExpressSheetId.Text.Trim()))
            {
                // Only ASCII letters, digits, underscore and hyphen pass, and at least one
                // character is required.
                if (!System.Text.RegularExpressions.Regex.IsMatch(txtExpressSheetId.Text.Trim(), @"^[0-9a-zA-Z_-]{1,}$"))
                {
                    MessageHelper.ShowInfo("快递单号只能输入大小写字母,数字,下划线，中划线。");
                    return;
                }
                // Length is counted in bytes of Encoding.Default. More than 50 is refused, in line
                // with the designer's MaxLength of 50.
                int lenth = System.Text.Encoding.Default.GetByteCount(txtExpressSheetId.Text.Trim());
                if (lenth > 50)
                {
                    MessageHelper.ShowInfo("快递单号最大支持50个字符25个汉字。");
                    return;
                }
            }
            if (MenuSetting.MainMenuForm.isInternet)
            {
                // PayFlag is "1" when BaseUtil.Dequal finds ReceivalAmt equal to 0 with precision
                // argument 4, and "0" otherwise. An order with 0 left to collect sends "1".
                string PayFlag = (BaseUtil.Dequal(onEle.ReceivalAmt, 0, 4))?"1":"0";
                CybeLix.Client.ClientApi clientApi = new CybeLix.Client.ClientApi();
                RetailEntity retailEntity = new RetailEntity();
                // The request carries the order's VoucherId as Id, and the order's own Id as both
                // VoucherId and O2oOrderno. The cancel request is built the same way.
                retailEntity.Id = onEle.VoucherId;
                retailEntity.VoucherId = onEle.Id;
                retailEntity.O2oOrderno = onEle.Id;
                retailEntity.DeliveryNoteList = new List<DeliveryNoteEntity>();
                retailEntity.DutyTime = BaseUtil.VarToDate(_SysSetting.DutyTime);
                DeliveryNoteEntity deliveryNoteEntity = new DeliveryNoteEntity();
                deliveryNoteEntity.Id = onEle.Id;
                deliveryNoteEntity.DeliveryOper = DeliveryOper.Id;
                // Status "1" is the code that the selection handler shows with the in-delivery
                // picture.
                deliveryNoteEntity.Status = "1";
                deliveryNoteEntity.SheetAmt = onEle.SheetAmt;
                deliveryNoteEntity.OperDate1 = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");                
                deliveryNoteEntity.OperId1 = User.userId;
                deliveryNoteEntity.ExpressSheetId = txtExpressSheetId.Text.Trim();
                retailEntity.DeliveryNoteList.Add(deliveryNoteEntity);
                // Stored on the cached order before the external call, because that call and the
                // later print both read it from onEle.
                onEle.ExpressSheetId = txtExpressSheetId.Text.Trim();             

                // Order numbers of 18 or more characters after trimming first get an external
                // status update with code "2". If it fails the server is never called, and the
                // result's Message, when present, replaces the default text.
                if (onEle.O2oOrderno.Trim().Length >= 18)
                {
                    WXInterfaceReturnInfo entity = new WXInterfaceReturnInfo();
                    entity = DorraVik.WXPayBLL.UpdateOrderStatus(onEle.O2oOrderno, "2", onEle.ExpressSheetId);
                    if (!entity.resultBool)
                    {
                        string msg = "操作失败:请确认通讯助手已开启或网络畅通";
                        if (!string.IsNullOrEmpty(entity.Message))
                        {
                            msg = entity.Message;
                        }
                        MessageHelper.ShowInfo(msg);
                        return;
                    }
                }

                string OutPrintRetailId = "";
                UpdateOnDeliveryStatusRequest request = new UpdateOnDeliveryStatusRequest() { Retail = retailEntity, PayFlag = PayFlag, IsNew = true, IsSendMsg = false, SendMsg = ""};
                UpdateOnDeliveryStatusResponse response = clientApi.UpdateOnDeliveryStatus(request);
                string result = response.Info;
                OutPrintRetailId = response.OutPrintRetailId;
                // Only an Info of "1" counts as success. Any other Info is shown to the user as
                // the error text.
                if (result == "1")
                {
                    // Only the cached status name changes here, not onEle.Status. buttonEnable
                    // therefore switches to the in-delivery button set, while a later reselection
                    // still reads the old Status code for the picture and the return button.
                    onEle.StatusName = "送货中";
                    StatusPic.Image = Properties.Resources.deliverying;
                    buttonEnable(onEle.StatusName, onEle.DeliveryMode);

                    PosPrint posPrint = new PosPrint();
                    posPrint.OnlineOrderPendingToXml(onEle);
                    // The copy count comes from the Pos_PrintPageNum setting and is raised to 1
                    // when below 1. A value of 0 prints one copy, and 3 prints three.
                    int printPageNum = Quanerel.Core.BaseUtil.VarToInt(BravoVo.App_Code.BufferList.GetSysSettingById("Pos_PrintPageNum").Value);
                    if (printPageNum < 1)
                    {
                        printPageNum = 1;
                    }
                    for (int i = 0; i < printPageNum; i++)
                    {
                        FactoryPrint.GetPrintObj("").ExecPrint();
                    }
                }
                else
                {                  
                    MessageHelper.ShowInfo(result);
                }
            }
            else
            {
                MessageHelper.ShowInfo("当前为断网状态，无法送货。");
            }
        }

        /// <summary>
        /// Moves a delivery order from in-delivery to cancelled. Unlike start, it needs no delivery
        /// person and sends an empty one with status "2". When no order is selected it does nothing
        /// and shows no message.
        /// </summary>
        private void btnCancelDeliver_Click(object sender, EventArgs e)
        {
            Share.Log("点击了取消送货按钮", true);
            if (!btnCancelDeliver.Visible || !btnCancelDeliver.Enabled) return;
            OnLineDeliveryNote onEle = (OnLineDeliveryNote)OrderListBox.SelectedItem;
            if (onEle != null)
            {
                if (MenuSetting.MainMenuForm.isInternet)
                {
                    string PayFlag = (BaseUtil.Dequal(onEle.ReceivalAmt, 0,4))?"1":"0";
                    CybeLix.Client.ClientApi clientApi = new CybeLix.Client.ClientApi();
                    RetailEntity retailEntity = new RetailEntity();
                    retailEntity.Id = onEle.VoucherId;
                    retailEntity.VoucherId = onEle.Id;
                    retailEntity.O2oOrderno = onEle.Id;
                    retailEntity.DeliveryNoteList = new List<DeliveryNoteEntity>();
                    retailEntity.DutyTime = BaseUtil.VarToDate( _SysSetting.DutyTime);
                    DeliveryNoteEntity deliveryNoteEntity = new DeliveryNoteEntity();
                    deliveryNoteEntity.Id = onEle.Id;
                    deliveryNoteEntity.DeliveryOper = "";
                    deliveryNoteEntity.Status = "2";
                    deliveryNoteEntity.SheetAmt = onEle.SheetAmt;
                    deliveryNoteEntity.OperDate1 = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    deliveryNoteEntity.OperId1 = User.userId;
                    retailEntity.DeliveryNoteList.Add(deliveryNoteEntity);                 
                    // Long order numbers first get the external update with code "1" and an empty
                    // express number. A failure stops before the server call.
                    if (onEle.O2oOrderno.Trim().Length >= 18)
                    {
                        WXInterfaceReturnInfo entity = new WXInterfaceReturnInfo();
                        entity = DorraVik.WXPayBLL.UpdateOrderStatus(onEle.O2oOrderno, "1", "");
                        if (!entity.resultBool)
                        {
                            string msg = "操作失败:请确认通讯助手已开启或网络畅通";
                            if (!string.IsNullOrEmpty(entity.Message))
                            {
                                msg = entity.Message;
                            }
                            MessageHelper.ShowInfo(msg);
                            return;
                        }
                    }
                    string OutPrintRetailId = "";
                    UpdateOnDeliveryStatusRequest request = new UpdateOnDeliveryStatusRequest();
                    request.Retail = retailEntity;
                    request.PayFlag = PayFlag;
                    request.IsSendMsg = false;
                    request.IsNew = true;
                    request.SendMsg = "";
                    UpdateOnDeliveryStatusResponse response = clientApi.UpdateOnDeliveryStatus(request);
                    string result = response.Info;
                    OutPrintRetailId = response.OutPrintRetailId;
                    if (result == "1")
                    {
                        // On success the status name becomes the cancelled one. buttonEnable
                        // treats that like an order not yet sent: start is enabled again and the
                        // express number becomes editable.
                        onEle.StatusName = "取消送货";
                        StatusPic.Image = Properties.Resources.deliveryCancel;
                        buttonEnable(onEle.StatusName, onEle.DeliveryMode);
                    }
                    else
                    {
                        MessageHelper.ShowInfo(result);
                    }                    
                }
                else
                {
                    MessageHelper.ShowInfo("当前为断网状态，无法取消送货。");
                }
            }
        }

        /// <summary>
        /// Finishes a delivery or confirms a pickup. In order, it: validates the selection and the
        /// delivery person; runs a proof-code dialog for OrderFlag "1"; checks stock per item;
        /// collects any amount still owed through PayMentForm; builds the retail request with
        /// payments and a customer message; updates the external status for long order numbers;
        /// then sends status "3" to the server. On success it prints, starts the background worker
        /// and drops the order from the list.
        /// </summary>
        private void btnCompleteDeliver_Click(object sender, EventArgs e)
        {
            Share.Log("点击了完成送货/提货完成按钮", true);
            if (!btnCompleteDeliver.Visible || !btnCompleteDeliver.Enabled) return;
            try
            {
                OnLineDeliveryNote onEle = (OnLineDeliveryNote)OrderListBox.SelectedItem;
                if (onEle == null)
                {
                    MessageHelper.ShowInfo("请选择订单。");
                    return;
                }
                Assistant DeliveryOper = (Assistant)cbxDeliveryOper.SelectedItem;
                // A delivery person is required only for DeliveryMode "1". Pickup orders may leave
                // it empty and then send an empty id.
                if (onEle.DeliveryMode == "1" && DeliveryOper == null)
                {
                    MessageHelper.ShowInfo("请选择送货人。");
                    return;
                }
                // For OrderFlag "1" the DroofCode dialog opens with the order Id filled in. Any
                // result but OK aborts. Otherwise the code left in the dialog is passed to the
                // proof-code call.
                if(onEle.OrderFlag=="1")
                {
                   DroofCode droofCode=new DroofCode();
                   droofCode.ProofNoCode = onEle.Id;
                   var Result = droofCode.ShowDialog();
                   if (Result != DialogResult.OK) return;
                   YouZanPayBLL.selffetchcode(droofCode.ProofNoCode);
                }            
                if (onEle != null)
                {
                    // Stock is checked per line, but the quantity is summed over all lines of the
                    // same item in base units: lines of 2 at factor 1 and 1 at factor 6 give 8.
                    // The item named "配送费" and lines whose lookup does not return exactly one item
                    // are skipped. A false result from OrderCheckStock aborts the whole
                    // completion.
                    foreach (var detail in onEle.OnLDeliveryNoteList)
                    {
                        var itemList = new ItemBLL().SelectItem(User.posBranchId, detail.ItemId, detail.Barcode, true, "", "", false, false);
                        if (itemList != null && itemList.Count == 1 && itemList[0].ItemName != "配送费")
                        {
                            var sumQty = onEle.OnLDeliveryNoteList.Where(x => x.ItemId == detail.ItemId).Sum(a => a.ActualQty * a.UnitFactor);
                            var isNotSaveStock = SellVerification.OrderCheckStock(itemList[0], sumQty);
                            if (!isNotSaveStock) { return; }
                        }
                    }
                    if (MenuSetting.MainMenuForm.isInternet)
                    {
                        List<RetailPay> retailPayList = new List<RetailPay>();
                        // Payment is collected at the POS only when ReceivalAmt is positive. The
                        // form receives the amount rounded to two places as text, so 12.3 becomes
                        // "12.30", and cancelling the form aborts. Otherwise retailPayList stays
                        // empty and no payment details are sent.
                        if (onEle.ReceivalAmt > 0)
                        {
                            PayMentForm frm = new PayMentForm();
                            frm.theSellway = eSellway.RetailSell;
                            frm.theMainId = onEle.Id;
                            frm._isWxOnLine = true;
                            frm.TotalMoney = Math.Round(BaseUtil.VarToFloat(onEle.ReceivalAmt), 2).ToString("f2");
                            frm.RetailId = onEle.VoucherId;
                            //输入卡号卡密界面
                            if (frm.ShowDialog() == DialogResult.OK)
                            {
                                retailPayList = frm.RetailPayList;
                            }
                            else
                            {
                                return;
                            }
                        }                     

                        // Network status is checked a second time, after the payment dialog has
                        // closed.
                        if (MenuSetting.MainMenuForm.isInternet)
                        {
                            CybeLix.Client.ClientApi clientApi = new CybeLix.Client.ClientApi();
                            RetailEntity retailEntity = new RetailEntity();
                            retailEntity.Id = onEle.VoucherId;
                            // Unlike start and cancel, this request sends O2oOrderno as VoucherId.
                            // SheetAmt below is set from the outstanding ReceivalAmt rather than
                            // from SheetAmt.
                            retailEntity.VoucherId = onEle.O2oOrderno;
                            retailEntity.OperDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                            retailEntity.BranchId = User.posStorageId;
                            retailEntity.OperId = User.userId;
                            retailEntity.DeliveryNoteList = new List<DeliveryNoteEntity>();
                            retailEntity.DutyTime = BaseUtil.VarToDate(_SysSetting.DutyTime);
                            retailEntity.VipId = BaseUtil.VarToStr(onEle.VipId);
                            // Amount is the sum of the lines' SubAmt values. It is also passed to
                            // the background worker, formatted with two decimals.
                            retailEntity.Amount = onEle.OnLDeliveryNoteList.Sum(x => x.SubAmt);
                            retailEntity.PosId = User.posId;
                            DeliveryNoteEntity deliveryNoteEntity = new DeliveryNoteEntity();
                            deliveryNoteEntity.Id = onEle.Id;
                            deliveryNoteEntity.DeliveryMode = onEle.DeliveryMode;
                            deliveryNoteEntity.DeliveryOper = DeliveryOper == null ? "" : DeliveryOper.Id;
                            // Status "3" is sent for both modes, with DeliveryMode included
                            // alongside it.
                            deliveryNoteEntity.Status = "3";
                            deliveryNoteEntity.SheetAmt = onEle.ReceivalAmt;
                            deliveryNoteEntity.OperDate2 = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                           
                            deliveryNoteEntity.OperId2 = User.userId;
                            retailEntity.DeliveryNoteList.Add(deliveryNoteEntity);
                            // Each payment taken in PayMentForm becomes a payment detail tied to
                            // the order's VoucherId, with a delivery or pickup memo chosen by
                            // mode.
                            if (retailPayList != null && retailPayList.Count > 0)
                            {
                                retailEntity.RetailPayDetails = new List<RetailPayEntity>();
                                foreach (RetailPay retailPay in retailPayList)
                                {
                                    RetailPayEntity retailPayEntity = new RetailPayEntity();
                                    retailPayEntity.CardId = retailPay.CardId;
                                    retailPayEntity.CoinId = retailPay.CoinId;
                                    retailPayEntity.ExchangeRate = retailPay.ExchangeRate.ToString();
                                    retailPayEntity.FlowId = retailPay.FlowId.ToString();
                                    retailPayEntity.PayAmt = retailPay.PayAmt.ToString();
                                    retailPayEntity.PayWay = retailPay.PayWay;
                                    retailPayEntity.SellWay = retailPay.SellWay;
                                    retailPayEntity.Sequence = retailPay.Sequence.ToString();
                                    retailPayEntity.SheetId = onEle.VoucherId;
                                    retailPayEntity.PayDate = retailPay.PayDate;
                                    retailPayEntity.DutyTime = _SysSetting.DutyTime;
                                    if (onEle.DeliveryMode == "1")
                                    {
                                        retailPayEntity.Memo = "送货";
                                    }
                                    else
                                    {
                                        retailPayEntity.Memo = "提货";
                                    }
                                    // Only pay ways "E" and "EZ" carry the card balance after
                                    // payment, formatted with two decimals.
                                    if (Convert.ToString(retailPay.PayWay) == "E" || Convert.ToString(retailPay.PayWay) == "EZ")
                                    {
                                        retailPayEntity.CardBalance = retailPay.AfterBalanceAmt.ToString("f2");
                                    }
                                        
                                    retailEntity.RetailPayDetails.Add(retailPayEntity);
                                }
                            }

                            // Stays empty when the order has no VIP id, when there are no payments
                            // of either kind, or when building fails. The request is still sent
                            // with IsSendMsg true and this empty text.
                            string messageTempJson = string.Empty;
                            #region 生成消息模版
                            try
                            {
                                // Messages are built only for VIP orders. Payments taken just now
                                // at the POS are used when there are any; otherwise the order's
                                // existing online payments are used.
                                if (!string.IsNullOrEmpty(BaseUtil.VarToStr(onEle.VipId))) //会员订单 根据会员发
                                {
                                    if (retailPayList != null && retailPayList.Count > 0)
                                    {

                                        SendVipMessage msgModel = new SendVipMessage();
                                        msgModel.branchname = User.posBranchName;
                                        msgModel.orderid = onEle.VoucherId;
                                        msgModel.operid = User.oper.Id;
                                        msgModel.opertime = DateTime.Now.ToString("yyyyMMdd");
                                        msgModel.item = new List<SendVipMessageItem>();

                                        if (onEle.OnLDeliveryNoteList != null && onEle.OnLDeliveryNoteList.Count > 0)
                                        {
                                            foreach (OnLineDeliveryNoteEntry item in onEle.OnLDeliveryNoteList)
                                            {
                                                msgModel.item.Add(new SendVipMessageItem
                                                {
                                                    itemno = item.ItemId,
                                                    itemname = item.ItemName,
                                                    qty = item.ActualQty,
                                                    price = item.ActualPrice,
                                                    amout = item.SubAmt
                                                });
                                            }
                                        }
                                        // Sale amount adds the per-line discount back. For
                                        // example, original price 10, actual price 8, quantity 3
                                        // and SubAmt 24 give a discount of 6, a sale amount of 30
                                        // and a real amount of 24, each rounded to two places.
                                        double retailAmt = onEle.OnLDeliveryNoteList.Sum(x => x.SubAmt);
                                        double discountSum = onEle.OnLDeliveryNoteList.Sum(x => (x.OriginalPrice - x.ActualPrice) * x.ActualQty);//总优惠金额

                                        msgModel.saleamount = BaseUtil.VarToFloat(retailAmt + discountSum, 2);
                                        msgModel.discountamt = BaseUtil.VarToFloat(discountSum, 2);
                                        msgModel.realamt = BaseUtil.VarToFloat(retailAmt, 2);
                                        msgModel.pay = new List<SendVipMessagePay>();

                                        foreach (var item in retailPayList)
                                        {
                                            msgModel.pay.Add(new SendVipMessagePay() { payway = item.PayWay, payName = item.PayWayName, payamout = item.PayAmt });
                                        }
                                        // A positive whole-order discount adds one extra pay line
                                        // with pay way "Y". Only the POS-payment branch adds this
                                        // line.
                                        if (onEle.SheetDiscount > 0)
                                        {
                                            msgModel.pay.Add(new SendVipMessagePay { payway = "Y", payName = "整单让价", payamout = BaseUtil.VarToFloat(onEle.SheetDiscount, 2) });
                                        }

                                        messageTempJson = Newtonsoft.Json.JsonConvert.SerializeObject(msgModel);
                                    }
                                    else
                                    {
                                        if (onEle.OnLinePayList != null && onEle.OnLinePayList.Count > 0)
                                        {

                                            SendVipMessage msgModel = new SendVipMessage();
                                            msgModel.branchname = User.posBranchName;
                                            msgModel.orderid = onEle.VoucherId;
                                            msgModel.operid = User.oper.Id;
                                            msgModel.opertime = DateTime.Now.ToString("yyyyMMdd");
                                            msgModel.item = new List<SendVipMessageItem>();

                                            if (onEle.OnLDeliveryNoteList != null && onEle.OnLDeliveryNoteList.Count > 0)
                                            {
                                                //小票上的商品明细
                                                foreach (OnLineDeliveryNoteEntry item in onEle.OnLDeliveryNoteList)
                                                {
                                                    msgModel.item.Add(new SendVipMessageItem
                                                    {
                                                        itemno = item.ItemId,
                                                        itemname = item.ItemName,
                                                        qty = item.ActualQty,
                                                        price = item.ActualPrice,
                                                        amout = item.SubAmt
                                                    });
                                                }
                                            }
                                            double retailAmt = onEle.OnLDeliveryNoteList.Sum(x => x.SubAmt);
                                            double discountSum = onEle.OnLDeliveryNoteList.Sum(x => (x.OriginalPrice - x.ActualPrice) * x.ActualQty);//总优惠金额
                                            msgModel.saleamount = BaseUtil.VarToFloat(retailAmt + discountSum, 2);
                                            msgModel.discountamt = BaseUtil.VarToFloat(discountSum, 2);
                                            msgModel.realamt = BaseUtil.VarToFloat(retailAmt, 2);
                                            msgModel.pay = new List<SendVipMessagePay>();
                                            foreach (OnLinePay onLinePayEntity in onEle.OnLinePayList)
                                            {
                                                msgModel.pay.Add(new SendVipMessagePay() { payway = onLinePayEntity.PayWay, payName = onLinePayEntity.PayWayName, payamout = onLinePayEntity.PayAmt });
                                            }
                                            messageTempJson = Newtonsoft.Json.JsonConvert.SerializeObject(msgModel);
                                        }
                                    }
                                }
                            }
                            catch (Exception eMsg)
                            {
                                // A failure here is only logged. Completion continues without a
                                // message template.
                                Share.Log("送货完成生成消息模版错误：" + eMsg.Message, true);
                            }
                            #endregion
                            // OrderFlag "1" orders skip the external update. Other orders whose
                            // trimmed number has 18 or more characters send code "9" first, and a
                            // failure stops before the server call.
                            if (onEle.OrderFlag != "1" && onEle.O2oOrderno.Trim().Length >= 18)
                            {
                                WXInterfaceReturnInfo entity = new WXInterfaceReturnInfo();
                                entity = DorraVik.WXPayBLL.UpdateOrderStatus(onEle.O2oOrderno, "9", "");
                                if (!entity.resultBool)
                                {
                                    string msg = "操作失败:请确认通讯助手已开启或网络畅通";
                                    if (!string.IsNullOrEmpty(entity.Message))
                                    {
                                        msg = entity.Message;
                                    }
                                    MessageHelper.ShowInfo(msg);
                                    return;
                                }

                                // When the external side reports OnlineStatus "9" (a missing value
                                // counts as "0"), the server's error status decides. "1" for a
                                // delivery order or "0" for a pickup order is logged and
                                // completion goes on. Any other combination stops with a message
                                // asking the user to refresh.
                                if (BaseUtil.VarToStr(entity.OnlineStatus, "0") == "9")
                                {
                                    string OnlineStatus = clientApi.GetErrorOnlineStatus(onEle.O2oOrderno);
                                    if (OnlineStatus == "1" && onEle.DeliveryMode == "1")
                                    {
                                        Share.Log(string.Format("微商城异常订单处理：单号：'{0}',状态'{1}'", onEle.O2oOrderno, OnlineStatus), true);
                                    }
                                    else if (OnlineStatus == "0" && onEle.DeliveryMode == "0")
                                    {
                                        Share.Log(string.Format("微商城异常订单处理：单号：'{0}',状态'{1}'", onEle.O2oOrderno, OnlineStatus), true);
                                    }
                                    else
                                    {
                                        string Message = onEle.DeliveryMode == "1" ? "操作失败:订单状态异常(已送货完成)，请刷新。" : "操作失败:订单状态异常(已提货完成)，请刷新。";
                                        MessageHelper.ShowInfo(Message);
                                        return;
                                    }
                                }
                            }
                            string OutPrintRetailId = "";
                            UpdateOnDeliveryStatusRequest request = new UpdateOnDeliveryStatusRequest();
                            request.Retail = retailEntity;
                            // PayFlag is fixed at "1" here, after any owed amount was collected
                            // above. This request also asks the server to send the message JSON.
                            request.PayFlag = "1";
                            request.IsSendMsg = true;
                            request.SendMsg = messageTempJson;
                            request.IsNew = true;
                            UpdateOnDeliveryStatusResponse response = clientApi.UpdateOnDeliveryStatus(request);
                            string result = response.Info;
                            OutPrintRetailId = response.OutPrintRetailId;

                            if (result == "1")
                            {
                                if (onEle.O2oOrderno.Trim().Length >= 18)
                                {
                                    // For long order numbers the worker gets six fields joined by
                                    // semicolons: order number, "9", VIP id, amount with two
                                    // decimals, Other3 and VipClsId, for example
                                    // "N;9;V1;24.00;B1;R1". It runs off the UI thread, and
                                    // RunWorkerAsync throws if the worker is still busy from an
                                    // earlier completion.
                                    backgroundWorker1.RunWorkerAsync(onEle.O2oOrderno + ";9;" + retailEntity.VipId + ";" + retailEntity.Amount.ToString("0.00") + ";" + onEle.Other3 + ";" + onEle.VipClsId);
                                }
                                // Delivery orders switch to the delivered picture and button set,
                                // then build the receipt with the payments and OutPrintRetailId.
                                // This branch has no ExecPrint loop, unlike the pickup branch
                                // below.
                                if (onEle.DeliveryMode == "1")
                                {
                                    onEle.StatusName = "已送货";
                                    buttonEnable(onEle.StatusName, onEle.DeliveryMode);
                                    StatusPic.Image = Properties.Resources.delivered;
                                    MessageHelper.ShowInfo("送货完成。");
                                    Share.Log("送货完成", true);
                                    PosPrint posPrint = new PosPrint();
                                    posPrint.OnlineOrderPendingToXml(onEle,retailPayList,false,true, OutPrintRetailId);
                                }
                                else
                                {
                                    onEle.StatusName = "已提货";
                                    buttonEnable(onEle.StatusName, onEle.DeliveryMode);
                                    MessageHelper.ShowInfo("提货完成。");
                                    Share.Log("提货完成", true);
                                    // Pickup printing failures are caught and shown. This keeps
                                    // the order being removed from the list, since the server has
                                    // already recorded completion.
                                    try
                                    {
                                        PosPrint posPrint = new PosPrint();
                                        posPrint.OnlineOrderPendingToXml(onEle, retailPayList,false,true,OutPrintRetailId);
                                        int printPageNum = Quanerel.Core.BaseUtil.VarToInt(BravoVo.App_Code.BufferList.GetSysSettingById("Pos_PrintPageNum").Value);
                                        if (printPageNum < 1)
                                        {
                                            printPageNum = 1;
                                        }
                                        for (int i = 0; i < printPageNum; i++)
                                        {
                                            FactoryPrint.GetPrintObj("").ExecPrint();
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        MessageHelper.ShowInfo("打印获取信息失败：" + ex.Message);
                                    }
                                }
                                // The completed order leaves the master list, the filter is
                                // cleared and the full list is rebound regardless of the
                                // highlighted category. The grid and the selection are cleared so
                                // no stale lines remain.
                                DeliveryNList.Remove(onEle);
                                this.txtFilter.Text = "";
                                OrderListBox.DataSource = DeliveryNList.FindAll(p => true);
                                dgvInfo.DataSource = null;
                                OrderListBox.SelectedItems.Clear();
                            }
                            else
                            {  
                                MessageHelper.ShowInfo(result);
                            }
                        }
                        else
                        {
                            MessageHelper.ShowInfo("当前为断网状态，无法完成送货。");
                        }
                        
                    }
                    else
                    {
                        MessageHelper.ShowInfo("当前为断网状态，无法完成送货。");
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from the steps above ends here and is shown as an error box.
                MessageHelper.ShowError(ex.Message);
            }
        }

        /// <summary>
        /// Withdraws the selected order. It needs the network, a host in CurrentParent, a Yes to
        /// the confirm prompt, and a selected order whose OrderFlag is not "1". The external status
        /// call with code "3" runs first for every order, whatever the number's length, and only
        /// its success leads on to the server call.
        /// </summary>
        private void btnReturnOrder_Click(object sender, EventArgs e)
        {
            if (!btnReturnOrder.Visible || !btnReturnOrder.Enabled) return;
            if (!MenuSetting.MainMenuForm.isInternet)
            {
                MessageHelper.ShowInfo("当前为断网状态，无法退单");
                return;
            }
            if (CurrentParent != null)
            {
                DialogResult dr = MessageHelper.ShowYesNo("确认退单吗?");
                if (dr == DialogResult.Yes)
                {
                    OnLineDeliveryNote onEle = (OnLineDeliveryNote)OrderListBox.SelectedItem;
                    if (onEle != null)
                    {

                        if (onEle.OrderFlag == "1")
                        {
                            MessageHelper.ShowInfo("有赞的订单不能在POS退单。");
                            return;
                        }
                        WXInterfaceReturnInfo entity = new WXInterfaceReturnInfo();
                        entity = DorraVik.WXPayBLL.UpdateOrderStatus(onEle.O2oOrderno, "3", "");
                        if (entity.resultBool)
                        {
                            CybeLix.Client.ClientApi clientApi = new CybeLix.Client.ClientApi();
                            string RetailId = "";
                            // The server request passes the order number in Ids, with Flag "3" and
                            // the POS storage id as BranchMo.
                            ElleRio.Api.UpdateOnlineStatusRequest request = new ElleRio.Api.UpdateOnlineStatusRequest();
                            request.Ids = onEle.O2oOrderno;
                            request.Flag = "3";
                            request.BranchMo = User.posStorageId;
                            request.IsNew = true;
                            request.Memo = "";
                            request.PosId = "";
                            var Result=clientApi.UpdateOnLineStatus(request);
                            var result = Result.Result;
                            RetailId = Result.RetailId;
                            // On success the order leaves the master list, the full list is
                            // rebound and the detail fields are blanked.
                            if (result)
                            {
                                DeliveryNList.Remove(onEle);
                                OrderListBox.DataSource = DeliveryNList.FindAll(p => true);
                                cbxDeliveryOper.Text = "";
                                lblSendDate.Text = "";
                                lblReceivalAmt.Text = "";
                                lblInmoney.Text = "";
                                lblContactTel.Text = "";
                                lblOper.Text = "";
                                txtAddr.Text = "";
                                txtMemo.Text = "";
                                txtExpressSheetId.Text = "";
                                MessageHelper.ShowInfo("退单成功。");
                            }
                            else
                            {
                                MessageHelper.ShowInfo("退单失败。");
                            }
                        }
                        else
                        {
                            string msg = "操作失败:请确认通讯助手已开启或网络畅通";
                            if (!string.IsNullOrEmpty(entity.Message))
                            {
                                msg = entity.Message;
                            }
                            MessageHelper.ShowInfo(msg);
                        }                        
                    }
                }
            }
        }

        /// <summary>
        /// Prints the selected order again, using the express number currently in the box, which is
        /// first saved onto the cached order. Delivery orders always print one copy. Pickup orders
        /// print Pos_PrintPageNum copies, with at least one; a setting of 2 gives one copy for
        /// delivery and two for pickup.
        /// </summary>
        private void btnPrintAgain_Click(object sender, EventArgs e)
        {
            if (!btnPrintAgain.Visible || !btnPrintAgain.Enabled) return;
            OnLineDeliveryNote onEle = (OnLineDeliveryNote)OrderListBox.SelectedItem;
            if (onEle == null) return;
            onEle.ExpressSheetId = this.txtExpressSheetId.Text.Trim();
            PosPrint posPrint = new PosPrint();
            posPrint.OnlineOrderPendingToXml(onEle, null, true);
            int printPageNum = Quanerel.Core.BaseUtil.VarToInt(BravoVo.App_Code.BufferList.GetSysSettingById("Pos_PrintPageNum").Value);
            if (printPageNum < 1 || onEle.DeliveryMode=="1")
            {
                printPageNum = 1;
            }
            for (int i = 0; i < printPageNum; i++)
            {
                FactoryPrint.GetPrintObj("").ExecPrint();
            }
        }

        /// <summary>
        /// Sets button states from the status text, not the status code. In delivery mode each
        /// known name selects a full set: not sent, partly refunded and cancelled allow start,
        /// editing the express number and return; in delivery allows cancel, complete and reprint;
        /// delivered disables them all. An unknown name leaves every state as it was. Pickup mode
        /// only enables reprint and confirm, leaving start and cancel hidden by the selection
        /// handler.
        /// </summary>
        private void buttonEnable(string StatusName,string deliveryModel)
        {
            if (deliveryModel == "1")
            {
                switch (StatusName)
                {
                    case "未送货"://任何发货前操作，的发货前所有的确认操作都有效
                        btnStartDeliver.Enabled = true;
                        btnCancelDeliver.Enabled = false;
                        btnCompleteDeliver.Enabled = false;
                        btnPrintAgain.Enabled = false;
                        txtExpressSheetId.ReadOnly = false;
                        btnReturnOrder.Visible = true;
                        break;
                    case "部分退款":
                        btnStartDeliver.Enabled = true;
                        btnCancelDeliver.Enabled = false;
                        btnCompleteDeliver.Enabled = false;
                        btnPrintAgain.Enabled = false;
                        txtExpressSheetId.ReadOnly = false;
                        btnReturnOrder.Visible = true;
                        break;
                    case "送货中":
                        btnStartDeliver.Enabled = false;
                        btnCancelDeliver.Enabled = true;
                        btnCompleteDeliver.Enabled = true;
                        btnPrintAgain.Enabled = true;
                        txtExpressSheetId.ReadOnly = true;
                        btnReturnOrder.Visible = false;
                        break;
                    case "取消送货":
                        btnStartDeliver.Enabled = true;
                        btnCancelDeliver.Enabled = false;
                        btnCompleteDeliver.Enabled = false;
                        btnPrintAgain.Enabled = false;
                        txtExpressSheetId.ReadOnly = false;
                        btnReturnOrder.Visible = true;
                        break;
                    case "已送货":
                        btnStartDeliver.Enabled = false;
                        btnCancelDeliver.Enabled = false;
                        btnCompleteDeliver.Enabled = false;
                        btnPrintAgain.Enabled = false;
                        txtExpressSheetId.ReadOnly = true;
                        btnReturnOrder.Visible = false;
                        break;
                }
            }
            else
            {
                btnPrintAgain.Enabled = true;
                btnCompleteDeliver.Enabled = true;
            }
        }

        /// <summary>
        /// Closes the host when one is set. Otherwise Esc and this button do nothing.
        /// </summary>
        private void btnEsc_Click(object sender, EventArgs e)
        {
            if (CurrentParent != null)
            {
                CurrentParent.Close();
            }
        }

        /// <summary>
        /// Owner-draw handler. Each row shows only the order number, vertically centred, and a
        /// selected row gets the same light blue as the grid's selection color. A negative index
        /// draws nothing.
        /// </summary>
        private void OrderListBox_DrawItem(object sender, DrawItemEventArgs e)
        {            
            int i = e.Index;
            if (i < 0) return;
            Graphics g;
            g = e.Graphics;
            Rectangle rect = new Rectangle();
            rect = e.Bounds;
            string str = "";
            str = ((OnLineDeliveryNote)this.OrderListBox.Items[i]).O2oOrderno;
            if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
            {
                g.FillRectangle(new SolidBrush(Color.FromArgb(255, 219, 238, 255)), rect);
            }
            else
            {
                g.FillRectangle(new SolidBrush(Color.White), rect);
            }
            TextRenderer.DrawText(g, str, e.Font, rect, Color.Black, TextFormatFlags.VerticalCenter);
        }

        #region 键盘操作
        /// <summary>
        /// Moves the selection by i rows and ignores any move past either end. At index 0, i = -1
        /// gives -1 and nothing changes; with 5 items at index 4, i = 1 gives 5 and nothing
        /// changes. With no selection the index is -1, so Down selects the first row.
        /// </summary>
        public void ListRowChange(int i)
        {
            if ((OrderListBox.SelectedIndex + i) < 0 ||
                 (OrderListBox.SelectedIndex + i) >= OrderListBox.Items.Count)
                return;
            OrderListBox.SelectedIndex = OrderListBox.SelectedIndex + i;
        }

        #endregion

        /// <summary>
        /// 送货完成后，设置微サ城中会员的线上储值余额
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            // Splits the semicolon argument built in btnCompleteDeliver_Click. It acts only when
            // the second field is "9", the online-deposit setting read in the constructor is on,
            // and there are at least six fields. Field 4 is the amount and fields 5 and 6 are the
            // branch and rule ids, so "N;9;V1;24.00;B1;R1" passes B1, the POS branch, R1 and 24.
            string argument = e.Argument.ToString();
            string[] objArr = argument.Split(';');
            string result = BaseUtil.VarToStr(objArr[1]).Trim(); //送货状态           
            string sCardId = string.Empty;
            string sCostAmt = string.Empty;
            string sBranchId = string.Empty;
            string sRuleId = string.Empty;

            if (objArr.Length > 5 && "9".Equals(result) && Vip_OnlineDepositEnable)
            {
                sCardId = objArr[2];      //会员Vipid
                sCostAmt = objArr[3];     //支付金额
                sBranchId = objArr[4];
                sRuleId = objArr[5];

                // The VIP id, branch and rule must all be non-empty. The VIP id is only checked
                // here and is not passed on.
                if (!string.IsNullOrEmpty(sCardId) 
                   && !string.IsNullOrEmpty(sBranchId) 
                   && !string.IsNullOrEmpty(sRuleId))
                {
                    double sd_CostAmt = BaseUtil.VarToFloat(sCostAmt);
                    WXPayBLL.SetWxOnlineCostGiftInfo(sBranchId, User.posBranchId, sRuleId, sd_CostAmt); 
                }
            }
        }

        #region 输入框
        /// <summary>
        /// 离开时判断输入框是否有值，如果没有提示信息显示出来
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtFilter_LostFocus(object sender, EventArgs e)
        {
            // The hint label comes back only when the box is empty or whitespace, so typed text is
            // never covered.
            if (string.IsNullOrEmpty(txtFilter.Text.Trim()))
            {
                lblDes.Show();
            }
        }

        private void txtFilter_GotFocus(object sender, EventArgs e)
        {
            lblDes.Hide();
        }

        private void lblDes_Click(object sender, EventArgs e)
        {
            // lblDes sits over the filter box, so a click on the hint lands on the label.
            // Forwarding focus here hides the hint through the GotFocus handler.
            this.txtFilter.Focus();
        }

        private void txtFilter_Enter(object sender, EventArgs e)
        {
            // Places the keyboard 5 pixels left of and 5 pixels below the filter box. With the
            // designer's position 253,9 and a height of 30, that is 248,44.
            if (fullBoardNum1.IsShowFullBoardNum)
            {
                fullBoardNum1.Visible = true;
                fullBoardNum1.Location = new Point(txtFilter.Location.X - 5, txtFilter.Location.Y + txtFilter.Height + 5);
            }
        }

        private void txtFilter_Leave(object sender, EventArgs e)
        {
            // Hides the keyboard whenever focus leaves the filter box.
            fullBoardNum1.Visible = false;
        }

        private void fullBoardNum1_eleClearClick(object sender, EventArgs e)
        {
            // Clears whichever box has focus. If neither box is focused, nothing happens.
            if (txtFilter.Focused)
            {
                txtFilter.Text = "";
            }
            if (txtExpressSheetId.Focused)
            {
                txtExpressSheetId.Text = "";
            }
        }

        private void fullBoardNum1_elecloseClick(object sender, EventArgs e)
        {
            fullBoardNum1.Visible = false;
        }

        private void fullBoardNum1_eleenterClick(object sender, EventArgs e)
        {
            fullBoardNum1.Visible = false;
        }

        private void fullBoardNum1_eleEnClick(object sender, EventArgs e)
        {
            // The letter mode moves the board 300 pixels left of the express box, while the number
            // button and the Enter handler use 65 pixels.
            if (txtExpressSheetId.Focused)
            {
                fullBoardNum1.Location = new Point(txtExpressSheetId.Location.X - 300, txtExpressSheetId.Location.Y + txtExpressSheetId.Height + 5);
            }
        }

        private void fullBoardNum1_eleNumClick(object sender, EventArgs e)
        {
            if (txtFilter.Focused)
            {
                fullBoardNum1.Location = new Point(txtFilter.Location.X, txtFilter.Location.Y + txtFilter.Height + 5);
            }
            if (txtExpressSheetId.Focused)
            {
                fullBoardNum1.Location = new Point(txtExpressSheetId.Location.X - 65, txtExpressSheetId.Location.Y + txtExpressSheetId.Height + 5);
            }
        }

        private void txtExpressSheetId_Leave(object sender, EventArgs e)
        {
            fullBoardNum1.Visible = false;
        }

        private void txtExpressSheetId_Enter(object sender, EventArgs e)
        {
            // Works like the filter handler, but opens the keyboard 65 pixels left of and 5 pixels
            // below the express number box.
            if (fullBoardNum1.IsShowFullBoardNum)
            {
                fullBoardNum1.Visible = true;
                fullBoardNum1.Location = new Point(txtExpressSheetId.Location.X - 65, txtExpressSheetId.Location.Y + txtExpressSheetId.Height + 5);
            }
        }
        #endregion

        #region 键盘事件
        /// <summary>
        /// Implements keyToOrder. It returns true for each key listed below and false for any
        /// other. F1 to F3 pass the matching label so that btnAll_Click can cast its sender, while
        /// the action handlers get null and rely on their own Visible and Enabled checks. No check
        /// is made here of which control has focus.
        /// </summary>
        public bool keyOnOrder(Keys k)
        {
            switch (k)
            {
                case Keys.F1:
                    btnAll_Click(btnAll, null);
                    return true;
                case Keys.F2:
                    btnAll_Click(btnDeliveryNote, null);
                    return true;
                case Keys.F3:
                    btnAll_Click(btnIndent, null);
                    return true;
                case Keys.F4:
                    this.txtFilter.Focus();
                    return true;
                case Keys.Down:
                    ListRowChange(1);
                    return true;
                case Keys.Up:
                    ListRowChange(-1);
                    return true;
                case Keys.Escape:
                    btnEsc_Click(null, null);
                    return true;
                case Keys.Enter:
                    // Enter runs the filter, not any order action.
                    btnSearch_Click(null, null);
                    return true;
                case Keys.Q:  //开始送货
                    btnStartDeliver_Click(null, null);
                    return true;
                case Keys.W:  //取消送货
                    btnCancelDeliver_Click(null, null);
                    return true;
                case Keys.E:  //完成送货/确认提货
                    btnCompleteDeliver_Click(null, null);
                    return true;
                case Keys.P:  //打印
                    btnPrintAgain_Click(null, null);
                    return true;
                case Keys.R:  //退单
                    btnReturnOrder_Click(null, null);
                    return true;
            }
            return false;
        }
        #endregion
    }
}
