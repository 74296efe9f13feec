/*
 * Keeps a static in-memory list of TransTypeInfo records read through TranstypeInfoBLL.
 * RefreshData rebuilds the list, Cache reloads it when it is empty, and GetTransTypeInfo looks a
 * record up by name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using PriroVex.Entity;
using DorraVik;
using Quanerel.Core;
using PriroVex;

namespace PriroVex
{
    public class TransTypeCache
    {
        private static List<TransTypeInfo> _cache;

        /// <summary>
        /// Each row becomes one TransTypeInfo. Blank laststatus, lastcount, lastdate and lasttime
        /// cells become null, a blank maxFlowId becomes -1, and BranchCode is always empty. A
        /// laststatus value must read True or False for bool.Parse.
        /// </summary>
        public static void RefreshData()
        {
            try
            {
                _cache = new List<TransTypeInfo>();
                new DorraVik.TranstypeInfoBLL().SelectAll().Rows.Cast<DataRow>().ToList().ForEach(row =>
                {
                    var tran = new TransTypeInfo();
                    tran.Id = Convert.ToDouble(row["flow_id"]);
                    tran.Name = Convert.ToString(row["name"]);
                    if (string.IsNullOrEmpty(row["laststatus"].ToString().Trim()))
                    {
                        tran.LastStatus = null;
                    }
                    else
                    {
                        tran.LastStatus = bool.Parse(row["laststatus"].ToString());
                    }
                    if (string.IsNullOrEmpty(row["lastcount"].ToString().Trim()))
                    {
                        tran.LastCount = null;
                    }
                    else
                    {
                        tran.LastCount = BaseUtil.VarToFloat(row["lastcount"].ToString());
                    }
                    tran.FunName = Convert.ToString(row["funname"]);
                    if (string.IsNullOrEmpty(row["lastdate"].ToString().Trim()))
                    {
                        tran.LastDate = null;
                    }
                    else
                    {
                        tran.LastDate = DateTime.Parse(row["lastdate"].ToString());
                    }
                    if (string.IsNullOrEmpty(row["lasttime"].ToString().Trim()))
                    {
                        tran.LastTime = null;
                    }
                    else
                    {
                        tran.LastTime = BaseUtil.VarToFloat(row["lasttime"].ToString());
                    }
                    tran.MaxFlowId = string.IsNullOrEmpty(row["maxFlowId"].ToString().Trim()) ? -1 : int.Parse(row["maxFlowId"].ToString());
                    tran.BranchCode = "";
                    _cache.Add(tran);
                });

                _cache = _cache
                          .OrderBy(t => t.ParentId)
                          .ToList();
            }
            catch (Exception ex)
            {
                // Any failure, even one bad row, logs the error and leaves an empty list rather
                // than a partial one.
                LogRecorder.AddExceptionRec(typeof(TransTypeCache).Name,"RefreshData","", "获取 ts_t_transtype_info 表数据出现异常",ex);
                _cache = new List<TransTypeInfo>();
            }
        }

        public static List<TransTypeInfo> Cache
        {
            get
            {
                // An empty list counts as not loaded, so after a failed load or with an empty
                // table, every read queries the database again.
                if (_cache == null || _cache.Count<=0)
                {
                    _cache = null;
                    RefreshData();
                }
                return _cache;
            }
        }

        public static TransTypeInfo GetTransTypeInfo(string name)
        {
            // Exact, case-sensitive match on name; returns the first match, or null when no record
            // has that name.
            return Cache.FirstOrDefault(t => t.Name == name);
        }
    }
}
