using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json.Linq;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.Security;
using talmenex;
using talmenex.Km_UnionPayAll;
using Xunit;

namespace Payments.Tests
{
    /// <summary>
    /// The POS's way in (App_Code/UnionPayAgent): Km_UnionCommon.km_payfun.GetPayStrParm_Bs, then
    /// OpenIni("BS", function, amount, flow no) → CallFunc → Km_UnionPayFactory → provider.
    /// Km_UnionPaysge ("SGE") is an HTTP QR provider: HMAC-SHA256-signed JSON to {url}/Payment.
    /// </summary>
    [Collection("payments")]
    public class UnionPayFunTests
    {
        private const string SgeIni = "[UNIONPAY]\r\nshop_id=S01\r\npos_id=P07\r\nkey=k3y\r\nurl={url}\r\n";
        private const string AuthCode = "134567890123456789";

        private static AsymmetricCipherKeyPair NewRsaKeyPair()
        {
            RsaKeyPairGenerator gen = new RsaKeyPairGenerator();
            gen.Init(new KeyGenerationParameters(new SecureRandom(), 1024));
            return gen.GenerateKeyPair();
        }

        private static string NewPrivateKeyBase64()
        {
            return Convert.ToBase64String(PrivateKeyInfoFactory.CreatePrivateKeyInfo(NewRsaKeyPair().Private).GetEncoded());
        }

        private static Km_UnionPayStrParm Sale(string code, string mobilePay, string func, string amount, string flowno)
        {
            Km_UnionPayFun fun = Km_UnionCommon.km_payfun;
            fun.GetPayStrParm_Bs(code, "", "01*1", "001", "", "1", "NO", mobilePay);
            return fun.OpenIni("BS", func, amount, flowno, new Km_UnionPayStrParm { CustId = "C1", BankName = "", AuthCode = AuthCode });
        }

        [Fact]
        public void Factory_picks_the_provider_by_its_code_and_refuses_an_unknown_one()
        {
            using (new PaymentRun(SgeIni))
            {
                Km_UnionPayStrParm r = Sale("SGE:SINGLEE统一支付平台接口5", "5", "E", "0", "1");
                Assert.IsType<Km_UnionPaysge>(Km_UnionCommon.km_payfun.UnionPay);
                Assert.Equal("SINGLEE统一支付平台接口5", r.GmcTypeName);
                Assert.Equal(-1, r.Rtn);
                Assert.Equal("接口未实现此功能!", r.msg);
            }
            using (new PaymentRun(SgeIni))
            {
                Km_UnionPayStrParm r = Sale("QQQ9", "5", "A", "1.00", "2");
                Assert.Null(Km_UnionCommon.km_payfun.UnionPay);
                Assert.Equal(0, r.Rtn);
                Assert.Equal("银联接口设定不正确", r.msg);
            }
        }

        [Fact]
        public void Card_terminal_provider_without_its_vendor_DLL_ends_in_its_own_message()
        {
            using (new PaymentRun(SgeIni))
            {
                Km_UnionPayStrParm r = Sale("CS3:创识BMP_ChaseTrans支付", "1", "A", "5.00", "10");
                Assert.IsType<Km_UnionPaycs3>(Km_UnionCommon.km_payfun.UnionPay);
                Assert.Equal(-1, r.Rtn);
                Assert.Equal(Environment.CurrentDirectory + "目录下未找到动态库文件ChaseTrans.dll!", r.msg);
            }
            using (new PaymentRun(SgeIni))
            {
                // A settlement is the first call on a fresh BF provider: its own error comes back.
                Km_UnionPayStrParm r = Sale("BF", "1", "D", "0", "11");
                Assert.IsType<Km_UnionPaybf>(Km_UnionCommon.km_payfun.UnionPay);
                Assert.Equal(-1, r.Rtn);
                Assert.StartsWith("提示:UnionPay_Settle 返回结算数据：异常:pcpos.dll", r.msg);
            }
        }

        [Fact]
        public void Unauthorised_interface_is_refused_before_any_provider_runs()
        {
            using (PaymentRun run = new PaymentRun(SgeIni))
            {
                Km_UnionPayStrParm r = Sale("SGE", "0", "A", "1.00", "3");
                Assert.Equal(-1, r.Rtn);
                Assert.Equal("银联接口未授权!", r.msg);
                Assert.Null(run.LastBody);
            }
        }

