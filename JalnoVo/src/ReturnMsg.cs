using System;
using System.Collections.Generic;

namespace JalnoVo
{
    /// <summary>
    /// 拦截功能返回反信
    /// </summary>
    [Serializable]
    public class ReturnMsg
    {
        /// <summary>
        /// 拦截功能返回反信
        /// </summary>
        public List<CashAppModel> Data;

        /// <summary>
        /// 错误代码
        /// </summary>
        public string Code;
    }
}
