/*
 * Exposes card-terminal operations through BankEMV.dll: every public method stores the caller's
 * parameter object, checks that the DLL file exists under AppDir, then calls either FunExecute,
 * for entry points that return nothing, or one of the string-returning wrappers. The string
 * replies are '|'-separated and read with UnionPay_Xsubs: field 2 is compared with "交易失败", field 3
 * becomes CardNo and field 4 becomes SaleMoney. Results reach the caller only through msg, CardNo,
 * SaleMoney and RetType on that shared object, plus a return value of 1 or -1. UnionPay_Return may
 * hand the whole operation to UnionPay_Recall, which runs its own check and dialog.
 */
namespace talmenex.Km_UnionPayAll
{
    using System;
    using System.IO;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Adapter over BankEMV.dll. Each operation first checks that the DLL is present in AppDir, so
    /// a missing library becomes a message instead of a load exception.
    /// </summary>
    public class Km_UnionPaye2 : Km_UnionPayClass
    {
        /// <summary>
        /// Each public method overwrites this field first. UnionPay_Return passes the same
        /// parameter object to UnionPay_Recall, so a void chosen from the refund path still writes
        /// its results to the caller's object.
        /// </summary>
        private Km_UnionPayParm _auo_param;
        public static string UnionType = "E2:联迪建行BankPos(河北)*Km_UnionPaye2";

        /// <summary>
        /// Maps a code to a void BankEMV entry point: 1 sign-in, 2 balance, 3 reprint last, 4
        /// setup, 5 journal query, any other value settlement. It always returns 1, so the "!= 1"
        /// checks in callers can never fail and only exceptions report an error.
        /// </summary>
        private int FunExecute(string Parm)
        {
            if (Parm == "1")
            {
                emv_api_BankSignon();
                return 1;
            }
            if (Parm == "2")
            {
                emv_api_BankBalance();
                return 1;
            }
            if (Parm == "3")
            {
                emv_api_BankReprintlast();
                return 1;
            }
            if (Parm == "4")
            {
                emv_api_BankSetup();
                return 1;
            }
            if (Parm == "5")
            {
                emv_api_BankQuerylog();
                return 1;
            }
            emv_api_BankSettlement();
            return 1;
        }

