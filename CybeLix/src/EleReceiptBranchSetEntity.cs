namespace CybeLix
{
    /// <summary>
    /// Per-branch QR code settings printed on electronic receipts. Up to three prompt lines can be
    /// shown.
    /// </summary>
    public class EleReceiptBranchSetEntity
    {
        ///<summary>
        /// 门店编码
        ///</summary>   
        public string BranchId { get; set; }
        ///<summary>
        /// 二维码地址
        ///</summary>   
        public string TwoDimensionalCodeAdress { get; set; }
        ///<summary>
        /// 二维码形状
        ///</summary>   
        public string TwoDimensionalCodeShape { get; set; }
        ///<summary>
        /// 二维码提示1
        ///</summary>   
        public string TwoDimensionalCodePrompt1 { get; set; }
        ///<summary>
        /// 二维码提示2
        ///</summary>   
        public string TwoDimensionalCodePrompt2 { get; set; }
        ///<summary>
        /// 二维码提示3
        ///</summary>   
        public string TwoDimensionalCodePrompt3 { get; set; }

    }
}
