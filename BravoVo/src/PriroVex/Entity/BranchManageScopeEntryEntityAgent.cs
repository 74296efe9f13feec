/*
 * Keeps the local SQLite table BranchManageScopeEntry in step with the server's rows, keyed by
 * FlowId. Each command property lazily builds and caches a SQLiteCommand bound to the current
 * entity's values. Xmlentity chooses a full or an incremental download by StartRow. Both paths
 * send an encrypted SQL query through ItemClient and deserialize the JSON reply into entities.
 * They wrap each entity in a fresh agent to get its commands, run those commands in one
 * transaction, record progress in ts_t_transtype_info, and then call themselves for the next
 * batch. MaxCount returns the highest tracing FlowId to the caller.
 */
using System;
using System.Linq;
using MiraRen;
using CybeLix;
using Quanerel.Core;

namespace PriroVex.Entity
{    
    [ApiClientType(typeof(BranchClient))]    
    [IsBasicInfoEntity(true)]
    public class BranchManageScopeEntryEntityAgent : EntityAgent<BranchManageScopeEntryEntity> 
    {
        public BranchManageScopeEntryEntityAgent(BranchManageScopeEntryEntity entity) : base(entity) 
        {

        }
        public override string Name 
        {
            get { return "门店经营范围明细"; }
        }

        //是否删除记录 约定：1:D 删除  0：A 新增 或 U 修改
        public override bool IsDelete 
        {
            // Upper-casing makes "d" count as a delete too; a null Func throws
            // NullReferenceException.
            get { return Entity.Func.ToUpper().Equals("D"); }
        }

        //关键字取值
        public override string KeyWordValue 
        { 
            // FlowId is the key that every command below binds and the column TempDeleteCommand
            // matches against Temp_Deleted.Id.
            get { return Entity.FlowId.VarToStr(); } 
        }

        //临时-插入删除批处理命令
        public override System.Data.IDbCommand TempInsertCommand 
        {
            get 
            {
                if (_tempInsertCommand == null) 
                {
                    _tempInsertCommand = new System.Data.SQLite.SQLiteCommand(PosDataConn as System.Data.SQLite.SQLiteConnection);
                    _tempInsertCommand.CommandText = "insert into Temp_Deleted(Id) values(@Id) ";
                    // The queued value in Temp_Deleted.Id is the FlowId, and TempDeleteCommand
                    // matches it against BranchManageScopeEntry.FlowId.
                    _tempInsertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@Id", Entity.FlowId.VarToStr()));
                }
                return _tempInsertCommand;
            }
        }
        //临时-删除Delete批量处理命令
        public override System.Data.IDbCommand TempDeleteCommand 
        {
            get 
            {
                if (_tempDeleteCommand == null) 
                {
                    _tempDeleteCommand = new System.Data.SQLite.SQLiteCommand(PosDataConn as System.Data.SQLite.SQLiteConnection);
                    _tempDeleteCommand.CommandText = @"delete from BranchManageScopeEntry 
                         where exists(select 1 from Temp_Deleted where Temp_Deleted.Id=BranchManageScopeEntry.FlowId limit 1) ";
                }
                return _tempDeleteCommand;
            }
        }

        
        public override System.Data.IDbCommand DeleteAllCmd
        {
            get 
            {
                if (_deleteAllCmd == null)
                {
                    _deleteAllCmd = new System.Data.SQLite.SQLiteCommand(PosDataConn as System.Data.SQLite.SQLiteConnection);
                    // No WHERE clause, so the whole entry table is emptied.
                    _deleteAllCmd.CommandText = @"delete from BranchManageScopeEntry  ";
                }
                return _deleteAllCmd;
            }
        }
        //Insert插入操作命令
        public override System.Data.IDbCommand InsertCommand 
        {
            get {
                if ( _insertCommand == null) {
                    _insertCommand = new System.Data.SQLite.SQLiteCommand(PosDataConn as System.Data.SQLite.SQLiteConnection);
                    _insertCommand.CommandText = @"insert into BranchManageScopeEntry(  
                                                    FlowId
                                                    ,ScopeId
                                                    ,ItemId)
                                                 values (
                                                    @FlowId
                                                    ,@ScopeId
                                                    ,@ItemId);";
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@FlowId", Entity.FlowId.VarToStr()));
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@ScopeId", Entity.ScopeId.VarToStr()));
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@ItemId", Entity.ItemId.VarToStr()));
                }
                return _insertCommand;
            }
        }
        //Update操作命令
        public override System.Data.IDbCommand UpdateCommand 
        {
            get 
            {
                if ( _updateCommand == null) {
                    _updateCommand = new System.Data.SQLite.SQLiteCommand(PosDataConn as System.Data.SQLite.SQLiteConnection);
                    _updateCommand.CommandText = @"UPDATE BranchManageScopeEntry
                                                           SET ScopeId = @ScopeId
                                                           ,ItemId = @ItemId
                                                         WHERE FlowId = @FlowId";
                    // The parameters are named, so adding @FlowId last does not affect how SQLite
                    // binds them.
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@ScopeId", Entity.ScopeId.VarToStr()));                    
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@ItemId", Entity.ItemId.VarToStr()));
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@FlowId", Entity.FlowId.VarToStr()));
                }
                return _updateCommand;
            }
        }
        //Delete操作命令
        public override System.Data.IDbCommand DeleteCommand 
        {
            get 
            {
                if (_deleteCommand == null) 
                {
                    _deleteCommand = new System.Data.SQLite.SQLiteCommand(PosDataConn as System.Data.SQLite.SQLiteConnection);
                    _deleteCommand.CommandText = @"delete from BranchManageScopeEntry 
                                                 where FlowId=@FlowId;";
                    _deleteCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@FlowId", Entity.FlowId.VarToStr()));
                }
                return _deleteCommand;
            }
        }

