/*
 * Runs SQL Server commands through ADO.NET and builds simple insert, update, delete and select
 * statements from table names and Hashtables of column values. Most methods reuse one SqlCommand
 * per instance, setting its text, type, connection and current transaction before executing it, so
 * parameters added with the Add*P methods stay on that command until ClearParameters, Exec,
 * GetScalar or GetTable clears them. The connection is created lazily and reopened whenever it is
 * found closed. Stored procedures called with a Hashtable get a fresh command instead, whose
 * parameters are discovered from the database once per connection string and procedure name and
 * then cached.
 */
using System;
using System.Data; //ADO.NET依赖库
using System.Data.Common;
using System.Data.SqlClient; //这里导入sqlserver数据连接库
using System.Collections;


namespace TellaVan.DataS
{
	/// <summary>
	/// 数据库查询配置工具类。
	/// 可以返回一个数据集、一行数据、一条数据，并可以执行添加、修改、删除操作。
	/// </summary>

    public class DbOpr
	{
		/// <summary>
		/// ParamCache is a static hashtable
		/// </summary>
		private static Hashtable _ParamCache =
			Hashtable.Synchronized(new Hashtable());

        /// <summary>
        /// Stored as given; the Kind getter lowercases it, and the constructor sets it to sqlserver
        /// for every instance created.
        /// </summary>
        private static string _kind = "";
        /// <summary>
        /// Shared by all instances and replaced when an instance first builds its connection;
        /// DeriveParameters reads its connection string.
        /// </summary>
        private static DataProvider _Provider;

        /// <summary>
        /// Created on first access to Connection and kept for the instance's lifetime; Clear only
        /// closes it.
        /// </summary>
        private IDbConnection _ConnY = null;
        private string _ConnStr = null;
        /// <summary>
        /// The one command reused by most methods of this instance; since Instance is a singleton,
        /// every caller of DbOpr.Instance shares it and whatever parameters it holds.
        /// </summary>
        private SqlCommand _sqlcmd = new SqlCommand();

		/// <summary>
		/// Null until BeginTrans; each execute path assigns it to its command, so commands join a
		/// transaction only once BeginTrans has run.
		/// </summary>
		private IDbTransaction _ActiveTrans; //ADO.NET数据库事务

        private void TraceSQL(string s ) {

		}

		public System.Data.IDbCommand Command {
			get {
				return _sqlcmd;
			}
		}

		/// <summary>
		/// 连接类型
		/// </summary>
		public static string Kind {
			get {
				return BaseUtil.VarToStr(_kind).ToLower();
			}
			set {
				_kind = value;
			}
		}

		/// <summary>
		/// A SqlParameter can belong to only one parameter collection, so the cached array is
		/// cloned before its members go onto a command; the result is a new SqlParameter array of
		/// the same length.
		/// </summary>
		private static IDbDataParameter[] CloneParameters(IDbDataParameter[] originalParameters) {
			IDbDataParameter[] clonedParameters = null;
			clonedParameters = new SqlParameter[originalParameters.Length];

			for (int i = 0, n = originalParameters.Length; i < n; i++) {
				clonedParameters[i] = (SqlParameter)((ICloneable)originalParameters[i]).Clone();
			}

			return clonedParameters;
		}

