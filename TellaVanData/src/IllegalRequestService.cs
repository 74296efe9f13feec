using TellaVan.DataS;
using TellaVan.Model;
using TellaVan.ModelS;

namespace TellaVan.Data
{
    /// <summary>
    /// 非法请求的数据操作类（TellaVan.Model实体，转调IllegalRequestServiceS）
    /// </summary>
    public class IllegalRequestService : IllegalRequestServiceS
    {
        public void Insert(IllegalRequest entity)
        {
            Insert(EntityConveter.Convert<IllegalRequest, IllegalRequestS>(entity));
        }
    }
}
