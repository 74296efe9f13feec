/*
 * Loads items for a branch, reads the saved item order for a branch and class, and saves a new
 * order, each time through a new RetailItemSortSettingDao.
 */
using System.Data;
using System.Collections.Generic;
using MiraRen;
using JalnoVo;

namespace DorraVik
{
    public class RetailItemSortSettingBiz
    {
        public List<Item> LoadAll(string branchId)
        {
            return new RetailItemSortSettingDao().LoadAll(branchId);
        }

        /// <summary>
        /// The table is passed whole, together with its branch and class keys.
        /// </summary>
        public bool Save(DataTable tab, string BranchId, string ItemClsId)
        {
            return new RetailItemSortSettingDao().Save(tab, BranchId, ItemClsId);
        }

        /// <summary>
        ///查询商品顺序
        /// </summary>
        /// <returns></returns>
        public DataTable GetItemTable(string BranchId, string ItemClsId)
        {
            return new RetailItemSortSettingDao().GetItemTable(BranchId,ItemClsId);
        }
    }
}
