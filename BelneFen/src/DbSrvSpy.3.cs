namespace BelneFen
{
    /// <summary>
    /// 数据库服务监视器：构造、连接与SysSoftWareAuth语句模板（同DbSrvSpySCM，表为SysSoftWareAuth）
    /// </summary>
    public partial class DbSrvSpy
    {
        /// <summary>
        /// Each entry is replaced by delete-then-insert on Name. The {n} slots receive values
        /// already quoted by SqlUtil.GetSQLValue.
        /// </summary>
        private const string UPDATE_SYSSOFTWAREAUTH_FORMAT_STRING
            = @"
delete from SysSoftWareAuth where Name = {0};
insert into SysSoftWareAuth
(
	Name,
	ShortName,
	Value,
	EncryKey,
	EncryIndex
)
VALUES
(
	{0},
	{1},
	{2},
	{3},
	{4}
);
";

        /// <summary>
        /// This one quotes {0} itself, so callers pass a bare name.
        /// </summary>
        private const string SELECT_SYSSOFTWAREAUTH_FORMAT_STRING = @"SELECT * FROM dbo.SysSoftWareAuth WHERE Name='{0}'";

        private string cb;
        private DbHelper cc;

        public DbSrvSpy(string connString)
        {
            // An empty connection string falls back to DefaultConnString when that has been set.
            if (string.IsNullOrEmpty(connString) && !string.IsNullOrEmpty(DbSrvSpy.DefaultConnString))
                connString = DbSrvSpy.DefaultConnString;

            ConnString = connString;
            DbHelper = new DbHelper(connString);
        }

        /// <summary>
        /// 清除缓存的SN
        /// </summary>
        private void ClearCache()
        {
            sn = null;
        }
    }
}
