/*
 * Runs barcode sale and refund transactions against a bank payment gateway, and status queries for
 * each, as signed form posts. UnionPay_Sale and UnionPay_Return store the caller's parameters on
 * the base class and hand off to the base Pay_Main and Return_Main. Pay_Detail and Return_Detail
 * read connection settings from kmjxc.ini, take a scanned code from a dialog, build a biz_content
 * JSON string, sign it with CreateSign and post it through DoPost. The detail and search methods
 * return 1 for success, 0 for pending (with payparm.PayType and payparm.OrderNo set for a later
 * Pay_Search or Return_Search) and -1 for failure (reason in UnionPayParm.msg), or else pass back
 * CheckOrderOverTime's result when the outcome is unknown.
 */
using System;
using static talmenex.Km_UnionCommon;
using System.Collections.Generic;
using System.Data;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Web;

using talmenex.Helper;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;




using Microsoft.Win32;
using System.Linq;

using System.Security;

using System.Text;
using System.Security.Cryptography;


using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Security;
namespace talmenex.Km_UnionPayAll
{
	public class Km_UnionPaydcjt1 : Km_UnionPayClass
	{
		/// <summary>
		/// Holds the full endpoint URL of the current call. Each operation first resets it from the
		/// INI base URL and then appends its own path, so appended paths never pile up across
		/// calls.
		/// </summary>
		private string postUrl = "";
		
		private Km_UnionPayParm _auo_param;

		/// <summary>
		/// Points to the same INI file as Ini. This path is passed to the settings dialog so that
		/// it can write the values the methods later read.
		/// </summary>
		public string IniFileStr = Environment.CurrentDirectory + "\\kmjxc.ini";

		private Km_IniFile Ini = new Km_IniFile(Environment.CurrentDirectory + "\\kmjxc.ini");
		
		/// <summary>
		/// Sent unchanged as msg_id in every request, and also checked for emptiness along with the
		/// configured values.
		/// </summary>
		private string msg_id = "1adc3436052e4496b2afa34e1eee000";

		public static string UnionType = "DCJT1:交通银行条码支付5*Km_UnionPaydcjt1";

		public Km_UnionPaydcjt1()
		{
			
			// str_name holds the dialog labels and str_ini holds the matching INI keys of the
			// UNIONPAY section. Both arrays must keep the same order and length, because each
			// label pairs with the key at the same index.
			this.str_name = new string[]
			{
				"请求地址",
				"商户编号",
				"应用ID标识",
				"RSA密钥",
				
			};
			this.str_ini = new string[]
			{
				"url",
				"mer_ptc_id",
				"app_id",
				"privatekey",
				
			};
			this.funType = "5";
		}


		/// <summary>
		/// Stores the parameters on the base class before delegating, because the detail and search
		/// methods read and write UnionPayParm (for example msg) instead of taking it as an
		/// argument.
		/// </summary>
		public override int UnionPay_Sale(Km_UnionPayParm auo_param)
		{
			base.UnionPayParm = auo_param;
			return this.Pay_Main(auo_param);
		}

		public override int UnionPay_Return(Km_UnionPayParm auo_param)
		{
			base.UnionPayParm = auo_param;
			return this.Return_Main(auo_param);
		}

