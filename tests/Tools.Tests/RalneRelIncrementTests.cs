using System;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using PosApi;
using Xunit;

namespace Tools.Tests
{
    /// <summary>
    /// RalneRel's second run, started as a process from its own folder: a member changed at the head office since
    /// the first run is brought by the incremental backup, which finds the row by the table's Id column.
    /// </summary>
    public class RalneRelIncrementTests
    {
        private const string SeedJson = @"{ ""Tables"": { ""Vip"": [
  { ""FlowId"": 1, ""VipId"": ""8000001"", ""Name"": ""会员一"", ""Balance"": 100, ""Func"": ""A"" },
  { ""FlowId"": 2, ""VipId"": ""8000002"", ""Name"": """", ""Balance"": 0, ""Func"": ""A"" } ] } }";

        [Fact]
        public void SecondRunUpdatesTheChangedMember()
        {
            string binDir = Path.GetDirectoryName(new Uri(typeof(RalneRel.BackFromServer.BackFromServer).Assembly.CodeBase).LocalPath);
            string dir = Path.Combine(Path.GetTempPath(), "ralnerel-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            foreach (string f in Directory.GetFiles(binDir))
            {
                File.Copy(f, Path.Combine(dir, Path.GetFileName(f)));
            }
            string seed = Path.Combine(dir, "seed.json");
            File.WriteAllText(seed, SeedJson);

            int port = StoreServer.Tests.SiteFixture.FreePort();
            string url = "http://127.0.0.1:" + port;
            PosApiServer server = new PosApiServer(new Seed(seed), new Store(null), "", "");
            server.Start(url + "/");
            try
            {
                Run(dir, url);
                using (WebClient wc = new WebClient { Encoding = Encoding.UTF8 })
                {
                    wc.Headers[HttpRequestHeader.ContentType] = "application/json";
                    wc.UploadString(url + "/posapi/Vip/VipUpdateInfo", "{\"Id\":\"8000001\",\"Name\":\"会员一改\"}");
                }
                Run(dir, url);
            }
            finally
            {
                server.Stop();
            }

            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + Path.Combine(dir, "BackData", "TalleNia_ERP_Back_Data")))
            {
                conn.Open();
                Assert.Equal("会员一改", Scalar(conn, "select Name from Vip where Id='8000001'"));
                Assert.Equal(2L, Scalar(conn, "select count(*) from Vip"));
                Assert.Equal(3L, Convert.ToInt64(Scalar(conn, "select MaxFlowId from BackRecord where TableName='Vip'")));
            }
            SQLiteConnection.ClearAllPools();
            Directory.Delete(dir, true);
        }

        private static void Run(string dir, string url)
        {
            using (Process p = Process.Start(new ProcessStartInfo("mono", "RalneRel.exe " + url) { WorkingDirectory = dir, UseShellExecute = false }))
            {
                Assert.True(p.WaitForExit(120000));
            }
        }

        private static object Scalar(SQLiteConnection conn, string sql)
        {
            using (SQLiteCommand cmd = new SQLiteCommand(sql, conn)) return cmd.ExecuteScalar();
        }
    }
}
