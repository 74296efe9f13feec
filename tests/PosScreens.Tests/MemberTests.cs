using System;
using System.Data.SQLite;
using System.Linq;
using BravoVo.VipForm;
using MiraRen;
using Newtonsoft.Json.Linq;
using PelroTor;
using Xunit;

namespace PosScreens.Tests
{
    /// <summary>Member lookup by card number from the local Base database (VipHelper.GetLocalCardInfo).</summary>
    [Collection("pos")]
    public class MemberTests : SQLiteHelper
    {
        private static void Exec(string sql, params SQLiteParameter[] p)
        {
            CreateConnectionString_Base();
            ExecuteNonQuery_Base(sql, p);
        }

        private static void AddMember(string cardId, string name, string status)
        {
            Exec("insert into Vip(Id,Name,VipClsId,CardFlag,Status,Mobile,Balance,Integral) values(@Id,@Name,'01','1',@Status,@Mobile,12.5,30)",
                new SQLiteParameter("@Id", cardId), new SQLiteParameter("@Name", name),
                new SQLiteParameter("@Status", status), new SQLiteParameter("@Mobile", "139" + cardId));
        }

        public MemberTests()
        {
            Exec("delete from Vip");
            Exec("delete from VipCls where Id='01'");
            Exec("delete from DictTable where DictType='CardFlag' and OptionId='1'");
            Exec("insert into VipCls(Id,Name,VipClsCardFlag) values('01','金卡','1')");
            Exec("insert into DictTable(DictType,OptionId,OptionName) values('CardFlag','1','磁卡')");
            User.Retail_OpenYs = false;
        }

        [Fact]
        public void CardNumber_FindsTheMemberWithItsClassAndBalance()
        {
            AddMember("88000001", "张三", "2");
            AddMember("88000002", "李四", "2");

            JalnoVo.Vip vip = VipHelper.GetLocalCardInfo("88000001");

            Assert.Equal("88000001", vip.Id);
            Assert.Equal("张三", vip.VipName);
            Assert.Equal("金卡", vip.VipClsName);
            Assert.Equal("磁卡", vip.CardFlagName);
            Assert.Equal(12.5, vip.Balance);
        }

        [Fact]
        public void LostOrUnknownCard_GivesAnEmptyMember()
        {
            AddMember("88000003", "王五", "4");

            Assert.Null(VipHelper.GetLocalCardInfo("88000003").Id);
            Assert.Null(VipHelper.GetLocalCardInfo("99999999").Id);
        }

        /// <summary>A deposit saved at the till goes up to the head office with its own business date.</summary>
        [Fact]
        public void DepositUpload_SendsTheBusinessDate()
        {
            CreateConnectionString_Sale();
            ExecuteNonQuery_Sale("delete from VipRechargeEntry where SheetId='VR0001'");
            ExecuteNonQuery_Sale("delete from VipRecharge where Id='VR0001'");
            ExecuteNonQuery_Sale("insert into VipRecharge(Id,Type,BranchId,VipId,Amount,BusinessDate,OperId,OperDate,OperBranchId,TransFlag) values('VR0001','0','0101','88000001',50,'2024-05-06','1001','2024-05-06 10:00:00','0101','0')");
            ExecuteNonQuery_Sale("insert into VipRechargeEntry(SheetId,Sequence,PayWay,CardId,CoinId,ExchangeRate,PayAmt,SellWay) values('VR0001',1,'A','','RMB',1,50,'A')");
            var office = new HeadOffice(new JArray());
            try
            {
                VipSynchro.IsICCard = false;
                Assert.True(new VipSynchro().VipDeposit(false, "new"));

                var sent = JArray.Parse(office.Requests.Single(r => r.Key == "/posapi/Vip/InsertVipRechargeEntity").Value);
                Assert.Equal(new DateTime(2024, 5, 6), DateTime.Parse((string)sent[0]["BusinessDate"]));
            }
            finally
            {
                office.Dispose();
                ExecuteNonQuery_Sale("delete from VipRechargeEntry where SheetId='VR0001'");
                ExecuteNonQuery_Sale("delete from VipRecharge where Id='VR0001'");
            }
        }

        /// <summary>A deposit that cannot be saved whole leaves no cash-flow row without its sheet.</summary>
        [Fact]
        public void FailedDepositSave_KeepsNoCashFlowRow()
        {
            CreateConnectionString_Sale();
            ExecuteNonQuery_Sale("delete from VipCashFlow where VipId='88000004'");
            var recharge = new JalnoVo.VipRecharge { Id = "VR0002", Type = "0", VipId = "88000004", DutyTime = "", VipRechargeEntryList = new System.Collections.Generic.List<JalnoVo.VipRechargeEntry>() };
            var deposit = new JalnoVo.VipDepositInfo { VipId = "88000004", ActualAmt = 50, PayAmt = 50, SubAmt = 50, DutyTime = DateTime.Today };

            Assert.ThrowsAny<Exception>(() => new DorraVik.VipRechargeBLL().VipCardDepositAndCreateData(recharge, deposit, null));

            Assert.Equal(0, ExecuteDataTable_Sale("select * from VipCashFlow where VipId='88000004'").Rows.Count);
        }
    }
}
