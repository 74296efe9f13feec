using System;
using System.Drawing;
using System.Windows.Forms;

namespace talmenex
{
    /// <summary>
    /// 银联接口对话框基类: borderless and kept in front of the till.
    /// FunOk / FunCan close the dialog with OK / Cancel; forms override them to set their Returns first.
    /// </summary>
    public class Km_UnionBaseForm : Form
    {
        public Km_UnionBaseForm()
        {
            this.FormBorderStyle = FormBorderStyle.None;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ShowInTaskbar = false;
        }

        /// <summary>
        /// 确定
        /// </summary>
        public virtual void FunOk()
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// 取消
        /// </summary>
        public virtual void FunCan()
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// 窗体置前
        /// </summary>
        public void SetForeform(IntPtr hWnd)
        {
            Control c = Control.FromHandle(hWnd);
            Form f = c as Form ?? this;
            f.TopMost = true;
            f.Activate();
        }

        /// <summary>
        /// 移动鼠标到 x, y (screen) and give the form the focus, as a click there would
        /// </summary>
        public void SetMouseClick(int x, int y)
        {
            Cursor.Position = new Point(x, y);
            Km_PayLoading.SleepEx(200);
            this.Activate();
            this.Focus();
        }
    }
}
