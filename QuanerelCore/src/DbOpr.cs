/*
 * Wraps ADO.NET access to either an Oracle or a SQL Server database, picked by a static kind
 * string that every instance shares. Callers add typed parameters to a shared command through the
 * AddXxx helpers, then run a stored procedure or text statement and read outputs back with
 * GetOutPValue. Most statements run over one connection per instance that is created and opened on
 * first use. For Oracle, the reader, text-statement and blob calls begin their own transaction
 * when no caller transaction is open, commit it on success and roll it back on failure. Procedure
 * calls given a Hashtable derive their parameter list from the server once per connection string
 * and procedure, cache it statically and give each command clones. The insert, update, delete and
 * lookup helpers build SQL text from names and SqlUtil.GetSQLValue output, then run it through
 * Exec or GetScalar.
 */
using System;
using System.Collections;
using System.Data.OracleClient;
using System.Data.SqlClient;
using System.Data;
using System.Data.Common;
using System.Web;
using System.Web.UI;
using Quanerel.Core;

namespace Quanerel.Core
{
	/// <summary>
	/// 数据库实例管理类,用于创建函数，只能使用finally函数。
	/// </summary>
	public class DbOpr
	{

		#region 构造函数
		/// <summary>
		/// One command object is kept per database kind for the whole life of the instance. The
		/// AddXxx helpers and the Exec, GetScalar, GetReader(string) and GetDateSet calls all work
		/// on whichever of the two Command returns. Parameters added to it therefore stay there
		/// until Exec or GetScalar clears them, ClearParameters is called, or RemoveParam drops a
		/// name that is being added again.
		/// </summary>
		private SqlCommand _sqlcmd=new SqlCommand();
		private OracleCommand _oracmd=new OracleCommand();
		#endregion 属性

		public IDbCommand Command	//一个独特的实现需要用到，你应该无法想像，IDbCommand是什么。
		{
			get
			{
				// The choice follows the static Kind at the moment of the call, so setting Kind
				// through any instance switches the command that every instance hands out; a kind
				// other than oracle or sqlserver yields null here.
				if(Kind.Equals("oracle")) return _oracmd;
				 else if(Kind.Equals("sqlserver"))return _sqlcmd;
				return null;
			}
		}
		/// <summary>
		/// Each text statement given to GetReader, Exec, GetScalar and GetTable is passed to
		/// Global.Debug under the SQL category before it runs.
		/// </summary>
		private void TraceSQL(string s)
		{
			Global.Debug("SQL",s);
		}
		#region ConnStr 连接字符串
		/// <summary>
		/// 连接字符串，不含Token
		/// </summary>
		public string ConnStr
		{
			get
			{
				// Holds the string given to the two-argument constructor, which the Connection
				// getter passes into the DataProviderConfig; the parameterless constructor leaves
				// it null.
				return _ConnStr;
			}
		}
		private string _ConnStr;
		public static string Kind
		{
			// Stored as given but always read back lowercased after BaseUtil.VarToStr, so a kind
			// of SqlServer or ORACLE still matches the sqlserver and oracle literals compared
			// throughout the class.
			get{ return BaseUtil.VarToStr(_kind).ToLower(); }
			set{ _kind = value;}
		}
		#endregion
		/// <summary>
		///公用方法, 复制参数,用别的连接的存取过程也可以用。
		/// </summary>
		/// <param name="originalParameters">原始参数存储区</param>
		/// <returns>新参数存储区</returns>
		private static IDbDataParameter[] CloneParameters(IDbDataParameter[] originalParameters)
		{
			// Copies every parameter into a new array of the provider's own parameter class,
			// keeping the order; for any other kind it returns null. DeriveParameters calls it on
			// each use, so the cached parameters are never added to a command themselves.
			IDbDataParameter[] clonedParameters = null;
			if(Kind=="oracle"){
				clonedParameters = new OracleParameter[originalParameters.Length];
				// The copy goes through ICloneable and a cast, so each element has to be of the
				// parameter class that matches the current kind.
				for (int i = 0, j = originalParameters.Length; i < j; i++)
					clonedParameters[i] = (OracleParameter)((ICloneable)originalParameters[i]).Clone();
			} else if(Kind=="sqlserver"){
				clonedParameters = new SqlParameter[originalParameters.Length];
				for (int i = 0, j = originalParameters.Length; i < j; i++)
					clonedParameters[i] = (SqlParameter)((ICloneable)originalParameters[i]).Clone();
			}
			return clonedParameters;
		}
		/// <summary>
		/// DeriveParameters方法,用别的连接的存取过程也可以用。
		/// </summary>
		/// <param name="cm">cm</param>
		private void DeriveParameters(IDbCommand cm)
		{
			// The cache key is the connection string, a colon and the procedure name, so one
			// procedure name on two databases gets two entries. Reading Connection here also
			// creates _InstProvider on first use, and the derivation below needs it.
			string kkk=Connection.ConnectionString+":"+cm.CommandText;

			// 检查缓冲
			IDbDataParameter[] cachedParameters = null;
			if(Kind=="oracle"){
				// The as cast gives null when the entry holds the other provider's array, which
				// sends the call down the derive path and overwrites the entry.
				cachedParameters=_ParamCache[kkk]as OracleParameter[];
			} else if(Kind=="sqlserver"){
				cachedParameters=_ParamCache[kkk]as SqlParameter[];
			}
			// 如果没有找到的话
			if(cachedParameters == null)
			{
				// 克隆数据库连接
				IDbCommand cmd = null;
				#region 取数据库连接
				// Derivation runs on a second, short-lived connection built from the provider's
				// connection string, so the instance's own connection and any transaction open on
				// it are left alone.
				OracleConnection oracleConn=null;
				SqlConnection sqlConn=null;
				// Any kind other than oracle opens a SQL Server connection here, while the derive
				// step below only acts for the two named kinds.
				if(Kind=="oracle"){
					oracleConn=new OracleConnection(_InstProvider.ConnectionString);
					cmd = oracleConn.CreateCommand();
					oracleConn.Open();
				} else {
					sqlConn=new SqlConnection(_InstProvider.ConnectionString);
					cmd = sqlConn.CreateCommand();
					sqlConn.Open();
				}
				#endregion

				// 查询并设置 存储过程名
				cmd.CommandText=cm.CommandText;
				// Deriving asks the server for the declared parameters of a stored procedure, so
				// the command type has to say so.
				cmd.CommandType=CommandType.StoredProcedure;

				try
				{
					// 生成参数集合
					if(Kind=="oracle"){
						// The derive call runs inside a transaction begun on the temporary
						// connection; it is never committed and ends with that connection.
						if(oracleConn!=null)cmd.Transaction=oracleConn.BeginTransaction();
						OracleCommandBuilder.DeriveParameters((OracleCommand)cmd);
					} else if(Kind=="sqlserver"){
						if(sqlConn!=null)cmd.Transaction=sqlConn.BeginTransaction();
						SqlCommandBuilder.DeriveParameters((SqlCommand)cmd);
					}
				}
				catch(Exception e)
				{
					throw e;
				}
				finally
				{
					// The temporary connection is closed whether derivation succeeded or threw,
					// for example on an unknown procedure name.
					if(Kind=="oracle"){
						if(oracleConn!=null)oracleConn.Close();
					} else{
						if(sqlConn!=null)sqlConn.Close();
					}
				}
				// 克隆数据库连接数组到下面
                if (Kind == "oracle")
                {
                    // The array is sized from the derived collection and typed to the provider, so
                    // the as cast on the next lookup of this key succeeds.
                    cachedParameters = new OracleParameter[cmd.Parameters.Count];
                }
                else if (Kind == "sqlserver")
                {
                    cachedParameters = new SqlParameter[cmd.Parameters.Count];
                }
				// The derived parameters themselves become the cache entry; later calls only
				// receive clones of them.
				cmd.Parameters.CopyTo(cachedParameters,0);

				// 保存到本地缓冲
				_ParamCache[kkk]=cachedParameters;
			}

			// 克隆数据库连接(真的需要)
			cachedParameters=CloneParameters(cachedParameters);

			// The clones are added to cm in derived order, return value and output parameters
			// included; GetReader then fills in their values.
			foreach(IDataParameter param in cachedParameters)
				cm.Parameters.Add(param);
		}

