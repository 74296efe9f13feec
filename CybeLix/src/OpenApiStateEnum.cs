namespace VelleVel
{
    /// <summary>
    /// /posapi 返回码：Code 为 Success 时 Data 有效，其余各码由 ApiClientTool.ThrowException 转为对应异常
    /// </summary>
    public enum OpenApiStateEnum
    {
        /// <summary>
        /// 成功
        /// </summary>
        Success = 10,

        /// <summary>
        /// 接口异常
        /// </summary>
        ApiException = 20,

        /// <summary>
        /// 签名错误
        /// </summary>
        SignException = 30,

        /// <summary>
        /// 数据库异常
        /// </summary>
        DBException = 40,

        /// <summary>
        /// 网络异常
        /// </summary>
        NetException = 50,

        /// <summary>
        /// 服务异常
        /// </summary>
        ServiceException = 60
    }
}
