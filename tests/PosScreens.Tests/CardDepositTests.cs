using System.Reflection;
using BravoVo.App_Code;
using BravoVo.MenuSetting;
using BravoVo.UserControls;
using BravoVo.VipManage;
using JalnoVo;
using MiraRen;
using PelroTor;
using VelleVel.Vip;
using Xunit;

namespace PosScreens.Tests
{
    /// <summary>充值 (CardDeposit): a deposit that the IC card cannot take is refused before the payment form takes the money.</summary>
    [Collection("pos")]
    public class CardDepositTests : SQLiteHelper
    {
        [Fact]
        public void CountedICCard_WithATwoItemScheme_IsRefusedBeforeThePayment()
        {
            CreateConnectionString_Base();
            ExecuteNonQuery_Base("delete from RechargeSchemeManage where SchemeId='RS9'");
            ExecuteNonQuery_Base(@"insert into RechargeSchemeManage(BranchId,SchemeId,SchemeName,VipClsId,RechargeAmt,ItemId,UseCounter,EffectFlag,PresentAmt)
                                   values('*','RS9','两项计次','T9',50,'100001','5','1',0),('*','RS9','两项计次','T9',50,'100002','5','1',0)");
            // the card's balance is the database's and no swipe is needed: no card reader is read
            string[] flags = { BufferList.GetSysSettingById("Vip_ICBalance_Flag").Value, BufferList.GetSysSettingById("VipUseICCardMustSwingCard").Value };
            BufferList.UpdateSessting("Vip_ICBalance_Flag", "1", false);
            BufferList.UpdateSessting("VipUseICCardMustSwingCard", "0", false);
            var answerer = SettingsTests.Answerer();
            try
            {
                MainMenuForm.isInternet = true;
                User.Retail_OpenYs = false;
                SheetIdInfo.KeepVipSheetId = "0010126010101000001";
                using (var deposit = new CardDeposit(""))
                {
                    var vip = new Vip { Id = "88000010", Password = "1", VipCardFlag = VipCardFlags.IC };
                    typeof(CardDeposit).GetField("vip", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(deposit, vip);
                    typeof(CardDeposit).GetField("vipCls", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(deposit, new VipCls { Id = "T9", VipClsCardFlags = VipClsCardFlag.TimeLimitCard });
                    typeof(CardDeposit).GetProperty("RechargeSchemeId", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(deposit, "RS9");
                    deposit.Controls.Find("txtVipIdOrPhoneNum", true)[0].Text = "88000010";
                    deposit.Controls.Find("txtDepositWay", true)[0].Text = "两项计次";
                    deposit.Controls.Find("txtActualAmt", true)[0].Text = "50";
                    deposit.Controls.Find("txtPresentAmt", true)[0].Text = "0";

                    deposit.Deposit();

                    Assert.Equal("由于IC卡存储空间有限，只能充值一个项目", MessageBoxWin.LastText);
                }
            }
            finally
            {
                answerer.Dispose();
                MainMenuForm.isInternet = false;
                SheetIdInfo.KeepVipSheetId = "";
                BufferList.UpdateSessting("Vip_ICBalance_Flag", flags[0], false);
                BufferList.UpdateSessting("VipUseICCardMustSwingCard", flags[1], false);
                ExecuteNonQuery_Base("delete from RechargeSchemeManage where SchemeId='RS9'");
            }
        }
    }
}
