using System;

namespace JalnoVo
{
    /// <summary>
    /// Generic reply in which Data holds raw text that the caller decodes.
    /// </summary>
    [Serializable]
    public class EvtatixInterfaceReturnInfo
    {
        /// <summary>
        /// 返回数据
        /// </summary>
        public string Data { get; set; }

        /// <summary>
        /// 返回码
        /// </summary>
        public string Code { get; set; }
    }

    /// <summary>
    /// A Code of "0" means success, and the check is a string comparison.
    /// </summary>
    [Serializable]
    public class EvtatixDownLoadResult
    {
        /// <summary>
        /// 错误码 0：成功
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// 返回值
        /// </summary>
        public string Data { get; set; }
    }
}
