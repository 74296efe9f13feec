using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DorraVik;
using PelroTor;
using Quanerel.Core;

namespace BravoVo
{
    /// <summary>
    /// 选择零售单：按单号和日期查本机的零售单。isPrint 为 true 时可勾选“打印发票”；allOper 为 true 时列出所有收银员的单，
    /// 否则只列当前收银员的；payTypeFlag（"YL"、"SM"、"YLSM"）只列含银联/扫码付款的单；IsHasReturnRetail 为 false 时不列退货单。
    /// 确定后 retailId、retailDate（单据日期 yyyyMMdd，小票副本所在的日期文件夹）、sheetType、InvoicePrint 为所选结果。
    /// </summary>
    public class QuerySheet : Form
    {
        public string retailId;
        public string retailDate;
        public string sheetType;
        public bool InvoicePrint;
        public bool IsHasReturnRetail = true;

        private readonly bool allOper;
        private readonly string payTypeFlag;
        private readonly System.Windows.Forms.TextBox txtSheetId = new System.Windows.Forms.TextBox();
        private readonly DateTimePicker dtBegin = new DateTimePicker();
        private readonly DateTimePicker dtEnd = new DateTimePicker();
        private readonly CheckBox chkInvoice = new CheckBox();
        private readonly DataGridView dgvSheet = new DataGridView();

        public QuerySheet(bool isPrint, string title = "", bool allOper = false, string payTypeFlag = "")
        {
            this.allOper = allOper;
            this.payTypeFlag = payTypeFlag;
            this.Text = string.IsNullOrEmpty(title) ? "选择零售单" : title;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ShowInTaskbar = false;
            this.ClientSize = new Size(640, 440);
            Label lab = new Label { Text = "单号：", Location = new Point(15, 18), AutoSize = true };
            this.txtSheetId.Location = new Point(60, 14);
            this.txtSheetId.Size = new Size(170, 26);
            this.dtBegin.Location = new Point(240, 14);
            this.dtBegin.Size = new Size(120, 26);
            this.dtBegin.Format = DateTimePickerFormat.Short;
            this.dtEnd.Location = new Point(370, 14);
            this.dtEnd.Size = new Size(120, 26);
            this.dtEnd.Format = DateTimePickerFormat.Short;
            Button btnSearch = new Button { Text = "查询", Location = new Point(505, 12) };
            btnSearch.Click += (s, e) => this.Search();
            this.dgvSheet.Location = new Point(15, 50);
            this.dgvSheet.Size = new Size(610, 330);
            this.dgvSheet.ReadOnly = true;
            this.dgvSheet.AllowUserToAddRows = false;
            this.dgvSheet.RowHeadersVisible = false;
            this.dgvSheet.MultiSelect = false;
            this.dgvSheet.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgvSheet.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) this.btnOk_Click(s, e); };
            this.chkInvoice.Text = "打印发票";
            this.chkInvoice.Location = new Point(15, 395);
            this.chkInvoice.Visible = isPrint;
            Button btnOk = new Button { Text = "确定", Location = new Point(440, 395) };
            btnOk.Click += new EventHandler(this.btnOk_Click);
            Button btnCancel = new Button { Text = "取消", Location = new Point(540, 395), DialogResult = DialogResult.Cancel };
            this.CancelButton = btnCancel;
            this.Controls.AddRange(new Control[] { lab, this.txtSheetId, this.dtBegin, this.dtEnd, btnSearch, this.dgvSheet, this.chkInvoice, btnOk, btnCancel });
            this.Shown += (s, e) => this.Search();
        }

        private void Search()
        {
            DataTable dt = new RetailBLL().RePrintSheet(this.txtSheetId.Text.Trim(), this.allOper ? "" : User.userId, "1",
                this.dtBegin.Value.ToString("yyyy-MM-dd 00:00:00"), this.dtEnd.Value.ToString("yyyy-MM-dd 23:59:59"),
                this.IsHasReturnRetail, this.payTypeFlag, User.posBranchId, User.posId);
            this.dgvSheet.DataSource = dt;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (this.dgvSheet.CurrentRow == null)
            {
                MessageHelper.ShowInfo("请选择单据！");
                return;
            }
            DataRowView row = this.dgvSheet.CurrentRow.DataBoundItem as DataRowView;
            this.retailId = BaseUtil.VarToStr(row["Id"]);
            // 小票文件按单据日期分目录（Retail/Recharge + yyyyMMdd），重打印据此找文件
            this.retailDate = BaseUtil.VarToDate(row["OperDate"]).ToString("yyyyMMdd");
            this.sheetType = BaseUtil.VarToStr(row["Type"]);
            this.InvoicePrint = this.chkInvoice.Checked;
            this.DialogResult = DialogResult.OK;
        }
    }
}
