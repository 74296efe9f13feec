/*
 * A modal dialog identifies a member, whether typed, scanned, read from an IC card or found by
 * face recognition, and returns it through Vip and ReturnCard with DialogResult OK. Every path
 * puts an identifier into tbId and runs ValidateVipInfo, which loads the vip and checks status,
 * expiry, card type and store rules. ValidateVipBalance then runs, and CloseCommon ends the
 * dialog. The fields vip, returnCard and tbId are shared by all paths, so a later attempt
 * overwrites an earlier one. Two timers can poll in the background: one reads the card reader, the
 * other waits up to 30 seconds for a face result from MainMenuForm.FroeVip.
 */
using PriroVex;
using CybeLix;
using DorraVik;
using MiraRen;
using VelleVel;
using JalnoVo;
using BravoVo.App_Code;
using BravoVo.MenuSetting;
using BravoVo.UserControls.TextBox;
using System;
using System.Drawing;
using System.Windows.Forms;
using PelroTor;

namespace BravoVo
{
    public class InputVip : Form
    {
        /// <summary>
        /// The member found by the last lookup. It is replaced by each ValidateVipInfo call and
        /// read by the caller through Vip once the dialog returns OK.
        /// </summary>
        private Vip vip;

        /// <summary>
        /// Data from the last IC card read. It stays null when the number was typed, which is what
        /// the IC-card rule in ValidateVipInfo checks.
        /// </summary>
        private ReturnICCard returnCard;

        /// <summary>
        /// Chooses the face path in GetVipByFace: false calls FaceFactory directly, true uses the
        /// serial-port device and the timer1 countdown.
        /// </summary>
        private bool FrogFaceEnable = false;

        /// <summary>
        /// Polling timer, created in InputVip_Shown only when auto-read is on. CloseCommon stops it
        /// and sets it to null so AutoAction_Tick does not restart it.
        /// </summary>
        private Timer AutoAction;

        /// <summary>
        /// Set as soon as a read returns card data, even if validation then fails. After that,
        /// AutoAction_Tick stops polling the reader.
        /// </summary>
        private bool isReadSuccess;

        /// <summary>
        /// When true, input comes through the txtTemp box and txtVipId is hidden.
        /// </summary>
        private bool ReaderCardFlag;

        /// <summary>
        /// The box every lookup reads from, reassigned in Load and SetVipId. Before Load it is a
        /// TextBox on no form with empty Text, so ValidateVipInfo returns false on it.
        /// </summary>
        private TextBox tbId = new TextBox();

        /// <summary>
        /// Callers can set this to false to skip the balance check in ValidateVipBalance.
        /// </summary>
        public bool IsCheckingmoney = true;

        /// <summary>
        /// Seconds left in the face-recognition countdown, reset to 30 when the countdown ends.
        /// </summary>
        private int TimeDown = 30;

        /// <summary>
        /// Time the first character was typed. It is static, so all instances share it, and
        /// OnEnterKeyAction uses it to tell a fast scanner from typing.
        /// </summary>
        public static DateTime dTime;

        private System.ComponentModel.IContainer components;

        private Panel panel7;

        private Label label2;

        private TextBox txtTemp;

        private UserControls.function.pageBorder pageBorder1;

        private UserControls.enterCon btn_ReadCard;

        private TextBoxFall txtVipId;

        private TalleNia_Controls.CustomControls.UFullBoardNum uFullBoardNum1;

        private UserControls.enterCon btnFace;

        private Label faceLabTip;