		/// <summary>
		/// 反射数据库的存储过程的全部参数.
		/// </summary>
		/// <remarks>
		/// 即给入这个命令的参数.
		/// </remarks>
		/// <param name="cm">cm</param>
		private void DeriveParameters(IDbCommand cm) {
			// The key joins connection string and procedure name, so the same procedure on another
			// database is derived separately; reading Connection here also opens the instance
			// connection if it is closed.
			string ck = Connection.ConnectionString + ":" + cm.CommandText;

			IDbDataParameter[] cachedParms = null;
			cachedParms = _ParamCache[ck] as SqlParameter[];
			if (cachedParms == null) {
				IDbCommand cmd = null;
				SqlConnection conn = null;
				// Derivation uses a separate connection built from Provider's connection string,
				// opened only for this lookup and closed in finally.
				conn = new SqlConnection(DbOpr.Provider.ConnectionString);
				cmd = conn.CreateCommand();
				conn.Open();
				cmd.CommandText = cm.CommandText;
				cmd.CommandType = CommandType.StoredProcedure;
				try {
					cmd.Transaction = conn.BeginTransaction();
					// SqlCommandBuilder.DeriveParameters asks the server for the procedure's
					// parameter list, including return value and output parameters, and fills
					// cmd.Parameters with it.
					SqlCommandBuilder.DeriveParameters((SqlCommand)cmd);
				} catch (Exception ex) {
					throw ex;
				} finally {
					conn.Close();
				}
				// The derived parameters are copied into the cached array, which itself is never
				// handed to a command; each caller gets clones at the step below.
				cachedParms = new SqlParameter[cmd.Parameters.Count];
				cmd.Parameters.CopyTo(cachedParms, 0);
				_ParamCache[ck] = cachedParms;
			}
			cachedParms = CloneParameters(cachedParms);

			IDbDataParameter param;
			IDbDataParameter[] parms = cachedParms;
			for (int i = 0; i < parms.Length; i++) {
				param = parms[i];
				cm.Parameters.Add(param);
			}
		}


		/// <summary>
		/// 之前如果已经附予值，可以先删除所有之前已经附过的值。
		/// </summary>
		private void RemoveParam(string param) {
			// Names are normalised to the @ form before lookup, so x and @x refer to the same
			// parameter; an empty name makes Substring throw.
			if (param.Substring(0, 1) != "@")
				param = "@" + param;
			if (Command.Parameters.IndexOf(param) >= 0)
				Command.Parameters.RemoveAt(param);
		}

		internal object GetParamValue(Hashtable ps, string paramname) {
			if (paramname.Substring(0, 1) == "@")
				paramname = paramname.Substring(1);
			if (paramname.Substring(0, 1) == ":")
				paramname = paramname.Substring(1);

			object val = null;
			foreach (string s in ps.Keys) {
				if (StrUtil.SameText(s, paramname)) {
					val = ps[s];
					break;
				}
			}

			return val;
		}


        // 构造方法一
        public DbOpr() : this(DbUtil.GetConnString()) { }

        // 构造方法二
		private DbOpr(string connStr) {
            // Kind is static, so this assignment applies to every instance and is what Connection
            // later passes to DataProviderConfig.
            Kind = "sqlserver";//SQLserver是多模式支持的数据库
            _ConnStr = connStr;
		}



		/// <summary>
		/// 预设的数据提供者。
		/// </summary>
		public static DataProvider Provider {
			get {
				return _Provider;
			}
			set {
				_Provider = value;
			}
		}

		/// <summary>
		/// 得到连接。
		/// </summary>
		public IDbConnection Connection {
			get {
				if (_ConnY == null) {
					// First access builds a DataProvider from Kind and the constructor's
					// connection string and also replaces the static Provider.
					DataProviderConfig cnf = new DataProviderConfig(Kind, _ConnStr);//自定义
                    Provider = new DataProvider(cnf);
					_ConnY = Provider.GetDbConnection();
                    _ConnY = _ConnY as SqlConnection;
				}
				// Reopens a connection closed by Clear, so callers can close it between operations
				// and keep using the same instance.
				if (_ConnY.State == ConnectionState.Closed)
					_ConnY.Open();
				return _ConnY;
			}
		}

		/// <summary>
		/// 取数据适配器
		/// </summary>
		public DataAdapter Da{
			get{
				DataAdapter da = null;
                // A new adapter around the shared command on each access; GetTable fills from
                // whatever text and parameters the command currently holds.
                da = new SqlDataAdapter(Command as SqlCommand);
				return da;
			}
		}

