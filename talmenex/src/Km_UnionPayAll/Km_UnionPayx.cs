/*
 * Drives a card-payment terminal library (sldll.dll) for balance query, void, two kinds of
 * reprint, refund, sale and settlement. Each operation is one call to the native CardTrans with a
 * fixed-width text request. Every method follows the same path: check that the DLL file exists in
 * the current working directory, collect extra input through a modal form where needed, and build
 * a 402-character request from right-aligned terminal and operator IDs, a 12-digit amount in cents
 * and padding blocks. It then calls CardTrans, logs both sides, and reads the first six reply
 * characters as the result code. Results go back through the shared _auo_param object's msg,
 * PrintFile and CardNo fields, with 1 for success and -1 for every failure, while a sale with
 * SellWay "B" and the void choice in the refund path both hand over to UnionPay_Recall.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;


namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// 新利（新动态库 21.1.25）
    /// </summary>
    public class Km_UnionPayx : Km_UnionPayClass
    {
        /// <summary>
        /// Public and static, so it can be read without an instance; the text holds parts separated
        /// by ':' and '*', the last of which matches this class's name.
        /// </summary>
        public static string UnionType = "X:新利集团(新版)*Km_UnionPayx";
        /// <summary>
        /// Holds the parameter object of the call in progress; every public method overwrites it on
        /// entry and writes its results (msg, PrintFile, CardNo) through it, so two calls on one
        /// instance would share it.
        /// </summary>
        Km_UnionPayParm _auo_param;


        /// <summary>
        /// Native entry point: instr is marshalled as an ANSI string and outstr receives the reply
        /// text into a StringBuilder whose capacity the caller sets (512 in every method here); its
        /// int return is only logged, and success is decided from the reply text.
        /// </summary>
        [DllImport("sldll.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int CardTrans(string instr, StringBuilder outstr);



        #region 收款、查余、撤销、退货、结算等
        //新利
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            // Stored before any check so that even the missing-DLL message reaches the caller
            // through this object.
            _auo_param = auo_param;
            // The relative path resolves against the current working directory; without the file
            // the method stops with -1 before any request is built.
            if (!File.Exists(@"sldll.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件sldll.dll!";
                return -1;
            }

            string strParams;
            // Right-aligns to exactly 10 characters by padding with 10 spaces and keeping the last
            // 10, e.g. CashNo "8" gives nine spaces then "8"; a longer value keeps only its last
            // 10 characters, and a null value leaves 10 spaces.
            string TermID = new string(' ', 10) + _auo_param.CashNo;
            TermID = TermID.Substring(TermID.Length - 10, 10);
            string OpID = new string(' ', 10) + _auo_param.OperNo;
            OpID = OpID.Substring(OpID.Length - 10, 10);
            // The request starts with a 2-character operation code, a 12-character amount (all
            // zeros here), a 6-character original reference (blank here), then the terminal and
            // operator IDs of 10 characters each.
            strParams = "03" + new string('0', 12) + "      " + TermID + OpID;    //输入
            // The trailing blocks bring the request to 402 characters: 2+12+6+10+10 = 40 so far,
            // then 15+6+8+1 = 30, then padding of 76+37+104+115 = 332; changing any field length
            // shifts everything after it.
            strParams = strParams + new string(' ', 15)  // Org_SERIALNO 原交易参考号,长度15
                    + new string(' ', 6)                // Org_AUTH_ID  原交易日期,长度6
                    + new string(' ', 8)                // CHECK_INFO   对账信息,交易双方请务必记住该信息,主要用于支持日后过账操作请留空。
                    + "H"                               // trans 接口类型   请大写
                    + new string(' ', 76)                  // RFU1 保留
                    + new string(' ', 37)                  // RFU2 保留
                    + new string(' ', 104)                 // RFU3 保留
                    + new string(' ', 115);                // RFU4 保留   

            // Capacity of 512 sets how much reply text the native call is given room to write.
            StringBuilder strRet = new StringBuilder(512);//存放返回报文字符串
            try
            {
                //strParams	为请求报文字符串，在该函数结束退出时，该参数内容未作修改
                Km_Log.WriteLog("UnionPay", "x.UnionPay_Balance 传入参数:" + strParams);
                // nRet widens the int return to long and is only written to the log.
                long nRet = CardTrans(strParams, strRet);             
                Km_Log.WriteLog("UnionPay", "x.UnionPay_Balance 传出参数:" + nRet.ToString() + "***" + strRet.ToString());
                // The result code is the first six reply characters and "000000" means success; a
                // reply shorter than six characters makes Substring throw, which the catch below
                // turns into -1.
                if (strRet.ToString().Substring(0, 6) == "000000")
                {
                    _auo_param.msg = "查余成功!";
                    return 1;
                }
                else
                {
                    // Everything after the six-character code is treated as the error description,
                    // logged and returned in msg.
                    Km_Log.WriteLog("UnionPay", "查余失败!" + strRet.ToString().Substring(0, 6) + "错误描述：" + strRet.ToString().Substring(6, strRet.ToString().Length - 6));
                    _auo_param.msg = "查余失败!" + strRet.ToString().Substring(0, 6) + "错误描述：" + strRet.ToString().Substring(6, strRet.ToString().Length - 6);
                    return -1;
                }
            }
            catch (Exception e)
            {
                // The exception text is prefixed and returned in msg for the caller to show; the
                // return is -1, as for any other failure.
                string msgxx = "UnionPay_Balance 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", msgxx);
                _auo_param.msg = "提示:" + msgxx;
                return -1;
            }
        }

        /// <summary>
        /// 撤消交易
        /// </summary>
        /// <returns></returns>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists(@"sldll.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件sldll.dll!";
                return -1;
            }

            // RetType is set before the form opens and cleared right after it closes; the form
            // receives _auo_param in its constructor, so it can see the value while open.
            _auo_param.RetType = "撤消交易";
            string strParams;
            string Money;
            string TermID;
            string OpID;
            string OrderID;
            // ShowDialog blocks until the operator closes the form; an empty Returns value means
            // the operator cancelled, and nothing is sent to the terminal.
            Km_UnionRetMemoBankForm ff = new Km_UnionRetMemoBankForm(_auo_param);
            ff.ShowDialog();
            _auo_param.RetType = "";
            if (ff.Returns == "")
            {
                _auo_param.msg = "提示:取消银联撤消交易操作";
                return -1;
            }
            OrderID = ff.OrgSerialNo;
            // The operator-entered original reference is right-aligned into 6 characters, keeping
            // only its last 6 if longer, e.g. "123" becomes "   123".
            OrderID = new string(' ', 6) + OrderID;
            OrderID = OrderID.Substring(OrderID.Length - 6, 6);
            // Amount in cents: SaleMoney × 100 converted to int with rounding to nearest, e.g.
            // 12.34 → 1234 → "000000001234"; this runs before the try block, so a value too large
            // for an int throws out of the method instead of returning -1.
            int m1 = Convert.ToInt32(_auo_param.SaleMoney * 100);
            Money = m1.ToString("000000000000");
            TermID = new string(' ', 10) + _auo_param.CashNo;
            TermID = TermID.Substring(TermID.Length - 10, 10);
            OpID = new string(' ', 10) + _auo_param.OperNo;
            OpID = OpID.Substring(OpID.Length - 10, 10);


            // Same 402-character layout as the balance query, with the amount and the 6-character
            // original reference filled in and the 15-character block left blank.
            strParams = "02" + Money + OrderID + TermID + OpID + new string(' ', 15)  // Org_SERIALNO 原交易参考号,长度15
                    + new string(' ', 6)                // Org_AUTH_ID  原交易日期,长度6
                    + new string(' ', 8)                // CHECK_INFO   对账信息,交易双方请务必记住该信息,主要用于支持日后过账操作请留空。
                    + "H"                               // trans 接口类型   请大写
                    + new string(' ', 76)                  // RFU1 保留
                    + new string(' ', 37)                  // RFU2 保留
                    + new string(' ', 104)                 // RFU3 保留
                    + new string(' ', 115);                // RFU4 保留   

            StringBuilder strRet = new StringBuilder(512);//存放返回报文字符串
            try
            {
                Km_Log.WriteLog("UnionPay", "x.UnionPay_Recall 传入参数:" + strParams);
                long nRet = CardTrans(strParams, strRet);     
                Km_Log.WriteLog("UnionPay", "x.UnionPay_Recall 传出参数:" + nRet.ToString() + "***" + strRet.ToString());
                // On success the receipt is expected at bank\receipt.txt under the current
                // directory; only its existence is checked, and its content is not read here.
                if (strRet.ToString().Substring(0, 6) == "000000")//返回报文成功
                {
                    string PrintFile = System.Environment.CurrentDirectory + "\\bank\\receipt.txt";
                    // A missing receipt file returns -1 even though the reply code reported
                    // success, and msg then names the file rather than the transaction result.
                    if (!File.Exists(PrintFile))
                    {
                        Km_Log.WriteLog("UnionPay", "打印文件" + PrintFile + "不存在!");
                        _auo_param.msg = "打印文件" + PrintFile + "不存在!";
                        return -1;
                    }
                    _auo_param.PrintFile = PrintFile;
                    // The card number is read as 19 characters from offset 64 of the reply; a
                    // reply shorter than 83 characters throws here and ends in the catch with -1.
                    _auo_param.CardNo = strRet.ToString().Substring(64, 19);
                    _auo_param.msg = "撤销成功!";
                    return 1;
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "撤销失败!" + strRet.ToString().Substring(0, 6) + "错误描述：" + strRet.ToString().Substring(6, strRet.ToString().Length - 6));
                    _auo_param.msg = "撤销失败!" + strRet.ToString().Substring(0, 6) + "错误描述：" + strRet.ToString().Substring(6, strRet.ToString().Length - 6);
                    return -1;
                }
            }
            catch (Exception e)
            {
                string msgxx = "UnionPay_Recall 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", msgxx);
                _auo_param.msg = "提示:" + msgxx;
                return -1;
            }
        }


        /// <summary>
        /// 重打印小票【单向-上一笔】
        /// </summary>
        /// <returns></returns>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists(@"sldll.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件sldll.dll!";
                return -1;
            }

            string strParams;
            string Money;
            string TermID = new string(' ', 10) + _auo_param.CashNo;
            TermID = TermID.Substring(TermID.Length - 10, 10);
            string OpID = new string(' ', 10) + _auo_param.OperNo;
            OpID = OpID.Substring(OpID.Length - 10, 10);

            // Amount is built the same way as in UnionPay_Recall, from SaleMoney in cents.
            int m1 = Convert.ToInt32(_auo_param.SaleMoney * 100);
            Money = m1.ToString("000000000000");

            // Same operation code as UnionPay_Reprint_Anyone; this variant puts "000000" in the
            // 6-character original-reference slot instead of an operator-entered number.
            strParams = "12" + Money + "000000" + TermID + OpID
                    + new string(' ', 15)  // Org_SERIALNO 原交易参考号,长度15
                    + new string(' ', 6)                // Org_AUTH_ID  原交易日期,长度6
                    + new string(' ', 8)                // CHECK_INFO   对账信息,交易双方请务必记住该信息,主要用于支持日后过账操作请留空。
                    + "H"                               // trans 接口类型   请大写
                    + new string(' ', 76)                  // RFU1 保留
                    + new string(' ', 37)                  // RFU2 保留
                    + new string(' ', 104)                 // RFU3 保留
                    + new string(' ', 115);                // RFU4 保留   

            StringBuilder strRet = new StringBuilder(512);//存放返回报文字符串
            try
            {
                Km_Log.WriteLog("UnionPay", "x.UnionPay_Reprint 传入参数:" + strParams);
                long nRet = CardTrans(strParams, strRet);
                Km_Log.WriteLog("UnionPay", "x.UnionPay_Reprint 传出参数:" + nRet.ToString() + "***" + strRet.ToString());
                if (strRet.ToString().Substring(0, 6) == "000000")//返回报文成功
                {
                    // Reprint relies on the same receipt file path as the other operations.
                    string PrintFile = System.Environment.CurrentDirectory + "\\bank\\receipt.txt";
                    if (!File.Exists(PrintFile))
                    {
                        Km_Log.WriteLog("UnionPay", "打印文件" + PrintFile + "不存在!");
                        _auo_param.msg = "打印文件" + PrintFile + "不存在!";
                        return -1;
                    }
                    // Unlike the void, sale and refund paths, no card number is read from the
                    // reply here.
                    _auo_param.PrintFile = PrintFile;
                    _auo_param.msg = "重打印成功!";
                    return 1;
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "重打印失败!" + strRet.ToString().Substring(0, 6) + "错误描述：" + strRet.ToString().Substring(6, strRet.ToString().Length - 6));
                    _auo_param.msg = "重打印失败!" + strRet.ToString().Substring(0, 6) + "错误描述：" + strRet.ToString().Substring(6, strRet.ToString().Length - 6);
                    return  -1;
                }
            }
            catch (Exception e)
            {
                string msgxx = "UnionPay_Reprint 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", msgxx);
                _auo_param.msg = "提示:" + msgxx;
                return  -1;
            }
        }


        /// <summary>
        /// 重打印小票【双向-任意】  
        /// </summary>
        /// <returns></returns>
        public override int UnionPay_Reprint_Anyone(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists(@"sldll.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件sldll.dll!";
                return -1;
            }

            // RetType is set only while the form is open and cleared as soon as it closes.
            _auo_param.RetType = "重打印";
            string strParams;
            string Money;
            string TermID;
            string OpID;
            string OrderID;
            Km_UnionRetMemoBankForm ff = new Km_UnionRetMemoBankForm(_auo_param);
            ff.ShowDialog();
            _auo_param.RetType = "";
            // Cancelling the form ends with -1 and a cancellation message, and no request is sent.
            if (ff.Returns == "")
            {
                _auo_param.msg = "提示:取消银联重打印操作";
                return -1;
            }
            // OrgSerialNo from the form is right-aligned into 6 characters, as in UnionPay_Recall.
            OrderID = ff.OrgSerialNo;
            OrderID = new string(' ', 6) + OrderID;
            OrderID = OrderID.Substring(OrderID.Length - 6, 6);
            TermID = new string(' ', 10) + _auo_param.CashNo;
            TermID = TermID.Substring(TermID.Length - 10, 10);
            OpID = new string(' ', 10) + _auo_param.OperNo;
            OpID = OpID.Substring(OpID.Length - 10, 10);

            // Reads SaleMoney from the argument rather than the field; both name the same object
            // here because _auo_param was just assigned from it.
            int m1 = Convert.ToInt32(auo_param.SaleMoney * 100);
            Money = m1.ToString("000000000000");

            // The only difference from UnionPay_Reprint's request is this operator-entered
            // reference in place of "000000".
            strParams = "12" + Money + OrderID + TermID + OpID
                    + new string(' ', 15)  // Org_SERIALNO 原交易参考号,长度15
                    + new string(' ', 6)                // Org_AUTH_ID  原交易日期,长度6
                    + new string(' ', 8)                // CHECK_INFO   对账信息,交易双方请务必记住该信息,主要用于支持日后过账操作请留空。
                    + "H"                              // trans 接口类型   请大写
                    + new string(' ', 76)                  // RFU1 保留
                    + new string(' ', 37)                  // RFU2 保留
                    + new string(' ', 104)                 // RFU3 保留
                    + new string(' ', 115);                // RFU4 保留   

            StringBuilder strRet = new StringBuilder(512);//存放返回报文字符串
            try
            {
                //strParams	为请求报文字符串，在该函数结束退出时，该参数内容未作修改
                Km_Log.WriteLog("UnionPay", "x.UnionPay_Reprint_Anyone 传入参数:" + strParams);
                long nRet = CardTrans(strParams, strRet);   
                Km_Log.WriteLog("UnionPay", "x.UnionPay_Reprint_Anyone 传出参数:" + nRet.ToString() + "***" + strRet.ToString());
                if (strRet.ToString().Substring(0, 6) == "000000")//返回报文成功
                {
                    string PrintFile = System.Environment.CurrentDirectory + "\\bank\\receipt.txt";
                    if (!File.Exists(PrintFile))
                    {
                        Km_Log.WriteLog("UnionPay", "打印文件" + PrintFile + "不存在!");
                        _auo_param.msg = "打印文件" + PrintFile + "不存在!";
                        return -1;
                    }
                    _auo_param.PrintFile = PrintFile;
                    // Card number taken from offset 64, length 19, as in the void and sale paths.
                    _auo_param.CardNo = strRet.ToString().Substring(64, 19);
                    _auo_param.msg = "重打印成功!";
                    
                    return 1;
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "重打印失败!" + strRet.ToString().Substring(0, 6) + "错误描述：" + strRet.ToString().Substring(6, strRet.ToString().Length - 6));
                    _auo_param.msg = "重打印失败!" + strRet.ToString().Substring(0, 6) + "错误描述：" + strRet.ToString().Substring(6, strRet.ToString().Length - 6);
                    return  -1;
                }
            }
            catch (Exception e)
            {
                string msgxx = "UnionPay_Reprint_Anyone 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", msgxx);
                _auo_param.msg = "提示:" + msgxx;
                return  -1;
            }
        }


        /// <summary>
        /// 银联退货操作
        /// </summary>
        /// <returns></returns>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists(@"sldll.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件sldll.dll!";
                return -1;
            }

            string strParams;
            string Money;
            string TermID;
            string OpID;
            string OrderID;
            string OrderDATE;
            // The first modal form lets the operator choose between a void and a refund; an empty
            // Returns value cancels with -1.
            Km_UnionRetTypeSelect ff2 = new Km_UnionRetTypeSelect();
            ff2.ShowDialog();
            if (ff2.Returns == "")
            {
                _auo_param.msg = "取消交易选择";
                return -1;
            }
            // Choosing the void delegates the whole operation, including its own form and request,
            // to UnionPay_Recall and returns its result unchanged.
            if (ff2.Returns == "撤消交易")
            {
                return UnionPay_Recall(_auo_param);
            }

            // Re-points the shared field at the argument before the refund form; RetType is set
            // only while that form is open.
            _auo_param = auo_param;
            _auo_param.RetType = "退货交易";

            // The text passed as the second argument goes to the form's constructor; the form
            // returns OrgSerialNo and OrgAuthId, which are used below.
            Km_UnionRetMemoBankForm_new ff = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易参考号_12/原交易日期_6/");
            ff.ShowDialog();
            _auo_param.RetType = "";
            // Cancelling here also ends with -1, and no request is sent.
            if (ff.Returns == "")
            {
                _auo_param.msg = "提示:取消银联退货交易操作";
                return -1;
            }
            OrderID = ff.OrgSerialNo;
            // The original reference is right-aligned into 15 characters here, not 6 as in the
            // void, because it fills the 15-character block later in the request.
            OrderID = new string(' ', 15) + OrderID;
            OrderID = OrderID.Substring(OrderID.Length - 15, 15);
            // The original date from OrgAuthId is right-aligned into 6 characters, e.g. "12"
            // becomes four spaces then "12".
            OrderDATE = ff.OrgAuthId;
            OrderDATE = new string(' ', 6) + OrderDATE;
            OrderDATE = OrderDATE.Substring(OrderDATE.Length - 6, 6);
            TermID = new string(' ', 10) + _auo_param.CashNo;
            TermID = TermID.Substring(TermID.Length - 10, 10);
            OpID = new string(' ', 10) + _auo_param.OperNo;
            OpID = OpID.Substring(OpID.Length - 10, 10);

            int m1 = Convert.ToInt32(_auo_param.SaleMoney * 100);
            Money = m1.ToString("000000000000");

            // The refund layout differs from the others: the date fills the 6-character slot after
            // the amount, and the 15-character reference fills the block the other requests leave
            // blank. The next 14 characters are 6 spaces, 2 spaces and the date again, so the
            // total stays 402.
            strParams = "09" + Money + OrderDATE + TermID + OpID + OrderID
                    + new string(' ', 6)                // Org_AUTH_ID  原交易日期,长度6
                    + new string(' ', 2)                // CHECK_INFO   对账信息,交易双方请务必记住该信息,主要用于支持日后过账操作请留空。
                    + OrderDATE
                    + "H"
                    + new string(' ', 76)                  // RFU1 保留
                    + new string(' ', 37)                  // RFU2 保留
                    + new string(' ', 104)                 // RFU3 保留
                    + new string(' ', 115);                // RFU4 保留   

            StringBuilder strRet = new StringBuilder(512);//存放返回报文字符串
            try
            {
                //strParams	为请求报文字符串，在该函数结束退出时，该参数内容未作修改
                Km_Log.WriteLog("UnionPay", "x.UnionPay_Return 传入参数:" + strParams);
                long nRet = CardTrans(strParams, strRet);
                Km_Log.WriteLog("UnionPay", "x.UnionPay_Return 传出参数:" + nRet.ToString() + "***" + strRet.ToString());
                if (strRet.ToString().Substring(0, 6) == "000000")//返回报文成功
                {
                    string PrintFile = System.Environment.CurrentDirectory + "\\bank\\receipt.txt";
                    if (!File.Exists(PrintFile))
                    {
                        Km_Log.WriteLog("UnionPay", "打印文件" + PrintFile + "不存在!");
                        _auo_param.msg = "打印文件" + PrintFile + "不存在!";
                        return -1;
                    }
                    _auo_param.PrintFile = PrintFile;
                    // Card number read from offset 64, length 19; a shorter reply ends in the
                    // catch.
                    _auo_param.CardNo = strRet.ToString().Substring(64, 19);
                    _auo_param.msg = "退货成功!";
                    return 1;
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "退货失败!" + strRet.ToString().Substring(0, 6) + "错误描述：" + strRet.ToString().Substring(6, strRet.ToString().Length - 6));
                    _auo_param.msg = "退货失败!" + strRet.ToString().Substring(0, 6) + "错误描述：" + strRet.ToString().Substring(6, strRet.ToString().Length - 6);
                    return  -1;
                }
            }
            catch (Exception e)
            {
                string msgxx = "UnionPay_Return 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", msgxx);
                _auo_param.msg = "提示:" + msgxx;
                return  -1;
            }
        }


        /// <summary>
        /// 消费交易
        /// </summary>
        /// <returns></returns>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists(@"sldll.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件sldll.dll!";
                return -1;
            }

            // SellWay "B" sends the call to UnionPay_Recall, so the sale request is never built
            // and the operator sees the void form instead.
            if (_auo_param.SellWay == "B")
            {
                return UnionPay_Recall(_auo_param);
            }

            string strParams;
            string Money;
            strParams = "01";
            string TermID = new string(' ', 10) + _auo_param.CashNo;
            TermID = TermID.Substring(TermID.Length - 10, 10);
            string OpID = new string(' ', 10) + _auo_param.OperNo;
            OpID = OpID.Substring(OpID.Length - 10, 10);

            // Amount in cents, rounded to nearest, e.g. 5.00 → 500 → "000000000500"; an int
            // overflow here is outside the try block.
            int m1 = Convert.ToInt32(_auo_param.SaleMoney * 100);
            Money = m1.ToString("000000000000");
            // The sale request has the amount filled in and a blank 6-character reference and
            // original-data blocks, for 402 characters in total.
            strParams = strParams + Money + new string(' ', 6) + TermID + OpID 
                    + new string(' ', 15)  // Org_SERIALNO 原交易参考号,长度15
                    + new string(' ', 6)                // Org_AUTH_ID  原交易日期,长度6
                    + new string(' ', 8)                // CHECK_INFO   对账信息,交易双方请务必记住该信息,主要用于支持日后过账操作请留空。
                    + "H"                               // trans 接口类型   请大写
                    + new string(' ', 76)                  // RFU1 保留
                    + new string(' ', 37)                  // RFU2 保留
                    + new string(' ', 104)                 // RFU3 保留
                    + new string(' ', 115);                // RFU4 保留   

            StringBuilder strRet = new StringBuilder(512);//存放返回报文字符串
            try
            {
                //strParams	为请求报文字符串，在该函数结束退出时，该参数内容未作修改
                Km_Log.WriteLog("UnionPay", "x.UnionPay_Sale 传入参数:" + strParams);
                long nRet = CardTrans(strParams, strRet);
                Km_Log.WriteLog("UnionPay", "x.UnionPay_Sale 传出参数:" + nRet.ToString() + "***" + strRet.ToString());
                if (strRet.ToString().Substring(0, 6) == "000000")//返回报文成功
                {
                    string PrintFile = System.Environment.CurrentDirectory + "\\bank\\receipt.txt";
                    if (!File.Exists(PrintFile))
                    {
                        Km_Log.WriteLog("UnionPay", "打印文件" + PrintFile + "不存在!");
                        _auo_param.msg = "打印文件" + PrintFile + "不存在!";
                        return -1;
                    }
                    // CardNo is assigned before PrintFile, so if this Substring throws, neither
                    // PrintFile nor the success message is set and the catch writes msg.
                    _auo_param.CardNo = strRet.ToString().Substring(64, 19);
                    _auo_param.PrintFile = PrintFile;
                    _auo_param.msg = "消费成功!";
                    return 1;
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "消费失败!" + strRet.ToString().Substring(0, 6) + "错误描述：" + strRet.ToString().Substring(6, strRet.ToString().Length - 6));
                    _auo_param.msg = "消费失败!" + strRet.ToString().Substring(0, 6) + "错误描述：" + strRet.ToString().Substring(6, strRet.ToString().Length - 6);
                    return  -1;
                }
            }
            catch (Exception e)
            {
                string msgxx = "UnionPay_Sale 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", msgxx);
                _auo_param.msg = "提示:" + msgxx;
                return  -1;
            }
        }


        /// <summary>
        /// 结算
        /// </summary>
        /// <returns></returns>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            if (!File.Exists(@"sldll.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件sldll.dll!";
                return -1;
            }

            string TermID = new string(' ', 10) + _auo_param.CashNo;
            TermID = TermID.Substring(TermID.Length - 10, 10);
            string OpID = new string(' ', 10) + _auo_param.OperNo;
            OpID = OpID.Substring(OpID.Length - 10, 10);

            string strParams;
            // Settlement sends 12 spaces where the amount goes and fills the first padding block
            // with 76 '0' characters instead of spaces; the total length is still 402.
            strParams = "14" + new string(' ', 12) + new string(' ', 6) + TermID + OpID + new string(' ', 15)  // Org_SERIALNO 原交易参考号,长度15
 + new string(' ', 6)                // Org_AUTH_ID  原交易日期,长度6
+ new string(' ', 8)                // CHECK_INFO   对账信息,交易双方请务必记住该信息,主要用于支持日后过账操作请留空。
+ "H"                               // trans 接口类型   请大写
+ new string('0', 76)                  // RFU1 保留
+ new string(' ', 37)                  // RFU2 保留
+ new string(' ', 104)                 // RFU3 保留
+ new string(' ', 115);                // RFU4 保留   
            StringBuilder strRet = new StringBuilder(512);//存放返回报文字符串
            try
            {
                //strParams	为请求报文字符串，在该函数结束退出时，该参数内容未作修改
                Km_Log.WriteLog("UnionPay", "x.UnionPay_Settle 传入参数:" + strParams);
                long nRet = CardTrans(strParams, strRet);
                Km_Log.WriteLog("UnionPay", "x.UnionPay_Settle 传出参数:" + nRet.ToString() + "***" + strRet.ToString());
                if (strRet.ToString().Substring(0, 6) == "000000")//返回报文成功
                {
                    string PrintFile = System.Environment.CurrentDirectory + "\\bank\\receipt.txt";
                    if (!File.Exists(PrintFile))
                    {
                        Km_Log.WriteLog("UnionPay", "打印文件" + PrintFile + "不存在!");
                        _auo_param.msg = "打印文件" + PrintFile + "不存在!";
                        return  -1;
                    }
                    // No card number is read on settlement, only the receipt path and message.
                    _auo_param.PrintFile = PrintFile;
                    _auo_param.msg = "结算成功!";
                    return 1;
                }
                else
                {
                    Km_Log.WriteLog("UnionPay", "结算失败!" + strRet.ToString().Substring(0, 6) + "错误描述：" + strRet.ToString().Substring(6, strRet.ToString().Length - 6));
                    _auo_param.msg = "结算失败!" + strRet.ToString().Substring(0, 6) + "错误描述：" + strRet.ToString().Substring(6, strRet.ToString().Length - 6);
                    return  -1;
                }
            }
            catch (Exception e)
            {
                string msgxx = "UnionPay_Settle 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog("UnionPay", msgxx);
                _auo_param.msg = "提示:" + msgxx;
                return  -1;
            }
        }
        #endregion

    }
}
