/*
 * Takes a 支付宝 (Alipay) payment or refund for the payment form, either from a code typed into
 * txtNum or through a QR flow. After_Save validates the amount and the form's existing pay rows.
 * For sales it then either opens the QrCode dialog through PrePay, when CreatQrCode has set
 * IsQrCodePay, or runs Pay on a background thread behind the InPayShowMess wait dialog. For
 * refunds it caps the amount by the original voucher and calls Refund. Pay books the gateway
 * result on the UI thread, polling with SelectOrderZFBStatus and cancelling through ZFBReverse
 * when needed. Each successful path moves on through thePaymentForm.OnEnterPayKeyAction.
 */
using DorraVik;
using TalleNia_Controls;
using VelleVel;
using JalnoVo;
using BravoVo.App_Code;
using Quanerel.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Threading;
using PelroTor;

namespace BravoVo.UserControls.UserControlPay
{
    public class PayZFB : PayBase
    {
        /// <summary>
        /// 是否是二维码收款
        /// </summary>
        bool IsQrCodePay = false;

        /// <summary>
        /// This wait dialog is shared: After_Save shows it modally, and Pay closes it from the
        /// worker thread once the gateway answers or throws.
        /// </summary>
        InPayShowMess drShow;

        private System.ComponentModel.IContainer components;
        private Label lblNumName;
        private System.Windows.Forms.TextBox txtNum;
        private BaseBtn BtnIC;
        private BaseText baseText2;

        /// <summary>
        /// In refunds the number row is hidden and the scan button stays unbound; otherwise the
        /// button starts the QR flow through CreatQrCode.
        /// </summary>
        public PayZFB(PayMentForm payMentForm)
            : base(payMentForm)
        {
            InitializeComponent();
            if (thePaymentForm.theSellway == eSellway.退货)
            {
                txtNum.Visible = false;
                lblNumName.Visible = false;
            }
            else 
            {
                BtnIC.KeyClick = CreatQrCode;
            }
            
        }

        /// <summary>
        /// Returns the raw number text, which reads "QrCode" while the QR flow is running.
        /// </summary>
        public override string GetCardId()
        {
            return this.txtNum.Text;
        }

