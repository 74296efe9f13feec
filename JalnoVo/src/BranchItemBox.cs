using System;

namespace JalnoVo
{
    // <summary>
    /// 周转箱机构信息表
    /// </summary>
    [Serializable]
    public class BranchItemBox
    {

        /// <summary>
        /// Row key; BoxFlowId refers to ItemBox.FlowId.
        /// </summary>
        public string FlowId { get; set; }

        public string BoxFlowId { get; set; }

        public string BranchId { get; set; }

        public string Func { get; set; }
    }
}
