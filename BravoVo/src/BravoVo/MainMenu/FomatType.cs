namespace BravoVo.MainMenu
{
    /// <summary>
    /// 日期时间格式化类型
    /// </summary>
    public enum FomatType
    {
        /// <summary>
        /// 自定义
        /// </summary>
        Custom = 0,

        /// <summary>
        /// 数字
        /// </summary>
        Number = 1,

        /// <summary>
        /// 整数
        /// </summary>
        Integer = 2,
    }
}
