/*
 * Keeps a local SQLite ItemBox table in step with a server's ItemBox data. Each agent builds its
 * SQLite commands lazily and binds the entity's current values as parameters, so each downloaded
 * row gets its own agent, built by reflection, and runs the delete, insert or update command
 * chosen by its Func code. Xmlentity chooses a full, paged download when StartRow is zero or less,
 * and an incremental one otherwise. Both paths send encrypted SQL through ItemClient and
 * deserialize the JSON reply. They then write the page in a SQLite transaction, record the page in
 * ts_t_transtype_info, and call themselves for the next page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CybeLix;
using System.Data;
using System.Data.SQLite;
using MiraRen;
using BravoVo;
using Quanerel.Core;
using System.Diagnostics;


namespace PriroVex.Entity
{
    [ApiClientType(typeof(ItemClient))]
    [IsBasicInfoEntity(true)]
    public class ItemBoxEntityAgent : EntityAgent<ItemBoxEntity>
    {

        public ItemBoxEntityAgent(ItemBoxEntity entity)
            : base(entity)
        {

        }

        //显示名字
        public override string Name
        {
            get
            {
                // This name is also the key used with TransTypeCache in both download methods to
                // find the bookkeeping row.
                return "包装盒";
            }
        }


        //判断是否删除
        public override bool IsDelete
        {
            get
            {
                // Upper-casing makes "d" count as a delete too; a null Func throws here.
                return Entity.Func.ToUpper().Equals("D");
            }
        }

        //日志关键字
        public override string KeyWordValue
        {
            get
            {

                return Entity.FlowId.VarToStr();
            }
        }


        //临时保存待删除数据
        private IDbCommand _tempInsertCommand = null;

        public override IDbCommand TempInsertCommand
        {
            get
            {
                // Each command is built once per agent, and its parameters take the entity's
                // values at first access, so later changes to the same entity are not picked up by
                // an already built command.
                if (_tempInsertCommand == null)
                {
                    // If PosDataConn is not a SQLiteConnection, the as-cast gives null and the
                    // command is created without a connection.
                    _tempInsertCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);

                    // Only marks the row by putting its FlowId in Temp_Deleted; the rows are
                    // removed later, together, by TempDeleteCommand.
                    _tempInsertCommand.CommandText = @"insert into Temp_Deleted(Id) values(@Id) ";
                    _tempInsertCommand.Parameters.Add(new SQLiteParameter("@Id", Entity.FlowId.VarToStr()));
                }
                return _tempInsertCommand;
            }
        }
        //执行删除
        private IDbCommand _tempDeleteCommand = null;
        public override IDbCommand TempDeleteCommand
        {
            get
            {
                if (_tempDeleteCommand == null)
                {
                    _tempDeleteCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    // Has no parameters, so one run removes every ItemBox row whose FlowId was
                    // marked in Temp_Deleted by any agent.
                    _tempDeleteCommand.CommandText = @"delete from ItemBox 
                         where exists(select 1 from Temp_Deleted where Temp_Deleted.Id=ItemBox.FlowId limit 1) ";
                }
                return _tempDeleteCommand;
            }
        }


        private IDbCommand _deleteAllCmd = null;

        public override IDbCommand DeleteAllCmd
        {
            get
            {
                if (_deleteAllCmd == null)
                {
                    _deleteAllCmd = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    // No WHERE clause: every ItemBox row is removed.
                    _deleteAllCmd.CommandText = "delete from ItemBox  ";
                }
                return _deleteAllCmd;
            }
        }


        // command,是该部分处理逻辑的关键，增删改，重写这四个command
        private IDbCommand _insertCommand = null;
        public override IDbCommand InsertCommand
        {
            get
            {
                if (_insertCommand == null)
                {
                    _insertCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    // All seven columns, Size and Weight included, are bound as strings through
                    // VarToStr.
                    _insertCommand.CommandText =
                        @"insert into ItemBox(  
                                                    FlowId
                                                    ,BoxName
                                                    ,Size,Weight,Factory,State,BranchScope)
                                                 values (
                                                    @FlowId
                                                    ,@BoxName
                                                    ,@Size,@Weight,@Factory,@State,@BranchScope);";
                    _insertCommand.Parameters.Add(new SQLiteParameter("@FlowId", Entity.FlowId.VarToStr()));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@BoxName", Entity.BoxName.VarToStr()));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Size", Entity.Size.VarToStr()));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Weight", Entity.Weight.VarToStr()));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Factory", Entity.Factory.VarToStr()));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@State", Entity.State.VarToStr()));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@BranchScope", Entity.BranchScope.VarToStr()));
                }
                return _insertCommand;
            }
        }
        //执行更新命令
        private IDbCommand _updateCommand = null;
        /// <summary>
        /// 更新命令
        /// </summary>
        public override IDbCommand UpdateCommand
        {
            get
            {

                if (_updateCommand == null)
                {
                    _updateCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    // FlowId is only the match key and is never changed; if no local row has that
                    // FlowId the statement affects nothing and does not insert.
                    _updateCommand.CommandText =
                                                        @"UPDATE ItemBox
                                                           SET BoxName = @BoxName
                                                           ,Size = @Size
                                                           ,Weight = @Weight
                                                           ,Factory = @Factory
                                                           ,State = @State
                                                           ,BranchScope = @BranchScope
                                                         WHERE FlowId = @FlowId";
                    _updateCommand.Parameters.Add(new SQLiteParameter("@FlowId", Entity.FlowId.VarToStr()));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@BoxName", Entity.BoxName.VarToStr()));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Size", Entity.Size.VarToStr()));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Weight", Entity.Weight.VarToStr()));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Factory", Entity.Factory.VarToStr()));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@State", Entity.State.VarToStr()));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@BranchScope", Entity.BranchScope.VarToStr()));
                }
                return _updateCommand;
            }
        }

        private IDbCommand _deleteCommand = null;
        /// <summary>
        /// 执行删除命令
        /// </summary>
        public override IDbCommand DeleteCommand
        {
            get
            {
                if (_deleteCommand == null)
                {
                    _deleteCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    // Removes at most the rows sharing this entity's FlowId, as bound on first
                    // access.
                    _deleteCommand.CommandText = @"delete from ItemBox 
                                                 where FlowId=@FlowId;";
                    _deleteCommand.Parameters.Add(new SQLiteParameter("@FlowId", Entity.FlowId.VarToStr()));
                }
                return _deleteCommand;
            }

        }


        //获取PK的字段名
        public override string PrimaryKeyFieldCode
        {
            get
            {
                return "FlowId";
            }
        }

        //获取PK的数据库字段名
        public override string PrimaryKeyDbCode
        {
            get
            {
                return "FlowId";
            }
        }

        //完成同步后置事件
        public override void OnCompleteSync(OperFinishType finishType)
        {

        }


        /// <summary>
        /// The returned list is always empty because both helpers return an empty list; the useful
        /// outputs are the rows written to SQLite and the updated MaxCount.
        /// </summary>
        public List<ItemBoxEntity> Xmlentity(ref int MaxCount, int StartRow, int RowCount)
        {
            var list = new List<ItemBoxEntity>();
            if (StartRow <= 0)
            {
                Share.Log("-----全量同步" + StartRow, true);
                // A negative StartRow is clamped to 0, so the full download starts from the first
                // row.
                StartRow = 0;
                list = JsonFirstDownLoad(ref MaxCount, StartRow, RowCount);
            }
            else
            {
                Share.Log("-----增量同步" + StartRow, true);
                list = JsonIncrementDownLaod(ref MaxCount, StartRow, RowCount);
            }
            return list;
        }

        /// <summary>
        /// 全量下载   分页下载，直到没有数据为止
        /// </summary>
        /// <param name="MaxCount"></param>
        /// <param name="StartRow"></param>
        /// <param name="RowCount"></param>
        /// <returns></returns>
        public List<ItemBoxEntity> JsonFirstDownLoad(ref int MaxCount, int StartRow, int RowCount)
        {
            DateTime strattime = DateTime.Now;
            // Example: StartRow 0 and RowCount 500 give endrow 500, which is the StartRow of the
            // next recursive call.
            var endrow = StartRow + RowCount;
            Stopwatch sw = new Stopwatch();
            sw.Start();
            Share.Log("开始获取数据", true);
            #region 全量下载服务器中属于本店的数据
            // Skips the first StartRow rows by FlowId order and takes the next RowCount. Every row
            // gets Func 'A', so the full download only inserts. Each row also carries the highest
            // ItemBoxTracing FlowId, so the same value comes back on every row.
            string sql = string.Format(@"select top {1} row_number() over (order by FlowId ) as RowId,
                                                        Cast((select MAX(flowid) from ItemBoxTracing) AS int) as  TracingFlowId,
				                                        Cast((FlowId) AS int) as  FlowId,
                                                        rtrim(BoxName) BoxName,
                                                        rtrim(Size) Size,
                                                        rtrim(Weight) Weight,
                                                        rtrim(Factory) Factory,
                                                        rtrim(State) State,
                                                        rtrim(BranchScope) BranchScope,
				                                        'A' Func from ItemBox 
                                            where FlowId not in (select top {0} FlowId from ItemBox order by FlowId)                                 
                                        order by FlowId;", StartRow, RowCount);
            #endregion
            Share.Log("-----S请求服务器" + StartRow + "===" + endrow, true);
            var webClient = new ItemClient();
            // The query text goes out encrypted by StreamUtil.Encrypt as the request's Sql.
            sql = BravoVo.StreamUtil.Encrypt(sql, "YOUR_KEY");
            var respose = webClient.GetFirstTranToJson(new GetFirstTranToJsonRequest() { Sql = sql });
            sw.Stop();
            Share.Log(string.Format("结束获取数据时间：{0}", sw.Elapsed), true);
            Share.Log(string.Format("开始解压"), true);
            sw.Restart();
            Share.Log("-----E请求服务器", true);
            Share.Log("-----S转化字符串", true);
            // An empty or blank reply ends the paging before any transaction is opened.
            if (string.IsNullOrWhiteSpace(respose))
            {
                return new List<ItemBoxEntity>();
            }
            sw.Stop();
            Share.Log(string.Format("结束解密数据时间：{0}", sw.Elapsed), true);
            Share.Log(string.Format("开始反序列化"), true);
            sw.Restart();
            var list = Newtonsoft.Json.JsonConvert.DeserializeObject<List<ItemBoxEntity>>(respose);
            sw.Stop();
            Share.Log(string.Format("结束反序列化数据时间：{0}", sw.Elapsed), true);
            sw.Restart();
            Share.Log(string.Format("开始插入数据"), true);
            if ( list!= null && list.Count > 0)
            {
                // Takes the largest parsed TracingFlowId. Rows whose TracingFlowId is null or
                // empty are skipped, and DefaultIfEmpty keeps the incoming MaxCount when none has
                // one.
                MaxCount = list.Where(a => !string.IsNullOrEmpty(a.TracingFlowId)).Select(a => int.Parse(a.TracingFlowId)).DefaultIfEmpty(MaxCount).Max();
                TransTypeInfo info = TransTypeCache.GetTransTypeInfo(Name);
                // Stays -1 when no TransTypeInfo is found, which turns off the ts_t_transtype_info
                // update below.
                double type2 = -1;
                if (info != null)
                {
                    type2 = info.Id;
                }
                SQLiteTransaction tran = SQLiteHelper.GetTransaction_Base();
                var listagent = new List<EntityAgent>();
                int i = 0;
                foreach (var item in list)
                {
                    // A new agent is made for each item because the cached commands keep the
                    // parameter values of the entity they were first built for; reusing one agent
                    // would repeat the first row.
                    EntityAgent _entity = GetType().GetConstructor(new Type[] { item.GetType() }).Invoke(new object[] { item }) as EntityAgent;
                    // Only Func values D, A and U, in any case, do anything; any other value
                    // leaves the row untouched, and a null Func throws.
                    if (_entity.DeleteCommand != null && item.Func.ToUpper() == "D")
                    {
                        SQLiteHelper.ExecuteNonQuery_Base(_entity.DeleteCommand.CommandText, tran, _entity.DeleteCommand.Parameters.Cast<SQLiteParameter>().ToArray());
                    }
                    if (_entity.InsertCommand != null && item.Func.ToUpper() == "A")
                    {
                        SQLiteHelper.ExecuteNonQuery_Base(_entity.InsertCommand.CommandText, tran, _entity.InsertCommand.Parameters.Cast<SQLiteParameter>().ToArray());
                        // Counts inserts only, so the logged row count leaves out deletes and
                        // updates.
                        i += 1;
                    }
                    if (_entity.UpdateCommand != null && item.Func.ToUpper() == "U")
                    {
                        SQLiteHelper.ExecuteNonQuery_Base(_entity.UpdateCommand.CommandText, tran, _entity.UpdateCommand.Parameters.Cast<SQLiteParameter>().ToArray());
                    }
                    _entity = null;
                }
                
                // Writes this page's bookkeeping through the same transaction, only when a
                // TransTypeInfo with a positive Id was found.
                if (type2 > 0)
                {
                    DateTime enddate = DateTime.Now;
                    string updatesql = @"update ts_t_transtype_info set lastdate=@end_date,lastcount=@count,lasttime=@time,maxFlowId=@maxFlowId where flow_id=@type ";
                    IDbCommand tempsqlCmd = new SQLiteCommand();
                    tempsqlCmd.CommandText = updatesql;
                    tempsqlCmd.Parameters.Add(new SQLiteParameter("@type", type2));
                    tempsqlCmd.Parameters.Add(new SQLiteParameter("@count", list.Count));
                    tempsqlCmd.Parameters.Add(new SQLiteParameter("@end_date", enddate.ToString("yyyy-MM-dd HH:mm:ss.fff")));
                    // Measured from the start of the method, so it includes the server request and
                    // deserialization, not only the inserts.
                    tempsqlCmd.Parameters.Add(new SQLiteParameter("@time", (enddate - strattime).TotalMilliseconds));
                    tempsqlCmd.Parameters.Add(new SQLiteParameter("@maxFlowId", MaxCount));
                    SQLiteHelper.ExecuteNonQuery_Base(tempsqlCmd.CommandText, tran, tempsqlCmd.Parameters.Cast<SQLiteParameter>().ToArray());
                }
                sw.Stop();
                Share.Log("插入数据行数:" + i, true);
                Share.Log(string.Format("结束插入数据11111时间：{0}", sw.Elapsed), true);
                sw.Restart();
                // The page is committed before the next page is requested, so pages already
                // written stay committed even if a later page fails.
                SQLiteHelper.CommitTransaction_Base();
                list.Clear();
                list = null;
                respose = null;
                GC.Collect();
                sw.Stop();
                Share.Log(string.Format("结束插入数据时间：{0}", sw.Elapsed), true);
                // Asks for the next page at endrow; the result is discarded. Paging stops only
                // when a reply is blank or deserializes to no rows, so a short last page still
                // leads to one more request.
                JsonFirstDownLoad(ref MaxCount,  endrow, RowCount);

            }
            return new List<ItemBoxEntity>();
        }

        /// <summary>
        /// 增量下载 取满一页时继续下载下一页
        /// </summary>
        /// <param name="MaxCount"></param>
        /// <param name="StartRow"></param>
        /// <param name="RowCount"></param>
        /// <returns></returns>
        public List<ItemBoxEntity> JsonIncrementDownLaod(ref int MaxCount, int StartRow, int RowCount)
        {
            // Log lines are collected here and written once at the end.
            var strInfo = new List<string>();
            DateTime strattime = DateTime.Now;
            Stopwatch sw = new Stopwatch();
            sw.Start();
            // Takes the next RowCount tracing rows after StartRow and groups them by BoxFlowId.
            // The group's Func is D if any row is D, otherwise the alphabetically smallest, so A
            // plus U gives A. Its FlowId is the highest tracing FlowId in the group. The left join
            // yields a row even when the box no longer exists in ItemBox.
            var sql = string.Format(@"select  Cast((ItemBoxTracing.FlowId) AS int) as  TracingFlowId, 
                                                    Cast((ItemBoxTracing.BoxFlowId ) AS int) as  FlowId,
                                                    rtrim(ItemBox.BoxName) BoxName,
                                                        rtrim(ItemBox.Size) Size,
                                                        rtrim(isnull(ItemBox.Weight,0)) Weight,
                                                        rtrim(ItemBox.Factory) Factory,
                                                        rtrim(ItemBox.State) State,
                                                        rtrim(ItemBox.BranchScope) BranchScope,
				                                    ItemBoxTracing.Func
						 								 from ( select BoxFlowId, case when sum(case when Func='D' then 1 else 0 end)>0 then 'D' else min(Func) end Func ,MAX(FlowId) FlowId 
															  from (select top {0} BoxFlowId, Func,FlowId 
																	  from ItemBoxTracing 
																 where FlowId>{1} order by FlowId asc
																	) as T group by BoxFlowId
								                   ) as ItemBoxTracing
			                            left join  ItemBox on ItemBox.FlowId=ItemBoxTracing.BoxFlowId 
                                        ;", RowCount, StartRow);
            strInfo.Add("-----S请求服务器" + StartRow);
            var webClient = new ItemClient();
            sql = BravoVo.StreamUtil.Encrypt(sql, "YOUR_KEY");
            var respose = webClient.GetFirstTranToJson(new GetFirstTranToJsonRequest() { Sql = sql });
            sw.Stop();
            strInfo.Add(string.Format("结束获取数据时间：{0}   开始解压", sw.Elapsed));
            sw.Restart();
            // Returning here skips the final Share.Log, so nothing from this call is logged on a
            // blank reply.
            if (string.IsNullOrWhiteSpace(respose))
            {
                return new List<ItemBoxEntity>();
            }
            sw.Stop();
            strInfo.Add(string.Format("结束解压数据时间：{0}  开始反序列化", sw.Elapsed));
            sw.Restart();
            var list = Newtonsoft.Json.JsonConvert.DeserializeObject<List<ItemBoxEntity>>(respose);
            sw.Stop();
            strInfo.Add(string.Format("结束反序列化数据时间：{0}   开始插入数据", sw.Elapsed));
            sw.Restart();
            if (list != null && list.Count > 0)
            {
                // Counts the grouped rows, one per BoxFlowId, and this is what is compared with
                // RowCount below.
                int count = list.Count;
                // Unlike the full download, there is no empty check here, so a null or non-numeric
                // TracingFlowId makes int.Parse throw before anything is written.
                MaxCount = list.Max(a =>int.Parse(a.TracingFlowId));
                TransTypeInfo info = TransTypeCache.GetTransTypeInfo(Name);
                double type2 = -1;
                if (info != null)
                {
                    type2 = info.Id;
                }
                SQLiteTransaction tran = SQLiteHelper.GetTransaction_Base();
                var listagent = new List<EntityAgent>();
                int i = 0;
                foreach (var item in list)
                {
                    EntityAgent _entity = GetType().GetConstructor(new Type[] { item.GetType() }).Invoke(new object[] { item }) as EntityAgent;
                    if (_entity.DeleteCommand != null && item.Func.ToUpper() == "D")
                    {
                        SQLiteHelper.ExecuteNonQuery_Base(_entity.DeleteCommand.CommandText, tran, _entity.DeleteCommand.Parameters.Cast<SQLiteParameter>().ToArray());
                    }
                    if (_entity.InsertCommand != null && item.Func.ToUpper() == "A")
                    {
                        SQLiteHelper.ExecuteNonQuery_Base(_entity.InsertCommand.CommandText, tran, _entity.InsertCommand.Parameters.Cast<SQLiteParameter>().ToArray());
                        i += 1;
                    }
                    if (_entity.UpdateCommand != null && item.Func.ToUpper() == "U")
                    {
                        SQLiteHelper.ExecuteNonQuery_Base(_entity.UpdateCommand.CommandText, tran, _entity.UpdateCommand.Parameters.Cast<SQLiteParameter>().ToArray());
                    }
                    _entity = null;
                }
                if (type2 > 0)
                {
                    DateTime enddate = DateTime.Now;
                    string updatesql = @"update ts_t_transtype_info set lastdate=@end_date,lastcount=@count,lasttime=@time,maxFlowId=@maxFlowId where flow_id=@type ";
                    IDbCommand tempsqlCmd = new SQLiteCommand();
                    tempsqlCmd.CommandText = updatesql;
                    tempsqlCmd.Parameters.Add(new SQLiteParameter("@type", type2));
                    tempsqlCmd.Parameters.Add(new SQLiteParameter("@count", list.Count));
                    tempsqlCmd.Parameters.Add(new SQLiteParameter("@end_date", enddate.ToString("yyyy-MM-dd HH:mm:ss.fff")));
                    tempsqlCmd.Parameters.Add(new SQLiteParameter("@time", (enddate - strattime).TotalMilliseconds));
                    tempsqlCmd.Parameters.Add(new SQLiteParameter("@maxFlowId", MaxCount));
                    SQLiteHelper.ExecuteNonQuery_Base(tempsqlCmd.CommandText, tran, tempsqlCmd.Parameters.Cast<SQLiteParameter>().ToArray());
                }
                sw.Stop();
                strInfo.Add("插入数据行数:" + i + " 结束插入数据   时间：" + sw.Elapsed);
                sw.Restart();
                SQLiteHelper.CommitTransaction_Base();
                list.Clear();
                list = null;
                respose = null;
                GC.Collect();
                sw.Stop();
                strInfo.Add(string.Format("结束插入数据时间：{0}", sw.Elapsed));
                // Only a full page continues. The next StartRow is MaxCount, the highest tracing
                // FlowId seen, so the next query begins after the last tracing row handled.
                if (count == RowCount)
                {
                    JsonIncrementDownLaod(ref MaxCount, MaxCount, RowCount);
                }
               
                
            }
            // Runs after any recursive call returns, so a later page's log lines are written
            // before the earlier page's.
            Share.Log(string.Join("\n", strInfo), true);
            return new List<ItemBoxEntity>();
        }
    }
}
