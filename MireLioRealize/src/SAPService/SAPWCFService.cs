/*
 * Serves headquarters SAP data to WCF clients as typed entity lists. Each read asks a
 * business-layer service for a DataSet and maps table rows to entities with
 * XmlSendResult.ToEntityList. The base-info and delivery reads are incremental: the caller sends
 * the latest timestamp it holds as ldt_newdate and receives the newest timestamp in the returned
 * data through ret_maxdate, to send on the next call. Every catch rethrows, most of them after
 * logging the inputs and exception. When Common.Common.isDebug is set, several reads also log
 * their whole result.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MireLio.Common;
using MireLio.BLL.SAP;
using ElleRio;
using ElleRio.BaseInfo;
using ElleRio.Sheet;
using ElleRio.Stock;
using System.Configuration;
using MireLio.Realize.ErrorHandler;
using Quanerel.Core;
using MireLio.Contract.ISAPService;
using System.ServiceModel.Activation;

namespace MireLio.Realize.SAPService
{    
    /// <summary>
    /// Allowed rather than Required, so the service runs whether or not the host enables ASP.NET
    /// compatibility.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class SAPWCFService:ISAPWCFService
    {
        /// <summary>
        /// Gates the error log in UpdateDateOnError; it starts false.
        /// </summary>
        private bool isOpen=false;

        /// <summary>
        /// Read from appSettings WcfHashKey when the instance is created. GetHQStockEntityList
        /// hands it, with hashCode and itemId, to CipherHelper.ServiceDecrypt to accept or reject a
        /// call.
        /// </summary>
        private string key = System.Configuration.ConfigurationManager.AppSettings["WcfHashKey"];     //签名校验密匙
        
        /// <summary>
        /// 取品牌信息列表实体
        /// </summary>
        /// <param name="ldt_newdate">服务器存储的最新日期时间点</param>
        /// <param name="ret_maxdate">获取的数据中包含的最新的日期时间点</param>
        /// <returns>品牌信息列表实体</returns>
        public List<ItemBrandEntity> GetItemBrandEntityList(string ldt_newdate, out string ret_maxdate)
        {
            ItemBrandEntity bfe = new ItemBrandEntity();
            List<ItemBrandEntity> entitys = new List<ItemBrandEntity>();
            try
            {
                // The business call sets ret_maxdate. If that call throws, the catch rethrows, so
                // the caller never gets a timestamp without its data.
                DataSet ds = BaseInfoServ.GetItemBrand(ldt_newdate, out ret_maxdate);
                // Only the first table is mapped; any extra tables are ignored.
                entitys = XmlSendResult.ToEntityList<ItemBrandEntity>(ds.Tables[0]);
                if (Common.Common.isDebug)
                {
                    // The debug entry serialises every returned entity with XmlSendResult.ToText,
                    // so its size grows with the list.
                    LogProvider.WriterLog(typeof(SAPWCFService), "GetItemBrandEntityList", string.Format("{0}={1}", "返回值:"
                        ,XmlSendResult.ToText<ItemBrandEntity>(entitys.ToArray()))
                    , "", "");
                }
            }
            catch (Exception ex)
            {
                // The log records ldt_newdate, the start of the sync window that failed.
                LogProvider.WriterLog(typeof(SAPWCFService), "GetItemBrandEntityList", string.Format("{0}={1}", "ldt_newdate", ldt_newdate)
                , ex.Message, ex.StackTrace);
                throw ex;
            }
            return entitys;
        }

        /// <summary>
        /// 取商品类别信息列表实体
        /// </summary>
        /// <param name="ldt_newdate">服务器存储的最新日期时间点</param>
        /// <param name="ret_maxdate">获取的数据中包含的最新的日期时间点</param>
        /// <returns>商品类别信息列表实体</returns>
        public List<ItemClsEntity> GetItemClsEntityList(string ldt_newdate, out string ret_maxdate)
        {
            ItemClsEntity bfe = new ItemClsEntity();
            List<ItemClsEntity> entitys = new List<ItemClsEntity>();
            try
            {
                // Same timestamp handshake as GetItemBrandEntityList, applied to item classes.
                DataSet ds = BaseInfoServ.GetItemCls(ldt_newdate,out ret_maxdate);
                entitys = XmlSendResult.ToEntityList<ItemClsEntity>(ds.Tables[0]);
                if (Common.Common.isDebug)
                {
                    LogProvider.WriterLog(typeof(SAPWCFService), "GetItemClsEntityList", string.Format("{0}={1}", "返回值:"
                        , XmlSendResult.ToText<ItemClsEntity>(entitys.ToArray()))
                    , "", "");
                }
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(SAPWCFService), "GetItemClsEntityList", string.Format("{0}={1}", "ldt_newdate", ldt_newdate)
                , ex.Message, ex.StackTrace);
                throw ex;
            }
            return entitys;
        }

        /// <summary>
        /// 取商品信息列表实体
        /// </summary>
        /// <param name="ldt_newdate">服务器存储的最新日期时间点</param>
        /// <param name="ret_maxdate">获取的数据中包含的最新的日期时间点</param>
        /// <returns>商品信息列表实体</returns>
        public List<ItemEntity> GetItemEntityList(string ldt_newdate, out string ret_maxdate)
        {
            ItemEntity bfe = new ItemEntity();
            List<ItemEntity> entitys = new List<ItemEntity>();
            try
            {
                // Same handshake again, applied to items.
                DataSet ds = BaseInfoServ.GetItem(ldt_newdate,out ret_maxdate);
                entitys = XmlSendResult.ToEntityList<ItemEntity>(ds.Tables[0]);
                if (Common.Common.isDebug)
                {
                    LogProvider.WriterLog(typeof(SAPWCFService), "GetItemEntityList", string.Format("{0}={1}", "返回值:"
                        , XmlSendResult.ToText<ItemEntity>(entitys.ToArray()))
                    , "", "");
                }
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(SAPWCFService), "GetItemEntityList" ,string.Format("{0}={1}", "ldt_newdate",ldt_newdate)
                , ex.Message, ex.StackTrace);
                throw ex;
            }
            return entitys;
        }

        /// <summary>
        /// 取商品单位列表实体
        /// </summary>
        /// <param name="ldt_newdate">服务器存储的最新日期时间点</param>
        /// <param name="ret_maxdate">获取的数据中包含的最新的日期时间点</param>
        /// <returns>商品单位列表实体</returns>
        public List<UnitEntity> GetUnitEntityList(string ldt_newdate, out string ret_maxdate)
        {
            UnitEntity bfe = new UnitEntity();
            List<UnitEntity> entitys = new List<UnitEntity>();
            try
            {
                // Same handshake again, applied to units.
                DataSet ds = BaseInfoServ.GetUnit(ldt_newdate,out ret_maxdate);
                entitys = XmlSendResult.ToEntityList<UnitEntity>(ds.Tables[0]);
                if (Common.Common.isDebug)
                {
                    LogProvider.WriterLog(typeof(SAPWCFService), "GetUnitEntityList", string.Format("{0}={1}", "返回值:"
                        , XmlSendResult.ToText<UnitEntity>(entitys.ToArray()))
                    , "", "");
                }
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(SAPWCFService), "GetUnitEntityList", string.Format("{0}={1}", "ldt_newdate", ldt_newdate)
                , ex.Message, ex.StackTrace);
                throw ex;
            }
            return entitys;
        }

        /// <summary>
        /// 取配送单列表实体
        /// </summary>
        /// <param name="ldt_newdate">服务器存储的最新日期时间点</param>
        /// <param name="ret_maxdate">获取的数据中包含的最新的日期时间点</param>
        /// <returns>配送单列表实体</returns>
        public List<DeliveryEntity> GetDeliveryEntityList(string ldt_newdate, out string ret_maxdate)
        {
            List<DeliveryEntity> delis = new List<DeliveryEntity>();
            List<DeliveryEntryEntity> details = new List<DeliveryEntryEntity>();
            try
            {
            // The delivery query returns headers and lines as two tables. With any other table
            // count the list stays empty, while ret_maxdate keeps whatever the query set.
            DataSet ds = SAPSheetServ.GetDelivery(ldt_newdate, out ret_maxdate);
            if (ds != null && ds.Tables != null && ds.Tables.Count == 2)
            {
                DataTable dt = ds.Tables[0];
                DataTable dtsub = ds.Tables[1];
                delis = XmlSendResult.ToEntityList<DeliveryEntity>(dt);
                details = XmlSendResult.ToEntityList<DeliveryEntryEntity>(dtsub);
                foreach (DeliveryEntity deli in delis)
                {
                    // Lines join headers on SAPDocEntry, with both sides converted by
                    // BaseUtil.VarToStr before an ordinal string compare. Each header scans every
                    // line, so the work grows as headers times lines, and lines that match no
                    // header are not returned. E.g. headers 101 and 102 with lines for 101, 101
                    // and 103 give 101 two lines and 102 an empty list, and the 103 line is
                    // dropped.
                    deli.Details = details.FindAll(p => 
                        BaseUtil.VarToStr(deli.SAPDocEntry) == BaseUtil.VarToStr(p.SAPDocEntry)
                        );
                }
                }
            }
            catch (Exception ex)
            {
                // Logged under the name GetDeliveryList.
                LogProvider.WriterLog(typeof(SAPWCFService), "GetDeliveryList", string.Format("{0}={1}", "ldt_newdate", ldt_newdate)
                , ex.Message, ex.StackTrace);
                throw ex;
            }
            return delis;
        }

        /// <summary>
        /// 获取总部商品可用数量
        /// </summary>
        /// <param name="wareHouseId">仓库Id</param>
        /// <param name="itemId">商品Id</param>
        /// <param name="hashCode">校验码</param>
        /// <returns>商品可用数量</returns>
        /// <remarks>微信商城商品数量同步总部</remarks>
        public List<HQStock> GetHQStockEntityList(string wareHouseId, string itemId, string hashCode)
        {
            List<HQStock> stockQty = new List<HQStock>();
            try
            {
                // Data is read only when ServiceDecrypt accepts hashCode for this itemId under the
                // configured key. A rejected hash returns an empty list without logging or error.
                bool validate = CipherHelper.ServiceDecrypt(hashCode, itemId, key);
                if (validate)
                {
                    DataSet ds = SAPSheetServ.GetStockQty(wareHouseId, itemId);
                    // Exactly one table is expected; any other count leaves the list empty.
                    if (ds != null && ds.Tables != null && ds.Tables.Count == 1)
                    {
                        DataTable dt = ds.Tables[0];
                        stockQty = XmlSendResult.ToEntityList<HQStock>(dt);
                    }
                    if (Common.Common.isDebug)
                    {
                        LogProvider.WriterLog(typeof(SAPWCFService), "GetHQStockEntityList(获取可用数量)", string.Format("{0}={1}", "返回值:"
                            , XmlSendResult.ToText<HQStock>(stockQty.ToArray())), "", "");
                    }
                }
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(SAPWCFService), "GetHQStockEntityList", string.Format("{0}={1},{2}={3}",
                    "itemId", itemId, "wareHouseId", wareHouseId), ex.Message, ex.StackTrace);
                throw ex;
            }
            return stockQty;
        }

        #region 推送失败时更新线下基础信息的时间
        /// <summary>
        /// 推送失败时更新线下基础信息的时间
        /// </summary>
        public void UpdateDateOnError(string TableName, string keys, ref string errorKeys)
        {
            try
            {
                // errorKeys passes through by ref, so whatever the business layer writes there
                // reaches the caller.
                BaseInfoServ.UpdateDateOnError(TableName, keys, ref errorKeys);
            }
            catch (Exception ex)
            {
                // The exception is rethrown whether or not isOpen lets it be logged.
                if (isOpen)
                {
                    LogProvider.WriterLog(typeof(SAPWCFService), "UpdateDateOnError(推送失败时更新线下基础信息的时间)",
                        "", ex.Message, ex.StackTrace);
                }
                throw ex;
            }
        }
        #endregion

        #region 获取SAP库存数据
        /// <summary>
        /// 获取SAP库存数据
        /// </summary>
        /// <returns>SAP库存数据</returns>
        public List<StockEntity> GetSAPStockEntity()
        {
            List<StockEntity> results = new List<StockEntity>();
            try
            {
                DataSet ds = SAPSheetServ.GetStock();

                // A first table with no rows yields an empty list, not null.
                if (ds != null && ds.Tables != null && ds.Tables[0].Rows.Count > 0)
                {
                    DataTable dt = ds.Tables[0];
                    results = XmlSendResult.ToEntityList<StockEntity>(dt);
                }
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(SAPWCFService), "GetSAPStockEntity", "", ex.Message, ex.StackTrace);
                throw ex;
            }
            return results;
        }
        #endregion

        #region 获取SAP单据数据
        /// <summary>
        /// 获取SAP单据数据
        /// </summary>
        /// <param name="sheetType">单据类型</param>
        /// <param name="operDate">操作日期</param>
        /// <returns>SAP单据数据</returns>
        public List<SheetEntity> GetSheetEntity(string sheetType, string operDate)
        {
            List<SheetEntity> results = new List<SheetEntity>();
            try
            {
                // sheetType and operDate go to the business layer unchanged, and an empty first
                // table yields an empty list.
                DataSet ds = SAPSheetServ.GetSheet(sheetType, operDate);

                if (ds != null && ds.Tables != null && ds.Tables[0].Rows.Count > 0)
                {
                    DataTable dt = ds.Tables[0];
                    results = XmlSendResult.ToEntityList<SheetEntity>(dt);
                }
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(SAPWCFService), "GetSheetEntity", string.Format("{0}={1},{2}={3}"
                , "operDate", operDate, "sheetType", sheetType), ex.Message, ex.StackTrace);
                throw ex;
            }
            return results;
        }
        #endregion
    }
}
