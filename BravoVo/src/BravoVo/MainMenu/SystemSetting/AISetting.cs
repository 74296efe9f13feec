using System;
using BravoVo.App_Code;
using BravoVo.MainMenu.NewSetting;

namespace BravoVo.MainMenu.SystemSetting
{
    /// <summary>
    /// 慧眼AI秤设置：开关 Km_AIScale_V20。与同步时的自动开启相同，只有已授权（IsAiAuthorization）且有摄像头时才能开启；
    /// AI秤在登录时初始化，保存过修改后关闭设置时重启 POS。
    /// </summary>
    public partial class AISetting : SettingPage
    {
        private bool isAiAuthorization;
        private bool hasCamera;
        private bool loadedAIScale;

        public AISetting()
        {
            InitializeComponent();
        }

        private void AISetting_Load(object sender, EventArgs e)
        {
            isAiAuthorization = SettingPageTool.Value("IsAiAuthorization") == "1";
            hasCamera = CameraAI.ZHJScaleAI20.Instance().IsVideoDevices();
            labAuthorization.Text = isAiAuthorization ? "已授权" : "未授权";
            labCamera.Text = hasCamera ? "已连接" : "未检测到摄像头";
            loadedAIScale = SettingPageTool.Value("Km_AIScale_V20") == "1";
            chkAIScale.Checked = loadedAIScale;
            // Without authorization the switch can only be turned off.
            chkAIScale.Enabled = isAiAuthorization || loadedAIScale;
        }

        protected override void btnSave_Click(object sender, EventArgs e)
        {
            if (chkAIScale.Checked && !loadedAIScale)
            {
                if (!isAiAuthorization)
                {
                    MessageHelper.ShowInfo("慧眼AI未授权，不能开启。");
                    return;
                }
                if (!hasCamera)
                {
                    MessageHelper.ShowInfo("未检测到摄像头，不能开启慧眼AI。");
                    return;
                }
            }
            if (chkAIScale.Checked != loadedAIScale)
            {
                BufferList.UpdateSessting("Km_AIScale_V20", SettingPageTool.Flag(chkAIScale.Checked), true);
                loadedAIScale = chkAIScale.Checked;
                // The AI scale is set up at login (LoginSync.InitAISetting).
                _SysSetting.RetailStyle.IsUpdateStyle = true;
                Share.Log("慧眼AI设置保存成功：" + SettingPageTool.Flag(loadedAIScale), true);
            }
            MessageHelper.ShowInfo("保存成功。");
        }
    }
}