		/// <summary>
		/// Sends one scan-code sale. It returns 1 on success, 0 when the bank reports the sale as
		/// still processing (payparm then carries the bank order number for Pay_Search), and -1 on
		/// a definite failure. When the outcome cannot be read, it returns the result of
		/// CheckOrderOverTime.
		/// </summary>
		public override int Pay_Detail(PayParameter payparm)
		{
			this.postUrl = this.Ini.ReadString("UNIONPAY", "url", "https://203.0.113.10:9443");
			string cashServerIp = this.Ini.ReadString("UNIONPAY", "ip", "127.0.0.1");
			string pay_code = this.Ini.ReadString("UNIONPAY", "mer_ptc_id", "");
			string appId = this.Ini.ReadString("UNIONPAY", "app_id", "");
			string privatekey = this.Ini.ReadString("UNIONPAY", "privatekey", "");
			
			// If any setting is missing, the settings dialog is shown. Only a non-empty ReTurn
			// from the dialog aborts the call. Otherwise the method goes on with the values it has
			// already read.
			if (this.postUrl == "" || pay_code == "" || cashServerIp == "" || appId == "" || this.msg_id == "" || privatekey == "")
			{
				Km_UnionPayMsgInfo km_MsgInfo = new Km_UnionPayMsgInfo(base.UnionPayParm, this.IniFileStr, this.str_name, this.str_ini, "");
				km_MsgInfo.ShowDialog();
				if (km_MsgInfo.ReTurn != "")
				{
					base.UnionPayParm.msg = km_MsgInfo.ReTurn;
					return -1;
				}
			}
			this.postUrl += "/api/pmssMpng/MPNG210002/v1";

			Km_Log.WriteLog("消费 请求地址:" + this.postUrl, "", null);

			// The "W" dialog collects the customer's payment code. A blank result, after trimming,
			// counts as a cancelled scan.
			Km_UnionPaywayInfo _Km_UnionPaywayInfo = new Km_UnionPaywayInfo("W");
			_Km_UnionPaywayInfo.ShowDialog();
			string scan_code_text = _Km_UnionPaywayInfo.Returns.Trim();

			if (scan_code_text == "")
			{
				base.UnionPayParm.msg = "取消扫码消费操作！";
				return -1;
			}

			// The merchant-side transaction number. It is kept so that the manual-confirmation
			// paths below can report it when the bank's reply is unusable.
			string pay_mer_tran_no = base.NewPayOrderNo(0);
			
			// Each DateTime.Now call reads the clock separately, so trans_time,
			// mer_trade_date/time and timestamp can differ if a second boundary passes between
			// them.
			JObject req_head = new JObject
			{
				{
					"trans_time",
					DateTime.Now.ToString("yyyyMMddHHmmss")
				},
				{
					"version",
					"1.0"
				}
			};
			JObject req_body = new JObject
			{
				{
					"scan_code_text",
					scan_code_text
				},
				{
					"mer_memo",
					base.UnionPayParm.CashNo + "-" + base.UnionPayParm.OperNo
				},
				{
					"currency",
					"CNY"
				},
				{
					"tran_scene",
					"B2C-API-SCANCODE"
				},
		
				{
					"ip",
					cashServerIp
				},
				{
					"mer_ptc_id",
					pay_code
				},
				{
					"mer_trade_time",
					DateTime.Now.ToString("HHmmss")
				},
				{
					"mer_trade_date",
					DateTime.Now.ToString("yyyyMMdd")
				},
				{
					"total_amount",
					base.UnionPayParm.SaleMoney.ToString()
				},
				{
					"location",
					"ONLINE"
				},
				{
					"pay_mer_tran_no",
					pay_mer_tran_no
				}
			};
			// biz_content is the text req_head followed by req_body, joined by hand into one JSON
			// string. It is signed as part of the request and sent as a single form value.
			string strSign = string.Concat(new string[]
			{
				"{\"req_head\":",
				Json.ToJson(req_head),
				",\"req_body\":",
				Json.ToJson(req_body),
				"}"
			});

			Km_Log.WriteLog("消费 biz_content数据:" + strSign, "", null);

			JObject request = new JObject
			{
				{
					"app_id",
					appId
				},
				{
					"msg_id",
					this.msg_id
				},
				{
					"fmt_type",
					"json"
				},
				{
					"timestamp",
					DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")
				},
				{
					"biz_content",
					strSign
				}
			};
			// The endpoint path plus "?" is the prefix of the signed text. For example, the text
			// becomes
			// "/api/pmssMpng/MPNG210002/v1?app_id=…&biz_content=…&fmt_type=json&msg_id=…&timestamp=…",
			// because the keys are sorted before joining.
			string bussinsessValue = this.CreateSign("/api/pmssMpng/MPNG210002/v1?", request, privatekey);


            Km_Log.WriteLog("消费 得到签名数据:" + bussinsessValue, "", null);

			// Only the sign value is URL-encoded. Base64 output can contain +, / and =, and form
			// decoding would otherwise change those characters.
			request.Add("sign", HttpUtility.UrlEncode(bussinsessValue));
			
			// The posted body is built again from the sorted keys, so sign falls between msg_id
			// and timestamp in the form data.
			SortedDictionary<string, object> sortedDictionary = this.datasort(request);
			string postData = this.GetKeyValue(sortedDictionary);
            string response = "";
			try
			{
				

					response = this.DoPost(this.postUrl, postData, "application/x-www-form-urlencoded", "application/json");
					

                Km_Log.WriteLog("消费 请求返回:" + response, "", null);

				// A reply that contains the text 返回码 is treated as an error message, not JSON. The
				// result is then unknown, so the merchant number goes to CheckOrderOverTime for
				// manual confirmation.
				if (response.ToString().Trim().Contains("返回码"))
				{
					base.UnionPayParm.msg = "消费失败！网络请求返回异常：" + response.ToString().Trim();
                    Km_Log.WriteLog("消费失败！网络请求返回异常：" + response.ToString().Trim(), "", null);
					payparm.PayType = NumPayType.Pay;

					payparm.OrderNo = pay_mer_tran_no;

					string msg = "银联交易结果获取异常，请人工确认交易结果!\n" + response.ToString() + "\n银联交易凭证号：" + pay_mer_tran_no;
					return CheckOrderOverTime(payparm.OrderNo, payparm, msg);
				}

				// From here on, any missing field or non-JSON reply throws, and the catch block
				// below sends the sale to manual confirmation.
				JObject rsp = JsonConvert.DeserializeObject<JObject>(response);

				string biz_state = rsp["biz_state"].ToString();
				string rsp_msg = rsp["rsp_msg"].ToString();

				if (biz_state == null) biz_state = "";

                Km_Log.WriteLog("消费 业务返回码:" + biz_state + ";业务返回码描述：" + rsp_msg, "", null); 

				// biz_state "S" only means that the request was accepted. The trade result is in
				// rsp_head.response_status: F is a failure, S a success and P pending, and any
				// other value is treated as a failure.
				if (biz_state == "S")
				{
					// rsp_head and rsp_body are read by turning the token back into text and
					// parsing it again. This works whether the gateway sends them as nested
					// objects or as JSON strings.
					JObject rsp_head = JsonConvert.DeserializeObject<JObject>(rsp["rsp_head"].ToString());
					
					string response_code = rsp_head["response_code"].ToString();
					string response_status = rsp_head["response_status"].ToString();

					
					if (response_status == "F")
					{
						base.UnionPayParm.msg = "消费失败:" + rsp_head["response_msg"].ToString();
                        Km_Log.WriteLog("消费失败:" + rsp_head["response_msg"].ToString(), "", null);
						return -1;
					}

					string sys_order_no = JsonConvert.DeserializeObject<JObject>(rsp["rsp_body"].ToString())["sys_order_no"].ToString();

                    Km_Log.WriteLog("消费 交行内部订单号:" + sys_order_no + ";交易状态:" + response_status, "", null);

					if (response_status == "S")
					{
							base.UnionPayParm.msg = "消费成功";
							Km_Log.WriteLog("UnionPay_sale 消费成功！", "", null);
							return 1;
					}

					// For a pending sale, the bank's sys_order_no is stored in payparm.OrderNo,
					// and Pay_Search later queries by this number.
					if (response_status == "P")
					{
						payparm.PayType = NumPayType.Pay;
						payparm.OrderNo = sys_order_no;
						return 0;
					}
					base.UnionPayParm.msg = "消费失败";
                    Km_Log.WriteLog("UnionPay_sale 消费失败！", "", null);
					return -1;
				}
				else
				{
					// Any biz_state other than "S" is a failure. The bank's code and message are
					// put into the text shown to the user.
					base.UnionPayParm.msg = "消费失败 银行返回码:" + biz_state + " 返回信息:" + rsp_msg;
					Km_Log.WriteLog("UnionPay_sale 消费失败！" + base.UnionPayParm.msg, "", null);
					return -1;
				}
			}
			catch (System.Exception ex)
			{
				// Network errors and parse errors both land here. The sale may have gone through
				// at the bank, so the merchant number is passed to CheckOrderOverTime and -1 is
				// not returned directly.
				Km_Log.WriteLog("消费 返回数据异常:" + ex.Message.ToString() + ";走人工确认", "", null);

				string msg = "银联交易结果获取异常，请人工确认交易结果!\n" + ex.Message.ToString() + "\n银联交易凭证号：" + pay_mer_tran_no;
				payparm.PayType = NumPayType.Pay;
				payparm.OrderNo = pay_mer_tran_no;
				return CheckOrderOverTime(payparm.OrderNo, payparm, msg);

			}
			
		}

