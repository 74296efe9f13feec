using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace talmenex.Properties
{
    /// <summary>
    /// 数字键盘与按钮图片 (FrmInputOrderNo): the images are drawn here, a light key with its label.
    /// </summary>
    internal static class Resources
    {
        private static readonly Dictionary<string, Bitmap> _cache = new Dictionary<string, Bitmap>();

        internal static Bitmap _0 { get { return Key("0"); } }
        internal static Bitmap _1 { get { return Key("1"); } }
        internal static Bitmap _2 { get { return Key("2"); } }
        internal static Bitmap _3 { get { return Key("3"); } }
        internal static Bitmap _4 { get { return Key("4"); } }
        internal static Bitmap _5 { get { return Key("5"); } }
        internal static Bitmap _6 { get { return Key("6"); } }
        internal static Bitmap _7 { get { return Key("7"); } }
        internal static Bitmap _8 { get { return Key("8"); } }
        internal static Bitmap _9 { get { return Key("9"); } }
        internal static Bitmap clear { get { return Key("清空"); } }
        internal static Bitmap back { get { return Key("←"); } }
        internal static Bitmap _return { get { return Key("返回"); } }
        internal static Bitmap confirm { get { return Key("确定"); } }
        internal static Bitmap oval { get { return Key(""); } }
        internal static Bitmap billno_background { get { return Key(" "); } }

        private static Bitmap Key(string text)
        {
            Bitmap bmp;
            if (_cache.TryGetValue(text, out bmp))
            {
                return bmp;
            }
            bmp = new Bitmap(64, 48);
            using (Graphics g = Graphics.FromImage(bmp))
            using (Font font = new Font("宋体", text.Length > 1 ? 12F : 18F, FontStyle.Bold))
            using (StringFormat sf = new StringFormat())
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.Clear(Color.FromArgb(240, 240, 240));
                g.DrawRectangle(Pens.Silver, 0, 0, bmp.Width - 1, bmp.Height - 1);
                sf.Alignment = StringAlignment.Center;
                sf.LineAlignment = StringAlignment.Center;
                g.DrawString(text, font, Brushes.Black, new RectangleF(0, 0, bmp.Width, bmp.Height), sf);
            }
            _cache[text] = bmp;
            return bmp;
        }
    }
}
