/*
 * Runs card and scan-code payment transactions through the native ScanPayMain entry point of
 * ScanPaySoftPos.dll, with one override of Km_UnionPayClass for each kind: sale, return, sign-in,
 * reprint, settlement, void and balance query. Each method first stores the caller's
 * Km_UnionPayParm in _auo_param and checks that the library file exists. Some methods then open
 * modal dialogs to collect original-transaction data. Each builds one fixed-width, space-separated
 * request string and passes it with a 750-character response buffer. Success is read only from the
 * reply text, and results come back through msg and PrintFile, with 1 returned on success and -1
 * on cancel, decline or a caught exception.
 */
namespace talmenex.Km_UnionPayAll {
   using System;
   using System.IO;
   using System.Text;

   public class Km_UnionPayht1 : Km_UnionPayClass {
      /// <summary>
      /// Label for this adapter: a code before the colon, a description after it, and after the
      /// asterisk the class name itself.
      /// </summary>
      public static string UnionType = "HT1:MIS银行机扫码支付接口*Km_UnionPayht1";
      public static string writeflow = "0";
      /// <summary>
      /// Parameter object of the call in progress. Every public method overwrites it before doing
      /// anything else, and UnionPay_Return hands it on to UnionPay_Recall, so status and receipt
      /// path are written through it.
      /// </summary>
      private Km_UnionPayParm _auo_param;

      /// <summary>
      /// 联迪机封装码主函数
      /// </summary>
      /// <param name="request">请求报文格式</param>
      /// <param name="response">返回报文格式</param>
      /// <returns>成功0，失败-1</returns>
      [System.Runtime.InteropServices.DllImport("c:\\AllPaySoftpos\\SoftPosAllPay.dll")]
      private static extern int AllPaySoftposMain(StringBuilder request, StringBuilder response);

      /// <summary>
      /// 联迪机扫码支付主函数
      /// </summary>
      /// <param name="request">请求报文格式</param>
      /// <param name="response">返回报文格式</param>
      /// <returns>成功0，失败-1</returns>
      [System.Runtime.InteropServices.DllImport("c:\\AllPaySoftpos\\ScanPaySoftPos.dll")]
      private static extern int ScanPayMain(StringBuilder request, StringBuilder response);

