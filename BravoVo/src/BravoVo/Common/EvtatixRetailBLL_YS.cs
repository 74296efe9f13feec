using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using CybeLix;
using MiraRen;
using Quanerel.Core;

namespace BravoVo.Common
{
    /// <summary>
    /// 有数外卖订单、退款单（本地 YSOrder/YSOrderEntry、YSReturnOrder/YSReturnOrderEntry 表）
    /// Sheet_status: 0-新单 1-零售单已写入 2-零售单已上传 3-平台已确认
    /// </summary>
    public static partial class EvtatixRetailBLL_YS
    {
        /// <summary>
        /// 取有数订单（含明细）；Sheet_status、orderId 为空时不按其过滤
        /// </summary>
        public static List<YSOrderEntity> GetYSOrderList(string Sheet_status, string orderId)
        {
            return new YSOrderDao().GetYSOrderList(Sheet_status, orderId);
        }

        public static bool InsertYSOrder(YSOrderEntity order)
        {
            return new YSOrderDao().InsertYSOrder(order);
        }

        /// <summary>
        /// 用中台的新值改写本地订单（表头与明细），不改状态
        /// </summary>
        public static bool UpdateYSOrder(YSOrderEntity order)
        {
            return new YSOrderDao().UpdateYSOrder(order);
        }

        public static int UpdateYSOrderStatus(string orderId, string status)
        {
            return new YSOrderDao().UpdateStatus("YSOrder", "orderId", orderId, status);
        }

        /// <summary>
        /// 取有数退款单（含明细）；为空的条件不过滤
        /// </summary>
        public static List<YSReturnOrderEntity> GetYSReturnOrderList(string Sheet_status, string refundNo, string orderId)
        {
            return new YSOrderDao().GetYSReturnOrderList(Sheet_status, refundNo, orderId);
        }

        public static bool InsertYSReturnOrder(YSReturnOrderEntity refund)
        {
            return new YSOrderDao().InsertYSReturnOrder(refund);
        }

        public static int UpdateYSReturnOrderStatus(string refundNo, string status)
        {
            return new YSOrderDao().UpdateStatus("YSReturnOrder", "refundNo", refundNo, status);
        }
    }

    /// <summary>
    /// 有数订单表的读写。列名与 CybeLix 实体的属性名相同。
    /// </summary>
    public class YSOrderDao : SQLiteHelper
    {
        static readonly string[] OrderColumns = { "caution", "memberId", "orderBusinessStatus", "orderBusinessType", "orderFinishTime", "orderId", "orderRefundStatus", "orderSource", "orderStatus", "orderTime", "orderTotal", "payType", "payWay", "platformType", "poundageFee", "productCouponMoney", "recipientAddress", "recipientName", "recipientPhone", "shippingFee", "specifiedDeliveryTime", "terminalType", "thirdDaySeq", "thirdOrderId", "userId", "userPayMoney", "shippingType" };
        static readonly string[] OrderEntryColumns = { "orderId", "changeOrderTag", "createTime", "dataType", "orderItemId", "originalPrice", "price", "productCode", "productId", "productName", "quantity", "sellPrice", "sendQuantity", "skuId", "skuName", "thirdProductCode", "unit", "upcCode", "itemAmount" };
        static readonly string[] ReturnColumns = { "createTime", "money", "orderId", "orderSource", "platformType", "reason", "refundNo", "refundShippingMoney", "refundStatus", "type", "userId" };
        static readonly string[] ReturnEntryColumns = { "price", "productCode", "productId", "productName", "quantity", "refundNo", "refundPrice", "sellPrice", "unit", "upcCode" };

        public YSOrderDao()
        {
            CreateConnectionString_Sale();
        }

        public List<YSOrderEntity> GetYSOrderList(string Sheet_status, string orderId)
        {
            var orders = Read<YSOrderEntity>("YSOrder", new[] { "Sheet_status", Sheet_status, "orderId", orderId });
            foreach (var order in orders)
            {
                order.orderItemVoList = Read<YSOrderEntryEntity>("YSOrderEntry", new[] { "orderId", order.orderId });
            }
            return orders;
        }

        public List<YSReturnOrderEntity> GetYSReturnOrderList(string Sheet_status, string refundNo, string orderId)
        {
            var refunds = Read<YSReturnOrderEntity>("YSReturnOrder", new[] { "Sheet_status", Sheet_status, "refundNo", refundNo, "orderId", orderId });
            foreach (var refund in refunds)
            {
                refund.orderRefundItemVoList = Read<YSReturnOrderEntryEntity>("YSReturnOrderEntry", new[] { "refundNo", refund.refundNo });
            }
            return refunds;
        }

        /// <summary>
        /// 表头与明细在一个事务中写入；新单 Sheet_status、TransFlag 为 0
        /// </summary>
        public bool InsertYSOrder(YSOrderEntity order)
        {
            return InTransaction(trans =>
            {
                Insert(trans, "YSOrder", OrderColumns, order, true);
                InsertOrderEntries(trans, order);
            });
        }

