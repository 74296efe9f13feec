using Newtonsoft.Json;

namespace CybeLix
{
    /// <summary>
    /// 优优家识别
    /// </summary>
    public class YouYouAIRecognitionItem
    {
        /// <summary>
        /// 商品编码
        /// </summary>
        public string plu_code { get; set; }

        /// <summary>
        /// 商品名称
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// 零售价
        /// </summary>
        public int price { get; set; }

        /// <summary>
        /// 零售价单位：//1:元/kg" 2:元/件" 3:元/袋 4元/盒" 5.元/瓶" 6.元/包8.元/片9.元/罐
        /// </summary>
        public int price_type { get; set; }

        /// <summary>
        /// 1：有货 ；0无货
        /// </summary>
        public int stock { get; set; }

        /// <summary>
        /// 1:开启  0:关闭
        /// </summary>
        public int is_on { get; set; }
    }
}
