/*
 * Passes brand queries straight to a new ItemBrandDAO on every call and keeps no state of its own:
 * a list of brand entities, one brand by id, or a DataTable filtered by id and name. Any filtering
 * or caching happens in the DAO.
 */
using System.Collections.Generic;
using MiraRen;
using JalnoVo;

namespace DorraVik
{
    public class ItemBrandBLL
    {
        /// <summary>
        /// 获取所有品牌
        /// </summary>
        /// <returns></returns>
        public List<ItemBrand> List()
        {
            return new ItemBrandDAO().List();
        }

        /// <summary>
        /// 根据品牌ID获取指定的商品品牌
        /// </summary>
        /// <param name="itemBrandId">商品品牌标号</param>
        /// <returns></returns>
        public ItemBrand GetItemBrandById(string itemBrandId)
        {
            return new ItemBrandDAO().GetItemBrandById(itemBrandId);
        }
        /// <summary>
        /// 品牌表（Id, Name），按编号、名称查找，空则不限
        /// </summary>
        public System.Data.DataTable GetItemBrand(string id, string name)
        {
            return new ItemBrandDAO().GetItemBrand(id, name);
        }
    }
}
