// Stand-in for the head-office /posapi server: what the POS sends (registered POS, uploaded sales,
// versions, branch settings, sheet counters) is kept here and written to a JSON file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PosApi
{
    /// <summary>
    /// 种子数据：门店、商品、操作员等档案表（Tables 下按实体代码分表，每行带 FlowId）及客户信息
    /// </summary>
    public class Seed
    {
        private readonly JObject _root;

        public Seed(string path)
        {
            _root = File.Exists(path) ? JObject.Parse(File.ReadAllText(path)) : new JObject();
        }

        public string Value(string name)
        {
            JToken t = _root[name];
            return t == null || t.Type == JTokenType.Null ? null : t.ToString();
        }

        public JToken Token(string name)
        {
            return _root[name];
        }

        public List<JObject> Table(string code)
        {
            JObject tables = _root["Tables"] as JObject;
            JArray rows = tables == null ? null : tables.Properties()
                .Where(p => string.Equals(p.Name, code, StringComparison.OrdinalIgnoreCase))
                .Select(p => p.Value as JArray).FirstOrDefault();
            return rows == null ? new List<JObject>() : rows.OfType<JObject>().ToList();
        }

        public IEnumerable<string> TableNames()
        {
            JObject tables = _root["Tables"] as JObject;
            return tables == null ? Enumerable.Empty<string>() : tables.Properties().Select(p => p.Name);
        }
    }

    /// <summary>
    /// 服务器保存的数据：每类一个 JSON 数组，写入文件
    /// </summary>
    public class Store
    {
        private readonly string _path;
        private readonly JObject _root;
        private readonly object _lock = new object();

        public Store(string path)
        {
            _path = path;
            _root = File.Exists(path) ? JObject.Parse(File.ReadAllText(path)) : new JObject();
        }

        public List<JObject> List(string kind)
        {
            lock (_lock)
            {
                JArray a = _root[kind] as JArray;
                return a == null ? new List<JObject>() : a.OfType<JObject>().Select(o => (JObject)o.DeepClone()).ToList();
            }
        }

        public void Add(string kind, JObject row)
        {
            lock (_lock)
            {
                JArray a = _root[kind] as JArray;
                if (a == null)
                {
                    a = new JArray();
                    _root[kind] = a;
                }
                a.Add(row);
                Save();
            }
        }

        /// <summary>
        /// 替换满足条件的第一行，没有则新增
        /// </summary>
        public void Put(string kind, Func<JObject, bool> match, JObject row)
        {
            lock (_lock)
            {
                JArray a = _root[kind] as JArray;
                if (a == null)
                {
                    a = new JArray();
                    _root[kind] = a;
                }
                JObject old = a.OfType<JObject>().FirstOrDefault(match);
                if (old != null)
                {
                    old.Replace(row);
                }
                else
                {
                    a.Add(row);
                }
                Save();
            }
        }

        /// <summary>
        /// 计数器加一并返回新值
        /// </summary>
        public int Next(string counter)
        {
            lock (_lock)
            {
                JObject c = _root["Counters"] as JObject;
                if (c == null)
                {
                    c = new JObject();
                    _root["Counters"] = c;
                }
                int n = (c[counter] == null ? 0 : (int)c[counter]) + 1;
                c[counter] = n;
                Save();
                return n;
            }
        }

        private void Save()
        {
            if (string.IsNullOrEmpty(_path))
            {
                return;
            }
            string dir = Path.GetDirectoryName(Path.GetFullPath(_path));
            Directory.CreateDirectory(dir);
            File.WriteAllText(_path, _root.ToString(Formatting.Indented));
        }
    }
}