		/// <summary>
		/// Static and synchronized, so every instance on every thread shares one store of derived
		/// parameter arrays; entries are added and replaced but not removed.
		/// </summary>
		private static Hashtable _ParamCache = Hashtable.Synchronized(new Hashtable());
		/// <summary>
		/// 创建一个操作者实例，供数据库相关程序调用
		/// </summary>
		public DbOpr(){}
		/// <summary>
		/// 创建一个操作者实例，提供操作函数。
		/// </summary>
		/// <param name="connStr">连接字符串,如果提供的是Empty</param>
		/// <param name="kind">数据库类型</param>
		public DbOpr(string connStr,string kind)
		{
			// A null or empty kind is refused before anything is stored; a valid one overwrites
			// the static Kind for every instance, not just this one.
			if(!string.IsNullOrEmpty(kind))
			{
				Kind=kind;
				_ConnStr=connStr;
			}
			else
				throw(new NotImplementedException("配置文件未找到<add key=\"Kind\" value=\"SqlServer\"/>，无法连接数据库"));  
		}
		/// <summary>
		/// 去掉参数，复制过来的参数不能用。
		/// </summary>
		/// <param name="param"></param>
		private void RemoveParam(string param)
		{
			// Oracle names are kept without a leading colon and SQL Server names with a leading @,
			// so the name is put into that form before the lookup: UserId becomes @UserId on SQL
			// Server and :UserId becomes UserId on Oracle. An empty name makes Substring throw.
			if(Kind.Equals("oracle")){
				if(param.Substring(0,1)==":") param=param.Substring(1);
			} else if(Kind.Equals("sqlserver")){
				if(param.Substring(0,1)!="@") param="@"+param;
			}
			// Dropping an existing parameter of the same name lets an AddXxx helper be called
			// again for one name on the shared command without leaving two entries.
			if(Command.Parameters.IndexOf(param)>=0) Command.Parameters.RemoveAt(param); 
		}
		#region Provider 提供器
		/// <summary>
		/// 提供器m
		/// </summary>
		public static DataProvider Provider
		{
			get
			{
				// Static, and overwritten by the Connection getter each time any instance creates
				// its connection, so it holds the provider of the last instance to do so;
				// _InstProvider keeps this instance's own.
				return _Provider;
			}
			set
			{
				_Provider = value;
			}
		}
		private static DataProvider _Provider;
		private DataProvider _InstProvider;
		#endregion 属性
		#region Connection 连接器
		/// <summary>
		/// 连接器
		/// </summary>
		public IDbConnection Connection
		{
			get
			{
				// Provider and connection are built only on first access, from the static Kind and
				// this instance's _ConnStr as they are then; a later change of Kind does not
				// rebuild them.
				if(_ConnY==null)
				{
					_InstProvider=new DataProvider(new DataProviderConfig(Kind,_ConnStr));
					Provider=_InstProvider;
					_ConnY=_InstProvider.GetDbConnection();
					if(Kind.Equals("oracle"))
					{
						_ConnY=_ConnY as OracleConnection;
					}
					else if(Kind.Equals("sqlserver"))
					{
						_ConnY=_ConnY as SqlConnection;
					}
				}
				// Each read reopens a connection left Closed, such as after Clear, so callers
				// never open it themselves; a connection in any other state is returned as it is.
				if((_ConnY.State == ConnectionState.Closed))
					_ConnY.Open();
				return _ConnY;
			}
		}
		private IDbConnection _ConnY;

