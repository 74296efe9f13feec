/*
 * Lists the online delivery notes for the POS branch, plus the storage branch when it differs, and
 * moves the selected note through its delivery states by calling remote clients: start (status
 * "1"), cancel ("2") and complete ("3"), with reprint and chargeback beside them. Load fills
 * DeliveryNList and AssistantList and binds them to the list box and combo box. Selecting a note
 * fills the labels, the grid and the button states. Each action reads OrderListBox.SelectedItem,
 * checks MainMenuForm.isInternet, calls the server, then reloads the list or removes the note from
 * it. Mall orders are updated through WXPayBLL before the local update, and Alipay precreate and
 * cancel calls are tied to start and cancel. The static ReturnAmt, GetReturnRetailEntity and
 * SaveAndUploadRetail build and upload a negative return sheet for a chargeback.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using CybeLix;
using JalnoVo;
using System.Data;
using VELTELIX.print;
using BravoVo.RetailPos.RetailPosForm;
using BravoVo.MenuSetting;
using DorraVik;
using BravoVo.App_Code;
using Newtonsoft.Json;
using System.Threading;
using System.Text.RegularExpressions;
using Quanerel.Core;
using BravoVo.UserControls;
using BravoVo.Properties;
using PelroTor;

namespace BravoVo.OnlineOrder
{
    public partial class DeliveryNoteOrder : UserControl ,keyToOrder
    {
        /// <summary>
        /// Set in Load to true only when the setting Pos_ISEnabledTouch is exactly "0". It then
        /// shows the on-screen keyboard and hooks the Enter and Leave handlers of txtFilter.
        /// </summary>
        public bool isTouch = false;
        /// <summary>
        /// Set in Load to true only when Vip_OnlineDepositEnable is exactly "1". It is read only in
        /// backgroundWorker1_DoWork, where it gates the gift call.
        /// </summary>
        public bool Vip_OnlineDepositEnable = false;
        /// <summary>
        /// Closed by the Esc button and the Escape key. When it is null, both do nothing.
        /// </summary>
        public OrderMain CurrentParent;
        /// <summary>
        /// The master list of notes. Search results and rebinds use FindAll copies of it, completed
        /// or charged-back notes are removed from it, and ReFresh replaces it with fresh server
        /// data.
        /// </summary>
        private List<OnLineDeliveryNote> DeliveryNList = new List<OnLineDeliveryNote>(); //JOB送货单
        /// <summary>
        /// Bound to comDeliveryOper only when it is non-empty. With no assistants, SelectedItem
        /// stays null, so Start and Complete stop at their operator check.
        /// </summary>
        private List<Assistant> AssistantList = new List<Assistant>();              //送货员

        public DeliveryNoteOrder()
        {
            InitializeComponent();
        }
        //送货单载入事件
        private void DeliveryNoteOrder_Load(object sender, EventArgs e)
        {
            // Clears the designer's placeholder texts ("Owe", "ContactTel" and so on), so the
            // detail area stays blank until a note is selected.
            this.lblCreateDate.Text = "";
            this.lblOwe.Text = "";
            this.lblInmoney.Text = "";
            this.lblContactTel.Text = "";
            this.lblOper.Text = "";

            // Hidden at load. OrderListBox_SelectedIndexChanged shows it again for mall orders,
            // and StartDeliverBtn_Click shows it when the mall status update fails.
            btnChargeback.Visible = false;
            //送货员
            AssistantList = new TranstypeInfoBLL().LoadAll(User.posBranchId);//送货员
            // DisplayMember is set before DataSource so that the combo box shows Name from the
            // start. A null or empty list leaves the combo box unbound.
            if (AssistantList != null &&AssistantList.Count>0)
            {
                this.comDeliveryOper.DisplayMember = "Name";
                this.comDeliveryOper.DataSource = AssistantList;
            }

            //查送货单数据
            OnlineClient onClient = new OnlineClient();
            // Notes of the POS branch come first. When the storage id differs from the branch id,
            // the storage notes are appended, so one list can hold notes from both. ReFresh
            // repeats exactly this sequence.
            DeliveryNList = onClient.GetOnlineDeliveryLst(User.posBranchId);

            if (User.posStorageId != User.posBranchId)
            {
                DeliveryNList.AddRange(onClient.GetOnlineDeliveryLst(User.posStorageId));
            }
            // Binds the master list itself. Each row is painted by OrderListBox_DrawItem, because
            // the designer sets DrawMode to OwnerDrawFixed.
            OrderListBox.DataSource = DeliveryNList;
            txtFilter.Focus();
            fullBoardNum1.Visible = false;
            // Places the keyboard 40 pixels below the filter box. The Enter handler and the
            // keyboard's En and Num handlers reuse the same offset.
            fullBoardNum1.Location = new Point(txtFilter.Location.X, txtFilter.Location.Y + 40);
            txtFilter.ForeColor = Color.Black;

            isTouch = BufferList.GetSysSettingById("Pos_ISEnabledTouch").Value == "0" ? true : false;
            Vip_OnlineDepositEnable = BufferList.GetSysSettingById("Vip_OnlineDepositEnable").Value == "1" ? true : false;


            // The focus handlers are hooked only in touch mode, so there the keyboard follows the
            // focus of the filter box. Outside touch mode the keyboard stays hidden, but its own
            // events below are still wired.
            if (isTouch)
            {
                fullBoardNum1.Visible = true;
                txtFilter.Enter += new EventHandler(txtFilter_Enter);
                txtFilter.Leave += new EventHandler(txtFilter_Leave);
            }

            // These keyboard events are wired on every load, whatever the value of isTouch.
            fullBoardNum1.eleClearClick += new EventHandler(fullBoardNum1_eleClearClick);
            fullBoardNum1.elecloseClick += new EventHandler(fullBoardNum1_elecloseClick);
            fullBoardNum1.eleenterClick += new EventHandler(fullBoardNum1_eleenterClick);
            fullBoardNum1.eleEnClick += new EventHandler(fullBoardNum1_eleEnClick);
            fullBoardNum1.eleNumClick += new EventHandler(fullBoardNum1_eleNumClick);
        }
        //开始送货
        private void StartDeliverBtn_Click(object sender, EventArgs e)
        {
            // Filled with payment details only when online and OrderAmt is greater than 0;
            // otherwise it stays an empty table. It goes either to the direct print call or to
            // PrePay on another thread.
            DataTable retailPayEntityList;


            // The cast yields null when nothing is selected. The operator is checked before the
            // note, so with neither chosen the operator message appears first.
            OnLineDeliveryNote oneDeliveryNote = (OnLineDeliveryNote)OrderListBox.SelectedItem;
            Assistant DeliveryOperId = (Assistant)this.comDeliveryOper.SelectedItem;
            if (DeliveryOperId == null)
            {
                MessageHelper.ShowInfo("请选择送货人。");
                return;
            }
            if (oneDeliveryNote == null)
            {
                MessageHelper.ShowInfo("请选择送货单。");
                return;
            }

            // The express number is optional. If one is given, the trimmed text must be one or
            // more letters, digits, underscores or hyphens: "SF123_45-6" passes, while "SF 123"
            // fails because of the space.
            if (!string.IsNullOrEmpty(txtExpressSheetId.Text.Trim()))
            {
                if (!Regex.IsMatch(txtExpressSheetId.Text.Trim(), "^[0-9a-zA-Z_-]{1,}$"))
                {
                    MessageHelper.ShowInfo("快递单号只能输入大小写字母,数字,下划线，中划线。");
                    return;
                }

                // The regex admits only ASCII characters, so this byte count caps the trimmed text
                // at 50 characters. It matches the MaxLength of 50 set on the box in the designer.
                if (System.Text.Encoding.Default.GetByteCount(txtExpressSheetId.Text.Trim()) > 50)
                {
                    MessageHelper.ShowInfo("快递单号最大支持50个字符25个汉字。");
                    return;
                }
            }

            // The whole start flow needs the online flag. Offline, it shows a message and changes
            // nothing, locally or on the server.
            if (MainMenuForm.isInternet)
            {
                retailPayEntityList = new DataTable();
                // A zero or negative OrderAmt skips the fetch and leaves the table empty, so the
                // printed slip has no payment rows from the server.
                if (oneDeliveryNote.OrderAmt > 0)
                {
                    //金额大于0 获取小票明细
                    PaymentClient paymentClient = new PaymentClient();
                    retailPayEntityList = paymentClient.GetRetailPayEntity(oneDeliveryNote.VoucherId);
                }

                string IsDebit = "0";//送货并转入欠款(1是 0不是) 
                // Exact comparison: ReceivalAmt 0 gives PayFlag "1", and any other value, for
                // example 12.5, gives "0". CancelDeliverBtn_Click applies the same rule.
                if (oneDeliveryNote.ReceivalAmt == 0)
                {
                    IsDebit = "1";
                }
                else IsDebit = "0";

                // The request carries only identifiers and one delivery line. Id is the sale
                // voucher of the note, and VoucherId carries the mall order number.
                RetailEntity retail = new RetailEntity();
                retail.Id = oneDeliveryNote.VoucherId; //单号
                retail.VoucherId = oneDeliveryNote.O2oOrderno;//外部单号
                retail.DeliveryNoteList = new List<DeliveryNoteEntity>();

                DeliveryNoteEntity deliveryNote = new DeliveryNoteEntity();
                deliveryNote.Id = oneDeliveryNote.Id;//送货单号
                deliveryNote.DeliveryOper = DeliveryOperId.Id;//送货人
                deliveryNote.Status = "1";//送货中
                // Start sends the note's SheetAmt, while completion sends ReceivalAmt in this
                // field.
                deliveryNote.SheetAmt = oneDeliveryNote.SheetAmt;//收款金额
                deliveryNote.OperDate1 = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");//开送时间
                deliveryNote.OperId1 = User.userId;//开送收银员
                deliveryNote.ExpressSheetId = this.txtExpressSheetId.Text.Trim();
                retail.DeliveryNoteList.Add(deliveryNote);

                // Written onto the in-memory note so that the mall call below and the printed slip
                // both use the trimmed number.
                oneDeliveryNote.ExpressSheetId = this.txtExpressSheetId.Text.Trim();

                //发货中微商城
                if (oneDeliveryNote.O2oOrderno.Trim().Length >= 18)
                {
                    // Mall orders are recognised by a trimmed O2oOrderno of at least 18
                    // characters. Their mall status is set to "2" with the express number before
                    // the local update, so a mall failure returns without changing the server's
                    // delivery status.
                    WXInterfaceReturnInfo retInfo = new WXInterfaceReturnInfo();

                    retInfo = WXPayBLL.UpdateOrderStatus(oneDeliveryNote.O2oOrderno, "2", oneDeliveryNote.ExpressSheetId);
                    if (retInfo.resultBool == false)
                    {
                        // The generic text is shown only when the mall reply carries no message of
                        // its own.
                        string msg = "操作失败:请确认通讯助手已开启或网络畅通";
                        if (!string.IsNullOrEmpty(retInfo.Message))
                        {
                            msg = retInfo.Message;
                        }
                        MessageHelper.ShowInfo(msg);
                        // After a failed mall update the chargeback button is revealed, whatever
                        // the note's state.
                        btnChargeback.Visible = true;
                        return;
                    }
                }
                //-送货更新送货单状态
                UpdateOnDeliveryStatusRequest ireq = new UpdateOnDeliveryStatusRequest();
                // PayFlag comes from the ReceivalAmt rule above. No customer message is sent at
                // start; only completion sends one.
                ireq.Retail = retail;
                ireq.PayFlag = IsDebit;
                ireq.IsSendMsg = false;
                ireq.SendMsg = "";

                string resutl = new RetailClient().UpdateOnDeliveryStatus(ireq);//成功："1";失败：错误信息
                if (resutl == "1")
                {
                    // The local note is marked first, then ReFresh reloads the list from the
                    // server and reselects the same index. The printing below still uses this
                    // local object, not the reloaded one.
                    oneDeliveryNote.StatusName = "送货中";
                    StatusPic.Image = Resources.deliverying;
                    ReFresh(OrderListBox.SelectedIndex);
                  
                    // An Alipay precreate happens only when ZFBCustID is not blank and an amount
                    // is still to be collected. Otherwise the slip prints at once with an empty QR
                    // text.
                    if (BufferList.GetSysSettingById("ZFBCustID").Value.Trim() != "" && oneDeliveryNote.ReceivalAmt > 0)
                    {
                        //获取支付宝预支付金额
                        ParameterizedThreadStart _pay = delegate(object t)
                        {
                            PrePay(oneDeliveryNote, retailPayEntityList);
                        };
                        Thread t_pay = new Thread(_pay);
                        t_pay.Start(oneDeliveryNote);
                    }
                    else
                    {

                        // The empty QR text and the reprint flag false mark this as a first print
                        // without an Alipay code.
                        new PosPrint().RetailDeliveryEntryToXml(oneDeliveryNote, "", false, retailPayEntityList);
                        FactoryPrint.GetPrintObj("").ExecPrint(true, false);
                    }


                }
                else
                {
                    // On a server failure the returned text is shown, and the note and its picture
                    // stay as they were.
                    MessageHelper.ShowInfo(resutl);
                }

                

            }
            else
            {
                MessageHelper.ShowInfo("当前为断网状态，无法送货。");
            }

        }

        //获取支付宝返回的金额并生成小票打印
        private void PrePay(OnLineDeliveryNote oneDeliveryNote, DataTable retailPayEntityList)
        {
            // Runs on the thread started in StartDeliverBtn_Click. Every exception is caught here
            // and shown with a network hint, so nothing escapes the thread.
            try
            {
                string CustId = BufferList.GetSysSettingById("ZFBCustID").Value;
                // A new Guid with its hyphens removed gives a 32-character hex trade number, so
                // each start makes a fresh precreate.
                string ttradeno = System.Guid.NewGuid().ToString().Replace("-", "");//订单号
                JalnoVo.ZFBInterFaceReturnInfo.returnPreCreate _PreCreate = new JalnoVo.ZFBInterFaceReturnInfo.returnPreCreate();
                // The amount to collect is formatted with two decimals: 12.5 becomes "12.50".
                string ttotal_amount = oneDeliveryNote.ReceivalAmt.ToString("f2");
                string TimeoutExpress = "1";
                string GoodsDetail = goodsToJson(oneDeliveryNote.OnLDeliveryNoteList);
                string Cashier = User.userId;
                string PosId = User.posId;
                string BranchNo = User.posBranchId;
                string Subject = User.posBranchName;
                _PreCreate = ZFBPayBLL.PreCreate(CustId, BranchNo, ttradeno, Subject, ttotal_amount, TimeoutExpress, GoodsDetail, Cashier, PosId);
                // Two levels are checked: Code "0000" means the call went through and ResultCode
                // "0000" means the precreate succeeded. Only then is a record saved and the slip
                // printed with the QR code. ResultCode "0001" shows and logs the message, and any
                // other result code neither prints nor reports.
                if (_PreCreate.Code == "0000")
                {
                    if (_PreCreate.ResultCode == "0000")
                    {
                        // Saved under the delivery note Id and the new trade number. Cancel and
                        // reprint later look it up by that note Id through GetZFBRetailEntry.
                        new RetailBLL().insertZFBRetailEntry(oneDeliveryNote.Id, ttradeno, _PreCreate, ttotal_amount, null);
                        new PosPrint().RetailDeliveryEntryToXml(oneDeliveryNote, _PreCreate.QRCode, false, retailPayEntityList);
                        FactoryPrint.GetPrintObj("").ExecPrint(true, false);
                    }
                    else if (_PreCreate.ResultCode == "0001")
                    {
                        MessageHelper.ShowInfo(_PreCreate.Message);
                        Share.Log("支付宝支付--支付宝预下单返回信息:" + _PreCreate.Message);
                    }
                }
                else
                {
                    MessageHelper.ShowInfo("失败：" + _PreCreate.Message);
                    Share.Log("支付宝支付--支付宝预下单返回信息:" + _PreCreate.Message);
                }
            }
            catch (Exception ex)
            {
                MessageHelper.ShowInfo("支付宝支付异常:" + ex.Message + "请检查网络");
            }

        }
        //订单退订
        public static void ReturnAmt(string OrderId = "")
        {
            // Does nothing for a null or empty id. Otherwise it builds the return sheet, stamps
            // the duty time and uploads it. An upload exception is written to both logs and
            // rethrown with its stack; when no sheet comes back, the failure is only logged.
            if (!string.IsNullOrEmpty(OrderId))
            {
                string Status = "";
                RetailEntity RefundRetail = GetReturnRetailEntity(OrderId, out Status);//获前退订金的外卖信息
                // The Id check covers both a null result (status "3" or "4") and an entity that
                // GetReturnRetailEntity returned without filling in.
                if (RefundRetail != null && RefundRetail.Id != null)
                {
                    try
                    {
                        // SaveAndUploadRetail sets DutyTime from _SysSetting again on its own.
                        RefundRetail.DutyTime = _SysSetting.DutyTime;
                        SaveAndUploadRetail(RefundRetail);
                    }
                    catch (Exception ex)
                    {
                        Share.Log("微商城订单退订失败！订单号" + OrderId + "。" + ex.Message);
                        InterfaceLog.AddEventRec("微商城订单退订失败！外卖单号" + OrderId, ex.Message, true, "线下取消订单");
                        throw;
                    }
                }
                else
                {
                    Share.Log("微商城订单退订失败！没有找到外卖订单！没有找到外卖订单" + OrderId, true);
                    InterfaceLog.AddEventRec("微商城订单退订失败！没有找到外卖订单！没有找到外卖订单" + OrderId, OrderId, true, "线下取消订单");
                }

            }
        }
        //退附金取得正常订单面明细
        public static RetailEntity GetReturnRetailEntity(string OrderId, out string Status)
        {
            // Builds a negative "RT" mirror of the original sale for a refund. It copies every
            // line with negated quantity and amount and selected payment rows with negated
            // amounts. Status reports the first return row's status. The return row is marked with
            // UpdateStateByReturnId inside this method, before the caller uploads the sheet.
            RetailClient client = new RetailClient();
            Status = "";
            RetailEntity RefundRetail = client.GetRetailEntityById(OrderId);//原订单信息
            RetailEntity newRetail = new RetailEntity();
            if (RefundRetail != null && RefundRetail.Id != null)
            {
                // Only the first row of the returned table is used, for its status, its amounts
                // and its Id.
                DataTable dt = client.GetReturnMoneyById(RefundRetail.Id, User.posBranchId);//取出退订的單號
                if (dt.Rows.Count > 0)
                {
                    Status = dt.Rows[0]["Status"].ToString();
                    // Per the logged texts, status "3" means the order was already delivered and
                    // "4" means the deposit was already returned; both return null, and nothing is
                    // marked.
                    if (Status == "3")
                    {
                        Share.Log("订单" + RefundRetail.Id + "已送货，不能退订。", true);
                        InterfaceLog.AddEventRec("订单" + RefundRetail.Id + "已送货，不能退订。", "", true, "线下取消订单");
                        return null;
                    }
                    else if (Status == "4")
                    {
                        Share.Log("订单" + RefundRetail.Id + "已退订金，不能再退。", true);
                        InterfaceLog.AddEventRec("订单" + RefundRetail.Id + "已退订金，不能再退。", "", true, "线下取消订单");
                        return null;
                    }

                    DateTime dtnow = DateTime.Now;

                    if (BufferList.GetSysSettingById("Retail_Retail_IdRandom").Value == "1")
                    {
                        newRetail.Id = RetailPageServer.GetUniqueSerial();
                    }
                    // The new sheet number is also kept in KeepSheetId. Every detail row and
                    // payment row below uses it as its SheetId.
                    newRetail.Id = BravoVo.App_Code.SheetIdInfo.getNewSheetId();
                    BravoVo.App_Code.SheetIdInfo.KeepSheetId = newRetail.Id;
                    newRetail.O2oOrderno = RefundRetail.O2oOrderno;//微商城单号
                    newRetail.Type = "RT";//类型 JP微商城退款
                    newRetail.VoucherId = RefundRetail.Id;//原单号
                    newRetail.BranchId = User.posStorageId;//仓库
                    newRetail.SellWay = "F";//销售方式
                    // The total is the negated absolute sum of the two amounts: OrderAmt 30 and
                    // ReceivalAmt 20 give -50. The total is never positive.
                    newRetail.Amount = Math.Abs((BaseUtil.VarToFloat(dt.Rows[0]["OrderAmt"].ToString()) + BaseUtil.VarToFloat(dt.Rows[0]["ReceivalAmt"].ToString()))) * -1;//总金额
                    newRetail.VipId = RefundRetail.VipId;//会员
                    newRetail.BusinessDate = dtnow.ToString("yyyy-MM-dd");//营业日期
                    newRetail.OperId = User.userId;//退单时的操作员
                    newRetail.OperBranchId = User.oper.BranchId;//操作人分店编号
                    newRetail.OperDate = dtnow.ToString("yyyy-MM-dd HH:mm:ss");//时间
                    newRetail.Memo = "";//备注
                    // Derived from the incoming order id, so "S001" becomes "S001-return".
                    newRetail.UniquenessStr = OrderId + "-return";
                    newRetail.IntegralFlow = RefundRetail.IntegralFlow;
                    newRetail.PosId = User.posId;
                    newRetail.SheetSource = "1";//单据来源
                    List<RetailEntryEntity> retailEntryList = new List<RetailEntryEntity>();
                    List<RetailEntryEntity> entitys = RefundRetail.Details;
                    int irow = 1;
                    // Each original line is copied with prices kept and quantity and SubAmt
                    // negated, numbered from 1. For example, quantity 2 with SubAmt 19.8 becomes
                    // -2 and -19.8.
                    foreach (var item in entitys)
                    {
                        RetailEntryEntity newentry = new RetailEntryEntity();
                        newentry.SheetId = newRetail.Id;
                        newentry.Sequence = irow;
                        newentry.ItemId = item.ItemId;
                        newentry.Barcode = item.Barcode;
                        newentry.ActualQty = -item.ActualQty;
                        newentry.OriginalPrice = item.OriginalPrice;
                        newentry.ActualPrice = item.ActualPrice;
                        newentry.SubAmt = -item.SubAmt;
                        newentry.PromotionFlag = item.PromotionFlag;
                        newentry.PromotionSheet = item.PromotionSheet;
                        newentry.AllPromotionSheet = item.AllPromotionSheet;
                        newentry.InvoiceFlag = "0";
                        newentry.UnitFactor = item.UnitFactor;
                        newentry.PickUpType = "0";
                        newentry.TaxRate = item.TaxRate;
                        newentry.CommissionAmt = item.CommissionAmt;
                        newentry.PromotionFlag = item.PromotionFlag;
                        newentry.DeliveryBranchId = item.DeliveryBranchId;
                        newentry.Memo = "网单";
                        newentry.CommisionOper = item.CommisionOper;
                        irow++;
                        retailEntryList.Add(newentry);
                    }
                    newRetail.Details = retailEntryList;


                    //支付方式明细(和正常订单一样)
                    List<RetailPayEntity> retailPaylDetail = new List<RetailPayEntity>();
                    // One counter serves both payment loops, so numbering continues across them:
                    // two non-"S" rows followed by one "S" row are numbered 1, 2 and 3.
                    int sequence = 0;

                    {
                        // Payment rows whose PayWay is not "S" are copied only when OrderAmt is
                        // positive, and "S" rows only when ReceivalAmt is positive. A null
                        // RetailPayDetails gives no rows.
                        if (BaseUtil.VarToFloat(dt.Rows[0]["OrderAmt"].ToString()) > 0)
                        {
                            foreach (RetailPayEntity item in RefundRetail.RetailPayDetails == null ? new List<RetailPayEntity>() : RefundRetail.RetailPayDetails.Where(x => !"S".Equals(x.PayWay)).ToList())
                            {
                                sequence++;
                                RetailPayEntity retailPayEntity = new RetailPayEntity();
                                retailPayEntity.SheetId = newRetail.Id;
                                retailPayEntity.Sequence = sequence.ToString();
                                retailPayEntity.PayWay = item.PayWay;
                                retailPayEntity.CardId = item.CardId;
                                retailPayEntity.CoinId = "RMB";
                                retailPayEntity.SellWay = "F";
                                // Forces the amount negative whatever its sign: "25" and "-25"
                                // both become "-25".
                                retailPayEntity.PayAmt = (Math.Abs(BaseUtil.VarToFloat(item.PayAmt)) * -1).ToString();
                                retailPayEntity.ExchangeRate = 1.ToString();
                                retailPayEntity.PayDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                retailPaylDetail.Add(retailPayEntity);
                            }

                        }
                        if (BaseUtil.VarToFloat(dt.Rows[0]["ReceivalAmt"].ToString()) > 0)
                        {

                            foreach (RetailPayEntity item in RefundRetail.RetailPayDetails == null ? new List<RetailPayEntity>() : RefundRetail.RetailPayDetails.Where(x => "S".Equals(x.PayWay)).ToList())
                            {
                                sequence++;
                                RetailPayEntity retailPayEntity = new RetailPayEntity();
                                retailPayEntity.SheetId = newRetail.Id;
                                retailPayEntity.Sequence = sequence.ToString();
                                retailPayEntity.PayWay = item.PayWay;
                                // The card id is blanked for "S" rows, while non-"S" rows keep the
                                // original card id.
                                retailPayEntity.CardId = "";
                                retailPayEntity.CoinId = "RMB";
                                retailPayEntity.SellWay = "F";
                                retailPayEntity.PayAmt = (Math.Abs(BaseUtil.VarToFloat(item.PayAmt)) * -1).ToString();
                                retailPayEntity.ExchangeRate = 1.ToString();
                                retailPayEntity.PayDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                                retailPaylDetail.Add(retailPayEntity);
                            }
                        }
                    }
                    newRetail.RetailPayDetails = retailPaylDetail;

                    // Marks the return row by its Id column, using the same client that loaded it.
                    UpdateStateByReturnIdRequest uir = new UpdateStateByReturnIdRequest();
                    uir.returnAmtIdNum = dt.Rows[0]["Id"].ToString();
                    client.UpdateStateByReturnId(uir);
                }
            }
            // When the original is not found or has no return rows, this is the fresh entity with
            // no fields set; ReturnAmt's Id check handles that case.
            return newRetail;
        }
        //统一保存及上传网单方案
        public static void SaveAndUploadRetail(RetailEntity retail)
        {
            CipherHelper.ServiceEncrypt(retail.Id + ",", "ENCRYPTION_KEY_PLACEHOLDER");
            // Overwrites whatever DutyTime the caller set. The sheet is sent as a one-element list
            // with IsYS false.
            retail.DutyTime = _SysSetting.DutyTime;
            List<CybeLix.RetailEntity> retailList = new List<CybeLix.RetailEntity>();
            retailList.Add(retail);
            RetailClient servicePay = new RetailClient();
            InsertRetailEntityRequest irreq = new InsertRetailEntityRequest();
            irreq.list = retailList;
            irreq.IsYS = false;
            servicePay.InsertRetailEntity(irreq);
        }
        //支付宝返回商品信息
        private string goodsToJson(List<OnLineDeliveryNoteEntry> reList)
        {
            // One entry per delivery line, with price and quantity as two-decimal strings: a
            // quantity of 1.5 becomes "1.50". An empty list serializes to "[]".
            List<GoodsDetail> goodsDetail = new List<GoodsDetail>();
            foreach (var item in reList)
            {
                GoodsDetail goods = new GoodsDetail();
                goods.goods_id = item.ItemId;
                goods.goods_name = item.ItemName;
                goods.price = item.ActualPrice.ToString("f2");
                goods.quantity = item.ActualQty.ToString("f2");

                goodsDetail.Add(goods);
            }
            return Newtonsoft.Json.JsonConvert.SerializeObject(goodsDetail);
        }

        //取消送货
        private void CancelDeliverBtn_Click(object sender, EventArgs e)
        {
            // Cancel needs only a selected note, not an operator; with no note selected it returns
            // silently.
            OnLineDeliveryNote oneDeliveryNote = (OnLineDeliveryNote)OrderListBox.SelectedItem;
            if (oneDeliveryNote != null)
            {
                if (MainMenuForm.isInternet)
                {
                    // Same PayFlag rule as start: "1" only when ReceivalAmt is exactly 0.
                    string IsDebit = "0";//送货并转入欠款(1是 0不是)
                    if (oneDeliveryNote.ReceivalAmt == 0)
                    {
                        IsDebit = "1";
                    }
                    else IsDebit = "0";

                    RetailEntity retail = new RetailEntity();
                    retail.Id = oneDeliveryNote.VoucherId; //单号
                    retail.VoucherId = oneDeliveryNote.O2oOrderno;//外部单号
                    retail.DeliveryNoteList = new List<DeliveryNoteEntity>();

                    DeliveryNoteEntity deliveryNote = new DeliveryNoteEntity();
                    deliveryNote.Id = oneDeliveryNote.Id;//送货单号
                    // The operator is cleared, and the start time and cashier fields are reused to
                    // record when and by whom delivery was cancelled.
                    deliveryNote.DeliveryOper = "";//送货人
                    deliveryNote.Status = "2";//取消送货
                    deliveryNote.SheetAmt = oneDeliveryNote.SheetAmt;//收款金额
                    deliveryNote.OperDate1 = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");//开送时间
                    deliveryNote.OperId1 = User.userId;//开送收银员
                    retail.DeliveryNoteList.Add(deliveryNote);
                    //-送货更新送货单状态
                    UpdateOnDeliveryStatusRequest ireq = new UpdateOnDeliveryStatusRequest();
                    ireq.Retail = retail;
                    ireq.PayFlag = IsDebit;
                    ireq.IsSendMsg = false;
                    ireq.SendMsg = "";
                    string resutl = new RetailClient().UpdateOnDeliveryStatus(ireq);//成功："1";失败：错误信息
                    if (resutl == "1")
                    {
                        // Marked locally, then reloaded by ReFresh, as in start.
                        oneDeliveryNote.StatusName = "取消送货";
                        StatusPic.Image = Resources.deliveryCancle;
                        ReFresh(OrderListBox.SelectedIndex);
                        //如果有支付宝二维码需要撤销
                        List<ZFBRetailEntry> _ZFBentry = new RetailBLL().GetZFBRetailEntry(oneDeliveryNote.Id, "1").Where(t => t.PayCompletedType == "2").ToList();
                        // Only entries of this note with PayCompletedType "2" count. The first
                        // one's trade number is reversed, and on success the entry is updated to
                        // "3"; any other reply is shown to the user.
                        if (_ZFBentry.Count > 0)
                        {
                            string CustId = BufferList.GetSysSettingById("ZFBCustID").Value;
                            // The online trade number is passed empty, so the reversal relies on
                            // the offline trade number stored at precreate.
                            string reverseMsg = ZFBReverse(CustId, User.posBranchId, "", User.userId, _ZFBentry.First().TradeNo);
                            if (reverseMsg == "撤销成功")
                            {
                                new RetailBLL().UpdateZFBRetailEntry(oneDeliveryNote.Id, "3", "1");
                            }
                            else
                            {
                                MessageHelper.ShowInfo(reverseMsg);
                            }
                        }
                    }
                    else
                    {
                        MessageHelper.ShowInfo(resutl);
                    }
                }
                else
                {
                    MessageHelper.ShowInfo("当前为断网状态，无法取消送货。");

                }
            }

        }
        //支付宝撤销
        private string ZFBReverse(string CustId, string BranchNo, string OnlineTradeNo, string Cashier, string offLineTradeNo)
        {
            // Returns the exact success text only when both Code and ResultCode are "0000".
            // CancelDeliverBtn_Click compares against that literal, so changing it here breaks the
            // caller.
            JalnoVo.ZFBInterFaceReturnInfo.returnCancel _returnCancel = new JalnoVo.ZFBInterFaceReturnInfo.returnCancel();
            _returnCancel = ZFBPayBLL.Cancel(CustId, BranchNo, OnlineTradeNo, offLineTradeNo, Cashier);
            if (_returnCancel.Code == "0000")
            {
                if (_returnCancel.ResultCode == "0000")
                {
                    return "撤销成功";
                }
                else
                {
                    return "撤销失败:" + _returnCancel.Message;
                }
            }
            else
            {
                return _returnCancel.Message;
            }

        }

        //完成送货
        private void CompleteDeliverBtn_Click(object sender, EventArgs e)
        {
            // Every exception in the completion flow, including those from the remote calls, ends
            // in the error box below.
            try
            {

                OnLineDeliveryNote oneDeliveryNote = (OnLineDeliveryNote)OrderListBox.SelectedItem;
                Assistant DeliveryOperId = (Assistant)this.comDeliveryOper.SelectedItem;
                // The operator is checked first; a missing note then ends the method silently.
                if (DeliveryOperId == null)
                {
                    MessageHelper.ShowInfo("请选择送货人。");
                    return;
                }
                if (oneDeliveryNote != null)
                {
                    if (MainMenuForm.isInternet)
                    {

                        //如果有欠款，显示支付列表 --完成送货
                        List<RetailPay> retailPayList = new List<RetailPay>();
                        // When money is still owed, a payment dialog collects it. Cancelling the
                        // dialog returns before any remote call. The total is shown with two
                        // decimals, so 12.3 appears as "12.30".
                        if (oneDeliveryNote.ReceivalAmt > 0)
                        {
                            PayMentForm payment = new PayMentForm();
                            payment.theSellway = eSellway.Vip_Retail;
                            payment.theMainId = oneDeliveryNote.Id;
                            payment._isWxOnLine = true;
                            payment.TotalMoney = Math.Round(BaseUtil.VarToFloat(oneDeliveryNote.ReceivalAmt), 2).ToString("f2");//支付方式对话框上显示的总金额（待收金额格式化为两位小数）
                            //支付方式列表
                            if (payment.ShowDialog() == DialogResult.OK)
                            {
                                retailPayList = payment.RetailPayList;
                            }
                            else return;//取消支付
                        }


                        // The connection is checked again after the modal dialog, so a connection
                        // lost while paying stops here.
                        if (MainMenuForm.isInternet)
                        {
                            //-送货
                            RetailEntity retail = new RetailEntity();
                            retail.Id = oneDeliveryNote.VoucherId; //单号
                            retail.VoucherId = oneDeliveryNote.O2oOrderno;//外部单号
                            retail.DeliveryNoteList = new List<DeliveryNoteEntity>();
                            retail.VipId = oneDeliveryNote.VipId;
                            // The amount is the sum of the line SubAmt values, not OrderAmt: lines
                            // of 10 and 15.5 give 25.5. The same value is passed to the background
                            // worker.
                            retail.Amount = oneDeliveryNote.OnLDeliveryNoteList.Sum(x => x.SubAmt);
                            retail.OperDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                            retail.OperId = User.oper.Id;
                            retail.BranchId = User.posBranchId;
                            retail.DutyTime = User.oper.DutyTime;
                            DeliveryNoteEntity deliveryNote = new DeliveryNoteEntity();
                            deliveryNote.Id = oneDeliveryNote.Id;//送货单号
                            deliveryNote.DeliveryOper = DeliveryOperId.Id;//送货人
                            deliveryNote.Status = "3";//完成送货
                            // Completion sends ReceivalAmt, while start sends SheetAmt.
                            deliveryNote.SheetAmt = oneDeliveryNote.ReceivalAmt;//已收金额（要收金额=订单收取金额-已收金额）
                            deliveryNote.OperDate2 = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");//送完成时间
                            deliveryNote.OperId2 = User.userId;////完成送货收银员
                            retail.DeliveryNoteList.Add(deliveryNote);
                            // Payment rows from the dialog are converted to entities whose SheetId
                            // is the note's voucher id. Without a dialog, RetailPayDetails stays
                            // unset.
                            if (retailPayList.Count > 0)
                            {
                                retail.RetailPayDetails = new List<RetailPayEntity>();
                                foreach (var item in retailPayList)
                                {
                                    RetailPayEntity retailPay = new RetailPayEntity();
                                    retailPay.CardId = item.CardId;
                                    retailPay.CoinId = item.CoinId;
                                    retailPay.ExchangeRate = item.ExchangeRate.ToString();
                                    retailPay.FlowId = item.FlowId.ToString();
                                    retailPay.PayAmt = item.PayAmt.ToString();
                                    retailPay.PayWay = item.PayWay;
                                    retailPay.SellWay = item.SellWay;
                                    retailPay.Sequence = item.Sequence.ToString();
                                    retailPay.SheetId = oneDeliveryNote.VoucherId;
                                    retail.RetailPayDetails.Add(retailPay);
                                }
                            }
                            #region 模版消息
                            // The message stays empty unless the note has a VIP and there are
                            // payment rows, from the dialog or else from the note's online pay
                            // list. Build errors are only logged and never block completion.
                            string Msgcontent = string.Empty;
                            try
                            {
                                if (!string.IsNullOrEmpty(oneDeliveryNote.VipId))
                                {
                                    if (retailPayList != null && retailPayList.Count > 0)
                                    {
                                        //模版消息
                                        SendVipMessage sendmsg = new SendVipMessage();
                                        sendmsg.branchname = User.posBranchName;
                                        sendmsg.orderid = oneDeliveryNote.VoucherId;
                                        sendmsg.operid = User.oper.Id;
                                        sendmsg.opertime = DateTime.Now.ToString("yyyyMMdd");
                                        sendmsg.item = new List<SendVipMessageItem>();
                                        // Each quantity is rounded to three decimals by formatting
                                        // and parsing it back: 1.23456 becomes 1.235.
                                        foreach (var item in oneDeliveryNote.OnLDeliveryNoteList)
                                        {
                                            sendmsg.item.Add(new SendVipMessageItem()
                                            {
                                                itemno = item.ItemId,
                                                itemname = item.ItemName,
                                                qty = BaseUtil.VarToFloat(item.ActualQty.ToString("f3")),
                                                price = item.ActualPrice,
                                                amout = item.SubAmt
                                            });
                                        }
                                        // The sale amount is rebuilt from the lines. A line with
                                        // original price 10, actual price 8, quantity 2 and SubAmt
                                        // 16 gives sumdis 4, saleamount 20, discountamt 4 and
                                        // realamt 16.
                                        double sumreal = oneDeliveryNote.OnLDeliveryNoteList.Sum(x => x.SubAmt);
                                        double sumdis = oneDeliveryNote.OnLDeliveryNoteList.Sum(x => (x.OriginalPrice - x.ActualPrice) * x.ActualQty);
                                        sendmsg.saleamount = sumreal + sumdis;
                                        sendmsg.discountamt = Math.Abs(sumdis);
                                        sendmsg.realamt = sumreal;
                                        sendmsg.pay = new List<SendVipMessagePay>();
                                        foreach (var item in retailPayList)
                                        {
                                            sendmsg.pay.Add(new SendVipMessagePay()
                                            {
                                                payway = item.PayWay,
                                                payName = item.PayWayName,
                                                payamout = item.PayAmt
                                            });
                                        }
                                        Msgcontent = JsonConvert.SerializeObject(sendmsg);

                                    }
                                    else
                                    {
                                        // With no dialog payments, the pay rows come from the
                                        // note's own online pay list; if that list is empty too,
                                        // no message is built.
                                        if (oneDeliveryNote.OnLinePayList != null && oneDeliveryNote.OnLinePayList.Count > 0)
                                        {
                                            //模版消息
                                            SendVipMessage sendmsg = new SendVipMessage();
                                            sendmsg.branchname = User.posBranchName;
                                            sendmsg.orderid = oneDeliveryNote.VoucherId;
                                            sendmsg.operid = User.oper.Id;
                                            sendmsg.opertime = DateTime.Now.ToString("yyyyMMdd");
                                            sendmsg.item = new List<SendVipMessageItem>();
                                            foreach (var item in oneDeliveryNote.OnLDeliveryNoteList)
                                            {
                                                sendmsg.item.Add(new SendVipMessageItem()
                                                {
                                                    itemno = item.ItemId,
                                                    itemname = item.ItemName,
                                                    qty = BaseUtil.VarToFloat(item.ActualQty.ToString("f3")),
                                                    price = item.ActualPrice,
                                                    amout = item.SubAmt
                                                });
                                            }
                                            double sumreal = oneDeliveryNote.OnLDeliveryNoteList.Sum(x => x.SubAmt);
                                            double sumdis = oneDeliveryNote.OnLDeliveryNoteList.Sum(x => (x.OriginalPrice - x.ActualPrice) * x.ActualQty);
                                            sendmsg.saleamount = sumreal + sumdis;
                                            sendmsg.discountamt = Math.Abs(sumdis);
                                            sendmsg.realamt = sumreal;
                                            sendmsg.pay = new List<SendVipMessagePay>();
                                            foreach (var item in oneDeliveryNote.OnLinePayList)
                                            {
                                                sendmsg.pay.Add(new SendVipMessagePay()
                                                {
                                                    payway = item.PayWay,
                                                    payName = item.PayWayName,
                                                    payamout = item.PayAmt
                                                });
                                            }
                                            Msgcontent = JsonConvert.SerializeObject(sendmsg);
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                Share.Log("送货完成生成消息模版错误：" + ex.Message);
                            }
                            #endregion
                            //发货中微商城
                            if (oneDeliveryNote.O2oOrderno.Trim().Length >= 18)
                            {
                                // The mall status is set to "9" before the local update. A failure
                                // returns here, so the server's delivery status is not changed,
                                // although a dialog payment may already have been collected.
                                WXInterfaceReturnInfo retInfo = new WXInterfaceReturnInfo();
                                retInfo = WXPayBLL.UpdateOrderStatus(oneDeliveryNote.O2oOrderno, "9", "");
                                if (retInfo.resultBool == false)
                                {
                                    string msg = "操作失败:请确认通讯助手已开启或网络畅通";
                                    if (!string.IsNullOrEmpty(retInfo.Message))
                                    {
                                        msg = retInfo.Message;
                                    }
                                    MessageHelper.ShowInfo(msg);
                                    return;
                                }
                            }


                            UpdateOnDeliveryStatusRequest ireq = new UpdateOnDeliveryStatusRequest();
                            ireq.Retail = retail;
                            // Always "1" at completion, whatever amount is still owed.
                            ireq.PayFlag = "1";//有欠款-都当成已付欠款处理
                            ireq.IsSendMsg = true;
                            ireq.SendMsg = Msgcontent;
                            string resutl = new RetailClient().UpdateOnDeliveryStatus(ireq);//成功："1";失败：错误信息
                            // After success, the Alipay entries of the note are set to "1",
                            // whether any exist or not. For mall orders the worker then receives
                            // O2oOrderno;9;VipId;amount;Other3;VipClsId. DoWork reads Other3 at
                            // index 4 as its order number and VipClsId at index 5 as its open id.
                            if (resutl == "1")
                            {
                                //如果有支付宝二维码需要更改为支付成功
                                new RetailBLL().UpdateZFBRetailEntry(oneDeliveryNote.Id, "1", "1");
                                if (oneDeliveryNote.O2oOrderno.Trim().Length >= 18)
                                {
                                    backgroundWorker1.RunWorkerAsync(oneDeliveryNote.O2oOrderno+";"+"9"+";"+retail.VipId+";"+retail.Amount.ToString("0.00")+";"+oneDeliveryNote.Other3+";"+oneDeliveryNote.VipClsId);
                                }
                            }

                            // On success the note is disabled, moved to the delivered picture,
                            // removed from the master list, and the filter, grid and selection are
                            // cleared.
                            if (resutl == "1")
                            {
                                oneDeliveryNote.StatusName = "已送货";                               
                                buttonEnable(oneDeliveryNote.StatusName);
                                StatusPic.Image = Resources.delivered;
                                MessageHelper.ShowInfo("送货完成。");

                                //已删除的送货单移出列表
                                DeliveryNList.Remove(oneDeliveryNote);
                                txtFilter.Text = "";
                                // FindAll with an always-true predicate gives a new list object,
                                // so the list box rebinds to the current contents without the
                                // removed note.
                                OrderListBox.DataSource = DeliveryNList.FindAll(p => true);

                                this.dgvInfo.DataSource = null;
                                this.OrderListBox.SelectedItems.Clear();
                            }
                            else
                            {
                                MessageHelper.ShowInfo(resutl);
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
                MessageHelper.ShowError(ex.Message);
            }



        }
        //重打印
        private void PrintAgainBtn_Click(object sender, EventArgs e)
        {
            // Reprint works offline too; only the payment-detail fetch needs a connection.
            OnLineDeliveryNote oneDeliveryNote = (OnLineDeliveryNote)OrderListBox.SelectedItem;
            if (oneDeliveryNote == null)
            {
                return;
            }
            // Uses the trade number of the first matching Alipay entry, or an empty string when
            // there is none. It goes in the same argument that start fills with the QR code.
            List<ZFBRetailEntry> _ZFBentry = new RetailBLL().GetZFBRetailEntry(oneDeliveryNote.Id, "1").Where(t => t.PayCompletedType == "2").ToList();
            string oldout_trade_no = "";
            if (_ZFBentry.Count > 0)
            {
                oldout_trade_no = _ZFBentry.First().TradeNo;
            }
            DataTable retailPayEntityList = GetOldRetailPayEntityList(oneDeliveryNote);
            // The express number is taken again from the text box, so edits made since start
            // appear on the reprint.
            oneDeliveryNote.ExpressSheetId = this.txtExpressSheetId.Text.Trim();
            new PosPrint().RetailDeliveryEntryToXml(oneDeliveryNote, oldout_trade_no, true, retailPayEntityList);
            FactoryPrint.GetPrintObj("").ExecPrint(true, false);


        }

        //获取支付方式明细
        private DataTable GetOldRetailPayEntityList(OnLineDeliveryNote oneDeliveryNote)
        {
            // Returns an empty table offline, when OrderAmt is not positive, or when the fetch
            // throws; a thrown error is only logged.
            DataTable retailPayEntityList = new DataTable();
            try
            {

                if (MainMenuForm.isInternet)
                {
                    if (oneDeliveryNote.OrderAmt > 0)
                    {
                        //金额大于0 获取小票明细
                        PaymentClient orderToDeliveryNote = new PaymentClient();
                        retailPayEntityList = orderToDeliveryNote.GetRetailPayEntity(oneDeliveryNote.VoucherId);

                    }
                }

            }
            catch (Exception ex)
            {
                Share.Log(ex.Message);
            }
            return retailPayEntityList;
        }


        //设置按钮是否可用
        private void buttonEnable(string StatusName)
        {
            // Keyed on the StatusName text. An unknown name leaves every button as it was. "未送货"
            // does not touch the chargeback button, while the other three states hide it.
            switch (StatusName)
            {
                case "未送货":
                    this.StartDeliverBtn.Enabled = true;
                    this.CancelDeliverBtn.Enabled = false;
                    this.CompleteDeliverBtn.Enabled = false;
                    this.PrintAgainBtn.Enabled = false;
                    this.txtExpressSheetId.ReadOnly = false;
                    break;
                case "送货中":
                    this.StartDeliverBtn.Enabled = false;
                    this.CancelDeliverBtn.Enabled = true;
                    this.CompleteDeliverBtn.Enabled = true;
                    this.PrintAgainBtn.Enabled = true;
                    this.btnChargeback.Visible = false;
                    this.txtExpressSheetId.ReadOnly = true;
                    break;
                case "取消送货":
                    this.StartDeliverBtn.Enabled = true;
                    this.CancelDeliverBtn.Enabled = false;
                    this.CompleteDeliverBtn.Enabled = false;
                    this.PrintAgainBtn.Enabled = false;
                    this.btnChargeback.Visible = false;
                    this.txtExpressSheetId.ReadOnly = false;
                    break;
                case "已送货":
                    this.StartDeliverBtn.Enabled = false;
                    this.CancelDeliverBtn.Enabled = false;
                    this.CompleteDeliverBtn.Enabled = false;
                    this.PrintAgainBtn.Enabled = false;
                    this.btnChargeback.Visible = false;
                    this.txtExpressSheetId.ReadOnly = true;
                    break;
            }

        }

        /// <summary>
        /// Also reached through the Escape key in keyOnOrder.
        /// </summary>
        private void enterEsc_Click(object sender, EventArgs e)
        {
            if (CurrentParent != null)
            {
                CurrentParent.Close();
            }
        }
        //ListBox画Item
        private void OrderListBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            // The index is -1 when the list is empty, so nothing is drawn. The order number is
            // drawn on the left and a coloured status on the right, keyed on the Status code
            // rather than StatusName; codes other than "1" and "2" show as waiting.
            int index = e.Index;
            if (index < 0) return;
            Graphics g = e.Graphics;
            Rectangle r = e.Bounds;


            String Vipno = "";

            Vipno = ((OnLineDeliveryNote)OrderListBox.Items[index]).O2oOrderno;

            // The selection colour (219, 238, 255) is the same as the grid's row selection colour.
            if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                g.FillRectangle(new SolidBrush(Color.FromArgb(255, 219, 238, 255)), r);
            else
                g.FillRectangle(new SolidBrush(Color.White), r);

            TextRenderer.DrawText(g, Vipno.ToString(), e.Font, r, Color.Black, TextFormatFlags.VerticalCenter);

            String status = ((OnLineDeliveryNote)OrderListBox.Items[index]).Status;
            string statusText = "";
            Color cr;
            switch (status)
            {
                case "1":
                    statusText = "送货中 ";
                    cr = Color.Green;
                    break;
                case "2":
                    statusText = "取消送货 ";
                    cr = Color.Blue;
                    break;
                default:
                    statusText = "待送货 ";
                    cr = Color.Red;
                    break;
            }
            TextRenderer.DrawText(g, statusText, e.Font, r, cr, TextFormatFlags.Right | TextFormatFlags.VerticalCenter);


        }

        private void OrderListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Fills the detail area from the note: lblOwe shows ReceivalAmt, lblInmoney shows
            // OrderAmt, lblCreateDate shows SendDate and lblOper shows Consignee.
            OnLineDeliveryNote onLData = ((OnLineDeliveryNote)OrderListBox.SelectedItem);
            if (onLData != null)
            {
                lblCreateDate.Text = onLData.SendDate;
                lblOwe.Text = onLData.ReceivalAmt.ToString();
                lblInmoney.Text = onLData.OrderAmt.ToString();
                lblContactTel.Text = onLData.ConMobile;
                lblOper.Text = onLData.Consignee;
                // The chargeback button is shown for any non-empty order number that does not
                // contain "DA": "DA123" hides it.
                if (onLData.O2oOrderno.Length > 0 && !onLData.O2oOrderno.Contains("DA"))
                    btnChargeback.Visible = true;
                else
                    btnChargeback.Visible = false;

                if (onLData.Status == "1")
                {
                    StatusPic.Image = Resources.deliverying;
                }
                else if (onLData.Status == "2")
                {
                    StatusPic.Image = Resources.deliveryCancle;
                }
                else
                {
                    StatusPic.Image = Resources.delivery;
                }


                this.txtAddr.Text = onLData.ConAddr;
                this.txtMemo.Text = onLData.Memo;
                txtExpressSheetId.Text = onLData.ExpressSheetId;
                // Turning off AutoGenerateColumns keeps only the designer's columns, each filled
                // through its DataPropertyName.
                this.dgvInfo.AutoGenerateColumns = false;
                this.dgvInfo.DataSource = onLData.OnLDeliveryNoteList;

                // Runs after the chargeback visibility above, so for the three states that hide
                // the button, buttonEnable has the final say.
                buttonEnable(onLData.StatusName);
            }
        }
        /// <summary>
        /// Reloads both branch lists from the server and rebinds them, so local changes such as a
        /// StatusName set just before are replaced by server data.
        /// </summary>
        public void ReFresh(int index)
        {
            OnlineClient onClient = new OnlineClient();
            DeliveryNList = onClient.GetOnlineDeliveryLst(User.posBranchId);
            if (User.posStorageId != User.posBranchId)
            {
                DeliveryNList.AddRange(onClient.GetOnlineDeliveryLst(User.posStorageId));
            }
            OrderListBox.DataSource = DeliveryNList;
            // The old index is restored only if it still exists: index 3 with 3 items is not
            // restored.
            if (OrderListBox.Items.Count > index)
            {
                OrderListBox.SelectedIndex = index;
            }

        }
        //按键相应
        public bool keyOnOrder(Keys k)
        {

            // Returns true when the key was handled. The handlers are called directly, so the
            // Enabled flags set by buttonEnable are not consulted, and each handler does its own
            // checks. R counts as handled only while the chargeback button is visible.
            switch (k)
            {
                case Keys.Down:
                    ListRowChange(1);
                    break;
                case Keys.Up:
                    ListRowChange(-1);
                    break;
                case Keys.Escape:
                    enterEsc_Click(null, null);
                    break;
                case Keys.Enter:
                    btn_search_Click(null, null);
                    break;
                case Keys.Q:
                    StartDeliverBtn_Click(null, null);
                    break;
                case Keys.W:
                    CancelDeliverBtn_Click(null, null);
                    break;
                case Keys.E:
                    CompleteDeliverBtn_Click(null, null);
                    break;
                case Keys.P:
                    PrintAgainBtn_Click(null, null);
                    break;
                case Keys.R:
                    if (btnChargeback.Visible == false)
                        return false;
                    btnChargeback_Click(null, null);
                    break;
                default:
                    return false;
            }

            return true;
        }
        public void ListRowChange(int i)
        {
            // Moves the selection only within range. From index -1 (nothing selected), Down
            // selects row 0, while Up would reach -2 and is ignored.
            if (OrderListBox.SelectedIndex + i >= 0 && OrderListBox.SelectedIndex + i < OrderListBox.Items.Count)
            {
                OrderListBox.SelectedIndex = OrderListBox.SelectedIndex + i;
            }
        }

        private void btn_search_Click(object sender, EventArgs e)
        {
            // Only an empty untrimmed filter lists everything. A filter of spaces trims to "",
            // which every order number contains, so it also lists every note.
            if (string.IsNullOrEmpty(txtFilter.Text))
            {
                OrderListBox.DataSource = DeliveryNList.FindAll(p => true);
                return;
            }
            // A note matches if the trimmed filter equals its contact mobile, VIP mobile or VIP
            // id, or is contained in its order number. The first three need an exact match; the
            // order number allows partial input such as "1234".
            OrderListBox.DataSource = DeliveryNList.FindAll(
                p => ((BaseUtil.VarToStr(p.ConMobile).Trim() == BaseUtil.VarToStr(txtFilter.Text.Trim())) || 
                (BaseUtil.VarToStr(p.VipMobile).Trim() == BaseUtil.VarToStr(txtFilter.Text.Trim())) 
                || (BaseUtil.VarToStr(p.VipId).Trim() == BaseUtil.VarToStr(txtFilter.Text.Trim()))
                || (BaseUtil.VarToStr(p.O2oOrderno).Trim().Contains(BaseUtil.VarToStr(txtFilter.Text.Trim())))));
        }

        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            // The argument is the semicolon string built in CompleteDeliverBtn_Click, and index 1
            // is the mall status.
            string[] paraList = e.Argument.ToString().Split(';');
            string _Other1 = BaseUtil.VarToStr(paraList[1]).Trim();//微商城状态

            string Vipid = string.Empty;
            string Saleamt = string.Empty;
            string O2oOrderNo = string.Empty;
            string H5Openid = string.Empty;
            string BranchId = string.Empty;

            // The gift call needs at least six parts, status "9", the deposit setting on, and a
            // non-empty VIP id, order number and open id; the amount is parsed from index 3.
            if (paraList.Length > 5)
            {
                if ("9".Equals(_Other1) && Vip_OnlineDepositEnable)
                {
                    Vipid = paraList[2];
                    Saleamt = paraList[3];
                    O2oOrderNo = paraList[4];
                    H5Openid = paraList[5];
                    if (!string.IsNullOrEmpty(Vipid) && !string.IsNullOrEmpty(O2oOrderNo) && !string.IsNullOrEmpty(H5Openid))
                    {
                        double SaleAmt = BaseUtil.VarToFloat(Saleamt);
                        WXPayBLL.SetWxOnlineCostGiftInfo(O2oOrderNo, User.posBranchId, H5Openid, SaleAmt);
                    }
                }
            }
        }

        private void fullBoardNum1_eleClearClick(object sender, EventArgs e)
        {
            // Clears whichever of the two text boxes has focus; if neither does, it clears
            // nothing.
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
            // The keyboard's enter key hides the keyboard and then runs the same search as the
            // search button.
            fullBoardNum1.Visible = false;
            btn_search_Click(null, null);
        }

        private void fullBoardNum1_eleEnClick(object sender, EventArgs e)
        {
            // Switching the keyboard layout re-anchors it 40 pixels below the filter box.
            fullBoardNum1.Location = new Point(txtFilter.Location.X, txtFilter.Location.Y + 40);
        }

        private void fullBoardNum1_eleNumClick(object sender, EventArgs e)
        {
            fullBoardNum1.Location = new Point(txtFilter.Location.X, txtFilter.Location.Y + 40);
        }

        private void txtFilter_Enter(object sender, EventArgs e)
        {
            fullBoardNum1.Visible = true;
            fullBoardNum1.Location = new Point(txtFilter.Location.X, txtFilter.Location.Y + 40);
            txtFilter.ForeColor = Color.Black;
        }

        private void txtFilter_Leave(object sender, EventArgs e)
        {
            // An empty filter turns gray when it loses focus; entering it again turns the text
            // black.
            if (txtFilter.Text == "")
            {
                txtFilter.ForeColor = Color.Gray;
            }
            fullBoardNum1.Visible = false;
        }

        private void btnChargeback_Click(object sender, EventArgs e)
        {
            // A chargeback needs a selected note whose Status is not "3", an online connection and
            // a confirmation with Yes.
            OnLineDeliveryNote oneDeliveryNote = (OnLineDeliveryNote)OrderListBox.SelectedItem;
            if (oneDeliveryNote == null)
            {
                MessageHelper.ShowInfo("请选择订单。");
                return;
            }
            if (oneDeliveryNote.Status == "3")
            {
                MessageHelper.ShowInfo("取消送货状态不允许退单。");
                return;
            }
            if (MainMenuForm.isInternet)
            {
                if (MessageHelper.ShowOKReturn("确定要退单吗？") == DialogResult.Yes)
                {
                    try
                    {
                        // ToOrder catches and shows its own exceptions, so this catch sees none
                        // from it.
                        ToOrder("3");
                    }
                    catch (Exception exc)
                    {
                        MessageHelper.ShowInfo("微商城退单失败。" + exc.Message);
                        Share.Log("微商城退单--单号" + oneDeliveryNote.O2oOrderno + "微商城退单失败，金额:" + oneDeliveryNote.ReceivalAmt.ToString());
                        return;
                    }

                }
                // Logged whenever the online branch finishes without an exception, whether or not
                // the user confirmed.
                Share.Log("微商城退单--微商城退单", true);

            }
            else
            {
                MessageHelper.ShowInfo("当前为断网状态，无法退单。");
            }
        }
        /// <summary>
        /// The mall status is updated with Flag first. Only on mall success does the return sheet
        /// get built and uploaded by ReturnAmt, and then the local online status is set. An
        /// exception from ReturnAmt skips that status update after the mall has already changed,
        /// and the error is shown here.
        /// </summary>
        public  void ToOrder(string Flag)
        {
            try
            {


                OnLineDeliveryNote oneDeliveryNote = (OnLineDeliveryNote)OrderListBox.SelectedItem;

                if (oneDeliveryNote != null)
                {
                    if (MainMenuForm.isInternet)
                    {
                        WXInterfaceReturnInfo retInfo = new WXInterfaceReturnInfo();
                        retInfo = WXPayBLL.UpdateOrderStatus(oneDeliveryNote.O2oOrderno, Flag, "");
                        if (retInfo.resultBool == true)
                        {

                            ReturnAmt(oneDeliveryNote.VoucherId);
                            UpdateOnlineStatusRequest orequest = new UpdateOnlineStatusRequest();
                            // This request identifies the order by its mall order number, not by
                            // the voucher id used for ReturnAmt.
                            orequest.Ids = oneDeliveryNote.O2oOrderno; //查询需要变更为网单传入单号 旧的传主键
                            orequest.Flag = Flag;//取消成功
                            orequest.DutyTime = _SysSetting.DutyTime;
                            orequest.PosId = User.posId;
                            orequest.BranchMo = User.posStorageId;
                            orequest.OperId = User.userId;
                            bool b = new OnlineClient().UpdateOnlineStatus(orequest);
                            // Only when the status update succeeds is the note removed from the
                            // list and every detail field cleared.
                            if (b)
                            {
                                //已操作的单移出列表
                                DeliveryNList.Remove(oneDeliveryNote);
                                OrderListBox.DataSource = DeliveryNList.FindAll(p => true);

                                this.comDeliveryOper.Text = "";
                                this.lblCreateDate.Text = "";
                                this.lblOwe.Text = "";
                                this.lblInmoney.Text = "";
                                this.lblContactTel.Text = "";
                                this.lblOper.Text = "";
                                this.txtAddr.Text = "";
                                this.txtMemo.Text = "";
                                this.txtExpressSheetId.Text = "";
                                this.dgvInfo.DataSource = null;

                            }
                        }
                        else
                        {
                            string msg = retInfo.Message;

                            MessageHelper.ShowInfo(msg);
                        }



                    }
                    else
                    {
                        MessageHelper.ShowInfo("当前为断网状态，无法处理。");
                    }

                }
            }

            catch (Exception ex)
            {
                MessageHelper.ShowError(ex.Message);
            }
        }
    }
}
