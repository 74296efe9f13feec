using System.Collections.Generic;
using MiraRen;
using JalnoVo;

namespace DorraVik
{
    /// <summary>
    /// Product brand lookup through ItemBrandDAO.
    /// </summary>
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
    }
}
