using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using JalnoVo;
using BravoVo.App_Code;
using DorraVik;
using Factoty_PayUnionPay;
using Newtonsoft.Json;

namespace BravoVo.UserControls.UserControlPay
{
    /// <summary>
    /// 银联退款确认：显示原交易凭证与退款金额，回车后向银联接口发退款请求（Requesttype.Refund）；
    /// 交易处理完毕（rspStatus "0"）且 rc 为 "00" 即退款成功，记入本地银联流水。
    /// </summary>
    public class UnionPayReturn : Form
    {
        /// <summary>
        /// 是否退款成功
        /// </summary>
        public bool isPaySuccess = false;

        private readonly UnionPayModel model;
        private readonly Label lbMsg = new Label();

        public UnionPayReturn(UnionPayModel model, string txnAmt)
        {
            this.model = model;
            this.model.txnAmt = txnAmt;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ShowInTaskbar = false;
            this.ClientSize = new Size(400, 160);
            this.Text = "银联退款";
            Label lbInfo = new Label();
            lbInfo.SetBounds(20, 15, 360, 60);
            lbInfo.Font = new Font("微软雅黑", 12F);
            lbInfo.Text = "凭证号：" + model.voucher + "\r\n退款金额：" + txnAmt;
            this.lbMsg.SetBounds(20, 85, 360, 60);
            this.lbMsg.ForeColor = Color.Red;
            this.lbMsg.Text = "回车确认退款，Esc取消。";
            this.Controls.Add(lbInfo);
            this.Controls.Add(this.lbMsg);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            const int WM_KEYDOWN = 0x100;
            const int WM_SYSKEYDOWN = 0x104;
            if ((msg.Msg == WM_KEYDOWN) || (msg.Msg == WM_SYSKEYDOWN))
            {
                switch (keyData)
                {
                    case Keys.Enter:
                        this.Refund();
                        return true;
                    case Keys.Escape:
                        this.DialogResult = DialogResult.Cancel;
                        this.Close();
                        return true;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        public void Refund()
        {
            try
            {
                IDictionary<string, string> requestDataObj = UnionPayCommon.GetALLParametersByRequestType(model, Requesttype.Refund, false);
                string sign = UnionPayCommon.GetSignString(requestDataObj);
                string result = UnionPayCommon.PostJsonData(requestDataObj, sign, UnionPayCommon.GetUrl(Requesttype.Refund));
                UnionPayModel answer = JsonConvert.DeserializeObject<UnionPayModel>(result);
                if (answer != null && answer.rspStatus == "0" && answer.rc == "00")
                {
                    answer.sheetId = model.sheetId;
                    new RetailBLL().InsertUnionPayStr(new List<UnionPayModel>() { answer });
                    this.isPaySuccess = true;
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                    return;
                }
                this.lbMsg.Text = answer == null ? "银联退款无应答。" : answer.rspText;
            }
            catch (Exception ex)
            {
                Share.Log("银联退款异常：" + ex.Message, true);
                this.lbMsg.Text = "银联退款异常：" + ex.Message;
            }
        }
    }
}
