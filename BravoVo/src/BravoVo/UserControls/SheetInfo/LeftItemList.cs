using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BravoVo.SheetInfo;
using JalnoVo;
using PelroTor;
using Quanerel.Core;

namespace BravoVo.UserControls.SheetInfo
{
    /// <summary>
    /// 单据的商品列表：单据的全部行在 SheetAgent.ItemListAll，本控件按页显示（每页 SheetAgent.ShowItemNum 行，
    /// 行控件 ItemDetailEntity 放在 ItemListPanel 中），底部显示合计。
    /// </summary>
    public class LeftItemList : UserControl
    {
        public event EventHandler InputNumChanged;
        public event EventHandler DeleteItemAfter;
        public event EventHandler eleItemClick;

        public Panel ItemListPanel = new Panel();
        protected readonly Label labSum = new Label();
        protected readonly Label labPage = new Label();
        protected int rowHeight = 40;
        /// <summary>
        /// 当前页第一行在 ItemListAll 中的下标
        /// </summary>
        protected int pageStart;
        private bool _itemNumCanInput = true;
        private bool _canDelete = true;
        private bool _batchEdit;
        private string _batchText = "";
        private bool _isSupplierDeliverySheet;

        public LeftItemList()
        {
            this.labSum.Dock = DockStyle.Bottom;
            this.labSum.Height = 30;
            this.labSum.TextAlign = ContentAlignment.MiddleLeft;
            this.labSum.Visible = false;
            this.labPage.Dock = DockStyle.Bottom;
            this.labPage.Height = 24;
            this.labPage.TextAlign = ContentAlignment.MiddleRight;
            this.ItemListPanel.Dock = DockStyle.Fill;
            this.Controls.Add(this.ItemListPanel);
            this.Controls.Add(this.labPage);
            this.Controls.Add(this.labSum);
            this.BuildRows();
        }

        #region 属性
        /// <summary>
        /// 数量小数位（-1 不限）
        /// </summary>
        public int ItemInputFormatNum { get; set; }
        public bool ItemPriceCanInput { get; set; }
        /// <summary>
        /// 支持单位条码
        /// </summary>
        public bool SupportItemBarcodeUnit { get; set; }
        public bool ShowSum { get { return this.labSum.Visible; } set { this.labSum.Visible = value; } }

        public bool ItemNumCanInput
        {
            get { return this._itemNumCanInput; }
            set { this._itemNumCanInput = value; foreach (ItemDetailEntity ele in this.Rows) ele.InputReadOnly = !value; }
        }

        public bool CanDelete
        {
            get { return this._canDelete; }
            set { this._canDelete = value; foreach (ItemDetailEntity ele in this.Rows) ele.CanDelete = value; }
        }

        /// <summary>
        /// 采购收货单：行上显示批次按钮
        /// </summary>
        public bool IsSupplierDeliverySheet
        {
            get { return this._isSupplierDeliverySheet; }
            set { this._isSupplierDeliverySheet = value; foreach (ItemDetailEntity ele in this.Rows) ele.BatchVisible = value; }
        }
        #endregion

        protected List<ItemDetailEntity> Rows
        {
            get { return this.ItemListPanel.Controls.Cast<ItemDetailEntity>().ToList(); }
        }

        protected virtual ItemDetailEntity CreateRow()
        {
            return new ItemDetailEntity();
        }

        /// <summary>
        /// 按面板高度建行，每页行数写入 SheetAgent.ShowItemNum。
        /// </summary>
        private void BuildRows()
        {
            int count = Math.Max(1, (Math.Max(this.ItemListPanel.Height, this.rowHeight)) / this.rowHeight);
            if (count == this.ItemListPanel.Controls.Count) return;
            this.ItemListPanel.SuspendLayout();
            this.ItemListPanel.Controls.Clear();
            for (int i = 0; i < count; i++)
            {
                ItemDetailEntity ele = this.CreateRow();
                ele.Location = new Point(0, i * this.rowHeight);
                ele.Size = new Size(this.ItemListPanel.Width, this.rowHeight);
                ele.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
                ele.Visible = false;
                ele.InputReadOnly = !this._itemNumCanInput;
                ele.CanDelete = this._canDelete;
                ele.BatchVisible = this._isSupplierDeliverySheet;
                ele.BatchEnabled = this._batchEdit;
                ele.BatchText = this._batchText;
                ele.Click += new EventHandler(this.ele_Click);
                ele.InputChanged += new EventHandler(this.ele_InputChanged);
                ele.DeleteClick += (s, e) => this.DeleteItem(s as ItemDetailEntity, s, e);
                this.ItemListPanel.Controls.Add(ele);
            }
            this.ItemListPanel.ResumeLayout();
            SheetAgent.ShowItemNum = count;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (this.ItemListPanel == null) return;
            this.BuildRows();
            this.ShowPage();
        }

