/*
 * Runs scan-to-pay sales and refunds against an HTTP JSON aggregate payment service as a
 * Km_UnionPayClass subclass. UnionPay_Sale and UnionPay_Return hand off to the base class's
 * Pay_Main and Return_Main. The Pay_Detail and Return_Detail overrides load settings through
 * CheckSetting and show a dialog for the scanned code or the original order. They then build a
 * field dictionary, sign it with Encrypt, send it through post and check the reply's sign with
 * VerifySign. Each detail and search method returns 1 for success, 0 for a still-pending result,
 * and -1 for failure with UnionPayParm.msg set. Pay_Search and Return_Search rely on the merchant
 * number and key that an earlier CheckSetting left in the fields, and on the order number and type
 * that a pending detail call stored in its PayParameter.
 */
using System;
using System.Net;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Security.Cryptography;
using System.Linq;
using Newtonsoft.Json;


namespace talmenex.Km_UnionPayAll
{
	public class Km_Unionpayfy2 : Km_UnionPayClass
	{
		/// <summary>
		/// Sent as term_ip in sale requests; it is filled in the constructor.
		/// </summary>
		private string _localip;

		public string LocalIP
		{
			get
			{
				return this._localip;
			}
			set
			{
				this._localip = value;
			}
		}

		/// <summary>
		/// Base address; each request appends its endpoint name. CheckSetting switches it to the
		/// test host when fy_debug is 1, and nothing in this class switches it back for the life of
		/// the instance.
		/// </summary>
		private string url_pay = "https://aipay.fuioupay.com/aggregatePay";

		/// <summary>
		/// This field, signkey and orderbef stay empty until CheckSetting reads them from the
		/// UNIONPAY section; once a value is non-empty it is not reread.
		/// </summary>
		private string mchnt_cd = "";

		private string signkey = "";

		private string orderbef = "";

		public string IniFileStr = Environment.CurrentDirectory + "\\kmjxc.ini";

		private Km_IniFile Ini = new Km_IniFile(Environment.CurrentDirectory + "\\kmjxc.ini");

		/// <summary>
		/// Start time of the latest post call, read in its catch block to tell a slow failure from
		/// a quick one.
		/// </summary>
		private DateTime dt_request = DateTime.Now;

		/// <summary>
		/// Two-character prefixes of the scanned code that Pay_Detail maps to order_type ALIPAY;
		/// codeWechat and codeYpay do the same for WECHAT and BESTPAY, and any other prefix becomes
		/// UNIONPAY.
		/// </summary>
		private List<string> codeAlipay = new List<string>
		{
			"25",
			"26",
			"27",
			"28",
			"29",
			"30"
		};

		private List<string> codeWechat = new List<string>
		{
			"10",
			"11",
			"12",
			"13",
			"14",
			"15",
			"16",
			"17",
			"18",
			"19"
		};

		private List<string> codeYpay = new List<string>
		{
			"51"
		};

		public static string UnionType = "FY2:富友支付接口5*" + "Km_Unionpayfy2";

		public Km_Unionpayfy2()
		{
			// Labels and ini keys pair by position for the settings dialog that CheckSetting
			// opens, and the keys match the ones CheckSetting reads.
			this.str_name = new string[]
			{
				"商户号",
				"订单号前缀",
				"MD5密钥"
			};
			this.str_ini = new string[]
			{
				"fy_mchnt",
				"fy_bef",
				"fy_key"
			};
			this.LocalIP = this.GetClientLocalIPv4Address();
		}

		//
		// 摘要:
		//     银联销售(消费)交易
		//
		// 参数:
		//   auo_param:
		public override int UnionPay_Sale(Km_UnionPayParm auo_param)
		{
			return this.Pay_Main(auo_param);
		}

		//
		// 摘要:
		//     银联退货交易
		//
		// 参数:
		//   auo_param:
		public override int UnionPay_Return(Km_UnionPayParm auo_param)
		{
			return this.Return_Main(auo_param);
		}

