using System.IO;
using System.Xml;
using BririTec;
using Xunit;

namespace Licence.Tests
{
    public class InstallerTests
    {
        [Fact]
        public void CustomActionWritesServerIntoBravoVoConfigBesideIt()
        {
            // The custom action edits the BravoVo.exe.config in the folder it was installed to.
            string dir = Path.GetDirectoryName(typeof(QuanerelInstaller).Assembly.Location);
            string config = Path.Combine(dir, "BravoVo.exe.config");
            File.WriteAllText(config, "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<configuration>\n  <appSettings>\n" +
                "    <add key=\"SQLiteDatabase\" value=\"Data\\pos.db\" />\n    <add key=\"PosNo\" value=\"01\" />\n  </appSettings>\n</configuration>\n");
            try
            {
                QuanerelInstaller.ModiWebConfig(@"\\\\127.0.0.1\\pos\\pos.db");

                var doc = new XmlDocument();
                doc.Load(config);
                Assert.Equal(@"\\127.0.0.1\pos\pos.db", doc.SelectSingleNode("//add[@key='SQLiteDatabase']/@value").Value);
                Assert.Equal("01", doc.SelectSingleNode("//add[@key='PosNo']/@value").Value);
            }
            finally
            {
                File.Delete(config);
            }
        }
    }
}
