/*
 * Manages CustValidationInfo rows, one per CustId, along with the status and expiry rules around
 * them. Search builds a WHERE text from many optional filters and pages it through the stored
 * procedure Oss_Pr_Get_CustValidationInfo. The by-key read joins Product and adds a reseller name.
 * DisableCust and EnableCust move Status to and from "3", saving the earlier value in
 * StatusBeforeDisable so it can be restored. ConfirmTelVisitingResult records a visit and then
 * sets Status, while DelayCustTrialDate moves ExpireDate on by one month, up to the limit in the
 * AllowedDelayTimes setting. Insert, UpdateByPk and InsertCustServerReplace write through the
 * instance's own DbOpr and call Clear on it; every other call uses DbOpr.Instance.
 */
using System;
using System.Collections.Generic;
using TellaVan.ModelS;
using System.Data;
using System.Collections;

namespace TellaVan.DataS
{
    public class CustValidationInfoServiceS
    {
        public DataTable Search(string custName, string custId, string resellerId, string province
            , string startInstallDate, string endInstallDate, string status, string prodId, string startExpireDate, string endExpireDate, int pageIndex, int pageSize, string soltwaretype)
        {
            // Each filter that is set adds a clause ending in " and ", and the closing " 1=1 "
            // completes the last one. If no filter is set, every row is paged.
            string whereStr = "";
            if (!string.IsNullOrEmpty(custName))
                whereStr += string.Format(" custId in (select CustId from CustValidationInfo where CustName like {0}) and ", SqlUtil.GetSQLValue("%" + custName + "%"));
            if (!string.IsNullOrEmpty(custId))
                whereStr += string.Format(" CustId like {0} and ", SqlUtil.GetSQLValue("%"+custId+"%"));
            if (!string.IsNullOrEmpty(resellerId))
                whereStr += string.Format(" ResellerId = {0} and ", SqlUtil.GetSQLValue(resellerId));
            if (!string.IsNullOrEmpty(province))
                whereStr += string.Format(" CompanyProvince={0} and ", SqlUtil.GetSQLValue(province));
            // Install and expire date bounds are strings compared inclusively, and either bound
            // may be given alone.
            if (!string.IsNullOrEmpty(startInstallDate))
                whereStr += string.Format(" InstallDate>={0} and ", SqlUtil.GetSQLValue(startInstallDate));
            if (!string.IsNullOrEmpty(endInstallDate))
                whereStr += string.Format(" InstallDate<={0} and ", SqlUtil.GetSQLValue(endInstallDate));
            if (!string.IsNullOrEmpty(status))
                whereStr += string.Format(" Status={0} and ", SqlUtil.GetSQLValue(status));

            if (!string.IsNullOrEmpty(prodId))
                whereStr += string.Format(" ProductId like {0} and ", SqlUtil.GetSQLValue("%" + prodId + "%"));

            if (!string.IsNullOrEmpty(startExpireDate))
                whereStr += string.Format(" ExpireDate>={0} and ", SqlUtil.GetSQLValue(startExpireDate));
            if (!string.IsNullOrEmpty(endExpireDate))
                whereStr += string.Format(" ExpireDate<={0} and ", SqlUtil.GetSQLValue(endExpireDate));

            if (!string.IsNullOrEmpty(soltwaretype))
                whereStr += string.Format(" ProductId={0} and ", SqlUtil.GetSQLValue(soltwaretype));

            whereStr += " 1=1 ";
            // No orderby text is passed, so the stored procedure decides the row order.
            return this.ListByWhere(pageIndex, pageSize, whereStr, "");
        }

        public DataTable SearchToVisitCusts(string custName)
        {
            // The name goes to the stored procedure unchanged, without the % wrapping that Search
            // adds.
            return ListToVisitCustsByWhere(custName);
        }

        /// <summary>
        /// This per-instance helper is created in the constructor. Insert, UpdateByPk and
        /// InsertCustServerReplace use it, and each calls Clear on it afterwards.
        /// </summary>
        public DbOpr _DbOper;

        #region 构造函数
        public CustValidationInfoServiceS()
        {
            _DbOper = new DbOpr();
        }
        #endregion

        #region 删
        /// <summary>
        /// 根据主键删除对象
        /// </summary>
        /// <param name="id">主键</param>
        public void DeleteByPk(string id)
        {
            // The primary key here is the string CustId, not a numeric ID.
            Hashtable valueList = new Hashtable();
            valueList.Add("CustId", id);
            DbOpr.Instance.Delete("CustValidationInfo", valueList);
        }

