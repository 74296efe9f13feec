// Stand-in for the vendor control library TalleNia_Controls (not in the tree, no package): the custom
// controls the screens place (KMLabel, KMPanel, KMButton, KMImageButton, UFullBoardNum ...), as plain WinForms controls.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace TalleNia_Controls.CustomControls
{
    public class KMLabel : Label
    {
    }

    public class KMRadioButton : RadioButton
    {
    }

    public class KMFlowLayoutPanel : FlowLayoutPanel
    {
    }

    /// <summary>可画边框、纯色或渐变填充的面板。</summary>
    public class KMPanel : Panel
    {
        public Color BorderColor { get; set; }
        public bool ShowBorder { get; set; }
        public Color FillColorStart { get; set; }
        public Color FillColorEnd { get; set; }
        public LinearGradientMode FillMode { get; set; }
        public FillStyle FillStyle { get; set; }
        public bool HighLight { get; set; }
        public string Title { get; set; }
        public object CustomValidate { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle r = new Rectangle(0, 0, Math.Max(1, this.Width), Math.Max(1, this.Height));
            if (this.FillStyle == FillStyle.Solid && this.FillColorStart != Color.Empty)
            {
                using (Brush b = new SolidBrush(this.FillColorStart)) e.Graphics.FillRectangle(b, r);
            }
            else if (this.FillStyle == FillStyle.LinearGradient && this.FillColorStart != Color.Empty)
            {
                using (Brush b = new LinearGradientBrush(r, this.FillColorStart, this.FillColorEnd, this.FillMode)) e.Graphics.FillRectangle(b, r);
            }
            if (this.ShowBorder)
            {
                using (Pen p = new Pen(this.BorderColor)) e.Graphics.DrawRectangle(p, 0, 0, this.Width - 1, this.Height - 1);
            }
        }
    }

    /// <summary>圆角按钮（CornerRadius），ImageSize 为图标大小。</summary>
    public class KMButton : Button
    {
        public int CornerRadius { get; set; }
        public Size ImageSize { get; set; }
    }

    /// <summary>带标题的日期选择框；Relation/RelationType 记录与之联动的另一个日期框。</summary>
    public class KMDatetimePicker : DateTimePicker
    {
        public string Title { get; set; }
        public object Relation { get; set; }
        public object RelationType { get; set; }
    }

    /// <summary>
    /// 全键盘（字母和数字）。ShowType "0" 为数字键盘，"1" 为全键盘。按键发给当前焦点控件，
    /// 清除、关闭、确认分别触发 eleClearClick、elecloseClick、eleenterClick，数字键触发 eleNumClick。
    /// </summary>
    public class UFullBoardNum : UserControl
    {
        public event EventHandler eleClearClick;
        public event EventHandler elecloseClick;
        public event EventHandler eleenterClick;
        public event EventHandler eleNumClick;

        private string _showType = "1";
        private readonly FlowLayoutPanel pan = new FlowLayoutPanel();

        public UFullBoardNum()
        {
            this.pan.Dock = DockStyle.Fill;
            this.Controls.Add(this.pan);
            this.Build();
        }

        public string ShowType { get { return this._showType; } set { this._showType = value; this.Build(); } }

        private void Build()
        {
            this.pan.Controls.Clear();
            string keys = this._showType == "0" ? "1234567890." : "1234567890QWERTYUIOPASDFGHJKLZXCVBNM.";
            foreach (char ch in keys)
            {
                string k = ch.ToString();
                this.AddKey(k, (s, e) =>
                {
                    SendKeys.Send(k);
                    if (this.eleNumClick != null) this.eleNumClick(s, e);
                });
            }
            this.AddKey("←", (s, e) => SendKeys.Send("{BACKSPACE}"));
            this.AddKey("清除", (s, e) => { if (this.eleClearClick != null) this.eleClearClick(s, e); });
            this.AddKey("关闭", (s, e) => { if (this.elecloseClick != null) this.elecloseClick(s, e); });
            this.AddKey("确认", (s, e) => { if (this.eleenterClick != null) this.eleenterClick(s, e); });
        }

        private void AddKey(string text, EventHandler click)
        {
            Button b = new Button { Text = text, Size = new Size(48, 40), Margin = new Padding(1), TabStop = false, FlatStyle = FlatStyle.Flat };
            b.Click += click;
            this.pan.Controls.Add(b);
        }
    }
}

namespace TalleNia_Controls.UserControls
{
    /// <summary>图片按钮：背景图、文字、快捷键；选中时用 SelectBgColor。</summary>
    public class KMImageButton : UserControl
    {
        private readonly Label lab = new Label();
        private readonly Label labKey = new Label();

        public KMImageButton()
        {
            this.labKey.Dock = DockStyle.Top;
            this.labKey.Height = 18;
            this.labKey.TextAlign = ContentAlignment.TopRight;
            this.labKey.BackColor = Color.Transparent;
            this.lab.Dock = DockStyle.Bottom;
            this.lab.Height = 24;
            this.lab.TextAlign = ContentAlignment.MiddleCenter;
            this.lab.BackColor = Color.Transparent;
            this.lab.Click += (s, e) => this.OnClick(e);
            this.labKey.Click += (s, e) => this.OnClick(e);
            this.Controls.Add(this.lab);
            this.Controls.Add(this.labKey);
            this.BackgroundImageLayout = ImageLayout.Center;
        }

        public string labStr { get { return this.lab.Text; } set { this.lab.Text = value; } }
        public string hotKey { get { return this.labKey.Text; } set { this.labKey.Text = value; } }
        public Image backImg { get { return this.BackgroundImage; } set { this.BackgroundImage = value; } }
        public Font StrFont { get { return this.lab.Font; } set { this.lab.Font = value; } }
        public Color StrForeColor { get { return this.lab.ForeColor; } set { this.lab.ForeColor = value; } }
        public Color DefaultBgColor { get; set; }
        public Color SelectBgColor { get; set; }

        protected override void OnMouseEnter(EventArgs e)
        {
            if (this.SelectBgColor != Color.Empty) this.BackColor = this.SelectBgColor;
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            if (this.DefaultBgColor != Color.Empty) this.BackColor = this.DefaultBgColor;
            base.OnMouseLeave(e);
        }
    }
}

namespace KMShop_Controls.CustomControls
{
    /// <summary>
    /// 同一键盘控件在另一控件库命名空间下的名称（RetailStatistic 使用）。
    /// </summary>
    public class UFullBoardNum : TalleNia_Controls.CustomControls.UFullBoardNum
    {
    }
}