      // 00:消费
      public override int UnionPay_Sale(Km_UnionPayParm auo_param) {
         // The library, and the receipt file it leaves, are both looked up under this fixed
         // folder, the same folder as the absolute path in the DllImport attributes.
         string sDLLPath = "c:\\AllPaySoftpos";
         string sPayMethod;
         // Stays empty unless the F2 branch fills it. Its length decides how many spaces pad the
         // 30-character QR amount field.
         string sAmount = "";

         _auo_param = auo_param;

         // The native library is loaded only on the first ScanPayMain call. Checking the file
         // first lets a missing install end in -1 with a readable message instead of a load
         // failure.
         if (!File.Exists(sDLLPath + "\\ScanPaySoftPos.dll")) {
            _auo_param.msg = sDLLPath + "目录下未找到动态库文件ScanPaySoftPos.dll!";
            return -1;
         }

         // Bank card is the default method; only the F2 choice below changes it.
         sPayMethod = "1"; //0-微信 1-银行卡刷卡 2-支付宝 3-微信支付宝(F2)

         // MobilePay must parse as an integer: int.Parse throws outside the try block, so a
         // non-numeric value reaches the caller rather than becoming -1. Values below 2 skip the
         // payment-way dialog entirely.
         if (int.Parse(_auo_param.MobilePay) >= 2) {  //不含微信支付宝手机支付
            Km_UnionPayway payway = new Km_UnionPayway(_auo_param);
            // Modal: execution waits here until the operator closes the dialog, then its Returns
            // text is compared.
            payway.ShowDialog();

            // Any other result from the dialog, including simply closing it, keeps method "1".
            if (payway.Returns == "微信支付宝(F2)") {
               // With the method left empty, only its separator space is written into that
               // position.
               sPayMethod = "";
               Km_UnionPaywayInfo paywayinfo = new Km_UnionPaywayInfo("W");
               paywayinfo.ShowDialog();
               // The typed QR amount is sent as text in the 30-wide field. More than 30 characters
               // makes the padding count negative, and new String then throws before the try
               // block.
               sAmount = paywayinfo.Returns;

               // Whitespace-only input is treated as a cancel.
               if (sAmount.Trim() == "") {
                  _auo_param.msg ="取消银联消费交易操作";
                  return -1;
               }
            }
         }

         // Amount in cents as 12 zero-padded digits: 12.34 gives 1234 and then "000000001234".
         // Convert.ToInt32 rounds rather than truncates, so 0.29 * 100, which is
         // 28.999999999999996 as a double, still becomes 29. More than int.MaxValue cents
         // (21474836.47) throws OverflowException here, outside the try.
         string mamount = Convert.ToInt32(_auo_param.SaleMoney * 100d).ToString("000000000000");

         // Layout, each field followed by one space: CashNo 8, OperNo 6, type code 2, amount 12,
         // authorisation 8, voucher 6, reserved 12, pay method, QR amount 30, "000", extension
         // 300. Values are padded on the right. A value longer than its width makes new String
         // throw ArgumentOutOfRangeException before the try, so the exception reaches the caller.
         System.Text.StringBuilder msg_req = new System.Text.StringBuilder(
            _auo_param.CashNo + new String(' ', 8 - _auo_param.CashNo.Length) + new String(' ', 1) + //操作员号 8位 _auo_param.OperNo 不足8位，后补空格
            _auo_param.OperNo + new String(' ', 6 - _auo_param.OperNo.Length) + new String(' ', 1) +//销售小票号 6位 _auo_param.PosNo 不足6位，后补空格
                                                                                                     //业务类型 2位 00--消费 02---退货 03---签到 04---重打印 05--银行签到 06--银行结账 01--撤消 （C--扫码支付修改：00--扫码扣款 01--扫码撤消 02--扫码退货）
            "00" + new String(' ', 1) +
            mamount + new String(' ', 1) +//12+1位 金额不足12位，前补0;小数点自行去掉，默认保留两位小数

            new String(' ', 8) + new String(' ', 1) + //8+1位 7-新的参考号  8-授权号

            new String(' ', 6) + new String(' ', 1) + //6+1 原交易凭证号 退货必填

            new String(' ', 12) + new String(' ', 1) + //12+1位 预留

            sPayMethod + new String(' ', 1) + sAmount + new String(' ', 30 - sAmount.Length) + new String(' ', 1) +
                    // 支付方式 1-银行卡 0-二维码 F1-微信支付 F2-微信支付宝  1+1位 二维码支付金额输入框（支付方式为F2时） 默认30个空格 + 1个空格

            "000" + new String(' ', 1) +//3+1位 动态库多余传参

            new String(' ', 300) + new String(' ', 1) //300+1位 扩展使用  格式:key-value,key-value
         );
         // The capacity is the buffer size the P/Invoke marshaller gives the native code, so the
         // reply must fit in 750 characters.
         System.Text.StringBuilder msg_resp = new System.Text.StringBuilder(750);

         // Assigned on the success path and in the catch; the early returns bypass it.
         int value;
         // Only the native call and the reading of its reply are guarded. The request building
         // above can still throw to the caller.
         try {

            // The full request, operator fields included, is logged before the call so it can be
            // matched with the reply.
            Km_Log.WriteLog("UnionPay", "HT1.UnionPay_Sale 传入参数：" + msg_req.ToString(), null);

            // The int returned by ScanPayMain is not read; the outcome is judged only from the
            // response text.
            ScanPayMain(msg_req, msg_resp);

            Km_Log.WriteLog("UnionPay", "HT1.UnionPay_Sale 传出参数：" + msg_resp.ToString(), null);
            // Reply layout used here and below: the response code is in characters 0 and 1, and a
            // 40-character message starts at index 13. A reply shorter than 53 characters makes
            // Substring throw, which the catch turns into -1.
            Km_Log.WriteLog("UnionPay", "响应码：" + msg_resp.ToString().Substring(0, 2) + " 返回信息:" + msg_resp.ToString().Substring(13, 40), null);
            // Anything other than "00" is a failure: the receipt lookup is skipped and msg carries
            // the library's message.
            if (msg_resp.ToString().Substring(0, 2) != "00") {
               _auo_param.msg = "消费失败:" + msg_resp.ToString().Substring(13, 40);
               return -1;
            }

            // PrintFile is set only when the receipt file exists; otherwise it keeps whatever
            // value it already had.
            string sSourcePath = sDLLPath + "\\scanreceipt.txt";
            if (File.Exists(sSourcePath)) {
               _auo_param.PrintFile = sSourcePath;
            }

            Km_Log.WriteLog("UnionPay", "消费完成!", null);
            _auo_param.msg = "消费完成!";
            // Success is reported as 1.
            value = 1;
         } catch (System.Exception ex) {
            // The exception text goes to both the log and msg, with a prompt prefix for display.
            string errorMsg = "UnionPay_Sale 返回数据：异常:" + ex.Message.ToString();
            Km_Log.WriteLog("UnionPay", errorMsg, null);
            _auo_param.msg = "提示:" + errorMsg;
            value = -1;
         }

         return value;
      }

