/*
 * Exposes stock, transfer, price-adjustment, sheet, member, retail, branch, gift-card and
 * cash-register lookups as service operations of the partial ShopWCFService class. Each operation
 * hands its arguments to ShopSheetServ or BaseInfoServ, which return a DataSet, DataTable or
 * scalar, and then maps rows to entities with XmlSendResult.ToEntityList. Header/detail sheets
 * come back as two tables, and each header's Details list is filled with the detail rows whose
 * SheetId matches its SheetID. Failures are written through LogProvider.WriterLog with the method
 * name and the main arguments, then rethrown to the caller. The retail-by-branch and register-flow
 * operations run CipherHelper.ServiceDecrypt on the key before querying, and a throw from it stops
 * the call before any data access.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ApkUtil;
using Quanerel.Core;
using ElleRio;
using ElleRio.BaseInfo;
using ElleRio.Sheet;
using MireLio.Contract.Upgrade;
using ElleRio.Stock;
using MireLio.BLL.Shop;
using MireLio.Common;
using MireLio.Realize.ErrorHandler;
using System.Web;
using System.ServiceModel.Web;
using System.ServiceModel.Activation;
using MireLio.Contract.IShopService;

namespace MireLio.Realize.ShopService
{
    /// <summary>
    /// WCF提供商店接口服务
    /// </summary>
    public partial class ShopWCFService : IShopWCFService
    {
        /// <summary>
        /// 库存盘点同步
        /// </summary>
        /// <returns></returns>
        public List<StocktakingEntity> GetStocktakingEntity()
        {
            // Starts empty so callers get an empty list, not null, when the query yields no usable
            // tables or rows.
            List<StocktakingEntity> infoList = new List<StocktakingEntity>();
            List<StocktakingEntryEntity> infoEntryList = new List<StocktakingEntryEntity>();
            try
            {
                // Expects table 0 to hold sheet headers and table 1 to hold their detail lines.
                DataSet ds = ShopSheetServ.GetStocktaking();
                // The guard needs at least three tables even though only the first two are read,
                // and both of those must have rows. If either table is empty, nothing is mapped
                // and the empty list is returned.
                if (ds != null && ds.Tables != null && ds.Tables.Count > 2 && ds.Tables[0].Rows.Count > 0 && ds.Tables[1].Rows.Count > 0)
                {
                    DataTable dtM = ds.Tables[0];
                    DataTable dtD = ds.Tables[1];

                    //主KEY  单据头
                    infoList = XmlSendResult.ToEntityList<StocktakingEntity>(dtM);
                    // Maps every detail row up front, so each header below can pick its lines from
                    // this one list in memory.
                    infoEntryList = XmlSendResult.ToEntityList<StocktakingEntryEntity>(dtD);

                    // Runs a linear FindAll per header. With H headers and D detail rows this
                    // costs about H×D comparisons.
                    foreach (var entity in infoList)
                    {
                        // Both keys go through BaseUtil.VarToStr before comparing, so a header ID
                        // and a detail ID of different runtime types still match by text. For
                        // example, headers A and B with details A, A, B give A two lines and B
                        // one. A header with no matching lines gets an empty list.
                        entity.Details = infoEntryList.FindAll(p => (BaseUtil.VarToStr(entity.SheetID)) == (BaseUtil.VarToStr(p.SheetId)));
                    }
                }
            }
            catch (Exception ex)
            {
                // The logged argument text is built from literals only, so it is the same on every
                // failure of this method.
                LogProvider.WriterLog(
                    typeof(ShopWCFService),
                    "GetStocktakingEntity",
                    "" + string.Format("{0}={1}", "startDate", "") + "",
                    ex.Message,
                    ex.StackTrace);
                // Rethrows after logging, so the failure still reaches the service caller.
                throw ex;
            }
            // Returns an empty list when the guard above was not met.
            return infoList;
        }

        /// <summary>
        /// 移库单据同步-调入单
        /// </summary>
        /// <returns></returns>
        public List<TransferInEntity> GetTransferInEntity()
        {
            List<TransferInEntity> infoList = new List<TransferInEntity>();
            List<TransferInEntryEntity> infoEntryList = new List<TransferInEntryEntity>();
            try
            {
                // Same two-table header/detail shape as the stocktaking sync, here for transfer-in
                // sheets.
                DataSet ds = ShopSheetServ.GetTransferIn();
                // At least three tables are required, and tables 0 and 1 must both have rows.
                // Otherwise the empty list from above is returned.
                if (ds != null && ds.Tables != null && ds.Tables.Count > 2 && ds.Tables[0].Rows.Count > 0 && ds.Tables[1].Rows.Count > 0)
                {
                    DataTable dtM = ds.Tables[0];
                    DataTable dtD = ds.Tables[1];

                    //主KEY  单据头
                    infoList = XmlSendResult.ToEntityList<TransferInEntity>(dtM);
                    infoEntryList = XmlSendResult.ToEntityList<TransferInEntryEntity>(dtD);

                    foreach (var entity in infoList)
                    {
                        // Groups transfer-in detail lines under their header by comparing the IDs
                        // as strings.
                        entity.Details = infoEntryList.FindAll(p => (BaseUtil.VarToStr(entity.SheetID)) == (BaseUtil.VarToStr(p.SheetId)));
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs under the method's own name with a constant argument string, then rethrows.
                LogProvider.WriterLog(
                    typeof(ShopWCFService),
                    "GetTransferInEntity",
                    "" + string.Format("{0}={1}", "startDate", "") + "",
                    ex.Message,
                    ex.StackTrace);
                throw ex;
            }
            return infoList;
        }

        /// <summary>
        /// 移库单据同步-调出单
        /// </summary>
        /// <returns></returns>
        public List<TransferOutEntity> GetTransferOutEntity()
        {
            List<TransferOutEntity> infoList = new List<TransferOutEntity>();
            List<TransferOutEntryEntity> infoEntryList = new List<TransferOutEntryEntity>();
            try
            {
                // Transfer-out sheets follow the same header-table and detail-table layout as
                // transfer-in.
                DataSet ds = ShopSheetServ.GetTransferOut();
                // Uses the same guard as the other sheet syncs: three or more tables, with rows in
                // tables 0 and 1.
                if (ds != null && ds.Tables != null && ds.Tables.Count > 2 && ds.Tables[0].Rows.Count > 0 && ds.Tables[1].Rows.Count > 0)
                {
                    DataTable dtM = ds.Tables[0];
                    DataTable dtD = ds.Tables[1];

                    //主KEY  单据头
                    infoList = XmlSendResult.ToEntityList<TransferOutEntity>(dtM);
                    infoEntryList = XmlSendResult.ToEntityList<TransferOutEntryEntity>(dtD);

                    foreach (var entity in infoList)
                    {
                        // Detail rows with no matching header are left out of the result, because
                        // lines are only reached through a header.
                        entity.Details = infoEntryList.FindAll(p => (BaseUtil.VarToStr(entity.SheetID)) == (BaseUtil.VarToStr(p.SheetId)));
                    }
                }
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(
                    typeof(ShopWCFService),
                    "GetTransferOutEntity",
                    "" + string.Format("{0}={1}", "startDate", "") + "",
                    ex.Message,
                    ex.StackTrace);
                throw ex;
            }
            return infoList;
        }

        /// <summary>
        /// 商品调价单
        /// </summary>
        /// <returns></returns>
        public List<StorePayEntity> GetStorePayEntity()
        {
            List<StorePayEntity> infoList = new List<StorePayEntity>();
            List<StorePayEntryEntity> infoEntryList = new List<StorePayEntryEntity>();
            try
            {
                // Loads price-adjustment sheets (StorePay) as header and detail tables.
                DataSet ds = ShopSheetServ.GetStorePay();
                // If the header or detail table has no rows, the whole result is empty, even when
                // the other table has data.
                if (ds != null && ds.Tables != null && ds.Tables.Count > 2 && ds.Tables[0].Rows.Count > 0 && ds.Tables[1].Rows.Count > 0)
                {
                    DataTable dtM = ds.Tables[0];
                    DataTable dtD = ds.Tables[1];

                    //主KEY  单据头
                    infoList = XmlSendResult.ToEntityList<StorePayEntity>(dtM);
                    infoEntryList = XmlSendResult.ToEntityList<StorePayEntryEntity>(dtD);

                    foreach (var entity in infoList)
                    {
                        // Attaches each price-adjustment header's lines by the string form of the
                        // sheet ID.
                        entity.Details = infoEntryList.FindAll(p => (BaseUtil.VarToStr(entity.SheetID)) == (BaseUtil.VarToStr(p.SheetId)));
                    }
                }
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(
                    typeof(ShopWCFService),
                    "GetStorePayEntity",
                    "" + string.Format("{0}={1}", "startDate", "") + "",
                    ex.Message,
                    ex.StackTrace);
                throw ex;
            }
            return infoList;
        }

        /// <summary>
        /// Passes straight through to BaseInfoServ with no logging or exception handling here.
        /// ColorId and SizeId default to empty strings when omitted.
        /// </summary>
        public double GetBranchStockNum(string ItemId, string BranchId, string ColorId = "", string SizeId = "")
        {
            // The stock figure comes back as a double exactly as BaseInfoServ computes it.
            return BaseInfoServ.GetBranchStockNum(ItemId, BranchId, ColorId, SizeId);
        }

        /// <summary>
        /// 获取门店库存
        /// </summary>
        /// <param name="OperId"></param>
        /// <param name="ItemId"></param>
        /// <param name="ItemBarcode"></param>
        /// <param name="ItemName"></param>
        /// <param name="BranchId"></param>
        /// <param name="PosBranch"></param>
        /// <param name="ClothingSeason"></param>
        /// <returns></returns>
        public List<StockEntity> GetStockEntity(string OperId, string ItemId, string ItemBarcode, string ItemName, string BranchId, string PosBranch, string ClothingSeason)
        {
            // Returns an empty list when the stock query gives no rows.
            List<StockEntity> infoList = new List<StockEntity>();
            try
            {
                // Passes all seven filters unchanged; this layer does not validate or trim any of
                // them.
                DataSet ds = ShopSheetServ.GetStock(OperId, ItemId, ItemBarcode, ItemName, BranchId, PosBranch, ClothingSeason);
                // Only the first table is checked for rows. A DataSet with no tables throws on
                // Tables[0], and that exception is caught, logged and rethrown below.
                if (ds != null && ds.Tables != null && ds.Tables[0].Rows.Count > 0)
                {
                    DataTable dt = ds.Tables[0];
                    // Each stock row becomes one StockEntity; no grouping is done.
                    infoList = XmlSendResult.ToEntityList<StockEntity>(dt);
                }
            }
            catch (Exception ex)
            {
                // The argument text is empty, so these log entries carry none of the seven filter
                // values.
                LogProvider.WriterLog(
                    typeof(ShopWCFService),
                    "GetStockEntity",
                    "",
                    ex.Message,
                    ex.StackTrace);
                throw ex;
            }

            return infoList;
        }

        /// <summary>
        /// 获取货款链接查询
        /// </summary>
        /// <param name="OperId"></param>
        /// <param name="ItemId"></param>
        /// <param name="ItemBarcode"></param>
        /// <param name="ItemName"></param>
        /// <param name="BranchId"></param>
        /// <param name="PosBranch"></param>
        /// <param name="ClothingSeason"></param>
        /// <returns></returns>
        public List<CSItemStockEntity> GetCSItemStock(string OperId, string ItemId, string ItemBarcode, string ItemName, string BranchId, string PosBranch, string ClothingSeason)
        {
            List<CSItemStockEntity> infoList = new List<CSItemStockEntity>();
            try
            {
                // Takes the same filter set as GetStockEntity but calls the GetCsItemStock query.
                DataSet ds = ShopSheetServ.GetCsItemStock(OperId, ItemId, ItemBarcode, ItemName, BranchId, PosBranch, ClothingSeason);
                if (ds != null && ds.Tables != null && ds.Tables[0].Rows.Count > 0)
                {
                    DataTable dt = ds.Tables[0];
                    infoList = XmlSendResult.ToEntityList<CSItemStockEntity>(dt);
                }
            }
            catch (Exception ex)
            {
                // Logs under the label CSItemStockEntity, not the method name, which matters when
                // searching the log.
                LogProvider.WriterLog(
                    typeof(ShopWCFService),
                    "CSItemStockEntity",
                    "",
                    ex.Message,
                    ex.StackTrace);
                throw ex;
            }

            return infoList;
        }

        /// <summary>
        /// 单据重传标识修改
        /// </summary>
        /// <param name="sheetId"></param>
        /// <param name="tableName"></param>
        public void ResetTransFlag(string sheetId, string tableName)
        {
            // Passes sheetId and tableName through to ShopSheetServ.ResetTransFlag without
            // checking them here; any failure is logged and rethrown.
            try
            {
                ShopSheetServ.ResetTransFlag(sheetId, tableName);
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(
                    typeof(ShopWCFService),
                    "ResetTransFlag",
                    "" + string.Format("{0}={1}", "startDate", "") + "",
                    ex.Message,
                    ex.StackTrace);
                throw ex;
            }
        }



        /// <summary>
        /// 单据重传标识修改
        /// </summary>
        /// <param name="sheetId"></param>
        /// <param name="tableName"></param>
        public void ResetTransDate(string sheetId, string tableName, string key)
        {
            try
            {
                // Passes the extra key argument through with sheetId and tableName to
                // ShopSheetServ.ResetTransDate.
                ShopSheetServ.ResetTransDate(sheetId, tableName, key);
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(
                    typeof(ShopWCFService),
                    "ResetTransDate",
                    "" + string.Format("{0}={1}", "startDate", "") + "",
                    ex.Message,
                    ex.StackTrace);
                throw ex;
            }
        }



        /// <summary>
        /// 获取单据
        /// </summary>
        /// <param name="sheetType"></param>
        /// <param name="operDate"></param>
        public List<SheetEntity> GetSheetEntity(string sheetType, string operDate)
        {
            List<SheetEntity> infoList = new List<SheetEntity>();
            try
            {
                // The query is selected by sheet type and operation date, both passed through as
                // strings.
                DataSet ds = ShopSheetServ.GetSheet(sheetType, operDate);
                // Only table 0 is read; a DataSet with no rows there yields an empty list.
                if (ds != null && ds.Tables != null && ds.Tables[0].Rows.Count > 0)
                {
                    DataTable dt = ds.Tables[0];
                    infoList = XmlSendResult.ToEntityList<SheetEntity>(dt);
                }
            }
            catch (Exception ex)
            {
                // Unlike the sync methods, this log records both operDate and sheetType.
                LogProvider.WriterLog(
                    typeof(ShopWCFService),
                    "GetSheetEntity",
                    "" + string.Format("{0}={1},{2}={3}", "operDate", operDate, "sheetType", sheetType) + "",
                    ex.Message,
                    ex.StackTrace);
                throw ex;
            }
            return infoList;
        }


        /// <summary>
        /// 获取会员积分信息
        /// </summary>
        /// <param name="VipId"></param>
        /// <returns></returns>
        public VipMEntity GetVipBaseInfo(string VipId)
        {
            // Holds the mapped rows so that only the first one is returned.
            List<VipMEntity> infoList = new List<VipMEntity>();
            try
            {
                DataSet ds = BaseInfoServ.GetVipBaseInfo(VipId);
                // Any DataSet without rows in table 0 leaves the list empty.
                if (ds != null && ds.Tables != null && ds.Tables[0].Rows.Count > 0)
                {
                    DataTable dt = ds.Tables[0];
                    infoList = XmlSendResult.ToEntityList<VipMEntity>(dt);
                }
            }
            catch (Exception ex)
            {
                // Logged under the name GetVipIntegral rather than GetVipBaseInfo.
                LogProvider.WriterLog(
                    typeof(ShopWCFService),
                    "GetVipIntegral",
                    "" + string.Format("{0}={1}", "VipId", VipId) + "",
                    ex.Message,
                    ex.StackTrace);
                throw ex;
            }
            // Returns the first mapped row, or a new default VipMEntity when nothing matched, so
            // callers must not test for null to detect a missing member.
            return infoList.Count > 0 ? infoList[0] : new VipMEntity();
        }


        /// <summary>
        /// 根据会员手机号码返回会员信息
        /// </summary>
        /// <param name="Mobile"></param>
        /// <returns></returns>
        public RetailCustomerEntity GetCusInfoByMobile(string Mobile)
        {
            List<RetailCustomerEntity> infoList = new List<RetailCustomerEntity>();
            try
            {
                // Looks up customers by mobile number; if several rows match, only the first is
                // returned below.
                DataSet ds = BaseInfoServ.GetCusInfoByMobile(Mobile);
                if (ds != null && ds.Tables != null && ds.Tables[0].Rows.Count > 0)
                {
                    DataTable dt = ds.Tables[0];
                    infoList = XmlSendResult.ToEntityList<RetailCustomerEntity>(dt);
                }
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(
                    typeof(ShopWCFService),
                    "GetCusInfoByMobile",
                    "" + string.Format("{0}={1}", "Mobile", Mobile) + "",
                    ex.Message,
                    ex.StackTrace);
                throw ex;
            }
            // When no customer matches, a blank RetailCustomerEntity is returned, not null.
            return infoList.Count > 0 ? infoList[0] : new RetailCustomerEntity();
        }

        /// <summary>
        /// 根据流水号获取零售信息
        /// </summary>
        /// <param name="flowId"></param>
        /// <returns></returns>
        public List<RetailSynEntity> GetRetailSynEntity(int flowId, out int maxFlowId)
        {
            List<RetailSynEntity> infoList = new List<RetailSynEntity>();
            try
            {
                // GetRetail sets maxFlowId through the out parameter. If it throws, the exception
                // is rethrown below, so the out value is never seen by the caller.
                DataSet ds = ShopSheetServ.GetRetail(flowId, out maxFlowId);
                // Does not check the row count; an empty table 0 maps to an empty list.
                if (ds != null && ds.Tables != null)
                {
                    DataTable dt = ds.Tables[0];
                    infoList = XmlSendResult.ToEntityList<RetailSynEntity>(dt);
                }
            }
            catch (Exception ex)
            {
                // Logs under the label GetRetailEntity together with the requested flowId.
                LogProvider.WriterLog(
                    typeof(ShopWCFService),
                    "GetRetailEntity",
                    "" + string.Format("{0}={1}", "flowId", flowId) + "",
                    ex.Message,
                    ex.StackTrace);
                throw ex;
            }
            return infoList;
        }

        /// <summary>
        /// 根据机构获取零售信息
        /// </summary>
        /// <param name="rndSeed"></param>
        /// <param name="branchId"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public List<RetailSynEntity> GetRetailSynEntityFromBranch(string rndSeed, string branchId, string key)
        {
            try
            {
                // Runs the signature check on key against rndSeed. An exception from
                // CipherHelper.ServiceDecrypt is logged and rethrown, so no retail data is read
                // after it; the returned bool is kept only in a local.
                bool md5pwd = CipherHelper.ServiceDecrypt(key, rndSeed, "SERVICE_KEY_PLACEHOLDER");
            }
            catch (Exception ex)
            {
                // This log entry has an empty method label and records rndSeed, branchId and key,
                // with a prefix on the message.
                LogProvider.WriterLog(typeof(ShopWCFService), "", string.Format("{0}={1}", "rndSeed", rndSeed) + "," + string.Format("{0}={1}", "branchId", branchId) + "," + string.Format("{0}={1}", "key", key), "GetRetailSynEntity 签名错误" + ex.Message, ex.StackTrace);
                throw ex;
            }


            // Built only after the signature step has completed without throwing.
            List<RetailSynEntity> infoList = new List<RetailSynEntity>();
            try
            {
                // This overload of GetRetail filters by branch instead of by flow number.
                DataSet ds = ShopSheetServ.GetRetail(branchId);
                if (ds != null && ds.Tables != null)
                {
                    DataTable dt = ds.Tables[0];
                    infoList = XmlSendResult.ToEntityList<RetailSynEntity>(dt);
                }
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(
                    typeof(ShopWCFService),
                    "GetRetailSynEntity",
                    "" + string.Format("{0}={1}", "branchId", branchId) + "",
                    ex.Message,
                    ex.StackTrace);
                throw ex;
            }
            return infoList;
        }

        /// <summary>
        /// 获取周边机构列表
        /// </summary>
        /// <returns></returns>
        public List<BranchEntity> GetBranchEntityListByAround(string posStorageId, string BranchId, string BranchName)
        {
            List<BranchEntity> infoList = new List<BranchEntity>();
            try
            {
                // Searches branches around the given POS storage, optionally narrowed by BranchId
                // and BranchName.
                DataSet ds = BaseInfoServ.GetBranchEntityByAround(posStorageId, BranchId, BranchName);
                if (ds != null && ds.Tables != null && ds.Tables[0].Rows.Count > 0)
                {
                    DataTable dt = ds.Tables[0];
                    infoList = XmlSendResult.ToEntityList<BranchEntity>(dt);
                }
            }
            catch (Exception ex)
            {
                // Only posStorageId is logged; BranchId and BranchName are not.
                LogProvider.WriterLog(
                    typeof(ShopWCFService),
                    "GetBranchEntityListByAround",
                    "" + string.Format("{0}={1}", "posStorageId", posStorageId) + "",
                    ex.Message,
                    ex.StackTrace);
                throw ex;
            }
            return infoList;
        }

        /// <summary>
        /// 获取储值卡详情
        /// </summary>
        /// <param name="GiftCardNo"></param>
        /// <returns></returns>
        public DataTable GetGiftCertificateEntity(string GiftCardNo)
        {
            // Declared but never filled, because the raw DataTable is returned instead of mapped
            // entities.
            List<GiftCertificateEntity> infoList = new List<GiftCertificateEntity>();
            // Stays null when the card lookup returns no rows, so callers receive null rather than
            // an empty table.
            DataTable dtResult = null;
            try
            {
                DataSet ds = BaseInfoServ.GetGiftCertificateEntity(GiftCardNo);
                if (ds != null && ds.Tables != null && ds.Tables[0].Rows.Count > 0)
                {
                    // Returns table 0 itself, with whatever columns the lookup produced.
                    dtResult = ds.Tables[0];
                }
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(
                    typeof(ShopWCFService),
                    "GetGiftCertificateEntity",
                    "" + string.Format("{0}={1}", "GiftCardNo", GiftCardNo) + "",
                    ex.Message,
                    ex.StackTrace);
                throw ex;
            }
            return dtResult;
        }


        /// <summary>
        /// 注册IP检查收银机，并返回收银机ID
        /// </summary>
        /// <param name="BranchId"></param>
        /// <param name="LoginIp"></param>
        /// <returns></returns>
        public string SearchPos(string BranchId, string LoginIp)
        {
            // Stays empty if BaseInfoServ.SearchPos returns an empty string.
            string posId = string.Empty;
            try
            {
                posId = BaseInfoServ.SearchPos(BranchId, LoginIp);
            }
            catch (Exception ex)
            {
                // Logs under the label GetPos with BranchId and LoginIp joined by hand.
                LogProvider.WriterLog(typeof(ShopWCFService), "GetPos", "BranchId=" + BranchId + ",LoginIp=" + LoginIp, ex.Message, ex.StackTrace);
                throw ex;
            }
            return posId;
        }


        /// <summary>
        /// 上传新收银机注册信息
        /// </summary>
        /// <param name="BranchId"></param>
        /// <param name="POSId"></param>
        /// <param name="MachineName"></param>
        /// <param name="LoginIp"></param>
        /// <param name="POSId2"></param>
        /// <returns></returns>
        public int SavePos(string BranchId, string POSId, string MachineName, string LoginIp, out string POSId2)
        {
            try
            {
                // All four inputs must be non-empty after BaseUtil.VarToStr before anything is
                // saved.
                if (BaseUtil.VarToStr(BranchId) == "" ||
                    BaseUtil.VarToStr(POSId) == "" ||
                    BaseUtil.VarToStr(MachineName) == "" ||
                    BaseUtil.VarToStr(LoginIp) == "")
                {
                    // The out parameter has to be set on every return path, so it is cleared here.
                    POSId2 = "";
                    // Returns code 3 to mean one of the four inputs was empty, without calling
                    // BaseInfoServ. For example, LoginIp = "" returns 3 with POSId2 = "".
                    return 3;
                }
                // The return code and POSId2 both come from BaseInfoServ.SavePos.
                return BaseInfoServ.SavePos(BranchId, POSId, MachineName, LoginIp, out POSId2);
            }
            catch (Exception ex)
            {
                // Records all four registration inputs to help diagnose a failed save.
                LogProvider.WriterLog(
                    typeof(ShopWCFService),
                    "SavePos",
                    "" + string.Format("{0}={1}", "BranchId", BranchId) + "," + string.Format("{0}={1}", "POSId", POSId) + "," + string.Format("{0}={1}", "MachineName", MachineName) + "," + string.Format("{0}={1}", "LoginIp", LoginIp) + "",
                    ex.Message,
                    ex.StackTrace);
                throw ex;
            }
        }
        #region 会员信息统一
        /// <summary>
        /// 获取会员信息
        /// </summary>
        /// <param name="VipId"></param>
        /// <returns></returns>
        public VipMEntity GetVipInfoById(string VipId)
        {
            List<VipMEntity> infoList = new List<VipMEntity>();
            try
            {
                // Calls the BLL BaseInfoServ by its full name; this lookup returns a DataTable,
                // not a DataSet.
                DataTable dt = MireLio.BLL.Shop.BaseInfoServ.GetVipInfoById(VipId);
                if (dt != null && dt.Rows.Count > 0)
                {
                    infoList = XmlSendResult.ToEntityList<VipMEntity>(dt);
                }
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(
                    typeof(ShopWCFService),
                    "GetVipInfoById",
                    "" + string.Format("{0}={1}", "VipId", VipId) + "",
                    ex.Message,
                    ex.StackTrace);
                throw ex;
            }
            // Returns the first row, or a blank VipMEntity when nothing matched.
            return infoList.Count > 0 ? infoList[0] : new VipMEntity();
        }

        /// <summary>
        /// 获取会员信息备用
        /// </summary>
        /// <param name="VipId"></param>
        /// <returns></returns>
        public VipMEntity GetVipInfoByIdInBak(string VipId)
        {
            List<VipMEntity> infoList = new List<VipMEntity>();
            try
            {
                // Same mapping as GetVipInfoById but reads through GetVipInfoByIdInBak.
                DataTable dt = MireLio.BLL.Shop.BaseInfoServ.GetVipInfoByIdInBak(VipId);
                if (dt != null && dt.Rows.Count > 0)
                {
                    infoList = XmlSendResult.ToEntityList<VipMEntity>(dt);
                }
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(
                    typeof(ShopWCFService),
                    "GetVipInfoByIdInBak",
                    "" + string.Format("{0}={1}", "VipId", VipId) + "",
                    ex.Message,
                    ex.StackTrace);
                throw ex;
            }
            // Returns a blank entity on no match, the same as the primary lookup.
            return infoList.Count > 0 ? infoList[0] : new VipMEntity();
        }

        /// <summary>
        /// 获取会员信息
        /// </summary>
        /// <param name="VipId"></param>
        /// <returns></returns>
        public List<VipMEntity> GetVipInfoByMobile(string VipId)
        {
            List<VipMEntity> infoList = new List<VipMEntity>();
            try
            {
                // Passes the parameter named VipId to the mobile-based lookup and returns every
                // matching row, not just the first.
                DataTable dt = MireLio.BLL.Shop.BaseInfoServ.GetVipInfoByMobile(VipId);
                if (dt != null && dt.Rows.Count > 0)
                {
                    infoList = XmlSendResult.ToEntityList<VipMEntity>(dt);
                }
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(
                    typeof(ShopWCFService),
                    "GetVipInfoByMobile",
                    "" + string.Format("{0}={1}", "VipId", VipId) + "",
                    ex.Message,
                    ex.StackTrace);
                throw ex;
            }
            return infoList;
        }


        /// <summary>
        /// 判断一手机号码是否已经注册会员了
        /// </summary>
        /// <param name="mobile"></param>
        /// <returns></returns>
        public string IsExistMobileByVipClsCardFlag(string mobile, string vipClsId, string id = "")
        {
            // Passes mobile, vipClsId and the optional id straight through, and returns
            // BaseInfoServ's string result unchanged with no logging.
            return BaseInfoServ.IsExistMobileByVipClsCardFlag(mobile, vipClsId, id);
        }
        #endregion

        /// <summary>
        /// 检查注册码
        /// </summary>
        /// <param name="branchId"></param>
        /// <param name="posId"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public List<SysSettingEntity> GetPosFlow(string branchId, string posId, string key)
        {
            try
            {
                // The signed text is branchId and posId joined by a comma. For example, branchId
                // "001" and posId "02" are checked as "001,02".
                bool md5pwd = CipherHelper.ServiceDecrypt(key, branchId + "," + posId, "SERVICE_KEY_PLACEHOLDER");
            }
            catch (Exception ex)
            {
                // This log entry has an empty method label and records branchId, posId and key,
                // with a prefix on the message.
                LogProvider.WriterLog(typeof(ShopWCFService), "", string.Format("{0}={1}", "branchId", branchId) + "," + string.Format("{0}={1}", "posId", posId) + "," + string.Format("{0}={1}", "key", key), "GetPosFlow 签名错误" + ex.Message, ex.StackTrace);
                throw ex;
            }
            List<SysSettingEntity> infoList = new List<SysSettingEntity>();
            try
            {
                // Always adds exactly one SysSettingEntity, whatever GetPosFlow returns, so the
                // list has one element.
                SysSettingEntity info = BaseInfoServ.GetPosFlow(branchId, posId);
                infoList.Add(info);
                // Only in debug mode is the returned setting serialized as text and logged.
                if (Common.Common.isDebug)
                {
                    LogProvider.WriterLog(
           typeof(ShopWCFService),
           "GetPosFlow",
           "" + string.Format("{0}={1}", "返回值:", XmlSendResult.ToText<SysSettingEntity>(infoList.ToArray())) + "",
           "",
           "");
                }
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(
                                   typeof(ShopWCFService),
           "GetPosFlow",
           "" + string.Format("{0}={1}", "branchId", branchId) + "," + string.Format("{0}={1}", "posId", posId) + "",
           ex.Message,
           ex.StackTrace);
                throw ex;
            }
            return infoList;
        }

        /// <summary>
        /// 根据不同类型返回对应对象
        /// </summary>
        /// <param name="valueType">类型</param>
        /// <param name="value">值</param>
        /// <returns>对应的类型</returns>
        private object TranslateValue(Type valueType, Object value)
        {
            // Converts a raw column value to the requested type. For every listed type, null or
            // DBNull gives a default: empty string, 0, false or a fixed DateTime for plain types,
            // and null for nullable types. Any other type is returned unchanged.
            if (valueType == typeof(string))
            {
                return value == null || value == DBNull.Value ? string.Empty : BaseUtil.VarToStr(value);
            }
            else if (valueType == typeof(double))
            {
                return value == null || value == DBNull.Value ? 0 : Convert.ToDouble(value);
            }
            else if (valueType == typeof(decimal))
            {
                return value == null || value == DBNull.Value ? decimal.Zero : Convert.ToDecimal(value);
            }
            else if (valueType == typeof(int))
            {
                return value == null || value == DBNull.Value ? 0 : Convert.ToInt32(value);
            }
            else if (valueType == typeof(bool))
            {
                // Reads "N" and "0" as false and "Y" and "1" as true; other text goes to
                // Convert.ToBoolean. For example, "true" gives true, while "abc" makes
                // Convert.ToBoolean throw a FormatException.
                return value == null || value == DBNull.Value || BaseUtil.VarToStr(value) == "N" ? false :
               (BaseUtil.VarToStr(value) == "Y" || BaseUtil.VarToStr(value) == "1" ? true : BaseUtil.VarToStr(value) == "0" ? false : Convert.ToBoolean(value));
            }
            else if (valueType == typeof(DateTime))
            {
                // A missing DateTime becomes the fixed value built here, not DateTime.MinValue.
                return value == null || value == DBNull.Value ? new DateTime(1900, 1, 1, 0, 0, 0) : Convert.ToDateTime(value);
            }
            else if (valueType == typeof(byte))
            {
                return value == null || value == DBNull.Value ? new byte() : Convert.ToByte(value);
            }
            else if (valueType == typeof(double?))
            {
                return value == null || value == DBNull.Value ? (double?)null : Convert.ToDouble(value);
            }
            else if (valueType == typeof(decimal?))
            {
                return value == null || value == DBNull.Value ? (decimal?)null : Convert.ToDecimal(value);
            }
            else if (valueType == typeof(int?))
            {
                return value == null || value == DBNull.Value ? (int?)null : Convert.ToInt32(value);
            }
            else if (valueType == typeof(bool?))
            {
                // Same text rules as the plain bool branch, except that null or DBNull gives null
                // instead of false.
                return value == null || value == DBNull.Value ? (bool?)null : BaseUtil.VarToStr(value) == "N" ? false :
                (BaseUtil.VarToStr(value) == "Y" || BaseUtil.VarToStr(value) == "1" ? true : BaseUtil.VarToStr(value) == "0" ? false : Convert.ToBoolean(value));
            }
            else if (valueType == typeof(DateTime?))
            {
                return value == null || value == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(value);
            }
            else if (valueType == typeof(Byte?))
            {
                return value == null || value == DBNull.Value ? (byte?)null : Convert.ToByte(value);
            }
            else
            {
                // Types not listed above, such as long or Guid, pass through without conversion or
                // DBNull handling.
                return value;
            }
        }

        /// <summary>
        /// 获取当前服务器时间
        /// </summary>
        /// <returns></returns>
        public DateTime GetServerDateTime()
        {
            string dateTime = "";
            try
            {
                // The server time arrives as a string from BaseInfoServ.
                dateTime = BaseInfoServ.GetServerDateTime();
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(
                    typeof(ShopWCFService),
                    "GetServerDateTime",
                    "",
                    ex.Message,
                    ex.StackTrace);
                throw ex;
            }
            // An empty string gives default(DateTime); otherwise DateTime.Parse reads it with the
            // current culture, and text it cannot parse throws outside the try block, so it is not
            // logged here.
            return dateTime != "" ? DateTime.Parse(dateTime) : new DateTime();
        }

        /// <summary>
        /// 测试接口
        /// </summary>
        /// <returns></returns>
        public string Test()
        {
            // Always returns "1" and reads no data, so a caller can use it to check that the
            // service answers.
            return "1";
        }


    }
}
