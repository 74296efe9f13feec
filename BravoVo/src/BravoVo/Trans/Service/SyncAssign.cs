/*
 * Starts targeted download runs through SyncEngine. ReGetItem reads the cached highest flow id for
 * the item transfer type, asks the shop service to count newer ItemTracing rows, and starts a
 * GetItem sync only for a small backlog. ReGetBranchItem starts a GetBranchItem sync
 * unconditionally. Both log exceptions instead of rethrowing.
 */
using System;
using System.Data;
using System.Linq;
using PriroVex;
using PriroVex.Entity;
using PriroVex.Service;
using BravoVo.WCF.Common;
using MireLio.Contract.IShopService;
using Quanerel.Core;

namespace BravoVo.Trans.Service
{
    /// <summary>
    /// 指定下载对象
    /// </summary>
    public class SyncAssign
    {
        /// <summary>
        /// 指定下载对象
        /// </summary>
        public static void ReGetItem()
        {
            try
            {
                // The match ignores case, surrounding spaces and "ENTITY", so a FunName of "
                // ItemEntity" still becomes "ITEM".
                var info = TransTypeCache.Cache.FirstOrDefault(t => t.FunName.Trim().ToUpper().Replace("ENTITY", "") == "Item".ToUpper());
                var tmpShopWCFService = ChannelService.BuilderService<IShopWCFService>(true);
                // With no cached entry the threshold is -1. The query is encrypted before it is
                // sent.
                string sql = StreamUtil.Encrypt("select count(1) from "
                   + "ItemTracing where "
                   + "FlowId>" + (info == null ? -1 : info.MaxFlowId), "YOUR_KEY");
                DataSet ds = tmpShopWCFService.GetFirstTranToXml(sql);
                DataTable tmpTable = ds.Tables[0];
                if (tmpTable != null && tmpTable.Rows.Count > 0)
                {
                    int Num = BaseUtil.VarToInt(tmpTable.Rows[0][0]);
                    // A count of 30 starts a sync, while 0 or 51 starts nothing.
                    if (Num > 0 && Num <= 50)
                    {
                        ds.Clear();
                        ds = null;
                        GC.Collect();
                        var tmpsyncEngine = new SyncEngine(null, false, false, 4, "GetItem");
                        tmpsyncEngine.StartSync();
                    }
                }
            }
            catch (Exception ex)
            {
                LogRecorder.AddExceptionRec(typeof(SyncAssign).Name, "ReGetItem", "", "指定商品同步失败", ex);
            }
        }
        /// <summary>
        /// 指定下载对象
        /// </summary>
        public static void ReGetBranchItem()
        {
            try
            {
                var tmpsyncEngine = new SyncEngine(null, false, false, 4, "GetBranchItem");
                tmpsyncEngine.StartSync();
            }
            catch (Exception ex)
            {
                LogRecorder.AddExceptionRec(typeof(SyncAssign).Name, "ReGetBranchItem", "", "指定一品多价商品同步失败", ex);
            }
        }

    }
}
