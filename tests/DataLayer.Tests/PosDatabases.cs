using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using BelleLin;
using MiraRen;
using Xunit;

namespace DataLayer.Tests
{
    /// <summary>
    /// Builds a new Base and Sales database the way the POS does at start: the Base file from
    /// MiraRen's shipped schema (Program.CopySaleData), the Sales file copied from it and both
    /// split, then every BelleLin step run and the version recorded as UpgradeUtil.UpgradeSql does.
    /// </summary>
    public class PosDatabases
    {
        public string BasePath { get; }
        public string SalePath { get; }
        public string StartVersion = "V10.2001.01.01.01";
        public string RecordedVersion { get; }
        public List<string> StepsRun { get; } = new List<string>();
        public List<string> Failures { get; } = new List<string>();

        public PosDatabases()
        {
            string dir = Path.GetDirectoryName(typeof(SQLiteHelper).Assembly.Location);
            BasePath = Path.Combine(dir, ConfigurationManager.AppSettings["SQLiteDatabase"]);
            SalePath = Path.Combine(dir, ConfigurationManager.AppSettings["SQLiteDataSales"]);
            if (Directory.Exists(Path.GetDirectoryName(BasePath)))
            {
                Directory.Delete(Path.GetDirectoryName(BasePath), true);
            }

            // Program.CopySaleData: Base from the schema, Sales copied from Base, then the split.
            SQLiteHelper.CreateBaseDatabase();
            File.Copy(BasePath, SalePath, true);
            UpgradeHelperBase.UpdateSqliteBase();
            UpgradeHelperSale.UpdateSqliteSale();

            // UpgradeUtil.UpgradeSql, step for step.
            SQLiteHelper.CreateConnectionString_Base();
            long dbNumber = Convert.ToInt64(StartVersion.Replace(".", "").Replace("V", ""));
            long dbMaxNumber = dbNumber;
            string dbMaxVersion = StartVersion;
            Assembly asslay = Assembly.Load("BelleLin");
            List<Type> types = asslay.GetTypes().Where(t => t.IsSubclassOf(typeof(UpgradeHelperBase)) && Convert.ToInt64(t.Name.Replace("Upgrade_V", "").Replace("_", "")) > dbNumber).OrderBy(t => Convert.ToInt64(t.Name.Replace("Upgrade_V", "").Replace("_", ""))).ToList();
            for (int i = 0; i < types.Count; i++)
            {
                UpgradeHelperBase helper = Activator.CreateInstance(types[i]) as UpgradeHelperBase;
                helper.UpgradeTrans();
                Run(types[i], () => helper.UpgradePos(""));
                long iNum = Convert.ToInt64(types[i].Name.Replace("Upgrade_V", "").Replace("_", ""));
                if (dbMaxNumber < iNum)
                {
                    dbMaxNumber = iNum;
                    dbMaxVersion = types[i].Name.Length == 22 ? helper.FileVersionNumber : types[i].Name.Substring(8).Replace("_", ".");
                }
            }
            List<Type> types_Sale = asslay.GetTypes().Where(t => t.IsSubclassOf(typeof(UpgradeHelperSale)) && Convert.ToInt64(t.Name.Replace("Upgrade_V", "").Replace("_", "")) > dbNumber).OrderBy(t => Convert.ToInt64(t.Name.Replace("Upgrade_V", "").Replace("_", ""))).ToList();
            for (int i = 0; i < types_Sale.Count; i++)
            {
                UpgradeHelperSale helper = Activator.CreateInstance(types_Sale[i]) as UpgradeHelperSale;
                helper.UpgradeTrans();
                Run(types_Sale[i], () => helper.UpgradePos(""));
                long iNum = Convert.ToInt64(types_Sale[i].Name.Replace("Upgrade_V", "").Replace("_", ""));
                if (dbMaxNumber < iNum)
                {
                    dbMaxNumber = iNum;
                    dbMaxVersion = types_Sale[i].Name.Length == 22 ? helper.FileVersionNumber : types_Sale[i].Name.Substring(8).Replace("_", ".");
                }
            }
            SQLiteHelper.CreateConnectionString_Base();
            UpgradeHelperBase.UpgradePosVersion(dbMaxVersion);
            // UpgradeUtil.UpdateSqlite, run after the steps on every start.
            UpgradeHelperBase.UpdateSqlite();
            RecordedVersion = dbMaxVersion;
        }

        private void Run(Type step, Action action)
        {
            try
            {
                action();
                StepsRun.Add(step.FullName);
            }
            catch (Exception ex)
            {
                Failures.Add(step.FullName + ": " + ex.GetBaseException().Message);
            }
        }
    }

    [CollectionDefinition("pos databases")]
    public class PosDatabasesCollection : ICollectionFixture<PosDatabases> { }
}
