/*
 * Rebuilds a static in-memory cache of the promotions for the current POS branch.
 * LoadPromotionList clears the cache, reads the branch's promotion rows, and groups them by Id. It
 * then fetches the outside items for all those Ids in one query and builds one PromotionM per Id,
 * holding its header fields, detail items and outside items. Exceptions are logged and not
 * rethrown. Callers read PromotionList and PromotionDate afterwards.
 */
using Quanerel.Core;
using MiraRen;
using VelleVel;
using JalnoVo;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using PelroTor;

namespace BravoVo
{
    public class PromotionCommon
    {
        /// <summary>
        /// 加载此客户的促销单信息
        /// </summary>
        public static void LoadPromotionList()
        {
            try
            {
                Share.Log("促销同步完成，更新缓存信息", false);
                // The date is set before any query, so it holds today's date even when the load
                // returns early or fails.
                PromotionDate = DateTime.Today.ToString("yyyy-MM-dd");
                // A new list replaces the old one, so with an empty branch id, no rows, or an
                // exception, the cache ends up empty or only partly filled.
                PromotionList = new List<PromotionM>();
                if (!BaseUtil.IsEmpty(User.posBranchId))
                {
                    DataTable _GetBuyFullAndPresent = new PromotionDao().GetBuyFullAndPresent(User.posBranchId);
                    if (_GetBuyFullAndPresent == null || _GetBuyFullAndPresent.Rows.Count == 0)
                    {
                        return;
                    }
                    var PromotionOutIds = _GetBuyFullAndPresent.AsEnumerable().GroupBy(x => x.Field<string>("Id"));
                    // Builds a quoted, comma-separated Id list; keys A1 and B2 give 'A1','B2'.
                    string Ids = string.Join(",", PromotionOutIds.Select(o => "'" + (o.Key) + "'"));
                    DataTable _GetOutsideItemList = new PromotionDao().GetOutsideItemList(Ids);
                    foreach (var promotion in PromotionOutIds)
                    {
                        // Every group has at least one row, so dataRows[0] exists and supplies all
                        // the header fields below.
                        DataRow[] dataRows = _GetBuyFullAndPresent.Select($"Id='{promotion.Key}'");
                        var promotionM = new PromotionM
                        {
                            Id = promotion.Key,
                            PromotionModel = BaseUtil.VarToInt(dataRows[0]["PromotionModel"]),
                            PromotionFun = BaseUtil.VarToInt(dataRows[0]["PromotionFun"]),
                            PromotionAmtFlag = BaseUtil.VarToInt(dataRows[0]["PromotionAmtFlag"]) == 1,
                            MultiplicateFlag = BaseUtil.VarToInt(dataRows[0]["MultiplicateFlag"]) == 1,
                            VipClsId = BaseUtil.VarToStr(dataRows[0]["VipClsId"]),
                            PromotionFlag= BaseUtil.VarToInt(dataRows[0]["PromotionFlag"]),
                            BuyFullNum = BaseUtil.VarToInt(dataRows[0]["BuyFullNum"]),
                            PresentChooseNum = BaseUtil.VarToInt(dataRows[0]["PresentChooseNum"]),
                            BeginDate = BaseUtil.VarToDate(dataRows[0]["BeginDate"]),
                            EndDate = BaseUtil.VarToDate(dataRows[0]["EndDate"]),
                            BeginTime = BaseUtil.VarToStr(dataRows[0]["BeginTime"]),
                            EndTime = BaseUtil.VarToStr(dataRows[0]["EndTime"]),
                            ApproveDate = BaseUtil.VarToDate(dataRows[0]["ApproveDate"]),
                        };
                        promotionM.Details = new List<Item>();
                        promotionM.PromotionOutsideItem = new List<Item>();
                        foreach (var dataRow in dataRows)
                        {
                            // Each row adds one detail item, so a promotion with three rows gets
                            // three Details entries.
                            promotionM.Details.Add(new Item { Id = BaseUtil.VarToStr(dataRow["ItemId"]), BarCode = BaseUtil.VarToStr(dataRow["Barcode"]),ItemClsId= BaseUtil.VarToStr( dataRow["ItemClsId"]), ItemBrandId = BaseUtil.VarToStr(dataRow["BrandId"]) });
                        }
                        if (_GetOutsideItemList != null && _GetBuyFullAndPresent.Rows.Count > 0)
                        {
                            // Outside-item rows are matched to the promotion through SheetId.
                            DataRow[] drItemIds = _GetOutsideItemList.Select($"SheetId='{promotion.Key}'");
                            foreach (var dataRow in drItemIds)
                            {
                                promotionM.PromotionOutsideItem.Add(new Item { Id = BaseUtil.VarToStr(dataRow["ItemId"]), BarCode = BaseUtil.VarToStr(dataRow["Barcode"]) });
                            }
                        }
                        PromotionList.Add(promotionM);
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is logged with its message and swallowed, so promotions built before
                // the failure stay in PromotionList.
                Share.Log("促销同步完成，更新缓存信息失败：" + ex.Message, false);
            }
        }
        /// <summary>
        /// Null until the first call to LoadPromotionList.
        /// </summary>
        public static List<PromotionM> PromotionList { get; set; }
        public static string PromotionDate {  get; set; }
    }
}