		/// <summary>
		/// Fills each empty setting from kmjxc.ini and reports whether all three are present. If
		/// any is still empty, it shows Km_UnionPayMsgInfo and rereads all three once the dialog
		/// closes. If one is still missing after that, it copies the dialog's ReTurn text into
		/// UnionPayParm.msg and returns false, and the detail methods then return -1 before sending
		/// anything.
		/// </summary>
		private bool CheckSetting()
		{
			if (string.IsNullOrEmpty(this.mchnt_cd))
			{
				this.mchnt_cd = this.Ini.ReadString("UNIONPAY", "fy_mchnt", "");
			}
			if (string.IsNullOrEmpty(this.signkey))
			{
				this.signkey = this.Ini.ReadString("UNIONPAY", "fy_key", "");
			}
			if (string.IsNullOrEmpty(this.orderbef))
			{
				this.orderbef = this.Ini.ReadString("UNIONPAY", "fy_bef", "");
			}
			// Checked on every call, but it only ever moves url_pay to the test host.
			if (this.Ini.ReadString("UNIONPAY", "fy_debug", "0") == "1")
			{
				this.url_pay = "https://aipaytest.fuioupay.com/aggregatePay";
			}
			if (string.IsNullOrEmpty(this.mchnt_cd) || string.IsNullOrEmpty(this.signkey) || string.IsNullOrEmpty(this.orderbef))
			{
				Km_UnionPayMsgInfo km_UnionPayMsgInfo = new Km_UnionPayMsgInfo(this.UnionPayParm, this.IniFileStr, this.str_name, this.str_ini, "");
				km_UnionPayMsgInfo.ShowDialog();
				this.mchnt_cd = this.Ini.ReadString("UNIONPAY", "fy_mchnt", "");
				this.signkey = this.Ini.ReadString("UNIONPAY", "fy_key", "");
				this.orderbef = this.Ini.ReadString("UNIONPAY", "fy_bef", "");
				if (string.IsNullOrEmpty(this.mchnt_cd) || string.IsNullOrEmpty(this.signkey) || string.IsNullOrEmpty(this.orderbef))
				{
					this.UnionPayParm.msg = km_UnionPayMsgInfo.ReTurn;
					return false;
				}
			}
			return true;
		}