		/// <summary>
		/// Refunds a prior sale. It follows the same sign, post and result steps as Pay_Detail, on
		/// the refund endpoint with version 2.0, and uses NumPayType.Return for pending and unknown
		/// results.
		/// </summary>
		public override int Return_Detail(PayParameter payparm)
		{
			this.postUrl = this.Ini.ReadString("UNIONPAY", "url", "https://203.0.113.10:9443");
			string cashServerIp = this.Ini.ReadString("UNIONPAY", "ip", "127.0.0.1");
			string pay_code = this.Ini.ReadString("UNIONPAY", "mer_ptc_id", "");
			string appId = this.Ini.ReadString("UNIONPAY", "app_id", "");
			string privatekey = this.Ini.ReadString("UNIONPAY", "privatekey", "");

			
			
			if (this.postUrl == "" || pay_code == "" || cashServerIp == "" || appId == "" || this.msg_id == "" || privatekey == "")
			{
				Km_UnionPayMsgInfo km_MsgInfo = new Km_UnionPayMsgInfo(base.UnionPayParm, this.IniFileStr, this.str_name, this.str_ini, "");
				km_MsgInfo.ShowDialog();
				if (km_MsgInfo.ReTurn != "")
				{
					base.UnionPayParm.msg = km_MsgInfo.ReTurn;
					return -1;
				}
			}
			this.postUrl += "/api/pmssMpng/MPNG020701/v1";

			Km_Log.WriteLog("退款 请求地址:" + this.postUrl, "", null);

			// The "W1" dialog returns the original bank order number, and the refund uses it as
			// sys_order_no.
			Km_UnionPaywayInfo _Km_UnionPaywayInfo = new Km_UnionPaywayInfo("W1");
			_Km_UnionPaywayInfo.ShowDialog();
			string scan_code_text = _Km_UnionPaywayInfo.Returns.Trim();

			if (scan_code_text == "")
			{
				base.UnionPayParm.msg = "取消扫码退货操作！";
				return -1;
			}

			
			string originalOrderId = scan_code_text;

			string refund_mer_tran_no;
			// The refund number is the first 28 characters of a new order number, so
			// NewPayOrderNo(0) must return at least 28 characters or Substring throws.
			refund_mer_tran_no = base.NewPayOrderNo(0).Substring(0, 28);

			JObject req_head = new JObject
			{
				{
					"trans_time",
					DateTime.Now.ToString("yyyyMMddHHmmss")
				},
				{
					"version",
					"2.0"
				}
			};
			JObject req_body = new JObject
			{
				{
					"tran_scene",
					"B2C-API-DISPLAYCODE"
				},
				{
					"mer_ptc_id",
					pay_code
				},
				{
					"amount",
					base.UnionPayParm.SaleMoney.ToString()
				},
				{
					"sys_order_no",
					originalOrderId
				},
				{
					"refund_mer_tran_no",
					refund_mer_tran_no
				},
				{
					"mer_memo",
					base.UnionPayParm.CashNo + "-" + base.UnionPayParm.OperNo
				},
				{
					"currency",
					"CNY"
				},
				{
					"mer_refund_time",
					DateTime.Now.ToString("HHmmss")
				},
				{
					"mer_refund_date",
					DateTime.Now.ToString("yyyyMMdd")
				}

			};
			string strSign = string.Concat(new string[]
			{
				"{\"req_head\":",
				Json.ToJson(req_head),
				",\"req_body\":",
				Json.ToJson(req_body),
				"}"
			});


            Km_Log.WriteLog("退款 biz_content数据:" + strSign, "", null);
			
			JObject request = new JObject
			{
				{
					"app_id",
					appId
				},
				{
					"msg_id",
					this.msg_id
				},
				{
					"fmt_type",
					"json"
				},
				{
					"timestamp",
					DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")
				},
				{
					"biz_content",
					strSign
				}
			};
			string bussinsessValue = this.CreateSign("/api/pmssMpng/MPNG020701/v1?", request, privatekey);

            Km_Log.WriteLog("退款 得到签名数据:" + bussinsessValue, "", null);


			request.Add("sign", HttpUtility.UrlEncode(bussinsessValue));


            SortedDictionary<string, object> sortedDictionary = this.datasort(request);
			string postData = this.GetKeyValue(sortedDictionary);

            
			string response = "";
            Km_Log.WriteLog("退款 请求传入:" + this.postUrl, "", null);
			try
			{
				response = this.DoPost(this.postUrl, postData, "application/x-www-form-urlencoded", "application/json");
                Km_Log.WriteLog("退款 请求返回:" + response, "", null);

				if (response.ToString().Trim().Contains("返回码"))
				{
					base.UnionPayParm.msg = "退款失败！网络请求返回异常：" + response.ToString().Trim();
					Km_Log.WriteLog("退款失败！网络请求返回异常：" + response.ToString().Trim(), "", null);

					string msg = "银联交易结果获取异常，请人工确认交易结果!\n" + response.ToString() + "\n银联交易凭证号：" + refund_mer_tran_no;
					payparm.PayType = NumPayType.Return;
					payparm.OrderNo = refund_mer_tran_no;
					return CheckOrderOverTime(payparm.OrderNo, payparm, msg);
				}


				JObject rsp = JsonConvert.DeserializeObject<JObject>(response);

				string biz_state = rsp["biz_state"].ToString();
				string rsp_msg = rsp["rsp_msg"].ToString();

				if (biz_state == null) biz_state = "";

                Km_Log.WriteLog("退款 业务返回码:" + biz_state + ";业务返回码描述：" + rsp_msg, "", null); 


				if (biz_state == "S")
				{
					JObject rsp_head = JsonConvert.DeserializeObject<JObject>(rsp["rsp_head"].ToString());

					string response_code = rsp_head["response_code"].ToString();
					string response_status = rsp_head["response_status"].ToString();


					if (response_status == "F")
					{
						base.UnionPayParm.msg = "退款失败:" + rsp_head["response_msg"].ToString();
                        Km_Log.WriteLog("退款失败:" + rsp_head["response_msg"].ToString(), "", null);

						return -1;
					}

					string sys_order_no = JsonConvert.DeserializeObject<JObject>(rsp["rsp_body"].ToString())["sys_order_no"].ToString();

                    Km_Log.WriteLog("退款 交行内部订单号:" + sys_order_no + ";交易状态:" + response_status, "", null);


					if (response_status == "S")
					{
						base.UnionPayParm.msg = "退款成功";
						Km_Log.WriteLog("退款成功！", "", null);
                        return 1;
					}

					// A pending refund stores the bank's sys_order_no in payparm for
					// Return_Search.
					if (response_status == "P")
					{
						payparm.PayType = NumPayType.Return;
						payparm.OrderNo = sys_order_no;

						return 0;
					}

					base.UnionPayParm.msg = "退款失败";
                    Km_Log.WriteLog("退款失败！", "", null);
					return -1;
				}
				else
				{
					base.UnionPayParm.msg = "退款失败 银行返回码:" + biz_state + " 返回信息:" + rsp_msg;
					Km_Log.WriteLog("退款失败！" + base.UnionPayParm.msg, "", null);
					return -1;
				}

			}
			catch (System.Exception ex)
			{
				string msg = "退款 返回数据异常:" + ex.Message.ToString()+ ";走人工确认";

				Km_Log.WriteLog(msg, "", null);
                // A connection closed while sending means that the request never reached the
                // server, in the Chinese or the English text of the framework message. That case
                // fails at once with a domain-connection message and skips manual confirmation.
                if (msg.Contains("基础连接已经关闭: 发送时发生错误") || msg.Contains("The underlying connection was closed: An unexpected error occurred on a send"))
                {
                    base.UnionPayParm.msg = "【" + km_payfun.PayStrParm.GmcTypeName + "】交易请求的域名[" + postUrl + "]连接异常!";
                    return -1;
                }

                // Every other exception leaves the refund outcome unknown, so the refund number is
                // passed to CheckOrderOverTime.
                msg = "银联交易结果获取异常，请人工确认交易结果!\n" + ex.Message.ToString() + "\n银联交易凭证号：" + refund_mer_tran_no;
				payparm.PayType = NumPayType.Return;
				payparm.OrderNo = refund_mer_tran_no;
				return CheckOrderOverTime(payparm.OrderNo, payparm, msg);
			}
			
		}

