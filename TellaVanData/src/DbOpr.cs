/*
 * Wraps a SQL Server connection with a single reusable SqlCommand, typed parameter helpers, an
 * optional transaction, and helpers that build insert, update, delete and select text. GetInstance
 * caches one DbOpr per connection string under a lock. Callers that share a string therefore share
 * its open connection, its Command with whatever parameters were added, and its active
 * transaction. The Connection property creates and opens the connection lazily and reopens it
 * after Clear. Text and procedure calls set the command's connection and transaction on every
 * call. Hashtable-driven procedure calls instead build a fresh command whose parameters are
 * derived from the server and cached statically.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Quanerel.Core;
using System.Data.SqlClient;
using System.Data.Common;
using DataProvider = TellaVan.DataS.DataProvider;
using DataProviderConfig = TellaVan.DataS.DataProviderConfig;
using DbUtil = TellaVan.DataS.DbUtil;

namespace TellaVan.Data
{
    public class DbOpr
    {
        /// <summary>
        /// Created on the first read of Connection and kept for the life of the instance; Clear
        /// only closes it, and the next Connection read reopens it.
        /// </summary>
        private IDbConnection _ConnY = null;
        /// <summary>
        /// Connection string this instance was built with; it is also its key in the GetInstance
        /// cache.
        /// </summary>
        private string _ConnStr = null;

        /// <summary>
        /// The one command reused by GetDateSet, GetDateSetBySql, GetDateSetByText, ExecByOracle,
        /// GetReader(string), Exec, GetScalar, GetTable(string) and Da. Parameters added by the Add
        /// helpers stay on it until Exec, GetScalar, GetTable(string) or ClearParameters clears
        /// them.
        /// </summary>
        private SqlCommand _sqlcmd = new SqlCommand();

        /// <summary>
        /// Static and shared by all instances; each instance's first Connection read overwrites it
        /// with that instance's provider.
        /// </summary>
        private static DataProvider _Provider;
        /// <summary>
        /// Per-instance provider, set on the first Connection read; DeriveParameters reads its
        /// ConnectionString to open a side connection.
        /// </summary>
        private DataProvider _InstProvider;
        /// <summary>
        /// Guards both the lookup and the creation in _dictInstances.
        /// </summary>
        private static readonly object _instLock = new object();

        /// <summary>
        /// Set by BeginTrans and attached to every command this instance runs; while it is null,
        /// commands run outside a transaction.
        /// </summary>
        private IDbTransaction _ActiveTrans;
        /// <summary>
        /// One DbOpr per connection string, created lazily inside GetInstance.
        /// </summary>
        private static Dictionary<string, DbOpr> _dictInstances;

        /// <summary>
        /// 命令容器，需要特别注明的是应当在传出命令之前为其设置Connection。不这么做你的SQL语句将不被执行并且会看到一个出错信息说：Connection属性未初始化
        /// </summary>
        public IDbCommand Command
        {
            get { return _sqlcmd; }
        }

        #region 隐藏一些通用类接口
        private void TraceSQL(string s)
        {

        }
        #endregion

        /// <summary>
        /// Static, so every instance reads the same value; the getter lowercases it, and it feeds
        /// DataProviderConfig when Connection is first created.
        /// </summary>
        public static string Kind
        {
            get { return BaseUtil.VarToStr(_kind).ToLower(); }
            set { _kind = value; }
        }

        /// <summary>
        /// Gives each caller its own copies of the cached parameter templates, because a
        /// SqlParameter can belong to only one parameter collection at a time. Each element must be
        /// a SqlParameter, as the cast on the clone requires.
        /// </summary>
        private static IDbDataParameter[] CloneParameters(IDbDataParameter[] originalParameters)
        {
            IDbDataParameter[] clonedParameters = null;
            clonedParameters = new SqlParameter[originalParameters.Length];

            for (int i = 0, j = originalParameters.Length; i < j; i++)
            {
                clonedParameters[i] = (SqlParameter)((ICloneable)originalParameters[i]).Clone();
            }

            return clonedParameters;
        }

        /// <summary>
        /// Fills cm with the procedure's parameters as SQL Server declares them, including the
        /// return-value parameter that SqlCommandBuilder.DeriveParameters adds. Results are cached
        /// in _ParamCache per connection string and procedure name, so the server round trip
        /// happens once per pair and later calls only clone.
        /// </summary>
        private void DeriveParameters(IDbCommand cm)
        {
            // Reading Connection here also creates _InstProvider on first use, which the side
            // connection below needs.
            string key = Connection.ConnectionString + ":" + cm.CommandText;

            IDbDataParameter[] cachedParameters;

            cachedParameters = _ParamCache[key] as SqlParameter[];
            if (cachedParameters == null)
            {
                IDbCommand cmdDeriveParaemeter = null;

                // A separate, short-lived connection does the derivation, so the instance's own
                // connection and its active transaction are not involved.
                using (SqlConnection connection = new SqlConnection(_InstProvider.ConnectionString))
                {
                    cmdDeriveParaemeter = connection.CreateCommand();
                    connection.Open();
                    cmdDeriveParaemeter.CommandText = cm.CommandText;
                    cmdDeriveParaemeter.CommandType = CommandType.StoredProcedure;
                    // The derivation command runs inside a transaction on the side connection; it
                    // is never committed and ends when the using block disposes the connection.
                    cmdDeriveParaemeter.Transaction = connection.BeginTransaction();
                    SqlCommandBuilder.DeriveParameters((SqlCommand)cmdDeriveParaemeter);

                    // This array is the cached template; only clones of it ever reach a command.
                    cachedParameters = new SqlParameter[cmdDeriveParaemeter.Parameters.Count];

                    cmdDeriveParaemeter.Parameters.CopyTo(cachedParameters, 0);

                    _ParamCache[key] = cachedParameters;
                }
            }

            // Cloning happens on both the cache-hit and cache-miss paths, since freshly derived
            // parameters still belong to cmdDeriveParaemeter's collection.
            cachedParameters = CloneParameters(cachedParameters);
            foreach (IDbDataParameter p in cachedParameters)
            {
                cm.Parameters.Add(p);
            }
        }

        /// <summary>
        /// Normalizes the name to start with @ and drops any existing parameter of that name. Each
        /// Add helper therefore replaces a prior value instead of adding a second parameter with
        /// the same name.
        /// </summary>
        private void RemoveParam(string param)
        {
            if (param.Substring(0, 1) != "@")
                param = "@" + param;
            if (!(Command.Parameters.IndexOf(param) < 0))
                Command.Parameters.RemoveAt(param);
        }

        internal object GetParamValue(Hashtable ps, string paramname)
        {
            if (paramname.Substring(0, 1) == "@")
                paramname = paramname.Substring(1);
            if (paramname.Substring(0, 1) == ":")
                paramname = paramname.Substring(1);

            object result = null;
            foreach (string k in ps.Keys)
            {
                if (StrUtil.SameText(k, paramname))
                {
                    result = ps[k];
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// 数据连接
        /// </summary>
        public static DbOpr Instance
        {
            get
            {
                // Each read goes through GetInstance, returning the cached object for whatever
                // string DbUtil.GetConnString gives for AuthConnectionString.
                return GetInstance(DbUtil.GetConnString("AuthConnectionString"));
            }
        }
        /// <summary>
        /// 根据connStr获取不同数据库的链接
        /// </summary>
        /// <param name="connStr"></param>
        /// <returns></returns>
        public static DbOpr GetInstance(string connStr)
        {
            // The whole check-then-add runs under the lock, so two threads asking for the same new
            // string get one shared instance. A null connStr makes the dictionary throw.
            lock (_instLock)
            {
            if (_dictInstances == null)
            {
                _dictInstances = new Dictionary<string, DbOpr>();
            }
            if (_dictInstances.ContainsKey(connStr))
            {
                return _dictInstances[connStr];

            }
            else
            {
                _dictInstances.Add(connStr, new DbOpr(connStr));
                return _dictInstances[connStr];
            }
            }
        }
        /// <summary>
        /// Builds a standalone instance for the AuthConnectionString setting that is not added to
        /// the GetInstance cache, so it has its own connection, command and transaction.
        /// </summary>
        public DbOpr()
            : this(DbUtil.GetConnString("AuthConnectionString"))
        {
        }

        /// <summary>
        /// Sets the static Kind for all instances and only stores the string; no connection opens
        /// until Connection is read.
        /// </summary>
        private DbOpr(string connStr)
        {
            Kind = "sqlserver";
            _ConnStr = connStr;
        }

        /// <summary>
        /// 数据提供者
        /// </summary>
        public static DataProvider Provider
        {
            get { return _Provider; }
            set { _Provider = value; }
        }

        /// <summary>
        /// 链接容器
        /// </summary>
        public IDbConnection Connection
        {
            // Creates the provider and connection on first read and publishes the provider through
            // the static Provider. Only the Closed state triggers Open, so a read after Clear
            // hands back a reopened connection, while other states are returned as they are.
            get
            {
                if (_ConnY == null)
                {
                    DataProviderConfig sqlDataProvider = new DataProviderConfig(Kind, _ConnStr);
                    _InstProvider = new DataProvider(sqlDataProvider);
                    Provider = _InstProvider;
                    _ConnY = _InstProvider.GetDbConnection();
                    _ConnY = _ConnY as SqlConnection;
                }
                if (_ConnY.State == ConnectionState.Closed) _ConnY.Open();

                return _ConnY;
            }
        }

        /// <summary>
        /// 适配器
        /// </summary>
        public DataAdapter Da
        {
            get
            {
                DataAdapter da = null;
                // A new adapter on each read, wrapping the shared Command with whatever text,
                // parameters and transaction it holds at that moment.
                da = new SqlDataAdapter(Command as SqlCommand);
                return da;
            }
        }

        /// <summary>
        /// 关闭连接
        /// </summary>
        public void Clear()
        {
            // Closes the connection but keeps the object; the next Connection read reopens it, so
            // the instance stays usable.
            if (_ConnY != null) _ConnY.Close();
        }

        /// <summary>
        /// 传入整数参数
        /// </summary>
        /// <param name="paramName"></param>
        /// <param name="paramValue"></param>
        public void AddIntP(String paramName, Int32 paramValue)
        {
            // The add helpers share this shape: remove the old parameter by name, prefix @ if
            // missing, then add a typed parameter to the shared Command. Example: calling AddIntP
            // with Id and 5, then again with Id and 5, leaves one @Id with value 5.
            RemoveParam(paramName);
            if (paramName.Substring(0, 1) != "@")
                paramName = "@" + paramName;
            ((SqlCommand)Command).Parameters.Add(paramName, SqlDbType.Int).Value = paramValue;
        }

        /// <summary>
        /// 传入整数类型的输出参数
        /// </summary>
        /// <param name="paramName"></param>

        public void AddIntPOut(String paramName)
        {
            // Output parameters carry no value in; read the result with GetOutPValue after a
            // procedure call such as ExecByOracle.
            RemoveParam(paramName);
            if (paramName.Substring(0, 1) != "@")
                paramName = "@" + paramName;
            ((SqlCommand)Command).Parameters.Add(paramName, SqlDbType.Int);
            ((SqlCommand)Command).Parameters[paramName].Direction = System.Data.ParameterDirection.Output;
        }
        /// <summary>
        /// 传入字符串参数
        /// </summary>
        /// <param name="paramName"></param>
        /// <param name="paramValue"></param>
        public void AddStrP(String paramName, String paramValue)
        {
            RemoveParam(paramName);
            if (paramName.Substring(0, 1) != "@")
                paramName = "@" + paramName;
            ((SqlCommand)Command).Parameters.Add(paramName, SqlDbType.VarChar).Value = paramValue;
        }

        /// <summary>
        /// 传入字符串类型的输出参数
        /// </summary>
        /// <param name="paramName"></param>

        public void AddStrPOut(String paramName)
        {
            // A VarChar output needs an explicit size; 1000 is the most text this parameter can
            // carry back.
            RemoveParam(paramName);
            if (paramName.Substring(0, 1) != "@")
                paramName = "@" + paramName;
            ((SqlCommand)Command).Parameters.Add(paramName, SqlDbType.VarChar, 1000);
            ((SqlCommand)Command).Parameters[paramName].Direction = System.Data.ParameterDirection.Output;
        }
        /// <summary>
        /// 传入日期参数
        /// </summary>
        /// <param name="paramName"></param>
        /// <param name="paramValue"></param>
        public void AddDateP(String paramName, DateTime paramValue)
        {
            paramName = BaseUtil.VarToStr(paramName);
            RemoveParam(paramName);
            if (paramName.Substring(0, 1) != "@")
                paramName = "@" + paramName;
            ((SqlCommand)Command).Parameters.Add(paramName, SqlDbType.DateTime).Value = paramValue;
        }

        /// <summary>
        /// 传入时间类型的输出参数
        /// </summary>
        /// <param name="paramName"></param>
        public void AddDatePOut(String paramName)
        {
            paramName = BaseUtil.VarToStr(paramName);
            RemoveParam(paramName);
            if (paramName.Substring(0, 1) != "@")
                paramName = "@" + paramName;
            ((SqlCommand)Command).Parameters.Add(paramName, SqlDbType.DateTime);
            ((SqlCommand)Command).Parameters[paramName].Direction = System.Data.ParameterDirection.Output;
        }

        /// <summary>
        /// 获取参数输出值
        /// </summary>
        /// <param name="paramName"></param>
        /// <returns></returns>
        public Object GetOutPValue(String paramName)
        {
            // Reads the value the server wrote back. The named parameter must still be on the
            // shared Command, so read it before Exec, GetScalar, GetTable(string) or
            // ClearParameters clears it; a name that is not present makes the indexer throw.
            paramName = BaseUtil.VarToStr(paramName);
            if (paramName.Substring(0, 1) != "@")
                paramName = "@" + paramName;
            return ((SqlCommand)Command).Parameters[paramName].Value;
        }

        /// <summary>
        /// 传入Bool参数
        /// </summary>
        /// <param name="paramName"></param>
        /// <param name="paramValue"></param>
        public void AddBoolP(String paramName, Boolean paramValue)
        {
            RemoveParam(paramName);
            if (paramName.Substring(0, 1) != "@")
                paramName = "@" + paramName;
            ((SqlCommand)Command).Parameters.Add(paramName, SqlDbType.Bit).Value = paramValue;
        }

        /// <summary>
        /// 传入浮点数参数
        /// </summary>
        /// <param name="paramName"></param>
        /// <param name="paramValue"></param>
        public void AddFloatP(String paramName, Double paramValue)
        {
            // A double is sent as SqlDbType.Decimal, so the server receives a decimal value rather
            // than a float.
            RemoveParam(paramName);
            if (paramName.Substring(0, 1) != "@")
                paramName = "@" + paramName;
            ((SqlCommand)Command).Parameters.Add(paramName, SqlDbType.Decimal).Value = paramValue;
        }

        /// <summary>
        /// 传入浮点数输出参数
        /// </summary>
        /// <param name="paramName"></param>

        public void AddFloatPOut(String paramName)
        {
            paramName = BaseUtil.VarToStr(paramName);
            RemoveParam(paramName);
            // Also accepts a colon prefix: :Amount becomes Amount and then @Amount.
            if (paramName.Substring(0, 1) == ":")
                paramName = paramName.Substring(1); ;
            if (paramName.Substring(0, 1) != "@")
                paramName = "@" + paramName;
            ((SqlCommand)Command).Parameters.Add(paramName, SqlDbType.Decimal);
            ((SqlCommand)Command).Parameters[paramName].Direction = System.Data.ParameterDirection.Output;
        }

        /// <summary>
        /// 传入BinaryLOB参数
        /// </summary>
        /// <param name="paramName"></param>
        /// <param name="paramValue"></param>
        public void AddPBlob(string paramName, byte[] paramValue)
        {
            // The bytes go out as SqlDbType.Image.
            RemoveParam(paramName);
            if (paramName.Substring(0, 1) != "@")
                paramName = "@" + paramName;
            ((SqlCommand)Command).Parameters.Add(paramName, SqlDbType.Image).Value = paramValue;
        }

        /// <summary>
        /// 获得数据集（提供传统的存储过程）
        /// </summary>
        /// <param name="procName"></param>
        /// <returns></returns>
        public DataSet GetDateSet(String procName)
        {
            // Runs the procedure on the shared Command with its accumulated parameters. They are
            // not cleared afterwards, so output values stay readable and the same parameters go
            // with the next call unless ClearParameters runs.
            Command.CommandText = procName;
            Command.CommandType = CommandType.StoredProcedure;
            Command.Connection = Connection;
            Command.Transaction = _ActiveTrans;

            DataSet ds = new DataSet();
            SqlDataAdapter da = new SqlDataAdapter(((SqlCommand)Command));
            // Fill leaves the already open connection open.
            da.Fill(ds);
            da.Dispose();
            return ds;
        }

        /// <summary>
        /// 获取数据集(提供Access过程)
        /// </summary>
        /// <param name="procName"></param>
        /// <returns></returns>
        public DataSet GetDateSetBySql(string procName)
        {
            // Same steps as GetDateSet; procName is run as a stored procedure.
            Command.CommandText = procName;
            Command.CommandType = CommandType.StoredProcedure;
            Command.Connection = Connection;
            Command.Transaction = _ActiveTrans;

            DataSet ds = new DataSet();
            SqlDataAdapter da = new SqlDataAdapter(((SqlCommand)Command));
            da.Fill(ds);
            da.Dispose();
            return ds;
        }

        /// <summary>
        /// 获取数据集(提供sql语句)
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public DataSet GetDateSetByText(string sql)
        {
            // Runs text SQL with the shared Command's parameters, so @names added by the Add
            // helpers can appear in sql; those parameters are kept afterwards.
            Command.CommandText = sql;
            Command.CommandType = CommandType.Text;
            Command.Connection = Connection;
            Command.Transaction = _ActiveTrans;

            DataSet ds = new DataSet();
            SqlDataAdapter da = new SqlDataAdapter(((SqlCommand)Command));
            da.Fill(ds);
            da.Dispose();
            return ds;
        }

        /// <summary>
        /// 可执行存储过程
        /// </summary>
        /// <param name="procName"></param>
        /// <returns></returns>
        public int ExecByOracle(string procName)
        {
            // Runs a stored procedure on the shared Command and returns ExecuteNonQuery's
            // affected-row count; parameters stay on the Command so GetOutPValue can read outputs.
            Command.CommandText = BaseUtil.VarToStr(procName);
            Command.CommandType = CommandType.StoredProcedure;
            Command.Connection = Connection;
            Command.Transaction = _ActiveTrans;

            return Command.ExecuteNonQuery();
        }

        /// <summary>
        /// 清空参数容器内容   
        /// </summary>
        public void ClearParameters()
        {
            // Empties the shared Command's parameters, the only way to drop them after GetDateSet,
            // GetDateSetBySql, GetDateSetByText, ExecByOracle or GetReader(string).
            Command.Parameters.Clear();
        }

        /// <summary>
        /// 开始事务
        /// </summary>
        public void BeginTrans()
        {
            // Reading Connection opens it if needed. Every later command on this instance picks up
            // the transaction, which SqlClient requires for commands on a connection with a
            // pending transaction. A second BeginTrans while one is pending throws, because
            // SqlConnection does not allow parallel transactions.
            _ActiveTrans = Connection.BeginTransaction();
        }

        /// <summary>
        /// 提交事务
        /// </summary>
        public void CommitTrans()
        {
            // Does nothing when BeginTrans was never called.
            if (_ActiveTrans != null)
                _ActiveTrans.Commit();
        }

        /// <summary>
        /// 回滚事务
        /// </summary>
        public void RollBackTrans()
        {
            // Does nothing when BeginTrans was never called.
            if (_ActiveTrans != null)
                _ActiveTrans.Rollback();
        }



        /// <summary>
        /// 运行SQL语句并返回DataReader
        /// </summary>
        /// <param name="aSQL"></param>
        /// <returns></returns>
        public IDataReader GetReader(string aSQL)
        {
            TraceSQL(aSQL);

            // The returned reader keeps the connection busy; unless the connection string enables
            // multiple active result sets, the caller must close it before this instance runs
            // another command.
            Command.CommandType = CommandType.Text;
            Command.Connection = Connection;
            Command.CommandText = aSQL;
            Command.Transaction = _ActiveTrans;
            IDataReader result = null;
            result = Command.ExecuteReader();

            return result;

        }

        /// <summary>
        /// 带参运行 存储过程
        /// </summary>
        /// <param name="h"></param>
        /// <param name="procname"></param>
        /// <returns></returns>
        public IDataReader GetReader(Hashtable h, string procname)
        {
            // Uses a fresh command rather than the shared one, so the Add helper parameters play
            // no part; parameters come from DeriveParameters and values come from h.
            IDbCommand cm = Connection.CreateCommand();
            cm.CommandText = procname;
            cm.CommandType = CommandType.StoredProcedure;

            cm.Transaction = _ActiveTrans;
            DeriveParameters(cm as SqlCommand);

            foreach (IDbDataParameter p in cm.Parameters)
            {
                // Input parameters take their value from h by name, and a name missing from h
                // leaves Value null. Output, InputOutput and ReturnValue parameters get
                // DBNull.Value, so InputOutput ignores h. Example: h["UserId"] = 5 gives @UserId
                // the value 5, while @RETURN_VALUE gets DBNull.Value.
                if (p.Direction == ParameterDirection.Input)
                {
                    p.Value = (GetParamValue(h, p.ParameterName));
                }
                else
                {
                    p.Value = (DBNull.Value);
                }
            }
            return cm.ExecuteReader();
        }

        /// <summary>
        ///  执行SQL语句并返回受影响的记录数
        /// </summary>
        /// <param name="sqlStr"></param>
        /// <returns></returns>
        public Int32 Exec(string sqlStr)
        {
            TraceSQL(sqlStr);

            // Parameters are cleared only after ExecuteNonQuery returns; if it throws, they stay
            // on the Command for the next call.
            Command.CommandType = CommandType.Text;
            Command.Connection = Connection;
            Command.CommandText = sqlStr;
            Command.Transaction = _ActiveTrans;

            int result = Command.ExecuteNonQuery();
            Command.Parameters.Clear();

            return result;
        }


        /// <summary>
        /// 获取 值
        /// </summary>
        /// <param name="sqlStr"></param>
        /// <returns></returns>
        public Object GetScalar(string sqlStr)
        {
            TraceSQL(sqlStr);

            Command.CommandType = CommandType.Text;
            Command.CommandText = sqlStr;
            Command.Connection = Connection;
            Command.Transaction = _ActiveTrans;
            // ExecuteScalar gives the first column of the first row, null when there are no rows
            // and DBNull.Value for a SQL NULL; parameters are then cleared as in Exec.
            object result = Command.ExecuteScalar();
            Command.Parameters.Clear();

            return result;
        }

        /// <summary>
        /// 运行SQL并返回数据行（第一行作为结果）
        /// </summary>
        /// <param name="sqlStr"></param>
        /// <returns></returns>
        public DataRow GetRow(string sqlStr)
        {
            // Runs through GetReader(string) and hands the open reader to DbUtil.ConvertRow; the
            // shared parameters are not cleared here.
            return DbUtil.ConvertRow(GetReader(sqlStr));
        }

        /// <summary>
        /// 运行SQL并返回数据行数组
        /// </summary>
        /// <param name="sqlStr"></param>
        /// <returns></returns>
        public DataRow[] GetRows(string sqlStr)
        {
            // Same path as GetRow, but DbUtil.ConvertRows converts every row.
            IDataReader reader = GetReader(sqlStr);
            return DbUtil.ConvertRows(reader);
        }

        /// <summary>
        /// 运行SQL并返回数据表
        /// </summary>
        /// <param name="aSQL"></param>
        /// <returns></returns>
        public DataTable GetTable(string aSQL)
        {
            TraceSQL(aSQL);

            DataTable result = new DataTable();
            Command.CommandType = CommandType.Text;
            Command.Connection = Connection;
            Command.Transaction = _ActiveTrans;
            Command.CommandText = aSQL;
            DataSet ds = new DataSet();
            // Da builds a new adapter over the Command just configured.
            Da.Fill(ds);
            if (ds.Tables.Count > 0)
            {
                result = ds.Tables[0];
                // The table is detached because a DataTable can belong to only one DataSet, which
                // lets the caller add it elsewhere.
                ds.Tables.Remove(result);
            }
            // Fill names the first table Table, and that name is blanked here. When the query
            // yields no result set, the new empty DataTable created above is returned instead.
            result.TableName = "";

            Command.Parameters.Clear();
            return result;
        }

        /// <summary>
        /// 带参运行 存储过程 并返回数据表
        /// </summary>
        /// <param name="procParams"></param>
        /// <param name="procName"></param>
        /// <returns></returns>
        public DataTable GetTable(Hashtable procParams, string procName)
        {
            // Converts the reader from the Hashtable-driven procedure call through
            // DbUtil.ConvertTable.
            return DbUtil.ConvertTable(GetReader(procParams, procName));
        }

        /// <summary>
        /// 获取服务器日期时间
        /// </summary>
        /// <returns></returns>
        public DateTime GetDbSrvDateTime()
        {
            DataSet ds = GetDateSetByText("select getdate() SysDate");
            // Closes the connection after the query; the next Connection read reopens it.
            this.Clear();
            // Uses the first cell from the server; with no table, row or column it falls back to
            // this machine's DateTime.Now.
            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0 && ds.Tables[0].Columns.Count > 0)
            {
                return BaseUtil.VarToDate(ds.Tables[0].Rows[0][0]);
            }
            else
                return DateTime.Now;
        }

        /// <summary>
        /// 带参运行 存储过程 并返回多个数据表
        /// </summary>
        /// <param name="procParams"></param>
        /// <param name="procName"></param>
        /// <returns></returns>
        public DataSet GetDataSet(Hashtable procParams, string procName)
        {
            DataSet result = new DataSet();
            IDataReader reader = GetReader(procParams, procName);
            try
            {
                // One table per result set: the first is read, then NextResult advances through
                // the rest, so a procedure with two SELECTs yields Tables[0] and Tables[1]. The
                // reader is closed even if a conversion throws.
                result.Tables.Add(DbUtil.ConvertTableFromReader(reader));
                while (reader.NextResult()) result.Tables.Add(DbUtil.ConvertTableFromReader(reader));
            }
            finally
            {
                reader.Close();
            }
            return result;
        }
        /// <summary>
        /// 保存BinaryLOB
        /// </summary>
        public void SaveBlob(string tablename, string blobfield, string keyfield, object keyvalue, byte[] bytes)
        {
            // The bytes travel as the @BlobData Image parameter on a fresh command, while table,
            // column and key go into the text. Example: SaveBlob with Photo, Img, Id and 7 gives
            // update Photo set Img= @BlobData where Id= followed by SqlUtil.GetSQLValue(7).
            IDbCommand cm = Connection.CreateCommand();
            IDataParameter parameter = null;
            parameter = new SqlParameter();
            ((SqlParameter)parameter).SqlDbType = SqlDbType.Image;
            parameter.ParameterName = "@BlobData";
            parameter.Value = bytes;
            parameter.Direction = ParameterDirection.Input;

            cm.Parameters.Add(parameter);
            string s = @"update {0} set {1}= {4} where {2}={3}";
            s = string.Format(s, tablename, blobfield, keyfield, SqlUtil.GetSQLValue(keyvalue), parameter.ParameterName);
            cm.CommandText = s;
            cm.Transaction = _ActiveTrans;
            cm.ExecuteNonQuery();
        }

        /// <summary>
        /// 保存BinaryLOB
        /// </summary>
        public void SaveBlob(string tablename, string blobfield, Hashtable key_value, byte[] bytes)
        {
            IDbCommand cm = Connection.CreateCommand();
            IDataParameter parameter = null;
            parameter = new SqlParameter();
            ((SqlParameter)parameter).SqlDbType = SqlDbType.Image;
            parameter.ParameterName = "@BlobData";
            parameter.Value = bytes;
            parameter.Direction = ParameterDirection.Input;

            cm.Parameters.Add(parameter);

            // The where 1=1 lets every key pair be appended the same way, as and key=value. With
            // an empty key_value there is no other condition, and every row of the table is
            // updated.
            string s = string.Format(@"update {0} set {1}= {2} where 1=1 ", tablename, blobfield, parameter.ParameterName);
            ICollection keyCol = key_value.Keys;
            foreach (object key in keyCol)
            {
                s += " and " + key.ToString() + "=" + SqlUtil.GetSQLValue(key_value[key]);
            }

            s = s.Trim();
            cm.CommandText = s;
            cm.Transaction = _ActiveTrans;
            cm.ExecuteNonQuery();
        }

        /// <summary>
        /// 根据主键值获取文本字段
        /// </summary>
        public string LoadText(string tablename, string textfield, string keyfield, object keyvalue)
        {
            string s = "select {0} from {1} where {2}={3}";
            s = string.Format(s, textfield, tablename, keyfield, SqlUtil.GetSQLValue(keyvalue));
            // A missing row makes GetScalar return null, and that value goes through
            // BaseUtil.VarToStr like any other.
            return BaseUtil.VarToStr(GetScalar(s));
        }

        /// <summary>
        /// 保存文本字段
        /// </summary>
        public void SaveText(string tablename, string textfield, string keyfield, object keyvalue, string text)
        {
            // Wraps the single column in a Hashtable and reuses Update.
            Hashtable h = new Hashtable();
            h[textfield] = text;
            Update(tablename, keyfield, keyvalue, h);
        }

        /// <summary>
        /// 插入记录
        /// </summary>
        public void Insert(string tablename, Hashtable valuelist)
        {
            // An empty valuelist issues no SQL.
            if (valuelist.Count == 0) return;

            string strvalue;
            string fields = "";
            string values = "";
            // Column names and values are appended in the same pass over the keys, so position n
            // in the column list matches position n in the value list. Keys must be strings, or
            // the foreach cast throws.
            foreach (string key in valuelist.Keys)
            {
                strvalue = SqlUtil.GetSQLValue(valuelist[key]);
                fields = StrUtil.Link(fields, ",", key);
                values = StrUtil.Link(values, ",", strvalue);
            }

            Exec(string.Format("insert into {0} ({1}) values ({2}) ", tablename, fields, values));
        }

        /// <summary>
        /// 插入记录并返回自动编号
        /// </summary>
        public int InsertAutoInc(string tablename, Hashtable valuelist)
        {
            Insert(tablename, valuelist);

            // @@IDENTITY is per session, so it sees the insert just made because Exec and
            // GetScalar share this instance's open connection. It also reports identities inserted
            // by triggers, and a NULL result makes Convert.ToInt32 throw.
            return Convert.ToInt32(GetScalar("select @@IDENTITY"));
        }

        /// <summary>
        /// 插入记录-指定字段从序列捉取
        /// </summary>
        public void InsertWithSequence(string tablename, Hashtable valuelist, string sequencefield, string sequencename)
        {
            if (valuelist.Count == 0) return;

            string strvalue;
            string fields = "";
            string values = "";
            foreach (string key in valuelist.Keys)
            {
                // The key equal to sequencefield, ignoring case, gets sequencename.nextval instead
                // of its Hashtable value, and that column appears only when the key is present.
                // Example: keys Id and Name with sequencefield id and sequencename SEQ_A give
                // SEQ_A.nextval for Id and Name's SQL value, in Hashtable order.
                if (BaseUtil.VarToStr(key).ToLower() == BaseUtil.VarToStr(sequencefield).ToLower())
                {
                    fields = StrUtil.Link(fields, ",", key);
                    values = StrUtil.Link(values, ",", BaseUtil.VarToStr(sequencename) + ".nextval");
                }
                else
                {
                    strvalue = SqlUtil.GetSQLValue(valuelist[key]);
                    fields = StrUtil.Link(fields, ",", key);
                    values = StrUtil.Link(values, ",", strvalue);
                }
            }

            Exec(string.Format("insert into {0} ({1}) values ({2}) ", tablename, fields, values));
        }

        /// <summary>
        /// 插入记录-指定字段从序列捉取并返回自动编号
        /// </summary>
        public int InsertIncWithSequence(string tablename, Hashtable valuelist, string sequencefield, string sequencename)
        {
            InsertWithSequence(tablename, valuelist, sequencefield, sequencename);

            // Reads Currval of the same sequence, which follows the nextval used by the insert.
            return Convert.ToInt32(GetScalar(string.Format("select {0}.Currval from dual", sequencename)));
        }


        /// <summary>
        /// 根据主键值装入记录
        /// </summary>
        public DataRow Load(string tablename, string keyname, object keyvalue, string fieldlist)
        {
            string s = "select {2} from {3} where {0}={1}";
            // The format indices are reordered: Load with Users, Id, 5 and Name produces select
            // Name from Users where Id= plus SqlUtil.GetSQLValue(5).
            string strSql = string.Format(s, keyname, SqlUtil.GetSQLValue(keyvalue), fieldlist, tablename);
            return GetRow(strSql);
        }
        /// <summary>
        /// 根据主键值装入记录
        /// </summary>
        public DataRow Load(string tablename, string keyname, object keyvalue)
        {
            // An asterisk selects every column.
            return Load(tablename, keyname, keyvalue, "*");
        }

        /// <summary>
        /// 根据主键值删除记录
        /// </summary>
        public void Delete(string tablename, string keyname, object keyvalue)
        {
            Exec(string.Format("delete from {0} where {1}={2}", tablename, keyname, SqlUtil.GetSQLValue(keyvalue)));
        }

        /// <summary>
        /// 根据多个字段删除记录
        /// </summary>
        public void Delete(string tablename, Hashtable keyvaluelist)
        {
            // An empty list deletes nothing rather than producing a delete with no conditions;
            // each further pair is joined to the previous one with an and separator.
            if (keyvaluelist.Count == 0) return;
            string strvalue;
            string keyandvalues = "";
            foreach (string key in keyvaluelist.Keys)
            {
                strvalue = SqlUtil.GetSQLValue(keyvaluelist[key]);
                if (keyandvalues == "")
                {
                    keyandvalues = StrUtil.Link(keyandvalues, " ", key + "=" + strvalue);
                }
                else
                {
                    keyandvalues = StrUtil.Link(keyandvalues, "　and　", key + "=" + strvalue);
                }
            }

            Exec(string.Format("delete from {0} where {1} ", tablename, keyandvalues));
        }

        /// <summary>
        /// 根据主键值修改记录
        /// </summary>
        public void Update(string tablename, string keyname, object keyvalue, Hashtable valuelist)
        {
            // Delegates to UpdateWhere with a key-equality condition.
            UpdateWhere(tablename, valuelist, " where " + keyname + "=" + SqlUtil.GetSQLValue(keyvalue));
        }

        /// <summary>
        /// 根据一个附加条件修改记录
        /// </summary>
        public void UpdateWhere(string tablename, Hashtable valuelist, string subsql)
        {
            // An empty valuelist issues no update.
            if (valuelist.Count == 0) return;

            string strvalue;
            string setvalues = "";
            foreach (string key in valuelist.Keys)
            {
                strvalue = SqlUtil.GetSQLValue(valuelist[key]);
                setvalues = StrUtil.Link(setvalues, ",", key + "=" + strvalue);
            }
            // subsql may come with or without its where: Id=5 becomes where Id=5 with a leading
            // space, while where Id=5 is used unchanged.
            string wherestr = BaseUtil.VarToStr(subsql).ToLower().StartsWith("where") ? subsql : " where " + subsql;

            Exec(string.Format("update {0} set {1} {2}", tablename, setvalues, wherestr));
        }

        /// <summary>
        /// 指定的字段值是否存在
        /// </summary>
        public bool FieldValueExists(string tablename, string fieldname, object fieldvalue)
        {
            string s = "select count(*) from {0} where {1}={2} ";
            // COUNT(*) comes back from SQL Server as an int, so the unboxing cast holds; any count
            // above zero means true.
            return ((int)GetScalar(string.Format(s, tablename, fieldname, SqlUtil.GetSQLValue(fieldvalue))) == 0 ? false : true);
        }

        /// <summary>
        /// 根据主键值，指定的字段值是否存在
        /// </summary>
        public bool FieldValueOtherRowExists(string tablename, string keyfield, object keyvalue, string fieldname, object fieldvalue)
        {
            string s = "select count(*) from {0} where {1}={2} and {3}<>{4} ";
            // Counts rows that hold the field value under a different key, which is useful before
            // saving an edit. Example: Code X1 checked for Id 7 is true only if a row whose Id is
            // not 7 holds X1.
            return ((int)GetScalar(string.Format(s, tablename, fieldname, SqlUtil.GetSQLValue(fieldvalue), keyfield, SqlUtil.GetSQLValue(keyvalue))) == 0 ? false : true);
        }

        /// <summary>
        /// Static and shared by all instances. The key is the connection string, a colon and the
        /// procedure name, and the value is the derived SqlParameter array template. The
        /// synchronized wrapper serializes concurrent writes from DeriveParameters.
        /// </summary>
        private static Hashtable _ParamCache = Hashtable.Synchronized(new Hashtable());
        /// <summary>
        /// Static backing for Kind; each constructor sets it to sqlserver.
        /// </summary>
        private static string _kind = "";
    }
}