		//
		// 摘要:
		//     消费交易
		public override int Pay_Detail(PayParameter payparm)
		{
			if (!this.CheckSetting())
			{
				return -1;
			}
			// A blank reply from the code dialog counts as a cancel.
			Km_UnionPaywayInfo km_UnionPaywayInfo = new Km_UnionPaywayInfo("N");
			km_UnionPaywayInfo.ShowDialog();
			string authCode = km_UnionPaywayInfo.Returns.Trim();
			if (authCode == "")
			{
				this.UnionPayParm.msg = "取消扫码消费操作！";
				return -1;
			}
			string orderNo = this.orderbef + this.NewPayOrderNo(1);
			string orderType = "ALIPAY";
			// Only the first two characters decide the type: a code starting with 13 gives WECHAT,
			// and one starting with 62 falls through to UNIONPAY. A code shorter than two
			// characters makes Substring throw.
			if (this.codeAlipay.Contains(authCode.Substring(0, 2)))
			{
				orderType = "ALIPAY";
			}
			else if (this.codeWechat.Contains(authCode.Substring(0, 2)))
			{
				orderType = "WECHAT";
			}
			else if (this.codeYpay.Contains(authCode.Substring(0, 2)))
			{
				orderType = "BESTPAY";
			}
			else
			{
				orderType = "UNIONPAY";
			}
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			dictionary.Add("version", "1");
			dictionary.Add("mchnt_cd", this.mchnt_cd);
			dictionary.Add("random_str", Guid.NewGuid().ToString("N"));
			dictionary.Add("order_type", orderType);
			// Amount in cents. Convert.ToInt32 rounds to the nearest whole number, so a SaleMoney
			// of 12.34, whose double product is just under 1234, still gives 1234.
			dictionary.Add("order_amt", Convert.ToInt32(this.UnionPayParm.SaleMoney * 100.0).ToString());
			dictionary.Add("mchnt_order_no", orderNo);
			dictionary.Add("txn_begin_ts", DateTime.Now.ToString("yyyyMMddHHmmss"));
			dictionary.Add("goods_des", "订单号" + orderNo);
			dictionary.Add("term_id", "88888888");
			dictionary.Add("term_ip", this.LocalIP);
			dictionary.Add("curr_type", "CNY");
			dictionary.Add("auth_code", authCode);
			dictionary.Add("sence", "1");
			// The signed string joins these fields in this exact order with the key last, so
			// reordering or renaming them changes the sign. curr_type and sence are sent but not
			// signed, and the key itself never goes into the dictionary.
			string arg = dictionary["mchnt_cd"] + "|" + dictionary["order_type"] + "|" + dictionary["order_amt"] + "|" + dictionary["mchnt_order_no"] + "|" + dictionary["txn_begin_ts"] + "|" + dictionary["goods_des"] + "|" + dictionary["term_id"] + "|" + dictionary["term_ip"] + "|" + dictionary["auth_code"] + "|" + dictionary["random_str"] + "|" + dictionary["version"] + "|" + this.signkey;
			string value = this.Encrypt(arg);
			dictionary.Add("sign", value);
			string data = Json.ToJson(dictionary);
			Km_Log.WriteLog("发送报文:" + data, "", null);
			string response = this.post(this.url_pay + "/micropay", data);
			Km_Log.WriteLog("返回报文:" + response, "", null);
			// post returns this marker only when a call failed after more than three seconds, so
			// the outcome is unknown and CheckOrderOverTime settles it using the order number.
			if (response == "AuthByOper")
			{
				return this.CheckOrderOverTime(orderNo, "消费/SALE", "交易发生错误，请手工确认交易结果！", "");
			}
			// A body that is not JSON makes DeserializeObject throw. Fields missing from the reply
			// stay null and join the sign string as empty text.
			FY_Root fY_Root = JsonConvert.DeserializeObject<FY_Root>(response);
			string result_code = fY_Root.result_code;
			if (result_code == "000000")
			{
				// This endpoint's reply is signed over total_amount and reserved_mchnt_order_no,
				// whereas the query reply is signed over order_amt and mchnt_order_no.
				string str = fY_Root.result_code + "|" + fY_Root.result_msg + "|" + fY_Root.mchnt_cd + "|" + fY_Root.total_amount + "|" + fY_Root.transaction_id + "|" + fY_Root.reserved_mchnt_order_no + "|" + fY_Root.reserved_fy_settle_dt + "|" + fY_Root.random_str + "|" + this.signkey;
				if (!this.VerifySign(str, fY_Root.sign))
				{
					this.UnionPayParm.msg = "返回结果签名验证不通过，请检查！";
					Km_Log.WriteLog(this.UnionPayParm.msg, "", null);
					return -1;
				}
				this.UnionPayParm.CardNo = fY_Root.transaction_id;
				this.UnionPayParm.msg = "交易成功！";
				Km_Log.WriteLog(this.UnionPayParm.msg, "", null);
				return 1;
			}
			else
			{
				// These codes count as still in progress. The order number, NumPayType.Pay and the
				// order type are stored in payparm so that Pay_Search can query the same order,
				// and 0 is returned.
				if (result_code == "030010" || result_code == "010002" || result_code == "010001" || result_code == "9999" || result_code == "2001" || result_code == "2002")
				{
					payparm.OrderNo = orderNo;
					payparm.PayType = NumPayType.Pay;
					payparm.CodeType = orderType;
					return 0;
				}
				this.UnionPayParm.msg = "交易失败！" + fY_Root.result_msg;
				Km_Log.WriteLog(this.UnionPayParm.msg, "", null);
				return -1;
			}
		}

