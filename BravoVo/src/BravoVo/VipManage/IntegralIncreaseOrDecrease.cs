/*
 * A WinForms control that lets an operator adjust a member's points by hand. A member is loaded
 * from a typed number, an IC card read or face recognition. ValidateVipInfo fills the shared vip
 * field and SetVipText shows it. Confirming validates again by Id, checks the entered amounts,
 * sends the signed net change to the server, then updates the labels and prints a receipt. The vip
 * field and the IsICCard flag are shared by all handlers: card reads set the flag and any key in
 * the card box clears it. Adjustments are refused while offline.
 */
using JalnoVo;
using BravoVo.MenuSetting;
using BravoVo.UserControls.Btn;
using BravoVo.VipForm;
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using BravoVo.App_Code;
using PelroTor;

namespace BravoVo.VipManage
{
    /// <summary>
    /// Implements the parent page's child-control interfaces, so the parent drives hotkeys, first
    /// focus, automatic reads, confirmation and page switching through the methods below.
    /// </summary>
    public class IntegralIncreaseOrDecrease : UserControl, IVipManageRegisterHotKey, IVipManageChildControlFirstToDo, IVipManageChildControlLeaveToDo, IVipManageChildControlConfirmToDo, IVipManageChildControlAutoToDo
    {
        /// <summary>
        /// Every lookup and the server request read this trimmed text. It can hold a mobile number
        /// before a lookup and holds the member Id after SetVipText writes it back.
        /// </summary>
        public string VipId
        {
            get { return this.txtVipId.Text.Trim(); }
        }

        /// <summary>
        /// 判断控件的获取是否是IC卡读取的
        /// </summary>
        private bool IsICCard = false;
        /// <summary>
        /// The member from the latest lookup. It is null after ClearData and starts as an empty
        /// Vip, so the first Leave check compares against an empty Id instead of null.
        /// </summary>
        private Vip vip = new Vip();
        /// <summary>
        /// The latest card read result. Only its Id and Balance are used.
        /// </summary>
        private ReturnICCard returnCard = new ReturnICCard();

        private System.ComponentModel.IContainer components = null;
        private TableLayoutPanel tableLayoutPanel1;
        private TableLayoutPanel tableLayoutPanel3;
        private UserControls.VipManage.TextBoxFlower txtVipId;
        private Label label6;
        private Panel panel2;
        private UserControls.VipManage.TextBoxFlower txtIntegralDecrease;
        private TableLayoutPanel tableLayoutPanel2;
        private Label lblVipId;
        private Label lblVipName;
        private Label lblPhoneNum;
        private Label lblBranchId;
        private Label label3;
        private Label label4;
        private Label label5;
        private Label label13;
        private BtnTwo btnReadCard;
        private Label lblCardId;
        private Label lblCardName;
        private Label lblPhoneNumber;
        private Label lblBranch;
        private Label lblTotalConsAmt;
        private Label lblTotalIntegral;
        private Label lblIntegral;
        private Label lblBalance;
        private UserControls.FullBoardNum fullBoardNum1;
        private Panel panel1;
        private BtnTwo btnFace;
        private Label label7;
        private Label label2;
        private UserControls.VipManage.TextBoxFlower txtIntegralIncrease;

        public IntegralIncreaseOrDecrease()
        {
            InitializeComponent();
            // One border style instance is shared by all three entry boxes.
            var styleOfTextbox = new UserControls.VipManage.TextBoxBorderStyle()
            {
                Color = Color.FromArgb(197, 197, 197),
                Style = ButtonBorderStyle.Solid,
                Width = 1
            };
            this.txtVipId.FlowerBorderStyle = styleOfTextbox;
            // The face button exists only when face recognition is enabled. The Ctrl+W hotkey
            // follows the same visibility.
            btnFace.Visible = BufferList.PosEnableFaceRecognition;
            this.txtIntegralIncrease.FlowerBorderStyle = styleOfTextbox;
            this.txtIntegralDecrease.FlowerBorderStyle = styleOfTextbox;
            this.Load += IntegralIncreaseOrDecrease_Load;
            this.txtVipId.KeyDown +=txtVipId_KeyDown;
            this.txtVipId.Leave += txtVipId_Leave;
            this.btnReadCard.eleClick += btnReadCard_eleClick;
            fullBoardNum1.eleClearClick += fullBoardNum1_eleClearClick;
            fullBoardNum1.eleEnClick += fullBoardNum1_eleEnClick;
            fullBoardNum1.eleNumClick += fullBoardNum1_eleNumClick;
            fullBoardNum1.eleenterClick+=fullBoardNum1_eleenterClick;
            // NextStep is what KeyBoardEnter calls when the on-screen Enter is pressed in the card
            // box.
            txtVipId.NextStep = () => ReceiveVipInfo();
        }

        /// <summary>
        /// The on-screen Enter only acts while the card number box has focus. The other boxes
        /// ignore it.
        /// </summary>
        private void KeyBoardEnter() {
            // Focus lands on the inner text box of the card control, so the comparison is made
            // against that inner box and not the wrapper.
            var txtBox = this.GetFocusedControl();
            if (txtBox == this.txtVipId.textBox)
            {
                this.txtVipId.NextStep();
            }
        }

        private void IntegralIncreaseOrDecrease_Load(object sender, EventArgs e)
        {
            this.txtVipId.Focus();
            // This mode uses one signed points field, so the decrease label and box are hidden.
            if (User.Retail_OpenYs) {
                label2.Text = "调积分：";
                label7.Visible = false;
                txtIntegralDecrease.Visible = false;
            }
        }

        private void txtVipId_KeyDown(object sender, KeyEventArgs e)
        {
            // Any key typed in the card box marks the number as typed, not read from a card, so
            // the IC-card-only check in ValidateVipInfo applies again.
            this.IsICCard = false;
            // KeyDown fires before the key changes the text, so both checks see the text as it
            // was. For example, typing the first digit into an empty box still clears the display.
            if (e.KeyCode == Keys.Return && !this.VipId.Equals(""))
            {
                ReceiveVipInfo();
            }
            if (string.IsNullOrWhiteSpace(this.txtVipId.Text))
            {
                ClearData();
            }
        }

