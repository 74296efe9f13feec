/*
 * Uploads gift-ticket activity entries. SearchData loads the pending rows from the business layer
 * into the shared data table, and BeginUpload sends one row at a time to the gift-ticket client. A
 * row is marked uploaded only when the client reports success. Failures and exceptions are logged
 * instead, and the row stays unmarked.
 */
using Quanerel.Core;
using CybeLix;
using DorraVik;
using System;
using System.Collections.Generic;

namespace BravoVo.DataUpload
{
    /// <summary>
    /// 优惠券活动登记上传类
    /// </summary>
    public class GiftTicketActivityEntryUploadModel : UploadBase
    {
        public override void SearchData()
        {
            try
            {
                this.data= new GiftTicketActivityEntryBLL().SearchUploadInfo();
            }
            catch (Exception ex)
            {
                // On failure, data keeps its previous value, which is null on a new instance.
                // UploadManage then skips the row loop.
                Share.Log("上传日志异常,获取数据源异常:" + ex.Message.ToString(), false);
            }
        }

        public override void BeginUpload(System.Data.DataRow row)
        {
            try
            {
                List<string> giftTicketIds = new List<string>();
                string sheetId= BaseUtil.VarToStr(row["sheetId"]);
                string giftTicketId = BaseUtil.VarToStr(row["GiftTicketId"]);
                string beginDate = BaseUtil.VarToStr(row["GiftBeginDate"]);
                string endDate = BaseUtil.VarToStr(row["GiftEndDate"]);
                string sendDate = BaseUtil.VarToStr(row["SendDate"]);
                string vipId = BaseUtil.VarToStr(row["VipId"]);
                string type = BaseUtil.VarToStr(row["GiftTicketClsId"]);
                string vipRechargeId = BaseUtil.VarToStr(row["VipRechargeId"]);
                // Each row carries a single ticket id, so both GiftIdList and the entity list sent
                // to the client hold exactly one element.
                giftTicketIds.Add(giftTicketId);
                List<PromotionGiftEntity> list = new List<PromotionGiftEntity>();
                list.Add(new PromotionGiftEntity()
                {
                    GiftIdList = giftTicketIds,
                    SheetId= sheetId,
                    GiftBeginDate = beginDate,
                    GiftEndDate = endDate,
                    SendDate = sendDate,
                    VipId = vipId,
                    GiftTicketClsId = type,
                    VipRechargeId = vipRechargeId
                });
                if (new GiftTicketClient().SaveGiftTicketActivityEntry(list))
                {
                    // Rows here are marked by GiftTicketId, unlike the user-log upload, which
                    // marks them by FlowId.
                    new GiftTicketActivityEntryBLL().markUpload(BaseUtil.VarToStr(giftTicketId));
                }
                else {
                    Share.Log("礼券上传,异常序号:" + giftTicketId, true);
                }
            }
            catch (Exception ex)
            {
                // The exception is caught per row, so UploadManage keeps going with the remaining
                // rows.
                Share.Log("礼券上传,异常:" + ex.Message, false);
            }
        }
    }
}
