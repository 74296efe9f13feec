/*
 * Returns the print template settings table by forwarding the call to a new
 * InvoicePrintTemplateDAO, adding no logic or state.
 */
using System.Data;
using System.Data.SqlClient;
using MiraRen;

namespace DorraVik
{
    public class InvoicePrintTemplateBLL
    {
        /// <summary>
        /// 查找模板打印设置。
        /// </summary>
        /// <returns></returns>
        public DataTable GetPrintCode()
        {
            return new InvoicePrintTemplateDAO().GetPrintCode();
        }
    }
}
