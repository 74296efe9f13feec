using System;
using System.Data;
using System.Runtime.InteropServices;
using MiraRen;

namespace BravoVo
{
    /// <summary>
    /// 本机时间（Win32 SYSTEMTIME）。FromDateTime 把本机时钟改为给定时间（SetLocalTime，需要管理员权限）；
    /// ValidateLastRetailData 在收银前确认本机时间没有早于最后一笔销售。
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class SystemTime
    {
        public ushort wYear;
        public ushort wMonth;
        public ushort wDayOfWeek;
        public ushort wDay;
        public ushort wHour;
        public ushort wMinute;
        public ushort wSecond;
        public ushort wMilliseconds;

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool SetLocalTime([In] SystemTime st);

        public bool FromDateTime(DateTime time)
        {
            this.wYear = (ushort)time.Year;
            this.wMonth = (ushort)time.Month;
            this.wDayOfWeek = (ushort)time.DayOfWeek;
            this.wDay = (ushort)time.Day;
            this.wHour = (ushort)time.Hour;
            this.wMinute = (ushort)time.Minute;
            this.wSecond = (ushort)time.Second;
            this.wMilliseconds = (ushort)time.Millisecond;
            return SetLocalTime(this);
        }

        /// <summary>本机时间早于销售库里最后一笔销售的时间时提示并返回 false（时钟被往回调过）。</summary>
        public bool ValidateLastRetailData()
        {
            DataTable dt = new SaleSQLDAO().Search("select max(OperDate) from Retail");
            if (dt == null || dt.Rows.Count == 0 || dt.Rows[0][0] == DBNull.Value)
            {
                return true;
            }
            DateTime last;
            if (DateTime.TryParse(dt.Rows[0][0].ToString(), out last) && DateTime.Now < last)
            {
                MessageHelper.ShowInfo("本机时间早于最后一笔销售时间（" + last.ToString("yyyy-MM-dd HH:mm:ss") + "），请校正本机时间后再收银。");
                return false;
            }
            return true;
        }
    }
}
