/*
 * Runs an external client program, c:\bmp\BANKMIS.EXE, for each request and reads its fixed-width
 * reply from c:\bmp\PFACE.TXT. Each operation first checks that the folder and the executable
 * exist and deletes any old reply. It then builds the arguments, starts the process, polls until
 * the client window and a fresh reply both appear or the process exits, and parses the first reply
 * line. The methods differ in the two-digit code they send, in how failure text is reported, and
 * in whether c:\bmp\PRINT.TXT is handed back. Results go back through the parameter object, with 1
 * for success and -1 for failure.
 */
using System;

using System.IO;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;


namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Implements the base class's operations by running the client on the calling thread. Each
    /// call blocks until the client replies or exits, and pumps window messages while it waits.
    /// </summary>
    public class Km_UnionPay6 : Km_UnionPayClass
    {
        /// <summary>
        /// Holds an index, a display label and, after the asterisk, this class's name. Being
        /// static, it is the same for every instance.
        /// </summary>
        public static string UnionType = "6:北京亚大通讯*Km_UnionPay6";

        [DllImport("user32.dll", EntryPoint = "FindWindow")]
        private static extern UInt64 FindWindow(ref string lpClassName, ref string lpWindowName);

        /// <summary>
        /// Binds the Unicode FindWindowW so that the Chinese window title is passed intact. A null
        /// class name makes the lookup match on the title alone, and IntPtr.Zero comes back when no
        /// top-level window has that title.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "FindWindowW", CharSet = CharSet.Unicode)]
        private static extern IntPtr FindWindowByTitle(string lpClassName, string lpWindowName);

        /// <summary>
        /// Sends code 02 and, on success, copies the card number from the reply; no print file is
        /// returned. A failed reply is shown in a message box with the reply's text and msg is left
        /// unchanged, so callers get only -1.
        /// </summary>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            // All paths hang off this fixed folder: the client, its reply file and its print file
            // are expected to sit directly inside it.
            string str_class = "c:\\bmp";
            string str_fullpath, str_para_temp, str_rec;
            // Starts as null; appending the first reply line to it yields just that line, because
            // concatenating null adds nothing.
            string ss = null;
            string str_rec1, str_ret;
            // The title must match the client's main window exactly, or the wait below only ends
            // when the process exits.
            string str_winname = "中国银行商户一体化客户端";	//和下面的函数搭配使用
            // A missing folder or executable fails at once with a message, before any process is
            // started.
            if (false == Directory.Exists(str_class))
            {
                auo_param.msg = "请先安装北京亚大通讯有限公司银联系统!";
                return -1;
            }
            str_fullpath = str_class + "\\BANKMIS.EXE";
            if (false == File.Exists(str_fullpath))
            {
                auo_param.msg = "北京亚大通讯有限公司银联系统安装不完整!";
                return -1;
            }
            str_rec = str_class + "\\PFACE.TXT";	//返回客户端的结果文件
            if (true == File.Exists(str_rec)) File.Delete(str_rec);

            // The arguments are space-separated: CashNo, OperNo, the operation code and the
            // amount. For example, CashNo 01, OperNo 1001 and 12.34 give "01 1001 02
            // 000000001234".
            str_para_temp = auo_param.CashNo + " ";
            str_para_temp = str_para_temp + auo_param.OperNo + " " + "02" + " ";
            // The amount is converted to cents by Convert.ToInt32, which rounds to nearest with
            // ties to even, then zero-padded to twelve digits: 12.34 becomes 1234 and then
            // 000000001234. An amount above about 21,474,836.47 throws OverflowException, and a
            // negative amount gains a leading minus sign.
            str_rec1 = Convert.ToInt32(auo_param.SaleMoney * 100).ToString("000000000000");
            str_para_temp = str_para_temp + str_rec1;

            Km_Log.WriteLog("UnionPay", "6.uf_balance传入参数：" + str_fullpath + " " + str_para_temp, null);
            // Process.Start returns at once while the client runs separately; the loop below is
            // what does the waiting.
            Process proc = Process.Start(str_fullpath, str_para_temp);
            UInt64 hwnd;
            string em = null;
            do 
            {
                // The 10 ms sleep limits the polling rate, and DoEvents keeps this thread's forms
                // repainting and handling input while the call blocks.
                System.Threading.Thread.Sleep(10);
                Application.DoEvents();
                em = null;
                // The wait ends when both the client window is found and the reply file
                // exists. Deleting the old reply first ensures it comes from this run. The wait
                // also ends if the client process exits first.
                hwnd = (UInt64)FindWindowByTitle(null, str_winname).ToInt64();
            } 
            while (!((hwnd > 0) && File.Exists(str_rec)) && !proc.HasExited); 
            // Arriving here with no reply file means the process exited first, whether or not its
            // window had been seen.
            if (false == File.Exists(str_rec))
            {
                auo_param.msg = "银联客户端已退出，未返回结果!";
                return -1;
            }
            //判断"中国银行商户一体化客户端"窗口打开；result元件存在了
            FileStream result = new FileStream(str_rec, FileMode.Open, FileAccess.Read);
            StreamReader sr = new StreamReader(result);
            string str_line = sr.ReadLine();
            if (str_line != null)
            { ss += str_line; }
            else
            {
                auo_param.msg = "打开返回文件" + str_rec + "失败!";
                return -1;
            }
            sr.Close(); result.Close();
            str_ret = "";
            // The reply is fixed-width. Characters 0-1 hold the result code, where 00 means
            // success; characters 2-41 hold 40 characters of message text; characters 54-73 hold a
            // 20-character card number. A success line must be at least 74 characters long and a
            // failure line at least 42, or Substring throws ArgumentOutOfRangeException.
            str_ret = ss.Substring(0, 2);
            if (str_ret != "00")
            {
                str_ret = ss.Substring(2, 40);
                // MessageBox.Show blocks until the user closes the dialog, so -1 is returned only
                // after that.
                MessageBox.Show("交易失败:" + str_ret, "提示");
                return -1;
            }
            // CardNo is filled only on success; characters 42-53 of the reply are not read.
            auo_param.CardNo = ss.Substring(54, 20);
            return 1;
        }


        /// <summary>
        /// Sends code 00 and, on success, fills CardNo and points PrintFile at c:\bmp\PRINT.TXT.
        /// Unlike the balance call, a failed reply is reported through msg with no dialog.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            string str_class = "c:\\bmp";
            string str_fullpath, str_para_temp, str_printfilename, str_rec;
            string ss = null;
            string str_rec1, str_ret;
            string str_winname = "中国银行商户一体化客户端";	//和下面的函数搭配使用
            if (false == Directory.Exists(str_class))
            {
                auo_param.msg = "请先安装北京亚大通讯有限公司银联系统!";
                return -1;
            }
            str_fullpath = str_class + "\\BANKMIS.EXE";
            if (false == File.Exists(str_fullpath))
            {
                auo_param.msg = "北京亚大通讯有限公司银联系统安装不完整!";
                return -1;
            }
            str_rec = str_class + "\\PFACE.TXT";	//返回客户端的结果文件
            if (true == File.Exists(str_rec)) File.Delete(str_rec);

            str_para_temp = auo_param.CashNo + " ";
            str_para_temp = str_para_temp + auo_param.OperNo + " " + "00" + " ";
            // With SaleMoney 25.5 the amount field is 000000002550.
            str_rec1 = Convert.ToInt32(auo_param.SaleMoney * 100).ToString("000000000000");
            str_para_temp = str_para_temp + str_rec1;

            Km_Log.WriteLog("UnionPay", "6.uf_sale传入参数：" + str_fullpath + " " + str_para_temp, null);
            // FindWindowByTitle matches any window with this title. A client window still open
            // from an earlier call therefore satisfies the window half of the test at once,
            // leaving the fresh reply file as the deciding condition.
            Process proc = Process.Start(str_fullpath, str_para_temp);
            UInt64 hwnd;
            do
            {
                System.Threading.Thread.Sleep(10);
                Application.DoEvents();
                string em = null;
                hwnd = (UInt64)FindWindowByTitle(null, str_winname).ToInt64();
            } 
            while (!((hwnd > 0) && File.Exists(str_rec)) && !proc.HasExited);
            if (false == File.Exists(str_rec))
            {
                auo_param.msg = "银联客户端已退出，未返回结果!";
                return -1;
            }
            //判断"中国银行商户一体化客户端"窗口打开；result元件存在了
            FileStream result = new FileStream(str_rec, FileMode.Open, FileAccess.Read);
            StreamReader sr = new StreamReader(result);
            string str_line = sr.ReadLine();
            if (str_line != null)
            { ss += str_line; }
            else
            {
                auo_param.msg = "打开返回文件" + str_rec + "失败!";
                return -1;
            }
            sr.Close();
            result.Close();
            str_ret = "";
            // Only the leading two characters decide the outcome: any code other than 00,
            // including blanks, takes the failure path.
            str_ret = ss.Substring(0, 2);
            if (str_ret != "00")
            {
                str_ret = ss.Substring(2, 40); 
                // The 40 characters of reply text go into msg as they are, including any trailing
                // padding.
                auo_param.msg = "交易失败:" + str_ret;
                return -1;
            }
            auo_param.CardNo = ss.Substring(54, 20);
            str_printfilename = str_class + "\\PRINT.TXT";
            // A missing print file only sets a note in msg. PrintFile is still set and the method
            // still returns 1, so callers must check that the file exists themselves.
            if (false == File.Exists(str_printfilename))
            {
                auo_param.msg = "打印文件" + str_printfilename + "不存在!";
            }
            auo_param.PrintFile = str_printfilename;
            return 1;
        }

        /// <summary>
        /// Sends code 01; otherwise it follows the sale flow, including the reply layout and the
        /// print file handling.
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            string str_class = "c:\\bmp";
            string str_fullpath, str_para_temp, str_printfilename, str_rec;
            string ss = null;
            string str_rec1, str_ret;
            string str_winname = "中国银行商户一体化客户端";	//和下面的函数搭配使用
            if (false == Directory.Exists(str_class))
            {
                auo_param.msg = "请先安装北京亚大通讯有限公司银联系统!";
                return -1;
            }
            str_fullpath = str_class + "\\BANKMIS.EXE";
            if (false == File.Exists(str_fullpath))
            {
                auo_param.msg = "北京亚大通讯有限公司银联系统安装不完整!";
                return -1;
            }
            str_rec = str_class + "\\PFACE.TXT";	//返回客户端的结果文件
            if (true == File.Exists(str_rec)) File.Delete(str_rec);

            str_para_temp = auo_param.CashNo + " ";
            str_para_temp = str_para_temp + auo_param.OperNo + " " + "01" + " ";
            // The amount is sent here as well; with SaleMoney 0 the field is 000000000000.
            str_rec1 = Convert.ToInt32(auo_param.SaleMoney * 100).ToString("000000000000");
            str_para_temp = str_para_temp + str_rec1;

            Km_Log.WriteLog("UnionPay", "6.uf_recall传入参数：" + str_fullpath + " " + str_para_temp, null);
            Process proc = Process.Start(str_fullpath, str_para_temp);
            UInt64 hwnd;
            do 
            {
                System.Threading.Thread.Sleep(10);
                Application.DoEvents();
                string em = null;
                hwnd = (UInt64)FindWindowByTitle(null, str_winname).ToInt64();
            } 
            while (!((hwnd > 0) && File.Exists(str_rec)) && !proc.HasExited);
            // A reply file left by this run is read even if the client has already exited, because
            // only the file's presence is checked here.
            if (false == File.Exists(str_rec))
            {
                auo_param.msg = "银联客户端已退出，未返回结果!";
                return -1;
            }
            //判断"中国银行商户一体化客户端"窗口打开；result元件存在了
            FileStream result = new FileStream(str_rec, FileMode.Open, FileAccess.Read);
            StreamReader sr = new StreamReader(result);
            string str_line = sr.ReadLine();
            if (str_line != null)
            { ss += str_line; }
            else
            {
                auo_param.msg = "打开返回文件" + str_rec + "失败!";
                return -1;
            }
            sr.Close();
            result.Close();
            str_ret = "";
            str_ret = ss.Substring(0, 2);
            if (str_ret != "00")
            {
                str_ret = ss.Substring(2, 40);
                auo_param.msg = "交易失败:" + str_ret;
                return -1;
            }
            // A success reply must still carry the card number at characters 54-73, or Substring
            // throws.
            auo_param.CardNo = ss.Substring(54, 20);
            str_printfilename = str_class + "\\PRINT.TXT";
            if (false == File.Exists(str_printfilename))
            {
                auo_param.msg = "打印文件" + str_printfilename + "不存在!";
            }
            auo_param.PrintFile = str_printfilename;
            return 1;
        }

        /// <summary>
        /// Sends code 05 and follows the sale flow, setting CardNo and PrintFile the same way.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            string str_class = "c:\\bmp";
            string str_fullpath, str_para_temp, str_printfilename, str_rec;
            string ss = null;
            string str_rec1, str_ret;
            string str_winname = "中国银行商户一体化客户端";	//和下面的函数搭配使用
            if (false == Directory.Exists(str_class))
            {
                auo_param.msg = "请先安装北京亚大通讯有限公司银联系统!";
                return -1;
            }
            str_fullpath = str_class + "\\BANKMIS.EXE";
            if (false == File.Exists(str_fullpath))
            {
                auo_param.msg = "北京亚大通讯有限公司银联系统安装不完整!";
                return -1;
            }
            str_rec = str_class + "\\PFACE.TXT";	//返回客户端的结果文件
            // This delete must come before Process.Start, or the wait loop could accept a reply
            // file from an earlier call.
            if (true == File.Exists(str_rec)) File.Delete(str_rec);
            str_para_temp = auo_param.CashNo + " ";
            str_para_temp = str_para_temp + auo_param.OperNo + " " + "05" + " ";
            str_rec1 = Convert.ToInt32(auo_param.SaleMoney * 100).ToString("000000000000");
            str_para_temp = str_para_temp + str_rec1;

            Km_Log.WriteLog("UnionPay", "6.uf_return传入参数：" + str_fullpath + " " + str_para_temp, null);
            Process proc = Process.Start(str_fullpath, str_para_temp);
            UInt64 hwnd;
            do 
            {
                System.Threading.Thread.Sleep(10);
                Application.DoEvents();
                string em = null;
                hwnd = (UInt64)FindWindowByTitle(null, str_winname).ToInt64();
            } 
            while (!((hwnd > 0) && File.Exists(str_rec)) && !proc.HasExited);
            if (false == File.Exists(str_rec))
            {
                auo_param.msg = "银联客户端已退出，未返回结果!";
                return -1;
            }
            //判断"中国银行商户一体化客户端"窗口打开；result元件存在了
            FileStream result = new FileStream(str_rec, FileMode.Open, FileAccess.Read);
            StreamReader sr = new StreamReader(result);
            string str_line = sr.ReadLine();
            if (str_line != null)
            { ss += str_line; }
            else
            {
                auo_param.msg = "打开返回文件" + str_rec + "失败!";
                return -1;
            }
            sr.Close();
            result.Close();
            str_ret = "";
            str_ret = ss.Substring(0, 2);
            if (str_ret != "00")
            {
                str_ret = ss.Substring(2, 40);
                auo_param.msg = "交易失败:" + str_ret;
                return -1;
            }
            // On success both CardNo and PrintFile are set, even when msg has been given the
            // missing-print-file note.
            auo_param.CardNo = ss.Substring(54, 20);
            str_printfilename = str_class + "\\PRINT.TXT";
            if (false == File.Exists(str_printfilename))
            {
                auo_param.msg = "打印文件" + str_printfilename + "不存在!";
            }
            auo_param.PrintFile = str_printfilename;
            return 1;
        }

        /// <summary>
        /// Sends code 15 and follows the sale flow, returning PrintFile on success.
        /// </summary>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            string str_class = "c:\\bmp";
            string str_fullpath, str_para_temp, str_printfilename, str_rec;
            string ss = null;
            string str_rec1, str_ret;
            string str_winname = "中国银行商户一体化客户端";	//和下面的函数搭配使用
            if (false == Directory.Exists(str_class))
            {
                auo_param.msg = "请先安装北京亚大通讯有限公司银联系统!";
                return -1;
            }
            str_fullpath = str_class + "\\BANKMIS.EXE";
            if (false == File.Exists(str_fullpath))
            {
                auo_param.msg = "北京亚大通讯有限公司银联系统安装不完整!";
                return -1;
            }
            str_rec = str_class + "\\PFACE.TXT";	//返回客户端的结果文件
            if (true == File.Exists(str_rec)) File.Delete(str_rec);

            str_para_temp = auo_param.CashNo + " ";
            str_para_temp = str_para_temp + auo_param.OperNo + " " + "15" + " ";
            str_rec1 = Convert.ToInt32(auo_param.SaleMoney * 100).ToString("000000000000");
            str_para_temp = str_para_temp + str_rec1;

            Km_Log.WriteLog("UnionPay", "6.uf_reprint传入参数：" + str_fullpath + " " + str_para_temp, null);
            // The client is started again for each call; nothing here reuses a running instance
            // except for the window-title match.
            Process proc = Process.Start(str_fullpath, str_para_temp);
            UInt64 hwnd;
            do 
            {
                System.Threading.Thread.Sleep(10);
                Application.DoEvents();
                string em = null;
                hwnd = (UInt64)FindWindowByTitle(null, str_winname).ToInt64();
            } 
            while (!((hwnd > 0) && File.Exists(str_rec)) && !proc.HasExited);
            if (false == File.Exists(str_rec))
            {
                auo_param.msg = "银联客户端已退出，未返回结果!";
                return -1;
            }
            //判断"中国银行商户一体化客户端"窗口打开；result元件存在了
            FileStream result = new FileStream(str_rec, FileMode.Open, FileAccess.Read);
            StreamReader sr = new StreamReader(result);
            string str_line = sr.ReadLine();
            if (str_line != null)
            { ss += str_line; }
            else
            {
                auo_param.msg = "打开返回文件" + str_rec + "失败!";
                return -1;
            }
            sr.Close();
            result.Close();
            str_ret = "";
            str_ret = ss.Substring(0, 2);
            if (str_ret != "00")
            {
                // On failure CardNo and PrintFile are left as they were before the call.
                str_ret = ss.Substring(2, 40);
                auo_param.msg = "交易失败:" + str_ret;
                return -1;
            }
            auo_param.CardNo = ss.Substring(54, 20);
            str_printfilename = str_class + "\\PRINT.TXT";
            if (false == File.Exists(str_printfilename))
            {
                auo_param.msg = "打印文件" + str_printfilename + "不存在!";
            }
            auo_param.PrintFile = str_printfilename;
            return 1;
        }

        /// <summary>
        /// Sends code 18 and follows the sale flow. CardNo is still read from characters 54-73 of a
        /// success reply.
        /// </summary>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            string str_class = "c:\\bmp";
            string str_fullpath, str_para_temp, str_printfilename, str_rec;
            string ss = null;
            string str_rec1, str_ret;
            string str_winname = "中国银行商户一体化客户端";	//和下面的函数搭配使用
            if (false == Directory.Exists(str_class))
            {
                auo_param.msg = "请先安装北京亚大通讯有限公司银联系统!";
                return -1;
            }
            str_fullpath = str_class + "\\BANKMIS.EXE";
            if (false == File.Exists(str_fullpath))
            {
                auo_param.msg = "北京亚大通讯有限公司银联系统安装不完整!";
                return -1;
            }
            str_rec = str_class + "\\PFACE.TXT";	//返回客户端的结果文件
            if (true == File.Exists(str_rec)) File.Delete(str_rec);

            str_para_temp = auo_param.CashNo + " ";
            // The amount field is still appended here, so callers must supply a SaleMoney that
            // fits the Int32 conversion.
            str_para_temp = str_para_temp + auo_param.OperNo + " " + "18" + " ";
            str_rec1 = Convert.ToInt32(auo_param.SaleMoney * 100).ToString("000000000000");
            str_para_temp = str_para_temp + str_rec1;

            Km_Log.WriteLog("UnionPay", "6.uf_settle传入参数：" + str_fullpath + " " + str_para_temp, null);
            Process proc = Process.Start(str_fullpath, str_para_temp);
            UInt64 hwnd;
            do
            {
                System.Threading.Thread.Sleep(10);
                Application.DoEvents();
                string em = null;
                hwnd = (UInt64)FindWindowByTitle(null, str_winname).ToInt64();
            }
            while (!((hwnd > 0) && File.Exists(str_rec)) && !proc.HasExited);
            if (false == File.Exists(str_rec))
            {
                auo_param.msg = "银联客户端已退出，未返回结果!";
                return -1;
            }
            //判断"中国银行商户一体化客户端"窗口打开；result元件存在了
            FileStream result = new FileStream(str_rec, FileMode.Open, FileAccess.Read);
            StreamReader sr = new StreamReader(result);
            string str_line = sr.ReadLine();
            if (str_line != null)
            { ss += str_line; }
            else
            {
                auo_param.msg = "打开返回文件" + str_rec + "失败!";
                return -1;
            }
            sr.Close();
            result.Close();
            str_ret = "";
            str_ret = ss.Substring(0, 2);
            if (str_ret != "00")
            {
                str_ret = ss.Substring(2, 40);
                auo_param.msg = "交易失败:" + str_ret;
                return -1;
            }
            auo_param.CardNo = ss.Substring(54, 20);
            str_printfilename = str_class + "\\PRINT.TXT";
            if (false == File.Exists(str_printfilename))
            {
                auo_param.msg = "打印文件" + str_printfilename + "不存在!";
            }
            // PrintFile always names c:\bmp\PRINT.TXT; its content comes from the client, not from
            // this code.
            auo_param.PrintFile = str_printfilename;
            return 1;
        }

        /// <summary>
        /// Sends code 17 and, like the balance call, returns only CardNo and no print file, but it
        /// reports failures through msg.
        /// </summary>
        public override int UnionPay_Search_Sale(Km_UnionPayParm auo_param)
        {
            string str_class = "c:\\bmp";
            string str_fullpath, str_para_temp, str_rec;
            string ss = null;
            string str_rec1, str_ret;
            string str_winname = "中国银行商户一体化客户端";	//和下面的函数搭配使用
            if (false == Directory.Exists(str_class))
            {
                auo_param.msg = "请先安装北京亚大通讯有限公司银联系统!";
                return -1;
            }
            str_fullpath = str_class + "\\BANKMIS.EXE";
            if (false == File.Exists(str_fullpath))
            {
                auo_param.msg = "北京亚大通讯有限公司银联系统安装不完整!";
                return -1;
            }
            str_rec = str_class + "\\PFACE.TXT";	//返回客户端的结果文件
            if (true == File.Exists(str_rec)) File.Delete(str_rec);

            str_para_temp = auo_param.CashNo + " ";
            str_para_temp = str_para_temp + auo_param.OperNo + " " + "17" + " ";
            str_rec1 = Convert.ToInt32(auo_param.SaleMoney * 100).ToString("000000000000");
            str_para_temp = str_para_temp + str_rec1;
            Km_Log.WriteLog("UnionPay", "6.uf_settle传入参数：" + str_fullpath + " " + str_para_temp, null);
            // The client's reply for this code is parsed with the same fixed offsets as every
            // other operation.
            Process proc = Process.Start(str_fullpath, str_para_temp);
            UInt64 hwnd;
            do 
            {
                System.Threading.Thread.Sleep(10);
                Application.DoEvents();
                string em = null;
                hwnd = (UInt64)FindWindowByTitle(null, str_winname).ToInt64();
            } 
            while (!((hwnd > 0) && File.Exists(str_rec)) && !proc.HasExited);
            if (false == File.Exists(str_rec))
            {
                auo_param.msg = "银联客户端已退出，未返回结果!";
                return -1;
            }
            //判断"中国银行商户一体化客户端"窗口打开；result元件存在了
            FileStream result = new FileStream(str_rec, FileMode.Open, FileAccess.Read);
            StreamReader sr = new StreamReader(result);
            string str_line = sr.ReadLine();
            if (str_line != null)
            { ss += str_line; }
            else
            {
                auo_param.msg = "打开返回文件" + str_rec + "失败!";
                return -1;
            }
            sr.Close();
            result.Close();
            str_ret = "";
            // A reply line shorter than two characters makes this Substring throw before any
            // result code is checked.
            str_ret = ss.Substring(0, 2);
            if (str_ret != "00")
            {
                str_ret = ss.Substring(2, 40);
                auo_param.msg = "交易失败:" + str_ret;
                return -1;
            }
            // CardNo is the only output on success; msg is not touched on this path.
            auo_param.CardNo = ss.Substring(54, 20);
            return 1;
        }

    }
}
