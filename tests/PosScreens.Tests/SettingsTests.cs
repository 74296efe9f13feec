using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using BravoVo.App_Code;
using BravoVo.MainMenu;
using BravoVo.MenuSetting;
using BravoVo.UserControls;
using CybeLix;
using Newtonsoft.Json.Linq;
using Xunit;

namespace PosScreens.Tests
{
    /// <summary>The settings screen that the function menu opens, and its pages.</summary>
    [Collection("pos")]
    public class SettingsTests
    {
        /// <summary>Answers every program question with Yes and closes its notices, keeping their text.</summary>
        public static System.Windows.Forms.Timer Answerer()
        {
            var timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Name == "MessageBoxWin").ToList())
                    f.DialogResult = DialogResult.Yes;
            };
            timer.Start();
            return timer;
        }

        [Fact]
        public void Upload_SendsTheSettingsSavedForTheServer_ButNotTheTillsOwn()
        {
            BufferList.UpdateSessting("Pos_shutdown", "1", true, "", "", "", true);
            BufferList.UpdateSessting("Retail_PosId", "01", true, "", "", "", false);
            var requests = new List<KeyValuePair<string, string>>();
            var listener = new HttpListener();
            int port = SheetTests.FreePort();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            var thread = new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext ctx;
                    try { ctx = listener.GetContext(); } catch { return; }
                    string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    lock (requests) requests.Add(new KeyValuePair<string, string>(ctx.Request.Url.AbsolutePath, body));
                    byte[] answer = Encoding.UTF8.GetBytes(new JObject { ["Code"] = 10, ["Message"] = "", ["Data"] = true }.ToString());
                    ctx.Response.ContentType = "application/json; charset=utf-8";
                    ctx.Response.OutputStream.Write(answer, 0, answer.Length);
                    ctx.Response.OutputStream.Close();
                }
            }) { IsBackground = true };
            thread.Start();
            var answerer = Answerer();
            try
            {
                ClientGlobal.BaseAddress = "http://127.0.0.1:" + port;
                MainMenuForm.isInternet = true;
                using (var screen = new SettingMenuNew())
                {
                    typeof(SettingMenuNew).GetMethod("panUp_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(screen, new object[] { null, EventArgs.Empty });
                }

                Assert.Equal("设置上传成功", MessageBoxWin.LastText);
                string sent = requests.Single(r => r.Key == "/posapi/Sys/UpLoadSysSetting").Value;
                var ids = JObject.Parse(sent)["ListUpload"].Select(x => (string)x["Id"]).ToList();
                Assert.Contains("Pos_shutdown", ids);
                Assert.DoesNotContain("Retail_PosId", ids);
            }
            finally
            {
                answerer.Dispose();
                MainMenuForm.isInternet = false;
                listener.Stop();
            }
        }
    }
}
