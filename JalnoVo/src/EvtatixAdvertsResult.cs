using System;
using System.Collections.Generic;

namespace JalnoVo
{
    /// <summary>
    /// 请求广告模型
    /// </summary>
    public class EvtatixAdvertsResult
    {
        /// <summary>
        /// Advert space request and reply; advertsId is a string here but a double in EvtatixAdvert.
        /// </summary>
        public String productName { get; set; }
        public String placeName { get; set; }
        public int spaceType { get; set; }
        public int showType { get; set; }
        public String imageSize { get; set; }
        public String rowsAlign { get; set; }
        public String colsAlign { get; set; }
        public String frontSize { get; set; }
        public String frontColor { get; set; }
        public String name { get; set; }
        public String presentation { get; set; }
        public String url { get; set; }
        public String image { get; set; }
        public String advertsId { get; set; }
        public int advertsSpaceId { get; set; }
        public List<EvtatixAdvert> advertsList { get; set; }
        /// <summary>
        /// LF-帮助 IS-广告宣传 IP-广告图片 IT-广告文字 IA-广告动画
        /// </summary>
        public String advertsType { get; set; }
        public int count { get; set; }
    }
}
