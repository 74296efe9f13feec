/*
 * Runs card payments through posxyk.exe, a separate terminal program: each of the nine operations
 * builds a fixed-width request, waits for the reply, checks the reply and copies the results into
 * the caller's Km_UnionPayParm. The steps run in a fixed order: check the posxyk folder and
 * executable, clear the old xyktr.in, write xyktr.out, swap the working directory around
 * Process.Start, wait until the program has exited and a reply exists, pause, then parse. The only
 * state the operations share is the _auo_param field, and the three fixed file names all sit in
 * the one posxyk folder. The operations differ only in the request text, and in whether the
 * xykpr.tmp path goes back as PrintFile, which the balance enquiry alone does not do.
 */
using System;
using talmenex.Km_UnionPayAll;
using System.Windows.Forms;
using Newtonsoft.Json;
using System.IO;
using System.Threading;


namespace talmenex.ElmeNo
{
    /// <summary>
    /// Each operation writes one request line to xyktr.out in the posxyk folder, runs posxyk.exe,
    /// waits for it to exit and for xyktr.in to appear, then reads the reply lines from xyktr.in.
    /// Every method returns 1 on success or -1 with the reason in msg.
    /// </summary>
    public class Km_UnionPayb : Km_UnionPayClass
    {

        /// <summary>
        /// This is the label the host program uses to identify this adapter. The part after the
        /// asterisk is the class name.
        /// </summary>
        public static string UnionType = "B:桓仁农行" + "*" + "Km_UnionPayb";
        /// <summary>
        /// Each operation first points this field at its own argument. From then on it reads
        /// AppDir, SaleMoney and OperNo from it and writes msg, CardNo and PrintFile back into it,
        /// so the caller finds the results in the object it passed in.
        /// </summary>
        private Km_UnionPayParm _auo_param;

        /// <summary>
        /// No setup is done here. Paths, the amount and the operator all come from the parameter
        /// object when an operation runs.
        /// </summary>
        public Km_UnionPayb()
        {


        }


        //-------------------------查余额----------------------------
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            // Balance enquiry, request code "0001 0021". The parameter object is kept in a field
            // and also carries the results back: msg on failure, CardNo on success.
            _auo_param = auo_param;

            // Every file name used below hangs off this folder, for example
            // AppDir\posxyk\xyktr.out for the request and AppDir\posxyk\xyktr.in for the reply.
            string posDir = _auo_param.AppDir + "\\posxyk";
            string posFile;
            string strcom;
            // Starts as null and gathers every reply line, joined with no separator.
            string BackMsg = null;
            string posIn;
            string posOut;
            string BackFile;
            // strmoney holds the 12-digit amount in cents, and strreturn holds the two-character
            // result code cut from the first reply line.
            string strmoney, strreturn;

            // Counts the reply lines read so far and is also the next free index into strout.
            long row = 0;
            // The reply may have at most 7 lines. An eighth line throws IndexOutOfRangeException
            // in the read loop below.
            string[] strout = new string[7];


            //检查文件存在
            if (!Directory.Exists(posDir))
            {
                // With no posxyk folder, the call fails before any file is deleted, written or
                // started.
                _auo_param.msg = "请先安装桓仁农行超市接口";
                return (-1);
            }

            posFile = posDir + "\\posxyk.exe";
            // The folder can exist without the executable. That case gets its own message, again
            // before any file is touched.
            if (!File.Exists(posFile))
            {
                _auo_param.msg = "请先安装桓仁农行超市接口安装不完整";
                return (-1);
            }

            // Any old reply file is removed first, because the wait loop treats the mere presence
            // of xyktr.in as the sign that a new reply has arrived.
            posIn = posDir + "\\xyktr.in";
            if (File.Exists(posIn))
            {
                // If the terminal program still has the old reply open, File.Delete throws
                // IOException, and the call ends with an exception rather than -1.
                File.Delete(posIn);
            }

            // The request file is not deleted beforehand, because FileMode.Create below empties
            // it, or creates it, when the new request is written.
            posOut = posDir + "\\xyktr.out";
            if (File.Exists(posIn))
            {
                File.Delete(posIn);
            }

            // Every operation builds this receipt path. The balance enquiry does not hand it back,
            // while the other eight operations return it as PrintFile.
            BackFile = posDir + "\\xykpr.tmp";
            if (File.Exists(posIn))
            {
                File.Delete(posIn);
            }

            //组织参数
            strmoney = Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");
            // The fixed-width request is the code pair, the 12-digit amount, then 7 + 9 + 13 + 6 =
            // 35 spaces, for 57 characters in all. The terminal program reads the fields by
            // position, so their widths must not change.
            strcom = "0001 0021 " + strmoney + new string(' ', 7) + new string(' ', 9) + new string(' ', 13) + new string(' ', 6);

            //写入信息
            FileStream FStrOut = new FileStream(posOut, System.IO.FileMode.Create, System.IO.FileAccess.Write);
            // StreamWriter buffers its output, so the request reaches disk only when the writer is
            // closed and flushes. That close has to happen before posxyk.exe starts.
            StreamWriter BStrOut = new StreamWriter(FStrOut);
            // WriteLine ends the request with a line break, so xyktr.out holds exactly one line.
            BStrOut.WriteLine(strcom);
            BStrOut.Close();
            // The writer's Close has already closed this stream, so this second close has no
            // further effect.
            FStrOut.Close();