        /// <summary>
        /// Refunds need only the amount, so focus goes to the amount box; sales start at the number
        /// box.
        /// </summary>
        public override void DefaultFocus()
        {
            if (thePaymentForm.theSellway == eSellway.退货)
            {
                SelectTxt();
            }
            else
            {
                txtNum.Focus();
            }
        }
        /// <summary>
        /// The checks run in order, and the first failure shows a message and returns false. A true
        /// result on the sale path does not report the charge outcome, which Pay or the QrCode
        /// dialog handles.
        /// </summary>
        public override bool After_Save()
        {
            double thePayAmt = 0d;
            if (!double.TryParse(Money, out thePayAmt))
            {
                thePaymentForm.ShowMessage("输入金额格式不正确...");
                return false;
            }
            if (thePayAmt <= 0)
            {
                thePaymentForm.ShowMessage("请正确输入付款金额...");
                return false;
            }

            #region 挂账
            // Any GzOweMoney above zero blocks this payment type in sales and refunds alike.
            if (thePaymentForm.GzOweMoney > 0)
            {
                thePaymentForm.ShowMessage("本卡尚有挂账金额" + thePaymentForm.GzOweMoney.ToString("f2") + "未结清...");
                return false;
            }
            #endregion

            if (thePaymentForm.theSellway != eSellway.退货)
            {
                // The amount may not exceed what is owed. For example, with 50 owed and Money 60,
                // the message is prefixed with the sell-way name when there is one.
                if (BaseUtil.VarToFloat(thePaymentForm.TheOweAmt) < BaseUtil.VarToFloat(this.Money))
                {
                    string sellWayName = thePaymentForm.GetSellWayName();
                    if (!string.IsNullOrEmpty(sellWayName))
                    {
                        sellWayName += "中,";
                    }
                    sellWayName += PayName + "不允许多付款...";
                    thePaymentForm.ShowMessage(sellWayName);
                    SelectTxt();
                    return false;
                }
                else if (thePaymentForm.theSellway == eSellway.预收 && BaseUtil.VarToFloat(thePaymentForm.TheOweAmt) != thePayAmt)
                {
                    MessageHelper.ShowInfo("付款金额必须等于回款金额");
                    return false;
                }

                // A sale allows only one "P" row, and none alongside an "S" row.
                if (thePaymentForm.RetailPayList.Where(t => t.PayWay == "P").Count() > 0)
                {
                    thePaymentForm.ShowMessage("不能多次使用支付宝付款...");
                    return false;
                }
                if (thePaymentForm.RetailPayList.Where(t => t.PayWay == "S").Count() > 0)
                {
                    thePaymentForm.ShowMessage("已经存在待收,不允许使用支付宝...");
                    return false;
                }
                if (txtNum.Text == "")
                {
                    thePaymentForm.ShowMessage("请输入支付宝付款码...");
                    return false;
                }

                // The flag is cleared first, so a later scanned-code payment goes through Pay
                // again instead of reopening the QR dialog.
                if (IsQrCodePay)
                {
                    IsQrCodePay = false;
                    PrePay();
                }
                else
                {
                    // The gateway call runs on a background thread while the modal wait dialog
                    // blocks input; Pay closes that dialog when the call returns or throws, so the
                    // thread starts only once the dialog is shown.
                    Thread thread_Pay = new Thread(Pay);
                    drShow = new InPayShowMess();
                    drShow.Message = "支付宝付款中";
                    thread_Pay.IsBackground = true;
                    drShow.Shown += (s, e) => thread_Pay.Start();
                    drShow.ShowDialog();
                }

            }
            else if (!string.IsNullOrEmpty(thePaymentForm.SaveRetail.VoucherId))
            {
                // Looks up the original voucher's rows with the "1" argument. If none are found
                // the refund is refused; otherwise the first row supplies the amount and the trade
                // numbers.
                List<ZFBRetailEntry> returnRetailPayList = new RetailBLL().GetZFBRetailEntry(thePaymentForm.SaveRetail.VoucherId, "1").ToList();
                if (returnRetailPayList.Count > 0)
                {
                    //查到原单支付金额

                    Double returnPayAmt = returnRetailPayList.First().PayAmt;
                    // 查询已录入的可退支付宝金额
                    var cRuAmt = thePaymentForm.RetailPayList.Where(t => t.PayWay == "P").Sum(t => t.PayAmt);
                    var cThAmt = new RetailBLL().GetTkRetailPayListById(thePaymentForm.SaveRetail.VoucherId).Where(t => t.PayWay == "P").Sum(t => t.PayAmt);
                    // The cap sums the original amount, the "P" rows already entered on this
                    // refund and the "P" rows from GetTkRetailPayListById, rounded to cents. Rows
                    // with negative amounts therefore lower it, e.g. 100 + 0 + (-30) = 70.
                    double maxReturnAmt = Math.Round(returnPayAmt + cRuAmt + cThAmt, 2);
                    if (thePayAmt > maxReturnAmt)
                    {
                        thePaymentForm.ShowMessage("退款金额最多为" + maxReturnAmt.ToString() + "...");
                        return false;
                    }
                }
                else
                {
                    thePaymentForm.ShowMessage("原单中没有支付宝付款,不能退款...");
                    return false;
                }

                // The form moves on only when the gateway confirms the refund; a failed refund has
                // already shown its message inside Refund.
                if (Refund(returnRetailPayList))
                {
                    thePaymentForm.OnEnterPayKeyAction();
                }
            }
            return true;
        }

