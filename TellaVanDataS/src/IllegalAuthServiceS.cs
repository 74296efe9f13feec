/*
 * Reads and writes rows of the IllegalAuth table through the shared DbOpr.Instance. It deletes and
 * updates by ID or by a caller-given condition, and inserts from an IllegalAuthS entity. Reads
 * either build select text or page through the Oss_Pr_Get_IllegalAuth stored procedure, and
 * XmlSendResult.ToEntityList turns the first table of the returned DataSet into IllegalAuthS
 * objects.
 */
using OM = TellaVan.ModelS;
using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace TellaVan.DataS
{
    public class IllegalAuthServiceS
    {
       

        #region DeleteBy

        /// <summary>
        /// 根据主键删除
        /// </summary>
        public void DeleteByPk(int id)
        {
            Hashtable h = new Hashtable();
            h.Add("ID", id);
            DbOpr.Instance.Delete("IllegalAuth", h);
        }

        /// <summary>
        /// 根据条件删除
        /// </summary>
        public void DeleteByWhere(string keyName, string keyValue)
        {
            DbOpr.Instance.Delete("IllegalAuth", keyName, keyValue);
        }

        #endregion

        #region Insert

        public void Insert(OM.IllegalAuthS entity)
        {
            Hashtable h = new Hashtable();
            // Each entity field goes in under the key shown, including the key spelled
            // HarewareCodeOnClientSrv; no ID key is supplied.
            h.Add("CustId", entity.CustId);
            h.Add("SNOnClientSrv", entity.SNOnClientSrv);
            h.Add("CoreDllHashCodeOnClientSrv", entity.CoreDllHashCodeOnClientSrv);
            h.Add("HarewareCodeOnClientSrv", entity.HarewareCodeOnClientSrv);
            h.Add("SNOnIDCSrv", entity.SNOnIDCSrv);
            h.Add("HardwareCodeOnIDCSrv", entity.HardwareCodeOnIDCSrv);
            h.Add("AuthCountOnIDCSrv", entity.AuthCountOnIDCSrv);
            h.Add("AuthCountOnClientSrv",entity.AuthCountOnClientSrv);
            h.Add("ExpireDateOnIDCSrv", entity.ExpireDateOnIDCSrv);
            h.Add("ExpireDateOnClientSrv", entity.ExpireDateOnClientSrv);
            h.Add("IllegalType", entity.IllegalType);
            h.Add("Remark", entity.Remark);
            DbOpr.Instance.Insert("IllegalAuth", h);
        }
        #endregion

        #region Update

        /// <summary>
        /// 根据主键更新
        /// </summary>
        public void UpdateByPk(int id, Hashtable valueList)
        {
            DbOpr.Instance.Update("IllegalAuth", "ID", id, valueList);
        }

        /// <summary>
        ///根据条件更新
        /// </summary>
        public void UpdateByWhere(string where, Hashtable valueList)
        {
            DbOpr.Instance.UpdateWhere("IllegalAuth", valueList, where);
        }
        #endregion

        #region GetBy

        /// <summary>
        /// 根据主键查询得到记录
        /// </summary>
        public OM.IllegalAuthS GetIllegalAuthByPk(int ID)
        {
            // Example: ID 5 gives "select * from IllegalAuth where ID = 5", while int.MinValue
            // becomes "ID = null" through SqlUtil.GetSQLValue.
            DataSet set = DbOpr.Instance.GetDateSetByText(string.Format("select * from IllegalAuth where {0} = {1}", "ID", SqlUtil.GetSQLValue( ID)));
            if (set.Tables.Count == 0) return null;

            List<OM.IllegalAuthS> list = XmlSendResult.ToEntityList<OM.IllegalAuthS>(set.Tables[0]);
            // With several matching rows only the first is returned; none gives null.
            return (list == null || list.Count == 0) ? null : list[0];
        }

        public List<OM.IllegalAuthS> GetIllegalAuthsByWhere(string where)
        {
            // where is inserted verbatim after "where", so it must be a complete condition such as
            // "CustId = 3".
            DataSet set = DbOpr.Instance.GetDateSetByText(string.Format("select * from IllegalAuth where {0}", where));
            if (set.Tables.Count == 0) return new List<OM.IllegalAuthS>();

            return XmlSendResult.ToEntityList<OM.IllegalAuthS>(set.Tables[0]);
        }
        #endregion

        #region ListBy

        /// <summary>
        /// 根据条件查询，返回实体
        /// </summary>
        public List<OM.IllegalAuthS> ListByWhere(int pageIndex, int pageSize, string @where, string orderby)
        {
            Hashtable h = new Hashtable();
            h.Add("pageIndex", pageIndex);
            h.Add("pageSize", pageSize);
            // A null where or orderby becomes "", and SqlUtil.TrimStringValue trims the text and
            // removes every "--" before it reaches the procedure.
            h.Add("where", SqlUtil.TrimStringValue(where ?? ""));
            h.Add("orderby", SqlUtil.TrimStringValue(orderby ?? ""));
            DataSet set = DbOpr.Instance.GetDataSet(h, "Oss_Pr_Get_IllegalAuth");
            // No result table gives an empty list rather than null.
            if (set.Tables.Count == 0) return new List<OM.IllegalAuthS>();
            else
                return XmlSendResult.ToEntityList<OM.IllegalAuthS>(set.Tables[0]);
        }
        #endregion
    }
}