      // 02:退货
      public override int UnionPay_Return(Km_UnionPayParm auo_param) {
         string sDLLPath = "c:\\AllPaySoftpos";
         _auo_param = auo_param;

         // The operator first picks between a void and a return. A void is handed entirely to
         // UnionPay_Recall, which runs its own library check and dialog, so the check below runs
         // only for returns.
         Km_UnionRetTypeSelect unionpayform = new Km_UnionRetTypeSelect();
         unionpayform.ShowDialog();
         if (unionpayform.Returns == "撤消交易") {
            return UnionPay_Recall(_auo_param);
         }

         if (!File.Exists(sDLLPath + "\\ScanPaySoftPos.dll")) {
            _auo_param.msg = sDLLPath + "目录下未找到动态库文件ScanPaySoftPos.dll!";
            return -1;
         }

         // RetType holds this value only while the input form, which receives _auo_param, is open.
         // It is reset to empty right after, whatever the operator chose.
         _auo_param.RetType = "退货";

         // The second argument names an original reference number of 12 characters and an original
         // date of 8, in name_length/ form. The entered values are read back through OrgReferNo
         // and OrgAuthId.
         Km_UnionRetMemoBankForm_new unionpayret = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易参考号_12/原交易日期_8/");
         unionpayret.ShowDialog();
         _auo_param.RetType = "";

         // An empty Returns means the operator cancelled.
         if (unionpayret.Returns == "") {
            _auo_param.msg = "取消银联退货操作";
            return -1;
         }

         // The reference number fills a 12-wide field and the authorisation number an 8-wide one.
         // Longer values make the padding throw.
         string sOldReferNo = unionpayret.OrgReferNo;
         string sOldAuthNo = unionpayret.OrgAuthId;

         string mamount = Convert.ToInt32(Convert.ToDouble(_auo_param.SaleMoney) * 100).ToString("000000000000");

         // Type "02" with the amount, the original authorisation number, the 12-character
         // reference number and pay method "2".
         System.Text.StringBuilder msg_req = new System.Text.StringBuilder(
            _auo_param.CashNo + new String(' ', 8 - _auo_param.CashNo.Length) + new String(' ', 1) + //操作员号 8位 _auo_param.OperNo 不足8位，后补空格
            _auo_param.OperNo + new String(' ', 6 - _auo_param.OperNo.Length) + new String(' ', 1) +//销售小票号 6位 _auo_param.PosNo 不足6位，后补空格
                                                                                                     //业务类型 2位 00--消费 02---退货 03---签到 04---重打印 05--银行签到 06--银行结账 01--撤消 （C--扫码支付修改：00--扫码扣款 01--扫码撤消 02--扫码退货）
            "02" + new String(' ', 1) +

            mamount + new String(' ', 1) + //12+1位 金额不足12位，前补0;小数点自行去掉，默认保留两位小数

            sOldAuthNo + new String(' ', 8 - sOldAuthNo.Length) + new String(' ', 1) + //8+1位 7-新的参考号  8-授权号

            sOldReferNo + new String(' ', 12 - sOldReferNo.Length) + new String(' ', 1) + //12+1 原交易参考号 退货必填

            new String(' ', 12) + new String(' ', 1) + //12+1位 预留

            "2" + new String(' ', 1) + new String(' ', 30) + new String(' ', 1) + //支付方式 1-银行卡 0-二维码 F1-微信支付 F2-微信支付宝  1+1位 二维码支付金额输入框（支付方式为F2时） 默认30个空格 + 1个空格

            "000" + new String(' ', 1) +//3+1位 动态库多余传参

            new String(' ', 300) + new String(' ', 1) //300+1位 扩展使用  格式:key-value,key-value
         );
         System.Text.StringBuilder msg_resp = new System.Text.StringBuilder(750);

         int value;
         try {
            Km_Log.WriteLog("UnionPay", "HT1.UnionPay_Return 传入参数：" + msg_req.ToString(), null);

            ScanPayMain(msg_req, msg_resp);

            Km_Log.WriteLog("UnionPay", "HT1.UnionPay_Return 传出参数：" + msg_resp.ToString(), null);
            Km_Log.WriteLog("UnionPay", "响应码：" + msg_resp.ToString().Substring(0, 2) + " 返回信息:" + msg_resp.ToString().Substring(13, 40), null);

            // Same "00" test and message offset as in the sale.
            if (msg_resp.ToString().Substring(0, 2) != "00") {
               _auo_param.msg = "退货失败:" + msg_resp.ToString().Substring(13, 40);
               return -1;
            }

            // A successful return points PrintFile at the receipt in the same way as the sale.
            string sSourcePath = sDLLPath + "\\scanreceipt.txt";
            if (File.Exists(sSourcePath)) {
               _auo_param.PrintFile = sSourcePath;
            }

            Km_Log.WriteLog("UnionPay", "退货完成!", null);
            _auo_param.msg = "退货完成!";
            value = 1;
         } catch (System.Exception ex) {
            string errorMsg = "UnionPay_Return 返回数据：异常:" + ex.Message.ToString();
            Km_Log.WriteLog("UnionPay", errorMsg, null);
            _auo_param.msg = "提示:" + errorMsg;
            value = -1;
         }

         return value;
      }

