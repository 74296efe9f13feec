using MiraRen;
using JalnoVo;
using System.Data;

namespace DorraVik
{
    /// <summary>
    /// Pass-through to POSTemplateDAO. Each where argument is forwarded unchanged.
    /// </summary>
    public class POSTemplateBLL
    {
        /// <summary>
        /// 查询Id和名称
        /// </summary>
        /// <param name="where"></param>
        /// <returns>DataTable</returns>
        public DataTable SelectIdName(string where)
        {
            return new POSTemplateDAO().SelectIdName(where);
        }

        /// <summary>
        ///  根据Id查询pos机模板信息（返回多个值）
        /// </summary>
        /// <param name="where"></param>
        /// <returns>pos模板实体</returns>
        public POSTemplate GetPOSTemplateById(string where)
        {
            // Returns a single template entity even when the query matches several rows.
            return new POSTemplateDAO().GetPOSTemplateById(where);
        }

        /// <summary>
        ///  图片列表
        /// </summary>
        /// <param name="where"></param>
        /// <returns>图片列表</returns>
        public DataTable GetPosTemplatePics(string where)
        {
            return new POSTemplateDAO().GetPosTemplatePics(where);
        }
    }
}
