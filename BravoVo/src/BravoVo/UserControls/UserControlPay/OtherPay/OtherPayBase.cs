/*
 * Resolves a third-party payment handler from a class name by reflection, and supplies the base
 * class that acts as the fallback handler. GetInstance scans the running assembly for a class
 * whose name matches the given one regardless of case and whose direct base type is OtherPayBase,
 * then creates it. If nothing matches, or reflection or construction throws, the caller gets a
 * plain OtherPayBase instead. The virtual members of that fallback set Message to a
 * configuration-error text and return an empty result or false.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BravoVo.UserControls.UserControlPay.OtherPay
{
    /// <summary>
    /// 其他第三方支付工厂
    /// </summary>
    public class OtherPayFactory
    {
        /// <summary>
        /// 获取一个第三方支付实例
        /// </summary>
        /// <param name="className"></param>
        /// <returns></returns>
        public OtherPayBase GetInstance(string className)
        {
            // The fallback is assigned first, so a failed lookup or a failed construction still
            // returns a usable object rather than null.
            OtherPayBase returnValue = new OtherPayBase();
            try
            {
                // Only direct subclasses qualify, so a class deriving from another handler is
                // skipped. Both names are upper-cased, so "WxPay" matches "WXPAY". The query is
                // lazy and runs at Count() and again at First(), both inside the try.
                var types = from t in System.Reflection.Assembly.GetExecutingAssembly().GetTypes()
                            where t.IsClass
                            && t.Name.ToUpper() == className.ToUpper()
                            && t.BaseType == typeof(OtherPayBase)
                            select t;
                // If several classes share the name apart from case, First takes whichever
                // GetTypes lists first.
                if (types != null && types.Count() > 0)
                {
                    // The match needs a public parameterless constructor. Otherwise CreateInstance
                    // throws and the fallback instance is kept.
                    returnValue = Activator.CreateInstance(types.First()) as OtherPayBase;
                }
            }
            catch(Exception ex)
            {
                // The exception is logged and swallowed, so callers see only the fallback
                // instance.
                PriroVex.LogRecorder.AddExceptionRec("OtherPayFactory",
                     "GetInstance", "", "获取第三方支付失败", ex, "");
            }
            return returnValue;
        }
    }

    /// <summary>
    /// 其他第三方支付基类
    /// </summary>
    public class OtherPayBase
    {
        /// <summary>
        /// 提示信息
        /// </summary>
        public string Message { get; set; }
        /// <summary>
        /// 线上支付
        /// </summary>
        /// <param name="args"></param>
        public virtual JalnoVo.OtherPayResult Pay(params object[] args)
        {
            // A handler that does not override Pay reaches this path, such as the instance
            // returned for an unknown name. Callers must read Message, because the returned result
            // is just a default object.
            this.Message = "第三方支付客户名称和支付方式配置错误";
            return new JalnoVo.OtherPayResult();
        }

        /// <summary>
        /// 线上退款
        /// </summary>
        /// <param name="args"></param>
        public virtual bool ReturnAmt(params object[] args)
        {
            this.Message = "第三方支付客户名称和支付方式配置错误";
            return false;
        }

        /// <summary>
        /// 线上支付查询支付状态
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public virtual JalnoVo.OtherPayResult GetOtherPayStatus(params object[] args)
        {
            this.Message = "第三方支付客户名称和支付方式配置错误";
            return new JalnoVo.OtherPayResult();
        }

        /// <summary>
        /// 线上支付取消支付
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public virtual JalnoVo.OtherPayResult Cancelorder(params object[] args)
        {
            this.Message = "第三方支付客户名称和支付方式配置错误";
            return new JalnoVo.OtherPayResult();
        }

        /// <summary>
        /// 获取线上支付类型
        /// </summary>
        /// <returns></returns>
        public virtual Dictionary<int, string> GetOtherPayType()
        {
            // The empty map means no online payment types are offered when no handler is
            // configured.
            return new Dictionary<int, string>();
        }
    }
}
