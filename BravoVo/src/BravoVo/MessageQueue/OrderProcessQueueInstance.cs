/*
 * Keeps a single queue of retail POS order-process models. Instance() creates it on the first call
 * and then returns the same object on every later call.
 */
using Quanerel.Core.Message;
using BravoVo.RetailPos;

namespace BravoVo.MessageQueue
{
    /// <summary>
    /// 零售订单提交程序
    /// </summary>
    public class OrderProcessQueueInstance: BaseMessageQueue<RetailPos.RetailPosForm.OrderProcessModel>
    {
        private static OrderProcessQueueInstance fInstance;
        public OrderProcessQueueInstance()
        {
        }
        public static OrderProcessQueueInstance Instance()
        {
            if (fInstance == null)
            {
                fInstance = new OrderProcessQueueInstance();
            }
            return fInstance;
        }
    }
}
