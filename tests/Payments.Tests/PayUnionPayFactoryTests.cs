using System.Data;
using System.Linq;
using Factoty_PayUnionPay;
using Factoty_PayUnionPay.YLSWT;
using Xunit;

namespace Payments.Tests
{
    /// <summary>
    /// 025's factory as the POS uses it: PayUnionPay.cs checks SysSetting Pay_UnionPay_Type against
    /// GetUnionPayTypeList's UnionPayType column, and ppc is the provider of that name.
    /// </summary>
    public class PayUnionPayFactoryTests
    {
        [Fact]
        public void Lists_the_providers_and_creates_one_by_its_type_refusing_an_unknown_one()
        {
            DataTable list = PayUnionPayFactory.GetUnionPayTypeList();
            Assert.Equal(new[] { "UnionPay_HFST", "UnionPay_YLSWT" }, list.AsEnumerable().Select(r => r.Field<string>("UnionPayType")).ToArray());

            PayUnionPayClass ppc = PayUnionPayFactory.GetInstance("unionpay_ylswt");
            Assert.IsType<UnionPay_YLSWT>(ppc);
            Assert.Equal("UnionPay_YLSWT", ppc.UnionPay_Type);

            Assert.Null(PayUnionPayFactory.GetInstance("UnionPay_XYZ"));
        }
    }
}
