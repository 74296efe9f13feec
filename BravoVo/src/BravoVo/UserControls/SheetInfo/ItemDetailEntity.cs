using System;
using System.Drawing;
using System.Windows.Forms;

namespace BravoVo.UserControls.SheetInfo
{
    /// <summary>
    /// 单据商品列表的一行：序号、名称（条码）、规格、单价、录入数量，可带删除和批次按钮。
    /// 改动录入数量时触发 InputChanged；点击行触发 Click；点删除触发 DeleteClick。
    /// </summary>
    public class ItemDetailEntity : UserControl
    {
        public event EventHandler InputChanged;
        public event EventHandler DeleteClick;

        protected readonly Label labSeq = new Label();
        protected readonly Label labName = new Label();
        protected readonly Label labSize = new Label();
        protected readonly Label labPrice = new Label();
        public readonly System.Windows.Forms.TextBox txtInput = new System.Windows.Forms.TextBox();
        protected readonly Label labDelete = new Label();
        protected readonly Button btnBatch = new Button();
        private bool _isHighLight;
        private int _seqNum;
        private double _retailPrice;
        private string _itemBarcode;
        private string _itemName;
        private bool _settingInput;

        public ItemDetailEntity()
        {
            this.Height = 40;
            this.Margin = new Padding(0);
            this.BackColor = Color.White;
            this.labSeq.Dock = DockStyle.Left;
            this.labSeq.Width = 40;
            this.labSeq.TextAlign = ContentAlignment.MiddleCenter;
            this.labDelete.Dock = DockStyle.Right;
            this.labDelete.Width = 40;
            this.labDelete.Text = "删除";
            this.labDelete.ForeColor = Color.FromArgb(4, 146, 255);
            this.labDelete.TextAlign = ContentAlignment.MiddleCenter;
            this.labDelete.Click += (s, e) => { if (this.DeleteClick != null) this.DeleteClick(this, e); };
            this.btnBatch.Dock = DockStyle.Right;
            this.btnBatch.Width = 80;
            this.btnBatch.Visible = false;
            this.txtInput.Dock = DockStyle.Right;
            this.txtInput.Width = 90;
            this.txtInput.TextAlign = HorizontalAlignment.Right;
            this.txtInput.TextChanged += (s, e) => { if (!this._settingInput && this.InputChanged != null) this.InputChanged(this, e); };
            this.txtInput.Enter += (s, e) => this.OnClick(e);
            this.labPrice.Dock = DockStyle.Right;
            this.labPrice.Width = 80;
            this.labPrice.TextAlign = ContentAlignment.MiddleRight;
            this.labSize.Dock = DockStyle.Right;
            this.labSize.Width = 80;
            this.labSize.TextAlign = ContentAlignment.MiddleCenter;
            this.labName.Dock = DockStyle.Fill;
            this.labName.TextAlign = ContentAlignment.MiddleLeft;
            this.Controls.Add(this.labName);
            this.Controls.Add(this.labSize);
            this.Controls.Add(this.labPrice);
            this.Controls.Add(this.txtInput);
            this.Controls.Add(this.btnBatch);
            this.Controls.Add(this.labDelete);
            this.Controls.Add(this.labSeq);
            foreach (Control c in new Control[] { this.labSeq, this.labName, this.labSize, this.labPrice })
            {
                c.Click += (s, e) => this.OnClick(e);
            }
        }

        public int SeqNum { get { return this._seqNum; } set { this._seqNum = value; this.labSeq.Text = value.ToString(); } }
        public string ItemId { get; set; }
        public string ItemBarcode { get { return this._itemBarcode; } set { this._itemBarcode = value; this.ShowName(); } }
        public string ItemName { get { return this._itemName; } set { this._itemName = value; this.ShowName(); } }
        public string ItemSize { get { return this.labSize.Text; } set { this.labSize.Text = value; } }
        public double ItemQuantity { get; set; }
        public string ValuationFlag { get; set; }
        public bool IsFresh { get; set; }

        /// <summary>
        /// 单价
        /// </summary>
        public double RetailPrice
        {
            get { return this._retailPrice; }
            set { this._retailPrice = value; this.labPrice.Text = value.ToString("f2"); }
        }

        /// <summary>
        /// 录入数量（设置时不触发 InputChanged）
        /// </summary>
        public string InputValue
        {
            get { return this.txtInput.Text; }
            set { this._settingInput = true; this.txtInput.Text = value; this._settingInput = false; }
        }

        public bool InputReadOnly { get { return this.txtInput.ReadOnly; } set { this.txtInput.ReadOnly = value; } }
        public bool CanDelete { get { return this.labDelete.Visible; } set { this.labDelete.Visible = value; } }
        public bool BatchVisible { get { return this.btnBatch.Visible; } set { this.btnBatch.Visible = value; } }
        public bool BatchEnabled { get { return this.btnBatch.Enabled; } set { this.btnBatch.Enabled = value; } }
        public string BatchText { get { return this.btnBatch.Text; } set { this.btnBatch.Text = value; } }

        public bool IsHighLight
        {
            get { return this._isHighLight; }
            set
            {
                this._isHighLight = value;
                this.BackColor = value ? Color.FromArgb(219, 238, 255) : Color.White;
            }
        }

        private void ShowName()
        {
            this.labName.Text = this._itemName + (string.IsNullOrEmpty(this._itemBarcode) ? "" : "\r\n" + this._itemBarcode);
        }
    }
}
