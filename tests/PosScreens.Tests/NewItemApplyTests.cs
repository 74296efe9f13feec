using System.Data.SQLite;
using System.Reflection;
using System.Windows.Forms;
using BravoVo.App_Code;
using BravoVo.MenuSetting;
using BravoVo.SheetInfo;
using MiraRen;
using Xunit;

namespace PosScreens.Tests
{
    /// <summary>New-item application sheet (新品申请单): what it fills in from the local Base database and the item name.</summary>
    [Collection("pos")]
    public class NewItemApplyTests : SQLiteHelper
    {
        private static void Exec(string sql, params SQLiteParameter[] p)
        {
            CreateConnectionString_Base();
            ExecuteNonQuery_Base(sql, p);
        }

        private static T Field<T>(object form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        [Fact]
        public void OpenedOffline_TakesDefaultPickUpTypeAndBrand_AndSpellsTheMnemonicFromTheName()
        {
            Exec("delete from SysSetting where Id in ('Retail_PickUpType_Now','Retail_PickUpType_SelfTake','Retail_PickUpType_Send','ItemInfoConsent_Brand')");
            Exec("insert into SysSetting(Id,Name,Value) values('Retail_PickUpType_Now','现场提货','1')");
            Exec("insert into SysSetting(Id,Name,Value) values('Retail_PickUpType_SelfTake','自提','0')");
            Exec("insert into SysSetting(Id,Name,Value) values('Retail_PickUpType_Send','送货','2')");
            Exec("insert into SysSetting(Id,Name,Value) values('ItemInfoConsent_Brand','商品档案新增时是否带出默认品牌','1')");
            Exec("delete from ItemBrand where Id in ('00','01')");
            Exec("insert into ItemBrand(Id,Name) values('01','康师傅')");
            Exec("insert into ItemBrand(Id,Name) values('00','所有品牌')");
            BufferList.ResetBufferList();
            MainMenuForm.isInternet = false;

            using (var sheet = new Sheet_NewItemApply())
            {
                sheet.Show();
                ComboBox pickUp = Field<ComboBox>(sheet, "cbPickUpType");
                Assert.Equal(2, pickUp.Items.Count);
                Assert.Equal("2", pickUp.SelectedValue);
                Assert.Equal("[00] 所有品牌", Field<Control>(sheet, "txtItemBrandId").Text);

                Field<Control>(sheet, "txtItemName").Text = "可口可乐 500ml";
                sheet.GetType().GetMethod("txtItemName_Leave", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(sheet, new object[] { null, null });
                Assert.Equal("KKKL500ML", Field<Control>(sheet, "txtMnemonicCode").Text);
                Assert.Equal("可口可乐 500ml", Field<Control>(sheet, "txtSubName").Text);
            }
        }
    }
}
