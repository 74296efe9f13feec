/*
 * Runs a batch card-issuing screen. The top panel builds a query from a card-number range, a
 * category and a card flag, and loads the matching cards into dgvVip; the user ticks rows, singly
 * or with a header check box, then presses an issue button or F1/F2. btnEnter_Click checks
 * settings and the selection, then passes a single card to FrmOpenOldVipCard or calls OpenCard.
 * OpenCard hands off to FrmBatchOpenICCard or OpenCard_YS, or loops over the rows itself:
 * CardValid, an optional IC write with read-back, the server open call, then SaveVipToLocal. The
 * _isCheck flag is shared by the handlers to block a second query or issue while a run is in
 * progress. User.Retail_OpenYs switches the layout, the query service, the validation rules and
 * the issuing path.
 */
using CybeLix;
using DorraVik;
using MiraRen;
using VelleVel;
using VelleVel.Vip;
using JalnoVo;
using BravoVo.FuctionForm;
using BravoVo.MainMenu;
using BravoVo.Properties;
using BravoVo.VipForm;
using Quanerel.Core;
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using BravoVo.App_Code;
using BravoVo.UserControls;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using VipHelper = BravoVo.VipForm.VipHelper;
using PelroTor;

namespace BravoVo.VipManage
{
    /// <summary>
    /// 批量发卡（直接开卡）
    /// </summary>
    public partial class FrmOpenIC : Pageborder
    {
        #region  声明变量

        /// <summary>
        /// 全选复选框
        /// </summary>
        private CheckBox ckBox;
        /// <summary>
        /// Read only by btnClose_Click, which aborts it before closing when it is not null.
        /// </summary>
        private Thread _thread;   
        /// <summary>
        /// Busy flag. btnEnter_Click sets it once the selection passes all checks; while it is
        /// true, btnQuerry_Click and btnEnter_Click only show a "processing" message and return.
        /// The issuing paths clear it when they finish or give up.
        /// </summary>
        private bool _isCheck = false;

        #endregion
        #region POPO
        /// <summary>
        /// 卡介质编码
        /// </summary>
        public string CardCategory { get; set; }
        /// <summary>
        /// 会员卡类型编码
        /// </summary>
        public string CardType { get; set; }

        #endregion
        #region 构造函数

        public FrmOpenIC()
        {
            InitializeComponent();
            // InitializeComponent has to run first, because InitControl configures cbxCardFlag and
            // dgvVip, which it creates.
            InitControl();
       } 

