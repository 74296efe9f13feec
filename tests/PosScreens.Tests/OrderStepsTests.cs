using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using BravoVo.OnlineOrder;
using BravoVo.UserControls;
using CybeLix;
using Xunit;

namespace PosScreens.Tests
{
    /// <summary>订单管理 over the /posapi stand-in's example seed: 待处理订单's 退出 closes the window, and a
    /// delivery completed at the head office leaves the 送货单 list.</summary>
    [Collection("pos")]
    public class OrderStepsTests
    {
        [Fact]
        public void PendingPageExitButton_ClosesOrderMain()
        {
            OrderScreenTests.OverExampleSeed(() =>
            {
                var form = new OrderMain(null);
                var tabs = (TabControl)form.Controls[0];
                tabs.SelectedIndex = 3;
                form.Show();
                Application.DoEvents();
                var exit = (UButton)typeof(OnlineOrderPending).GetField("btnEsc", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(tabs.TabPages[3].Controls[0]);
                typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(exit, new object[] { EventArgs.Empty });

                Assert.True(form.IsDisposed);
            });
        }

        [Fact]
        public void CompletedDelivery_LeavesTheDeliveryList()
        {
            OrderScreenTests.OverExampleSeed(() =>
            {
                var retail = new RetailEntity { Id = "RO0101261213001", VoucherId = "WX2612130001", DeliveryNoteList = new List<DeliveryNoteEntity> { new DeliveryNoteEntity { Id = "SD0101261213001", Status = "3" } } };
                Assert.Equal("1", new RetailClient().UpdateOnDeliveryStatus(new UpdateOnDeliveryStatusRequest { Retail = retail, PayFlag = "1" }));

                Assert.DoesNotContain(new OnlineClient().GetOnlineDeliveryLst("0101"), n => n.Id == "SD0101261213001");
            });
        }
    }
}
