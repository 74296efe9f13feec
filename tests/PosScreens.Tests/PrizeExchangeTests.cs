using System;
using System.Data.SQLite;
using System.Windows.Forms;
using BravoVo.FuctionForm;
using BravoVo.MenuSetting;
using BravoVo.UserControls;
using MiraRen;
using PelroTor;
using Xunit;

namespace PosScreens.Tests
{
    /// <summary>Prize exchange (FrmPrizeItemItem): a scanned prize code finds the prize and the item it gives out.</summary>
    [Collection("pos")]
    public class PrizeExchangeTests : SQLiteHelper
    {
        /// <summary>The prize window with the cashier's keys (Enter searches, F3 confirms).</summary>
        private class PrizeScreen : FrmPrizeItemItem
        {
            public void Press(Keys key)
            {
                Message m = Message.Create(Handle, 0x100, (IntPtr)key, IntPtr.Zero);
                ProcessCmdKey(ref m, key);
            }

            public void Scan(string code)
            {
                Controls.Find("QuantityTxt", true)[0].Text = code;
            }
        }

        /// <summary>Prizes PZ01 (保温杯 200001, change factor 2) and PZ02 (雨伞 200002, change factor 3), and an offline cashier.</summary>
        private static void SeedPrizes()
        {
            CreateConnectionString_Base();
            ExecuteNonQuery_Base("delete from PrizeItem");
            ExecuteNonQuery_Base("delete from Item where Id in ('200001','200002')");
            ExecuteNonQuery_Base("insert or ignore into Unit(Id,Name) values('U1','个')");
            ExecuteNonQuery_Base(@"insert into Item(Id,Barcode,Name,UnitId,RetailPrice,VipPrice,ItemStatus,StockFlag,FreshFlag,ValuationFlag,POSSalesFlag,DisplayObsoleteFlag,ParentId,ItemClsId)
                                   values('200001','6900000002001','保温杯','U1',30.00,30.00,'0','1','0','0','1','0','','01'),
                                         ('200002','6900000002002','雨伞','U1',20.00,20.00,'0','1','0','0','1','0','','01')");
            ExecuteNonQuery_Base(@"insert into PrizeItem(Id,Barcode,ItemName,AddMoneyChange,ChangeItemId,ChangeFactor,ItemType,ItemStatus)
                                   values('PZ01','PZ01','积分换保温杯',0,'200001',2,'兑换商品','0'),('PZ02','PZ02','积分换雨伞',0,'200002',3,'兑换商品','0')");
            MainMenuForm.isInternet = false;
            User.posBranchId = User.posStorageId = "0101";
            User.userId = "1001";
            User.oper = new JalnoVo.Operator { Id = "1001", Name = "收银员", BranchId = "0101" };
            MessageBoxWin.IsAutos = true;
        }

        [Fact]
        public void ScannedPrizeCode_ShowsItsItemAndSavesTheExchangeSale()
        {
            SeedPrizes();

            using (var screen = new PrizeScreen())
            {
                screen.Show();
                screen.Scan("6900000002001");
                screen.Press(Keys.Enter);

                Assert.Equal("200001", screen.Controls.Find("labItemId", true)[0].Text);
                Assert.Equal("保温杯", screen.Controls.Find("labItemName", true)[0].Text);
                Assert.Equal("1", screen.Controls.Find("txtQty", true)[0].Text);
                // one exchange gives out the prize's change factor of its item
                Assert.Equal(2m, decimal.Parse(screen.Controls.Find("labSum", true)[0].Text));

                // confirming saves the exchange sale offline: the prize item line, nothing to pay
                CreateConnectionString_Sale();
                ExecuteNonQuery_Sale("delete from RetailEntry where ItemId='200001'");
                screen.Press(Keys.F3);
                Assert.Equal(2.0, Convert.ToDouble(ExecuteScalar_Sale("select ActualQty from RetailEntry e join Retail r on r.Id=e.SheetId where e.ItemId='200001' and r.Memo='兑换商品'")));
            }
        }

        [Fact]
        public void PrizeScannedAfterAnother_ShowsAndSavesItsOwnChangeFactor()
        {
            SeedPrizes();

            using (var screen = new PrizeScreen())
            {
                screen.Show();
                screen.Scan("6900000002001");
                screen.Press(Keys.Enter);
                screen.Scan("6900000002002");
                screen.Press(Keys.Enter);

                Assert.Equal("200002", screen.Controls.Find("labItemId", true)[0].Text);
                Assert.Equal(3m, decimal.Parse(screen.Controls.Find("labSum", true)[0].Text));
                CreateConnectionString_Sale();
                ExecuteNonQuery_Sale("delete from RetailEntry where ItemId='200002'");
                screen.Press(Keys.F3);
                Assert.Equal(3.0, Convert.ToDouble(ExecuteScalar_Sale("select ActualQty from RetailEntry e join Retail r on r.Id=e.SheetId where e.ItemId='200002' and r.Memo='兑换商品'")));
            }
        }
    }
}
