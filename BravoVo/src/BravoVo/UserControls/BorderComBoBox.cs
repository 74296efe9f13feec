using System.Drawing;
using System.Windows.Forms;

namespace BravoVo.UserControls
{
    /// <summary>
    /// 带边框的下拉框：在系统绘制之后再画一圈边框
    /// </summary>
    public class BorderComBoBox : ComboBox
    {
        private const int WM_PAINT = 0x000F;
        private readonly Color borderColor = Color.FromArgb(204, 204, 204);

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            if (m.Msg == WM_PAINT)
            {
                using (Graphics g = Graphics.FromHwnd(this.Handle))
                using (Pen pen = new Pen(this.borderColor))
                {
                    g.DrawRectangle(pen, 0, 0, this.Width - 1, this.Height - 1);
                }
            }
        }
    }
}
