/*
 * Connects a point-of-sale front end to a pluggable card or digital-currency terminal object. In
 * CS mode the request is read from the [UNIONPAY] section of an ini file, and the result is
 * written back to that same file, ending with union_rtn. In BS mode the caller passes the values
 * as arguments and gets the Km_UnionPayStrParm object back. OpenIni drives one run: load the
 * parameters, decrypt if needed, copy them into Km_UnionPayParm, validate, then let CallFunc pick
 * a terminal from Km_UnionPayFactory and dispatch on a one-letter trade code. In BS mode it also
 * patches the host's .config so assemblies are probed in a UnionDLL folder and Newtonsoft.Json
 * versions get codeBase entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using talmenex.Km_UnionPayAll;
using System.Runtime.InteropServices;

namespace talmenex
{
    public class Km_UnionPayFun
    {
        /// <summary>
        /// String-typed request and result values exchanged with the till. The CS path fills it
        /// from the ini file and writes it back there. The BS path hands the object itself back to
        /// the caller.
        /// </summary>
        public Km_UnionPayStrParm PayStrParm;
        /// <summary>
        /// Typed parameter set handed to the terminal object. OpenIni rebuilds it on every run, and
        /// CallFunc reads the terminal's results back out of it after the call.
        /// </summary>
        public Km_UnionPayParm UnionParm;
        /// <summary>
        /// Terminal object chosen by Km_UnionPayFactory, either in CallFunc or in the settings path
        /// of OpenIni. It stays null until one of those runs.
        /// </summary>
        public talmenex.Km_UnionPayAll.Km_UnionPayClass UnionPay;

        /// <summary>
        /// Set from PayStrParm.HandlePay in SetPayStrParm_Ini and used there to give focus back to
        /// the calling window.
        /// </summary>
        public IntPtr hwnd;
        /// <summary>
        /// Static, so it is shared by every instance. GetPayStrParm_Ini points it at kmjxc.ini
        /// under RunPath, and SetPayStrParm_Ini writes to whatever path it holds. In CS mode the
        /// read must therefore run before the write.
        /// </summary>
        public static string IniFileStr;
        /// <summary>
        /// Static copy of the union_printbak key. The value "1" makes CallFunc back up the receipt
        /// file after a printed run.
        /// </summary>
        public static string union_printbak;
        private Km_EvtatixUpload Evtatix_Uploader;

        /// <summary>
        /// When true, the amount and order number of sales and refunds arrive encrypted, and the
        /// result code, amount and card number leave encrypted. No code in this class sets it.
        /// </summary>
        public bool _AESFLAG;

        /// <summary>
        /// Created in OpenIni only when the AES flag is on and the trade type is A or B.
        /// SetPayStrParm_Ini encrypts with it under those same two conditions.
        /// </summary>
        private Km_UnionAES _aes;
        /// <summary>
        /// Set to true by GetPayStrParm_Bs and never cleared in this class.
        /// </summary>
        public bool BSFLAG;

        public const string ToolVer = "2022.09.30.1";  

        [DllImport("user32", EntryPoint = "EnableWindow", CharSet = CharSet.Auto)]
        public static extern int EnableWindow(IntPtr hwnd, bool bEnable);

        [DllImport("user32", EntryPoint = "SetForegroundWindow", CharSet = CharSet.Auto)]  //将窗口提到前台
        public static extern bool SetForegroundWindow(IntPtr hWnd);
        /// <summary>
        /// SetActiveWindow and SetForegroundWindow are called back to back in SetPayStrParm_Ini,
        /// both with the handle parsed from HandlePay.
        /// </summary>
        [DllImport("user32", EntryPoint = "SetActiveWindow", CharSet = CharSet.Auto)]
        public static extern bool SetActiveWindow(IntPtr hWnd);

        /// <summary>
        /// Only the two parameter objects and the uploader are created here. UnionPay, _aes and the
        /// static paths are filled in later by the methods that need them.
        /// </summary>
        public Km_UnionPayFun()
        {
            PayStrParm = new Km_UnionPayStrParm();
            UnionParm = new Km_UnionPayParm();
            Evtatix_Uploader = new Km_EvtatixUpload();
        }

        /// <summary>
        /// Loads a CS-mode request from the [UNIONPAY] section of kmjxc.ini under
        /// PayStrParm.RunPath, so RunPath must be set before this runs, as OpenIni does. Result
        /// keys from the last run are blanked before the request keys are read. Absent keys get
        /// defaults, for example print "1", debug "NO" and dc_use "0". The gmc_type and dc_type
        /// values are then cut down to their codes.
        /// </summary>
        public virtual void GetPayStrParm_Ini()
        {
            IniFileStr = System.IO.Path.Combine(PayStrParm.RunPath, "kmjxc.ini");

            Km_IniFile pos_inifile = new Km_IniFile(IniFileStr);


            // Result fields from the previous transaction are cleared first. A till that reads
            // them after a failed run then cannot pick up stale card or serial data.
            pos_inifile.IniWriteValue("UNIONPAY", "union_cardno", ""); //重置卡号
            pos_inifile.IniWriteValue("UNIONPAY", "union_orgserialno", ""); //重置返回的卡流水
            pos_inifile.IniWriteValue("UNIONPAY", "union_orgauthid", "");
            pos_inifile.IniWriteValue("UNIONPAY", "union_orgreferno", "");
            pos_inifile.IniWriteValue("UNIONPAY", "union_paydisflag", "");
            pos_inifile.IniWriteValue("UNIONPAY", "union_payCdtdis", "");
            pos_inifile.IniWriteValue("UNIONPAY", "union_PrintFile", "");
            pos_inifile.IniWriteValue("UNIONPAY", "union_CardType", "");
            pos_inifile.IniWriteValue("UNIONPAY", "union_msg", "");
            pos_inifile.IniWriteValue("UNIONPAY", "union_payMemo", "");

            PayStrParm.GmcType = pos_inifile.ReadString("UNIONPAY", "gmc_type", "");
            PayStrParm.UpCom = pos_inifile.ReadString("UNIONPAY", "up_com", "");

            PayStrParm.TradeType = pos_inifile.ReadString("UNIONPAY", "trade_type", "");
            PayStrParm.IsUplocal = pos_inifile.ReadString("UNIONPAY", "up_local", "");
            PayStrParm.IniFile = pos_inifile.ReadString("UNIONPAY", "union_inifile", "");
            PayStrParm.HandlePay = pos_inifile.ReadString("UNIONPAY", "union_handlepay", "");
            // union_print defaults to "1". CallFunc hands back the receipt file name only when
            // this is exactly "1".
            PayStrParm.Print = pos_inifile.ReadString("UNIONPAY", "union_print", "1");
            PayStrParm.CashNo = pos_inifile.ReadString("UNIONPAY", "union_cashno", "");
            PayStrParm.OperNo = pos_inifile.ReadString("UNIONPAY", "union_operno", "");
            PayStrParm.TradeAmount = pos_inifile.ReadString("UNIONPAY", "union_tradeamount", "");
            // These reads come after the reset above, so CardNo, OrgSerialNo, OrgAuthId,
            // OrgReferNo, PaydisFlag and PayCdtDis read keys that were just blanked, not the
            // previous result's values.
            PayStrParm.CardNo = pos_inifile.ReadString("UNIONPAY", "union_cardno", "");
            PayStrParm.OrgSerialNo = pos_inifile.ReadString("UNIONPAY", "union_orgserialno", "");
            PayStrParm.OrgAuthId = pos_inifile.ReadString("UNIONPAY", "union_orgauthid", "");
            PayStrParm.OrgReferNo = pos_inifile.ReadString("UNIONPAY", "union_orgreferno", "");
            PayStrParm.FlowNo = pos_inifile.ReadString("UNIONPAY", "union_flowno", "");
            PayStrParm.PaydisFlag = pos_inifile.ReadString("UNIONPAY", "union_paydisflag", "");
            PayStrParm.PayCdtDis = pos_inifile.ReadString("UNIONPAY", "union_payCdtdis", "");
            PayStrParm.MobilePay = pos_inifile.ReadString("UNIONPAY", "union_mobilePay", "");
            PayStrParm.ItemNo = pos_inifile.ReadString("UNIONPAY", "item_no", "");
            PayStrParm.ItemName = pos_inifile.ReadString("UNIONPAY", "item_name", "");
            PayStrParm.SaleQty = pos_inifile.ReadString("UNIONPAY", "item_qty", "");
            PayStrParm.SalePrice = pos_inifile.ReadString("UNIONPAY", "item_price", "");

            // union_debug defaults to "NO". Only the exact text "YES" makes OpenIni open the
            // settings form instead of running a trade.
            PayStrParm.Debug = pos_inifile.ReadString("UNIONPAY", "union_debug", "NO");
            PayStrParm.msg = "";
            PayStrParm.IsKeepTaskBar = pos_inifile.ReadString("UNIONPAY", "iskeeptaskbar", "0");

            // "CS" selects the ini-file path. SetPayStrParm_Ini writes back for any SystemType
            // other than "BS".
            PayStrParm.SystemType = "CS";

            union_printbak = pos_inifile.ReadString("UNIONPAY", "union_printbak", "0");

            PayStrParm.CustId = pos_inifile.ReadString("UNIONPAY", "custid", "");
            PayStrParm.BankName = pos_inifile.ReadString("UNIONPAY", "bank_name", "");
            PayStrParm.DCType = pos_inifile.ReadString("UNIONPAY", "dc_type", "");
            // dc_use defaults to "0". With that value CallFunc ignores the digital-currency type
            // and uses only gmc_type.
            PayStrParm.useDc = pos_inifile.ReadString("UNIONPAY", "dc_use", "0");

            PayStrParm.Version = pos_inifile.ReadString("UNIONPAY", "version", "");
            PayStrParm.KeyB = pos_inifile.ReadString("UNIONPAY", "testiv", "");

            PayStrParm.CardPay = pos_inifile.ReadString("UNIONPAY", "union_cardpay", "");
            PayStrParm.AuthCode = pos_inifile.ReadString("UNIONPAY", "union_authCode", "");
            // The scanned code is cleared as soon as it has been read, so it is used for one
            // transaction only.
            pos_inifile.IniWriteValue("UNIONPAY", "union_authCode", "");  //重置条码值，使用一次就要置空

            PayStrParm.SystemFlag = pos_inifile.ReadString("UNIONPAY", "union_systemflag", "");
            PayStrParm.TradeFlag = pos_inifile.ReadString("UNIONPAY", "union_tradeflag", "");

            // A gmc_type of "0" means no card terminal and becomes an empty string, which CallFunc
            // reports as unset. For example "03:abc" becomes "03".
            if (PayStrParm.GmcType != null && PayStrParm.GmcType != "" && PayStrParm.GmcType != "0")
            {
                // The value may look like "code:description". Only the part before the first colon
                // is kept. A colon at position 0 leaves the value unchanged.
                if (PayStrParm.GmcType.IndexOf(":") > 0)
                {
                    PayStrParm.GmcType = PayStrParm.GmcType.Substring(0, PayStrParm.GmcType.IndexOf(":"));
                }

                if (string.IsNullOrEmpty(pos_inifile.ReadString("pos", "banktype", "")))
                {
                    // The chosen bank type is written into [pos] banktype only if that key is
                    // still empty, so an existing value is never overwritten.
                    pos_inifile.IniWriteValue("pos", "banktype", PayStrParm.GmcType + ":自动填充");
                }
            }
            else
            {
                PayStrParm.GmcType = "";
            }

            // dc_type follows the same rules as gmc_type: empty or "0" becomes "", and otherwise
            // only the text before the first colon is kept.
            if (!string.IsNullOrEmpty(PayStrParm.DCType) && PayStrParm.DCType != "0")
            {
                if (PayStrParm.DCType.IndexOf(":") > 0)
                {
                    PayStrParm.DCType = PayStrParm.DCType.Substring(0, PayStrParm.DCType.IndexOf(":"));
                }
            }
            else
            {
                PayStrParm.DCType = "";
            }

            // The terminal's own ini path falls back to kmjxc.ini in the current directory when
            // union_inifile is blank or whitespace.
            if (string.IsNullOrWhiteSpace(PayStrParm.IniFile)) {
                PayStrParm.IniFile = System.IO.Path.Combine(Environment.CurrentDirectory, "kmjxc.ini");
            }

            //删除运行目录下的BouncyCastle.Crypto.dll
            if (System.IO.File.Exists(Environment.CurrentDirectory + @"\BouncyCastle.Crypto.dll"))
            {
                // Only the copy in the current directory is removed, and only if it exists. Errors
                // from File.Delete are not caught in this method.
                System.IO.File.Delete(Environment.CurrentDirectory + @"\BouncyCastle.Crypto.dll");
            }

        }


        /// <summary>
        /// BS-mode counterpart of reading the ini file. Terminal settings come in as arguments,
        /// result fields are reset to empty (PayCdtDis to "0"), and HandlePay is fixed at "0".
        /// Unlike GetPayStrParm_Ini, a gmc_type of "0" is kept here; GetPayType_Bs later reduces it
        /// to empty. BSFLAG is set at the end.
        /// </summary>
        public virtual void GetPayStrParm_Bs(string gmc_type,string up_com, string union_cashno, string union_operno, string union_inifile, string union_print, string union_debug,string union_mobilePay)
        {
            PayStrParm.GmcType = gmc_type;
            PayStrParm.UpCom = up_com;
            PayStrParm.IniFile = union_inifile;
            // HandlePay "0" would still parse as Int64 in SetPayStrParm_Ini, but in BS mode that
            // method returns before it reaches the handle.
            PayStrParm.HandlePay = "0";
            PayStrParm.Print = union_print;
            PayStrParm.CashNo = union_cashno;
            PayStrParm.OperNo = union_operno;
            PayStrParm.Debug = union_debug;
            PayStrParm.MobilePay = union_mobilePay;


            PayStrParm.SystemType = "BS";
            PayStrParm.msg = "";
            PayStrParm.CardNo = "";
            PayStrParm.OrgSerialNo = "";
            PayStrParm.OrgAuthId = "";
            PayStrParm.OrgReferNo = "";
            PayStrParm.FlowNo = "";
            PayStrParm.PaydisFlag = "";
            PayStrParm.PayCdtDis = "0";

            if (PayStrParm.GmcType != null && PayStrParm.GmcType != "")
            {
                if (PayStrParm.GmcType.IndexOf(":") > 0)
                {
                    PayStrParm.GmcType = PayStrParm.GmcType.Substring(0, PayStrParm.GmcType.IndexOf(":"));
                }
            }
            else
            {
                PayStrParm.GmcType = "";
            }

            // In BS mode the cash register value may carry "register*org". For "01*A12", CashNo
            // becomes "01" and JGNo becomes "A12". A '*' at position 0 is not split.
            if (PayStrParm.CashNo.IndexOf("*") > 0)
            {
                PayStrParm.JGNo = PayStrParm.CashNo.Substring(PayStrParm.CashNo.IndexOf("*") + 1, PayStrParm.CashNo.Length - PayStrParm.CashNo.IndexOf("*") - 1).Trim();
                PayStrParm.CashNo = PayStrParm.CashNo.Substring(0, PayStrParm.CashNo.IndexOf("*")).Trim();
            }
            else
            {
                PayStrParm.JGNo = "";
            }

            BSFLAG = true;

            Km_Log.WriteLog(string.Format("收银机号:{0} 机构号{1}", PayStrParm.CashNo, PayStrParm.JGNo),"", null);


        }

        /// <summary>
        /// Per-transaction BS setup, called by OpenIni. Trade type, amount and order number come
        /// from the caller, and result fields are reset. Printing is forced on and digital currency
        /// is forced off. Null item fields become empty strings before they are copied into
        /// UnionParm. RunPath is then resolved from the registry.
        /// </summary>
        public virtual void GetPayType_Bs(string trade_type, string union_tradeamount, string union_flowno)
        {
            PayStrParm.TradeType = trade_type;
            PayStrParm.HandlePay = "0";
            PayStrParm.TradeAmount = union_tradeamount;
            PayStrParm.FlowNo = union_flowno;
            PayStrParm.SystemType = "BS";
            PayStrParm.msg = "";
            PayStrParm.CardNo = "";
            PayStrParm.OrgSerialNo = "";
            PayStrParm.OrgAuthId = "";
            PayStrParm.OrgReferNo = "";
            PayStrParm.PaydisFlag = "";
            PayStrParm.PayCdtDis = "0";
            // Print and useDc are overwritten whatever an earlier call set. As a result, BS runs
            // hand back the terminal's receipt file name and never select the digital-currency
            // terminal in CallFunc.
            PayStrParm.Print = "1";
            PayStrParm.useDc = "0";

            if (string.IsNullOrEmpty(PayStrParm.ItemNo))
            {
                PayStrParm.ItemNo = "";
            }

            if (string.IsNullOrEmpty(PayStrParm.ItemName))
            {
                PayStrParm.ItemName = "";
            }

            if (string.IsNullOrEmpty(PayStrParm.SaleQty))
            {
                PayStrParm.SaleQty = "";
            }

            if (string.IsNullOrEmpty(PayStrParm.SalePrice))
            {
                PayStrParm.SalePrice = "";
            }

            // Same normalisation as in GetPayStrParm_Ini: empty or "0" becomes "", and a colon
            // suffix is cut off. DCType below keeps whatever an earlier call left in PayStrParm.
            if (PayStrParm.GmcType != null && PayStrParm.GmcType != "" && PayStrParm.GmcType != "0")
            {
                if (PayStrParm.GmcType.IndexOf(":") > 0)
                {
                    PayStrParm.GmcType = PayStrParm.GmcType.Substring(0, PayStrParm.GmcType.IndexOf(":"));
                }
            }
            else
            {
                PayStrParm.GmcType = "";
            }

            if (!string.IsNullOrEmpty(PayStrParm.DCType) && PayStrParm.DCType != "0")
            {
                if (PayStrParm.DCType.IndexOf(":") > 0)
                {
                    PayStrParm.DCType = PayStrParm.DCType.Substring(0, PayStrParm.DCType.IndexOf(":"));
                }
            }
            else
            {
                PayStrParm.DCType = "";
            }

            // GetRegValue can return a value cached by an earlier call instead of reading this
            // key; that method describes when.
            string posFulName = GetRegValue(@"Software\Wow6432Node\KM\WebPos", "posFullName");

            // RunPath becomes the folder that holds BravoVo.exe, without the trailing
            // backslash. If the name is not found, or the lookup returns empty, the current
            // directory is used.
            if (posFulName.ToUpper().IndexOf(@"BRAVOVO.EXE") > 0)
            {
                // The -1 drops the backslash before the executable name. This assumes the name is
                // not at the very start of the path.
                PayStrParm.RunPath = posFulName.Substring(0, posFulName.ToUpper().IndexOf(@"BRAVOVO.EXE") - 1);
            }

            if (string.IsNullOrWhiteSpace(PayStrParm.RunPath))
            {
                PayStrParm.RunPath = Environment.CurrentDirectory;
            }

        }


        /// <summary>
        /// Writes the result to [UNIONPAY] in kmjxc.ini for the CS till, then gives focus back to
        /// the calling window. It writes to the static IniFileStr, so GetPayStrParm_Ini must have
        /// run earlier in the process.
        /// </summary>
        public virtual void SetPayStrParm_Ini()
        {
            // In BS mode the till receives the returned PayStrParm object directly, so nothing is
            // written to the ini file.
            if (PayStrParm.SystemType == "BS")
            {
                return;
            }

            Km_IniFile pos_inifile = new Km_IniFile(IniFileStr);


            // These locals start as plain text and are replaced only when the AES branch below
            // encrypts them.
            string union_rtn = PayStrParm.Rtn.ToString();
            string union_tradeamount = PayStrParm.TradeAmount;
            string union_cardno = PayStrParm.CardNo;

            // Under the AES flag, only the result code, amount and card number of sales (A) and
            // refunds (B) are encrypted. Empty amount or card values are written as plain empty
            // strings.
            if (_AESFLAG)
            {
                if (PayStrParm.TradeType == "A" || PayStrParm.TradeType == "B")
                {
                    _aes.AES_Encryptcbc(PayStrParm.Rtn.ToString(), out union_rtn);

                    
                    if (!string.IsNullOrEmpty(PayStrParm.TradeAmount))
                    {
                        _aes.AES_Encryptcbc(PayStrParm.TradeAmount, out union_tradeamount);
                    }

                    if (!string.IsNullOrEmpty(PayStrParm.CardNo))
                    {
                        _aes.AES_Encryptcbc(PayStrParm.CardNo, out union_cardno);
                    }

                }
            }

            // Request keys are written back as well. Under AES, the amount goes back encrypted,
            // and after a successful decrypt the order number goes back as the plain
            // PayStrParm.FlowNo.
            pos_inifile.IniWriteValue("UNIONPAY", "trade_type", PayStrParm.TradeType);
            pos_inifile.IniWriteValue("UNIONPAY", "up_local", PayStrParm.IsUplocal);
            pos_inifile.IniWriteValue("UNIONPAY", "union_inifile", PayStrParm.IniFile);
            pos_inifile.IniWriteValue("UNIONPAY", "union_handlepay", PayStrParm.HandlePay);
            pos_inifile.IniWriteValue("UNIONPAY", "union_print", PayStrParm.Print);
            pos_inifile.IniWriteValue("UNIONPAY", "union_cashno", PayStrParm.CashNo);
            pos_inifile.IniWriteValue("UNIONPAY", "union_operno", PayStrParm.OperNo);
            pos_inifile.IniWriteValue("UNIONPAY", "union_tradeamount", union_tradeamount);
            pos_inifile.IniWriteValue("UNIONPAY", "union_cardno", union_cardno);
            pos_inifile.IniWriteValue("UNIONPAY", "union_orgserialno", PayStrParm.OrgSerialNo);
            pos_inifile.IniWriteValue("UNIONPAY", "union_orgauthid", PayStrParm.OrgAuthId);
            pos_inifile.IniWriteValue("UNIONPAY", "union_orgreferno", PayStrParm.OrgReferNo);

            pos_inifile.IniWriteValue("UNIONPAY", "union_flowno", PayStrParm.FlowNo);
            pos_inifile.IniWriteValue("UNIONPAY", "union_paydisflag", PayStrParm.PaydisFlag);
            pos_inifile.IniWriteValue("UNIONPAY", "union_payCdtdis", PayStrParm.PayCdtDis);

            pos_inifile.IniWriteValue("UNIONPAY", "union_PrintFile", PayStrParm.PrintFilename);
            pos_inifile.IniWriteValue("UNIONPAY", "union_CardType", PayStrParm.CardType);
            pos_inifile.IniWriteValue("UNIONPAY", "union_msg", PayStrParm.msg);
            pos_inifile.IniWriteValue("UNIONPAY", "union_payMemo", PayStrParm.PayMemo);
            // union_tradeflag is cleared on every CS write, so a flag set by the till applies to
            // one run only.
            pos_inifile.IniWriteValue("UNIONPAY", "union_tradeflag", "");


            // HandlePay holds the caller's window handle as a decimal number. It is parsed as
            // Int64 so that 64-bit handles fit. A non-numeric value throws here, before union_rtn
            // is written.
            hwnd = new IntPtr(Convert.ToInt64(PayStrParm.HandlePay));
            SetActiveWindow(hwnd);
            SetForegroundWindow(hwnd);

            // union_rtn is written last. Any fields the till reads after seeing this value are
            // already in the file by then.
            pos_inifile.IniWriteValue("UNIONPAY", "union_rtn", union_rtn);
        }

        /// <summary>
        /// Main entry for one run. BS mode takes its values from the arguments, while CS mode
        /// ignores them and reads the ini file, decrypting if needed. Both paths then build
        /// UnionParm, set the log and working directories, and either open the settings form or run
        /// the trade through CallFunc. Early failures set Rtn = -1, and every return path writes
        /// the result through SetPayStrParm_Ini first.
        /// </summary>
        public Km_UnionPayStrParm OpenIni(string SystemType, string trade_type, string union_tradeamount, string union_flowno)
        {
            
            if (SystemType == "BS")
            {
                GetPayType_Bs(trade_type, union_tradeamount, union_flowno);
            }
            else
            {
                // RunPath is set before GetPayStrParm_Ini because that method builds the ini path
                // from it.
                PayStrParm.RunPath = Environment.CurrentDirectory;
                GetPayStrParm_Ini();

                // Under the AES flag, the amount and order number of sales and refunds arrive
                // encrypted. A decrypt result of 0 aborts with Rtn = -1, and that result is
                // written back to the ini file.
                if (_AESFLAG)
                {
                    if (PayStrParm.TradeType == "A" || PayStrParm.TradeType == "B")
                    {
                        // A new AES helper is made for each run. SetPayStrParm_Ini later reuses
                        // this same instance to encrypt the result.
                        _aes = new Km_UnionAES();

                        string aes_trade_amount;
                        if (_aes.AES_Decryptcbc(PayStrParm.TradeAmount, out aes_trade_amount) == 0)
                        {
                            PayStrParm.msg = "银联接口解析金额异常!";
                            PayStrParm.Rtn = -1;
                            SetPayStrParm_Ini();
                            return PayStrParm;
                        }

                        string aes_flow_no;
                        if (_aes.AES_Decryptcbc(PayStrParm.FlowNo, out aes_flow_no) == 0)
                        {
                            PayStrParm.msg = "银联接口解析订单号异常!";
                            PayStrParm.Rtn = -1;
                            SetPayStrParm_Ini();
                            return PayStrParm;
                        }

                        // Both values are replaced only after both decrypts succeed. If either
                        // decrypt fails, PayStrParm keeps the encrypted strings when the failure
                        // result is written back.
                        PayStrParm.TradeAmount = aes_trade_amount;
                        PayStrParm.FlowNo = aes_flow_no;
                    }
                }

            }

            // Copied to a local because the function form below may replace it, while
            // PayStrParm.TradeType keeps the requested value for the write-back.
            string tradeType = PayStrParm.TradeType;



            // A new object is made per run, so no terminal output from a previous call carries
            // over into this one.
            UnionParm = new Km_UnionPayParm();
            UnionParm.CardType = PayStrParm.GmcType;                        
            UnionParm.CashNo = PayStrParm.CashNo;
            UnionParm.OperNo = PayStrParm.OperNo;
            UnionParm.SaleMoney = ConverHelper.ToDouble(PayStrParm.TradeAmount);
            UnionParm.FlowNo = PayStrParm.FlowNo;
            UnionParm.JGNo = PayStrParm.JGNo;
            // The full order number is kept in LongFlowNo before it is shortened.
            UnionParm.LongFlowNo = UnionParm.FlowNo;

            //小票号截取
            if (UnionParm.FlowNo.Length > 6) {
                // For example, the order number "ABC1234567" (10 characters) becomes "00" + "4567"
                // = "004567". Values of six characters or fewer pass through unchanged.
                UnionParm.FlowNo = "00" + UnionParm.FlowNo.Substring(UnionParm.FlowNo.Length - 4, 4);
            }

            // AppDir is RunPath: the host folder found in the registry in BS mode, or the current
            // directory in CS mode.
            UnionParm.AppDir = PayStrParm.RunPath;
            UnionParm.UpCom = PayStrParm.UpCom;

            // An empty MobilePay becomes "0", which the authorisation check further down then
            // rejects.
            if (string.IsNullOrEmpty(PayStrParm.MobilePay))
            {
                PayStrParm.MobilePay = "0";
            }

            int tmpmobile;
            // Anything that is not an integer counts as 0, so the authorisation check below
            // rejects it and the int.Parse there cannot throw.
            if (!int.TryParse(PayStrParm.MobilePay, out tmpmobile))
            {
                PayStrParm.MobilePay = "0";
            }

            UnionParm.MobilePay = PayStrParm.MobilePay;
            UnionParm.Debug = PayStrParm.Debug;
            UnionParm.ItemNo = PayStrParm.ItemNo;
            UnionParm.ItemName = PayStrParm.ItemName;
            UnionParm.SaleQty = PayStrParm.SaleQty;
            UnionParm.SalePrice = PayStrParm.SalePrice;
            UnionParm.DcType = PayStrParm.DCType;
            UnionParm.useDc = PayStrParm.useDc;
            UnionParm.CardPay = PayStrParm.CardPay;
            UnionParm.AuthCode = PayStrParm.AuthCode;
            // CodeType is derived only for a non-blank scanned code. Otherwise it keeps the value
            // the new UnionParm started with.
            if (!string.IsNullOrWhiteSpace(UnionParm.AuthCode))
            {
                UnionParm.CodeType = talmenex.Helper.CommonHelper.GetAuthCodeType(UnionParm.AuthCode);
            }
            UnionParm.TradeFlag = PayStrParm.TradeFlag;


            // The scanned code never reaches the log; when present it is shown as six asterisks.
            string log_info = "gmc_type=" + PayStrParm.GmcType + ",trade_amount=" + PayStrParm.TradeAmount + ",trade_type=" + PayStrParm.TradeType + ",print=" + PayStrParm.Print + ",mobile=" + PayStrParm.MobilePay + ",flowno=" + PayStrParm.FlowNo + ",AuthCode=" + (string.IsNullOrEmpty(PayStrParm.AuthCode) ? "" : "******");

            
            // Both loggers are pointed at the application folder before any further logging in
            // this run.
            Km_Log.AppDir = UnionParm.AppDir;
            KM_EvtatixLog.AppDir = UnionParm.AppDir;

            Km_Log.WriteLog("UnionPay", "当前路径:" + Km_Log.AppDir, null);

            // The working directory is switched to the application folder, so relative paths used
            // by the terminal libraries resolve there.
            if (!string.IsNullOrEmpty(Km_Log.AppDir))
            {
                System.IO.Directory.SetCurrentDirectory(Km_Log.AppDir);
            }
            else Km_Log.AppDir = "C:\\";

            // With an empty AppDir the working directory stays as it was, and the log folder falls
            // back to the root of drive C.
            Km_Log.WriteLog("UnionPay", "运行路径:" + Environment.CurrentDirectory, null);


            if (SystemType == "BS")
            {
                // BS mode checks and patches the host .config on every run. Unlike UinonList, this
                // call shows no message when the file changes.
                BS_CheckExeConfig();
            }
            Km_Log.WriteLog("UnionPay", log_info, null);

            // Debug mode or the SETUP trade type opens the settings form instead of running a
            // transaction. For the one custid shown, an upload then also runs with a zero amount.
            if (PayStrParm.Debug == "YES" || tradeType.ToUpper() == "SETUP")
            {
                // The settings form runs modally. After it closes, the method still ends with the
                // write-back below, leaving Rtn as it was.
                Km_UnionPayForm SetUnionPayForm = new Km_UnionPayForm();
                SetUnionPayForm.ShowDialog();

                if (PayStrParm.CustId == "04091778") {
                    if ( PayStrParm.GmcType != "" && PayStrParm.GmcType != "0") {
                        // Only the function type and display name are taken from this terminal
                        // object for the upload; no terminal method is called.
                        UnionPay = Km_UnionPayFactory.GetInstance(PayStrParm.GmcType, null);
                        PayStrParm.funType = UnionPay.funType;
                        PayStrParm.TradeAmount = "0.00";
                        PayStrParm.GmcTypeName = Km_UnionPayFactory.GetUnionTypeName(UnionPay);
                    
                    
                    }

                    Evtatix_Uploader.startupload(PayStrParm);
                }

                



            }

            else
            {

                // When no trade type is given, the user picks a function from a form. The Chinese
                // menu text maps to the same letter codes used by CallFunc. An unmatched choice is
                // passed through unchanged and falls through CallFunc's switch without acting.
                if (tradeType == null || tradeType == "")
                {
                    Km_UnionCheckBankForm CheckBankForm = new Km_UnionCheckBankForm();
                    CheckBankForm.ShowDialog();
                    tradeType = CheckBankForm.Returns;

                    // For example, choosing 结算 sets tradeType to "D", which CallFunc dispatches to
                    // UnionPay_Settle.
                    switch (tradeType)
                    {
                        case "签到":
                            tradeType = "G";
                            break;
                        case "查询余额":
                            tradeType = "E";
                            break;
                        case "结算":
                            tradeType = "D";
                            break;
                        case "重打印":
                            tradeType = "F";
                            break;
                        case "撤消交易":
                            tradeType = "C";
                            break;
                        case "前台查询流水交易":
                            tradeType = "H";
                            break;
                        case "下载密钥":
                            tradeType = "I";
                            break;
                        case "下载AID":
                            tradeType = "J";
                            break;
                        case "参数设置":
                            tradeType = "K";
                            break;
                        case "重打印某一笔交易":
                            tradeType = "L";
                            break;
                        case "第三方支付参数配置":
                            tradeType = "P";
                            break;


                    }
                }
                // MobilePay must be a positive integer. Zero or a negative value means the
                // interface is not authorised.
                if ((int.Parse(UnionParm.MobilePay)) <= 0)
                {
                    PayStrParm.msg = "银联接口未授权!";
                    PayStrParm.Rtn = -1;
                    SetPayStrParm_Ini();
                    Km_Log.WriteLog(PayStrParm.msg, "", null);
                    return PayStrParm;
                }

                // A SaleMoney whose text form is longer than 15 characters is rejected as an
                // abnormal amount before any terminal is called.
                if ((UnionParm.SaleMoney.ToString()).Length > 15)
                {
                    PayStrParm.msg = "银联交易金额异常:" + UnionParm.SaleMoney.ToString() + ",请确认交易金额！";
                    PayStrParm.Rtn = -1;
                    SetPayStrParm_Ini();
                    Km_Log.WriteLog(PayStrParm.msg, "", null);
                    return PayStrParm;

                }

                Km_Log.WriteLog("UnionPay", "功能调用", null);
                // The string CallFunc returns is not kept. Its results reach the caller through
                // PayStrParm, which the write-back below saves.
                CallFunc(tradeType);


            }


            Km_Log.WriteLog("UnionPay", "返回ini信息", null);
            SetPayStrParm_Ini();

            return PayStrParm;


        }


        /// <summary>
        /// Overload for BS callers that also carry a customer id, bank name and scanned code. In CS
        /// mode, or with a null otherparm, it behaves exactly like the four-argument OpenIni.
        /// </summary>
        public Km_UnionPayStrParm OpenIni(string SystemType, string trade_type, string union_tradeamount, string union_flowno
            ,Km_UnionPayStrParm otherparm)
        {

            // In BS mode, the customer id, bank name and scanned code from the caller's parameters
            // are copied in before the shared overload runs.
            if (SystemType == "BS" && otherparm != null)
            {

                PayStrParm.CustId = otherparm.CustId;
                PayStrParm.BankName = otherparm.BankName;
                PayStrParm.AuthCode = otherparm.AuthCode;
            }

            return OpenIni(SystemType, trade_type, union_tradeamount, union_flowno);
        }


        /// <summary>
        /// Picks a terminal and runs one function by letter code, then copies the results from
        /// UnionParm into PayStrParm. Configuration problems return early with Rtn = 0 and a
        /// message. Otherwise Rtn takes the terminal's return value. The returned string is only a
        /// readable summary.
        /// </summary>
        public string CallFunc(string func)
        {

            int rtn = 0;
            string returnval = "";

            // With no card terminal set and digital currency off, the call returns with Rtn = 0
            // and a message. Rtn = 0 here means "nothing done", not an error code.
            if (PayStrParm.GmcType == "" && PayStrParm.useDc== "0")
            {
                returnval = "没有设置银联接口，gmc_type=" + PayStrParm.GmcType;
                Km_Log.WriteLog("UnionPay", "没有设置银联接口，gmc_type=" + PayStrParm.GmcType, null);
                PayStrParm.msg = returnval;
                PayStrParm.Rtn = 0;
                return returnval;
            }
            else if (PayStrParm.GmcType == "" && PayStrParm.DCType == "" && PayStrParm.useDc == "1")
            {
                returnval = "没有设置银联接口或数币接口";
                Km_Log.WriteLog("UnionPay", "没有设置银联接口或数币接口", null);
                PayStrParm.msg = returnval;
                PayStrParm.Rtn = 0;
                return returnval;
            }
            


            Km_Log.WriteLog("UnionPay", "实例化获取银联接口对象!", null);

            // dcflag stays false unless useDc is "1", so otherwise the card terminal from gmc_type
            // is used.
            bool dcflag = false;
            // With digital currency enabled, whichever single interface is configured is used. If
            // both are set, the user chooses. An empty choice cancels with Rtn = 0.
            if (PayStrParm.useDc == "1")
            {
                if (PayStrParm.GmcType == "" && PayStrParm.DCType != "")
                {
                    dcflag = true;
                }
                else if (PayStrParm.GmcType != "" && PayStrParm.DCType == "")
                {
                    dcflag = false;
                }
                else
                {
                    // Both types are set here. A Returns text of 数字人民币交易 picks the
                    // digital-currency terminal, and any other non-empty text picks the card
                    // terminal.
                    FrmIsDC isdc = new FrmIsDC();
                    isdc.ShowDialog();

                    if (isdc.Returns == "")
                    {
                        PayStrParm.msg = "用户交易取消";
                        PayStrParm.Rtn = 0;
                        // returnval is still empty at this point, so the caller gets an empty
                        // string along with the cancel message.
                        return returnval;
                    }
                    else if (isdc.Returns == "数字人民币交易")
                    {
                        dcflag = true;
                    }
                    else { dcflag = false; }
                }

            }
                
            if (dcflag)
            {
                // On the digital-currency path, GmcTypeName and funType are left untouched.
                UnionPay = Km_UnionPayFactory.GetDCInstance(PayStrParm.DCType);
            }
            else
            {
                UnionPay = Km_UnionPayFactory.GetInstance(PayStrParm.GmcType, null);
                // The name and function type are written through Km_UnionCommon.km_payfun. This is
                // a different reference from this instance unless that field points back here.
                Km_UnionCommon.km_payfun.PayStrParm.GmcTypeName = Km_UnionPayFactory.GetUnionTypeName(UnionPay);
                Km_UnionCommon.km_payfun.PayStrParm.funType = UnionPay?.funType;
            }


            Km_Log.WriteLog("UnionPay", "实例化获取银联接口对象完成!" + Km_UnionPayFactory.Returns.ToString(), null);

            // Km_UnionPayFactory.Returns reports whether the last factory call found a terminal. A
            // blank func returns silently without setting a message.
            if (Km_UnionPayFactory.Returns != 1)
            {
                if (func != "")
                {
                    returnval = "银联接口设定不正确";
                    PayStrParm.Rtn = 0;
                    PayStrParm.msg = returnval;
                    Km_Log.WriteLog("UnionPay", "银联接口设定不正确", null);
                }
                return returnval;
            }

            // The terminal's UnionPay_CheckNetFramework must return 1 before any trade runs.
            // Otherwise the message it left in UnionParm.msg is returned with Rtn = 0.
            if (UnionPay.UnionPay_CheckNetFramework(UnionParm) != 1)
            {
                returnval = UnionParm.msg;
                PayStrParm.msg = returnval;
                PayStrParm.Rtn = 0;
                Km_Log.WriteLog("UnionPay",returnval, null);
                return returnval;
            }

            // RetType is cleared before every dispatch, so a value from an earlier call on the
            // same UnionParm cannot be read as this call's.
            UnionParm.RetType = "";
            // A letter not listed here leaves rtn at 0, but the result copy after the switch still
            // runs with whatever UnionParm holds.
            switch (func)
            {
                case "A":
                    Km_Log.WriteLog("UnionPay", "开始消费", null);
                    rtn = UnionPay.UnionPay_Sale(UnionParm);
                    Km_Log.WriteLog("UnionPay", "完成消费"+rtn.ToString(), null);
                    // Only a successful sale (rtn 1) triggers the upload. Other trade types never
                    // upload here.
                    if (rtn == 1)
                    {
                        // At this point PayStrParm still holds the request values. The terminal's
                        // results are copied into it only after the switch.
                        Evtatix_Uploader.startupload(PayStrParm);
                    }
                    
                    break;
                case "B":
                    rtn = UnionPay.UnionPay_Return(UnionParm);
                    break;
                case "C":
                    rtn = UnionPay.UnionPay_Recall(UnionParm);
                    break;
                case "D":
                    rtn = UnionPay.UnionPay_Settle(UnionParm);
                    break;
                case "F":
                    rtn = UnionPay.UnionPay_Reprint(UnionParm);
                    break;
                case "E":
                    rtn = UnionPay.UnionPay_Balance(UnionParm);
                    break;
                case "G":
                    rtn = UnionPay.UnionPay_Signin(UnionParm);
                    break;
                case "H":
                    rtn = UnionPay.UnionPay_Search_Sale(UnionParm);
                    break;
                case "I":
                    rtn = UnionPay.UnionPay_DownKey(UnionParm);
                    break;
                case "J":
                    rtn = UnionPay.UnionPay_DownAid(UnionParm);
                    break;
                case "K":
                    rtn = UnionPay.UnionPay_Config(UnionParm);
                    break;
                case "L":
                    // For card type "D", the reprint only runs when the flow number form returns a
                    // non-empty value. Otherwise rtn stays 0.
                    if (UnionParm.CardType == "D")
                    {
                        Km_UnionFlownoForm flownoform = new Km_UnionFlownoForm();
                        flownoform.ShowDialog();
                        UnionParm.UnionFlowno = flownoform.Returns;

                        if (UnionParm.UnionFlowno.Length > 0)
                        {
                            rtn = UnionPay.UnionPay_Reprint_Anyone(UnionParm);
                        }
                    }
                    else
                    {
                        rtn = UnionPay.UnionPay_Reprint_Anyone(UnionParm);
                    }
                    break;
                case "P":
                    rtn = UnionPay.UnionPay_ParmSet(UnionParm);
                    break;
            }

            

            // Rtn is the terminal's raw return value; case A treats 1 as success.
            PayStrParm.Rtn = rtn;
            // The receipt file name is passed back only when printing is enabled. With
            // union_printbak = 1, a copy of that receipt is also kept.
            if (PayStrParm.Print == "1")
            {
                PayStrParm.PrintFilename = UnionParm.PrintFile;
                //备份打印小票
                if (union_printbak == "1")
                {
                    Km_Log.CopyFiles(PayStrParm.PrintFilename);
                }
            }
            else
            {
                PayStrParm.PrintFilename = "";
            }

            PayStrParm.PaydisFlag = UnionParm.DisFlag;
            // The discount amount is always returned with two decimals. For example, 3.5 becomes
            // "3.50".
            PayStrParm.PayCdtDis = UnionParm.DisAmt.ToString("f2");
            // The amount is read back from SaleMoney, so any change the terminal made reaches the
            // till. It uses default double formatting, so 12.50 comes back as "12.5".
            PayStrParm.TradeAmount = UnionParm.SaleMoney.ToString();
            PayStrParm.CardNo = UnionParm.CardNo;          
            PayStrParm.msg = UnionParm.msg;
            PayStrParm.PayMemo = UnionParm.PayMemo;

            PayStrParm.PayInfo = UnionParm.PayInfo;
            Km_Log.WriteLog("UnionPay", "as_func=" + func + ",rtn=" + rtn, null);

            Km_Log.WriteLog("UnionPay", "返回值：" + rtn + "，交易金额：" + PayStrParm.TradeAmount + "，交易卡号：" + PayStrParm.CardNo, null);
            Km_Log.WriteLog("UnionPay", "打印文件:" + PayStrParm.PrintFilename, null);
            returnval = "返回值：" + rtn + "，交易金额：" + PayStrParm.TradeAmount + "，交易卡号：" + PayStrParm.CardNo;

            return returnval;
        }

        /// <summary>
        /// Returns the card terminal types the factory offers. It first makes sure the host's
        /// .config has the probing and binding entries.
        /// </summary>
        public List<string> UinonList()
        {

            // A return of 1 means the host config was just changed. It only takes effect after the
            // host restarts, so the user is told to log in again.
            if (BS_CheckExeConfig() == 1)
            {
                System.Windows.Forms.MessageBox.Show("首次配置文件初始化完成，请重新登录前台！", "通用银联接口");
            }
            return Km_UnionPayFactory.GetUnionTypeList();
            
        }

        /// <summary>
        /// Returns the digital-currency terminal types from the factory. No config check is made
        /// here.
        /// </summary>
        public List<string> DCList()
        {
            return Km_UnionPayFactory.GetDCTypeList();

        }

        /// <summary>
        /// Reads regKey under regPath in HKEY_LOCAL_MACHINE and caches the result as UnionPath
        /// under the fixed subkey created below. Once the cache holds non-blank text, that text is
        /// returned on every later call, whatever path and key are passed. A missing or blank cache
        /// triggers a fresh read, trying regPath first and then regPath without \Wow6432Node.
        /// </summary>
        public static string GetRegValue(string regPath, string regKey)
        {
            string returnValue = "";
            Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine;
            // CreateSubKey makes sure the cache key exists, so regkey below is not null. Both
            // opens request write access so the cache can be updated.
            key.CreateSubKey("software\\unionpay");
            Microsoft.Win32.RegistryKey regkey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"software\unionpay", true);
            // regkey2 is null when the path does not exist, as on a 32-bit system that has no
            // Wow6432Node branch.
            Microsoft.Win32.RegistryKey regkey2 = key.OpenSubKey(regPath, true);

            try
            {
                // On the first run there is no UnionPath, so the value is fetched directly.
                if (regkey.GetValue("UnionPath") == null)//第一次运行时无unionpath，直接获取
                {
                    if (regkey2 == null) //为空时去掉64位系统特有的位置再取
                    {
                        // For example, Software\Wow6432Node\X becomes Software\X.
                        regPath = regPath.Replace(@"\Wow6432Node", "");
                        Microsoft.Win32.RegistryKey regkey3 = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(regPath, true);
                        if (regkey3 == null)
                        {
                            return "";

                        }
                        else
                        {
                            // If the key exists but has no such value, GetValue returns null and
                            // ToString throws. The empty catch then returns the empty string.
                            returnValue = regkey3.GetValue(regKey).ToString();
                        }
                    }
                    else
                    {
                        returnValue = regkey2.GetValue(regKey).ToString();
                    }

                    // The value is cached even when empty. An empty cache is read again on the
                    // next call by the else branch.
                    regkey.SetValue("UnionPath", returnValue);
                }
                else
                {
                    // The cached path wins: regPath and regKey are consulted only when the cached
                    // text is blank.
                    returnValue = regkey.GetValue("UnionPath").ToString();
                    if (string.IsNullOrWhiteSpace(returnValue))
                    {
                        if (regkey2 == null) //为空时去掉64位系统特有的位置再取
                        {
                            regPath = regPath.Replace(@"\Wow6432Node", "");
                            Microsoft.Win32.RegistryKey regkey3 = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(regPath, true);
                            if (regkey3 == null)
                            {
                                return "";

                            }
                            else
                            {
                                returnValue = regkey3.GetValue(regKey).ToString();
                            }
                        }
                        else
                        {
                            returnValue = regkey2.GetValue(regKey).ToString();
                        }

                        regkey.SetValue("UnionPath", returnValue);
                    }
                }
            }
            catch
            {
            }
            return returnValue;
        }

        /// <summary>
        /// Finds the host's .config file next to the running executable, trying BravoVo first
        /// and then K.WindowShell. It returns 1 only if probing or binding entries were added, and
        /// 0 if neither file exists.
        /// </summary>
        private int BS_CheckExeConfig()
        {
            string posconfig = "";
            // Application.StartupPath is the folder of the running executable, so the .config
            // checked belongs to the host process. If both files exist, only the first is patched.
            if (System.IO.File.Exists(System.Windows.Forms.Application.StartupPath + @"\BravoVo.exe.Config"))
            {
                posconfig = System.Windows.Forms.Application.StartupPath + @"\BravoVo.exe.Config";
            }
            else if (System.IO.File.Exists(System.Windows.Forms.Application.StartupPath + @"\K.WindowShell.exe.Config"))
            {
                posconfig = System.Windows.Forms.Application.StartupPath + @"\K.WindowShell.exe.Config";

            }
            else {
                posconfig = "";
            
            }

            if (posconfig != "")
            {
                return CheckBravoVo(posconfig);
            }

            return 0 ;
        }

        private int CheckBravoVo(string posconfig)
        {
            Km_Log.WriteLog("开始检查产品配置文件", "", null);
            System.Xml.XmlDocument docprobing = new System.Xml.XmlDocument();
            // Setting XmlResolver to null stops external DTDs and entities in the config from
            // being fetched while it loads.
            docprobing.XmlResolver = null;
            // Load sits outside the try, so a missing or malformed file throws to the caller
            // instead of returning 0.
            docprobing.Load(posconfig);          //POS

            int fixflag = 0;
            #region  修改配置文件探测路径
            try
            {
                // If the root element is not configuration, this is null and the next lookup
                // throws. The catch below turns that into a return of 0.
                System.Xml.XmlNode configuration = docprobing.SelectSingleNode("configuration");
                System.Xml.XmlNode runtime = configuration.SelectSingleNode("runtime");
                System.Xml.XmlNamespaceManager xmlnsp = new System.Xml.XmlNamespaceManager(docprobing.NameTable);
                xmlnsp.AddNamespace("my", "urn:schemas-microsoft-com:asm.v1");
                if (runtime == null)
                {
                    runtime = docprobing.CreateElement("runtime");
                    configuration.AppendChild(runtime);
                    fixflag = 1;
                }
                // assemblyBinding and probing live in the asm.v1 namespace. An unprefixed query
                // would not find them, so the "my" prefix is needed.
                System.Xml.XmlNode assemblyBinding = runtime.SelectSingleNode("my:assemblyBinding", xmlnsp);
                if (assemblyBinding == null)
                {
                    // Created in the asm.v1 namespace taken from the manager, so later my: queries
                    // find it.
                    assemblyBinding = docprobing.CreateNode(System.Xml.XmlNodeType.Element, "assemblyBinding", xmlnsp.LookupNamespace("my"));
                    runtime.AppendChild(assemblyBinding);
                    fixflag = 1;
                }
                System.Xml.XmlNode probing = assemblyBinding.SelectSingleNode("my:probing", xmlnsp);
                if (probing == null)
                {
                    System.Xml.XmlElement x_probing = docprobing.CreateElement("probing", xmlnsp.LookupNamespace("my"));
                    System.Xml.XmlAttribute x_privatepath = docprobing.CreateAttribute("privatePath");
                    x_privatepath.InnerText = "UnionDLL";
                    x_probing.SetAttributeNode(x_privatepath);

                    assemblyBinding.AppendChild(x_probing);
                    fixflag = 1;
                }
                else
                {
                    System.Xml.XmlElement p_probing = (System.Xml.XmlElement)probing;
                    if (!p_probing.HasAttribute("privatePath"))
                    {
                        System.Xml.XmlAttribute x_privatepath = docprobing.CreateAttribute("privatePath");
                        x_privatepath.InnerText = "UnionDLL";
                        p_probing.SetAttributeNode(x_privatepath);
                        fixflag = 1;
                    }
                    else
                    {
                        string privatepath = p_probing.GetAttribute("privatePath");
                        // The UnionDLL folder is appended to any existing probing paths rather
                        // than replacing them. For example, "" + ";UnionDLL" becomes "UnionDLL"
                        // after TrimStart, and "lib" becomes "lib;UnionDLL".
                        if (!privatepath.Contains("UnionDLL"))
                        {
                            privatepath =  privatepath + ";UnionDLL";
                            privatepath=privatepath.TrimStart(';');
                            p_probing.SetAttribute("privatePath", privatepath);
                            fixflag = 1;
                        }
                    }
                }

                //修改后对dependentAssembly节点重新读取，下同
                List<string> dllversions = new List<string>();

                // Only dependentAssembly nodes directly under this assemblyBinding are read.
                System.Xml.XmlNodeList dependentAssemblys = assemblyBinding.SelectNodes("my:dependentAssembly", xmlnsp);
                if (dependentAssemblys != null)
                {
                    foreach (System.Xml.XmlNode item in dependentAssemblys)
                    {
                        System.Xml.XmlNode assemblyIdentity = item.SelectSingleNode("my:assemblyIdentity", xmlnsp);
                        if (assemblyIdentity != null)
                        {
                            System.Xml.XmlElement p_assemblyIdentity = (System.Xml.XmlElement)assemblyIdentity;
                            if (p_assemblyIdentity.HasAttribute("name"))
                            {
                                string pt = "";
                                if (p_assemblyIdentity.HasAttribute("publicKeyToken"))
                                {
                                    pt = p_assemblyIdentity.GetAttribute("publicKeyToken");
                                }
                                System.Xml.XmlNodeList codebases = item.SelectNodes("my:codeBase", xmlnsp);
                                if (codebases != null && codebases.Count > 0)
                                {
                                    foreach (System.Xml.XmlNode item2 in codebases)
                                    {
                                        if (item2 != null)
                                        {
                                            System.Xml.XmlElement p_item2 = (System.Xml.XmlElement)item2;
                                            if (p_item2.HasAttribute("version"))
                                            {
                                                dllversions.Add(string.Format("{0}|{1}|{2}", p_assemblyIdentity.GetAttribute("name"), p_item2.GetAttribute("version"), pt));
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                //探测newtonsoft.json 4.0.0.0
                int newtonsoft400 = ExistDllVersion(dllversions, "Newtonsoft.Json", "4.0.0.0");
                // A result of 0 means no entry has this name, so a whole dependentAssembly is
                // appended. A result of 1 means the name exists with other versions, so a codeBase
                // is added to its first entry. A result of 2 needs no change.
                if (newtonsoft400 == 0)
                {
                    System.Xml.XmlElement insertdependentAssembly = Insert_depAss(docprobing, xmlnsp, "Newtonsoft.Json", "4.0.0.0", null, false);
                    assemblyBinding.AppendChild(insertdependentAssembly);
                    dependentAssemblys = assemblyBinding.SelectNodes("my:dependentAssembly", xmlnsp);
                    dllversions.Add(string.Format("{0}|{1}|{2}", "Newtonsoft.Json", "4.0.0.0",""));
                    fixflag = 1;
                }
                else if (newtonsoft400 == 1)
                {
                    Insert_version(docprobing, xmlnsp, dependentAssemblys, "Newtonsoft.Json", "4.0.0.0");
                    fixflag = 1;
                }

                //探测newtonsoft.json 9.0.0.0  04091778下载dll优先使用本地ddl
                int newtonsoft900 = ExistDllVersion(dllversions, "Newtonsoft.Json", "9.0.0.0");
                if (newtonsoft900 == 0)
                {
                    System.Xml.XmlElement insertdependentAssembly = Insert_depAss(docprobing, xmlnsp, "Newtonsoft.Json", "9.0.0.0", null,true);
                    assemblyBinding.AppendChild(insertdependentAssembly);


                    fixflag = 1;
                }
                else if (newtonsoft900 == 1)
                {
                    Insert_version(docprobing, xmlnsp, dependentAssemblys, "Newtonsoft.Json", "9.0.0.0",true);
                    fixflag = 1;
                }
             

                // The file is saved only when something was added. fixflag then reports 1 to the
                // caller, which tells the user to log in again.
                if (fixflag == 1)
                {
                    docprobing.Save(posconfig);
                }
            }
            catch (Exception ex)
            {
                // Any failure while reading or writing the config counts as "not modified". The
                // exception is logged and not rethrown.
                fixflag = 0;
                Km_Log.WriteLog("修改配置文件异常:" + ex.Message, "", null);
            }
            #endregion

            Km_Log.WriteLog("结束检查产品配置文件" + (fixflag == 1 ? "有修改" : "未修改"), "", null);
            return fixflag;
        }

        //检查内容中是否存在指定的程序集版本
        private int ExistDllVersion( List<string> _dll,string name,string version,string publictoken="")
        {
            int returnvalue = 0;
            foreach (string item2 in _dll)
            {
                if (item2.Contains(name + "|") && item2.EndsWith("|"+ publictoken))
                {
                    // The result is 1 when the name matches but no version does yet; the loop
                    // keeps going in case a later entry has the exact version.
                    returnvalue = 1; //存在指定名称的程序集，版本不对
                    if (item2.Contains("|" + version + "|"))
                    {
                        // The result is 2 when the exact "|version|" is found, so it returns at
                        // once. The value 0 means the name is absent.
                        returnvalue = 2;//存在相同程序集且版本相同,无需修改
                        return returnvalue;
                    }
                }
            }

            return returnvalue;
        }
        //插入新版本
        private System.Xml.XmlElement Insert_depAss(System.Xml.XmlDocument doc,System.Xml.XmlNamespaceManager nsp,string dllname,string dllversion,string publictoken=null,bool uselocal=false)
        {
            // Builds a dependentAssembly with one assemblyIdentity and one codeBase in the asm.v1
            // namespace, but does not attach it; the caller appends it. Only name, version and
            // href are written; no bindingRedirect is added.
            System.Xml.XmlElement n_dependentAssembly = doc.CreateElement("dependentAssembly", nsp.LookupNamespace("my"));
            System.Xml.XmlElement n_assemblyIdentity = doc.CreateElement("assemblyIdentity", nsp.LookupNamespace("my"));
            System.Xml.XmlAttribute n_name = doc.CreateAttribute("name");
            n_name.InnerText = dllname;
            n_assemblyIdentity.SetAttributeNode(n_name);
            // publicKeyToken and culture are written only when a token is given. Callers here pass
            // null, so the identity carries only the name.
            if (publictoken != null)
            {
                System.Xml.XmlAttribute n_token = doc.CreateAttribute("publicKeyToken");
                n_token.InnerText = publictoken;
                n_assemblyIdentity.SetAttributeNode(n_token);
                System.Xml.XmlAttribute n_culture = doc.CreateAttribute("culture");
                n_culture.InnerText = "neutral";
                n_assemblyIdentity.SetAttributeNode(n_culture);
            }
            System.Xml.XmlElement n_codebase = doc.CreateElement("codeBase", nsp.LookupNamespace("my"));
            System.Xml.XmlAttribute n_version = doc.CreateAttribute("version");
            n_version.InnerText = dllversion;
            n_codebase.SetAttributeNode(n_version);
            System.Xml.XmlAttribute n_href = doc.CreateAttribute("href");
            if (uselocal)
            {
                // For Newtonsoft.Json, the href is Newtonsoft.Json.dll with uselocal and
                // UnionDLL\Newtonsoft.Json.dll without it.
                n_href.InnerText = string.Format("{0}.dll", dllname);
            }
            else
            {
                n_href.InnerText = string.Format("UnionDLL\\{0}.dll", dllname);
            }
            n_codebase.SetAttributeNode(n_href);
            n_dependentAssembly.AppendChild(n_assemblyIdentity);
            n_dependentAssembly.AppendChild(n_codebase);
            return n_dependentAssembly;

        }
        //插入版本
        private void Insert_version(System.Xml.XmlDocument doc, System.Xml.XmlNamespaceManager nsp,System.Xml.XmlNodeList depAss,string dllname,string dllversion,bool uselocal=false)
        {
            // Walks the given node list, whose nodes must belong to doc for AppendChild to accept
            // the new element. Identities without a name attribute are skipped, and if no entry
            // matches, nothing is added.
            foreach (System.Xml.XmlNode item in depAss)
            {
                System.Xml.XmlNode assemblyidentity= item.SelectSingleNode("my:assemblyIdentity", nsp);
                if (assemblyidentity != null)
                {
                    System.Xml.XmlElement p_assemblyidentity = (System.Xml.XmlElement)assemblyidentity;
                    if (p_assemblyidentity.HasAttribute("name"))
                    {
                        // Only the first dependentAssembly whose identity name matches gets the
                        // new codeBase, because of the break below.
                        if (p_assemblyidentity.GetAttribute("name") == dllname)
                        {
                            System.Xml.XmlElement codebase = doc.CreateElement("codeBase", nsp.LookupNamespace("my"));
                            System.Xml.XmlAttribute version = doc.CreateAttribute("version");
                            version.InnerText = dllversion;
                            codebase.SetAttributeNode(version);
                            System.Xml.XmlAttribute href = doc.CreateAttribute("href");
                            if (uselocal)
                            {
                                href.InnerText = string.Format("{0}.dll", dllname);
                            }
                            else
                            {
                                href.InnerText = string.Format("UnionDLL\\{0}.dll", dllname);
                            }
                            codebase.SetAttributeNode(href);
                            item.AppendChild(codebase);
                            break;
                        }
                    }
                }
            }
        }

    }
}
