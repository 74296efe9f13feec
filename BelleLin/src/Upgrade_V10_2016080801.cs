/*
 * Stores the machine's default printer name as the retailPrinter setting, but only when that
 * setting row is absent.
 */
using System.Linq;
using MiraRen;
using System.Data.SQLite;
using System.Drawing.Printing;
namespace BelleLin
{
    public class Upgrade_V10_2016080801 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            var cnt = int.Parse(SQLiteHelper.ExecuteScalar_Base(string.Format(@" select count(*) from syssetting where Id='retailPrinter' ")).ToString());
            if (!string.IsNullOrEmpty(cnt.ToString()) && cnt == 0)
            {
                // A new PrintDocument's PrinterSettings point at the system default printer, so
                // PrinterName gives that printer's name. The name is passed as a parameter instead
                // of being built into the SQL text.
                PrintDocument pd = new PrintDocument();
                string defaultPring = pd.PrinterSettings.PrinterName;

                var sql = "insert into Syssetting values('retailPrinter','小票打印机名称',@printerName,'','小票打印机名称')";
                SQLiteHelper.ExecuteNonQuery_Base(sql, new SQLiteParameter[] { new SQLiteParameter("@printerName", defaultPring) });
            }
        }
    }
}
