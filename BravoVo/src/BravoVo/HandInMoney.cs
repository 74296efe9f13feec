/*
 * Lets the operator enter an amount and a card count for each payment way on the current duty day,
 * then submit them as a hand-in. On load, the grid is bound to a DataTable from
 * HandInMoneyBll.payWay. Bind_HandInMoneyTable then locks or unlocks editing, depending on whether
 * any row already holds values. A hand-in starts from the button or the H hot key. It waits on the
 * Check flag set by CellValidating and requires a connection, then uploads the non-empty rows,
 * writes them locally, logs, rebinds and prints. The U hot key or the Update button unlocks the
 * columns again.
 */
using PriroVex;
using CybeLix;
using JalnoVo;
using BravoVo.App_Code;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using PelroTor;

namespace BravoVo
{
    public partial class HandInMoney : Form
    {

        protected override CreateParams CreateParams
        {
            get
            {
                // Extended style bits are ORed into the base parameters before the handle is
                // created. The second bit is added only when IsXpOr2003 is exactly the string
                // "true", so "True" leaves it off.
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= 0x02000000;
                if (_SysSetting.IsXpOr2003 == "true")
                {
                    cp.ExStyle |= 0x00080000;
                }
                return cp;
            }
        }

        public HandInMoney()
        {
            InitializeComponent();
            StartPosition = FormStartPosition.CenterScreen;

            // The hot keys are registered on activation and released on deactivation. H and U
            // therefore arrive in WndProc as ids 50001 and 50002 only while this form is active.
            this.Activated += (o, args) =>
            {
                //按键盘上的H
                Setting.HotKey.RegisterHotKey(this.Handle, 50001, Setting.HotKey.KeyModifiers.None, Keys.H); //缴款
                //按键盘上的U，修改
                Setting.HotKey.RegisterHotKey(this.Handle, 50002, Setting.HotKey.KeyModifiers.None, Keys.U); //修改
            };
            this.Deactivate += (o, args) =>
            {
                Setting.HotKey.UnregisterHotKey(this.Handle, 50001);//HandIn
                Setting.HotKey.UnregisterHotKey(this.Handle, 50002);//Update
            };
            // Sends End, Shift+Home and Delete to the focused control, which selects its text from
            // the end back to the start and deletes it.
            payBoard.setClearAction(new Action(() =>
            {
                SendKeys.SendWait("{END}");
                SendKeys.SendWait("+{HOME}");
                SendKeys.SendWait("{DEL}");
            }));
            payBoard.setEnterAction(new Action(() =>
            {
                // Moves down one row in the same column. Any failure, such as CurrentCell being
                // null, is swallowed so a keyboard press never throws.
                try
                {
                    int row = HandInMoneyTable.CurrentCell.RowIndex;
                    int col = HandInMoneyTable.CurrentCell.ColumnIndex;
                    if (row + 1 < HandInMoneyTable.RowCount)
                    {
                        // Clearing the cell first ends the current edit, which runs CellValidating
                        // and commits the value before the move.
                        HandInMoneyTable.CurrentCell = null;
                        HandInMoneyTable.CurrentCell = HandInMoneyTable.Rows[row + 1].Cells[col];
                    }
                    else
                    {
                        // On the last row, focus wraps back to the PayAmt cell of the first row.
                        OnFocus();
                    }
                }
                catch { }
            }));
            payBoard.setCloseAction(new Action(() =>
            {
                Close();
            }));

        }

        private void HandInMoney_Load(object sender, EventArgs e)
        {
            OperName.Text = User.userName;//操作员
            BranchName.Text = User.posBranchName;
            Date.Text = _SysSetting.DutyTime;
            // The rows are loaded for the branch, the user and the duty time just shown in Date.
            // The same Date.Text is later sent with the upload and the local write.
            dt_Table = new DorraVik.HandInMoneyBll().payWay(User.posBranchId, User.userId, Date.Text);
            Bind_HandInMoneyTable();
            OnFocus();

        }


        /// <summary>
        /// This table is the grid's data source, so values edited in PayAmt and CardCount cells are
        /// stored in it. Rebinding and printing therefore see what was entered.
        /// </summary>
        public DataTable dt_Table;

