/*
 * Holds a JavaScript expression made once with string.Format from expr and args.
 * JsUtil.GetReturnValueOfGrid writes it into script as code instead of as a quoted string.
 */
namespace ZalvoRa.Core
{
    public class JsExpr
    {
        public JsExpr(string expr,params object[] args)
        {
            _Expr = string.Format(expr, args);
        }

        private string _Expr;

        public string Expr
        {
            get { return _Expr; }
        }
    }
}
