using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DorraVik;
using JalnoVo;
using Quanerel.Core;

namespace BravoVo
{
    /// <summary>
    /// 按单退货：输入原销售单号，列出可退的商品行（已退完的行不列），勾选要退的行后确定。
    /// 确定后 sheetId 为原单号，retailEntrydt 为原单可退行，selectItemFlows 为勾选行的 FlowId，
    /// dtPay 为原单付款（cardid、payWay、PayAmt），UniquenessStr 为原单唯一串。
    /// isExchangeItem 为 true 时用于换货。
    /// </summary>
    public class ReturnRetail : Form
    {
        public static string sheetId = "";
        public static DataTable retailEntrydt;
        public static List<string> selectItemFlows = new List<string>();
        public static DataTable dtPay;
        public static string UniquenessStr = "";

        public bool isExchangeItem = false;

        private readonly System.Windows.Forms.TextBox txtSheetId = new System.Windows.Forms.TextBox();
        private readonly Button btnSearch = new Button();
        private readonly DataGridView dgvItem = new DataGridView();
        private readonly Button btnOk = new Button();
        private readonly Button btnCancel = new Button();
        private DataTable searchDt;

        public ReturnRetail()
        {
            this.Text = "按单退货";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ShowInTaskbar = false;
            this.ClientSize = new Size(640, 420);

            Label lab = new Label();
            lab.Text = "原销售单号：";
            lab.Location = new Point(15, 18);
            lab.AutoSize = true;
            this.txtSheetId.Location = new Point(110, 14);
            this.txtSheetId.Size = new Size(380, 26);
            this.txtSheetId.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) { e.SuppressKeyPress = true; this.Search(); } };
            this.btnSearch.Text = "查询";
            this.btnSearch.Location = new Point(505, 12);
            this.btnSearch.Click += (s, e) => this.Search();

            this.dgvItem.Location = new Point(15, 50);
            this.dgvItem.Size = new Size(610, 310);
            this.dgvItem.AllowUserToAddRows = false;
            this.dgvItem.AllowUserToDeleteRows = false;
            this.dgvItem.RowHeadersVisible = false;
            this.dgvItem.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgvItem.Columns.Add(new DataGridViewCheckBoxColumn { Name = "Select", HeaderText = "退货", Width = 50 });
            this.dgvItem.Columns.Add("FlowId", "行号");
            this.dgvItem.Columns["FlowId"].Visible = false;
            this.dgvItem.Columns.Add("ItemId", "商品编码");
            this.dgvItem.Columns.Add("ItemName", "商品名称");
            this.dgvItem.Columns["ItemName"].Width = 200;
            this.dgvItem.Columns.Add("Barcode", "条码");
            this.dgvItem.Columns.Add("CanReturnQty", "可退数量");
            foreach (DataGridViewColumn c in this.dgvItem.Columns)
            {
                c.ReadOnly = c.Name != "Select";
            }

            this.btnOk.Text = "确定";
            this.btnOk.Location = new Point(440, 375);
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            this.btnCancel.Text = "取消";
            this.btnCancel.Location = new Point(540, 375);
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.CancelButton = this.btnCancel;
            this.Controls.AddRange(new Control[] { lab, this.txtSheetId, this.btnSearch, this.dgvItem, this.btnOk, this.btnCancel });
        }

        /// <summary>查原单：单号去掉 "RT" 与 "_" 后查本地销售库。</summary>
        private void Search()
        {
            string id = this.txtSheetId.Text.Trim().Replace("RT", "").Replace("_", "");
            this.dgvItem.Rows.Clear();
            this.searchDt = null;
            if (id.Length == 0)
            {
                MessageHelper.ShowInfo("请输入原销售单号！", this.txtSheetId);
                return;
            }
            DataTable dt = new RetailBLL().searchReturnRetail(id, BravoVo.MenuSetting.MainMenuForm.isInternet);
            if (dt == null || dt.Rows.Count == 0)
            {
                MessageHelper.ShowInfo("没有找到可退货的销售单！", this.txtSheetId);
                return;
            }
            if (BaseUtil.VarToStr(dt.Rows[0]["Sellway"]) != "A")
            {
                MessageHelper.ShowInfo("该单不是销售单，不能按单退货！", this.txtSheetId);
                return;
            }
            this.searchDt = dt;
            foreach (DataRow dr in dt.Rows)
            {
                double canReturn = BaseUtil.VarToFloat(dr["ActualQty"], 3) + BaseUtil.VarToFloat(dr["ReturnActualQty"], 3);
                this.dgvItem.Rows.Add(true, BaseUtil.VarToStr(dr["FlowId"]), BaseUtil.VarToStr(dr["ItemId"]), BaseUtil.VarToStr(dr["ItemName"]), BaseUtil.VarToStr(dr["Barcode"]), canReturn);
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (this.searchDt == null)
            {
                this.Search();
                if (this.searchDt == null) return;
            }
            List<string> flows = this.dgvItem.Rows.Cast<DataGridViewRow>()
                .Where(r => Convert.ToBoolean(r.Cells["Select"].Value))
                .Select(r => BaseUtil.VarToStr(r.Cells["FlowId"].Value)).ToList();
            if (flows.Count == 0)
            {
                MessageHelper.ShowInfo("请选择要退货的商品！");
                return;
            }
            string id = BaseUtil.VarToStr(this.searchDt.Rows[0]["SheetId"]);
            sheetId = id;
            retailEntrydt = this.searchDt;
            selectItemFlows = flows;
            UniquenessStr = BaseUtil.VarToStr(this.searchDt.Rows[0]["UniquenessStr"]);
            dtPay = new DataTable();
            dtPay.Columns.Add("cardid");
            dtPay.Columns.Add("payWay");
            dtPay.Columns.Add("PayAmt", typeof(double));
            foreach (RetailPay pay in new RetailBLL().searchRetailPay(id) ?? new List<RetailPay>())
            {
                dtPay.Rows.Add(pay.CardId, pay.PayWay, pay.PayAmt);
            }
            this.DialogResult = DialogResult.OK;
        }
    }
}