		/// <summary>
		/// 在构造一个新的对象前，必须把这个方法先放在操作前，避免连接不关闭而出现问题。
		/// </summary>
		public void Clear() {
			// Only closes; the connection object is kept and reopened by the next Connection
			// access. Before any Connection access this does nothing.
			if (_ConnY != null) {
				_ConnY.Close();
			}
		}
		/// <summary>
		/// 附予整数型的参数的值
		/// </summary>
		public void AddIntP(string paramName, int paramValue) {

			// Removing first means setting the same name twice replaces its value instead of
			// adding a second parameter.
			RemoveParam(paramName);

			if (paramName.Substring(0, 1) != "@") paramName = "@" + paramName;
			(Command as SqlCommand).Parameters.Add(paramName, SqlDbType.Int).Value = paramValue;

		}
		/// <summary>
		/// 按名称增一个整型输出下参给命令参数。
		/// </summary>
		// <param name="paramname">名称</param>
		public void AddIntPOut(string paramName) {
			// The value is read back after execution with GetOutPValue under the same name.
			RemoveParam(paramName);
			if (paramName.Substring(0, 1) != "@") paramName = "@" + paramName;
			(Command as SqlCommand).Parameters.Add(paramName, SqlDbType.Int);
			(Command as SqlCommand).Parameters[paramName].Direction =
				ParameterDirection.Output;
		}

		public void AddStrP(string paramName, string paramValue) {
			RemoveParam(paramName);
			if (paramName.Substring(0, 1) != "@") paramName = "@" + paramName;
			(Command as SqlCommand).Parameters.Add(paramName, SqlDbType.VarChar).Value = paramValue;
            
		}
		/// <summary>
		/// 按名称增一个字符型输出下参给命令参数。
		/// </summary>
		// <param name="paramname">名称</param>
		public void AddStrPOut(string paramName) {
			// The declared size caps the returned string at 1000 characters.
			RemoveParam(paramName);
			if (paramName.Substring(0, 1) != "@") paramName = "@" + paramName;
			(Command as SqlCommand).Parameters.Add(paramName,
				SqlDbType.VarChar, 1000);
			(Command as SqlCommand).Parameters[paramName].Direction =
				ParameterDirection.Output;
		}


		public void AddDateP(string paramName, DateTime paramValue) {
			paramName = BaseUtil.VarToStr(paramName);
			RemoveParam(paramName);
			if (paramName.Substring(0, 1) != "@") paramName = "@" + paramName;
			(Command as SqlCommand).Parameters.Add(paramName, SqlDbType.DateTime).Value = paramValue;

		}
		/// <summary>
		/// 按名称增一个日期型输出下参给命令参数。
		/// </summary>
		// <param name="paramname">名称</param>
		public void AddDatePOut(string paramName) {
			paramName = BaseUtil.VarToStr(paramName);
			RemoveParam(paramName);
			if (paramName.Substring(0, 1) != "@") paramName = "@" + paramName;
			(Command as SqlCommand).Parameters.Add(paramName, SqlDbType.DateTime);
			(Command as SqlCommand).Parameters[paramName].Direction
				= ParameterDirection.Output;
		}
		/// <summary>
		/// 按名称得到输出下参给命令参数的值。
		/// </summary>
		// <param name="paramname">名称</param>
		// <returns>输出下参给命令参数的值</returns>
		public object GetOutPValue(string paramName) {
			paramName = BaseUtil.VarToStr(paramName);
			if (paramName.Substring(0, 1) != "@") paramName = "@" + paramName;
			// A name that was never added makes the parameter collection indexer throw.
			return (Command as SqlCommand).Parameters[paramName].Value;
		}

		/// <summary>
		/// 附予布林类型的的参数的值
		/// </summary>
		public void AddBoolP(string paramName, bool paramValue) {
			RemoveParam(paramName);
			if (paramName.Substring(0, 1) != "@") paramName = "@" + paramName;
			(Command as SqlCommand).Parameters.Add(paramName, SqlDbType.Bit).Value = paramValue;

		}

