using System.Collections.Generic;
using System.Data;
using TellaVan.Model;

namespace TellaVan.Data
{
    /// <summary>
    /// 系统地址的数据操作类
    /// </summary>
    public class UrlAddrService
    {
        /// <summary>
        /// 根据where条件查询数据
        /// </summary>
        public List<UrlAddr> GetUrlAddrsByWhere(string @where)
        {
            string strSql = string.Format("select * from UrlAddr where {0}", @where);

            DataSet ds = DbOpr.Instance.GetDateSetByText(strSql);
            DbOpr.Instance.Clear();

            if (ds.Tables.Count == 0) return new List<UrlAddr>();

            return XmlSendResult.ToEntityList<UrlAddr>(ds.Tables[0]);
        }
    }
}
