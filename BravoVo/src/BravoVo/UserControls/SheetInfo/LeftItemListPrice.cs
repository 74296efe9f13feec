using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BravoVo.SheetInfo;
using JalnoVo;
using Quanerel.Core;

namespace BravoVo.UserControls.SheetInfo
{
    /// <summary>
    /// 调价单的一行：序号、名称（条码）、原零售价、新零售价（可录入，录入后写回 PriceAdjustItem.NewRetailPrice）。
    /// </summary>
    public class ItemDetailEntityPrice : ItemDetailEntity
    {
        private double _oldRetailPrice;

        public ItemDetailEntityPrice()
        {
            this.labDelete.Visible = false;
            this.labSize.Visible = false;
            this.InputChanged += (s, e) =>
            {
                if (this.PriceAdjustItem != null) this.PriceAdjustItem.NewRetailPrice = BaseUtil.VarToFloat(this.InputValue, 3);
            };
        }

        public double OldRetailPrice
        {
            get { return this._oldRetailPrice; }
            set { this._oldRetailPrice = value; this.labPrice.Text = value.ToString("f2"); }
        }

        public double NewRetailPrice
        {
            get { return BaseUtil.VarToFloat(this.InputValue, 3); }
            set { this.InputValue = value.ToString("0.00#"); }
        }

        public PriceAdjustItemInfo PriceAdjustItem { get; set; }
    }

    /// <summary>
    /// 调价单的商品列表：行数据在本控件的 ItemListAll，按页显示 ShowItemNum 行，新加的行显示在末页并高亮。
    /// </summary>
    public class LeftItemListPrice : UserControl
    {
        public List<SheetDetailItem> ItemListAll = new List<SheetDetailItem>();
        public double ShowItemNum;
        public Panel ItemListPanel = new Panel();
        private int rowHeight = 40;
        private int pageStart;

        public LeftItemListPrice()
        {
            this.ItemListPanel.Dock = DockStyle.Fill;
            this.Controls.Add(this.ItemListPanel);
            this.BuildRows();
        }

        private List<ItemDetailEntityPrice> Rows
        {
            get { return this.ItemListPanel.Controls.Cast<ItemDetailEntityPrice>().ToList(); }
        }

        private void BuildRows()
        {
            int count = Math.Max(1, Math.Max(this.ItemListPanel.Height, this.rowHeight) / this.rowHeight);
            if (count == this.ItemListPanel.Controls.Count) return;
            this.ItemListPanel.Controls.Clear();
            for (int i = 0; i < count; i++)
            {
                ItemDetailEntityPrice ele = new ItemDetailEntityPrice();
                ele.Location = new Point(0, i * this.rowHeight);
                ele.Size = new Size(this.ItemListPanel.Width, this.rowHeight);
                ele.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
                ele.Visible = false;
                ele.Click += (s, e) => this.Select(this.LineOf(s as ItemDetailEntityPrice));
                this.ItemListPanel.Controls.Add(ele);
            }
            this.ShowItemNum = count;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (this.ItemListPanel == null) return;
            this.BuildRows();
            this.ShowPage();
        }

        private SheetDetailItem LineOf(ItemDetailEntityPrice ele)
        {
            return ele == null ? null : this.ItemListAll.FirstOrDefault(x => x.SeqNum == ele.SeqNum);
        }

        private void Select(SheetDetailItem line)
        {
            foreach (SheetDetailItem x in this.ItemListAll) x.IsHighLight = false;
            if (line != null) line.IsHighLight = true;
            this.ShowPage();
        }

        /// <summary>
        /// 加入一个调价商品：原价取商品当前零售价和会员价，新价先等于原价；已在单中的商品只选中不重复加。
        /// </summary>
        public bool AddItem(Item item)
        {
            SheetDetailItem line = this.ItemListAll.FirstOrDefault(x => x.ItemId == item.Id && x.ItemBarcode == item.BarCode);
            if (line == null)
            {
                line = new SheetDetailItem(item, this.ItemListAll.Count);
                line.PriceAdjustItem = new PriceAdjustItemInfo();
                line.PriceAdjustItem.OldRetailPrice = item.RetailPrice;
                line.PriceAdjustItem.NewRetailPrice = item.RetailPrice;
                line.PriceAdjustItem.OldVipPrice = item.ViplPrice;
                line.PriceAdjustItem.NewVipPrice = item.ViplPrice;
                this.ItemListAll.Add(line);
            }
            int index = this.ItemListAll.IndexOf(line);
            int pageSize = Math.Max(1, this.ItemListPanel.Controls.Count);
            if (index < this.pageStart || index >= this.pageStart + pageSize) this.pageStart = index - index % pageSize;
            this.Select(line);
            return true;
        }

        private void ShowPage()
        {
            List<ItemDetailEntityPrice> rows = this.Rows;
            if (this.pageStart >= this.ItemListAll.Count) this.pageStart = 0;
            for (int i = 0; i < rows.Count; i++)
            {
                int n = this.pageStart + i;
                ItemDetailEntityPrice ele = rows[i];
                if (n >= this.ItemListAll.Count) { ele.Visible = false; ele.IsHighLight = false; continue; }
                SheetDetailItem item = this.ItemListAll[n];
                ele.PriceAdjustItem = null;
                ele.SeqNum = item.SeqNum;
                ele.ItemId = item.ItemId;
                ele.ItemBarcode = item.ItemBarcode;
                ele.ItemName = item.ItemName;
                ele.ValuationFlag = item.ValuationFlag;
                ele.IsFresh = item.IsFresh;
                if (item.PriceAdjustItem != null)
                {
                    ele.OldRetailPrice = item.PriceAdjustItem.OldRetailPrice;
                    ele.NewRetailPrice = item.PriceAdjustItem.NewRetailPrice;
                }
                ele.PriceAdjustItem = item.PriceAdjustItem;
                ele.IsHighLight = item.IsHighLight;
                ele.Visible = true;
            }
        }

        public void ReInitItemList()
        {
            this.pageStart = 0;
            foreach (ItemDetailEntityPrice ele in this.Rows) { ele.Visible = false; ele.IsHighLight = false; ele.PriceAdjustItem = null; }
        }

        /// <summary>
        /// 重新显示当前页（行数据在 ItemListAll 中改过之后）
        /// </summary>
        public void ReSetItemList()
        {
            this.ReInitItemList();
            this.ShowPage();
        }

        public bool ItemMoveUpAndDown(Keys key)
        {
            if (this.ItemListAll.Count == 0) return false;
            int index = this.ItemListAll.FindIndex(x => x.IsHighLight);
            int next = index < 0 ? 0 : (key == Keys.Up ? index - 1 : index + 1);
            if (next < 0 || next >= this.ItemListAll.Count) return false;
            int pageSize = Math.Max(1, this.ItemListPanel.Controls.Count);
            if (next < this.pageStart || next >= this.pageStart + pageSize) this.pageStart = next - next % pageSize;
            this.Select(this.ItemListAll[next]);
            return true;
        }
    }
}