		/// <summary>
		/// Queries a pending sale by payparm.OrderNo. Unlike Pay_Detail, it does not check for
		/// missing settings. Any exception, unreadable reply or non-"S" biz_state returns -1
		/// directly, without manual confirmation.
		/// </summary>
		public override int Pay_Search(PayParameter payparm)
		{
			this.postUrl = this.Ini.ReadString("UNIONPAY", "url", "https://203.0.113.10:9443");
			string cashServerIp = this.Ini.ReadString("UNIONPAY", "ip", "127.0.0.1");
			string pay_code = this.Ini.ReadString("UNIONPAY", "mer_ptc_id", "");
			string appId = this.Ini.ReadString("UNIONPAY", "app_id", "");
			string privatekey = this.Ini.ReadString("UNIONPAY", "privatekey", "");

			this.postUrl += "/api/pmssMpng/MPNG020702/v1";
			
			Km_Log.WriteLog("第" + payparm.TryCount.ToString() + "次查询 请求地址:" + this.postUrl, "", null);

			JObject obj_header = new JObject
			{
				{
					"trans_time",
					DateTime.Now.ToString("yyyyMMddHHmmss")
				},
				{
					"version",
					"1.0"
				}
			};

			JObject obj_content = new JObject
			{

				{
					"tran_scene",
					"B2C-API-DISPLAYCODE"
				},
				{
					"mer_ptc_id",
					pay_code
				},
				{
					"sys_order_no",
					payparm.OrderNo
				}
			};
			// The biz_content string is built the same way as in the detail methods, so the
			// signature input has the same shape.
			string strSign = "{\"req_head\":" + Json.ToJson(obj_header) + ",\"req_body\":" + Json.ToJson(obj_content) + "}";

			Km_Log.WriteLog("第" + payparm.TryCount.ToString() + "次查询 biz_content数据:" + strSign, "", null);

			JObject obj_all = new JObject
			{
				{
					"app_id",
					appId
				},
				{
					"msg_id",
					this.msg_id
				},
				{
					"fmt_type",
					"json"
				},
				{
					"timestamp",
					DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")
				},
				{
					"biz_content",
					strSign
				}
			};
			string bussinsessValue = this.CreateSign("/api/pmssMpng/MPNG020702/v1?", obj_all, privatekey);

			Km_Log.WriteLog("第" + payparm.TryCount.ToString() + "次查询 得到签名数据:" + bussinsessValue, "", null);

			obj_all.Add("sign", HttpUtility.UrlEncode(bussinsessValue));

			SortedDictionary<string, object> sortedDictionary = this.datasort(obj_all);
			string postData = this.GetKeyValue(sortedDictionary);

			try
			{
				string response = this.DoPost(this.postUrl, postData, "application/x-www-form-urlencoded", "application/json");

				Km_Log.WriteLog("第" + payparm.TryCount.ToString() + "次查询 银行返回:" + response.ToString(), "", null);

				JObject rsp = JsonConvert.DeserializeObject<JObject>(response);

				string biz_state = rsp["biz_state"].ToString();
				string rsp_msg = rsp["rsp_msg"].ToString();

				if (biz_state == null) biz_state = "";

				Km_Log.WriteLog("第" + payparm.TryCount.ToString() + "次查询 业务返回码:" + biz_state + ";业务返回码描述：" + rsp_msg, "", null); 


				// biz_state must be "S" before rsp_head is read. A rejected query is reported as a
				// failed sale.
				if (biz_state != "S")
				{
					//返回失败或者请求失败
					this.UnionPayParm.msg = "消费失败！返应码:" + biz_state + ";返回码描述:" + rsp_msg;
					return -1;
				}

				JObject rsp_head = JsonConvert.DeserializeObject<JObject>(rsp["rsp_head"].ToString());

				string response_code = rsp_head["response_code"].ToString();
				string response_status = rsp_head["response_status"].ToString();


				if (response_status == "F")
				{
					UnionPayParm.msg = "消费失败:" + rsp_head["response_msg"].ToString();
					Km_Log.WriteLog("消费失败:" + rsp_head["response_msg"].ToString(), "", null);

					return -1;
				}

				// The final state comes from rsp_body.tran_state and not from response_status.
				// SUCCESS returns 1, PROCESS returns 0 so that the query can be repeated, and any
				// other value returns -1.
				string tran_state = JsonConvert.DeserializeObject<JObject>(rsp["rsp_body"].ToString())["tran_state"].ToString();

				Km_Log.WriteLog("第" + payparm.TryCount.ToString() + "次查询 交行内部订单号:" + payparm.OrderNo + ";交易状态:" + tran_state, "", null);

				if (tran_state == "SUCCESS")
				{
					UnionPayParm.msg = "消费成功！";
					// On success, the queried order number is copied into UnionPayParm.CardNo.
					UnionPayParm.CardNo = payparm.OrderNo;
					return 1;
				}

				if (tran_state == "PROCESS")
				{
					//需重新发起查询交易
					payparm.PayType = NumPayType.Pay;
					payparm.OrderNo = payparm.OrderNo;
					return 0;
				}

				UnionPayParm.msg = "第" + payparm.TryCount.ToString() + "次查询交易失败！订单状态是:" + tran_state;
				return -1;

			}
			catch (Exception ex)
			{
				// TryCount appears in every log line and message, so that repeated queries of one
				// order can be told apart.
				string msg = "第" + payparm.TryCount.ToString() + "次查询 返回数据：异常:" + ex.Message.ToString();

				Km_Log.WriteLog(msg, "", null);

				UnionPayParm.msg = msg;
				return -1;
			}
		}

