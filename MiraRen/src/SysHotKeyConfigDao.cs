using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using JalnoVo;

namespace MiraRen
{
    /// <summary>
    /// 快捷键设置持久化类
    /// </summary>
    public class SysHotKeyConfigDao : SQLiteHelper
    {
        public SysHotKeyConfigDao()
        {
            SQLiteHelper.CreateConnectionString_Base();
        }

        public List<SysHotKeyConfig> LoadAll()
        {
            List<SysHotKeyConfig> list = new List<SysHotKeyConfig>();
            DataTable dt = ExecuteDataTable_Base("select FuncId,FuncName,KeyCode,KeyName,FuncDesc from SysHotKeyConfig order by FuncId");
            foreach (DataRow dr in dt.Rows)
            {
                SysHotKeyConfig config = new SysHotKeyConfig();
                config.FuncId = GetInt32(dr["FuncId"]);
                config.FuncName = GetString(dr["FuncName"]);
                if (dr["KeyCode"] != System.DBNull.Value && GetString(dr["KeyCode"]) != "")
                {
                    config.KeyCode = GetInt32(dr["KeyCode"]);
                }
                config.KeyName = GetString(dr["KeyName"]);
                config.FuncDesc = GetString(dr["FuncDesc"]);
                list.Add(config);
            }
            return list;
        }

        public void BatchUpdate(List<SysHotKeyConfig> hotKeyConfigs)
        {
            SQLiteTransaction tran = GetTransaction_Base();
            try
            {
                foreach (SysHotKeyConfig config in hotKeyConfigs)
                {
                    ExecuteNonQuery_Base("update SysHotKeyConfig set KeyCode=@KeyCode,KeyName=@KeyName where FuncId=@FuncId", tran,
                        new SQLiteParameter[] {
                            new SQLiteParameter("@KeyCode", (object)config.KeyCode ?? System.DBNull.Value),
                            new SQLiteParameter("@KeyName", config.KeyName),
                            new SQLiteParameter("@FuncId", config.FuncId) });
                }
                CommitTransaction_Base();
            }
            catch
            {
                RollbackTransaction_Base();
                throw;
            }
        }
    }
}
