using System;
using System.Data.SQLite;
using System.Reflection;
using System.Windows.Forms;
using BravoVo;
using BravoVo.App_Code;
using BravoVo.MainMenu.SystemSetting.RetailSet;
using BravoVo.MenuSetting;
using MiraRen;
using PelroTor;
using Xunit;

namespace PosScreens.Tests
{
    /// <summary>基础设置's 默认关闭收银快捷键 and 语音播报 saved under the keys the sale screen and checkout read.</summary>
    [Collection("pos")]
    public class BaseSettingReadersTests : SQLiteHelper, IDisposable
    {
        public BaseSettingReadersTests()
        {
            CreateConnectionString_Base();
            ExecuteNonQuery_Base("delete from Branch where Id='0101'");
            ExecuteNonQuery_Base("insert into Branch(Id,Name,Property,POSFlag,UseFlag) values('0101','一号门店','1','1','1')");
            ExecuteNonQuery_Base("delete from Operator where Id='1001'");
            ExecuteNonQuery_Base("insert into Operator(Id,Name,Password,Status,BranchId,CashierGrant,CashierFlag) values('1001','收银员','1','1','0101',@G,'1')",
                new[] { new SQLiteParameter("@G", new string('1', 80)) });
            User.userId = "1001";
            User.posBranchId = User.posStorageId = "0101";
            User.posId = "A1";
            User.oper = new JalnoVo.Operator { Id = "1001", BranchId = "0101", CashierGrant = new string('1', 80) };
            MainMenuForm.isInternetOld = true;
            BufferList.ResetBufferList();
            _SysSetting.loadStyle();
        }

        public void Dispose()
        {
            MainMenuForm.isInternetOld = false;
            BufferList.UpdateSessting("HotKeyFlag", "1", false);
            BufferList.UpdateSessting("Is_Open_Voice_Flag", "0", false);
        }

        /// <summary>Ticks <paramref name="box"/> on a shown 基础设置 page and saves it, every question answered.</summary>
        private static void SaveTicked(string box)
        {
            var answerer = SettingsTests.Answerer();
            var page = new NewBaseSetting();
            try
            {
                page.Show();
                ((CheckBox)typeof(NewBaseSetting).GetField(box, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(page)).Checked = true;
                typeof(NewBaseSetting).GetMethod("btnSave_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(page, new object[] { null, EventArgs.Empty });
            }
            finally
            {
                answerer.Dispose();
                page.Dispose();
            }
        }

        [Fact]
        public void DefaultHotKeysOff_TurnsTheSaleScreensHotKeysOff()
        {
            BufferList.UpdateSessting("HotKeyFlag", "1", false);
            SaveTicked("chCancelHotKey");
            BufferList.ResetBufferList();
            Assert.False(TempRetail.IsOpenKeys);
        }

        [Fact]
        public void Speech_SetsTheFlagCheckoutSpeaksBy()
        {
            BufferList.UpdateSessting("Is_Open_Voice_Flag", "0", false);
            SaveTicked("chUseSpeech");
            BufferList.ResetBufferList();
            Assert.Equal("1", BufferList.GetSysSettingById("Is_Open_Voice_Flag").Value);
        }
    }
}
