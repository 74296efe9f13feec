/*
 * Calls the server's /posapi/Item endpoints, one method per endpoint: each builds a request, sends
 * it through HttpUtility and turns the JSON reply into a typed result. GET methods put their
 * parameters in the query string and add a sign value that SignHelper.Sign computes over the same
 * name=value text. POST methods send a request object serialized to JSON as the body. Every reply
 * is read as an ApiResponse wrapper: a body that fails to parse becomes an Exception carrying the
 * URL and raw text, the success Code yields Data, and any other code throws the exception built by
 * ApiClientTool.ThrowException. GetFirstTranToJson adds one step, unpacking a Base64 gzip payload
 * into UTF-8 text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.IO;
using System.IO.Compression;
namespace CybeLix
{
    /// <summary>
    /// Has no fields, so no call depends on an earlier one. Each method reads
    /// ClientGlobal.BaseAddress when it runs, so a change to that value applies from the next
    /// request on.
    /// </summary>
    public class ItemClient
    {
        /// <summary>
        /// POS商品首次下载组织调用-商品分页查询接口
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public DataSet GetFirstTranToXml(GetFirstTranToXmlRequest request)
        {
            // The endpoint path is fixed here. Unlike the GET methods, no sign value is added; the
            // request object travels in the POST body as JSON.
            string webApiUrl = ClientGlobal.BaseAddress + "/posapi/Item/GetFirstTranToXml";
            string requestJson = Newtonsoft.Json.JsonConvert.SerializeObject(request);
            // Passes 100000 as HttpUtility.Post's third argument, a larger value than the 30000
            // that most calls in this class pass.
            string json = HttpUtility.Post(webApiUrl, requestJson, 100000);
            // Starts as null so it is definitely assigned for the Code check. The catch always
            // throws, so that check runs only after a successful parse.
            ApiResponse<DataSet> resp = null;
            try
            {
                // Uses default serializer settings. Json.NET builds the DataSet from the Data
                // object, turning each named property into a DataTable whose array elements are
                // its rows.
                resp = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<DataSet>>(json);
            }
            catch
            {
                // Replaces whatever the parser threw with a plain Exception whose message holds
                // the URL and the raw reply, so a body that is not the expected JSON appears in
                // full in the message.
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", webApiUrl, json));
            }
            // Compares Code as an int with the success member of the enum. Any other value,
            // including one the enum does not name, takes the error branch.
            if (resp.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // Returns Data as parsed, which is null when the reply's Data was null.
                return resp.Data;
            }
            else
            {
                // ThrowException only builds the exception from the code and message. The throw
                // keyword here raises it, so a non-success code never returns a value.
                throw ApiClientTool.ThrowException(resp.Code, resp.Message);
            }
        }

        /// <summary>
        /// 获取商品
        /// </summary>
        /// <param name="flowId">商品flow</param>
        /// <param name="branchId">门店号</param>
        /// <returns></returns>
        public SyncListResponse<ItemEntity> GetItemEntityList(int flowId, string branchId)
        {
            // Each GET method starts from the bare base address and appends the path, query and
            // sign in a single String.Format.
            string webApiUrl = ClientGlobal.BaseAddress;
            // The leading "{0}" is filled with an empty string, so the signed text is just the
            // query pairs. For flowId 5 and branchId "001" it is "flowId=5&branchId=001". The same
            // pairs, in the same order, form the query string on the next line.
            string requestSign = SignHelper.Sign(String.Format("{0}flowId={1}&branchId={2}", "", flowId, branchId));
            // Inserts values without URL escaping, so the query carries exactly the text that was
            // signed. With the numbers above, the URL ends in "?flowId=5&branchId=001&sign="
            // followed by the sign value.
            string apiUrl = String.Format("{0}/posapi/Item/GetItemEntityList?flowId={1}&branchId={2}&sign={3}", webApiUrl, flowId, branchId, requestSign);
            // Passes 30000 as HttpUtility.Get's second argument, as most GET calls in this class
            // do.
            string json = HttpUtility.Get(apiUrl, 30000);

            ApiResponse<SyncListResponse<ItemEntity>> resp = null;
            try
            {
                // Builds the settings afresh on every call, and they apply only to this one
                // deserialization.
                var jsonSettings = new Newtonsoft.Json.JsonSerializerSettings();
                // With NullValueHandling.Ignore, a JSON null is skipped instead of assigned. A
                // null in a non-nullable numeric member therefore leaves it at its default rather
                // than failing the parse.
                jsonSettings.NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore;
                // FloatParseHandling.Decimal makes non-integer numbers read into untyped members
                // (object or JToken) come out as decimal instead of double. Members with a
                // declared numeric type are converted to that type either way.
                jsonSettings.FloatParseHandling = Newtonsoft.Json.FloatParseHandling.Decimal;

                // Expects a wrapper whose Data holds the sync list of ItemEntity records.
                resp = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<SyncListResponse<ItemEntity>>>(json, jsonSettings);
            }
            catch
            {
                // The message names apiUrl, which includes the sign, so it shows the exact request
                // that produced the unreadable reply.
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", apiUrl, json));
            }
            if (resp.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // Hands back the SyncListResponse as the server sent it. This method does not
                // inspect its contents or page through them.
                return resp.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(resp.Code, resp.Message);
            }
        }

        /// <summary>
        /// 获取加工参数
        /// </summary>
        /// <param name="flowId">加工flow</param>
        /// <param name="branchId">门店号</param>
        /// <returns></returns>
        public SyncListResponse<KitchenPrintItemEntity> GetKitchenPrintItemEntityList(int flowId, string branchId)
        {
            string webApiUrl = ClientGlobal.BaseAddress;
            // For the same flowId and branchId, the text passed to Sign is identical to the one in
            // GetItemEntityList. Only the endpoint path differs.
            string requestSign = SignHelper.Sign(String.Format("{0}flowId={1}&branchId={2}", "", flowId, branchId));
            string apiUrl = String.Format("{0}/posapi/Item/GetKitchenPrintItemEntityList?flowId={1}&branchId={2}&sign={3}", webApiUrl, flowId, branchId, requestSign);
            string json = HttpUtility.Get(apiUrl, 30000);

            ApiResponse<SyncListResponse<KitchenPrintItemEntity>> resp = null;
            try
            {
                var jsonSettings = new Newtonsoft.Json.JsonSerializerSettings();
                jsonSettings.NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore;
                jsonSettings.FloatParseHandling = Newtonsoft.Json.FloatParseHandling.Decimal;

                // Parses into KitchenPrintItemEntity records with the same null and float rules as
                // the other sync-list calls.
                resp = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<SyncListResponse<KitchenPrintItemEntity>>>(json, jsonSettings);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", apiUrl, json));
            }
            if (resp.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // Returns the kitchen print records wrapped in the sync-list response, or null
                // when Data was null.
                return resp.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(resp.Code, resp.Message);
            }
        }

        /// <summary>
        /// 获取门店商品
        /// </summary>
        /// <param name="flowId">门店商品flow</param>
        /// <param name="branchId">门店号</param>
        /// <returns></returns>
        public SyncListResponse<ItemBranchEntity> GetItemBranchEntityList(int flowId, string branchId)
        {
            string webApiUrl = ClientGlobal.BaseAddress;
            string requestSign = SignHelper.Sign(String.Format("{0}flowId={1}&branchId={2}", "", flowId, branchId));
            string apiUrl = String.Format("{0}/posapi/Item/GetItemBranchEntityList?flowId={1}&branchId={2}&sign={3}", webApiUrl, flowId, branchId, requestSign);
            // Passes 100000 to HttpUtility.Get instead of the 30000 the neighbouring sync-list
            // calls use.
            string json = HttpUtility.Get(apiUrl, 100000);

            ApiResponse<SyncListResponse<ItemBranchEntity>> resp = null;
            try
            {
                var jsonSettings = new Newtonsoft.Json.JsonSerializerSettings();
                jsonSettings.NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore;
                jsonSettings.FloatParseHandling = Newtonsoft.Json.FloatParseHandling.Decimal;
                // Same settings as the other GET calls; the target is the branch-level item list.
                resp = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<SyncListResponse<ItemBranchEntity>>>(json, jsonSettings);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", apiUrl, json));
            }
            if (resp.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // Returns the branch item records for the requested flowId and branchId.
                return resp.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(resp.Code, resp.Message);
            }
        }

        /// <summary>
        /// 获取商品条码
        /// </summary>
        /// <param name="flowId">商品条码flow</param>
        /// <param name="branchId">门店号</param>
        /// <returns></returns>
        public SyncListResponse<ItemBarcodeEntity> GetItemBarcodeEntityList(int flowId, string branchId)
        {
            string webApiUrl = ClientGlobal.BaseAddress;
            // Signs flowId and branchId in that order, as the other branch-scoped sync lists do.
            string requestSign = SignHelper.Sign(String.Format("{0}flowId={1}&branchId={2}", "", flowId, branchId));
            string apiUrl = String.Format("{0}/posapi/Item/GetItemBarcodeEntityList?flowId={1}&branchId={2}&sign={3}", webApiUrl, flowId, branchId, requestSign);
            string json = HttpUtility.Get(apiUrl, 30000);

            ApiResponse<SyncListResponse<ItemBarcodeEntity>> resp = null;
            try
            {
                var jsonSettings = new Newtonsoft.Json.JsonSerializerSettings();
                jsonSettings.NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore;
                jsonSettings.FloatParseHandling = Newtonsoft.Json.FloatParseHandling.Decimal;
                // Parses into ItemBarcodeEntity records; a null in a non-nullable member is
                // skipped rather than raising the JSON error below.
                resp = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<SyncListResponse<ItemBarcodeEntity>>>(json, jsonSettings);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", apiUrl, json));
            }
            if (resp.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // Returns the barcode sync list unchanged.
                return resp.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(resp.Code, resp.Message);
            }
        }

        /// <summary>
        /// 获取商品条码单位
        /// </summary>
        /// <param name="flowId">获取商品条码单位</param>
        /// <returns></returns>
        public SyncListResponse<ItemBarcodeUnitEntity> GetItemBarcodeUnitEntityList(int flowId)
        {
            string webApiUrl = ClientGlobal.BaseAddress;
            // Only flowId is signed and sent. For flowId 12 the signed text is "flowId=12" and the
            // query is "?flowId=12&sign=" followed by the sign value. No branch parameter is part
            // of this request.
            string requestSign = SignHelper.Sign(String.Format("{0}flowId={1}", "", flowId));
            string apiUrl = String.Format("{0}/posapi/Item/GetItemBarcodeUnitEntityList?flowId={1}&sign={2}", webApiUrl, flowId, requestSign);
            string json = HttpUtility.Get(apiUrl, 30000);

            ApiResponse<SyncListResponse<ItemBarcodeUnitEntity>> resp = null;
            try
            {
                var jsonSettings = new Newtonsoft.Json.JsonSerializerSettings();
                jsonSettings.NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore;
                jsonSettings.FloatParseHandling = Newtonsoft.Json.FloatParseHandling.Decimal;
                // Parses into ItemBarcodeUnitEntity records wrapped in the sync-list response.
                resp = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<SyncListResponse<ItemBarcodeUnitEntity>>>(json, jsonSettings);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", apiUrl, json));
            }
            if (resp.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // Returns the barcode unit list for the given flowId alone.
                return resp.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(resp.Code, resp.Message);
            }
        }

        /// <summary>
        /// 获取商品条码单位门店中间表
        /// </summary>
        /// <param name="flowId">获取商品条码单位门店中间表</param>
        /// <param name="branchId">门店号</param>
        /// <returns></returns>
        public SyncListResponse<ItemBarcodeUnitBranchEntity> GetItemBarcodeUnitBranchEntityList(int flowId, string branchId)
        {
            string webApiUrl = ClientGlobal.BaseAddress;
            // Unlike GetItemBarcodeUnitEntityList, this request carries branchId too, so its
            // signed text has two pairs, e.g. "flowId=12&branchId=001".
            string requestSign = SignHelper.Sign(String.Format("{0}flowId={1}&branchId={2}", "", flowId, branchId));
            string apiUrl = String.Format("{0}/posapi/Item/GetItemBarcodeUnitBranchEntityList?flowId={1}&branchId={2}&sign={3}", webApiUrl, flowId, branchId, requestSign);
            string json = HttpUtility.Get(apiUrl, 30000);

            ApiResponse<SyncListResponse<ItemBarcodeUnitBranchEntity>> resp = null;
            try
            {
                var jsonSettings = new Newtonsoft.Json.JsonSerializerSettings();
                jsonSettings.NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore;
                jsonSettings.FloatParseHandling = Newtonsoft.Json.FloatParseHandling.Decimal;
                // Parses into ItemBarcodeUnitBranchEntity records.
                resp = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<SyncListResponse<ItemBarcodeUnitBranchEntity>>>(json, jsonSettings);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", apiUrl, json));
            }
            if (resp.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // Returns the barcode-unit-per-branch list.
                return resp.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(resp.Code, resp.Message);
            }
        }

        /// <summary>
        /// 获取品牌
        /// </summary>
        /// <param name="flowId">品牌flow</param>
        /// <returns></returns>
        public SyncListResponse<ItemBrandEntity> GetItemBrandEntityList(int flowId)
        {
            string webApiUrl = ClientGlobal.BaseAddress;
            // flowId is an int, so its text form needs no escaping; a negative value appears with
            // its leading "-" in both the signed text and the query.
            string requestSign = SignHelper.Sign(String.Format("{0}flowId={1}", "", flowId));
            string apiUrl = String.Format("{0}/posapi/Item/GetItemBrandEntityList?flowId={1}&sign={2}", webApiUrl, flowId, requestSign);
            string json = HttpUtility.Get(apiUrl, 30000);

            ApiResponse<SyncListResponse<ItemBrandEntity>> resp = null;
            try
            {
                var jsonSettings = new Newtonsoft.Json.JsonSerializerSettings();
                jsonSettings.NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore;
                jsonSettings.FloatParseHandling = Newtonsoft.Json.FloatParseHandling.Decimal;
                // Parses into ItemBrandEntity records.
                resp = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<SyncListResponse<ItemBrandEntity>>>(json, jsonSettings);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", apiUrl, json));
            }
            if (resp.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // Returns the brand sync list.
                return resp.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(resp.Code, resp.Message);
            }
        }

        /// <summary>
        /// 获取类别
        /// </summary>
        /// <param name="flowId">类别flow</param>
        /// <returns></returns>
        public SyncListResponse<ItemClsEntity> GetItemClsEntityList(int flowId)
        {
            string webApiUrl = ClientGlobal.BaseAddress;
            // Signs a single pair, as the brand call does; only the path and the result type
            // differ.
            string requestSign = SignHelper.Sign(String.Format("{0}flowId={1}", "", flowId));
            string apiUrl = String.Format("{0}/posapi/Item/GetItemClsEntityList?flowId={1}&sign={2}", webApiUrl, flowId, requestSign);
            string json = HttpUtility.Get(apiUrl, 30000);

            ApiResponse<SyncListResponse<ItemClsEntity>> resp = null;
            try
            {
                var jsonSettings = new Newtonsoft.Json.JsonSerializerSettings();
                jsonSettings.NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore;
                jsonSettings.FloatParseHandling = Newtonsoft.Json.FloatParseHandling.Decimal;
                // Parses into ItemClsEntity records.
                resp = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<SyncListResponse<ItemClsEntity>>>(json, jsonSettings);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", apiUrl, json));
            }
            if (resp.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // Returns the category sync list.
                return resp.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(resp.Code, resp.Message);
            }
        }

        /// <summary>
        /// 获取图片
        /// </summary>
        /// <param name="flowId">图片flow</param>
        /// <returns></returns>
        public SyncListResponse<ItemPicEntity> GetItemPicEntityList(int flowId)
        {
            string webApiUrl = ClientGlobal.BaseAddress;
            // Signs "flowId=" followed by the number, with no branch parameter.
            string requestSign = SignHelper.Sign(String.Format("{0}flowId={1}", "", flowId));
            string apiUrl = String.Format("{0}/posapi/Item/GetItemPicEntityList?flowId={1}&sign={2}", webApiUrl, flowId, requestSign);
            string json = HttpUtility.Get(apiUrl, 30000);

            ApiResponse<SyncListResponse<ItemPicEntity>> resp = null;
            try
            {
                var jsonSettings = new Newtonsoft.Json.JsonSerializerSettings();
                jsonSettings.NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore;
                jsonSettings.FloatParseHandling = Newtonsoft.Json.FloatParseHandling.Decimal;
                // Parses into ItemPicEntity records.
                resp = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<SyncListResponse<ItemPicEntity>>>(json, jsonSettings);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", apiUrl, json));
            }
            if (resp.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // Returns the picture sync list.
                return resp.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(resp.Code, resp.Message);
            }
        }

        /// <summary>
        /// 获取单位数据
        /// </summary>
        /// <param name="flowId">单位flow</param>
        /// <returns></returns>
        public SyncListResponse<UnitEntity> GetUnitEntityList(int flowId)
        {
            string webApiUrl = ClientGlobal.BaseAddress;
            // Signs a single pair, as the other flow-only calls do.
            string requestSign = SignHelper.Sign(String.Format("{0}flowId={1}", "", flowId));
            string apiUrl = String.Format("{0}/posapi/Item/GetUnitEntityList?flowId={1}&sign={2}", webApiUrl, flowId, requestSign);
            string json = HttpUtility.Get(apiUrl, 30000);

            ApiResponse<SyncListResponse<UnitEntity>> resp = null;
            try
            {
                var jsonSettings = new Newtonsoft.Json.JsonSerializerSettings();
                jsonSettings.NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore;
                jsonSettings.FloatParseHandling = Newtonsoft.Json.FloatParseHandling.Decimal;
                // Parses into UnitEntity records.
                resp = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<SyncListResponse<UnitEntity>>>(json, jsonSettings);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", apiUrl, json));
            }
            if (resp.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // Returns the unit sync list.
                return resp.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(resp.Code, resp.Message);
            }
        }

        /// <summary>
        /// 商品首选项Json压缩类
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public string GetFirstTranToJson(GetFirstTranToJsonRequest request)
        {
            // A POST like GetFirstTranToXml, but the reply's Data is a compressed string rather
            // than a DataSet.
            string webApiUrl = ClientGlobal.BaseAddress + "/posapi/Item/GetFirstTranToJson";
            string requestJson = Newtonsoft.Json.JsonConvert.SerializeObject(request);
            // Passes 300000000 as HttpUtility.Post's third argument, far above the 100000 used by
            // the DataSet variant.
            string json = HttpUtility.Post(webApiUrl, requestJson, 300000000);
            // Data is a string here. On success it holds the Base64 text of a gzip payload, not
            // the item data itself.
            ApiResponse<string> resp = null;
            try
            {
                // Uses default settings; only the outer wrapper is parsed here, and the payload is
                // unpacked below.
                resp = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<string>>(json);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", webApiUrl, json));
            }
            if (resp.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // Base64 decoding runs outside the try block, so a FormatException from a
                // malformed payload reaches the caller unwrapped, without the URL in its message.
                byte[] bytes = Convert.FromBase64String(resp.Data);


                 // Wraps the decoded bytes for reading from position 0, where the gzip reader
                 // starts.
                 MemoryStream postData = new MemoryStream(bytes);
                 // CompressionMode.Decompress expects gzip framing; bytes in any other format make
                 // Read throw.
                 GZipStream deCompressionStream = new GZipStream(postData, CompressionMode.Decompress);

                 // A growable buffer collects the output, because the uncompressed size is not
                 // known in advance.
                 MemoryStream deCompression = new MemoryStream();
                 // Reads 1048576 bytes (1 MiB) at a time. A 3.5 MiB result takes four reads that
                 // return data and a fifth that returns 0.
                 byte[] readBuffer = new byte[1048576];
                 while (true)
                 {
                     // Read can return fewer bytes than requested before the end, which is why
                     // only readSize bytes are copied each round.
                     int readSize = deCompressionStream.Read(readBuffer, 0, readBuffer.Length);
                     // A return of 0 marks the end of the decompressed data; testing <= 0 keeps
                     // any non-positive count away from Write.
                     if (readSize <= 0)
                     {
                         break;
                     }
                     deCompression.Write(readBuffer, 0, readSize);
                 }
                  // Decodes as UTF-8 only after all chunks are joined, so a multi-byte character
                  // split across two reads stays whole.
                  string result = Encoding.UTF8.GetString(deCompression.ToArray());
                 // Releases the buffer and streams only after result holds the text; nothing below
                 // touches result.
                 readBuffer = null;
                  deCompression.Close();
                 deCompression.Dispose();
                  deCompression = null;
                  deCompressionStream.Close();
                 deCompressionStream.Dispose();
                  deCompressionStream = null;
                postData.Close();
                postData.Dispose();
                postData = null;
                 // Forces a full garbage collection right after the large buffers lose their last
                 // references, before the text is returned.
                 GC.Collect();
                return result;
            }
            else
            {
                // Raises the exception built from a non-success code before any Base64 or gzip
                // step runs.
                throw ApiClientTool.ThrowException(resp.Code, resp.Message);
            }
        }

        /// <summary>
        /// 获取商品门店库存
        /// </summary>
        /// <param name="itemId"></param>
        /// <param name="branchId"></param>
        /// <param name="noCombine"></param>
        /// <returns></returns>
        public double GetBranchStockNum(string itemId, string branchId, string noCombine = "0")
        {
            string webApiUrl = ClientGlobal.BaseAddress;
            // noCombine defaults to "0" and is always signed and sent, even when the caller omits
            // it. For itemId "A1" and branchId "001" the signed text is
            // "itemId=A1&branchId=001&noCombine=0".
            string requestSign = SignHelper.Sign(String.Format("{0}itemId={1}&branchId={2}&noCombine={3}", "", itemId, branchId, noCombine));
            string apiUrl = String.Format("{0}/posapi/Item/GetBranchStockNum?itemId={1}&branchId={2}&noCombine={3}&sign={4}", webApiUrl, itemId, branchId, noCombine, requestSign);
            string json = HttpUtility.Get(apiUrl, 30000);

            // Data is a double. Under NullValueHandling.Ignore a null or absent Data leaves it at
            // 0, so a missing quantity comes back as 0.
            ApiResponse<double> resp = null;
            try
            {
                var jsonSettings = new Newtonsoft.Json.JsonSerializerSettings();
                jsonSettings.NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore;
                jsonSettings.FloatParseHandling = Newtonsoft.Json.FloatParseHandling.Decimal;

                // Decimal float handling does not change the result type; the number is converted
                // to the declared double.
                resp = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<double>>(json, jsonSettings);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", apiUrl, json));
            }
            if (resp.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // Returns the stock quantity; the caller cannot tell a reported 0 from a missing
                // value.
                return resp.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(resp.Code, resp.Message);
            }
        }

        /// <summary>
        /// 合并码 获取组合子商品 库存
        /// </summary>
        /// <param name="Flag"></param>
        /// <param name="BranchId"></param>
        /// <param name="ItemId"></param>
        /// <param name="ItemNum"></param>
        /// <returns></returns>
        public List<StockEntity> GetChildItemStockNum(string Flag, string BranchId, string ItemId,double ItemNum)
        {
            string webApiUrl = ClientGlobal.BaseAddress;
            // Parameter names keep their capitalized form in both the signed text and the query.
            // ItemNum is a double formatted with the current culture, so 1.5 may become "1.5" or
            // "1,5", the same in both strings.
            string requestSign = SignHelper.Sign(String.Format("{0}Flag={1}&BranchId={2}&ItemId={3}&ItemNum={4}", "", Flag, BranchId, ItemId, ItemNum));
            string apiUrl = String.Format("{0}/posapi/Item/GetChildItemStockNum?Flag={1}&BranchId={2}&ItemId={3}&ItemNum={4}&sign={5}", webApiUrl, Flag, BranchId, ItemId, ItemNum, requestSign);
            string json = HttpUtility.Get(apiUrl, 30000);

            ApiResponse<List<StockEntity>> resp = null;
            try
            {
                var jsonSettings = new Newtonsoft.Json.JsonSerializerSettings();
                jsonSettings.NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore;
                jsonSettings.FloatParseHandling = Newtonsoft.Json.FloatParseHandling.Decimal;

                // Parses into a plain list of StockEntity records, with no sync-list wrapper.
                resp = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<List<StockEntity>>>(json, jsonSettings);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", apiUrl, json));
            }
            if (resp.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // Returns the child item stock list, or null when Data was null.
                return resp.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(resp.Code, resp.Message);
            }
        }

        /// <summary>
        /// 查询门店商品库存 返回库存组合Table
        /// </summary>
        /// <param name="itemId"></param>
        /// <param name="branchId"></param>
        /// <param name="noCombine"></param>
        /// <returns></returns>
        public BranchStockResponse GetBranchStockNumTable(string itemId, string branchId, string noCombine = "0")
        {
            string webApiUrl = ClientGlobal.BaseAddress;
            // Signs the same three pairs as GetBranchStockNum. The two methods differ only in path
            // and result type.
            string requestSign = SignHelper.Sign(String.Format("{0}itemId={1}&branchId={2}&noCombine={3}", "", itemId, branchId, noCombine));
            string apiUrl = String.Format("{0}/posapi/Item/GetBranchStockNumTable?itemId={1}&branchId={2}&noCombine={3}&sign={4}", webApiUrl, itemId, branchId, noCombine, requestSign);
            string json = HttpUtility.Get(apiUrl, 30000);

            ApiResponse<BranchStockResponse> resp = null;
            try
            {
                var jsonSettings = new Newtonsoft.Json.JsonSerializerSettings();
                jsonSettings.NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore;
                jsonSettings.FloatParseHandling = Newtonsoft.Json.FloatParseHandling.Decimal;

                // Parses Data into a BranchStockResponse object rather than a single number.
                resp = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<BranchStockResponse>>(json, jsonSettings);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", apiUrl, json));
            }
            if (resp.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // Returns the branch stock object as received.
                return resp.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(resp.Code, resp.Message);
            }
        }

        /// <summary>
        /// 获取最新库存 返回库存组合Table
        /// </summary>
        /// <param name="operId"></param>
        /// <param name="itemId"></param>
        /// <param name="branchId"></param>
        /// <param name="posBranch"></param>
        /// <returns></returns>
        public List<StockEntity> GetStockEntity(string operId, string itemId, string branchId, string posBranch)
        {
            string webApiUrl = ClientGlobal.BaseAddress;
            // Signs four pairs in the order operId, itemId, branchId, posBranch. String.Format
            // writes a null argument as empty text, so a null operId gives "operId=&itemId=...".
            string requestSign = SignHelper.Sign(String.Format("{0}operId={1}&itemId={2}&branchId={3}&posBranch={4}", "", operId, itemId, branchId, posBranch));
            string apiUrl = String.Format("{0}/posapi/Item/GetStockEntity?operId={1}&itemId={2}&branchId={3}&posBranch={4}&sign={5}", webApiUrl, operId, itemId, branchId, posBranch, requestSign);
            string json = HttpUtility.Get(apiUrl, 30000);

            ApiResponse<List<StockEntity>> resp = null;
            try
            {
                var jsonSettings = new Newtonsoft.Json.JsonSerializerSettings();
                jsonSettings.NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore;
                jsonSettings.FloatParseHandling = Newtonsoft.Json.FloatParseHandling.Decimal;

                // Parses into a list of StockEntity records.
                resp = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<List<StockEntity>>>(json, jsonSettings);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", apiUrl, json));
            }
            if (resp.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // Returns the latest stock list.
                return resp.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(resp.Code, resp.Message);
            }
        }

        /// <summary>
        /// 截止某日 获取最新库存 返回库存组合Table
        /// </summary>
        /// <param name="operId"></param>
        /// <param name="itemId"></param>
        /// <param name="branchId"></param>
        /// <param name="posBranch"></param>
        /// <param name="date"></param>
        /// <returns></returns>
        public List<StockEntity> GetDaysumStockEntity(string operId, string itemId, string branchId, string posBranch, string date)
        {
            string webApiUrl = ClientGlobal.BaseAddress;
            // date is passed through as text without parsing or checking, so its format is
            // whatever the caller supplies. It is the fifth pair in both the signed text and the
            // query.
            string requestSign = SignHelper.Sign(String.Format("{0}operId={1}&itemId={2}&branchId={3}&posBranch={4}&date={5}", "", operId, itemId, branchId, posBranch, date));
            string apiUrl = String.Format("{0}/posapi/Item/GetDaysumStockEntity?operId={1}&itemId={2}&branchId={3}&posBranch={4}&date={5}&sign={6}", webApiUrl, operId, itemId, branchId, posBranch, date, requestSign);
            string json = HttpUtility.Get(apiUrl, 30000);

            ApiResponse<List<StockEntity>> resp = null;
            try
            {
                var jsonSettings = new Newtonsoft.Json.JsonSerializerSettings();
                jsonSettings.NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore;
                jsonSettings.FloatParseHandling = Newtonsoft.Json.FloatParseHandling.Decimal;

                // Parses into the same StockEntity list shape as GetStockEntity.
                resp = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<List<StockEntity>>>(json, jsonSettings);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", apiUrl, json));
            }
            if (resp.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // Returns the stock list as of the given date.
                return resp.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(resp.Code, resp.Message);
            }
        }

        /// <summary>
        /// 查询该商品是否为自购类商品
        /// true 自购类 flase 非自购类
        /// </summary>
        /// <returns></returns>
        public bool GetSelfPurchase(string itemId, string branchId)
        {
            string webApiUrl = ClientGlobal.BaseAddress;
            string requestSign = SignHelper.Sign(String.Format("{0}itemId={1}&branchId={2}", "", itemId, branchId));
            string apiUrl = String.Format("{0}/posapi/Item/GetSelfPurchase?itemId={1}&branchId={2}&sign={3}", webApiUrl, itemId, branchId, requestSign);
            string json = HttpUtility.Get(apiUrl, 30000);

            // Data is a bool. Under NullValueHandling.Ignore a null or absent Data leaves it
            // false, so a missing answer reads as "not self-purchase".
            ApiResponse<bool> resp = null;
            try
            {
                var jsonSettings = new Newtonsoft.Json.JsonSerializerSettings();
                jsonSettings.NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore;
                jsonSettings.FloatParseHandling = Newtonsoft.Json.FloatParseHandling.Decimal;
                // The float setting has no effect on a bool result; it is kept for uniformity with
                // the other GET calls.
                resp = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<bool>>(json, jsonSettings);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", apiUrl, json));
            }
            if (resp.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // true means the item is a self-purchase item, as the summary above states.
                return resp.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(resp.Code, resp.Message);
            }
        }

        /// <summary>
        /// 获取组合子商品录入实体表
        /// </summary>
        /// <param name="flowId"></param>
        /// <returns></returns>
        public SyncListResponse<BulkItemEntryEntity> GetBulkItemEntryEntityList(int flowId)
        {
            string webApiUrl = ClientGlobal.BaseAddress;
            // Signs flowId only; the result holds combined child item entry records.
            string requestSign = SignHelper.Sign(String.Format("{0}flowId={1}", "", flowId));
            string apiUrl = String.Format("{0}/posapi/Item/GetBulkItemEntryEntityList?flowId={1}&sign={2}", webApiUrl, flowId, requestSign);
            string json = HttpUtility.Get(apiUrl, 30000);

            ApiResponse<SyncListResponse<BulkItemEntryEntity>> resp = null;
            try
            {
                var jsonSettings = new Newtonsoft.Json.JsonSerializerSettings();
                jsonSettings.NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore;
                jsonSettings.FloatParseHandling = Newtonsoft.Json.FloatParseHandling.Decimal;
                // Parses into BulkItemEntryEntity records.
                resp = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<SyncListResponse<BulkItemEntryEntity>>>(json, jsonSettings);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", apiUrl, json));
            }
            if (resp.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // Returns the child item entry sync list.
                return resp.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(resp.Code, resp.Message);
            }
        }

        /// <summary>
        /// 获取门店箱规格
        /// </summary>
        /// <param name="flowId"></param>
        /// <returns></returns>
        public SyncListResponse<BranchItemBoxEntity> GetBranchItemBoxEntityList(int flowId)
        {
            string webApiUrl = ClientGlobal.BaseAddress;
            // Signs flowId alone, even though the records are branch box specifications; no branch
            // parameter is sent.
            string requestSign = SignHelper.Sign(String.Format("{0}flowId={1}", "", flowId));
            string apiUrl = String.Format("{0}/posapi/Item/GetBranchItemBoxEntityList?flowId={1}&sign={2}", webApiUrl, flowId, requestSign);
            string json = HttpUtility.Get(apiUrl, 30000);

            ApiResponse<SyncListResponse<BranchItemBoxEntity>> resp = null;
            try
            {
                var jsonSettings = new Newtonsoft.Json.JsonSerializerSettings();
                jsonSettings.NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore;
                jsonSettings.FloatParseHandling = Newtonsoft.Json.FloatParseHandling.Decimal;
                // Parses into BranchItemBoxEntity records.
                resp = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<SyncListResponse<BranchItemBoxEntity>>>(json, jsonSettings);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", apiUrl, json));
            }
            if (resp.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // Returns the branch box specification sync list.
                return resp.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(resp.Code, resp.Message);
            }
        }

        /// <summary>
        /// 获取商品箱规格
        /// </summary>
        /// <param name="flowId"></param>
        /// <returns></returns>
        public SyncListResponse<ItemBoxEntity> GetItemBoxEntityList(int flowId)
        {
            string webApiUrl = ClientGlobal.BaseAddress;
            // Signs flowId alone, as the branch box call does, but hits the item-level box
            // endpoint.
            string requestSign = SignHelper.Sign(String.Format("{0}flowId={1}", "", flowId));
            string apiUrl = String.Format("{0}/posapi/Item/GetItemBoxEntityList?flowId={1}&sign={2}", webApiUrl, flowId, requestSign);
            string json = HttpUtility.Get(apiUrl, 30000);

            ApiResponse<SyncListResponse<ItemBoxEntity>> resp = null;
            try
            {
                var jsonSettings = new Newtonsoft.Json.JsonSerializerSettings();
                jsonSettings.NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore;
                jsonSettings.FloatParseHandling = Newtonsoft.Json.FloatParseHandling.Decimal;
                // Parses into ItemBoxEntity records.
                resp = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<SyncListResponse<ItemBoxEntity>>>(json, jsonSettings);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", apiUrl, json));
            }
            if (resp.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // Returns the item box specification sync list.
                return resp.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(resp.Code, resp.Message);
            }
        }

        /// <summary>
        /// POS商品首次下载组织调用-获取修正补货数量
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public List<PickEntity> GetPick(GetPickRequest request)
        {
            // A POST endpoint that takes its request object as the body, with no query parameters
            // and no sign.
            string webApiUrl = ClientGlobal.BaseAddress + "/posapi/Item/GetPick";
            string requestJson = Newtonsoft.Json.JsonConvert.SerializeObject(request);
            string json = HttpUtility.Post(webApiUrl, requestJson, 30000);
            ApiResponse<List<PickEntity>> resp = null;
            try
            {
                // Uses default settings, so a JSON null in a non-nullable member makes Json.NET
                // throw, which the catch below turns into the parse error.
                resp = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<List<PickEntity>>>(json);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", webApiUrl, json));
            }
            if (resp.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // Returns the list of replenishment quantity records.
                return resp.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(resp.Code, resp.Message);
            }
        }

        /// <summary>
        /// POS商品首次下载组织调用-更新修正补货数量
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public bool SavePick(SavePickRequest request)
        {
            // POSTs the SavePickRequest as JSON to the save endpoint; the body is not signed here.
            string webApiUrl = ClientGlobal.BaseAddress + "/posapi/Item/SavePick";
            string requestJson = Newtonsoft.Json.JsonConvert.SerializeObject(request);
            string json = HttpUtility.Post(webApiUrl, requestJson, 30000);
            ApiResponse<bool> resp = null;
            try
            {
                // Reads only a bool from Data, so the caller learns just success or failure of the
                // save.
                resp = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<bool>>(json);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", webApiUrl, json));
            }
            if (resp.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // Returns the server's bool only after a success Code; a failure code throws
                // before this line.
                return resp.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(resp.Code, resp.Message);
            }
        }

        /// <summary>
        /// 采集器商品复核POS调用商品复核接口
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public bool ItemReceive(ItemReceiveRequest request)
        {
            // POSTs the review request as JSON; the flow is the same as SavePick, with a different
            // path.
            string webApiUrl = ClientGlobal.BaseAddress + "/posapi/Item/ItemReceive";
            string requestJson = Newtonsoft.Json.JsonConvert.SerializeObject(request);
            string json = HttpUtility.Post(webApiUrl, requestJson, 30000);
            ApiResponse<bool> resp = null;
            try
            {
                // Default settings, with a bool result as in SavePick.
                resp = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<bool>>(json);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", webApiUrl, json));
            }
            if (resp.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // Returns the server's bool for the item review.
                return resp.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(resp.Code, resp.Message);
            }
        }

        /// <summary>
        /// 获取优优AI商品
        /// </summary>
        /// <param name="branchId">门店号</param>
        /// <returns></returns>
        public List<YouYouAIRecognitionItem> GetYouYouAIItem(string branchId)
        {
            string webApiUrl = ClientGlobal.BaseAddress;
            // Signs only branchId, e.g. "branchId=001"; no flowId is involved, so each call
            // requests the branch's full list.
            string requestSign = SignHelper.Sign(String.Format("{0}branchId={1}", "", branchId));
            string apiUrl = String.Format("{0}/posapi/Item/GetYouYouAIItem?branchId={1}&sign={2}", webApiUrl, branchId, requestSign);
            string json = HttpUtility.Get(apiUrl, 30000);

            ApiResponse<List<YouYouAIRecognitionItem>> resp = null;
            try
            {
                var jsonSettings = new Newtonsoft.Json.JsonSerializerSettings();
                jsonSettings.NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore;
                jsonSettings.FloatParseHandling = Newtonsoft.Json.FloatParseHandling.Decimal;

                // Parses into a list of YouYouAIRecognitionItem records, with the same null and
                // float settings as the other GET calls.
                resp = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<List<YouYouAIRecognitionItem>>>(json, jsonSettings);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", apiUrl, json));
            }
            if (resp.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // Returns the list as received, or null when Data was null.
                return resp.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(resp.Code, resp.Message);
            }
        }
    }
}
