// Stand-in for the head-office /posapi server (not in the tree): the member service that the POS's member screens
// (member log-in, VipManageMain's tabs, the stored-value pay control) call through CybeLix.VipClient, the reprint's
// receipt download, the operator's password change and the AI scale's item list. Members are the seed's Vip rows;
// what the POS changes (opened cards, data, balances, points) is kept in the store under the same table and read back.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;
using VelleVel;

namespace PosApi
{
    public partial class PosApiServer
    {
        /// <summary>
        /// 会员余额、密码的加密密钥（与 POS 的 VipHelper 解密所用一致）
        /// </summary>
        private const string VipKey = "YOUR_KEY";

        private void VipRoutes()
        {
            // 会员查询：销售界面会员录入、会员管理各页、储值卡付款
            _get["Vip/GetVipByInputStr"] = (q, b) => FindVips(Arg(q, "key"), Arg(q, "type")).Select(VipM).ToList();
            _get["Vip/GetVipBaseInfo"] = (q, b) =>
            {
                JObject vip = Vip(Arg(q, "vipId"));
                return vip == null ? null : VipM(vip);
            };
            // 会员资产（余额、积分）：付款界面、积分付款、小票打印读取
            _get["Vip/GetVipAssetsById"] = _get["Vip/GetVipBaseInfo"];
            _get["Vip/IsExistMobile"] = (q, b) => Rows("Vip").Any(v => Eq(v["Mobile"], Arg(q, "mobile")) && !Eq(v["VipId"], Arg(q, "vipId")));
            _get["Vip/CheckVipClsBranchGrant"] = (q, b) =>
            {
                JObject cls = Rows("VipCls").FirstOrDefault(c => Eq(c["VipClsId"], Arg(q, "vipClsId")));
                return cls != null && ((string)cls["SuperBranchGrantFlag"] != "1"
                    || Rows("VipClsBranchGrant").Any(g => Eq(g["VipClsId"], Arg(q, "vipClsId")) && Eq(g["BranchId"], Arg(q, "branchId"))));
            };
            // 会员的计次消费项目（种子、存档的 VipConsumeItem 行）
            _get["Vip/GetVipConsumeItem"] = (q, b) => Rows("VipConsumeItem").Where(c => Eq(c["VipId"], Arg(q, "VipId"))).ToList();
            // 推荐给会员的商品：本门店正在促销的商品及其促销价
            _get["Vip/SelectVipItemRecommend"] = (q, b) =>
            {
                JObject vip = Vip(Arg(q, "vipId"));
                string today = DateTime.Now.ToString("yyyy-MM-dd");
                return Rows("Promotion").Where(p => (string)p["ApproveFlag"] == "1" && (string)p["EffectFlag"] == "1"
                        && string.CompareOrdinal((string)p["BeginDate"] ?? "", today) <= 0 && string.CompareOrdinal((string)p["EndDate"] ?? "", today) >= 0
                        && (string.IsNullOrWhiteSpace((string)p["BranchId"]) || Eq(p["BranchId"], Arg(q, "branchId")) || ((string)p["BranchId"]).Contains("," + Arg(q, "branchId") + ",")))
                    .SelectMany(p => (p["Details"] as JArray ?? new JArray()).OfType<JObject>().Select(d => new { p, d }))
                    .Select(x => new { x.p, x.d, item = Rows("Item").FirstOrDefault(i => Eq(i["ItemId"], (string)x.d["ItemId"])) })
                    .Where(x => vip != null && x.item != null)
                    .Select(x => new CybeLix.ItemRecommendEntity
                    {
                        VipId = (string)vip["VipId"], VipName = (string)vip["Name"], ItemId = (string)x.item["ItemId"], ItemName = (string)x.item["Name"],
                        Size = (string)x.item["Size"], RetailPrice = Number(x.item["RetailPrice"]), PromotionPrice = Number(x.d["PromotionPrice"]),
                        PromotionFun = (string)x.p["PromotionFun"], PromotionStartDate = (string)x.p["BeginDate"], PromotionEndDate = (string)x.p["EndDate"]
                    }).ToList();
            };
            // 会员的单笔消费限额：会员行的 LimitAmt，未设为 -1（不限）
            _get["Vip/GetVipLimitAmt"] = (q, b) =>
            {
                JObject vip = Vip(Arg(q, "VipId"));
                return vip == null || vip["LimitAmt"] == null ? -1d : (double)vip["LimitAmt"];
            };

            // 开卡：已制未发的卡（状态 0/1）按 POS 填的资料发出
            _post["Vip/OpenVipCard"] = (q, b) =>
            {
                JObject r = JObject.Parse(b), m = (JObject)r["Vip"];
                JObject vip = Vip((string)m["Id"]);
                if (vip == null || (string)vip["Status"] == "2")
                {
                    return false;
                }
                // 空的结束日期即不限期：保留卡上原有的日期
                foreach (string f in new[] { "Name", "Mobile", "VipClsId", "Status", "BeginDate", "EndDate", "BranchId", "Sex", "Birthday", "Memo" })
                {
                    if (!string.IsNullOrEmpty((string)m[f])) vip[f] = m[f];
                }
                vip["SendDate"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                vip["OperId"] = r["OperId"];
                KeepVip(vip);
                return true;
            };
            // 修改资料：只改会员资料页可改的字段
            _post["Vip/VipUpdateInfo"] = (q, b) =>
            {
                JObject m = JObject.Parse(b);
                JObject vip = Vip((string)m["Id"]);
                if (vip == null)
                {
                    return 0;
                }
                foreach (string f in new[] { "Name", "Sex", "Mobile", "Birthday", "Email", "QQ", "IdentityCardId", "Memo", "NickName", "FaceId", "Other3" })
                {
                    if (m[f] != null && m[f].Type != JTokenType.Null) vip[f] = m[f];
                }
                KeepVip(vip);
                return 1;
            };

            // 充值单号：与零售单号同规则，取已上传充值单中 VR+key 开头、再加 4 位流水的最大单号
            _get["Vip/GetVipPrintService"] = (q, b) => _store.List("VipRecharge").Select(o => ((string)o["Id"] ?? "").Trim())
                .Where(id => id.StartsWith("VR" + Arg(q, "key"), StringComparison.Ordinal) && id.Length == ("VR" + Arg(q, "key")).Length + 4)
                .OrderBy(id => id, StringComparer.Ordinal).LastOrDefault() ?? "";
            // 充值上传：Amount 为充值加赠送（POS 的 GetVipRechargeModel），余额加 Amount，赠送余额加 PresentAmt，累计充值加实付 PayAmt
            _post["Vip/InsertVipRechargeEntity"] = (q, b) =>
            {
                JArray list = JArray.Parse(b);
                foreach (JObject r in list.OfType<JObject>())
                {
                    if (_store.List("VipRecharge").Any(o => Same(o, r, "Id")))
                    {
                        continue;
                    }
                    JObject vip = Vip((string)r["VipId"]);
                    if (vip == null)
                    {
                        throw new InvalidOperationException("会员卡[" + r["VipId"] + "]不存在");
                    }
                    vip["Balance"] = Math.Round(Number(vip["Balance"]) + Number(r["Amount"]), 2);
                    vip["PresentBalance"] = Math.Round(Number(vip["PresentBalance"]) + Number(r["PresentAmt"]), 2);
                    vip["RechargingAmt"] = Math.Round(Number(vip["RechargingAmt"]) + Number(r["PayAmt"]), 2);
                    KeepVip(vip);
                    _store.Add("VipRecharge", r);
                }
                return list;
            };

            // 积分增减
            _post["Vip/IntegralIncreaseOrDecrease"] = (q, b) =>
            {
                JObject r = JObject.Parse(b);
                JObject vip = Vip((string)r["VipId"]);
                double sum = Number(r["IntegralSum"]);
                if (vip == null || Number(vip["Integral"]) + sum < 0)
                {
                    return "0";
                }
                vip["Integral"] = Math.Round(Number(vip["Integral"]) + sum, 2);
                vip["TotalIntegral"] = Math.Round(Number(vip["TotalIntegral"]) + sum, 2);
                KeepVip(vip);
                _store.Add("VipIntegralFlow", new JObject { ["VipId"] = vip["VipId"], ["Integral"] = sum, ["OperId"] = r["UserId"], ["BranchId"] = r["BranchId"], ["OperDate"] = DateTime.Now });
                return "1";
            };

            // 积分兑换：礼品取种子 IntegralExchangeEntry（所需积分不超过会员积分），兑换扣积分
            Handler gifts = (q, b) => Gifts("IntegralExchangeEntry", q, g => Number(g["Integral"]) <= Number(Arg(q, "integral")));
            _get["Vip/GetVipIntegralChange"] = gifts;
            // 选择礼品（QueryItem 的兑换页）按 Id、ActualIntegral 读礼品表
            _get["Vip/GetGiftByIntegralExchange"] = (q, b) =>
            {
                DataTable dt = (DataTable)gifts(q, b);
                dt.Columns["ItemId"].ColumnName = "Id";
                dt.Columns["Integral"].ColumnName = "ActualIntegral";
                return dt;
            };
            _post["Vip/IntegralExchange"] = (q, b) =>
            {
                JObject r = JObject.Parse(b);
                return TakeIntegral((string)r["VipId"], Number(r["Integral"]), false, r, "IntegralExchange");
            };
            // 积分清零兑换：礼品取种子 IntegralResetOrderEntry（会员积分落在起止积分内），兑换后积分清零
            _get["Vip/GetIntrgralResetRuleItem"] = (q, b) => Gifts("IntegralResetOrderEntry", q,
                g => Number(g["StartIntegral"]) <= Number(Arg(q, "integral")) && (g["EndIntegral"] == null || Number(Arg(q, "integral")) <= Number(g["EndIntegral"])));
            _get["Vip/GetCurrentIntegral"] = (q, b) =>
            {
                JObject vip = Vip(Arg(q, "vipId"));
                return vip == null ? 0 : Number(vip["Integral"]);
            };
            _post["Vip/IntegralReset"] = (q, b) =>
            {
                JObject r = JObject.Parse(b);
                return TakeIntegral((string)r["VipId"], Number(r["CurrentIntegral"]), true, r, "IntegralReset");
            };

            // 兑换礼品中的组合商品：种子 ItemCombine 行（同步代理的形式）中组合号在 ids 内的明细
            _get["Sys/GetCombineEntryList"] = (q, b) =>
            {
                string[] ids = (Arg(q, "ids") ?? "").Split(',').Select(i => i.Trim()).ToArray();
                return Rows("ItemCombine").SelectMany(c => (c["Details"] as JArray ?? new JArray()).OfType<JObject>())
                    .Where(d => ids.Contains(((string)d["CombineId"] ?? "").Trim()))
                    .Select(d => new CybeLix.ItemCombineEntry { CombineId = (string)d["CombineId"], ItemId = (string)d["ItemId"] }).ToList();
            };

            // 积分转储值：规则为 SysSetting 的 Vip_IntegralToBanlance_Integral 积分换 Vip_IntegralToBanlance_Money 元
            _get["Vip/GetIntegralToBanlanceVipList"] = (q, b) => IntegralVipTable(FindVips(Arg(q, "vipId"), "ALL").Where(v => (string)v["Status"] == "2"));
            _post["Vip/BatchIntegralToBanlance"] = (q, b) =>
            {
                JObject r = JObject.Parse(b);
                double use = Number(r["UseIntegral"]);
                double per = Number(Setting("Vip_IntegralToBanlance_Integral")), money = Number(Setting("Vip_IntegralToBanlance_Money"));
                if (use <= 0 || per <= 0 || money <= 0)
                {
                    throw new InvalidOperationException("未设置积分转储值规则");
                }
                var done = new List<JObject>();
                foreach (string id in ((string)r["VipId"] ?? "").Split(';').Where(s => s.Trim().Length > 0))
                {
                    JObject vip = Vip(id);
                    if (vip == null) continue;
                    double integral = Number(vip["Integral"]);
                    double take = integral >= use ? use : ((int)r["IntegralType"] == 1 ? integral : 0);
                    if (take <= 0) continue;
                    vip["Integral"] = Math.Round(integral - take, 2);
                    vip["Balance"] = Math.Round(Number(vip["Balance"]) + Math.Round(take / per * money, 2), 2);
                    KeepVip(vip);
                    done.Add(vip);
                }
                return IntegralVipTable(done);
            };

            // 重打印：本地小票文件不在时从已上传的零售单取
            _get["Retail/GetRetailEntityById"] = (q, b) => _store.List("Retail").FirstOrDefault(o => Eq(o["Id"], Arg(q, "id")));

            // 储值卡退款（原单不在本机）：原单的付款行，及以它为原单（VoucherId）的退货单的付款行
            _get["Retail/GetRetailPayById"] = (q, b) => _store.List("Retail").Where(o => Eq(o["Id"], Arg(q, "sheetId")))
                .SelectMany(o => (o["RetailPayDetails"] as JArray ?? new JArray()).OfType<JObject>()).ToList();
            _get["Retail/GetReturnPayListById"] = (q, b) => _store.List("Retail").Where(o => Eq(o["VoucherId"], Arg(q, "id")) && !string.IsNullOrEmpty(Arg(q, "id")))
                .SelectMany(o => (o["RetailPayDetails"] as JArray ?? new JArray()).OfType<JObject>()).ToList();

            // 收银员改密码：改存档中的操作员行，下次登录同步带回 POS
            _post["Operator/ChangeOperPwd"] = (q, b) =>
            {
                JObject r = JObject.Parse(b);
                JObject oper = Rows("Operator").FirstOrDefault(o => Eq(o["OperatorId"], (string)r["OperId"]));
                if (oper == null)
                {
                    throw new InvalidOperationException("操作员[" + r["OperId"] + "]不存在");
                }
                oper["Password"] = r["NewPW"];
                Keep("Operator", "OperatorId", oper);
                return 1;
            };

            // AI 秤商品：门店可售商品，价格以分计（门店价优先），称重商品按公斤计价
            _get["Item/GetYouYouAIItem"] = (q, b) => Rows("Item").Where(i => (string)i["ItemStatus"] != "1").Select(i =>
            {
                JObject branch = Rows("ItemBranch").FirstOrDefault(x => Eq(x["ItemId"], (string)i["ItemId"]) && Eq(x["BranchId"], Arg(q, "branchId")));
                double price = Number((branch ?? i)["RetailPrice"]);
                return new CybeLix.YouYouAIRecognitionItem
                {
                    plu_code = (string)i["ItemId"],
                    name = (string)i["Name"],
                    price = (int)Math.Round(price * 100),
                    price_type = (string)i["ValuationFlag"] == "1" ? 1 : 2,
                    stock = 1,
                    is_on = 1
                };
            }).ToList();
        }

        /// <summary>
        /// 种子表的行，被存档中同一 Id（默认 "{表}Id"）的行就地替换，再加存档中新增的行
        /// </summary>
        private List<JObject> Rows(string table, string key = null)
        {
            key = key ?? table + "Id";
            List<JObject> kept = _store.List(table);
            List<JObject> rows = _seed.Table(table).Select(r => kept.FirstOrDefault(k => Same(k, r, key)) ?? (JObject)r.DeepClone()).ToList();
            rows.AddRange(kept.Where(k => !rows.Contains(k)));
            return rows;
        }

        /// <summary>
        /// 改过的行存入存档，FlowId 取该表最大值加一，POS 的下次增量同步即带回
        /// </summary>
        private void Keep(string table, string key, JObject row)
        {
            row["FlowId"] = Math.Max(MaxFlowId(_seed.Table(table)), MaxFlowId(_store.List(table))) + 1;
            _store.Put(table, o => Same(o, row, key), row);
        }

        private void KeepVip(JObject vip)
        {
            Keep("Vip", "VipId", vip);
        }

        private JObject Vip(string vipId)
        {
            return Rows("Vip").FirstOrDefault(v => Eq(v["VipId"], vipId));
        }

        private static double Number(JToken t)
        {
            double d;
            return t == null || t.Type == JTokenType.Null ? 0 : double.TryParse(t.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out d) ? d : 0;
        }

        private string Setting(string id)
        {
            JObject s = Rows("SysSetting").FirstOrDefault(r => Eq(r["Id"], id));
            return s == null ? null : (string)s["Value"];
        }

        /// <summary>
        /// 按查询方式（VipQueryEnum 名称）匹配会员：全部＝卡号、手机、电话、卡面号；手机＝手机、卡号；其余按对应字段
        /// </summary>
        private List<JObject> FindVips(string key, string type)
        {
            VipQueryEnum by;
            if (!Enum.TryParse(type ?? "", true, out by)) by = VipQueryEnum.ALL;
            key = (key ?? "").Trim();
            if (key.Length == 0)
            {
                return new List<JObject>();
            }
            Func<JObject, string[]> fields = v =>
            {
                switch (by)
                {
                    case VipQueryEnum.ID: return new[] { "VipId" };
                    // 按手机查到后 POS 把卡号填回输入框，再按同一方式查（积分增减），故手机方式也认卡号
                    case VipQueryEnum.Mobile: return new[] { "Mobile", "VipId" };
                    case VipQueryEnum.Tel: return new[] { "Tel" };
                    case VipQueryEnum.Name: return new[] { "Name" };
                    case VipQueryEnum.Face: return new[] { "FaceId" };
                    default: return new[] { "VipId", "Mobile", "Tel", "CardId" };
                }
            };
            return Rows("Vip").Where(v => fields(v).Any(f => Eq(v[f], key))).ToList();
        }

        /// <summary>
        /// 会员行（VipEntity 形式）转为 VipMEntity：类别、门店名称、状态名称，余额、零钱、密码按 POS 的密钥加密
        /// </summary>
        private JObject VipM(JObject v)
        {
            JObject m = (JObject)v.DeepClone();
            JObject cls = Rows("VipCls").FirstOrDefault(c => Eq(c["VipClsId"], (string)v["VipClsId"]));
            JObject branch = _seed.Table("Branch").FirstOrDefault(x => Eq(x["BranchId"], (string)v["BranchId"]));
            m["Id"] = v["VipId"];
            // 服务器的表里没有空值：行中没有的文字字段答空串（POS 直接 Trim 这些字段）
            foreach (var p in typeof(CybeLix.VipMEntity).GetProperties().Where(p => p.PropertyType == typeof(string)))
            {
                if (m[p.Name] == null || m[p.Name].Type == JTokenType.Null) m[p.Name] = "";
            }
            m["VipClsName"] = cls == null ? "" : (string)cls["Name"] ?? "";
            m["VipClsCardFlag"] = cls == null ? "" : cls["VipClsCardFlag"];
            m["BranchName"] = branch == null ? "" : branch["Name"];
            m["StatusName"] = Enum.GetName(typeof(VelleVel.Vip.VipCardStatus), (int)Number(v["Status"]));
            m["EncryptBalance"] = Quanerel.Core.StreamUtil.Encrypt(Number(v["Balance"]).ToString(CultureInfo.InvariantCulture), VipKey);
            m["SmallChange"] = Quanerel.Core.StreamUtil.Encrypt(Number(v["SmallChange"]).ToString(CultureInfo.InvariantCulture), VipKey);
            string pwd = (string)v["Password"] ?? "";
            m["Password"] = pwd.Length == 0 ? "" : Quanerel.Core.StreamUtil.Encrypt(pwd, VipKey);
            m["isPassWord"] = pwd.Length > 0;
            return m;
        }

        /// <summary>
        /// 兑换礼品表：种子礼品行（门店、会员类别为空即全部）并上商品名称、单位
        /// </summary>
        private DataTable Gifts(string table, Dictionary<string, string> q, Func<JObject, bool> fits)
        {
            bool reset = table == "IntegralResetOrderEntry";
            DataTable dt = new DataTable(table);
            foreach (string c in new[] { "SheetId", reset ? "Id" : "ItemId", "Barcode", "ItemName", "UnitId", "UnitName" }) dt.Columns.Add(c);
            foreach (string c in reset ? new[] { "ItemQty", "UnitFactor", "StartIntegral", "EndIntegral" } : new[] { "ItemQty", "UnitFactor", "Integral" }) dt.Columns.Add(c, typeof(double));
            foreach (JObject g in Rows(table).Where(g => (string.IsNullOrEmpty((string)g["BranchId"]) || Eq(g["BranchId"], Arg(q, "branchId")))
                && (string.IsNullOrEmpty((string)g["VipClsId"]) || Eq(g["VipClsId"], Arg(q, "vipClsId"))) && fits(g)))
            {
                JObject item = Rows("Item").FirstOrDefault(i => Eq(i["ItemId"], (string)g["ItemId"]));
                if (item == null) continue;
                JObject unit = Rows("Unit").FirstOrDefault(u => Eq(u["UnitId"], (string)item["UnitId"]));
                DataRow r = dt.Rows.Add((string)g["SheetId"], (string)g["ItemId"], (string)g["Barcode"] ?? (string)item["Barcode"], (string)item["Name"],
                    (string)item["UnitId"], unit == null ? "" : (string)unit["Name"], Number(g["ItemQty"]), g["UnitFactor"] == null ? 1 : Number(g["UnitFactor"]));
                foreach (string c in reset ? new[] { "StartIntegral", "EndIntegral" } : new[] { "Integral" }) r[c] = Number(g[c]);
            }
            return dt;
        }

        /// <summary>
        /// 扣会员积分（积分不足则不兑换）；清零兑换时 integral 为 POS 看到的当前积分，须与存档一致，兑换后积分为 0
        /// </summary>
        private bool TakeIntegral(string vipId, double integral, bool reset, JObject request, string kind)
        {
            JObject vip = Vip(vipId);
            double now = vip == null ? 0 : Number(vip["Integral"]);
            if (vip == null || integral < 0 || (reset ? Math.Round(now, 2) != Math.Round(integral, 2) : now < integral))
            {
                return false;
            }
            vip["Integral"] = reset ? 0 : Math.Round(now - integral, 2);
            KeepVip(vip);
            _store.Add(kind, request);
            return true;
        }

        private static DataTable IntegralVipTable(IEnumerable<JObject> vips)
        {
            DataTable dt = new DataTable("Vip");
            dt.Columns.Add("Num", typeof(int));
            dt.Columns.Add("Id");
            dt.Columns.Add("Name");
            dt.Columns.Add("Integral", typeof(double));
            dt.Columns.Add("Balance", typeof(double));
            foreach (JObject v in vips)
            {
                dt.Rows.Add(dt.Rows.Count + 1, (string)v["VipId"], (string)v["Name"], Number(v["Integral"]), Number(v["Balance"]));
            }
            return dt;
        }

        /// <summary>
        /// 零售单上传时：会员得到本单积分（IntegralFlow）并累计消费额；储值卡付款行（PayWay E，CardId 为卡号）
        /// 从会员余额扣除（退货为负额，即退回）
        /// </summary>
        private void TakeVipPays(JObject retail)
        {
            JObject member = Vip((string)retail["VipId"]);
            if (member != null)
            {
                member["Integral"] = Math.Round(Number(member["Integral"]) + Number(retail["IntegralFlow"]), 2);
                member["TotalIntegral"] = Math.Round(Number(member["TotalIntegral"]) + Math.Max(0, Number(retail["IntegralFlow"])), 2);
                member["TotalConsAmt"] = Math.Round(Number(member["TotalConsAmt"]) + Number(retail["Amount"]), 2);
                KeepVip(member);
            }
            foreach (JObject pay in (retail["RetailPayDetails"] as JArray ?? new JArray()).OfType<JObject>()
                .Where(p => ((string)p["PayWay"] ?? "").Trim() == "E" && !string.IsNullOrEmpty((string)p["CardId"])))
            {
                JObject vip = Vip((string)pay["CardId"]);
                if (vip == null) continue;
                vip["Balance"] = Math.Round(Number(vip["Balance"]) - Number(pay["PayAmt"]), 2);
                KeepVip(vip);
            }
        }
    }
}
