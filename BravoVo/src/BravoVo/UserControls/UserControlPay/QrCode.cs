using System;
using System.Drawing;
using System.Windows.Forms;
using JalnoVo;
using DorraVik;
using BravoVo.App_Code;
using PelroTor;
using ZXing;
using ZXing.Common;

namespace BravoVo.UserControls.UserControlPay
{
    /// <summary>
    /// 支付宝顾客扫码：预下单（ZFBPayBLL.PreCreate）得到二维码并显示，每 5 秒查询一次交易；
    /// 交易成功即记入本单的支付宝流水并以 OK 关闭；Esc 撤销订单后取消。
    /// </summary>
    public class QrCode : Form
    {
        public string goodsDetail;
        public string SaveRetailId;
        public string Money;

        private readonly PictureBox picQrCode = new PictureBox();
        private readonly Label lbMsg = new Label();
        private readonly Timer timer = new Timer();
        private readonly string custId = BufferList.GetSysSettingById("ZFBCustID").Value;
        private readonly string offLineTradeNo = Guid.NewGuid().ToString().Replace("-", "");
        private string onlineTradeNo = "";

        public QrCode()
        {
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ShowInTaskbar = false;
            this.ClientSize = new Size(300, 360);
            this.Text = "支付宝扫码支付";
            this.picQrCode.SetBounds(25, 15, 250, 250);
            this.picQrCode.SizeMode = PictureBoxSizeMode.Zoom;
            this.lbMsg.SetBounds(15, 275, 270, 70);
            this.Controls.Add(this.picQrCode);
            this.Controls.Add(this.lbMsg);
            this.timer.Interval = 5000;
            this.timer.Tick += (s, e) => this.QueryOrder();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            ZFBInterFaceReturnInfo.returnPreCreate preCreate = ZFBPayBLL.PreCreate(custId, User.posBranchId, offLineTradeNo, User.posBranchName,
                Money, "1", goodsDetail, User.userId, User.posId);
            if (preCreate.Code != "0000" || preCreate.ResultCode != "0000" || string.IsNullOrEmpty(preCreate.QRCode))
            {
                this.lbMsg.Text = "失败：" + preCreate.Message;
                return;
            }
            this.onlineTradeNo = preCreate.OnlineTradeNo;
            BarcodeWriter writer = new BarcodeWriter();
            writer.Format = BarcodeFormat.QR_CODE;
            writer.Options = new EncodingOptions() { Width = 250, Height = 250, Margin = 1 };
            this.picQrCode.Image = writer.Write(preCreate.QRCode);
            this.lbMsg.Text = "请顾客扫码支付 ￥" + Money + "，Esc取消。";
            this.timer.Start();
        }

        private void QueryOrder()
        {
            ZFBInterFaceReturnInfo.returnQuery query = ZFBPayBLL.Query(custId, User.posBranchId, onlineTradeNo, offLineTradeNo);
            if (query.Code != "0000")
            {
                return;
            }
            if (query.ResultCode == "0002" || query.ResultCode == "0003")
            {
                this.timer.Stop();
                ZFBInterFaceReturnInfo.returnPay pay = new ZFBInterFaceReturnInfo.returnPay()
                {
                    Code = query.Code, ResultCode = "0000", Message = query.Message, BuyerLogonID = query.BuyerLogonID,
                    OnlineTradeNo = query.OnlineTradeNo, TradeNo = query.TradeNo, PayTime = query.PayTime, FundBills = query.FundBills
                };
                new RetailBLL().insertZFBRetailEntry(SaveRetailId, offLineTradeNo, pay, Money);
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            else if (query.ResultCode == "0001" || query.ResultCode == "0004")
            {
                this.timer.Stop();
                this.lbMsg.Text = query.ResultCode == "0001" ? "交易关闭" : query.Message;
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Escape)
            {
                this.timer.Stop();
                if (!string.IsNullOrEmpty(onlineTradeNo))
                {
                    ZFBPayBLL.Cancel(custId, User.posBranchId, onlineTradeNo, offLineTradeNo, User.userId);
                }
                this.DialogResult = DialogResult.Cancel;
                this.Close();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
