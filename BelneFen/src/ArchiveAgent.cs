/*
 * Wraps calls to a remote WCF service described by ITellaVan, with one method per service
 * operation for uploading customer records and statistics and for fetching registration data. Each
 * method builds a fresh channel through GenWcfService and forwards its arguments plus an access
 * token. The token is either passed in by the caller or built by GenToken from the values held in
 * GlobalCache. A null channel turns the call into a no-op or a default result (false, null or an
 * empty list). Only CanAccessIdc, GetCustSN and ValidO2OConnector catch exceptions, logging them
 * and returning a default; the others let failures reach the caller.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TellaVan;
using TellaVan.Model;
using Quanerel.Core;

namespace BelneFen
{
    /// <summary>
    /// 客户端访问客户库所提供的WCF服务的代理类
    /// </summary>
    public class ArchiveAgent
    {
        #region 成员方法

        /// <summary>
        /// 构造访问凭证
        /// </summary>
        public AccessToken GenToken()
        {
            // Each field is read from GlobalCache when the call is made, so the token mirrors the
            // cache at that moment and a later change to the cache needs a new token.
            return AccessToken.GenToken(GlobalCache.CustId, GlobalCache.CustName, GlobalCache.DbInstanceName, GlobalCache.DbName, GlobalCache.HardDiskCode, GlobalCache.MacCode, GlobalCache.IpAddr, GlobalCache.OperId);
        }

        private ITellaVan GenWcfService()
        {
            // A new channel is requested on every call and none is kept by this class; callers
            // treat a null result as an unavailable service and skip the remote call.
            return ChannelService.BuilderService<ITellaVan>();
        }

        /// <summary>
        /// Static, so this lock is shared by all ArchiveAgent instances and callback logging from
        /// any of them runs one at a time.
        /// </summary>
        private static object _onWcfCallBackLockObj = new object();
        private void OnWcfCallBack(IAsyncResult result)
        {
            lock (_onWcfCallBackLockObj)
            {
                // Only a result that reports it has not completed is logged; the method name comes
                // from whatever AsyncState was supplied when the asynchronous call was started.
                if (result != null && !result.IsCompleted)
                {
                    string methodName = BaseUtil.VarToStr(result.AsyncState);
                    LogRecorder.AddEventRec(this.GetType().Name + "." + methodName, string.Format("WCF方法{0}调用失败", methodName));
                }
            }
        }

        /// <summary>
        /// 添加校验失败记录
        /// </summary>
        public void AddValidationRec(ValidationRec validationRec)
        {
            // A null record is dropped silently, with no call and no log entry.
            if (validationRec == null)
                return;
            // A record whose IsValid flag is "1" is not sent, so only failed checks reach the
            // service.
            if (validationRec.IsValid == "1")
                return;
            AccessToken token = GenToken();
            ITellaVan client = GenWcfService();
            if (client != null)
                client.AddValidationRec(validationRec, token);
        }

        /// <summary>
        /// 客户机构列表上传
        /// </summary>
        public void UlBranchList(List<CustBranch> branchList, AccessToken token)
        {
            // Unlike the single-record methods, the list uploads take the token from the caller,
            // so one token can be reused across a batch of uploads.
            ITellaVan client = GenWcfService();
            if (client != null)
                client.UlBranchList(branchList, token);
        }

        /// <summary>
        /// 客户功能操作统计上传
        /// </summary>
        public void UlFuncUsingStatList(List<CustFuncUseStat> funcUsingStatList, AccessToken token)
        {
            ITellaVan client = GenWcfService();
            if (client != null)
                client.UlFuncUsingStatList(funcUsingStatList, token);
        }

        /// <summary>
        /// 客户单品销售统计上传
        /// </summary>
        public void UlItemClsStatList(List<CustItemStat> itemClsStatList, AccessToken token)
        {
            ITellaVan client = GenWcfService();
            if (client != null)
                client.UlItemClsStatList(itemClsStatList, token);
        }

        /// <summary>
        /// 登录统计信息上传
        /// </summary>
        public void UlLoginStatList(List<CustLoginStat> loginStatList, AccessToken token)
        {
            ITellaVan client = GenWcfService();
            if (client != null)
                client.UlLoginStatList(loginStatList, token);
        }

        /// <summary>
        /// 客户供应商类别上传
        /// </summary>
        public void UlSupplierList(List<CustSupplier> supplierList, AccessToken token)
        {
            ITellaVan client = GenWcfService();
            if (client != null)
                client.UlSupplierList(supplierList, token);
        }

        /// <summary>
        /// 测试服务器是否可访问
        /// </summary>
        public bool CanAccessIdc()
        {
            // Success means Test returned without throwing.
            AccessToken token = GenToken();
            ITellaVan client = GenWcfService();
            try
            {
                if (client != null)
                {
                    client.Test(token);
                    return true;
                }
                else
                    return false;
            }
            catch (Exception ex)
            {
                // Any exception, including a failure to reach the server, is logged and reported
                // as false rather than rethrown.
                LogRecorder.AddExceptionRec("ArchiveAgent", "CanAccessIdc", "", "调用Test方法测试能否访问IDC服务器出现异常", ex);
                return false;
            }
        }

        /// <summary>
        /// 异常文件修改记录上传
        /// </summary>
        public void UlAbnormalFileModRec(AbnormalFileModRec abnormalFileModRec)
        {
            AccessToken token = GenToken();
            ITellaVan client = GenWcfService();
            if (client != null)
                client.UlAbnormalFileModRec(abnormalFileModRec, token);
        }

        /// <summary>
        /// 上传客户名称变更记录
        /// </summary>
        public void UlCustNameChangeRec(CustNameChangeRec custNameChangeRec)
        {
            AccessToken token = GenToken();
            ITellaVan client = GenWcfService();
            if (client != null)
                client.UlCustNameChangeRec(custNameChangeRec, token);
        }

        /// <summary>
        /// 客户操作员列表上传
        /// </summary>
        public void UlCustOperatorList(List<CustOper> custOperatorList, AccessToken token)
        {
            ITellaVan client = GenWcfService();
            if (client != null)
                client.UlCustOperatorList(custOperatorList, token);
        }

        /// <summary>
        /// 客户销售统计上传
        /// </summary>
        public void UlCustSalesStatList(List<CustSalesStat> custSalesStatList, AccessToken token)
        {
            ITellaVan client = GenWcfService();
            if (client != null)
                client.UlCustSalesStatList(custSalesStatList, token);
        }

        /// <summary>
        /// 上传提交的客户基本信息
        /// </summary>
        public void AddRegInfo(RegInfo regInfo)
        {
            AccessToken token = GenToken();
            ITellaVan client = GenWcfService();
            if (client != null)
                client.AddRegInfo(regInfo, token);
        }

        /// <summary>
        /// 从IDC获取客户SN信息
        /// </summary>
        /// <param name="custId"></param>
        public SN GetCustSN(string custId)
        {
            // Token and channel creation are inside the try, so a failure in either is logged and
            // yields null, the same result as a missing channel.
            try
            {
                AccessToken token = GenToken();
                ITellaVan client = GenWcfService();

                if (client != null)
                    return client.GetCustSN(custId, token);
                else
                    return null;
            }
            catch (Exception ex)
            {
                LogRecorder.AddExceptionRec("ArchiveAgent", "GetCustSN", "custId:" + custId, "从IDC获取客户SN信息出现异常", ex);
                return null;
            }
        }

        /// <summary>
        /// 获取所有的URL地址
        /// </summary>
        public List<UrlAddr> GetAllUrlAddrs()
        {
            AccessToken token = GenToken();
            ITellaVan client = GenWcfService();

            // An empty list rather than null comes back when no channel exists, so callers can
            // iterate the result; exceptions from the service call are not caught here.
            if (client != null)
                return client.GetAllUrlAddrs(token);
            else
                return new List<UrlAddr>();
        }

        /// <summary>
        /// 更新客户服务器信息记录
        /// </summary>
        public void UpdateCustSrvInfo(CustValidationInfo custValidationInfo)
        {
            AccessToken token = GenToken();
            ITellaVan client = GenWcfService();
            if (client != null)
                client.UpdateCustSrvInfo(custValidationInfo, token);
        }

        /// <summary>
        /// 校验客户O2O中间件开通权限
        /// </summary>
        /// <param name="custId">客户ID</param>
        public bool ValidO2OConnector(string custId)
        {
            // Every failure, including token or channel creation, yields false, so a caller cannot
            // tell a denied permission from an unreachable service.
            try
            {
                AccessToken token = GenToken();
                ITellaVan client = GenWcfService();

                if (client != null)
                    return client.ValidO2OConnector(custId, token);
                else
                    return false;
            }
            catch (Exception ex)
            {
                LogRecorder.AddExceptionRec("ArchiveAgent", "ValidO2OConnector", "custId:" + custId, "校验客户O2O中间件开通权限出现异常", ex);
                return false;
            }
        }

        /// <summary>
        /// 上传新客户的基本信息
        /// </summary>
        public void UpLoadNewCustServerInfo(CustValidationInfo custValidationInfo)
        {
            // Forwards to UpLoadCustSrvInfo, a different service operation from the
            // UpdateCustSrvInfo call above, although both take a CustValidationInfo.
            AccessToken token = GenToken();
            ITellaVan client = GenWcfService();
            if (client != null)
                client.UpLoadCustSrvInfo(custValidationInfo, token);
        }

        /// <summary>
        /// 上传客户信息
        /// </summary>
        public void UploadCustInfo(CustInfo custInfo)
        {
            AccessToken token = GenToken();
            ITellaVan client = GenWcfService();
            if (client != null)
                client.UploadCustInfo(custInfo, token);
        }

        /// <summary>
        /// 更新最新产品ID
        /// </summary>
        public void UpdateProductId(string custId, string OldProductId, string NewProductId)
        {
            AccessToken token = GenToken();
            ITellaVan client = GenWcfService();
            if (client != null)
                client.UpdateProductId(custId, OldProductId, NewProductId, token);
        }
        #endregion
    }
    public interface IAuthLogRecorder
    {
        void AddException(string methodName, string remark, Exception ex);
    }
}
