using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using ElleRio.Upgrade.BaseInfo;
using ElleRio.Upgrade.Enums;
using FenveLix;
using PelroTor;
using RentaRex;
using ServiceStack;
using Xunit;

namespace CoreLibs.Tests
{
    public class OtherPartsTests
    {
        [Fact]
        public void LanguageLooksUpZhCnResourceAndFallsBack()
        {
            Assert.Equal("重量小于0,无法称重。", LanguageHelper.GetValue("M10269"));
            // the session language starts as en_US, which has no resource: zh_CN answers
            Assert.Equal("卡号", Language.Instance().GetData("kahao", "x"));
            Assert.Equal("x", Language.Instance().GetData("no-such-key", "x"));
        }

        [Fact]
        public void UpgradeStatusSentByServerIsReadByUpgradeProgram()
        {
            var ser = new DataContractSerializer(typeof(ServerInfo));
            var ms = new MemoryStream();
            // the store server answers with its names, the upgrade program tests its own
            ser.WriteObject(ms, new ServerInfo { UpgradeType = UpgradeType.ServerHave, ServerVersion = "1", Files = new List<string>() });
            ms.Position = 0;
            Assert.Equal(UpgradeType.Uptodate, ((ServerInfo)ser.ReadObject(ms)).UpgradeType);
            ms = new MemoryStream();
            ser.WriteObject(ms, new ServerInfo { UpgradeType = (UpgradeType)99 });
            ms.Position = 0;
            Assert.Equal(UpgradeType.SystemUpgrade, ((ServerInfo)ser.ReadObject(ms)).UpgradeType);
        }

        [Fact]
        public void YouShuEnvelopeSerialisesAsJsonAndReplyParses()
        {
            var req = new Request_ObjCommon<string, string, string, string, string, Request_UploadTicket_ReqData2, string, string, string, string>(
                APIHelper.erpVersion, "L1", APIHelper.loginType, "MAC", APIHelper.productType,
                new Request_UploadTicket_ReqData2 { storeId = "S1", imageType = "png" }, "sig", "ERP_ZHJ_POS", "1700000000", APIHelper.version);
            string json = req.SerializeToString();
            Assert.StartsWith("{\"erpVersion\":\"1.2.0.8\",\"loginCode\":\"L1\"", json);
            Assert.Contains("\"reqData\":{\"storeId\":\"S1\",\"imageType\":\"png\"}", json);

            var res = "{\"code\":14002,\"msg\":\"timeout\",\"data\":null}".FromJson<ApiResponse<Response_MLoginAndSyn>>();
            Assert.Equal(14002, res.code);
            Assert.Equal("timeout", res.msg);
        }

        [Fact]
        public void LoginSignIsLowerMd5OverSortedParamsAndStoreKey()
        {
            string a = APIHelper.GetSign2("L1", "k", "1700000000", "ERP_ZHJ");
            Assert.Matches("^[0-9a-f]{32}$", a);
            Assert.NotEqual(a, APIHelper.GetSign2("L1", "k", "1700000001", "ERP_ZHJ"));
        }

        [Fact]
        public void PermissionNamedBySaleScreenShowsItsLabelAndGrantIndex()
        {
            // FuncGrant reads CashierGrant at the permission's number
            Assert.Equal("礼券作废", VelleVel.CNEnum.GetEnumDescription(VelleVel.OperGrant.GIC));
            Assert.Equal("开钱箱", VelleVel.CNEnum.GetEnumDescription(VelleVel.OperGrant.打开钱箱));
            Assert.Equal(47, (int)VelleVel.OperGrant.打开钱箱);
        }

        [Fact]
        public void PrinterTypeListNamesEachCommandPrinterAndLineWidthFollowsPaper()
        {
            var dt = KmCommandPrinterFactory.GetCommandPrinterTypeTypeList();
            Assert.NotNull(dt);
            Assert.True(dt.Rows.Count >= 2);
            var printer = new CommonPosPrinter(new PrinterInfo { TotalPrintWidth = 80 });
            Assert.Equal(45, printer.GetWordCountByFontSize(10));
            Assert.Equal(32, printer.GetWordCountByFontSize(12));
        }
    }
}
