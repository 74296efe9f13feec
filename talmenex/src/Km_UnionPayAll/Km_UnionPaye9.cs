/*
 * Runs card-terminal operations by building a fixed-width text request and passing it to the
 * native BankTrans function of MisPos.dll: sale, return, void, reprint, settlement, sign-in,
 * balance and order query. Every method first stores its Km_UnionPayParm in _auo_param and returns
 * -1 if MisPos.dll is not in the current directory. Some methods then show modal dialogs to pick a
 * payment way or to enter an original serial or reference number. The request starts with the
 * cashier and operator numbers, each padded to 8, then a 2-character transaction code and a
 * 12-digit amount in cents, followed by fixed-width fields that are mostly blank. A reply whose
 * first two characters are "00" counts as success: the method sets msg (and PrintFile for most
 * operations) and returns 1. A non-"00" reply, a cancelled dialog or an exception caught around
 * the native call sets msg and returns -1.
 */
using System;
using System.IO.Ports;
using System.IO;
using System.Windows.Forms;
using System.Text;
using System.Runtime.InteropServices;
using Newtonsoft.Json.Linq;
namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Each override reports its outcome through the return value (1 or -1) and gives details in
    /// the msg field of the parameter object. Exceptions thrown before the try block, such as from
    /// padding or int.Parse, reach the caller instead.
    /// </summary>
    public class Km_UnionPaye9 : Km_UnionPayClass
    {
          /// <summary>
          /// Holds the parameter object of the latest call. Every override overwrites it on entry,
          /// so no state carries over between calls. Inside a method, auo_param and _auo_param name
          /// the same object, which is why the code mixes them freely.
          /// </summary>
          Km_UnionPayParm _auo_param;
        /// <summary>
        /// The request is marshalled as an ANSI string, and the native side writes its reply into
        /// the StringBuilder buffer. The int it returns is only logged; success is decided solely
        /// by the reply's first two characters.
        /// </summary>
        [DllImport("MisPos.dll",EntryPoint= "BankTrans", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int BankTrans(string inputData, StringBuilder outputData);


        /// <summary>
        /// Sends transaction code 03 with the sale amount. On a "00" reply it sets msg and returns
        /// 1; no balance figure is read from the reply or returned.
        /// </summary>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
       
            // A relative path is resolved against the process's current working directory, so this
            // check depends on where the program was started.
            if (!File.Exists("MisPos.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }

            int ret = 0;
            string strtemp, strCashno,strOperno, strAmount;

            StringBuilder strRecv = new System.Text.StringBuilder(1024);
            Decimal amoutss;


            // Right-pads CashNo with spaces to exactly 8 characters, so "12" becomes "12" followed
            // by six spaces. A CashNo longer than 8 gives new string a negative count, and it
            // throws before the try block is reached.
            strCashno = _auo_param.CashNo+ new string(' ', 8 - _auo_param.CashNo.Length);
          strOperno = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            // Scales to cents and converts with Convert.ToInt32, which rounds rather than
            // truncates. For example, 12.34 gives 1234, which the 12-zero custom format on the
            // next line turns into "000000001234".
            amoutss = Convert.ToInt32(_auo_param.SaleMoney * 100);
          strAmount = amoutss.ToString("000000000000");


                    //data_pos：8+8+2+12+8+12+6+6+6+8+2+2+12+37+104+3+20+50+300+30


                    strtemp = strCashno + strOperno + "03" + strAmount + new string(' ', 8) + new string(' ', 12) +
                                  new string(' ', 6) + new string(' ', 6) +new string(' ', 6)
                                  + new string(' ', 8) + new string(' ', 2) + new string(' ', 2) + new string(' ', 12) + new string(' ', 37) + new string(' ', 104)
                                   + "000" + new string(' ', 20) + new string(' ', 50) + new string(' ', 300) + new string(' ', 30);


                    // The request above follows the layout in the comment. With every field at
                    // full width it is 8+8+2+12+8+12+6+6+6+8+2+2+12+37+104+3+20+50+300+30 = 636
                    // characters. The "000" after the 104-space field is the only non-blank
                    // filler.
                    try
                    {

                        Km_Log.WriteLog("UnionPay", "e9.UnionPay_Balance 传入参数:" + strtemp);
                        // strRecv was created with capacity 1024. The reply is read purely by
                        // fixed offsets: the result code is at 0–1 and the failure description at
                        // 127–176.
                        ret = BankTrans(strtemp, strRecv);
                        Km_Log.WriteLog("UnionPay", "e9.UnionPay_Balance 传出参数:" + strRecv.ToString());
                        // If the reply is shorter than 2 characters, or shorter than 177 on the
                        // failure path, Substring throws ArgumentOutOfRangeException. The catch
                        // below turns that into the -1 result.
                        if (strRecv.ToString().Substring(0, 2) != "00")
                        {
                            Km_Log.WriteLog("UnionPay", "e9.UnionPay_Balance 查余失败：[" + strRecv.ToString().Substring(0, 2) + "],描述" +
                                strRecv.ToString().Substring(127, 50) + "!---;//[" + ret.ToString() + "]传入参数: trans = 03,posid = " + strCashno + ",operid = " + strOperno);
                            // The description shown to the user is the 50 characters starting at
                            // offset 127, appended after the failure prefix.
                            _auo_param.msg = "查余失败!" + strRecv.ToString().Substring(127, 50);
                        // amoutss doubles as the return value. Setting it to -1 here makes the
                        // return at Label_End yield -1.
                        amoutss = -1;
                            goto Label_End;
                        }


                    }
                    catch (Exception ex)
                    {
                        // ex.Message is both logged and copied into msg, so the cashier sees the
                        // raw exception text.
                        string strmsg = "e9.UnionPay_Balance 返回查询余额数据：异常:" + ex.Message.ToString();
                    Km_Log.WriteLog("UnionPay", strmsg);
                    _auo_param.msg = "提示:" + strmsg;
                    amoutss = -1;
                        goto Label_End;
                    }


                    Km_Log.WriteLog("UnionPay", "查余成功!---;//[" + ret.ToString() + "]");
                    _auo_param.msg = "查余成功";
                    // The success path returns 1 directly and never reaches Label_End.
                    return 1;

        // Reached only through the goto jumps, each of which has just set amoutss to -1.
        Label_End:
            return (int)amoutss;



        }

        /// <summary>
        /// Voids an earlier transaction identified by its serial number. With MobilePay of 2 or
        /// more it first lets the user choose bank card (code 01) or installment void (code 16). It
        /// then asks for the original serial number, sends the request and points PrintFile at the
        /// slip file. UnionPay_Return also calls this method when the user picks a void.
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            // MisPos.dll is checked again even when this method is called from UnionPay_Return.
            if (!File.Exists("MisPos.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }

            int ret = 0;


            string strtemp, strCashno, strOperno, strAmount, strSerialno, strRetdata = "", strPrintfile;
            string strChangeType = "";
            StringBuilder strRecv = new System.Text.StringBuilder(1024);

            //1.选择方式（银行卡(F1) OR 微信扫描(F2) OR   支付宝扫描(F3)）
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {//有扫码功能
                // RetType is set only while the dialog is open and cleared right after, so the
                // dialog can read it from the shared parameter object.
                _auo_param.RetType = "撤销";
                Km_UnionPayway2 km_ShowPayway = new Km_UnionPayway2(_auo_param);
                km_ShowPayway.ShowDialog();
                _auo_param.RetType = "";
                // Returns holds the caption of the chosen option. Only the two captions tested
                // below are mapped to a transaction code.
                strChangeType = km_ShowPayway.Returns;
            }

            if (strChangeType == "银行卡(F1)")
            { strRetdata = "01"; }
            else if (strChangeType == "分期撤销(F4)")
            {
                strRetdata = "16";

            }

            // The serial-entry form also reads RetType from the parameter object; the "原交易流水号_6/"
            // argument passes it a label and the length 6.
            _auo_param.RetType = "撤消交易";
            
            Km_UnionRetMemoBankForm_new kmd = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_6/");
            kmd.ShowDialog();
            _auo_param.RetType = "";

         
                
            // An empty Returns means the user left the serial-entry form without confirming, so
            // nothing is sent to the terminal.
            if (kmd.Returns == "")
            {
                //未输入原交易流水号

                _auo_param.msg = "取消银联撤消交易操作";
                return -1;
            }


            // Same padding rule as the other methods: CashNo and OperNo may each be at most 8
            // characters.
            strCashno = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            strOperno = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            Decimal amoutpho;
            amoutpho = Convert.ToInt32(_auo_param.SaleMoney * 100);
            strAmount =amoutpho.ToString("000000000000");
            // Left-pads the serial number with zeros to 6 characters, so "123" becomes "000123".
            // More than 6 characters makes the count negative and throws outside the try block.
            strSerialno = new string('0', 6 - kmd.OrgSerialNo.Length)+ kmd.OrgSerialNo;
            {
                // Same 636-character layout as the balance request. The chosen transaction code
                // takes the 2-character slot, and the padded serial fills the 6-character field
                // that follows the blank 8 and 12 fields.
                strtemp = strCashno  +  strOperno + strRetdata + strAmount + new string(' ',8)+ new string(' ', 12)
                    + strSerialno + new string(' ' ,6) + new string(' ' ,6)  
                    + new string(' ',8)+ new string(' ',2) + new string(' ',2) + new string(' ',12) + new string(' ',37)+ new string(' ',104)
                     + "000"+ new string(' ', 20) + new string(' ', 50) + new string(' ', 300) + new string(' ', 30) ;



                try
                {
                    Km_Log.WriteLog("UnionPay", "e9.UnionPay_Recall 传入参数:" + strtemp);
                    ret = BankTrans(strtemp, strRecv);
                    Km_Log.WriteLog("UnionPay", "e9.UnionPay_Recall 传出参数:" + strRecv.ToString());
                    // Only a "00" prefix counts as success; any other code takes the failure
                    // branch and its description at offset 127.
                    if (strRecv.ToString().Substring(0, 2) != "00")
                    {
                        Km_Log.WriteLog("UnionPay", "e9.UnionPay_Recall 撤销交易失败：[" + strRecv.ToString().Substring(0, 2) + "],描述" +
                            strRecv.ToString().Substring(127, 50) + "!---[" + ret.ToString() + "]传入参数: trans = 01,amount = " + strAmount + ",posid = " + strCashno + ",operid = " + strOperno + ",param = " + strSerialno);
                        _auo_param.msg = "撤销交易失败!" + strRecv.ToString().Substring(127, 50);
                        // Sets the value returned at Label_End to -1.
                        amoutpho = -1;
                        goto Label_End;
                    }


                    
                        // The native return code is logged together with the success message.
                        Km_Log.WriteLog("UnionPay", string.Concat( "撤销交易成功!---["+ ret.ToString()+ "]"));

                }
                catch (Exception ex)
                {

                    // Exception text goes into both the log and msg, and the method returns -1.
                    string strmsg = "e9.UnionPay_Recall  返回撤消数据异常:" + ex.Message.ToString();
                    Km_Log.WriteLog("UnionPay", strmsg);
                    _auo_param.msg = "提示:" + strmsg;
                    amoutpho = -1;
                    goto Label_End;
                }

            }



            // The slip file is expected under AppDir. If it is missing, this is only logged:
            // PrintFile is still set, and the method still reports success and returns 1.
            strPrintfile = auo_param.AppDir + "\\P_TackSingle.txt";
            if (!File.Exists(strPrintfile))
            {
                Km_Log.WriteLog("UnionPay", "打印文件" + strPrintfile + "不存在!");
            }

            _auo_param.PrintFile = strPrintfile;
            _auo_param.msg = "撤销交易完成!";
            return 1;
        // Reached only by the goto jumps after amoutpho has been set to -1.
        Label_End:
            return (int)amoutpho;


        }

        /// <summary>
        /// Sends code 04 with serial "000000" and shows no dialog. On success it points PrintFile
        /// at the same slip file as the other operations.
        /// </summary>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param) //重打印上一笔交易凭证
        {
            _auo_param = auo_param;


            if (!File.Exists("MisPos.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }

            // ret receives the native return code, which is used only in log lines.
            int ret = 0;
            string strtemp, strCashno,strOperno, strAmount,strSerialno, strPrintfile;

            StringBuilder strRecv = new System.Text.StringBuilder(1024);
            Decimal amoutpho;



            // CashNo and OperNo must each be at most 8 characters, or the space count goes
            // negative and new string throws.
            strCashno = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            strOperno = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            amoutpho = Convert.ToInt32(_auo_param.SaleMoney * 100);
             strAmount = amoutpho.ToString("000000000000");
            // Six zeros fill the 6-character serial field exactly, so no padding is needed.
            strSerialno = "000000" ;


            //data_pos：8+8+2+12+8+12+6+6+6+8+2+2+12+37+104+3+20+50+300+30
 
   

            strtemp = strCashno +  strOperno + "04" + strAmount + new string(' ', 8) + new string(' ', 12) +
                          strSerialno + new string(' ', 6) + new string(' ', 6)
                          + new string(' ', 8) + new string(' ', 2) + new string(' ', 2) + new string(' ', 12) + new string(' ', 37) + new string(' ', 104)
                          + "000" + new string(' ', 20) + new string(' ', 50) + new string(' ', 300) + new string(' ', 30);




            try
            {


                Km_Log.WriteLog("UnionPay", "e9.UnionPay_Reprint 传入参数:" + strtemp);
                // The reply is parsed by fixed offsets exactly as in the other operations.
                ret = BankTrans(strtemp, strRecv);
                Km_Log.WriteLog("UnionPay", "e9.UnionPay_Reprint 传出参数:" + strRecv.ToString());
                if (strRecv.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "e9.UnionPay_Reprint 重打印失败：[" + strRecv.ToString().Substring(0, 2) + "],描述" +
                         strRecv.ToString().Substring(127, 50) + "!---[" + ret.ToString() + "]传入参数: trans = 04,param = " + strSerialno + ",posid = " + strCashno + ",operid = " + strOperno);
                    //注：为上一笔交易的流水,写"000000"表示取上一笔交易的流水
                    
                    _auo_param.msg = "重打印失败!" + strRecv.ToString().Substring(127, 50);
                    // Sets the value returned at Label_End to -1.
                    amoutpho = -1;
                    goto Label_End;
                }


            
                    Km_Log.WriteLog("UnionPay", string.Concat("重打印成功!---[" + ret.ToString() + "]"));
            }
            catch (Exception ex)
            {
                string strmsg = "e9.UnionPay_Reprint  返回重打印数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", strmsg);
                _auo_param.msg = "提示:" + strmsg;
                amoutpho = -1;
                goto Label_End;
            }

            // As elsewhere, a missing slip file is only logged and success is still returned.
            strPrintfile = auo_param.AppDir + "\\P_TackSingle.txt";
            if (!File.Exists(strPrintfile))
            {
                Km_Log.WriteLog("UnionPay", "打印文件" + strPrintfile + "不存在!");
            }
            _auo_param.PrintFile = strPrintfile;
            _auo_param.msg = "重打印完成!";
            return 1;

        // Reached only by the goto jumps after amoutpho has been set to -1.
        Label_End:
            return (int)amoutpho;



        }

        /// <summary>
        /// Reprints a chosen transaction: it asks for the original serial number through
        /// Km_UnionRetMemoBankForm_new, then sends code 04 with that number in the 6-character
        /// serial field.
        /// </summary>
        public override int UnionPay_Reprint_Anyone(Km_UnionPayParm auo_param) //任意一笔交易凭证
        {
            _auo_param = auo_param;
            if (!File.Exists("MisPos.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }

            int ret = 0;
            string strtemp, strCashno, strOperno, strAmount, strOrgtcode , strPrintfile;
            StringBuilder strRecv = new System.Text.StringBuilder(1024);
            Decimal amoutpho;

            // Repeats the assignment made at the top of the method; both refer to the same object.
            _auo_param = auo_param;

           

            // RetType tells the entry form which operation it serves and is cleared once the form
            // closes.
            _auo_param.RetType = "重打印";
            Km_UnionRetMemoBankForm_new kmd = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_6/");
            kmd.ShowDialog();
            _auo_param.RetType = "";

            // An empty Returns means the entry was cancelled, so the method stops with -1 before
            // building a request.
            if (kmd.Returns == "")  
            {
                _auo_param.msg = "取消银联重打印交易操作";
                return -1;
            }

            // OrgSerialNo is placed into the request as entered, so its length determines the
            // offset of every field after it.
            strOrgtcode = kmd.OrgSerialNo;
            strCashno = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            strOperno = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            
            amoutpho = Convert.ToInt32(_auo_param.SaleMoney * 100);
            strAmount =amoutpho.ToString("000000000000");


            //data_pos：8+8+2+12+8+12+6+6+6+8+2+2+12+37+104+3+20+50+300+30



            strtemp = strCashno +  strOperno + "04"  + strAmount + new string(' ', 8) + new string(' ', 12) +
                          strOrgtcode + new string(' ', 6) + new string(' ', 6)
                          + new string(' ', 8) + new string(' ', 2) + new string(' ', 2) + new string(' ', 12) + new string(' ', 37) + new string(' ', 104)
                          + "000" + new string(' ', 20) + new string(' ', 50) + new string(' ', 300) + new string(' ', 30);



            try
            {

                
                Km_Log.WriteLog("UnionPay", "e9.UnionPay_Reprint_Anyone 传入参数:" + strtemp);  //重打印任意一笔交易【只能重打交易凭证】
                // The native call blocks until the terminal replies; strRecv then holds the reply
                // text.
                ret = BankTrans(strtemp, strRecv);
                Km_Log.WriteLog("UnionPay", "e9.UnionPay_Reprint_Anyone 传出参数:" + strRecv.ToString());
                // Same success test as the other operations: the first two reply characters must
                // be "00".
                if (strRecv.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "e9.UnionPay_Reprint_Anyone 重打印失败：[" + strRecv.ToString().Substring(0, 2) + "],描述" +
                        strRecv.ToString().Substring(127, 50) + "!---[" + ret.ToString() + "]传入参数: trans = 04,param = " + strOrgtcode + ",posid = " + strCashno + ",operid = " + strOperno);
                    _auo_param.msg = "重打印失败!" + strRecv.ToString().Substring(127, 50);
                    // Sets the value returned at Label_End to -1.
                    amoutpho = -1;
                    goto Label_End;
                }

           

 
                        Km_Log.WriteLog("UnionPay", string.Concat( "重打印成功!---["+ ret.ToString()+ "]"));
             

            }
            catch (Exception ex)
            {
                string strmsg = "e9.UnionPay_Reprint_Anyone 返回重打印数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", strmsg);
                _auo_param.msg = "提示:" + strmsg;
                amoutpho = -1;
                goto Label_End;
            }
            // PrintFile is set even when the slip file does not exist; the missing file is only
            // logged.
            strPrintfile = auo_param.AppDir + "\\P_TackSingle.txt";
            if (!File.Exists(strPrintfile))
            {
                Km_Log.WriteLog("UnionPay", "打印文件" + strPrintfile + "不存在!");
            }
            _auo_param.PrintFile = strPrintfile;
            _auo_param.msg = "重打印完成!";
            return 1;

        // Reached only by the goto jumps after amoutpho has been set to -1.
        Label_End:
            return (int)amoutpho;



        }



        //UnionPay_Return
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {

            // Asks first whether this is a void or a return. A void is passed unchanged to
            // UnionPay_Recall. Otherwise it picks a return kind (scan-code 62, installment 17, or
            // card 02), collects the original reference data or scanned code, sends the request
            // and on success copies the card number into CardNo.
            _auo_param = auo_param;
       
            if (!File.Exists("MisPos.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }

            int ret = 0;
       string strtemp, strCashno, strOperno, strAmount, strRetNo, strPrintfile = "";
            string strChangeType = "";
            string strCheckCoding = "";//授权码
            StringBuilder strRecv = new System.Text.StringBuilder(1024);
            string strRetdata = "";
            // amoutxh is only the failure return value; it starts at 0 but every jump to Label_End
            // sets it to -1 first.
            Decimal amoutxh = 0.00M;

       
            // Km_UnionRetTypeSelect returns the caption of the chosen kind; an empty string means
            // the user cancelled.
            Km_UnionRetTypeSelect km_Sale = new Km_UnionRetTypeSelect();        
            km_Sale.ShowDialog();
            string typedata = km_Sale.Returns;
           
            if(typedata == "")
            {
                _auo_param.msg = "取消交易选择";
                return -1;
            }

            if(typedata=="撤消交易")
            {
               // UnionPay_Recall runs its own DLL check and dialogs, and its 1 or -1 result is
               // returned unchanged.
               return  UnionPay_Recall( auo_param);
            }
            
            // int.Parse throws on a non-numeric MobilePay, and this happens outside any try block.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {//有扫码功能
                _auo_param.RetType = "退货";
                Km_UnionPayway2 km_ShowPayway = new Km_UnionPayway2(_auo_param);
                km_ShowPayway.ShowDialog();
                _auo_param.RetType = "";
                strChangeType = km_ShowPayway.Returns;
                if (strChangeType == "")
                {//取消操作                   
                    _auo_param.msg = "取消退货交易方式选择！";
                    Km_Log.WriteLog("UnionPay", "e9.UnionPay_Return 取消退货交易方式选择");
                    return -1;
                }

            }

            // The scan-code return uses code 62. The scanned value from the "W1" dialog is kept in
            // strPrintfile and later fills the 300-character field, while the 8- and 12-character
            // fields after the amount stay blank.
            if (strChangeType == "聚合支付(F2)")
            { strRetdata = "62";
                //扫描输入
                Km_UnionPaywayInfo kmAsd = new Km_UnionPaywayInfo("W1");
                kmAsd.ShowDialog();
                strPrintfile = kmAsd.Returns;

                // Twelve spaces keep the reference field at its full width, because no reference
                // number is entered on this path.
                strRetNo = new string(' ', 12);
                strCheckCoding = new string(' ', 8);
                
            }
            else
            {
                // Code 17 is for the installment return; any other caption, including the empty
                // choice when MobilePay is below 2, falls back to 02.
                if(strChangeType == "分期退货(F5)")
                {
                strRetdata = "17";
                }
                else
                {
                    strRetdata = "02";
                }

            _auo_param.RetType = "退货";

            // The entry form is given labels with lengths 12 and 8; its OrgSerialNo and OrgAuthId
            // results are read below.
            Km_UnionRetMemoBankForm_new km_Input = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易参考号_12/原交易日期_8/"); 
            km_Input.ShowDialog();
            _auo_param.RetType = "";

            if (km_Input.Returns == "")
            {
                //未输入参考号

                _auo_param.msg = "取消银联退货交易操作";
                 return -1;
           }


                // strRetNo and strCheckCoding are concatenated without padding, so their lengths
                // set the offsets of every later field. The auth value fills the 8-character slot
                // and the reference fills the 12-character slot after the amount.
                strRetNo = km_Input.OrgSerialNo;
            strCheckCoding = km_Input.OrgAuthId;

            }




            strCashno = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            strOperno = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            Decimal amoutpho;
            // Converts SaleMoney to double before scaling to cents; the result is still rounded by
            // Convert.ToInt32.
            amoutpho = Convert.ToInt32(Convert.ToDouble(_auo_param.SaleMoney) * 100);
            strAmount = amoutpho.ToString("000000000000");


            {
                // Unlike the other requests, the 8 and 12 fields after the amount carry
                // strCheckCoding and strRetNo, and the 6-character serial field is blank. The 300
                // field holds strPrintfile padded with spaces, which is empty on the card path and
                // the scanned code on the F2 path.
                strtemp = strCashno + strOperno +  strRetdata + strAmount + strCheckCoding + strRetNo
                              + new string(' ', 6) + new string(' ', 6) + new string(' ', 6) + new string(' ', 8)
                              + new string(' ', 2) + new string(' ', 2) + new string(' ', 12) + new string(' ', 37) + new string(' ', 104)
                               + "000" + new string(' ', 20) + new string(' ', 50) +strPrintfile+ new string(' ', (300-strPrintfile.Length)) + new string(' ', 30);

                

                try
                {

                    Km_Log.WriteLog("UnionPay", "e9.UnionPay_Return 传入参数:" + strtemp);
                    ret = BankTrans(strtemp, strRecv);
                    Km_Log.WriteLog("UnionPay", "e9.UnionPay_Return 传出参数:" + strRecv.ToString());
                    // A non-"00" code also logs the request values that identify the attempt.
                    if (strRecv.ToString().Substring(0, 2) != "00")
                    {

                        Km_Log.WriteLog("UnionPay", "e9.UnionPay_Return 退货交易失败：[" + strRecv.ToString().Substring(0, 2) + "],描述" +
                            strRecv.ToString().Substring(127, 50) + "!---[" + ret.ToString() + "]传入参数: trans = 02,amount = " + strAmount + ",posid = " + strCashno + ",operid = " + strOperno);
                        _auo_param.msg = "退货失败!" + strRecv.ToString().Substring(127, 50);
                        // Sets the value returned at Label_End to -1.
                        amoutxh = -1;
                        goto Label_End;
                    }


                    Km_Log.WriteLog("UnionPay", string.Concat("退货成功!---[" + ret.ToString() + "]"));
                    // The card number is the 20 characters starting at reply offset 6. The outer
                    // Substring(6, 36) needs a reply of at least 42 characters; a shorter reply
                    // throws into the catch, which returns -1.
                    _auo_param.CardNo = strRecv.ToString().Substring(6, 36).Substring(0, 20);



                }
                catch (Exception ex)
                {
                    string strmsg = "e9.UnionPay_Return 返回退货数据异常:" + ex.Message.ToString();
                    Km_Log.WriteLog("UnionPay", strmsg);
                    _auo_param.msg = "提示:" + strmsg;
                    amoutxh = -1;
                    goto Label_End;
                }

                }


                // strPrintfile is reused here for the slip path, replacing the scanned code it
                // held for the request.
                strPrintfile = auo_param.AppDir + "\\P_TackSingle.txt";
                if (!File.Exists(strPrintfile))
                {
                    Km_Log.WriteLog("UnionPay", "打印文件" + strPrintfile + "不存在!");
                }
                _auo_param.PrintFile = strPrintfile;
                _auo_param.msg = "退货完成!";
                return 1;
            // Reached only by the goto jumps after amoutxh has been set to -1.
            Label_End:

            return (int)amoutxh;
        }


         public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
        // Builds one of eight request variants from the chosen payment way: codes 60, 14, 18, 90,
        // 95, 96 and 97, or 00 as the fallback. Each branch logs its own request, and then one
        // shared block calls BankTrans, checks the reply, stores the card number and sets the slip
        // file.
        _auo_param = auo_param;


            if (!File.Exists("MisPos.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }

            int ret = 0;
            // strPrintfile starts empty, so variants without a scan dialog pad the 300-character
            // field entirely with spaces.
            string strtemp,strCashno,strOperno,strAmount,strPrintfile = "";

            string strChangeType = "";//输入交易方式标志

           // Code 00 is the plain card sale, which is used whenever no other branch matches.
           string strMethods = "00";
            
            StringBuilder strRecv = new System.Text.StringBuilder(1024);


            strCashno = _auo_param.CashNo + new string(' ', 8 - _auo_param.CashNo.Length);
            strOperno = _auo_param.OperNo + new string(' ', 8 - _auo_param.OperNo.Length);
            // amoutpho is an int here and also serves as the -1 failure return value.
            int amoutpho = Convert.ToInt32(auo_param.SaleMoney * 100);

            strAmount = amoutpho.ToString("000000000000");

            // Without scan support (MobilePay below 2) no dialog is shown, strChangeType stays
            // empty and the sale falls through to code 00.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {//有扫码功能
                _auo_param.RetType = "消费";
                Km_UnionPayway2 km_ShowPayway = new Km_UnionPayway2(_auo_param);
                km_ShowPayway.ShowDialog();
                _auo_param.RetType = "";
                strChangeType = km_ShowPayway.Returns;
                if (strChangeType == "")
                {//取消操作                   
                    _auo_param.msg = "取消消费交易方式选择！";
                    Km_Log.WriteLog("UnionPay", "e9.UnionPay_Sale 取消消费交易方式选择");
                    return -1;
                }

            }



            // Scan-code sale, code 60: the scanned code goes into the 300-character field, padded
            // with spaces.
            if (strChangeType == "聚合支付(F2)")
            {
                strMethods = "60";
                Km_UnionPaywayInfo kmAD = new Km_UnionPaywayInfo("");
                kmAD.ShowDialog();
                // The scanned value is stored before the emptiness test; an empty value cancels
                // the sale.
                strPrintfile = kmAD.Returns;

                if (kmAD.Returns == "")
                {//没有数据

                    _auo_param.msg = "取消微信支付宝消费交易操作";
                    return -1;
                }

                strtemp = strCashno  + strOperno + strMethods + strAmount + new string(' ', 8) + new string(' ', 12)
                              + new string(' ', 6) + new string(' ', 6) + new string(' ', 6) + new string(' ', 8)
                             + new string(' ', 2) + new string(' ', 2) + new string(' ', 12) + new string(' ', 37)
                              + new string(' ', 104) + "000" + new string(' ', 20) + new string(' ', 50) + strPrintfile + new string(' ', (300 - strPrintfile.Length)) + new string(' ', 30);

                Km_Log.WriteLog("UnionPay", " e9.UnionPay_Sale 聚合支付传入参数:" + strtemp);
            }
            else if (strChangeType == "商场分期(F3)")
            {
                
                // Mall installment, code 14: Orgfq is right-padded to 2 characters and Orgitemno
                // to 12. They fill the 2 and 12 slots around the blank 2-character field. Longer
                // values make the padding count negative and throw outside the try block.
                strMethods = "14";
                Km_UnionPay_FenQi_Parm km_fqquery = new Km_UnionPay_FenQi_Parm(_auo_param);
                 km_fqquery.ShowDialog();
              
                if (km_fqquery.Returns == "")
                {//没有数据                  
                    _auo_param.msg = "取消商场分期操作";
                    return -1;
                }

                strtemp =  strCashno    + strOperno    +          strMethods + strAmount    + new string(' ', 8)
                            + new string(' ', 12)+ new string(' ', 6) + new string(' ', 6)
                            + new string(' ', 6)    + new string(' ', 8) + km_fqquery.Orgfq + new string(' ', 2 - km_fqquery.Orgfq.Length) + new string(' ', 2)
                            + km_fqquery.Orgitemno + new string(' ', 12 - km_fqquery.Orgitemno.Length) + new string(' ', 37) + new string(' ', 104)
                            + "000" + new string(' ', 20) + new string(' ', 50) + strPrintfile + new string(' ', (300 - strPrintfile.Length)) + new string(' ', 30);


                Km_Log.WriteLog("UnionPay", "e9.UnionPay_Sale  商场分期传入参数:" + strtemp);
            }
            else if (strChangeType == "分期额度查询(F6)")
            {


                // Code 18 (installment-limit query) needs no extra input, so its request differs
                // from the code 00 card sale only in the transaction code.
                strMethods = "18"
;


                strtemp = strCashno  + strOperno    +strMethods + strAmount    + new string(' ', 8) + new string(' ', 12)
                              + new string(' ', 6) + new string(' ', 6) + new string(' ', 6) +  new string(' ', 8)
                              + new string(' ', 2) + new string(' ', 2) + new string(' ', 12) + new string(' ', 37) + new string(' ', 104)
                               + "000" + new string(' ', 20) + new string(' ', 50)  + strPrintfile + new string(' ', (300 - strPrintfile.Length))+ new string(' ', 30);

                Km_Log.WriteLog("UnionPay", "e9.UnionPay_Sale  分期额度查询传入参数:" + strtemp);

            }

            else if (strChangeType == "银行卡优惠立减交易(F7)")
            {
                // Code 90 asks for coupon data through Km_YhqInfo. The coupon data is right-padded
                // to 50 characters and placed after the 20-character blank field; more than 50
                // characters throws.
                strMethods = "90";
                Km_YhqInfo kmYhq = new Km_YhqInfo();
             kmYhq.ShowDialog();

                if (kmYhq.Returns == "")
                {//没有数据                  
                    _auo_param.msg = "取消银行卡优惠立减交易操作";
                    return -1;
                }


                strtemp = strCashno + strOperno + strMethods + strAmount + new string(' ', 8) + new string(' ', 12)
                           + new string(' ', 6) + new string(' ', 6) + new string(' ', 6) + new string(' ', 8)
                            + new string(' ', 2) + new string(' ', 2) + new string(' ', 12) + new string(' ', 37)
                            + new string(' ', 104) + "000" + new string(' ', 20) + kmYhq.Returns + new string(' ', 50 - kmYhq.Returns.Length)
                            + strPrintfile + new string(' ', (300 - strPrintfile.Length)) + new string(' ', 30);

                Km_Log.WriteLog("UnionPay", "e9.UnionPay_Sale  传入参数:" + strtemp);
            }
            else if (strChangeType == "云闪付优惠立减交易(F8)")
            {
                // Code 95 uses the same coupon dialog and the same 50-character coupon slot as
                // code 90.
                strMethods = "95";
                Km_YhqInfo kmYhq = new Km_YhqInfo();
             kmYhq.ShowDialog();

              if (kmYhq.Returns == "")
              {//没有数据                  
                 _auo_param.msg = "取消云闪付优惠立减交易操作";
                return -1;
              }

                strtemp = strCashno + strOperno + strMethods + strAmount + new string(' ', 8) + new string(' ', 12)
                           + new string(' ', 6) + new string(' ', 6) + new string(' ', 6) + new string(' ', 8)
                            + new string(' ', 2) + new string(' ', 2) + new string(' ', 12) + new string(' ', 37)
                            + new string(' ', 104) + "000" + new string(' ', 20) + kmYhq.Returns + new string(' ', 50 - kmYhq.Returns.Length)
                            + strPrintfile + new string(' ', (300 - strPrintfile.Length)) + new string(' ', 30);

                Km_Log.WriteLog("UnionPay", "e9.UnionPay_Sale  云闪付优惠立减交易传入参数:" + strtemp);
            }

            


            else if (strChangeType == "商场分期优惠立减交易(F9)")
            {
                // Code 96 combines the installment fields of code 14 with the coupon slot of code
                // 90. Cancelling either dialog returns -1 before anything is sent.
                strMethods = "96";
                Km_UnionPay_FenQi_Parm km_fqquery = new Km_UnionPay_FenQi_Parm(_auo_param);
             km_fqquery.ShowDialog();

                if (km_fqquery.Returns == "")
                {//没有数据                  
                    _auo_param.msg = "取消商场分期优惠立减交易操作";
                    return -1;
                }

                Km_YhqInfo kmYhq = new Km_YhqInfo();
                kmYhq.ShowDialog();

                if (kmYhq.Returns == "")
                {//没有数据                  
                    _auo_param.msg = "取消商场分期优惠立减交易操作";
                    return -1;
                }


                strtemp = strCashno + strOperno + strMethods + strAmount + new string(' ', 8)
                            + new string(' ', 12) + new string(' ', 6) + new string(' ', 6)
                            + new string(' ', 6) + new string(' ', 8) + km_fqquery.Orgfq + new string(' ', 2 - km_fqquery.Orgfq.Length) + new string(' ', 2)
                            + km_fqquery.Orgitemno + new string(' ', 12 - km_fqquery.Orgitemno.Length) + new string(' ', 37) + new string(' ', 104)
                            + "000" + new string(' ', 20) + kmYhq.Returns + new string(' ', 50 - kmYhq.Returns.Length) + strPrintfile + new string(' ', (300 - strPrintfile.Length)) + new string(' ', 30);

                Km_Log.WriteLog("UnionPay", "e9.UnionPay_Sale  商场分期优惠立减交易传入参数:" + strtemp);
            }
            else if (strChangeType == "聚合支付扫码优惠立减交易(F10)")
            {
                // Code 97 combines the scanned code of code 60 with the coupon slot. It needs both
                // dialogs confirmed, checked in that order.
                strMethods = "97";

                Km_UnionPaywayInfo kmAD = new Km_UnionPaywayInfo("");
                kmAD.ShowDialog();
                strPrintfile = kmAD.Returns;

                if (kmAD.Returns == "")
                {//没有数据

                    _auo_param.msg = "取消聚合支付扫码优惠立减交易操作";
                    return -1;
                }

                Km_YhqInfo kmYhq = new Km_YhqInfo();
                kmYhq.ShowDialog();

                if (kmYhq.Returns == "")
                {//没有数据                  
                    _auo_param.msg = "取消聚合支付扫码优惠立减交易操作";
                    return -1;
                }

                strtemp = strCashno + strOperno + strMethods + strAmount + new string(' ', 8) + new string(' ', 12)
                              + new string(' ', 6) + new string(' ', 6) + new string(' ', 6) + new string(' ', 8)
                             + new string(' ', 2) + new string(' ', 2) + new string(' ', 12) + new string(' ', 37)
                              + new string(' ', 104) + "000" + new string(' ', 20) + kmYhq.Returns + new string(' ', 50 - kmYhq.Returns.Length) + strPrintfile + new string(' ', (300 - strPrintfile.Length)) + new string(' ', 30);

                Km_Log.WriteLog("UnionPay", "e9.UnionPay_Sale  聚合支付扫码优惠立减交易传入参数:" + strtemp);


               

            }



            else
            {
                // Fallback for the bank-card choice, an unrecognised caption, or no choice when
                // MobilePay is below 2.
                strMethods = "00";


                strtemp =strCashno + strOperno + strMethods  + strAmount + new string(' ', 8) + new string(' ', 12)
                            + new string(' ', 6) + new string(' ', 6) + new string(' ', 6) + new string(' ', 8)
                              + new string(' ', 2) + new string(' ', 2) + new string(' ', 12) + new string(' ', 37)
                               + new string(' ', 104) + "000" + new string(' ', 20) + new string(' ', 50) + strPrintfile + new string(' ', (300 - strPrintfile.Length)) + new string(' ', 30);


                Km_Log.WriteLog("UnionPay", "e9.UnionPay_Sale  银行卡传入参数:" + strtemp);
            }

            try
            {
                // The request was already logged inside its branch, so only the reply is logged
                // here.
                ret = BankTrans(strtemp, strRecv);
                Km_Log.WriteLog("UnionPay", "e9.UnionPay_Sale  传出参数:" + strRecv.ToString());
                // Only a "00" prefix counts as success.
                if (strRecv.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "e9.UnionPay_Sale  消费失败：[" + strRecv.ToString().Substring(0, 2) + "],描述" +
                        strRecv.ToString().Substring(127, 50) + "!---[" + ret.ToString() + "]传入参数: trans = 00,money = " + strAmount + ",posid = " + strCashno + ",operid = " + strOperno);

                    _auo_param.msg = "消费失败!" + strRecv.ToString().Substring(127, 50);
                    amoutpho = -1;
                    goto Label_End;
                }




                    Km_Log.WriteLog("UnionPay", string.Concat("消费成功!---[" + ret.ToString() + "]"));
                    // Copies the 20-character card number at reply offset 6. A reply shorter than
                    // 42 characters throws into the catch and yields -1.
                    _auo_param.CardNo = strRecv.ToString().Substring(6, 36).Substring(0, 20);

             

            }
            catch (Exception ex)
            {

                string strmsg = "e9.UnionPay_Sale  返回消费数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", strmsg);
                _auo_param.msg = "提示:" + strmsg;
                amoutpho = -1;
                goto Label_End;
            }


            // strPrintfile now switches from the scanned code to the slip path. A missing slip
            // file is only logged.
            strPrintfile = auo_param.AppDir + "\\P_TackSingle.txt";
            if (!File.Exists(strPrintfile))
            {
                Km_Log.WriteLog("UnionPay", "打印文件" + strPrintfile + "不存在!");
            }
            _auo_param.PrintFile = strPrintfile;
            _auo_param.msg = "消费完成!";
            return 1;
        // Reached only by the goto jumps after amoutpho has been set to -1.
        Label_End:
            return (int)amoutpho;


        }

        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {

            // Settlement with code 06. The amount field still carries SaleMoney in cents, and on
            // success PrintFile points at the slip file.
            _auo_param = auo_param;
         
            if (!File.Exists("MisPos.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }

            int ret = 0;
            string strtemp, strCashno, strOperno, strAmount,strPrintfile;

            StringBuilder strRecv = new System.Text.StringBuilder(1024);

            // Used only as the failure return value, and set to -1 before every jump.
            Decimal amoutjs = 0.00M;


            // Same at-most-8-characters rule for CashNo and OperNo as in the other operations.
            strCashno = auo_param.CashNo + new string(' ', 8 - auo_param.CashNo.Length);
            strOperno = auo_param.OperNo + new string(' ', 8 - auo_param.OperNo.Length);
            int amoutpho = Convert.ToInt32(auo_param.SaleMoney * 100);

            strAmount = amoutpho.ToString("000000000000");


            // All optional fields are blank, giving the 636-character layout with code 06.
            strtemp =  strCashno + strOperno + "06" + strAmount + new string(' ', 8) + new string(' ', 12)
                           + new string(' ', 6) + new string(' ', 6) + new string(' ', 6) + new string(' ', 8)
                            + new string(' ', 2) + new string(' ', 2) + new string(' ', 12) + new string(' ', 37)
                            + new string(' ', 104) + "000" + new string(' ', 20) + new string(' ', 50) + new string(' ', 300) + new string(' ', 30) ;



            try
            {

                Km_Log.WriteLog("UnionPay", "e9.UnionPay_Settle  传入参数:" + strtemp);
                ret = BankTrans(strtemp, strRecv);
                Km_Log.WriteLog("UnionPay", "e9.UnionPay_Settle  传出参数:" + strRecv.ToString());
                if (strRecv.ToString().Substring(0, 2) != "00")
                {

                    Km_Log.WriteLog("UnionPay", "e9.UnionPay_Settle  结算交易失败：[" + strRecv.ToString().Substring(0, 2) + "],描述" +
                        strRecv.ToString().Substring(127, 50) + "!---[" + ret.ToString() + "]传入参数: trans = 06,posid = " + strCashno + ",operid = " + strOperno);
                    // "\r" puts the terminal's description on its own line after the failure
                    // prefix.
                    _auo_param.msg = "结算交易失败!\r" + strRecv.ToString().Substring(127, 50);
                    amoutjs = -1;
                    goto Label_End;
                }

               
                        Km_Log.WriteLog("UnionPay", string.Concat( "e9.UnionPay_Settle 结算交易成功!---["+ ret.ToString()+ "]"));
            }
            catch (Exception ex)
            {
                string strmsg = "e9.UnionPay_Settle   返回结算数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", strmsg);
                _auo_param.msg = "提示:" + strmsg;
                amoutjs = -1;
                goto Label_End;
            }

            strPrintfile = auo_param.AppDir + "\\P_TackSingle.txt";
            if (!File.Exists(strPrintfile))
            {
                Km_Log.WriteLog("UnionPay", "打印文件" + strPrintfile + "不存在!");
            }
            // Same object as _auo_param, so callers see PrintFile either way.
            auo_param.PrintFile = strPrintfile;
            _auo_param.msg = "结算交易完成!";
            return 1;

        // Reached only by the goto jumps after amoutjs has been set to -1.
        Label_End:
            return (int)amoutjs;



        }

        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            // Sign-in with code 05. It sets only msg and returns 1 on a "00" reply; no slip file
            // or card number is involved.
            _auo_param = auo_param;
            
            if (!File.Exists("MisPos.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }

            int ret = 0;
            string strtemp, strCashno, strOperno, strAmount;

            StringBuilder strRecv = new System.Text.StringBuilder(1024);


            strCashno = auo_param.CashNo + new string(' ', 8 - auo_param.CashNo.Length);
            strOperno = auo_param.OperNo + new string(' ', 8 - auo_param.OperNo.Length);
            // The amount field is filled from SaleMoney even for sign-in, keeping the 12-digit
            // slot at full width.
            int amoutpho = Convert.ToInt32(auo_param.SaleMoney * 100);

            strAmount = amoutpho.ToString("000000000000");




            strtemp = strCashno + strOperno +"05" + strAmount + new string(' ', 8) + new string(' ', 12)
                        + new string(' ', 6) + new string(' ', 6) + new string(' ', 6) + new string(' ', 8)
                          + new string(' ', 2) + new string(' ', 2) + new string(' ', 12) + new string(' ', 37)
                           + new string(' ', 104) + "000" + new string(' ', 20) + new string(' ', 50) + new string(' ', 300) + new string(' ', 30);


            try
            {
                Km_Log.WriteLog("UnionPay", "e9.UnionPay_Signin  传入参数:" + strtemp);
                ret = BankTrans(strtemp, strRecv);
                Km_Log.WriteLog("UnionPay", "e9.UnionPay_Signin  传出参数:" + strRecv.ToString());
                // Non-"00" replies set msg from the description at offset 127 and return -1.
                if (strRecv.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "e9.UnionPay_Settle  签到失败：[" + strRecv.ToString().Substring(0, 2) + "],描述" +
                        strRecv.ToString().Substring(127, 50) + "!---[" + ret.ToString() + "]传入参数: trans = 05,posid = " + strCashno + ",operid = " + strOperno);
                    _auo_param.msg = "签到失败!" + strRecv.ToString().Substring(127, 50);
                    // Sets the value returned at Label_End to -1.
                    amoutpho = -1;
                    goto Label_End;
                }

                    Km_Log.WriteLog("UnionPay", "签到交易成功!---[" + ret.ToString() + "]");
            }
            catch (Exception ex)
            {
                string strmsg = "e9.UnionPay_Signin   返回签到数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", strmsg);
                _auo_param.msg = "提示:" + strmsg;
                amoutpho = -1;
                goto Label_End;
            }

            // Success returns 1 directly, without touching PrintFile.
            _auo_param.msg = "签到成功！";
            return 1;

        // Reached only by the goto jumps after amoutpho has been set to -1.
        Label_End:
            return (int)amoutpho;



        }


        public override int UnionPay_Search_Sale(Km_UnionPayParm auo_param)
        {
            // Queries scan-payment orders and is available only when MobilePay is 2 or more;
            // otherwise it returns -1 without sending anything. The selected query code (64, 66 or
            // 72) goes into the transaction-code slot, and on success PrintFile points at the slip
            // file.
            _auo_param = auo_param;
           
            if (!File.Exists("MisPos.dll"))
            {
                _auo_param.msg = "目录下未找到动态库文件MisPos.dll!";
                return -1;
            }

            int ret = 0;
            string strtemp = "", strCashno, strOperno;

            StringBuilder strRecv = new System.Text.StringBuilder(1024);

            // Default code, replaced by the selection below before any request is built.
            string strtemptype = "00";

            string strAmount, strPrintfile, strtemps;


            strCashno =auo_param.CashNo    + new string(' ', 8 - auo_param.CashNo.Length); ;
            strOperno =auo_param.OperNo + new string(' ', 8 - auo_param.OperNo.Length); ;
            int amoutpho = Convert.ToInt32(auo_param.SaleMoney * 100);

            strAmount = amoutpho.ToString("000000000000");
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {//有扫码功能
                // strReturn carries the chosen query code; null or empty means the user cancelled.
                Km_UnionSearchSaleSelect km_Sale = new Km_UnionSearchSaleSelect();
                km_Sale.ShowDialog();
                strtemps = km_Sale.strReturn;
                if (string.IsNullOrEmpty(strtemps))
                {
                    _auo_param.msg = "取消订单查询操作";
                    return -1;
                }
                strtemptype = strtemps;
                // Code 64 needs a scanned order code from the "N1" dialog. The scanned code fills
                // the 300-character field, padded with spaces.
                if (strtemptype == "64")
                { //单笔聚合支付异常订单查询
                    Km_UnionPaywayInfo kmAsd = new Km_UnionPaywayInfo("N1");
                    kmAsd.ShowDialog();
                    strPrintfile = kmAsd.Returns;

                    if (kmAsd.Returns == "")
                    {//没有数据

                        _auo_param.msg = "取消单笔聚合支付异常订单查询操作";
                        return -1;
                    }

                    strtemp = strCashno + strOperno +strtemptype + strAmount + new string(' ', 8) + new string(' ', 12)
                                  + new string(' ', 6) + new string(' ', 6) + new string(' ', 6) + new string(' ', 8)
                                  + new string(' ', 2) + new string(' ', 2) + new string(' ', 12) + new string(' ', 37)
                                  + new string(' ', 104) + "000" + new string(' ', 20) + new string(' ', 50) + strPrintfile + new string(' ', (300 - strPrintfile.Length)) + new string(' ', 30);

                    


                }
                else if (strtemptype == "66")
                {//聚合支付当日订单查询

                    // Recomputes the same padded numbers and amount as above from unchanged
                    // inputs, so the values are identical. The 300-character field stays blank for
                    // code 66.
                    strCashno = auo_param.CashNo + new string(' ', 8 - auo_param.CashNo.Length); ;
                    strOperno = auo_param.OperNo + new string(' ', 8 - auo_param.OperNo.Length); ;
                    amoutpho = Convert.ToInt32(auo_param.SaleMoney * 100);

                    strAmount = amoutpho.ToString("000000000000");

                     strtemp = strCashno + strOperno + strtemptype + strAmount + new string(' ', 8) + new string(' ', 12)
                                  + new string(' ', 6) + new string(' ', 6) + new string(' ', 6) + new string(' ', 8)
                                  + new string(' ', 2) + new string(' ', 2) + new string(' ', 12) + new string(' ', 37)
                                  + new string(' ', 104) + "000" + new string(' ', 20) + new string(' ', 50) + new string(' ', 300) + new string(' ', 30);


                  
                }
                else if (strtemptype == "72")
                {//聚合支付历史订单查询

                    // Code 72 builds the same blank-field request as code 66, differing only in
                    // the transaction code.
                    strCashno = auo_param.CashNo + new string(' ', 8 - auo_param.CashNo.Length); ;
                    strOperno = auo_param.OperNo + new string(' ', 8 - auo_param.OperNo.Length); ;
                    amoutpho = Convert.ToInt32(auo_param.SaleMoney * 100);

                    strAmount = amoutpho.ToString("000000000000");

                     strtemp = strCashno + strOperno + strtemptype + strAmount + new string(' ', 8) + new string(' ', 12)
                                  + new string(' ', 6) + new string(' ', 6) + new string(' ', 6) + new string(' ', 8)
                                  + new string(' ', 2) + new string(' ', 2) + new string(' ', 12) + new string(' ', 37)
                                  + new string(' ', 104) + "000" + new string(' ', 20) + new string(' ', 50) + new string(' ', 300) + new string(' ', 30);


                   
                }

                


            }
            else
            {
                // Reached when MobilePay is below 2; no dialog or native call happens.
                _auo_param.msg = "尚未开通聚合支付，无法执行单笔聚合支付异常订单查询操作";
                return -1;


            }


            try
            {
                Km_Log.WriteLog("UnionPay", "e9.UnionPay_Search_sale 传入参数:" + strtemp);
                // strtemp holds whichever request the selected branch built.
                ret = BankTrans(strtemp, strRecv);
                Km_Log.WriteLog("UnionPay", "e9.UnionPay_Search_sale 传出参数:" + strRecv.ToString());

                // Only a "00" prefix counts as success; the description again comes from offset
                // 127.
                if (strRecv.ToString().Substring(0, 2) != "00")
                {
                    Km_Log.WriteLog("UnionPay", "e9.UnionPay_Search_sale 单笔聚合支付异常订单查询失败：[" + strRecv.ToString().Substring(0, 2) + "],描述" +
                        strRecv.ToString().Substring(127, 50) + "!---[" + ret.ToString() + "]传入参数: trans = 64,posid = " + strCashno + ",operid = " + strOperno );
                    _auo_param.msg = "单笔聚合支付异常订单查询失败!" + strRecv.ToString().Substring(127, 50);
                    // Sets the value returned at Label_End to -1.
                    amoutpho = -1;
                       goto Label_End;

                }

                    Km_Log.WriteLog("UnionPay", "单笔聚合支付异常订单查询成功!---[" + ret.ToString() + "]");

            }
            catch (Exception ex)
            {
                string strmsg = "e9.UnionPay_Search_sale  返回查询交易数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", strmsg);
                _auo_param.msg = "提示:" + strmsg;
                amoutpho = -1;
                goto Label_End;
            }


            // As in the other operations, a missing slip file is only logged and success is still
            // reported.
            strPrintfile = auo_param.AppDir + "\\P_TackSingle.txt";
            if (!File.Exists(strPrintfile))
            {
                Km_Log.WriteLog("UnionPay", "打印文件" + strPrintfile + "不存在!");
            }
            auo_param.PrintFile = strPrintfile;
            _auo_param.msg = "单笔聚合支付异常订单查询完成!";


            return 1;
        // amoutpho is already an int here and holds -1 whenever this label is reached.
        Label_End:
            return amoutpho;



        }



    }



}
