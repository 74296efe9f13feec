using Newtonsoft.Json;

namespace CybeLix
{
    /// <summary>
    /// Request to set a new password for a member. The member is identified by VipId and CardId.
    /// </summary>
    public class VipResetPWRequest
    {
        /// <summary>
        /// 会员id
        /// </summary>
        public string VipId { get; set; }

        /// <summary>
        /// 卡号
        /// </summary>
        public string CardId { get; set; }

        /// <summary>
        /// 新密码
        /// </summary>
        public string NewPW { get; set; }

        /// <summary>
        /// Field name sent as is, in lower case. IsShoppingCard is serialized next to it as a JSON
        /// boolean.
        /// </summary>
        public string loginKey { get; set; }
        /// <summary>
        /// 是否赞送卡通过
        /// </summary>
        public bool IsShoppingCard { get; set; }
    }


}
