namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// 银联接口公共设置
    /// </summary>
    public static class Km_UnionPayAllMain
    {
        /// <summary>
        /// 日志标题
        /// </summary>
        public static string UnionLogName = "UnionPay";
    }
}
