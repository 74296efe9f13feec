namespace Quanerel.Core
{
    /// <summary>
    /// 表示一个JS表达式，无须经过编码处理。可以直接赋值给一个属性或作为方法的参数。
    /// </summary>
    public class JsExpr
    {
        private string _Expr;

        /// <summary>
        /// 根据参数创建一个Js表达式对象
        /// </summary>
        /// <param name="expr">表达式字符串,可以包含参数化的字符串</param>
        /// <param name="args">作为表达式参数的字符串</param>
        public JsExpr(string expr,params object[] args)
        {
            // The expression is built once with string.Format. Literal braces in expr must be
            // doubled.
            this._Expr = string.Format(expr,args);
        }

        /// <summary>
        /// 获取本对象对应的表达式字符串
        /// </summary>
        public string Expr
        {
            get { return this._Expr; }
        }
    }
}