		/// <summary>
		/// 附予浮点类型的的参数的值
		/// </summary>
		public void AddFloatP(string paramName, Double paramValue) {
			RemoveParam(paramName);
			if (paramName.Substring(0, 1) != "@") paramName = "@" + paramName;
			(Command as SqlCommand).Parameters.Add(paramName, SqlDbType.Decimal).Value = paramValue;

		}
		/// <summary>
		/// 按名称增一个浮点型输出下参给命令参数。
		/// </summary>
		// <param name="paramname">名称</param>
		public void AddFloatPOut(string paramName) {
			paramName = BaseUtil.VarToStr(paramName);
			RemoveParam(paramName);
			if (paramName.Substring(0, 1) == ":") paramName = paramName.Substring(1);
			if (paramName.Substring(0, 1) != "@") paramName = "@" + paramName;
			(Command as SqlCommand).Parameters.Add(paramName, SqlDbType.Decimal);
			(Command as SqlCommand).Parameters[paramName].Direction =
				ParameterDirection.Output;
		}

		/// <summary>
		/// 附予二进制类型的的参数的值
		/// </summary>
		public void AddPBlob(string paramName, byte[] paramValue) {
			RemoveParam(paramName);
			if (paramName.Substring(0, 1) != "@") paramName = "@" + paramName;
			(Command as SqlCommand).Parameters.Add(paramName, SqlDbType.Image).Value = paramValue;

		}


		/// <summary>
		/// 得到数据集
		/// </summary>
		public DataSet GetDateSet(string procName) {
			// Sends whatever parameters Add*P calls left on the shared command and does not clear
			// them afterward, so they remain for the next call.
			Command.CommandText = procName;
			Command.CommandType = CommandType.StoredProcedure;
            Command.Connection = Connection;


            Command.Transaction = _ActiveTrans;
			DataSet ds = new DataSet();
			SqlDataAdapter DataAdapter = new SqlDataAdapter((SqlCommand)Command);
			DataAdapter.Fill(ds);
			DataAdapter.Dispose();
			return ds;
		}

		/// <summary>
		/// 得到数据集
		/// </summary>
		public DataSet GetDateSetBySql(string procName) {
			// Runs procName as a stored procedure exactly as GetDateSet does, with the same
			// parameter handling.
			Command.CommandText = procName;
			Command.CommandType = CommandType.StoredProcedure;
            Command.Connection = Connection;

            Command.Transaction = _ActiveTrans;
			DataSet ds = new DataSet();
			SqlDataAdapter DataAdapter = new SqlDataAdapter((SqlCommand)Command);
			DataAdapter.Fill(ds);
			DataAdapter.Dispose();
			return ds;
		}

		public DataSet GetDateSetByText(string sql) {
			// Parameters still on the shared command are sent with this text query too, since
			// nothing here clears them.
			Command.CommandText = sql;
			Command.CommandType = CommandType.Text;
            Command.Connection = Connection;

            Command.Transaction = _ActiveTrans;
			DataSet ds = new DataSet();
			SqlDataAdapter DataAdapter = new SqlDataAdapter((SqlCommand)Command);
			DataAdapter.Fill(ds);
			DataAdapter.Dispose();
			return ds;
		}



		/// <summary>
		/// 执行存储过程，返回受影响的行数。
		/// </summary>
		/// <param name="procName">存储过程名</param>
		public int ExecByOracle(string procName) {
            // Parameters are not cleared afterward, so output values stay readable through
            // GetOutPValue.
            Command.CommandText = BaseUtil.VarToStr(procName);
            Command.CommandType = CommandType.StoredProcedure;
			Command.Connection = Connection;
			Command.Transaction = _ActiveTrans;
			return Command.ExecuteNonQuery();
		}

        /// <summary>
        /// 清除之前已经附过的值，做下一个存储过程的准备。
        /// </summary>
        public void ClearParameters() {
			Command.Parameters.Clear();
		}

