namespace MiraRen
{
    /// <summary>
    /// Tags which kind of base data a table holds.
    /// </summary>
    public enum TableType
    {
        Cls = 0,
        Brand = 1,
        Supplier = 2,
        Unit = 3,
        VipCls = 4,
        /// <summary>Cls under the name the POS search box uses.</summary>
        Category = Cls,
        /// <summary>VipCls under the name the POS search box uses.</summary>
        VipCategory = VipCls
    }
}
