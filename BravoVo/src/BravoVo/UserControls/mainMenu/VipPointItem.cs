using System;
using System.Drawing;
using System.Windows.Forms;

namespace BravoVo.UserControls.mainMenu
{
    /// <summary>
    /// 积分兑换列表的一行：条码、商品名称，赠品行另有数量和勾选框。
    /// IsTitle 的行是表头，不能选择；CanBeChoosed 为假时勾选框不可用。
    /// 点击赠品行切换选中并触发 OnSelClick。
    /// </summary>
    public class VipPointItem : UserControl
    {
        public delegate void OnSelectClick(object sender, EventArgs e);

        public event OnSelectClick OnSelClick;

        private readonly CheckBox chkSelect = new CheckBox();
        private readonly Label labBarcode = new Label();
        private readonly Label labName = new Label();
        private readonly Label labQty = new Label();
        private bool _isGiftItem;
        private bool _isTitle;
        private bool _canBeChoosed = true;

        public VipPointItem()
        {
            this.Height = 35;
            this.chkSelect.Dock = DockStyle.Left;
            this.chkSelect.Width = 24;
            this.chkSelect.AutoCheck = false;
            this.labQty.Dock = DockStyle.Right;
            this.labQty.Width = 60;
            this.labQty.TextAlign = ContentAlignment.MiddleCenter;
            this.labBarcode.Dock = DockStyle.Left;
            this.labBarcode.Width = 110;
            this.labBarcode.TextAlign = ContentAlignment.MiddleLeft;
            this.labName.Dock = DockStyle.Fill;
            this.labName.TextAlign = ContentAlignment.MiddleLeft;
            this.Controls.Add(this.labName);
            this.Controls.Add(this.labBarcode);
            this.Controls.Add(this.chkSelect);
            this.Controls.Add(this.labQty);
            foreach (Control c in this.Controls)
            {
                c.Click += (s, e) => this.OnClick(e);
            }
            this.ApplyLayout();
        }

        public string Barcode { get { return this.labBarcode.Text; } set { this.labBarcode.Text = value; } }
        public string ItemName { get { return this.labName.Text; } set { this.labName.Text = value; } }
        public string Qty { get { return this.labQty.Text; } set { this.labQty.Text = value; } }
        public string ItemClsId { get; set; }
        public string ItemId { get; set; }

        public bool IsGiftItem { get { return this._isGiftItem; } set { this._isGiftItem = value; this.ApplyLayout(); } }
        public bool IsTitle { get { return this._isTitle; } set { this._isTitle = value; this.ApplyLayout(); } }
        public bool CanBeChoosed { get { return this._canBeChoosed; } set { this._canBeChoosed = value; this.chkSelect.Enabled = value; } }
        public bool IsSelect { get { return this.chkSelect.Checked; } set { this.chkSelect.Checked = value; } }

        private void ApplyLayout()
        {
            this.chkSelect.Visible = this._isGiftItem && !this._isTitle;
            this.labQty.Visible = this._isGiftItem;
            Font f = this.Font;
            this.labName.Font = this.labBarcode.Font = this.labQty.Font = new Font(f, this._isTitle ? FontStyle.Bold : FontStyle.Regular);
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (this._isTitle || !this._isGiftItem || !this._canBeChoosed) return;
            this.IsSelect = !this.IsSelect;
            if (this.OnSelClick != null) this.OnSelClick(this, e);
        }
    }
}
