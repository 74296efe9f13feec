/*
 * Builds a borderless dialog shell with a blue-grey header row holding a title and a close panel,
 * a white body framed by 1-pixel side strips, and a blue confirm label along the bottom. Derived
 * dialogs reach the body and label controls through their public, protected and internal fields.
 * The Resize handler clips the window to a notched outline sized to the form. The Paint handler
 * draws two grey rules at panel8's edges. Clicking the close panel calls the virtual CloseForm.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using BravoVo.App_Code;

namespace BravoVo
{
    /// <summary>
    /// Borderless input dialog whose window is clipped to a rounded outline on every resize.
    /// Closing is left to derived dialogs.
    /// </summary>
    public class BaseInputForm :Form
    {
        private IContainer components;
        private Panel panel2;
        protected Label lblOk;
        protected Panel panel4;
        public Panel panel3;
        internal TableLayoutPanel tableLayoutPanel2;
        internal TableLayoutPanel tableLayoutPanel1;
        internal Panel panel8;
        public Panel panel7;
        public Panel panel1;
        protected Panel panelClose;
        private Panel panel5;
        protected Label lblTitle;
        private TableLayoutPanel tableLayoutPanel3;
        private Panel panel6;
        private Panel panel9;

        /// <summary>
        /// WinForms reads this when the window handle is created, so the IsXpOr2003 setting only
        /// takes effect at that point.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // 0x02000000 is WS_EX_COMPOSITED, which double-buffers the window together with
                // its children and cuts flicker across the nested panels.
                cp.ExStyle |= 0x02000000;

                // Only the exact string "true" turns the layered style on; any other value leaves
                // it off.
                if (_SysSetting.IsXpOr2003 == "true")
                {
                    // 0x00080000 is WS_EX_LAYERED.
                    cp.ExStyle |= 0x00080000;
                }

                return cp;
            }
        }

        public BaseInputForm()
        {

            InitializeComponent();

        }
        /// <summary>
        /// The clip region is built from Width and Height, so it has to be rebuilt on every size
        /// change, or the old outline would cut off or leave exposed parts of the new size.
        /// </summary>
        private void BaseInputForm_Resize(object sender, EventArgs e)
        {
            List<Point> lp = new List<Point>();
            var width = Width;
            var height = Height;

            // Points run clockwise from the top-left and cut a 5-pixel stepped notch at each
            // corner. For 399×607 the top edge runs from (5,0) to (394,0).
            lp.Add(new Point(0, 5));
            lp.Add(new Point(1, 5));
            lp.Add(new Point(1, 3));
            lp.Add(new Point(2, 3));
            lp.Add(new Point(2, 2));
            lp.Add(new Point(3, 2));
            lp.Add(new Point(3, 1));
            lp.Add(new Point(5, 1));
            lp.Add(new Point(5, 0));

            // The top-right corner mirrors the top-left steps with x measured back from width, so
            // the outline follows the form's current width.
            lp.Add(new Point(width - 5, 0));
            lp.Add(new Point(width - 5, 1));
            lp.Add(new Point(width - 3, 1));
            lp.Add(new Point(width - 3, 2));
            lp.Add(new Point(width - 2, 2));
            lp.Add(new Point(width - 2, 3));
            lp.Add(new Point(width - 1, 3));
            lp.Add(new Point(width - 1, 5));
            lp.Add(new Point(width, 5));

            // The right edge and the bottom-right corner reuse the same 5, 3, 2, 1 step offsets,
            // measured from height as well.
            lp.Add(new Point(width, height - 5));
            lp.Add(new Point(width - 1, height - 5));
            lp.Add(new Point(width - 1, height - 3));
            lp.Add(new Point(width - 2, height - 3));
            lp.Add(new Point(width - 2, height - 2));
            lp.Add(new Point(width - 3, height - 2));
            lp.Add(new Point(width - 3, height - 1));
            lp.Add(new Point(width - 5, height - 1));
            lp.Add(new Point(width - 5, height));

            lp.Add(new Point(5, height));
            lp.Add(new Point(5, height - 1));
            lp.Add(new Point(3, height - 1));
            lp.Add(new Point(3, height - 2));
            lp.Add(new Point(2, height - 2));
            lp.Add(new Point(2, height - 3));
            lp.Add(new Point(1, height - 3));
            lp.Add(new Point(1, height - 5));
            lp.Add(new Point(0, height - 5));

            // AddPolygon closes the figure, joining the last point (0, height-5) back to the first
            // point (0, 5) to form the left edge.
            Point[] p = lp.ToArray();

            GraphicsPath graphicsPath = new GraphicsPath();
            graphicsPath.AddPolygon(p);
            Region = new Region(graphicsPath);
        }

        /// <summary>
        /// The two lines run along panel8's top and bottom edges, using its Location and Size. With
        /// panel8 at (1,0) and 397×110, they go from (1,0) to (398,0) and from (1,110) to
        /// (398,110).
        /// </summary>
        private void BaseInputForm_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = this.CreateGraphics();
            Pen p = new Pen(ColorTranslator.FromHtml("#E1E1E1"));
            Point startPoint = new Point(panel8.Location.X, panel8.Location.Y);
            Point endPoint = new Point(panel8.Location.X + panel8.Width, panel8.Location.Y);
            g.DrawLine(p, startPoint, endPoint);

            Point startPoint2 = new Point(panel8.Location.X, panel8.Location.Y + panel8.Height);
            Point endPoint2 = new Point(panel8.Location.X + panel8.Width, panel8.Location.Y + panel8.Height);
            g.DrawLine(p, startPoint2, endPoint2);
            // The pen and graphics object are created in this handler, so they are disposed here
            // on each paint.
            p.Dispose();
            g.Dispose();
        }

        /// <summary>
        /// The base does nothing, so the close button has no effect unless a derived dialog
        /// overrides this.
        /// </summary>
        protected virtual void CloseForm()
        {

        }

        private void panelClose_Click(object sender, EventArgs e)
        {
            // Every click on the close panel goes through the virtual method, so derived dialogs
            // decide what closing means.
            this.CloseForm();
        }

        protected override void Dispose(bool disposing)
        {
            // components is checked for null before it is disposed, and the base dispose runs in
            // either case.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The outer table has rows of 50, 110, percent and 68. For 607 pixels of height the
        /// percent row gets 379 (50+110+379+68). tableLayoutPanel3 spans rows 1 and 2, giving
        /// 110+379=489. Its columns are 1, 397 and 1 pixels wide, and panel6 and panel9 span both
        /// its rows as side strips.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel2 = new Panel();
            this.lblOk = new Label();
            this.panel3 = new Panel();
            this.panel1 = new Panel();
            this.panel4 = new Panel();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.tableLayoutPanel3 = new TableLayoutPanel();
            this.panel8 = new Panel();
            this.panel7 = new Panel();
            this.panel6 = new Panel();
            this.panel9 = new Panel();
            this.tableLayoutPanel2 = new TableLayoutPanel();
            this.panelClose = new Panel();
            this.panel5 = new Panel();
            this.lblTitle = new Label();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel4.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.panel8.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.panel5.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.lblOk);
            this.panel2.Dock = DockStyle.Fill;
            this.panel2.Location = new Point(0, 539);
            this.panel2.Margin = new Padding(0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(399, 68);
            this.panel2.TabIndex = 3;
            // 
            // lblOk
            // 
            this.lblOk.BackColor = Color.FromArgb(82, 166, 252);
            this.lblOk.Dock = DockStyle.Fill;
            this.lblOk.Font = new Font("微软雅黑", 18F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblOk.ForeColor = Color.White;
            this.lblOk.Location = new Point(0, 0);
            this.lblOk.Margin = new Padding(0);
            this.lblOk.Name = "lblOk";
            this.lblOk.Size = new Size(399, 68);
            this.lblOk.TabIndex = 3;
            this.lblOk.Text = "确认";
            this.lblOk.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // panel3
            // 
            this.panel3.BackColor = Color.White;
            this.panel3.Controls.Add(this.panel1);
            this.panel3.Dock = DockStyle.Fill;
            this.panel3.Location = new Point(1, 110);
            this.panel3.Margin = new Padding(0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new Size(397, 379);
            this.panel3.TabIndex = 2;
            // 
            // panel1
            // 
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(0, 0);
            this.panel1.Margin = new Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(397, 379);
            this.panel1.TabIndex = 0;
            // 
            // panel4
            // 
            this.panel4.BackColor = Color.Transparent;
            this.panel4.Controls.Add(this.tableLayoutPanel1);
            this.panel4.Dock = DockStyle.Fill;
            this.panel4.Location = new Point(0, 0);
            this.panel4.Margin = new Padding(0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new Size(399, 607);
            this.panel4.TabIndex = 3;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel3, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.panel2, 0, 3);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new Point(0, 0);
            this.tableLayoutPanel1.Margin = new Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 4;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 110F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 68F));
            this.tableLayoutPanel1.Size = new Size(399, 607);
            this.tableLayoutPanel1.TabIndex = 4;
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.ColumnCount = 3;
            this.tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 1F));
            this.tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 1F));
            this.tableLayoutPanel3.Controls.Add(this.panel8, 1, 0);
            this.tableLayoutPanel3.Controls.Add(this.panel3, 1, 1);
            this.tableLayoutPanel3.Controls.Add(this.panel6, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.panel9, 2, 0);
            this.tableLayoutPanel3.Dock = DockStyle.Fill;
            this.tableLayoutPanel3.Location = new Point(0, 50);
            this.tableLayoutPanel3.Margin = new Padding(0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 2;
            this.tableLayoutPanel1.SetRowSpan(this.tableLayoutPanel3, 2);
            this.tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Absolute, 110F));
            this.tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel3.Size = new Size(399, 489);
            this.tableLayoutPanel3.TabIndex = 0;
            // 
            // panel8
            // 
            this.panel8.BackColor = Color.Transparent;
            this.panel8.Controls.Add(this.panel7);
            this.panel8.Dock = DockStyle.Fill;
            this.panel8.Location = new Point(1, 0);
            this.panel8.Margin = new Padding(0);
            this.panel8.Name = "panel8";
            this.panel8.Size = new Size(397, 110);
            this.panel8.TabIndex = 3;
            // 
            // panel7
            // 
            this.panel7.BackColor = Color.White;
            this.panel7.Dock = DockStyle.Fill;
            this.panel7.Location = new Point(0, 0);
            this.panel7.Margin = new Padding(0);
            this.panel7.Name = "panel7";
            this.panel7.Size = new Size(397, 110);
            this.panel7.TabIndex = 0;
            // 
            // panel6
            // 
            this.panel6.BackColor = Color.FromArgb(180, 185, 205);
            this.panel6.Dock = DockStyle.Fill;
            this.panel6.Location = new Point(0, 0);
            this.panel6.Margin = new Padding(0);
            this.panel6.Name = "panel6";
            this.tableLayoutPanel3.SetRowSpan(this.panel6, 2);
            this.panel6.Size = new Size(1, 489);
            this.panel6.TabIndex = 4;
            // 
            // panel9
            // 
            this.panel9.BackColor = Color.FromArgb(180, 185, 205);
            this.panel9.Dock = DockStyle.Fill;
            this.panel9.Location = new Point(398, 0);
            this.panel9.Margin = new Padding(0);
            this.panel9.Name = "panel9";
            this.tableLayoutPanel3.SetRowSpan(this.panel9, 2);
            this.panel9.Size = new Size(1, 489);
            this.panel9.TabIndex = 5;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.BackColor = Color.FromArgb(97, 116, 140);
            this.tableLayoutPanel2.ColumnCount = 2;
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 60F));
            this.tableLayoutPanel2.Controls.Add(this.panelClose, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.panel5, 0, 0);
            this.tableLayoutPanel2.Dock = DockStyle.Fill;
            this.tableLayoutPanel2.Location = new Point(0, 0);
            this.tableLayoutPanel2.Margin = new Padding(0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tableLayoutPanel2.Size = new Size(399, 50);
            this.tableLayoutPanel2.TabIndex = 0;
            // 
            // panelClose
            // 
            this.panelClose.BackColor = Color.Transparent;
            this.panelClose.BackgroundImage = global::BravoVo.Properties.Resources.BaseInPutClose;
            this.panelClose.BackgroundImageLayout = ImageLayout.Center;
            this.panelClose.Dock = DockStyle.Fill;
            this.panelClose.Location = new Point(339, 0);
            this.panelClose.Margin = new Padding(0);
            this.panelClose.Name = "panelClose";
            this.panelClose.Size = new Size(60, 50);
            this.panelClose.TabIndex = 2;
            this.panelClose.Click += new EventHandler(this.panelClose_Click);
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.lblTitle);
            this.panel5.Dock = DockStyle.Fill;
            this.panel5.Location = new Point(60, 0);
            this.panel5.Margin = new Padding(60, 0, 0, 0);
            this.panel5.Name = "panel5";
            this.panel5.Size = new Size(279, 50);
            this.panel5.TabIndex = 4;
            // 
            // lblTitle
            // 
            this.lblTitle.BackColor = Color.Transparent;
            this.lblTitle.Dock = DockStyle.Fill;
            this.lblTitle.Font = new Font("微软雅黑", 18F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.Location = new Point(0, 0);
            this.lblTitle.Margin = new Padding(60, 0, 0, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new Size(279, 50);
            this.lblTitle.TabIndex = 3;
            this.lblTitle.Text = "数量";
            this.lblTitle.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // BaseInputForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.ClientSize = new Size(399, 607);
            this.Controls.Add(this.panel4);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "BaseInputForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "BaseInputForm";
            this.Paint += new PaintEventHandler(this.BaseInputForm_Paint);
            this.Resize += new EventHandler(this.BaseInputForm_Resize);
            this.panel2.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel3.ResumeLayout(false);
            this.panel8.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.ResumeLayout(false);
        }

    }
}
