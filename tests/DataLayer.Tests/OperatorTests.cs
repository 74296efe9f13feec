using DorraVik;
using Xunit;

namespace DataLayer.Tests
{
    [Collection("pos databases")]
    public class OperatorTests
    {
        public OperatorTests(PosDatabases db) { }

        [Fact]
        public void LoginTellsUnknownOperatorWrongPasswordAndSuccess()
        {
            TestDb.ExecBase("insert into Operator(Id,Name,Status,BranchId,Password,CashierGrant) values('2001','Ann','1','01','pw1','1')");
            OperatorBLL bll = new OperatorBLL();
            Assert.Equal("0", bll.Login("9999", "pw1", "01"));
            Assert.Equal("2", bll.Login("2001", "bad", "01"));
            Assert.Equal("1", bll.Login("2001", "pw1", "01"));
            Assert.Equal("1", bll.Load("2001").CashierGrant);
        }
    }
}