        //服务器端主键字段名
        public override string PrimaryKeyFieldCode { get { return "FlowId"; }}
        //本地数据库主键字段名
        public override string PrimaryKeyDbCode { get { return "FlowId"; }}

        
        /// <summary>
        /// This override is empty, so nothing extra runs for this entity type when a sync finishes.
        /// </summary>
        public override void OnCompleteSync(OperFinishType finishType)
        {
        }

        /// <summary>
        /// Dispatches by StartRow. Zero or a negative value means a full download from the first
        /// row; a positive value is taken as the last tracing FlowId already applied. Both paths
        /// write straight to SQLite and return an empty list, so callers learn progress only
        /// through MaxCount.
        /// </summary>
        public System.Collections.Generic.List<BranchManageScopeEntryEntity> Xmlentity(ref int MaxCount,int StartRow,int RowCount)
        {
            System.Collections.Generic.List<BranchManageScopeEntryEntity> entites = new System.Collections.Generic.List<BranchManageScopeEntryEntity>();
            if (StartRow<=0)     //全量同步
            {
                BravoVo.Share.Log("-----全量同步" + StartRow.ToString(), true);
                // A negative start is clamped to 0, so the paging query skips nothing.
                StartRow = 0;                
                entites = this.JsonFirstDownLoad(ref MaxCount, StartRow, RowCount);
                
            }

            else
            {
                BravoVo.Share.Log("-----增量同步" + StartRow.ToString(), true);
                entites = this.JsonIncrementDownLaod(ref MaxCount, StartRow, RowCount);                
            }
            return entites;
        }