      // 03:签到
      public override int UnionPay_Signin(Km_UnionPayParm auo_param) {
         string sDLLPath = "c:\\AllPaySoftpos";
         string sDLLPath2 = sDLLPath + "\\ScanPaySoftPos.dll";
         _auo_param = auo_param;

         if (!File.Exists(sDLLPath2)) {
            _auo_param.msg = sDLLPath + "目录下未找到动态库文件ScanPaySoftPos.dll!";
            return -1;
         }

         // Sign-in carries no money, so the amount is twelve zeros.
         string mamount = "000000000000";

         // Type code "05". Pay method "1" is followed directly by the 30 blank QR-amount
         // characters.
         System.Text.StringBuilder msg_req = new System.Text.StringBuilder(
            _auo_param.CashNo + new String(' ', 8 - _auo_param.CashNo.Length) + new String(' ', 1) + //操作员号 8位 _auo_param.OperNo 不足8位，后补空格
            _auo_param.OperNo + new String(' ', 6 - _auo_param.OperNo.Length) + new String(' ', 1) +//销售小票号 6位 _auo_param.PosNo 不足6位，后补空格
                                                                                                     //业务类型 2位 00--消费 02---退货 03---签到 04---重打印 05--银行签到 06--银行结账 01--撤消 （C--扫码支付修改：00--扫码扣款 01--扫码撤消 02--扫码退货）
            "05" + new String(' ', 1) +
            mamount + new String(' ', 1) +//12+1位 金额不足12位，前补0;小数点自行去掉，默认保留两位小数

            new String(' ', 8) + new String(' ', 1) + //8+1位 7-新的参考号  8-授权号

            new String(' ', 6) + new String(' ', 1) + //6+1 原交易凭证号 退货必填

            new String(' ', 12) + new String(' ', 1) + //12+1位 预留

            "1" + new String(' ', 30) + new String(' ', 1) + //支付方式 1-银行卡 0-二维码 F1-微信支付 F2-微信支付宝  1+1位 二维码支付金额输入框（支付方式为F2时） 默认30个空格 + 1个空格

            "000" + new String(' ', 1) +//3+1位 动态库多余传参

            new String(' ', 300) + new String(' ', 1) //300+1位 扩展使用  格式:key-value,key-value
         );
         System.Text.StringBuilder msg_resp = new System.Text.StringBuilder(750);

         int value;
         try {
            Km_Log.WriteLog("UnionPay", "HT1.UnionPay_Signin 传入参数：" + msg_req.ToString(), null);

            ScanPayMain(msg_req, msg_resp);

            Km_Log.WriteLog("UnionPay", "HT1.UnionPay_Signin 传出参数：" + msg_resp.ToString(), null);
            Km_Log.WriteLog("UnionPay", "响应码：" + msg_resp.ToString().Substring(0, 2) + " 返回信息:" + msg_resp.ToString().Substring(13, 40), null);

            // Sign-in never looks for a receipt, so PrintFile is left untouched.
            if (msg_resp.ToString().Substring(0, 2) != "00") {
               _auo_param.msg = "签到失败:" + msg_resp.ToString().Substring(13, 40);
               return -1;
            }

            Km_Log.WriteLog("UnionPay", "签到完成!", null);
            _auo_param.msg = "签到完成!";
            value = 1;
         } catch (System.Exception ex) {
            string errorMsg = "UnionPay_Signin 返回数据：异常:" + ex.Message.ToString();
            Km_Log.WriteLog("UnionPay", errorMsg, null);
            _auo_param.msg = "提示:" + errorMsg;
            value = -1;
         }

         return value;
      }

