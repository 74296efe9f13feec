namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// 交易查询应答 (Km_UnionPaytl5, Km_UnionPaytl7): the same 收银宝 answer as tl4's
    /// </summary>
    public class tl5_payret : Km_UnionPaytl4.TL4PayReslutInfo
    {
    }
}