		/// <summary>
		/// 开始事务
		/// </summary>
		public void BeginTrans() {
			// Reading Connection opens it if needed before the transaction starts; every later
			// command on this instance picks up the transaction.
			_ActiveTrans = Connection.BeginTransaction();
		}
		/// <summary>
		/// 提交事务
		/// </summary>
		public void CommitTrans() {
			// Without an earlier BeginTrans this does nothing.
			if (_ActiveTrans != null)
				_ActiveTrans.Commit();
		}
		/// <summary>
		/// 回滚事务
		/// </summary>
		public void RollBackTrans() {
			if (_ActiveTrans != null)
				_ActiveTrans.Rollback();
		}

		/// <summary>
		/// 得到数据阅读器
		/// </summary>
		public IDataReader GetReader(string aSQL) {
            TraceSQL(aSQL);
            Command.CommandType = CommandType.Text;
            Command.Connection = Connection;
            Command.CommandText = aSQL;
            Command.Transaction = _ActiveTrans;
            IDataReader reader = null;
            // The reader is returned open and closing it is left to the caller.
            reader = Command.ExecuteReader();
            return reader;
        }

		/// <summary>
		/// 得到数据阅读器
		/// </summary>
		public System.Data.IDataReader GetReader(Hashtable h, string procname) {
			// Uses its own command rather than the shared one, so Add*P parameters on the shared
			// command play no part here.
			IDbCommand cd = Connection.CreateCommand();
			cd.CommandText = procname;
			cd.CommandType = CommandType.StoredProcedure;
			cd.Transaction = _ActiveTrans;
			DeriveParameters(cd as SqlCommand);

			// Only pure input parameters take values from the Hashtable; output, input-output and
			// return-value parameters start as DBNull, and an input with no matching key gets
			// null.
			foreach (IDbDataParameter ip in cd.Parameters) {
				if (ip.Direction == ParameterDirection.Input) {
					ip.Value = GetParamValue(h, ip.ParameterName);
				} else {
					ip.Value = DBNull.Value;
				}
			}
			return cd.ExecuteReader();
		}

		/// <summary>
		/// 执行SQL语句（包含update，delete，insert都可以适用），返回受影响的行数。
		/// </summary>
		/// <param name="sqlStr">SQL语句</param>
		/// <returns>受影响的行数</returns>
		public int Exec(string sqlStr) {
			TraceSQL(sqlStr);
			Command.CommandType = CommandType.Text;
			Command.Connection = Connection;
			Command.CommandText = sqlStr;
			Command.Transaction = _ActiveTrans;
			// Parameters are cleared only after a successful execution; if ExecuteNonQuery throws
			// they stay on the command.
			int res = Command.ExecuteNonQuery();
			Command.Parameters.Clear();
			return res;
		}

		/// <summary>
		/// 得到一个标量。
		/// </summary>
		public object GetScalar(string sqlStr) {
			TraceSQL(sqlStr);
			Command.CommandType = CommandType.Text;
			Command.CommandText = sqlStr;
			Command.Connection = Connection;
			Command.Transaction = _ActiveTrans;
			// ExecuteScalar gives null when the query returns no rows; as in Exec, parameters are
			// cleared only on success.
			object res = Command.ExecuteScalar();
			Command.Parameters.Clear();
			return res;
		}

		/// <summary>
		/// 得到一行数据的复杂类型。并返回此类型的变量。
		/// </summary>
		public DataRow GetRow(string sqlStr) {
			return DbUtil.ConvertRow(GetReader(sqlStr));
		}

		/// <summary>
		/// 得到多行数据的复杂类型，并返回此类型的数组。
		/// </summary>
		public DataRow[] GetRows(string sqlStr) {
            IDataReader R = GetReader(sqlStr);
			return(DbUtil.ConvertRows(R));
		}

