/*
 * A white sheet-type label control that shows a name and passes clicks on its label to the
 * KeyClick delegate. It also holds Id, SheetType, SheetName and SheetTable values for callers to
 * read. Turning Enable off greys the text.
 */
using Quanerel.Core;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BravoVo.UserControls.SheetInfo
{
    /// <summary>
    /// 单据类型组控件
    /// </summary>
    public class SheetTypeTitle : UserControl
    {
        public Action<object, EventArgs> KeyClick;

        private System.ComponentModel.IContainer components = null;
        public Label lblName;

        public SheetTypeTitle()
        {
            InitializeComponent();
            // This must come after InitializeComponent, because lblName is created there and would
            // still be null before it.
            lblName.MouseClick += KeyButton_MouseClick;
        }
        public virtual void KeyButton_MouseClick(object sender, EventArgs e)
        {
            if (KeyClick != null)
            {
                // The control itself is sent as the sender, not the label, so handlers can read
                // its Id and sheet fields.
                KeyClick(this, e);
            }
        }


        private void label1_MouseHover(object sender, EventArgs e)
        {
        }

        private void label1_MouseLeave(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// 界面显示的名称
        /// </summary>
        [Category("公共属性")]
        [Description("按钮名称")]
        public string ShowName
        {
            get
            {
                // The name is kept only in the label's text; it has no separate field.
                return lblName.Text;
            }
            set
            {
                lblName.Text = value;
            }
        }

        public int Id { get; set; }

        public string SheetType { get; set; }

        public string SheetName { get; set; }

        public string SheetTable { get; set; }

        private bool _enable;

        public bool Enable
        {
            get { return _enable; }
            set
            {
                _enable = value;
                // Only the false case changes the colour, so setting true leaves the current
                // colour as it is.
                if (!value)
                {
                    lblName.ForeColor = Color.FromArgb(150, 150, 150);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblName = new Label();
            this.SuspendLayout();
            // 
            // lblName
            // 
            this.lblName.BackColor = Color.White;
            this.lblName.Dock = DockStyle.Fill;
            this.lblName.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.lblName.ForeColor = Color.FromArgb(51, 51, 51);
            this.lblName.Location = new Point(0, 0);
            this.lblName.Name = "lblName";
            this.lblName.Size = new Size(140, 35);
            this.lblName.TabIndex = 1;
            this.lblName.Text = "业务单据";
            this.lblName.TextAlign = ContentAlignment.MiddleCenter;
            this.lblName.MouseLeave += new EventHandler(this.label1_MouseLeave);
            this.lblName.MouseHover += new EventHandler(this.label1_MouseHover);
            // 
            // SheetTypeTitle
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.Controls.Add(this.lblName);
            this.Margin = new Padding(0);
            this.Name = "SheetTypeTitle";
            this.Size = new Size(140, 35);
            this.ResumeLayout(false);
        }
    }
}
