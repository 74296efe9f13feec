/*
 * Queries the status of a QR-code payment. The user picks a retail sheet with the select button,
 * and that fills the batch and trace boxes from the sheet's first UnionPay entry. Enter or the
 * confirm button then serializes a request holding those two values plus the configured merchant
 * and terminal numbers, logs it, and shows the reply from Send_QR in a message box. The query
 * therefore uses whatever the boxes hold when confirm is pressed.
 */
using System.Windows.Forms;
using CybeLix;
using BravoVo.UserControls;

namespace BravoVo.FuctionForm
{
    public partial class QRCodeQuery : Pageborder
    {
        public QRCodeQuery()
        {
            InitializeComponent();

            //取消
            this.EscBtn.Click += (o, args) => {
                OnCloseKeyAction();
            };

            //确认
            this.ConfrimBtn.Click += (o, args) => {
                OnEnterKeyAction();
            };
            // The batch and trace boxes are disabled so that they can only be filled by
            // btnSelectOrder_Click. The sheet box stays editable, but OnEnterKeyAction never reads
            // it.
            this.txtBatchNo.Enabled = false;
            this.txtTraceNo.Enabled = false;
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            int WM_KEYDOWN = 0x100;
            int WM_SYSKEYDOWN = 0x104;
            if ((msg.Msg == WM_KEYDOWN) || (msg.Msg == WM_SYSKEYDOWN))
            {
                switch (keyData)
                {
                    // Enter runs the query and still passes the key on to the base handler. Escape
                    // closes the form without setting DialogResult, whereas the Esc button goes
                    // through OnCloseKeyAction and returns Cancel.
                    case Keys.Enter:
                        OnEnterKeyAction();
                        break;
                    case Keys.Escape:
                        btn_close_Click(null, null);
                        break;

                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void btn_close_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        #region 每个小页面都有的几个虚拟键盘方法

        /// <summary>
        /// ESC键(退出、返回)操作
        /// </summary>
        public void OnCloseKeyAction()
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// ENTER（确认）键操作
        /// </summary>
        public void OnEnterKeyAction()
        {
            // The merchant and terminal numbers are read from configuration on every query. The
            // batch and trace values are sent as displayed, so if no sheet was chosen they are
            // empty strings.
            string strXml = Factoty_PayUnionPay.XMLSerialize.XmlSerialize(new Factoty_PayUnionPay.QRPayInfoQuery()
            {
                trancode = "0377",
                merchantno = Factoty_PayUnionPay.UnionPayCommon.GetConfigInfo("Merchno"),
                terminalno = Factoty_PayUnionPay.UnionPayCommon.GetConfigInfo("TERM_ID"),
                batchno = this.txtBatchNo.Text,
                traceno = this.txtTraceNo.Text
            });
            // Renames the root element from the class name to Request. The opening tag is matched
            // without its closing '>' so that any attributes written by the serializer stay in
            // place.
            strXml = strXml.Replace("<QRPayInfoQuery", "<Request").Replace("</QRPayInfoQuery", "</Request");
            Share.Log("[二维码消费状态查询交易]" + strXml,true);
            MessageHelper.ShowInfo(Factoty_PayUnionPay.UnionPay_HFST.Send_QR(strXml));
        }


        #endregion

        /// <summary>
        /// 选择单据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSelectOrder_Click(object sender, System.EventArgs e)
        {
            QuerySheet queryShet = new QuerySheet(false, "选择零售单[扫码]", false,"SM");
            queryShet.IsHasReturnRetail = false;
            if (queryShet.ShowDialog() == DialogResult.OK)
            {
                string retailid = queryShet.retailId.Trim();
                this.txtSheetId.Text = retailid;

                RetailClient retailClent = new RetailClient();
                var list = retailClent.GetUnionPayRetailEntry(retailid);
                // If the sheet has no UnionPay entries, the batch and trace boxes keep whatever
                // values an earlier selection left in them.
                if (list.Count > 0)
                {
                    this.txtBatchNo.Text = list[0].BusinessId.Trim();
                    this.txtTraceNo.Text = list[0].OutTradeNo.Trim();
                }
            }
        }
    }
}
