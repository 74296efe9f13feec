using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BravoVo.MenuSetting;
using CybeLix;
using PelroTor;

namespace BravoVo
{
    /// <summary>库存查询：输入商品编码或条码，联网查本店及各分店的库存（编码、名称、门店、库存数量）。断网时不能查询。</summary>
    public class QueryStock : Form
    {
        private readonly System.Windows.Forms.TextBox txtItem = new System.Windows.Forms.TextBox();
        private readonly DataGridView dgvStock = new DataGridView();

        public QueryStock()
        {
            this.Text = "库存查询";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ShowInTaskbar = false;
            this.ClientSize = new Size(600, 400);
            Label lab = new Label { Text = "商品编码/条码：", Location = new Point(15, 18), AutoSize = true };
            this.txtItem.Location = new Point(130, 14);
            this.txtItem.Size = new Size(330, 26);
            this.txtItem.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) { e.SuppressKeyPress = true; this.Search(); } };
            Button btnSearch = new Button { Text = "查询", Location = new Point(480, 12) };
            btnSearch.Click += (s, e) => this.Search();
            this.dgvStock.Location = new Point(15, 50);
            this.dgvStock.Size = new Size(570, 290);
            this.dgvStock.ReadOnly = true;
            this.dgvStock.AllowUserToAddRows = false;
            this.dgvStock.RowHeadersVisible = false;
            this.dgvStock.Columns.Add("ItemId", "商品编码");
            this.dgvStock.Columns.Add("ItemName", "商品名称");
            this.dgvStock.Columns.Add("BranchName", "门店");
            this.dgvStock.Columns.Add("StockQty", "库存数量");
            this.dgvStock.Columns["ItemName"].Width = 180;
            this.dgvStock.Columns["BranchName"].Width = 150;
            Button btnClose = new Button { Text = "关闭", Location = new Point(500, 355), DialogResult = DialogResult.Cancel };
            this.CancelButton = btnClose;
            this.Controls.AddRange(new Control[] { lab, this.txtItem, btnSearch, this.dgvStock, btnClose });
        }

        private void Search()
        {
            string item = this.txtItem.Text.Trim();
            if (item.Length == 0)
            {
                MessageHelper.ShowInfo("请输入商品编码或条码！", this.txtItem);
                return;
            }
            if (!MainMenuForm.isInternet)
            {
                MessageHelper.ShowInfo("当前断网状态，不能查询库存。");
                return;
            }
            this.dgvStock.Rows.Clear();
            List<StockEntity> list = new ItemClient().GetStockEntity(User.userId, item, "", User.posBranchId);
            if (list == null || list.Count == 0)
            {
                MessageHelper.ShowInfo("没有查到该商品的库存。", this.txtItem);
                return;
            }
            foreach (StockEntity s in list)
            {
                this.dgvStock.Rows.Add(s.ItemId, s.ItemName, s.BranchName, s.StockQty);
            }
        }
    }
}
