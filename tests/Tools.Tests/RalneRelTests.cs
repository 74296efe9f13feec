using System;
using System.Data.SQLite;
using System.IO;
using PosApi;
using Xunit;

namespace Tools.Tests
{
    /// <summary>
    /// RalneRel.exe http://host:port, run the way it is started, against the /posapi stand-in
    /// (stubs/PosApi) whose seed holds two of the back-office tables (the Branch rows with different fields).
    /// </summary>
    public class RalneRelTests
    {
        private const string SeedJson = @"{ ""Tables"": {
  ""Item"": [ { ""FlowId"": 1, ""ItemNo"": ""100001"", ""ItemName"": ""矿泉水550ml"" }, { ""FlowId"": 2, ""ItemNo"": ""100002"", ""ItemName"": ""面包"" } ],
  ""Branch"": [ { ""FlowId"": 7, ""BranchNo"": ""0101"", ""BranchName"": ""一号门店"" },
    { ""FlowId"": 8, ""BranchNo"": ""0102"", ""BranchName"": ""二号门店"", ""DutyTime"": ""23:30"" } ] } }";

        [Fact]
        public void CopiesTheServerTablesIntoTheBackupDatabase()
        {
            string exeDir = Path.GetDirectoryName(new Uri(typeof(RalneRel.BackFromServer.BackFromServer).Assembly.CodeBase).LocalPath);
            string db = Path.Combine(exeDir, "BackData", "TalleNia_ERP_Back_Data");
            if (File.Exists(db)) File.Delete(db);
            string seed = Path.Combine(exeDir, "ralnerel-seed.json");
            File.WriteAllText(seed, SeedJson);

            int port = StoreServer.Tests.SiteFixture.FreePort();
            PosApiServer server = new PosApiServer(new Seed(seed), new Store(null), "", "");
            server.Start(string.Format("http://127.0.0.1:{0}/", port));
            try
            {
                typeof(RalneRel.BackFromServer.BackFromServer).Assembly.EntryPoint
                    .Invoke(null, new object[] { new[] { "http://127.0.0.1:" + port } });
            }
            finally
            {
                server.Stop();
            }

            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + db))
            {
                conn.Open();
                Assert.Equal("面包", Scalar(conn, "select ItemName from Item where ItemNo='100002'"));
                Assert.Equal(2L, Scalar(conn, "select count(*) from Item"));
                Assert.Equal("二号门店", Scalar(conn, "select BranchName from Branch where DutyTime='23:30'"));
                Assert.Equal(2L, Scalar(conn, "select count(*) from Branch"));
                Assert.Equal(8L, Convert.ToInt64(Scalar(conn, "select MaxFlowId from BackRecord where TableName='Branch'")));
            }
        }

        private static object Scalar(SQLiteConnection conn, string sql)
        {
            using (SQLiteCommand cmd = new SQLiteCommand(sql, conn)) return cmd.ExecuteScalar();
        }
    }
}
