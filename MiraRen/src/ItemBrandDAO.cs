/*
 * Reads brand rows from the ItemBrand table through the inherited SQLite helper. It maps the Id,
 * Name and IntegralFlag columns onto ItemBrand objects, or returns Id and Name as a DataTable.
 * Each query opens its own reader or table call. The id lookup builds a quoted SQL literal, while
 * the filtered table query binds its inputs as parameters.
 */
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
            // The reader is disposed when this block ends, even if mapping a row throws.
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
        /// <summary>
        /// 品牌表（Id, Name）：id 非空时按编号，name 非空时按名称模糊查找
        /// </summary>
        public DataTable GetItemBrand(string id, string name)
        {
            // The always-true "1=1" lets each optional filter be appended the same way, as " and
            // ...".
            string sql = " Select Id,Name From ItemBrand where 1=1 ";
            var parms = new List<System.Data.SQLite.SQLiteParameter>();
            if (!string.IsNullOrEmpty(id))
            {
                sql += " and Id=@Id ";
                parms.Add(new System.Data.SQLite.SQLiteParameter("@Id", id));
            }
            if (!string.IsNullOrEmpty(name))
            {
                // The pattern is concatenated inside SQL, so name matches anywhere in Name, and
                // any % or _ it contains still acts as a wildcard.
                sql += " and Name like '%' || @Name || '%' ";
                parms.Add(new System.Data.SQLite.SQLiteParameter("@Name", name));
            }
            sql += " order by Id";
            // For example, id "03" with an empty name yields one @Id parameter, and with neither
            // filter set null is passed instead of an empty array.
            return ExecuteDataTable_Base(sql, parms.Count > 0 ? parms.ToArray() : null);
        }
    }
}
