/*
 * One goods line; toXml writes these four properties inside the MerchantOrderInfoDtl map element.
 */
namespace talmenex.Km_UnionPayAll
{
    public class MerchantOrderInfoDtlDto
    {
        public string GoodsId { get; set; }   //商品编码
        public string GoodsName { get; set; }    //商品名称
        public int GoodsNum { get; set; }    //商品数量
        public string GoodsPrice { get; set; }    //商品价格
    }
}
