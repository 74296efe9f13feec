using System;
using System.Data.SQLite;
using System.IO;
using SqlServerStandIn;

namespace Licence.Tests
{
    /// <summary>
    /// A SQL Server database served through the stand-in: a customer's licence tables and what the
    /// seat count reads, and the licence server's IllegalRequest log.
    /// </summary>
    public sealed class CustomerDb : IDisposable
    {
        private const string Schema = @"
create table SysSn (ID integer primary key autoincrement, SN1 text, SN2 text, SN3 text, SN4 text, SN5 text,
  Key1 text, Key2 text, Key3 text, Key4 text, Key5 text, EncryIndex int);
create table SysSoftWareAuth (Name text, ShortName text, Value text, EncryKey text, EncryIndex int);
create table SysSetting (id text, value text);
create table branch (branch_no text);
create table operator (oper_id text, RequireValidateMacAddr text);
create table SysMacAddr (MacAddr text, ApproveFlag text);
create table IllegalRequest (ID integer primary key autoincrement, CustId text, MethodName text, IpAddr text, Remark text);";

        private readonly string _file;
        public TdsServer Server { get; private set; }

        public CustomerDb(string dbName, string seedSql)
        {
            _file = Path.Combine(Path.GetTempPath(), "licence-" + Guid.NewGuid().ToString("N") + ".db");
            Execute(Schema + seedSql);
            Server = new TdsServer(_file, dbName);
        }

        public string ConnectionString { get { return Server.ConnectionString; } }

        public object Scalar(string sql)
        {
            using (var conn = new SQLiteConnection("Data Source=" + _file))
            {
                conn.Open();
                return new SQLiteCommand(sql, conn).ExecuteScalar();
            }
        }

        private void Execute(string sql)
        {
            using (var conn = new SQLiteConnection("Data Source=" + _file))
            {
                conn.Open();
                new SQLiteCommand(sql, conn).ExecuteNonQuery();
            }
        }

        public void Dispose()
        {
            Server.Dispose();
            try { File.Delete(_file); } catch (IOException) { }
        }
    }
}
