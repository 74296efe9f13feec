using TellaVan.DataS;
using TellaVan.Model;
using TellaVan.ModelS;

namespace TellaVan.Data
{
    /// <summary>
    /// 客户反馈的数据操作类（TellaVan.Model实体，转调CustFeedBackServiceS）
    /// </summary>
    public class CustFeedBackService : CustFeedBackServiceS
    {
        public void Insert(CustFeedBack entity)
        {
            Insert(EntityConveter.Convert<CustFeedBack, CustFeedBackS>(entity));
        }
    }
}
