namespace PriroVex
{
    /// <summary>
    /// 操作类型
    /// </summary>
    public enum OperType
    {
        /// <summary>
        /// 取回服务器数据
        /// </summary>
        RETRIEVE_FROM_SERVER = 0x01,


        /// <summary>
        /// 写到本地数据库
        /// </summary>
        WRITE_TO_LOCAL = 0x02,


        /// <summary>
        /// 上传到服务器
        /// </summary>
        UPLOAD_TO_SERVER = 0x03,

        /// <summary>
        /// 全部完成
        /// </summary>
        ALL_FINISH = 0x04
    }
}
