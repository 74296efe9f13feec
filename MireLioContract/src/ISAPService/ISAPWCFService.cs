/*
 * Declares a WCF contract, with no web attributes, for pulling brand, category, item, unit and
 * delivery lists, stock records and sheets. Each list call takes a date string and returns a
 * second string through an out parameter, which WCF carries back in the reply.
 */
using ElleRio.BaseInfo;
using ElleRio.Sheet;
using ElleRio.Stock;
using System.Collections.Generic;
using System.ServiceModel;

namespace MireLio.Contract.ISAPService
{
    [ServiceContract] 
    public interface ISAPWCFService
    {
        #region 视图层

        /// <summary>
        /// ldt_newdate is sent in the request, and ret_maxdate comes back only in the reply.
        /// </summary>
        [OperationContract]
        List<ItemBrandEntity> GetItemBrandEntityList(string ldt_newdate, out string ret_maxdate);

        [OperationContract]
        List<ItemClsEntity> GetItemClsEntityList(string ldt_newdate, out string ret_maxdate);

        [OperationContract]
        List<ItemEntity> GetItemEntityList(string ldt_newdate, out string ret_maxdate);

        [OperationContract]
        List<UnitEntity> GetUnitEntityList(string ldt_newdate, out string ret_maxdate);

        [OperationContract]
        List<DeliveryEntity> GetDeliveryEntityList(string time, out string outtime);

        /// <summary>
        /// All three filters are plain strings, so any parsing or checking of them is left to the
        /// implementing service.
        /// </summary>
        [OperationContract]
        List<HQStock> GetHQStockEntityList(string wareHouseId,string itemId, string hashCode);

        /// <summary>
        /// errorKeys travels in both directions, so whatever value the service assigns reaches the
        /// caller.
        /// </summary>
        [OperationContract]
        void UpdateDateOnError(string TableName, string keys, ref string errorKeys);

        [OperationContract]
        List<StockEntity> GetSAPStockEntity();

        /// <summary>
        /// 获取SAP系统调拨单或退库单
        /// </summary>
        /// <param name="sheetType">取值（2-按调拨单；3-按退库单）</param>
        /// <param name="operDate">日期</param>
        [OperationContract]
        List<SheetEntity> GetSheetEntity(string sheetType,string operDate);

        #endregion
    }
}
