/*
 * A borderless, black, 60% opaque window that fills the screen with no taskbar entry, titled with
 * the configured version name.
 */
using BravoVo.App_Code;
using BravoVo.Properties;
using System.Windows.Forms;

namespace BravoVo
{
    public class KeepOutForm : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components = null;

        #region ● 实例化窗体对象. 实现各种窗体特性  ✪
        /// <summary>
        /// 实例化窗体对象. 实现各种窗体特性
        /// </summary>
        public KeepOutForm()
        {
            this.InitializeComponent();
            // Set after InitializeComponent so the version name replaces the title the designer
            // code assigns.
            this.Text = _SysSetting.VersionName;
            
        }
        #endregion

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
            this.SuspendLayout();
            // 
            // KeepOutForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(284, 262);
            this.ControlBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "KeepOutForm";
            this.Opacity = 0.6D;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "智海鲸";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.ResumeLayout(false);
        }
    }
}
