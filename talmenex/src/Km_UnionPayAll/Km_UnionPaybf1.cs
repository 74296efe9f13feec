/*
 * Implements the Km_UnionPayClass operations for a terminal driven by a single native entry point,
 * ccbDoTradeSingle. That entry point takes the path of config.ini in the current directory, a
 * request string and a 4096-character response buffer. Each transaction method builds a request of
 * 16 fields separated by the FS control character (char 28), whose first field selects the
 * operation, and it logs both the request and the response. Success is decided only from the
 * response: its first two characters must be "00". On failure, field 2 of the response becomes
 * msg; on success, field 11 goes to CardNo, and for sale, void and refund, field 20 is read back
 * into SaleMoney. UnionPay_Xsubs does all field extraction, and each transaction method returns 1
 * or -1.
 */
using System;
using System.Windows.Forms;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices; 


namespace talmenex.Km_UnionPayAll
{
    public class Km_UnionPaybf1 : Km_UnionPayClass
    {

        /// <summary>
        /// Tag in the same layout as the other terminal class: "BF1" before the colon, which the
        /// refund path also writes into CardType, and this class name after '*'.
        /// </summary>
        public static String UnionType = "BF1:深圳百富建行MIS_v2.3*Km_UnionPaybf1";

        private Km_UnionPayParm _auo_param;

        /// <summary>
        /// request is passed by ref, so the DLL may hand back a replacement string, but no caller
        /// reads requestStr afterwards. Every caller ignores the int result, so only the response
        /// text decides the outcome.
        /// </summary>
        [DllImport("Proxydll.dll", EntryPoint = "ccbDoTradeSingle", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int ccbDoTradeSingle(String configfile,ref String request, System.Text.StringBuilder response);

        
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            String msg, requestStr; char FS = (char)28;
            // Resolved against the process's current directory at call time, not the executable's
            // folder, so a changed working directory changes which config.ini the DLL receives.
            string configfile = Environment.CurrentDirectory + "\\config.ini";
            // 16 fields: "04" in field 1, "1" in fields 2 and 3, and 13 empty fields, joined by 15
            // separators.
            requestStr = "04" + FS + "1" + FS + "1" + FS + FS + FS + FS + FS + FS + FS + FS + FS + FS + FS + FS + FS; //请求消息  银联流水号为系统自动生成，无需处理
            System.Text.StringBuilder response = new System.Text.StringBuilder(4096); //响应消息

            try
            {
                Km_Log.WriteLog("查询余额传入:" + requestStr, "", null);              
                ccbDoTradeSingle(configfile,ref requestStr, response);
                Km_Log.WriteLog("查询余额返回:" + response, "", null);                
                if (response == null)
                {
                    response.Append("ERROR");
                }
                msg = "";
                // A response shorter than two characters, including an empty one, makes Substring
                // throw, so the catch returns -1.
                msg = response.ToString().Substring(0, 2);           
                if (msg != "00")
                {
                    // Field numbers are 1-based. For example, in "05" FS "abc" FS ..., field 2 is
                    // "abc".
                    msg = UnionPay_Xsubs(response.ToString(), FS, 2);
                    Km_Log.WriteLog("查询余额失败:" + msg, "", null);
                    _auo_param.msg ="查询余额失败:" + msg;
                    return -1;
                }
                // Only field 11 is copied back from a successful balance response.
                _auo_param.CardNo =UnionPay_Xsubs(response.ToString(), FS, 11);
            }
            catch (Exception ex)
            {
                string msg1 = "UnionPay_Balance 返回查询余额数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg1, null);
                _auo_param.msg = "提示:" + msg1;
                return -1;
            }
            Km_Log.WriteLog("查询余额成功", "", null);
            return 1;

        }

        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            
            _auo_param = auo_param;

            String msg, requestStr, amount; char FS = (char)28;
            string configfile = Environment.CurrentDirectory + "\\config.ini";
            // Cents as a 12-digit string: 12.34 becomes "000000001234". Because this runs before
            // the try, an overflow reaches the caller instead of becoming -1.
            int iret = Convert.ToInt32(_auo_param.SaleMoney * 100);
            amount = iret.ToString("000000000000");
            
            // The amount goes in field 6, after "01", "1", "1" and two empty fields; fields 7 to
            // 16 stay empty.
            requestStr = "01" + FS + "1" + FS + "1" + FS + FS + FS + amount + FS + FS + FS + FS + FS + FS + FS + FS + FS + FS; //请求消息  银联流水号为系统自动生成，无需处理
            System.Text.StringBuilder response = new System.Text.StringBuilder(4096); //响应消息

            try
            {
                Km_Log.WriteLog("消费传入:" + requestStr, "", null);              
                ccbDoTradeSingle(configfile,ref requestStr, response);
                Km_Log.WriteLog("消费返回:" + response, "", null);
                if (response == null)
                {
                    response.Append("ERROR");
                }
                msg = "";
                msg = response.ToString().Substring(0, 2);
                if (msg != "00")
                {
                    msg = UnionPay_Xsubs(response.ToString(), FS, 2);
                    Km_Log.WriteLog("消费失败:" + msg, "", null);
                    _auo_param.msg =  "消费失败:" + msg;
                    return -1;
                }
                _auo_param.CardNo = UnionPay_Xsubs(response.ToString(), FS, 11);
                // Field 20 is read as a cent amount and divided by 100, so "000000001234" gives
                // 12.34. A non-numeric field throws and the method returns -1.
                _auo_param.SaleMoney = Convert.ToInt32(UnionPay_Xsubs(response.ToString(), FS, 20));
                _auo_param.SaleMoney /= 100;

            }
            catch (Exception ex)
            {
                string msg1 = "UnionPay_Sale 返回销售数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg1, null);
                _auo_param.msg ="提示:" + msg1;
                return -1;
            }
            Km_Log.WriteLog("消费成功", "", null);
            return 1;

        }

        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            
            _auo_param = auo_param;

