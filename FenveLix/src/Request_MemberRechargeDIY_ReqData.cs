/*
 * Request payload for a member top-up with chosen amounts: a description, the paid, actual, bonus
 * and electronic amounts as nullable integers, the payment channel and the member's id.
 */
using FenveLix.CommParam;

namespace FenveLix
{
    using System;

    /// <summary>
    ///会员充值DIYReqVo
    /// </summary>
    public class Request_MemberRechargeDIY_ReqData
    {
        /// <summary>
        /// 描述
        /// </summary>
        public string desc
        {
            get;
            set;
        }

        /// <summary>
        /// 赠送金额
        /// </summary>
        public Nullable<int> giveAmount
        {
            get;
            set;
        }

        /// <summary>
        /// 电子金额
        /// </summary>
        public Nullable<int> electronAmount
        {
            get;
            set;
        }

        /// <summary>
        /// 实际金额
        /// </summary>
        public Nullable<int> actualAmount
        {
            get;
            set;
        }

        /// <summary>
        /// 充值金额
        /// </summary>
        public Nullable<int> amount
        {
            get;
            set;
        }

        /// <summary>
        /// 充值方式：ALI  WECHAT
        /// </summary>
        public string type
        {
            get;
            set;
        }

        /// <summary>
        /// 会员微信openId
        /// </summary>
        public string userId
        {
            get;
            set;
        }

        /// <summary>
        /// Sets every amount to 0 and every string to empty, so a new instance holds no nulls until
        /// a caller overwrites them.
        /// </summary>
        public Request_MemberRechargeDIY_ReqData()
        {
            desc = string.Empty;
            // The bonus, actual, electronic and top-up amounts all start at 0, so unset amounts
            // count as zero rather than missing.
            giveAmount = 0;
            actualAmount = 0;
            electronAmount = 0;
            amount = 0;
            type = string.Empty;
            userId = string.Empty;
        }
    }
}
