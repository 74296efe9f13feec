using TellaVan.DataS;
using TellaVan.Model;
using TellaVan.ModelS;

namespace TellaVan.Data
{
    /// <summary>
    /// 在线校验记录的数据操作类（TellaVan.Model实体，转调ValidationRecServiceS）
    /// </summary>
    public class ValidationRecService : ValidationRecServiceS
    {
        public void Insert(ValidationRec entity)
        {
            Insert(EntityConveter.Convert<ValidationRec, ValidationRecS>(entity));
        }
    }
}