            String msg, requestStr, amount; char FS = (char)28;
            string configfile = Environment.CurrentDirectory + "\\config.ini";
            int iret = Convert.ToInt32(_auo_param.SaleMoney * 100);
            amount = iret.ToString("000000000000");
            
            // The void sends the same layout as the sale with code "02" and the current SaleMoney
            // in field 6. No original serial or reference number is collected, unlike the refund.
            requestStr = "02" + FS + "1" + FS + "1" + FS + FS + FS + amount + FS + FS + FS + FS + FS + FS + FS + FS + FS + FS; //请求消息  银联流水号为系统自动生成，无需处理
            System.Text.StringBuilder response = new System.Text.StringBuilder(4096); //响应消息

            try
            {
                Km_Log.WriteLog("撤消传入:" + requestStr, "", null);
                ccbDoTradeSingle(configfile, ref requestStr, response);
                Km_Log.WriteLog("撤消返回:" + response, "", null);
                if (response == null)
                {
                    response.Append("ERROR");
                }
                msg = "";
                msg = response.ToString().Substring(0, 2);
                if (msg != "00")
                {
                    msg = UnionPay_Xsubs(response.ToString(), FS, 2);
                    Km_Log.WriteLog("撤消失败:" + msg, "", null);
                    _auo_param.msg = "撤消失败:" + msg;
                    return -1;
                }
                _auo_param.CardNo = UnionPay_Xsubs(response.ToString(), FS, 11);
                // Same field-20 parsing as the sale. When the response has fewer than 20 fields,
                // UnionPay_Xsubs returns "", Convert.ToInt32 throws, and the method returns -1.
                _auo_param.SaleMoney = Convert.ToInt32(UnionPay_Xsubs(response.ToString(), FS, 20));
                _auo_param.SaleMoney /= 100;
          
            }
            catch (Exception ex)
            {
                string msg1 = "UnionPay_Recall 返回撤消数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg1, null);
                _auo_param.msg = "提示:" + msg1;
                return -1;
            }
            Km_Log.WriteLog("撤消成功", "", null);
            return 1;

        }

        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            
            _auo_param = auo_param;