		/// <summary>
		/// 得到数据表，返回类型为DataTable
		/// </summary>
		/// <param name="aSQL">SQL语句</param>
		/// <returns>数据表</returns> 
		public DataTable GetTable(string aSQL) {
			TraceSQL(aSQL);
			DataTable aTable = new DataTable();
			Command.CommandType = CommandType.Text;
			Command.Connection = Connection;
			Command.Transaction = _ActiveTrans;
			Command.CommandText = aSQL;
			DataSet ds = new DataSet();
			// Da wraps the shared command configured just above.
			Da.Fill(ds);
			if (ds.Tables.Count > 0) {
				aTable = ds.Tables[0];
				// Detaching the table from its DataSet lets the caller add it to another DataSet;
				// with no result set a new empty table is returned.
				ds.Tables.Remove(aTable);
			}
			aTable.TableName = "";
			Command.Parameters.Clear();
			return aTable;
		}

		/// <summary>
		/// 执行存储过程，得到一个表，返回类型为DataTable。
		/// </summary>
		/// <param name="procName">存储过程名称</param>
		/// <param name="procParams">参数哈唏表</param>
		/// <returns>数据库表</returns>
		public DataTable GetTable(Hashtable procParams, string procName) {
			// Parameters are matched by name exactly as in GetReader(Hashtable, string), and the
			// open reader is handed to DbUtil.ConvertTable.
			return DbUtil.ConvertTable(GetReader(procParams, procName));
		}


		public DateTime GetDbSrvDateTime() {
			// Asks the database server for its current time; if no value comes back, the local
			// machine time is returned instead.
			DataSet ds = GetDateSetByText("select getdate() SysDate");
			if ((ds.Tables.Count > 0)
				&& ds.Tables[0].Rows.Count > 0
				&& ds.Tables[0].Columns.Count > 0) {
				return BaseUtil.VarToDate(ds.Tables[0].Rows[0][0]);
			} else
				return DateTime.Now;
		}

		public DataSet GetDataSet(Hashtable procParams, string procName) {
			DataSet ds = new DataSet();
			System.Data.IDataReader dr = GetReader(procParams, procName);
			try {
				// Each result set becomes one table in the order returned, and the reader is
				// closed even if a conversion throws.
				ds.Tables.Add(DbUtil.ConvertTableFromReader(dr));
				while (dr.NextResult())
					ds.Tables.Add(DbUtil.
						 ConvertTableFromReader(dr)
						 );
			} finally {
				dr.Close();
			}
			return ds;
		}

		public void SaveBlob(string tablename, string blobfield, string keyfield,
			object keyvalue, byte[] bytes) {
			IDbCommand createitem = Connection.CreateCommand();

			System.Data.IDataParameter p = null;
			p = new SqlParameter();
			((SqlParameter)p).SqlDbType = SqlDbType.Image;
			p.ParameterName = "@BlobData";
			p.Value = bytes;
			p.Direction = ParameterDirection.Input;
			createitem.Parameters.Add(p);

			// Only the bytes travel as a parameter; table, column and key are formatted into the
			// text, so (T, Img, ID, 5, b) gives update T set Img= @BlobData where ID= followed by
			// GetSQLValue(5).
			string sql = "update {0} set {1}= {4} where {2}={3}";

			sql = String.Format(sql, tablename, blobfield, keyfield,
				SqlUtil.GetSQLValue(keyvalue), p.ParameterName);
			createitem.CommandText = sql;

			createitem.Transaction = _ActiveTrans;

			createitem.ExecuteNonQuery();
		}

		public void SaveBlob(string tablename, string blobfield, Hashtable key_value,
			byte[] bytes) {
			IDbCommand createitem = Connection.CreateCommand();

			System.Data.IDataParameter p = null;
			p = new SqlParameter();
			((SqlParameter)p).SqlDbType = SqlDbType.Image;
			p.ParameterName = "@BlobData";
			p.Value = bytes;
			p.Direction = ParameterDirection.Input;
			createitem.Parameters.Add(p);

			// The 1=1 lets every key pair be appended the same way with and; placeholders 0 to 2
			// are filled only after the loop, so keys A and B give update tablename set blobfield=
			// @BlobData where 1=1 and A=... and B=...
			string sql = "update {0} set {1}= {2} where 1=1 ";
			System.Collections.ICollection kc = key_value.Keys;
			System.Collections.IEnumerator ie = kc.GetEnumerator();
			while (ie.MoveNext()) {
				sql = sql + " and " + ie.Current.ToString() + "="
					+ SqlUtil.GetSQLValue(key_value[ie.Current]);
			}
			sql = String.Format(sql, tablename, blobfield, p.ParameterName).Trim();
			createitem.CommandText = sql;

			createitem.Transaction = _ActiveTrans;

			createitem.ExecuteNonQuery();
		}

