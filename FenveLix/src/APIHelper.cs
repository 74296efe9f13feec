/*
 * Logs a clerk in to a remote plugin service and then signs and posts JSON requests with the
 * session secret that the login returns. A login hashes the sorted common parameters plus a
 * trimmed store key and the merchant id, sends the merchant id AES-encrypted under the MD5 of the
 * timestamp, and on code 0 decrypts the returned sign into newSign. Later requests are signed by
 * GetSign2 with that newSign instead of the store key. LoginByPOS also keeps its session in the
 * static Pic properties that SendPicPostRequest reads, so it has to succeed before any picture
 * upload. Every post goes through HttpUtility.Post and is logged before and after.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ServiceStack;
using ServiceStack.Text;
using FenveLix.Tool;

namespace FenveLix
{
    /// <summary>
    /// Static helper only: all state lives in the static properties and the public fields at the
    /// end, so every caller in the process shares one configuration and one picture-upload session.
    /// </summary>
    public class APIHelper
    {
        /// <summary>
        /// Set only by a successful LoginByPOS, from the login code the server returns, and read by
        /// SendPicPostRequest.
        /// </summary>
        public static string PicLoginCode { get; set; }
        /// <summary>
        /// Decrypted session sign from LoginByPOS; GetSign2 uses it as the signing secret for
        /// picture uploads.
        /// </summary>
        public static string PicNewSign { get; set; }
        /// <summary>
        /// Assigned at the start of LoginByPOS, before the request is sent, so it holds the upload
        /// terminal type even when that login fails.
        /// </summary>
        public static string PicTerminalType { get; set; }
        /// <summary>
        /// Returns the parsed response; on code 0 its data also carries the decrypted newSign and
        /// the terminalType used, which is what the SendPostRequest overload taking LoginData
        /// needs.
        /// </summary>
        public static ApiResponse<Response_MLoginAndSyn> MLoginAndSyn(
            string clerkCode, string mid, string storeCode, string storeKey,
            string clerkName, string storeName, bool isPos, string storeAddress = "",
            string clerkMobile = "", string storeTelephone = "", string storeUser = "")
        {
            var macAddr =ToolUtility.GetMacAddr();

            // The same timestamp is signed, used to derive the AES key and sent in the body, so
            // the server can rebuild both from the request.
            string timeStamp = ToolUtility.GetTimestamp();

            string md5TimeStamp = ToolUtility.EnMD5(timeStamp);
            //商户ID加密
            string encryptMid = ToolUtility.AesEncryptor_Base64(mid, md5TimeStamp);

            // Plain concatenation with no separator: mid "M1", store "S2", clerk "C3" give
            // "M1S2C3".
            string loginCode = string.Format("{0}{1}{2}", mid, storeCode, clerkCode);

            // The terminal type is both hashed into the sign and sent in the body, so the two must
            // stay equal or the signature will not match.
            string terminalType = erpName;
            if (isPos)
                terminalType = erpName + "_POS";

            Dictionary<string, string> signParam = new Dictionary<string, string>();
            signParam.Add("loginCode", loginCode);

            // Signed with the store key here; only requests made after login use the returned
            // newSign.
            string strSign = GetSign(loginCode, timeStamp, mid, storeKey, terminalType);


            var result = JsonSerializer.DeserializeFromString<ApiResponse<Response_MLoginAndSyn>>(
                SendPostRequest<Request_MLoginAndSyn<
                string, string,
                 string, string,
                 string,
                Request_MLoginAndSyn_ReqData<
                string, string, string, string, string, string, string, string, string, string>,
                 string, string, string, string>>(
                new Request_MLoginAndSyn<
                string,
                string,
                string, string, string,
                Request_MLoginAndSyn_ReqData<
                string, string, string, string, string, string, string, string, string, string>,
                string, string, string, string>(
                loginCode,
                loginType,
                ToolUtility.GetMacAddr(),
                productType,
                erpVersion,
                new Request_MLoginAndSyn_ReqData<
                    string, string, string, string, string, string, string, string, string, string>
                {
                    clerkCode = clerkCode,
                    mobile = clerkMobile,
                    name = clerkName,
                    dogId = dogId,
                    shopAdmin = encryptMid,
                    storeAddress = storeAddress,
                    storeCode = storeCode,
                    storeName = storeName,
                    storeTelephone = storeTelephone,
                    storeUser = storeUser
                },
                strSign,
                terminalType,
                timeStamp,
                version), "/epr/plugin/common/login/mLoginAndSyn"));

            // Only on code 0 is data touched; on any other code the response is returned as
            // parsed, without newSign or terminalType.
            if (result.code == 0)
            {
                // The server's sign is AES-decrypted with the MD5 of the server's own timestamp,
                // mirroring how the merchant id was encrypted on the way out.
                string decrypt = ToolUtility.AesDecryptor_Base64(result.data.sign, ToolUtility.EnMD5(result.data.timeStamp));
                result.data.newSign = decrypt;
                result.data.terminalType = terminalType;
            }

            return result;
        }

        /// <summary>
        /// Same login flow as MLoginAndSyn with no isPos choice: the terminal type is fixed to the
        /// upload variant and the session is also stored in the static Pic properties.
        /// </summary>
        public static ApiResponse<Response_MLoginAndSyn> LoginByPOS(
            string clerkCode, string mid, string storeCode, string storeKey,
            string clerkName, string storeName, string storeAddress = "",
            string clerkMobile = "", string storeTelephone = "", string storeUser = "")
        {
            string timeStamp = ToolUtility.GetTimestamp();

            string md5TimeStamp = ToolUtility.EnMD5(timeStamp);
            //商户ID加密
            string encryptMid = ToolUtility.AesEncryptor_Base64(mid, md5TimeStamp);

            string loginCode = string.Format("{0}{1}{2}", mid, storeCode, clerkCode);

            // Set before signing because the same value must appear in the sign, the request body
            // and later upload requests.
            PicTerminalType = erpName + "_POSUploadTicket";

            Dictionary<string, string> signParam = new Dictionary<string, string>();
            signParam.Add("loginCode", loginCode);

            string strSign = GetSign(loginCode, timeStamp, mid, storeKey, PicTerminalType);


            var result = JsonSerializer.DeserializeFromString<ApiResponse<Response_MLoginAndSyn>>(
                SendPostRequest<Request_MLoginAndSyn<
                string, string,
                 string, string,
                 string,
                Request_MLoginAndSyn_ReqData<
                string, string, string, string, string, string, string, string, string, string>,
                 string, string, string, string>>(
                new Request_MLoginAndSyn<
                string,
                string,
                string, string, string,
                Request_MLoginAndSyn_ReqData<
                string, string, string, string, string, string, string, string, string, string>,
                string, string, string, string>(
                loginCode,
                loginType,
                ToolUtility.GetMacAddr(),
                productType,
                erpVersion,
                new Request_MLoginAndSyn_ReqData<
                    string, string, string, string, string, string, string, string, string, string>
                {
                    clerkCode = clerkCode,
                    mobile = clerkMobile,
                    name = clerkName,
                    dogId = dogId,
                    shopAdmin = encryptMid,
                    storeAddress = storeAddress,
                    storeCode = storeCode,
                    storeName = storeName,
                    storeTelephone = storeTelephone,
                    storeUser = storeUser
                },
                strSign,
                PicTerminalType,
                timeStamp,
                version), "/epr/plugin/common/login/mLoginAndSyn"));

            if (result.code == 0)
            {
                string decrypt = ToolUtility.AesDecryptor_Base64(result.data.sign, ToolUtility.EnMD5(result.data.timeStamp));
                result.data.newSign = decrypt;
                result.data.terminalType = PicTerminalType;
                // Storing the session here is what lets SendPicPostRequest sign without being
                // handed the login data.
                PicNewSign = decrypt;
                PicLoginCode = result.data.loginCode;
            }

            return result;
        }

        /// <summary>
        /// Produces the lowercase MD5 of the sorted parameter string followed by a derived key; for
        /// a store key longer than two characters that key is the store key minus its two middle
        /// characters, then the merchant id.
        /// </summary>
        public static string GetSign(string loginCode, string currTimeStamp, string strMid, string storeKey, string terminalType)
        {
            string tmpStoreKey = storeKey;
            if (tmpStoreKey.Length > 2)
            {
                // Worked example: key "abcdefghij" (10 chars) gives index 4, keeps "abcd" and the
                // 4 chars from position 6, "ghij", dropping "ef"; with 7 chars, index 2 drops the
                // characters at positions 2 and 3.
                int index = tmpStoreKey.Length / 2 - 1;
                tmpStoreKey = string.Format("{0}{1}", tmpStoreKey.Substring(0, index),
                    tmpStoreKey.Substring(index + 2, tmpStoreKey.Length - tmpStoreKey.Substring(0, index).Length - 2));
                // The merchant id is appended only in this branch; a key of two characters or
                // fewer is used unchanged with no merchant id.
                tmpStoreKey += strMid;
            }

            return ToolUtility.EnMD5(GetParamStr(loginCode, currTimeStamp, terminalType) + tmpStoreKey).ToLower();
        }


        /// <summary>
        /// Session signing: same parameter string as GetSign, but the secret appended is the
        /// decrypted newSign passed in, unchanged.
        /// </summary>
        public static string GetSign2(string loginCode, string conmonSign, string currTimeStamp, string terminalType)
        {
            string tmpSign = conmonSign;
            return ToolUtility.EnMD5(GetParamStr(loginCode, currTimeStamp, terminalType) + tmpSign).ToLower();
        }


        /// <summary>
        /// Builds the string both signs hash; the key set is fixed, and loginType, productType,
        /// version and erpVersion come from the static fields, so changing any of them changes
        /// every signature.
        /// </summary>
        private static string GetParamStr(string loginCode, string currTimeStamp, string terminalType)
        {
            Dictionary<string, string> _params = new Dictionary<string, string>
            {
                {"loginCode", loginCode},
                {"loginType", loginType},
                {"macAddress", ToolUtility.GetMacAddr()},
                {"productType", productType},
                {"terminalType", terminalType},
                {"timestamp", currTimeStamp},
                {"version", version},
                {"erpVersion", APIHelper.erpVersion}
            };
            var _paramsSort = _params.OrderBy(s => s.Key);
            string tmpStr = "";
            foreach (var paramItem in _paramsSort)
            {
                tmpStr += paramItem.Key + "=" + paramItem.Value + "&";
            }
            // Removes the trailing separator left by the loop.
            tmpStr = tmpStr.Trim('&');

            return tmpStr;
        }

        /// <summary>
        /// Posts an already built request object as is, adding no signature; the login methods use
        /// this overload because they sign the body themselves.
        /// </summary>
        public static string SendPostRequest<T>(T t, string strAPIUrl)
        {
            string strPostData = string.Empty;
            // A null request is posted as an empty body.
            if (t != null)
                strPostData = t.SerializeToString();
            LogRecorder.AddEventRec(string.Format("地址：{0} 参数：{1}", ApiService + strAPIUrl, strPostData));
            // The URL is ApiService plus the path, so ApiService must be set before any call or
            // the path alone is used.
            string strResult = HttpUtility.Post(ApiService + strAPIUrl, strPostData, 30000);
            LogRecorder.AddEventRec(string.Format("地址：{0} 结果：{1}", ApiService + strAPIUrl,
                strResult));
            return strResult;
        }



        /// <summary>
        /// Wraps reqData in the common envelope with a fresh timestamp and a GetSign2 signature
        /// built from the login response; signParam is accepted but not read here.
        /// </summary>
        public static string SendPostRequest<T>(T reqData, string strAPIUrl,
            Response_MLoginAndSyn LoginData, Dictionary<string, string> signParam = null, int timeout = 30000)
        {
            string currTimestamp = ToolUtility.GetTimestamp();
            // LoginData must come from a successful login, since its newSign and terminalType are
            // only filled in on code 0.
            string strSign = GetSign2(LoginData.loginCode,LoginData.newSign, currTimestamp, LoginData.terminalType);
            string strPostData = new Request_ObjCommon<string,
                                            string,
                                            string,
                                            string,
                                            string,
                                            T,
                                            string,
                                            string,
                                            string,
                                            string>(erpVersion, LoginData.loginCode, loginType,
                ToolUtility.GetMacAddr(), productType, reqData, strSign,
                LoginData.terminalType, currTimestamp, version).SerializeToString();            
            LogRecorder.AddEventRec(string.Format("地址：{0} 参数：{1}", ApiService + strAPIUrl, strPostData));
            string strResult = HttpUtility.Post(ApiService + strAPIUrl, strPostData, timeout);
            LogRecorder.AddEventRec(string.Format("地址：{0} 结果：{1}", ApiService + strAPIUrl,
                strResult));
            return strResult;
        }


        /// <summary>
        /// Signs with the static session from LoginByPOS and posts to the base address passed in
        /// YSApi instead of ApiService.
        /// </summary>
        public static string SendPicPostRequest<T>(T reqData, string strAPIUrl, string YSApi,
            int timeout = 30000)
        {
            string currTimestamp = ToolUtility.GetTimestamp();
            // Missing session values are only logged; the request is still signed and sent.
            if (string.IsNullOrEmpty(PicLoginCode) || string.IsNullOrEmpty(PicNewSign))
            {
                LogRecorder.AddEventRec(string.Format("PicLoginCode：{0}, PicNewSign：{1}", PicLoginCode, PicNewSign));
            }
            string strSign = GetSign2(PicLoginCode, PicNewSign, currTimestamp, PicTerminalType);
            Request_ObjCommon<string,
                                            string,
                                            string,
                                            string,
                                            string,
                                            T,
                                            string,
                                            string,
                                            string,
                                            string> postRequest = new Request_ObjCommon<string,
                                            string,
                                            string,
                                            string,
                                            string,
                                            T,
                                            string,
                                            string,
                                            string,
                                            string>(erpVersion, PicLoginCode, loginType,
                ToolUtility.GetMacAddr(), productType, reqData, strSign,
                PicTerminalType, currTimestamp, version);



            // The log entry copies four fields out of reqData, so this method expects an upload
            // request object of this type.
            Request_UploadTicket_ReqData ticketData= reqData as Request_UploadTicket_ReqData;
            Request_ObjCommon<string,
                                        string,
                                        string,
                                        string,
                                        string,
                                        Request_UploadTicket_ReqData2,
                                        string,
                                        string,
                                        string,
                                        string> loggedRequest = new Request_ObjCommon<string,
                                        string,
                                        string,
                                        string,
                                        string,
                                        Request_UploadTicket_ReqData2,
                                        string,
                                        string,
                                        string,
                                        string>
                                        (erpVersion, PicLoginCode, loginType,
                ToolUtility.GetMacAddr(), productType,
                new Request_UploadTicket_ReqData2 {
                shopAdminId = ticketData.shopAdminId,storeId = ticketData.storeId,
                thirdOrderId = ticketData.thirdOrderId,imageType = ticketData.imageType
                }, strSign,
                PicTerminalType, currTimestamp, version);

            // Only postRequest is sent; loggedRequest, holding just the four copied ticket fields,
            // is built only for the log line.
            string strPostData = postRequest.SerializeToString();
            LogRecorder.AddEventRec(string.Format("地址：{0} 参数：{1}", YSApi + strAPIUrl, loggedRequest));
            string strResult = HttpUtility.Post(YSApi + strAPIUrl, strPostData, timeout);
            LogRecorder.AddEventRec(string.Format("地址：{0} 结果：{1}", YSApi + strAPIUrl,
                strResult));
            return strResult;
        }

        #region 字段
        /// <summary>
        /// Base of every terminal type: used alone, with "_POS", or with "_POSUploadTicket".
        /// </summary>
        public static string erpName = "ERP_ZHJ";
        public static string productType = "1";
        public static string dogId = "0";
        /// <summary>
        /// Like productType, version and erpVersion, this value is both sent in each request body
        /// and hashed into every signature.
        /// </summary>
        public static string loginType = "3";
        public static string version = "1.2.0.8";
        public static string erpVersion = "1.2.0.8";
        /// <summary>
        /// Empty until set by the caller; SendPostRequest and both login methods build their URLs
        /// from it.
        /// </summary>
        public static string ApiService = "";
        #endregion
    }
}
