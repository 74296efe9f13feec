using System;

namespace JalnoVo
{
    /// <summary>
    /// A cashier or staff login with its grant flags and discount limits.
    /// </summary>
    public class Operator : ICloneable
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Status { get; set; }
        public string BranchId { get; set; }
        public string BranchName { get; set; }
        public string Password { get; set; }
        public string SuperGrantFlag { get; set; }
        public string SubordinateGrantFlag { get; set; }
        public string ParticularGrantFlag { get; set; }
        public string CashierGrant { get; set; }
        public string SortingMan { get; set; }
        public double DiscountRate { get; set; }
        public string RequireValidateMacAddr { get; set; }
        public string RoleId { get; set; }
        public double DiscountAmt { get; set; }
        public double SheetDiscountAmtRate { get; set; }
        public string DiscountAmtFlag { get; set; }
        public string CashierFlag { get; set; }
        public string SalesmanFlag { get; set; }
        public string DutyTimeFlag { get; set; }
        public string DutyTime { get; set; }
        public string WeixinId { get; set; }
        public string WeixinPhoto { get; set; }
        public string HideCostPriceFlag { get; set; }
        public string HideSalesPriceFlag { get; set; }
        public string PurchasePriceFlag { get; set; }
        public string PurchasePriceRaiseRateFlag { get; set; }
        public double PurchasePriceRaiseRate { get; set; }

        /// <summary>
        /// Shallow copy; every member is a string or double, so changes to the copy do not affect
        /// the original.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
