using TellaVan.DataS;
using BaseUtil = Quanerel.Core.BaseUtil;

namespace TellaVan.Data
{
    /// <summary>
    /// 产品的数据操作类
    /// </summary>
    public class ProductService : ProductServiceS
    {
        /// <summary>
        /// 客户所用产品的默认授权点数：产品取自客户验证信息，尚无时取自安装记录
        /// </summary>
        public string GetProdDefAuthCountFromCustId(string custId)
        {
            var db = DbOpr.Instance;
            db.AddStrP("CustId", custId);
            object result = db.GetScalar(@"select p.DefaultAuthCount from Product p
where p.Code = isnull((select top 1 ProductId from CustValidationInfo where CustId = @CustId),
                      (select top 1 ProductId from InstallRec where CustId = @CustId))");
            db.Clear();
            return BaseUtil.VarToInt(result).ToString();
        }
    }
}
