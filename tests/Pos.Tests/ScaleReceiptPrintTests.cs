using System;
using System.IO;
using System.Xml.Linq;
using MiraRen;
using VELTELIX.print;
using Xunit;

namespace Pos.Tests
{
    /// <summary>The receipt printers built into the YouAn and Toledo scales (YouAnEvoPrint, ToledoISmartEvoPrint): a new-style slip's row-break div ends the printed line.</summary>
    [Collection("pos")]
    public class ScaleReceiptPrintTests : SQLiteHelper
    {
        [Fact]
        public void NewStyleSlip_PrintsALineAtEachRowBreak()
        {
            // The printer entries go to libc's creat (CalculateWeightScale.dll.mono.config): a printed line makes a file named by its text.
            string cwd = Environment.CurrentDirectory;
            foreach (PosPrint printer in new PosPrint[] { new YouAnEvoPrint(), new ToledoISmartEvoPrint() })
            {
                string dir = Path.Combine(Path.GetTempPath(), "scaleprint-" + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(dir);
                Environment.CurrentDirectory = dir;
                new XElement("root", new XAttribute("new", "yes"), new XElement("ele",
                    new XElement("div", dir + "/A"), new XElement("div", new XAttribute("row", "br"), "B"), new XElement("div", dir + "/C"))).Save(printer.PrintXmlName);
                try
                {
                    printer.ExecPrint(true, true);

                    Assert.True(File.Exists(Path.Combine(dir, "AB")), printer.GetType().Name);
                    Assert.True(File.Exists(Path.Combine(dir, "C")), printer.GetType().Name);
                }
                finally
                {
                    Environment.CurrentDirectory = cwd;
                    Directory.Delete(dir, true);
                }
            }
        }
    }
}