        /// <summary>
        /// Stays false until a CellValidating run finishes without rejecting input, so a hand-in is
        /// ignored before any successful validation.
        /// </summary>
        public bool Check;
        public void Bind_HandInMoneyTable()
        {
            bool IsCanUpdate = false;
            // A DBNull field gives "" from ToString. One row with a stored PayAmt of 100 and an
            // empty CardCount is enough to lock the columns, disable HandIn and enable Update.
            foreach (DataRow row in dt_Table.Rows)
            {
                if (row["PayAmt"].ToString().Length > 0 || row["CardCount"].ToString().Length > 0)
                {
                    IsCanUpdate = true;
                }
            }
            HandInMoneyTable.Columns["PayAmt"].ReadOnly = IsCanUpdate;
            HandInMoneyTable.Columns["CardCount"].ReadOnly = IsCanUpdate;
            HandIn.Enabled = !IsCanUpdate;
            UpdateCtrl.Enabled = IsCanUpdate;
            // Turning off column generation before binding keeps only the designer columns, which
            // match table fields through DataPropertyName.
            HandInMoneyTable.AutoGenerateColumns = false;

            HandInMoneyTable.DataSource = dt_Table;
        }

        private void HandIn_Click(object sender, EventArgs e)
        {
            HandInBtn();
        }