        /// <summary>
        /// 添加商品：相同商品（编码和条码都相同）且允许合并时累加数量，否则新增一行。
        /// </summary>
        public bool AddItem(Item item, bool isNoMerge)
        {
            List<SheetDetailItem> all = SheetAgent.ItemListAll;
            SheetDetailItem line = null;
            if (!isNoMerge)
            {
                line = all.FirstOrDefault(x => x.ItemId == item.Id && x.ItemBarcode == item.BarCode);
            }
            if (line != null)
            {
                line.InputNum = this.FormatNum(BaseUtil.VarToFloat(line.InputNum) + BaseUtil.VarToFloat(item.InputValue));
                line.ItemQuantity = line.ItemQuantity + item.ItemQty;
            }
            else
            {
                line = new SheetDetailItem(item, all.Count);
                if (string.IsNullOrEmpty(line.InputNum)) line.InputNum = this.FormatNum(item.ItemQty);
                all.Add(line);
            }
            foreach (SheetDetailItem x in all) x.IsHighLight = false;
            line.IsHighLight = true;
            SheetAgent.selectSeqNum = line.SeqNum;
            int index = all.IndexOf(line);
            int pageSize = this.ItemListPanel.Controls.Count;
            if (index < this.pageStart || index >= this.pageStart + pageSize)
            {
                this.pageStart = index - index % pageSize;
            }
            this.ShowPage();
            this.SumAmt();
            return true;
        }

        private string FormatNum(double num)
        {
            return this.ItemInputFormatNum >= 0 ? num.ToString("f" + this.ItemInputFormatNum) : num.ToString();
        }

        /// <summary>
        /// 按 pageStart 显示当前页。
        /// </summary>
        public void ShowPage()
        {
            List<SheetDetailItem> all = SheetAgent.ItemListAll;
            List<ItemDetailEntity> rows = this.Rows;
            if (this.pageStart >= all.Count) this.pageStart = Math.Max(0, all.Count - (all.Count % Math.Max(1, rows.Count) == 0 ? rows.Count : all.Count % rows.Count));
            bool hideCost = SheetAgent.sheetType == "CG" && User.oper != null && User.oper.HideCostPriceFlag == "0";
            for (int i = 0; i < rows.Count; i++)
            {
                ItemDetailEntity ele = rows[i];
                int n = this.pageStart + i;
                if (n >= all.Count)
                {
                    ele.Visible = false;
                    ele.IsHighLight = false;
                    continue;
                }
                SheetDetailItem item = all[n];
                ele.SeqNum = item.SeqNum;
                ele.ItemId = item.ItemId;
                ele.ItemBarcode = item.ItemBarcode;
                ele.ItemName = item.ItemName;
                ele.InputValue = item.InputNum;
                ele.ItemQuantity = item.ItemQuantity;
                ele.RetailPrice = hideCost ? item.PurchasePrice : (SheetAgent.sheetType == "SI" ? item.SalesPrice : item.RetailPrice);
                ele.ItemSize = item.ItemSize;
                ele.ValuationFlag = item.ValuationFlag;
                ele.IsFresh = item.IsFresh;
                ele.IsHighLight = item.IsHighLight;
                ele.Visible = true;
            }
            int pages = Math.Max(1, (all.Count + rows.Count - 1) / Math.Max(1, rows.Count));
            this.labPage.Text = string.Format("第{0}/{1}页 共{2}行", this.pageStart / Math.Max(1, rows.Count) + 1, pages, all.Count);
        }

        /// <summary>
        /// 合计数量和金额；返回合计金额
        /// </summary>
        public double SumAmt()
        {
            List<SheetDetailItem> all = SheetAgent.ItemListAll;
            double qty = all.Sum(x => BaseUtil.VarToFloat(x.InputNum));
            double amt = all.Sum(x => BaseUtil.VarToFloat(x.InputNum) * (SheetAgent.sheetType == "SI" ? x.SalesPrice : x.RetailPrice));
            this.labSum.Text = string.Format("合计：{0}种  数量 {1}  金额 {2}", all.Count, qty.ToString("0.###"), amt.ToString("f2"));
            this.ShowPage();
            return amt;
        }

        /// <summary>
        /// 清空列表（行数据由调用方清掉 ItemListAll）
        /// </summary>
        public void ReInitItemList()
        {
            this.pageStart = 0;
            SheetAgent.selectSeqNum = 0;
            foreach (ItemDetailEntity ele in this.Rows)
            {
                ele.Visible = false;
                ele.IsHighLight = false;
            }
            this.labSum.Text = "";
            this.labPage.Text = "";
        }

        /// <summary>
        /// 可编辑/只读切换（已审核的单据只读）
        /// </summary>
        public void ReSetItemList(bool isEdit)
        {
            this.ItemNumCanInput = isEdit;
            this.CanDelete = isEdit;
        }