		#endregion 属性
		#region Da 数据对象
		/// <summary>
		/// 数据对象
		/// </summary>
		public DataAdapter Da
		{
			get
			{
				// Each read builds a new adapter around the current shared command, so the text,
				// transaction and parameters set before Fill are what it runs; for an unknown kind
				// it returns null.
				DataAdapter aDa=null;
				if(Kind.Equals("oracle"))
				{
					aDa=new OracleDataAdapter(Command as OracleCommand);
				}
				else if(Kind.Equals("sqlserver"))
				{
					aDa=new SqlDataAdapter(Command as SqlCommand);
				}
				return aDa;
			}
		}
		#endregion 属性
		#region Clear 清理该连接配置
		/// <summary>
		/// 清理该连接配置
		/// </summary>
		public void Clear()
		{
			// Only closes the connection and keeps the object, so the next Connection read opens
			// it again; parameters and the transaction field are left as they are.
			if(_ConnY!=null) _ConnY.Close();
		}
		#endregion Clear 函数
		#region AddIntP 添加整数输入参数
		///<summary>
		///添加整数输入参数
		///</summary>
		///<param name="paramName">输入参数在存储过程中的名</param>
		///<param name="paramValue">输入参数值</param>
		public void AddIntP(string paramName,int paramValue)
		{
			// RemoveParam normalizes its own copy of the name, so the same prefix rule is applied
			// again here before the Int32 or Int parameter is added.
			RemoveParam(paramName);
			if(Kind.Equals("oracle"))
			{
				if(paramName.Substring(0,1)==":"){ paramName=paramName.Substring(1);}
				((OracleCommand)Command).Parameters.Add(paramName,OracleType.Int32).Value=paramValue;
			}
			else if(Kind.Equals("sqlserver"))
			{
				if(paramName.Substring(0,1)!="@"){ paramName="@"+paramName;}
				((SqlCommand)Command).Parameters.Add(paramName,SqlDbType.Int).Value=paramValue;
			}

		}
		#endregion AddIntP 函数
		#region AddIntPOut 添加整数输出参数
		///<summary>
		///添加整数输出参数
		///</summary>
		///<param name="paramName">输出参数在存储过程中的名</param>
		public void AddIntPOut(string paramName)
		{
			// Output parameters are added without a value; after the command runs, GetOutPValue
			// reads what the procedure wrote into them.
			RemoveParam(paramName);
			if(Kind.Equals("oracle"))
			{
				if(paramName.Substring(0,1)==":"){ paramName=paramName.Substring(1);}
				((OracleCommand)Command).Parameters.Add(paramName,OracleType.Int32);
				((OracleCommand)Command).Parameters[paramName].Direction=ParameterDirection.Output;
			}
			else if(Kind.Equals("sqlserver"))
			{
				if(paramName.Substring(0,1)!="@"){ paramName="@"+paramName;}
				((SqlCommand)Command).Parameters.Add(paramName,SqlDbType.Int);
				((SqlCommand)Command).Parameters[paramName].Direction=ParameterDirection.Output;  
			}
		}
		#endregion  AddIntPOut函数
		#region AddStrP 添加文本输入参数
		///<summary>
		///添加字符串输入参数
		///</summary>
		///<param name="paramName">输入参数在存储过程中的名</param>
		///<param name="paramValue">输入参数值</param>
		public void AddStrP(string paramName,string paramValue)
		{
		
			RemoveParam(paramName);
			if(Kind.Equals("oracle"))
			{
				if(paramName.Substring(0,1)==":"){ paramName=paramName.Substring(1);}
				((OracleCommand)Command).Parameters.Add(paramName,OracleType.VarChar,4000).Value=paramValue;
			}
			else if(Kind.Equals("sqlserver"))
			{
				if(paramName.Substring(0,1)!="@"){ paramName="@"+paramName;}
                // On SQL Server a null string is sent as DBNull.Value; the Oracle branch passes
                // the value as given with a size of 4000.
                if (paramValue == null)
                    ((SqlCommand)Command).Parameters.Add(paramName, SqlDbType.VarChar).Value = DBNull.Value;
                else
                    ((SqlCommand)Command).Parameters.Add(paramName, SqlDbType.VarChar).Value = paramValue;
				
			}


		}
		#endregion  AddStrP函数
		#region AddStrPOut 添加文本输出参数
		///<summary>
		///添加字符串输出参数
		///</summary>
		///<param name="paramName">输出参数在存储过程中的名</param>
		public void AddStrPOut(string paramName)
		{
		
			// Output buffer sizes differ per provider: 30000 for the Oracle VarChar and 1000 for
			// the SQL Server VarChar.
			RemoveParam(paramName);
			if(Kind.Equals("oracle"))
			{
				if(paramName.Substring(0,1)==":"){ paramName=paramName.Substring(1);}
				((OracleCommand)Command).Parameters.Add(paramName,OracleType.VarChar,30000);
				((OracleCommand)Command).Parameters[paramName].Direction=ParameterDirection.Output;
			}
			else if(Kind.Equals("sqlserver"))
			{
				if(paramName.Substring(0,1)!="@"){ paramName="@"+paramName;}
				((SqlCommand)Command).Parameters.Add(paramName,SqlDbType.VarChar,1000);
				((SqlCommand)Command).Parameters[paramName].Direction=ParameterDirection.Output;  
			}


		}
		#endregion AddStrPOut函数
		#region AddXMLP 添加XML输入参数
		///<summary>
		///添加XML输入参数
		///</summary>
		///<param name="paramName">输入参数在存储过程中的名</param>
		///<param name="paramValue">输入参数值</param>
		public void AddXMLP(string paramName,string paramValue)
		{
		
			RemoveParam(paramName);
			if(Kind.Equals("oracle"))
			{
				if(paramName.Substring(0,1)==":"){ paramName=paramName.Substring(1);}
				((OracleCommand)Command).Parameters.Add(paramName,OracleType.VarChar).Value=paramValue;
			}
			else if(Kind.Equals("sqlserver"))
			{
				if(paramName.Substring(0,1)!="@"){ paramName="@"+paramName;}
                // A null value becomes DBNull.Value on SQL Server, where the type is Xml; on
                // Oracle the text goes as a VarChar.
                if (paramValue == null)
                    ((SqlCommand)Command).Parameters.Add(paramName, SqlDbType.Xml).Value = DBNull.Value;
                else
                    ((SqlCommand)Command).Parameters.Add(paramName, SqlDbType.Xml).Value = paramValue;
				
			}


		}
		#endregion AddXMLP函数
		#region AddXMLPOut 添加XML输出参数
		///<summary>
		///添加XML输出参数
		///</summary>
		///<param name="paramName">输出参数在存储过程中的名</param>
		public void AddXMLPOut(string paramName)
		{
		
			// Oracle receives a VarChar output with no size set, SQL Server an Xml output.
			RemoveParam(paramName);
			if(Kind.Equals("oracle"))
			{
				if(paramName.Substring(0,1)==":"){ paramName=paramName.Substring(1);}
				((OracleCommand)Command).Parameters.Add(paramName,OracleType.VarChar);
				((OracleCommand)Command).Parameters[paramName].Direction=ParameterDirection.Output;
			}
			else if(Kind.Equals("sqlserver"))
			{
				if(paramName.Substring(0,1)!="@"){ paramName="@"+paramName;}
				((SqlCommand)Command).Parameters.Add(paramName,SqlDbType.Xml);
				((SqlCommand)Command).Parameters[paramName].Direction=ParameterDirection.Output;  
			}


		}
		#endregion AddXMLPOut函数
		#region AddDateP 添加日期输入参数
		///<summary>
		///添加日期输入参数
		///</summary>
		///<param name="paramName">输入参数在存储过程中的名</param>
		///<param name="paramValue">输入参数值</param>
		public void AddDateP(string paramName,DateTime paramValue)
		{
			paramName=BaseUtil.VarToStr(paramName);
			RemoveParam(paramName);
			if(Kind.Equals("oracle"))
			{
				if(paramName.Substring(0,1)==":"){ paramName=paramName.Substring(1);}
				((OracleCommand)Command).Parameters.Add(paramName,OracleType.DateTime).Value=paramValue;
			}
			else if(Kind.Equals("sqlserver"))
			{
				// The DateTime goes unchanged to OracleType.DateTime or SqlDbType.DateTime.
				if(paramName.Substring(0,1)!="@"){ paramName="@"+paramName;}
				((SqlCommand)Command).Parameters.Add(paramName,SqlDbType.DateTime).Value=paramValue;
			}
				

		}
		#endregion  AddDateP函数
		#region AddDatePOut 添加日期输出参数
		///<summary>
		///添加日期输出参数
		///</summary>
		///<param name="paramName">输出参数在存储过程中的名</param>
		public void AddDatePOut(string paramName)
		{
			paramName=BaseUtil.VarToStr(paramName);
			RemoveParam(paramName);
			if(Kind.Equals("oracle"))
			{
				if(paramName.Substring(0,1)==":"){ paramName=paramName.Substring(1);}
				((OracleCommand)Command).Parameters.Add(paramName,OracleType.DateTime);
				((OracleCommand)Command).Parameters[paramName].Direction=ParameterDirection.Output;
			}
			else if(Kind.Equals("sqlserver"))
			{
				if(paramName.Substring(0,1)!="@"){ paramName="@"+paramName;}
				((SqlCommand)Command).Parameters.Add(paramName,SqlDbType.DateTime);
				((SqlCommand)Command).Parameters[paramName].Direction=ParameterDirection.Output;
			}


		}
		#endregion AddDatePOut函数
		#region GetOutPValue 获取输出参数
		///<summary>
		///获取输出参数
		///</summary>
		///<param name="paramName">参数名</param>
		public object GetOutPValue(string paramName)
		{
			// For Oracle the name is looked up as given, so it has to be the stored form without a
			// colon; for SQL Server a missing @ is added, so Total looks up @Total. A name not in
			// the collection makes the indexer throw, and the value means something only after the
			// command has run.
			paramName=BaseUtil.VarToStr(paramName);
			if(Kind.Equals("oracle"))
			{
				return ((OracleCommand)Command).Parameters[paramName].Value;
			}
			else
			{
				if(paramName.Substring(0,1)!="@")
				{
					paramName="@"+paramName;
				}
				return ((SqlCommand)Command).Parameters[paramName].Value;
			}


		}
		#endregion GetOutPValue函数
		#region AddBoolP 添加布尔输入参数
		///<summary>
		///添加布尔输入参数
		///</summary>
		///<param name="paramName">输入参数在存储过程中的名</param>
		///<param name="paramValue">输入参数值</param>
		public void AddBoolP(string paramName,bool paramValue)
		{
			RemoveParam(paramName);
			if(Kind.Equals("oracle"))
			{
				if(paramName.Substring(0,1)==":"){ paramName=paramName.Substring(1);}
				// Oracle gets the flag as an integer, 1 for true and 0 for false, with the type
				// left to OracleParameter; SQL Server gets a Bit.
				OracleParameter aParam=new OracleParameter(paramName,paramValue?1:0);
				((OracleCommand)Command).Parameters.Add(aParam);
			}
			else if(Kind.Equals("sqlserver"))
			{
				if(paramName.Substring(0,1)!="@"){ paramName="@"+paramName;}
				((SqlCommand)Command).Parameters.Add(paramName,SqlDbType.Bit).Value=paramValue;
			}

		}
		#endregion  AddBoolP函数
		#region AddFloatP 添加小数输入参数
		///<summary>
		///添加小数输入参数
		///</summary>
		///<param name="paramName">输入参数在存储过程中的名</param>
		///<param name="paramValue">输入参数值</param>
		public void AddFloatP(string paramName,double paramValue)
		{
		
			RemoveParam(paramName);
			if(Kind.Equals("oracle"))
			{
				if(paramName.Substring(0,1)==":"){ paramName=paramName.Substring(1);}
				((OracleCommand)Command).Parameters.Add(paramName,OracleType.Double).Value=paramValue;
			}
			else if(Kind.Equals("sqlserver"))
			{
				// The double goes to SQL Server as a Decimal parameter and to Oracle as a Double.
				if(paramName.Substring(0,1)!="@"){ paramName="@"+paramName;}
				((SqlCommand)Command).Parameters.Add(paramName,SqlDbType.Decimal).Value=paramValue;
			}


		}
		#endregion AddFloatP
		#region AddFloatPOut 添加小数输出参数
		///<summary>
		///添加小数输出参数
		///</summary>
		///<param name="paramName">输出参数在存储过程中的名</param>
		public void AddFloatPOut(string paramName, byte scale = 4)
		{
		
			// scale sets the decimal places of the SQL Server Decimal output, 4 by default; the
			// Oracle Double output takes no scale.
			paramName=BaseUtil.VarToStr(paramName);
			RemoveParam(paramName);
			if(Kind.Equals("oracle"))
			{
				if(paramName.Substring(0,1)==":"){ paramName=paramName.Substring(1);}
				((OracleCommand)Command).Parameters.Add(paramName,OracleType.Double);
				((OracleCommand)Command).Parameters[paramName].Direction=ParameterDirection.Output;
			}
			else if(Kind.Equals("sqlserver"))
			{
                if (paramName.Substring(0, 1) != "@") { paramName = "@" + paramName; }
				((SqlCommand)Command).Parameters.Add(paramName,SqlDbType.Decimal);
				((SqlCommand)Command).Parameters[paramName].Direction=ParameterDirection.Output;
                ((SqlCommand)Command).Parameters[paramName].Scale = scale;
			}


		}
        #endregion AddFloatPOut函数
        #region AddPBlob 添加BLOB字段
        ///<summary>
        ///添加PBlob
        ///</summary>
        ///<param name="paramName">输入参数在存储过程中的名</param>
        ///<param name="paramValue">输入参数值</param>
        public void AddPBlob(string paramName, byte[] paramValue)
        {
            // Binary input goes as LongRaw on Oracle and as Image on SQL Server.
            RemoveParam(paramName);
            if (Kind.Equals("oracle"))
            {
                if (paramName.Substring(0, 1) == ":") { paramName = paramName.Substring(1); }
                ((OracleCommand)Command).Parameters.Add(paramName, OracleType.LongRaw).Value = paramValue;
            }
            else if (Kind.Equals("sqlserver"))
            {
                if (paramName.Substring(0, 1) != "@") { paramName = "@" + paramName; }
                ((SqlCommand)Command).Parameters.Add(paramName, SqlDbType.Image).Value = paramValue;
            }
        }
        #endregion  AddPBlob函数
        #region AddPBlobOut 添加Blob输出参数
        ///<summary>
        ///添加Blob输出参数
        ///</summary>
        ///<param name="paramName">输出参数在存储过程中的名</param>
        public void AddPBlobOut(string paramName)
        {
            // Only Oracle gets a Raw output; on SQL Server the call removes any parameter of that
            // name and adds nothing.
            paramName = BaseUtil.VarToStr(paramName);
            RemoveParam(paramName);
            if (Kind.Equals("oracle"))
            {
                if (paramName.Substring(0, 1) == ":") { paramName = paramName.Substring(1); }
                ((OracleCommand)Command).Parameters.Add(paramName, OracleType.Raw);
                ((OracleCommand)Command).Parameters[paramName].Direction = ParameterDirection.Output;
            }
        }
        #endregion AddPBlobOut函数

