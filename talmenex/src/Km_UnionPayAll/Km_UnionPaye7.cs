/*
 * Drives a bank terminal through one native call, BankTrans, which takes a packed request struct
 * and fills a packed response struct. Each override of Km_UnionPayClass builds a fresh InputStruct
 * with a two-character trans code, padded POS and operator IDs and a fixed lrc, makes the call
 * once, and decides success only from resp_code. Results and user-facing text go back through the
 * shared Km_UnionPayParm, which is also kept in the _auo_param field. Operations that refer to an
 * earlier transaction first show a modal input form, and the refund entry point can hand the whole
 * request to the void operation. Sale, void, refund, settlement and both reprints point PrintFile
 * at P_TackSingle.txt in AppDir; balance enquiry and sign-in do not.
 */
using System;
using System.IO.Ports;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;


namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Adapter for a terminal driven through MisPos.dll: one fixed-layout request struct goes in
    /// and a response struct comes back. The trans code selects the operation.
    /// </summary>
    public class Km_UnionPaye7 : Km_UnionPayClass
    {
        /// <summary>
        /// Static and public, so callers can read it without creating an instance; the text after
        /// '*' equals this class's name.
        /// </summary>
        public static string UnionType = "E7:联迪浦发MisPos_V1.0.2*Km_UnionPaye7";
        /// <summary>
        /// Overwritten at the start of every operation, so it always refers to the parameter object
        /// of the most recent call; two calls running at once on one instance would share it.
        /// </summary>
        Km_UnionPayParm _auo_param;
        #region  DLL函数声明
        /// <summary>
        /// With Pack = 1 and fixed string widths, the native side sees a packed byte layout.
        /// Changing a field's order or SizeConst changes that layout.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]//内存紧凑模式;使用windows默认编码
        public struct InputStruct
        {
            /// <summary>
            /// ByValTStr keeps at most SizeConst-1 characters plus a terminator, so a value of full
            /// width is cut by one character.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string posid;
            /// <summary>
            /// Set from OperNo with space padding in every operation; as with posid, the padded
            /// width differs between operations (8 or 15).
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string operid;
            /// <summary>
            /// Each operation writes its own two-character code here; "04" is shared by both
            /// reprint methods.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public string trans;
            /// <summary>
            /// Filled only by sale, void and refund, as the amount in fen with leading zeros; the
            /// other operations leave it null.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public string amount;
            /// <summary>
            /// Filled only by UnionPay_Return, from the date the operator typed.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string old_date;
            /// <summary>
            /// Filled only by UnionPay_Return, from the reference the operator typed.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public string old_reference;
            /// <summary>
            /// Filled by UnionPay_Recall and UnionPay_Reprint_Anyone from operator input, and by
            /// UnionPay_Reprint with zeros.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string old_trace;
            /// <summary>
            /// trk2, trk3 and szBarCodeData are never assigned in this class, so they stay null in
            /// every request.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 37)]
            public string trk2;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 104)]
            public string trk3;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 104)]
            public string szBarCodeData;
            /// <summary>
            /// Every operation sets this to the same literal "000"; nothing is computed from the
            /// other fields.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
            public string lrc;
        }
        /// <summary>
        /// Mirrors the native response layout. Only resp_code, resp_chin, card_no, amount and
        /// bank_code are read in this class; the remaining fields are needed only so that the byte
        /// offsets match.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]//内存紧凑模式;使用windows默认编码
        public struct OutputStruct
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public string resp_code;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
            public string bank_code;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string card_no;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
            public string expr;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string trace;
            /// <summary>
            /// Read back in sale, void and refund as the confirmed amount in fen, then divided by
            /// 100 into SaleMoney.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public string amount;
            /// <summary>
            /// The terminal's own failure text. It becomes the second line of msg when resp_code is
            /// not "00".
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
            public string resp_chin;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string szBarCodeData;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 30)]
            public string szOldBarCodeData;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
            public string lrc;
        }

        #region 浦发银行这边的函数

        /// <summary>
        /// The request is passed by value and the response by ref, so the native code fills out_res
        /// in place.
        /// </summary>
        [DllImport("MisPos.dll", EntryPoint = "BankTrans", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern Int32 BankTrans(InputStruct request, ref OutputStruct response);
        #endregion
        #endregion

        ////-查询余额---
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            // Declared as Int64 although BankTrans returns Int32; the value widens implicitly and
            // is used only in log lines.
            Int64 ret1;
            OutputStruct out_res;

            InputStruct in_req;
            // A new struct leaves every string field null, so any field an operation does not
            // assign is sent as null.
            in_req = new InputStruct();
            out_res = new OutputStruct();

            // This code is used by the balance enquiry alone; no amount or original-transaction
            // fields are set for it.
            in_req.trans = "03";

            // The value is padded with spaces to 8 characters. A CashNo longer than 8 makes the
            // padding count negative and throws before the try block.
            in_req.posid = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length); //Pos编号,不足8位补空格
            in_req.operid = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);//操作员编号,不足8位补空格
            in_req.lrc = "000";

            try
            {
                Km_Log.WriteLog("e3.uf_balance传入参数：posid=" + in_req.posid + ",operid=" + in_req.operid + ",trans=" + in_req.trans + ",lrc=" + in_req.lrc);
                // The call blocks until the native code returns. Exceptions raised while loading
                // the DLL or marshalling the structs are caught below and turned into -1.
                ret1 = BankTrans(in_req, ref out_res);

                // Success is decided only by resp_code "00". The native return value ret1 is only
                // logged.
                if (out_res.resp_code != "00")
                {
                    Km_Log.WriteLog("查余额失败：[" + out_res.resp_code + "],描述" + out_res.resp_chin + "!---[" + ret1 + "]");
                    // The user sees the terminal's description rather than the raw code; the code
                    // itself goes only to the log.
                    _auo_param.msg = "查余额失败!~r~n" + out_res.resp_chin;
                    return -1;
                }
                Km_Log.WriteLog("查余额成功!---[" + ret1 + "]");

            }
            catch (Exception ee)
            {
                // Covers failures of the call and, in the other operations, parse errors on
                // returned fields. The exception text is both logged and shown to the user.
                string msg = "UnionPay_Banlance 返回查余数据异常:" + ee.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }

            // Every operation returns 1 on success and -1 on failure, and sets msg on each path.
            _auo_param.msg = "查询余额成功!";
            return 1;
        }


        //-2.消费---
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            Int64 ret1;
            OutputStruct out_res;

            InputStruct in_req;
            in_req = new InputStruct();
            out_res = new OutputStruct();

            in_req.trans = "00";

            //（1：转换金额,总长12)
            int data_val = Convert.ToInt32(_auo_param.SaleMoney  * 100);
            in_req.amount = data_val.ToString("000000000000");

            in_req.posid = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length); //Pos编号,不足8位补空格
            in_req.operid = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);//操作员编号,不足8位补空格
            in_req.lrc = "000";

            // This log call sits outside the try block, so an exception from it is not caught by
            // this method.
            Km_Log.WriteLog("e3.uf_sale传入参数：posid=" + in_req.posid + ",operid=" + in_req.operid + ",trans=" + in_req.trans + ",amount=" + in_req.amount + ",lrc=" + in_req.lrc);
            try
            {
                ret1 = BankTrans(in_req, ref out_res);

                if (out_res.resp_code != "00")
                {
                    Km_Log.WriteLog("消费失败：[" + out_res.resp_code + "],描述" + out_res.resp_chin + "!---[" + ret1 + "]");
                    _auo_param.msg = "消费失败!~r~n" + out_res.resp_chin;
                    return -1;
                }
                // The card number is copied only after resp_code is "00"; on failure CardNo keeps
                // whatever value it had.
                Km_Log.WriteLog("消费成功!---[" + ret1 + "]");
                //2.1保存 卡号  与 交易额
                _auo_param.CardNo = out_res.card_no;
                // The confirmed amount comes back from the terminal in fen and replaces the
                // requested one, so the caller sees what was actually charged, for example
                // "000000001234" becomes 12.34. A blank amount makes Convert throw, which is
                // caught below.
                _auo_param.SaleMoney = Convert.ToDouble(out_res.amount) / 100;
            }
            catch (Exception ee)
            {
                string msg = "UnionPay_Sale 返回消费数据异常:" + ee.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }
            // The receipt file is expected from the terminal software in AppDir. A missing file is
            // only logged; the path is still returned and the operation still counts as a success.
            string printFile = _auo_param.AppDir + @"\P_TackSingle.txt";
            // The existence check only affects logging; PrintFile is assigned on the next line in
            // both cases.
            if (!File.Exists(printFile))
            {
                Km_Log.WriteLog("打印文件" + printFile + "不存在!");
            }
            auo_param.PrintFile = printFile;

            _auo_param.msg = "消费成功!";
            return 1;
        }


        //------------------------------------------------------------------
        ////-3.撤销交易
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            Int64 ret1;
            string old_ref;
            OutputStruct out_res;
            InputStruct in_req;
            in_req = new InputStruct();
            out_res = new OutputStruct();

            // The prompt asks for an original trace number of 6 characters, which matches the
            // width of old_trace.
            Km_UnionRetMemoBankForm_new conSetForm = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_6/");
            conSetForm.ShowDialog();
            // The entry is used exactly as the form returns it. There is no empty check, so a
            // blank or cancelled entry is still sent as old_trace.
            old_ref = conSetForm.OrgSerialNo;

            // Void code; the request also carries the amount from SaleMoney and the operator's
            // trace number.
            in_req.trans = "01";

            //（1：转换金额,总长12)
            int data_val = Convert.ToInt32(_auo_param.SaleMoney * 100);
            // The amount is the caller's SaleMoney at the time of the call, rounded to fen as in
            // UnionPay_Sale.
            in_req.amount = data_val.ToString("000000000000");

            in_req.posid = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length); //Pos编号,不足8位补空格
            in_req.operid = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);//操作员编号,不足8位补空格

            in_req.old_trace = old_ref;
            in_req.lrc = "000";

            try
            {
                Km_Log.WriteLog("e3.uf_balance传入参数：posid=" + in_req.posid + ",operid=" + in_req.operid + ",trans=" + in_req.trans + ",old_trace=" + in_req.old_trace + ",amount=" + in_req.amount + ",lrc=" + in_req.lrc);
                ret1 = BankTrans(in_req, ref out_res);

                if (out_res.resp_code != "00")
                {
                    Km_Log.WriteLog("撤消失败：[" + out_res.resp_code + "],描述" + out_res.resp_chin + "!---[" + ret1 + "]");
                    _auo_param.msg = "撤消失败!~r~n" + out_res.resp_chin;
                    return -1;
                }
                Km_Log.WriteLog("撤消成功!---[" + ret1 + "]");
                //2.1保存 卡号  与 交易额
                _auo_param.CardNo = out_res.card_no;
                // As in UnionPay_Sale, the terminal's confirmed amount replaces the caller's
                // SaleMoney; a non-numeric amount throws and returns -1.
                _auo_param.SaleMoney = Convert.ToDouble(out_res.amount) / 100;
            }
            catch (Exception ee)
            {
                string msg = "UnionPay_Recall 返回撤消数据异常:" + ee.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }

            string printFile = _auo_param.AppDir + @"\P_TackSingle.txt";
            if (!File.Exists(printFile))
            {
                Km_Log.WriteLog("打印文件" + printFile + "不存在!");
            }
            auo_param.PrintFile = printFile;

            _auo_param.msg = "撤消成功!";
            return 1;
        }



        //------------------------------------------------------------------
        ////-4.退货交易
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            Int64 ret1;
            string old_ref, old_date;
            OutputStruct out_res;
            InputStruct in_req;
            in_req = new InputStruct();
            out_res = new OutputStruct();

            #region 选择是撤销还是退货
            // The first dialog chooses between void and refund. Only the exact text "撤消交易" in
            // Returns selects the void path; any other value continues as a refund.
            Km_UnionRetTypeSelect conSel = new Km_UnionRetTypeSelect();
            conSel.ShowDialog();
            // This lets the operator turn a refund into a void. In that case the whole request
            // goes through UnionPay_Recall and RetType is not set to "退货".
            if (conSel.Returns == "撤消交易")
            {
                // The void path opens its own trace-number prompt, so the operator sees a second
                // input dialog. Its result is returned unchanged.
                return UnionPay_Recall(_auo_param);
            }
            // RetType is set before the refund details are entered, so it stays "退货" even if the
            // refund later fails or is cancelled.
            _auo_param.RetType = "退货";
            #endregion

            #region 输入退货信息
            // This prompt asks for two values, a 12-character reference and an 8-character date.
            // The form returns them in OrgSerialNo and OrgAuthId, which map to old_reference and
            // old_date.
            Km_UnionRetMemoBankForm_new conSetForm = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易参考号_12/原交易日期_8/");
            conSetForm.ShowDialog();

            // Neither value is checked for length or emptiness; both go into the request as typed.
            old_ref = conSetForm.OrgSerialNo;
            old_date = conSetForm.OrgAuthId;
            #endregion

            #region 退货参数
            // Refund code. Unlike the void, it identifies the original sale by reference and date
            // instead of trace.
            in_req.trans = "02";
            //（1：转换金额,总长12)
            int data_val = Convert.ToInt32(_auo_param.SaleMoney * 100);
            in_req.amount = data_val.ToString("000000000000");

            in_req.posid = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length); //Pos编号,不足8位补空格
            in_req.operid = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);//操作员编号,不足8位补空格

            in_req.old_reference = old_ref;
            // old_date is set only here; in all other operations it stays null.
            in_req.old_date = old_date;
            in_req.lrc = "000";
            #endregion

            try
            {
                Km_Log.WriteLog("e3.uf_balance传入参数：posid=" + in_req.posid + ",operid=" + in_req.operid + ",trans=" + in_req.trans + ",old_reference=" + in_req.old_reference + ",old_date=" + in_req.old_date + ",amount=" + in_req.amount + ",lrc=" + in_req.lrc);
                ret1 = BankTrans(in_req, ref out_res);

                if (out_res.resp_code != "00")
                {
                    Km_Log.WriteLog("退货失败：[" + out_res.resp_code + "],描述" + out_res.resp_chin + "!---[" + ret1 + "]");
                    _auo_param.msg = "退货失败!~r~n" + out_res.resp_chin;
                    return -1;
                }
                Km_Log.WriteLog("退货成功!---[" + ret1 + "]");
                //2.1保存 卡号  与 交易额
                _auo_param.CardNo = out_res.card_no;
                _auo_param.SaleMoney = Convert.ToDouble(out_res.amount) / 100;
            }
            catch (Exception ee)
            {
                string msg = "UnionPay_Return 返回退货数据异常:" + ee.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }

            string printFile = _auo_param.AppDir + @"\P_TackSingle.txt";
            if (!File.Exists(printFile))
            {
                Km_Log.WriteLog("打印文件" + printFile + "不存在!");
            }
            auo_param.PrintFile = printFile;

            _auo_param.msg = "退货成功!";
            return 1;
        }

        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            Int64 ret1;
            OutputStruct out_res;
            InputStruct in_req;
            in_req = new InputStruct();
            out_res = new OutputStruct();

            // Settlement code. No amount or original-transaction fields are set.
            in_req.trans = "06";

            // Here the padding is to 15 characters, but the posid and operid fields hold only 8,
            // so marshalling truncates the value. Only an ID of up to 15 characters avoids a
            // negative-count exception.
            in_req.posid = _auo_param.CashNo + new string(' ', 15 - _auo_param.CashNo.Length); //Pos编号,不足15位补空格
            in_req.operid = _auo_param.OperNo + new string(' ', 15 - _auo_param.OperNo.Length);//操作员编号,不足15位补空格
            in_req.lrc = "000";

            try
            {
                // Unlike the balance, sale, void and refund methods, settlement writes no request
                // log line before the call.
                ret1 = BankTrans(in_req, ref out_res);

                if (out_res.resp_code != "00")
                {
                    Km_Log.WriteLog("结算失败：[" + out_res.resp_code + "],描述" + out_res.resp_chin + "!---[" + ret1 + "]");
                    _auo_param.msg = "结算失败!~r~n" + out_res.resp_chin;
                    return -1;
                }

                Km_Log.WriteLog("结算成功!---[" + ret1 + "]");
            }
            catch (Exception ee)
            {
                string msg = "UnionPay_Settle 返回结算数据异常:" + ee.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }

            // Settlement also hands back the receipt path, whether or not the file exists.
            string printFile = _auo_param.AppDir + @"\P_TackSingle.txt";
            if (!File.Exists(printFile))
            {
                Km_Log.WriteLog("打印文件" + printFile + "不存在!");
            }
            auo_param.PrintFile = printFile;

            _auo_param.msg = "结算成功!";
            return 1;
        }
        //-签到---
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            Int64 ret1;
            OutputStruct out_res;
            InputStruct in_req;
            in_req = new InputStruct();
            out_res = new OutputStruct();

            // Sign-in code. Like settlement, it pads the IDs to 15 characters.
            in_req.trans = "05";

            in_req.posid = _auo_param.CashNo + new string(' ', 15 - _auo_param.CashNo.Length); //Pos编号,不足15位补空格
            in_req.operid = _auo_param.OperNo + new string(' ', 15 - _auo_param.OperNo.Length);//操作员编号,不足15位补空格
            in_req.lrc = "000";

            try
            {
                ret1 = BankTrans(in_req, ref out_res);

                if (out_res.resp_code != "00")
                {
                    Km_Log.WriteLog("签到失败：[" + out_res.resp_code + "],描述" + out_res.resp_chin + "!---[" + ret1 + "]");
                    _auo_param.msg = "签到失败!~r~n" + out_res.resp_chin;
                    return -1;
                }
                Km_Log.WriteLog("签到成功!---[" + ret1 + "]");

            }
            catch (Exception ee)
            {
                string msg = "UnionPay_Signin 返回签到数据异常:" + ee.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }

            // Sign-in leaves PrintFile untouched, so the caller keeps any path set by an earlier
            // operation.
            _auo_param.msg = "签到成功!";
            return 1;
        }

        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {

            _auo_param = auo_param;
            Int64 ret1;
            OutputStruct out_res;
            InputStruct in_req;
            in_req = new InputStruct();
            out_res = new OutputStruct();

            // The same code as UnionPay_Reprint_Anyone; only the old_trace value separates the two
            // requests.
            in_req.trans = "04";
            // Reprinting the last receipt sends an all-zero trace, unlike UnionPay_Reprint_Anyone,
            // which sends the trace the operator typed.
            in_req.old_trace = new string('0', 6);

            // Padded to 15 characters, as in settlement and sign-in, so IDs longer than 15 throw
            // before the try block.
            in_req.posid = _auo_param.CashNo + new string(' ', 15 - _auo_param.CashNo.Length); //Pos编号,不足15位补空格
            in_req.operid = _auo_param.OperNo + new string(' ', 15 - _auo_param.OperNo.Length);//操作员编号,不足15位补空格
            in_req.lrc = "000";


            try
            {
                ret1 = BankTrans(in_req, ref out_res);

                if (out_res.resp_code != "00")
                {
                    Km_Log.WriteLog("重打印失败：[" + out_res.resp_code + "],描述" + out_res.resp_chin + "!---[" + ret1 + "]");
                    _auo_param.msg = "重打印失败!~r~n" + out_res.resp_chin;
                    return -1;
                }
                Km_Log.WriteLog("重打印成功!---[" + ret1 + "]");
            }
            catch (Exception ee)
            {
                string msg = "UnionPay_Reprint 返回重打印数据异常:" + ee.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }

            string printFile = _auo_param.AppDir + @"\P_TackSingle.txt";
            if (!File.Exists(printFile))
            {
                Km_Log.WriteLog("打印文件" + printFile + "不存在!");
            }
            // The receipt path is returned even though the reprint itself may not have produced a
            // new file.
            auo_param.PrintFile = printFile;

            _auo_param.msg = "重打印成功!";
            return 1;
        }

        public override int UnionPay_Reprint_Anyone(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            Int64 ret1;
            OutputStruct out_res;
            InputStruct in_req;
            in_req = new InputStruct();
            out_res = new OutputStruct();

            // RetType is set on the parameter object before the prompt is created with that same
            // object.
            _auo_param.RetType = "重打印";
            // The prompt asks for 6 characters, which matches the width of old_trace.
            Km_UnionRetMemoBankForm_new conSetForm = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_6");
            conSetForm.ShowDialog();

            // The typed trace goes into the request without an empty check, so a cancelled prompt
            // still sends a request.
            in_req.old_trace = conSetForm.OrgSerialNo;   //原交易pos流水号
            in_req.trans = "04";

            in_req.posid = _auo_param.CashNo + new string(' ', 15 - _auo_param.CashNo.Length); //Pos编号,不足15位补空格
            in_req.operid = _auo_param.OperNo + new string(' ', 15 - _auo_param.OperNo.Length);//操作员编号,不足15位补空格
            in_req.lrc = "000";


            try
            {
                ret1 = BankTrans(in_req, ref out_res);

                if (out_res.resp_code != "00")
                {
                    Km_Log.WriteLog("重打印失败：[" + out_res.resp_code + "],描述" + out_res.resp_chin + "!---[" + ret1 + "]");
                    _auo_param.msg = "重打印失败!~r~n" + out_res.resp_chin;
                    return -1;
                }
                Km_Log.WriteLog("重打印成功!---[" + ret1 + "]");
                // bank_code, not card_no, is what gets stored in CardNo here.
                _auo_param.CardNo = out_res.bank_code;
            }
            catch (Exception ee)
            {
                string msg = "UnionPay_Reprint 返回重打印数据异常:" + ee.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }

            string printFile = _auo_param.AppDir + @"\P_TackSingle.txt";
            if (!File.Exists(printFile))
            {
                Km_Log.WriteLog("打印文件" + printFile + "不存在!");
            }
            // Set through the field rather than the parameter; the other operations set it through
            // auo_param.
            _auo_param.PrintFile = printFile;

            _auo_param.msg = "重打印成功!";
            return 1;
        }


    }
}
