using System;
using System.IO;
using System.Text;
using talmenex;
using Xunit;

namespace Payments.Tests
{
    public class IniFileTests
    {
        [Fact]
        public void Reads_and_writes_keys_of_one_section_leaving_the_others()
        {
            string path = Path.Combine(Path.GetTempPath(), "ini_" + Guid.NewGuid().ToString("N") + ".ini");
            File.WriteAllText(path, "[pos]\r\nbranchno=01\r\n\r\n[UNIONPAY]\r\ngmc_type=SGE\r\n; note\r\nup_com=3\r\n\r\n[other]\r\nup_com=9\r\n", new UTF8Encoding(false));
            Km_IniFile ini = new Km_IniFile(path);

            Assert.Equal("SGE", ini.ReadString("unionpay", "GMC_TYPE", ""));
            Assert.Equal(3, ini.ReadInt("UNIONPAY", "up_com", 0));
            Assert.Equal("none", ini.ReadString("UNIONPAY", "missing", "none"));

            ini.WriteString("UNIONPAY", "up_com", "5");
            ini.IniWriteValue("UNIONPAY", "union_rtn", "1");
            ini.WriteInt("new", "n", 7);

            Km_IniFile again = new Km_IniFile(path);
            Assert.Equal(5, again.ReadInt("UNIONPAY", "up_com", 0));
            Assert.Equal("1", again.ReadString("UNIONPAY", "union_rtn", ""));
            Assert.Equal("9", again.ReadString("other", "up_com", ""));
            Assert.Equal("01", again.ReadString("pos", "branchno", ""));
            Assert.Equal(7, again.ReadInt("new", "n", 0));
            string text = File.ReadAllText(path);
            Assert.True(text.IndexOf("union_rtn=1") < text.IndexOf("[other]"));
            Assert.Equal((byte)'[', File.ReadAllBytes(path)[0]);
        }
    }
}