		/// <summary>
		/// Queries a pending refund on its own endpoint. It has the same state handling as
		/// Pay_Search but uses refund messages and NumPayType.Return when the state is PROCESS.
		/// </summary>
		public override int Return_Search(PayParameter payparm)
		{
			this.postUrl = this.Ini.ReadString("UNIONPAY", "url", "https://203.0.113.10:9443");
			string cashServerIp = this.Ini.ReadString("UNIONPAY", "ip", "127.0.0.1");
			string pay_code = this.Ini.ReadString("UNIONPAY", "mer_ptc_id", "");
			string appId = this.Ini.ReadString("UNIONPAY", "app_id", "");
			string privatekey = this.Ini.ReadString("UNIONPAY", "privatekey", "");

			this.postUrl += "/api/pmssMpng/MPNG020703/v1";

			Km_Log.WriteLog("第" + payparm.TryCount.ToString() + "次退款查询 请求地址:" + this.postUrl, "", null);

			JObject obj_header = new JObject
			{
				{
					"trans_time",
					DateTime.Now.ToString("yyyyMMddHHmmss")
				},
				{
					"version",
					"1.0"
				}
			};

			JObject obj_content = new JObject
			{

				{
					"tran_scene",
					"B2C-API-DISPLAYCODE"
				},
				{
					"mer_ptc_id",
					pay_code
				},
				{
					"sys_order_no",
					payparm.OrderNo
				}
			};
			string strSign = "{\"req_head\":" + Json.ToJson(obj_header) + ",\"req_body\":" + Json.ToJson(obj_content) + "}";


            Km_Log.WriteLog("第" + payparm.TryCount.ToString() + "次退款查询 biz_content数据:" + strSign, "", null);

			JObject obj_all = new JObject
			{
				{
					"app_id",
					appId
				},
				{
					"msg_id",
					this.msg_id
				},
				{
					"fmt_type",
					"json"
				},
				{
					"timestamp",
					DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")
				},
				{
					"biz_content",
					strSign
				}
			};

			string bussinsessValue = this.CreateSign("/api/pmssMpng/MPNG020703/v1?", obj_all, privatekey);

            Km_Log.WriteLog("第" + payparm.TryCount.ToString() + "次退款查询 得到签名数据:" + bussinsessValue, "", null);

			obj_all.Add("sign", HttpUtility.UrlEncode(bussinsessValue));

			SortedDictionary<string, object> sortedDictionary = this.datasort(obj_all);
			string postData = this.GetKeyValue(sortedDictionary);


			try
			{
				string response = this.DoPost(this.postUrl, postData, "application/x-www-form-urlencoded", "application/json");

				Km_Log.WriteLog("第" + payparm.TryCount.ToString() + "次退款查询 银行返回:" + response.ToString(), "", null);

				JObject rsp = JsonConvert.DeserializeObject<JObject>(response);

				string biz_state = rsp["biz_state"].ToString();
				string rsp_msg = rsp["rsp_msg"].ToString();

				if (biz_state == null) biz_state = "";

                Km_Log.WriteLog("第" + payparm.TryCount.ToString() + "次退款查询 业务返回码:" + biz_state + ";业务返回码描述：" + rsp_msg, "", null);


				if (biz_state != "S")
				{
					//返回失败或者请求失败
					this.UnionPayParm.msg = "退款失败！返应码:" + biz_state + ";返回码描述:" + rsp_msg;
					return -1;
				}

				JObject rsp_head = JsonConvert.DeserializeObject<JObject>(rsp["rsp_head"].ToString());

				string response_code = rsp_head["response_code"].ToString();
				string response_status = rsp_head["response_status"].ToString();


				if (response_status == "F")
				{
					UnionPayParm.msg = "退款失败:" + rsp_head["response_msg"].ToString();
					Km_Log.WriteLog("退款失败:" + rsp_head["response_msg"].ToString(), "", null);
					return -1;
				}

				// As in Pay_Search, tran_state SUCCESS gives 1, PROCESS gives 0 and every other
				// value gives -1.
				string tran_state = JsonConvert.DeserializeObject<JObject>(rsp["rsp_body"].ToString())["tran_state"].ToString();

				Km_Log.WriteLog("第" + payparm.TryCount.ToString() + "次退款查询 交行内部订单号:" + payparm.OrderNo + ";交易状态:" + tran_state, "", null);

				if (tran_state == "SUCCESS")
				{
					//退款成功
					UnionPayParm.msg = "退款成功！";
					UnionPayParm.CardNo = payparm.OrderNo;

					return 1;
				}

				if (tran_state == "PROCESS")
				{
					//需重新发起查询交易
					payparm.PayType = NumPayType.Return;
					payparm.OrderNo = payparm.OrderNo;
					return 0;
				}

				UnionPayParm.msg = "第" + payparm.TryCount.ToString() + "次查询交易失败！订单状态是:" + tran_state;
				return -1;

			}
			catch (Exception ex)
			{
				string msg = "第" + payparm.TryCount.ToString() + "次退款查询 返回数据：异常:" + ex.Message.ToString();
				Km_Log.WriteLog(msg, "", null);

				UnionPayParm.msg = msg;
				return -1;
			}
		}

