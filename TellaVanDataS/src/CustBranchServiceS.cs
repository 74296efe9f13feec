/*
 * Provides data access for the CustBranch table, which records a customer's branch name, region,
 * property and parent branch. Search builds an optional customer-name condition and hands it to
 * ListByWhere, which pages through the Oss_Pr_Get_CustBranch procedure. The ID and raw-condition
 * lookups run plain select text and map the rows to CustBranchS objects. Insert uses this
 * instance's own DbOpr and calls Clear on it after each insert, while the other methods use the
 * shared DbOpr.Instance.
 */
using System.Collections.Generic;
using TellaVan.ModelS;
using System.Data.SqlClient;
using System.Data;
using System.Collections;

namespace TellaVan.DataS
{
    public class CustBranchServiceS
    {
        /// <summary>
        /// Created once in the constructor and used only by Insert. The other methods go through
        /// DbOpr.Instance instead.
        /// </summary>
        DbOpr _DbOpr;

        public DataTable Search(string custName, int pageIndex, int pageSize)
        {
            // Starts empty. The name filter, if present, adds a clause ending in "and", which the
            // " 1=1 " tail below completes.
            string whereStr = "";
            if (!string.IsNullOrEmpty(custName))
            {
                // A name such as "North" becomes the pattern %North% before SqlUtil.GetSQLValue.
                // This matches branches whose CustId has a CustName in CustValidationInfo
                // containing that text anywhere.
                whereStr += string.Format(" custId in (select CustId from CustValidationInfo where CustName like {0}) and ",
                    SqlUtil.GetSQLValue("%" + custName + "%"));
             
            }

            // With no name given, this tail is the whole condition, so every branch row is paged.
            whereStr += " 1=1 ";

            return ListByWhere(pageIndex, pageSize, whereStr, "");
        }

        public CustBranchServiceS()
        {
            // Gives Insert a DbOpr separate from the shared DbOpr.Instance used by all other
            // methods.
            _DbOpr = new DbOpr();
        }

        /// <summary>
        /// 通过主键删除一行数据
        /// </summary>
        /// <param name="id">ID</param>
        public void DeleteByPk(int id)
        {
            Hashtable condition = new Hashtable();
            // Uses the ID column, the same key used by UpdateByPk and GetCustBranchByPk.
            condition.Add("ID", id);
            DbOpr.Instance.Delete("CustBranch", condition);
        }

        /// <summary>
        /// 通过键值 删除数据
        /// </summary>
        /// <param name="keyName">键名</param>
        /// <param name="keyValue">键值</param>
        public void DeleteByWhere(string keyName, string keyValue)
        {
            DbOpr.Instance.Delete("CustBranch", keyName, keyValue);
        }

        public void Insert(CustBranchS entity)
        {
            // ID is not supplied here; only the customer ID and the four branch name fields are
            // written.
            Hashtable valueList = new Hashtable();
            valueList.Add("CustId", entity.CustId);
            valueList.Add("BranchRegionName", entity.BranchRegionName);
            valueList.Add("BranchName", entity.BranchName);
            valueList.Add("BranchPropertyName", entity.BranchPropertyName);
            valueList.Add("ParentBranchName", entity.ParentBranchName);
            _DbOpr.Insert("CustBranch", valueList);
            // Clear runs right after each insert, on the same DbOpr object that performed it.
            _DbOpr.Clear();
        }

        /// <summary>
        /// 通过主键修改
        /// </summary>
        /// <param name="id">ID</param>
        /// <param name="valueList">修改的列的取值表</param>
        public void UpdateByPk(int id, Hashtable valueList)
        {
            DbOpr.Instance.Update("CustBranch", "ID", id, valueList);
        }

        /// <summary>
        /// 根据条件修改
        /// </summary>
        /// <param name="valueList">修改的列的取值表</param>
        public void UpdateByWhere(string where, Hashtable valueList)
        {
            DbOpr.Instance.UpdateWhere("CustBranch", valueList, where);
        }

        public CustBranchS GetCustBranchByPk(int ID)
        {
            string sqlText = string.Format("select * from CustBranch where {0} = {1}"
                                            , "ID"
                                            , SqlUtil.GetSQLValue(ID));
            // Returns null when no table comes back, and also when the mapped list is null or
            // empty.
            DataSet ds = DbOpr.Instance.GetDateSetByText(sqlText);
            if (ds.Tables.Count == 0)
            {
                return null;
            }
            List<CustBranchS> lsit = XmlSendResult.ToEntityList<CustBranchS>(ds.Tables[0]);
            return lsit != null && lsit.Count > 0 ? lsit[0] : null;
        }

        public List<CustBranchS> GetCustBranchsByWhere(string where)
        {
            // The condition goes after WHERE as written, so callers must pass a full SQL condition
            // such as "CustId = 7".
            string sqlText = string.Format("select * from CustBranch where {0}", where);
            DataSet ds = DbOpr.Instance.GetDateSetByText(sqlText);
            if (ds.Tables.Count == 0)
            {
                return new List<CustBranchS>();
            }
            return XmlSendResult.ToEntityList<CustBranchS>(ds.Tables[0]);
        }

        public DataTable ListByWhere(int pageIndex, int pageSize, string where, string orderby)
        {
            // A null where or orderby becomes an empty string before trimming, so the procedure
            // always receives both parameters.
            Hashtable inputParamter = new Hashtable();
            inputParamter.Add("pageIndex", pageIndex);
            inputParamter.Add("pageSize", pageSize);
            inputParamter.Add("where", SqlUtil.TrimStringValue(where ?? ""));
            inputParamter.Add("orderby", SqlUtil.TrimStringValue(orderby ?? ""));
            DataSet ds = DbOpr.Instance.GetDataSet(inputParamter, "Oss_Pr_Get_CustBranch");
            // Returns an empty DataTable, not null, when the procedure returns no table, so
            // callers can bind or iterate the result without a check.
            if (ds.Tables.Count == 0)
            {
                return new DataTable();
            }
            return ds.Tables[0];
        }
    }
}