            String msg, requestStr, amount, OrgReferNo, OrgSerialNo; char FS = (char)28;
            string configfile = Environment.CurrentDirectory + "\\config.ini";
            // The operator first chooses between void and refund. Choosing "撤消交易" hands the same
            // parameter object to UnionPay_Recall and returns its result without showing the
            // refund form.
            Km_UnionRetTypeSelect frm_types = new Km_UnionRetTypeSelect();
            frm_types.ShowDialog();
            if (frm_types.Returns == "撤消交易")
            {
                return UnionPay_Recall(_auo_param);
            }
            _auo_param.RetType = "退货交易";
            // RetType and CardType set up Km_UnionRetMemoBankForm for a refund on this terminal
            // type; RetType is cleared once the dialog closes.
            _auo_param.CardType = "BF1";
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
            

            int iret = Convert.ToInt32(_auo_param.SaleMoney * 100);
            amount = iret.ToString("000000000000");

            // Refund layout: code "03", amount in field 6, OrgSerialNo in field 9 and OrgReferNo
            // in field 11; every other field after the first three is empty.
            requestStr = "03" + FS + "1" + FS + "1" + FS + FS + FS + amount + FS + FS + FS + OrgSerialNo + FS + FS + OrgReferNo + FS + FS + FS + FS + FS; //请求消息  银联流水号为系统自动生成，无需处理
            System.Text.StringBuilder response = new System.Text.StringBuilder(4096); //响应消息

