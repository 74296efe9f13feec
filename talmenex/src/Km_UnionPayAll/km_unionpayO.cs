/*
 * Drives card transactions through a vendor bankpos.dll export named mispos, with one method each
 * for recall, return, sale, settle and sign-in. Each public method stores the caller's parameter
 * object in _auo_param, reads a card-type label from Km_UnionBankTypeshsw2, maps that label to an
 * install folder, and checks that the folder and its bankpos.dll exist. It then deletes leftover
 * request and response files, builds a 52-character fixed-width request, and passes it to
 * wf_execute, which picks the import to call from the same label. After the call it waits until no
 * window of class CupCard Program remains. It then reads the status, failure text and card number
 * from fixed offsets of the reply, reports through msg and CardNo, and returns 1 or -1.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;  //调用非托管代码的Dll函数
using System.IO;
using talmenex;
using System.Windows.Forms;

namespace talmenex.Km_UnionPayAll {
    /// <summary>
    /// 银联商务(福建)
    /// </summary>
    public class Km_UnionPayo : Km_UnionPayClass
    {
        /// <summary>
        /// 定义的参数变量
        /// </summary>
        private Km_UnionPayParm _auo_param;
        /// <summary>
        /// Joins a letter, a display label and, after the '*', this class's own name, in the form
        /// letter:label*class.
        /// </summary>
        public static string UnionType = "O:银联商务(福建)*Km_UnionPayo";

        #region

        /// <summary>
        /// The DLL path is fixed in the attribute, so this import always binds to
        /// C:\gmc\bankpos.dll, whichever folder the calling method checked. wf_execute uses it only
        /// for the 银行卡 label.
        /// </summary>
        [DllImport(@"C:\gmc\bankpos.dll", EntryPoint = "mispos", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int mispos(StringBuilder request, StringBuilder response);

        /// <summary>
        /// Binds the same export to C:\slk\bankpos.dll. wf_execute uses it for both the 夏商卡 and 金利卡
        /// labels, so for 金利卡 the method checks c:\jlk but the library is loaded from C:\slk.
        /// </summary>
        [DllImport(@"C:\slk\bankpos.dll", EntryPoint = "mispos", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int mispos2(StringBuilder request, StringBuilder response);

        /// <summary>
        /// Win32 window lookup by class name and title; a null title matches any title. The polling
        /// loops only compare the result with zero to tell whether such a window is open.
        /// </summary>
        [DllImport("User32.dll")]
        static extern long FindWindow(string lpClassName, string lpWindowName);

        #endregion


        /// <summary>
        /// Sends transaction letter D. The numbered comments in this method describe the shared
        /// steps, and the other four methods repeat them with a different letter.
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param) 
        {

            _auo_param = auo_param; 
 
            String strDestPath = "", req_file, res_file, moutch;
            String WindowsClassName = "CupCard Program";
            String WindowsCaption;
            StringBuilder incom;
            // Reply buffer for the DLL with a capacity of 124. The code below reads up to offset
            // 42 for a failure message and up to offset 33 for the card number.
            StringBuilder outcome = new StringBuilder(124); //最多字符
            Km_UnionBankTypeshsw2 typefrm = new Km_UnionBankTypeshsw2();
            // Maps the label to an install folder. For a label outside these four, strDestPath
            // stays empty, the Directory.Exists check below fails, and the method returns -1
            // before any DLL call.
            if (typefrm.Returns == "银行卡") { strDestPath = "c:\\gmc"; }
            else if (typefrm.Returns == "夏商卡") { strDestPath = "c:\\slk"; }
            else if (typefrm.Returns == "金利卡") { strDestPath = "c:\\jlk"; }
            else if (typefrm.Returns == "银商预付卡") { strDestPath = "c:\\gmc_tk"; }

            if (!Directory.Exists(strDestPath))
            {
                _auo_param.msg = "请先在" + strDestPath + "目录下安装银联商务系统!";
                return -1;
            }
            // Checks the chosen folder for the DLL, but the call itself goes through the fixed
            // import paths above.
            if (!File.Exists(strDestPath + "\\bankpos.dll"))
            {
                _auo_param.msg = strDestPath + "目录下未找到动态库文件bankpos.dll!";
                return -1;
            }

            /***********金卡2.0*************/
            res_file = strDestPath + "\\response.txt";
            // Removes any response.txt and request.txt in the chosen folder before the DLL runs,
            // so no file from an earlier call is still there during this one.
            if (File.Exists(res_file)) File.Delete(res_file);
            req_file = strDestPath + "\\request.txt";
            if (File.Exists(req_file)) File.Delete(req_file);
            // Converts the amount to cents, rounded by Convert.ToInt32, and writes it as 12
            // zero-padded digits. For example, SaleMoney 12.34 gives 1234 and then "000000001234".
            // An amount above int.MaxValue cents throws OverflowException.
            moutch = System.Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");//金额位置
            // Request layout: CashNo padded with spaces to 15, OperNo padded to 15, one
            // transaction letter, the 12-digit amount and nine zeros, 52 characters in all. A
            // CashNo or OperNo longer than 15 makes the padding count negative, and new string
            // throws.
            incom = new StringBuilder(
                _auo_param.CashNo + new string(' ', 15 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 15 - _auo_param.OperNo.Length)
                + "D" + moutch + "000000000");
            // The success of the call is judged from the first two characters of outcome; this
            // return value is used only when no reply came back.
            int iret = wf_execute(typefrm.Returns, incom, outcome);
            // Calls UnionPay_Delay(50) in a loop until FindWindow finds no window of class CupCard
            // Program. The body runs at least once, so there is always one delay even if no such
            // window ever appeared.
            do
            {
                UnionPay_Delay(50);
                WindowsCaption = null;
            } while (FindWindow(WindowsClassName, WindowsCaption) > 0);//循环监视直到没有小弹窗
            /**********金卡2.0end************/
            if (outcome.Length < 2)
            {
                // wf_execute returns -1 only after it has already put the exception text in msg,
                // so that message is kept. Any other code, including 1 when no import was chosen,
                // becomes "交易失败:" plus the code.
                if (iret != -1) _auo_param.msg = "交易失败:" + iret;
                return -1;
            }
            // A reply that does not start with 00 is a failure. The 40 characters from offset 2
            // are shown and logged as the reason.
            if (outcome.ToString().Substring(0, 2) != "00")
            {
                _auo_param.msg = "交易失败:" + outcome.ToString().Substring(2, 40);
                Km_Log.WriteLog("UnionPay", "交易失败:" + outcome.ToString().Substring(2, 40),null);
                return -1;
            }

            Km_Log.WriteLog("UnionPay", "交易成功:" + outcome.ToString().Substring(0, 2), null);
            // Reads the card number as 19 characters starting at offset 14 of the reply.
            _auo_param.CardNo = outcome.ToString().Substring(14, 19);
            return 1;

        }

        /// <summary>
        /// Sends the same request as UnionPay_Recall, including letter D. The only difference is
        /// that a missing install folder is also shown in a message box when PayStrParm.Debug is
        /// YES.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param) {

            _auo_param = auo_param;
 
            String strDestPath = "", req_file, res_file, moutch;
            String WindowsClassName = "CupCard Program";
            String WindowsCaption;
            StringBuilder incom;
            StringBuilder outcome = new StringBuilder(124); //最多字符
            Km_UnionBankTypeshsw2 typefrm = new Km_UnionBankTypeshsw2();
            if (typefrm.Returns == "银行卡") { strDestPath = "c:\\gmc"; }
            else if (typefrm.Returns == "夏商卡") { strDestPath = "c:\\slk"; }
            else if (typefrm.Returns == "金利卡") { strDestPath = "c:\\jlk"; }
            else if (typefrm.Returns == "银商预付卡") { strDestPath = "c:\\gmc_tk"; }

            if (!Directory.Exists(strDestPath))
            {
                // The message box appears only in debug mode; msg is set either way.
                if (Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                    MessageBox.Show("请先在" + strDestPath + "目录下安装银联商务系统!", "提示");
                _auo_param.msg = "请先在" + strDestPath + "目录下安装银联商务系统!";
                return -1;
            }
            if (!File.Exists(strDestPath + "\\bankpos.dll"))
            {
                _auo_param.msg = strDestPath + "目录下未找到动态库文件bankpos.dll!";
                return -1;
            }

            /***********金卡2.0*************/
            res_file = strDestPath + "\\response.txt";
            if (File.Exists(res_file)) File.Delete(res_file);
            req_file = strDestPath + "\\request.txt";
            if (File.Exists(req_file)) File.Delete(req_file);
            moutch = System.Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");//金额位置
            incom = new StringBuilder(
                _auo_param.CashNo + new string(' ', 15 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 15 - _auo_param.OperNo.Length)
                + "D" + moutch + "000000000");
            int iret = wf_execute(typefrm.Returns, incom, outcome);
            do
            {
                UnionPay_Delay(50);
                WindowsCaption = null;
            } while (FindWindow(WindowsClassName, WindowsCaption) > 0);//循环监视直到没有小弹窗
            /**********金卡2.0end************/
            if (outcome.Length < 2)
            {
                if (iret != -1) _auo_param.msg = "交易失败:" + iret;
                return -1;
            }
            if (outcome.ToString().Substring(0, 2) != "00")
            {
                _auo_param.msg = "交易失败:" + outcome.ToString().Substring(2, 40);
                Km_Log.WriteLog("UnionPay", "交易失败:" + outcome.ToString().Substring(2, 40),null);
                return -1;
            }
      
            Km_Log.WriteLog("UnionPay", "交易成功:" + outcome.ToString().Substring(0, 2), null);
            _auo_param.CardNo = outcome.ToString().Substring(14, 19);
            return 1;
        }
        

        /// <summary>
        /// Same steps as UnionPay_Recall with transaction letter C.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param) 
        {
 
            _auo_param = auo_param;
 
            String strDestPath = "", req_file, res_file, moutch;
            String WindowsClassName = "CupCard Program";
            String WindowsCaption;
            StringBuilder incom;
            StringBuilder outcome = new StringBuilder(124); //最多字符
            Km_UnionBankTypeshsw2 typefrm = new Km_UnionBankTypeshsw2();
            if (typefrm.Returns == "银行卡") { strDestPath = "c:\\gmc"; }
            else if (typefrm.Returns == "夏商卡") { strDestPath = "c:\\slk"; }
            else if (typefrm.Returns == "金利卡") { strDestPath = "c:\\jlk"; }
            else if (typefrm.Returns == "银商预付卡") { strDestPath = "c:\\gmc_tk"; }

            if (!Directory.Exists(strDestPath))
            {
                _auo_param.msg = "请先在" + strDestPath + "目录下安装银联商务系统!";
                return -1;
            }
            if (!File.Exists(strDestPath + "\\bankpos.dll"))
            {
                _auo_param.msg = strDestPath + "目录下未找到动态库文件bankpos.dll!";
                return -1;
            }

           /***********金卡2.0*************/
            res_file = strDestPath + "\\response.txt";
            if (File.Exists(res_file)) File.Delete(res_file);
            req_file = strDestPath + "\\request.txt";
            if (File.Exists(req_file)) File.Delete(req_file);
            moutch = System.Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");//金额位置
            incom = new StringBuilder(
                _auo_param.CashNo + new string(' ', 15 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 15 - _auo_param.OperNo.Length)
                + "C" + moutch + "000000000");
            int iret = wf_execute(typefrm.Returns, incom, outcome);
            do
            {
                UnionPay_Delay(50);
                WindowsCaption = null;
            } while (FindWindow(WindowsClassName, WindowsCaption) > 0);//循环监视直到没有小弹窗
            /**********金卡2.0end************/
            if (outcome.Length < 2)
            {
                if (iret != -1) _auo_param.msg = "交易失败:" + iret;
                return -1;
            }
            if (outcome.ToString().Substring(0, 2) != "00")
            {
                _auo_param.msg = "交易失败:" + outcome.ToString().Substring(2, 40);
                Km_Log.WriteLog("UnionPay", "交易失败:" + outcome.ToString().Substring(2, 40), null);
                return -1;           
            }
             
            Km_Log.WriteLog("UnionPay", "交易成功:" + outcome.ToString().Substring(0, 2), null);
            _auo_param.CardNo = outcome.ToString().Substring(14, 19);
            return 1;
        }

        /// <summary>
        /// Same steps with letter E. It still sends SaleMoney in the amount field and, on success,
        /// reads a card number from the reply.
        /// </summary>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param) {

            _auo_param = auo_param;
 
            String strDestPath = "", req_file, res_file, moutch;
            String WindowsClassName = "CupCard Program";
            String WindowsCaption;
            StringBuilder incom;
            StringBuilder outcome = new StringBuilder(124); //最多字符
            Km_UnionBankTypeshsw2 typefrm = new Km_UnionBankTypeshsw2();
            if (typefrm.Returns == "银行卡") { strDestPath = "c:\\gmc"; }
            else if (typefrm.Returns == "夏商卡") { strDestPath = "c:\\slk"; }
            else if (typefrm.Returns == "金利卡") { strDestPath = "c:\\jlk"; }
            else if (typefrm.Returns == "银商预付卡") { strDestPath = "c:\\gmc_tk"; }

            if (!Directory.Exists(strDestPath))
            {
                _auo_param.msg = "请先在" + strDestPath + "目录下安装银联商务系统!";
                return -1;
            }
            if (!File.Exists(strDestPath + "\\bankpos.dll"))
            {
                _auo_param.msg = strDestPath + "目录下未找到动态库文件bankpos.dll!";
                return -1;
            }

            /***********金卡2.0*************/
            res_file = strDestPath + "\\response.txt";
            if (File.Exists(res_file)) File.Delete(res_file);
            req_file = strDestPath + "\\request.txt";
            if (File.Exists(req_file)) File.Delete(req_file);
            moutch = System.Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");//金额位置
            incom = new StringBuilder(
                _auo_param.CashNo + new string(' ', 15 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 15 - _auo_param.OperNo.Length)
                + "E" + moutch + "000000000");
            int iret = wf_execute(typefrm.Returns, incom, outcome);
            do
            {
                UnionPay_Delay(50);
                WindowsCaption = null;
            } while (FindWindow(WindowsClassName, WindowsCaption) > 0);//循环监视直到没有小弹窗
            /**********金卡2.0end************/
            if (outcome.Length < 2)
            {
                if (iret != -1) _auo_param.msg = "交易失败:" + iret;
                return -1;
            }
            if (outcome.ToString().Substring(0, 2) != "00")
            {
                _auo_param.msg = "交易失败:" + outcome.ToString().Substring(2, 40);
                Km_Log.WriteLog("UnionPay", "交易失败:" + outcome.ToString().Substring(2, 40), null);
                return -1;
            }
      
            Km_Log.WriteLog("UnionPay", "交易成功:" + outcome.ToString().Substring(0, 2), null);
            _auo_param.CardNo = outcome.ToString().Substring(14, 19);
            return 1;
        }

        /// <summary>
        /// Uses the same letter C as UnionPay_Sale, so the request differs from a sale only in the
        /// CashNo, OperNo and SaleMoney values passed in.
        /// </summary>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param) {

            _auo_param = auo_param;
 
            String strDestPath = "", req_file, res_file, moutch;
            String WindowsClassName = "CupCard Program";
            String WindowsCaption;
            StringBuilder incom;
            StringBuilder outcome = new StringBuilder(124); //最多字符
            Km_UnionBankTypeshsw2 typefrm = new Km_UnionBankTypeshsw2();
            if (typefrm.Returns == "银行卡") { strDestPath = "c:\\gmc"; }
            else if (typefrm.Returns == "夏商卡") { strDestPath = "c:\\slk"; }
            else if (typefrm.Returns == "金利卡") { strDestPath = "c:\\jlk"; }
            else if (typefrm.Returns == "银商预付卡") { strDestPath = "c:\\gmc_tk"; }

            if (!Directory.Exists(strDestPath))
            {
                _auo_param.msg = "请先在" + strDestPath + "目录下安装银联商务系统!";
                return -1;
            }
            if (!File.Exists(strDestPath + "\\bankpos.dll"))
            {
                _auo_param.msg = strDestPath + "目录下未找到动态库文件bankpos.dll!";
                return -1;
            }

            /***********金卡2.0*************/
            res_file = strDestPath + "\\response.txt";
            if (File.Exists(res_file)) File.Delete(res_file);
            req_file = strDestPath + "\\request.txt";
            if (File.Exists(req_file)) File.Delete(req_file);
            moutch = System.Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");//金额位置
            incom = new StringBuilder(
                _auo_param.CashNo + new string(' ', 15 - _auo_param.CashNo.Length) + _auo_param.OperNo + new string(' ', 15 - _auo_param.OperNo.Length)
                + "C" + moutch + "000000000");
            int iret = wf_execute(typefrm.Returns, incom, outcome);
            do
            {
                UnionPay_Delay(50);
                WindowsCaption = null;
            } while (FindWindow(WindowsClassName, WindowsCaption) > 0);//循环监视直到没有小弹窗
            /**********金卡2.0end************/
            if (outcome.Length < 2)
            {
                if (iret != -1) _auo_param.msg = "交易失败:" + iret;
                return -1;
            }
            if (outcome.ToString().Substring(0, 2) != "00")
            {
                _auo_param.msg = "交易失败:" + outcome.ToString().Substring(2, 40);
                Km_Log.WriteLog("UnionPay", "交易失败:" + outcome.ToString().Substring(2, 40), null);
                return -1;
            }
 
            Km_Log.WriteLog("UnionPay", "交易成功:" + outcome.ToString().Substring(0, 2), null);
            _auo_param.CardNo = outcome.ToString().Substring(14, 19);
            return 1;
        }

        /// <summary>
        /// N6 自定义函数, 调用DLL返回0表示成功
        /// </summary>
        /// <param name="banktype">卡类型</param>
        /// <param name="instr">输入字符串</param>
        /// <param name="outstr">输出字符串</param>
        private int wf_execute(string banktype, StringBuilder instr, StringBuilder outstr)
        {
            // Starts at 1, so a label with no case below, such as 银商预付卡, returns 1 with outstr
            // left untouched. The caller then finds an empty reply and fails with "交易失败:1".
            int iret = 1;
            try
            {
                switch (banktype)
                {
                    case "银行卡":
                        // Both imports write their reply into outstr. The return code is passed
                        // back unchanged, and callers judge success from outstr rather than from
                        // this code.
                        iret = Km_UnionPayAll.Km_UnionPayo.mispos(instr, outstr);
                        break;
                    case "夏商卡":
                        iret = Km_UnionPayAll.Km_UnionPayo.mispos2(instr, outstr);
                        break;
                    case "金利卡":
                        iret = Km_UnionPayAll.Km_UnionPayo.mispos2(instr, outstr);
                        break;
                }
            }
            catch (Exception ex)
            {
                // A failure to load or call the DLL, such as DllNotFoundException or
                // EntryPointNotFoundException, is logged and put in msg. Returning -1 tells
                // callers to keep that message.
                string strerr = "使用" + banktype + "异常：" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", strerr, null);
                _auo_param.msg = "提示:" + strerr;
                return -1;
            }

            return iret;
        }
    }
}