            //调用POS或者外部程序
            Km_Log.WriteLog("UnionPay", "7.uf_balance传入参数：" + posOut + " " + strcom, null);
            // The started program inherits this working directory, which lets it find its files
            // relative to posxyk. The directory is set back to AppDir right after the start.
            System.IO.Directory.SetCurrentDirectory(posDir);

            //启动程序
            System.Diagnostics.Process.Start(posFile);
            // Process.Start returns as soon as the program is launched, so the directory is
            // restored while posxyk.exe is still running. The loop below is what actually waits
            // for the result.
            System.IO.Directory.SetCurrentDirectory(_auo_param.AppDir);
            //检查返回数据
            do
            {
                // The loop exits only after posxyk.exe is no longer running and xyktr.in exists.
                // If the program never writes that file, this loop never ends. DoEvents keeps the
                // form painting during the wait.
                Thread.Sleep(50);
                Application.DoEvents();
            }
            while (UnionPay_Check_Process("posxyk.exe") > 0 || (!File.Exists(posIn)));

            // A fixed 3-second pause comes before the reply file is opened, on top of the polling
            // above.
            Thread.Sleep(3000);

            //读取返回数据
            string strline;

            // The file is opened only after the wait and the pause. If it has disappeared by then,
            // FileMode.Open throws FileNotFoundException.
            FileStream FStrIn = new FileStream(posIn, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            // With no encoding given, StreamReader reads UTF-8 and switches encoding if it finds a
            // byte-order mark.
            StreamReader BStrIn = new StreamReader(FStrIn);

            // An empty reply file, where the first ReadLine returns null, is reported as a failure
            // to open the file.
            strline = BStrIn.ReadLine();
            if (strline != null)
            {
                // Reads until ReadLine returns null, so row ends up equal to the number of lines
                // in the reply.
                while (strline != null)
                {
                    // The lines run together with no separator, so line breaks are lost here,
                    // while strout keeps the lines apart.
                    BackMsg = BackMsg + strline;
                    strout[row] = strline;
                    row = row + 1;
                    strline = BStrIn.ReadLine();
                }
            }
            else
            {
                _auo_param.msg = "打开返回文件" + posIn + "失败!";
                return (-1);
            }

            // Both objects are closed before the result code is examined, so xyktr.in is released
            // even when the code check fails.
            BStrIn.Close();
            FStrIn.Close();

            //返回检查扎账完成后处理
            strreturn = "";
            // Characters 5 and 6 of the first reply line hold the result code, and "00" means
            // success. A first line shorter than 7 characters throws ArgumentOutOfRangeException.
            strreturn = strout[0].Substring(5, 2);
            // Example: a first line with 00 at offsets 5 and 6 passes. One with 05 there sets msg
            // to the failure text followed by 05, and the method returns -1.
            if (strreturn != "00")
            {
                _auo_param.msg = "交易失败" + strreturn;
                return (-1);
            }


            //得到交易成功后返回的信息
            _auo_param.CardNo = strout[2].Substring(5, 19);
            // Reaching this point means CardNo was cut from the third reply line, 19 characters
            // from offset 5. With fewer than three reply lines strout[2] is null and the cut
            // throws NullReferenceException, and a third line under 24 characters throws
            // ArgumentOutOfRangeException.
            return (1);
        }

//------------------------消费--------------------------------
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {

            // Sale, request code "0001 0000". On success it returns CardNo and the receipt path in
            // PrintFile.
            _auo_param = auo_param;
            // The folder layout is the same as for the balance enquiry. The sale differs in its
            // request code, the operator field and the receipt path it hands back.
            string posDir = _auo_param.AppDir + "\\posxyk";
            string posFile;
            string strcom;
            string BackMsg = null;
            string posIn;
            string posOut;
            string BackFile;
            string strmoney, strreturn;
            // Carries the receipt path, which is copied into PrintFile only once the result code
            // is 00.
            string PrintStrFile;
            long row = 0;
            // Seven slots for reply lines, the same limit as in every other operation here.
            string[] strout = new string[7];

            //检查文件存在
            if (!Directory.Exists(posDir))
            {
                _auo_param.msg = "请先安装桓仁农行超市接口";
                return (-1);
            }

            posFile = posDir + "\\posxyk.exe";
            // The same path is what Process.Start launches below, so the existence check and the
            // launch always refer to one file.
            if (!File.Exists(posFile))
            {
                _auo_param.msg = "请先安装桓仁农行超市接口安装不完整";
                return (-1);
            }

            posIn = posDir + "\\xyktr.in";
            if (File.Exists(posIn))
            {
                File.Delete(posIn);
            }

            posOut = posDir + "\\xyktr.out";
            if (File.Exists(posIn))
            {
                File.Delete(posIn);
            }

            BackFile = posDir + "\\xykpr.tmp";
            if (File.Exists(posIn))
            {
                File.Delete(posIn);
            }

            //组织参数
            strmoney = Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");
            // The operator number is right-padded with spaces to 6 characters. An OperNo longer
            // than 6 gives a negative count, so new string throws ArgumentOutOfRangeException. A
            // null OperNo throws NullReferenceException.
            strcom = "0001 0000 " + strmoney + new string(' ', 7) + new string(' ', 9) + new string(' ', 13)
                + _auo_param.OperNo + new string(' ', 6 - _auo_param.OperNo.Length);


            //写入信息
            FileStream FStrOut = new FileStream(posOut, System.IO.FileMode.Create, System.IO.FileAccess.Write);
            // The single WriteLine is followed at once by both closes, so the request is complete
            // on disk before the program is started.
            StreamWriter BStrOut = new StreamWriter(FStrOut);
            BStrOut.WriteLine(strcom);
            BStrOut.Close();
            FStrOut.Close();

            //调用POS或者外部程序
            Km_Log.WriteLog("UnionPay", "7.uf_sale传入参数：" + posOut + " " + strcom, null);
            // SetCurrentDirectory changes the directory for the whole process, not just this call.
            // Any code that uses relative paths sees posDir until the restore two statements
            // later.
            System.IO.Directory.SetCurrentDirectory(posDir);

            //启动程序
            System.Diagnostics.Process.Start(posFile);
            // If Process.Start throws, this restore never runs and the process keeps posDir as its
            // working directory.
            System.IO.Directory.SetCurrentDirectory(_auo_param.AppDir);
            //检查返回数据
            do
            {
                // In a do-while the condition is tested only after the body, so even a reply that
                // is already there costs one 50 ms sleep.
                Thread.Sleep(50);
                Application.DoEvents();
            }
            while (UnionPay_Check_Process("posxyk.exe") > 0 || (!File.Exists(posIn)));

            // Adding this pause to the polling, even a program that answers instantly makes a sale
            // take a little over three seconds.
            Thread.Sleep(3000);



            //读取返回数据
            string strline;

            FileStream FStrIn = new FileStream(posIn, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            StreamReader BStrIn = new StreamReader(FStrIn);

            // The first line is read on its own so that an empty reply file can be told apart from
            // one that has content.
            strline = BStrIn.ReadLine();
            if (strline != null)
            {
                while (strline != null)
                {
                    BackMsg = BackMsg + strline;
                    // row is a long, and C# accepts a long as an array index.
                    strout[row] = strline;
                    row = row + 1;
                    strline = BStrIn.ReadLine();
                }
            }
            else
            {
                _auo_param.msg = "打开返回文件" + posIn + "失败!";
                return (-1);
            }

            BStrIn.Close();
            FStrIn.Close();

            //返回检查扎账完成后处理
            strreturn = "";
            // Only the first line's code decides success, and the other reply lines are not
            // checked for error codes.
            strreturn = strout[0].Substring(5, 2);
            if (strreturn != "00")
            {
                _auo_param.msg = "交易失败" + strreturn;
                return (-1);
            }


            //得到交易成功后返回的信息
            _auo_param.CardNo = strout[2].Substring(5, 19);
            // The receipt is the xykpr.tmp file that the terminal program writes. If it is
            // missing, that is only logged, and the path is still handed back in PrintFile.
            PrintStrFile = BackFile;
            // This check runs only after a confirmed 00 result, since a failed sale returns before
            // any receipt handling.
            if (File.Exists(PrintStrFile) == false)
            {
                Km_Log.WriteLog("打印文件" + PrintStrFile + "不存在!", "", null);
            }

            // PrintFile gets the path whether or not the file exists, so a caller that prints it
            // deals with a missing file itself.
            _auo_param.PrintFile = PrintStrFile;


            // 1 here means the code was 00 and CardNo was read, though the receipt file may still
            // be absent.
            return (1);
        }

        //--------------------消费撤销-------------------------------
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {

            // Void of an earlier sale, request code "0001 0001". It uses the same 12-digit cents
            // amount and 6-character operator field as the sale.
            _auo_param = auo_param;
            // Request and reply handling follow the sale step for step. Only the code pair and the
            // log text differ.
            string posDir = _auo_param.AppDir + "\\posxyk";
            string posFile;
            string strcom;
            string BackMsg = null;
            string posIn;
            string posOut;
            string BackFile;
            string strmoney, strreturn;
            string PrintStrFile;
            long row = 0;
            string[] strout = new string[7];

            //检查文件存在
            if (!Directory.Exists(posDir))
            {
                _auo_param.msg = "请先安装桓仁农行超市接口";
                return (-1);
            }

            posFile = posDir + "\\posxyk.exe";
            if (!File.Exists(posFile))
            {
                _auo_param.msg = "请先安装桓仁农行超市接口安装不完整";
                return (-1);
            }

            posIn = posDir + "\\xyktr.in";
            if (File.Exists(posIn))
            {
                File.Delete(posIn);
            }

            posOut = posDir + "\\xyktr.out";
            if (File.Exists(posIn))
            {
                File.Delete(posIn);
            }

            BackFile = posDir + "\\xykpr.tmp";
            if (File.Exists(posIn))
            {
                File.Delete(posIn);
            }

            //组织参数
            strmoney = Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");
            // Worked example: SaleMoney 12.34 becomes 1234 cents, formatted as 000000001234.
            // OperNo 01 is followed by four spaces, so the operator sits at offsets 51 to 56 of
            // the 57-character line. An amount over Int32.MaxValue cents makes Convert.ToInt32
            // throw OverflowException.
            strcom = "0001 0001 " + strmoney + new string(' ', 7) + new string(' ', 9) + new string(' ', 13)
                + _auo_param.OperNo + new string(' ', 6 - _auo_param.OperNo.Length);


            //写入信息
            FileStream FStrOut = new FileStream(posOut, System.IO.FileMode.Create, System.IO.FileAccess.Write);
            StreamWriter BStrOut = new StreamWriter(FStrOut);
            BStrOut.WriteLine(strcom);
            BStrOut.Close();
            FStrOut.Close();

            //调用POS或者外部程序
            Km_Log.WriteLog("UnionPay", "7.uf_Recall传入参数：" + posOut + " " + strcom, null);
            System.IO.Directory.SetCurrentDirectory(posDir);

            //启动程序
            System.Diagnostics.Process.Start(posFile);
            System.IO.Directory.SetCurrentDirectory(_auo_param.AppDir);
            //检查返回数据
            do
            {
                // Each pass sleeps 50 ms before the condition is tested, which gives about 20
                // checks per second.
                Thread.Sleep(50);
                Application.DoEvents();
            }
            while (UnionPay_Check_Process("posxyk.exe") > 0 || (!File.Exists(posIn)));

            Thread.Sleep(3000);



            //读取返回数据
            string strline;

            // xyktr.in is opened read-only and is not deleted afterwards. It is removed only at
            // the start of the next operation.
            FileStream FStrIn = new FileStream(posIn, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            StreamReader BStrIn = new StreamReader(FStrIn);

            strline = BStrIn.ReadLine();
            if (strline != null)
            {
                while (strline != null)
                {
                    // The joined text builds up line by line, in the order the lines appear in the
                    // file.
                    BackMsg = BackMsg + strline;
                    strout[row] = strline;
                    row = row + 1;
                    strline = BStrIn.ReadLine();
                }
            }
            else
            {
                _auo_param.msg = "打开返回文件" + posIn + "失败!";
                return (-1);
            }

            BStrIn.Close();
            FStrIn.Close();

            //返回检查扎账完成后处理
            strreturn = "";
            // A void is judged by the same 00 code and offsets as a sale.
            strreturn = strout[0].Substring(5, 2);
            if (strreturn != "00")
            {
                _auo_param.msg = "交易失败" + strreturn;
                return (-1);
            }


            //得到交易成功后返回的信息
            _auo_param.CardNo = strout[2].Substring(5, 19);
            // A missing receipt file does not turn a confirmed void into a failure.
            PrintStrFile = BackFile;
            if (File.Exists(PrintStrFile) == false)
            {
                Km_Log.WriteLog("打印文件" + PrintStrFile + "不存在!", "", null);
            }

            // The void's receipt comes from the same xykpr.tmp file as a sale's, so a later call
            // can overwrite it.
            _auo_param.PrintFile = PrintStrFile;

            // The void reports success without looking at whether the receipt exists.
            return (1);
        }


        //--------------------退货-------------------------------
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {

            // Refund, request code "0001 0002". It uses the same request layout and reply handling
            // as the sale.
            _auo_param = auo_param;
            string posDir = _auo_param.AppDir + "\\posxyk";
            string posFile;
            string strcom;
            string BackMsg = null;
            string posIn;
            string posOut;
            string BackFile;
            string strmoney, strreturn;
            string PrintStrFile;
            long row = 0;
            // The reply limit is seven lines, as in the sale.
            string[] strout = new string[7];

            //检查文件存在
            if (!Directory.Exists(posDir))
            {
                _auo_param.msg = "请先安装桓仁农行超市接口";
                return (-1);
            }

            posFile = posDir + "\\posxyk.exe";
            if (!File.Exists(posFile))
            {
                _auo_param.msg = "请先安装桓仁农行超市接口安装不完整";
                return (-1);
            }

            posIn = posDir + "\\xyktr.in";
            if (File.Exists(posIn))
            {
                File.Delete(posIn);
            }

            posOut = posDir + "\\xyktr.out";
            if (File.Exists(posIn))
            {
                File.Delete(posIn);
            }

            BackFile = posDir + "\\xykpr.tmp";
            if (File.Exists(posIn))
            {
                File.Delete(posIn);
            }

            //组织参数
            strmoney = Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");
            // The operator field must be 6 characters or fewer, as it is in the sale.
            strcom = "0001 0002 " + strmoney + new string(' ', 7) + new string(' ', 9) + new string(' ', 13)
                + _auo_param.OperNo + new string(' ', 6 - _auo_param.OperNo.Length);


            //写入信息
            FileStream FStrOut = new FileStream(posOut, System.IO.FileMode.Create, System.IO.FileAccess.Write);
            // The refund request is 57 characters, plus the line break that WriteLine adds.
            StreamWriter BStrOut = new StreamWriter(FStrOut);
            BStrOut.WriteLine(strcom);
            BStrOut.Close();
            FStrOut.Close();

            //调用POS或者外部程序
            Km_Log.WriteLog("UnionPay", "7.uf_Return传入参数：" + posOut + " " + strcom, null);
            System.IO.Directory.SetCurrentDirectory(posDir);

            //启动程序
            System.Diagnostics.Process.Start(posFile);
            // The process returns to AppDir while the refund is still being processed by
            // posxyk.exe.
            System.IO.Directory.SetCurrentDirectory(_auo_param.AppDir);
            //检查返回数据
            do
            {
                Thread.Sleep(50);
                Application.DoEvents();
            }
            while (UnionPay_Check_Process("posxyk.exe") > 0 || (!File.Exists(posIn)));

            Thread.Sleep(3000);



            //读取返回数据
            string strline;

            // The reply file is reopened with the same read-only access as in the other
            // operations.
            FileStream FStrIn = new FileStream(posIn, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            StreamReader BStrIn = new StreamReader(FStrIn);

            strline = BStrIn.ReadLine();
            if (strline != null)
            {
                while (strline != null)
                {
                    BackMsg = BackMsg + strline;
                    strout[row] = strline;
                    row = row + 1;
                    strline = BStrIn.ReadLine();
                }
            }
            else
            {
                _auo_param.msg = "打开返回文件" + posIn + "失败!";
                return (-1);
            }

            BStrIn.Close();
            FStrIn.Close();

            //返回检查扎账完成后处理
            strreturn = "";
            // An empty first line gives ArgumentOutOfRangeException here, not -1, because only a
            // file with no lines at all takes the -1 path.
            strreturn = strout[0].Substring(5, 2);
            if (strreturn != "00")
            {
                _auo_param.msg = "交易失败" + strreturn;
                return (-1);
            }


            //得到交易成功后返回的信息
            _auo_param.CardNo = strout[2].Substring(5, 19);
            PrintStrFile = BackFile;
            if (File.Exists(PrintStrFile) == false)
            {
                Km_Log.WriteLog("打印文件" + PrintStrFile + "不存在!", "", null);
            }

            // A successful refund returns the card number and the receipt path together.
            _auo_param.PrintFile = PrintStrFile;

            return (1);
        }




        //--------------------重打印-------------------------------
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {

            // Reprint of the last receipt, request code "0002 0011", followed only by the 12-digit
            // amount. No padding or operator field is added.
            _auo_param = auo_param;
            string posDir = _auo_param.AppDir + "\\posxyk";
            string posFile;
            string strcom;
            string BackMsg = null;
            string posIn;
            string posOut;
            string BackFile;
            string strmoney, strreturn;
            string PrintStrFile;
            long row = 0;
            // Even a reprint keeps room for seven reply lines and needs at least three of them.
            string[] strout = new string[7];

            //检查文件存在
            if (!Directory.Exists(posDir))
            {
                _auo_param.msg = "请先安装桓仁农行超市接口";
                return (-1);
            }

            posFile = posDir + "\\posxyk.exe";
            if (!File.Exists(posFile))
            {
                _auo_param.msg = "请先安装桓仁农行超市接口安装不完整";
                return (-1);
            }

            posIn = posDir + "\\xyktr.in";
            if (File.Exists(posIn))
            {
                File.Delete(posIn);
            }

            posOut = posDir + "\\xyktr.out";
            if (File.Exists(posIn))
            {
                File.Delete(posIn);
            }

            BackFile = posDir + "\\xykpr.tmp";
            if (File.Exists(posIn))
            {
                File.Delete(posIn);
            }

            //组织参数
            strmoney = Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");
            // The request is 22 characters long: 10 for the codes and 12 for the amount.
            strcom = "0002 0011 " + strmoney;


            //写入信息
            FileStream FStrOut = new FileStream(posOut, System.IO.FileMode.Create, System.IO.FileAccess.Write);
            // With SaleMoney 0 the amount sent is twelve zeros, and the line is written and closed
            // the same way as the other requests.
            StreamWriter BStrOut = new StreamWriter(FStrOut);
            BStrOut.WriteLine(strcom);
            BStrOut.Close();
            FStrOut.Close();

            //调用POS或者外部程序
            Km_Log.WriteLog("UnionPay", "7.uf_Reprint传入参数：" + posOut + " " + strcom, null);
            System.IO.Directory.SetCurrentDirectory(posDir);

            //启动程序
            System.Diagnostics.Process.Start(posFile);
            System.IO.Directory.SetCurrentDirectory(_auo_param.AppDir);
            //检查返回数据
            do
            {
                Thread.Sleep(50);
                Application.DoEvents();
            }
            while (UnionPay_Check_Process("posxyk.exe") > 0 || (!File.Exists(posIn)));

            // The reprint waits through the same three-second pause before the reply is opened.
            Thread.Sleep(3000);



            //读取返回数据
            string strline;

            FileStream FStrIn = new FileStream(posIn, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            StreamReader BStrIn = new StreamReader(FStrIn);

            strline = BStrIn.ReadLine();
            if (strline != null)
            {
                while (strline != null)
                {
                    BackMsg = BackMsg + strline;
                    strout[row] = strline;
                    row = row + 1;
                    strline = BStrIn.ReadLine();
                }
            }
            else
            {
                _auo_param.msg = "打开返回文件" + posIn + "失败!";
                return (-1);
            }

            BStrIn.Close();
            FStrIn.Close();

            //返回检查扎账完成后处理
            strreturn = "";
            // A reprint is judged by the same 00 code as a payment, and it also needs a third
            // reply line before CardNo can be read.
            strreturn = strout[0].Substring(5, 2);
            if (strreturn != "00")
            {
                _auo_param.msg = "交易失败" + strreturn;
                return (-1);
            }


            //得到交易成功后返回的信息
            _auo_param.CardNo = strout[2].Substring(5, 19);
            // The reprinted receipt is expected in the same xykpr.tmp file as a new sale's.
            PrintStrFile = BackFile;
            if (File.Exists(PrintStrFile) == false)
            {
                Km_Log.WriteLog("打印文件" + PrintStrFile + "不存在!", "", null);
            }

            _auo_param.PrintFile = PrintStrFile;

            // Success here means the terminal program reported 00. Whether anything prints is left
            // to the caller, through PrintFile.
            return (1);
        }

//----------------------日终结算--------------------------
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            // Day-end settlement, request code "0002 0058", followed by 13 spaces. No amount is
            // sent.
            _auo_param = auo_param;
            string posDir = _auo_param.AppDir + "\\posxyk";
            string posFile;
            string strcom;
            string BackMsg = null;
            string posIn;
            string posOut;
            string BackFile;

            // Settlement declares no amount variable, and SaleMoney is never read in this method.
            string strreturn;
            string PrintStrFile;
            long row = 0;
            string[] strout = new string[7];

            //检查文件存在
            if (!Directory.Exists(posDir))
            {
                _auo_param.msg = "请先安装桓仁农行超市接口";
                return (-1);
            }

            posFile = posDir + "\\posxyk.exe";
            if (!File.Exists(posFile))
            {
                _auo_param.msg = "请先安装桓仁农行超市接口安装不完整";
                return (-1);
            }

            posIn = posDir + "\\xyktr.in";
            if (File.Exists(posIn))
            {
                File.Delete(posIn);
            }

            posOut = posDir + "\\xyktr.out";
            if (File.Exists(posIn))
            {
                File.Delete(posIn);
            }

            BackFile = posDir + "\\xykpr.tmp";
            if (File.Exists(posIn))
            {
                File.Delete(posIn);
            }

            // The settlement request is 23 characters: 10 for the code pair and its trailing
            // space, then 13 spaces.
            strcom = "0002 0058 " + new string(' ', 13);




            //写入信息
            FileStream FStrOut = new FileStream(posOut, System.IO.FileMode.Create, System.IO.FileAccess.Write);
            StreamWriter BStrOut = new StreamWriter(FStrOut);
            BStrOut.WriteLine(strcom);
            BStrOut.Close();
            FStrOut.Close();

            //调用POS或者外部程序
            Km_Log.WriteLog("UnionPay", "7.uf_Settle传入参数：" + posOut + " " + strcom, null);
            System.IO.Directory.SetCurrentDirectory(posDir);

            //启动程序
            System.Diagnostics.Process.Start(posFile);
            System.IO.Directory.SetCurrentDirectory(_auo_param.AppDir);
            //检查返回数据
            do
            {
                Thread.Sleep(50);
                Application.DoEvents();
            }
            while (UnionPay_Check_Process("posxyk.exe") > 0 || (!File.Exists(posIn)));

            // As in the other operations, this pause comes after posxyk.exe has exited and
            // xyktr.in has appeared.
            Thread.Sleep(3000);



            //读取返回数据
            string strline;

            FileStream FStrIn = new FileStream(posIn, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            StreamReader BStrIn = new StreamReader(FStrIn);

            strline = BStrIn.ReadLine();
            if (strline != null)
            {
                while (strline != null)
                {
                    BackMsg = BackMsg + strline;
                    strout[row] = strline;
                    row = row + 1;
                    strline = BStrIn.ReadLine();
                }
            }
            else
            {
                _auo_param.msg = "打开返回文件" + posIn + "失败!";
                return (-1);
            }

            BStrIn.Close();
            FStrIn.Close();

            //返回检查扎账完成后处理
            strreturn = "";
            // The settlement result uses the same two-character code at offset 5 of the first
            // line.
            strreturn = strout[0].Substring(5, 2);
            if (strreturn != "00")
            {
                _auo_param.msg = "交易失败" + strreturn;
                return (-1);
            }


            //得到交易成功后返回的信息
            _auo_param.CardNo = strout[2].Substring(5, 19);
            // Settlement also hands back xykpr.tmp as its print file.
            PrintStrFile = BackFile;
            if (File.Exists(PrintStrFile) == false)
            {
                Km_Log.WriteLog("打印文件" + PrintStrFile + "不存在!", "", null);
            }

            _auo_param.PrintFile = PrintStrFile;

            // Success requires both the 00 code and a third reply line long enough to give a card
            // number.
            return (1);
        }


        //---------------------签到-------------------------
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {

            // Sign-in, request code "0002 0051". Only the code pair and its trailing space are
            // sent. The amount is computed but never written.
            _auo_param = auo_param;
            string posDir = _auo_param.AppDir + "\\posxyk";
            string posFile;
            string strcom;
            string BackMsg = null;
            string posIn;
            string posOut;
            string BackFile;

            string strreturn;
            string PrintStrFile;
            long row = 0;
            string[] strout = new string[7];

            //检查文件存在
            if (!Directory.Exists(posDir))
            {
                _auo_param.msg = "请先安装桓仁农行超市接口";
                return (-1);
            }

            posFile = posDir + "\\posxyk.exe";
            if (!File.Exists(posFile))
            {
                _auo_param.msg = "请先安装桓仁农行超市接口安装不完整";
                return (-1);
            }

            posIn = posDir + "\\xyktr.in";
            if (File.Exists(posIn))
            {
                File.Delete(posIn);
            }

            posOut = posDir + "\\xyktr.out";
            if (File.Exists(posIn))
            {
                File.Delete(posIn);
            }

            BackFile = posDir + "\\xykpr.tmp";
            if (File.Exists(posIn))
            {
                File.Delete(posIn);
            }

            //组织参数
            string strmoney = Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");
            // The amount is not sent, yet a SaleMoney too large for Int32 cents still makes the
            // conversion above throw OverflowException before this line runs.
            strcom = "0002 0051 ";



            //写入信息
            FileStream FStrOut = new FileStream(posOut, System.IO.FileMode.Create, System.IO.FileAccess.Write);
            // The request file holds the 10 characters of the code pair and its trailing space,
            // then a line break.
            StreamWriter BStrOut = new StreamWriter(FStrOut);
            BStrOut.WriteLine(strcom);
            BStrOut.Close();
            FStrOut.Close();

            //调用POS或者外部程序
            Km_Log.WriteLog("UnionPay", "7.uf_sign传入参数：" + posOut + " " + strcom, null);
            // The working directory swap is the same as in the payment operations.
            System.IO.Directory.SetCurrentDirectory(posDir);

            //启动程序
            System.Diagnostics.Process.Start(posFile);
            System.IO.Directory.SetCurrentDirectory(_auo_param.AppDir);
            //检查返回数据
            do
            {
                Thread.Sleep(50);
                Application.DoEvents();
            }
            while (UnionPay_Check_Process("posxyk.exe") > 0 || (!File.Exists(posIn)));

            Thread.Sleep(3000);



            //读取返回数据
            string strline;

            FileStream FStrIn = new FileStream(posIn, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            StreamReader BStrIn = new StreamReader(FStrIn);

            strline = BStrIn.ReadLine();
            if (strline != null)
            {
                while (strline != null)
                {
                    BackMsg = BackMsg + strline;
                    strout[row] = strline;
                    row = row + 1;
                    strline = BStrIn.ReadLine();
                }
            }
            else
            {
                _auo_param.msg = "打开返回文件" + posIn + "失败!";
                return (-1);
            }

            BStrIn.Close();
            FStrIn.Close();

            //返回检查扎账完成后处理
            strreturn = "";
            // A sign-in reply needs at least three lines, because CardNo is read from line three
            // after the code check.
            strreturn = strout[0].Substring(5, 2);
            if (strreturn != "00")
            {
                _auo_param.msg = "交易失败" + strreturn;
                return (-1);
            }


            //得到交易成功后返回的信息
            _auo_param.CardNo = strout[2].Substring(5, 19);
            PrintStrFile = BackFile;
            if (File.Exists(PrintStrFile) == false)
            {
                Km_Log.WriteLog("打印文件" + PrintStrFile + "不存在!", "", null);
            }

            // Sign-in also returns the receipt path, whether or not xykpr.tmp exists.
            _auo_param.PrintFile = PrintStrFile;

            return (1);
        }

        //------------------------下载密钥--------------------------
        public override int UnionPay_DownKey(Km_UnionPayParm auo_param)
        {

            // Key download, request code "0005 0032". It uses the same request and reply handling
            // as sign-in, and its log text reads uf_sign.
            _auo_param = auo_param;
            string posDir = _auo_param.AppDir + "\\posxyk";
            string posFile;
            string strcom;
            string BackMsg = null;
            string posIn;
            string posOut;
            string BackFile;
            string strreturn;
            string PrintStrFile;
            long row = 0;
            string[] strout = new string[7];

            //检查文件存在
            if (!Directory.Exists(posDir))
            {
                _auo_param.msg = "请先安装桓仁农行超市接口";
                return (-1);
            }

            posFile = posDir + "\\posxyk.exe";
            if (!File.Exists(posFile))
            {
                _auo_param.msg = "请先安装桓仁农行超市接口安装不完整";
                return (-1);
            }

            posIn = posDir + "\\xyktr.in";
            if (File.Exists(posIn))
            {
                File.Delete(posIn);
            }

            posOut = posDir + "\\xyktr.out";
            if (File.Exists(posIn))
            {
                File.Delete(posIn);
            }

            BackFile = posDir + "\\xykpr.tmp";
            if (File.Exists(posIn))
            {
                File.Delete(posIn);
            }

            //组织参数
            string strmoney = Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");
            // As with sign-in, the request is 10 characters, so the terminal program receives no
            // amount or operator for this step.
            strcom = "0005 0032 ";



            //写入信息
            FileStream FStrOut = new FileStream(posOut, System.IO.FileMode.Create, System.IO.FileAccess.Write);
            StreamWriter BStrOut = new StreamWriter(FStrOut);
            BStrOut.WriteLine(strcom);
            BStrOut.Close();
            FStrOut.Close();

            //调用POS或者外部程序
            Km_Log.WriteLog("UnionPay", "7.uf_sign传入参数：" + posOut + " " + strcom, null);
            // The log entry for this step uses the sign-in label, but it carries the key-download
            // request text, and that text tells the two entries apart.
            System.IO.Directory.SetCurrentDirectory(posDir);

            //启动程序
            System.Diagnostics.Process.Start(posFile);
            System.IO.Directory.SetCurrentDirectory(_auo_param.AppDir);
            //检查返回数据
            do
            {
                Thread.Sleep(50);
                Application.DoEvents();
            }
            while (UnionPay_Check_Process("posxyk.exe") > 0 || (!File.Exists(posIn)));

            Thread.Sleep(3000);



            //读取返回数据
            string strline;

            FileStream FStrIn = new FileStream(posIn, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            StreamReader BStrIn = new StreamReader(FStrIn);

            strline = BStrIn.ReadLine();
            if (strline != null)
            {
                while (strline != null)
                {
                    BackMsg = BackMsg + strline;
                    strout[row] = strline;
                    row = row + 1;
                    strline = BStrIn.ReadLine();
                }
            }
            else
            {
                _auo_param.msg = "打开返回文件" + posIn + "失败!";
                return (-1);
            }

            BStrIn.Close();
            FStrIn.Close();

            //返回检查扎账完成后处理
            strreturn = "";
            // Even after a 00 code, a key download that replies with fewer than three lines throws
            // when CardNo is read below.
            strreturn = strout[0].Substring(5, 2);
            if (strreturn != "00")
            {
                _auo_param.msg = "交易失败" + strreturn;
                return (-1);
            }


            //得到交易成功后返回的信息
            _auo_param.CardNo = strout[2].Substring(5, 19);
            // The key download returns xykpr.tmp as PrintFile, as the printing operations do.
            PrintStrFile = BackFile;
            if (File.Exists(PrintStrFile) == false)
            {
                Km_Log.WriteLog("打印文件" + PrintStrFile + "不存在!", "", null);
            }

            _auo_param.PrintFile = PrintStrFile;

            return (1);
        }

        //--------------------下载AID-------------------------
        public override int UnionPay_DownAid(Km_UnionPayParm auo_param)
        {

            // Parameter (AID) download, request code "0005 0033". It uses the same request and
            // reply handling as sign-in, and its log text reads uf_sign.
            _auo_param = auo_param;
            string posDir = _auo_param.AppDir + "\\posxyk";
            string posFile;
            string strcom;
            string BackMsg = null;
            string posIn;
            string posOut;
            string BackFile;

            string strreturn;
            string PrintStrFile;
            long row = 0;
            string[] strout = new string[7];

            //检查文件存在
            if (!Directory.Exists(posDir))
            {
                _auo_param.msg = "请先安装桓仁农行超市接口";
                return (-1);
            }

            posFile = posDir + "\\posxyk.exe";
            if (!File.Exists(posFile))
            {
                _auo_param.msg = "请先安装桓仁农行超市接口安装不完整";
                return (-1);
            }

            posIn = posDir + "\\xyktr.in";
            if (File.Exists(posIn))
            {
                File.Delete(posIn);
            }

            posOut = posDir + "\\xyktr.out";
            if (File.Exists(posIn))
            {
                File.Delete(posIn);
            }

            BackFile = posDir + "\\xykpr.tmp";
            if (File.Exists(posIn))
            {
                File.Delete(posIn);
            }

            //组织参数
            string strmoney = Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");
            // The request differs from the key download only in the last four digits of the code
            // pair.
            strcom = "0005 0033 ";



            //写入信息
            FileStream FStrOut = new FileStream(posOut, System.IO.FileMode.Create, System.IO.FileAccess.Write);
            StreamWriter BStrOut = new StreamWriter(FStrOut);
            BStrOut.WriteLine(strcom);
            BStrOut.Close();
            FStrOut.Close();

            //调用POS或者外部程序
            Km_Log.WriteLog("UnionPay", "7.uf_sign传入参数：" + posOut + " " + strcom, null);
            // The working directory is switched for the start and restored right after it, as in
            // every other operation.
            System.IO.Directory.SetCurrentDirectory(posDir);

            //启动程序
            System.Diagnostics.Process.Start(posFile);
            System.IO.Directory.SetCurrentDirectory(_auo_param.AppDir);
            //检查返回数据
            do
            {
                Thread.Sleep(50);
                Application.DoEvents();
            }
            while (UnionPay_Check_Process("posxyk.exe") > 0 || (!File.Exists(posIn)));

            Thread.Sleep(3000);



            //读取返回数据
            string strline;

            FileStream FStrIn = new FileStream(posIn, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            StreamReader BStrIn = new StreamReader(FStrIn);

            strline = BStrIn.ReadLine();
            if (strline != null)
            {
                while (strline != null)
                {
                    BackMsg = BackMsg + strline;
                    strout[row] = strline;
                    row = row + 1;
                    strline = BStrIn.ReadLine();
                }
            }
            else
            {
                _auo_param.msg = "打开返回文件" + posIn + "失败!";
                return (-1);
            }

            BStrIn.Close();
            FStrIn.Close();

            //返回检查扎账完成后处理
            strreturn = "";
            // A parameter download is judged by the same 00 code at offsets 5 and 6 of the first
            // line.
            strreturn = strout[0].Substring(5, 2);
            if (strreturn != "00")
            {
                _auo_param.msg = "交易失败" + strreturn;
                return (-1);
            }


            //得到交易成功后返回的信息
            _auo_param.CardNo = strout[2].Substring(5, 19);
            PrintStrFile = BackFile;
            if (File.Exists(PrintStrFile) == false)
            {
                Km_Log.WriteLog("打印文件" + PrintStrFile + "不存在!", "", null);
            }

            // As in every operation except the balance enquiry, the xykpr.tmp path is handed back
            // even when the file is absent.
            _auo_param.PrintFile = PrintStrFile;

            // 1 means the code was 00 and the third reply line gave a card number.
            return (1);
        }



    }
}
