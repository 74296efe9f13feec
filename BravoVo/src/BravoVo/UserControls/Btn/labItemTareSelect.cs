using System;
using System.Drawing;
using System.Windows.Forms;

namespace BravoVo.UserControls.Btn
{
    /// <summary>
    /// 皮重选择块：上行皮重名称，下行重量；点击任何位置都当作本控件的 Click。
    /// </summary>
    public class labItemTareSelect : UserControl
    {
        public Color defaultColor;
        public Color defaultLabColor;
        public double FlowId;
        public string ItemId;
        /// <summary>
        /// 在列表中的序号（从 1 开始）
        /// </summary>
        public int ControlIndex;

        private readonly Label labName = new Label();
        private readonly Label labWeight = new Label();

        public labItemTareSelect()
        {
            this.labWeight.Dock = DockStyle.Bottom;
            this.labWeight.Height = 24;
            this.labWeight.TextAlign = ContentAlignment.MiddleCenter;
            this.labWeight.BackColor = Color.Transparent;
            this.labName.Dock = DockStyle.Fill;
            this.labName.TextAlign = ContentAlignment.MiddleCenter;
            this.labName.BackColor = Color.Transparent;
            this.labName.Click += (s, e) => this.OnClick(e);
            this.labWeight.Click += (s, e) => this.OnClick(e);
            this.Controls.Add(this.labName);
            this.Controls.Add(this.labWeight);
        }

        /// <summary>
        /// 显示皮重名称与重量，并套用默认背景色与字色。
        /// </summary>
        public void SetStr(string name, string weight)
        {
            this.labName.Text = name;
            this.labWeight.Text = weight;
            this.BackColor = this.defaultColor;
            this.labName.ForeColor = this.defaultLabColor;
            this.labWeight.ForeColor = this.defaultLabColor;
        }
    }
}
