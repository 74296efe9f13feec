/*
 * Serves read-only lists of base data, sheets and templates through the shop WCF service. Every
 * method first passes key and a request number (flowId, or validateKey for hot keys) to
 * CipherHelper.ServiceDecrypt, and if that call throws it logs and rethrows before any data is
 * read. After the check passes, each method queries BaseInfoServ or ShopSheetServ. Most then
 * convert the first DataTable with XmlSendResult.ToEntityList and, when Common.Common.isDebug is
 * set, log the serialized result. The VIP class, promotion and enquiry template readers also
 * attach child rows to each parent entity before returning it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel.Activation;//启用兼容aspnet
using MireLio.Common;
using ElleRio;
using ElleRio.BaseInfo;
using MireLio.BLL.Shop;
using System.Data;
using MireLio.Realize.ErrorHandler;
using Quanerel.Core;
using ElleRio.Sheet;
using MireLio.BLL;

namespace MireLio.Realize.ShopService
{
    public partial class ShopWCFService:Contract.IShopService.IShopWCFService
    {
        #region Base
        #region 1、GetPaymentEntity
        /// <summary>
        /// Returns payment entities read from BaseInfoServ.GetPayment. The later single-table
        /// readers follow the same steps: signature check, query, conversion of the first table,
        /// then an optional debug log.
        /// </summary>
        public List<PaymentEntity> GetPaymentEntityList(int flowId, out int maxFlowId,string key,string branchId)
        {
            // The check must come before any data access. Its return value is ignored, so the only
            // effect used here is that a throw ends the request before BaseInfoServ is called.
            try
            {
                CipherHelper.ServiceDecrypt(key, flowId.ToString(), "CIPHER_KEY_PLACEHOLDER");
            }
            catch (Exception ex)
            {
                // Both flowId and the raw key are written, so the rejected pair appears in the
                // log. The method slot is left empty, and the method name is carried in the
                // message text instead.
                LogProvider.WriterLog(typeof(ShopWCFService), "", string.Format("flowId={0},key={1}", new object[] { flowId, key }), "GetPaymentEntityList 签名错误"+ex.Message, ex.StackTrace);
                // Rethrowing makes the WCF caller see a failure instead of an empty list.
                // maxFlowId is never assigned on this path, which the compiler accepts because the
                // method exits by exception.
                throw ex;
            }
            
            // This initial list is never returned as it stands. It is either replaced by the
            // converted table below or abandoned when an exception is rethrown.
            List<PaymentEntity> List = new List<PaymentEntity>();
            try
            {
                // maxFlowId is filled by the BLL call and passed back unchanged. Only Tables[0] is
                // read, so a null DataSet or one with no tables raises here and lands in the catch
                // below.
                DataSet ds =  BaseInfoServ.GetPayment(flowId, out maxFlowId);
                List = XmlSendResult.ToEntityList<PaymentEntity>(ds.Tables[0]);
                // Debug logging serializes the whole returned list with XmlSendResult.ToText, so
                // with isDebug on, the logging cost grows with the size of the list.
                if (Common.Common.isDebug)
                {
                    LogProvider.WriterLog(typeof(ShopWCFService), "GetPaymentEntityList", string.Format("{0}={1}", "返回值:", XmlSendResult.ToText(List.ToArray())), "", "");
                }
            }
            catch (Exception ex)
            {

                // Data failures log only flowId, not the key, and then rethrow to the caller.
                LogProvider.WriterLog(typeof(ShopWCFService), "GetPaymentEntityList", string.Format("{0}={1}", "flowId", flowId), ex.Message, ex.StackTrace);
                throw ex;
            }
            return List;
        }
        #endregion

        #region 2、GetSysSettingEntity
        /// <summary>
        /// Same check-then-load sequence as the payment list, reading system settings through
        /// BaseInfoServ.GetSysSetting.
        /// </summary>
        public List<SysSettingEntity> GetSysSettingEntityList(int flowId, out int maxFlowId, string key, string branchId)
        {
            try
            {
                CipherHelper.ServiceDecrypt(key, flowId.ToString(), "CIPHER_KEY_PLACEHOLDER");
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "", string.Format("flowId={0},key={1}", new object[] { flowId, key }), "GetSysSettingEntityList 签名错误" + ex.Message, ex.StackTrace);
                throw ex;
            }
            
            List<SysSettingEntity> List = new List<SysSettingEntity>();
            try
            {
                // As in the other single-table readers, any tables after the first are ignored.
                DataSet ds = BaseInfoServ.GetSysSetting(flowId, out maxFlowId);
                List = XmlSendResult.ToEntityList<SysSettingEntity>(ds.Tables[0]);
                if (Common.Common.isDebug)
                {
                    LogProvider.WriterLog(typeof(ShopWCFService), "GetSysSettingEntityList", string.Format("{0}={1}", "返回值:", XmlSendResult.ToText(List.ToArray())), "", "");
                }
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "GetSysSettingEntityList", string.Format("{0}={1}", "flowId", flowId), ex.Message, ex.StackTrace);
                throw ex;
            }
            return List;
        }
        #endregion

        #region 3、GetUnitEntity
        /// <summary>
        /// Returns unit entities from BaseInfoServ.GetUnit, with the same signature check and error
        /// handling as the payment list.
        /// </summary>
        public List<UnitEntity> GetUnitEntityList(int flowId, out int maxFlowId, string key, string branchId)
        {
            try
            {
                CipherHelper.ServiceDecrypt(key, flowId.ToString(), "CIPHER_KEY_PLACEHOLDER");
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "", string.Format("flowId={0},key={1}", new object[] { flowId, key }), "GetUnitEntityList 签名错误" + ex.Message, ex.StackTrace);
                throw ex;
            }

            List<UnitEntity> List = new List<UnitEntity>();
            try
            {
                DataSet ds = BaseInfoServ.GetUnit(flowId, out maxFlowId);
                List = XmlSendResult.ToEntityList<UnitEntity>(ds.Tables[0]);
                if (Common.Common.isDebug)
                {
                    LogProvider.WriterLog(typeof(ShopWCFService), "GetUnitEntityList", string.Format("{0}={1}", "返回值:", XmlSendResult.ToText(List.ToArray())), "", "");
                }
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "GetUnitEntityList", string.Format("{0}={1}", "flowId", flowId), ex.Message, ex.StackTrace);
                throw ex;
            }
            return List;
        }
        #endregion

        #region 4、GetVipEntity
        /// <summary>
        /// Returns VIP entities from BaseInfoServ.GetVip. Failures are logged and rethrown in the
        /// same way as in the payment list.
        /// </summary>
        public List<VipEntity> GetVipEntityList(int flowId, out int maxFlowId, string key, string branchId)
        {
            try
            {
                CipherHelper.ServiceDecrypt(key, flowId.ToString(), "CIPHER_KEY_PLACEHOLDER");
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "", string.Format("flowId={0},key={1}", new object[] { flowId, key }), "GetVipEntityList 签名错误" + ex.Message, ex.StackTrace);
                throw ex;
            }
            
            List<VipEntity> List = new List<VipEntity>();
            try
            {
                // The whole converted first table goes back to the caller, with no filtering here.
                DataSet ds = BaseInfoServ.GetVip(flowId, out maxFlowId);
                List = XmlSendResult.ToEntityList<VipEntity>(ds.Tables[0]);
                if (Common.Common.isDebug)
                {
                    LogProvider.WriterLog(typeof(ShopWCFService), "GetVipEntityList", string.Format("{0}={1}", "返回值:", XmlSendResult.ToText(List.ToArray())), "", "");
                }
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "GetVipEntityList", string.Format("{0}={1}", "flowId", flowId), ex.Message, ex.StackTrace);
                throw ex;
            }
            return List;
        }
        #endregion

        #region 5、GetVipPhotoEntity
        /// <summary>
        /// Returns VIP photo entities from BaseInfoServ.GetVipPhoto, following the payment list
        /// pattern.
        /// </summary>
        public List<VipPhotoEntity> GetVipPhotoEntityList(int flowId, out int maxFlowId, string key, string branchId)
        {
            try
            {
                CipherHelper.ServiceDecrypt(key, flowId.ToString(), "CIPHER_KEY_PLACEHOLDER");
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "", string.Format("flowId={0},key={1}", new object[] { flowId, key }), "GetVipPhotoEntityList 签名错误" + ex.Message, ex.StackTrace);
                throw ex;
            }
            List<VipPhotoEntity> List = new List<VipPhotoEntity>();
            try
            {
                DataSet ds = BaseInfoServ.GetVipPhoto(flowId, out maxFlowId);
                List = XmlSendResult.ToEntityList<VipPhotoEntity>(ds.Tables[0]);
                if (Common.Common.isDebug)
                {
                    LogProvider.WriterLog(typeof(ShopWCFService), "GetVipPhotoEntityList", string.Format("{0}={1}", "返回值:", XmlSendResult.ToText(List.ToArray())), "", "");
                }
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "GetVipPhotoEntityList", string.Format("{0}={1}", "flowId", flowId), ex.Message, ex.StackTrace);
                throw ex;
            }
            return List;
        }
        #endregion

        #region 6、GetVipClsEntity
        /// <summary>
        /// Returns VIP classes, each carrying its discount rows. The discounts are fetched with one
        /// extra query per class after the class list has been loaded.
        /// </summary>
        public List<VipClsEntity> GetVipClsEntityList(int flowId, out int maxFlowId, string key, string branchId)
        {
            try
            {
                CipherHelper.ServiceDecrypt(key, flowId.ToString(), "CIPHER_KEY_PLACEHOLDER");
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "", string.Format("flowId={0},key={1}", new object[] { flowId, key }), "GetVipClsEntityList 签名错误" + ex.Message, ex.StackTrace);
                throw ex;
            }
            List<VipClsEntity> List = new List<VipClsEntity>();
            try
            {
                // maxFlowId comes only from this class query. The discount queries below take no
                // flow number and do not affect it.
                DataSet ds = BaseInfoServ.GetVipCls(flowId, out maxFlowId);
                List = XmlSendResult.ToEntityList<VipClsEntity>(ds.Tables[0]);
                // For N classes this loop makes N further GetVipClsDiscountEntity calls. For
                // example, 20 classes cost 21 queries in total. Discounts are looked up by
                // VipClsId alone, not by flowId.
                foreach (VipClsEntity item in List)
                {
                    DataSet vipClsDisDs = BaseInfoServ.GetVipClsDiscountEntity(item.VipClsId);
                    List<VipClsDiscountEntity> VipClsDiscountList = new List<VipClsDiscountEntity>();
                    // The empty list created just above is replaced by the converted first table
                    // of the discount DataSet. Each class receives its own list.
                    VipClsDiscountList = XmlSendResult.ToEntityList<VipClsDiscountEntity>(vipClsDisDs.Tables[0]);
                    item.VipClsDiscountList = VipClsDiscountList;
                }
                if (Common.Common.isDebug)
                {
                    LogProvider.WriterLog(typeof(ShopWCFService), "GetVipClsEntityList", string.Format("{0}={1}", "返回值:", XmlSendResult.ToText(List.ToArray())), "", "");
                }
            }
            catch (Exception ex)
            {

                // A failure while loading any one class's discounts aborts the whole call, and no
                // partly filled list is returned.
                LogProvider.WriterLog(typeof(ShopWCFService), "GetVipClsEntityList", string.Format("{0}={1}", "flowId", flowId), ex.Message, ex.StackTrace);
                throw ex;
            }
            return List;
        }
        #endregion

        #region 7、GetGiftTicketClsEntity
        /// <summary>
        /// Returns gift ticket classes from BaseInfoServ.GetGiftTicketCls, using the same check,
        /// convert and debug-log steps as the payment list.
        /// </summary>
        public List<GiftTicketClsEntity> GetGiftTicketClsEntityList(int flowId, out int maxFlowId, string key, string branchId)
        {
            
            try
            {
                CipherHelper.ServiceDecrypt(key, flowId.ToString(), "CIPHER_KEY_PLACEHOLDER");
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "", string.Format("flowId={0},key={1}", new object[] { flowId, key }), "GetGiftTicketClsEntityList 签名错误" + ex.Message, ex.StackTrace);
                throw ex;
            }
            List<GiftTicketClsEntity> List = new List<GiftTicketClsEntity>();
            try
            {
                DataSet ds = BaseInfoServ.GetGiftTicketCls(flowId, out maxFlowId);
                List = XmlSendResult.ToEntityList<GiftTicketClsEntity>(ds.Tables[0]);
                if (Common.Common.isDebug)
                {
                    LogProvider.WriterLog(typeof(ShopWCFService), "GetVipClsEntityList", string.Format("{0}={1}", "返回值:", XmlSendResult.ToText(List.ToArray())), "", "");
                }
            }
            catch (Exception ex)
            {

                LogProvider.WriterLog(typeof(ShopWCFService), "GetVipClsEntityList", string.Format("{0}={1}", "flowId", flowId), ex.Message, ex.StackTrace);
                throw ex;
            }
            return List;
        }
        #endregion
        #endregion

        #region Sheet
         #region 1、GetPromotion
         /// <summary>
         /// Loads promotion sheets and attaches to each header its entries, days, rules and VIP
         /// class grants. Unlike the base-data readers, this method passes branchId into the query,
         /// ShopSheetServ.GetPromotion.
         /// </summary>
         public List<PromotionEntity> GetPromotionEntity(int flowId, out int maxFlowId,  string key, string branchId)
         {
             try
             {
                 CipherHelper.ServiceDecrypt(key, flowId.ToString(), "CIPHER_KEY_PLACEHOLDER");
             }
             catch (Exception ex)
             {
                 // This failure log also records branchId, because the promotion query depends on
                 // it.
                 LogProvider.WriterLog(typeof(ShopWCFService), "", string.Format("flowId={0},key={1},branchId={2}", new object[] { flowId, key, branchId }), "GetPromotionEntity 签名错误" + ex.Message, ex.StackTrace);
                 throw ex;
             }
             // The child lists start empty and only hold rows until they are shared out to
             // headers. Only promotionList is returned.
             List<PromotionEntity> promotionList = new List<PromotionEntity>();
             List<PromotionEntryEntity> promotionsEntryList = new List<PromotionEntryEntity>();
             List<PromotionDayEntity> promotionsDayList = new List<PromotionDayEntity>();
             List<PromotionRulesEntry> promotionRuleList=new List<PromotionRulesEntry>();
             List<SheetVipClsGrantEntity> promotionClsList = new List<SheetVipClsGrantEntity>();
             try
             {
               
                 DataSet ds = ShopSheetServ.GetPromotion(flowId, out maxFlowId, branchId);
                 // A null DataSet skips all assembly and returns an empty promotionList, while
                 // maxFlowId keeps whatever GetPromotion set. A DataSet with zero tables passes
                 // this check and throws at Tables[0].
                 if (ds != null && ds.Tables != null)
                 {
                     DataTable dt = ds.Tables[0];
                     promotionList = XmlSendResult.ToEntityList<PromotionEntity>(dt);
                     // Each child table is used only when the DataSet is long enough to contain
                     // it. A missing table leaves that property at the entity's default on every
                     // promotion.
                     if (ds.Tables.Count >= 2)
                     {
                         DataTable dtEntry = ds.Tables[1];
                         promotionsEntryList = XmlSendResult.ToEntityList<PromotionEntryEntity>(dtEntry);
                         foreach (var promotionEntity in promotionList)
                         {
                             // Rows are matched to headers on the string forms of Id and SheetId
                             // produced by BaseUtil.VarToStr, so keys of different types match
                             // when they convert to the same string. FindAll gives an empty list,
                             // not null, to a promotion with no rows. The scan is headers times
                             // rows: 50 promotions and 2000 entries make 100000 comparisons.
                             promotionEntity.Details = promotionsEntryList.FindAll(p => BaseUtil.VarToStr(promotionEntity.Id) == BaseUtil.VarToStr(p.SheetId));
                         }
                     }
                    // Days need a third table. With exactly two tables, Details are filled but
                    // Days are not.
                    if (ds.Tables.Count >= 3)
                    {
                        DataTable dtDays = ds.Tables[2];
                        promotionsDayList = XmlSendResult.ToEntityList<PromotionDayEntity>(dtDays);
                        foreach (var promotionEntity in promotionList)
                        {
                            promotionEntity.Days = promotionsDayList.FindAll(p => BaseUtil.VarToStr(promotionEntity.Id) == BaseUtil.VarToStr(p.SheetId));
                        }
                    }
                    // Rules and VIP class grants are read together and need five tables. With
                    // exactly four, Tables[3] is not read and neither RuleDetails nor
                    // VipClsDetails is assigned.
                    if (ds.Tables.Count >= 5)
                    {
                        DataTable dtRule = ds.Tables[3];
                        promotionRuleList = XmlSendResult.ToEntityList<PromotionRulesEntry>(dtRule);
                        foreach (var promotionEntity in promotionList)
                        {
                            promotionEntity.RuleDetails = promotionRuleList.FindAll(p => BaseUtil.VarToStr(promotionEntity.Id) == BaseUtil.VarToStr(p.SheetId));
                        }

                        // Tables[4] holds the VIP class grants, matched on SheetId like the other
                        // child tables.
                        DataTable dtVipCls = ds.Tables[4];
                        promotionClsList = XmlSendResult.ToEntityList<SheetVipClsGrantEntity>(dtVipCls);
                        foreach (var promotionEntity in promotionList)
                        {
                            promotionEntity.VipClsDetails = promotionClsList.FindAll(p => BaseUtil.VarToStr(promotionEntity.Id) == BaseUtil.VarToStr(p.SheetId));
                        }
                    }
                 }
             }
             catch (Exception ex)
             {
                 // Any query or mapping failure drops the partly assembled list and rethrows it.
                 LogProvider.WriterLog(typeof(ShopWCFService), "GetPromotionEntity", string.Format("{0}={1}", "flowId", flowId), ex.Message, ex.StackTrace);
                 throw ex;
             }
             return promotionList;
         }
         #endregion

        #region 2、GetEnquiryTemplate
        /// <summary>
        /// Loads enquiry templates with their entry rows attached. It has the same structure as the
        /// promotion loader, but uses one child table matched on TemplateId and takes no branch
        /// filter.
        /// </summary>
        public List<EnquiryTemplateEntity> GetEnquiryTemplateEntity(int flowId, out int maxFlowId, string key, string branchId)
        {
            try
            {
                CipherHelper.ServiceDecrypt(key, flowId.ToString(), "CIPHER_KEY_PLACEHOLDER");
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "", string.Format("flowId={0},key={1}", new object[] { flowId, key }), "GetEnquiryTemplateEntity 签名错误" + ex.Message, ex.StackTrace);
                throw ex;
            }
            List<EnquiryTemplateEntity> enquiryList = new List<EnquiryTemplateEntity>();
            List<EnquiryTemplateEntryEntity> enquiryEntryList = new List<EnquiryTemplateEntryEntity>();
            try
            {

                DataSet ds = ShopSheetServ.GetEnquiryTemplate(flowId, out maxFlowId);
                // A null DataSet returns an empty list. With only one table, the templates come
                // back without Details assigned.
                if (ds != null && ds.Tables != null)
                {
                    DataTable dt = ds.Tables[0];
                    enquiryList = XmlSendResult.ToEntityList<EnquiryTemplateEntity>(dt);
                    if (ds.Tables.Count >= 2)
                    {
                        DataTable dtEntry = ds.Tables[1];
                        enquiryEntryList = XmlSendResult.ToEntityList<EnquiryTemplateEntryEntity>(dtEntry);
                        foreach (var enquiryEntity in enquiryList)
                        {
                            // The match uses the VarToStr string forms of Id and TemplateId, and
                            // each template gets its own list, which may be empty.
                            enquiryEntity.Details = enquiryEntryList.FindAll(p => BaseUtil.VarToStr(enquiryEntity.Id) == BaseUtil.VarToStr(p.TemplateId));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "GetEnquiryTemplateEntity", string.Format("{0}={1}", "flowId", flowId), ex.Message, ex.StackTrace);
                throw ex;
            }
            return enquiryList;
        }
        #endregion
        #endregion

        #region Hot Key
        /// <summary>
        /// Returns the hot key configuration as one whole list. validateKey is only the value
        /// signed together with key and does not select any rows.
        /// </summary>
        public List<SysHotKeyConfigEntity> GetSysHotKeyConfigEntityList(int validateKey, out int maxFlowId, string key, string branchId)
        {
            // maxFlowId is set to -1 first, so the out parameter is assigned on every path that
            // returns normally. The BLL call below takes no flow number and reports none.
            maxFlowId = -1;
            try
            {
                // The signature is checked against validateKey in place of a flowId.
                CipherHelper.ServiceDecrypt(key, validateKey.ToString(), "CIPHER_KEY_PLACEHOLDER");
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "GetSysHotKeyConfigEntityList", string.Format("validateKey={0},key={1}", new object[] { validateKey, key }), "GetSysHotKeyConfigEntityList 签名错误" + ex.Message, ex.StackTrace);
                throw ex;
            }
            List<SysHotKeyConfigEntity> List = new List<SysHotKeyConfigEntity>();
            try
            {
                // BaseInfoServ already returns entities here, so no DataSet conversion happens,
                // despite the variable name ds.
                var ds = BaseInfoServ.GetSysHotKeyConfigEntityList();
                List = ds;
                if (Common.Common.isDebug)
                {
                    LogProvider.WriterLog(typeof(ShopWCFService), "GetSysHotKeyConfigEntityList", string.Format("{0}={1}", "返回值:", XmlSendResult.ToText(List.ToArray())), "", "");
                }
            }
            catch (Exception ex)
            {
                // This catch logs validateKey and key with the same message text as the signature
                // failure above. The exception message and stack trace tell the two cases apart.
                LogProvider.WriterLog(typeof(ShopWCFService), "GetSysHotKeyConfigEntityList", string.Format("validateKey={0},key={1}", new object[] { validateKey, key }), "GetSysHotKeyConfigEntityList 签名错误" + ex.Message, ex.StackTrace);
                throw ex;
            }
            return List;
        }
        #endregion

        #region MAC地址相关
        /// <summary>
        /// Returns MAC address records from BaseInfoServ.GetSysMacAddr. Flow numbers and failures
        /// are handled as in the payment list.
        /// </summary>
        public List<SysMacAddrEntity> GetSysMacAddrEntityList(int flowId, out int maxFlowId, string key, string branchId)
        {

            try
            {
                CipherHelper.ServiceDecrypt(key, flowId.ToString(), "CIPHER_KEY_PLACEHOLDER");
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "", string.Format("flowId={0},key={1}", new object[] { flowId, key }), "GetSysMacAddrEntityList 签名错误" + ex.Message, ex.StackTrace);
                throw ex;
            }

            List<SysMacAddrEntity> List = new List<SysMacAddrEntity>();
            try
            {
                // As elsewhere, maxFlowId is whatever GetSysMacAddr reports, and only the first
                // table is converted.
                DataSet ds = BaseInfoServ.GetSysMacAddr(flowId, out maxFlowId);
                List = XmlSendResult.ToEntityList<SysMacAddrEntity>(ds.Tables[0]);
                if (Common.Common.isDebug)
                {
                    LogProvider.WriterLog(typeof(ShopWCFService), "GetSysMacAddrEntityList", string.Format("{0}={1}", "返回值:", XmlSendResult.ToText(List.ToArray())), "", "");
                }
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "GetSysMacAddrEntityList", string.Format("{0}={1}", "flowId", flowId), ex.Message, ex.StackTrace);
                throw ex;
            }
            return List;
        }
        #endregion

        #region 模板信息
        /// <summary>
        /// Returns POS template records from BaseInfoServ.GetSysPOSTemplate, using the single-table
        /// pattern of the payment list.
        /// </summary>
        public List<POSTemplateEntity> GetPOSTemplateEntityList(int flowId, out int maxFlowId, string key, string branchId)
        {

            try
            {
                CipherHelper.ServiceDecrypt(key, flowId.ToString(), "CIPHER_KEY_PLACEHOLDER");
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "", string.Format("flowId={0},key={1}", new object[] { flowId, key }), "GetPOSTemplateEntityList 签名错误" + ex.Message, ex.StackTrace);
                throw ex;
            }

            List<POSTemplateEntity> List = new List<POSTemplateEntity>();
            try
            {
                // A null DataSet or an empty Tables collection fails here and is logged with
                // flowId before being rethrown.
                DataSet ds = BaseInfoServ.GetSysPOSTemplate(flowId, out maxFlowId);
                List = XmlSendResult.ToEntityList<POSTemplateEntity>(ds.Tables[0]);
                if (Common.Common.isDebug)
                {
                    LogProvider.WriterLog(typeof(ShopWCFService), "GetPOSTemplateEntityList", string.Format("{0}={1}", "返回值:", XmlSendResult.ToText(List.ToArray())), "", "");
                }
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "GetPOSTemplateEntityList", string.Format("{0}={1}", "flowId", flowId), ex.Message, ex.StackTrace);
                throw ex;
            }
            return List;
        }
        #endregion

        #region 发票模板
        /// <summary>
        /// Returns invoice print templates from BaseInfoServ.GetInvoicePrintTemplate, with the same
        /// signature check, conversion and debug logging as the other single-table readers.
        /// </summary>
        public List<InvoicePrintTemplateEntity> GetInvoicePrintTemplateEntityList(int flowId, out int maxFlowId, string key, string branchId)
        {

            try
            {
                CipherHelper.ServiceDecrypt(key, flowId.ToString(), "CIPHER_KEY_PLACEHOLDER");
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "", string.Format("flowId={0},key={1}", new object[] { flowId, key }), "GetInvoicePrintTemplateEntityList 签名错误" + ex.Message, ex.StackTrace);
                throw ex;
            }

            List<InvoicePrintTemplateEntity> List = new List<InvoicePrintTemplateEntity>();
            try
            {
                // The converted first table is the whole result. branchId plays no part in this
                // query.
                DataSet ds = BaseInfoServ.GetInvoicePrintTemplate(flowId, out maxFlowId);
                List = XmlSendResult.ToEntityList<InvoicePrintTemplateEntity>(ds.Tables[0]);
                if (Common.Common.isDebug)
                {
                    LogProvider.WriterLog(typeof(ShopWCFService), "GetInvoicePrintTemplateEntityList", string.Format("{0}={1}", "返回值:", XmlSendResult.ToText(List.ToArray())), "", "");
                }
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "GetInvoicePrintTemplateEntityList", string.Format("{0}={1}", "flowId", flowId), ex.Message, ex.StackTrace);
                throw ex;
            }
            return List;
        }
        #endregion
    }
}
