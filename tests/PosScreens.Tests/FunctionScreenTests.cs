using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using BravoVo.App_Code;
using BravoVo.FuctionForm;
using Xunit;

namespace PosScreens.Tests
{
    /// <summary>Function screens of the sale screen's function menu.</summary>
    [Collection("pos")]
    public class FunctionScreenTests
    {
        /// <summary>The hot-function setting screen with its F5 (save) key pressed, as the cashier does.</summary>
        private class HotSettingScreen : FunsHotSetting
        {
            public void PressF5()
            {
                Message m = Message.Create(Handle, 0x100, (IntPtr)Keys.F5, IntPtr.Zero);
                ProcessCmdKey(ref m, Keys.F5);
            }
        }

        [Fact]
        public void HotSetting_SavedWithOneRow_KeepsTheFirstThreeFunctionsInRetailStyleXml()
        {
            string xml = Path.Combine(Application.StartupPath, "RetailStyle.xml");
            _SysSetting.RetailStyle.FunList = new List<string> { "10011,钱箱", "10004,挂单", "115,会员管理", "10014,重打印", "10005,取单" };
            try
            {
                using (var screen = new HotSettingScreen())
                {
                    screen.Show();
                    RadioButton twoRows = (RadioButton)screen.Controls.Find("radioButton2", true)[0];
                    Assert.True(twoRows.Checked);

                    ((RadioButton)screen.Controls.Find("radioButton1", true)[0]).Checked = true;
                    screen.PressF5();
                }

                _SysSetting.RetailStyle = null;
                _SysSetting.loadStyle();
                Assert.Equal(new[] { "10011,钱箱", "10004,挂单", "115,会员管理" }, _SysSetting.RetailStyle.FunList);
            }
            finally
            {
                File.Delete(xml);
            }
        }
    }
}