		//
		// 摘要:
		//     查询函数
		public override int Pay_Search(PayParameter payparm)
		{
			// Queries the order named by payparm.OrderNo and payparm.CodeType. It does not call
			// CheckSetting, so mchnt_cd and signkey must already be loaded.
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			dictionary.Add("version", "1");
			dictionary.Add("mchnt_cd", this.mchnt_cd);
			dictionary.Add("random_str", Guid.NewGuid().ToString("N"));
			dictionary.Add("order_type", payparm.CodeType);
			dictionary.Add("mchnt_order_no", payparm.OrderNo);
			dictionary.Add("term_id", "88888888");
			string arg = dictionary["mchnt_cd"] + "|" + dictionary["order_type"] + "|" + dictionary["mchnt_order_no"] + "|" + dictionary["term_id"] + "|" + dictionary["random_str"] + "|" + dictionary["version"] + "|" + this.signkey;
			string value = this.Encrypt(arg);
			dictionary.Add("sign", value);
			string data = Json.ToJson(dictionary);
			Km_Log.WriteLog("发送报文:" + data, "", null);
			string response = this.post(this.url_pay + "/commonQuery", data);
			Km_Log.WriteLog("返回报文:" + response, "", null);
			// A slow failure during a query counts as still pending rather than as an error.
			if (response == "AuthByOper")
			{
				return 0;
			}
			FY_Root fY_Root = JsonConvert.DeserializeObject<FY_Root>(response);
			string result_code = fY_Root.result_code;
			string trans_stat = fY_Root.trans_stat;
			if (result_code == "000000" && trans_stat == "SUCCESS")
			{
				string str = fY_Root.result_code + "|" + fY_Root.result_msg + "|" + fY_Root.mchnt_cd + "|" + fY_Root.order_amt + "|" + fY_Root.transaction_id + "|" + fY_Root.mchnt_order_no + "|" + fY_Root.reserved_fy_settle_dt + "|" + fY_Root.trans_stat + "|" + fY_Root.random_str + "|" + this.signkey;
				if (!this.VerifySign(str, fY_Root.sign))
				{
					this.UnionPayParm.msg = "返回结果签名验证不通过，请检查！";
					Km_Log.WriteLog(this.UnionPayParm.msg, "", null);
					return -1;
				}
				this.UnionPayParm.CardNo = fY_Root.transaction_id;
				this.UnionPayParm.msg = "交易成功！";
				Km_Log.WriteLog(this.UnionPayParm.msg, "", null);
				return 1;
			}
			else if (result_code == "000000" && trans_stat == "USERPAYING" || result_code == "9999")
			{
				return 0;
			}
			else
			{
				this.UnionPayParm.msg = "交易失败！" + fY_Root.result_msg;
				Km_Log.WriteLog(this.UnionPayParm.msg, "", null);
				return -1;
			}
		}

		//
		// 摘要:
		//     退货交易
		public override int Return_Detail(PayParameter payparm)
		{
			if (!this.CheckSetting())
			{
				return -1;
			}
			this.UnionPayParm.RetType = "退货交易";
			Km_UnionRetMemoBankFormYYF km_UnionRetMemoBankFormYYF = new Km_UnionRetMemoBankFormYYF(this.UnionPayParm);
			km_UnionRetMemoBankFormYYF.ShowDialog();
			if (km_UnionRetMemoBankFormYYF.Returns == "")
			{
				this.UnionPayParm.msg = "提示:取消银联退货交易";
				return -1;
			}
			// OrgSerialNo is sent as the original mchnt_order_no, and OrgAuthId, if filled, as
			// reserved_origi_dt. OrgReferNo carries the type choice: 1, 2 and 3 are mapped below,
			// and anything else is sent as UNIONPAY.
			string orgSerialNo = km_UnionRetMemoBankFormYYF.OrgSerialNo;
			string orgAuthId = km_UnionRetMemoBankFormYYF.OrgAuthId;
			string org_post_type = km_UnionRetMemoBankFormYYF.OrgReferNo;
			if (org_post_type == "1")
			{
				org_post_type = "ALIPAY";
			}
			else if (org_post_type == "2")
			{
				org_post_type = "WECHAT";
			}
			else if (org_post_type == "3")
			{
				org_post_type = "BESTPAY";
			}
			else
			{
				org_post_type = "UNIONPAY";
			}
			// A fresh number with the same prefix; this refund number, not the original order
			// number, identifies the refund in later queries.
			string refundOrderNo = this.orderbef + this.NewPayOrderNo(1);
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			dictionary.Add("version", "1");
			dictionary.Add("mchnt_cd", this.mchnt_cd);
			dictionary.Add("mchnt_order_no", orgSerialNo);
			dictionary.Add("term_id", "88888888");
			dictionary.Add("random_str", Guid.NewGuid().ToString("N"));
			dictionary.Add("refund_order_no", refundOrderNo);
			dictionary.Add("order_type", org_post_type);
			// total_amt and refund_amt both come from SaleMoney, so each refund asks for the same
			// amount as the total.
			dictionary.Add("total_amt", Convert.ToInt32(this.UnionPayParm.SaleMoney * 100.0).ToString());
			dictionary.Add("refund_amt", Convert.ToInt32(this.UnionPayParm.SaleMoney * 100.0).ToString());
			if (!string.IsNullOrEmpty(orgAuthId))
			{
				dictionary.Add("reserved_origi_dt", orgAuthId);
			}
			// reserved_origi_dt stays out of the signed string even when it is sent.
			string arg = dictionary["mchnt_cd"] + "|" + dictionary["order_type"] + "|" + dictionary["mchnt_order_no"] + "|" + dictionary["refund_order_no"] + "|" + dictionary["total_amt"] + "|" + dictionary["refund_amt"] + "|" + dictionary["term_id"] + "|" + dictionary["random_str"] + "|" + dictionary["version"] + "|" + this.signkey;
			string value = this.Encrypt(arg);
			dictionary.Add("sign", value);
			string data = Json.ToJson(dictionary);
			Km_Log.WriteLog("发送报文:" + data, "", null);
			string response = this.post(this.url_pay + "/commonRefund", data);
			Km_Log.WriteLog("返回报文:" + response, "", null);
			if (response == "AuthByOper")
			{
				// As in Pay_Detail, an unknown outcome is settled by CheckOrderOverTime, here
				// using the refund number.
				return this.CheckOrderOverTime(refundOrderNo, "退货/RETURN", "交易发生错误，请手工确认交易结果！", "");
			}
			FY_Root fY_Root = JsonConvert.DeserializeObject<FY_Root>(response);
			string result_code = fY_Root.result_code;
			if (result_code == "000000")
			{
				string str = fY_Root.result_code + "|" + fY_Root.mchnt_cd + "|" + fY_Root.mchnt_order_no + "|" + fY_Root.refund_order_no + "|" + fY_Root.reserved_fy_settle_dt + "|" + fY_Root.random_str + "|" + this.signkey;
				if (!this.VerifySign(str, fY_Root.sign))
				{
					this.UnionPayParm.msg = "返回结果签名验证不通过，请检查！";
					Km_Log.WriteLog(this.UnionPayParm.msg, "", null);
					return -1;
				}
				this.UnionPayParm.CardNo = fY_Root.transaction_id;
				this.UnionPayParm.msg = "交易成功！";
				Km_Log.WriteLog(this.UnionPayParm.msg, "", null);
				return 1;
			}
			else
			{
				// A pending refund stores the refund number and NumPayType.Return so that
				// Return_Search can look it up.
				if (result_code == "030010" || result_code == "010002" || result_code == "010001" || result_code == "9999" || result_code == "2001" || result_code == "2002")
				{
					payparm.OrderNo = refundOrderNo;
					payparm.PayType = NumPayType.Return;
					payparm.CodeType = org_post_type;
					return 0;
				}
				this.UnionPayParm.msg = "交易失败！" + fY_Root.result_msg;
				Km_Log.WriteLog(this.UnionPayParm.msg, "", null);
				return -1;
			}
		}

