/*
 * Maps CustDbChangeRec rows to and from CustDbChangeRecS objects through the shared
 * DbOpr.Instance. Writes turn entity fields, or a caller's Hashtable, into column/value pairs that
 * DbOpr formats into insert, update or delete SQL. Reads run a text query or the paging stored
 * procedure and convert the first returned table with XmlSendResult.ToEntityList. Every call uses
 * the one DbOpr singleton, so its command, connection and any active transaction are shared with
 * all other callers.
 */
using System.Collections.Generic;
using TellaVan.ModelS;
using System.Collections;
using System.Data;
namespace TellaVan.DataS
{
    /// <summary>
    ///  数据切换历史表( Recorder的简写)
    /// </summary>
    public class CustDbChangeRecServiceS
    {
        
        /// <summary>
        /// 删除一个对象-CustDbChangeRecS
        /// </summary>
        /// <param name="id">主键-ID</param>
        public void DeleteByPk(int id)
        {
            // The single ID entry becomes the whole where clause, giving delete from
            // CustDbChangeRec where ID= followed by the formatted id; an id with no matching row
            // deletes nothing.
            Hashtable whereParams = new Hashtable();
            
            whereParams.Add("ID", id);
            
            DbOpr.Instance.Delete("CustDbChangeRec", whereParams);
        }

        /// <summary>
        /// 按条件删除记录
        /// </summary>
        /// <param name="keyName">删除条件-字段名</param>
        /// <param name="keyValue">删除条件-值</param>
        public void DeleteByWhere(string keyName, string keyValue)
        {
            // keyValue is formatted by SqlUtil.GetSQLValue as a string value, while keyName goes
            // into the SQL text as given.
            DbOpr.Instance.Delete("CustDbChangeRec",  keyName,  keyValue);
        }

        /// <summary>
        /// 插入一个对象-CustDbChangeRecS
        /// </summary>
        /// <param name="entity">插入对象参数</param>
        public void Insert(CustDbChangeRecS entity)
        {
            
            // Only these four columns are written and ID is not set here, so the table must supply
            // it; column order in the generated insert follows Hashtable enumeration.
            Hashtable valueList = new Hashtable();
            
            valueList.Add("CustId", entity.CustId);
            valueList.Add("DBSrvName", entity.DBSrvName);
            valueList.Add("DBName", entity.DBName);
            valueList.Add("DBInstanceName", entity.DBInstanceName);
            
            DbOpr.Instance.Insert("CustDbChangeRec", valueList);
            // Closes the shared connection after the insert; the next access to DbOpr.Connection
            // reopens it.
            DbOpr.Instance.Clear();
             

        }

        /// <summary>
        /// 根据主键更新一个对象-CustDbChangeRecS
        /// </summary>
        /// <param name="id">主键-ID</param>
        /// <param name="valueList">按主键更新的对象-CustDbChangeRecS</param>
        public void UpdateByPk(int id, Hashtable valueList)
        {
            // Keys of valueList are column names and its values are formatted into the set list;
            // an empty valueList makes DbOpr skip the update entirely.
            DbOpr.Instance.Update("CustDbChangeRec", "ID", id, valueList);
        }

        /// <summary>
        /// 按条件更新一个对象-CustDbChangeRecS
        /// </summary>
        /// <param name="where">更新范围</param>
        /// <param name="valueList">按条件更新的对象-CustDbChangeRecS</param>
        public void UpdateByWhere(string @where, Hashtable valueList)
        {
            // DbOpr prefixes the condition with where unless it already starts with that word.
            DbOpr.Instance.UpdateWhere("CustDbChangeRec", valueList, @where);
        }

        /// <summary>
        /// 根据主键获取一个对象-CustDbChangeRecS
        /// </summary>
        /// <param name="ID">主键-ID</param>
        /// <returns>返回CustDbChangeRecS类</returns>
        public CustDbChangeRecS GetCustDbChangeRecByPk(int ID)
        {
            DataSet ds = DbOpr.Instance.GetDateSetByText(string.Format("select * from CustDbChangeRec where {0} = {1}", "ID" , SqlUtil.GetSQLValue(ID)));
            if (ds.Tables.Count == 0)
            {
                return null;
            }
            // Only the first converted row is used; an empty table or a null list both yield null.
            List<CustDbChangeRecS> list = XmlSendResult.ToEntityList<CustDbChangeRecS>(ds.Tables[0]);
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
        /// 根据条件获取多个对象-CustDbChangeRecS
        /// </summary>
        /// <param name="where">查询条件</param>
        /// <returns>符合条件的记录集-泛类型CustDbChangeRecS类的泛型列表</returns>
        public List<CustDbChangeRecS> GetCustDbChangeRecsByWhere(string @where)
        {
            // The where text follows where directly, so it must be a complete SQL condition such
            // as CustId=3.
            DataSet ds = DbOpr.Instance.GetDateSetByText(string.Format("select * from CustDbChangeRec where {0}", @where));
            if (ds.Tables.Count == 0)
            {
                return new List<CustDbChangeRecS>();
            }
            return XmlSendResult.ToEntityList<CustDbChangeRecS>(ds.Tables[0]);
        }

        /// <summary>
        /// 按条件分页查询对象-CustDbChangeRecS
        /// </summary>
        /// <param name="pageIndex">页码</param>
        /// <param name="pageSize">每一页行数</param>
        /// <param name="where">查询条件</param>
        /// <param name="orderby">排序</param>
        /// <returns>符合条件的一组对象-泛类型CustDbChangeRecS类的泛型列表</returns>
        public List<CustDbChangeRecS> ListByWhere(int pageIndex, int pageSize, string where, string orderby)
        {
            Hashtable procParams = new Hashtable();
            procParams.Add("pageIndex", pageIndex);
            procParams.Add("pageSize", pageSize);
            // Null filter and order strings become empty before trimming; these four keys are
            // matched by name to the procedure's parameters inside DbOpr.GetReader.
            procParams.Add("where", SqlUtil.TrimStringValue(where?? ""));
            procParams.Add("orderby", SqlUtil.TrimStringValue(orderby?? ""));
            
            DataSet ds = DbOpr.Instance.GetDataSet(procParams, "Oss_Pr_Get_CustDbChangeRec");
            if (ds.Tables.Count == 0)
            {
                return new List<CustDbChangeRecS>();
            }
            // Only the first result set is converted; any further tables the procedure returns are
            // dropped.
            return XmlSendResult.ToEntityList<CustDbChangeRecS>(ds.Tables[0]);
        }
    }
}
