/*
 * Drives a card payment terminal through a native DLL loaded by P/Invoke, implementing the
 * Km_UnionPayClass operations for balance query, sale, void, refund, reprint of the last or a
 * chosen receipt, sign-in and settlement. Each override first stores its Km_UnionPayParm in
 * _auo_param and allocates StringBuilder buffers for the DLL to fill. It then judges success in
 * two steps: the call must return 0, and the first two characters of retcode must be "00". Results
 * go back to the caller through the same parameter object (msg, PrintFile), and each override
 * returns 1 on success or -1 otherwise, catching exceptions from the DLL call. Void and refund
 * first collect the original transaction details from Km_UnionRetMemoBankForm, and they write the
 * returned print text to a fixed file through get_printfile.
 */
using System;
using System.Windows.Forms;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;

namespace talmenex.Km_UnionPayAll
{
    public class Km_UnionPaybf : Km_UnionPayClass
    {

        /// <summary>
        /// Registration tag: the code before the colon ("BF") is the same value the void, refund
        /// and reprint-any paths write into CardType, and the text after '*' matches this class
        /// name.
        /// </summary>
        public static String UnionType = "BF:深圳百富(太原建行)*Km_UnionPaybf";

        /// <summary>
        /// Parameter object of the call in progress. Each override replaces it before doing
        /// anything else, so it refers to the most recent caller's object, and results are written
        /// back through it.
        /// </summary>
        private Km_UnionPayParm _auo_param;
        
