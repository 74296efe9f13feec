using System.Windows.Forms;
using BravoVo.MainMenu.NewSetting;

namespace BravoVo.MainMenu.SystemSetting
{
    partial class AISetting
    {
        private System.ComponentModel.IContainer components = null;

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
            this.panBottom = new Panel();
            this.panBottom.Dock = DockStyle.Bottom;
            this.panBottom.Height = 50;
            this.Controls.Add(this.panBottom);
            GroupBox gAI = SettingPageTool.AddGroup(this, "慧眼AI秤", 5, 2);
            this.labAuthorization = SettingPageTool.Add(gAI, "授权状态", new Label(), 0, 0);
            this.labCamera = SettingPageTool.Add(gAI, "摄像头", new Label(), 0, 1);
            this.chkAIScale = SettingPageTool.Add(gAI, "", SettingPageTool.Check("启用慧眼AI识别"), 1, 0);

            this.btnSave = SettingPageTool.Button(this.panBottom, "保存(Enter)", true, 200, 7);
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            this.btnExit = SettingPageTool.Button(this.panBottom, "退出(Esc)", false, 330, 7);
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);

            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(640, 540);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "AISetting";
            this.ShowInTaskbar = false;
            this.Text = "AISetting";
            this.Load += new System.EventHandler(this.AISetting_Load);
            this.ResumeLayout(false);
        }

        private Panel panBottom;
        private Label labAuthorization;
        private Label labCamera;
        private CheckBox chkAIScale;
        private UserControls.UButton btnSave;
        private UserControls.UButton btnExit;
    }
}
