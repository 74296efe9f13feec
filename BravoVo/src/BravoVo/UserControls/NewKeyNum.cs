/*
 * On-screen numeric keypad. The designer lays out digits 1–9 in three rows, then point, zero and a
 * clear key in the bottom row of tlpMain. Clicking a digit or point key posts that key's keyId
 * through Win32Tool, while the clear key sends a Backspace key event. Each appearance property
 * reads its value from lbl7 and writes a new value to every NewLabNum in tlpMain, clear key
 * included. tlpMain's Paint handler draws light grey separator lines between the cells.
 */
using TalleNia_Controls.Win32;
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace BravoVo.UserControls
{
    /// <summary>
    /// 键盘数字
    /// </summary>
    public partial class NewKeyNum : UserControl
    {
        public NewKeyNum()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 键盘事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void KeyClick(object sender, EventArgs e) 
        {
            // Posts the sender's keyId ("0"–"9" or "."), so changing a key's keyId in the designer
            // changes what that key types.
            Win32Tool.PostKeybdMessage((sender as NewLabNum).keyId);
        }

        /// <summary>
        /// 退格
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void BackspaceClick(object sender, EventArgs e)
        {
            // lblClear has a null keyId, so it is wired to this handler and sends Backspace
            // instead of posting a keyId.
            Win32Tool.KeybdEvent(Keys.Back);
        }
        [System.ComponentModel.Category("自定义")]
        [System.ComponentModel.Description("键盘显示类型 [0] 字母 [1] 数字 默认所有")]
        public Color BtnBackColor
        {
            get
            {
                // Reads lbl7 as the value for all keys, since the setter gives every key the same
                // value.
                return lbl7.BackColor;
            }
            set
            {
                // Loops over every control in tlpMain, lblClear included, so the clear key's look
                // follows the digit keys.
                foreach (var btn in this.tlpMain.Controls.Cast<NewLabNum>().ToList())
                {
                    btn.BackColor = value;
                }
            }
        }

        [System.ComponentModel.Category("自定义")]
        [System.ComponentModel.Description("键盘显示类型 [0] 字母 [1] 数字 默认所有")]
        public BorderStyle BtnBackStyle
        {
            get
            {
                return lbl7.BorderStyle;
            }
            set
            {
                foreach (var btn in this.tlpMain.Controls.Cast<NewLabNum>().ToList())
                {
                    btn.BorderStyle = value;
                }
            }
        }

        
        [System.ComponentModel.Category("自定义")]
        [System.ComponentModel.Description("键盘显示类型 [0] 字母 [1] 数字 默认所有")]
        public BorderStyle PanBackStyle
        {
            get
            {
                // PanBackStyle maps to each key's BtnBorderStyle, while BtnBackStyle maps to the
                // control's own BorderStyle.
                return lbl7.BtnBorderStyle;
            }
            set
            {
                foreach (var btn in this.tlpMain.Controls.Cast<NewLabNum>().ToList())
                {
                    btn.BtnBorderStyle = value;
                }
            }
        }


        public Color BtnForeColor
        {
            get
            {
                return lbl7.LabForeColor;
            }
            set
            {
                foreach (var btn in this.tlpMain.Controls.Cast<NewLabNum>().ToList())
                {
                    btn.LabForeColor = value;
                }
            }
        }

        /// <summary>
        /// 绘制表格线
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tlpMain_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Pen p1 = new Pen(System.Drawing.ColorTranslator.FromHtml("#E1E1E1"));
            Point p1_1 = new Point(this.lbl1.Location.X, this.lbl1.Location.Y + this.lbl1.Height);
            Point p1_2 = new Point(this.lbl3.Location.X + this.lbl3.Width, this.lbl3.Location.Y + this.lbl3.Height);
            // Draws a line along the bottom of the first row. With the designer layout, lbl1 at
            // (1,1) with height 74 puts it at y=75, and it runs to lbl3's right edge at
            // 277+137=414.
            g.DrawLine(p1, p1_1, p1_2);

            Point p2_1 = new Point(this.lbl4.Location.X, this.lbl4.Location.Y + this.lbl4.Height);
            Point p2_2 = new Point(this.lbl6.Location.X + this.lbl6.Width, this.lbl6.Location.Y + this.lbl6.Height);
            g.DrawLine(p1, p2_1, p2_2);

            Point p3_1 = new Point(this.lbl7.Location.X, this.lbl7.Location.Y + this.lbl7.Height);
            Point p3_2 = new Point(this.lbl9.Location.X + this.lbl9.Width, this.lbl9.Location.Y + this.lbl9.Height);
            g.DrawLine(p1, p3_1, p3_2);

            Point p4_1 = new Point(this.lbl1.Location.X + this.lbl1.Width, this.lbl1.Location.Y);
            Point p4_2 = new Point(this.lblPoint.Location.X + this.lblPoint.Width, this.lblPoint.Location.Y + this.lblPoint.Height);
            // Vertical lines run along the right edges of the first two columns, from the top row
            // to the bottom row. With designer values the first one is at x=1+136=137, from y=1 to
            // 229+76=305.
            g.DrawLine(p1, p4_1, p4_2);

            Point p5_1 = new Point(this.lbl2.Location.X + this.lbl2.Width, this.lbl2.Location.Y);
            Point p5_2 = new Point(this.lbl0.Location.X + this.lbl0.Width, this.lbl0.Location.Y + this.lbl0.Height);
            g.DrawLine(p1, p5_1, p5_2);

        }
    }
}
