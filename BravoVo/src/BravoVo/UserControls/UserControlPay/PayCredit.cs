/*
 * A credit-account payment panel for the payment form. The constructor picks one of two paths.
 * When the form carries a repayment amount (GzOweMoney above zero), fixed values are loaded from
 * it. Otherwise the member already on the form is checked, or a card-reading dialog is opened, and
 * the card button is wired to that dialog. Both reading paths write the member id into txtNum, the
 * available credit into lblBalance and a suggested amount into Money. Before_Save later checks
 * Money against that shown balance and against the form's sale mode, shared through
 * thePaymentForm.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DorraVik;
using JalnoVo;
using Quanerel.Core;
using BravoVo.MenuSetting;
using BravoVo.App_Code;
using FenveLix;
using PelroTor;

namespace BravoVo.UserControls.UserControlPay
{
    /// <summary>
    /// Works through members inherited from PayBase (thePaymentForm, Money, SelectTxt), so the
    /// payment form must be passed in and set up before construction.
    /// </summary>
    public class PayCredit : PayBase
    {
        private IContainer components;


        public PayCredit(PayMentForm payMentForm)
            : base(payMentForm)
        {
            // Must run first, since every later step writes to txtNum, lblBalance or BtnIC.
            this.InitializeComponent();

            // In repayment mode BtnIC.KeyClick is not assigned here, so the card button opens no
            // reading dialog from this class.
            if (thePaymentForm.GzOweMoney > 0)
            {
                //如果是挂账中心还款 则直接写死一些配置值
                LoadByOweMoney();
            }
            else
            {
                // Runs inside the constructor, so any chip read, password dialog or member dialog
                // appears before the panel is shown.
                UseSnCard();
                this.BtnIC.KeyClick = ReadVipCard;
            }
        }

        public override string GetCardId()
        {
            // Stays empty until a reading path or LoadByOweMoney fills it.
            return txtNum.Text;
        }

        public override void DefaultFocus()
        {
            // lblBalance starts as "0.00" from the designer. A zero or negative balance means no
            // usable card yet, so focus goes to the card button instead of the amount.
            if (BaseUtil.VarToFloat(lblBalance.Text) <= 0)
            {
                this.BtnIC.Focus();
            }
            else
            {
                SelectTxt();
            }
        }

        public override void Control_Load()
        {
        }

        public override void OnEnterKeyAction()
        {
            // Enter re-runs the full card dialog, so a new card can replace the shown one.
            ReadVipCard();
        }

        public override void KeyAdd()
        {
            ReadVipCard();
        }

        public override bool Before_Save()
        {
            // Money is parsed once here and reused by every check below.
            double thePayMent = BaseUtil.VarToFloat(Money);

            if (txtNum.Text == "")
            {
                thePaymentForm.ShowMessage("请输入卡号...");
                return false;
            }

            if (lblBalance.Text == "")
            {
                thePaymentForm.ShowMessage("会员挂账额度为空，不能付款...");
                return false;
            }

            // Any payment line already on the list with PayWay "T" blocks a second one.
            if (thePaymentForm.RetailPayList.Where(t => t.PayWay == "T").Count() > 0)
            {
                thePaymentForm.ShowMessage("不能多次使用挂账付款...");
                return false;
            }

            // Applies to ordinary sales only. With a balance of 100.00, a payment of 120 is
            // rejected and 100 is accepted. Both return modes skip this check.
            if (thePaymentForm.theSellway != eSellway.售货退货 &&
                thePaymentForm.theSellway != eSellway.抵扣退货单 &&
                thePayMent > BaseUtil.VarToFloat(lblBalance.Text))//退货时不控制额度
            {
                thePaymentForm.ShowMessage("付款金额不能大于可用额度...");
                return false;
            }
            // Only 售货退货 gets these limits; 抵扣退货单 passes with no credit check at all.
            if (thePaymentForm.theSellway == eSellway.售货退货)//传进来的TheOweAmt是负值 需要加负号
            {
                double TheOweAmt = Math.Abs(thePayMent);
                double thisSceneAmt = BaseUtil.VarToFloat(lblBalance.Text);
                if (TheOweAmt > thisSceneAmt)
                {
                    thePaymentForm.ShowMessage("付款金额不能大于回款额度...");
                    return false;
                }
                // The refund may not lift the member's used credit past the limit. For example,
                // with CreditAmt 500, ValidCreditAmt 450 and a refund of -80, 450 + 80 = 530 >
                // 500, so it is rejected.
                if (thePaymentForm.theVip != null &&
                    (thePaymentForm.theVip.ValidCreditAmt +
                           Math.Abs(thePayMent) > thePaymentForm.theVip.CreditAmt))
                {
                    thePaymentForm.ShowMessage("付款金额不能大于回款额度...");
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 用销售卡读卡 
        /// </summary>
        void UseSnCard()
        {
            try
            {
                // A member already attached to the form is verified in place; without one, the
                // manual dialog in ReadVipCard is used.
                if(null != thePaymentForm.theVip)
                {
                    // Offline with a member attached, nothing is filled, so lblBalance stays
                    // "0.00" and DefaultFocus sends the cashier to the card button.
                    if (MainMenuForm.isInternet)
                    {
                        Vip theVip = thePaymentForm.theVip;
                        //读卡时判断卡内芯片ID与外面的编号是否一致
                        if (thePaymentForm.theVip.CardFlag == "2")
                        {
                            ReturnICCard returnICCard = new ReturnICCard();
                            returnICCard = ICCardService.ReaderCard(true);
                            if (returnICCard == null)
                            {
                                thePaymentForm.ShowMessage("会员卡不存在...");
                                return;
                            }
                            if (returnICCard.Id != theVip.Id)
                            {
                                thePaymentForm.ShowMessage("会员卡非默认卡,请重新刷卡...");
                                return;
                            }
                        }
                        // IsCanUseCard shows its own message on failure, so this only stops.
                        if (IsCanUseCard(theVip) == false)
                        {
                            return;
                        }

                        //付款前刷卡校验会员密码 
                        SysSetting sysSetting = BufferList.GetSysSettingById("VipPayPassWord");

                        // A prompt appears only when the member has a password and VipPayPassWord
                        // is empty or "0"; cancelling leaves the fields unfilled.
                        if (theVip.Password.Length > 0)
                        {
                            if (string.IsNullOrEmpty(sysSetting.Value) || sysSetting.Value == "0")
                            {
                                ValidateSnPwd valS = new ValidateSnPwd(theVip.Password);
                                if (valS.ShowDialog() != DialogResult.OK)
                                    return;
                            }
                        }

                        // Taken as absolute, so a negative owed amount in return mode becomes a
                        // positive suggestion.
                        double TheOweAmt = Math.Abs(BaseUtil.VarToFloat(thePaymentForm.TheOweAmt));
                        double thisSceneAmt = theVip.ValidCreditAmt;
                        if (thePaymentForm.theSellway != eSellway.售货退货)//传进来的TheOweAmt是负值 需要加负号
                        {
                            // A zero credit only warns and does not stop, so Money below becomes
                            // the zero or negative credit value.
                            if (thisSceneAmt <= 0)
                            {
                                thePaymentForm.ShowMessage("会员挂账额度为0,请重新读卡...");
                            }
                            // Suggests the smaller of credit and amount owed. Credit 300 with
                            // 120.50 owed gives 120.50; credit 80 gives 80.00.
                            if (thisSceneAmt > TheOweAmt)
                            {
                                Money = TheOweAmt.ToString("f2");
                            }
                            else
                            {
                                Money = thisSceneAmt.ToString("f2");

                            }
                        }
                        else
                        {
                            // Returns suggest the full owed amount whatever the credit;
                            // Before_Save enforces the limits later.
                            Money = TheOweAmt.ToString("f2");
                        }
                        txtNum.Text = theVip.Id;
                        // This shown balance is the value DefaultFocus and Before_Save read back.
                        lblBalance.Text = thisSceneAmt.ToString("f2");
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    ReadVipCard();
                }
            }
            catch (Exception ex)
            {
                // Any exception from the reader, the services or the dialogs ends up here as a
                // message, with fields left as they were when it occurred.
                thePaymentForm.ShowMessage(ex.Message);
            }
        }

        public bool ValidateVipStatus(string status)
        {
            bool usable = true;
            // Status "1", "3", "4" and "5" report and return false; any other value, including
            // null, falls to default and counts as usable.
            switch (status)
            {
                case "1": thePaymentForm.ShowMessage("此会员卡未发卡，不能使用。"); usable = false; break;
                case "3": thePaymentForm.ShowMessage("此会员卡无效，不能使用。"); usable = false; break;
                case "4": thePaymentForm.ShowMessage("此会员卡已挂失，不能使用。"); usable = false; break;
                case "5": thePaymentForm.ShowMessage("此会员卡已回收，不能使用。"); usable = false; break;
                default: break;
            }
            return usable;
        }

        void ReadVipCard()
        {
            // Shown before the dialog and left in place if the dialog is cancelled.
            thePaymentForm.ShowMessage("付款中...");
            bool bk = false;
            bool isSuccess = false;
            Vip vipm = null;
            InputVip f2 = new InputVip(false);
            if (f2.ShowDialog() == DialogResult.OK)
            {
                isSuccess = true;
                vipm = f2.Vip;
            }

            if (isSuccess)
            {
                VipClsBranchGrantBLL vcbGBLL = new VipClsBranchGrantBLL();

                // The per-card credit branch grant is checked only when Retail_OpenYs is false.
                if (!User.Retail_OpenYs && vipm.VipCreditBranchGrantFlag != "0" && !vcbGBLL.IsExistsVipCreditBranchGrant(vipm.Id, User.posBranchId))
                {
                    MessageHelper.ShowInfo("此卡[" + vipm.Id + "]不能在当前机构挂账。",null);
                    return;
                }
                if (!User.Retail_OpenYs)//不是云收银的话就去查密码
                {
                    // Offline, only a message is shown; bk stays false, so nothing is filled.
                    if (MainMenuForm.isInternet)
                    {
                        SysSetting sysSetting = BufferList.GetSysSettingById("VipPayPassWord");

                        if (vipm.Password.Length > 0)
                        {
                            // A password is asked only when VipPayPassWord is empty or "0"; any
                            // other setting accepts the card without a prompt.
                            if (string.IsNullOrEmpty(sysSetting.Value) || sysSetting.Value == "0")
                            {
                                ValidateSnPwd valS = new ValidateSnPwd(vipm.Password);
                                if (valS.ShowDialog() == DialogResult.OK)
                                    bk = true;
                            }
                            else
                            {
                                bk = true;
                            }
                        }
                        else
                        {
                            bk = true;
                        }
                    }
                    else
                    {
                        thePaymentForm.ShowMessage("断网情况下不能挂账付款...");
                    }
                }
                else
                {
                    bk = true;
                }
                if (bk)
                {

                    //增加读到的会员，到POS公共里，sellsave里面需要，
                    if (null == thePaymentForm.theVip)
                    {
                        thePaymentForm.theVip = vipm;
                    }
                    //余额 读到的会员已经计算好信用额度-分，不需要再计算一遍
                    double TheOweAmt = Math.Abs(BaseUtil.VarToFloat(thePaymentForm.TheOweAmt));
                    double thisSceneAmt = vipm.ValidCreditAmt;
                    if (thePaymentForm.theSellway != eSellway.售货退货)//传进来的TheOweAmt是负值 需要加负号
                    {
                        if (thisSceneAmt <= 0)
                        {
                            thePaymentForm.ShowMessage("会员挂账额度为0,请读卡...");
                        }

                        if (thisSceneAmt > TheOweAmt)
                        {
                            Money = TheOweAmt.ToString("f2");
                        }
                        else
                        {
                            Money = thisSceneAmt.ToString("f2");
                        }

                        // With no credit, focus stays on the card number for another read rather
                        // than on the amount.
                        if (thisSceneAmt <= 0)
                        {
                            this.txtNum.Focus();
                        }
                        else
                        {
                            this.SelectTxt();
                        }

                    }
                    else
                    {
                        // Return mode suggests the full absolute owed amount, as in UseSnCard.
                        Money = TheOweAmt.ToString("f2");
                        this.SelectTxt();
                    }
                    //卡号和余额
                    txtNum.Text = vipm.Id;
                    lblBalance.Text = thisSceneAmt.ToString("f2");
                }

            }
        }

        /// <summary>
        /// 用销售卡读卡之后的会员卡有效性校验
        /// </summary>
        /// <returns></returns>
        private bool IsCanUseCard(Vip vipm)
        {
            // Loaded before the status checks because its SuperBranchGrantFlag is needed further
            // down.
            VipClsBLL vipClsBll = new VipClsBLL();
            VipCls vipClsN = vipClsBll.Load(vipm.VipClsId, User.Retail_OpenYs, vipm);

            // Each rejected status shows a message and clears txtNum, so GetCardId returns empty
            // afterwards.
            if (vipm.Status == "1")
            {
                thePaymentForm.ShowMessage("此卡未发卡，不能使用。");
                txtNum.Text = ""; return false;
            }
            if (vipm.Status == "3")
            {
                thePaymentForm.ShowMessage("此卡已补卡/换卡，不能使用。");
                txtNum.Text = ""; return false;
            }
            if (vipm.Status == "4")
            {
                thePaymentForm.ShowMessage("此卡已挂失，不能使用。");
                txtNum.Text = ""; return false;
            }
            if (vipm.Status == "5")
            {
                thePaymentForm.ShowMessage("此卡已收回，不能使用。");
                txtNum.Text = ""; return false;
            }
            // The expiry check is skipped when EndDate is empty, when it equals the 1900-1-1
            // value, or when Vip_VipCard_ValidDate is not "1".
            if (!string.IsNullOrEmpty(vipm.EndDate) && DateTime.Parse(vipm.EndDate) != DateTime.Parse("1900-1-1 0:00:00") && BufferList.GetSysSettingById("Vip_VipCard_ValidDate").Value.Equals("1"))
            {
                // Only dates are compared, so a card whose end date is today is still accepted.
                if (DateTime.Parse(DateTime.Parse(vipm.EndDate).ToShortDateString()) < DateTime.Parse(DateTime.Now.ToShortDateString()))
                {
                    thePaymentForm.ShowMessage("此卡已经超出有效期。");
                    txtNum.Text = ""; return false;
                }
            }
            VipClsBranchGrantBLL vcbGBLL = new VipClsBranchGrantBLL();
            // The class-level grant is checked first, then the card-level credit grant; unlike the
            // status checks, these failures leave txtNum unchanged.
            if (vipClsN.SuperBranchGrantFlag != "0" && !vcbGBLL.IsExistsVipClsBranchGrant(vipClsN.Id, User.posBranchId))
            {
                thePaymentForm.ShowMessage("此卡[" + vipm.Id + "]不能在当前机构使用。");
                return false;
            }
            if (vipm.VipCreditBranchGrantFlag != "0" && !vcbGBLL.IsExistsVipCreditBranchGrant(vipm.Id, User.posBranchId))
            {
                MessageHelper.ShowInfo("此卡[" + vipm.Id + "]不能在当前机构挂账。",null);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Needs thePaymentForm.theVip to be set, since its Id is read directly.
        /// </summary>
        private void LoadByOweMoney()
        {
            lblYeName.Text = "需还";
            // In this mode the balance label shows the debt to repay instead of the available
            // credit, so Before_Save compares payments against it.
            lblBalance.Text = thePaymentForm.GzOweMoney.ToString("f2");
            txtNum.Text = thePaymentForm.theVip.Id;
            txtNum.ReadOnly = true;

            double TheOweAmt = Math.Abs(BaseUtil.VarToFloat(thePaymentForm.TheOweAmt));
            // Suggests the smaller of debt and amount owed. A debt of 200 with 150 owed gives
            // 150.00.
            if (thePaymentForm.GzOweMoney > TheOweAmt)
            {
                Money = TheOweAmt.ToString("f2");
            }
            else
            {
                Money = thePaymentForm.GzOweMoney.ToString("f2");
            }
            SelectTxt();
        }

        private void PayCredit_Load(object sender, EventArgs e)
        {
            // Load fires after the constructor, so this clears any amount the reading paths
            // already suggested.
            if (BravoVo.App_Code.BufferList.ErpSwitchTdo.lookRealAmount == 1)//使控件光标一进来就在id那可以连续扫码
            {
                Money = "";
            }
        }

        private System.Windows.Forms.Label lblYeName;
        private System.Windows.Forms.Label lblBalance;
        private BaseBtn BtnIC;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtNum;
        private BaseText baseText2;

        /// <summary>
        /// Releases the container if one was created, then lets the base class dispose the child
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.lblYeName = new System.Windows.Forms.Label();
            this.lblBalance = new System.Windows.Forms.Label();
            this.BtnIC = new BravoVo.UserControls.UserControlPay.BaseBtn();
            this.label2 = new System.Windows.Forms.Label();
            this.txtNum = new System.Windows.Forms.TextBox();
            this.baseText2 = new BravoVo.UserControls.UserControlPay.BaseText();
            this.SuspendLayout();
            // 
            // baseText1
            // 
            this.baseText1.Location = new System.Drawing.Point(0, 115);
            // 
            // txtpayAmt
            // 
            this.txtpayAmt.Location = new System.Drawing.Point(8, 120);
            this.txtpayAmt.Size = new System.Drawing.Size(333, 34);
            // 
            // lblYeName
            // 
            this.lblYeName.AutoSize = true;
            this.lblYeName.Location = new System.Drawing.Point(65, 98);
            this.lblYeName.Name = "lblYeName";
            this.lblYeName.Size = new System.Drawing.Size(29, 12);
            this.lblYeName.TabIndex = 5;
            this.lblYeName.Text = "额度";
            // 
            // lblBalance
            // 
            this.lblBalance.AutoSize = true;
            this.lblBalance.Location = new System.Drawing.Point(106, 98);
            this.lblBalance.Name = "lblBalance";
            this.lblBalance.Size = new System.Drawing.Size(29, 12);
            this.lblBalance.TabIndex = 6;
            this.lblBalance.Text = "0.00";
            // 
            // BtnIC
            // 
            this.BtnIC.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.BtnIC.Key = "";
            this.BtnIC.KeyName = "刷卡F10";
            this.BtnIC.Location = new System.Drawing.Point(256, 52);
            this.BtnIC.Name = "BtnIC";
            this.BtnIC.NewBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.BtnIC.NewFont = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.BtnIC.Size = new System.Drawing.Size(83, 35);
            this.BtnIC.TabIndex = 9;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("微软雅黑", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))));
            this.label2.Location = new System.Drawing.Point(4, 56);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(52, 27);
            this.label2.TabIndex = 5;
            this.label2.Text = "卡号";
            // 
            // txtNum
            // 
            this.txtNum.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtNum.Font = new System.Drawing.Font("微软雅黑", 21F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtNum.Location = new System.Drawing.Point(59, 50);
            this.txtNum.Name = "txtNum";
            this.txtNum.ReadOnly = true;
            this.txtNum.Size = new System.Drawing.Size(191, 37);
            this.txtNum.TabIndex = 4;
            // 
            // baseText2
            // 
            this.baseText2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.baseText2.Location = new System.Drawing.Point(0, 47);
            this.baseText2.Margin = new System.Windows.Forms.Padding(0);
            this.baseText2.Name = "baseText2";
            this.baseText2.Padding = new System.Windows.Forms.Padding(1);
            this.baseText2.Size = new System.Drawing.Size(345, 45);
            this.baseText2.TabIndex = 10;
            // 
            // PayCredit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtNum);
            this.Controls.Add(this.BtnIC);
            this.Controls.Add(this.lblBalance);
            this.Controls.Add(this.lblYeName);
            this.Controls.Add(this.baseText2);
            this.Name = "PayCredit";
            this.Load += new System.EventHandler(this.PayCredit_Load);
            this.Controls.SetChildIndex(this.baseText2, 0);
            this.Controls.SetChildIndex(this.baseText1, 0);
            this.Controls.SetChildIndex(this.txtPayMent, 0);
            this.Controls.SetChildIndex(this.txtpayAmt, 0);
            this.Controls.SetChildIndex(this.lblYeName, 0);
            this.Controls.SetChildIndex(this.lblBalance, 0);
            this.Controls.SetChildIndex(this.BtnIC, 0);
            this.Controls.SetChildIndex(this.txtNum, 0);
            this.Controls.SetChildIndex(this.label2, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