        #region AddCursorPOut 添加光标输出参数
        ///<summary>
        ///添加光标输出参数，Oracle支持，Sqlserver不支持
        ///</summary>
        ///<param name="paramName">输出参数在存储过程中的名</param>
        /// <example>
        /** 格式：
         * Create procedure 存储过程名
         * (
         *   参数[ Cursor ]OUT 变量名
         * )
         * As
         * 
         * 
         */
        public void AddCursorPOut(string paramName)
        {
            // As with the blob output, SQL Server gets nothing added. The cursor lets an Oracle
            // procedure return rows, which GetDateSetByOracle fills into a DataSet.
            paramName = BaseUtil.VarToStr(paramName);
            RemoveParam(paramName);
            if (Kind.Equals("oracle"))
            {
                if (paramName.Substring(0, 1) == ":") { paramName = paramName.Substring(1); }
                ((OracleCommand)Command).Parameters.Add(paramName, OracleType.Cursor);
                ((OracleCommand)Command).Parameters[paramName].Direction = ParameterDirection.Output;
            }
        }
        #endregion  AddCursorPOut函数
        #region GetDateSetByOracle 获取数据集合
        ///<summary>
        ///获取数据集合，oracle的CURSOR产生
        ///</summary>
        ///<param name="procName">存储过程名</param>
        public DataSet GetDateSetByOracle(string procName)
        {
            // Needs Kind oracle since the shared command is cast to OracleCommand; it runs on this
            // instance's connection with any transaction from BeginTrans, and each returned cursor
            // becomes a table of aDs.
            Command.CommandText = procName;
            Command.CommandType = CommandType.StoredProcedure;
            Command.Connection = Connection;
            Command.Transaction = _ActiveTrans;
            DataSet aDs = new DataSet();
            OracleDataAdapter aDa = new OracleDataAdapter((OracleCommand)Command);
            // Parameters are not cleared after Fill, so the shared command still carries them into
            // the next call unless they are removed.
            aDa.Fill(aDs);
            aDa.Dispose();
            return aDs;
        }
        #endregion

