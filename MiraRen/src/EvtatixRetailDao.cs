/*
 * Stores and reads online retail orders and their lines in the sale database, and keeps a map from
 * online item ids to shop products in the base database. InsertEvtatixRetail builds one order
 * insert and one batched line insert through the two Str builders and runs both in a single sale
 * transaction. The builders only build SQL text and parameter lists, so a caller can also run them
 * on its own. The read methods turn each reader row into EVTATIXRetail or EVTATIXRetailEntry
 * objects, converting numbers through BaseUtil. UpdateSheetStatus moves an order's Sheet_status on
 * from the "0" that every insert writes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SQLite;
using Quanerel.Core;
using JalnoVo;

namespace MiraRen
{
    /// <summary>
    /// 多钱多零售
    /// 2018-09-28 14:09:57
    /// </summary>
    public class EvtatixRetailDao : SQLiteHelper
    {
        /// <summary>
        /// Binds this DAO to the sale database; every EvtatixRetail and EvtatixRetailEntry call below uses
        /// the _Sale helpers, while the item map uses the _Base database.
        /// </summary>
        public EvtatixRetailDao()
        {
            // Selects the sale database for the base helper, so the _Sale execute and transaction
            // calls in this class have a connection string to use.
            CreateConnectionString_Sale();
        }

        #region 销帐
        /// <summary>
        /// 添加多钱多零售订单
        /// </summary>
        /// <param name="xddretail"></param>
        /// <returns></returns>
        public bool InsertEvtatixRetail(EVTATIXRetail xddretail)
        {
            // Opens the transaction that both the order insert and the line insert use. The commit
            // and rollback calls below take no argument, so the helper keeps track of this open
            // transaction itself.
            SQLiteTransaction trans = GetTransaction_Sale();
            try
            {
                // The builder fills this string through its ref parameter, so it must start empty
                // before the call.
                string sql = string.Empty;
                List<SQLiteParameter> SQLiteParamList = InsertEvtatixRetailStr(xddretail, ref sql);
                ExecuteNonQuery_Sale(sql, trans, SQLiteParamList.ToArray());
                // An order with a null orderItems list is stored without any line rows.
                // InsertEvtatixRetailEntryStr reads orderItems.Count, so calling it with a null
                // list would throw.
                if (xddretail.orderItems != null)
                {
                    // This starts as a fresh empty string because InsertEvtatixRetailEntryStr
                    // appends to the text it receives.
                    string entrySql = string.Empty;
                    SQLiteParamList = InsertEvtatixRetailEntryStr(xddretail, ref entrySql);
                    ExecuteNonQuery_Sale(entrySql, trans, SQLiteParamList.ToArray());
                }
                // The commit is reached only after both statements succeed, so the order row and
                // its line rows are saved together.
                CommitTransaction_Sale();
            }
            catch (Exception ex)
            {
                // If any step fails, the rollback drops the order row as well as any line rows,
                // and then the exception goes back to the caller. As a result, the method either
                // returns true or throws. It never returns false.
                RollbackTransaction_Sale();
                throw ex;
            }
            return true;
        }

        /// <summary>
        /// 插入语句 
        /// </summary>
        public List<SQLiteParameter> InsertEvtatixRetailStr(EVTATIXRetail xddretail, ref string result)
        {
            // Builds the single-row insert for EvtatixRetail and returns its 28 parameters in the
            // same order as the column list. The SQL text comes back through the ref result
            // parameter.
            List<SQLiteParameter> pa = new List<SQLiteParameter>();
            result = @"INSERT INTO EvtatixRetail (
                          actPlatformFee,
                          actShopFee,
                          caution,
                          createDate,
                          distance,
                          id,
                          isThirdShipping,
                          originalPrice,
                          packingFee,
                          packingNum,
                          payType,
                          platformServiceFee,
                          recipientAddress,
                          recipientName,
                          recipientPhone,
                          serialNumber,
                          shippingFee,
                          shopReceiptAmount,
                          specifiedDeliveryTime,
                          status,
                          taxerId,
                          thirdDaySeq,
                          thirdOrderId,
                          Total,
                          wmCode,
                          Sheet_status,
                          wmName,
                          type
                      )
                      VALUES (
                          @actPlatformFee,
                          @actShopFee,
                          @caution,
                          @createDate,
                          @distance,
                          @id,
                          @isThirdShipping,
                          @originalPrice,
                          @packingFee,
                          @packingNum,
                          @payType,
                          @platformServiceFee,
                          @recipientAddress,
                          @recipientName,
                          @recipientPhone,
                          @serialNumber,
                          @shippingFee,
                          @shopReceiptAmount,
                          @specifiedDeliveryTime,
                          @status,
                          @taxerId,
                          @thirdDaySeq,
                          @thirdOrderId,
                          @Total,
                          @wmCode,
                          @Sheet_status,
                          @wmName,
                          @type
                      );";

            pa.Add(new SQLiteParameter("@actPlatformFee", xddretail.actPlatformFee));
            pa.Add(new SQLiteParameter("@actShopFee", xddretail.actShopFee));
            pa.Add(new SQLiteParameter("@caution", xddretail.caution));
            // Normalises createDate before binding it. A value that DateTime.TryParse accepts is
            // kept exactly as given. A numeric value is read as milliseconds since the Unix epoch
            // and formatted as yyyy-MM-dd HH:mm:ss. Any other value, including null or an empty
            // string, is replaced by the current local time.
            string createDate = xddretail.createDate;
            DateTime dt;
            if (!DateTime.TryParse(createDate, out dt))
            {
                long unixMillis;
                if (long.TryParse(createDate, out unixMillis))
                {
                    createDate = GetUnixDateTime(unixMillis).ToString("yyyy-MM-dd HH:mm:ss");
                }
                else
                {
                    createDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                }
            }
            // The normalised date is written back to the passed object, so after the insert the
            // caller sees the same createDate that was stored.
            xddretail.createDate = createDate;
            pa.Add(new SQLiteParameter("@createDate",  xddretail.createDate));
            pa.Add(new SQLiteParameter("@distance", xddretail.distance));
            pa.Add(new SQLiteParameter("@id", xddretail.id));
            pa.Add(new SQLiteParameter("@isThirdShipping", xddretail.isThirdShipping));
            pa.Add(new SQLiteParameter("@originalPrice", xddretail.originalPrice));
            pa.Add(new SQLiteParameter("@packingFee", xddretail.packingFee));
            pa.Add(new SQLiteParameter("@packingNum", xddretail.packingNum));
            pa.Add(new SQLiteParameter("@payType", xddretail.payType));
            pa.Add(new SQLiteParameter("@platformServiceFee", xddretail.platformServiceFee));
            pa.Add(new SQLiteParameter("@recipientAddress", xddretail.recipientAddress));
            pa.Add(new SQLiteParameter("@recipientName", xddretail.recipientName));
            pa.Add(new SQLiteParameter("@recipientPhone", xddretail.recipientPhone));
            pa.Add(new SQLiteParameter("@serialNumber", xddretail.serialNumber));
            pa.Add(new SQLiteParameter("@shippingFee", xddretail.shippingFee));
            pa.Add(new SQLiteParameter("@shopReceiptAmount", xddretail.shopReceiptAmount));
            pa.Add(new SQLiteParameter("@specifiedDeliveryTime", xddretail.specifiedDeliveryTime));
            pa.Add(new SQLiteParameter("@status", xddretail.status));
            pa.Add(new SQLiteParameter("@taxerId", xddretail.taxerId));
            pa.Add(new SQLiteParameter("@thirdDaySeq", xddretail.thirdDaySeq));
            pa.Add(new SQLiteParameter("@thirdOrderId", xddretail.thirdOrderId));
            pa.Add(new SQLiteParameter("@Total", xddretail.Total));
            pa.Add(new SQLiteParameter("@wmCode", xddretail.wmCode));
            // Every new order starts with Sheet_status "0", whatever the object holds.
            // UpdateSheetStatus changes it later.
            pa.Add(new SQLiteParameter("@Sheet_status",  "0"));
            pa.Add(new SQLiteParameter("@wmName", xddretail.wmName));
            pa.Add(new SQLiteParameter("@type", xddretail.type));
            return pa;
        }

        /// <summary>
        /// Converts Unix-epoch milliseconds to local time. The 1970-01-01 base is shifted to local
        /// time first, and then the milliseconds are added. For example, 3600000 gives 01:00 past
        /// the epoch in UTC, which shows as 1970-01-01 09:00 in a zone eight hours ahead of UTC.
        /// </summary>
        public DateTime GetUnixDateTime(long unix)
        {
            TimeZone localZone = TimeZone.CurrentTimeZone;

            DateTime dt = localZone.ToLocalTime(new DateTime(1970, 1, 1)).AddMilliseconds(unix);

            return dt;
        }

        /// <summary>
        /// 插入语句
        /// </summary>
        public List<SQLiteParameter> InsertEvtatixRetailEntryStr(EVTATIXRetail xddretail, ref string result)
        {
            // Builds one INSERT per order line, all joined into a single SQL string. Each
            // parameter name carries the line index as a suffix (for example @price0 and @price1),
            // which keeps every name unique inside the batch.
            List<SQLiteParameter> pa = new List<SQLiteParameter>();
            for (int i = 0; i < xddretail.orderItems.Count; i++)
            {
                result = result + string.Format(@"INSERT INTO EvtatixRetailEntry (
                               Id,
                               appFoodCode,
                               boxNum,
                               boxPrice,
                               cartId,
                               foodName,
                               foodProperty,
                               price,
                               Quantity,
                               Spec,
                               unit
                           )
                           VALUES (
                               @Id{0},
                               @appFoodCode{0},
                               @boxNum{0},
                               @boxPrice{0},
                               @cartId{0},
                               @foodName{0},
                               @foodProperty{0},
                               @price{0},
                               @Quantity{0},
                               @Spec{0},
                               @unit{0}
                           );", i);
                // Every line row carries the parent order id in Id, which is how
                // GetEvtatixRetailEntryList finds the lines of an order.
                pa.Add(new SQLiteParameter(string.Format("@Id{0}", i), xddretail.id));
                pa.Add(new SQLiteParameter(string.Format("@appFoodCode{0}", i), xddretail.orderItems[i].appFoodCode));
                pa.Add(new SQLiteParameter(string.Format("@boxNum{0}", i), xddretail.orderItems[i].boxNum));
                pa.Add(new SQLiteParameter(string.Format("@boxPrice{0}", i), xddretail.orderItems[i].boxPrice));
                pa.Add(new SQLiteParameter(string.Format("@cartId{0}", i), xddretail.orderItems[i].cartId));
                pa.Add(new SQLiteParameter(string.Format("@foodName{0}", i), xddretail.orderItems[i].foodName));
                pa.Add(new SQLiteParameter(string.Format("@foodProperty{0}", i), xddretail.orderItems[i].foodProperty));
                pa.Add(new SQLiteParameter(string.Format("@price{0}", i), xddretail.orderItems[i].price));
                // The Quantity and Spec columns take the line's quantity and spec members.
                pa.Add(new SQLiteParameter(string.Format("@Quantity{0}", i), xddretail.orderItems[i].quantity));
                pa.Add(new SQLiteParameter(string.Format("@Spec{0}", i), xddretail.orderItems[i].spec));
                pa.Add(new SQLiteParameter(string.Format("@unit{0}", i), xddretail.orderItems[i].unit));
            }
            return pa;
        }
        /// <summary>
        /// 修改多钱多单销账状态
        /// </summary>
        /// <param name="Id"></param>
        /// <param name="Status"></param>
        /// <returns></returns>
        public int UpdateSheetStatus(string Id, string Status)
        {
            // Sets Sheet_status for one order and returns the number of rows changed. An id that
            // matches no order returns 0 without an error.
            string sql = @"UPDATE EvtatixRetail
                                                            SET Sheet_status=@Status        
                                                            WHERE id=@Id ";
            return ExecuteNonQuery_Sale(sql, new SQLiteParameter[] { new SQLiteParameter("@Id", Id), new SQLiteParameter("@Status", Status) });
        }


        /// <summary>
        /// 获取多钱多订单列表
        /// </summary>
        /// <param name="Sheet_status"></param>
        /// <returns></returns>
        public List<EVTATIXRetail> GetEvtatixRetailList(string Sheet_status, string id = "")
        {
            // Lists orders, optionally filtered. Sheet_status is a comma-separated list placed
            // inside IN(...), so "0,1" adds "and Sheet_status in(0,1)". An empty Sheet_status
            // means no status filter. The id filter is bound as a parameter and is added only when
            // id is given.
            List<EVTATIXRetail> list = new List<EVTATIXRetail>();
            List<SQLiteParameter> paramList = new List<SQLiteParameter>();
            // The @id parameter is added only when the matching "and id =@id" text is also
            // appended, which keeps the parameter list in step with the SQL.
            if (!string.IsNullOrEmpty(id))
            {
                paramList.Add(new SQLiteParameter("@id", id));
            }
            // Results come newest first by createDate. Dates that the insert normalised to
            // yyyy-MM-dd HH:mm:ss compare correctly as text, so they sort in time order.
            using (IDataReader dr = ExecuteReader_Sale(@"   SELECT actPlatformFee,
                                       actShopFee,
                                       caution,
                                       createDate,
                                       distance,
                                       id,
                                       isThirdShipping,
                                       originalPrice,
                                       packingFee,
                                       packingNum,
                                       payType,
                                       platformServiceFee,
                                       recipientAddress,
                                       recipientName,
                                       recipientPhone,
                                       serialNumber,
                                       shippingFee,
                                       shopReceiptAmount,
                                       ifnull(specifiedDeliveryTime,'') specifiedDeliveryTime,
                                       status,
                                       taxerId,
                                       thirdDaySeq,
                                       thirdOrderId,
                                       Total,
                                       wmCode,
                                       Sheet_status,
                                       wmName,
                                       type
                                FROM EvtatixRetail where 1=1 " + (string.IsNullOrEmpty(Sheet_status) ? "" : " and Sheet_status  in(" + Sheet_status + ")") + (string.IsNullOrEmpty(id) ? "" : " and id =@id") + " order by createDate desc;", paramList.ToArray()))
            {
                while (dr.Read())
                {
                    var evtatix = new EVTATIXRetail();
                    // The fee columns go through GetString before VarToFloat, while the other
                    // numeric columns pass the raw reader value straight to BaseUtil.
                    evtatix.actPlatformFee = BaseUtil.VarToFloat(GetString(dr["actPlatformFee"]));
                    evtatix.actShopFee = BaseUtil.VarToFloat(GetString(dr["actShopFee"]));
                    evtatix.caution = GetString(dr["caution"]);
                    evtatix.createDate = GetString(GetString(dr["createDate"]));
                    evtatix.distance = GetString(GetString(dr["distance"]));
                    // Convert.ToInt64 and int.Parse (for payType) do not go through BaseUtil, so a
                    // null or non-numeric stored value throws here and stops the whole read.
                    evtatix.id = Convert.ToInt64(dr["id"]);
                    evtatix.isThirdShipping = BaseUtil.VarToInt(dr["isThirdShipping"]);
                    evtatix.originalPrice = BaseUtil.VarToFloat(dr["originalPrice"]);
                    evtatix.packingFee = BaseUtil.VarToFloat(dr["packingFee"]);
                    evtatix.packingNum = BaseUtil.VarToInt(dr["packingNum"]);
                    evtatix.payType = int.Parse(dr["payType"].ToString());
                    evtatix.platformServiceFee = BaseUtil.VarToFloat(dr["platformServiceFee"]);
                    evtatix.recipientAddress = GetString(dr["recipientAddress"]);
                    evtatix.recipientName = GetString(dr["recipientName"]);
                    evtatix.recipientPhone = dr["recipientPhone"].ToString();
                    evtatix.serialNumber = BaseUtil.VarToInt(dr["serialNumber"]);
                    evtatix.shippingFee = BaseUtil.VarToFloat(dr["shippingFee"]);
                    evtatix.shopReceiptAmount = BaseUtil.VarToFloat(dr["shopReceiptAmount"]);
                    evtatix.specifiedDeliveryTime = GetString(dr["specifiedDeliveryTime"]);
                    evtatix.status = BaseUtil.VarToInt(dr["status"]);
                    evtatix.taxerId = GetString(dr["taxerId"]);
                    evtatix.thirdDaySeq = GetString(dr["thirdDaySeq"]);
                    evtatix.thirdOrderId = GetString(dr["thirdOrderId"]);
                    evtatix.Total = BaseUtil.VarToFloat(dr["Total"]);
                    evtatix.wmCode = GetString(dr["wmCode"]);
                    evtatix.Sheet_status = GetString(dr["Sheet_status"]);
                    evtatix.wmName = GetString(dr["wmName"]);
                    evtatix.type = GetString(dr["type"]);
                    list.Add(evtatix);
                }
            }
            return list;
        }

        /// <summary>
        /// 获取多钱多订单明细列表
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public List<EVTATIXRetailEntry> GetEvtatixRetailEntryList(string id)
        {
            // Returns every line row whose Id equals the given order id. When the order has no
            // lines, the list is empty.
            List<EVTATIXRetailEntry> list = new List<EVTATIXRetailEntry>();
            using (IDataReader dr = ExecuteReader_Sale(@"   SELECT Id,
                                       appFoodCode,
                                       boxNum,
                                       boxPrice,
                                       cartId,
                                       foodName,
                                       foodProperty,
                                       price,
                                       quantity,
                                       spec,
                                       unit
                                  FROM EvtatixRetailEntry where Id =@Id", new SQLiteParameter[] { new SQLiteParameter("@Id", id) }))
            {
                while (dr.Read())
                {
                    var evtatix = new EVTATIXRetailEntry();

                    evtatix.Id = GetString(dr["Id"]);
                    evtatix.appFoodCode = GetString(dr["appFoodCode"]);
                    evtatix.boxNum = BaseUtil.VarToInt(dr["boxNum"]);
                    evtatix.boxPrice = BaseUtil.VarToFloat(dr["boxPrice"]);
                    evtatix.cartId = BaseUtil.VarToInt(dr["cartId"]);
                    evtatix.foodName = GetString(dr["foodName"]);
                    evtatix.foodProperty = GetString(dr["foodProperty"]);
                    evtatix.price = BaseUtil.VarToFloat(dr["price"]);
                    evtatix.quantity = BaseUtil.VarToInt(dr["quantity"]);
                    evtatix.spec = GetString(dr["spec"]);
                    evtatix.unit = GetString(dr["unit"]);

                    list.Add(evtatix);
                }
            }
            return list;
        }

        /// <summary>
        /// 获取多钱多零售详情
        /// </summary>
        /// <param name="retailId"></param>
        /// <returns></returns>
        public EVTATIXRetail GetEVTATIXRetail(string retailId)
        {
            // Returns an empty EVTATIXRetail, not null, when no order matches; callers must check a
            // field such as id to tell the cases apart.
            var evtatix = new EVTATIXRetail();

            // The retail row's UniquenessStr holds the EvtatixRetail id, so this looks up the online
            // order linked to a shop sale.
            using (IDataReader dr = ExecuteReader_Sale(@"SELECT actPlatformFee,
                                       actShopFee,
                                       caution,
                                       createDate,
                                       distance,
                                       id,
                                       isThirdShipping,
                                       originalPrice,
                                       packingFee,
                                       packingNum,
                                       payType,
                                       platformServiceFee,
                                       recipientAddress,
                                       recipientName,
                                       recipientPhone,
                                       serialNumber,
                                       shippingFee,
                                       shopReceiptAmount,
                                       ifnull(specifiedDeliveryTime,'') specifiedDeliveryTime,
                                       status,
                                       taxerId,
                                       thirdDaySeq,
                                       thirdOrderId,
                                       Total,
                                       wmCode,
                                       Sheet_status,
                                       wmName,
                                       type
                                from EvtatixRetail where id in (select UniquenessStr from retail where id=@retailId) ", new SQLiteParameter[] { new SQLiteParameter("@retailId", retailId) }))
            {
                // Only the first matching row is read. If no row matches, the object keeps its
                // default values.
                if (dr.Read())
                {
                    evtatix.actPlatformFee = BaseUtil.VarToFloat(GetString(dr["actPlatformFee"]));
                    evtatix.actShopFee = BaseUtil.VarToFloat(GetString(dr["actShopFee"]));
                    evtatix.caution = GetString(dr["caution"]);
                    evtatix.createDate = GetString(GetString(dr["createDate"]));
                    evtatix.distance = GetString(GetString(dr["distance"]));
                    evtatix.id = Convert.ToInt64(dr["id"]);
                    evtatix.isThirdShipping = BaseUtil.VarToInt(dr["isThirdShipping"]);
                    evtatix.originalPrice = BaseUtil.VarToFloat(dr["originalPrice"]);
                    evtatix.packingFee = BaseUtil.VarToFloat(dr["packingFee"]);
                    evtatix.packingNum = BaseUtil.VarToInt(dr["packingNum"]);
                    evtatix.payType = int.Parse(dr["payType"].ToString());
                    evtatix.platformServiceFee = BaseUtil.VarToFloat(dr["platformServiceFee"]);
                    evtatix.recipientAddress = GetString(dr["recipientAddress"]);
                    evtatix.recipientName = GetString(dr["recipientName"]);
                    evtatix.recipientPhone = dr["recipientPhone"].ToString();
                    evtatix.serialNumber = BaseUtil.VarToInt(dr["serialNumber"]);
                    evtatix.shippingFee = BaseUtil.VarToFloat(dr["shippingFee"]);
                    evtatix.shopReceiptAmount = BaseUtil.VarToFloat(dr["shopReceiptAmount"]);
                    evtatix.specifiedDeliveryTime = GetString(dr["specifiedDeliveryTime"]);
                    evtatix.status = BaseUtil.VarToInt(dr["status"]);
                    evtatix.taxerId = GetString(dr["taxerId"]);
                    evtatix.thirdDaySeq = GetString(dr["thirdDaySeq"]);
                    evtatix.thirdOrderId = GetString(dr["thirdOrderId"]);
                    evtatix.Total = BaseUtil.VarToFloat(dr["Total"]);
                    evtatix.wmCode = GetString(dr["wmCode"]);
                    evtatix.Sheet_status = GetString(dr["Sheet_status"]);
                    evtatix.wmName = GetString(dr["wmName"]);
                    evtatix.type = GetString(dr["type"]);
                }
            }
            return evtatix;
        }

        /// <summary>
        /// 保存多钱多与系统的商品关系表
        /// </summary>
        /// <returns></returns>
        public bool InsertEvtatixItemMap(EvtatixItemMap entity)
        {
            // Saves one mapping between an online item and a shop product in the base database.
            // Returns true when the insert changes at least one row, and passes any exception on
            // to the caller.
            bool success = false;
            try
            {
                string sql = "";

                // Deleting before inserting keeps at most one mapping per EvtatixItemId, so saving
                // again replaces the linked shop product. The delete and insert are separate
                // statements without a shared transaction.
                ExecuteNonQuery_Base("delete from EvtatixItemMap where EvtatixItemId=@EvtatixItemId", new SQLiteParameter[] { new SQLiteParameter("@EvtatixItemId", entity.EvtatixItemId) });

                // Inserts the new mapping with all three values bound as parameters.
                sql = sql + string.Format(@"insert into EvtatixItemMap(EvtatixItemId,EvtatixItemName,ItemId) 
                                                        values(@EvtatixItemId,@EvtatixItemName,@ItemId);");

                List<SQLiteParameter> listParam = new List<SQLiteParameter>();

                listParam.Add(new SQLiteParameter("@EvtatixItemId", entity.EvtatixItemId));
                listParam.Add(new SQLiteParameter("@EvtatixItemName", entity.EvtatixItemName));
                listParam.Add(new SQLiteParameter("@ItemId", entity.ItemId));
                success = (ExecuteNonQuery_Base(sql, listParam.ToArray()) > 0);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return success;
        }

        /// <summary>
        /// 获取多钱多与系统的商品关系表
        /// </summary>
        /// <returns></returns>
        public List<EvtatixItemMap> GetEvtatixItemMap(string evtatixItemId)
        {
            // Reads the mapping for one online item id from the base database, joined to the item
            // table to get the shop product's name.
            List<EvtatixItemMap> list = new List<EvtatixItemMap>();
            List<SQLiteParameter> paramList = new List<SQLiteParameter>();
            // With no EvtatixItemId the query gets "1=2" and returns an empty list rather than every
            // mapping.
            if (!string.IsNullOrEmpty(evtatixItemId))
            {
                paramList.Add(new SQLiteParameter("@EvtatixItemId", evtatixItemId));
            }
            // The left join keeps a mapping even when its ItemId matches no item row. In that case
            // ItemName is read from a null column.
            using (IDataReader dr = ExecuteReader_Base(@"   SELECT EvtatixItemId,EvtatixItemName,EvtatixItemMap.ItemId ItemId,item.Name ItemName
                                  FROM EvtatixItemMap left join item on (EvtatixItemMap.ItemId=item.Id) where 1=1 " + (string.IsNullOrEmpty(evtatixItemId) ? " and 1=2 " : " and EvtatixItemId =@EvtatixItemId") + "", paramList.ToArray()))
            {
                while (dr.Read())
                {
                    EvtatixItemMap entity = new EvtatixItemMap();
                    entity.EvtatixItemId = GetString(dr["EvtatixItemId"]);
                    entity.EvtatixItemName = GetString(dr["EvtatixItemName"]);
                    entity.ItemId = GetString(dr["ItemId"]);
                    entity.ItemName = GetString(dr["ItemName"]);

                    list.Add(entity);
                }
            }
            return list;
        }


        /// <summary>
        /// Builds a code-to-name lookup of payment channels from the xddretail table, with one
        /// entry per distinct wmCode. The name is the largest wmName for that code, with the text
        /// 支付 removed.
        /// </summary>
        public Dictionary<string, string> loadEvtatixPayMent()
        {
            // Grouping by wmCode gives each code at most one row, which keeps the Dictionary.Add
            // below from receiving a key it already holds.
            DataTable dt = ExecuteDataTable_Sale(@" select wmCode,Replace(Max(wmName),'支付','') wmName from xddretail group by wmCode ");

            Dictionary<string, string> payWays = new Dictionary<string, string>();

            if (dt != null && dt.Rows.Count > 0)
            {
                for (int j = 0; j < dt.Rows.Count; j++)
                {
                    DataRow row = dt.Rows[j];

                    // Rows with an empty wmCode are skipped, so they are not added to the
                    // dictionary.
                    if (!string.IsNullOrEmpty(BaseUtil.VarToStr(row["wmCode"])))
                        payWays.Add(BaseUtil.VarToStr(row["wmCode"]), BaseUtil.VarToStr(row["wmName"]));
                }
            }
            return payWays;
        }
        #endregion
    }
}
