/*
 * Local pay parameters: hWnd and visibleType as ints, the message id used for the scan callback,
 * and the scanned code.
 */
using System;

namespace JalnoVo
{
    [Serializable]
    public class YsEvtatixPayLocalParamModel
    {
        public int hWnd { get; set; }
        public int visibleType { get; set; }
        /// <summary>
        /// 扫码回调msgid
        /// </summary>
        public int payCallbackMsgID { get; set; }
        /// <summary>
        /// 扫码数据
        /// </summary>
        public string scanCode { get; set; }
    }
}
