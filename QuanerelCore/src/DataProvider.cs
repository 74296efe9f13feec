/*
 * Turns a validated DataProviderConfig into an unopened ADO.NET connection, picking the client
 * class from the provider kind.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

namespace Quanerel.Core
{
    public class DataProvider
    {
        DataProviderConfig _config;

        internal DataProvider(DataProviderConfig config)
        {
            // Rejecting null here means Kind and ConnectionString never dereference a null config.
            if (config == null)
            {
                throw new ArgumentNullException();
            }
            _config = config;
        }

        public string Kind
        {
            get { return _config.Kind; }
        }

        public string ConnectionString
        {
            get { return _config.ConnectionString; }
        }

        /// <summary>
        /// Kind is matched case-insensitively, so "Oracle" picks OracleConnection, and unknown
        /// kinds fall back to SqlConnection. Each call returns a new, unopened connection that the
        /// caller must open and dispose.
        /// </summary>
        public IDbConnection GetDbConnection()
        {
            switch (BaseUtil.VarToStr(Kind.ToLower()))
            {
                case "sqlserver":
                    return new System.Data.SqlClient.SqlConnection(ConnectionString);
                case "oracle":
                    return new System.Data.OracleClient.OracleConnection(ConnectionString);
                case "odbc":
                    return new System.Data.Odbc.OdbcConnection(ConnectionString);
                case "oledb":
                    return new System.Data.OleDb.OleDbConnection(ConnectionString);
                default:
                    return new System.Data.SqlClient.SqlConnection(ConnectionString);
            }
        }
    }
}
