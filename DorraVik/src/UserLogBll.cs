/*
 * Records operator actions at the till: item deletion, held orders, opening the cash drawer,
 * receipt cancellation, tare removal, price changes and setting edits. It also forwards log
 * queries and upload marking to UserLogDao. Most writers build a UserLogModel with FunId, operId,
 * LogInfo, Sum, DutyTime and PosId and return the result of UserLogDao.Insert. InsertItemHoldInfo
 * instead updates when a row for its FunId already exists. A new DAO is created on every call, so
 * no state is shared between methods.
 */
using System;
using System.Collections.Generic;
using System.Data;
using JalnoVo;
using MiraRen;

namespace DorraVik
{
    public class UserLogBll
    {

        /// <summary>
        /// 删除单品
        /// </summary>
        /// <param name="ItemName">商品名称</param>
        /// <param name="ItemSellprice">售价</param>
        /// <param name="ItemQty">数量</param>
        /// <param name="ItemPriceSum">合计</param>
        /// <param name="FunId">授权信息</param>
        /// <param name="OperId">操作员</param>
        public bool InsertdeleteItem(string ItemName, double ItemSellprice, double ItemQty, double ItemPriceSum, string FunId, string OperId, string DutyTime = "", string PosId = "")
        {
            // Price and subtotal use "f2", so 3.5 prints as "3.50". Quantity uses the default
            // ToString, so 2 prints "2" and 0.25 prints "0.25". Sum keeps the subtotal as a
            // number.
            UserLogModel model = new UserLogModel()
            {
                FunId = FunId,
                operId = OperId,
                LogInfo = "单品删除：" + ItemName + "，数量：" + ItemQty.ToString() + "，售价：" + ItemSellprice.ToString("f2") + "元，小计：" + ItemPriceSum.ToString("f2") + "元",
                Sum = ItemPriceSum,
                DutyTime = DutyTime,
                PosId = PosId
            };
            return new UserLogDao().Insert(model);
        }

        /// <summary>
        /// 暂存(挂单)
        /// </summary>
        /// <param name="ItemSum"></param>
        /// <param name="FunId"></param>
        /// <param name="OperId"></param>
        public bool InsertItemHold(double ItemSum, string FunId, string OperId, string DutyTime = "", string PosId = "")
        {
            // Sum holds the held amount, and the text formats it to two decimals, so 12 becomes
            // "12.00".
            UserLogModel model = new UserLogModel()
            {
                FunId = FunId,
                operId = OperId,
                LogInfo = "（未取）挂单金额：" + ItemSum.ToString("f2") + "元",
                Sum = ItemSum,
                DutyTime = DutyTime,
                PosId = PosId
            };
            return new UserLogDao().Insert(model);
        }

        public bool InsertItemHoldInfo(double ItemSum, string FunId, string OperId, string DutyTime = "", string PosId = "", string Info = "")
        {
            // FunId acts as the key. If a row exists, only FunId and Info reach UpdateHoldInfo,
            // and ItemSum, DutyTime and PosId are not passed on. Otherwise a new row is inserted
            // with Info as its text.
            if (new UserLogDao().ExistThisHoldInfo(FunId))
            {
                return new UserLogDao().UpdateHoldInfo(FunId, Info);
            }
            UserLogModel model = new UserLogModel()
            {
                FunId = FunId,
                operId = OperId,
                LogInfo = Info,
                Sum = ItemSum,
                DutyTime = DutyTime,
                PosId = PosId
            };
            return new UserLogDao().Insert(model);
        }

        /// <summary>
        /// 挂单取单
        /// </summary>
        /// <param name="FunId"></param>
        /// <returns></returns>
        public bool UpdateByGet(string FunId)
        {
            return new UserLogDao().UpdateByGet(FunId);
        }

        /// <summary>
        /// 挂单删除
        /// </summary>
        /// <param name="FunId"></param>
        /// <returns></returns>
        public bool UpdateByDelete(string FunId)
        {
            return new UserLogDao().UpdateByDelete(FunId);
        }

        /// <summary>
        /// 开钱箱
        /// </summary>
        /// <param name="FunId"></param>
        /// <param name="OperId"></param>
        public bool InsertItemOpenBox(string FunId, string OperId, string PosId = "")
        {
            // Sum is 0, and DutyTime is today's date from the local clock in yyyy-MM-dd rather
            // than a caller-supplied value as in the other writers.
            UserLogModel model = new UserLogModel()
            {
                FunId = FunId,
                operId = OperId,
                LogInfo = "开启钱箱",
                Sum = 0,
                PosId = PosId,
                DutyTime = DateTime.Now.ToString("yyyy-MM-dd")
            };
            return new UserLogDao().Insert(model);
        }

        /// <summary>
        /// 销小票
        /// </summary>
        /// <param name="FunId"></param>
        /// <param name="OperId"></param>
        public bool InsertItemRetailCancel(double ItemSum, string FunId, string OperId, string DutyTime = "", string PosId = "", string Info = "")
        {
            // The log text is the caller's Info as given, not built here.
            // InsertItemRetailCancelInfo below builds an identical record.
            UserLogModel model = new UserLogModel()
            {
                FunId = FunId,
                operId = OperId,
                LogInfo = Info,
                Sum = ItemSum,
                DutyTime = DutyTime,
                PosId = PosId
            };
            return new UserLogDao().Insert(model);
        }