		//
		// 摘要:
		//     退货交易查询
		public override int Return_Search(PayParameter payparm)
		{
			// Looks up a refund by payparm.OrderNo alone, so order_type is neither sent nor
			// signed. The same 1, 0 and -1 outcomes as in Pay_Search apply.
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			dictionary.Add("version", "1");
			dictionary.Add("mchnt_cd", this.mchnt_cd);
			dictionary.Add("random_str", Guid.NewGuid().ToString("N"));
			dictionary.Add("term_id", "88888888");
			dictionary.Add("refund_order_no", payparm.OrderNo);
			string arg = dictionary["mchnt_cd"] + "|" + dictionary["refund_order_no"] + "|" + dictionary["term_id"] + "|" + dictionary["random_str"] + "|" + dictionary["version"] + "|" + this.signkey;
			string value = this.Encrypt(arg);
			dictionary.Add("sign", value);
			string data = Json.ToJson(dictionary);
			Km_Log.WriteLog("发送报文:" + data, "", null);
			string response = this.post(this.url_pay + "/refundQuery", data);
			Km_Log.WriteLog("返回报文:" + response, "", null);
			if (response == "AuthByOper")
			{
				return 0;
			}
			FY_Root fY_Root = JsonConvert.DeserializeObject<FY_Root>(response);
			string result_code = fY_Root.result_code;
			string trans_stat = fY_Root.trans_stat;
			if (result_code == "000000" && trans_stat == "SUCCESS")
			{
				this.UnionPayParm.CardNo = fY_Root.transaction_id;
				this.UnionPayParm.msg = "交易成功！";
				Km_Log.WriteLog(this.UnionPayParm.msg, "", null);
				return 1;
			}
			else if (result_code == "000000" && trans_stat == "USERPAYING" || result_code == "9999")
			{
				return 0;
			}
			else
			{
				this.UnionPayParm.msg = "交易失败！" + fY_Root.result_msg;
				Km_Log.WriteLog(this.UnionPayParm.msg, "", null);
				return -1;
			}
		}

