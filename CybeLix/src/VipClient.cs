/*
 * Calls the server's /posapi/Vip endpoints over HTTP and turns each JSON reply into a typed result
 * or an exception. Every method reads ClientGlobal.BaseAddress when it is called, so that address
 * must be set before the first request, and a later change applies from the next request on.
 * Query-style methods build a "name=value&..." text, sign it with SignHelper.Sign, and send a GET
 * with the signature appended as the last pair. Body-style methods serialize the request object to
 * JSON and POST it with no signature. Every reply is parsed as ApiResponse<T>. Unreadable JSON
 * becomes an exception that carries the URL and the raw reply, a non-Success Code becomes the
 * exception built by ApiClientTool.ThrowException, and only Success returns Data.
 */
namespace CybeLix
{
	using Newtonsoft.Json;
	using System;
	using System.Collections.Generic;
	using System.Data;
	using VelleVel;

	/// <summary>
	/// The class has no fields, so instances are interchangeable and calls share nothing but the
	/// static base address. Each method repeats the same steps inline: build the URL, send, parse,
	/// check Code, and return Data or throw. A change to that flow has to be made in every method.
	/// </summary>
	public class VipClient
	{
		/// <summary>
		/// Sends four login values as a signed GET and returns the string Data of a Success reply.
		/// Each value goes into both the signed text and the query exactly as string.Format renders
		/// it, with no escaping.
		/// </summary>
		public string YsLogion(string ID,string Name,string BranchId,string BranchName)
		{
			// The address is read on each call, not cached, so two calls can go to different hosts
			// if the address changes between them.
			string baseAdd = ClientGlobal.BaseAddress;
			// string.Format renders a null argument as empty text. For example, ID "7" with the
			// other three null signs "ID=7&Name=&BranchId=&BranchName=". The pairs follow the same
			// order as in the query built below.
			string sign = SignHelper.Sign(string.Format("ID={0}&Name={1}&BranchId={2}&BranchName={3}",ID,Name,BranchId,BranchName));
			// The sign is added after the signed pairs and is not part of the signed text. The
			// base address, path and values are joined as plain text.
			string url = string.Format("{0}/posapi/Vip/YsLogion?ID={1}&Name={2}&BranchId={3}&BranchName={4}&sign={5}", 
							baseAdd,ID,Name,BranchId,BranchName,sign);
			// Every HttpUtility call in this class passes the same 30000 value.
			string jstr = HttpUtility.Get(url, 30000); 
			ApiResponse<string> res = null;
			try
			{
				// A new settings object is built for each call, so concurrent calls share no
				// serializer state.
				JsonSerializerSettings jsetting = new JsonSerializerSettings();
				// Include is already Json.NET's default null handling, so of these two settings
				// only the float one changes how the reply is read.
				jsetting.NullValueHandling = NullValueHandling.Include;
				// This affects only untyped values. A fractional number read into object, a JToken
				// or a DataTable column comes back as decimal instead of double. Typed members
				// keep their declared types.
				jsetting.FloatParseHandling=FloatParseHandling.Decimal;
				// The target here is string. If Data is a JSON object or array, it cannot be read
				// as text, and that failure goes to the catch below.
				res = JsonConvert.DeserializeObject<ApiResponse<string>>(jstr,jsetting);
			}
			catch
			{
				// Any failure inside the try is replaced by this exception. Its message holds the
				// full URL, sign included, and the raw reply text. The original exception is not
				// attached.
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			// Only the Success code returns Data. Every other code, including ones OpenApiStateEnum
			// has no member for, goes to ApiClientTool.ThrowException.
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			// ThrowException returns an exception object and this line throws it. So the method
			// either returns Data or throws, and never falls through.
			throw ApiClientTool.ThrowException(res.Code, res.Message);

		}
		
		/// <summary>
		/// Fetches one sync batch of VipEntity rows for a flow id. For example, flowId 120 is
		/// signed as "flowId=120" and sent as "?flowId=120&amp;sign=...". The SyncListResponse in
		/// Data is returned unchanged, or null if the reply's Data is null.
		/// </summary>
		public SyncListResponse<VipEntity> GetVipEntityList(int flowId)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			// The signed text and the query both format flowId through string.Format, so they
			// carry the same characters.
			string sign = SignHelper.Sign(string.Format("flowId={0}",flowId));
			string url = string.Format("{0}/posapi/Vip/GetVipEntityList?flowId={1}&sign={2}", 
							baseAdd,flowId,sign);
			string jstr = HttpUtility.Get(url, 30000); 
			ApiResponse<SyncListResponse<VipEntity>> res = null;
			try
			{
				JsonSerializerSettings jsetting = new JsonSerializerSettings();
				jsetting.NullValueHandling = NullValueHandling.Include;
				jsetting.FloatParseHandling=FloatParseHandling.Decimal;
				// The target is a nested generic type. VipEntity members keep their declared
				// types, and decimal float parsing affects only untyped members inside them.
				res = JsonConvert.DeserializeObject<ApiResponse<SyncListResponse<VipEntity>>>(jstr,jsetting);
			}
			catch
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);

		}
		
