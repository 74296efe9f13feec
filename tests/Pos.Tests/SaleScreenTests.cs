using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BravoVo.RetailPos;
using BravoVo.UserControls;
using BravoVo.UserControls.RetailPos;
using Xunit;

namespace Pos.Tests
{
    /// <summary>
    /// The sale screen as the main window opens it after the log-in (MainMenuForm.OpenRetailPage),
    /// fed codes through its input box as the scanner types them (text, then Enter).
    /// </summary>
    [Collection("pos")]
    public class SaleScreenTests
    {
        /// <summary>The button a program message box is answered with (its text); none: the box is closed with OK.</summary>
        public static string Press;

        /// <summary>Runs the steps on a UI thread with the screen shown; any program message box is closed and its text kept.</summary>
        public static void OnScreen(Action<RetailPages> steps)
        {
            Exception error = null;
            Thread thread = new Thread(() =>
            {
                RetailPages page = null;
                System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer { Interval = 200 };
                closer.Tick += (s, e) =>
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Name == "MessageBoxWin").ToList())
                    {
                        Button button = f.Controls.Cast<Control>().SelectMany(c => c.Controls.OfType<Button>()).FirstOrDefault(b => b.Text == Press);
                        if (button != null) button.PerformClick();
                        else f.DialogResult = DialogResult.OK;
                    }
                };
                try
                {
                    closer.Start();
                    page = new RetailPages();
                    try
                    {
                        page.Show();
                    }
                    catch (EntryPointNotFoundException)
                    {
                        // Shown ends by taking the focus through user32 (SetForegroundWindow), which
                        // Mono does not have; in the program that lands in Application.ThreadException.
                    }
                    for (int i = 0; i < 10; i++) { Application.DoEvents(); Thread.Sleep(50); }
                    steps(page);
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                finally
                {
                    closer.Stop();
                    if (page != null) page.Dispose();
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Assert.True(thread.Join(TimeSpan.FromMinutes(2)), "the sale screen did not finish");
            if (error != null) throw new Exception("on the sale screen: " + error, error);
        }

        public static void Scan(RetailPages page, string code)
        {
            System.Windows.Forms.TextBox box = (System.Windows.Forms.TextBox)typeof(RetailPages).GetField("InputItemTxt", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(page);
            box.Text = code;
            typeof(RetailPages).GetMethod("InputItemTxt_KeyPress", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(page, new object[] { box, new KeyPressEventArgs((char)13) });
            Application.DoEvents();
        }

        public static ItemSellDetailEntry[] Lines(RetailPages page)
        {
            return page.leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>().ToArray();
        }

        /// <summary>The screen's own RetailPageServer, which its function buttons call.</summary>
        public static BravoVo.RetailPos.RetailPosForm.RetailPageServer Server(RetailPages page)
        {
            return (BravoVo.RetailPos.RetailPosForm.RetailPageServer)typeof(RetailPages).GetProperty("retailPageServer", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(page);
        }

        /// <summary>Runs the call with each program message box answered by the button named press.</summary>
        public static void Answering(string press, Action call)
        {
            Press = press;
            try
            {
                call();
            }
            finally
            {
                Press = null;
            }
        }

        [Fact]
        public void ScannedBarcode_AddsALinePricedFromTheDatabase()
        {
            OnScreen(page =>
            {
                page.leftList1.ItemListPanel.Controls.Clear();
                Scan(page, PosDatabase.Barcode);
                ItemSellDetailEntry line = Assert.Single(Lines(page));
                Assert.Equal("100001", line.ItemId);
                Assert.Equal("矿泉水", line.ItemName);
                Assert.Equal(5.00, line.ItemSellprice);
                Assert.Equal(1, line.ItemQuantity);
                Assert.Equal(5.00, line.ItemPriceSum);
            });
        }

        [Fact]
        public void Bundle_WhoseRoundingSplitsOffOneUnit_ChargesThatLineForOneUnit()
        {
            // three at 5.00 for 14.00: 4.67 each comes to 14.01, so one unit is split off at 4.66
            PosDatabase.Exec(@"insert into Promotion(Id,PromotionFun,PromotionModel,BranchId,VipClsId,BeginDate,EndDate,PromotionFlag,PromotionDayType,WeekdayStr,BeginTime,EndTime,EffectFlag,ApproveFlag,ApproveDate)
                   values('PB01','53','7','','','2000-01-01 00:00:00','2099-12-31 00:00:00','0','0','1111111','0000','2359',1,1,'2024-01-01')");
            PosDatabase.Exec("insert into PromotionEntry(SheetId,ItemId,Barcode,EffectFlag) values('PB01','100001',@B,'1')", new System.Data.SQLite.SQLiteParameter("@B", PosDatabase.Barcode));
            PosDatabase.Exec("insert into PromotionRulesEntry(FlowId,SheetId,Sequence,ItemCount,Amt) values(1,'PB01',1,3,14)");
            MiraRen.PromotionDao.PromotionWayDt = null;
            try
            {
                OnScreen(page =>
                {
                    page.leftList1.ItemListPanel.Controls.Clear();
                    Scan(page, PosDatabase.Barcode);
                    Lines(page)[0].ItemQuantity = 3;
                    Server(page).ItemByGroup();
                    ItemSellDetailEntry split = Assert.Single(Lines(page), l => l.ItemQuantity == 1);
                    Assert.Equal(4.66, split.ItemSellprice, 2);
                    Assert.Equal(4.66, split.ItemPriceSum, 2);
                });
            }
            finally
            {
                PosDatabase.Exec("delete from PromotionRulesEntry where SheetId='PB01'");
                PosDatabase.Exec("delete from PromotionEntry where SheetId='PB01'");
                PosDatabase.Exec("delete from Promotion where Id='PB01'");
                MiraRen.PromotionDao.PromotionWayDt = null;
            }
        }

        [Fact]
        public void WholeSaleCancel_ReturnKeepsTheSale_ConfirmClearsIt()
        {
            OnScreen(page =>
            {
                // no unknown codes scanned before (those ask for a grant first)
                BravoVo.App_Code.BufferList.SheetErrorCount = 0;
                page.leftList1.ItemListPanel.Controls.Clear();
                Scan(page, PosDatabase.Barcode);
                Answering("返回", Server(page).RetailCancel);
                Assert.Single(Lines(page));
                Answering("确定", Server(page).RetailCancel);
                Assert.Empty(Lines(page));
            });
        }

        [Fact]
        public void LineMoreButton_OpensTheLinesFunctions_WhoseDeleteRemovesTheLine()
        {
            OnScreen(page =>
            {
                page.leftList1.ItemListPanel.Controls.Clear();
                Scan(page, PosDatabase.Barcode);
                ItemSellDetailEntry line = Assert.Single(Lines(page));
                MethodInfo click = typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic);
                click.Invoke(line.labManage, new object[] { EventArgs.Empty });
                Assert.True(line.panManage.Visible);
                click.Invoke(line.panManage.Controls.Find("m10005", false).Single(), new object[] { EventArgs.Empty });
                Assert.Empty(Lines(page));
            });
        }

        [Fact]
        public void ChangePrice_ShowsTheLinesPriceInItsBoxes_AndSetsTheNewPrice()
        {
            OnScreen(page =>
            {
                page.leftList1.ItemListPanel.Controls.Clear();
                Scan(page, PosDatabase.Barcode);
                string shown = null;
                var typist = new System.Windows.Forms.Timer { Interval = 300 };
                typist.Tick += (s, e) =>
                {
                    BravoVo.ChangePrice change = Application.OpenForms.OfType<BravoVo.ChangePrice>().FirstOrDefault();
                    if (change == null || !change.Visible) return;
                    typist.Stop();
                    var price = (BravoVo.UserControls.TextBox.TextBoxFall)change.Controls.Find("txtPrice", true)[0];
                    // the box's text is drawn only where its inner text box lies inside it (after the form's scaling)
                    shown = price.ClientRectangle.Contains(price.textBox.Bounds) ? price.Text : null;
                    price.Text = "6";
                    change.Controls.Find("txtSumPrice", true)[0].Text = "6";
                    MethodInfo ok = typeof(BravoVo.ChangePrice).GetMethod("labEnd_Click", BindingFlags.Instance | BindingFlags.NonPublic);
                    for (int i = 0; i < 2 && change.Visible; i++) ok.Invoke(change, new object[] { null, EventArgs.Empty });
                };
                typist.Start();
                typeof(RetailPages).GetMethod("retailFunSelect1_eleFunsClick", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(page, new object[] { new BravoVo.UserControls.Btn.HotKeyButton { labId = "10003" }, EventArgs.Empty });
                typist.Dispose();
                Assert.Equal("5", shown);
                Assert.Equal(6.00, Assert.Single(Lines(page)).ItemSellprice);
            });
        }

        [Fact]
        public void ItemSearch_FindsTheItemByName_AndItsPickAddsTheLine()
        {
            OnScreen(page =>
            {
                page.leftList1.ItemListPanel.Controls.Clear();
                var picker = new System.Windows.Forms.Timer { Interval = 300 };
                picker.Tick += (s, e) =>
                {
                    BravoVo.QueryItem query = Application.OpenForms.OfType<BravoVo.QueryItem>().FirstOrDefault();
                    if (query == null) return;
                    picker.Stop();
                    query.Controls.Find("txtFilter", true)[0].Text = "矿泉水";
                    query.QueryList("RetailPos");
                    DataGridView grid = (DataGridView)query.Controls.Find("dgvInfo", true)[0];
                    grid.Rows[0].Selected = true;
                    query.GetSelectItem();
                };
                picker.Start();
                typeof(RetailPages).GetMethod("retailFunSelect1_eleFunsClick", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(page, new object[] { new BravoVo.UserControls.Btn.HotKeyButton { labId = "10013" }, EventArgs.Empty });
                picker.Dispose();
                Assert.Equal("100001", Assert.Single(Lines(page)).ItemId);
            });
        }

        [Fact]
        public void FreshFoodLabel_DecodesToItsItemWeightAndAmount()
        {
            OnScreen(page =>
            {
                page.leftList1.ItemListPanel.Controls.Clear();
                // 22 | 10002 | 01234 (1.234 kg) | check digit
                Scan(page, "2210002012347");
                ItemSellDetailEntry line = Assert.Single(Lines(page));
                Assert.Equal("100002", line.ItemId);
                Assert.Equal(1.234, line.ItemQuantity);
                Assert.Equal(20.00, line.ItemSellprice);
                Assert.Equal(24.68, line.ItemPriceSum);
            });
        }

        [Fact]
        public void ItemOnASpecialPriceSheet_IsSoldAtThePromotionPrice()
        {
            OnScreen(page =>
            {
                page.leftList1.ItemListPanel.Controls.Clear();
                Scan(page, PosDatabase.PromotionBarcode);
                ItemSellDetailEntry line = Assert.Single(Lines(page));
                Assert.Equal("100003", line.ItemId);
                Assert.Equal(8.00, line.RetailPrice);
                Assert.Equal(6.50, line.ItemSellprice);
                Assert.Equal("1", line.PromotionFlag);
            });
        }

        [Fact]
        public void Giveaway_MarkedThenUndone_SellsTheLineAtItsPriceAgain()
        {
            OnScreen(page =>
            {
                page.leftList1.ItemListPanel.Controls.Clear();
                Scan(page, PosDatabase.Barcode);
                ItemSellDetailEntry line = Assert.Single(Lines(page));
                Server(page).ItemPresent();
                Assert.Equal(0, line.ItemPriceSum);
                Server(page).ItemPresent();
                Assert.Equal(5.00, line.ItemSellprice);
                Assert.Equal(5.00, line.ItemPriceSum);
            });
        }

        [Fact]
        public void UnknownBarcode_IsRefusedWithTheProgramsMessage()
        {
            OnScreen(page =>
            {
                page.leftList1.ItemListPanel.Controls.Clear();
                Scan(page, "6909999999999");
                Assert.Empty(Lines(page));
                Assert.Equal("此商品不存在。", MessageBoxWin.LastText);
            });
        }
    }
}
