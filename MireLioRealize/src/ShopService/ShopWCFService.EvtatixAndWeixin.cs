/*
 * Adds further operations to ShopWCFService, and most of them pass their arguments straight to
 * BaseInfoServ and return its result unchanged. The rest follow a few patterns. Single-record
 * lookups map a DataTable to entities and return the first one, or an empty entity when nothing
 * matches. Wrapped calls log the inputs and exception before rethrowing. Ref parameters are handed
 * through, so messages written by the business layer reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using MireLio.Common;
using MireLio.BLL.Shop;
using ElleRio;
using ElleRio.BaseInfo;
using MireLio.Realize.ErrorHandler;
using MireLio.Contract.IShopService;
using System.ServiceModel.Activation;
using TellaVan.Model;

namespace MireLio.Realize.ShopService
{
    public partial class ShopWCFService:IShopWCFService
    {
        
        /// <summary>
        /// 取购前赠送
        /// </summary>
        /// <param name="VipId"></param>
        /// <param name="BranchId"></param>
        /// <returns>优惠券实体List(主赠)</returns>
        public List<GiftTicketClsEntity> GetGiftTicket(string VipId, string BranchId)
        {
            return BaseInfoServ.GetGiftTicket(VipId, BranchId);
        }

        /// <summary>
        /// 取营销软件授权信息(Pos使用)
        /// </summary>
        /// <param name="message">返回的结果集(0:有效—可正常使用,1:无效—不授权,2:临近到期期限(剩余天数小于等于30天),3:已经超过期限,4:功能模块授权失败,即不能对相应功能模块进行操作  ,-1:相关异常)</param>
        /// <param name="expireData">软件授权信息到期时间 例如(2015-08-10)</param>
        /// <returns>true时调用方通过message返回结果得知,false出现代码异常)</returns>
        public bool GetSysSoftWareAuthInfo(ref string message, ref string expireData)
        {
            try
            {
                // The business layer fills message and expireData. An exception is logged under
                // the name GetSysSoftWareAuth and rethrown rather than turned into a false return.
                return BaseInfoServ.GetSysSoftWareAuthInfo(ref message, ref expireData);
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "GetSysSoftWareAuth", "", ex.Message, ex.StackTrace);
                throw ex;
            }
            
        }


        /// <summary>
        ///  获取门店网购客户id
        /// </summary>
        /// <param name="custId">客户id</param>
        /// <returns>返回网购客户id</returns>
        public string GetOnlineCustIdByCustId(string custId)
        {
            return BaseInfoServ.GetOnlineCustIdByCustId(custId);
        }
        

        /// <summary>
        /// 将申请的商品保存
        /// </summary>
        /// <param name="newItem"></param>
        /// <param name="errMsg"></param>
        /// <returns></returns>
        public bool SavePosItemApplyEntity(PosItemEntity newItem, ref string errMsg)
        {
            // errMsg passes through by ref and carries any message the business layer writes.
            return BaseInfoServ.SavePosItemApplyEntity(newItem, ref errMsg);
        }

        /// <summary>
        /// 获取档次的最新商品
        /// </summary>
        /// <param name="types"></param>
        /// <returns></returns>
        public string GetGradeItemBarcode(string types, string barcode)
        {
            return BaseInfoServ.GetGradeItemBarcode(types, barcode);
        }

        /// <summary>
        /// 获取小定点菜门店公告
        /// </summary>
        /// <param name="BranchId">门店ID</param>
        /// <returns>小定点菜门店公告</returns>
        /// <remarks>微信版本（使用门店Id区分）</remarks>
        public EvtatixBranchSetEntity GetEvtatixBranchSet(string BranchId)
        {
            List<EvtatixBranchSetEntity> evtatixEntityList = new List<EvtatixBranchSetEntity>();
            DataTable dt = BaseInfoServ.GetEvtatixBranchSet(BranchId);
            // Only the first row becomes the result. A null or empty table yields a new
            // EvtatixBranchSetEntity with default values, never null.
            if (dt != null && dt.Rows.Count > 0)
            {
                evtatixEntityList = XmlSendResult.ToEntityList<EvtatixBranchSetEntity>(dt);
            }
            return evtatixEntityList.Count > 0 ? evtatixEntityList[0] : new EvtatixBranchSetEntity();
        }

        /// <summary>
        /// 同步小定点菜门店公告数据至总部XddBranchSet
        /// </summary>
        /// <param name="evtatixBranchSet">小定点菜门店公告</param>
        /// <returns>是否保存/更新成功</returns>
        /// <remarks>微信版本</remarks>
        public bool UpLoadEvtatixBranchSet(EvtatixBranchSetEntity evtatixBranchSet)
        {
            return BaseInfoServ.UpLoadEvtatixBranchSet(evtatixBranchSet);
        }

        /// <summary>
        /// 外遇商品退单确认后。
        /// 插入XddRefundQuestionEntity退单问决列表数据
        /// </summary>
        /// <param name="list">EvtatixRefundQuestionEntity退单问决列表数据</param>
        /// <returns>表信息列表={1=不需要修改单号,-1=单号id验证失败}</returns>
        /// <remarks>小定点菜需求新增</remarks>
        public List<EvtatixRefundQuestionEntity> InsertEvtatixRefundQuestionEntity(List<EvtatixRefundQuestionEntity> list, string key)
        {
            try
            {
                // The business layer returns the list with its results. On an exception the list
                // and key are logged together and the exception is rethrown.
                return BaseInfoServ.InsertEvtatixRefundQuestionEntity(list);
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "", string.Format("list={0},key={1}", list.Select(t => t.FlowId), key), "InsertEvtatixRefundQuestionEntity 签名错误" + ex.Message, ex.StackTrace);
                throw ex;
            }
        }

        /// <summary>
        /// 获取_门店沽清/沽空商品信息
        /// </summary>
        /// <param name="branchId">门店ID</param>
        /// <returns></returns>
        public DataTable GetEvtatixFullOrSoldOutByBranchId(string branchId)
        {
            return BaseInfoServ.GetEvtatixFullOrSoldOutByBranchId(branchId);
        }

        /// <summary>
        /// 更改在网店铺_菜品类型
        /// </summary>
        /// <param name="branchId">门店ID</param>
        /// <param name="itemId">菜单ID</param>
        /// <returns></returns>
        public bool UpdateEvtatixItemStockFlag(string branchId, string itemId)
        {
            return BaseInfoServ.UpdateEvtatixItemStockFlag(branchId, itemId);
        }

        /// <summary>
        /// 根据微信ID查询操作员信息
        /// </summary>
        /// <param name="WeixinId"></param>
        /// <returns></returns>
        /// <remarks>返回对象为指定的OperatorEntity</remarks>
        public OperatorEntity SearchOperatorByWeixinId(string WeixinId)
        {
            // This follows the same pattern as GetEvtatixBranchSet. An unknown WeixinId returns an
            // empty OperatorEntity instead of null, so callers must check its fields to tell a
            // miss from a match.
            List<OperatorEntity> listOperator = new List<OperatorEntity>();
            try
            {
                DataTable dt = BaseInfoServ.SearchOperatorByWeixinId(WeixinId);
                if(dt!=null && dt.Rows.Count>0)
                {
                    listOperator = XmlSendResult.ToEntityList<OperatorEntity>(dt);
                }
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "SearchOperatorByWeixinId",
                    string.Format("{0}={1}", "WeixinId", WeixinId), ex.Message, ex.StackTrace);
                throw ex;
            }
            // Rows beyond the first are ignored.
            return listOperator.Count > 0 ? listOperator[0]:new OperatorEntity();
        }


        /// <summary>
        /// 获取CostUser表记录条数
        /// </summary>
        /// <param name="sheetNo"></param>
        /// <param name="errorStr"></param>
        /// <returns></returns>
        public DataTable GetVipCostUserCount(string sheetNo, ref string errorStr)
        {
            // errorStr passes through by ref for any message the business layer writes.
            return BaseInfoServ.GetVipCostUserCount(sheetNo, ref errorStr);
        }

        /// <summary>
        /// 获取会员头像
        /// </summary>
        /// <param name="vipId"></param>
        /// <returns></returns>
        public  byte[] GetVipPhoto(string vipId)
        {
            byte[] bytesPhoto;
            try
            {
                // The photo bytes are returned as the business layer gives them. A failure is
                // logged with vipId and rethrown.
                bytesPhoto = BaseInfoServ.GetVipPhoto(vipId);
             }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "GetVipPhoto",
                    string.Format("{0}={1}", "VipId", vipId), ex.Message, ex.StackTrace);
                throw ex;
            }
            return bytesPhoto;
        }

        /// <summary>
        /// 判断小票号是否被兑换过
        /// </summary>
        /// <param name="SheetId"></param>
        /// <returns>true:兑换过,false:没被兑换过</returns>
        public bool IsExchangeRetail(string SheetId)
        {
            return BaseInfoServ.IsExchangeRetail(SheetId);
            
        }

        /// <summary>
        /// 获取收款账号信息和交易模式信息
        /// </summary>
        /// <returns>String</returns>
        public string GetPosTransInfo()
        {
            return BaseInfoServ.GetPosTransInfo();
        }

        /// <summary>
        /// 根据订单编号获取支付记录
        /// </summary>
        /// <param name="sheetId">订单编号</param>
        /// <returns>数据表</returns>
        public DataTable GetWXReturnPayInfo(string sheetId)
        {
            DataTable dtResult = null;

            try
            {
                DataSet dsResult = BaseInfoServ.GetWXReturnPayInfo(sheetId);

                // dtResult stays null, not an empty table, when the first table has no rows, so
                // callers must check for null.
                if (dsResult != null && dsResult.Tables != null && dsResult.Tables[0].Rows.Count > 0)
                {
                    dtResult = dsResult.Tables[0];
                }
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(ShopWCFService), "GetWXReturnPayInfo",
                    string.Format("{0}={1}", "sheetId", sheetId), ex.Message, ex.StackTrace);
                throw ex;
            }

            return dtResult;
        }
    }
}
