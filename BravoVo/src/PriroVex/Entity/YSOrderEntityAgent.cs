/*
 * Gathers locally stored orders that are still pending upload and marks each as sent afterwards.
 * GetToUploadEntityList reads YSOrder headers whose TransFlag is NULL or '0', loads the entry rows
 * of those same orders in one joined query, attaches each order's lines to its entity, and wraps
 * every order in a new agent. ResetUploadTransFlag sets TransFlag to '1' for the wrapped order,
 * which drops it from the pending query on the next call. orderId serves as the key both in the
 * entity and in the tables.
 */
using Quanerel.Core;
using CybeLix;
using DorraVik;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;

namespace PriroVex.Entity
{
    [NeedUpload(true), NeedSync(true), NeedResetFlagOnServer(false), NeedInsert(false), NeedUpdate(false), NeedDelete(false), IsBasicInfoEntity(false), ContainDetails(true), ApiClientType(typeof(YSClient))]
    public class YSOrderEntityAgent : EntityAgent<YSOrderEntity>
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="entity"></param>
        public YSOrderEntityAgent(YSOrderEntity entity)
            : base(entity)
        {
        }

        /// <summary>
        /// 显示名称
        /// </summary>
        public override string Name
        {
            // Fixed display text for this record type.
            get { return "有数订单"; }
        }

