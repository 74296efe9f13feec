namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// ChaseTrans.dll 应答 (Km_UnionPaycs3)
    /// </summary>
    public class CS3ReslutInfo
    {
        public string respCode { get; set; }
        public string result { get; set; }
    }
}
