/*
 * Offers JSON-over-stream versions of the registration, customer lookup, URL list,
 * validation-record, server-info and SMS-code operations, without AccessToken checks. Each
 * request's Json string is deserialized into an ObjRequest, some after DecryUtil.DecryPBString
 * decryption. The work goes to the AuthServiceBase helpers that BraroMex also uses. Every result
 * is an ObjRestul with Status "1" or "0", written out by GlobalUtil.ObjToJsonStream. Returned
 * results are encrypted with EncryPBString and stripped of CR/LF pairs.
 */
namespace TellaVan
{
    using TellaVan.Data;
    using TellaVan.Model;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using System.IO;
    using System.Linq;
    using System.Security.Cryptography;
    using System.ServiceModel.Web;
    using System.Text;
    using Quanerel.Core;
    using DbUtil = TellaVan.DataS.DbUtil;

    /// <summary>
    /// Allowed lets this service run with or without ASP.NET compatibility mode.
    /// </summary>
    [System.ServiceModel.Activation.AspNetCompatibilityRequirements(RequirementsMode = System.ServiceModel.Activation.AspNetCompatibilityRequirementsMode.Allowed)]
    public class DormeNix : AuthServiceBase, IQuameRix
    {
        /// <summary>
        /// Returns the server time in 24-hour format as a reachability check. The json argument is
        /// not read.
        /// </summary>
        public Stream Test(string json)
        {
            ObjRestul r = new ObjRestul();
            r.Status = "1";
            try
            {
                r.ResultData = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            }
            catch (Exception exp)
            {
                r.Status = "0";
                r.Msg = exp.Message;

            }
            return GlobalUtil.ObjToJsonStream(r);
        }

