/*
 * Exposes a WCF shop service whose list operations hand base data (staff, branches, currencies,
 * dictionaries, items and their colour, size, barcode, brand, class and picture rows, operators)
 * to clients. Every list method takes the same path: it checks the caller's key against flowId
 * through CipherHelper, asks the BaseInfoServ data layer for a DataSet from flowId, maps the first
 * table to entities, and returns them with the maxFlowId the data layer reported. Any failure in
 * either phase is logged and rethrown to the service's exception behaviour. Three string
 * operations simply forward to ShopSheetServ with no signature check. The class holds no fields,
 * so calls share no state and need no order.
 */
namespace MireLio.Realize.ShopService
{
    using MireLio.Contract.IShopService;
    using ElleRio.BaseInfo;
    using MireLio.BLL;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;

    using MireLio.Common;
    using System.ServiceModel.Activation;
    using Quanerel.Core;
    using MireLio.BLL.Shop;
    using MireLio.Realize.ErrorHandler;

    [ExceptionBehaviour(typeof(ExceptionHandler))]
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public partial class ShopWCFService : IShopWCFService
    {
        #region 基础资料下载

        // 店员实体列表
        public List<AssistantEntity> GetAssistantEntityList(int flowId, out int maxFlowId, string key, string branchId)
        {
            #region 验签
            // The signature check runs before any data access, so a request with a bad key never
            // reaches the database. Only an exception counts as failure. The return value of the
            // call is discarded.
            try
            {
                // The string checked is the decimal text of flowId, so the key is bound to the
                // requested starting value. For example, flowId 25 is checked as "25", and a key
                // made for 25 fails if the client sends 26.
                CipherHelper.ServiceDecrypt(key, flowId.ToString(), "YOUR_KEY");
            }
            catch (Exception e)
            {
                // A signature failure is logged with an empty method-name argument, and the method
                // name is put in the message text instead. The raw key is written into the log
                // together with flowId and branchId.
                LogProvider.WriterLog(typeof(ShopWCFService), "", string.Format("flowId={0},key={1},branchId={2}", flowId, key, branchId), "GetAssistantEntityList 签名错误" + e.Message, e.StackTrace);
                // Rethrowing leaves the method before maxFlowId is assigned. C# accepts this
                // because an out parameter only has to be set on paths that return normally.
                throw e;
            }
            #endregion

            // On every path that reaches the return statement, this variable has already been
            // replaced by the mapped rows from the query.
            List<AssistantEntity> list = new List<AssistantEntity>();
            try
            {
                // This query is scoped by branchId as well as flowId. The out value from this call
                // is the only assignment of maxFlowId, so the client's maxFlowId is exactly what
                // BaseInfoServ reports.
                DataSet ds = BaseInfoServ.GetAssistant(flowId, out maxFlowId, branchId);
                // Only the first table of the DataSet is mapped. A null DataSet, or one with no
                // tables, throws here, and the catch below logs and rethrows it.
                list = ds.Tables[0].ToEntityList<AssistantEntity>();

                // With debug logging on, the whole result list is written as text on every call,
                // so the log entry grows with the size of the result.
                if (Common.isDebug)
                {
                    LogProvider.WriterLog(typeof(ShopWCFService), "GetAssistantEntityList", string.Format("{0}={1}", "返回值:", list.ToArray().ToText<AssistantEntity>()));
                }
            }
            catch (Exception ex)
            {
                // The failure log records only flowId, even though the query also received
                // branchId.
                LogProvider.WriterLog(typeof(ShopWCFService), "GetAssistantEntityList", string.Format("{0}={1}", "flowId", flowId), ex.Message, ex.StackTrace);
                // The exception propagates to the handler named in the ExceptionBehaviour
                // attribute on the class.
                throw ex;
            }
            return list;
        }

        /// <summary>
        /// A pass-through to ShopSheetServ with no signature check and no try/catch. Whatever that
        /// call returns, null included, goes back to the client, and any exception propagates as
        /// is.
        /// </summary>
        public string GetSheetIdService(string Key)
        {
            string Status = "";
            Status = ShopSheetServ.GetSheetIdServ(Key);
            return Status;
        }

        /// <summary>
        /// Takes no input and performs no signature check. The result is whatever
        /// ShopSheetServ.GetSqlVersionService returns.
        /// </summary>
        public string GetSqlVersionService()
        {
            string Status = "";
            Status = ShopSheetServ.GetSqlVersionService();
            return Status;
        }

        /// <summary>
        /// The key goes straight to ShopSheetServ.GetVipPrintServ, unlike the list methods, which
        /// check a key against flowId here first. Exceptions are not caught or logged in this
        /// method.
        /// </summary>
        public string GetVipPrintService(string key)
        {
            string Status = "";
            Status = ShopSheetServ.GetVipPrintServ(key);
            return Status;
        }


        /// <summary>
        ///  获取门店信息列表
        /// </summary>
        /// <param name="flowId">序号</param>
        /// <param name="maxFlowId">最大序号</param>
        /// <param name="key">key信息</param>
        /// <param name="branchId">门店ID</param>
        public List<BranchEntity> GetBranchEntityList(int flowId, out int maxFlowId, string key, string branchId)
        {
            #region 验签
            BranchEntity BE = new BranchEntity();
            try
            {
                // The same fixed third argument and flowId-derived text are used as in every other
                // list method, so one key scheme covers the whole service.
                CipherHelper.ServiceDecrypt(key, flowId.ToString(), "YOUR_KEY");
            }
            catch (Exception e)
            {
                // This failure log carries only flowId and key, not branchId.
                LogProvider.WriterLog(typeof(ShopWCFService), "", string.Format("flowId={0},key={1}", flowId, key), "GetBranchEntityList 签名错误" + e.Message, e.StackTrace);
                throw e;
            }
            #endregion

            List<BranchEntity> list = new List<BranchEntity>();
            try
            {
                // The branch list is requested by flowId alone, so every caller gets the same
                // branch rows for a given flowId whatever branchId they send.
                DataSet ds = BaseInfoServ.GetBranch(flowId, out maxFlowId);
                list = ds.Tables[0].ToEntityList<BranchEntity>();
                // The debug dump happens inside the try block, so an error while turning the list
                // into text is logged and thrown as a query failure.
                if (Common.isDebug)
                {
                    LogProvider.WriterLog(typeof(ShopWCFService), "GetBranchEntityList", string.Format("{0}={1}", "返回值:", list.ToArray().ToText<BranchEntity>()));
                }

            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "GetBranchEntityList", string.Format("{0}={1}", "flowId", flowId), ex.Message, ex.StackTrace);
                throw ex;
            }

            return list;
        }

