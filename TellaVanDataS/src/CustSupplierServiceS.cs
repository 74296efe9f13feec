/*
 * Reads and writes CustSupplier rows. Search builds a WHERE text from an optional customer name
 * and pages through the stored procedure Oss_Pr_Get_CustSupplier via ListByWhere. Reads map the
 * first returned table to CustSupplierS objects. Insert writes through a DbOpr the class creates
 * in its constructor, and every other call goes through the shared DbOpr.Instance. Deletes and
 * updates match either the ID column or a condition from the caller.
 */
using System.Collections.Generic;
using TellaVan.ModelS;
using System.Data;
using System.Collections;

namespace TellaVan.DataS
{
    public class CustSupplierServiceS
    {
        /// <summary>
        /// This per-instance helper is created in the constructor and used only by Insert, which
        /// calls Clear on it after writing.
        /// </summary>
        DbOpr _DbOpr;
        public DataTable Search(string custName, int pageIndex, int pageSize)
        {
            // The only filter is the customer name, so with no name the condition is just " 1=1 "
            // and every row is paged.
            string whereStr = "";
            if (!string.IsNullOrEmpty(custName))
                whereStr += string.Format(" custId in (select CustId from CustValidationInfo where CustName like {0}) and ", SqlUtil.GetSQLValue("%" + custName + "%"));

            whereStr += " 1=1 ";
            // No orderby text is passed, so the stored procedure decides the row order.
            return this.ListByWhere(pageIndex, pageSize, whereStr, "");
        }

        #region 构造函数
        public CustSupplierServiceS()
        {
            _DbOpr = new DbOpr();
        }
        #endregion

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
            DbOpr.Instance.Delete("CustSupplier", valueList);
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
            DbOpr.Instance.Delete("CustSupplier", keyName, keyValue);
        }
        #endregion

        #region 增
        /// <summary>
        /// 新增对象
        /// </summary>
        /// <param name="entity">CustSupplierS对象</param>
        public void Insert(CustSupplierS entity)
        {
            Hashtable valueList = new Hashtable();
            // Only these six columns are supplied. ID and the other columns are not set here.
            valueList.Add("CustId", entity.CustId);
            valueList.Add("SupplierName", entity.SupplierName);
            valueList.Add("SupplierRegionName", entity.SupplierRegionName);
            valueList.Add("SupplierAddr", entity.SupplierAddr);
            valueList.Add("Contacter", entity.Contacter);
            valueList.Add("ContacterMobileNum", entity.ContacterMobileNum);

            _DbOpr.Insert("CustSupplier", valueList);
            _DbOpr.Clear();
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
            DbOpr.Instance.Update("CustSupplier", "ID", id, valueList);
        }

        /// <summary>
        /// 根据条件修改对象
        /// </summary>
        /// <param name="valueList">字段名，值</param>
        /// <param name="where">条件</param>
        public void UpdateByWhere(string where, Hashtable valueList)
        {
            // where goes to UpdateWhere as given and may match many rows.
            DbOpr.Instance.UpdateWhere("CustSupplier", valueList, where);
        }
        #endregion

        #region 查first
        /// <summary>
        /// 根据主键获取CustSupplierS对象
        /// </summary>
        /// <param name="id">主键</param>
        /// <returns>CustSupplierS对象</returns>
        public CustSupplierS GetCustSupplierByPk(int ID)
        {
            // The ID is quoted through SqlUtil.GetSQLValue before it is placed in the select text.
            DataSet ds = DbOpr.Instance.GetDateSetByText(string.Format("select * from CustSupplier where {0} = {1}",
                "ID", SqlUtil.GetSQLValue(ID)));

            if (ds.Tables.Count == 0)
                return null;

            List<CustSupplierS> list = XmlSendResult.ToEntityList<CustSupplierS>(ds.Tables[0]);
            // Only the first mapped entity is returned. No table, a null list or an empty list all
            // give null.
            return list == null || list.Count == 0 ? null : list[0];
        }

        /// <summary>
        /// 根据条件获取对象列表
        /// </summary>
        /// <param name="where">条件</param>
        /// <returns>CustSupplierS对象列表</returns>
        public List<CustSupplierS> GetCustSuppliersByWhere(string where)
        {
            // where is placed after "where" exactly as given, so it must be a complete, non-empty
            // condition.
            DataSet ds = DbOpr.Instance.GetDateSetByText(string.Format("select * from CustSupplier where {0}", where));

            // A missing table gives an empty list, not null.
            if (ds.Tables.Count == 0)
                return new List<CustSupplierS>();

            return XmlSendResult.ToEntityList<CustSupplierS>(ds.Tables[0]);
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
            DataSet ds = DbOpr.Instance.GetDataSet(valueList, "Oss_Pr_Get_CustSupplier");

            // If the procedure returns no table, the caller gets an empty DataTable instead of
            // null.
            if (ds.Tables.Count == 0)
                return new DataTable();

            return ds.Tables[0];
        }
        #endregion

    }
}