        public bool InsertItemRetailCancelInfo(double ItemSum, string FunId, string OperId, string DutyTime = "", string PosId = "", string Info = "")
        {
            UserLogModel model = new UserLogModel()
            {
                FunId = FunId,
                operId = OperId,
                LogInfo = Info,
                Sum = ItemSum,
                DutyTime = DutyTime,
                PosId = PosId
            };
            return new UserLogDao().Insert(model);
        }

        /// <summary>
        /// 去皮
        /// </summary>
        /// <param name="FunId"></param>
        /// <param name="OperId"></param>
        public bool InsertRemovePi(double weight, string FunId, string OperId, string DutyTime = "", string PosId = "")
        {
            // Sum carries the tare weight in kg rather than a money amount. The weight uses the
            // default ToString, so 0.15 prints "0.15".
            UserLogModel model = new UserLogModel()
            {
                FunId = FunId,
                operId = OperId,
                LogInfo = "去皮重量:" + weight.ToString() + "kg",
                Sum = weight,
                DutyTime = DutyTime,
                PosId = PosId
            };
            return new UserLogDao().Insert(model);
        }

        /// <summary>
        /// 查找需要上传的日志信息
        /// </summary>
        /// <returns></returns>
        public DataTable SearchUploadInfo()
        {
            // SearchUploadInfo and markUpload pair up: read the rows pending upload, then mark
            // each FlowId once its upload succeeds.
            return new UserLogDao().SearchUploadInfo();
        }

        /// <summary>
        /// 标记已上传成功的日志信息
        /// </summary>
        /// <returns></returns>
        public bool markUpload(string FlowId)
        {
            return new UserLogDao().markUpload(FlowId);
        }

        /// <summary>
        /// 查询日志
        /// </summary>
        /// <param name="data"></param>
        /// <param name="operId"></param>
        /// <param name="searchTypeList"></param>
        /// <returns></returns>
        public List<UserLogModel> search(string data, string operId, List<string> searchTypeList, string PosId)
        {
            return new UserLogDao().search(data, operId, searchTypeList, PosId);
        }

        /// <summary>
        /// 单品改价
        /// </summary>
        /// <param name="ItemSum"></param>
        /// <param name="FunId"></param>
        /// <param name="OperId"></param>
        /// <param name="Item"></param>
        /// <param name="ItemQuantity"></param>
        /// <param name="OldPrice"></param>
        /// <param name="NewPrice"></param>
        /// <param name="DutyTime"></param>
        /// <returns></returns>
        public bool InsertItemChangePrice(double ItemSum, string FunId, string OperId, string Item, double ItemQuantity, double OldPrice, double NewPrice, string DutyTime, string PosId = "")
        {
            // Old and new prices use "f2", but the subtotal uses the default ToString, so a
            // subtotal of 7.5 prints "7.5" while a price of 7.5 prints "7.50". Item is appended
            // directly after the leading word, with no separator.
            UserLogModel model = new UserLogModel()
            {
                FunId = FunId,
                operId = OperId,
                LogInfo = "改价" + Item + "，数量：" + ItemQuantity.ToString() + "，原价：" + OldPrice.ToString("f2") + "，新价：" + NewPrice.ToString("f2") + "，小计：" + ItemSum.ToString() + "元",
                Sum = ItemSum,
                DutyTime = DutyTime,
                PosId = PosId
            };
            return new UserLogDao().Insert(model);
        }

        /// <summary>
        /// 插入日志
        /// </summary>
        /// <param name="funcId"></param>
        /// <param name="operId"></param>
        /// <param name="posId"></param>
        /// <param name="dec"></param>
        /// <param name="dutyTime"></param>
        public void InsertLog(string funcId, string operId, string posId, string dec, string dutyTime)
        {
            // Sum is not set here, and the Insert result is dropped, so callers get no success
            // flag.
            UserLogModel model = new UserLogModel();
            model.FunId = funcId;
            model.LogInfo = dec;
            model.operId = operId;
            model.PosId = posId;
            model.DutyTime = dutyTime;
            new UserLogDao().Insert(model);
        }

        /// <summary>
        /// 修改享钱设置：记录品牌编码、门店编码的原值和新值
        /// </summary>
        public bool InsertUpdateEvtatixLog(string FunId, string OperId, string DutyTime, string OldCustId, string NewCustId, string OldBranchId, string NewBranchId)
        {
            // Old and new brand and branch codes are wrapped in square brackets. PosId is written
            // empty and Sum is 0.
            UserLogModel model = new UserLogModel()
            {
                FunId = FunId,
                operId = OperId,
                LogInfo = "修改享钱设置：品牌编码由[" + OldCustId + "]改为[" + NewCustId + "]，门店编码由[" + OldBranchId + "]改为[" + NewBranchId + "]",
                Sum = 0,
                DutyTime = DutyTime,
                PosId = ""
            };
            return new UserLogDao().Insert(model);
        }

        /// <summary>
        /// 查询操作次数
        /// </summary>
        /// <param name="searchTypeList"></param>
        /// <returns></returns>
        public List<UserLogModel> searchTimes(List<string> searchTypeList)
        {
            return new UserLogDao().searchTimes(searchTypeList);
        }
    }
}