        private void txtVipId_Leave(object sender, EventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(this.txtVipId.Text))
            {
                // Only looks the member up again when the typed number differs from the loaded
                // member. An IC card read is skipped because the lookup has already run and a
                // manual lookup would reject an IC card that must be swiped.
                if ((vip == null || vip.Id != this.txtVipId.Text) && !IsICCard)
                {
                    ReceiveVipInfo();
                }
            }
            if (string.IsNullOrWhiteSpace(this.txtVipId.Text))
            {
                ClearData();
            }
        }

        /// <summary>
        /// 获取会员信息
        /// </summary>
        private void ReceiveVipInfo()
        {
            // Only ExceptionInfo is caught here. Any other exception leaves this method.
            try
            {
                string msg = string.Empty;
                // byVipId is left false, so when online the typed text is matched by mobile
                // number.
                ValidateVipInfo(out msg);
                // A failed validation clears the whole display and sets vip to null. Later code
                // checks vip for null for this reason.
                if (msg != "")
                {
                    MessageHelper.ShowInfo(msg);
                    this.txtVipId.SelectAll();
                    ClearData();
                    return;
                }

                SetVipText(out msg);
                if (msg != "")
                {
                    MessageHelper.ShowInfo(msg);
                    this.txtVipId.SelectAll();
                    this.txtVipId.Focus();
                }
            }
            catch (ExceptionInfo ex)
            {
                // An ExceptionInfo without IsShow, or with an empty Info, is dropped without any
                // message.
                if (ex.IsShow && !string.IsNullOrEmpty(ex.Info))
                {
                    MessageHelper.ShowInfo(ex.Info);
                }
            }
        }

        /// <summary>
        /// 验证会员信息
        /// </summary>
        private void ValidateVipInfo(out string msg, bool byVipId = false)
        {
            msg = string.Empty;
            // VipId is trimmed, so a box holding only spaces is treated as empty.
            if (this.VipId == "")
            {
                msg = "请输入卡号。";
                return;
            }

            if (!MainMenuForm.isInternet)
            {
                vip = VipHelper.GetLocalCardInfo(this.VipId, byVipId);
                // Offline, only cards whose CardFlag is "2" pass, and they are looked up locally.
                // Any other card is refused here, before the existence check.
                if (vip != null && vip.CardFlag != "2")
                {
                    msg = "当前为断网状态，非IC卡不允许增减积分。";
                    return;
                }
            }
            else
            {
                // byVipId picks lookup by Id. Without it the typed text is matched by mobile.
                vip = VipHelper.GetVipByMobileOrId(this.VipId, "", byVipId ? VelleVel.VipQueryEnum.Id : VelleVel.VipQueryEnum.ByMobile);
            }
            // Covers a member not found online, and an offline lookup that returned nothing.
            if (vip == null || string.IsNullOrEmpty(vip.Id))
            {
                msg = "此卡【" + VipId + "】不存在,请重新输入。";
                return;
            }
            // An IC card entered by hand is refused unless the setting "VipUseICCardMustSwingCard"
            // is "0". IsICCard is what tells a card read apart from typing.
            if (vip.VipCardFlag == VelleVel.Vip.VipCardFlags.IC卡 && !IsICCard && BufferList.GetSysSettingById("VipUseICCardMustSwingCard").Value != "0")
            {
                msg = "此卡类型为IC卡，不能手工输入卡号，请读卡。";
                return;
            }
            // The class mode is loaded only when the member has a class id. Otherwise VipClsMode
            // keeps what the lookup returned.
            if (!string.IsNullOrEmpty(vip.VipClsId))
            {
                vip.VipClsMode = new DorraVik.VipClsBLL().Load(vip.VipClsId);
            }
            // Only status "2" may change points. Every other status returns a message, and the
            // message is worded differently when Retail_OpenYs is set.
            if (vip.Id != null && vip.Status != "2")
            {
                if (User.Retail_OpenYs)
                {
                    msg = string.Format("此卡{0}，不能增减积分。", vip.StatusName);
                    return;
                }
                else
                {
                    // Statuses "0" and "1" both mean not issued, "3" invalid, "4" reported lost
                    // and "5" recovered. Any other status gets the invalid message.
                    if (vip.Status == "1" || vip.Status == "0")
                    {
                        msg = "此卡未发卡，不能增减积分。";
                        return;
                    }
                    else if (vip.Status == "3")
                    {
                        msg = "此卡无效，不能增减积分。";
                        return;
                    }
                    else if (vip.Status == "4")
                    {
                        msg = "此卡已挂失，不能增减积分。";
                        return;
                    }
                    else if (vip.Status == "5")
                    {
                        msg = "此卡已回收，不能增减积分。";
                        return;
                    }
                    else
                    {
                        msg = "此卡无效，不能增减积分。";
                        return;
                    }
                    
                }
               
            }
        }

