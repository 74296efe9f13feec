/*
 * Exposes the OSS operations as a WCF service: each public method takes its arguments from the
 * caller, hands the work to OSSServ and returns the result, turning DataSet and DataTable results
 * into entity lists where the contract asks for lists. Most methods first require that EncryptStr
 * equals the pass StreamUtil.GetServicePass derives from SerialNo, and refuse the call otherwise.
 * Every method has the same error path: any exception, including a refused pass, is written to
 * LogProvider with the method name and then rethrown to the WCF caller. The class keeps no state
 * between calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using ElleRio;
using Quanerel.Core;
using MireLio.BLL.OSS;
using MireLio.Common;
using ElleRio.BaseInfo;

namespace MireLio.Realize.OSSService
{
    /// <summary>
    /// Allowed lets the service run whether or not the hosting site turns on ASP.NET compatibility
    /// mode.
    /// </summary>
    [System.ServiceModel.Activation.AspNetCompatibilityRequirements(RequirementsMode = System.ServiceModel.Activation.AspNetCompatibilityRequirementsMode.Allowed)]
    public class OSSWCFService : Contract.IOSSService.IOSSWCFService
    {

        #region IOSSWCFService 成员
        /// <summary>
        /// 获得注册信息
        /// </summary>
        /// <param name="SerialNo"></param>
        /// <returns></returns>
        public DataSet GetSerialInfo(string SerialNo)
        {
            // Unlike the methods that take EncryptStr, this one calls OSSServ with no pass check
            // and returns its DataSet as given.
            DataSet ds = new DataSet();
            #region MyRegion
            try
            {
                ds = OSSServ.GetSerialInfo(SerialNo);
            }
            catch (Exception ex)
            {
                // The parameter text is built as name=value, so SerialNo "A1" is logged as
                // "SerialNo=A1".
                LogProvider.WriterLog(typeof(OSSWCFService), "GetSerialInfo", string.Format("{0}={1}", "SerialNo", SerialNo), ex.Message, ex.StackTrace);
                // Rethrowing after the log write means the WCF caller still sees the failure; the
                // log does not replace the error.
                throw ex;
            }
            #endregion
            return ds;
        }



        /// <summary>
        /// 插入客户信息
        /// </summary>
        /// <param name="SerialNo"></param>
        /// <returns></returns>
        public string InsertCustomerEntity(string ProductId, string SerialNo, string CustomerName, string ServerSideVersion, string EncryptStr)
        {
            
            // The caller receives this initial RequestCode, because nothing below assigns it
            // again.
            string RequestCode = "未知";
            string ShopManager = "0";
            #region MyRegion
            try
            {
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(OSSWCFService), "InsertCustomerEntity", string.Format("{0}={1}", "SerialNo", SerialNo), ex.Message, ex.StackTrace);
                throw ex;
            }
            #endregion
            return RequestCode;
        }

        /// <summary>
        /// 插入用户
        /// </summary>
        /// <param name="List"></param>
        /// <param name="ProductId"></param>
        /// <param name="SerialNo"></param>
        /// <returns></returns>
        public void InsertUser(List<UserEntity> List, string ProductId, string SerialNo, string EncryptStr)
        {
            #region MyRegion
            try
            {
                // string.Equals returns false for a null EncryptStr, so a missing pass is refused
                // like a wrong one; the refusal is thrown inside the try, so the catch below logs
                // it before it reaches the caller.
                if (!StreamUtil.GetServicePass(SerialNo).Equals(EncryptStr))
                {
                    throw new Exception("非法调用！");
                }
                // SerialNo is only used for the pass check; OSSServ.InsertUser gets the list and
                // ProductId.
                OSSServ.InsertUser(List, ProductId);
            }
            catch (Exception ex)
            {
                // No parameter text is logged here, unlike GetSerialInfo, which records SerialNo.
                LogProvider.WriterLog(typeof(OSSWCFService), "InsertUser", "", ex.Message, ex.StackTrace);
                throw ex;
            }
            #endregion
        }

        /// <summary>
        /// 获得系统用户
        /// </summary>
        /// <param name="ProductId"></param>
        /// <param name="SerialNo"></param>
        /// <returns></returns>
        public List<UserEntity> GetUsers(string ProductId, string SerialNo, string EncryptStr)
        {
            // Both lists start empty, so any result other than the expected two tables gives the
            // caller an empty list instead of null.
            List<UserEntity> Users = new List<UserEntity>();
            List<UserFuncEntity> UserFuncs = new List<UserFuncEntity>();
            #region
            try
            {
                if (!StreamUtil.GetServicePass(SerialNo).Equals(EncryptStr))
                {
                    throw new Exception("非法调用！");
                }
                DataSet ds = OSSServ.GetUsers(ProductId, SerialNo);
                // The query must return exactly two tables, users first and their function rows
                // second; one table, three tables or null all give an empty user list.
                if (ds != null && ds.Tables != null && ds.Tables.Count == 2)
                {
                    Users = XmlSendResult.ToEntityList<UserEntity>(ds.Tables[0]);
                    UserFuncs = XmlSendResult.ToEntityList<UserFuncEntity>(ds.Tables[1]);
                    foreach (UserEntity entity in Users)
                    {
                        // Each user receives a new list of the function rows whose UserId matches
                        // its Id after both pass through BaseUtil.VarToStr. A user with no
                        // matching rows gets an empty list, and a function row that matches no
                        // user is dropped.
                        entity.UserFuncs = UserFuncs.FindAll(p => BaseUtil.VarToStr(entity.Id) == BaseUtil.VarToStr(p.UserId));
                    }
                }
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(OSSWCFService), "GetUsers", "", ex.Message, ex.StackTrace);
                throw ex;
            }
            #endregion
            // An exception skips this return, so callers get either the joined list or a fault,
            // never a partial result.
            return Users;
        }

        /// <summary>
        /// 删除指定用户
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="SerialNo"></param>
        /// <param name="EncryptStr"></param>
        /// <returns></returns>
        public void DeleteUser(UserEntity entity, string SerialNo, string EncryptStr)
        {
            #region MyRegion
            try
            {
                if (!StreamUtil.GetServicePass(SerialNo).Equals(EncryptStr))
                {
                    throw new Exception("非法调用！");
                }
                // The entity is passed on as received; SerialNo and EncryptStr only gate the call.
                OSSServ.DeleteUser(entity);
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(OSSWCFService), "DeleteUser", "", ex.Message, ex.StackTrace);
                throw ex;
            }
            #endregion
        }

        public void InsertCustomerVersion(string ProductId, string SerialNo, string ServerSideVersion, string EncryptStr)
        {
            #region MyRegion
            try
            {
                if (!StreamUtil.GetServicePass(SerialNo).Equals(EncryptStr))
                {
                    throw new Exception("非法调用！");
                }
                // Unlike InsertCustomerEntity, this path checks the pass before OSSServ records
                // the version.
                OSSServ.InsertCustomerVersion(ProductId, SerialNo, ServerSideVersion);
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(OSSWCFService), "InsertCustomerVersion", string.Format("{0}={1}", "SerialNo", SerialNo), ex.Message, ex.StackTrace);
                throw ex;
            }
            #endregion
        }

        /// <summary>
        /// 插入企业信息
        /// </summary>
        /// <param name="ProductId"></param>
        /// <param name="SerialNo"></param>
        /// <param name="HostName"></param>
        /// <param name="EntName"></param>
        /// <param name="EntAddr"></param>
        /// <param name="EntLinkMan"></param>
        /// <param name="Mobile"></param>
        public void InsertEntInfoEntity(string ProductId, string SerialNo, string HostName, string EntName, string EntAddr, string EntLinkMan, string Mobile, string EncryptStr)
        {
            #region MyRegion
            try
            {
                if (!StreamUtil.GetServicePass(SerialNo).Equals(EncryptStr))
                {
                    throw new Exception("非法调用！");
                }
                // All seven descriptive values go to OSSServ unchanged, with no check on empty
                // fields here.
                OSSServ.InsertEntInfoEntity(ProductId, SerialNo, HostName, EntName, EntAddr, EntLinkMan, Mobile);
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(OSSWCFService), "InsertEntInfoEntity", string.Format("{0}={1}", "SerialNo", SerialNo), ex.Message, ex.StackTrace);
                throw ex;
            }
            #endregion 
        }

        /// <summary>
        /// 更换手机号
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="SerialNo"></param>
        /// <param name="EncryptStr"></param>
        /// <returns></returns>
        public void ChangeMobile(UserEntity entity, string SerialNo, string EncryptStr)
        {
            #region MyRegion
            try
            {
                if (!StreamUtil.GetServicePass(SerialNo).Equals(EncryptStr))
                {
                    throw new Exception("非法调用！");
                }
                // The whole UserEntity is forwarded, so the business layer decides which of its
                // fields carry the new mobile number.
                OSSServ.ChangeMobile(entity);
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(OSSWCFService), "ChangeMobile", "", ex.Message, ex.StackTrace);
                throw ex;
            }
            #endregion
        }

        /// <summary>
        /// 获得职务
        /// </summary>
        /// <param name="SerialNo"></param>
        /// <param name="EncryptStr"></param>
        /// <returns></returns>
        public List<JobEntity> GetJobs(string SerialNo, string EncryptStr)
        {
            List<JobEntity> Jobs = new List<JobEntity>();
            #region MyRegion
            try
            {
                if (!StreamUtil.GetServicePass(SerialNo).Equals(EncryptStr))
                {
                    throw new Exception("非法调用！");
                }
                // OSSServ.GetJobs takes no argument, so the job list does not depend on SerialNo
                // once the pass has been accepted.
                DataTable dt = OSSServ.GetJobs();
                // A null table leaves Jobs as the empty list created above.
                if (dt != null)
                {
                    Jobs = XmlSendResult.ToEntityList<JobEntity>(dt);
                }
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(OSSWCFService), "GetJobs", "", ex.Message, ex.StackTrace);
                throw ex;
            }
            #endregion
            return Jobs;
        }

        /// <summary>
        /// 停用
        /// </summary>
        /// <param name="entity"></param>
        public void StopUser(UserEntity entity, string SerialNo, string EncryptStr)
        {
            #region MyRegion
            try
            {
                if (!StreamUtil.GetServicePass(SerialNo).Equals(EncryptStr))
                {
                    throw new Exception("非法调用！");
                }
                // As with the other user operations, OSSServ receives the entity only after the
                // pass check succeeds.
                OSSServ.StopUser(entity);
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(OSSWCFService), "StopUser", "", ex.Message, ex.StackTrace);
                throw ex;
            }
            #endregion
        }

        /// <summary>
        /// 重置密码
        /// </summary>
        /// <param name="entity"></param>
        public void ResetPasswrod(UserEntity entity, string SerialNo, string EncryptStr)
        {
            #region MyRegion
            try
            {
                if (!StreamUtil.GetServicePass(SerialNo).Equals(EncryptStr))
                {
                    throw new Exception("非法调用！");
                }
                // The public name is spelled ResetPasswrod and that spelling is also the one
                // written to the log, while the business call is ResetPassword.
                OSSServ.ResetPassword(entity);
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(OSSWCFService), "ResetPasswrod", "", ex.Message, ex.StackTrace);
                throw ex;
            }
            #endregion
        }
        #endregion

    }
}
