namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// 银联接口抽象类
    /// </summary>
    public abstract class Km_UnionPayClass
    {
        /// <summary>
        /// 连接测试
        /// </summary>
        /// <param name="auo_param">传入参数</param>
        /// <returns>int(1:成功；2:通讯成功；-1:失败)</returns>
        public virtual int UnionPay_Ping(Km_UnionPayParm auo_param)
        {
            // Base behaviour for any operation a terminal class does not override is to report
            // success without contacting a terminal, so callers see 1 even when nothing happened.
            return 1;
        }
        /// <summary>
        /// 余额查询
        /// </summary>
        /// <param name="auo_param">传入参数</param>
        /// <returns>int(1:成功；-1:失败)</returns>
        public virtual int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            return 1;
        }
        /// <summary>
        /// 消费
        /// </summary>
        /// <param name="auo_param">传入参数</param>
        /// <returns>int(1:成功；-1:失败)</returns>
        public virtual int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            return 1;
        }
        /// <summary>
        /// 撤消
        /// </summary>
        /// <param name="auo_param">传入参数</param>
        /// <returns>int(1:成功；-1:失败)</returns>
        public virtual int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            return 1;
        }
        /// <summary>
        /// 退货
        /// </summary>
        /// <param name="auo_param">传入参数</param>
        /// <returns>int(1:成功；-1:失败)</returns>
        public virtual int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            return 1;
        }
        /// <summary>
        /// 结算
        /// </summary>
        /// <param name="auo_param">传入参数</param>
        /// <returns>int(1:成功；-1:失败)</returns>
        public virtual int UnionPay_Settle(Km_UnionPayParm auo_param)
        {            
            // Like every default here, settlement returns 1 unconditionally; a subclass must
            // override it for a failure to ever be reported.
            return 1;
        }
        /// <summary>
        /// 签到
        /// </summary>
        /// <param name="auo_param">传入参数</param>
        /// <returns>int(1:成功；-1:失败)</returns>
        public virtual int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            return 1;
        }
        /// <summary>
        /// 重打印
        /// </summary>
        /// <param name="auo_param">传入参数</param>
        /// <returns>int(1:成功；-1:失败)</returns>
        public virtual int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            return 1;
        }
        /// <summary>
        /// 重打印
        /// </summary>
        /// <param name="auo_param">传入参数</param>
        /// <returns>int(1:成功；-1:失败)</returns>
        public virtual int UnionPay_Reprint_Anyone(Km_UnionPayParm auo_param)
        {
            // Same contract as UnionPay_Reprint: 1 on success, -1 on failure, with the caller
            // reading details from the parameter object.
            return 1;
        }
        /// <summary>
        /// 交易查询
        /// </summary>
        /// <param name="auo_param">传入参数</param>
        /// <returns>int(1:成功；-1:失败)</returns>
        public virtual int UnionPay_Search_Sale(Km_UnionPayParm auo_param)
        {
            return 1;
        }
    }
}
