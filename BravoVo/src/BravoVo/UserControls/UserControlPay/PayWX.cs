/*
 * A payment panel on PayMentForm that either charges a scanned payment code through WXPayBLL or,
 * in the 充值 sell way, refunds against an earlier order. After_Save checks the amount and the state
 * of the sale, then locks the form and runs Pay on a background thread behind a modal
 * InPayShowMess dialog. Pay sends a micropay request under a fresh order id. When the charge goes
 * through, or a "003" result is confirmed by polling, Pay records an entry and fires the form's
 * pay-key action itself. If the request throws, Pay may reverse the order. drShow is shared
 * between the UI thread and the worker thread, and Pay's finally always releases the pay lock.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using BravoVo.App_Code;
using JalnoVo;
using Quanerel.Core;
using DorraVik;
using PelroTor;

namespace BravoVo.UserControls.UserControlPay
{
    public class PayWX : PayBase
    {
        /// <summary>
        /// Wait dialog created by After_Save and closed from Pay on the worker thread; Pay's catch
        /// checks Visible so it is not closed twice.
        /// </summary>
        private InPayShowMess drShow;

        #region 支付时候的操作
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="payMentForm"></param>
        public PayWX(PayMentForm payMentForm)
            : base(payMentForm)
        {
            InitializeComponent();

            // In 充值 mode no code is scanned, so the code box is hidden; the 充值 branch of
            // After_Save never reads it.
            if (thePaymentForm.theSellway == eSellway.充值)
            {
                txtNum.Visible = false;
            }
        }
        /// <summary>
        /// 获取卡号
        /// </summary>
        /// <returns></returns>
        public override string GetCardId()
        {
            // Returns whatever the code box holds, which may be an empty string.
            return this.txtNum.Text;
        }
        /// <summary>
        /// 默认焦点
        /// </summary>
        public override void DefaultFocus()
        {
            this.txtNum.Focus();
        }
        /// <summary>
        /// 保存后验证
        /// </summary>
        /// <returns></returns>
        public override bool After_Save()
        {
            // Money is the base-class amount text; a parse failure rejects the save before any
            // sale checks run.
            double amount = 0;
            if (!double.TryParse(this.Money, out amount))
            {
                thePaymentForm.ShowMessage("输入金额格式不正确...");
                return false;
            }
            if (amount <= 0)
            {
                thePaymentForm.ShowMessage("请正确输入付款金额...");
                return false;
            }
            //判断挂账是否结清
            if (thePaymentForm.GzOweMoney > 0)
            {
                thePaymentForm.ShowMessage("本卡尚有挂账金额" + thePaymentForm.GzOweMoney.ToString("f2") + "未结清...");
                return false;
            }
            //充值 不验证
            if (thePaymentForm.theSellway != eSellway.充值)
            {
                //需要验证
                if (BaseUtil.VarToFloat(thePaymentForm.TheOweAmt) < BaseUtil.VarToFloat(this.Money))
                {
                    // Builds a message such as "<sell way>中,<PayName>不允许多付款..."; when
                    // GetSellWayName returns empty, only the PayName part remains.
                    string str = thePaymentForm.GetSellWayName();
                    if (!string.IsNullOrEmpty(str)) { str += "中,"; }
                    str =str + this.PayName + "不允许多付款...";
                    thePaymentForm.ShowMessage(str);
                    this.SelectTxt();
                    return false;
                }
                if (thePaymentForm.theSellway == eSellway.门票)
                {
                    // Tickets need an exact match, so an owed amount of 50 with an entered amount
                    // of 49.99 is rejected. The overpay check above has already ruled out amounts
                    // larger than the owed amount.
                    if (BaseUtil.VarToFloat(thePaymentForm.TheOweAmt) != amount)
                    {
                        MessageHelper.ShowInfo("付款金额必须等于回款金额");
                        return false;
                    }
                }

                // A "Z" entry already in RetailPayList means this method was used once, and a
                // second charge is refused.
                if (thePaymentForm.RetailPayList.Where(t => t.PayWay == "Z").Count() > 0)
                {
                    thePaymentForm.ShowMessage("不能多次使用微信付款...");
                    return false;
                }

                // An "S" entry (待收) in the list also blocks this method.
                if (thePaymentForm.RetailPayList.Where(t => t.PayWay == "S").Count() > 0)
                {
                    thePaymentForm.ShowMessage("已经存在待收,不允许使用微信...");
                    return false;
                }
                if (this.txtNum.Text == "")
                {
                    thePaymentForm.ShowMessage("请输入微信付款码...");
                    return false;
                }
                // The lock stays on while the dialog is up and is cleared only in Pay's finally
                // block.
                thePaymentForm.SetPayLock(true);
                // Pay runs off the UI thread while ShowDialog blocks here. Once Pay closes the
                // dialog, After_Save returns true whatever the payment outcome, because Pay
                // completes the sale itself.
                Thread thread = new Thread(new ThreadStart(Pay));
                drShow = new InPayShowMess();
                drShow.Message = "微信付款中";
                thread.IsBackground = true;
                // The thread starts once the dialog is shown, so its close never comes first.
                drShow.Shown += (s, e) => thread.Start();
                drShow.ShowDialog();

            }
            else
            {

                // A refund runs only when the saved sale has a parent VoucherId; without one the
                // save returns true and nothing is sent.
                if (!string.IsNullOrEmpty(thePaymentForm.SaveRetail.VoucherId))
                {
                    #region  根据父单付款金额 退款处理
                    // Looks up type "2" entries recorded for the parent voucher; only the first
                    // entry's amount and trade numbers are used.
                    var returnRetailPayList = new RetailBLL().GetZFBRetailEntry(thePaymentForm.SaveRetail.VoucherId, "2").ToList();
                    if (returnRetailPayList.Count > 0)
                    {
                        double HistoryAmt = returnRetailPayList.First().PayAmt;
                        double ToAmt =
                    thePaymentForm.RetailPayList.Where(t => t.PayWay == "Z").Sum(t => t.PayAmt);
                        double HistoryToAmt =
                            new RetailBLL().GetTkRetailPayListById(thePaymentForm.SaveRetail.VoucherId).Where(t => t.PayWay == "Z").Sum(t => t.PayAmt);


                        // The refund cap is the parent's first entry plus the "Z" amounts in the
                        // current list plus the "Z" amounts on earlier refunds, rounded to 2
                        // places. For example, 100 + 0 + 0 gives 100, so 100.01 is refused.
                        double amountTotal = Math.Round(HistoryAmt + ToAmt + HistoryToAmt, 2);
                        if (amount > amountTotal)
                        {
                            thePaymentForm.ShowMessage("退款金额最多为" + amountTotal.ToString() + "...");
                            return false;
                        }
                    }
                    else
                    {
                        thePaymentForm.ShowMessage("原单中没有微信付款,不能退款...");
                        return false;
                    }
                    #endregion
                    // If the refund fails, the error has already been shown and the method still
                    // returns true without firing the pay key.
                    if (Refund(returnRetailPayList))
                    {
                        //退款成功后,按下F12
                        thePaymentForm.OnEnterPayKeyAction();
                    }
                }
            }
            return true;

        }
        #endregion

        #region 请求支付


        /// <summary>
        /// 请求微信付款
        /// </summary>
        public void Pay()
        {
            double fMoney = BaseUtil.VarToFloat(this.Money);
            WXInterfaceReturnInfo wxInterfaceReturnInfo = new WXInterfaceReturnInfo();
            string OnLineOrderID = "";
            try
            {
                

                    // The GUID without dashes gives a new 32-character order id for each attempt.
                    // The same id is used for the status query, the stored record and any
                    // reversal.
                    OnLineOrderID = System.Guid.NewGuid().ToString().Replace("-", "");
                    wxInterfaceReturnInfo = WXPayBLL.MicropayCall(this.Money, thePaymentForm.theMainId, OnLineOrderID, this.txtNum.Text, User.posBranchId);
               

                // The dialog is closed right after the call returns, before any prompt, so the
                // ShowDialog call in After_Save returns.
                drShow.CloseTimer();
                drShow.Close();
                if (!wxInterfaceReturnInfo.resultBool)
                {
                    // "003" is treated as pending. Choosing No on the prompt abandons the attempt
                    // and clears the code, while any other answer starts polling.
                    if (wxInterfaceReturnInfo.errorCode == "003")
                    {
                        if (MessageHelper.ShowOKReturn("提示：" + wxInterfaceReturnInfo.Message) == DialogResult.No)
                        {
                            this.txtNum.Text = "";
                            this.DefaultFocus();
                            return;
                        }

                       
                            // Polls for roughly 31 seconds; anything other than "已支付" is reported
                            // as a timeout.
                            if (SelectOrderStatus(OnLineOrderID) != "已支付")
                            {
                                thePaymentForm.ShowMessage("支付超时30秒，请重新支付...");
                                this.txtNum.Text = "";
                                this.DefaultFocus();
                                return;
                            }
                           

                            // Stored as type "2", the same type that the refund lookup and KeyAdd
                            // query.
                            new RetailBLL().insertZFBRetailEntry(thePaymentForm.theMainId, OnLineOrderID,
                                                                   Money, "1", "2", "", "微信", "", "", "", "");
                      

                        // Once a charge is recorded, leaving the form is blocked and the pay-key
                        // action completes the sale.
                        thePaymentForm.IsCanExit = false;
                        thePaymentForm.OnEnterPayKeyAction();
                    }
                    else
                    {
                        thePaymentForm.ShowMessage("失败：" + wxInterfaceReturnInfo.Message);
                        Share.Log("微信支付--微信支付返回信息:" + wxInterfaceReturnInfo.Message);
                        this.txtNum.Text = "";
                        this.DefaultFocus();
                        return;
                    }


                }
                else
                {

                    new RetailBLL().insertZFBRetailEntry(thePaymentForm.theMainId, OnLineOrderID,
                                                                Money, "1", "2", "", "微信", "", "", "", "");
                    thePaymentForm.IsCanExit = false;
                    thePaymentForm.OnEnterPayKeyAction();

                }
            }
            catch (Exception ee)
            {
                // A charge the service took but the sale did not book is reversed, so the buyer
                // is not left charged.
                string reverseInfo = "请检查是否开启通讯助手";
                // A reversal is sent only when the service accepted or left pending the charge and
                // no "Z" entry exists in RetailPayList. Otherwise the default hint text is shown.
                if ((wxInterfaceReturnInfo.resultBool || wxInterfaceReturnInfo.errorCode == "003") && !thePaymentForm.RetailPayList.Any(t => t.PayWay == "Z"))
                {
                    reverseInfo = Reverse(OnLineOrderID);
                    Share.Log("微信支付--撤销返回信息:" + reverseInfo);
                }
                // The wait dialog is already closed when the booking threw.
                if (drShow.Visible)
                {
                    drShow.CloseTimer();
                    drShow.Close();
                }
                MessageHelper.ShowInfo("微信支付异常:" + ee.Message + "," + reverseInfo);
                this.txtNum.Text = "";
                this.DefaultFocus();
                return;
            }
            finally
            {
                // Runs on every exit, including the early returns after a failure, so the form is
                // always unlocked.
                thePaymentForm.SetPayLock(false);
            }
        }
        #endregion

   
        /// <summary>
        /// 微信订单查询
        /// </summary>
        /// <param name="OnLineOrderID"></param>
        /// <returns></returns>
        private string SelectOrderStatus(string OnLineOrderID)
        {
            string message = "";
            WXInterfaceReturnInfo resultInfo = new WXInterfaceReturnInfo( );
            // Counts i from 30 down to 0, which is 31 passes of about one second each. The service
            // is queried only when i is 30, 25, 20, 15, 10, 5 or 0, and the other passes recheck
            // the last result. The method returns "已支付" as soon as it is seen, otherwise the last
            // message received.
            for (int i = 30; i >= 0; i--)
            {
                thePaymentForm.ShowMessage("正在进行微信交易查询..."+i.ToString()+"s");


                System.Windows.Forms.Application.DoEvents();
                if (i % 5 == 0)
                {
                    resultInfo = WXPayBLL.SelectOrderStatus(OnLineOrderID);


                }
                if (resultInfo.Message  == "已支付")
                {
                    return resultInfo.Message ;
                }
                else 
                {
                    message = resultInfo.Message;
                }
                System.Threading.Thread.Sleep(1000);
            }
            return message;

        }

        /// <summary>
        /// 撤销
        /// </summary>
        /// <param name="OnLineOrderID"></param>
        /// <returns></returns>
        private string Reverse(string OnLineOrderID)
        {
            WXInterfaceReturnInfo resultInfo = new WXInterfaceReturnInfo();
            // Only the service's message text is returned, and Pay uses it for both the log and
            // the user message.
            return WXPayBLL.Reverse(OnLineOrderID).Message;
        }


        #region 退款
        /// <summary>
        /// 退款
        /// </summary>
        /// <returns></returns>
        private bool Refund(List<ZFBRetailEntry> returnRetailPayList)
        {
            WXInterfaceReturnInfo resultInfo = new WXInterfaceReturnInfo();
           
                // Refunds the current Money against the first entry's OfflineTradeNo and SheetId.
                resultInfo = WXPayBLL.Refund(returnRetailPayList.First().OfflineTradeNo, returnRetailPayList.First().SheetId, Money);
           
            if (!resultInfo.resultBool)
            {
                thePaymentForm.ShowMessage("失败：" + resultInfo.Message);
                Share.Log("支付宝支付--支付宝退款返回信息:" + resultInfo.Message);
                return false;
            }
            // After a successful refund, leaving the form is blocked until the sale is finished.
            thePaymentForm.IsCanExit = false;
            return true;
        }
        #endregion
        #region 操作
        /// <summary>
        /// 回车
        /// </summary>
        public override void OnEnterKeyAction()
        {
            this.SelectTxt();
        }


        /// <summary>
        /// 加+
        /// </summary>
        public override void KeyAdd()
        {
            // Looks up the first type "2" entry for the current sale and queries its status by
            // OfflineTradeNo; any answer other than "已支付" is shown as a failure.
            var returnRetailPayList = new RetailBLL().GetZFBRetailEntry(thePaymentForm.theMainId, "2").ToList();
            if (returnRetailPayList.Count > 0)
            {
                WXInterfaceReturnInfo resultInfo = new WXInterfaceReturnInfo();
              
                    resultInfo = WXPayBLL.SelectOrderStatus(returnRetailPayList.First().OfflineTradeNo);
               
                if (resultInfo.Message == "已支付")
                {
                    thePaymentForm.ShowMessage("支付成功");
                }
                else
                {
                    thePaymentForm.ShowMessage("支付失败");
                }

            }
            else
            {
                thePaymentForm.ShowMessage("未查询到订单");
            }


        }

        /// <summary>
        /// 窗体加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PayWX_Load(object sender, EventArgs e)
        {
            // When lookRealAmount is 1, the preset amount is cleared so the cashier has to type it
            // in.
            if (BufferList.ErpSwitchTdo.lookRealAmount == 1)
            {
                Money = "";//取消默认
            }
            this.txtNum.Select();
            
        }
        #endregion

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private IContainer components = null;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtNum;
        private BaseText baseText2;
        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container only on an explicit dispose, then lets the base
            // class release its own controls.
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
            this.label2 = new System.Windows.Forms.Label();
            this.txtNum = new System.Windows.Forms.TextBox();
            this.baseText2 = new BaseText();
            this.SuspendLayout();
            // 
            // baseText1
            // 
            this.baseText1.Location = new System.Drawing.Point(0, 58);
            // 
            // txtpayAmt
            // 
            this.txtpayAmt.Location = new System.Drawing.Point(8, 63);
            this.txtpayAmt.Size = new System.Drawing.Size(333, 34);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("微软雅黑", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))));
            this.label2.Location = new System.Drawing.Point(5, 124);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(52, 27);
            this.label2.TabIndex = 5;
            this.label2.Text = "卡号";
            // 
            // txtNum
            // 
            this.txtNum.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtNum.Font = new System.Drawing.Font("微软雅黑", 21F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtNum.Location = new System.Drawing.Point(63, 118);
            this.txtNum.Name = "txtNum";
            this.txtNum.Size = new System.Drawing.Size(274, 37);
            this.txtNum.TabIndex = 4;
            // 
            // baseText2
            // 
            this.baseText2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.baseText2.Location = new System.Drawing.Point(0, 115);
            this.baseText2.Margin = new System.Windows.Forms.Padding(0);
            this.baseText2.Name = "baseText2";
            this.baseText2.Padding = new System.Windows.Forms.Padding(1);
            this.baseText2.Size = new System.Drawing.Size(345, 45);
            this.baseText2.TabIndex = 11;
            // 
            // PayWX
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.txtNum);
            this.Controls.Add(this.label2);
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.baseText2);
            this.Name = "PayWX";
            this.Load += new System.EventHandler(this.PayWX_Load);
            this.Controls.SetChildIndex(this.baseText2, 0);
            this.Controls.SetChildIndex(this.baseText1, 0);
            this.Controls.SetChildIndex(this.txtPayMent, 0);
            this.Controls.SetChildIndex(this.txtpayAmt, 0);
            this.Controls.SetChildIndex(this.label2, 0);
            this.Controls.SetChildIndex(this.txtNum, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #endregion
    }
}
