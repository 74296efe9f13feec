/*
 * Runs the UnionPay menu form. The constructor reads the "Pay_UnionPay_Type" setting and enables
 * only that mode's buttons, and Escape closes the form like the exit button. Most handlers either
 * open a modal dialog, or build a UnionPayModel and then sign, post, deserialize and show its
 * rspText. Balance query goes through UnionPay_HFST with a fixed byte buffer instead. Daily
 * summary turns today's payment totals into XML for UnionPay_HFST.Send. merNo, posNo and operId
 * are field initializers, so they are set before the constructor body runs and keep those values
 * for the life of the form.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;
using CybeLix;
using Factoty_PayUnionPay;
using BravoVo.UserControls;
using BravoVo.Common;
using Requesttype = Factoty_PayUnionPay.Requesttype;
using Newtonsoft.Json;
using JalnoVo;
using System.Linq;
using PelroTor;

namespace BravoVo.FuctionForm
{
    public partial class UnionPayMenu : Pageborder
    {
        public UnionPayMenu()
        {
            InitializeComponent();

            // The first list is enabled only in "unionpay_bjjlxy" mode and the second only in
            // "unionpay_hfst" mode.
            string[] btnEnableNameArr1 = { "btnDeviceBinding", "btnDeviceUnBinding", "btnDeviceTest" };
            string[] btnEnableNameArr2 = { "btnCheckIn", "btnBalanceQuery", "btnSigningReprint", "btnSettlement", "btnDailySummary", "btnScanCodeQuery" };

            // Lowercasing makes the comparisons below ignore the case of the stored setting; for
            // example "UnionPay_HFST" still matches "unionpay_hfst".
            string unionPaymentType = App_Code.BufferList.GetSysSettingById("Pay_UnionPay_Type").Value.ToLower();

            // Only direct children of panCon are checked, and btn_close is skipped so it is never
            // disabled. In "unionpay_hfst" mode btnCheckIn is enabled and btnDeviceTest is
            // disabled.
            foreach (Control ctrl in panCon.Controls)
            {
                if (ctrl is UserControls.enterCon && ctrl.Name != "btn_close")
                {
                    string btnName = ctrl.Name;
                    if (unionPaymentType == "unionpay_bjjlxy" && btnEnableNameArr1.Contains(btnName))
                    {
                        ctrl.Enabled = true;
                    }
                    else if (unionPaymentType == "unionpay_hfst" && btnEnableNameArr2.Contains(btnName))
                    {
                        ctrl.Enabled = true;
                    }
                    else
                    {
                        // Any other setting value disables all nine function buttons, leaving only
                        // exit usable.
                        ctrl.Enabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// Read once when the form is created, so configuration or user changes made while it is
        /// open are not picked up.
        /// </summary>
        private string merNo = UnionPayCommon.GetConfigInfo("merNo");
        /// <summary>
        /// Built from User.posBranchId and User.posId with +, and sent as posNo in every
        /// UnionPayModel request here.
        /// </summary>
        private string posNo = User.posBranchId + User.posId;
        private string operId = User.userId;

        /// <summary>
        /// Escape on a key-down or system-key-down message closes the form; the base call still
        /// runs, so other keys are handled normally.
        /// </summary>
        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData)
        {
            // Win32 message codes for a key press and a system key press.
            int WM_KEYDOWN = 0x0100;
            int WM_SYSKEYDOWN = 0x0104;
            if ((msg.Msg == WM_KEYDOWN) || (msg.Msg == WM_SYSKEYDOWN))
            {
                if (keyData == Keys.Escape)
                {
                    // Null arguments are fine here because btn_close_Click does not use them.
                    btn_close_Click(null, null);
                }

            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void btn_close_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        //设备绑定
        private void btnDeviceBinding_Click(object sender, EventArgs e)
        {
            // Binding is done inside the DeviceBinding dialog, and this menu waits until it
            // closes.
            DeviceBinding frmDeviceBinding = new DeviceBinding();
            frmDeviceBinding.ShowDialog();
        }

        //设备解绑
        private void btnDeviceUnBinding_Click(object sender, EventArgs e)
        {
            // Every direct UnionPay call here follows the same order: build the parameter
            // dictionary for the request type, sign it, look up that type's URL, post with the
            // signature, then show rspText from the deserialized reply.
            IDictionary<string, string> requestDataObj = UnionPayCommon.GetALLParametersByRequestType(
                   new UnionPayModel()
                   {
                       signType = "MD5",//固定值
                       txnType = "U",//固定值
                       merNo = merNo,//固定值
                       posNo = posNo//固定值  
                   }, Requesttype.DeviceUnBinding, false
               );
            string sign = UnionPayCommon.GetSignString(requestDataObj);
            string url = UnionPayCommon.GetUrl(Requesttype.DeviceUnBinding);
            string result = UnionPayCommon.PostJsonData(requestDataObj, sign, url);
            UnionPayModel unionPayModel = JsonConvert.DeserializeObject<UnionPayModel>(result);

            MessageHelper.ShowInfo(unionPayModel.rspText);
        }

        private void btnCheckIn_Click(object sender, EventArgs e)
        {
        }

        private void btnAccount_Load(object sender, EventArgs e)
        {
        }

        private void btnReplayTickt_Click(object sender, EventArgs e)
        {
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // The ReturnRetail dialog runs to completion first, and a cancel request with txnType
            // "D" is sent after it closes.
            ReturnRetail frm = new ReturnRetail();
            frm.ShowDialog();

            string outTradeNo = "";
            string orgOutTradeNo = "";
            string txnAmt = "";
            string voucher = "";
            string memo = "";

            IDictionary<string, string> requestDataObj = UnionPayCommon.GetALLParametersByRequestType(
                   new UnionPayModel()
                   {
                       outTradeNo = outTradeNo,
                       signType = "MD5",//固定值
                       txnType = "D",//固定值
                       orgOutTradeNo = orgOutTradeNo,
                       txnAmt = txnAmt,
                       merNo = merNo,//固定值
                       posNo = posNo,//固定值
                       tellerNo = operId,
                       voucher = voucher,
                       memo = memo
                   }, Requesttype.Cancel, false
               );

            string sign = UnionPayCommon.GetSignString(requestDataObj);
            string url = UnionPayCommon.GetUrl(Requesttype.Cancel);
            string result = UnionPayCommon.PostJsonData(requestDataObj, sign, url);
            UnionPayModel unionPayModel = JsonConvert.DeserializeObject<UnionPayModel>(result);

            MessageHelper.ShowInfo(unionPayModel.rspText);

        }

        private void btnQueryBalance_Click(object sender, EventArgs e)
        {
        }

        private void btnDeviceTest_Click(object sender, EventArgs e)
        {
            // Same sign-and-post sequence as unbinding, but uses txnType "T" and the Test request
            // type.
            IDictionary<string, string> requestDataObj = UnionPayCommon.GetALLParametersByRequestType(
                                 new UnionPayModel()
                                 {
                                     signType = "MD5",//固定值
                                     txnType = "T",//固定值
                                     merNo = merNo,//固定值
                                     posNo = posNo//固定值  
                                 }, Requesttype.Test, false
                             );
            string sign = UnionPayCommon.GetSignString(requestDataObj);
            string url = UnionPayCommon.GetUrl(Requesttype.Test);
            string result = UnionPayCommon.PostJsonData(requestDataObj, sign, url);
            UnionPayModel unionPayModel = JsonConvert.DeserializeObject<UnionPayModel>(result);
            MessageHelper.ShowInfo(unionPayModel.rspText);
        }

        private void btnCheckIn_Click_1(object sender, EventArgs e)
        {
            // Sign-in is handled entirely by the SignIn dialog.
            SignIn frm = new SignIn();
            frm.ShowDialog();
        }

        private void btnBalanceQuery_Click(object sender, EventArgs e)
        {
            InPara_YL myRequest = new InPara_YL();
            myRequest.Pos_Id = PelroTor.User.posId; //POS机号
            myRequest.OperNo = PelroTor.User.userId; //操作员号
            // TranType "03" is sent with the amount and original-transaction fields left empty.
            myRequest.TranType = "03";
            myRequest.TranAmt = ""; //消费金额
            myRequest.OrgDate = ""; //原始交易日期
            myRequest.OrgTraceNo = ""; //原交易流水号
            myRequest.OrgReferNo = ""; //原交易参考号
            myRequest.InputMode = "";
            myRequest.LrcData = ""; //二维码串
            myRequest.AppendData = ""; //附加信息

            // The request is serialized under the "YL" section and logged before the call, so it
            // is recorded even if the call does not return.
            string strCommReq = UnionPay_HFST.GetParaStr("YL", myRequest);
            Share.Log("[银联支付-余额查询]输入：" + strCommReq, true);
            // The call gets a reference to the first byte of this 1000-byte array and writes its
            // reply there.
            byte[] recvBuf = new byte[1000];
            UnionPay_HFST.AllPaySoftposMain(strCommReq, ref recvBuf[0]); //调接口

            // All 1000 bytes are decoded, so any unused tail appears as '\0' characters after the
            // reply text.
            string strCommRsq = Encoding.Default.GetString(recvBuf);
            // Only a RespCode of exactly "00" counts as success; any other value or a missing code
            // shows the failure message.
            if (UnionPay_HFST.GetParaInfo("YL", "RespCode", strCommRsq) == "00")
            {
                MessageHelper.ShowInfo("银联支付:查询成功！");
            }
            else
            {
                MessageHelper.ShowInfo("银联支付:查询失败！");
            }
            Factoty_PayUnionPay.Log.WriteLog("[银联支付-余额查询]返回：" + strCommRsq);
        }

        private void btnSigningReprint_Click(object sender, EventArgs e)
        {
            // Reprinting is handled entirely by the Reprint dialog.
            Reprint frm = new Reprint();
            frm.ShowDialog();
        }

        private void btnSettlement_Click(object sender, EventArgs e)
        {
            // Settlement is handled entirely by the Account dialog.
            Account frm = new Account();
            frm.ShowDialog();
        }

        private void btnDailySummary_Click(object sender, EventArgs e)
        {
            // Today's date in yyyy-MM-dd form selects this register's payment rows for the day.
            string date = DateTime.Now.ToString("yyyy-MM-dd");
            DataTable dt = new RetailClient().GetPayInfoByDate(date);//查询当前收银机当天交易汇总信息
            TransactionSummary txInfo = new TransactionSummary();
            // With no rows the fields stay at their defaults, but the empty summary is still
            // serialized and sent.
            if (dt.Rows.Count > 0)
            {
                txInfo.trancode = "0399";
                txInfo.cmseqno = DateTime.Now.ToString("yyyyMMddHHmmss");
                txInfo.merchno = UnionPayCommon.GetConfigInfo("Merchno");//汇付商户号
                // strnum is the number of detail lines, one for each payment-method row.
                txInfo.strnum = dt.Rows.Count.ToString();
                List<PayInfo> details = new List<PayInfo>();
                PayInfo payinfo = new PayInfo();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    payinfo = new PayInfo();
                    string PayWay = dt.Rows[i]["PayWay"].ToString();
                    string PayCount = dt.Rows[i]["PayCount"].ToString();
                    string PayAmt = dt.Rows[i]["PayAmt"].ToString();
                    // Maps payment codes to numbers: A→1, C→2, SM→3, E→4; any other code passes
                    // through unchanged. A row with C, 5 and 120.50 becomes "2|5|120.50|".
                    switch (PayWay)
                    {
                        case "A":
                            PayWay = "1";
                            break;
                        case "C":
                            PayWay = "2";
                            break;
                        case "SM":
                            PayWay = "3";
                            break;
                        case "E":
                            PayWay = "4";
                            break;
                    }
                    payinfo.detail = PayWay + "|" + PayCount + "|" + PayAmt + "|";
                    details.Add(payinfo);
                }
                txInfo.details = details;
            }

            string request = XMLSerialize.XmlSerialize<TransactionSummary>(txInfo);
            // Removes the PayInfo wrapper lines so each detail element sits directly under the
            // list. This works only while the serializer ends those tags with \r\n.
            request = request.Replace("<PayInfo>\r\n", "").Replace("</PayInfo>\r\n", "");
            // Renames the root element, so <TransactionSummary …> is sent as <Request …>.
            request = request.Replace("<TransactionSummary", "<Request").Replace("</TransactionSummary", "</Request");
            Share.Log("[日结汇总交易]" + request, true);
            MessageHelper.ShowInfo(UnionPay_HFST.Send(request));
        }

        private void btnScanCodeQuery_Click(object sender, EventArgs e)
        {
            // QR-code queries run entirely in the QRCodeQuery dialog.
            QRCodeQuery frm = new QRCodeQuery();
            frm.ShowDialog();
        }
    }

}
