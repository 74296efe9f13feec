/*
 * Loads the active salespeople from the Operator table as a list of Assistant objects. It runs one
 * fixed query through the shared SQLite helper and maps each returned row to an entity.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using JalnoVo;

namespace MiraRen
{
    /// <summary>
    /// 营业员持久化类
    /// </summary>
    public class AssistantDao : SQLiteHelper
    {
        public AssistantDao()
        {
            SQLiteHelper.CreateConnectionString_Base();
        }

        /// <summary>
        /// 查找所有有效的的业务员
        /// </summary>
        /// <returns></returns>
        public List<Assistant> LoadAll(string BranchId)
        {
            // Only rows flagged as salespeople ('1') that also have Status '1' are returned; both
            // are compared as text.
            string strSql = @"select Id,
                                    Name,
                                    Status 
                               from Operator 
                              where salesmanflag='1'
                                    and  Status ='1' ";
            List<Assistant> lstEntity = new List<Assistant>();
            // The using block disposes the reader once every row is read, even if mapping a row
            // throws.
            using (IDataReader idr = ExecuteReader_Base(strSql, null))
            {
                while (idr.Read())
                {
                    Assistant entity = new Assistant();
                    entity.Id = GetString(idr["Id"]);
                    entity.Name = GetString(idr["Name"]);
                    entity.Status = GetString(idr["Status"]);
                    lstEntity.Add(entity);
                }
            }
            return lstEntity;
        }
    }
}
