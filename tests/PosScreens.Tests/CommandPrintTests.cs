using System.IO;
using System.Text;
using BravoVo.App_Code;
using MiraRen;
using VELTELIX.print;
using Xunit;

namespace PosScreens.Tests
{
    /// <summary>Command printing (打印设置's 启用指令打印): FactoryPrint hands a slip to ZhiLingPrint, which writes it to the printer port.</summary>
    [Collection("pos")]
    public class CommandPrintTests : SQLiteHelper
    {
        [Fact]
        public void CommandPrinting_WritesTheSlipToThePrinterPort()
        {
            string port = Path.Combine(Path.GetTempPath(), "cmdprint-" + System.Guid.NewGuid().ToString("N"));
            CreateConnectionString_Base();
            ExecuteNonQuery_Base("delete from SysSetting where Id in ('PrintType','Retail_IsUsingCmdPrint','Retail_CmdPrint_Port')");
            ExecuteNonQuery_Base("insert into SysSetting(Id,Name,Value) values('PrintType','小票模板','7'),('Retail_IsUsingCmdPrint','启用指令打印','1'),('Retail_CmdPrint_Port','打印端口',@Port)",
                new[] { new System.Data.SQLite.SQLiteParameter("@Port", port) });
            BufferList.ResetBufferList();
            try
            {
                new PosPrint().IntegralToBalancePrint("V001", "张三", 100, 20, 1, 11);
                PosPrint printer = FactoryPrint.GetPrintObj("");
                Assert.IsType<ZhiLingPrint>(printer);
                printer.ExecPrint(true, true);

                Assert.Contains("积分转储单", Encoding.UTF8.GetString(File.ReadAllBytes(port)));
            }
            finally
            {
                ExecuteNonQuery_Base("delete from SysSetting where Id in ('PrintType','Retail_IsUsingCmdPrint','Retail_CmdPrint_Port')");
                BufferList.ResetBufferList();
                File.Delete(port);
            }
        }

        [Fact]
        public void CommandPrinting_WritesTheKitchenSlipToTheSecondPort()
        {
            string port = Path.Combine(Path.GetTempPath(), "cmdprint-" + System.Guid.NewGuid().ToString("N"));
            string port2 = port + "-cook";
            CreateConnectionString_Base();
            ExecuteNonQuery_Base("delete from SysSetting where Id in ('PrintType','Retail_IsUsingCmdPrint','Retail_CmdPrint_Port','Retail_CmdPrint_Port2')");
            ExecuteNonQuery_Base("insert into SysSetting(Id,Name,Value) values('PrintType','小票模板','7'),('Retail_IsUsingCmdPrint','启用指令打印','1'),('Retail_CmdPrint_Port','打印端口',@Port),('Retail_CmdPrint_Port2','后厨打印端口',@Port2)",
                new[] { new System.Data.SQLite.SQLiteParameter("@Port", port), new System.Data.SQLite.SQLiteParameter("@Port2", port2) });
            BufferList.ResetBufferList();
            PosPrint.isCookPrint = true;
            try
            {
                new PosPrint().WriteTestPrint();
                FactoryPrint.GetPrintObj("").ExecPrint(true, true);

                Assert.Contains("测试打印", Encoding.UTF8.GetString(File.ReadAllBytes(port2)));
            }
            finally
            {
                PosPrint.isCookPrint = false;
                ExecuteNonQuery_Base("delete from SysSetting where Id in ('PrintType','Retail_IsUsingCmdPrint','Retail_CmdPrint_Port','Retail_CmdPrint_Port2')");
                BufferList.ResetBufferList();
                File.Delete(port);
                File.Delete(port2);
            }
        }

        [Fact]
        public void CommandPrinting_ItemKitchenSlipGoesToTheSecondPortWithoutAnError()
        {
            string port = Path.Combine(Path.GetTempPath(), "cmdprint-" + System.Guid.NewGuid().ToString("N"));
            string port2 = port + "-cook";
            string log = Path.Combine(System.Windows.Forms.Application.StartupPath, "Log", "log" + System.DateTime.Now.ToString("yyyyMMdd") + ".txt");
            CreateConnectionString_Base();
            ExecuteNonQuery_Base("delete from SysSetting where Id in ('Retail_CmdPrint_Port','Retail_CmdPrint_Port2')");
            ExecuteNonQuery_Base("insert into SysSetting(Id,Name,Value) values('Retail_CmdPrint_Port','打印端口',@Port),('Retail_CmdPrint_Port2','后厨打印端口',@Port2)",
                new[] { new System.Data.SQLite.SQLiteParameter("@Port", port), new System.Data.SQLite.SQLiteParameter("@Port2", port2) });
            BufferList.ResetBufferList();
            PosPrint.isCookPrint = true;
            var printer = new ZhiLingPrint();
            string slip = printer.PrintXmlNameCook.Replace("CookPrintXml.xml", "CookPrintXml(100001#6901).xml");
            new System.Xml.Linq.XElement("root", new System.Xml.Linq.XElement("ele", "后厨单")).Save(slip);
            try
            {
                printer.ExecCookPrint("100001", "6901", null, true);

                Assert.Contains("后厨单", Encoding.UTF8.GetString(File.ReadAllBytes(port2)));
                Assert.DoesNotContain(port + "]", File.Exists(log) ? File.ReadAllText(log) : "");
            }
            finally
            {
                PosPrint.isCookPrint = false;
                ExecuteNonQuery_Base("delete from SysSetting where Id in ('Retail_CmdPrint_Port','Retail_CmdPrint_Port2')");
                BufferList.ResetBufferList();
                File.Delete(slip);
                File.Delete(port);
                File.Delete(port2);
            }
        }
    }
}