        /// <summary>
        /// 根据条件删除对象
        /// </summary>
        /// <param name="keyName">字段名</param>
        /// <param name="keyValue">字段值</param>
        public void DeleteByWhere(string keyName, string keyValue)
        {
            DbOpr.Instance.Delete("CustValidationInfo", keyName, keyValue);
        }
        #endregion

        #region 增
        /// <summary>
        /// 新增对象
        /// </summary>
        /// <param name="entity">CustValidationInfoS对象</param>
        public void Insert(CustValidationInfoS entity)
        {
            Hashtable valueList = new Hashtable();
            valueList.Add("CustId", entity.CustId);
            valueList.Add("ProductId", entity.ProductId);
            valueList.Add("CustName", entity.CustName);
            valueList.Add("BusinessType", entity.BusinessType);
            valueList.Add("CompanyProvince", entity.CompanyProvince);
            valueList.Add("CompanyCity", entity.CompanyCity);
            valueList.Add("Contacter", entity.Contacter);
            valueList.Add("ContacterMobileNum", entity.ContacterMobileNum);
            valueList.Add("ResellerId", entity.ResellerId);
            valueList.Add("InstallDate", entity.InstallDate);
            // FirstLoginDate is stored as DBNull.Value, while LastOnlineValidateDate below is
            // added with a plain null.
            valueList.Add("FirstLoginDate", DBNull.Value);
            valueList.Add("FirstGrantAuthDate", entity.FirstGrantAuthDate);
            valueList.Add("LastOnlineValidateDate", null);
            valueList.Add("AuthCount", entity.AuthCount);
            // ExpireDate ignores the entity and is always set to one month from the current time,
            // so a new customer starts with a one-month trial.
            valueList.Add("ExpireDate", DateTime.Now.AddMonths(1));
            valueList.Add("AuthType", entity.AuthType);
            valueList.Add("DBSrvName", entity.DBSrvName);
            valueList.Add("DBInstanceName", entity.DBInstanceName);
            valueList.Add("DBName", entity.DBName);
            valueList.Add("HardDiskCode", entity.HardDiskCode);
            valueList.Add("MACAddr", entity.MACAddr);
            // Every new customer starts with Status "0", whatever the entity holds. This is also
            // the value EnableCust falls back to.
            valueList.Add("Status", "0");
            valueList.Add("Remark", entity.Remark);
            valueList.Add("MaskLoginPref", entity.MaskLoginPref);
            valueList.Add("LoginPageUrl", entity.LoginPageUrl);
            valueList.Add("DBVersion", entity.DBVersion);
            // The delay counter starts at zero and is checked against AllowedDelayTimes in
            // DelayCustTrialDate.
            valueList.Add("DelayExpireDateTimes", 0);
            _DbOper.Insert("CustValidationInfo", valueList);
            _DbOper.Clear();
        }
        #endregion

        #region 改
        /// <summary>
        /// 根据主键修改对象
        /// </summary>
        /// <param name="valueList">字段名，值</param>
        /// <param name="id">主键</param>
        public void UpdateByPk(string id, Hashtable valueList)
        {
            // The row is matched on CustId. Every status change in this class goes through here,
            // so each one is followed by Clear on the instance helper.
            _DbOper.Update("CustValidationInfo", "CustId", id, valueList);
            _DbOper.Clear();
        }

        /// <summary>
        /// 根据条件修改对象
        /// </summary>
        /// <param name="valueList">字段名，值</param>
        /// <param name="where">条件</param>
        public void UpdateByWhere(string where, Hashtable valueList)
        {
            DbOpr.Instance.UpdateWhere("CustValidationInfo", valueList, where);
        }
        #endregion

        #region 查first
        /// <summary>
        /// 根据主键获取CustValidationInfoS对象
        /// </summary>
        /// <param name="id">主键</param>
        /// <returns>CustValidationInfoS对象</returns>
        public CustValidationInfoS GetCustValidationInfoByPk(string CustId)
        {
            // Because of the inner join, a customer whose ProductId has no matching Product.Code
            // returns no row, and this method then returns null. The result also carries
            // ResellerName, from Sys_Fn_Get_ResellerName, and ProductName.
            DataSet ds = DbOpr.Instance.GetDateSetByText(string.Format("select t.*,dbo.Sys_Fn_Get_ResellerName(t.ResellerId) ResellerName,p.Name as ProductName from CustValidationInfo t join Product p on t.ProductId=p.Code where {0} = {1}",
                "CustId", SqlUtil.GetSQLValue(CustId)));

            if (ds.Tables.Count == 0)
                return null;

            List<CustValidationInfoS> list = XmlSendResult.ToEntityList<CustValidationInfoS>(ds.Tables[0]);
            // Only the first mapped entity is returned. No table, a null list or an empty list all
            // give null.
            return list == null || list.Count == 0 ? null : list[0];
        }

