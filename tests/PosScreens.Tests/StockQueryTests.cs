using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BravoVo;
using BravoVo.MenuSetting;
using CybeLix;
using PelroTor;
using Xunit;

namespace PosScreens.Tests
{
    /// <summary>库存查询 against what was sold.</summary>
    [Collection("pos")]
    public class StockQueryTests
    {
        [Fact]
        public void StockQuery_TakesTheUploadedSalesOffTheStock()
        {
            User.userId = "1001";
            MainMenuForm.isInternet = true;
            try
            {
                OrderScreenTests.OverExampleSeed(() =>
                {
                    new RetailClient().InsertRetailEntity(new InsertRetailEntityRequest
                    {
                        list = new List<RetailEntity> { new RetailEntity { Id = "1261214000001", BranchId = "0101", SellWay = "A", Amount = 4,
                            Details = new List<RetailEntryEntity> { new RetailEntryEntity { ItemId = "100001", ActualQty = 2, UnitFactor = 1, SubAmt = 4 } } } }
                    });
                    using (var screen = new QueryStock())
                    {
                        BindingFlags any = BindingFlags.Instance | BindingFlags.NonPublic;
                        ((TextBox)typeof(QueryStock).GetField("txtItem", any).GetValue(screen)).Text = "100001";
                        typeof(QueryStock).GetMethod("Search", any).Invoke(screen, null);
                        DataGridView grid = (DataGridView)typeof(QueryStock).GetField("dgvStock", any).GetValue(screen);
                        DataGridViewRow store = grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["BranchName"].Value == "一号门店");
                        Assert.Equal(118.0, System.Convert.ToDouble(store.Cells["StockQty"].Value));
                    }
                });
            }
            finally
            {
                MainMenuForm.isInternet = false;
            }
        }
    }
}