        [Fact]
        public void Http_QR_sale_sends_a_signed_request_and_returns_paid()
        {
            using (PaymentRun run = new PaymentRun(SgeIni))
            {
                run.Answer = body => "{\"result_code\":\"0\",\"bank_order_no\":\"B20260001\"}";
                Km_UnionPayStrParm r = Sale("SGE", "5", "A", "12.50", "000123");

                Assert.Equal(1, r.Rtn);
                Assert.Equal("消费成功！", r.msg);
                Assert.Equal("B20260001", r.CardNo);

                Assert.Equal("/Payment", run.LastPath);
                JObject sent = JObject.Parse(run.LastBody);
                Assert.Equal("1250", (string)sent["amount"]);
                Assert.Equal("S01", (string)sent["shop_id"]);
                Assert.Equal("P07", (string)sent["pos_id"]);
                Assert.Equal(AuthCode, (string)sent["pay_qrcode"]);
                Assert.Equal(Sign(sent, "k3y"), (string)sent["sign"]);

                Assert.True(File.Exists(r.PrintFilename));
                Assert.Contains("12.5", File.ReadAllText(r.PrintFilename, Encoding.Default));
            }
        }

        [Fact]
        public void Http_QR_sale_refused_by_the_platform_returns_its_reason()
        {
            using (PaymentRun run = new PaymentRun(SgeIni))
            {
                run.Answer = body => "{\"result_code\":\"-1\",\"err_code\":\"E51\",\"err_msg\":\"余额不足\"}";
                Km_UnionPayStrParm r = Sale("SGE", "5", "A", "3.00", "000124");

                Assert.Equal(-1, r.Rtn);
                Assert.Equal("消费失败！返应码:E51;返回码描述:余额不足", r.msg);
                Assert.Equal("300", (string)JObject.Parse(run.LastBody)["amount"]);
            }
        }

        [Fact]
        public void CS_sale_reads_its_request_from_kmjxc_ini_and_writes_the_result_back()
        {
            string ini = SgeIni + "gmc_type=SGE:SINGLEE统一支付平台接口5\r\ntrade_type=A\r\nunion_tradeamount=8.00\r\nunion_flowno=000777\r\n"
                + "union_cashno=02\r\nunion_operno=1001\r\nunion_mobilePay=5\r\nunion_handlepay=0\r\nunion_authCode=" + AuthCode + "\r\n";
            using (PaymentRun run = new PaymentRun(ini))
            {
                run.Answer = body => "{\"result_code\":\"0\",\"bank_order_no\":\"B777\"}";
                Km_UnionCommon.km_payfun.OpenIni("CS", "", "", "");

                Km_IniFile result = new Km_IniFile(run.IniPath);
                Assert.Equal("800", (string)JObject.Parse(run.LastBody)["amount"]);
                Assert.Equal("1", result.ReadString("UNIONPAY", "union_rtn", ""));
                Assert.Equal("B777", result.ReadString("UNIONPAY", "union_cardno", ""));
                Assert.Equal("消费成功！", result.ReadString("UNIONPAY", "union_msg", ""));
                Assert.Equal("", result.ReadString("UNIONPAY", "union_authCode", "x"));
                Assert.True(File.Exists(result.ReadString("UNIONPAY", "union_PrintFile", "")));
            }
        }

        [Fact]
        public void JJ_QR_sale_with_an_empty_pay_reply_is_settled_by_the_result_query()
        {
            using (PaymentRun run = new PaymentRun(SgeIni))
            {
                // KM_UnionPayjj reads its settings from the run folder + "\\kmjxc.ini" (under Mono a
                // file of that name); the pay request is answered empty, the result query paid.
                run.WriteProviderIni("[UNIONPAY]\r\njj_mchtNo=M01\r\njj_termNo=T01\r\njj_secret=s3cret\r\njj_payurl=" + run.Url + "/\r\n");
                run.Answer = body => body.Contains("\"requestBranchCode\":\"0200000000032\"") ? ""
                    : "{\"code\":\"00\",\"data\":{\"tradeState\":\"00\",\"payNumber\":\"P2026\"}}";
                Km_UnionPayStrParm r = Sale("JJ", "5", "A", "6.00", "000200");

                Assert.IsType<KM_UnionPayjj>(Km_UnionCommon.km_payfun.UnionPay);
                Assert.Equal(1, r.Rtn);
                Assert.Equal("消费成功", r.msg);
                Assert.Equal("P2026", r.CardNo);
                Assert.Contains("\"requestBranchCode\":\"0200410000032\"", run.LastBody);
            }
        }

