/*
 * Holds one advert from an advert query: name, presentation text, link, image and duration, with
 * both ids kept as doubles.
 */
using System;

namespace JalnoVo
{
    /// <summary>
    /// 查询广告返回
    /// </summary>
    public class EvtatixAdvert
    {
        public String name { get; set; }
        public String presentation { get; set; }
        public String url { get; set; }
        public String image { get; set; }
        public double advertsId { get; set; }
        public double advertsSpaceId { get; set; }
        public double duration { get; set; }
    }
}
