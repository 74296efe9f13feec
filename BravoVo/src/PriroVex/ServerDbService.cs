/*
 * Synchronises one entity kind, held by the BatchEntityService given to the constructor, between
 * the local SQLite store and a server API called by reflection. UploadData sends each pending
 * local record through the agent's upload method and clears its transfer flag once the call
 * succeeds. DownLoadData fetches rows starting from the service's LoadFlowId and rewrites the
 * local tables inside one transaction. The agent's NeedUpload attribute picks the direction:
 * upload-marked kinds skip download, and the rest skip upload. Progress and results go out through
 * callbacks registered by the Set...Action methods, and the API client type comes from the agent's
 * ApiClientTypeAttribute.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Reflection;
using PriroVex.Entity;
using CybeLix;
using MiraRen;
using Quanerel.Core;
using System.Windows.Forms;
using DorraVik;
using JalnoVo;
using BravoVo;
using PelroTor;



namespace PriroVex
{
    public class ServerDbService : SQLiteHelper
    {
        /// <summary>
        /// Receives the entity name, operation, progress, finish state and a message at each
        /// download stage; every call site checks it for null first.
        /// </summary>
        public System.Action<String, OperType , OperProgressType , OperFinishType , string> OnDownloadAction { get; set; }
        public System.Action<string> OnUploadStartRunningAction { get; set; }

        /// <summary>
        /// Called with the number of pending records once the upload loop ends.
        /// </summary>
        public Action<int> OnUploadFinishedAction { get; set; }

        /// <summary>
        /// Invoked with ALREADY_LATEST and 0 when download is skipped, and otherwise with the final
        /// row count.
        /// </summary>
        public Action<OperFinishType, int> OnSyncFinishedAction { get; set; }

        public BatchEntityService Service { get; private set; }

     


        public void SetDownloadAction(Action<string, OperType , OperProgressType , OperFinishType , string> onDownAction)
        {
            OnDownloadAction = onDownAction;
        }

        public void SetUploadAction(Action<string> onStartAction, Action<int> onFinishedAction)
        {
            OnUploadStartRunningAction = onStartAction;
            OnUploadFinishedAction = onFinishedAction;
        }

        public void SetSyncFinishedAction(Action<OperFinishType, int> onFinishedAction)
        {
            OnSyncFinishedAction = onFinishedAction;
        }


        public ServerDbService (BatchEntityService service)
        {
            Service = service;
        }

        /// <summary>
        /// Returns false only when some record failed with the server's duplicate serial-number
        /// error; other failures are logged and the loop goes on, so a true result does not mean
        /// every record was sent. Both upload callbacks are invoked without null checks, so
        /// SetUploadAction must be called before any upload-marked kind runs.
        /// </summary>
        public bool UploadData()
        {
            bool result = true;
            if(!Service.EntityAgent.GetAttr<NeedUploadAttribute>().NeedUpload)
            {
                return true;
            }
            // The count is read once, so the loop covers exactly the records that are pending at
            // this point.
            int uploadCount = Service.NotUploadRecs.Count;
            OnUploadStartRunningAction("待上传记录行数:" + uploadCount);
            if(uploadCount <=0) 
            {
                return true;
            }
            // A single API client instance serves every record in this run.
            object apiClient = Activator.CreateInstance( Service.EntityAgent.GetAttr<ApiClientTypeAttribute>().ApiClientType);
          
            for (int i=0; i < uploadCount; i++)
            {
                // Holds the record's joined primary key plus a comma, so the exception log can
                // name the record that failed.
                string str = "";
                try
                {
                    // The agent's Code and Name together choose the shape of the upload argument;
                    // the method info used for every record is read from the first pending record.
                    if (Service.EntityAgent.Code == "Retail" && Service.EntityAgent.Name == "零售单")
                    {

                        RetailEntity entity = Service.NotUploadRecs[i].InnerEntity as RetailEntity;
                        // Retail records are sent as a request object that holds a one-item list
                        // and the user's Retail_OpenYs flag.
                        InsertRetailEntityRequest data = new InsertRetailEntityRequest();
                        str = Service.NotUploadRecs[i].PrimaryKeyUnionedFieldValue + ",";
                        data.list = new List<RetailEntity>() { entity };
                        data.IsYS = User.Retail_OpenYs;
                        Service.NotUploadRecs[0].WcfUploadDataMethodInfo.Invoke(apiClient, new object[] { data });

                        // The flag is cleared only after Invoke returns, so a record whose upload
                        // threw stays pending for a later run.
                        Service.NotUploadRecs[i].ResetUploadTransFlag();
                    }
                    else if (Service.EntityAgent.Code == "ConvenienceServices" && Service.EntityAgent.Name == "门店收支单")
                    {
                        // A List of the record's runtime type is built here, but only its single
                        // element is passed on.
                        IList notUploadRecOriObjList = Activator.CreateInstance(typeof(List<>).MakeGenericType(Service.NotUploadRecs[i].InnerEntity.GetType())) as IList;
                        notUploadRecOriObjList.Add(Service.NotUploadRecs[i].InnerEntity);
                        str = Service.NotUploadRecs[i].PrimaryKeyUnionedFieldValue + ",";
                        Service.NotUploadRecs[0].WcfUploadDataMethodInfo.Invoke(apiClient, new object[] { notUploadRecOriObjList[0] });
                        Service.NotUploadRecs[i].ResetUploadTransFlag();
                    }
                    else if ((Service.EntityAgent.Code == "YSUploadOrderRequst" && Service.EntityAgent.Name == "有数订单") || (Service.EntityAgent.Code == "YSUploadRefundOrderRequst" && Service.EntityAgent.Name == "有数退款订单"))
                    {
                        // These two kinds pass the record itself as the only argument.
                        str = Service.NotUploadRecs[i].PrimaryKeyUnionedFieldValue + ",";
                        Service.NotUploadRecs[0].WcfUploadDataMethodInfo.Invoke(apiClient, new object[] { Service.NotUploadRecs[i].InnerEntity });
                        Service.NotUploadRecs[i].ResetUploadTransFlag();
                    }
                    else
                    {
                        // Exceptions in this branch are caught right here, so they never reach the
                        // logging handler below and never change the result.
                        try
                        {
                            // Default shape: a one-element list typed to the record's runtime
                            // type, so the argument's element type matches the record.
                            IList notUploadRecOriObjList = Activator.CreateInstance(typeof(List<>).MakeGenericType(Service.NotUploadRecs[i].InnerEntity.GetType())) as IList;
                            notUploadRecOriObjList.Add(Service.NotUploadRecs[i].InnerEntity);
                            str = Service.NotUploadRecs[i].PrimaryKeyUnionedFieldValue + ",";
                            Service.NotUploadRecs[0].WcfUploadDataMethodInfo.Invoke(apiClient, new object[] { notUploadRecOriObjList });
                            Service.NotUploadRecs[i].ResetUploadTransFlag();
                        }
                        catch (Exception)
                        {
                        }

                    }
                }
                catch (Exception ex)
                {

                    LogRecorder.AddExceptionRec(GetType().Name, "UploadData", "", string.Format("上传本地数据{0}出现异常，单号为{1}", Service.EntityAgent.Name, str), ex, "");
                    // MethodInfo.Invoke wraps exceptions thrown by the called method in a
                    // TargetInvocationException, so the server's message sits on InnerException.
                    if (ex.InnerException != null && ex.InnerException.Message.Contains("存在重复产生的流水单号"))
                    {
                        result = false;
                    }
                }
            }
            OnUploadFinishedAction(uploadCount);
            return result;

        }

        /// <summary>
        /// Builds the argument array for the agent's retrieve method: the current flow id, with a
        /// LoadFlowId of 0 or below sent as -1, followed by User.posBranchId when the method has a
        /// parameter named branchid in any letter case. For example, LoadFlowId 0 with a BranchId
        /// parameter gives { -1, posBranchId }.
        /// </summary>
        private object[] GetRetrieveDataMethodParameters()
        {
            int currentMaxFlowId = this.Service.LoadFlowId > 0 ? this.Service.LoadFlowId : -1;
            if (Service.EntityAgent.WcfRetrieveDataMethodInfo.GetParameters().Select(i => { return i.Name.ToLower(); }).Contains("branchid"))
            {
                return new object[] { currentMaxFlowId, User.posBranchId };
            }
            return new object[] { currentMaxFlowId };
        }
        /// <summary>
        /// A failure while fetching is logged and rethrown. A failure while writing rolls back the
        /// work done on the transaction and is rethrown. The first-load table delete runs before
        /// the transaction, so a rollback does not undo it.
        /// </summary>
        public void DownLoadData()
        {
            if (Service.EntityAgent.GetAttr<NeedUploadAttribute>().NeedUpload)
            {
                OnSyncFinishedAction(OperFinishType.ALREADY_LATEST, 0);
                return;
            }
            // beginDate marks the start of both fetch and write; the elapsed time saved to the
            // trans type row is measured from it.
            DateTime beginDate = DateTime.Now;
            DateTime endDate =  DateTime.Now;
            Int32 count = 0;
            int maxFlowId = 0;
            object result = null;
            try
            {
                Int32 currentMaxFlowId = this.Service.LoadFlowId > 0 ? this.Service.LoadFlowId : -1;

                // On a first load (no positive LoadFlowId), every kind except the system-setting
                // agent has its table emptied. The table name is the agent type name minus its
                // last 11 characters, the length of "EntityAgent": ItemEntityAgent (15 characters)
                // gives Item.
                if (currentMaxFlowId <= 0 && Service.EntityAgent.GetType().Name != "SysSettingEntityAgent")
                {
                    string entity = Service.EntityAgent.GetType().Name;
                    string str = " delete from " + entity.Substring(0, entity.Length - 11);
                    SQLBLL sqlbll = new SQLBLL();
                    sqlbll.RunSql(str);
                }
                MethodInfo retrieveDataMethodInfo = Service.EntityAgent.WcfRetrieveDataMethodInfo;
                var methodParameters = GetRetrieveDataMethodParameters();
                if (OnDownloadAction != null)
                {
                    OnDownloadAction(Service.EntityAgent.Name, OperType.RETRIEVE_FROM_SERVER, OperProgressType.IN_PROGRESS, OperFinishType.IS_RUNNING, "开始下载");
                }
                // These four agent types fetch through their own Xmlentity, passing the current
                // flow id and 20000; they receive the new max flow id by ref, and it is also
                // stored on the service.
                if (Service.EntityAgent.GetType().Name == "ItemEntityAgent")
                {
                    Share.Log("同步商品开始   处理后", true);
                    int maxFlowIdNew = 0;
                    result = (Service.EntityAgent as PriroVex.Entity.ItemEntityAgent).Xmlentity(ref maxFlowIdNew, currentMaxFlowId, 20000);
                    maxFlowId = Service.MaxFlowIdFromServer = maxFlowIdNew;
                    Share.Log("同步商品结束   处理后", true);
                }
                else if (Service.EntityAgent.GetType().Name == "BranchManageScopeEntryEntityAgent")
                {
                    Share.Log("同步门店经营明细开始   处理后", true);
                    int maxFlowIdNew = 0;
                    result = (Service.EntityAgent as PriroVex.Entity.BranchManageScopeEntryEntityAgent).Xmlentity(ref maxFlowIdNew, currentMaxFlowId, 20000);
                    maxFlowId = Service.MaxFlowIdFromServer = maxFlowIdNew;
                    Share.Log("同步门店经营明细结束   处理后", true);
                }
                else if (Service.EntityAgent.GetType().Name == "ItemBoxEntityAgent")
                {
                    Share.Log("同步包装盒开始   处理后", true);
                    int maxFlowIdNew = 0;
                    result = (Service.EntityAgent as PriroVex.Entity.ItemBoxEntityAgent).Xmlentity(ref maxFlowIdNew, currentMaxFlowId, 20000);
                    maxFlowId = Service.MaxFlowIdFromServer = maxFlowIdNew;
                    Share.Log("同步包装盒结束   处理后", true);
                }
				else if (Service.EntityAgent.GetType().Name == "BranchItemBoxEntityAgent")
                {
                    Share.Log("同步包装盒门店关系开始   处理后", true);
                    int maxFlowIdNew = 0;
                    result = (Service.EntityAgent as PriroVex.Entity.BranchItemBoxEntityAgent).Xmlentity(ref maxFlowIdNew, currentMaxFlowId, 20000);
                    maxFlowId = Service.MaxFlowIdFromServer = maxFlowIdNew;
                    Share.Log("同步包装盒门店关系结束   处理后", true);
                }
                else
                {
                    // Other kinds call the retrieve method on a fresh client; the result is read
                    // dynamically, so it must expose List and MaxFlowId members.
                    var apiClient = Activator.CreateInstance(Service.EntityAgent.GetAttr<ApiClientTypeAttribute>().ApiClientType);

                    dynamic tempResult = retrieveDataMethodInfo.Invoke(apiClient, methodParameters);

                    if (tempResult != null)
                    {
                        result = tempResult.List;
                        maxFlowId = tempResult.MaxFlowId;
                    }
                }
                // A null result counts as zero rows, which skips the write phase below.
                if (result != null )
                {
                    count = (result as IList).Count;
                    
                }
                else {
                    count = 0;
                }

                if (OnDownloadAction != null)
                {
                    OnDownloadAction(Service.EntityAgent.Name, OperType.RETRIEVE_FROM_SERVER, OperProgressType.FINISHED, OperFinishType.ALL_FINISH, "完成下载");
                }
            }
            catch (Exception ex)
            {
                LogRecorder.AddExceptionRec(Service.GetType().Name, "", Service.EntityAgent.WcfRetrieveDataMethodInfo.Name, string.Format("获取服务器端{0}数据集出现异常", Service.EntityAgent.Name), ex, "");
                throw ex;
            }

            if (OnDownloadAction != null)
            {
                OnDownloadAction(Service.EntityAgent.Name, OperType.WRITE_TO_LOCAL, OperProgressType.IN_PROGRESS, OperFinishType.IS_RUNNING, "开始更新本地记录");
            }

            // Rows are written only when they came back as an IList and at least one row arrived;
            // everything from here up to the commit shares one transaction.
            if (result is IList && count > 0)
            {
                double transTypeId = -1;
                string transName = this.Service.EntityAgent.Name;
                // For this one entity, the trans type record is looked up under a different name.
                if(this.Service.EntityAgent.Name == "小票套打模板")
                {
                    transName = "发票打印模板";
                }
                // transTypeId stays at -1 when no record is found, and that later skips the
                // statistics update.
                TransTypeInfo ti = TransTypeCache.GetTransTypeInfo(transName);
                if (ti != null)
                {
                    transTypeId = ti.Id;
                }
                this.Service.MaxFlowIdFromServer = maxFlowId;
                int doCount = 0;

                var tran = SQLiteHelper.GetTransaction_Base();
                try
                {
                    var insertList = new List<EntityAgent>();
                    // Holds the keys already seen in this batch, so a repeated key is staged once
                    // and is not queued for insert again.
                    List<string> existObj = new List<string>();
                    foreach (object item in result as IList)
                    {
                        // Each row needs an agent type in PriroVex.Entity named after the row's
                        // type plus "Agent", with a constructor taking that row; otherwise this
                        // throws and the transaction rolls back.
                        Type entityAgentType = Type.GetType("PriroVex.Entity." + item.GetType().Name + "Agent");
                        ConstructorInfo constructorInfo = entityAgentType.GetConstructor(new Type[] { item.GetType() });
                        EntityAgent entityAgent = constructorInfo.Invoke(new object[] { item }) as EntityAgent;
                        bool isObjExist = false;
                        // Incremental mode applies when a flow id exists or for the
                        // system-settings entity. Rows are staged by key, the temp commands run
                        // once at the end, and only new, non-deleted rows are queued.
                        if (this.Service.LoadFlowId > 0 || this.Service.EntityAgent.Name.Equals("系统设置"))
                        {
                            doCount++;
                            isObjExist = existObj.Contains(entityAgent.KeyWordValue);
                            if(!isObjExist)
                            {
                                existObj.Add(entityAgent.KeyWordValue);
                                // A null TempInsertCommand skips staging for this row.
                                IDbCommand tempInsertCmd = entityAgent.TempInsertCommand;
                                if (tempInsertCmd != null)
                                {
                                    var tempInsertSqlPara = tempInsertCmd.Parameters.Cast<SQLiteParameter>().ToArray();
                                    SQLiteHelper.ExecuteNonQuery_Base(tempInsertCmd.CommandText, tran, tempInsertSqlPara);
                                }
                            }
                            
                            // doCount counts every row, duplicates included, so this runs exactly
                            // once, on the last row, using that row's agent. It runs the temp
                            // delete, then the detail delete when the kind contains details, then
                            // the temp clear. For example, with count 3 it runs when the third row
                            // is handled.
                            if (doCount == count)
                            {
                                var sqlPara = entityAgent.TempDeleteCommand.Parameters.Cast<SQLiteParameter>().ToArray();
                                SQLiteHelper.ExecuteNonQuery_Base(entityAgent.TempDeleteCommand.CommandText, tran, sqlPara);
                                if (entityAgent.GetAttr<ContainDetailsAttribute>().ContainDetails)
                                {
                                    sqlPara = entityAgent.TempDelDetailCmd.Parameters.Cast<SQLiteParameter>().ToArray();
                                    SQLiteHelper.ExecuteNonQuery_Base(entityAgent.TempDelDetailCmd.CommandText, tran, sqlPara);
                                }
                                sqlPara = entityAgent.TempClearCommand.Parameters.Cast<SQLiteParameter>().ToArray();
                                SQLiteHelper.ExecuteNonQuery_Base(entityAgent.TempClearCommand.CommandText, tran, sqlPara);
                            }
                            // Rows flagged IsDelete and repeated keys are not queued for insert.
                            if (!entityAgent.IsDelete && !isObjExist)
                            {
                                insertList.Add(entityAgent);
                            }

                        }
                        else
                        {
                            // Full mode: on the first row only, DeleteAllCmd clears the table and,
                            // for kinds with details, the detail table too. After that every row
                            // is queued, including rows flagged IsDelete.
                            if (doCount == 0)
                            {
                                IDbCommand deleteCmd = entityAgent.DeleteAllCmd;
                                if (deleteCmd != null)
                                {
                                    var sqlPara = deleteCmd.Parameters.Cast<SQLiteParameter>().ToArray();
                                    SQLiteHelper.ExecuteNonQuery_Base(deleteCmd.CommandText, tran, sqlPara);
                                    if (entityAgent.GetAttr<ContainDetailsAttribute>().ContainDetails)
                                    {
                                        sqlPara = entityAgent.DeleteAllDetailCmd.Parameters.Cast<SQLiteParameter>().ToArray();
                                        SQLiteHelper.ExecuteNonQuery_Base(entityAgent.DeleteAllDetailCmd.CommandText, tran, sqlPara);
                                    }
                                }
                            }
                            insertList.Add(entityAgent);
                            doCount++;
                        }
                    }

                    // Inserts run only after the loop, so they follow the deletes done on the
                    // first or the last row.
                    foreach (EntityAgent agent in insertList)
                    {
                        var insertCmd = agent.InsertCommand;
                        if (insertCmd != null)
                        {
                            var sqlPara = insertCmd.Parameters.Cast<SQLiteParameter>().ToArray();
                            SQLiteHelper.ExecuteNonQuery_Base(insertCmd.CommandText, tran, sqlPara);
                            if (agent.GetAttr<ContainDetailsAttribute>().ContainDetails)
                            {
                                foreach (IDbCommand cmd in agent.InsertDetailsCommands)
                                {
                                    sqlPara = cmd.Parameters.Cast<SQLiteParameter>().ToArray();
                                    SQLiteHelper.ExecuteNonQuery_Base(cmd.CommandText, tran, sqlPara);
                                }
                            }
                        }
                    }

                    if (count > 0)
                    {
                        // Lets the entity agent react to the finished sync before the trans type
                        // row is updated and the transaction commits.
                        this.Service.EntityAgent.OnCompleteSync(OperFinishType.ALL_FINISH);
                    }
                    if (transTypeId > 0)
                    {
                        // Records this sync on the trans type row: the end time with milliseconds,
                        // the row count, the elapsed milliseconds since beginDate, and the
                        // server's max flow id.
                        endDate = DateTime.Now;
                        string sqlStr = "update ts_t_transtype_info set lastdate=@end_date,lastcount=@count,lasttime=@time,maxFlowId=@maxFlowId where flow_id=@type ";
                        IDbCommand command = new SQLiteCommand();
                        command.CommandText = sqlStr;
                        command.Parameters.Add(new SQLiteParameter("@type", transTypeId));
                        command.Parameters.Add(new SQLiteParameter("@count", count));
                        command.Parameters.Add(new SQLiteParameter("@end_date", endDate.ToString("yyyy-MM-dd HH:mm:ss.fff")));
                        command.Parameters.Add(new SQLiteParameter("@time", (endDate - beginDate).TotalMilliseconds));
                        command.Parameters.Add(new SQLiteParameter("@maxFlowId", this.Service.MaxFlowIdFromServer));
                        var sqlparameter = command.Parameters.Cast<SQLiteParameter>().ToArray();
                        SQLiteHelper.ExecuteNonQuery_Base(command.CommandText, tran, sqlparameter);
                    }
                    SQLiteHelper.CommitTransaction_Base();
                }
                catch (Exception ex)
                {
                    // Undoes the deletes and inserts run on the transaction before the exception
                    // is rethrown.
                    SQLiteHelper.RollbackTransaction_Base();
                    throw ex;
                }
            }

            if (OnDownloadAction != null)
            {
                OnDownloadAction(Service.EntityAgent.Name, OperType.WRITE_TO_LOCAL, OperProgressType.IN_PROGRESS, OperFinishType.ALL_FINISH, string.Format("结束更新本地记录，更新记录行{0} ", count));
            }

            if (OnSyncFinishedAction != null)
            {
                // Reports ALL_FINISH with the row count when any rows were fetched, and
                // ALREADY_LATEST with 0 otherwise.
                OperFinishType finishType = OperFinishType.ALREADY_LATEST;
                if (count > 0)
                {
                    finishType = OperFinishType.ALL_FINISH;
                }
                OnSyncFinishedAction(finishType, count);

            }

        }

        public void ExcuteAddtionAction()
        {
            // Hands off to the agent's follow-up step; this class adds nothing of its own here.
            this.Service.EntityAgent.ExecAdditionAction();
        }

        /// <summary>
        /// Maps each ItemEntity to a JalnoVo.Item that carries only the id, Func, ItemStatus and
        /// DisplayObsoleteFlag; an empty input gives an empty list.
        /// </summary>
        public List<JalnoVo.Item> dd(List<ItemEntity> objList)
        {
            List<JalnoVo.Item> itemList = new List<JalnoVo.Item>();
            foreach (ItemEntity itement in objList)
            {
                itemList.Add(new JalnoVo.Item
                {
                    Id = itement.ItemId,
                    Func = itement.Func,
                    ItemStatus = itement.ItemStatus,
                    DisplayObsoleteFlag = itement.DisplayObsoleteFlag
                });
            }
            return itemList;
        }

    }
}
