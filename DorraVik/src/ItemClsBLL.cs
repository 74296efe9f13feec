/*
 * Serves item-category reads by handing each call to a new ItemClsDAO: the full list, top-level
 * parents, the children of a parent, the parent chain of a child, one category by id, and a
 * DataTable for fresh goods. The parent and child queries take an optional flag that defaults to
 * false. The class holds no instance state. The only thing shared between calls is the static
 * ItemClsDAO.NeedForceRefresh flag, which ForceLoadCache sets.
 */
using System.Collections.Generic;
using System.Data;
using MiraRen;
using JalnoVo;

namespace DorraVik
{
    public class ItemClsBLL
    {
        /// <summary>
        /// 获取所有分类
        /// </summary>
        /// <returns></returns>
        public List<ItemCls> List()
        {
            return new ItemClsDAO().List();
        }

        public DataTable GetItemClsFromFreshGood()
        {
            return new ItemClsDAO().GetItemClsFromFreshGood();
        }

        /// <summary>
        /// 获取所有的商品父类
        /// </summary>
        /// <param name="onlySaleReserveItem">是否只包含可售商品分类</param>
        /// <returns></returns>
        public List<ItemCls> GetParentList(bool onlySaleReserveItem = false)
        {
            return new ItemClsDAO().GetParentList(onlySaleReserveItem);
        }

        /// <summary>
        /// 根据父类获取子类
        /// </summary>
        /// <param name="Id">父类ID</param>
        /// <param name="onlySaleReserveItem">是否只包含可售商品分类</param>
        /// <returns></returns>
        public List<ItemCls> GetClsListByParent(string Id, bool onlySaleReserveItem = false)
        {
            return new ItemClsDAO().GetClsListByParent(Id, onlySaleReserveItem);
        }

        /// <summary>
        /// 强制加载商品分类数据
        /// </summary>
        public static void ForceLoadCache()
        {
            // The flag is static, so every ItemClsDAO instance that the other methods create sees
            // it. This method only raises the flag and loads nothing itself.
            ItemClsDAO.NeedForceRefresh = true;
        }

        /// <summary>
        /// 根据子类得到父类
        /// </summary>
        /// <param name="Id">子类ID</param>
        /// <returns></returns>
        public List<ItemCls> GetClsListByChild(string Id)
        {
            return new ItemClsDAO().GetClsListByChild(Id);
        }

        /// <summary>
        /// 根据ClsId获取指定类型的商品类
        /// </summary>
        /// <param name="itemClsId">商品类型标号</param>
        /// <returns></returns>
        public ItemCls GetItemClsById(string itemClsId)
        {
            return new ItemClsDAO().GetItemClsById(itemClsId);
        }
    }
}
