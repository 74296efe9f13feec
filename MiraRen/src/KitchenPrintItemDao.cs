/*
 * Manages the products sent to kitchen printers, stored in the base database. KitchenPrintItem
 * holds the products that can be printed. KitchenPrint links a printer name to product ids, one
 * row per pair. SaveItem replaces all links for one printer, GetKitchenPrint lists the printers
 * linked to a product, and GetKitchenPrintItem lists the products linked to a printer.
 */
using Quanerel.Core;
using JalnoVo;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;

namespace MiraRen
{
    /// <summary>
    /// 厨打商品
    /// </summary>
    public class KitchenPrintItemDao : SQLiteHelper
    {

        /// <summary>
        /// Selects the base database for every query in this class.
        /// </summary>
        public KitchenPrintItemDao() { CreateConnectionString_Base(); }

        /// <summary>
        /// 得到所有的厨打商品 
        /// </summary>
        /// <returns></returns>
        public List<KitchenPrintItem> GetAllPrintItem(string itemId)
        {
            // Returns all print items when itemId is empty. Otherwise the text matches anywhere in
            // ItemId, ItemName or ItemBarcode; for example, "12" matches a barcode "6901234".
            string sql = @"select FlowId,
                                    ItemBarcode ,
                                    ItemId,
                                    ItemName,
                                    ItemUnitName,
                                    Memo
                               from KitchenPrintItem  ";
            List<SQLiteParameter> paramList = new List<SQLiteParameter>();
            if (!string.IsNullOrEmpty(itemId))
            {
                sql += " where  ItemId like '%' || @ItemId || '%' or ItemName like '%' || @ItemId || '%' or ItemBarcode like '%' || @ItemId || '%' ";
                paramList.Add(new SQLiteParameter("@ItemId", itemId));
            }
            List<KitchenPrintItem> dic = new List<KitchenPrintItem>();

            using (IDataReader dr = ExecuteReader_Base(sql, paramList.ToArray()))
            {
                while (dr.Read())
                {
                    KitchenPrintItem temp = new KitchenPrintItem();
                    temp.FlowId = GetInt32(dr["FlowId"]);
                    temp.ItemBarcode = GetString(dr["ItemBarcode"]);
                    temp.ItemId = GetString(dr["ItemId"]);
                    temp.ItemName = GetString(dr["ItemName"]);
                    temp.ItemUnitName = GetString(dr["ItemUnitName"]);
                    temp.Memo = GetString(dr["Memo"]);
                    dic.Add(temp);
                }
            }
            return dic;
        }

        /// <summary>
        /// Counts exact ItemId matches. A result of 0 means the product is not registered as a
        /// kitchen print item.
        /// </summary>
        public int GetKitchenPrintItemCountByItemId(string itemId)
        {
            return Convert.ToInt32(ExecuteScalar_Base(" select count(*) from KitchenPrintItem  where ItemId=@ItemId", new SQLiteParameter[] { new SQLiteParameter("@ItemId", itemId) }));
        }

        /// <summary>
        /// 创建新的打印机 首先删除原有数据  然后集合进行申请
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="cookPrinter"></param>
        /// <returns></returns>
        public bool SaveItem(DataTable dt, string cookPrinter)
        {
            // A null table returns false without touching the database. An empty table runs only
            // the delete, which removes every link for that printer.
            bool success = false;
            try
            {
                if (dt == null)
                {
                    return success;
                }
                // The delete comes first in the same command text, followed by one insert for each
                // table row. After the command, the printer's links are exactly the rows passed
                // in.
                string sql = " delete  from KitchenPrint  where CookPrinter = @CookPrinter ; ";
                string insertSqlFormat = " insert into KitchenPrint (CookPrinter,KitchenPrintItemId) values(@CookPrinter,@KitchenPrintItemId{0}) ;";
                List<SQLiteParameter> paramList = new List<SQLiteParameter>();
                paramList.Add(new SQLiteParameter("@CookPrinter", cookPrinter));
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    sql += string.Format(insertSqlFormat, i);
                    // Each row's KitchenPrintItemId is bound under its own indexed name, such as
                    // @KitchenPrintItemId0, so all the inserts can share one parameter array with
                    // @CookPrinter.
                    paramList.Add(new SQLiteParameter(string.Format("@KitchenPrintItemId{0}", i), BaseUtil.VarToStr(dt.Rows[i]["KitchenPrintItemId"])));
                }
                ExecuteNonQuery_Base(sql, paramList.ToArray());
                success = true;
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return success;
        }


        /// <summary>
        /// 获取已经申请了的厨打打印机
        /// </summary>
        /// <param name="itemId"></param>
        /// <returns></returns>
        public DataTable GetKitchenPrint(string itemId)
        {
            // Returns a one-column table of the distinct printers linked to the given product id.
            DataTable dt = new DataTable();
            dt.Columns.Add("CookPrinter");

            using (IDataReader dr = ExecuteReader_Base("select distinct  CookPrinter from KitchenPrint  where  KitchenPrintItemId =@ItemId", new SQLiteParameter[] { new SQLiteParameter("@ItemId", itemId) }))
            {
                while (dr.Read())
                {
                    DataRow row = dt.NewRow();
                    row["CookPrinter"] = GetString(dr["CookPrinter"]);
                    dt.Rows.Add(row);
                }
            }
            return dt;
        }

        public List<TempKitchenSetting> GetKitchenPrintItem(string cookPrinter)
        {
            // The left join keeps every link for the printer. If a linked id has no row in
            // KitchenPrintItem, its item fields are read from null columns.
            List<TempKitchenSetting> TempKitchenSetting = new List<TempKitchenSetting>();
            using (IDataReader dr = ExecuteReader_Base(@" select p.CookPrinter, i.ItemId,i.ItemBarcode,i.ItemName from KitchenPrint  p
                                      left join  KitchenPrintItem i on p.kitchenprintitemid = i.ItemId where p.CookPrinter =@CookPrinter ", new SQLiteParameter[] { new SQLiteParameter("@CookPrinter", cookPrinter) }))
            {
                while (dr.Read())
                {
                    TempKitchenSetting tempKitchenSetting = new TempKitchenSetting();
                    tempKitchenSetting.CookPrinter = GetString(dr["CookPrinter"]);
                    tempKitchenSetting.ItemId = GetString(dr["ItemId"]);
                    tempKitchenSetting.ItemBarcode = GetString(dr["ItemBarcode"]);
                    tempKitchenSetting.ItemName = GetString(dr["ItemName"]);
                    TempKitchenSetting.Add(tempKitchenSetting);
                }
            }
            return TempKitchenSetting;
        }

    }
}
