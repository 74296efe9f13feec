// Stand-in for the head-office /posapi HTTP server (not in the tree): the stock query, the hand-in (交款) and
// the shift and day settlements (班结、日结) summed from the uploaded sales and hand-ins, the settings
// upload and download, and the online orders (订单管理) whose status the store keeps.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace PosApi
{
    public partial class PosApiServer
    {
        /// <summary>
        /// 送货单状态：0 未送货，1 送货中，2 取消送货，3 已送货
        /// </summary>
        private static readonly string[] DeliveryStatusNames = { "未送货", "送货中", "取消送货", "已送货" };

        private void ShopRoutes()
        {
            // 库存查询：按商品编码或条码，branchId 为空时各门店
            _get["Item/GetStockEntity"] = (q, b) => Stock(Arg(q, "itemId"), Arg(q, "branchId"));

            // 交款：存缴款流水，返回没存下的（空为全部成功）；对账后不再缴款
            _post["Retail/InsertPayAndCheckAccountFlowByPos"] = (q, b) =>
            {
                foreach (JObject flow in (JObject.Parse(b)["List"] as JArray ?? new JArray()).OfType<JObject>())
                {
                    if (Blank((string)flow["CheckAccountFlag"]))
                    {
                        flow["CheckAccountFlag"] = "0";
                    }
                    if (((int?)flow["FlowId"] ?? 0) == 0)
                    {
                        flow["FlowId"] = _store.Next("PayAndCheckAccountFlow");
                    }
                    _store.Put("PayAndCheckAccountFlow", o => Same(o, flow, "BranchId") && Same(o, flow, "PayOperId") && Same(o, flow, "DutyTime")
                        && Same(o, flow, "PayWay") && Same(o, flow, "CoinId"), flow);
                }
                return new JArray();
            };
            _get["Retail/GetCheckAccountFlag"] = (q, b) => !_store.List("PayAndCheckAccountFlow").Any(f => Eq(f["BranchId"], Arg(q, "branchId"))
                && Eq(f["PayOperId"], Arg(q, "operId")) && Eq(f["CheckAccountFlag"], "1")
                && ((string)f["PayOperDate"] ?? "").StartsWith((Arg(q, "datetime") ?? "").Split(' ')[0]));

            // 班结（收银员）、日结（门店或本机）
            _get["Retail/GetCashierDaysumDate"] = (q, b) => Daysum(Arg(q, "operId"), Arg(q, "dutyTime"), Arg(q, "branchId"),
                string.Equals(Arg(q, "isDaySum"), "True", StringComparison.OrdinalIgnoreCase), Arg(q, "posId"));

            // 设置上传、下载：上传的设置项与屏蔽范围，没上传的设置项取种子 SysSetting
            _post["Sys/UpLoadSysSetting"] = (q, b) =>
            {
                foreach (JObject s in (JObject.Parse(b)["ListUpload"] as JArray ?? new JArray()).OfType<JObject>())
                {
                    _store.Put("SysSettingUpLoad", o => Same(o, s, "Id"), s);
                }
                return true;
            };
            _post["Sys/UpLoadItemOrClsDisplay"] = (q, b) =>
            {
                _store.Put("ItemOrClsDisplay", o => true, new JObject { ["ListUpload"] = JObject.Parse(b)["ListUpload"] ?? new JArray() });
                return true;
            };
            _get["Sys/GetDownLoadSysSetting"] = (q, b) =>
            {
                List<JObject> uploaded = _store.List("SysSettingUpLoad");
                return new JArray(uploaded.Concat(_seed.Table("SysSetting").Where(s => !uploaded.Any(u => Eq(u["Id"], (string)(s["Id"] ?? s["SysSettingId"])))))
                    .Select(s => new JObject
                    {
                        ["Id"] = s["Id"] ?? s["SysSettingId"], ["Name"] = s["Name"] ?? "", ["Value"] = s["Value"] ?? "",
                        ["ModifiableFlag"] = s["ModifiableFlag"] ?? "", ["Description"] = s["Description"] ?? ""
                    }));
            };
            _get["Sys/GetDownLoadItemOrClsDisplay"] = (q, b) =>
            {
                JObject up = _store.List("ItemOrClsDisplay").FirstOrDefault();
                return up == null ? new JArray() : up["ListUpload"];
            };
            // 付款设置的添加付款方式：总部给终端用的付款方式编码（种子 Payment 中 PosFlag 为 "1" 的）
            _get["Payment/GetPosPayMentList"] = (q, b) => _seed.Table("Payment").Where(p => Eq(p["PosFlag"], "1"))
                .Select(p => (string)(p["PaymentId"] ?? p["Id"])).ToList();

            // 订单管理：送货单、待处理订单（送货与自提）、预订单
            // 送货单页（OnlineClient，只带 branchId）与待处理页（带 key、isNew）都列出门店未完成（Status 不为 3）的送货单，待处理页可按单号、电话查
            _get["Online/GetOnLineDeliveryLst"] = (q, b) => DeliveryNotes(Arg(q, "branchId")).Where(n => !Eq(n["Status"], "3") && (Arg(q, "isNew") == null || Blank(Arg(q, "key"))
                    || new[] { "Id", "O2oOrderno", "ConMobile", "VipMobile" }.Any(f => ((string)n[f] ?? "").Contains(Arg(q, "key"))))).ToList();
            _get["Online/GetOnlineRetailIndentLst"] = (q, b) => Rows("OnLineRetailIndent", "Id").Where(n => Eq(n["BranchId"], Arg(q, "branchId"))
                && n["ReturnFlag"] == null && !Eq(n["State"], "1")).ToList();
            // 确认提货：各明细（按 FlowId）减去提走的数量，全部提完时预订单为已提货；成功返回 "1"
            _post["Retail/InsertRetailPayInfoByPick"] = (q, b) =>
            {
                JObject pick = JObject.Parse(b)["Entity"] as JObject ?? new JObject();
                JObject indent = Rows("OnLineRetailIndent", "Id").FirstOrDefault(n => Same(n, pick, "Id"));
                if (indent == null)
                {
                    return "预订单" + (string)pick["Id"] + "不存在";
                }
                foreach (JObject d in (pick["Details"] as JArray ?? new JArray()).OfType<JObject>())
                {
                    JObject line = (indent["OnLRetailIndentList"] as JArray ?? new JArray()).OfType<JObject>().FirstOrDefault(l => Number(l["FlowId"]) == Number(d["FlowId"]));
                    if (line == null || Number(d["ActualQty"]) > Number(line["ActualQty"]))
                    {
                        return "提货数量超过预订数量";
                    }
                    line["PickedQty"] = Number(line["PickedQty"]) + Number(d["ActualQty"]);
                    line["ActualQty"] = Number(line["ActualQty"]) - Number(d["ActualQty"]);
                }
                if ((indent["OnLRetailIndentList"] as JArray ?? new JArray()).All(l => Number(l["ActualQty"]) <= 0))
                {
                    indent["State"] = "1";
                    indent["StatusName"] = "已提货";
                }
                _store.Put("OnLineRetailIndent", n => Same(n, indent, "Id"), indent);
                return "1";
            };
            // 订单原单的付款：上传的零售单的付款行，没有时取线上订单带的付款
            _get["Payment/GetRetailPayEntity"] = (q, b) => RetailPays(Arg(q, "id"));
            _post["Retail/UpdateOnDeliveryStatus"] = (q, b) => DeliveryStatus(JObject.Parse(b));
            _post["Online/UpdateOnDeliveryStatus"] = (q, b) =>
            {
                JObject r = JObject.Parse(b);
                return new JObject { ["Info"] = DeliveryStatus(r), ["OutPrintRetailId"] = r["Retail"]?["Id"] };
            };
            // 退单：按网单号标记，之后不再列出。送货单页（OnlineClient）要 bool，待处理页（ClientApi，请求带 IsNew）要 {Result, RetailId}
            _post["Online/UpdateOnlineStatus"] = (q, b) =>
            {
                JObject r = JObject.Parse(b);
                bool done = ReturnOrders(r) > 0;
                return r["IsNew"] == null ? (object)done : new JObject { ["Result"] = done, ["RetailId"] = "" };
            };
        }

        private List<JObject> DeliveryNotes(string branchId)
        {
            List<JObject> notes = Rows("OnLineDeliveryNote", "Id").Where(n => Eq(n["BranchId"], branchId) && n["ReturnFlag"] == null).ToList();
            foreach (JObject n in notes)
            {
                int s;
                n["StatusName"] = int.TryParse((string)n["Status"], out s) && s >= 0 && s < DeliveryStatusNames.Length ? DeliveryStatusNames[s] : "";
            }
            return notes;
        }

        /// <summary>
        /// 开始、取消、完成送货：送货单的状态、送货人、开送与完成的收银员和时间、快递单号记入存储；成功返回 "1"
        /// </summary>
        private string DeliveryStatus(JObject request)
        {
            JObject retail = request["Retail"] as JObject ?? new JObject();
            foreach (JObject change in (retail["DeliveryNoteList"] as JArray ?? new JArray()).OfType<JObject>())
            {
                JObject note = Rows("OnLineDeliveryNote", "Id").FirstOrDefault(n => Same(n, change, "Id"));
                if (note == null)
                {
                    return "送货单" + (string)change["Id"] + "不存在";
                }
                foreach (string f in new[] { "Status", "DeliveryOper", "SheetAmt", "OperId1", "OperDate1", "OperId2", "OperDate2", "ExpressSheetId" })
                {
                    if (change[f] != null && change[f].Type != JTokenType.Null)
                    {
                        note[f] = change[f];
                    }
                }
                if (retail["RetailPayDetails"] is JArray pays && pays.Count > 0)
                {
                    note["RetailPayDetails"] = pays;
                }
                _store.Put("OnLineDeliveryNote", n => Same(n, note, "Id"), note);
            }
            return "1";
        }

        private JArray RetailPays(string retailId)
        {
            JObject retail = _store.List("Retail").FirstOrDefault(r => Eq(r["Id"], retailId));
            IEnumerable<JObject> pays = retail != null ? (retail["RetailPayDetails"] as JArray ?? new JArray()).OfType<JObject>()
                : Rows("OnLineDeliveryNote", "Id").Concat(Rows("OnLineRetailIndent", "Id")).Where(o => Eq(o["VoucherId"], retailId))
                    .SelectMany(o => (o["OnLinePayList"] as JArray ?? new JArray()).OfType<JObject>());
            return new JArray(pays.Select(p => new JObject
            {
                ["SheetId"] = retailId, ["SellWay"] = p["SellWay"] ?? "A", ["PayWay"] = p["PayWay"], ["PayWayName"] = p["PayWayName"] ?? PaymentName((string)p["PayWay"], null),
                ["CardId"] = p["CardId"] ?? "", ["CoinId"] = p["CoinId"] ?? "", ["PayAmt"] = Number(p["PayAmt"])
            }));
        }

        /// <summary>
        /// 退单：Ids 为网单号（逗号分隔），送货单与预订单记下退单标志
        /// </summary>
        private int ReturnOrders(JObject request)
        {
            string[] ids = ((string)request["Ids"] ?? "").Split(',').Select(s => s.Trim()).Where(s => s.Length > 0).ToArray();
            int n = 0;
            foreach (string table in new[] { "OnLineDeliveryNote", "OnLineRetailIndent" })
            {
                foreach (JObject order in Rows(table, "Id").Where(o => ids.Any(id => Eq(o["O2oOrderno"] ?? o["OrderNo"], id) || Eq(o["Id"], id))))
                {
                    order["ReturnFlag"] = (string)request["Flag"] ?? "";
                    _store.Put(table, o => Same(o, order, "Id"), order);
                    n++;
                }
            }
            return n;
        }

        /// <summary>
        /// 班结/日结汇总（Group、Name、Value）：该营业日上传的零售单（班结为本收银员的，日结为门店或本机的）的
        /// 笔数、金额和各付款方式实收（Retail，找零行 SellWay D 为退回的钱，减去），及同日的交款（HandIn）；每行带这些零售单的首笔、末笔交易时间
        /// （BeginWorkTime、EndWorkTime，交款单打印读第一行的）
        /// </summary>
        private JArray Daysum(string operId, string dutyTime, string branchId, bool isDaySum, string posId)
        {
            Func<JToken, bool> sameDay = t => ((string)t ?? "").StartsWith(dutyTime ?? "");
            List<JObject> sales = _store.List("Retail").Where(r => Eq(r["BranchId"], branchId) && sameDay(r["DutyTime"])
                && (isDaySum ? Blank(posId) || Eq(r["PosId"], posId) : Eq(r["OperId"], operId))).ToList();
            JArray rows = new JArray();
            List<string> times = sales.Select(r => (string)r["OperDate"]).Where(t => !Blank(t)).OrderBy(t => t, StringComparer.Ordinal).ToList();
            Action<string, string, string> add = (g, n, v) => rows.Add(new JObject
            {
                ["Group"] = g, ["Name"] = n, ["Value"] = v, ["BeginWorkTime"] = times.FirstOrDefault(), ["EndWorkTime"] = times.LastOrDefault()
            });
            add("Retail", "销售笔数", sales.Count.ToString());
            add("Retail", "总销售金额", Money(sales.Sum(r => Number(r["Amount"]))));
            foreach (var pay in sales.SelectMany(r => (r["RetailPayDetails"] as JArray ?? new JArray()).OfType<JObject>())
                .GroupBy(p => ((string)p["PayWay"] ?? "").Trim()))
            {
                add("Retail", PaymentName(pay.Key, (string)pay.First()["PayWayName"]), Money(pay.Sum(p => Eq(p["SellWay"], "D") ? -Number(p["PayAmt"]) : Number(p["PayAmt"]))));
            }
            foreach (var hand in _store.List("PayAndCheckAccountFlow").Where(f => Eq(f["BranchId"], branchId) && sameDay(f["DutyTime"])
                && (isDaySum || Eq(f["PayOperId"], operId))).GroupBy(f => ((string)f["PayWay"] ?? "").Trim()))
            {
                add("HandIn", "交款" + PaymentName(hand.Key, null), Money(hand.Sum(f => Number(f["PayAmt"]))));
            }
            return rows;
        }

        private string PaymentName(string payWay, string fallback)
        {
            JObject p = _seed.Table("Payment").FirstOrDefault(r => Eq(r["PaymentId"] ?? r["Id"], payWay));
            return p != null ? (string)p["Name"] : string.IsNullOrEmpty(fallback) ? payWay : fallback;
        }

        private static string Money(double d)
        {
            return Math.Round(d, 2).ToString("0.00", CultureInfo.InvariantCulture);
        }
    }
}