        /// <summary>
        /// 获得待上传远程的账单集合
        /// </summary>
        /// <returns>账单集合</returns>
        public override IList<EntityAgent> GetToUploadEntityList()
        {
            // Built as the concrete agent type and cast to the base type only on return.
            List<YSOrderEntityAgent> goodsList = new List<YSOrderEntityAgent>();
            try
            {
                SaleSQLBLL saleSqlBll = new SaleSQLBLL();
                // ifnull turns a NULL TransFlag into '0', so orders never flagged and orders
                // flagged '0' are both treated as pending; any other flag value, such as the '1'
                // set by ResetUploadTransFlag, excludes the order.
                string sql_1 = @"SELECT caution
                                          ,memberId
                                          ,orderBusinessStatus
                                          ,orderBusinessType
                                          ,orderFinishTime
                                          ,orderId
                                          ,orderRefundStatus
                                          ,orderSource
                                          ,orderStatus
                                          ,orderTime
                                          ,orderTotal
                                          ,payType
                                          ,payWay
                                          ,platformType
                                          ,poundageFee
                                          ,productCouponMoney
                                          ,recipientAddress
                                          ,recipientName
                                          ,recipientPhone
                                          ,shippingFee
                                          ,specifiedDeliveryTime
                                          ,terminalType
                                          ,thirdDaySeq
                                          ,thirdOrderId
                                          ,userId
                                          ,userPayMoney
                                          ,Sheet_status
                                          ,TransFlag
                                          ,shippingType
                                    FROM YSOrder  	   	
	                                where ifnull(TransFlag,'0')='0' ";
                // Search returns the header rows as a DataTable; the result is checked for null
                // before use below.
                DataTable dt_1 = saleSqlBll.Search(sql_1);
                // All entry rows for all pending orders come back from this one query, filtered by
                // the same TransFlag test through the join, so lines of already flagged orders are
                // not loaded.
                string sql_2 = @"SELECT Master.orderId
                                              ,changeOrderTag
                                              ,createTime
                                              ,dataType
                                              ,orderItemId
                                              ,originalPrice
                                              ,price
                                              ,productCode
                                              ,productId
                                              ,productName
                                              ,quantity
                                              ,sellPrice
                                              ,sendQuantity
                                              ,skuId
                                              ,skuName
                                              ,itemAmount
                                              ,thirdProductCode
                                              ,unit
                                              ,upcCode
                                  FROM YSOrderEntry Detail
	                            inner join YSOrder Master on Detail.orderId = Master.orderId
	                            where ifnull(Master.TransFlag,'0')='0' ";
                DataTable dt_2 = saleSqlBll.Search(sql_2);
                // A null or empty header table skips the loop, and the method returns an empty
                // list.
                if (dt_1 != null && dt_1.Rows.Count > 0)
                {
                    foreach (DataRow dr_1 in dt_1.Rows)
                    {
                        YSOrderEntity entity = new YSOrderEntity();
                        // Text columns use ToString, so a NULL cell becomes an empty string;
                        // integer and decimal columns go through BaseUtil.VarToInt and VarToFloat.
                        entity.caution = dr_1["caution"].ToString();
                        entity.memberId = dr_1["memberId"].ToString();
                        entity.orderBusinessStatus = BaseUtil.VarToInt(dr_1["orderBusinessStatus"]);
                        entity.orderBusinessType = BaseUtil.VarToInt(dr_1["orderBusinessType"]);
                        entity.orderFinishTime = dr_1["orderFinishTime"].ToString();
                        entity.orderId = dr_1["orderId"].ToString();
                        entity.orderRefundStatus = BaseUtil.VarToInt(dr_1["orderRefundStatus"]);
                        entity.orderSource = BaseUtil.VarToInt(dr_1["orderSource"]);
                        entity.orderStatus = BaseUtil.VarToInt(dr_1["orderStatus"]);
                        entity.orderTime = dr_1["orderTime"].ToString();
                        entity.orderTotal = BaseUtil.VarToFloat(dr_1["orderTotal"]);
                        entity.payType = BaseUtil.VarToInt(dr_1["payType"]);
                        entity.payWay = BaseUtil.VarToInt(dr_1["payWay"]);
                        entity.platformType = BaseUtil.VarToInt(dr_1["platformType"]);
                        entity.poundageFee = BaseUtil.VarToFloat(dr_1["poundageFee"]);
                        entity.productCouponMoney = BaseUtil.VarToFloat(dr_1["productCouponMoney"]);
                        entity.recipientAddress = dr_1["recipientAddress"].ToString();
                        entity.recipientName = dr_1["recipientName"].ToString();
                        entity.recipientPhone = dr_1["recipientPhone"].ToString();
                        entity.shippingFee = BaseUtil.VarToFloat(dr_1["shippingFee"]);
                        entity.specifiedDeliveryTime = dr_1["specifiedDeliveryTime"].ToString();
                        entity.terminalType = BaseUtil.VarToInt(dr_1["terminalType"]);
                        entity.thirdDaySeq = dr_1["thirdDaySeq"].ToString();
                        entity.thirdOrderId = dr_1["thirdOrderId"].ToString();
                        entity.userId = dr_1["userId"].ToString();
                        entity.userPayMoney = BaseUtil.VarToFloat(dr_1["userPayMoney"]);
                        entity.Sheet_status = dr_1["Sheet_status"].ToString();
                        entity.TransFlag = dr_1["TransFlag"].ToString();
                        // shippingType is converted from its string form, while the other integer
                        // columns pass the raw cell value to VarToInt.
                        entity.shippingType = BaseUtil.VarToInt(dr_1["shippingType"].ToString());
                        #region 表头表体集合赋值
                        if (dt_2 != null && dt_2.Rows.Count > 0)
                        {
                            // DataTable.Select filters the already loaded entry rows in memory by
                            // this order's id, e.g. for an order O1 only rows with orderId O1 are
                            // returned, so no query is issued per order.
                            DataRow[] drs_2 = dt_2.Select(string.Format(" orderId='{0}' ", entity.orderId));
                            if (drs_2 != null && drs_2.Length > 0)
                            {
                                // The line list is assigned only when at least one entry row
                                // matches; an order with no lines keeps whatever orderItemVoList
                                // the new entity started with.
                                entity.orderItemVoList = new List<YSOrderEntryEntity>();
                                foreach (DataRow dr_2 in drs_2)
                                {
                                    entity.orderItemVoList.Add(new YSOrderEntryEntity()
                                    {
                                        orderId = dr_2["orderId"].ToString(),
                                        changeOrderTag = BaseUtil.VarToInt(dr_2["changeOrderTag"]),
                                        createTime = dr_2["createTime"].ToString(),
                                        dataType = BaseUtil.VarToInt(dr_2["dataType"]),
                                        orderItemId = dr_2["orderItemId"].ToString(),
                                        originalPrice = BaseUtil.VarToFloat(dr_2["originalPrice"]),
                                        price = BaseUtil.VarToFloat(dr_2["price"]),
                                        productCode = dr_2["productCode"].ToString(),
                                        productId = dr_2["productId"].ToString(),
                                        productName = dr_2["productName"].ToString(),
                                        quantity = BaseUtil.VarToFloat(dr_2["quantity"]),
                                        sellPrice = BaseUtil.VarToFloat(dr_2["sellPrice"]),
                                        sendQuantity = BaseUtil.VarToFloat(dr_2["sendQuantity"]),
                                        skuId = dr_2["skuId"].ToString(),
                                        skuName = dr_2["skuName"].ToString(),
                                        itemAmount = BaseUtil.VarToFloat(dr_2["itemAmount"]),
                                        thirdProductCode = dr_2["thirdProductCode"].ToString(),
                                        unit = dr_2["unit"].ToString(),
                                        upcCode = dr_2["upcCode"].ToString()
                                    });
                                }
                            }
                        }
                        #endregion 表头表体集合赋值
                        // Each order gets its own new agent wrapping the entity just filled,
                        // independent of the agent this method was called on.
                        goodsList.Add(new YSOrderEntityAgent(entity));
                    }
                }
            }
            catch(Exception ex)
            {
                // Any exception from either query or from mapping is logged here, and the orders
                // already added before the failure are still returned, so a caller can receive a
                // partial list instead of an exception.
                LogRecorder.AddExceptionRec(this.GetType().Name, "GetToUploadEntityList", "", "获取待上传有数订单集合", ex, "");
            }
            return goodsList.Cast<EntityAgent>().ToList();
        }

        /// <summary>
        /// 复位上传标志
        /// </summary>
        public override void ResetUploadTransFlag()
        {
            // Skips the update when the order id text is empty, so no row is flagged on an empty
            // key.
            if (!string.IsNullOrEmpty(Entity.orderId.ToString()))
            {
                // Single quotes in the id are doubled so it stays one SQL string literal, e.g. A'B
                // is written as 'A''B'; setting TransFlag to '1' takes the order out of the
                // pending set read by GetToUploadEntityList.
                string sql = "update YSOrder set TransFlag = '1' where orderId='" + Entity.orderId.ToString().Replace("'", "''") + "'";
                SaleSQLBLL saleSqlBll = new SaleSQLBLL();
                saleSqlBll.RunSql(sql);
            }
        }

        /// <summary>
        /// 数据库主键字段名
        /// </summary>
        public override string PrimaryKeyFieldCode
        {
            // orderId is the key both as entity field and as database column, the same column the
            // join and the reset update use.
            get { return "orderId"; }
        }

        /// <summary>
        /// 数据库主键字段名
        /// </summary>
        public override string PrimaryKeyDbCode
        {
            get { return "orderId"; }
        }
    }
}
