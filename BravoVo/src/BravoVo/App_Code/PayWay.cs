namespace BravoVo.App_Code
{
    /// <summary>付款方式编号（写入 RetailPay.PayWay）。OP：线上支付；S：待收。</summary>
    public enum PayWay
    {
        OP,
        S
    }
}
