using System.Data;
using System.Data.SQLite;
using MiraRen;

namespace DataLayer.Tests
{
    /// <summary>Reads and fills the two files through the helper the DAOs use.</summary>
    public class TestDb : SQLiteHelper
    {
        public static DataTable Base(string sql) { CreateConnectionString_Base(); return ExecuteDataTable_Base(sql); }
        public static DataTable Sale(string sql) { CreateConnectionString_Sale(); return ExecuteDataTable_Sale(sql); }
        public static void ExecBase(string sql, params SQLiteParameter[] p) { CreateConnectionString_Base(); ExecuteNonQuery_Base(sql, p); }
    }
}
