using System;

namespace JalnoVo
{
    /// <summary>
    /// 周转箱实体
    /// </summary>
    [Serializable]
    public class ItemBox
    {

        /// <summary>
        /// The key is a string here, although other models use a double FlowId.
        /// </summary>
        public string FlowId { get; set; }

        public string BoxName { get; set; }

        public string Size { get; set; }

        public string Factory { get; set; }

        public string State { get; set; }

        /// <summary>
        /// This is a public field and not a property, so binders that only read properties skip it.
        /// </summary>
        public int Weight;

        public string BranchScope { get; set; }

        public string Func { get; set; }
    }
}