      // 04:重打印
      public override int UnionPay_Reprint(Km_UnionPayParm auo_param) {
         string sDLLPath = "c:\\AllPaySoftpos";
         _auo_param = auo_param;

         if (!File.Exists(sDLLPath + "\\ScanPaySoftPos.dll")) {
            _auo_param.msg = sDLLPath + "目录下未找到动态库文件ScanPaySoftPos.dll!";
            return -1;
         }

         // Same RetType pattern as the return, but with the reprint label.
         _auo_param.RetType = "重打印";

         // Only a 6-character voucher number is asked for, and it comes back in OrgReferNo.
         Km_UnionRetMemoBankForm_new unionpayret = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易凭证号_6/");
         unionpayret.ShowDialog();
         _auo_param.RetType = "";

         if (unionpayret.Returns == "") {
            _auo_param.msg = "取消银联重打印操作";
            return -1;
         }

         string sOldReferNo = unionpayret.OrgReferNo;

         string mamount = "000000000000";

         // Type "04", zero amount, the voucher number in the 6-wide field, and pay method "2".
         System.Text.StringBuilder msg_req = new System.Text.StringBuilder(
            _auo_param.CashNo + new String(' ', 8 - _auo_param.CashNo.Length) + new String(' ', 1) + //操作员号 8位 _auo_param.OperNo 不足8位，后补空格
            _auo_param.OperNo + new String(' ', 6 - _auo_param.OperNo.Length) + new String(' ', 1) +//销售小票号 6位 _auo_param.PosNo 不足6位，后补空格
                                                                                                     //业务类型 2位 00--消费 02---退货 03---签到 04---重打印 05--银行签到 06--银行结账 01--撤消 （C--扫码支付修改：00--扫码扣款 01--扫码撤消 02--扫码退货）
            "04" + new String(' ', 1) +
            mamount + new String(' ', 1) +//12+1位 金额不足12位，前补0;小数点自行去掉，默认保留两位小数

            new String(' ', 8) + new String(' ', 1) + //8+1位 7-新的参考号  8-授权号

            sOldReferNo + new String(' ', 6 - sOldReferNo.Length) + new String(' ', 1) + //6+1 原交易凭证号

            new String(' ', 12) + new String(' ', 1) + //12+1位 预留

            "2" + new String(' ', 1) + new String(' ', 30) + new String(' ', 1) + //支付方式 1-银行卡 0-二维码 F1-微信支付 F2-微信支付宝  1+1位 二维码支付金额输入框（支付方式为F2时） 默认30个空格 + 1个空格

            "000" + new String(' ', 1) + new String(' ', 1) +//3+1位 动态库多余传参

            new String(' ', 300) + new String(' ', 1) //300+1位 扩展使用  格式:key-value,key-value
         );

         System.Text.StringBuilder msg_resp = new System.Text.StringBuilder(750);

         int value;
         try {
            Km_Log.WriteLog("UnionPay", "HT1.UnionPay_Reprint 传入参数：" + msg_req.ToString(), null);

            ScanPayMain(msg_req, msg_resp);

            Km_Log.WriteLog("UnionPay", "HT1.UnionPay_Reprint 传出参数：" + msg_resp.ToString(), null);
            Km_Log.WriteLog("UnionPay", "响应码：" + msg_resp.ToString().Substring(0, 2) + " 返回信息:" + msg_resp.ToString().Substring(13, 40), null);
            if (msg_resp.ToString().Substring(0, 2) != "00") {
               _auo_param.msg = "重打印失败:" + msg_resp.ToString().Substring(13, 40);
               return -1;
            }

            // A reprint succeeds with the receipt file set as PrintFile, if the library wrote one.
            string sSourcePath = sDLLPath + "\\scanreceipt.txt";
            if (File.Exists(sSourcePath)) {
               _auo_param.PrintFile = sSourcePath;
            }

            Km_Log.WriteLog("UnionPay", "重打印完成!", null);
            _auo_param.msg = "重打印完成!";
            value = 1;
         } catch (System.Exception ex) {
            string errorMsg = "UnionPay_Reprint 返回数据：异常:" + ex.Message.ToString();
            Km_Log.WriteLog("UnionPay", errorMsg, null);
            _auo_param.msg = "提示:" + errorMsg;
            value = -1;
         }

         return value;
      }

