using System.Data;
using System.Data.SQLite;
using JalnoVo;

namespace MiraRen
{
    /// <summary>
    /// 系统日志持久化类（销售库）
    /// </summary>
    public class SysLogDAO : SQLiteHelper
    {
        public SysLogDAO()
        {
            SQLiteHelper.CreateConnectionString_Sale();
        }

        public void InsertSysLog(SysLog sysLog)
        {
            string strSql = @"insert into SysLog(BranchId,LogType,OperId,OperName,OperDate,FuncName,Description,TransFlag,DutyTime)
                                   values(@BranchId,@LogType,@OperId,@OperName,@OperDate,@FuncName,@Description,'0',@DutyTime)";
            ExecuteNonQuery_Sale(strSql, new SQLiteParameter[] {
                new SQLiteParameter("@BranchId", sysLog.BranchId),
                new SQLiteParameter("@LogType", sysLog.LogType),
                new SQLiteParameter("@OperId", sysLog.OperId),
                new SQLiteParameter("@OperName", sysLog.OperName),
                new SQLiteParameter("@OperDate", sysLog.OperDate),
                new SQLiteParameter("@FuncName", sysLog.FuncName),
                new SQLiteParameter("@Description", sysLog.Description),
                new SQLiteParameter("@DutyTime", sysLog.DutyTime) });
        }

        public SysLog GetLastSysLog(string posBranchId)
        {
            return LoadOne("select * from SysLog where BranchId=@BranchId order by FlowId desc limit 1",
                new SQLiteParameter[] { new SQLiteParameter("@BranchId", posBranchId) });
        }

        public SysLog GetFirstSysLog(string posBranchId, string operId, string dutyTime)
        {
            return LoadOne("select * from SysLog where BranchId=@BranchId and OperId=@OperId and DutyTime=@DutyTime order by FlowId limit 1",
                new SQLiteParameter[] { new SQLiteParameter("@BranchId", posBranchId), new SQLiteParameter("@OperId", operId), new SQLiteParameter("@DutyTime", dutyTime) });
        }

        public void DeleteSysLog(string beforeDate)
        {
            ExecuteNonQuery_Sale("delete from SysLog where OperDate < @OperDate",
                new SQLiteParameter[] { new SQLiteParameter("@OperDate", beforeDate) });
        }

        private SysLog LoadOne(string strSql, SQLiteParameter[] parameters)
        {
            DataTable dt = ExecuteDataTable_Sale(strSql, parameters);
            if (dt.Rows.Count == 0)
            {
                return null;
            }
            DataRow dr = dt.Rows[0];
            SysLog log = new SysLog();
            log.FlowId = GetDouble(dr["FlowId"]);
            log.BranchId = GetString(dr["BranchId"]);
            log.LogType = GetString(dr["LogType"]);
            log.OperId = GetString(dr["OperId"]);
            log.OperName = GetString(dr["OperName"]);
            log.OperDate = GetString(dr["OperDate"]);
            log.FuncName = GetString(dr["FuncName"]);
            log.Description = GetString(dr["Description"]);
            int transFlag;
            int.TryParse(GetString(dr["TransFlag"]), out transFlag);
            log.TransFlag = transFlag;
            log.DutyTime = GetString(dr["DutyTime"]);
            return log;
        }
    }
}
