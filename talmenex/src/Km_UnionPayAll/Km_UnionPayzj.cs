/*
 * Runs terminal card transactions through one native function, SP30_DevTool_YLDS, chosen by a
 * function index from IniFlag and fed seven string fields plus a reply buffer with capacity 1024.
 * Each overridden method stores its Km_UnionPayParm in _auo_param, pads the operator number to
 * eight digits where it sends one, and calls wf_execute. wf_execute checks for the DLL file and
 * switches the process current directory to the ylsw folder under AppDir for the call, then to
 * AppDir after it. Methods that print delete print.txt and receipt.txt first, wait after a
 * successful call and then pick whichever file exists. Results go back through msg and PrintFile,
 * with 1 for success and -1 otherwise.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

using talmenex;

namespace talmenex.Km_UnionPayAll
{
    public class Km_UnionPayzj : Km_UnionPayClass
    {
        /// <summary>
        /// Holds a display label and the class name, joined by '*'.
        /// </summary>
        public static string UnionType = "ZJ:银联商务(浙江)" + "*" + "Km_UnionPayzj";

        /// <summary>
        /// Every transaction goes through this one export. iFuncIdx picks the transaction, and the
        /// int result is what the public methods test: 0 means success everywhere except reprint.
        /// </summary>
        [DllImport("umsDevTool_sp30.dll", EntryPoint = "SP30_DevTool_YLDS", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int SP30_DevTool_YLDS(
                                int iFuncIdx,
                                string psaMchtCode,
                                string psaOperNo,
                                string psaAmt,
                                string psaBatchNo,
                                string psaSeqNo,
                                string psaExFlow,
                                StringBuilder psaRetInfo);

        /// <summary>
        /// Parameter object of the call in progress. wf_execute reads AppDir from it and writes msg
        /// into it, so a public method must assign it before wf_execute runs.
        /// </summary>
        private Km_UnionPayParm _auo_param;

        //余额查询
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            string MchtCode = "";
            string OperNo = "";
            string Amt = "";
            string BatchNo = "";
            string SeqNo = "";
            string ExFlow = "";
            StringBuilder RetInfo = new StringBuilder(1024);

            
            // Balance query sends every field empty, including the operator number. Any non-zero
            // result counts as failure, including -1 from wf_execute.
            if (wf_execute((Int32)IniFlag.Balance, MchtCode, OperNo, Amt,
                                     BatchNo, SeqNo, ExFlow, RetInfo) != 0)
            {
                _auo_param.msg = "刷卡查余额交易失败:" + RetInfo.ToString();
                Km_Log.WriteLog("UnionPay", "刷卡查余额交易失败:" + RetInfo.ToString(), null);
                return -1;
            }

            _auo_param.msg = "查询余额完成!";
            return 1;
        }

        //撤销

        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            _auo_param.RetType = "撤消交易";
            // Three original-transaction fields are requested, and the form's outputs are read
            // right after it closes.
            Km_UnionRetMemoBankForm_new frm = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易批次号_20/原交易日期_14/原凭证号_20/");
            frm.ShowDialog();
            _auo_param.RetType = "";
            // An empty Returns means the dialog was cancelled, and nothing is sent to the library.
            if (frm.Returns == "")
            {
                _auo_param.msg = "提示:取消银联撤消交易操作";
                return -1;
            }

            // The amount is decimal text with at most two places, formatted by the current
            // culture: 12.5 gives "12.5", not "12.50", and 10 gives "10". It comes from the
            // caller's SaleMoney, and no amount dialog is shown.
            string AmtMny = Math.Round(_auo_param.SaleMoney, 2).ToString();
            // Recall mapping: OrgSerialNo goes to the batch field, OrgAuthId to the sequence field
            // and OrgReferNo to the extra-flow field.
            string OldBatchNo = frm.OrgSerialNo;
            string OldTvNo = frm.OrgAuthId;
            string OldVcNo = frm.OrgReferNo;

            // Step3：第一步组织交易请求报文及选择交易类型
            string MchtCode = "";
            // Keeps the last eight characters of eight zeros followed by OperNo. "123" gives
            // "00000123", "123456789" gives "23456789", and a null OperNo concatenates as empty
            // and gives "00000000".
            string OperNo = ("00000000" + _auo_param.OperNo).Substring(("00000000" + _auo_param.OperNo).Length - 8, 8);
            string Amt = AmtMny;
            string BatchNo = OldBatchNo;
            string SeqNo = OldTvNo;
            string ExFlow = OldVcNo;
            StringBuilder RetInfo = new StringBuilder(1024);
            
            // Old output is deleted before the call, so a file found afterwards was written by
            // this transaction. Both paths sit in the ylsw folder that wf_execute makes current.
            string Prtfile = _auo_param.AppDir + "\\ylsw\\print.txt";
            if (System.IO.File.Exists(Prtfile))
            {
                System.IO.File.Delete(Prtfile);
            }

            string Prtfile1 = _auo_param.AppDir + "\\ylsw\\receipt.txt";
            if (System.IO.File.Exists(Prtfile1))
            {
                System.IO.File.Delete(Prtfile1);
            }

            // 0 is the only success result for recall.
            if (wf_execute((Int32)IniFlag.Cancel, MchtCode, OperNo, Amt, BatchNo, SeqNo, ExFlow, RetInfo) == 0)
            {
                Km_Log.WriteLog("UnionPay", "刷卡撤销交易成功:" + RetInfo.ToString(), null);
            }
            else
            {
                _auo_param.msg = "刷卡撤销交易失败:" + RetInfo.ToString();
                Km_Log.WriteLog("UnionPay", "刷卡撤销交易失败:" + RetInfo.ToString(), null);
                return -1;
            }

            // Gives the library time to finish writing its output before the files are checked.
            UnionPay_Delay(200);
            // print.txt is preferred, and receipt.txt is used only when print.txt is absent. If
            // neither exists, this is only logged: PrintFile still gets the print.txt path and the
            // method returns 1.
            if (!System.IO.File.Exists(Prtfile))
            {
                if (!System.IO.File.Exists(Prtfile1))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + Prtfile + "或" + Prtfile1 + "不存在!", null);
                }
                else
                {
                    Prtfile = Prtfile1;
                }
            }

            _auo_param.PrintFile = Prtfile;
            _auo_param.msg = "撤消交易完成!";
            return 1;
        }

        //重打印
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            string MchtCode = "";
            // The operator number is padded to eight digits as in UnionPay_Recall, while all other
            // fields stay empty.
            string OperNo = ("00000000" + _auo_param.OperNo).Substring(("00000000" + _auo_param.OperNo).Length - 8, 8);
            string Amt = "";
            string BatchNo = "";
            string SeqNo = "";
            string ExFlow = "";
            StringBuilder RetInfo = new StringBuilder(1024);


            string Prtfile = _auo_param.AppDir + "\\ylsw\\print.txt";
            if (System.IO.File.Exists(Prtfile))
            {
                System.IO.File.Delete(Prtfile);
            }

            string Prtfile1 = _auo_param.AppDir + "\\ylsw\\receipt.txt";
            if (System.IO.File.Exists(Prtfile1))
            {
                System.IO.File.Delete(Prtfile1);
            }

            // Reprint counts 99 as success, so every other value, 0 included, is treated as
            // failure here.
            if (wf_execute((Int32)IniFlag.Recover, MchtCode, OperNo, Amt,
                                      BatchNo, SeqNo, ExFlow, RetInfo) == 99)
            {
                Km_Log.WriteLog("UnionPay", "刷卡重打印交易成功:" + RetInfo.ToString(), null);
            }
            else
            {
                _auo_param.msg = "刷卡重打印交易失败:" + RetInfo.ToString();
                Km_Log.WriteLog("UnionPay", "刷卡重打印交易失败:" + RetInfo.ToString(), null);
                return -1;
            }

            UnionPay_Delay(200);
            if (!System.IO.File.Exists(Prtfile))
            {
                if (!System.IO.File.Exists(Prtfile1))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + Prtfile + "或" + Prtfile1 + "不存在!", null);
                }
                else
                {
                    Prtfile = Prtfile1;
                }
            }

            _auo_param.PrintFile = Prtfile;
            _auo_param.msg = "重打印交易完成!";
            return 1;
        }

        //退货交易
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            _auo_param.RetType = "退货";
            // Asks for the same three fields as recall, but they are mapped differently below.
            Km_UnionRetMemoBankForm_new frm = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易批次号_20/原交易日期_14/原凭证号_20/");
            frm.ShowDialog();
            _auo_param.RetType = "";
            if (frm.Returns == "")
            {
                _auo_param.msg = "提示:取消银退货交易操作";
                return -1;
            }

            string AmtMny = Math.Round(_auo_param.SaleMoney, 2).ToString();
            // Refund mapping: OrgReferNo goes to the batch field, OrgSerialNo to the sequence
            // field and OrgAuthId to the extra-flow field.
            string OldBatchNo = frm.OrgReferNo;
            string OldTvNo = frm.OrgSerialNo;
            string OldVcNo = frm.OrgAuthId;

            // Step3：第一步组织交易请求报文及选择交易类型
            string MchtCode = "";
            string OperNo = ("00000000" + _auo_param.OperNo).Substring(("00000000" + _auo_param.OperNo).Length - 8, 8);
            string Amt = AmtMny;
            string BatchNo = OldBatchNo;
            string SeqNo = OldTvNo;
            string ExFlow = OldVcNo;
            StringBuilder RetInfo = new StringBuilder(1024);
            
            string Prtfile = _auo_param.AppDir + "\\ylsw\\print.txt";
            if (System.IO.File.Exists(Prtfile))
            {
                System.IO.File.Delete(Prtfile);
            }

            string Prtfile1 = _auo_param.AppDir + "\\ylsw\\receipt.txt";
            if (System.IO.File.Exists(Prtfile1))
            {
                System.IO.File.Delete(Prtfile1);
            }

            // 0 is the only success result. Any other value, including -1 from wf_execute, returns
            // -1 with the reply text in msg.
            if (wf_execute((Int32)IniFlag.Return, MchtCode, OperNo, Amt, BatchNo,
                                   SeqNo, ExFlow, RetInfo) == 0)
            {
                Km_Log.WriteLog("UnionPay", "刷卡退货交易成功:" + RetInfo.ToString(), null);
            }
            else
            {
                _auo_param.msg = "刷卡退货交易失败!" + RetInfo.ToString();
                Km_Log.WriteLog("UnionPay", "刷卡退货交易失败:" + RetInfo.ToString(), null);
                return -1;
            }

            UnionPay_Delay(200);
            if (!System.IO.File.Exists(Prtfile))
            {
                if (!System.IO.File.Exists(Prtfile1))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + Prtfile + "或" + Prtfile1 + "不存在!", null);
                }
                else
                {
                    Prtfile = Prtfile1;
                }
            }

            _auo_param.PrintFile = Prtfile;
            _auo_param.msg = "退货操作完成!";
            return 1;
        }

        //刷卡消费
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string MchtCode = "";
            string OperNo = ("00000000" + _auo_param.OperNo).Substring(("00000000" + _auo_param.OperNo).Length - 8, 8);
            // Same amount text as in recall: 99.9 gives "99.9".
            string Amt = Math.Round(_auo_param.SaleMoney, 2).ToString();
            string BatchNo = "";
            string SeqNo = "";
            // Twelve '0' characters go in the extra-flow field. The other transactions send empty
            // text or an original-transaction value there.
            string ExFlow = new string('0', 12);
            StringBuilder RetInfo = new StringBuilder(1024);


            string Prtfile = _auo_param.AppDir + "\\ylsw\\print.txt";
            if (System.IO.File.Exists(Prtfile))
            {
                System.IO.File.Delete(Prtfile);
            }

            string Prtfile1 = _auo_param.AppDir + "\\ylsw\\receipt.txt";
            if (System.IO.File.Exists(Prtfile1))
            {
                System.IO.File.Delete(Prtfile1);
            }

            if (wf_execute((Int32)IniFlag.Sale, MchtCode, OperNo, Amt,
                                   BatchNo, SeqNo, ExFlow, RetInfo) == 0)
            {
                Km_Log.WriteLog("UnionPay", "刷卡消费成功返回:" + RetInfo.ToString(), null);
            }
            else
            {
                _auo_param.msg = "刷卡消费交易失败:" + RetInfo.ToString();
                Km_Log.WriteLog("UnionPay", "刷卡消费交易失败:" + RetInfo.ToString(), null);
                return -1;
            }

            // The wait and file choice work as in UnionPay_Recall: print.txt first, then
            // receipt.txt.
            UnionPay_Delay(200);
          
            if (!System.IO.File.Exists(Prtfile))
            {
                if (!System.IO.File.Exists(Prtfile1))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + Prtfile + "或" + Prtfile1 + "不存在!", null);
                }
                else
                {
                    Prtfile = Prtfile1;
                }
            }
            _auo_param.PrintFile = Prtfile;
            _auo_param.msg = "刷卡消费完成!";
            return 1;
        }

        //结算
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            
            string MchtCode = "";
            // Settlement sends only the padded operator number. Its output file is handled like a
            // sale's.
            string OperNo = ("00000000" + _auo_param.OperNo).Substring(("00000000" + _auo_param.OperNo).Length - 8, 8);
            string Amt = "";
            string BatchNo = "";
            string SeqNo = "";
            string ExFlow = "";
            StringBuilder RetInfo = new StringBuilder(1024);

            string Prtfile = _auo_param.AppDir + "\\ylsw\\print.txt";
            if (System.IO.File.Exists(Prtfile))
            {
                System.IO.File.Delete(Prtfile);
            }

            string Prtfile1 = _auo_param.AppDir + "\\ylsw\\receipt.txt";
            if (System.IO.File.Exists(Prtfile1))
            {
                System.IO.File.Delete(Prtfile1);
            }

             if (wf_execute((Int32)IniFlag.Settle, MchtCode, OperNo, Amt,
                                       BatchNo, SeqNo, ExFlow, RetInfo) == 0)
            {
                Km_Log.WriteLog("UnionPay", "刷卡结算交易成功:" + RetInfo.ToString(), null);
            }
            else
            {
                _auo_param.msg = "刷卡结算交易失败:" + RetInfo.ToString();
                Km_Log.WriteLog("UnionPay", "刷卡结算交易失败:" + RetInfo.ToString(), null);
                return -1;
            }

            UnionPay_Delay(200);

            if (!System.IO.File.Exists(Prtfile))
            {
                if (!System.IO.File.Exists(Prtfile1))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + Prtfile + "或" + Prtfile1 + "不存在!", null);
                }
                else
                {
                    Prtfile = Prtfile1;
                }
            }

            _auo_param.PrintFile = Prtfile;
            _auo_param.msg = "结算完成!";

            return 1;
        }

        //签到
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            string MchtCode = "";
            string OperNo = ("00000000" + _auo_param.OperNo).Substring(("00000000" + _auo_param.OperNo).Length - 8, 8);
            string Amt = "";
            string BatchNo = "";
            string SeqNo = "";
            string ExFlow = "";
            StringBuilder RetInfo = new StringBuilder(1024);

            // Sign-in writes no print file, so no files are cleared or checked.
            if (wf_execute((Int32)IniFlag.SignIn, MchtCode, OperNo, Amt,
                                      BatchNo, SeqNo, ExFlow, RetInfo) == 0)
            {
                Km_Log.WriteLog("UnionPay", "刷卡签到成功:" + RetInfo.ToString(), null);
            }
            else
            {
                _auo_param.msg = "刷卡签到失败:" + RetInfo.ToString();
                Km_Log.WriteLog("UnionPay", "刷卡签到失败:" + RetInfo.ToString(), null);
                return -1;
            }

            _auo_param.msg = "签到操作完成!";
            return 1;
        }

        /// <summary>
        /// Returns the library's own result, or -1 when the DLL file is missing or the call throws.
        /// Callers compare this value against 0, or 99 for reprint.
        /// </summary>
        public int wf_execute(
                int funcidx,
                string mchtcode,
                string operno,
                string amt,
                string batchno,
                string seqno,
                string exflow,
                StringBuilder retinfo)
        {
            // The relative name is resolved against the current directory, which is AppDir after
            // an earlier call through this method has completed.
            if (!System.IO.File.Exists("umsDevTool_sp30.dll"))
            {
                _auo_param.msg = "缺少银联支持动态库文件umsDevTool_sp30.dll";
                return -1;
            }

            int ret;
            string EPOSVER = "1";

            switch (EPOSVER.ToString().Trim())
            {
                case "1":
                    break;
                case "2":
                    if (funcidx >= 1 && funcidx <= 8)
                    {
                        funcidx += 600;
                    }
                    break;
                default:
                    return -1;
            }

            try
            {
                // The library runs with ylsw as its current directory, the same folder where
                // callers look for print.txt and receipt.txt.
                System.IO.Directory.SetCurrentDirectory(_auo_param.AppDir + "\\ylsw");

                Km_Log.WriteLog("UnionPay", "刷卡消费路径:" + _auo_param.AppDir + "\\ylsw", null);
                ret = SP30_DevTool_YLDS(funcidx, mchtcode, operno,
                                   amt, batchno, seqno, exflow, retinfo);
                Km_Log.WriteLog("UnionPay", "刷卡消费返回:" + ret.ToString(), null);
                // The directory is set to AppDir, not back to whatever was current before the
                // call.
                System.IO.Directory.SetCurrentDirectory(_auo_param.AppDir);
            }
            catch (Exception ex)
            {
                // A missing export, an unusable AppDir path or a fault in the library all end here
                // with -1. The function index is included in the message.
                string msg = "执行交易操作[" + funcidx + "]异常:" + ex.Message.ToString();

                Km_Log.WriteLog("UnionPay", msg, null);
                _auo_param.msg = "提示：" + msg;

                return -1;
            }
            return ret;
        }
    }
}