        /// <summary>
        /// 启用或者禁用客户
        /// </summary>
        /// <param name="custId"></param>
        /// <param name="enable"></param>
        public void ChangeCustStatus(string custId, bool enable)
        {
            //true为启用；false为禁用。
            if (enable)
                EnableCust(custId);
            else
                DisableCust(custId);
        }

        /// <summary>
        /// 禁用
        /// </summary>
        /// <param name="custId"></param>
        public void DisableCust(string custId)
        {
            // A null or empty custId is rejected before any lookup.
            if (string.IsNullOrEmpty(custId))
                throw new ArgumentNullException("custId");

            //先找到
            CustValidationInfoS cust = this.GetCustValidationInfoByPk(custId);
            // An unknown CustId throws instead of doing nothing.
            if (cust == null)
                throw new Exception("未找到客户，CustId=" + custId);

            string status = cust.Status;
            // If the customer is already disabled, the method returns here. That keeps
            // StatusBeforeDisable from being overwritten with "3", which would stop EnableCust
            // from restoring the true earlier status.
            if (status == "3")
                return;

            Hashtable ht = new Hashtable();
            ht.Add("Status", "3");
            ht.Add("StatusBeforeDisable", status);//改变状态之前要先记录。

            // Status and StatusBeforeDisable are written in one update.
            this.UpdateByPk(custId, ht);
        }

        /// <summary>
        /// 启用，只对禁用的情况生效
        /// </summary>
        /// <param name="custId"></param>
        public void EnableCust(string custId)
        {
            // A null or empty custId is rejected before any lookup.
            if (string.IsNullOrEmpty(custId))
                throw new ArgumentNullException("custId");

            //先找到
            CustValidationInfoS cust = this.GetCustValidationInfoByPk(custId);
            if (cust == null)
                throw new Exception("未找到客户，CustId=" + custId);

            string status = cust.Status;
            // Any status other than "3" is left alone, so enabling an active customer does
            // nothing.
            if (status != "3")
                return;

            // A customer disabled from Status "1" has StatusBeforeDisable "1" and goes back to
            // "1". If no earlier status was recorded, the customer goes back to "0".
            // StatusBeforeDisable itself is not cleared.
            string statusToChange = string.IsNullOrEmpty(cust.StatusBeforeDisable) ? "0" : cust.StatusBeforeDisable;
            //找到之前的那个状态。

            Hashtable ht = new Hashtable();
            ht.Add("Status", statusToChange);

            this.UpdateByPk(custId, ht);
        }

        /// <summary>
        /// 根据条件获取对象列表
        /// </summary>
        /// <param name="where">条件</param>
        /// <returns>CustValidationInfoS对象列表</returns>
        public List<CustValidationInfoS> GetCustValidationInfosByWhere(string where)
        {
            // where is placed after "where" exactly as given, so it must be a complete, non-empty
            // condition. A missing table gives an empty list.
            DataSet ds = DbOpr.Instance.GetDateSetByText(string.Format("select * from CustValidationInfo where {0}", where));

            if (ds.Tables.Count == 0)
                return new List<CustValidationInfoS>();

            return XmlSendResult.ToEntityList<CustValidationInfoS>(ds.Tables[0]);
        }

        /// <summary>
        /// 确认客服人员回访结果。
        /// </summary>
        /// <param name="custTelVisiting"></param>
        public void ConfirmTelVisitingResult(CustTelVisitingS custTelVisiting)
        {
            // A null visit record throws before anything is read or written.
            if (custTelVisiting == null)
                throw new ArgumentNullException("custTelVisiting");

            CustValidationInfoServiceS custServ = new CustValidationInfoServiceS();
            // The customer must exist before the visit is recorded, so an unknown CustId writes
            // nothing.
            CustValidationInfoS cust = custServ.GetCustValidationInfoByPk(custTelVisiting.CustId);
            if (cust == null)
            {
                throw new Exception("未找到客户：" + custTelVisiting.CustId);
            }

            CustTelVisitingServiceS telVisitingServ = new CustTelVisitingServiceS();
            // The visit row is inserted before the status update. If the insert throws, the
            // customer's Status stays as it was.
            telVisitingServ.Insert(custTelVisiting);

            //更新下客户信息的状态。
            Hashtable ht = new Hashtable();
            // VisitingResult "0" sets Status to "1". Any other value, including null, sets Status
            // back to "0".
            if (custTelVisiting.VisitingResult == "0")
            {
                ht.Add("Status", "1");
            }
            else
            {
                ht.Add("Status", "0");
            }
            // The update goes through UpdateByPk, which matches the row on CustId.
            custServ.UpdateByPk(custTelVisiting.CustId, ht);
        }