      // 06:结账
      public override int UnionPay_Settle(Km_UnionPayParm auo_param) {
         string sDLLPath = "c:\\AllPaySoftpos";
         string sDLLPath2 = sDLLPath + "\\ScanPaySoftPos.dll";
         _auo_param = auo_param;

         if (!File.Exists(sDLLPath2)) {
            _auo_param.msg = sDLLPath + "目录下未找到动态库文件ScanPaySoftPos.dll!";
            return -1;
         }

         // Settlement sends no amount.
         string mamount = "000000000000";

         // Type code "06"; the rest of the layout matches the sign-in request.
         System.Text.StringBuilder msg_req = new System.Text.StringBuilder(
            _auo_param.CashNo + new String(' ', 8 - _auo_param.CashNo.Length) + new String(' ', 1) + //操作员号 8位 _auo_param.OperNo 不足8位，后补空格
            _auo_param.OperNo + new String(' ', 6 - _auo_param.OperNo.Length) + new String(' ', 1) +//销售小票号 6位 _auo_param.PosNo 不足6位，后补空格
                                                                                                     //业务类型 2位 00--消费 02---退货 03---签到 04---重打印 05--银行签到 06--银行结账 01--撤消 （C--扫码支付修改：00--扫码扣款 01--扫码撤消 02--扫码退货）
            "06" + new String(' ', 1) +
            mamount + new String(' ', 1) +//12+1位 金额不足12位，前补0;小数点自行去掉，默认保留两位小数

            new String(' ', 8) + new String(' ', 1) + //8+1位 7-新的参考号  8-授权号

            new String(' ', 6) + new String(' ', 1) + //6+1 原交易凭证号 退货必填

            new String(' ', 12) + new String(' ', 1) + //12+1位 预留

            "1" + new String(' ', 30) + new String(' ', 1) + //支付方式 1-银行卡 0-二维码 F1-微信支付 F2-微信支付宝  1+1位 二维码支付金额输入框（支付方式为F2时） 默认30个空格 + 1个空格

            "000" + new String(' ', 1) +//3+1位 动态库多余传参

            new String(' ', 300) + new String(' ', 1) //300+1位 扩展使用  格式:key-value,key-value
         );
         System.Text.StringBuilder msg_resp = new System.Text.StringBuilder(750);

         int value;
         try {
            Km_Log.WriteLog("UnionPay", "HT1.UnionPay_Settle 传入参数：" + msg_req.ToString(), null);

            ScanPayMain(msg_req, msg_resp);

            Km_Log.WriteLog("UnionPay", "HT1.UnionPay_Settle 传出参数：" + msg_resp.ToString(), null);
            Km_Log.WriteLog("UnionPay", "响应码：" + msg_resp.ToString().Substring(0, 2) + " 返回信息:" + msg_resp.ToString().Substring(13, 40), null);
            if (msg_resp.ToString().Substring(0, 2) != "00") {
               _auo_param.msg = "结算失败:" + msg_resp.ToString().Substring(13, 40);
               return -1;
            }

            // Settlement also reports its receipt file when one exists.
            string sSourcePath = sDLLPath + "\\scanreceipt.txt";
            if (File.Exists(sSourcePath)) {
               _auo_param.PrintFile = sSourcePath;
            }

            Km_Log.WriteLog("UnionPay", "结算完成!", null);
            _auo_param.msg = "结算完成!";
            value = 1;
         } catch (System.Exception ex) {
            string errorMsg = "UnionPay_Settle 返回数据：异常:" + ex.Message.ToString();
            Km_Log.WriteLog("UnionPay", errorMsg, null);
            _auo_param.msg = "提示:" + errorMsg;
            value = -1;
         }

         return value;
      }

