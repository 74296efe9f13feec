using System.Data;
using System.Linq;
using Factoty_PayUnionPay;
using Factoty_PayUnionPay.YLSWT;
using Xunit;

namespace Payments.Tests
{
    /// <summary>
    /// FactotyPayUnionPay's factory as the POS uses it: PayUnionPay.cs checks SysSetting Pay_UnionPay_Type against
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

        [Fact]
        public void HFST_card_reply_fields_are_read_from_their_own_columns()
        {
            // The terminal's reply is fixed-width, each field followed by one space, in the order of
            // outParas_YL; Pay stores BatchNo as the entry's BusinessId.
            string[] fields = { "00", "0103", "6222000011112222333", "000123", "000000001250", "APPROVED", "102340158120001", "T0000007", "000042", "601012345678", "0101", "120000", "A12345", "0101", "000", "" };
            int[] widths = { 2, 4, 20, 6, 12, 40, 15, 8, 6, 12, 4, 6, 6, 4, 3, 500 };
            string reply = string.Concat(fields.Select((f, i) => f.PadRight(widths[i]) + " "));

            Assert.Equal("T0000007", UnionPay_HFST.GetParaInfo("YL", "TerminalId", reply));
            Assert.Equal("000042", UnionPay_HFST.GetParaInfo("YL", "BatchNo", reply));
            Assert.Equal("601012345678", UnionPay_HFST.GetParaInfo("YL", "Tran_rrn", reply));
        }
    }
}
