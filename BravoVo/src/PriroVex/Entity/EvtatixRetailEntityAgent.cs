/*
 * Collects completed delivery orders that have not been sent yet, together with their item lines,
 * from the local sales database. Each order is wrapped as an agent for upload, and an order can
 * later be marked as sent. GetToUploadEntityList runs one query for the qualifying order headers
 * and one for the item lines of all unsent orders, then matches the lines to each header in memory
 * by Id. Each returned entity already carries TransFlag "1", but the database row keeps its flag
 * until ResetUploadTransFlag writes '1' for that order's Id. Only that write stops the header
 * query from picking the order up again.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Quanerel.Core;
using CybeLix;

namespace PriroVex.Entity
{
    [ContainDetails(true)]
    [NeedDelete(false)]
    [NeedInsert(false)]
    [NeedUpdate(false)]
    [NeedUpload(true)]
    [NeedSync(true)]
    [IsBasicInfoEntity(false)]
    [NeedResetFlagOnServer(false)]
    [ApiClientType(typeof(EvtatixClient))]
    public class EvtatixRetailEntityAgent : EntityAgent<EvtatixRetailEntity>
    {
        public EvtatixRetailEntityAgent(EvtatixRetailEntity entity)
            : base(entity)
        {
        }
        public override string Name
        {
            get { return "外卖订单"; }
        }

        /// <summary>
        /// Builds a new list on each call and only reads through DorraVik.SaleSQLBLL.Search, so
        /// calling it does not change any flag in the database.
        /// </summary>
        public override IList<EntityAgent> GetToUploadEntityList()
        {
            List<EvtatixRetailEntityAgent> entityAgentList = new List<EvtatixRetailEntityAgent>();
            try
            {
                DorraVik.SaleSQLBLL sSQLBLL = new DorraVik.SaleSQLBLL();
                // Only headers whose TransFlag is NULL or '0' and whose Sheet_status is '2' are
                // read. A row with TransFlag NULL and Sheet_status '2' is selected, while one with
                // TransFlag '1' or Sheet_status '1' is not. A NULL specifiedDeliveryTime comes
                // back as an empty string.
                string masterSql = @"SELECT actPlatformFee,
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
                                        TransFlag,
                                        wmName,
                                        type
                                    FROM EvtatixRetail  	   	
	                                where ifnull(TransFlag,'0')='0' and Sheet_status='2' ";
                DataTable masterTable = sSQLBLL.Search(masterSql);

                // The item query filters on the header's TransFlag only, so it can return lines
                // for headers that the master query left out, and those lines are never matched
                // below.
                string detailSql = @"SELECT Detail.Id,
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
                                  FROM EvtatixRetailEntry Detail
	                            inner join EvtatixRetail Master on Detail.Id = Master.Id
	                            where ifnull(Master.TransFlag,'0')='0' ";
                DataTable detailTable = sSQLBLL.Search(detailSql);


                // When Search returns null or no qualifying headers, nothing is added and the
                // method returns an empty list.
                if (masterTable != null && masterTable.Rows.Count > 0)
                {
                    foreach (DataRow r in masterTable.Rows)
                    {
                        EvtatixRetailEntity entity = new EvtatixRetailEntity();
                        entity.actPlatformFee = BaseUtil.VarToFloat(r["actPlatformFee"]);
                        entity.actShopFee = BaseUtil.VarToFloat(r["actShopFee"]);
                        entity.caution = r["caution"].ToString();
                        entity.createDate = r["createDate"].ToString();
                        entity.distance = r["distance"].ToString();
                        // Convert.ToInt64 throws on a NULL id, and the catch below then ends the
                        // whole loop, so only the orders added before that row are returned.
                        entity.id = Convert.ToInt64(r["id"]);
                        entity.isThirdShipping = BaseUtil.VarToInt(r["isThirdShipping"]);
                        entity.originalPrice = BaseUtil.VarToFloat(r["originalPrice"]);
                        entity.packingFee = BaseUtil.VarToFloat(r["packingFee"]);
                        entity.packingNum = BaseUtil.VarToInt(r["packingNum"]);
                        // Unlike the BaseUtil conversions, a null or non-numeric payType is not
                        // defaulted: this row is skipped and the other orders are still collected.
                        int payType;
                        if (!int.TryParse(r["payType"].ToString(), out payType))
                        {
                            continue;
                        }
                        entity.payType = payType;
                        entity.platformServiceFee = BaseUtil.VarToFloat(r["platformServiceFee"]);
                        entity.recipientAddress = r["recipientAddress"].ToString();
                        entity.recipientName = r["recipientName"].ToString();
                        entity.recipientPhone = r["recipientPhone"].ToString();
                        entity.serialNumber = BaseUtil.VarToInt(r["serialNumber"]);
                        entity.shippingFee = BaseUtil.VarToFloat(r["shippingFee"]);
                        entity.shopReceiptAmount = BaseUtil.VarToFloat(r["shopReceiptAmount"]);
                        entity.specifiedDeliveryTime = r["specifiedDeliveryTime"].ToString();
                        entity.status = BaseUtil.VarToInt(r["status"]);
                        entity.taxerId = r["taxerId"].ToString();
                        entity.thirdDaySeq = r["thirdDaySeq"].ToString();
                        entity.thirdOrderId = r["thirdOrderId"].ToString();
                        entity.Total = BaseUtil.VarToFloat(r["Total"]);
                        entity.wmCode = r["wmCode"].ToString();
                        entity.Sheet_status = r["Sheet_status"].ToString();
                        // The outgoing copy is marked as sent whatever the stored value was, and
                        // the header query guarantees that value is NULL or '0'.
                        entity.TransFlag = "1";
                        entity.wmName = r["wmName"].ToString();
                        entity.type = r["type"].ToString();

                        if (detailTable != null && detailTable.Rows.Count > 0)
                        {
                            // Lines are found by filtering the preloaded item table on Id. For id
                            // 1001 the filter is Id='1001', which matches every item row joined to
                            // that header.
                            DataRow[] detailRows = detailTable.Select(string.Format(" Id='{0}' ", entity.id));
                            if (detailRows != null && detailRows.Length > 0)
                            {
                                // orderItems is only assigned when at least one line matches, so
                                // an order with no lines keeps whatever value the entity was
                                // constructed with.
                                entity.orderItems = new List<EvtatixRetailEntryEntity>();
                                foreach (DataRow dr in detailRows)
                                {
                                    EvtatixRetailEntryEntity detail = new EvtatixRetailEntryEntity();
                                    detail.Id = dr["Id"].ToString();
                                    detail.appFoodCode = dr["appFoodCode"].ToString();
                                    detail.boxNum = BaseUtil.VarToInt(dr["boxNum"]);
                                    detail.boxPrice = BaseUtil.VarToFloat(dr["boxPrice"]);
                                    detail.cartId = BaseUtil.VarToInt(dr["cartId"]);
                                    detail.foodName = dr["foodName"].ToString();
                                    detail.foodProperty = dr["foodProperty"].ToString();
                                    detail.price = BaseUtil.VarToFloat(dr["price"]);
                                    detail.quantity = BaseUtil.VarToInt(dr["quantity"]);
                                    detail.spec = dr["spec"].ToString();
                                    detail.unit = dr["unit"].ToString();

                                    entity.orderItems.Add(detail);
                                }
                            }
                        }

                        entityAgentList.Add(new EvtatixRetailEntityAgent(entity));
                    }

                }

            }
            catch (Exception err)
            {
                // Any failure is logged and swallowed, so the caller gets the agents built before
                // the error instead of an exception.
                LogRecorder.AddExceptionRec(GetType().Name, "GetToUploadEntityList", "", "获取待上传外卖订单集合", err, "");
            }

            // The typed list is cast to the base EntityAgent type that the override must return.
            return entityAgentList.Cast<EntityAgent>().ToList();
        }

        /// <summary>
        /// Writes TransFlag '1' for this entity's order Id, which drops that order out of the
        /// header query in GetToUploadEntityList. Item rows are not updated, but the item query
        /// filters on the header's flag, so they drop out as well.
        /// </summary>
        public override void ResetUploadTransFlag()
        {
            if (!string.IsNullOrEmpty(Entity.id.ToString()))
            {
                string hqlUpdateTransFlag = "update EvtatixRetail set TransFlag = '1' where Id='" + Entity.id.ToString() + "'";
                new DorraVik.SaleSQLBLL().RunSql(hqlUpdateTransFlag);
            }
        }

        /// <summary>
        /// Both the field name and the column name of the key are id, matching entity.id and the id
        /// column read in GetToUploadEntityList.
        /// </summary>
        public override string PrimaryKeyFieldCode
        {
            get { return "id"; }
        }

        public override string PrimaryKeyDbCode
        {
            get { return "id"; }
        }
    }

}
