namespace FenveLix {
    /// <summary>
    /// 生成下一个唯一订单ID
    /// </summary>
    public class Request_GetNextCodeV2_ReqData {
    }
}
