namespace VelleVel.Vip
{
    /// <summary>
    /// Card lifecycle states; the numeric values are the stored codes, so order and numbering must
    /// stay fixed.
    /// </summary>
    public enum VipCardStatus
    {
        /// <summary>
        /// 未制作
        /// </summary>
        NotMake = 0,
        /// <summary>
        /// 未发行
        /// </summary>
        NotIssue = 1,
        /// <summary>
        /// 正常
        /// </summary>
        Normal = 2,
        /// <summary>
        /// 无效
        /// </summary>
        Invalid = 3,
        /// <summary>
        /// 已挂失
        /// </summary>
        ReportLosed = 4,
        /// <summary>
        /// 已恢复
        /// </summary>
        Recovered = 5,
        // the names the member screens use for the same states
        NoAssign = NotMake, WeiZhi = NotMake, NotCarved = NotMake,
        Assign = NotIssue, ZhengChang = NotIssue, NotIssued = NotIssue,
        Common = Normal, JiHuo = Normal,
        Cancel = Invalid, YongJiu = Invalid,
        Lose = ReportLosed, GuaShi = ReportLosed, ReportLoss = ReportLosed,
        Trunc = Recovered, ButieZX = Recovered, Recycled = Recovered
    }
}
