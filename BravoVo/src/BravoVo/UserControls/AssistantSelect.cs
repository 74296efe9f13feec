using System;
using System.Drawing;
using System.Windows.Forms;

namespace BravoVo.UserControls
{
    /// <summary>
    /// 营业员列表的一行：序号 num、显示名 elename、营业员编号 Id；IsHighLight 为选中行。
    /// </summary>
    public class AssistantSelect : UserControl
    {
        public string Id;

        private readonly Label labNum = new Label();
        private readonly Label labName = new Label();
        private bool _isHighLight;
        private int _num;

        public AssistantSelect()
        {
            this.labNum.Dock = DockStyle.Left;
            this.labNum.Width = 40;
            this.labNum.TextAlign = ContentAlignment.MiddleCenter;
            this.labName.Dock = DockStyle.Fill;
            this.labName.TextAlign = ContentAlignment.MiddleLeft;
            this.labNum.Click += (s, e) => this.OnClick(e);
            this.labName.Click += (s, e) => this.OnClick(e);
            this.Controls.Add(this.labName);
            this.Controls.Add(this.labNum);
            this.BackColor = Color.White;
        }

        public int num { get { return this._num; } set { this._num = value; this.labNum.Text = value.ToString(); } }

        public string elename { get { return this.labName.Text; } set { this.labName.Text = value; } }

        public bool IsHighLight
        {
            get { return this._isHighLight; }
            set
            {
                this._isHighLight = value;
                this.BackColor = value ? Color.FromArgb(4, 146, 255) : Color.White;
                this.labNum.ForeColor = this.labName.ForeColor = value ? Color.White : Color.FromArgb(51, 51, 51);
            }
        }
    }
}
