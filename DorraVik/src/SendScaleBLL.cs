/*
 * Reads a branch's scale items through SendScaleDao and converts the resulting table into
 * ItemSendScaleModel objects. The conversion takes one model from each row and reads fixed column
 * names.
 */
using System.Collections.Generic;
using MiraRen;
using System.Data;
using JalnoVo;
using VelleVel;
namespace DorraVik
{
    public class SendScaleBLL
    {
        /// <summary>
        /// 获取商品
        /// </summary>
        /// <param name="BranchId">门店ID</param>
        /// <param name="ItemClsId">商品分类ID</param>
        /// <param name="BarCode">商品条码</param>
        /// <returns></returns>
        public DataTable GetItemPlu(string BranchId, string ItemClsId, string BarCode)
        {
            return new SendScaleDao().GetItemPlu(BranchId, ItemClsId, BarCode);
        }
        /// <summary>
        /// 获取商品列表
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public List<ItemSendScaleModel> GetItemSendScaleListFromDatatable(DataTable dt)
        {
            List<ItemSendScaleModel> list = new List<ItemSendScaleModel>();
            // A null table gives an empty list, not null.
            if (dt != null)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    ItemSendScaleModel m = new ItemSendScaleModel();
                    // The table must contain itemid, Barcode, itemclsId, itemClsName, Name,
                    // itemScaleCode, retailPrice, vipPrice, promotionPrice and valuationFlag.
                    // DataRow lookups ignore case, but a missing column throws.
                    m.ItemId = dt.Rows[i]["itemid"].ToString();
                    m.Barcode = dt.Rows[i]["Barcode"].ToString();
                    m.ClsId = dt.Rows[i]["itemclsId"].ToString();
                    m.ClsName = dt.Rows[i]["itemClsName"].ToString();
                    m.Name = dt.Rows[i]["Name"].ToString();
                    m.ScaleCode = dt.Rows[i]["itemScaleCode"].ToString();
                    double retailPrice = 0;
                    // A price cell that fails to parse, such as "" or "abc", leaves the price at 0
                    // instead of throwing.
                    double.TryParse(dt.Rows[i]["retailPrice"].ToString(), out retailPrice);
                    m.RetailPrice = retailPrice;
                    double vipPrice = 0;
                    double.TryParse(dt.Rows[i]["vipPrice"].ToString(), out vipPrice);
                    m.VipPrice = vipPrice;
                    double promotionPrice = 0;
                    double.TryParse(dt.Rows[i]["promotionPrice"].ToString(), out promotionPrice);
                    m.PromotionPrice = promotionPrice;
                    m.ValuationFlag = dt.Rows[i]["valuationFlag"].ToString();
                    list.Add(m);
                }
            }
            return list;
        }
        
    }
}
