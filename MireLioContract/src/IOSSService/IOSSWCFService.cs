using ElleRio.BaseInfo;
using System.Collections.Generic;
using System.Data;
using System.ServiceModel;

namespace MireLio.Contract.IOSSService
{
    /// <summary>
    ///账号管理服务平台的WCF服务协议
    /// </summary>
    [ServiceContract]
    public interface IOSSWCFService
    {
        #region 客诚应用

        /// <summary>
        /// 获取客诚应用的授权证书信息
        /// </summary>
        /// <param name="SerialNo">证书编号</param>
        [OperationContract]
        DataSet GetSerialInfo(string SerialNo);

        /// <summary>
        /// 激活证书
        /// </summary>
        /// <param name="ProductId">产品代号</param>
        /// <param name="SerialNo">证书编号</param>
        /// <param name="CustomerName">客户名称</param>
        /// <param name="ServerSideVersion">服务器应用软件版本号</param>
        [OperationContract]
        string InsertCustomerEntity(string ProductId, string SerialNo, string CustomerName, string ServerSideVersion,string EncryptStr);

        /// <summary>
        /// 插入与证书绑定的客户登录帐号
        /// </summary>
        /// <param name="List">客户登录帐号实体</param>
        /// <param name="ProductId">产品代号</param>
        /// <param name="SerialNo">证书编号</param>
        [OperationContract]
        void InsertUser(List<UserEntity> List, string ProductId, string SerialNo, string EncryptStr);

        /// <summary>
        /// 获取与证书绑定的客户登录帐号
        /// </summary>
        /// <param name="ProductId">产品代号</param>
        /// <param name="SerialNo">证书编号</param>
        [OperationContract]
        List<UserEntity> GetUsers(string ProductId, string SerialNo, string EncryptStr);

        /// <summary>
        /// 删除与证书绑定的客户登录帐号
        /// </summary>
        /// <param name="Entity">客户登录帐号实体</param>
        /// <param name="SerialNo">证书编号</param>
        [OperationContract]
        void DeleteUser(UserEntity Entity, string SerialNo, string EncryptStr);

        /// <summary>
        /// 更新客户证书的服务器版本号
        /// </summary>
        /// <param name="ProductId">产品代号</param>
        /// <param name="SerialNo">证书编号</param>
        /// <param name="ServerSideVersion">服务器应用软件版本号</param>
        [OperationContract]
        void InsertCustomerVersion(string ProductId, string SerialNo, string ServerSideVersion, string EncryptStr);

        /// <summary>
        /// 创建客户档案信息
        /// </summary>
        /// <param name="ProductId">产品代号</param>
        /// <param name="SerialNo">证书编号</param>
        /// <param name="HostName">客户服务器机器名</param>
        /// <param name="EntName">客户企业名称</param>
        /// <param name="EntAddr">客户企业地址</param>
        /// <param name="EntLinkMan">客户联系人</param>
        /// <param name="Mobile">客户联系电话</param>
        [OperationContract]
        void InsertEntInfoEntity(string ProductId, string SerialNo, string HostName, string EntName, string EntAddr, string EntLinkMan, string Mobile, string EncryptStr);

        #endregion

        #region 通用服务
        
        /// <summary>
        /// 修改客户登陆账号的手机号
        /// </summary>
        [OperationContract]
        void ChangeMobile(UserEntity entity, string SerialNo, string EncryptStr);

        /// <summary>
        /// 获取与证书绑定的职位列表
        /// </summary>
        /// <param name="SerialNo">证书编号</param>
        [OperationContract]
        List<JobEntity> GetJobs(string SerialNo, string EncryptStr);

        /// <summary>
        /// 停用登录账号
        /// </summary>
        /// <param name="Entity">账号实体</param>
        /// <param name="SerialNo">证书编号</param>
        [OperationContract]
        void StopUser(UserEntity Entity, string SerialNo, string EncryptStr);

        /// <summary>
        /// 重置登录账号密码
        /// </summary>
        /// <param name="Entity">账号实体</param>
        /// <param name="SerialNo">证书编号</param>
        [OperationContract]
        void ResetPasswrod(UserEntity Entity, string SerialNo, string EncryptStr);
        #endregion
    }
}