        /// <summary>
        /// Every entry point uses StdCall with ANSI strings. The StringBuilder arguments are output
        /// buffers whose Capacity sets how many characters the DLL may write, which is why each
        /// caller sizes them before the call (3 for retcode, 128 for dspstr, 640 for prnstr).
        /// </summary>
        [DllImport("pcpos.dll", EntryPoint = "Logon", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int Logon(StringBuilder retcode, StringBuilder dspstr);

        [DllImport("pcpos.dll", EntryPoint = "QueryBalance", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int QueryBalance(StringBuilder retcode, StringBuilder dspstr);

        [DllImport("pcpos.dll", EntryPoint = "SaleTran", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int SaleTran(String amount, StringBuilder retcode, StringBuilder dspstr, StringBuilder prnstr);

        [DllImport("pcpos.dll", EntryPoint = "VoidTran", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int VoidTran(String oldposser, StringBuilder retcode, StringBuilder dspstr, StringBuilder prnstr);

        [DllImport("pcpos.dll", EntryPoint = "RefundTran", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int RefundTran(String amount, String oldhostser, String trdate, StringBuilder retcode, StringBuilder dspstr, StringBuilder prnstr);

        [DllImport("pcpos.dll", EntryPoint = "rolTran", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int rolTran(StringBuilder retcode, StringBuilder dspstr, StringBuilder prnstr);

        [DllImport("pcpos.dll", EntryPoint = "rePrintLast", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int rePrintLast(StringBuilder retcode, StringBuilder dspstr, StringBuilder prnstr);

        [DllImport("pcpos.dll", EntryPoint = "rePrintAny", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int rePrintAny(String oldposser, StringBuilder retcode, StringBuilder dspstr, StringBuilder prnstr);
        
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            
            // If the DLL leaves retcode shorter than two characters, the Substring check below
            // throws ArgumentOutOfRangeException, and the catch turns that into -1.
            StringBuilder retcode=new StringBuilder(3), dspstr=new StringBuilder(128);

            try
            {
                // A nonzero return from the DLL is treated as failure without looking at retcode.
                // A zero return still fails unless retcode starts with "00".
                if (QueryBalance(retcode, dspstr) == 0)
                {
                    if (retcode.ToString().Substring(0, 2) == "00")
                    {
                        Km_Log.WriteLog("UnionPay", "查余额成功!返回码:" + retcode + "\\r\\n交易结果:" + dspstr, null);
                    }
                    else
                    {
                        // Balance is the only operation in this file that reports a failed result
                        // with a MessageBox; msg is left unchanged on both failure branches.
                        MessageBox.Show("查余额失败!返回码:" + retcode + "\\r\\n交易结果:" + dspstr, "提示");

                        Km_Log.WriteLog("查余额失败!返回码:" + retcode + "\\r\\n交易结果:" + dspstr, "", null);
                        return -1;
                    }
                    return 1;
                }
                else
                {
                    MessageBox.Show("查余额失败!返回码:" + retcode + "\\r\\n交易结果:" + dspstr, "提示");

                    Km_Log.WriteLog("查余额失败!返回码:" + retcode + "\\r\\n交易结果:" + dspstr, "", null);
                    return -1;
                }
            }
            catch (Exception ex)
            {
                // Any exception raised by the DLL call lands here, including DllNotFoundException
                // when pcpos.dll cannot be loaded. The text goes into msg so the caller can show
                // it.
                string msg = "UnionPay_Balance 返回查询余额数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg, null);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }

        }
        

        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            String amount;
            StringBuilder retcode=new StringBuilder(3), dspstr=new StringBuilder(128), prnstr=new StringBuilder(640);
                                                
            // The amount is sent in cents as a 12-digit zero-padded string: SaleMoney 12.34
            // becomes 1234, then "000000001234". Convert.ToInt32 rounds to the nearest cent.
            // Because this runs before the try, an OverflowException for amounts above
            // int.MaxValue cents reaches the caller instead of becoming -1.
            int iret = Convert.ToInt32(_auo_param.SaleMoney * 100);
            amount = iret.ToString("000000000000");

            try
            {
                // prnstr receives the receipt text, but this path only logs it. PrintFile is later
                // set to a fixed path that this method does not write, unlike void and refund,
                // which write their own file through get_printfile.
                if (SaleTran(amount, retcode, dspstr, prnstr) == 0)
                {
                    if (retcode.ToString().Substring(0, 2) == "00")
                    {
                        Km_Log.WriteLog("UnionPay", "消费成功!返回码:" + retcode + "\\r\\n交易结果:" + dspstr + "\\r\\n打印字符串:" + prnstr, null);
                    }
                    else
                    {
                        // Both failure branches of the sale put the return code and the display
                        // text in msg for the caller.
                        _auo_param.msg = "消费失败!返回码:" + retcode + "交易结果:" + dspstr;

                        Km_Log.WriteLog("消费失败!返回码:" + retcode + "\\r\\n交易结果:" + dspstr, "", null);
                        return -1;
                    }

                    // PrintFile and the success message are set only after both checks pass; every
                    // failure path returns before reaching here.
                    _auo_param.PrintFile = @"C:\PAXMIS\record.shop";
                    _auo_param.msg = "消费交易成功!";
                    return 1;
                }
                else
                {
                    _auo_param.msg = "消费失败!返回码:" + retcode + "交易结果:" + dspstr;

                    Km_Log.WriteLog("消费失败!返回码:" + retcode + "\\r\\n交易结果:" + dspstr, "", null);
                    return -1;
                }
            }
            catch (Exception ex)
            {
                string msg = "UnionPay_Sale 返回销售数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg, null);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }
        }

        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            String amount, filename;
            StringBuilder retcode= new StringBuilder(3), dspstr=new StringBuilder(128), prnstr=new StringBuilder(640);
            // RetType and CardType configure Km_UnionRetMemoBankForm for a void on this terminal
            // type. RetType is cleared again once the dialog closes, whether or not the operator
            // confirmed, while CardType stays "BF".
            _auo_param.RetType = "撤消交易";
            _auo_param.CardType = "BF";
            Km_UnionRetMemoBankForm frm_BanRetMemo = new Km_UnionRetMemoBankForm(_auo_param);
            frm_BanRetMemo.ShowDialog();
            _auo_param.RetType = "";
            // An empty Returns means the operator cancelled. No DLL call is made, and -1 comes
            // back with a cancel message in msg.
            if (frm_BanRetMemo.Returns == "")
            {
                _auo_param.msg = "取消银联撤消交易操作";
                return -1;
            }

            // amount here holds OrgSerialNo from the dialog, which VoidTran receives as its
            // oldposser argument; no money value is sent for a void.
            amount = frm_BanRetMemo.OrgSerialNo;


            try
            {
                if (VoidTran(amount, retcode, dspstr, prnstr) == 0)
                {
                    if (retcode.ToString().Substring(0, 2) == "00")
                    {
                        Km_Log.WriteLog("UnionPay", "撤消交易成功!返回码:" + retcode + "\\r\\n交易结果:" + dspstr + "\\r\\n打印字符串:" + prnstr, null);
                    }
                    else
                    {
                        // On a declined void, and on a nonzero DLL return below, only the log
                        // records the code; msg keeps whatever it held before.
                        Km_Log.WriteLog("撤消交易失败!返回码:" + retcode + "交易结果:" + dspstr, "", null);
                        return -1;
                    }

                    // filename repeats the path hard-coded in get_printfile. Changing one without
                    // the other would make PrintFile point at a file this class does not write.
                    filename = @"C:\baifuprint\toprint.txt";

                    // get_printfile replaces the file with this transaction's receipt text. An I/O
                    // error there throws into the catch, so the method returns -1 after the
                    // terminal has already reported success.
                    if (get_printfile(prnstr.ToString()) == 1)
                    {
                        Km_Log.WriteLog("生成打印文件" + filename + "成功!", "", null);
                    }
                    else
                    {
                        Km_Log.WriteLog("生成打印文件" + filename + "失败!", "", null);
                    }
                    
                    // PrintFile is set whichever log line was written above.
                    _auo_param.PrintFile = filename ;
                              
                    _auo_param.msg = "撤消交易交易成功!";

                    return 1;

                }
                else
                {
                    Km_Log.WriteLog("撤消交易失败!返回码:" + retcode + "交易结果:" + dspstr, "", null);
                    return -1;
                }
            }
            catch (Exception ex)
            {
                string msg = "UnionPay_Recall 返回撤消数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg, null);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }
        }
        

        /// <summary>
        /// Refund. The operator enters the original reference number and transaction date, and
        /// the refund amount comes from SaleMoney.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            String amount, OrgReferNo, OrgSerialNo, filename;
            StringBuilder retcode = new StringBuilder(3), dspstr = new StringBuilder(128), prnstr = new StringBuilder(640);
            _auo_param.RetType = "退货交易";
            _auo_param.CardType = "BF";
            Km_UnionRetMemoBankForm frm_BanRetMemo = new Km_UnionRetMemoBankForm(_auo_param);
            frm_BanRetMemo.ShowDialog();

            _auo_param.RetType = "";
            if (frm_BanRetMemo.Returns == "")
            {
                _auo_param.msg = "取消银联退货交易操作";
                return -1;
            }

            OrgReferNo = frm_BanRetMemo.OrgReferNo;

            OrgSerialNo = frm_BanRetMemo.OrgSerialNo;

            // Same cent conversion as the sale. For example, a refund of 5.00 is sent as
            // "000000000500", and the conversion sits before the try.
            int iret = Convert.ToInt32(_auo_param.SaleMoney * 100);
            amount = iret.ToString("000000000000");

            try
            {
                // BF's refund dialog takes the original reference in its first box (OrgSerialNo) and
                // the original transaction date in its second (OrgAuthId).
                if (RefundTran(amount, OrgSerialNo, frm_BanRetMemo.OrgAuthId, retcode, dspstr, prnstr) == 0)
                {
                    // Same two-step check as the other operations: a zero DLL result and a retcode
                    // starting with "00".
                    if (retcode.ToString().Substring(0, 2) == "00")
                    {
                        Km_Log.WriteLog("UnionPay", "退货交易成功!返回码:" + retcode + "\\r\\n交易结果:" + dspstr + "\\r\\n打印字符串:" + prnstr, null);
                    }
                    else
                    {
                        Km_Log.WriteLog("退货交易失败!返回码:" + retcode + "交易结果:" + dspstr, "", null);
                        return -1;
                    }

                    filename = @"C:\baifuprint\toprint.txt";

                    if (get_printfile(prnstr.ToString()) == 1)
                    {
                        Km_Log.WriteLog("生成打印文件" + filename + "成功!", "", null);
                    }
                    else
                    {
                        Km_Log.WriteLog("生成打印文件" + filename + "失败!", "", null);
                    }
                    
                    // The refund shares the void's print file, so each void or refund overwrites
                    // the previous receipt text.
                    _auo_param.PrintFile = filename ;
                              
                    _auo_param.msg = "退货交易交易成功!";
                    return 1;
                }
                else
                {
                    Km_Log.WriteLog("退货交易失败!返回码:" + retcode + "交易结果:" + dspstr, "", null);
                    return -1;
                }
            }
            catch (Exception ex)
            {
                string msg = "UnionPay_Return 返回退货数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg, null);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }
        }
      
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            StringBuilder retcode = new StringBuilder(3), dspstr = new StringBuilder(128), prnstr = new StringBuilder(640);

            try
            {
                // rePrintLast takes only output buffers. On success PrintFile points at a fixed
                // reprint path that this method does not write, and msg is left unchanged.
                if (rePrintLast(retcode, dspstr, prnstr) == 0)
                {
                    if (retcode.ToString().Substring(0, 2) == "00")
                    {
                        Km_Log.WriteLog("UnionPay", "重打印成功!返回码:" + retcode + "\\r\\n交易结果:" + dspstr + "\\r\\n打印字符串:" + prnstr, null);
                    }
                    else
                    {
                        Km_Log.WriteLog("重打印失败!返回码:" + retcode + "交易结果:" + dspstr, "", null);
                        return -1;
                    }
                    _auo_param.PrintFile = @"C:\PAXMIS\reprint.shop";

                    return 1;
                }
                else
                {
                    Km_Log.WriteLog("重打印失败!返回码:" + retcode + "交易结果:" + dspstr, "", null);
                    return -1;
                }
            }
            catch (Exception ex)
            {
                string msg = "UnionPay_Reprint 返回重打印数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg, null);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }
        }
        
        public override int UnionPay_Reprint_Anyone(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            String amount;
            StringBuilder retcode = new StringBuilder(3), dspstr = new StringBuilder(128), prnstr = new StringBuilder(640);
            // Uses the same dialog setup as the void (same RetType and cancel message) only to
            // collect a serial number, which is passed as rePrintAny's oldposser argument.
            _auo_param.RetType = "撤消交易";
            _auo_param.CardType = "BF";
            Km_UnionRetMemoBankForm frm_BanRetMemo = new Km_UnionRetMemoBankForm(_auo_param);
            frm_BanRetMemo.ShowDialog();

            _auo_param.RetType = "";
            if (frm_BanRetMemo.Returns == "")
            {
                _auo_param.msg = "取消银联撤消交易操作";
                return -1;
            }

            amount = frm_BanRetMemo.OrgSerialNo;

            try
            {
                if (rePrintAny(amount, retcode, dspstr, prnstr) == 0)
                {
                    if (retcode.ToString().Substring(0, 2) == "00")
                    {
                        Km_Log.WriteLog("UnionPay", "重打印成功!返回码:" + retcode + "\\r\\n交易结果:" + dspstr + "\\r\\n打印字符串:" + prnstr, null);
                    }
                    else
                    {
                        Km_Log.WriteLog("重打印失败!返回码:" + retcode + "交易结果:" + dspstr, "", null);
                        return -1;
                    }
                    // Both reprint methods point PrintFile at the same reprint path.
                    _auo_param.PrintFile = @"C:\PAXMIS\reprint.shop";

                    return 1;
                }
                else
                {
                    Km_Log.WriteLog("重打印失败!返回码:" + retcode + "交易结果:" + dspstr, "", null);
                    return -1;
                }
            }
            catch (Exception ex)
            {
                // The message names UnionPay_Reprint, so exceptions from either reprint method
                // produce identical log text.
                string msg = "UnionPay_Reprint 返回重打印数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg, null);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }
        }

        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            StringBuilder retcode = new StringBuilder(3), dspstr = new StringBuilder(128);

            try
            {
                // Logon takes only output buffers. msg is filled on both failure branches, and on
                // success the method returns 1 without touching msg.
                if (Logon(retcode, dspstr) == 0)
                {
                    if (retcode.ToString().Substring(0, 2) == "00")
                    {
                        Km_Log.WriteLog("UnionPay", "签到成功!返回码:" + retcode + "\\r\\n交易结果:" + dspstr, null);
                    }
                    else
                    {
                        _auo_param.msg = "签到失败!返回码:" + retcode + "交易结果:" + dspstr;

                        Km_Log.WriteLog("签到失败!返回码:" + retcode + "\\r\\n交易结果:" + dspstr, "", null);
                        return -1;
                    }
                    return 1;
                }
                else
                {
                    _auo_param.msg = "签到失败!返回码:" + retcode + "交易结果:" + dspstr;

                    Km_Log.WriteLog("签到失败!返回码:" + retcode + "\\r\\n交易结果:" + dspstr, "", null);
                    return -1;
                }
            }
            catch (Exception ex)
            {
                string msg = "UnionPay_Signin 返回签到数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg, null);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }
        }

        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            StringBuilder retcode = new StringBuilder(3), dspstr = new StringBuilder(128), prnstr = new StringBuilder(640);

            try
            {
                // rolTran carries out the settlement. On success PrintFile is set to a fixed path
                // that this method does not write, and prnstr is not saved.
                if (rolTran(retcode, dspstr, prnstr) == 0)
                {
                    if (retcode.ToString().Substring(0, 2) == "00")
                    {
                        Km_Log.WriteLog("UnionPay", "结算成功!返回码:" + retcode + "\\r\\n交易结果:" + dspstr, null);
                    }
                    else
                    {
                        _auo_param.msg = "结算失败!返回码:" + retcode + "交易结果:" + dspstr;

                        Km_Log.WriteLog("结算失败!返回码:" + retcode + "\\r\\n交易结果:" + dspstr, "", null);
                        return -1;
                    }
                    _auo_param.PrintFile = @"C:\PAXMIS\rol.shop";
                    return 1;
                }
                else
                {
                    _auo_param.msg = "结算失败!返回码:" + retcode + "交易结果:" + dspstr;

                    Km_Log.WriteLog("结算失败!返回码:" + retcode + "\\r\\n交易结果:" + dspstr, "", null);
                    return -1;
                }
            }
            catch (Exception ex)
            {
                string msg = "UnionPay_Settle 返回结算数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg, null);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }
        }
        

        /// <summary>
        /// Writes prnstr plus a line terminator to C:\baifuprint\toprint.txt, creating the folder
        /// when absent; FileMode.Create truncates any earlier content. It returns 1 whenever it
        /// finishes, and any exception from the directory or file calls propagates to the caller.
        /// StreamWriter's default encoding is UTF-8, so the receipt text is stored in that
        /// encoding.
        /// </summary>
        public  int get_printfile(string prnstr)
        {

            string destDirName = @"C:\baifuprint";

            if (!Directory.Exists(destDirName))   //如果不存在
            {
                Directory.CreateDirectory(destDirName);   //创建新文件夹
            }

            FileStream fileStream = new FileStream(@"C:\baifuprint\toprint.txt", FileMode.Create, FileAccess.Write);
            StreamWriter streamWriter = new StreamWriter(fileStream);
            streamWriter.WriteLine(prnstr); 
            streamWriter.Close();
            fileStream.Close();

            return 1;
        }
        
    }
}
