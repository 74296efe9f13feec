/*
 * Keeps local copies of server tables in step through TranstypeInfoDao and SysClient.
 * CheckTableStruct compares field lists and, on any difference, clears the table and stores the
 * new structure. SaveFromServer either reloads a table page by page or pulls one incremental batch
 * past the stored flow id. It then records the highest flow id seen.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using JalnoVo;
using MiraRen;
using System.Data;
using Quanerel.Core;
using CybeLix;
using System.Threading;


namespace DorraVik
{
    public class TranstypeInfoBLL
    {
        /// <summary>
        /// Null after the parameterless constructor; only Init, CheckTableStruct and SaveFromServer
        /// pass it to the DAO.
        /// </summary>
        string _path;

        public TranstypeInfoBLL()
        {
        }
        public TranstypeInfoBLL(string path)
        {
            _path = path;
        }

        public DataTable SelectAll()
        {
            return new TranstypeInfoDao().SelectAll();
        }

        public List<JalnoVo.Assistant> LoadAll(string BranchId)
        {
            return new TranstypeInfoDao().LoadAll(BranchId);
           
        }
        public void Init()
        {
            new TranstypeInfoDao(_path).Init(_path);
        }
        public void CheckTableStruct(string table,List<TableStruct> sourceList )
        {
            // A backup record is written on every call, even when nothing changed.
            TranstypeInfoDao tranDao = new TranstypeInfoDao(_path);

            //备份表结构
            tranDao.CreateBackRecord();

            List<string> localFieldList = tranDao.SelectField(table);
            List<string> distinctFields = sourceList.Select(s => s.Field).Intersect(localFieldList).ToList();
            // The structure counts as unchanged only if the shared field count equals both list
            // sizes. Example: local a, b, c against source a, b gives 2 shared against 3 local, so
            // the table is rebuilt.
            int sameCount = distinctFields.Count();
            //表结构没有发生变变
            if (sameCount == localFieldList.Count && sameCount == sourceList.Count)
            {
                return;
            }
            

            //表结构发生变化
            //清原表数据
            tranDao.ClearTable(table, sourceList);

            //更新表结构信息
            tranDao.UploadTableStruct(table, sourceList);
        }

        /// <summary>
        /// 同步
        /// </summary>
        /// <param name="table"></param>
        /// <param name="tableStructs"></param>
        /// <returns></returns>
        public int SaveFromServer(string table, List<TableStruct> tableStructs)
        {
            int i = 0;
            int fetchCount = 500;

            // Starting at 1 makes the loop run once; it then holds the latest page's row count,
            // and an empty page ends the loop.
            int pageRowCount = 1;
            int receivied = 0;
            TranstypeInfoDao tranDao = new TranstypeInfoDao(_path);

            //表备份信息
            DataTable dtRecord = tranDao.SelectRecord(table);
            bool isClearTable = true;
            int localMaxFlow = 0;
            int maxFlow = 0;
            // With no backup record, the table is fully reloaded from flow id 0. With a record,
            // UploadAll "1" means a full reload and any other value an incremental fetch past
            // MaxFlowId.
            if (dtRecord.Rows.Count > 0)
            {
                DataRow recordDr = dtRecord.Rows[0];
                string uploadAll = recordDr["UploadAll"].ToString();
                localMaxFlow = Convert.ToInt32(recordDr["MaxFlowId"]);
                isClearTable = uploadAll == "1" ? true : false;
                maxFlow = localMaxFlow;
            }


            if (isClearTable)
            {
                tranDao.ClearTable(table);
            }  
            while (pageRowCount > 0)
            {
                string data = new SysClient().GetBaseData(isClearTable,localMaxFlow, table, i, fetchCount).ToString();

                DataTable tb = DbUtil.JsonToDataTable(FileUtil.DeCompress(data)); 
                tb.TableName = table;
                pageRowCount = tb.Rows.Count;

                if (tb.Rows.Count > 0)
                {
                    //上传当前同步数据最大FlowId
                    int tempMaxFlow = tb.AsEnumerable().Max(s => Convert.ToInt32(s["MaxFlowId"]));
                    if (tempMaxFlow > maxFlow)
                    {
                        maxFlow = tempMaxFlow;
                    }

                    //后面都为插入操作
                    if (isClearTable)
                    {
                        tranDao.Upload(tb, tableStructs);
                        // Full mode sums rows across pages, pausing ten seconds after each.
                        // Example: pages of 500, 500, 120, then 0 return 1120.
                        receivied = receivied + pageRowCount;
                    }
                    else if (tb.Rows.Count > 0)
                    {//增量第一次上传为清除原表，所以后面都为插入操作，只有第一次上传不为空则不需要插入操作了
                        tranDao.UploadAfterFirst(tb, tableStructs);
                        receivied = pageRowCount;
                        // Incremental mode stores only the first non-empty page and stops,
                        // returning that page's size.
                        break; 
                    }
                    i++;
                    System.Threading.Thread.Sleep(10000);
                }
            }
            // Stored even when no rows arrived, in which case it keeps the previous MaxFlowId or
            // 0.
            tranDao.AddOrUpdateFlowId(table,maxFlow);
            return receivied;
        }
    }
}