      // 09:撤消
      public override int UnionPay_Recall(Km_UnionPayParm auo_param) {
         string sDLLPath = "c:\\AllPaySoftpos";
         string sDLLPath2 = sDLLPath + "\\ScanPaySoftPos.dll";
         _auo_param = auo_param;

         if (!File.Exists(sDLLPath2)) {
            _auo_param.msg = sDLLPath + "目录下未找到动态库文件ScanPaySoftPos.dll!";
            return -1;
         }

         // Same RetType pattern, labelled as a void.
         _auo_param.RetType = "撤消交易";

         Km_UnionRetMemoBankForm_new unionpayret = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易凭证号_6/");
         unionpayret.ShowDialog();
         _auo_param.RetType = "";

         if (unionpayret.Returns == "") {
            _auo_param.msg = "取消银联撤消交易操作";
            return -1;
         }

         // The voucher number from the form must be at most 6 characters, or the padding throws.
         string sOldReferNo = unionpayret.OrgReferNo;

         // A void sends the current SaleMoney in cents, converted as in the return.
         string mamount = Convert.ToInt32(Convert.ToDouble(_auo_param.SaleMoney) * 100).ToString("000000000000");

         // Type code "01" with the amount, the voucher number and pay method "2".
         System.Text.StringBuilder msg_req = new System.Text.StringBuilder(
            _auo_param.CashNo + new String(' ', 8 - _auo_param.CashNo.Length) + new String(' ', 1) + //操作员号 8位 _auo_param.OperNo 不足8位，后补空格
            _auo_param.OperNo + new String(' ', 6 - _auo_param.OperNo.Length) + new String(' ', 1) +//销售小票号 6位 _auo_param.PosNo 不足6位，后补空格
                                                                                                     //业务类型 2位 00--消费 02---退货 03---签到 04---重打印 05--银行签到 06--银行结账 01--撤消 09-- 操作（C--扫码支付修改：00--扫码扣款 01--扫码撤消 02--扫码退货）
            "01" + new String(' ', 1) +
            mamount + new String(' ', 1) +//12+1位 金额不足12位，前补0;小数点自行去掉，默认保留两位小数

            new String(' ', 8) + new String(' ', 1) + //8+1位 7-新的参考号  8-授权号

            sOldReferNo + new String(' ', 6 - sOldReferNo.Length) + new String(' ', 1) + //6+1 原交易凭证号 退货必填

            new String(' ', 12) + new String(' ', 1) + //12+1位 预留

            "2" + new String(' ', 1) + new String(' ', 30) + new String(' ', 1) + //支付方式 1-银行卡 0-二维码 F1-微信支付 F2-微信支付宝  1+1位 二维码支付金额输入框（支付方式为F2时） 默认30个空格 + 1个空格

            "000" + new String(' ', 1) +//3+1位 动态库多余传参

            new String(' ', 300) + new String(' ', 1) //300+1位 扩展使用  格式:key-value,key-value
         );
         System.Text.StringBuilder msg_resp = new System.Text.StringBuilder(750);

         int value;
         try {
            Km_Log.WriteLog("UnionPay", "HT1.UnionPay_Recall 传入参数：" + msg_req.ToString(), null);

            ScanPayMain(msg_req, msg_resp);

            Km_Log.WriteLog("UnionPay", "HT1.UnionPay_Recall 传出参数：" + msg_resp.ToString(), null);
            Km_Log.WriteLog("UnionPay", "响应码：" + msg_resp.ToString().Substring(0, 2) + " 返回信息:" + msg_resp.ToString().Substring(13, 40), null);
            if (msg_resp.ToString().Substring(0, 2) != "00") {
               _auo_param.msg = "撤消失败:" + msg_resp.ToString().Substring(13, 40);
               return -1;
            }

            string sSourcePath = sDLLPath + "\\Scanreceipt.txt";
            if (File.Exists(sSourcePath)) {
               _auo_param.PrintFile = sSourcePath;
            }

            Km_Log.WriteLog("UnionPay", "撤消完成!", null);
            _auo_param.msg = "撤消完成!";
            value = 1;
         } catch (System.Exception ex) {
            string errorMsg = "UnionPay_Recall 返回数据：异常:" + ex.Message.ToString();
            Km_Log.WriteLog("UnionPay", errorMsg, null);
            _auo_param.msg = "提示:" + errorMsg;
            value = -1;
         }

         return value;
      }