        /// <summary>
        /// 币种实体列表
        /// </summary>
        public List<CurrencyEntity> GetCurrencyEntityList(int flowId, out int maxFlowId, string key, string branchId)
        {
            #region 验签
            try
            {
                // The currency list goes through the same check. A key valid for one list method
                // is equally valid here for the same flowId.
                CipherHelper.ServiceDecrypt(key, flowId.ToString(), "YOUR_KEY");
            }
            catch (Exception e)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "", string.Format("flowId={0},key={1}", flowId, key), "GetCurrencyEntityList 签名错误" + e.Message, e.StackTrace);
                throw e;
            }
            #endregion

            List<CurrencyEntity> list = new List<CurrencyEntity>();
            try
            {
                // The currency query takes only flowId, and maxFlowId comes from this call.
                DataSet ds = BaseInfoServ.GetCurrency(flowId, out maxFlowId);
                list = ds.Tables[0].ToEntityList<CurrencyEntity>();

                if (Common.isDebug)
                {
                    LogProvider.WriterLog(typeof(ShopWCFService), "GetCurrencyEntityList", string.Format("{0}={1}", "返回值:", list.ToArray().ToText<CurrencyEntity>()));
                }
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "GetCurrencyEntityList", string.Format("{0}={1}", "flowId", flowId), ex.Message, ex.StackTrace);
                throw ex;
            }
            return list;
        }

        /// <summary>
        /// 字典实体列表
        /// </summary>
        public List<DictTableEntity> GetDictTableEntityList(int flowId, out int maxFlowId, string key, string branchId)
        {
            #region 验签
            try
            {
                // The dictionary list follows the same check-then-query sequence, and failures are
                // logged before being rethrown.
                CipherHelper.ServiceDecrypt(key, flowId.ToString(), "YOUR_KEY");
            }
            catch (Exception e)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "", string.Format("flowId={0},key={1}", flowId, key), "GetDictTableEntityList 签名错误" + e.Message, e.StackTrace);
                throw e;
            }
            #endregion

            List<DictTableEntity> list = new List<DictTableEntity>();
            try
            {
                // Dictionary rows are fetched by flowId alone. Their shape must match
                // DictTableEntity for the mapping on the next line to fill it.
                DataSet ds = BaseInfoServ.GetDictTable(flowId, out maxFlowId);
                list = ds.Tables[0].ToEntityList<DictTableEntity>();

                if (Common.isDebug)
                {
                    LogProvider.WriterLog(typeof(ShopWCFService), "GetDictTableEntityList", string.Format("{0}={1}", "返回值:", list.ToArray().ToText<DictTableEntity>()));
                }
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "GetDictTableEntityList", string.Format("{0}={1}", "flowId", flowId), ex.Message, ex.StackTrace);
                throw ex;
            }
            return list;
        }

        /// <summary>
        /// 商品实体列表
        /// </summary>
        public List<ItemEntity> GetItemEntityList(int flowId, out int maxFlowId, string key, string branchId)
        {
            #region 验签
            try
            {
                // The item list also has its signature checked against flowId only. branchId plays
                // no part in the check and only selects rows in the query below.
                CipherHelper.ServiceDecrypt(key, flowId.ToString(), "YOUR_KEY");
            }
            catch (Exception e)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "", string.Format("flowId={0},key={1},branchId={2}", flowId, key, branchId), "GetItemEntityList 签名错误" + e.Message, e.StackTrace);
                throw e;
            }
            #endregion

            List<ItemEntity> list = new List<ItemEntity>();
            try
            {
                // Items are branch-scoped: flowId and branchId both go to GetItem, which also
                // supplies maxFlowId.
                DataSet ds = BaseInfoServ.GetItem(flowId, out maxFlowId, branchId);
                list = ds.Tables[0].ToEntityList<ItemEntity>();

                if (Common.isDebug)
                {
                    LogProvider.WriterLog(typeof(ShopWCFService), "GetItemEntityList", string.Format("{0}={1}", "返回值:", list.ToArray().ToText<ItemEntity>()));
                }
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "GetItemEntityList", string.Format("{0}={1}", "flowId", flowId), ex.Message, ex.StackTrace);
                throw ex;
            }
            return list;
        }

        /// <summary>
        /// 商品颜色实体列表
        /// </summary>
        public List<ItemColorRnEntity> GetItemColorRnEntityList(int flowId, out int maxFlowId, string key, string branchId)
        {
            #region 验签
            try
            {
                // The colour relation list uses the same check, and its failure log includes
                // branchId.
                CipherHelper.ServiceDecrypt(key, flowId.ToString(), "YOUR_KEY");
            }
            catch (Exception e)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "", string.Format("flowId={0},key={1},branchId={2}", flowId, key, branchId), "GetItemColorRnEntityList 签名错误" + e.Message, e.StackTrace);
                throw e;
            }
            #endregion

            List<ItemColorRnEntity> list = new List<ItemColorRnEntity>();
            try
            {
                // Colour rows are selected by flowId and branchId.
                DataSet ds = BaseInfoServ.GetItemColorRn(flowId, out maxFlowId, branchId);
                list = ds.Tables[0].ToEntityList<ItemColorRnEntity>();

                if (Common.isDebug)
                {
                    LogProvider.WriterLog(typeof(ShopWCFService), "GetItemColorRnEntityList", string.Format("{0}={1}", "返回值:", list.ToArray().ToText<ItemColorRnEntity>()));
                }
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "GetItemColorRnEntityList", string.Format("{0}={1}", "flowId", flowId), ex.Message, ex.StackTrace);
                throw ex;
            }
            return list;
        }

        /// <summary>
        /// 商品尺码实体列表
        /// </summary>
        public List<ItemSizeRnEntity> GetItemSizeRnEntityList(int flowId, out int maxFlowId, string key, string branchId)
        {
            #region 验签
            try
            {
                // The size relation list uses the same check as the colour list above.
                CipherHelper.ServiceDecrypt(key, flowId.ToString(), "YOUR_KEY");
            }
            catch (Exception e)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "", string.Format("flowId={0},key={1},branchId={2}", flowId, key, branchId), "GetItemSizeRnEntityList 签名错误" + e.Message, e.StackTrace);
                throw e;
            }
            #endregion

            List<ItemSizeRnEntity> list = new List<ItemSizeRnEntity>();
            try
            {
                // Size rows are selected by flowId and branchId, like the colour rows.
                DataSet ds = BaseInfoServ.GetItemSizeRn(flowId, out maxFlowId, branchId);
                list = ds.Tables[0].ToEntityList<ItemSizeRnEntity>();

                if (Common.isDebug)
                {
                    LogProvider.WriterLog(typeof(ShopWCFService), "GetItemSizeRnEntityList", string.Format("{0}={1}", "返回值:", list.ToArray().ToText<ItemSizeRnEntity>()));
                }
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "GetItemSizeRnEntityList", string.Format("{0}={1}", "flowId", flowId), ex.Message, ex.StackTrace);
                throw ex;
            }
            return list;
        }

        /// <summary>
        /// 商品颜色尺码实体列表
        /// </summary>
        public List<ItemColorSizeRnEntity> GetItemColorSizeRnEntityList(int flowId, out int maxFlowId, string key, string branchId)
        {
            #region 验签
            try
            {
                // The colour-size list uses the same check. A failure here is logged with
                // branchId.
                CipherHelper.ServiceDecrypt(key, flowId.ToString(), "YOUR_KEY");
            }
            catch (Exception e)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "", string.Format("flowId={0},key={1},branchId={2}", flowId, key, branchId), "GetItemSizeRnEntityList 签名错误" + e.Message, e.StackTrace);
                throw e;
            }
            #endregion

            List<ItemColorSizeRnEntity> list = new List<ItemColorSizeRnEntity>();
            try
            {
                // Colour-size rows are selected by flowId and branchId, and maxFlowId reflects
                // this query only.
                DataSet ds = BaseInfoServ.GetItemColorSizeRn(flowId, out maxFlowId, branchId);
                list = ds.Tables[0].ToEntityList<ItemColorSizeRnEntity>();

                if (Common.isDebug)
                {
                    LogProvider.WriterLog(typeof(ShopWCFService), "GetItemColorSizeRnEntityList", string.Format("{0}={1}", "返回值:", list.ToArray().ToText<ItemColorSizeRnEntity>()));
                }
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "GetItemColorSizeRnEntityList", string.Format("{0}={1}", "flowId", flowId), ex.Message, ex.StackTrace);
                throw ex;
            }
            return list;
        }

        /// <summary>
        /// 获取商品门店信息列表
        /// </summary>
        public List<ItemBranchEntity> GetItemBranchEntityList(int flowId, out int maxFlowId, string key, string branchId)
        {
            #region 验签
            try
            {
                // The item-branch list uses the same check, with branchId included in the failure
                // log.
                CipherHelper.ServiceDecrypt(key, flowId.ToString(), "YOUR_KEY");
            }
            catch (Exception e)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "", string.Format("flowId={0},key={1},branchId={2}", flowId, key, branchId), "GetItemBranchEntityList 签名错误" + e.Message, e.StackTrace);
                throw e;
            }
            #endregion

            List<ItemBranchEntity> list = new List<ItemBranchEntity>();
            try
            {
                // Item-branch rows are filtered by the caller's branchId as well as flowId.
                DataSet ds = BaseInfoServ.GetItemBranch(flowId, out maxFlowId, branchId);
                list = ds.Tables[0].ToEntityList<ItemBranchEntity>();
                if (Common.isDebug)
                {
                    LogProvider.WriterLog(typeof(ShopWCFService), "GetItemBranchEntityList", string.Format("{0}={1}", "返回值:", list.ToArray().ToText<ItemBranchEntity>()));
                }

            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "GetItemBranchEntityList", string.Format("{0}={1}", "flowId", flowId), ex.Message, ex.StackTrace);
                throw ex;
            }
            return list;
        }

        /// <summary>
        /// 获取商品条码实体列表
        /// </summary>
        public List<ItemBarcodeEntity> GetItemBarcodeEntityList(int flowId, out int maxFlowId, string key, string branchId)
        {
            #region 验签
            try
            {
                // The barcode list uses the same check. Its failure log omits branchId.
                CipherHelper.ServiceDecrypt(key, flowId.ToString(), "YOUR_KEY");
            }
            catch (Exception e)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "", string.Format("flowId={0},key={1}", flowId, key), "GetItemBarcodeEntityList 签名错误" + e.Message, e.StackTrace);
                throw e;
            }
            #endregion

            List<ItemBarcodeEntity> list = new List<ItemBarcodeEntity>();
            try
            {
                // Barcodes are fetched by flowId alone.
                DataSet ds = BaseInfoServ.GetItemBarcode(flowId, out maxFlowId);
                list = ds.Tables[0].ToEntityList<ItemBarcodeEntity>();
                if (Common.isDebug)
                {
                    LogProvider.WriterLog(typeof(ShopWCFService), "GetItemBarcodeEntityList", string.Format("{0}={1}", "返回值:", list.ToArray().ToText<ItemBarcodeEntity>()));
                }
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "GetItemBarcodeEntityList", string.Format("{0}={1}", "flowId", flowId), ex.Message, ex.StackTrace);
                throw ex;
            }
            return list;
        }

        /// <summary>
        /// 获取商品条码单位实体列表
        /// </summary>
        public List<ItemBarcodeUnitEntity> GetItemBarcodeUnitEntityList(int flowId, out int maxFlowId, string key, string branchId)
        {
            #region 验签
            try
            {
                // The barcode-unit list uses the same check, and the failure is logged without
                // branchId.
                CipherHelper.ServiceDecrypt(key, flowId.ToString(), "YOUR_KEY");
            }
            catch (Exception e)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "", string.Format("flowId={0},key={1}", flowId, key), "GetItemBarcodeEntityList 签名错误" + e.Message, e.StackTrace);
                throw e;
            }
            #endregion

            List<ItemBarcodeUnitEntity> list = new List<ItemBarcodeUnitEntity>();
            try
            {
                // Barcode-unit rows are fetched by flowId alone, while the branch variant below
                // adds branchId.
                DataSet ds = BaseInfoServ.GetItemBarcodeUnit(flowId, out maxFlowId);
                list = ds.Tables[0].ToEntityList<ItemBarcodeUnitEntity>();

                if (Common.isDebug)
                {
                    LogProvider.WriterLog(typeof(ShopWCFService), "GetItemBarcodeUnitEntityList", string.Format("{0}={1}", "返回值:", list.ToArray().ToText<ItemBarcodeUnitEntity>()));
                }
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "GetItemBarcodeUnitEntityList", string.Format("{0}={1}", "flowId", flowId), ex.Message, ex.StackTrace);
                throw ex;
            }
            return list;
        }

        /// <summary>
        /// 获取商品条码单位门店实体列表
        /// </summary>
        public List<ItemBarcodeUnitBranchEntity> GetItemBarcodeUnitBranchEntityList(int flowId, out int maxFlowId, string key, string branchId)
        {
            #region 验签
            try
            {
                // The barcode-unit-branch list uses the same check. Its failure log shows flowId
                // and key only, although the query below is branch-scoped.
                CipherHelper.ServiceDecrypt(key, flowId.ToString(), "YOUR_KEY");
            }
            catch (Exception e)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "", string.Format("flowId={0},key={1}", flowId, key), "GetItemBarcodeBranchEntityList 签名错误" + e.Message, e.StackTrace);
                throw e;
            }
            #endregion

            List<ItemBarcodeUnitBranchEntity> list = new List<ItemBarcodeUnitBranchEntity>();
            try
            {
                // Barcode-unit-branch rows are selected by flowId and branchId.
                DataSet ds = BaseInfoServ.GetItemBarcodeUnitBranch(flowId, out maxFlowId, branchId);
                list = ds.Tables[0].ToEntityList<ItemBarcodeUnitBranchEntity>();

                if (Common.isDebug)
                {
                    LogProvider.WriterLog(typeof(ShopWCFService), "GetItemBarcodeUnitBranchEntityList", string.Format("{0}={1}", "返回值:", list.ToArray().ToText<ItemBarcodeUnitBranchEntity>()));
                }
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "GetItemBarcodeUnitBranchEntityList", string.Format("{0}={1}", "flowId", flowId), ex.Message, ex.StackTrace);
                throw ex;
            }
            return list;
        }


        /// <summary>
        /// 商品品牌实体列表
        /// </summary>
        public List<ItemBrandEntity> GetItemBrandEntityList(int flowId, out int maxFlowId, string key, string branchId)
        {
            #region 验签
            try
            {
                // The brand list uses the same check, and the failure log omits branchId.
                CipherHelper.ServiceDecrypt(key, flowId.ToString(), "YOUR_KEY");
            }
            catch (Exception e)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "", string.Format("flowId={0},key={1}", flowId, key), "GetItemBrandEntityList 签名错误" + e.Message, e.StackTrace);
                throw e;
            }
            #endregion

            List<ItemBrandEntity> list = new List<ItemBrandEntity>();
            try
            {
                // Brands are fetched by flowId alone.
                DataSet ds = BaseInfoServ.GetItemBrand(flowId, out maxFlowId);
                list = ds.Tables[0].ToEntityList<ItemBrandEntity>();

                if (Common.isDebug)
                {
                    LogProvider.WriterLog(typeof(ShopWCFService), "GetItemBrandEntityList", string.Format("{0}={1}", "返回值:", list.ToArray().ToText<ItemBrandEntity>()));
                }
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "GetItemBrandEntityList", string.Format("{0}={1}", "flowId", flowId), ex.Message, ex.StackTrace);
                throw ex;
            }
            return list;
        }

        /// <summary>
        /// 商品类别实体列表
        /// </summary>
        public List<ItemClsEntity> GetItemClsEntityList(int flowId, out int maxFlowId, string key, string branchId)
        {
            #region 验签
            try
            {
                // The class list uses the same check before its query.
                CipherHelper.ServiceDecrypt(key, flowId.ToString(), "YOUR_KEY");
            }
            catch (Exception e)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "", string.Format("flowId={0},key={1}", flowId, key), "GetItemClsEntityList 签名错误" + e.Message, e.StackTrace);
                throw e;
            }
            #endregion

            List<ItemClsEntity> list = new List<ItemClsEntity>();
            try
            {
                // Item classes are fetched by flowId alone.
                DataSet ds = BaseInfoServ.GetItemCls(flowId, out maxFlowId);
                list = ds.Tables[0].ToEntityList<ItemClsEntity>();

                if (Common.isDebug)
                {
                    LogProvider.WriterLog(typeof(ShopWCFService), "GetItemClsEntityList", string.Format("{0}={1}", "返回值:", list.ToArray().ToText<ItemClsEntity>()));
                }
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "GetItemClsEntityList", string.Format("{0}={1}", "flowId", flowId), ex.Message, ex.StackTrace);
                throw ex;
            }
            return list;
        }

        /// <summary>
        /// 商品图片实体列表
        /// </summary>
        public List<ItemPicEntity> GetItemPicEntityList(int flowId, out int maxFlowId, string key, string branchId)
        {
            #region 验签
            try
            {
                // The picture list uses the same check before its query.
                CipherHelper.ServiceDecrypt(key, flowId.ToString(), "YOUR_KEY");
            }
            catch (Exception e)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "", string.Format("flowId={0},key={1}", flowId, key), "GetItemPicEntityList 签名错误" + e.Message, e.StackTrace);
                throw e;
            }
            #endregion

            List<ItemPicEntity> list = new List<ItemPicEntity>();
            try
            {
                // Picture rows are fetched by flowId alone. With debug on, the whole mapped list,
                // including anything the picture entity holds, is written to the log.
                DataSet ds = BaseInfoServ.GetItemPic(flowId, out maxFlowId);
                list = ds.Tables[0].ToEntityList<ItemPicEntity>();

                if (Common.isDebug)
                {
                    LogProvider.WriterLog(typeof(ShopWCFService), "GetItemPicEntityList", string.Format("{0}={1}", "返回值:", list.ToArray().ToText<ItemPicEntity>()));
                }
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "GetItemPicEntityList", string.Format("{0}={1}", "flowId", flowId), ex.Message, ex.StackTrace);
                throw ex;
            }
            return list;
        }

        /// <summary>
        /// 操作员实体列表
        /// </summary>
        public List<OperatorEntity> GetOperatorEntityList(int flowId, out int maxFlowId, string key, string branchId)
        {
            #region 验签
            try
            {
                // The operator list uses the same check, and its failure log includes branchId.
                CipherHelper.ServiceDecrypt(key, flowId.ToString(), "YOUR_KEY");
            }
            catch (Exception e)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "", string.Format("flowId={0},key={1},branchId={2}", flowId, key, branchId), "GetOperatorEntityList 签名错误" + e.Message, e.StackTrace);
                throw e;
            }
            #endregion

            List<OperatorEntity> list = new List<OperatorEntity>();
            try
            {
                // Operators are selected by flowId and branchId, the same scoping as the staff
                // list at the top of the class.
                DataSet ds = BaseInfoServ.GetOperator(flowId, out maxFlowId, branchId);
                list = ds.Tables[0].ToEntityList<OperatorEntity>();

                if (Common.isDebug)
                {
                    LogProvider.WriterLog(typeof(ShopWCFService), "GetOperatorEntityList", string.Format("{0}={1}", "返回值:", list.ToArray().ToText<OperatorEntity>()));
                }
            }
            catch (Exception ex)
            {
                // Only flowId is recorded here, so matching an operator-query failure to a branch
                // needs the signature-stage log or outside context.
                LogProvider.WriterLog(typeof(ShopWCFService), "GetOperatorEntityList", string.Format("{0}={1}", "flowId", flowId), ex.Message, ex.StackTrace);
                throw ex;
            }
            // The list returned here is the mapped first table from the operator query. maxFlowId
            // was set by the same GetOperator call.
            return list;
        }


        #endregion
    }
}
