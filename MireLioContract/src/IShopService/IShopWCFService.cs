/*
 * Declares the service contract through which callers download base data, upload retail, recharge,
 * cash-flow and log records, run member-card and stock operations, and save and approve sheets.
 * Many downloads share one signature: an int flowId goes in, and an int maxFlowId comes back in
 * the same reply as the list, followed by key and branchId. Uploads take a list plus a key and
 * return a list of the same entity type. No member keeps state or needs a set call order, and none
 * sets IsOneWay, so each call is a separate request and reply whose behaviour lives in the
 * implementing service.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Data;
using ElleRio;
using ElleRio.Sheet;
using ElleRio.BaseInfo;
using ElleRio.Stock;
using System.Xml.Linq;
namespace MireLio.Contract.IShopService
{
    /// <summary>
    /// The attribute sets no Name or Namespace, so WCF builds the contract name and every action
    /// from the interface and method names as written. Renaming either breaks clients that were
    /// generated against the old contract.
    /// </summary>
    [ServiceContract]
    public interface IShopWCFService
    {
        /// <summary>
        /// This method sits outside the download region but has the same four-argument shape as the
        /// downloads below, so a client can drive it through the same code.
        /// </summary>
        [OperationContract]
        List<AssistantEntity> GetAssistantEntityList(int flowId, out int maxFlowId, string key, string branchId);
        #region 从服务器下载基础信息集合

        /// <summary>
        /// WCF serializes out parameters into the response message. The caller therefore gets the
        /// list and maxFlowId together, or neither of them if the call faults.
        /// </summary>
        [OperationContract]
        List<BranchEntity> GetBranchEntityList(int flowId, out int maxFlowId, string key, string branchId);

        [OperationContract]
        List<CurrencyEntity> GetCurrencyEntityList(int flowId, out int maxFlowId, string key, string branchId);

        /// <summary>
        /// This follows the same shape as its neighbours. The key and branchId strings are passed
        /// through untouched by the contract, so whatever checks apply to them are done by the
        /// implementing service.
        /// </summary>
        [OperationContract]
        List<DictTableEntity> GetDictTableEntityList(int flowId, out int maxFlowId, string key, string branchId);

        [OperationContract]
        List<ItemEntity> GetItemEntityList(int flowId, out int maxFlowId, string key, string branchId);

        [OperationContract]
        List<ItemColorRnEntity> GetItemColorRnEntityList(int flowId, out int maxFlowId, string key, string branchId);

        [OperationContract]
        List<ItemSizeRnEntity> GetItemSizeRnEntityList(int flowId, out int maxFlowId, string key, string branchId);

        /// <summary>
        /// This is one of three separate colour, size and colour-size downloads. Each is a separate
        /// round trip with its own flowId and maxFlowId pair.
        /// </summary>
        [OperationContract]
        List<ItemColorSizeRnEntity> GetItemColorSizeRnEntityList(int flowId, out int maxFlowId, string key, string branchId);

        [OperationContract]
        List<ItemBranchEntity> GetItemBranchEntityList(int flowId, out int maxFlowId, string key, string branchId);

        [OperationContract]
        List<ItemBrandEntity> GetItemBrandEntityList(int flowId, out int maxFlowId, string key, string branchId);

        [OperationContract]
        List<ItemBarcodeEntity> GetItemBarcodeEntityList(int flowId, out int maxFlowId, string key, string branchId);

        [OperationContract]
        List<ItemClsEntity> GetItemClsEntityList(int flowId, out int maxFlowId, string key, string branchId);

        [OperationContract]
        List<ItemBarcodeUnitEntity> GetItemBarcodeUnitEntityList(int flowId, out int maxFlowId, string key, string branchId);

        /// <summary>
        /// This has the same signature as the plain barcode-unit download above. Both arguments are
        /// strings in the same order, so swapping the calls compiles silently.
        /// </summary>
        [OperationContract]
        List<ItemBarcodeUnitBranchEntity> GetItemBarcodeUnitBranchEntityList(int flowId, out int maxFlowId, string key, string branchId);

        [OperationContract]
        List<ItemPicEntity> GetItemPicEntityList(int flowId, out int maxFlowId, string key, string branchId);

        [OperationContract]
        List<OperatorEntity> GetOperatorEntityList(int flowId, out int maxFlowId, string key, string branchId);

        [OperationContract]
        List<PaymentEntity> GetPaymentEntityList(int flowId, out int maxFlowId, string key, string branchId);

        [OperationContract]
        List<SysSettingEntity> GetSysSettingEntityList(int flowId, out int maxFlowId, string key, string branchId);

        [OperationContract]
        List<UnitEntity> GetUnitEntityList(int flowId, out int maxFlowId, string key, string branchId);

        [OperationContract]
        List<VipEntity> GetVipEntityList(int flowId, out int maxFlowId, string key, string branchId);

        [OperationContract]
        List<VipPhotoEntity> GetVipPhotoEntityList(int flowId, out int maxFlowId, string key, string branchId);

        [OperationContract]
        List<VipClsEntity> GetVipClsEntityList(int flowId, out int maxFlowId, string key, string branchId);

        [OperationContract]
        List<SysMacAddrEntity> GetSysMacAddrEntityList(int flowId, out int maxFlowId, string key, string branchId);

        [OperationContract]
        List<POSTemplateEntity> GetPOSTemplateEntityList(int flowId, out int maxFlowId, string key, string branchId);

        [OperationContract]
        List<InvoicePrintTemplateEntity> GetInvoicePrintTemplateEntityList(int flowId, out int maxFlowId, string key, string branchId);

        /// <summary>
        /// The name has no List suffix, yet it still returns a List. It takes the same flowId, out
        /// maxFlowId, key and branchId arguments as the downloads above.
        /// </summary>
        [OperationContract]
        List<BranchManageScopeEntity> GetBranchManageScopeEntity(int flowId, out int maxFlowId, string key, string branchId);

        [OperationContract]
        List<BranchManageScopeEntryEntity> GetBranchManageScopeEntryEntity(int flowId, out int maxFlowId, string key, string branchId);

        /// <summary>
        /// Like the two scope calls before it, it is named without List but follows the shared
        /// download shape.
        /// </summary>
        [OperationContract]
        List<PromotionEntity> GetPromotionEntity(int flowId, out int maxFlowId, string key, string branchId);


        [OperationContract]
        List<EnquiryTemplateEntity> GetEnquiryTemplateEntity(int flowId, out int maxFlowId, string key, string branchId);

        /// <summary>
        /// This follows the same shape. The list element type ends in Entity while the method name
        /// does not end in List.
        /// </summary>
        [OperationContract]
        List<RechargeSchemeManageEntity> GetRechargeSchemeManageEntity(int flowId, out int maxFlowId, string key, string branchId);

        /// <summary>
        /// GiftTicketClsEntity is also the element type of GetGiftTicket further down. Changing
        /// this class alters both contracts at once.
        /// </summary>
        [OperationContract]
        List<GiftTicketClsEntity> GetGiftTicketClsEntityList(int flowId, out int maxFlowId, string key, string branchId);
        #endregion

        #region  上传门店信息集合至服务器

        /// <summary>
        /// Unlike the downloads above, this takes only flowId and the out maxFlowId, with no key or
        /// branchId.
        /// </summary>
        [OperationContract]
        List<RetailSynEntity> GetRetailSynEntity(int flowId, out int maxFlowId);
        /// <summary>
        /// The string order here is rndSeed, then branchId, then key. The downloads use key before
        /// branchId, and because every argument is a string, a swapped order compiles without
        /// warning.
        /// </summary>
        [OperationContract]
        List<RetailSynEntity> GetRetailSynEntityFromBranch(string rndSeed, string branchId, string key);

        /// <summary>
        /// This uses the same rndSeed, branchId, key order as the retail call above, not the
        /// download order.
        /// </summary>
        [OperationContract]
        List<VipRechargeSynEntity> GetVipRechargeSynEntityFromBranch(string rndSeed, string branchId, string key);

        #endregion
        /// <summary>
        /// 根据手机号获取会员资料
        /// </summary>
        /// <param name="Mobile"></param>
        /// <returns></returns>
        [OperationContract]
        RetailCustomerEntity GetCusInfoByMobile(string Mobile);

        #region 键盘布局初始化加载
        /// <summary>
        /// The first argument sits where the downloads put flowId and has the same int type, but it
        /// is named validateKey. Callers should not assume it has the same meaning.
        /// </summary>
        [OperationContract]
        List<SysHotKeyConfigEntity> GetSysHotKeyConfigEntityList(int validateKey, out int maxFlowId, string key, string branchId);
        #endregion
        /// <summary>
        /// 内部调拨单下行
        /// </summary>
        /// <returns></returns>
        [OperationContract]
        List<TransferInternalEntity> GetTransferInternalEntity();


        /// <summary>
        /// This takes no arguments. Any filtering of the returned list comes from the service side
        /// alone.
        /// </summary>
        [OperationContract]
        List<CombineSplitEntity> GetCombineSplitEntity();

        #region 下行单据

        /// <summary>
        /// This starts a group of parameterless list downloads. Each is its own request and reply,
        /// so fetching them all costs one round trip per call.
        /// </summary>
        [OperationContract]
        List<DeliveryReceivingEntity> GetDeliveryReceivingEntity();

        [OperationContract]
        List<DeliveryReturningEntity> GetDeliveryReturningEntity();

        [OperationContract]
        List<EnquiryRequestEntity> GetEnquiryRequestEntity();

        /// <summary>
        /// This returns RetailEntity, the same type that InsertRetailEntity accepts and returns.
        /// Any change to that class therefore affects downloads and uploads together.
        /// </summary>
        [OperationContract]
        List<RetailEntity> GetRetailEntity();

        /// <summary>
        /// This has the same parameterless shape as the other sheet downloads, with its own entity
        /// type.
        /// </summary>
        [OperationContract]
        List<JMDRetailEntity> GetJMDRetailEntity();

        [OperationContract]
        List<StockAdjustEntity> GetStockAdjustEntity();

        [OperationContract]
        List<StocktakingEntity> GetStocktakingEntity();

        /// <summary>
        /// This is one of the inbound and outbound transfer pair of downloads. Both have no
        /// arguments.
        /// </summary>
        [OperationContract]
        List<TransferInEntity> GetTransferInEntity();

        [OperationContract]
        List<TransferOutEntity> GetTransferOutEntity();

        /// <summary>
        /// This is the last of the parameterless sheet downloads in this region.
        /// </summary>
        [OperationContract]
        List<StorePayEntity> GetStorePayEntity();
        #endregion


        /// <summary>
        /// Although it returns void, the operation is request-reply. The caller blocks until the
        /// service finishes, and a service exception comes back as a fault.
        /// </summary>
        [OperationContract]
        void ResetTransFlag(string sheetId, string tableName);

        /// <summary>
        /// This takes the same sheetId and tableName as ResetTransFlag, plus a key argument.
        /// </summary>
        [OperationContract]
        void ResetTransDate(string sheetId, string tableName, string key);

        #region 实时查询分店库存
        /// <summary>
        /// 查询分店库存(旧接口)
        /// </summary>
        /// <param name="OperId"></param>
        /// <param name="ItemId"></param>
        /// <param name="ItemBarcode"></param>
        /// <param name="ItemName"></param>
        /// <param name="BranchId"></param>
        /// <param name="PosBranch"></param>
        /// <param name="ClothingSeason"></param>
        /// <returns></returns>
        [OperationContract]
        List<StockEntity> GetStockEntity(string OperId, string ItemId, string ItemBarcode, string ItemName, string BranchId, string PosBranch, string ClothingSeason);
        /// <summary>
        /// 查询分店库存(新接口)
        /// </summary>
        /// <param name="OperId"></param>
        /// <param name="ItemId"></param>
        /// <param name="ItemBarcode"></param>
        /// <param name="ItemName"></param>
        /// <param name="BranchId"></param>
        /// <param name="PosBranch"></param>
        /// <param name="ClothingSeason"></param>
        /// <returns></returns>
        [OperationContract]
        List<CSItemStockEntity> GetCSItemStock(string OperId, string ItemId, string ItemBarcode, string ItemName, string BranchId, string PosBranch, string ClothingSeason);

        /// <summary>
        /// Default values on service operations are not published in metadata. Only callers that
        /// use this interface directly get the empty ColorId and SizeId defaults; generated proxies
        /// require all four arguments.
        /// </summary>
        [OperationContract]
        Double GetBranchStockNum(string ItemId, string BranchId, string ColorId = "", string SizeId = "");
        #endregion

        /// <summary>
        /// 上传单据表体集合至服务器
        /// </summary>
        /// <returns></returns>
        [OperationContract]
        List<SheetEntity> GetSheetEntity(string sheetType, string operDate);

        /// <summary>
        /// The list goes up and a list of the same type comes back in the reply. Large batches are
        /// bounded by the binding's message size quotas.
        /// </summary>
        [OperationContract]
        List<RetailEntity> InsertRetailEntity(List<RetailEntity> list, string key);

        /// <summary>
        /// This has the same upload shape as InsertRetailEntity: a list and a key in, a list of the
        /// same type out.
        /// </summary>
        [OperationContract]
        List<EvtatixRetailEntity> InsertEvtatixRetailEntity(List<EvtatixRetailEntity> list, string key);

        [OperationContract]
        List<VipCashFlowEntity> InsertVipCashFlowEntity(List<VipCashFlowEntity> list, string key);

        /// <summary>
        /// Besides the list and key, this passes BranchId, OperId and Date as separate strings.
        /// Date travels as text, so its format is whatever the caller and service agree on.
        /// </summary>
        [OperationContract]
        List<PayAndCheckAccountFlowEntity> InsertPayAndCheckAccountFlowEntity(List<PayAndCheckAccountFlowEntity> list, string BranchId, string OperId, string Date, string key);

        /// <summary>
        /// This takes the same BranchId, OperId and Date trio as the upload above, plus DutyTime,
        /// and answers with a bool.
        /// </summary>
        [OperationContract]
        bool HasAccount(string BranchId, string OperId, string Date, string DutyTime);

        /// <summary>
        /// This mirrors InsertPayAndCheckAccountFlowEntity with DutyTime added after key. Both
        /// overloads have distinct names, because WCF does not allow two operations with the same
        /// name in one contract.
        /// </summary>
        [OperationContract]
        List<PayAndCheckAccountFlowEntity> InsertPayAndCheckAccountFlowByPos(List<PayAndCheckAccountFlowEntity> list, string BranchId, string OperId, string Date, string key, string DutyTime);


        /// <summary>
        /// The date parameter here is named Datetime. It is still a string, like Date in the
        /// neighbouring calls.
        /// </summary>
        [OperationContract]
        bool GetCheckAccountFlag(string BranchId, string OperId, string Datetime);
        #region


        [OperationContract]
        VipMEntity GetVipBaseInfo(string VipId);

        /// <summary>
        /// This returns the same BranchEntity type as the download above, but it is chosen by
        /// storage id, branch id and branch name instead of by flow id.
        /// </summary>
        [OperationContract]
        List<BranchEntity> GetBranchEntityListByAround(string posStorageId, string BranchId, string BranchName);
        #endregion
        #region Pos验证
        /// <summary>
        /// This returns a string built from BranchId and LoginIp. Pairing it with SavePos below
        /// lets a caller look up and then register a POS.
        /// </summary>
        [OperationContract]
        string SearchPos(string BranchId, string LoginIp);

        /// <summary>
        /// This returns an int and also fills POSId2 through an out parameter. Both come back in
        /// the same reply, separate from the POSId that was passed in.
        /// </summary>
        [OperationContract]
        int SavePos(string BranchId, string POSId, string MachineName, string LoginIp, out string POSId2);
        #endregion


        /// <summary>
        /// A DataTable returned over WCF must have its TableName set, or serialization fails at the
        /// service and the caller receives a fault.
        /// </summary>
        [OperationContract]
        DataTable GetGiftCertificateEntity(string GiftCardNo);
        /// <summary>
        /// This returns a single VipMEntity, whereas GetVipInfoByMobile returns a list of the same
        /// type.
        /// </summary>
        [OperationContract]
        VipMEntity GetVipInfoById(string VipId);


        /**
        * 根据会员号从备份数据表里获得会员信息
        */
        [OperationContract]
        VipMEntity GetVipInfoByIdInBak(string VipId);

        #region 根据会员手机号获得会员信息集合
        /// <summary>
        /// The list return allows zero or more matches rather than forcing a single member.
        /// </summary>
        [OperationContract]
        List<VipMEntity> GetVipInfoByMobile(string VipId);
        #endregion
        #region  验证手机是否存在该会员卡类型
        /// <summary>
        /// The id default of empty string applies only to callers that use the interface directly,
        /// since defaults are not carried in service metadata.
        /// </summary>
        [OperationContract]
        string IsExistMobileByVipClsCardFlag(string mobile, string vipClsId, string id = "");
        #endregion

        #region 更新门店IC会员卡积分和余额
        /// <summary>
        /// Balance travels as a double while Ebalance travels as a string, so the caller formats
        /// the second value itself.
        /// </summary>
        [OperationContract]
        void UpdateVipBalanceByIC(string vipId, double Balance, string Ebalance);
        #endregion

        /// <summary>
        /// 测试WCF连接
        /// </summary>
        /// <returns></returns>
        [OperationContract]
        string Test();

        /// <summary>
        /// 获取POS员工方案
        /// </summary>
        [OperationContract]
        List<SysSettingEntity> GetPosFlow(string branchId, string posId, string key);
        /// <summary>
        /// 获取服务器的当前时间
        /// </summary>
        /// <returns></returns>
        [OperationContract]
        DateTime GetServerDateTime();

        #region 会员专用接口

        #region 更换会员卡操作
        /// <summary>
        /// Poundage is a string and the result is an int, so any numeric meaning of the result is
        /// defined by the service.
        /// </summary>
        [OperationContract]
        int ChangeVipCard(string NewVipId, string OldVipId, string DispenseBranch, string OperId, string Poundage, string DutyTime);


        /// <summary>
        /// The whole returnList travels in one request alongside the member, operator, branch and
        /// duty-time strings.
        /// </summary>
        [OperationContract]
        bool ReturnVipConsumeItem(string VipId, string OperId, string OperBranchId, string DutyTime, List<VipConsumeItemEntity> returnList);

        #endregion

        /// <summary>
        /// 更换会员卡操作(原为IC卡换密码)
        /// </summary>
        /// <param name="NewVipId"></param>
        /// <param name="OldVipId"></param>
        /// <returns></returns>
        [OperationContract]
        int ChangeVipCardByBak(string NewVipId, string OldVipId, string Integral, string DispenseBranch, string OperId, string BalanceAmt, string Num1);

        /// <summary>
        /// 会员挂失操作
        /// </summary>
        /// <param name="vipId"></param>
        /// <param name="OperId"></param>
        /// <param name="BranchId"></param>
        /// <param name="Reason"></param>
        /// <returns></returns>
        [OperationContract]
        bool MakeLost(string vipId, string OperId, string BranchId, string Reason);
        /// <summary>
        /// 会员解挂失操作
        /// </summary>
        /// <param name="vipId"></param>
        /// <param name="OperId"></param>
        /// <param name="BranchId"></param>
        /// <param name="Reason"></param>
        /// <returns></returns>
        [OperationContract]
        bool DeLost(string vipId, string OperId, string BranchId, string Reason);



        /// <summary>
        /// This is void but still request-reply. SmallChange is a double, unlike the string amounts
        /// used by ChangeVipCard.
        /// </summary>
        [OperationContract]
        void ReturnSmallChangeByVipId(string vipId, double SmallChange, string OperId, string BranchId);

        /// <summary>
        /// 获取会员消费明细
        /// </summary>
        /// <param name="VipId"></param>
        /// <param name="begindate"></param>
        /// <param name="EndDate"></param>
        /// <param name="BranchId"></param>
        /// <param name="OperId"></param>
        /// <returns></returns>
        [OperationContract]
        List<RetailEntityS> GetVipConsumeDetailEntity(string VipId, string begindate, string EndDate, string BranchId, string OperId);

        /// <summary>
        /// 获取VIP余额变更明细
        /// </summary>
        /// <param name="VipId"></param>
        /// <param name="BeginDate"></param>
        /// <param name="EndDate"></param>
        /// <param name="BranchId"></param>
        /// <param name="OperId"></param>
        /// <returns></returns>
        [OperationContract]
        DataTable GetVipChangeFlow(string VipId, string BeginDate, string EndDate, string BranchId, string OperId);

        /// <summary>
        /// 获取收银员交款明细
        /// </summary>
        /// <param name="OperId"></param>
        /// <param name="BeginDate"></param>
        /// <param name="EndDate"></param>
        /// <param name="BranchId"></param>
        /// <returns></returns>
        [OperationContract]
        DataTable GetCashStatistics(string OperId, string BeginDate, string EndDate, string BranchId);

        /// <summary>
        /// 获取收银员日结信息
        /// </summary>
        /// <param name="OperId"></param>
        /// <param name="BeginDate"></param>
        /// <param name="EndDate"></param>
        /// <param name="BranchId"></param>
        /// <returns></returns>
        [OperationContract]
        DataTable GetCashierDaysum(string OperId, string BeginDate, string EndDate, string BranchId);
        /// <summary>
        /// 获取会员现金流水账
        /// </summary>
        /// <param name="BeginDate"></param>
        /// <param name="EndDate"></param>
        /// <param name="operId"></param>
        /// <returns></returns>
        [OperationContract]
        List<VipCashFlowEntity> GetVipCashFlow(string BeginDate, string EndDate, string operId, string VipId);


        /// <summary>
        /// 发卡操作
        /// </summary>
        /// <param name="Vip"></param>
        /// <param name="operId"></param>
        /// <returns></returns>
        [OperationContract]
        bool OpenVipCard(VipMEntity Vip, string operId);

        /// <summary>
        /// 发卡操作(实体卡数据不在后台直接操作，而是生成卡号)
        /// </summary>
        /// <param name="Vip"></param>
        /// <param name="operId"></param>
        /// <returns></returns>
        [OperationContract]
        VipMEntity OpenNoneMatterCard(VipMEntity Vip, string operId);

        //退卡操作
        [OperationContract]
        bool ReturnCard(string vipId, double deposit, double balanceAmt, double returnPayAmt, double integral, double totalConsAmt, string operId, string operBranchId, string DutyTime);

        /// <summary>
        /// 获得会员照片信息
        /// </summary>
        /// <param name="VipId"></param>
        /// <returns></returns>
        [OperationContract]
        VipPhotoEntity GetVipPhotoInfo(string VipId);

        /// <summary>
        /// 根据会员号删除会员照片信息
        /// </summary>
        /// <param name="VipId"></param>
        /// <returns></returns>
        [OperationContract]
        bool DeleteVipPhotoInfo(string VipId);
        /// <summary>
        /// 根据会员号增加会员照片信息
        /// </summary>
        /// <param name="VipId"></param>
        /// <returns></returns>
        [OperationContract]
        bool InsertVipPhotoInfo(VipPhotoEntity VipId);

        /// <summary>
        /// isSendMsg and SendMsg have defaults that generated proxies do not see. Such callers must
        /// pass both explicitly.
        /// </summary>
        [OperationContract]
        string InsertRetailPayInfoByPick(RetailEntity entity, string ReceiveBranchId, bool isSendMsg = false, string SendMsg = "");

        /// <summary>
        /// 根据主子单ID查找订货单头语句
        /// </summary>
        /// <param name="O2OId"></param>
        /// <param name="BranchIds"></param>
        /// <returns></returns>
        [OperationContract]
        DataTable SelectRetailIndent(string O2OId, string BranchIds);

        /// <summary>
        /// 根据主子单ID查找订货单表体语句
        /// </summary>
        /// <param name="SheetId"></param>
        /// <returns></returns>
        [OperationContract]
        DataTable SelectRetailIndentEntry(string SheetId);

        /// <summary>
        /// 更改退货订单状态
        /// </summary>
        /// <param name="ReturnAmtIdNum"></param>
        /// <returns></returns>
        [OperationContract]
        void UpdateStateByReturnId(string ReturnAmtIdNum);

        /// <summary>
        /// 更新会员照片信息
        /// </summary>
        /// <param name="VipId"></param>
        /// <returns></returns>
        [OperationContract]
        bool UpdateVipPhotoInfo(VipPhotoEntity VipId, byte[] str);
        /// <summary>
        /// The image bytes travel inline in the request, so their size is limited by the binding's
        /// maximum message size and array-length quota.
        /// </summary>
        [OperationContract]
        bool InsertItemPicInfo(string itemId, byte[] str);
        #endregion

        /// <summary>
        /// Both the input and the out value are strings. A caller can pass the returned MaxDateTime
        /// back as LastDateTime unchanged.
        /// </summary>
        [OperationContract]
        string GetAllPOSTrancing(string LastDateTime, out string MaxDateTime);

        /// <summary>
        /// This returns a string-keyed dictionary of ints. That is the same type GetIncrementItemId
        /// accepts as its maxFlowId argument.
        /// </summary>
        [OperationContract]
        Dictionary<string, int> GetEntityListMaxFlowIds(string rndSeed, string branchId, string key);

        /// <summary>
        /// This returns a bool, while the similar VipResetPW and ChangeOperPwd calls return an int.
        /// </summary>
        [OperationContract]
        bool ChangeVipPwd(string vipId, string newPW);

        [OperationContract]
        int VipResetPW(string vipId, string NewPW);

        /// <summary>
        /// The whole VipMEntity is serialized into the request. The int result is whatever the
        /// service reports.
        /// </summary>
        [OperationContract]
        int VipUpdateInfo(VipMEntity vipInfo);

        [OperationContract]
        int ChangeOperPwd(string OperId, string newPW);
        /// <summary>
        /// 买满送活动项目时必须先购买主要活动项目
        /// </summary>
        [OperationContract]
        bool ValidateUnDepositItem(string SchemeId, string BranchId, string VipId);

        /// <summary>
        /// This returns the same VipConsumeItemEntity type that ReturnVipConsumeItem takes as its
        /// returnList.
        /// </summary>
        [OperationContract]
        List<VipConsumeItemEntity> GetVipConsumeItem(string VipId);

        /// <summary>
        /// ItemClsId defaults to an empty string for direct interface callers only. The other seven
        /// strings must always be passed.
        /// </summary>
        [OperationContract]
        DataTable GetSaleDetail(string OperId, string CashierId, string BeginDate, string EndDate, string BranchId, string ItemId, string AssistantId, string ItemClsId = "");

        [OperationContract]
        DataTable GetSaleSum(string OperId, string CashierId, string BeginDate, string EndDate, string BranchId);

        /// <summary>
        /// This answers with an int rather than a bool, so callers read the value defined by the
        /// service.
        /// </summary>
        [OperationContract]
        int ValidateVipRetailByItem(string VipId, string ItemId);

        /// <summary>
        /// This takes a flowId and key like the downloads, but it has no out maxFlowId and returns
        /// a DataTable.
        /// </summary>
        [OperationContract]
        DataTable GetItemClsFromMssql(int flowId, string key);

        /// <summary>
        /// whereOfItemClsId defaults to null and branchId to "-1" for direct interface callers. A
        /// null string is sent as a nil value in the message.
        /// </summary>
        [OperationContract]
        DataTable GetItemPluFromMssqlNoAvailPromotionPrice(int flowId, string key, string whereOfItemClsId = null, string branchId = "-1");

        /// <summary>
        /// This has the same parameters and defaults as the NoAvailPromotionPrice variant above.
        /// Only the operation name differs.
        /// </summary>
        [OperationContract]
        DataTable GetItemPluFromMssql(int flowId, string key, string whereOfItemClsId = null, string branchId = "-1");

        /// <summary>
        /// This returns a string rather than a table, taking the same flowId and key pair.
        /// </summary>
        [OperationContract]
        string GetFreshSendScalesSpecialPriceFromMssql(int flowId, string key);

        [OperationContract]
        string BarcodeMarkFormMssql(int flowId, string key);

        [OperationContract]
        DataTable GetBranchOfItemFromMssql(int flowId, string key);

        /// <summary>
        /// The required barcode comes before the two optional arguments, so positional callers must
        /// supply it third.
        /// </summary>
        [OperationContract]
        DataTable GetItemPluFromMssqlNoAvailPromotionPriceByBarcode(int flowId, string key, string barcode, string whereOfItemClsId = null, string branchId = "-1");

        /// <summary>
        /// This is the barcode counterpart of GetItemPluFromMssql, with the same defaults.
        /// </summary>
        [OperationContract]
        DataTable GetItemPluFromMssqlByBarcode(int flowId, string key, string barcode, string whereOfItemClsId = null, string branchId = "-1");

        /// <summary>
        /// Although named like a yes-or-no check, it returns a DataTable built from flowId, key and
        /// itemId.
        /// </summary>
        [OperationContract]
        DataTable IsExistsItem(int flowId, string key, string itemId);

        /// <summary>
        /// integral is passed as a double together with the member, branch and member-class
        /// strings.
        /// </summary>
        [OperationContract]
        DataTable GetVipIntegralChange(string vipId, string branchId, string vipClsId, double integral);

        [OperationContract]
        DataTable GetReturnMoneyById(string SheetId, string branchs);

        [OperationContract]
        DataTable GetRetailIndentEntityById(string SheetId, string branchs);

        [OperationContract]
        DataTable GetDeliveryNoteEntryById(string SheetId, string branchs);

        /// <summary>
        /// This adds a free-text strWhere and brand and class filters to the arguments of
        /// GetVipIntegralChange.
        /// </summary>
        [OperationContract]
        DataTable GetGiftByIntegralExchange(string vipId, string branchId, string vipClsId, double integral, string strWhere, string ItemBrandId, string ItemClsId);

        /// <summary>
        /// The gift list travels in the request with the integral amount. The call answers with a
        /// single bool for the whole exchange.
        /// </summary>
        [OperationContract]
        bool IntegralExchange(string branchId, string vipId, double integral, string operId, List<IntegralExchangeEntryEntity> giftList);

        /// <summary>
        /// This has the upload shape: a list and a key in, a list of the same type out.
        /// </summary>
        [OperationContract]
        List<VipRechargeEntity> InsertVipRechargeEntity(List<VipRechargeEntity> list, string key);

        /// <summary>
        /// This and the next three calls share the four-argument download shape for member-related
        /// settings.
        /// </summary>
        [OperationContract]
        List<VipClsBranchGrantEntity> GetVipClsBranchGrantEntityList(int flowId, out int maxFlowId, string key, string branchId);

        [OperationContract]
        List<VipCreditBranchGrantEntity> GetVipCreditBranchGrantEntityList(int flowId, out int maxFlowId, string key, string branchId);

        [OperationContract]
        List<VipBaseIntegralEntity> GetVipBaseIntegralEntityList(int flowId, out int maxFlowId, string key, string branchId);

        [OperationContract]
        List<VipReferComSettingEntity> GetVipReferComSettingEntityList(int flowId, out int maxFlowId, string key, string branchId);

        [OperationContract]
        List<VipMultipleIntegralEntity> GetVipMultipleIntegralEntityList(int flowId, out int maxFlowId, string key, string branchId);

        /// <summary>
        /// Unlike the member downloads above it, this takes no flowId, key or branch.
        /// </summary>
        [OperationContract]
        List<VipGradientIntegralEntity> GetVipGradientIntegralList();

        /// <summary>
        /// This returns a string derived from the operator id and password that are passed in.
        /// </summary>
        [OperationContract]
        string SelectOperId(string OperId, string Password);
        #region MacAddr
        /// <summary>
        /// Five strings are sent in a fixed order, ending with key. Mixing up branchId and
        /// branchName compiles silently.
        /// </summary>
        [OperationContract]
        string AddMacAddReq(string macAddr, string operId, string branchId, string branchName, string key);

        /// <summary>
        /// All local addresses are sent as one string, so the caller and service must agree on how
        /// it is joined.
        /// </summary>
        [OperationContract]
        string MacAddrIsApproving(string localMacAddrList);

        /// <summary>
        /// WCF derives the action from the method name as written, lowercase first letter included,
        /// so clients must use exactly this name.
        /// </summary>
        [OperationContract]
        bool updateBranchMac(string macAddr, string BranchId);
        #endregion



        /// <summary>
        /// This returns the sheet number as a string for the given sheet type and operating branch.
        /// </summary>
        [OperationContract]
        string GetSheetNo(string sheetType, string OperBranchId);



        [OperationContract]
        string GetSheetIdService(string Key);
        /// <summary>
        /// 获取SQLServer数据库版本信息
        /// </summary>
        /// <returns></returns>
        [OperationContract]
        string GetSqlVersionService();
        /// <summary>
        /// 获取会员消费打印信息
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        [OperationContract]
        string GetVipPrintService(string key);

        /// <summary>
        /// This takes the dictionary shape that GetEntityListMaxFlowIds returns, plus a branchId,
        /// and returns a string.
        /// </summary>
        [OperationContract]
        string GetIncrementItemId(Dictionary<string, int> maxFlowId, string branchId);

        /// <summary>
        /// 获得商品库存
        /// </summary>
        /// <param name="ItemId">商品ID</param>
        /// <returns></returns>
        [OperationContract]
        double GetItemStock(string ItemId, string branchId);

        #region 获取取货订单数量
        /// <summary>
        /// OperDate is passed as a string. The count comes back as an int.
        /// </summary>
        [OperationContract]
        int GetOnLineCount(string BranchId, string OperDate);
        #endregion

        #region 获取体验店、POS（送货订单，退货申请订单，退款订单)
        /// <summary>
        /// The branch id is the only filter. The whole list returns in one reply.
        /// </summary>
        [OperationContract]
        List<OnLineDeliveryNote> GetOnLineDeliveryLst(string BranchId);
        #endregion

        #region 获取体验店订单信息
        [OperationContract]
        List<OnLineRetailIndent> GetOnLineRetailIndentLst(string BranchId);
        #endregion




        #region 获取Web订单
        /// <summary>
        /// This returns OnLineOrder, the same type used by the refund list below, so both calls
        /// share one data contract.
        /// </summary>
        [OperationContract]
        List<OnLineOrder> GetOnLineOrderLst(string BranchId);
        #endregion

        #region 获取Web退款订单
        [OperationContract]
        List<OnLineOrder> GetOnLineRefundOrderLst(string BranchId);
        #endregion

        #region 修改送货单状态
        /// <summary>
        /// The method name starts in lowercase. isSendMsg and SendMsg are optional only for direct
        /// interface callers.
        /// </summary>
        [OperationContract]
        string updateOnDeliveryStatus(RetailEntity Retail, string PayFlag,bool isSendMsg=false,string SendMsg="");
        #endregion

        #region 修改线上订单状态
        /// <summary>
        /// Ids is one string, so several ids must be packed into it in a form the service can
        /// split.
        /// </summary>
        [OperationContract]
        bool updateOnLineStatus(string Ids, string Flag, string BranchMo);
        #endregion

        #region 修改线上订单退款状态
        /// <summary>
        /// This has the same argument shape as updateOnLineStatus, with its own operation name.
        /// </summary>
        [OperationContract]
        bool updateRefundOnLineStatus(string Ids, string Flag, string BranchMo);
        #endregion

        #region 线上订单单据打印
        /// <summary>
        /// Each DataTable inside the returned DataSet must have a name, or serialization fails.
        /// </summary>
        [OperationContract]
        DataSet wcf_RetailIndentInfo(string RetailId);
        #endregion

        #region 线上O2O订单单据打印
        [OperationContract]
        DataSet RetailIndentO2OInfo(string O2OId);
        #endregion
        /// <summary>
        /// 测试web服务器的连接状态
        /// </summary>
        [OperationContract]
        void ConnectionTest();

        /// <summary>
        /// Ids is a single string here as well. The call answers with one bool.
        /// </summary>
        [OperationContract]
        bool updatePayment(string Ids);

        /// <summary>
        /// The same key string is used to search both here and by GetVipOldByInputStr, which
        /// returns a DataTable instead of entities.
        /// </summary>
        [OperationContract]
        List<VipMEntity> GetVipByInputStr(string key);
        [OperationContract]
        DataTable GetVipOldByInputStr(string key);
        /// <summary>
        /// The result is a string, so any success or error information is carried as text.
        /// </summary>
        [OperationContract]
        string CutoverVipInfo(string key);
        [OperationContract]
        bool IsExistMobile(string vipId, string mobile);

        #region 复杂盘点模块
        /// <summary>
        /// All date bounds are strings, so their format must match what the service parses.
        /// </summary>
        [OperationContract]
        DataTable GetBatchListByParam(string operId, string beginDate, string endDate, string branchId, string sheetType);
        /// <summary>
        /// The header object and its detail list travel together in one request. The single bool
        /// covers both.
        /// </summary>
        [OperationContract]
        bool SaveAndApproveStockTaking(StockTaking stockTaking, List<SheetDetail> itemAndItemQty);
        /// <summary>
        /// This has the same pairing of header and SheetDetail list as the full stocktaking call.
        /// </summary>
        [OperationContract]
        bool SaveAndApproveBriefStockTaking(BriefStockTaking briefStockTaking, List<SheetDetail> itemAndItemQty);
            
        #endregion

        #region PC新的单据查询

        /// <summary>
        /// Search criteria travel as a string-to-string dictionary. Keys the service does not
        /// expect are still serialized and sent.
        /// </summary>
        [OperationContract]
        DataTable GetDCBranchListByParam(string operId, string operBranchId, string BranchId, string sheetType, Dictionary<string, string> searchParam);
        #endregion

        #region 找出调拨方单位 调出/调入  入参：当前门店

        /// <summary>
        /// The three strings are positional, and swapping SelectBranchId with SelectBranchName
        /// compiles silently.
        /// </summary>
        [OperationContract]
        DataTable GetTransferBranch(string BranchId, string SelectBranchId, string SelectBranchName);

        #endregion

        #region 找出供应商
        /// <summary>
        /// This filters by supplier id and name, both strings.
        /// </summary>
        [OperationContract]
        DataTable GetSupplierList(string SelectSupplierId, string SelectSupplierName);
        #endregion

        #region 找出询价模板
        /// <summary>
        /// This filters templates by id and name.
        /// </summary>
        [OperationContract]
        DataTable GetEnquiryTemplate(string TemplateId, string TemplateName);
        #endregion

        #region 询价单保存

        /// <summary>
        /// This reuses the SheetDetail list shape shared by the other save-and-approve calls.
        /// </summary>
        [OperationContract]
        bool SaveAndApproveEnquiryRequest(EnquiryRequest enquiryRequest, List<SheetDetail> itemAndItemQty);
        #endregion

        #region 判断该采购批次号是否过期
        /// <summary>
        /// This takes only a batch id and returns a bool.
        /// </summary>
        [OperationContract]
        bool IsEffectiveBatch(string batchId);
        #endregion

        #region 采购批次录入 商品验证

        /// <summary>
        /// Both the batch id and the item id are strings in this order.
        /// </summary>
        [OperationContract]
        bool OnAddItemValidationeBatch(string batchId, string ItemId);
        #endregion

        #region 根据 条件查找比价记录集 主要判断商品是否重复比价
        /// <summary>
        /// This takes the same dictionary shape used by GetDCBranchListByParam.
        /// </summary>
        [OperationContract]
        bool GetEnquiryRequestRecord(Dictionary<string, string> searchParam);
        #endregion

        #region 凭证类单据

        /// <summary>
        /// This is one of three voucher calls that take a string dictionary and return a DataTable.
        /// </summary>
        [OperationContract]
        DataTable GetVoucherListByParam(Dictionary<string, string> searchParam);

        [OperationContract]
        DataTable GetTableBySql(Dictionary<string, string> searchParam);

        [OperationContract]
        DataTable GetVoucherTable(Dictionary<string, string> selectParam);
        /// <summary>
        /// This returns a single string for a supplier id.
        /// </summary>
        [OperationContract]
        string GetSupplierSalesman(string supplierId);
        [OperationContract]
        string GetPurchaseOrderStatus(string Id);
        /// <summary>
        /// BranchId narrows the BOM query, while GetBOMEntry takes only the id.
        /// </summary>
        [OperationContract]
        DataTable GetBOM(string Id, string BranchId);
        [OperationContract]
        DataTable GetBOMEntry(string Id);
        [OperationContract]
        DataTable GetReturnReason(string ReasonStr);

        /// <summary>
        /// Unlike its neighbours this returns a string, not a bool.
        /// </summary>
        [OperationContract]
        string SaveAndApproveProcessing(ProcessingEntity Pro);
        #endregion

        #region 新的调拨收货单、退货单、采购收货、采购退货、调拨单


        /// <summary>
        /// This is one of a run of save-and-approve calls, each pairing a header object with a
        /// SheetDetail list.
        /// </summary>
        [OperationContract]
        bool SaveAndApproveDeliveryReceiving(DeliveryReceiving deliveryReceiving, List<SheetDetail> sheetDetailList);

        /// <summary>
        /// PurchasePriceFlag is a string, not a bool, so the caller sends the exact text the
        /// service checks.
        /// </summary>
        [OperationContract]
        bool SaveAndApproveSupplierDeliveryReceiving(ReceivingNote receivingNote, List<SheetDetail> sheetDetailList, string PurchasePriceFlag);


        [OperationContract]
        bool SaveAndApproveSupplierDeliveryReturning(Returning returning, List<SheetDetail> sheetDetailList);

        [OperationContract]
        bool SaveAndApproveDeliveryReturning(DeliveryReturning deliveryReturning, List<SheetDetail> sheetDetailList);

        /// <summary>
        /// The header type is DeliveryMaster even though the method name says TransferOut.
        /// </summary>
        [OperationContract]
        bool SaveAndApproveTransferOut(DeliveryMaster transferOut, List<SheetDetail> sheetDetailList);

        [OperationContract]
        bool SaveAndApproveTransferIn(TransferIn transferIn, List<SheetDetail> sheetDetailList);


        /// <summary>
        /// The parameter is named transferIn but its type is TransferRequest.
        /// </summary>
        [OperationContract]
        bool SaveAndApproveTransferRequest(TransferRequest transferIn, List<SheetDetail> sheetDetailList);

        // 获取商品的采购价
        [OperationContract]
        double GetItemPurchasePrice(string sheetType, string supplierId, string branchId, string itemId, string barCode);

        /// <summary>
        /// This has the same header-and-detail shape as the calls above.
        /// </summary>
        [OperationContract]
        bool SaveAndApproveDeliveryReturnRequest(DeliveryReturnRequest deliveryReturnRequest, List<SheetDetail> sheetDetailList);

        /// <summary>
        /// The StockAdjust type is written fully qualified, which pins it to the ElleRio.Stock type
        /// regardless of the other imported namespaces.
        /// </summary>
        [OperationContract]
        bool SaveAndApproveStockAdjust(ElleRio.Stock.StockAdjust stockAdjust, List<SheetDetail> sheetDetailList);

        /// <summary>
        /// Unlike the other save calls, this pairs its header with an ItemBranchEntity list rather
        /// than a SheetDetail list.
        /// </summary>
        [OperationContract]
        bool SaveAndApprovePriceAdjust(PriceAdjust priceAdjust, List<ItemBranchEntity> itemBranchEntityList);


        #endregion

        /// <summary>
        /// This takes only a vipId and answers with a bool.
        /// </summary>
        [OperationContract]
        bool isFirstDeposit(string vipId);
        /// <summary>
        /// This is void and request-reply, so a failure reaches the caller as a fault.
        /// </summary>
        [OperationContract]
        void InsertVipCashFlowAndUpdateBalance(VipCashFlowEntity vipCashFlow);



        /// <summary>
        /// The log data travels as a string dictionary, with the branch passed separately.
        /// </summary>
        [OperationContract]
        bool WcfInsertUserLog(Dictionary<string, string> data, string BranchId);


        [OperationContract]
        string GetVipClsCardFlagName(string vipClsCardFlag);

        #region 搜索需要退货的指定销售单 初始用于游戏机-PC退货的实现相关操作
        /// <summary>
        /// This takes a retail id and a storage id and returns a DataTable.
        /// </summary>
        [OperationContract]
        DataTable WcfSearchReturnRetail(string RetailId, string StorageId);

        /// <summary>
        /// This takes no arguments and answers with a bool.
        /// </summary>
        [OperationContract]
        bool IsSAAS();
        #endregion

        /// <summary>
        /// 获取web动态通讯端口
        /// </summary>
        [OperationContract]
        int GetSocketServerPost();
        /// <summary>
        /// 获取Web服务器Id地址
        /// </summary>
        [OperationContract]
        string GetSocketServerIp();

        #region 验证该手机号是否存在于会员资料中
        /// <summary>
        /// 验证该手机号是否存在于会员资料中
        /// </summary>
        [OperationContract]
        bool IsExistMobileNum(string custId);
        #endregion
        #region 检验销售单是否存在
        /// <summary>
        /// The amount is a double, while the sheet id and member id are strings. The result is
        /// text.
        /// </summary>
        [OperationContract]
        string IsExistRetailId(string sheetId, double Amount, string VipId);
        #endregion

        #region posMes DB Upload POS Version
        /// <summary>
        /// This is void. The version string is passed through as given.
        /// </summary>
        [OperationContract]
        void UpLoadPosVersion(string branchId, string posId, string currentVersion);

        /// <summary>
        /// The gift entries go up as one list and come back as a single bool.
        /// </summary>
        [OperationContract]
        bool saveGiftTicketActivityEntry(List<PromotionGiftEntity> pGiftEntityList);

        #endregion

        #region 使用POS礼品券
        /// <summary>
        /// The gift ids travel as a list together with the member id. The result is a string.
        /// </summary>
        [OperationContract]
        string GiftUseById(List<string> GiftList, string VipId);
        #endregion
        /// <summary>
        /// This takes a member id and an operator id and answers with a bool.
        /// </summary>
        [OperationContract]
        bool IsCredit(string vipId, string operId);

        /// <summary>
        /// All three arguments, including the date, are strings.
        /// </summary>
        [OperationContract]
        string NowMaxGiftId(string sysId, string posId, string nowDate);

        /// <summary>
        /// This takes no arguments and returns a DataTable.
        /// </summary>
        [OperationContract]
        DataTable GetRetailBranch();

        /// <summary>
        /// This takes only the branch id and answers with a bool.
        /// </summary>
        [OperationContract]
        bool WcfIsExistsNoUseSheet(string BranchId);
        /// <summary>
        /// 获得联盟店铺销售单应付金额
        /// </summary>
        [OperationContract]
        double GetAlliedShopSheetNeedPayAmt(string banchId,string operId);
        /// <summary>
        /// 获取该单据总额
        /// </summary>
        /// <param name="BranchId"></param>
        /// <param name="DestBranchId"></param>
        /// <param name="sheetDetailList"></param>
        /// <param name="SheetType"></param>
        /// <returns></returns>
        [OperationContract]
        double GetDeliveryAmtByList(string BranchId, string DestBranchId, List<SheetDetail> sheetDetailList, string SheetType);

        /// <summary>
        /// 判断是否允许零库存销售
        /// </summary>
        /// <param name="BranchId"></param>
        /// <param name="ItemId"></param>
        /// <param name="ActualQty"></param>
        /// <returns></returns>
        [OperationContract]
        bool GetNoStockFlag(string BranchId, string ItemId, double ActualQty);
        /// <summary>
        /// The table and the out VipId arrive in the same reply.
        /// </summary>
        [OperationContract]
        DataTable GetVipRetailIndentByStr(string str, out string VipId);

        /// <summary>
        /// This looks up by sheet id and returns a DataTable.
        /// </summary>
        [OperationContract]
        DataTable GetRetailByDeposit(string SheetId);

        /// <summary>
        /// The start and end dates are strings in the order given.
        /// </summary>
        [OperationContract]
        DataTable GetVipDepositFlow(string BranchId, string str, string dtStart, string dtEnd);

        /// <summary>
        /// This returns a bool for the given sheet id.
        /// </summary>
        [OperationContract]
        bool CheckHasDepositBySheetId(string SheetId);
        /// <summary>
        /// This returns a DataSet built from branch, storage, duty-time and operator strings.
        /// </summary>
        [OperationContract]
        DataSet GetUserClassInfo(string BranchId, string StorageId, string DutyTime, string OperId);
        /// <summary>
        /// 取得积分或储值优惠活动
        /// </summary>
        /// <param name="VipId"></param>
        /// <returns></returns>
        [OperationContract]
        Dictionary<string, string> VipProInfoById(string VipId);

        /// <summary>
        /// This takes no arguments and returns a string.
        /// </summary>
        [OperationContract]
        string ServerMultiVersion_Type();

        /// <summary>
        /// 获取自动补货汇总单中具体货号信息Table
        /// </summary>
        /// <param name="BranchId"></param>
        /// <param name="Mode"></param>
        /// <param name="BeginDate"></param>
        /// <param name="EndDate"></param>
        /// <returns></returns>
        [OperationContract]
        DataTable GetAutoReplementList(string BranchId, string Mode, string BeginDate, string EndDate);

        /// <summary>
        /// 获取商品公告Table
        /// </summary>
        /// <param name="BranchId"></param>
        /// <param name="MaxFlowId"></param>
        /// <returns></returns>
        [OperationContract]
        DataTable GetBulletinContent(string BranchId, int MaxFlowId);

        /// <summary>
        /// 根据会员号，商品id，条码，颜色尺码，返回销售日限量、月限量
        /// </summary>
        /// <param name="ItemId"></param>
        /// <param name="Barcode"></param>
        /// <param name="ColorId"></param>
        /// <param name="SizeId"></param>
        /// <param name="VipDayLimitNum">返回销售日限量</param>
        /// <param name="VipMonthLimitNum">返回销售月限量</param>
        [OperationContract]
        void GetVipDayMonthRetailNum(string ItemId, string Barcode, string ColorId, string SizeId, string VipId, string PromotionId, ref double VipDayLimitNum, ref double VipMonthLimitNum);
        /// <summary>
        /// This takes no arguments and returns a plain list of strings.
        /// </summary>
        [OperationContract]
        List<string> GetPosPayMentList();

        /// <summary>
        /// The string is sent as given and a DataSet comes back.
        /// </summary>
        [OperationContract]
        DataSet GetFirstTranToXml(string sqlStr);

        /// <summary>
        /// An XElement is serialized as XML inside the message, so the whole element tree travels
        /// in one request.
        /// </summary>
        [OperationContract]
        bool VipSettleExec(XElement VipSettleXml);
        /// <summary>
        /// The whole deposit object is serialized into the request.
        /// </summary>
        [OperationContract]
        bool UploadDeposit(DepositEntity depositObj);

        /// <summary>
        /// 商品收货(收货前检查是否已存在收货则不允许的重复收货)
        /// </summary>
        /// <param name="BranchId"></param>
        /// <param name="POSStorageId"></param>
        /// <param name="OperId"></param>
        /// <param name="dic"></param>
        /// <returns></returns>
        [OperationContract]
        bool ItemReceive(string BranchId, string POSStorageId, string OperId, Dictionary<string, double> dic);
        /// <summary>
        /// 同一配货单不允许重复收货
        /// </summary>
        /// <param name="deliveryId"></param>
        /// <returns></returns>
        [OperationContract]
        bool ExistsApproveReceiving(string deliveryId);

        /// <summary>
        /// The file object, including any content it holds, is bounded by the binding's message
        /// quotas.
        /// </summary>
        [OperationContract]
        string UpLoadFileInfo(CustomFileInfo fileInfo);

        /// <summary>
        /// This has the upload shape: a list and a key in, a list of the same type out.
        /// </summary>
        [OperationContract]
        List<SysLogEntity> InsertSysLogEntity(List<SysLogEntity> list, string key);

        /// <summary>
        /// This follows the four-argument download shape.
        /// </summary>
        [OperationContract]
        List<POSTemplatePicEntity> GetPOSTemplatePicEntityList(int flowId, out int maxFlowId, string key, string branchId);

        /// <summary>
        /// The duty times are strings, and a DataTable comes back.
        /// </summary>
        [OperationContract]
        DataTable GetDutyTimeBeginEndDate(string BeginDutyTime, string EndDutyTime, string OperId, string BranchId);

        /// <summary>
        /// 判断是否可以红冲POS小票
        /// </summary>
        /// <param name="voucherId">小票号</param>
        /// <param name="msg">提示信息</param>
        /// <returns>系统是否已经把POS电子支付小票冲正，如果为true tPOS不能进行红冲</returns>
        [OperationContract]
        bool IsPosVoucherHasQuote(string sheetType, string voucherId, ref string msg);

        /// <summary>
        /// As a ref parameter, msg travels in the request and its updated value returns in the
        /// reply. On a fault the caller's variable is left unchanged.
        /// </summary>
        [OperationContract]
        bool GetRedStateFlag(string sheetId, ref string msg);

        /// <summary>
        /// The entry type is written fully qualified from the ElleRio namespace.
        /// </summary>
        [OperationContract]
        List<ElleRio.ZFBRetailEntryEntity> GetZFBRetailEntry(string SheetId, string PayType);
        /// <summary>
        /// The attribute still applies to the method below it despite the blank line.
        /// </summary>
        [OperationContract]

        List<RetailPayEntity> GetTkRetailPayListById(string id);

        /// <summary>
        /// 根据小票号，获得小票的付款详情集合
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [OperationContract]
        List<RetailPayEntity> GetRetailPayListById(string id);

        /// <summary>
        /// This returns a single RetailEntity, the same type used by the retail list calls.
        /// </summary>
        [OperationContract]
        RetailEntity GetRetailEntityById(string Id);

        /// <summary>
        /// This returns GiftTicketClsEntity, the same type as the base-data download near the top.
        /// </summary>
        [OperationContract]
        List<GiftTicketClsEntity> GetGiftTicket(string VipId, string BranchId);

        /// <summary>
        /// Three strings select the data, and a DataSet comes back.
        /// </summary>
        [OperationContract]
        DataSet GetBaseInfoByIdOrName(string type, string filter, string state);

        #region 新增品牌品类时信息发送
        /// <summary>
        /// errMsg is a ref parameter, so the service's text returns to the caller alongside the
        /// bool.
        /// </summary>
        [OperationContract]
        bool SavePosItemApplyEntity(PosItemEntity newItem, ref string errMsg);
        #endregion

        #region 软件是否已超过分配期限
        /// <summary>
        /// 获取软件授权信息,返回值如果8，表明是租用，如果无限，则表明是年费使用
        /// </summary>
        /// <returns></returns>
        [OperationContract]
        bool GetSysSoftWareAuthInfo(ref string message, ref string expireData);
        #endregion

        #region 获取线上会员编号
        /// <summary>
        /// This maps one customer id string to another string.
        /// </summary>
        [OperationContract]
        string GetOnlineCustIdByCustId(string custId);
        #endregion

        #region 称重条码校验
        /// <summary>
        /// 商品称重 重量/金额类型检验 amt/qty
        /// </summary>
        /// <param name="barcode">商品条码</param>
        /// <param name="types">amt/qty</param>
        /// <returns></returns>
        [OperationContract]
        string GetGradeItemBarcode(string types, string barcode);
        #endregion

        #region 校多多
        /// <summary>
        /// This returns the settings object for one branch.
        /// </summary>
        [OperationContract]
        EvtatixBranchSetEntity GetEvtatixBranchSet(string BranchId);

        /// <summary>
        /// 上传校多多门店配置信息
        /// </summary>
        /// <param name="evtatixBranchSet"></param>
        /// <returns></returns>
        [OperationContract]
        bool UpLoadEvtatixBranchSet(EvtatixBranchSetEntity evtatixBranchSet);              

        /// <summary>
        /// This has the upload shape: a list and a key in, a list of the same type out.
        /// </summary>
        [OperationContract]
        List<EvtatixRefundQuestionEntity> InsertEvtatixRefundQuestionEntity(List<EvtatixRefundQuestionEntity> list, string key);
        #region 校多多售罄管理
        /// <summary>
        /// This returns a DataTable for one branch.
        /// </summary>
        [OperationContract]
        DataTable GetEvtatixFullOrSoldOutByBranchId(string branchId);

        /// <summary>
        /// This takes a branch id and an item id and answers with a bool.
        /// </summary>
        [OperationContract]
        bool UpdateEvtatixItemStockFlag(string branchId, string itemId);
        #endregion             
        #endregion
        #region 微信支付
        /// <summary>
        /// 根据微信号查找操作员
        /// </summary>
        /// <param name="WeixinId"></param>
        /// <returns></returns>
        [OperationContract]      
        OperatorEntity SearchOperatorByWeixinId(string WeixinId);
        #endregion

        #region 会员消费次数是否超过次数
        /// <summary>
        /// errorStr is a ref parameter and comes back in the reply together with the table.
        /// </summary>
        [OperationContract]
        DataTable GetVipCostUserCount(string sheetNo, ref string errorStr);
        #endregion

        #region 根据vipId获取照片
        /// <summary>
        /// The photo returns inline as a byte array, so its size is capped by the binding's
        /// array-length and message quotas.
        /// </summary>
        [OperationContract]
        byte[] GetVipPhoto(string vipId);
        #endregion

        /// <summary>
        /// 获得当前单据是否为兑换单
        /// </summary>
        [OperationContract]
        bool IsExchangeRetail(string SheetId);

        /// <summary>
        /// This takes no arguments and returns a string.
        /// </summary>
        [OperationContract]
        string GetPosTransInfo();

        /// <summary>
        /// 得到支付宝支付退款退货相关数据
        /// </summary>
        /// <param name="sheetId"></param>
        /// <returns></returns>
        [OperationContract]
        DataTable GetWXReturnPayInfo(string sheetId);
    }
}
