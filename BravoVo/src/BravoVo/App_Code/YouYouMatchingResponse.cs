/*
 * Result of an image matching request: timings, the image's MD5 that later selections refer to,
 * and the candidate SKUs recognised in the picture.
 */
using System;
using System.Collections.Generic;

namespace BravoVo.App_Code
{
    public class YouYouMatchingResponseData
    {
        public int ai_duration { get; set; }
        public int go_duration { get; set; }
        public string image_md5 { get; set; }
        public List<YouYouMatchingResponseItem> items { get; set; }
        public int retry_code { get; set; }
    }

    public class YouYouMatchingResponseItem
    {
        public Int64 sku_code { get; set; }
        public string sku_name { get; set; }
        public bool auto_print { get; set; }
    }
}
