using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BravoVo.App_Code;
using BravoVo.MainMenu;
using BravoVo.MenuSetting;
using BravoVo.UserControls;
using Newtonsoft.Json.Linq;
using Xunit;

namespace PosScreens.Tests
{
    /// <summary>The settings screen that the function menu opens, and its pages.</summary>
    [Collection("pos")]
    public class SettingsTests
    {
        /// <summary>Answers every program question with Yes and closes its notices, keeping their text; cancels the login dialog.</summary>
        public static System.Windows.Forms.Timer Answerer()
        {
            var timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                    if (f.Name == "MessageBoxWin") f.DialogResult = DialogResult.Yes;
                    else if (f is Logins) f.DialogResult = DialogResult.Cancel;
            };
            timer.Start();
            return timer;
        }

        [Fact]
        public void Upload_SendsTheSettingsSavedForTheServer_ButNotTheTillsOwn()
        {
            BufferList.UpdateSessting("Pos_shutdown", "1", true, "", "", "", true);
            BufferList.UpdateSessting("Retail_PosId", "01", true, "", "", "", false);
            var office = new HeadOffice(true);
            var answerer = Answerer();
            try
            {
                MainMenuForm.isInternet = true;
                using (var screen = new SettingMenuNew())
                {
                    typeof(SettingMenuNew).GetMethod("panUp_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(screen, new object[] { null, EventArgs.Empty });
                }

                Assert.Equal("设置上传成功", MessageBoxWin.LastText);
                string sent = office.Requests.Single(r => r.Key == "/posapi/Sys/UpLoadSysSetting").Value;
                var ids = JObject.Parse(sent)["ListUpload"].Select(x => (string)x["Id"]).ToList();
                Assert.Contains("Pos_shutdown", ids);
                Assert.DoesNotContain("Retail_PosId", ids);
            }
            finally
            {
                answerer.Dispose();
                MainMenuForm.isInternet = false;
                office.Dispose();
            }
        }
    }
}
