using System;
using System.Data;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using Xunit;

namespace Pos.Tests
{
    /// <summary>
    /// BravoVo.exe started under Mono in a fresh folder whose config lacks the sales-database key:
    /// Program.Main writes the key (UpdateOrCreateAppSetting), restarts itself with "U", creates the
    /// base database from the shipped schema, backs it up, copies it to the sales database and
    /// splits the two (CopySaleData); it then waits at the server-settings screen.
    /// </summary>
    public class StartTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "bravovo-start-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            foreach (Process p in ProgramsIn(_dir)) { try { p.Kill(); p.WaitForExit(5000); } catch (InvalidOperationException) { } }
            if (Directory.Exists(_dir)) Directory.Delete(_dir, true);
        }

        /// <summary>The processes started from the folder (the first start and the one it restarts).</summary>
        private static Process[] ProgramsIn(string dir)
        {
            return Directory.GetDirectories("/proc").Select(d => Path.GetFileName(d)).Where(n => n.All(char.IsDigit))
                .Where(n => { try { return File.ReadAllText("/proc/" + n + "/cmdline").Contains(dir); } catch (IOException) { return false; } catch (UnauthorizedAccessException) { return false; } })
                .Select(n => { try { return Process.GetProcessById(int.Parse(n)); } catch (ArgumentException) { return null; } })
                .Where(p => p != null).ToArray();
        }

        private static DataTable Tables(string file)
        {
            using (SQLiteConnection c = new SQLiteConnection("Data Source=" + file))
            {
                c.Open();
                DataTable t = new DataTable();
                new SQLiteDataAdapter("select name from sqlite_master where type='table'", c).Fill(t);
                return t;
            }
        }

        [Fact]
        public void FreshFolder_GetsTheSalesKey_AndTheBaseAndSalesDatabasesSplit()
        {
            string built = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "..", "BravoVo", "bin", "Debug", "net48"));
            Directory.CreateDirectory(_dir);
            foreach (string f in Directory.GetFiles(built)) File.Copy(f, Path.Combine(_dir, Path.GetFileName(f)));
            // the log writers grant folder rights through Windows ACLs when they make the folder
            Directory.CreateDirectory(Path.Combine(_dir, "Log"));
            string config = Path.Combine(_dir, "BravoVo.exe.config");
            XmlDocument doc = new XmlDocument();
            doc.Load(config);
            XmlNode sales = doc.SelectSingleNode("//appSettings/add[@key='SQLiteDataSales']");
            sales.ParentNode.RemoveChild(sales);
            doc.Save(config);

            Process.Start(new ProcessStartInfo("mono", "BravoVo.exe") { WorkingDirectory = _dir, UseShellExecute = false });
            string saleFile = Path.Combine(_dir, "Data", "BravoVo_Data_Sales");
            string log = Path.Combine(_dir, "Log", "log" + DateTime.Now.ToString("yyyyMMdd") + ".txt");
            for (int i = 0; i < 120 && !(File.Exists(log) && File.ReadAllText(log).Contains("复制业务库结束")); i++) Thread.Sleep(500);

            doc.Load(config);
            XmlNode written = doc.SelectSingleNode("//appSettings/add[@key='SQLiteDataSales']");
            Assert.NotNull(written);
            Assert.Equal(Path.Combine("Data", "BravoVo_Data_Sales"), written.Attributes["value"].Value);
            Assert.True(File.Exists(saleFile), "no sales database");
            Assert.True(File.Exists(Path.Combine(_dir, "Data", DateTime.Now.ToString("yyyy-MM-dd"), "BravoVo_Data_Base.db")), "no backup of the base database");
            var baseTables = Tables(Path.Combine(_dir, "Data", "BravoVo_Data_Base.db")).Rows.Cast<DataRow>().Select(r => r[0].ToString()).ToList();
            var saleTables = Tables(saleFile).Rows.Cast<DataRow>().Select(r => r[0].ToString()).ToList();
            Assert.Contains("Item", baseTables);
            Assert.DoesNotContain("Retail", baseTables);
            Assert.Contains("Retail", saleTables);
            Assert.Contains("RetailPay", saleTables);
            Assert.DoesNotContain("Item", saleTables);
        }
    }
}