        /// <summary>
        /// The native void export returns a pointer to an ANSI string. The private import binds to
        /// the exported name through EntryPoint, so the public wrapper of the same name can turn
        /// the pointer into a managed string. Its arguments are the amount text and the original
        /// serial number.
        /// </summary>
        [DllImport("BankEMV.dll", EntryPoint = "emv_api_BankCan")]
        private static extern IntPtr emv_api_BankCanPtr(string tmp, string pcs);
        public static string emv_api_BankCan(string tmp, string pcs)
        {
            return Marshal.PtrToStringAnsi(emv_api_BankCanPtr(tmp, pcs));
        }
        /// <summary>
        /// Imports without a return value, like this one, are reached only through FunExecute. No
        /// CallingConvention or CharSet is given, so the DllImport defaults apply: Winapi calling
        /// convention and Ansi strings.
        /// </summary>
        [DllImport("BankEMV.dll")]
        public static extern void emv_api_BankQuerylog();
        /// <summary>
        /// Refund has the same shape as the void import: amount text and original serial number in,
        /// a '|'-separated ANSI reply out.
        /// </summary>
        [DllImport("BankEMV.dll", EntryPoint = "emv_api_BankRefund")]
        private static extern IntPtr emv_api_BankRefundPtr(string tmp, string pcs);
        public static string emv_api_BankRefund(string tmp, string pcs)
        {
            return Marshal.PtrToStringAnsi(emv_api_BankRefundPtr(tmp, pcs));
        }
        [DllImport("BankEMV.dll")]
        public static extern void emv_api_BankReprintlast();
        [DllImport("BankEMV.dll")]
        public static extern void emv_api_BankSettlement();
        /// <summary>
        /// Sale takes only the amount text; the card data comes back in the reply.
        /// </summary>
        [DllImport("BankEMV.dll", EntryPoint = "emv_api_BankSale")]
        private static extern IntPtr emv_api_BankSalePtr(string tmp);
        public static string emv_api_BankSale(string tmp)
        {
            return Marshal.PtrToStringAnsi(emv_api_BankSalePtr(tmp));
        }
        [DllImport("BankEMV.dll")]
        public static extern void emv_api_BankSetup();
        [DllImport("BankEMV.dll")]
        public static extern void emv_api_BankSignon();
        [DllImport("BankEMV.dll")]
        public static extern void emv_api_BankBalance();
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            this._auo_param = auo_param;
            // The check only confirms that a file exists under AppDir. The library itself is
            // loaded by the runtime's normal DLL search on the first native call, and the same
            // check is repeated at the top of every public method.
            if (!File.Exists(this._auo_param.AppDir + @"\BankEMV.dll"))
            {
                this._auo_param.msg = this._auo_param.AppDir + "目录下未找到动态库文件BankEMV.dll!";
                return -1;
            }
            try
            {
                // Code "2" selects emv_api_BankBalance in FunExecute.
                if (this.FunExecute("2") != 1)
                {
                    this._auo_param.msg = "查余额失败";
                    return -1;
                }
                this._auo_param.msg = "查余额成功";
            }
            catch (Exception exception)
            {
                // A DllNotFoundException or EntryPointNotFoundException raised by the native call
                // also lands here and is reported as -1 with its message.
                string content = "UnionPay_Banlance 返回查余数据异常:" + exception.Message.ToString();
                Km_Log.WriteLog("UnionPay", content, null);
                this._auo_param.msg = "提示:" + content;
                return -1;
            }
            return 1;
        }

        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            this._auo_param = auo_param;
            if (!File.Exists(this._auo_param.AppDir + @"\BankEMV.dll"))
            {
                this._auo_param.msg = this._auo_param.AppDir + "目录下未找到动态库文件BankEMV.dll!";
                return -1;
            }
            // RetType is set before the dialog is created and stays "撤消交易" after this method
            // returns, whatever the outcome.
            this._auo_param.RetType = "撤消交易";
            Km_UnionRetMemoBankForm_new retForm = new Km_UnionRetMemoBankForm_new(this._auo_param, "原交易流水号_6");
            retForm.ShowDialog();
            // A cancelled dialog returns before the amount is read or any native call is made, so
            // CardNo and SaleMoney keep their incoming values.
            if (retForm.Returns == "")
            {
                this._auo_param.msg = "提示:取消银联撤消交易操作";
                return -1;
            }
            string orgSerialNo = retForm.OrgSerialNo;
            // The amount is passed as the default ToString text of the double, so its format
            // follows the current culture, for example "12.5".
            string tmp = this._auo_param.SaleMoney.ToString();
            string s = "";
            try
            {
                // The serial number from the dialog is passed as typed, with no padding or length
                // check.
                s = emv_api_BankCan(tmp, orgSerialNo);
                Km_Log.WriteLog("dl.uf_recall返回参数：=" + s, "", null);
                // Only the exact status "交易失败" is treated as failure; any other field-2 value,
                // including an empty one, counts as success.
                if (this.UnionPay_Xsubs(s, '|', 2) == "交易失败")
                {
                    this._auo_param.msg = "撤消交易失败";
                    return -1;
                }
                this._auo_param.msg = "撤消交易成功";
                // CardNo and SaleMoney are written only after the status check, so a reply whose
                // field 2 is "交易失败" leaves both unchanged.
                this._auo_param.CardNo = this.UnionPay_Xsubs(s, '|', 3);
                // Unlike the MisPos adapter, the amount field is taken as-is, without dividing by
                // 100.
                this._auo_param.SaleMoney = Convert.ToDouble(this.UnionPay_Xsubs(s, '|', 4));
            }
            catch (Exception exception)
            {
                string content = "UnionPay_Recall 返回撤消数据异常:" + exception.Message.ToString();
                Km_Log.WriteLog("UnionPay", content, null);
                this._auo_param.msg = "提示:" + content;
                return -1;
            }
            return 1;
        }

        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            this._auo_param = auo_param;
            if (!File.Exists(this._auo_param.AppDir + @"\BankEMV.dll"))
            {
                this._auo_param.msg = this._auo_param.AppDir + "目录下未找到动态库文件BankEMV.dll!";
                return -1;
            }
            // The cashier first chooses between void and refund; choosing void goes through the
            // full void path, including its own DLL check and serial-number dialog.
            Km_UnionRetTypeSelect select = new Km_UnionRetTypeSelect();
            select.ShowDialog();
            // An empty Returns from the type selector means the cashier backed out; no dialog or
            // native call follows.
            if (select.Returns == "")
            {
                this._auo_param.msg = "取消交易选择";
                return -1;
            }
            if (select.Returns == "撤消交易")
            {
                // Its result is returned directly. The void path sets RetType to "撤消交易" and shows
                // its own serial-number dialog, so neither is repeated here.
                return this.UnionPay_Recall(auo_param);
            }
            // The amount is captured before the dialog runs. RetType is set to "撤消交易" here too, so
            // the refund dialog is shown in void mode and asks only for the serial number.
            string tmp = this._auo_param.SaleMoney.ToString();
            this._auo_param.RetType = "撤消交易";
            Km_UnionRetMemoBankForm_new retForm = new Km_UnionRetMemoBankForm_new(this._auo_param, "原交易流水号_6");
            retForm.ShowDialog();
            // Cancelling this dialog reports a cancelled refund even though the dialog ran in void
            // mode.
            if (retForm.Returns == "")
            {
                this._auo_param.msg = "提示:取消银联退货交易操作";
                return -1;
            }
            string orgSerialNo = retForm.OrgSerialNo;
            string s = "";
            try
            {
                // The amount text was captured before the dialog, so any change the dialog makes
                // to SaleMoney does not reach the refund request.
                s = emv_api_BankRefund(tmp, orgSerialNo);
                Km_Log.WriteLog("dl.uf_return返回参数：=" + s, "", null);
                if (this.UnionPay_Xsubs(s, '|', 2) == "交易失败")
                {
                    this._auo_param.msg = "退货失败";
                    return -1;
                }
                this._auo_param.msg = "退货成功";
                this._auo_param.CardNo = this.UnionPay_Xsubs(s, '|', 3);
                // On success SaleMoney is replaced by the refunded amount from field 4, in the
                // same units the DLL returns.
                this._auo_param.SaleMoney = Convert.ToDouble(this.UnionPay_Xsubs(s, '|', 4));
            }
            catch (Exception exception)
            {
                string content = "UnionPay_Return 返回退货数据异常:" + exception.Message.ToString();
                Km_Log.WriteLog("UnionPay", content, null);
                this._auo_param.msg = "提示:" + content;
                return -1;
            }
            return 1;
        }

        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            this._auo_param = auo_param;
            if (!File.Exists(this._auo_param.AppDir + @"\BankEMV.dll"))
            {
                this._auo_param.msg = this._auo_param.AppDir + "目录下未找到动态库文件BankEMV.dll!";
                return -1;
            }
            // The amount goes to the DLL as double text with no scaling to cents; 12.5 is sent as
            // "12.5" under a culture that uses '.' as the decimal separator.
            string tmp = this._auo_param.SaleMoney.ToString();
            string reply = "";
            try
            {
                reply = emv_api_BankSale(tmp);
                Km_Log.WriteLog("dl.uf_sale返回参数：=" + reply, "", null);
                // As with void and refund, only the exact text "交易失败" in field 2 stops the sale
                // path; any other status counts as approved.
                if (this.UnionPay_Xsubs(reply, '|', 2) == "交易失败")
                {
                    this._auo_param.msg = "消费失败";
                    return -1;
                }
                this._auo_param.msg = "消费成功";
                this._auo_param.CardNo = this.UnionPay_Xsubs(reply, '|', 3);
                // SaleMoney is replaced by field 4 of the reply; a non-numeric field throws and
                // returns -1 after the terminal may already have approved the sale.
                this._auo_param.SaleMoney = Convert.ToDouble(this.UnionPay_Xsubs(reply, '|', 4));
            }
            catch (Exception exception)
            {
                string content = "UnionPay_Sale 返回消费数据异常:" + exception.Message.ToString();
                Km_Log.WriteLog("UnionPay", content, null);
                this._auo_param.msg = "提示:" + content;
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// The MisPos adapter does not override this method, so only this adapter offers the
        /// journal query.
        /// </summary>
        public override int UnionPay_Search_Sale(Km_UnionPayParm auo_param)
        {
            this._auo_param = auo_param;
            if (!File.Exists(this._auo_param.AppDir + @"\BankEMV.dll"))
            {
                this._auo_param.msg = this._auo_param.AppDir + "目录下未找到动态库文件BankEMV.dll!";
                return -1;
            }
            try
            {
                // The journal query and the other void entry points return no result, so success
                // only means that no exception was thrown.
                if (this.FunExecute("5") != 1)
                {
                    this._auo_param.msg = "查流水失败";
                    return -1;
                }
                this._auo_param.msg = "查流水成功";
            }
            catch (Exception exception)
            {
                string content = "UnionPay_Search_sale 返回查流水数据异常:" + exception.Message.ToString();
                Km_Log.WriteLog("UnionPay", content, null);
                this._auo_param.msg = "提示:" + content;
                return -1;
            }
            return 1;
        }

        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            this._auo_param = auo_param;
            if (!File.Exists(this._auo_param.AppDir + @"\BankEMV.dll"))
            {
                this._auo_param.msg = this._auo_param.AppDir + "目录下未找到动态库文件BankEMV.dll!";
                return -1;
            }
            try
            {
                // "6" matches none of the explicit codes in FunExecute, so it reaches the
                // fall-through branch, which calls emv_api_BankSettlement.
                if (this.FunExecute("6") != 1)
                {
                    this._auo_param.msg = "结算失败";
                    return -1;
                }
                this._auo_param.msg = "结算成功";
            }
            catch (Exception exception)
            {
                string content = "UnionPay_Settle 返回结算数据异常:" + exception.Message.ToString();
                Km_Log.WriteLog("UnionPay", content, null);
                this._auo_param.msg = "提示:" + content;
                return -1;
            }
            return 1;
        }

        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            this._auo_param = auo_param;
            if (!File.Exists(this._auo_param.AppDir + @"\BankEMV.dll"))
            {
                this._auo_param.msg = this._auo_param.AppDir + "目录下未找到动态库文件BankEMV.dll!";
                return -1;
            }
            try
            {
                // Code "1" selects emv_api_BankSignon. Sign-in, like balance and settlement, sets
                // no print file on success.
                if (this.FunExecute("1") != 1)
                {
                    this._auo_param.msg = "签到失败";
                    return -1;
                }
                this._auo_param.msg = "签到成功";
            }
            catch (Exception exception)
            {
                string content = "UnionPay_Signin 返回签到数据异常:" + exception.Message.ToString();
                Km_Log.WriteLog("UnionPay", content, null);
                this._auo_param.msg = "提示:" + content;
                return -1;
            }
            return 1;
        }

        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            this._auo_param = auo_param;
            if (!File.Exists(this._auo_param.AppDir + @"\BankEMV.dll"))
            {
                this._auo_param.msg = this._auo_param.AppDir + "目录下未找到动态库文件BankEMV.dll!";
                return -1;
            }
            try
            {
                // Code "3" reprints only the last transaction. Unlike the MisPos reprint, no
                // serial-number dialog is shown, RetType is left unchanged and PrintFile is not
                // set.
                if (this.FunExecute("3") != 1)
                {
                    this._auo_param.msg = "重打印失败";
                    return -1;
                }
                this._auo_param.msg = "重打印成功";
            }
            catch (Exception exception)
            {
                string content = "UnionPay_Reprint 返回重打印数据异常:" + exception.Message.ToString();
                Km_Log.WriteLog("UnionPay", content, null);
                this._auo_param.msg = "提示:" + content;
                return -1;
            }
            return 1;
        }
    }
}