            try
            {
                Km_Log.WriteLog("退货传入:" + requestStr, "", null);
                ccbDoTradeSingle(configfile,ref requestStr, response);
                Km_Log.WriteLog("退货返回:" + response, "", null);
                if (response == null)
                {
                    response.Append("ERROR");
                }
                msg = "";
                msg = response.ToString().Substring(0, 2);
                if (msg != "00")
                {
                    msg = UnionPay_Xsubs(response.ToString(), FS, 2);
                    Km_Log.WriteLog("退货失败:" + msg, "", null);
                    _auo_param.msg ="退货失败:" + msg;
                    return -1;
                }
                
                _auo_param.CardNo = UnionPay_Xsubs(response.ToString(), FS, 11);
                _auo_param.SaleMoney = Convert.ToInt32(UnionPay_Xsubs(response.ToString(), FS, 20));
                _auo_param.SaleMoney /= 100;

            }
            catch (Exception ex)
            {
                string msg1 = "UnionPay_Return 返回退货数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg1, null);
                _auo_param.msg = "提示:" + msg1;
                return -1;
            }
            Km_Log.WriteLog("退货成功", "", null);
            return 1;

        }

        public override int UnionPay_Search_Sale(Km_UnionPayParm auo_param)//查询流水
        {
            _auo_param = auo_param;
            String msg, requestStr;
            // trsq_serno stays empty, so field 7 goes out blank, and this request differs from the
            // balance request only in its code "61".
            string trsq_serno = "";
            char FS = (char)28;
            string configfile = Environment.CurrentDirectory + "\\config.ini";

            requestStr = "61" + FS + "1" + FS + "1" + FS + FS + FS + FS + trsq_serno + FS + FS + FS + FS + FS + FS + FS + FS + FS; //请求消息  银联流水号为系统自动生成，无需处理
            System.Text.StringBuilder response = new System.Text.StringBuilder(4096); //响应消息
            try
            {
                Km_Log.WriteLog("查询流水传入:" + requestStr, "", null);
                ccbDoTradeSingle(configfile, ref requestStr, response);
                Km_Log.WriteLog("查询流水返回:" + response, "", null);
                if (response == null)
                {
                    response.Append("ERROR");
                }
                msg = "";
                msg = response.ToString().Substring(0, 2);
                if (msg != "00")
                {
                    msg = UnionPay_Xsubs(response.ToString(), FS, 2);
                    Km_Log.WriteLog("查询流水失败:" + msg, "", null);
                    _auo_param.msg = "查询流水失败:" + msg;
                    return -1;
                }
                _auo_param.CardNo = UnionPay_Xsubs(response.ToString(), FS, 11);
              
            }
            catch (Exception ex)
            {
                string msg1 = "UnionPay_Search_Sale 返回查询消费数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg1, null);
                _auo_param.msg = "提示:" + msg1;
                return -1;
            }
            Km_Log.WriteLog("查询流水成功", "", null);
            return 1;
           
        }

        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            String msg, requestStr; char FS = (char)28;
            string configfile = Environment.CurrentDirectory + "\\config.ini";
            // Code "53". On success only CardNo is taken from field 11, and no print file is set.
            requestStr = "53" + FS + "1" + FS + "1" + FS + FS + FS + FS + FS + FS + FS + FS + FS + FS + FS + FS + FS; //请求消息  银联流水号为系统自动生成，无需处理
            System.Text.StringBuilder response = new System.Text.StringBuilder(4096); //响应消息

            try
            {
                Km_Log.WriteLog("结算传入:" + requestStr, "", null);
                ccbDoTradeSingle(configfile,ref requestStr, response);
                Km_Log.WriteLog("结算返回:" + response, "", null);
                if (response == null)
                {
                    response.Append("ERROR");
                }
                msg = "";
                msg = response.ToString().Substring(0, 2);
                if (msg != "00")
                {
                    msg = UnionPay_Xsubs(response.ToString(), FS, 2);
                    Km_Log.WriteLog("结算失败:" + msg, "", null);
                    _auo_param.msg = "结算失败:" + msg;
                    return -1;
                }
                _auo_param.CardNo = UnionPay_Xsubs(response.ToString(), FS, 11);

            }
            catch (Exception ex)
            {
                string msg1 = "UnionPay_Settle 返回结算数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg1, null);
                _auo_param.msg = "提示:" + msg1;
                return -1;
            }
            Km_Log.WriteLog("结算成功", "", null);

            return 1;

        }

        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
           
            _auo_param = auo_param;

            String msg, requestStr; char FS = (char)28;
            string configfile = Environment.CurrentDirectory + "\\config.ini";
            // Code "51", with the same empty layout as balance and settlement; CardNo is taken
            // from field 11 on success.
            requestStr = "51" + FS + "1" + FS + "1" + FS + FS + FS + FS + FS + FS + FS + FS + FS + FS + FS + FS + FS; //请求消息  银联流水号为系统自动生成，无需处理
            System.Text.StringBuilder response = new System.Text.StringBuilder(4096); //响应消息
            try
            {
                Km_Log.WriteLog("签到传入:" + requestStr, "", null);
                ccbDoTradeSingle(configfile,ref requestStr, response);
                Km_Log.WriteLog("签到返回:" + response, "", null);
                if (response == null)
                {
                    response.Append("ERROR");
                }
                msg = "";
                msg = response.ToString().Substring(0, 2);
                if (msg != "00")
                {
                    msg = UnionPay_Xsubs(response.ToString(), FS, 2);
                    Km_Log.WriteLog("签到失败:" + msg, "", null);
                    _auo_param.msg = "签到失败:" + msg;
                    return -1;
                }
                _auo_param.CardNo = UnionPay_Xsubs(response.ToString(), FS, 11);

            }
            catch (Exception ex)
            {
                string msg1 = "UnionPay_Signin 返回签到数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg1, null);
                _auo_param.msg = "提示:" + msg1;
                return -1;
            }
            Km_Log.WriteLog("签到成功", "", null);
            return 1;

        }


        /// <summary>
        /// Returns the n-th field (1-based) of s split on c, or "" when s has fewer than n fields.
        /// Split keeps empty entries, so adjacent separators keep positions fixed: "00" FS FS "x"
        /// gives "" for n = 2 and "x" for n = 3, while n = 4 gives "". An n of 0 or less indexes
        /// outside the array and throws; the callers here pass 2, 11 and 20.
        /// </summary>
        public override string UnionPay_Xsubs(string s, char c, int n)
        {
            string[] parts = s.Split(new char[] { c });
            if (parts.Length < n)
            {
                return "";
            }
            return parts[n - 1];
        }

    }
}
