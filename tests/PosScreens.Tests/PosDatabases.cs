using System;
using System.ComponentModel;
using System.Configuration;
using System.IO;
using System.Reflection;
using BravoVo.MenuSetting;
using MiraRen;
using Xunit;

namespace PosScreens.Tests
{
    /// <summary>
    /// A new Base and Sales database made by the POS's own start steps: Program.CopySaleData (Base
    /// from MiraRen's schema, Sales copied from it, both split), then UpgradeUtil.UpgradeSql (every
    /// BelleLin step) and UpdateSqlite, as LoginSync's worker runs them.
    /// </summary>
    public class PosDatabases
    {
        public PosDatabases()
        {
            string dir = Path.GetDirectoryName(typeof(SQLiteHelper).Assembly.Location);
            string data = Path.GetDirectoryName(Path.Combine(dir, ConfigurationManager.AppSettings["SQLiteDatabase"]));
            if (Directory.Exists(data))
            {
                Directory.Delete(data, true);
            }
            Assembly pos = typeof(MainMenuForm).Assembly;
            pos.GetType("BravoVo.Program").GetMethod("CopySaleData", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            Type upgrade = pos.GetType("BravoVo.UpgradeService.UpgradeUtil");
            upgrade.GetMethod("UpgradeSql").Invoke(null, new object[] { new BackgroundWorker { WorkerReportsProgress = true } });
            upgrade.GetMethod("UpdateSqlite").Invoke(null, null);
        }
    }

    [CollectionDefinition("pos")]
    public class PosCollection : ICollectionFixture<PosDatabases> { }
}
