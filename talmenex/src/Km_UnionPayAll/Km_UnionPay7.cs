/*
 * Runs card operations against an external terminal program using only files. For each operation
 * it builds one fixed-width request line and writes it to request.TXT, starts the program, waits,
 * then reads the first line of response.TXT by column position. Every public operation repeats
 * this sequence with its own request code, log tag and success handling. UnionPay_Return can hand
 * the whole call over to UnionPay_Recall. Results reach the caller only through the parameter
 * object's msg, CardNo and PrintFile fields, and the int result is either iret_ok or whatever
 * func_uf_stop returns. Each call deletes the old response and overwrites the request at fixed
 * paths, so calls are meant to run one after another.
 */
using System;
using System.Runtime.InteropServices; 
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;  

namespace talmenex.Km_UnionPayAll  
{
    /// <summary>
    /// Drives the terminal program installed under c:\gmc: each operation writes one fixed-width
    /// line to request.TXT, launches gmc.EXE, blocks until its window and response.TXT both exist (or it exits),
    /// then parses the response by fixed column offsets.
    /// </summary>
    public class Km_UnionPay7 : Km_UnionPayClass
    {
        /// <summary>
        /// The text after the asterisk matches this class name.
        /// </summary>
        static public string UnionType = "7:银联商务(上海)*Km_UnionPay7";

        /// <summary>
        /// Holds the parameter object of the call in progress. Every operation assigns it before
        /// any check, and all later reads and writes of SaleMoney, CashNo, OperNo, msg, CardNo and
        /// PrintFile go through it, so the caller sees results on the object it passed in. When
        /// UnionPay_Return hands over to UnionPay_Recall, the same object is assigned again.
        /// </summary>
        private Km_UnionPayParm _auo_param;

        /// <summary>
        /// Used only to poll for the terminal program's window; the window title is passed as null,
        /// so only the class name is matched.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "FindWindow")]
        private static extern IntPtr FindWindowByClass(string lpClassName, string lpWindowName);

        /// <summary>
        /// Adapter used by every wait loop in this class. The ref parameters are only read and
        /// passed on by value. The returned handle is widened to ulong, so a window that is not
        /// found gives 0, and the loops' "&lt;= 0" test on an unsigned value is true only for that
        /// 0.
        /// </summary>
        private static ulong FindWindow(ref string lpClassName, ref string lpWindowName)
        {
            return (ulong)FindWindowByClass(lpClassName, lpWindowName).ToInt64();
        }
        
        #region Km_UnionPayClass 成员

        /// <summary>
        /// Sends the "0" request code with the current SaleMoney and on success returns the card
        /// number without setting PrintFile.
        /// </summary>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            // Every method hard-codes this folder; the request, response and executable paths are
            // all built from it.
            string vs_inputstr = "c:\\gmc";
            string ls_filepath;
            string ls_addinfo, ls_transcode, ls_request, ls_response, ls_reqtmp = null;
            string ls_window;
            string ls_recmchntgrp;


            // Stored first so that the install checks just below can already report their failure
            // text through msg.
            _auo_param = auo_param;

            // Class name polled for in the wait loop. The terminal program counts as ready only
            // once a window of this class exists and response.TXT has appeared.
            ls_window = "CupCard Program";
            
            // The install checks run before any file is touched, so a missing folder or executable
            // leaves request.TXT and response.TXT as they were and starts nothing.
            if (!Directory.Exists(vs_inputstr))
            {
                this._auo_param.msg = "请先安装上海商务银联系统";
                return func_uf_stop();
            }
            ls_filepath = vs_inputstr + "\\gmc.EXE";
            if (!File.Exists(ls_filepath))
            {
                this._auo_param.msg = "请先安装上海商务银联系统安装不完整";
                return func_uf_stop();
            }

            // Clearing any previous response first is what lets the wait loop below tell a fresh
            // answer from an old one.
            ls_response = vs_inputstr + "\\response.TXT";
            if (File.Exists(ls_response))
            {
                File.Delete(ls_response);
            }
            ls_request = vs_inputstr + "\\request.TXT";
            // This repeats the response check above; request.TXT is created or emptied when the
            // request is written.
            if (File.Exists(ls_response))
            {
                File.Delete(ls_response);
            }
            string ls_amt;