        /// <summary>
        /// 设置会员信息
        /// </summary>
        private void SetVipText(out string msg ,bool isReturnFunc = false)
        {
            msg = string.Empty;
            // When this setting is "0" the full mobile number is shown. Any other value takes the
            // masking branch below.
            if (BufferList.GetSysSettingById("Retail_Vip_BrowseVip_CurrentBranch").Value == "0")
            {
                this.lblPhoneNumber.Text = vip.Mobile.Trim();
            }
            else if (vip.Mobile.Length >= 11)
            {
                // Masks all but characters 7 to 10, e.g. "13812345678" shows "*******5678". A
                // number shorter than 11 characters leaves the label unchanged.
                this.lblPhoneNumber.Text = "*******" + vip.Mobile.Substring(7, 4);
            }

            // In Retail_OpenYs mode the branch name already carried on vip is used. Otherwise the
            // branch is loaded by its trimmed id.
            if (vip.BranchId != null && vip.BranchId != "")
            {
                if (User.Retail_OpenYs)
                {
                    this.lblBranch.Text = "[" + vip.BranchId + "]" + vip.BranchName;
                }
                else
                {
                    Branch branch = new DorraVik.BranchBLL().Load(vip.BranchId.Trim());
                    this.lblBranch.Text = "[" + vip.BranchId.Trim() + "]" + branch.Name;
                }
            }
            else
            {
                this.lblBranch.Text = "";
            }

            // The entry boxes are reset only when a different member is loaded, so redisplaying
            // the same member keeps what the user typed.
            if (this.lblCardId.Text == "" || this.lblCardId.Text != vip.Id)
            {
                // Writing the member Id back into the card box is why a later confirm can look the
                // member up by Id.
                this.txtVipId.Text = vip.Id;
                this.txtIntegralDecrease.Text = vip.Balance.ToString("f2");
                this.txtIntegralIncrease.Text = "0";
                // This overwrites the balance written two lines above, so the decrease box always
                // ends as "0".
                this.txtIntegralDecrease.Text = "0";
                this.txtIntegralIncrease.Focus();
            }
            this.lblCardId.Text = vip.Id;
            this.lblCardName.Text = vip.VipName;
            // After a successful card read this is the balance stored on the card, because
            // ReadCard overwrote vip.Balance.
            this.lblBalance.Text = vip.Balance.ToString("f2");
            this.lblTotalConsAmt.Text = vip.TotalConsAmt.ToString("f2");
            this.lblTotalIntegral.Text = vip.TotalIntegral.ToString("f2");
            this.lblIntegral.Text = vip.Integral.ToString("f2");
        }

        /// <summary>
        /// 清理文本输入框内容
        /// </summary>
        private void ClearData()
        {
            // Focus returns to the card box first, so the operator can type the next number at
            // once.
            this.txtVipId.FocusAndSelectAll();
            this.lblCardId.Text = "";
            this.lblCardName.Text = "";
            this.lblPhoneNumber.Text = "";
            this.lblBranch.Text = "";
            this.lblTotalConsAmt.Text = "";
            this.lblTotalIntegral.Text = "";
            this.lblIntegral.Text = "";
            this.lblBalance.Text = "";
            this.txtIntegralIncrease.Text = "";
            this.txtIntegralDecrease.Text = "";
            // Setting vip to null makes the next Leave event look the member up again.
            this.vip = null;
        }

        /// <summary>
        /// 读取IC卡
        /// </summary>
        private void btnReadCard_eleClick(object sender, EventArgs e)
        {
            // The button and the F2 hotkey share one path.
            ButtonAndKeyFunc();
        }

        private void ButtonAndKeyFunc() {
            // The flag is set before the read so that ValidateVipInfo accepts an IC card. It stays
            // true until a key is pressed in the card box.
            IsICCard = true;
            ReadCard();
            var msg = string.Empty;
            // Display is only refreshed when the read produced a member. A failed validation has
            // already cleared the screen.
            if (vip != null && !string.IsNullOrEmpty(vip.Id))
            {
                SetVipText(out msg);
                if (msg != "")
                {
                    MessageHelper.ShowInfo(msg);
                    this.txtVipId.SelectAll();
                    this.txtVipId.Focus();
                }
            }
        }

        /// <summary>
        /// 读取IC卡
        /// </summary>
        public void ReadCard()
        {
            try
            {
                returnCard = ICCardService.ReaderCard(true);
                // A null result or an empty Id changes neither the box nor vip, so
                // ButtonAndKeyFunc then redisplays whatever member was already loaded.
                if (returnCard != null && !string.IsNullOrEmpty(returnCard.Id))
                {
                    this.txtVipId.Text = returnCard.Id;
                    Share.Log("增减积分读IC卡 卡号：" + returnCard.Id + "，卡内余额:" + returnCard.Balance.ToString(), true);
                    string result;
                    // The card supplies a member Id, so the lookup runs by Id and not by mobile
                    // number.
                    ValidateVipInfo(out result, byVipId: true);
                    if (result != "")
                    {
                        MessageHelper.ShowInfo(result);
                        this.txtVipId.SelectAll();
                        ClearData();
                    }
                    else
                    {
                        // After a successful read, the balance stored on the card replaces the
                        // balance from the lookup.
                        vip.Balance = returnCard.Balance;
                    }
                }
            }
            catch (Exception ex)
            {
                // When ICCardService.IsAuto is set, read failures stay silent and nothing is
                // logged.
                if (ICCardService.IsAuto)
                {
                    return;
                }
                Share.Log("会员信息读取IC卡信息失败" + ex.Message, false);
                PriroVex.LogRecorder.AddExceptionRec("IntegralIncreaseOrDecrease", "IntegralIncreaseOrDecrease", "", "读取IC卡信息失败", ex);
                MessageHelper.ShowInfo("读取IC卡信息失败:" + ex.Message + "。");
            }
        }

