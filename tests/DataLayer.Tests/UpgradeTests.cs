using System.Data;
using System.Linq;
using Xunit;

namespace DataLayer.Tests
{
    [Collection("pos databases")]
    public class UpgradeTests
    {
        private readonly PosDatabases db;
        public UpgradeTests(PosDatabases db) { this.db = db; }

        private static bool HasColumn(DataTable info, string name)
        {
            return info.Rows.Cast<DataRow>().Any(r => r["name"].ToString() == name);
        }

        [Fact]
        public void StepsBringNewBaseAndSalesToCurrentVersionAndRecordIt()
        {
            Assert.True(db.Failures.Count == 0, string.Join("\n", db.Failures));
            Assert.Equal(240, db.StepsRun.Count);
            // The highest step is an odd-named one (Upgrade_V10_22_3_20220430); its version is recorded.
            Assert.Equal("V10.22.3.20220430", db.RecordedVersion);
            Assert.Equal(db.RecordedVersion, TestDb.Base("select Value from SysSetting where Id='System_Version_SQL'").Rows[0][0]);
            // Split: sales tables left Base, master tables left Sales; steps added to both.
            Assert.Empty(TestDb.Base("select 1 from sqlite_master where name='Retail'").Rows);
            Assert.Empty(TestDb.Sale("select 1 from sqlite_master where name='Item'").Rows);
            Assert.True(HasColumn(TestDb.Base("pragma table_info('Item')"), "FreshFlag"));
            Assert.True(HasColumn(TestDb.Sale("pragma table_info('RetailEntry')"), "YsDiscountAmt"));
        }

        [Fact]
        public void YsOrderSyncRows_CarryTheUploadAgentsCodes_SoTheSyncUploadsTheOrders()
        {
            // SyncEngine.SetBatchServiceTransDate finds an agent's row by funname = its Code (YSUploadOrderRequst, YSUploadRefundOrderRequst)
            Assert.Equal("YSUploadOrderRequst", TestDb.Base("select funname from ts_t_transtype_info where name='有数订单'").Rows.Cast<DataRow>().Single()[0]);
            Assert.Equal("YSUploadRefundOrderRequst", TestDb.Base("select funname from ts_t_transtype_info where name='有数退款订单'").Rows.Cast<DataRow>().Single()[0]);
        }

        [Fact]
        public void ShippedHotKeyRows_AreRenamedByTheSteps_AndKeepNoKey_SoTheHeadOfficesKeysDownload()
        {
            string name(string funcId) => TestDb.Base("select FuncName from SysHotKeyConfig where FuncId='" + funcId + "'").Rows.Cast<DataRow>().Single()[0].ToString();
            Assert.Equal("整单备注", name("10020"));
            Assert.Equal("更多", name("10021"));
            Assert.Equal("缴款", name("10024"));
            Assert.Equal("凑整", name("10029"));
            // the sync's download condition (SysHotKeyConfigEntityAgent.FullfillTransCond): no row with a key yet
            Assert.Empty(TestDb.Base("select 1 from syshotkeyconfig where KeyCode is not null and keyName is not null").Rows);
        }
    }
}
