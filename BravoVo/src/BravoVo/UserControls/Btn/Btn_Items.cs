using System;
using System.Drawing;
using System.Windows.Forms;

namespace BravoVo.UserControls.Btn
{
    /// <summary>
    /// 预设商品面板的按钮：三行文字（名称、价格、编码），showType 为空表示尚未占用；
    /// btnBackColor 为占用后的背景色。点击任一行都当作本控件的 Click。
    /// </summary>
    public class Btn_Items : UserControl
    {
        public Label labStr1 = new Label();
        public Label labStr2 = new Label();
        public Label labStr3 = new Label();

        /// <summary>
        /// 按钮内容类别（空为未占用）
        /// </summary>
        public string showType;

        public Btn_Items()
        {
            TableLayoutPanel tab = new TableLayoutPanel();
            tab.Dock = DockStyle.Fill;
            tab.RowCount = 3;
            tab.ColumnCount = 1;
            tab.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tab.RowStyles.Add(new RowStyle(SizeType.Percent, 25F));
            tab.RowStyles.Add(new RowStyle(SizeType.Percent, 25F));
            foreach (Label lab in new Label[] { this.labStr1, this.labStr2, this.labStr3 })
            {
                lab.Dock = DockStyle.Fill;
                lab.TextAlign = ContentAlignment.MiddleCenter;
                lab.BackColor = Color.Transparent;
                lab.Click += (s, e) => this.OnClick(e);
                tab.Controls.Add(lab);
            }
            tab.Click += (s, e) => this.OnClick(e);
            this.Controls.Add(tab);
            this.Dock = DockStyle.Fill;
        }

        public Color btnBackColor { get { return this.BackColor; } set { this.BackColor = value; } }
    }
}
