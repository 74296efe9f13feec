/*
 * Keeps a local SQLite BranchItemBox table in step with the server copy, one row per box-to-branch
 * link keyed by FlowId. Each agent wraps one entity and builds its SQLite insert, update, delete
 * and temp-table commands on first use, bound to that entity's values. Xmlentity chooses between a
 * full download, paged by row position, and an incremental one, paged by the tracing table's
 * FlowId. Both send encrypted SQL through ItemClient, deserialize the JSON reply, and replay each
 * row's Func through a fresh agent inside one transaction. They then record the batch in
 * ts_t_transtype_info, commit, and may call themselves for the next batch, reporting progress
 * through MaxCount rather than the returned list, which is always empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CybeLix;
using PriroVex.Util;
using PriroVex;
using System.Data;

namespace PriroVex.Entity
{
    /// <summary>
    /// 包装盒关联门店（单店）
    /// </summary>
    [ApiClientType(typeof(ItemClient))]
    [IsBasicInfoEntityAttribute(true)]
    public class BranchItemBoxEntityAgent : EntityAgent<BranchItemBoxEntity>
    {
        public BranchItemBoxEntityAgent(BranchItemBoxEntity entity)
            : base(entity)
        { 
        
        }

        public override string Name
        {
            get { return "包装盒关联机构"; }
        }

        public override bool IsDelete
        {
            get
            {
                // Func must be non-null; a 'D' in either case marks the row as a deletion, so 'd'
                // counts too.
                return this.Entity.Func.ToUpper().Equals("D");
            }
        }

        public override string KeyWordValue
        {
            get
            {
                // FlowId as text is the key value; VarToStr is the same conversion used for every
                // SQL parameter in this class.
                return Quanerel.Core.BaseUtil.VarToStr(Entity.FlowId);
            }
        }

        public override IDbCommand TempInsertCommand
        {
            get
            {
                // Built once and cached, so @Id holds the FlowId the entity had at first access,
                // and later changes to Entity are not picked up. It pairs with TempDeleteCommand:
                // ids are staged in Temp_Deleted first, then one delete removes them all.
                if (_tempInsertCommand == null)
                {
                    _tempInsertCommand = new System.Data.SQLite.SQLiteCommand(PosDataConn as System.Data.SQLite.SQLiteConnection);
                    _tempInsertCommand.CommandText = @"insert into Temp_Deleted(Id) values(@Id) ";
                    _tempInsertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@Id", Quanerel.Core.BaseUtil.VarToStr(Entity.FlowId)));
                }
                return _tempInsertCommand;
            }
        }

        public override IDbCommand TempDeleteCommand
        {
            get
            {
                if (_tempDeleteCommand == null)
                {
                    _tempDeleteCommand = new System.Data.SQLite.SQLiteCommand(PosDataConn as System.Data.SQLite.SQLiteConnection);
                    // Removes every BranchItemBox row whose FlowId has been staged in
                    // Temp_Deleted, so it must run after the matching TempInsertCommand calls; it
                    // takes no parameters and acts on the whole staged set.
                    _tempDeleteCommand.CommandText = @"delete from BranchItemBox 
                         where exists(select 1 from Temp_Deleted where Temp_Deleted.Id=BranchItemBox.FlowId limit 1) ";
                }
                return _tempDeleteCommand;
            }
        }

        public override IDbCommand DeleteAllCmd
        {
            get
            {
                if (_deleteAllCmd == null)
                {
                    _deleteAllCmd = new System.Data.SQLite.SQLiteCommand(PosDataConn as System.Data.SQLite.SQLiteConnection);
                    // Clears the whole table, with no filter.
                    _deleteAllCmd.CommandText = @"delete from BranchItemBox  ";
                }
                return _deleteAllCmd;
            }

        }
           
        public override IDbCommand InsertCommand
        {
            get
            {
                if (_insertCommand == null)
                {
                    _insertCommand = new System.Data.SQLite.SQLiteCommand(PosDataConn as System.Data.SQLite.SQLiteConnection);
                    // Column list and parameter names must stay matched; all three values are
                    // passed as strings produced by VarToStr.
                    _insertCommand.CommandText = @"insert into BranchItemBox(  
                                                    FlowId
                                                    ,BoxFlowId
                                                    ,BranchId)
                                                 values (
                                                    @FlowId
                                                    ,@BoxFlowId
                                                    ,@BranchId);";
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@FlowId", Quanerel.Core.BaseUtil.VarToStr(Entity.FlowId)));
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@BoxFlowId", Quanerel.Core.BaseUtil.VarToStr(Entity.BoxFlowId)));
                    _insertCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@BranchId", Quanerel.Core.BaseUtil.VarToStr(Entity.BranchId)));
                }
                return _insertCommand;
            }
        }
        
        public override IDbCommand UpdateCommand
        {
            get
            {

                if (_updateCommand == null)
                {
                    _updateCommand = new System.Data.SQLite.SQLiteCommand(PosDataConn as System.Data.SQLite.SQLiteConnection);
                    // FlowId is only the match key and is never changed; if no local row has that
                    // FlowId the update affects nothing, so a 'U' row for an unknown link adds no
                    // data.
                    _updateCommand.CommandText = @"UPDATE BranchItemBox
                                                           SET BoxFlowId = @BoxFlowId
                                                           ,BranchId = @BranchId
                                                         WHERE FlowId = @FlowId";
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@BoxFlowId", Quanerel.Core.BaseUtil.VarToStr(Entity.BoxFlowId)));
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@BranchId", Quanerel.Core.BaseUtil.VarToStr(Entity.BranchId)));
                    _updateCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@FlowId", Quanerel.Core.BaseUtil.VarToStr(Entity.FlowId)));
                }
                return _updateCommand;
            }
        }

        public override IDbCommand DeleteCommand
        {
            get
            {

                if (_deleteCommand == null)
                {
                    _deleteCommand = new System.Data.SQLite.SQLiteCommand(PosDataConn as System.Data.SQLite.SQLiteConnection);
                    // Deletes the single link with the entity's FlowId; a FlowId with no local row
                    // deletes nothing.
                    _deleteCommand.CommandText = @"delete from BranchItemBox 
                                                 where FlowId=@FlowId;";
                    _deleteCommand.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@FlowId", Quanerel.Core.BaseUtil.VarToStr(Entity.FlowId)));
                }
                return _deleteCommand;
            }
        }

        public override string PrimaryKeyFieldCode
        {
            get
            {

                // The entity property and the database column share the name FlowId here.
                return "FlowId";
            }
        }

        public override string PrimaryKeyDbCode
        {
            get
            {

                return "FlowId";
            }
        }

        /// <summary>
        /// No extra work is done after a sync finishes, whatever finishType is.
        /// </summary>
        public override void OnCompleteSync(OperFinishType finishType)
        {

        } 

        /// <summary>
        /// 全量同步时第一次拉取数据
        /// </summary>
        /// <returns></returns>
        public List<BranchItemBoxEntity> Xmlentity(ref int MaxCount, int StartRow, int RowCount)
        {

            List<BranchItemBoxEntity> lst = new List<BranchItemBoxEntity>();

            // A StartRow of zero or less selects a full download from row 0, while a positive
            // StartRow is taken as the last tracing FlowId already applied and selects an
            // incremental download. For example, StartRow -1 takes the full path and is reset to
            // 0.
            if (StartRow <= 0)
            {
                BravoVo.Share.Log("-----全量同步" +
                    StartRow.ToString(), true);
                StartRow = 0;
                lst = JsonFirstDownLoad(ref MaxCount, StartRow, RowCount); //第一次拉取
            }
            else
            {
                BravoVo.Share.Log("-----增量同步" +
                    StartRow.ToString(), true);
                lst = JsonIncrementDownLaod(ref MaxCount, StartRow, RowCount);//增量同步
            }

            // Both branches return an empty list; the rows are written to SQLite, and progress
            // comes back through MaxCount.
            return lst;

        }

        public List<BranchItemBoxEntity> JsonFirstDownLoad(ref int MaxCount, int StartRow, int RowCount)
        {
            DateTime start = DateTime.Now;
            // EndRow is the offset of the next page: StartRow 0 and RowCount 500 give 500, which
            // becomes the next StartRow once this page is stored.
            int EndRow = StartRow + RowCount;
            System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
            sw.Start();
            BravoVo.Share.Log("开始获取数据", true);

            // The server-side query pages by position, skipping the first StartRow rows ordered by
            // FlowId and taking the next RowCount. Every row carries the current highest tracing
            // FlowId as TracingFlowId and a fixed Func of 'A', so the whole page is inserted and
            // MaxCount ends at the tracing position from which incremental sync can resume.
            string sql = ($@"select top {RowCount} row_number() over (order by FlowId ) as RowId,
                                                        Cast((select MAX(flowid) from BranchItemBoxTracing) AS int) as  TracingFlowId,
				                                        Cast((FlowId) AS int) as  FlowId,
                                                        Cast((BoxFlowId) AS int) as  BoxFlowId,
                                                        BranchId,
				                                        'A' Func from BranchItemBox 
                                            where FlowId not in (select top {StartRow} FlowId from BranchItemBox order by FlowId)                                 
                                        order by FlowId;");

            BravoVo.Share.Log("-----S请求服务器" + StartRow.ToString()
                + "===" + EndRow.ToString(), true);

            ItemClient proxy = new ItemClient();
            // The SQL text is encrypted before it is sent, and the server call returns the rows as
            // a JSON string.
            sql = BravoVo.StreamUtil.Encrypt(sql, "YOUR_KEY");
            string result = proxy.GetFirstTranToJson(new GetFirstTranToJsonRequest() { Sql = sql });
            sw.Stop();
            BravoVo.Share.Log(string.Format("结束获取数据时间：{0}", sw.Elapsed), true);
            BravoVo.Share.Log(string.Format("开始解压"), true);
            sw.Restart();
            BravoVo.Share.Log("-----E请求服务器", true);
            BravoVo.Share.Log("-----S转化字符串", true);

            // A blank reply ends the paging chain: no transaction is opened, and MaxCount keeps
            // its incoming value.
            if (string.IsNullOrWhiteSpace(result))
            {
                return new List<BranchItemBoxEntity>();
            }
            sw.Stop();
            BravoVo.Share.Log(string.Format("结束解密数据时间：{0}", sw.Elapsed), true);
            BravoVo.Share.Log(string.Format("开始反序列化"), true);
            sw.Restart();
            List<BranchItemBoxEntity> lst = Newtonsoft.Json.JsonConvert.DeserializeObject<List<BranchItemBoxEntity>>(result);
            sw.Stop();
            BravoVo.Share.Log(string.Format("结束反序列化数据时间：{0}", sw.Elapsed), true);
            sw.Restart();
            BravoVo.Share.Log(string.Format("开始插入数据"), true);
            
            if (lst != null && lst.Count > 0)
            {
                // Takes the largest TracingFlowId among the rows that have one; if none do,
                // DefaultIfEmpty keeps the incoming MaxCount. int.Parse throws on a non-numeric
                // value.
                MaxCount = lst.Where(a => !string.IsNullOrEmpty(a.TracingFlowId)).Select(a => int.Parse(a.TracingFlowId)).DefaultIfEmpty(MaxCount).Max();
                // Looks up this table's bookkeeping record by the agent's Name; without one, Id
                // stays -1 and the bookkeeping update below is skipped.
                TransTypeInfo tsinfo = TransTypeCache.GetTransTypeInfo(Name);
                double Id = -1;
                
                if (tsinfo != null)//获取基础资料的ID 因为终端名称为：基础数据+流水(主管理端的类型)
                {
                    Id = tsinfo.Id;
                }

                // All writes for this page, including the bookkeeping update, share this
                // transaction and are committed together further down.
                var tx = MiraRen.SQLiteHelper.GetTransaction_Base();
                List<EntityAgent> llstItem = new List<EntityAgent>();
                int count = 0;
                foreach (var item in lst)//循环赋值
                {
                    // Builds a new agent of the runtime type through its constructor that takes
                    // the entity type, so each row gets freshly built commands bound to its own
                    // values instead of this agent's cached ones. GetConstructor returns null when
                    // no such constructor exists, and the Invoke call would then throw.
                    EntityAgent obj = this.GetType().GetConstructor(new Type[] { item.GetType() }).Invoke(new object[] { item }) as EntityAgent;

                    // Func decides the action, compared after upper-casing: 'D' deletes, 'A'
                    // inserts and is counted, and 'U' updates; any other value leaves the row
                    // unapplied.
                    if (obj.DeleteCommand != null && item.Func.ToUpper() == "D")
                    {
                        MiraRen.SQLiteHelper.ExecuteNonQuery_Base(obj.DeleteCommand.CommandText, tx, obj.DeleteCommand.Parameters.Cast<System.Data.SQLite.SQLiteParameter>().ToArray());
                    }

                    if (obj.InsertCommand != null && item.Func.ToUpper() == "A")
                    {
                        MiraRen.SQLiteHelper.ExecuteNonQuery_Base(obj.InsertCommand.CommandText, tx, obj.InsertCommand.Parameters.Cast<System.Data.SQLite.SQLiteParameter>().ToArray());
                        count++;
                    }

                    if (obj.UpdateCommand != null && item.Func.ToUpper() == "U")
                    {
                        MiraRen.SQLiteHelper.ExecuteNonQuery_Base(obj.UpdateCommand.CommandText, tx, obj.UpdateCommand.Parameters.Cast<System.Data.SQLite.SQLiteParameter>().ToArray());
                    }

                    obj = null;
                }
                if (Id > 0)
                {
                    //保存到数据
                    DateTime endDate = DateTime.Now; //导入结束日期

                    string UpdateTsSql = @"update ts_t_transtype_info set lastdate=@end_date,lastcount=@count,lasttime=@time,maxFlowId=@maxFlowId where flow_id=@type ";
                    // This command is not tied to a connection; only its text and parameters are
                    // handed to ExecuteNonQuery_Base along with the transaction.
                    IDbCommand cmd = new System.Data.SQLite.SQLiteCommand();
                    cmd.CommandText = UpdateTsSql;
                    cmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@type", Id));
                    cmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@count", lst.Count));
                    cmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@end_date", endDate.ToString("yyyy-MM-dd HH:mm:ss.fff")));
                    // @time is the number of milliseconds since the method started, covering the
                    // download, parsing and inserts; a start at 10:00:00.000 and an end at
                    // 10:00:02.500 store 2500.
                    cmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@time", (endDate - start).TotalMilliseconds));
                    cmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@maxFlowId", MaxCount));

                    MiraRen.SQLiteHelper.ExecuteNonQuery_Base(cmd.CommandText, tx, cmd.Parameters.Cast<System.Data.SQLite.SQLiteParameter>().ToArray());
                }

                sw.Stop();
                BravoVo.Share.Log("插入数据行数:" + count.ToString(), true);
                BravoVo.Share.Log(string.Format("结束插入数据11111时间：{0}", sw.Elapsed), true);
                sw.Restart();
                // Commits this page before the next page is requested.
                MiraRen.SQLiteHelper.CommitTransaction_Base(); //提交事务
                lst.Clear();
                lst = null;
                result = null;
                GC.Collect();
                sw.Stop();
                BravoVo.Share.Log(string.Format("结束插入数据时间：{0}", sw.Elapsed), true);
               // Recurses with EndRow as the next StartRow, and the chain stops when a page comes
               // back blank or empty; each page adds a stack frame. The return value is discarded,
               // so only MaxCount carries the result on.
               JsonFirstDownLoad(ref MaxCount, EndRow, RowCount);
            }

            return new List<BranchItemBoxEntity>();
        }

        /// <summary>
        /// 增量同步时第一次拉取数据
        /// </summary>
        /// <returns></returns>
        public List<BranchItemBoxEntity> JsonIncrementDownLaod(ref int MaxCount, int StartRow, int RowCount)
        {
            // Log lines are gathered here and written in a single call at the end; a blank server
            // reply returns before they are written.
            List<string> comments = new List<string>();
            DateTime start = DateTime.Now;
            System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
            sw.Start();

           // Takes the next RowCount tracing entries after StartRow, groups them by
           // BranchBoxFlowId and reduces each group to one action: 'D' if any entry is a delete,
           // otherwise the smallest Func, so 'A' wins over 'U'. For example, entries A and U for
           // one link give 'A', and U and D give 'D'. The group's highest tracing FlowId becomes
           // TracingFlowId, and the left join supplies the current BoxFlowId and BranchId, which
           // are null for links no longer in the server table.
           string ql = $@"select  Cast((BranchItemBoxTracing.FlowId) AS int) as  TracingFlowId, 
                                                    Cast((BranchItemBoxTracing.BranchBoxFlowId ) AS int) as  FlowId,
                                                    BranchItemBox.BoxFlowId,
                                                    BranchItemBox.BranchId,
				                                    BranchItemBoxTracing.Func
										 from ( select BranchBoxFlowId, case when sum(case when Func='D' then 1 else 0 end)>0 then 'D' else min(Func) end Func ,MAX(FlowId) FlowId 
													  from (select top {RowCount} BranchBoxFlowId, Func,FlowId 
																  from BranchItemBoxTracing 
																 where FlowId>{StartRow} order by FlowId asc
																) as T group by BranchBoxFlowId
								               ) as BranchItemBoxTracing
			                            left join  BranchItemBox on BranchItemBox.FlowId=BranchItemBoxTracing.BranchBoxFlowId 
                                        ;";

            comments.Add("-----S请求服务器" + StartRow.ToString());

            ItemClient proxy = new ItemClient();
            ql = BravoVo.StreamUtil.Encrypt(ql, "YOUR_KEY");
            // The query is encrypted the same way as in the full download before it is sent.
            string result = proxy.GetFirstTranToJson(new GetFirstTranToJsonRequest() { Sql = ql });

            sw.Stop();
            comments.Add(string.Format("结束获取数据时间：{0}   开始解压", sw.Elapsed));
            sw.Restart();

            if (string.IsNullOrWhiteSpace(result))
            {
                return new List<BranchItemBoxEntity>();
            }
            sw.Stop();
            comments.Add(string.Format("结束解压数据时间：{0}  开始反序列化", sw.Elapsed));
            sw.Restart();
            List<BranchItemBoxEntity> lst = Newtonsoft.Json.JsonConvert.DeserializeObject<List<BranchItemBoxEntity>>(result);
            sw.Stop();
            comments.Add(string.Format("结束反序列化数据时间：{0}   开始插入数据", sw.Elapsed));
            sw.Restart();

                if (lst != null && lst.Count > 0)
                {
                // RCount counts grouped links, not tracing entries, and it decides whether another
                // batch is requested.
                int RCount = lst.Count;
                // Unlike the full path there is no fallback here: every row needs a numeric
                // TracingFlowId, or int.Parse throws. The result becomes the StartRow of the next
                // batch.
                MaxCount = lst.Max(a => int.Parse(a.TracingFlowId));
                TransTypeInfo tsinfo = TransTypeCache.GetTransTypeInfo(Name);
                double Id = -1;

                if (tsinfo != null)//获取基础资料的ID 因为终端名称为：基础数据+流水(主管理端的类型)
                {
                    Id = tsinfo.Id;
                }

                var tx = MiraRen.SQLiteHelper.GetTransaction_Base();
                List<EntityAgent> llstItem = new List<EntityAgent>();
                int count = 0;
                foreach (var item in lst)//循环赋值
                {
                    // Same per-row replay as the full download: a fresh agent for each entity, so
                    // its cached commands carry that row's values.
                    EntityAgent obj = this.GetType().GetConstructor(new Type[] { item.GetType() }).Invoke(new object[] { item }) as EntityAgent;

                    if (obj.DeleteCommand != null && item.Func.ToUpper() == "D")
                    {
                        MiraRen.SQLiteHelper.ExecuteNonQuery_Base(obj.DeleteCommand.CommandText, tx, obj.DeleteCommand.Parameters.Cast<System.Data.SQLite.SQLiteParameter>().ToArray());
                    }

                    if (obj.InsertCommand != null && item.Func.ToUpper() == "A")
                    {
                        MiraRen.SQLiteHelper.ExecuteNonQuery_Base(obj.InsertCommand.CommandText, tx, obj.InsertCommand.Parameters.Cast<System.Data.SQLite.SQLiteParameter>().ToArray());
                        count++;
                    }

                    if (obj.UpdateCommand != null && item.Func.ToUpper() == "U")
                    {
                        MiraRen.SQLiteHelper.ExecuteNonQuery_Base(obj.UpdateCommand.CommandText, tx, obj.UpdateCommand.Parameters.Cast<System.Data.SQLite.SQLiteParameter>().ToArray());
                    }

                    obj = null;
                }

                // The bookkeeping update records this batch's grouped row count and the new
                // maxFlowId, inside the same transaction as the row changes.
                if (Id > 0)
                {
                    //保存到数据
                    DateTime endDate = DateTime.Now; //导入结束日期

                    string UpdateTsSql = @"update ts_t_transtype_info set lastdate=@end_date,lastcount=@count,lasttime=@time,maxFlowId=@maxFlowId where flow_id=@type ";
                    IDbCommand cmd = new System.Data.SQLite.SQLiteCommand();
                    cmd.CommandText = UpdateTsSql;
                    cmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@type", Id));
                    cmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@count", lst.Count));
                    cmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@end_date", endDate.ToString("yyyy-MM-dd HH:mm:ss.fff")));
                    cmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@time", (endDate - start).TotalMilliseconds));
                    cmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@maxFlowId", MaxCount));

                    MiraRen.SQLiteHelper.ExecuteNonQuery_Base(cmd.CommandText, tx, cmd.Parameters.Cast<System.Data.SQLite.SQLiteParameter>().ToArray());


                }

                sw.Stop();

                comments.Add("插入数据行数:" + count.ToString() + " 结束插入数据   时间：" + sw.Elapsed.ToString());
                sw.Restart();

                MiraRen.SQLiteHelper.CommitTransaction_Base(); //提交事务

                lst.Clear();
                lst = null;
                result = null;
                GC.Collect();
                sw.Stop();
                comments.Add(string.Format("结束插入数据时间：{0}", sw.Elapsed));

                // Requests the next batch, starting after MaxCount, only when this one returned
                // exactly RowCount grouped rows; a smaller batch ends the chain.
                if (RCount == RowCount)
                {//递归获取下一批数据
                    JsonIncrementDownLaod(ref MaxCount, MaxCount, RowCount);
                }
            }

            // Writes this batch's collected log lines in one call; deeper recursive calls have
            // already written theirs, so later batches appear in the log first.
            BravoVo.Share.Log(string.Join("\n", comments), true);

            return new List<BranchItemBoxEntity>();
        }
    }
}
