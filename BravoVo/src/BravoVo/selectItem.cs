using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using JalnoVo;

namespace BravoVo
{
    /// <summary>
    /// 输入的条码/编码/助记码对应多个商品时选择其一：列出编码、条码、名称、规格、单位、售价。确定后 item 为所选商品。
    /// 其余属性记录查询条件（输入内容、是否查大包装等），供显示。
    /// </summary>
    public class selectItem : Form
    {
        public Item item;
        public string InputStr { get; set; }
        public bool IsShowGrade { get; set; }
        public bool IsSearch { get; set; }
        public string MnemonicCodeFlag { get; set; }
        public bool VagueSearchBarcodeUnit { get; set; }
        public bool IsSearchBarcodeUnit { get; set; }
        public bool IsPosSale { get; set; }

        private readonly List<Item> itemList;
        private readonly DataGridView dgvItem = new DataGridView();

        public selectItem(List<Item> itemList)
        {
            this.itemList = itemList;
            this.Text = "选择商品";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ShowInTaskbar = false;
            this.KeyPreview = true;
            this.ClientSize = new Size(640, 400);
            this.dgvItem.Location = new Point(15, 15);
            this.dgvItem.Size = new Size(610, 320);
            this.dgvItem.ReadOnly = true;
            this.dgvItem.AllowUserToAddRows = false;
            this.dgvItem.RowHeadersVisible = false;
            this.dgvItem.MultiSelect = false;
            this.dgvItem.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgvItem.Columns.Add("Id", "编码");
            this.dgvItem.Columns.Add("BarCode", "条码");
            this.dgvItem.Columns.Add("ItemName", "名称");
            this.dgvItem.Columns.Add("ItemSize", "规格");
            this.dgvItem.Columns.Add("UnitName", "单位");
            this.dgvItem.Columns.Add("RetailPrice", "售价");
            this.dgvItem.Columns["ItemName"].Width = 200;
            foreach (Item i in itemList)
            {
                this.dgvItem.Rows.Add(i.Id, i.BarCode, i.ItemName, i.ItemSize, i.UnitName, i.RetailPrice.ToString("f2"));
            }
            this.dgvItem.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) this.btnOk_Click(s, e); };
            this.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) { e.SuppressKeyPress = true; this.btnOk_Click(s, e); } };
            Button btnOk = new Button { Text = "确定", Location = new Point(440, 355) };
            btnOk.Click += new EventHandler(this.btnOk_Click);
            Button btnCancel = new Button { Text = "取消", Location = new Point(540, 355), DialogResult = DialogResult.Cancel };
            this.CancelButton = btnCancel;
            this.Controls.AddRange(new Control[] { this.dgvItem, btnOk, btnCancel });
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (this.dgvItem.CurrentRow == null)
            {
                MessageHelper.ShowInfo("请选择商品！");
                return;
            }
            this.item = this.itemList[this.dgvItem.CurrentRow.Index];
            this.DialogResult = DialogResult.OK;
        }
    }
}