        #region GetDateSet 获取数据集合
        ///<summary>
        ///获取数据集合
        ///</summary>
        ///<param name="procName">存储过程名</param>
        public DataSet GetDateSet(string procName)
        {
            // Same steps as the Oracle version but cast to SqlCommand, so it needs Kind sqlserver;
            // each result set of the procedure becomes a table.
            Command.CommandText = procName;
            Command.CommandType = CommandType.StoredProcedure;
            Command.Connection = Connection;
            Command.Transaction = _ActiveTrans;
            DataSet aDs = new DataSet();
            SqlDataAdapter aDa = new SqlDataAdapter((SqlCommand)Command);
            aDa.Fill(aDs);
            aDa.Dispose();
            return aDs;
        }
        #endregion

        #region GetDateSetBySql 获取数据集合
        ///<summary>
        ///获取数据集合
        ///</summary>
        ///<param name="procName">存储过程名</param>
        public DataSet GetDateSetBySql(string procName)
        {
            try
            {
                // The steps match GetDateSet; only the handling of a failure below differs.
                Command.CommandText = procName;
                Command.CommandType = CommandType.StoredProcedure;
                Command.Connection = Connection;
                Command.Transaction = _ActiveTrans;
                DataSet aDs = new DataSet();
                SqlDataAdapter aDa = new SqlDataAdapter((SqlCommand)Command);
                aDa.Fill(aDs);
                aDa.Dispose();
                return aDs;
            }
            catch
            {
                // The output parameters are read after a call that succeeds; a failed call leaves
                // none on the shared command for the next one.
                Command.Parameters.Clear();
                throw;
            }
        }
        #endregion AddDatePOut函数
        #region GetDateSetByText 获取数据集合
        ///<summary>
        ///获取数据集合
        ///</summary>
        ///<param name="procName">存储过程名</param>
        public DataSet GetDateSetByText(string sql)
        {
            // Runs sql as text on SQL Server with the same connection and transaction handling;
            // parameters already on the shared command go along with it.
            Command.CommandText = sql;
            Command.CommandType = CommandType.Text;
            Command.Connection = Connection;
            Command.Transaction = _ActiveTrans;
            DataSet aDs = new DataSet();
            SqlDataAdapter aDa = new SqlDataAdapter((SqlCommand)Command);
            aDa.Fill(aDs);
            aDa.Dispose();
            return aDs;
        }
        #endregion AddDatePOut函数
        #region ExecByOracle 执行OracleCommand方式执行，OracleCommand的SQL的命令参数最大个数为2100
        ///<summary>
        ///以Oracle Command方式执行，OracleCommand的SQL的命令参数最大个数为2100
        ///</summary>
        ///<param name="procName">过程名称</param>
        public int ExecByOracle(string procName)
        {
            // Nothing in the body is tied to Oracle: it runs the procedure on whichever command
            // Kind selects and returns the ExecuteNonQuery count, leaving the parameters in place
            // for GetOutPValue.
            Command.CommandText = BaseUtil.VarToStr(procName);
            Command.CommandType = CommandType.StoredProcedure;
            Command.Connection = Connection;
            Command.Transaction = _ActiveTrans;
            return Command.ExecuteNonQuery();
        }
        #endregion ExecByOracle 函数
        #region ClearParameters 清除输入参数
        ///<summary>
        ///清除输入参数
        ///</summary>
        public void ClearParameters()
        {
            // Clears only the command of the current kind; the other kind's command keeps its
            // parameters.
            Command.Parameters.Clear();
        }
        #endregion
        #region BeginTrans
        /// <summary>
        /// 交易开始
        /// </summary>
        public void BeginTrans()
        {
            // Begins a transaction on this instance's connection and replaces whatever
            // _ActiveTrans held, without committing or rolling back the earlier one.
            _ActiveTrans = Connection.BeginTransaction();
        }
        /// <summary>
        /// Every execute method sets its command's Transaction from this field, so after BeginTrans
        /// all later calls run inside it; CommitTrans and RollBackTrans do not reset it.
        /// </summary>
        private IDbTransaction _ActiveTrans;
        /// <summary>
        /// Oracle runs each call in a transaction of its own, unless the caller's one is open.
        /// </summary>
        private bool BeginOwnTrans()
        {
            // A transaction whose Connection is null counts as finished, as after a commit or
            // rollback, so after CommitTrans the next Oracle call starts a new one of its own. For
            // SQL Server this is always false, and statements run outside any transaction unless
            // BeginTrans was called.
            bool ownTrans = Kind == "oracle" && (_ActiveTrans == null || _ActiveTrans.Connection == null);
            if (ownTrans)
            {
                // BeginTrans stores the new transaction in _ActiveTrans, which is how the caller's
                // next Transaction assignment picks it up.
                BeginTrans();
            }
            return ownTrans;
        }
        /// <summary>
        /// A statement that fails rolls back the call's own transaction, so none is left open.
        /// </summary>
        private T RunInOwnTrans<T>(bool ownTrans, Func<T> run)
        {
            try
            {
                // Only a failing run is handled here; the commit after success is left to the
                // caller, which checks ownTrans again.
                return run();
            }
            catch
            {
                // A transaction the caller began is not rolled back here; the exception passes on
                // and the caller decides.
                if (ownTrans)
                {
                    RollBackTrans();
                }
                throw;
            }
        }
        #endregion
        #region CommitTrans
        /// <summary>
        /// 交易提交
        /// </summary>
        public void CommitTrans()
        {
            // Both do nothing without a transaction; the field stays set afterwards, and
            // BeginOwnTrans tells it is finished from its null Connection.
            if (_ActiveTrans != null)
                _ActiveTrans.Commit();
        }
        #endregion
        #region RollBackTrans
        /// <summary>
        /// 交易回滚
        /// </summary>
        public void RollBackTrans()
        {
            if (_ActiveTrans != null)
                _ActiveTrans.Rollback();

        }
        #endregion
        #region GetReader

        public IDataReader GetReader(string aSQL)
        {
            TraceSQL(aSQL);
            // The own transaction is begun before the command's Transaction is set from
            // _ActiveTrans; in the other order the command would carry the earlier, finished
            // transaction.
            bool ownTrans = BeginOwnTrans();

            Command.CommandType = CommandType.Text;
            Command.Connection = Connection;
            Command.CommandText = aSQL;
            Command.Transaction = _ActiveTrans;
            // On failure RunInOwnTrans rolls back and rethrows, so the commit below runs only
            // after the reader has opened; the reader is returned open and the caller has to close
            // it.
            IDataReader aReader = RunInOwnTrans(ownTrans, () => Command.ExecuteReader());
            if (ownTrans)
            {
                CommitTrans();
            }

            return aReader;   
        }
        /// <summary>
        /// Throws when _SqlChecker.CheckStoedProc reports a match on the parameter table; GetTable
        /// and GetDataSet call it before any procedure call that takes a Hashtable.
        /// </summary>
        private void CheckParams(Hashtable ps)
        {
            if (_SqlChecker.CheckStoedProc(ps))
                throw (new Exception("条件输入存在攻击性关键字！"));
        }
        private SqlChecker _SqlChecker = new SqlChecker();
        internal object GetParamValue(Hashtable ps, string paramname)
        {
            if (paramname.Substring(0, 1) == "@") paramname = paramname.Substring(1);
            if (paramname.Substring(0, 1) == ":") paramname = paramname.Substring(1);
            object aValue = null;
            foreach (string akey in ps.Keys)
            {
                if (StrUtil.SameText(akey, paramname))
                {
                    aValue = ps[akey];
                    break;
                }
            }
            if(aValue == null)
                aValue = DBNull.Value;
        
