using System;
using System.Data;
using System.IO;
using System.Linq;
using CybeLix;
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

        [Fact]
        public void HFST_scan_refund_names_the_sale_by_the_trace_number_and_date_it_stored()
        {
            // The scan sale stored the terminal's trace number as OutTradeNo (the head office hands the
            // entry back, and the sale, made on an earlier day). The terminal's DLL is not here, so the
            // request is read from the log line written just before the call: OrgDate is at 32 (8 wide),
            // OrgTraceNo at 41 (6 wide), OrgReferNo at 48 (12 wide).
            using (PaymentRun run = new PaymentRun(""))
            {
                run.Answer = body => run.LastPath.EndsWith("GetRetailEntityById")
                    ? "{\"Code\":10,\"Data\":{\"Id\":\"R0001\",\"OperDate\":\"2024-05-20 18:30:00\"}}"
                    : "{\"Code\":10,\"Data\":[{\"SheetId\":\"R0001\",\"OutTradeNo\":\"000123\",\"PayAmt\":\"1250\",\"BusinessId\":\"000042\",\"ThirdPartyId\":\"0\"}]}";
                ClientGlobal.BaseAddress = run.Url;
                string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log", "UnionPay_" + DateTime.Now.ToString("yyyyMMdd") + ".log");
                File.Delete(log);

                new UnionPay_HFST().Refund("R0001", "1", "12.50", "", "0001", "1001");

                string line = File.ReadAllLines(log).Last(l => l.Contains("[扫码支付-退货]输入："));
                string request = line.Substring(line.IndexOf("输入：") + 3);
                Assert.Equal("02", request.Substring(16, 2));
                Assert.Equal("20240520", request.Substring(32, 8));
                Assert.Equal("000123", request.Substring(41, 6));
                Assert.Equal("", request.Substring(48, 12).Trim());
            }
        }
    }
}
