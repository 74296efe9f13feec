/*
 * Defines the serializable enums for product type, authorization mode, customer status and phone
 * follow-up result, and gives each member a Description attribute with its display text. Several
 * members share a number with another member, so turning a value back into a name or a Description
 * cannot tell those members apart.
 */
using System;
using System.ComponentModel;

namespace TellaVan.Model
{

    /// <summary>
    /// 产品类型
    /// </summary>
    [Serializable]
    public enum ProdType
    {
        [Description("标准产品")]
        Prod = 0,
        [Description("独立项目")]
        Project = 1
    }


    /// <summary>
    /// 授权方式
    /// </summary>
    [Serializable]
    public enum AuthType
    {
        [Description("按用户数目授权")]
        ByUserCount = 0,
        [Description("按机构数目授权")]
        ByBranchCount = 1,
        [Description("按机器数目授权")]
        ByMac =2,
        /// <summary>
        /// NumUser, NumBranch and NumMAC repeat the values 0 to 2 of ByUserCount, ByBranchCount and
        /// ByMac, so each pair compares equal.
        /// </summary>
        [Description("按用户数目授权")]
        NumUser = 0,
        [Description("按机构数目授权")]
        NumBranch = 1,
        [Description("按机器数目授权")]
        NumMAC = 2,
        /// <summary>
        /// These three also reuse 0 to 2, so SingleMachineAccount equals ByUserCount, and so on
        /// down the list.
        /// </summary>
        [Description("单机多账号")]
        SingleMachineAccount = 0,
        [Description("多机多库")]
        MultiMachineMultiDb = 1,
        [Description("多机单库")]
        MultiMachineSingleDb = 2
    }

    /// <summary>
    /// 客户状态
    /// </summary>
    [Serializable]
    public enum CustStatus
    {
        [Description("匿名试用")]
        AnonymousTrial=0,
        [Description("实名试用")]
        AuthorizedTrial=1,
        [Description("授权正式版")]
        AuthorizedFormal=2,
        [Description("禁用")]
        Disabled=3,
        /// <summary>
        /// NormaryUse and Inited both equal AnonymousTrial (0).
        /// </summary>
        [Description("正常使用")]
        NormaryUse = 0,
        [Description("已初始化")]
        Inited = 0,
        [Description("未知")]
        Unkown = -1,
        [Description("异常")]
        Exception = -2
    }

    /// <summary>
    /// 回访标志
    /// </summary>
    [Serializable]
    public enum TelVisitingResult
    {
        [Description("信息有效")]
        Valid=0,
        [Description("信息无效")]
        FaultRegInfo=1,
        [Description("尚未回访")]
        NotVisitingYet=2,
        [Description("尚未注册")]
        NotRegedYet = 3,
        /// <summary>
        /// NeedToFillDeadline and 信息错误 both equal FaultRegInfo (1).
        /// </summary>
        [Description("需要补填信息")]
        NeedToFillDeadline = 1,
        [Description("信息错误")]
        信息错误 = 1,
        [Description("需要联系客服")]
        NeedToCustSvc = 4,
        /// <summary>
        /// 信息完整客户正确 equals NeedToCustSvc (4).
        /// </summary>
        [Description("信息完整客户正确")]
        信息完整客户正确 = 4,
        [Description("未表态")]
        Noncommittal = 5,
        [Description("拒绝")]
        Rejected = 6,
        [Description("回访失败")]
        TelVisitingFailure = 7,
        [Description("未知")]
        Unkown = -1,
        [Description("异常")]
        Exception = -2
        
    }
}