      // 10:查余
      public override int UnionPay_Balance(Km_UnionPayParm auo_param) {
         string sDLLPath = "c:\\AllPaySoftpos";
         string sDLLPath2 = sDLLPath + "\\ScanPaySoftPos.dll";
         _auo_param = auo_param;

         if (!File.Exists(sDLLPath2)) {
            _auo_param.msg = sDLLPath + "目录下未找到动态库文件ScanPaySoftPos.dll!";
            return -1;
         }

         // A balance query carries no amount.
         string mamount = "000000000000";

         // Type code "03" is sent for the balance query.
         System.Text.StringBuilder msg_req = new System.Text.StringBuilder(
            _auo_param.CashNo + new String(' ', 8 - _auo_param.CashNo.Length) + new String(' ', 1) + //操作员号 8位 _auo_param.OperNo 不足8位，后补空格
            _auo_param.OperNo + new String(' ', 6 - _auo_param.OperNo.Length) + new String(' ', 1) +//销售小票号 6位 _auo_param.PosNo 不足6位，后补空格
                                                                                                     //业务类型 2位 00--消费 02---退货 03---签到 04---重打印 05--银行签到 06--银行结账 01--撤消 10--杉德余额查询 （C--扫码支付修改：00--扫码扣款 01--扫码撤消 02--扫码退货）
            "03" + new String(' ', 1) +
            mamount + new String(' ', 1) +//12+1位 金额不足12位，前补0;小数点自行去掉，默认保留两位小数

            new String(' ', 8) + new String(' ', 1) + //8+1位 7-新的参考号  8-授权号

            new String(' ', 6) + new String(' ', 1) + //6+1 原交易凭证号 退货必填

            new String(' ', 12) + new String(' ', 1) + //12+1位 预留

            "1" + new String(' ', 30) + new String(' ', 1) + //支付方式 1-银行卡 0-二维码 F1-微信支付 F2-微信支付宝  1+1位 二维码支付金额输入框（支付方式为F2时） 默认30个空格 + 1个空格

            "000" + new String(' ', 1) +//3+1位 动态库多余传参

            new String(' ', 300) + new String(' ', 1) //300+1位 扩展使用  格式:key-value,key-value
         );
         System.Text.StringBuilder msg_resp = new System.Text.StringBuilder(750);

         int value;
         try {
            Km_Log.WriteLog("UnionPay", "HT1.UnionPay_Balance 传入参数：" + msg_req.ToString(), null);

            ScanPayMain(msg_req, msg_resp);

            Km_Log.WriteLog("UnionPay", "HT1.UnionPay_Balance 传出参数：" + msg_resp.ToString(), null);
            Km_Log.WriteLog("UnionPay", "响应码：" + msg_resp.ToString().Substring(0, 2) + " 返回信息:" + msg_resp.ToString().Substring(13, 40), null);
            if (msg_resp.ToString().Substring(0, 2) != "00") {
               _auo_param.msg = "查余失败:" + msg_resp.ToString().Substring(13, 40);
               return -1;
            }

            // Only a status message is set: no balance value is taken from the reply, and
            // PrintFile is not touched.
            Km_Log.WriteLog("UnionPay", "查询余额完成!", null);
            _auo_param.msg = "查询余额完成!";
            value = 1;
         } catch (System.Exception ex) {
            string errorMsg = "UnionPay_Balance 返回数据：异常:" + ex.Message.ToString();
            Km_Log.WriteLog("UnionPay", errorMsg, null);
            _auo_param.msg = "提示:" + errorMsg;
            value = -1;
         }

         return value;
      }
   }
}
