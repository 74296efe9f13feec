/*
 * Drives a terminal through four ANSI string-returning functions exported by newlandcomocx_pf.ocx:
 * sign-in, sale, void and reprint. Each method calls one function and converts the returned
 * pointer to a string. A leading "00" counts as success; otherwise the last two characters are
 * reported as the failure code, and the outcome is written into the caller's parameter object. The
 * void first shows a dialog to collect the original reference number, and the sale sends the
 * amount as 12 zero-padded cent digits.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Media;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// 江阴银联
    /// </summary>
    public class Km_UnionPayjy : Km_UnionPayClass
    {
        #region 基本定义

        /// <summary>
        /// 类型名称
        /// </summary>
        public static string UnionType = "JY:江阴浦发银行MIS接口*Km_UnionPayjy";

        /// <summary>
        /// 对象参数
        /// </summary>
        private Km_UnionPayParm _auo_param;

        /// <summary>
        /// 银联签到命令
        /// </summary>
        /// <returns></returns>
        [DllImport("newlandcomocx_pf.ocx", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern IntPtr LogonRequest();

        /// <summary>
        /// 银联消费命令
        /// </summary>
        /// <returns></returns>
        [DllImport("newlandcomocx_pf.ocx", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern IntPtr SaleTranRequest(string amount);

        /// <summary>
        /// 银联撤销命令
        /// </summary>
        /// <returns></returns>
        [DllImport("newlandcomocx_pf.ocx", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern IntPtr SaleTranVoid(string Invno);

        /// <summary>
        /// 银联重打印
        /// </summary>
        /// <returns></returns>
        [DllImport("newlandcomocx_pf.ocx", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern IntPtr ReprintRequest();
        #endregion

        #region 银联接口

        /// <summary>
        /// 银联撤消
        /// </summary>
        /// <param name="auo_param">类型、金额、单品时为全部料号长+全部料号+全部金额，套餐时为母料号+”&“+子料号+”&“+子料号金额</param>
        /// <returns>错误1成功 错误-1失败</returns>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            // Each call replaces the stored parameter object; the outcome message is written back
            // into this caller-owned object.
            _auo_param = auo_param;
            string retstr, Invno;

            // RetType holds "撤消交易" only while the dialog is open and is cleared right after, so
            // the value does not remain on the caller's object.
            _auo_param.RetType = "撤消交易";
            Km_UnionRetMemoBankForm rtm = new Km_UnionRetMemoBankForm (_auo_param);
            rtm.ShowDialog();
            _auo_param.RetType = "";
            // An empty Returns from the dialog is treated as cancellation and fails with -1. A
            // message is set only when the debug flag equals "YES"; otherwise msg is left
            // unchanged.
            if (rtm.Returns == "")
            {
                if (talmenex.Km_UnionCommon.km_payfun.PayStrParm.Debug == "YES")
                {
                    _auo_param.msg = "提示:取消银联撤消交易操作";//不用报错
                }
                return -1;
            }

            // OrgReferNo is left-padded with spaces to 6 characters, e.g. "123" becomes "   123".
            // A value longer than 6 makes the pad count negative and throws before the try block.
            Invno = new String(' ', 6 - rtm.OrgReferNo.Length) + rtm.OrgReferNo;


            Km_Log.WriteLog("UnionPay", "yj.UnionPay_Recall传入参数：" + Invno, null);
            try
            {
                // Marshal.PtrToStringAnsi returns null for a null pointer. The following Substring
                // then throws, and the catch turns that into -1.
                retstr = Marshal.PtrToStringAnsi(SaleTranVoid(Invno));
                Km_Log.WriteLog("UnionPay", "yj.UnionPay_Recall返回参数：" + retstr, null);
                if (retstr.Substring(0, 2) == "00")
                {
                    _auo_param.msg = "撤消交易完成!";
                }
                else
                {
                    // The failure code is taken as the last two characters of the reply. A reply
                    // shorter than two characters throws into the catch.
                    _auo_param.msg = "撤消交易失败：" + retstr.Substring(retstr.Length - 2, 2);
                    return -1;
                }
            }
            catch (Exception err)
            {
                string ret_str_err = "UnionPay_Recall 返回撤消数据异常:" + err.Message.ToString();
                Km_Log.WriteLog("UnionPay", ret_str_err, null);
                _auo_param.msg = "提示:" + ret_str_err;
                return -1;
            }

            return 1;
        }

        /// <summary>
        /// 银联重打印
        /// </summary>
        /// <param name="auo_param">类型、金额、单品时为全部料号长+全部料号+全部金额，套餐时为母料号+”&“+子料号+”&“+子料号金额</param>
        /// <returns>错误1成功 错误-1失败</returns>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string retstr;

            try
            {
                // Reprint needs no input and uses the same "00" success rule.
                retstr = Marshal.PtrToStringAnsi(ReprintRequest());
                Km_Log.WriteLog("UnionPay", "yj.UnionPay_Reprint返回参数：" + retstr, null);
                if (retstr.Substring(0, 2) == "00")
                {
                    _auo_param.msg = "重打印完成!";
                }
                else
                {
                    _auo_param.msg = "重打印失败：" + retstr.Substring(retstr.Length - 2, 2);
                    return -1;
                }
            }
            catch (Exception err)
            {
                string ret_str_err = "UnionPay_Reprint 返回重打印数据异常:" + err.Message.ToString();
                Km_Log.WriteLog("UnionPay", ret_str_err, null);
                _auo_param.msg = "提示:" + ret_str_err;
                return -1;
            }

            return 1;
        }

        /// <summary>
        /// 银联消费
        /// </summary>
        /// <param name="auo_param">类型、金额、单品时为全部料号长+全部料号+全部金额，套餐时为母料号+”&“+子料号+”&“+子料号金额</param>
        /// <returns>错误1成功 错误-1失败</returns>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string retstr, amount;
            int amountint;

            // SaleMoney is converted to integer cents with rounding and zero-padded to 12 digits,
            // e.g. 1.15 becomes "000000000115". Amounts beyond int range throw OverflowException
            // before the try block.
            amountint = Convert.ToInt32(auo_param.SaleMoney * 100);
            amount = amountint.ToString("000000000000");
            Km_Log.WriteLog("UnionPay", "yj.UnionPay_Sale传入参数：amount=" + amount, null);
            try
            {
                retstr = Marshal.PtrToStringAnsi(SaleTranRequest(amount));
                Km_Log.WriteLog("UnionPay", "yj.UnionPay_Sale返回参数：" + retstr, null);
                // Only msg is set on success; unlike the bankpos variant, no card number, amount
                // or print file is read back.
                if (retstr.Substring(0, 2) == "00")
                {
                    _auo_param.msg = "消费完成!";
                }
                else
                {
                    _auo_param.msg = "消费失败：" + retstr.Substring(retstr.Length - 2, 2);
                    return -1;
                }
            }
            catch (Exception err)
            {
                string ret_str_err = "UnionPay_Sale 返回消费数据异常:" + err.Message.ToString();
                Km_Log.WriteLog("UnionPay", ret_str_err, null);
                _auo_param.msg = "提示:" + ret_str_err;
                return -1;
            }

            return 1;
        }

        /// <summary>
        /// 银联签到
        /// </summary>
        /// <param name="auo_param">类型、金额、单品时为全部料号长+全部料号+全部金额，套餐时为母料号+”&“+子料号+”&“+子料号金额</param>
        /// <returns>错误1成功 错误-1失败</returns>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string retstr;

            try
            {
                // Sign-in takes no input, and its reply is judged by the same leading "00" rule.
                retstr = Marshal.PtrToStringAnsi(LogonRequest());
                Km_Log.WriteLog("UnionPay", "yj.UnionPay_Signin返回参数：" + retstr, null);
                if (retstr.Substring(0, 2) == "00")
                {
                    _auo_param.msg = "签到完成!";
                }
                else
                {
                    _auo_param.msg = "签到失败：" + retstr.Substring(retstr.Length - 2, 2);
                    return -1;
                }
            }
            catch (Exception err)
            {
                string ret_str_err = "UnionPay_Signin 返回签到数据异常:" + err.Message.ToString();
                Km_Log.WriteLog("UnionPay", ret_str_err, null);
                _auo_param.msg = "提示:" + ret_str_err;
                return -1;
            }

            return 1;
        }
        #endregion
    }
}
