using System.ServiceModel;

namespace MireLio.Contract.IAccountService
{
    /// <summary>
    /// No operation carries WebGet or WebInvoke, so the endpoint's binding decides how they are
    /// exposed. Results come back as strings that callers parse as Json themselves.
    /// </summary>
    [ServiceContract]
    public interface IAccountWCFService
    {
        /// <summary>
        /// 验证账号，密码是否正确
        /// </summary>
        /// <param name="Id">账号</param>
        /// <param name="Password">密码</param>
        /// <param name="SerialId">加密码</param>
        /// <returns>成功返回Json串</returns>
        [OperationContract]
        string CheckUser(string Id, string Password, string SerialId);

        /// <summary>
        /// 更新账号密码
        /// </summary>
        [OperationContract]
        string UpdateUserPwd(string Id, string Password);

        /// <summary>
        /// 获取服务器日期
        /// </summary>
        [OperationContract]
        string GetServerTime();

        /// <summary>
        /// 获取业务员信息
        /// </summary>
        /// <param name="Id">账号</param>
        /// <returns>成功返回用户实体的Json串</returns>
        [OperationContract]
        string GetUsersInfo(string Id);
    }
}
