namespace FenveLix {
    using System;

    
    /// <summary>
    /// 根据规则Id和会员Id统计reqVo
    /// </summary>
    public class Request_CountByRuleIdAndUserId_ReqData {
        
        /// <summary>
        /// 规则Id
        /// </summary>
        public Nullable<int> ruleId {
            // Null leaves the rule id unset in the request.
            get;
            set;
        }
        
        /// <summary>
        /// 会员id
        /// </summary>
        public string userid {
            get;
            set;
        }
    }
}
