using System;
using System.Collections.Generic;

namespace JalnoVo
{
    /// <summary>
    /// Bulk store sync sent to the Ys service.
    /// </summary>
    [Serializable]
    public class YsBranchSend
    {
        /// <summary>
        /// key
        /// </summary>
        public string mid { get; set; }
        /// <summary>
        /// 门店集合
        /// </summary>
        public List<YsBranch> thirdStoreReqVoList { get; set; }
    }

    /// <summary>
    /// One store in the sync; status is 1 for open and 2 for closed.
    /// </summary>
    [Serializable]
    public class YsBranch
    {
        /// <summary>
        /// key
        /// </summary>
        public string mid { get; set; }
        /// <summary>
        /// 门店名
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 门店编码
        /// </summary>
        public string sid { get; set; }
        /// <summary>
        /// 门店地址
        /// </summary>
        public string detailAddress { get; set; }
        /// <summary>
        /// 门店电话
        /// </summary>
        public string telephone { get; set; }
        /// <summary>
        /// 门店状态 1：开启/2：关闭
        /// </summary>
        public int status { get; set; }
    }
}
