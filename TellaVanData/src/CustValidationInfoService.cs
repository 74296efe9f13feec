using TellaVan.DataS;

namespace TellaVan.Data
{
    /// <summary>
    /// 客户验证信息的数据操作类（UpdateByPk、InsertCustServerReplace见CustValidationInfoServiceS）
    /// </summary>
    public class CustValidationInfoService : CustValidationInfoServiceS
    {
    }
}
