namespace ZalvoRa.Core
{
    /// <summary>
    /// 操作模式
    /// </summary>
    public enum OprMode
    {        
        /// <summary>
        /// 模糊：%
        /// </summary>
        DoubleLike,
        
        /// <summary>
        /// 左模糊：*
        /// </summary>
        LeftLike,

        /// <summary>
        /// 右模糊：_
        /// </summary>
        RightLike,

        /// <summary>
        /// 等于
        /// </summary>
        EQ
    }

    /// <summary>
    /// 图片修整模式
    /// </summary>
    public enum ImageTrimMode
    {
        /// <summary>
        /// 以高度为准
        /// </summary>
        HeightStandard,

        /// <summary>
        /// 以宽度为准
        /// </summary>
        WidthStandard,

        /// <summary>
        /// 保真，即切分模式
        /// </summary>
        CutMode
    }
}
