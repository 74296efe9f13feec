namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// IcbcMis.dll 交易结果 (Km_UnionPayHef)
    /// </summary>
    public class HefPayResultInfo
    {
        public string referenceNo { get; set; }
        public string traceNo { get; set; }
    }
}
