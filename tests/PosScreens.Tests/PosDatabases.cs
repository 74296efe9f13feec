using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using BelleLin;
using MiraRen;
using Xunit;

namespace PosScreens.Tests
{
    /// <summary>
    /// A new Base and Sales database made as the POS makes them at start (Program.CopySaleData and
    /// UpgradeUtil.UpgradeSql): Base from MiraRen's schema, Sales copied from it, both split, every
    /// BelleLin step run.
    /// </summary>
    public class PosDatabases
    {
        public PosDatabases()
        {
            string dir = Path.GetDirectoryName(typeof(SQLiteHelper).Assembly.Location);
            string basePath = Path.Combine(dir, ConfigurationManager.AppSettings["SQLiteDatabase"]);
            string salePath = Path.Combine(dir, ConfigurationManager.AppSettings["SQLiteDataSales"]);
            if (Directory.Exists(Path.GetDirectoryName(basePath)))
            {
                Directory.Delete(Path.GetDirectoryName(basePath), true);
            }
            SQLiteHelper.CreateBaseDatabase();
            File.Copy(basePath, salePath, true);
            UpgradeHelperBase.UpdateSqliteBase();
            UpgradeHelperSale.UpdateSqliteSale();
            SQLiteHelper.CreateConnectionString_Base();
            Assembly steps = Assembly.Load("BelleLin");
            foreach (Type t in steps.GetTypes().Where(t => t.IsSubclassOf(typeof(UpgradeHelperBase))).OrderBy(Number)
                .Concat(steps.GetTypes().Where(t => t.IsSubclassOf(typeof(UpgradeHelperSale))).OrderBy(Number)))
            {
                object helper = Activator.CreateInstance(t);
                try
                {
                    t.GetMethod("UpgradeTrans").Invoke(helper, null);
                    t.GetMethod("UpgradePos").Invoke(helper, new object[] { "" });
                }
                catch (TargetInvocationException)
                {
                    // a step that fails on a fresh file is skipped, as UpgradeSql logs and goes on
                }
            }
            SQLiteHelper.CreateConnectionString_Base();
            UpgradeHelperBase.UpdateSqlite();
        }

        private static long Number(Type step)
        {
            return Convert.ToInt64(step.Name.Replace("Upgrade_V", "").Replace("_", ""));
        }
    }

    [CollectionDefinition("pos")]
    public class PosCollection : ICollectionFixture<PosDatabases> { }
}
