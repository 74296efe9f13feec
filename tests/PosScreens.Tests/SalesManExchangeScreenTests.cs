using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BravoVo;
using BravoVo.FuctionForm;
using MiraRen;
using Xunit;

namespace PosScreens.Tests
{
    /// <summary>The salesman pick (功能项 → 营业员) and the exchange (换货) dialogs as shown on screen.</summary>
    [Collection("pos")]
    public class SalesManExchangeScreenTests : SQLiteHelper
    {
        private static void Settle()
        {
            for (int i = 0; i < 20; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(50); }
        }

        [Fact]
        public void SelectSalesMan_ListIsDrawnAbovePageBorder()
        {
            var list = new List<JalnoVo.Assistant> { new JalnoVo.Assistant { Id = "1002", Name = "送货员一" }, new JalnoVo.Assistant { Id = "", Name = "无" } };
            using (var form = new SelectSalesMan(list))
            {
                form.Show();
                Settle();
                Control box = form.Controls.Find("panAssistCon", true)[0];
                Point empty = box.PointToScreen(new Point(box.Width / 2, box.Height - 20));
                using (var shot = new Bitmap(1, 1))
                {
                    using (Graphics g = Graphics.FromImage(shot)) g.CopyFromScreen(empty, Point.Empty, new Size(1, 1));
                    Assert.Equal(Color.White.ToArgb(), shot.GetPixel(0, 0).ToArgb());
                }
            }
        }

        [Fact]
        public void ExchangeItems_ConfirmButtonLiesInsideTheForm()
        {
            using (var form = new ExchangeItems(null))
            {
                form.Show();
                Settle();
                Control ok = form.Controls.Find("btn_ok", true)[0];
                Assert.True(form.RectangleToScreen(form.ClientRectangle).Contains(ok.RectangleToScreen(ok.ClientRectangle)));
            }
        }

        [Fact]
        public void ExchangeItems_AfterTheItemPickerCloses_KeysReachTheForm()
        {
            CreateConnectionString_Base();
            using (var form = new ExchangeItems(null))
            {
                form.Show();
                Settle();
                var timer = new Timer { Interval = 1500 };
                timer.Tick += (s, e) => { timer.Stop(); Application.OpenForms.OfType<QueryItem>().First().Close(); };
                timer.Start();
                typeof(ExchangeItems).GetMethod("btn_selectItem_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { null, null });
                Settle();
                Assert.True(form.ContainsFocus);
            }
        }
    }
}
