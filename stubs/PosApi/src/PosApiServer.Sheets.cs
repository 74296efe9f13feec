// Stand-in for the head-office /posapi HTTP server (not in the tree): the calls of the store sheets
// (业务单据, SheetClient): the operator's function grants, branch stock, the items' status, the source
// deliveries of a receipt, the suppliers, customers and their prices, and each sheet's save-and-approve,
// kept in the store with its lines.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace PosApi
{
    public partial class PosApiServer
    {
        /// <summary>
        /// SheetClient.SaveAndApprove{单据}：请求里同名（清场盘点为 BriefStockTaking，加工为整个请求）的表头与明细
        /// </summary>
        private static readonly string[] SheetKinds =
        {
            "StockTaking", "BriefStockTaking", "ClearOutStockTaking", "EnquiryRequest", "DeliveryReceiving",
            "SupplierDeliveryReceiving", "SupplierDeliveryReturning", "DeliveryReturning", "TransferOut", "TransferIn",
            "TransferInternal", "TransferRequest", "StockAdjust", "PriceAdjust", "SalesTicket"
        };

        private void SheetRoutes()
        {
            // 单据界面的保存、审核、打印权限
            _get["Sys/GetFunPower"] = (q, b) => FunPower(Arg(q, "funcId"), Arg(q, "operId"));

            // 单据保存（IsApprove 时同时审核），单据种类即存储分类
            foreach (string kind in SheetKinds)
            {
                _post["Sheet/SaveAndApprove" + kind] = (q, b) => SaveSheet(kind, JObject.Parse(b));
            }
            // 加工单：单号由总部给，返回单号
            _post["Sheet/SaveAndApproveProcessing"] = (q, b) =>
            {
                JObject r = JObject.Parse(b);
                string branchId = (string)r["BranchId"], day = DateTime.Now.ToString("yyMMdd");
                r["Id"] = "JG" + branchId + day + _store.Next("SheetNo:JG" + branchId + day).ToString().PadLeft(4, '0');
                SaveSheet("Processing", new JObject { ["Processing"] = r, ["IsApprove"] = Eq(r["ApproveFlag"], "1") });
                return (string)r["Id"];
            };
            // 加工 BOM（种子 BOM：Id、BOMName、BranchId 空为各店通用；BOMEntry：BOMId、Sequence、ItemId、BOMQty、Flag）
            _get["Sheet/GetBOM"] = (q, b) => _seed.Table("BOM").Where(m => (Blank(Arg(q, "Id")) || Eq(m["Id"], Arg(q, "Id")))
                && (Blank((string)m["BranchId"]) || Blank(Arg(q, "BranchId")) || Eq(m["BranchId"], Arg(q, "BranchId")))).ToList();
            _get["Sheet/GetBOMEntry"] = (q, b) => _seed.Table("BOMEntry").Where(e => Eq(e["BOMId"], Arg(q, "Id"))).OrderBy(e => (int)e["Sequence"]).ToList();
            _get["Sheet/IsApproveStockTaking"] = (q, b) => Sheets("StockTaking").Any(s => Eq(s["Id"], Arg(q, "id")) && Eq(s["ApproveFlag"], "1"));

            // 盘点批次（种子 StockTakingBatch：BatchId、BranchId、SheetType、BeginDate、EndDate、CloseFlag，ItemIds 空为全场）
            _get["Sheet/GetBatchListByParam"] = (q, b) => Batches().Where(t => Eq(t["BranchId"], Arg(q, "branchId"))
                && (Blank(Arg(q, "sheetType")) || Eq(t["SheetType"] ?? "PD", Arg(q, "sheetType")))
                && string.CompareOrdinal((string)t["BeginDate"] ?? "", Arg(q, "endDate") ?? "") <= 0
                && string.CompareOrdinal((string)t["EndDate"] ?? "9999", Arg(q, "beginDate") ?? "") >= 0)
                .Select(t => new JObject { ["BatchId"] = t["BatchId"], ["BatchName"] = t["BatchName"], ["BeginDate"] = t["BeginDate"], ["EndDate"] = t["EndDate"] }).ToList();
            _get["Sheet/IsEffectiveBatch"] = (q, b) => Batches().Any(t => Eq(t["BatchId"], Arg(q, "batchId")));
            _get["Sheet/OnAddItemValidationeBatch"] = (q, b) => Batches().Any(t => Eq(t["BatchId"], Arg(q, "batchId"))
                && ((t["ItemIds"] as JArray ?? new JArray()).Count == 0 || t["ItemIds"].Any(i => Eq(i, Arg(q, "ItemId")))));

            // 库存：种子库存行加已审核单据的出入库
            _get["Item/GetBranchStockNum"] = (q, b) => Stock(Arg(q, "itemId"), Arg(q, "branchId")).Sum(s => (double)s["StockQty"]);
            // 组合商品：Flag 1 为出库 ItemNum 个所需的各子商品数量（种子 ItemCombine：ItemId、ChildItemId、Qty），Flag 0 为该商品的库存
            _get["Item/GetChildItemStockNum"] = (q, b) => Arg(q, "Flag") == "1"
                ? _seed.Table("ItemCombine").Where(c => Eq(c["ItemId"], Arg(q, "ItemId"))).Select(c => new JObject
                {
                    ["BranchId"] = Arg(q, "BranchId"), ["ItemId"] = c["ChildItemId"], ["ItemName"] = SeedItem((string)c["ChildItemId"])?["Name"],
                    ["StockQty"] = (double)c["Qty"] * double.Parse(Arg(q, "ItemNum") ?? "0")
                }).ToList()
                : Stock(Arg(q, "ItemId"), Arg(q, "BranchId"));
            // 生鲜商品（种子 Item.FreshFlag 为 1）中门店库存不够出库数量的
            _post["Sheet/CheckFreshQty"] = (q, b) =>
            {
                JObject r = JObject.Parse(b);
                return (r["DetailList"] as JArray ?? new JArray()).OfType<JObject>()
                    .Where(d => Eq(SeedItem((string)d["ItemId"])?["FreshFlag"], "1")
                        && Stock((string)d["ItemId"], (string)r["BranchId"]).Sum(s => (double)s["StockQty"]) < ((double?)d["ActualQty"] ?? 0))
                    .ToList();
            };
            _get["Sheet/GetItemStockInfo"] = (q, b) => Stock(Arg(q, "itemId"), Arg(q, "branchId"));
            // 负库存控制："0" 不控制（库存行允许负库存），"2" 不允许出库
            _get["Sheet/GetStockNegative"] = (q, b) => Stock(Arg(q, "ItemId"), Arg(q, "BranchId")).Any(s => Eq(s["StockNegative"], "1")) ? "0" : "2";

            // 保存前剔除总部已淘汰或已删除的商品：返回提示，空为都可用
            _post["Sheet/RemoveItemList"] = (q, b) =>
            {
                var bad = (JObject.Parse(b)["ItemList"] as JArray ?? new JArray()).OfType<JObject>()
                    .Where(i => { JObject item = SeedItem((string)i["Id"]); return item == null || Eq(item["ItemStatus"], "2"); })
                    .Select(i => "[" + (string)i["Id"] + "]" + (string)i["Name"]).ToList();
                return bad.Count == 0 ? "" : "商品" + string.Join("、", bad) + "在总部已淘汰或不存在，请删除后再保存。";
            };

            // 单据可选的机构：调拨类（TA、TB、TR）为其他门店，采购类（CG、PI、RO、CT）与新品申请（NIA）为本店可用的供应商
            // （种子 Supplier，BranchId 空为各店通用，带经营方式 SellWay），其余为本店的配送中心（Branch.DeliveryBranchId）；可按编号或名称查
            _get["Branch/GetDCBranchListByParam"] = (q, b) =>
            {
                string own = Arg(q, "branchId"), id = Arg(q, "searchBranchId"), name = Arg(q, "searchBranchName");
                JObject self = _seed.Table("Branch").FirstOrDefault(r => Eq(r["BranchId"], own));
                bool transfer = new[] { "TA", "TB", "TR" }.Contains(Arg(q, "sheetType"));
                IEnumerable<JObject> rows = new[] { "CG", "PI", "RO", "CT", "NIA" }.Contains(Arg(q, "sheetType"))
                    ? Suppliers(own).Select(r => new JObject { ["BranchId"] = r["SupplierId"] ?? r["Id"], ["Name"] = r["Name"], ["SellWay"] = r["SellWay"] ?? "" })
                    : _seed.Table("Branch").Where(r => transfer ? !Eq(r["BranchId"], own) : self != null && Eq(r["BranchId"], (string)self["DeliveryBranchId"]));
                return rows.Where(r => (Blank(id) && Blank(name)) || (!Blank(id) && ((string)r["BranchId"]).Contains(id)) || (!Blank(name) && ((string)r["Name"]).Contains(name)))
                    .Select(r => r["SellWay"] == null ? new JObject { ["BranchId"] = r["BranchId"], ["Name"] = r["Name"] }
                        : new JObject { ["BranchId"] = r["BranchId"], ["Name"] = r["Name"], ["SellWay"] = r["SellWay"] }).ToList();
            };

            // 采购：供应商的业务员（Supplier.SalesMan）；商品对供应商的进价（种子 ItemBranchSupplierPrice：ItemId、SupplierId、
            // BranchId 空为各店、PurchasePrice，没有时取商品的 PurchasePrice）；与供应商没有供应关系的商品（ItemBranchSupplierPrice
            // 或 Item.SupplierId 都不是该供应商的）
            _get["Operator/GetSupplierSalesman"] = (q, b) => (string)Suppliers(null).FirstOrDefault(r => Eq(r["SupplierId"] ?? r["Id"], Arg(q, "supplierId")))?["SalesMan"] ?? "";
            _get["Sheet/GetItemPurchasePrice"] = (q, b) => PurchasePrice(SeedItem(Arg(q, "itemId")) ?? SeedItem(Arg(q, "itemBarcode")), Arg(q, "supplierId"), Arg(q, "branchId"));
            _post["Sheet/IsExistItemSupplier"] = (q, b) =>
            {
                JObject r = JObject.Parse(b);
                string supplierId = (string)r["supplierId"], branchId = (string)r["branchId"];
                return ((string)r["itemIds"] ?? "").Split(',').Select(s => s.Trim().Trim('\'').Replace("''", "'")).Where(s => s.Length > 0)
                    .Where(id => !SupplierPrices(id, supplierId, branchId).Any() && !Eq(SeedItem(id)?["SupplierId"], supplierId))
                    .Select(id => "[" + id + "]" + (string)SeedItem(id)?["Name"]).ToList();
            };

            // 来源单已被同类（CG 即 PI，CT 即 RO）已审核的单据引用
            _get["Sheet/IsPosVoucherHasQuote"] = (q, b) =>
            {
                string type = Arg(q, "sheetType") == "CG" ? "PI" : Arg(q, "sheetType") == "CT" ? "RO" : Arg(q, "sheetType"), voucherId = Arg(q, "voucherId");
                bool quoted = !Blank(voucherId) && SheetKinds.SelectMany(Sheets).Any(s => Eq(s["VoucherId"], voucherId) && Eq(s["ApproveFlag"], "1")
                    && (s["Type"] == null || Eq(s["Type"], type)));
                return new JObject { ["Result"] = quoted, ["Msg"] = quoted ? "原始单号：" + voucherId + "已经被引用" : "" };
            };

            // 批发：本店可用的客户（种子 Customer，CustomerEntity 各列，BranchId 空为各店通用；SuperGrantFlag 为 1 时各店的都列出），
            // 可按编号、名称、电话查；客户的批发价（商品条码的 ItemBarcodeUnit.SalesPrice，否则商品的 SalesPrice，再否则零售价）；
            // 操作员可选的业务员（本门店 SalesmanFlag 为 1 的操作员）
            _get["Sheet/GetCustomerListByParam"] = (q, b) => _seed.Table("Customer")
                .Where(c => Eq(Arg(q, "SuperGrantFlag") == "1" ? "" : c["BranchId"], "") || Eq(c["BranchId"], Arg(q, "BranchId")))
                .Where(c => !Eq(c["Status"], "0") && (Blank(Arg(q, "CustomerId")) || ((string)(c["Id"] ?? c["CustomerId"])).Contains(Arg(q, "CustomerId")))
                    && (Blank(Arg(q, "CustomerName")) || ((string)c["Name"] ?? "").Contains(Arg(q, "CustomerName")))
                    && (Blank(Arg(q, "Mobile")) || ((string)c["Mobile"] ?? "").Contains(Arg(q, "Mobile"))))
                .Select(c => new JObject { ["Id"] = c["Id"] ?? c["CustomerId"], ["Name"] = c["Name"], ["Linkman"] = c["Linkman"] ?? "", ["Mobile"] = c["Mobile"] ?? "", ["SalesMan"] = c["SalesMan"] ?? "" }).ToList();
            // 要货模板（种子 EnquiryTemplate，OperBranchId 为配送基准机构，空为全部；明细 Details 随同步下发）：编号或名称含筛选字
            _get["Sheet/GetEnquiryTemplate"] = (q, b) => _seed.Table("EnquiryTemplate")
                .Where(t => (Blank((string)t["OperBranchId"]) || Eq(t["OperBranchId"], Arg(q, "branchId")))
                    && (Blank(Arg(q, "templateId")) || ((string)t["Id"]).Contains(Arg(q, "templateId")) || ((string)t["Name"] ?? "").Contains(Arg(q, "templateName"))))
                .Select(t => new JObject { ["Id"] = t["Id"], ["Name"] = t["Name"], ["Memo"] = t["Memo"] ?? "" }).ToList();
            _get["Sheet/GetItemSalesPrice"] = (q, b) =>
            {
                JObject item = SeedItem(Arg(q, "itemId")) ?? SeedItem(Arg(q, "barCode"));
                JObject unit = _seed.Table("ItemBarcodeUnit").FirstOrDefault(u => Eq(u["Barcode"], Arg(q, "barCode")) && u["SalesPrice"] != null);
                return unit != null ? Number(unit["SalesPrice"]) : item == null ? 0 : Number(item["SalesPrice"] ?? item["RetailPrice"]);
            };
            _get["Sheet/GetSalesManByOperId"] = (q, b) =>
            {
                JObject oper = _seed.Table("Operator").FirstOrDefault(o => Eq(o["OperatorId"] ?? o["Id"], Arg(q, "operId")));
                return _seed.Table("Operator").Where(o => Eq(o["SalesmanFlag"], "1") && oper != null && Eq(o["BranchId"], (string)oper["BranchId"]))
                    .Select(o => new JObject { ["Id"] = o["OperatorId"] ?? o["Id"], ["Name"] = o["Name"] }).ToList();
            };

            // 单据审核权：单据类型对应的功能（种子 SysFunc.SheetType）上操作员有“审核”按钮的授权
            _get["Sheet/HasMuApproveOneLever"] = (q, b) =>
            {
                JObject f = _seed.Table("SysFunc").FirstOrDefault(r => Eq(r["SheetType"], Arg(q, "sheetType")));
                JObject p = f == null ? null : FunPower((string)f["FuncId"], Arg(q, "operId")).OfType<JObject>().FirstOrDefault();
                int at = p == null ? -1 : ((string)p["FuncCaption"] ?? "").Split(',').ToList().IndexOf("审核");
                bool ok = at >= 0 && ((string)p["OperGrant"] ?? "").Length > at && ((string)p["OperGrant"])[at] == '1';
                return new JObject { ["Result"] = ok, ["Msg"] = ok ? "" : "您没有审核该单据的权限" };
            };
            // 单据查询（总部的 SQL 片段）：替身只执行单张单据表的查询（如调价单审核前的“已审核”检查），见 SheetSql
            _get["Sheet/GetTableBySql"] = (q, b) => SheetSql(Arg(q, "sqlColumns"), Arg(q, "sqlFromTables"), Arg(q, "sqlWhere"));
            // 操作日志上传：记入存储
            _post["Sys/InsertUserLog"] = (q, b) =>
            {
                _store.Add("UserLog", JObject.Parse(b));
                return true;
            };

            // 配送收货、调拨入库的来源单
            _get["Sheet/GetVoucherListByParam"] = (q, b) => Vouchers(Arg(q, "sheetType"), Arg(q, "branchId"), Arg(q, "voucherId"));
            _post["Sheet/GetVoucherTable"] = (q, b) => VoucherLines((string)JObject.Parse(b)["Param"]);
            _get["Sheet/ExistsApproveReceiving"] = (q, b) => Received(Arg(q, "deliveryId"));
            _get["Sheet/VoucherIsCancelState"] = (q, b) => Deliveries().Any(d => Eq(d["Id"], Arg(q, "voucherId")) && !Eq(d["CancelState"], "0"));
            // 配送单列表（DeliveryEntity：SheetId 为单号，明细带商品名称与金额），各条件为空时不限
            _get["Sheet/GetDeliveryList"] = (q, b) => Deliveries()
                .Where(d => Blank(Arg(q, "DCBranchId")) || Eq(d["DCBranchId"], Arg(q, "DCBranchId")))
                .Where(d => Blank(Arg(q, "BranchId")) || Eq(d["BranchId"], Arg(q, "BranchId")))
                .Where(d => Blank(Arg(q, "ApproveFlag")) || Eq(d["ApproveFlag"], Arg(q, "ApproveFlag")))
                .Where(d => Blank(Arg(q, "PickFlag")) || Eq(d["PickFlag"], Arg(q, "PickFlag")))
                .Where(d => Blank(Arg(q, "OperDate")) || ((string)d["OperDate"] ?? "").StartsWith(Arg(q, "OperDate")))
                .Select(d => new JObject
                {
                    ["SheetId"] = d["Id"], ["Type"] = d["Type"] ?? "DO", ["DCBranchId"] = d["DCBranchId"], ["BranchId"] = d["BranchId"],
                    ["BranchName"] = BranchName((string)d["BranchId"]), ["Amount"] = d["Amount"], ["OperDate"] = d["OperDate"],
                    ["ApproveFlag"] = d["ApproveFlag"], ["PickFlag"] = d["PickFlag"], ["Memo"] = d["Memo"],
                    ["Details"] = new JArray(VoucherLines((string)d["Id"]).OfType<JObject>().Select(l => new JObject
                    {
                        ["SheetId"] = d["Id"], ["ItemId"] = l["ItemId"], ["Barcode"] = l["Barcode"], ["ItemName"] = l["ItemName"], ["ActualQty"] = l["Qty"],
                        ["ActualPrice"] = l["ActualPrice"], ["Factor"] = l["UnitFactor"], ["SubAmt"] = Math.Round((double)l["Qty"] * (double)l["ActualPrice"], 2)
                    }))
                }).ToList();

            // 智能要货：模式 1 为门店在起止日期（营业日期）内上传的销售里各商品的销量（退货抵减，没有销量的不列），
            // 模式 2 为门店库存低于种子 Stock 行下限（LowerLimit）的商品，补到上限（UpperLimit）；进价如 GetItemPurchasePrice
            _get["Sheet/GetAutoReplementList"] = (q, b) => AutoReplement(Arg(q, "branchId"), Arg(q, "mode"), Arg(q, "beginDate"), Arg(q, "endDate"));

            ShopRoutes();
        }

        private double PurchasePrice(JObject item, string supplierId, string branchId)
        {
            JObject price = item == null ? null : SupplierPrices((string)(item["ItemId"] ?? item["Id"]), supplierId, branchId).FirstOrDefault();
            return price != null ? Number(price["PurchasePrice"]) : item != null ? Number(item["PurchasePrice"]) : 0;
        }

        private List<JObject> AutoReplement(string branchId, string mode, string beginDate, string endDate)
        {
            var qty = new Dictionary<string, double>(StringComparer.OrdinalIgnoreCase);
            if (mode == "1")
            {
                List<JObject> sales = _store.List("Retail").Where(r =>
                {
                    string day = ((string)r["BusinessDate"] ?? "").Trim();
                    day = day.Substring(0, Math.Min(10, day.Length));
                    return Eq(r["BranchId"], branchId) && string.CompareOrdinal(day, beginDate ?? "") >= 0 && string.CompareOrdinal(day, endDate ?? "") <= 0;
                }).ToList();
                foreach (string itemId in sales.SelectMany(r => (r["Details"] as JArray ?? new JArray()).Select(l => ((string)l["ItemId"] ?? "").Trim())).Distinct())
                {
                    var sold = new Dictionary<string, double>(StringComparer.OrdinalIgnoreCase);
                    sales.ForEach(r => AddLines(sold, r, "Details", "ActualQty", 1, itemId));
                    qty[itemId] = sold.Values.Sum();
                }
            }
            else if (mode == "2")
            {
                foreach (JObject s in _seed.Table("Stock").Where(s => Eq(s["BranchId"], branchId)))
                {
                    string itemId = ((string)s["ItemId"]).Trim();
                    double stock = Stock(itemId, branchId).Sum(r => (double)r["StockQty"]);
                    if (stock < Number(s["LowerLimit"])) qty[itemId] = Number(s["UpperLimit"]) - stock;
                }
            }
            return qty.Where(p => p.Value > 0).Select(p =>
            {
                JObject item = SeedItem(p.Key) ?? new JObject();
                return new JObject
                {
                    ["ItemId"] = p.Key, ["ItemName"] = item["Name"], ["BarCode"] = item["Barcode"], ["ActualPrice"] = PurchasePrice(item, null, branchId),
                    ["DeliveryUnitFactor"] = item["DeliveryUnitFactor"] ?? 1, ["DeliveryFactor"] = item["DeliveryFactor"] ?? 1,
                    ["ValuationFlag"] = item["ValuationFlag"] ?? "0", ["ActualQty"] = Math.Round(p.Value, 4)
                };
            }).ToList();
        }

        /// <summary>
        /// 门店可用的供应商（branchId 为空时全部）
        /// </summary>
        private IEnumerable<JObject> Suppliers(string branchId)
        {
            return _seed.Table("Supplier").Where(r => Blank(branchId) || Blank((string)r["BranchId"]) || Eq(r["BranchId"], branchId));
        }

        /// <summary>
        /// 商品与供应商在门店的供应关系与进价（branchIds 可为分号分隔的几个门店）
        /// </summary>
        private IEnumerable<JObject> SupplierPrices(string itemId, string supplierId, string branchIds)
        {
            string[] branches = (branchIds ?? "").Split(';');
            return _seed.Table("ItemBranchSupplierPrice").Where(r => Eq(r["ItemId"], itemId) && Eq(r["SupplierId"], supplierId)
                && (Blank((string)r["BranchId"]) || branches.Any(x => Eq(r["BranchId"], x))));
        }

        /// <summary>
        /// 总部单据表对应的存储分类（表名不同的两种，其余同名）
        /// </summary>
        private static readonly Dictionary<string, string> SheetTables = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "ReceivingNote", "SupplierDeliveryReceiving" }, { "Returning", "SupplierDeliveryReturning" }
        };

        /// <summary>
        /// GetTableBySql 的单表查询：from 为“单据表 别名”，条件为若干“and 别名.列 =（或 &lt;&gt;）'值'”（列可包 isnull(…,'')），
        /// 列为常量或“别名.列 [as 名称]”；行取存储中的该种单据。联表、函数列、排序等总部的 SQL 替身不执行，报错
        /// </summary>
        private List<JObject> SheetSql(string columns, string from, string where)
        {
            Match t = Regex.Match(from ?? "", @"^\s*(?:dbo\.)?(\w+)\s+(\w+)\s*$");
            string kind = t.Success ? (SheetTables.ContainsKey(t.Groups[1].Value) ? SheetTables[t.Groups[1].Value]
                : SheetKinds.FirstOrDefault(k => k.Equals(t.Groups[1].Value, StringComparison.OrdinalIgnoreCase))) : null;
            Regex cond = new Regex(@"^\s*and\s+(?:isnull\(\s*)?" + (t.Success ? t.Groups[2].Value : "a") + @"\.(\w+)(?:\s*,\s*''\s*\))?\s*(=|<>)\s*'((?:[^']|'')*)'", RegexOptions.IgnoreCase);
            var tests = new List<Func<JObject, bool>>();
            string rest = where ?? "";
            for (Match m = cond.Match(rest); m.Success; m = cond.Match(rest))
            {
                string col = m.Groups[1].Value, value = m.Groups[3].Value.Replace("''", "'");
                bool equal = m.Groups[2].Value == "=";
                tests.Add(r => Eq(r[col] ?? "", value) == equal);
                rest = rest.Substring(m.Length);
            }
            var cols = (columns ?? "").Split(',').Select(c => Regex.Match(c, @"^\s*(?:(\d+|'[^']*')|\w+\.(\w+)(?:\s+(?:as\s+)?(\w+))?)\s*$", RegexOptions.IgnoreCase)).ToList();
            if (kind == null || rest.Trim().Length > 0 || cols.Any(c => !c.Success))
            {
                throw new NotSupportedException("替身只执行单张单据表的查询");
            }
            return Sheets(kind).Where(r => tests.All(x => x(r))).Select(r =>
            {
                JObject o = new JObject();
                int n = 0;
                foreach (Match c in cols)
                {
                    n++;
                    if (c.Groups[1].Success) o["Column" + n] = c.Groups[1].Value.Trim('\'');
                    else o[c.Groups[3].Success ? c.Groups[3].Value : c.Groups[2].Value] = r[c.Groups[2].Value];
                }
                return o;
            }).ToList();
        }

        /// <summary>
        /// 未结束的盘点批次
        /// </summary>
        private IEnumerable<JObject> Batches()
        {
            return _seed.Table("StockTakingBatch").Where(t => !Eq(t["CloseFlag"], "1"));
        }

        private static bool Blank(string s)
        {
            return string.IsNullOrWhiteSpace(s);
        }

        /// <summary>
        /// 功能的按钮（SysFunc.FuncCaption，逗号分隔）与操作员对它的授权（OperFuncGrant.OperGrant，逐位 1/0）
        /// </summary>
        private JArray FunPower(string funcId, string operId)
        {
            JArray rows = new JArray();
            foreach (JObject f in _seed.Table("SysFunc").Where(f => Eq(f["FuncId"], funcId)))
            {
                foreach (JObject g in _seed.Table("OperFuncGrant").Where(g => Eq(g["FuncId"], funcId) && Eq(g["OperatorId"], operId)))
                {
                    rows.Add(new JObject
                    {
                        ["FuncId"] = f["FuncId"], ["FuncName"] = f["Name"], ["FuncCaption"] = f["FuncCaption"],
                        ["OperId"] = g["OperatorId"], ["OperGrant"] = g["OperGrant"]
                    });
                }
            }
            return rows;
        }

        private List<JObject> Sheets(string kind)
        {
            return _store.List("Sheet." + kind);
        }

        /// <summary>
        /// 存单据：表头加明细与其余附带内容，审核（IsApprove，请求不带时看表头的 ApproveFlag）时 ApproveFlag 为 1；已审核的单据不能再存
        /// </summary>
        private bool SaveSheet(string kind, JObject request)
        {
            JProperty head = request.Properties().FirstOrDefault(p => p.Name == kind && p.Value is JObject)
                ?? request.Properties().First(p => p.Value is JObject);
            JObject sheet = (JObject)head.Value.DeepClone();
            string id = (string)sheet["Id"];
            if (Blank(id))
            {
                throw new ArgumentException("单号为空");
            }
            if (Sheets(kind).Any(s => Eq(s["Id"], id) && Eq(s["ApproveFlag"], "1")))
            {
                throw new InvalidOperationException("单据" + id + "已审核");
            }
            bool approve = (bool?)request["IsApprove"] ?? Eq(sheet["ApproveFlag"], "1");
            sheet["ApproveFlag"] = approve ? "1" : "0";
            if (Blank((string)sheet["OperDate"]))
            {
                sheet["OperDate"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            }
            if (approve)
            {
                sheet["ApproveDate"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            }
            foreach (JProperty p in request.Properties().Where(p => p != head && p.Name != "IsApprove"))
            {
                sheet[p.Name] = p.Value.DeepClone();
            }
            _store.Put("Sheet." + kind, s => Eq(s["Id"], id), sheet);
            return true;
        }

        private JObject SeedItem(string idOrBarcode)
        {
            JObject item = _seed.Table("Item").FirstOrDefault(i => Eq(i["ItemId"] ?? i["Id"], idOrBarcode) || Eq(i["Barcode"], idOrBarcode));
            if (item == null)
            {
                JObject code = _seed.Table("ItemBarcode").FirstOrDefault(i => Eq(i["Barcode"], idOrBarcode));
                item = code == null ? null : _seed.Table("Item").FirstOrDefault(i => Eq(i["ItemId"] ?? i["Id"], (string)code["ItemId"]));
            }
            return item;
        }

        private string BranchName(string branchId)
        {
            JObject b = _seed.Table("Branch").FirstOrDefault(r => Eq(r["BranchId"], branchId));
            return b == null ? "" : (string)b["Name"];
        }

        /// <summary>
        /// 单据或销售单 doc 的 lines 列中该商品的行，数量（qtyField 乘包装因子）按 sign 计入 doc 门店的库存
        /// </summary>
        private static void AddLines(Dictionary<string, double> qty, JObject doc, string lines, string qtyField, int sign, string itemId)
        {
            string b = ((string)doc["BranchId"] ?? "").Trim();
            foreach (JObject line in (doc[lines] as JArray ?? new JArray()).OfType<JObject>().Where(l => Eq(l["ItemId"], itemId)))
            {
                double factor = (double?)line["UnitFactor"] ?? 0;
                qty[b] = (qty.ContainsKey(b) ? qty[b] : 0) + sign * ((double?)line[qtyField] ?? 0) * (factor > 0 ? factor : 1);
            }
        }

        /// <summary>
        /// 门店库存（StockEntity 各列）：种子 Stock 行，加已审核、带出入库标志（IOFlag）的单据明细，减上传的销售明细（退货为负数量），
        /// 数量乘包装因子；branchId 为空时列出各门店
        /// </summary>
        private List<JObject> Stock(string itemIdOrBarcode, string branchId)
        {
            JObject item = SeedItem(itemIdOrBarcode);
            if (item == null)
            {
                return new List<JObject>();
            }
            string itemId = (string)(item["ItemId"] ?? item["Id"]);
            var qty = new Dictionary<string, double>(StringComparer.OrdinalIgnoreCase);
            var negative = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (JObject s in _seed.Table("Stock").Where(s => Eq(s["ItemId"], itemId)))
            {
                string b = ((string)s["BranchId"]).Trim();
                qty[b] = (qty.ContainsKey(b) ? qty[b] : 0) + (double)s["StockQty"];
                negative[b] = (string)s["StockNegative"] ?? "0";
            }
            foreach (string kind in SheetKinds)
            {
                foreach (JObject sheet in Sheets(kind).Where(s => Eq(s["ApproveFlag"], "1") && s["IOFlag"] != null))
                {
                    AddLines(qty, sheet, "SheetDetailList", "ItemQty", int.Parse((string)sheet["IOFlag"]), itemId);
                }
            }
            foreach (JObject sale in _store.List("Retail"))
            {
                AddLines(qty, sale, "Details", "ActualQty", -1, itemId);
            }
            return qty.Where(p => Blank(branchId) || Eq(p.Key, branchId)).Select(p => new JObject
            {
                ["BranchId"] = p.Key, ["BranchName"] = BranchName(p.Key), ["ItemId"] = itemId, ["MnemonicCode"] = item["MnemonicCode"],
                ["ItemName"] = item["Name"], ["ItemBarcode"] = item["Barcode"], ["StockQty"] = Math.Round(p.Value, 4),
                ["StockNegative"] = negative.ContainsKey(p.Key) ? negative[p.Key] : "0"
            }).ToList();
        }

        /// <summary>
        /// 配送单：种子 Delivery 表（明细在 DeliveryEntry，SheetId 为配送单号）
        /// </summary>
        private List<JObject> Deliveries()
        {
            return _seed.Table("Delivery");
        }

        /// <summary>
        /// 配送单已有审核的配送收货
        /// </summary>
        private bool Received(string deliveryId)
        {
            return Sheets("DeliveryReceiving").Any(s => Eq(s["VoucherId"], deliveryId) && Eq(s["ApproveFlag"], "1"));
        }

        /// <summary>
        /// 可引用的来源单：配送收货（DI）为发往本门店、已审核、未作废、还没收货的配送单（BranchId/BranchName 为配出机构）；
        /// 调拨入库（TR）为调往本门店、已审核、还没调入的调拨出库单（TargetBranch 为调入门店）
        /// </summary>
        private JArray Vouchers(string sheetType, string branchId, string voucherId)
        {
            IEnumerable<JObject> rows = Enumerable.Empty<JObject>();
            if (sheetType == "DI")
            {
                rows = Deliveries().Where(d => Eq(d["BranchId"], branchId) && Eq(d["ApproveFlag"], "1") && Eq(d["CancelState"], "0") && !Received((string)d["Id"]))
                    .Select(d => new JObject
                    {
                        ["Id"] = d["Id"], ["BranchId"] = d["DCBranchId"], ["BranchName"] = BranchName((string)d["DCBranchId"]),
                        ["Amount"] = (double?)d["Amount"] ?? 0, ["OperDate"] = d["OperDate"], ["Memo"] = d["Memo"] ?? ""
                    });
            }
            else if (sheetType == "TR")
            {
                rows = Sheets("TransferOut").Where(t => Eq(t["DestBranchId"], branchId) && Eq(t["ApproveFlag"], "1")
                    && !Sheets("TransferIn").Any(i => Eq(i["VoucherId"], (string)t["Id"]) && Eq(i["ApproveFlag"], "1")))
                    .Select(t => new JObject
                    {
                        ["Id"] = t["Id"], ["BranchId"] = t["BranchId"], ["BranchName"] = BranchName((string)t["BranchId"]), ["TargetBranch"] = t["DestBranchId"],
                        ["Amount"] = (double?)t["Amount"] ?? 0, ["OperDate"] = t["OperDate"], ["Memo"] = t["Memo"] ?? ""
                    });
            }
            return new JArray(rows.Where(r => Blank(voucherId) || ((string)r["Id"]).Contains(voucherId)));
        }

        /// <summary>
        /// 来源单明细（GetVoucherTable 的 Param 为单号）：配送单或调拨出库单的明细行，加商品名称、规格、计价方式，
        /// 配送单另带收货门店与作废标志
        /// </summary>
        private JArray VoucherLines(string voucherId)
        {
            JArray rows = new JArray();
            JObject d = Deliveries().FirstOrDefault(r => Eq(r["Id"], voucherId));
            JObject t = d == null ? Sheets("TransferOut").FirstOrDefault(r => Eq(r["Id"], voucherId)) : null;
            List<JObject> lines = d != null ? _seed.Table("DeliveryEntry").Where(r => Eq(r["SheetId"], voucherId)).OrderBy(r => (int)r["Sequence"]).ToList()
                : t != null ? (t["SheetDetailList"] as JArray ?? new JArray()).OfType<JObject>().ToList() : new List<JObject>();
            int seq = 0;
            foreach (JObject e in lines)
            {
                seq++;
                JObject item = SeedItem((string)e["ItemId"]) ?? new JObject();
                double qty = (double?)e["DeliveryQty"] ?? (double?)e["ItemQty"] ?? 0;
                JObject row = new JObject
                {
                    ["Sequence"] = d != null ? (int)e["Sequence"] : seq, ["ItemId"] = e["ItemId"], ["Qty"] = qty, ["ActualQty"] = (double?)e["ActualQty"] ?? qty,
                    ["SheetId"] = voucherId, ["ActualPrice"] = (double?)e["ActualPrice"] ?? 0, ["RetailPrice"] = (double?)item["RetailPrice"] ?? 0,
                    ["Barcode"] = e["Barcode"] ?? item["Barcode"], ["ItemName"] = item["Name"], ["UnitFactor"] = (double?)e["UnitFactor"] ?? 1,
                    ["Size"] = item["Size"] ?? "", ["ValuationFlag"] = item["ValuationFlag"] ?? "0", ["UnitId"] = e["UnitId"] ?? item["UnitId"]
                };
                if (d != null)
                {
                    row["RetailPrice"] = (double?)e["RetailPrice"] ?? (double)row["RetailPrice"];
                    row["DeliveryFactor"] = (double?)e["DeliveryFactor"] ?? 1;
                    row["DeliveryPackages"] = (double?)e["DeliveryPackages"] ?? 0;
                    row["BranchId"] = d["BranchId"];
                    row["CancelState"] = d["CancelState"] ?? "0";
                }
                else
                {
                    row["TransferQty"] = qty;
                }
                rows.Add(row);
            }
            return rows;
        }
    }
}
