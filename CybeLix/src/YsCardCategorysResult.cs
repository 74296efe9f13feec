/*
 * Key, type and value string triple for one card category entry in a card properties result.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


namespace CybeLix
{
    /// <summary>
    /// 获取会员卡类别请求结果
    /// </summary>
    public class YsCardCategorysResult
    {
        public string key { get; set; }
        public string type { get; set; }
        public string value { get; set; }
    }
}
