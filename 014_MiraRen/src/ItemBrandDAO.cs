using JalnoVo;
using System;
using System.Collections.Generic;
using System.Data;

namespace MiraRen
{
    public class ItemBrandDAO : SQLiteHelper
    {
        /// <summary>
        /// 品牌数据访问
        /// </summary>
        public ItemBrandDAO()
        {
            CreateConnectionString_Base();
        }

        /// <summary>
        /// 品牌列表
        /// </summary>
        /// <returns>品牌列表</returns>
        public List<ItemBrand> List()
        {
            List<ItemBrand> result = new List<ItemBrand>();
            string sql = " Select Id,Name,IntegralFlag From ItemBrand ";
            using (IDataReader reader = ExecuteReader_Base(sql, null))
            {
                while (reader.Read())
                {
                    ItemBrand itemBrand = new ItemBrand();
                    itemBrand.Id = GetString(reader["Id"]);
                    itemBrand.ItemBrandName = GetString(reader["Name"]);
                    itemBrand.IntegralFlag = GetString(reader["IntegralFlag"]);
                    result.Add(itemBrand);
                }
            }
            return result;
        }
        public ItemBrand GetItemBrandById(string itemBrandId)
        {
            // A null id is treated as empty, and quotes are doubled for the SQL literal.
            string sql = " Select Id,Name,IntegralFlag From ItemBrand WHERE Id = '" + (itemBrandId ?? "").Replace("'", "''") + "'";
            using (IDataReader reader = ExecuteReader_Base(sql, null))
            {
                // Only the first matching row is read; null is returned when none match.
                if (reader.Read())
                {
                    return new ItemBrand
                    {
                        Id = GetString(reader["Id"]),
                        ItemBrandName = GetString(reader["Name"]),
                        IntegralFlag = GetString(reader["IntegralFlag"])
                    };
                }
            }
            return null;
        }
    }
}