		/// <summary>
		/// Signs the sorted key=value text of strsign, with head as its prefix, using SHA256withRSA
		/// and the key loaded by RsaKeyHelper.loadPrivateKeyPk8. It returns the signature as
		/// Base64. On any exception it returns "" and puts the error in UnionPayParm.msg.
		/// </summary>
		public string CreateSign(string head, JObject strsign, string prikey)
		{
			try
			{
				// Sorting by key makes the signed text independent of the order in which the
				// JObject was filled.
				SortedDictionary<string, object> sortedDictionary = this.datasort(strsign);
				string keyValue = this.GetKeyValue(sortedDictionary);

				Km_Log.WriteLog("排序后字符串：" + keyValue, "", null);

				string signText = head + keyValue;

				Km_Log.WriteLog("待签名字符串：" + signText, "", null);

				AsymmetricKeyParameter privatekey = null;
				privatekey = RsaKeyHelper.loadPrivateKeyPk8(prikey);


				// The signature is taken over the UTF-8 bytes of the whole string, so any change
				// to prefix, key order or values after signing produces a different signature.
				ISigner signer = SignerUtilities.GetSigner("SHA256WithRSA");
				signer.Init(true, privatekey);
				byte[] bytes = Encoding.UTF8.GetBytes(signText);
				signer.BlockUpdate(bytes, 0, bytes.Length);
				return Convert.ToBase64String(signer.GenerateSignature());
			}
			catch (System.Exception ex)
			{
				string msg = "签名数据异常:" + ex.Message.ToString();

				Km_Log.WriteLog(msg, "", null);

				base.UnionPayParm.msg = "提示:" + msg;
				return "";
			}
		}

