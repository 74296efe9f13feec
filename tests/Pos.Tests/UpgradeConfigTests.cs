using System.IO;
using System.Windows.Forms;
using System.Xml;
using BravoVo.Setting;
using Xunit;

namespace Pos.Tests
{
    /// <summary>
    /// 网站地址设置's 下一步 hands the store server's upgrade address to the upgrade program, whose
    /// config is Upgrade/EllaDex.exe.config beside the POS folder.
    /// </summary>
    public class UpgradeConfigTests
    {
        [Fact]
        public void SaveUpgradeConfigWritesTheAddressIntoEllaDexConfig()
        {
            string dir = Path.Combine(new DirectoryInfo(Application.StartupPath).Parent.FullName, "Upgrade");
            string config = Path.Combine(dir, "EllaDex.exe.config");
            Directory.CreateDirectory(dir);
            File.WriteAllText(config, "<configuration><system.serviceModel><client><endpoint name=\"IWebPosUpgradeWCFService\" address=\"http://old/WebPosUpgrade/WebPosUpgradeWCFService.svc\" /></client></system.serviceModel></configuration>");
            try
            {
                ConfigUtil.SaveUpgradeConfig("http://127.0.0.1:8080/MireLio.Hosting/WebPosUpgrade/WebPosUpgradeWCFService.svc");

                XmlDocument doc = new XmlDocument();
                doc.Load(config);
                Assert.Equal("http://127.0.0.1:8080/MireLio.Hosting/WebPosUpgrade/WebPosUpgradeWCFService.svc",
                    doc.SelectSingleNode("//endpoint[@name='IWebPosUpgradeWCFService']/@address").Value);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