            return aValue;
        }

        public IDataReader GetReader(Hashtable h, string procname)
        {
            // A fresh command on the instance connection is used instead of the shared one, so
            // parameters added through the AddXxx helpers take no part in this call.
            IDbCommand querycmd = Connection.CreateCommand();

            querycmd.CommandText = procname;
            querycmd.CommandType = CommandType.StoredProcedure;
            bool ownTrans = BeginOwnTrans();
            querycmd.Transaction = _ActiveTrans;
            // The cast only picks the provider class; DeriveParameters takes its branch from Kind
            // either way.
            if (Kind == "oracle")
            {
                DeriveParameters(querycmd as OracleCommand);
            }
            else if (Kind == "sqlserver")
            {
                DeriveParameters(querycmd as SqlCommand);
            }
            // Input parameters take their values from h by name; outputs, input-output parameters
            // and return values are sent as DBNull, so an input-output parameter never gets a
            // value from h.
            foreach (IDbDataParameter aparam in querycmd.Parameters)
            {
                if (aparam.Direction == ParameterDirection.Input)
                {
                    aparam.Value = GetParamValue(h, aparam.ParameterName);
                }
                else
                {
                    aparam.Value = DBNull.Value;
                }
            }

            IDataReader aReader = RunInOwnTrans(ownTrans, () => querycmd.ExecuteReader());
            if (ownTrans)
            {
                // The commit goes through the command's own transaction, which is the one
                // BeginOwnTrans just began.
                if (querycmd.Transaction != null)
                {
                    querycmd.Transaction.Commit();
                }
            }
            // The reader stays open; GetDataSet closes it in its finally block, and other callers
            // close it themselves.
            return aReader;
        }
        
