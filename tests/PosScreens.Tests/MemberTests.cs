using System.Data.SQLite;
using BravoVo.VipForm;
using MiraRen;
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
    }
}