        private void btnVipSave_eleClick(object sender, EventArgs e)
        {
            ConfrimIntegralIncreaseOrDecrease();
        }
        /// <summary>
        /// Reached from F1, the parent's confirm button and ConfirmToDo. Every exit before the
        /// server call leaves the entry boxes as the user typed them.
        /// </summary>
        public void ConfrimIntegralIncreaseOrDecrease()
        {
            string msg = string.Empty;
            // Looks up by Id because the box now holds the member Id set by SetVipText, not the
            // mobile number.
            ValidateVipInfo(out msg, byVipId: true);
            if (msg!="")
            {
                MessageHelper.ShowInfo(msg);
                this.txtVipId.SelectAll();
                this.txtVipId.Focus();
                return;
            }
            // With the swipe setting on, a card with CardFlag "2" is read again before confirming,
            // so the card balance is fresh.
            if (vip.CardFlag == "2" && BufferList.GetSysSettingById("VipUseICCardMustSwingCard").Value != "0")
            {
                // A failed validation inside ReadCard calls ClearData, which sets vip to null. The
                // null check stops the confirm in that case.
                ReadCard();
                if (vip == null)
                {
                    return;
                }
            }
            // For the member already shown, lblCardId equals vip.Id, so the typed amounts survive.
            // If a different member was loaded, both boxes are reset to "0" and the zero check
            // below refuses the confirm.
            SetVipText(out msg, true);
            if (msg != "")
            {
                MessageHelper.ShowInfo(msg);
                this.txtVipId.SelectAll();
                this.txtVipId.Focus();
                return;
            }

            #region 检查积分是否足够
            // amt1 is the increase and amt2 the decrease, both read after the format checks.
            double amt1;
            double amt2;

            if (User.Retail_OpenYs)
            {
                double amt3 = 0d;
                // In Retail_OpenYs mode there is a single signed field, so negative values are
                // allowed and only zero or non-numbers are refused. The hidden decrease box still
                // feeds amt2 below.
                if (!double.TryParse(txtIntegralIncrease.Text.Trim(), out amt3) || Math.Abs(amt3)==0)
                {
                    MessageHelper.ShowInfo("请输入正确的本次积分。");
                    return;
                }
            }
            else
            {
                // Accepts 1 to 7 digits with up to 2 decimals and no sign, e.g. "1234567.89"
                // passes and "-5" or "" fails. Both boxes must match, so an unused side has to
                // hold "0".
                Regex regex = new Regex(@"^\d{1,7}(\.\d{1,2})?$");
                if (!regex.Match(txtIntegralIncrease.Text.Trim()).Success)
                {
                    MessageHelper.ShowInfo("请输入正确的本次增加积分。");
                    txtIntegralIncrease.FocusAndSelectAll();
                    return;
                }
                if (!regex.Match(txtIntegralDecrease.Text.Trim()).Success)
                {
                    MessageHelper.ShowInfo("请输入正确的本次减少积分。");
                    txtIntegralDecrease.FocusAndSelectAll();
                    return;
                }
            }

            amt1 = Quanerel.Core.BaseUtil.VarToFloat(txtIntegralIncrease.Text.Trim());
            // In Retail_OpenYs mode this reads the hidden decrease box, which SetVipText sets to
            // "0" for a newly loaded member.
            amt2 = Quanerel.Core.BaseUtil.VarToFloat(txtIntegralDecrease.Text.Trim());
            #endregion

            // The net change is the increase minus the decrease, e.g. 100 - 30 = 70.
            double amt = amt1 - amt2;
            double integral = vip.Integral;
            if (amt == 0)
            {
                MessageHelper.ShowInfo("增减积分不能为0。");
                return;
            }
            // Rejects a net change that would take points below zero. The check uses the points
            // from the last lookup, e.g. 50 available with a net -80 is refused.
            if (integral + amt < 0)
            {
                MessageHelper.ShowInfo("本次减少积分不能超过可用积分。");
                return;
            }
            // Offline the change can be neither sent nor kept, so it is refused.
            if (MainMenuForm.isInternet)
            {
                //若为联网状态则调用增减积分接口
                try
                {
                    // The request is built and sent only while online.
                    CybeLix.VipClient vipClient = new CybeLix.VipClient();
                    CybeLix.IntegralIncreaseOrDecreaseRequest request = new CybeLix.IntegralIncreaseOrDecreaseRequest();
                    if (User.Retail_OpenYs)
                    {
                        // In Retail_OpenYs mode the server expects the member's userId, not the
                        // card number.
                        request.VipId = vip.userId;//该模式下vipid传userid
                    }
                    else
                    {
                        // The trimmed card box text, which holds the member Id after SetVipText.
                        request.VipId = this.VipId;
                    }
                    
                    // The server receives the signed net change. For example, an increase of 100
                    // with a decrease of 30 is sent as 70.
                    request.IntegralSum = amt;//总的增减积分的值
                    // The operator, POS branch and login key come from the signed-in user.
                    request.UserId = User.userId;
                    request.BranchId = User.posBranchId;
                    request.loginKey = User.loginKey;
                    string result = vipClient.IntegralIncreaseOrDecrease(request);
                    // Only "1" shows the success message. Any other result still continues to the
                    // screen update and receipt below.
                    if (result == "1")
                    {
                        MessageHelper.ShowInfo("积分增减成功");
                    }
                }
                catch (Exception ex)
                {
                    PriroVex.LogRecorder.AddExceptionRec("IntegralIncreaseOrDecrease", "IntegralIncreaseOrDecrease", "", "增减积分更新服务器时出现异常", ex);
                    if (User.Retail_OpenYs)
                    {
                        MessageHelper.ShowInfo(ex.Message);
                    }
                    else { MessageHelper.ShowInfo("增减积分出现异常:" + ex.Message); }

                    // Returning here means a failed server call prints no receipt and leaves the
                    // entry boxes as they are.
                    return;
                }
            }
            else
            {
                MessageHelper.ShowInfo("当前为断网状态，不能增减积分。");
                return;
            }

            // The new available points are rounded to 2 decimals, e.g. 120.5 + (-20.25) = 100.25.
            // Both the label and the receipt use this value.
            double IntegralDecrease = Math.Round(vip.Integral + amt, 2);
            // The entry boxes are emptied, but the labels keep the member shown with the new point
            // values.
            this.txtVipId.Text = "";
            this.txtIntegralIncrease.Text = "";
            this.txtIntegralDecrease.Text = "";
            // The total earned points change by the same net amount, including negative amounts.
            this.lblTotalIntegral.Text = Math.Round(vip.TotalIntegral + amt, 2).ToString();
            this.lblIntegral.Text = IntegralDecrease.ToString();
            // vip itself keeps the points from before this change. The receipt gets the old member
            // data together with the change and the new available points.
            new VELTELIX.print.PosPrint().IntegralIncreaseOrDecreasePrint(vip, amt, IntegralDecrease);
            VELTELIX.print.FactoryPrint.GetPrintObj("").ExecPrint(true, false);

            // Leaves the card box focused and selected, ready for the next member.
            this.txtVipId.FocusAndSelectAll();

        }

