/*
 * Forwards the request for stock adjustment reasons to a new StockAdjustDAO.
 */
using System.Data;
using MiraRen;
using JalnoVo;
using VelleVel;
namespace DorraVik
{
    public class StockAdjustBLL
    {
        /// <summary>
        /// 获取备注下拉框
        /// </summary>
        /// <returns></returns>
        public DataTable GetStockReason()
        {
            return new StockAdjustDAO().GetStockReason();
        }
    }
}
