/*
 * Serves a shop client's requests by forwarding them to the BaseInfoServ, ShopSheetServ and VipBiz
 * layers and reshaping their DataSet or DataTable results into entity lists. Several calls first
 * pass a key and a value from the request to CipherHelper.ServiceDecrypt with a fixed literal, and
 * go on only if that call does not throw. The value is flowId, the MAC address, the first row's
 * pay date, or joined flow ids. Most wrappers log a failure through LogProvider and rethrow it,
 * while the online order readers swallow any exception and return whatever list they had built.
 * Those readers map master, entry and payment tables to entities and attach child rows to each
 * master by comparing ids as strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Text;
using ElleRio;
using ElleRio.BaseInfo;
using ElleRio.Sheet;
using MireLio.Common;
using MireLio.Contract.IShopService;
using System.Data;
using MireLio.BLL.Shop;
using MireLio.Realize.ErrorHandler;
using Quanerel.Core;
using MireLio.BLL.Vip;


namespace MireLio.Realize.ShopService
{
    public partial class ShopWCFService : IShopWCFService
    {
        /// <summary>
        /// 获取Vip基础积分数据
        /// </summary>
        /// <returns></returns>
        public List<VipBaseIntegralEntity> GetVipBaseIntegralEntityList(int flowId, out int maxFlowId, string key, string branchId)
        {
            // Signature check: the return value of ServiceDecrypt is not used. Only an exception
            // from it matters; it is logged with the request values and rethrown, so no data is
            // read when the key does not match.
            try
            {
                CipherHelper.ServiceDecrypt(key, flowId.ToString(), "12345679");
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(GetType(), "", string.Format("flowId={0},key={1},branchId={2}", flowId, key, branchId), "GetVipCreditBranchGrantEntityList 签名错误" + ex.Message, ex.StackTrace);
                throw ex;
            }
            List<VipBaseIntegralEntity> list = new List<VipBaseIntegralEntity>();
            try
            {
                // The data layer sets maxFlowId from the given flowId. The out value is assigned
                // only here, which is enough because every catch path rethrows. Only Tables[0] of
                // the returned DataSet is mapped to entities.
                DataSet dt = BaseInfoServ.GetVipBaseIntegralEntityList(flowId, out maxFlowId);
                list = XmlSendResult.ToEntityList<VipBaseIntegralEntity>(dt.Tables[0]);
                // When debugging is on, the whole result list is serialized into the log, so large
                // results produce large log entries.
                if (Common.Common.isDebug)
                {
                    LogProvider.WriterLog(GetType(), "GetVipBaseIntegralEntityList", String.Format("{0}={1}", "返回值:", XmlSendResult.ToText(list.ToArray())), "", "");
                }
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(GetType(), "GetVipBaseIntegralEntityList", String.Format("{0}={1}", "flowId", flowId), ex.Message, ex.StackTrace);
                throw ex;
            }
            return list;
        }


        /// <summary>
        /// GetVipReferComSettingEntityList
        /// </summary>
        /// <param name="flowId"></param>
        /// <param name="maxFlowId"></param>
        /// <param name="key"></param>
        /// <param name="branchId"></param>
        /// <returns></returns>
        public List<VipReferComSettingEntity> GetVipReferComSettingEntityList(int flowId, out int maxFlowId, string key, string branchId)
        {
            // Same key check as the base integral reader: the key is validated against flowId's
            // decimal text, so flowId 120 is checked as "120".
            try
            {
                CipherHelper.ServiceDecrypt(key, flowId.ToString(), "12345679");
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(GetType(), "", string.Format("flowId={0},key={1},branchId={2}", flowId, key, branchId), "GetVipReferComSettingEntityList 签名错误" + ex.Message, ex.StackTrace);
                throw ex;
            }
            List<VipReferComSettingEntity> list = new List<VipReferComSettingEntity>();
            try
            {
                // Only the first table of the DataSet is mapped; any further tables are ignored.
                DataSet dt = BaseInfoServ.GetVipReferComSettingEntityList(flowId, out maxFlowId);
                list = XmlSendResult.ToEntityList<VipReferComSettingEntity>(dt.Tables[0]);
                if (Common.Common.isDebug)
                {
                    LogProvider.WriterLog(GetType(), "GetVipBaseIntegralEntityList", String.Format("{0}={1}", "返回值:", XmlSendResult.ToText(list.ToArray())), "", "");
                }
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(GetType(), "GetVipBaseIntegralEntityList", String.Format("{0}={1}", "flowId", flowId), ex.Message, ex.StackTrace);
                throw ex;
            }
            return list;
        }

        /// <summary>
        /// 获取Vip倍数积分数据
        /// </summary>
        /// <returns></returns>
        public List<VipMultipleIntegralEntity> GetVipMultipleIntegralEntityList(int flowId, out int maxFlowId, string key, string branchId)
        {
            try
            {
                // The key is again checked against flowId's text before any data access.
                CipherHelper.ServiceDecrypt(key, flowId.ToString(), "12345679");
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(GetType(), "", string.Format("flowId={0},key={1},branchId={2}", flowId, key, branchId), "GetVipCreditBranchGrantEntityList 签名错误" + ex.Message, ex.StackTrace);
                throw ex;
            }
            List<VipMultipleIntegralEntity> list = new List<VipMultipleIntegralEntity>();
            try
            {
                // The data layer call here is GetVipMultipleIntegral, and its first table is the
                // one mapped.
                DataSet dt = BaseInfoServ.GetVipMultipleIntegral(flowId, out maxFlowId);
                list = XmlSendResult.ToEntityList<VipMultipleIntegralEntity>(dt.Tables[0]);
                if (Common.Common.isDebug)
                {
                    LogProvider.WriterLog(GetType(), "GetVipMultipleIntegralEntityList", String.Format("{0}={1}", "返回值:", XmlSendResult.ToText(list.ToArray())), "", "");
                }
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(GetType(), "GetVipMultipleIntegralEntityList", String.Format("{0}={1}", "flowId", flowId), ex.Message, ex.StackTrace);
                throw ex;
            }
            return list;
        }

        /// <summary>
        /// 获取Vip梯度积分数据
        /// </summary>
        /// <returns></returns>
        public List<VipGradientIntegralEntity> GetVipGradientIntegralList()
        {
            // This reader takes no key or flow id, so no signature check runs and the full table
            // is returned on every call.
            List<VipGradientIntegralEntity> list = new List<VipGradientIntegralEntity>();
            try
            {
                // The data layer returns a DataTable directly here, so no Tables[0] indexing is
                // needed.
                DataTable dt = BaseInfoServ.GetVipGradientIntegralList();
                list = XmlSendResult.ToEntityList<VipGradientIntegralEntity>(dt);
                if (Common.Common.isDebug)
                {
                    LogProvider.WriterLog(GetType(), "GetVipGradientIntegralList", String.Format("{0}={1}", "返回值:", XmlSendResult.ToText(list.ToArray())), "", "");
                }
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(GetType(), "GetVipGradientIntegralList", "", ex.Message, ex.StackTrace);
                throw ex;
            }
            return list;
        }

        /// <summary>
        /// 根据账号验证是否存在,管理员登陆验证
        /// </summary>
        /// <param name="OperId"></param>
        /// <returns></returns>
        public string SelectOperId(string OperId, string Password)
        {
            // Credentials go straight to the data layer with no key check or logging, and its
            // string result is returned unchanged.
            return BaseInfoServ.SelectOperId(OperId, Password);
        }

        /// <summary>
        /// 添加Mac地址审核申请
        /// </summary>
        /// <param name="OperId"></param>
        /// <returns></returns>
        public string AddMacAddReq(string macAddr, string operId, string branchId, string branchName, string key)
        {
            try
            {
                // Here the key is checked against the MAC address text itself, so the client must
                // sign the exact string it sends. A failure logs every request field, the key
                // included.
                CipherHelper.ServiceDecrypt(key, macAddr, "12345679");
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(GetType(), "", string.Format("macAddr={0},operId={1},branchId={2},branchName={3},key={4}", macAddr, operId, branchId, branchName, key), "AddMacAddReq 签名错误" + ex.Message, ex.StackTrace);
                throw ex;
            }
            // The request is stored only after the signature check passed; the data layer's string
            // result is returned as is.
            return BaseInfoServ.AddMacAddReq(macAddr, operId, branchId, branchName);
        }

        /// <summary>
        /// Mac地址是否有审批记录
        /// </summary>
        /// <param name="OperId"></param>
        /// <returns></returns>
        public string MacAddrIsApproving(string localMacAddrList)
        {
            // All local MAC addresses travel as one string, and parsing it is left to the data
            // layer.
            return BaseInfoServ.MacAddrIsApproving(localMacAddrList);

        }

        /// <summary>
        /// MAC地址转换
        /// </summary>
        /// <returns></returns>
        private string GetMacByChar(string strMAC)
        {
            // Returns an empty string unless a comma appears after the first character. For
            // example, "A,B,C" splits into three parts, builds "A-B-C-", and is trimmed to
            // "A-B-C". Both "AB" and ",AB" return "".
            string newMac = "";

            if (strMAC.IndexOf(",") > 0)
            {
                string[] strArray = strMAC.Split(',');

                for (int i = 0; i < strArray.Length; i++)
                {
                    newMac += strArray[i] + "-";
                }
                // Removes the dash appended after the last part. A trailing comma leaves an empty
                // last part, so "A,B," gives "A-B-".
                newMac = newMac.Substring(0, newMac.Length - 1);
            }

            return newMac;
        }

        /// <summary>
        /// 得到门店的数据，只有id，名称
        /// </summary>
        /// <returns></returns>
        public DataSet GetBaseInfoByIdOrName(string type, string filter, string state)
        {
            // Pass-through with no logging; exceptions reach the caller directly.
            return BaseInfoServ.GetBaseInfoByIdOrName(type, filter, state);
        }

        /// <summary>
        /// 指定操作员日结班次日期是否存在
        /// </summary>
        /// <param name="BranchId">门店号</param>
        /// <param name="OperId">操作员</param>
        /// <param name="Date">日期</param>
        /// <returns></returns>
        public bool HasAccount(string BranchId, string OperId, string Date, string DutyTime)
        {
            // Pass-through to the sheet layer; the bool is whatever ShopSheetServ reports.
            return ShopSheetServ.HasAccount(BranchId, OperId, Date, DutyTime);
        }

        ///<summary>
        /// 日结并记录日结流水申请（POS）
        ///</summary>
        ///<param name="list">日结流水列表数据</param>
        ///<returns>是否更新成功</returns>
        public List<PayAndCheckAccountFlowEntity> InsertPayAndCheckAccountFlowByPos(List<PayAndCheckAccountFlowEntity> list, string BranchId, string OperId, string Date, string key, string DutyTime)
        {
            try
            {
                // The signature covers only the first row's PayOperDate, so the list must hold at
                // least one item. An empty list throws here and is logged and rethrown as a
                // signature error.
                CipherHelper.ServiceDecrypt(key, list[0].PayOperDate, "12345679");
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(GetType(), "", string.Format("list={0},key={1}", list.Select(o => o.FlowId), key), "InsertPayAndCheckAccountFlowByPos 签名错误" + ex.Message, ex.StackTrace);
                throw ex;
            }
            try
            {
                // DutyTime is forwarded here, while the Shop variant below sends an empty string
                // in its place.
                return ShopSheetServ.InsertPayAndCheckAccountFlowEntity(list, BranchId, OperId, Date, DutyTime);
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(GetType(), "InsertPayAndCheckAccountFlowByPos", "", ex.Message, ex.StackTrace);
                throw ex;
            }
        }
        ///<summary>
        /// 日结并记录日结流水申请（Shop）
        ///</summary>
        ///<param name="list">日结流水列表数据</param>
        ///<returns>是否更新成功</returns>
        public List<PayAndCheckAccountFlowEntity> InsertPayAndCheckAccountFlowEntity(List<PayAndCheckAccountFlowEntity> list, string BranchId, string OperId, string Date, string key)
        {
            try
            {
                // The signed text is built from the first 20 FlowIds at most, each followed by a
                // comma. For example, ids 5 and 7 give "5,7,", and an empty list gives "". Ids
                // after the twentieth are not covered by the key.
                var unionedIds = "";
                list.Select(o => o.FlowId).Take(20).ToList().ForEach(t => { unionedIds += t.ToString() + ","; });
                CipherHelper.ServiceDecrypt(key, unionedIds, "12345679");
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(GetType(), "", string.Format("list={0},key={1}", list.Select(o => o.FlowId), key), "InsertPayAndCheckAccountFlowEntity 签名错误" + ex.Message, ex.StackTrace);
                throw ex;
            }
            try
            {
                // This variant has no duty time, so the same sheet method is called with an empty
                // DutyTime.
                return ShopSheetServ.InsertPayAndCheckAccountFlowEntity(list, BranchId, OperId, Date, "");
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(GetType(), "InsertPayAndCheckAccountFlowEntity", "", ex.Message, ex.StackTrace);
                throw ex;
            }
        }

        //获取门店是否关账
        public bool GetCheckAccountFlag(string BranchId, string OperId, string Datetime)
        {
            // Pass-through; the flag comes from BaseInfoServ.GetAccountFlag with no logging here.
            return BaseInfoServ.GetAccountFlag(BranchId, OperId, Datetime);
        }

        /// <summary>
        /// 更新门店MAc地址(采用之前没审批的登陆机器的MAC地址)
        /// </summary>
        /// <returns></returns>
        public bool updateBranchMac(string macAddr, string BranchId)
        {
            // Forwards the MAC and branch id and returns the data layer's bool; there is no key
            // check.
            return BaseInfoServ.isUpdateBranchMac(macAddr, BranchId);
        }

        /// <summary>
        /// 获取本机的MAC地址 (standby)
        /// </summary>
        /// <returns>本机的MAC地址</returns>
        private string getMacAddr()
        {
            // Picks the first interface whose trimmed name equals the fixed name literal, and
            // returns an empty string if none matches.
            string strMac = "";
            NetworkInterface[] nicArr = NetworkInterface.GetAllNetworkInterfaces();
            foreach (NetworkInterface n in nicArr)
            {
                string strTempName = n.Name;
                if (strTempName.Trim() == "本地连接")
                {
                    PhysicalAddress mac = n.GetPhysicalAddress();
                    byte[] macBytes = mac.GetAddressBytes();
                    StringBuilder sb = new StringBuilder();
                    // Each byte is written as two uppercase hex digits, with dashes between bytes
                    // but not after the last. For example, bytes 0x00, 0x1A and 0x2B give
                    // "00-1A-2B".
                    for (int x = 0; x < macBytes.Length; ++x)
                    {
                        sb.Append(macBytes[x].ToString("X2"));
                        if (x != macBytes.Length - 1)
                        {
                            sb.Append("-");
                        }
                    }
                    strMac = sb.ToString();
                    // Stops at the first match, so later interfaces with the same name are
                    // ignored.
                    break;
                }
            }
            return strMac;
        }


        /// <summary>
        /// 获取单据号
        /// </summary>
        /// <returns>(ref ) 'X20150421000044*'</returns>
        public string GetSheetNo(string sheetType, string OperBranchId)
        {
            // The data layer's return value is not used; the sheet number comes only from the out
            // parameter.
            string SheetId = "";
            //公共方法取单据号的值
            BaseInfoServ.GetSheetNo(sheetType, OperBranchId, out SheetId);
            return SheetId;
        }

        /// <summary>
        /// Update returnamt table state 1
        /// </summary>
        /// <param name="ReturnAmtIdNum"></param>
        public void UpdateStateByReturnId(string ReturnAmtIdNum)
        {
            // Pass-through without logging, so exceptions reach the caller unrecorded.
            ShopSheetServ.UpdateStateByReturnId(ReturnAmtIdNum);
        }

        /// <summary>
        /// Update vip table Bonus point
        /// </summary>
        /// <param name="vipId"></param>
        /// <param name="SmallChange"></param>
        /// <param name="OperId"></param>
        /// <param name="BranchId"></param>
        public void ReturnSmallChangeByVipId(string vipId, double SmallChange, string OperId, string BranchId)
        {
            try
            {
                // Failures are logged and rethrown, so the caller still sees the exception.
                ShopSheetServ.ReturnSmallChangeByVipId(vipId, SmallChange, OperId, BranchId);
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(GetType(), "ReturnSmallChangeByVipId", String.Format("{0}={1}", "startDate", ""),
                    ex.Message, ex.StackTrace);
                throw ex;
            }
        }

        /// <summary>
        /// Vip reset password
        /// </summary>
        /// <param name="vipId"></param>
        /// <param name="NewPW"></param>
        /// <returns></returns>
        public int VipResetPW(string vipId, string NewPW)
        {
            // The returned count is whatever VipBiz reports. The initial 0 never reaches a caller
            // on failure, because the catch rethrows.
            int result = 0;
            try
            {
                result = VipBiz.VipResetPW(vipId, NewPW);
            }
            catch (Exception ex)
            {
                // Only the vip id goes into the log; the new password is not written.
                LogProvider.WriterLog(GetType(), "VipResetPW", String.Format("vipId:{0}", vipId),
                    ex.Message, ex.StackTrace);
                throw ex;
            }
            return result;
        }

        /// <summary>
        /// Vip update his info
        /// </summary>
        /// <param name="vipInfo"></param>
        public int VipUpdateInfo(VipMEntity vipInfo)
        {
            // Holds VipBiz's result; errors are logged without entity details and then rethrown.
            int result = 0;
            try
            {
                result = VipBiz.VipUpdateInfo(vipInfo);
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(GetType(), "VipUpdateInfo", "",
                    ex.Message, ex.StackTrace);
                throw ex;
            }
            return result;
        }

        /// <summary>
        /// 取单队成功订单数据
        /// </summary>
        /// <returns></returns>
        public DataTable SelectRetailIndent(string O2OId, string BranchIds)
        {
            // The empty table is replaced by the data layer's result. An error is rethrown, so
            // this placeholder is not what a failing call returns.
            DataTable dt = new DataTable();
            try
            {
                dt = BaseInfoServ.SelectRetailIndent(O2OId, BranchIds);
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(GetType(), "SelectRetailIndent", "",
                    ex.Message, ex.StackTrace);
                throw ex;
            }
            return dt;
        }

        /// <summary>
        /// 取单队成功订单详情数据
        /// </summary>
        /// <returns></returns>
        public DataTable SelectRetailIndentEntry(string SheetId)
        {
            // The same pattern as the indent reader: the placeholder is replaced, and errors are
            // logged and rethrown.
            DataTable dt = new DataTable();
            try
            {
                dt = BaseInfoServ.SelectRetailIndentEntry(SheetId);
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(GetType(), "SelectRetailIndentEntry", "",
                    ex.Message, ex.StackTrace);
                throw ex;
            }
            return dt;
        }

        /// <summary>
        /// 获取新的自增的条码 posxtxm
        /// </summary>
        /// <returns>15-16位条码</returns>
        public string GetIncrementItemId(Dictionary<string, int> maxFlowId, string branchId)
        {
            // The dictionary and branch id are forwarded unchanged, and the barcode string comes
            // from ShopSheetServ.
            return ShopSheetServ.GetIncrementItemId(maxFlowId, branchId);
        }

        /// <summary>
        /// 获取当前门店商品库存
        /// </summary>
        /// <returns></returns>
        public double GetItemStock(string ItemId, string branchId)
        {
            // Starts at 0, but a failure rethrows, so 0 is returned only when the sheet layer
            // reports it.
            double itemStock = 0;
            try
            {
                itemStock = ShopSheetServ.GetItemStock(ItemId, branchId);
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(GetType(), "GetItemStock", "",
                    ex.Message, ex.StackTrace);
                throw ex;
            }
            return itemStock;
        }

        /// <summary>
        /// 获取门店上线订单数量
        /// </summary>
        /// <returns></returns>
        public int GetOnLineCount(string BranchId, string OperDate)
        {
            // There is no try block here, so data layer exceptions propagate without being logged.
            int count = 0;
            //获取O2O门店上线订单数量
            count = BaseInfoServ.GetOnLineCount(BranchId, OperDate);
            return count;
        }

        /// <summary>
        /// 获取门店上线的送货单
        /// </summary>
        /// <returns></returns>
        public List<OnLineDeliveryNote> GetOnLineDeliveryLst(string BranchId)
        {
            // Starts as an empty list, so a null DataSet or a failure yields an empty list rather
            // than null.
            List<OnLineDeliveryNote> retLst = new List<OnLineDeliveryNote>();
            List<OnLineDeliveryNoteEntry> LDeliveryNoteEntryList = new List<OnLineDeliveryNoteEntry>();
            List<OnLinePay> Paylist = new List<OnLinePay>();
            try
            {
                //获取主表单
                var dsMain = ShopSheetServ.GetOnLineDelivery(BranchId);
                // Tables[0] is read without a count check. An empty table collection throws, the
                // catch at the end absorbs it, and an empty list is returned.
                if (dsMain != null && dsMain.Tables != null)
                {
                    var DeliveryTable = dsMain.Tables[0];
                    retLst = XmlSendResult.ToEntityList<OnLineDeliveryNote>(DeliveryTable);
                    // Table 1 holds entry rows. Each note receives every entry whose SheetId
                    // equals its Id once both are converted to strings. A note with no match gets
                    // an empty list.
                    if (dsMain.Tables.Count > 1)
                    {
                        var DeliveryEntryTable = dsMain.Tables[1];
                        LDeliveryNoteEntryList = XmlSendResult.ToEntityList<OnLineDeliveryNoteEntry>(DeliveryEntryTable);
                        retLst.ForEach(entity =>
                        {
                            // FindAll scans the whole entry list once per note, so the cost grows
                            // with notes times entries.
                            entity.OnLDeliveryNoteList = LDeliveryNoteEntryList.FindAll(p => BaseUtil.VarToStr(entity.Id) == BaseUtil.VarToStr(p.SheetId));
                        });
                    }
                    // Table 2 holds payments, matched on the payment's own Id rather than a
                    // SheetId. An empty payment table leaves each note's OnLinePayList as the
                    // entity set it.
                    if (dsMain.Tables.Count > 2)
                    {
                        var Paytable = dsMain.Tables[2];
                        Paylist = XmlSendResult.ToEntityList<OnLinePay>(Paytable);
                        if (Paylist != null && Paylist.Count > 0)
                        {
                            retLst.ForEach(entity =>
                            {
                                entity.OnLinePayList = Paylist.FindAll(p => BaseUtil.VarToStr(entity.Id) == BaseUtil.VarToStr(p.Id));
                            });
                        }
                    }
                }
            }
            catch { }
            // An exception anywhere above is swallowed, so the caller gets the list as far as it
            // was built. That may be empty, or masters with some child lists not yet attached.
            return retLst;
        }

        /// <summary>
        /// 获取门店上线的零售订单
        /// </summary>
        /// <returns></returns>
        public List<OnLineRetailIndent> GetOnLineRetailIndentLst(string BranchId)
        {
            // Uses the same three-table assembly as the delivery notes: masters, entry rows linked
            // by SheetId, and payments linked by Id.
            List<OnLineRetailIndent> retLst = new List<OnLineRetailIndent>();
            List<OnLineRetailIndentEntry> OnLRetailIndentList = new List<OnLineRetailIndentEntry>();
            List<OnLinePay> Paylist = new List<OnLinePay>();
            try
            {
                //获取主表单
                var dsMain = ShopSheetServ.GetOnLineRetailIndent(BranchId);
                if (dsMain != null && dsMain.Tables != null)
                {
                    var RetailIndentTable = dsMain.Tables[0];
                    retLst = XmlSendResult.ToEntityList<OnLineRetailIndent>(RetailIndentTable);
                    if (dsMain.Tables.Count > 1)
                    {
                        var RetailIndentEntryTable = dsMain.Tables[1];
                        OnLRetailIndentList = XmlSendResult.ToEntityList<OnLineRetailIndentEntry>(RetailIndentEntryTable);
                        retLst.ForEach(entity =>
                        {
                            // Entries are compared by string form, so numeric and text ids that
                            // print alike are treated as equal.
                            entity.OnLRetailIndentList = OnLRetailIndentList.FindAll(p => BaseUtil.VarToStr(entity.Id) == BaseUtil.VarToStr(p.SheetId));
                        });
                    }
                    if (dsMain.Tables.Count > 2)
                    {
                        var Paytable = dsMain.Tables[2];
                        Paylist = XmlSendResult.ToEntityList<OnLinePay>(Paytable);
                        if (Paylist != null && Paylist.Count > 0)
                        {
                            retLst.ForEach(entity =>
                            {
                                // Payments attach only when table 2 exists and has rows; otherwise
                                // OnLinePayList keeps its entity default.
                                entity.OnLinePayList = Paylist.FindAll(p => BaseUtil.VarToStr(entity.Id) == BaseUtil.VarToStr(p.Id));
                            });
                        }
                    }
                }
            }
            catch { }
            // Any failure was swallowed above, so this may be an empty or partly linked list.
            return retLst;
        }

        /// <summary>
        /// 获取门店上线的货到付款订单
        /// </summary>
        /// <returns></returns>
        public List<OnLineOrder> GetOnLineOrderLst(string BranchId)
        {
            // Reads two tables only, masters and entries; no payment table is read for these
            // orders.
            List<OnLineOrder> retLst = new List<OnLineOrder>();
            List<OnLineOrderEntry> OnLOrderList = new List<OnLineOrderEntry>();
            try
            {
                //获取主表单
                var dsMain = ShopSheetServ.GetOnLineOrder(BranchId);
                if (dsMain != null && dsMain.Tables != null)
                {
                    var OrderTable = dsMain.Tables[0];
                    retLst = XmlSendResult.ToEntityList<OnLineOrder>(OrderTable);
                    if (dsMain.Tables.Count > 1)
                    {
                        var OrderEntryTable = dsMain.Tables[1];
                        OnLOrderList = XmlSendResult.ToEntityList<OnLineOrderEntry>(OrderEntryTable);
                        retLst.ForEach(entity =>
                        {
                            // Each order gets the entries whose SheetId string equals the order's
                            // Id string.
                            entity.OnLOrderList = OnLOrderList.FindAll(p => BaseUtil.VarToStr(entity.Id) == BaseUtil.VarToStr(p.SheetId));
                        });
                    }
                }
            }
            catch { }
            return retLst;
        }
        /// <summary>
        /// 查找门店infoFlow表是否存在未审批的app退款申请
        /// </summary>
        /// <param name="BranchId">门店号</param>
        /// <returns></returns>
        public List<OnLineOrder> GetOnLineRefundOrderLst(string BranchId)
        {
            // Same shape as GetOnLineOrderLst but fed by the refund query, so refund requests come
            // back as OnLineOrder entities.
            List<OnLineOrder> retLst = new List<OnLineOrder>();
            List<OnLineOrderEntry> OnLOrderList = new List<OnLineOrderEntry>();
            try
            {
                //获取主表单
                var dsMain = ShopSheetServ.GetRefundOnLineOrder(BranchId);
                if (dsMain != null && dsMain.Tables != null)
                {
                    var OrderTable = dsMain.Tables[0];
                    retLst = XmlSendResult.ToEntityList<OnLineOrder>(OrderTable);
                    if (dsMain.Tables.Count > 1)
                    {
                        var OrderEntryTable = dsMain.Tables[1];
                        OnLOrderList = XmlSendResult.ToEntityList<OnLineOrderEntry>(OrderEntryTable);
                        retLst.ForEach(entity =>
                        {
                            entity.OnLOrderList = OnLOrderList.FindAll(p => BaseUtil.VarToStr(entity.Id) == BaseUtil.VarToStr(p.SheetId));
                        });
                    }
                }
            }
            catch { }
            // Any exception was swallowed, so an empty list can mean no data or a failed query.
            return retLst;
        }

        /// <summary>
        /// 修改货到付款状态
        /// </summary>
        /// <returns></returns>
        /// <param name="Retail">货到付款主单</param>
        public string updateOnDeliveryStatus(RetailEntity Retail, string PayFlag, bool isSendMsg = false, string SendMsg = "")
        {
            // Only voucher ids longer than 18 characters after trimming are checked for a pending
            // refund. A 20-character id is checked, while an 18-character one goes straight to the
            // update. VoucherId must be non-null, since Trim is called on it.
            if (Retail.VoucherId.Trim().Length > 18)
            {
                //表示是线上货到付款单并且也属于之前的退款申请,存在退款申请则退款数量与已经生成的退货单或换货单数量的比较不能大于 O2o_Order_Info.RefundGoods-O2o_Order_Info.IsReturn
                if (BaseInfoServ.checkOnDelivery(Retail.VoucherId) > 0)
                {
                    // Returns a message instead of throwing, which leaves the status unchanged and
                    // lets the client show the reason.
                    return "线上送货单存在对应的退款申请，不能更新状态。";
                }
            }
            // PayFlag, isSendMsg and SendMsg are forwarded unchanged to the data layer.
            return BaseInfoServ.updateOnDeliveryStatus(Retail, PayFlag, isSendMsg, SendMsg);
        }

        /// <summary>
        /// 更新提货单
        /// </summary>
        /// <param name="RetailEntity"></param>
        /// <returns></returns>
        public string InsertRetailPayInfoByPick(RetailEntity entity, string ReceiveBranchId, bool isSendMsg = false, string SendMsg = "")
        {
            // Same length rule as the delivery update: only order numbers longer than 18
            // characters are checked, and O2oOrderno must be non-null.
            if (entity.O2oOrderno.Trim().Length > 18)
            {
                //表示是线上提货单并且也属于之前的退款申请,存在退款申请则退款数量与已经生成的退货单或换货单数量的比较不能大于 O2o_Order_Info.RefundGoods-O2o_Order_Info.IsReturn
                if (BaseInfoServ.checkOnDelivery(entity.O2oOrderno) > 0)
                {
                    return "线上提货单存在对应的退款申请，不能更新状态。";
                }
            }
            // O2oOrderno is cleared on the passed entity after the refund check, so the check must
            // stay before this line. The sheet service then sees a null order number.
            entity.O2oOrderno = null;   //  线下 线下提货要上传门店租户号而不是O2o-OrderID
            return ShopSheetServ.InsertRetailPayInfoByPick(entity, ReceiveBranchId, isSendMsg, SendMsg);
        }
        /// <summary>
        /// 更新上线订单状态
        /// </summary>
        /// <param name="signFlag">状态： -1 ：送货异常 1 已签收</param>
        /// <returns></returns>
        public bool updateOnLineStatus(string Ids, string Flag, string BranchMo)
        {
            // Forwards the ids, flag and branch value as strings and returns the data layer's
            // bool, with no key check or logging.
            return BaseInfoServ.updateOnLineStatus(Ids, Flag, BranchMo);
        }

        /// <summary>
        /// 更新退款申请状态--线上总管
        /// </summary>
        /// <param name="Ids"></param>
        /// <param name="Flag"></param>
        /// <param name="BranchMo"></param>
        /// <returns></returns>
        public bool updateRefundOnLineStatus(string Ids, string Flag, string BranchMo)
        {
            // Same pass-through pattern as updateOnLineStatus, but against the refund request
            // records.
            return BaseInfoServ.updateRefundOnLineStatus(Ids, Flag, BranchMo);
        }
        /// <summary>
        /// APP查询订单详细信息
        /// </summary>
        /// <param name="RetailId">零售订单号</param>
        /// <returns>wcf_RetailIndent</returns>
        public DataSet wcf_RetailIndentInfo(string RetailId)
        {
            // Stays null only if the sheet layer returns null; errors are logged and rethrown
            // instead.
            DataSet ds = null;
            try
            {
                ds = ShopSheetServ.RetailIndentInfo(RetailId);
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(GetType(), "wcf_RetailIndentInfo", "",
                    ex.Message, ex.StackTrace);
                throw ex;
            }
            return ds;
        }
        /// <summary>
        /// 测试连接
        /// </summary>
        public void ConnectionTest()
        {
            // Any exception from the connection test propagates unlogged, so the caller sees a
            // failed test as a thrown error.
            BaseInfoServ.ConnectionTest();
        }

    }
}