        /// <summary>
        /// 延长用户授权的试用时间
        /// </summary>
        /// <param name="custId"></param>
        public void DelayCustTrialDate(string custId)
        {
            CustValidationInfoServiceS custServ = new CustValidationInfoServiceS();
            CustValidationInfoS cust = custServ.GetCustValidationInfoByPk(custId);

            SysSettingServiceS sysSetService = new SysSettingServiceS();
            // The AllowedDelayTimes setting is read before the customer is checked for null.
            SysSettingS allowDelayTimes = sysSetService.GetSysSettingByPk("AllowedDelayTimes");
            // A null setting value allows one delay. Otherwise the value is converted with
            // BaseUtil.VarToInt.
            int times = allowDelayTimes.Value == null ? 1 : BaseUtil.VarToInt(allowDelayTimes.Value);//最多允许延长的次数
            if (cust == null)
            {
                throw new Exception("未找到客户：" + custId);
            }
            // With times = 2, a customer may be delayed when the counter is 0 or 1. At 2, the
            // method throws and nothing is written.
            if (!(cust.DelayExpireDateTimes < times))
            {
                throw new InvalidOperationException("该客户已经延期过" + times + "次，不允许再延期");
            }

            DateTime oldExpireDate = cust.ExpireDate;
            // The month is added to the stored ExpireDate, not to the current time. So a trial
            // that already ended is extended from its old end, not from today.
            DateTime newExpireDate = oldExpireDate.AddMonths(1);
            Hashtable ht = new Hashtable();
            // The new date is written as the text from DateTime.ToString, which uses the current
            // culture's format.
            ht.Add("ExpireDate", newExpireDate.ToString());
            // The counter goes up by one in the same update, so the next call checks it against
            // the limit again.
            ht.Add("DelayExpireDateTimes", cust.DelayExpireDateTimes+1);
            // The row is matched by quoted CustId through UpdateByWhere on the shared helper.
            custServ.UpdateByWhere(string.Format("CustId={0}", SqlUtil.GetSQLValue(custId)), ht);
        }

        /// <summary>
        /// 插入服务器替换记录
        /// </summary>
        /// <param name="sql"></param>
        public void InsertCustServerReplace(string sql)
        {
            // The sql text is run unchanged, and Clear is called on the instance helper
            // afterwards.
            _DbOper.Exec(sql);
            _DbOper.Clear();
        }

        /// <summary>
        /// 查询列表
        /// </summary>
        /// <param name="where">SQL语句where条件部分</param>
        /// <param name="orderby">SQL语句order by部分</param>
        /// <returns></returns>
        public DataTable ListByWhere(int pageIndex, int pageSize, string where, string orderby)
        {
           
            Hashtable valueList = new Hashtable();
            valueList.Add("pageIndex", pageIndex);
            valueList.Add("pageSize", pageSize);
            // A null where or orderby becomes an empty string before SqlUtil.TrimStringValue runs.
            valueList.Add("where", SqlUtil.TrimStringValue(where ?? ""));
            valueList.Add("orderby", SqlUtil.TrimStringValue(orderby ?? ""));
            DataSet ds = DbOpr.Instance.GetDataSet(valueList, "Oss_Pr_Get_CustValidationInfo");

            // If the procedure returns no table, the caller gets an empty DataTable instead of
            // null.
            if (ds.Tables.Count == 0)
                return new DataTable();

            return ds.Tables[0];
        }

        public DataTable ListToVisitCustsByWhere(string custName)
        {

            Hashtable valueList = new Hashtable();
            // custName goes in without trimming or % wrapping, so a null name is passed to the
            // procedure as is.
            valueList.Add("custName", custName);
            DataSet ds = DbOpr.Instance.GetDataSet(valueList, "Oss_Pr_Get_ToVisit_Custs");

            // If the procedure returns no table, the caller gets an empty DataTable instead of
            // null.
            if (ds.Tables.Count == 0)
                return new DataTable();

            return ds.Tables[0];
        }

        #endregion
    }
}