        /// <summary>
        /// 支付宝交易
        /// </summary>
        private void Pay()
        {
            // Declared before the try so the catch can reverse the order using the same numbers.
            string CustId = "", offLineTradeNo = "";
            ZFBInterFaceReturnInfo.returnPay returnPay = new ZFBInterFaceReturnInfo.returnPay();
            try
            {
                CustId = BufferList.GetSysSettingById("ZFBCustID").Value;
                // Each attempt gets a fresh 32-character offline trade number, a GUID without
                // hyphens. It is stored with the booking and reused for polling and reversal.
                offLineTradeNo = System.Guid.NewGuid().ToString().Replace("-", "");
                string goodsDetail = "";
                if (thePaymentForm.SaveRetail != null && thePaymentForm.SaveRetail.RetailEntryList != null)
                {
                    goodsDetail = goodsToJson(thePaymentForm.SaveRetail.RetailEntryList);
                }
                // This gateway call blocks. Money is sent as the text the cashier typed, and the
                // goods list as JSON built by goodsToJson.
                returnPay = ZFBPayBLL.Pay(CustId, User.posBranchId, offLineTradeNo, User.posBranchName,
                    Money, "1", txtNum.Text, goodsDetail, User.userId, User.posId);
                drShow.CloseTimer();
                drShow.Close();
                // The outcome is booked and shown on the UI thread, which owns the payment form
                // and its boxes.
                this.Invoke(new Action(() =>
                {
                    string SaveRetailId = thePaymentForm.theMainId;
                    // A booking happens only when Code is "0000". Inside that, ResultCode "0000"
                    // books at once, "0001" asks the cashier to confirm a password step and then
                    // polls, and "0002" shows the gateway message. Each failure clears the number
                    // and refocuses so the next code can be entered.
                    if (returnPay.Code == "0000")
                    {
                        if (returnPay.ResultCode == "0000")
                        {
                            new RetailBLL().insertZFBRetailEntry(SaveRetailId, offLineTradeNo, returnPay, Money);
                            // IsCanExit is set false right after the booking is written, before
                            // the form moves on.
                            thePaymentForm.IsCanExit = false;
                            thePaymentForm.OnEnterPayKeyAction();
                        }
                        else if (returnPay.ResultCode == "0001")
                        {
                            // Answering No clears the number without polling or cancelling the
                            // order.
                            if (MessageHelper.ShowOKReturn("提示：确认输入支付密码？") == DialogResult.No)
                            {
                                this.txtNum.Text = "";
                                DefaultFocus();
                                return;
                            }

                            // This blocks for up to about 60 seconds while polling. Any outcome other
                            // than "交易成功" or "交易成功且结束" cancels the order so an unconfirmed
                            // charge cannot settle later.
                            string queryInfo = SelectOrderZFBStatus(CustId, User.posBranchId, returnPay.OnlineTradeNo, offLineTradeNo);
                            if (queryInfo == "交易成功" || queryInfo == "交易成功且结束")
                            {
                                new RetailBLL().insertZFBRetailEntry(SaveRetailId, offLineTradeNo, returnPay, Money);
                                thePaymentForm.IsCanExit = false;
                                thePaymentForm.OnEnterPayKeyAction();
                            }
                            else
                            {
                                thePaymentForm.ShowMessage(queryInfo);
                                string reverseInfo = ZFBReverse(CustId, User.posBranchId, returnPay.OnlineTradeNo, User.userId, offLineTradeNo);
                                Share.Log("支付宝订单撤销--撤销返回信息:" + reverseInfo);
                                this.txtNum.Text = "";
                                DefaultFocus();
                            }
                        }
                        else if (returnPay.ResultCode == "0002")
                        {
                            thePaymentForm.ShowMessage(returnPay.Message);
                            Share.Log("支付宝支付--支付宝支付返回信息:" + returnPay.Message);
                            this.txtNum.Text = "";
                            DefaultFocus();
                        }
                    }
                    else
                    {
                        thePaymentForm.ShowMessage("失败：" + returnPay.Message);
                        Share.Log("支付宝支付--支付宝支付返回信息:" + returnPay.Message);
                        this.txtNum.Text = "";
                        DefaultFocus();
                    }
                }));
            }
            catch (Exception ex)
            {
                // A charge the gateway took but the sale did not book is cancelled, so the buyer
                // is not left charged.
                string reverseInfo = "请检查网络";
                if (returnPay.Code == "0000" && !thePaymentForm.RetailPayList.Any(t => t.PayWay == "P"))
                {
                    reverseInfo = ZFBReverse(CustId, User.posBranchId, returnPay.OnlineTradeNo, User.userId, offLineTradeNo);
                    Share.Log("支付宝订单撤销--撤销返回信息:" + reverseInfo);
                }
                // The wait dialog is already closed when the booking threw.
                if (drShow.Visible)
                {
                    drShow.CloseTimer();
                    drShow.Close();
                }
                this.Invoke(new Action(() =>
                {
                    thePaymentForm.ShowMessage("支付宝支付异常:" + ex.Message + reverseInfo);
                    this.txtNum.Text = "";
                    DefaultFocus();
                }));
            }
        }

        /// <summary>
        /// Hands the goods JSON, sale id and amount to the modal QrCode dialog, which carries out
        /// the charge itself. DialogResult.OK moves the form on; any other result clears the number
        /// for another try. Exceptions only show a message.
        /// </summary>
        private void PrePay()
        {
            try
            {
                string goodsDetail = "";
                if (thePaymentForm.SaveRetail != null && thePaymentForm.SaveRetail.RetailEntryList != null)
                {
                    goodsDetail = goodsToJson(thePaymentForm.SaveRetail.RetailEntryList);
                }

                string SaveRetailId = thePaymentForm.theMainId;
                QrCode qrCode = new QrCode() { goodsDetail = goodsDetail, SaveRetailId = SaveRetailId, Money = Money };
                if (qrCode.ShowDialog() == DialogResult.OK)
                {
                    thePaymentForm.IsCanExit = false;
                    thePaymentForm.OnEnterPayKeyAction();
                }
                else
                {
                    this.txtNum.Text = "";
                    DefaultFocus();
                }
            }
            catch (Exception ex)
            {
                thePaymentForm.ShowMessage("支付宝支付异常:" + ex.Message + "请检查网络");
            }
        }

