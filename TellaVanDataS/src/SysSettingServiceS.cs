/*
 * Reads and writes rows of the SysSetting table, whose ID is a string supplied by the caller
 * rather than a number. Paged lists go through Oss_Pr_Get_SysSetting. Key and where-clause lookups
 * run as SQL text, and inserts, updates and deletes pass Hashtables to DbOpr.Instance. Results
 * become SysSettingS objects through XmlSendResult.ToEntityList, and the class keeps no state
 * between calls.
 */
using System.Collections.Generic;
using System.Collections;
using System.Data;
using TellaVan.ModelS;
/// <summary>
///系统设置表的数据操作类
/// </summary>
namespace TellaVan.DataS
{
    public class SysSettingServiceS
    {
        /// <summary>
        /// 分页查询数据
        /// </summary>
        public List<SysSettingS> ListByWhere(int pageIndex, int pageSize, string @where, string orderby)
        {
            Hashtable paramMap = new Hashtable();
            paramMap.Add("pageIndex", pageIndex);
            paramMap.Add("pageSize", pageSize);
            // Null filter or sort text becomes "" before it is trimmed.
            paramMap.Add("where", SqlUtil.TrimStringValue(@where ?? ""));
            paramMap.Add("orderby", SqlUtil.TrimStringValue(orderby ?? ""));

            DataSet ds = DbOpr.Instance.GetDataSet(paramMap, "Oss_Pr_Get_SysSetting");
            // No tables gives an empty list; only the first table is mapped.
            if (ds.Tables.Count == 0) return new List<SysSettingS>();

            return XmlSendResult.ToEntityList<SysSettingS>(ds.Tables[0]);
        }

        /// <summary>
        /// 根据主键来删除数据
        /// </summary>
        public void DeleteByPk(string @id)
        {
            Hashtable param = new Hashtable();
            // The string key is matched against the ID column alone.
            param.Add("ID", @id);

            DbOpr.Instance.Delete("SysSetting", param);
        }
        /// <summary>
        /// 根据where条件删除数据
        /// </summary>
        public void DeleteByWhere(string keyName, string keyValue)
        {
            DbOpr.Instance.Delete("SysSetting", keyName, keyValue);
        }
        /// <summary>
        /// 插入数据
        /// </summary>
        public void Insert(SysSettingS entity)
        {
            Hashtable param = new Hashtable();
            // Because ID is a caller-chosen string, the insert must supply it along with Name,
            // Value and Remark.
            param.Add("ID", entity.ID);
            param.Add("Name", entity.Name);
            param.Add("Value", entity.Value);
            param.Add("Remark", entity.Remark);

            DbOpr.Instance.Insert("SysSetting", param);
        }

        /// <summary>
        /// 更新数据
        /// </summary>
        public void UpdateByPk(string @id, Hashtable valueList)
        {
            // Rows are matched on ID; valueList names each column to set.
            DbOpr.Instance.Update("SysSetting", "ID", @id, valueList);
        }

        /// <summary>
        /// 根据参数更新数据
        /// </summary>
        public void UpdateByWhere(string @where, Hashtable valueList)
        {
            DbOpr.Instance.UpdateWhere("SysSetting", valueList, @where);
        }
 
        /// <summary>
        /// 根据主键查询数据
        /// </summary>
        public SysSettingS GetSysSettingByPk(string ID)
        {
            // The string key passes through SqlUtil.GetSQLValue before it is placed into the SQL
            // text.
            string strSql = string.Format("select * from SysSetting where {0} = {1}", "ID", SqlUtil.GetSQLValue(ID));

            DataSet ds = DbOpr.Instance.GetDateSetByText(strSql);

            if (ds.Tables.Count == 0) return null;

            List<SysSettingS> entities = XmlSendResult.ToEntityList<SysSettingS>(ds.Tables[0]);
            // Null comes back for no table or no row; only the first of several rows is returned.
            if (entities == null || entities.Count == 0) return null;
            return entities[0];
        }

        /// <summary>
        /// 根据where条件查询数据
        /// </summary>
        public List<SysSettingS> GetSysSettingsByWhere(string @where)
        {
            // The condition is placed after WHERE verbatim, for example Name = 'x'.
            string strSql = string.Format("select * from SysSetting where {0}", @where);

            DataSet ds = DbOpr.Instance.GetDateSetByText(strSql);

            if (ds.Tables.Count == 0) return new List<SysSettingS>();

            List<SysSettingS> entities = XmlSendResult.ToEntityList<SysSettingS>(ds.Tables[0]);

            return entities;
        }
    }
}
