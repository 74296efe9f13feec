namespace TellaVan
{
    /// <summary>
    /// 返回结果类（REST/JSON）
    /// </summary>
    public class ObjRestul
    {
        /// <summary>
        /// 状态：1成功，0失败
        /// </summary>
        public string Status { get; set; }

        /// <summary>
        /// 出错信息
        /// </summary>
        public string Msg { get; set; }

        /// <summary>
        /// 错误编码
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// 返回数据
        /// </summary>
        public object ResultData { get; set; }
    }
}