        /// <summary>
        /// Refunds against the first original row's online and offline trade numbers and passes the
        /// current local time as yyyyMMddHHmmss text. Only when both Code and ResultCode are "0000"
        /// is IsCanExit cleared and true returned.
        /// </summary>
        private bool Refund(List<ZFBRetailEntry> returnRetailPayList)
        {
            string CustId = BufferList.GetSysSettingById("ZFBCustID").Value;
            ZFBInterFaceReturnInfo.returnRefund returnRefund = new ZFBInterFaceReturnInfo.returnRefund();
            returnRefund = ZFBPayBLL.Refund(CustId, User.posBranchId, returnRetailPayList.First().OnlineTradeNo, returnRetailPayList.First().OfflineTradeNo,
                 this.Money, System.DateTime.Now.ToString("yyyyMMddHHmmss"), User.userId, User.posId);
            if (returnRefund.Code != "0000" || returnRefund.ResultCode != "0000")
            {
                thePaymentForm.ShowMessage("失败：" + returnRefund.Message);
                Share.Log("支付宝支付--支付宝退款返回信息:" + returnRefund.Message);
            
                return false;
            }
            else
            {
                thePaymentForm.IsCanExit = false;
                return true;
            }
        }
        /// <summary>
        /// 商品信息JSON化
        /// </summary>
        /// <param name="reList"></param>
        /// <returns></returns>
        private string goodsToJson(List<RetailEntry> reList)
        {
            var goodsDetailList = new List<GoodsDetail>();
            foreach (RetailEntry re in reList)
            {
                var goodsDetail = new GoodsDetail();
                goodsDetail.goods_id = re.BarCode;
                goodsDetail.goods_name = string.IsNullOrEmpty(re.ItemName) ? re.ItemId : re.ItemName;
                goodsDetail.price = re.ActualPrice.ToString("f2");
                goodsDetail.quantity = re.ActualQty.ToString("f2");
                goodsDetailList.Add(goodsDetail);
            }

            return Newtonsoft.Json.JsonConvert.SerializeObject(goodsDetailList);
        }

        /// <summary>
        /// 5秒一次查询交易结果
        /// </summary>
        /// <param name="CustId"></param>
        /// <param name="BranchNo"></param>
        /// <param name="OnlineTradeNo"></param>
        /// <param name="offLineTradeNo"></param>
        /// <returns></returns>
        private string SelectOrderZFBStatus(string CustId, string BranchNo, string OnlineTradeNo, string offLineTradeNo = null)
        {
            ZFBInterFaceReturnInfo.returnQuery returnQuery = new ZFBInterFaceReturnInfo.returnQuery();
            for (int i = 60; i >= 0; i--)
            {
                thePaymentForm.ShowMessage("正在进行支付宝交易查询..." + i.ToString() + "s");
                Application.DoEvents();

                if (i % 5 == 0)
                {
                    returnQuery = ZFBPayBLL.Query(CustId, BranchNo, OnlineTradeNo,offLineTradeNo);
                }

                if (returnQuery.Code == "0000")
                {
                    if (returnQuery.ResultCode == "0001")
                    {
                        return "交易关闭";
                    }
                    else if (returnQuery.ResultCode == "0002")
                    {
                        return "交易成功";
                    }
                    else if (returnQuery.ResultCode == "0003")
                    {
                        return "交易成功且结束";
                    }
                    else if (returnQuery.ResultCode == "0004")
                    {
                        return returnQuery.Message;
                    }
                }
                Thread.Sleep(1000);
            }
            return "支付超时1分钟，请重新支付";
        }

        /// <summary>
        /// 支付撤销
        /// </summary>
        /// <param name="CustId"></param>
        /// <param name="BranchNo"></param>
        /// <param name="OnlineTradeNo"></param>
        /// <param name="offLineTradeNo"></param>
        /// <returns></returns>
        private string ZFBReverse(string CustId, string BranchNo, string OnlineTradeNo,string Cashier, string offLineTradeNo = null)
        {
            ZFBInterFaceReturnInfo.returnCancel returnCancel = new ZFBInterFaceReturnInfo.returnCancel();
            returnCancel = ZFBPayBLL.Cancel(CustId, BranchNo, OnlineTradeNo, offLineTradeNo,Cashier);
            if(returnCancel.Code=="0000")
            {
                if(returnCancel.ResultCode=="0000")
                {
                    return "撤销成功";
                }
                else
                {
                    return "撤销失败:" + returnCancel.Message;
                }
            }
            else
            {
                return returnCancel.Message;
            }
            
        }

