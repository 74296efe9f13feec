/*
 * Reads and writes rows of a SysSetting table, keyed by Id, in a SQLite database that belongs to
 * the sibling BravoVo application, through the query helpers inherited from SQLiteHelper. The
 * constructor sets the connection string, so it has to run before any query. Reads turn a missing
 * value into an empty string. Writes first count rows with the Id and then choose between an
 * update and an insert.
 */
using System;
using System.Data.SQLite;
using System.IO;

namespace EllaDex.Global
{
    public class SysDao:SQLiteHelper
    {
        public SysDao()
        {
            // The database is located from a "BravoVo" folder that sits beside this app's own
            // folder, found through the parent of the parent of the base directory.
            var exeDir= Path.Combine(Directory.GetParent(AppDomain.CurrentDomain.BaseDirectory).Parent.FullName, "BravoVo");
            // The connection string is built by GlobalAsset from the "BravoVo.exe.config" file
            // inside that folder, so the settings database is the one the BravoVo app itself is
            // configured to use.
            var connStr = GlobalAsset.GetPosSqlLiteConnStr(exeDir, "BravoVo.exe.config");
            CreateConnectionString(connStr);
        }
        /// <summary>
        /// 获取指定系统设置的值
        /// </summary>
        /// <param name="id">所有设置项的ID</param>
        public string getSysSettingValue(string id)
        {
            // The query is executed twice, once for the null test and once for the value. A null
            // scalar gives "", so callers cannot tell a missing Id from an empty stored value.
            var sql = "select value from SysSetting where Id=@Id";
            return ExecuteScalar(sql, new[] { new SQLiteParameter("@Id", id ?? "") }) == null ? "" : ExecuteScalar(sql, new[] { new SQLiteParameter("@Id", id ?? "") }).ToString();
        }

        public void UpdateSysSetting(string Id, string value, string Name, string ModifiableFlag, string Description)
        {
            // A count other than "0" means the Id already exists, so the row is updated in place;
            // otherwise a new row is inserted.
            var sql = "select count(1) from SysSetting where Id=@Id";
            try
            {
                if (ExecuteScalar(sql, new[] { new SQLiteParameter("@Id", Id ?? "") }).ToString() != "0")
                {
                    // Only Value changes on an existing row. The Name, ModifiableFlag and
                    // Description parameters are still bound below, but this statement does not
                    // use them.
                    sql = "update SysSetting set Value=@Value where Id=@Id ";
                }
                else
                {
                    sql = @"INSERT INTO SysSetting(Id
                                                               ,Name
                                                               ,Value
                                                               ,ModifiableFlag
                                                               ,Description)
                                                            VALUES (@Id,@Name,@Value,@ModifiableFlag,@Description)";
                }

                FileLogRecorder.Instance.AddEventRec("UpdateSysSetting", sql);
                // Every null argument is bound as "", so an inserted row never holds NULL in these
                // columns.
                ExecuteNonQuery(sql, new[]
                {
                    new SQLiteParameter("@Id", Id ?? ""),
                    new SQLiteParameter("@Name", Name ?? ""),
                    new SQLiteParameter("@Value", value ?? ""),
                    new SQLiteParameter("@ModifiableFlag", ModifiableFlag ?? ""),
                    new SQLiteParameter("@Description", Description ?? "")
                });
            }
            catch (Exception ex)
            {
                // Failures are only logged and the method returns normally, so callers get no sign
                // that the setting was not stored.
                FileLogRecorder.Instance.AddEventRec("UpdateSysSetting", ex.Message);
            }
        }
    }
}
