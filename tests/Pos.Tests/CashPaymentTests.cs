using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BravoVo;
using BravoVo.App_Code;
using BravoVo.MessageQueue;
using BravoVo.RetailPos;
using BravoVo.RetailPos.RetailPosForm;
using BravoVo.UserControls.RetailPos;
using BravoVo.UserControls.UserControlPay;
using DorraVik;
using JalnoVo;
using PelroTor;
using Xunit;

namespace Pos.Tests
{
    /// <summary>
    /// Checkout as RetailPageServer.Payment runs it around the payment form. The form's Load starts
    /// with the km_enc.dll check (AntiPlug), which stays in force and ends the process here; the
    /// test begins behind it: the form is created but not shown, and its post-check steps run as
    /// Load and the Enter key would run them (tender list, cash tender, amount booked). The sale
    /// is then saved and queued for printing as Payment does once the form returns OK.
    /// </summary>
    [Collection("pos")]
    public class CashPaymentTests
    {
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;

        [Fact]
        public void CashPaymentWithChange_SavesTheSaleAndItsPayLineAndQueuesItForPrinting()
        {
            SaleScreenTests.OnScreen(page =>
            {
                page.leftList1.ItemListPanel.Controls.Clear();
                SaleScreenTests.Scan(page, PosDatabase.Barcode);
                RetailPageServer server = SaleScreenTests.Server(page);
                Retail retail = new Retail { DutyTime = BravoVo.App_Code._SysSetting.DutyTime, PosId = User.posId };
                server.RetailSale(retail);
                Assert.Equal(5.00, retail.Amount);

                using (PayMentForm form = new PayMentForm { SaveRetail = retail, FirstPayId = "A" })
                {
                    form.TotalMoney = retail.Amount.ToString("f2");
                    typeof(PayMentForm).GetMethod("InitPayMent", Any).Invoke(form, null);
                    form.UpdateRealPay("A");
                    PayBase cash = (PayBase)typeof(PayMentForm).GetField("theRealPayControl", Any).GetValue(form);
                    cash.Money = "20";
                    form.OnEnterPayKeyAction();
                    Assert.Equal(System.Windows.Forms.DialogResult.OK, form.DialogResult);
                }

                Assert.True(new RetailBLL().InsertRetail(retail, page.vipCashFlowList));
                OrderProcessServer.BuidOrder(retail, null, null, null, TempRetail.Sellwaystr, 0);

                DataTable sale = PosDatabase.Sale("select Amount,SellWay,DutyTime from Retail where Id=@Id", new SQLiteParameter("@Id", retail.Id));
                Assert.Equal(5.00, System.Convert.ToDouble(((DataRow)Assert.Single(sale.Rows))["Amount"]));
                // the duty date the log-in set
                Assert.Equal(System.DateTime.Now.ToString("yyyy-MM-dd"), sale.Rows[0]["DutyTime"]);
                DataTable pays = PosDatabase.Sale("select PayWay,SellWay,PayAmt from RetailPay where SheetId=@Id order by Sequence", new SQLiteParameter("@Id", retail.Id));
                Assert.Equal(2, pays.Rows.Count);
                Assert.Equal(new object[] { "A", "A", 20.00 }, new object[] { pays.Rows[0]["PayWay"], pays.Rows[0]["SellWay"], System.Convert.ToDouble(pays.Rows[0]["PayAmt"]) });
                Assert.Equal(new object[] { "A", "D", 15.00 }, new object[] { pays.Rows[1]["PayWay"], pays.Rows[1]["SellWay"], System.Convert.ToDouble(pays.Rows[1]["PayAmt"]) });

                IEnumerable queued = (IEnumerable)typeof(PrintQueueInstance).BaseType.GetField("fQueue", Any).GetValue(PrintQueueInstance.Instance());
                Assert.Contains(queued.Cast<OrderProcessModel>(), m => m.temretail.Id == retail.Id);
            });
        }

