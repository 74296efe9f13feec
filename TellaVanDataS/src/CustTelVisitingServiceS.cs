/*
 * Reads and writes CustTelVisiting rows, which record the result of a phone follow-up with a
 * customer. Search combines an optional customer name and an inclusive OperDate range into a WHERE
 * text. It then calls ListByWhere, which pages through the stored procedure
 * Oss_Pr_Get_CustTelVisiting and returns its first table. Reads map the first table to
 * CustTelVisitingS objects. Insert is also called by
 * CustValidationInfoServiceS.ConfirmTelVisitingResult before that method changes the customer's
 * status.
 */
using System.Collections.Generic;
using TellaVan.ModelS;
using System.Data;
using System.Collections;

namespace TellaVan.DataS
{
    public class CustTelVisitingServiceS
    {
        public DataTable Search(string custName, string startOperDate, string endOperDate, int pageIndex, int pageSize)
        {
            // Each filter that is set adds a clause ending in " and ", and the closing " 1=1 "
            // completes the last one. With only custName set, the condition is the subquery clause
            // followed by " 1=1 ".
            string whereStr = "";
            if (!string.IsNullOrEmpty(custName))
                whereStr += string.Format(" custId in (select CustId from CustValidationInfo where CustName like {0}) and ", SqlUtil.GetSQLValue("%" + custName + "%"));
            if (!string.IsNullOrEmpty(startOperDate))
                whereStr += string.Format(" OperDate>={0} and ", SqlUtil.GetSQLValue(startOperDate));
            if (!string.IsNullOrEmpty(endOperDate))
                whereStr += string.Format(" OperDate<={0} and ", SqlUtil.GetSQLValue(endOperDate));

            whereStr += " 1=1 ";
            // No orderby text is passed, so the stored procedure decides the row order.
            return this.ListByWhere(pageIndex, pageSize, whereStr, "");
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
            // The row is deleted by the ID column only.
            DbOpr.Instance.Delete("CustTelVisiting", valueList);
        }

        /// <summary>
        /// 根据条件删除对象
        /// </summary>
        /// <param name="keyName">字段名</param>
        /// <param name="keyValue">字段值</param>
        public void DeleteByWhere(string keyName, string keyValue)
        {
            // keyName is the column and keyValue the value that matching rows must have to be
            // deleted.
            DbOpr.Instance.Delete("CustTelVisiting", keyName, keyValue);
        }
        #endregion

        #region 增
        /// <summary>
        /// 新增对象
        /// </summary>
        /// <param name="entity">CustTelVisitingS对象</param>
        public void Insert(CustTelVisitingS entity)
        {
            Hashtable valueList = new Hashtable();
            // Only CustId, VisitingResult, OperId and Remark are supplied. ID and OperDate are not
            // set here.
            valueList.Add("CustId", entity.CustId);
            valueList.Add("VisitingResult", entity.VisitingResult);
            valueList.Add("OperId", entity.OperId);
            valueList.Add("Remark", entity.Remark);

            // The write goes straight to the shared helper, and no Clear call follows.
            DbOpr.Instance.Insert("CustTelVisiting", valueList);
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
            DbOpr.Instance.Update("CustTelVisiting", "ID", id, valueList);
        }

        /// <summary>
        /// 根据条件修改对象
        /// </summary>
        /// <param name="valueList">字段名，值</param>
        /// <param name="where">条件</param>
        public void UpdateByWhere(string where, Hashtable valueList)
        {
            // where goes to UpdateWhere as given and may match many rows.
            DbOpr.Instance.UpdateWhere("CustTelVisiting", valueList, where);
        }
        #endregion

        #region 查first
        /// <summary>
        /// 根据主键获取CustTelVisitingS对象
        /// </summary>
        /// <param name="id">主键</param>
        /// <returns>CustTelVisitingS对象</returns>
        public CustTelVisitingS GetCustTelVisitingByPk(int ID)
        {
            // The ID is quoted through SqlUtil.GetSQLValue before it is placed in the select text.
            DataSet ds = DbOpr.Instance.GetDateSetByText(string.Format("select * from CustTelVisiting where {0} = {1}",
                "ID", SqlUtil.GetSQLValue(ID)));

            if (ds.Tables.Count == 0)
                return null;

            List<CustTelVisitingS> list = XmlSendResult.ToEntityList<CustTelVisitingS>(ds.Tables[0]);
            // Only the first mapped entity is returned. No table, a null list or an empty list all
            // give null.
            return list == null || list.Count == 0 ? null : list[0];
        }

        /// <summary>
        /// 根据条件获取对象列表
        /// </summary>
        /// <param name="where">条件</param>
        /// <returns>CustTelVisitingS对象列表</returns>
        public List<CustTelVisitingS> GetCustTelVisitingsByWhere(string where)
        {
            // where is placed after "where" exactly as given, so it must be a complete, non-empty
            // condition.
            DataSet ds = DbOpr.Instance.GetDateSetByText(string.Format("select * from CustTelVisiting where {0}", where));

            // A missing table gives an empty list, not null.
            if (ds.Tables.Count == 0)
                return new List<CustTelVisitingS>();

            return XmlSendResult.ToEntityList<CustTelVisitingS>(ds.Tables[0]);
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
            DataSet ds = DbOpr.Instance.GetDataSet(valueList, "Oss_Pr_Get_CustTelVisiting");

            // If the procedure returns no table, the caller gets an empty DataTable instead of
            // null.
            if (ds.Tables.Count == 0)
                return new DataTable();

            return ds.Tables[0];
        }
        #endregion

    }
}
