/*
 * Handles the InstallRec table the same way the IllegalAuth service handles its table. Deletes,
 * updates and reads go through DbOpr.Instance and XmlSendResult.ToEntityList, while inserts run
 * the Sys_Pr_Add_InstallRec stored procedure on a DbOpr this instance creates itself. Paged lists
 * come from Oss_Pr_Get_InstallRec, with where and orderby passed through SqlUtil.TrimStringValue.
 */
using System;
using OM = TellaVan.ModelS;
using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace TellaVan.DataS
{
    public class InstallRecServiceS
    {
        /// <summary>
        /// A DbOpr of this service's own, created per instance and used only by Insert; the other
        /// methods use DbOpr.Instance.
        /// </summary>
        private DbOpr _DbOpr;

        public InstallRecServiceS()
        {
            _DbOpr = new DbOpr();
        }


       

        #region DeleteBy

        /// <summary>
        /// 根据主键删除
        /// </summary>
        public void DeleteByPk(int id)
        {
            Hashtable h = new Hashtable();
            h.Add("ID", id);
            DbOpr.Instance.Delete("InstallRec", h);
        }

        /// <summary>
        /// 根据条件删除
        /// </summary>
        public void DeleteByWhere(string keyName, string keyValue)
        {
            DbOpr.Instance.Delete("InstallRec", keyName, keyValue);
        }

        #endregion

        #region Insert

        public void Insert(OM.InstallRecS installRec)
        {
            Hashtable h = new Hashtable();
            // Every value passes through BaseUtil.VarToStr, so null, DBNull or blank fields are
            // sent as "" and other values as trimmed text.
            h.Add("CustId", BaseUtil.VarToStr(installRec.CustId));
            h.Add("ProductId", BaseUtil.VarToStr(installRec.ProductId));
            h.Add("IpAddr", BaseUtil.VarToStr(installRec.IpAddr));
            h.Add("SafeCode", BaseUtil.VarToStr(installRec.SafeCode));
            h.Add("ProvinceFromIp", BaseUtil.VarToStr(installRec.ProvinceFromIp));
            h.Add("CityFromIp", BaseUtil.VarToStr(installRec.CityFromIp));
            // The entity's CoreDllHashCode goes in under the key HashCode.
            h.Add("HashCode", BaseUtil.VarToStr(installRec.CoreDllHashCode));
            // The stored procedure's DataSet is discarded; only its side effect is used.
            this._DbOpr.GetDataSet(h, "Sys_Pr_Add_InstallRec");
        }
        #endregion

        #region Update

        /// <summary>
        /// 根据主键更新
        /// </summary>
        public void UpdateByPk(int id, Hashtable valueList)
        {
            DbOpr.Instance.Update("InstallRec", "ID", id, valueList);
        }

        /// <summary>
        ///根据条件更新
        /// </summary>
        public void UpdateByWhere(string where, Hashtable valueList)
        {
            DbOpr.Instance.UpdateWhere("InstallRec", valueList, where);
        }
        #endregion

        #region GetBy

        /// <summary>
        /// 根据主键查询得到记录
        /// </summary>
        public OM.InstallRecS GetInstallRecByPk(int ID)
        {
            // Example: ID 7 gives "select * from InstallRec where ID = 7", while int.MinValue
            // gives "ID = null".
            DataSet set = DbOpr.Instance.GetDateSetByText(string.Format("select * from InstallRec where {0} = {1}", "ID", SqlUtil.GetSQLValue(ID)));
            if (set.Tables.Count == 0) return null;

            List<OM.InstallRecS> list = XmlSendResult.ToEntityList<OM.InstallRecS>(set.Tables[0]);
            // Only the first row is returned; no table or no rows give null.
            return (list == null || list.Count == 0) ? null : list[0];
        }

        public List<OM.InstallRecS> GetInstallRecsByWhere(string where)
        {
            // where is placed verbatim after "where" and must be a full condition, such as
            // "ProductId = 2".
            DataSet set = DbOpr.Instance.GetDateSetByText(string.Format("select * from InstallRec where {0}", where));
            if (set.Tables.Count == 0) return new List<OM.InstallRecS>();

            return XmlSendResult.ToEntityList<OM.InstallRecS>(set.Tables[0]);
        }

        #endregion

        #region ListBy

        /// <summary>
        /// 根据条件查询，返回实体
        /// </summary>
        public List<OM.InstallRecS> ListByWhere(int pageIndex, int pageSize, string where, string orderby)
        {
            Hashtable h = new Hashtable();
            h.Add("pageIndex", pageIndex);
            h.Add("pageSize", pageSize);
            h.Add("where", SqlUtil.TrimStringValue(where ?? ""));  
            h.Add("orderby", SqlUtil.TrimStringValue(orderby ?? ""));
            DataSet set = DbOpr.Instance.GetDataSet(h, "Oss_Pr_Get_InstallRec");
            // A missing result table gives an empty list.
            if (set.Tables.Count == 0) return new List<OM.InstallRecS>();
            return XmlSendResult.ToEntityList<OM.InstallRecS>(set.Tables[0]);
        }
        #endregion
    }
}
