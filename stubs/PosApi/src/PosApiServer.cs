// Stand-in for the head-office /posapi HTTP server that CybeLix calls (not in the tree).
// It answers only the calls of the POS start (LoginSync, AppStartUtil, FrmWcfSettings, NetworkSpy's
// /api/ServerStatus/index), PriroVex's master-data sync lists, RetailClient's sale upload and sheet
// numbers, RalneRel's Sys table calls, the sync agents' GetFirstTranToJson queries (FirstTranSql.cs), the
// member service with the sale screen's other calls (PosApiServer.Vip.cs), the store sheets
// (PosApiServer.Sheets.cs), the hand-in, settlements, settings upload and online orders (PosApiServer.Shop.cs)
// and the bulletins (PosApiServer.Bulletin.cs); every other path gets 404.
// GET signs are checked as CybeLix.SignHelper makes them.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using CybeLix;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PosApi
{
    public partial class PosApiServer
    {
        private readonly Seed _seed;
        private readonly Store _store;
        private readonly string _appKey;
        private readonly string _serviceKey;
        private HttpListener _listener;
        private Thread _thread;

        private delegate object Handler(Dictionary<string, string> q, string body);

        private readonly Dictionary<string, Handler> _get = new Dictionary<string, Handler>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, Handler> _post = new Dictionary<string, Handler>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// PriroVex 同步列表：控制器 → 实体代码（Get{Code}EntityList 或 Get{Code}Entity）
        /// </summary>
        private static readonly Dictionary<string, string[]> SyncLists = new Dictionary<string, string[]>
        {
            { "Branch", new[] { "Branch", "BranchManageScope", "BranchManageScopeEntry" } },
            { "Item", new[] { "Item", "ItemBarcode", "ItemBarcodeUnit", "ItemBarcodeUnitBranch", "ItemBranch", "ItemBrand", "ItemCls", "ItemPic", "Unit", "ItemBox", "BranchItemBox", "KitchenPrintItem", "BulkItemEntry" } },
            { "Operator", new[] { "Operator" } },
            { "Payment", new[] { "Payment" } },
            { "Sys", new[] { "SysSetting", "LogoPic", "DictTable", "SysHotKeyConfig" } },
            { "Retail", new[] { "Currency", "POSTemplate", "POSTemplatePic", "InvoicePrintTemplate", "PrizeItem", "ServiceItems", "DoubleScreenFile" } },
            { "Vip", new[] { "Vip", "VipCls", "VipClsBranchGrant", "VipCreditBranchGrant", "VipMultipleIntegral", "VipBaseIntegral", "VipReferComSetting", "VipPhoto", "RechargeSchemeManage" } },
            { "Promotion", new[] { "Promotion", "OverAlllimit" } },
            { "GiftTicket", new[] { "GiftTicketCls" } },
            { "CommonDiscountCode", new[] { "CommonDiscountCode" } },
            { "FreshDiscountCode", new[] { "FreshDiscountCode" } },
            { "Sheet", new[] { "EnquiryTemplate" } },
        };

        public PosApiServer(Seed seed, Store store, string appKey, string serviceKey)
        {
            _seed = seed;
            _store = store;
            _appKey = appKey ?? "";
            _serviceKey = serviceKey ?? "";
            Routes();
        }

        public void Start(string prefix)
        {
            _listener = new HttpListener();
            _listener.Prefixes.Add(prefix);
            _listener.Start();
            _thread = new Thread(Loop) { IsBackground = true };
            _thread.Start();
        }

        public void Stop()
        {
            _listener.Stop();
            _listener.Close();
        }

        private void Loop()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Serve(ctx));
            }
        }

        #region 路由

        private void Routes()
        {
            // 服务器检查、版本
            _get["Util/GetServerDateTime"] = (q, b) => DateTime.Now;
            _get["Util/GetSqlVersionService"] = (q, b) => _seed.Value("SqlVersion");
            _get["Util/GetVersionNumber"] = (q, b) => int.Parse(_seed.Value("VersionNumber") ?? "0");
            _post["Util/UploadPosVersion"] = (q, b) =>
            {
                JObject r = JObject.Parse(b);
                _store.Put("PosVersion", o => Same(o, r, "BranchId") && Same(o, r, "PosId"), r);
                return true;
            };
            // AI 秤授权属授权检查：替身一律不授权
            _get["Util/IsAiAuthorization"] = (q, b) => false;
            // MAC 申请只登记，不审批
            _post["Util/AddMacAddReq"] = (q, b) =>
            {
                JObject r = JObject.Parse(b);
                // As the server's AddMacAddReq: a machine asks once, then waits for approval.
                if (_store.List("SysMacAddr").Any(m => (string)m["MacAddr"] == (string)r["MacAddress"])) return "";
                int id = _store.Next("SysMacAddr");
                _store.Add("SysMacAddr", new JObject
                {
                    ["FlowId"] = id, ["Id"] = id.ToString(), ["MacAddr"] = r["MacAddress"], ["OperId"] = r["OperId"],
                    ["OperBranchId"] = r["BranchId"], ["OperDate"] = DateTime.Now, ["ApproveFlag"] = "0"
                });
                return "您已经提交授权申请，请等待管理员审核通过后再次登录。";
            };
            _get["Util/GetSysMacAddrEntityList"] = (q, b) => SyncList(_store.List("SysMacAddr"), q);

            // 客户、OEM
            _get["Sys/GetOem"] = (q, b) => _seed.Token("Oem") == null ? new List<string>() : _seed.Token("Oem").ToObject<List<string>>();
            _get["Sys/GetCustId"] = (q, b) => _seed.Value("CustId");
            _get["Sys/GetCustName"] = (q, b) => _seed.Value("CustName");
            _get["Sys/GetEntityListMaxFlowIds"] = (q, b) => _seed.TableNames().ToDictionary(n => n, n => MaxFlowId(_seed.Table(n)));

            // 门店、POS 机注册
            _get["Branch/GetRetailBranch"] = (q, b) => RetailBranch();
            _get["Branch/SearchPos"] = (q, b) =>
            {
                JObject pos = _store.List("Pos").FirstOrDefault(o => Eq(o["BranchId"], Arg(q, "branchId")) && Eq(o["LoginIp"], Arg(q, "loginIp")));
                return pos == null ? "" : (string)pos["POSId"];
            };
            _post["Branch/SavePos"] = (q, b) => SavePos(JObject.Parse(b));
            // 收银员登录登记（在线用户）与 POS 操作日志
            _get["Sys/GetOperLoginInfo"] = (q, b) =>
            {
                var r = new JObject
                {
                    ["OperId"] = Arg(q, "operId"), ["OperName"] = Arg(q, "operName"), ["BranchId"] = Arg(q, "branchId"),
                    ["BranchName"] = Arg(q, "branchName"), ["PosId"] = Arg(q, "posId"), ["LoginTime"] = DateTime.Now, ["IsOnline"] = true
                };
                _store.Put("PosOnLineUser", o => Same(o, r, "BranchId") && Same(o, r, "PosId"), r);
                return r;
            };
            // 重启时（ConfigUtil.ReStartApp）和登录框的退出时移除登记（注销、功能菜单的退出不调）：这台 POS 上这个收银员的登记改为不在线
            _get["Sys/RemoveOperLoginInfo"] = (q, b) =>
            {
                JObject r = _store.List("PosOnLineUser").FirstOrDefault(o => Eq(o["BranchId"], Arg(q, "branchId"))
                    && Eq(o["OperId"], Arg(q, "operId")) && Eq(o["PosId"], Arg(q, "posId")));
                if (r != null)
                {
                    r["IsOnline"] = false;
                    _store.Put("PosOnLineUser", o => Same(o, r, "BranchId") && Same(o, r, "PosId"), r);
                }
                return true;
            };
            _post["Branch/UploadPosOpertion"] = (q, b) =>
            {
                _store.Add("PosOpertion", JObject.Parse(b));
                return 1;
            };

            // 门店设置下载、上传
            _get["Shoubei/GetShoubeiBranchSet"] = (q, b) => BranchSet("ShoubeiBranchSet", Arg(q, "branchId"));
            _get["EleReceipt/GetEleReceiptBranchSet"] = (q, b) => BranchSet("EleReceiptBranchSet", Arg(q, "branchId"));
            _get["Evtatix/GetEvtatixBranchSet"] = (q, b) => BranchSet("EvtatixBranchSet", Arg(q, "branchId"));
            _post["Evtatix/UpLoadEvtatixBranchSet"] = (q, b) =>
            {
                JObject r = JObject.Parse(b);
                _store.Put("EvtatixBranchSet", o => Same(o, r, "BranchId"), r);
                return true;
            };

            // 升级检查（POS 启动时的 CheckVersion 看 Upgrade/ 下的 POS 包，升级工具的 CheckUpgradeVersion 看 UpThegradePack/
            // 下的升级工具包，如门店服务器的 posUpgradePackDir 与 posUpThegradePackDir）、下载
            _post["Upgrade/CheckUpgradeVersion"] = (q, b) => CheckUpgradeVersion(JObject.Parse(b), "UpThegradePack");
            _post["Upgrade/CheckVersion"] = (q, b) => CheckUpgradeVersion(JObject.Parse(b), "Upgrade");
            _post["Upgrade/DownloadFile"] = (q, b) => DownloadFile(JObject.Parse(b));
            // 服务器时间：POS 连门店服务器（IShopWCFService）的首个请求前取它做 APIKey
            _get["Upgrade/GetIISServerCurrentTime"] = (q, b) => DateTime.Now;
            // 上传日志：POS 分段发来的日志 zip，按 OffSet 写进 exe 旁 UploadFile/ 下的同名文件
            _post["Sys/UploadFileInfo"] = (q, b) => UploadFileInfo(JObject.Parse(b));

            // 销售上传、单号
            _post["Retail/InsertRetailEntity"] = (q, b) => InsertRetail(JObject.Parse(b));
            _get["Retail/GetSheetIdService"] = (q, b) => SheetIdService(Arg(q, "key"));
            // 上传失败后的单号查询（如门店服务器 BaseInfoServ.IsExistRetailId）："2" 没有该单，"0" 该单金额与会员相同，"1" 金额或会员不同
            _get["Retail/IsExistRetailId"] = (q, b) =>
            {
                List<JObject> sales = _store.List("Retail").Where(r => Eq(r["Id"], Arg(q, "sheetId"))).ToList();
                return sales.Count == 0 ? "2" : sales.Any(r => Math.Abs(Number(r["Amount"]) - Number(Arg(q, "Amount"))) < 0.005 && Eq(r["VipId"] ?? "", Arg(q, "VipId"))) ? "0" : "1";
            };
            _get["Sheet/GetSheetNo"] = (q, b) =>
            {
                string type = Arg(q, "sheetType"), branchId = Arg(q, "operBranchId"), day = DateTime.Now.ToString("yyMMdd");
                int n = _store.Next("SheetNo:" + type + branchId + day);
                return type + branchId + day + n.ToString().PadLeft(4, '0');
            };

            // 礼券查询（礼券作废、礼券付款、商品券兑换）：种子 GiftCertificate 的券（Id 为券号，GiftTicketId 为券类），
            // 带上其券类 GiftTicketCls 的类型、面值、赠品与限用
            _get["GiftTicket/GetGiftCertificateEntity"] = (q, b) => GiftCertificate(Arg(q, "giftCardNo"));

            // 折扣码（销售界面扫入 Z/B 开头的码）：种子 FreshDiscountCode（FreshFlag 1）或 CommonDiscountCode 单据，如 POS 本地的查询
            _get["FreshDiscountCode/GetDiscountCodeList"] = (q, b) => DiscountCodes(Arg(q, "FreshFlag") == "1" ? "FreshDiscountCode" : "CommonDiscountCode",
                Arg(q, "discountCode"), Arg(q, "itemid"), Arg(q, "itemclsid") ?? "");
            // 折扣码是否已用：存档的销售单有该码的行（给了商品或类别时，配该行的商品或类别）
            _get["FreshDiscountCode/CheckedFreshDiscountCodeUsed"] = _get["CommonDiscountCode/CheckedCommonDiscountCodeUsed"] = (q, b) => _store.List("Retail")
                .SelectMany(r => (r["Details"] as JArray ?? new JArray()).OfType<JObject>())
                .Any(d => Eq(d["DiscountCode"], Arg(q, "code")) && (Blank(Arg(q, "itemId")) || Eq(d["ItemId"], Arg(q, "itemId")))
                    && (Blank(Arg(q, "itemClsId")) || Eq(d["ItemClsId"], Arg(q, "itemClsId"))));

            // RalneRel 后台档案备份
            _get["Sys/GetTableStruct"] = (q, b) => TableStruct(Arg(q, "tables"));
            _get["Sys/GetBaseData"] = (q, b) => BaseData(q);

            VipRoutes();

            // PriroVex 同步代理的全量/增量下载：POS 发来加密的查询，在种子表上执行，结果 gzip 后 base64
            _post["Item/GetFirstTranToJson"] = (q, b) =>
                Zip(FirstTranSql.Run(_seed, Quanerel.Core.StreamUtil.Decrypt((string)JObject.Parse(b)["Sql"] ?? "", FirstTranSql.Key)).ToString(Formatting.None));

            BulletinRoutes();
            SheetRoutes();

            foreach (var c in SyncLists)
            {
                foreach (string code in c.Value)
                {
                    Handler h = (q, b) => SyncList(Rows(code), q);
                    _get[c.Key + "/Get" + code + "EntityList"] = h;
                    _get[c.Key + "/Get" + code + "Entity"] = h;
                }
            }
        }

        #endregion

        private void Serve(HttpListenerContext ctx)
        {
            try
            {
                string raw = ctx.Request.RawUrl;
                int qm = raw.IndexOf('?');
                string path = Uri.UnescapeDataString(qm < 0 ? raw : raw.Substring(0, qm)).TrimEnd('/');
                string query = qm < 0 ? "" : raw.Substring(qm + 1);
                const string root = "/posapi/";
                Handler h = null;
                string action = path.StartsWith(root, StringComparison.OrdinalIgnoreCase) ? path.Substring(root.Length) : null;
                bool isGet = ctx.Request.HttpMethod == "GET";
                if (action != null)
                {
                    (isGet ? _get : _post).TryGetValue(action, out h);
                }
                // NetworkSpy 的服务器检查：回复 "0" 以外即视为在线，正文为数据库版本
                if (isGet && string.Equals(path, "/api/ServerStatus/index", StringComparison.OrdinalIgnoreCase))
                {
                    Write(ctx, 200, "text/plain; charset=utf-8", _seed.Value("SqlVersion") ?? "");
                    return;
                }
                if (h == null)
                {
                    Console.Error.WriteLine("404 {0} {1}", ctx.Request.HttpMethod, path);
                    Write(ctx, 404, "text/plain", "Not Found");
                    return;
                }
                Dictionary<string, string> q = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                string body = null;
                if (isGet)
                {
                    string signed;
                    string sign = SplitSign(query, out signed);
                    if (sign == null || SignHelper.Sign(SecretOf(action) + signed) != sign)
                    {
                        Reply(ctx, (int)VelleVel.OpenApiStateEnum.SignException, "签名错误", null);
                        return;
                    }
                    foreach (string pair in signed.Split('&'))
                    {
                        int eq = pair.IndexOf('=');
                        if (eq > 0 && !q.ContainsKey(pair.Substring(0, eq)))
                        {
                            q.Add(pair.Substring(0, eq), pair.Substring(eq + 1));
                        }
                    }
                }
                else
                {
                    using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
                    {
                        body = reader.ReadToEnd();
                    }
                }
                object data;
                try
                {
                    data = h(q, body);
                }
                catch (Exception ex)
                {
                    Reply(ctx, (int)VelleVel.OpenApiStateEnum.ApiException, ex.Message, null);
                    return;
                }
                Reply(ctx, (int)VelleVel.OpenApiStateEnum.Success, "", data);
            }
            catch (Exception ex)
            {
                try { Write(ctx, 500, "text/plain", ex.Message); } catch { }
            }
        }

        /// <summary>
        /// 查询串末尾的 sign 取出，其余部分按客户端签名时的原文还原（客户端不做 URL 编码）
        /// </summary>
        private static string SplitSign(string query, out string signed)
        {
            int at = query.LastIndexOf("sign=", StringComparison.Ordinal);
            if (at < 0 || (at > 0 && query[at - 1] != '&'))
            {
                signed = query;
                return null;
            }
            signed = Uri.UnescapeDataString(query.Substring(0, Math.Max(0, at - 1)));
            return Uri.UnescapeDataString(query.Substring(at + 5));
        }

        /// <summary>
        /// 与客户端一致的签名密钥：AppKey（Online、Payment、Picking、Promotion、折扣码），VelmeRio 服务密钥（礼券、电子小票）
        /// </summary>
        private string SecretOf(string action)
        {
            string controller = action.Split('/')[0].ToLowerInvariant();
            switch (controller)
            {
                case "online":
                case "payment":
                case "picking":
                case "promotion":
                case "commondiscountcode":
                case "freshdiscountcode":
                    return _appKey;
                case "giftticket":
                case "elereceipt":
                    return _serviceKey;
                default:
                    return "";
            }
        }

        private static void Reply(HttpListenerContext ctx, int code, string message, object data)
        {
            var resp = new JObject { ["Code"] = code, ["Message"] = message, ["Data"] = data == null ? JValue.CreateNull() : JToken.FromObject(data) };
            Write(ctx, 200, "application/json; charset=utf-8", resp.ToString(Formatting.None));
        }

        private static void Write(HttpListenerContext ctx, int status, string type, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = type;
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.OutputStream.Close();
        }

        #region 业务

        private static string Arg(Dictionary<string, string> q, string name)
        {
            string v;
            return q.TryGetValue(name, out v) ? v : null;
        }

        private static bool Eq(JToken t, string v)
        {
            return string.Equals(t == null ? null : ((string)t ?? "").Trim(), (v ?? "").Trim(), StringComparison.OrdinalIgnoreCase);
        }

        private static bool Same(JObject a, JObject b, string field)
        {
            return Eq(a[field], (string)b[field]);
        }

        private static int MaxFlowId(List<JObject> rows)
        {
            return rows.Select(r => r["FlowId"] == null ? 0 : (int)r["FlowId"]).DefaultIfEmpty(0).Max();
        }

        /// <summary>
        /// 增量同步：FlowId 大于请求的 flowId 的行（-1 为全部）；有 branchId 参数时按 POS 自己的查询取行：
        /// 行不带 BranchId、BranchId 为空（全部门店）、等于该门店或是含 ",门店," 的门店列表
        /// </summary>
        private static SyncListResponse<JObject> SyncList(List<JObject> rows, Dictionary<string, string> q)
        {
            int flowId = int.Parse(Arg(q, "flowId") ?? Arg(q, "validateKey") ?? "-1");
            string branchId = Arg(q, "branchId");
            List<JObject> list = rows.Where(r => (r["FlowId"] == null ? 0 : (int)r["FlowId"]) > flowId)
                .Where(r => string.IsNullOrEmpty(branchId) || string.IsNullOrWhiteSpace((string)r["BranchId"]) || Eq(r["BranchId"], branchId)
                    || ((string)r["BranchId"]).Contains("," + branchId.Trim() + ","))
                .ToList();
            return new SyncListResponse<JObject> { List = EveryColumn(list, rows), MaxFlowId = Math.Max(MaxFlowId(list), flowId) };
        }

        /// <summary>
        /// 答出的行（已是副本）各带齐该表各行有的列，种子没给的为 null：真实服务器同一表的行列相同
        /// </summary>
        private static List<JObject> EveryColumn(List<JObject> answered, List<JObject> table)
        {
            List<string> columns = table.SelectMany(r => r.Properties().Select(p => p.Name)).Distinct().ToList();
            foreach (JObject r in answered)
            {
                foreach (string c in columns.Where(c => r.Property(c) == null))
                {
                    r[c] = JValue.CreateNull();
                }
            }
            return answered;
        }

        /// <summary>
        /// 门店下拉：种子 Branch 表，Id 即 BranchId
        /// </summary>
        private DataTable RetailBranch()
        {
            DataTable dt = new DataTable("Branch");
            dt.Columns.Add("Id");
            dt.Columns.Add("Name");
            dt.Columns.Add("Property");
            dt.Columns.Add("ParentId");
            dt.Columns.Add("SystemId");
            foreach (JObject b in _seed.Table("Branch"))
            {
                dt.Rows.Add((string)b["BranchId"], (string)b["Name"], (string)b["Property"] ?? "", (string)b["ParentId"] ?? "", (string)b["SystemId"] ?? "");
            }
            return dt;
        }

        /// <summary>
        /// State：0 成功，1 门店不存在，2 该门店的 POS 机号已被另一台机器占用，3 POS 机号为空
        /// </summary>
        private SavePosResponse SavePos(JObject r)
        {
            string branchId = (string)r["BranchId"], posId = (string)r["POSId"], loginIp = (string)r["LoginIp"];
            if (!_seed.Table("Branch").Any(b => Eq(b["BranchId"], branchId)))
            {
                return new SavePosResponse { State = 1, POSId2 = posId };
            }
            if (string.IsNullOrWhiteSpace(posId))
            {
                return new SavePosResponse { State = 3, POSId2 = posId };
            }
            if (_store.List("Pos").Any(o => Eq(o["BranchId"], branchId) && Eq(o["POSId"], posId) && !Eq(o["LoginIp"], loginIp)))
            {
                return new SavePosResponse { State = 2, POSId2 = posId };
            }
            _store.Put("Pos", o => Eq(o["BranchId"], branchId) && Eq(o["LoginIp"], loginIp), r);
            return new SavePosResponse { State = 0, POSId2 = posId };
        }

        /// <summary>
        /// 门店设置：上传过的优先，否则取种子中同名分组里该门店的一行
        /// </summary>
        private JObject BranchSet(string kind, string branchId)
        {
            JObject row = _store.List(kind).FirstOrDefault(o => Eq(o["BranchId"], branchId));
            if (row == null && _seed.Token(kind) is JArray seeded)
            {
                row = seeded.OfType<JObject>().FirstOrDefault(o => Eq(o["BranchId"], branchId));
            }
            return row;
        }

        /// <summary>
        /// 保存上传的零售单（含明细、付款行），返回保存的单据
        /// </summary>
        private JArray InsertRetail(JObject request)
        {
            JArray saved = new JArray();
            foreach (JObject retail in (request["list"] as JArray ?? new JArray()).OfType<JObject>())
            {
                if (string.IsNullOrEmpty((string)retail["Id"]))
                {
                    throw new InvalidOperationException("零售单号为空");
                }
                bool again = _store.List("Retail").Any(o => Same(o, retail, "Id"));
                _store.Put("Retail", o => Same(o, retail, "Id"), retail);
                if (!again)
                {
                    TakeVipPays(retail);
                }
                saved.Add(retail);
            }
            return saved;
        }

        /// <summary>
        /// 与本地 RetailDao.GetLocalMaxFlowId 同规则：key 为 机构号;日期;POS号，取已上传零售单中 RT+三者 开头、再加 4 位流水的最大单号
        /// </summary>
        private string SheetIdService(string key)
        {
            string[] keys = (key ?? "").Split(';');
            if (keys.Length < 3)
            {
                throw new ArgumentException("key");
            }
            string pre = "RT" + keys[0] + keys[1] + keys[2];
            return _store.List("Retail").Select(o => ((string)o["Id"] ?? "").Trim())
                .Where(id => id.StartsWith(pre, StringComparison.Ordinal) && id.Length == pre.Length + 4)
                .OrderBy(id => id, StringComparer.Ordinal).LastOrDefault() ?? "";
        }

        /// <summary>
        /// 升级包放在 exe 旁 folder/{版本号}/ 下；取最高版本，与客户端不同则返回其文件（exe 旁的相对路径，下载时原样作 FielPath 发回），否则不升级
        /// </summary>
        private ServerInfo CheckUpgradeVersion(JObject client, string folder)
        {
            string clientVersion = (string)client["ClientVersion"];
            string root = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, folder);
            DirectoryInfo latest = Directory.Exists(root)
                ? new DirectoryInfo(root).GetDirectories().OrderBy(d => d.Name, StringComparer.Ordinal).LastOrDefault()
                : null;
            if (latest == null || latest.Name == clientVersion || latest.GetFiles().Length == 0)
            {
                return new ServerInfo { UpgradeType = 0, ServerVersion = "", UpgradeFoder = "", Files = new List<string>() };
            }
            return new ServerInfo
            {
                UpgradeType = 99,
                ServerVersion = latest.Name,
                UpgradeFoder = latest.Name,
                Files = latest.GetFiles().Select(f => Path.Combine(folder, latest.Name, f.Name)).ToList()
            };
        }

        /// <summary>
        /// 有效期内（DBeginDate 之后、至 DEndDate）的折扣码明细：单据带码时配商品或类别（明细类别为商品类别的前缀），
        /// 单据不带码时按明细的码（多码）配商品；列如 POS 所读：折扣值在前，branchid 为单据的 BranchId
        /// </summary>
        private List<JObject> DiscountCodes(string table, string code, string itemId, string itemClsId)
        {
            string now = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            return Rows(table, "Id").Where(h => string.CompareOrdinal(now, (string)h["DBeginDate"] ?? "") > 0 && string.CompareOrdinal(now, (string)h["DEndDate"] ?? "") <= 0)
                .SelectMany(h => (h["Details"] as JArray ?? new JArray()).OfType<JObject>().Select(d => new { h, d }))
                .Where(x => Blank((string)x.h["DiscountCode"]) ? Eq(x.d["DiscountCode"], code) && Eq(x.d["ItemId"], itemId)
                    : Eq(x.h["DiscountCode"], code) && (Eq(x.d["ItemId"], itemId) || (!Blank((string)x.d["ItemClsId"]) && itemClsId.StartsWith((string)x.d["ItemClsId"]))))
                .Select(x => new JObject { ["DiscountValue"] = x.h["DiscountValue"], ["ReuseFlag"] = x.d["ReuseFlag"] ?? x.h["ReuseFlag"], ["ItemId"] = x.d["ItemId"],
                    ["ItemClsId"] = x.d["ItemClsId"], ["DiscountFlag"] = x.h["DiscountFlag"], ["branchid"] = (string)x.h["BranchId"] ?? "" })
                .ToList();
        }

        /// <summary>
        /// 一张礼券：券类的字段在前，券自己的字段（Id、Status、VipId、有效期）覆盖其上；没有该券为空表
        /// </summary>
        private JArray GiftCertificate(string giftCardNo)
        {
            JArray rows = new JArray();
            foreach (JObject ticket in _seed.Table("GiftCertificate").Where(t => Eq(t["Id"], giftCardNo)))
            {
                JObject row = (JObject)(_seed.Table("GiftTicketCls").FirstOrDefault(c => Eq(c["Id"], (string)ticket["GiftTicketId"]))
                    ?? new JObject()).DeepClone();
                row.Merge(ticket);
                rows.Add(row);
            }
            return rows;
        }

        /// <summary>
        /// 分段写入上传的文件：SendByte 写在 OffSet 处，第一段（OffSet 0）重建文件；返回文件名
        /// </summary>
        private string UploadFileInfo(JObject r)
        {
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UploadFile");
            Directory.CreateDirectory(dir);
            string name = Path.GetFileName((string)r["Name"] ?? "");
            if (name.Length == 0)
            {
                throw new ArgumentException("没有文件名");
            }
            byte[] data = (byte[])r["SendByte"] ?? new byte[0];
            long offset = (long?)r["OffSet"] ?? 0;
            using (FileStream fs = new FileStream(Path.Combine(dir, name), offset == 0 ? FileMode.Create : FileMode.OpenOrCreate, FileAccess.Write))
            {
                fs.Seek(offset, SeekOrigin.Begin);
                fs.Write(data, 0, data.Length);
            }
            return name;
        }

        /// <summary>
        /// 分段读取升级文件：从 CurrentIndex 起读 OffSet 字节
        /// </summary>
        private KMFile DownloadFile(JObject r)
        {
            KMFile file = r.ToObject<KMFile>();
            string full = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file.FielPath ?? ""));
            if (!new[] { "Upgrade", "UpThegradePack" }.Any(d => full.StartsWith(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, d) + Path.DirectorySeparatorChar)) || !File.Exists(full))
            {
                throw new FileNotFoundException("升级文件不存在", file.FileName);
            }
            using (FileStream fs = File.OpenRead(full))
            {
                file.FileSize = fs.Length;
                long count = Math.Max(0, Math.Min(file.OffSet, fs.Length - file.CurrentIndex));
                byte[] data = new byte[count];
                fs.Seek(file.CurrentIndex, SeekOrigin.Begin);
                int read = 0;
                while (read < count)
                {
                    int n = fs.Read(data, read, (int)count - read);
                    if (n <= 0) break;
                    read += n;
                }
                file.FileData = data;
            }
            return file;
        }

        /// <summary>
        /// 表结构：按种子表各列的取值推断类型，FlowId 为自增标识
        /// </summary>
        private List<TableStructRequest> TableStruct(string tables)
        {
            var result = new List<TableStructRequest>();
            foreach (string t in (tables ?? "").Split(',').Where(s => s.Length > 0))
            {
                List<JObject> rows = TableRows(t);
                foreach (string field in rows.SelectMany(r => r.Properties().Select(p => p.Name)).Distinct())
                {
                    JToken sample = rows.Select(r => r[field]).FirstOrDefault(v => v != null && v.Type != JTokenType.Null);
                    bool number = sample != null && (sample.Type == JTokenType.Integer || sample.Type == JTokenType.Float);
                    result.Add(new TableStructRequest
                    {
                        TableName = t,
                        Field = field,
                        DbType = number ? (sample.Type == JTokenType.Integer ? "int" : "decimal") : "varchar",
                        Length = number ? 18 : 200,
                        Scale = number && sample.Type == JTokenType.Float ? 4 : (int?)null,
                        PK = field == "FlowId",
                        IsCanNull = field != "FlowId",
                        DefaultValue = null
                    });
                }
            }
            return result;
        }

        /// <summary>
        /// 分页取种子表数据（gzip 后 base64），每行带 MaxFlowId；first=False 时只取 FlowId 大于 maxFlowId 的行
        /// </summary>
        private string BaseData(Dictionary<string, string> q)
        {
            bool first = string.Equals(Arg(q, "first"), "True", StringComparison.OrdinalIgnoreCase);
            int maxFlowId = int.Parse(Arg(q, "maxFlowId") ?? "0");
            int page = int.Parse(Arg(q, "currentPage") ?? "0");
            int size = int.Parse(Arg(q, "pageSize") ?? "500");
            List<JObject> table = TableRows(Arg(q, "tableName"));
            List<JObject> rows = table
                .Where(r => first || (r["FlowId"] == null ? 0 : (int)r["FlowId"]) > maxFlowId)
                .OrderBy(r => r["FlowId"] == null ? 0 : (int)r["FlowId"]).Skip(page * size).Take(size).ToList();
            foreach (JObject r in rows)
            {
                r["MaxFlowId"] = r["FlowId"] == null ? 0 : (int)r["FlowId"];
            }
            return Zip(new JArray(EveryColumn(rows, table)).ToString(Formatting.None));
        }

        /// <summary>
        /// 后台表的行（种子上叠存档里改过的行）：种子写作 {表名}Id 的列按表的列名 Id 答出（RalneRel 增量备份按 Id 找行）
        /// </summary>
        private List<JObject> TableRows(string table)
        {
            return Rows(table).Select(r =>
            {
                JObject row = (JObject)r.DeepClone();
                JProperty id = row.Property(table + "Id");
                if (id != null && row.Property("Id") == null) id.Replace(new JProperty("Id", id.Value));
                return row;
            }).ToList();
        }

        /// <summary>
        /// UTF-8 文本 gzip 压缩后 base64（客户端 GetBaseData、GetFirstTranToJson 按此解压）
        /// </summary>
        private static string Zip(string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            using (var ms = new MemoryStream())
            {
                using (var zip = new GZipStream(ms, CompressionMode.Compress, true))
                {
                    zip.Write(bytes, 0, bytes.Length);
                }
                return Convert.ToBase64String(ms.ToArray());
            }
        }

        #endregion
    }
}
