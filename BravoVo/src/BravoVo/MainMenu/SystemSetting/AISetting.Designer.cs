using System.Windows.Forms;
using BravoVo.MainMenu.NewSetting;

namespace BravoVo.MainMenu.SystemSetting
{
    partial class AISetting
    {
        private void InitializeComponent()
        {
            this.SuspendLayout();
            GroupBox gAI = SettingPageTool.AddGroup(this.Frame(false, 200, 330), "慧眼AI秤", 5, 2);
            this.labAuthorization = SettingPageTool.Add(gAI, "授权状态", new Label(), 0, 0);
            this.labCamera = SettingPageTool.Add(gAI, "摄像头", new Label(), 0, 1);
            this.chkAIScale = SettingPageTool.Add(gAI, "", SettingPageTool.Check("启用慧眼AI识别"), 1, 0);
            this.Load += new System.EventHandler(this.AISetting_Load);
            this.ResumeLayout(false);
        }

        private Label labAuthorization;
        private Label labCamera;
        private CheckBox chkAIScale;
    }
}
