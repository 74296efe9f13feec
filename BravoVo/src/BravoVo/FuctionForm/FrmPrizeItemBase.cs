using System;
using System.Collections.Generic;
using System.Data;
using BravoVo.App_Code;
using JalnoVo;
using PelroTor;

namespace BravoVo.FuctionForm
{
    /// <summary>
    /// 兑奖窗口的基类：标题栏窗体（Pageborder），兑奖内容放在 panCon 中。
    /// </summary>
    public class FrmPrizeItemBase : Pageborder
    {
        /// <summary>
        /// 兑出的商品（按兑奖商品的 ItemId 查到的本地商品）
        /// </summary>
        protected Item ItemTable;

        /// <summary>
        /// 查到的兑奖商品行，第一行是选中的兑奖商品
        /// </summary>
        protected DataTable PrizeItemTable;

        /// <summary>
        /// 兑奖单据组装：新单号、兑出商品一行（数量 qty，原价 itemPrice），单据金额由调用方先放入 Amount（加钱兑换要收的钱，兑换商品为 0）
        /// </summary>
        protected void RetailExchange(Retail PosRetail, string itemType, double itemPrice, double qty)
        {
            DateTime time = DateTime.Now;
            PosRetail.Id = SheetIdInfo.getNewSheetId();
            PosRetail.Type = "RT";
            PosRetail.BranchId = User.posStorageId;
            PosRetail.SellWay = "A";
            PosRetail.BusinessDate = time.ToString("yyyy-MM-dd");
            PosRetail.DutyTime = _SysSetting.DutyTime;
            PosRetail.OperId = User.userId;
            PosRetail.OperName = User.oper.Name;
            PosRetail.OperBranchId = User.oper.BranchId;
            PosRetail.OperDate = time.ToString("yyyy-MM-dd HH:mm:ss");
            PosRetail.Memo = itemType;
            PosRetail.UniquenessStr = Guid.NewGuid().ToString().Replace("-", "").ToLower();
            PosRetail.PrintCertificateList = new List<PromotionCertificate>();

            RetailEntry re = new RetailEntry();
            re.SheetId = PosRetail.Id;
            re.Sequence = 1;
            re.ItemId = ItemTable.Id;
            re.ItemName = ItemTable.ItemName;
            re.BarCode = ItemTable.BarCode;
            re.ItemClsId = ItemTable.ItemClsId;
            re.UnitName = ItemTable.UnitName;
            re.OriginalPrice = itemPrice;
            re.ActualQty = qty;
            re.PrintActualQty = qty.ToString();
            re.SubAmt = PosRetail.Amount;
            re.ActualPrice = qty > 0 ? Math.Round(PosRetail.Amount / qty, 2) : 0;
            re.PromotionFlag = "0";
            re.InvoiceFlag = "0";
            re.PickUpType = "0";
            PosRetail.RetailEntryList = new List<RetailEntry> { re };
        }
    }
}
