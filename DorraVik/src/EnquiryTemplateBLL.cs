/*
 * Hands the branch, id and management scope filters unchanged to EnquiryTemplateDao and returns
 * its DataTable.
 */
using System.Data;
using MiraRen;

namespace DorraVik
{
    public class EnquiryTemplateBLL
    {
         public DataTable GetList(string branchId, string Id, string  Managescope)
        {
            return new EnquiryTemplateDao().GetList(branchId, Id, Managescope);
        }
    }
}
