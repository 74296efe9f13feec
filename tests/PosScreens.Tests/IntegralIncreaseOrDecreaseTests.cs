using System.Reflection;
using System.Windows.Forms;
using BravoVo.App_Code;
using BravoVo.MenuSetting;
using BravoVo.UserControls;
using BravoVo.VipManage;
using MiraRen;
using PelroTor;
using Xunit;

namespace PosScreens.Tests
{
    /// <summary>增减积分 (IntegralIncreaseOrDecrease): offline, where the change can be neither sent nor kept, an IC card's points change is refused.</summary>
    [Collection("pos")]
    public class IntegralIncreaseOrDecreaseTests : SQLiteHelper
    {
        [Fact]
        public void OfflineChange_IsRefused_AndThePointsStay()
        {
            CreateConnectionString_Base();
            ExecuteNonQuery_Base("delete from Vip where Id='88000009'");
            ExecuteNonQuery_Base("delete from VipCls where Id='T9'");
            ExecuteNonQuery_Base("insert into VipCls(Id,Name,VipClsCardFlag,SavingFlag) values('T9','IC卡会员','0','0')");
            ExecuteNonQuery_Base("insert or ignore into DictTable(DictType,OptionId,OptionName) values('CardFlag','2','IC卡')");
            ExecuteNonQuery_Base("insert into Vip(Id,Name,VipClsId,CardFlag,Status,Mobile,Balance,Integral) values('88000009','赵六','T9','2','2','13900000009',0,30)");
            string swipe = BufferList.GetSysSettingById("VipUseICCardMustSwingCard").Value;
            BufferList.UpdateSessting("VipUseICCardMustSwingCard", "0", false);
            var answerer = SettingsTests.Answerer();
            try
            {
                MainMenuForm.isInternet = false;
                User.Retail_OpenYs = false;
                using (var form = new Form())
                {
                    var screen = new IntegralIncreaseOrDecrease();
                    form.Controls.Add(screen);
                    form.Show();
                    screen.Controls.Find("txtVipId", true)[0].Text = "88000009";
                    typeof(IntegralIncreaseOrDecrease).GetMethod("ReceiveVipInfo", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(screen, null);
                    screen.Controls.Find("txtIntegralIncrease", true)[0].Text = "10";

                    screen.ConfrimIntegralIncreaseOrDecrease();

                    Assert.Equal("30.00", screen.Controls.Find("lblIntegral", true)[0].Text);
                    Assert.Equal("当前为断网状态，不能增减积分", MessageBoxWin.LastText);
                }
            }
            finally
            {
                answerer.Dispose();
                BufferList.UpdateSessting("VipUseICCardMustSwingCard", swipe, false);
                ExecuteNonQuery_Base("delete from Vip where Id='88000009'");
            }
        }
    }
}
