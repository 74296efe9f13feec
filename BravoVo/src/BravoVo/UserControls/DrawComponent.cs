/*
 * Draws optional random coloured lines across a label and a text box, switched on through each
 * control's ZBPaint property. The label draws its lines once into a cached bitmap and shows that
 * bitmap as its Image. The text box only stores line endpoints in DrawLineParam records and
 * redraws them itself after every native paint. Both controls turn a random number from 0 to 99
 * into a colour through the same banding.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BravoVo.UserControls
{
    /// <summary>
    /// Holds one line for TextBoxEx: (r1, h1) is the start point and (r2, h2) the end point in
    /// client pixels, and colnum, from 0 to 99, picks the colour.
    /// </summary>
    public class DrawLineParam
    {
        public int r1
        {
            get;
            set;
        }
        public int r2
        {
            get;
            set;
        }
        public int h1
        {
            get;
            set;
        }
        public int h2
        {
            get;
            set;
        }
        public int colnum
        {
            get;
            set;
        }
    }
    public partial class LableEx : Label
    {
        public LableEx()
        {
            InitializeComponent();
        }

        public LableEx(IContainer container)
        {
            // 必须，支持 Winform 设计器
            container.Add(this);

            InitializeComponent();
        }


        /// <summary>
        /// Built on first use and then kept, so turning ZBPaint off and on again shows the same
        /// lines, at the size the label had when they were first drawn.
        /// </summary>
        private Bitmap backImg = null;
        private bool _zbPaint = false;
        public bool ZBPaint
        {
            get
            {
                return _zbPaint;
            }
            set
            {
                this._zbPaint = value;
                if (this._zbPaint)
                {
                    if (backImg == null)
                    {
                        createBackImage();
                    }
                    this.Image = backImg;
                }
                else
                {
                    this.Image = null;
                }
            }
        }
        /// <summary>
        /// 创建干扰色背景图
        /// </summary>
        private void createBackImage()
        {
            // The bitmap takes the label's current size, so the lines only cover the label if it
            // is already sized; a zero width or height makes the Bitmap constructor throw.
            backImg = new Bitmap(this.Width, this.Height);
            Graphics g = Graphics.FromImage(backImg);
            g.Clear(Color.Transparent);
            Random r = new Random();
            int lineCount = r.Next(40, 60);
            // Next(40, 60) yields 40 to 59, and integer division turns that into 4 or 5 lines; for
            // example, 57 becomes 5.
            lineCount /= 10;
            for (int i = 0; i < lineCount; i++)
            {
                int x1 = r.Next(backImg.Width);
                int x2 = r.Next(backImg.Width);
                int y1 = r.Next(backImg.Height);
                int y2 = r.Next(backImg.Height);
                int colnum = r.Next(100);
                Pen pen = new Pen(getRandomColor(colnum));
                g.DrawLine(pen, x1, y1, x2, y2);
            }
        }

        private Color getRandomColor(int num)
        {
            Color ss = Color.Silver;
            // The bands are: up to 20 red, 21–40 blue, 41–50 black, 51–60 yellow-green, 61–80
            // silver and 81–100 orange. For example, 45 gives black, and any value above 100 keeps
            // silver.
            if (num <= 20)
            {
                ss = Color.Red;
            }
            else if (num <= 40)
            {
                ss = Color.Blue;
            }
            else if (num <= 50)
            {
                ss = Color.Black;
            }
            else if (num <= 60)
            {
                ss = Color.YellowGreen;
            }
            else if (num <= 80)
            {
                ss = Color.Silver;
            }
            else if (num <= 100)
            {
                ss = Color.Orange;
            }
            return ss;
        }
    }

    public partial class TextBoxEx : System.Windows.Forms.TextBox
    {

        public TextBoxEx()
        {
            InitializeComponent();
        }

        public TextBoxEx(IContainer container)
        {
            // 必须，支持 Winform 设计器
            container.Add(this);

            InitializeComponent();
        }

        private bool _zbPaint = false;
        public bool ZBPaint
        {
            get
            {
                return _zbPaint;
            }
            set
            {
                this._zbPaint = value;
                if (this._zbPaint)
                {
                    // Each enable replaces the old lines with a fresh set sized to the box's
                    // current width and height. Disabling keeps the list, but WmPaint checks
                    // _zbPaint and draws nothing.
                    if (drawParam != null && drawParam.Count > 0)
                    {
                        drawParam.Clear();
                    }
                    Random r = new Random();
                    // Next(4, 6) gives 4 or 5 lines.
                    twice = r.Next(4, 6);
                    for (int i = 0; i < this.twice; i++)
                    {
                        DrawLineParam param = new DrawLineParam();
                        param.r1 = r.Next(this.Width);
                        param.r2 = r.Next(this.Width);
                        param.h1 = r.Next(this.Height);
                        param.h2 = r.Next(this.Height);
                        param.colnum = r.Next(100);
                        this.drawParam.Add(param);
                    }
                }
            }
        }
        protected override void WndProc(ref Message m)
        {
            // The native paint runs first, so the lines drawn afterwards sit on top of the text
            // instead of being painted over.
            base.WndProc(ref m);

            // OnPaint is raised with a null argument after a paint and after messages 0x0007 and
            // 0x0008, so any Paint handler on this control must accept a null PaintEventArgs.
            if (m.Msg == WM_PAINT || m.Msg == 0x0007 || m.Msg == 0x0008)
                this.OnPaint(null);
            if (m.Msg == WM_PAINT)
                WmPaint(ref m);
        }
        const int WM_PAINT = 0x000F;
        private List<DrawLineParam> drawParam = new List<DrawLineParam>();
        private int twice = 4;
        private void WmPaint(ref Message m)
        {
            // Draws straight onto the window handle, so the lines last only until the next native
            // repaint, which WndProc answers by drawing them again.
            using (Graphics g = Graphics.FromHwnd(this.Handle))
            {
                if (_zbPaint && drawParam != null && drawParam.Count > 0)
                {
                    foreach (DrawLineParam param in drawParam)
                    {
                        Pen pen = new Pen(getRandomColor(param.colnum));
                        g.DrawLine(pen, param.r1, param.h1, param.r2, param.h2);
                    }
                }
            }
        }
        /// <summary>
        /// Uses the same banding as the label's version; the colnum values come from Next(100), so
        /// they run from 0 to 99.
        /// </summary>
        private Color getRandomColor(int num)
        {
            Color ss = Color.Silver;
            if (num <= 20)
            {
                ss = Color.Red;
            }
            else if (num <= 40)
            {
                ss = Color.Blue;
            }
            else if (num <= 50)
            {
                ss = Color.Black;
            }
            else if (num <= 60)
            {
                ss = Color.YellowGreen;
            }
            else if (num <= 80)
            {
                ss = Color.Silver;
            }
            else if (num <= 100)
            {
                ss = Color.Orange;
            }
            return ss;
        }

    }
}
