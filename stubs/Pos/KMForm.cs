// Stand-in for the vendor control library TalleNia_Controls (not in the tree, no package):
// its base form KMForm, which SheetMenuEx derives from. Only what the callers use: a plain
// WinForms Form with the library's white background; Escape runs CloseClick, which closes.
using System.Drawing;
using System.Windows.Forms;

namespace TalleNia_Controls
{
    public class KMForm : Form
    {
        public KMForm()
        {
            this.BackColor = Color.White;
            this.KeyPreview = true;
        }

        /// <summary>退出（标题栏关闭按钮、Esc）</summary>
        public virtual void CloseClick()
        {
            this.Close();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Escape)
            {
                this.CloseClick();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
