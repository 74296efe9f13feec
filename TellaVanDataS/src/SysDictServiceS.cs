/*
 * Maps SysDict rows to and from SysDictS objects through the shared DbOpr.Instance. Writes turn
 * entity fields or a caller's Hashtable into column/value pairs for DbOpr's SQL builders; reads
 * run a text query or the Oss_Pr_Get_SysDict procedure and convert the first returned table with
 * XmlSendResult.ToEntityList. The dictionary getters are fixed DictType filters on
 * GetSysDictsByWhere, so each returns only the options of one type.
 */
using System.Collections.Generic;
using TellaVan.ModelS;
using System.Collections;
using System.Data;
namespace TellaVan.DataS
{
    /// <summary>
    ///  字典表-已存在常见几种类型(权限记录操作类型表 AuthRecOperType)
    /// </summary>
    public class SysDictServiceS
    {
        
        /// <summary>
        /// 删除一个对象-SysDictS
        /// </summary>
        /// <param name="id">主键-ID</param>
        public void DeleteByPk(int id)
        {
            Hashtable whereParams = new Hashtable();
            
            // Gives delete from SysDict where ID= followed by the formatted id; no matching row
            // means nothing is deleted.
            whereParams.Add("ID", id);
            
            DbOpr.Instance.Delete("SysDict", whereParams);
        }

        /// <summary>
        /// 按条件删除记录
        /// </summary>
        /// <param name="keyName">删除条件-字段名</param>
        /// <param name="keyValue">删除条件-值</param>
        public void DeleteByWhere(string keyName, string keyValue)
        {
            // keyValue is formatted by SqlUtil.GetSQLValue as a string, and keyName goes into the
            // SQL text as given.
            DbOpr.Instance.Delete("SysDict",  keyName,  keyValue);
        }

        /// <summary>
        /// 插入一个对象-SysDictS
        /// </summary>
        /// <param name="entity">插入对象参数</param>
        public void Insert(SysDictS entity)
        {
            
            // Only DictType, OptionId and OptionName are written and ID is left to the table; the
            // shared connection stays open after this insert.
            Hashtable valueList = new Hashtable();
            
            valueList.Add("DictType", entity.DictType);
            valueList.Add("OptionId", entity.OptionId);
            valueList.Add("OptionName", entity.OptionName);
            
            DbOpr.Instance.Insert("SysDict", valueList);
             

        }

        /// <summary>
        /// 根据主键更新一个对象-SysDictS
        /// </summary>
        /// <param name="id">主键-ID</param>
        /// <param name="valueList">按主键更新的对象-SysDictS</param>
        public void UpdateByPk(int id, Hashtable valueList)
        {
            // An empty valueList makes DbOpr skip the update; otherwise each key is a column set
            // to its formatted value.
            DbOpr.Instance.Update("SysDict", "ID", id, valueList);
        }

        /// <summary>
        /// 按条件更新一个对象-SysDictS
        /// </summary>
        /// <param name="where">更新范围</param>
        /// <param name="valueList">按条件更新的对象-SysDictS</param>
        public void UpdateByWhere(string @where, Hashtable valueList)
        {
            // DbOpr prefixes the condition with where unless it already starts with that word.
            DbOpr.Instance.UpdateWhere("SysDict", valueList, @where);
        }

        /// <summary>
        /// 根据主键获取一个对象-SysDictS
        /// </summary>
        /// <param name="ID">主键-ID</param>
        /// <returns>返回SysDictS类</returns>
        public SysDictS GetSysDictByPk(int ID)
        {
            // ID is formatted with SqlUtil.GetSQLValue; no result set, an empty list or a null
            // list gives null, otherwise the first row is returned.
            DataSet ds = DbOpr.Instance.GetDateSetByText(string.Format("select * from SysDict where {0} = {1}", "ID" , SqlUtil.GetSQLValue(ID)));
            if (ds.Tables.Count == 0)
            {
                return null;
            }
            List<SysDictS> list = XmlSendResult.ToEntityList<SysDictS>(ds.Tables[0]);
            if(null != list && list.Count > 0)
            {
                return list[0];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 根据条件获取多个对象-SysDictS
        /// </summary>
        /// <param name="where">查询条件</param>
        /// <returns>符合条件的记录集-泛类型SysDictS类的泛型列表</returns>
        public List<SysDictS> GetSysDictsByWhere(string @where)
        {
            // The where text must be a full SQL condition; the getters below pass strings such as
            // DictType='CustStatus' .
            DataSet ds = DbOpr.Instance.GetDateSetByText(string.Format("select * from SysDict where {0}", @where));
            if (ds.Tables.Count == 0)
            {
                return new List<SysDictS>();
            }
            return XmlSendResult.ToEntityList<SysDictS>(ds.Tables[0]);
        }

        /// <summary>
        /// 权限记录操作类型表
        /// </summary>
        public List<SysDictS> GetAuthRecOperTypeDict()
        {
            // Each getter passes a literal DictType condition, so adding a dictionary type means
            // adding a getter with its type name.
            return GetSysDictsByWhere(" DictType='AuthRecOperType' ");
        }

        /// <summary>
        /// 客户状态
        /// </summary>
        public List<SysDictS> GetCustStatusDict()
        {
            return GetSysDictsByWhere(" DictType='CustStatus' ");
        }

        /// <summary>
        /// 授权类型表
        /// </summary>
        public List<SysDictS> GetProdAuthTypeDict()
        {
            return GetSysDictsByWhere(" DictType='ProdAuthType' ");
        }

        /// <summary>
        /// 代理商流量操作类型表（用于记录代理商）
        /// </summary>
        public List<SysDictS> GetAgencyFlowOperTypeDict()
        {
            return GetSysDictsByWhere(" DictType='AgencyFlowOperType' ");
        }

        /// <summary>
        /// 服务类型表（数据库和服务是一一对应的）
        /// </summary>
        public List<SysDictS> GetProdTypeDict()
        {
            return GetSysDictsByWhere(" DictType='ProdType' ");
        }

        /// <summary>
        /// 按条件分页查询对象-SysDictS
        /// </summary>
        /// <param name="pageIndex">页码</param>
        /// <param name="pageSize">每一页行数</param>
        /// <param name="where">查询条件</param>
        /// <param name="orderby">排序</param>
        /// <returns>符合条件的一组对象-泛类型SysDictS类的泛型列表</returns>
        public List<SysDictS> ListByWhere(int pageIndex, int pageSize, string where, string orderby)
        {
            Hashtable procParams = new Hashtable();
            procParams.Add("pageIndex", pageIndex);
            procParams.Add("pageSize", pageSize);
            // Null filter and order strings become empty before trimming; these keys are matched
            // by name to the procedure's parameters in DbOpr.GetReader.
            procParams.Add("where", SqlUtil.TrimStringValue(where?? ""));
            procParams.Add("orderby", SqlUtil.TrimStringValue(orderby?? ""));
            
            DataSet ds = DbOpr.Instance.GetDataSet(procParams, "Oss_Pr_Get_SysDict");
            if (ds.Tables.Count == 0)
            {
                return new List<SysDictS>();
            }
            // Only the first result set is converted; any further tables are dropped.
            return XmlSendResult.ToEntityList<SysDictS>(ds.Tables[0]);
        }
    }
}
