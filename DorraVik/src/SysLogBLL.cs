/*
 * Wraps SysLogDAO to write system log rows, fetch a branch's last or first entry, and prune old
 * entries.
 */
using System;
using MiraRen;
using JalnoVo;

namespace DorraVik
{
    public class SysLogBLL
    {
        public void InsertSysLog(SysLog sysLog)
        {
            new SysLogDAO().InsertSysLog(sysLog);
        }
        public SysLog GetLastSysLog(string posBranchId)
        {
            return new SysLogDAO().GetLastSysLog(posBranchId);
        }
        public SysLog GetFirstSysLog(string posBranchId, string operId, string dutyTime)
        {
            return new SysLogDAO().GetFirstSysLog(posBranchId, operId, dutyTime);
        }
        public void DeleteSysLog()
        {
            //获取6个月前的日期
            string beforeDate = DateTime.Now.AddMonths(-6).ToString("yyyy-MM-dd");
            new SysLogDAO().DeleteSysLog(beforeDate);
        }
    }
}