		/// <summary>
		/// Copies a JObject into a key-sorted dictionary. Plain values are kept as JValue, nested
		/// objects are sorted recursively, and arrays become arrays of sorted dictionaries. Every
		/// array element is cast to JObject, so an array of plain values throws
		/// InvalidCastException. Tokens of any other kind are dropped.
		/// </summary>
		public SortedDictionary<string, object> datasort(JObject obj)
		{
			SortedDictionary<string, object> sortedDictionary = new SortedDictionary<string, object>();
			foreach (KeyValuePair<string, Newtonsoft.Json.Linq.JToken> keyValuePair in obj)
			{
				if (keyValuePair.Value is JValue)
				{
					sortedDictionary.Add(keyValuePair.Key, keyValuePair.Value);
				}
				else if (keyValuePair.Value is JObject)
				{
					sortedDictionary.Add(keyValuePair.Key, this.datasort((JObject)keyValuePair.Value));
				}
				else if (keyValuePair.Value is JArray)
				{
					SortedDictionary<string, object>[] array = new SortedDictionary<string, object>[keyValuePair.Value.Count<Newtonsoft.Json.Linq.JToken>()];
					for (int i = 0; i < keyValuePair.Value.Count<Newtonsoft.Json.Linq.JToken>(); i++)
					{
						array[i] = this.datasort((JObject)keyValuePair.Value[i]);
					}
					sortedDictionary.Add(keyValuePair.Key, array);
				}
			}
			return sortedDictionary;
		}

