/*
 * Reads the VipMultipleIntegral rules into a static list and, for a sale at a given date and time,
 * branch, member birthday and member class, returns the points multiplier that applies. GetList
 * reloads the list when it is null or RefFlag is set, then keeps rules whose branch and member
 * class are blank or match. GetMultipleIntegralList sorts the rules by Type code into time-of-day,
 * date range with weekday, birthday day, birthday month, weekday and day-of-month checks, and
 * returns the largest multiplier among matching types, or 0 if none match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using VelleVel;
using MiraRen;
using JalnoVo;
namespace MiraRen
{
    /// <summary>
    /// 会员倍数积分DAO层
    /// </summary>
    public class VipMultipleIntegralDao : SQLiteHelper
    {
        /// <summary>
        /// Public and static: setting it to true makes the next GetList call reload from the
        /// database and then clear it.
        /// </summary>
        public static bool RefFlag;
        private static List<VipMultipleIntegral> cacheVipMultipleIntegral;
        public VipMultipleIntegralDao()
        {
            CreateConnectionString_Base();
        }

        /// <summary>
        /// 读取会员倍数-存储到缓存中
        /// </summary>
        public void SetCacheVipMultipleIntegral()
        {
            List<VipMultipleIntegral> list = new List<VipMultipleIntegral>();
            string sql = @"Select FlowId,Type,BeginTime,EndTime,BeginDate,EndDate,WeekdayStr,Monthday,IntegralMulti,BranchId,VipClsId 
                             From VipMultipleIntegral order by BranchId; ";
            using (IDataReader reader = ExecuteReader_Base(sql, null))
            {
                while (reader.Read())
                {
                    VipMultipleIntegral model = new VipMultipleIntegral();
                    model.FlowId = GetDouble(reader["FlowId"]);
                    model.Type = GetString(reader["Type"]);
                    model.BeginTime = GetString(reader["BeginTime"]);
                    model.EndTime = GetString(reader["EndTime"]);
                    model.BeginDate = GetDateTime(reader["BeginDate"]);
                    model.EndDate = GetDateTime(reader["EndDate"]);
                    model.WeekdayStr = GetString(reader["WeekdayStr"]);
                    model.Monthday = GetString(reader["Monthday"]);
                    model.IntegralMulti = GetDouble(reader["IntegralMulti"]);
                    model.BranchId = GetString(reader["BranchId"]);
                    model.VipClsId = GetString(reader["VipClsId"]);
                    list.Add(model);
                }
            }
            // The finished list replaces the cache only after every row is read.
            cacheVipMultipleIntegral = list;
        }
       
        /// <summary>
        /// 本地读取会员倍数
        /// </summary>
        private List<VipMultipleIntegral> GetList(string branchId,string vipClsId)
        {
            if (cacheVipMultipleIntegral == null || RefFlag)
            {
                SetCacheVipMultipleIntegral();
                RefFlag = false;
            }

            // A blank BranchId or VipClsId makes a rule apply to every branch or member class.
            return cacheVipMultipleIntegral.Where(x => (string.IsNullOrEmpty(x.BranchId) || x.BranchId == branchId)).Where(x => (string.IsNullOrEmpty(x.VipClsId) || x.VipClsId == vipClsId)).ToList();
        }
        /// <summary> 
        /// 获取单据日期是星期几（1至7对应星期一至星期日）
        /// </summary>
        /// <param name="OperDate">单据日期</param> 
        /// <returns>星期几（1至7对应星期一至星期日）</returns> 
        public int GetDayOfWeek(DateTime OperDate)
        {
            // DayOfWeek gives Sunday as 0; it becomes 7 so Monday to Sunday run 1 to 7.
            int weekday = (int)OperDate.DayOfWeek;
            if (weekday == 0)
                weekday = 7;
            return weekday;
        }
        /// <summary>
        /// 获取获得会员倍数
        /// </summary>
        /// <param name="OperDate">单据日期</param>
        /// <param name="branchId">门店编号</param>
        /// <param name="VipBirthday">会员生日</param>
        /// <param name="vipClsId">会员类别</param>
        /// <returns>会员倍数</returns>
        public double GetMultipleIntegralList(string OperDate, string branchId, string VipBirthday,string vipClsId)
        {
            DateTime operDate = DateTime.Parse(OperDate);
            // Time of day as an HHmm number, e.g. 14:05 gives 1405, compared with rule times whose
            // colons are removed.
            int operTime = operDate.Hour * 100 + operDate.Minute;
            int operWeekDay = GetDayOfWeek(operDate);
            DateTime birthday;
            // If parsing fails, birthday stays DateTime.MinValue, which the birthday check below
            // skips.
            DateTime.TryParse(VipBirthday, out  birthday);
            // Day of month without a leading zero, e.g. "5", compared as a string with Monthday.
            string monthday = operDate.Day.ToString();


            List<VipMultipleIntegral> MultipleIntegralist = GetList(branchId, vipClsId);
            List<VipMultipleIntegral> resultList = new List<VipMultipleIntegral>();

           // 每日指定时间   
            resultList.AddRange(MultipleIntegralist.Where(x => x.Type == "DB").Where(x => int.Parse(x.BeginTime.Replace(":", "")) <= operTime).Where(x => int.Parse(x.EndTime.Replace(":", "")) >= operTime));
           // 日期范围、指定星期 
            resultList.AddRange(MultipleIntegralist.Where(x => x.Type == "DA").Where(x => x.BeginDate.Date.CompareTo(operDate.Date) <= 0).Where(x => x.EndDate.Date.CompareTo(operDate.Date) >= 0).Where(x => x.WeekdayStr.Substring(operWeekDay - 1, 1) == "1"));
            
            // 会员生日、会员生日所处月份、
            if (birthday.CompareTo(DateTime.Parse("0001-1-1 0:00:00")) != 0 && birthday.CompareTo(DateTime.Parse("1900-01-01 00:00:00")) != 0)
            {
                if (operDate.Day == birthday.Day && operDate.Month == birthday.Month)
                {
                    resultList.AddRange(MultipleIntegralist.Where(x => x.Type == "DF"));
                } 
                // 会员生日当月
                if (operDate.Month == birthday.Month)
                {
                    resultList.AddRange(MultipleIntegralist.Where(x => x.Type == "DG"));
                } 
            }

            // 每周指定星期
            resultList.AddRange(MultipleIntegralist.Where(x => x.Type == "DC").Where(x => x.WeekdayStr.Substring(operWeekDay - 1, 1) == "1"));
            // 每月指定日期 
            resultList.AddRange(MultipleIntegralist.Where(x => x.Type == "DD").Where(x => x.Monthday == monthday));

            if (resultList.Count() > 0)
            {
                // Within each Type the rule with the highest BranchId wins, so a non-empty branch
                // sorts ahead of a blank one; across types the largest multiplier is returned, not
                // a product or a sum.
                return resultList.GroupBy(x => x.Type).Select(x => new { Type = x.Key, IntegralMulti = x.OrderByDescending(y => y.BranchId).FirstOrDefault().IntegralMulti })
                    .OrderByDescending(x => x.IntegralMulti).FirstOrDefault().IntegralMulti;
            } 
            // No matching rule gives 0.
            return 0;
        }
    }
}
