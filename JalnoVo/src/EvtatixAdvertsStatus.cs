using System;

namespace JalnoVo
{
    /// <summary>
    /// 广告状态信息返回
    /// </summary>
    public class EvtatixAdvertsStatus
    {
        /// <summary>
        /// 电视连播状态 0-未开始 100-连播结束 101–连播中 102-暂停中 201-故障
        /// </summary>
        public int status { get; set; }
        /// <summary>
        /// 查询指定状态信息时返回对应值
        /// </summary>
        public Object result { get; set; }
    }
}
