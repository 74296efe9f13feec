/*
 * Fetches the item box list for a branch by forwarding branchId to a new ItemBoxDAO, with no
 * checks or caching.
 */
using System;
using System.Collections.Generic;
using JalnoVo;

namespace DorraVik
{
    public class ItemBoxBll
    {
        /// <summary>
        /// 查询钱箱列表
        /// </summary>
        /// <param name="branchId"></param>
        /// <returns></returns>
        public List<ItemBox> SelectItemBoxById(String branchId)
        {
            return new MiraRen.ItemBoxDAO().SelectItemBoxById(branchId);
        }
    }
}