        /// <summary>
        /// 缴款
        /// </summary>
        private void HandInBtn()
        {
            // Leaving the current cell forces validation of any pending edit, so Check reflects
            // the latest input before it is read.
            OnFocus();
            if (!Check)
                return;
            if (MenuSetting.MainMenuForm.isInternet)
            {
                string branchid = User.posBranchId;
                string operid = User.userId;

                //获取当前系统时间
                string Datetime = string.Empty;
                // The server clock is preferred. Any failure reaching it falls back to the local
                // time in the same format.
                try
                {
                    UtilClient client = new UtilClient();
                    DateTime dateTime = client.GetServerDateTime();
                    Datetime = dateTime.ToString("yyyy-MM-dd HH:mm:ss");
                }
                catch
                {
                    Datetime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                }

                //判断是否正在对账
                RetailClient client2 = new RetailClient();
                // A false flag means accounts are being reconciled, and the hand-in is refused for
                // the day.
                if (!client2.GetCheckAccountFlag(branchid, operid, Datetime))
                {

                    MessageHelper.ShowInfo("后台正在对账，今日不允许再缴款。");
                    return;
                }

                //获取数据
                List<PayAndCheckAccountFlow> Entities = new List<PayAndCheckAccountFlow>();
                // PayWayId and CoinId are hidden read-only columns and are assumed to hold values
                // in every row.
                foreach (DataGridViewRow row in HandInMoneyTable.Rows)
                {
                    string PayWayID = row.Cells["PayWayId"].Value.ToString().Trim();
                    string coindID = row.Cells["CoinId"].Value.ToString().Trim();
                    Decimal PayAmt = 0;
                    int CardCount = 0;
                    if (row.Cells["PayAmt"].Value != null && row.Cells["PayAmt"].Value.ToString() != "")
                    {
                        PayAmt = Convert.ToDecimal(row.Cells["PayAmt"].Value.ToString());
                    }
                    if (row.Cells["CardCount"].Value != null && row.Cells["CardCount"].Value.ToString() != "")
                    {
                        CardCount = Convert.ToInt32(row.Cells["CardCount"].Value.ToString());
                    }
                    // Only rows with something to hand in are kept. A PayAmt of -5 with a count of
                    // 0 is kept because of Math.Abs, while 0 with 0 is skipped. Negative counts
                    // are already rejected by CellValidating.
                    if (Math.Abs(PayAmt) > 0M || CardCount > 0)
                    {
                        PayAndCheckAccountFlow entity = new PayAndCheckAccountFlow();
                        entity.BranchId = branchid;
                        entity.OperId = operid;
                        entity.Datetime = Datetime;
                        entity.PayWay = PayWayID;
                        entity.CoinId = coindID;
                        entity.HandInAmt = Convert.ToDouble(PayAmt);
                        entity.CardNumber = Convert.ToInt32(CardCount);
                        entity.DutyTime = _SysSetting.DutyTime;
                        Entities.Add(entity);
                    }

                }
                if (Entities.Count == 0)
                {
                    MessageHelper.ShowInfo("没有可缴款的有效数据。");
                    return;
                }

                string uploadIs = "0";
                List<PayAndCheckAccountFlowEntity> Entitys = new List<PayAndCheckAccountFlowEntity>();
                if (MenuSetting.MainMenuForm.isInternet)
                {
                    foreach (var item in Entities)
                    {
                        PayAndCheckAccountFlowEntity entityinsert = new PayAndCheckAccountFlowEntity();
                        entityinsert.BranchId = item.BranchId;
                        entityinsert.PayOperId = item.OperId;
                        entityinsert.PayOperDate = item.Datetime;
                        entityinsert.PayWay = item.PayWay;
                        entityinsert.CoinId = item.CoinId;
                        entityinsert.PayAmt = item.HandInAmt;
                        entityinsert.CardCount = item.CardNumber;
                        entityinsert.DutyTime = item.DutyTime;
                        Entitys.Add(entityinsert);
                    }


                    Quanerel.Core.CipherHelper.ServiceEncrypt(Entitys[0].PayOperDate, "CIPHER_KEY_PLACEHOLDER");

                    InsertPayAndCheckAccountFlowByPosRequest request = new InsertPayAndCheckAccountFlowByPosRequest();
                    request.List = Entitys;
                    request.BranchId = User.posBranchId;
                    request.OperId = User.userId;
                    request.Date = Date.Text;
                    // The server returns the entries it could not store. Any returned entry aborts
                    // with only a log line, so the local write is reached only with uploadIs set
                    // to "1".
                    List<PayAndCheckAccountFlowEntity> entity = client2.InsertPayAndCheckAccountFlowByPos(request);

                    uploadIs = entity.Count == 0 ? "1" : "0";
                    if (entity.Count > 0)
                    {

                        Share.Log("缴款失败--上传到服务失败", true);
                        return;
                    }
                }


                string message = "";
                // The local write receives the original row objects together with the upload flag.
                // A failure is both logged and shown, and no print follows.
                if (!new DorraVik.HandInMoneyBll().AddPayAndCheckAccountFlow(Entities, User.posBranchId, User.userId, Date.Text, uploadIs, out message))
                {
                    Share.Log("缴款写本地数据失败" + message + "。", true);
                    MessageHelper.ShowInfo("缴款写本地数据失败" + message + "。");
                    return;
                }

                #region 添加日志
                string strLog = string.Empty;
                if (Entitys != null)
                {
                    foreach (var item in Entitys)
                    {
                        string payWayName = string.Empty;
                        // Only the codes C, N and D get a name. For example, C with 100 CNY and 2
                        // cards logs "银行卡：100.00 CNY 卡券：2张；". Other codes log an empty name.
                        switch (item.PayWay)
                        {
                            case "C":
                                payWayName = "银行卡";
                                break;
                            case "N":
                                payWayName = "礼券";
                                break;
                            case "D":
                                payWayName = "会员卡";
                                break;
                        }
                        strLog += payWayName
                            + "：" + item.PayAmt.ToString("f2") + " " + item.CoinId + " 卡券：" + item.CardCount + "张；";
                    }
                }

                Share.Log("缴款成功 交款方式 " + strLog, true);
                #endregion

                MessageHelper.ShowInfo("缴款成功。");

                // dt_Table now holds the submitted values, so rebinding finds data, locks the
                // columns and switches the enabled button to Update.
                Bind_HandInMoneyTable();
                //打印
                PrintHandInMoney(dt_Table, User.posBranchName, User.userName, Datetime);
            }
            else
            {
                MessageHelper.ShowInfo("联网情况下才能缴款。");
            }
            OnFocus();
        }
        //打印交款
        private void PrintHandInMoney(DataTable dt, string Branch, string Oper, string Datetime)
        {
            new VELTELIX.print.PosPrint().WriteHandInMoneyPrint(dt, Branch, Oper, Datetime);
            VELTELIX.print.FactoryPrint.GetPrintObj("").ExecPrint(true, false);
        }