        private Timer timer1;

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams createParams = base.CreateParams;
                // Adds extended window style flags, plus one more when IsXpOr2003 is "true".
                createParams.ExStyle |= 33554432;
                if (_SysSetting.IsXpOr2003 == "true")
                {
                    createParams.ExStyle |= 524288;
                }
                return createParams;
            }
        }

        public Vip Vip
        {
            get
            {
                return vip;
            }
            set
            {
                vip = value;
            }
        }

        public ReturnICCard ReturnCard
        {
            get
            {
                return returnCard;
            }
            set
            {
                returnCard = value;
            }
        }

        public InputVip(bool readerCardFlag = false)
        {
            if (readerCardFlag)
            {
                // The constructor argument only picks which system setting decides reader mode; a
                // value of "1" turns it on.
                ReaderCardFlag = ((BufferList.GetSysSettingById("RetailPay_Vip_ReaderCardFlag").Value == "1") ? true : false);
            }
            else
            {
                ReaderCardFlag = ((BufferList.GetSysSettingById("Retail_Vip_ReaderCardFlag").Value == "1") ? true : false);
            }
            InitializeComponent();
            txtVipId.TextChanged += TxtVipId_TextChanged;
            // The face button is shown when face recognition is enabled. The frog-face setting
            // also shows it and switches GetVipByFace to the device path.
            btnFace.Visible = BufferList.PosEnableFaceRecognition;
            bool posEnableFrogFace = BufferList.PosEnableFrogFace;
            if (posEnableFrogFace)
            {
                FrogFaceEnable = posEnableFrogFace;
                btnFace.Visible = posEnableFrogFace;
            }
        }

        private void InputVip_Load(object sender, EventArgs e)
        {
            // Reader mode takes input through txtTemp. Otherwise the visible inner textBox of
            // txtVipId becomes tbId.
            if (ReaderCardFlag)
            {
                txtVipId.ReadOnly = true;
                txtVipId.Visible = false;
                label2.Visible = false;
                txtTemp.ReadOnly = false;
                tbId = txtTemp;
            }
            else
            {
                txtTemp.ReadOnly = true;
                txtVipId.ReadOnly = false;
                txtVipId.Visible = true;
                label2.Visible = true;
                tbId = txtVipId.textBox;
            }
            // Focus is set once, 200 ms after Load, and the timer stops itself on its first tick.
            Timer timer = new Timer();
            timer.Interval = 200;
            timer.Tick += delegate
            {
                if (ReaderCardFlag)
                {
                    txtTemp.Focus();
                    timer.Stop();
                }
                else
                {
                    tbId.Focus();
                    timer.Stop();
                }
            };
            timer.Start();
            // With Retail_OpenYs the prompt changes and face recognition is hidden, whatever the
            // constructor set.
            if (User.Retail_OpenYs)
            {
                label2.Text = "请输入卡号/手机号码";
                faceLabTip.Visible = false;
                btnFace.Visible = false;
            }
            // Resetting dTime makes a scan that arrives right after the dialog opens still fall
            // inside the 500 ms window.
            dTime = DateTime.Now;
        }

        public void OnCloseKeyAction()
        {
            CloseCommon(false);
        }

        public bool ValidateVipInfo(bool byVipId = false, bool IsScan = false)
        {
            // Empty input returns false without a message, so an Enter on a blank box does
            // nothing.
            string id = PosBaseUnit.ReplaceChar(tbId.Text);
            if (string.IsNullOrEmpty(id))
            {
                return false;
            }
            bool isValidate = true;
            // Offline, the lookup uses local data and cannot throw the ExceptionInfo handled
            // below. Online, lookups go through the server query.
            if (!MainMenuForm.isInternet)
            {
                vip = VipForm.VipHelper.GetLocalCardInfo(id, byVipId);
            }
            else
            {
                try
                {
                    // Reads via card or IC (byVipId true) search by card number only, while typed
                    // input lets the helper match card number or mobile.
                    vip = VipForm.VipHelper.GetVipByMobileOrId(id, "2", byVipId ? VipQueryEnum.CARDNO : VipQueryEnum.UNKNOWN);
                    if (vip == null)
                    {
                        MessageHelper.ShowInfo("此会员卡不存在。");
                        return false;
                    }
                    // Keeps the exact text entered, which may be a mobile number rather than the
                    // card Id.
                    vip.InputCode = id;
                }
                catch (ExceptionInfo exceptionInfo)
                {
                    // The exception's message is shown only when it asks to be shown. The lookup
                    // fails either way.
                    if (exceptionInfo.IsShow && !string.IsNullOrEmpty(exceptionInfo.Info))
                    {
                        MessageHelper.ShowInfo(exceptionInfo.Info);
                    }
                    return false;
                }
            }
            // Marks the member as swiped when OnEnterKeyAction judged the input a scan.
            if (IsScan && vip != null)
            {
                vip.IsSwipe = true;
            }
            if (!isValidate)
            {
                return false;
            }
            if (vip == null || string.IsNullOrEmpty(vip.Id))
            {
                MessageHelper.ShowInfo("此会员卡不存在。");
                tbId.SelectAll();
                return false;
            }
            // In Retail_OpenYs mode only status "2" is accepted, and none of the later expiry,
            // class or store checks run.
            if (User.Retail_OpenYs)
            {
                if (vip.Status != "2")
                {
                    MessageHelper.ShowInfo(string.Format("此会员卡{0}，不能使用。", vip.StatusName));
                    tbId.SelectAll();
                    return false;
                }
            }
            else
            {
                // Status codes map to messages: "0"/"1" not issued, "3" replaced, "4" lost, "5"
                // recovered. Anything else but "2" is invalid.
                if (vip.Status == "1" || vip.Status == "0")
                {
                    MessageHelper.ShowInfo("此会员卡未发卡，不能使用。");
                    tbId.SelectAll();
                    return false;
                }
                if (vip.Status == "3")
                {
                    MessageHelper.ShowInfo("此会员卡已补卡/换卡，不能使用。");
                    tbId.SelectAll();
                    return false;
                }
                if (vip.Status == "4")
                {
                    MessageHelper.ShowInfo("此会员卡已挂失，不能使用。");
                    tbId.SelectAll();
                    return false;
                }
                if (vip.Status == "5")
                {
                    MessageHelper.ShowInfo("此会员卡已回收，不能使用。");
                    tbId.SelectAll();
                    return false;
                }
                if (vip.Status != "2")
                {
                    MessageHelper.ShowInfo("此会员卡无效，不能使用。");
                    return false;
                }
                // An EndDate of 1900-1-1 0:00 means no expiry check. Dates are compared without
                // time, so a card ending today is still accepted today.
                if (vip.EndDate != null && vip.EndDate != "" && DateTime.Parse(vip.EndDate) != DateTime.Parse("1900-1-1 0:00:00"))
                {
                    if (DateTime.Parse(DateTime.Parse(vip.EndDate).ToShortDateString()) < DateTime.Parse(DateTime.Now.ToShortDateString()))
                    {
                        MessageHelper.ShowInfo("此会员卡已过期，不能使用。");
                        tbId.SelectAll();
                        return false;
                    }
                }
                // An IC card (CardFlag "2") found by typed number is refused unless a card was
                // actually read (returnCard set) or VipUseICCardMustSwingCard is "0". A read card
                // that fails validation is cleared from returnCard.
                if (vip.CardFlag == "2" && returnCard == null && BufferList.GetSysSettingById("VipUseICCardMustSwingCard").Value != "0")
                {
                    MessageHelper.ShowInfo("此卡类型为IC卡，不能手工输入卡号，请先读卡。");
                    tbId.SelectAll();
                    return false;
                }
                // The class is loaded after vip is assigned because ValidateVipBalance reads
                // vip.VipClsMode.SavingFlag. A missing class stops the lookup.
                Vip = vip;
                vip.VipClsMode = new VipClsBLL().Load(vip.VipClsId, User.Retail_OpenYs, vip);
                if (vip.VipClsMode == null || vip.VipClsMode.VipClsCardFlag == null)
                {
                    MessageHelper.ShowInfo("该卡会员类别没有同步下来，请同步数据。");
                    return false;
                }
                string value = BufferList.GetSysSettingById("Vip_OpenCarStride").Value;
                // Cross-store use is refused only when the class card flag is not "0", the card's
                // branch differs from this POS branch, and Vip_OpenCarStride is "0".
                if (vip.VipClsMode.VipClsCardFlag != "0" && !vip.BranchId.Trim().Equals(User.posBranchId) && value == "0")
                {
                    MessageHelper.ShowInfo("当前卡不允许跨店使用。");
                    tbId.SelectAll();
                    return false;
                }
                // Classes with SuperBranchGrantFlag "1" need a grant record for this branch. The
                // message echoes the input id.
                if (vip.VipClsMode.SuperBranchGrantFlag == "1" && !new VipClsBranchGrantBLL().IsExistsVipClsBranchGrant(vip.VipClsId, User.posBranchId))
                {
                    MessageHelper.ShowInfo("此会员卡[" + id + "]不能在当前机构使用，请重新输入。");
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Refuses a zero or negative balance only when Retail_RetailByVipBalance_Flag is "0". For
        /// example, a balance of 0.0 is refused, but 0.01 passes.
        /// </summary>
        private bool ValidateVipBalance(double balance)
        {
            if (IsCheckingmoney)
            {
                string value = BufferList.GetSysSettingById("Retail_RetailByVipBalance_Flag").Value;
                if (!User.Retail_OpenYs)
                {
                    // Outside Retail_OpenYs the balance rule applies only to classes with
                    // SavingFlag "1", so non-saving cards pass with any balance.
                    if (value.Equals("0") && balance <= 0.0 && vip.VipClsMode.SavingFlag == "1")
                    {
                        MessageHelper.ShowInfo("此会员卡余额不足，不能刷卡消费。");
                        tbId.SelectAll();
                        return false;
                    }
                }
                else if (value.Equals("0") && balance <= 0.0)
                {
                    MessageHelper.ShowInfo("此会员卡余额不足，不能刷卡消费。");
                    tbId.SelectAll();
                    return false;
                }
            }
            return true;
        }

        private void TxtVipId_TextChanged(object sender, EventArgs e)
        {
            // Records the time only when the box goes from empty to one character, marking the
            // start of an entry.
            if (!string.IsNullOrEmpty(txtVipId.Text.Trim()) && txtVipId.Text.Trim().Length == 1)
            {
                dTime = DateTime.Now;
            }
        }

        public void OnEnterKeyAction()
        {
            Share.DebugLog("-----------------开始获取会员-------------");
            if (!(tbId.Text.Trim() == ""))
            {
                DateTime now = DateTime.Now;
                TimeSpan timeSpan = now.Subtract(dTime);
                bool IsScan = false;
                // Input counts as a scan when it has 19 characters after removing '#' and was
                // entered within 500 ms of the first character. For example, 19 digits in 200 ms
                // sets IsSwipe, while the same digits typed over 5 seconds do not.
                if (txtVipId.Text.Trim().Replace("#", "").Length == 19 && timeSpan.TotalMilliseconds < 500)
                {
                    IsScan = true;
                }
                // The && order matters: vip is only set after ValidateVipInfo succeeds, so the
                // balance is read only then.
                if (ValidateVipInfo(false, IsScan) && ValidateVipBalance(vip.Balance))
                {
                    Share.Log("零售手输会员卡--卡号：" + vip.Id + "，类别：" + vip.VipClsId + "，余额：" + vip.Balance, true);
                    Share.DebugLog("-----------------获取会员结束-------------");
                    CloseCommon();
                }
            }
        }

        private void txtVipId_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return && !tbId.Text.Equals(""))
            {
                OnEnterKeyAction();
            }
        }

        private void btn_ReadCard_Click(object sender, EventArgs e)
        {
            ReadVipCard();
        }

        /// <summary>
        /// Reads a card, puts its Id into tbId, and validates it by card number. Failed validation
        /// clears returnCard so a later typed entry is judged as typed.
        /// </summary>
        private void ReadVipCard()
        {
            try
            {
                returnCard = ICCardService.ReaderCard(true);
                if (returnCard != null)
                {
                    isReadSuccess = true;
                    tbId.Text = returnCard.Id;
                    if (ValidateVipInfo(true) && ValidateVipBalance(vip.Balance))
                    {
                        Vip.IsSwipe = true;
                        Share.Log("零售刷会员卡--卡号：" + vip.Id + "，余额：" + vip.Balance, true);
                        CloseCommon();
                    }
                    else
                    {
                        returnCard = null;
                    }
                }
            }
            catch (Exception ex)
            {
                // While auto-read polls every second, read errors are not shown or logged, which
                // keeps an empty reader from popping up a message each tick.
                if (!ICCardService.IsAuto)
                {
                    LogRecorder.AddExceptionRec("InputVip", "ReadVipCard", "", "读取IC卡信息失败:", ex, "");
                    MessageHelper.ShowInfo("读取IC卡信息失败:" + ex.Message);
                }
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Only key-down messages trigger actions: F1 reads a card, Enter looks up, Escape
            // cancels, and F2 starts face recognition only when its button is visible.
            if (msg.Msg == 256 || msg.Msg == 260)
            {
                switch (keyData)
                {
                    case Keys.F1:
                        ReadVipCard();
                        break;
                    case Keys.Return:
                        OnEnterKeyAction();
                        break;
                    case Keys.Escape:
                        CloseCommon(false);
                        break;
                    case Keys.F2:
                        if (btnFace.Visible)
                        {
                            GetVipByFace();
                        }
                        break;
                }
            }
            // In reader mode each letter or digit key (Keys A–Z, top-row 0–9, numpad 0–9) starts a
            // new timer. That timer clears txtTemp 900 ms later, so partial input does not build
            // up between card swipes.
            if (ReaderCardFlag)
            {
                Timer timer = new Timer();
                timer.Interval = 900;
                timer.Tick += delegate
                {
                    timer.Stop();
                    txtTemp.Text = "";
                };
                int keyCode = Convert.ToInt32(keyData);
                if ((keyCode >= 65 && keyCode <= 90) || (keyCode >= 48 && keyCode <= 57) || (keyCode >= 96 && keyCode <= 105))
                {
                    timer.Start();
                }
                // Enter with input present stops only the timer created in this call.
                if (keyCode == 13 && !tbId.Text.Equals(""))
                {
                    timer.Stop();
                }
            }
            // The key is still passed to the base, so it also reaches the focused box.
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void txtTemp_TextChanged(object sender, EventArgs e)
        {
            // Every text change in reader mode schedules a clear of txtTemp 900 ms later.
            if (ReaderCardFlag)
            {
                Timer timer = new Timer();
                timer.Interval = 900;
                timer.Tick += delegate
                {
                    timer.Stop();
                    txtTemp.Text = "";
                };
                timer.Start();
            }
        }

        private void uFullBoardNum1_eleClearClick(object sender, EventArgs e)
        {
            tbId.Text = "";
        }

        private void uFullBoardNum1_elecloseClick(object sender, EventArgs e)
        {
            CloseCommon(false);
        }

        private void uFullBoardNum1_eleenterClick(object sender, EventArgs e)
        {
            // The on-screen Enter key validates like a typed entry, never as a scan.
            if (tbId.Text.Trim() != "" && ValidateVipInfo() && ValidateVipBalance(vip.Balance))
            {
                Share.Log("零售手输会员卡--卡号：" + vip.Id + "，类别：" + vip.VipClsId + "，余额：" + vip.Balance, true);
                CloseCommon();
            }
        }

        private void uFullBoardNum1_eleHandOutClick(object sender, EventArgs e)
        {
        }

        private void btnFace_Click(object sender, EventArgs e)
        {
            GetVipByFace();
        }

        /// <summary>
        /// The frog-face path only starts the device and timer1. The result arrives later through
        /// timer1_Tick and GetVipByFroeVip.
        /// </summary>
        private void GetVipByFace()
        {
            if (!FrogFaceEnable)
            {
                string personId = FaceFactory.GetPersonId(null);
                if (!string.IsNullOrEmpty(personId))
                {
                    // The face match returns a vip whose Id is then looked up again by card number
                    // in ValidateVipInfo, which replaces this.vip.
                    Vip vip = VipForm.VipHelper.GetVipByMobileOrId(personId, "", VipQueryEnum.FACE);
                    if (vip != null)
                    {
                        this.vip = vip;
                        tbId.Text = vip.Id;
                        if (ValidateVipInfo(true) && ValidateVipBalance(this.vip.Balance))
                        {
                            Share.Log("人脸识别--卡号：" + this.vip.Id + "，余额：" + this.vip.Balance, true);
                            CloseCommon();
                        }
                    }
                }
            }
            else if (MainMenuForm.OpenFrogFaceCom)
            {
                // Starts face capture on the device, then timer1 checks each second for a result.
                KmQwCommBLL.OpenVipFaceSwiping();
                timer1.Enabled = true;
            }
            else
            {
                MessageHelper.ShowInfo("青蛙端口连接开启错误,请先确保端口正确！");
            }
        }

        /// <summary>
        /// Counts down from 30, one tick per second. When it reaches 0, the next tick restores the
        /// buttons and resets to 30.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (TimeDown == 0)
            {
                timer1.Stop();
                faceLabTip.Visible = false;
                btn_ReadCard.Enabled = true;
                btnFace.Enabled = true;
                timer1.Enabled = false;
                TimeDown = 30;
            }
            else if (MainMenuForm.FroeVip != null && MainMenuForm.FroeVip.tag == "hyjg" && MainMenuForm.FroeVip.vipcardno.Equals("xxxxxxxxxxx"))
            {
                // A result matching this fixed vipcardno is reported as not a member, and the
                // countdown ends on the next tick.
                TimeDown = 0;
                MessageHelper.ShowInfo("刷脸信息不是会员！");
            }
            else
            {
                faceLabTip.Visible = true;
                btn_ReadCard.Enabled = false;
                btnFace.Enabled = false;
                faceLabTip.Text = "正在获取刷脸信息，请稍等 " + TimeDown + "S";
                TimeDown--;
                // A tagged result ends the countdown and looks up its card number at once.
                if (MainMenuForm.FroeVip != null && MainMenuForm.FroeVip.tag == "hyjg")
                {
                    TimeDown = 0;
                    GetVipByFroeVip(MainMenuForm.FroeVip);
                }
            }
        }

        /// <summary>
        /// Closes through CloseCommon, so an auto-read timer, if running, is stopped as well.
        /// </summary>
        private void GetVipByFroeVip(FroeVip froeVip)
        {
            // The member is found by the device's card number, using local data when offline, then
            // checked like any other read.
            Vip vip = null;
            if (!MainMenuForm.isInternet)
            {
                vip = VipForm.VipHelper.GetLocalCardInfo(froeVip.vipcardno, false);
            }
            else
            {
                vip = VipForm.VipHelper.GetVipByMobileOrId(froeVip.vipcardno, "", VipQueryEnum.FACE);
            }
            if (vip != null)
            {
                this.vip = vip;
                tbId.Text = vip.Id;
                if (ValidateVipInfo(true) && ValidateVipBalance(this.vip.Balance))
                {
                    Share.Log("人脸识别--卡号：" + this.vip.Id + "，余额：" + this.vip.Balance, true);
                    CloseCommon();
                }
            }
        }

        private void InputVip_Shown(object sender, EventArgs e)
        {
            bool autoRead = BufferList.GetSysSettingById("IC_AutoRead").Value == "1";
            // The non-short-circuit & calls ValidateSetting even when auto-read is off. IsAuto is
            // static, so it is shared with every other user of ICCardService.
            if (ICCardService.ValidateSetting(true) & autoRead)
            {
                AutoAction = new Timer();
                AutoAction.Tick += AutoAction_Tick;
                AutoAction.Interval = 1000;
                AutoAction.Start();
                ICCardService.IsAuto = true;
            }
            else
            {
                ICCardService.IsAuto = false;
            }
        }

        private void AutoAction_Tick(object sender, EventArgs e)
        {
            // Stopping before the read keeps ticks from overlapping while ReadVipCard blocks or
            // shows a message.
            AutoAction.Stop();
            if (!isReadSuccess)
            {
                ReadVipCard();
                // A successful read closes the dialog and sets AutoAction to null, so this check
                // stops polling after close.
                if (AutoAction != null)
                {
                    AutoAction.Start();
                }
            }
        }

        /// <summary>
        /// true gives OK, meaning a member was accepted. false gives Cancel, used by Escape and the
        /// close key.
        /// </summary>
        public void CloseCommon(bool result = true)
        {
            if (AutoAction != null)
            {
                AutoAction.Stop();
                AutoAction = null;
            }
            if (result)
            {
                base.DialogResult = DialogResult.OK;
            }
            else
            {
                base.DialogResult = DialogResult.Cancel;
            }
            Close();
        }

        public void SetVipId(string vipId)
        {
            if (!ReaderCardFlag)
            {
                // Only applies outside reader mode, where the typed box is the input.
                txtVipId.textBox.Text = vipId;
                tbId = txtVipId.textBox;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            panel7 = new Panel();
            faceLabTip = new Label();
            btnFace = new UserControls.enterCon();
            txtVipId = new TextBoxFall();
            btn_ReadCard = new UserControls.enterCon();
            label2 = new Label();
            txtTemp = new TextBox();
            uFullBoardNum1 = new TalleNia_Controls.CustomControls.UFullBoardNum();
            pageBorder1 = new UserControls.function.pageBorder();
            timer1 = new Timer(components);
            panel7.SuspendLayout();
            SuspendLayout();
            // panel7
            panel7.BackColor = Color.FromArgb(246, 246, 246);
            panel7.Controls.Add(faceLabTip);
            panel7.Controls.Add(btnFace);
            panel7.Controls.Add(txtVipId);
            panel7.Controls.Add(btn_ReadCard);
            panel7.Controls.Add(label2);
            panel7.Location = new Point(3, 31);
            panel7.Name = "panel7";
            panel7.Size = new Size(642, 94);
            panel7.TabIndex = 38;
            // faceLabTip
            faceLabTip.AutoSize = true;
            faceLabTip.ForeColor = Color.Red;
            faceLabTip.Location = new Point(431, 20);
            faceLabTip.Name = "faceLabTip";
            faceLabTip.Size = new Size(137, 12);
            faceLabTip.TabIndex = 121;
            faceLabTip.Text = "人脸识别请求中。。。。";
            faceLabTip.Visible = false;
            // btnFace
            btnFace.BackgroundImage = Properties.Resources.btn_blue;
            btnFace.BackgroundImageLayout = ImageLayout.Stretch;
            btnFace.defaultBackImage = Properties.Resources.btn_blue;
            btnFace.IsActive = 0;
            btnFace.labColor = Color.White;
            btnFace.labFont = new Font("微软雅黑", 10.5f, FontStyle.Regular, GraphicsUnit.Point, 134);
            btnFace.labImageLayout = ImageLayout.Stretch;
            btnFace.labStrText = "人脸识别(F2)";
            btnFace.Location = new Point(548, 52);
            btnFace.Margin = new Padding(0);
            btnFace.Name = "btnFace";
            btnFace.Size = new Size(90, 38);
            btnFace.TabIndex = 120;
            btnFace.Click += btnFace_Click;
            // txtVipId
            txtVipId.BorderColor = Color.FromArgb(197, 197, 197);
            txtVipId.Font = new Font("微软雅黑", 12.5f);
            txtVipId.Location = new Point(8, 52);
            txtVipId.Margin = new Padding(0);
            txtVipId.MaxLength = 200;
            txtVipId.Multiline = false;
            txtVipId.Name = "txtVipId";
            txtVipId.PasswordChar = '\0';
            txtVipId.ReadOnly = false;
            txtVipId.Size = new Size(422, 38);
            txtVipId.TabIndex = 118;
            txtVipId.TextAlignn = HorizontalAlignment.Left;
            txtVipId.TextIndex = 0;
            txtVipId.UseSystemPasswordChar = false;
            // btn_ReadCard
            btn_ReadCard.BackgroundImage = Properties.Resources.btn_blue;
            btn_ReadCard.BackgroundImageLayout = ImageLayout.Stretch;
            btn_ReadCard.defaultBackImage = Properties.Resources.btn_blue;
            btn_ReadCard.IsActive = 0;
            btn_ReadCard.labColor = Color.White;
            btn_ReadCard.labFont = new Font("微软雅黑", 10.5f, FontStyle.Regular, GraphicsUnit.Point, 134);
            btn_ReadCard.labImageLayout = ImageLayout.Stretch;
            btn_ReadCard.labStrText = "读IC卡(F1)";
            btn_ReadCard.Location = new Point(455, 52);
            btn_ReadCard.Margin = new Padding(0);
            btn_ReadCard.Name = "btn_ReadCard";
            btn_ReadCard.Size = new Size(90, 38);
            btn_ReadCard.TabIndex = 117;
            btn_ReadCard.Click += btn_ReadCard_Click;
            // label2
            label2.AutoSize = true;
            label2.BackColor = Color.Transparent;
            label2.Font = new Font("宋体", 12f, FontStyle.Bold);
            label2.Location = new Point(5, 23);
            label2.Name = "label2";
            label2.Size = new Size(230, 16);
            label2.TabIndex = 38;
            label2.Text = "请输入卡号/手机号码/姓名：";
            // txtTemp
            txtTemp.BackColor = SystemColors.Window;
            txtTemp.Location = new Point(79, 232);
            txtTemp.Name = "txtTemp";
            txtTemp.Size = new Size(100, 21);
            txtTemp.TabIndex = 74;
            txtTemp.TextChanged += txtTemp_TextChanged;
            // uFullBoardNum1
            uFullBoardNum1.BackColor = Color.FromArgb(246, 246, 246);
            uFullBoardNum1.Location = new Point(5, 128);
            uFullBoardNum1.Margin = new Padding(0);
            uFullBoardNum1.Name = "uFullBoardNum1";
            uFullBoardNum1.ShowType = "1";
            uFullBoardNum1.Size = new Size(640, 220);
            uFullBoardNum1.TabIndex = 77;
            uFullBoardNum1.eleClearClick += uFullBoardNum1_eleClearClick;
            uFullBoardNum1.elecloseClick += uFullBoardNum1_elecloseClick;
            uFullBoardNum1.eleenterClick += uFullBoardNum1_eleenterClick;
            // pageBorder1
            pageBorder1.BackColor = Color.White;
            pageBorder1.Dock = DockStyle.Fill;
            pageBorder1.labStrText = "会员";
            pageBorder1.Location = new Point(0, 0);
            pageBorder1.Margin = new Padding(0);
            pageBorder1.Name = "pageBorder1";
            pageBorder1.ShowClose = false;
            pageBorder1.Size = new Size(650, 355);
            pageBorder1.TabIndex = 75;
            pageBorder1.TitleBackColor = Color.FromArgb(97, 116, 140);
            // timer1
            timer1.Interval = 1000;
            timer1.Tick += timer1_Tick;
            // InputVip
            AutoScaleDimensions = new SizeF(6f, 12f);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.FromArgb(183, 221, 240);
            ClientSize = new Size(650, 355);
            Controls.Add(uFullBoardNum1);
            Controls.Add(panel7);
            Controls.Add(txtTemp);
            Controls.Add(pageBorder1);
            ForeColor = Color.Black;
            FormBorderStyle = FormBorderStyle.None;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "InputVip";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "输入会员";
            Load += InputVip_Load;
            Shown += InputVip_Shown;
            panel7.ResumeLayout(false);
            panel7.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