            // The amount is sent in cents, for example 12.34 becomes 1234 and then "000000001234";
            // Convert.ToInt32 rounds a fractional cent to even and throws above int.MaxValue.
            int iaa = Convert.ToInt32(_auo_param.SaleMoney * 100);
            ls_amt = iaa.ToString("000000000000");
            // Cashier number is padded to 5 characters and operator number to 6; a longer value
            // makes the negative count throw ArgumentOutOfRangeException before anything is
            // written.
            ls_addinfo = _auo_param.CashNo + new string(' ', 5 - _auo_param.CashNo.Length) +
                       _auo_param.OperNo + new string(' ', 6 - _auo_param.OperNo.Length) + "0" + ls_amt + "000000000";
            // FileMode.Create makes request.TXT if it is missing and empties it first, so only the
            // new line is left in it.
            FileStream FileStream1 = new FileStream(ls_request, FileMode.Create, FileAccess.Write);
            // Through the StreamWriter, the request is written in its default UTF-8 encoding, and
            // WriteLine ends it with the platform newline. For CashNo "01", OperNo "1001" and
            // 12.34, the file holds "01   1001  0000000001234000000000", which is 5 + 6 + 1 + 12 +
            // 9 = 33 characters, with the request code "0" at column 11.
            StreamWriter StreamWriter = new StreamWriter(FileStream1);
            StreamWriter.WriteLine(ls_addinfo);
            // Closing the writer flushes the line and also closes FileStream1, which leaves the
            // next Close with nothing to do. Both happen before the program is started, so the
            // whole line is on disk when it runs.
            StreamWriter.Close();
            FileStream1.Close();

            // The log entry carries the request path and the exact line sent, tagged uf_balance.
            Km_Log.WriteLog("UnionPay", "7.uf_balance传入参数："+ ls_request +" "+ ls_addinfo);

            // The loop ends once both the window is found and the response file exists, or the
            // program exits; there is no timeout, and DoEvents keeps the form repainting while it
            // waits and also lets other UI events run.
            Process proc = Process.Start(ls_filepath);
            do
            {
                // Each pass sleeps 50 ms. For example, a response that takes 3 seconds costs about
                // 60 passes. Each pass tests the window first and checks the file only once the
                // window is found, then asks whether the process has exited.
                System.Threading.Thread.Sleep(50);
                Application.DoEvents();
                // ls_transcode serves only as the null title argument and is set again on every
                // pass before the condition reads it.
                ls_transcode = null;
            }
            while (((FindWindow(ref ls_window, ref ls_transcode) <= 0) || (!File.Exists(ls_response))) && !proc.HasExited);
            // The loop stops either when the window and response.TXT have both been seen, or when
            // the process has exited. Only the exit case can leave the file missing, and that case
            // is reported as a failed open. An exit after writing the file still goes on to the
            // parse below.
            if (!File.Exists(ls_response))
            {
                this._auo_param.msg = "打开返回文件" + ls_response + "失败!";
                return (func_uf_stop());
            }


            string ls_rec;
            // The first line of the file is taken as the whole response; on the null path below
            // the reader is left open.
            FileStream FileStreamT = new FileStream(ls_response, FileMode.Open, FileAccess.Read);
            StreamReader StreamReaderT = new StreamReader(FileStreamT);
            // ReadLine returns null when response.TXT is empty, which takes the same failure text
            // as a missing file.
            ls_rec = StreamReaderT.ReadLine();
            // ls_reqtmp starts as null, and appending a string to null yields just that string, so
            // afterwards it holds exactly the first response line.
            if (ls_rec != null) ls_reqtmp += ls_rec;
            else
            {
                this._auo_param.msg = "打开返回文件" + ls_response + "失败!";
                return (func_uf_stop());
            }
            StreamReaderT.Close();
            FileStreamT.Close();
            // #####返回码处理######
            string gs_rec_type;
           
            gs_rec_type = "";
            // The first two characters are the result code, and "00" means success; a line shorter
            // than 2 throws.
            gs_rec_type = ls_reqtmp.Substring(0, 2);

            // The comparison is exact and case-sensitive, so every other two-character code takes
            // the failure branch.
            if (gs_rec_type != "00")
            {
                // On failure columns 2 to 41 carry the message text, so a failed response line
                // must be at least 42 characters long.
                ls_recmchntgrp = ls_reqtmp.Substring(2, 40);
                // The 40 characters are appended after the fixed failure prefix exactly as read,
                // trailing spaces included.
                this._auo_param.msg = "交易失败" + ls_recmchntgrp;
                return (func_uf_stop());
            }

            // The card number is read as 19 characters starting at column 14, so a successful line
            // needs at least 33 characters.
            this._auo_param.CardNo = ls_reqtmp.Substring(14, 19);



            // On success msg is not assigned here, so it keeps the value it had when the caller
            // passed the object in.
            return (iret_ok);
        }