        [Fact]
        public void LKL2_refund_still_in_process_is_settled_by_the_refund_query()
        {
            using (PaymentRun run = new PaymentRun(SgeIni))
            {
                // Km_UnionPaylkl2 reads run folder + "\\kmjxc.ini"; the refund is accepted as in
                // process (BBS10000), the first refund query says DEAL, the second SUCCESS.
                string keyFile = Path.Combine(run.Dir, "lkl.pem");
                File.WriteAllText(keyFile, NewPrivateKeyBase64());
                run.WriteProviderIni("[UNIONPAY]\r\nurl=" + run.Url + "\r\nappId=A01\r\nserialNo=S01\r\nmerchant_no=M01\r\nterm_no=T01\r\nrequest_ip=127.0.0.1\r\nprikeypath=" + keyFile + "\r\n");
                int refundQueries = 0;
                run.Answer = body => run.LastPath.EndsWith("/refund") ? "{\"code\":\"BBS10000\",\"msg\":\"处理中\"}"
                    : !body.Contains("\"out_refund_order_no\"") ? "{\"code\":\"BBS11112\",\"msg\":\"订单不存在\"}"
                    : "{\"code\":\"BBS00000\",\"msg\":\"成功\",\"resp_data\":{\"trade_state\":\"" + (++refundQueries == 1 ? "DEAL" : "SUCCESS") + "\",\"trade_no\":\"R2026\"}}";
                Km_UnionPayStrParm r = Sale("LKL2", "5", "B", "4.00", "000300");

                Assert.IsType<Km_UnionPaylkl2>(Km_UnionCommon.km_payfun.UnionPay);
                Assert.Equal(1, r.Rtn);
                Assert.Equal("退款成功", r.msg);
                Assert.Equal("R2026", r.CardNo);
                Assert.Equal(2, refundQueries);
            }
        }

        [Fact]
        public void TFYH_refund_still_in_process_is_settled_by_querying_the_original_order()
        {
            using (PaymentRun run = new PaymentRun(SgeIni))
            {
                // Km_UnionPaytfyh reads run folder + "\\kmjxc.ini"; the refund of order AuthCode is
                // accepted as in process (3), and the order query knows only the original order number.
                run.WriteProviderIni("[UNIONPAY]\r\nurl=" + run.Url + "/\r\npartner=P01\r\nsubpartner=S01\r\nprivatekey=k3y\r\n");
                run.Answer = body => run.LastPath.EndsWith("/frontRefund") ? "{\"retCode\":\"0000\",\"retMsg\":\"受理\",\"refund_status\":\"3\"}"
                    : (string)JObject.Parse(body)["out_trade_no"] == AuthCode ? "{\"retCode\":\"0000\",\"retMsg\":\"成功\",\"trade_state\":\"0\"}"
                    : "{\"retCode\":\"1001\",\"retMsg\":\"订单不存在\"}";
                Km_UnionPayStrParm r = Sale("TFYH", "5", "B", "4.00", "000500");

                Assert.IsType<Km_UnionPaytfyh>(Km_UnionCommon.km_payfun.UnionPay);
                Assert.Equal("/tianfupay/query/queryOrder", run.LastPath);
                Assert.Equal(1, r.Rtn);
                Assert.Equal("退货成功！", r.msg);
            }
        }

