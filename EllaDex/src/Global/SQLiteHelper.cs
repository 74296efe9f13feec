using System.Data.SQLite;

namespace EllaDex.Global
{
    /// <summary>
    /// 离线POS本地SQLite库的访问基类：每次执行打开一个连接，用完关闭
    /// </summary>
    public class SQLiteHelper
    {
        protected string ConnectionString { get; private set; }

        public void CreateConnectionString(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public object ExecuteScalar(string sql, SQLiteParameter[] parameters)
        {
            using (var conn = new SQLiteConnection(ConnectionString))
            using (var cmd = new SQLiteCommand(sql, conn))
            {
                if (parameters != null) cmd.Parameters.AddRange(parameters);
                conn.Open();
                return cmd.ExecuteScalar();
            }
        }

        public int ExecuteNonQuery(string sql, SQLiteParameter[] parameters)
        {
            using (var conn = new SQLiteConnection(ConnectionString))
            using (var cmd = new SQLiteCommand(sql, conn))
            {
                if (parameters != null) cmd.Parameters.AddRange(parameters);
                conn.Open();
                return cmd.ExecuteNonQuery();
            }
        }
    }
}
