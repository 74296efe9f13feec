/*
 * Backs up a fixed set of server tables into a local store in a BackData folder beside the
 * executable, logging each step to the given log sub-folder. It first opens the store and
 * initializes it if needed; if that fails, it logs the error and stops. It then fetches column
 * definitions for all listed tables in one call and copies them into local TableStruct objects.
 * Each table is checked against its definitions and saved one at a time, so a failure on one table
 * is logged and the rest still run.
 */
using CybeLix;
using DorraVik;
using RalneRel.Log;
using JalnoVo;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace RalneRel.BackFromServer
{
    public class BackFromServer
    {
        public static void BackFromServerData(string logPath)
        {
            LogRecorder.AddEventRec($"-----------------开始备份后台档案数据-----------------", logPath);
            LogRecorder.AddEventRec("服务地址：" + ClientGlobal.BaseAddress, logPath);
            // Declared outside the try so the table loop can use the store once setup succeeds; a
            // setup failure returns before it is used.
            TranstypeInfoBLL backfromserver_bll = null;
            try
            {
                string currentPath = LogRecorder.GetCurDirectory();
                string backfromserverDir = Path.Combine(currentPath, "BackData");
                if (!Directory.Exists(backfromserverDir))
                {
                    Directory.CreateDirectory(backfromserverDir);
                }
                string backfromserverDb = Path.Combine(backfromserverDir, "TalleNia_ERP_Back_Data");

                backfromserver_bll = new TranstypeInfoBLL(backfromserverDb);
                // Init runs only when the store file is absent, so an existing backup keeps its
                // data between runs.
                if (!File.Exists(backfromserverDb))
                {
                    backfromserver_bll.Init();
                }
            }
            catch (Exception ex)
            {
                LogRecorder.AddExceptionRec("BackFromServer", "BackFromServer", "", string.Format("创建备份库失:{0}", ex.Message), ex, logPath);
                return;
            }

            List<TableStruct> list = new List<TableStruct>();
            // This one comma-separated string drives both the structure request and the per-table
            // loop, so a table added here is covered by both.
            string tableString = "Item,Unit,ItemCls,ItemBrand,ItemBarcode,Branch,Operator,Customer,CustomerRegion,Supplier,Vip,VipCls,ItemBranch,ItemBarcodeUnit,ItemBarcodeUnitBranch,POSTemplate,BranchRegion,BranchCls,SupplierRegion,Payment,SysSetting";
            string[] tableArro = tableString.Split(',');
            try
            {
                SysClient _sc = new SysClient();
                foreach (var res in _sc.GetTableStruct(tableString))
                {
                    TableStruct s = new TableStruct();
                    s.DbType = res.DbType;
                    s.DefaultValue = res.DefaultValue;
                    s.Field = res.Field;
                    s.IsCanNull = res.IsCanNull;
                    s.Length = res.Length;
                    s.PK = res.PK;
                    s.Scale = res.Scale;
                    s.TableName = res.TableName;
                    list.Add(s);
                }
            }
            catch (Exception ex)
            {
                // On failure the list stays empty and the loop below still runs, passing each
                // table an empty structure list.
                RalneRel.Log.LogRecorder.AddExceptionRec("AppStartUtil", "BackFromServer", "", string.Format("表结构同步失败：{0}", ex.Message), ex, logPath);
            }

            foreach (string item in tableArro)
            {
                LogRecorder.AddEventRec(string.Format($"开始备份表{item}"), logPath);
                // Picks this table's columns out of the combined result by exact, case-sensitive
                // name match.
                List<TableStruct> tlist = list.Where(s => s.TableName == item).ToList();
                try
                {
                    backfromserver_bll.CheckTableStruct(item, tlist);
                    int result = backfromserver_bll.SaveFromServer(item, tlist);
                    LogRecorder.AddEventRec(string.Format($"备份表{item}数据完成，此次同步{result}条"), logPath);
                }
                catch (Exception ex)
                {
                    RalneRel.Log.LogRecorder.AddExceptionRec("AppStartUtil", "BackFromServer", "", string.Format($"表{item}同步失败：{ex.Message}"), ex, logPath);
                    continue;
                }
            }
            LogRecorder.AddEventRec($"后台档案数据备份完成", logPath);
        }
    }
}
