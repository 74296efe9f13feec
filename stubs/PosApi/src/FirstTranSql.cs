// Stand-in for the head office's SQL Server behind /posapi/Item/GetFirstTranToJson: the POS sends the
// SELECT it wants run (DES-encrypted as BravoVo.StreamUtil.Encrypt makes it); the real server runs it on its
// database. No served package runs SQL Server SQL, so this reads only what the POS's sync agents (Item,
// ItemBox, BranchItemBox, BranchManageScopeEntry) ask: the table, "top N", the start row of a full download
// ("not in (select top S ...)") or the FlowId bound of an incremental one ("from XTracing where FlowId>S"),
// and the select list's columns under the names the caller reads; the rows come from the seed tables.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace PosApi
{
    public static class FirstTranSql
    {
        /// <summary>
        /// POS 同步代理加密查询所用的密钥（BravoVo.StreamUtil.Encrypt 的 flag）
        /// </summary>
        public const string Key = "YOUR_KEY";

        private static readonly Regex FullPage = new Regex(@"not\s+in\s*\(\s*select\s+top\s+(\d+)\s+\w+\s+from\s+(\w+)\s+order\s+by\s+(\w+)\s*\)", RegexOptions.IgnoreCase);
        private static readonly Regex IncrementPage = new Regex(@"select\s+top\s+(\d+)\s+[\w\s,]+?\s+from\s+(\w+?)Tracing\s+where\s+FlowId\s*>\s*(-?\d+)", RegexOptions.IgnoreCase);
        private static readonly Regex Top = new Regex(@"^\s*select\s+top\s+(\d+)\s+", RegexOptions.IgnoreCase);
        private static readonly Regex MaxOf = new Regex(@"\(\s*select\s+max\s*\(\s*flowid\s*\)\s+from\s+(\w+)\s*\)", RegexOptions.IgnoreCase);
        private static readonly Regex Literal = new Regex(@"^\s*('(?:[^']|'')*'|-?\d+(?:\.\d+)?)\s*$");
        private static readonly Regex IsNullDefault = new Regex(@",\s*('(?:[^']|'')*'|-?\d+(?:\.\d+)?)\s*\)+\s*$");
        private static readonly Regex Column = new Regex(@"\b(?:(\w+)\.)?([A-Za-z_]\w*)\b(?!\s*\()");
        private static readonly HashSet<string> Words = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "as", "int", "select", "from", "case", "when", "then", "else", "end", "null", "is", "and", "or", "not", "char"
        };

        /// <summary>
        /// 执行 POS 发来的查询：全量（按排序键分页，FlowId 取表中最大值）或增量（FlowId 大于起点的前 N 行）
        /// </summary>
        public static JArray Run(Seed seed, string sql)
        {
            List<JObject> rows;
            string table;
            int start;
            Match m = IncrementPage.Match(sql);
            if (m.Success)
            {
                table = m.Groups[2].Value;
                start = int.Parse(m.Groups[3].Value);
                rows = seed.Table(table).Where(r => FlowId(r) > start).OrderBy(FlowId).Take(int.Parse(m.Groups[1].Value)).ToList();
                start = 0;
            }
            else
            {
                m = FullPage.Match(sql);
                Match top = Top.Match(sql);
                if (!m.Success || !top.Success)
                {
                    throw new NotSupportedException("替身只执行同步的全量/增量查询");
                }
                table = m.Groups[2].Value;
                start = int.Parse(m.Groups[1].Value);
                string key = m.Groups[3].Value;
                rows = seed.Table(table).OrderBy(r => Value(r, key, table), Comparer<JToken>.Create(Compare))
                    .Skip(start).Take(int.Parse(top.Groups[1].Value)).ToList();
            }
            string select = SelectList(sql);
            JArray result = new JArray();
            int n = 0;
            foreach (JObject row in rows)
            {
                n++;
                JObject o = new JObject();
                foreach (string item in Split(select))
                {
                    string alias, expr = Alias(item, out alias);
                    o[alias] = Evaluate(seed, table, row, expr, alias, start + n);
                }
                result.Add(o);
            }
            return result;
        }

        private static int FlowId(JObject r)
        {
            return r["FlowId"] == null ? 0 : (int)r["FlowId"];
        }

        /// <summary>
        /// 表的列：种子行按列名或实体字段名存放，表的 Id 列与 {表名}Id 互通（Item.Id 即 ItemId，跟踪表的 ItemId 即 Item.Id）
        /// </summary>
        private static JToken Value(JObject row, string column, string table)
        {
            JToken t = row.GetValue(column, StringComparison.OrdinalIgnoreCase);
            if (t == null && string.Equals(column, "Id", StringComparison.OrdinalIgnoreCase))
            {
                t = row.GetValue(table + "Id", StringComparison.OrdinalIgnoreCase);
            }
            else if (t == null && string.Equals(column, table + "Id", StringComparison.OrdinalIgnoreCase))
            {
                t = row.GetValue("Id", StringComparison.OrdinalIgnoreCase);
            }
            return t == null || t.Type == JTokenType.Null ? null : t;
        }

        private static int Compare(JToken a, JToken b)
        {
            if (a == null || b == null) return a == null ? (b == null ? 0 : -1) : 1;
            if ((a.Type == JTokenType.Integer || a.Type == JTokenType.Float) && (b.Type == JTokenType.Integer || b.Type == JTokenType.Float))
            {
                return ((decimal)a).CompareTo((decimal)b);
            }
            return string.CompareOrdinal(a.ToString(), b.ToString());
        }

        /// <summary>
        /// 最外层 select 与其 from 之间的列清单
        /// </summary>
        private static string SelectList(string sql)
        {
            int begin = Regex.Match(sql, @"^\s*select\s+(?:top\s+\d+\s+)?", RegexOptions.IgnoreCase).Length;
            int depth = 0;
            bool quoted = false;
            for (int i = begin; i < sql.Length; i++)
            {
                char c = sql[i];
                if (c == '\'') quoted = !quoted;
                if (quoted) continue;
                if (c == '(') depth++;
                else if (c == ')') depth--;
                else if (depth == 0 && string.Compare(sql, i, "from", 0, 4, StringComparison.OrdinalIgnoreCase) == 0
                    && !char.IsLetterOrDigit(sql[i - 1]) && (i + 4 == sql.Length || !char.IsLetterOrDigit(sql[i + 4])))
                {
                    return sql.Substring(begin, i - begin);
                }
            }
            return sql.Substring(begin);
        }

        /// <summary>
        /// 按最外层逗号分列
        /// </summary>
        private static IEnumerable<string> Split(string list)
        {
            int depth = 0, from = 0;
            bool quoted = false;
            for (int i = 0; i <= list.Length; i++)
            {
                char c = i < list.Length ? list[i] : ',';
                if (c == '\'') quoted = !quoted;
                if (quoted) continue;
                if (c == '(') depth++;
                else if (c == ')') depth--;
                else if (c == ',' && depth == 0)
                {
                    string item = list.Substring(from, i - from).Trim();
                    if (item.Length > 0) yield return item;
                    from = i + 1;
                }
            }
        }

        /// <summary>
        /// 列表达式与别名：“表达式 [as] 别名”，无别名时取列名
        /// </summary>
        private static string Alias(string item, out string alias)
        {
            Match m = Regex.Match(item, @"^(.*?[\)'\s])\s*(?:as\s+)?(\w+)\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (m.Success && m.Groups[1].Value.Trim().Length > 0)
            {
                alias = m.Groups[2].Value;
                return m.Groups[1].Value.Trim();
            }
            alias = item.Substring(item.LastIndexOf('.') + 1).Trim();
            return item;
        }

        private static JToken Evaluate(Seed seed, string table, JObject row, string expr, string alias, int rowId)
        {
            if (Regex.IsMatch(expr, @"^row_number\s*\(", RegexOptions.IgnoreCase))
            {
                return rowId;
            }
            Match max = MaxOf.Match(expr);
            if (max.Success)
            {
                // 跟踪表不在种子里时，以表本身的最大 FlowId 代之
                List<JObject> rows = seed.Table(max.Groups[1].Value);
                if (rows.Count == 0) rows = seed.Table(table);
                return rows.Select(FlowId).DefaultIfEmpty(0).Max();
            }
            Match lit = Literal.Match(expr);
            if (lit.Success)
            {
                return Constant(lit.Groups[1].Value);
            }
            JToken v = Value(row, alias, table);
            if (v != null)
            {
                return v.DeepClone();
            }
            string bare = Regex.Replace(expr, @"'(?:[^']|'')*'", "''");
            foreach (Match c in Column.Matches(bare))
            {
                string owner = c.Groups[1].Value;
                if (Words.Contains(c.Groups[2].Value) || char.IsDigit(c.Groups[2].Value[0]))
                {
                    continue;
                }
                // 只认本表（及其跟踪表）的列；左联的其他表替身里没有，为 null
                if (owner.Length > 0 && !owner.Equals(table, StringComparison.OrdinalIgnoreCase)
                    && !owner.Equals(table + "Tracing", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                v = Value(row, c.Groups[2].Value, table);
                if (v != null)
                {
                    return v.Type == JTokenType.String && Regex.IsMatch(expr, @"^\s*(l|r)trim\s*\(", RegexOptions.IgnoreCase)
                        ? new JValue(((string)v).Trim()) : v.DeepClone();
                }
            }
            Match def = Regex.IsMatch(expr, @"^\s*isnull\s*\(", RegexOptions.IgnoreCase) ? IsNullDefault.Match(expr) : Match.Empty;
            return def.Success ? Constant(def.Groups[1].Value) : JValue.CreateNull();
        }

        private static JToken Constant(string text)
        {
            if (text.StartsWith("'"))
            {
                return new JValue(text.Substring(1, text.Length - 2).Replace("''", "'"));
            }
            return text.Contains(".") ? new JValue(decimal.Parse(text, CultureInfo.InvariantCulture)) : new JValue(long.Parse(text, CultureInfo.InvariantCulture));
        }
    }
}
