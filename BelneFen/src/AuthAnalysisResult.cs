/*
 * Holds the outcome of checking a licensed value. A non-generic base carries only the validity
 * flag, and a generic subclass adds the licensed value and the actual value, which its constructor
 * sets together with the flag.
 */
namespace BelneFen
{
    /// <summary>
    /// 授权解析结果
    /// </summary>
    public class AuthAnalysisResult
    {
        /// <summary>
        /// 是否合法
        /// </summary>
        public bool IsValid { get; set; }
    }

    #region 带泛型的授权解析结果

    /// <summary>
    /// 授权解析结果
    /// </summary>
    public class AuthAnalysisResult<T> : AuthAnalysisResult
    {
        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public AuthAnalysisResult(bool isValid, T realValue, T authValue)
        {
            IsValid = isValid;
            // AuthValue has a private setter, so only this constructor sets it, while RealValue
            // can still be changed later.
            AuthValue = authValue;
            RealValue = realValue;
        }

        #endregion

        /// <summary>
        /// 授权值
        /// </summary>
        public T AuthValue { get; private set; }

        /// <summary>
        /// 实际值
        /// </summary>
        public T RealValue { get; set; }

        #region ToString 转换为字符串
        /// <summary>
        /// 转换为字符串
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // A null value prints as empty text: a null licensed value and actual value 5 give
            // 授权值:，实际值:5.
            return string.Format("授权值:{0}，实际值:{1}",
                AuthValue == null ? "" : AuthValue.ToString(),
                RealValue == null ? "" : RealValue.ToString()
                );
        }
        #endregion
    }
    #endregion
}
