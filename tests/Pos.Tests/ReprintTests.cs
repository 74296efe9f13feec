using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BravoVo.App_Code;
using BravoVo.RetailPos;
using BravoVo.UserControls.Btn;
using JalnoVo;
using MiraRen;
using VELTELIX.print;
using Xunit;

namespace Pos.Tests
{
    /// <summary>重打印 (RetailPrint, function 10014): the sale picked in QuerySheet is printed again from the copy that the receipt printer kept.</summary>
    [Collection("pos")]
    public class ReprintTests : SQLiteHelper
    {
        [Fact]
        public void Reprint_PrintsThePickedSaleAgainFromItsSavedReceipt()
        {
            CreateConnectionString_Base();
            ExecuteNonQuery_Base("delete from POSTemplate where Id='7'");
            ExecuteNonQuery_Base("insert into POSTemplate(Id,Name,TemplateWidth,XML,SysDefaultFlag,Memo,TempType) values('7','小票','58',@Xml,'0','',0)", new[] { new SQLiteParameter("@Xml",
                "<template><top_empty><name>上空行</name><value>0</value></top_empty><top_empty><name>下空行</name><value>0</value></top_empty>"
                + "<top_xiao><row>1</row><font>8</font><name>品名</name><value>ItemName</value><valign>left</valign><width>32</width><printFlag>1</printFlag></top_xiao>"
                + "<bottom><name>上空行</name><value>0</value></bottom><bottom><name>下空行</name><value>0</value></bottom></template>") });
            ExecuteNonQuery_Base("delete from SysSetting where Id='PrintType'");
            ExecuteNonQuery_Base("insert into SysSetting(Id,Name,Value) values('PrintType','小票模板','7')");
            BufferList.ResetBufferList();
            Retail sale = new Retail
            {
                Id = "R0101010077777", SellWay = "A", BranchId = "0101", PosId = "01", OperId = PosDatabase.OperId,
                OperDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), Amount = 5, Memo = "",
                RetailEntryList = new List<RetailEntry> { new RetailEntry { ItemId = "100001", ItemName = "矿泉水", BarCode = PosDatabase.Barcode, ActualQty = 1, PrintActualQty = "1", ActualPrice = 5, SubAmt = 5 } },
                RetailPayList = new List<RetailPay> { new RetailPay { PayWay = "A", PayWayName = "现金", SellWay = "A", PayAmt = 5 } },
            };
            CreateConnectionString_Sale();
            ExecuteNonQuery_Sale("insert into Retail(Id,Type,BranchId,SellWay,Amount,SheetIntegralAmt,EarnedReward,BusinessDate,OperId,OperDate,OperBranchId,PosId,VipId) values(@Id,'1','0101','A',5,0,0,@Date,@Oper,@Date,'0101','01','')",
                new[] { new SQLiteParameter("@Id", sale.Id), new SQLiteParameter("@Oper", sale.OperId), new SQLiteParameter("@Date", sale.OperDate) });
            PosPrint printer = new PosPrint();
            printer.RetailEntryToXml(sale, null);
            File.Delete(printer.PrintXmlName);

            SaleScreenTests.OnScreen(page =>
            {
                var picker = new Timer { Interval = 300 };
                picker.Tick += (s, e) =>
                {
                    Form query = Application.OpenForms.OfType<BravoVo.QuerySheet>().FirstOrDefault();
                    if (query == null) return;
                    picker.Stop();
                    DataGridView grid = (DataGridView)query.Controls.Cast<Control>().Single(c => c is DataGridView);
                    grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["Id"].Value == sale.Id).Cells[0];
                    typeof(BravoVo.QuerySheet).GetMethod("btnOk_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(query, new object[] { null, EventArgs.Empty });
                };
                picker.Start();
                typeof(RetailPages).GetMethod("retailFunSelect1_eleFunsClick", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(page, new object[] { new HotKeyButton { labId = "10014" }, EventArgs.Empty });
                picker.Dispose();
            });
            Assert.Contains("矿泉水", File.ReadAllText(printer.PrintXmlName));
        }
    }
}
