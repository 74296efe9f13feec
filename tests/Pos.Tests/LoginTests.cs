using System.Data.SQLite;
using BravoVo.MenuSetting;
using MiraRen;
using PelroTor;
using Xunit;

namespace Pos.Tests
{
    /// <summary>The cashier log-in (Logins) for an operator whose log-in requires an approved machine.</summary>
    [Collection("pos")]
    public class LoginTests : SQLiteHelper
    {
        [Fact]
        public void OperatorRequiringMacApproval_OnAMachineNotApproved_IsRefused()
        {
            CreateConnectionString_Base();
            ExecuteNonQuery_Base(@"insert or replace into Operator(Id,Name,Password,Status,BranchId,CashierFlag,RequireValidateMacAddr)
                                   values('1002','收银员二','456','1','0101','1','1')", new SQLiteParameter[0]);

            string error = Logins.Login("1002", "456");

            Assert.Equal("本机未经授权，请等待管理员审核通过后再次登录。", error);
            Assert.Equal(PosDatabase.OperId, User.userId);
        }
    }
}