        /// <summary>
        /// Resolves the entry for a server, identified by database name, server name, disk code,
        /// MAC code and product. The result is always serialized and encrypted into ResultData,
        /// even when it is null. The one exception is a rejected reseller account, which returns
        /// early.
        /// </summary>
        public Stream AddRegInfo(JsonRequest json)
        {
            ObjRestul result = new ObjRestul();
            result.Status = "1";
            List<SN> list = new List<SN>();
            SN sn = null;

            try
            {
                string jsonInfo = json.Json;

                ObjRequest<RegValidateInfo<RegInfo, Reseller>> oq = JsonConvert.DeserializeObject<ObjRequest<RegValidateInfo<RegInfo, Reseller>>>(jsonInfo);

                //根绝dbname，srvname，硬件硬盘，mac编码产品去取得数据库获取sn信息 
                if (!string.IsNullOrEmpty(oq.Data.Reginfo.CustName))
                {
                    bool accountIsvalidate = true;

                    string resellerOrgId = "";
                    //验证账户
                    if (!String.IsNullOrEmpty(oq.Data.Reseller.Account))
                    {
                        // Only checked when an account is supplied. Without one the reseller id
                        // stays empty and registration continues.
                        accountIsvalidate = this.ValidateResellerAccount(oq.Data.Reseller.Account, oq.Data.Reseller.password, ref resellerOrgId);

                        if (!accountIsvalidate)
                        {
                            result.Status = "0";
                            result.Msg = "经销商社区账号账号或密码错误，请确认后重新输入";
                            result.ResultData = "false";

                            // This early return puts the plain string "false" in ResultData,
                            // unencrypted, unlike every other path.
                            return GlobalUtil.ObjToJsonStream(result);
                        }
                    }

                    oq.Data.Reginfo.ResellerId = resellerOrgId;

                    if (accountIsvalidate)
                    {
                        list = LoadSn(oq.Data.Reginfo.DbName, oq.Data.Reginfo.DbSrvName, oq.Data.Reginfo.HardDiskCode, oq.Data.Reginfo.MacCode, oq.Data.Reginfo.ProdId);

                        // Entries whose CustStatus contains "3" are not counted. Exactly one
                        // remaining match reuses an existing entry; zero or several create a new
                        // registration through the shared base helper, with no token.
                        if (list.Where(x => !x.CustStatus.Contains("3")).ToList().Count == 1)
                        {
                            sn = list.FirstOrDefault();
                        }
                        else
                        {
                            sn = this.AddRegInfo_base(oq.Data.Reginfo, null);
                        }

                        result.Status = "1";
                    }
                }
                else
                {
                    list = LoadSn(oq.Data.Reginfo.DbName, oq.Data.Reginfo.DbSrvName, oq.Data.Reginfo.HardDiskCode, oq.Data.Reginfo.MacCode, oq.Data.Reginfo.ProdId);
                    // Without a customer name nothing is registered; only an existing entry can be
                    // returned. Rule order: one match wins. If there are several, exactly one
                    // whose CustStatus contains "2" wins. Anything else fails, with a different
                    // message for zero and for many matches.
                    if (list.Count == 1)
                    {
                        sn = list.FirstOrDefault();
                        result.Status = "1";
                    }
                    else
                    {
                        if (list.Where(x => x.CustStatus.Contains("2")).ToList().Count == 1)
                        {
                            sn = list.Where(x => x.CustStatus.Contains("2")).FirstOrDefault();
                            result.Status = "1";
                        }
                        else
                        {
                            result.Msg = "授权服务器存在多条授权几录";
                            if (list.Count == 0)
                            {
                                result.Msg = "授权服务器不存在授权信息";
                            }
                            sn = null;
                            result.Status = "0";
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                result.Status = "0";
                result.Msg = exp.Message;
            }
            // On failure paths sn is null, so the JSON text "null" is what gets encrypted.
            string snUn = Newtonsoft.Json.JsonConvert.SerializeObject(sn);

            result.ResultData = DecryUtil.EncryPBString(snUn, "<pb-encryption-key>").Replace("\r\n", "");

            return GlobalUtil.ObjToJsonStream(result);
        }

        public Stream GetCustSN(JsonRequest json)
        {
            ObjRestul result = new ObjRestul();
            result.Status = "1";
            string jsonInfo = json.Json;

            // Deserialization happens outside the try block, so malformed input throws out of the
            // method instead of producing a Status "0" result.
            ObjRequest<string> oq = JsonConvert.DeserializeObject<ObjRequest<string>>(jsonInfo);

            try
            {

                SN sn = this.GetCustSNInfo(oq.Data);
                // A missing entry gets Status "0" and Code "1001", but the encrypted "null" is
                // still placed in ResultData.
                if (sn == null)
                {
                    result.Status = "0";
                    result.Code = "1001";
                    result.Msg = "授权编码不存在";
                }
                string snUn = Newtonsoft.Json.JsonConvert.SerializeObject(sn);
                LogRecorder.AddEventRec("进入加密方法", "");
                result.ResultData = DecryUtil.EncryPBString(snUn, "<pb-encryption-key>").Replace("\r\n", "");
                LogRecorder.AddEventRec("结束加密方法", "");
            }
            catch (Exception exp)
            {
                result.Status = "0";
                result.Msg = exp.Message;
            }

            return GlobalUtil.ObjToJsonStream(result);
        }

        /// <summary>
        /// Returns the shared URL list serialized as JSON in ResultData.
        /// </summary>
        public Stream GetAllUrlAddrs()
        {
            ObjRestul result = new ObjRestul();
            result.Status = "1";
            try
            {
                List<UrlAddr> list = this.GetAllUrlAddrs_Base();
                string urlAddrJson = Newtonsoft.Json.JsonConvert.SerializeObject(list);
                result.ResultData = DecryUtil.EncryPBString(urlAddrJson, "<pb-encryption-key>").Replace("\r\n", "");

                result.ResultData = urlAddrJson;

            }
            catch (Exception exp)
            {
                result.Status = "0";
                result.Msg = exp.Message;
            }

            return GlobalUtil.ObjToJsonStream(result);
        }

        public Stream AddValidationRec(JsonRequest json)
        {
            ObjRestul result = new ObjRestul();
            result.Status = "1";
            // The request body is decrypted and deserialized outside the try block, so bad input
            // throws to the caller. Only failures inside the base call become Status "0".
            string j = DecryUtil.DecryPBString(json.Json, "<pb-encryption-key>");

            ObjRequest<ValidationRec> oq = JsonConvert.DeserializeObject<ObjRequest<ValidationRec>>(j);

            try
            {

                base.AddValidationRec(oq.Data);

                result.ResultData = true;
            }
            catch (Exception exp)
            {
                result.Status = "0";
                result.Msg = exp.Message;
            }
            return GlobalUtil.ObjToJsonStream(result);

        }

        public Stream UpdateCustSrvInfo(JsonRequest json)
        {
            ObjRestul result = new ObjRestul();
            result.Status = "1";
            // Follows the same decrypt-then-deserialize order as AddValidationRec, with the same
            // outside-the-try failure behavior.
            string j = DecryUtil.DecryPBString(json.Json, "<pb-encryption-key>");

            ObjRequest<CustValidationInfo> oq = JsonConvert.DeserializeObject<ObjRequest<CustValidationInfo>>(j);

            try
            {

                base.UpdateCustSrvInfo(oq.Data);

                result.ResultData = true;

            }
            catch (Exception exp)
            {
                result.Status = "0";
                result.Msg = exp.Message;
            }
            return GlobalUtil.ObjToJsonStream(result);

        }

        public Stream TestPOST(JsonRequest json)
        {

            JsonRequest jrTest = new JsonRequest();

            string postJson = "{\"LastOnlineValidationDate\":\"2018-5-29 18:20:06\",\"ProdId\":\"BLDPRO\",\"ProdType\":\"0\",\"ProdAuthType\":\"2\",\"CustId\":\"48a4ccfa-253f-4339-90e0-4c94e23ab3eb\",\"DBName\":\"测试一下啊\"}";

            Stream tes = GlobalUtil.ObjToJsonStream(new ObjRestul() { Status = "1", ResultData = postJson, Msg = "" });

            return tes;
        }

        /// <summary>
        /// The request's Json field holds the raw mobile number, not a JSON document. The six-digit
        /// code is generated as in BraroMex.GetValidteCode.
        /// </summary>
        public Stream GetValidteCode(JsonRequest Json)
        {
            RandomNumberGenerator TempRand = RandomNumberGenerator.Create();
            StringBuilder sb = new StringBuilder();
            byte[] randomBytes = new byte[4];
            for (int j = 0; j < 6; j++)
            {
                TempRand.GetBytes(randomBytes);
                sb.Append(BitConverter.ToUInt32(randomBytes, 0) % 10);
            }

            ObjRestul result = new ObjRestul();
            string mobileNum = Json.Json.Trim();
            string sql = @"insert Msg_To_Temp2 (Msg_To,Msg_Title,Msg_Time,Msg_User_no)
                              values(@MsgTo,'注册验证码" + sb.ToString().Trim() + "，请在2分钟内使用',getdate(),'')";

            try
            {
                using (SqlConnection sqlConn = new SqlConnection(DbUtil.GetConnString("OssConnectionString")))
                {
                    sqlConn.Open();
                    SqlCommand sqlCmd = new SqlCommand(sql, sqlConn);
                    sqlCmd.Parameters.AddWithValue("@MsgTo", mobileNum);
                    sqlCmd.ExecuteNonQuery();
                    sqlConn.Close();
                    // The code goes into ResultData only after the message row is inserted. A
                    // failed insert gives Status "0" and no code.
                    result.Status = "1";
                    result.ResultData = sb.ToString();
                }

            }
            catch (Exception exp)
            {
                result.Status = "0";
                result.Msg = exp.Message;
                LogRecorder.AddExceptionRec("BraroMex", "GetValidteCode",
                        string.Format("手机号：{0};", mobileNum), "获取验证码错误", exp);

            }
            return GlobalUtil.ObjToJsonStream(result);



        }
    }
}
