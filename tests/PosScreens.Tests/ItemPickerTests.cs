using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BravoVo;
using BravoVo.MainMenu.SystemSetting;
using BravoVo.MenuSetting;
using BravoVo.UserControls;
using DorraVik;
using JalnoVo;
using MiraRen;
using PelroTor;
using Xunit;

namespace PosScreens.Tests
{
    /// <summary>The item picker (QueryItemDisplay) in its display-set mode, as the hidden-item range dialog opens it.</summary>
    [Collection("pos")]
    public class ItemPickerTests : SQLiteHelper
    {
        private static void SeedItems(int count)
        {
            CreateConnectionString_Base();
            ExecuteNonQuery_Base("delete from Item where Id like '31%'");
            ExecuteNonQuery_Base("delete from ItemOrClsDisplay");
            ExecuteNonQuery_Base("insert or ignore into Unit(Id,Name) values('U1','个')");
            ExecuteNonQuery_Base("delete from Branch where Id='0101'");
            ExecuteNonQuery_Base("insert into Branch(Id,Name,ManageScope) values('0101','一店','')");
            ExecuteNonQuery_Base("delete from ItemCls where Id='31'");
            ExecuteNonQuery_Base("insert into ItemCls(Id,Name,ParentId,PosSale) values('31','陈列测试','','0')");
            for (int i = 0; i < count; i++)
            {
                ExecuteNonQuery_Base(string.Format(@"insert into Item(Id,Barcode,Name,UnitId,RetailPrice,VipPrice,ItemStatus,StockFlag,FreshFlag,ValuationFlag,POSSalesFlag,DisplayObsoleteFlag,ParentId,ItemClsId)
                                   values('31{0:0000}','69031{0:0000}','陈列{0}','U1',5.00,5.00,'0','1','0','0','1','0','','31')", i));
            }
            MainMenuForm.isInternet = false;
            User.posBranchId = User.posStorageId = "0101";
            MessageBoxWin.IsAutos = true;
        }

        private static void Search(QueryItemDisplay picker)
        {
            picker.Controls.Find("txtFilter", true)[0].Text = "陈列";
            picker.QueryList(null);
        }

        private static void Tick(QueryItemDisplay picker, string itemId)
        {
            DataGridViewRow row = picker.dgvInfo.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["Id"].Value == itemId);
            typeof(QueryItemDisplay).GetMethod("dgvInfo_CellContentClick", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(picker, new object[] { picker.dgvInfo, new DataGridViewCellEventArgs(0, row.Index) });
            row.Selected = true;
        }

        [Fact]
        public void HiddenItemRange_EmptyCodeOpensThePicker_AndHidesTheTickedItems()
        {
            SeedItems(3);
            using (var dialog = new FrmItemOrClsDisplay("0"))
            {
                dialog.Show();
                var timer = new Timer { Interval = 200 };
                timer.Tick += (s, e) =>
                {
                    var picker = Application.OpenForms.OfType<QueryItemDisplay>().FirstOrDefault();
                    if (picker == null) return;
                    timer.Stop();
                    Search(picker);
                    Tick(picker, "310001");
                    Tick(picker, "310002");
                    picker.GetSelectItem();
                };
                timer.Start();
                typeof(FrmItemOrClsDisplay).GetMethod("AddItem", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dialog, null);
                timer.Dispose();
            }
            DataTable hidden = new SysSettingBLL().GetItemOrClsDisplay(ItemDisplayEnum.Item);
            Assert.Equal(new[] { "310001", "310002" }, hidden.Rows.Cast<DataRow>().Select(r => r["ItemId"].ToString().Trim()).OrderBy(a => a));
        }
    }
}