        private void SetBatchServiceTransDate(BatchEntityService batchEntityService)
        {
            var trans = PriroVex.TransTypeCache.Cache.FirstOrDefault(t => t.FunName.Trim().ToUpper().Replace("ENTITY", "") == batchEntityService.EntityAgent.Code.ToUpper());
            if (batchEntityService.EntityAgent.NeedMarkTransFlowId && trans == null)
            {
                LogRecorder.AddExceptionRec(this.GetType().Name, "SetBatchServiceTransDate", "", string.Format("传输记录表[ts_t_transtype_info]中未找到[FunName]={0}的记录行", batchEntityService.EntityAgent.Code), new Exception(), "");
                return;
            }
            batchEntityService.SetLoadFlowId(trans == null ? -1 : trans.MaxFlowId);
            if (!BatchServiceList.Contains(batchEntityService))
                BatchServiceList.Add(batchEntityService);
        }

        public List<BatchEntityService> BatchServiceList { get; set; }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Escape closes with a Cancel result on key-down and system-key-down messages. The key
            // still passes to the base handler.
            const int WM_KEYDOWN = 256;
            const int WM_SYSKEYDOWN = 260;

            if (msg.Msg == WM_KEYDOWN || msg.Msg == WM_SYSKEYDOWN)
            {
                switch (keyData)
                {
                    #region 幽灵键盘
                    case (Keys.Escape)://关闭自己
                        DialogResult = DialogResult.Cancel;
                        this.Close();
                        break;

                    #endregion
                }
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void WndProc(ref Message message)
        {

            // Hot-key ids map to the same actions as the buttons. Each action runs only while its
            // button is enabled, so the lock state from Bind_HandInMoneyTable also governs the
            // keys.
            if (message.Msg == 0x0312)//热键消息
            {
                switch (message.WParam.ToInt32())
                {
                    case 50001://HandIn
                        if (HandIn.Enabled)
                            HandInBtn();
                        break;
                    case 50002://Update
                        if (UpdateCtrl.Enabled)
                            UpdateBtn();
                        break;
                }
            }
            base.WndProc(ref message);
        }

        private void HandInMoneyTable_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            float checkNum;
            int checkCount;
            // Column 1 is PayAmt and column 2 is CardCount, following the order the designer adds
            // them.
            if (e.ColumnIndex == 1)
            {
                if (e.FormattedValue != null && e.FormattedValue.ToString().Length > 0)
                {
                    string str = e.FormattedValue.ToString();
                    // A parsable number with at most two digits after the point passes. For
                    // "12.345", the text after the point is "345", three digits, so the edit is
                    // cancelled and focus stays in the cell.
                    if (!float.TryParse(str, out checkNum) || (str.Contains(".") && str.Substring(str.IndexOf(".") + 1).Length > 2))
                    {
                        Check = false;
                        e.Cancel = true;
                        MessageHelper.ShowInfo("只能输入数字，并只能保留两位小数。");
                        return;
                    }
                }
            }
            if (e.ColumnIndex == 2)
            {
                if (e.FormattedValue != null && e.FormattedValue.ToString().Length > 0)
                {
                    string str = e.FormattedValue.ToString();
                    // "123456" parses but has 6 characters and is rejected, and "-1" fails the
                    // sign test. Empty text is allowed and is later treated as 0.
                    if (!int.TryParse(str, out checkCount) || checkCount < 0 || str.Length > 5)
                    {
                        Check = false;
                        e.Cancel = true;
                        MessageHelper.ShowInfo("只能输入整数且不能超过5位。");
                        return;
                    }
                }
            }
            // Reached for every other column and for empty values, so Check is reset to true
            // whenever no rule rejects.
            Check = true;
        }

        private void OnFocus()
        {
            try
            {
                // Clearing first ensures the move to row 0's PayAmt takes effect and triggers
                // validation even if that cell is already current. An empty grid throws on
                // Rows[0], and the exception is swallowed.
                HandInMoneyTable.CurrentCell = null;
                HandInMoneyTable.CurrentCell = HandInMoneyTable.Rows[0].Cells["PayAmt"];
            }
            catch { }
        }

        private void Close_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void Update_Click(object sender, EventArgs e)
        {
            UpdateBtn();
        }
        private void UpdateBtn()
        {
            // Unlocks both editable columns and swaps the enabled button, reversing the locked
            // state set by Bind_HandInMoneyTable. A following hand-in submits every non-empty row
            // again.
            HandInMoneyTable.Columns["PayAmt"].ReadOnly = false;
            HandInMoneyTable.Columns["CardCount"].ReadOnly = false;
            HandIn.Enabled = true;
            UpdateCtrl.Enabled = false;
        }
    }
}
