using MiraRen;
using JalnoVo;

namespace DorraVik
{
    /// <summary>
    /// Pass-through to OperatorDAO. Password checking and the meaning of the returned string are
    /// handled entirely in the data layer.
    /// </summary>
    public class OperatorBLL
    {
        /// <summary>
        /// 登录验证
        /// </summary>
        /// <param name="OperId">操作员ID</param>
        /// <param name="Password">操作员密码</param>
        /// <param name="branchId">机构ID</param>
        public string Login(string OperId, string Password, string branchId)
        {
            // The password is forwarded exactly as received. This layer neither hashes nor trims
            // it.
            return new OperatorDAO().Login(OperId, Password, branchId);
        }

        /// <summary>
        /// 登录信息
        /// </summary>
        /// <param name="OperId">操作员ID</param>
        /// <returns></returns>
        public Operator Load(string OperId)
        {
            return new OperatorDAO().Load(OperId);
        }

        /// <summary>
        /// 修改密码
        /// </summary>
        /// <param name="OperId">操作员ID</param>
        /// <param name="NewPw">操作员新密码</param>
        public bool ChangeOperPwd(string OperId, string NewPw)
        {
            return new OperatorDAO().ChangeOperPwd(OperId, NewPw);
        }

        /// <summary>
        /// 根据微信Id获取操作员信息
        /// </summary>
        /// <param name="key">微信Id</param>
        /// <returns></returns>
        public Operator SearchByWeixinId(string key)
        {
            return new OperatorDAO().SearchByWeixinId(key);
        }

    }
}
