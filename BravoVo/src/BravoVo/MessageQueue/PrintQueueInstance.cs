/*
 * Keeps a second single queue of the same order-process model type. Its own static field holds an
 * object separate from the order-processing queue.
 */
using Quanerel.Core.Message;
using BravoVo.RetailPos;

namespace BravoVo.MessageQueue
{
    /// <summary>
    /// 打印队列程序
    /// </summary>
    public class PrintQueueInstance : BaseMessageQueue<RetailPos.RetailPosForm.OrderProcessModel>
    {
        private static PrintQueueInstance fInstance;

        public PrintQueueInstance()
        {

        }
        public static PrintQueueInstance Instance()
        {
            if (fInstance == null)
            {
                fInstance = new PrintQueueInstance();
            }
            return fInstance;
        }
    }
}