        #endregion
        /// <summary>
        /// 任何操作执行语句，返回影响行数
        /// </summary>
        /// <param name="IDataReader">返回值</param>
        /// <param name="aSQL">Sql操作语句</param>
        /// <returns></returns>
        #region Exec 执行无返回sql
        public int Exec(string sqlStr)
        {
            TraceSQL(sqlStr);
            bool ownTrans = BeginOwnTrans();
            Command.CommandType = CommandType.Text;
            Command.Connection = Connection;
            Command.CommandText = sqlStr;
            Command.Transaction = _ActiveTrans;
            // Any parameters already on the shared command are sent with the statement.
            int i = RunInOwnTrans(ownTrans, () => Command.ExecuteNonQuery());
            // Clearing afterwards lets Insert, Update and Delete call Exec again and again without
            // parameters from earlier calls; a failure skips the clear because RunInOwnTrans
            // rethrows first.
            Command.Parameters.Clear();
            if (ownTrans)
            {
                CommitTrans();
            }
            return i;
        }
        #endregion
        /// <summary>
        /// 用SQL返回第一个数据值
        /// </summary>
        /// <param name="SelectSQL">SQL</param>
        /// <returns>Object 数据对象</returns>
        #region GetScalar 返回第一个数据值
        public object GetScalar(string sqlStr)
        {
            TraceSQL(sqlStr);
            bool ownTrans = BeginOwnTrans();
            Command.CommandType = CommandType.Text;
            Command.CommandText = sqlStr;
            Command.Connection = Connection;
            Command.Transaction = _ActiveTrans;
            // ExecuteScalar gives the first column of the first row; FieldValueExists,
            // InsertAutoInc and others convert it with Convert.ToInt32.
            object u = RunInOwnTrans(ownTrans, () => Command.ExecuteScalar());
            Command.Parameters.Clear();
            if (ownTrans)
            {
                CommitTrans();
            }
            return u;
        }
        #endregion
        /// <summary>
        /// 用SQL字符串全取结果集的第一行
        /// </summary>
        /// <param name="sqlStr"></param>
        /// <returns></returns>
        #region GetRow 返回第一个数据行
        public DataRow GetRow(string sqlStr)
        {
            // GetRow and GetRows both go through GetReader(string), so each is traced and, on
            // Oracle, runs in its own transaction when none is open.
            return DbUtil.ConvertRow(GetReader(sqlStr));
        }
        #endregion
        #region GetRows 返回数据集数组
        /// <summary>
        /// 用SQL字符串全取结果集的多行
        /// </summary>
        /// <param name="sqlStr"></param>
        /// <returns></returns>
        public DataRow[] GetRows(string sqlStr)
        {
            return DbUtil.ConvertRows(GetReader(sqlStr));
        }
        #endregion
        /// <summary>
        /// 用SQL语句取回结果集中第一行数据集。
        /// </summary>
        /// <param name="SelectSQL"></param>
        /// <returns></returns>
        #region GetTable 返回第一个数据表
        public DataTable GetTable(string aSQL)
        {
            TraceSQL(aSQL);
            // Starting with an empty table means a statement that yields no result set returns an
            // empty DataTable rather than null.
            DataTable returnv = new DataTable();
            bool ownTrans = BeginOwnTrans();
            Command.CommandType = CommandType.Text;
            Command.Connection = Connection;
            Command.Transaction = _ActiveTrans;
            Command.CommandText = aSQL;
            DataSet tabSet = new DataSet();
            // Da is read only after the command is fully set up, because each read wraps the
            // command as it is at that moment.
            RunInOwnTrans(ownTrans, () => Da.Fill(tabSet));
            if (tabSet.Tables.Count > 0)
            {
                returnv = tabSet.Tables[0];
                // A DataTable can belong to only one DataSet, so it is taken out of tabSet before
                // being returned and the caller can add it to another set; its name is then
                // blanked.
                tabSet.Tables.Remove(returnv);
            }
            returnv.TableName = "";
            Command.Parameters.Clear();
            if (ownTrans)
            {
                CommitTrans();
            }
            return returnv;
        }
        /// <summary>
        /// 用SQL存储过程，返回，返回第一个存储返回的数据集数据表
        /// </summary>
        /// <param name="procParams"></param>
        /// <param name="procName"></param>
        /// <returns></returns>
        public DataTable GetTable(Hashtable procParams, string procName)
        {
            // The parameter table is checked first, so rejected input throws before any connection
            // or derivation work starts.
            CheckParams(procParams);
            return DbUtil.ConvertTable(GetReader(procParams, procName));
        }
        #endregion
        /// <summary>
        /// 用SQL存储过程，返回，返回第一个存储返回的数据集
        /// </summary>
        /// <param name="procParams"></param>
        /// <param name="procName"></param>
        /// <returns></returns>
        #region GetDataSet 返回数据集
        public DataSet GetDataSet(Hashtable procParams, string procName)
        {
            CheckParams(procParams);
            DataSet ds = new DataSet();
            IDataReader aReader = GetReader(procParams, procName);
            try
            {
                // The first result set is read unconditionally, then NextResult moves to each
                // further one, giving one table per set in order; the reader is closed even if a
                // conversion throws.
                ds.Tables.Add(DbUtil.ConvertTableFromReader(aReader));
                while (aReader.NextResult())
                {
                    ds.Tables.Add(DbUtil.ConvertTableFromReader(aReader));
                }
            }
            finally
            {
                aReader.Close();
            }
            return ds;
        }
        #endregion
        #region SaveBlob 存入Blob
        /// <summary>
        /// 将Blob存入数据库
        /// </summary>
        /// <param name="tablename"></param>
        /// <param name="blobfield"></param>
        /// <param name="keyfield"></param>
        /// <param name="keyvalue"></param>
        /// <param name="bytes"></param>
        public void SaveBlob(string tablename, string blobfield, string keyfield, object keyvalue, Byte[] bytes)
        {
            // A fresh command from the connection is used, so the shared command's parameters are
            // untouched.
            IDbCommand aCmd = Connection.CreateCommand();
            IDataParameter aParam = null;
            if (Kind == "oracle")
            {
                aParam = new OracleParameter();
                ((OracleParameter)aParam).OracleType = OracleType.LongRaw;
            }
            else if (Kind == "sqlserver")
            {
                aParam = new SqlParameter();
                ((SqlParameter)aParam).SqlDbType = SqlDbType.Image;
            }
            if (aParam != null)
            {
                // An Oracle placeholder is a colon before a bare name and a SQL Server one an @
                // name, so the parameter is named to match the placeholder written below.
                aParam.ParameterName = Kind == "oracle" ? "BlobData" : "@BlobData";
                aParam.Value = bytes;
                aParam.Direction = ParameterDirection.Input;
                aCmd.Parameters.Add(aParam);
                string strSql = "update {0} set {1}= {4} where {2}={3}";
                // The slots fill as table, column, key column, key value and placeholder: table
                // Doc, column Body, key Id and value 5 on SQL Server give update Doc set Body=
                // @BlobData where Id= followed by SqlUtil.GetSQLValue(5); only the bytes travel as
                // a parameter.
                strSql = string.Format(strSql, tablename, blobfield, keyfield, SqlUtil.GetSQLValue(keyvalue), (Kind == "oracle" ? ":" : "") + aParam.ParameterName);
                aCmd.CommandText = strSql;
            }
            bool ownTrans = BeginOwnTrans();
            aCmd.Transaction = _ActiveTrans;
            RunInOwnTrans(ownTrans, () => aCmd.ExecuteNonQuery());

            if (ownTrans)
            {
                // Reached only on success; a failure was already rolled back inside RunInOwnTrans.
                aCmd.Transaction.Commit();
            }
        }
        /// <summary>
        /// 将Blob存入数据库
        /// </summary>
        /// <param name="tablename"></param>
        /// <param name="blobfield"></param>
        /// <param name="keyfield"></param>
        /// <param name="keyvalue"></param>
        /// <param name="bytes"></param>
        public void SaveBlob(string tablename, string blobfield, Hashtable key_value, Byte[] bytes)
        {
            IDbCommand aCmd = Connection.CreateCommand();
            IDataParameter aParam = null;
            if (Kind == "oracle")
            {
                aParam = new OracleParameter();
                ((OracleParameter)aParam).OracleType = OracleType.LongRaw;
            }
            else if (Kind == "sqlserver")
            {
                aParam = new SqlParameter();
                ((SqlParameter)aParam).SqlDbType = SqlDbType.Image;                
            }
            if (aParam != null)
            {
                aParam.ParameterName = "@BlobData";
                aParam.Value = bytes;
                aParam.Direction = ParameterDirection.Input;
                aCmd.Parameters.Add(aParam);                
                // Starting the where clause with 1=1 lets each key append and key=value in the
                // same way; with an empty key table only 1=1 remains and every row of the table is
                // updated.
                string strSql = "update {0} set {1}= {2} where 1=1 ";
                IEnumerator it =  key_value.Keys.GetEnumerator();
                while (it.MoveNext())
                {
                    strSql += " and " + it.Current.ToString() + "=" + SqlUtil.GetSQLValue(key_value[it.Current]);
                }
                
                // The name starts as @BlobData for both kinds and becomes the bare form for Oracle
                // here, before the placeholder is written into the text.
                if (Kind == "oracle") aParam.ParameterName = "BlobData";
                // Trim removes the trailing space left after 1=1 when the key table is empty.
                strSql = string.Format(strSql, tablename, blobfield, (Kind == "oracle" ? ":" : "") + aParam.ParameterName).Trim();
                aCmd.CommandText = strSql;
            }
            bool ownTrans = BeginOwnTrans();
            aCmd.Transaction = _ActiveTrans;
            RunInOwnTrans(ownTrans, () => aCmd.ExecuteNonQuery());

            if (ownTrans)
            {
                aCmd.Transaction.Commit();
            }
        }
        #endregion
        #region LoadText 取回字符数据库,用于文本等类型
        /// <summary>
        /// 取回文本数据，用于文本等类型
        /// </summary>
        /// <param name="tablename"></param>
        /// <param name="textfield"></param>
        /// <param name="keyfield"></param>
        /// <param name="keyvalue"></param>
        /// <returns></returns>
        public string LoadText(string tablename, string textfield, string keyfield, object keyvalue)
        {
            string strSql = "select {0} from {1} where {2}={3}";
            strSql = string.Format(strSql, textfield, tablename, keyfield, SqlUtil.GetSQLValue(keyvalue));
            // The scalar passes through BaseUtil.VarToStr, so the caller gets a string.
            return BaseUtil.VarToStr((GetScalar(strSql)));
        }
        public void SaveText(string tablename, string textfield, string keyfield, object keyvalue, string text)
        {
            // Stores the text through Update with a value table holding the single column
            // textfield.
            Hashtable aHs = new Hashtable();
            aHs[textfield] = text;
            Update(tablename, keyfield, keyvalue, aHs);
        }
        #endregion
        #region Insert 插入数据库
        ///<summary>
        ///加提数据库
        ///</summary>
        ///<param name="hValue">数据库记录值</param>
        public void Insert(string tablename, Hashtable valuelist)
        {
            // An empty value table returns at once and runs nothing.
            if (valuelist.Count == 0) return;
            string val;
            string aname = "";
            string avalue = "";
            // Names and values are appended in one loop, so the nth column and the nth value come
            // from the same key; each value is turned into SQL text by SqlUtil.GetSQLValue, so the
            // statement carries literals rather than parameters.
            foreach (string key in valuelist.Keys)
            {
                val = SqlUtil.GetSQLValue(valuelist[key]);
                aname = StrUtil.Link(aname, ",", key);
                avalue = StrUtil.Link(avalue, ",", val);
            }
            Exec(string.Format("insert into {0} ({1}) values ({2}) ", tablename, aname, avalue));

        }
        #endregion

        /// <summary>
        /// 执行Insert并返回插入的索引值
        /// </summary>
        /// <param name="tablename"></param>
        /// <param name="valuelist"></param>
        /// <returns></returns>
        public int InsertAutoInc(string tablename, Hashtable valuelist)
        {
            Insert(tablename, valuelist);
            // @@IDENTITY is a SQL Server session value, and Insert and this query share this
            // instance's connection, so it sees the identity from that insert. Convert.ToInt32
            // turns a null result into 0 and throws on DBNull.
            return Convert.ToInt32(GetScalar("select @@IDENTITY"));
        }


