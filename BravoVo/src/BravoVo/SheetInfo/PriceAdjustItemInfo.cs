namespace BravoVo.SheetInfo
{
    /// <summary>
    /// 调价商品明细类
    /// </summary>
    public class PriceAdjustItemInfo
    {
        #region 属性

        //旧零售价
        public double OldRetailPrice { get; set; }
        //旧会员价
        public double OldVipPrice { get; set; }
        //旧二级会员价
        public double OldVipPrice2 { get; set; }
        //旧三级会员价
        public double OldVipPrice3 { get; set; }
        //旧四级会员价
        public double OldVipPrice4 { get; set; }
        //旧五级会员价
        public double OldVipPrice5 { get; set; }
        //新零售价
        public double NewRetailPrice { get; set; }
        //新会员价
        public double NewVipPrice { get; set; }
        //新二级会员价
        public double NewVipPrice2 { get; set; }
        //新三级会员价
        public double NewVipPrice3 { get; set; }
        //新四级会员价
        public double NewVipPrice4 { get; set; }
        //新五级会员价
        public double NewVipPrice5 { get; set; }

        #endregion
    }
}
