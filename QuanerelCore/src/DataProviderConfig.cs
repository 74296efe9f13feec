/*
 * Holds a provider kind and connection string for DataProvider, refusing an empty kind.
 */
using System;

namespace Quanerel.Core
{
    internal class DataProviderConfig
    {
        private string _kind;
        private string _connectionString;

        public DataProviderConfig(string kind, string connectionString)
        {
            // The constructor checks only kind; connectionString may be null or empty, and neither
            // value is trimmed here.
            if (kind == null || kind.Length == 0)
            {
                throw new ArgumentNullException("kind");
            }
            _kind = kind;
            _connectionString = connectionString;
        }

        public string Kind
        {
            get { return _kind; }
            // Setters reject null or empty input and store trimmed text, so " sqlserver " becomes
            // "sqlserver".
            set
            {
                if (value == null || value.Length == 0)
                {
                    throw new ArgumentNullException();
                }
                _kind = value.Trim();
            }
        }

        public string ConnectionString
        {
            get { return _connectionString; }
            set
            {
                if (value == null || value.Length == 0)
                {
                    throw new ArgumentNullException();
                }
                _connectionString = value.Trim();
            }
        }
    }
}