        /// <summary>
        /// Sale uses request code "C"; on success it points PrintFile at receipt.txt in AppDir.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            string vs_inputstr = "c:\\gmc";
            string ls_filepath;
            string ls_addinfo, ls_transcode, ls_request, ls_response, ls_reqtmp = null;
            string ls_window;
            string ls_filepathx1;
            string ls_recmchntgrp;

            
            // Assigned before the checks, as in every operation, so each early return reports
            // through the caller's object.
            _auo_param = auo_param;


            ls_window = "CupCard Program";

            if (!Directory.Exists(vs_inputstr))
            {
                this._auo_param.msg = "请先安装上海商务银联系统";
                return func_uf_stop();
            }
            ls_filepath = vs_inputstr + "\\gmc.EXE";
            if (!File.Exists(ls_filepath))
            {
                this._auo_param.msg = "请先安装上海商务银联系统安装不完整";
                return func_uf_stop();
            }

            ls_response = vs_inputstr + "\\response.TXT";
            if (File.Exists(ls_response))
            {
                File.Delete(ls_response);
            }
            ls_request = vs_inputstr + "\\request.TXT";
            if (File.Exists(ls_response))
            {
                File.Delete(ls_response);
            }
            string ls_amt;

            // A negative SaleMoney gives a negative iaa. The "000000000000" format then prefixes a
            // minus sign, producing 13 characters instead of 12.
            int iaa = Convert.ToInt32(_auo_param.SaleMoney * 100);
            ls_amt = iaa.ToString("000000000000");
            // Only the request code differs from the balance line. For 12.34 with CashNo "01" and
            // OperNo "1001", the sale line is "01   1001  C000000001234000000000".
            ls_addinfo = _auo_param.CashNo + new string(' ', 5 - _auo_param.CashNo.Length) +
                       _auo_param.OperNo + new string(' ', 6 - _auo_param.OperNo.Length) + "C" + ls_amt + "000000000";
            FileStream FileStream1 = new FileStream(ls_request, FileMode.Create, FileAccess.Write);
            StreamWriter StreamWriter = new StreamWriter(FileStream1);
            StreamWriter.WriteLine(ls_addinfo);
            StreamWriter.Close();
            FileStream1.Close();

            Km_Log.WriteLog("UnionPay", "7.uf_sale传入参数：" + ls_request + " " + ls_addinfo);

            // gmc.EXE receives no arguments. The only data this method hands it is the request.TXT
            // line written above.
            Process proc = Process.Start(ls_filepath);
            // Example: if the window appears at 0.5 s and response.TXT at 2 s, the first pass
            // after 2 s ends the loop. If the program instead exits at 1 s without writing a
            // response, the loop stops on that pass and the existence check below fails.
            do
            {
                System.Threading.Thread.Sleep(50);
                Application.DoEvents();
                ls_transcode = null;
            }
            while (((FindWindow(ref ls_window, ref ls_transcode) <= 0) || (!File.Exists(ls_response))) && !proc.HasExited);
            if (!File.Exists(ls_response))
            {
                this._auo_param.msg = "打开返回文件" + ls_response + "失败!";
                return (func_uf_stop());
            }

            string ls_rec;
            FileStream FileStreamT = new FileStream(ls_response, FileMode.Open, FileAccess.Read);
            StreamReader StreamReaderT = new StreamReader(FileStreamT);
            ls_rec = StreamReaderT.ReadLine();
            if (ls_rec != null) ls_reqtmp += ls_rec;
            else
            {
                this._auo_param.msg = "打开返回文件" + ls_response + "失败!";
                return (func_uf_stop());
            }
            StreamReaderT.Close();
            FileStreamT.Close();
            // #####返回码处理######
            string gs_rec_type;

            gs_rec_type = "";
            // The result code is taken from the response line read above, not from the exit code
            // of gmc.EXE, which is never inspected.
            gs_rec_type = ls_reqtmp.Substring(0, 2);

            if (gs_rec_type != "00")
            {
                ls_recmchntgrp = ls_reqtmp.Substring(2, 40);
                this._auo_param.msg = "交易失败" + ls_recmchntgrp;
                return (func_uf_stop());
            }

            // CardNo is set before the receipt step, so a successful sale returns the card number
            // whether or not the receipt file exists.
            this._auo_param.CardNo =  ls_reqtmp.Substring(14, 19);
            
            

            // ####处理打印文件名####
            ls_filepathx1 = _auo_param.AppDir + "\\receipt.txt";
            // A missing receipt is only logged; PrintFile is still set and the result still counts
            // as success.
            if (!File.Exists(ls_filepathx1))
            {
                // This log call passes the message as the first argument and an empty second
                // argument, the reverse order of the "UnionPay" calls above.
                Km_Log.WriteLog("打印文件" + ls_filepathx1 + "不存在!","");
            }

