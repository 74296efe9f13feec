/*
 * Reads and writes rows of the AbnormalFileModRec table, each holding a customer ID, two DLL hash
 * codes, a remark and the client's DLL binary. Search turns an optional customer name and an
 * OperDate range into a SQL condition and hands it to ListByWhere, which pages results through the
 * Oss_Pr_Get_AbnormalFileModRec stored procedure. The ID and raw-condition lookups run select text
 * and map the rows to AbnormalFileModRecS objects with XmlSendResult.ToEntityList. Every database
 * call goes through the shared DbOpr.Instance.
 */
using System.Collections.Generic;
using TellaVan.ModelS;
using System.Data;
using System.Collections;

namespace TellaVan.DataS
{
    public class AbnormalFileModRecServiceS
    {
        public DataTable Search(string custName, string startOperDate, string endOperDate
            , int pageIndex, int pageSize)
        {
            // Each active filter appends a clause ending in "and", so the clauses can be chained
            // in any combination without tracking which one comes first.
            string whereStr = "";
            if (!string.IsNullOrEmpty(custName))
            {
                // The name is wrapped in % on both sides for a contains match and passed through
                // SqlUtil.GetSQLValue. The subquery then keeps rows whose CustId belongs to a
                // matching CustName in CustValidationInfo.
                whereStr += string.Format(" custId in (select CustId from CustValidationInfo where CustName like {0}) and "
                   , SqlUtil.GetSQLValue("%" + custName + "%"));
            }

            if (!string.IsNullOrEmpty(startOperDate))
            {
                // The start and end dates are independent, so either bound can be given alone to
                // get an open-ended range on OperDate.
                whereStr += string.Format(" OperDate>={0} and ", SqlUtil.GetSQLValue(startOperDate));
            }
            if (!string.IsNullOrEmpty(endOperDate))
            {
                whereStr += string.Format(" OperDate<={0} and ", SqlUtil.GetSQLValue(endOperDate));
            }

            // Completes the trailing "and" left by the clauses above. For example, custName "abc"
            // alone gives " custId in (... like <%abc%>) and  1=1 ", and with no filters the
            // condition is just " 1=1 ", which matches every row.
            whereStr += " 1=1 ";

            // An empty order-by string is passed, so the procedure receives no explicit sort.
            return ListByWhere(pageIndex, pageSize, whereStr, "");
        }

        public void DeleteByPk(int id)
        {
            Hashtable condition = new Hashtable();
            // Deletes by the ID column, the same key that UpdateByPk and GetAbnormalFileModRecByPk
            // use.
            condition.Add("ID", id);
            DbOpr.Instance.Delete("AbnormalFileModRec", condition);
        }

        public void DeleteByWhere(string keyName, string keyValue)
        {
            DbOpr.Instance.Delete("AbnormalFileModRec", keyName, keyValue);
        }

        public void Insert(AbnormalFileModRecS entity)
        {
            // Only these five columns are written. ID and OperDate are not set here.
            Hashtable valueList = new Hashtable();
            valueList.Add("CustId", entity.CustId);
            valueList.Add("DefaultDllHashCode", entity.DefaultDllHashCode);
            valueList.Add("CoreDllHashCodeOnClient", entity.CoreDllHashCodeOnClient);
            valueList.Add("Remark", entity.Remark);
            valueList.Add("CoreDllBinaryOnClient", entity.CoreDllBinaryOnClient);
            DbOpr.Instance.Insert("AbnormalFileModRec", valueList);
        }

        public void UpdateByPk(int id, Hashtable valueList)
        {
            DbOpr.Instance.Update("AbnormalFileModRec", "ID", id, valueList);
        }

        public void UpdateByWhere(string where, Hashtable valueList)
        {
            DbOpr.Instance.UpdateWhere("AbnormalFileModRec", valueList, where);
        }

        public AbnormalFileModRecS GetAbnormalFileModRecByPk(int ID)
        {
            string sqlText = string.Format("select * from AbnormalFileModRec where {0} = {1}"
                                            , "ID"
                                            , SqlUtil.GetSQLValue(ID));
            // Returns null when no table comes back; otherwise it returns the first mapped row, or
            // null when no row matched.
            DataSet ds = DbOpr.Instance.GetDateSetByText(sqlText);
            if (ds.Tables.Count == 0)
            {
                return null;
            }
            List<AbnormalFileModRecS> list = XmlSendResult.ToEntityList<AbnormalFileModRecS>(ds.Tables[0]);
            return list.Count > 0 ? list[0] : null;
        }

        public List<AbnormalFileModRecS> GetAbnormalFileModRecsByWhere(string where)
        {
            // The condition is placed after WHERE exactly as given, so callers must pass a
            // complete SQL condition such as "CustId = 5".
            string sqlText = string.Format("select * from AbnormalFileModRec where {0}", where);
            DataSet ds = DbOpr.Instance.GetDateSetByText(sqlText);
            if (ds.Tables.Count == 0)
            {
                // Returns an empty list, not null, when no table comes back, so callers can
                // iterate the result directly.
                return new List<AbnormalFileModRecS>();
            }
            return XmlSendResult.ToEntityList<AbnormalFileModRecS>(ds.Tables[0]);
        }

        public DataTable ListByWhere(int pageIndex, int pageSize, string where, string orderby)
        {
            // The parameters are keyed by name for the stored procedure. A null where or orderby
            // becomes an empty string before SqlUtil.TrimStringValue is applied.
            Hashtable inputParamter = new Hashtable();
            inputParamter.Add("pageIndex", pageIndex);
            inputParamter.Add("pageSize", pageSize);
            inputParamter.Add("where", SqlUtil.TrimStringValue(where ?? ""));
            inputParamter.Add("orderby", SqlUtil.TrimStringValue(orderby ?? ""));
            DataSet ds = DbOpr.Instance.GetDataSet(inputParamter, "Oss_Pr_Get_AbnormalFileModRec");
            // The paged rows are read from the first table of the returned DataSet.
            return ds.Tables[0];
        }
    }
}
