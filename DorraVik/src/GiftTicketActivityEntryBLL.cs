/*
 * Covers the gift ticket issue flow by delegating each step to GiftTicketActivityEntryDAO: reading
 * the current highest ticket id for a system, POS and date, inserting new ticket rows, querying
 * tickets per promotion, listing rows to upload and marking them uploaded. Every method builds its
 * own DAO, so nothing is shared between calls.
 */
using System.Collections.Generic;
using System.Data;
using JalnoVo;
using MiraRen;

namespace DorraVik
{
    /// <summary>
    /// 赠券活动发行
    /// </summary>
    public class GiftTicketActivityEntryBLL
    {
        /// <summary>
        /// 获取最大赠券ID
        /// </summary>
        public string NowMaxGiftId(string sysId, string posId, string nowDate)
        {
            // The result is returned as the DAO's string; this layer does no arithmetic on it.
            return new GiftTicketActivityEntryDAO().NowMaxGiftId(sysId, posId, nowDate);
        }
        /// <summary>
        ///查询活动产生的赠券信息
        /// </summary>
        /// <param name="promotionId"></param>
        /// <returns></returns>
        public DataTable SearchActivityInfo(string promotionId)
        {
            return new GiftTicketActivityEntryDAO().SearchActivityInfo( promotionId);
        }
        /// <summary>
        /// 新增赠券信息
        /// </summary>
        public bool Insert(List<PromotionGift> PGiftList)
        {
            return new GiftTicketActivityEntryDAO().Insert(PGiftList);
        }
        /// <summary>
        /// 查询赠券上传所需信息
        /// </summary>
        /// <returns></returns>
        public DataTable SearchUploadInfo()
        {
            return new GiftTicketActivityEntryDAO().SearchUploadInfo();
        }
        /// <summary>
        /// 修改赠券日志表的上传状态
        /// </summary>
        /// <param name="GiftTicketId"></param>
        /// <returns></returns>
        public bool markUpload(string GiftTicketId)
        {
            return new GiftTicketActivityEntryDAO().markUpload(GiftTicketId);
        }
    }
}
