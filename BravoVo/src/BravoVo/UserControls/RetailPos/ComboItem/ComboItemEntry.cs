using System;
using System.Drawing;
using System.Windows.Forms;

namespace BravoVo.UserControls.RetailPos.ComboItem
{
    /// <summary>
    /// 套餐选择块：商品编码、名称和当前分到的数量（CurrentQty/ActualQty）。
    /// 选中时用 selectColor/selectLabColor，否则用默认色。
    /// </summary>
    public class ComboItemEntry : UserControl
    {
        public Color defaultColor;
        public Color defaultLabColor;
        public Color selectColor;
        public Color selectLabColor;
        /// <summary>
        /// 所在行（同一套餐成分及其替换商品同一行）
        /// </summary>
        public int CurrentIndex;
        /// <summary>
        /// 点击次序，数量从次序最小的选中块上扣减
        /// </summary>
        public int OperationalIndex;
        /// <summary>
        /// 该成分的套餐数量
        /// </summary>
        public double ActualQty;

        private readonly Label labName = new Label();
        private readonly Label labQty = new Label();
        private double _currentQty;
        private bool _isSelected;

        public ComboItemEntry()
        {
            this.labQty.Dock = DockStyle.Bottom;
            this.labQty.Height = 22;
            this.labQty.TextAlign = ContentAlignment.MiddleRight;
            this.labQty.BackColor = Color.Transparent;
            this.labName.Dock = DockStyle.Fill;
            this.labName.TextAlign = ContentAlignment.MiddleCenter;
            this.labName.BackColor = Color.Transparent;
            this.labName.Click += (s, e) => this.OnClick(e);
            this.labQty.Click += (s, e) => this.OnClick(e);
            this.Controls.Add(this.labName);
            this.Controls.Add(this.labQty);
        }

        /// <summary>
        /// 商品编码
        /// </summary>
        public string I_Id { get; private set; }

        public double CurrentQty
        {
            get { return this._currentQty; }
            set { this._currentQty = value; this.labQty.Text = "x" + value.ToString(); }
        }

        public bool IsSelected
        {
            get { return this._isSelected; }
            set
            {
                this._isSelected = value;
                this.BackColor = value ? this.selectColor : this.defaultColor;
                this.labName.ForeColor = this.labQty.ForeColor = value ? this.selectLabColor : this.defaultLabColor;
                this.labQty.Visible = value;
            }
        }

        public void SetStr(string itemId, string itemName)
        {
            this.I_Id = itemId;
            this.labName.Text = itemName;
        }
    }
}
