/*
 * Exposes shop-side operations of a WCF service as one part of the partial ShopWCFService class.
 * Most methods pass their arguments straight to the business layer, mainly BaseInfoServ and in a
 * few cases ShopSheetServ, and return its result unchanged. Some wrap the call in try/catch, write
 * the method name, key inputs, message and stack trace through LogProvider.WriterLog, and then
 * rethrow; others rethrow without logging or have no handler at all. Several list methods turn the
 * first DataTable of a result into typed entities with XmlSendResult.ToEntityList. A few do their
 * own work: reading configuration for SAAS mode and the push-socket port, resolving the local IP,
 * decrypting request strings, and writing uploaded file chunks into the Log folder. The methods
 * share no instance state, so they can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MireLio.Contract.IShopService;
using System.ServiceModel.Activation;
using System.Data;
using ElleRio;
using ElleRio.BaseInfo;
using MireLio.BLL.Shop;
using MireLio.Common;
using System.Configuration;
using Sheet = ElleRio.Sheet;
using Stock = ElleRio.Stock;
namespace MireLio.Realize.ShopService
{
    /// <summary>
    /// 服务
    /// </summary>
    /// <remarks>无</remarks>
    public partial class ShopWCFService : IShopWCFService
    {
        /// <summary>
        /// Returns the O2O retail indent data set from ShopSheetServ unchanged. A failure is logged
        /// under the tag "wcf_RetailIndentInfo" with an empty parameter field, so O2OId is not in
        /// the log entry, and the exception is then rethrown to the caller.
        /// </summary>
        public System.Data.DataSet RetailIndentO2OInfo(string O2OId)
        {
            System.Data.DataSet ds = null;
            try
            {
                ds = ShopSheetServ.RetailIndentO2OInfo(O2OId);
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "wcf_RetailIndentInfo", "", ex.Message, ex.StackTrace);
                throw ex;
            }
            return ds;
        }

        /// <summary>
        /// Passes the Ids string to BaseInfoServ.updatePayment as it is, with no parsing, logging
        /// or handler here. The bool result and any exception go straight to the caller.
        /// </summary>
        public bool updatePayment(string Ids)
        {
            return BaseInfoServ.updatePayment(Ids);
        }

        /// <summary>
        /// Passes through to BaseInfoServ.TestPrintPriceTag. Whatever string it builds for the
        /// operator and branch is returned as is.
        /// </summary>
        public string TestPrintPriceTag(string operId, string BranchId)
        {
            return BaseInfoServ.TestPrintPriceTag(operId, BranchId);
        }

        /// <summary>
        /// Searches members by free text and maps each returned row to a VipMEntity through
        /// XmlSendResult.ToEntityList.
        /// </summary>
        public List<VipMEntity> GetVipByInputStr(string key)
        {
            List<VipMEntity> vipMlist = new List<VipMEntity>();
            try
            {
                DataTable dt = BaseInfoServ.GetVipByInputStr(key);
                // Rows are mapped only when a table with at least one row came back. A null table
                // or zero rows leaves the empty list created above, so "no match" reaches the
                // caller as an empty list rather than null.
                if (dt != null && dt.Rows.Count > 0)
                {
                    vipMlist = XmlSendResult.ToEntityList<VipMEntity>(dt);
                }
            }
            catch (Exception ex)
            {
                // The search text is logged under the label "VipId" whatever kind of input it was,
                // and the exception is then rethrown to the client.
                LogProvider.WriterLog(typeof(ShopWCFService), "GetVipByInputStr", string.Format("{0}={1}", "VipId", key), ex.Message, ex.StackTrace);
                throw ex;
            }
            return vipMlist;
        }

        /// <summary>
        /// Unlike GetVipByInputStr, this returns the raw table from BaseInfoServ. Its result
        /// replaces the empty table created above, so a null from BaseInfoServ reaches the caller
        /// as null.
        /// </summary>
        public DataTable GetVipOldByInputStr(string key)
        {
            DataTable dt = new DataTable();
            try
            {
                dt = BaseInfoServ.GetVipOldByInputStr(key);
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "GetVipOldByInputStr", string.Format("{0}={1}", "VipId", key), ex.Message, ex.StackTrace);
                throw ex;
            }
            return dt;
        }

        /// <summary>
        /// Returns the member id string that BaseInfoServ.CutoverVipInfo produces for the key. On
        /// failure the key is logged under "VipId" and the exception rethrown, so the caller never
        /// gets a partial id.
        /// </summary>
        public string CutoverVipInfo(string key)
        {
            string vipId;
            try
            {
                vipId = BaseInfoServ.CutoverVipInfo(key);
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "CutoverVipInfo", string.Format("{0}={1}", "VipId", key), ex.Message, ex.StackTrace);
                throw ex;
            }
            return vipId;
        }

        /// <summary>
        /// 盘点批次选择，批次查询
        /// </summary>
        /// <param name="operId"></param>
        /// <param name="beginDate"></param>
        /// <param name="endDate"></param>
        /// <param name="branchId"></param>
        /// <param name="sheetType"></param>
        /// <returns></returns>
        public DataTable GetBatchListByParam(string operId, string beginDate, string endDate, string branchId, string sheetType)
        {
            // The dates travel as plain strings and are not parsed or checked here. Their format
            // and the meaning of sheetType are left entirely to BaseInfoServ.
            return BaseInfoServ.GetBatchListByParam(operId, beginDate, endDate, branchId, sheetType);
        }

        /// <summary>
        ///保存盘点单
        /// </summary>
        /// <returns></returns>
        public bool SaveAndApproveStockTaking(Sheet.StockTaking stockTaking, List<Sheet.SheetDetail> itemAndItemQty)
        {
            // The catch only rethrows and writes no log, so exceptions reach the caller as if
            // there were no handler. The bool comes entirely from BaseInfoServ, which gets the
            // header and its detail lines together.
            try
            {
                return BaseInfoServ.SaveAndApproveStockTaking(stockTaking, itemAndItemQty);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 保存盘点单
        /// </summary>
        /// <returns></returns>
        public bool SaveAndApproveBriefStockTaking(Sheet.BriefStockTaking briefStockTaking, List<Sheet.SheetDetail> itemAndItemQty)
        {
            // Same save-and-approve pattern as SaveAndApproveStockTaking, using the
            // BriefStockTaking header type. It shares the SheetDetail line type with it.
            try
            {
                return BaseInfoServ.SaveAndApproveBriefStockTaking(briefStockTaking, itemAndItemQty);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 列表查询分店
        /// </summary>
        /// <param name="operId"></param>
        /// <param name="operBranchId"></param>
        /// <param name="BranchId"></param>
        /// <param name="sheetType"></param>
        /// <param name="searchParam"></param>
        /// <returns></returns>
        public DataTable GetDCBranchListByParam(string operId, string operBranchId, string BranchId, string sheetType,
            Dictionary<string, string> searchParam)
        {
            // The searchParam dictionary is forwarded untouched. Which keys it must hold, and what
            // an empty dictionary returns, is decided inside BaseInfoServ.
            try
            {
                return BaseInfoServ.GetDCBranchListByParam(operId, operBranchId, BranchId, sheetType, searchParam);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 选择要调入的分店代码
        /// </summary>
        /// <param name="BranchId"></param>
        /// <param name="SelectBranchId"></param>
        /// <param name="SelectBranchName"></param>
        /// <returns></returns>
        public DataTable GetTransferBranch(string BranchId, string SelectBranchId, string SelectBranchName)
        {
            // Forwards the current branch together with the id and name filters. Any filtering by
            // these values happens in BaseInfoServ, not here.
            try
            {
                return BaseInfoServ.GetTransferBranch(BranchId, SelectBranchId, SelectBranchName);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 供应商列表查询
        /// </summary>
        /// <param name="SelectSupplierId"></param>
        /// <param name="SelectSupplierName"></param>
        /// <returns></returns>
        public DataTable GetSupplierList(string SelectSupplierId, string SelectSupplierName)
        {
            // Id and name filters are forwarded as they are. Exceptions pass through the
            // rethrow-only catch without logging.
            try
            {
                return BaseInfoServ.GetSupplierList(SelectSupplierId, SelectSupplierName);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 询价单报价单模板查询
        /// </summary> 
        /// <param name="TemplateId"></param>
        /// <param name="TemplateName"></param>
        /// <returns></returns>
        public DataTable GetEnquiryTemplate(string TemplateId, string TemplateName)
        {
            // Template id and name are forwarded unchanged. The resulting table is returned
            // without any post-processing.
            try
            {
                return BaseInfoServ.GetEnquiryTemplate(TemplateId, TemplateName);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 保存询价单
        /// </summary>
        /// <param name="enquiryRequest"></param>
        /// <param name="itemAndItemQty"></param>
        /// <returns></returns>
        public bool SaveAndApproveEnquiryRequest(Sheet.EnquiryRequest enquiryRequest, List<Sheet.SheetDetail> itemAndItemQty)
        {
            // Saves and approves an enquiry header together with its SheetDetail lines in a single
            // BaseInfoServ call. The result is a bool with no extra message.
            try
            {
                return BaseInfoServ.SaveAndApproveEnquiryRequest(enquiryRequest, itemAndItemQty);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 保存盘点时判断批次
        /// </summary>
        /// <param name="batchId"></param>
        /// <returns></returns>
        public bool IsEffectiveBatch(string batchId)
        {
            // The validity decision for the batch id is made entirely by
            // BaseInfoServ.IsEffectiveBatch. This method adds no check of its own.
            try
            {
                return BaseInfoServ.IsEffectiveBatch(batchId);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 盘点单新增货号后【批次效期】判断
        /// </summary>
        /// <param name="batchId"></param>
        /// <param name="ItemId"></param>
        /// <returns></returns>
        public bool OnAddItemValidationeBatch(string batchId, string ItemId)
        {
            // Checks an item against a batch through BaseInfoServ. The answer is used after an
            // item is added to a stock-taking sheet.
            try
            {
                return BaseInfoServ.OnAddItemValidationeBatch(batchId, ItemId);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 零售订单列表显示
        /// </summary>
        /// <param name="searchParam"></param>
        /// <returns></returns>
        public DataTable GetVoucherListByParam(Dictionary<string, string> searchParam)
        {
            // Forwards the search dictionary unchanged. The shape of the returned table is defined
            // by BaseInfoServ.
            try
            {
                return BaseInfoServ.GetVoucherListByParam(searchParam);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 根据条件返回一个数据集
        /// </summary>
        /// <param name="searchParam"></param>
        /// <returns></returns>
        public DataTable GetTableBySql(Dictionary<string, string> searchParam)
        {
            // Only the dictionary is sent. Which query runs, and which keys are required, is
            // decided inside BaseInfoServ.GetTableBySql.
            try
            {
                return BaseInfoServ.GetTableBySql(searchParam);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 查询是否有询价单日结
        /// </summary>
        /// <param name="searchParam"></param>
        /// <returns></returns>
        public bool GetEnquiryRequestRecord(Dictionary<string, string> searchParam)
        {
            // Returns BaseInfoServ's bool for the given search dictionary without interpreting it.
            try
            {
                return BaseInfoServ.GetEnquiryRequestRecord(searchParam);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 零售订单会员余额查询
        /// </summary>
        /// <param name="selectParam"></param>
        /// <returns></returns>
        public DataTable GetVoucherTable(Dictionary<string, string> selectParam)
        {
            // Forwards selectParam unchanged. The caller receives the balance table exactly as
            // built by BaseInfoServ.
            try
            {
                return BaseInfoServ.GetVoucherTable(selectParam);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        ///<summary>
        ///订货单查询，根据供应商代码查询业务员
        ///</summary>
        /// <param name="supplierId"></param>
        /// <returns></returns>
        public string GetSupplierSalesman(string supplierId)
        {
            try
            {
                // Returns the salesman string for the supplier id as BaseInfoServ provides it.
                // What comes back when nothing matches is decided there.
                return BaseInfoServ.GetSupplierSalesman(supplierId);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        ///<summary>
        ///收货单
        ///</summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public string GetPurchaseOrderStatus(string Id)
        {
            try
            {
                // Returns the status string for the purchase order id unchanged. Its possible
                // values are defined by BaseInfoServ.
                return BaseInfoServ.GetPurchaseOrderStatus(Id);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 配方单配方查询
        /// </summary>
        /// <param name="Id"></param>
        /// <param name="BranchId"></param>
        /// <returns></returns>
        public DataTable GetBOM(string Id, string BranchId)
        {
            try
            {
                // Looks up the recipe by id, scoped to a branch, and returns the table unchanged.
                return BaseInfoServ.GetBOM(Id, BranchId);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 原因查询
        /// </summary>
        /// <param name="ReasonStr"></param>
        /// <returns></returns>
        public DataTable GetReturnReason(string ReasonStr)
        {
            try
            {
                // The reason filter string is passed through as it is.
                return BaseInfoServ.GetReturnReason(ReasonStr);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 配方单配方明细查询
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public DataTable GetBOMEntry(string Id)
        {
            try
            {
                // Unlike GetBOM, this looks up the entry lines by id only, with no branch
                // argument.
                return BaseInfoServ.GetBOMEntry(Id);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        ///<summary>
        ///保存组合单
        ///</summary>
        /// <param name="Pro"></param>
        /// <returns></returns>
        public string SaveAndApproveProcessing(Sheet.ProcessingEntity Pro)
        {
            try
            {
                // Returns a string rather than a bool. Whatever BaseInfoServ reports after saving
                // the ProcessingEntity is handed back untouched.
                return BaseInfoServ.SaveAndApproveProcessing(Pro);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 配送收货单提交
        /// </summary>
        /// <param name="deliveryReceiving"></param>
        /// <param name="sheetDetailList"></param>
        /// <returns></returns>
        public bool SaveAndApproveDeliveryReceiving(Sheet.DeliveryReceiving deliveryReceiving, List<Sheet.SheetDetail> sheetDetailList)
        {
            try
            {
                // Header and detail list are saved and approved in one BaseInfoServ call. A false
                // result or an exception both come straight from there.
                return BaseInfoServ.SaveAndApproveDeliveryReceiving(deliveryReceiving, sheetDetailList);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 供应商收货、退货单提交
        /// </summary>
        /// <param name="receivingNote"></param>
        /// <param name="sheetDetailList"></param>
        /// <param name="PurchasePriceFlag"></param>
        /// <returns></returns>
        public bool SaveAndApproveSupplierDeliveryReceiving(Sheet.ReceivingNote receivingNote, List<Sheet.SheetDetail> sheetDetailList, string PurchasePriceFlag)
        {
            try
            {
                // PurchasePriceFlag is a string passed through unchanged. How it affects pricing
                // of the received lines is decided in BaseInfoServ.
                return BaseInfoServ.SaveAndApproveSupplierDeliveryReceiving(receivingNote, sheetDetailList, PurchasePriceFlag);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 供应商收货、退货单提交
        /// </summary>
        /// <param name="returning"></param>
        /// <param name="sheetDetailList"></param>
        /// <returns></returns>
        public bool SaveAndApproveSupplierDeliveryReturning(Sheet.Returning returning, List<Sheet.SheetDetail> sheetDetailList)
        {
            try
            {
                // Supplier returns use the Returning header type but the same SheetDetail lines as
                // receiving.
                return BaseInfoServ.SaveAndApproveSupplierDeliveryReturning(returning, sheetDetailList);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 配送方退货单提交
        /// </summary>
        /// <param name="deliveryReturning"></param>
        /// <param name="sheetDetailList"></param>
        /// <returns></returns>
        public bool SaveAndApproveDeliveryReturning(Sheet.DeliveryReturning deliveryReturning, List<Sheet.SheetDetail> sheetDetailList)
        {
            try
            {
                // Forwards the delivery return header and its lines. Exceptions are rethrown
                // without logging.
                return BaseInfoServ.SaveAndApproveDeliveryReturning(deliveryReturning, sheetDetailList);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 描述：获得商品进货价
        /// </summary>
        /// <param name="sheetType"></param>
        /// <param name="supplierId"></param>
        /// <param name="branchId"></param>
        /// <param name="itemId"></param>
        /// <param name="barCode"></param>
        /// <returns></returns>
        public double GetItemPurchasePrice(string sheetType, string supplierId, string branchId, string itemId, string barCode)
        {
            try
            {
                // The price comes back as a double exactly as BaseInfoServ computes it, with no
                // rounding or default applied here. Either itemId or barCode may be what the
                // lookup keys on.
                return BaseInfoServ.GetItemPurchasePrice(sheetType, supplierId, branchId, itemId, barCode);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 调拨申请单提交
        /// </summary>
        /// <param name="transferRequest"></param>
        /// <param name="sheetDetailList"></param>
        /// <returns></returns>
        public bool SaveAndApproveTransferRequest(Sheet.TransferRequest transferRequest, List<Sheet.SheetDetail> sheetDetailList)
        {
            try
            {
                // The transfer request and its lines are forwarded together. The bool result is
                // returned unchanged.
                return BaseInfoServ.SaveAndApproveTransferRequest(transferRequest, sheetDetailList);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 要货申请单提交
        /// </summary>
        /// <param name="deliveryReturnRequest"></param>
        /// <param name="sheetDetailList"></param>
        /// <returns></returns>
        public bool SaveAndApproveDeliveryReturnRequest(Sheet.DeliveryReturnRequest deliveryReturnRequest, List<Sheet.SheetDetail> sheetDetailList)
        {
            try
            {
                // Forwards the DeliveryReturnRequest header and its lines in one call.
                return BaseInfoServ.SaveAndApproveDeliveryReturnRequest(deliveryReturnRequest, sheetDetailList);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 调拨单发出单提交，包括调拨单发出单提交、调拨配送单提交
        /// </summary>
        /// <param name="transferOut"></param>
        /// <param name="sheetDetailList"></param>
        /// <returns></returns>
        public bool SaveAndApproveTransferOut(Sheet.DeliveryMaster transferOut, List<Sheet.SheetDetail> sheetDetailList)
        {
            try
            {
                // Both kinds of transfer-out sheet named in the summary share the DeliveryMaster
                // header type and this single BaseInfoServ call.
                return BaseInfoServ.SaveAndApproveTransferOut(transferOut, sheetDetailList);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 调拨单接收单提交
        /// </summary>
        /// <param name="transferIn"></param>
        /// <param name="sheetDetailList"></param>
        /// <returns></returns>
        public bool SaveAndApproveTransferIn(Sheet.TransferIn transferIn, List<Sheet.SheetDetail> sheetDetailList)
        {
            try
            {
                // Receives the transfer-in header and its lines in one call and returns
                // BaseInfoServ's bool.
                return BaseInfoServ.SaveAndApproveTransferIn(transferIn, sheetDetailList);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        ///<summary>
        /// 库存变动单提交
        ///</summary>
        /// <param name="stockAdjust"></param>
        /// <param name="sheetDetailList"></param>
        /// <returns></returns>
        public bool SaveAndApproveStockAdjust(Stock.StockAdjust stockAdjust, List<Sheet.SheetDetail> sheetDetailList)
        {
            try
            {
                // StockAdjust comes from the Stock namespace alias, not from Sheet, while its
                // lines are still Sheet.SheetDetail.
                return BaseInfoServ.SaveAndApproveStockAdjust(stockAdjust, sheetDetailList);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 价格调整单提交
        /// </summary>
        /// <param name="priceAdjust"></param>
        /// <param name="itemBranchEntityList"></param>
        /// <returns></returns>
        public bool SaveAndApprovePriceAdjust(Sheet.PriceAdjust priceAdjust, List<ItemBranchEntity> itemBranchEntityList)
        {
            try
            {
                // Price adjustments carry ItemBranchEntity records rather than SheetDetail lines.
                // That list is forwarded together with the header.
                return BaseInfoServ.SaveAndApprovePriceAdjust(priceAdjust, itemBranchEntityList);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }






        /// <summary>
        /// 会员是否为首次存款
        /// </summary>
        /// <param name="vipId"></param>
        /// <returns></returns>
        public bool isFirstDeposit(string vipId)
        {
            bool isSuccess = false;
            try
            {
                // The answer comes only from BaseInfoServ.isFirstDeposit. A failure is rethrown
                // without logging, so the caller sees an exception rather than false.
                isSuccess = BaseInfoServ.isFirstDeposit(vipId);
            }
            catch (Exception ex)
            {
                isSuccess = false;
                throw ex;
            }
            return isSuccess;
        }
        /// <summary>
        /// 保存会员资金流向并更改余额
        /// </summary>
        /// <param name="vipCashFlow"></param>
        public void InsertVipCashFlowAndUpdateBalance(Sheet.VipCashFlowEntity vipCashFlow)
        {
            try
            {
                // Returns nothing. Success is shown only by the lack of an exception, and any
                // failure is rethrown without logging.
                BaseInfoServ.InsertVipCashFlowAndUpdateBalance(vipCashFlow);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 保存操作记录
        /// </summary>
        /// <param name="data"></param>
        /// <param name="BranchId"></param>
        /// <returns></returns>
        public bool WcfInsertUserLog(Dictionary<string, string> data, string BranchId)
        {
            // Exposes BaseInfoServ.InsertUserLog under the name WcfInsertUserLog. It has no
            // handler, so its exceptions reach the caller directly.
            return BaseInfoServ.InsertUserLog(data, BranchId);
        }

        /// <summary>
        /// 判断手机号是否重复
        /// </summary>
        /// <param name="vipId"></param>
        /// <param name="mobile"></param>
        /// <returns></returns>
        public bool IsExistMobile(string vipId, string mobile)
        {
            // vipId goes along with the mobile number, so BaseInfoServ can tell the member's own
            // number apart from another member's.
            return BaseInfoServ.IsExistMobile(vipId, mobile);
        }

        /// <summary>
        /// 统一后台会员卡类型
        /// </summary>
        /// <param name="vipClsCardFlag"></param>
        /// <returns></returns>
        public string GetVipClsCardFlagName(string vipClsCardFlag)
        {
            // Maps the card flag to its display name through BaseInfoServ. The string is returned
            // unchanged.
            return BaseInfoServ.GetVipClsCardFlagName(vipClsCardFlag);
        }


        /// <summary>
        /// 根据销售单号和仓位编码返回一个数据集 修改
        /// </summary>
        /// <param name="RetailId"></param>
        /// <param name="StorageId"></param>
        /// <returns></returns>
        public DataTable WcfSearchReturnRetail(string RetailId, string StorageId)
        {
            // Only the first table of the returned set is used. A null set or a set with no tables
            // yields a new empty DataTable with no columns, so callers should test Rows.Count
            // rather than null.
            DataSet ds = BaseInfoServ.SearchReturnRetail(RetailId, StorageId);
            DataTable dt = new DataTable();
            if (ds != null && ds.Tables.Count > 0)
            {
                dt = ds.Tables[0];
            }
            return dt;
        }

        /// <summary>
        /// 是否SAAS模式
        /// </summary>
        /// <returns></returns>
        public bool IsSAAS()
        {

            // Uses an exact, case-sensitive comparison. Only the value "true" turns SAAS mode on;
            // "True", " true" or a missing key (null) all give false.
            return ConfigurationManager.AppSettings["SAAS"] == "true";
        }

        /// <summary>
        /// 获取推送消息的SOCKET端口
        /// </summary>
        /// <returns></returns>
        public int GetSocketServerPost()
        {
            // Stays 0 whenever the port text cannot be parsed, so 0 is the "no port" result.
            int post = 0;
            // The setting must exist. Calling ToString on a missing entry throws instead of
            // returning a default.
            string ipPort = ConfigurationManager.AppSettings["WebSocketServerIpAddress"].ToString();
            // Takes the text after the last colon. For a value ending in ":9000", LastIndexOf
            // finds that colon, the substring is "9000", and the result is 9000. With no colon at
            // all, LastIndexOf is -1 and the whole string is parsed. A value ending in ":" gives
            // an empty string and 0.
            int.TryParse(ipPort.Substring(ipPort.LastIndexOf(":") + 1, ipPort.Length - ipPort.LastIndexOf(":") - 1), out  post);
            return post;
        }

        /// <summary>
        /// 获取推送消息的SOCKET服务器IP地址
        /// </summary>
        /// <returns></returns>
        public string GetSocketServerIp()
        {
            System.Net.IPHostEntry host;
            // Resolves this server's own host name, not the client's. The answer therefore depends
            // on where the service runs.
            string localHostName = System.Net.Dns.GetHostName();
            host = System.Net.Dns.GetHostByName(localHostName);
            // Only the first entry of the address list is returned, whatever order the resolver
            // gives. A host with several adapters reports just one address, and an empty list
            // makes the index throw.
            System.Net.IPAddress localaddr = host.AddressList[0];
            return localaddr.ToString();
        }

        /// <summary>
        /// 公共手机号是否重复
        /// </summary>
        /// <param name="custId"></param>
        /// <returns></returns>
        public bool IsExistMobileNum(string custId)
        {
            // The name speaks of mobile numbers, but the call delegates to
            // BaseInfoServ.IsExistCustId with the custId argument.
            return BaseInfoServ.IsExistCustId(custId);
        }

        /// <summary>
        /// 验证是否存在会员订单号
        /// </summary>
        /// <param name="SheetId">订单号</param>
        /// <param name="Amount">收银金额</param>
        /// <param name="VipId">会员号</param>
        /// <returns></returns>
        public string IsExistRetailId(string sheetId, double Amount, string VipId)
        {
            // Forwards sheet id, amount and member id. The meaning of the returned string is
            // defined by BaseInfoServ.IsExistRetailId.
            return BaseInfoServ.IsExistRetailId(sheetId, Amount, VipId);

        }

        /// <summary>
        /// 上传收银机版本号
        /// </summary>
        /// <param name="branchId"></param>
        /// <param name="posId"></param>
        /// <param name="currentVersion"></param>
        public void UpLoadPosVersion(string branchId, string posId, string currentVersion)
        {
            // Fire-and-forget upload of the POS version. There is no return value, and exceptions
            // propagate unlogged.
            BaseInfoServ.UpLoadPosVersion(branchId, posId, currentVersion);

        }

        /// <summary>
        /// 礼品券活动领券
        /// </summary>
        /// <param name="pGiftEntityList"></param>
        /// <returns></returns>
        public bool saveGiftTicketActivityEntry(List<PromotionGiftEntity> pGiftEntityList)
        {
            // The whole list of gift entries is handed over in one call, and the single bool
            // covers all of them.
            return BaseInfoServ.saveGiftTicketActivityEntry(pGiftEntityList);
        }

        /// <summary>
        /// 根据礼品券ID使用礼品券
        /// </summary>
        /// <param name="GiftList"></param>
        /// <param name="VipId"></param>
        public string GiftUseById(List<string> GiftList, string VipId)
        {
            // Uses every gift id in the list for the given member. The string returned by
            // BaseInfoServ is passed back unchanged.
            return BaseInfoServ.GiftUseById(GiftList, VipId);
        }

        /// <summary>
        /// 验证欠款权限
        /// </summary>
        /// <param name="vipId"></param>
        /// <param name="operId"></param>
        /// <returns></returns>
        public bool IsCredit(string vipId, string operId)
        {
            // The credit permission depends on both the member and the operator, and is decided by
            // BaseInfoServ.
            return BaseInfoServ.IsCredit(vipId, operId);
        }

        /// <summary>
        /// 获取礼品券"仓位编码+领取编码+年份的后三位+今天的天数(3位，不足补0)+五位累加数"
        /// </summary>
        /// <param name="sysId"></param>
        /// <param name="posId"></param>
        /// <param name="nowDate"></param>
        /// <returns></returns>
        public string NowMaxGiftId(string sysId, string posId, string nowDate)
        {
            string MaxGiftId = string.Empty;
            try
            {
                MaxGiftId = BaseInfoServ.NowMaxGiftId(sysId, posId, nowDate);
            }
            catch (Exception ex)
            {
                // The three inputs are logged joined by "=" without labels, in the order sysId,
                // posId, nowDate. The exception is then rethrown.
                LogProvider.WriterLog(typeof(ShopWCFService), "NowMaxGiftId", string.Format("{0}={1}={2}", sysId, posId, nowDate), ex.Message, ex.StackTrace);
                throw ex;
            }
            return MaxGiftId;
        }

        /// <summary>
        /// 获取零售门店
        /// </summary>
        /// <returns></returns>
        public DataTable GetRetailBranch()
        {
            DataTable dtBranch = new DataTable();
            try
            {
                // Passes string.Empty as the filter argument. What an empty filter selects is
                // decided in BaseInfoServ.GetRetailBranch.
                dtBranch = BaseInfoServ.GetRetailBranch(string.Empty);
            }
            catch (Exception ex)
            {
                // The log entry has no parameters because this method takes none. The exception is
                // rethrown after logging.
                LogProvider.WriterLog(typeof(ShopWCFService), "GetRetailBranch", "", ex.Message, ex.StackTrace);
                throw ex;
            }
            return dtBranch;
        }

        /// <summary>
        /// 验证分店是否有未处理单据
        /// </summary>
        /// <param name="BranchId"></param>
        /// <returns></returns>
        public bool WcfIsExistsNoUseSheet(string BranchId)
        {
            // Returns BaseInfoServ's answer for the branch with no handling here.
            return BaseInfoServ.WcfIsExistsNoUseSheet(BranchId);
        }

        /// <summary>
        /// 获取盟店结算金额
        /// </summary>
        /// <param name="banchId"></param>
        /// <param name="operId"></param>
        /// <returns></returns>
        public double GetAlliedShopSheetNeedPayAmt(string banchId, string operId)
        {
            // The amount is a double straight from BaseInfoServ. The parameter is spelled banchId
            // and passed on as the branch id.
            return BaseInfoServ.GetAlliedShopSheetNeedPayAmt(banchId, operId);
        }

        /// <summary>
        /// 获取配送零售价总额
        /// </summary>
        /// <param name="BranchId"></param>
        /// <param name="DestBranchId"></param>
        /// <param name="sheetDetailList"></param>
        /// <param name="SheetType"></param>
        /// <returns></returns>
        public double GetDeliveryAmtByList(string BranchId, string DestBranchId, List<Sheet.SheetDetail> sheetDetailList, string SheetType)
        {
            // Source branch, destination branch and sheet type are forwarded together with the
            // detail lines. BaseInfoServ totals the amount.
            return BaseInfoServ.GetDeliveryAmtByList(BranchId, DestBranchId, sheetDetailList, SheetType);
        }

        /// <summary>
        ///  查询该货品数量&零库存销售控制flag
        /// </summary>
        /// <param name="BranchId"></param>
        /// <param name="ItemId"></param>
        /// <param name="ActualQty"></param>
        /// <returns></returns>
        public bool GetNoStockFlag(string BranchId, string ItemId, double ActualQty)
        {
            // ActualQty goes along with the branch and item, so the flag can depend on the
            // quantity being sold.
            return BaseInfoServ.GetNoStockFlag(BranchId, ItemId, ActualQty);
        }

        /// <summary>
        /// 根据VIP、手机号、零售单号查询KeMai零售单表
        /// </summary>
        /// <param name="str"></param>
        /// <param name="VipId"></param>
        /// <returns></returns>
        public DataTable GetVipRetailIndentByStr(string str, out string VipId)
        {
            // VipId is an out parameter assigned inside BaseInfoServ. The caller receives both the
            // table and the member id found from the search string.
            return BaseInfoServ.GetVipRetailIndentByStr(str, out VipId);
        }

        /// <summary>
        /// 根据零售单号查询充值金额
        /// </summary>
        /// <param name="SheetId"></param>
        /// <returns></returns>
        public DataTable GetRetailByDeposit(string SheetId)
        {
            // Forwards the sheet id and returns the table unchanged.
            return BaseInfoServ.GetRetailByDeposit(SheetId);
        }

        /// <summary>
        /// 查询门店会员存款流水
        /// </summary>
        /// <param name="BranchId"></param>
        /// <param name="str"></param>
        /// <param name="dtStart"></param>
        /// <param name="dtEnd"></param>
        /// <returns></returns>
        public DataTable GetVipDepositFlow(string BranchId, string str, string dtStart, string dtEnd)
        {
            // The start and end dates are strings passed on without parsing. The search text str
            // is forwarded together with the branch.
            return BaseInfoServ.GetVipDepositFlow(BranchId, str, dtStart, dtEnd);
        }
        /// <summary>
        /// 退单时验证是否存在充值单
        /// </summary>
        /// <param name="SheetId"></param>
        /// <returns></returns>
        public bool CheckHasDepositBySheetId(string SheetId)
        {
            // Returns BaseInfoServ's bool for the sheet id directly.
            return BaseInfoServ.CheckHasDepositBySheetId(SheetId);
        }

        /// <summary>
        /// 获取配送机构的收银员数据
        /// </summary>
        /// <param name="BranchId">门店编码</param>
        /// <param name="StorageId"></param>
        /// <param name="DutyTime"></param>
        /// <param name="OperId">操作员</param>
        /// <returns></returns>
        public DataSet GetUserClassInfo(string BranchId, string StorageId, string DutyTime, string OperId)
        {
            // Returns the whole DataSet, not just its first table. Callers pick the tables they
            // need.
            return BaseInfoServ.GetUserClassInfo(BranchId, StorageId, DutyTime, OperId);
        }


        /// <summary>
        /// 根据会员VIP代码查询该会员的会员卡默认优惠类型和优惠折扣
        /// </summary>
        /// <param name="VipId"></param>
        /// <returns></returns>
        public Dictionary<string, string> VipProInfoById(string VipId)
        {
            // Returns the dictionary built by BaseInfoServ for the member without copying or
            // changing it.
            return BaseInfoServ.VipProInfoById(VipId);
        }


        /// <summary>
        /// 查询是否MultiVersion版
        /// </summary>
        /// <returns></returns>
        public string ServerMultiVersion_Type()
        {
            // Returns the version-type string as BaseInfoServ reports it.
            return BaseInfoServ.ServerMultiVersion_Type();
        }

        /// <summary>
        /// 自动补货 档案列表
        /// </summary>
        /// <returns></returns>
        public DataTable GetAutoReplementList(string BranchId, string Mode, string BeginDate, string EndDate)
        {
            // Mode and the date strings are forwarded unchanged.
            return BaseInfoServ.GetAutoReplementList(BranchId, Mode, BeginDate, EndDate);
        }

        /// <summary>
        /// 获取服务器端推送的公告
        /// </summary>
        /// <param name="BranchId"></param>
        /// <param name="MaxFlowId"></param>
        /// <returns></returns>
        public DataTable GetBulletinContent(string BranchId, int MaxFlowId)
        {
            // MaxFlowId is sent as an int together with the branch. How it limits the returned
            // bulletins is decided in BaseInfoServ.
            return BaseInfoServ.GetBulletinContent(BranchId, MaxFlowId);
        }

        /// <summary>
        /// 计算VIP日限量
        /// </summary>
        /// <param name="ItemId"></param>
        /// <param name="Barcode"></param>
        /// <param name="ColorId"></param>
        /// <param name="SizeId"></param>
        /// <param name="VipId"></param>
        /// <param name="PromotionId"></param>
        /// <param name="VipDayLimitNum"></param>
        /// <param name="VipMonthLimitNum"></param>
        public void GetVipDayMonthRetailNum(string ItemId, string Barcode, string ColorId, string SizeId, string VipId, string PromotionId, ref double VipDayLimitNum, ref double VipMonthLimitNum)
        {
            // Both limit values are passed by ref. Whatever BaseInfoServ writes into them flows
            // back to the caller through the same variables.
            BaseInfoServ.GetVipDayMonthRetailNum(ItemId, Barcode, ColorId, SizeId, VipId, PromotionId, ref VipDayLimitNum, ref VipMonthLimitNum);
        }

        /// <summary>
        /// 获取支付类型
        /// </summary>
        public List<string> GetPosPayMentList()
        {
            // Returns the list of payment type strings unchanged.
            return BaseInfoServ.GetPosPayMentList();
        }

        /// <summary>
        /// 把sqlStr数据通过签名等形式提交给WCF，保证数据传输的安全性
        /// </summary>
        /// <param name="sqlStr"></param>
        /// <returns></returns>
        public DataSet GetFirstTranToXml(string sqlStr)
        {
            // The request text is decrypted with StreamUtil.Decrypt, and only the decrypted text
            // reaches BaseInfoServ. Any exception from decryption or the query propagates without
            // logging.
            string de_str = Quanerel.Core.StreamUtil.Decrypt(sqlStr, "YOUR_KEY");
            return BaseInfoServ.GetFirstTranToXml(de_str);
        }
        /// <summary>
        /// 会员结算
        /// </summary>
        /// <param name="VipSettleXml"></param>
        /// <returns></returns>
        public bool VipSettleExec(System.Xml.Linq.XElement VipSettleXml)
        {
            // Hands the settlement XElement to BaseInfoServ as is. It is not checked here.
            return BaseInfoServ.VipSettleExec(VipSettleXml);
        }

        /// <summary>
        /// 会员存款
        /// </summary>
        /// <param name="depositObj"></param>
        /// <returns></returns>
        public bool UploadDeposit(DepositEntity depositObj)
        {
            // Uploads the deposit entity and returns BaseInfoServ's bool with no handling.
            return BaseInfoServ.UploadDeposit(depositObj);
        }

        /// <summary>
        /// 提交收货单
        /// </summary>
        /// <param name="BranchId"></param>
        /// <param name="POSStorageId">收银机配置的仓库</param>
        /// <param name="OperId">操作员ID</param>
        /// <param name="dic">key:客户Id,value:领用数量</param>
        /// <returns></returns>
        public bool ItemReceive(string BranchId, string POSStorageId, string OperId, Dictionary<string, double> dic)
        {
            bool isSuccess = false;
            try
            {
                // The dictionary of quantities is forwarded unchanged, and the bool comes from
                // BaseInfoServ.
                isSuccess = BaseInfoServ.ItemReceive(BranchId, POSStorageId, OperId, dic);
            }
            catch (Exception ex)
            {
                // Logs branch, storage and operator joined by "=", but not the dictionary
                // contents. The exception is then rethrown.
                LogProvider.WriterLog(typeof(ShopWCFService), "ItemReceive", string.Format("{0}={1}={2}", BranchId, POSStorageId, OperId), ex.Message, ex.StackTrace);
                throw ex;
            }
            return isSuccess;
        }
        /// <summary>
        /// 调拨入库单是否存在已审核数据，如果存在直接关单，如果不存在就报错返回数据
        /// </summary>
        /// <param name="deliveryId"></param>
        /// <returns></returns>
        public bool ExistsApproveReceiving(string deliveryId)
        {
            bool exists = false;
            // Returns BaseInfoServ's result for the delivery id with no logging or handler.
            exists = BaseInfoServ.ExistsApproveReceiving(deliveryId);
            return exists;
        }


        /// <summary>
        /// 从WCF服务器端上传文件
        /// </summary>
        /// <param name="fileInfo"></param>
        /// <returns></returns>
        public string UpLoadFileInfo(ElleRio.BaseInfo.CustomFileInfo fileInfo)
        {
            // Stays "" until MapPath succeeds. If that step fails, the log entry shows only the
            // file name.
            string path = "";
            try
            {
                // The target is the Log folder under the application root. The trailing backslash
                // makes the prefix check below match only whole directory names.
                path = System.Web.Hosting.HostingEnvironment.MapPath("~/") + "Log\\";
                string logDir = System.IO.Path.GetFullPath(path);
                // GetFullPath after Combine resolves "..", "." and rooted names, so the check that
                // follows sees the real destination.
                string fullName = System.IO.Path.GetFullPath(System.IO.Path.Combine(logDir, fileInfo.Name));
                // The name must resolve to a file inside the Log folder. For example, "..\\x.txt"
                // resolves to the parent folder and fails the prefix test. An empty name or "."
                // resolves to the folder itself, which the length test rejects. Both throw
                // ArgumentException, which the catch below logs.
                if (!fullName.StartsWith(logDir, StringComparison.OrdinalIgnoreCase) || fullName.Length == logDir.Length)
                {
                    throw new ArgumentException("文件名无效：" + fileInfo.Name);
                }
                // OpenOrCreate keeps any existing content. Chunks sent in successive calls build
                // up one file, and bytes outside the range written now stay as they were.
                System.IO.FileStream fs = new System.IO.FileStream(fullName, System.IO.FileMode.OpenOrCreate);
                long offset = fileInfo.OffSet;
                System.IO.BinaryWriter BW = new System.IO.BinaryWriter(fs, Encoding.UTF8);
                // The offset is cast to int and counted from the start of the file, so each chunk
                // lands at the position the caller gives.
                BW.Seek((int)offset, System.IO.SeekOrigin.Begin);
                BW.Write(fileInfo.SendByte);
                // After writing, OffSet is set to the total file length and the buffer is cleared.
                // For example, a first 4096-byte chunk at offset 0 on a new file sets OffSet to
                // 4096 for the next chunk.
                fileInfo.OffSet = fs.Length;
                fileInfo.SendByte = null;
                BW.Close();
                fs.Close();
            }
            catch (Exception ex)
            {
                // Every exception is logged here and not rethrown, including a rejected file name.
                // The method returns the folder path either way, so the return value does not tell
                // success from failure.
                MireLio.Common.LogProvider.WriterLog(typeof(ShopWCFService), "UpLoadFileInfo", "文件路径：" + path + fileInfo.Name, ex.Message, ex.StackTrace);
            }
            return path;
        }

        /// <summary>
        /// 插入日志记录
        /// </summary>
        /// <param name="list">日志记录集合</param>
        /// <param name="key">MD5签名</param>
        /// <returns>日志记录集合</returns>
        public List<ElleRio.BaseInfo.SysLogEntity> InsertSysLogEntity(List<ElleRio.BaseInfo.SysLogEntity> list, string key)
        {
            List<ElleRio.BaseInfo.SysLogEntity> logList = null;
            try
            {
                // key is not passed to BaseInfoServ and is not checked in this method. It appears
                // only in the log text when insertion fails.
                logList = BaseInfoServ.InsertSysLogEntity(list);
            }
            catch (Exception ex)
            {
                // Logged with an empty method tag and a fixed prefix naming InsertSysLogEntity
                // whatever the real cause, then rethrown.
                LogProvider.WriterLog(typeof(ShopWCFService), "", string.Format("list={0},key={1}", list.Select(t => t.FlowId), key), "InsertSysLogEntity 签名错误" + ex.Message, ex.StackTrace);
                throw ex;
            }
            return logList;
        }


        /// <summary>
        /// 获取SYSPOSTEMPLATEDESIGN模板打印设置表
        /// </summary>
        /// <returns>数据集合</returns>
        public List<ElleRio.BaseInfo.POSTemplatePicEntity> GetPOSTemplatePicEntityList(int flowId, out int maxFlowId, string key, string branchId)
        {
            try
            {
                //解密
                Quanerel.Core.CipherHelper.ServiceDecrypt(key, flowId.ToString(), "YOUR_KEY");
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "", string.Format("flowId={0},key={1}", flowId, key), "GetPOSTemplateEntityList 签名错误" + ex.Message, ex.StackTrace);
                throw ex;
            }
            List<ElleRio.BaseInfo.POSTemplatePicEntity> entityList = new List<ElleRio.BaseInfo.POSTemplatePicEntity>();
            try
            {

                // maxFlowId is assigned inside BaseInfoServ. Only the first table is mapped, so a
                // null set or one with no tables throws into the catch below.
                DataSet ds = BaseInfoServ.GetSysPOSTemplatePic(flowId, out maxFlowId);
                entityList = XmlSendResult.ToEntityList<ElleRio.BaseInfo.POSTemplatePicEntity>(ds.Tables[0]);
                // In debug mode the full serialized entity list is written to the log. For large
                // template pictures this can be a lot of text.
                if (Common.Common.isDebug)
                {
                    LogProvider.WriterLog(typeof(ShopWCFService), "GetPOSTemplatePicEntityList", string.Format("{0}={1}", "返回值:", XmlSendResult.ToText<ElleRio.BaseInfo.POSTemplatePicEntity>(entityList.ToArray())), "", "");
                }
            }
            catch (Exception ex)
            {
                // The second failure path logs only flowId, not the key, and then rethrows.
                LogProvider.WriterLog(typeof(ShopWCFService), "GetPOSTemplatePicEntityList", string.Format("{0}={1}", "flowId", flowId), ex.Message, ex.StackTrace);
                throw ex;
            }
            return entityList;
        }

        /// <summary>
        /// 获取POS上班时间
        /// </summary>
        /// <returns></returns>
        public DataTable GetDutyTimeBeginEndDate(string BeginDutyTime, string EndDutyTime, string OperId, string BranchId)
        {
            // The duty time strings, operator and branch are forwarded unchanged.
            return BaseInfoServ.GetDutyTimeBeginEndDate(BeginDutyTime, EndDutyTime, OperId, BranchId);
        }

        /// <summary>
        /// 验证是否被关联
        /// </summary>
        /// <param name="sheetType"></param>
        /// <param name="voucherId"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        public bool IsPosVoucherHasQuote(string sheetType, string voucherId, ref string msg)
        {
            // msg is passed by ref, so any text BaseInfoServ sets comes back to the caller next to
            // the bool.
            return BaseInfoServ.IsPosVoucherHasQuote(sheetType, voucherId, ref msg);
        }

        /// <summary>
        /// 判断是否生成负零售单
        /// </summary>
        /// <param name="sheetId"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        public bool GetRedStateFlag(string sheetId, ref string msg)
        {
            // Same ref message pattern as IsPosVoucherHasQuote. The caller reads msg together with
            // the bool.
            return BaseInfoServ.GetRedStateFlag(sheetId, ref msg);
        }

        /// <summary>
        /// 支付宝申请退款
        /// </summary>
        /// <param name="SheetId"></param>
        /// <param name="PayType"></param>
        /// <returns></returns>
        public List<ZFBRetailEntryEntity> GetZFBRetailEntry(string SheetId, string PayType)
        {
            List<ZFBRetailEntryEntity> entityList = new List<ZFBRetailEntryEntity>();
            try
            {
                // Table 0 is required. A null set or a set with no tables throws, which is logged
                // with SheetId and rethrown.
                DataSet ds = BaseInfoServ.GetZFBRetailEntry(SheetId, PayType);

                entityList = XmlSendResult.ToEntityList<ZFBRetailEntryEntity>(ds.Tables[0]);
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "GetZFBRetailEntry", string.Format("{0}={1}", "SheetId", SheetId), ex.Message, ex.StackTrace);
                throw ex;
            }
            return entityList;
        }

        /// <summary>
        /// 退货单支付信息
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public List<Sheet.RetailPayEntity> GetTkRetailPayListById(string id)
        {
            List<Sheet.RetailPayEntity> list = new List<Sheet.RetailPayEntity>();
            try
            {
                // Like GetRetailPayListById, but reads the return-sheet payments. The first table
                // of the result is mapped to RetailPayEntity.
                DataSet ds = BaseInfoServ.GetTkRetailPayListById(id);

                list = XmlSendResult.ToEntityList<Sheet.RetailPayEntity>(ds.Tables[0]);
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "GetTkRetailPayListById", string.Format("{0}={1}", "id", id), ex.Message, ex.StackTrace);
                throw ex;
            }
            return list;
        }



        /// <summary>
        /// 零售单支付信息
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public List<Sheet.RetailPayEntity> GetRetailPayListById(string id)
        {
            List<Sheet.RetailPayEntity> list = new List<Sheet.RetailPayEntity>();
            try
            {
                // Maps the first table to RetailPayEntity objects. A failure is logged with the id
                // and rethrown, so an empty list means no payment rows were found.
                DataSet ds = BaseInfoServ.GetRetailPayListById(id);

                list = XmlSendResult.ToEntityList<Sheet.RetailPayEntity>(ds.Tables[0]);
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "GetRetailPayListById", string.Format("{0}={1}", "id", id), ex.Message, ex.StackTrace);
                throw ex;
            }
            return list;
        }

        /// <summary>
        /// Has no try/catch or logging. Exceptions reach the caller directly, and what is returned
        /// for an unknown Id is decided by ShopSheetServ.GetRetailEntityById.
        /// </summary>
        public Sheet.RetailEntity GetRetailEntityById(string Id)
        {
            Sheet.RetailEntity entity = new Sheet.RetailEntity();
            entity = ShopSheetServ.GetRetailEntityById(Id);
            return entity;
        }
    }
}
