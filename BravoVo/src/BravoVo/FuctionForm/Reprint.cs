/*
 * Reprints a payment slip for a retail order paid through the UnionPay card channel (YL) or the
 * scan-code channel (SM). The operator picks an order in btnSelectOrder_Click, which fills the
 * original trace number and a hidden YL/SM flag from the order's first payment entry. Confirming
 * by button or Enter runs ReprintInfo, which builds a request for the matching channel, calls
 * UnionPay_HFST, checks the response code and, on success, prints through UnionPayPrint.
 * DialogResult becomes OK only when ReprintInfo succeeds, so a failed attempt leaves the form
 * open.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using CybeLix;
using BravoVo.UserControls;
using Factoty_PayUnionPay;
using BravoVo.UnionPay;

namespace BravoVo.FuctionForm
{
    /// <summary>
    /// 签购重打印
    /// </summary>
    public class Reprint : Pageborder
    {
        /// <summary>
        /// Wires the two custom buttons to the same close and confirm actions the keyboard uses,
        /// and hides txtType because it only carries the channel flag.
        /// </summary>
        public Reprint()
        {
            InitializeComponent();
            this.EscBtn.Click += new EventHandler((o, args) =>
            {
                this.OnCloseKeyAction();
            });
            this.ConfrimBtn.Click += new EventHandler((o, args) =>
            {
                OnEnterKeyAction();
            });
            this.txtType.Visible = false;
        }

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Handles Escape and Enter on key-down and system key-down before child controls see them.
        /// Escape goes through btn_close_Click, which closes without setting DialogResult, while
        /// the Esc button sets Cancel first. Every key is still passed on to the base handler.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            const int WM_KEYDOWN = 0x100;
            const int WM_SYSKEYDOWN = 0x104;

            if ((msg.Msg == WM_KEYDOWN) || (msg.Msg == WM_SYSKEYDOWN))
            {
                switch (keyData)
                {
                    case Keys.Escape:
                        btn_close_Click(null, null);
                        break;
                    case Keys.Enter:
                        OnEnterKeyAction();
                        break;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        #region 各种事件

        //关闭按钮
        private void btn_close_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 关闭
        /// </summary>
        public void OnCloseKeyAction()
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// 确认
        /// </summary>
        public void OnEnterKeyAction()
        {
            // ReprintInfo shows its own messages, so a false return just keeps the form open; when
            // the form is shown with ShowDialog, setting OK closes it.
            if (!this.ReprintInfo ())
            {
                return;
            }
            this.DialogResult = DialogResult.OK;

        }
        #endregion

        /// <summary>
        /// On OK the order id is trimmed and shown, and the order's payment entries are fetched.
        /// Only the first entry is used: its OutTradeNo becomes the original trace number, and a
        /// ThirdPartyId of "0" selects SM while anything else selects YL. If the order has no
        /// entries, the trace number and flag keep their earlier values.
        /// </summary>
        private void btnSelectOrder_Click(object sender, EventArgs e)
        {
            QuerySheet query = new QuerySheet(false, "选择零售单[银联、扫码]", false, "YLSM");
            query.IsHasReturnRetail = false;

            if (query.ShowDialog() == DialogResult.OK)
            {
                string sheetId = query.retailId.Trim ();
                this.txtSheetId.Text = sheetId;
                List<UnionPayRetailEntryEntity> retailList = new RetailClient().GetUnionPayRetailEntry(sheetId);
                if (retailList.Count > 0)
                {
                    this.txtOrgTraceNo.Text = retailList.First().OutTradeNo;
                    if (retailList.First().ThirdPartyId == "0")
                    {
                        this.txtType.Text = "SM";
                    }
                    else
                    {
                        this.txtType.Text = "YL";
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only after the chosen channel answers "00" and the slip has been printed.
        /// The channel comes from txtType: exactly "YL" takes the card path, and any other value,
        /// including empty when no order was picked, takes the scan-code path. The trace number
        /// must be non-empty for both paths, but only the card request carries it; the scan-code
        /// request sends OrgTraceNo empty.
        /// </summary>
        public bool ReprintInfo()
        {
            string orgFlag = this.txtType.Text;
            if (string.IsNullOrEmpty(this.txtOrgTraceNo.Text.Trim()))
            {
                MessageHelper.ShowInfo("原凭证号不能为空");
                return false;
            }

            if (orgFlag == "YL")
            {
                if (string.IsNullOrEmpty(this.txtOrgTraceNo.Text.Trim()))
                {
                    MessageHelper.ShowInfo("原凭证号不能为空");
                    return false;
                }

                InPara_YL log = new InPara_YL();
                log.Pos_Id = PelroTor.User.posId;
                log.OperNo = PelroTor.User.userId;
                log.TranType = "04";
                log.TranAmt = "";//交易金额
                log.OrgDate = "";
                log.OrgTraceNo = this.txtOrgTraceNo.Text.Trim();
                log.OrgReferNo = "";
                log.InputMode = "1";
                log.LrcData = "";
                log.AppendData = "";
                // Serializes the card request; the same string is logged before the call.
                string jsonstr = UnionPay_HFST.GetParaStr("YL", log);
                Share.Log("[银联支付-重打印]输入：" + jsonstr, true);
                byte[] Rtbuff = new byte[1000];

                // The call writes its reply into the buffer starting at the element passed by ref.
                // The whole 1000-byte buffer is then decoded with the system default code page, so
                // bytes it did not write stay zero and appear as '\0' characters in retStr.
                UnionPay_HFST.AllPaySoftposMain(jsonstr, ref Rtbuff[0]);
                string retStr = System.Text.Encoding.Default.GetString(Rtbuff);
                Share.Log("[银联支付-重打印]返回：" + retStr, true);
                // Any RespCode other than "00" counts as failure: the channel's RespName text is
                // shown and nothing is printed.
                if (UnionPay_HFST.GetParaInfo("YL", "RespCode", retStr) != "00")
                {
                    
                    MessageHelper.ShowInfo("银联支付:" + UnionPay_HFST.GetParaInfo("YL", "RespName", retStr).Trim());
                    return false;
                }
                MessageHelper.ShowInfo("银联支付:重打印成功");
               
            }
            else
            {
                InPara_SM log = new InPara_SM();
                log.Pos_Id = PelroTor.User.posId;
                log.OperNo = PelroTor.User.userId;
                log.TranType = "04";
                log.TranAmt = "";
                log.OrgDate = "";
                log.OrgTraceNo = "";
                log.OrgReferNo = "";
                log.InputMode = "";
                log.QRCodeInfo = "";
                log.LrcData = "";
                log.AppendData = "";
                // Follows the same request, log, call and response-check sequence as the card
                // path, but uses the SM parameter set, which adds QRCodeInfo, and calls
                // ScanPayMain.
                string jsonstr = UnionPay_HFST.GetParaStr("SM", log);
                Share.Log("[扫码支付-重打印]输入：" + jsonstr, true);
                byte[] Rtbuff = new byte[1000];
                UnionPay_HFST.ScanPayMain(jsonstr, ref Rtbuff[0]);
                string retStr = System.Text.Encoding.Default.GetString(Rtbuff);
                Share.Log("[扫码支付-重打印]返回：" + retStr, true);
                if (UnionPay_HFST.GetParaInfo("SM", "RespCode", retStr) != "00")
                {
                   
                    MessageHelper.ShowInfo("扫码支付:" + UnionPay_HFST.GetParaInfo("SM", "RespName", retStr).Trim());
                    return false;
                }
                MessageHelper.ShowInfo("扫码支付:重打印成功");
               
            }

            // Reached only after the selected channel answered "00"; the same flag is handed to
            // UnionPayPrint.
            UnionPayPrint.Print(orgFlag);
            return true;
        }


        #region Windows 窗体设计器生成的代码

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only when it exists and disposal was explicit.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.ConfrimBtn = new BravoVo.UserControls.enterCon();
            this.EscBtn = new BravoVo.UserControls.enterCon();
            this.btnSelectOrder = new System.Windows.Forms.Button();
            this.txtType = new System.Windows.Forms.TextBox();
            this.txtOrgTraceNo = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtSheetId = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.panCon.SuspendLayout();
            this.SuspendLayout();
            // 
            // labtit
            // 
            this.labtit.Size = new System.Drawing.Size(79, 20);
            this.labtit.Text = "签购重打印";
            // 
            // panCon
            // 
            this.panCon.Controls.Add(this.btnSelectOrder);
            this.panCon.Controls.Add(this.txtType);
            this.panCon.Controls.Add(this.txtOrgTraceNo);
            this.panCon.Controls.Add(this.label2);
            this.panCon.Controls.Add(this.txtSheetId);
            this.panCon.Controls.Add(this.label1);
            this.panCon.Controls.Add(this.ConfrimBtn);
            this.panCon.Controls.Add(this.EscBtn);
            this.panCon.Size = new System.Drawing.Size(370, 228);
            // 
            // ConfrimBtn
            // 
            this.ConfrimBtn.BackgroundImage = global::BravoVo.Properties.Resources.btn_blue;
            this.ConfrimBtn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ConfrimBtn.defaultBackImage = global::BravoVo.Properties.Resources.btn_blue;
            this.ConfrimBtn.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ConfrimBtn.IsActive = 0;
            this.ConfrimBtn.labColor = System.Drawing.Color.White;
            this.ConfrimBtn.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ConfrimBtn.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ConfrimBtn.labStrText = "确定 Enter";
            this.ConfrimBtn.Location = new System.Drawing.Point(71, 161);
            this.ConfrimBtn.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ConfrimBtn.Name = "ConfrimBtn";
            this.ConfrimBtn.Size = new System.Drawing.Size(100, 32);
            this.ConfrimBtn.TabIndex = 188;
            // 
            // EscBtn
            // 
            this.EscBtn.BackgroundImage = global::BravoVo.Properties.Resources.btn_white;
            this.EscBtn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.EscBtn.defaultBackImage = global::BravoVo.Properties.Resources.btn_white;
            this.EscBtn.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.EscBtn.ForeColor = System.Drawing.SystemColors.Desktop;
            this.EscBtn.IsActive = 0;
            this.EscBtn.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.EscBtn.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.EscBtn.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.EscBtn.labStrText = "取消 Esc";
            this.EscBtn.Location = new System.Drawing.Point(202, 161);
            this.EscBtn.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.EscBtn.Name = "EscBtn";
            this.EscBtn.Size = new System.Drawing.Size(100, 32);
            this.EscBtn.TabIndex = 186;
            // 
            // btnSelectOrder
            // 
            this.btnSelectOrder.Location = new System.Drawing.Point(225, 38);
            this.btnSelectOrder.Name = "btnSelectOrder";
            this.btnSelectOrder.Size = new System.Drawing.Size(75, 23);
            this.btnSelectOrder.TabIndex = 194;
            this.btnSelectOrder.Text = "选择单据";
            this.btnSelectOrder.UseVisualStyleBackColor = true;
            this.btnSelectOrder.Click += new System.EventHandler(this.btnSelectOrder_Click);
            // 
            // txtType
            // 
            this.txtType.Location = new System.Drawing.Point(225, 92);
            this.txtType.Name = "txtType";
            this.txtType.Size = new System.Drawing.Size(100, 21);
            this.txtType.TabIndex = 193;
            // 
            // txtOrgTraceNo
            // 
            this.txtOrgTraceNo.Location = new System.Drawing.Point(99, 89);
            this.txtOrgTraceNo.Name = "txtOrgTraceNo";
            this.txtOrgTraceNo.Size = new System.Drawing.Size(100, 21);
            this.txtOrgTraceNo.TabIndex = 192;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(28, 92);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 12);
            this.label2.TabIndex = 189;
            this.label2.Text = "原凭证号：";
            // 
            // txtSheetId
            // 
            this.txtSheetId.Location = new System.Drawing.Point(99, 40);
            this.txtSheetId.Name = "txtSheetId";
            this.txtSheetId.Size = new System.Drawing.Size(100, 21);
            this.txtSheetId.TabIndex = 191;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(28, 43);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 12);
            this.label1.TabIndex = 190;
            this.label1.Text = "单据编号：";
            // 
            // Reprint
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(372, 259);
            this.Name = "Reprint";
            this.ShowIcon = false;
            this.Text = "便民服务";
            this.panCon.ResumeLayout(false);
            this.panCon.PerformLayout();
            this.ResumeLayout(false);

        }
        private UserControls.enterCon ConfrimBtn;
        private UserControls.enterCon EscBtn;
        private Button btnSelectOrder;
        /// <summary>
        /// Hidden holder for the channel flag, written by btnSelectOrder_Click and read by
        /// ReprintInfo.
        /// </summary>
        private TextBox txtType;
        /// <summary>
        /// Visible and editable, so a trace number can also be typed in without picking an order.
        /// </summary>
        private TextBox txtOrgTraceNo;
        private Label label2;
        private TextBox txtSheetId;
        private Label label1;


        #endregion

   
    }
}