		/// <summary>
		/// Joins the entries in key order as key=value pairs separated by &amp;. For example,
		/// {a:"1", b:"2"} becomes "a=1&amp;b=2", and an empty dictionary gives "". A string JValue
		/// prints without quotes, so the values go in as plain text.
		/// </summary>
		public string GetKeyValue(SortedDictionary<string, object> res)
		{
			StringBuilder stringBuilder = new StringBuilder();
			foreach (KeyValuePair<string, object> keyValuePair in res)
			{
				string text = keyValuePair.Value.ToString();
				stringBuilder.Append(keyValuePair.Key + "=" + text + "&");
			}
			// Removes the & left after the last pair.
			return stringBuilder.ToString().TrimEnd(new char[]
			{
				'&'
			});
		}

		/// <summary>
		/// Posts through Km_HttpHelper.HttpByC. When the helper fills its ref text output, that
		/// text is returned in place of its return value, so callers get one string whichever way
		/// the helper reports.
		/// </summary>
		private string DoPost(string url, string postData, string contentType = "application/x-www-form-urlencoded", string acceptType = "application/json")
		{
			string text = "";
			string result = Km_HttpHelper.HttpByC("POST", url, contentType, 20000, postData, ref text);
			if (text != "") return text; 
			return result;
		}

		/// <summary>
		/// Accepts a server certificate only when the SSL policy check reports no errors.
		/// </summary>
		private bool ValidateServerCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
		{
			return sslPolicyErrors == SslPolicyErrors.None;
		}


	}
}