		private string GetClientLocalIPv4Address()
		{
			string result = string.Empty;
			try
			{
				IPAddress[] hostAddresses = Dns.GetHostAddresses(Dns.GetHostName());
				for (int i = 0; i < hostAddresses.Length; i++)
				{
					IPAddress iPAddress = hostAddresses[i];
					if (iPAddress.AddressFamily == AddressFamily.InterNetwork)
					{
						result = iPAddress.ToString();
					}
				}
				if (string.IsNullOrEmpty(result) || result.Contains(":") || result.StartsWith("172.") || result.StartsWith("25."))
				{
					result = "127.0.0.1";
				}
				return result;
			}
			catch (Exception ex)
			{
				Km_Log.WriteLog("IP获取错误:" + ex.Message, "", null);
				return "127.0.0.1";
			}
		}



		/// <summary>
		/// Returns the lowercased result of MD5Util.GetMD5 with encoding name utf-8. Before
		/// hashing, it logs the input with each occurrence of signkey replaced by ***.
		/// </summary>
		private string Encrypt(string str)
		{
			Km_Log.WriteLog("待签名字符串" + (string.IsNullOrEmpty(this.signkey) ? str : str.Replace(this.signkey, "***")), "", null);
			string mD = MD5Util.GetMD5(str, "utf-8").ToLower();
			Km_Log.WriteLog("签名后" + mD, "", null);
			return mD;
		}

		/// <summary>
		/// Lowers both sides before comparing; a null sign in the reply makes ToLower throw.
		/// </summary>
		private bool VerifySign(string str, string sign)
		{
			return !(MD5Util.GetMD5(str, "utf-8").ToLower() != sign.ToLower());
		}

		/// <summary>
		/// Sends postData as a UTF-8 JSON body and returns the reply text. A failure more than
		/// three seconds after the start returns the AuthByOper marker, and a quicker failure is
		/// rethrown to the caller. HTTP error statuses also surface as exceptions from GetResponse,
		/// so they follow the same rule.
		/// </summary>
		private string post(string url, string postData)
		{
			this.dt_request = DateTime.Now;
			string result;
			try
			{
				// These settings are process-wide. The callback accepts a certificate only when
				// there are no SSL policy errors, and later ServicePointManager requests anywhere
				// in the process use TLS 1.2.
				ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(delegate (object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
				{
					return sslPolicyErrors == SslPolicyErrors.None;
				});
				ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
				ServicePointManager.Expect100Continue = true;

				HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
				// 10000 ms, well past the three-second split in the catch block, so a timeout
				// yields AuthByOper.
				httpWebRequest.Timeout = 10000;
				httpWebRequest.ContentType = "application/json";
				httpWebRequest.Accept = "application/json";
				httpWebRequest.Method = "POST";
				httpWebRequest.KeepAlive = false;
				Stream requestStream = httpWebRequest.GetRequestStream();
				byte[] bytes = Encoding.UTF8.GetBytes(postData);
				requestStream.Write(bytes, 0, bytes.Length);
				requestStream.Close();
				result = new StreamReader(httpWebRequest.GetResponse().GetResponseStream(), Encoding.UTF8).ReadToEnd();
			}
			catch (Exception ex)
			{
				Km_Log.WriteLog("调用异常:" + ex.Message, "", null);
				if ((DateTime.Now - this.dt_request).TotalSeconds > 3.0)
				{
					Km_Log.WriteLog("进行人工确认流程", "", null);
					result = "AuthByOper";
				}
				else
				{
					throw ex;
				}
			}
			return result;
		}
	}

	/// <summary>
	/// Reply shape shared by all four endpoints. Json.NET matches the JSON names to these property
	/// names, and any field an endpoint leaves out stays null.
	/// </summary>
	public class FY_Root
	{
		public string result_code { get; set; }

		public string result_msg { get; set; }

		public string mchnt_cd { get; set; }

		public string term_id { get; set; }

		public string random_str { get; set; }

		public string order_type { get; set; }

		public string total_amount { get; set; }

		public string transaction_id { get; set; }

		public string trans_stat { get; set; }

		public string reserved_mchnt_order_no { get; set; }

		public string reserved_fy_settle_dt { get; set; }

		public string order_amt { get; set; }

		public string mchnt_order_no { get; set; }

		public string refund_order_no { get; set; }

		public string sign { get; set; }
	}
}