        [Fact]
        public void NXJH_refund_still_in_process_is_settled_by_the_refund_query()
        {
            AsymmetricCipherKeyPair pair = NewRsaKeyPair();
            X509V3CertificateGenerator cg = new X509V3CertificateGenerator();
            cg.SetSerialNumber(Org.BouncyCastle.Math.BigInteger.One);
            cg.SetIssuerDN(new X509Name("CN=bank"));
            cg.SetSubjectDN(new X509Name("CN=bank"));
            cg.SetNotBefore(DateTime.UtcNow.AddDays(-1));
            cg.SetNotAfter(DateTime.UtcNow.AddDays(1));
            cg.SetPublicKey(pair.Public);
            Org.BouncyCastle.X509.X509Certificate cert = cg.Generate(new Asn1SignatureFactory("SHA256WithRSA", pair.Private));
            Pkcs12Store store = new Pkcs12StoreBuilder().Build();
            store.SetKeyEntry("m", new AsymmetricKeyEntry(pair.Private), new[] { new X509CertificateEntry(cert) });
            string bankCer = AppDomain.CurrentDomain.BaseDirectory + "epay_key.cer";
            File.WriteAllBytes(bankCer, cert.GetEncoded());
            Func<string, string> reply = code =>
            {
                string message = "<Message><RespCode>" + code + "</RespCode><RespMessage>m</RespMessage></Message>";
                ISigner signer = SignerUtilities.GetSigner("SHA1WithRSA");
                signer.Init(true, pair.Private);
                byte[] data = Encoding.UTF8.GetBytes(message);
                signer.BlockUpdate(data, 0, data.Length);
                return "<Finance>" + message + "<Signature>" + Convert.ToBase64String(signer.GenerateSignature()) + "</Signature></Finance>";
            };
            try
            {
                using (PaymentRun run = new PaymentRun(SgeIni))
                {
                    // Km_UnionPaynxjh reads run folder + "\\kmjxc.ini" and signs with the file named
                    // C:\ecp_test.pfx in it. The refund is not done at once, the first refund query
                    // says it is still in process, the second that it is done.
                    using (FileStream fs = File.Create(Path.Combine(run.Dir, @"C:\ecp_test.pfx")))
                    {
                        store.Save(fs, "123456".ToCharArray(), new SecureRandom());
                    }
                    run.WriteProviderIni("[UNIONPAY]\r\npostUrl=" + run.Url + "/epay\r\nMerchantId=M01\r\nMerInstId=I01\r\nTerminalId=T01\r\n");
                    int queries = 0;
                    run.Answer = body => reply(body.Contains("MPOR") ? "300001" : ++queries == 1 ? "300002" : "000000");
                    Km_UnionPayStrParm r = Sale("NXJH", "5", "B", "4.00", "000600");

                    Assert.IsType<Km_UnionPaynxjh>(Km_UnionCommon.km_payfun.UnionPay);
                    Assert.Equal(2, queries);
                    Assert.Equal(1, r.Rtn);
                    Assert.Equal("退款成功！", r.msg);
                }
            }
            finally
            {
                File.Delete(bankCer);
            }
        }

        private static string Sign(JObject sent, string key)
        {
            string text = string.Join("&", sent.Properties().Where(p => p.Name != "sign").Select(p => p.Name)
                .OrderBy(n => n, StringComparer.Ordinal).Select(n => n + "=" + (string)sent[n])) + "&key=" + key;
            using (HMACSHA256 h = new HMACSHA256(Encoding.ASCII.GetBytes(key)))
            {
                return BitConverter.ToString(h.ComputeHash(Encoding.ASCII.GetBytes(text))).Replace("-", "");
            }
        }

        [Fact]
        public void E11_card_sale_without_mobile_pay_goes_to_the_terminal()
        {
            using (new PaymentRun(SgeIni))
            {
                // Below mobile pay 2 no pay-way dialog is shown: the sale is a card sale and calls
                // MisPos.dll (absent here) instead of ending as cancelled.
                Km_UnionPayStrParm r = Sale("E11", "1", "A", "5.00", "000300");

                Assert.IsType<Km_UnionPaye11>(Km_UnionCommon.km_payfun.UnionPay);
                Assert.Equal(-1, r.Rtn);
                Assert.NotEqual("取消银联支付!", r.msg);
                Assert.Contains("MisPos.dll", r.msg);
            }
        }

        [Fact]
        public void GZNX_QR_sale_keeps_polling_past_an_empty_query_reply()
        {
            string key = NewPrivateKeyBase64();
            using (PaymentRun run = new PaymentRun(SgeIni))
            {
                // Km_UnionPaygznx reads run folder + "\\kmjxc.ini", as KM_UnionPayjj does. The pay reply
                // is pending; the first status query is answered empty, the second paid.
                run.WriteProviderIni("[UNIONPAY]\r\nurl=" + run.Url + "/agw\r\nsub_mercode=S01\r\napp_id=A01\r\nprivatekey=" + key + "\r\n");
                int queries = 0;
                Func<string, string, string> reply = (order, pay) => "{\"AgwHead\":{\"resp_code\":\"000000\",\"resp_msg\":\"success\"},"
                    + "\"AgwBody\":{\"result_code\":\"0000000\",\"result_msg\":\"ok\",\"main_order_no\":\"M2026\",\"order_status\":\"" + order + "\",\"pay_status\":\"" + pay + "\"}}";
                run.Answer = body => !body.Contains("siip_order_result_query") ? reply("WAITPAY", "P")
                    : ++queries == 1 ? "" : reply("SUCCESS", "S");
                Km_UnionPayStrParm r = Sale("GZNX", "5", "A", "4.00", "000300");

                Assert.IsType<Km_UnionPaygznx>(Km_UnionCommon.km_payfun.UnionPay);
                Assert.Equal(2, queries);
                Assert.Equal(1, r.Rtn);
                Assert.Equal(" 消费成功！", r.msg);
            }
        }

