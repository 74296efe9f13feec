/*
 * Edits an existing member's profile. A card number is typed, read from an IC card or found by a
 * face or openid lookup, then resolved through VipForm.VipHelper; the record's fields are copied
 * into the form and kept in _VipInfo and NowVip. UpdateVipInfo validates the edited fields and
 * sends them with VipClient.VipUpdateInfo. The host drives the control through the IVipManage
 * interfaces: hot keys, first focus, automatic card reading, save and leave. User.Retail_OpenYs
 * switches the card-status rules, sex codes, hidden fields and row layout, and
 * User.posEvtatixWSPay switches the face button between openid binding and face enrolment.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using CybeLix;
using BravoVo.Common;
using BravoVo.MenuSetting;
using PelroTor;

namespace BravoVo.VipManage
{
   public partial class VipInfo : UserControl, IVipManageRegisterHotKey, IVipManageChildControlFirstToDo, IVipManageChildControlConfirmToDo, IVipManageChildControlLeaveToDo, IVipManageChildControlAutoToDo
    {
        /// <summary>
        /// Save payload built only by a successful fillCardInfoOnForm, holding the loaded Id,
        /// FlowId and VipClsId. Null means no member is loaded. Its Id is compared with VipId_Text
        /// to tell whether the typed number still matches the loaded member.
        /// </summary>
        private VipMEntity _VipInfo;

        /// <summary>
        /// 会员卡号
        /// </summary>
        private string VipId => VipId_Text.Text;

        //当前会员
        private JalnoVo.Vip NowVip { get; set; }

        /// <summary>
        /// 人脸编号，天阙（FaceId）或者微信openId
        /// </summary>
        private string FaceId
        {
            // Backed directly by the read-only txtFaceId box, which sits in tableLayoutPanel1, so
            // ClearAllTextBox also empties the face id.
            get { return txtFaceId.Text; }
            set { txtFaceId.Text = value; }
        }
        public VipInfo()
        {
            InitializeComponent();
            // A single style object is shared by all seven text boxes below, so changing it later
            // affects every one of them.
            BravoVo.UserControls.VipManage.TextBoxBorderStyle style = new BravoVo.UserControls.VipManage.TextBoxBorderStyle();
            style.Color = System.Drawing.Color.FromArgb(197,197,197);
            style.Style = ButtonBorderStyle.Solid;
            style.Width = 1;
            // The face button is shown when either face recognition is enabled or posEvtatixWSPay
            // is on; RegisterHotKey checks this same visibility before handling Ctrl+W.
            btnFace.Visible = BravoVo.App_Code.BufferList.PosEnableFaceRecognition ||  User.posEvtatixWSPay;
            VipName_Text.FlowerBorderStyle = style;
            VipCarId_Text.FlowerBorderStyle = style;
            VipMobile_Text.FlowerBorderStyle = style;
            VipQQ_Text.FlowerBorderStyle = style;
            VipEmail_Text.FlowerBorderStyle = style;
            VipMemo_Text.FlowerBorderStyle = style;
            VipId_Text.FlowerBorderStyle = style;
            Load += VipInfo_Load;
            VipId_Text.KeyDown += VipId_Text_KeyDown;
            VipId_Text.Leave += VipId_Text_Leave;
            // The IC-card button and the F2 hot key both end in ReadICCard.
            btnReadCard.eleClick += (sender, e) => { ReadICCard(); };
            birthday.KeyDown += AllText_KeyDown;
            vipInfoBoard.eleClearClick += vipInfoBoard_eleClearClick;
            vipInfoBoard.eleenterClick += vipInfoBoard_eleenterClick;
            vipInfoBoard.eleEnClick += vipInfoBoard_eleEnClick;
            vipInfoBoard.eleNumClick += vipInfoBoard_eleNumClick;
            // VipId_Text lives in panel2, not in this table, so it never gets AllText_KeyDown;
            // Enter on it goes through VipId_Text_KeyDown instead. The read-only txtFaceId does
            // get the handler.
            foreach (Control item in tableLayoutPanel1.Controls)
            {
                if (item is BravoVo.UserControls.VipManage.TextBoxFlower && item.Name != "VipId_Text")
                {
                    (item as BravoVo.UserControls.VipManage.TextBoxFlower).KeyDown += AllText_KeyDown;
                }
            }

            // Under Retail_OpenYs the button text is left as the designer set it, because
            // btnFace_eleClick returns at once in that mode.
            if (!User.Retail_OpenYs)
            {
                btnFace.BtnText = User.posEvtatixWSPay ? "刷脸(Ctrl+W)" : "人脸识别(Ctrl+W)";
            }
        }

        /// <summary>
        /// Enter on the card box looks the member up and moves focus to the name box on success, or
        /// keeps it on the card box on failure.
        /// </summary>
        private void VipId_Text_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode== Keys.Return)
            {
                if (fillCardInfoOnForm())
                {
                    VipName_Text.Focus();
                }
                else
                {
                    VipId_Text.Focus();
                }
            }
            // This check runs on every key, not only Enter, so emptying the card box immediately
            // wipes the loaded member and face id.
            if (string.IsNullOrWhiteSpace(VipId_Text.Text))
            {
                ClearData();
            }
        }

        /// <summary>
        /// 清空会员信息
        /// </summary>
        private void ClearData() {
            // VipId_Text and the birthday and sex controls are left as they are; only the member
            // fields, NowVip and the face id are reset.
            VipName_Text.Text = "";
            VipCarId_Text.Text = "";
            VipMobile_Text.Text = "";
            VipQQ_Text.Text = "";
            VipEmail_Text.Text = "";
            VipMemo_Text.Text = "";
            NowVip = null;
            FaceId = "";
            if (!User.Retail_OpenYs)
            {
                btnFace.BtnText = User.posEvtatixWSPay ? "刷脸(Ctrl+W)" : "人脸识别(Ctrl+W)";
            }
        }

        /// <summary>
        /// Leaving the card box repeats the lookup only when the text differs from the loaded Id.
        /// The comparison is exact, unlike the trimmed, case-insensitive one in UpdateVipInfo.
        /// LeaveToDo detaches this handler.
        /// </summary>
        private void VipId_Text_Leave(object sender, EventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(VipId_Text.Text))
            {
                if (_VipInfo == null || _VipInfo.Id != VipId_Text.Text)
                {
                    fillCardInfoOnForm();
                }
            }
        }

        /// <summary>
        /// Shared by the member text boxes and the date picker; it turns Enter into EnterAction's
        /// focus-advance chain.
        /// </summary>
        private void AllText_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                EnterAction();
            }
        }

		/// <summary>
		/// 填充会员对象并赋值到控件
		/// </summary>
		/// <returns></returns>
		private bool fillCardInfoOnForm(bool byVipId=false)
        {
            // On every failure path that throws, the outer catch drops _VipInfo, empties the
            // member boxes, reselects the card number and shows the message. Status rejections and
            // ExceptionInfo failures return false without clearing.
            try
            {
                // When offline, the thrown exception goes to the outer catch, so no lookup is
                // attempted.
                if (!MainMenuForm.isInternet)
                {
                    throw new Exception("断网状态不允许修改会员资料，请检查网络。");
                }

                if (VipId_Text.Text=="")
                {
                    return false;
                }

                if (VipId.Length == 0)
                {
                    return true;
                }

                JalnoVo.Vip mV = null;
                try
                {
                    // byVipId is true only from ReadICCard, so a number read from a card is
                    // queried with ByVIPID. Typed numbers use None, which, going by the helper
                    // name, can also match a mobile number.
                    mV = VipForm.VipHelper.GetVipByMobileOrId(VipId,"",byVipId?VelleVel.VipQueryEnum.ByVIPID: VelleVel.VipQueryEnum.None);
                }
                catch (App_Code.ExceptionInfo ex)
                {
                    // Errors of this type are shown only when flagged for display and carrying
                    // text; the form is left unchanged.
                    if (ex.IsShow && !string.IsNullOrEmpty(ex.Info))
                    {
                        MessageHelper.ShowInfo(ex.Info);
                    }

                    return false;
                }



                if (mV == null)
                {
                    throw new Exception("会员卡号不存在。");
                }

                // Without Retail_OpenYs only statuses "0", "1", "3", "4" and "5" are rejected, so
                // "2" or any other value loads. With Retail_OpenYs only "2" loads, and the message
                // uses the server's StatusName.
                if (!User.Retail_OpenYs)
                {
                    if (mV.Status == "0")
                    {
                        MessageHelper.ShowInfo("此卡未制卡");
                        return false;
                    }
                    else if (mV.Status == "1")
                    {
                        MessageHelper.ShowInfo("此卡未发卡");
                        return false;
                    }
                    else if (mV.Status == "3")
                    {
                        MessageHelper.ShowInfo("此卡已无效");
                        return false;
                    }
                    else if (mV.Status == "4")
                    {
                        MessageHelper.ShowInfo("此卡已挂失");
                        return false;
                    }
                    else if (mV.Status == "5")
                    {
                        MessageHelper.ShowInfo("此卡已回收");
                        return false;
                    }
                }
                else
                {
                    if (mV.Status != "2")
                    {
                        //自定义卡状态 公众编码版本
                        MessageHelper.ShowInfo(string.Format("此卡{0}",mV.StatusName));
                        return false;
                    }
                }


                // A fresh entity on each load, so no fields from a previously loaded member carry
                // over into the save.
                _VipInfo = new VipMEntity();


                _VipInfo.Id = mV.Id;
                _VipInfo.FlowId = mV.userId;
                _VipInfo.VipClsId = mV.VipClsId;

                // The box is overwritten with the server's Id, so a lookup found by another key
                // leaves the real card number in the box and makes later Id comparisons match.
                VipId_Text.Text = mV.Id;
                VipName_Text.Text = mV.VipName.Trim();
                VipCarId_Text.Text = mV.IdentityCardId.Trim();
                VipMobile_Text.Text = mV.Mobile.Trim();
                VipQQ_Text.Text = mV.QQ.Trim();
                VipEmail_Text.Text = mV.Email.Trim();
                VipMemo_Text.Text = mV.Memo.Trim();
                // Sex codes differ by mode. With Retail_OpenYs, "1" is male and "2" is female;
                // otherwise "0" is male and "1" is female. Any other value clears both radio
                // buttons. For example, "2" outside Retail_OpenYs leaves neither checked.
                if (User.Retail_OpenYs)
                {
                     //1:男,2:女 ;0:未知
                    if (mV.Sex == "1")
                    {
                        rbMale.Checked = true;
                    }
                    else if (mV.Sex == "2")
                    {
                        rbFemale.Checked = true;
                    }
                    else
                    {
                        rbMale.Checked = false;
                        rbFemale.Checked = false;
                    }
                }
                else {
                    if (mV.Sex == "0")
                    {
                        rbMale.Checked = true;
                    }
                    else if (mV.Sex == "1")
                    {
                        rbFemale.Checked = true;
                    }
                    else {
                        rbMale.Checked = false;
                        rbFemale.Checked = false;
                    }
                }

                

                // NowVip is set only after the status checks pass; btnFace_eleClick uses it to
                // choose between lookup and enrolment.
                birthday.Text = mV.Birthday;
                NowVip = mV;
                // In posEvtatixWSPay mode the face id box shows Other3 and the nickname is kept
                // for the save; otherwise the record's FaceId is shown. The button text then
                // signals that a face is being changed.
                if (!User.Retail_OpenYs)
                {
                    if (User.posEvtatixWSPay)
                    {
                        FaceId = mV.Other3;
                        nickname = mV.NickName;
                    }
                    else
                    {
                        FaceId = mV.FaceId;
                    }
                    btnFace.BtnText = "人脸修改(Ctrl+W)";
                }
                return true;
            }
            catch (Exception ex)
            {
                _VipInfo = null;
                ClearAllTextBox();
                VipId_Text.FocusAndSelectAll();
                MessageHelper.ShowInfo(ex.Message.ToString());
                return false;
            }
        }
        
        

        /// <summary>
        /// 修改会员信息
        /// </summary>
        public void UpdateVipInfo()
        {
          
            try
            {
                

                // If no member is loaded, or the box holds a different number (compared trimmed
                // and case-insensitively), this call only performs the lookup and returns. The
                // user must save again after the fields load.
                if (_VipInfo == null || _VipInfo.Id.Trim().ToLower() != VipId_Text.Text.Trim().ToLower())
                {
                    if (!string.IsNullOrWhiteSpace(VipId_Text.Text))
                    {
                        fillCardInfoOnForm();
                    }
                    else
                    {
                        MessageHelper.ShowInfo("请输入会员卡号。");
                    }
                    return;
                }

                


                // A non-empty mobile must be exactly 11 digits. For example, 13800138000 passes,
                // while 1380013800 (10 digits) or +8613800138000 fails.
                if (VipMobile_Text.Text.Trim() != "" && !Regex.IsMatch(VipMobile_Text.Text.Trim(), @"^(\d{11})$"))
                {
                    MessageHelper.ShowInfo("手机号码格式错误。");
                    VipMobile_Text.FocusAndSelectAll();
                    return;
                }
                // A setting value of "0" makes the mobile required; any other value allows it to
                // be empty. The ID-card setting below works the same way.
                if (App_Code.BufferList.GetSysSettingById("Retail_Vip_Phone_NotNull").Value == "0" && string.IsNullOrEmpty(VipMobile_Text.Text))
                {
                    VipMobile_Text.Focus();
                    MessageHelper.ShowInfo("手机号码不能为空。");
                   return;
                }

                // Accepts 15 digits, 18 digits, or 17 digits followed by a digit or X in either
                // case. For example, 11010519491231002X passes the 17-digit-plus-X branch.
                if (!string.IsNullOrEmpty(VipCarId_Text.Text) && !Regex.IsMatch(VipCarId_Text.Text, @"^(^\d{15}$|^\d{18}$|^\d{17}(\d|X|x))$", RegexOptions.IgnoreCase))
                {
                    VipCarId_Text.Focus();
                    MessageHelper.ShowInfo("输入正确的身份证号码。");
                    return;
                }
                if (!string.IsNullOrEmpty(VipEmail_Text.Text)&&!Regex.IsMatch(VipEmail_Text.Text, @"^(^\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w)*$)", RegexOptions.IgnoreCase))
                {
                    VipEmail_Text.Focus();
                    MessageHelper.ShowInfo("请输入正确的Email地址。");
                    return;
                }

                if (App_Code.BufferList.GetSysSettingById("Retail_Vip_IDCard_NotNull").Value == "0" && string.IsNullOrEmpty(VipCarId_Text.Text)) {
                    VipCarId_Text.Focus();
                    MessageHelper.ShowInfo("身份证号不能为空。");
                    return;
                }
                // Length limits are checked on trimmed text, but the values saved below are the
                // untrimmed box texts.
                if (VipName_Text.Text.Trim().Length>10)
                {
                    MessageHelper.ShowInfo("姓名长度不能超过10位。");
                    VipName_Text.FocusAndSelectAll();
                    return;
                }
               
                if (VipCarId_Text.Text.Trim().Length>18)
                {
                    MessageHelper.ShowInfo("身份证长度不能超过18位。");
                    VipCarId_Text.FocusAndSelectAll();
                    return;
                }
                if (VipMobile_Text.Text.Trim().Length > 18)
                {
                    MessageHelper.ShowInfo("手机号码长度不能超过18位。");
                    VipMobile_Text.FocusAndSelectAll();
                    return;
                }
                if (VipQQ_Text.Text.Trim().Length > 15)
                {
                    MessageHelper.ShowInfo("QQ长度不能超过15个字符。");
                    VipQQ_Text.FocusAndSelectAll();
                    return;
                }
                if (VipEmail_Text.Text.Trim().Length > 30)
                {
                    MessageHelper.ShowInfo("Email长度不能超过30个字符。");
                    VipEmail_Text.FocusAndSelectAll();
                    return;
                }
                if (VipMemo_Text.Text.Trim().Length > 100)
                {
                    MessageHelper.ShowInfo("备注长度不能超过100个字符。");
                    VipMemo_Text.FocusAndSelectAll();
                    return;
                }
                //手机重复验证
                try
                {
                    // Duplicate-mobile checking runs only when the setting is "0" and a mobile is
                    // entered. The current card number is passed along with the mobile to
                    // IsExistMobile.
                    if (App_Code.BufferList.GetSysSettingById("Retail_Vip_Phone_Repeat").Value == "0" && VipMobile_Text.Text.Trim() != "" && VipForm.VipHelper.IsExistMobile(VipId_Text.Text.Trim(), VipMobile_Text.Text.Trim()))
                    {
                        MessageHelper.ShowWarning("手机号码已经存在。", "");
                       return;
                        
                    }
                }
                catch (Exception)
                {
                    // Any failure of the duplicate check aborts the save rather than skipping the
                    // check.
                    MessageHelper.ShowWarning("验证手机异常。","");
                    return;
                }
                // The save encoding mirrors the loading in fillCardInfoOnForm. With neither button
                // checked, the code is "0" under Retail_OpenYs and "2" otherwise. For example,
                // female checked without Retail_OpenYs gives "1", and the following else-if is
                // skipped because male is unchecked.
                if (User.Retail_OpenYs)
                {
                    //女单選中 则dbf里传2
                         //1:男,2:女 ;0:未知
                    if (rbFemale.Checked)
                    {
                        _VipInfo.Sex = "2";
                    }
                    if (rbMale.Checked)//男单选中 则dbf里传1 
                    {
                        _VipInfo.Sex = "1";
                    }
                    else if (!rbFemale.Checked && !rbMale.Checked)
                    {
                       //如果都不选中 那么传0
                        _VipInfo.Sex = "0";
                    }
                }

                else
                {
                    if (rbFemale.Checked)
                    {
                        _VipInfo.Sex = "1";
                    }
                    if (rbMale.Checked)
                    {
                        _VipInfo.Sex = "0";
                    }
                    else if (!rbFemale.Checked && !rbMale.Checked)
                    {
                        _VipInfo.Sex = "2";
                    }
                }

                

                

                _VipInfo.Name = VipName_Text.Text;
                _VipInfo.IdentityCardId = VipCarId_Text.Text;
                _VipInfo.Mobile = VipMobile_Text.Text;
                _VipInfo.QQ = VipQQ_Text.Text;
                _VipInfo.Email = VipEmail_Text.Text;
                _VipInfo.Memo = VipMemo_Text.Text;
                _VipInfo.Birthday = birthday.Text;
                // Face data is copied only outside Retail_OpenYs: the openid and nickname go into
                // Other3 and NickName in posEvtatixWSPay mode, otherwise into FaceId. In
                // Retail_OpenYs mode name and mobile are required instead.
                if (!User.Retail_OpenYs)
                {
                    if (User.posEvtatixWSPay)
                    {
                        _VipInfo.Other3 = FaceId;
                        _VipInfo.NickName = nickname;
                    }
                    else
                    {
                        _VipInfo.FaceId = FaceId;
                    }
                }
                    else
                {
                     if (string.IsNullOrEmpty(_VipInfo.Name))
                    {
                        VipName_Text.Focus();
                        MessageHelper.ShowWarning("姓名不能为空。", "");
                        return;
                    }

                  if (string.IsNullOrEmpty(_VipInfo.Mobile))
                    {
                        VipMobile_Text.Focus();
                        MessageHelper.ShowWarning("手机不能为空。", "");
                        return;
                    } 
                } 


                VipClient baseVip = new VipClient();
                // The current login key is attached to the payload just before the call.
                _VipInfo.loginKey = User.loginKey;
                int result = 0;
                try
                {
                    // An exception here is swallowed, leaving result at 0, so it is reported as a
                    // failed save like any other non-1 result.
                    result = baseVip.VipUpdateInfo(_VipInfo);

                }
                catch (Exception)
                {

                }
                if (result == 1)
                {
                    if (!User.Retail_OpenYs && User.posEvtatixWSPay)
                    {
                        // Only in posEvtatixWSPay mode, with a bound openid, an Id and class "WX",
                        // is the pairing also recorded through InsertVipInfoForOffline.
                        if (!string.IsNullOrEmpty(_VipInfo.Other3) && !string.IsNullOrEmpty(_VipInfo.Id) && _VipInfo.VipClsId == "WX")
                        {
                            WSPayCommon.InsertVipInfoForOffline(User.posBranchId, _VipInfo.Other3, _VipInfo.Id);
                        }
                    }
                    Share.Log("会员：" + _VipInfo.Id + "信息修改成功", true);
                    MessageHelper.ShowInfo("修改成功。");
                    // After a successful save the form returns to its start state: empty fields
                    // and card number, birthday 1900-01-01, male checked, default face button
                    // text, and no loaded member. The next save therefore needs a new lookup.
                    ClearAllTextBox();
                    VipId_Text.Text = "";
                    birthday.Text = "1900-01-01";
                    rbMale.Checked = true;
                    rbFemale.Checked = false;
                    if (!User.Retail_OpenYs)
                    {
                        btnFace.BtnText = User.posEvtatixWSPay ? "刷脸(Ctrl+W)" : "人脸识别(Ctrl+W)";
                    }
                    VipId_Text.FocusAndSelectAll();
                    _VipInfo = null;
                    NowVip = null;
                }
                else
                {
                    Share.Log("会员：" + _VipInfo.Id + "信息修改失败", true);
                    MessageHelper.ShowInfo("修改失败。");
                }
            }
            catch (Exception ex)
            {
                // The exception is logged with the loaded card number and then shown to the user.
                PriroVex.LogRecorder.AddExceptionRec("VipInfo", "UpdateVipInfo", "", "会员：" + _VipInfo.Id + "信息修改失败", ex, "");

                MessageHelper.ShowInfo(ex.Message.ToString());
            }

        }

        /// <summary>
        /// 回复全部文本框的默认值
        /// </summary>
        private void ClearAllTextBox()
        { 
           
            // Only controls directly inside tableLayoutPanel1 are visited, which includes
            // txtFaceId but not VipId_Text in panel2; the date picker and radio buttons are not
            // touched.
            foreach (Control item in tableLayoutPanel1.Controls)
            {
                if (item is BravoVo.UserControls.VipManage.TextBoxFlower && item.Name != "VipId_Text")
                {
                    (item as BravoVo.UserControls.VipManage.TextBoxFlower).Text = "";
                }
            }
        }


        private void VipInfo_Load(object sender, EventArgs e)
        {
            // Male is the default sex for a blank form, matching the designer and the reset after
            // a save.
            rbMale.Checked = true;
            VipId_Text.Focus();
            // In Retail_OpenYs mode the face id, QQ, memo and email rows are hidden, and the
            // remaining rows are moved up starting at row 2, so the visible fields have no gaps.
            // Row 1 keeps the name.
            if(User.Retail_OpenYs)
            {
                label12.Visible = false;//编辑会员界面，人脸编号改了
                txtFaceId.Visible = false;

                label5.Visible = false;//QQ号
                VipQQ_Text.Visible = false;


                label3.Visible = false;//备注
                VipMemo_Text.Visible = false;


                label4.Visible = false;//Email
                VipEmail_Text.Visible = false;

                tableLayoutPanel1.SetRow(label1, 2);//性别
                tableLayoutPanel1.SetRow(panel1, 2);

                tableLayoutPanel1.SetRow(label11, 3);//生日
                tableLayoutPanel1.SetRow(birthday, 3);

                tableLayoutPanel1.SetRow(label8, 4);//身份证
                tableLayoutPanel1.SetRow(VipCarId_Text, 4);

                tableLayoutPanel1.SetRow(label7, 5);//手机
                tableLayoutPanel1.SetRow(VipMobile_Text, 5);

                tableLayoutPanel1.SetRow(label4, 6);//E-Mail
                tableLayoutPanel1.SetRow(VipEmail_Text, 6);


            }
        }

        #region 读IC卡
        /// <summary>
        ///改卡资料启动时读IC卡
        /// </summary>
        public void ReadICCard()
        {
            try
            {
                // The call is made with true, and a result is used only when it carries a
                // non-empty Id. The number is written into the box before the lookup, which then
                // queries by ByVIPID.
                ReturnICCard returnCard = ICCardService.ReaderCard(true);
                if (returnCard != null && !string.IsNullOrEmpty(returnCard.Id))
                {
                    VipId_Text.Text = returnCard.Id;
                     Share.Log("修改资料读IC卡--卡号：" + returnCard.Id + "，卡内余额:" + returnCard.Balance.ToString(), true);
                    fillCardInfoOnForm(true);
                }
            }
            catch (Exception ex)
            {
                // Errors are reported only when ICCardService.IsAuto is false, so failed automatic
                // reads from AutoToDo stay silent.
                if (!ICCardService.IsAuto)
                {

                    MessageHelper.ShowInfo("读取IC卡信息失败:" + ex.Message);
                    Share.Log("会员信息--读取IC卡信息失败" + ex.Message, false);
                    PriroVex.LogRecorder.AddExceptionRec("VipInfo", "ReadICCard", "", "读取IC卡信息失败", ex, "");
                }
            }
        }
        #endregion

        #region IVipManageRegisterHotKey 成员

        /// <summary>
        /// Returning true tells the host the key was handled: F1 saves, F2 reads a card, and Ctrl+W
        /// triggers the face button only while it is visible. Any other key, including W without
        /// exactly Control, returns false.
        /// </summary>
        public bool RegisterHotKey(object sender, KeyEventArgs e)
        {
            Keys key = e.KeyCode;
            switch (key)
            {
                case Keys.F1:
                    UpdateVipInfo();
                    return true;
                case Keys.F2:
                    ReadICCard();
                    return true;
                case Keys.W:
                    if (e.Modifiers == Keys.Control)
                    {
                        if (btnFace.Visible)
                        {
                            this.btnFace_eleClick(null, null);
                            return true;
                        }
                        return false;
                    }
                    return false;                
                default:
                    return false;
            }
        }

		#endregion

		#region IVipManageChildControlFirstToDo 成员

		/// <summary>
		/// Puts focus on the card box when the host first shows this control.
		/// </summary>
		public void FirstToDo()
        {
            VipId_Text.Focus();
        }

		#endregion

		#region IVipManageChildControlAutoToDo 成员

		/// <summary>
		/// Automatic card reading runs only while the card box is empty, so a typed or loaded
		/// number is never replaced.
		/// </summary>
		public void AutoToDo()
        {
            if (VipId_Text.Text != "")
            {
                return;
            }
            this.ReadICCard();
        }

        #endregion

        #region IVipManageChildControlConfirmToDo 成员
        /// <summary>
        /// 保存控件
        /// </summary>
        /// <param name="btnChoose"></param>
        /// <param name="btnConfirm"></param>
        public void HoldButton(BravoVo.UserControls.Btn.BtnTwo btnChoose,BravoVo.UserControls.Btn.BtnTwo btnConfirm,BravoVo.UserControls.Btn.BtnTwo btnCancel) {
            // Reconfigures the host's shared buttons for this screen: the choose button is hidden,
            // and the confirm button becomes a green "save (F1)" button next to a visible cancel
            // button.
            btnChoose.Visible = false;
            btnConfirm.Visible = true;
            btnConfirm.BtnText = "保存(F1)";
            btnCancel.Visible = true;
            btnConfirm.BackgroundImage = null;
            btnConfirm.BackColor = System.Drawing.Color.FromArgb(65, 200, 12);
        }
        /// <summary>
        /// The host's confirm action is the same as F1: a validated save, or a lookup if the number
        /// has changed.
        /// </summary>
        public void ConfirmToDo()
        {
            this.UpdateVipInfo();
        }
        #endregion

        #region IVipManageChildControlLeaveToDo 成员

        public void LeaveToDo()
        {
            // After this call, leaving the card box no longer triggers a lookup; no code in this
            // class subscribes the handler again.
            VipId_Text.Leave -= VipId_Text_Leave;
        }

        #endregion
        #region IVipManageEnter 成员
        public void EnterAction() {


            // From the card box, Enter performs a lookup only if the number differs from the
            // loaded member. If the same member is already loaded, none of the later branches
            // apply, so focus stays where it is.
            if (VipId_Text.textBox.Focused)
            {
                if (this._VipInfo == null || this._VipInfo.Id != VipId_Text.Text)
                {
                    if (!string.IsNullOrWhiteSpace(VipId_Text.Text))
                    {
                        if (fillCardInfoOnForm())
                        {
                            VipName_Text.Focus();
                        }
                    }
                    else
                    {
                        MessageHelper.ShowInfo("请输入会员卡号");
                    }

                    return;
                }
            }
            // Enter advances focus along name, birthday, ID card, mobile, and separately QQ,
            // email, memo. Enter in the mobile or memo box has no next step and does nothing.
            if (VipName_Text.textBox.Focused)
            {
                birthday.Focus();
                return;
            }
            if (birthday.Focused)
            {
                VipCarId_Text.Focus();
                return;
            }
            if (VipCarId_Text.textBox.Focused)
            {
                VipMobile_Text.Focus();
                return;
            }
            if (VipQQ_Text.textBox.Focused)
            {
                VipEmail_Text.Focus();
                return;
            }
            if (VipEmail_Text.textBox.Focused)
            {
                VipMemo_Text.Focus();
                return;
            }


        }
        #endregion
        /// <summary>
        /// 清空数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void vipInfoBoard_eleClearClick(object sender, EventArgs e)
        {
            // Clears whichever control inside this one App_Code.ControlExt.GetFocusedControl
            // reports as focused, so the on-screen clear key acts on the field being edited.
            App_Code.ControlExt.GetFocusedControl(this).Text = "";
            
        }
        /// <summary>
        /// 回车
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void vipInfoBoard_eleenterClick(object sender, EventArgs e)
        {
            // The on-screen Enter key follows exactly the same path as the physical Enter key.
            this.EnterAction();
        }
        /// <summary>
        /// 展开
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void vipInfoBoard_eleEnClick(object sender, EventArgs e)
        {
            // The two handlers move the on-screen board between x=260 and x=453 at the same
            // height.
            vipInfoBoard.Location = new System.Drawing.Point(260, 193);
        }
        /// <summary>
        /// 收缩
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void vipInfoBoard_eleNumClick(object sender, EventArgs e)
        {
            vipInfoBoard.Location = new System.Drawing.Point(453, 193);
        }

        /// <summary>
        /// Set from the record on load or from the face flow in posEvtatixWSPay mode, and written
        /// to NickName only in that mode. It is not cleared by ClearData or after a save.
        /// </summary>
        string nickname = "";//微信昵称,在绑定openId时，保存到VIP_M表中

        /// <summary>
        /// 天阙/微信认识别
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnFace_eleClick(object sender, EventArgs e)
        {
            // The face button does nothing in Retail_OpenYs mode, even when invoked through
            // Ctrl+W.
            if (User.Retail_OpenYs)
            {
                return;
            }

            // With no member loaded, the button finds a member by face or openid; with a member
            // loaded, it binds or enrols the face for that member.
            if (NowVip==null)
            {
                if (User.posEvtatixWSPay)
                {
                    // The form's window handle is passed to the face capture. A missing result or
                    // openid ends the attempt with a message.
                    WxFaceUserInfo vipSourceString = WSPayCommon.RegisteredWSVip(this.Handle);
                    if (vipSourceString == null || vipSourceString.openid == null)
                    {
                        MessageHelper.ShowInfo("刷脸获取信息失败！");
                        return;
                    }

                    VipMEntity m = WSPayCommon.GetVipByIdOrOpenid("2", vipSourceString.openid);
                    if (m == null)
                    {
                        MessageHelper.ShowInfo("此微信未注册！");
                        return;
                    }

                    // A matching record without an Id is treated the same as no record at all.
                    if (!string.IsNullOrWhiteSpace(m.Id))
                    {
                        VipId_Text.FocusAndSelectAll();
                        VipId_Text.Text = m.Id.Trim();
                        fillCardInfoOnForm();
                    }
                    else
                    {
                        MessageHelper.ShowInfo("此微信未注册！");
                    }
                    return;
                }
                   
                // Passing null asks only for the recognised person's id, which is then queried
                // with ByFaceId.
                string vipId = FaceFactory.GetPersonId(null);
                if (!string.IsNullOrEmpty(vipId))
                {
                    JalnoVo.Vip v = null;
                    try
                    {
                        v = VipForm.VipHelper.GetVipByMobileOrId(vipId, "",VelleVel.VipQueryEnum.ByFaceId);
                    }
                    catch (App_Code.ExceptionInfo ex)
                    {
                        if (ex.IsShow && !string.IsNullOrEmpty(ex.Info))
                        {
                            MessageHelper.ShowInfo(ex.Info);
                        }
                        return;
                    }
                    if (v != null)
                    {
                        // The card box is focused before its text is replaced. SendKeys then
                        // queues an Enter keystroke for the focused control, so the lookup runs
                        // through the same key handling as a typed number.
                        VipId_Text.FocusAndSelectAll();
                        VipId_Text.Text = v.Id;
                        SendKeys.Send("{ENTER}");
                    }
                }
            }
            else if (User.posEvtatixWSPay)
            {
                // The scanned openid is accepted unless it already belongs to a different card
                // number. It then only updates the face id box and nickname; nothing is stored
                // until UpdateVipInfo saves it into Other3.
                WxFaceUserInfo vipSourceString = WSPayCommon.RegisteredWSVip(this.Handle);
                if (vipSourceString != null && vipSourceString.openid!=null)
                {
                    VipMEntity m = WSPayCommon.GetVipByIdOrOpenid("2", vipSourceString.openid);
                    if (m!=null && m.Id!=null && m.Id.Trim()!=VipId_Text.Text.Trim())
                    {
                        MessageHelper.ShowInfo("此微信已被其他会员绑定！");
                        return;
                    }
                    FaceId = vipSourceString.openid;
                    nickname = vipSourceString.nickname;
                }
            }
            else
            {
                
                // Enrolment data comes from NowVip, the record as loaded, not from the possibly
                // edited name and mobile boxes.
                FaceVipInfo ps = new FaceVipInfo();
                ps.BranchId = User.posBranchId;
                // Passes the current face id so the face service can update an existing enrolment.
                // A returned id replaces it and is saved only through UpdateVipInfo.
                ps.VipClsId = NowVip.VipClsId;
                ps.Name = NowVip.VipName;
                ps.Phone = NowVip.Mobile;
                ps.FaceId = FaceId;
                string newFaceId = FaceFactory.GetPersonId(ps);
                // An empty result keeps the previous face id, so a cancelled or failed enrolment
                // does not erase an existing one.
                if (!string.IsNullOrEmpty(newFaceId))
                {
                    FaceId = newFaceId;
                }
            }
        }
    }
}
