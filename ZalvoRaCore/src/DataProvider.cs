/*
 * Factory that turns a DataProviderConfig into an unopened ADO.NET connection. The kind name picks
 * one of four provider classes, and the stored connection string is passed to it unchanged. The
 * caller opens and disposes the connection.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.OracleClient;
using System.Data.Odbc;
using System.Data.OleDb;

namespace ZalvoRa.Core
{
	/// <summary>
	/// 与数据库进行交互所使用的IDbConnection对象的生成工厂
	/// </summary>
	public class DataProvider
	{
		DataProviderConfig _config;
		internal DataProvider(DataProviderConfig config) 
		{
			if(config==null) throw new ArgumentNullException(); 
			
			_config = config;
		}

        public string Kind { get { return this._config.Kind; } }
        public string ConnectionString { get { return this._config.ConnectionString; } }

        /// <summary>
        /// 根据data provider配置生成匹配的IDbConnection
        /// </summary>
        /// <returns>IDbConnection对象</returns>
        public IDbConnection GetDbConnection()
        {
            // Kind is lower-cased before matching, so "SqlServer" and "ORACLE" both match. The
            // config never holds a null or empty kind, so ToLower always has a value to work on.
            switch (Kind.ToLower().VarToStr()) {
                case "sqlserver":
                    return new SqlConnection(this.ConnectionString);
                case "oracle":
                    return new OracleConnection(this.ConnectionString);
                case "odbc":
                    return new OdbcConnection(this.ConnectionString);
                case "oledb":
                    return new OleDbConnection(this.ConnectionString);
                default:
                    // Any kind not listed above falls back to a SQL Server connection instead of
                    // failing.
                    return new SqlConnection(this.ConnectionString);
            }
        }
	}
}
