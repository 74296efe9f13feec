using System.Data;
using System.Linq;
using System.Windows.Forms;
using BravoVo.SheetInfo.SheetInfoForm;
using BravoVo.UserControls;
using Xunit;

namespace PosScreens.Tests
{
    /// <summary>要货申请's 要货模板 picker over the /posapi stand-in's example seed lists the head office's templates.</summary>
    [Collection("pos")]
    public class EnquiryTemplateTests
    {
        private class Picker : SelectEnquiryTemplate
        {
            public Picker() : base("0001") { }
            public DataGridView Grid { get { return grid; } }
        }

        [Fact]
        public void TemplatePicker_ListsTheExampleTemplateOfTheDeliveryCentre()
        {
            MessageBoxWin.IsAutos = true;
            OrderScreenTests.OverExampleSeed(() =>
            {
                using (var picker = new Picker())
                {
                    picker.Show();
                    Application.DoEvents();
                    DataTable list = (DataTable)picker.Grid.DataSource;
                    Assert.Equal("MB001", (string)Assert.Single(list.Rows.Cast<DataRow>())["Id"]);
                }
            });
        }
    }
}
