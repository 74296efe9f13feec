/*
 * Runs sale, void and refund against a second terminal program through the same file exchange: it
 * writes one fixed-width line to request.TXT, starts MISC.EXE, polls until the program's window
 * and response.TXT are both present or it has exited, then parses the first response line by
 * column. UnionPay_Return either cancels, hands the call to UnionPay_Recall, or sends the refund
 * itself. Results reach the caller only through the parameter object's msg, CardNo and PrintFile,
 * and the int result is iret_ok or whatever func_uf_stop returns. Only sale sets a receipt path
 * and a success message.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;

namespace talmenex.Km_UnionPayAll  
{
    /// <summary>
    /// Same file-exchange flow as Km_UnionPay7, run against c:\ccb and MISC.EXE, with a different
    /// request layout and card number offset.
    /// </summary>
    public class Km_UnionPay9 : Km_UnionPayClass
    {
        /// <summary>
        /// The text after the asterisk matches this class name.
        /// </summary>
        static public string UnionType = "9:融信天科*Km_UnionPay9";

        /// <summary>
        /// Holds the current call's parameter object; each operation assigns it first and writes
        /// every result and message through it.
        /// </summary>
        private Km_UnionPayParm _auo_param;

        [DllImport("user32.dll")]
        private static extern ulong FindWindow(ref string lpClassName, ref string lpWindowName);

        /// <summary>
        /// Lookup used by all three wait loops. CharSet.Auto binds it to the Unicode FindWindowW on
        /// current Windows, and it returns IntPtr.Zero when no window of the given class exists,
        /// which the loops compare against directly.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "FindWindow", CharSet = CharSet.Auto)]
        private static extern IntPtr FindWindowByName(string lpClassName, string lpWindowName);
        
        #region Km_UnionPayClass 成员

        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            string vs_inputstr = "c:\\ccb";
            string ls_filepath;
            string ls_addinfo, ls_transcode, ls_request, ls_response, ls_reqtmp = null;
            string ls_window;
            string ls_filepathx1;
            string ls_recmchntgrp;

            // Assigned before the install checks so their failure text reaches the caller.
            _auo_param = auo_param;

            // The wait loop matches the window by this class name alone.
            ls_window = "misc";

            if (!Directory.Exists(vs_inputstr))
            {
                this._auo_param.msg = "请先安装融信天科银联系统";
                return func_uf_stop();
            }
            ls_filepath = vs_inputstr + "\\MISC.EXE";
            if (!File.Exists(ls_filepath))
            {
                this._auo_param.msg = "请先安装融信天科银联系统安装不完整";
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

            // Amount in cents, for example 5.00 becomes "000000000500"; a value above int.MaxValue
            // cents throws.
            int iaa = Convert.ToInt32(_auo_param.SaleMoney * 100);
            ls_amt = iaa.ToString("000000000000");
            // Here the cashier field is 7 characters wide rather than 5, and the trailer is 6
            // zeros rather than 9, so this line layout differs from Km_UnionPay7's.
            ls_addinfo = _auo_param.CashNo + new string(' ', 7 - _auo_param.CashNo.Length) +
                       _auo_param.OperNo + new string(' ', 6 - _auo_param.OperNo.Length) + "C" + ls_amt + "000000";         
            // request.TXT is created if missing and emptied before the new line is written.
            FileStream FileStream1 = new FileStream(ls_request, FileMode.Create, FileAccess.Write);
            // For CashNo "01", OperNo "1001" and 5.00, the request is "01     1001
            // C000000000500000000", 7 + 6 + 1 + 12 + 6 = 32 characters, with the request code at
            // column 13.
            StreamWriter StreamWriter = new StreamWriter(FileStream1);
            StreamWriter.WriteLine(ls_addinfo);
            StreamWriter.Close();
            FileStream1.Close();

            // Log entries from this class use the "9." prefix, which separates them from the other
            // terminal's entries under the same "UnionPay" category.
            Km_Log.WriteLog("UnionPay", "9.uf_sale传入参数：" + ls_request + " " + ls_addinfo);

            Process proc = Process.Start(ls_filepath);
            // There is no timeout: while the program keeps running without opening its window or
            // writing response.TXT, this call does not return.
            do
            {
                System.Threading.Thread.Sleep(50);
                Application.DoEvents();
                // ls_transcode stays null on every pass, so the lookup matches the window class
                // alone.
                ls_transcode = null;
            }
            while (((FindWindowByName(ls_window, ls_transcode) == IntPtr.Zero) || (!File.Exists(ls_response))) && !proc.HasExited);
            // Reached after both signals or after the program exits. Only an exit can leave
            // response.TXT missing, and an exit after writing it still proceeds to the parse.
            if (!File.Exists(ls_response))
            {
                this._auo_param.msg = "打开返回文件" + ls_response + "失败!";
                return (func_uf_stop());
            }

            string ls_rec;
            FileStream FileStreamT = new FileStream(ls_response, FileMode.Open, FileAccess.Read);
            StreamReader StreamReaderT = new StreamReader(FileStreamT);
            // Only the first line is read; an empty file yields null and is reported with the same
            // failure text as a missing file.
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
            // "00" in the first two characters means success; any other code takes columns 2 to 41
            // as the error text.
            gs_rec_type = ls_reqtmp.Substring(0, 2);

            if (gs_rec_type != "00")
            {
                // A failed line must be at least 42 characters long for this Substring to succeed.
                ls_recmchntgrp = ls_reqtmp.Substring(2, 40);
                this._auo_param.msg = "交易失败" + ls_recmchntgrp;
                return (func_uf_stop());
            }
            // The card number starts at column 2, directly after the result code, unlike the
            // offset of 14 used in Km_UnionPay7.
            this._auo_param.CardNo = ls_reqtmp.Substring(2, 19);
            // ####处理打印文件名####
            ls_filepathx1 = _auo_param.AppDir + "\\receipt.txt";
            if (!File.Exists(ls_filepathx1))
            {
                Km_Log.WriteLog("打印文件" + ls_filepathx1 + "不存在!", "");
            }

            // The receipt path is handed back even when receipt.txt was not found; that case shows
            // only in the log.
            this._auo_param.PrintFile = ls_filepathx1;
            this._auo_param.msg = "消费成功";
            return (iret_ok);
        }

        /// <summary>
        /// Void uses request code "D" and, unlike sale, sets no PrintFile.
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            string vs_inputstr = "c:\\ccb";
            string ls_filepath;
            string ls_addinfo, ls_transcode, ls_request, ls_response, ls_reqtmp = null;
            string ls_window;
            string ls_recmchntgrp;

            // Stored first, so every early return reports through the caller's object, including
            // when this method runs on behalf of UnionPay_Return.
            _auo_param = auo_param;

            ls_window = "misc";

            if (!Directory.Exists(vs_inputstr))
            {
                this._auo_param.msg = "请先安装融信天科银联系统";
                return func_uf_stop();
            }
            ls_filepath = vs_inputstr + "\\MISC.EXE";
            if (!File.Exists(ls_filepath))
            {
                this._auo_param.msg = "请先安装融信天科银联系统安装不完整";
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
            // Same 32-character layout as sale with code "D". With SaleMoney 0 the amount part is
            // twelve zeros.
            ls_addinfo = _auo_param.CashNo + new string(' ', 7 - _auo_param.CashNo.Length) +
                       _auo_param.OperNo + new string(' ', 6 - _auo_param.OperNo.Length) + "D" + ls_amt + "000000";
            FileStream FileStream1 = new FileStream(ls_request, FileMode.Create, FileAccess.Write);
            StreamWriter StreamWriter = new StreamWriter(FileStream1);
            StreamWriter.WriteLine(ls_addinfo);
            StreamWriter.Close();
            FileStream1.Close();

            // A void chosen from the refund dialog is logged under this uf_recall tag, because
            // that path runs this method.
            Km_Log.WriteLog("UnionPay", "9.uf_recall传入参数：" + ls_request + " " + ls_addinfo);

            Process proc = Process.Start(ls_filepath);
            do
            {
                System.Threading.Thread.Sleep(50);
                Application.DoEvents();
                ls_transcode = null;
            }
            while (((FindWindowByName(ls_window, ls_transcode) == IntPtr.Zero) || (!File.Exists(ls_response))) && !proc.HasExited);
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
            // ####交易成功####
            this._auo_param.CardNo = ls_reqtmp.Substring(2, 19);
            // On success void sets only CardNo, taken from columns 2 to 20; msg keeps its earlier
            // value.
            return (iret_ok);
        }

        /// <summary>
        /// The selection dialog can cancel or redirect to UnionPay_Recall before any file is
        /// touched.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            string vs_inputstr = "c:\\ccb";
            string ls_filepath;
            string ls_addinfo, ls_transcode, ls_request, ls_response, ls_reqtmp = null;
            string ls_window;
            string ls_recmchntgrp;

            _auo_param = auo_param;

            // 交易类型选择框
            Km_UnionRetTypeSelect frm_select = new Km_UnionRetTypeSelect();
            // The dialog is shown modally before any install check, so the type choice comes
            // first.
            frm_select.ShowDialog();
            if (frm_select.Returns == "")
            {
                this._auo_param.msg = "取消交易选择";
                return (func_uf_stop());
            }

            // The literal must equal what the form puts in Returns for void. Any other non-empty
            // value falls through to the refund request.
            if (frm_select.Returns == "撤消交易")
            {
                return UnionPay_Recall(auo_param);
            }

            // The same window class as sale and void is polled for below.
            ls_window = "misc";  

            if (!Directory.Exists(vs_inputstr))
            {
                this._auo_param.msg = "请先安装融信天科银联系统";
                return func_uf_stop();
            }
            ls_filepath = vs_inputstr + "\\MISC.EXE";
            if (!File.Exists(ls_filepath))
            {
                this._auo_param.msg = "请先安装融信天科银联系统安装不完整";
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
            // This sends the same "D" line as void, so the terminal program receives identical
            // requests for refund and void.
            ls_addinfo = _auo_param.CashNo + new string(' ', 7 - _auo_param.CashNo.Length) +
                       _auo_param.OperNo + new string(' ', 6 - _auo_param.OperNo.Length) + "D" + ls_amt + "000000";
            FileStream FileStream1 = new FileStream(ls_request, FileMode.Create, FileAccess.Write);
            StreamWriter StreamWriter = new StreamWriter(FileStream1);
            StreamWriter.WriteLine(ls_addinfo);
            StreamWriter.Close();
            FileStream1.Close();

            // This tag has no dot after the "9", unlike the sale and void tags, so a search for
            // "9." misses refund entries.
            Km_Log.WriteLog("UnionPay", "9uf_return传入参数：" + ls_request + " " + ls_addinfo);

            Process proc = Process.Start(ls_filepath);
            do
            {
                System.Threading.Thread.Sleep(50);
                Application.DoEvents();
                ls_transcode = null;
            }
            while (((FindWindowByName(ls_window, ls_transcode) == IntPtr.Zero) || (!File.Exists(ls_response))) && !proc.HasExited);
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
                // On failure the 40 characters after the code become the message, exactly as in
                // sale and void.
                ls_recmchntgrp = ls_reqtmp.Substring(2, 40);
                this._auo_param.msg = "交易失败" + ls_recmchntgrp;
                return (func_uf_stop());
            }


            // Sets only the card number on success; no receipt path or success message is set.
            this._auo_param.CardNo = ls_reqtmp.Substring(2, 19);
            // msg is not assigned on success, so it keeps the value the caller passed in.
            return (iret_ok);
        }

        #endregion
    }
}
