/*
 * Runs card transactions on a payment terminal through a native library. Each overridden method
 * sets a transaction code and a comma-separated PreInput string, then passes them with three empty
 * reserved buffers to wf_execute. The outcome is judged only by whether the RetStr reply, a buffer
 * with capacity 1024, starts with "00". wf_execute picks one of two DLL entry points from an ini
 * setting and turns any exception into -1 with a message. Every public method first stores its
 * Km_UnionPayParm in _auo_param, because wf_execute writes error text there. Results go back
 * through msg, CardNo and PrintFile on that object, with 1 for success and -1 otherwise.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

using talmenex;




namespace talmenex.Km_UnionPayAll
{
    public class Km_UnionPayzg : Km_UnionPayClass
    {
        ///浙江工行MIS接口
        public static string UnionType = "ZG:浙江工商银行MIS接口" + "*" + "Km_UnionPayzg";

        /// <summary>
        /// Parameter object of the call in progress. Each public method sets it first, and
        /// wf_execute writes msg into it on an exception, so wf_execute must not run before one of
        /// those methods has assigned it.
        /// </summary>
        private Km_UnionPayParm _auo_param;

        /// <summary>
        /// Entry point used when the ZJGH ini key holds anything other than "0". Its long return
        /// value is not read by wf_execute; the transaction result comes back as text in RetStr.
        /// </summary>
        [DllImport("tzhispos.dll", EntryPoint = "DoICBCZJMisTranSTDtz", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern long DoICBCZJMisTranSTDtz(
                         StringBuilder Id,
                         StringBuilder PreInput,
                         StringBuilder Rsv1,
                         StringBuilder Rsv2,
                         StringBuilder Rsv3,
                         StringBuilder RetStr);

        /// <summary>
        /// Entry point chosen when ZJGH is "0". Both imports take the same six ANSI buffers, and
        /// RetStr's capacity sets how much reply text the library can hand back.
        /// </summary>
        [DllImport("MposCore.dll", EntryPoint = "DoICBCZJMisTranSTD1", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern long DoICBCZJMisTranSTD1(
                         StringBuilder Id,
                         StringBuilder PreInput,
                         StringBuilder Rsv1,
                         StringBuilder Rsv2,
                         StringBuilder Rsv3,
                         StringBuilder RetStr);
        //余额查询
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {

            // Stored before the call so wf_execute can report an exception into msg.
            _auo_param = auo_param;

            // Transaction code sent as Id. A balance query sends an empty PreInput.
            System.Text.StringBuilder Id = new System.Text.StringBuilder("2002");
            System.Text.StringBuilder PreInput = new System.Text.StringBuilder("");
            System.Text.StringBuilder Rsv1 = new System.Text.StringBuilder("");
            System.Text.StringBuilder Rsv2 = new System.Text.StringBuilder("");
            System.Text.StringBuilder Rsv3 = new System.Text.StringBuilder("");
            // Reply buffer. Its 1024-character capacity is the space offered to the library for
            // the reply.
            System.Text.StringBuilder RetStr = new System.Text.StringBuilder(1024);

            Km_Log.WriteLog("UnionPay", "zg.UnionPay_Balance传入参数:"
                                                                                + "ID=" + Id.ToString()
                                                                                + ", PREINPUT=" + PreInput.ToString(), null);

            // The return value is not tested here, so the outcome is decided only from RetStr
            // below.
            wf_execute(Id, PreInput, Rsv1, Rsv2, Rsv3, RetStr);

            Km_Log.WriteLog("UnionPay", "zg.UnionPay_Balance返回参数:" + RetStr.ToString(), null);

            // The first two reply characters are the result code, and "00" is the only value taken
            // as success. A reply shorter than two characters makes Substring throw
            // ArgumentOutOfRangeException.
            if (RetStr.ToString().Substring(0, 2) == "00")
            {
                Km_Log.WriteLog("UnionPay", "查询余额成功:" + RetStr.ToString().Trim(), null);
            }
            else
            {
                Km_Log.WriteLog("UnionPay", "查询余额失败:" + RetStr.ToString().Trim(), null);
                // The trimmed raw reply is appended so the caller can show the library's own error
                // text.
                _auo_param.msg = "查询余额失败!" + RetStr.ToString().Trim();
                return -1;
            }

            _auo_param.msg = "查询余额成功!";
            return 1;
        }

        //撤销
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            // Fixed folder for the receipt file. The success path only builds the path and does
            // not check that the file exists.
            string PrintFile = "c:\\gmc\\";                        //打印文件路径
            string Prtfile = "";				//实际打印文件

            _auo_param = auo_param;
            // RetType is set only while the dialog is open and is cleared right after, whether or
            // not the user cancels.
            _auo_param.RetType = "撤消交易";
            // The second argument lists the fields the form asks for, separated by '/'.
            Km_UnionRetMemoBankForm_new frm = new Km_UnionRetMemoBankForm_new(_auo_param, "原检索参考号_8/");
            frm.ShowDialog();
            _auo_param.RetType = "";
            // An empty Returns means the dialog was cancelled, and no library call is made.
            if (frm.Returns == "")
            {
                _auo_param.msg = "提示:取消银联撤消交易操作";
                return -1;
            }

            // The form receives this instance. The amount is then read from the inherited is_money
            // after the form closes.
            Km_UnionMoneyForm mfrm = new Km_UnionMoneyForm(this);
            mfrm.ShowDialog();

            _auo_param.SaleMoney = Convert.ToDouble(is_money);


            // Amount in cents as 12 zero-padded digits: 12.34 becomes 1234 and then
            // "000000001234". Convert.ToInt32 rounds to the nearest whole number instead of
            // truncating, so 0.29 * 100 = 28.999999999999996 still gives 29. I1 takes
            // _auo_param.OrgReferNo as it stands after both dialogs.
            string PreInput = "AMT1=" + Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000")
                               + ",I1=" + _auo_param.OrgReferNo;


            System.Text.StringBuilder Id = new System.Text.StringBuilder("1101");
            System.Text.StringBuilder PreInput1 = new System.Text.StringBuilder(PreInput);
            System.Text.StringBuilder Rsv1 = new System.Text.StringBuilder("");
            System.Text.StringBuilder Rsv2 = new System.Text.StringBuilder("");
            System.Text.StringBuilder Rsv3 = new System.Text.StringBuilder("");
            System.Text.StringBuilder RetStr = new System.Text.StringBuilder(1024);

            Km_Log.WriteLog("UnionPay", "zg.UnionPay_Recall传入参数:"
                                 + "ID=" + Id.ToString()
                                 + ", PREINPUT=" + PreInput1.ToString(), null);

            // An exception in the library call ends the recall with -1, keeping the message
            // wf_execute already wrote into msg.
            if (wf_execute(Id, PreInput1, Rsv1, Rsv2, Rsv3, RetStr) != 1)
            {
                return -1;
            }

            Km_Log.WriteLog("UnionPay", "zg.UnionPay_Recall返回参数:" + RetStr.ToString(), null);

            if (RetStr.ToString().Substring(0, 2) == "00")
            {
                Km_Log.WriteLog("UnionPay", "撤销交易成功:" + RetStr.ToString().Trim(), null);
            }
            else
            {
                Km_Log.WriteLog("UnionPay", "撤销交易失败:" + RetStr.ToString().Trim(), null);
                _auo_param.msg = "撤销交易失败!" + RetStr.ToString().Trim();
                return -1;
            }


            // Characters 2 to 20 of the reply, the 19 that follow the result code, are stored as
            // the card number. The reply must be at least 21 characters long or Substring throws.
            _auo_param.CardNo = RetStr.ToString().Substring(2, 19);

            Prtfile = PrintFile + "ICBCPRTTKT.txt";
            _auo_param.PrintFile = Prtfile;

            _auo_param.msg = "撤消交易成功!";
            return 1;
        }

        //重打印
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            string PrintFile = "c:\\gmc\\";                        //打印文件路径
            string Prtfile = "";				//实际打印文件

            _auo_param = auo_param;

            // Reprint sends no PreInput. On success only the receipt path and message are set.
            System.Text.StringBuilder Id = new System.Text.StringBuilder("4005");
            System.Text.StringBuilder PreInput = new System.Text.StringBuilder("");
            System.Text.StringBuilder Rsv1 = new System.Text.StringBuilder("");
            System.Text.StringBuilder Rsv2 = new System.Text.StringBuilder("");
            System.Text.StringBuilder Rsv3 = new System.Text.StringBuilder("");
            System.Text.StringBuilder RetStr = new System.Text.StringBuilder(1024);

            Km_Log.WriteLog("UnionPay", "zg.UnionPay_Reprint传入参数:"
                                 + "ID=" + Id.ToString()
                                 + ", PREINPUT=" + PreInput.ToString(), null);

            wf_execute(Id, PreInput, Rsv1, Rsv2, Rsv3, RetStr);

            Km_Log.WriteLog("UnionPay", "zg.UnionPay_Reprint返回参数:" + RetStr.ToString(), null);

            if (RetStr.ToString().Substring(0, 2) == "00")
            {
                Km_Log.WriteLog("UnionPay", "重打印成功:" + RetStr.ToString().Trim(), null);
            }
            else
            {
                Km_Log.WriteLog("UnionPay", "重打印失败:" + RetStr.ToString().Trim(), null);
                _auo_param.msg = "重打印失败!" + RetStr.ToString().Trim();
                return -1;
            }

            // Every printing transaction in this class points PrintFile at this same fixed path.
            Prtfile = PrintFile + "ICBCPRTTKT.txt";
            _auo_param.PrintFile = Prtfile;
            _auo_param.msg = "重打印成功!";
            return 1;
        }


        //退货交易
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            string PreInput;
            string PrintFile = "c:\\gmc\\";                        //打印文件路径
            string Prtfile = "";				//实际打印文件
            string p_OrigCardType;
            string p_OrigSey;
            string p_OrigRetNo;

            _auo_param = auo_param;

            // Type chooser. An empty Returns cancels, the recall label hands the whole flow to
            // UnionPay_Recall, and any other value continues as a refund.
            Km_UnionRetTypeSelect size = new Km_UnionRetTypeSelect();
            size.ShowDialog();

            // A cancel here sets msg and returns before any form or library call.
            if (size.Returns == "")
            {
                _auo_param.msg = "取消交易选择";
                return -1;
            }
            else if (size.Returns == "撤消交易")
            { return UnionPay_Recall(_auo_param); }

            _auo_param.RetType = "退货";
            // This form asks for three original-transaction fields instead of the single field
            // used by recall.
            Km_UnionRetMemoBankForm_new frm = new Km_UnionRetMemoBankForm_new(_auo_param, "原检索参考号_8/原交易日期_8/原交易终端号_3/");
            frm.ShowDialog();
            _auo_param.RetType = "";
            if (frm.Returns == "")
            {
                _auo_param.msg = "提示:取消银联退货交易操作";
                return -1;
            }

            // The form outputs map to PreInput keys in this order: OrgSerialNo to I1, OrgAuthId to
            // I2 and OrgReferNo to I3.
            p_OrigCardType = frm.OrgSerialNo;
            p_OrigSey = frm.OrgAuthId;
            p_OrigRetNo = frm.OrgReferNo;


            Km_UnionMoneyForm mfrm = new Km_UnionMoneyForm(this);
            mfrm.ShowDialog();

            // The amount comes from is_money after the amount form closes, as in UnionPay_Recall.
            _auo_param.SaleMoney = Convert.ToDouble(is_money);


            // With 5.00 and form values A, B and C this gives "AMT1=000000000500,I1=A,I2=B,I3=C".
            PreInput = "AMT1=" + Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000")
             + ",I1=" + p_OrigCardType
             + ",I2=" + p_OrigSey
             + ",I3=" + p_OrigRetNo;

            System.Text.StringBuilder Id = new System.Text.StringBuilder("1102");
            System.Text.StringBuilder PreInput1 = new System.Text.StringBuilder(PreInput);
            System.Text.StringBuilder Rsv1 = new System.Text.StringBuilder("");
            System.Text.StringBuilder Rsv2 = new System.Text.StringBuilder("");
            System.Text.StringBuilder Rsv3 = new System.Text.StringBuilder("");
            System.Text.StringBuilder RetStr = new System.Text.StringBuilder(1024);

            Km_Log.WriteLog("UnionPay", "zg.UnionPay_Return传入参数:"
                                            + "ID=" + Id.ToString()
                                            + ", PREINPUT=" + PreInput1.ToString(), null);

            // The return value is not tested, so success or failure is read only from the reply
            // code below.
            wf_execute(Id, PreInput1, Rsv1, Rsv2, Rsv3, RetStr);

            Km_Log.WriteLog("UnionPay", "zg.UnionPay_Return返回参数:" + RetStr.ToString(), null);

            if (RetStr.ToString().Substring(0, 2) == "00")
            {
                Km_Log.WriteLog("UnionPay", "退货交易成功:" + RetStr.ToString().Trim(), null);
            }
            else
            {
                Km_Log.WriteLog("UnionPay", "退货交易失败:" + RetStr.ToString().Trim(), null);
                _auo_param.msg = "退货交易失败!" + RetStr.ToString().Trim();
                return -1;
            }

            // The card number is taken from characters 2 to 20 of the reply, as in
            // UnionPay_Recall.
            _auo_param.CardNo = RetStr.ToString().Substring(2, 19);
            Prtfile = PrintFile + "ICBCPRTTKT.txt";
            _auo_param.PrintFile = Prtfile;
            _auo_param.msg = "退货交易成功!";

            return 1;
        }



        //刷卡消费
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            string PrintFile = "c:\\gmc\\";                        //打印文件路径
            string Prtfile = "";				//实际打印文件

            _auo_param = auo_param;

            // The amount comes straight from the caller's SaleMoney with no dialog, so 100.5 gives
            // "AMT1=000000010050". Amounts above int.MaxValue / 100 (about 21474836.47) make
            // Convert.ToInt32 throw OverflowException before any library call.
            string PreInput = "AMT1=" + Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");


            System.Text.StringBuilder Id = new System.Text.StringBuilder("1001");
            System.Text.StringBuilder PreInput1 = new System.Text.StringBuilder(PreInput);
            System.Text.StringBuilder Rsv1 = new System.Text.StringBuilder("");
            System.Text.StringBuilder Rsv2 = new System.Text.StringBuilder("");
            System.Text.StringBuilder Rsv3 = new System.Text.StringBuilder("");
            System.Text.StringBuilder RetStr = new System.Text.StringBuilder(1024);

            Km_Log.WriteLog("UnionPay", "zg.UnionPay_Sale传入参数:"
                                 + "ID=" + Id.ToString()
                                 + ", PREINPUT=" + PreInput1.ToString(), null);

            // An exception in the library call ends the sale with -1, and msg holds the text
            // wf_execute wrote.
            if (wf_execute(Id, PreInput1, Rsv1, Rsv2, Rsv3, RetStr) != 1)
            {
                return -1;
            }

            Km_Log.WriteLog("UnionPay", "zg.UnionPay_Sale返回参数:" + RetStr.ToString(), null);

            if (RetStr.ToString().Substring(0, 2) == "00")
            {
                Km_Log.WriteLog("UnionPay", "刷卡消费成功:" + RetStr.ToString().Trim(), null);
            }
            else
            {
                Km_Log.WriteLog("UnionPay", "刷卡消费失败:" + RetStr.ToString().Trim(), null);
                _auo_param.msg = "刷卡消费失败!" + RetStr.ToString().Trim();
                return -1;
            }

            // The card number is the 19 characters after the two-character result code.
            _auo_param.CardNo = RetStr.ToString().Substring(2, 19);
            Prtfile = PrintFile + "ICBCPRTTKT.txt";
            _auo_param.PrintFile = Prtfile;
            _auo_param.msg = "刷卡消费成功!";
            return 1;
        }

        //结算
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            string PrintFile = "c:\\gmc\\";                        //打印文件路径
            string Prtfile = "";				//实际打印文件

            _auo_param = auo_param;

            // Settlement sends no amount. On success it sets the receipt path and message but no
            // card number.
            System.Text.StringBuilder Id = new System.Text.StringBuilder("4004");
            System.Text.StringBuilder PreInput = new System.Text.StringBuilder("");
            System.Text.StringBuilder Rsv1 = new System.Text.StringBuilder("");
            System.Text.StringBuilder Rsv2 = new System.Text.StringBuilder("");
            System.Text.StringBuilder Rsv3 = new System.Text.StringBuilder("");
            System.Text.StringBuilder RetStr = new System.Text.StringBuilder(1024);

            Km_Log.WriteLog("UnionPay", "zg.UnionPay_Settle传入参数:"
                                 + "ID=" + Id.ToString()
                                 + ", PREINPUT=" + PreInput.ToString(), null);

            // The return value is not tested; the reply code below decides the result.
            wf_execute(Id, PreInput, Rsv1, Rsv2, Rsv3, RetStr);

            Km_Log.WriteLog("UnionPay", "zg.UnionPay_Settle返回参数:" + RetStr.ToString(), null);

            if (RetStr.ToString().Substring(0, 2) == "00")
            {
                Km_Log.WriteLog("UnionPay", "结算交易成功:" + RetStr.ToString().Trim(), null);
            }
            else
            {
                Km_Log.WriteLog("UnionPay", "结算交易失败:" + RetStr.ToString().Trim(), null);
                _auo_param.msg = "结算交易失败!" + RetStr.ToString().Trim();
                return -1;
            }

            Prtfile = PrintFile + "ICBCPRTTKT.txt";
            _auo_param.PrintFile = Prtfile;
            _auo_param.msg = "结算交易成功!";
            return 1;
        }

        //签到
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            // Sign-in sends an empty PreInput and sets no print file or card number.
            System.Text.StringBuilder Id = new System.Text.StringBuilder("4001");
            System.Text.StringBuilder PreInput = new System.Text.StringBuilder("");
            System.Text.StringBuilder Rsv1 = new System.Text.StringBuilder("");
            System.Text.StringBuilder Rsv2 = new System.Text.StringBuilder("");
            System.Text.StringBuilder Rsv3 = new System.Text.StringBuilder("");
            System.Text.StringBuilder RetStr = new System.Text.StringBuilder(1024);

            Km_Log.WriteLog("UnionPay", "zg.UnionPay_Signin传入参数:"
                                 + "ID=" + Id.ToString()
                                 + ", PREINPUT=" + PreInput.ToString(), null);

            wf_execute(Id, PreInput, Rsv1, Rsv2, Rsv3, RetStr);

            Km_Log.WriteLog("UnionPay", "zg.UnionPay_Signin返回参数:" + RetStr.ToString(), null);

            if (RetStr.ToString().Substring(0, 2) == "00")
            {
                Km_Log.WriteLog("UnionPay", "银行签到成功:" + RetStr.ToString().Trim(), null);
            }
            else
            {
                Km_Log.WriteLog("UnionPay", "银行签到失败:" + RetStr.ToString().Trim(), null);
                _auo_param.msg = "银行签到失败!" + RetStr.ToString().Trim();
                return -1;
            }
            _auo_param.msg = "银行签到完成!";
            return 1;
        }

        /// <summary>
        /// Returns 1 whenever the library call completes without throwing and -1 otherwise. A
        /// result of 1 therefore says nothing about the transaction, which callers read from
        /// retstr.
        /// </summary>
        public int wf_execute(StringBuilder id,
                             StringBuilder preinput,
                             StringBuilder rsv1,
                             StringBuilder rsv2,
                             StringBuilder rsv3,
                             StringBuilder retstr)
        {
            // The ini file is read on every call, relative to the process's current directory at
            // that moment, so the chosen library can change between calls.
            Km_IniFile ini = new Km_IniFile(Environment.CurrentDirectory + "\\kmjxc.ini");
            string ZJGH = ini.ReadString("UNIONPAY", "ZJGH", "0");

            try
            {
                // Only the exact text "0" selects MposCore.dll. Any other value, such as "1" or
                // "00", selects tzhispos.dll.
                if (ZJGH == "0")
                {
                    DoICBCZJMisTranSTD1(id, preinput, rsv1, rsv2, rsv3,
                                    retstr);
                }
                else
                {
                    DoICBCZJMisTranSTDtz(id, preinput, rsv1, rsv2, rsv3,
                                retstr);
                }
            }
            catch (Exception ex)
            {
                // A missing DLL or entry point (DllNotFoundException, EntryPointNotFoundException)
                // and any other failure of the call land here. The id text is included in the
                // logged message.
                string msg = "执行[" + id + "]数据异常:" + ex.Message.ToString();

                Km_Log.WriteLog("UnionPay", msg, null);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }

            return 1;
        }
    }
}
