/*
 * Runs card and scan-code sales and refunds on a bank soft POS. Fixed-width request strings go to
 * one of two native DLL entry points, and fields are sliced out of the fixed-width reply. Pay and
 * Refund choose the scan (SM) or card (YL) layout by pay-type id, fill an InPara object, build the
 * request with GetParaStr and read the reply with GetParaInfo; both of those are driven by the
 * inParas and outParas tables. A sale returns its trace number, fen amount and batch number, which
 * Refund later loads by sheet id to reference the original. Send and Send_QR separately exchange
 * length-prefixed messages with a configured TCP host.
 */
using VelleVel;
using CybeLix;
using JalnoVo;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
namespace Factoty_PayUnionPay
{
    /// <summary>
    /// Plugs into PayUnionPayClass through the Pay, Refund and GetUnionPayType overrides. The
    /// native calls block until the DLL returns, and the reply is read only from the buffer the DLL
    /// fills.
    /// </summary>
    public class UnionPay_HFST : PayUnionPayClass
    {
        /// <summary>
        /// Static, so every instance shares it; Send replaces it with a fresh connection on each
        /// call, and ClientSocket1 plays the same role for Send_QR.
        /// </summary>
        private static Socket ClientSocket;
        private static Socket ClientSocket1;
        /// <summary>
        /// Native scan-code entry point: it takes the request string and writes its ANSI reply into
        /// memory starting at the referenced byte. Callers pass Buffer[0] of a 1000-byte array, so
        /// the reply lands in that array.
        /// </summary>
        [DllImport("C:\\AllPaySoftpos\\ScanPaySoftPos.dll", EntryPoint = "ScanPayMain", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int ScanPayMain(string strIn, ref byte strOut);
        /// <summary>
        /// Native card entry point with the same request and reply convention as ScanPayMain; Pay
        /// and Refund use it for every pay type other than scan-code.
        /// </summary>
        [DllImport("C:\\AllPaySoftpos\\SoftPosAllPay.dll", EntryPoint = "AllPaySoftposMain", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int AllPaySoftposMain(string strIn, ref byte strOut);
        /// <summary>
        /// Set from args[3] on each Pay; Refund takes its POS number from its own arguments
        /// instead.
        /// </summary>
        private string posNo = "";
        /// <summary>
        /// Each entry is name, start column and width. GetParaStr emits fields in this order, each
        /// padded to its width and followed by one space, and that is what makes the start columns
        /// line up: Pos_Id fills columns 0–7, the space sits at 8, and OperNo starts at 9. The full
        /// card request is 358 field characters plus 10 spaces, 368 in all.
        /// </summary>
        private static string[] inParas_YL = { "Pos_Id,0,8", "OperNo,9,6", "TranType,16,2", "TranAmt,19,12", "OrgDate,32,8", "OrgTraceNo,41,6", "OrgReferNo,48,12", "InputMode,61,1", "LrcData,63,3", "AppendData,67,300" };
        /// <summary>
        /// GetParaInfo reads these through Substring(start, width), so here the start column does
        /// matter. The decoded reply must reach at least the largest start plus width (163 + 500 =
        /// 663 for AppendData), or Substring throws. Names are matched exactly, so a lookup name
        /// must appear here character for character.
        /// </summary>
        private static string[] outParas_YL = { "RespCode,0,2", "BankId,3,4", "CardNo,8,20", "TraceNo,29,6", "TranAmt,36,12", "RespName,49,40", "MerchanId,90,15", "TerminalId,106,8", "BatchNo,115,6", "Tran_rrn,122,12", "TranDate,135,4", "TranTimne,140,6", "AuthNo,147,6", "SettleDate,154,4", "LrcDate,159,3", "AppendData,163,500" };
        /// <summary>
        /// This is the card layout with QRCodeInfo (width 30) inserted after InputMode, which
        /// pushes LrcData to column 94 and AppendData to 98. The full scan request is 399
        /// characters including separators.
        /// </summary>
        private static string[] inParas_SM = { "Pos_Id,0,8", "OperNo,9,6", "TranType,16,2", "TranAmt,19,12", "OrgDate,32,8", "OrgTraceNo,41,6", "OrgReferNo,48,12", "InputMode,61,1", "QRCodeInfo,63,30", "LrcData,94,3", "AppendData,98,300" };
        /// <summary>
        /// Scan reply layout, sliced by GetParaInfo. Reaching AppendData needs a reply of at least
        /// 226 + 500 = 726 characters; the 1000-byte buffers in Pay and Refund decode to more than
        /// that when the reply is single-byte text.
        /// </summary>
        private static string[] outParas_SM = { "RespCode,0,2", "TraceNo,3,6", "TranAmt,10,12", "RespName,23,40", "MerchanId,64,15", "TerminalId,80,8", "BatchNo,89,6", "Tran_rrn,96,12", "TranDate,109,4", "TranTimne,114,6", "QRRespInfo,121,100", "LrcData,222,3", "AppendData,226,500" };

        /// <summary>
        /// 商通软POS(安徽银行)
        /// </summary>
        public static string UnionPayType = "商通软POS(安徽银行)*UnionPay_HFST";
        /// <summary>
        /// Needs no setup; every value the calls use is static or is set inside Pay.
        /// </summary>
        public UnionPay_HFST()
        {
        }
        /// <summary>
        /// Expects args as sheet id, scanned code, pay-type id, POS number and operator number.
        /// PayAmt must be a whole number of fen, since Convert.ToInt32 throws on "12.50". Status
        /// stays "0" with the terminal's RespName in Msg unless the reply's RespCode is "00"; then
        /// Status becomes "2" and Data holds one UnionPayRetailEntry. Exceptions from parsing or
        /// from the native call are not caught here.
        /// </summary>
        public override OtherPayResult Pay(string PayAmt, params object[] args)
        {
            OtherPayResult OtherPayResult = new OtherPayResult();
            OtherPayResult.Status = "0";//支付失败
            //"扫码支付特别注意事项：因为它是整数 扫码借口要精确到分，扫码借口金额都是分为单位"
            string SheetId = args[0].ToString();
            string CodeNo = args[1].ToString(); //客户扫码用户输入的码  20201214
            int ThirdPartyId = Convert.ToInt32(args[2]); //扫码类型 20201214
            posNo = args[3].ToString(); //POS机号 20201215
            string OperaNo = args[4].ToString();
            // Enum.Parse on ScanCodePay's own name yields that same member, so this compares the
            // id with its numeric value. Every other id, card or not, takes the card branch.
            if (ThirdPartyId == Convert.ToInt32(Enum.Parse(typeof(ScanCodePayTypeEnum), ScanCodePayTypeEnum.ScanCodePay.ToString())))
            {
                InPara_SM InPara_SM = new InPara_SM();
                InPara_SM.Pos_Id = posNo;//POS机号 20201215 8
                InPara_SM.OperNo = OperaNo;//操作员号 6
                InPara_SM.TranType = "00";//交易类型 2 00：消费 01：消费撤销 02：退货
                // Round-tripping through int drops any leading zeros or spaces; GetInParaValue
                // then left-pads to the 12-digit width, so "1250" goes out as 000000001250.
                InPara_SM.TranAmt = Convert.ToInt32(PayAmt).ToString();//交易金额
                // Empty values become all-space fields of their width, which keeps later columns
                // in place.
                InPara_SM.OrgDate = "";//原始交易日期
                InPara_SM.OrgTraceNo = "";//原始交易流水号
                InPara_SM.OrgReferNo = "";//原始交易参考号
                InPara_SM.InputMode = "2";//输入方式标识 1：刷卡 2：扫码
                // GetParaStr leaves out a code longer than the 30-character field, and every later
                // field then shifts left.
                InPara_SM.QRCodeInfo = CodeNo;//扫码信息(InputMode为2时有效)
                InPara_SM.LrcData = "";
                InPara_SM.AppendData = "";


                // Every property must be set, because GetParaStr calls ToString on each value and
                // a null would throw.
                string InString = GetParaStr("SM", InPara_SM);
                Log.WriteLog("[扫码支付-扫码支付]输入：" + InString, "", null);
                // The whole buffer is decoded, trailing zero bytes included. With single-byte
                // reply text, OutString is therefore 1000 characters, long enough for every slice
                // GetParaInfo takes from the SM layout.
                byte[] Buffer = new byte[1000];
                int charLen = ScanPayMain(InString, ref Buffer[0]);
                string OutString = Encoding.Default.GetString(Buffer);
                Log.WriteLog("[扫码支付-扫码支付]返回：" + OutString, "", null);

                // Any code other than "00" leaves Status at "0", and RespName (columns 23–62)
                // becomes the message.
                if (GetParaInfo("SM", "RespCode", OutString) != "00")
                {
                    OtherPayResult.Msg = "扫码支付:" + GetParaInfo("SM", "RespName", OutString).Trim();
                }
                else
                {
                    if (!string.IsNullOrEmpty(OutString))
                    {
                        //TraceNo, TranAmt, MerchanId, TerminalId, BatchNo
                        string YL_A_TraceNo = GetParaInfo("SM", "TraceNo", OutString);
                        string YL_A_TranAmt = GetParaInfo("SM", "TranAmt", OutString);
                        string YL_A_MerchandId = GetParaInfo("SM", "MerchantId", OutString);
                        string YL_A_TerminalId = GetParaInfo("SM", "TerminalId", OutString);
                        string YL_A_BatchNo = GetParaInfo("SM", "BatchNo", OutString);
                        string YL_A_Tran_rrn = GetParaInfo("SM", "Tran_rrn", OutString);
                        string YL_A_TranDate = GetParaInfo("SM", "TranDate", OutString);
                        string YL_A_TranTime = GetParaInfo("SM", "TranTime", OutString);
                        string YL_A_QRRespInfo = GetParaInfo("SM", "QRRespInfo", OutString);
                        Log.WriteLog("[扫码支付-销售]插入返回信息：" + "TraceNo:" + YL_A_TraceNo + ",TranAmt:" + YL_A_TranAmt + ",MerchantId:" + YL_A_MerchandId + ",TerminalId:" + YL_A_TerminalId + ",BatchNo:" + YL_A_BatchNo + ",Tran_rrn:" + YL_A_Tran_rrn + ",TranDate:" + YL_A_TranDate + ",TranTime:" + YL_A_TranTime + ",QRRespInfo:" + YL_A_QRRespInfo, "", null);

                        // Of the logged fields only TraceNo and BatchNo are kept, as OutTradeNo
                        // and BusinessId, together with the sheet id, the requested amount and the
                        // pay-type id.
                        List<UnionPayRetailEntry> UnionPayRetailEntry = new List<UnionPayRetailEntry>();
                        UnionPayRetailEntry UnionPayRetailEntryEntity = new UnionPayRetailEntry();
                        UnionPayRetailEntryEntity.SheetId = SheetId;
                        // Refund later sends OutTradeNo as the original trace number.
                        // It also uses PayAmt, the requested fen amount rather than the terminal's
                        // TranAmt, as the refund ceiling.
                        UnionPayRetailEntryEntity.OutTradeNo = YL_A_TraceNo;//终端流水号
                        UnionPayRetailEntryEntity.PayAmt = Convert.ToInt32(PayAmt).ToString();//交易金额
                        UnionPayRetailEntryEntity.BusinessId = YL_A_BatchNo;//批次号
                        UnionPayRetailEntryEntity.ThirdPartyId = ThirdPartyId.ToString();
                        UnionPayRetailEntry.Add(UnionPayRetailEntryEntity);

                        OtherPayResult.Data = UnionPayRetailEntry;
                        // "2" marks success for the caller; it is set only after Data is filled.
                        OtherPayResult.Status = "2";
                    }
                }

            }
            else
            {
                // Card path: the same fields minus QRCodeInfo, InputMode "1", and the request goes
                // to AllPaySoftposMain.
                InPara_YL InPara_YL = new InPara_YL();
                InPara_YL.Pos_Id = posNo;
                InPara_YL.OperNo = OperaNo;
                InPara_YL.TranType = "00";//交易类型 2 00：消费 01：消费撤销 02：退货
                InPara_YL.TranAmt = Convert.ToInt32(PayAmt).ToString();
                InPara_YL.OrgDate = "";
                InPara_YL.OrgTraceNo = "";
                InPara_YL.OrgReferNo = "";
                InPara_YL.InputMode = "1";//输入方式标识 1：刷卡 2：扫码
                InPara_YL.LrcData = "";
                InPara_YL.AppendData = "";
                string InString = GetParaStr("YL", InPara_YL);
                Log.WriteLog("[银联支付-销售]输入：" + InString, "", null);
                byte[] Buffer = new byte[1000];
                int charLen = AllPaySoftposMain(InString, ref Buffer[0]);
                string OutString = Encoding.Default.GetString(Buffer);
                Log.WriteLog("[银联支付-销售]返回：" + OutString, "", null);

                // The card reply puts RespName at columns 49–88, after BankId and CardNo, so its
                // offsets differ from the scan reply's.
                if (GetParaInfo("YL", "RespCode", OutString) != "00")
                {
                    OtherPayResult.Msg = "银联支付:" + GetParaInfo("YL", "RespName", OutString).Trim();
                }
                else
                {
                    if (!string.IsNullOrEmpty(OutString))
                    {
                        //BankId，CardNo，TraceNo，TranAmt，MerchanId，TerminalId，BatchNo，Tran_rrn，TranDate，TranTime，AuthNo，SettleDate
                        string YL_BankId = GetParaInfo("YL", "BankId", OutString);
                        string YL_CardNo = GetParaInfo("YL", "CardNo", OutString);
                        string YL_TraceNo = GetParaInfo("YL", "TraceNo", OutString);
                        string YL_TranAmt = GetParaInfo("YL", "TranAmt", OutString);
                        string YL_MerchandId = GetParaInfo("YL", "MerchantId", OutString);
                        string YL_TerminalId = GetParaInfo("YL", "TerminalId", OutString);
                        string YL_BatchNo = GetParaInfo("YL", "BatchNo", OutString);
                        string YL_Tran_rrn = GetParaInfo("YL", "Tran_rrn", OutString);
                        string YL_TranDate = GetParaInfo("YL", "TranDate", OutString);
                        string YL_TranTime = GetParaInfo("YL", "TranTime", OutString);
                        string YL_AuthNo = GetParaInfo("YL", "AuthNo", OutString);
                        string YL_SettleDate = GetParaInfo("YL", "SettleDate", OutString);
                        Log.WriteLog("[银联支付-销售]插入返回信息：" + "BankId：" + YL_BankId + ",CardNo:" + YL_CardNo + ",TraceNo:" + YL_TraceNo + ",TranAmt:" + YL_TranAmt + ",MerchantId:" + YL_MerchandId + ",TerminalId:" + YL_TerminalId + ",BatchNo:" + YL_BatchNo + ",Tran_rrn:" + YL_Tran_rrn + ",TranDate:" + YL_TranDate + ",TranTime:" + YL_TranTime + ",AuthNo:" + YL_AuthNo + ",SettleDate:" + YL_SettleDate, "", null);



                        // Stores the same four values as the scan path; the card number, bank and
                        // authorisation fields are only logged.
                        List<UnionPayRetailEntry> UnionPayRetailEntry = new List<UnionPayRetailEntry>();
                        UnionPayRetailEntry UnionPayRetailEntryEntity = new UnionPayRetailEntry();
                        UnionPayRetailEntryEntity.SheetId = SheetId;
                        UnionPayRetailEntryEntity.OutTradeNo = YL_TraceNo;//终端流水号
                        UnionPayRetailEntryEntity.PayAmt = Convert.ToInt32(PayAmt).ToString();//交易金额
                        UnionPayRetailEntryEntity.BusinessId = YL_BatchNo;//批次号
                        UnionPayRetailEntryEntity.ThirdPartyId = ThirdPartyId.ToString();
                        UnionPayRetailEntry.Add(UnionPayRetailEntryEntity);

                        OtherPayResult.Data = UnionPayRetailEntry;
                        OtherPayResult.Status = "2";
                    }
                }
            }
            return OtherPayResult;
        }
        /// <summary>
        /// Expects args as sheet id, flow id, refund amount in yuan, card type, POS number and
        /// operator number. It loads the sheet's stored payment entries and refuses when there are
        /// none or when the amount exceeds the stored fen amount. It then sends a return or void
        /// through the DLL that matches the stored pay type. Status becomes "2" only when the reply
        /// text contains 成功; exceptions inside the try end with Status "0".
        /// </summary>
        public override OtherPayResult Refund(params object[] args)
        {
            OtherPayResult OtherPayResult = new OtherPayResult();
            OtherPayResult.Status = "0";//退款失败
            StringBuilder OutString = new StringBuilder();
            OutString.Length = 1500;

            string SheetId = args[0].ToString();
            string FlowId = args[1].ToString();
            string NowMoneyMoney = args[2].ToString();
            string CardType = args[3].ToString();
            string p_strPosNo = args[4].ToString();
            string p_strOperNo = args[5].ToString();

            RetailClient RetailClient = new RetailClient();
            // GetUnionPayRetailEntry is called outside the try, so its exceptions reach the
            // caller; only the first entry returned is used.
            List<UnionPayRetailEntryEntity> UnionPayRetailEntry = RetailClient.GetUnionPayRetailEntry(SheetId);

            double payAmt = 0;
            if (UnionPayRetailEntry.Count > 0)
            {
                double AllRefundMoney = Convert.ToDouble(UnionPayRetailEntry.First().PayAmt);
                // Converts yuan to fen. Convert.ToInt32 rounds rather than truncates, so a product
                // a hair below a whole number still lands on the intended fen.
                payAmt = Convert.ToInt32(Convert.ToDouble(NowMoneyMoney) * 100);

                // Example: with 1000 fen stored, a request of "10.01" gives 1001 > 1000, so the
                // refund is refused with 退款金额最多为10元.... Equal amounts pass.
                if (Convert.ToDecimal(Convert.ToDouble(NowMoneyMoney)) * 100 > Convert.ToDecimal(AllRefundMoney))
                {
                    OtherPayResult.Msg = "退款金额最多为" + (AllRefundMoney / 100).ToString() + "元...";
                    return OtherPayResult;
                }
                // A second check on the rounded fen value, which can differ from the unrounded
                // product when the amount has more than two decimals.
                if (payAmt > AllRefundMoney)
                {
                    OtherPayResult.Msg = "退款金额最多为" + AllRefundMoney + "...";
                    return OtherPayResult;
                }
            }
            else
            {
                OtherPayResult.Msg = "原单中没有此付款方式,不能退款...";
                return OtherPayResult;
            }
            // Overwrites the loaded entry in memory so the request carries the refund amount
            // rather than the original sale amount; nothing here writes it back.
            UnionPayRetailEntry[0].PayAmt = payAmt.ToString();//实际退款金额
            try
            {
                Log.WriteLog("UnionPay_HFST - Refund", "退款请求参数", null);
                // The branch follows the pay type stored at sale time, not the CardType argument.
                if (Convert.ToInt32(UnionPayRetailEntry.First().ThirdPartyId) == Convert.ToInt32(Enum.Parse(typeof(ScanCodePayTypeEnum), ScanCodePayTypeEnum.ScanCodePay.ToString())))
                {
                    InPara_SM InPara_SM = new InPara_SM();
                    InPara_SM.Pos_Id = p_strPosNo;//POS机号 20201215
                    InPara_SM.OperNo = p_strOperNo;//操作员号 6
                    // Scan refunds are sent as a return, "02", that references the original by
                    // OrgTraceNo, the trace number the sale stored.
                    InPara_SM.TranType = "02";//交易类型 2 00：消费 01：消费撤销 02：退货
                    // Sent in fen and left-padded to 12 digits; payAmt is a whole double, so
                    // ToString gives digits only, e.g. 1001.
                    InPara_SM.TranAmt = UnionPayRetailEntry[0].PayAmt.ToString();//交易金额
                    // The original sale's date as yyyyMMdd, 8 characters to fit the OrgDate width.
                    InPara_SM.OrgDate = Convert.ToDateTime(RetailClient.GetRetailEntityById(SheetId).OperDate).ToString("yyyyMMdd");//原始交易日期
                    InPara_SM.OrgTraceNo = UnionPayRetailEntry[0].OutTradeNo;//原始交易流水号
                    InPara_SM.OrgReferNo = "";//原始交易参考号
                    InPara_SM.InputMode = "2";//输入方式标识 1：刷卡 2：扫码
                    InPara_SM.QRCodeInfo = "";//扫码信息(InputMode为2时有效)
                    InPara_SM.LrcData = "";
                    InPara_SM.AppendData = "";

                    string InString = GetParaStr("SM", InPara_SM);
                    Log.WriteLog("[扫码支付-退货]输入：" + InString, "", null);

                    byte[] Buffer = new byte[1000];
                    int charLen = ScanPayMain(InString, ref Buffer[0]);
                    string OutString1 = Encoding.Default.GetString(Buffer);
                    Log.WriteLog("[扫码支付-退货]返回：" + OutString1, "", null);
                    // RespName is read first so both outcomes carry the terminal's text. Success
                    // is judged by 成功 appearing anywhere in the decoded reply, not by RespCode.
                    OtherPayResult.Msg = GetParaInfo("SM", "RespName", OutString1).Trim();
                    if (OutString1.Contains("成功"))
                    {
                        OtherPayResult.Status = "2";
                    }
                    else
                    {
                        OtherPayResult.Msg = GetParaInfo("SM", "RespName", OutString1).Trim();
                    }
                    
                }
                else
                {
                     InPara_YL InPara_YL = new InPara_YL();
                    InPara_YL.Pos_Id = p_strPosNo;//POS机号 20201215
                    InPara_YL.OperNo = p_strOperNo;//操作员号 6
                    // Card refunds go out as type "01", which the inline note lists as a sale
                    // cancellation, and reference only the original trace number; the date and
                    // reference fields stay blank.
                    InPara_YL.TranType = "01";//交易类型 2 00：消费 01：消费撤销 02：退货
                    InPara_YL.TranAmt = UnionPayRetailEntry[0].PayAmt.ToString();
                    InPara_YL.OrgDate = "";
                    InPara_YL.OrgTraceNo = UnionPayRetailEntry[0].OutTradeNo;
                    InPara_YL.OrgReferNo ="";
                    InPara_YL.InputMode = "1";//输入方式标识 1：刷卡 2：扫码
                    InPara_YL.LrcData = "";
                    InPara_YL.AppendData = "";
                    string InString = GetParaStr("YL", InPara_YL);
                    Log.WriteLog("[银联支付-撤销]输入：" + InString, "", null);
                    byte[] Buffer = new byte[1000];
                    int charLen = AllPaySoftposMain(InString, ref Buffer[0]);
                    string OutString2 = Encoding.Default.GetString(Buffer);
                    Log.WriteLog("[银联支付-撤销]返回：" + OutString2, "", null);
                    OtherPayResult.Msg = GetParaInfo("YL", "RespName", OutString2).Trim();
                    if (OutString2.Contains("成功"))
                    {
                        OtherPayResult.Status = "2";
                    }
                    else
                    {
                        OtherPayResult.Msg = GetParaInfo("YL", "RespName", OutString2).Trim();
                    }
                }
            }
            catch (Exception ex)
            {
                // The error text goes to the log and to the inherited Message property.
                // OtherPayResult keeps Status "0" and whatever Msg was set before the failure.
                Log.WriteLog("UnionPay_HFST", "银联退款异常，Refund-退款:" + ex.Message, null);
                Message = ex.Message;
            }
            return OtherPayResult;
        }

        /// <summary>
        /// Only scan-code pay is offered, keyed by the numeric value of ScanCodePay.
        /// </summary>
        public override Dictionary<int, string> GetUnionPayType()
        {
            return new Dictionary<int, string>
            {
                { Convert.ToInt32(Enum.Parse(typeof(ScanCodePayTypeEnum), ScanCodePayTypeEnum.ScanCodePay.ToString())), "扫码支付"}              
            };
        }
        /// <summary>
        /// Amounts are zero-filled on the left, and everything else is space-filled on the right:
        /// ("1250", 12, "TranAmt") gives 000000001250 and ("2", 1, "InputMode") gives 2. PadLeft
        /// and PadRight never cut, so a longer value would come back whole; GetParaStr skips such
        /// values before calling here.
        /// </summary>
        public static string GetInParaValue(string value, int len, string colName)
        {
            string str = "";
            if (colName == "TranAmt")
            {
                str = value.PadLeft(len, '0');
            }
            else
            {
                str = value.PadRight(len, ' ');
            }
            return str;
        }
        /// <summary>
        /// Always returns 1 and reads no state.
        /// </summary>
        public int PayInfo()
        {
            return 1;
        }
        #region 通讯
        /// <summary>
        /// Opens a new TCP connection to the host and port read from configuration and stores it in
        /// ClientSocket. The XML declaration is relabelled from utf-16 to utf-8 and CRLFs are
        /// removed. A six-digit zero-padded character count goes in front, so a 123-character body
        /// goes out as 000123 followed by the body, ASCII-encoded. It then reads until the peer
        /// closes, appending 操作成功 or 操作失败 for each received chunk depending on whether the chunk
        /// contains 0000.
        /// </summary>
        public static string Send(string msg)
        {
            string responseMsg = "";
            // XmlSerialize writes through a StringWriter, whose declaration names utf-16; the
            // bytes actually sent here are ASCII.
            msg = msg.Replace("encoding=\"utf-16\"", "encoding=\"utf-8\"");
            Log.WriteLog("Send 开始", "", null);
            string address = UnionPayCommon.GetConfigInfo("ServiceIP");
            int port = Convert.ToInt32(UnionPayCommon.GetConfigInfo("ServicePort"));
            IPAddress ip = IPAddress.Parse(address);
            ClientSocket = new Socket(AddressFamily.InterNetwork, System.Net.Sockets.SocketType.Stream, ProtocolType.Tcp);
            IPEndPoint endp = new IPEndPoint(ip, port);
            ClientSocket.Connect(endp);
            Log.WriteLog("开始发送消息", "", null);
            msg = msg.Replace("\r\n", "");
            // The prefix counts characters after CRLF removal, and ASCII encoding writes one byte
            // per character, so it equals the byte count sent.
            msg = (msg.Length.ToString()).PadLeft(6, '0') + msg;
            byte[] outputBuffer = Encoding.ASCII.GetBytes(msg);
            ClientSocket.Send(outputBuffer);
            Log.WriteLog("发送消息为:" + Encoding.ASCII.GetString(outputBuffer), "", null);
            while (true)
            {
                byte[] resultBuffer = new byte[1024];
                // Receive blocks until data arrives or the peer closes. A return of 0 means the
                // connection was closed, and the check below then ends the loop.
                int Length = ClientSocket.Receive(resultBuffer);
                string msgg = Encoding.ASCII.GetString(resultBuffer, 0, Length);
                Log.WriteLog("接收服务器消息：" + msgg, "", null);
                if (Encoding.ASCII.GetString(resultBuffer, 0, Length).Length == 0)
                {
                    break;
                }
                else
                {
                    if (msgg.Contains("0000"))
                    {
                        responseMsg = responseMsg + "操作成功";
                    }
                    else
                    {
                        responseMsg = responseMsg + "操作失败";
                    }

                }
            }
            return responseMsg;
        }
        /// <summary>
        /// Uses the same connection and framing as Send, on ClientSocket1, but parses each received
        /// chunk longer than six characters as a Response XML document. With retcode 0000, an
        /// orderstatus code from 1 to 6 becomes status text before being appended, and any other
        /// code is appended as received. A chunk that fails to parse or carries another retcode
        /// appends 二维码消费查询失败.
        /// </summary>
        public static string Send_QR(string msg)
        {
            string responseMsg = "";

            msg = msg.Replace("encoding=\"utf-16\"", "encoding=\"utf-8\"");
            Log.WriteLog(" Send 开始", "", null);
            //获取POS机 IP地址和端口
            string address = UnionPayCommon.GetConfigInfo("ServiceIP");
            int port = Convert.ToInt32(UnionPayCommon.GetConfigInfo("ServicePort"));
            IPAddress ip = IPAddress.Parse(address);
            ClientSocket1 = new Socket(AddressFamily.InterNetwork, System.Net.Sockets.SocketType.Stream, ProtocolType.Tcp);
            IPEndPoint endp = new IPEndPoint(ip, port);
            ClientSocket1.Connect(endp);
            Log.WriteLog("开始发送消息", "", null);
            msg = msg.Replace("\r\n", "");
            msg = (msg.Length.ToString()).PadLeft(6, '0') + msg;
            byte[] outputBuffer = Encoding.ASCII.GetBytes(msg);
            ClientSocket1.Send(outputBuffer);
            Log.WriteLog("发送消息为:" + Encoding.ASCII.GetString(outputBuffer), "", null);
            while (true)
            {
                byte[] resultBuffer = new byte[1024];
                int Length = ClientSocket1.Receive(resultBuffer);
                string msgg = Encoding.ASCII.GetString(resultBuffer, 0, Length); // msgg就是接受消息
                Log.WriteLog("接收服务器消息：" + msgg, "", null);
                if (Encoding.ASCII.GetString(resultBuffer, 0, Length).Length == 0) break;
                else
                {
                    //设置长度至少大于6，否则会截取失败程序出错

                    if (msgg.Length > 6)
                    {

                        // DESerializer returns null instead of throwing on malformed XML, and the
                        // null check turns that into the failure text.
                        Response response = XMLSerialize.DESerializer<Response>(msgg);
                        if (response != null && response.retcode == "0000")
                        {
                            string strstatus = response.orderstatus;
                            switch (strstatus)
                            {
                                case "1":
                                    strstatus = "待支付";
                                    break;
                                case "2":
                                    strstatus = "支付中";
                                    break;
                                case "3":
                                    strstatus = "交易成功";
                                    break;
                                case "4":
                                    strstatus = "交易失败";
                                    break;
                                case "5":
                                    strstatus = "交易关闭";
                                    break;
                                case "6":
                                    strstatus = "交易成功有退款";
                                    break;
                            }
                            responseMsg = responseMsg + strstatus;
                        }
                        else
                        {
                            responseMsg = responseMsg + "二维码消费查询失败";
                        }
                    }
                }
            }
            return responseMsg;
        }
        #endregion
        #region 公用方法
        /// <summary>
        /// 获取输出值
        /// </summary>
        /// <param name="type">类型：SM扫码,YL银联</param>
        /// <param name="name">字段名</param>
        /// <param name="str">接收字符串</param>
        /// <returns></returns>
        public static string GetParaInfo(string type, string name, string str)
        {
            // Scans the type's output table for an exact name match and returns that slice of str,
            // trimmed; a card reply's TraceNo, for example, is columns 29–34. An unknown name, or
            // a type other than YL or SM, returns an empty string. A str shorter than the field's
            // start plus width makes Substring throw ArgumentOutOfRangeException.
            string Inf = "";
            if (type == "YL")
            {
                for (int i = 0; i < outParas_YL.Length; i++)
                {
                    string[] colArr = outParas_YL[i].Split(',');
                    string colName = colArr[0].ToString().Trim();
                    int start = Convert.ToInt32(colArr[1].ToString().Trim());
                    int length = Convert.ToInt32(colArr[2].ToString().Trim());
                    if (colName == name)
                    {
                        Inf = str.Substring(start, length).Trim();
                        break;
                    }
                }
            }
            if (type == "SM")
            {
                for (int i = 0; i < outParas_SM.Length; i++)
                {
                    string[] colArr = outParas_SM[i].Split(',');
                    string colName = colArr[0].ToString().Trim();
                    int start = Convert.ToInt32(colArr[1].ToString().Trim());
                    int length = Convert.ToInt32(colArr[2].ToString().Trim());
                    if (colName == name)
                    {
                        Inf = str.Substring(start, length).Trim();
                        break;
                    }
                }
            }

            return Inf;
        }
        /// <summary>
        /// 组合参数内容
        /// </summary>
        /// <param name="type">类型：SM扫码,YL银联</param>
        /// <param name="obj">类</param>
        /// <returns></returns>
        public static string GetParaStr(string type, object obj)
        {
            // Walks the type's input table in order, finds the property with the same name through
            // reflection, and appends its value padded by GetInParaValue plus a single space. Each
            // field's position therefore comes from table order and widths alone. A table name
            // with no matching property, or a value longer than its width, contributes nothing,
            // and later fields shift left. Every matched property needs a value, since ToString on
            // null throws.
            string Inf = "";
            if (type == "YL")
            {
                // The cast throws InvalidCastException if obj is not an InPara_YL; the SM branch
                // casts to InPara_SM the same way.
                InPara_YL info = (InPara_YL)obj;
                for (int i = 0; i < inParas_YL.Length; i++)
                {
                    //获取每个字段的名称和长度
                    string[] colArr = inParas_YL[i].Split(',');
                    string colName = colArr[0];
                    int start = Convert.ToInt32(colArr[1]);//取出的同时转换为整数  20210226
                    int length = Convert.ToInt32(colArr[2]);
                    foreach (PropertyInfo fi in info.GetType().GetProperties())
                    {
                        //获取当前实例的字段名和值 一一对应放入 特定的值中，
                        string fieldName = fi.Name;
                        object fieldValue = fi.GetValue(info, null);//返回该属性(colValue) 属性值：类型转换为object  把该属性值附给object
                        if (fieldName == colName)
                        {
                            // Example: a 31-character QRCodeInfo against width 30 is dropped
                            // together with its trailing space, leaving the request without that
                            // field.
                            if (fieldValue.ToString().Length > length)
                            {
                                break;
                            }
                            //获取数组item中 指定值（其类型和长度及输出的字段）
                            Inf = Inf + GetInParaValue(fieldValue.ToString(), length, colName) + " ";
                            break;
                        }
                    }
                }
            }
            if (type == "SM")
            {
                InPara_SM info = (InPara_SM)obj;
                for (int i = 0; i < inParas_SM.Length; i++)
                {
                    //获取每个字段的名称和长度
                    string[] colArr = inParas_SM[i].Split(',');
                    string colName = colArr[0];
                    int length = Convert.ToInt32(colArr[2]);
                    foreach (PropertyInfo fi in info.GetType().GetProperties())
                    {
                        //获取当前实例的字段名和值 一一对应放入 特定的值中，
                        string fieldName = fi.Name;
                        object fieldValue = fi.GetValue(info, null);//返回该属性(colValue) 属性值：类型转换为object  把该属性值附给object
                        if (fieldName == colName)
                        {
                            if (fieldValue.ToString().Length > length)
                            {
                                break;
                            }
                            //获取数组item中 指定值（其类型和长度及输出的字段）
                            Inf = Inf + GetInParaValue(fieldValue.ToString(), length, colName) + " ";
                            break;
                        }
                    }
                }
            }


            return Inf;
        }
        #endregion
    }
    #region XML类
    public class XMLSerialize
    {
        //XML序列化
        public static string XmlSerialize<T>(T obj)//泛型
        {
            // XmlSerializer writing into a StringWriter produces a declaration naming utf-16;
            // ToString still returns the text after Close.
            using (StringWriter sw = new StringWriter())
            {
                Type t = obj.GetType();
                System.Xml.Serialization.XmlSerializer xz = new System.Xml.Serialization.XmlSerializer(obj.GetType());
                xz.Serialize(sw, obj);
                sw.Close();
                return sw.ToString();
            }
        }

        //XML反序列化,返回你期望的类型 DESerializer:deserial
        public static T DESerializer<T>(string strXML) where T : class
        {
            // Reads through an XmlReader with DTD processing prohibited and no resolver, so a
            // document containing a DTD fails to load. That failure, malformed text and a root
            // element that does not match T all return null rather than throwing.
            try
            {
                using (StringReader sr = new StringReader(strXML))
                using (System.Xml.XmlReader xr = System.Xml.XmlReader.Create(sr, new System.Xml.XmlReaderSettings { DtdProcessing = System.Xml.DtdProcessing.Prohibit, XmlResolver = null }))
                {
                    System.Xml.Serialization.XmlSerializer xz = new System.Xml.Serialization.XmlSerializer(typeof(T));
                    //返还数据类型 T类型的文本阅读器
                    return xz.Deserialize(xr) as T;
                }
            }
            catch
            {
                return null;
            }
        }
    }
    #endregion
    #region 连接POS机通用数据模型
    /// <summary>
    /// Common header fields for soft-POS messages, all held as plain strings.
    /// </summary>
    public class PosConnection
    {
        public string counter { get; set; }//counter 计数器 随机识别码
        public string trancode { get; set; }//trancode-交易码 软POS目前支持交易查询，主扫，被扫，企业付款，二维码退货，H005,H006
        public string trantime { get; set; }
        public string terminalid { get; set; }
        public string verno { get; set; }
        public string xfstatus { get; set; }//xfret-消息状态
    }
    #endregion
    #region  交易汇总-返回的值
    /// <summary>
    /// Summary reply; details holds one PayInfo per entry, each carrying a single detail string.
    /// </summary>
    public class TransactionSummary
    {
        public string trancode { get; set; }//交易码
        public string cmseqno { get; set; }
        public string merchno { get; set; }//商户号
        public string strnum { get; set; }//字符串个数
        public List<PayInfo> details { get; set; }//交易详情
    }
    #endregion
    #region  交易详情数据模型
    /// <summary>
    /// This is not the YLSWT PayInfo, which lives in its own namespace and carries a merchant code
    /// and an amount.
    /// </summary>
    public class PayInfo
    {
        public string detail { get; set; }
    }
    #endregion
    #region 二维码消费查询的字段 trancode-交易码 软POS目前支持交易查询，主扫，被扫，企业付款，二维码退货，H005,H006
    public class QRPayInfoQuery
    {
        public string trancode { get; set; }
        public string merchantno { get; set; }
        public string terminalno { get; set; }
        public string batchno { get; set; }
        public string traceno { get; set; }
    }
    #endregion
    #region 银联交易字段说明
    /// <summary>
    /// 银联交易字段说明 merchand-商户号
    /// </summary>
    public class InPara_YL
    {
        /// <summary>
        /// 8
        /// </summary>
        public string Pos_Id { get; set; }
        /// <summary>
        /// Property names here must equal the names in inParas_YL, because GetParaStr matches them
        /// by reflection; a renamed property drops its field from the request.
        /// </summary>
        public string OperNo { get; set; }

        public string TranType { get; set; }
        public string TranAmt { get; set; }
        public string OrgDate { get; set; }
        public string OrgTraceNo { get; set; }
        public string OrgReferNo { get; set; }
        public string InputMode { get; set; }
        public string LrcData { get; set; }
        public string AppendData { get; set; }
    }
    #endregion
    #region 扫码交易字段说明
    /// <summary>
    /// 扫码交易字段说明  
    /// </summary>
    public class InPara_SM
    {
        /// <summary>
        /// As with InPara_YL, these names must match inParas_SM exactly for GetParaStr to find
        /// them.
        /// </summary>
        public string Pos_Id { get; set; }
        public string OperNo { get; set; }
        public string TranType { get; set; }
        public string TranAmt { get; set; }
        public string OrgDate { get; set; }
        public string OrgTraceNo { get; set; }
        public string OrgReferNo { get; set; }
        public string InputMode { get; set; }
        public string QRCodeInfo { get; set; }
        public string LrcData { get; set; }
        public string AppendData { get; set; }
    }
    #endregion
    #region 银联交易返回参数
    /// <summary>
    /// 银联交易返回参数 terminalId_终端号，merchanId_商户号
    /// </summary>
    public class OutPara_YL
    {
        /// <summary>
        /// GetParaInfo reads replies by slicing strings and does not fill this class.
        /// </summary>
        public string RespCode { get; set; }
        public string BankId { get; set; }
        public string CardNo { get; set; }
        public string TraceNo { get; set; }
        public string TranAmt { get; set; }
        public string RespName { get; set; }
        public string MerchanId { get; set; }
        public string TerminalId { get; set; }
        public string BatchNo { get; set; }
        public string Tran_rrn { get; set; }
        public string TranDate { get; set; }
        public string TranTimne { get; set; }
        public string QRRespInfo { get; set; }
        public string LrcData { get; set; }
        public string AppendData { get; set; }
    }
    #endregion
    #region 扫码交易返回参数
    /// <summary>
    /// 扫码交易返回参数 merchannid商户号，terminalid终端号
    /// </summary>
    public class OutPara_SM
    {
        public string RespCode { get; set; }
        public string TraceNo { get; set; }
        public string TranAmt { get; set; }
        public string RespName { get; set; }
        public string MerchanId { get; set; }
        public string TerminalId { get; set; }
        public string BatchNo { get; set; }
        public string Tran_rrn { get; set; }
        public string TranDate { get; set; }
        public string TranTimne { get; set; }
        public string QRRespInfo { get; set; }
        public string LrcData { get; set; }
        public string AppendData { get; set; }
    }
    #endregion
    #region 二维码退货查询的字段 .querying
    /// <summary>
    /// 二维码退货查询的字段 
    /// </summary>
    public class Response
    {
        /// <summary>
        /// 结果代码
        /// </summary>
        public string retcode { get; set; }
        /// <summary>
        /// 返回信息
        /// </summary>
        public string retmsg { get; set; }

        /// <summary>
        /// 交易状态
        /// </summary>
        public string orderstatus { get; set; }
        /// <summary>
        /// 交易金额
        /// </summary>
        public string transamount { get; set; }
        /// <summary>
        /// 商户号
        /// </summary>
        public string merchantno { get; set; }
        /// <summary>
        /// 终端号
        /// </summary>
        public string terminalno { get; set; }
        /// <summary>
        /// 批次号
        /// </summary>
        public string batchno { get; set; }
        /// <summary>
        /// 交易凭证号
        /// </summary>
        public string traceno { get; set; }
        /// <summary>
        /// 交易日期
        /// </summary>
        public string transtime { get; set; }
    }
    #endregion

    /// <summary>
    /// 商通软POS 银联输出参数实体类 （安徽银行）
    /// </summary>
    public class SoftPosAllPayEntity
    {
        /// <summary>
        /// 交易流水号
        /// </summary>
        public string FlowId { get; set; }
        /// <summary>
        /// 销售单号
        /// </summary>
        public string SheetId { get; set; }
        /// <summary>
        /// 发卡行代码
        /// </summary>
        public string BankId { get; set; }
        /// <summary>
        /// 账卡行
        /// </summary>
        public string CardNo { get; set; }
        /// <summary>
        /// 终端流水号
        /// </summary>
        public string TraceNo { get; set; }

        /// <summary>
        /// 交易金额
        /// </summary>
        public string TranAmt { get; set; }
        /// <summary>
        /// 商户编号
        /// </summary>
        public string MerchantId { get; set; }
        /// <summary>
        /// 终端编号
        /// </summary>
        public string TerminalId { get; set; }
        /// <summary>
        /// 批次号
        /// </summary>
        public string BatchNo { get; set; }
        /// <summary>
        /// 检索参考号
        /// </summary>
        public string Tran_rrn { get; set; }
        /// <summary>
        /// 交易日期
        /// </summary>
        public string TranDate { get; set; }

        /// <summary>
        /// 交易时间
        /// </summary>
        public string TranTime { get; set; }
        /// <summary>
        /// 授权号
        /// </summary>
        public string AuthNo { get; set; }

        /// <summary>
        /// 清算日期
        /// </summary>
        public string SettleDate { get; set; }
        /// <summary>
        /// 二维码返回内容
        /// </summary>
        public string QRRespInfo { get; set; }
    }
}