        [Fact]
        public void WFTS_QR_sale_polls_past_a_failed_query_and_takes_the_order_id_from_the_query()
        {
            string key = NewPrivateKeyBase64();
            using (PaymentRun run = new PaymentRun(SgeIni))
            {
                // Km_UnionPaywfts reads run folder + "\\kmjxc.ini". The pay reply needs a query; the
                // first query fails with a 500, the second says paid with the platform's order id.
                run.WriteProviderIni("[UNIONPAY]\r\nurl=" + run.Url + "/gateway\r\nmch_id=M01\r\nPRIVATE_KEY=" + key + "\r\n");
                int queries = 0;
                run.Answer = body => body.Contains("unified.trade.micropay") ? "<xml><status>0</status><result_code>1</result_code><need_query>Y</need_query></xml>"
                    : ++queries == 1 ? null : "<xml><status>0</status><result_code>0</result_code><trade_state>SUCCESS</trade_state><transaction_id>T2026</transaction_id></xml>";
                Km_UnionPayStrParm r = Sale("WFTS", "5", "A", "4.00", "000400");

                Assert.IsType<Km_UnionPaywfts>(Km_UnionCommon.km_payfun.UnionPay);
                Assert.Equal(2, queries);
                Assert.Equal(1, r.Rtn);
                Assert.Equal("T2026", r.CardNo);
            }
        }

        [Fact]
        public void SXES_QR_sale_pending_at_first_is_confirmed_by_the_status_query_at_the_configured_url()
        {
            AsymmetricCipherKeyPair pair = NewRsaKeyPair();
            X509V3CertificateGenerator cg = new X509V3CertificateGenerator();
            cg.SetSerialNumber(Org.BouncyCastle.Math.BigInteger.One);
            cg.SetIssuerDN(new X509Name("CN=M01"));
            cg.SetSubjectDN(new X509Name("CN=M01"));
            cg.SetNotBefore(DateTime.UtcNow.AddDays(-1));
            cg.SetNotAfter(DateTime.UtcNow.AddDays(1));
            cg.SetPublicKey(pair.Public);
            Pkcs12Store store = new Pkcs12StoreBuilder().Build();
            store.SetKeyEntry("m", new AsymmetricKeyEntry(pair.Private), new[] { new X509CertificateEntry(cg.Generate(new Asn1SignatureFactory("SHA256WithRSA", pair.Private))) });
            using (PaymentRun run = new PaymentRun(SgeIni))
            {
                // Km_UnionPaysxes reads run folder + "\\kmjxc.ini"; url is the whole endpoint, which the pay
                // and the status query share. The pay is answered first, the query says paid ("00").
                string pfx = Path.Combine(run.Dir, "merchant.pfx");
                using (FileStream fs = File.Create(pfx))
                {
                    store.Save(fs, "pw".ToCharArray(), new SecureRandom());
                }
                run.WriteProviderIni("[UNIONPAY]\r\nKeyPath=" + pfx + "\r\nKeyPwd=pw\r\nurl=" + run.Url + "/openapi/oper\r\nmchtNo=M01\r\nclientId=C01\r\nsecret=s3\r\n");
                int requests = 0;
                run.Answer = body => ++requests == 1 ? "{\"respCode\":\"00\",\"respSsn\":\"S2026\",\"respTime\":\"20260101120000\"}"
                    : run.LastPath == "/openapi/oper" ? "{\"respCode\":\"00\",\"orderState\":\"00\"}" : "";
                Km_UnionPayStrParm r = Sale("SXES", "5", "A", "4.00", "000400");

                Assert.IsType<Km_UnionPaysxes>(Km_UnionCommon.km_payfun.UnionPay);
                Assert.Equal(2, requests);
                Assert.Equal(1, r.Rtn);
                Assert.Equal("消费成功", r.msg);
            }
        }