        /// <summary>有数 member sale with a locked coupon: the coupon's write-off at checkout fails (the member service does not answer), so the sale is not completed.</summary>
        [Fact]
        public void YsCouponWriteOff_Failing_DoesNotCompleteTheSale()
        {
            SaleScreenTests.OnScreen(page =>
            {
                string address = CybeLix.ClientGlobal.BaseAddress, key = User.loginKey;
                User.Retail_OpenYs = true;
                User.loginKey = "K1";
                CybeLix.ClientGlobal.BaseAddress = "http://127.0.0.1:" + PosScreens.Tests.HeadOffice.FreePort();
                try
                {
                    Retail retail = new Retail { Id = "R0101010000009", PosId = User.posId, RetailEntryList = new List<RetailEntry>() };
                    CybeLix.YsCalcCouponDeductionMoney locked = new CybeLix.YsCalcCouponDeductionMoney { coupon = new List<CybeLix.YSCalcCouponCouponItem> { new CybeLix.YSCalcCouponCouponItem { couponId = 7 } } };
                    using (PayMentForm form = new PayMentForm { SaveRetail = retail, FirstPayId = "A", theVip = new Vip { userId = "U1" }, Couponresult = locked })
                    {
                        form.TotalMoney = "5.00";
                        typeof(PayMentForm).GetMethod("InitPayMent", Any).Invoke(form, null);
                        form.UpdateRealPay("A");
                        ((PayBase)typeof(PayMentForm).GetField("theRealPayControl", Any).GetValue(form)).Money = "5.00";
                        form.OnEnterPayKeyAction();
                        Assert.Equal(System.Windows.Forms.DialogResult.Cancel, form.DialogResult);
                    }
                }
                finally
                {
                    User.Retail_OpenYs = false;
                    User.loginKey = key;
                    CybeLix.ClientGlobal.BaseAddress = address;
                    TempRetail.DeleteAllRetailPay();
                }
            });
        }

        [Fact]
        public void QuickCashButtons_ForAnAmountOverAHundred_OfferTheNextBillsWithTheHundredsAdded()
        {
            using (AuthShowMoney quickCash = new AuthShowMoney())
            {
                quickCash.AuthReckonAmt(135m);
                Assert.Equal(new[] { "135", "140", "150", "200" }, new[] { "baseNum1", "baseNum2", "baseNum3", "baseNum4" }
                    .Select(n => ((BravoVo.Common.BaseNum)quickCash.Controls.Find(n, true)[0]).Key));
            }
        }

        /// <summary>积分换购 at checkout (selectPromotionItem): 3 units picked against two lines of the item (5 and 4) redeem 3 units, not 3 on each line.</summary>
        [Fact]
        public void PointsRedemption_RedeemsOnlyThePickedQuantity()
        {
            SaleScreenTests.OnScreen(page =>
            {
                page.vipMain = new Vip { Id = "T9000001", Integral = 1000 };
                List<ItemSellDetailEntry> lines = new List<ItemSellDetailEntry>();
                foreach (double qty in new[] { 5.0, 4.0 })
                {
                    lines.Add(new ItemSellDetailEntry { ItemId = "100001", ItemBarcode = PosDatabase.Barcode, ItemName = "矿泉水", ItemQuantity = qty, ItemSellprice = 5 });
                }
                ItemSellDetailEntry offer = new ItemSellDetailEntry { ItemId = "100001", ItemBarcode = PosDatabase.Barcode, ItemName = "矿泉水", ItemQuantity = 5,
                    ItemSellprice = 1, PromotionIntegral = 10, PromotionHidden = "PI01", AllPromotionSheet = "PI01" };
                using (selectPromotionItem dialog = new selectPromotionItem(lines, page, new List<ItemSellDetailEntry> { offer }))
                {
                    // the designer names the barcode column "itemBarcode" and the code reads "ItemBarcode": .NET finds a
                    // column by name in any case, Mono only in the same case
                    ((DataGridView)dialog.Controls.Find("dataGridView1", true)[0]).Columns["itemBarcode"].Name = "ItemBarcode";
                    Timer timer = new Timer { Interval = 300 };
                    timer.Tick += (s, e) =>
                    {
                        timer.Stop();
                        DataGridView grid = (DataGridView)dialog.Controls.Find("dataGridView1", true)[0];
                        grid.Rows[0].Cells["IsOK"].Value = true;
                        grid.Rows[0].Cells["ItemQuantity"].Value = "3";
                        typeof(selectPromotionItem).GetMethod("Ok", Any).Invoke(dialog, null);
                    };
                    timer.Start();
                    Assert.Equal(DialogResult.OK, dialog.ShowDialog());
                    Assert.Equal(3, selectPromotionItem.ItemListTemp.Where(l => l.ItemPriceStatus == ItemElePriceStatus.V).Sum(l => l.ItemQuantity));
                    Assert.Equal(9, selectPromotionItem.ItemListTemp.Sum(l => l.ItemQuantity));
                }
            });
        }

