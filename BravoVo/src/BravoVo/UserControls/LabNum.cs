using System;
using System.Drawing;
using System.Windows.Forms;

namespace BravoVo.UserControls
{
    /// <summary>
    /// 数字键盘的一个键：显示 labStrText，keyId 为按下时发送的按键。
    /// </summary>
    public class LabNum : UserControl
    {
        private readonly Label lab = new Label();

        public LabNum()
        {
            this.lab.Dock = DockStyle.Fill;
            this.lab.TextAlign = ContentAlignment.MiddleCenter;
            this.lab.Click += (s, e) => this.OnClick(e);
            this.Controls.Add(this.lab);
        }

        public string keyId { get; set; }
        public string labStrText { get { return this.lab.Text; } set { this.lab.Text = value; } }
        public Color LabForeColor { get { return this.lab.ForeColor; } set { this.lab.ForeColor = value; } }
        public Color LabBackColor { get { return this.lab.BackColor; } set { this.lab.BackColor = value; } }
        public BorderStyle BtnBorderStyle { get { return this.lab.BorderStyle; } set { this.lab.BorderStyle = value; } }
        public override Font Font { get { return base.Font; } set { base.Font = value; this.lab.Font = value; } }
    }

    /// <summary>新样式的数字键（与 LabNum 相同的成员）。</summary>
    public class NewLabNum : LabNum
    {
    }
}
