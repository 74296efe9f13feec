/*
 * Drives a card terminal by building a small JSON request for each operation and passing it, with
 * an address read from addr.ini, to the native send_recv call, which writes the reply into a
 * 1024-character buffer. Each override follows the same order: store the parameter object in
 * _auo_param, read the address, build the request, send it, then check a two-character result code
 * in the reply. Success returns 1, while failure or any exception returns -1, and every path
 * leaves text for the caller in msg on the parameter object. A refund first asks the operator for
 * the original trade number in a modal dialog.
 */
using System;
using System.IO.Ports;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace talmenex.Km_UnionPayAll
{
    public class Km_UnionPaye6 : Km_UnionPayClass
    {
        /// <summary>
        /// Public identifier text for this terminal type; the part after the asterisk is this
        /// class's name.
        /// </summary>
        public static string UnionType = "E6:联迪蓝牙Pos_V1.0.6*Km_UnionPaye6";
        /// <summary>
        /// Holds the parameter object of the latest call. Each operation overwrites it first and
        /// writes its result text back through it, so the caller sees that text on the object it
        /// passed in.
        /// </summary>
        Km_UnionPayParm _auo_param;
        #region  DLL函数声明
  
        /// <summary>
        /// Native exchange with the terminal: the request goes out as an ANSI string with its
        /// length, and the reply is written into rBuf, whose capacity is passed as rLen. Callers
        /// here only log the returned value and judge success from the reply text.
        /// </summary>
        [DllImport("ttt.dll", EntryPoint = "ttg_send_recv", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern Int64 send_recv(string addr, string sBuf, Int64 nSend, StringBuilder rBuf, Int64 rLen, Int64 timeout);


        #endregion

        ////-查询余额---
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {

            _auo_param = auo_param;
            string mac, tb_in;
            
            //===============================将静态地址转为动态
            StringBuilder sb1 = new StringBuilder(1024);
            // The ini file is opened on every call, so a changed address takes effect on the next
            // operation. If the key is missing, the address falls back to the text "0".
            Km_IniFile ini = new Km_IniFile(_auo_param.AppDir + @"\addr.ini");
            mac = ini.ReadString("address", "mac", "0");

            //-1.查询余额-----------------------
            tb_in = "{\"v\":\"6\",\"tradetype\":\"5\",\"data\":{ \"reqType\":\"3\"}}";
            // Balance, settlement, sign-in and reprint all send tradetype 5 and differ only in
            // reqType (3, 2, 1 and 21).
            try
            {
                Km_Log.WriteLog("e6.uf_balance传入参数：" + tb_in);
                // The check after this call finds the first "ret" in the reply and reads the two
                // characters six places after it. In ..."ret":"00"..., the quote, colon and quote
                // fill offsets 3 to 5, so offsets 6 and 7 give "00". Any other pair counts as
                // failure. If the reply is too short for that slice, Substring throws and the
                // catch below reports it.
                Int64 ret = send_recv(mac, tb_in, tb_in.Length, sb1, 1024, 300);

                //1.3判断是否成功
                if (sb1.ToString().Substring(sb1.ToString().IndexOf("ret") + 6, 2) != "00")
                {
                    // The text shown is the two characters that start six places past the first
                    // "msg" in the reply, sliced the same way as the result code.
                    Km_Log.WriteLog("查余额失败：[" + sb1.ToString().Substring(sb1.ToString().IndexOf("msg") + 6, 2) + "]");
                    _auo_param.msg = "查余额失败!~r~n" + sb1.ToString().Substring(sb1.ToString().IndexOf("msg") + 6, 2);
                    return -1;
                }
                // ret is the native call's return value and is logged only for tracing.
                Km_Log.WriteLog("查余额成功!---[" + ret + "]");

            }
            catch (Exception ee)
            {
                // Exceptions from the call or from slicing the reply end up here; the message goes
                // to the log and, with a prefix, to msg.
                string msg = "UnionPay_Banlance 返回查余数据异常:" + ee.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }

            _auo_param.msg = "查询余额成功!";
            return 1;
        }


        //-2.消费---
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string mac, tb_in, payMon, serialno;
            //===============================将静态地址转为动态
            StringBuilder sb2 = new StringBuilder(1024);
            Km_IniFile ini = new Km_IniFile(_auo_param.AppDir + @"\addr.ini");
            mac = ini.ReadString("address", "mac", "0");

            //（1：转换金额,总长12)
            int data_val = Convert.ToInt32(_auo_param.SaleMoney * 100);
            // The amount is sent in hundredths as 12 zero-padded digits: 12.34 becomes 1234 and
            // then "000000001234".
            payMon = data_val.ToString("000000000000");

            //2、转换流水号格式：POS号+交易日期YYYYMMDD[8位]+流水号[4位]
            serialno = _auo_param.CashNo;
            // The trade number is CashNo, then today's date as yyyyMMdd, then FlowNo padded to at
            // least four digits. FlowNo "7" gives "0007", but 12345 stays five digits because the
            // format pads and does not cut.
            serialno = serialno + DateTime.Now.ToString("yyyyMMdd") + Convert.ToInt32(_auo_param.FlowNo).ToString("0000");

            // Sale request: tradetype 1 with the trade number, the amount and the CardPay tag.
            tb_in = "{\"v\":\"6\",\"tradetype\":\"1\",\"data\":{ \"trade_no\":\"" + serialno + "\",\"amount\":\"" + payMon + "\",\"pmt_tag\":\"CardPay\"}}";

            //-2.消费-----------------------
            try
            {
                Km_Log.WriteLog("e6.uf_balance传入参数：" + tb_in);
                // Same exchange and "ret" check as the balance query, with the reply in sb2.
                Int64 ret = send_recv(mac, tb_in, tb_in.Length, sb2, 1024, 300);

                //1.3判断是否成功
                if (sb2.ToString().Substring(sb2.ToString().IndexOf("ret") + 6, 2) != "00")
                {
                    Km_Log.WriteLog("消费失败：[" + sb2.ToString().Substring(sb2.ToString().IndexOf("msg") + 6, 2) + "]");
                    _auo_param.msg = "消费失败!~r~n" + sb2.ToString().Substring(sb2.ToString().IndexOf("msg") + 6, 2);
                    return -1;
                }
                Km_Log.WriteLog("消费成功!---[" + ret + "]");
                
            }
            catch (Exception ee)
            {
                string msg = "UnionPay_Sale 返回消费数据异常:" + ee.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }

            // Returns 1 with this text only after a "00" result.
            _auo_param.msg = "消费成功!";
            return 1;
        }




        //------------------------------------------------------------------
        ////-4.退货交易
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string mac, tb_in, payMon, serialno, refundOrdNo;

            //===============================将静态地址转为动态
            StringBuilder sb3 = new StringBuilder(1024);
            Km_IniFile ini = new Km_IniFile(_auo_param.AppDir + @"\addr.ini");
            mac = ini.ReadString("address", "mac", "0");

            //（1：转换金额,总长12)
            int data_val = Convert.ToInt32(_auo_param.SaleMoney * 100);
            // The amount and trade number are built the same way as in UnionPay_Sale.
            payMon = data_val.ToString("000000000000");

            //2、转换流水号格式：POS号+交易日期YYYYMMDD[8位]+流水号[4位]
            serialno = _auo_param.CashNo;
            serialno = serialno + DateTime.Now.ToString("yyyyMMdd") + Convert.ToInt32(_auo_param.FlowNo).ToString("0000");

            #region 查询受理方系统流水号
            // This dialog blocks until the operator enters the original trade number. If no number
            // was entered, the refund ends here and nothing is sent.
            Km_UnionRetMemoBankForm_new conSetForm = new Km_UnionRetMemoBankForm_new(auo_param, "原交易流水号_14/");
            conSetForm.ShowDialog();
            refundOrdNo = conSetForm.OrgSerialNo ; //原交易的pos流水号
            // Input that is only whitespace counts the same as no input.
            if (string.IsNullOrEmpty(refundOrdNo) || refundOrdNo.Trim().Length == 0)
            {
                Km_Log.WriteLog("退货取消：未输入原交易流水号");
                _auo_param.msg = "退货取消!";
                return -1;
            }
            #endregion

            // A refund uses the same tradetype 1 as a sale. What sets it apart is the extra
            // refund_ord_no field, which carries the operator's entry untrimmed.
            tb_in = "{\"v\":\"6\",\"tradetype\":\"1\",\"data\":{ \"trade_no\":\"" + serialno + "\",\"amount\":\"" + payMon + "\",\"refund_ord_no\":\"" + refundOrdNo + "\",\"pmt_tag\":\"CardPay\"}}";

            //-2.退货-----------------------
            try
            {
                Km_Log.WriteLog("e6.uf_return传入参数：" + tb_in);
                // The reply goes into sb3 and is judged by the same "ret" slice as the other
                // operations.
                Int64 ret = send_recv(mac, tb_in, tb_in.Length, sb3, 1024, 300);

                //1.3判断是否成功
                if (sb3.ToString().Substring(sb3.ToString().IndexOf("ret") + 6, 2) != "00")
                {
                    Km_Log.WriteLog("退货失败：[" + sb3.ToString().Substring(sb3.ToString().IndexOf("msg") + 6, 2) + "]");
                    _auo_param.msg = "退货失败!~r~n" + sb3.ToString().Substring(sb3.ToString().IndexOf("msg") + 6, 2);
                    return -1;
                }
                Km_Log.WriteLog("退货成功!---[" + ret + "]");

            }
            catch (Exception ee)
            {
                string msg = "UnionPay_Return 返回退货数据异常:" + ee.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }

            _auo_param.msg = "退货成功!";
            return 1;
        }


        /// <summary>
        /// Settlement sends reqType 2 and otherwise follows the balance query's flow.
        /// </summary>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string mac, tb_in;
            //===============================将静态地址转为动态
            StringBuilder sb4 = new StringBuilder(1024);
            Km_IniFile ini = new Km_IniFile(_auo_param.AppDir + @"\addr.ini");
            mac = ini.ReadString("address", "mac", "0");

            //-1.结算-----------------------
            tb_in = "{\"v\":\"6\",\"tradetype\":\"5\",\"data\":{ \"reqType\":\"2\"}}";
            try
            {
                Km_Log.WriteLog("e6.uf_settle传入参数：" + tb_in);
                Int64 ret = send_recv(mac, tb_in, tb_in.Length, sb4, 1024, 300);

                //1.3判断是否成功
                if (sb4.ToString().Substring(sb4.ToString().IndexOf("ret") + 6, 2) != "00")
                {
                    Km_Log.WriteLog("结算失败：[" + sb4.ToString().Substring(sb4.ToString().IndexOf("msg") + 6, 2) + "]");
                    _auo_param.msg = "结算失败!~r~n" + sb4.ToString().Substring(sb4.ToString().IndexOf("msg") + 6, 2);
                    return -1;
                }
                Km_Log.WriteLog("结算成功!---[" + ret + "]");

            }
            catch (Exception ee)
            {
                string msg = "UnionPay_Settle 返回结算数据异常:" + ee.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }

            _auo_param.msg = "结算成功!";
            return 1;
        }
        //-签到---
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            // Sign-in sends reqType 1 and follows the balance query's flow, with the reply in sb5.
            _auo_param = auo_param;
            string mac, tb_in;
            //===============================将静态地址转为动态
            StringBuilder sb5 = new StringBuilder(1024);
            Km_IniFile ini = new Km_IniFile(_auo_param.AppDir + @"\addr.ini");
            mac = ini.ReadString("address", "mac", "0");

            //-1.签到-----------------------
            tb_in = "{\"v\":\"6\",\"tradetype\":\"5\",\"data\":{ \"reqType\":\"1\"}}";
            try
            {
                Km_Log.WriteLog("e6.uf_sign 传入参数：" + tb_in);
                Int64 ret = send_recv(mac, tb_in, tb_in.Length, sb5, 1024, 300);

                //1.3判断是否成功
                if (sb5.ToString().Substring(sb5.ToString().IndexOf("ret") + 6, 2) != "00")
                {
                    Km_Log.WriteLog("签到失败：[" + sb5.ToString().Substring(sb5.ToString().IndexOf("msg") + 6, 2) + "]");
                    _auo_param.msg = "签到失败!~r~n" + sb5.ToString().Substring(sb5.ToString().IndexOf("msg") + 6, 2);
                    return -1;
                }
                Km_Log.WriteLog("签到成功!---[" + ret + "]");

            }
            catch (Exception ee)
            {
                string msg = "UnionPay_Sign 返回签到数据异常:" + ee.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }

            // msg is also overwritten on success, so text from an earlier failure on the same
            // parameter object does not remain.
            _auo_param.msg = "签到成功!";
            return 1;
        }

        /// <summary>
        /// Reprint sends reqType 21. Only the result code is checked, and no other part of the
        /// reply is read here.
        /// </summary>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {

            _auo_param = auo_param;
            string mac, tb_in;

            //===============================将静态地址转为动态
            StringBuilder sb7 = new StringBuilder(1024);
            Km_IniFile ini = new Km_IniFile(_auo_param.AppDir + @"\addr.ini");
            mac = ini.ReadString("address", "mac", "0");

            //-1.重打印-----------------------
            tb_in = "{\"v\":\"6\",\"tradetype\":\"5\",\"data\":{ \"reqType\":\"21\"}}";
            try
            {
                Km_Log.WriteLog("e6.uf_reprint 传入参数：" + tb_in);
                Int64 ret = send_recv(mac, tb_in, tb_in.Length, sb7, 1024, 300);

                //1.3判断是否成功
                if (sb7.ToString().Substring(sb7.ToString().IndexOf("ret") + 6, 2) != "00")
                {
                    Km_Log.WriteLog("重打印失败：[" + sb7.ToString().Substring(sb7.ToString().IndexOf("msg") + 6, 2) + "]");
                    _auo_param.msg = "重打印失败!~r~n" + sb7.ToString().Substring(sb7.ToString().IndexOf("msg") + 6, 2);
                    return -1;
                }
                Km_Log.WriteLog("重打印成功!---[" + ret + "]");

            }
            catch (Exception ee)
            {
                string msg = "UnionPay_Reprint 返回重打印数据异常:" + ee.Message.ToString();
                Km_Log.WriteLog("UnionPay", msg);
                _auo_param.msg = "提示:" + msg;
                return -1;
            }

            _auo_param.msg = "重打印成功!";
            return 1;
        }

    }
}
