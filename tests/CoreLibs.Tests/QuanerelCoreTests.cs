using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Threading;
using Quanerel.Core;
using Quanerel.Core.Message;
using SqlServerStandIn;
using Xunit;

namespace CoreLibs.Tests
{
    public class QuanerelCoreTests
    {
        [Fact]
        public void DecryptConnStringDecryptsBracedSegmentsOnly()
        {
            string enc = StreamUtil.Encrypt("sa", "CHANGEME");
            Assert.Equal("Data Source=.;User ID=sa;Catalog=x", BaseServ.DecryptConnString("Data Source=.;User ID={" + enc + "};Catalog=x"));
        }

        private class CityServ : BaseServ
        {
            public static DbOpr Get(string custId) { return CityDb(custId); }
        }

        [Fact]
        public void CityDbGivesOneCachedDbOprOnTheConfiguredStoreDatabase()
        {
            DbOpr db = CityServ.Get("");
            Assert.Same(db, CityServ.Get(""));
            Assert.Equal("Data Source=127.0.0.1;Initial Catalog=Shop;User ID=sa;Password=sa@123", db.ConnStr);
            Assert.Equal("sqlserver", DbOpr.Kind);
        }

        [Fact]
        public void ServiceSignatureAcceptsItsOwnTokenAndRejectsAnother()
        {
            string token = CipherHelper.ServiceEncrypt("15", "YOUR_KEY");
            Assert.True(CipherHelper.ServiceDecrypt(token, "15", "YOUR_KEY"));
            Assert.Throws<Exception>(() => CipherHelper.ServiceDecrypt(token, "16", "YOUR_KEY"));
            Assert.Throws<Exception>(() => CipherHelper.ServiceDecrypt("garbage", "15", "YOUR_KEY"));
        }

        [Fact]
        public void VarToConversionsAsExtensionMethods()
        {
            object dbNull = DBNull.Value;
            Assert.Equal("", dbNull.VarToStr());
            Assert.Equal("x", dbNull.VarToStr("x"));
            Assert.Equal(12, " 12 ".VarToInt());
            Assert.Equal(0, "".VarToInt());
            Assert.Equal(3.46, "3.456".VarToFloat(2));
            Assert.Equal(0.0, "abc".VarToFloat());
            Assert.Equal("2024-05-06 07:08:09", ((object)new DateTime(2024, 5, 6, 7, 8, 9)).VarToStr());
        }

        [Fact]
        public void MathExprEvaluatesWithPrecedence()
        {
            Assert.Equal(7.0, BaseUtil.VarToFloat(MathExpr.Eval("1+2*3")));
            Assert.Equal(9.0, BaseUtil.VarToFloat(MathExpr.Eval("(1+2)*3")));
        }

        [Fact]
        public void MathExprIgnoresSingleSpaces()
        {
            Assert.Equal(7.0, BaseUtil.VarToFloat(MathExpr.Eval("1 + 2 * 3")));
        }

        [Fact]
        public void StoredProcedureParametersWithAttackKeywordsAreRefused()
        {
            DbOpr db = new DbOpr("Data Source=127.0.0.1;Initial Catalog=none", "sqlserver");
            Hashtable ps = new Hashtable();
            ps["Where"] = "1=1; drop table Item";
            Exception ex = Assert.Throws<Exception>(() => db.GetTable(ps, "Bi_st_Test"));
            Assert.Equal("条件输入存在攻击性关键字！", ex.Message);
        }

        [Fact]
        public void AFailedStoredProcedureCallLeavesNothingOnTheSharedCommandForTheNextQuery()
        {
            string file = Path.GetTempFileName();
            using (TdsServer server = new TdsServer(file, "Shop"))
            {
                DbOpr db = new DbOpr(server.ConnectionString, "sqlserver");
                db.AddIntP("FlowId", 7);
                db.AddIntPOut("MaxFlowId");
                Assert.Throws<SqlException>(() => db.GetDateSetBySql("WCF_Pr_Get_Branch"));

                Assert.Equal(1, BaseUtil.VarToInt(db.GetScalar("select 1")));
            }
            File.Delete(file);
        }

        [Fact]
        public void TextQueriesAfterAStoredProcedureCallRunAsText()
        {
            string file = Path.GetTempFileName();
            using (TdsServer server = new TdsServer(file, "Shop"))
            {
                DbOpr db = new DbOpr(server.ConnectionString, "sqlserver");
                Assert.Throws<SqlException>(() => db.GetDateSetBySql("WCF_Pr_Get_Branch"));

                Assert.Equal(1, BaseUtil.VarToInt(db.GetRow("select 1 as n")["n"]));
                Assert.Single(db.GetRows("select 2 as n"));
            }
            File.Delete(file);
        }

        private class TestQueue : BaseMessageQueue<string> { }

        [Fact]
        public void MessageQueueHandsItemsToHandlerInOrder()
        {
            var got = new List<object>();
            var done = new ManualResetEvent(false);
            var queue = new TestQueue();
            queue.Enqueue("a");
            queue.Start(o => { lock (got) { got.Add(o); if (got.Count == 3) done.Set(); } });
            queue.Enqueue("b");
            queue.Enqueue("c");
            Assert.True(done.WaitOne(5000));
            queue.Stop();
            Assert.Equal(new object[] { "a", "b", "c" }, got.ToArray());
        }

        [Fact]
        public void MessageCentrePushesToSubscribersOfThatName()
        {
            object got = null;
            MessageCenterInstance.Instance().Subscribe("WeightScaleData.test", o => got = o);
            MessageCenterInstance.Instance().PushMessage("Other.test", 1);
            Assert.Null(got);
            MessageCenterInstance.Instance().PushMessage("WeightScaleData.test", 2);
            Assert.Equal(2, got);
        }
    }
}
