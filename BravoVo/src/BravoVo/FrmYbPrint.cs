using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BravoVo.UserControls.RetailPos;
using BravoVo.WxPrint;
using JalnoVo;

namespace BravoVo
{
    /// <summary>
    /// 预包装标签打印：列出所选生鲜商品行（编码、条码、名称、数量、单价），“打印”按行逐一打印预包装条码标签。
    /// </summary>
    public class FrmYbPrint : Form
    {
        private readonly List<ItemSellDetailEntry> detailList;
        private readonly DataGridView dgvItem = new DataGridView();

        public FrmYbPrint(List<ItemSellDetailEntry> detailList)
        {
            this.detailList = detailList;
            this.Text = "预包装打印";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ShowInTaskbar = false;
            this.ClientSize = new Size(600, 380);
            this.dgvItem.Location = new Point(15, 15);
            this.dgvItem.Size = new Size(570, 300);
            this.dgvItem.ReadOnly = true;
            this.dgvItem.AllowUserToAddRows = false;
            this.dgvItem.RowHeadersVisible = false;
            this.dgvItem.Columns.Add("ItemId", "编码");
            this.dgvItem.Columns.Add("Barcode", "条码");
            this.dgvItem.Columns.Add("ItemName", "名称");
            this.dgvItem.Columns.Add("Qty", "数量");
            this.dgvItem.Columns.Add("Price", "单价");
            foreach (ItemSellDetailEntry e in detailList)
            {
                this.dgvItem.Rows.Add(e.ItemId, e.ItemBarcode, e.ItemName, e.ItemQuantity, e.ItemSellprice.ToString("f2"));
            }
            Button btnPrint = new Button { Text = "打印", Location = new Point(400, 335) };
            btnPrint.Click += new EventHandler(this.btnPrint_Click);
            Button btnClose = new Button { Text = "关闭", Location = new Point(500, 335), DialogResult = DialogResult.Cancel };
            this.CancelButton = btnClose;
            this.Controls.AddRange(new Control[] { this.dgvItem, btnPrint, btnClose });
        }

        private void btnPrint_Click(object sender, EventArgs e)
        {
            try
            {
                using (YbPrint print = new YbPrint())
                {
                    foreach (ItemSellDetailEntry line in this.detailList)
                    {
                        Item item = new Item();
                        item.Id = line.ItemId;
                        item.BarCode = line.ItemBarcode;
                        item.ItemName = line.ItemName;
                        item.ItemQty = line.ItemQuantity;
                        item.RetailPrice = line.ItemSellprice;
                        item.ValuationFlag = line.ValuationFlag;
                        item.UnitName = line.UnitName;
                        item.ShelfLife = line.ShelfLife;
                        print.ExecPrint(item);
                    }
                }
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                MessageHelper.ShowInfo("预包装打印失败：" + ex.Message);
            }
        }
    }
}
