/*
 * Wraps a DataProviderConfig that must not be null and exposes its Kind and connection string
 * read-only; GetDbConnection builds SQL Server connections from that string.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;


namespace TellaVan.DataS
{
    /*
     * 数据引擎
     */
    public class DataProvider
    {
        private DataProviderConfig _config = null;
        private static List<SqlConnection> _cachedConnections = null;

        internal DataProvider(DataProviderConfig config)
        {
            if (config == null)
                throw new ArgumentNullException();
            _config = config;      
        }

        //----------------public---------------
        public String Kind
        {
            get { return _config.Kind; }
        }
        public String ConnectionString
        {
            get { return _config.ConnectionString; }
        }
        public SqlConnection GetDbConnection()
        {
            // Each call returns a new, unopened connection, which the caller must open and
            // dispose.
            return new SqlConnection(ConnectionString);
        }
    }
}
