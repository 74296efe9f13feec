/*
 * Reads the InvoicePrintTemplate rows flagged DefaultValue '1' and BranchGrantFlag '0' from the
 * base database and returns their row height and content as a DataTable.
 */
using JalnoVo;
using System.Data;
using System.Linq;

namespace MiraRen
{
    /// <summary>
    /// 发票打印模板
    /// </summary>
    public class InvoicePrintTemplateDAO : SQLiteHelper
    {
        public InvoicePrintTemplateDAO()
        {
            CreateConnectionString_Base();
        }

        /// <summary>
        /// 查询发票打印模板编码
        /// </summary>
        /// <returns></returns>
        public DataTable GetPrintCode()
        {
          // All matching rows are returned, not just the first; an empty table means none matched.
          return  ExecuteDataTable_Base("select DetailItemRowHeight,Context from InvoicePrintTemplate where DefaultValue='1' and BranchGrantFlag='0'",null);
        }
    }
}