        /// <summary>
        /// Does nothing, so Enter in this control starts no action of its own.
        /// </summary>
        public override void OnEnterKeyAction() { }

        /// <summary>
        /// Sets the flag and puts "QrCode" into the number box so the empty-number check passes,
        /// then runs After_Save, which routes to PrePay. Its result is discarded because every
        /// failure already shows a message.
        /// </summary>
        public void CreatQrCode()
        {
            IsQrCodePay = true;
            txtNum.Text = "QrCode";
            After_Save();
        }

        /// <summary>
        /// Acts as the QR shortcut only outside refunds.
        /// </summary>
        public override void KeyAdd()
        {
            if (thePaymentForm.theSellway != eSellway.退货)
            {
                CreatQrCode();
            }
        }

        /// <summary>
        /// Blanks the suggested amount when lookRealAmount is 1, then puts the cursor in the number
        /// box.
        /// </summary>
        private void PayZFB_Load(object sender, EventArgs e)
        {
            if (BufferList.ErpSwitchTdo.lookRealAmount == 1)
            {
                Money = "";
            }
            txtNum.Select();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Places the amount row at the top and, below it, the number box and the 扫码F10 button on
        /// the baseText2 panel; the child indexes bring the inputs in front of that panel.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblNumName = new System.Windows.Forms.Label();
            this.txtNum = new System.Windows.Forms.TextBox();
            this.BtnIC = new BaseBtn();
            this.baseText2 = new BaseText();
            this.SuspendLayout();
            // 
            // baseText1
            // 
            this.baseText1.Location = new System.Drawing.Point(0, 55);
            // 
            // txtpayAmt
            // 
            this.txtpayAmt.Location = new System.Drawing.Point(8, 60);
            this.txtpayAmt.Size = new System.Drawing.Size(333, 34);
            // 
            // lblNumName
            // 
            this.lblNumName.AutoSize = true;
            this.lblNumName.Font = new System.Drawing.Font("微软雅黑", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblNumName.ForeColor = System.Drawing.Color.FromArgb(100, 100, 100);
            this.lblNumName.Location = new System.Drawing.Point(5, 124);
            this.lblNumName.Name = "lblNumName";
            this.lblNumName.Size = new System.Drawing.Size(52, 27);
            this.lblNumName.TabIndex = 3;
            this.lblNumName.Text = "号码";
            // 
            // txtNum
            // 
            this.txtNum.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtNum.Font = new System.Drawing.Font("微软雅黑", 21F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtNum.Location = new System.Drawing.Point(63, 118);
            this.txtNum.Name = "txtNum";
            this.txtNum.Size = new System.Drawing.Size(188, 37);
            this.txtNum.TabIndex = 4;
            // 
            // BtnIC
            // 
            this.BtnIC.BackColor = System.Drawing.Color.FromArgb(207, 214, 226);
            this.BtnIC.Key = "";
            this.BtnIC.KeyName = "扫码F10";
            this.BtnIC.Location = new System.Drawing.Point(257, 121);
            this.BtnIC.Name = "BtnIC";
            this.BtnIC.NewBackColor = System.Drawing.Color.FromArgb(207, 214, 226);
            this.BtnIC.NewFont = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.BtnIC.Size = new System.Drawing.Size(83, 35);
            this.BtnIC.TabIndex = 9;
            // 
            // baseText2
            // 
            this.baseText2.BackColor = System.Drawing.Color.FromArgb(207, 214, 226);
            this.baseText2.Location = new System.Drawing.Point(0, 115);
            this.baseText2.Margin = new System.Windows.Forms.Padding(0);
            this.baseText2.Name = "baseText2";
            this.baseText2.Padding = new System.Windows.Forms.Padding(1);
            this.baseText2.Size = new System.Drawing.Size(345, 45);
            this.baseText2.TabIndex = 10;
            // 
            // PayZFB
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.BtnIC);
            this.Controls.Add(this.txtNum);
            this.Controls.Add(this.lblNumName);
            this.Controls.Add(this.baseText2);
            this.Name = "PayZFB";
            this.Load += new System.EventHandler(this.PayZFB_Load);
            this.Controls.SetChildIndex(this.baseText2, 0);
            this.Controls.SetChildIndex(this.baseText1, 0);
            this.Controls.SetChildIndex(this.txtPayMent, 0);
            this.Controls.SetChildIndex(this.txtpayAmt, 0);
            this.Controls.SetChildIndex(this.lblNumName, 0);
            this.Controls.SetChildIndex(this.txtNum, 0);
            this.Controls.SetChildIndex(this.BtnIC, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
}
