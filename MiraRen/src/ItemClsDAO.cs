/*
 * Loads product categories from the ItemCls table into one list shared by every instance, and
 * answers category lookups mostly from that list and the item list in CacheInfo.ItemList. The
 * CachedCls getter reloads the list through EnsureCachedCls when it is null, empty or flagged, and
 * setting NeedForceRefresh to true reloads it at once. The parent-list, child-list and fresh-goods
 * lookups treat a category Id as covering every item class Id that begins with it.
 * GetClsListByChild and GetItemClsFromFreshGood query the database directly rather than the cache.
 */
using JalnoVo;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace MiraRen
{
    public class ItemClsDAO : SQLiteHelper
    {
        /// <summary>
        /// Static, so every instance reads and reloads the same list.
        /// </summary>
        private static List<ItemCls> cachedCls;
        private static bool _needForceRefresh;

        public static List<ItemCls> CachedCls
        {
            get
            {
                // An empty list also counts as not loaded, so if the table has no rows every read
                // goes back to the database.
                if (cachedCls == null || cachedCls.Count == 0 || _needForceRefresh == true)
                {
                    EnsureCachedCls();
                }
                return cachedCls;
            }
            set { cachedCls = value; }
        }

        public static bool NeedForceRefresh
        {
            get { return _needForceRefresh; }
            set
            {
                // The flag is stored first and EnsureCachedCls clears it at its end, so assigning
                // true reloads once and leaves the flag false.
                _needForceRefresh = value;
                if (value == true)
                {
                    EnsureCachedCls();
                }
            }
        }

        public ItemClsDAO()
        {
            CreateConnectionString_Base();
        }

        private static void EnsureCachedCls()
        {
            // The field gets a new list before reading, so a caller still holding the previous
            // list keeps its old contents.
            cachedCls = new List<ItemCls>();
            string sql = " Select Id,Name,ParentId,PosSale,Level,IntegralFlag From ItemCls  order by Id asc ";
            using (IDataReader reader = ExecuteReader_Base(sql, null))
            {
                while (reader.Read())
                {
                    ItemCls itemCls = new ItemCls();
                    itemCls.Id = GetString(reader["Id"]);
                    itemCls.ItemClsName = GetString(reader["Name"]);
                    itemCls.ParentId = GetString(reader["ParentId"]);
                    itemCls.PosSale = GetString(reader["PosSale"]);
                    itemCls.Level = GetString(reader["Level"]);
                    itemCls.IntegralFlag = GetString(reader["IntegralFlag"]);
                    cachedCls.Add(itemCls);
                }
            }

            // Cleared only after every row has been read, so a reload that throws part way leaves
            // the flag as it was.
            _needForceRefresh = false;
        }

        /// <summary>
        /// 商品类别列表
        /// </summary>
        /// <returns>商品类别列表</returns>
        public List<ItemCls> List()
        {
            return CachedCls;

        }

        /// <summary>
        /// 获取生鲜商品所属的类别
        /// </summary>
        public System.Data.DataTable GetItemClsFromFreshGood()
        {
           
            // The inner query keeps the class Id of each item whose ItemStatus is not '2' and
            // whose ValuationFlag is '1' or '2', and the LIKE join matches every category whose Id
            // is a prefix of that class Id, so ancestor categories are returned too; the outer
            // GROUP BY removes repeats.
            string sql=@"    select itemcls.Id,itemcls.Name from (
                                  select ItemClsId
                                    from Item 
                                   where item.ItemStatus <> '2' and   
                                        (item.ValuationFlag='1' OR item.ValuationFlag='2')                                         
                                        group by ItemClsId
                                   ) as T                                   
                            inner join itemcls on T.ItemClsId like itemcls.id||'%' 
                              Group by itemcls.Id,itemcls.Name";
            return  ExecuteDataTable_Base(sql, null);
                            
        }

         
        public List<ItemCls> GetParentList(bool onlySaleReserveItem)
        {
            // Top-level categories are the ones with an empty ParentId.
            List<ItemCls> rtn = CachedCls.Where(item => item.ParentId == "").OrderBy(item => item.Id).ToList();
            if (rtn.Count > 0)
            {
                List<Item> itemList = new List<Item>();
                itemList.AddRange(CacheInfo.ItemList.ToArray());
                List<Item> filteredItems = onlySaleReserveItem ? itemList.Where(i=>i.IsReserve).ToList() : itemList;
                // Each item's class Id is cut to the length of the first top-level Id, e.g. with
                // "01" as that Id, item class "0103" gives key "01", so the keys are the top-level
                // Ids that have items.
                var taskA = filteredItems.AsParallel().GroupBy(a => a.ItemClsId.Substring(0,rtn[0].Id.Length)).Select(a => a.Key).ToList();
                // Drops top-level categories with no item in the filtered list.
                rtn = rtn.Where(c => taskA.Contains(c.Id)).ToList();
            }
            return rtn;
        }

        public List<ItemCls> GetClsListByParent(string Id, bool onlySaleReserveItem)
        {
            List<Item> itemList = new List<Item>();
            itemList.AddRange(CacheInfo.ItemList.ToArray());
            List<Item> filteredItems = onlySaleReserveItem ? itemList.Where(i => i.IsReserve).ToList() : itemList;
            // Matches items whose class Id starts with Id but is not Id itself, e.g. Id "01":
            // ",0103" contains ",01" and matches, while ",0201" does not; the result is the
            // distinct descendant class Ids.
            var taskA = filteredItems.AsParallel().Where(a => ("," + a.ItemClsId).Contains("," + Id) && a.ItemClsId != Id).GroupBy(a => a.ItemClsId).Select(a => a.Key).ToList();

            // This reads CachedCls, which loads the cache if it has not been loaded yet.
            return CachedCls.Where(c => taskA.Contains(c.Id)).ToList();
        }

        /// <summary>
        /// 根据id查找分类
        /// </summary>
        /// <param name="Id">分类Id</param>
        /// <returns>该分类及其所有上级分类的列表</returns>
        public List<ItemCls> GetClsListByChild(string Id)
        {
            string parentId = Id;
            List<ItemCls> rtn = new List<ItemCls>();
            // Walks up the parent chain one query per level, so the list runs from the given
            // category to its top-level ancestor.
            while (!string.IsNullOrEmpty(parentId))
            {
                string sql = string.Format(@"SELECT Id,Name,ParentId,IntegralFlag FROM ItemCls WHERE Id='{0}' ", parentId.Replace("'", "''"));
                bool found = false;

                using (IDataReader reader = ExecuteReader_Base(sql, null))
                {
                    while (reader.Read())
                    {
                        found = true;
                        // The row's ParentId becomes the Id queried on the next pass; an empty
                        // ParentId ends the loop, e.g. "0103" then "01" then stop.
                        parentId = GetString(reader["ParentId"]);
                        rtn.Add(
                            new ItemCls
                            {
                                Id = GetString(reader["Id"]),
                                ItemClsName = GetString(reader["Name"]),
                                IntegralFlag = GetString(reader["IntegralFlag"]),
                                ParentId = parentId
                            });
                    }
                }
                //查到数据后需要循环查找
                if (!found)
                {
                    // An Id with no row ends the walk, and the list keeps whatever levels were
                    // already found.
                    break;
                }
            }

            return rtn;

        }

        public ItemCls GetItemClsById(string itemClsId)
        {
            // Uses CachedCls, which loads the cache if it was never filled.
            return CachedCls.FirstOrDefault(i => i.Id == itemClsId);
        }
    }
}
