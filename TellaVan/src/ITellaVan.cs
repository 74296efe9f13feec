using System.Collections.Generic;
using System.Data;

using TellaVan.Model;

using System.ServiceModel;
using System.ServiceModel.Web;

namespace TellaVan
{
    /// <summary>
    /// KM认证服务接口类
    /// </summary>
    [ServiceContract]
    public interface ITellaVan
    {
        /// <summary>
        /// 测试TellaVan是否链通
        /// </summary>
        /// <param name="token">访问服务端的凭证 (权限与验证)</param>
        /// <returns>成功(成功 失败)</returns>
        [OperationContract]
        string Test(AccessToken token);
        #region 客户端向服务器上传信息

        /// <summary>
        /// 上传客户支行信息列表
        /// </summary>
        /// <param name="branchList">客户支行列表</param>
        /// <param name="token">访问服务端的凭证 (权限与验证)</param>
        [OperationContract]
        void UlBranchList(List<CustBranch> branchList, AccessToken token);

        /// <summary>
        /// 上传客户操作员信息队列
        /// </summary>
        /// <param name="custOperatorList">客户操作员列表</param>
        /// <param name="token">访问服务端的凭证 (权限与验证)</param>
        [OperationContract]
        void UlCustOperatorList(List<CustOper> custOperatorList, AccessToken token);

        /// <summary>
        /// 上传客户功能模块使用统计列表
        /// </summary>
        /// <param name="funcUsingStatList">客户功能模块使用统计列表</param>
        /// <param name="token">访问服务端的凭证 (权限与验证)</param>
        [OperationContract]
        void UlFuncUsingStatList(List<CustFuncUseStat> funcUsingStatList, AccessToken token);

        /// <summary>
        /// 上传客户库存分类统计列表
        /// </summary>
        /// <param name="itemClsStatList">客户库存分类统计列表</param>
        /// <param name="token">访问服务端的凭证 (权限与验证)</param>
        [OperationContract]
        void UlItemClsStatList(List<CustItemStat> itemClsStatList, AccessToken token);

        /// <summary>
        /// 上传客户登陆次数统计列表
        /// </summary>
        /// <param name="loginStatList">客户登陆次数统计列表</param>
        /// <param name="token">访问服务端的凭证 (权限与验证)</param>
        [OperationContract]
        void UlLoginStatList(List<CustLoginStat> loginStatList, AccessToken token);

        /// <summary>
        /// 上传客户供应商信息列表
        /// </summary>
        /// <param name="supplierList">客户供应商列表</param>
        /// <param name="token">访问服务端的凭证 (权限与验证)</param>
        [OperationContract]
        void UlSupplierList(List<CustSupplier> supplierList, AccessToken token);

        /// <summary>
        /// 上传客户进销存异常(数据更改)记录
        /// </summary>
        /// <param name="abnormalFileModRec">客户进销存异常记录</param>
        /// <param name="token">访问服务端的凭证 (权限与验证)</param>
        [OperationContract]
        void UlAbnormalFileModRec(AbnormalFileModRec abnormalFileModRec, AccessToken token);

        /// <summary>
        /// 上传客户名称更改记录
        /// </summary>
        /// <param name="custNameChangeRec">客户名称更改记录</param>
        /// <param name="token">访问服务端的凭证 (权限与验证)</param>
        [OperationContract]
        void UlCustNameChangeRec(CustNameChangeRec custNameChangeRec, AccessToken token);

        /// <summary>
        /// 上传客户销售统计列表
        /// </summary>
        /// <param name="custSalesStatList">客户销售统计列表</param>
        /// <param name="token">访问服务端的凭证 (权限与验证)</param>
        [OperationContract]
        void UlCustSalesStatList(List<CustSalesStat> custSalesStatList, AccessToken token);
        #endregion


        #region 服务端供客户端调用

        /// <summary>
        /// 添加客户安装记录
        /// </summary>
        /// <param name="installRec">客户安装记录</param>
        /// <param name="token">访问服务端的凭证 (权限与验证)</param>
        /// <returns>成功(成功 失败)</returns>
        [OperationContract]
        string AddInstallInfo(InstallRec installRec, AccessToken token);

        /// <summary>
        /// 添加客户注册记录
        /// </summary>
        /// <param name="regInfo">客户注册记录</param>
        /// <param name="token">访问服务端的凭证 (权限与验证)</param>
        /// <returns>客户的SN</returns>
        [OperationContract]
        SN AddRegInfo(RegInfo regInfo, AccessToken token);