            // PrintFile receives the path AppDir plus "\receipt.txt". This method only checks for
            // that file and passes its path on; it never reads or writes it.
            this._auo_param.PrintFile = ls_filepathx1;
            // Success text is set only by sale, void, refund, reprint and settlement. Balance and
            // sign-in leave msg unchanged on success.
            this._auo_param.msg = "消费成功";
            return (iret_ok);
        }

        /// <summary>
        /// Void uses request code "D", the same code UnionPay_Return sends.
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            string vs_inputstr = "c:\\gmc";
            string ls_filepath;
            string ls_addinfo, ls_transcode, ls_request, ls_response, ls_reqtmp = null;
            string ls_window;
            string ls_filepathx1;
            string ls_recmchntgrp;

            
            // When UnionPay_Return has chosen void, this assigns the same object it already
            // stored.
            _auo_param = auo_param;

            ls_window = "CupCard Program";

            if (!Directory.Exists(vs_inputstr))
            {
                this._auo_param.msg = "请先安装上海商务银联系统";
                return func_uf_stop();
            }
            ls_filepath = vs_inputstr + "\\gmc.EXE";
            if (!File.Exists(ls_filepath))
            {
                this._auo_param.msg = "请先安装上海商务银联系统安装不完整";
                return func_uf_stop();
            }

            ls_response = vs_inputstr + "\\response.TXT";
            if (File.Exists(ls_response))
            {
                File.Delete(ls_response);
            }
            ls_request = vs_inputstr + "\\request.TXT";
            if (File.Exists(ls_response))
            {
                File.Delete(ls_response);
            }
            string ls_amt;

            int iaa = Convert.ToInt32(_auo_param.SaleMoney * 100);
            ls_amt = iaa.ToString("000000000000");
            // The void line carries only the cashier and operator fields, the code "D", the amount
            // from SaleMoney and the nine-zero trailer. With SaleMoney 0 the amount part is twelve
            // zeros.
            ls_addinfo = _auo_param.CashNo + new string(' ', 5 - _auo_param.CashNo.Length) +
                       _auo_param.OperNo + new string(' ', 6 - _auo_param.OperNo.Length) + "D" + ls_amt + "000000000";
            FileStream FileStream1 = new FileStream(ls_request, FileMode.Create, FileAccess.Write);
            StreamWriter StreamWriter = new StreamWriter(FileStream1);
            StreamWriter.WriteLine(ls_addinfo);
            StreamWriter.Close();
            FileStream1.Close();

            // Tagged uf_recall. A void chosen through UnionPay_Return is also logged under this
            // tag, because that path runs this method.
            Km_Log.WriteLog("UnionPay", "7.uf_recall传入参数：" + ls_request + " " + ls_addinfo);

            // Started only after request.TXT has been closed and the stale response.TXT removed,
            // the same order every operation keeps.
            Process proc = Process.Start(ls_filepath);
            do
            {
                System.Threading.Thread.Sleep(50);
                Application.DoEvents();
                ls_transcode = null;
            }
            while (((FindWindow(ref ls_window, ref ls_transcode) <= 0) || (!File.Exists(ls_response))) && !proc.HasExited);
            if (!File.Exists(ls_response))
            {
                this._auo_param.msg = "打开返回文件" + ls_response + "失败!";
                return (func_uf_stop());
            }


            string ls_rec;
            FileStream FileStreamT = new FileStream(ls_response, FileMode.Open, FileAccess.Read);
            StreamReader StreamReaderT = new StreamReader(FileStreamT);
            ls_rec = StreamReaderT.ReadLine();
            if (ls_rec != null) ls_reqtmp += ls_rec;
            else
            {
                this._auo_param.msg = "打开返回文件" + ls_response + "失败!";
                return (func_uf_stop());
            }
            StreamReaderT.Close();
            FileStreamT.Close();
            // #####返回码处理######
            string gs_rec_type;

            gs_rec_type = "";
            gs_rec_type = ls_reqtmp.Substring(0, 2);

            if (gs_rec_type != "00")
            {
                // ls_recmchntgrp only ever holds this error text. On a line of exactly 42
                // characters it is everything after the result code.
                ls_recmchntgrp = ls_reqtmp.Substring(2, 40);
                this._auo_param.msg = "交易失败" + ls_recmchntgrp;
                return (func_uf_stop());
            }

            // Void reads the card number from the same columns 14 to 32 as sale.
            this._auo_param.CardNo = ls_reqtmp.Substring(14, 19);



            // ####处理打印文件名####
            ls_filepathx1 = _auo_param.AppDir + "\\receipt.txt";
            if (!File.Exists(ls_filepathx1))
            {
                Km_Log.WriteLog("打印文件" + ls_filepathx1 + "不存在!", "");
            }

            // Void also hands back the receipt path, even if the file check above found nothing.
            this._auo_param.PrintFile = ls_filepathx1;
            // Void reports its own success text, distinct from the refund text set in
            // UnionPay_Return.
            this._auo_param.msg = "撤消成功";
            return (iret_ok);
        }

        /// <summary>
        /// Refund first asks the user to choose a type: an empty choice cancels, and the void
        /// choice is handed to UnionPay_Recall.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            string vs_inputstr = "c:\\gmc";
            string ls_filepath;
            string ls_addinfo, ls_transcode, ls_request, ls_response, ls_reqtmp = null;
            string ls_window;
            string ls_filepathx1;
            string ls_recmchntgrp;

            // Stored before the dialog so that cancelling can report through msg.
            _auo_param = auo_param;

            // The selection form is shown modally before any install check, so the user chooses a
            // type even when the terminal program is missing.
            Km_UnionRetTypeSelect frm_select = new Km_UnionRetTypeSelect();
            frm_select.ShowDialog();
            // An empty Returns counts as cancel: msg gets the cancel text and the result is
            // whatever func_uf_stop returns.
            if (frm_select.Returns == "")
            {
                this._auo_param.msg = "取消交易选择";
                return (func_uf_stop());
            }

            // The literal must match what Km_UnionRetTypeSelect puts in Returns for void. Any
            // other non-empty value continues to the refund request below.
            if (frm_select.Returns == "撤消交易")
            {
                // The whole call, including the install checks, is delegated, so only the refund
                // path continues here.
                return UnionPay_Recall(auo_param);
            }

            

            ls_window = "CupCard Program";

            if (!Directory.Exists(vs_inputstr))
            {
                this._auo_param.msg = "请先安装上海商务银联系统";
                return func_uf_stop();
            }
            ls_filepath = vs_inputstr + "\\gmc.EXE";
            if (!File.Exists(ls_filepath))
            {
                this._auo_param.msg = "请先安装上海商务银联系统安装不完整";
                return func_uf_stop();
            }

            ls_response = vs_inputstr + "\\response.TXT";
            if (File.Exists(ls_response))
            {
                File.Delete(ls_response);
            }
            ls_request = vs_inputstr + "\\request.TXT";
            if (File.Exists(ls_response))
            {
                File.Delete(ls_response);
            }
            string ls_amt;

            // Void and refund send identical lines built from SaleMoney, so this path differs from
            // UnionPay_Recall only in the log tag and success message.
            int iaa = Convert.ToInt32(_auo_param.SaleMoney * 100);
            ls_amt = iaa.ToString("000000000000");
            ls_addinfo = _auo_param.CashNo + new string(' ', 5 - _auo_param.CashNo.Length) +
                       _auo_param.OperNo + new string(' ', 6 - _auo_param.OperNo.Length) + "D" + ls_amt + "000000000";
            FileStream FileStream1 = new FileStream(ls_request, FileMode.Create, FileAccess.Write);
            StreamWriter StreamWriter = new StreamWriter(FileStream1);
            StreamWriter.WriteLine(ls_addinfo);
            StreamWriter.Close();
            FileStream1.Close();

            // The uf_return tag is what tells a refund from a void in the log, because both send
            // code "D" lines of the same shape.
            Km_Log.WriteLog("UnionPay", "7.uf_return传入参数：" + ls_request + " " + ls_addinfo);

            Process proc = Process.Start(ls_filepath);
            do
            {
                System.Threading.Thread.Sleep(50);
                Application.DoEvents();
                ls_transcode = null;
            }
            while (((FindWindow(ref ls_window, ref ls_transcode) <= 0) || (!File.Exists(ls_response))) && !proc.HasExited);
            if (!File.Exists(ls_response))
            {
                this._auo_param.msg = "打开返回文件" + ls_response + "失败!";
                return (func_uf_stop());
            }


            string ls_rec;
            FileStream FileStreamT = new FileStream(ls_response, FileMode.Open, FileAccess.Read);
            StreamReader StreamReaderT = new StreamReader(FileStreamT);
            ls_rec = StreamReaderT.ReadLine();
            if (ls_rec != null) ls_reqtmp += ls_rec;
            else
            {
                this._auo_param.msg = "打开返回文件" + ls_response + "失败!";
                return (func_uf_stop());
            }
            StreamReaderT.Close();
            FileStreamT.Close();
            // #####返回码处理######
            string gs_rec_type;

            gs_rec_type = "";
            gs_rec_type = ls_reqtmp.Substring(0, 2);

            if (gs_rec_type != "00")
            {
                ls_recmchntgrp = ls_reqtmp.Substring(2, 40);
                this._auo_param.msg = "交易失败" + ls_recmchntgrp;
                return (func_uf_stop());
            }

            // The card number comes from the same columns as in the other operations of this
            // class.
            this._auo_param.CardNo = ls_reqtmp.Substring(14, 19);

            

            // ####处理打印文件名####
            ls_filepathx1 = _auo_param.AppDir + "\\receipt.txt";
            if (!File.Exists(ls_filepathx1))
            {
                Km_Log.WriteLog("打印文件" + ls_filepathx1 + "不存在!", "");
            }

            // Refund, like void and sale, ends by pointing PrintFile at AppDir's receipt.txt.
            this._auo_param.PrintFile = ls_filepathx1;
            this._auo_param.msg = "退货成功";
            return (iret_ok);
        }

        /// <summary>
        /// Reprint sends exactly the same "0" request as balance inquiry, and its log entry carries
        /// the balance tag.
        /// </summary>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            
            string vs_inputstr = "c:\\gmc";
            string ls_filepath;
            string ls_addinfo, ls_transcode, ls_request, ls_response, ls_reqtmp = null;
            string ls_window;
            string ls_filepathx1;
            string ls_recmchntgrp;


            // Assigned first, so the early returns below report through the caller's object.
            _auo_param = auo_param;


            ls_window = "CupCard Program";

            if (!Directory.Exists(vs_inputstr))
            {
                this._auo_param.msg = "请先安装上海商务银联系统";
                return func_uf_stop();
            }
            ls_filepath = vs_inputstr + "\\gmc.EXE";
            if (!File.Exists(ls_filepath))
            {
                this._auo_param.msg = "请先安装上海商务银联系统安装不完整";
                return func_uf_stop();
            }

            ls_response = vs_inputstr + "\\response.TXT";
            if (File.Exists(ls_response))
            {
                File.Delete(ls_response);
            }
            ls_request = vs_inputstr + "\\request.TXT";
            if (File.Exists(ls_response))
            {
                File.Delete(ls_response);
            }
            string ls_amt;

            int iaa = Convert.ToInt32(_auo_param.SaleMoney * 100);
            ls_amt = iaa.ToString("000000000000");
            // The amount field is built from SaleMoney here too, so it carries whatever the caller
            // set, even though the code is "0".
            ls_addinfo = _auo_param.CashNo + new string(' ', 5 - _auo_param.CashNo.Length) +
                       _auo_param.OperNo + new string(' ', 6 - _auo_param.OperNo.Length) + "0" + ls_amt + "000000000";
            FileStream FileStream1 = new FileStream(ls_request, FileMode.Create, FileAccess.Write);
            StreamWriter StreamWriter = new StreamWriter(FileStream1);
            StreamWriter.WriteLine(ls_addinfo);
            StreamWriter.Close();
            FileStream1.Close();

            // Reprint, settlement and sign-in all log under the uf_balance tag, so a search for
            // balance entries also finds those three operations.
            Km_Log.WriteLog("UnionPay", "7.uf_balance传入参数：" + ls_request + " " + ls_addinfo);

            Process proc = Process.Start(ls_filepath);
            do
            {
                System.Threading.Thread.Sleep(50);
                Application.DoEvents();
                ls_transcode = null;
            }
            while (((FindWindow(ref ls_window, ref ls_transcode) <= 0) || (!File.Exists(ls_response))) && !proc.HasExited);
            if (!File.Exists(ls_response))
            {
                this._auo_param.msg = "打开返回文件" + ls_response + "失败!";
                return (func_uf_stop());
            }


            string ls_rec;
            FileStream FileStreamT = new FileStream(ls_response, FileMode.Open, FileAccess.Read);
            StreamReader StreamReaderT = new StreamReader(FileStreamT);
            ls_rec = StreamReaderT.ReadLine();
            if (ls_rec != null) ls_reqtmp += ls_rec;
            else
            {
                this._auo_param.msg = "打开返回文件" + ls_response + "失败!";
                return (func_uf_stop());
            }
            StreamReaderT.Close();
            FileStreamT.Close();
            // #####返回码处理######
            string gs_rec_type;

            gs_rec_type = "";
            gs_rec_type = ls_reqtmp.Substring(0, 2);

            if (gs_rec_type != "00")
            {
                ls_recmchntgrp = ls_reqtmp.Substring(2, 40);
                this._auo_param.msg = "交易失败" + ls_recmchntgrp;
                return (func_uf_stop());
            }

            // On success reprint reads CardNo from columns 14 to 32, exactly as balance does.
            this._auo_param.CardNo = ls_reqtmp.Substring(14, 19);



            // ####处理打印文件名####
            ls_filepathx1 = _auo_param.AppDir + "\\receipt.txt";
            if (!File.Exists(ls_filepathx1))
            {
                Km_Log.WriteLog("打印文件" + ls_filepathx1 + "不存在!", "");
            }

            // Unlike balance, which sends the identical line, reprint also hands the receipt path
            // back in PrintFile.
            this._auo_param.PrintFile = ls_filepathx1;
            // This success text is the only field, besides PrintFile, that separates a reprint
            // result from a balance result.
            this._auo_param.msg = "重打印成功";
            return (iret_ok);
        }

        /// <summary>
        /// Settlement also sends the "0" request and the balance log tag; the amount field comes
        /// from SaleMoney.
        /// </summary>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            string vs_inputstr = "c:\\gmc";
            string ls_filepath;
            string ls_addinfo, ls_transcode, ls_request, ls_response, ls_reqtmp = null;
            string ls_window;
            string ls_filepathx1;
            string ls_recmchntgrp;

            // Assigned before the checks so each failure message lands on the caller's object.
            _auo_param = auo_param;

            ls_window = "CupCard Program";

            if (!Directory.Exists(vs_inputstr))
            {
                this._auo_param.msg = "请先安装上海商务银联系统";
                return func_uf_stop();
            }
            ls_filepath = vs_inputstr + "\\gmc.EXE";
            if (!File.Exists(ls_filepath))
            {
                this._auo_param.msg = "请先安装上海商务银联系统安装不完整";
                return func_uf_stop();
            }

            ls_response = vs_inputstr + "\\response.TXT";
            if (File.Exists(ls_response))
            {
                File.Delete(ls_response);
            }
            ls_request = vs_inputstr + "\\request.TXT";
            if (File.Exists(ls_response))
            {
                File.Delete(ls_response);
            }
            string ls_amt;

            // With SaleMoney 0, CashNo "01" and OperNo "1001", the settlement line is "01   1001
            // 0" followed by 21 zeros: twelve for the amount and nine for the trailer.
            int iaa = Convert.ToInt32(_auo_param.SaleMoney * 100);
            ls_amt = iaa.ToString("000000000000");
            ls_addinfo = _auo_param.CashNo + new string(' ', 5 - _auo_param.CashNo.Length) +
                       _auo_param.OperNo + new string(' ', 6 - _auo_param.OperNo.Length) + "0" + ls_amt + "000000000";
            FileStream FileStream1 = new FileStream(ls_request, FileMode.Create, FileAccess.Write);
            StreamWriter StreamWriter = new StreamWriter(FileStream1);
            StreamWriter.WriteLine(ls_addinfo);
            StreamWriter.Close();
            FileStream1.Close();

            Km_Log.WriteLog("UnionPay", "7.uf_balance传入参数：" + ls_request + " " + ls_addinfo);

            // Settlement waits in the same loop with no timeout, so this call blocks until the
            // window and response appear or the program exits.
            Process proc = Process.Start(ls_filepath);
            do
            {
                System.Threading.Thread.Sleep(50);
                Application.DoEvents();
                ls_transcode = null;
            }
            while (((FindWindow(ref ls_window, ref ls_transcode) <= 0) || (!File.Exists(ls_response))) && !proc.HasExited);
            if (!File.Exists(ls_response))
            {
                this._auo_param.msg = "打开返回文件" + ls_response + "失败!";
                return (func_uf_stop());
            }


            string ls_rec;
            FileStream FileStreamT = new FileStream(ls_response, FileMode.Open, FileAccess.Read);
            StreamReader StreamReaderT = new StreamReader(FileStreamT);
            ls_rec = StreamReaderT.ReadLine();
            if (ls_rec != null) ls_reqtmp += ls_rec;
            else
            {
                this._auo_param.msg = "打开返回文件" + ls_response + "失败!";
                return (func_uf_stop());
            }
            StreamReaderT.Close();
            FileStreamT.Close();
            // #####返回码处理######
            string gs_rec_type;

            gs_rec_type = "";
            gs_rec_type = ls_reqtmp.Substring(0, 2);

            if (gs_rec_type != "00")
            {
                ls_recmchntgrp = ls_reqtmp.Substring(2, 40);
                this._auo_param.msg = "交易失败" + ls_recmchntgrp;
                return (func_uf_stop());
            }

            // Settlement also stores a card number from columns 14 to 32 of the success line.
            this._auo_param.CardNo = ls_reqtmp.Substring(14, 19);



            // ####处理打印文件名####
            ls_filepathx1 = _auo_param.AppDir + "\\receipt.txt";
            if (!File.Exists(ls_filepathx1))
            {
                Km_Log.WriteLog("打印文件" + ls_filepathx1 + "不存在!", "");
            }

            // PrintFile is set even when receipt.txt was not found; the log entry above is the
            // only trace of that.
            this._auo_param.PrintFile = ls_filepathx1;
            this._auo_param.msg = "结算成功";
            return (iret_ok);
        }

        /// <summary>
        /// Sign-in sends the same "0" request as balance and likewise sets no PrintFile.
        /// </summary>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            string vs_inputstr = "c:\\gmc";
            string ls_filepath;
            string ls_addinfo, ls_transcode, ls_request, ls_response, ls_reqtmp = null;
            string ls_window;
            string ls_recmchntgrp;

            // Stored before the install checks, as in the other operations.
            _auo_param = auo_param;

            ls_window = "CupCard Program";

            if (!Directory.Exists(vs_inputstr))
            {
                this._auo_param.msg = "请先安装上海商务银联系统";
                return func_uf_stop();
            }
            ls_filepath = vs_inputstr + "\\gmc.EXE";
            if (!File.Exists(ls_filepath))
            {
                this._auo_param.msg = "请先安装上海商务银联系统安装不完整";
                return func_uf_stop();
            }

            ls_response = vs_inputstr + "\\response.TXT";
            if (File.Exists(ls_response))
            {
                File.Delete(ls_response);
            }
            ls_request = vs_inputstr + "\\request.TXT";
            if (File.Exists(ls_response))
            {
                File.Delete(ls_response);
            }
            string ls_amt;

            // Sign-in also builds the amount from SaleMoney, so the line differs from a balance
            // line only if the caller's values differ.
            int iaa = Convert.ToInt32(_auo_param.SaleMoney * 100);
            ls_amt = iaa.ToString("000000000000");
            ls_addinfo = _auo_param.CashNo + new string(' ', 5 - _auo_param.CashNo.Length) +
                       _auo_param.OperNo + new string(' ', 6 - _auo_param.OperNo.Length) + "0" + ls_amt + "000000000";
            
            // FileMode.Create replaces whatever request.TXT held, so the line left over from a
            // previous call is gone before gmc.EXE starts.
            FileStream FileStream1 = new FileStream(ls_request, FileMode.Create, FileAccess.Write);
            StreamWriter StreamWriter = new StreamWriter(FileStream1);
            StreamWriter.WriteLine(ls_addinfo);
            StreamWriter.Close();
            FileStream1.Close();

            Km_Log.WriteLog("UnionPay", "7.uf_balance传入参数：" + ls_request + " " + ls_addinfo);

            Process proc = Process.Start(ls_filepath);
            do
            {
                System.Threading.Thread.Sleep(50);
                Application.DoEvents();
                ls_transcode = null;
            }
            while (((FindWindow(ref ls_window, ref ls_transcode) <= 0) || (!File.Exists(ls_response))) && !proc.HasExited);
            if (!File.Exists(ls_response))
            {
                this._auo_param.msg = "打开返回文件" + ls_response + "失败!";
                return (func_uf_stop());
            }


            string ls_rec;
            FileStream FileStreamT = new FileStream(ls_response, FileMode.Open, FileAccess.Read);
            StreamReader StreamReaderT = new StreamReader(FileStreamT);
            ls_rec = StreamReaderT.ReadLine();
            if (ls_rec != null) ls_reqtmp += ls_rec;
            else
            {
                this._auo_param.msg = "打开返回文件" + ls_response + "失败!";
                return (func_uf_stop());
            }
            StreamReaderT.Close();
            FileStreamT.Close();
            // #####返回码处理######
            string gs_rec_type;

            gs_rec_type = "";
            gs_rec_type = ls_reqtmp.Substring(0, 2);

            if (gs_rec_type != "00")
            {
                ls_recmchntgrp = ls_reqtmp.Substring(2, 40);
                this._auo_param.msg = "交易失败" + ls_recmchntgrp;
                return (func_uf_stop());
            }

            // Sign-in ends like balance: CardNo is set from the response, msg is unchanged and
            // PrintFile is not touched.
            this._auo_param.CardNo = ls_reqtmp.Substring(14, 19);
            return (iret_ok);
        }
        #endregion
    }
}
