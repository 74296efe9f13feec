using System;
using System.Collections.Generic;
using System.Linq;
using DorraVik;
using JalnoVo;
using BravoVo.App_Code;
using PelroTor;
using Quanerel.Core;

namespace BravoVo.RetailPos
{
    public partial class RetailPages
    {
        /// <summary>
        /// 外卖部分退款转退订单：按退款单的商品明细（foodDetail）从原销售单取行，数量、金额为负。
        /// 原销售单不在本地时返回无单号的空单；退款商品都不在原单上时 sellid 为 "4"（不能退）。
        /// </summary>
        public static Retail GetReturnRetail_Part1(EVTATIXRetail xddretail, out string sellid) {
            sellid = "";
            Retail retail = new RetailBLL().GetRetailByxddid(xddretail.id.ToString());
            Retail returnretail = new Retail();
            if (retail == null || retail.Id == null) {
                InterfaceLog.AddEventRec("外卖订单部分退款失败！没有找到外卖订单" + xddretail.id, xddretail.orderRefundVo.id, true, "享钱取消订单");
                return returnretail;
            }
            DateTime dt = DateTime.Now;
            returnretail.Id = RetailPosForm.RetailPageServer.GetUniqueSerial();
            returnretail.Type = "RT";
            returnretail.VoucherId = retail.Id;
            returnretail.BranchId = User.posStorageId;
            returnretail.SellWay = "F";
            returnretail.BusinessDate = dt.ToString("yyyy-MM-dd");
            returnretail.OperId = User.userId;
            returnretail.OperBranchId = User.oper.BranchId;
            returnretail.OperDate = dt.ToString("yyyy-MM-dd HH:mm:ss");
            returnretail.Memo = "";
            // 退款单号作标识：同一订单的多次部分退款各成一单
            returnretail.UniquenessStr = xddretail.orderRefundVo.id;
            returnretail.SheetSource = "2";//代表享钱来源
            returnretail.PosId = User.posId;
            List<RetailEntry> rrlist = new List<RetailEntry>();
            double amt = 0d;
            foreach (EVTATIXRetailEntry x in xddretail.orderRefundVo.foodDetail) {
                RetailEntry item = retail.RetailEntryList == null ? null : retail.RetailEntryList.FirstOrDefault(t => t.ItemId == x.appFoodCode);
                if (item == null) {
                    InterfaceLog.AddEventRec("外卖退款商品不在原单", "外卖单号:" + xddretail.id + ",商品:" + x.appFoodCode + " " + x.foodName, true, "享钱取消订单");
                    continue;
                }
                double qty = -Math.Abs(x.quantity);
                RetailEntry re = new RetailEntry();
                re.SheetId = returnretail.Id;
                re.Sequence = rrlist.Count + 1;
                re.ItemId = item.ItemId;
                re.ItemClsId = item.ItemClsId;
                re.BarCode = item.BarCode;
                re.ItemName = x.foodName;
                re.ActualQty = qty;
                re.PrintActualQty = qty.ToString();
                re.OriginalPrice = item.OriginalPrice;
                re.ActualPrice = BaseUtil.VarToFloat(x.price);
                re.SubAmt = BaseUtil.VarToFloat(x.price * qty);
                re.PromotionFlag = item.PromotionFlag;
                re.PromotionSheet = item.PromotionSheet;
                re.InvoiceFlag = "0";
                re.UnitFactor = item.UnitFactor;
                re.PickUpType = "0";
                re.ParentId = item.ParentId;
                re.DeliveryBranchId = item.DeliveryBranchId;
                re.Memo = "";
                re.CommisionOper = item.CommisionOper;
                rrlist.Add(re);
                amt += re.SubAmt;
            }
            if (rrlist.Count == 0) {
                sellid = "4";
                return null;
            }
            returnretail.RetailEntryList = rrlist;
            returnretail.Amount = amt;
            RetailPay rp = new RetailPay();
            rp.SheetId = returnretail.Id;
            rp.Sequence = 1;
            rp.PayWay = xddretail.payType == 2 ? PayWay.OP.ToString() : PayWay.S.ToString();
            rp.PayWayName = xddretail.payType == 2 ? "线上支付" : "待收";
            rp.CardId = "";
            rp.CoinId = "RMB";
            rp.SellWay = "F";
            rp.PayAmt = amt;
            rp.ExchangeRate = 1;
            returnretail.RetailPayList = new List<RetailPay> { rp };
            return returnretail;
        }

        /// <summary>
        /// 本地保存外卖退款单：1-已保存，2-退款单已存在，0-保存失败
        /// </summary>
        public static int SaveAndUploadEVTATIXReturnRetail(EVTATIXRetail xddretail) {
            EvtatixReturnRetailBLL bll = new EvtatixReturnRetailBLL();
            if (bll.ExistEvtatixReturnRetail(xddretail.orderRefundVo.id)) {
                return 2;
            }
            return bll.InsertEvtatixReturnRetail(xddretail) ? 1 : 0;
        }
    }
}
