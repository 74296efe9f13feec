/*
 * Reads and writes rows of the AuthOperLog table through the shared DbOpr.Instance helper. Paged
 * lists come from the stored procedure Oss_Pr_Get_AuthOperLog. Single-key and where-clause lookups
 * run as SQL text. Inserts, updates and deletes hand column-to-value Hashtables to DbOpr. Every
 * read turns the first returned table into AuthOperLogS objects with XmlSendResult.ToEntityList,
 * which fills members whose names match the columns. The class holds no state, so its methods can
 * be called in any order.
 */
using System.Collections.Generic;
using System.Collections;
using System.Data;
using TellaVan.ModelS;
/// <summary>
///授权操作日志的数据操作类
/// </summary>
namespace TellaVan.DataS
{
    public class AuthOperLogServiceS
    {
        /// <summary>
        /// 分页查询数据
        /// </summary>
        public List<AuthOperLogS> ListByWhere(int pageIndex, int pageSize, string @where, string orderby)
        {
            Hashtable paramMap = new Hashtable();
            paramMap.Add("pageIndex", pageIndex);
            paramMap.Add("pageSize", pageSize);
            // where and orderby go to SqlUtil.TrimStringValue as given, with no fallback for null.
            paramMap.Add("where", SqlUtil.TrimStringValue(@where));
            paramMap.Add("orderby", SqlUtil.TrimStringValue(orderby));

            DataSet ds = DbOpr.Instance.GetDataSet(paramMap, "Oss_Pr_Get_AuthOperLog");
            // A result with no tables gives an empty list rather than null; tables after the first
            // are ignored.
            if (ds.Tables.Count == 0) return new List<AuthOperLogS>();

            return XmlSendResult.ToEntityList<AuthOperLogS>(ds.Tables[0]);
        }

        /// <summary>
        /// 根据主键来删除数据
        /// </summary>
        public void DeleteByPk(int @id)
        {
            Hashtable param = new Hashtable();
            // Only the ID column is put in the map, so the delete is keyed on ID alone.
            param.Add("ID", @id);

            DbOpr.Instance.Delete("AuthOperLog", param);
        }
        /// <summary>
        /// 根据where条件删除数据
        /// </summary>
        public void DeleteByWhere(string keyName, string keyValue)
        {
            DbOpr.Instance.Delete("AuthOperLog", keyName, keyValue);
        }
        /// <summary>
        /// 插入数据
        /// </summary>
        public void Insert(AuthOperLogS entity)
        {
            Hashtable param = new Hashtable();
            // No ID entry is added; only these six columns are passed to DbOpr.Insert.
            param.Add("CustId", entity.CustId);
            param.Add("IpAddr", entity.IpAddr);
            param.Add("Remark", entity.Remark);
            param.Add("Description", entity.Description);
            param.Add("OperId", entity.OperId);
            param.Add("OperType", entity.OperType);

            DbOpr.Instance.Insert("AuthOperLog", param);
        }

        /// <summary>
        /// 更新数据
        /// </summary>
        public void UpdateByPk(int @id, Hashtable valueList)
        {
            // The key column is fixed as ID; valueList supplies each column to change with its new
            // value.
            DbOpr.Instance.Update("AuthOperLog", "ID", @id, valueList);
        }

        /// <summary>
        /// 根据参数更新数据
        /// </summary>
        public void UpdateByWhere(string @where, Hashtable valueList)
        {
            DbOpr.Instance.UpdateWhere("AuthOperLog", valueList, @where);
        }
 
        /// <summary>
        /// 根据主键查询数据
        /// </summary>
        public AuthOperLogS GetAuthOperLogByPk(int ID)
        {
            // The integer key is passed through SqlUtil.GetSQLValue before it is placed into the
            // SQL text.
            string strSql = string.Format("select * from AuthOperLog where {0} = {1}", "ID", SqlUtil.GetSQLValue(ID));

            DataSet ds = DbOpr.Instance.GetDateSetByText(strSql);

            if (ds.Tables.Count == 0) return null;

            List<AuthOperLogS> entities = XmlSendResult.ToEntityList<AuthOperLogS>(ds.Tables[0]);
            // Null is returned when no table or no row comes back; if several rows match, only the
            // first is returned.
            if (entities == null || entities.Count == 0) return null;
            return entities[0];
        }

        /// <summary>
        /// 根据where条件查询数据
        /// </summary>
        public List<AuthOperLogS> GetAuthOperLogsByWhere(string @where)
        {
            // The where text is inserted as is after WHERE, so it must be a complete SQL
            // condition: CustId = 5 yields select * from AuthOperLog where CustId = 5.
            string strSql = string.Format("select * from AuthOperLog where {0}", @where);

            DataSet ds = DbOpr.Instance.GetDateSetByText(strSql);

            if (ds.Tables.Count == 0) return new List<AuthOperLogS>();

            List<AuthOperLogS> entities = XmlSendResult.ToEntityList<AuthOperLogS>(ds.Tables[0]);

            return entities;
        }
    }
}