		public string LoadText(string tablename, string textfield, string keyfield,
			object keyvalue) {
			string sql = "select {0} from {1} where {2}={3}";
			sql = String.Format(sql, textfield, tablename, keyfield,
				SqlUtil.GetSQLValue(keyvalue));
			// GetScalar returns null when no row matches, and that value goes through
			// BaseUtil.VarToStr before being returned.
			return (BaseUtil.VarToStr(this.GetScalar(sql)));
		}

		public void SaveText(string tablename, string textfield, string keyfield,
			object keyvalue, string text) {
			Hashtable ht = new Hashtable();
			ht[textfield] = text;
			// Delegates to Update with a one-column Hashtable, so the text is formatted by
			// SqlUtil.GetSQLValue like any other value.
			Update(tablename, keyfield, keyvalue, ht);
		}

		public void Insert(string tablename, Hashtable valuelist) {
			// An empty Hashtable issues no SQL.
			if (valuelist.Count == 0)
				return;

			string s;
			string fields = "";
			string values = "";

			// Fields and values are built in the same loop, so each column stays aligned with its
			// value; column order follows Hashtable enumeration.
			foreach (string key in valuelist.Keys) {
				s = SqlUtil.GetSQLValue(valuelist[key]);
				fields = StrUtil.Link(fields, ",", key);
				values = StrUtil.Link(values, ",", s);
			}

			Exec(String.Format("insert into {0} ({1}) values ({2}) ",
				tablename, fields, values));
		}

		public int InsertAutoInc(string tablename, Hashtable valuelist) {
			Insert(tablename, valuelist);
			// @@IDENTITY is read on the same connection right after the insert, giving the last
			// identity value generated there.
			return Convert.ToInt32(GetScalar("select @@IDENTITY"));
		}

		public void InsertWithSequence(string tablename, Hashtable valuelist,
			string sequencefield, string sequencename) {
			if (valuelist.Count == 0)
				return;

			string s;
			string fields = "";
			string values = "";

			foreach (string key in valuelist.Keys) {
				// The sequence column is matched case-insensitively and its Hashtable value is
				// replaced by sequencename.nextval; if that column is absent from valuelist, no
				// sequence value is written.
				if (BaseUtil.VarToStr(key).ToLower() == BaseUtil.VarToStr(sequencefield).ToLower()) { //如果字段为序列字段
					fields = StrUtil.Link(fields, ",", key);
					values = StrUtil.Link(values, ",", BaseUtil.VarToStr(sequencename) + ".nextval");
				} else {
					s = SqlUtil.GetSQLValue(valuelist[key]);
					fields = StrUtil.Link(fields, ",", key);
					values = StrUtil.Link(values, ",", s);
				}
			}

			Exec(String.Format("insert into {0} ({1}) values ({2}) ",
				tablename, fields, values));
		}

		public int InsertIncWithSequence(string tablename, Hashtable valuelist,
			string sequencefield, string sequencename) {
			InsertWithSequence(tablename, valuelist, sequencefield, sequencename);
			// Reads the sequence's current value right after the insert made above.
			return Convert.ToInt32(GetScalar(String.Format("select {0}.Currval from dual", sequencename)));
		}

		public DataRow Load(string tablename, string keyname, object keyvalue,
			string fieldlist) {
			string s, sql;

			s = SqlUtil.GetSQLValue(keyvalue);

			// The format arguments are out of placeholder order: {2} is the field list, {3} the
			// table, and {0}={1} the key condition.
			sql = String.Format(
				"select {2} from {3} where {0}={1}",
				keyname, s, fieldlist, tablename);
			return GetRow(sql);
		}

