using System.Data.SQLite;
using BravoVo.RetailPos;
using JalnoVo;
using MiraRen;
using Xunit;

namespace Pos.Tests
{
    /// <summary>The sale screen's 会员 function reprices the lines already on the sale when the member changes.</summary>
    [Collection("pos")]
    public class MemberRepriceTests
    {
        [Fact]
        public void ClearingTheMember_PutsAPlainLineBackToTheRetailPrice()
        {
            SQLiteHelper.CreateConnectionString_Base();
            SQLiteHelper.ExecuteNonQuery_Base("insert or replace into VipCls(Id,Name,PreferentialFlag,PreferentialType,PriceType,Discount,SavingFlag,VipClsCardFlag) values(@Id,'测试会员','1','0','1',1,'0','0')", new[] { new SQLiteParameter("@Id", "T9") });
            SaleScreenTests.OnScreen(page =>
            {
                page.leftList1.ItemListPanel.Controls.Clear();
                page.SetVipMain(new Vip { Id = "T9000001", VipClsId = "T9" });
                SaleScreenTests.Scan(page, PosDatabase.Barcode);
                Assert.Equal(4.80, Assert.Single(SaleScreenTests.Lines(page)).ItemSellprice);
                SaleScreenTests.Answering("是", SaleScreenTests.Server(page).SetVip);
                Assert.Null(page.VipMain);
                Assert.Equal(5.00, Assert.Single(SaleScreenTests.Lines(page)).ItemSellprice);
            });
        }
    }
}
