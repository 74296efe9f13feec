namespace MireLio.BLL
{
    /// <summary>
    /// 常量
    /// </summary>
    public static class BaseConst
    {
        /// <summary>
        /// 数组(表、行、列)的第一个下标
        /// </summary>
        public const int ARRAY_INDEX_0 = 0;
    }
}