		/// <summary>
		/// Same flow-id sync call as GetVipEntityList, but it targets the photo list endpoint and
		/// returns VipPhotoEntity rows.
		/// </summary>
		public SyncListResponse<VipPhotoEntity> GetVipPhotoEntityList(int flowId)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			// The signed text has the single flowId pair. Its value has to match the query value
			// character for character.
			string sign = SignHelper.Sign(string.Format("flowId={0}",flowId));
			string url = string.Format("{0}/posapi/Vip/GetVipPhotoEntityList?flowId={1}&sign={2}", 
							baseAdd,flowId,sign);
			string jstr = HttpUtility.Get(url, 30000); 
			ApiResponse<SyncListResponse<VipPhotoEntity>> res = null;
			try
			{
				JsonSerializerSettings jsetting = new JsonSerializerSettings();
				jsetting.NullValueHandling = NullValueHandling.Include;
				jsetting.FloatParseHandling=FloatParseHandling.Decimal;
				res = JsonConvert.DeserializeObject<ApiResponse<SyncListResponse<VipPhotoEntity>>>(jstr,jsetting);
			}
			catch
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);

		}
		
		/// <summary>
		/// Same flow-id sync call as GetVipEntityList, returning VipClsEntity rows.
		/// </summary>
		public SyncListResponse<VipClsEntity> GetVipClsEntityList(int flowId)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string sign = SignHelper.Sign(string.Format("flowId={0}",flowId));
			string url = string.Format("{0}/posapi/Vip/GetVipClsEntityList?flowId={1}&sign={2}", 
							baseAdd,flowId,sign);
			string jstr = HttpUtility.Get(url, 30000); 
			ApiResponse<SyncListResponse<VipClsEntity>> res = null;
			try
			{
				JsonSerializerSettings jsetting = new JsonSerializerSettings();
				jsetting.NullValueHandling = NullValueHandling.Include;
				jsetting.FloatParseHandling=FloatParseHandling.Decimal;
				res = JsonConvert.DeserializeObject<ApiResponse<SyncListResponse<VipClsEntity>>>(jstr,jsetting);
			}
			catch
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);

		}
		
		/// <summary>
		/// Sync batch of RechargeSchemeManageEntity rows, selected by branchId as well as flowId. A
		/// null branchId is not left out: it is signed and sent as an empty value.
		/// </summary>
		public SyncListResponse<RechargeSchemeManageEntity> GetRechargeSchemeManageEntity(int flowId,string branchId)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			// For example, flowId 3 and branchId "01" sign "flowId=3&branchId=01". The query below
			// lists the same two pairs in the same order.
			string sign = SignHelper.Sign(string.Format("flowId={0}&branchId={1}",flowId,branchId));
			string url = string.Format("{0}/posapi/Vip/GetRechargeSchemeManageEntity?flowId={1}&branchId={2}&sign={3}", 
							baseAdd,flowId,branchId,sign);
			string jstr = HttpUtility.Get(url, 30000); 
			ApiResponse<SyncListResponse<RechargeSchemeManageEntity>> res = null;
			try
			{
				JsonSerializerSettings jsetting = new JsonSerializerSettings();
				jsetting.NullValueHandling = NullValueHandling.Include;
				jsetting.FloatParseHandling=FloatParseHandling.Decimal;
				res = JsonConvert.DeserializeObject<ApiResponse<SyncListResponse<RechargeSchemeManageEntity>>>(jstr,jsetting);
			}
			catch
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);

		}
		
		/// <summary>
		/// POSTs a list of cash-flow rows as a JSON array and returns the list in Data. An empty
		/// list is sent as "[]" and a null list as the JSON text null.
		/// </summary>
		public List<VipCashFlowEntity> InsertVipCashFlowEntity(List<VipCashFlowEntity> request)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			// Body-style calls put nothing in the query string and add no sign.
			string url = baseAdd + "/posapi/Vip/InsertVipCashFlowEntity";
			// Serialization uses Json.NET defaults, so properties that are null go into the body
			// as JSON null.
			string postData = JsonConvert.SerializeObject(request);
			string jstr = HttpUtility.Post(url, postData, 30000);
			ApiResponse<List<VipCashFlowEntity>> res = null;
			try
			{
				// No settings object is passed here, unlike the GET methods. Fractional numbers in
				// untyped members therefore parse as double, not decimal.
				res = JsonConvert.DeserializeObject <ApiResponse<List<VipCashFlowEntity>>>(jstr);
			}
			catch 
			{
				// A reply that is not JSON, or that does not fit ApiResponse of a list, ends here
				// with the URL and raw text in the message.
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);
		}

		/// <summary>
		/// Signed GET with four keys in the order itemId, barcode, vipId, promotionId. Returns the
		/// response object in Data, or null when Data is null.
		/// </summary>
		public GetVipDayMonthRetailNumResponse GetVipDayMonthRetailNum(string itemId,string barcode,string vipId,string promotionId)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			// Changing the pair order here without changing the query below would make the signed
			// text differ from the query sent.
			string sign = SignHelper.Sign(string.Format("itemId={0}&barcode={1}&vipId={2}&promotionId={3}",itemId,barcode,vipId,promotionId));
			string url = string.Format("{0}/posapi/Vip/GetVipDayMonthRetailNum?itemId={1}&barcode={2}&vipId={3}&promotionId={4}&sign={5}", 
							baseAdd,itemId,barcode,vipId,promotionId,sign);
			string jstr = HttpUtility.Get(url, 30000); 
			ApiResponse<GetVipDayMonthRetailNumResponse> res = null;
			try
			{
				JsonSerializerSettings jsetting = new JsonSerializerSettings();
				jsetting.NullValueHandling = NullValueHandling.Include;
				jsetting.FloatParseHandling=FloatParseHandling.Decimal;
				res = JsonConvert.DeserializeObject<ApiResponse<GetVipDayMonthRetailNumResponse>>(jstr,jsetting);
			}
			catch
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);

		}
		
		/// <summary>
		/// Returns the bool Data of a Success reply. A Success reply whose Data is false returns
		/// false and raises nothing. Callers must check the value as well as handle exceptions.
		/// </summary>
		public bool GetVipDayMonthRetailTimes(string vipId,string promotionId,string branchId)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string sign = SignHelper.Sign(string.Format("vipId={0}&promotionId={1}&branchId={2}",vipId,promotionId,branchId));
			string url = string.Format("{0}/posapi/Vip/GetVipDayMonthRetailTimes?vipId={1}&promotionId={2}&branchId={3}&sign={4}", 
							baseAdd,vipId,promotionId,branchId,sign);
			string jstr = HttpUtility.Get(url, 30000); 
			ApiResponse<bool> res = null;
			try
			{
				JsonSerializerSettings jsetting = new JsonSerializerSettings();
				jsetting.NullValueHandling = NullValueHandling.Include;
				jsetting.FloatParseHandling=FloatParseHandling.Decimal;
				// bool is a value type, so a reply with Data set to JSON null cannot be read and
				// ends in the parse exception.
				res = JsonConvert.DeserializeObject<ApiResponse<bool>>(jstr,jsetting);
			}
			catch
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);

		}

		/// <summary>
		/// Returns Data as a DataTable. Json.NET's table converter picks each column's type from
		/// the first value it meets. With decimal float parsing, {"Amt":12.5} gives a decimal
		/// column and {"Qty":3} an Int64 column.
		/// </summary>
		public DataTable GetVipChangeFlow(string vipId,string beginDate,string endDate,string branchId,string operId)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			// beginDate and endDate are strings the caller has already formatted. They are signed
			// and sent character for character, so the caller decides their format.
			string sign = SignHelper.Sign(string.Format("vipId={0}&beginDate={1}&endDate={2}&branchId={3}&operId={4}",vipId,beginDate,endDate,branchId,operId));
			string url = string.Format("{0}/posapi/Vip/GetVipChangeFlow?vipId={1}&beginDate={2}&endDate={3}&branchId={4}&operId={5}&sign={6}", 
							baseAdd,vipId,beginDate,endDate,branchId,operId,sign);
			string jstr = HttpUtility.Get(url, 30000); 
			ApiResponse<DataTable> res = null;
			try
			{
				JsonSerializerSettings jsetting = new JsonSerializerSettings();
				jsetting.NullValueHandling = NullValueHandling.Include;
				jsetting.FloatParseHandling=FloatParseHandling.Decimal;
				res = JsonConvert.DeserializeObject<ApiResponse<DataTable>>(jstr,jsetting);
			}
			catch
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);

		}

		/// <summary>
		/// Signed GET with the single key "key". Returns the text in Data.
		/// </summary>
		public string GetVipPrintService(string key)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			// The value is not escaped. The signed text and the query hold the same raw
			// characters.
			string sign = SignHelper.Sign(string.Format("key={0}",key));
			string url = string.Format("{0}/posapi/Vip/GetVipPrintService?key={1}&sign={2}", 
							baseAdd,key,sign);
			string jstr = HttpUtility.Get(url, 30000); 
			ApiResponse<string> res = null;
			try
			{
				JsonSerializerSettings jsetting = new JsonSerializerSettings();
				jsetting.NullValueHandling = NullValueHandling.Include;
				jsetting.FloatParseHandling=FloatParseHandling.Decimal;
				res = JsonConvert.DeserializeObject<ApiResponse<string>>(jstr,jsetting);
			}
			catch
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);

		}

		/// <summary>
		/// loginKey defaults to empty and is still sent. For example, vipId "88" with no key signs
		/// "vipId=88&amp;loginKey=", and the URL ends "&amp;loginKey=&amp;sign=...".
		/// </summary>
		public VipMEntity GetVipBaseInfo(string vipId,string loginKey="")
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string sign = SignHelper.Sign(string.Format("vipId={0}&loginKey={1}",vipId,loginKey));
			string url = string.Format("{0}/posapi/Vip/GetVipBaseInfo?vipId={1}&loginKey={2}&sign={3}", 
							baseAdd,vipId,loginKey,sign);
			string jstr = HttpUtility.Get(url, 30000); 
			ApiResponse<VipMEntity> res = null;
			try
			{
				JsonSerializerSettings jsetting = new JsonSerializerSettings();
				jsetting.NullValueHandling = NullValueHandling.Include;
				jsetting.FloatParseHandling=FloatParseHandling.Decimal;
				res = JsonConvert.DeserializeObject<ApiResponse<VipMEntity>>(jstr,jsetting);
			}
			catch
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);

		}

		/// <summary>
		/// Signed GET that sends the mobile value under the key "mobile". Returns the customer
		/// entity in Data, or null when Data is null.
		/// </summary>
		public RetailCustomerEntity GetCusInfoByMobile(string mobile)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string sign = SignHelper.Sign(string.Format("mobile={0}",mobile));
			string url = string.Format("{0}/posapi/Vip/GetCusInfoByMobile?mobile={1}&sign={2}", 
							baseAdd,mobile,sign);
			string jstr = HttpUtility.Get(url, 30000); 
			ApiResponse<RetailCustomerEntity> res = null;
			try
			{
				JsonSerializerSettings jsetting = new JsonSerializerSettings();
				jsetting.NullValueHandling = NullValueHandling.Include;
				jsetting.FloatParseHandling=FloatParseHandling.Decimal;
				res = JsonConvert.DeserializeObject<ApiResponse<RetailCustomerEntity>>(jstr,jsetting);
			}
			catch
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);

		}

		/// <summary>
		/// Looks up by vipId alone, with no loginKey pair, unlike GetVipBaseInfo. Both return
		/// VipMEntity.
		/// </summary>
		public VipMEntity GetVipInfoById(string vipId)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string sign = SignHelper.Sign(string.Format("vipId={0}",vipId));
			string url = string.Format("{0}/posapi/Vip/GetVipInfoById?vipId={1}&sign={2}", 
							baseAdd,vipId,sign);
			string jstr = HttpUtility.Get(url, 30000); 
			ApiResponse<VipMEntity> res = null;
			try
			{
				JsonSerializerSettings jsetting = new JsonSerializerSettings();
				jsetting.NullValueHandling = NullValueHandling.Include;
				jsetting.FloatParseHandling=FloatParseHandling.Decimal;
				res = JsonConvert.DeserializeObject<ApiResponse<VipMEntity>>(jstr,jsetting);
			}
			catch
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);

		}

		/// <summary>
		/// The lookup value goes under the vipId key, with loginKey signed and sent as in
		/// GetVipBaseInfo. Returns a list of VipMEntity, or null when Data is null.
		/// </summary>
		public List<VipMEntity> GetVipInfoByMobile(string vipId,string loginKey="")
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string sign = SignHelper.Sign(string.Format("vipId={0}&loginKey={1}",vipId,loginKey));
			string url = string.Format("{0}/posapi/Vip/GetVipInfoByMobile?vipId={1}&loginKey={2}&sign={3}", 
							baseAdd,vipId,loginKey,sign);
			string jstr = HttpUtility.Get(url, 30000); 
			ApiResponse<List<VipMEntity>> res = null;
			try
			{
				JsonSerializerSettings jsetting = new JsonSerializerSettings();
				jsetting.NullValueHandling = NullValueHandling.Include;
				jsetting.FloatParseHandling=FloatParseHandling.Decimal;
				res = JsonConvert.DeserializeObject<ApiResponse<List<VipMEntity>>>(jstr,jsetting);
			}
			catch
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);

		}
		
		/// <summary>
		/// POSTs the card-change request as JSON and returns the int Data of a Success reply. The
		/// number is not checked here.
		/// </summary>
		public int ChangeVipCard(ChangeVipCardRequest request)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string url = baseAdd + "/posapi/Vip/ChangeVipCard";
			string postData = JsonConvert.SerializeObject(request);
			string jstr = HttpUtility.Post(url, postData, 30000);
			ApiResponse<int> res = null;
			try
			{
				// int is a value type, so Data set to JSON null cannot be read and ends in the
				// parse exception below.
				res = JsonConvert.DeserializeObject <ApiResponse<int>>(jstr);
			}
			catch 
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);
		}
		
		/// <summary>
		/// POSTs the request and returns the bool Data. A Success reply can still carry false, and
		/// that comes back as a value, not as an exception.
		/// </summary>
		public bool MakeLost(MakeLostRequest request)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string url = baseAdd + "/posapi/Vip/MakeLost";
			string postData = JsonConvert.SerializeObject(request);
			string jstr = HttpUtility.Post(url, postData, 30000);
			ApiResponse<bool> res = null;
			try
			{
				res = JsonConvert.DeserializeObject <ApiResponse<bool>>(jstr);
			}
			catch 
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);
		}
		
		/// <summary>
		/// Same body-and-bool flow as MakeLost, sent to the DeLost path with its own request type.
		/// </summary>
		public bool DeLost(DeLostRequest request)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string url = baseAdd + "/posapi/Vip/DeLost";
			string postData = JsonConvert.SerializeObject(request);
			string jstr = HttpUtility.Post(url, postData, 30000);
			ApiResponse<bool> res = null;
			try
			{
				res = JsonConvert.DeserializeObject <ApiResponse<bool>>(jstr);
			}
			catch 
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);
		}
		
		/// <summary>
		/// POSTs an OpenVipCardRequest and returns the bool Data. Non-Success codes raise before
		/// any value is returned.
		/// </summary>
		public bool OpenVipCard(OpenVipCardRequest request)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string url = baseAdd + "/posapi/Vip/OpenVipCard";
			string postData = JsonConvert.SerializeObject(request);
			string jstr = HttpUtility.Post(url, postData, 30000);
			ApiResponse<bool> res = null;
			try
			{
				res = JsonConvert.DeserializeObject <ApiResponse<bool>>(jstr);
			}
			catch 
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);
		}

		/// <summary>
		/// Signed GET keyed by vipId. Returns the VipOpenCardGift in Data as parsed.
		/// </summary>
		public VipOpenCardGift GetVipOpenCardGift(string vipId)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string sign = SignHelper.Sign(string.Format("vipId={0}",vipId));
			string url = string.Format("{0}/posapi/Vip/GetVipOpenCardGift?vipId={1}&sign={2}", 
							baseAdd,vipId,sign);
			string jstr = HttpUtility.Get(url, 30000); 
			ApiResponse<VipOpenCardGift> res = null;
			try
			{
				JsonSerializerSettings jsetting = new JsonSerializerSettings();
				jsetting.NullValueHandling = NullValueHandling.Include;
				jsetting.FloatParseHandling=FloatParseHandling.Decimal;
				res = JsonConvert.DeserializeObject<ApiResponse<VipOpenCardGift>>(jstr,jsetting);
			}
			catch
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);

		}

		/// <summary>
		/// Signed GET keyed by vipClsId, not vipId. Returns a VipClsShowGift.
		/// </summary>
		public VipClsShowGift GetShowSuperVipGift(string vipClsId)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string sign = SignHelper.Sign(string.Format("vipClsId={0}",vipClsId));
			string url = string.Format("{0}/posapi/Vip/GetShowSuperVipGift?vipClsId={1}&sign={2}", 
							baseAdd,vipClsId,sign);
			string jstr = HttpUtility.Get(url, 30000); 
			ApiResponse<VipClsShowGift> res = null;
			try
			{
				JsonSerializerSettings jsetting = new JsonSerializerSettings();
				jsetting.NullValueHandling = NullValueHandling.Include;
				jsetting.FloatParseHandling=FloatParseHandling.Decimal;
				res = JsonConvert.DeserializeObject<ApiResponse<VipClsShowGift>>(jstr,jsetting);
			}
			catch
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);

		}
		
		/// <summary>
		/// POSTs the request and returns the VipMEntity in Data. The reply is parsed with default
		/// settings, like every body-style method here.
		/// </summary>
		public VipMEntity OpenNoneMatterCard(OpenNoneMatterCardRequest request)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string url = baseAdd + "/posapi/Vip/OpenNoneMatterCard";
			string postData = JsonConvert.SerializeObject(request);
			string jstr = HttpUtility.Post(url, postData, 30000);
			ApiResponse<VipMEntity> res = null;
			try
			{
				res = JsonConvert.DeserializeObject <ApiResponse<VipMEntity>>(jstr);
			}
			catch 
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);
		}
		
		/// <summary>
		/// POSTs a BuySuperVipRequest and returns the bool Data as the server sent it.
		/// </summary>
		public bool BuySuperVip(BuySuperVipRequest request)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string url = baseAdd + "/posapi/Vip/BuySuperVip";
			string postData = JsonConvert.SerializeObject(request);
			string jstr = HttpUtility.Post(url, postData, 30000);
			ApiResponse<bool> res = null;
			try
			{
				res = JsonConvert.DeserializeObject <ApiResponse<bool>>(jstr);
			}
			catch 
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);
		}
		
		/// <summary>
		/// POSTs a ReturnCardRequest and returns the bool Data of a Success reply.
		/// </summary>
		public bool ReturnCard(ReturnCardRequest request)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string url = baseAdd + "/posapi/Vip/ReturnCard";
			string postData = JsonConvert.SerializeObject(request);
			string jstr = HttpUtility.Post(url, postData, 30000);
			ApiResponse<bool> res = null;
			try
			{
				res = JsonConvert.DeserializeObject <ApiResponse<bool>>(jstr);
			}
			catch 
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);
		}

		/// <summary>
		/// Signed GET keyed by vipId. Returns one VipPhotoEntity, unlike the paged photo sync in
		/// GetVipPhotoEntityList.
		/// </summary>
		public VipPhotoEntity GetVipPhotoInfo(string vipId)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string sign = SignHelper.Sign(string.Format("vipId={0}",vipId));
			string url = string.Format("{0}/posapi/Vip/GetVipPhotoInfo?vipId={1}&sign={2}", 
							baseAdd,vipId,sign);
			string jstr = HttpUtility.Get(url, 30000); 
			ApiResponse<VipPhotoEntity> res = null;
			try
			{
				JsonSerializerSettings jsetting = new JsonSerializerSettings();
				jsetting.NullValueHandling = NullValueHandling.Include;
				jsetting.FloatParseHandling=FloatParseHandling.Decimal;
				res = JsonConvert.DeserializeObject<ApiResponse<VipPhotoEntity>>(jstr,jsetting);
			}
			catch
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);

		}
		
		/// <summary>
		/// POSTs the photo update as JSON. Every member of the request is written, null ones as
		/// JSON null. Returns the bool Data.
		/// </summary>
		public bool UpdateVipPhotoInfo(UpdateVipPhotoInfoRequest request)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string url = baseAdd + "/posapi/Vip/UpdateVipPhotoInfo";
			string postData = JsonConvert.SerializeObject(request);
			string jstr = HttpUtility.Post(url, postData, 30000);
			ApiResponse<bool> res = null;
			try
			{
				res = JsonConvert.DeserializeObject <ApiResponse<bool>>(jstr);
			}
			catch 
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);
		}

		/// <summary>
		/// Signed GET whose pair order is beginDate, endDate, operId, vipId. GetVipChangeFlow uses
		/// a different order, and each method's signed text must follow its own query.
		/// </summary>
		public List<VipCashFlowEntity> GetVipCashFlow(string beginDate,string endDate,string operId,string vipId)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string sign = SignHelper.Sign(string.Format("beginDate={0}&endDate={1}&operId={2}&vipId={3}",beginDate,endDate,operId,vipId));
			string url = string.Format("{0}/posapi/Vip/GetVipCashFlow?beginDate={1}&endDate={2}&operId={3}&vipId={4}&sign={5}", 
							baseAdd,beginDate,endDate,operId,vipId,sign);
			string jstr = HttpUtility.Get(url, 30000); 
			ApiResponse<List<VipCashFlowEntity>> res = null;
			try
			{
				JsonSerializerSettings jsetting = new JsonSerializerSettings();
				jsetting.NullValueHandling = NullValueHandling.Include;
				jsetting.FloatParseHandling=FloatParseHandling.Decimal;
				res = JsonConvert.DeserializeObject<ApiResponse<List<VipCashFlowEntity>>>(jstr,jsetting);
			}
			catch
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);

		}

		/// <summary>
		/// The date key is spelled "begindate" in both the signed text and the query, unlike
		/// "beginDate" elsewhere. Changing the spelling in only one of the two places would make
		/// them differ.
		/// </summary>
		public List<RetailEntityS> GetVipConsumeDetailEntity(string vipId,string begindate,string endDate,string branchId,string operId)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string sign = SignHelper.Sign(string.Format("vipId={0}&begindate={1}&endDate={2}&branchId={3}&operId={4}",vipId,begindate,endDate,branchId,operId));
			string url = string.Format("{0}/posapi/Vip/GetVipConsumeDetailEntity?vipId={1}&begindate={2}&endDate={3}&branchId={4}&operId={5}&sign={6}", 
							baseAdd,vipId,begindate,endDate,branchId,operId,sign);
			string jstr = HttpUtility.Get(url, 30000); 
			ApiResponse<List<RetailEntityS>> res = null;
			try
			{
				JsonSerializerSettings jsetting = new JsonSerializerSettings();
				jsetting.NullValueHandling = NullValueHandling.Include;
				jsetting.FloatParseHandling=FloatParseHandling.Decimal;
				res = JsonConvert.DeserializeObject<ApiResponse<List<RetailEntityS>>>(jstr,jsetting);
			}
			catch
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);

		}
		
		/// <summary>
		/// POSTs a ChangeVipPwdRequest as plain JSON with no sign. Returns the bool Data.
		/// </summary>
		public bool ChangeVipPwd(ChangeVipPwdRequest request)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string url = baseAdd + "/posapi/Vip/ChangeVipPwd";
			string postData = JsonConvert.SerializeObject(request);
			string jstr = HttpUtility.Post(url, postData, 30000);
			ApiResponse<bool> res = null;
			try
			{
				res = JsonConvert.DeserializeObject <ApiResponse<bool>>(jstr);
			}
			catch 
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);
		}

		/// <summary>
		/// Returns a DataTable. integral is a double that string.Format writes with the current
		/// culture. 100 gives "100", and 1.5 gives "1,5" under a comma-decimal culture, in both the
		/// signed text and the query.
		/// </summary>
		public DataTable GetVipIntegralChange(string vipId,string branchId,string vipClsId,double integral,string loginKey="")
		{
			string baseAdd = ClientGlobal.BaseAddress;
			// The signed text lists five pairs, loginKey last. An empty loginKey still adds
			// "&loginKey=".
			string sign = SignHelper.Sign(string.Format("vipId={0}&branchId={1}&vipClsId={2}&integral={3}&loginKey={4}",vipId,branchId,vipClsId,integral,loginKey));
			string url = string.Format("{0}/posapi/Vip/GetVipIntegralChange?vipId={1}&branchId={2}&vipClsId={3}&integral={4}&loginKey={5}&sign={6}", 
							baseAdd,vipId,branchId,vipClsId,integral,loginKey,sign);
			string jstr = HttpUtility.Get(url, 30000); 
			ApiResponse<DataTable> res = null;
			try
			{
				JsonSerializerSettings jsetting = new JsonSerializerSettings();
				jsetting.NullValueHandling = NullValueHandling.Include;
				jsetting.FloatParseHandling=FloatParseHandling.Decimal;
				res = JsonConvert.DeserializeObject<ApiResponse<DataTable>>(jstr,jsetting);
			}
			catch
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);

		}

		/// <summary>
		/// Only strWhere is escaped, and only in the URL; the signed text keeps it raw. A null
		/// strWhere signs "strWhere=" and sends an empty value, so the two agree.
		/// </summary>
		public DataTable GetGiftByIntegralExchange(string vipId,string branchId,string vipClsId,double integral,string strWhere,string itemBrandId,string itemClsId)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string sign = SignHelper.Sign(string.Format("vipId={0}&branchId={1}&vipClsId={2}&integral={3}&strWhere={4}&itemBrandId={5}&itemClsId={6}",vipId,branchId,vipClsId,integral,strWhere,itemBrandId,itemClsId));
			// Uri.EscapeDataString leaves letters, digits and -_.~ as they are. For example, "a=1
			// & b" is signed as "a=1 & b" and sent as "a%3D1%20%26%20b".
			string url = string.Format("{0}/posapi/Vip/GetGiftByIntegralExchange?vipId={1}&branchId={2}&vipClsId={3}&integral={4}&strWhere={5}&itemBrandId={6}&itemClsId={7}&sign={8}", 
							baseAdd,vipId,branchId,vipClsId,integral,Uri.EscapeDataString(strWhere ?? ""),itemBrandId,itemClsId,sign);
			string jstr = HttpUtility.Get(url, 30000); 
			ApiResponse<DataTable> res = null;
			try
			{
				JsonSerializerSettings jsetting = new JsonSerializerSettings();
				jsetting.NullValueHandling = NullValueHandling.Include;
				jsetting.FloatParseHandling=FloatParseHandling.Decimal;
				res = JsonConvert.DeserializeObject<ApiResponse<DataTable>>(jstr,jsetting);
			}
			catch
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);

		}

		/// <summary>
		/// Same shape and escaping as GetGiftByIntegralExchange, but the last three parameters
		/// default to empty. A four-argument call signs
		/// "...&amp;strWhere=&amp;itemBrandId=&amp;itemClsId=".
		/// </summary>
		public DataTable GetIntrgralResetRuleItem(string vipId,string branchId,string vipClsId,double integral,string strWhere="",string itemBrandId="",string itemClsId="")
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string sign = SignHelper.Sign(string.Format("vipId={0}&branchId={1}&vipClsId={2}&integral={3}&strWhere={4}&itemBrandId={5}&itemClsId={6}",vipId,branchId,vipClsId,integral,strWhere,itemBrandId,itemClsId));
			// The escaped strWhere is the fifth query value, while the signed text keeps it
			// unescaped, as in GetGiftByIntegralExchange.
			string url = string.Format("{0}/posapi/Vip/GetIntrgralResetRuleItem?vipId={1}&branchId={2}&vipClsId={3}&integral={4}&strWhere={5}&itemBrandId={6}&itemClsId={7}&sign={8}", 
							baseAdd,vipId,branchId,vipClsId,integral,Uri.EscapeDataString(strWhere ?? ""),itemBrandId,itemClsId,sign);
			string jstr = HttpUtility.Get(url, 30000); 
			ApiResponse<DataTable> res = null;
			try
			{
				JsonSerializerSettings jsetting = new JsonSerializerSettings();
				jsetting.NullValueHandling = NullValueHandling.Include;
				jsetting.FloatParseHandling=FloatParseHandling.Decimal;
				res = JsonConvert.DeserializeObject<ApiResponse<DataTable>>(jstr,jsetting);
			}
			catch
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);

		}

		/// <summary>
		/// Returns the double Data. Data is read into a typed double, so decimal float parsing does
		/// not change the returned type.
		/// </summary>
		public double GetCurrentIntegral(string vipId)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string sign = SignHelper.Sign(string.Format("vipId={0}",vipId));
			string url = string.Format("{0}/posapi/Vip/GetCurrentIntegral?vipId={1}&sign={2}", 
							baseAdd,vipId,sign);
			string jstr = HttpUtility.Get(url, 30000); 
			ApiResponse<double> res = null;
			try
			{
				JsonSerializerSettings jsetting = new JsonSerializerSettings();
				jsetting.NullValueHandling = NullValueHandling.Include;
				jsetting.FloatParseHandling=FloatParseHandling.Decimal;
				// Data set to JSON null cannot become a double and ends in the parse exception.
				res = JsonConvert.DeserializeObject<ApiResponse<double>>(jstr,jsetting);
			}
			catch
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);

		}

		/// <summary>
		/// Signed GET with vipClsId first and branchId second. Returns the bool Data, false
		/// included.
		/// </summary>
		public bool CheckVipClsBranchGrant(string vipClsId,string branchId)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string sign = SignHelper.Sign(string.Format("vipClsId={0}&branchId={1}",vipClsId,branchId));
			string url = string.Format("{0}/posapi/Vip/CheckVipClsBranchGrant?vipClsId={1}&branchId={2}&sign={3}", 
							baseAdd,vipClsId,branchId,sign);
			string jstr = HttpUtility.Get(url, 30000); 
			ApiResponse<bool> res = null;
			try
			{
				JsonSerializerSettings jsetting = new JsonSerializerSettings();
				jsetting.NullValueHandling = NullValueHandling.Include;
				jsetting.FloatParseHandling=FloatParseHandling.Decimal;
				res = JsonConvert.DeserializeObject<ApiResponse<bool>>(jstr,jsetting);
			}
			catch
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);

		}
		
		/// <summary>
		/// POSTs an IntegralExchangeRequest and returns the bool Data. A body call has no signed
		/// text to keep in step.
		/// </summary>
		public bool IntegralExchange(IntegralExchangeRequest request)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string url = baseAdd + "/posapi/Vip/IntegralExchange";
			string postData = JsonConvert.SerializeObject(request);
			string jstr = HttpUtility.Post(url, postData, 30000);
			ApiResponse<bool> res = null;
			try
			{
				res = JsonConvert.DeserializeObject <ApiResponse<bool>>(jstr);
			}
			catch 
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);
		}
		
		/// <summary>
		/// Same body-and-bool flow as IntegralExchange, sent to the IntegralReset path with its own
		/// request type.
		/// </summary>
		public bool IntegralReset(IntegralResetRequest request)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string url = baseAdd + "/posapi/Vip/IntegralReset";
			string postData = JsonConvert.SerializeObject(request);
			string jstr = HttpUtility.Post(url, postData, 30000);
			ApiResponse<bool> res = null;
			try
			{
				res = JsonConvert.DeserializeObject <ApiResponse<bool>>(jstr);
			}
			catch 
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);
		}
		
		/// <summary>
		/// POSTs a list of VipRechargeEntity rows as one JSON array. Returns the list in Data, the
		/// same element type that was sent.
		/// </summary>
		public List<VipRechargeEntity> InsertVipRechargeEntity(List<VipRechargeEntity> request)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string url = baseAdd + "/posapi/Vip/InsertVipRechargeEntity";
			string postData = JsonConvert.SerializeObject(request);
			string jstr = HttpUtility.Post(url, postData, 30000);
			ApiResponse<List<VipRechargeEntity>> res = null;
			try
			{
				res = JsonConvert.DeserializeObject <ApiResponse<List<VipRechargeEntity>>>(jstr);
			}
			catch 
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);
		}
		
		/// <summary>
		/// POSTs a ReturnSmallChangeByVipIdRequest and returns the bool Data of a Success reply.
		/// </summary>
		public bool ReturnSmallChangeByVipId(ReturnSmallChangeByVipIdRequest request)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string url = baseAdd + "/posapi/Vip/ReturnSmallChangeByVipId";
			string postData = JsonConvert.SerializeObject(request);
			string jstr = HttpUtility.Post(url, postData, 30000);
			ApiResponse<bool> res = null;
			try
			{
				res = JsonConvert.DeserializeObject <ApiResponse<bool>>(jstr);
			}
			catch 
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);
		}
		
		/// <summary>
		/// The body is a whole VipMEntity rather than a request type. The entity is serialized as
		/// it stands, and the bool Data is returned.
		/// </summary>
		public bool GetVipIsPlusMember_Ys(VipMEntity request)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string url = baseAdd + "/posapi/Vip/GetVipIsPlusMember_Ys";
			string postData = JsonConvert.SerializeObject(request);
			string jstr = HttpUtility.Post(url, postData, 30000);
			ApiResponse<bool> res = null;
			try
			{
				res = JsonConvert.DeserializeObject <ApiResponse<bool>>(jstr);
			}
			catch 
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);
		}
		
		/// <summary>
		/// POSTs a VipResetPWRequest and returns the int Data unchecked.
		/// </summary>
		public int VipResetPW(VipResetPWRequest request)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string url = baseAdd + "/posapi/Vip/VipResetPW";
			string postData = JsonConvert.SerializeObject(request);
			string jstr = HttpUtility.Post(url, postData, 30000);
			ApiResponse<int> res = null;
			try
			{
				res = JsonConvert.DeserializeObject <ApiResponse<int>>(jstr);
			}
			catch 
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);
		}
		
		/// <summary>
		/// POSTs a full VipMEntity and returns the int Data. Null members go into the body as JSON
		/// null.
		/// </summary>
		public int VipUpdateInfo(VipMEntity request)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string url = baseAdd + "/posapi/Vip/VipUpdateInfo";
			string postData = JsonConvert.SerializeObject(request);
			string jstr = HttpUtility.Post(url, postData, 30000);
			ApiResponse<int> res = null;
			try
			{
				res = JsonConvert.DeserializeObject <ApiResponse<int>>(jstr);
			}
			catch 
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);
		}

		/// <summary>
		/// type is an enum, and string.Format writes an enum as its member name, not its number. So
		/// renaming a VipQueryEnum member changes the text that is signed and sent.
		/// </summary>
		public List<VipMEntity> GetVipByInputStr(string key,VipQueryEnum type,string loginKey="")
		{
			string baseAdd = ClientGlobal.BaseAddress;
			// The key, type name and loginKey are signed in that order, and the query below
			// follows the same order.
			string sign = SignHelper.Sign(string.Format("key={0}&type={1}&loginKey={2}",key,type,loginKey));
			string url = string.Format("{0}/posapi/Vip/GetVipByInputStr?key={1}&type={2}&loginKey={3}&sign={4}", 
							baseAdd,key,type,loginKey,sign);
			string jstr = HttpUtility.Get(url, 30000); 
			ApiResponse<List<VipMEntity>> res = null;
			try
			{
				JsonSerializerSettings jsetting = new JsonSerializerSettings();
				jsetting.NullValueHandling = NullValueHandling.Include;
				jsetting.FloatParseHandling=FloatParseHandling.Decimal;
				res = JsonConvert.DeserializeObject<ApiResponse<List<VipMEntity>>>(jstr,jsetting);
			}
			catch
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);

		}
		
		/// <summary>
		/// POSTs a VipMEntity as the search body and returns a list of VipMEntity, or null when
		/// Data is null.
		/// </summary>
		public List<VipMEntity> GetVipCard_Ys(VipMEntity request)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string url = baseAdd + "/posapi/Vip/GetVipCard_Ys";
			string postData = JsonConvert.SerializeObject(request);
			string jstr = HttpUtility.Post(url, postData, 30000);
			ApiResponse<List<VipMEntity>> res = null;
			try
			{
				res = JsonConvert.DeserializeObject <ApiResponse<List<VipMEntity>>>(jstr);
			}
			catch 
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);
		}

		/// <summary>
		/// The key is spelled "YsUserId" in both places, capitals included. loginKey defaults to
		/// empty and is still signed and sent.
		/// </summary>
		public VipMEntity GetYsVipMEntityByUserid(string YsUserId,string loginKey="")
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string sign = SignHelper.Sign(string.Format("YsUserId={0}&loginKey={1}",YsUserId,loginKey));
			string url = string.Format("{0}/posapi/Vip/GetYsVipMEntityByUserid?YsUserId={1}&loginKey={2}&sign={3}", 
							baseAdd,YsUserId,loginKey,sign);
			string jstr = HttpUtility.Get(url, 30000); 
			ApiResponse<VipMEntity> res = null;
			try
			{
				JsonSerializerSettings jsetting = new JsonSerializerSettings();
				jsetting.NullValueHandling = NullValueHandling.Include;
				jsetting.FloatParseHandling=FloatParseHandling.Decimal;
				res = JsonConvert.DeserializeObject<ApiResponse<VipMEntity>>(jstr,jsetting);
			}
			catch
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);

		}

		/// <summary>
		/// Signed GET keyed by vipId and loginKey. Returns a VipAssetsEntity.
		/// </summary>
		public VipAssetsEntity GetVipAssetsById(string vipId,string loginKey="")
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string sign = SignHelper.Sign(string.Format("vipId={0}&loginKey={1}",vipId,loginKey));
			string url = string.Format("{0}/posapi/Vip/GetVipAssetsById?vipId={1}&loginKey={2}&sign={3}", 
							baseAdd,vipId,loginKey,sign);
			string jstr = HttpUtility.Get(url, 30000); 
			ApiResponse<VipAssetsEntity> res = null;
			try
			{
				JsonSerializerSettings jsetting = new JsonSerializerSettings();
				jsetting.NullValueHandling = NullValueHandling.Include;
				jsetting.FloatParseHandling=FloatParseHandling.Decimal;
				res = JsonConvert.DeserializeObject<ApiResponse<VipAssetsEntity>>(jstr,jsetting);
			}
			catch
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);

		}

		/// <summary>
		/// Signed GET with two string pairs, flag then str, both sent unescaped. Returns a single
		/// VipMEntity.
		/// </summary>
		public VipMEntity GetVipByIdOrOpenid(string flag,string str)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string sign = SignHelper.Sign(string.Format("flag={0}&str={1}",flag,str));
			string url = string.Format("{0}/posapi/Vip/GetVipByIdOrOpenid?flag={1}&str={2}&sign={3}", 
							baseAdd,flag,str,sign);
			string jstr = HttpUtility.Get(url, 30000); 
			ApiResponse<VipMEntity> res = null;
			try
			{
				JsonSerializerSettings jsetting = new JsonSerializerSettings();
				jsetting.NullValueHandling = NullValueHandling.Include;
				jsetting.FloatParseHandling=FloatParseHandling.Decimal;
				res = JsonConvert.DeserializeObject<ApiResponse<VipMEntity>>(jstr,jsetting);
			}
			catch
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);

		}
		
		/// <summary>
		/// POSTs the openid query request and returns the result object in Data. Like all body
		/// calls, it adds no sign.
		/// </summary>
		public YSErpMemberVoResult QueryMemberByOpenid(YSMemberByOpenidReqVoRequst request)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string url = baseAdd + "/posapi/Vip/QueryMemberByOpenid";
			string postData = JsonConvert.SerializeObject(request);
			string jstr = HttpUtility.Post(url, postData, 30000);
			ApiResponse<YSErpMemberVoResult> res = null;
			try
			{
				res = JsonConvert.DeserializeObject <ApiResponse<YSErpMemberVoResult>>(jstr);
			}
			catch 
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);
		}

		/// <summary>
		/// Signed GET keyed by "key". Returns a DataTable whose column types come from the JSON
		/// values, decimal for fractional numbers.
		/// </summary>
		public DataTable GetVipOldByInputStr(string key)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string sign = SignHelper.Sign(string.Format("key={0}",key));
			string url = string.Format("{0}/posapi/Vip/GetVipOldByInputStr?key={1}&sign={2}", 
							baseAdd,key,sign);
			string jstr = HttpUtility.Get(url, 30000); 
			ApiResponse<DataTable> res = null;
			try
			{
				JsonSerializerSettings jsetting = new JsonSerializerSettings();
				jsetting.NullValueHandling = NullValueHandling.Include;
				jsetting.FloatParseHandling=FloatParseHandling.Decimal;
				res = JsonConvert.DeserializeObject<ApiResponse<DataTable>>(jstr,jsetting);
			}
			catch
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);

		}

		/// <summary>
		/// A GET with a signed key that returns the text Data. Nothing is posted, and the key
		/// travels only in the query string.
		/// </summary>
		public string CutoverVipInfo(string key)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string sign = SignHelper.Sign(string.Format("key={0}",key));
			string url = string.Format("{0}/posapi/Vip/CutoverVipInfo?key={1}&sign={2}", 
							baseAdd,key,sign);
			string jstr = HttpUtility.Get(url, 30000); 
			ApiResponse<string> res = null;
			try
			{
				JsonSerializerSettings jsetting = new JsonSerializerSettings();
				jsetting.NullValueHandling = NullValueHandling.Include;
				jsetting.FloatParseHandling=FloatParseHandling.Decimal;
				res = JsonConvert.DeserializeObject<ApiResponse<string>>(jstr,jsetting);
			}
			catch
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);

		}

		/// <summary>
		/// Signed GET keyed by vipId. Returns the bool Data, and false is a normal result.
		/// </summary>
		public bool IsFirstDeposit(string vipId)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string sign = SignHelper.Sign(string.Format("vipId={0}",vipId));
			string url = string.Format("{0}/posapi/Vip/IsFirstDeposit?vipId={1}&sign={2}", 
							baseAdd,vipId,sign);
			string jstr = HttpUtility.Get(url, 30000); 
			ApiResponse<bool> res = null;
			try
			{
				JsonSerializerSettings jsetting = new JsonSerializerSettings();
				jsetting.NullValueHandling = NullValueHandling.Include;
				jsetting.FloatParseHandling=FloatParseHandling.Decimal;
				res = JsonConvert.DeserializeObject<ApiResponse<bool>>(jstr,jsetting);
			}
			catch
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);

		}
		
		/// <summary>
		/// POSTs one VipCashFlowEntity, where InsertVipCashFlowEntity posts a list. Returns a bool
		/// instead of the saved rows.
		/// </summary>
		public bool InsertVipCashFlowAndUpdateBalance(VipCashFlowEntity request)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string url = baseAdd + "/posapi/Vip/InsertVipCashFlowAndUpdateBalance";
			string postData = JsonConvert.SerializeObject(request);
			string jstr = HttpUtility.Post(url, postData, 30000);
			ApiResponse<bool> res = null;
			try
			{
				res = JsonConvert.DeserializeObject <ApiResponse<bool>>(jstr);
			}
			catch 
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);
		}

		/// <summary>
		/// Signed GET with vipId, mobile and loginKey in that order. Returns the bool Data.
		/// </summary>
		public bool IsExistMobile(string vipId,string mobile,string loginKey="")
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string sign = SignHelper.Sign(string.Format("vipId={0}&mobile={1}&loginKey={2}",vipId,mobile,loginKey));
			string url = string.Format("{0}/posapi/Vip/IsExistMobile?vipId={1}&mobile={2}&loginKey={3}&sign={4}", 
							baseAdd,vipId,mobile,loginKey,sign);
			string jstr = HttpUtility.Get(url, 30000); 
			ApiResponse<bool> res = null;
			try
			{
				JsonSerializerSettings jsetting = new JsonSerializerSettings();
				jsetting.NullValueHandling = NullValueHandling.Include;
				jsetting.FloatParseHandling=FloatParseHandling.Decimal;
				res = JsonConvert.DeserializeObject<ApiResponse<bool>>(jstr,jsetting);
			}
			catch
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);

		}

		/// <summary>
		/// Signed GET that sends vipClsCardFlag plus an optional loginKey. Returns the text Data.
		/// </summary>
		public string GetVipClsCardFlagName(string vipClsCardFlag,string loginKey="")
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string sign = SignHelper.Sign(string.Format("vipClsCardFlag={0}&loginKey={1}",vipClsCardFlag,loginKey));
			string url = string.Format("{0}/posapi/Vip/GetVipClsCardFlagName?vipClsCardFlag={1}&loginKey={2}&sign={3}", 
							baseAdd,vipClsCardFlag,loginKey,sign);
			string jstr = HttpUtility.Get(url, 30000); 
			ApiResponse<string> res = null;
			try
			{
				JsonSerializerSettings jsetting = new JsonSerializerSettings();
				jsetting.NullValueHandling = NullValueHandling.Include;
				jsetting.FloatParseHandling=FloatParseHandling.Decimal;
				res = JsonConvert.DeserializeObject<ApiResponse<string>>(jstr,jsetting);
			}
			catch
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);

		}
		
		/// <summary>
		/// POSTs a GiftUseByIdRequest and returns the string Data. Data that is a JSON object or
		/// array cannot be read as a string and fails parsing.
		/// </summary>
		public string GiftUseById(GiftUseByIdRequest request)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string url = baseAdd + "/posapi/Vip/GiftUseById";
			string postData = JsonConvert.SerializeObject(request);
			string jstr = HttpUtility.Post(url, postData, 30000);
			ApiResponse<string> res = null;
			try
			{
				res = JsonConvert.DeserializeObject <ApiResponse<string>>(jstr);
			}
			catch 
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);
		}

		/// <summary>
		/// Signed GET with vipId then operId. Returns the bool Data of a Success reply.
		/// </summary>
		public bool IsCredit(string vipId,string operId)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string sign = SignHelper.Sign(string.Format("vipId={0}&operId={1}",vipId,operId));
			string url = string.Format("{0}/posapi/Vip/IsCredit?vipId={1}&operId={2}&sign={3}", 
							baseAdd,vipId,operId,sign);
			string jstr = HttpUtility.Get(url, 30000); 
			ApiResponse<bool> res = null;
			try
			{
				JsonSerializerSettings jsetting = new JsonSerializerSettings();
				jsetting.NullValueHandling = NullValueHandling.Include;
				jsetting.FloatParseHandling=FloatParseHandling.Decimal;
				res = JsonConvert.DeserializeObject<ApiResponse<bool>>(jstr,jsetting);
			}
			catch
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);

		}

		/// <summary>
		/// The where text is signed unchanged and sent URL-encoded. Each table in the
		/// DataSet gets column types from its JSON, as in GetVipChangeFlow.
		/// </summary>
		public DataSet GetVipList(string where)
		{
			// Read per call, like every method here.
			string baseAdd = ClientGlobal.BaseAddress;
			// A null where is rendered as empty text, giving "where=". The query below sends an
			// empty value through the ?? fallback, so the two still match.
			string sign = SignHelper.Sign(string.Format("where={0}",where));
			// For example, where "Cls = 2" is signed as "where=Cls = 2" and sent as
			// "where=Cls%20%3D%202".
			string url = string.Format("{0}/posapi/Vip/GetVipList?where={1}&sign={2}", 
							baseAdd,Uri.EscapeDataString(where ?? ""),sign);
			string jstr = HttpUtility.Get(url, 30000); 
			ApiResponse<DataSet> res = null;
			try
			{
				JsonSerializerSettings jsetting = new JsonSerializerSettings();
				jsetting.NullValueHandling = NullValueHandling.Include;
				jsetting.FloatParseHandling=FloatParseHandling.Decimal;
				// DataSet target: Json.NET builds one table for each property of the Data object
				// and names it after that property.
				res = JsonConvert.DeserializeObject<ApiResponse<DataSet>>(jstr,jsetting);
			}
			catch
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);

		}
		
		/// <summary>
		/// Signed GET over a card-number range and card type, with optional loginKey. Returns a
		/// DataSet as parsed. The card numbers are sent unescaped.
		/// </summary>
		public DataSet GetVipList_YS(string startCardNo,string endCardNo,string cardTypeId,string loginKey="")
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string sign = SignHelper.Sign(string.Format("startCardNo={0}&endCardNo={1}&cardTypeId={2}&loginKey={3}",startCardNo,endCardNo,cardTypeId,loginKey));
			string url = string.Format("{0}/posapi/Vip/GetVipList_YS?startCardNo={1}&endCardNo={2}&cardTypeId={3}&loginKey={4}&sign={5}", 
							baseAdd,startCardNo,endCardNo,cardTypeId,loginKey,sign);
			string jstr = HttpUtility.Get(url, 30000); 
			ApiResponse<DataSet> res = null;
			try
			{
				JsonSerializerSettings jsetting = new JsonSerializerSettings();
				jsetting.NullValueHandling = NullValueHandling.Include;
				jsetting.FloatParseHandling=FloatParseHandling.Decimal;
				res = JsonConvert.DeserializeObject<ApiResponse<DataSet>>(jstr,jsetting);
			}
			catch
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);

		}
		
		/// <summary>
		/// Signed GET with cardType and an optional loginKey. Returns a DataSet.
		/// </summary>
		public DataSet GetCardType_YS(string cardType,string loginKey="")
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string sign = SignHelper.Sign(string.Format("cardType={0}&loginKey={1}",cardType,loginKey));
			string url = string.Format("{0}/posapi/Vip/GetCardType_YS?cardType={1}&loginKey={2}&sign={3}", 
							baseAdd,cardType,loginKey,sign);
			string jstr = HttpUtility.Get(url, 30000); 
			ApiResponse<DataSet> res = null;
			try
			{
				JsonSerializerSettings jsetting = new JsonSerializerSettings();
				jsetting.NullValueHandling = NullValueHandling.Include;
				jsetting.FloatParseHandling=FloatParseHandling.Decimal;
				res = JsonConvert.DeserializeObject<ApiResponse<DataSet>>(jstr,jsetting);
			}
			catch
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);

		}
		
		/// <summary>
		/// POSTs a YsBatchCard body and returns the bool Data as the server sent it.
		/// </summary>
		public bool BatchOpenCard(YsBatchCard request)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string url = baseAdd + "/posapi/Vip/BatchOpenCard";
			string postData = JsonConvert.SerializeObject(request);
			string jstr = HttpUtility.Post(url, postData, 30000);
			ApiResponse<bool> res = null;
			try
			{
				res = JsonConvert.DeserializeObject <ApiResponse<bool>>(jstr);
			}
			catch 
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);
		}

		/// <summary>
		/// Flow-id sync call returning VipBaseIntegralEntity rows, shaped like GetVipEntityList.
		/// </summary>
		public SyncListResponse<VipBaseIntegralEntity> GetVipBaseIntegralEntityList(int flowId)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string sign = SignHelper.Sign(string.Format("flowId={0}",flowId));
			string url = string.Format("{0}/posapi/Vip/GetVipBaseIntegralEntityList?flowId={1}&sign={2}", 
							baseAdd,flowId,sign);
			string jstr = HttpUtility.Get(url, 30000); 
			ApiResponse<SyncListResponse<VipBaseIntegralEntity>> res = null;
			try
			{
				JsonSerializerSettings jsetting = new JsonSerializerSettings();
				jsetting.NullValueHandling = NullValueHandling.Include;
				jsetting.FloatParseHandling=FloatParseHandling.Decimal;
				res = JsonConvert.DeserializeObject<ApiResponse<SyncListResponse<VipBaseIntegralEntity>>>(jstr,jsetting);
			}
			catch
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);

		}
		
		/// <summary>
		/// Flow-id sync call returning VipClsBranchGrantEntity rows.
		/// </summary>
		public SyncListResponse<VipClsBranchGrantEntity> GetVipClsBranchGrantEntityList(int flowId)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string sign = SignHelper.Sign(string.Format("flowId={0}",flowId));
			string url = string.Format("{0}/posapi/Vip/GetVipClsBranchGrantEntityList?flowId={1}&sign={2}", 
							baseAdd,flowId,sign);
			string jstr = HttpUtility.Get(url, 30000); 
			ApiResponse<SyncListResponse<VipClsBranchGrantEntity>> res = null;
			try
			{
				JsonSerializerSettings jsetting = new JsonSerializerSettings();
				jsetting.NullValueHandling = NullValueHandling.Include;
				jsetting.FloatParseHandling=FloatParseHandling.Decimal;
				res = JsonConvert.DeserializeObject<ApiResponse<SyncListResponse<VipClsBranchGrantEntity>>>(jstr,jsetting);
			}
			catch
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);

		}
		
		/// <summary>
		/// Flow-id sync call returning VipCreditBranchGrantEntity rows.
		/// </summary>
		public SyncListResponse<VipCreditBranchGrantEntity> GetVipCreditBranchGrantEntityList(int flowId)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string sign = SignHelper.Sign(string.Format("flowId={0}",flowId));
			string url = string.Format("{0}/posapi/Vip/GetVipCreditBranchGrantEntityList?flowId={1}&sign={2}", 
							baseAdd,flowId,sign);
			string jstr = HttpUtility.Get(url, 30000); 
			ApiResponse<SyncListResponse<VipCreditBranchGrantEntity>> res = null;
			try
			{
				JsonSerializerSettings jsetting = new JsonSerializerSettings();
				jsetting.NullValueHandling = NullValueHandling.Include;
				jsetting.FloatParseHandling=FloatParseHandling.Decimal;
				res = JsonConvert.DeserializeObject<ApiResponse<SyncListResponse<VipCreditBranchGrantEntity>>>(jstr,jsetting);
			}
			catch
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);

		}
		
		/// <summary>
		/// Flow-id sync call returning VipMultipleIntegralEntity rows.
		/// </summary>
		public SyncListResponse<VipMultipleIntegralEntity> GetVipMultipleIntegralEntityList(int flowId)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string sign = SignHelper.Sign(string.Format("flowId={0}",flowId));
			string url = string.Format("{0}/posapi/Vip/GetVipMultipleIntegralEntityList?flowId={1}&sign={2}", 
							baseAdd,flowId,sign);
			string jstr = HttpUtility.Get(url, 30000); 
			ApiResponse<SyncListResponse<VipMultipleIntegralEntity>> res = null;
			try
			{
				JsonSerializerSettings jsetting = new JsonSerializerSettings();
				jsetting.NullValueHandling = NullValueHandling.Include;
				jsetting.FloatParseHandling=FloatParseHandling.Decimal;
				res = JsonConvert.DeserializeObject<ApiResponse<SyncListResponse<VipMultipleIntegralEntity>>>(jstr,jsetting);
			}
			catch
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);

		}
		
		/// <summary>
		/// Flow-id sync call returning VipReferComSettingEntity rows, shaped like the other sync
		/// calls.
		/// </summary>
		public SyncListResponse<VipReferComSettingEntity> GetVipReferComSettingEntityList(int flowId)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string sign = SignHelper.Sign(string.Format("flowId={0}",flowId));
			string url = string.Format("{0}/posapi/Vip/GetVipReferComSettingEntityList?flowId={1}&sign={2}", 
							baseAdd,flowId,sign);
			string jstr = HttpUtility.Get(url, 30000); 
			ApiResponse<SyncListResponse<VipReferComSettingEntity>> res = null;
			try
			{
				JsonSerializerSettings jsetting = new JsonSerializerSettings();
				jsetting.NullValueHandling = NullValueHandling.Include;
				jsetting.FloatParseHandling=FloatParseHandling.Decimal;
				res = JsonConvert.DeserializeObject<ApiResponse<SyncListResponse<VipReferComSettingEntity>>>(jstr,jsetting);
			}
			catch
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);

		}
		
		/// <summary>
		/// Returns Data as a string-to-string dictionary. Numbers and booleans are read as their
		/// text. A nested object or array as a value fails and ends in the parse exception.
		/// </summary>
		public Dictionary<string,string> VipProInfoById(string vipId)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string sign = SignHelper.Sign(string.Format("vipId={0}",vipId));
			string url = string.Format("{0}/posapi/Vip/VipProInfoById?vipId={1}&sign={2}", 
							baseAdd,vipId,sign);
			string jstr = HttpUtility.Get(url, 30000); 
			ApiResponse<Dictionary<string,string>> res = null;
			try
			{
				JsonSerializerSettings jsetting = new JsonSerializerSettings();
				jsetting.NullValueHandling = NullValueHandling.Include;
				jsetting.FloatParseHandling=FloatParseHandling.Decimal;
				res = JsonConvert.DeserializeObject<ApiResponse<Dictionary<string,string>>>(jstr,jsetting);
			}
			catch
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);

		}

		/// <summary>
		/// The key is spelled "VipId" with a capital V in both places. Returns a list of
		/// VipConsumeItemEntity.
		/// </summary>
		public List<VipConsumeItemEntity> GetVipConsumeItem(string VipId)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string sign = SignHelper.Sign(string.Format("VipId={0}",VipId));
			string url = string.Format("{0}/posapi/Vip/GetVipConsumeItem?VipId={1}&sign={2}", 
							baseAdd,VipId,sign);
			string jstr = HttpUtility.Get(url, 30000); 
			ApiResponse<List<VipConsumeItemEntity>> res = null;
			try
			{
				JsonSerializerSettings jsetting = new JsonSerializerSettings();
				jsetting.NullValueHandling = NullValueHandling.Include;
				jsetting.FloatParseHandling=FloatParseHandling.Decimal;
				res = JsonConvert.DeserializeObject<ApiResponse<List<VipConsumeItemEntity>>>(jstr,jsetting);
			}
			catch
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);

		}
		
		/// <summary>
		/// POSTs an UpdateVipBalanceByICRequest and returns the bool Data. A false value is
		/// returned, not raised.
		/// </summary>
		public bool UpdateVipBalanceByIC(UpdateVipBalanceByICRequest request)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string url = baseAdd + "/posapi/Vip/UpdateVipBalanceByIC";
			string postData = JsonConvert.SerializeObject(request);
			string jstr = HttpUtility.Post(url, postData, 30000);
			ApiResponse<bool> res = null;
			try
			{
				res = JsonConvert.DeserializeObject <ApiResponse<bool>>(jstr);
			}
			catch 
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);
		}
		
		/// <summary>
		/// POSTs a VipSettleEntity body and returns the bool Data of a Success reply.
		/// </summary>
		public bool VipSettleExec(VipSettleEntity request)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string url = baseAdd + "/posapi/Vip/VipSettleExec";
			string postData = JsonConvert.SerializeObject(request);
			string jstr = HttpUtility.Post(url, postData, 30000);
			ApiResponse<bool> res = null;
			try
			{
				res = JsonConvert.DeserializeObject <ApiResponse<bool>>(jstr);
			}
			catch 
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);
		}

		/// <summary>
		/// Signed GET with one raw string under "str". Returns the response object in Data.
		/// </summary>
		public GetVipRetailIndentByStrResponse GetVipRetailIndentByStr(string str)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string sign = SignHelper.Sign(string.Format("str={0}",str));
			string url = string.Format("{0}/posapi/Vip/GetVipRetailIndentByStr?str={1}&sign={2}", 
							baseAdd,str,sign);
			string jstr = HttpUtility.Get(url, 30000); 
			ApiResponse<GetVipRetailIndentByStrResponse> res = null;
			try
			{
				JsonSerializerSettings jsetting = new JsonSerializerSettings();
				jsetting.NullValueHandling = NullValueHandling.Include;
				jsetting.FloatParseHandling=FloatParseHandling.Decimal;
				res = JsonConvert.DeserializeObject<ApiResponse<GetVipRetailIndentByStrResponse>>(jstr,jsetting);
			}
			catch
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);

		}

		/// <summary>
		/// POSTs a WSRegionVipInfoRequest and returns the string Data.
		/// </summary>
		public string WSRegionVipInfo(WSRegionVipInfoRequest request)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string url = baseAdd + "/posapi/Vip/WSRegionVipInfo";
			string postData = JsonConvert.SerializeObject(request);
			string jstr = HttpUtility.Post(url, postData, 30000);
			ApiResponse<string> res = null;
			try
			{
				res = JsonConvert.DeserializeObject <ApiResponse<string>>(jstr);
			}
			catch 
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);
		}

		/// <summary>
		/// loginKey is required here and has no default. Returns the rule result object in Data.
		/// </summary>
		public YsIntegralRuleVoResult GetYsIntegralRuleVoResult(string loginKey)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string sign = SignHelper.Sign(string.Format("loginKey={0}",loginKey));
			string url = string.Format("{0}/posapi/Vip/GetYsIntegralRuleVoResult?loginKey={1}&sign={2}", 
							baseAdd,loginKey,sign);
			string jstr = HttpUtility.Get(url, 30000); 
			ApiResponse<YsIntegralRuleVoResult> res = null;
			try
			{
				JsonSerializerSettings jsetting = new JsonSerializerSettings();
				jsetting.NullValueHandling = NullValueHandling.Include;
				jsetting.FloatParseHandling=FloatParseHandling.Decimal;
				res = JsonConvert.DeserializeObject<ApiResponse<YsIntegralRuleVoResult>>(jstr,jsetting);
			}
			catch
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);

		}
		
		/// <summary>
		/// Takes the same IntegralToBanlanceRequest type as BatchIntegralToBanlance, but returns
		/// text instead of a table.
		/// </summary>
		public string TransferYsIntegralRule(IntegralToBanlanceRequest request)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string url = baseAdd + "/posapi/Vip/TransferYsIntegralRule";
			string postData = JsonConvert.SerializeObject(request);
			string jstr = HttpUtility.Post(url, postData, 30000);
			ApiResponse<string> res = null;
			try
			{
				res = JsonConvert.DeserializeObject <ApiResponse<string>>(jstr);
			}
			catch 
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);
		}

		/// <summary>
		/// integral is written through string.Format with the current culture, as in
		/// GetVipIntegralChange. days is already a string and goes out as given.
		/// </summary>
		public DataTable GetIntegralToBanlanceVipList(string vipId,double integral,string days)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string sign = SignHelper.Sign(string.Format("vipId={0}&integral={1}&days={2}",vipId,integral,days));
			string url = string.Format("{0}/posapi/Vip/GetIntegralToBanlanceVipList?vipId={1}&integral={2}&days={3}&sign={4}", 
							baseAdd,vipId,integral,days,sign);
			string jstr = HttpUtility.Get(url, 30000); 
			ApiResponse<DataTable> res = null;
			try
			{
				JsonSerializerSettings jsetting = new JsonSerializerSettings();
				jsetting.NullValueHandling = NullValueHandling.Include;
				jsetting.FloatParseHandling=FloatParseHandling.Decimal;
				res = JsonConvert.DeserializeObject<ApiResponse<DataTable>>(jstr,jsetting);
			}
			catch
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);

		}
		
		/// <summary>
		/// Table result from a POST. Without the decimal setting, a fractional first value such as
		/// 12.5 makes a Double column here, where the GET table methods would make a decimal
		/// column.
		/// </summary>
		public DataTable BatchIntegralToBanlance(IntegralToBanlanceRequest request)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string url = baseAdd + "/posapi/Vip/BatchIntegralToBanlance";
			string postData = JsonConvert.SerializeObject(request);
			string jstr = HttpUtility.Post(url, postData, 30000);
			ApiResponse<DataTable> res = null;
			try
			{
				// Default settings, so fractional numbers in the table are read as double.
				res = JsonConvert.DeserializeObject <ApiResponse<DataTable>>(jstr);
			}
			catch 
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);
		}
		
		/// <summary>
		/// POSTs an IntegralIncreaseOrDecreaseRequest and returns the string Data of a Success
		/// reply.
		/// </summary>
		public string IntegralIncreaseOrDecrease(IntegralIncreaseOrDecreaseRequest request)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string url = baseAdd + "/posapi/Vip/IntegralIncreaseOrDecrease";
			string postData = JsonConvert.SerializeObject(request);
			string jstr = HttpUtility.Post(url, postData, 30000);
			ApiResponse<string> res = null;
			try
			{
				res = JsonConvert.DeserializeObject <ApiResponse<string>>(jstr);
			}
			catch 
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);
		}
		
		/// <summary>
		/// POSTs a YSCountByRuleIdAndUserIdRequest and returns a bool, not a count number.
		/// </summary>
		public bool CountByRuleIdAndUserId(YSCountByRuleIdAndUserIdRequest request)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string url = baseAdd + "/posapi/Vip/CountByRuleIdAndUserId";
			string postData = JsonConvert.SerializeObject(request);
			string jstr = HttpUtility.Post(url, postData, 30000);
			ApiResponse<bool> res = null;
			try
			{
				res = JsonConvert.DeserializeObject <ApiResponse<bool>>(jstr);
			}
			catch 
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);
		}
		
		/// <summary>
		/// Key spelled "VipId" as in GetVipConsumeItem. Returns a typed double, so a JSON null in
		/// Data fails parsing.
		/// </summary>
		public double GetVipLimitAmt(string VipId)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string sign = SignHelper.Sign(string.Format("VipId={0}",VipId));
			string url = string.Format("{0}/posapi/Vip/GetVipLimitAmt?VipId={1}&sign={2}", 
							baseAdd,VipId,sign);
			string jstr = HttpUtility.Get(url, 30000); 
			ApiResponse<double> res = null;
			try
			{
				JsonSerializerSettings jsetting = new JsonSerializerSettings();
				jsetting.NullValueHandling = NullValueHandling.Include;
				jsetting.FloatParseHandling=FloatParseHandling.Decimal;
				res = JsonConvert.DeserializeObject<ApiResponse<double>>(jstr,jsetting);
			}
			catch
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);

		}
		
		/// <summary>
		/// POSTs a QueryCardsRequest and returns the list of QueryCardsResponsel entries, or null
		/// when Data is null.
		/// </summary>
		public List<QueryCardsResponsel> QueryCards(QueryCardsRequest request)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string url = baseAdd + "/posapi/Vip/QueryCards";
			string postData = JsonConvert.SerializeObject(request);
			string jstr = HttpUtility.Post(url, postData, 30000);
			ApiResponse<List<QueryCardsResponsel>> res = null;
			try
			{
				res = JsonConvert.DeserializeObject <ApiResponse<List<QueryCardsResponsel>>>(jstr);
			}
			catch 
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);
		}

		/// <summary>
		/// Has no parameters. The signed text is empty, and the query starts "?&amp;sign=", so an
		/// empty pair comes before the sign.
		/// </summary>
		public string GetRandomSn()
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string sign = SignHelper.Sign(string.Format(""));
			string url = string.Format("{0}/posapi/Vip/GetRandomSn?&sign={1}", 
							baseAdd,sign);
			string jstr = HttpUtility.Get(url, 30000); 
			ApiResponse<string> res = null;
			try
			{
				JsonSerializerSettings jsetting = new JsonSerializerSettings();
				jsetting.NullValueHandling = NullValueHandling.Include;
				jsetting.FloatParseHandling=FloatParseHandling.Decimal;
				res = JsonConvert.DeserializeObject<ApiResponse<string>>(jstr,jsetting);
			}
			catch
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);

		}
		
		/// <summary>
		/// POSTs an UpdateCardSnRequest and returns the bool Data.
		/// </summary>
		public bool UpdateCardSn(UpdateCardSnRequest request)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string url = baseAdd + "/posapi/Vip/UpdateCardSn";
			string postData = JsonConvert.SerializeObject(request);
			string jstr = HttpUtility.Post(url, postData, 30000);
			ApiResponse<bool> res = null;
			try
			{
				res = JsonConvert.DeserializeObject <ApiResponse<bool>>(jstr);
			}
			catch 
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);
		}
		
		/// <summary>
		/// Reads VipClsEntity rows through a POST body, where GetVipClsEntityList uses a signed
		/// flow-id GET.
		/// </summary>
		public List<VipClsEntity> GetVipCls(VipClsRequest request)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string url = baseAdd + "/posapi/Vip/GetVipCls";
			string postData = JsonConvert.SerializeObject(request);
			string jstr = HttpUtility.Post(url, postData, 30000);
			ApiResponse<List<VipClsEntity>> res = null;
			try
			{
				res = JsonConvert.DeserializeObject <ApiResponse<List<VipClsEntity>>>(jstr);
			}
			catch 
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);
		}

		/// <summary>
		/// Signed GET with only loginKey, which defaults to empty and is then signed as
		/// "loginKey=". Returns a list of YsRechargeRuleEntity.
		/// </summary>
		public List<YsRechargeRuleEntity> QueryRechargeRuleList(string loginKey="")
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string sign = SignHelper.Sign(string.Format("loginKey={0}",loginKey));
			string url = string.Format("{0}/posapi/Vip/QueryRechargeRuleList?loginKey={1}&sign={2}", 
							baseAdd,loginKey,sign);
			string jstr = HttpUtility.Get(url, 30000); 
			ApiResponse<List<YsRechargeRuleEntity>> res = null;
			try
			{
				JsonSerializerSettings jsetting = new JsonSerializerSettings();
				jsetting.NullValueHandling = NullValueHandling.Include;
				jsetting.FloatParseHandling=FloatParseHandling.Decimal;
				res = JsonConvert.DeserializeObject<ApiResponse<List<YsRechargeRuleEntity>>>(jstr,jsetting);
			}
			catch
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);

		}
		
		/// <summary>
		/// POSTs a YsMemberRechargeDIYReq and returns the recharge result in Data.
		/// </summary>
		public YsMemberRecharge MemberRechargeDIY(YsMemberRechargeDIYReq request)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string url = baseAdd + "/posapi/Vip/MemberRechargeDIY";
			string postData = JsonConvert.SerializeObject(request);
			string jstr = HttpUtility.Post(url, postData, 30000);
			ApiResponse<YsMemberRecharge> res = null;
			try
			{
				res = JsonConvert.DeserializeObject <ApiResponse<YsMemberRecharge>>(jstr);
			}
			catch 
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);
		}
		
		/// <summary>
		/// POSTs a YsMemberRechargeReq and returns a YsMemberRecharge. It shares its request and
		/// result types with ShoppingCardRecharge, and only the path differs.
		/// </summary>
		public YsMemberRecharge MemberRecharge(YsMemberRechargeReq request)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string url = baseAdd + "/posapi/Vip/MemberRecharge";
			string postData = JsonConvert.SerializeObject(request);
			string jstr = HttpUtility.Post(url, postData, 30000);
			ApiResponse<YsMemberRecharge> res = null;
			try
			{
				res = JsonConvert.DeserializeObject <ApiResponse<YsMemberRecharge>>(jstr);
			}
			catch 
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);
		}
		
		/// <summary>
		/// Same request and result types as MemberRecharge, sent to the ShoppingCardRecharge path.
		/// </summary>
		public YsMemberRecharge ShoppingCardRecharge(YsMemberRechargeReq request)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string url = baseAdd + "/posapi/Vip/ShoppingCardRecharge";
			string postData = JsonConvert.SerializeObject(request);
			string jstr = HttpUtility.Post(url, postData, 30000);
			ApiResponse<YsMemberRecharge> res = null;
			try
			{
				res = JsonConvert.DeserializeObject <ApiResponse<YsMemberRecharge>>(jstr);
			}
			catch 
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);
		}
		
		/// <summary>
		/// POSTs a YsMergeCardVipReq and returns the bool Data of a Success reply.
		/// </summary>
		public bool MergeCardVip(YsMergeCardVipReq request)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string url = baseAdd + "/posapi/Vip/MergeCardVip";
			string postData = JsonConvert.SerializeObject(request);
			string jstr = HttpUtility.Post(url, postData, 30000);
			ApiResponse<bool> res = null;
			try
			{
				res = JsonConvert.DeserializeObject <ApiResponse<bool>>(jstr);
			}
			catch 
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);
		}

		/// <summary>
		/// Signed GET with loginKey first and clsID second. Returns a YSMemberGrade.
		/// </summary>
		public YSMemberGrade GetYSVipClsData(string loginKey,string clsID)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string sign = SignHelper.Sign(string.Format("loginKey={0}&clsID={1}",loginKey,clsID));
			string url = string.Format("{0}/posapi/Vip/GetYSVipClsData?loginKey={1}&clsID={2}&sign={3}", 
							baseAdd,loginKey,clsID,sign);
			string jstr = HttpUtility.Get(url, 30000); 
			ApiResponse<YSMemberGrade> res = null;
			try
			{
				JsonSerializerSettings jsetting = new JsonSerializerSettings();
				jsetting.NullValueHandling = NullValueHandling.Include;
				jsetting.FloatParseHandling=FloatParseHandling.Decimal;
				res = JsonConvert.DeserializeObject<ApiResponse<YSMemberGrade>>(jstr,jsetting);
			}
			catch
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);

		}

		/// <summary>
		/// Signed GET with loginKey only. Returns the card properties result object.
		/// </summary>
		public YsCardPropertiesResult GetCardProperties(string loginKey)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string sign = SignHelper.Sign(string.Format("loginKey={0}",loginKey));
			string url = string.Format("{0}/posapi/Vip/GetCardProperties?loginKey={1}&sign={2}", 
							baseAdd,loginKey,sign);
			string jstr = HttpUtility.Get(url, 30000); 
			ApiResponse<YsCardPropertiesResult> res = null;
			try
			{
				JsonSerializerSettings jsetting = new JsonSerializerSettings();
				jsetting.NullValueHandling = NullValueHandling.Include;
				jsetting.FloatParseHandling=FloatParseHandling.Decimal;
				res = JsonConvert.DeserializeObject<ApiResponse<YsCardPropertiesResult>>(jstr,jsetting);
			}
			catch
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);

		}

		/// <summary>
		/// Signed GET with branchId then vipId. Returns a list of ItemRecommendEntity, or null when
		/// Data is null.
		/// </summary>
		public List<ItemRecommendEntity> SelectVipItemRecommend(string branchId,string vipId)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string sign = SignHelper.Sign(string.Format("branchId={0}&vipId={1}",branchId,vipId));
			string url = string.Format("{0}/posapi/Vip/SelectVipItemRecommend?branchId={1}&vipId={2}&sign={3}", 
							baseAdd,branchId,vipId,sign);
			string jstr = HttpUtility.Get(url, 30000); 
			ApiResponse<List<ItemRecommendEntity>> res = null;
			try
			{
				JsonSerializerSettings jsetting = new JsonSerializerSettings();
				jsetting.NullValueHandling = NullValueHandling.Include;
				jsetting.FloatParseHandling=FloatParseHandling.Decimal;
				res = JsonConvert.DeserializeObject<ApiResponse<List<ItemRecommendEntity>>>(jstr,jsetting);
			}
			catch
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);

		}
		
		/// <summary>
		/// Despite the result type's name, the only value sent is loginKey. Returns the object in
		/// Data.
		/// </summary>
		public YsCardExVoByCardId GetCardExVoByCardId(string loginKey)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string sign = SignHelper.Sign(string.Format("loginKey={0}",loginKey));
			string url = string.Format("{0}/posapi/Vip/GetCardExVoByCardId?loginKey={1}&sign={2}", 
							baseAdd,loginKey,sign);
			string jstr = HttpUtility.Get(url, 30000); 
			ApiResponse<YsCardExVoByCardId> res = null;
			try
			{
				JsonSerializerSettings jsetting = new JsonSerializerSettings();
				jsetting.NullValueHandling = NullValueHandling.Include;
				jsetting.FloatParseHandling=FloatParseHandling.Decimal;
				res = JsonConvert.DeserializeObject<ApiResponse<YsCardExVoByCardId>>(jstr,jsetting);
			}
			catch
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);

		}

		/// <summary>
		/// Data is untyped. Under Json.NET defaults, an object comes back as JObject, an array as
		/// JArray, a whole number as long, a fraction as double, and an ISO-style date string as
		/// DateTime.
		/// </summary>
		public object MemberPay(YSMemberPayRequst request)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string url = baseAdd + "/posapi/Vip/MemberPay";
			string postData = JsonConvert.SerializeObject(request);
			string jstr = HttpUtility.Post(url, postData, 30000);
			ApiResponse<object> res = null;
			try
			{
				res = JsonConvert.DeserializeObject <ApiResponse<object>>(jstr);
			}
			catch 
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);
		}
		
		/// <summary>
		/// POSTs a YSMemberNewRePayRequst and returns the untyped Data. Callers must cast it or
		/// read it as a JToken.
		/// </summary>
		public object MemberNewRePay(YSMemberNewRePayRequst request)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string url = baseAdd + "/posapi/Vip/MemberNewRePay";
			string postData = JsonConvert.SerializeObject(request);
			string jstr = HttpUtility.Post(url, postData, 30000);
			ApiResponse<object> res = null;
			try
			{
				res = JsonConvert.DeserializeObject <ApiResponse<object>>(jstr);
			}
			catch 
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);
		}
		
		/// <summary>
		/// Untyped result, like MemberPay. A JSON null in Data returns null.
		/// </summary>
		public object MemberNewPayment(YSMemberNewPaymentRequst request)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string url = baseAdd + "/posapi/Vip/MemberNewPayment";
			string postData = JsonConvert.SerializeObject(request);
			string jstr = HttpUtility.Post(url, postData, 30000);
			ApiResponse<object> res = null;
			try
			{
				res = JsonConvert.DeserializeObject <ApiResponse<object>>(jstr);
			}
			catch 
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);
		}
		
		/// <summary>
		/// POSTs the order query and returns the untyped Data parsed with default settings.
		/// </summary>
		public object QueryNewRePayOrder(YSQueryNewRePayOrderRequst request)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string url = baseAdd + "/posapi/Vip/QueryNewRePayOrder";
			string postData = JsonConvert.SerializeObject(request);
			string jstr = HttpUtility.Post(url, postData, 30000);
			ApiResponse<object> res = null;
			try
			{
				res = JsonConvert.DeserializeObject <ApiResponse<object>>(jstr);
			}
			catch 
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);
		}
		
		/// <summary>
		/// POSTs a YSIeRechargeRequst and returns the untyped Data.
		/// </summary>
		public object IeRecharge(YSIeRechargeRequst request)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string url = baseAdd + "/posapi/Vip/IeRecharge";
			string postData = JsonConvert.SerializeObject(request);
			string jstr = HttpUtility.Post(url, postData, 30000);
			ApiResponse<object> res = null;
			try
			{
				res = JsonConvert.DeserializeObject <ApiResponse<object>>(jstr);
			}
			catch 
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);
		}
		
		/// <summary>
		/// Typed list result. Each YSOrderPreReturnMoney entry is read with default settings.
		/// </summary>
		public List<YSOrderPreReturnMoney> OrderPreReturnMoney(YSOrderPreReturnMoneyRequst request)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string url = baseAdd + "/posapi/Vip/OrderPreReturnMoney";
			string postData = JsonConvert.SerializeObject(request);
			string jstr = HttpUtility.Post(url, postData, 30000);
			ApiResponse<List<YSOrderPreReturnMoney>> res = null;
			try
			{
				res = JsonConvert.DeserializeObject <ApiResponse<List<YSOrderPreReturnMoney>>>(jstr);
			}
			catch 
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);
		}
		
		/// <summary>
		/// POSTs the money-return request and returns the untyped Data.
		/// </summary>
		public object OrderReturnMoney(YSOrderReturnMoneyRequst request)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string url = baseAdd + "/posapi/Vip/OrderReturnMoney";
			string postData = JsonConvert.SerializeObject(request);
			string jstr = HttpUtility.Post(url, postData, 30000);
			ApiResponse<object> res = null;
			try
			{
				res = JsonConvert.DeserializeObject <ApiResponse<object>>(jstr);
			}
			catch 
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);
		}
		
		/// <summary>
		/// POSTs a YSOrderPreReturnIntegralRequest and returns the untyped Data.
		/// </summary>
		public object OrderPreReturnIntegral(YSOrderPreReturnIntegralRequest request)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string url = baseAdd + "/posapi/Vip/OrderPreReturnIntegral";
			string postData = JsonConvert.SerializeObject(request);
			string jstr = HttpUtility.Post(url, postData, 30000);
			ApiResponse<object> res = null;
			try
			{
				res = JsonConvert.DeserializeObject <ApiResponse<object>>(jstr);
			}
			catch 
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);
		}
		
		/// <summary>
		/// POSTs a YSPreConsumeCouponRequst and returns a YSConsumeCouponResult, the same type
		/// AfterConsumeCoupon returns.
		/// </summary>
		public YSConsumeCouponResult PreConsumeCoupon(YSPreConsumeCouponRequst request)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string url = baseAdd + "/posapi/Vip/PreConsumeCoupon";
			string postData = JsonConvert.SerializeObject(request);
			string jstr = HttpUtility.Post(url, postData, 30000);
			ApiResponse<YSConsumeCouponResult> res = null;
			try
			{
				res = JsonConvert.DeserializeObject <ApiResponse<YSConsumeCouponResult>>(jstr);
			}
			catch 
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);
		}
		
		/// <summary>
		/// POSTs a YSLockCouponRequst and returns the deduction object in Data.
		/// </summary>
		public YsCalcCouponDeductionMoney LockCoupon(YSLockCouponRequst request)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string url = baseAdd + "/posapi/Vip/LockCoupon";
			string postData = JsonConvert.SerializeObject(request);
			string jstr = HttpUtility.Post(url, postData, 30000);
			ApiResponse<YsCalcCouponDeductionMoney> res = null;
			try
			{
				res = JsonConvert.DeserializeObject <ApiResponse<YsCalcCouponDeductionMoney>>(jstr);
			}
			catch 
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);
		}
		
		/// <summary>
		/// POSTs a YSListCanUseCouponRequst and returns the list of usable coupons, or null when
		/// Data is null.
		/// </summary>
		public List<YsCanUseCoupon> ListCanUseCoupon(YSListCanUseCouponRequst request)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string url = baseAdd + "/posapi/Vip/ListCanUseCoupon";
			string postData = JsonConvert.SerializeObject(request);
			string jstr = HttpUtility.Post(url, postData, 30000);
			ApiResponse<List<YsCanUseCoupon>> res = null;
			try
			{
				res = JsonConvert.DeserializeObject <ApiResponse<List<YsCanUseCoupon>>>(jstr);
			}
			catch 
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);
		}
		
		/// <summary>
		/// POSTs a YSAfterConsumeCouponRequst and returns a YSConsumeCouponResult, the same type
		/// PreConsumeCoupon returns.
		/// </summary>
		public YSConsumeCouponResult AfterConsumeCoupon(YSAfterConsumeCouponRequst request)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string url = baseAdd + "/posapi/Vip/AfterConsumeCoupon";
			string postData = JsonConvert.SerializeObject(request);
			string jstr = HttpUtility.Post(url, postData, 30000);
			ApiResponse<YSConsumeCouponResult> res = null;
			try
			{
				res = JsonConvert.DeserializeObject <ApiResponse<YSConsumeCouponResult>>(jstr);
			}
			catch 
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);
		}
		
		/// <summary>
		/// POSTs a YSUploadOrderRequst and returns the untyped Data. UploadOrder2 takes the same
		/// type and differs only in path.
		/// </summary>
		public object UploadOrder(YSUploadOrderRequst request)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string url = baseAdd + "/posapi/Vip/UploadOrder";
			string postData = JsonConvert.SerializeObject(request);
			string jstr = HttpUtility.Post(url, postData, 30000);
			ApiResponse<object> res = null;
			try
			{
				res = JsonConvert.DeserializeObject <ApiResponse<object>>(jstr);
			}
			catch 
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);
		}
		
		/// <summary>
		/// Same request type and flow as UploadOrder, sent to the UploadOrder2 path.
		/// </summary>
		public object UploadOrder2(YSUploadOrderRequst request)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string url = baseAdd + "/posapi/Vip/UploadOrder2";
			string postData = JsonConvert.SerializeObject(request);
			string jstr = HttpUtility.Post(url, postData, 30000);
			ApiResponse<object> res = null;
			try
			{
				res = JsonConvert.DeserializeObject <ApiResponse<object>>(jstr);
			}
			catch 
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);
		}
		
		/// <summary>
		/// POSTs a YSUploadRefundOrderRequst and returns the untyped Data. UploadRefundOrder2
		/// differs only in path.
		/// </summary>
		public object UploadRefundOrder(YSUploadRefundOrderRequst request)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string url = baseAdd + "/posapi/Vip/UploadRefundOrder";
			string postData = JsonConvert.SerializeObject(request);
			string jstr = HttpUtility.Post(url, postData, 30000);
			ApiResponse<object> res = null;
			try
			{
				res = JsonConvert.DeserializeObject <ApiResponse<object>>(jstr);
			}
			catch 
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);
		}
		
		/// <summary>
		/// Same request type and flow as UploadRefundOrder, sent to the UploadRefundOrder2 path.
		/// </summary>
		public object UploadRefundOrder2(YSUploadRefundOrderRequst request)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string url = baseAdd + "/posapi/Vip/UploadRefundOrder2";
			string postData = JsonConvert.SerializeObject(request);
			string jstr = HttpUtility.Post(url, postData, 30000);
			ApiResponse<object> res = null;
			try
			{
				res = JsonConvert.DeserializeObject <ApiResponse<object>>(jstr);
			}
			catch 
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);
		}

		/// <summary>
		/// Sends the four values of YsLogion with loginKey added as the first pair. Returns a bool
		/// instead of text.
		/// </summary>
		public bool CheckYsLogion(string loginKey,string ID,string Name,string BranchId,string BranchName)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			// The signed text starts with loginKey. Moving it would make the signed text differ
			// from the query below.
			string sign = SignHelper.Sign(string.Format("loginKey={0}&ID={1}&Name={2}&BranchId={3}&BranchName={4}",loginKey,ID,Name,BranchId,BranchName));
			string url = string.Format("{0}/posapi/Vip/CheckYsLogion?loginKey={1}&ID={2}&Name={3}&BranchId={4}&BranchName={5}&sign={6}", 
							baseAdd,loginKey,ID,Name,BranchId,BranchName,sign);
			string jstr = HttpUtility.Get(url, 30000); 
			ApiResponse<bool> res = null;
			try
			{
				JsonSerializerSettings jsetting = new JsonSerializerSettings();
				jsetting.NullValueHandling = NullValueHandling.Include;
				jsetting.FloatParseHandling=FloatParseHandling.Decimal;
				res = JsonConvert.DeserializeObject<ApiResponse<bool>>(jstr,jsetting);
			}
			catch
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);

		}

		/// <summary>
		/// POSTs a YSQueryPlusTypeListRequest and returns the type list object in Data.
		/// </summary>
		public YSQueryPlusTypeList QueryPlusTypeList(YSQueryPlusTypeListRequest request)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string url = baseAdd + "/posapi/Vip/QueryPlusTypeList";
			string postData = JsonConvert.SerializeObject(request);
			string jstr = HttpUtility.Post(url, postData, 30000);
			ApiResponse<YSQueryPlusTypeList> res = null;
			try
			{
				res = JsonConvert.DeserializeObject <ApiResponse<YSQueryPlusTypeList>>(jstr);
			}
			catch 
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);
		}
		
		/// <summary>
		/// POSTs a YSOtherPayPlusMemberRequest and returns the bool Data.
		/// </summary>
		public bool OtherPayPlusMember(YSOtherPayPlusMemberRequest request)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string url = baseAdd + "/posapi/Vip/OtherPayPlusMember";
			string postData = JsonConvert.SerializeObject(request);
			string jstr = HttpUtility.Post(url, postData, 30000);
			ApiResponse<bool> res = null;
			try
			{
				res = JsonConvert.DeserializeObject <ApiResponse<bool>>(jstr);
			}
			catch 
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);
		}
		
		/// <summary>
		/// POSTs a YSThirdPayPlusMemberRequest and returns the bool Data. It follows the same flow
		/// as OtherPayPlusMember with a different request type and path.
		/// </summary>
		public bool ThirdPayPlusMember(YSThirdPayPlusMemberRequest request)
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string url = baseAdd + "/posapi/Vip/ThirdPayPlusMember";
			string postData = JsonConvert.SerializeObject(request);
			string jstr = HttpUtility.Post(url, postData, 30000);
			ApiResponse<bool> res = null;
			try
			{
				res = JsonConvert.DeserializeObject <ApiResponse<bool>>(jstr);
			}
			catch 
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);
		}

		/// <summary>
		/// Has no parameters and signs empty text, as GetRandomSn does. The query starts
		/// "?&amp;sign=", and the text in Data is returned.
		/// </summary>
		public string GetYsApiServiceURI()
		{
			string baseAdd = ClientGlobal.BaseAddress;
			string sign = SignHelper.Sign(string.Format(""));
			string url = string.Format("{0}/posapi/Vip/GetYsApiServiceURI?&sign={1}", 
							baseAdd,sign);
			string jstr = HttpUtility.Get(url, 30000); 
			ApiResponse<string> res = null;
			try
			{
				JsonSerializerSettings jsetting = new JsonSerializerSettings();
				jsetting.NullValueHandling = NullValueHandling.Include;
				jsetting.FloatParseHandling=FloatParseHandling.Decimal;
				res = JsonConvert.DeserializeObject<ApiResponse<string>>(jstr,jsetting);
			}
			catch
			{
				throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, jstr));
			}
			if (res.Code == (int)VelleVel.OpenApiStateEnum.Success)
			{
				return res.Data;
			}
			throw ApiClientTool.ThrowException(res.Code, res.Message);

		}
	}
}
