using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BravoVo.App_Code;
using BravoVo.MenuSetting;
using BravoVo.SheetInfo;
using BravoVo.SheetInfo.SheetInfoForm;
using BravoVo.UserControls;
using CybeLix;
using JalnoVo;
using PelroTor;
using Xunit;

namespace PosScreens.Tests
{
    /// <summary>要货申请's 智能要货 over the /posapi stand-in's example seed, with its way dialog answered as a cashier does.</summary>
    [Collection("pos")]
    public class AutoReplementTests
    {
        [Fact]
        public void AutoReplement_ListsThePeriodsSales_TheItemsUnderTheirLimit_OrSaysNoneFit()
        {
            MessageBoxWin.IsAutos = true;
            OrderScreenTests.OverExampleSeed(() =>
            {
                string today = DateTime.Today.ToString("yyyy-MM-dd");
                new RetailClient().InsertRetailEntity(new InsertRetailEntityRequest { list = new List<RetailEntity>
                {
                    Sale("RT01012612140100001", today, new[] { "100001", "100002" }, new[] { 3.0, 1.0 }),
                    Sale("RT01012612140100002", today, new[] { "100001" }, new[] { 2.0 })
                } });
                User.oper = new Operator { Id = "1001", BranchId = "0101" };
                SheetAgent.SheetId = "";
                MainMenuForm.isInternet = true;
                BufferList.UpdateSessting("Delivery_EnquiryRequest_MustTemp", "0", false);
                BufferList.reserveItem = new List<Item>(); // loaded at the log-in
                using (var screen = new Sheet_EnquiryRequestInfo())
                {
                    screen.Show();
                    Application.DoEvents();
                    ((TextBox)Field(screen, "txt_DCBranchId")).Text = "[0001]总部";

                    Assert.Equal(new[] { "100001 5", "100002 1" }, Replenish(screen, false, DateTime.Today.AddDays(-7)));
                    // 100002: 36 in the seed, one sold, under its lower limit 40: up to its upper limit 60
                    Assert.Equal(new[] { "100002 25" }, Replenish(screen, true, DateTime.Today));

                    Assert.Equal(new[] { "100002 25" }, Replenish(screen, false, DateTime.Today.AddYears(-1), DateTime.Today.AddYears(-1).AddDays(7)));
                    Assert.Equal("无满足智能要货条件的商品", MessageBoxWin.LastText);
                }
                MainMenuForm.isInternet = false;
            });
        }

        /// <summary>Presses 智能要货 and answers its dialog with the way and dates; the sheet's lines as "item qty".</summary>
        private static string[] Replenish(Sheet_EnquiryRequestInfo screen, bool byStock, DateTime begin, DateTime? end = null)
        {
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                var way = Application.OpenForms.OfType<SelectAutoReplementWay>().FirstOrDefault();
                if (way == null) return;
                timer.Stop();
                ((RadioButton)Field(way, byStock ? "rbStock" : "rbSale")).Checked = true;
                ((DateTimePicker)Field(way, "dtpBegin")).Value = begin;
                ((DateTimePicker)Field(way, "dtpEnd")).Value = end ?? DateTime.Today;
                ((Button)way.AcceptButton).PerformClick();
            };
            timer.Start();
            typeof(Sheet_EnquiryRequestInfo).GetMethod("btn_AutoReplement_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(screen, new object[] { null, EventArgs.Empty });
            timer.Dispose();
            return SheetAgent.ItemListAll.Select(l => l.ItemId + " " + l.ItemQuantity).OrderBy(l => l).ToArray();
        }

        private static object Field(object owner, string name)
        {
            return owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        private static RetailEntity Sale(string id, string day, string[] items, double[] qty)
        {
            return new RetailEntity
            {
                Id = id, BranchId = "0101", BusinessDate = day, Amount = 0,
                Details = items.Select((item, i) => new RetailEntryEntity { SheetId = id, Sequence = i + 1, ItemId = item, ActualQty = qty[i] }).ToList()
            };
        }
    }
}
