/*
 * Request payload that converts a member's points into stored balance: decreaseIntegral is the
 * number of points to deduct, and increaseMoney is the balance to add, counted in fen, so 500
 * means five yuan. The card, the user and the staff member who creates the request identify the
 * parties, and the shop and store fields place the operation. No constructor is given, so every
 * string starts as null and decreaseIntegral starts as 0.
 */
namespace FenveLix {
    using System;

    
    /// <summary>
    /// 从积分转账动画余额reqVo
    /// </summary>
    public class Request_Integral2RechargeVo {
        
        /// <summary>
        /// 会员卡号
        /// </summary>
        public string cardNumber {
            get;
            set;
        }
        
        /// <summary>
        /// 员工Id
        /// </summary>
        public string creatorId {
            get;
            set;
        }
        
        /// <summary>
        /// 员工名
        /// </summary>
        public string creatorName {
            get;
            set;
        }
        
        /// <summary>
        /// 扣减的积分
        /// </summary>
        public double decreaseIntegral {
            get;
            set;
        }
        
        /// <summary>
        /// 是否启用自动加店
        /// </summary>
        public Nullable<int> enableAutoAddStore {
            get;
            set;
        }
        
        /// <summary>
        /// 增加的余额(分为单位)
        /// </summary>
        public Nullable<int> increaseMoney {
            get;
            set;
        }
        
        /// <summary>
        /// 订单平台类型
        /// </summary>
        public string orderPlatType {
            get;
            set;
        }
        
        /// <summary>
        /// Free-text note attached to the conversion, with no default.
        /// </summary>
        public string remark {
            get;
            set;
        }
        
        /// <summary>
        /// 店铺账户Id
        /// </summary>
        public Nullable<int> shopAdminId {
            get;
            set;
        }
        
        /// <summary>
        /// 店铺Id
        /// </summary>
        public Nullable<int> shopId {
            get;
            set;
        }
        
        /// <summary>
        /// Store identified by a string, while shopId and shopAdminId are nullable integers; the
        /// two kinds of id are carried separately.
        /// </summary>
        public string storeId {
            get;
            set;
        }
        
        /// <summary>
        /// Display name that goes with storeId.
        /// </summary>
        public string storeName {
            get;
            set;
        }
        
        /// <summary>
        /// 用户Id
        /// </summary>
        public string userId {
            get;
            set;
        }
    }
}