        /// <summary>
        /// 验证经销商账户是否有效
        /// </summary>
        /// <param name="id">经销商账户ID</param>
        /// <param name="pwd">经销商的账户登陆密码</param>
        /// <param name="resellerOrgId">机构标识</param>
        ///  <param name="token">访问服务端的凭证 (权限与验证)</param>
        /// <returns>返回经销商是否有效(true/false)</returns>
        [OperationContract]
        bool ValidateResellerAccount(string id, string pwd, ref string resellerOrgId, AccessToken token);

        /// <summary>
        /// 得到客户的SN
        /// </summary>
        /// <param name="custId">客户ID</param>
        /// <param name="token">访问服务端的凭证 (权限与验证)</param>
        /// <returns>客户的SN</returns>
        [OperationContract]
        SN GetCustSN(string custId, AccessToken token);

        /// <summary>
        /// 得到服务端的网站地址
        /// </summary>
        /// <param name="token">访问服务端的凭证 (权限与验证)</param>
        /// <returns>网址的地址</returns>
        [OperationContract]
        List<UrlAddr> GetAllUrlAddrs(AccessToken token);

        /// <summary>
        /// 添加用户反馈信息
        /// </summary>
        /// <param name="custFeedBack">反馈信息</param>
        /// <param name="accessoryContent">附件内容</param>
        /// <param name="accessoryName">附件名称</param>
        /// <param name="token">访问服务端的凭证 (权限与验证)</param>
        [OperationContract]
        void AddFeedBack(CustFeedBack custFeedBack, byte[] accessoryContent,string accessoryName,AccessToken token);


        /// <summary>
        /// 添加客户验证记录
        /// </summary>
        /// <param name="validationRec">客户验证记录</param>
        /// <param name="token">访问服务端的凭证 (权限与验证)</param>
        [OperationContract]
        void AddValidationRec(ValidationRec validationRec, AccessToken token);

        /// <summary>
        /// 检查经销商手机号码是否有效
        /// </summary>
        /// <param name="mobileNum">经销商的手机号码</param>
        /// <param name="token">访问服务端的凭证 (权限与验证)</param>
        /// <returns>是否有效</returns>
        [OperationContract]
        bool CheckContacterMobileNumIsValidate(string mobileNum, AccessToken token);

        /// <summary>
        /// 更新客户的售后服务信息
        /// </summary>
        /// <param name="custValidationInfo">客户的售后服务信息</param>
        /// <param name="token">访问服务端的凭证 (权限与验证)</param>
        [OperationContract]
        void UpdateCustSrvInfo(CustValidationInfo custValidationInfo, AccessToken token);

        /// <summary>
        /// 上传客户的售后服务信息
        /// </summary>
        /// <param name="custValidationInfo">客户的售后服务信息</param>
        /// <param name="token">访问服务端的凭证 (权限与验证)</param>
        [OperationContract]
        void UpLoadCustSrvInfo(CustValidationInfo custValidationInfo, AccessToken token);


        /// <summary>
        /// 判断客户是否是O2O渠道客户
        /// </summary>
        /// <param name="custId">客户ID</param>
        /// <param name="token">访问服务端的凭证 (权限与验证)</param>
        /// <returns>是否是O2O客户</returns>
        [OperationContract]
        bool ValidO2OConnector(string custId, AccessToken token);


        /// <summary>
        /// 得到产品的版本类型
        /// </summary>
        /// <param name="productId">产品ID</param>
        /// <param name="token">访问服务端的凭证 (权限与验证)</param>
        /// <returns>版本类型集</returns>
        [OperationContract]
        DataTable GetAuthSiteType(string productId, AccessToken token);


 

        /// <summary>
        /// 上传客户的一些信息到超市U定制服务器
        /// </summary>
        /// <param name="custInfo">客户信息</param>
        /// <param name="token">访问服务端的凭证 (权限与验证)</param>
        [OperationContract]
        void UploadCustInfo(CustInfo custInfo, AccessToken token);

        /// <summary>
        /// 获取客户端短信验证码，并发送至绑定手机号
        /// </summary>
        /// <param name="mobileNum">要绑定的手机号</param>
        /// <returns>验证码</returns>
        [OperationContract]
        string GetValidteCode(string mobileNum);

        /// <summary>
        ///  修改客户设备的产品ID
        /// </summary>
        /// <param name="custId">客户ID</param>
        /// <param name="OldProductId">原产品ID</param>
        /// <param name="NewProductId">新产品ID</param>
        /// <param name="token">访问服务端的凭证 (权限与验证)</param>
        [OperationContract]
        void UpdateProductId(string custId, string OldProductId, string NewProductId, AccessToken token);
        #endregion
    }
}
