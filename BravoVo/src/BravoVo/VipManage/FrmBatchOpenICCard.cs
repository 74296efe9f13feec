/*
 * Runs a batch pass that issues a list of member cards one by one, showing the id range, the
 * current id and a running "n / total" counter. Enter or the start button calls OpenCard, which
 * walks the rows in order. For each row, CardValid checks the card. Rows with CardFlag "2" then
 * have their physical card read, written and read back. Finally the server is told to open the
 * card, either through BatchOpenCard calls or, when Retail_OpenYs is off, through OpenVipCard
 * followed by a local copy in SaveVipToLocal. The _isCheck flag marks a running pass, and
 * successRows stops the same form from starting a second pass.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using CybeLix;
using DorraVik;
using MiraRen;
using VelleVel.Vip;
using JalnoVo;
using BravoVo.App_Code;
using BravoVo.FuctionForm;
using BravoVo.MenuSetting;
using BravoVo.VipForm;
using Quanerel.Core;
using PelroTor;

namespace BravoVo.VipManage
{
    public partial class FrmBatchOpenICCard : Pageborder
    {
        /// <summary>
        /// Rows to issue, processed in list order; each row must have Id, CardFlag and VipClsId
        /// columns.
        /// </summary>
        List<DataRow> dataRows;
        /// <summary>
        /// Ids of the rows, used only to show the range in OnLoad. They are compared as strings, so
        /// Min and Max match the numeric range only when ids share one width, as in "030002" to
        /// "030006".
        /// </summary>
        List<string> cardList;
        /// <summary>
        /// Sent to the server as sendCardType after BaseUtil.VarToInt.
        /// </summary>
        private string cardCategory = string.Empty;
        /// <summary>
        /// Sent to the server as both cardGradeId and memberGradeId after BaseUtil.VarToInt.
        /// </summary>
        private string cardType = string.Empty;
        /// <summary>
        /// Rows that reached the end of OpenCard. Once it is non-empty, btnEnter_Click refuses to
        /// start again, so the operator must close the form and pick a new set.
        /// </summary>
        private List<DataRow> successRows = new List<DataRow>();
        /// <summary>
        /// True from the start of OpenCard until the pass ends or the operator chooses to stop.
        /// While it is set, the close and start handlers only show a notice.
        /// </summary>
        private bool _isCheck = false;
        /// <summary>
        /// Total row count; the right-hand side of the "n / total" counter.
        /// </summary>
        private int _count = 0;

        public FrmBatchOpenICCard()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This is the constructor OnLoad depends on. The parameterless one leaves dataRows and
        /// cardList unset.
        /// </summary>
        public FrmBatchOpenICCard(List<DataRow> rows, string _cardCategory, string _cardType)
        {
            InitializeComponent();
            dataRows = rows;
            cardList = dataRows.AsEnumerable().Select(x => x.Field<string>("Id")).ToList();
            cardCategory = _cardCategory;
            cardType = _cardType;
            _count = dataRows.Count();
        }

        /// <summary>
        /// 跳过
        /// </summary>
        private void btnSkip_Click(object sender, EventArgs e)
        {         
            
        }

        /// <summary>
        /// Closing is refused while a pass is marked as running.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            if (_isCheck)
            {
                MessageHelper.ShowInfo("数据处理中,不允许操作！");
                return;
            }
            this.Close();
        }

        /// <summary>
        /// The guards run in order: pass running, network down, earlier successes. Only when none
        /// applies does the batch start.
        /// </summary>
        private void btnEnter_Click(object sender, EventArgs e)
        {
            if (_isCheck)
            {
                MessageHelper.ShowInfo("数据处理中,不允许操作！");
                return;
            }
            if (!MainMenuForm.isInternet)
            {
                MessageHelper.ShowInfo("断网状态不允许发卡，请检查网络。");
                return;
            }
            if (successRows.Count > 0)
            {
                MessageHelper.ShowInfo("当前页面存在已成功发卡卡号,请重新选择待发卡");
                return;
            }
            OpenCard();
        }

        /// <summary>
        /// Needs at least one row, because First throws on an empty list. For ids 030002 to 030006
        /// this shows "1 / 5", "030002" and "030002 - 030006". The large label shows the first
        /// row's id, not the smallest id.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            numLab.Text = "1 / " + _count.ToString();
            currentNumLab.Text = dataRows.First().Field<string>("Id").Trim();
            NumScopeLab.Text = (cardList.Min().Trim().ToString() + " - " + cardList.Max().Trim().ToString());
        }

        /// <summary>
        /// Each row gets its own retry loop. A row either succeeds (added to successRows), is
        /// skipped, or ends the whole batch through isExit. Every failure prompt offers Yes to stop
        /// the batch or No to skip this card.
        /// </summary>
        private void OpenCard()
        {
            // Counts consecutive read/write failures for the current card only; it is reset for
            // every row.
            int errorCount = 0;
            int index = 0;
            bool isExit = false;
            // Records that WriteCard ran for this card. If the server update fails later, the card
            // can then be cleared.
            bool isWritten = false;
            _isCheck = true;
            VipClient vipService = new VipClient();
            foreach (DataRow row in dataRows)
            {
                var vipid = BaseUtil.VarToStr(row["Id"]);
                var cardFlag = BaseUtil.VarToStr(row["CardFlag"]);
                var vipClsId = BaseUtil.VarToStr(row["VipClsId"]);
                string message = string.Empty;
                bool isReultOk = false;
                // The counter is advanced before processing, so the third of five rows shows "3 /
                // 5".
                index++;
                numLab.Text = index.ToString() + " / " + _count.ToString();
                currentNumLab.Text = row.Field<string>("Id");
                errorCount = 0;
                isWritten = false;
                // Retry loop for one card. Every path ends with break except the branch with fewer
                // than three read/write failures, which uses continue to retry the same card.
                while (true)
                {
                    try
                    {
                        // CardValid runs again on every retry, so a card whose status changes
                        // between attempts is judged afresh.
                        isReultOk = CardValid(vipid, ref message);
                        if (isReultOk)
                        {
                            if (cardFlag.Equals("2"))
                            {
                                isReultOk = true;
                                message = string.Empty;
                                var messageErr = string.Empty;
                                try
                                {

                                    // Reading a card that already carries an id counts as a
                                    // failure: only a blank card is written.
                                    var cardInfo = ICCardService.ReaderCard(true);
                                    if (!string.IsNullOrEmpty(cardInfo.Id))
                                    {
                                        isReultOk = false;
                                        errorCount += 1;
                                        messageErr = string.Format("IC卡[{0}]发卡连续失败三次,是否退出发卡？是：退出，否：跳过此卡\r\n原因：此卡不是空卡！", vipid);
                                        message = string.Format("IC卡[{0}]发卡第[{1}]次错误：此卡不是空卡，不能继续写卡。", vipid, errorCount);
                                        Share.Log(message, true);
                                    }
                                    else
                                    {
                                        // The blank card is filled with the member id, zero
                                        // deposit and balance, the card flag and IsFirst, then
                                        // written.
                                        cardInfo.Id = vipid;
                                        cardInfo.Deposit = 0;
                                        cardInfo.Balance = 0;
                                        cardInfo.VipClsCardFlag = cardFlag;
                                        cardInfo.IsFirst = true;
                                        ICCardService.WriteCard(cardInfo);
                                        isWritten = true;
                                        // The card is read back and compared on Id and Deposit. A
                                        // lost network connection at this point also counts as a
                                        // failure, even if the write matched.
                                        var writeCardInfo = ICCardService.ReaderCard(false);
                                        if (cardInfo.Id != writeCardInfo.Id || cardInfo.Deposit != writeCardInfo.Deposit || !MainMenuForm.isInternet)
                                        {
                                            isReultOk = false;
                                            errorCount += 1;
                                            messageErr = string.Format("IC卡[{0}]发卡连续失败三次,是否退出发卡？是：退出，否：跳过此卡\r\n原因：写卡门店和读卡门店不一致！", vipid);
                                            message = string.Format("IC卡[{0}]第[{1}]次错误：写卡门店和读卡门店不一致。", vipid, errorCount);
                                            Share.Log(message, true);
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    isReultOk = false;
                                    errorCount += 1;
                                    messageErr = string.Format("IC卡[{0}]发卡连续失败三次,是否退出发卡？是：退出，否：跳过此卡\r\n原因：" + ex.Message, vipid);
                                    message = string.Format("IC卡[{0}]发卡第[{1}]次错误：" + ex.Message, vipid, errorCount);
                                    Share.Log(message, true);
                                }
                                // The first and second failures show the message and retry the
                                // same card. The third shows the Yes/No prompt. For example, three
                                // blank-card checks that each find an id lead to the prompt on the
                                // third attempt. No resets the count and skips the card.
                                if (!isReultOk)
                                {
                                    if (errorCount > 2)
                                    {
                                        if (MessageHelper.ShowYesNo(messageErr) == DialogResult.Yes)
                                        {
                                            _isCheck = false;
                                            isExit = true;
                                            break;
                                        }
                                        errorCount = 0;
                                        break;
                                    }
                                    else
                                    {                                      
                                        MessageHelper.ShowInfo(message);
                                        continue;
                                    }
                                }
                            }
                            // With Retail_OpenYs on, cards with CardFlag "2" first need a
                            // successful status 0 call carrying cardTypeId 2. Every card then
                            // needs a status 2 call. A false result from either call prompts to
                            // stop or skip, and the row is not counted as a success.
                            if (User.Retail_OpenYs)
                            {
                                if (cardFlag.Equals("2"))
                                {
                                    if (!vipService.BatchOpenCard(new YsBatchCard()
                                    {
                                        cardNos = new List<string>() { vipid },
                                        status = 0,
                                        cardCategoryId = 2,
                                        cardTypeId = 2,
                                        sendCardType = BaseUtil.VarToInt(cardCategory),
                                        cardGradeId = BaseUtil.VarToInt(cardType),//等级名称
                                        memberGradeId = BaseUtil.VarToInt(cardType),//等级名称
                                        storeId = User.posBranchId,
                                        storeName = User.posBranchName,
                                        storeType = 1,
                                        loginKey = User.loginKey
                                    }))
                                    {
                                        if (MessageHelper.ShowYesNo(string.Format("IC卡[{0}]制卡失败,是否退出发卡？是：退出，否：跳过此卡\r\n原因：有数制卡接口返回失败", vipid)) == System.Windows.Forms.DialogResult.Yes)
                                        {
                                            _isCheck = false;
                                            isExit = true;
                                            break;
                                        }
                                        break;
                                    }
                                }

                                if (!vipService.BatchOpenCard(new YsBatchCard()
                                {
                                    cardNos = new List<string>() { vipid },
                                    status = 2,
                                    cardCategoryId = 2,
                                    sendCardType = BaseUtil.VarToInt(cardCategory),
                                    cardGradeId = BaseUtil.VarToInt(cardType),//等级名称
                                    memberGradeId = BaseUtil.VarToInt(cardType),//等级名称
                                    storeId = User.posBranchId,
                                    storeName = User.posBranchName,
                                    storeType = 1,
                                    loginKey = User.loginKey
                                }))
                                {
                                    if (MessageHelper.ShowYesNo(string.Format("IC卡[{0}]发卡失败,是否退出发卡？是：退出，否：跳过此卡\r\n原因：有数发卡接口返回失败", vipid)) == System.Windows.Forms.DialogResult.Yes)
                                    {
                                        _isCheck = false;
                                        isExit = true;
                                        break;
                                    }
                                    break;
                                }
                            }
                            else
                            {
                                // Without Retail_OpenYs, the server's member record is fetched,
                                // updated with duty time, class, active status, dates and this
                                // branch, and sent back through OpenVipCard.
                                VipMEntity vip = vipService.GetVipBaseInfo(vipid, User.loginKey);
                                vip.DutyTime = BaseUtil.VarToDate(_SysSetting.DutyTime);
                                vip.VipClsId = vipClsId;
                                vip.Status = ((int)VipCardStatus.JiHuo).ToString();

                                vip.OperDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                vip.BeginDate = DateTime.Now.ToString("yyyy-MM-dd");

                                // Two system settings drive the end date: a flag that turns the
                                // validity period on, and its length in days.
                                var isValidDateFlag = BufferList.GetSysSettingById("Vip_VipCard_ValidDate").Value;
                                string validDate = BufferList.GetSysSettingById("Vip_VipCard_ValidDay").Value;//会员有效期


                                vip.BranchId = User.posBranchId;

                                // EndDate is worked out in three ways. Class "1" ends today. Other
                                // classes end today plus the set number of days when the flag is
                                // "1", so 365 gives a date one year ahead. Otherwise EndDate is an
                                // empty string.
                                if (vipClsId == "1")
                                {
                                    vip.EndDate = DateTime.Now.ToString("yyyy-MM-dd");
                                }
                                else
                                {
                                    if (isValidDateFlag.Equals("1"))
                                    {
                                        int day = BaseUtil.VarToInt(validDate);
                                        vip.EndDate = DateTime.Now.AddDays(day).ToString("yyyy-MM-dd");
                                    }
                                    else
                                    {
                                        vip.EndDate = "";
                                    }
                                }
                                OpenVipCardRequest request = new OpenVipCardRequest();
                                request.Vip = vip;
                                request.OperId = User.userId;
                                request.loginKey = User.loginKey;
                                // After a successful open, the server's copy is fetched again so
                                // the local store gets the server's values.
                                if (vipService.OpenVipCard(request))
                                {
                                    var serviceVip = vipService.GetVipBaseInfo(vip.Id, User.loginKey);
                                    SaveVipToLocal(serviceVip);
                                }
                                else
                                {
                                    Share.Log("入会发卡--卡号" + vipid + "更新服务器数据失败", true);
                                    // The written card is cleared so it is blank again when the
                                    // server rejected the update.
                                    if (isWritten)
                                        ICCardService.ClearCard();
                                    if (MessageHelper.ShowYesNo(string.Format("IC卡[{0}]发卡失败,是否退出发卡？是：退出，否：跳过此卡\r\n原因：更新服务器数据失败", vipid)) == System.Windows.Forms.DialogResult.Yes)
                                    {
                                        _isCheck = false;
                                        isExit = true;
                                        break;
                                    }
                                    break;
                                }
                            }

                            // The prompt to swap cards appears only when rows remain; on the last
                            // row index equals the row count.
                            if (index < dataRows.Count)
                            {
                                MessageHelper.AutoShowInfo("5秒内请换到下一张");
                            }
                            // The only place a row counts as a success.
                            successRows.Add(row);
                            break;
                        }
                        else
                        {
                            // CardValid failed; its message becomes the reason shown in the
                            // prompt.
                            if (MessageHelper.ShowYesNo(string.Format("卡号[{0}]发卡失败，是否退出发卡？是：退出，否：跳过此卡\r\n原因：" + message, vipid)) == System.Windows.Forms.DialogResult.Yes)
                            {
                                isExit = true;
                                break;
                            }
                            break;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Catches exceptions raised outside the read/write step, such as those
                        // from the service calls. The operator then chooses to stop the batch or
                        // skip the card.
                        Share.Log(ex.Message, true);
                        if (MessageHelper.ShowYesNo(string.Format("IC卡[{0}]发卡失败,是否退出发卡？是：退出，否：跳过此卡\r\n原因：" + ex.Message, vipid)) == System.Windows.Forms.DialogResult.Yes)
                        {
                            _isCheck = false;
                            isExit = true;
                            break;
                        }
                        else
                        {
                            errorCount = 0;
                            break;
                        }
                    }
                }
                // Leaves the foreach, so all remaining rows are left untouched.
                if (isExit)
                    break;
            }
            // Clears the running flag however the loop ended, so the close and start buttons work
            // again.
            _isCheck = false;
            // Shown whenever at least one card succeeded, even if others were skipped.
            if (successRows.Count > 0)
            {
                MessageHelper.AutoShowInfo("发卡成功");
            }
        }

        /// <summary>
        /// 会员卡有效性检查
        /// </summary>
        /// <param name="vipId"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        public bool CardValid(string vipId, ref string message)
        {
            // Returns true only when every check passes; otherwise message holds the reason.
            // Checks run in order: blank id, network, existence in the local store, then status
            // rules that depend on Retail_OpenYs. An exception inside is shown at once and returns
            // false without changing message.
            bool result = false;
            string strVipId = vipId.Trim();
            try
            {
                if (string.IsNullOrWhiteSpace(strVipId))
                {
                    message = "卡号获取失败。";
                    return false;
                }
                if (!MainMenuForm.isInternet)
                {
                    message = "断网状态不允许入会发卡，请检查网络。";
                    return false;
                }
                Vip vip = VipHelper.GetVipById(strVipId);
                if (vip == null)
                {
                    message = "卡号不存在";
                    return false;
                }
                if (User.Retail_OpenYs)
                {
                    // With Retail_OpenYs on, cards with CardFlag "2" must be WeiZhi and other
                    // cards must be ZhengChang. Anything else throws, and the catch below shows
                    // the status name.
                    if ((!vip.CardFlag.Equals("2") && vip.VipCardStatus != VipCardStatus.ZhengChang) ||
                         (vip.CardFlag.Equals("2") && vip.VipCardStatus != VipCardStatus.WeiZhi))
                        throw new Exception(string.Format("卡当前状态[{0}]，不能发卡", vip.StatusName));
                }
                else
                {
                    #region 检查卡片状态
                    // Without Retail_OpenYs, only ZhengChang and ButieZX pass. Other statuses set
                    // a status-specific message and fail.
                    if (vip.VipCardStatus != VipCardStatus.ZhengChang && vip.VipCardStatus != VipCardStatus.ButieZX)
                    {
                        switch (vip.VipCardStatus)
                        {
                            case VipCardStatus.WeiZhi:
                                message = "当前会员卡未制卡，不能发卡。";
                                break;
                            case VipCardStatus.JiHuo:
                                message = "当前会员卡已正常使用，不能发卡。";
                                break;
                            case VipCardStatus.YongJiu:
                                message = "当前会员卡无效，不能发卡。";
                                break;
                            case VipCardStatus.GuaShi:
                                message = "当前会员卡已挂失，不能发卡。";
                                break;
                            default:
                                message = "卡当前状态不能发卡。";
                                break;
                        }
                        return result;
                    }
                    #endregion
                    // The member class must exist in the local store; a missing one, or one with a
                    // null Id, fails the check.
                    VipCls vipcls = new VipClsBLL().Load(vip.VipClsId, false);
                    if (vipcls == null || vipcls.Id == null)
                    {
                        message = "会员类别" + vip.VipClsId + "未下载完全，请确认。";
                        return result;
                    }
                    // Classes with SuperBranchGrantFlag "1" need a grant for the current branch.
                    if (vipcls.SuperBranchGrantFlag == "1" && !new VipClsBranchGrantBLL().IsExistsVipClsBranchGrant(vip.VipClsId, User.posBranchId))
                    {
                        message = "此卡不能在本门店发卡";
                        return result;
                    }
                    // The branch ownership check applies only when the card has a non-blank
                    // BranchId and the Vip_VipCard_ValidBranch setting is "1".
                    if (!string.IsNullOrEmpty(vip.BranchId.Trim()) && !vip.BranchId.Trim().Equals(User.posBranchId)
                        && BufferList.GetSysSettingById("Vip_VipCard_ValidBranch").Value == "1")
                    {
                        message = "此卡不属于本门店不能发卡";
                        return result;
                    }

                    VipCls modelVipCls = new VipClsBLL().Load(vip.VipClsId.Trim(), false);
                    if (modelVipCls == null || modelVipCls.Id == null)
                    {
                        message = "会员类别" + vip.VipClsId + "未下载完全，请确认。";
                        return result;
                    }
                }
                result = true;

            }
            catch (Exception ex)
            {
                MessageHelper.ShowInfo(ex.Message);
                return result;
            }
            return result;
        }

        /// <summary>
        /// Load returns a record with an empty Id when no local member exists. In that case the
        /// whole server record is copied and inserted. Otherwise only the local status is updated
        /// to the server's value.
        /// </summary>
        private void SaveVipToLocal(VipMEntity vip)
        {
            VipBLL bll = new VipBLL();
            Vip m = bll.Load(vip.Id.Trim());
            if (string.IsNullOrEmpty(m.Id))
            {
                m.Id = vip.Id.Trim();
                m.VipClsId = vip.VipClsId;
                m.CardFlag = vip.CardFlag;
                m.Status = vip.Status;
                m.BeginDate = vip.BeginDate;
                m.CardType = vip.CardType;
                m.EndDate = vip.EndDate;
                m.BranchId = vip.BranchId;
                m.VipName = vip.Name;
                m.Mobile = vip.Mobile;
                m.Sex = vip.Sex;
                m.Password = vip.Password;
                m.Sn = vip.Sn;
                m.TradeId = vip.TradeId;
                m.TradeId2 = vip.TradeId2;
                m.TradeId3 = vip.TradeId3;
                m.Addr = vip.Addr;
                m.Deposit = vip.Deposit.ToString();
                m.IntroduceCard = vip.IntroduceCard;
                m.Birthday = vip.Birthday;
                m.Memo = vip.Memo;
                m.CreditAmt = vip.CreditAmt;
                m.ValidCreditAmt = vip.ValidCreditAmt;
                m.SendDate = vip.SendDate;
                m.userId = vip.UserID;
                m.isPwd = vip.isPassWord;
                bll.InsertVip(m);
            }
            else
            {
                bll.UpdateStatus(vip.Id.Trim(), vip.Status);
            }
        }

        /// <summary>
        /// 256 and 260 are the Windows key-down and system-key-down messages. Enter, Esc and F1
        /// call the button handlers directly with null arguments, which those handlers don't read.
        /// The key is still passed on to base.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            int WM_KEYDOWN = 256;
            int WM_SYSKEYDOWN = 260;
            if (msg.Msg == WM_KEYDOWN || msg.Msg == WM_SYSKEYDOWN)
            {
                if (keyData == Keys.Enter) btnEnter_Click(null, null);
                if (keyData == Keys.Escape) btnClose_Click(null, null);
                if (keyData == Keys.F1) btnSkip_Click(null, null);
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
