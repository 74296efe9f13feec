namespace FenveLix {
    /// <summary>
    /// 生成订单ID(供ERP使用直接发起 无需适配多种ERP的请求)
    /// </summary>
    public class Request_GetOrderId_ReqData {
    }
}
