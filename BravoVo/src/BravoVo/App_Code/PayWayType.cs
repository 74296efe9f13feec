namespace BravoVo.App_Code
{
    /// <summary>付款方式编号。E：会员储值卡。</summary>
    public enum PayWayType
    {
        E
    }
}
