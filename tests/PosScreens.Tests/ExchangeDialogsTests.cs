using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BravoVo;
using BravoVo.FuctionForm;
using Xunit;

namespace PosScreens.Tests
{
    /// <summary>换货's dialogs other than the item picker, as shown on screen.</summary>
    [Collection("pos")]
    public class ExchangeDialogsTests
    {
        [Fact]
        public void ExchangeItems_AfterExchangeByReceiptCloses_KeysReachTheForm()
        {
            using (var form = new ExchangeItems(null))
            {
                form.Show();
                for (int i = 0; i < 20; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(50); }
                var timer = new Timer { Interval = 1500 };
                timer.Tick += (s, e) => { timer.Stop(); Application.OpenForms.OfType<ReturnRetail>().First().Close(); };
                timer.Start();
                typeof(ExchangeItems).GetMethod("imageButton1_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { null, null });
                for (int i = 0; i < 20; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(50); }
                Assert.True(form.ContainsFocus);
            }
        }
    }
}
