namespace talmenex
{
    /// <summary>
    /// 银联接口公共对象: the one Km_UnionPayFun the POS (UnionPayAgent) and the kmunionpayc host share.
    /// </summary>
    public static class Km_UnionCommon
    {
        public static Km_UnionPayFun km_payfun;
    }
}
