namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// syjdll.dll trans_proc 应答 (Km_UnionPaynxds)
    /// </summary>
    public class NDSPayReslutInfo
    {
        public string ret_code { get; set; }
    }

    /// <summary>
    /// 扫码前置应答 (Km_UnionPaynxds)
    /// </summary>
    public class NXDS_RESULT
    {
        public string SUCCESS { get; set; }
        public string ORDERID { get; set; }
        public string PAYTYPE { get; set; }
        public string PAYRESULT { get; set; }
        public string ADDI { get; set; }
    }
}
