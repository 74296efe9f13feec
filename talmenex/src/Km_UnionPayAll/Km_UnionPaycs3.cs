/*
 * Drives card and scan-code payments through the native ChaseTrans.dll, whose single exported
 * Trans function takes a JSON request and writes a JSON reply. Every operation follows the same
 * path. It stores the caller's parameter object in _auo_param and checks that the DLL exists in
 * the current directory. It then builds a JSON string carrying a requestType plus the counter and
 * operator numbers, calls Trans, and reads respCode and result into CS3ReslutInfo. The outcome is
 * reported through _auo_param.msg and a return value of 1 or -1. Sale, void, refund and
 * reprint-by-reference first show modal dialogs to collect a scanned code or original-transaction
 * references. Operations that produce a receipt point PrintFile at a text file in the current
 * directory when one exists after a successful call.
 */
using System;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Newtonsoft.Json; 

namespace talmenex.Km_UnionPayAll
{
	/// <summary>创识BMP_ChaseTrans支付*Km_UnionPaycs3:创识BMP_ChaseTrans支付</summary>
	public class Km_UnionPaycs3 : talmenex.Km_UnionPayAll.Km_UnionPayClass
	{
		/// <summary>
		/// Identifier string for this payment type: a code, a label and the class name, separated
		/// by ':' and '*'.
		/// </summary>
		public static string UnionType = "CS3:创识BMP_ChaseTrans支付*Km_UnionPaycs3";
		
		#region CS3:创识BMP_ChaseTrans支付
		// 变量定义
		private talmenex.Km_UnionPayParm _auo_param;