        /// <summary>
        /// Fetches one page of at most RowCount entries after skipping the first StartRow FlowIds,
        /// applies it, and recurses from endRow until the server returns nothing. For example,
        /// StartRow 0 and RowCount 300 fetch the 1st to 300th FlowIds and set endRow to 300, and
        /// the nested call fetches the 301st to 600th.
        /// </summary>
        public System.Collections.Generic.List<BranchManageScopeEntryEntity> JsonFirstDownLoad(ref int MaxCount, int StartRow, int RowCount)
        {
            #region sql命令 全量下载，查询批量从第1(StartRow)条开始的300(RowCount)条数据
            DateTime now = DateTime.Now;
            int endRow = StartRow + RowCount;
            System.Diagnostics.Stopwatch dt = new System.Diagnostics.Stopwatch();//实例化记录时性测试
            dt.Start();
            BravoVo.Share.Log("开始获取数据", true);
            // This is T-SQL run on the server. The not in (select top StartRow ...) subquery skips
            // rows already fetched, and top 0 skips none. Every row gets Func 'A' and the same
            // TracingFlowId, the current maximum of BranchManageScopeEntryTracing, so a full load
            // also records where incremental sync should resume. ItemId loses line feeds and
            // carriage returns and is trimmed.
            string sql = string.Format(@"select top {1} row_number() over (order by FlowId ) as RowId,
                                                        Cast((select MAX(flowid) from BranchManageScopeEntryTracing) AS int) as  TracingFlowId,
				                                        Cast((FlowId) AS int) as  FlowId,
                                                        rtrim(ScopeId) ScopeId,
                                                        LTRIM(RTRIM(REPLACE(REPLACE(ItemId,CHAR(10),''),CHAR(13),''))) ItemId,
				                                        'A' Func from BranchManageScopeEntry 
                                            where FlowId not in (select top {0} FlowId from BranchManageScopeEntry order by FlowId)                                 
                                        order by FlowId;", StartRow, RowCount);
            #endregion
            BravoVo.Share.Log("-----S请求服务器" + StartRow.ToString() + "===" + endRow.ToString(), true);//记录数据下载时 起止行数   写入txt文档查看
            CybeLix.ItemClient proxy = new CybeLix.ItemClient();//代理
            // The query text is encrypted before it is sent, the request carries only that Sql
            // value, and the reply must be a JSON array to deserialize into the entity list.
            sql = BravoVo.StreamUtil.Encrypt(sql, "YOUR_KEY");//加密
            string json = proxy.GetFirstTranToJson(new CybeLix.GetFirstTranToJsonRequest() { Sql = sql });//方法返回数据放到json变量中
            dt.Stop();
            BravoVo.Share.Log(string.Format("结束获取数据时间：{0}", dt.Elapsed), true);
            BravoVo.Share.Log(string.Format("开始解压"), true);
            dt.Restart();
            BravoVo.Share.Log("-----E请求服务器", true);
            BravoVo.Share.Log("-----S转化字符串", true);
            // An empty or whitespace reply is the end-of-data signal: it stops the recursion
            // without touching the local database.
            if (string.IsNullOrWhiteSpace(json))
            {
                return new System.Collections.Generic.List<BranchManageScopeEntryEntity>();
            }
            dt.Stop();
            BravoVo.Share.Log(string.Format("结束解密数据时间：{0}", dt.Elapsed), true);
            BravoVo.Share.Log(string.Format("开始反序列化"), true);
            dt.Restart();            
            System.Collections.Generic.List<BranchManageScopeEntryEntity> tmpEntities = Newtonsoft.Json.JsonConvert.DeserializeObject<System.Collections.Generic.List<BranchManageScopeEntryEntity>>(json);//反序列化
            dt.Stop();
            BravoVo.Share.Log(string.Format("结束反序列化数据时间：{0}", dt.Elapsed), true);
            dt.Restart();
            BravoVo.Share.Log(string.Format("开始插入数据"), true);
            if (tmpEntities != null && tmpEntities.Count > 0)
            {
                // Rows with an empty TracingFlowId are skipped, and MaxCount keeps its incoming
                // value if none remain. A non-numeric value makes int.Parse throw. Because the
                // query gives every row the same maximum, the result is that value.
                MaxCount = tmpEntities.Where(a => !string.IsNullOrEmpty(a.TracingFlowId)).Select(a => int.Parse(a.TracingFlowId)).DefaultIfEmpty(MaxCount).Max();
                TransTypeInfo ti = TransTypeCache.GetTransTypeInfo(Name);//获取ts_t_transtype_info表中数据通过Name
                // -1 means no counter row was found for this Name, and it later skips the progress
                // update.
                double typeFlowId = -1;
                if (ti != null)
                {
                    typeFlowId = ti.Id;
                }
                // Each ExecuteNonQuery_Base call of the batch, including the progress update, is
                // given this same transaction, and CommitTransaction_Base is called only after the
                // loop.
                System.Data.SQLite.SQLiteTransaction trans = SQLiteHelper.GetTransaction_Base();//开启事物
                int countInsert = 0;

                foreach (BranchManageScopeEntryEntity entity in tmpEntities)
                {
                    // A new agent is built for each entity through the constructor that takes that
                    // entity, because an agent caches commands bound to the entity it was created
                    // with. Reusing this instance would send the same values for every row.
                    EntityAgent agent = this.GetType().GetConstructor(new Type[] { entity.GetType() }).Invoke(new object[] { entity }) as EntityAgent;
                    // In a full download the server sets Func to 'A' on every row, so only the
                    // insert branch runs; the 'D' branch acts only if a reply carries 'D'.
                    if (agent.DeleteCommand != null && entity.Func.ToUpper() == "D")
                    {
                        SQLiteHelper.ExecuteNonQuery_Base(agent.DeleteCommand.CommandText, trans, agent.DeleteCommand.Parameters.Cast<System.Data.SQLite.SQLiteParameter>().ToArray());
                    }
                    if (agent.InsertCommand != null && entity.Func.ToUpper() == "A")
                    {
                        SQLiteHelper.ExecuteNonQuery_Base(agent.InsertCommand.CommandText, trans, agent.InsertCommand.Parameters.Cast<System.Data.SQLite.SQLiteParameter>().ToArray());
                        countInsert++;
                    }
                    agent = null;
                }
                if (typeFlowId > 0)
                {
                    // Stores the finish time to milliseconds, the batch size, the milliseconds
                    // since this call began and MaxCount, so the next run can resume incrementally
                    // from maxFlowId. typeCmd has no connection; only its text and parameters are
                    // passed on.
                    DateTime v_end_dt = DateTime.Now;
                    //初始化增量同步类型

                    string tmp_sql = "update ts_t_transtype_info set lastdate=@end_date,lastcount=@count,lasttime=@time,maxFlowId=@maxFlowId where flow_id=@type ";
                    System.Data.IDbCommand typeCmd = new System.Data.SQLite.SQLiteCommand();
                    typeCmd.CommandText = tmp_sql;
                    typeCmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@type", typeFlowId));
                    typeCmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@count", tmpEntities.Count));
                    typeCmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@end_date", v_end_dt.ToString("yyyy-MM-dd HH:mm:ss.fff")));
                    typeCmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@time", (v_end_dt - now).TotalMilliseconds));
                    typeCmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@maxFlowId", MaxCount));
                    SQLiteHelper.ExecuteNonQuery_Base(typeCmd.CommandText, trans, typeCmd.Parameters.Cast<System.Data.SQLite.SQLiteParameter>().ToArray());
                }
                dt.Stop();
                BravoVo.Share.Log("插入数据行数:" + countInsert.ToString(), true);
                BravoVo.Share.Log(string.Format("结束插入数据11111时间：{0}", dt.Elapsed), true);
                dt.Restart();
                SQLiteHelper.CommitTransaction_Base();
                // The batch and reply are released and a collection is forced before recursing, so
                // the finished page need not stay in memory while the next one is fetched.
                tmpEntities.Clear();
                tmpEntities = null;
                json = null;
                GC.Collect();
                dt.Stop();
                BravoVo.Share.Log(string.Format("结束插入数据时间：{0}", dt.Elapsed), true);

                // Each page adds one nested call whose result is discarded; the chain ends only
                // when a page comes back empty.
                JsonFirstDownLoad(ref MaxCount, endRow, RowCount);
            }
            return new System.Collections.Generic.List<BranchManageScopeEntryEntity>();
        }
        /// <summary>
        /// Applies tracing changes newer than StartRow, a tracing FlowId, reading at most RowCount
        /// tracing rows per request and repeating from the new MaxCount while batches are full. Log
        /// lines are collected and written once at the end of each call, so a nested call's log
        /// appears before its caller's, and an empty reply returns before anything is logged.
        /// </summary>
        public System.Collections.Generic.List<BranchManageScopeEntryEntity> JsonIncrementDownLaod(ref int MaxCount, int StartRow, int RowCount)
        {
            System.Collections.Generic.List<string> logList = new System.Collections.Generic.List<string>();
            DateTime now = DateTime.Now;
            #region sql命令 增量下载，查询批量从第Row条开始的300条数据
            System.Diagnostics.Stopwatch dt = new System.Diagnostics.Stopwatch();
            dt.Start();
             // The inner query takes the next RowCount tracing rows after StartRow, and grouping
             // by ScopeEntryId leaves one change per entry with the latest tracing FlowId. Func
             // becomes 'D' if any row in the group is a delete; otherwise it is min(Func), so 'A'
             // wins over 'U'. For example, U then A yields 'A', and A, U, D yields 'D'. The left
             // join keeps deleted entries, which come back with null ScopeId and ItemId.
             string sql = string.Format(@"select  Cast((BranchManageScopeEntryTracing.FlowId) AS int) as  TracingFlowId, 
                                                    Cast((BranchManageScopeEntryTracing.ScopeEntryId ) AS int) as  FlowId,
                                                    rtrim(BranchManageScopeEntry.ScopeId) ScopeId,
                                                    LTRIM(RTRIM(REPLACE(REPLACE(BranchManageScopeEntry.ItemId,CHAR(10),''),CHAR(13),''))) ItemId,
				                                    BranchManageScopeEntryTracing.Func
													 from ( select ScopeEntryId, case when sum(case when Func='D' then 1 else 0 end)>0 then 'D' else min(Func) end Func ,MAX(FlowId) FlowId 
														  from (select top {0} ScopeEntryId, Func,FlowId 
															  from BranchManageScopeEntryTracing 
															 where FlowId>{1} order by FlowId asc
															) as T group by ScopeEntryId
													   ) as BranchManageScopeEntryTracing
			                            left join  BranchManageScopeEntry on BranchManageScopeEntry.FlowId=BranchManageScopeEntryTracing.ScopeEntryId 
                                        ;", RowCount, StartRow);
            #endregion
            logList.Add("-----S请求服务器" + StartRow.ToString());
            CybeLix.ItemClient proxy = new CybeLix.ItemClient();
            sql = BravoVo.StreamUtil.Encrypt(sql, "YOUR_KEY");           
            string json = proxy.GetFirstTranToJson(new CybeLix.GetFirstTranToJsonRequest() { Sql = sql });
            dt.Stop();
            

            logList.Add(string.Format("结束获取数据时间：{0}   开始解压", dt.Elapsed));
            dt.Restart();
            if (string.IsNullOrWhiteSpace(json))
            {
             
                return new System.Collections.Generic.List<BranchManageScopeEntryEntity>();
            }
            dt.Stop();
            
            logList.Add(string.Format("结束解压数据时间：{0}  开始反序列化", dt.Elapsed));
            dt.Restart();
            System.Collections.Generic.List<BranchManageScopeEntryEntity> tmpEntities = Newtonsoft.Json.JsonConvert.DeserializeObject <System.Collections.Generic.List<BranchManageScopeEntryEntity>> (json);
            dt.Stop();
            
            logList.Add(string.Format("结束反序列化数据时间：{0}   开始插入数据", dt.Elapsed));
            dt.Restart();
            if (tmpEntities != null && tmpEntities.Count > 0)
            {
                int tmpDataCount = tmpEntities.Count;
                // MaxCount becomes the newest tracing FlowId in the batch; it is saved as
                // maxFlowId and is also the StartRow of the next call.
                MaxCount = tmpEntities.Max(a => int.Parse(a.TracingFlowId));
                TransTypeInfo ti = TransTypeCache.GetTransTypeInfo(Name);
                double typeFlowId = -1;
                if (ti != null)
                {
                    typeFlowId = ti.Id;
                }
                System.Data.SQLite.SQLiteTransaction trans = SQLiteHelper.GetTransaction_Base();
                int countInsert = 0;

                foreach (BranchManageScopeEntryEntity entity in tmpEntities)
                {
                    EntityAgent agent = this.GetType().GetConstructor(new Type[] { entity.GetType() }).Invoke(new object[] { entity }) as EntityAgent;
                    // Func holds a single value, so each entity runs at most one of the three
                    // branches, and grouping leaves one row per FlowId in the batch.
                    if (agent.UpdateCommand != null && entity.Func.ToUpper() == "U")
                    {
                        SQLiteHelper.ExecuteNonQuery_Base(agent.UpdateCommand.CommandText, trans, agent.UpdateCommand.Parameters.Cast<System.Data.SQLite.SQLiteParameter>().ToArray());
                    }
                    if (agent.DeleteCommand != null && entity.Func.ToUpper() == "D")
                    {
                        SQLiteHelper.ExecuteNonQuery_Base(agent.DeleteCommand.CommandText, trans, agent.DeleteCommand.Parameters.Cast<System.Data.SQLite.SQLiteParameter>().ToArray());
                    }
                    if (agent.InsertCommand != null && entity.Func.ToUpper() == "A")
                    {
                        SQLiteHelper.ExecuteNonQuery_Base(agent.InsertCommand.CommandText, trans, agent.InsertCommand.Parameters.Cast<System.Data.SQLite.SQLiteParameter>().ToArray());
                        countInsert++;
                    }
                    agent = null;
                }
                if (typeFlowId > 0)
                {
                    DateTime v_end_dt = DateTime.Now;
                    //初始化增量同步类型
                    
                    string tmp_sql = "update ts_t_transtype_info set lastdate=@end_date,lastcount=@count,lasttime=@time,maxFlowId=@maxFlowId where flow_id=@type ";
                    System.Data.IDbCommand typeCmd = new System.Data.SQLite.SQLiteCommand();
                    typeCmd.CommandText = tmp_sql;
                    typeCmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@type", typeFlowId));
                    typeCmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@count", tmpEntities.Count));
                    typeCmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@end_date", v_end_dt.ToString("yyyy-MM-dd HH:mm:ss.fff")));
                    typeCmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@time", (v_end_dt - now).TotalMilliseconds));
                    typeCmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@maxFlowId", MaxCount));
                    SQLiteHelper.ExecuteNonQuery_Base(typeCmd.CommandText, trans, typeCmd.Parameters.Cast<System.Data.SQLite.SQLiteParameter>().ToArray());
                }
                dt.Stop();
                logList.Add("插入数据行数:" + countInsert.ToString() + " 结束插入数据   时间：" + dt.Elapsed.ToString());
                dt.Restart();
                SQLiteHelper.CommitTransaction_Base();
                tmpEntities.Clear();
                tmpEntities = null;
                json = null;
                GC.Collect();
                dt.Stop();
                logList.Add(string.Format("结束插入数据时间：{0}", dt.Elapsed));

                // A batch as large as RowCount means more rows may remain, so the next call starts
                // after MaxCount. For example, RowCount 300 with a newest tracing FlowId of 1250
                // next queries FlowId > 1250, while a smaller batch ends the loop.
                if (tmpDataCount == RowCount)//等于300条，循环
                {                    
                    JsonIncrementDownLaod(ref MaxCount, MaxCount, RowCount);
                }
            }
            BravoVo.Share.Log(string.Join("\n", logList), true);
            return new System.Collections.Generic.List<BranchManageScopeEntryEntity>();
        }
    }
}
