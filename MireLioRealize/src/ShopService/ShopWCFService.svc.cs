/*
 * Exposes shop data operations that move sheet data between the caller and ShopSheetServ,
 * converting returned DataSets into entity lists with XmlSendResult.ToEntityList. The three keyed
 * reads and all three inserts first pass the key and a text built from the request to
 * CipherHelper.ServiceDecrypt. If that call throws, the request stops before any data is read or
 * written. Master-detail reads take headers from table 0 and lines from table 1, then attach the
 * lines to their headers by matching sheet ids. Every operation logs failures through LogProvider
 * and rethrows them, and the methods share no instance state, so their call order does not matter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.ServiceModel;
using Quanerel.Core;
using MireLio.BLL.Shop;
using MireLio.Common;
using MireLio.Contract.IShopService;
using MireLio.Realize.ErrorHandler;
using ElleRio.Sheet;
using System.ServiceModel.Activation;

namespace MireLio.Realize.ShopService
{
    public partial class ShopWCFService : IShopWCFService
    {
        #region 获取充值方案
        /// <summary>
        /// 获取充值方案
        /// </summary>
        /// <param name="flowId"></param>
        /// <param name="maxFlowId"></param>
        /// <param name="key"></param>
        /// <param name="branchId"></param>
        /// <returns></returns>
        public List<RechargeSchemeManageEntity> GetRechargeSchemeManageEntity(int flowId, out int maxFlowId, string key, string branchId)
        {
            // The key check has its own try block so that a failure is logged as a signature error
            // with the raw flowId, key and branchId. This keeps it apart from query failures,
            // which the second try block below logs differently.
            try
            {
                // ServiceDecrypt receives the key and the decimal text of flowId, so for flowId 57
                // the checked text is 57. Its return value is ignored: only whether it throws
                // decides whether the call goes on.
                CipherHelper.ServiceDecrypt(key, flowId.ToString(), "SYSTEM_ID_PLACEHOLDER");
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "", string.Format("flowId={0},key={1},branchId={2}", flowId, key, branchId), "GetRechargeSchemeEntity 签名错误" + ex.Message, ex.StackTrace);
                // Rethrowing here skips the query entirely, so maxFlowId is never assigned and the
                // caller receives the exception.
                throw ex;
            }
            List<RechargeSchemeManageEntity> list = new List<RechargeSchemeManageEntity>();
            try
            {
                // ShopSheetServ assigns maxFlowId through the out parameter. Of the three keyed
                // reads, this is the only one that passes branchId on to the query as well as
                // flowId.
                DataSet ds = ShopSheetServ.GetRechargeSchemeManage(flowId, out maxFlowId, branchId);
                // Only the first table is read, and nothing checks it first. A null DataSet or one
                // with no tables therefore fails here, and the catch below logs and rethrows that
                // failure.
                DataTable dt = ds.Tables[0];
                list = XmlSendResult.ToEntityList<RechargeSchemeManageEntity>(dt);
                // When the shared debug flag is set, the whole converted list is serialized with
                // XmlSendResult.ToText and written to the log. This adds one extra serialization
                // for each call.
                if (Common.Common.isDebug)
                {
                    LogProvider.WriterLog(typeof(ShopWCFService), "GetRechargeSchemeManageEntity", string.Format("{0}={1}", "返回值:", XmlSendResult.ToText(list.ToArray())), "", "");
                }
            }
            catch (Exception e)
            {
                // Query and conversion failures are logged under the method name with only flowId
                // as context, then rethrown unchanged to the caller.
                LogProvider.WriterLog(typeof(ShopWCFService), "GetRechargeSchemeManageEntity", string.Format("{0}={1}", "flowId", flowId), e.Message, e.StackTrace);
                throw e;
            }
            return list;
        }
        #endregion

        #region 获取经营范围主表
        /// <summary>
        /// 获取经营范围主表
        /// </summary>
        /// <param name="flowId"></param>
        /// <param name="maxFlowId"></param>
        /// <param name="key"></param>
        /// <param name="branchId"></param>
        /// <returns></returns>
        public List<BranchManageScopeEntity> GetBranchManageScopeEntity(int flowId, out int maxFlowId, string key, string branchId)
        {
            // This is the same signature gate as the recharge read. An exception from
            // ServiceDecrypt is logged with flowId and key, then rethrown before any query runs.
            try
            {
                CipherHelper.ServiceDecrypt(key, flowId.ToString(), "SYSTEM_ID_PLACEHOLDER");
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "", string.Format("flowId={0},key={1}", flowId, key), "GetBranchManageScopeEntity 签名错误" + ex.Message, ex.StackTrace);
                throw ex;
            }
            List<BranchManageScopeEntity> list = new List<BranchManageScopeEntity>();
            try
            {
                // Only flowId reaches the query, and ShopSheetServ sets maxFlowId.
                DataSet ds = ShopSheetServ.GetBranchManageScope(flowId, out maxFlowId);
                // A null DataSet leaves the initial empty list as the result instead of failing. A
                // DataSet with zero tables still throws when Tables[0] is read.
                if (ds != null && ds.Tables != null)
                {
                    DataTable dt = ds.Tables[0];
                    list = XmlSendResult.ToEntityList<BranchManageScopeEntity>(dt);
                }
            }
            catch (Exception e)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "GetBranchManageScopeEntity", string.Format("{0}={1}", "flowId", flowId), e.Message, e.StackTrace);
                throw e;
            }
            return list;
        }
        #endregion

        #region 获取经营范围明细表
        /// <summary>
        /// 获取经营范围明细表
        /// </summary>
        /// <param name="flowId"></param>
        /// <param name="maxFlowId"></param>
        /// <param name="key"></param>
        /// <param name="branchId"></param>
        /// <returns></returns>
        public List<BranchManageScopeEntryEntity> GetBranchManageScopeEntryEntity(int flowId, out int maxFlowId, string key, string branchId)
        {
            try
            {
                // This is the same signature gate over the decimal text of flowId. Any exception
                // ends the call after it is logged.
                CipherHelper.ServiceDecrypt(key, flowId.ToString(), "SYSTEM_ID_PLACEHOLDER");
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "", string.Format("flowId={0},key={1}", flowId, key), "GetBranchManageScopeEntryEntity 签名错误" + ex.Message, ex.StackTrace);
                throw ex;
            }
            List<BranchManageScopeEntryEntity> list = new List<BranchManageScopeEntryEntity>();
            try
            {
                // This is the detail counterpart of the scope read above. Only flowId selects the
                // rows, and maxFlowId comes back from ShopSheetServ.
                DataSet ds = ShopSheetServ.GetBranchManageScopeEntry(flowId, out maxFlowId);
                // This uses the same null guard as the scope header read: a null DataSet yields an
                // empty list rather than an exception.
                if (ds != null && ds.Tables != null)
                {
                    DataTable dt = ds.Tables[0];
                    list = XmlSendResult.ToEntityList<BranchManageScopeEntryEntity>(dt);
                }
            }
            catch (Exception e)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "GetBranchManageScopeEntryEntity", string.Format("{0}={1}", "flowId", flowId), e.Message, e.StackTrace);
                throw e;
            }
            return list;
        }
        #endregion

        #region 零售单
        /// <summary>
        /// 插入零售单
        /// </summary>
        /// <param name="list"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public List<RetailEntity> InsertRetailEntity(List<RetailEntity> list, string key)
        {
            try
            {
                // The signature text is built from at most the first 20 ids, each followed by a
                // comma. Ids 101 and 102 give 101,102, with a trailing comma. Items after the
                // twentieth do not affect the checked text.
                string mIds = string.Empty;
                list.Take(20).Select(t => t.Id).ToList().ForEach(t =>
                {
                    mIds = mIds + t + ",";
                });
                // An empty list gives an empty text, and that text is still passed to
                // ServiceDecrypt.
                CipherHelper.ServiceDecrypt(key, mIds, "SYSTEM_ID_PLACEHOLDER");
            }
            catch (Exception ex)
            {
                // A signature failure is logged and rethrown, so no row of the list is inserted.
                LogProvider.WriterLog(typeof(ShopWCFService), "", string.Format("list={0},key={1}", list.Select(t => t.Id), key), "InsertRetailEntity 签名错误" + ex.Message, ex.StackTrace);
                throw ex;
            }
            try
            {
                // ShopSheetServ returns the inserted entities. A null return is the only case this
                // method treats as a duplicate sheet number.
                List<RetailEntity> newlist = ShopSheetServ.InsertRetailEntity(list);
                if (newlist == null)
                {
                    // The duplicate message names the Id of the first entity in the request,
                    // whichever entity caused the clash. Because the throw sits inside the try,
                    // the catch below logs it before it reaches the caller.
                    var error = "存在重复产生的流水单号" + list.First().Id;
                    throw new Exception(error);
                }
                return newlist;
            }
            catch (Exception e)
            {
                // The log entry has empty parameter text, so it carries only the message and stack
                // trace.
                LogProvider.WriterLog(typeof(ShopWCFService), "InsertRetailEntity", "", e.Message, e.StackTrace);
                throw e;
            }
        }
        #endregion

        #region 添加外卖单
        /// <summary>
        /// 添加外卖单
        /// </summary>
        /// <param name="list"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public List<EvtatixRetailEntity> InsertEvtatixRetailEntity(List<EvtatixRetailEntity> list, string key)
        {
            try
            {
                string mIds = "";
                // The payload follows the same 20-item rule as the retail insert, using the
                // lowercase id property converted with ToString.
                list.Take(20).Select(t => t.id).ToList().ForEach(t =>
                {
                    mIds = mIds + t.ToString() + ",";
                });
                // The result is ignored: a key that does not match this payload must make
                // ServiceDecrypt throw for the insert to be refused.
                CipherHelper.ServiceDecrypt(key, mIds, "SYSTEM_ID_PLACEHOLDER");
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "", string.Format("list={0},key={1}", list.Select(t => t.id), key), "InsertRetailEntity 签名错误" + ex.Message, ex.StackTrace);
                throw ex;
            }
            try
            {
                // A null return from ShopSheetServ is reported as a duplicate takeout sheet
                // number, named by the first entity's id.
                List<EvtatixRetailEntity> newlist = ShopSheetServ.InsertEvtatixRetailEntity(list);
                if (newlist == null)
                {
                    var error = "存在重复产生的外卖单号" + list.First().id.ToString();
                    throw new Exception(error);
                }
                return newlist;
            }
            catch (Exception e)
            {
                // The failure is logged under this method's own name with no parameter text, then
                // rethrown.
                LogProvider.WriterLog(typeof(ShopWCFService), "InsertEvtatixRetailEntity", "", e.Message, e.StackTrace);
                throw e;
            }
        }
        #endregion

        #region 零售单会员
        /// <summary>
        /// 插入零售会员单
        /// </summary>
        /// <param name="list"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public List<VipCashFlowEntity> InsertVipCashFlowEntity(List<VipCashFlowEntity> list, string key)
        {
            try
            {
                string mIds = "";
                // This payload uses FlowId instead of an Id property, again limited to the first
                // 20 entities and comma-terminated.
                list.Take(20).Select(t => t.FlowId).ToList().ForEach(t =>
                {
                    mIds = mIds + t + ",";
                });
                CipherHelper.ServiceDecrypt(key, mIds, "SYSTEM_ID_PLACEHOLDER");
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "", string.Format("list={0},key={1}", list.Select(t => t.FlowId), key), "InsertRetailEntity 签名错误" + ex.Message, ex.StackTrace);
                throw ex;
            }
            try
            {
                // Unlike the other two inserts, the result is returned without a null check, so a
                // null from ShopSheetServ reaches the caller unchanged.
                return ShopSheetServ.InsertVipCashFlowEntity(list);
            }
            catch (Exception e)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "InsertVipCashFlowEntity", "", e.Message, e.StackTrace);
                throw e;
            }
        }
        #endregion

        #region 移仓单
        /// <summary>
        /// 获取移仓单
        /// </summary>
        /// <returns></returns>
        public List<TransferInternalEntity> GetTransferInternalEntity()
        {
            // Both lists start empty and are replaced only when the DataSet passes both checks
            // below. Any shortfall therefore returns an empty header list.
            List<TransferInternalEntity> list = new List<TransferInternalEntity>();
            List<TransferInternalEntryEntity> listDetail = new List<TransferInternalEntryEntity>();
            try
            {
                DataSet ds = ShopSheetServ.GetTransferInternal();
                // At least three tables must be present, although only the first two are read.
                if (ds != null && ds.Tables != null && ds.Tables.Count > 2)
                {
                    // If either the header table or the line table is empty, no headers are
                    // returned at all. For example, two header rows with zero line rows give an
                    // empty list.
                    if (ds.Tables[0].Rows.Count > 0 && ds.Tables[1].Rows.Count > 0)
                    {
                        DataTable dt = ds.Tables[0];
                        DataTable dt1 = ds.Tables[1];
                        list = XmlSendResult.ToEntityList<TransferInternalEntity>(dt);
                        listDetail = XmlSendResult.ToEntityList<TransferInternalEntryEntity>(dt1);

                        // Each header gets every line whose SheetId equals its SheetID once both
                        // are passed through BaseUtil.VarToStr. Headers S1 and S2 with lines for
                        // S1, S1 and S3 give S1 two lines and S2 an empty list, and the S3 line is
                        // dropped. Every line is scanned once per header.
                        foreach (TransferInternalEntity entity in list)
                        {
                            entity.Details = listDetail.FindAll((TransferInternalEntryEntity p) => { return BaseUtil.VarToStr(entity.SheetID) == BaseUtil.VarToStr(p.SheetId); });
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // The log context is a fixed startDate label with an empty value, because the
                // method takes no parameters.
                LogProvider.WriterLog(typeof(ShopWCFService), "GetTransferInternalEntity", string.Format("{0}={1}", "startDate", ""), e.Message, e.StackTrace);
                throw e;
            }
            return list;
        }
        #endregion

        #region 拆合单
        /// <summary>
        /// 获取拆合单
        /// </summary>
        /// <returns></returns>
        public List<CombineSplitEntity> GetCombineSplitEntity()
        {
            List<CombineSplitEntity> list = new List<CombineSplitEntity>();
            List<CombineSplitEntryEntity> listDetail = new List<CombineSplitEntryEntity>();
            try
            {
                DataSet ds = ShopSheetServ.GetCombineSplit();
                // This read uses the same more-than-two-tables rule and the same requirement that
                // both header and line rows are present.
                if (ds != null && ds.Tables != null && ds.Tables.Count > 2)
                {
                    if (ds.Tables[0].Rows.Count > 0 && ds.Tables[1].Rows.Count > 0)
                    {
                        DataTable dt = ds.Tables[0];
                        DataTable dt1 = ds.Tables[1];
                        list = XmlSendResult.ToEntityList<CombineSplitEntity>(dt);
                        listDetail = XmlSendResult.ToEntityList<CombineSplitEntryEntity>(dt1);
                        // Lines are attached to headers by SheetID equal to SheetId, compared
                        // through BaseUtil.VarToStr. A header with no matching lines gets an empty
                        // Details list.
                        foreach (CombineSplitEntity entity in list)
                        {
                            entity.Details = listDetail.FindAll((CombineSplitEntryEntity p) => { return BaseUtil.VarToStr(entity.SheetID) == BaseUtil.VarToStr(p.SheetId); });
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "GetCombineSplitEntity", string.Format("{0}={1}", "startDate", ""), e.Message, e.StackTrace);
                throw e;
            }
            return list;
        }
        #endregion

        #region 进货单
        /// <summary>
        /// 获取进货单
        /// </summary>
        /// <returns></returns>
        public List<DeliveryReceivingEntity> GetDeliveryReceivingEntity()
        {
            List<DeliveryReceivingEntity> list = new List<DeliveryReceivingEntity>();
            List<DeliveryReceivingEntryEntity> listDetail = new List<DeliveryReceivingEntryEntity>();
            try
            {

                DataSet ds = ShopSheetServ.GetDeliveryReceiving();
                // This follows the same table-count gate as the other master-detail reads. Without
                // it, indexing Tables[1] could fail on a shorter DataSet.
                if (ds != null && ds.Tables != null && ds.Tables.Count > 2)
                {
                    if (ds.Tables[0].Rows.Count > 0 && ds.Tables[1].Rows.Count > 0)
                    {
                        DataTable dt = ds.Tables[0];
                        DataTable dt1 = ds.Tables[1];
                        list = XmlSendResult.ToEntityList<DeliveryReceivingEntity>(dt);
                        listDetail = XmlSendResult.ToEntityList<DeliveryReceivingEntryEntity>(dt1);
                        // Each receiving header collects its lines by SheetID, so a line whose
                        // SheetId matches no header is not returned.
                        foreach (DeliveryReceivingEntity entity in list)
                        {
                            entity.Details = listDetail.FindAll((DeliveryReceivingEntryEntity p) => { return BaseUtil.VarToStr(entity.SheetID) == BaseUtil.VarToStr(p.SheetId); });
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "GetDeliveryReceivingEntity", string.Format("{0}={1}", "startDate", ""), e.Message, e.StackTrace);
                throw e;
            }
            return list;
        }
        #endregion

        #region 进货退货单
        /// <summary>
        /// 获取进货退货单
        /// </summary>
        /// <returns></returns>
        public List<DeliveryReturningEntity> GetDeliveryReturningEntity()
        {
            List<DeliveryReturningEntity> list = new List<DeliveryReturningEntity>();
            List<DeliveryReturningEntryEntity> listDetail = new List<DeliveryReturningEntryEntity>();
            try
            {

                DataSet ds = ShopSheetServ.GetDeliveryReturning();
                // This uses the same three-table gate and non-empty checks as the other
                // master-detail reads.
                if (ds != null && ds.Tables != null && ds.Tables.Count > 2)
                {
                    if (ds.Tables[0].Rows.Count > 0 && ds.Tables[1].Rows.Count > 0)
                    {

                        DataTable dt = ds.Tables[0];
                        DataTable dt1 = ds.Tables[1];
                        list = XmlSendResult.ToEntityList<DeliveryReturningEntity>(dt);
                        listDetail = XmlSendResult.ToEntityList<DeliveryReturningEntryEntity>(dt1);

                        foreach (DeliveryReturningEntity entity in list)
                        {
                            // Here the header key is ReSheetID rather than SheetID, so lines are
                            // grouped under the header whose ReSheetID text equals their SheetId.
                            entity.Details = listDetail.FindAll((DeliveryReturningEntryEntity p) => { return BaseUtil.VarToStr(entity.ReSheetID) == BaseUtil.VarToStr(p.SheetId); });
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "GetDeliveryReturningEntity", string.Format("{0}={1}", "startDate", ""), e.Message, e.StackTrace);
                throw e;
            }
            return list;
        }
        #endregion

        #region 调货申请单
        /// <summary>
        /// 获取调货申请单
        /// </summary>
        /// <returns></returns>
        public List<EnquiryRequestEntity> GetEnquiryRequestEntity()
        {
            List<EnquiryRequestEntity> list = new List<EnquiryRequestEntity>();
            List<EnquiryRequestEntryEntity> listDetail = new List<EnquiryRequestEntryEntity>();
            try
            {

                DataSet ds = ShopSheetServ.GetEnquiryRequest();
                // This uses the same gate: more than two tables, with rows in both the header and
                // line tables.
                if (ds != null && ds.Tables != null && ds.Tables.Count > 2)
                {
                    if (ds.Tables[0].Rows.Count > 0 && ds.Tables[1].Rows.Count > 0)
                    {
                        DataTable dt = ds.Tables[0];
                        DataTable dt1 = ds.Tables[1];
                        list = XmlSendResult.ToEntityList<EnquiryRequestEntity>(dt);
                        listDetail = XmlSendResult.ToEntityList<EnquiryRequestEntryEntity>(dt1);
                        // Lines are attached by SheetID as in the transfer read, and a header with
                        // no lines gets an empty Details list.
                        foreach (EnquiryRequestEntity entity in list)
                        {
                            entity.Details = listDetail.FindAll((EnquiryRequestEntryEntity p) => { return BaseUtil.VarToStr(entity.SheetID) == BaseUtil.VarToStr(p.SheetId); });
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "GetEnquiryRequestEntity", string.Format("{0}={1}", "startDate", ""), e.Message, e.StackTrace);
                throw e;
            }
            return list;
        }
        #endregion

        #region 零售单
        /// <summary>
        /// 获取零售单
        /// </summary>
        /// <returns></returns>
        public List<RetailEntity> GetRetailEntity()
        {
            List<RetailEntity> list = new List<RetailEntity>();
            try
            {
            }
            catch (Exception e)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "GetRetailEntity", string.Format("{0}={1}", "startDate", ""), e.Message, e.StackTrace);
                throw e;
            }
            return list;
        }
        #endregion

        #region 交班单
        /// <summary>
        /// 获取交班单
        /// </summary>
        /// <returns></returns>
        public List<JMDRetailEntity> GetJMDRetailEntity()
        {
            List<JMDRetailEntity> list = new List<JMDRetailEntity>();
            List<JMDRetailEntryEntity> listDetail = new List<JMDRetailEntryEntity>();
            List<JMDRetailPayEntity> listRetailPay = new List<JMDRetailPayEntity>();
            try
            {
                DataSet ds = ShopSheetServ.GetJMDRetail();
                // This read needs exactly three tables, whereas the other master-detail reads
                // accept more than three. Table 2 is converted into payment entities.
                if (ds != null && ds.Tables != null && ds.Tables.Count == 3)
                {
                    // Only tables 0 and 1 must have rows. An empty table 2 just leaves every
                    // RetailPayDetails list empty.
                    if (ds.Tables[0].Rows.Count > 0 && ds.Tables[1].Rows.Count > 0)
                    {
                        DataTable dt = ds.Tables[0];
                        DataTable dt1 = ds.Tables[1];
                        DataTable dt2 = ds.Tables[2];
                        list = XmlSendResult.ToEntityList<JMDRetailEntity>(dt);
                        listDetail = XmlSendResult.ToEntityList<JMDRetailEntryEntity>(dt1);
                        listRetailPay = XmlSendResult.ToEntityList<JMDRetailPayEntity>(dt2);
                        foreach (JMDRetailEntity entity in list)
                        {
                            // Both child lists match on the header's Id rather than a SheetID
                            // property, each compared through BaseUtil.VarToStr. One header can
                            // therefore receive both lines and payments for the same sheet.
                            entity.Details = listDetail.FindAll((JMDRetailEntryEntity p) => { return BaseUtil.VarToStr(entity.Id) == BaseUtil.VarToStr(p.SheetId); });
                            entity.RetailPayDetails = listRetailPay.FindAll((JMDRetailPayEntity p) => { return BaseUtil.VarToStr(entity.Id) == BaseUtil.VarToStr(p.SheetId); });
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "GetJMDRetailEntity", string.Format("{0}={1}", "startDate", ""), e.Message, e.StackTrace);
                throw e;
            }
            return list;
        }
        #endregion

        #region 库存调整单
        /// <summary>
        /// 库存调整单
        /// </summary>
        /// <returns></returns>
        public List<StockAdjustEntity> GetStockAdjustEntity()
        {
            List<StockAdjustEntity> list = new List<StockAdjustEntity>();
            List<StockAdjustEntryEntity> listDetail = new List<StockAdjustEntryEntity>();
            try
            {
                DataSet ds = ShopSheetServ.GetStockAdjust();
                // This uses the same more-than-two-tables and non-empty rules as the other
                // master-detail reads, so any shortfall returns an empty list.
                if (ds != null && ds.Tables != null && ds.Tables.Count > 2)
                {
                    if (ds.Tables[0].Rows.Count > 0 && ds.Tables[1].Rows.Count > 0)
                    {
                        DataTable dt = ds.Tables[0];
                        DataTable dt1 = ds.Tables[1];
                        list = XmlSendResult.ToEntityList<StockAdjustEntity>(dt);
                        listDetail = XmlSendResult.ToEntityList<StockAdjustEntryEntity>(dt1);
                        foreach (StockAdjustEntity entity in list)
                        {
                            // Adjustment lines are attached by SheetID equal to SheetId. The scan
                            // runs over all lines for each header, so cost grows with headers
                            // times lines.
                            entity.Details = listDetail.FindAll((StockAdjustEntryEntity p) => { return BaseUtil.VarToStr(entity.SheetID) == BaseUtil.VarToStr(p.SheetId); });
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "GetStockAdjustEntity", string.Format("{0}={1}", "startDate", ""), e.Message, e.StackTrace);
                throw e;
            }
            return list;
        }

        #endregion
    }
}
