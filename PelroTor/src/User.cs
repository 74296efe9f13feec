using System;
using JalnoVo;

namespace PelroTor
{
    /// <summary>
    /// 当前登录的会话信息：操作员、门店、仓库、款台
    /// </summary>
    public static class User
    {
        /// <summary>
        /// 当前操作员
        /// </summary>
        public static Operator oper;
        public static string userId;
        public static string userName;
        public static string passWord;
        public static string loginKey;
        public static string SystemId;

        public static string posId;
        public static string beforePosId;
        public static string posBranchId;
        public static string posBranchName;
        public static string posBranchProperty;
        public static string posStorageId;
        public static string posStorageName;
        public static string deliveryBranchId;
        public static string pickType;
        public static double StoneWeightDiff;

        /// <summary>
        /// 是否启用有数会员
        /// </summary>
        public static bool Retail_OpenYs;
        public static bool posEvtatixWSPay;
    }
}
