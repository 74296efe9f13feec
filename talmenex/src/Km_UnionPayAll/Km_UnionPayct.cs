/*
 * Drives a bank card terminal through a single native BankTrans call. Each override fills a
 * fixed-layout InputStruct with a two-character transaction code and space-padded cashier and
 * operator ids, adding an amount or an original reference where the transaction needs one. It then
 * calls the DLL and reads OutputStruct back. A resp_code of "00" is the only success; any other
 * code, and any exception raised inside the try, yields -1 with a message in msg. The caller's
 * parameter object is both input and output: callers read msg and, after card transactions, CardNo
 * and PrintFile. Recall, Return and Reprint_Anyone first show a modal form to collect the original
 * transaction's reference, and Return can hand control to Recall.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace talmenex.Km_UnionPayAll
{
    public class Km_UnionPayct : Km_UnionPayClass
    {
        /// <summary>
        /// Descriptor text for this implementation; the part after the asterisk equals this class's
        /// name.
        /// </summary>
        public static string UnionType = "CT:联迪工行接口*Km_UnionPayct";

        /// <summary>
        /// Parameter object of the current call. Every override assigns it on entry, before any
        /// other use, and writes all results back into it.
        /// </summary>
        private Km_UnionPayParm _auo_param;

        /// <summary>
        /// BankTrans takes the request by value and fills the response through ref, with both
        /// structs marshaled as ANSI text. Its integer result is stored in ret but only appears in
        /// log lines; success is decided from resp_code.
        /// </summary>
        [DllImport("ICBCMIS.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int BankTrans(InputStruct request, ref OutputStruct response);

        /// <summary>
        /// Request record for the native call. A C# struct uses sequential layout, so the field
        /// order together with each SizeConst forms the layout the DLL reads; changing the order or
        /// any size shifts every later field. Fields a method does not set stay null.
        /// </summary>
        public struct InputStruct
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)] public string posid;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)] public string operid;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)] public string trans;
            /// <summary>
            /// Amount in cents as 12 zero-padded digits; for example, 12.34 is sent as
            /// "000000001234".
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)] public string amount;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)] public string TipsAmount;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)] public string old_date;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)] public string old_reference;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)] public string PreAuthNo;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 5)] public string TerNo;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)] public string PayNo;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 37)] public string trk2;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 104)] public string trk3;
        };
        public struct OutputStruct
        {
            /// <summary>
            /// Response record filled by the native call. resp_code decides success, resp_chin
            /// carries the text appended to failure messages, and bank_code is copied into CardNo
            /// after card transactions.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)] public string resp_code;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)] public string bank_code;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)] public string card_no;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)] public string expr;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)] public string reference;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)] public string trace;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)] public string amount;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)] public string resp_chin;
        };

        /// <summary>
        /// 查询余额
        /// </summary>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            
            long ret;
            InputStruct in_param;
            OutputStruct out_param;
            in_param = new InputStruct();
            out_param = new OutputStruct();
            
            // Balance inquiry sends no amount; only the code and the two ids are set.
            in_param.trans = "10"; //查询余额
            // Right-pads to 8 characters, so CashNo "12" becomes "12" followed by six spaces. This
            // runs before the try, so a CashNo longer than 8 (negative count) or a null one throws
            // to the caller instead of returning -1.
            in_param.posid = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            in_param.operid = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);

            try
            {
                ret = BankTrans(in_param, ref out_param);
                // A response the DLL leaves empty also fails this test and is reported as a
                // failure with an empty description.
                if (out_param.resp_code != "00")
                {
                    Km_Log.WriteLog("查余额失败：[" + out_param.resp_code + "]," +
                                   "描述" + out_param.resp_chin + "!---[" + ret + "]",
                                    "", null
                                    );
                    // The failure message ends with the description text from resp_chin.
                    _auo_param.msg = "查余额失败!~r~n" + out_param.resp_chin;
                    return -1;
                }

                Km_Log.WriteLog("查余额成功!---[" + ret + "]", "", null);
                _auo_param.msg = "查询余额成功!";
                return 1;
            }
            catch (Exception ex)
            {
                // Exceptions from the native call, such as a missing DLL or entry point, are
                // caught here and turned into -1, with the exception text in msg.
                string l_err = "UnionPay_Balance 返回查余数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", l_err, null);
                _auo_param.msg = "提示:" + l_err;
                return -1;
            }
        }

        /// <summary>
        /// 消费自动打印小票
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            long ret;
            InputStruct in_param;
            OutputStruct out_param;
            in_param = new InputStruct();
            out_param = new OutputStruct();
            in_param.trans = "05"; //消费
            // Converts the amount to cents. Convert.ToInt32 rounds a fractional product to the
            // nearest integer instead of truncating, so 1233.9999 still gives 1234. A value
            // outside the int range throws OverflowException here, before the try.
            int Int_Money = Convert.ToInt32(_auo_param.SaleMoney * 100);
            // Twelve zero-padded digits: 12.34 gives 1234 and then "000000001234".
            in_param.amount = Int_Money.ToString("000000000000");
            in_param.posid = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            in_param.operid = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);

            try
            {
                ret = BankTrans(in_param, ref out_param);
                
                if (out_param.resp_code != "00")
                {
                    Km_Log.WriteLog("消费失败：[" + out_param.resp_code + "]," +
                                   "描述" + out_param.resp_chin + "!---[" + ret + "]",
                                    "", null
                                    );
                    _auo_param.msg = "消费失败!~r~n" + out_param.resp_chin;
                    return -1;
                }
                Km_Log.WriteLog("消费成功!---[" + ret + "]", "", null);
                // CardNo receives the response's bank_code field.
                _auo_param.CardNo =out_param.bank_code;
                // A receipt file is reported only if P_TackSingle.txt exists in AppDir. Otherwise
                // PrintFile keeps whatever value the caller's object already held.
                string f_pr_file = _auo_param.AppDir + "\\P_TackSingle.txt";
                if (File.Exists(f_pr_file))
                {
                    _auo_param.PrintFile = f_pr_file;
                }
                _auo_param.msg = "消费成功!";
                return 1;
            }
            catch (Exception ex)
            {
                string l_err = "UnionPay_Sale 返回消费数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", l_err, null);
                _auo_param.msg = "提示:" + l_err;
                return -1;

            }
        }

        /// <summary>
        /// 撤消
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            long ret;
            string v_fluno;
            InputStruct in_param;
            OutputStruct out_param;
            in_param = new InputStruct();
            out_param = new OutputStruct();

            // RetType is set before the parameter object is handed to the form.
            _auo_param.RetType = "撤消交易";
            // The second argument is the field-spec text given to the form; after the dialog, its
            // OrgSerialNo value becomes old_reference.
            Km_UnionRetMemoBankForm_new new_ret = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易参考号_8/");
            // Only a confirmed dialog goes on to send the request. Cancelling or closing it ends
            // the call with -1.
            if (new_ret.ShowDialog() != DialogResult.OK)
            {
                _auo_param.msg = "撤消已取消!";
                return -1;
            }
            v_fluno = new_ret.OrgSerialNo;
            // Recall sends the amount in cents together with the original reference collected from
            // the form.
            in_param.trans = "03"; //退货
            int Int_Money = Convert.ToInt32(_auo_param.SaleMoney * 100);
            // Same cent conversion and 12-digit formatting as in UnionPay_Sale, including rounding
            // and the overflow exception thrown before the try.
            in_param.amount = Int_Money.ToString("000000000000");
            in_param.posid = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            in_param.operid = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            in_param.old_reference = v_fluno;
            try
            {
                ret = BankTrans(in_param, ref out_param);
                if (out_param.resp_code != "00")
                {
                    Km_Log.WriteLog("撤消失败：[" + out_param.resp_code + "]," +
                                   "描述" + out_param.resp_chin + "!---[" + ret + "]",
                                    "", null
                                    );
                    _auo_param.msg = "撤消失败!~r~n" + out_param.resp_chin;
                    return -1;
                }
                Km_Log.WriteLog("撤消成功!---[" + ret + "]", "", null);
                _auo_param.CardNo = out_param.bank_code;
                string f_pr_file = _auo_param.AppDir + "\\P_TackSingle.txt";
                if (File.Exists(f_pr_file))
                {
                    _auo_param.PrintFile = f_pr_file;
                }
                _auo_param.msg = "撤消成功!";
                return 1;

            }
            catch (Exception ex)
            {
                string l_err = "UnionPay_Recall 返回撤消数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", l_err, null);
                _auo_param.msg = "提示:" + l_err;
                return -1;

            }
        }

        /// <summary>
        /// 退货：
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            long ret;
            string v_fluno, v_fdate, v_fauth;
            InputStruct in_param;
            OutputStruct out_param;
            in_param = new InputStruct();
            out_param = new OutputStruct();

            // A selection form decides the path first. When its Returns text equals the value
            // UnionPay_Recall uses as RetType, the whole request is delegated to UnionPay_Recall,
            // which shows its own form and returns its result.
            Km_UnionRetTypeSelect new_sel = new Km_UnionRetTypeSelect();
            new_sel.ShowDialog();
            if (new_sel.Returns =="撤消交易")
            {
                return UnionPay_Recall(_auo_param);
            }
            _auo_param.RetType = "退货";
            Km_UnionRetMemoBankForm_new new_ret = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易参考号_8/原交易日期_8/原交易终端号_15");
            // Unlike UnionPay_Recall, this path continues after the form closes whatever the
            // dialog result, and builds the request from the form's properties.
            new_ret.ShowDialog(); 
            // OrgSerialNo feeds old_reference and OrgAuthId feeds old_date.
            v_fluno = new_ret.OrgSerialNo;
            v_fdate = new_ret.OrgAuthId;
            v_fauth = new_ret.OrgReferNo;

            // Same code as the recall request; this request also carries old_date.
            in_param.trans = "03"; //退货
            int Int_Money = Convert.ToInt32(_auo_param.SaleMoney * 100);
            in_param.amount = Int_Money.ToString("000000000000");
            in_param.posid = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            in_param.operid = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            in_param.old_reference = v_fluno;
            in_param.old_date = v_fdate;

            try
            {
                ret = BankTrans(in_param, ref out_param);
                if (out_param.resp_code != "00")
                {
                    Km_Log.WriteLog("退货失败：[" + out_param.resp_code + "]," +
                                   "描述" + out_param.resp_chin + "!---[" + ret + "]",
                                    "", null
                                    );
                    _auo_param.msg = "退货失败!~r~n" + out_param.resp_chin;
                    return -1;
                }
                Km_Log.WriteLog("退货成功!---[" + ret + "]", "", null);
                _auo_param.CardNo = out_param.bank_code;
                string f_pr_file = _auo_param.AppDir + "\\P_TackSingle.txt";
                if (File.Exists(f_pr_file))
                {
                    _auo_param.PrintFile = f_pr_file;
                }
                _auo_param.msg = "退货成功!";
                return 1;

            }
            catch (Exception ex)
            {
                string l_err = "UnionPay_Return 返回退货数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", l_err, null);
                _auo_param.msg = "提示:" + l_err;
                return -1;
            }
        }

        /// <summary>
        /// 结算
        /// </summary>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            long ret;
            InputStruct in_param;
            OutputStruct out_param;
            in_param = new InputStruct();
            out_param = new OutputStruct();

            in_param.trans = "14"; //结算
            // Settlement pads the ids to 15 characters, while posid and operid are 8-wide fields.
            // Ids up to 15 characters pass the padding step; longer or null ids throw before the
            // try.
            in_param.posid = _auo_param.CashNo + new string(' ', 15 - _auo_param.CashNo.Length);
            in_param.operid = _auo_param.OperNo + new string(' ', 15 - _auo_param.OperNo.Length);
            
            try
            {
                ret = BankTrans(in_param, ref out_param);
                if (out_param.resp_code != "00")
                {
                    Km_Log.WriteLog("结算失败：[" + out_param.resp_code + "]," +
                                   "描述" + out_param.resp_chin + "!---[" + ret + "]",
                                    "", null
                                    );
                    _auo_param.msg = "结算失败!~r~n" + out_param.resp_chin;
                    return -1;
                }

                Km_Log.WriteLog("结算成功!---[" + ret + "]", "", null);
                // Settlement sets no CardNo; only the receipt file is picked up.
                string f_pr_file = _auo_param.AppDir + "\\P_TackSingle.txt";
                if (File.Exists(f_pr_file))
                {
                    _auo_param.PrintFile = f_pr_file;
                }
                _auo_param.msg = "结算成功!";
                return 1;
            }
            catch (Exception ex)
            {
                string l_err = "UnionPay_Settle 返回结算数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", l_err, null);
                _auo_param.msg = "提示:" + l_err;
                return -1;
            }
        }

        /// <summary>
        /// 签到
        /// </summary>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            long ret;
            InputStruct in_param;
            OutputStruct out_param;
            in_param = new InputStruct();
            out_param = new OutputStruct();

            in_param.trans = "09"; //签到
            in_param.posid = _auo_param.CashNo + new string(' ', 15 - _auo_param.CashNo.Length);
            // Same 15-character padding as settlement, and the same exception for ids longer than
            // 15.
            in_param.operid = _auo_param.OperNo + new string(' ', 15 - _auo_param.OperNo.Length);

            try
            {
                ret = BankTrans(in_param, ref out_param);
                if (out_param.resp_code != "00")
                {
                    Km_Log.WriteLog("签到失败：[" + out_param.resp_code + "]," +
                                   "描述" + out_param.resp_chin + "!---[" + ret + "]",
                                    "", null
                                    );
                    _auo_param.msg = "签到失败!~r~n" + out_param.resp_chin;
                    return -1;
                }

                // Like balance inquiry, sign-in sets no CardNo and no receipt file on success.
                Km_Log.WriteLog("签到成功!---[" + ret + "]", "", null);
                _auo_param.msg = "签到成功!";
                return 1;
            }
            catch (Exception ex)
            {
                string l_err = "UnionPay_Signin 返回签到数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", l_err, null);
                _auo_param.msg = "提示:" + l_err;
                return -1;
            }
        }

        //***控制器用: 重打印
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            long ret;
            InputStruct in_param;
            OutputStruct out_param;
            in_param = new InputStruct();
            out_param = new OutputStruct();

            in_param.trans = "13"; //重打印
            // old_reference is fixed at six '0' characters rather than collected from a form as in
            // UnionPay_Reprint_Anyone.
            in_param.old_reference = new string('0', 6);
            in_param.posid = _auo_param.CashNo + new string(' ', 15 - _auo_param.CashNo.Length);
            in_param.operid = _auo_param.OperNo + new string(' ', 15 - _auo_param.OperNo.Length);

            try
            {
                ret = BankTrans(in_param, ref out_param);
                if (out_param.resp_code != "00")
                {
                    Km_Log.WriteLog("重打印失败：[" + out_param.resp_code + "]," +
                                   "描述" + out_param.resp_chin + "!---[" + ret + "]",
                                   "", null
                                   );
                    _auo_param.msg = "重打印失败!~r~n" + out_param.resp_chin;
                    return -1;
                }

                Km_Log.WriteLog("重打印成功!---[" + ret + "]", "", null);
                // On success the receipt path is picked up under the same existence check as the
                // card transactions, but CardNo is not touched.
                string f_pr_file = _auo_param.AppDir + "\\P_TackSingle.txt";
                if (File.Exists(f_pr_file))
                {
                    _auo_param.PrintFile = f_pr_file;
                }
                _auo_param.msg = "重打印成功!";
                return 1;
            }
            catch (Exception ex)
            {
                string l_err = "UnionPay_Reprint 返回重打印数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", l_err, null);
                _auo_param.msg = "提示:" + l_err;
                return -1;
            }
        }

        //***收银用：任意交易统一重打印
        public override int UnionPay_Reprint_Anyone(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            long ret;
            InputStruct in_param;
            OutputStruct out_param;
            in_param = new InputStruct();
            out_param = new OutputStruct();
            _auo_param.RetType = "重打印";
            // The form collects the original serial number, and its OrgSerialNo becomes
            // old_reference. The dialog result is not checked, so closing the form still sends the
            // request.
            Km_UnionRetMemoBankForm_new new_ret =  new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_8");
            new_ret.ShowDialog();
            in_param.old_reference = new_ret.OrgSerialNo;
            in_param.trans = "13"; //重打印
            in_param.posid = _auo_param.CashNo + new string(' ', 15 - _auo_param.CashNo.Length);
            in_param.operid = _auo_param.OperNo + new string(' ', 15 - _auo_param.OperNo.Length);

            try
            {
                ret = BankTrans(in_param, ref out_param);
                if (out_param.resp_code != "00")
                {
                    Km_Log.WriteLog("重打印失败：[" + out_param.resp_code + "]," +
                                   "描述" + out_param.resp_chin + "!---[" + ret + "]",
                                   "", null
                                   );
                    _auo_param.msg = "重打印失败!~r~n" + out_param.resp_chin;
                    return -1;
                }

                Km_Log.WriteLog("重打印成功!---[" + ret + "]", "", null);
                 // CardNo is refreshed from bank_code here, which UnionPay_Reprint does not do.
                 _auo_param.CardNo = out_param.bank_code;
                string f_pr_file = _auo_param.AppDir + "\\P_TackSingle.txt";
                if (File.Exists(f_pr_file))
                {
                    _auo_param.PrintFile = f_pr_file;
                }
                _auo_param.msg = "重打印成功!";
                return 1;
            }
            catch (Exception ex)
            {
                string l_err = "UnionPay_Reprint 返回重打印数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", l_err, null);
                _auo_param.msg = "提示:" + l_err;
                return -1;
            }
        }

        
    }
}
