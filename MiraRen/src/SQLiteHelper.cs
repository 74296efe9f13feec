/*
 * Gives the rest of the program static access to three SQLite files: Base and Sales, whose paths
 * come from the SQLiteDatabase and SQLiteDataSales app settings under the assembly's folder, and
 * Back, whose path the caller passes in. The CreateConnectionString_* methods must run first,
 * because they fill the static connection strings, the attach paths and DataName that every other
 * method reads. Each plain Execute* call opens its own connection, attaches the other file when
 * the SQL names wxbase. or wxsales., runs the statement, detaches and closes. The transactional
 * overloads instead share one static connection per file, opened by GetTransaction_* under the
 * mutex and closed, with the mutex released, by a matching Commit or Rollback call on the same
 * thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.Configuration;
using System.Reflection;
using System.IO;
using System.Threading;

namespace MiraRen
{
    /// <summary>
    /// All members are static, so the connection strings, DataName and the shared transaction
    /// connections are process-wide state seen by every caller; the protected members are reachable
    /// only from this class and its subclasses.
    /// </summary>
    public class SQLiteHelper
    {
        /// <summary>
        /// Unnamed, so it orders threads within this process only. A Mutex belongs to the thread
        /// that acquired it and can be re-entered by that thread, and ReleaseMutex on any other
        /// thread throws, so each GetTransaction_* call and its Commit or Rollback must run on the
        /// same thread.
        /// </summary>
        public static Mutex mutex = new Mutex();                 // 心跳机制，用这个mutex控制链接状态CommitTransaction、RollbackTransaction、GetTransaction三个方法

        /// <summary>
        /// Holds the full path built by whichever of CreateConnectionString_Base or
        /// CreateConnectionString_Sale ran most recently; DetachData reads it to choose the alias
        /// to drop, so its value depends on call order rather than on the connection in use.
        /// </summary>
        protected static string DataName;                        // 实际的数据库的物理文件名，因为这里用到了两个数据库物理文件，所以需要这里需要做区分
        /// <summary>
        /// Both of these paths are set together by either CreateConnectionString_Base or
        /// CreateConnectionString_Sale, and AttachData puts them into ATTACH statements, so
        /// attaching works once either builder has run.
        /// </summary>
        protected static string DataPath_Base;                   // BravoVo_Data_Base.db 数据库的全路径
        protected static string DataPath_Sale;                   // BravoVo_Data_Sales.db 数据库的全路径
        protected static string DataPath_Back;                   // Back 数据库的全路径

        /// <summary>
        /// Null until the matching CreateConnectionString_* method runs; the GetConnectionString_*
        /// methods hand them out as stored.
        /// </summary>
        protected static string _BaseConnectionString;          // BravoVo_Data_Base.db 连接字符串
        protected static string _SaleConnectionString;          // BravoVo_Data_Sales.db 连接字符串
        protected static string _BackConnectionString;          // Back 数据库 连接字符串

        /// <summary>
        /// Set only by the GetTransaction_* methods and set back to null by the no-argument Commit
        /// and Rollback forms. Because all three GetTransaction_* methods wait on the one mutex, a
        /// second thread cannot open any of these transactions until the first thread releases it.
        /// </summary>
        protected static SQLiteConnection _BaseConnection;      // BravoVo_Data_Base.db 连接
        protected static SQLiteConnection _SaleConnection;      // BravoVo_Data_Sales.db 连接
        protected static SQLiteConnection _BackConnection;      // Back 数据库 连接

        /// <summary>
        /// Returned to callers by GetTransaction_*; null when opening failed, which the no-argument
        /// Commit and Rollback forms treat as nothing to finish and report as false.
        /// </summary>
        protected static SQLiteTransaction _BaseTransaction;    // BravoVo_Data_Base.db 连接 的事物
        protected static SQLiteTransaction _SaleTransaction;    // BravoVo_Data_Sales.db 连接 的事物
        protected static SQLiteTransaction _BackTransaction;    // Back 数据库 连接 的事物

        #region BravoVo_Data_Base.db
        protected static string GetConnectionString_Base()              //此方法取得数据库的连接字符串（BravoVo_Data_Base.db的）
        {
            // Returns whatever CreateConnectionString_Base stored; before that call the field is
            // null.
            string connectionString = string.Empty;
            try
            {
                connectionString = _BaseConnectionString;
            }
            catch
            {
                connectionString = string.Empty;
            }
            return connectionString;
        }

        protected static string GetConnectionString_Back()              //此方法取得数据库的连接字符串（Back 数据库的）
        {
            // Returns the string set by CreateConnectionString_Back, or null if that has not been
            // called.
            string connectionString = string.Empty;
            try
            {
                connectionString = _BackConnectionString;
            }
            catch
            {
                connectionString = string.Empty;
            }
            return connectionString;
        }

        /// <summary>
        /// 创建Base的连接字符串
        /// </summary>
        public static void CreateConnectionString_Base()
        {
            //数据库名称
            string dataSource = ConfigurationManager.AppSettings["SQLiteDatabase"].ToString();
            // Both the SQLiteDatabase and SQLiteDataSales settings must exist, since a missing key
            // yields null and ToString then throws. Names resolve against the folder holding this
            // assembly: a setting of data\base.db with the assembly in C:\App gives
            // C:\App\data\base.db, while Path.Combine returns an absolute setting unchanged.
            Assembly _Assembly = Assembly.GetExecutingAssembly();
            dataSource = Path.Combine(new FileInfo(_Assembly.Location).Directory.FullName, dataSource);
            // Both attach paths are refreshed here as well, so AttachData can find either file
            // after only this method has run.
            DataPath_Base = Path.Combine(new FileInfo(_Assembly.Location).Directory.FullName, ConfigurationManager.AppSettings["SQLiteDatabase"].ToString());
            DataPath_Sale = Path.Combine(new FileInfo(_Assembly.Location).Directory.FullName, ConfigurationManager.AppSettings["SQLiteDataSales"].ToString());

            // Unless the Base path contains BravoVo_Data_Sales, this makes DetachData drop wxsales
            // from now on.
            DataName = dataSource;
            // Synchronous=OFF drops the fsync calls. Writes get faster, but a power loss partway
            // through a write may leave the file damaged.
            _BaseConnectionString = string.Format(@"Data Source={0};Version=3;Synchronous=OFF;", dataSource);
        }
        /// <summary>
        /// 没有Base库文件时，按程序内置的表结构（BaseSchema.sql）新建Base库
        /// </summary>
        public static void CreateBaseDatabase()
        {
            // The connection string and paths are built before the existence check, so they are
            // ready even when the file already exists and nothing else happens.
            CreateConnectionString_Base();
            if (File.Exists(DataPath_Base))
            {
                return;
            }
            // The folder is created first because SQLite creates a missing database file on open
            // but not missing directories.
            Directory.CreateDirectory(Path.GetDirectoryName(DataPath_Base));
            string schema;
            // The schema is an embedded resource named MiraRen.BaseSchema.sql; if it is absent,
            // GetManifestResourceStream returns null and the StreamReader constructor throws
            // ArgumentNullException before anything is opened.
            using (Stream stream = typeof(SQLiteHelper).Assembly.GetManifestResourceStream("MiraRen.BaseSchema.sql"))
            using (StreamReader reader = new StreamReader(stream))
            {
                schema = reader.ReadToEnd();
            }
            // The whole script runs as one command inside ExecuteNonQuery_Base's transaction, so a
            // failing statement skips the commit; opening the connection there is what creates the
            // file.
            ExecuteNonQuery_Base(schema);
        }
        /// <summary>
        /// The caller supplies the full path. Unlike the other builders, this one leaves DataName
        /// and the Base and Sales attach paths unchanged.
        /// </summary>
        public static void CreateConnectionString_Back(string dataSource)
        {
            _BackConnectionString = string.Format(@"Data Source={0};Version=3;Synchronous=OFF;", dataSource);
        }
        /// <summary>
        /// Rebuilds the Base file and then the Sales file with VACUUM, each on its own short-lived
        /// connection. VACUUM goes through ExecuteDetachSql, so any failure is swallowed and the
        /// method returns normally.
        /// </summary>
        public static void VacuumBaseDB()
        {
            CreateConnectionString_Base();
            using (SQLiteConnection connection = new SQLiteConnection(GetConnectionString_Base()))
            {
                connection.Open();
           
                ExecuteDetachSql("vacuum", connection);
                connection.Close();
            }
            // Because this builder runs last, DataName is left pointing at the Sales file after a
            // vacuum, which changes what DetachData drops afterwards.
            CreateConnectionString_Sale();
            using (SQLiteConnection connection = new SQLiteConnection(GetConnectionString_Sale()))
            {
                connection.Open();
            
                ExecuteDetachSql("vacuum", connection);
                connection.Close();
            }
        }
        #endregion

        #region BravoVo_Data_Sales.db
        protected static string GetConnectionString_Sale()             //此方法取得数据库的连接字符串（BravoVo_Data_Sales.db的）
        {
            // Returns whatever CreateConnectionString_Sale stored; before that call the field is
            // null.
            string connectionString = string.Empty;
            try
            {
                connectionString = _SaleConnectionString;
            }
            catch
            {
                connectionString = string.Empty;
            }
            return connectionString;
        }

        /// <summary>
        /// 创建Sale的连接字符串
        /// </summary>
        protected static void CreateConnectionString_Sale()
        {
            string dataSource = ConfigurationManager.AppSettings["SQLiteDataSales"].ToString();
            Assembly _Assembly = Assembly.GetExecutingAssembly();
            // Mirrors CreateConnectionString_Base: both app settings must exist, and names resolve
            // against the assembly's folder.
            dataSource = Path.Combine(new FileInfo(_Assembly.Location).Directory.FullName, dataSource);

            DataPath_Base = Path.Combine(new FileInfo(_Assembly.Location).Directory.FullName, ConfigurationManager.AppSettings["SQLiteDatabase"].ToString());
            DataPath_Sale = Path.Combine(new FileInfo(_Assembly.Location).Directory.FullName, ConfigurationManager.AppSettings["SQLiteDataSales"].ToString());
 
            // After this call DataName holds the Sales path, so DetachData drops wxbase as long as
            // that path contains BravoVo_Data_Sales.
            DataName = dataSource;
            // Unlike Base and Back, the sales file keeps SQLite's default sync setting.
            _SaleConnectionString = string.Format(@"Data Source={0}", dataSource);
        }

        #endregion

        #region ExecuteNonQuery

        /// <summary>
        /// 执行非查询sql(BravoVo_Data_Base.db的)(Insert，update，delete)
        /// </summary>
        /// <param name="sql">带参数的sql语句</param>
        /// <param name="parameters">参数</param>
        /// <returns>受影响的行数</returns>
        public static int ExecuteNonQuery_Base(string sql, SQLiteParameter[] parameters = null)
        {
            // Opens a fresh connection and transaction for this one statement, so it neither waits
            // on the mutex nor uses the shared _BaseConnection.
            int result = 0;   //受影响的行数
            using (SQLiteConnection connection = new SQLiteConnection(GetConnectionString_Base()))
            {
                connection.Open();
                using (DbTransaction dbTransaction = connection.BeginTransaction())
                {
                    // sql must not be null, because AttachData lowercases it. The attach runs as
                    // its own command before the statement, and the returned flag records whether
                    // a detach is needed afterwards.
                    bool AD = AttachData(sql, connection);
                    using (SQLiteCommand cmd = new SQLiteCommand(connection))
                    {
                        cmd.CommandText = sql;
                        if (parameters != null)
                        {
                            cmd.Parameters.AddRange(parameters);
                        }
                        result = cmd.ExecuteNonQuery();

                    }
                    // The detach comes before Commit. If the statement throws, neither runs and
                    // the using blocks dispose the transaction and connection without committing.
                    if (AD)
                    {
                        DetachData(connection);
                    }
                    dbTransaction.Commit();
                }
            }
            return result;
        }

        /// <summary>
        /// 执行非查询sql(BravoVo_Data_Sales.db的)(Insert，update，delete)
        /// </summary>
        /// <param name="sql">带参数的sql语句</param>
        /// <param name="parameters">参数</param>
        /// <returns>受影响的行数</returns>
        public static int ExecuteNonQuery_Sale(string sql, SQLiteParameter[] parameters = null)
        {
            int result = 0;   //受影响的行数
            // Same flow as ExecuteNonQuery_Base against the Sales connection string; the attach
            // choice and the DataName rule described there apply equally.
            using (SQLiteConnection connection = new SQLiteConnection(GetConnectionString_Sale()))
            {
                connection.Open();
                using (DbTransaction dbTransaction = connection.BeginTransaction())
                {
                    bool AD = AttachData(sql, connection);
                    using (SQLiteCommand cmd = new SQLiteCommand(connection))
                    {
                        cmd.CommandText = sql;
                        if (parameters != null)
                        {
                            cmd.Parameters.AddRange(parameters);
                        }
                        result = cmd.ExecuteNonQuery();
                    }
                    if (AD)
                    {
                        DetachData(connection);
                    }
                    dbTransaction.Commit();
                }
            }

            return result;
        }
        protected static int ExecuteNonQuery_Back(string sql, SQLiteParameter[] parameters = null)
        {
            int result = 0;   //受影响的行数
            // Same flow on the caller-chosen Back file. AttachData still attaches the Base or
            // Sales file when the SQL names wxbase. or wxsales., using the paths set by the other
            // builders.
            using (SQLiteConnection connection = new SQLiteConnection(GetConnectionString_Back()))
            {
                connection.Open();
                using (DbTransaction dbTransaction = connection.BeginTransaction())
                {
                    bool AD = AttachData(sql, connection);
                    using (SQLiteCommand cmd = new SQLiteCommand(connection))
                    {
                        cmd.CommandText = sql;
                        if (parameters != null)
                        {
                            cmd.Parameters.AddRange(parameters);
                        }
                        result = cmd.ExecuteNonQuery();
                    }
                    if (AD)
                    {
                        DetachData(connection);
                    }
                    dbTransaction.Commit();
                }
            }

            return result;
        }
        #endregion

        #region ExecuteReader 

        /// <summary>
        /// 执行一条计算查询结果语句，返回查询结果
        /// </summary>
        /// <param name="sql">查询语句</param>
        /// <param name="parameters">带参数的sql语句</param>
        /// <returns>结果集</returns>
        protected static SQLiteDataReader ExecuteReader_Base(string sql, SQLiteParameter[] parameters = null)
        {

            // The connection is left open for the caller to read from.
            // CommandBehavior.CloseConnection ties its lifetime to the reader, so disposing the
            // returned reader is what closes it, and every caller must do that.
            SQLiteConnection connection = new SQLiteConnection(GetConnectionString_Base());

            connection.Open();
            bool AD = AttachData(sql, connection);
            SQLiteCommand cmd = new SQLiteCommand(sql, connection);
            if (parameters != null)
            {
                cmd.Parameters.AddRange(parameters);
            }
            SQLiteDataReader result = cmd.ExecuteReader(CommandBehavior.CloseConnection);
            // The detach runs while the reader is still open; any error from it is swallowed by
            // ExecuteDetachSql.
            if (AD)
            {
                DetachData(connection);
            }
            return result;
        }

        #endregion

        #region ExecuteReader 

        /// <summary>
        /// 执行一条计算查询结果语句，返回查询结果
        /// </summary>
        /// <param name="sql">查询语句</param>
        /// <param name="parameters">带参数的sql语句</param>
        /// <returns>结果集</returns>
        protected static SQLiteDataReader ExecuteReader_Sale(string sql, SQLiteParameter[] parameters = null)
        {
            // Same lifetime rule as ExecuteReader_Base: the caller owns this connection through
            // the returned reader.
            SQLiteConnection connection = new SQLiteConnection(GetConnectionString_Sale());

            connection.Open();
            bool AD = AttachData(sql, connection);
            SQLiteCommand cmd = new SQLiteCommand(sql, connection);
            if (parameters != null)
            {
                cmd.Parameters.AddRange(parameters);
            }
            SQLiteDataReader result = cmd.ExecuteReader(CommandBehavior.CloseConnection);
            if (AD)
            {
                DetachData(connection);
            }
            return result;
        }

        #endregion

        #region DataTable

        /// <summary>
        /// 执行有结果集sql（BravoVo_Data_Base.db的）到DataTable
        /// </summary>
        /// <param name="sql">带参数的sql语句</param>
        /// <param name="parameters">参数</param>
        /// <returns>结果集</returns>
        protected static DataTable ExecuteDataTable_Base(string sql, SQLiteParameter[] parameters = null)
        {
            // Runs on a new connection that is closed when the method returns, so the filled
            // DataTable is a detached copy with no link to the database.
            using (SQLiteConnection connection = new SQLiteConnection(GetConnectionString_Base()))
            {
                connection.Open();
                using (SQLiteCommand cmd = new SQLiteCommand(sql, connection))
                {
                    if (parameters != null)
                    {
                        cmd.Parameters.AddRange(parameters);
                    }
                    // Parameters are bound first, and the attach then runs as a separate command
                    // on the same connection, so the alias exists by the time Fill executes the
                    // query.
                    bool AD = AttachData(sql, connection);
                    SQLiteDataAdapter da = new SQLiteDataAdapter(cmd);
                    DataTable result = new DataTable();
                    // Fill finds the connection already open and leaves it open, which is what
                    // lets the detach below run on it.
                    da.Fill(result);
                    if (AD)
                    {
                        DetachData(connection);
                    }
                    return result;
                }
            }
        }

        /// <summary>
        /// 执行有结果集sql（BravoVo_Data_Sales.db的）到DataTable
        /// </summary>
        /// <param name="sql">带参数的sql语句</param>
        /// <param name="parameters">参数</param>
        /// <returns>结果集</returns>
        protected static DataTable ExecuteDataTable_Sale(string sql, SQLiteParameter[] parameters = null)
        {
            // Same as ExecuteDataTable_Base against the Sales file.
            using (SQLiteConnection connection = new SQLiteConnection(GetConnectionString_Sale()))
            {
                connection.Open();
                using (SQLiteCommand cmd = new SQLiteCommand(sql, connection))
                {
                    if (parameters != null)
                    {
                        cmd.Parameters.AddRange(parameters);
                    }
                    bool AD = AttachData(sql, connection);
                    SQLiteDataAdapter da = new SQLiteDataAdapter(cmd);
                    DataTable result = new DataTable();
                    da.Fill(result);
                    if (AD)
                    {
                        DetachData(connection);
                    }
                    return result;
                }
            }
        }
        protected static DataTable ExecuteDataTable_Back(string sql, SQLiteParameter[] parameters = null)
        {
            // Same as ExecuteDataTable_Base against the Back file, with attach paths taken from
            // the Base and Sales builders.
            using (SQLiteConnection connection = new SQLiteConnection(GetConnectionString_Back()))
            {
                connection.Open();
                using (SQLiteCommand cmd = new SQLiteCommand(sql, connection))
                {
                    if (parameters != null)
                    {
                        cmd.Parameters.AddRange(parameters);
                    }
                    bool AD = AttachData(sql, connection);
                    SQLiteDataAdapter da = new SQLiteDataAdapter(cmd);
                    DataTable result = new DataTable();
                    da.Fill(result);
                    if (AD)
                    {
                        DetachData(connection);
                    }
                    return result;
                }
            }
        }
        #endregion

        #region DataSet

        /// <summary>
        /// 执行有结果集sql（BravoVo_Data_Base.db的）到DataSet
        /// </summary>
        /// <param name="sql">带参数的sql语句</param>
        /// <returns>结果集</returns>
        protected static DataSet ExecuteDataSet_Base(string sql, SQLiteParameter[] parameters = null)
        {
            // Fill creates one table per result set, named Table, Table1 and so on, so a batch of
            // SELECT statements comes back as several tables.
            using (SQLiteConnection connection = new SQLiteConnection(GetConnectionString_Base()))
            {
                connection.Open();
                using (SQLiteCommand cmd = new SQLiteCommand(sql, connection))
                {
                    // Here the attach runs before the parameters are added. The order does not
                    // matter, since the command has not executed yet.
                    bool AD = AttachData(sql, connection);
                    if (parameters != null)
                    {
                        cmd.Parameters.AddRange(parameters);
                    }
                    SQLiteDataAdapter da = new SQLiteDataAdapter(cmd);
                    DataSet result = new DataSet();
                    da.Fill(result);
                    if (AD)
                    {
                        DetachData(connection);
                    }

                    return result;
                }
            }
        }

        /// <summary>
        /// 执行有结果集sql（BravoVo_Data_Sales.db的）到DataSet
        /// </summary>
        /// <param name="sql">带参数的sql语句</param>
        /// <returns>结果集</returns>
        protected static DataSet ExecuteDataSet_Sale(string sql, SQLiteParameter[] parameters = null)
        {
            // Same as ExecuteDataSet_Base against the Sales file.
            using (SQLiteConnection connection = new SQLiteConnection(GetConnectionString_Sale()))
            {
                connection.Open();
                using (SQLiteCommand cmd = new SQLiteCommand(sql, connection))
                {
                    bool AD = AttachData(sql, connection);
                    if (parameters != null)
                    {
                        cmd.Parameters.AddRange(parameters);
                    }
                    SQLiteDataAdapter da = new SQLiteDataAdapter(cmd);
                    DataSet result = new DataSet();
                    da.Fill(result);
                    if (AD)
                    {
                        DetachData(connection);
                    }
                    return result;
                }
            }
        }

        #endregion

        #region ExecuteScalar

        /// <summary>
        /// 执行统计sql（BravoVo_Data_Base.db的）
        /// </summary>
        /// <param name="sql">sql语句</param>
        /// <returns>统计结果</returns>
        protected static object ExecuteScalar_Base(string sql, SQLiteParameter[] parameters = null)
        {
            // Returns the first column of the first row: null when the query yields no rows and
            // DBNull.Value when that cell is SQL NULL. The converters below handle these two cases
            // differently.
            using (SQLiteConnection connection = new SQLiteConnection(GetConnectionString_Base()))
            {
                connection.Open();
                using (SQLiteCommand cmd = new SQLiteCommand(connection))
                {
                    bool AD = AttachData(sql, connection);
                    cmd.CommandText = sql;
                    if (parameters != null)
                    {
                        cmd.Parameters.AddRange(parameters);
                    }
                    object result = cmd.ExecuteScalar();
                    if (AD)
                    {
                        DetachData(connection);
                    }
                    return result;
                }
            }
        }

        /// <summary>
        /// 执行统计sql（BravoVo_Data_Sales.db的）
        /// </summary>
        /// <param name="sql">sql语句</param>
        /// <returns>统计结果</returns>
        protected static object ExecuteScalar_Sale(string sql, SQLiteParameter[] parameters = null)
        {
            // Same as ExecuteScalar_Base against the Sales file.
            using (SQLiteConnection connection = new SQLiteConnection(GetConnectionString_Sale()))
            {
                connection.Open();
                using (SQLiteCommand cmd = new SQLiteCommand(connection))
                {
                    bool AD = AttachData(sql, connection);
                    cmd.CommandText = sql;
                    if (parameters != null)
                    {
                        cmd.Parameters.AddRange(parameters);
                    }
                    object result = cmd.ExecuteScalar();
                    if (AD)
                    {
                        DetachData(connection);
                    }
                    return result;
                }
            }
        }
        protected static object ExecuteScalar_Back(string sql, SQLiteParameter[] parameters = null)
        {
            // Same as ExecuteScalar_Base against the Back file.
            using (SQLiteConnection connection = new SQLiteConnection(GetConnectionString_Back()))
            {
                connection.Open();
                using (SQLiteCommand cmd = new SQLiteCommand(connection))
                {
                    bool AD = AttachData(sql, connection);
                    cmd.CommandText = sql;
                    if (parameters != null)
                    {
                        cmd.Parameters.AddRange(parameters);
                    }
                    object result = cmd.ExecuteScalar();
                    if (AD)
                    {
                        DetachData(connection);
                    }
                    return result;
                }
            }
        }
        /// <summary>
        /// Decides from the text alone. The lowercased SQL is searched for wxbase. and wxsales., so
        /// the match ignores case and also hits those words inside string literals or comments.
        /// Example: SELECT * FROM WxSales.orders attaches DataPath_Sale as wxsales and returns
        /// true.
        /// </summary>
        protected static bool AttachData(string sql, SQLiteConnection connection)
        {
            string ATTACH = "";
            if (sql.ToLower().Contains("wxbase."))
            {
                ATTACH = (" attach '" + DataPath_Base + "' as wxbase; ");
            }
            // This check comes second and overwrites ATTACH, so SQL naming both aliases attaches
            // only wxsales.
            if (sql.ToLower().Contains("wxsales."))
            {
                ATTACH = (" attach '" + DataPath_Sale + "' as wxsales; ");
            }
            // Returns true once an ATTACH has been issued, whether or not it succeeded, since
            // ExecuteDetachSql reports nothing back.
            if (ATTACH != "")
            {
                ExecuteDetachSql(ATTACH, connection);
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Picks the alias from DataName, not from the SQL or the connection: if DataName contains
        /// BravoVo_Data_Sales it drops wxbase, otherwise wxsales.
        /// </summary>
        protected static void DetachData(SQLiteConnection connection)
        {
            string DETACH = "";
            if (DataName.Contains("BravoVo_Data_Sales"))
            {
                DETACH = (" detach wxbase; ");
            }
            else
            {
                DETACH = (" detach wxsales; ");
            }
            ExecuteDetachSql(DETACH, connection);
        }

        /// <summary>
        /// Runs any statement and discards every exception, so callers learn nothing about failure;
        /// here it serves ATTACH, DETACH and VACUUM. A failed ATTACH shows up only later, when the
        /// main statement refers to an alias that does not exist.
        /// </summary>
        protected static void ExecuteDetachSql(string sql, SQLiteConnection connection)
        {
            try
            {
                SQLiteCommand command = new SQLiteCommand(sql, connection);
                command.ExecuteNonQuery();
            }
            catch (System.Exception)
            {
            }
        }
        #endregion

        #region 事务处理

        /// <summary>
        /// 获取BravoVo_Data_Base.db事物
        /// </summary>
        /// <returns></returns>
        public static SQLiteTransaction GetTransaction_Base()
        {
            // Blocks until the mutex is free, then keeps it. The mutex is held even when this
            // method returns null, so the caller must still call a Commit or Rollback method on
            // this thread to release it.
            mutex.WaitOne();

            _BaseTransaction = null;
            try
            {
                // Replaces _BaseConnection; the transactional Execute*_Base overloads run on
                // whichever connection this last stored.
                _BaseConnection = new SQLiteConnection(GetConnectionString_Base());
                _BaseConnection.Open();
                // Passing false asks System.Data.SQLite for the write lock at once instead of
                // waiting for the first write.
                _BaseTransaction = _BaseConnection.BeginTransaction(false);
            }
            catch (Exception)
            {
                // Any failure to open or begin yields null rather than an exception.
                _BaseTransaction = null;
            }
            return _BaseTransaction;
        }

        public static SQLiteTransaction GetTransaction_Back()
        {
            // Same contract as GetTransaction_Base on the Back file, whose connection string must
            // already have been set by CreateConnectionString_Back.
            mutex.WaitOne();

            _BackTransaction = null;
            try
            {
                _BackConnection = new SQLiteConnection(GetConnectionString_Back());
                _BackConnection.Open();
                _BackTransaction = _BackConnection.BeginTransaction(false);
            }
            catch (Exception)
            {
                _BackTransaction = null;
            }
            return _BackTransaction;
        }
        /// <summary>
        /// 获取BravoVo_Data_Sales.db事物
        /// </summary>
        /// <returns></returns>
        protected static SQLiteTransaction GetTransaction_Sale()
        {
            // Same contract, but BeginTransaction is called without arguments, so the library's
            // default locking applies instead of the immediate lock used for Base and Back.
            mutex.WaitOne();
            _SaleTransaction = null;
            try
            {
                _SaleConnection = new SQLiteConnection(GetConnectionString_Sale());
                _SaleConnection.Open();
                _SaleTransaction = _SaleConnection.BeginTransaction();
            }
            catch (Exception)
            {
                _SaleTransaction = null;
            }
            return _SaleTransaction;
        }
        public static bool CommitTransaction_Back(params SQLiteTransaction[] transactions)
        {
            bool result = false;
            try
            {
                // When transactions are passed, each is committed in order and the shared
                // connection is left open. If one commit throws, the later ones are not committed
                // and the result is false.
                if (transactions != null && transactions.Length > 0)
                {
                    foreach (SQLiteTransaction item in transactions)
                    {
                        item.Commit();
                    }
                    result = true;

                }
                else
                {
                    // With no arguments it commits the shared Back transaction and then closes and
                    // disposes its connection. A null transaction, as left by a failed
                    // GetTransaction_Back, gives false.
                    if (_BackTransaction != null)
                    {
                        _BackTransaction.Commit();

                        _BackConnection.Close();
                        _BackConnection.Dispose();
                        _BackConnection = null;

                        result = true;
                    }
                }
             }
            catch
            {
                result = false;
            }
            finally
            {
                // The mutex is released exactly once per call whatever happened, matching the
                // single WaitOne in GetTransaction_Back. Calling this without that earlier call,
                // or on another thread, makes ReleaseMutex throw.
                mutex.ReleaseMutex();
            }
            return result;
        }
        /// <summary>
        /// 提交一系列事物SQLite连接（至少一个）
        /// </summary>
        /// <param name="transactions"></param>
        public static bool CommitTransaction_Base(params SQLiteTransaction[] transactions)
        {
            // Same two modes as CommitTransaction_Back: explicit transactions are committed
            // without closing _BaseConnection, while the no-argument form commits the shared
            // transaction and disposes its connection.
            bool result = false;
            try
            {
                if (transactions != null && transactions.Length > 0)
                {
                    foreach (SQLiteTransaction item in transactions)
                    {
                        item.Commit();
                    }
                    result = true;

                }
                else
                {
                    if (_BaseTransaction != null)
                    {
                        _BaseTransaction.Commit();

                        _BaseConnection.Close();
                        _BaseConnection.Dispose();
                        _BaseConnection = null;

                        result = true;
                    }
                }
            }
            catch
            {
                result = false;
            }
            finally
            {
                mutex.ReleaseMutex();
            }
            return result;
        }

        /// <summary>
        /// 提交一系列事物SQLite连接（至少一个）
        /// </summary>
        /// <param name="transactions"></param>
        protected static bool CommitTransaction_Sale(params SQLiteTransaction[] transactions)
        {
            // Same two modes as CommitTransaction_Base, applied to the Sales transaction and
            // _SaleConnection.
            bool result = false;
            try
            {
                if (transactions != null && transactions.Length > 0)
                {
                    foreach (SQLiteTransaction item in transactions)
                    {
                        item.Commit();
                    }
                    result = true;

                }
                else
                {
                    if (_SaleTransaction != null)
                    {
                        _SaleTransaction.Commit();

                        _SaleConnection.Close();
                        _SaleConnection.Dispose();
                        _SaleConnection = null;

                        result = true;
                    }
                }
            }
            catch
            {
                result = false;
            }
            finally
            {
                mutex.ReleaseMutex();
            }
            return result;
        }

        /// <summary>
        /// 回滚一系列事物SQLite连接（至少一个）
        /// </summary>
        /// <param name="transactions"></param>
        protected static bool RollbackTransaction_Base(params SQLiteTransaction[] transactions)
        {
            // Mirrors CommitTransaction_Base with Rollback, and the mutex is again released in
            // finally in both modes.
            bool result = false;
            try
            {
                if (transactions != null && transactions.Length > 0)
                {
                    foreach (SQLiteTransaction item in transactions)
                    {
                        item.Rollback();
                    }
                    result = true;
                }
                else
                {
                    if (_BaseTransaction != null)
                    {
                        _BaseTransaction.Rollback();

                        _BaseConnection.Close();
                        _BaseConnection.Dispose();
                        _BaseConnection = null;

                        result = true;
                    }
                }
            }
            catch
            {
                result = false;
            }
            finally
            {
                mutex.ReleaseMutex();
            }
            return result;
        }

        /// <summary>
        /// Rolls back the shared Back transaction, disposes its connection and releases the mutex.
        /// </summary>
        public static bool RollbackTransaction_Back()
        {
            bool result = false;
            try
            {
                // Only the shared transaction is handled. When it is null, nothing is rolled back,
                // the result is false and the mutex is still released.
                if (_BackTransaction != null)
                {
                    _BackTransaction.Rollback();

                    _BackConnection.Close();
                    _BackConnection.Dispose();
                    _BackConnection = null;

                    result = true;
                }
            }
            catch
            {
                result = false;
            }
            finally
            {
                mutex.ReleaseMutex();
            }
            return result;
        }

        /// <summary>
        /// 回滚一系列事务SQLite连接（至少一个）
        /// </summary>
        /// <param name="transactions"></param>
        protected static bool RollbackTransaction_Sale(params SQLiteTransaction[] transactions)
        {
            // Mirrors RollbackTransaction_Base for the Sales transaction and _SaleConnection.
            bool result = false;
            try
            {
                if (transactions != null && transactions.Length > 0)
                {
                    foreach (SQLiteTransaction item in transactions)
                    {
                        item.Rollback();
                    }
                    result = true;
                }
                else
                {
                    if (_SaleTransaction != null)
                    {
                        _SaleTransaction.Rollback();

                        _SaleConnection.Close();
                        _SaleConnection.Dispose();
                        _SaleConnection = null;

                        result = true;
                    }
                }
            }
            catch
            {
                result = false;
            }
            finally
            {
                mutex.ReleaseMutex();
            }
            return result;
        }

        #endregion

        #region 事务 执行Sql

        /// <summary>
        /// 使用事务执行非查询sql(CUD)（BravoVo_Data_Base.db的）
        /// </summary>
        /// <param name="sql">具有参数的sql语句</param>
        /// <param name="parameters">参数</param>
        /// <returns>受影响的行数</returns>
        public static int ExecuteNonQuery_Base(string sql, SQLiteTransaction transaction, SQLiteParameter[] parameters = null)
        {
            // Runs on the shared _BaseConnection, so it works only between GetTransaction_Base and
            // the matching Commit or Rollback, and transaction must belong to that connection.
            // Unlike the overload without a transaction, it does no attach or detach.
            int result = 0;   //受影响的行数
            using (SQLiteCommand cmd = new SQLiteCommand(_BaseConnection))
            {
                cmd.Transaction = transaction;
                cmd.CommandText = sql;
                if (parameters != null)
                {
                    cmd.Parameters.AddRange(parameters);
                }
                result = cmd.ExecuteNonQuery();
            }
            return result;
        }
        public static int ExecuteNonQuery_Sale(string sql, SQLiteTransaction transaction, SQLiteParameter[] parameters = null)
        {
            // Besides the rules of the Base overload, a null or empty sql returns 0 before
            // _SaleConnection is touched.
            int result = 0;   //受影响的行数
            // A list with no rows gives an empty statement: System.Data.SQLite 2.x fails on one, 1.0.x ran nothing.
            if (string.IsNullOrEmpty(sql)) return result;
            using (SQLiteCommand cmd = new SQLiteCommand(_SaleConnection))
            {
                cmd.Transaction = transaction;
                cmd.CommandText = sql;
                if (parameters != null)
                {
                    cmd.Parameters.AddRange(parameters);
                }
                result = cmd.ExecuteNonQuery();
            }
            return result;
        }
        public static int ExecuteNonQuery_Back(string sql, SQLiteTransaction transaction, SQLiteParameter[] parameters = null)
        {
            // Runs on the shared _BackConnection, so GetTransaction_Back must have run and not yet
            // been finished by a Commit or Rollback.
            int result = 0;   //受影响的行数
            using (SQLiteCommand cmd = new SQLiteCommand(_BackConnection))
            {
                cmd.Transaction = transaction;
                cmd.CommandText = sql;
                if (parameters != null)
                {
                    cmd.Parameters.AddRange(parameters);
                }
                result = cmd.ExecuteNonQuery();
            }
            return result;
        }
        public static int BatchExecuteNonQuery_Back(string sql, SQLiteTransaction transaction, SQLiteParameter[] parameters = null)
        {
            // Same as ExecuteNonQuery_Back, except that the command comes from
            // _BackConnection.CreateCommand(); the effect and result are the same.
            int result = 0;   //受影响的行数
            using (SQLiteCommand cmd = _BackConnection.CreateCommand())
            {
                cmd.Transaction = transaction;
                cmd.CommandText = sql;
                if (parameters != null)
                {
                    cmd.Parameters.AddRange(parameters);
                }
                result = cmd.ExecuteNonQuery();
            }
            return result;
        }
        /// <summary>
        /// 使用事物进行sql统计并返回结果（BravoVo_Data_Base.db的）
        /// </summary>
        /// <param name="sql">查询结果语句</param>
        /// <returns>结果集</returns>
        protected static object ExecuteScalar_Base(string sql, SQLiteTransaction transaction, SQLiteParameter[] parameters = null)
        {
            // Reads through the shared connection inside the open Base transaction, so it sees
            // that transaction's uncommitted writes.
            using (SQLiteCommand cmd = new SQLiteCommand(_BaseConnection))
            {
                cmd.Transaction = transaction;
                cmd.CommandText = sql;
                if (parameters != null)
                {
                    cmd.Parameters.AddRange(parameters);
                }
                return cmd.ExecuteScalar();
            }
        }

        /// <summary>
        /// 使用事物进行sql统计并返回结果（BravoVo_Data_Sales.db的）
        /// </summary>
        /// <param name="sql">查询结果语句</param>
        /// <returns>结果集</returns>
        protected static object ExecuteScalar_Sale(string sql, SQLiteTransaction transaction, SQLiteParameter[] parameters = null)
        {
            // Reads inside the open Sales transaction on _SaleConnection, so it sees the writes
            // made there before commit.
            using (SQLiteCommand cmd = new SQLiteCommand(_SaleConnection))
            {
                cmd.Transaction = transaction;
                cmd.CommandText = sql;
                if (parameters != null)
                {
                    cmd.Parameters.AddRange(parameters);
                }
                return cmd.ExecuteScalar();
            }
        }

        #endregion

        #region Convert

        /// <summary>
        /// 转换工具
        /// </summary>
        /// <param name="item">表示一个数据库操作后返回是任意类型的值</param>
        /// <returns>已转换的value</returns>
        protected static string GetString(object item)
        {
            // Only a null reference becomes the empty string here. DBNull.Value also gives an
            // empty string through its ToString, and any other value uses its own ToString.
            if (item == null)
            {
                return string.Empty;
            }
            return item.ToString();
        }

        /// <summary>
        /// 转换工具
        /// </summary>
        /// <param name="item">表示一个数据库操作后返回是任意类型的值</param>
        /// <returns>已转换的value</returns>
        protected static bool GetBool(object item)
        {
            // null gives false. Other values go to Convert.ToBoolean, which maps numbers (0 to
            // false, anything else to true) and the strings True and False, and throws for
            // DBNull.Value or other text.
            if (item == null)
            {
                return false;
            }
            return Convert.ToBoolean(item);
        }

        /// <summary>
        /// 转换工具
        /// </summary>
        /// <param name="item">表示一个数据库操作后返回是任意类型的值</param>
        /// <returns>已转换的value</returns>
        protected static int GetInt32(object item)
        {
            // null gives 0, and everything else goes to Convert.ToInt32. An Int64 from SQLite
            // above Int32.MaxValue throws OverflowException, and a double such as 2.5 rounds to
            // even, giving 2.
            if (item == null)
            {
                return 0;
            }
            return Convert.ToInt32(item);
        }

        /// <summary>
        /// 转换工具
        /// </summary>
        /// <param name="item">表示一个数据库操作后返回是任意类型的值</param>
        /// <returns>已转换的value</returns>
        protected static DateTime GetDateTime(object item)
        {
            // null gives DateTime.MinValue; strings are parsed by Convert.ToDateTime under the
            // current culture.
            if (item == null)
            {
                return DateTime.MinValue;
            }
            return Convert.ToDateTime(item);
        }
        protected static decimal GetDecimal(object item) {
            // null gives decimal.MinValue, not zero; other values go through Convert.ToDecimal.
            if (item == null)
            {
                return decimal.MinValue;
            }
            return Convert.ToDecimal(item);
        }
        protected static double GetDouble(object item)
        {
            try
            {
                return Convert.ToDouble(item);
            }
            catch (Exception)
            {
                return Double.MinValue;
            }
        }
        #endregion


    }
}
