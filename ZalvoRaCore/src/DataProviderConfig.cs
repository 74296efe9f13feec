/*
 * Holds the database kind name and connection string that DataProvider reads when it builds a
 * connection. The constructor rejects a null or empty kind but stores both arguments as given:
 * untrimmed, and with a null connection string allowed. The setters reject null or empty values
 * and store them trimmed.
 */
using System;
using System.Xml.Serialization;

namespace ZalvoRa.Core
{
	/// <summary>
    /// 数据库连接配置信息
	/// </summary>
	internal class DataProviderConfig
	{
        string _kind, _connectionString;
		public DataProviderConfig(string kind, string connectionString)
		{
			if(kind==null || kind.Length == 0) throw new ArgumentNullException("kind");
            this._kind = kind;
            this._connectionString = connectionString;
        }

        /// <summary>
        /// 数据库类型名
        /// </summary>
        public string Kind { get { return this._kind; } 
            set {
                if (value == null || value.Length == 0) throw new ArgumentNullException();
                this._kind = value.Trim(); }
        }

        /// <summary>
        /// 连接字符串
        /// </summary>
        public string ConnectionString { get { return this._connectionString; } 
            set {
                if (value == null || value.Length == 0) throw new ArgumentNullException();
                this._connectionString = value.Trim(); } }
	}
}