        public void BatchBtnEdit(bool edit)
        {
            this._batchEdit = edit;
            foreach (ItemDetailEntity ele in this.Rows) ele.BatchEnabled = edit;
        }

        public void SetBatchBtnText(string text)
        {
            this._batchText = text;
            foreach (ItemDetailEntity ele in this.Rows) ele.BatchText = text;
        }

        private SheetDetailItem LineOf(ItemDetailEntity ele)
        {
            return ele == null ? null : SheetAgent.ItemListAll.FirstOrDefault(x => x.SeqNum == ele.SeqNum);
        }

        private void Select(SheetDetailItem line)
        {
            foreach (SheetDetailItem x in SheetAgent.ItemListAll) x.IsHighLight = false;
            if (line != null)
            {
                line.IsHighLight = true;
                SheetAgent.selectSeqNum = line.SeqNum;
            }
        }

        private void ele_Click(object sender, EventArgs e)
        {
            ItemDetailEntity ele = sender as ItemDetailEntity;
            this.Select(this.LineOf(ele));
            foreach (ItemDetailEntity row in this.Rows) row.IsHighLight = row == ele;
            if (this.eleItemClick != null) this.eleItemClick(ele, e);
        }

        private void ele_InputChanged(object sender, EventArgs e)
        {
            ItemDetailEntity ele = sender as ItemDetailEntity;
            SheetDetailItem line = this.LineOf(ele);
            if (line == null) return;
            line.InputNum = ele.InputValue;
            line.ItemQuantity = BaseUtil.VarToFloat(ele.InputValue);
            ele.ItemQuantity = line.ItemQuantity;
            this.SumAmtOnly();
            if (this.InputNumChanged != null) this.InputNumChanged(ele, e);
        }

        private void SumAmtOnly()
        {
            List<SheetDetailItem> all = SheetAgent.ItemListAll;
            double qty = all.Sum(x => BaseUtil.VarToFloat(x.InputNum));
            double amt = all.Sum(x => BaseUtil.VarToFloat(x.InputNum) * (SheetAgent.sheetType == "SI" ? x.SalesPrice : x.RetailPrice));
            this.labSum.Text = string.Format("合计：{0}种  数量 {1}  金额 {2}", all.Count, qty.ToString("0.###"), amt.ToString("f2"));
        }

        /// <summary>
        /// 删除一行并重排序号，之后触发 DeleteItemAfter（sender 为被删的行控件）。
        /// </summary>
        public void DeleteItem(ItemDetailEntity ele, object sender, EventArgs e)
        {
            SheetDetailItem line = this.LineOf(ele);
            if (line == null) return;
            List<SheetDetailItem> all = SheetAgent.ItemListAll;
            int index = all.IndexOf(line);
            all.Remove(line);
            for (int i = 0; i < all.Count; i++) all[i].SeqNum = i + 1;
            this.Select(all.Count == 0 ? null : all[Math.Min(index, all.Count - 1)]);
            this.SumAmt();
            if (this.DeleteItemAfter != null) this.DeleteItemAfter(ele, EventArgs.Empty);
        }

        /// <summary>
        /// 上下移动选中行，越过本页时翻页；移动了返回 true。
        /// </summary>
        public bool ItemMoveUpAndDown(Keys key)
        {
            List<SheetDetailItem> all = SheetAgent.ItemListAll;
            if (all.Count == 0) return false;
            int index = all.FindIndex(x => x.IsHighLight);
            int next = index < 0 ? 0 : (key == Keys.Up ? index - 1 : index + 1);
            if (next < 0 || next >= all.Count) return false;
            this.Select(all[next]);
            int pageSize = Math.Max(1, this.ItemListPanel.Controls.Count);
            if (next < this.pageStart || next >= this.pageStart + pageSize) this.pageStart = next - next % pageSize;
            this.ShowPage();
            return true;
        }

        /// <summary>
        /// 上一页；toFirst 为真时到第一页
        /// </summary>
        public void PrePage(bool toFirst)
        {
            int pageSize = Math.Max(1, this.ItemListPanel.Controls.Count);
            this.pageStart = toFirst ? 0 : Math.Max(0, this.pageStart - pageSize);
            this.ShowPage();
        }

        /// <summary>
        /// 下一页；toLast 为真时到最后一页
        /// </summary>
        public void NextPage(bool toLast)
        {
            int count = SheetAgent.ItemListAll.Count;
            int pageSize = Math.Max(1, this.ItemListPanel.Controls.Count);
            int last = count == 0 ? 0 : (count - 1) - (count - 1) % pageSize;
            this.pageStart = toLast ? last : Math.Min(last, this.pageStart + pageSize);
            this.ShowPage();
        }
    }
}
