/*
 * Wraps the back-end system endpoints under ClientGlobal.BaseAddress + "/posapi/Sys" as one public
 * method per endpoint, and each method makes a single round trip and returns the typed payload.
 * InsertUserLog and UploadFileInfo POST a JSON-serialized request object. The rest issue a GET
 * whose query values are also formatted into a text that SignHelper.Sign turns into a trailing
 * sign parameter. Every response body goes through Json.NET into ApiResponse<T>: a parse failure
 * becomes an exception carrying the URL and body, and a Code other than OpenApiStateEnum.Success
 * becomes the exception built by ApiClientTool.ThrowException. The class holds no fields, so calls
 * share nothing but ClientGlobal.BaseAddress and need no particular order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using VelleVel;
using Newtonsoft.Json;

namespace CybeLix
{
   /// <summary>
   /// Client for the back-end "/posapi/Sys" endpoints. GET calls follow one pattern: build a signed
   /// query, get the response body with a 30000 ms timeout, parse it as ApiResponse&lt;T&gt;, and
   /// return Data only when Code is 10.
   /// </summary>
   public class SysClient
   {
        /// <summary>
        /// 记录日志
        /// </summary>
        public bool InsertUserLog(InsertUserLogRequest request)
	    {
	        //Post參數
	        string postUrl = ClientGlobal.BaseAddress + "/posapi/Sys/InsertUserLog";
	    	//序列化成json
            string jsonStr = JsonConvert.SerializeObject(request);
            //发送请求
            string retData = HttpUtility.Post(postUrl, jsonStr, 30000);
            // Declared outside the try so the Code check below can read the parsed result.
            ApiResponse<bool> retAction = null;
            // The POST above runs outside this try, so whatever HttpUtility.Post throws reaches
            // the caller as it is. Only a failure inside DeserializeObject is turned into the Json
            // message below.
            try
            {
                //反序列化
                retAction = JsonConvert.DeserializeObject<ApiResponse<bool>>(retData);
            }
            catch
            {
                // Any parse failure is replaced by one exception whose message carries the URL and
                // the raw response body, so the caller sees what the server returned. The inner
                // exception is not kept.
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", postUrl, retData));
            }

            // 10 is the only code treated as success. Every other code is turned into an exception
            // by ApiClientTool.ThrowException, and that exception is thrown here.
            if (retAction.Code != (int)VelleVel.OpenApiStateEnum.Success)
            {
                throw ApiClientTool.ThrowException(retAction.Code, retAction.Message);
            }
            // Data is returned as parsed. If the response has no Data member, the default for the
            // type comes back, which is false here.
            return retAction.Data;
        }
		
		 /// <summary>
        /// [基础数据] 同步Tab_DictTable数据
        /// </summary>
        public SyncListResponse<DictTableEntity> GetDictTableEntityList(int flowId)
	    {
			//接口Token验证  签名数据组合字符串拼接规则   sign=md5转小写(ClientToken固定值+flowId值)
			
		    string baseAddress = ClientGlobal.BaseAddress;
			// token is prefixed to every signed string, ahead of the first parameter name.
			string token = "";
			//组合生成签名序列
			string stringA = string.Format("{0}flowId={1}",token,flowId);
			// Worked example: flowId = 25 gives stringA = token + "flowId=25" and strUrl =
			// BaseAddress + "/posapi/Sys/GetDictTableEntityList?flowId=25". After the sign step,
			// the request ends in "?flowId=25&sign=" followed by the result of SignHelper.Sign.
			// The flowId text must be identical in both strings, which holds because both format
			// the same int.
			string strUrl = string.Format("{0}/posapi/Sys/GetDictTableEntityList?flowId={1}",baseAddress,flowId);            
            // The sign is computed over stringA only. The base address and path are not part of
            // it, so moving servers does not change the sign.
            string signStr = SignHelper.Sign(stringA);
			// sign is added last and is not itself part of the signed text.
			strUrl = string.Format("{0}&sign={1}",strUrl,signStr);            
            //发送请求
            string retData = HttpUtility.Get(strUrl, 30000);
            // Typed as ApiResponse of SyncListResponse<DictTableEntity>. The entity type decides
            // which JSON members are read into each item, and Json.NET's default settings pass
            // over members with no matching property.
            ApiResponse<SyncListResponse<DictTableEntity>> retAction = null;
            // HttpUtility.Get sits above this try, so a transport failure is not rewrapped. The
            // try only covers turning retData into objects.
            try
            {
                 // These settings are created per call and apply only to this deserialization.
                 JsonSerializerSettings jsetting = new JsonSerializerSettings();
                    // Ignore makes JSON nulls leave members at their defaults instead of assigning
                    // null.
                    jsetting.NullValueHandling = NullValueHandling.Ignore;
                    //反序列化
                    jsetting.FloatParseHandling = FloatParseHandling.Decimal;
                    // FloatParseHandling.Decimal makes floating-point JSON values that have no
                    // typed target read as decimal rather than double. This matters for DataTable
                    // and DataSet columns inferred from the data.
                    retAction = JsonConvert.DeserializeObject<ApiResponse<SyncListResponse<DictTableEntity>>>(retData, jsetting);
            }
            catch
            {
                // strUrl already includes the sign parameter at this point, so the message shows
                // the exact URL that was requested together with the body it returned.
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", strUrl, retData));
            }

            // As in InsertUserLog, only Code 10 returns Data. Other codes become the exception
            // built by ApiClientTool.ThrowException.
            if (retAction.Code != (int)VelleVel.OpenApiStateEnum.Success)
            {
                throw ApiClientTool.ThrowException(retAction.Code, retAction.Message);
            }
            // The Ignore setting means a JSON null Data leaves Data at its default, so this can
            // return null even after a success Code. Callers should check before reading the list.
            return retAction.Data;
        }
		
		 /// <summary>
        /// [系统设置] 同步Tab_SysSetting数据
        /// </summary>
        public SyncListResponse<SysSettingEntity> GetSysSettingEntityList(int flowId)
	    {
			//接口Token验证  签名数据组合字符串拼接规则   sign=md5转小写(ClientToken固定值+flowId值)
			
		    string baseAddress = ClientGlobal.BaseAddress;
			string token = "";
			//组合生成签名序列
			string stringA = string.Format("{0}flowId={1}",token,flowId);
			// Same construction as GetDictTableEntityList with only the path changed. flowId = 3
			// gives stringA = token + "flowId=3" and a request ending in
			// "GetSysSettingEntityList?flowId=3&sign=" plus the computed sign.
			string strUrl = string.Format("{0}/posapi/Sys/GetSysSettingEntityList?flowId={1}",baseAddress,flowId);            
            string signStr = SignHelper.Sign(stringA);
			strUrl = string.Format("{0}&sign={1}",strUrl,signStr);            
            //发送请求
            string retData = HttpUtility.Get(strUrl, 30000);
            ApiResponse<SyncListResponse<SysSettingEntity>> retAction = null;
            try
            {
                 JsonSerializerSettings jsetting = new JsonSerializerSettings();
                    jsetting.NullValueHandling = NullValueHandling.Ignore;
                    //反序列化
                    jsetting.FloatParseHandling = FloatParseHandling.Decimal;
                    // Items are read as SysSettingEntity. A mismatch between a JSON value and a
                    // property, such as text for a numeric member, makes this throw, and the catch
                    // below rewraps it.
                    retAction = JsonConvert.DeserializeObject<ApiResponse<SyncListResponse<SysSettingEntity>>>(retData, jsetting);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", strUrl, retData));
            }

            if (retAction.Code != (int)VelleVel.OpenApiStateEnum.Success)
            {
                throw ApiClientTool.ThrowException(retAction.Code, retAction.Message);
            }
            // Null is possible here on success when the server sends Data as null or omits it.
            return retAction.Data;
        }
		
		 /// <summary>
        /// [系统设置] 同步Tab_SysHotKeyConfig数据
        /// </summary>
        public SyncListResponse<SysHotKeyConfigEntity> GetSysHotKeyConfigEntityList(int validateKey)
	    {
			//接口Token验证  签名数据组合字符串拼接规则   sign=md5转小写(ClientToken固定值+validateKey值)
			
		    string baseAddress = ClientGlobal.BaseAddress;
			string token = "";
			//组合生成签名序列
			string stringA = string.Format("{0}validateKey={1}",token,validateKey);
			// This endpoint signs validateKey rather than flowId. The name in stringA and the URL
			// must match.
			string strUrl = string.Format("{0}/posapi/Sys/GetSysHotKeyConfigEntityList?validateKey={1}",baseAddress,validateKey);            
            // Example: validateKey = 7 signs token + "validateKey=7" and requests
            // "...GetSysHotKeyConfigEntityList?validateKey=7&sign=" plus the result. A negative
            // key such as -7 is formatted the same way in both strings, so they still agree.
            string signStr = SignHelper.Sign(stringA);
			strUrl = string.Format("{0}&sign={1}",strUrl,signStr);            
            //发送请求
            string retData = HttpUtility.Get(strUrl, 30000);
            ApiResponse<SyncListResponse<SysHotKeyConfigEntity>> retAction = null;
            try
            {
                 JsonSerializerSettings jsetting = new JsonSerializerSettings();
                    jsetting.NullValueHandling = NullValueHandling.Ignore;
                    //反序列化
                    jsetting.FloatParseHandling = FloatParseHandling.Decimal;
                    // The response shape matches the two flowId-based sync calls, only with
                    // SysHotKeyConfigEntity items.
                    retAction = JsonConvert.DeserializeObject<ApiResponse<SyncListResponse<SysHotKeyConfigEntity>>>(retData, jsetting);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", strUrl, retData));
            }

            if (retAction.Code != (int)VelleVel.OpenApiStateEnum.Success)
            {
                throw ApiClientTool.ThrowException(retAction.Code, retAction.Message);
            }
            // Returns the parsed wrapper as is, or null when Data is null or absent.
            return retAction.Data;
        }
		
		 /// <summary>
        /// [系统设置] 获取各Tab_ListEntity数据最大flowId
        /// </summary>
        public Dictionary<string, Int32> GetEntityListMaxFlowIds(string rndSeed, string branchId)
	    {
			//接口Token验证  签名数据组合字符串拼接规则   sign=md5转小写(ClientToken固定值+rndSeed值+branchId值)
			
		    string baseAddress = ClientGlobal.BaseAddress;
			string token = "";
			//组合生成签名序列
			string stringA = string.Format("{0}rndSeed={1}&branchId={2}",token,rndSeed,branchId);
			// Example: rndSeed = "ab" and branchId = "001" give stringA = token +
			// "rndSeed=ab&branchId=001" and the query "?rndSeed=ab&branchId=001". string.Format
			// formats a null argument as empty, giving "branchId=" in both strings rather than an
			// exception.
			string strUrl = string.Format("{0}/posapi/Sys/GetEntityListMaxFlowIds?rndSeed={1}&branchId={2}",baseAddress,rndSeed,branchId);            
            string signStr = SignHelper.Sign(stringA);
			strUrl = string.Format("{0}&sign={1}",strUrl,signStr);            
            //发送请求
            string retData = HttpUtility.Get(strUrl, 30000);
            ApiResponse<Dictionary<string, Int32>> retAction = null;
            try
            {
                 JsonSerializerSettings jsetting = new JsonSerializerSettings();
                    jsetting.NullValueHandling = NullValueHandling.Ignore;
                    //反序列化
                    jsetting.FloatParseHandling = FloatParseHandling.Decimal;
                    // Data is read as a JSON object whose property names become the keys. A value
                    // Json.NET cannot read as an Int32, such as text, makes this throw, and the
                    // catch below handles it.
                    retAction = JsonConvert.DeserializeObject<ApiResponse<Dictionary<string, Int32>>>(retData, jsetting);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", strUrl, retData));
            }

            if (retAction.Code != (int)VelleVel.OpenApiStateEnum.Success)
            {
                throw ApiClientTool.ThrowException(retAction.Code, retAction.Message);
            }
            // A success response with Data null returns null rather than an empty dictionary.
            return retAction.Data;
        }
		
		 /// <summary>
        /// [系统设置] Socket服务端端口号
        /// </summary>
        public Int32 GetSocketServerPost()
	    {
			//接口Token验证  签名数据组合字符串拼接规则   sign=md5转小写(ClientToken固定值)
			
		    string baseAddress = ClientGlobal.BaseAddress;
			string token = "";
			//组合生成签名序列
			string stringA = string.Format("{0}",token);
			// This endpoint takes no parameters. The URL ends in "?", so appending "&sign=" gives
			// the form ".../GetSocketServerPost?&sign=...".
			string strUrl = string.Format("{0}/posapi/Sys/GetSocketServerPost?",baseAddress);            
            // With no parameters, stringA is only the token. So this sign is computed over the
            // same text as in GetSocketServerIp, GetCustId, GetCustName,
            // GetPosSysTempListDataTable, GetSysSoftWareAuthInfo and GetOem.
            string signStr = SignHelper.Sign(stringA);
			strUrl = string.Format("{0}&sign={1}",strUrl,signStr);            
            //发送请求
            string retData = HttpUtility.Get(strUrl, 30000);
            ApiResponse<Int32> retAction = null;
            try
            {
                 JsonSerializerSettings jsetting = new JsonSerializerSettings();
                    jsetting.NullValueHandling = NullValueHandling.Ignore;
                    //反序列化
                    jsetting.FloatParseHandling = FloatParseHandling.Decimal;
                    // Data is read as Int32. A value outside the Int32 range or a non-numeric
                    // string fails here and is rewrapped by the catch.
                    retAction = JsonConvert.DeserializeObject<ApiResponse<Int32>>(retData, jsetting);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", strUrl, retData));
            }

            if (retAction.Code != (int)VelleVel.OpenApiStateEnum.Success)
            {
                throw ApiClientTool.ThrowException(retAction.Code, retAction.Message);
            }
            // When Data is null or missing, the Int32 default 0 comes back, which the caller
            // cannot tell apart from a server that really sent 0.
            return retAction.Data;
        }
		
		 /// <summary>
        /// [系统设置] Socket服务端IP
        /// </summary>
        public String GetSocketServerIp()
	    {
			//接口Token验证  签名数据组合字符串拼接规则   sign=md5转小写(ClientToken固定值)
			
		    string baseAddress = ClientGlobal.BaseAddress;
			string token = "";
			//组合生成签名序列
			string stringA = string.Format("{0}",token);
			string strUrl = string.Format("{0}/posapi/Sys/GetSocketServerIp?",baseAddress);            
            string signStr = SignHelper.Sign(stringA);
			strUrl = string.Format("{0}&sign={1}",strUrl,signStr);            
            //发送请求
            string retData = HttpUtility.Get(strUrl, 30000);
            ApiResponse<String> retAction = null;
            try
            {
                 JsonSerializerSettings jsetting = new JsonSerializerSettings();
                    jsetting.NullValueHandling = NullValueHandling.Ignore;
                    //反序列化
                    jsetting.FloatParseHandling = FloatParseHandling.Decimal;
                    // Data is read as a string. Json.NET turns a JSON number in Data into its
                    // text, while an object or array there fails and is rewrapped.
                    retAction = JsonConvert.DeserializeObject<ApiResponse<String>>(retData, jsetting);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", strUrl, retData));
            }

            if (retAction.Code != (int)VelleVel.OpenApiStateEnum.Success)
            {
                throw ApiClientTool.ThrowException(retAction.Code, retAction.Message);
            }
            // Null comes back on success if Data is null or absent, so code using this value needs
            // a null check.
            return retAction.Data;
        }
		
		/// <summary>
        /// [系统更新] 上传zip文件
        /// </summary>
        public String UploadFileInfo(CustomFileInfo request)
        {
            //Post參數
            string postUrl = ClientGlobal.BaseAddress + "/posapi/Sys/UploadFileInfo";
            //序列化成json
            string jsonStr = JsonConvert.SerializeObject(request);
            //发送请求
            string retData = HttpUtility.Post(postUrl, jsonStr, 30000);
            // The upload result is parsed with default settings. Unlike the GET calls, untyped
            // floating values here would read as double.
            ApiResponse<string> retAction = null;
            // As in InsertUserLog, the Post call above is outside the try, and only parsing
            // failures get the Json message. A null request serializes to the JSON text null
            // before it is sent.
            try
            {
                //反序列化
                retAction = JsonConvert.DeserializeObject<ApiResponse<string>>(retData);
            }
            catch
            {
                // Same wrapping as the other calls: the message gives the URL and raw body, and
                // the inner exception is dropped.
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", postUrl, retData));
            }

            if (retAction.Code != (int)VelleVel.OpenApiStateEnum.Success)
            {
                // Only Code 10 returns the string from the server.
                throw ApiClientTool.ThrowException(retAction.Code, retAction.Message);
            }
            // The returned string is whatever the server put in Data, or null if it sent none.
            return retAction.Data;
        }
		
		 /// <summary>
        /// [基础数据] 同步Tab_LogoPic数据
        /// </summary>
        public SyncListResponse<LogoPicEntity> GetLogoPicEntityList(int flowId)
	    {
			//接口Token验证  签名数据组合字符串拼接规则   sign=md5转小写(ClientToken固定值+flowId值)
			
		    string baseAddress = ClientGlobal.BaseAddress;
			string token = "";
			//组合生成签名序列
			string stringA = string.Format("{0}flowId={1}",token,flowId);
			// Example: flowId = 0 signs token + "flowId=0" and requests
			// "...GetLogoPicEntityList?flowId=0&sign=" plus the result. The only differences from
			// GetDictTableEntityList are this path and the LogoPicEntity item type.
			string strUrl = string.Format("{0}/posapi/Sys/GetLogoPicEntityList?flowId={1}",baseAddress,flowId);            
            string signStr = SignHelper.Sign(stringA);
			strUrl = string.Format("{0}&sign={1}",strUrl,signStr);            
            //发送请求
            string retData = HttpUtility.Get(strUrl, 30000);
            ApiResponse<SyncListResponse<LogoPicEntity>> retAction = null;
            try
            {
                 JsonSerializerSettings jsetting = new JsonSerializerSettings();
                    jsetting.NullValueHandling = NullValueHandling.Ignore;
                    //反序列化
                    jsetting.FloatParseHandling = FloatParseHandling.Decimal;
                    retAction = JsonConvert.DeserializeObject<ApiResponse<SyncListResponse<LogoPicEntity>>>(retData, jsetting);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", strUrl, retData));
            }

            if (retAction.Code != (int)VelleVel.OpenApiStateEnum.Success)
            {
                throw ApiClientTool.ThrowException(retAction.Code, retAction.Message);
            }
            // Returns the SyncListResponse as parsed, or null when Data was null or missing.
            return retAction.Data;
        }
		
		/// <summary>
		/// Gets POS tracing data changed since lastDateTime. The string is passed through as given,
		/// into both the signed text and the query.
		/// </summary>
		public GetAllPOSTrancingResponse GetAllPOSTrancing(String lastDateTime)
	    {
			//接口Token验证  签名数据组合字符串拼接规则   sign=md5转小写(ClientToken固定值+lastDateTime值)
			
		    string baseAddress = ClientGlobal.BaseAddress;
			string token = "";
			//组合生成签名序列
			string stringA = string.Format("{0}lastDateTime={1}",token,lastDateTime);
			// lastDateTime is not URL-encoded, so characters such as spaces or ':' go into the
			// query as typed, and the signed text uses the same characters. A null value becomes
			// "lastDateTime=" in both strings.
			string strUrl = string.Format("{0}/posapi/Sys/GetAllPOSTrancing?lastDateTime={1}",baseAddress,lastDateTime);            
            string signStr = SignHelper.Sign(stringA);
			strUrl = string.Format("{0}&sign={1}",strUrl,signStr);            
            //发送请求
            string retData = HttpUtility.Get(strUrl, 30000);
            ApiResponse<GetAllPOSTrancingResponse> retAction = null;
            try
            {
                 JsonSerializerSettings jsetting = new JsonSerializerSettings();
                    jsetting.NullValueHandling = NullValueHandling.Ignore;
                    //反序列化
                    jsetting.FloatParseHandling = FloatParseHandling.Decimal;
                    // GetAllPOSTrancingResponse members are filled from Data. Because of the
                    // Ignore setting, a null JSON member leaves the matching member at its
                    // default.
                    retAction = JsonConvert.DeserializeObject<ApiResponse<GetAllPOSTrancingResponse>>(retData, jsetting);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", strUrl, retData));
            }

            if (retAction.Code != (int)VelleVel.OpenApiStateEnum.Success)
            {
                throw ApiClientTool.ThrowException(retAction.Code, retAction.Message);
            }
            // Null on success when Data is null or absent.
            return retAction.Data;
        }
		
		 /// <summary>
        /// 查询商品编码是否启用库存不足提示，取反
        /// </summary>
        public Boolean GetNoStockFlag(String branchId, String itemId, Double actualQty)
	    {
			//接口Token验证  签名数据组合字符串拼接规则   sign=md5转小写(ClientToken固定值+branchId值+itemId值+actualQty值)
			
		    string baseAddress = ClientGlobal.BaseAddress;
			string token = "";
			//组合生成签名序列
			string stringA = string.Format("{0}branchId={1}&itemId={2}&actualQty={3}",token,branchId,itemId,actualQty);
			// Keep this parameter order identical to stringA. Only the text in stringA is signed,
			// not this URL.
			string strUrl = string.Format("{0}/posapi/Sys/GetNoStockFlag?branchId={1}&itemId={2}&actualQty={3}",baseAddress,branchId,itemId,actualQty);            
            // actualQty is a Double formatted with the current culture in both strings, so the two
            // always agree with each other. For example, 2.5 becomes "2.5" where the decimal
            // separator is a period and "2,5" where it is a comma, and the signed text changes
            // with it.
            string signStr = SignHelper.Sign(stringA);
			strUrl = string.Format("{0}&sign={1}",strUrl,signStr);            
            //发送请求
            string retData = HttpUtility.Get(strUrl, 30000);
            ApiResponse<Boolean> retAction = null;
            try
            {
                 JsonSerializerSettings jsetting = new JsonSerializerSettings();
                    jsetting.NullValueHandling = NullValueHandling.Ignore;
                    //反序列化
                    jsetting.FloatParseHandling = FloatParseHandling.Decimal;
                    // Data is read as a Boolean. The Ignore setting skips a JSON null, which
                    // leaves false.
                    retAction = JsonConvert.DeserializeObject<ApiResponse<Boolean>>(retData, jsetting);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", strUrl, retData));
            }

            if (retAction.Code != (int)VelleVel.OpenApiStateEnum.Success)
            {
                throw ApiClientTool.ThrowException(retAction.Code, retAction.Message);
            }
            // false here means either that the server returned false or that Data was null or
            // absent.
            return retAction.Data;
        }
		
		 /// <summary>
        /// //查询多组价格
        /// </summary>
        public List<ItemCombineEntry> GetCombineEntryList(String ids)
	    {
			//接口Token验证  签名数据组合字符串拼接规则   sign=md5转小写(ClientToken固定值+ids值)
			
		    string baseAddress = ClientGlobal.BaseAddress;
			string token = "";
			//组合生成签名序列
			string stringA = string.Format("{0}ids={1}",token,ids);
			// ids is placed in the query exactly as given, and the same text is signed.
			string strUrl = string.Format("{0}/posapi/Sys/GetCombineEntryList?ids={1}",baseAddress,ids);            
            // Example: ids = "1,2,3" signs token + "ids=1,2,3" and sends
            // "...GetCombineEntryList?ids=1,2,3&sign=" plus the result. A null ids formats as
            // "ids=" in both strings.
            string signStr = SignHelper.Sign(stringA);
			strUrl = string.Format("{0}&sign={1}",strUrl,signStr);            
            //发送请求
            string retData = HttpUtility.Get(strUrl, 30000);
            ApiResponse<List<ItemCombineEntry>> retAction = null;
            try
            {
                 JsonSerializerSettings jsetting = new JsonSerializerSettings();
                    jsetting.NullValueHandling = NullValueHandling.Ignore;
                    //反序列化
                    jsetting.FloatParseHandling = FloatParseHandling.Decimal;
                    // A JSON array in Data gives a list with one ItemCombineEntry per element. []
                    // gives an empty list, and null leaves Data null.
                    retAction = JsonConvert.DeserializeObject<ApiResponse<List<ItemCombineEntry>>>(retData, jsetting);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", strUrl, retData));
            }

            if (retAction.Code != (int)VelleVel.OpenApiStateEnum.Success)
            {
                throw ApiClientTool.ThrowException(retAction.Code, retAction.Message);
            }
            return retAction.Data;
        }
		
		 /// <summary>
        /// //获取公告信息
        /// </summary>
        public DataTable GetBulletinContent(String branchId, int maxFlowId)
	    {
			//接口Token验证  签名数据组合字符串拼接规则   sign=md5转小写(ClientToken固定值+branchId值+maxFlowId值)
			
		    string baseAddress = ClientGlobal.BaseAddress;
			string token = "";
			//组合生成签名序列
			string stringA = string.Format("{0}branchId={1}&maxFlowId={2}",token,branchId,maxFlowId);
			// branchId and maxFlowId are signed in this order. The query repeats that order.
			string strUrl = string.Format("{0}/posapi/Sys/GetBulletinContent?branchId={1}&maxFlowId={2}",baseAddress,branchId,maxFlowId);            
            // Example: branchId = "01" and maxFlowId = 120 give the signed text token +
            // "branchId=01&maxFlowId=120" and the query "?branchId=01&maxFlowId=120&sign=" plus
            // the sign.
            string signStr = SignHelper.Sign(stringA);
			strUrl = string.Format("{0}&sign={1}",strUrl,signStr);            
            //发送请求
            string retData = HttpUtility.Get(strUrl, 30000);
            ApiResponse<DataTable> retAction = null;
            try
            {
                 JsonSerializerSettings jsetting = new JsonSerializerSettings();
                    jsetting.NullValueHandling = NullValueHandling.Ignore;
                    //反序列化
                    jsetting.FloatParseHandling = FloatParseHandling.Decimal;
                    // The bulletin content is read into a DataTable. Column types come from the
                    // JSON values, with floating values read as decimal.
                    retAction = JsonConvert.DeserializeObject<ApiResponse<DataTable>>(retData, jsetting);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", strUrl, retData));
            }

            if (retAction.Code != (int)VelleVel.OpenApiStateEnum.Success)
            {
                throw ApiClientTool.ThrowException(retAction.Code, retAction.Message);
            }
            // The DataTable is returned as Json.NET built it. An empty JSON array gives a table
            // with no rows, and null Data gives null.
            return retAction.Data;
        }
		
		 /// <summary>
        /// //功能点模块:获取用户有而没有的权限点
        /// </summary>
        public DataTable GetFunPower(String funcId, String operId)
	    {
			//接口Token验证  签名数据组合字符串拼接规则   sign=md5转小写(ClientToken固定值+funcId值+operId值)
			
		    string baseAddress = ClientGlobal.BaseAddress;
			string token = "";
			//组合生成签名序列
			string stringA = string.Format("{0}funcId={1}&operId={2}",token,funcId,operId);
			// funcId comes before operId in both the signed text and the query.
			string strUrl = string.Format("{0}/posapi/Sys/GetFunPower?funcId={1}&operId={2}",baseAddress,funcId,operId);            
            // Example: funcId = "F1" and operId = "9" sign token + "funcId=F1&operId=9". Null
            // arguments format as empty values rather than failing.
            string signStr = SignHelper.Sign(stringA);
			strUrl = string.Format("{0}&sign={1}",strUrl,signStr);            
            //发送请求
            string retData = HttpUtility.Get(strUrl, 30000);
            ApiResponse<DataTable> retAction = null;
            try
            {
                 JsonSerializerSettings jsetting = new JsonSerializerSettings();
                    jsetting.NullValueHandling = NullValueHandling.Ignore;
                    //反序列化
                    jsetting.FloatParseHandling = FloatParseHandling.Decimal;
                    // The response rows are read into a DataTable under the same rules as
                    // GetBulletinContent.
                    retAction = JsonConvert.DeserializeObject<ApiResponse<DataTable>>(retData, jsetting);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", strUrl, retData));
            }

            if (retAction.Code != (int)VelleVel.OpenApiStateEnum.Success)
            {
                throw ApiClientTool.ThrowException(retAction.Code, retAction.Message);
            }
            // Null on success if Data was null or absent.
            return retAction.Data;
        }
		
		 /// <summary>
        /// [企业信息] 商家编号
        /// </summary>
        public String GetCustId()
	    {
			//接口Token验证  签名数据组合字符串拼接规则   sign=md5转小写(ClientToken固定值)
			
		    string baseAddress = ClientGlobal.BaseAddress;
			string token = "";
			//组合生成签名序列
			string stringA = string.Format("{0}",token);
			// Same bare "?" path form as the other parameterless calls. Only the path text differs
			// from GetCustName.
			string strUrl = string.Format("{0}/posapi/Sys/GetCustId?",baseAddress);            
            string signStr = SignHelper.Sign(stringA);
			strUrl = string.Format("{0}&sign={1}",strUrl,signStr);            
            //发送请求
            string retData = HttpUtility.Get(strUrl, 30000);
            ApiResponse<String> retAction = null;
            try
            {
                 JsonSerializerSettings jsetting = new JsonSerializerSettings();
                    jsetting.NullValueHandling = NullValueHandling.Ignore;
                    //反序列化
                    jsetting.FloatParseHandling = FloatParseHandling.Decimal;
                    retAction = JsonConvert.DeserializeObject<ApiResponse<String>>(retData, jsetting);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", strUrl, retData));
            }

            if (retAction.Code != (int)VelleVel.OpenApiStateEnum.Success)
            {
                throw ApiClientTool.ThrowException(retAction.Code, retAction.Message);
            }
            // Returns the Data string, or null if it was null or absent.
            return retAction.Data;
        }
		
		 /// <summary>
        /// [企业信息] 网站名称名称
        /// </summary>
        public String GetCustName()
	    {
			//接口Token验证  签名数据组合字符串拼接规则   sign=md5转小写(ClientToken固定值)
			
		    string baseAddress = ClientGlobal.BaseAddress;
			string token = "";
			//组合生成签名序列
			string stringA = string.Format("{0}",token);
			// Differs from GetCustId only in the path, and both sign the same token-only text.
			string strUrl = string.Format("{0}/posapi/Sys/GetCustName?",baseAddress);            
            string signStr = SignHelper.Sign(stringA);
			strUrl = string.Format("{0}&sign={1}",strUrl,signStr);            
            //发送请求
            string retData = HttpUtility.Get(strUrl, 30000);
            ApiResponse<String> retAction = null;
            try
            {
                 JsonSerializerSettings jsetting = new JsonSerializerSettings();
                    jsetting.NullValueHandling = NullValueHandling.Ignore;
                    //反序列化
                    jsetting.FloatParseHandling = FloatParseHandling.Decimal;
                    retAction = JsonConvert.DeserializeObject<ApiResponse<String>>(retData, jsetting);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", strUrl, retData));
            }

            if (retAction.Code != (int)VelleVel.OpenApiStateEnum.Success)
            {
                throw ApiClientTool.ThrowException(retAction.Code, retAction.Message);
            }
            return retAction.Data;
        }
		
		 /// <summary>
        /// 通过名称和编码搜索基础信息
        /// </summary>
        public DataSet GetBaseInfoByIdOrName(String type, String filter, String state)
	    {
			//接口Token验证  签名数据组合字符串拼接规则   sign=md5转小写(ClientToken固定值+type值+filter值+state值)
			
		    string baseAddress = ClientGlobal.BaseAddress;
			string token = "";
			//组合生成签名序列
			string stringA = string.Format("{0}type={1}&filter={2}&state={3}",token,type,filter,state);
			// Only filter goes through Uri.EscapeDataString, so the URL and stringA differ in that
			// value: filter = "a b&c" is sent as "a%20b%26c" but signed as "a b&c". The ?? "" is
			// needed because EscapeDataString throws on null. stringA formats a null filter as
			// empty, so both strings still carry an empty value. type and state go in unescaped.
			string strUrl = string.Format("{0}/posapi/Sys/GetBaseInfoByIdOrName?type={1}&filter={2}&state={3}",baseAddress,type,Uri.EscapeDataString(filter ?? ""),state);            
            string signStr = SignHelper.Sign(stringA);
			strUrl = string.Format("{0}&sign={1}",strUrl,signStr);            
            //发送请求
            string retData = HttpUtility.Get(strUrl, 30000);
            ApiResponse<DataSet> retAction = null;
            try
            {
                 JsonSerializerSettings jsetting = new JsonSerializerSettings();
                    jsetting.NullValueHandling = NullValueHandling.Ignore;
                    //反序列化
                    jsetting.FloatParseHandling = FloatParseHandling.Decimal;
                    // Deserializes into a DataSet. Each table's columns are inferred from its JSON
                    // rows, with floating values read as decimal.
                    retAction = JsonConvert.DeserializeObject<ApiResponse<DataSet>>(retData, jsetting);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", strUrl, retData));
            }

            if (retAction.Code != (int)VelleVel.OpenApiStateEnum.Success)
            {
                throw ApiClientTool.ThrowException(retAction.Code, retAction.Message);
            }
            // The DataSet holds one DataTable per property of the Data object, each named after
            // its property. Null Data gives null.
            return retAction.Data;
        }
		
		 /// <summary>
        /// 获取字典表数据
        /// </summary>
        public DataSet GetDictTableByType(String type)
	    {
			//接口Token验证  签名数据组合字符串拼接规则   sign=md5转小写(ClientToken固定值+type值)
			
		    string baseAddress = ClientGlobal.BaseAddress;
			string token = "";
			//组合生成签名序列
			string stringA = string.Format("{0}type={1}",token,type);
			// Example: type = "T1" signs token + "type=T1" and requests
			// "...GetDictTableByType?type=T1&sign=" plus the result. type is not escaped.
			string strUrl = string.Format("{0}/posapi/Sys/GetDictTableByType?type={1}",baseAddress,type);            
            string signStr = SignHelper.Sign(stringA);
			strUrl = string.Format("{0}&sign={1}",strUrl,signStr);            
            //发送请求
            string retData = HttpUtility.Get(strUrl, 30000);
            ApiResponse<DataSet> retAction = null;
            try
            {
                 JsonSerializerSettings jsetting = new JsonSerializerSettings();
                    jsetting.NullValueHandling = NullValueHandling.Ignore;
                    //反序列化
                    jsetting.FloatParseHandling = FloatParseHandling.Decimal;
                    retAction = JsonConvert.DeserializeObject<ApiResponse<DataSet>>(retData, jsetting);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", strUrl, retData));
            }

            if (retAction.Code != (int)VelleVel.OpenApiStateEnum.Success)
            {
                throw ApiClientTool.ThrowException(retAction.Code, retAction.Message);
            }
            // The DataSet comes back as parsed, or null when Data was null or absent.
            return retAction.Data;
        }
		
		 /// <summary>
        /// 获取单据类型信息
        /// </summary>
        public DataTable GetPosSysTempListDataTable()
	    {
			//接口Token验证  签名数据组合字符串拼接规则   sign=md5转小写(ClientToken固定值)
			
		    string baseAddress = ClientGlobal.BaseAddress;
			string token = "";
			//组合生成签名序列
			string stringA = string.Format("{0}",token);
			string strUrl = string.Format("{0}/posapi/Sys/GetPosSysTempListDataTable?",baseAddress);            
            string signStr = SignHelper.Sign(stringA);
			strUrl = string.Format("{0}&sign={1}",strUrl,signStr);            
            //发送请求
            string retData = HttpUtility.Get(strUrl, 30000);
            ApiResponse<DataTable> retAction = null;
            try
            {
                 JsonSerializerSettings jsetting = new JsonSerializerSettings();
                    jsetting.NullValueHandling = NullValueHandling.Ignore;
                    //反序列化
                    jsetting.FloatParseHandling = FloatParseHandling.Decimal;
                    retAction = JsonConvert.DeserializeObject<ApiResponse<DataTable>>(retData, jsetting);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", strUrl, retData));
            }

            if (retAction.Code != (int)VelleVel.OpenApiStateEnum.Success)
            {
                throw ApiClientTool.ThrowException(retAction.Code, retAction.Message);
            }
            // Null on success if Data was null or missing; otherwise this is the table as Json.NET
            // built it.
            return retAction.Data;
        }
		
		 /// <summary>
        /// 获取单据类型信息BySheetId
        /// </summary>
        public DataTable GetPosSysTempDataTable(String sheetId)
	    {
			//接口Token验证  签名数据组合字符串拼接规则   sign=md5转小写(ClientToken固定值+sheetId值)
			
		    string baseAddress = ClientGlobal.BaseAddress;
			string token = "";
			//组合生成签名序列
			string stringA = string.Format("{0}sheetId={1}",token,sheetId);
			// Example: sheetId = "S" signs token + "sheetId=S" and sends
			// "...GetPosSysTempDataTable?sheetId=S&sign=" plus the sign. A null sheetId gives
			// "sheetId=" in both strings.
			string strUrl = string.Format("{0}/posapi/Sys/GetPosSysTempDataTable?sheetId={1}",baseAddress,sheetId);            
            string signStr = SignHelper.Sign(stringA);
			strUrl = string.Format("{0}&sign={1}",strUrl,signStr);            
            //发送请求
            string retData = HttpUtility.Get(strUrl, 30000);
            ApiResponse<DataTable> retAction = null;
            try
            {
                 JsonSerializerSettings jsetting = new JsonSerializerSettings();
                    jsetting.NullValueHandling = NullValueHandling.Ignore;
                    //反序列化
                    jsetting.FloatParseHandling = FloatParseHandling.Decimal;
                    retAction = JsonConvert.DeserializeObject<ApiResponse<DataTable>>(retData, jsetting);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", strUrl, retData));
            }

            if (retAction.Code != (int)VelleVel.OpenApiStateEnum.Success)
            {
                throw ApiClientTool.ThrowException(retAction.Code, retAction.Message);
            }
            return retAction.Data;
        }
		
		 /// <summary>
        /// 检查上次登录的收银员是否异常停机
        /// </summary>
        public PosOnLineUserInfo GetOperLoginInfo(String branchId, String branchName, String operId, String operName, String posId)
	    {
			//接口Token验证  签名数据组合字符串拼接规则   sign=md5转小写(ClientToken固定值+branchId值+branchName值+operId值+operName值+posId值)
			
		    string baseAddress = ClientGlobal.BaseAddress;
			string token = "";
			//组合生成签名序列
			string stringA = string.Format("{0}branchId={1}&branchName={2}&operId={3}&operName={4}&posId={5}",token,branchId,branchName,operId,operName,posId);
			// Keep the same field order as stringA.
			string strUrl = string.Format("{0}/posapi/Sys/GetOperLoginInfo?branchId={1}&branchName={2}&operId={3}&operName={4}&posId={5}",baseAddress,branchId,branchName,operId,operName,posId);            
            // Five values are signed in a fixed order. For example, branchId "01", branchName "B",
            // operId "7", operName "N" and posId "2" give token +
            // "branchId=01&branchName=B&operId=7&operName=N&posId=2". None of them is escaped, so
            // a name containing "&" or "=" appears in the query with that character as typed.
            string signStr = SignHelper.Sign(stringA);
			strUrl = string.Format("{0}&sign={1}",strUrl,signStr);            
            //发送请求
            string retData = HttpUtility.Get(strUrl, 30000);
            ApiResponse<PosOnLineUserInfo> retAction = null;
            try
            {
                 JsonSerializerSettings jsetting = new JsonSerializerSettings();
                    jsetting.NullValueHandling = NullValueHandling.Ignore;
                    //反序列化
                    jsetting.FloatParseHandling = FloatParseHandling.Decimal;
                    // PosOnLineUserInfo is filled from Data, and JSON nulls leave its members at
                    // their defaults.
                    retAction = JsonConvert.DeserializeObject<ApiResponse<PosOnLineUserInfo>>(retData, jsetting);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", strUrl, retData));
            }

            if (retAction.Code != (int)VelleVel.OpenApiStateEnum.Success)
            {
                throw ApiClientTool.ThrowException(retAction.Code, retAction.Message);
            }
            // A null result means Data was null or absent on a success Code.
            return retAction.Data;
        }
		
		 /// <summary>
        /// 移除数据库上次异常登录的用户信息
        /// </summary>
        public Boolean RemoveOperLoginInfo(String branchId, String operId, String posId)
	    {
			//接口Token验证  签名数据组合字符串拼接规则   sign=md5转小写(ClientToken固定值+branchId值+operId值+posId值)
			
		    string baseAddress = ClientGlobal.BaseAddress;
			string token = "";
			//组合生成签名序列
			string stringA = string.Format("{0}branchId={1}&operId={2}&posId={3}",token,branchId,operId,posId);
			// Uses the same branchId, operId and posId as GetOperLoginInfo but without the two
			// names. For example, "01", "7" and "2" sign token + "branchId=01&operId=7&posId=2".
			string strUrl = string.Format("{0}/posapi/Sys/RemoveOperLoginInfo?branchId={1}&operId={2}&posId={3}",baseAddress,branchId,operId,posId);            
            string signStr = SignHelper.Sign(stringA);
			strUrl = string.Format("{0}&sign={1}",strUrl,signStr);            
            //发送请求
            string retData = HttpUtility.Get(strUrl, 30000);
            ApiResponse<Boolean> retAction = null;
            try
            {
                 JsonSerializerSettings jsetting = new JsonSerializerSettings();
                    jsetting.NullValueHandling = NullValueHandling.Ignore;
                    //反序列化
                    jsetting.FloatParseHandling = FloatParseHandling.Decimal;
                    retAction = JsonConvert.DeserializeObject<ApiResponse<Boolean>>(retData, jsetting);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", strUrl, retData));
            }

            if (retAction.Code != (int)VelleVel.OpenApiStateEnum.Success)
            {
                throw ApiClientTool.ThrowException(retAction.Code, retAction.Message);
            }
            // false comes back both when the server sends false and when Data is null or absent.
            return retAction.Data;
        }
		
		 /// <summary>
        /// 获取系统授权信息
        /// </summary>
        public String GetSysSoftWareAuthInfo()
	    {
			//接口Token验证  签名数据组合字符串拼接规则   sign=md5转小写(ClientToken固定值)
			
		    string baseAddress = ClientGlobal.BaseAddress;
			string token = "";
			//组合生成签名序列
			string stringA = string.Format("{0}",token);
			// Parameterless like GetCustId, so the signed text is the token alone.
			string strUrl = string.Format("{0}/posapi/Sys/GetSysSoftWareAuthInfo?",baseAddress);            
            string signStr = SignHelper.Sign(stringA);
			strUrl = string.Format("{0}&sign={1}",strUrl,signStr);            
            //发送请求
            string retData = HttpUtility.Get(strUrl, 30000);
            ApiResponse<String> retAction = null;
            try
            {
                 JsonSerializerSettings jsetting = new JsonSerializerSettings();
                    jsetting.NullValueHandling = NullValueHandling.Ignore;
                    //反序列化
                    jsetting.FloatParseHandling = FloatParseHandling.Decimal;
                    retAction = JsonConvert.DeserializeObject<ApiResponse<String>>(retData, jsetting);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", strUrl, retData));
            }

            if (retAction.Code != (int)VelleVel.OpenApiStateEnum.Success)
            {
                throw ApiClientTool.ThrowException(retAction.Code, retAction.Message);
            }
            // Returns the Data string unchanged, and this client does not read its content.
            return retAction.Data;
        }
		
		
		
		/// <summary>
		/// Reads one page of a base-data table as a raw string. The server receives first,
		/// maxFlowId, tableName, currentPage and pageSize exactly as formatted here.
		/// </summary>
		public String GetBaseData(Boolean first, int maxFlowId, String tableName, int currentPage, int pageSize)
	    {
			//接口Token验证  签名数据组合字符串拼接规则   sign=md5转小写(ClientToken固定值+first值+maxFlowId值+tableName值+currentPage值+pageSize值)
			
		    string baseAddress = ClientGlobal.BaseAddress;
			string token = "";
			//组合生成签名序列
			string stringA = string.Format("{0}first={1}&maxFlowId={2}&tableName={3}&currentPage={4}&pageSize={5}",token,first,maxFlowId,tableName,currentPage,pageSize);
			// The query string must repeat the names, values and order of stringA. The sign covers
			// that text, so a parameter added to one and not the other gives a different sign.
			string strUrl = string.Format("{0}/posapi/Sys/GetBaseData?first={1}&maxFlowId={2}&tableName={3}&currentPage={4}&pageSize={5}",baseAddress,first,maxFlowId,tableName,currentPage,pageSize);            
            // Example: first = true, maxFlowId = 0, tableName = "T", currentPage = 1 and pageSize
            // = 500 give token + "first=True&maxFlowId=0&tableName=T&currentPage=1&pageSize=500".
            // A Boolean formats as "True" or "False" with a capital letter, in both strings.
            string signStr = SignHelper.Sign(stringA);
			strUrl = string.Format("{0}&sign={1}",strUrl,signStr);            
            //发送请求
            string retData = HttpUtility.Get(strUrl, 30000);
            ApiResponse<String> retAction = null;
            try
            {
                 JsonSerializerSettings jsetting = new JsonSerializerSettings();
                    jsetting.NullValueHandling = NullValueHandling.Ignore;
                    //反序列化
                    jsetting.FloatParseHandling = FloatParseHandling.Decimal;
                    // Data must be a JSON string, and the page contents arrive as that text
                    // without further parsing here. A JSON object or array in Data fails to read
                    // as a string and is rewrapped below.
                    retAction = JsonConvert.DeserializeObject<ApiResponse<String>>(retData, jsetting);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", strUrl, retData));
            }

            if (retAction.Code != (int)VelleVel.OpenApiStateEnum.Success)
            {
                throw ApiClientTool.ThrowException(retAction.Code, retAction.Message);
            }
            // Null on success when Data is null or absent.
            return retAction.Data;
        }
		
		 /// <summary>
        /// 从服务端获取table表结构-增量
        /// </summary>
        public List<TableStructRequest> GetTableStruct(String tables)
	    {
			//接口Token验证  签名数据组合字符串拼接规则   sign=md5转小写(ClientToken固定值+tables值)
			
		    string baseAddress = ClientGlobal.BaseAddress;
			string token = "";
			//组合生成签名序列
			string stringA = string.Format("{0}tables={1}",token,tables);
			// Example: tables = "A,B" signs token + "tables=A,B" and requests
			// "...GetTableStruct?tables=A,B&sign=" plus the sign. tables is not escaped.
			string strUrl = string.Format("{0}/posapi/Sys/GetTableStruct?tables={1}",baseAddress,tables);            
            string signStr = SignHelper.Sign(stringA);
			strUrl = string.Format("{0}&sign={1}",strUrl,signStr);            
            //发送请求
            string retData = HttpUtility.Get(strUrl, 30000);
            ApiResponse<List<TableStructRequest>> retAction = null;
            try
            {
                 JsonSerializerSettings jsetting = new JsonSerializerSettings();
                    jsetting.NullValueHandling = NullValueHandling.Ignore;
                    //反序列化
                    jsetting.FloatParseHandling = FloatParseHandling.Decimal;
                    // The table structures are deserialized into TableStructRequest items with the
                    // same null and float settings as the other GET calls.
                    retAction = JsonConvert.DeserializeObject<ApiResponse<List<TableStructRequest>>>(retData, jsetting);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", strUrl, retData));
            }

            if (retAction.Code != (int)VelleVel.OpenApiStateEnum.Success)
            {
                throw ApiClientTool.ThrowException(retAction.Code, retAction.Message);
            }
            // Returns one TableStructRequest per JSON element, an empty list for [], or null when
            // Data is null or absent.
            return retAction.Data;
        }
		
		 /// <summary>
        /// 从服务端获取 oem配置
        /// </summary>
        public List<String> GetOem()
	    {
			//接口Token验证  签名数据组合字符串拼接规则   sign=md5转小写(ClientToken固定值)
			
		    string baseAddress = ClientGlobal.BaseAddress;
			string token = "";
			//组合生成签名序列
			string stringA = string.Format("{0}",token);
			// The signed text is again the token alone, and because the path ends in "?", the sign
			// is the only query parameter.
			string strUrl = string.Format("{0}/posapi/Sys/GetOem?",baseAddress);            
            string signStr = SignHelper.Sign(stringA);
			strUrl = string.Format("{0}&sign={1}",strUrl,signStr);            
            //发送请求
            string retData = HttpUtility.Get(strUrl, 30000);
            ApiResponse<List<String>> retAction = null;
            try
            {
                 JsonSerializerSettings jsetting = new JsonSerializerSettings();
                    jsetting.NullValueHandling = NullValueHandling.Ignore;
                    //反序列化
                    jsetting.FloatParseHandling = FloatParseHandling.Decimal;
                    // Each element of the JSON array becomes one string in the list.
                    retAction = JsonConvert.DeserializeObject<ApiResponse<List<String>>>(retData, jsetting);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", strUrl, retData));
            }

            if (retAction.Code != (int)VelleVel.OpenApiStateEnum.Success)
            {
                throw ApiClientTool.ThrowException(retAction.Code, retAction.Message);
            }
            // Null on success when Data is null or absent.
            return retAction.Data;
        }
}
}
