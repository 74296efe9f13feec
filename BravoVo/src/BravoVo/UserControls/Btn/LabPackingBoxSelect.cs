using System;
using System.Drawing;
using System.Windows.Forms;

namespace BravoVo.UserControls.Btn
{
    /// <summary>
    /// 包装盒选择块：左上角序号（按数字键选中），中间盒名，下方规格与重量；点击任何位置都当作本控件的 Click。
    /// </summary>
    public class LabPackingBoxSelect : UserControl
    {
        private readonly Label labIndex = new Label();
        private readonly Label labName = new Label();
        private readonly Label labSize = new Label();
        private readonly Label labWeight = new Label();

        public LabPackingBoxSelect()
        {
            this.BackColor = Color.FromArgb(208, 214, 226);
            this.Font = new Font("微软雅黑", 10.5F);
            this.labIndex.Dock = DockStyle.Top;
            this.labIndex.Height = 20;
            this.labIndex.ForeColor = Color.FromArgb(4, 146, 255);
            this.labName.Dock = DockStyle.Fill;
            this.labName.TextAlign = ContentAlignment.MiddleCenter;
            this.labName.Font = new Font("微软雅黑", 12F, FontStyle.Bold);
            this.labSize.Dock = DockStyle.Bottom;
            this.labSize.Height = 22;
            this.labSize.TextAlign = ContentAlignment.MiddleCenter;
            this.labWeight.Dock = DockStyle.Bottom;
            this.labWeight.Height = 22;
            this.labWeight.TextAlign = ContentAlignment.MiddleCenter;
            foreach (Label lab in new[] { this.labIndex, this.labName, this.labSize, this.labWeight })
            {
                lab.BackColor = Color.Transparent;
                lab.Click += (s, e) => this.OnClick(e);
            }
            this.Controls.Add(this.labName);
            this.Controls.Add(this.labSize);
            this.Controls.Add(this.labWeight);
            this.Controls.Add(this.labIndex);
        }

        /// <summary>
        /// 显示盒名、规格、重量与页内序号。
        /// </summary>
        public void SetStr(string name, string size, string weight, int index)
        {
            this.labName.Text = name;
            this.labSize.Text = size;
            this.labWeight.Text = weight;
            this.labIndex.Text = index.ToString();
        }
    }
}
