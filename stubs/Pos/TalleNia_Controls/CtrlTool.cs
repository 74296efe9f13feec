// Stand-in for the vendor control library TalleNia_Controls (not in the tree, no package): its CtrlTool,
// the thread-safe control setters the screens call.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TalleNia_Controls
{
    /// <summary>
    /// 控件属性的线程安全设置：在非界面线程上调用时转到控件所在线程执行。
    /// </summary>
    public static class CtrlTool
    {
        private static void Run(Control c, Action a)
        {
            if (c == null) return;
            if (c.InvokeRequired) c.Invoke(a);
            else a();
        }

        public static void SetLableText(this Label lab, string text) { Run(lab, () => lab.Text = text); }
        public static void SetText(this Control c, string text) { Run(c, () => c.Text = text); }
        public static void SetControlVisible(this Control c, bool visible) { Run(c, () => c.Visible = visible); }
        public static void SetControlBackgroundImage(this Control c, Image img) { Run(c, () => c.BackgroundImage = img); }
        public static void SetBackgroundImageLayout(this Control c, ImageLayout layout) { Run(c, () => c.BackgroundImageLayout = layout); }
        public static void SetForeColor(this Control c, Color color) { Run(c, () => c.ForeColor = color); }
        public static void SetBackColor(this Control c, Color color) { Run(c, () => c.BackColor = color); }
        public static void SetFont(this Control c, Font font) { Run(c, () => c.Font = font); }
        public static void SetMargin(this Control c, Padding margin) { Run(c, () => c.Margin = margin); }
        public static void SetTextAlign(this Label lab, ContentAlignment align) { Run(lab, () => lab.TextAlign = align); }
        public static void CtrlFocus(this Control c) { Run(c, () => c.Focus()); }
        public static void AddChildCtrl(this Control parent, Control child) { Run(parent, () => parent.Controls.Add(child)); }

        /// <summary>把控件放入表格的一格，替换该格原有的控件（界面重新载入时）。</summary>
        public static void AddTableLayoutChildCtrl(this TableLayoutPanel table, Control child, int column, int row)
        {
            Run(table, () =>
            {
                Control old = table.GetControlFromPosition(column, row);
                if (old != null) table.Controls.Remove(old);
                table.Controls.Add(child, column, row);
            });
        }

        public static void SetTableLayoutRowStyle(this TableLayoutPanel table, int index, RowStyle style)
        {
            Run(table, () =>
            {
                while (table.RowStyles.Count <= index) table.RowStyles.Add(new RowStyle());
                table.RowStyles[index] = style;
            });
        }

        public static void SetTableLayoutCoumnStyle(this TableLayoutPanel table, int index, ColumnStyle style)
        {
            Run(table, () =>
            {
                while (table.ColumnStyles.Count <= index) table.ColumnStyles.Add(new ColumnStyle());
                table.ColumnStyles[index] = style;
            });
        }
    }

    /// <summary>KMPanel 的填充方式。</summary>
    public enum FillStyle
    {
        None,
        Solid,
        LinearGradient
    }
}
