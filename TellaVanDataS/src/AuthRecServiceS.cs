/*
 * Reads and writes rows of the AuthRec table through the shared DbOpr.Instance helper. Each row
 * records one change to a customer's authorization and stores the old and new serial number,
 * allowed auth count and expire date side by side. Paged lists come from the stored procedure
 * Oss_Pr_Get_AuthRec; key and where-clause lookups run as SQL text. Every result is mapped to
 * AuthRecS by XmlSendResult.ToEntityList, and no state is kept between calls.
 */
using System.Collections.Generic;
using System.Collections;
using System.Data;
using TellaVan.ModelS;
/// <summary>
///授权操作记录的数据操作类
/// </summary>
namespace TellaVan.DataS
{
    public class AuthRecServiceS
    {
        /// <summary>
        /// 分页查询数据
        /// </summary>
        public List<AuthRecS> ListByWhere(int pageIndex, int pageSize, string @where, string orderby)
        {
            Hashtable paramMap = new Hashtable();
            paramMap.Add("pageIndex", pageIndex);
            paramMap.Add("pageSize", pageSize);
            // A null where or orderby becomes an empty string before trimming, so
            // SqlUtil.TrimStringValue is never handed null here.
            paramMap.Add("where", SqlUtil.TrimStringValue(@where ?? ""));
            paramMap.Add("orderby", SqlUtil.TrimStringValue(orderby ?? ""));

            DataSet ds = DbOpr.Instance.GetDataSet(paramMap, "Oss_Pr_Get_AuthRec");
            // No tables gives an empty list, not null; only the first table is converted.
            if (ds.Tables.Count == 0) return new List<AuthRecS>();

            return XmlSendResult.ToEntityList<AuthRecS>(ds.Tables[0]);
        }

        /// <summary>
        /// 根据主键来删除数据
        /// </summary>
        public void DeleteByPk(int @id)
        {
            Hashtable param = new Hashtable();
            // The delete is keyed on the ID column alone.
            param.Add("ID", @id);

            DbOpr.Instance.Delete("AuthRec", param);
        }
        /// <summary>
        /// 根据where条件删除数据
        /// </summary>
        public void DeleteByWhere(string keyName, string keyValue)
        {
            DbOpr.Instance.Delete("AuthRec", keyName, keyValue);
        }
        /// <summary>
        /// 插入数据
        /// </summary>
        public void Insert(AuthRecS entity)
        {
            Hashtable param = new Hashtable();
            // Each Old/New pair is written into the same row; no ID entry is passed to
            // DbOpr.Insert.
            param.Add("CustId", entity.CustId);
            param.Add("ResellerId", entity.ResellerId);
            param.Add("ProductionType", entity.ProductionType);
            param.Add("OldSN", entity.OldSN);
            param.Add("NewSN", entity.NewSN);
            param.Add("OldAllowedAuthCount", entity.OldAllowedAuthCount);
            param.Add("NewAllowedAuthCount", entity.NewAllowedAuthCount);
            param.Add("OldExpireDate", entity.OldExpireDate);
            param.Add("NewExpireDate", entity.NewExpireDate);
            param.Add("OperType", entity.OperType);
            param.Add("OperId", entity.OperId);

            DbOpr.Instance.Insert("AuthRec", param);
        }

        /// <summary>
        /// 更新数据
        /// </summary>
        public void UpdateByPk(int @id, Hashtable valueList)
        {
            // ID is the fixed key column; valueList holds the columns to change and their new
            // values.
            DbOpr.Instance.Update("AuthRec", "ID", @id, valueList);
        }

        /// <summary>
        /// 根据参数更新数据
        /// </summary>
        public void UpdateByWhere(string @where, Hashtable valueList)
        {
            DbOpr.Instance.UpdateWhere("AuthRec", valueList, @where);
        }
 
        /// <summary>
        /// 根据主键查询数据
        /// </summary>
        public AuthRecS GetAuthRecByPk(int ID)
        {
            // The integer key goes through SqlUtil.GetSQLValue before it is placed into the SQL
            // text.
            string strSql = string.Format("select * from AuthRec where {0} = {1}", "ID", SqlUtil.GetSQLValue(ID));

            DataSet ds = DbOpr.Instance.GetDateSetByText(strSql);

            if (ds.Tables.Count == 0) return null;

            List<AuthRecS> entities = XmlSendResult.ToEntityList<AuthRecS>(ds.Tables[0]);
            // Returns null for a missing table or an empty result; with several matching rows,
            // only the first is returned.
            if (entities == null || entities.Count == 0) return null;
            return entities[0];
        }

        /// <summary>
        /// 根据where条件查询数据
        /// </summary>
        public List<AuthRecS> GetAuthRecsByWhere(string @where)
        {
            // The where argument must be a full SQL condition, since it follows WHERE verbatim;
            // for example ResellerId = 3 selects that reseller's records.
            string strSql = string.Format("select * from AuthRec where {0}", @where);

            DataSet ds = DbOpr.Instance.GetDateSetByText(strSql);

            if (ds.Tables.Count == 0) return new List<AuthRecS>();

            List<AuthRecS> entities = XmlSendResult.ToEntityList<AuthRecS>(ds.Tables[0]);

            return entities;
        }
    }
}
