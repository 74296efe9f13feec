// Stand-in for the head-office /posapi HTTP server (not in the tree): the calls of the store sheets
// (业务单据, SheetClient): the operator's function grants, branch stock, the items' status, the source
// deliveries of a receipt, and each sheet's save-and-approve, kept in the store with its lines.
using System;
using System.Collections.Generic;
using System.Linq;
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
                string k = kind;
                _post["Sheet/SaveAndApprove" + k] = (q, b) => SaveSheet(k, JObject.Parse(b));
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

            // 单据可选的机构：调拨类（TA、TB、TR）为其他门店，其余为本店的配送中心（Branch.DeliveryBranchId）；可按编号或名称查
            _get["Branch/GetDCBranchListByParam"] = (q, b) =>
            {
                string own = Arg(q, "branchId"), id = Arg(q, "searchBranchId"), name = Arg(q, "searchBranchName");
                JObject self = _seed.Table("Branch").FirstOrDefault(r => Eq(r["BranchId"], own));
                bool transfer = new[] { "TA", "TB", "TR" }.Contains(Arg(q, "sheetType"));
                return _seed.Table("Branch").Where(r => transfer ? !Eq(r["BranchId"], own) : self != null && Eq(r["BranchId"], (string)self["DeliveryBranchId"]))
                    .Where(r => (Blank(id) && Blank(name)) || (!Blank(id) && ((string)r["BranchId"]).Contains(id)) || (!Blank(name) && ((string)r["Name"]).Contains(name)))
                    .Select(r => new JObject { ["BranchId"] = r["BranchId"], ["Name"] = r["Name"] }).ToList();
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

            ShopRoutes();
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
        /// 存单据：表头加明细与其余附带内容，审核时 ApproveFlag 为 1；已审核的单据不能再存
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
            bool approve = (bool?)request["IsApprove"] ?? false;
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
        /// 门店库存（StockEntity 各列）：种子 Stock 行，加已审核、带出入库标志（IOFlag）的单据明细，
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
                    string b = ((string)sheet["BranchId"] ?? "").Trim();
                    int io = int.Parse((string)sheet["IOFlag"]);
                    foreach (JObject line in (sheet["SheetDetailList"] as JArray ?? new JArray()).OfType<JObject>().Where(l => Eq(l["ItemId"], itemId)))
                    {
                        double factor = (double?)line["UnitFactor"] ?? 0;
                        qty[b] = (qty.ContainsKey(b) ? qty[b] : 0) + io * ((double?)line["ItemQty"] ?? 0) * (factor > 0 ? factor : 1);
                    }
                }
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