        #region 热键监听

        /// <summary>
        /// 热键监听
        /// </summary>
        public bool RegisterHotKey(object sender, KeyEventArgs e)
        {
            Keys keyData = e.KeyCode;
            // F1 confirms and F2 reads a card. Returning true marks the key as handled, and any
            // other key returns false for the parent to handle.
            switch (keyData)
            {
                case Keys.F1:
                    ConfrimIntegralIncreaseOrDecrease();
                    return true;
                case Keys.F2:
                    ButtonAndKeyFunc();
                    return true;
                // Ctrl+W is handled only while the face button is visible. Returning false leaves
                // the key to the parent.
                case Keys.W:
                    if (e.Modifiers == Keys.Control)
                    {
                        if (btnFace.Visible)
                        {
                            btnFace_eleClick(null, null);
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
            }
            return false;
        }

        #endregion

        #region 子页面接口

        /// <summary>
        /// IVipManageChildControlFirstToDo 接口实现
        /// 输入框聚焦
        /// </summary>
        public void FirstToDo()
        {
            this.txtVipId.Focus();
        }

        /// <summary>
        /// An automatic card read runs only while the card box is empty, so it never replaces a
        /// number being typed.
        /// </summary>
        public void AutoToDo()
        {
            if (this.txtVipId.Text != "")
            {
                return;
            }
            ButtonAndKeyFunc();
        }

        /*********************************配合父页面的按钮组来进行操作**************************************************/

        /// <summary>
        /// 初始化父页面按钮组信息
        /// </summary>
        /// <param name="btnChoose">用于选择的按钮</param>
        /// <param name="btnConfirm">用于确定的按钮</param>
        /// <param name="btnCancel">用于取消的按钮</param>
        public void HoldButton(BtnTwo btnChoose, BtnTwo btnConfirm, BtnTwo btnCancel)
        {

            // The choose button is hidden. The confirm button is relabelled with its F1 hotkey and
            // given a solid green background in place of its image.
            btnCancel.Visible = true;
            btnChoose.Visible = false;
            btnConfirm.Visible = true;
            btnConfirm.BtnText = "确定(F1)";
            btnConfirm.BackgroundImage = null;
            btnConfirm.BackColor = Color.FromArgb(65, 200, 12);

        }

        /// <summary>
        /// 由父容器主导切换子容器的接口
        /// </summary>
        public void LeaveToDo()
        {
            // Detaches the Leave handler so switching pages does not trigger a lookup on the way
            // out.
            this.txtVipId.Leave -= txtVipId_Leave;
        }

        /// <summary>
        /// IVipManageChildControlConfirmToDo 接口实现
        /// 确定
        /// </summary>
        public void ConfirmToDo()
        {
            // Runs the same path as F1.
            ConfrimIntegralIncreaseOrDecrease();
        }

        #endregion

        #region 数字键盘

        private void fullBoardNum1_eleClearClick(object sender, EventArgs e)
        {
            // Clears whichever control currently has focus, not only the entry boxes.
            var txtBox = this.GetFocusedControl();
            txtBox.Text = "";
        }

        private void fullBoardNum1_eleEnClick(object sender, EventArgs e)
        {
            // Moves the keyboard left to x=260. eleNumClick moves it back to x=403, the position
            // set in InitializeComponent.
            this.fullBoardNum1.Location = new Point(260, 210);
        }

        private void fullBoardNum1_eleenterClick(object sender, EventArgs e)
        {
            KeyBoardEnter();
        }

        private void fullBoardNum1_eleNumClick(object sender, EventArgs e)
        {
            this.fullBoardNum1.Location = new Point(403, 210);
        }

        #endregion

        private void btnFace_eleClick(object sender, EventArgs e)
        {
            // An empty or null person id means no face was matched, and nothing changes.
            String personId = FaceFactory.GetPersonId(null);
            if (!string.IsNullOrEmpty(personId))
            {
                // This local variable hides the field. The field is set by the lookup that the
                // Enter key triggers.
                Vip vip = VipHelper.GetVipByMobileOrId(personId, "", VelleVel.VipQueryEnum.PersonId);
                if (vip != null)
                {
                    txtVipId.FocusAndSelectAll();
                    txtVipId.Text = vip.Id;
                    // The simulated Enter goes to the focused card box, whose KeyDown handler runs
                    // the normal lookup. That lookup treats the number as typed, not read from a
                    // card.
                    SendKeys.Send("{ENTER}");
                }
            }
        }

        private void txtIntegralIncrease_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter in the increase box only moves focus to the decrease box. It does not confirm.
            if (e.KeyCode == Keys.Return)
            {
                txtIntegralDecrease.Focus();
            }
        }

        protected override void Dispose(bool disposing)
        {
            // components is disposed only on an explicit dispose and only when it was created.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a left table of member detail labels and a right table with the card box, the
        /// increase and decrease boxes, and the read-card and face buttons. The numeric keyboard is
        /// added to Controls before the outer table, so it sits above the table where the two
        /// overlap.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.tableLayoutPanel2 = new TableLayoutPanel();
            this.lblVipId = new Label();
            this.lblVipName = new Label();
            this.lblPhoneNum = new Label();
            this.lblBranchId = new Label();
            this.label3 = new Label();
            this.label4 = new Label();
            this.label5 = new Label();
            this.label13 = new Label();
            this.lblCardId = new Label();
            this.lblCardName = new Label();
            this.lblPhoneNumber = new Label();
            this.lblBranch = new Label();
            this.lblTotalConsAmt = new Label();
            this.lblTotalIntegral = new Label();
            this.lblIntegral = new Label();
            this.lblBalance = new Label();
            this.tableLayoutPanel3 = new TableLayoutPanel();
            this.label2 = new Label();
            this.txtVipId = new UserControls.VipManage.TextBoxFlower();
            this.label6 = new Label();
            this.panel2 = new Panel();
            this.label7 = new Label();
            this.txtIntegralDecrease = new UserControls.VipManage.TextBoxFlower();
            this.txtIntegralIncrease = new UserControls.VipManage.TextBoxFlower();
            this.panel1 = new Panel();
            this.btnFace = new BtnTwo();
            this.btnReadCard = new BtnTwo();
            this.fullBoardNum1 = new UserControls.FullBoardNum();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.BackColor = Color.White;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 36.74F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 63.26F));
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel3, 1, 0);
            this.tableLayoutPanel1.Location = new Point(25, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new Size(750, 420);
            this.tableLayoutPanel1.TabIndex = 3;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 2;
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 41F));
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 59F));
            this.tableLayoutPanel2.Controls.Add(this.lblVipId, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.lblVipName, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.lblPhoneNum, 0, 3);
            this.tableLayoutPanel2.Controls.Add(this.lblBranchId, 0, 4);
            this.tableLayoutPanel2.Controls.Add(this.label3, 0, 6);
            this.tableLayoutPanel2.Controls.Add(this.label4, 0, 7);
            this.tableLayoutPanel2.Controls.Add(this.label5, 0, 8);
            this.tableLayoutPanel2.Controls.Add(this.label13, 0, 9);
            this.tableLayoutPanel2.Controls.Add(this.lblCardId, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.lblCardName, 1, 2);
            this.tableLayoutPanel2.Controls.Add(this.lblPhoneNumber, 1, 3);
            this.tableLayoutPanel2.Controls.Add(this.lblBranch, 1, 4);
            this.tableLayoutPanel2.Controls.Add(this.lblTotalConsAmt, 1, 6);
            this.tableLayoutPanel2.Controls.Add(this.lblTotalIntegral, 1, 7);
            this.tableLayoutPanel2.Controls.Add(this.lblIntegral, 1, 8);
            this.tableLayoutPanel2.Controls.Add(this.lblBalance, 1, 9);
            this.tableLayoutPanel2.Dock = DockStyle.Fill;
            this.tableLayoutPanel2.Location = new Point(0, 0);
            this.tableLayoutPanel2.Margin = new Padding(0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 13;
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 50F));
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 25F));
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 13F));
            this.tableLayoutPanel2.Size = new Size(275, 420);
            this.tableLayoutPanel2.TabIndex = 0;
            // 
            // lblVipId
            // 
            this.lblVipId.AutoSize = true;
            this.lblVipId.Dock = DockStyle.Fill;
            this.lblVipId.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblVipId.ForeColor = Color.FromArgb(51, 51, 51);
            this.lblVipId.Location = new Point(3, 20);
            this.lblVipId.Name = "lblVipId";
            this.lblVipId.Size = new Size(106, 35);
            this.lblVipId.TabIndex = 2;
            this.lblVipId.Text = "卡 号：";
            this.lblVipId.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblVipName
            // 
            this.lblVipName.AutoSize = true;
            this.lblVipName.Dock = DockStyle.Fill;
            this.lblVipName.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblVipName.ForeColor = Color.FromArgb(51, 51, 51);
            this.lblVipName.Location = new Point(3, 55);
            this.lblVipName.Name = "lblVipName";
            this.lblVipName.Size = new Size(106, 35);
            this.lblVipName.TabIndex = 3;
            this.lblVipName.Text = "姓 名：";
            this.lblVipName.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblPhoneNum
            // 
            this.lblPhoneNum.AutoSize = true;
            this.lblPhoneNum.Dock = DockStyle.Fill;
            this.lblPhoneNum.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblPhoneNum.ForeColor = Color.FromArgb(51, 51, 51);
            this.lblPhoneNum.Location = new Point(3, 90);
            this.lblPhoneNum.Name = "lblPhoneNum";
            this.lblPhoneNum.Size = new Size(106, 30);
            this.lblPhoneNum.TabIndex = 4;
            this.lblPhoneNum.Text = "手 机：";
            this.lblPhoneNum.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblBranchId
            // 
            this.lblBranchId.AutoSize = true;
            this.lblBranchId.Dock = DockStyle.Fill;
            this.lblBranchId.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblBranchId.ForeColor = Color.FromArgb(51, 51, 51);
            this.lblBranchId.Location = new Point(3, 120);
            this.lblBranchId.Name = "lblBranchId";
            this.lblBranchId.Size = new Size(106, 50);
            this.lblBranchId.TabIndex = 5;
            this.lblBranchId.Text = "机 构：";
            this.lblBranchId.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Dock = DockStyle.Fill;
            this.label3.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label3.ForeColor = Color.FromArgb(51, 51, 51);
            this.label3.Location = new Point(3, 190);
            this.label3.Name = "label3";
            this.label3.Size = new Size(106, 40);
            this.label3.TabIndex = 6;
            this.label3.Text = "累计消费额：";
            this.label3.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Dock = DockStyle.Fill;
            this.label4.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label4.ForeColor = Color.FromArgb(51, 51, 51);
            this.label4.Location = new Point(3, 230);
            this.label4.Name = "label4";
            this.label4.Size = new Size(106, 40);
            this.label4.TabIndex = 7;
            this.label4.Text = "累积积分：";
            this.label4.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Dock = DockStyle.Fill;
            this.label5.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label5.ForeColor = Color.FromArgb(51, 51, 51);
            this.label5.Location = new Point(3, 270);
            this.label5.Name = "label5";
            this.label5.Size = new Size(106, 40);
            this.label5.TabIndex = 8;
            this.label5.Text = "可用积分：";
            this.label5.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Dock = DockStyle.Fill;
            this.label13.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label13.ForeColor = Color.FromArgb(51, 51, 51);
            this.label13.Location = new Point(3, 310);
            this.label13.Name = "label13";
            this.label13.Size = new Size(106, 35);
            this.label13.TabIndex = 9;
            this.label13.Text = "余 额：";
            this.label13.TextAlign = ContentAlignment.BottomRight;
            // 
            // lblCardId
            // 
            this.lblCardId.AutoSize = true;
            this.lblCardId.Dock = DockStyle.Fill;
            this.lblCardId.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblCardId.ForeColor = Color.FromArgb(51, 51, 51);
            this.lblCardId.Location = new Point(115, 20);
            this.lblCardId.Name = "lblCardId";
            this.lblCardId.Size = new Size(157, 35);
            this.lblCardId.TabIndex = 11;
            this.lblCardId.TextAlign = ContentAlignment.MiddleLeft;
            this.lblCardId.UseCompatibleTextRendering = true;
            // 
            // lblCardName
            // 
            this.lblCardName.AutoSize = true;
            this.lblCardName.Dock = DockStyle.Fill;
            this.lblCardName.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblCardName.ForeColor = Color.FromArgb(51, 51, 51);
            this.lblCardName.Location = new Point(115, 55);
            this.lblCardName.Name = "lblCardName";
            this.lblCardName.Size = new Size(157, 35);
            this.lblCardName.TabIndex = 12;
            this.lblCardName.Text = " ";
            this.lblCardName.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblPhoneNumber
            // 
            this.lblPhoneNumber.AutoSize = true;
            this.lblPhoneNumber.Dock = DockStyle.Fill;
            this.lblPhoneNumber.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblPhoneNumber.ForeColor = Color.FromArgb(51, 51, 51);
            this.lblPhoneNumber.Location = new Point(115, 90);
            this.lblPhoneNumber.Name = "lblPhoneNumber";
            this.lblPhoneNumber.Size = new Size(157, 30);
            this.lblPhoneNumber.TabIndex = 13;
            this.lblPhoneNumber.Text = " ";
            this.lblPhoneNumber.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblBranch
            // 
            this.lblBranch.AutoSize = true;
            this.lblBranch.Dock = DockStyle.Fill;
            this.lblBranch.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblBranch.ForeColor = Color.FromArgb(51, 51, 51);
            this.lblBranch.Location = new Point(115, 120);
            this.lblBranch.MaximumSize = new Size(170, 0);
            this.lblBranch.Name = "lblBranch";
            this.lblBranch.Size = new Size(157, 50);
            this.lblBranch.TabIndex = 14;
            this.lblBranch.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblTotalConsAmt
            // 
            this.lblTotalConsAmt.AutoSize = true;
            this.lblTotalConsAmt.Dock = DockStyle.Fill;
            this.lblTotalConsAmt.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblTotalConsAmt.ForeColor = Color.FromArgb(51, 51, 51);
            this.lblTotalConsAmt.Location = new Point(115, 190);
            this.lblTotalConsAmt.Name = "lblTotalConsAmt";
            this.lblTotalConsAmt.Size = new Size(157, 40);
            this.lblTotalConsAmt.TabIndex = 15;
            this.lblTotalConsAmt.Text = " ";
            this.lblTotalConsAmt.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblTotalIntegral
            // 
            this.lblTotalIntegral.AutoSize = true;
            this.lblTotalIntegral.Dock = DockStyle.Fill;
            this.lblTotalIntegral.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblTotalIntegral.ForeColor = Color.FromArgb(51, 51, 51);
            this.lblTotalIntegral.Location = new Point(115, 230);
            this.lblTotalIntegral.Name = "lblTotalIntegral";
            this.lblTotalIntegral.Size = new Size(157, 40);
            this.lblTotalIntegral.TabIndex = 16;
            this.lblTotalIntegral.Text = " ";
            this.lblTotalIntegral.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblIntegral
            // 
            this.lblIntegral.AutoSize = true;
            this.lblIntegral.Dock = DockStyle.Fill;
            this.lblIntegral.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblIntegral.ForeColor = Color.FromArgb(51, 51, 51);
            this.lblIntegral.Location = new Point(115, 270);
            this.lblIntegral.Name = "lblIntegral";
            this.lblIntegral.Size = new Size(157, 40);
            this.lblIntegral.TabIndex = 17;
            this.lblIntegral.Text = " ";
            this.lblIntegral.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblBalance
            // 
            this.lblBalance.AutoSize = true;
            this.lblBalance.Dock = DockStyle.Fill;
            this.lblBalance.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblBalance.ForeColor = Color.FromArgb(51, 51, 51);
            this.lblBalance.Location = new Point(115, 310);
            this.lblBalance.Name = "lblBalance";
            this.lblBalance.Size = new Size(157, 35);
            this.lblBalance.TabIndex = 18;
            this.lblBalance.Text = " ";
            this.lblBalance.TextAlign = ContentAlignment.BottomLeft;
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.BackColor = Color.White;
            this.tableLayoutPanel3.ColumnCount = 3;
            this.tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 26.7702F));
            this.tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 29.03021F));
            this.tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 44.19958F));
            this.tableLayoutPanel3.Controls.Add(this.label2, 0, 2);
            this.tableLayoutPanel3.Controls.Add(this.txtVipId, 1, 1);
            this.tableLayoutPanel3.Controls.Add(this.label6, 0, 1);
            this.tableLayoutPanel3.Controls.Add(this.panel2, 0, 5);
            this.tableLayoutPanel3.Controls.Add(this.label7, 0, 3);
            this.tableLayoutPanel3.Controls.Add(this.txtIntegralDecrease, 1, 3);
            this.tableLayoutPanel3.Controls.Add(this.txtIntegralIncrease, 1, 2);
            this.tableLayoutPanel3.Controls.Add(this.panel1, 2, 1);
            this.tableLayoutPanel3.Dock = DockStyle.Fill;
            this.tableLayoutPanel3.Location = new Point(275, 0);
            this.tableLayoutPanel3.Margin = new Padding(0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 6;
            this.tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
            this.tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
            this.tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
            this.tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
            this.tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
            this.tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Absolute, 220F));
            this.tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tableLayoutPanel3.Size = new Size(475, 420);
            this.tableLayoutPanel3.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Dock = DockStyle.Fill;
            this.label2.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = Color.FromArgb(51, 51, 51);
            this.label2.Location = new Point(3, 80);
            this.label2.Name = "label2";
            this.label2.Size = new Size(121, 40);
            this.label2.TabIndex = 135;
            this.label2.Text = "本次增加积分：";
            this.label2.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtVipId
            // 
            this.txtVipId.Anchor = AnchorStyles.None;
            this.txtVipId.Font = new Font("Microsoft Sans Serif", 14F);
            this.txtVipId.Location = new Point(127, 46);
            this.txtVipId.Margin = new Padding(0);
            this.txtVipId.MaxLength = 32767;
            this.txtVipId.Multiline = false;
            this.txtVipId.Name = "txtVipId";
            this.txtVipId.PasswordChar = '\0';
            this.txtVipId.ReadOnly = false;
            this.txtVipId.Size = new Size(137, 28);
            this.txtVipId.TabIndex = 121;
            this.txtVipId.UseSystemPasswordChar = false;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Dock = DockStyle.Fill;
            this.label6.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label6.ForeColor = Color.FromArgb(51, 51, 51);
            this.label6.Location = new Point(3, 40);
            this.label6.Name = "label6";
            this.label6.Size = new Size(121, 40);
            this.label6.TabIndex = 19;
            this.label6.Text = "卡号：";
            this.label6.TextAlign = ContentAlignment.MiddleRight;
            // 
            // panel2
            // 
            this.tableLayoutPanel3.SetColumnSpan(this.panel2, 3);
            this.panel2.Dock = DockStyle.Fill;
            this.panel2.Location = new Point(3, 203);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(469, 214);
            this.panel2.TabIndex = 0;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Dock = DockStyle.Fill;
            this.label7.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label7.ForeColor = Color.FromArgb(51, 51, 51);
            this.label7.Location = new Point(3, 120);
            this.label7.Name = "label7";
            this.label7.Size = new Size(121, 40);
            this.label7.TabIndex = 22;
            this.label7.Text = "本次减少积分：";
            this.label7.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtIntegralDecrease
            // 
            this.txtIntegralDecrease.Anchor = AnchorStyles.None;
            this.txtIntegralDecrease.Font = new Font("Microsoft Sans Serif", 14F);
            this.txtIntegralDecrease.Location = new Point(127, 126);
            this.txtIntegralDecrease.Margin = new Padding(0);
            this.txtIntegralDecrease.MaxLength = 32767;
            this.txtIntegralDecrease.Multiline = false;
            this.txtIntegralDecrease.Name = "txtIntegralDecrease";
            this.txtIntegralDecrease.PasswordChar = '\0';
            this.txtIntegralDecrease.ReadOnly = false;
            this.txtIntegralDecrease.Size = new Size(137, 28);
            this.txtIntegralDecrease.TabIndex = 123;
            this.txtIntegralDecrease.UseSystemPasswordChar = false;
            // 
            // txtIntegralIncrease
            // 
            this.txtIntegralIncrease.Anchor = AnchorStyles.None;
            this.txtIntegralIncrease.Font = new Font("Microsoft Sans Serif", 14F);
            this.txtIntegralIncrease.Location = new Point(127, 86);
            this.txtIntegralIncrease.Margin = new Padding(0);
            this.txtIntegralIncrease.MaxLength = 32767;
            this.txtIntegralIncrease.Multiline = false;
            this.txtIntegralIncrease.Name = "txtIntegralIncrease";
            this.txtIntegralIncrease.PasswordChar = '\0';
            this.txtIntegralIncrease.ReadOnly = false;
            this.txtIntegralIncrease.Size = new Size(137, 28);
            this.txtIntegralIncrease.TabIndex = 134;
            this.txtIntegralIncrease.UseSystemPasswordChar = false;
            this.txtIntegralIncrease.KeyDown += new KeyEventHandler(this.txtIntegralIncrease_KeyDown);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnFace);
            this.panel1.Controls.Add(this.btnReadCard);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(264, 40);
            this.panel1.Margin = new Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(211, 40);
            this.panel1.TabIndex = 132;
            // 
            // btnFace
            // 
            this.btnFace.Anchor = AnchorStyles.None;
            this.btnFace.BackColor = Color.FromArgb(208, 214, 226);
            this.btnFace.BtnFont = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnFace.BtnForeColor = Color.Black;
            this.btnFace.BtnId = null;
            this.btnFace.BtnText = "人脸识别(Ctrl+W)";
            this.btnFace.defaultBackColor = Color.FromArgb(208, 214, 226);
            this.btnFace.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnFace.Location = new Point(109, 6);
            this.btnFace.Margin = new Padding(0);
            this.btnFace.Name = "btnFace";
            this.btnFace.Size = new Size(90, 32);
            this.btnFace.TabIndex = 133;
            this.btnFace.eleClick += new EventHandler(this.btnFace_eleClick);
            // 
            // btnReadCard
            // 
            this.btnReadCard.Anchor = AnchorStyles.None;
            this.btnReadCard.BackColor = Color.FromArgb(208, 214, 226);
            this.btnReadCard.BtnFont = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnReadCard.BtnForeColor = Color.Black;
            this.btnReadCard.BtnId = null;
            this.btnReadCard.BtnText = "读IC卡(F2)";
            this.btnReadCard.defaultBackColor = Color.FromArgb(208, 214, 226);
            this.btnReadCard.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnReadCard.Location = new Point(9, 6);
            this.btnReadCard.Margin = new Padding(0);
            this.btnReadCard.Name = "btnReadCard";
            this.btnReadCard.Size = new Size(91, 32);
            this.btnReadCard.TabIndex = 131;
            // 
            // fullBoardNum1
            // 
            this.fullBoardNum1.Location = new Point(403, 210);
            this.fullBoardNum1.Name = "fullBoardNum1";
            this.fullBoardNum1.ShowType = "1";
            this.fullBoardNum1.Size = new Size(250, 200);
            this.fullBoardNum1.TabIndex = 3;
            // 
            // IntegralIncreaseOrDecrease
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Window;
            this.Controls.Add(this.fullBoardNum1);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "IntegralIncreaseOrDecrease";
            this.Size = new Size(800, 420);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

    }
}
