using System;
using System.Data.SQLite;
using System.Linq;
using System.Windows.Forms;
using BravoVo.App_Code;
using BravoVo.MenuSetting;
using MiraRen;
using PelroTor;
using Xunit;

namespace Pos.Tests
{
    /// <summary>The cashier log-in (Logins): the MAC approval, the duty date.</summary>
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

        [Fact]
        public void LogIn_AtAStoreWithAHandOverTime_SetsTheDutyDate_ThatTheSaleScreenShows()
        {
            CreateConnectionString_Base();
            ExecuteNonQuery_Base("update Branch set DutyTimeFlag='1', DutyTime='00:00' where Id='0101'", new SQLiteParameter[0]);
            try
            {
                Assert.Null(Logins.Login(PosDatabase.OperId, PosDatabase.Password));
                string today = DateTime.Now.ToString("yyyy-MM-dd");
                Assert.Equal(today, _SysSetting.DutyTime);
                var log = PosDatabase.Sale("select FuncName,DutyTime from SysLog order by rowid desc limit 1").Rows[0];
                Assert.Equal(new object[] { "收银员登录", today }, log.ItemArray);
                SaleScreenTests.OnScreen(page =>
                {
                    Label shown = (Label)page.leftList1.Controls.Find("lbDutyTime", true).Single();
                    Assert.True(shown.Visible);
                    Assert.Equal(today, shown.Text);
                });
            }
            finally
            {
                CreateConnectionString_Base();
                ExecuteNonQuery_Base("update Branch set DutyTimeFlag='0' where Id='0101'", new SQLiteParameter[0]);
                Logins.Login(PosDatabase.OperId, PosDatabase.Password);
            }
        }
    }
}
