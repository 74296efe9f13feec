/*
 * Reads and writes CustFeedBack rows through the shared DbOpr.Instance helper. Search turns its
 * optional filters into a WHERE text and passes it, with paging values, to ListByWhere, which runs
 * the stored procedure Oss_Pr_Get_CustFeedBack and returns its first table. The by-key and
 * by-condition reads run plain select text and map the first table to CustFeedBackS objects with
 * XmlSendResult.ToEntityList. Deletes and updates match either the ID column or a condition from
 * the caller.
 */
using System.Collections.Generic;
using TellaVan.ModelS;
using System.Data;
using System.Collections;

namespace TellaVan.DataS
{
    public class CustFeedBackServiceS
    {
        public DataTable Search(string custName, string title, string startOperDate, string endOperDate, int pageIndex, int pageSize)
        {
            // Each filter that is set adds a clause ending in " and ", and the closing " 1=1 "
            // completes the last one. With no filters set, the condition is just " 1=1 ". With
            // only title "fee" set, it becomes " Title like <quoted %fee%> and  1=1 ".
            string whereStr = "";
            if (!string.IsNullOrEmpty(custName))
                whereStr += string.Format(" custId in (select CustId from CustValidationInfo where CustName like {0}) and ", SqlUtil.GetSQLValue("%" + custName + "%"));
            if (!string.IsNullOrEmpty(title))
                whereStr += string.Format(" Title like {0} and ", SqlUtil.GetSQLValue("%" + title + "%"));
            if (!string.IsNullOrEmpty(startOperDate))
                whereStr += string.Format(" OperDate>={0} and ", SqlUtil.GetSQLValue(startOperDate));
            if (!string.IsNullOrEmpty(endOperDate))
                whereStr += string.Format(" OperDate<={0} and ", SqlUtil.GetSQLValue(endOperDate));

            whereStr += " 1=1 ";
            // The orderby text is empty, so the stored procedure decides the row order.
            return this.ListByWhere(pageIndex, pageSize, whereStr, "");
        }

        /// <summary>
        /// 查询列表
        /// </summary>
        /// <param name="where">SQL语句where条件部分</param>
        /// <param name="orderby">SQL语句order by部分</param>
        /// <returns></returns>
        public DataTable ListByWhere(int pageIndex, int pageSize, string where, string orderby)
        {
            Hashtable valueList = new Hashtable();
            valueList.Add("pageIndex", pageIndex);
            valueList.Add("pageSize", pageSize);
            // A null where or orderby becomes an empty string before SqlUtil.TrimStringValue runs.
            valueList.Add("where", SqlUtil.TrimStringValue(where ?? ""));
            valueList.Add("orderby", SqlUtil.TrimStringValue(orderby ?? ""));
            DataSet ds = DbOpr.Instance.GetDataSet(valueList, "Oss_Pr_Get_CustFeedBack");

            // If the procedure returns no table, the caller gets an empty DataTable instead of
            // null.
            if (ds.Tables.Count == 0)
                return new DataTable();

            return ds.Tables[0];
        }
        #region 删
        /// <summary>
        /// 根据主键删除对象
        /// </summary>
        /// <param name="id">主键</param>
        public void DeleteByPk(int id)
        {
            Hashtable valueList = new Hashtable();
            valueList.Add("ID", id);
            DbOpr.Instance.Delete("CustFeedBack", valueList);
        }

        /// <summary>
        /// 根据条件删除对象
        /// </summary>
        /// <param name="keyName">字段名</param>
        /// <param name="keyValue">字段值</param>
        public void DeleteByWhere(string keyName, string keyValue)
        {
            // keyName is the column and keyValue the value that rows must match to be deleted.
            DbOpr.Instance.Delete("CustFeedBack", keyName, keyValue);
        }
        #endregion

        #region 增
        /// <summary>
        /// 新增对象
        /// </summary>
        /// <param name="entity">CustFeedBackS对象</param>
        public void Insert(CustFeedBackS entity)
        {
            // Only these six columns are supplied. ID, OperDate and any other columns are not set
            // here.
            Hashtable valueList = new Hashtable();
            valueList.Add("CustId", entity.CustId);
            valueList.Add("Title", entity.Title);
            valueList.Add("Content", entity.Content);
            valueList.Add("FileLocation", entity.FileLocation);
            valueList.Add("Contacter", entity.Contacter);
            valueList.Add("ContacterMobileNum", entity.ContacterMobileNum);

            DbOpr.Instance.Insert("CustFeedBack", valueList);
            // In this class, only Insert calls Clear on the shared helper after writing.
            DbOpr.Instance.Clear();
        }
        #endregion

        #region 改
        /// <summary>
        /// 根据主键修改对象
        /// </summary>
        /// <param name="valueList">字段名，值</param>
        /// <param name="id">主键</param>
        public void UpdateByPk(int id, Hashtable valueList)
        {
            // valueList maps column names to new values, and the row is matched on ID equal to id.
            DbOpr.Instance.Update("CustFeedBack", "ID", id, valueList);
        }

        /// <summary>
        /// 根据条件修改对象
        /// </summary>
        /// <param name="valueList">字段名，值</param>
        /// <param name="where">条件</param>
        public void UpdateByWhere(string where, Hashtable valueList)
        {
            // where goes to UpdateWhere as given and may match many rows.
            DbOpr.Instance.UpdateWhere("CustFeedBack", valueList, where);
        }
        #endregion

        #region 查first
        /// <summary>
        /// 根据主键获取CustFeedBackS对象
        /// </summary>
        /// <param name="id">主键</param>
        /// <returns>CustFeedBackS对象</returns>
        public CustFeedBackS GetCustFeedBackByPk(int ID)
        {
            DataSet ds = DbOpr.Instance.GetDateSetByText(string.Format("select * from CustFeedBack where {0} = {1}",
                "ID", SqlUtil.GetSQLValue(ID)));

            // When no table comes back, the result is null, the same as when no row matches.
            if (ds.Tables.Count == 0)
                return null;

            List<CustFeedBackS> list = XmlSendResult.ToEntityList<CustFeedBackS>(ds.Tables[0]);
            // Only the first mapped entity is returned. A null or empty list gives null.
            return list == null || list.Count == 0 ? null : list[0];
        }

        /// <summary>
        /// 根据条件获取对象列表
        /// </summary>
        /// <param name="where">条件</param>
        /// <returns>CustFeedBackS对象列表</returns>
        public List<CustFeedBackS> GetCustFeedBacksByWhere(string where)
        {
            // where is placed after "where" exactly as given, so it must be a complete, non-empty
            // condition.
            DataSet ds = DbOpr.Instance.GetDateSetByText(string.Format("select * from CustFeedBack where {0}", where));

            // Unlike the by-key read, a missing table here gives an empty list instead of null.
            if (ds.Tables.Count == 0)
                return new List<CustFeedBackS>();

            return XmlSendResult.ToEntityList<CustFeedBackS>(ds.Tables[0]);
        }
        #endregion

    }
}
