/*
 * Reads and writes rows of the IllegalRequest table, which stores the customer, method name, IP
 * address and remark for each logged request. Paged lists go through the stored procedure
 * Oss_Pr_Get_IllegalRequest. Lookups by ID or by a where clause run as SQL text through
 * DbOpr.Instance. Results are mapped to IllegalRequestS objects by XmlSendResult.ToEntityList. The
 * class has no fields, so calls are independent of each other.
 */
using System.Collections.Generic;
using System.Collections;
using System.Data;
using TellaVan.ModelS;
/// <summary>
///非法请求的数据操作类
/// </summary>
namespace TellaVan.DataS
{
    public class IllegalRequestServiceS
    {
        /// <summary>
        /// 分页查询数据
        /// </summary>
        public List<IllegalRequestS> ListByWhere(int pageIndex, int pageSize, string @where, string orderby)
        {
            Hashtable paramMap = new Hashtable();
            paramMap.Add("pageIndex", pageIndex);
            paramMap.Add("pageSize", pageSize);
            // Null filter or sort text is replaced by an empty string before trimming.
            paramMap.Add("where", SqlUtil.TrimStringValue(@where ?? ""));
            paramMap.Add("orderby", SqlUtil.TrimStringValue(orderby ?? ""));

            DataSet ds = DbOpr.Instance.GetDataSet(paramMap, "Oss_Pr_Get_IllegalRequest");
            // An empty list, never null, comes back when the procedure returns no tables.
            if (ds.Tables.Count == 0) return new List<IllegalRequestS>();

            return XmlSendResult.ToEntityList<IllegalRequestS>(ds.Tables[0]);
        }

        /// <summary>
        /// 根据主键来删除数据
        /// </summary>
        public void DeleteByPk(int @id)
        {
            Hashtable param = new Hashtable();
            // Only ID is placed in the map, so exactly the row with this ID is targeted.
            param.Add("ID", @id);

            DbOpr.Instance.Delete("IllegalRequest", param);
        }
        /// <summary>
        /// 根据where条件删除数据
        /// </summary>
        public void DeleteByWhere(string keyName, string keyValue)
        {
            DbOpr.Instance.Delete("IllegalRequest", keyName, keyValue);
        }
        /// <summary>
        /// 插入数据
        /// </summary>
        public void Insert(IllegalRequestS entity)
        {
            Hashtable param = new Hashtable();
            // Four columns are written and ID is not among them.
            param.Add("CustId", entity.CustId);
            param.Add("MethodName", entity.MethodName);
            param.Add("IpAddr", entity.IpAddr);
            param.Add("Remark", entity.Remark);

            DbOpr.Instance.Insert("IllegalRequest", param);
        }

        /// <summary>
        /// 更新数据
        /// </summary>
        public void UpdateByPk(int @id, Hashtable valueList)
        {
            // Rows are matched on ID; valueList maps column names to the new values.
            DbOpr.Instance.Update("IllegalRequest", "ID", @id, valueList);
        }

        /// <summary>
        /// 根据参数更新数据
        /// </summary>
        public void UpdateByWhere(string @where, Hashtable valueList)
        {
            // The where text is handed to DbOpr.UpdateWhere unchanged.
            DbOpr.Instance.UpdateWhere("IllegalRequest", valueList, @where);
        }
 
        /// <summary>
        /// 根据主键查询数据
        /// </summary>
        public IllegalRequestS GetIllegalRequestByPk(int ID)
        {
            // The key is formatted by SqlUtil.GetSQLValue and compared with the ID column.
            string strSql = string.Format("select * from IllegalRequest where {0} = {1}", "ID", SqlUtil.GetSQLValue(ID));

            DataSet ds = DbOpr.Instance.GetDateSetByText(strSql);

            if (ds.Tables.Count == 0) return null;

            List<IllegalRequestS> entities = XmlSendResult.ToEntityList<IllegalRequestS>(ds.Tables[0]);
            // Null means no table or no row was found; only the first row is returned if there are
            // more.
            if (entities == null || entities.Count == 0) return null;
            return entities[0];
        }

        /// <summary>
        /// 根据where条件查询数据
        /// </summary>
        public List<IllegalRequestS> GetIllegalRequestsByWhere(string @where)
        {
            // The condition is appended after WHERE as is, for example MethodName = 'Login'.
            string strSql = string.Format("select * from IllegalRequest where {0}", @where);

            DataSet ds = DbOpr.Instance.GetDateSetByText(strSql);

            if (ds.Tables.Count == 0) return new List<IllegalRequestS>();

            List<IllegalRequestS> entities = XmlSendResult.ToEntityList<IllegalRequestS>(ds.Tables[0]);

            return entities;
        }
    }
}
