using System;
using System.Collections.Generic;
using BelneFen;
using TellaVan.Model;
using Xunit;

namespace Licence.Tests
{
    /// <summary>
    /// A licence as the licence server builds it (SN) and the client stores it in the customer
    /// database (DbSrvSpy), read back the way the store server checks it: expired a day ago, two
    /// seats for three operators, and last validated online tomorrow (the clock was set back).
    /// </summary>
    public class LicenceFixture : IDisposable
    {
        public CustomerDb Db { get; private set; }

        public LicenceFixture()
        {
            Db = new CustomerDb("pos_store", @"
insert into operator values ('1001', '0'), ('1002', '0'), ('1003', '1');
insert into SysSetting values ('System_Customer_Name', 'Demo Store');");
            DateTime now = DateTime.Now;
            var sn = new SN(now.AddDays(1), "Web1", "0", ((int)AuthType.SingleMachineAccount).ToString(), Guid.NewGuid().ToString(),
                "pos_store", "127.0.0.1", now.AddDays(-30), now.AddDays(-30), ((int)CustStatus.AuthorizedFormal).ToString(), "2", now.AddDays(-1),
                "", "Demo Store", "R01", "Reseller", "13800000000", "Admin", "13900000000", "HD01", "MAC01", "ab12_",
                "dbhost", "15.0", "0", null, "", "0", "", "", "", "", 0);
            new DbSrvSpy(Db.ConnectionString).SetSysSoftwareAuthListFromSn(sn, true);
        }

        public AuthListAnalysis Analysis()
        {
            Dictionary<string, string> authDict = new DbSrvSpy(Db.ConnectionString).GetAuthListOnClientDb();
            return new AuthListAnalysis(Db.ConnectionString, authDict);
        }

        public void Dispose()
        {
            Db.Dispose();
        }
    }

    public class LicenceAnalysisTests : IClassFixture<LicenceFixture>
    {
        private readonly LicenceFixture _licence;

        public LicenceAnalysisTests(LicenceFixture licence)
        {
            _licence = licence;
        }

        [Fact]
        public void ExpiredLicenceIsRefused()
        {
            var result = _licence.Analysis().ValidateExpireDate();

            Assert.False(result.IsValid);
            Assert.True(result.AuthValue < result.RealValue);
        }

        [Fact]
        public void LicencePastItsSeatCountIsRefused()
        {
            var result = _licence.Analysis().ValidateAuthCount();

            Assert.False(result.IsValid);
            Assert.Equal("3", result.RealValue);
            Assert.Equal("2", result.AuthValue);
        }

        [Fact]
        public void ClockSetBackBeforeLastOnlineValidationIsRefused()
        {
            var result = _licence.Analysis().ValidateDbSrvDateTimeIllegal();

            Assert.False(result.IsValid);
        }
    }

    public class MissingLicenceTests
    {
        [Fact]
        public void DatabaseWithoutLicenceIsRefusedTheSeatCheck()
        {
            using (var db = new CustomerDb("pos_nolicence", "insert into operator values ('1001', '0');"))
            {
                var analysis = new AuthListAnalysis(db.ConnectionString, new DbSrvSpy(db.ConnectionString).GetAuthListOnClientDb());

                Assert.False(analysis.AuthInfoExists());
                // PAT and AC read as the not-found marker, which is no number: the check throws.
                Assert.Throws<FormatException>(() => analysis.ValidateAuthCount());
            }
        }
    }
}
