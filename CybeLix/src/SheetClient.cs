/*
 * Wraps the server's /posapi/Sheet endpoints as blocking client calls for sheets such as
 * stock-taking, deliveries, transfers, price adjustments, BOM lookups and sales tickets. Lookups
 * send their arguments as a GET query that ends in a sign value, which SignHelper computes over
 * the same name=value pairs. Save-and-approve calls and a few list queries instead POST the
 * request object serialized as JSON, with no sign. Every method reads ClientGlobal.BaseAddress at
 * call time and parses the reply into an ApiResponse<T> envelope. It returns Data when Code equals
 * the Success state and otherwise throws what ApiClientTool.ThrowException builds; the class holds
 * no fields, so calls need no particular order.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;

namespace CybeLix
{
    /// <summary>
    /// Has no fields and no constructor of its own, so any instance behaves the same as any other;
    /// all per-call input comes from the method arguments and ClientGlobal.BaseAddress.
    /// </summary>
    public class SheetClient
    {
        /// <summary>
        /// 获取询价单模板基本信息
        /// </summary>
        /// <param name="flowId">流水号</param>
        /// <returns></returns>
        public SyncListResponse<EnquiryTemplateEntity> GetEnquiryTemplateEntity(int flowId)
        {
            // The base address is read on every call rather than cached, so a change to
            // ClientGlobal.BaseAddress takes effect on the next request. The path is appended with
            // a leading slash, so a base that already ends in a slash produces a double slash
            // before posapi.
            string BaseAddress = ClientGlobal.BaseAddress;
            // p1 is formatted in front of the first name=value pair of the signed text; every GET
            // method in this class declares and uses it the same way.
            string p1 = "";
            // The names and their order mirror the query string built below; with flowId 42 the
            // signed text reads flowId=42. A change to one string has to be made to the other, or
            // the sign no longer covers the text the query carries.
            string paramStr = string.Format("{0}flowId={1}", p1, flowId);
            // Only the parameter text is signed; the base address and the endpoint path are not
            // part of the input to SignHelper.Sign.
            string sign = SignHelper.Sign(paramStr);
            // The int is written into the query as is, and sign is appended as the last parameter,
            // after every signed pair.
            string url = string.Format("{0}/posapi/Sheet/GetEnquiryTemplateEntity?flowId={1}&sign={2}",
                BaseAddress, flowId, sign);
            // The raw body is kept in res so that the parse-error message below can quote it word
            // for word.
            string res = HttpUtility.Get(url);
            // Starts as null so it is definitely assigned before the try; after a successful parse
            // it holds the envelope with Code, Message and Data.
            ApiResponse<SyncListResponse<EnquiryTemplateEntity>> responseModel = null;
            try
            {
                // NullValueHandling.Ignore skips JSON nulls, so members keep their defaults
                // instead of being assigned null. FloatParseHandling.Decimal makes fractional
                // numbers read without a declared numeric type, such as DataTable cells, come in
                // as decimal.
                responseModel = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<SyncListResponse<EnquiryTemplateEntity>>>(res, new Newtonsoft.Json.JsonSerializerSettings()
                {
                    NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore,
                    FloatParseHandling = Newtonsoft.Json.FloatParseHandling.Decimal
                });
            }
            catch
            {
                // Any deserialization failure is replaced by a plain Exception whose message
                // quotes both the request URL and the raw body; the original exception is not
                // attached as InnerException.
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, res));
            }
            // Code is compared as an int against the cast enum member, so any other value,
            // including codes the enum does not define, goes to the else branch.
            if (responseModel.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // Data is a SyncListResponse<EnquiryTemplateEntity>; a null or missing Data in the
                // JSON is returned to the caller as null.
                return responseModel.Data;
            }
            else
            {
                // ThrowException returns an exception object built from the server's Code and
                // Message, and the throw here raises it, so callers see the server's reason rather
                // than a parse error.
                throw ApiClientTool.ThrowException(responseModel.Code, responseModel.Message);
            }
        }


        /// <summary>
        /// 获取单据编号
        /// </summary>
        /// <param name="sheetType">单据类型</param>
        /// <param name="operBranchId">操作员门店编号</param>
        /// <returns></returns>
        public string GetSheetNo(string sheetType, string operBranchId)
        {
            string BaseAddress = ClientGlobal.BaseAddress;
            string p1 = "";
            // With sheetType PI and operBranchId 0001, the signed text becomes
            // sheetType=PI&operBranchId=0001, and the query below carries the same two pairs
            // followed by &sign=.
            string paramStr = string.Format("{0}sheetType={1}&operBranchId={2}", p1, sheetType, operBranchId);
            string sign = SignHelper.Sign(paramStr);
            // Neither value is escaped, so each reaches the server exactly as the caller wrote it,
            // matching the unescaped values in the signed text.
            string url = string.Format("{0}/posapi/Sheet/GetSheetNo?sheetType={1}&operBranchId={2}&sign={3}",
                BaseAddress, sheetType, operBranchId, sign);
            string res = HttpUtility.Get(url);
            // The new sheet number arrives as a plain JSON string in Data.
            ApiResponse<String> responseModel = null;
            try
            {
                // Because nulls are ignored, a null Data leaves the string null, so callers
                // receive null rather than an empty string.
                responseModel = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<String>>(res, new Newtonsoft.Json.JsonSerializerSettings()
                {
                    NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore,
                    FloatParseHandling = Newtonsoft.Json.FloatParseHandling.Decimal
                });
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, res));
            }
            if (responseModel.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // The number is returned as the server sent it; no format check or trimming is
                // done here.
                return responseModel.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(responseModel.Code, responseModel.Message);
            }
        }


        /// <summary>
        /// 获取批次列表
        /// </summary>
        /// <param name="operId">操作员Id</param>
        /// <param name="beginDate">开始日期</param>
        /// <param name="endDate">结束日期</param>
        /// <param name="branchId">门店编号</param>
        /// <param name="sheetType">单据类型</param>
        /// <returns></returns>
        public DataTable GetBatchListByParam(string operId, string beginDate, string endDate, string branchId, string sheetType)
        {
            string BaseAddress = ClientGlobal.BaseAddress;
            string p1 = "";
            // Five pairs in the fixed order operId, beginDate, endDate, branchId, sheetType. The
            // dates are whatever strings the caller passes; no date formatting happens in this
            // method.
            string paramStr = string.Format("{0}operId={1}&beginDate={2}&endDate={3}&branchId={4}&sheetType={5}", p1, operId, beginDate, endDate, branchId, sheetType);
            string sign = SignHelper.Sign(paramStr);
            // Slots {1} to {5} follow the same order as the signed text, and {6} is the sign, so
            // the sign stays the final query parameter.
            string url = string.Format("{0}/posapi/Sheet/GetBatchListByParam?operId={1}&beginDate={2}&endDate={3}&branchId={4}&sheetType={5}&sign={6}",
                BaseAddress, operId, beginDate, endDate, branchId, sheetType, sign);
            string res = HttpUtility.Get(url);
            // Data is filled into a DataTable by Newtonsoft's DataTable converter, which takes the
            // column types from the values in the first row it reads.
            ApiResponse<DataTable> responseModel = null;
            try
            {
                // Under these settings a fractional first-row value such as 12.5 creates a decimal
                // column, while a whole number such as 12 creates an Int64 column.
                responseModel = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<DataTable>>(res, new Newtonsoft.Json.JsonSerializerSettings()
                {
                    NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore,
                    FloatParseHandling = Newtonsoft.Json.FloatParseHandling.Decimal
                });
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, res));
            }
            if (responseModel.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // A JSON null Data is returned as null, not as an empty table, so callers that
                // iterate rows need to check for it.
                return responseModel.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(responseModel.Code, responseModel.Message);
            }
        }

        /// <summary>
        /// 根据盘点单Id判定是否已审核
        /// </summary>
        /// <param name="id">盘点单编号</param>
        /// <returns></returns>
        public bool IsApproveStockTaking(string id)
        {
            string BaseAddress = ClientGlobal.BaseAddress;
            string p1 = "";
            // id is the only signed pair; for an id of ST001 the signed text is id=ST001.
            string paramStr = string.Format("{0}id={1}", p1, id);
            string sign = SignHelper.Sign(paramStr);
            string url = string.Format("{0}/posapi/Sheet/IsApproveStockTaking?id={1}&sign={2}",
                BaseAddress, id, sign);
            string res = HttpUtility.Get(url);
            // Boolean is System.Boolean, the same type that other methods here spell as bool.
            ApiResponse<Boolean> responseModel = null;
            try
            {
                // With nulls ignored, a JSON null in Data leaves the bool at its default of false,
                // so the method returns false instead of failing inside the parse.
                responseModel = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<Boolean>>(res, new Newtonsoft.Json.JsonSerializerSettings()
                {
                    NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore,
                    FloatParseHandling = Newtonsoft.Json.FloatParseHandling.Decimal
                });
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, res));
            }
            if (responseModel.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // Both true and false come back through Data; only a non-Success Code raises an
                // exception.
                return responseModel.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(responseModel.Code, responseModel.Message);
            }
        }

        /// <summary>
        /// 保存并审核盘点单
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public bool SaveAndApproveStockTaking(SaveAndApproveStockTakingRequest request)
        {
            string BaseAddress = ClientGlobal.BaseAddress;
            // No query string and no sign are added to POST calls; the serialized request object
            // is the whole payload.
            string url = BaseAddress + "/posapi/Sheet/SaveAndApproveStockTaking";
            // SerializeObject runs with default settings, so null members of the request are
            // written as JSON nulls and the text is not indented.
            string reqSer = Newtonsoft.Json.JsonConvert.SerializeObject(request);
            // The JSON text is passed to HttpUtility.Post as the body, and the reply body comes
            // back in res.
            string res = HttpUtility.Post(url, reqSer);
            ApiResponse<Boolean> responseModel = null;
            try
            {
                // Unlike the GET methods, this parse uses default settings. A JSON null in the
                // bool Data is therefore not skipped; Newtonsoft reports it as a conversion error,
                // which the catch below turns into the parse-error exception.
                responseModel = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<Boolean>>(res);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, res));
            }
            if (responseModel.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // A Success Code with Data false is returned as false, not thrown, so callers must
                // check the bool as well as catch exceptions.
                return responseModel.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(responseModel.Code, responseModel.Message);
            }
        }

        /// <summary>
        /// 保存并审核简易盘点单
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public bool SaveAndApproveBriefStockTaking(SaveAndApproveBriefStockTakingRequest request)
        {
            string BaseAddress = ClientGlobal.BaseAddress;
            // Posts to the brief stock-taking endpoint; SaveAndApproveClearOutStockTaking sends
            // the same request class to a different path.
            string url = BaseAddress + "/posapi/Sheet/SaveAndApproveBriefStockTaking";
            // The request is serialized as is; this method performs no validation of its members
            // before sending.
            string reqSer = Newtonsoft.Json.JsonConvert.SerializeObject(request);
            string res = HttpUtility.Post(url, reqSer);
            ApiResponse<Boolean> responseModel = null;
            try
            {
                // Default settings apply here too, so fractional numbers follow Newtonsoft's
                // default double handling.
                responseModel = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<Boolean>>(res);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, res));
            }
            if (responseModel.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // The returned bool is taken straight from Data, with no further interpretation.
                return responseModel.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(responseModel.Code, responseModel.Message);
            }
        }


        /// <summary>
        /// 保存并审核清仓盘点单
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public bool SaveAndApproveClearOutStockTaking(SaveAndApproveBriefStockTakingRequest request)
        {
            string BaseAddress = ClientGlobal.BaseAddress;
            // Only this path differs from SaveAndApproveBriefStockTaking; the argument is the same
            // SaveAndApproveBriefStockTakingRequest class, serialized the same way.
            string url = BaseAddress + "/posapi/Sheet/SaveAndApproveClearOutStockTaking";
            string reqSer = Newtonsoft.Json.JsonConvert.SerializeObject(request);
            // The body is the JSON of the brief-stock-taking request object; nothing specific to
            // clear-out is added on the client side.
            string res = HttpUtility.Post(url, reqSer);
            ApiResponse<Boolean> responseModel = null;
            try
            {
                responseModel = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<Boolean>>(res);
            }
            catch
            {
                // The message carries this method's own URL, so a parse failure can be told apart
                // from one in the brief variant by the path it quotes.
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, res));
            }
            if (responseModel.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                return responseModel.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(responseModel.Code, responseModel.Message);
            }
        }

        /// <summary>
        /// 获取询价单模板列表
        /// </summary>
        /// <param name="templateId">询价单模板编号</param>
        /// <param name="templateName">询价单模板名称</param>
        /// <param name="branchId">门店ID</param>
        /// <returns></returns>
        public DataTable GetEnquiryTemplate(string templateId, string templateName, string branchId)
        {
            string BaseAddress = ClientGlobal.BaseAddress;
            string p1 = "";
            // The signed text uses the raw templateId and templateName, while the query below
            // carries escaped forms. For a templateName of A&B, the signed pair is
            // templateName=A&B but the query carries templateName=A%26B.
            string paramStr = string.Format("{0}templateId={1}&templateName={2}&branchId={3}", p1, templateId, templateName, branchId);
            string sign = SignHelper.Sign(paramStr);
            // Uri.EscapeDataString throws on null, hence the ?? "" fallbacks. string.Format above
            // already renders a null argument as empty, so a null name gives templateName= in both
            // strings. branchId is inserted without escaping.
            string url = string.Format("{0}/posapi/Sheet/GetEnquiryTemplate?templateId={1}&templateName={2}&branchId={3}&sign={4}",
                BaseAddress, Uri.EscapeDataString(templateId ?? ""), Uri.EscapeDataString(templateName ?? ""), branchId, sign);
            string res = HttpUtility.Get(url);
            ApiResponse<DataTable> responseModel = null;
            try
            {
                // The template list comes back as a DataTable, with decimal columns for fractional
                // values under the Decimal float setting.
                responseModel = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<DataTable>>(res, new Newtonsoft.Json.JsonSerializerSettings()
                {
                    NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore,
                    FloatParseHandling = Newtonsoft.Json.FloatParseHandling.Decimal
                });
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, res));
            }
            if (responseModel.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // A JSON null Data is returned as null rather than as an empty table.
                return responseModel.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(responseModel.Code, responseModel.Message);
            }
        }

        /// <summary>
        /// 保存并审核询价单
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public bool SaveAndApproveEnquiryRequest(SaveAndApproveEnquiryRequestRequest request)
        {
            string BaseAddress = ClientGlobal.BaseAddress;
            // Posts the enquiry request object as JSON; the server's verdict comes back as a bool.
            string url = BaseAddress + "/posapi/Sheet/SaveAndApproveEnquiryRequest";
            string reqSer = Newtonsoft.Json.JsonConvert.SerializeObject(request);
            string res = HttpUtility.Post(url, reqSer);
            ApiResponse<Boolean> responseModel = null;
            try
            {
                // Parsed with default settings, so a JSON null for the bool Data is reported as a
                // conversion error and surfaces as the parse-error exception rather than as false.
                responseModel = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<Boolean>>(res);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, res));
            }
            if (responseModel.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // The bool is returned as received; a false result is not turned into an
                // exception.
                return responseModel.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(responseModel.Code, responseModel.Message);
            }
        }

        /// <summary>
        /// 检测批次是否有效
        /// </summary>
        /// <param name="batchId"></param>
        /// <returns></returns>
        public bool IsEffectiveBatch(string batchId)
        {
            string BaseAddress = ClientGlobal.BaseAddress;
            string p1 = "";
            // A single signed pair; a batchId of B100 gives the signed text batchId=B100 and the
            // query batchId=B100&sign=.
            string paramStr = string.Format("{0}batchId={1}", p1, batchId);
            string sign = SignHelper.Sign(paramStr);
            // batchId is not escaped, so the value is sent exactly as passed.
            string url = string.Format("{0}/posapi/Sheet/IsEffectiveBatch?batchId={1}&sign={2}",
                BaseAddress, batchId, sign);
            string res = HttpUtility.Get(url);
            ApiResponse<Boolean> responseModel = null;
            try
            {
                responseModel = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<Boolean>>(res, new Newtonsoft.Json.JsonSerializerSettings()
                {
                    NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore,
                    FloatParseHandling = Newtonsoft.Json.FloatParseHandling.Decimal
                });
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, res));
            }
            if (responseModel.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // True and false both reach the caller; only a non-Success Code becomes an
                // exception.
                return responseModel.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(responseModel.Code, responseModel.Message);
            }
        }


        /// <summary>
        /// 加入商品后，对批次信息进行验证
        /// </summary>
        /// <param name="batchId"></param>
        /// <param name="ItemId"></param>
        /// <returns></returns>
        public bool OnAddItemValidationeBatch(string batchId, string ItemId)
        {
            string BaseAddress = ClientGlobal.BaseAddress;
            string p1 = "";
            string paramStr = string.Format("{0}batchId={1}&ItemId={2}", p1, batchId, ItemId);
            string sign = SignHelper.Sign(paramStr);
            // Order in the query is batchId, ItemId, sign, the same pair order as the signed text.
            string url = string.Format("{0}/posapi/Sheet/OnAddItemValidationeBatch?batchId={1}&ItemId={2}&sign={3}",
                BaseAddress, batchId, ItemId, sign);
            string res = HttpUtility.Get(url);
            ApiResponse<Boolean> responseModel = null;
            try
            {
                // A JSON null Data is skipped under these settings and leaves the result false.
                responseModel = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<Boolean>>(res, new Newtonsoft.Json.JsonSerializerSettings()
                {
                    NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore,
                    FloatParseHandling = Newtonsoft.Json.FloatParseHandling.Decimal
                });
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, res));
            }
            if (responseModel.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // The validation result is the bool in Data; any failure reason travels only
                // through a non-Success Code and its Message.
                return responseModel.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(responseModel.Code, responseModel.Message);
            }
        }

        /// <summary> 
        /// 添加清仓盘点商品时的验证
        /// </summary>
        /// <param name="ItemId"></param>
        /// <returns></returns>
        public bool OnAddItemValidationeBrefStock(string ItemId)
        {
            string BaseAddress = ClientGlobal.BaseAddress;
            string p1 = "";
            // The only signed pair is ItemId, with the same capitalisation as in the query below.
            string paramStr = string.Format("{0}ItemId={1}", p1, ItemId);
            string sign = SignHelper.Sign(paramStr);
            // The endpoint path is written here exactly as in the method name; the path and the
            // signed text are independent strings.
            string url = string.Format("{0}/posapi/Sheet/OnAddItemValidationeBrefStock?ItemId={1}&sign={2}",
                BaseAddress, ItemId, sign);
            string res = HttpUtility.Get(url);
            ApiResponse<Boolean> responseModel = null;
            try
            {
                // Ignored nulls mean a null Data gives false rather than a parse failure.
                responseModel = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<Boolean>>(res, new Newtonsoft.Json.JsonSerializerSettings()
                {
                    NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore,
                    FloatParseHandling = Newtonsoft.Json.FloatParseHandling.Decimal
                });
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, res));
            }
            if (responseModel.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // The bool is returned unchanged from the envelope.
                return responseModel.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(responseModel.Code, responseModel.Message);
            }
        }

        /// <summary>
        /// 获取单据表
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public DataTable GetVoucherTable(Dictionary<string, string> request)
        {
            string BaseAddress = ClientGlobal.BaseAddress;
            // Posts to GetVoucherTable; the filter criteria travel only in the JSON body, not in
            // the URL.
            string url = BaseAddress + "/posapi/Sheet/GetVoucherTable";
            // A Dictionary<string,string> serializes as one flat JSON object with one property per
            // key: an empty dictionary becomes {}, and a null argument becomes the text null.
            string reqSer = Newtonsoft.Json.JsonConvert.SerializeObject(request);
            string res = HttpUtility.Post(url, reqSer);
            ApiResponse<DataTable> responseModel = null;
            try
            {
                // Parsed without the Decimal float setting, so fractional columns in the returned
                // table are created as Double, unlike the tables from the GET-based queries in
                // this class.
                responseModel = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<DataTable>>(res);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, res));
            }
            if (responseModel.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // A JSON null Data is returned as null rather than as an empty table.
                return responseModel.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(responseModel.Code, responseModel.Message);
            }
        }

        /// <summary>
        /// 加工单保存并审核
        /// </summary>
        /// <returns></returns>
        public string SaveAndApproveProcessing(ProcessingEntity request)
        {
            string BaseAddress = ClientGlobal.BaseAddress;
            // Posts the processing entity as JSON to the save-and-approve endpoint for processing
            // sheets.
            string url = BaseAddress + "/posapi/Sheet/SaveAndApproveProcessing";
            string reqSer = Newtonsoft.Json.JsonConvert.SerializeObject(request);
            string res = HttpUtility.Post(url, reqSer);
            // Data is a string here, unlike the bool returned by most other save-and-approve calls
            // in this class.
            ApiResponse<string> responseModel = null;
            try
            {
                // Default settings apply; a JSON null for a string Data is simply read as null.
                responseModel = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<string>>(res);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, res));
            }
            if (responseModel.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // The string is returned as the server sent it, including null.
                return responseModel.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(responseModel.Code, responseModel.Message);
            }
        }


        /// <summary>
        /// 门店收货单保存并审核
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public bool SaveAndApproveDeliveryReceiving(SaveAndApproveDeliveryReceivingRequest request)
        {
            string BaseAddress = ClientGlobal.BaseAddress;
            // Posts the delivery-receiving request as JSON; no signing is applied to POST calls.
            string url = BaseAddress + "/posapi/Sheet/SaveAndApproveDeliveryReceiving";
            string reqSer = Newtonsoft.Json.JsonConvert.SerializeObject(request);
            string res = HttpUtility.Post(url, reqSer);
            ApiResponse<Boolean> responseModel = null;
            try
            {
                // Default settings: a JSON null for the bool Data is reported as a conversion
                // error and ends in the parse-error exception below.
                responseModel = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<Boolean>>(res);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, res));
            }
            if (responseModel.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // A false Data with a Success Code is returned as false.
                return responseModel.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(responseModel.Code, responseModel.Message);
            }
        }

        /// <summary>
        /// 验证单据是否被引用
        /// </summary>
        /// <param name="voucherId"></param>
        /// <returns></returns>
        public string VoucherHasUsed(string voucherId)
        {
            string BaseAddress = ClientGlobal.BaseAddress;
            string p1 = "";
            // The single signed pair is voucherId, in lower camel case as in the query below.
            string paramStr = string.Format("{0}voucherId={1}", p1, voucherId);
            string sign = SignHelper.Sign(paramStr);
            string url = string.Format("{0}/posapi/Sheet/VoucherHasUsed?voucherId={1}&sign={2}",
                BaseAddress, voucherId, sign);
            string res = HttpUtility.Get(url);
            // The result is a string rather than a bool; its content is whatever the server puts
            // in Data.
            ApiResponse<String> responseModel = null;
            try
            {
                // With nulls ignored, a null Data leaves the returned string null.
                responseModel = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<String>>(res, new Newtonsoft.Json.JsonSerializerSettings()
                {
                    NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore,
                    FloatParseHandling = Newtonsoft.Json.FloatParseHandling.Decimal
                });
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, res));
            }
            if (responseModel.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // Callers get the raw string; this method does not interpret it.
                return responseModel.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(responseModel.Code, responseModel.Message);
            }
        }


        /// <summary>
        /// 供应商配送收货保存并审核
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public bool SaveAndApproveSupplierDeliveryReceiving(SaveAndApproveSupplierDeliveryReceivingRequest request)
        {
            string BaseAddress = ClientGlobal.BaseAddress;
            // Same flow as SaveAndApproveDeliveryReceiving but with its own request type and
            // endpoint path.
            string url = BaseAddress + "/posapi/Sheet/SaveAndApproveSupplierDeliveryReceiving";
            // The supplier-delivery request is serialized with default settings, so its null
            // members are sent as JSON nulls.
            string reqSer = Newtonsoft.Json.JsonConvert.SerializeObject(request);
            string res = HttpUtility.Post(url, reqSer);
            ApiResponse<Boolean> responseModel = null;
            try
            {
                responseModel = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<Boolean>>(res);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, res));
            }
            if (responseModel.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // The server's bool is passed straight through.
                return responseModel.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(responseModel.Code, responseModel.Message);
            }
        }

        /// <summary>
        /// 获取批次库存列表
        /// </summary>
        /// <param name="SheetType"></param>
        /// <param name="BranchId"></param>
        /// <param name="ItemId"></param>
        /// <param name="SupplierId"></param>
        /// <param name="SheetId"></param>
        /// <param name="voucherId"></param>
        /// <returns></returns>
        public DataTable GetBatchStockList(string SheetType, string BranchId, string ItemId, string SupplierId, string SheetId, string voucherId)
        {
            string BaseAddress = ClientGlobal.BaseAddress;
            string p1 = "";
            // The signed text has six pairs after p1: SheetType, BranchId, ItemId, SupplierId,
            // SheetId and voucherId. Names are case-sensitive text, so voucherId stays lower camel
            // case while the other five start with a capital letter.
            string paramStr = string.Format("{0}SheetType={1}&BranchId={2}&ItemId={3}&SupplierId={4}&SheetId={5}&voucherId={6}", p1, SheetType, BranchId, ItemId, SupplierId, SheetId, voucherId);
            string sign = SignHelper.Sign(paramStr);
            // {1} to {6} repeat the signed values in order and {7} is the sign; none of the six
            // values is escaped.
            string url = string.Format("{0}/posapi/Sheet/GetBatchStockList?SheetType={1}&BranchId={2}&ItemId={3}&SupplierId={4}&SheetId={5}&voucherId={6}&sign={7}",
                BaseAddress, SheetType, BranchId, ItemId, SupplierId, SheetId, voucherId, sign);
            string res = HttpUtility.Get(url);
            ApiResponse<DataTable> responseModel = null;
            try
            {
                // Column types come from the first row: a fractional quantity there makes a
                // decimal column under these settings.
                responseModel = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<DataTable>>(res, new Newtonsoft.Json.JsonSerializerSettings()
                {
                    NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore,
                    FloatParseHandling = Newtonsoft.Json.FloatParseHandling.Decimal
                });
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, res));
            }
            if (responseModel.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // A JSON null Data gives null rather than an empty table.
                return responseModel.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(responseModel.Code, responseModel.Message);
            }
        }


        /// <summary>
        /// 获取商品库存信息
        /// </summary>
        /// <param name="itemId"></param>
        /// <param name="branchId"></param>
        /// <returns></returns>
        public DataTable GetItemStockInfo(string itemId, string branchId)
        {
            string BaseAddress = ClientGlobal.BaseAddress;
            string p1 = "";
            // Two signed pairs; for itemId 1001 and branchId 01 the signed text is
            // itemId=1001&branchId=01.
            string paramStr = string.Format("{0}itemId={1}&branchId={2}", p1, itemId, branchId);
            string sign = SignHelper.Sign(paramStr);
            // The query repeats the two pairs in the same order before the sign.
            string url = string.Format("{0}/posapi/Sheet/GetItemStockInfo?itemId={1}&branchId={2}&sign={3}",
                BaseAddress, itemId, branchId, sign);
            string res = HttpUtility.Get(url);
            ApiResponse<DataTable> responseModel = null;
            try
            {
                // Stock figures with fractions become decimal columns because of the Decimal float
                // setting.
                responseModel = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<DataTable>>(res, new Newtonsoft.Json.JsonSerializerSettings()
                {
                    NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore,
                    FloatParseHandling = Newtonsoft.Json.FloatParseHandling.Decimal
                });
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, res));
            }
            if (responseModel.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // Returned as received; a JSON null Data gives null.
                return responseModel.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(responseModel.Code, responseModel.Message);
            }
        }

        /// <summary>
        /// 删除商品数据
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public string RemoveItemList(ItemStatus request)
        {
            string BaseAddress = ClientGlobal.BaseAddress;
            // Posts the ItemStatus object as JSON to the RemoveItemList endpoint.
            string url = BaseAddress + "/posapi/Sheet/RemoveItemList";
            // Default serialization: members of the request that are null are sent as JSON nulls,
            // not omitted.
            string reqSer = Newtonsoft.Json.JsonConvert.SerializeObject(request);
            string res = HttpUtility.Post(url, reqSer);
            ApiResponse<string> responseModel = null;
            try
            {
                // The string Data is read with default settings, where a JSON null simply gives
                // null.
                responseModel = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<string>>(res);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, res));
            }
            if (responseModel.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // The returned string is whatever the server places in Data; it is not checked
                // here.
                return responseModel.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(responseModel.Code, responseModel.Message);
            }
        }

        /// <summary>
        /// 验证商品进价
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public string ValidateCostPrice(BranchItemCost request)
        {
            string BaseAddress = ClientGlobal.BaseAddress;
            // Posts the BranchItemCost object; the validation answer comes back as a string, not a
            // bool.
            string url = BaseAddress + "/posapi/Sheet/ValidateCostPrice";
            // The request is serialized whole, with no signing and no query parameters.
            string reqSer = Newtonsoft.Json.JsonConvert.SerializeObject(request);
            string res = HttpUtility.Post(url, reqSer);
            ApiResponse<string> responseModel = null;
            try
            {
                responseModel = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<string>>(res);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, res));
            }
            if (responseModel.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // The string is passed through without interpretation, and null is possible.
                return responseModel.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(responseModel.Code, responseModel.Message);
            }
        }

        /// <summary>
        /// 退供应商出库单保存并审核
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public bool SaveAndApproveSupplierDeliveryReturning(SaveAndApproveSupplierDeliveryReturningRequest request)
        {
            string BaseAddress = ClientGlobal.BaseAddress;
            // Posts the supplier-returning request as JSON; bool is used for the result type here,
            // the same type as Boolean elsewhere.
            string url = BaseAddress + "/posapi/Sheet/SaveAndApproveSupplierDeliveryReturning";
            string reqSer = Newtonsoft.Json.JsonConvert.SerializeObject(request);
            string res = HttpUtility.Post(url, reqSer);
            ApiResponse<bool> responseModel = null;
            try
            {
                // Default settings, so a JSON null for the bool Data is reported as a conversion
                // error and becomes the parse-error exception.
                responseModel = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<bool>>(res);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, res));
            }
            if (responseModel.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // True or false is returned as sent; only a non-Success Code throws.
                return responseModel.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(responseModel.Code, responseModel.Message);
            }
        }

        /// <summary>
        /// 内部调拨单保存并审核
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public bool SaveAndApproveTransferInternal(SaveAndApproveTransferInternaRequest request)
        {
            string BaseAddress = ClientGlobal.BaseAddress;
            // The argument type is SaveAndApproveTransferInternaRequest, serialized as is to the
            // internal-transfer endpoint.
            string url = BaseAddress + "/posapi/Sheet/SaveAndApproveTransferInternal";
            string reqSer = Newtonsoft.Json.JsonConvert.SerializeObject(request);
            string res = HttpUtility.Post(url, reqSer);
            ApiResponse<Boolean> responseModel = null;
            try
            {
                // Parsed with default settings, like every other POST call in this class.
                responseModel = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<Boolean>>(res);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, res));
            }
            if (responseModel.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // The result bool is returned unchanged.
                return responseModel.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(responseModel.Code, responseModel.Message);
            }
        }


        /// <summary>
        /// 退货单保存并审核
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public bool SaveAndApproveDeliveryReturning(SaveAndApproveDeliveryReturningRequest request)
        {
            string BaseAddress = ClientGlobal.BaseAddress;
            // Posts the delivery-returning request as JSON to its own endpoint.
            string url = BaseAddress + "/posapi/Sheet/SaveAndApproveDeliveryReturning";
            string reqSer = Newtonsoft.Json.JsonConvert.SerializeObject(request);
            string res = HttpUtility.Post(url, reqSer);
            ApiResponse<bool> responseModel = null;
            try
            {
                // A JSON null Data is not skipped under the default settings used here.
                responseModel = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<bool>>(res);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, res));
            }
            if (responseModel.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // The bool result is returned; failure reasons come only through the exception
                // path.
                return responseModel.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(responseModel.Code, responseModel.Message);
            }
        }


        /// <summary>
        /// 调出单保存并审核
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public bool SaveAndApproveTransferOut(SaveAndApproveTransferOutRequest request)
        {
            string BaseAddress = ClientGlobal.BaseAddress;
            // Transfer-out sheets use their own request class and endpoint; the flow is the same
            // as the other save-and-approve posts.
            string url = BaseAddress + "/posapi/Sheet/SaveAndApproveTransferOut";
            string reqSer = Newtonsoft.Json.JsonConvert.SerializeObject(request);
            string res = HttpUtility.Post(url, reqSer);
            ApiResponse<Boolean> responseModel = null;
            try
            {
                // Default settings: fractional numbers follow the default double handling, which
                // has no effect on a bool result.
                responseModel = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<Boolean>>(res);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, res));
            }
            if (responseModel.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // Returned as received from the envelope.
                return responseModel.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(responseModel.Code, responseModel.Message);
            }
        }

        /// <summary>
        /// 调入单保存并审核
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public bool SaveAndApproveTransferIn(SaveAndApproveTransferInRequest request)
        {
            string BaseAddress = ClientGlobal.BaseAddress;
            // Transfer-in posts the same way as transfer-out but to a separate path with its own
            // request type.
            string url = BaseAddress + "/posapi/Sheet/SaveAndApproveTransferIn";
            string reqSer = Newtonsoft.Json.JsonConvert.SerializeObject(request);
            string res = HttpUtility.Post(url, reqSer);
            ApiResponse<Boolean> responseModel = null;
            try
            {
                // The reply must be an ApiResponse<Boolean> envelope; any other shape ends in the
                // parse-error exception.
                responseModel = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<Boolean>>(res);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, res));
            }
            if (responseModel.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // The bool in Data is returned as is.
                return responseModel.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(responseModel.Code, responseModel.Message);
            }
        }

        /// <summary>
        /// 库存调整单保存并审核
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public bool SaveAndApproveStockAdjust(SaveAndApproveStockAdjustRequest request)
        {
            string BaseAddress = ClientGlobal.BaseAddress;
            // Posts the stock-adjust request serialized with default settings.
            string url = BaseAddress + "/posapi/Sheet/SaveAndApproveStockAdjust";
            string reqSer = Newtonsoft.Json.JsonConvert.SerializeObject(request);
            string res = HttpUtility.Post(url, reqSer);
            ApiResponse<Boolean> responseModel = null;
            try
            {
                // A JSON null for Data raises a conversion error here and is rethrown as the
                // parse-error exception.
                responseModel = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<Boolean>>(res);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, res));
            }
            if (responseModel.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // True or false is passed straight to the caller.
                return responseModel.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(responseModel.Code, responseModel.Message);
            }
        }

        /// <summary>
        /// 调价单保存并审核
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public bool SaveAndApprovePriceAdjust(SaveAndApprovePriceAdjustRequest request)
        {
            string BaseAddress = ClientGlobal.BaseAddress;
            // Posts the price-adjust request; its status can later be queried through
            // GetPriceAdjustStatus with a priceAdjustId.
            string url = BaseAddress + "/posapi/Sheet/SaveAndApprovePriceAdjust";
            string reqSer = Newtonsoft.Json.JsonConvert.SerializeObject(request);
            string res = HttpUtility.Post(url, reqSer);
            ApiResponse<bool> responseModel = null;
            try
            {
                // Default settings apply, as for the other POST calls.
                responseModel = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<bool>>(res);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, res));
            }
            if (responseModel.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // The bool from the envelope is returned unchanged.
                return responseModel.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(responseModel.Code, responseModel.Message);
            }
        }

        /// <summary>
        /// 获取调价单状态
        /// </summary>
        /// <param name="priceAdjustId"></param>
        /// <returns></returns>
        public bool GetPriceAdjustStatus(string priceAdjustId)
        {
            string BaseAddress = ClientGlobal.BaseAddress;
            string p1 = "";
            // One signed pair named priceAdjustId, spelled the same way as in the query below.
            string paramStr = string.Format("{0}priceAdjustId={1}", p1, priceAdjustId);
            string sign = SignHelper.Sign(paramStr);
            // The id is inserted unescaped, followed by the sign.
            string url = string.Format("{0}/posapi/Sheet/GetPriceAdjustStatus?priceAdjustId={1}&sign={2}",
                BaseAddress, priceAdjustId, sign);
            string res = HttpUtility.Get(url);
            ApiResponse<Boolean> responseModel = null;
            try
            {
                // Ignored nulls mean a null Data returns false instead of failing the parse.
                responseModel = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<Boolean>>(res, new Newtonsoft.Json.JsonSerializerSettings()
                {
                    NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore,
                    FloatParseHandling = Newtonsoft.Json.FloatParseHandling.Decimal
                });
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, res));
            }
            if (responseModel.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // The status is reduced to a bool by the server; this method adds no mapping.
                return responseModel.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(responseModel.Code, responseModel.Message);
            }
        }

        /// <summary>
        /// 判断门店是否存在未使用的单据
        /// </summary>
        /// <param name="branchId"></param>
        /// <returns></returns>
        public bool WcfIsExistsNoUseSheet(string branchId)
        {
            string BaseAddress = ClientGlobal.BaseAddress;
            string p1 = "";
            // The signed text is branchId plus its value, such as branchId=01 for branch 01.
            string paramStr = string.Format("{0}branchId={1}", p1, branchId);
            string sign = SignHelper.Sign(paramStr);
            // The path segment is WcfIsExistsNoUseSheet, exactly as in the method name.
            string url = string.Format("{0}/posapi/Sheet/WcfIsExistsNoUseSheet?branchId={1}&sign={2}",
                BaseAddress, branchId, sign);
            string res = HttpUtility.Get(url);
            ApiResponse<Boolean> responseModel = null;
            try
            {
                // A JSON null Data is skipped under these settings and yields false.
                responseModel = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<Boolean>>(res, new Newtonsoft.Json.JsonSerializerSettings()
                {
                    NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore,
                    FloatParseHandling = Newtonsoft.Json.FloatParseHandling.Decimal
                });
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, res));
            }
            if (responseModel.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // The bool answer is returned as received.
                return responseModel.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(responseModel.Code, responseModel.Message);
            }
        }


        /// <summary>
        /// 获取联营门店单据应付金额
        /// </summary>
        /// <param name="banchId">门店id</param>
        /// <param name="operId">操作员id</param>
        /// <returns></returns>
        public double GetAlliedShopSheetNeedPayAmt(string banchId, string operId)
        {
            string BaseAddress = ClientGlobal.BaseAddress;
            string p1 = "";
            // The parameter is named banchId, and that same spelling is used in the signed text
            // and in the query.
            string paramStr = string.Format("{0}banchId={1}&operId={2}", p1, banchId, operId);
            string sign = SignHelper.Sign(paramStr);
            string url = string.Format("{0}/posapi/Sheet/GetAlliedShopSheetNeedPayAmt?banchId={1}&operId={2}&sign={3}",
                BaseAddress, banchId, operId, sign);
            string res = HttpUtility.Get(url);
            // Data is declared Double, so the value is read as double whatever the float setting;
            // FloatParseHandling affects only values with no declared numeric type.
            ApiResponse<Double> responseModel = null;
            try
            {
                // A JSON null Data is skipped and leaves the amount at 0.
                responseModel = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<Double>>(res, new Newtonsoft.Json.JsonSerializerSettings()
                {
                    NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore,
                    FloatParseHandling = Newtonsoft.Json.FloatParseHandling.Decimal
                });
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, res));
            }
            if (responseModel.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // The amount is returned as a double, so decimal fractions can carry binary
                // rounding, for example 0.1 is held as the nearest double.
                return responseModel.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(responseModel.Code, responseModel.Message);
            }
        }


        /// <summary>
        /// 根据单据列表获取配送金额
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public double GetDeliveryAmtByList(SheetEnquiryRequest request)
        {
            string BaseAddress = ClientGlobal.BaseAddress;
            // Posts the SheetEnquiryRequest as JSON; the amount comes back as a double.
            string url = BaseAddress + "/posapi/Sheet/GetDeliveryAmtByList";
            // The request object is serialized with default settings; a null argument is sent as
            // the text null.
            string reqSer = Newtonsoft.Json.JsonConvert.SerializeObject(request);
            string res = HttpUtility.Post(url, reqSer);
            ApiResponse<double> responseModel = null;
            try
            {
                // Default settings: a JSON null for the double Data is reported as a conversion
                // error and becomes the parse-error exception instead of 0.
                responseModel = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<double>>(res);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, res));
            }
            if (responseModel.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // The summed amount is returned as computed by the server.
                return responseModel.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(responseModel.Code, responseModel.Message);
            }
        }


        /// <summary>
        /// 获取补货配送数据
        /// </summary>
        /// <param name="branchId"></param>
        /// <param name="mode"></param>
        /// <param name="beginDate"></param>
        /// <param name="endDate"></param>
        /// <returns></returns>
        public DataTable GetAutoReplementList(string branchId, string mode, string beginDate, string endDate)
        {
            string BaseAddress = ClientGlobal.BaseAddress;
            string p1 = "";
            // Four pairs in the order branchId, mode, beginDate, endDate; the dates are passed as
            // the caller formats them.
            string paramStr = string.Format("{0}branchId={1}&mode={2}&beginDate={3}&endDate={4}", p1, branchId, mode, beginDate, endDate);
            string sign = SignHelper.Sign(paramStr);
            // Slots {1} to {4} match the signed order, and {5} is the sign.
            string url = string.Format("{0}/posapi/Sheet/GetAutoReplementList?branchId={1}&mode={2}&beginDate={3}&endDate={4}&sign={5}",
                BaseAddress, branchId, mode, beginDate, endDate, sign);
            string res = HttpUtility.Get(url);
            ApiResponse<DataTable> responseModel = null;
            try
            {
                // Quantities with fractions become decimal columns in the returned table under
                // these settings.
                responseModel = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<DataTable>>(res, new Newtonsoft.Json.JsonSerializerSettings()
                {
                    NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore,
                    FloatParseHandling = Newtonsoft.Json.FloatParseHandling.Decimal
                });
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, res));
            }
            if (responseModel.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // A JSON null Data gives null rather than an empty table.
                return responseModel.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(responseModel.Code, responseModel.Message);
            }
        }


        /// <summary>
        /// 验证是否存在已审核的收货单
        /// </summary>
        /// <param name="deliveryId"></param>
        /// <returns></returns>
        public bool ExistsApproveReceiving(string deliveryId)
        {
            string BaseAddress = ClientGlobal.BaseAddress;
            string p1 = "";
            // deliveryId is the only signed pair, in the same case as in the query below.
            string paramStr = string.Format("{0}deliveryId={1}", p1, deliveryId);
            string sign = SignHelper.Sign(paramStr);
            // The id is sent unescaped.
            string url = string.Format("{0}/posapi/Sheet/ExistsApproveReceiving?deliveryId={1}&sign={2}",
                BaseAddress, deliveryId, sign);
            string res = HttpUtility.Get(url);
            ApiResponse<Boolean> responseModel = null;
            try
            {
                // Ignoring nulls turns a null Data into a false result.
                responseModel = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<Boolean>>(res, new Newtonsoft.Json.JsonSerializerSettings()
                {
                    NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore,
                    FloatParseHandling = Newtonsoft.Json.FloatParseHandling.Decimal
                });
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, res));
            }
            if (responseModel.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // The bool answer is returned as is.
                return responseModel.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(responseModel.Code, responseModel.Message);
            }
        }


        /// <summary>
        /// 调剂申请保存并审核
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public bool SaveAndApproveTransferRequest(SaveAndApproveTransferRequestRequest request)
        {
            string BaseAddress = ClientGlobal.BaseAddress;
            // Posts the transfer request object as JSON to the save-and-approve endpoint for
            // transfer requests.
            string url = BaseAddress + "/posapi/Sheet/SaveAndApproveTransferRequest";
            string reqSer = Newtonsoft.Json.JsonConvert.SerializeObject(request);
            string res = HttpUtility.Post(url, reqSer);
            ApiResponse<Boolean> responseModel = null;
            try
            {
                // Parsed with default settings; a JSON null Data is not skipped.
                responseModel = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<Boolean>>(res);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, res));
            }
            if (responseModel.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // The server's bool is passed through unchanged.
                return responseModel.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(responseModel.Code, responseModel.Message);
            }
        }


        /// <summary>
        /// 查看POS单据是否被引用
        /// </summary>
        /// <param name="sheetType"></param>
        /// <param name="voucherId"></param>
        /// <returns></returns>
        public IsPosVoucherHasQuoteResponse IsPosVoucherHasQuote(string sheetType, string voucherId)
        {
            string BaseAddress = ClientGlobal.BaseAddress;
            string p1 = "";
            // Two pairs, sheetType then voucherId; for sheetType SO and voucherId V1 the signed
            // text is sheetType=SO&voucherId=V1.
            string paramStr = string.Format("{0}sheetType={1}&voucherId={2}", p1, sheetType, voucherId);
            string sign = SignHelper.Sign(paramStr);
            // The query repeats the two pairs in the same order before the sign.
            string url = string.Format("{0}/posapi/Sheet/IsPosVoucherHasQuote?sheetType={1}&voucherId={2}&sign={3}",
                BaseAddress, sheetType, voucherId, sign);
            string res = HttpUtility.Get(url);
            // Data is an IsPosVoucherHasQuoteResponse object rather than a bool, so the answer is
            // read from its members by the caller.
            ApiResponse<IsPosVoucherHasQuoteResponse> responseModel = null;
            try
            {
                // With nulls ignored, JSON null members leave that object's members at their
                // defaults.
                responseModel = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<IsPosVoucherHasQuoteResponse>>(res, new Newtonsoft.Json.JsonSerializerSettings()
                {
                    NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore,
                    FloatParseHandling = Newtonsoft.Json.FloatParseHandling.Decimal
                });
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, res));
            }
            if (responseModel.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // A JSON null Data gives null, so callers should check before reading members.
                return responseModel.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(responseModel.Code, responseModel.Message);
            }
        }

        /// <summary>
        /// 根据参数查询单据列表
        /// </summary>
        /// <param name="sheetType"></param>
        /// <param name="operId"></param>
        /// <param name="operBranchId"></param>
        /// <param name="branchId"></param>
        /// <param name="voucherId"></param>
        /// <param name="optionId"></param>
        /// <returns></returns>
        public DataTable GetVoucherListByParam(string sheetType, string operId, string operBranchId, string branchId, string voucherId, string optionId)
        {
            string BaseAddress = ClientGlobal.BaseAddress;
            string p1 = "";
            // Six pairs in the order sheetType, operId, operBranchId, branchId, voucherId,
            // optionId; the query below must keep that order to stay aligned with the signed text.
            string paramStr = string.Format("{0}sheetType={1}&operId={2}&operBranchId={3}&branchId={4}&voucherId={5}&optionId={6}", p1, sheetType, operId, operBranchId, branchId, voucherId, optionId);
            string sign = SignHelper.Sign(paramStr);
            // {1} to {6} are the same values, unescaped, and {7} is the sign.
            string url = string.Format("{0}/posapi/Sheet/GetVoucherListByParam?sheetType={1}&operId={2}&operBranchId={3}&branchId={4}&voucherId={5}&optionId={6}&sign={7}",
                BaseAddress, sheetType, operId, operBranchId, branchId, voucherId, optionId, sign);
            string res = HttpUtility.Get(url);
            ApiResponse<DataTable> responseModel = null;
            try
            {
                // Column types come from the first row, with fractional values making decimal
                // columns.
                responseModel = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<DataTable>>(res, new Newtonsoft.Json.JsonSerializerSettings()
                {
                    NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore,
                    FloatParseHandling = Newtonsoft.Json.FloatParseHandling.Decimal
                });
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, res));
            }
            if (responseModel.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // A JSON null Data is returned as null.
                return responseModel.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(responseModel.Code, responseModel.Message);
            }
        }

        /// <summary>
        /// 根据单据编号获取单据作废状态
        /// </summary>
        /// <param name="voucherId"></param>
        /// <returns></returns>
        public bool VoucherIsCancelState(string voucherId)
        {
            string BaseAddress = ClientGlobal.BaseAddress;
            string p1 = "";
            // The signed text is voucherId and its value, as in VoucherHasUsed, but this endpoint
            // answers with a bool.
            string paramStr = string.Format("{0}voucherId={1}", p1, voucherId);
            string sign = SignHelper.Sign(paramStr);
            // The voucher id is sent unescaped, followed by the sign.
            string url = string.Format("{0}/posapi/Sheet/VoucherIsCancelState?voucherId={1}&sign={2}",
                BaseAddress, voucherId, sign);
            string res = HttpUtility.Get(url);
            ApiResponse<Boolean> responseModel = null;
            try
            {
                // A null Data is skipped and leaves the result false.
                responseModel = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<Boolean>>(res, new Newtonsoft.Json.JsonSerializerSettings()
                {
                    NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore,
                    FloatParseHandling = Newtonsoft.Json.FloatParseHandling.Decimal
                });
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, res));
            }
            if (responseModel.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // True or false is returned as received.
                return responseModel.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(responseModel.Code, responseModel.Message);
            }
        }

        /// <summary>
        /// 根据SQL获取基础数据
        /// </summary>
        /// <param name="sqlColumns"></param>
        /// <param name="sqlFromTables"></param>
        /// <param name="sqlWhere"></param>
        /// <returns></returns>
        public DataTable GetTableBySql(string sqlColumns, string sqlFromTables, string sqlWhere)
        {
            string BaseAddress = ClientGlobal.BaseAddress;
            string p1 = "";
            // The signed text holds the raw column list, table list and where clause, while the
            // query below carries them escaped. With sqlWhere a=1, the signed pair is sqlWhere=a=1
            // and the query carries sqlWhere=a%3D1.
            string paramStr = string.Format("{0}sqlColumns={1}&sqlFromTables={2}&sqlWhere={3}", p1, sqlColumns, sqlFromTables, sqlWhere);
            string sign = SignHelper.Sign(paramStr);
            // All three values are escaped, with ?? "" because Uri.EscapeDataString throws on
            // null; string.Format renders a null as empty in the signed text as well.
            string url = string.Format("{0}/posapi/Sheet/GetTableBySql?sqlColumns={1}&sqlFromTables={2}&sqlWhere={3}&sign={4}",
                BaseAddress, Uri.EscapeDataString(sqlColumns ?? ""), Uri.EscapeDataString(sqlFromTables ?? ""), Uri.EscapeDataString(sqlWhere ?? ""), sign);
            string res = HttpUtility.Get(url);
            ApiResponse<DataTable> responseModel = null;
            try
            {
                // The result is a DataTable whose columns are inferred from the first row, with
                // decimal columns for fractional values.
                responseModel = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<DataTable>>(res, new Newtonsoft.Json.JsonSerializerSettings()
                {
                    NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore,
                    FloatParseHandling = Newtonsoft.Json.FloatParseHandling.Decimal
                });
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, res));
            }
            if (responseModel.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // A JSON null Data is returned as null rather than as an empty table.
                return responseModel.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(responseModel.Code, responseModel.Message);
            }
        }

        /// <summary>
        /// 根据参数查询单据数据列表
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public DataTable GetSheetDataList(SheetParamRequest request)
        {
            string BaseAddress = ClientGlobal.BaseAddress;
            // Posts the SheetParamRequest as JSON; the criteria are carried only in the body.
            string url = BaseAddress + "/posapi/Sheet/GetSheetDataList";
            string reqSer = Newtonsoft.Json.JsonConvert.SerializeObject(request);
            string res = HttpUtility.Post(url, reqSer);
            ApiResponse<DataTable> responseModel = null;
            try
            {
                // Default settings apply, so fractional columns in the returned table are Double,
                // unlike the GET table queries that use the Decimal setting.
                responseModel = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<DataTable>>(res);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, res));
            }
            if (responseModel.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // A JSON null Data gives null rather than an empty table.
                return responseModel.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(responseModel.Code, responseModel.Message);
            }
        }

        /// <summary>
        /// 获取bom表
        /// </summary>
        /// <param name="Id"></param>
        /// <param name="BranchId"></param>
        /// <returns></returns>
        public DataTable GetBOM(string Id, string BranchId)
        {
            string BaseAddress = ClientGlobal.BaseAddress;
            string p1 = "";
            // The names Id and BranchId start with capitals here, whereas GetBOMInfo uses
            // lower-case id and branchId; each query repeats its own signed spelling.
            string paramStr = string.Format("{0}Id={1}&BranchId={2}", p1, Id, BranchId);
            string sign = SignHelper.Sign(paramStr);
            // Both values are inserted unescaped, followed by the sign.
            string url = string.Format("{0}/posapi/Sheet/GetBOM?Id={1}&BranchId={2}&sign={3}",
                BaseAddress, Id, BranchId, sign);
            string res = HttpUtility.Get(url);
            ApiResponse<DataTable> responseModel = null;
            try
            {
                // Quantities with fractions become decimal columns under these settings.
                responseModel = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<DataTable>>(res, new Newtonsoft.Json.JsonSerializerSettings()
                {
                    NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore,
                    FloatParseHandling = Newtonsoft.Json.FloatParseHandling.Decimal
                });
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, res));
            }
            if (responseModel.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // A JSON null Data is returned as null.
                return responseModel.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(responseModel.Code, responseModel.Message);
            }
        }


        /// <summary>
        /// 获取bom主表
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public DataTable GetBOMEntry(string Id)
        {
            string BaseAddress = ClientGlobal.BaseAddress;
            string p1 = "";
            // Only Id is signed and sent; no branch is passed for this lookup.
            string paramStr = string.Format("{0}Id={1}", p1, Id);
            string sign = SignHelper.Sign(paramStr);
            // The id goes into the query unescaped.
            string url = string.Format("{0}/posapi/Sheet/GetBOMEntry?Id={1}&sign={2}",
                BaseAddress, Id, sign);
            string res = HttpUtility.Get(url);
            ApiResponse<DataTable> responseModel = null;
            try
            {
                // Column types are taken from the first row, as for the other table queries.
                responseModel = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<DataTable>>(res, new Newtonsoft.Json.JsonSerializerSettings()
                {
                    NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore,
                    FloatParseHandling = Newtonsoft.Json.FloatParseHandling.Decimal
                });
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, res));
            }
            if (responseModel.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // The table is returned as received, null included.
                return responseModel.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(responseModel.Code, responseModel.Message);
            }
        }

        /// <summary>
        /// 获取bom信息
        /// </summary>
        /// <param name="id"></param>
        /// <param name="branchId"></param>
        /// <returns></returns>
        public DataTable GetBOMInfo(string id, string branchId)
        {
            string BaseAddress = ClientGlobal.BaseAddress;
            string p1 = "";
            // Lower-case id and branchId are signed and sent, matching this endpoint's query.
            string paramStr = string.Format("{0}id={1}&branchId={2}", p1, id, branchId);
            string sign = SignHelper.Sign(paramStr);
            // The query repeats id then branchId before the sign.
            string url = string.Format("{0}/posapi/Sheet/GetBOMInfo?id={1}&branchId={2}&sign={3}",
                BaseAddress, id, branchId, sign);
            string res = HttpUtility.Get(url);
            ApiResponse<DataTable> responseModel = null;
            try
            {
                // Fractional values in the first row produce decimal columns.
                responseModel = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<DataTable>>(res, new Newtonsoft.Json.JsonSerializerSettings()
                {
                    NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore,
                    FloatParseHandling = Newtonsoft.Json.FloatParseHandling.Decimal
                });
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, res));
            }
            if (responseModel.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // A JSON null Data gives null.
                return responseModel.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(responseModel.Code, responseModel.Message);
            }
        }


        /// <summary>
        /// 根据门店退货申请单ID获取关联单号
        /// </summary>
        /// <param name="Id">门店申请的退货单ID</param>
        /// <returns></returns>
        public string GetDeliveryReturnRequestReasonId(string Id)
        {
            string BaseAddress = ClientGlobal.BaseAddress;
            string p1 = "";
            // A single signed pair named Id.
            string paramStr = string.Format("{0}Id={1}", p1, Id);
            string sign = SignHelper.Sign(paramStr);
            // The id is inserted unescaped.
            string url = string.Format("{0}/posapi/Sheet/GetDeliveryReturnRequestReasonId?Id={1}&sign={2}",
                BaseAddress, Id, sign);
            string res = HttpUtility.Get(url);
            ApiResponse<string> responseModel = null;
            try
            {
                // Ignoring nulls leaves the string null when the server sends null.
                responseModel = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<string>>(res, new Newtonsoft.Json.JsonSerializerSettings()
                {
                    NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore,
                    FloatParseHandling = Newtonsoft.Json.FloatParseHandling.Decimal
                });
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, res));
            }
            if (responseModel.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // The related number is returned as a string, possibly null.
                return responseModel.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(responseModel.Code, responseModel.Message);
            }
        }

        /// <summary>
        /// 获取商品进价
        /// </summary>
        /// <param name="supplierId"></param>
        /// <param name="branchId"></param>
        /// <param name="itemId"></param>
        /// <param name="itemBarcode"></param>
        /// <returns></returns>
        public decimal GetItemPurchasePrice(string supplierId, string branchId, string itemId, string itemBarcode)
        {
            string BaseAddress = ClientGlobal.BaseAddress;
            string p1 = "";
            // Four pairs in the order supplierId, branchId, itemId, itemBarcode; the query below
            // uses the same order.
            string paramStr = string.Format("{0}supplierId={1}&branchId={2}&itemId={3}&itemBarcode={4}", p1, supplierId, branchId, itemId, itemBarcode);
            string sign = SignHelper.Sign(paramStr);
            // None of the four values is escaped, so a barcode reaches the server as passed.
            string url = string.Format("{0}/posapi/Sheet/GetItemPurchasePrice?supplierId={1}&branchId={2}&itemId={3}&itemBarcode={4}&sign={5}",
                BaseAddress, supplierId, branchId, itemId, itemBarcode, sign);
            string res = HttpUtility.Get(url);
            // Data is declared decimal, so a price such as 3.35 keeps its exact decimal digits
            // instead of going through a double.
            ApiResponse<decimal> responseModel = null;
            try
            {
                // With nulls ignored, a null Data leaves the price at 0.
                responseModel = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<decimal>>(res, new Newtonsoft.Json.JsonSerializerSettings()
                {
                    NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore,
                    FloatParseHandling = Newtonsoft.Json.FloatParseHandling.Decimal
                });
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, res));
            }
            if (responseModel.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // The price is returned as the server computed it, with no rounding here.
                return responseModel.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(responseModel.Code, responseModel.Message);
            }
        }

        /// <summary>
        /// 验证商品供应商是否存在
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public List<string> IsExistItemSupplier(IsExistItemSupplierResponse request)
        {
            string BaseAddress = ClientGlobal.BaseAddress;
            // Posts the request object as JSON; the reply lists strings rather than giving a
            // single flag.
            string url = BaseAddress + "/posapi/Sheet/IsExistItemSupplier";
            // The argument's type is IsExistItemSupplierResponse, serialized as is with default
            // settings.
            string reqSer = Newtonsoft.Json.JsonConvert.SerializeObject(request);
            string res = HttpUtility.Post(url, reqSer);
            ApiResponse<List<string>> responseModel = null;
            try
            {
                // Default settings: a JSON null Data for a list simply gives null.
                responseModel = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<List<string>>>(res);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, res));
            }
            if (responseModel.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // Callers get the list as sent, which may be empty or null.
                return responseModel.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(responseModel.Code, responseModel.Message);
            }
        }

        /// <summary>
        /// 保鲜期商品验证
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public List<SheetItemDetailEntity> CheckFreshQty(CheckFreshQtyRequest request)
        {
            string BaseAddress = ClientGlobal.BaseAddress;
            // Posts the CheckFreshQtyRequest as JSON; the reply is a list of sheet item details.
            string url = BaseAddress + "/posapi/Sheet/CheckFreshQty";
            string reqSer = Newtonsoft.Json.JsonConvert.SerializeObject(request);
            string res = HttpUtility.Post(url, reqSer);
            ApiResponse<List<SheetItemDetailEntity>> responseModel = null;
            try
            {
                // Parsed with default settings, so a JSON null Data gives a null list.
                responseModel = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<List<SheetItemDetailEntity>>>(res);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, res));
            }
            if (responseModel.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // The list is returned as received; an empty list and null are both possible.
                return responseModel.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(responseModel.Code, responseModel.Message);
            }
        }

        /// <summary>
        /// 获取负库存设置
        /// </summary>
        /// <param name="ItemId"></param>
        /// <param name="BranchId"></param>
        /// <param name="Flag">负库存标志</param>
        /// <returns></returns>
        public string GetStockNegative(string ItemId, string BranchId, string Flag = "0")
        {
            string BaseAddress = ClientGlobal.BaseAddress;
            string p1 = "";
            // Flag defaults to 0 when the caller omits it, and that value is signed and sent like
            // the others. For ItemId I1 and BranchId 01 the signed text is
            // ItemId=I1&BranchId=01&Flag=0.
            string paramStr = string.Format("{0}ItemId={1}&BranchId={2}&Flag={3}", p1, ItemId, BranchId, Flag);
            string sign = SignHelper.Sign(paramStr);
            // ItemId, BranchId and Flag are repeated in the query in the same order, unescaped,
            // before the sign.
            string url = string.Format("{0}/posapi/Sheet/GetStockNegative?ItemId={1}&BranchId={2}&Flag={3}&sign={4}",
                BaseAddress, ItemId, BranchId, Flag, sign);
            string res = HttpUtility.Get(url);
            ApiResponse<String> responseModel = null;
            try
            {
                // A null Data leaves the string null under these settings.
                responseModel = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<String>>(res, new Newtonsoft.Json.JsonSerializerSettings()
                {
                    NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore,
                    FloatParseHandling = Newtonsoft.Json.FloatParseHandling.Decimal
                });
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, res));
            }
            if (responseModel.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // The setting is returned as a raw string; this method does not parse it.
                return responseModel.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(responseModel.Code, responseModel.Message);
            }
        }

        /// <summary>
        /// 获取配送单表头列表
        /// </summary>
        /// <param name="DCBranchId">DC的Id</param>
        /// <param name="BranchId">门店Id</param>
        /// <param name="OperDate">操作日期</param>
        /// <param name="ApproveFlag">审核标志</param>
        /// <param name="PickFlag">分拣标志</param>
        /// <returns>配送单表头列表</returns>
        public List<DeliveryEntity> GetDeliveryList(string DCBranchId, string BranchId, string OperDate, string ApproveFlag, string PickFlag)
        {
            string BaseAddress = ClientGlobal.BaseAddress;
            string p1 = "";
            // Five pairs in the order DCBranchId, BranchId, OperDate, ApproveFlag, PickFlag;
            // OperDate is passed as the caller formats it.
            string paramStr = string.Format("{0}DCBranchId={1}&BranchId={2}&OperDate={3}&ApproveFlag={4}&PickFlag={5}", p1, DCBranchId, BranchId, OperDate, ApproveFlag, PickFlag);
            string sign = SignHelper.Sign(paramStr);
            // {1} to {5} match the signed order, and {6} is the sign.
            string url = string.Format("{0}/posapi/Sheet/GetDeliveryList?DCBranchId={1}&BranchId={2}&OperDate={3}&ApproveFlag={4}&PickFlag={5}&sign={6}",
                BaseAddress, DCBranchId, BranchId, OperDate, ApproveFlag, PickFlag, sign);
            string res = HttpUtility.Get(url);
            ApiResponse<List<DeliveryEntity>> responseModel = null;
            try
            {
                // Data is a typed List<DeliveryEntity>, so numeric members follow their declared
                // types; a null Data stays null.
                responseModel = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<List<DeliveryEntity>>>(res, new Newtonsoft.Json.JsonSerializerSettings()
                {
                    NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore,
                    FloatParseHandling = Newtonsoft.Json.FloatParseHandling.Decimal
                });
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, res));
            }
            if (responseModel.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // The header list is returned as received, possibly empty or null.
                return responseModel.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(responseModel.Code, responseModel.Message);
            }
        }


        /// <summary>
        /// 根据参数获取客户列表
        /// </summary>
        /// <param name="operId">操作员ID</param>
        /// <param name="operBranchId">操作员所属门店Id</param>
        /// <param name="BranchId">门店Id</param>
        /// <param name="sheetType">单据类型</param>
        /// <param name="CustomerId">客户编号</param>
        /// <param name="CustomerName">客户名称</param>
        /// <param name="Mobile">电话</param>
        /// <param name="SuperGrantFlag">是否显示所有的客户</param>
        /// <returns></returns>
        public DataTable GetCustomerListByParam(string operId, string operBranchId, string BranchId, string sheetType, string CustomerId, string CustomerName, string Mobile, string SuperGrantFlag)
        {
            string BaseAddress = ClientGlobal.BaseAddress;
            string p1 = "";
            // Eight pairs in the order operId, operBranchId, BranchId, sheetType, CustomerId,
            // CustomerName, Mobile, SuperGrantFlag; the signed text holds all of them raw.
            string paramStr = string.Format("{0}operId={1}&operBranchId={2}&BranchId={3}&sheetType={4}&CustomerId={5}&CustomerName={6}&Mobile={7}&SuperGrantFlag={8}", p1, operId, operBranchId, BranchId, sheetType, CustomerId, CustomerName, Mobile, SuperGrantFlag);
            string sign = SignHelper.Sign(paramStr);
            // Only CustomerId, CustomerName and Mobile are escaped, with ?? "" guarding
            // Uri.EscapeDataString against null. A CustomerName containing a space is signed with
            // the space but sent as %20; the other five values are sent unescaped.
            string url = string.Format("{0}/posapi/Sheet/GetCustomerListByParam?operId={1}&operBranchId={2}&BranchId={3}&sheetType={4}&CustomerId={5}&CustomerName={6}&Mobile={7}&SuperGrantFlag={8}&sign={9}",
                BaseAddress, operId, operBranchId, BranchId, sheetType, Uri.EscapeDataString(CustomerId ?? ""), Uri.EscapeDataString(CustomerName ?? ""), Uri.EscapeDataString(Mobile ?? ""), SuperGrantFlag, sign);
            string res = HttpUtility.Get(url);
            ApiResponse<DataTable> responseModel = null;
            try
            {
                // Fractional values in the first row produce decimal columns.
                responseModel = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<DataTable>>(res, new Newtonsoft.Json.JsonSerializerSettings()
                {
                    NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore,
                    FloatParseHandling = Newtonsoft.Json.FloatParseHandling.Decimal
                });
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, res));
            }
            if (responseModel.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // A JSON null Data is returned as null.
                return responseModel.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(responseModel.Code, responseModel.Message);
            }
        }


        /// <summary>
        /// 获取商品销售价格
        /// </summary>
        /// <param name="sheetType">单据类型</param>
        /// <param name="customerId">客户编号</param>
        /// <param name="branchId">商品所在的门店</param>
        /// <param name="itemId">商品ID</param>
        /// <param name="barCode">条码</param>
        /// <returns></returns>
        public double GetItemSalesPrice(string sheetType, string customerId, string branchId, string itemId, string barCode)
        {
            string BaseAddress = ClientGlobal.BaseAddress;
            string p1 = "";
            // Five pairs in the order sheetType, customerId, branchId, itemId, barCode; barCode
            // keeps its capital C in both strings.
            string paramStr = string.Format("{0}sheetType={1}&customerId={2}&branchId={3}&itemId={4}&barCode={5}", p1, sheetType, customerId, branchId, itemId, barCode);
            string sign = SignHelper.Sign(paramStr);
            // The five values go into the query unescaped, followed by the sign.
            string url = string.Format("{0}/posapi/Sheet/GetItemSalesPrice?sheetType={1}&customerId={2}&branchId={3}&itemId={4}&barCode={5}&sign={6}",
                BaseAddress, sheetType, customerId, branchId, itemId, barCode, sign);
            string res = HttpUtility.Get(url);
            ApiResponse<double> responseModel = null;
            try
            {
                // Data is declared double, so the price is read as double and a null Data leaves
                // it at 0.
                responseModel = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<double>>(res, new Newtonsoft.Json.JsonSerializerSettings()
                {
                    NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore,
                    FloatParseHandling = Newtonsoft.Json.FloatParseHandling.Decimal
                });
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, res));
            }
            if (responseModel.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // The price is returned as a double, so decimal fractions can carry binary
                // rounding.
                return responseModel.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(responseModel.Code, responseModel.Message);
            }
        }

        /// <summary>
        /// 保存并审核电子小票
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public bool SaveAndApproveSalesTicket(SaveAndApproveSalesTicketRequest request)
        {
            string BaseAddress = ClientGlobal.BaseAddress;
            // Posts the sales-ticket request as JSON to its save-and-approve endpoint.
            string url = BaseAddress + "/posapi/Sheet/SaveAndApproveSalesTicket";
            string reqSer = Newtonsoft.Json.JsonConvert.SerializeObject(request);
            string res = HttpUtility.Post(url, reqSer);
            ApiResponse<bool> responseModel = null;
            try
            {
                // Default settings: a JSON null Data is not skipped and ends in the parse-error
                // exception.
                responseModel = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<bool>>(res);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, res));
            }
            if (responseModel.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // The bool is returned unchanged; only a non-Success Code throws.
                return responseModel.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(responseModel.Code, responseModel.Message);
            }
        }

      

        /// <summary>
        /// 根据Operid查询营业员
        /// </summary>
        /// <param name="operId"></param>
        /// <returns></returns>
        public DataTable GetSalesManByOperId(string operId)
        {
            string BaseAddress = ClientGlobal.BaseAddress;
            string p1 = "";
            // A single signed pair named operId, in the same case as in the query below.
            string paramStr = string.Format("{0}operId={1}", p1, operId);
            string sign = SignHelper.Sign(paramStr);
            // operId is inserted unescaped.
            string url = string.Format("{0}/posapi/Sheet/GetSalesManByOperId?operId={1}&sign={2}",
                BaseAddress, operId, sign);
            string res = HttpUtility.Get(url);
            ApiResponse<DataTable> responseModel = null;
            try
            {
                // Column types come from the first row of the returned table.
                responseModel = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<DataTable>>(res, new Newtonsoft.Json.JsonSerializerSettings()
                {
                    NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore,
                    FloatParseHandling = Newtonsoft.Json.FloatParseHandling.Decimal
                });
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, res));
            }
            if (responseModel.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // A JSON null Data is returned as null rather than as an empty table.
                return responseModel.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(responseModel.Code, responseModel.Message);
            }
        }


        /// <summary>
        /// 获取操作员授权的商品列表
        /// </summary>
        /// <param name="operId"></param>
        /// <returns></returns>
        public List<string> GetItemListByOperId(string operId)
        {
            string BaseAddress = ClientGlobal.BaseAddress;
            string p1 = "";
            // The same signed text as in GetSalesManByOperId, but sent to a different path and
            // answered with a list of strings.
            string paramStr = string.Format("{0}operId={1}", p1, operId);
            string sign = SignHelper.Sign(paramStr);
            // The operator id is sent unescaped, followed by the sign.
            string url = string.Format("{0}/posapi/Sheet/GetItemListByOperId?operId={1}&sign={2}",
                BaseAddress, operId, sign);
            string res = HttpUtility.Get(url);
            ApiResponse<List<string>> responseModel = null;
            try
            {
                // With nulls ignored, a null Data leaves the list null.
                responseModel = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<List<string>>>(res, new Newtonsoft.Json.JsonSerializerSettings()
                {
                    NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore,
                    FloatParseHandling = Newtonsoft.Json.FloatParseHandling.Decimal
                });
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, res));
            }
            if (responseModel.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // Callers receive the list as sent; an empty list and null are both possible.
                return responseModel.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(responseModel.Code, responseModel.Message);
            }
        }

    }
}
