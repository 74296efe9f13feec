/*
 * Fetches prize items through PrizeItemDao, either as filtered DataTables or as PrizeItem objects
 * by id, with a new DAO per call.
 */
using System.Collections.Generic;
using System.Data;
using JalnoVo;
using MiraRen;

namespace DorraVik
{
    /// <summary>
    /// 礼品
    /// </summary>
    public class PrizeItemBLL
    {
        /// <summary>
        /// The code, branch and reserve-only flag go to the DAO unchanged; this layer does no
        /// filtering.
        /// </summary>
        public DataTable GetPrizeItemList(string code, string branchId,bool onlySaleReserveItem)
        {
            return new PrizeItemDao().GetPrizeItemList(code, branchId,onlySaleReserveItem);
        }

        /// <summary>
        /// 查询积分兑换商品
        /// </summary>
        /// <param name="mony"></param>
        /// <returns></returns>
        public DataTable GetMonyItemList(string mony)
        {
            return new PrizeItemDao().GetMonyItemList(mony);
        }

        /// <summary>
        /// 通过ItemId查询相应礼品
        /// </summary>
        public PrizeItem GetPrizeItemById(string itemId)
        {
            return new PrizeItemDao().GetPrizeItemById(itemId);
        }

        /// <summary>
        /// 通过多个ItemId查询相应礼品
        /// </summary>
        public List<PrizeItem> GetPrizeItemByIds(string itemIds)
        {
            // All ids arrive packed in one string; splitting it is left to the DAO.
            return new PrizeItemDao().GetPrizeItemByIds(itemIds);
        }
    }
}