		// 动态库接口
		[DllImport("ChaseTrans.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
		private static extern int Trans(StringBuilder request, StringBuilder response);

		// 签到
		public override int UnionPay_Signin(talmenex.Km_UnionPayParm auo_param)
		{
			// Environment.CurrentDirectory is the process working directory, so this check depends
			// on where the program was started rather than where the executable lives.
			string appPath = System.Environment.CurrentDirectory;
			string fileName = appPath + "\\ChaseTrans.dll";

			_auo_param = auo_param;
			// A missing DLL ends the call here with -1 and a message naming the directory, before
			// any native call is attempted.
			if (!System.IO.File.Exists(fileName))
			{
				_auo_param.msg = appPath + "目录下未找到动态库文件ChaseTrans.dll!";
				return -1;
			}

            StringBuilder request;
            // The marshaler passes a native buffer of this capacity for Trans to write its JSON
            // reply into.
            StringBuilder respond = new StringBuilder(2048);

			// The login request carries only the counter and operator numbers, inserted as raw
			// text between the quotes.
			request = new StringBuilder( "{ \"requestType\": \"login\"," + 
				  "\"requestData\":{ \"counterNo\":\"" + _auo_param.CashNo +"\"," + 
				  "\"opID\":\"" + _auo_param.OperNo +"\"" + 
				  " }}"
			        );

			try
			{
				// The request is logged before the call and the reply after it, so the log records
				// the exact exchange with the DLL.
				Km_Log.WriteLog("UnionPay", "CS3.UnionPay_Signin 传入参数："+request.ToString());
				// The integer returned by Trans is not read; success or failure is decided solely
				// from respCode in the reply text.
				Trans(request, respond);
				Km_Log.WriteLog("UnionPay", "CS3.UnionPay_Signin 传出参数："+respond.ToString());

                CS3ReslutInfo ret_parse = JsonConvert.DeserializeObject<CS3ReslutInfo>(respond.ToString());
                // Only the exact string "00" counts as success; any other code, including a reply
                // with no respCode, takes this branch and puts the code and result text into msg.
                if (ret_parse.respCode != "00")
                {
                    Km_Log.WriteLog("UnionPay", "签到失败:" + ret_parse.respCode + " 描述：" + ret_parse.result);
                    _auo_param.msg = "签到失败:" + ret_parse.respCode + " 描述：" + ret_parse.result;
                    return -1;
                }

				Km_Log.WriteLog("UnionPay", "签到完成!");
				_auo_param.msg = "签到完成!";
				// All operations use the same convention: 1 for success and -1 for failure or
				// cancellation, with msg explaining which.
				return 1;
			}
			catch(Exception e)
			{

				// Errors from loading or calling the DLL, from parsing the reply, or from reading
				// its fields all land here and are turned into a "提示:"-prefixed message with -1.
				string msg = "UnionPay_Signin 返回数据：异常:" + e.Message.ToString();
				Km_Log.WriteLog("UnionPay", msg);
				_auo_param.msg = "提示:" + msg;
				return -1;
			}
		}

		// 消费
		public override int UnionPay_Sale(talmenex.Km_UnionPayParm auo_param)
		{
			string appPath = System.Environment.CurrentDirectory;
			string fileName = appPath + "\\ChaseTrans.dll";
            // onlineflag starts empty, so when no payment-way dialog is shown the code falls
            // through to the card branch.
            string requestjson,amount,onlineflag = "";
            string orderNo = "",authCodeQR = "";

			_auo_param = auo_param;
			if (!System.IO.File.Exists(fileName))
			{
				_auo_param.msg = appPath + "目录下未找到动态库文件ChaseTrans.dll!";
				return -1;
			}

            StringBuilder request;
            StringBuilder respond = new StringBuilder(2048);

            // The decimal amount becomes whole cents, padded to 12 digits: SaleMoney "12.34" gives
            // 1234, then "000000001234". Convert.ToInt32 rounds the double rather than truncating
            // it.
            int iMonry = Convert.ToInt32(Convert.ToDouble(_auo_param.SaleMoney) * 100);
            amount = iMonry.ToString("000000000000");

            // The order number is the counter number, a 14-digit timestamp, and the last three
            // characters of "000"+FlowNo. For CashNo "01" and FlowNo "7" this is "01" + timestamp
            // + "007"; FlowNo "1234" contributes "234".
            orderNo = _auo_param.CashNo + DateTime.Now.ToString("yyyyMMddHHmmss") + ("000" + _auo_param.FlowNo).Substring(("000" + _auo_param.FlowNo).Length - 3, 3);
         
            // The payment-way dialog appears only when MobilePay parses to 2 or more. This parse
            // sits outside the try block, so a non-numeric value raises an exception to the caller
            // instead of setting msg.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                talmenex.Km_UnionPayway Km_UnionPay = new Km_UnionPayway(_auo_param);
                Km_UnionPay.ShowDialog();
                onlineflag = Km_UnionPay.Returns;
            }
            // Only this exact button text selects scan payment; any other return from the dialog,
            // including empty, goes to the card path.
            if (onlineflag == "微信支付宝(F2)")
            {
                // Mode "W" makes the dialog return the customer's scanned authorization code; an
                // empty string means the cashier cancelled.
                Km_UnionPaywayInfo retinfo = new Km_UnionPaywayInfo("W");
                retinfo.ShowDialog();
                authCodeQR = retinfo.Returns;

                if (authCodeQR == "")
                {
                    _auo_param.msg = "取消扫码支付支付交易操作";
                    return -1;
                }

                // onlineflag is reused as the transID value. The scan request adds authCodeQR and
                // cardType "1", which the card request does not send.
                onlineflag = "收款扫码";
                requestjson = "{ \"requestType\": \"sale\"," +
                                "\"requestData\":{ \"counterNo\":\"" + _auo_param.CashNo + "\"," +
                                "\"opID\":\"" + _auo_param.OperNo + "\"," +
                                "\"amount\":\"" + amount + "\"," +
                                "\"transID\":\"" + onlineflag + "\"," +
                                "\"authCodeQR\":\"" + authCodeQR + "\"," +
                                "\"cashierID\":\"" + orderNo + "\"," +
                                "\"cardType\":\"1\"" +
                                "}}";
            }
            else
            {
                // The card sale sends transID "消费" and omits authCodeQR and cardType.
                onlineflag = "消费";
                requestjson = "{ \"requestType\": \"sale\"," +
                 "\"requestData\":{ \"counterNo\":\"" + _auo_param.CashNo + "\"," +
                 "\"opID\":\"" + _auo_param.OperNo + "\"," +
                 "\"amount\":\"" + amount + "\"," +
                 "\"transID\":\"" + onlineflag + "\"," +
                 "\"cashierID\":\"" + orderNo + "\"" +
                 "}}";
            }

            request = new StringBuilder(requestjson);
			
			try
			{
				Km_Log.WriteLog("UnionPay", "CS3.UnionPay_Sale 传入参数："+request.ToString());
				Trans(request, respond);
				Km_Log.WriteLog("UnionPay", "CS3.UnionPay_Sale 传出参数："+respond.ToString());

                CS3ReslutInfo ret_parse = JsonConvert.DeserializeObject<CS3ReslutInfo>(respond.ToString());
                if (ret_parse.respCode != "00")
                {
                    Km_Log.WriteLog("UnionPay", "消费失败:" + ret_parse.respCode + " 描述：" + ret_parse.result);
                    _auo_param.msg = "消费失败:" + ret_parse.respCode + " 描述：" + ret_parse.result;
                    return -1;
                }

				Km_Log.WriteLog("UnionPay", "消费完成!");
				_auo_param.msg = "消费完成!";
                // PrintFile is set only when print.txt exists after a successful sale; otherwise
                // it keeps whatever value the parameter object already had.
                string retfileName = System.Environment.CurrentDirectory + "\\print.txt";
                if (System.IO.File.Exists(retfileName))
                {
                    _auo_param.PrintFile = retfileName;
                }
				return 1;
			}
			catch(Exception e)
			{

				string msg = "UnionPay_Sale 返回数据：异常:" + e.Message.ToString();
				Km_Log.WriteLog("UnionPay", msg);
				_auo_param.msg = "提示:" + msg;
				return -1;
			}
		}

		// 撤消
		public override int UnionPay_Recall(talmenex.Km_UnionPayParm auo_param)
		{
			string appPath = System.Environment.CurrentDirectory;
			string fileName = appPath + "\\ChaseTrans.dll";
            string amount,cashierID, orgRRN, orgTraceNo, orgVoucherNo;
            string requestjson;
			_auo_param = auo_param;


			if (!System.IO.File.Exists(fileName))
			{
				_auo_param.msg = appPath + "目录下未找到动态库文件ChaseTrans.dll!";
				return -1;
			}

			// RetType is set only while the reference form is open and is cleared right after it
			// closes, before the cancel check, so it never stays set on any path.
			_auo_param.RetType = "撤消交易";
			
			// 显示退货信息，从小票上拿到主要的数据
			talmenex.Km_UnionRetMemoBankForm_x4 Km_UnionPayMemoForm4 = new talmenex.Km_UnionRetMemoBankForm_x4(_auo_param,"MIS交易流水号_20"+"/"+"原交易系统参考号_12"+"/"+"原交易POS流水号_6"+"/"+"原交易POS凭证号_6");
			Km_UnionPayMemoForm4.ShowDialog();	// 显示撤消小票
			_auo_param.RetType = "";

			// An empty Returns means the form was closed without confirming, so the void is
			// abandoned with -1.
			if (Km_UnionPayMemoForm4.Returns == "")
			{
				_auo_param.msg = "取消银联撤消交易操作";
				return -1;
			}

			// OrgParam1 through OrgParam4 follow the label order: MIS serial, reference number,
			// POS serial, and voucher number.
			cashierID = Km_UnionPayMemoForm4.OrgParam1;
            orgRRN = Km_UnionPayMemoForm4.OrgParam2;	// 原交易业务参考号
            orgTraceNo = Km_UnionPayMemoForm4.OrgParam3;	// 原交易流水号
            orgVoucherNo = Km_UnionPayMemoForm4.OrgParam4;	// 原交易凭证号

            // The void carries the current SaleMoney in the same 12-digit cent format as a sale,
            // for example "10" becomes "000000001000".
            int iMonry = Convert.ToInt32(Convert.ToDouble(_auo_param.SaleMoney) * 100);
            amount = iMonry.ToString("000000000000");

			// A void identifies the original transaction by cashierID, orgRRN, orgTraceNo and
			// orgVoucherNo, alongside the counter, operator and amount.
			requestjson = "{ \"requestType\": \"void\"," + 
				              "\"requestData\":{ \"counterNo\":\"" + _auo_param.CashNo +"\"," +
				              "\"opID\":\"" + _auo_param.OperNo+"\"," +
				              "\"amount\":\""+ amount + "\"," +
				              "\"cashierID\":\"" + cashierID + "\"," +
                              "\"orgRRN\":\"" + orgRRN+ "\"," +
                              "\"orgTraceNo\":\"" + orgTraceNo + "\"," +
                              "\"orgVoucherNo\":\"" + orgVoucherNo + "\"" +
				              "}}";

            StringBuilder request = new StringBuilder(requestjson);
            StringBuilder respond = new StringBuilder(2048);

			try
			{
				Km_Log.WriteLog("UnionPay", "CS3.UnionPay_Recall 传入参数："+request.ToString());
				Trans(request, respond);
				Km_Log.WriteLog("UnionPay", "CS3.UnionPay_Recall 传出参数："+respond.ToString());

                CS3ReslutInfo ret_parse = JsonConvert.DeserializeObject<CS3ReslutInfo>(respond.ToString());
                if (ret_parse.respCode != "00")
                {
                    Km_Log.WriteLog("UnionPay", "撤销失败:" + ret_parse.respCode + " 描述：" + ret_parse.result);
                    _auo_param.msg = "撤销失败:" + ret_parse.respCode + " 描述：" + ret_parse.result;
                    return -1;
                }

				Km_Log.WriteLog("UnionPay", "撤销完成!");
				_auo_param.msg = "撤销完成!";

				// 如果有小票生成了，返回存放小票的文件
                string retfileName = System.Environment.CurrentDirectory + "\\print.txt";
                // A receipt file is only attached when print.txt is present after a successful
                // void.
                if (System.IO.File.Exists(retfileName))
                {
                    _auo_param.PrintFile = retfileName;
                }

				return 1;
			}
			catch(Exception e)
			{

				string msg = "UnionPay_Recall 返回数据：异常:" + e.Message.ToString();
				Km_Log.WriteLog("UnionPay", msg);
				_auo_param.msg = "提示:" + msg;
				return -1;
			}
		}

		// 退货
		public override int UnionPay_Return(talmenex.Km_UnionPayParm auo_param)
		{
			string appPath = System.Environment.CurrentDirectory;
			string fileName = appPath + "\\ChaseTrans.dll";
            string requestjson,amount, cashierID, orgRRN, orgTraceNo, Txn_date, orgVoucherNo;
            string onlineflag = "";
            string orderNo = "";

			_auo_param = auo_param;

			if (!System.IO.File.Exists(fileName))
			{
				_auo_param.msg = appPath + "目录下未找到动态库文件ChaseTrans.dll!";
				return -1;
			}

            StringBuilder request;
            StringBuilder respond = new StringBuilder(2048);

            int iMonry = Convert.ToInt32(Convert.ToDouble(_auo_param.SaleMoney) * 100);
            amount = iMonry.ToString("000000000000");

            // The same MobilePay rule as a sale decides whether the cashier chooses between scan
            // and card refund.
            if (int.Parse(_auo_param.MobilePay) >= 2)
            {
                talmenex.Km_UnionPayway Km_UnionPay = new Km_UnionPayway(_auo_param);
                Km_UnionPay.ShowDialog();
                onlineflag = Km_UnionPay.Returns;
            }
            if (onlineflag == "微信支付宝(F2)")
            {
                // Mode "W1" makes the dialog return the original order number to refund, not a
                // scanned code; an empty result cancels.
                talmenex.Km_UnionPaywayInfo retinfo = new Km_UnionPaywayInfo("W1");
                retinfo.ShowDialog();
                orderNo = retinfo.Returns;

                if (orderNo == "")
                {
                    _auo_param.msg = "取消扫码支付退货交易操作";
                    return -1;
                }

                // A scan refund is keyed only by orgOrderNo, with isQR sent as the string "true";
                // no card references are included.
                requestjson = "{ \"requestType\": \"refund\"," +
                                "\"requestData\":{ \"counterNo\":\"" + _auo_param.CashNo + "\"," +
                                "\"opID\":\"" + _auo_param.OperNo + "\"," +
                                "\"amount\":\"" + amount + "\"," +
                                "\"orgOrderNo\":\"" + orderNo + "\"," +
                                "\"isQR\":\"true\"" +
                                "}}";
            }
            else
            {
			    // The card refund form takes five fields, so OrgParam3 holds the original date and
			    // the POS serial and voucher number shift to OrgParam4 and OrgParam5.
			    _auo_param.RetType = "退货";
			
			    // 显示退货购物小票
                talmenex.Km_UnionRetMemoBankForm_x4 Km_UnionPayMemoForm4 = new talmenex.Km_UnionRetMemoBankForm_x4(_auo_param,"MIS交易流水号_20" + "/" +"原交易系统参考号_12"+"/"+"原交易日期_14"+"/"+"原交易POS流水号_6"+"/"+"原交易POS凭证号_6");
			    Km_UnionPayMemoForm4.ShowDialog();
			    _auo_param.RetType = "";

                if (Km_UnionPayMemoForm4.Returns == "")
                {
                    _auo_param.msg = "取消银联退货交易操作";
                    return -1;
                }

                cashierID = Km_UnionPayMemoForm4.OrgParam1;
                orgRRN = Km_UnionPayMemoForm4.OrgParam2;	// 原交易业务参考号
                Txn_date = Km_UnionPayMemoForm4.OrgParam3;
                orgTraceNo = Km_UnionPayMemoForm4.OrgParam4;	// 原交易流水号
                orgVoucherNo = Km_UnionPayMemoForm4.OrgParam5;	// 原交易凭证号

                // The card refund request sends cashierID, orgRRN, orgTraceNo and orgVoucherNo;
                // its field set matches the void request apart from requestType.
                requestjson = "{ \"requestType\": \"refund\"," +
                                  "\"requestData\":{ \"counterNo\":\"" + _auo_param.CashNo + "\"," +
                                  "\"opID\":\"" + _auo_param.OperNo + "\"," +
                                  "\"amount\":\"" + amount + "\"," +
                                  "\"cashierID\":\"" + cashierID + "\"," +
                                  "\"orgRRN\":\"" + orgRRN + "\"," +
                                  "\"orgTraceNo\":\"" + orgTraceNo + "\"," +
                                  "\"orgVoucherNo\":\"" + orgVoucherNo + "\"" +
                                  "}}";
            }

            request = new StringBuilder(requestjson);
            
			try
			{
				Km_Log.WriteLog("UnionPay", "CS3.UnionPay_Return 传入参数："+request.ToString());
				Trans(request, respond);
				Km_Log.WriteLog("UnionPay", "CS3.UnionPay_Return 传出参数："+respond.ToString());

                CS3ReslutInfo ret_parse = JsonConvert.DeserializeObject<CS3ReslutInfo>(respond.ToString());
                if (ret_parse.respCode != "00")
                {
                    Km_Log.WriteLog("UnionPay", "退货失败:" + ret_parse.respCode + " 描述：" + ret_parse.result);
                    _auo_param.msg = "退货失败:" + ret_parse.respCode + " 描述：" + ret_parse.result;
                    return -1;
                }
				
				// Here the receipt file is checked before the success message is set; the order
				// has no effect on the result.
				string retfileName = System.Environment.CurrentDirectory + "\\print.txt";
                if (System.IO.File.Exists(retfileName))
                {
                    _auo_param.PrintFile = retfileName;
                }

				Km_Log.WriteLog("UnionPay", "退货完成!");
				_auo_param.msg = "退货完成!";
				return 1;
			}
			catch(Exception e)
			{

				string msg = "UnionPay_Return 返回数据：异常:" + e.Message.ToString();
				Km_Log.WriteLog("UnionPay", msg);
				_auo_param.msg = "提示:" + msg;
				return -1;
			}
		}

		// 结算
		public override int UnionPay_Settle(talmenex.Km_UnionPayParm auo_param)
		{
			string appPath = System.Environment.CurrentDirectory;
			string fileName = appPath + "\\ChaseTrans.dll";

			_auo_param = auo_param;
			if (!System.IO.File.Exists(fileName))
			{
				_auo_param.msg = appPath + "目录下未找到动态库文件ChaseTrans.dll!";
				return -1;
			}

            StringBuilder request;
            StringBuilder respond = new StringBuilder(2048);

			// Settlement sends only the counter and operator numbers.
			request = new StringBuilder( "{ \"requestType\": \"settle\"," + 
				  "\"requestData\":{ \"counterNo\":\"" + _auo_param.CashNo +"\"," + 
				  "\"opID\":\"" + _auo_param.OperNo +"\"" + 
				  " }}"
				);

			try
			{
				Km_Log.WriteLog("UnionPay", "CS3.UnionPay_Settle 传入参数："+request.ToString());
				Trans(request, respond);
				Km_Log.WriteLog("UnionPay", "CS3.UnionPay_Settle 传出参数："+respond.ToString());

                CS3ReslutInfo ret_parse = JsonConvert.DeserializeObject<CS3ReslutInfo>(respond.ToString());
                if (ret_parse.respCode != "00")
                {
                    Km_Log.WriteLog("UnionPay", "结算失败:" + ret_parse.respCode + " 描述：" + ret_parse.result);
                    _auo_param.msg = "结算失败:" + ret_parse.respCode + " 描述：" + ret_parse.result;
                    return -1;
                }

				Km_Log.WriteLog("UnionPay", "结算完成!");
				_auo_param.msg = "结算完成!";

				// 如果有小票生成了，返回存放小票的文件

                string retfileName = System.Environment.CurrentDirectory + "\\Settle.txt";
                // Settlement looks for Settle.txt rather than print.txt, so the two receipt files
                // are kept apart.
                if (System.IO.File.Exists(retfileName))
                {
                    _auo_param.PrintFile = retfileName;
                }

				return 1;
			}
			catch(Exception e)
			{

				string msg = "UnionPay_Settle 返回数据：异常:" + e.Message.ToString();
				Km_Log.WriteLog("UnionPay", msg);
				_auo_param.msg = "提示:" + msg;
				return -1;
			}
		}
		
		// 重打印
		public override int UnionPay_Reprint_Anyone(talmenex.Km_UnionPayParm auo_param)
		{
			string appPath = System.Environment.CurrentDirectory;
			string fileName = appPath + "\\ChaseTrans.dll";
            string requestjson,amount, orgRRN;

			_auo_param = auo_param;

			if (!System.IO.File.Exists(fileName))
			{
				_auo_param.msg = appPath + "目录下未找到动态库文件ChaseTrans.dll!";
				return -1;
			}

			_auo_param.RetType = "重打印";
			
			// 输入原交易系统参考号
			talmenex.Km_UnionRetMemoBankForm_x4 Km_UnionPayMemoForm1 = new talmenex.Km_UnionRetMemoBankForm_x4(_auo_param, "原交易系统参考号_12" + "/");
			// The form is built with a single label followed by '/', so only OrgParam1, the
			// original reference number, is filled in.
			Km_UnionPayMemoForm1.ShowDialog();
			_auo_param.RetType = "";

			if (Km_UnionPayMemoForm1.Returns == "")
			{
				_auo_param.msg = "取消银联重打印操作";
				return -1;
			}

            orgRRN = Km_UnionPayMemoForm1.OrgParam1;

            int iMonry = Convert.ToInt32(Convert.ToDouble(_auo_param.SaleMoney) * 100);
            amount = iMonry.ToString("000000000000");

            // Reprint-by-reference sends only the counter, the operator and the original reference
            // number.
            requestjson = "{ \"requestType\": \"reprint\"," +
                              "\"requestData\":{ \"counterNo\":\"" + _auo_param.CashNo + "\"," +
                              "\"opID\":\"" + _auo_param.OperNo + "\"," +
                              "\"orgRRN\":\"" + orgRRN + "\"" +
                              "}}";

            StringBuilder request = new StringBuilder(requestjson);
            StringBuilder respond = new StringBuilder(2048);
			
			try
			{
				Km_Log.WriteLog("UnionPay", "CS3.UnionPay_Reprint_Anyone 传入参数："+request.ToString());
				Trans(request, respond);
				Km_Log.WriteLog("UnionPay", "CS3.UnionPay_Reprint_Anyone 传出参数："+respond.ToString());

                CS3ReslutInfo ret_parse = JsonConvert.DeserializeObject<CS3ReslutInfo>(respond.ToString());
                if (ret_parse.respCode != "00")
                {
                    Km_Log.WriteLog("UnionPay", "重打印失败:" + ret_parse.respCode + " 描述：" + ret_parse.result);
                    _auo_param.msg = "重打印失败:" + ret_parse.respCode + " 描述：" + ret_parse.result;
                    return -1;
                }

                // The reprinted receipt is expected in the same print.txt used by sale, void and
                // refund.
                string retfileName = System.Environment.CurrentDirectory + "\\print.txt";
                if (System.IO.File.Exists(retfileName))
                {
                    _auo_param.PrintFile = retfileName;
                }

				Km_Log.WriteLog("UnionPay", "重打印完成!");
				_auo_param.msg = "重打印完成!";
				return 1;
			}
			catch(Exception e)
			{

				string msg = "UnionPay_Reprint_Anyone 返回数据：异常:" + e.Message.ToString();
				Km_Log.WriteLog("UnionPay", msg);
				_auo_param.msg = "提示:" + msg;
				return -1;
			}
		}

		// 重打上一笔
		public override int UnionPay_Reprint(talmenex.Km_UnionPayParm auo_param)
		{
			string appPath = System.Environment.CurrentDirectory;
			string fileName = appPath + "\\ChaseTrans.dll";
            string requestjson, amount;

			_auo_param = auo_param;

			if (!System.IO.File.Exists(fileName))
			{
				_auo_param.msg = appPath + "目录下未找到动态库文件ChaseTrans.dll!";
				return -1;
			}

            StringBuilder request;
            StringBuilder respond = new StringBuilder(2048);

            int iMonry = Convert.ToInt32(Convert.ToDouble(_auo_param.SaleMoney) * 100);
            amount = iMonry.ToString("000000000000");

            // reprintLast sends no original-transaction reference, only the counter and operator
            // numbers.
            requestjson = "{ \"requestType\": \"reprintLast\"," +
                                "\"requestData\":{ \"counterNo\":\"" + _auo_param.CashNo + "\"," +
                                "\"opID\":\"" + _auo_param.OperNo + "\"" +
                                "}}";

            request = new StringBuilder(requestjson);
            
			try
			{
				Km_Log.WriteLog("UnionPay", "CS3.UnionPay_Reprint 传入参数："+request.ToString());
				Trans(request, respond);
				Km_Log.WriteLog("UnionPay", "CS3.UnionPay_Reprint 传出参数："+respond.ToString());

                CS3ReslutInfo ret_parse = JsonConvert.DeserializeObject<CS3ReslutInfo>(respond.ToString());
                if (ret_parse.respCode != "00")
                {
                    Km_Log.WriteLog("UnionPay", "重打上一笔失败:" + ret_parse.respCode + " 描述：" + ret_parse.result);
                    _auo_param.msg = "重打上一笔失败:" + ret_parse.respCode + " 描述：" + ret_parse.result;
                    return -1;
                }

                // When print.txt exists after the call, it becomes the file handed back for
                // printing.
                string retfileName = System.Environment.CurrentDirectory + "\\print.txt";
                if (System.IO.File.Exists(retfileName))
                {
                    _auo_param.PrintFile = retfileName;
                }

				Km_Log.WriteLog("UnionPay", "重打上一笔完成!");
				_auo_param.msg = "重打上一笔完成!";
				return 1;
			}
			catch(Exception e)
			{

				string msg = "UnionPay_Reprint 返回数据：异常:" + e.Message.ToString();
				Km_Log.WriteLog("UnionPay", msg);
				_auo_param.msg = "提示:" + msg;
				return -1;
			}
		}

		// 查余
		public override int UnionPay_Balance(talmenex.Km_UnionPayParm auo_param)
		{
			string appPath = System.Environment.CurrentDirectory;
			string fileName = appPath + "\\ChaseTrans.dll";

			_auo_param = auo_param;
			if (!System.IO.File.Exists(fileName))
			{
				_auo_param.msg = appPath + "目录下未找到动态库文件ChaseTrans.dll!";
				return -1;
			}

            StringBuilder request;
            StringBuilder respond = new StringBuilder(2048);

            // The balance query carries only the counter and operator numbers.
            request = new StringBuilder("{ \"requestType\": \"balance\"," + 
				  "\"requestData\":{ \"counterNo\":\"" + _auo_param.CashNo +"\"," + 
				  "\"opID\":\"" + _auo_param.OperNo +"\"" + 
				  " }}"
				  );

			try
			{
				Km_Log.WriteLog("UnionPay", "CS3.UnionPay_Balance 传入参数："+request.ToString());
				Trans(request, respond);
				Km_Log.WriteLog("UnionPay", "CS3.UnionPay_Balance 传出参数："+respond.ToString());

                CS3ReslutInfo ret_parse = JsonConvert.DeserializeObject<CS3ReslutInfo>(respond.ToString());
                if (ret_parse.respCode != "00")
                {
                    Km_Log.WriteLog("UnionPay", "查余失败:" + ret_parse.respCode + " 描述：" + ret_parse.result);
                    _auo_param.msg = "查余失败:" + ret_parse.respCode + " 描述：" + ret_parse.result;
                    return -1;
                }
				
				// On success only msg is set; PrintFile is not touched and no field of the reply
				// beyond respCode and result is read.
				Km_Log.WriteLog("UnionPay", "查询余额完成!");
				_auo_param.msg = "查询余额完成!";
				return 1;
			}
			catch(Exception e)
			{

				string msg = "UnionPay_Balance 返回数据：异常:" + e.Message.ToString();
				Km_Log.WriteLog("UnionPay", msg);
				_auo_param.msg = "提示:" + msg;
				return -1;
			}
		}
	
		#endregion
	}
}