		public DataRow Load(string tablename, string keyname, object keyvalue) {
			// Passing * selects every column.
			return Load(tablename, keyname, keyvalue, "*");
		}

		public void Delete(string tablename, string keyname, object keyvalue) {

			string s = SqlUtil.GetSQLValue(keyvalue);

			// Removes every row whose key column equals the formatted value.
			Exec(
			String.Format("delete from {0} where {1}={2}",
				tablename, keyname, s));
		}

		public void Delete(string tablename, Hashtable keyvaluelist) {
			// An empty Hashtable returns without issuing SQL, so no unconditional delete is run.
			if (keyvaluelist.Count == 0)
				return;

			string s;
			string keyandvalues = "";
			foreach (string key in keyvaluelist.Keys) {
				s = SqlUtil.GetSQLValue(keyvaluelist[key]);

                // The first pair starts the condition; each later pair is appended after an and.
                if (keyandvalues == "")
                {
                    keyandvalues = StrUtil.Link(keyandvalues, " ", key + "=" + s);
                }
                else {
                    keyandvalues = StrUtil.Link(keyandvalues, "　" + "and" + "　", key + "=" + s);
                }
			}

			Exec(String.Format("delete from {0} where {1} ", tablename, keyandvalues));
		}

		public void Update(string tablename, string keyname, object keyvalue,
			Hashtable valuelist) {
			// Builds the key condition and hands it to UpdateWhere together with the values.
			UpdateWhere(tablename, valuelist, " where " + keyname + "=" +
				SqlUtil.GetSQLValue(keyvalue));
		}

		public void UpdateWhere(string tablename, Hashtable valuelist, string subsql) {
			// Nothing is executed for an empty valuelist.
			if (valuelist.Count == 0)
				return;

			string s;
			string setvalues = "";
			foreach (string key in valuelist.Keys) {
				s = SqlUtil.GetSQLValue(valuelist[key]);
				setvalues = StrUtil.Link(setvalues, ",", key + "=" + s);
			}
			// A condition already beginning with where, in any case and without leading space, is
			// used as given; any other text gets where prepended.
			string whereSql = BaseUtil.VarToStr(subsql).ToLower().StartsWith("where") ?
				subsql : " where " + subsql;

			Exec(String.Format("update {0} set {1} {2}", tablename, setvalues, whereSql));
		}

		public bool FieldValueExists(string tablename, string fieldname,
			object fieldvalue) {
			string sql = "select count(*) from {0} where {1}={2} ";
			// count(*) comes back as an int, and any nonzero count means the value exists.
			return ((int)
				GetScalar(String.Format(sql, tablename, fieldname,
				SqlUtil.GetSQLValue(fieldvalue)))
				) != 0;
		}

		public bool FieldValueOtherRowExists(string tablename, string keyfield,
			object keyvalue, string fieldname, object fieldvalue) {
			// The arguments put fieldname=fieldvalue into {1}={2} and the key into {3}<>{4}, so
			// the count covers rows with the same field value but a different key, such as another
			// row already using a name.
			string sql = "select count(*) from {0} where {1}={2} and {3}<>{4} ";
			return ((int)
				GetScalar(String.Format(sql, tablename, fieldname, SqlUtil.GetSQLValue(fieldvalue),
				keyfield, SqlUtil.GetSQLValue(keyvalue)))) != 0;
		}

		/// <summary>
		/// 得到数据库实例，这是执行器，一个最简实现的工具
		/// </summary>
		public static DbOpr Instance {
			get {
				return _instance;
			}
		}
		/// <summary>
		/// Static initializers run in textual order, so this instance is built after the other
		/// static fields are initialised and the constructor's Kind assignment is not overwritten
		/// by the _kind initializer.
		/// </summary>
		private static DbOpr _instance = new DbOpr();
	}
}
