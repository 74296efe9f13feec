/*
 * Returns the return-reason table by forwarding to a new DeliveryReturningDao on every call.
 */
using System.Data;

namespace DorraVik
{
    public class DeliveryReturningBLL
    {
        /// <summary>
        /// 获取退货原因
        /// </summary>
        /// <returns></returns>
        public DataTable GetReason()
        {
            return new MiraRen.DeliveryReturningDao().GetReason();
        }
    }
}
