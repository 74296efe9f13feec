/*
 * Contract for opening an order from a pressed key, returning a bool.
 */
using System.Windows.Forms;

namespace BravoVo.OnlineOrder
{
    public interface keyToOrder
    {
        /// <summary>
        /// 指定快捷键开启一个指定订单
        /// </summary>
        bool keyOnOrder(Keys k);
    }
}