        /// <summary>
        /// 初始化加载控件
        /// </summary>
        private void InitControl()
        {

            // With column generation off, binding a DataTable shows only the designer columns,
            // matched by DataPropertyName. Other columns returned by the service stay hidden but
            // can still be read through each DataRow.
            this.dgvVip.AutoGenerateColumns = false;
            // The first table of the "CardFlag" dictionary becomes the combo's source, with Id as
            // the value and Name as the text. If the call returns null or no tables, the combo
            // gets no data source and the item check below leaves it unselected.
            DataSet dentCardFlag = new CybeLix.SysClient().GetDictTableByType("CardFlag");//取字典表权限数据
            if (dentCardFlag != null && dentCardFlag.Tables.Count > 0)
            { this.cbxCardFlag.DataSource = dentCardFlag.Tables[0]; }
            cbxCardFlag.ValueMember = "Id";
            cbxCardFlag.DisplayMember = "Name";
            cbxCardFlag.SelectedValue = "";
            // Selects the first dictionary entry when there is one, so the first query is already
            // filtered by that card flag. With no items, GetDataSourse receives an empty flag and
            // adds no card-flag condition.
            if (cbxCardFlag.Items.Count > 0) { cbxCardFlag.SelectedIndex = 0; }

        }
        /// <summary>
        /// Maps keys to the button handlers: Esc closes, F5 queries, F2 issues IC cards, F1 issues
        /// ordinary cards. The sender passed matters, because btnEnter_Click picks IC mode from the
        /// sender's Name, so F2 must pass btnOpenIcCard. The base method is still called
        /// afterwards.
        /// </summary>
        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData)
        {
            // Only key-down and system-key-down messages (0x100 and 0x104) fire a shortcut, so
            // other messages routed here run no handler.
            const int WM_KEYDOWN = 0x100;
            const int WM_SYSKEYDOWN = 0x0104;
            if ((msg.Msg == WM_KEYDOWN) || (msg.Msg == WM_SYSKEYDOWN))
            {
                switch (keyData)
                {
                    case Keys.Escape:
                        this.btnClose_Click(this.btnClose, null);
                        break;
                    case Keys.F5:
                        this.btnQuerry_Click(this.btnQuerry, null);
                        break;
                    case Keys.F2:
                        this.btnEnter_Click(this.btnOpenIcCard, null);
                        break;
                    case Keys.F1:
                        this.btnEnter_Click(this.btnOpenCard,null);
                        break;
                }

            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
        #endregion
         #region 页面事件

        /// <summary>
        /// The header check box is added on load. In Retail_OpenYs mode the category search and
        /// category column are hidden, and the card-type filter is relabelled "卡介质" and moved into
        /// the category slot. The IC button is hidden there and the ordinary button takes its
        /// place.
        /// </summary>
        private void FrmOpenIC_Load(object sender, EventArgs e)
        {
            AddFullSelect();
            if (User.Retail_OpenYs)
            {
                label7.Visible = false;
                ucCardClsNo.Visible = false;
                dgvVip.Columns["VipClsName"].Visible = false;
                label3.Text = "卡介质";
                label3.Location = label7.Location;
                cbxCardFlag.Location = ucCardClsNo.Location;
                dgvVip.Columns["CardFlagName"].HeaderText = "卡介质";
                btnOpenIcCard.Visible = false;
                btnOpenCard.Location = btnOpenIcCard.Location;
            }
        }

        public void AddFullSelect()
        {
            ckBox = new CheckBox();
            ckBox.Text = "";
            ckBox.Checked = false;

            // Row index -1 selects the column header, so this is the header cell of the IsChecked
            // column.
            Rectangle headerCellRect = this.dgvVip.GetCellDisplayRectangle(0, -1, true);

            ckBox.Size = new Size(13, 13);

            // Centres the 13-pixel box in the header cell. With the header at x=0 and the 50-pixel
            // column width: 0 + 25 - 6 - 1 = 18, so the box spans 18..31. Vertically, 11 + 6.5 =
            // 17.5, which is the middle of the 35-pixel header.
            ckBox.Location = new Point(headerCellRect.Location.X + this.dgvVip.Columns[0].Width / 2 - 6 - 1, headerCellRect.Location.Y + 11);

            ckBox.CheckedChanged += new EventHandler(ckBox_CheckedChanged);

            // The box is a child control floating over the grid, not part of the header cell, so
            // its position is computed only when AddFullSelect runs.
            this.dgvVip.Controls.Add(ckBox);
        }

        /// <summary>
        /// Writes "1" or "0", the same strings as the IsChecked column's TrueValue and FalseValue
        /// and the value btnEnter_Click filters on. With an empty grid nothing happens, but the box
        /// stays checked, and the next GetDataSourse pre-ticks every row it loads.
        /// </summary>
        private void ckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (this.dgvVip.Rows.Count > 0)
            {
                CheckBox ckBox = (CheckBox)sender;
                for (int i = 0; i < this.dgvVip.Rows.Count; i++)
                {
                    if (ckBox.Checked)
                    {
                        this.dgvVip.Rows[i].Cells["IsChecked"].Value = "1";
                    }
                    else
                    {
                        this.dgvVip.Rows[i].Cells["IsChecked"].Value = "0";
                    }
                }
                // Commits any cell still in edit mode (the grid uses EditOnEnter), then moves
                // focus out of the grid to txtEndNo.
                this.dgvVip.EndEdit();
                this.txtEndNo.Focus();
                this.txtEndNo.SelectAll();
            }
        }
        //绑定数据
        private void GetDataSourse()
        {
            try
            {
                // Two query paths. Normal mode builds a where-clause text for GetVipList;
                // Retail_OpenYs mode passes the raw begin number, end number, flag and loginKey to
                // GetVipList_YS.
                CybeLix.VipClient vipService = new CybeLix.VipClient();
                string beginNo = this.txtBeginNo.Text.Trim();
                string endNo = this.txtEndNo.Text.Trim();
                string CardFlag = BaseUtil.VarToStr(this.cbxCardFlag.SelectedValue).Trim();
                DataSet myds = null;
                if (!User.Retail_OpenYs)
                {
                    // Base condition on a.Status and b.VipTypeFlag; a and b are aliases in the
                    // service's query. The conditions added below are appended with "and".
                    string strsql = "where (a.Status = '1' or a.Status = '5') and b.VipTypeFlag ='0' ";
                    // Both ends filled gives an inclusive BETWEEN on the right-trimmed Id; only
                    // the begin number gives >=; only the end number gives <=; neither adds no Id
                    // condition. Single quotes in the input are doubled so they stay inside the
                    // quoted literal.
                    if (!string.IsNullOrEmpty(beginNo) && !string.IsNullOrEmpty(endNo))
                    {
                        strsql += " and rtrim(a.Id) BETWEEN '" + beginNo.Replace("'", "''") + "' and '" + endNo.Replace("'", "''") + "'";
                    }
                    if (!string.IsNullOrEmpty(beginNo) && string.IsNullOrEmpty(endNo))
                    {
                        strsql += " and a.Id >= '" + beginNo.Replace("'", "''") + "'";
                    }
                    if (string.IsNullOrEmpty(beginNo) && !string.IsNullOrEmpty(endNo))
                    {
                        strsql += " and a.Id <= '" + endNo.Replace("'", "''") + "'";
                    }
                    // The category condition is added only when the search control's Value is
                    // non-blank and its decoded key is also non-blank. The decoded key is what
                    // goes into VipClsId.
                    if (!string.IsNullOrEmpty(this.ucCardClsNo.Value.Trim()) && !string.IsNullOrEmpty(BaseUtil.DecodeKeyAsStr(this.ucCardClsNo.Value).Trim()))
                    {
                        strsql += " and a.VipClsId='" + BaseUtil.DecodeKeyAsStr(this.ucCardClsNo.Value).Trim().Replace("'", "''") + "'";
                    }
                    // An empty flag from the combo adds no condition, so all card flags are
                    // returned.
                    if (!string.IsNullOrEmpty(CardFlag))
                    {
                        strsql += " and a.CardFlag='" + CardFlag.Replace("'", "''") + "'";
                    }
                    myds = vipService.GetVipList(strsql);
                }
                else
                {
                    myds = vipService.GetVipList_YS(beginNo, endNo, CardFlag, User.loginKey);
                }
                // dt stays null when the service returns nothing, and binding null empties the
                // grid.
                DataTable dt = null;
                if (myds != null && myds.Tables.Count > 0)
                {
                    dt = myds.Tables[0];
                    // When the header box is checked, every new row is pre-ticked so the rows
                    // match the box. This needs an IsChecked column in the returned table;
                    // otherwise the indexer throws and the catch below reports "无数据".
                    if (this.ckBox.Checked)
                    {
                        dt.Rows.Cast<DataRow>().ToList().ForEach(x => { x["IsChecked"] = "1"; });
                    }
                }
                this.dgvVip.DataSource = dt;
            }
            catch (Exception)
            {
                // Any failure, in the service call or in marking rows, ends here. The grid keeps
                // whatever source it had before.
                MessageHelper.ShowInfo("无数据");
            }
        }
        #endregion
        #region 事件处理

        private void btnQuerry_Click(object sender, EventArgs e)
        {
            // Querying is refused while offline or while a run is busy. The issuing code also
            // calls this handler with null arguments to refresh the grid after a run; the
            // arguments are not used.
            if (!MenuSetting.MainMenuForm.isInternet)
            {
                MessageHelper.ShowInfo("断网状态不允许发卡，请检查网络。");
                return;
            }
            if (_isCheck)
            {
                MessageHelper.ShowInfo("数据处理中,不允许操作！");            
                return;
            }
            GetDataSourse();

        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnEnter_Click(object sender, EventArgs e)
        {
            // Checks run in this order: busy, network, commit edits, IC mode, IC settings,
            // selection, flag conflicts. Only after all of them pass is _isCheck set, so every
            // early return leaves the form usable.
            if (_isCheck)
            {
                MessageHelper.ShowInfo("数据处理中,不允许操作！");
                return;
            }
            if (!MenuSetting.MainMenuForm.isInternet)
            {
                MessageHelper.ShowInfo("断网状态不允许发卡，请检查网络。");
                this.txtEndNo.Focus();
                this.txtEndNo.SelectAll();
                return;
            }
            // Commits a checkbox the user has just clicked. Without it, the last tick may not
            // reach the DataTable that Select reads below.
            this.dgvVip.EndEdit();
            this.txtEndNo.Focus();
            this.txtEndNo.SelectAll();
            //按钮是否是IC卡
            bool isOpenIcCard = false;
            // IC mode is chosen by the sender's Name: "btnOpenIcCard" contains "IcCard" and
            // "btnOpenCard" does not. Renaming either button changes this. A sender that is not an
            // enterCon makes this line throw.
            if ((sender as BravoVo.UserControls.enterCon).Name.Contains("IcCard"))
            {
                isOpenIcCard = true;
            }
            if (isOpenIcCard)
            {
                string deviceId = BufferList.GetSysSettingById("Pos_CardWriterType").Value;       //获取读写卡器类型 
                string port = BufferList.GetSysSettingById("Pos_CardPort").Value;                   //端口号
                string moneyFlag = BufferList.GetSysSettingById("Vip_ICBalance_Flag").Value;               //处理余额标志
                string productFlag = BufferList.GetSysSettingById("Retail_ICCard_QuanerelProduct_Flag").Value;
                string ICPassword = BufferList.GetSysSettingById("Vip_ICCard_InitPassword").Value;          //客户库密码
                string SendArea = BufferList.GetSysSettingById("Vip_DischargeCard_Area").Value;       //射频区域
                // The writer type and port must both be non-empty, and the type must not be "0".
                if (string.IsNullOrEmpty(deviceId) || string.IsNullOrEmpty(port))
                {
                    MessageHelper.ShowInfo("读写卡器类型或端口设置错误，请检查设置项。");
                    return;
                }
                if (deviceId == "0")
                {
                    MessageHelper.ShowInfo("读写卡器类型未设置，请检查设置项。");
                    return;
                }
                // The initial card password setting must also be set. The sector-area setting may
                // be empty only for writer type "3".
                if (string.IsNullOrEmpty(ICPassword))
                {
                    MessageHelper.ShowInfo("后台没有设置客户库密码，请设置。");
                    return;
                }
                if (string.IsNullOrEmpty(SendArea))
                {
                    if (deviceId != "3")  //车霸兼容卡系列读写界面没有设置射频区，但需要手工输入
                    {
                        MessageHelper.ShowInfo("后台没有设置射频卡使用扇区，请设置。");
                        return;
                    }
                }
            }

            //拿出已选卡
            DataTable temp = this.dgvVip.DataSource as DataTable;
           // The selection is read from the bound DataTable, not from the grid rows. A missing
           // source or an empty table gives the same "请选择会员卡" prompt as having nothing ticked.
           if (temp==null || temp.Rows.Count < 1)
           {
               MessageHelper.ShowInfo("请选择会员卡");
               return;
           }
           
           // These are the live DataRows of the bound table, so the later writes to dr["Status"]
           // show up in the grid.
           List<DataRow> selectVipList = temp.Select(" IsChecked='1'").ToList();
            if (selectVipList == null || selectVipList.Count < 1)
            {
                MessageHelper.ShowInfo("请选择会员卡");
                return;
            }
            // Normal mode only. IC issuing rejects any selected row with CardFlag 0, 1, 4 or 5;
            // ordinary issuing rejects 2 or 3. For example, a selection with flags {2, 3} passes
            // for IC, and {2, 0} fails. Flags outside 0 to 5 pass both checks.
            if (!User.Retail_OpenYs)
            {
                //检查选择发卡类型的会员类型是否冲突
                if (isOpenIcCard)
                {
                    List<DataRow> dtList = selectVipList.Where(x => x["CardFlag"].ToString().Trim().Equals("0") || x["CardFlag"].ToString().Trim().Equals("1") || x["CardFlag"].ToString().Trim().Equals("4") || x["CardFlag"].ToString().Trim().Equals("5")).ToList();
                    if (dtList != null && dtList.Count > 0)
                    {
                        MessageHelper.ShowInfo("当前包含非IC卡和RFID卡的会员类型,发卡失败！");
                        return;
                    }
                }
                else
                {
                    List<DataRow> dtList = selectVipList.Where(x => x["CardFlag"].ToString().Trim().Equals("2") || x["CardFlag"].ToString().Trim().Equals("3")).ToList();
                    if (dtList != null && dtList.Count > 0)
                    {
                        MessageHelper.ShowInfo("当前包含IC卡和RFID卡的会员类型,发卡失败！");
                        return;
                    }
                }
            }
            _isCheck = true;
            // In Retail_OpenYs mode the dialog supplies CardCategory and CardType, and cancelling
            // it clears the busy flag. In normal mode both properties keep whatever value they
            // already had.
            if (User.Retail_OpenYs)
            {
                FrmOpenIC_TypeSelected win = new FrmOpenIC_TypeSelected();
                if (win.ShowDialog() == DialogResult.OK)
                {
                    this.CardCategory = win.CardCategory;
                    this.CardType = win.CardType;
                }
                else
                {
                    _isCheck = false;
                    return;
                }
            }
            // Category "1" allows exactly one row, which goes to FrmOpenOldVipCard; the grid is
            // refreshed afterwards. A null CardCategory does not equal "1" and falls through to
            // OpenCard.
            if ("1".Equals(this.CardCategory))
            {
                if (selectVipList.Count > 1)
                {
                    MessageHelper.ShowInfo("会员发卡只能发单张实体卡！");
                    _isCheck = false;
                    return;
                }
                FrmOpenOldVipCard win = new FrmOpenOldVipCard(selectVipList);
                win.ShowDialog();
                _isCheck = false;
                btnQuerry_Click(null, null);
                return;
            }
            //调用批量发卡
            OpenCard(selectVipList, isOpenIcCard);

        }

        private void OpenDel(object selectVipList,bool isOpenIc)
        {
            // Waits one second, then calls OpenCard through openCardDelegate on the same thread,
            // passing both arguments unchanged.
            Thread.Sleep(1000);
            openCardDelegate openCard = new openCardDelegate(OpenCard);
            openCard(selectVipList, isOpenIc);                
        }

     
        /// <summary>
        /// 开卡
        /// </summary>
        /// <param name="selectVipList"></param>
        private  void OpenCard(object selectVipList,bool isOpenIcCard)
        {
            try
            {
                // The argument must be a List<DataRow>. Any other type makes the as-cast null, the
                // next line throws, and the outer catch only clears _isCheck.
                List<DataRow> list = selectVipList as List<DataRow>;
                // Counts rows whose CardFlag is "2"; Field<string> requires the column to hold
                // strings. More than one such row hands the whole list to FrmBatchOpenICCard. For
                // example, flags 2, 2, 0 give a count of 2, and the loop below never runs.
                int openCardCount = list.AsEnumerable().Where(x => "2".Equals(x.Field<string>("CardFlag"))).Count();
                if (openCardCount > 1)
                {
                    FrmBatchOpenICCard win = new FrmBatchOpenICCard(list, this.CardCategory, this.CardType);
                    win.ShowDialog();
                    _isCheck = false;
                    btnQuerry_Click(null, null);
                    return;
                }

                if (User.Retail_OpenYs)
                {
                    // OpenCard_YS clears _isCheck on each of its own exits.
                    OpenCard_YS(list);
                    return;
                }
                else
                {
                    // One client serves every row. openFailCount carries across rows and is reset
                    // only by a successful server open or by the skip after the third failure.
                    CybeLix.VipClient vipTrancs = new CybeLix.VipClient();
                    int openFailCount = 0;
                    foreach (DataRow dr in list)
                    {
                        string vipId = string.Empty;
                        string vipClsId = string.Empty;
                        string vipClsCardFlag = string.Empty;
                        int seqNum = 0;
                        string logMsg = string.Empty;
                        bool isPass = false;
                        bool isReadyWriteCard = false;
                        //是否退出发卡
                        bool isExit = false;
                        //是否跳过此卡
                        bool isSkip = false;
                        // Retry loop for one card. Each pass re-reads the row and validates it,
                        // and in IC mode reads and writes the card in the reader. It leaves on
                        // success, on a CardValid failure, or at the third counted failure; any
                        // other failure shows logMsg and tries again, so the user can swap the
                        // card.
                        while (true)
                        {
                            vipId = BaseUtil.VarToStr(dr["Id"]);
                            vipClsId = BaseUtil.VarToStr(dr["VipClsId"]);
                            vipClsCardFlag = BaseUtil.VarToStr(dr["VipClsCardFlag"]);
                            seqNum = BaseUtil.VarToInt(dr["seqNum"], 0);
                            logMsg = string.Empty;
                            isPass = false;
                            isReadyWriteCard = false;

                            isPass = this.CardValid(vipId, ref logMsg);
                            // A CardValid failure is never retried. Yes exits the whole batch; No
                            // skips only this card.
                            if (!isPass)
                            {
                                //开卡失败,跳过或者退出开卡
                                if (MessageHelper.ShowYesNo("卡号[" + vipId + "]发卡失败，是否退出发卡？是：退出，否：跳过此卡" + "\r\n原因：" + logMsg) == DialogResult.Yes)
                                {
                                    isExit = true;
                                }
                                else
                                {
                                    isSkip = true;
                                }
                                break;
                            }
                            isPass = true;
                            logMsg = string.Empty;
                            //IC卡，读卡器写卡
                            string tipMsg = string.Empty;
                            try
                            {
                                if (isOpenIcCard)
                                {
                                    // A card that already has an Id is refused before any write.
                                    // Otherwise it is written with the card number, zero deposit
                                    // and zero balance, and IsFirst set. isReadyWriteCard records
                                    // that a write happened, so a later server failure clears the
                                    // card.
                                    ReturnICCard returnIcCard = ICCardService.ReaderCard(true);
                                    if (!string.IsNullOrEmpty(returnIcCard.Id))
                                    {
                                        isPass = false;
                                        openFailCount++;
                                        tipMsg = string.Format("IC卡[{0}]发卡连续失败三次,是否退出发卡？是：退出，否：跳过此卡" + "\r\n原因：此卡不是空卡！", vipId);
                                        logMsg = string.Format("IC卡[{0}]发卡第[{1}]次错误：此卡不是空卡，不能继续写卡。", vipId, openFailCount);
                                        Share.Log(logMsg, true);
                                    }
                                    else
                                    {
                                        returnIcCard.Id = vipId;
                                        returnIcCard.Deposit = 0;
                                        returnIcCard.Balance = 0;
                                        returnIcCard.VipClsCardFlag = vipClsCardFlag;
                                        returnIcCard.IsFirst = true;
                                        ICCardService.WriteCard(returnIcCard);
                                        isReadyWriteCard = true;
                                        ReturnICCard returnIcCard1 = ICCardService.ReaderCard();
                                        // The card is read back; a differing Id or Deposit, or a
                                        // lost network, counts as a failure even though the write
                                        // returned normally.
                                        if (returnIcCard.Id != returnIcCard1.Id || returnIcCard.Deposit != returnIcCard1.Deposit || !MenuSetting.MainMenuForm.isInternet)
                                        {
                                            isPass = false;
                                            openFailCount++;
                                            tipMsg = string.Format("IC卡[{0}]发卡连续失败三次,是否退出发卡？是：退出，否：跳过此卡" + "\r\n原因：写卡门店和读卡门店不一致！", vipId);
                                            logMsg = string.Format("IC卡[{0}]第[{1}]次错误：写卡门店和读卡门店不一致。", vipId, openFailCount);
                                            Share.Log(logMsg, true);
                                        }
                                    }
                                }
                                else
                                {
                                    // Ordinary cards need no reader work and go straight to the
                                    // server phase.
                                    isPass = true;
                                }
                            }
                            catch (Exception ex)
                            {
                                isPass = false;
                                openFailCount++;
                                tipMsg = string.Format("IC卡[{0}]发卡连续失败三次,是否退出发卡？是：退出，否：跳过此卡" + "\r\n原因：" + ex.Message, vipId);
                                logMsg = string.Format("IC卡[{0}]发卡第[{1}]次错误：" + ex.Message, vipId, openFailCount);
                                Share.Log(logMsg, true);
                            }
                            if (isPass)
                            {
                                break;
                            }
                            else
                            {
                                //发卡失败第三次提醒是否退出发卡？
                                if (openFailCount > 2)
                                {
                                    if (MessageHelper.ShowYesNo(tipMsg) == DialogResult.Yes)
                                    {
                                        isExit = true;
                                        break;
                                    }
                                    openFailCount = 0;
                                    isSkip = true;
                                    break;
                                }
                                MessageHelper.ShowInfo(logMsg);
                            }
                        }
                        // Exit stops the whole foreach; skip moves to the next row without any
                        // server call.
                        if (isExit)
                        {
                            break;
                        }
                        if (isSkip)
                        {
                            continue;
                        }
                        try
                        {
                            //调用接口取得会员卡信息
                            CybeLix.VipMEntity vip = vipTrancs.GetVipBaseInfo(vipId, User.loginKey); //把卡号传过去，取会员档案信息
                            vip.DutyTime = Quanerel.Core.BaseUtil.VarToDate(_SysSetting.DutyTime);
                            vip.VipClsId = vipClsId;
                            vip.Status = ((int)VipCardStatus.Normal).ToString();//开通
                            vip.OperDate = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                            vip.BeginDate = System.DateTime.Now.ToString("yyyy-MM-dd");
                            string validDateFlag = BufferList.GetSysSettingById("Vip_VipCard_ValidDate").Value;//开卡后变期限 0、无限期  1、一定天数
                            string validDay = BufferList.GetSysSettingById("Vip_VipCard_ValidDay").Value;//开卡后变期限天数
                            vip.BranchId = User.posBranchId;
                            // Class id "1" expires today. Otherwise setting "1" gives today plus
                            // Vip_VipCard_ValidDay days (30 gives a date 30 days ahead), and any
                            // other setting leaves EndDate empty.
                            if (vipClsId == 1.ToString())
                            {
                                vip.EndDate = DateTime.Now.ToString("yyyy-MM-dd");
                            }
                            else
                            {
                                if (validDateFlag.Equals("1"))
                                {
                                    int vDay = BaseUtil.VarToInt(validDay);
                                    vip.EndDate = DateTime.Now.AddDays(vDay).ToString("yyyy-MM-dd");
                                }
                                else
                                {
                                    vip.EndDate = "";
                                }
                            }
                            CybeLix.OpenVipCardRequest cardRequest = new CybeLix.OpenVipCardRequest();
                            cardRequest.Vip = vip;
                            cardRequest.OperId = User.userId;
                            cardRequest.loginKey = User.loginKey;
                            // On success the record is fetched again from the server and stored
                            // locally, the failure count resets, and the row status becomes "已发卡".
                            if (vipTrancs.OpenVipCard(cardRequest))
                            {
                                //发卡成功后从服务器重新获取信息
                                CybeLix.VipMEntity vm = vipTrancs.GetVipBaseInfo(vip.Id, User.loginKey);
                                SaveVipToLocal(vm);
                                openFailCount = 0;
                                //发卡成功，状态成功后跳到下一条；
                                try
                                {
                                    dr["Status"] = "已发卡";
                                    // Moving the current cell is best effort: the catch ignores
                                    // any failure, such as a row index outside the grid. The
                                    // status write above it still stands.
                                    if (this.dgvVip.InvokeRequired)
                                    {
                                        Action a = () =>
                                        {
                                            this.dgvVip.CurrentCell = this.dgvVip.Rows[seqNum - 1].Cells[0];
                                        };
                                        this.dgvVip.Invoke(a);
                                    }
                                    else
                                    {
                                        this.dgvVip.CurrentCell = this.dgvVip.Rows[seqNum].Cells[0];
                                    }
                                }
                                catch
                                {

                                }
                                // IC mode confirms each card as it is issued; ordinary mode shows
                                // a single "发卡完成" after the loop.
                                if (isOpenIcCard)
                                {
                                    MessageHelper.ShowInfo(string.Format("卡号[{0}]发卡成功。", vipId));
                                }
                            }
                            else
                            {
                                // When the server refuses, the failure is logged and a written IC
                                // card is cleared. Yes stops the batch; No moves on to the next
                                // row.
                                Share.Log("入会发卡--卡号" + vipId + "更新服务器数据失败", true);
                                if (isOpenIcCard)
                                {
                                    if (isReadyWriteCard)
                                    {
                                        ICCardService.ClearCard();
                                    }
                                }

                                if (MessageHelper.ShowYesNo(string.Format("卡号[{0}]发卡连续失败三次,是否退出发卡？是：退出，否：跳过此卡" + "\r\n原因：更新服务器数据失败", vipId)) == DialogResult.Yes)
                                {
                                    //弹出询问框，判断是否继续开卡；
                                    break;
                                }
                            }
                            // Reached after a success and after a No answer; both go on to the
                            // next row.
                            continue;
                        }
                        catch (Exception ex)
                        {
                            // Any exception in the server phase is handled like a refusal, except
                            // that it is logged with false: the written card is cleared and the
                            // user chooses to stop or continue.
                            Share.Log("入会发卡" + string.Format("卡号[{0}]发卡更新服务器数据失败。" + ex.Message, vipId), false);
                            if (isOpenIcCard)
                            {
                                if (isReadyWriteCard)
                                {
                                    ICCardService.ClearCard();
                                }
                            }
                            if (MessageHelper.ShowYesNo(string.Format("卡号[{0}]发卡连续失败三次,是否退出发卡？是：退出，否：跳过此卡" + "\r\n原因：" + ex.Message, vipId)) == DialogResult.Yes)
                            {
                                //弹出询问框，判断是否继续开卡；
                                break;
                            }
                            else
                            {
                                continue;
                            }

                        }
                    }
                    if (!isOpenIcCard)
                    {
                        MessageHelper.ShowInfo("发卡完成");
                    }
                    // Cleared whether the loop ran to the end or was stopped by a Yes answer; the
                    // outer catch clears it on exceptions.
                    _isCheck = false;
                }
            }
            catch
            {
               _isCheck=false;
            }
        }

        /// <summary>
        /// 云商聚合版-批量制卡销售，IC卡在店铺收银机上发卡
        /// </summary>
        /// <param name="list">发卡列表</param>
        private void OpenCard_YS(List<DataRow> list)
        {
            // listA gathers numbers written to IC cards (flag "2"). listB gathers every card that
            // passed and was not skipped, IC cards included. After the loop, listA is sent with
            // status 0 and then listB with status 2. k counts the rows reached so far.
            List<string> listA = new List<string>();//激活卡
            List<string> listB = new List<string>();//销售卡
            int openFailCount = 0;//失败次数
            int k = 0;
            foreach (DataRow dr in list)
            {
                k++;
                string vipId = string.Empty;
                string vipClsCardFlag = string.Empty;
                string logMsg = string.Empty;
                //是否退出发卡
                bool isExit = false;
                //是否跳过此卡
                bool isSkip = false;
                while (true)
                {
                    vipId = BaseUtil.VarToStr(dr["Id"]);
                    // This path takes the flag from the CardFlag column, not VipClsCardFlag, and
                    // writes that value to the card.
                    vipClsCardFlag = BaseUtil.VarToStr(dr["CardFlag"]);
                    logMsg = string.Empty;
                    if (!this.CardValid(vipId, ref logMsg))
                    {
                        if (MessageHelper.ShowYesNo("卡号[" + vipId + "]发卡失败，是否退出发卡？是：退出，否：跳过此卡" + "\r\n原因：" + logMsg) == DialogResult.Yes)
                        {
                            isExit = true;
                        }
                        else
                        {
                            isSkip = true;
                        }
                        break;
                    }
                    // Cards other than "2" need no reader step and go straight to listB.
                    if (!vipClsCardFlag.Equals("2"))
                    {
                        break;
                    }
                    bool isPass = true;
                    logMsg = string.Empty;
                    //IC卡，读卡器写卡
                    string tipMsg = string.Empty;
                    try
                    {
                        ReturnICCard returnIcCard = ICCardService.ReaderCard(true);
                        if (!string.IsNullOrEmpty(returnIcCard.Id))
                        {
                            isPass = false;
                            openFailCount++;
                            tipMsg = string.Format("IC卡[{0}]发卡连续失败三次,是否退出发卡？是：退出，否：跳过此卡" + "\r\n原因：此卡不是空卡！", vipId);
                            logMsg = string.Format("IC卡[{0}]发卡第[{1}]次错误：此卡不是空卡，不能继续写卡。", vipId, openFailCount);
                            Share.Log(logMsg, true);
                        }
                        else
                        {
                            returnIcCard.Id = vipId;
                            returnIcCard.Deposit = 0;
                            returnIcCard.Balance = 0;
                            returnIcCard.VipClsCardFlag = vipClsCardFlag;
                            returnIcCard.IsFirst = true;
                            ICCardService.WriteCard(returnIcCard);
                            ReturnICCard returnIcCard1 = ICCardService.ReaderCard();
                            if (returnIcCard.Id != returnIcCard1.Id || returnIcCard.Deposit != returnIcCard1.Deposit || !MenuSetting.MainMenuForm.isInternet)
                            {
                                isPass = false;
                                openFailCount++;
                                tipMsg = string.Format("IC卡[{0}]发卡连续失败三次,是否退出发卡？是：退出，否：跳过此卡" + "\r\n原因：写卡门店和读卡门店不一致！", vipId);
                                logMsg = string.Format("IC卡[{0}]第[{1}]次错误：写卡门店和读卡门店不一致。", vipId, openFailCount);
                                Share.Log(logMsg, true);
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        isPass = false;
                        openFailCount++;
                        tipMsg = string.Format("IC卡[{0}]发卡连续失败三次,是否退出发卡？是：退出，否：跳过此卡" + "\r\n原因：" + ex.Message, vipId);
                        logMsg = string.Format("IC卡[{0}]发卡第[{1}]次错误：" + ex.Message, vipId, openFailCount);
                        Share.Log(logMsg, true);
                    }
                    if (isPass)
                    {
                        // The Contains check keeps a card number from entering listA twice and
                        // sets the row status once.
                        if (!listA.Contains(vipId))
                        {
                            listA.Add(vipId);
                            dr["Status"] = "已发卡";
                        }

                        // For a list of three, the "swap to the next card" notice shows after the
                        // first and second cards but not after the third, where k equals the
                        // count.
                        if (k < list.Count)
                        {
                            MessageHelper.AutoShowInfo("5秒内请换到下一张");
                        }
                        break;
                    }
                    else
                    {
                        //发卡失败第三次提醒是否退出发卡？
                        if (openFailCount > 2)
                        {
                            if (MessageHelper.ShowYesNo(tipMsg) == DialogResult.Yes)
                            {
                                isExit = true;
                                break;
                            }
                            openFailCount = 0;
                            isSkip = true;
                            break;
                        }
                        MessageHelper.ShowInfo(logMsg);
                    }
                }
                if (isExit)
                {
                    break;
                }
                if (isSkip)
                {
                    continue;
                }
                // Only cards that ended neither in exit nor in skip reach this line, so every
                // listA number is also in listB.
                listB.Add(vipId);
            }

            CybeLix.VipClient vipTrancs = new CybeLix.VipClient();
            if (listA.Count > 0)
            {                
                // First request: status 0 with fixed category, type and store-type values.
                // sendCardType comes from CardCategory, and both grade ids come from CardType.
                CybeLix.YsBatchCard ybc = new CybeLix.YsBatchCard()
                {
                    cardNos = listA,
                    status = 0,
                    cardCategoryId = 2,
                    cardTypeId = 2,
                    sendCardType = BaseUtil.VarToInt(this.CardCategory),
                    cardGradeId = BaseUtil.VarToInt(this.CardType),
                    memberGradeId = BaseUtil.VarToInt(this.CardType),
                    storeId = User.posBranchId,
                    storeName = User.posBranchName,
                    storeType = 1,
                    loginKey = User.loginKey
                };
                // If this first request fails, the run stops before the second request, so no card
                // is sent with status 2.
                if (!vipTrancs.BatchOpenCard(ybc))//激活
                {
                    MessageHelper.ShowInfo("IC卡制卡失败。");
                    _isCheck = false;
                    return;
                }
            }
            // With nothing in listB (all skipped, or exit before any card passed), no request with
            // status 2 is sent.
            if (listB.Count == 0)
            {
                _isCheck = false;
                return;
            }
            // Same fields as the first request except status 2 and no cardTypeId.
            CybeLix.YsBatchCard ybc1 = new CybeLix.YsBatchCard() {
                cardNos = listB,
                status = 2,
                cardCategoryId = 2,
                sendCardType = BaseUtil.VarToInt(this.CardCategory),
                cardGradeId = BaseUtil.VarToInt(this.CardType),
                memberGradeId = BaseUtil.VarToInt(this.CardType),
                storeId = User.posBranchId,
                storeName = User.posBranchName,
                storeType = 1,
                loginKey = User.loginKey
            };
            bool isEnable = vipTrancs.BatchOpenCard(ybc1);//销售
            // The busy flag is cleared before the result message. The grid is refreshed only when
            // the request succeeds.
            _isCheck = false;
            if (isEnable)
            {
                MessageHelper.ShowInfo("发卡成功。");
                btnQuerry_Click(null, null); 
            }
            else
            {
                MessageHelper.ShowInfo("发卡失败。");
            }
        }

        
        /// <summary>
        /// 会员数据入本地库，发卡成功后更新本地数据
        /// </summary>
        /// <param name="vip">会员</param>
        private void SaveVipToLocal(CybeLix.VipMEntity vip)
        {
            VipBLL bll = new VipBLL();
            // An empty Id on the loaded object means there is no local record. A new one is then
            // filled from the server entity and inserted; otherwise only the status is updated.
            JalnoVo.Vip vm = bll.Load(vip.Id.Trim());
            if (string.IsNullOrEmpty(vm.Id))
            {
                vm.Id = vip.Id.Trim();
                vm.VipClsId = vip.VipClsId;
                vm.CardFlag = vip.CardFlag;
                vm.Status = vip.Status;
                vm.BeginDate = vip.BeginDate;
                vm.CardType = vip.CardType;
                vm.EndDate = vip.EndDate;
                vm.BranchId = vip.BranchId;
                vm.VipName = vip.Name;
                vm.Mobile = vip.Mobile;
                vm.Sex = vip.Sex;
                vm.Password = vip.Password;
                vm.Sn = vip.Sn;
                vm.TradeId = vip.TradeId;
                vm.TradeId2 = vip.TradeId2;
                vm.TradeId3 = vip.TradeId3;
                vm.Addr = vip.Addr;
                vm.Deposit = vip.Deposit.ToString();
                vm.IntroduceCard = vip.IntroduceCard;
                vm.Birthday = vip.Birthday;
                vm.Memo = vip.Memo;
                vm.CreditAmt = vip.CreditAmt;
                vm.ValidCreditAmt = vip.ValidCreditAmt;
                vm.SendDate = vip.SendDate;
                vm.userId = vip.UserID;
                vm.isPwd = vip.isPassWord;
                bll.InsertVip(vm);
            }
            else
            {
                bll.UpdateStatus(vip.Id.Trim(), vip.Status);
            }

        }

        /// <summary>
        /// 判断卡是否有效性
        /// </summary>
        /// <param name="vipId"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        public bool CardValid(string vipId, ref string message)
        {
            // Returns false with a reason, checked in order: blank number, offline, unknown card,
            // then the status rules of the current mode, then (normal mode only) class and branch
            // rules. Only when all pass does it return true.
            bool isValid = false;
            string vip = vipId.Trim();
            try
            {
                if (string.IsNullOrWhiteSpace(vip))
                {
                    message = "卡号获取失败。";
                    return isValid;
                }
                if (!BravoVo.MenuSetting.MainMenuForm.isInternet)
                {
                    message = "断网状态不允许入会发卡，请检查网络。";
                    return isValid;
                }
                JalnoVo.Vip vipModel = VipHelper.GetVipById(vip);
                if (vipModel == null)
                {
                    message = "卡号不存在";
                    return isValid;
                }
                if (User.Retail_OpenYs)
                {
                    // Retail_OpenYs rule: cards other than "2" must be Assign, and "2" cards must
                    // be NoAssign. Any other case throws; the catch below shows the text and
                    // returns false, leaving message unchanged.
                    if ((!vipModel.CardFlag.Equals("2") && vipModel.VipCardStatus != VipCardStatus.Assign) || (vipModel.CardFlag.Equals("2") && vipModel.VipCardStatus != VipCardStatus.NoAssign))
                    {
                        throw new Exception(string.Format("卡当前状态[{0}]，不能发卡", vipModel.StatusName));
                    }
                }
                else
                {
                    //判断卡的各种状态
                    if (vipModel.VipCardStatus != VipCardStatus.Assign && vipModel.VipCardStatus != VipCardStatus.Trunc)
                    {
                        switch (vipModel.VipCardStatus)
                        {
                            case VelleVel.Vip.VipCardStatus.NoAssign:
                                message = "当前会员卡未制卡，不能发卡。";
                                return isValid;
                            case VelleVel.Vip.VipCardStatus.Normal:
                                message = "当前会员卡已正常使用，不能发卡。";
                                return isValid;
                            case VelleVel.Vip.VipCardStatus.Cancel:
                                {
                                    message = "当前会员卡无效，不能发卡。";
                                    return isValid;
                                }
                            case VelleVel.Vip.VipCardStatus.Lose:
                                {
                                    message = "当前会员卡已挂失，不能发卡。";
                                    return isValid;
                                }
                            default:
                                message = "卡当前状态不能发卡。";
                                return isValid;
                        }
                    }
                    // The card's class must load with an Id. If its SuperBranchGrantFlag is "1",
                    // this branch must hold a grant. If that passes, a card tied to another branch
                    // is refused when Vip_VipCard_ValidBranch is "1".
                    VipCls vipCls = new VipClsBLL().Load(vipModel.VipClsId, false, null);
                    if (vipCls != null && vipCls.Id != null)
                    {
                        if (vipCls.SuperBranchGrantFlag == "1" && !new VipClsBranchGrantBLL().IsExistsVipClsBranchGrant(vipModel.VipClsId, User.posBranchId))
                        {
                            message = "此卡类别不能在本门店发卡";
                            return isValid;
                        }
                        else if (!string.IsNullOrEmpty(vipModel.BranchId.Trim()) && vipModel.BranchId.Trim() != User.posBranchId &&
                            BravoVo.App_Code.BufferList.GetSysSettingById("Vip_VipCard_ValidBranch").Value == "1")
                        {
                            message = "此卡不属于本门店不能发卡";
                            return isValid;
                        }
                    }
                    else
                    {
                        message = "会员类别" + vipModel.VipClsId + "未下载完全，请确认。";
                        return isValid;
                    }

                    // Loads the class again with the trimmed id; it must also be found for the
                    // card to pass.
                    VipCls vipClsInfo = new VipClsBLL().Load(vipModel.VipClsId.Trim(), false, null);
                    if (vipClsInfo == null || vipClsInfo.Id == null)
                    {
                        message = "会员类别" + vipModel.VipClsId + "未下载完全，请确认。";
                        return isValid;
                    }
                }
                isValid = true;
            }
            catch (Exception ex)
            {
                // Exceptions from the status rule or the lookups are shown here directly, and
                // false is returned.
                MessageHelper.ShowInfo(ex.Message);
                return isValid;
            }          
            return isValid;
        }
   
     
        private void btnClose_Click(object sender, EventArgs e)
        {
            if (_thread != null)
            {
                // Aborts _thread when it has been set; the form then closes.
                _thread.Abort();
            }
            this.Close();
        }
        #endregion
        #region 委托调用
        /// <summary>
        /// 发卡委托
        /// </summary>
        /// <param name="select"></param>
        /// <param name="isOpenIc"></param>
        private delegate void openCardDelegate(object select,bool isOpenIc);

        #endregion

    }
}
