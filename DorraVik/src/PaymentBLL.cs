/*
 * Thin business layer for payment methods: lookup by Id, loading the POS and full lists, saving
 * the selected method Ids in one batch, and checking the payment type. Each call creates a new
 * PaymentDao and returns its result unchanged; the class has no fields, so calls need no order.
 */
using System.Collections.Generic;
using System.Linq;
using MiraRen;
using JalnoVo;
using System.Data;

namespace DorraVik
{
    public class PaymentBLL
    {
         /// <summary>
        /// 付款方式信息获取
        /// </summary>
        public Payment Select(string id)
        {
            return new PaymentDao().Select(id);
        }

        /// <summary>
        /// 调用产生POS Payment实体
        /// </summary>
        /// <returns></returns>
        public List<Payment> LoadPosPayMent()
        {
            return new PaymentDao().LoadPosPayMent();
        }

        /// <summary>
        /// 付款方式BLL调用
        /// </summary>
        /// <returns>付款方式DataTable</returns>
        public DataTable loadPayMent()
        {
            return new PaymentDao().loadPayMent();
        }
        /// <summary>
        /// 批量保存付款方式BLL调用
        /// </summary>
        /// <param name="payIdList">勾选的付款方式ID列表</param>
        /// <returns></returns>
        public bool SavePayment(List<string> payIdList)
        {
            // payIdList carries only the ticked method Ids; what happens to methods not in the
            // list is decided by PaymentDao.SavePayment.
            return new PaymentDao().SavePayment(payIdList);
        }

        /// <summary>
        /// 检查付款方式
        /// </summary>
        /// <param name="entity">微信支付宝实体类</param>
        /// <returns>true:是微信、支付宝支付方式 false:非微信、支付宝支付方式</returns>
        public bool checkPayment(Payment entity)
        {
            return new PaymentDao().checkPayment(entity);
        }

    }
}