        /// <summary>支付宝 (PayZFB) by payment code: the worker's call fails at once (no gateway here) and its close of the wait dialog ends the dialog, so the till is free again.</summary>
        [Fact]
        public void AlipayCodePayment_FailingAtOnce_ClosesTheWaitDialog()
        {
            SaleScreenTests.OnScreen(page =>
            {
                using (PayMentForm form = new PayMentForm { SaveRetail = new Retail(), FirstPayId = "A" })
                using (PayZFB alipay = new PayZFB(form))
                {
                    form.TheOweAmt = "5.00";
                    alipay.Money = "5.00";
                    ((System.Windows.Forms.TextBox)typeof(PayZFB).GetField("txtNum", Any).GetValue(alipay)).Text = "281234567890123456";
                    bool stuck = false;
                    Timer guard = new Timer { Interval = 5000 };
                    guard.Tick += (s, e) =>
                    {
                        guard.Stop();
                        foreach (InPayShowMess wait in Application.OpenForms.OfType<InPayShowMess>().ToList())
                        {
                            stuck = true;
                            wait.DialogResult = DialogResult.Cancel;
                        }
                    };
                    guard.Start();
                    Assert.True(alipay.After_Save());
                    guard.Stop();
                    Assert.False(stuck, "the wait dialog stayed open");
                }
            });
        }

        /// <summary>享钱 refund (PayEvtatix.Refund): the refund call answers a failure, the status query then finds the refund made; the refund is booked on the return.</summary>
        [Fact]
        public void EvtatixRefund_ConfirmedByTheStatusQuery_IsBookedOnTheReturn()
        {
            SaleScreenTests.OnScreen(page =>
            {
                PosDatabase.Exec("insert into Payment(Id,Name,PosFlag) values('XQ','享钱支付','1')");
                BufferList.clearPaymentList();
                BufferList.LoadEvtatixPayment();
                Retail retail = new Retail { UniquenessStr = "TK0101010001", PosId = User.posId, Amount = -5 };
                try
                {
                    using (PayMentForm form = new PayMentForm { SaveRetail = retail, FirstPayId = "A", theSellway = eSellway.退货 })
                    {
                        form.TotalMoney = "-5.00";
                        typeof(PayMentForm).GetMethod("InitPayMent", Any).Invoke(form, null);
                        form.UpdateRealPay("XQ");
                        PayBase evtatix = (PayBase)typeof(PayMentForm).GetField("theRealPayControl", Any).GetValue(form);
                        evtatix.Money = "5.00";
                        List<ZFBRetailEntry> paid = new List<ZFBRetailEntry> { new ZFBRetailEntry { OnlineTradeNo = "2024050100001", FundBills = "享钱支付", PayAmt = 5 } };
                        typeof(PayEvtatix).GetMethod("Refund", Any).Invoke(evtatix, new object[] { paid, "KEY", form.theMainId });
                        Assert.False(form.IsCanExit);
                        Assert.Contains(form.RetailPayList, p => p.PayWay == "XQ" && p.PayAmt == -5);
                    }
                }
                finally
                {
                    PosDatabase.Exec("delete from Payment where Id='XQ'");
                    BufferList.clearPaymentList();
                    BufferList.EvtatixPaymentList = null;
                    TempRetail.DeleteAllRetailPay();
                }
            });
        }
    }
}
