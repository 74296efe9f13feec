/*
 * Writes operation log records. Each method fills a SysLog with the current user's branch,
 * operator and timestamp through PublicProto, adds the caller's type, module and description, then
 * hands the record to SysLogBLL for storage. The duty-time variant works out the shift date itself
 * and returns the saved record.
 */
using JalnoVo;
using System;
using Quanerel.Core;
using PelroTor;
namespace BravoVo.App_Code
{

    #region 现金系统操作日志记录

    /// <summary>
    /// 商管宝系统操作日志
    /// </summary>
    public class SysLogUtil
    {
        #region 操作日志公用方法

        /// <summary>
        /// 插入操作日志方法
        /// </summary>
        /// <param name="logType">日志类型</param>
        /// <param name="FuncName">执行功能模块</param>
        /// <param name="Description">日志描述</param>
        public static void InsertSysLog(string logType, string FuncName, string Description, string DutyTime)
        {
            SysLog log = new SysLog();
            PublicProto(ref log);
            log.LogType = logType;
            log.FuncName = FuncName;
            log.Description = Description;
            log.DutyTime = DutyTime;

            DorraVik.SysLogBLL logBLL = new DorraVik.SysLogBLL();
            logBLL.InsertSysLog(log);
        }

        /// <summary>
        /// 插入操作日志方法
        /// </summary>
        /// <param name="logType">日志类型</param>
        /// <param name="FuncName">执行功能模块</param>
        /// <param name="Description">日志描述</param>
        public static SysLog InsertDutyTimeSysLog(string logType, string FuncName, string Description)
        {
            SysLog log = new SysLog();
            PublicProto(ref log);
            log.LogType = logType;
            log.FuncName = FuncName;
            log.Description = Description;
            // Builds today's shift-change moment from ShiftDutyTime, which must be in
            // hours:minutes form, since seconds are appended here and the hour is later taken from
            // before the first colon.
            var paranDateTime = DateTime.Now.ToString("yyyy-MM-dd") +
                " " + _SysSetting.ShiftDutyTime + ":00";
            // From one hour before shift change onward, a shift at noon or later counts toward the
            // next day: with ShiftDutyTime 22:00, a log at 21:30 passes the 21:00 threshold and
            // gets tomorrow's date, while a log at 20:00 gets today's.
            if (DateTime.Now > DateTime.Parse(paranDateTime).AddHours(-1))
            {
                if (BaseUtil.VarToInt(_SysSetting.ShiftDutyTime.Split(':')[0]) >= 12)
                    log.DutyTime = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd");
                else
                    log.DutyTime = DateTime.Now.ToString("yyyy-MM-dd");
            }
            else
                log.DutyTime = DateTime.Now.ToString("yyyy-MM-dd");
            Share.Log("交班日期：" + log.DutyTime, true);
            DorraVik.SysLogBLL logBLL = new DorraVik.SysLogBLL();
            logBLL.InsertSysLog(log);
            return log;
        }


        /// <summary>
        /// 公共属性赋值
        /// </summary>
        /// <param name="log"></param>
        private static void PublicProto(ref SysLog log)
        {
            log.BranchId = User.posBranchId;
            log.OperId = User.userId;
            log.OperName = User.userName;
            log.OperDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }

        #endregion

    }
    
    #endregion
}