        #region InsertWithSequence 插入数据库，并使用sequencefield正序列填充sequencename字段
        ///<summary>
        /// 插入数据库，并使用sequence.nextval填充该字段
        ///</summary>
        ///<param name="hValue">数据库记录值</param>
        public void InsertWithSequence(string tablename, Hashtable valuelist, string sequencefield,string sequencename)
        {
            if (valuelist.Count == 0) return;
            string val;
            string aname = "";
            string avalue = "";
            foreach (string key in valuelist.Keys)
            {
                // The key equal to sequencefield, compared in lower case, gets
                // sequencename.nextval in place of its value, so the value stored for it is
                // ignored; with sequencefield ID, sequencename SEQ_DOC and key id, SEQ_DOC.nextval
                // lands in the values list. Without that key no sequence value is inserted.
                if (BaseUtil.VarToStr(key).ToLower() == BaseUtil.VarToStr(sequencefield).ToLower())
                {
                    aname = StrUtil.Link(aname, ",", key);
                    avalue = StrUtil.Link(avalue, ",", BaseUtil.VarToStr(sequencename) + ".nextval");
                }
                else
                {
                    val = SqlUtil.GetSQLValue(valuelist[key]);
                    aname = StrUtil.Link(aname, ",", key);
                    avalue = StrUtil.Link(avalue, ",", val);
                }
            }
            Exec(string.Format("insert into {0} ({1}) values ({2}) ", tablename, aname, avalue));
        }
        #endregion
        #region InsertWithSequence 插入数据库，并使用sequencefield正序列填充sequencename字段
        ///<summary>
        ///插入数据库，并使用sequence.nextval填充该字段, 并返回sequence的当前值
        ///</summary>
        ///<param name="hValue">数据库记录值</param>
        public int InsertIncWithSequence(string tablename, Hashtable valuelist, string sequencefield,string sequencename)
        {
            InsertWithSequence(tablename, valuelist, sequencefield, sequencename);
            // Currval returns what the preceding nextval produced in the same Oracle session,
            // which holds because both statements run over this instance's connection.
            return Convert.ToInt32(GetScalar(string.Format("select {0}.Currval from dual",sequencename)));
        }
        #endregion
        #region Load 毒取单行数据库记录
        ///<summary>
        /// 从数据库读取一行
        ///</summary>
        ///<param name="key_number">记录键值</param>
        public DataRow Load(string tablename, string keyname, object keyvalue, string fieldlist)
        {
            // Slots 2 and 3 come first in the select, so the arguments run key name, key value,
            // field list, table: Load of Doc, Id, 5 and Name selects Name from Doc where Id equals
            // GetSQLValue(5).
            string strSql = string.Format("select {2} from {3} where {0}={1}", keyname, SqlUtil.GetSQLValue(keyvalue),fieldlist,tablename);
            return GetRow(strSql);


        }
        public DataRow Load(string tablename, string keyname, object keyvalue)
        {
            // The three-argument form selects every column.
            return this.Load(tablename, keyname, keyvalue, "*");
        }
        #endregion
        #region Delete 删除数据库记录
        ///<summary>
        /// 从数据库删除一行
        ///</summary>
        ///<param name="key_number">记录键值</param>
        public void Delete(string tablename, string keyname, object keyvalue)
        {
            Exec(string.Format("delete from {0} where {1}={2}", tablename, keyname, SqlUtil.GetSQLValue(keyvalue)));
        }
        public void Delete(string tablename, Hashtable keyvaluelist)
        {
            // An empty key table returns at once, so a delete without conditions is never built
            // here.
            if (keyvaluelist.Count == 0) return;
            string val;
            string kvpair = "";
            foreach (string key in keyvaluelist.Keys)
            {
                val = SqlUtil.GetSQLValue(keyvaluelist[key]);
                // The first pair starts the condition and each later pair is joined to it by an
                // and separator, in Hashtable enumeration order.
                if (kvpair=="")
                    kvpair = StrUtil.Link(kvpair, " ", key + "=" + val);
                else
                    kvpair = StrUtil.Link(kvpair, "　and　", key + "=" + val);
            }
            Exec(string.Format("delete from {0} where {1} ", tablename, kvpair));
        }
        #endregion
        #region Update 更新数据库
        ///<summary>
        ///更新数据库
        ///</summary>
        ///<param name="hValue">数据库记录值</param>
        ///<param name="key_number">记录键值</param>
        public void Update(string tablename, string keyname, object keyvalue, Hashtable valuelist)
        {
            // Builds the where clause from a single key and hands the rest to UpdateWhere.
            UpdateWhere(tablename, valuelist, " where " + keyname + "=" + SqlUtil.GetSQLValue(keyvalue));
        }
        #endregion
        #region UpdateWhere 用辅助sql进行覆盖更新
        /// <summary>
        /// subsql is appended after the set list as given, so it has to carry its own where
        /// keyword; an empty one updates every row. An empty value table returns without running
        /// anything.
        /// </summary>
        public void UpdateWhere(string tablename, Hashtable valuelist, string subsql)
        {
            if (valuelist.Count == 0) return;
            string val;
            string avalue = "";
            foreach (string key in valuelist.Keys)
            {
                val = SqlUtil.GetSQLValue(valuelist[key]);
                avalue = StrUtil.Link(avalue, ",", key + "=" + val);
            }
            Exec(string.Format("update {0} set {1} {2}", tablename, avalue, subsql));
        }
        #endregion
        #region 存在检查
        /// <summary>
        /// 检查fieldvalue是否在一个表中已经存在,用于检查重复性
        /// </summary>
        /// <param name="tablename">表名</param>
        /// <param name="fieldname">字段名</param>
        /// <param name="fieldvalue">值</param>
        /// <returns>true=存在，false=不存在</returns>
        public bool FieldValueExists(string tablename, string fieldname, object fieldvalue)
        {
            string strSql = "select count(*) from {0} where {1}={2} ";
            // A count above zero means the value is already present.
            return Convert.ToInt32(GetScalar(string.Format(strSql, tablename, fieldname, SqlUtil.GetSQLValue(fieldvalue))))!=0;
        }
        /// <summary>
        /// 检查更新的时候另外一行是否有这个值（这个表存在一个关键字）
        /// </summary>
        /// <param name="tablename">表名</param>
        /// <param name="keyfield">关键字</param>
        /// <param name="keyvalue">关键字的值</param>
        /// <param name="fieldname">字段名</param>
        /// <param name="fieldvalue">字段的值</param>
        /// <returns>true=存在，false=不存在</returns>
        public bool FieldValueOtherRowExists(string tablename, string keyfield, object keyvalue, string fieldname, object fieldvalue)
        {
            string strSql = "select count(*) from {0} where {1}={2} and {3}<>{4} ";
            // The key condition uses <>, so the edited row is left out: checking Name A while
            // editing row Id 7 counts only other rows named A. The slots fill as table, field,
            // field value, key, key value.
            return Convert.ToInt32(GetScalar(string.Format(strSql, tablename, fieldname, SqlUtil.GetSQLValue(fieldvalue), keyfield, SqlUtil.GetSQLValue(keyvalue)))) != 0;
        }
#endregion 
        /// <summary>
        /// 用于记录数据库类型
        /// </summary>
        private static string _kind = "";
    }
}
