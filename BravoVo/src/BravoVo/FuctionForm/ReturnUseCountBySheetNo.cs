/*
 * Lets a cashier look up a sale by receipt number, enter how many uses of each counted item to
 * give back, and post that as a return sheet. On load, the receipt prefix label and a default
 * receipt suffix are filled in. SearchSheet is reached from F1, the keypad End key or the receipt
 * picker. It joins the prefix and the text box into a full receipt id and binds the shop service's
 * DataTable to dgCon. That DataTable is the state the confirm step reads back:
 * dgCon_CellValueChanged checks each ReturnQty edit as it happens. btn_ok_Click turns rows with
 * ReturnQty above 0 into a Retail with negative quantities, pay lines and VIP flow records, then
 * saves and queues it. Both lookup and confirm refuse to run while MainMenuForm.isInternet is
 * false.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using JalnoVo;
using BravoVo.App_Code;
using ElleRio.Sheet;
using MireLio.Contract.IShopService;
using BravoVo.MenuSetting;
using BravoVo.RetailPos;
using BravoVo.WCF.Common;
using DorraVik;
using Quanerel.Core;
using PelroTor;

namespace BravoVo.FuctionForm
{
    public partial class ReturnUseCountBySheetNo : Pageborder
    {
        public ReturnUseCountBySheetNo()
        {
            InitializeComponent();
            // Only the designer's columns are shown, each bound through its DataPropertyName;
            // extra columns in the service table stay in the DataTable but get no grid column.
            dgCon.AutoGenerateColumns = false;
        }

        /// <summary>
        /// 机器号
        /// </summary>
        private string _systemId = "";

        private void ReturnUseCountBySheetNo_Load(object sender, EventArgs e)
        {
            // SystemId must be at least 4 characters or Substring(1, 3) throws; characters 1 to 3
            // are kept, so "X123…" gives "123" and the prefix label becomes "RT123".
            _systemId = new BranchBLL().Load(User.posBranchId).SystemId;
            DateTime dt = DateTime.Now;
            _systemId = _systemId.Substring(1, 3);
            sheetIdBefore.Text = "RT" + _systemId;

            string sheetid = dt.ToString("yyMMdd");

            //查询当前门店、操作员、单据类型、当天的最新单据
            DataTable resultDT = new RetailBLL().GetSheetTable("", User.userId, "A", dt.ToString("yyyy-MM-dd"), dt.ToString("yyyy-MM-dd"), User.posStorageId);
            // Takes the first cell of the first row of today's sheets for this user and storage,
            // and drops its first 5 characters, the length of an "RT" plus 3-character prefix;
            // "RT123240101001" leaves "240101001".
            if (resultDT.Rows.Count > 0)
            {
                txtSheetId.Text = resultDT.Rows[0][0].ToString().Substring(5, resultDT.Rows[0][0].ToString().Length - 5);
            }
            else
            {
                // With no sheet today, the default is the yyMMdd date followed by the POS id, e.g.
                // "240101" + posId.
                txtSheetId.Text = sheetid + User.posId;
            }

            // The keypad label clicks are wired here, after InitializeComponent has created
            // numKeyBoard1.
            numKeyBoard1.labClear.Click += labClear_Click;
            numKeyBoard1.labEnd.Click += labEnd_Click;
            numKeyBoard1.labClose.Click += labClose_Click;
        }

        #region 键盘事件

        private void labClose_Click(object sender, EventArgs e)
        {
            numKeyBoard1.Visible = false;
            btn_search.Focus();
        }

        /// <summary>
        /// Clears only the receipt box, and only while it has focus.
        /// </summary>
        private void labClear_Click(object sender, EventArgs e)
        {
            if (txtSheetId.Focused)
            {
                txtSheetId.Text = "";
            }
        }

        /// <summary>
        /// An empty receipt box with focus returns early, leaving the keypad open; otherwise it
        /// searches, hides the keypad and moves focus off the text box.
        /// </summary>
        private void labEnd_Click(object sender, EventArgs e)
        {
            if (txtSheetId.Focused)
            {
                if (txtSheetId.Text.Trim() == "")
                {
                    return;
                }
            }
            SearchSheet();
            numKeyBoard1.Visible = false;
            btn_search.Focus();
        }

        #endregion

        /// <summary>
        /// 选择小票
        /// </summary>
        private void btn_SelectSheet_Click(object sender, EventArgs e)
        {
            numKeyBoard1.Visible = false;
            // Opens the receipt picker; if the user cancels, the current box text and grid are
            // left unchanged.
            QuerySheet frm = new QuerySheet(false, "选择零售单");
            frm.IsHasReturnRetail = false;
            DialogResult result = frm.ShowDialog();
            if (result == DialogResult.OK)
            {
                // Every occurrence of the prefix label text is removed so the box holds only the
                // suffix, because SearchSheet adds the prefix again.
                txtSheetId.Text = frm.retailId.Replace(sheetIdBefore.Text, "");

                // Focusing the box raises txtSheetId_Enter, which may show the keypad; a
                // successful search then moves focus to the grid, and that raises
                // txtSheetId_Leave, which hides it.
                txtSheetId.Select();

                SearchSheet();
            }

        }

        /// <summary>
        /// 查询小票
        /// </summary>
        private void btn_search_Click(object sender, EventArgs e)
        {
            SearchSheet();
        }

        private void SearchSheet()
        {
            // Blank or whitespace-only input does nothing, so the grid keeps whatever it showed
            // before.
            if (string.IsNullOrEmpty(txtSheetId.Text.Trim()))
            {
            }
            else
            {
                string pre = sheetIdBefore.Text;

                // The full receipt id is prefix plus suffix, e.g. "RT123" + "240101001".
                string sheetId = pre + txtSheetId.Text;

                if (!MainMenuForm.isInternet)
                {
                    MessageHelper.ShowInfo("断网不允许计次商品退货");
                    return;
                }
                try
                {
                    IShopWCFService svc = ChannelService.BuilderService<IShopWCFService>(true);
                    string errorMes = string.Empty;
                    // The service reports a lookup failure through errorMes rather than by
                    // throwing; the grid is cleared then, so a later confirm sees no data.
                    DataTable temp = svc.GetVipCostUserCount(sheetId, ref errorMes);

                    if (!string.IsNullOrEmpty(errorMes))
                    {
                        dgCon.DataSource = null;
                        MessageHelper.ShowInfo(errorMes);
                        return;
                    }
                    else
                    {
                        dgCon.DataSource = temp;
                    }
                    dgCon.Focus();
                }
                catch (Exception)
                {
                    // Any exception, such as a channel failure, clears the grid without a message.
                    dgCon.DataSource = null;
                }
            }
        }

        /// <summary>
        /// 功能:用于执行快捷键的功能
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Only key-down messages are handled; returning true consumes the key, so Enter
            // confirms and Up/Down move the grid selection even while the text box has focus.
            const int WM_KEYDOWN = 0x100;
            const int WM_SYSKEYDOWN = 0x104;

            if ((msg.Msg == WM_KEYDOWN) || (msg.Msg == WM_SYSKEYDOWN))
            {
                switch (keyData)
                {
                    case Keys.Down:
                        this.DataGridViewRowMove(1);
                        return true;
                    case Keys.Up:
                        this.DataGridViewRowMove(-1);
                        return true;
                    case Keys.F1:
                        btn_search_Click(btn_search, null);
                        return true;
                    case Keys.F5:
                        // F5 raises btn_SelectSheet's Click event through InvokeOnClick, while the
                        // other keys call their handlers directly.
                        this.InvokeOnClick(btn_SelectSheet, null);
                        return true;
                    case Keys.Return:
                        btn_ok_Click(btn_ok, null);
                        return true;
                    case Keys.Escape:
                        btn_close_Click(btn_close, null);
                        return true;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
        /// <summary>
        /// Moves the selected row one step and clamps it to the ends; from row 0 with -1 the index
        /// -1 becomes 0. Nothing happens when no row is selected.
        /// </summary>
        private void DataGridViewRowMove(int moveVal)
        {
            if (this.dgCon.SelectedRows.Count > 0)
            {
                int Index = this.dgCon.SelectedRows[0].Index + moveVal;
                if (Index == -1)
                    Index = 0;
                else if (Index == this.dgCon.Rows.Count)
                    Index = this.dgCon.Rows.Count - 1;
                this.dgCon.Rows[Index].Selected = true;
                this.dgCon.FirstDisplayedScrollingRowIndex = Index;
            }
        }

        private void btn_ok_Click(object sender, EventArgs e)
        {
            // EndEdit commits a pending cell edit, so dgCon_CellValueChanged runs and ReturnQty in
            // the DataTable is current before it is read.
            dgCon.EndEdit();
            txtSheetId.Focus();
            if (!MainMenuForm.isInternet)
            {
                MessageHelper.ShowInfo("断网不允许计次商品退货");
                return;
            }
            DataTable temp = dgCon.DataSource as DataTable;
            if (temp == null || temp.Rows.Count < 1)
            {
                MessageHelper.ShowInfo("不存在计次消费信息");
                return;
            }
            //数量大于0
            List<DataRow> rows = temp.Select(" ReturnQty>0").ToList();
            // temp.Select uses a DataTable filter expression, so only rows whose ReturnQty is
            // above 0 are kept.
            if (rows.Count < 1)
            {
                MessageHelper.ShowInfo("请输入退计次数");
                return;
            }
            Retail model = new Retail();
            model.RetailEntryList = new List<RetailEntry>();
            model.RetailPayList = new List<RetailPay>();
            //消费记录
            List<VipCashFlow> flowList = new List<VipCashFlow>();
            string idRandom = BufferList.GetSysSettingById("Retail_Retail_IdRandom").Value;
            // A Retail_Retail_IdRandom setting of "1" takes the id from GetUniqueSerial; any other
            // value takes it from SheetIdInfo.
            model.Id = idRandom == "1" ? RetailPos.RetailPosForm.RetailPageServer.GetUniqueSerial() : SheetIdInfo.getNewSheetId();
            // The VIP is taken from the first row's VipId and is used for every row; when no local
            // card is found, the flow balances are 0.
            Vip vipInf = VipForm.VipHelper.GetLocalCardInfo(BaseUtil.VarToStr(temp.Rows[0]["VipId"]).Trim());
            double total = 0;
            int sequence = 0;
            foreach (DataRow dr in rows)
            {
                try
                {
                    // A missing ReturnQty counts as "0". A decimal point, a value above UseCounter
                    // or a parse failure aborts the whole confirm before anything is saved,
                    // because saving happens only after the loop.
                    string returnCount = BaseUtil.VarToStr(dr["ReturnQty"], "0");
                    if (returnCount.IndexOf('.') >= 0)
                    {
                        MessageHelper.ShowInfo("退计次数只能输入整数");
                        return;
                    }
                    double count = double.Parse(returnCount);
                    double val = BaseUtil.VarToFloat(returnCount);
                    double cout = BaseUtil.VarToFloat(dr["UseCounter"]);
                    if (val > cout)
                    {
                        MessageHelper.ShowInfo("退计次数不能大于使用次数");
                        return;
                    }
                }
                catch (Exception)
                {
                    MessageHelper.ShowWarning("输入的退计次数不正确");
                    return;
                }
                // The sequence starts at 1, goes up by one per kept row, and pairs each entry with
                // its pay line.
                sequence += 1;
                RetailEntry retailEntry = new RetailEntry();//销售小票明细 插入表
                retailEntry.SheetId = model.Id;//单据号
                retailEntry.Sequence = sequence;//明细序号
                retailEntry.ItemId = BaseUtil.VarToStr(dr["ItemId"]);//商品编码
                // Quantities are negated for a return: ReturnQty 2 at ActualPrice 15 gives
                // ActualQty -2 and SubAmt -30, and the pay line, the flow record and the total
                // carry -30 too.
                retailEntry.ActualQty = BaseUtil.VarToFloat(dr["ReturnQty"]) * -1;//实际数量
                retailEntry.OriginalPrice = BaseUtil.VarToFloat(dr["OriginalPrice"]);//原价
                retailEntry.ActualPrice = BaseUtil.VarToFloat(dr["ActualPrice"]); //实际售价
                retailEntry.SubAmt = retailEntry.ActualQty * retailEntry.ActualPrice;//销售金额
                retailEntry.CommissionAmt = 0;//非折让下单金额（回扣2）
                retailEntry.PromotionFlag = "0";//促销标志  0：原价  1：特价  2: 整单折扣 3: 调价 9: 搭配促销
                retailEntry.TaxRate = BaseUtil.VarToFloat(dr["taxRate"]);//税率
                retailEntry.PickUpType = "0";//提货方式  1：自提  0：物流
                retailEntry.InvoiceFlag = "0";//商超冲正标志    1:开票   0:未开票   2:已开票
                retailEntry.BarCode = BaseUtil.VarToStr(dr["Barcode"]);//Barcode
                retailEntry.UnitFactor = BaseUtil.VarToFloat(dr["UnitFactor"]);//单位转换系数
                model.RetailEntryList.Add(retailEntry);

                RetailPay retailPay = new RetailPay();
                retailPay.Sequence = sequence;//明细序号
                retailPay.SheetId = model.Id;//单据号
                retailPay.SellWay = "B";//销售方式
                retailPay.PayWay = "U";//支付方式
                retailPay.PayWayName = "项目付款";//支付方式名称
                retailPay.CardId = BaseUtil.VarToStr(temp.Rows[0]["VipId"]);//会员卡编码
                retailPay.CoinId = "RMB";//货币类型
                retailPay.ExchangeRate = 1;//汇率      
                retailPay.PayAmt = retailEntry.SubAmt;//付款金额
                retailPay.Memo = "计次项目消费";//备注
                retailPay.PayDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");//付款时间
                retailPay.CardBalance = 0;//会员卡余额
                retailPay.IntegralRate = 0;//积分比率
                model.RetailPayList.Add(retailPay);

                VipCashFlow flow = new VipCashFlow();
                //消费记录
                flow.VipId = BaseUtil.VarToStr(temp.Rows[0]["VipId"]);
                flow.AcqtualAmt = retailEntry.SubAmt;
                flow.BalanceAmt = vipInf == null ? 0 : vipInf.Balance;
                flow.PayAmt = retailEntry.SubAmt;
                flow.Type = "1";
                flow.OperId = User.oper.Id;
                flow.OperDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                flow.BranchId = User.posBranchId;
                flow.Memo = "计次项目消费";
                flow.ItemId = BaseUtil.VarToStr(dr["ItemId"]);
                // UseCounter is stored as the negative return count, e.g. -2.
                flow.UseCounter = BaseUtil.VarToInt(dr["ReturnQty"]) * -1;
                flow.PayFlag = "2";
                IShopWCFService svc = ChannelService.BuilderService<IShopWCFService>(true);
                List<VipConsumeItemEntity> consumeList = svc.GetVipConsumeItem(flow.VipId);
                // The VIP's consume items are fetched once per row. RemainCounter is the summed
                // remaining count for this item minus the negative UseCounter, so 3 remaining and
                // a return of 2 gives 5.
                flow.RemainCounter = consumeList.Where(a => a.ItemId.Trim() == flow.ItemId.Trim() && !string.IsNullOrEmpty(a.RemainCounter)).Sum(a => BaseUtil.VarToInt(a.RemainCounter)) - flow.UseCounter;

                flowList.Add(flow);

                total += retailEntry.SubAmt;
            }
            // The total is rounded to two decimals by formatting and parsing again, e.g. -30 →
            // "-30.00" → -30.
            model.Amount = Convert.ToDouble(total.ToString("N2"));
            model.VipId = BaseUtil.VarToStr(temp.Rows[0]["VipId"]);//会员卡编码
            // VoucherId links the return to the original sale's SheetId taken from the first row.
            model.VoucherId = BaseUtil.VarToStr(temp.Rows[0]["SheetId"]);//单据来源
            model.AssistantId = null;//营业员
            // The header uses posStorageId for BranchId, while each flow record uses posBranchId.
            model.BranchId = User.posStorageId;//门店
            model.BusinessDate = DateTime.Now.ToString("yyyy-MM-dd");//营业日期
            model.CrmReceiptNo = null;//关联CRM单据
            model.DutyTime = _SysSetting.DutyTime;//交班时间
            model.EarnedReward = 0;//累计非折让积分数
            model.IntegralFlow = 0;//交易积分金额
            model.OperBranchId = User.oper.BranchId;//操作员门店
            model.OperDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");//操作日期
            model.OperId = User.userId;//操作员编号
            model.OperName = null;//操作员姓名
            model.PosId = User.posId;//POS机ID
            model.PrintCertificateList = null; //电子券使用列表
            model.PrintGiftCertificateInfo = null;//签发的礼品券 
            model.printIntegral = 0;//期初积分
            model.SellWay = "B";//销售方式
            model.SellWayName = null;//销售方式名称
            model.SheetIntegralAmt = 0;//折抵积分金额
            model.ShiftId = null;//班次：早班，中班和晚班次,参考值 X:全天 Z:早班 M:中班 W:晚班
            model.TicketChangedFlag = null;//补登小票
            model.Type = "RT";//零售退货
            model.UniquenessStr = Guid.NewGuid().ToString();//唯一标识
            model.vip = null;//会员
            model.SheetSource = "0";//单据来源 0：PC端  1：mpos  2：pad
            // Answering No leaves the form open with the entered counts intact.
            if (MessageHelper.ShowYesNo("是否确认计次商品退货？") == DialogResult.Yes)
            {
                // If InsertRetail returns false, the form stays open and no message is shown here;
                // on success the sheet is queued for upload and the form closes.
                bool result = new RetailBLL().InsertRetail(model, flowList);
                if (result)
                {
                    //插入到upload_sheet表中
                    UploadSheet.RetailStart(model, flowList);
                    MessageHelper.ShowInfo("计次商品退货成功");
                    Close();
                }
            }
        }

        private void btn_close_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// CellValueChange时判断输入是否正确
        /// </summary>
        private void dgCon_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Header cells raise this event with index -1 and are skipped.
            if (e.ColumnIndex <= -1 || e.RowIndex <= -1)
                return;
            string val = dgCon[e.ColumnIndex, e.RowIndex].Value.ToString();
            try
            {
                // Setting Value to "0" inside this handler raises CellValueChanged again with "0",
                // and that value passes every check.
                if (val.IndexOf('.') >= 0)
                {
                    MessageHelper.ShowInfo("退计次数只能输入整数");
                    dgCon.CurrentCell = dgCon[e.ColumnIndex, e.RowIndex];
                    dgCon.BeginEdit(true);
                    dgCon[e.ColumnIndex, e.RowIndex].Value = "0";

                }
                // Text that is not a number makes double.Parse throw, and the catch resets the
                // cell to "0".
                double count = double.Parse(val);
                if (count < 0)
                {
                    MessageHelper.ShowWarning("退计次数不能小于0");
                    dgCon[e.ColumnIndex, e.RowIndex].Value = "0";
                }
                double temp = BaseUtil.VarToFloat(val);
                double use = BaseUtil.VarToFloat(dgCon["UseCounter", e.RowIndex].Value);
                // E.g. UseCounter 3 and 5 entered: a warning is shown and the cell is reset to
                // "0".
                if (temp > use)
                {
                    MessageHelper.ShowWarning("退计次数不能大于使用次数");
                    dgCon[e.ColumnIndex, e.RowIndex].Value = "0";
                }
            }
            catch
            {
                MessageHelper.ShowInfo("输入的退计次数不正确。");
                dgCon.CurrentCell = dgCon[e.ColumnIndex, e.RowIndex];
                dgCon.BeginEdit(true);
                dgCon[e.ColumnIndex, e.RowIndex].Value = "0";
            }
        }

        private void txtSheetId_Enter(object sender, EventArgs e)
        {
            // The touch keypad is shown only when the Pos_ISEnabledTouch setting equals "0".
            bool isOpen = BufferList.GetSysSettingById("Pos_ISEnabledTouch").Value == "0";
            numKeyBoard1.Visible = isOpen;
        }

        private void txtSheetId_Leave(object sender, EventArgs e)
        {
            numKeyBoard1.Visible = false;
        }
    }
}
