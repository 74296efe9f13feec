/*
 * Runs scan-code sale and refund payments against an HTTP acquiring service that is set up in
 * km_unionpay.ini, and shows dialogs for the cashier to enter a scanned code or an original order
 * number, or to confirm a result by hand. Each request holds its business fields in reqData, signs
 * their JSON with SHA1withRSA, and encrypts the same JSON with AES-128-CBC under a fresh
 * 16-character key, which travels RSA-encrypted next to a plain header. The reply's rspData is
 * decrypted with that key and its status decides the outcome: SUCCESS writes a receipt file,
 * PROCESSING or UNKNOWN starts polling through SearchPayState, and any other status fails. The
 * public operations return 1 or -1 and leave their message in the parameter object. The sale,
 * refund and query paths overwrite the shared fields for the parameter object, certificate path,
 * password and target URL on every call.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Security;
using System;
using talmenex.Helper;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace talmenex.Km_UnionPayAll
{
	public partial class Km_UnionPaynjyh : Km_UnionPayClass
	{
		public static string UnionType = "NJYH:南京银行收单平台5*Km_UnionPaynjyh";

		private Km_UnionPayParm _auo_param;

		/// <summary>
		/// Resolved against the process working directory when the type is first used, which is not
		/// necessarily the folder of the executable.
		/// </summary>
		public static string IniFileStr = System.IO.Path.Combine(Environment.CurrentDirectory, "kmjxc.ini");

		private Km_IniFile Ini = new Km_IniFile(Km_UnionPaynjyh.IniFileStr);

		/// <summary>
		/// Every setting this class reads comes from the Union_Pay section of this file, and this
		/// path is also resolved against the working directory.
		/// </summary>
		public static string inifile = System.IO.Path.Combine(Environment.CurrentDirectory, "km_unionpay.ini");

		private Km_IniFile _Ini = new Km_IniFile(Km_UnionPaynjyh.inifile);

		private string cert;

		/// <summary>
		/// Read by CreateSign as PKCS#8 key text through RsaKeyHelper.loadPrivateKeyPk8; each
		/// operation calls GetCertInfo with certfile and certpwd just before CreateSign runs.
		/// </summary>
		private string prikey = "";

		/// <summary>
		/// Put into every request header as signCert beside the signature that CreateSign produced.
		/// </summary>
		private string signcert = "";

		/// <summary>
		/// CheckParm and each operation replace this from the certfile key before GetCertInfo is
		/// called, so the initializer value is not what requests use.
		/// </summary>
		private string certfile = "C:\\cert\\test.pfx";

		/// <summary>
		/// Replaced from the certpwd key in the same way and at the same points as certfile.
		/// </summary>
		private string certpwd = "111111";

		/// <summary>
		/// Holds the configured base url with the current service name appended, and is set again
		/// before each post.
		/// </summary>
		private string postUrl = "";

		/// <summary>
		/// Returns 1 when the sale is reported or confirmed as paid and -1 otherwise, with the
		/// reason left in auo_param.msg. Steps run in this order: authorisation level check, config
		/// check, scan dialog, signed and encrypted ScanCodeService request, then status handling
		/// with up to 20 polls and a manual-confirmation fallback.
		/// </summary>
		public override int UnionPay_Sale(Km_UnionPayParm auo_param)
		{
			int state;
			string authCode = "";
			this._auo_param = auo_param;
			// MobilePay must parse as an integer of at least 5; int.Parse throws on a non-numeric
			// value, and this line sits outside the try block.
			if (int.Parse(this._auo_param.MobilePay) < 5)
			{
				this._auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
				return -1;
			}
			// These values are read before CheckParm validates them, and CheckParm reads the same
			// keys again, so an empty setting is caught there before any request is built.
			string url = this._Ini.ReadString("Union_Pay", "url", "");
			string seqNo;
			string channelId = this._Ini.ReadString("Union_Pay", "channelID", "");
			string channelNo = this._Ini.ReadString("Union_Pay", "channelNo", "");
			string deviceIp = this._Ini.ReadString("Union_Pay", "deviceIp", "");
			string storeNo = this._Ini.ReadString("Union_Pay", "storeNo", "");
			string signNo = this._Ini.ReadString("Union_Pay", "signNo", "");
			string termId = this._Ini.ReadString("Union_Pay", "termId", "");
			string appId = this._Ini.ReadString("Union_Pay", "appID", "");
			this.certfile = this._Ini.ReadString("Union_Pay", "certfile", "");
			this.certpwd = this._Ini.ReadString("Union_Pay", "certpwd", "");
			this._Ini.ReadString("Union_Pay", "pubkey", "");
			string longitude = this._Ini.ReadString("Union_Pay", "longitude", "");
			string latitude = this._Ini.ReadString("Union_Pay", "latitude", "");
			if (this.CheckParm(this._auo_param) == -1)
			{
				return -1;
			}
			// Mode "W" asks the dialog for the scanned payment code; an empty return is treated as
			// the cashier cancelling.
			Km_UnionPaywayInfo _UnionPaywayInfo = new Km_UnionPaywayInfo("W");
			_UnionPaywayInfo.ShowDialog();
			authCode = _UnionPaywayInfo.Returns;
			if (authCode == "")
			{
				this._auo_param.msg = "取消微信支付宝消费操作!";
				return -1;
			}
			// The service name is appended directly, so url has to end with whatever separator the
			// service path needs, e.g. a url ending in "/" gives ".../ScanCodeService".
			this.postUrl = url + "ScanCodeService";
			Km_Log.WriteLog("地址 ==> " + this.postUrl, "", null);
			// The last six characters of the zero-padded FlowNo are kept. FlowNo "123" gives
			// "000000123", Substring(3,6) is "000123"; a longer "1234567" gives Substring(7,6),
			// which is "234567".
			seqNo = this._auo_param.CardNo + this._auo_param.OperNo + DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + this._auo_param.FlowNo).Substring(("000000" + this._auo_param.FlowNo).Length - 6, 6);
			// Built by the same expression as seqNo within the same second, so the two usually
			// match. tranNo is the merchant order number that the receipt, the polling queries and
			// the manual check all refer to.
			string tranNo = this._auo_param.CardNo + this._auo_param.OperNo + DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + this._auo_param.FlowNo).Substring(("000000" + this._auo_param.FlowNo).Length - 6, 6);
			Dictionary<string, object> reqHead = new Dictionary<string, object>();
			reqHead.Add("channelID", channelId);
			reqHead.Add("serviceID", "ScanCodeService");
			reqHead.Add("seqNo", seqNo);
			reqHead.Add("transDate", DateTime.Today.ToString("yyyyMMdd"));
			reqHead.Add("transTime", DateTime.Now.ToString("HHmmss"));
			reqHead.Add("encryptFlag", "1");
			Dictionary<string, object> reqData = new Dictionary<string, object>();
			reqData.Add("version", "1.0");
			reqData.Add("msgIdntCd", DateTime.Today.ToString("yyyyMMdd"));
			reqData.Add("channelNo", channelNo);
			reqData.Add("tranNo", tranNo);
			reqData.Add("deviceIp", deviceIp);
			reqData.Add("storeNo", storeNo);
			reqData.Add("signNo", signNo);
			reqData.Add("authCode", authCode);
			reqData.Add("body", "扫码支付");
			reqData.Add("termId", termId);
			// 156 is the ISO 4217 numeric code for the Chinese yuan.
			reqData.Add("ccy", "156");
			reqData.Add("locType", "L");
			// The location is assembled as JSON text and stored as a string, so it is serialized
			// as an escaped string value inside reqData rather than as a nested object.
			reqData.Add("location", "{\"longitude\":\"" + longitude + "\",\"latitude\":\"" + latitude + "\"}");
			reqData.Add("amount", this._auo_param.SaleMoney.ToString());
			// Trimmed CashNo followed by trimmed OperNo, e.g. " 01" and "007 " give "01007".
			reqData.Add("operator", this._auo_param.CashNo.Trim() + this._auo_param.OperNo.Trim());
			// This call must come before CreateSign and before signcert is read into the header,
			// because those steps use the key and certificate fields it is given the path and
			// password for.
			this.GetCertInfo(this.certfile, this.certpwd);
			// The signature covers Json.ToJson(reqData), and the same call serializes reqData
			// again for encryption below, so reqData must not change between these two steps or
			// the signed and encrypted texts would differ.
			string sign = this.CreateSign(reqData);
			Km_Log.WriteLog("消费 取得签名串:" + sign, "", null);
			reqHead.Add("signData", sign);
			reqHead.Add("signCert", this.signcert);
			// This one key encrypts the request and later decrypts the reply, so it has to stay
			// the same for the whole call.
			string randomString = this.GetRandomString();
			Km_Log.WriteLog("消费 随机密钥key明文:******", "", null);
			string encData = this.AESEncrypt(Json.ToJson(reqData), randomString);
			Km_Log.WriteLog("消费 加密后的请求数据：" + encData, "", null);
			// Only the RSA-encrypted form of the key goes on the wire and into the log; the plain
			// key is masked in the log.
			string encKey = this.RSAPubEncrypt(randomString);
			Km_Log.WriteLog("消费 随机密钥key密文:" + encKey, "", null);
			// The envelope carries a plain header with the signature and certificate, the Base64
			// AES ciphertext of reqData, and the encrypted AES key.
			Dictionary<string, object> request = new Dictionary<string, object>()
			{
				{ "appID", appId },
				{ "reqHead", reqHead },
				{ "reqData", encData },
				{ "key", encKey }
			};
			string requestJson = Json.ToJson(request);
			Km_Log.WriteLog("消费 传入参数 ：" + requestJson, "", null);
			try
			{
				// Every step from the post onward sits inside the try, so a network error or a
				// malformed reply goes to the manual-confirmation path in the catch.
				string response = this.ClassDoPost(this.postUrl, requestJson, "application/json", "application/json");
				Km_Log.WriteLog(string.Concat("UnionPay_sale 银行返回=====>：", response), "", null);
				JObject responseObj = JsonConvert.DeserializeObject<JObject>(response);
				// A plain substring test on the raw text: a reply with no rspData is taken as a
				// header-level rejection, and its returnCode and returnMsg are reported.
				if (!response.Contains("\"rspData\""))
				{
					JObject rspHead = JsonConvert.DeserializeObject<JObject>(responseObj["rspHead"].ToString());
					this._auo_param.msg = "消费失败！响应码：" + rspHead["returnCode"].ToString() + " 描述:" + rspHead["returnMsg"].ToString();
					Km_Log.WriteLog("消费失败！响应码：" + rspHead["returnCode"].ToString() + " 描述:" + rspHead["returnMsg"].ToString(), "", null);
					return -1;
				}
				string rspData = responseObj["rspData"].ToString();
				// The reply is encrypted with the same random key the request used.
				string decrypted = AESDecrypt(rspData, randomString);
				Km_Log.WriteLog(string.Concat("消费 返回字符串解密：", decrypted), "", null);
				JObject result = JsonConvert.DeserializeObject<JObject>(decrypted);
				// JObject returns null for a missing property, so a reply without retCode or
				// retMsg throws here and ends up in the catch and CheckOrder.
				string retCode = result["retCode"].ToString();
				string retMsg = result["retMsg"].ToString();
				if (!decrypted.Contains("\"status\""))
				{
					this._auo_param.msg = string.Concat(new string[] { "消费失败！响应码：", retCode, " 描述:", retMsg });
					Km_Log.WriteLog(string.Concat(new string[] { "消费失败！响应码：", retCode, " 描述:", retMsg }), "", null);
					return -1;
				}
				string status = result["status"].ToString();
				Km_Log.WriteLog(string.Concat(new string[] { "消费  业务返回码：", retCode, ";业务返回信息:", retMsg, ";商户订单号：", tranNo, ";返回订单状态：", status }), "", null);
				// On SUCCESS a receipt is written and attached only if the file then exists, so
				// PrintFile stays unset when writing fails silently.
				if (status.Trim() == "SUCCESS")
				{
					this._auo_param.msg = " 消费成功！";
					string printPath = System.IO.Path.Combine(Km_Log.AppDir, "kmprintfile.txt");
					string flowNo = ("000000" + this._auo_param.FlowNo).Substring(("000000" + this._auo_param.FlowNo).Length - 6, 6);
					this.WritePrintFile(printPath, flowNo, this._auo_param.OperNo, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), this._auo_param.SaleMoney.ToString(), "消费 / SALE", tranNo);
					if (File.Exists(printPath))
					{
						this._auo_param.PrintFile = printPath;
					}
					Km_Log.WriteLog("消费成功!", "", null);
					return 1;
				}
				// PROCESSING or UNKNOWN is polled up to 20 times with a 3-second sleep before each
				// query, about 60 seconds plus request time. A query result of 0 keeps the loop
				// going.
				if (status.Trim() == "PROCESSING" || status.Trim() == "UNKNOWN")
				{
					for (int i = 1; i < 21; i++)
					{
						Thread.Sleep(3000);
						// The sale's own tranNo is passed as the order to look up, with dcFlag
						// "D".
						state = this.SearchPayState(i.ToString(), this._auo_param, tranNo, "D");
						if (state == 1)
						{
							return 1;
						}
						if (state == -1)
						{
							return -1;
						}
					}
					Km_Log.WriteLog("消费超时失败！即将走人工确认", "", null);
					string errMsg = "银联交易结果获取超时，请人工确认交易结果!\n银联交易凭证号：" + tranNo;
					// After 20 inconclusive queries the cashier decides the outcome, and the
					// result of CheckOrder is returned as is.
					return this.CheckOrder(tranNo, "消费/SALE", errMsg);
				}
				// Any status other than SUCCESS, PROCESSING or UNKNOWN is a final failure.
				this._auo_param.msg = string.Concat(new string[] { "消费失败！响应码：", retCode, " 描述:", retMsg });
				Km_Log.WriteLog(string.Concat(new string[] { "消费失败！响应码：", retCode, " 描述:", retMsg }), "", null);
				return -1;
			}
			catch (Exception exception)
			{
				// msg is set here, but CheckOrder overwrites it on both of its branches, so the
				// cashier sees the confirmation result instead.
				string message = string.Concat("UnionPay_sale 返回数据：异常:", exception.Message.ToString());
				Km_Log.WriteLog(message, "", null);
				this._auo_param.msg = string.Concat("提示:", message);
				return this.CheckOrder(tranNo, "消费/SALE", "银联交易结果获取异常，请人工确认交易结果!\n银联交易凭证号：" + tranNo);
			}
		}

		/// <summary>
		/// Returns 1 on SUCCESS, -1 on a final failure, and 0 while the order is still PROCESSING
		/// or UNKNOWN or the query throws. The loops in the callers only go on when they get 0. The
		/// query gets its own new tranNo; the order being asked about travels as oriTranNo.
		/// </summary>
		private int SearchPayState(string i, Km_UnionPayParm auo_param, string oriTranNo, string dcFlag)
		{
			this._auo_param = auo_param;
			// Settings are read again on every query, so an edit to the ini file during polling
			// applies to the next query. CheckParm is not run on this path.
			string url = this._Ini.ReadString("Union_Pay", "url", "");
			string seqNo;
			string channelId = this._Ini.ReadString("Union_Pay", "channelID", "");
			string channelNo = this._Ini.ReadString("Union_Pay", "channelNo", "");
			this._Ini.ReadString("Union_Pay", "deviceIp", "");
			this._Ini.ReadString("Union_Pay", "storeNo", "");
			this._Ini.ReadString("Union_Pay", "signNo", "");
			this._Ini.ReadString("Union_Pay", "termId", "");
			string appId = this._Ini.ReadString("Union_Pay", "appID", "");
			this.certfile = this._Ini.ReadString("Union_Pay", "certfile", "");
			this.certpwd = this._Ini.ReadString("Union_Pay", "certpwd", "");
			this._Ini.ReadString("Union_Pay", "pubkey", "");
			string longitude = this._Ini.ReadString("Union_Pay", "longitude", "");
			string latitude = this._Ini.ReadString("Union_Pay", "latitude", "");
			// Each query builds a new seqNo and tranNo from the current second; with a 3-second
			// sleep between polls the values differ from one query to the next.
			seqNo = this._auo_param.CardNo + this._auo_param.OperNo + DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + this._auo_param.FlowNo).Substring(("000000" + this._auo_param.FlowNo).Length - 6, 6);
			string tranNo = this._auo_param.CardNo + this._auo_param.OperNo + DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + this._auo_param.FlowNo).Substring(("000000" + this._auo_param.FlowNo).Length - 6, 6);
			this.postUrl = url + "QueryTxnStatusService";
			Km_Log.WriteLog("地址 ==> " + this.postUrl, "", null);
			Dictionary<string, object> reqHead = new Dictionary<string, object>();
			reqHead.Add("channelID", channelId);
			reqHead.Add("serviceID", "QueryTxnStatusService");
			reqHead.Add("seqNo", seqNo);
			reqHead.Add("transDate", DateTime.Today.ToString("yyyyMMdd"));
			reqHead.Add("transTime", DateTime.Now.ToString("HHmmss"));
			reqHead.Add("encryptFlag", "1");
			Dictionary<string, object> reqData = new Dictionary<string, object>();
			reqData.Add("version", "1.0");
			reqData.Add("msgIdntCd", DateTime.Today.ToString("yyyyMMdd"));
			reqData.Add("channelNo", channelNo);
			reqData.Add("tranNo", tranNo);
			// oriTranNo names the order being looked up, and dcFlag comes from the caller: "D"
			// from the sale and "C" from the refund.
			reqData.Add("oriTranNo", oriTranNo);
			reqData.Add("dcFlag", dcFlag);
			reqData.Add("locType", "L");
			reqData.Add("location", "{\"longitude\":\"" + longitude + "\",\"latitude\":\"" + latitude + "\"}");
			this.GetCertInfo(this.certfile, this.certpwd);
			string sign = this.CreateSign(reqData);
			Km_Log.WriteLog(string.Concat(new string[] { "第", i, "次查询 取得签名串:", sign }), "", null);
			reqHead.Add("signData", sign);
			reqHead.Add("signCert", this.signcert);
			// Each query uses its own random key, which must also decrypt this query's reply.
			string randomString = this.GetRandomString();
			Km_Log.WriteLog(string.Concat("第", i, "次查询 随机密钥key明文:******"), "", null);
			string encData = this.AESEncrypt(Json.ToJson(reqData), randomString);
			Km_Log.WriteLog(string.Concat(new string[] { "第", i, "次查询 加密后的请求数据：", encData }), "", null);
			string encKey = this.RSAPubEncrypt(randomString);
			Km_Log.WriteLog(string.Concat(new string[] { "第", i, "次查询 随机密钥key密文:", encKey }), "", null);
			Dictionary<string, object> request = new Dictionary<string, object>()
			{
				{ "appID", appId },
				{ "reqHead", reqHead },
				{ "reqData", encData },
				{ "key", encKey }
			};
			string requestJson = Json.ToJson(request);
			Km_Log.WriteLog(string.Concat(new string[] { "第", i, "次查询 传入参数 ：", requestJson }), "", null);
			try
			{
				string response = this.ClassDoPost(this.postUrl, requestJson, "application/json", "application/json");
				Km_Log.WriteLog(string.Concat(new string[] { "第", i, "次查询 银行返回=====>：", response }), "", null);
				// This reply is not checked for "rspData" first. A header-only error reply throws,
				// the catch returns 0, and the caller's polling loop goes on.
				string decrypted = AESDecrypt(JsonConvert.DeserializeObject<JObject>(response)["rspData"].ToString(), randomString);
				Km_Log.WriteLog(string.Concat(new string[] { "第", i, "次查询 返回字符串解密：", decrypted }), "", null);
				JObject result = JsonConvert.DeserializeObject<JObject>(decrypted);
				string retCode = result["retCode"].ToString();
				string retMsg = result["retMsg"].ToString();
				// A decrypted reply without status returns -1, which ends the caller's polling
				// loop at once.
				if (!decrypted.Contains("\"status\""))
				{
					this._auo_param.msg = string.Concat(new string[] { "消费失败！响应码：", retCode, " 描述:", retMsg });
					Km_Log.WriteLog(string.Concat(new string[] { "消费失败！响应码：", retCode, " 描述:", retMsg }), "", null);
					return -1;
				}
				string status = result["status"].ToString();
				Km_Log.WriteLog(string.Concat(new string[] { "第", i, "次查询  业务返回码：", retCode, ";业务返回信息:", retMsg, ";商户订单号：", oriTranNo, "; 返回订单状态：", status }), "", null);
				// The receipt written on SUCCESS carries oriTranNo, the order the caller asked
				// about.
				if (status.Trim() == "SUCCESS")
				{
					this._auo_param.msg = " 消费成功！";
					string printPath = System.IO.Path.Combine(Km_Log.AppDir, "kmprintfile.txt");
					string flowNo = ("000000" + this._auo_param.FlowNo).Substring(("000000" + this._auo_param.FlowNo).Length - 6, 6);
					this.WritePrintFile(printPath, flowNo, this._auo_param.OperNo, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), this._auo_param.SaleMoney.ToString(), "消费 / SALE", oriTranNo);
					if (File.Exists(printPath))
					{
						this._auo_param.PrintFile = printPath;
					}
					Km_Log.WriteLog("消费成功!", "", null);
					return 1;
				}
				// Only PROCESSING and UNKNOWN leave the order pending; every other status is
				// final.
				if (status.Trim() != "PROCESSING" && status.Trim() != "UNKNOWN")
				{
					this._auo_param.msg = string.Concat(new string[] { "第", i, "次查询失败！响应码：", retCode, " 描述:", retMsg });
					Km_Log.WriteLog(string.Concat(new string[] { "第", i, "次查询失败！响应码：", retCode, " 描述:", retMsg }), "", null);
					return -1;
				}
				return 0;
			}
			catch (Exception exception)
			{
				string message = string.Concat(new string[] { "第", i, "次查询 数据异常:", exception.Message.ToString() });
				Km_Log.WriteLog("UnionPay", message, null);
				this._auo_param.msg = string.Concat("提示:", message);
				return 0;
			}
		}

		/// <summary>
		/// Refund: the cashier enters the original order number, a RefundQrcodeTransService request
		/// for SaleMoney is posted, and the status is handled as in the sale. The difference is
		/// that an exception here returns -1 without the manual-confirmation dialog.
		/// </summary>
		public override int UnionPay_Return(Km_UnionPayParm auo_param)
		{
			int state;
			string oriTranNo = "";
			this._auo_param = auo_param;
			if (int.Parse(this._auo_param.MobilePay) < 5)
			{
				this._auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
				return -1;
			}
			string url = this._Ini.ReadString("Union_Pay", "url", "");
			string seqNo;
			string channelId = this._Ini.ReadString("Union_Pay", "channelID", "");
			string channelNo = this._Ini.ReadString("Union_Pay", "channelNo", "");
			this._Ini.ReadString("Union_Pay", "deviceIp", "");
			this._Ini.ReadString("Union_Pay", "storeNo", "");
			this._Ini.ReadString("Union_Pay", "signNo", "");
			string termId = this._Ini.ReadString("Union_Pay", "termId", "");
			string appId = this._Ini.ReadString("Union_Pay", "appID", "");
			this.certfile = this._Ini.ReadString("Union_Pay", "certfile", "");
			this.certpwd = this._Ini.ReadString("Union_Pay", "certpwd", "");
			this._Ini.ReadString("Union_Pay", "pubkey", "");
			string longitude = this._Ini.ReadString("Union_Pay", "longitude", "");
			string latitude = this._Ini.ReadString("Union_Pay", "latitude", "");
			if (this.CheckParm(this._auo_param) == -1)
			{
				return -1;
			}
			// Mode "R" asks the dialog for the tranNo of the original sale; an empty return means
			// the cashier cancelled.
			Km_UnionPaywayInfo _UnionPaywayInfo = new Km_UnionPaywayInfo("R");
			_UnionPaywayInfo.ShowDialog();
			oriTranNo = _UnionPaywayInfo.Returns;
			if (oriTranNo == "")
			{
				this._auo_param.msg = "取消微信支付宝退货操作!";
				return -1;
			}
			this.postUrl = url + "RefundQrcodeTransService";
			Km_Log.WriteLog("地址 ==> " + this.postUrl, "", null);
			// The refund gets its own new tranNo, while oriTranNo points at the sale being
			// refunded.
			string tranNo = this._auo_param.CardNo + this._auo_param.OperNo + DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + this._auo_param.FlowNo).Substring(("000000" + this._auo_param.FlowNo).Length - 6, 6);
			seqNo = this._auo_param.CardNo + this._auo_param.OperNo + DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + this._auo_param.FlowNo).Substring(("000000" + this._auo_param.FlowNo).Length - 6, 6);
			Dictionary<string, object> reqHead = new Dictionary<string, object>();
			reqHead.Add("channelID", channelId);
			reqHead.Add("serviceID", "RefundQrcodeTransService");
			reqHead.Add("seqNo", seqNo);
			reqHead.Add("transDate", DateTime.Today.ToString("yyyyMMdd"));
			reqHead.Add("transTime", DateTime.Now.ToString("HHmmss"));
			reqHead.Add("encryptFlag", "1");
			Dictionary<string, object> reqData = new Dictionary<string, object>();
			reqData.Add("version", "1.0");
			reqData.Add("msgIdntCd", DateTime.Today.ToString("yyyyMMdd"));
			reqData.Add("channelNo", channelNo);
			reqData.Add("tranNo", tranNo);
			reqData.Add("oriTranNo", oriTranNo);
			reqData.Add("termId", termId);
			// The refunded amount is SaleMoney from the parameter object, sent in the same format
			// as in a sale.
			reqData.Add("amount", this._auo_param.SaleMoney.ToString());
			reqData.Add("ccy", "156");
			reqData.Add("locType", "L");
			reqData.Add("location", "{\"longitude\":\"" + longitude + "\",\"latitude\":\"" + latitude + "\"}");
			reqData.Add("operator", this._auo_param.CashNo.Trim() + this._auo_param.OperNo.Trim());
			this.GetCertInfo(this.certfile, this.certpwd);
			string sign = this.CreateSign(reqData);
			Km_Log.WriteLog("退货 取得签名串:" + sign, "", null);
			reqHead.Add("signData", sign);
			reqHead.Add("signCert", this.signcert);
			string randomString = this.GetRandomString();
			Km_Log.WriteLog("退货 随机密钥key明文:******", "", null);
			string encData = this.AESEncrypt(Json.ToJson(reqData), randomString);
			Km_Log.WriteLog("退货 加密后的请求数据：" + encData, "", null);
			string encKey = this.RSAPubEncrypt(randomString);
			Km_Log.WriteLog("退货 随机密钥key密文:" + encKey, "", null);
			Dictionary<string, object> request = new Dictionary<string, object>()
			{
				{ "appID", appId },
				{ "reqHead", reqHead },
				{ "reqData", encData },
				{ "key", encKey }
			};
			string requestJson = Json.ToJson(request);
			Km_Log.WriteLog("退货 传入参数 ：" + requestJson, "", null);
			try
			{
				string response = this.ClassDoPost(this.postUrl, requestJson, "application/json", "application/json");
				Km_Log.WriteLog(string.Concat("退货 银行返回=====>：", response), "", null);
				JObject responseObj = JsonConvert.DeserializeObject<JObject>(response);
				if (!response.Contains("\"rspData\""))
				{
					JObject rspHead = JsonConvert.DeserializeObject<JObject>(responseObj["rspHead"].ToString());
					this._auo_param.msg = "退货失败！响应码：" + rspHead["returnCode"].ToString() + " 描述:" + rspHead["returnMsg"].ToString();
					Km_Log.WriteLog("退货失败！响应码：" + rspHead["returnCode"].ToString() + " 描述:" + rspHead["returnMsg"].ToString(), "", null);
					return -1;
				}
				string decrypted = AESDecrypt(responseObj["rspData"].ToString(), randomString);
				Km_Log.WriteLog(string.Concat("退货 AES解密字符串：", decrypted), "", null);
				JObject result = JsonConvert.DeserializeObject<JObject>(decrypted);
				string retCode = result["retCode"].ToString();
				string retMsg = result["retMsg"].ToString();
				if (!decrypted.Contains("\"status\""))
				{
					this._auo_param.msg = string.Concat(new string[] { "退货失败！响应码：", retCode, " 描述:", retMsg });
					Km_Log.WriteLog(string.Concat(new string[] { "退货失败！响应码：", retCode, " 描述:", retMsg }), "", null);
					return -1;
				}
				string status = result["status"].ToString();
				Km_Log.WriteLog(string.Concat(new string[] { "退货  业务返回码：", retCode, ";业务返回信息:", retMsg, ";状态：", status }), "", null);
				if (status.Trim() == "SUCCESS")
				{
					this._auo_param.msg = "退货成功！";
					string printPath = System.IO.Path.Combine(Km_Log.AppDir, "kmprintfile.txt");
					// A successful refund writes its own receipt, which is then attached.
					string flowNo = ("000000" + this._auo_param.FlowNo).Substring(("000000" + this._auo_param.FlowNo).Length - 6, 6);
					this.WritePrintFile(printPath, flowNo, this._auo_param.OperNo, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), this._auo_param.SaleMoney.ToString(), "退货 / RETURN", tranNo);
					if (File.Exists(printPath))
					{
						this._auo_param.PrintFile = printPath;
					}
					Km_Log.WriteLog("退货成功!", "", null);
					return 1;
				}
				// Both PROCESSING and UNKNOWN are polled here.
				if (status.Trim() == "PROCESSING" || status.Trim() == "UNKNOWN")
				{
					for (int i = 1; i < 21; i++)
					{
						Thread.Sleep(3000);
						// Polling looks up the refund's own tranNo, not the original sale, and
						// passes dcFlag "C".
						state = this.SearchPayState(i.ToString(), this._auo_param, tranNo, "C");
						if (state == 1)
						{
							return 1;
						}
						if (state == -1)
						{
							return -1;
						}
					}
					Km_Log.WriteLog("退货超时失败！即将走人工确认", "", null);
					string errMsg = "银联交易结果获取超时，请人工确认交易结果!\n银联交易凭证号：" + tranNo;
					return this.CheckOrder(tranNo, "退货/RETURN", errMsg);
				}
				this._auo_param.msg = string.Concat(new string[] { "退货失败！响应码：", retCode, " 描述:", retMsg });
				Km_Log.WriteLog(string.Concat(new string[] { "退货失败！响应码：", retCode, " 描述:", retMsg }), "", null);
				return -1;
			}
			catch (Exception exception)
			{
				// Unlike the sale, any exception here ends the refund with -1, and no receipt or
				// confirmation dialog follows.
				string message = string.Concat("UnionPay_sale 返回数据：异常:", exception.Message.ToString());
				Km_Log.WriteLog(message, "", null);
				this._auo_param.msg = string.Concat("提示:", message);
				return -1;
			}
		}

		/// <summary>
		/// Draws 16 bytes from the cryptographic RNG and maps each byte to one of 62 letters and
		/// digits by taking it modulo 62, e.g. byte 200 gives 200 % 62 = 14, which is 'o'. The 16
		/// ASCII characters encode to exactly 16 UTF-8 bytes, the full AES-128 key length that
		/// AESEncrypt takes.
		/// </summary>
		private string GetRandomString()
		{
			string str = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
			char[] chrArray = new char[16];
			byte[] randomBytes = new byte[16];
			using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
			{
				rng.GetBytes(randomBytes);
			}
			for (int i = 0; i < 16; i++)
			{
				chrArray[i] = str[randomBytes[i] % str.Length];
			}
			return new string(chrArray);
		}

		/// <summary>
		/// Returns the Base64 SHA1withRSA signature over the JSON of the dictionary. On any
		/// exception it logs, sets msg and returns an empty string instead of throwing, and that
		/// string is still placed in signData by the callers.
		/// </summary>
		public string CreateSign(Dictionary<string, object> strsign)
		{
			string sign;
			try
			{
				string json = Json.ToJson(strsign);
				Km_Log.WriteLog("待RSA加密字符串：" + json, "", null);
				AsymmetricKeyParameter asymmetricKeyParameter = RsaKeyHelper.loadPrivateKeyPk8(this.prikey);
				// BouncyCastle's SHA1withRSA produces a PKCS#1 v1.5 signature over the SHA-1
				// digest of the UTF-8 bytes below.
				ISigner signer = SignerUtilities.GetSigner("SHA1withRSA");
				signer.Init(true, asymmetricKeyParameter);
				byte[] bytes = Encoding.UTF8.GetBytes(json);
				signer.BlockUpdate(bytes, 0, bytes.Length);
				sign = Convert.ToBase64String(signer.GenerateSignature());
			}
			catch (Exception exception)
			{
				string message = string.Concat("签名数据异常:", exception.Message.ToString());
				Km_Log.WriteLog(message, "", null);
				this._auo_param.msg = string.Concat("提示:", message);
				sign = "";
			}
			return sign;
		}

		/// <summary>
		/// Reads pubkey from the ini file on every call, converts it to the XML form that
		/// RSACryptoServiceProvider takes, and encrypts the input in chunks. The ciphertext blocks
		/// are joined and returned as one Base64 string.
		/// </summary>
		private string RSAPubEncrypt(string strsign)
		{
			string pubKey = this._Ini.ReadString("Union_Pay", "pubkey", "");
			byte[] bytes = Encoding.UTF8.GetBytes(strsign);
			RSACryptoServiceProvider rSACryptoServiceProvider = new RSACryptoServiceProvider();
			pubKey = PayUtils.RSAPublicKeyJava2DotNet(pubKey);
			rSACryptoServiceProvider.FromXmlString(pubKey);
			// PKCS#1 v1.5 padding needs 11 bytes, so a 2048-bit key gives 256 - 11 = 245 plain
			// bytes per block. A 16-byte random key fits in one block and yields 256 ciphertext
			// bytes, or 344 Base64 characters.
			int blockSize = rSACryptoServiceProvider.KeySize / 8 - 11;
			byte[] buffer = new byte[blockSize];
			using (MemoryStream input = new MemoryStream(bytes))
			{
				using (MemoryStream output = new MemoryStream())
				{
					while (true)
					{
						// Reads up to one block at a time; the last chunk can be shorter. An empty
						// input never enters the loop and returns an empty string.
						int read = input.Read(buffer, 0, blockSize);
						if (read <= 0)
						{
							break;
						}
						byte[] block = new byte[read];
						Array.Copy(buffer, 0, block, 0, read);
						// Passing false selects PKCS#1 v1.5 padding rather than OAEP, which is why
						// 11 bytes are reserved above.
						byte[] encrypted = rSACryptoServiceProvider.Encrypt(block, false);
						output.Write(encrypted, 0, encrypted.Length);
					}
					return Convert.ToBase64String(output.ToArray());
				}
			}
		}

		/// <summary>
		/// Builds a fixed-layout receipt with CRLF line ends and leaves out the order-number lines
		/// when order_no is empty. It writes with FileMode.Create, so each receipt replaces the
		/// previous file at the same path, encoded in Encoding.Default.
		/// </summary>
		public void WritePrintFile(string path, string flowno, string operno, string datetime, string money, string trade_type, string order_no)
		{
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Append("           POS签购单           \r\n");
			stringBuilder.Append("-------------------------------\r\n");
			stringBuilder.Append(string.Concat("流水号: ", flowno, "  操作员号: ", operno, "\r\n"));
			stringBuilder.Append("日期时间: " + datetime + "\r\n");
			stringBuilder.Append("金额: RMB " + money + "\r\n");
			stringBuilder.Append("交易类型: " + trade_type + "\r\n");
			if (order_no != "")
			{
				stringBuilder.Append("商户订单号：\r\n");
				stringBuilder.Append(order_no + "\r\n");
			}
			stringBuilder.Append("-------------------------------\r\n");
			stringBuilder.Append("            仅供参考             \r\n");
			byte[] bytes = Encoding.Default.GetBytes(stringBuilder.ToString());
			FileStream fileStream = new FileStream(path, FileMode.Create, FileAccess.Write);
			fileStream.Write(bytes, 0, bytes.Length);
			fileStream.Close();
		}

		/// <summary>
		/// Checks the settings in a fixed order and stops at the first missing one, naming it in
		/// msg and returning -1. It returns 1 only when every key through latitude is present, and
		/// it sets certfile and certpwd as it goes.
		/// </summary>
		public int CheckParm(Km_UnionPayParm auo_param)
		{
			this._auo_param = auo_param;
			if (string.IsNullOrWhiteSpace(this._Ini.ReadString("Union_Pay", "url", "")))
			{
				this._auo_param.msg = "url[请求地址]不能为空！请在根目录下的km_unionpay.ini文件中配置！";
				return -1;
			}
			if (string.IsNullOrWhiteSpace(this._Ini.ReadString("Union_Pay", "channelID", "")))
			{
				this._auo_param.msg = "channelID[渠道标识]不能为空！请在根目录下的km_unionpay.ini文件中配置！";
				return -1;
			}
			if (string.IsNullOrWhiteSpace(this._Ini.ReadString("Union_Pay", "channelNo", "")))
			{
				this._auo_param.msg = "channelNo[商户号]不能为空！请在根目录下的km_unionpay.ini文件中配置！";
				return -1;
			}
			if (string.IsNullOrWhiteSpace(this._Ini.ReadString("Union_Pay", "deviceIp", "")))
			{
				this._auo_param.msg = "deviceIp[设备 IP]不能为空！请在根目录下的km_unionpay.ini文件中配置！";
				return -1;
			}
			if (string.IsNullOrWhiteSpace(this._Ini.ReadString("Union_Pay", "storeNo", "")))
			{
				this._auo_param.msg = "storeNo[门店编号]不能为空！请在根目录下的km_unionpay.ini文件中配置！";
				return -1;
			}
			if (string.IsNullOrWhiteSpace(this._Ini.ReadString("Union_Pay", "signNo", "")))
			{
				this._auo_param.msg = "signNo不能为空！请在根目录下的km_unionpay.ini文件中配置！";
				return -1;
			}
			if (string.IsNullOrWhiteSpace(this._Ini.ReadString("Union_Pay", "termId", "")))
			{
				this._auo_param.msg = "termId[终端号]不能为空！请在根目录下的km_unionpay.ini文件中配置！";
				return -1;
			}
			if (string.IsNullOrWhiteSpace(this._Ini.ReadString("Union_Pay", "appID", "")))
			{
				this._auo_param.msg = "appID不能为空！请在根目录下的km_unionpay.ini文件中配置！";
				return -1;
			}
			this.certfile = this._Ini.ReadString("Union_Pay", "certfile", "");
			if (string.IsNullOrWhiteSpace(this.certfile))
			{
				this._auo_param.msg = "certfile[证书路径]不能为空！请在根目录下的km_unionpay.ini文件中配置！";
				return -1;
			}
			// A relative certfile path is resolved against the working directory, as the ini paths
			// are.
			if (!File.Exists(this.certfile))
			{
				this._auo_param.msg = "请检查[" + this.certfile + "]证书是否存在！，";
				return -1;
			}
			this.certpwd = this._Ini.ReadString("Union_Pay", "certpwd", "");
			if (string.IsNullOrWhiteSpace(this.certpwd))
			{
				this._auo_param.msg = "certpwd[证书密码]不能为空！请在根目录下的km_unionpay.ini文件中配置！";
				return -1;
			}
			if (string.IsNullOrWhiteSpace(this._Ini.ReadString("Union_Pay", "pubkey", "")))
			{
				this._auo_param.msg = "pubkey[公钥]不能为空！请在根目录下的km_unionpay.ini文件中配置！";
				return -1;
			}
			if (string.IsNullOrWhiteSpace(this._Ini.ReadString("Union_Pay", "longitude", "")))
			{
				this._auo_param.msg = "longitude[经度]不能为空！请在根目录下的km_unionpay.ini文件中配置！";
				return -1;
			}
			if (!string.IsNullOrWhiteSpace(this._Ini.ReadString("Union_Pay", "latitude", "")))
			{
				return 1;
			}
			this._auo_param.msg = "latitude[纬度]不能为空！请在根目录下的km_unionpay.ini文件中配置！";
			return -1;
		}

		/// <summary>
		/// The key is the UTF-8 bytes of password, cut or zero-filled to 16 bytes: "abc" gives 61
		/// 62 63 followed by 13 zero bytes, and anything past 16 bytes is dropped. The IV is 16
		/// zero bytes, and AESDecrypt sets up the same key and IV, so both sides must agree on
		/// these rules. The result is Base64.
		/// </summary>
		public string AESEncrypt(string text, string password)
		{
			RijndaelManaged rijndaelManaged = new RijndaelManaged();
			rijndaelManaged.Mode = CipherMode.CBC;
			rijndaelManaged.Padding = PaddingMode.PKCS7;
			rijndaelManaged.KeySize = 128;
			rijndaelManaged.BlockSize = 128;
			byte[] passwordBytes = Encoding.UTF8.GetBytes(password);
			byte[] key = new byte[16];
			int length = passwordBytes.Length;
			if (length > key.Length)
			{
				length = key.Length;
			}
			Array.Copy(passwordBytes, key, length);
			rijndaelManaged.Key = key;
			byte[] iv = new byte[16];
			rijndaelManaged.IV = iv;
			ICryptoTransform cryptoTransform = rijndaelManaged.CreateEncryptor();
			byte[] textBytes = Encoding.UTF8.GetBytes(text);
			return Convert.ToBase64String(cryptoTransform.TransformFinalBlock(textBytes, 0, textBytes.Length));
		}

		/// <summary>
		/// Mirrors AESEncrypt step for step. It throws FormatException on invalid Base64 and can
		/// throw CryptographicException when the padding doesn't check out; the sale path's callers
		/// catch both.
		/// </summary>
		public static string AESDecrypt(string text, string password)
		{
			RijndaelManaged rijndaelManaged = new RijndaelManaged();
			rijndaelManaged.Mode = CipherMode.CBC;
			rijndaelManaged.Padding = PaddingMode.PKCS7;
			rijndaelManaged.KeySize = 128;
			rijndaelManaged.BlockSize = 128;
			byte[] cipherBytes = Convert.FromBase64String(text);
			byte[] passwordBytes = Encoding.UTF8.GetBytes(password);
			byte[] key = new byte[16];
			int length = passwordBytes.Length;
			if (length > key.Length)
			{
				length = key.Length;
			}
			Array.Copy(passwordBytes, key, length);
			rijndaelManaged.Key = key;
			byte[] iv = new byte[16];
			rijndaelManaged.IV = iv;
			byte[] plainBytes = rijndaelManaged.CreateDecryptor().TransformFinalBlock(cipherBytes, 0, cipherBytes.Length);
			return Encoding.UTF8.GetString(plainBytes);
		}

		/// <summary>
		/// Shows a dialog with ErrMsg for the cashier to decide the result. On rejection it returns
		/// -1. On confirmation it writes a receipt with the order number typed into the dialog,
		/// sets msg and returns 1.
		/// </summary>
		private int CheckOrder(string order_no, string trade_type, string ErrMsg)
		{
			FrmEndOrderByCasher frmEndOrderByCasher = new FrmEndOrderByCasher(ErrMsg);
			frmEndOrderByCasher.ShowDialog();
			if (!frmEndOrderByCasher.Union_Result)
			{
				this._auo_param.msg = "交易失败:人工确认交易结果失败！";
				return -1;
			}
			string printPath = System.IO.Path.Combine(Km_Log.AppDir, "kmprintfile.txt");
			string flowNo = ("000000" + this._auo_param.FlowNo).Substring(("000000" + this._auo_param.FlowNo).Length - 6, 6);
			this.WritePrintFile(printPath, flowNo, this._auo_param.OperNo, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), this._auo_param.SaleMoney.ToString(), trade_type, frmEndOrderByCasher.Union_OrderNo);
			if (File.Exists(printPath))
			{
				this._auo_param.PrintFile = printPath;
			}
			this._auo_param.msg = "交易成功（人工确认）";
			Km_Log.WriteLog("交易成功（人工确认）！", "", null);
			// CardNo is rewritten with a marker plus the confirmed order number. CardNo is also
			// the start of seqNo and tranNo, so a later call with this same parameter object would
			// build its numbers from the new value.
			this._auo_param.CardNo = "人工确认" + frmEndOrderByCasher.Union_OrderNo;
			return 1;
		}
	}
}