        [Fact]
        public void Http_QR_sale_answered_with_a_business_error_fails_at_once_with_its_reason()
        {
            using (PaymentRun run = new PaymentRun(SgeIni))
            {
                // Result code 1 is a business error: the sale fails with the platform's reason and
                // no status query is made.
                run.Answer = body => run.LastPath == "/Payment" ? "{\"result_code\":\"1\",\"err_code\":\"E10\",\"err_msg\":\"付款码已过期\"}"
                    : "{\"result_code\":\"-1\",\"err_code\":\"Q99\",\"err_msg\":\"订单不存在\"}";
                Km_UnionPayStrParm r = Sale("SGE", "5", "A", "4.00", "000125");

                Assert.Equal(-1, r.Rtn);
                Assert.Equal("消费失败！返应码:E10;返回码描述:付款码已过期", r.msg);
                Assert.Equal("/Payment", run.LastPath);
            }
        }

        [Fact]
        public void YYB_QR_sale_polls_past_an_unreadable_query_reply_and_its_refund_prints_a_refund_slip()
        {
            using (PaymentRun run = new PaymentRun(SgeIni))
            {
                // Km_UnionPayyyb reads run folder + "\\kmjxc.ini". The pay request is pending (201), the
                // first status query is answered with no JSON, the second paid; then a refund.
                run.WriteProviderIni("[UNIONPAY]\r\nurl=" + run.Url + "/\r\nmerno=M01\r\nprivatekey=k3y\r\n");
                int queries = 0;
                run.Answer = body => run.LastPath == "/proxy/third/merPay" ? "{\"code\":\"201\",\"msg\":\"处理中\",\"data\":{\"tradeNo\":\"T2026\"}}"
                    : run.LastPath == "/proxy/third/ref" ? "{\"code\":\"200\",\"msg\":\"成功\"}"
                    : ++queries == 1 ? "Service Unavailable" : "{\"code\":\"200\",\"msg\":\"成功\",\"data\":{\"status\":\"01\"}}";
                Km_UnionPayStrParm r = Sale("YYB", "5", "A", "3.00", "000400");

                Assert.IsType<Km_UnionPayyyb>(Km_UnionCommon.km_payfun.UnionPay);
                Assert.Equal(2, queries);
                Assert.Equal(1, r.Rtn);
                Assert.Equal("消费成功!", r.msg);

                r = Sale("YYB", "5", "B", "3.00", "000401");
                Assert.Equal(1, r.Rtn);
                Assert.Equal("/proxy/third/ref", run.LastPath);
                Assert.Contains("退货 / REFUND", File.ReadAllText(r.PrintFilename, Encoding.Default));
            }
        }

        [Fact]
        public void H2_and_GS_card_requests_hand_the_terminal_their_fields_whole()
        {
            // The request goes by value to the terminal's DLL (not here); StructureToPtr marshals it
            // as that call does. Codes, amounts and trace numbers fill their fields to the last digit.
            Km_UnionPayh2.ICBCStruct h2 = new Km_UnionPayh2.ICBCStruct { transtype = "05", amount = "000000001234" };
            Assert.Equal("05", Native(h2, 0, 2));
            Assert.Equal("000000001234", Native(h2, 21, 12));

            Km_UnionPaygs.InputStruct gs = new Km_UnionPaygs.InputStruct { trans = "04", old_trace = "123456" };
            Assert.Equal("04", Native(gs, 16, 2));
            Assert.Equal("123456", Native(gs, 50, 6));
        }

        [Fact]
        public void H_and_H4_card_requests_hand_the_terminal_the_whole_cashier_and_voucher_numbers()
        {
            // A sale pads the cashier number to its 20-character field; a void pads the voucher
            // number to 15, which in H4 is the slot after the 12-character one.
            Km_UnionPayh.InputStruct h = new Km_UnionPayh.InputStruct { platid = "                1001", terminalid = "000000000012345" };
            Assert.Equal("                1001", Native(h, 751, 20));
            Assert.Equal("000000000012345", Native(h, 222, 15));

            Km_UnionPayh4.InputStruct h4 = new Km_UnionPayh4.InputStruct { transtype = "04", terminalid = "000000000012345", platid = "                1001" };
            Assert.Equal("04", Native(h4, 0, 2));
            Assert.Equal("000000000012345", Native(h4, 234, 15));
            Assert.Equal("                1001", Native(h4, 863, 20));
        }

        private static string Native(object request, int offset, int length)
        {
            IntPtr p = Marshal.AllocHGlobal(Marshal.SizeOf(request));
            try
            {
                Marshal.StructureToPtr(request, p, false);
                byte[] b = new byte[length];
                Marshal.Copy(p + offset, b, 0, length);
                return Encoding.ASCII.GetString(b);
            }
            finally
            {
                Marshal.FreeHGlobal(p);
            }
        }
    }
}
