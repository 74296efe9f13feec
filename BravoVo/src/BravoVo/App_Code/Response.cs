/*
 * Response payload shapes: the activation running state, and one pulled SKU with the image URLs
 * used to download its picture.
 */
using System;

namespace BravoVo.App_Code
{
    public class ActiveRespData
    {
        public bool isRunning { get; set; }
    }

    public class PullResponseData
    {
        public Int64 sku_code { get; set; }
        public string image_url { get; set; }
        public string full_url { get; set; }

    }
     
}