        public bool UpdateYSOrder(YSOrderEntity order)
        {
            return InTransaction(trans =>
            {
                var sets = string.Join(",", OrderColumns.Where(c => c != "orderId").Select(c => c + "=@" + c));
                ExecuteNonQuery_Sale("update YSOrder set " + sets + " where orderId=@orderId", trans, Parameters(OrderColumns, order));
                if (order.orderItemVoList != null)
                {
                    ExecuteNonQuery_Sale("delete from YSOrderEntry where orderId=@orderId", trans, new[] { new SQLiteParameter("@orderId", order.orderId) });
                    InsertOrderEntries(trans, order);
                }
            });
        }

        public bool InsertYSReturnOrder(YSReturnOrderEntity refund)
        {
            return InTransaction(trans =>
            {
                Insert(trans, "YSReturnOrder", ReturnColumns, refund, true);
                foreach (var entry in refund.orderRefundItemVoList ?? new List<YSReturnOrderEntryEntity>())
                {
                    entry.refundNo = refund.refundNo;
                    Insert(trans, "YSReturnOrderEntry", ReturnEntryColumns, entry, false);
                }
            });
        }

        public int UpdateStatus(string table, string keyColumn, string key, string status)
        {
            return ExecuteNonQuery_Sale("update " + table + " set Sheet_status=@Sheet_status where " + keyColumn + "=@key",
                new[] { new SQLiteParameter("@Sheet_status", status), new SQLiteParameter("@key", key) });
        }

        void InsertOrderEntries(SQLiteTransaction trans, YSOrderEntity order)
        {
            foreach (var entry in order.orderItemVoList ?? new List<YSOrderEntryEntity>())
            {
                entry.orderId = order.orderId;
                Insert(trans, "YSOrderEntry", OrderEntryColumns, entry, false);
            }
        }

        static void Insert(SQLiteTransaction trans, string table, string[] columns, object entity, bool withStatus)
        {
            var cols = columns.Concat(withStatus ? new[] { "Sheet_status", "TransFlag" } : new string[0]).ToArray();
            var parameters = Parameters(columns, entity).ToList();
            if (withStatus)
            {
                parameters.Add(new SQLiteParameter("@Sheet_status", "0"));
                parameters.Add(new SQLiteParameter("@TransFlag", "0"));
            }
            ExecuteNonQuery_Sale("insert into " + table + " (" + string.Join(",", cols) + ") values (" + string.Join(",", cols.Select(c => "@" + c)) + ")", trans, parameters.ToArray());
        }

        static SQLiteParameter[] Parameters(string[] columns, object entity)
        {
            return columns.Select(c => new SQLiteParameter("@" + c, entity.GetType().GetProperty(c).GetValue(entity, null))).ToArray();
        }

        /// <summary>
        /// 写入失败时回滚并返回 false
        /// </summary>
        static bool InTransaction(Action<SQLiteTransaction> work)
        {
            SQLiteTransaction trans = GetTransaction_Sale();
            if (trans == null)
            {
                mutex.ReleaseMutex();
                return false;
            }
            try
            {
                work(trans);
                return CommitTransaction_Sale();
            }
            catch (Exception ex)
            {
                RollbackTransaction_Sale();
                PriroVex.LogRecorder.AddExceptionRec("YSOrderDao", "InTransaction", "", "有数订单保存失败", ex, "");
                return false;
            }
        }

        /// <summary>
        /// filters: 列名、值成对；值为空的条件不加
        /// </summary>
        static List<T> Read<T>(string table, string[] filters) where T : new()
        {
            var where = new List<string>();
            var parameters = new List<SQLiteParameter>();
            for (int i = 0; i < filters.Length; i += 2)
            {
                if (string.IsNullOrEmpty(filters[i + 1])) continue;
                where.Add(filters[i] + "=@" + filters[i]);
                parameters.Add(new SQLiteParameter("@" + filters[i], filters[i + 1]));
            }
            DataTable dt = ExecuteDataTable_Sale("select * from " + table + (where.Count > 0 ? " where " + string.Join(" and ", where) : ""), parameters.ToArray());
            var list = new List<T>();
            foreach (DataRow row in dt.Rows)
            {
                var item = new T();
                foreach (DataColumn col in dt.Columns)
                {
                    var prop = typeof(T).GetProperty(col.ColumnName);
                    if (prop == null || row[col] == DBNull.Value) continue;
                    object value = row[col];
                    if (prop.PropertyType == typeof(int)) value = BaseUtil.VarToInt(value);
                    else if (prop.PropertyType == typeof(double)) value = BaseUtil.VarToFloat(value);
                    else if (prop.PropertyType == typeof(string)) value = value.ToString();
                    prop.SetValue(item, value, null);
                }
                list.Add(item);
            }
            return list;
        }
    }
}
