using System.Data;
using System.Linq;
using DorraVik;
using JalnoVo;
using Xunit;

namespace DataLayer.Tests
{
    /// <summary>The settings screen's download: the head office's settings and hidden ranges written into Base.</summary>
    [Collection("pos databases")]
    public class SettingsDownloadTests
    {
        public SettingsDownloadTests(PosDatabases db) { }

        [Fact]
        public void DownloadedSettings_ChangeAndAddKeys_AndHiddenRangesReplaceTheLocalOnes()
        {
            TestDb.ExecBase("insert into SysSetting(Id,Name,Value) values('Pos_shutdown','关机','0')");
            TestDb.ExecBase("insert into ItemOrClsDisplay(Id,OrginType,Barcode) values('OLD','1','')");
            DataTable settings = new DataTable();
            foreach (string c in new[] { "Id", "Name", "Value", "ModifiableFlag", "Description" }) settings.Columns.Add(c);
            settings.Rows.Add("Pos_shutdown", "关机", "1", "1", "");
            settings.Rows.Add("UseSpeech", "语音", "1", "1", "");
            DataTable ranges = new DataTable();
            foreach (string c in new[] { "DispalyType", "OrginType", "Id", "Barcode" }) ranges.Columns.Add(c);
            ranges.Rows.Add("0", "0", "02", "");

            SysSettingBLL bll = new SysSettingBLL();
            Assert.True(bll.DownLoadSyssetting(settings));
            Assert.True(bll.InsertItemOrClsDisplayALL(ranges));

            Assert.Equal("1", bll.Load("Pos_shutdown").Value);
            Assert.Equal("1", bll.Load("UseSpeech").Value);
            Assert.Equal(new[] { "Pos_shutdown", "UseSpeech" }, bll.GetUpLoadSysSetting().Rows.Cast<DataRow>().Select(r => (string)r["Id"]).OrderBy(x => x));
            DataRow range = Assert.Single(bll.GetItemOrClsDisplayALL().Rows.Cast<DataRow>());
            Assert.Equal("02", range["Id"]);
            Assert.Equal("02", Assert.Single(bll.GetItemOrClsDisplay(ItemDisplayEnum.Cls).Rows.Cast<DataRow>())["ClsId"]);
        }
    }
}
