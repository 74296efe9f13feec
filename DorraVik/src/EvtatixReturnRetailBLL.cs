using System;
using System.Data.SQLite;
using JalnoVo;
using MiraRen;
using Newtonsoft.Json;

namespace DorraVik
{
    /// <summary>
    /// 外卖平台退款单（本地 EvtatixReturnRetail 表，以退款单号去重）
    /// </summary>
    public class EvtatixReturnRetailBLL
    {
        /// <summary>
        /// 退款单是否已在本地保存
        /// </summary>
        public bool ExistEvtatixReturnRetail(string refundId)
        {
            return new EvtatixReturnRetailDao().ExistEvtatixReturnRetail(refundId);
        }

        /// <summary>
        /// 保存订单的退款单（orderRefundVo）
        /// </summary>
        public bool InsertEvtatixReturnRetail(EVTATIXRetail xddretail)
        {
            return new EvtatixReturnRetailDao().InsertEvtatixReturnRetail(xddretail);
        }
    }

    public class EvtatixReturnRetailDao : SQLiteHelper
    {
        public EvtatixReturnRetailDao()
        {
            CreateConnectionString_Sale();
            ExecuteNonQuery_Sale(@"create table if not exists EvtatixReturnRetail (
                                    refundId varchar(100) primary key not null,
                                    orderId varchar(100),
                                    type varchar(10),
                                    money numeric(14,2),
                                    foodDetail text,
                                    OperDate varchar(50),
                                    TransFlag char(1) not null default('0'))");
        }

        public bool ExistEvtatixReturnRetail(string refundId)
        {
            object count = ExecuteScalar_Sale("select count(1) from EvtatixReturnRetail where refundId=@refundId",
                new SQLiteParameter[] { new SQLiteParameter("@refundId", refundId) });
            return Convert.ToInt32(count) > 0;
        }

        public bool InsertEvtatixReturnRetail(EVTATIXRetail xddretail)
        {
            EVTATIXRefund refund = xddretail.orderRefundVo;
            return ExecuteNonQuery_Sale(@"insert into EvtatixReturnRetail (refundId,orderId,type,money,foodDetail,OperDate)
                                          values (@refundId,@orderId,@type,@money,@foodDetail,@OperDate)",
                new SQLiteParameter[] {
                    new SQLiteParameter("@refundId", refund.id),
                    new SQLiteParameter("@orderId", xddretail.id.ToString()),
                    new SQLiteParameter("@type", refund.type),
                    new SQLiteParameter("@money", refund.money.HasValue ? (object)refund.money.Value : DBNull.Value),
                    new SQLiteParameter("@foodDetail", refund.foodDetail == null ? null : JsonConvert.SerializeObject(refund.foodDetail)),
                    new SQLiteParameter("@OperDate", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"))
                }) > 0;
        }
    }
}
