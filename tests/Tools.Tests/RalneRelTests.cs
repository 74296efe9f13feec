using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Xunit;

namespace Tools.Tests
{
    /// <summary>
    /// RalneRel.exe http://host:port, run the way it is started, against a local listener that
    /// answers the head-office /posapi/Sys calls.
    /// </summary>
    public class RalneRelTests
    {
        private static readonly Dictionary<string, object[]> Rows = new Dictionary<string, object[]>
        {
            { "Item", new object[] { new { FlowId = 1, ItemNo = "100001", ItemName = "矿泉水550ml" }, new { FlowId = 2, ItemNo = "100002", ItemName = "面包" } } },
            { "Branch", new object[] { new { FlowId = 7, BranchNo = "0101", BranchName = "一号门店" } } }
        };

        [Fact]
        public void CopiesTheServerTablesIntoTheBackupDatabase()
        {
            string exeDir = Path.GetDirectoryName(new Uri(typeof(RalneRel.BackFromServer.BackFromServer).Assembly.CodeBase).LocalPath);
            string db = Path.Combine(exeDir, "BackData", "TalleNia_ERP_Back_Data");
            if (File.Exists(db)) File.Delete(db);

            int port = StoreServer.Tests.SiteFixture.FreePort();
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/posapi/", port));
            listener.Start();
            Thread serve = new Thread(() => Serve(listener)) { IsBackground = true };
            serve.Start();
            try
            {
                typeof(RalneRel.BackFromServer.BackFromServer).Assembly.EntryPoint
                    .Invoke(null, new object[] { new[] { "http://127.0.0.1:" + port } });
            }
            finally
            {
                listener.Stop();
            }

            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + db))
            {
                conn.Open();
                Assert.Equal("面包", Scalar(conn, "select ItemName from Item where ItemNo='100002'"));
                Assert.Equal(2L, Scalar(conn, "select count(*) from Item"));
                Assert.Equal("一号门店", Scalar(conn, "select BranchName from Branch"));
                Assert.Equal(7L, Convert.ToInt64(Scalar(conn, "select MaxFlowId from BackRecord where TableName='Branch'")));
            }
        }

        private static object Scalar(SQLiteConnection conn, string sql)
        {
            using (SQLiteCommand cmd = new SQLiteCommand(sql, conn)) return cmd.ExecuteScalar();
        }

        private static void Serve(HttpListener listener)
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); } catch (HttpListenerException) { return; } catch (ObjectDisposedException) { return; }
                string path = ctx.Request.Url.AbsolutePath;
                object data;
                if (path.EndsWith("/Sys/GetTableStruct"))
                {
                    List<object> fields = new List<object>();
                    foreach (string table in ctx.Request.QueryString["tables"].Split(','))
                    {
                        if (!Rows.ContainsKey(table)) continue;
                        foreach (var p in Rows[table][0].GetType().GetProperties())
                        {
                            bool key = p.Name == "FlowId";
                            fields.Add(new { TableName = table, Field = p.Name, DbType = key ? "int" : "varchar", Length = key ? 10 : 100, PK = key, IsCanNull = !key });
                        }
                    }
                    data = fields;
                }
                else
                {
                    // one page holds every row; the next page is empty
                    string table = ctx.Request.QueryString["tableName"];
                    List<Dictionary<string, object>> page = new List<Dictionary<string, object>>();
                    if (Rows.ContainsKey(table) && ctx.Request.QueryString["currentPage"] == "0")
                    {
                        foreach (object r in Rows[table])
                        {
                            Dictionary<string, object> row = new Dictionary<string, object>();
                            foreach (var p in r.GetType().GetProperties()) row[p.Name] = p.GetValue(r, null);
                            row["MaxFlowId"] = row["FlowId"];
                            page.Add(row);
                        }
                    }
                    data = Gzip(JsonConvert.SerializeObject(page));
                }
                byte[] body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new { Code = 10, Message = "", Data = data }));
                ctx.Response.ContentType = "application/json; charset=utf-8";
                ctx.Response.OutputStream.Write(body, 0, body.Length);
                ctx.Response.OutputStream.Close();
            }
        }

        private static string Gzip(string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            using (MemoryStream ms = new MemoryStream())
            {
                using (GZipStream zip = new GZipStream(ms, CompressionMode.Compress, true)) zip.Write(bytes, 0, bytes.Length);
                return Convert.ToBase64String(ms.ToArray());
            }
        }
    }
}
