/*
 * Exposes the shop service operations for member cards, member photos, cashier and sales reports,
 * points exchange, recharge sync and scale item export. Most operations pass their arguments
 * straight to BaseInfoServ, ShopSheetServ or SendScaleServ and return the result, turning
 * DataTables into typed lists with XmlSendResult.ToEntityList where the contract asks for
 * entities. The sync and scale operations first check a caller-supplied key with
 * CipherHelper.ServiceDecrypt against a seed: a flow id, a random seed or joined record ids. If
 * that check throws, the error is logged and rethrown before any data is read. Many operations log
 * failures through LogProvider with a parameter summary and rethrow, so the fault still reaches
 * the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
//引用 WCF命名空间
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Web;
//反射DLL
using System.Data;
using System.Security.Cryptography;
using System.Web;

using MireLio.Contract.IShopService;
using ApkUtil;

using MireLio.Common;
using ElleRio;
using ElleRio.Sheet;
using MireLio.BLL.Shop;
using ElleRio.BaseInfo;
using System.IO.Compression;
using MireLio.Realize.ErrorHandler;
using System.ServiceModel.Activation;
using Quanerel.Core;
using MireLio.BLL.SendScale;
namespace MireLio.Realize.ShopService
{
    public partial class ShopWCFService : IShopWCFService
    {
        #region IShopWCFService 成员


        /// <summary>
        /// Amounts and times arrive as strings and are forwarded unparsed; the integer status code
        /// comes entirely from BaseInfoServ.ChangeVipCard.
        /// </summary>
        public int ChangeVipCard(string NewVipId, string OldVipId, string DispenseBranch, string OperId, string Poundage, string DutyTime)
        {
            return BaseInfoServ.ChangeVipCard(NewVipId, OldVipId, DispenseBranch, OperId, Poundage, DutyTime);
        }

        public bool ReturnVipConsumeItem(string VipId, string OperId, string OperBranchId, string DutyTime, List<VipConsumeItemEntity> returnList)
        {
            return BaseInfoServ.ReturnVipConsumeItem(VipId, OperId, OperBranchId, DutyTime, returnList);
        }

        public bool ValidateRechargeScheme(string RechargeSchemeId)
        {
            return BaseInfoServ.ValidateRechargeScheme(RechargeSchemeId);
        }

        public bool MakeLost(string vipId, string OperId, string BranchId, string Reason)
        {
            return BaseInfoServ.MakeLost(vipId, OperId, BranchId, Reason);
        }

        public bool DeLost(string vipId, string OperId, string BranchId, string Reason)
        {
            return BaseInfoServ.DeLost(vipId, OperId, BranchId, Reason);
        }

        public bool OpenVipCard(VipMEntity Vip, string operId)
        {
            return BaseInfoServ.OpenVipCard(Vip, operId);
        }

        public VipMEntity OpenNoneMatterCard(VipMEntity Vip, string operId)
        {
            return BaseInfoServ.OpenNoneMatterCard(Vip, operId);
        }

        public string GetAllPOSTrancing(string LastDateTime, out string MaxDateTime)
        {
            return BaseInfoServ.GetAllPOSTrancing(LastDateTime, out MaxDateTime);
        }
        public bool ReturnCard(string vipId, double deposit, double balanceAmt, double returnPayAmt, double integral, double totalConsAmt, string operId, string operBranchId, string DutyTime)
        {
            return BaseInfoServ.ReturnCard(vipId, deposit, balanceAmt, returnPayAmt, integral, totalConsAmt, operId, operBranchId, DutyTime);
        }

        /// <summary>
        /// Returns the first photo row for the member, or a new empty VipPhotoEntity when the
        /// lookup yields null or no rows, so callers never receive null from this method.
        /// </summary>
        public ElleRio.BaseInfo.VipPhotoEntity GetVipPhotoInfo(string VipId)
        {
            // Starts as an empty list so the Count test below also covers the null and zero-row
            // cases without a separate branch.
            List<VipPhotoEntity> list = new List<VipPhotoEntity>();
            DataTable dt = BaseInfoServ.GetVipPhotoInfo(VipId);
            if (dt != null && dt.Rows.Count > 0)
            {
                list = XmlSendResult.ToEntityList<VipPhotoEntity>(dt);
            }
            return list.Count > 0 ? list[0] : new VipPhotoEntity();
        }

        public bool DeleteVipPhotoInfo(string VipId)
        {
            return BaseInfoServ.DeleteVipPhotoInfo(VipId);
        }

        public bool InsertVipPhotoInfo(VipPhotoEntity VipId)
        {
            return BaseInfoServ.InsertVipPhotoInfo(VipId);
        }

        public bool UpdateVipPhotoInfo(VipPhotoEntity vipPhoto, byte[] str)
        {
            return BaseInfoServ.UpdateVipPhotoInfo(vipPhoto, str);
        }

        public bool InsertItemPicInfo(string itemId, byte[] str)
        {
            return BaseInfoServ.InsertItemPicInfo(itemId, str);
        }

        /// <summary>
        /// Builds a map from entity name to its highest flow id for one branch, used by sync
        /// callers to know where each entity's records end. The key must pass the signature check
        /// against rndSeed; branchId is not part of the signed value.
        /// </summary>
        public Dictionary<string, int> GetEntityListMaxFlowIds(string rndSeed, string branchId, string key)
        {
            try
            {
                // The decrypted result is discarded; only whether the call throws matters, and a
                // throw stops the method before any database access.
                Quanerel.Core.CipherHelper.ServiceDecrypt(key, rndSeed, "CHANGEME");
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "", String.Format("rndSeed={0},branchId={2},key={1}", rndSeed, branchId, key), @"GetEntityListMaxFlowIds 签名错误" + ex.Message, ex.StackTrace);
                throw ex;
            }
            Dictionary<string, int> rtnDic = new Dictionary<string, int>();
            try
            {
                // An empty DataSet with no tables makes Tables[0] throw, which the catch below
                // logs with the branch id and rethrows.
                DataSet ds = ShopSheetServ.GetEntityListMaxFlowIds(branchId);
                if (ds != null && ds.Tables != null)
                {
                    DataTable dt = ds.Tables[0];
                    foreach (DataRow row in dt.Rows)
                    {
                        string entityName = BaseUtil.VarToStr(row["EntityName"]);
                        int maxFlowId = -1;
                        // TryParse writes 0 into maxFlowId when the text does not parse, so a
                        // blank or non-numeric MaxFlowId yields 0 rather than the initial -1.
                        int.TryParse(BaseUtil.VarToStr(row["MaxFlowId"]), out maxFlowId);
                        // When two rows share an EntityName, the first one read wins and later
                        // rows are ignored instead of making Add throw.
                        if (!rtnDic.ContainsKey(entityName))
                        {
                            rtnDic.Add(entityName, maxFlowId);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "GetEntityListMaxFlowIds", String.Format("{0}={1}", "branchId", branchId), ex.Message, ex.StackTrace);
                throw ex;
            }
            return rtnDic;
        }

        /// <summary>
        /// Explicit interface implementation, so it is reachable only through an IShopWCFService
        /// reference, which is how the service contract dispatches it.
        /// </summary>
        List<ElleRio.Sheet.RetailEntityS> IShopWCFService.GetVipConsumeDetailEntity(string VipId, string begindate, string EndDate, string BranchId, string OperId)
        {
            List<ElleRio.Sheet.RetailEntityS> list = new List<ElleRio.Sheet.RetailEntityS>();
            DataTable dt = BaseInfoServ.GetVipConsumeDetailEntity(VipId, begindate, EndDate, BranchId, OperId);
            // Only null is tested here, so a table with zero rows still goes through ToEntityList;
            // the result is an empty list in either case of no data.
            if (dt != null)
            {
                list = XmlSendResult.ToEntityList<ElleRio.Sheet.RetailEntityS>(dt);
            }
            return list;
        }

        /// <summary>
        /// Explicit interface implementation returning the member's cash flow for the date range; a
        /// null or empty table gives an empty list, never null.
        /// </summary>
        List<VipCashFlowEntity> IShopWCFService.GetVipCashFlow(string BeginDate, string EndDate, string operId, string VipId)
        {
            List<VipCashFlowEntity> list = new List<VipCashFlowEntity>();
            DataTable dt = BaseInfoServ.GetVipCashFlow(BeginDate, EndDate, operId, VipId);
            if (dt != null && dt.Rows.Count > 0)
            {
                list = XmlSendResult.ToEntityList<VipCashFlowEntity>(dt);
            }
            return list;
        }
        public bool ChangeVipPwd(string vipId, string newPW)
        {
            return BaseInfoServ.ChangeVipPwd(vipId, newPW);
        }

        /// <summary>
        /// Returns 1 when the password is changed, 0 when BaseInfoServ refuses, 2 when the
        /// plaintext is judged weak and 3 when it appears in the filter file. Codes 2 and 3 can
        /// only occur when the weak-password policy is on.
        /// </summary>
        public int ChangeOperPwd(string OperId, string newPW)
        {
            // The strength checks run only when BaseInfoServ reports the policy is enabled;
            // otherwise the new password goes straight to storage.
            if (BaseInfoServ.IsWeakPwd())
            {
                // newPW arrives encrypted and is decrypted only for the checks; the encrypted
                // form, not this plaintext, is what gets passed to ChangeOperPwd below.
                string plaintextPwd = Quanerel.Core.StreamUtil.Decrypt(newPW, "CHANGEME");
                if (Quanerel.Core.StrUtil.IsWeakPwd(plaintextPwd))
                {
                    return 2;
                }
                // Resolves filterPwd.txt in the web application root, which relies on
                // HttpContext.Current being set. That holds only when the call runs within an
                // ASP.NET request.
                string filterPwdPath = HttpContext.Current.Server.MapPath("~/") + "filterPwd.txt";
                if (Quanerel.Core.StrUtil.IsFilterPwd(plaintextPwd, filterPwdPath))
                {
                    return 3;
                }

            }
            if (BaseInfoServ.ChangeOperPwd(OperId, newPW))
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }


        public bool ValidateUnDepositItem(string SchemeId, string BranchId, string VipId)
        {
            return BaseInfoServ.ValidateUnDepositItem(SchemeId, BranchId, VipId);
        }

        /// <summary>
        /// Wraps the lookup so failures are logged with the member id before being rethrown; null
        /// or zero rows give an empty list.
        /// </summary>
        public List<VipConsumeItemEntity> GetVipConsumeItem(string VipId)
        {
            List<VipConsumeItemEntity> list = new List<VipConsumeItemEntity>();
            try
            {
                DataTable dt = BaseInfoServ.GetVipConsumeItem(VipId);
                if (dt != null && dt.Rows.Count > 0)
                {
                    list = XmlSendResult.ToEntityList<VipConsumeItemEntity>(dt);
                }
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "GetVipConsumeItem", String.Format("{0}={1}", "VipId", VipId), ex.Message, ex.StackTrace);
                throw ex;
            }

            return list;
        }

        public int ChangeVipCardByBak(string NewVipId, string OldVipId, string Integral, string DispenseBranch, string OperId, string BalanceAmt, string Num1)
        {
            return BaseInfoServ.ChangeVipCardByBak(NewVipId, OldVipId, Integral, DispenseBranch, OperId, BalanceAmt, Num1);
        }

        public void UpdateVipBalanceByIC(string vipId, double Balance, string Ebalance)
        {
            BaseInfoServ.UpdateVipBalanceByIC(vipId, Balance, Ebalance);
        }

        /// <summary>
        /// Report query: the new DataTable is replaced by whatever BaseInfoServ returns, so callers
        /// get that result unchanged. Failures are logged without the parameters and rethrown.
        /// </summary>
        public DataTable GetCashStatistics(string OperId, string BeginDate, string EndDate, string BranchId)
        {
            DataTable dt = new DataTable();
            try
            {

                dt = BaseInfoServ.GetCashStatistics(OperId, BeginDate, EndDate, BranchId);

            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "GetCashStatistics", "", ex.Message, ex.StackTrace);
                throw ex;
            }

            return dt;
        }

        /// <summary>
        /// Same pattern as GetCashStatistics: the service result replaces the empty table, and
        /// failures are logged without parameters and rethrown.
        /// </summary>
        public DataTable GetCashierDaysum(string OperId, string BeginDate, string EndDate, string BranchId)
        {
            DataTable dt = new DataTable();
            try
            {

                dt = BaseInfoServ.GetCashierDaysum(OperId, BeginDate, EndDate, BranchId);

            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "GetCashierDaysum", "", ex.Message, ex.StackTrace);
                throw ex;
            }

            return dt;
        }

        /// <summary>
        /// Same wrap-log-rethrow pattern for the member change history, with the service result
        /// returned as is.
        /// </summary>
        public DataTable GetVipChangeFlow(string VipId, string BeginDate, string EndDate, string BranchId, string OperId)
        {
            DataTable dt = new DataTable();
            try
            {

                dt = BaseInfoServ.GetVipChangeFlow(VipId, BeginDate, EndDate, BranchId, OperId);

            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "GetVipChangeFlow", "", ex.Message, ex.StackTrace);
                throw ex;
            }

            return dt;
        }

        /// <summary>
        /// ItemClsId defaults to an empty string, so callers that omit it still pass a non-null
        /// class filter to BaseInfoServ.
        /// </summary>
        public DataTable GetSaleDetail(string OperId, string CashierId, string BeginDate, string EndDate, string BranchId, string ItemId, string AssistantId, string ItemClsId="")
        {
            DataTable dt = new DataTable();
            try
            {

                dt = BaseInfoServ.GetSaleDetail(OperId, CashierId, BeginDate, EndDate, BranchId, ItemId, AssistantId,ItemClsId);

            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "GetSaleDetail", "", ex.Message, ex.StackTrace);
                throw ex;
            }

            return dt;
        }

        /// <summary>
        /// Same wrap-log-rethrow pattern as the other reports, forwarding the five filters
        /// unchanged.
        /// </summary>
        public DataTable GetSaleSum(string OperId, string CashierId, string BeginDate, string EndDate, string BranchId)
        {
            DataTable dt = new DataTable();
            try
            {

                dt = BaseInfoServ.GetSaleSum(OperId, CashierId, BeginDate, EndDate, BranchId);

            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "GetSaleSum", "", ex.Message, ex.StackTrace);
                throw ex;
            }

            return dt;
        }

        public int ValidateVipRetailByItem(string VipId, string ItemId)
        {
            return BaseInfoServ.ValidateVipRetailByItem(VipId, ItemId);
        }

        /// <summary>
        /// The key is checked against flowId as text, for example flowId 42 is checked against
        /// "42". After that, flowId plays no part in the query.
        /// </summary>
        public DataTable GetItemClsFromMssql(int flowId, string key)
        {

            try
            {
                Quanerel.Core.CipherHelper.ServiceDecrypt(key, flowId.ToString(), "CHANGEME");
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "", String.Format("flowId={0},key={1}", flowId, key), @"GetItemClsFromMssql 签名错误" + ex.Message, ex.StackTrace);
                throw ex;
            }
            return SendScaleServ.GetItemClsFromMssql();
        }

        /// <summary>
        /// whereOfItemClsId defaults to null and branchId to "-1"; both are forwarded unchanged
        /// after the signature check on flowId passes.
        /// </summary>
        public DataTable GetItemPluFromMssqlNoAvailPromotionPrice(int flowId, string key, string whereOfItemClsId = null, string branchId = "-1")
        {
            try
            {
                Quanerel.Core.CipherHelper.ServiceDecrypt(key, flowId.ToString(), "CHANGEME");
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "", String.Format("flowId={0},key={1}", flowId, key), @"GetItemPluFromMssqlNoAvailPromotionPrice 签名错误" + ex.Message, ex.StackTrace);
                throw ex;
            }
            return SendScaleServ.GetItemPluFromMssqlNoAvailPromotionPrice(whereOfItemClsId, branchId);
        }
        /// <summary>
        /// Same signature check and defaults as the variant above, but delegates to the
        /// SendScaleServ query that is not marked NoAvailPromotionPrice.
        /// </summary>
        public DataTable GetItemPluFromMssql(int flowId, string key, string whereOfItemClsId = null, string branchId = "-1")
        {
            try
            {
                Quanerel.Core.CipherHelper.ServiceDecrypt(key, flowId.ToString(), "CHANGEME");
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "", String.Format("flowId={0},key={1}", flowId, key), @"GetItemPluFromMssql 签名错误" + ex.Message, ex.StackTrace);
                throw ex;
            }
            return SendScaleServ.GetItemPluFromMssql(whereOfItemClsId, branchId);
        }


        /// <summary>
        /// Returns the SendScaleServ result as a string rather than a table; a failed signature
        /// check is logged under the GetItemPluFromMssql label.
        /// </summary>
        public string GetFreshSendScalesSpecialPriceFromMssql(int flowId, string key)
        {
            try
            {
                Quanerel.Core.CipherHelper.ServiceDecrypt(key, flowId.ToString(), "CHANGEME");
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "", String.Format("flowId={0},key={1}", flowId, key), @"GetItemPluFromMssql 签名错误" + ex.Message, ex.StackTrace);
                throw ex;
            }
            return SendScaleServ.GetFreshSendScalesSpecialPriceFromMssql();
        }

        /// <summary>
        /// Same flowId signature check, then returns the barcode mark data from SendScaleServ as a
        /// string.
        /// </summary>
        public string BarcodeMarkFormMssql(int flowId, string key)
        {
            try
            {
                Quanerel.Core.CipherHelper.ServiceDecrypt(key, flowId.ToString(), "CHANGEME");
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "", String.Format("flowId={0},key={1}", flowId, key), @"GetItemPluFromMssql 签名错误" + ex.Message, ex.StackTrace);
                throw ex;
            }
            return SendScaleServ.BarcodeMarkFormMssql();
        }


        /// <summary>
        /// Same flowId signature check, then returns the branch-of-item table from SendScaleServ
        /// with no further filtering here.
        /// </summary>
        public DataTable GetBranchOfItemFromMssql(int flowId, string key)
        {
            try
            {
                Quanerel.Core.CipherHelper.ServiceDecrypt(key, flowId.ToString(), "CHANGEME");
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "", String.Format("flowId={0},key={1}", flowId, key), @" GetBranchOfItemFromMssql 签名错误" + ex.Message, ex.StackTrace);
                throw ex;
            }
            return SendScaleServ.GetBranchOfItemFromMssql();
        }

        /// <summary>
        /// Barcode-filtered form of GetItemPluFromMssqlNoAvailPromotionPrice; the barcode is not
        /// part of the signed value, only flowId is.
        /// </summary>
        public DataTable GetItemPluFromMssqlNoAvailPromotionPriceByBarcode(int flowId, string key, string barcode, string whereOfItemClsId = null, string branchId = "-1")
        {
            try
            {
                Quanerel.Core.CipherHelper.ServiceDecrypt(key, flowId.ToString(), "CHANGEME");
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "", String.Format("flowId={0},key={1}", flowId, key), @"GetItemPluFromMssqlNoAvailPromotionPriceByBarcode 签名错误" + ex.Message, ex.StackTrace);
                throw ex;
            }
            return SendScaleServ.GetItemPluFromMssqlNoAvailPromotionPriceByBarcode(barcode, whereOfItemClsId, branchId);
        }

        /// <summary>
        /// Barcode-filtered form of GetItemPluFromMssql, with the same defaults for class filter
        /// and branch.
        /// </summary>
        public DataTable GetItemPluFromMssqlByBarcode(int flowId, string key, string barcode, string whereOfItemClsId = null, string branchId = "-1")
        {
            try
            {
                Quanerel.Core.CipherHelper.ServiceDecrypt(key, flowId.ToString(), "CHANGEME");
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "", String.Format("flowId={0},key={1}", flowId, key), @"GetItemPluFromMssqlByBarcode 签名错误" + ex.Message, ex.StackTrace);
                throw ex;
            }
            return SendScaleServ.GetItemPluFromMssqlByBarcode(barcode, whereOfItemClsId, branchId);
        }

        /// <summary>
        /// Checks the key against flowId, then returns SendScaleServ's table for the item id; the
        /// answer is carried in that table rather than a boolean.
        /// </summary>
        public DataTable IsExistsItem(int flowId, string key, string itemId)
        {
            try
            {
                Quanerel.Core.CipherHelper.ServiceDecrypt(key, flowId.ToString(), "CHANGEME");
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "", String.Format("flowId={0},key={1}", flowId, key), @"GetItemPluFromMssqlByBarcode 签名错误" + ex.Message, ex.StackTrace);
                throw ex;
            }
            return SendScaleServ.IsExistsItem(itemId);
        }

        /// <summary>
        /// This and the three sheet lookups that follow forward to ShopSheetServ and rethrow any
        /// exception without logging it.
        /// </summary>
        public DataTable GetVipIntegralChange(string vipId, string branchId, string vipClsId, double integral)
        {
            try
            {
                return ShopSheetServ.GetVipIntegralChange(vipId, branchId, vipClsId, integral);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public DataTable GetReturnMoneyById(string SheetId, string branchs)
        {
            try
            {
                return ShopSheetServ.GetReturnMoneyById(SheetId, branchs);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public DataTable GetRetailIndentEntityById(string SheetId, string branchs)
        {
            try
            {
                return ShopSheetServ.GetRetailIndentEntityById(SheetId, branchs);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public DataTable GetDeliveryNoteEntryById(string SheetId, string branchs)
        {
            try
            {
                return ShopSheetServ.GetDeliveryNoteEntryById(SheetId, branchs);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns the gifts available for points exchange; strWhere, brand and class filters are
        /// forwarded to ShopSheetServ unchanged.
        /// </summary>
        public DataTable GetGiftByIntegralExchange(string vipId, string branchId, string vipClsId, double integral, string strWhere, string itemBrandId, string itemClsId)
        {
            try
            {
                return ShopSheetServ.GetGiftByIntegralExchange(vipId, branchId, vipClsId, integral, strWhere, itemBrandId, itemClsId);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Performs the exchange in ShopSheetServ and returns its success flag; no logging or
        /// signature check wraps this call.
        /// </summary>
        public bool IntegralExchange(string branchId, string vipId, double integral, string operId, List<IntegralExchangeEntryEntity> giftList)
        {
            return ShopSheetServ.IntegralExchange(branchId, vipId, integral, operId, giftList);
        }

        /// <summary>
        /// Returns the recharge records held for a branch as entities, after checking the key
        /// against rndSeed.
        /// </summary>
        public List<VipRechargeSynEntity> GetVipRechargeSynEntityFromBranch(string rndSeed, string branchId, string key)
        {
            try
            {
                Quanerel.Core.CipherHelper.ServiceDecrypt(key, rndSeed, "CHANGEME");
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "", String.Format("rndSeed={0},branchId={2},key={1}", rndSeed, branchId, key), @"GetVipRechargeSynEntity 签名错误" + ex.Message, ex.StackTrace);
                throw ex;
            }
            List<VipRechargeSynEntity> list = new List<VipRechargeSynEntity>();
            try
            {
                DataSet ds = ShopSheetServ.GetVipRecharge(branchId);
                if (ds != null && ds.Tables != null)
                {
                    // Only the first table is read; a DataSet with no tables makes this throw,
                    // which is logged with the branch id and rethrown.
                    DataTable dt = ds.Tables[0];
                    list = XmlSendResult.ToEntityList<VipRechargeSynEntity>(dt);
                }
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "GetVipRechargeSynEntityFromBranch", String.Format("{0}={1}", "branchId", branchId), ex.Message, ex.StackTrace);
                throw ex;
            }
            return list;
        }

        /// <summary>
        /// Stores uploaded recharge entities and returns ShopSheetServ's result. It fails if the
        /// key does not verify or if the store reports any duplicate ids.
        /// </summary>
        public List<ElleRio.Sheet.VipRechargeEntity> InsertVipRechargeEntity(List<ElleRio.Sheet.VipRechargeEntity> list, string key)
        {
            try
            {
                string unionedIds = "";
                // The signed value is the ids of at most the first 20 entries, each followed by a
                // comma, so ids "A" and "B" give "A,B,". Entries past the twentieth do not affect
                // the check.
                list.Take(20).Select(t => t.Id).ToList().ForEach(t => unionedIds += t + ",");
                Quanerel.Core.CipherHelper.ServiceDecrypt(key, unionedIds, "CHANGEME");
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "", String.Format("list={0},key={1}", list.Select(t => t.Id), key), @"InsertVipRechargeEntity 签名错误" + ex.Message, ex.StackTrace);
                throw ex;
            }
            try
            {
                // Starts null and is filled by ShopSheetServ through the ref parameter; both null
                // and empty mean no duplicates were reported.
                List<string> duplicateList = null;
                var rtn = ShopSheetServ.InsertVipRechargeEntity(list, ref duplicateList);
                if (duplicateList != null && duplicateList.Count > 0)
                {
                    StringBuilder duplicateSb = new StringBuilder();
                    duplicateList.ForEach(t => duplicateSb.AppendLine(t));
                    // Lists each duplicate id on its own line after the message. The throw lands
                    // in the catch below, so the caller gets this exception and never sees rtn.
                    Exception ex = new Exception(String.Format(
                        "会员充值单存在重复产生的流水单号:{0}{1}",
                        Environment.NewLine, duplicateSb));
                    throw ex;
                }
                return rtn;
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "InsertVipRechargeEntity", "", ex.Message, ex.StackTrace);
                throw ex;
            }
        }

        /// <summary>
        /// Incremental fetch of member class branch grants newer than flowId; maxFlowId is set by
        /// BaseInfoServ for the caller's next request. branchId appears only in the
        /// signature-failure log.
        /// </summary>
        public List<VipClsBranchGrantEntity> GetVipClsBranchGrantEntityList(int flowId, out int maxFlowId, string key, string branchId)
        {
            try
            {
                Quanerel.Core.CipherHelper.ServiceDecrypt(key, flowId.ToString(), "CHANGEME");
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "", String.Format("flowId={0},key={1},branchId={2}", flowId, key, branchId), @"GetVipClsBranchGrantEntityList 签名错误" + ex.Message, ex.StackTrace);
                throw ex;
            }
            List<VipClsBranchGrantEntity> list = new List<VipClsBranchGrantEntity>();
            try
            {
                DataSet ds = BaseInfoServ.GetVipClsBranchGrant(flowId, out maxFlowId);
                // Assumes the DataSet has at least one table; otherwise the error is logged with
                // flowId and rethrown.
                list = XmlSendResult.ToEntityList<VipClsBranchGrantEntity>(ds.Tables[0]);
                // In debug mode, serializes the whole returned list into the log, which can grow
                // large for big syncs.
                if (Common.Common.isDebug)
                {
                    LogProvider.WriterLog(typeof(ShopWCFService), "GetItemBranchEntityList", String.Format("{0}={1}", "返回值:", XmlSendResult.ToText<ElleRio.BaseInfo.VipClsBranchGrantEntity>(list.ToArray())), "", "");
                }
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "GetVipClsBranchGrantEntityList", String.Format("{0}={1}", "flowId", flowId), ex.Message, ex.StackTrace);
                throw ex;
            }
            return list;
        }

        /// <summary>
        /// Same incremental pattern as GetVipClsBranchGrantEntityList, applied to member credit
        /// branch grants.
        /// </summary>
        public List<VipCreditBranchGrantEntity> GetVipCreditBranchGrantEntityList(int flowId, out int maxFlowId, string key, string branchId)
        {
            try
            {
                Quanerel.Core.CipherHelper.ServiceDecrypt(key, flowId.ToString(), "CHANGEME");
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "", String.Format("flowId={0},key={1},branchId={2}", flowId, key, branchId), @"GetVipCreditBranchGrantEntityList 签名错误" + ex.Message, ex.StackTrace);
                throw ex;
            }
            List<VipCreditBranchGrantEntity> list = new List<VipCreditBranchGrantEntity>();
            try
            {
                DataSet ds = BaseInfoServ.GetVipCreditBranchGrant(flowId, out maxFlowId);
                list = XmlSendResult.ToEntityList<VipCreditBranchGrantEntity>(ds.Tables[0]);
                if (Common.Common.isDebug)
                {
                    LogProvider.WriterLog(typeof(ShopWCFService), "GetItemBranchEntityList", String.Format("{0}={1}", "返回值:", XmlSendResult.ToText<ElleRio.BaseInfo.VipCreditBranchGrantEntity>(list.ToArray())), "", "");
                }
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "GetVipCreditBranchGrantEntityList", String.Format("{0}={1}", "flowId", flowId), ex.Message, ex.StackTrace);
                throw ex;
            }
            return list;
        }

        #endregion
    }
}
